using SmartUIFramework.UI.Style.Controls;

using SmartUIFramework.UI.Style.Dialogs;

using SmartUIFramework.UI.Style.ListItems;
namespace SmartUIFramework.UI.Style
{
    /// <summary>
    /// SmartUI looks
    /// </summary>
    public class UIStyle
    {

        /// <summary>
        /// Each field backs one property below and stays null until a preset such as MetroStyle
        /// assigns it. The class only holds references and never copies or validates a style.
        /// </summary>
        ButtonStyle buttonStyle;
        CalendarStyle calendarStyle;
        ListStyle listStyle;
        ListItemHeaderStyle listItemHeaderStyle;
        ListItemLabelStyle listItemLabelStyle;
        ListItemCheckBoxStyle listItemCheckBoxStyle;
        ListItemPictureLabelStyle listItemPictureLabelStyle;
        HeaderStyle headerStyle;
        LabelStyle labelStyle;
        SmartTimePickerStyle timePickerStyle;
        TabControlStyle tabControlStyle;
        Textboxstyle textBoxStyle;
        /// <summary>
        /// ListItemTextStyle and ListItemPictureStyle are not assigned by MetroStyle.InitStyle, so
        /// they stay null unless a caller sets them.
        /// </summary>
        ListItemTextStyle listItemTextStyle;
        ListItemPictureStyle listItemPictureStyle;
        #region Usual Styles

        /// <summary>
        /// Button Styles
        /// </summary>
        public ButtonStyle ButtonStyle {
            // The same instance is handed to every caller, so changing one of its members changes
            // it for every control that reads it.
            get { return buttonStyle; }
            set { buttonStyle = value; }
        }
        /// <summary>
        /// Styles for calendar controls
        /// </summary>
        public CalendarStyle CalendatStyle {
            // The property name reads "CalendatStyle"; callers such as MetroStyle use this exact
            // spelling, so a rename has to reach every caller.
            get { return calendarStyle; }
            set { calendarStyle = value; }
        } 

        /// <summary>
        /// Default Styles for Listbox Control
        /// </summary>
        public ListStyle ListStyle {
            get { return listStyle; }
            set { listStyle = value; }
        }
        /// <summary>
        /// Default Styles for Listbox Headers
        /// </summary>
        public ListItemHeaderStyle ListItemHeaderStyle {
            get { return listItemHeaderStyle; }
            set { listItemHeaderStyle = value; }
        }
        /// <summary>
        /// Default Styles for listbox labels
        /// </summary>
        public ListItemLabelStyle ListItemLabelStyle {
            get { return listItemLabelStyle; }
            set { listItemLabelStyle = value; }
        }
        /// <summary>
        /// Default Styles for listbox check boxes
        /// </summary>
        public ListItemCheckBoxStyle ListItemCheckBoxStyle {
            get { return listItemCheckBoxStyle; }
            set { listItemCheckBoxStyle = value; }
        }
        /// <summary>
        /// Default Styles for listbox pictures with labels attached
        /// </summary>
        public ListItemPictureLabelStyle ListItemPictureLabelStyle {
            get { return listItemPictureLabelStyle; }
            set { listItemPictureLabelStyle = value; }
        }
        /// <summary>
        /// Default styles for header controls
        /// </summary>
        public HeaderStyle HeaderStyle {
            get { return headerStyle; }
            set { headerStyle = value; }
        }
        /// <summary>
        /// Default styles for label controls
        /// </summary>
        public LabelStyle LabelStyle {
            get { return labelStyle; }
            set { labelStyle = value; }
        }
        /// <summary>
        /// Styles for time picker dialogs
        /// </summary>
        public SmartTimePickerStyle SmartTimePickerStyle {
            get { return timePickerStyle; }
            set { timePickerStyle = value; }
        }
        /// <summary>
        /// Default styles for tab controls
        /// </summary>
        public TabControlStyle TabControlStyle {
            get { return tabControlStyle; }
            set { tabControlStyle = value; }
        }
        /// <summary>
        /// Default styles for textboxes
        /// </summary>
        public Textboxstyle Textboxstyle {
            // Both the type and the property are spelled "Textboxstyle" with a lower-case s, and
            // MetroStyle assigns it under that name.
            get { return textBoxStyle; }
            set { textBoxStyle = value; }
        }
        /// <summary>
        /// Default styles for listbox text items
        /// </summary>
        public ListItemTextStyle ListItemTextStyle {
            get { return listItemTextStyle; }
            set { listItemTextStyle = value; }
        }
        /// <summary>
        ///  Default styles for listbox items with pictures
        /// </summary>
        public ListItemPictureStyle ListItemPictureStyle
        {
            get { return listItemPictureStyle; }
            set { listItemPictureStyle = value; }
        }
        #endregion


    }
}
