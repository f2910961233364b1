/*
 * Plain holder for a time picker's look: the label style of its list items plus its back and text
 * colors, with no defaults set.
 */
using System.Drawing;
using SmartUIFramework.UI.Style.ListItems;

namespace SmartUIFramework.UI.Style.Dialogs
{
	public class SmartTimePickerStyle
	{
		private ListItemLabelStyle _listItemLabelStyle;
		public ListItemLabelStyle ListItemLabelStyle
		{
			get { return _listItemLabelStyle; }
			set { _listItemLabelStyle = value; }
		}

		private Color _backColor;
		public Color BackColor
		{
			get { return _backColor; }
			set { _backColor = value; }
		}

		private Color _textColor;
		public Color TextColor
		{
			get { return _textColor; }
			set { _textColor = value; }
		}
	}
}
