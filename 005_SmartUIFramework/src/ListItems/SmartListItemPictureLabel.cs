/*
 * A label list item with an optional picture on its left. Recalc places the picture inside the
 * style margins; its height fills the item's Size and its width follows the aspect ratio. Draw
 * lets the base label draw the text in the space to the right of a strip. It then paints the
 * state's background and the picture over that strip. Without a picture it draws as a plain label.
 */
using System.Drawing;
using SmartUIFramework.Imaging;
using SmartUIFramework.UI.Style.ListItems;
using SmartUIFramework.UI.Style;

namespace SmartUIFramework.ListItems
{
    public class SmartListItemPictureLabel : SmartListItemLabel
    {
        private ImageContainer picture;
        /// <summary>
        /// Kept relative to the item's top-left corner; Draw offsets a copy into the real bounds.
        /// </summary>
        private Rectangle pictureTargetRectangle;
        private ListItemPictureLabelStyle picStyle;

        public SmartListItemPictureLabel()
        {
            picStyle = AppHelper.Style.ListItemPictureLabelStyle;
        }

        public ImageContainer Picture
        {
            get { return picture; }
            set
            {
                picture = value;
                Recalc();
                Invalidate(false);
            }
        }

        private void Recalc()
        {
            // With a null picture the rectangle keeps its previous values.
            if (picture != null)
            {
                float aspect = (float)picture.Width / (float)picture.Height;

                pictureTargetRectangle.X = picStyle.PictureMargin.Left;
                // Runs only from the Picture setter, so the rectangle uses Size as it is then.
                // Example: Size 60, margins left 4, top 5 and bottom 5, and a 200x100 picture give
                // X 4, Y 5, height 50 and width 100.
                pictureTargetRectangle.Height = Size - picStyle.PictureMargin.Vertical;
                pictureTargetRectangle.Y = picStyle.PictureMargin.Top;
                pictureTargetRectangle.Width = (int)(pictureTargetRectangle.Height * aspect);
            }
        }

        public override void Draw(Rectangle bounds, Graphics graphics)
        {
            if (picture != null)
            {
                Rectangle drawPicture = pictureTargetRectangle;

                // The strip runs from the item's left edge to the picture's right edge plus the
                // right margin, e.g. 104 + 6 = 110 wide.
                Rectangle backgroundBounds = new Rectangle(
                    bounds.Left,
                    bounds.Top,
                    drawPicture.Right + picStyle.PictureMargin.Right,
                    bounds.Height);

                // Pressed wins over Selected; the style here is the inherited label style.
                BackgroundStyle backgroundStyle = Pressed ? style.BackgroundStylePressed :
                    Selected ? style.BackgroundStyleSelected : style.BackgroundStyle;

                drawPicture.Offset(bounds.Left, bounds.Top);

                // The text is drawn first in the area right of the strip; the strip's background
                // and picture are painted afterwards.
                base.Draw(new Rectangle(
                    backgroundBounds.Right,
                    bounds.Top,
                    bounds.Width - backgroundBounds.Width,
                    bounds.Height),
                    graphics);

                StyleDrawer.Instance.DrawBackground(graphics, backgroundStyle, backgroundBounds);
                ImagingHelper.Instance.DrawImage(graphics,
                    picture, drawPicture,
                    new Rectangle(0, 0, picture.Width, picture.Height));
            }
            else
                base.Draw(bounds, graphics);
        }
    }
}
