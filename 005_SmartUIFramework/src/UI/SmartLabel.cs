/*
 * A text label control that paints through a double buffer, using the app's label style. Each
 * paint recreates the buffer and draws the background, text and border with SmartControl's
 * helpers. It then copies the buffer onto the screen graphics. Setting Text or a new style
 * triggers a repaint.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using SmartUIFramework.UI.Style;
using SmartUIFramework.UI.Style.Controls;
using SmartUIFramework.Imaging;
using SmartFramework;
using SmartUIFramework.Imaging.Native;
using SmartUIFramework.Animations;

#endregion

namespace SmartUIFramework.UI
{
    public class SmartLabel : SmartControl
    {
        LabelStyle style;

        public SmartLabel()
        {
            style = AppHelper.Style.LabelStyle;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            ImagingHelper.Instance.RecreateDoubleBuffer(this);

            DrawBackground(style.BackgroundStyle, ClientRectangle);
            DrawString(Text, style.TextStyle, ClientRectangle);
            DrawBorder(style.BorderStyle, ClientRectangle);
            ImagingHelper.Instance.PaintDoubleBuffer(this, e.Graphics);

            base.OnPaint(e);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        { }

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
                // The repaint is requested after base.Text changes, so OnPaint sees the new text.
                Invalidate();
            }
        }

        public override void Recreate()
        {
            ImagingHelper.Instance.RecreateDoubleBuffer(this);
        }

        public override void ReleaseDoubleBuffer()
        {
            ImagingHelper.Instance.ReleaseDoubleBuffer(this);
        }

        public override void ChangeStyle(ElementStyle newStyle)
        {
            // Any other type is rejected, including null.
            if (!(newStyle is LabelStyle))
                throw new ArgumentException("Style must be a LabelStyle");

            style = newStyle as LabelStyle;

            Invalidate();
        }
    }
}
