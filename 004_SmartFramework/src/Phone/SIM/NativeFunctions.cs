/*
 * Declares the SMS and SIM manager entry points that SIM calls. Every handle, flag, count and
 * result is passed as IntPtr, so each takes the pointer width of the device.
 */
using System;
using System.Runtime.InteropServices;

namespace SmartFramework.Phone.SIM
{
    /// <summary>
    /// SMS and SIM manager entry points used by SIM.
    /// </summary>
    internal static class NativeFunctions
    {
        /// <summary>
        /// Its five fields are all pointer-sized, so the struct is 20 bytes on a 32-bit device.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SimRecord
        {
            public IntPtr cbSize;
            public IntPtr dwParams;
            public IntPtr dwRecordType;
            public IntPtr dwItemCount;
            public IntPtr dwSize;
        }

        [DllImport("sms.dll")]
        public static extern int SmsGetPhoneNumber(IntPtr psmsaAddress);

        [DllImport("cellcore.dll")]
        public static extern IntPtr SimInitialize(IntPtr dwFlags, IntPtr lpfnCallBack, IntPtr dwParam, out IntPtr lphSim);

        [DllImport("cellcore.dll")]
        public static extern IntPtr SimGetRecordInfo(IntPtr hSim, IntPtr dwAddress, ref SimRecord lpSimRecordInfo);

        /// <summary>
        /// lpData receives up to dwBufferSize bytes, and lpdwBytesRead receives the count actually
        /// read.
        /// </summary>
        [DllImport("cellcore.dll")]
        public static extern IntPtr SimReadRecord(IntPtr hSim, IntPtr dwAddress, IntPtr dwRecordType, IntPtr dwIndex,
            byte[] lpData, IntPtr dwBufferSize, ref IntPtr lpdwBytesRead);

        [DllImport("cellcore.dll")]
        public static extern IntPtr SimDeinitialize(IntPtr hSim);
    }
}
