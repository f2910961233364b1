/*
 * Reads and writes a nested, brace-delimited section format. LoadFromFile reads one trimmed line
 * at a time and keeps a stack of open sections. Each section is attached to its parent, or to
 * Sections at top level, and key lines are parsed by IniValue.FromLine into the innermost open
 * section. SaveTo walks the same tree recursively to write it back out. Blank lines and comment
 * lines are not kept, so they are lost on a round trip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace SmartFramework.IniPipeline
{
    public class IniFile
    {
        /// <summary>
        /// Added once per nesting level, and only for IniFileRendering.Indent.
        /// </summary>
        public const string Indent = "    ";

        /// <summary>
        /// Holds only top-level sections; nested ones live in each parent's own Sections list.
        /// </summary>
        public List<IniSection> Sections { get; set; }

        public IniFile()
        {
            this.Sections = new List<IniSection>();
        }

        public string FileName { get; private set; }

        public static IniFile LoadFromFile(string fileName)
        {
            // The using block closes the file even when parsing throws.
            using (FileStream fileStream = new FileStream(fileName, FileMode.Open))
            {
            IniFile iniFile = LoadFromFile(fileStream, fileName);
            fileStream.Close();
            return iniFile;
            }
        }

        public static IniFile LoadFromFile(Stream stream, string fileName)
        {
            IniFile iniFile = new IniFile();
            // The reader is not disposed, so the caller's stream stays open afterwards.
            StreamReader reader = new StreamReader(stream);
            iniFile.FileName = fileName;
            string line;
            // Holds the chain of open sections, with the outermost at the bottom; its top receives
            // new values and child sections.
            var sectionStack = new Stack<IniSection>();
            IniSection currentSection = null;
            int l = 1;
            try
            {
            while (!reader.EndOfStream)
            {
                line = reader.ReadLine().Trim();
                if (line.StartsWith("["))
                {
                    if (!line.EndsWith("]")) throw new FormatException("A section header must have the following form: '[<name>]'");
                    currentSection = new IniSection();
                    currentSection.Name = line.Substring(1, line.Length - 2);
                    // Called before the push, so the stack holds only the ancestors.
                    SetFullName(sectionStack,currentSection);
                    // The '{' must be on the very next line. l is advanced here because this read
                    // skips the loop's own increment.
                    line = reader.ReadLine().Trim();
                    l ++;
                    if (line != "{") throw new FormatException("A section header line must be followed by '{'");
                    if (sectionStack.Count == 0)
                    {
                        iniFile.Sections.Add(currentSection);
                    }
                    else sectionStack.Peek().Sections.Add(currentSection);

                    sectionStack.Push(currentSection);
                }
                else if (line == "}")
                {
                    try
                    {
                        // A stray '}' pops an empty stack and throws; that error is rethrown here
                        // and then wrapped by the outer catch.
                        sectionStack.Pop();
                        if (sectionStack.Count == 0) currentSection = null;
                        else currentSection = sectionStack.Peek();
                    }
                    catch{
                        throw new Exception("Ungültiger Ausdruck \"}\"");
                    }
                }
                else if (line != "" && !line.StartsWith("//"))
                {
                    // Blank lines and whole-line '//' comments were skipped above; any other line
                    // must be a value inside a section.
                    if(currentSection==null)throw new NotSupportedException("A value must belong to a section. Start a section before declaring values!");
                    currentSection.Values.Add(IniValue.FromLine(line));
                }
                l++;
            }
            }
            catch(Exception ex){
                // Every failure, including errors from IniValue.FromLine, becomes an
                // IniFileException carrying the current line. Sections still open at end of input
                // are not reported.
                throw new IniFileException(ex.Message,l);
            }
            return iniFile;
        }

        private static void SetFullName(Stack<IniSection> sectionStack, IniSection currentSection)
        {
            // Builds a dotted path from the outermost ancestor down to this section. With A at the
            // bottom and B on top, a new section C gets 'A.B.C'.
            if (sectionStack.Count == 0) currentSection.FullName = currentSection.Name;
            else
            {
                // Stack enumeration starts at the top, so index Count - 1 is the outermost section
                // and the loop walks inward.
                string fullName = sectionStack.ElementAt(sectionStack.Count - 1).Name;
                for (int i = sectionStack.Count - 2; i >= 0; i--)
                {
                    fullName += "." + sectionStack.ElementAt(i).Name;
                }
                currentSection.FullName = fullName + "." + currentSection.Name;
            }
        }

        public IniSection GetSection(string name)
        {
            // Matches top-level sections by Name, not FullName; First throws
            // InvalidOperationException when none matches.
            return Sections.First((i) => i.Name == name);
        }

        public void SaveTo(string fileName)
        {
            this.SaveTo(fileName, IniFileRendering.Normal);
        }

        public void SaveTo(string fileName, IniFileRendering render)
        {
            FileStream fileStream = new FileStream(fileName, FileMode.Create);
            this.SaveTo(fileStream, fileName, render);
            fileStream.Close();
        }

        public void SaveTo(Stream stream, string fileName)
        {
            this.SaveTo(stream, fileName, IniFileRendering.Normal);
        }

        public void SaveTo(Stream stream, string fileName, IniFileRendering render)
        {
            this.FileName = fileName;
            string indent = "";
            // The writer is flushed but not disposed, which leaves the stream open.
            StreamWriter writer = new StreamWriter(stream);
            foreach (var section in Sections)
            {
                WriteSection(section, writer, indent, render);
            }
            writer.Flush();
        }

        /// <summary>
        /// Values are written before child sections. In Indent mode, each section is framed by
        /// lines holding only its indent, and its contents go one Indent deeper.
        /// </summary>
        private void WriteSection(IniSection section, StreamWriter writer, string currentIndent, IniFileRendering render)
        {
            if (render == IniFileRendering.Indent)writer.WriteLine(currentIndent);
            writer.WriteLine(currentIndent + "[" + section.Name + "]");
            writer.WriteLine(currentIndent + "{");
            string indent = currentIndent;
            if (render == IniFileRendering.Indent) indent += Indent;
            foreach (var value in section.Values)
            {
                value.WriteTo(writer, indent);
            }
            foreach (var sec in section.Sections)
            {
                WriteSection(sec, writer, indent, render);
            }
            writer.WriteLine(currentIndent + "}");
            if (render == IniFileRendering.Indent) writer.WriteLine(currentIndent);
        }
    }
}
