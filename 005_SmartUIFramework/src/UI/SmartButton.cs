/*
 * A push button that draws itself into an off-screen buffer using the shared button style: a
 * one-piece or three-piece background, the text and a border, each in a normal or pressed variant.
 * Mouse down sets the pressed state and repaints. Mouse up may vibrate, then clears the state and
 * repaints. Height follows the style's first normal background image, and each resize or style
 * change rebuilds the buffer.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SmartUIFramework.Imaging;
using SmartUIFramework.UI.Style;
using SmartUIFramework.UI.Style.Controls;
using SmartFramework.Phone;

namespace SmartUIFramework.UI
{
    public class SmartButton : SmartControl
    {
        ButtonStyle style;
        private System.ComponentModel.IContainer components = null;

        public SmartButton()
        {
            // The style is assigned first because OnResize reads it, and the Size set in
            // InitializeComponent can trigger OnResize.
            style = AppHelper.Style.ButtonStyle;
            ImagingHelper.Instance.RecreateDoubleBuffer(this);
            InitializeComponent();
        }

        /// <summary>
        /// Only the mouse handlers set this. OnPaint uses it to choose the pressed or normal
        /// images, text style and border.
        /// </summary>
        bool pressed;
        public bool Pressed
        {
            get { return pressed; }
            private set { pressed = value; }
        }

        [DefaultValue("")]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
                // Invalidate makes new text appear at once rather than on the next unrelated
                // repaint.
                base.Invalidate();
            }
        } 

        /// <summary>
        /// Left empty so the window background is not painted; OnPaint draws the background images
        /// into the buffer itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle left, right, center;
            Rectangle rect = new Rectangle(0, 0, base.Width, base.Height);

            // In three-piece mode, the left and right images keep their preferred widths at the
            // edges and the centre fills the rest. For example, Width 245 with 20-pixel caps puts
            // the centre at x 20, 205 wide, and the right cap at x 225. Otherwise the first image
            // covers the whole control.
            if (Pressed)
            {
                left = new Rectangle(0, 0, style.BackgroundPressed[0].PreferedWidth, style.BackgroundPressed[0].PreferedHeight);
                if (style.BackgroundType == ButtonBackgroundType.Three)
                {
                    center = new Rectangle(0, 0, style.BackgroundPressed[1].PreferedWidth, style.BackgroundPressed[1].PreferedHeight);
                    right = new Rectangle(0, 0, style.BackgroundPressed[2].PreferedWidth, style.BackgroundPressed[2].PreferedHeight);

                    DrawBackground(style.BackgroundPressed[0], new Rectangle(0, 0, left.Width, left.Height));
                    DrawBackground(style.BackgroundPressed[1], new Rectangle(left.Width, 0, Width - left.Width - right.Width, center.Height));
                    DrawBackground(style.BackgroundPressed[2], new Rectangle(Width - right.Width, 0, right.Width, right.Height));
                }
                else
                {
                    DrawBackground(style.BackgroundPressed[0], rect);
                }

                DrawString(this.Text, style.TextStylePressed, rect);
                DrawBorder(style.BorderPressed, rect);
               
            }
            else
            {
                left = new Rectangle(0, 0, style.BackgroundNormal[0].PreferedWidth, style.BackgroundNormal[0].PreferedHeight);
                if (style.BackgroundType == ButtonBackgroundType.Three)
                {
                    center = new Rectangle(0, 0, style.BackgroundNormal[1].PreferedWidth, style.BackgroundNormal[1].PreferedHeight);
                    right = new Rectangle(0, 0, style.BackgroundNormal[2].PreferedWidth, style.BackgroundNormal[2].PreferedHeight);

                    DrawBackground(style.BackgroundNormal[0], new Rectangle(0, 0, left.Width, left.Height));
                    DrawBackground(style.BackgroundNormal[1], new Rectangle(left.Width, 0, Width - left.Width - right.Width, center.Height));
                    DrawBackground(style.BackgroundNormal[2], new Rectangle(Width - right.Width, 0, right.Width, right.Height));
                }
                else
                {
                    DrawBackground(style.BackgroundNormal[0], rect);
                }

                DrawString(this.Text, style.TextStyle, rect);
                DrawBorder(style.BorderNormal, rect);                
            }
            
            // Everything above is drawn into the buffer; this copies it to the screen in one step.
            ImagingHelper.Instance.PaintDoubleBuffer(this, e.Graphics);

            base.OnPaint(e);            
        }       

        protected override void OnResize(EventArgs e)
        {
            // The height is fixed to the first normal background image, so only the width can
            // vary. The buffer is then rebuilt at the new size.
            base.Height = style.BackgroundNormal[0].PreferedHeight;
            ImagingHelper.Instance.RecreateDoubleBuffer(this);            
            base.OnResize(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Pressed = true;
            base.Invalidate();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Vibration happens on release, and only for the MakeSound and Partly settings.
            if (style.HapticFeedback == HapticFeedback.MakeSound || style.HapticFeedback == HapticFeedback.Partly)
                LED.Instance.Vibrate(style.HapticFeedbackTime);
            Pressed = false;
            base.Invalidate();
            base.OnMouseUp(e);
        }
         

        public override void Recreate()
        {
            ImagingHelper.Instance.RecreateDoubleBuffer(this);
        }

        public override void ReleaseDoubleBuffer()
        {
            ImagingHelper.Instance.ReleaseDoubleBuffer(this);
        }

        /// <summary>
        /// Throws ArgumentException for any other style type. OnResize then applies the new height
        /// and rebuilds the buffer.
        /// </summary>
        public override void ChangeStyle(ElementStyle newStyle)
        {
            if (!(newStyle is ButtonStyle)) throw new ArgumentException("Style must be a ButtonStyle");
            style = newStyle as ButtonStyle;
            OnResize(EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                ImagingHelper.Instance.ReleaseDoubleBuffer(this);
                components.Dispose();
            }
            base.Dispose(disposing);
        }        

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.BackColor = Color.White;
            this.Name = "SmartButton";
            this.Size = new Size(245, 56);
            this.ResumeLayout(false);
        }
    }
}
