namespace SmartUIFramework.UI.Style.ListItems
{
    /// <summary>
    /// The margin around the picture of a picture-label entry; the rest of its look comes from
    /// ListItemLabelStyle.
    /// </summary>
    public class ListItemPictureLabelStyle : ElementStyle
    {
        public Margin PictureMargin { get; set; }

        public ListItemPictureLabelStyle()
        {
        }
    }
}
