/*
 * Plain holder for how text is drawn: padding, alignment, font, brush, multiline flag and letter
 * case. The two constructors pick the mode: the one taking an alignment builds a single-line
 * style, and the one without it builds a multiline style.
 */
using System.Drawing;
using SmartUIFramework.Imaging;

namespace SmartUIFramework.UI.Style
{
    public class TextStyle
    {
        private Margin padding;        private Alignment alignment;        private Font font;        private Brush brush;        private bool multiline;        private TextCase textCase;

        public TextStyle()
        {
        }
        /// <summary>
        /// Single-line style: Multiline is set to false, and leaving out tCase gives
        /// TextCase.NotSpecified.
        /// </summary>
        public TextStyle(Margin Padding, Alignment TextAlignment, Font Font, Brush Brush, TextCase tCase = TextCase.NotSpecified)
        {
            this.Padding = Padding;
            this.TextAlignment = TextAlignment;
            this.Font = Font;
            this.Brush = Brush;
            Multiline = false;
            TextCase = tCase;
        }
        /// <summary>
        /// Multiline style: TextAlignment is not assigned, so it keeps the default value of the
        /// Alignment type.
        /// </summary>
        public TextStyle(Margin Padding, Font Font, Brush Brush, TextCase tCase)
        {
            this.Padding = Padding;
            this.Font = Font;
            this.Brush = Brush;
            Multiline = true;
            TextCase = tCase;
        }
        public Margin Padding
        {
            get { return padding; }
            set { padding = value; }
        }
        public Alignment TextAlignment
        {
            get { return alignment; }
            set { alignment = value; }
        }
        public Font Font
        {
            get { return font; }
            set { font = value; }
        }
        public Brush Brush
        {
            get { return brush; }
            set { brush = value; }
        }
        public bool Multiline
        {
            get { return multiline; }
            set { multiline = value; }
        }
        public TextCase TextCase
        {
            get { return textCase; }
            set { textCase = value; }
        }
    }
}
