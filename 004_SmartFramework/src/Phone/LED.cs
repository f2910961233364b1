/*
 * Drives the vibrator through the notification LED driver as LED number 1. One lazily created
 * instance serves all callers. Vibrate switches the vibrator on at once and leaves a one-shot
 * threading timer to switch it off.
 */
using System.Runtime.InteropServices;
using System.Threading;

namespace SmartFramework.Phone
{
    /// <summary>
    /// The notification LEDs; the vibrator is driven as one of them.
    /// </summary>
    public class LED
    {
        [StructLayout(LayoutKind.Sequential)]
        struct NLED_SETTINGS_INFO
        {
            public int LedNum;
            public int OffOnBlink;
            public int TotalCycleTime;
            public int OnTime;
            public int OffTime;
            public int MetaCycleOn;
            public int MetaCycleOff;
        }

        [DllImport("coredll.dll")]
        static extern bool NLedSetDevice(int nDeviceId, ref NLED_SETTINGS_INFO info);

        const int NLED_SETTINGS_INFO_ID = 2;
        const int VibratorLed = 1;

        static LED _instance;

        public static LED Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new LED();
                return _instance;
            }
        }

        LED()
        {
        }

        /// <summary>
        /// Held in a field so the timer still has a reference while it waits; each call to Vibrate
        /// replaces it with a new one.
        /// </summary>
        Timer stopTimer;

        /// <summary>
        /// Switches the vibrator on and, after the given milliseconds, off again.
        /// </summary>
        public void Vibrate(int milliseconds)
        {
            SetVibrator(true);
            // A period of Timeout.Infinite makes the timer fire only once, after the given
            // milliseconds.
            stopTimer = new Timer(delegate { SetVibrator(false); }, null, milliseconds, Timeout.Infinite);
        }

        static void SetVibrator(bool on)
        {
            NLED_SETTINGS_INFO info = new NLED_SETTINGS_INFO();
            info.LedNum = VibratorLed;
            // Only the LED number and OffOnBlink are set, to 1 for on or 0 for off; every timing
            // field stays zero.
            info.OffOnBlink = on ? 1 : 0;
            NLedSetDevice(NLED_SETTINGS_INFO_ID, ref info);
        }
    }
}
