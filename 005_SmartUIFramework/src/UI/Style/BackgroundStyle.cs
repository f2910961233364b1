/*
 * Describes how a background is filled (nothing, an image or a brush) and the width and height it
 * would like, which the label row uses as its height. Each constructor fixes the type and derives
 * the preferred size: 1 by 1 for none, the image's source rectangle for an image, or the given
 * size scaled by a DPI factor for a brush.
 */
using System;
using SmartUIFramework.Imaging;
using System.Drawing;
using SmartUIFramework.UI.Style;

namespace SmartUIFramework.UI.Style
{
    public class BackgroundStyle
    {
        private ImageStyle imageBackground;
        private BackgroundStyleType type;
        private Brush brush;
        private int preferedWidth;
        private int preferedHeight;

        public BackgroundStyle()
        {
            Type = BackgroundStyleType.None;
            // Both sizes start at 1 rather than 0.
            PreferedWidth = PreferedHeight = 1;
        }

        public BackgroundStyle(ImageStyle image)
        {
            Type = BackgroundStyleType.Image;
            ImageBackground = image;
            // Only the source rectangle of the image sets the size, not the whole bitmap.
            PreferedWidth = image.SourceRectangle.Width;
            PreferedHeight = image.SourceRectangle.Height;
        }

        public BackgroundStyle(Brush brush, int preferedWidth, int preferedHeight, float designTimeDPI)
        {
            // The factor comes from the design-time DPI; the scaled sizes below are cast to int,
            // which truncates, so 45 at a factor of 1.5 gives 67.
            float ConversionFactor = ImagingHelper.Instance.GetDPIFactor((Single)(designTimeDPI));

            Type = BackgroundStyleType.Brush;
            Brush = brush;
            PreferedWidth = (int)(preferedWidth * ConversionFactor);
            PreferedHeight = (int)(preferedHeight * ConversionFactor);
        }

        public ImageStyle ImageBackground
        {
            get { return imageBackground; }
            set { imageBackground = value; }
        }

        public BackgroundStyleType Type
        {
            get { return type; }
            set { type = value; }
        }

        public Brush Brush
        {
            get { return brush; }
            set { brush = value; }
        }

        public int PreferedWidth
        {
            get { return preferedWidth; }
            set { preferedWidth = value; }
        }

        public int PreferedHeight
        {
            get { return preferedHeight; }
            set { preferedHeight = value; }
        }
    }
}
