namespace SmartUIFramework.UI.Dialogs
{
    /// <summary>
    /// Closed is zero, the default when no button was pressed.
    /// </summary>
    public enum DialogBoxButton
    {
        /// <summary>
        /// The dialog box is closed.
        /// </summary>
        Closed = 0,

        /// <summary>
        /// The dialog box is closed by pressing the left button.
        /// </summary>
        Left = 1,

        /// <summary>
        /// The dialog box is closed by pressing the right button.
        /// </summary>
        Right = 2
    }
}
