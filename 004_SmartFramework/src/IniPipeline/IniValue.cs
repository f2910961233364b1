/*
 * Parses and renders typed values from lines of the form 'name=tag:text'. The tag selects a .NET
 * type: string, int, float, arrays of float, byte or int, bool, Rectangle, or RectangleF. FromLine
 * keeps both the raw text, which WriteTo emits unchanged, and a parsed object that GetValue<T>
 * hands out. The SetValue overloads all build a new line and pass it to Update, which reparses
 * through FromLine. ConvertValue and GetTypeString turn an object back into text and a tag.
 */
using System;
using System.Globalization;
using System.IO;
using System.Drawing;

namespace SmartFramework.IniPipeline
{
    public class IniValue
    {
        /// <summary>
        /// Parsed form of Value, of the runtime type named by Type.
        /// </summary>
        private object importedValue;

        /// <summary>
        /// The raw text after the first ':' is kept as written, so '1.50' is saved again as '1.50'.
        /// </summary>
        public string Value { get; private set; }

        public string Name { get; private set; }

        public Type Type { get; private set; }

        /// <summary>
        /// Requires T to equal Type exactly, with no conversion. A float entry read with
        /// GetValue&lt;double&gt; throws NotSupportedException.
        /// </summary>
        public T GetValue<T>()
        {
            if (this.Type != typeof(T)) throw new NotSupportedException("Type '" + typeof(T).ToString() + "' is not supported for this value: '" + this.Name + "' ('" + this.Type.ToString() + "')");
            return (T)this.importedValue;
        }

        public static IniValue FromLine(string line)
        {
            IniValue temp = new IniValue();
            // The line is split on every '=', so value text that itself contains '=' gives more
            // than two parts and is rejected.
            string[] parts = line.Split(new char[] { '=' });
            if (parts.Length != 2) throw new NotSupportedException("Values always need a name and a value separated by '='!");
            temp.Name = parts[0].Trim();
            // Only the name is trimmed, so the tag must directly follow '='. 'x = int:5' yields
            // the tag ' int', which is unsupported. A missing ':' makes IndexOf return -1, and
            // Substring then throws.
            string type = parts[1].Substring(0, parts[1].IndexOf(':'));
            // Everything after the first ':' is the value, so later colons stay in it:
            // 'msg=str:a:b' stores 'a:b'.
            string val = temp.Value = parts[1].Substring(parts[1].IndexOf(':') + 1);
            switch (type)
            {
                case "str":
                    temp.Type = typeof(string);
                    temp.importedValue = val;
                    break;
                case "int":
                    temp.Type = typeof(int);
                    temp.importedValue = Convert.ToInt32(val);
                    break;
                case "float":
                    temp.Type = typeof(float);
                    temp.importedValue = Convert.ToSingle(val);
                    break;
                default:
                    // 'float' is matched exactly above, so only longer tags reach this point.
                    // Array tags are matched by prefix, while bool, rect and rectF must match
                    // exactly.
                    if (type.StartsWith("floatArray"))
                    {
                        temp.Type = typeof(float[]);
                        float[] farr;
                        try
                        {
                            // Any parse failure in the helper is replaced by a
                            // NotSupportedException with a fixed message.
                            farr = GetFloatArray(val);
                        }
                        catch
                        {
                            throw new NotSupportedException("Vector2 contains exactly 2 float values!");
                        }
                        temp.importedValue = farr;
                        break;
                    }
                    if (type.StartsWith("byteArray"))
                    {
                        temp.Type = typeof(byte[]);
                        byte[] barr;
                        try
                        {
                            barr = GetByteArray(val);
                        }
                        catch
                        {
                            throw new NotSupportedException("Color contains exactly 4 bytes(argb)!");
                        }
                        temp.importedValue = barr;
                        break;
                    }
                    if (type.StartsWith("intArray"))
                    {
                        temp.Type = typeof(int[]);
                        int[] iarr;
                        try
                        {
                            iarr = GetIntArray(val);
                        }
                        catch
                        {
                            throw new NotSupportedException("Color contains exactly 4 bytes(argb)!");
                        }
                        temp.importedValue = iarr;
                        break;
                    }
                    if (type == "bool")
                    {
                        temp.Type = typeof(bool);
                        try
                        {
                            // bool.Parse ignores case, so the 'True' or 'False' written by
                            // ConvertValue loads back.
                            temp.importedValue = bool.Parse(val);
                        }
                        catch
                        {
                            throw new NotSupportedException("A bool value is 'true' or 'false' and nothing else!");
                        }
                        break;
                    }
                    if (type == "rect")
                    {
                        temp.Type = typeof(Rectangle);
                        try
                        {
                            // The order is x, y, width, height. Any count other than four ends in
                            // the same NotSupportedException as a parse error.
                            int[] iarr = GetIntArray(val);
                            if (iarr.Length != 4) throw new Exception();
                            temp.importedValue = new Rectangle(iarr[0], iarr[1], iarr[2], iarr[3]);
                        }
                        catch
                        {
                            throw new NotSupportedException("A Rectangle contains four integers (seperated by a commas) specifing the x,y,width,height value of the Rectangle.");
                        }
                        break;
                    }
                    if (type == "rectF")
                    {
                        temp.Type = typeof(RectangleF);
                        try
                        {
                            // Same four-element rule as rect, with floats parsed in the invariant
                            // culture.
                            float[] farr = GetFloatArray(val);
                            if (farr.Length != 4) throw new Exception();
                            temp.importedValue = new RectangleF(farr[0], farr[1], farr[2], farr[3]);
                        }
                        catch
                        {
                            throw new NotSupportedException("A Rectangle contains four integers (seperated by a commas) specifing the x,y,width,height value of the Rectangle.");
                        }
                        break;
                    }
                    throw new NotSupportedException("Type '" + type + "' is not supported!");
            }
            return temp;
        }

        /// <summary>
        /// Parses each comma-separated piece in the current culture. An empty piece, as in '1,,2',
        /// throws FormatException.
        /// </summary>
        private static int[] GetIntArray(string value)
        {
            string[] nums = value.Split(new char[] { ',' });
            int[] arr = new int[nums.Length];
            for (int i = 0; i < nums.Length; i++)
            {
                arr[i] = int.Parse(nums[i]);
            }
            return arr;
        }

        /// <summary>
        /// With the invariant culture, '.' is always the decimal separator, whatever the machine
        /// settings.
        /// </summary>
        private static float[] GetFloatArray(string value)
        {
            string[] nums = value.Split(new char[] { ',' });
            float[] arr = new float[nums.Length];
            for (int i = 0; i < nums.Length; i++)
            {
                arr[i] = float.Parse(nums[i], CultureInfo.InvariantCulture);
            }
            return arr;
        }

        /// <summary>
        /// byte.Parse throws OverflowException for a piece outside 0 to 255, such as '256'.
        /// </summary>
        private static byte[] GetByteArray(string value)
        {
            string[] nums = value.Split(new char[] { ',' });
            byte[] arr = new byte[nums.Length];
            for (int i = 0; i < nums.Length; i++)
            {
                arr[i] = byte.Parse(nums[i]);
            }
            return arr;
        }

        /// <summary>
        /// Rebuilds 'name=tag:text' from the stored raw text, with the tag taken from Type.
        /// </summary>
        internal void WriteTo(StreamWriter writer, string currentIndent)
        {
            string type = GetTypeString(this.Type);
            writer.WriteLine(currentIndent + this.Name + "=" + type + ":" + this.Value);
        }

        /// <summary>
        /// FromLine finishes before any field is assigned, so a line that fails to parse leaves
        /// this value unchanged. The line may also rename the value.
        /// </summary>
        public void Update(string line)
        {
            IniValue temp = FromLine(line);
            this.Value = temp.Value;
            this.importedValue = temp.importedValue;
            this.Type = temp.Type;
            this.Name = temp.Name;
        }

        /// <summary>
        /// Keeps the name and type and reparses only the text, so an int entry given '12' becomes
        /// 'name=int:12'.
        /// </summary>
        public void SetValue(string value)
        {
            this.Update(this.Name + "=" + GetTypeString(this.Type) + ":" + value);
        }

        /// <summary>
        /// Changes the tag and the text together; the new pair must still parse.
        /// </summary>
        public void SetValue(string type, string value)
        {
            this.Update(this.Name + "=" + type + ":" + value);
        }

        /// <summary>
        /// The tag comes from the runtime type, and GetTypeString runs first, so an unsupported
        /// type throws before conversion. new Rectangle(1, 2, 3, 4) becomes 'name=rect:1,2,3,4'.
        /// </summary>
        public void SetValue(object value)
        {
            this.Update(this.Name + "=" + GetTypeString(value.GetType()) + ":" + ConvertValue(value));
        }

        /// <summary>
        /// Produces value text for each type GetTypeString also names; any other type throws
        /// NotSupportedException.
        /// </summary>
        public static string ConvertValue(object value)
        {
            Type type = value.GetType();
            if (type == typeof(string))
            {
                return value.ToString();
            }
            else if (type == typeof(int))
            {
                return value.ToString();
            }
            else if (type == typeof(float))
            {
                return value.ToString();
            }
            else if (type == typeof(float[]))
            {
                float[] t = ((float[])value);
                return GetString(t);
            }
            else if (type == typeof(int[]))
            {
                int[] t = ((int[])value);
                return GetString(t);
            }
            else if (type == typeof(byte[]))
            {
                byte[] t = ((byte[])value);
                return GetString(t);
            }
            else if (type == typeof(bool))
            {
                return ((bool)value).ToString();
            }
            else if (type == typeof(Rectangle))
            {
                Rectangle t = (Rectangle)value;
                return t.X + "," + t.Y + "," + t.Width + "," + t.Height;
            }
            else if (type == typeof(RectangleF))
            {
                RectangleF t = (RectangleF)value;
                // Invariant formatting matches GetFloatArray, which parses rectF text.
                return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", t.X, t.Y, t.Width, t.Height);
            }
            else
            {
                throw new NotSupportedException("Der Typ '" + type.Name + "' wird nicht unterstützt.");
            }
        }

        /// <summary>
        /// Puts a comma before every element and drops the first character, so {1, 2, 3} gives
        /// ',1,2,3' and then '1,2,3'. An empty array leaves '', and Substring(1) throws.
        /// </summary>
        private static string GetString(byte[] t)
        {
            string str = "";
            for (int i = 0; i < t.Length; i++)
                str += "," + t[i].ToString();
            return str.Substring(1);
        }

        private static string GetString(int[] t)
        {
            string str = "";
            for (int i = 0; i < t.Length; i++)
                str += "," + t[i].ToString();
            return str.Substring(1);
        }

        /// <summary>
        /// The invariant culture keeps the output readable by GetFloatArray.
        /// </summary>
        private static string GetString(float[] t)
        {
            string str = "";
            for (int i = 0; i < t.Length; i++)
                str += "," + t[i].ToString(CultureInfo.InvariantCulture);
            return str.Substring(1);
        }

        /// <summary>
        /// Maps a type to the tag FromLine accepts for it, always giving the exact forms such as
        /// 'byteArray' and 'rect'.
        /// </summary>
        public static string GetTypeString(Type type)
        {
            if (type == typeof(string))
            {
                return "str";
            }
            else if (type == typeof(int))
            {
                return "int";
            }
            else if (type == typeof(float))
            {
                return "float";
            }
            else if (type == typeof(byte[]))
            {
                return "byteArray";
            }
            else if (type == typeof(int[]))
            {
                return "intArray";
            }
            else if (type == typeof(float[]))
            {
                return "floatArray";
            }
            else if (type == typeof(bool))
            {
                return "bool";
            }
            else if (type == typeof(Rectangle))
            {
                return "rect";
            }
            else if (type == typeof(RectangleF))
            {
                return "rectF";
            }
            else
            {
                throw new NotSupportedException("Der Typ '" + type.Name + "' wird nicht unterstützt.");
            }
        }
    }
}
