/*
 * A text-only list item for vertical lists whose height follows its wrapped text. Setting Text or
 * calling EnsureCorrectInfo measures the text at the parent list's width. The height plus the
 * style's vertical padding becomes Size. Draw paints the background, the text and the border in
 * the bounds it is given. Mouse and double-click input are ignored.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;
using SmartUIFramework.Imaging;
using SmartUIFramework.UI;
using SmartUIFramework.UI.Style;
using SmartUIFramework.UI.Style.ListItems;

using System.Drawing.Drawing2D;
using SmartUIFramework.Imaging.Native;
using SmartFramework;
using SmartUIFramework.Animations;
using SmartUIFramework.Animations.Presets;

#endregion

namespace SmartUIFramework.ListItems
{
    public class SmartListItemText : SmartListItemBase
    {
        /// <summary>
        /// Zero until the text has been measured with a parent list attached.
        /// </summary>
        int size;
        ListItemTextStyle style;
        string _text;

        public SmartListItemText()
        {
            style = AppHelper.Style.ListItemTextStyle;
        }

        public override int Size
        {
            get { return size; }
        }

        public override void Draw(Rectangle bounds, Graphics graphics)
        {
            StyleDrawer.Instance.DrawBackground(graphics, style.BackgroundStyle, bounds);
            StyleDrawer.Instance.DrawString(graphics, _text, style.TextStyle, bounds);
            StyleDrawer.Instance.DrawBorder(graphics, style.Border, bounds);
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
        }

        public override void OnMouseUp(MouseEventArgs e, bool useIt)
        {
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
        }

        public override void OnDoubleClick()
        {
        }

        public override void ChangeStyle(ElementStyle newStyle)
        {
            // Any other type is rejected, including null, since `is` is false for null.
            if (!(newStyle is ListItemTextStyle))
                throw new System.Exception("Style must be a ListItemTextStyle");

            style = newStyle as ListItemTextStyle;

            // Only a redraw follows; the height is recomputed at the next Text set or
            // EnsureCorrectInfo.
            Invalidate(false);
        }

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                RecalcHeight();
            }
        }

        private void RecalcHeight()
        {
            // With no parent list, nothing is measured and size is unchanged.
            if (ParentList != null)
            {
                // Horizontal lists are refused, because the height is derived from a fixed
                // wrapping width.
                if (ParentList.ListDirection == ListDirection.Horzontal)
                    throw new NotSupportedException("SmartListItemText does not support horizontal lists.");

                SizeF textSize = StringHelper.MeasureString(
                    ImagingHelper.Instance.MeasureGraphics, style.TextStyle.Font, _text, ParentList.Width);

                // Example: a measured height of 37.2 rounds up to 38, and padding of 4 at the top
                // and 4 at the bottom gives 46.
                int val = (int)Math.Ceiling(textSize.Height);
                val += style.TextStyle.Padding.Vertical;

                // True only when the height changed, and passed on to Invalidate.
                bool recalc = !(val == size);
                size = val;
                Invalidate(recalc);
            }
        }

        public override void EnsureCorrectInfo()
        {
            RecalcHeight();
            base.EnsureCorrectInfo();
        }
    }
}
