using System.Windows.Forms;

using SmartUIFramework.UI.Style;
using SmartUIFramework.UI;
using System.Drawing;

namespace SmartUIFramework.ListItems
{
    /// <summary>
    /// Abstract class that is base for customized List Items.
    /// </summary>
    public abstract class SmartListItemBase
    {
        /// <summary>
        /// Gets a list, on which this item is added.
        /// </summary>
        public SmartList ParentList { get; private set; }

        /// <summary>
        /// Creates basic instance of SmartListItem.
        /// </summary>
        public SmartListItemBase()
        {
        }

        /// <summary>
        /// Method, which is called, when item is added into SmartList.
        /// </summary>
        /// <param name="parentList">List, on which this item is added.</param>
        internal virtual void OnAdded(SmartList parentList)
        {
            // Overrides should call the base, otherwise ParentList stays null and Invalidate never
            // reaches the list.
            ParentList = parentList;
        }

        /// <summary>
        /// Method, which is called, when item is removed from SmartList.
        /// </summary>
        internal virtual void OnRemoved()
        {
            // Clearing the reference makes later Invalidate calls do nothing. Overrides should
            // call the base so the item stops reaching a list it has left.
            ParentList = null;
        }

        /// <summary>
        /// Draws the list item.
        /// </summary>
        /// <param name="bounds">Item bounds.</param>
        /// <param name="graphics">Graphics object.</param>
        public abstract void Draw(Rectangle bounds, Graphics graphics);

        /// <summary>
        /// Gets width or height, depending on ScrollDirection of SmartList.
        /// </summary>
        public abstract int Size { get; }

        #region User Input

        /// <summary>
        /// Called this method, if MouseDown on this list item.
        /// </summary>
        /// <param name="e">MouseEventArgs.</param>
        public abstract void OnMouseDown(MouseEventArgs e);

        /// <summary>
        /// Called this method, if MouseUp or MouseMove on this list item.
        /// </summary>
        /// <param name="e">MouseEventArgs.</param>
        /// <param name="useIt">True, if this item has been selected earlier.</param>
        public abstract void OnMouseUp(MouseEventArgs e, bool useIt);

        /// <summary>
        /// Called this method, if MouseMove over item, but item wasn't selected earlier.
        /// </summary>
        /// <param name="e">MouseEventArgs.</param>
        public abstract void OnMouseMove(MouseEventArgs e);

        /// <summary>
        /// Called this method, if item was double-clicked.
        /// </summary>
        public abstract void OnDoubleClick();

        #endregion

        /// <summary>
        /// Is called, when style of the list or style of list item is changed. Changes the data areas of list item.
        /// </summary>
        /// <param name="newStyle">With this style. Get data areas names from there.</param>
        public abstract void ChangeStyle(ElementStyle newStyle);

        internal int Position { get; set; }

        /// <summary>
        /// Empty by default, so items without a selected look need not override it.
        /// </summary>
        public virtual void Unselect()
        {
        }

        /// <summary>
        /// Does nothing while the item is outside any list, so calling it before it is added or
        /// after it is removed is harmless. True asks the list to rebuild itself; false redraws
        /// only this item.
        /// </summary>
        public void Invalidate(bool recreate)
        {
            if (ParentList != null)
                if (recreate)
                    ParentList.Recreate();
                else
                    ParentList.RedrawItem(this);
        }

        /// <summary>
        /// The base class never reads Tag or Name.
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// Empty by default; overriding it is optional.
        /// </summary>
        public virtual void EnsureCorrectInfo()
        {
        }

        public string Name { get; set; }
    }
}
