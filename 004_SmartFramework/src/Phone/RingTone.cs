/*
 * Reads and sets the ring mode through the aygshell sound API for the all-events entry, mapping
 * its sound type to RingerMode. Both directions pass an SNDFILEINFO with two fixed 260-character
 * Unicode path buffers. Setting a mode fills only the type. Any nonzero result becomes a
 * Win32Exception.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace SmartFramework.Phone
{
    /// <summary>
    /// The phone's ring mode, as the sound settings keep it for all events.
    /// </summary>
    public static class RingTone
    {
        public enum RingerMode
        {
            Normal,
            Vibrate,
            Silent
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        struct SNDFILEINFO
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szPathName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            public int sstType;
        }

        const int SND_EVENT_ALL = 0;
        const int SND_SOUNDTYPE_ON = 0;
        const int SND_SOUNDTYPE_VIBRATE = 2;
        const int SND_SOUNDTYPE_NONE = 3;

        [DllImport("aygshell.dll")]
        static extern int SndGetSound(int seSoundEvent, ref SNDFILEINFO soundFileInfo);

        [DllImport("aygshell.dll")]
        static extern int SndSetSound(int seSoundEvent, ref SNDFILEINFO soundFileInfo, bool suppressUI);

        public static RingerMode GetCurrentMode()
        {
            SNDFILEINFO info = new SNDFILEINFO();
            Check(SndGetSound(SND_EVENT_ALL, ref info));
            // Any type other than vibrate (2) or none (3), such as 0 for on, is read as Normal.
            if (info.sstType == SND_SOUNDTYPE_VIBRATE)
                return RingerMode.Vibrate;
            if (info.sstType == SND_SOUNDTYPE_NONE)
                return RingerMode.Silent;
            return RingerMode.Normal;
        }

        public static void SetNormalMode()
        {
            SetMode(SND_SOUNDTYPE_ON);
        }

        public static void SetVibrateMode()
        {
            SetMode(SND_SOUNDTYPE_VIBRATE);
        }

        static void SetMode(int soundType)
        {
            SNDFILEINFO info = new SNDFILEINFO();
            info.sstType = soundType;
            Check(SndSetSound(SND_EVENT_ALL, ref info, true));
        }

        static void Check(int hresult)
        {
            // Only zero counts as success, so any other value, positive or negative, throws.
            if (hresult != 0)
                throw new Win32Exception(hresult);
        }
    }
}
