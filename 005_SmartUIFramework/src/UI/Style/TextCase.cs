namespace SmartUIFramework.UI.Style
{
    /// <summary>
    /// Text case enumeration
    /// </summary>
    public enum TextCase
    {
        /// <summary>
        /// Text case is not specified.
        /// </summary>
        NotSpecified = 0,
        
        /// <summary>
        /// Convert text to lower-case format.
        /// </summary>
        LowerCase = 1, 
        
        /// <summary>
        /// Convert text to upper-case format.
        /// </summary>
        UpperCase = 2
    }
}
