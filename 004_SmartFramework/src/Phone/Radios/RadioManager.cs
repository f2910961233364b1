/*
 * Keeps one shared RadioManager, built on first access to Instance and filled by Refresh, which
 * walks the native radio device list and records the Bluetooth, phone and Wi-Fi entries. A
 * Bluetooth device is switched through the OEM Bluetooth power call followed by a plain refresh.
 * Any other device is switched by a refresh that changes the state of every listed device of the
 * requested type during the walk.
 */
using System;

using System.Runtime.InteropServices;

namespace SmartFramework.Phone.Radios
{    
  public class RadioManager
  {
    /// <summary>
    /// Bluetooth stackk
    /// </summary>
    [DllImport("wbtapiCE", EntryPoint = "OEMGetBthPowerState", SetLastError = true)]
    public static extern int OEMGetBthPowerState(ref int state);

    /// <summary>
    /// State 0 or 1 
    /// </summary>
    [DllImport("wbtapiCE", EntryPoint = "OEMSetBthPowerState", SetLastError = true)]
    public static extern int OEMSetBthPowerState(int state);

    /// <summary>
    /// Imported by ordinal rather than by name, like the other two ossvcs.dll entries.
    /// </summary>
    [DllImport("ossvcs.dll", EntryPoint = "#273", SetLastError = true)]
    private static extern int ChangeRadioState(IntPtr pDevice, bool dwState, SaveAction sa);

    [DllImport("ossvcs.dll", EntryPoint = "#280", SetLastError = true)]
    private static extern int FreeDeviceList(IntPtr pDevices);

    [DllImport("ossvcs.dll", EntryPoint = "#276", SetLastError = true)]
    private static extern int GetDeviceList(ref IntPtr pDevices, int dwFlags);

    private static RadioManager _instance;

    public RadioDevice Bluetooth {get; private set;}
    public RadioDevice WiFi {get; private set;}
    public RadioDevice Phone {get; private set;}

    public static RadioManager Instance
    {
      get
      {
        if (_instance == null)
        {
          _instance = new RadioManager();
          _instance.Refresh();
        }

        return _instance;
      }
    }

    RadioManager()
    {
     
    }

    public void Refresh()
    {
      Refresh(false, false, RadioDeviceType.Unknown);
    }

    void Refresh(bool changeState, bool newState, RadioDeviceType deviceToChange)
    {
      if (changeState==true && deviceToChange == RadioDeviceType.Unknown)
        throw new NotSupportedException("Unkown devices cannot be switched on/off");

      IntPtr ptrList = IntPtr.Zero;
      GetDeviceList(ref ptrList, 0);
      // A separate walking pointer keeps the list head for FreeDeviceList at the end.
      IntPtr runptrList = ptrList;
      while (runptrList != IntPtr.Zero)
      {
        RadioDevice dev = new RadioDevice(runptrList);
        if (changeState == true && dev.DeviceType == deviceToChange)
          ChangeRadioState(dev.Pointer, newState, SaveAction.PreSave);

        // If a type appears more than once, the last entry wins; a type absent from the list
        // leaves the property with its earlier value.
        if (dev.DeviceType == RadioDeviceType.Bluetooth)
          this.Bluetooth = new BthRadio(dev);
        else if (dev.DeviceType == RadioDeviceType.Phone)
          this.Phone = dev;
        else if (dev.DeviceType == RadioDeviceType.WiFi)
          this.WiFi = dev;

       // The next link is read from dev rather than from the stored BthRadio, whose NextDevice
       // throws.
       runptrList= dev.NextDevice;
      }
      FreeDeviceList(ptrList);
    }

    public void ChangeDeviceState(RadioDevice device, bool newState)
    {
      if (device.DeviceType == RadioDeviceType.Bluetooth)
      {
        // 1 switches on and 0 switches off; Refresh then re-reads the state.
        OEMSetBthPowerState(newState == true ? 1 : 0);
        Refresh();
      }
      else
        Refresh(true, newState, device.DeviceType);
    }
  }

  internal class BthRadio : RadioDevice
  {
    public BthRadio(RadioDevice baseDevice)
    {
      this.ActualState = baseDevice.ActualState;
      this.DeviceType = RadioDeviceType.Bluetooth;
      this.DesiredSate = baseDevice.DesiredSate;
      this.DisplayName = baseDevice.DisplayName;
      this.DeviceName = baseDevice.DeviceName;

      // The actual state is read from the Bluetooth power call, overriding the copied value; any
      // positive state counts as on.
      int state = 0;
      RadioManager.OEMGetBthPowerState(ref state);
      this.ActualState = state > 0;
    }

    internal override IntPtr NextDevice
    {
      get
      {
        throw new NotSupportedException();
      }
    }

  }
}
