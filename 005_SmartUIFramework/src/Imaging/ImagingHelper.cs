/*
 * Draws images, tiled images, animation frames, aligned text and alpha-blended bitmaps onto a
 * Graphics, all through one lazily created shared instance. Image drawing takes one of three
 * paths: a native alpha-image draw through an HDC, GDI+ with an optional color key, or a plain
 * icon draw. Each control can own an off-screen buffer, held as a bitmap and its Graphics in two
 * dictionaries keyed by the control. The Control overloads look up that Graphics and do nothing
 * when no buffer was made with RecreateDoubleBuffer, and PaintDoubleBuffer later copies the whole
 * buffer to a real Graphics. Screen and window capture copy device-context pixels into new bitmaps
 * with BitBlt, and the DPI is read once and cached.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using SmartUIFramework.Imaging.Native;


namespace SmartUIFramework.Imaging
{
    public class ImagingHelper
    {
        /// <summary>
        /// Set on the first read of Instance; the buffer dictionaries live on this one object, so
        /// every caller that uses Instance shares the same buffers.
        /// </summary>
        private static ImagingHelper _instance;

        public static ImagingHelper Instance {
            get {
                if (_instance == null) _instance = new ImagingHelper();

                return ImagingHelper._instance;
            }
        }

        #region Tiled

        /// <summary>
        /// Draws a system.drawing bitmap with tilling.
        /// Advice: Do no use with width lesser than 2. ( This can generate freeze ).
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="bitmap"></param>
        /// <param name="destRect"></param>
        /// <param name="srcRect"></param>
        public void DrawImageTiled(Graphics graphics, ImageContainer bitmap, Rectangle destRect, Rectangle srcRect) {
            if (graphics == null || bitmap == null) return;

            // Walks destRect row by row and, within each row, column by column, drawing
            // srcRect-sized tiles and clipping the last row and column to what remains; e.g. a
            // destRect width of 100 with a srcRect width of 30 gives tiles of 30, 30, 30 and 10.
            int x = destRect.X;
            int y = destRect.Y;

            Rectangle inRect = new Rectangle();
            // outRect keeps srcRect's origin for every tile and only its size shrinks, so a
            // clipped edge tile shows the top-left part of the source rather than a scaled copy.
            Rectangle outRect = new Rectangle(srcRect.X, srcRect.Y, 0, 0);

            while (y < destRect.Bottom) {
                // The tile height is the smaller of the source height and the space left below y.
                inRect.Height = destRect.Bottom - y > srcRect.Height ? srcRect.Height : destRect.Bottom - y;
                outRect.Height = inRect.Height;
                inRect.Y = y;

                // x goes back to the left edge at the start of each row.
                x = destRect.X;
                while (x < destRect.Right) {
                    inRect.X = x;
                    inRect.Width = destRect.Right - x > srcRect.Width ? srcRect.Width : destRect.Right - x;
                    outRect.Width = inRect.Width;

                    DrawImage(graphics, bitmap, inRect, outRect);

                    x += outRect.Width;
                }

                y += outRect.Height;
            }
        }

        public void DrawImageTiled(Control doubleBuffer, ImageContainer bitmap, Rectangle destRect, Rectangle srcRect) {
            // Tests doubleBuffers but draws through doubleBuffersAdapters; both are filled and
            // emptied together, so they hold the same keys.
            if (doubleBuffers.ContainsKey(doubleBuffer)) DrawImageTiled(doubleBuffersAdapters[doubleBuffer], bitmap, destRect, srcRect);
        }

        #endregion

        #region DrawImage

        /// <summary>
        /// Draws the whole image at its own size, so the source and destination rectangles match
        /// and nothing is scaled.
        /// </summary>
        public void DrawImage(Graphics graphics, ImageContainer bitmap, int x, int y) {
            Rectangle sourceRect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            Rectangle destRect = new Rectangle(x, y, bitmap.Width, bitmap.Height);

            DrawImage(graphics, bitmap, destRect, sourceRect);
        }

        /// <summary>
        /// A Graphics over a one-color bitmap, used only to read the DPI; it is built on first read
        /// and kept for the life of the instance.
        /// </summary>
        public Graphics MeasureGraphics {
            get {
                if (measureGraphics == null) {
                    measureGraphics = Graphics.FromImage(ResourceManager.Instance.CreateOneColorBitmap(Color.Black));
                }

                return measureGraphics;
            }
        }

        
        private Graphics measureGraphics;

        public void DrawImage(Graphics graphics, ImageContainer bitmap, Rectangle destRect, Rectangle sourceRect) {
            if (graphics == null || bitmap == null) return;

            // The path is chosen by ImageType; a container of any other type draws nothing.
            if (bitmap.ImageType == ImageType.AlphaImage) {
                // The native draw needs a raw HDC, and the Graphics cannot be used for GDI+ calls
                // until ReleaseHdc, so the draw sits between the two calls.
                IntPtr ptr = graphics.GetHdc();

                RECT dRect = (RECT)destRect;
                // Only the source rectangle goes through the container's conversion; the
                // destination is passed as given.
                RECT sRect = bitmap.ConvertRECTToPhysicalDimension((RECT)sourceRect);

                bitmap.AlphaImage.Draw(ptr, ref dRect, ref sRect);
                graphics.ReleaseHdc(ptr);

            }
            else if (bitmap.ImageType == ImageType.Standard) {
                if (bitmap.UseColorKey) {
                    ImageAttributes attributes = new ImageAttributes();
                    // Giving the same color as both the low and high key makes exactly that color
                    // transparent.
                    attributes.SetColorKey(bitmap.ColorKey, bitmap.ColorKey);

                    graphics.DrawImage(
                        bitmap.Image,
                        destRect,
                        sourceRect.X,
                        sourceRect.Y,
                        sourceRect.Width,
                        sourceRect.Height,
                        GraphicsUnit.Pixel,
                        attributes
                        );
                    // A new ImageAttributes is made and disposed on every color-keyed draw.
                    attributes.Dispose();
                }
                else graphics.DrawImage(bitmap.Image, destRect, sourceRect, GraphicsUnit.Pixel);
            }
            else if (bitmap.ImageType == ImageType.Icon) graphics.DrawIcon(bitmap.Icon, destRect.Left, destRect.Y);
        }

        /// <summary>
        /// Draws an Image in doublebuffer, that need to be created with
        /// RecreateDoubleBuffer
        /// </summary>
        /// <param name="doubleBuffer"></param>
        /// <param name="bitmap"></param>
        /// <param name="destRect"></param>
        /// <param name="sourceRect"></param>
        public void DrawImage(Control doubleBuffer, ImageContainer bitmap, Rectangle destRect, Rectangle sourceRect) {
            // Does nothing when the control has no buffer.
            if (doubleBuffersAdapters.ContainsKey(doubleBuffer)) DrawImage(doubleBuffersAdapters[doubleBuffer], bitmap, destRect, sourceRect);
        }

        public void DrawImage(Control doubleBuffer, ImageContainer bitmap, int x, int y) {
            Rectangle sourceRect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            Rectangle destRect = new Rectangle(x, y, bitmap.Width, bitmap.Height);

            if (doubleBuffersAdapters.ContainsKey(doubleBuffer)) DrawImage(doubleBuffersAdapters[doubleBuffer], bitmap, destRect, sourceRect);
        }

        #endregion

        #region DrawString

        public void DrawString(Graphics graphics, Font Font, string Text, Rectangle rectangle, Margin padding, Brush brush, Alignment alignment) {
            if (graphics == null || Font == null || brush == null) return;

            // Padding shrinks the rectangle on every side; the Rectangle is a value copy, so the
            // caller's rectangle is unchanged.
            rectangle.X += padding.Left;
            rectangle.Y += padding.Top;
            rectangle.Width -= padding.Horizontal;
            rectangle.Height -= padding.Vertical;


            SizeF size;

            // Text with a newline is measured by StringHelper with wrapping at the padded width,
            // while single-line text is measured without any width limit.
            if (Text.Contains("\n")) size = StringHelper.MeasureString(graphics, Font, Text, rectangle.Width);
            else size = graphics.MeasureString(Text, Font);


            float x = 0;
            float y = 0;


            // Places the measured text box against an edge or centers it in the padded rectangle;
            // e.g. MiddleCenter with Left 10, Width 100 and a text width of 40 gives x = 50 - 20 +
            // 10 = 40. An alignment not listed leaves the text at 0,0.
            switch (alignment) {
                case Alignment.TopLeft:
                    y = rectangle.Top;
                    x = rectangle.Left;
                    break;

                case Alignment.TopCenter:
                    y = rectangle.Top;
                    x = rectangle.Width / 2f - size.Width / 2f + rectangle.Left;
                    break;

                case Alignment.TopRight:
                    y = rectangle.Top;
                    x = rectangle.Right - size.Width;
                    break;

                case Alignment.MiddleLeft:
                    y = rectangle.Height / 2f - size.Height / 2f + rectangle.Top;
                    x = rectangle.Left;
                    break;

                case Alignment.MiddleCenter:
                    y = rectangle.Height / 2f - size.Height / 2f + rectangle.Top;
                    x = rectangle.Width / 2f - size.Width / 2f + rectangle.Left;
                    break;

                case Alignment.MiddleRight:
                    y = rectangle.Height / 2f - size.Height / 2f + rectangle.Top;
                    x = rectangle.Right - size.Width;
                    break;

                case Alignment.BottomLeft:
                    y = rectangle.Bottom - size.Height;
                    x = rectangle.Left;
                    break;

                case Alignment.BottomCenter:
                    y = rectangle.Bottom - size.Height;
                    x = rectangle.Width / 2f - size.Width / 2f + rectangle.Left;
                    break;

                case Alignment.BottomRight:
                    y = rectangle.Bottom - size.Height;
                    x = rectangle.Right - size.Width;
                    break;
            }

            // Drawing from a point means GDI+ does not wrap at the rectangle's width, so long text
            // can run past the rectangle.
            graphics.DrawString(Text, Font, brush, x, y);
        }

        /// <summary>
        /// Draws a string in doublebuffer, that need to be created with
        /// RecreateDoubleBuffer
        /// </summary>
        /// <param name="doubleBuffer"></param>
        /// <param name="Font"></param>
        /// <param name="Text"></param>
        /// <param name="rectangle"></param>
        /// <param name="padding"></param>
        /// <param name="brush"></param>
        /// <param name="alignment"></param>
        public void DrawString(Control doubleBuffer, Font Font, string Text, Rectangle rectangle, Margin padding, Brush brush, Alignment alignment) {
            if (doubleBuffersAdapters.ContainsKey(doubleBuffer)) DrawString(doubleBuffersAdapters[doubleBuffer], Font, Text, rectangle, padding, brush, alignment);
        }

        public void DrawMultilineString(Graphics graphics, Font font, string text, Brush bursh, Margin Padding, RectangleF layoutRectange) {
            if (graphics == null || font == null || bursh == null) return;

            // The padded rectangle is passed to the rectangle overload of DrawString, which lets
            // GDI+ wrap the text inside it.
            layoutRectange = layoutRectange.Shrink(Padding);

            graphics.DrawString(text, font, bursh, layoutRectange);
        }

        /// <summary>
        /// Draws a string in doublebuffer, that need to be created with
        /// RecreateDoubleBuffer
        /// </summary>
        /// <param name="doubleBuffer"></param>
        /// <param name="font"></param>
        /// <param name="text"></param>
        /// <param name="bursh"></param>
        /// <param name="Padding"></param>
        /// <param name="layoutRectange"></param>
        public void DrawMultilineString(Control doubleBuffer, Font font, string text, Brush bursh, Margin Padding, RectangleF layoutRectange) {
            if (doubleBuffersAdapters.ContainsKey(doubleBuffer)) DrawMultilineString(doubleBuffersAdapters[doubleBuffer], font, text, bursh, Padding, layoutRectange);
        }

        #endregion

        #region DoubleBuffer

        /// <summary>
        /// Maps each control to its buffer bitmap, while doubleBuffersAdapters holds a Graphics
        /// drawing into that bitmap; both gain keys only in CreateDoubleBuffer and lose them only
        /// in ReleaseDoubleBuffer.
        /// </summary>
        Dictionary<Control, ImageContainer> doubleBuffers = new Dictionary<Control, ImageContainer>();
        Dictionary<Control, Graphics> doubleBuffersAdapters = new Dictionary<Control, Graphics>();

        private Graphics CreateDoubleBuffer(Control control) {
            // Math.Max keeps each side at least 1, because a Bitmap of size zero cannot be
            // created; a 0x0 control gets a 1x1 buffer. The premultiplied-alpha format stores
            // colors already scaled by alpha.
            Bitmap bitmap = new Bitmap(Math.Max(1, control.Width), Math.Max(1, control.Height), PixelFormat.Format32bppPArgb);
            Graphics adapter = Graphics.FromImage(bitmap);

            // Dictionary.Add throws on a duplicate key, so a second buffer for the same control
            // has to go through RecreateDoubleBuffer, which releases the old one first.
            doubleBuffers.Add(control, new ImageContainer(bitmap));
            doubleBuffersAdapters.Add(control, adapter);

            return adapter;
        }

        public void PaintDoubleBuffer(Control control, Graphics graphics) {
            if (graphics == null) return;

            // Throws KeyNotFoundException when the control has no buffer; the buffer is copied at
            // 0,0 at full size.
            DrawImage(graphics, doubleBuffers[control], 0, 0);
        }

        public void ReleaseDoubleBuffer(Control control) {
            if (doubleBuffersAdapters.ContainsKey(control)) {
                // The Graphics is disposed before the container holding the bitmap it draws on.
                doubleBuffersAdapters[control].Dispose();
                doubleBuffers[control].Dispose();

                doubleBuffers.Remove(control);
                doubleBuffersAdapters.Remove(control);
            }
        }

        public Bitmap GetDoubleBuffer(Control control) {
            // Throws when no buffer exists; DoubleBufferExists can be checked first.
            return doubleBuffers[control].Image;
        }

        public Graphics GetDoubleBufferAdapter(Control control) {
            return doubleBuffersAdapters[control];
        }

        public bool DoubleBufferExists(Control control) {
            return doubleBuffers.ContainsKey(control);
        }

        #endregion

        /// <summary>
        /// Draws one frame of a horizontal animation strip.
        /// </summary>
        /// <param name="animationStrip"></param>
        /// <param name="frameWidth"></param>
        /// <param name="g"></param>
        /// <param name="destination"></param>
        /// <param name="frame"></param>
        public void DrawAnimation(ImageContainer animationStrip, int frameWidth, Graphics g, Rectangle destination, int frame) {
            // The frame index times the frame width gives the source X, over the strip's full
            // height; e.g. frameWidth 32 and frame 3 read the 32-pixel column starting at X 96.
            Rectangle source = new Rectangle(frame * frameWidth, 0, frameWidth, animationStrip.Height);

            DrawImage(g, animationStrip, destination, source);
        }

        /// <summary>
        /// Draws an animation into a double buffer, create with RecreateDoubleBuffer
        /// </summary>
        /// <param name="animationStrip"></param>
        /// <param name="frameWidth"></param>
        /// <param name="doubleBuffer"></param>
        /// <param name="destination"></param>
        /// <param name="frame"></param>
        public void DrawAnimation(ImageContainer animationStrip, int frameWidth, Control doubleBuffer, Rectangle destination, int frame) {
            if (doubleBuffersAdapters.ContainsKey(doubleBuffer)) DrawAnimation(animationStrip, frameWidth, doubleBuffersAdapters[doubleBuffer], destination, frame);
        }

        /// <summary>
        /// Resize a bitmap, deleting the first into the process
        /// </summary>
        /// <param name="bitmap"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public Bitmap ResizeBitmap(Bitmap bitmap, int width, int height) {
            // When the size already matches, the same bitmap is returned and not disposed;
            // otherwise the input is disposed, so callers must use only the returned bitmap
            // afterwards.
            if (width == bitmap.Width && height == bitmap.Height) return bitmap;
            else {

                Bitmap resized = new Bitmap(width, height);
                Graphics g = Graphics.FromImage(resized);
                g.DrawImage(bitmap, new Rectangle(0, 0, width, height), new Rectangle(0, 0, bitmap.Width, bitmap.Height), GraphicsUnit.Pixel);

                g.Dispose();
                bitmap.Dispose();

                return resized;
            }
        }


        // Capture the Primary Screen and return it as a bitmap
        // This is similar to printscreen.
        public Bitmap CaptureScreen() {
            //Capture the entire Screen
            return CaptureScreen(
                new Rectangle(
                    0,
                    0,
                    Screen.PrimaryScreen.Bounds.Width,
                    Screen.PrimaryScreen.Bounds.Height
                    )
                );
        }

        public Bitmap CaptureScreen(Rectangle area) {
            // GetDC with a zero handle gives a DC for the whole screen, which is released once the
            // pixels are copied.
            IntPtr screenDC = NativeFunctions.GetDC(IntPtr.Zero);

            Bitmap ret = CaptureDC(screenDC, area);

            NativeFunctions.ReleaseDC(IntPtr.Zero, screenDC);

            return ret;
        }

        internal Bitmap CaptureDC(IntPtr dc, Rectangle rect) {
            // The copy goes into a new bitmap sized to rect; BitBlt with SRCCOPY moves the area
            // starting at rect.X, rect.Y in the source DC to 0,0 of that bitmap.
            Bitmap cap = new Bitmap(rect.Width, rect.Height);
            Graphics capgfx = Graphics.FromImage(cap);

            IntPtr memoryDC = capgfx.GetHdc();
            NativeFunctions.BitBlt(memoryDC, 0, 0, rect.Width, rect.Height, dc, rect.X, rect.Y, NativeFunctions.SRCCOPY);


            // The HDC must be released before the Graphics is disposed.
            capgfx.ReleaseHdc(memoryDC);
            capgfx.Dispose();

            return cap;
        }

        public Bitmap CaptureControl(Control control) {
            return CaptureHWND(control.Handle);
        }

        public Bitmap CaptureHWND(IntPtr hwnd) {
            IntPtr windowDC = NativeFunctions.GetWindowDC(hwnd);

            RECT r = new RECT();
            // GetClientRect returns the client size at origin 0,0, and that rectangle is the area
            // copied from the window DC.
            NativeFunctions.GetClientRect(hwnd, out r);

            Bitmap ret = CaptureDC(windowDC, (Rectangle)r);

            NativeFunctions.ReleaseDC(hwnd, windowDC);

            return ret;
        }

        /// <summary>
        /// Draws an icon with transparency, not works under ce
        /// </summary>
        /// <param name="gx"></param>
        /// <param name="ico"></param>
        /// <param name="transp"></param>
        /// <param name="destRect"></param>
        public void DrawAlpha(Graphics gx, Icon ico, byte transp, Rectangle destRect) {
            if (gx == null || ico == null) return;

            // The icon is first drawn onto a bitmap of its own size so that it has a DC to serve
            // as the AlphaBlend source.
            Bitmap image = new Bitmap(ico.Width, ico.Height);

            using (Graphics g = Graphics.FromImage(image)) {
                g.DrawIcon(ico, 0, 0);

                IntPtr dc = gx.GetHdc();
                IntPtr dc2 = g.GetHdc();


                // SourceConstantAlpha fades the whole image evenly, with 255 opaque and 0
                // invisible; AlphaFormat 0 makes AlphaBlend ignore per-pixel alpha.
                BlendFunction bl = new BlendFunction();
                bl.BlendOp = NativeFunctions.AC_SRC_OVER;
                bl.BlendFlags = 0;
                bl.SourceConstantAlpha = transp;
                bl.AlphaFormat = 0;

                // The full icon is stretched to fit destRect.
                NativeFunctions.AlphaBlend(dc, destRect.X, destRect.Y, destRect.Width, destRect.Height, dc2, 0, 0, ico.Width, ico.Height, bl);


                // Both HDCs are released before the using block disposes g.
                gx.ReleaseHdc(dc);
                g.ReleaseHdc(dc2);
            }

            // Only the temporary bitmap is disposed; the icon stays the caller's.
            image.Dispose();

        }

        public void DrawAlpha(Graphics gx, Bitmap image, byte transp, Rectangle destRect, Rectangle sourceRect) {
            if (gx == null || image == null) return;

            // A Graphics is opened on the caller's bitmap only to get a source DC; the bitmap
            // itself is not disposed.
            using (Graphics g = Graphics.FromImage(image)) {

                IntPtr dc = gx.GetHdc();
                IntPtr dc2 = g.GetHdc();


                BlendFunction bl = new BlendFunction();
                bl.BlendOp = NativeFunctions.AC_SRC_OVER;
                bl.BlendFlags = 0;
                bl.SourceConstantAlpha = transp;
                bl.AlphaFormat = 0;

                // Separate source and destination rectangles let AlphaBlend scale the chosen part
                // of the image.
                NativeFunctions.AlphaBlend(dc, destRect.X, destRect.Y, destRect.Width, destRect.Height, dc2, sourceRect.X, sourceRect.Y, sourceRect.Width, sourceRect.Height, bl);

                gx.ReleaseHdc(dc);
                g.ReleaseHdc(dc2);
            }
        }

        public void DrawAlpha(Control doubleBuffer, Bitmap image, byte transp, Rectangle destRect, Rectangle sourceRect) {
            // Does nothing when the control has no buffer.
            if (doubleBuffersAdapters.ContainsKey(doubleBuffer)) DrawAlpha(doubleBuffersAdapters[doubleBuffer], image, transp, destRect, sourceRect);
        }


        public Graphics RecreateDoubleBuffer(Control control) {
            // Any existing buffer is disposed first, and the new one takes the control's current
            // size; the returned Graphics is the same object the Control overloads draw through.
            if (doubleBuffers.ContainsKey(control)) ReleaseDoubleBuffer(control);

            return CreateDoubleBuffer(control);
        }

        public void ClearDoubleBuffer(Control control, Color color) {
            // Throws when the control has no buffer.
            doubleBuffersAdapters[control].Clear(color);
        }

        /// <summary>
        /// -1 marks that the DPI has not been read yet.
        /// </summary>
        float currentDPI = -1;

        public float DPI {
            get {
                if (currentDPI == -1) {
                    // Only the horizontal DPI is read, and it is cached after the first read.
                    currentDPI = MeasureGraphics.DpiX;
                }

                return currentDPI;


            }
        }

        public float GetDPIFactor(float designTimeDPI = 192f) {
            // Divides the current DPI by the design-time DPI; e.g. 96 DPI against the default 192
            // gives 0.5.
            return (float)DPI / designTimeDPI;
        }

        public Rectangle SourceRect1x1 {
            // A new 1x1 rectangle at the origin is built on every read.
            get { return new Rectangle(0, 0, 1, 1); }
        }
    }
}
