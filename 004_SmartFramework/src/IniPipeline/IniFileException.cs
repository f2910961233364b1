using System;

namespace SmartFramework.IniPipeline
{
    /// <summary>
    /// A file that IniFile cannot read, with the line at which reading stopped.
    /// </summary>
    public class IniFileException : Exception
    {
        public IniFileException(string message, int line)
            : base(message + " (line " + line + ")")
        {
            Line = line;
        }

        public int Line { get; private set; }
    }
}
