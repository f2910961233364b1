using System;
using System.Drawing;
using SmartUIFramework.Imaging;
namespace SmartUIFramework.UI.Style
{
    /// <summary>
    /// Style drawer class. Handles basic drawing of elements and styles.
    /// </summary>
    public class StyleDrawer
    {
        /// <summary>
        /// Created on first access through Instance. The private constructor leaves this as the
        /// only way to obtain one.
        /// </summary>
        private static StyleDrawer _instance = null;

        /// <summary>
        /// Instance of the style drawer.
        /// </summary>
        public static StyleDrawer Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new StyleDrawer();
                return _instance;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        StyleDrawer() { }

        /// <summary>
        /// Draws the specified background style onto the supplied graphics instance using the target rectangle.
        /// </summary>
        public void DrawBackground(Graphics gx, BackgroundStyle backgroundStyle, Rectangle target)
        {
            // Background types other than Brush and Image draw nothing.
            if (backgroundStyle.Type == BackgroundStyleType.Brush)
                gx.FillRectangle(backgroundStyle.Brush, target);
            else if (backgroundStyle.Type == BackgroundStyleType.Image)
            {
                DrawImage(gx, backgroundStyle.ImageBackground, target);
            }
        }

        /// <summary>
        /// Draws the supplied image style using the target rectangle to set the bounds.
        /// </summary>
        public void DrawImage(Graphics gx, ImageStyle imageStyle, Rectangle target)
        {
            // Every type other than Stretched is drawn tiled.
            if(imageStyle.Type == ImageStyleType.Stretched)
                ImagingHelper.Instance.DrawImage(gx, imageStyle.Image, target, imageStyle.SourceRectangle);
            else
                ImagingHelper.Instance.DrawImageTiled(gx, imageStyle.Image, target, imageStyle.SourceRectangle);
        }
        
        /// <summary>
        /// Draws the supplied string using the supplied bounds and style to structure the output.
        /// </summary>
        public void DrawString(Graphics gx, string Text, TextStyle textStyle, Rectangle target)
        {
            // The case change happens before layout, so measuring and wrapping see the transformed
            // text. The parameterless ToLower and ToUpper use the current culture, and a null Text
            // throws here.
            if (textStyle.TextCase == TextCase.LowerCase)
                Text = Text.ToLower();
            else if (textStyle.TextCase == TextCase.UpperCase)
                Text = Text.ToUpper();

            // The two helpers take padding, brush and target in different argument orders.
            if(textStyle.Multiline)
                ImagingHelper.Instance.DrawMultilineString(gx, textStyle.Font, Text, textStyle.Brush, textStyle.Padding, target);
            else
                ImagingHelper.Instance.DrawString(gx, textStyle.Font, Text, target, textStyle.Padding, textStyle.Brush, textStyle.TextAlignment);
        }

        /// <summary>
        /// Draws the specified border onto the supplied Graphics using the target rectangle.
        /// </summary>
        public void DrawBorder(Graphics gx, BorderStyle borderStyle, Rectangle target)
        {
            if (borderStyle.HasBorder)
            {
                // The amount is half the pen width rounded up. A width of 1 gives 1 and a width of
                // 3 gives 2. Every line below uses the Right and Bottom of this adjusted
                // rectangle.
                target = target.ShrinkBR((int)Math.Ceiling((borderStyle.BorderPen.Width / 2)));
                // AllBorders overrides the individual side flags.
                if (borderStyle.AllBorders)
                    gx.DrawRectangle(borderStyle.BorderPen, target);
                else
                {
                    // Sides are drawn independently, so shared corners are painted once per
                    // adjoining side.
                    if (borderStyle.LeftBorder == true)
                        gx.DrawLine(borderStyle.BorderPen, target.X, target.Y, target.X, target.Bottom);

                    if (borderStyle.TopBorder == true)
                        gx.DrawLine(borderStyle.BorderPen, target.X, target.Y, target.Right, target.Y);

                    if (borderStyle.RightBorder == true)
                        gx.DrawLine(borderStyle.BorderPen, target.Right, target.Y, target.Right, target.Bottom);

                    if (borderStyle.BottomBorder == true)
                        gx.DrawLine(borderStyle.BorderPen, target.X, target.Bottom, target.Right, target.Bottom);
                }
            }
        }
    }
    
}
