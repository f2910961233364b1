/*
 * A list row that draws a one-line primary text and an optional secondary text over a background
 * and border. It takes these from the pressed, selected or normal set of styles in its
 * ListItemLabelStyle. Mouse-down marks the row pressed only when Clickable, and mouse-up clears
 * that state, may vibrate, and raises Click when the release counts. Selection goes through the
 * parent list before the row marks itself selected. Changes to pressed, selected, text and style
 * call Invalidate to repaint, passing true only when a style swap changes the row height.
 */
using System;
using System.Drawing;
using SmartUIFramework.UI;
using System.Windows.Forms;
using SmartFramework.Phone;
using SmartUIFramework.UI.Style;
using SmartUIFramework.UI.Style.ListItems;

namespace SmartUIFramework.ListItems
{
    public class SmartListItemLabel : SmartListItemBase
    {
        protected string text;
        /// <summary>
        /// Secondary text flattened to one line for drawing; multilineText keeps the value exactly
        /// as set and is what the SecondaryText getter returns.
        /// </summary>
        protected string secondaryText;
        protected string multilineText;

        /// <summary>
        /// Taken from the app-wide style at construction and replaced only through ChangeStyle;
        /// Size and Draw read it on each call.
        /// </summary>
        protected ListItemLabelStyle style;

        public event EventHandler Click;
        public event EventHandler DoubleClick;

        private bool _clickable = false;
        public bool Clickable
        {
            get { return _clickable; }
            set { _clickable = value; }
        }

        private bool _selectable = false;
        public bool Selectable
        {
            get { return _selectable; }
            set { _selectable = value; }
        }

        /// <summary>
        /// Set by OnMouseDown and cleared by OnMouseUp, in both cases only when Clickable; while
        /// true, Draw uses the pressed styles even if the row is also selected.
        /// </summary>
        private bool _pressed = false;
        public bool Pressed
        {
            get { return _pressed; }
            private set { _pressed = value; }
        }

        private bool _selected = false;
        public bool Selected
        {
            get { return _selected; }
            private set { _selected = value; }
        }

        public SmartListItemLabel()
        {
            style = AppHelper.Style.ListItemLabelStyle;
            // Secondary text is shown by default, although the backing field starts out false.
            ShowSecondaryText = true;
        }

        /// <summary>
        /// Row height is the preferred height of the normal background only; the pressed and
        /// selected backgrounds are not consulted.
        /// </summary>
        public override int Size
        {
            get
            {
    			return style.BackgroundStyle.PreferedHeight;
            }
        }

        /// <summary>
        /// Each state draws in the same order: background, primary text, secondary text, border, so
        /// the border is painted last over the text.
        /// </summary>
        public override void Draw(Rectangle bounds, Graphics graphics)
        {
            if (Pressed)
            {
                StyleDrawer.Instance.DrawBackground(graphics, style.BackgroundStylePressed, bounds);
                StyleDrawer.Instance.DrawString(graphics, Text, style.PrimaryTextStylePressed, bounds);
                if (ShowSecondaryText)
                    StyleDrawer.Instance.DrawString(graphics, secondaryText, style.SecondaryTextStylePressed, bounds);
                StyleDrawer.Instance.DrawBorder(graphics, style.BorderPressed, bounds);
            }
            else if (Selected)
            {
                StyleDrawer.Instance.DrawBackground(graphics, style.BackgroundStyleSelected, bounds);
                StyleDrawer.Instance.DrawString(graphics, Text, style.PrimaryTextStyleSelected, bounds);
                if (ShowSecondaryText)
                    StyleDrawer.Instance.DrawString(graphics, secondaryText, style.SecondaryTextStyleSelected, bounds);
                StyleDrawer.Instance.DrawBorder(graphics, style.BorderSelected, bounds);
            }
            else
            {
                StyleDrawer.Instance.DrawBackground(graphics, style.BackgroundStyle, bounds);
                StyleDrawer.Instance.DrawString(graphics, Text, style.PrimaryTextStyle, bounds);
                if (ShowSecondaryText)
                    StyleDrawer.Instance.DrawString(graphics, secondaryText, style.SecondaryTextStyle, bounds);
                StyleDrawer.Instance.DrawBorder(graphics, style.Border, bounds);
            }
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            if (Clickable)
            {
                // Pressed is set only here and cleared in OnMouseUp, so a row that is not
                // Clickable never shows the pressed styles.
                Pressed = true;
                Invalidate(false);
            }
        }

        public virtual string Text
        {
            get { return text; }
            set 
            { 
                // Newlines become spaces and carriage returns are dropped, so "a\r\nb" is stored
                // as "a b"; a null value makes Replace throw before anything is stored.
                text = value.Replace("\n", " ").Replace("\r", ""); 
                Invalidate(false);
            }
        }

        public virtual string SecondaryText
        {
            get { return multilineText; }
            set 
            {
                multilineText = value;
                // Same flattening as Text, so "x\r\ny" is drawn as "x y" while the getter still
                // returns "x\r\ny".
                secondaryText = value.Replace("\n", " ").Replace("\r", "");
                Invalidate(false); 
            }
        }

        private bool _showSecondaryText = false;
        public virtual bool ShowSecondaryText
        {
            get { return _showSecondaryText; }
            set { _showSecondaryText = value; }
        }

        /// <summary>
        /// useIt says whether the release counts as a click; only then is haptic feedback given for
        /// the Always or Partly settings, and only then is Click raised.
        /// </summary>
        public override void OnMouseUp(MouseEventArgs e, bool useIt)
        {
            if (Clickable)
            {
                if (useIt && (style.HapticFeedback == HapticFeedback.Always || style.HapticFeedback == HapticFeedback.Partly))
                {
                    LED.Instance.Vibrate(style.HapticFeedbackTime);
                }

                // Pressed is cleared whether or not the release counts, and before Click fires, so
                // handlers see the row already unpressed.
                Pressed = false;
                Invalidate(false);
                if (useIt && Click != null)
                    Click(this, EventArgs.Empty);
            }
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            
        }

        /// <summary>
        /// Clears the local selection and repaints before handing on to the base class.
        /// </summary>
        public override void Unselect()
        {
            Selected = false;
            Invalidate(false);
            base.Unselect();
        }

        public override void OnDoubleClick()
        {
            if (DoubleClick != null)
                DoubleClick(this, EventArgs.Empty);
        }

        /// <summary>
        /// The parent list handles the selection first, then this row marks itself selected and
        /// repaints.
        /// </summary>
        public void Select()
        {
            this.ParentList.Select(this);
            Selected = true;
            Invalidate(false);
        }

        public override void ChangeStyle(UI.Style.ElementStyle newStyle)
        {
            // Any other style type throws before the current style is touched.
            if (!(newStyle is ListItemLabelStyle))
                throw new ArgumentException("Style must be a ListItemLabelStyle");

            // Passes true only when the new style's row height (its background's preferred height,
            // see Size) differs from the current one.
            bool useNewHeight = !(style.BackgroundStyle.PreferedHeight == (newStyle as ListItemLabelStyle).BackgroundStyle.PreferedHeight);
            style = newStyle as ListItemLabelStyle;
            Invalidate(useNewHeight);
        }

        public override void EnsureCorrectInfo()
        {
            // Horizontal lists are rejected before the base class checks run.
            if (ParentList.ListDirection == ListDirection.Horzontal)
                throw new NotSupportedException("SmartListItemLabel does not support horizontal lists.");

            base.EnsureCorrectInfo();
        }
    }
}
