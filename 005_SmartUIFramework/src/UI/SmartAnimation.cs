/*
 * A control that plays an image strip one frame at a time. Frames are frameWidth pixels wide, so
 * FrameCount is the strip width divided by that width. While EnableAnimation is set, each
 * TimingManager tick adds its elapsed time, and once a frame period has passed NextFrame draws the
 * next frame into the control's double buffer and paints it at once.
 */
using System;
using System.Drawing;
using SmartUIFramework.Imaging;

namespace SmartUIFramework.UI
{
    public class SmartAnimation : System.Windows.Forms.Control
    {
        private ImageContainer animation;

        /// <summary>
        /// Reciprocal of FPS; the default of 20 FPS makes it 0.05 seconds.
        /// </summary>
        private float secondsPerFrame;

        /// <summary>
        /// Carries the remainder left after each advance so that frame timing does not drift.
        /// </summary>
        private float secondsSinceLastFrame;

        private int currentFrame;

        private int frameCount;

        private int frameWidth;

        public ImageContainer AnimationStrip
        {
            get { return animation; }
            set
            {
                animation = value;
                // frameCount is recomputed only when a strip is assigned, and frameWidth must
                // already be nonzero or the integer division throws.
                if (animation != null)
                    frameCount = animation.Width / frameWidth;
            }
        }

        private bool enableAnimation;

        public bool EnableAnimation
        {
            get { return enableAnimation; }
            set { enableAnimation = value; }
        }

        public void SetFrameWidth(int frameWidth, float designTimeDpi)
        {
            // Scales the design-time width by the DPI factor and truncates it; 32 at factor 1.5
            // gives 48.
            this.frameWidth = (int) (frameWidth * ImagingHelper.Instance.GetDPIFactor(designTimeDpi));
            if (animation != null)
                frameCount = animation.Width / this.frameWidth;
        }

        public int CurrentFrame
        {
            get { return currentFrame; }
            set
            {
                currentFrame = value;
                Invalidate();
            }
        }

        public int FrameCount
        {
            get { return frameCount; }
        }

        public float FPS
        {
            // FPS and secondsPerFrame are reciprocals; setting 0 makes the frame time infinite, so
            // the tick never advances a frame.
            get { return 1 / secondsPerFrame; }
            set { secondsPerFrame = 1 / value; }
        }

        /// <summary>
        /// Uses the frame width unscaled, unlike SetFrameWidth; animationStrip must be non-null
        /// because its Width is read.
        /// </summary>
        public SmartAnimation(ImageContainer animationStrip, int frameWidth)
            : this()
        {
            this.frameWidth = frameWidth;
            frameCount = animationStrip.Width / frameWidth;
            animation = animationStrip;
        }

        public SmartAnimation()
        {
            ImagingHelper.Instance.RecreateDoubleBuffer(this);

            FPS = 20;
            SetStyle(System.Windows.Forms.ControlStyles.SupportsTransparentBackColor, true);
            BackColor = System.Drawing.Color.Transparent;

            // Subscribes to the shared tick for the life of the control (until Dispose).
            TimingManager.Tick += new EventHandler<TimingEventArgs>(TimingManager_Tick);
        }

        private void TimingManager_Tick(object sender, TimingEventArgs e)
        {
            if (EnableAnimation)
            {
                secondsSinceLastFrame += e.ElapsedSeconds;
                // At most one frame advances per tick and the leftover time carries over: at 0.05
                // s per frame, a 0.12 s tick leaves 0.07 s, which triggers another advance on the
                // next tick.
                if (secondsSinceLastFrame > secondsPerFrame)
                {
                    secondsSinceLastFrame -= secondsPerFrame;
                    NextFrame();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the buffer created in the constructor and the tick before base disposal.
            ImagingHelper.Instance.ReleaseDoubleBuffer(this);
            TimingManager.Tick -= new EventHandler<TimingEventArgs>(TimingManager_Tick);
            base.Dispose(disposing);
        }

        protected override void OnResize(EventArgs e)
        {
            ImagingHelper.Instance.RecreateDoubleBuffer(this);
            base.OnResize(e);
        }

        protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
        {
            //handled in OnPaint
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            ImagingHelper.Instance.PaintDoubleBuffer(this, e.Graphics);
            base.OnPaint(e);
        }

        public void NextFrame()
        {
            currentFrame++;
            // Wraps to the first frame after the last one, so with 4 frames index 3 becomes 0.
            currentFrame %= frameCount;

            // The frame is drawn into the buffer first and then painted straight away through
            // CreateGraphics, rather than waiting for a queued paint message.
            ImagingHelper.Instance.DrawAnimation(animation, frameWidth, this, ClientRectangle, currentFrame);
            using (Graphics graphics = CreateGraphics())
                OnPaint(new System.Windows.Forms.PaintEventArgs(graphics, new Rectangle(0, 0, Width, Height)));
        }
    }
}
