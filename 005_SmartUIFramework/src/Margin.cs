
/*
 * Holds four pixel insets that are scaled once, at construction, by the DPI factor ImagingHelper
 * returns for the given design-time DPI, and stored as truncated integers. The per-side setters
 * store values as given, with no scaling. Horizontal and Vertical return the sums used when a
 * rectangle is shrunk by the margin.
 */
namespace SmartUIFramework
{
    public struct Margin
    {
        private int top;
        private int left;
        private int right;
        private int bottom;

        public Margin(int all, float designTimeDPI)
        {
            right = left = bottom = top = (int)(all * Imaging.ImagingHelper.Instance.GetDPIFactor(designTimeDPI));
        }

        /// <summary>
        /// Splits each total evenly between two opposite sides. For example, horizontal 10 with a
        /// factor of 1.5 gives left = right = (int)(10 * 1.5 / 2) = 7, so Horizontal becomes 14,
        /// not 15, after truncation.
        /// </summary>
        public Margin(int horizontal, int vertical, float designTimeDPI)
        {
            float DPIFactor = Imaging.ImagingHelper.Instance.GetDPIFactor(designTimeDPI);

            bottom = top = (int)(vertical * DPIFactor / 2.0f);
            right = left = (int)(horizontal * DPIFactor / 2.0f);
        }

        public Margin(int top, int left, int right, int bottom, float designTimeDPI)
        {
            float DPIFactor = Imaging.ImagingHelper.Instance.GetDPIFactor(designTimeDPI);

            this.top = (int)(top * DPIFactor);
            this.left = (int)(left * DPIFactor);
            this.right = (int)(right * DPIFactor);
            this.bottom = (int)(bottom * DPIFactor);
        }

        public int Top
        {
            get
            {
                return top;
            }
            set
            {
                top = value;
            }
        }

        public int Left
        {
            get
            {
                return left;
            }
            set
            {
                left = value;
            }
        }

        public int Bottom
        {
            get
            {
                return bottom;
            }
            set
            {
                bottom = value;
            }
        }

        public int Right
        {
            get
            {
                return right;
            }
            set
            {
                right = value;
            }
        }

        public int Horizontal
        {
            get
            {
                return right + left;
            }
        }

        public int Vertical
        {
            get
            {
                return top + bottom;
            }
        }

        /// <summary>
        /// Zero scaled by any factor stays zero, so the design-time DPI passed here has no effect
        /// on the result.
        /// </summary>
        public static Margin Empty = new Margin(0, 192f);
    }
}
