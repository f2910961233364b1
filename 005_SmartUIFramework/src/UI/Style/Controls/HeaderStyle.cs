namespace SmartUIFramework.UI.Style.Controls
{
    /// <summary>
    /// Style for a header: background fill, caption text, the border drawn around the background,
    /// and haptic feedback.
    /// </summary>
    public class HeaderStyle : ElementStyle
    {
        /// <summary>
        /// The header background is a rectangle with which fills the header
        /// </summary>
        public BackgroundStyle HeaderBackground { get; set; }

        /// <summary>
        /// The header text is the main caption of the tabpage
        /// </summary>
        public TextStyle TextStyle { get; set; }

        /// <summary>
        /// The header content is a border around the HeaderBackground which renders like a normal border...
        /// </summary>
        public BorderStyle BorderStyle { get; set; }

        /// <summary>
        /// Gets and Sets the haptic feedback of the header
        /// </summary>
        public HapticFeedback HapticFeedback { get; set; }
    }
}
