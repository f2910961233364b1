/*
 * Draws a fixed-height header strip. Background, text and border from the current HeaderStyle are
 * rendered into a per-control double buffer, and a PictureBox docked to fill the control shows
 * that buffer image. Every resize snaps the height back to the style's preferred height and
 * repaints. Changing the text or the style goes through the same repaint path.
 */
using System;
using System.Windows.Forms;
using SmartUIFramework.Imaging;
using SmartUIFramework.UI.Style;
using SmartUIFramework.UI.Style.Controls;
using System.Drawing;

namespace SmartUIFramework.UI
{
    public class SmartHeader : SmartControl
    {
        HeaderStyle style;

        PictureBox imageHolder;

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
                Redraw();
            }
        }

        public SmartHeader()
            : base()
        {
            style = AppHelper.Style.HeaderStyle;

            this.imageHolder = new PictureBox();
            this.imageHolder.Dock = DockStyle.Fill;
            this.imageHolder.Parent = this;

            base.Height = style.HeaderBackground.PreferedHeight;
        }

        protected override void OnResize(EventArgs e)
        {
            base.Height = style.HeaderBackground.PreferedHeight;
            Redraw();
            base.OnResize(e);
        }

        void Redraw()
        {
            ImagingHelper.Instance.RecreateDoubleBuffer(this);
            Rectangle clientRect = new Rectangle(0, 0, base.Width, base.Height);

            // Later draws paint over earlier ones, so the border ends up above the text and the
            // text above the background.
            DrawBackground(style.HeaderBackground, clientRect);
            DrawString(Text, style.TextStyle, clientRect);
            DrawBorder(style.BorderStyle, clientRect);

            this.imageHolder.Image = ImagingHelper.Instance.GetDoubleBuffer(this);
        }

        protected override void Dispose(bool disposing)
        {
            // The PictureBox is detached from the buffer image before that buffer is released.
            imageHolder.Image = null;
            ImagingHelper.Instance.ReleaseDoubleBuffer(this);
            base.Dispose(disposing);
        }

        public override void Recreate()
        {
            Redraw();
        }

        public override void ReleaseDoubleBuffer()
        {
            imageHolder.Image = null;
            ImagingHelper.Instance.ReleaseDoubleBuffer(this);
        }

        public override void ChangeStyle(ElementStyle newStyle)
        {
            if (!(newStyle is HeaderStyle))
                throw new ArgumentException("Style must be a HeaderStyle");

            style = newStyle as HeaderStyle;
            // Reusing OnResize applies the new style's preferred height and repaints in one step.
            OnResize(EventArgs.Empty);
        }
    }
}
