namespace SmartUIFramework.UI.Style.ListItems
{
    /// <summary>
    /// Background, border and the two text lines of a label entry, for its normal, pressed and
    /// selected look.
    /// </summary>
    public class ListItemLabelStyle : ElementStyle
    {
        public BackgroundStyle BackgroundStyle { get; set; }
        public BackgroundStyle BackgroundStylePressed { get; set; }
        public BackgroundStyle BackgroundStyleSelected { get; set; }

        public BorderStyle Border { get; set; }
        public BorderStyle BorderPressed { get; set; }
        public BorderStyle BorderSelected { get; set; }

        public TextStyle PrimaryTextStyle { get; set; }
        public TextStyle PrimaryTextStylePressed { get; set; }
        public TextStyle PrimaryTextStyleSelected { get; set; }

        public TextStyle SecondaryTextStyle { get; set; }
        public TextStyle SecondaryTextStylePressed { get; set; }
        public TextStyle SecondaryTextStyleSelected { get; set; }

        /// <summary>
        /// Height of an entry in pixels.
        /// </summary>
        public int Height { get; set; }

        public HapticFeedback HapticFeedback { get; set; }

        /// <summary>
        /// How long a press vibrates, in milliseconds.
        /// </summary>
        public int HapticFeedbackTime { get; set; }

        public ListItemLabelStyle()
        {
        }
    }
}
