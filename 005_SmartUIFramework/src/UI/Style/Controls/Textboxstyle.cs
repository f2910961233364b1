using System.Drawing;

namespace SmartUIFramework.UI.Style.Controls
{
    /// <summary>
    /// Style options for the textbox
    /// </summary>
    public class Textboxstyle
    {
        /// <summary>
        /// Default font used
        /// </summary>
        public Font Font { get; set; }

        /// <summary>
        /// Default forecolor
        /// </summary>
        public Color ForeColor { get; set; }

        /// <summary>
        /// Default backcolor
        /// </summary>
        public Color BackColor { get; set; }

        /// <summary>
        /// Style of border using on the textbox
        /// </summary>
        public BorderStyle Border { get; set; }

        // Border settings

        /// <summary>
        /// Picture shown in the upper border part
        /// </summary>
        public BackgroundStyle UpperBorder { get; set; }
        
        /// <summary>
        /// Picture shown in the left border part
        /// </summary>
        public BackgroundStyle LeftBorder { get; set; }
        
        /// <summary>
        /// Picture shown in the bottom border part
        /// </summary>
        public BackgroundStyle BottomBorder { get; set; }
        
        /// <summary>
        /// Picture shown in the right border part
        /// </summary>
        public BackgroundStyle RightBorder { get; set; }
        
        /// <summary>
        /// Picture shown in the border upper left corner
        /// </summary>
        public BackgroundStyle UpperLeftCorner { get; set; }
        
        /// <summary>
        /// Picture shown in the border upper right corner
        /// </summary>
        public BackgroundStyle UpperRightCorner { get; set; }
        
        /// <summary>
        /// Picture shown in the border bottom left corner
        /// </summary>
        public BackgroundStyle BottomLeftCorner { get; set; }
        
        /// <summary>
        /// Picture shown in the border bottom right corner
        /// </summary>
        public BackgroundStyle BottomRightCorner { get; set; }
    }
}
