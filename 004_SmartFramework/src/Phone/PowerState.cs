/*
 * Reads the main battery with GetSystemPowerStatusEx2 and reduces the driver's bit flags to one
 * BatteryFlag value. One lazily created instance is filled from the driver's cached values on
 * first access. After that its properties change only when a caller calls Update.
 */
using System.Runtime.InteropServices;

namespace SmartFramework.Phone
{
    /// <summary>
    /// The main battery's charge and state, read from the power driver on Update.
    /// </summary>
    public class PowerState
    {
        [StructLayout(LayoutKind.Sequential)]
        struct SYSTEM_POWER_STATUS_EX2
        {
            public byte ACLineStatus;
            public byte BatteryFlag;
            public byte BatteryLifePercent;
            public byte Reserved1;
            public int BatteryLifeTime;
            public int BatteryFullLifeTime;
        }

        [DllImport("coredll.dll")]
        static extern int GetSystemPowerStatusEx2(ref SYSTEM_POWER_STATUS_EX2 status, int length, bool update);

        const byte BATTERY_FLAG_LOW = 0x02;
        const byte BATTERY_FLAG_CRITICAL = 0x04;
        const byte BATTERY_FLAG_CHARGING = 0x08;
        const byte BATTERY_FLAG_NO_BATTERY = 0x80;
        const byte BATTERY_FLAG_UNKNOWN = 0xFF;
        const byte BATTERY_PERCENTAGE_UNKNOWN = 0xFF;

        static PowerState _instance;

        public static PowerState Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PowerState();
                    // The first read takes the driver's cached values rather than a new
                    // measurement.
                    _instance.Update(false);
                }
                return _instance;
            }
        }

        PowerState()
        {
        }

        /// <summary>
        /// From 0 to 100. It is also 0 when the driver reports the percentage as unknown or the
        /// call fails.
        /// </summary>
        public float BatteryLifePercent { get; private set; }

        public BatteryFlag BatteryFlag { get; private set; }

        /// <summary>
        /// Reads the battery again; with forceUpdate the driver measures anew instead of giving its
        /// cached values.
        /// </summary>
        public void Update(bool forceUpdate)
        {
            SYSTEM_POWER_STATUS_EX2 status = new SYSTEM_POWER_STATUS_EX2();
            // A return of 0 means the call failed. The length tells the driver the size of the
            // struct it fills.
            if (GetSystemPowerStatusEx2(ref status, Marshal.SizeOf(status), forceUpdate) == 0)
            {
                BatteryFlag = BatteryFlag.Unknown;
                BatteryLifePercent = 0;
                return;
            }
            // 0xFF means unknown and is stored as 0, so it looks the same as an empty battery.
            BatteryLifePercent = status.BatteryLifePercent == BATTERY_PERCENTAGE_UNKNOWN ? 0 : status.BatteryLifePercent;
            byte flag = status.BatteryFlag;
            // Unknown is tested first because 0xFF has every bit set, including no-battery. The
            // later checks are ordered, so a flag byte of 0x0A (low and charging) gives Charging
            // and 0x06 gives Critical.
            if (flag == BATTERY_FLAG_UNKNOWN)
                BatteryFlag = BatteryFlag.Unknown;
            else if ((flag & BATTERY_FLAG_NO_BATTERY) != 0)
                BatteryFlag = BatteryFlag.NoBattery;
            else if ((flag & BATTERY_FLAG_CHARGING) != 0)
                BatteryFlag = BatteryFlag.Charging;
            else if ((flag & BATTERY_FLAG_CRITICAL) != 0)
                BatteryFlag = BatteryFlag.Critical;
            else if ((flag & BATTERY_FLAG_LOW) != 0)
                BatteryFlag = BatteryFlag.Low;
            else
                BatteryFlag = BatteryFlag.High;
        }
    }
}
