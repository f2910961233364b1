/*
 * Reads the phone number and the service provider name from the SIM through native calls.
 * GetServiceProvider opens a SIM handle, looks up the record's size and type, reads it, and
 * deinitializes the handle on every path after a successful initialize.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace SmartFramework.Phone.SIM
{
  public static class SIM
  {

    public static string GetPhoneNumber()
    {
      IntPtr phone = Marshal.AllocHGlobal(512);
      int ret = NativeFunctions.SmsGetPhoneNumber(phone);
      // The string is read starting 4 bytes into the buffer, before the buffer is freed; the error
      // is checked afterwards so the memory is released either way.
      string strphone = Marshal.PtrToStringUni(new IntPtr(phone.ToInt64() + 4));
      Marshal.FreeHGlobal(phone);
      if (ret != 0)
        Marshal.ThrowExceptionForHR(ret);

      return strphone;
    }

    public static int SERVICE_PROVIDER = 0x6f46;

    public static string GetServiceProvider()
    {
      IntPtr hSIM;
      IntPtr result = NativeFunctions.SimInitialize(IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, out hSIM);
      if (result != IntPtr.Zero)
        throw new Exception("Could not initialize SIM");

      NativeFunctions.SimRecord record = new NativeFunctions.SimRecord();
      record.cbSize = (IntPtr)Marshal.SizeOf(record);

      result=NativeFunctions.SimGetRecordInfo(hSIM, (IntPtr)SIM.SERVICE_PROVIDER, ref record);
      if (result != IntPtr.Zero)
      {
        NativeFunctions.SimDeinitialize(hSIM);
        throw new Exception("Could not read the service provider information from the SIM");
      }

      // The buffer is one byte larger than the record size reported by SimGetRecordInfo.
      byte[] buffer = new byte[record.dwSize.ToInt32() + 1];
      IntPtr readCount = IntPtr.Zero;
      result = NativeFunctions.SimReadRecord(
          hSIM,
          (IntPtr)SERVICE_PROVIDER,
          record.dwRecordType,
          IntPtr.Zero,
          buffer,
          (IntPtr)buffer.Length,
          ref readCount
        );
      if (result != IntPtr.Zero)
      {
        NativeFunctions.SimDeinitialize(hSIM);
        throw new Exception("Could not read the service provider from the SIM");
      }

      byte[]buffer2=new byte[readCount.ToInt32()];
      int iCount2=0;
      for (int iCountBuff = 0; iCountBuff < readCount.ToInt32(); iCountBuff++)
      {
        // Only bytes from 0x14 to 0x7C are kept; for read bytes 00 41 FF 42 the result is "AB".
        if (buffer[iCountBuff] > 0x13 && buffer[iCountBuff] < 0x7d)
        {
          buffer2[iCount2] = buffer[iCountBuff];
          iCount2++;
        }
      }

      NativeFunctions.SimDeinitialize(hSIM);
      return Encoding.ASCII.GetString(buffer2, 0, iCount2);
    }
  }
}
