/*
 * Describes a border as an on/off switch, four per-edge flags and the pen used to draw it. The
 * constructors set these values together, but afterwards each setter changes its own value with no
 * link between HasBorder and the edge flags.
 */
namespace SmartUIFramework.UI.Style
{
    using System.Drawing;

    public class BorderStyle
    {
        private bool hasBorder = false;
        private Pen borderPen;
        private bool leftEdge = false;
        private bool rightEdge = false;
        private bool topEdge = false;
        private bool bottomEdge = false;

        public bool HasBorder
        {
            get { return this.hasBorder;  }
            set { this.hasBorder = value; }
        }

        public Pen BorderPen
        {
            get { return this.borderPen;  }
            set { this.borderPen = value; }
        }

        public bool LeftBorder
        {
            get { return this.leftEdge;  }
            set { this.leftEdge = value; }
        }
        
        public bool RightBorder
        {
            get { return this.rightEdge;  }
            set { this.rightEdge = value; }
        }

        public bool TopBorder
        {
            get { return this.topEdge;  }
            set { this.topEdge = value; }
        }

        public bool BottomBorder
        {
            get { return this.bottomEdge;  }
            set { this.bottomEdge = value; }
        }

        /// <summary>
        /// Leaves every flag false and BorderPen null, so no border is described.
        /// </summary>
        public BorderStyle()
        {
        }

        /// <summary>
        /// Turns on HasBorder and all four edges. The pen is stored as given, including null.
        /// </summary>
        public BorderStyle(Pen borderPen)
        {
            this.HasBorder = true;
            this.BottomBorder = this.TopBorder = this.LeftBorder = this.RightBorder = true;
            this.BorderPen = borderPen;
        }

        public BorderStyle(bool left, bool top, bool right, bool bottom, Pen borderPen)
        {
            // HasBorder is true when at least one edge is requested: (false, true, false, false)
            // gives true, and all false gives false.
            this.HasBorder = (left | top | right| bottom) ? true : false;
            this.RightBorder = right;
            this.LeftBorder = left;
            this.TopBorder = top;
            this.BottomBorder = bottom;
            this.BorderPen = borderPen;
        }

        /// <summary>
        /// Computed on each read rather than stored. It is true only when all four edge flags are
        /// on, whatever HasBorder holds.
        /// </summary>
        public bool AllBorders
        {
            get { return this.LeftBorder && this.RightBorder && this.TopBorder && this.BottomBorder; }
        }
    }
}
