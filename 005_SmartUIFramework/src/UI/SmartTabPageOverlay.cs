/*
 * Covers a tab page while its selector is dragged, showing a dimmed snapshot of that page with the
 * big icon and name of the page under the marker centered on top. SetBackgroundImage prepares the
 * dimmed snapshot. Recreate, which runs on every resize, creates the double buffer and keeps its
 * Graphics. Redraw(true) composes snapshot, icon and text into that buffer, and every redraw
 * copies the buffer to the screen through the Graphics created in the constructor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SmartUIFramework.Imaging;
using SmartUIFramework.UI.Style;
using SmartUIFramework.UI.Style.Controls.TabStyles;

namespace SmartUIFramework.UI
{
    internal class SmartTabPageOverlay : SmartControl
    {
        TabPageOverlayStyle style;

        Graphics controlGraphics;
        Graphics doubleBufferGraphics;

        ImageContainer background;

        public SmartTabControl ParentControl { get; set; }
        public SmartTabPage CurrentPage { get; set; }

        public SmartTabPageOverlay()
        {
            style = AppHelper.Style.TabControlStyle.TabPageOverlayStyle;
            controlGraphics = this.CreateGraphics();
        }

        /// <summary>
        /// Paints only from the existing buffer, without composing it again.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            this.Redraw(false);
        }

        protected override void Dispose(bool disposing)
        {
            controlGraphics.Dispose();
            base.Dispose(disposing);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Ignore, we're painting in OnPaint
            // I know it's implicitly ignored for Compact Framework, but it's more explicit this way.
        }

        public void Redraw(bool redrawBuffer)
        {
            if (redrawBuffer)
            {
                // To make it not flicker
                ImagingHelper.Instance.DrawImage(this, background, 0, 0);

                if (CurrentPage != null)
                {
                    // Centers the big icon: on a 240 x 320 overlay a 64 x 64 icon goes to (88,
                    // 128). The text box below it then spans the full width from Y 192 with the
                    // icon's height.
                    Rectangle destRect = new Rectangle((int)((float)this.Width / 2 - (float)CurrentPage.BigIcon.Width / 2), (int)((float)this.Height / 2 - (float)CurrentPage.BigIcon.Height / 2), CurrentPage.BigIcon.Width, CurrentPage.BigIcon.Height);
                    ImagingHelper.Instance.DrawImage(doubleBufferGraphics, CurrentPage.BigIcon, destRect, CurrentPage.BigIcon.GetStandardSourceRect());

                    destRect.Y += destRect.Height;
                    destRect.X = 0;
                    destRect.Width = this.Width;

                    StyleDrawer.Instance.DrawString(doubleBufferGraphics, CurrentPage.Text, style.OverlayTextStyle, destRect);
                }
            }
            ImagingHelper.Instance.PaintDoubleBuffer(this, controlGraphics);
        }

        protected override void OnResize(EventArgs e)
        {
            Recreate();
            base.OnResize(e);
        }

        public override void Recreate()
        {
            doubleBufferGraphics = ImagingHelper.Instance.RecreateDoubleBuffer(this);
            base.Recreate();
        }

        public override void ReleaseDoubleBuffer()
        {
            if (background != null)
                background.Dispose();

            ImagingHelper.Instance.ReleaseDoubleBuffer(this);
        }

        internal void SetBackgroundImage(Bitmap bitmap)
        {
            if (background != null)
                background.Dispose();

            Graphics g = Graphics.FromImage(bitmap);
            // Blends the style's overlay color at OverlayAlpha over the captured bitmap itself,
            // across the overlay's client area, before wrapping it.
            ImagingHelper.Instance.DrawAlpha(g, ResourceManager.Instance.CreateOneColorBitmap(style.OverlayColor), style.OverlayAlpha, this.ClientRectangle, ImagingHelper.Instance.SourceRect1x1);
            g.Dispose();

            this.background = new ImageContainer(bitmap);
        }
    }
}
