using System;

namespace SmartUIFramework.UI.Dialogs
{

    /// <summary>
    /// Bildet die Argumente für den Aufruf einer Datums-Auswähl-Dialogues.
    /// </summary>
    public class SmartDateTimePickerArgs
    {
        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get; 
            set;
        }

        /// <summary>
        /// Gets or sets the text of the left menu.
        /// </summary>
        /// <value>The text of the left menu.</value>
        public string LeftMenu
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the text of the right menu.
        /// </summary>
        /// <value>The text of the right menu.</value>
        public string RightMenu
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the selected date.
        /// </summary>
        /// <value>The date.</value>
        public DateTime Date
        {
            // Settable after construction, so the start date can still be changed before the
            // arguments are passed on.
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SmartDateTimePickerArgs"/> class.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="description">The description.</param>
        /// <param name="left">The left menu.</param>
        /// <param name="right">The right menu.</param>
        public SmartDateTimePickerArgs(string title, string description, string left, string right)
        {
            // Strings are stored as given, with no null or empty check.
            Title = title;
            Description = description;
            LeftMenu = left;
            RightMenu = right;
            // Read when the arguments are built, not when the dialog opens, so the start value is
            // local time including the time of day.
            Date = DateTime.Now;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SmartDateTimePickerArgs"/> class.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="description">The description.</param>
        /// <param name="left">The left menu.</param>
        /// <param name="right">The right menu.</param>
        /// <param name="dateTime">The date initial date and time.</param>
        public SmartDateTimePickerArgs(string title, string description, string left, string right, DateTime dateTime)
        {
            Title = title;
            Description = description;
            LeftMenu = left;
            RightMenu = right;
            // Taken unchanged, including its time part and Kind; the other constructor differs
            // only in defaulting this to the current local time.
            Date = dateTime;
        }
    }
}
