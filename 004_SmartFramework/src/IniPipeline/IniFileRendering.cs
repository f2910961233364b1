namespace SmartFramework.IniPipeline
{
    /// <summary>
    /// How IniFile.SaveTo lays out the file: Normal writes every line flush left, Indent indents
    /// nested lines and sets sections apart by blank lines.
    /// </summary>
    public enum IniFileRendering
    {
        Normal,
        Indent
    }
}
