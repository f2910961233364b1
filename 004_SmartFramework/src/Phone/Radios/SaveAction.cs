namespace SmartFramework.Phone.Radios
{
    /// <summary>
    /// Whether ChangeRadioState keeps the new state for the next boot (SAVEACTION in radio_app.h).
    /// </summary>
    public enum SaveAction
    {
        DontSave = 0,
        PreSave = 1,
        PostSave = 2
    }
}
