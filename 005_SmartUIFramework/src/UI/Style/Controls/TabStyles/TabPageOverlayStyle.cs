/*
 * Holds the color, alpha byte and text style for an overlay drawn over a tab page.
 */
using System.Drawing;

namespace SmartUIFramework.UI.Style.Controls.TabStyles
{
    public class TabPageOverlayStyle : ElementStyle
    {
        public Color OverlayColor { get; set; }
        public byte OverlayAlpha { get; set; }
        public TextStyle OverlayTextStyle { get; set; }
    }
}
