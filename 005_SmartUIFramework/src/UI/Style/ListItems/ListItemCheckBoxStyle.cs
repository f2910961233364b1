
namespace SmartUIFramework.UI.Style.ListItems
{
    /// <summary>
    /// Style settings for the list item which has a checkbox on it
    /// </summary>
    public class ListItemCheckBoxStyle : ElementStyle
    {
        /// <summary>
        /// Image to show when the checkbox is turned off
        /// </summary>
        public ImageStyle Checkbox { get; set; }
        
        /// <summary>
        /// Image to show when the checkbox is turned on
        /// </summary>
        public ImageStyle CheckboxTicked { get; set; }

        /// <summary>
        /// Margin around the checkbox
        /// </summary>
        public Margin CheckboxMargin { get; set; }

        /// <summary>
        /// Margin around the tick when the box is ticked
        /// </summary>
        public Margin CheckboxTickedMargin { get; set; }
    }
}
