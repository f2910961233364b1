/*
 * Selects the message box variant: plain, radio, check box, text or numeric input.
 */
namespace SmartUIFramework.UI.Dialogs
{
    public enum MessageBoxType
    {
        Normal,
        Radio,
        CheckBox,
        TextInput,
        NumericInput
    }
}
