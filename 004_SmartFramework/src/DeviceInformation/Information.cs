using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Diagnostics;
using System.Reflection;
using Microsoft.Win32;
using System.Linq;

namespace SmartFramework.DeviceInformation
{
	/// <summary>
	/// Device identity and a technical report of the device, software and loaded modules.
	/// </summary>
	public static class Information
	{
		const uint SPI_GETOEMINFO = 0x102;
		const uint SPI_GETPLATFORMMANUFACTURER=0x0106;
		const uint SPI_GETPLATFORMNAME=0x0104;
		const uint SPI_GETPLATFORMTYPE=0x0101;
		const uint SPI_GETPROJECTNAME=0x0103;

		[DllImport("coredll.dll")]
		static extern int GetDeviceUniqueID([In, Out] byte[] appdata, int cbApplictionData,
										int dwDeviceIDVersion, [In, Out] byte[] deviceIDOuput,
										ref uint pcbDeviceIDOutput);

    /// <summary>
    /// Retrieves or sets the value of one of the system-wide parameters. This function can also update the user profile while setting a parameter.
    /// </summary>
    /// <param name="uiAction">Contains a system-wide parameter to be queried. For a list of parameters you can specify, see SPI Constants.</param>
    /// <param name="uiParam">Contains a parameter that depends on the value of the uiAction parameter. If not specified, must be set to zero.</param>
    /// <param name="buffer">Points to a lpvParam structure containing data that depends on the value of the uiAction parameter. If not specified, must be set to NULL.</param>
    /// <param name="fWinIni">Indicates whether the user profile is to be updated. If so, this parameter specifies whether to broadcast the WM_SETTINGCHANGE message to notify all top-level windows or to notify only the calling thread. If 0, nothing is specified. To update the user profile but not to broadcast the WM_SETTINGCHANGE message, set to SPIF_UPDATEINIFILE. Broadcast the WM_SETTINGCHANGE message to all top-level windows to notify them of the change by setting the parameter to SPIF_SENDCHANGE. To send the WM_SETTINGCHANGE message only to the calling thread rather than to all windows in the system, set the parameters to SPIF_SENDWININICHANGE.</param>
    /// <returns>If the function succeeds, the return value is nonzero or, for functions that retrieve system-wide parameter values, the return value is the requested value. If the function fails, the return value is zero. </returns>
		[DllImport("coredll", SetLastError=true)]
		internal static extern bool SystemParametersInfo( uint uiAction, uint uiParam, byte[] buffer, uint fWinIni);

    /// <summary>
    /// Retrieve a unique identification of this device
    /// </summary>
		public static byte[] GetDeviceUniqueID(byte[] appData, uint length, out uint idLength)
		{
			// length sets the buffer size. idLength receives the byte count reported back by the
			// native call.
			byte[]value=new byte[length];
			uint l=length;
			// Device ID version 1 is requested. appData must not be null, because its Length is
			// read. A failing call throws the exception of its HRESULT.
			Marshal.ThrowExceptionForHR(GetDeviceUniqueID(appData, appData.Length,1, value, ref l));
			idLength=l;
			return value;
		}

    /// <summary>
    /// Retrieve a unique identification of this device
    /// </summary>
		public static byte[] GetDeviceUniqueID(string appData, uint length, out uint idLength)
		{
			// The text is turned into bytes with Encoding.Default before it is used as application
			// data.
			byte[] id=GetDeviceUniqueID(Encoding.Default.GetBytes(appData), length, out idLength);
			return id;
		}

    /// <summary>
    /// Retrieve a unique identification of this device
    /// </summary>
		public static string GetDeviceUniqueIDString(byte[] appData, uint length, out uint idLength)
		{
			byte[] id=GetDeviceUniqueID(appData, length, out idLength);
			// Only the first idLength bytes are the ID.
			return Encoding.Default.GetString(id, 0, (int)idLength);
		}

    /// <summary>
    /// Retrieve a unique identification of this device
    /// </summary>
		public static string GetDeviceUniqueIDString(string appData, uint length, out uint idLength)
		{
			// The string is encoded and the ID decoded with Encoding.Default, so results depend on
			// the device code page.
			byte[] id=GetDeviceUniqueID(Encoding.Default.GetBytes(appData), length, out idLength);
			return Encoding.Default.GetString(id, 0, (int)idLength);
		}

    /// <summary>
    /// Retrieve technical informaiton
    /// </summary>
		public static string GetTechDeviceInfo()
		{
			// The report has sections in a fixed order: header, runtime, calling software, loaded
			// modules, then native platform strings.
			StringBuilder sb=new StringBuilder();
      sb.AppendLine("----------------------------");
      sb.AppendLine("Technical Information. Doesn't contain any personal informations.");
      sb.AppendLine("----------------------------");
      sb.AppendLine("OSPlatform:" + Environment.OSVersion.Platform);
      sb.AppendLine("OSVersion:" + System.Environment.OSVersion.Version);
      sb.AppendLine("CLRVersion:" + System.Environment.Version);
      sb.AppendLine("SMFVersion:" + Assembly.GetExecutingAssembly().GetName().Version);
      sb.AppendLine("-------SoftwareInf----------");
      // GetCallingAssembly is the assembly that called GetTechDeviceInfo, so the application is
      // reported rather than this library.
      sb.AppendLine("Name:" + Assembly.GetCallingAssembly().FullName);
      sb.AppendLine("Version:" + Assembly.GetCallingAssembly().GetName().Version);
      sb.AppendLine("-------Dependendcies------");
      // Module paths are resolved and loaded lazily while this loop runs.
      foreach (string s in GetDependencies())
      {
        sb.AppendLine(s);
      }
			sb.AppendLine("-----Native-----------------");
			string sResult;
			// Each value is read into a 256-byte buffer, so longer values are cut off.
			SystemParametersInfo(SPI_GETOEMINFO,out sResult);
			sb.AppendLine("OEM:"+sResult);
			SystemParametersInfo(SPI_GETPLATFORMMANUFACTURER,out sResult);
			sb.AppendLine("PLATFORMMANUFACTURER:"+sResult);
			SystemParametersInfo(SPI_GETPLATFORMNAME,out sResult);
			sb.AppendLine("PLATFORMNAME:"+sResult);
			SystemParametersInfo(SPI_GETPLATFORMTYPE,out sResult);
			sb.AppendLine("PLATFORMTYPE:"+sResult);
			SystemParametersInfo(SPI_GETPROJECTNAME,out sResult);
			sb.AppendLine("PROJECTNAME:"+sResult);

      return sb.ToString();
		}

    /// <summary>
    /// get a list of dependenacies of the current process
    /// </summary>
    static IEnumerable<string> GetDependencies()
    {
      // Lists the modules of the running process as "path;version" lines.
      int iId=System.Diagnostics.Process.GetCurrentProcess().Id;
      SmartFramework.Phone.Process p = SmartFramework.Phone.Process.GetProcessByID((uint)iId);
      SmartFramework.Phone.ProcessModule[] mods = p.Modules;

      // The query is not evaluated until the caller enumerates it.
      return mods.Select<SmartFramework.Phone.ProcessModule,string>(m=>m.Path+";"+GetAssemblyVersion(m.Path));        
    }

    /// <summary>
    /// get the current version of an assembly
    /// </summary>
    static string GetAssemblyVersion(string p)
    {
      if (p == null)
        return "Null";
      
      // A path that does not exist as given is looked up again under \Windows.
      if (!File.Exists(p))
        p = "\\Windows\\" + p;

      // The trailing semicolon is part of the returned text.
      if (!File.Exists(p))
        return "NotFound;";

      try
      {
        // Managed assemblies loaded here stay loaded in the process.
        Assembly asmb = Assembly.LoadFrom(p);
        return asmb.FullName + ";" + asmb.GetName().Version;
      }
      catch
      {
        // Native modules fail to load as assemblies, so their file creation time is reported
        // instead.
        return "Native:"+File.GetCreationTime(p);
      }
    }

    /// <summary>
    /// get an esoteric piece of information about your phone
    /// </summary>
    public static void SystemParametersInfo(uint Action, out string result)
		{
			byte[] buffer=new byte[256];
			// The return value is ignored. If the call fails, the buffer stays zeroed and the
			// result ends up empty.
			SystemParametersInfo(Action, 256, buffer, 0); // Read Encoding.Unicode, as String Term + other stuff!
			// The full 256 bytes are decoded as UTF-16, which is at most 128 characters.
			result=Encoding.Unicode.GetString(buffer, 0, buffer.Length);
			// All NUL characters are removed, so any text after the first terminator is joined
			// onto the value.
			result=result.Replace("\0", string.Empty);
		}
	}
}
