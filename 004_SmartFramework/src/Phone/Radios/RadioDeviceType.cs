namespace SmartFramework.Phone.Radios
{
    /// <summary>
    /// The type field of <strong>radio_dev_t</strong> (RADIODEVTYPE in radio_app.h).
    /// </summary>
    public enum RadioDeviceType
    {
        Unknown = 0,
        WiFi = 1,
        Phone = 2,
        Bluetooth = 3
    }
}
