/*
 * Holds the margins, backgrounds and borders of a picture list item in its normal and pressed
 * states. The margin shrinks only the image, while the background and border cover the whole item.
 */
using SmartUIFramework.UI.Style;

namespace SmartUIFramework.UI.Style.ListItems
{
    public class ListItemPictureStyle : ElementStyle
    {
        public Margin NormalMargin { get; set; }
        public Margin PressedMargin { get; set; }
        public BackgroundStyle PressedBackground { get; set; }
        public BackgroundStyle NormalBackground { get; set; }

        public BorderStyle NormalBorder { get; set; }
        public BorderStyle PressedBorder { get; set; }
        
        public ListItemPictureStyle()
        { }
    }
}
