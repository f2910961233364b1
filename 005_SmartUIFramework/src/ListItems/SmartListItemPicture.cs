/*
 * Shows one picture as a list item. Its length along the list comes from the picture's aspect
 * ratio and is capped at the picture's own size. Setting Picture or calling EnsureCorrectInfo runs
 * Recalc, which stores that length as Size. Draw fits the image into the bounds it is given and
 * centres it across the list. It paints the pressed or normal background, image and border from
 * the style. OnMouseDown records where and when a press began, and OnMouseUp compares these with
 * the release to raise Swype or Click.
 */
#region Using Directives
using System;
using System.Drawing;
using SmartUIFramework.Imaging;
using SmartUIFramework.UI;
using System.Windows.Forms;
using SmartUIFramework.UI.Style.ListItems;
using SmartUIFramework.UI.Style;
using Microsoft.WindowsCE.Forms;
#endregion

namespace SmartUIFramework.ListItems
{
    public class SmartListItemPicture : SmartListItemBase
    {
        #region Fields
        private ImageContainer picture;
        /// <summary>
        /// Reported as Size; it stays at 1 until Recalc runs with a parent list.
        /// </summary>
        private int size = 1;
        /// <summary>
        /// True between mouse down and mouse up; Draw uses it to choose the pressed look.
        /// </summary>
        private bool Clicked;
        private ListItemPictureStyle style;
        private Point mouseDown;
        /// <summary>
        /// Environment.TickCount in milliseconds at the press, used to time a swipe.
        /// </summary>
        private int mouseDownTicks;
        #endregion

        #region Events
        public event EventHandler Click;
        public event EventHandler Swype;
        public event EventHandler DoubleClick;
        public event EventHandler MouseDown;
        public event EventHandler MouseUp;
        #endregion

        #region Constructors
        public SmartListItemPicture()
        {
            style = AppHelper.Style.ListItemPictureStyle;
        }
        #endregion

        #region Properties
        public override int Size
        {
            get { return size; }
        }

        public ImageContainer Picture
        {
            get { return picture; }
            set
            {
                picture = value;
                // Size is recomputed for the new picture before the item is redrawn.
                Recalc();
                Invalidate(true);
            }
        }
        #endregion

        #region Methods
        private void Recalc()
        {
            // Without a parent list, size keeps its previous value.
            if (ParentList != null)
            {
                float aspect;

                if (ParentList.ListDirection == ListDirection.Vertical)
                {
                    // In a vertical list, a 480x320 picture at list width 240 gives ceil(0.667 *
                    // 240) = 160, and min(320, 160) = 160. A 100x50 picture gives 120, capped to
                    // its native 50.
                    aspect = (float)picture.Height / (float)picture.Width;
                    size = (int)Math.Ceiling(aspect * ParentList.Width);
                    size = Math.Min(picture.Height, size);
                }
                else
                {
                    // Horizontal lists mirror this: the width follows the list height and is
                    // capped at the picture width.
                    aspect = (float)picture.Width / (float)picture.Height;
                    size = (int)Math.Ceiling(aspect * ParentList.Height);
                    size = Math.Min(picture.Width, size);
                }
            }
        }
        #endregion

        #region ListItemBase Members

        public override void Draw(Rectangle bounds, Graphics graphics)
        {
            Rectangle transformedBounds = bounds;

            if (ParentList.ListDirection == ListDirection.Vertical)
            {
                // Scales the height to the bounds width, at most the item's own height (capped at
                // the picture's); the width follows the height, and X is centred.
                transformedBounds.Height = Math.Min(bounds.Height, (int)((float)picture.Height / (float)picture.Width * bounds.Width));
                transformedBounds.Width = (int)((float)picture.Width / (float)picture.Height * transformedBounds.Height);
                // Example: bounds 240x50 with a 100x50 picture give a height of min(50, 120) = 50
                // and a width of 100, so X = bounds.X + 120 - 50 = bounds.X + 70.
                transformedBounds.X = (int)(bounds.X + (bounds.Width / 2f) - (transformedBounds.Width / 2f));
            }
            else
            {
                // Mirrors the vertical case: the width is limited by the bounds, the height
                // follows the width, and Y is centred.
                transformedBounds.Width = Math.Min(bounds.Width, (int)((float)picture.Width / (float)picture.Height * bounds.Height));
                transformedBounds.Height = (int)((float)picture.Height / (float)picture.Width * transformedBounds.Width);
                transformedBounds.Y = (int)(bounds.Y + (bounds.Height / 2f) - (transformedBounds.Height / 2f));
            }

            if (Clicked)
            {
                // The background and border cover the full bounds; only the image uses the fitted
                // rectangle shrunk by the margin.
                StyleDrawer.Instance.DrawBackground(graphics, style.PressedBackground, bounds);
                ImagingHelper.Instance.DrawImage(graphics, picture,
                    transformedBounds.Shrink(style.PressedMargin), picture.GetStandardSourceRect());
                StyleDrawer.Instance.DrawBorder(graphics, style.PressedBorder, bounds);
            }
            else
            {
                StyleDrawer.Instance.DrawBackground(graphics, style.NormalBackground, bounds);
                ImagingHelper.Instance.DrawImage(graphics, picture,
                    transformedBounds.Shrink(style.NormalMargin), picture.GetStandardSourceRect());
                StyleDrawer.Instance.DrawBorder(graphics, style.NormalBorder, bounds);
            }
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            if (MouseDown != null)
                MouseDown(this, EventArgs.Empty);

            mouseDown = e.Location();
            mouseDownTicks = Environment.TickCount;

            Clicked = true;
            Invalidate(false);
        }

        public override void OnMouseUp(MouseEventArgs e, bool useIt)
        {
            // Cleared first so the final redraw shows the normal look even when the release is not
            // used.
            Clicked = false;
            if (MouseUp != null)
                MouseUp(this, EventArgs.Empty);

            // MouseUp always fires; only a used release can become a swipe or a click.
            if (useIt)
            {
                // A swipe needs a Swype handler, a release within MaxFlickTime, and a move beyond
                // ClickThreshold. By how the || groups, the Y test applies in any list direction,
                // while the X test counts only in horizontal lists. If it fails, a Click handler,
                // if any, gets the release.
                if (Swype != null &&
                    Environment.TickCount - mouseDownTicks < ParentList.style.MaxFlickTime &&
                    ((ParentList.ListDirection == ListDirection.Horzontal &&
                    Math.Abs(e.X - mouseDown.X) > ParentList.style.ClickThreshold) ||
                    Math.Abs(e.Y - mouseDown.Y) > ParentList.style.ClickThreshold))
                {
                    Swype(this, EventArgs.Empty);
                }
                else if (Click != null)
                    Click(this, EventArgs.Empty);
            }

            Invalidate(false);
        }

        public override void OnMouseMove(MouseEventArgs e)
        { }

        public override void OnDoubleClick()
        {
            if (DoubleClick != null)
                DoubleClick(this, EventArgs.Empty);
        }

        public override void ChangeStyle(ElementStyle newStyle)
        {
        }

        public override void EnsureCorrectInfo()
        {
            // Size is recomputed before the base class finishes its own update.
            Recalc();
            base.EnsureCorrectInfo();
        }
        #endregion
    }
}
