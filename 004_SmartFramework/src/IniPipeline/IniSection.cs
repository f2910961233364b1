/*
 * Holds one node of a parsed INI tree: a named section with its own values and nested subsections,
 * and looks up children by name. Each lookup scans its list with First, so when names repeat the
 * earliest entry wins. A missing name shows up as InvalidOperationException, which each lookup
 * turns into a message that names FullName.
 */
namespace SmartFramework.IniPipeline {
    public class IniSection {
        private string name;
        private System.Collections.Generic.List<IniValue> values;
        private System.Collections.Generic.List<IniSection> sections;
        private string fullName;
        public string Name {
            get => name;
            set => name = value;
        }
        public System.Collections.Generic.List<IniValue> Values {
            get => values;
            set => values = value;
        }
        public System.Collections.Generic.List<IniSection> Sections {
            get => sections;
            set => sections = value;
        }
        public string FullName {
            get => fullName;
            set => fullName = value;
        }
        /// <summary>
        /// Both lists start empty, so a lookup on a fresh section reports a missing name instead of
        /// failing on a null list.
        /// </summary>
        public IniSection() {
            Values = new System.Collections.Generic.List<IniValue>();
            Sections = new System.Collections.Generic.List<IniSection>();
        }
        /// <summary>
        /// Names are matched exactly and case-sensitively with ==. A NotSupportedException from the
        /// value's conversion is reported as a type mismatch that names typeof(T).
        /// </summary>
        public T GetValue<T>(string name) {
            try {
                System.Collections.Generic.List<IniValue> sectionValues = Values;
                return System.Linq.Enumerable.First(sectionValues, v => v.Name == name).GetValue<T>();
            } catch (System.InvalidOperationException) {
                throw new System.Exception("The section '" + FullName + "' does not contain a Value named '" + name + "'");
            } catch (System.NotSupportedException) {
                throw new System.Exception("The value '" + name + "' in '" + FullName + "' is not of the type '" + typeof(T).ToString() + "'");
            }
        }
        /// <summary>
        /// Only a missing name returns valueIfNull, and a value of the wrong type still throws. For
        /// example, GetValue&lt;int&gt;("port", 80) returns 80 only when no "port" entry exists.
        /// </summary>
        public T GetValue<T>(string name, T valueIfNull) {
            try {
                System.Collections.Generic.List<IniValue> sectionValues = Values;
                return System.Linq.Enumerable.First(sectionValues, v => v.Name == name).GetValue<T>();
            } catch (System.InvalidOperationException) {
                return valueIfNull;
            } catch (System.NotSupportedException) {
                throw new System.Exception("The value '" + name + "' in '" + FullName + "' is not of the type '" + typeof(T).ToString() + "'");
            }
        }
        /// <summary>
        /// Only direct children are searched, so deeper sections need chained calls such as
        /// GetSection("a").GetSection("b").
        /// </summary>
        public IniSection GetSection(string name) {
            try {
                System.Collections.Generic.List<IniSection> subSections = Sections;
                return System.Linq.Enumerable.First(subSections, s => s.Name == name);
            }
            catch (System.InvalidOperationException) {
                throw new System.Exception("The section '" + FullName + "' does not contain a Section named '" + name + "'");
            }
        }
    }
}
