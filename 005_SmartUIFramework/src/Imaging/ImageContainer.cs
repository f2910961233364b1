using SmartUIFramework.Imaging;
using System;
using System.Linq;
using System.Drawing;
using SmartUIFramework.Imaging.Native;
using System.Runtime.InteropServices;

namespace SmartUIFramework.Imaging
{
    /// <summary>
    ///     Encapsulates an image object.
    /// </summary>
    public class ImageContainer
    {
        #region Private fields

        /// <summary>
        ///     The alpha image's logical height.
        /// </summary>
        int alphaImageHeight;

        /// <summary>
        ///     The alpha image's logical width.
        /// </summary>
        int alphaImageWidth;

        /// <summary>
        ///     The alpha image's physical size.
        /// </summary>
        SIZE PhysicalSize;



        /// <summary>
        ///     The image's type.
        /// </summary>
        ImageType imageType;

        /// <summary>
        ///     The image if it's an IImage.
        /// </summary>
        IImage alphaImage;

        /// <summary>
        ///     The standard image.
        /// </summary>
        Bitmap standardImage;

        /// <summary>
        ///     The icon image.
        /// </summary>
        Icon icon;

        /// <summary>
        ///     The color to use as transparent when drawing
        ///     the image.
        /// </summary>
        Color colorKey;

        /// <summary>
        ///     Does this image have a color key?
        /// </summary>
        bool useColorKey;

        /// <summary>
        ///     The height of the image.
        /// </summary>
        int height;

        /// <summary>
        ///     The width of the image.
        /// </summary>
        int width;
        #endregion Private fields

        #region Public properties

        /// <summary>
        ///     The type of the image.
        /// </summary>
        public ImageType ImageType
        {
            get { return this.imageType; }
            set { this.imageType = value; }
        }

        /// <summary>
        ///     The alpha image. Will be null if
        ///     ImageType is not equal to AlphaImage.
        /// </summary>
        public IImage AlphaImage
        {
            get { return this.alphaImage; }
            set { this.alphaImage = value; }
        }

        /// <summary>
        ///     The image. Will be null if ImageType is
        ///     equal to AlphaImage.
        /// </summary>
        public Bitmap Image
        {
            get { return this.standardImage; }
            set { this.standardImage = value; }
        }

        /// <summary>
        ///     The icon. Will be null if ImageType is not
        ///     equal to Icon.
        /// </summary>
        public Icon Icon
        {
            get { return this.icon; }
            set { this.icon = value; }
        }

        /// <summary>
        ///     The color to use as transparent when drawing
        ///     the image.
        /// </summary>
        public Color ColorKey
        {
            get { return this.colorKey; }
            set { this.colorKey = value; }
        }

        /// <summary>
        ///     Does this image have a color key?
        /// </summary>
        public bool UseColorKey
        {
            get { return this.useColorKey; }
            set { this.useColorKey = value; }
        }

        /// <summary>
        ///     The height of the image.
        /// </summary>
        public int Height
        {
            get { return this.height; }
            set { this.height = value; }
        }

        /// <summary>
        ///     The width of the image.
        /// </summary>
        public int Width
        {
            get { return this.width; }
            set { this.width = value; }
        }
        #endregion Public properties

        #region Constructors

        /// <summary>
        ///     Create a new image container with from the given Bitmap.
        /// </summary>
        /// <param name="b">The bitmap.</param>
        public ImageContainer(Bitmap b)
        {
            this.ImageType = ImageType.Standard;
            this.Image = b;
            this.Height = b.Height;
            this.Width = b.Width;
        }

        /// <summary>
        ///     Create a new image cotainer with the given
        ///     IImage.
        /// </summary>
        /// <param name="alphaImage">
        ///     IImage instance to use inside the generated cotainer.
        /// </param>
        public ImageContainer(IImage alphaImage)
        {
            this.ImageType = ImageType.AlphaImage;
            this.AlphaImage = alphaImage;
            ImageInfo info;
            alphaImage.GetImageInfo(out info);
            this.Height = (int)info.Height;
            this.Width = (int)info.Width;
            this.alphaImageHeight = (int)info.Height;
            this.alphaImageWidth = (int)info.Width;
            // The physical size is captured once here and used only by
            // ConvertRECTToPhysicalDimension.
            this.alphaImage.GetPhysicalDimension(out this.PhysicalSize);
        }

        /// <summary>
        ///     Create a new image container with the given Icon.
        /// </summary>
        /// <param name="icon">The icon as the source of the image.</param>
        public ImageContainer(Icon icon)
        {
            this.ImageType = ImageType.Icon;
            this.icon = icon;
            this.Width = icon.Width;
            this.Height = icon.Height;
        }
        #endregion Constructors

        #region Protected Methods

        #region Conversions
        /// <summary>
        /// Scales a logical rectangle by the ratio of physical size to logical size. For example,
        /// Width 100 and PhysicalSize.Width 2000 give a factor of 20, so Left 5 becomes 100. It
        /// reads the current Width and Height, which ConvertToStandard replaces with the requested
        /// size.
        /// </summary>
        internal RECT ConvertRECTToPhysicalDimension(RECT rect)
        {
            // convert this logical coordinate to physical one
            float hDenominator = (float)PhysicalSize.Width / (float)Width;
            // Zero Width or Height makes these float divisions yield infinity or NaN instead of
            // throwing.
            float vDenominator = (float)PhysicalSize.Height / (float)Height;

            // The int cast truncates toward zero, so a scaled value of 2.9 becomes 2.
            rect.Left = (int)((float)rect.Left * hDenominator);
            rect.Right = (int)((float)rect.Right * hDenominator);
            rect.Top = (int)((float)rect.Top * vDenominator);
            rect.Bottom = (int)((float)rect.Bottom * vDenominator);
            return rect;
        }
        #endregion Conversions

        #endregion Protected methods

        /// <summary>
        /// Releases and frees unmanaged resources or frees the standard GDI object and releases it to the system.
        /// </summary>
        public void Dispose()
        {
            // Only the resource matching the current ImageType is released. After
            // ConvertToStandard this is the bitmap. FinalReleaseComObject drops every managed
            // reference to the COM image, including any held elsewhere.
            if (ImageType == ImageType.AlphaImage)
                Marshal.FinalReleaseComObject(AlphaImage);
            else if(ImageType==ImageType.Icon)
                Icon.Dispose();
            else
                Image.Dispose();
        }

        /// <summary>
        /// Gets the default source rectangle of the standard image.
        /// </summary>
        /// <returns>Rectangle representing the default source rectangle of the standard image</returns>
        public Rectangle GetStandardSourceRect()
        {
            // Alpha images use the dimensions captured at construction and ignore the Width and
            // Height setters. Standard images use the bitmap's actual size.
            if (ImageType == ImageType.AlphaImage)
                return new Rectangle(0, 0, alphaImageWidth, alphaImageHeight);
            else if(ImageType==ImageType.Standard)
                return new Rectangle(0, 0, Image.Width, Image.Height);

            // Icons fall back to the logical Width and Height.
            return new Rectangle(0, 0, Width, Height);

        }

        /// <summary>
        /// Converts the container to a standard bitmap.
        /// </summary>
        /// <param name="desiredWidth">Desired width</param>
        /// <param name="desiredHeight">Desired height</param>
        /// <param name="backColor">Background color behind an icon</param>
        public void ConvertToStandard(int desiredWidth, int desiredHeight, Color backColor)
        {
            // A standard image is returned unchanged, and the requested size is ignored.
            if (ImageType == ImageType.Standard)
                return;
            else if (ImageType == ImageType.Icon)
            {
                //Make a source which can clearly show any alpha transparency
                Image = new Bitmap(desiredWidth, desiredHeight);
                // The icon is first drawn at its own size onto a bitmap cleared to backColor. This
                // fills its transparent pixels with that color before scaling.
                Bitmap transparentBitmap = new Bitmap(Icon.Width, Icon.Height);
                //Draw the icon onto the transparent bitmap
                Graphics gImage = Graphics.FromImage(transparentBitmap);
                gImage.Clear(backColor);
                gImage.DrawIcon(Icon, 0, 0);
                gImage.Dispose();
                //Dispose of the icon
                Icon.Dispose();

                // Stretches the whole intermediate bitmap to the requested size.
                gImage = Graphics.FromImage(Image);
                gImage.DrawImage(transparentBitmap, new Rectangle(0, 0, desiredWidth, desiredHeight), new Rectangle(0, 0, transparentBitmap.Width, transparentBitmap.Height), GraphicsUnit.Pixel);
                gImage.Dispose();

                transparentBitmap.Dispose();
            }
            else if (ImageType == ImageType.AlphaImage)
            {
                //Simply draw its bits onto a normal bitmap
                Image = new Bitmap(desiredWidth, desiredHeight);
                // The HDC must be released before the Graphics is used again.
                Graphics gImage = Graphics.FromImage(Image);
                IntPtr hdcImage = gImage.GetHdc();

                RECT destinationRect = new RECT(0, 0, desiredWidth, desiredHeight);
                // The source is the full alpha image at its original size, so the whole image is
                // scaled into the destination.
                RECT sourceRect = new RECT(0, 0, alphaImageWidth, alphaImageHeight);

                AlphaImage.Draw(hdcImage, ref destinationRect, ref sourceRect);
                gImage.ReleaseHdc(hdcImage);
                gImage.Dispose();
                AlphaImage.PushIntoSink();
                Marshal.FinalReleaseComObject(AlphaImage);
            }

            // From here the container is a plain bitmap of the requested size, so later calls
            // return at once. The Icon and AlphaImage references are kept, but the icon has
            // already been disposed and the alpha image released.
            ImageType = ImageType.Standard;
            Width = desiredWidth;
            Height = desiredHeight;
            
        }

    }
}
