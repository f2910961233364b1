using System;
using System.Collections.Generic;

using System.Drawing;
using System.Windows.Forms;

using SmartUIFramework.UI;
using SmartUIFramework.UI.Style;
using SmartUIFramework.UI.Style.ListItems;

namespace SmartUIFramework.ListItems
{
    /// <summary>
    /// Represents the Header for SmartUIFramework.List control.
    /// </summary>
    public class SmartListItemHeader : SmartListItemBase
    {
        ListItemHeaderStyle style;
        string _text;
        /// <summary>
        /// Creates a new instance of <see cref="SmartListItemHeader"/> with default values.
        /// </summary>
        public SmartListItemHeader()
        {
            // Takes whatever header style the app has set up at construction time. A later change
            // goes through ChangeStyle, not through AppHelper.
            style = AppHelper.Style.ListItemHeaderStyle;
            // Goes through the Text setter, so a new header invalidates itself right away.
            Text = "SmartListItemHeader";
        }


        /// <summary>
        /// Returns the height of the list item header.
        /// </summary>
        public override int Size
        {
            // The item size is the style's height. ChangeStyle compares heights to decide whether
            // the list must re-lay out.
            get { return style.Height; }
        }

        /// <summary>
        /// Performs custom drawing of header.
        /// </summary>
        /// <param name="bounds"><see cref="Rectangle"/> structure that specifies the bounds of list item header.</param>
        /// <param name="graphics"><see cref="Graphics"/> instance which is used for drawing.</param>
        public override void Draw(Rectangle bounds, Graphics graphics)
        {
            // The drawing order is background, then text, then border, so the border is painted on
            // top of both.
            UI.Style.StyleDrawer.Instance.DrawBackground(graphics, style.BackgroundStyle, bounds);
            UI.Style.StyleDrawer.Instance.DrawString(graphics, _text, style.TextStyle, bounds);
            UI.Style.StyleDrawer.Instance.DrawBorder(graphics, style.Border, bounds);
        }

        /// <summary>
        /// Gets or sets the text associated with this control.
        /// </summary>
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
                // false asks only for a redraw, because a text change does not alter the header's
                // height.
                Invalidate(false);
            }
        }

        /// <summary>
        /// Do NOT use.
        /// </summary>
        /// <param name="e"></param>
        public override void OnMouseDown(MouseEventArgs e)
        {

        }

        /// <summary>
        /// Do NOT use.
        /// </summary>
        /// <param name="e"></param>
        public override void OnMouseUp(MouseEventArgs e, bool useIt)
        {

        }

        /// <summary>
        /// Do NOT use.
        /// </summary>
        /// <param name="e"></param>
        public override void OnMouseMove(MouseEventArgs e)
        {

        }

        /// <summary>
        /// Do NOT use.
        /// </summary>
        public override void OnDoubleClick()
        {

        }

        public override void ChangeStyle(ElementStyle newStyle)
        {
            // Any other style type is rejected before the old style is replaced, so the header
            // keeps a valid style.
            if (!(newStyle is ListItemHeaderStyle))
                throw new System.ArgumentException("Style must be a ListItemHeaderStyle");
            // A re-layout is requested only when the height changes. For example, 80 to 80
            // triggers just a redraw.
            bool shouldExpand = !(style.Height == (newStyle as ListItemHeaderStyle).Height);
            style = newStyle as ListItemHeaderStyle;
            Invalidate(shouldExpand);
        }



        public override void EnsureCorrectInfo()
        {
            // Headers are laid out by height alone, so a horizontal list is refused before the
            // base checks run.
            if (ParentList.ListDirection == ListDirection.Horzontal)
                throw new NotSupportedException("SmartListItemHeader does not support horizontal lists.");
            base.EnsureCorrectInfo();
        }
    }
}
