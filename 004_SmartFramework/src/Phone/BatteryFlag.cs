namespace SmartFramework.Phone
{
    /// <summary>
    /// The main battery's state; PowerState reports one value at a time.
    /// </summary>
    public enum BatteryFlag
    {
        High,
        Low,
        Critical,
        Charging,
        NoBattery,
        Unknown
    }
}
