/*
 * Groups the text, background and border styles and a height for a list item header, adding them
 * to the inherited element style as plain get/set properties.
 */
using System.Xml.Serialization;

namespace SmartUIFramework.UI.Style.ListItems {
    public class ListItemHeaderStyle : ElementStyle {
        private TextStyle _textStyle;
        private BackgroundStyle _backgroundStyle;
        private BorderStyle _border;
        private int _height;

        public TextStyle TextStyle { get => _textStyle; set => _textStyle = value; }
        public BackgroundStyle BackgroundStyle { get => _backgroundStyle; set => _backgroundStyle = value; }
        public BorderStyle Border { get => _border; set => _border = value; }
        public int Height { get => _height; set => _height = value; }

        /// <summary>
        /// Leaves every style reference null and Height zero until a caller assigns them.
        /// </summary>
        public ListItemHeaderStyle() {
        }
    }
}
