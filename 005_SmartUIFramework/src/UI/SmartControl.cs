using System.Windows.Forms;
using System.Drawing;
using SmartUIFramework.UI.Style;
using SmartUIFramework.Imaging;

namespace SmartUIFramework.UI
{
    /// <summary>
    /// Base class for every Control within this framework
    /// </summary>
    public class SmartControl : Control
    {
        /// <summary>
        /// Will be called, if the control should be redrawn (e.g The underlying style has changed)
        /// </summary>
        /// <remarks>This method should not be called from outside the control</remarks>
        public virtual void Recreate()
        {
        }

        /// <summary>
        /// Releases all the used resources (e.g the double buffer)
        /// </summary>
        public virtual void ReleaseDoubleBuffer()
        {
        }

        /// <summary>
        /// Draws a background into the double buffer of this instance
        /// </summary>
        /// <param name="backgroundStyle">The background style to shade the specified region.</param>
        /// <param name="target">The region of the double buffer which will be filled by the background</param>
        protected void DrawBackground(BackgroundStyle backgroundStyle, Rectangle target)
        {
            // The Draw helpers paint into this control's double buffer, not onto the screen. A
            // subclass must create the buffer first and then show it itself, as SmartTextbox does
            // through a PictureBox.
            StyleDrawer.Instance.DrawBackground(ImagingHelper.Instance.GetDoubleBufferAdapter(this), backgroundStyle, target);
        }

        /// <summary>
        /// Draws an image into the double buffer of this instance
        /// </summary>
        /// <param name="imageStyle">The image style which includes the image as well as the different modes we should draw it</param>
        /// <param name="target">The target region the image will be drawn into (for uniform its the max. region).</param>
        protected void DrawImage(ImageStyle imageStyle, Rectangle target)
        {
            // For a uniform image, target is the largest region, so the drawn image may be smaller
            // than target.
            StyleDrawer.Instance.DrawImage(ImagingHelper.Instance.GetDoubleBufferAdapter(this), imageStyle, target);
        }

        /// <summary>
        /// Draws a text onto the double buffer using the specified text style
        /// </summary>
        /// <param name="Text">Text to render</param>
        /// <param name="textStyle">The text style used to draw the text</param>
        protected void DrawString(string Text, TextStyle textStyle,Rectangle target)
        {
            StyleDrawer.Instance.DrawString(ImagingHelper.Instance.GetDoubleBufferAdapter(this), Text, textStyle, target);
        }

        /// <summary>
        /// Draws a border around the specified region using a given border style
        /// </summary>
        /// <param name="borderStyle">The border style specifying what padding to use and how to shade the border</param>
        /// <param name="target">The region to fill</param>
        protected void DrawBorder(SmartUIFramework.UI.Style.BorderStyle borderStyle, Rectangle target)
        {
            StyleDrawer.Instance.DrawBorder(ImagingHelper.Instance.GetDoubleBufferAdapter(this), borderStyle, target);
        }

        /// <summary>
        /// Sets a new style and draws it afterwards
        /// </summary>
        /// <param name="newStyle">The new style of the control which will be passed via this base method. Each type of control should limit the selection to the own style type (e.g. TabButtonStyle).</param>
        public virtual void ChangeStyle(ElementStyle newStyle)
        {
        }
    }
}
