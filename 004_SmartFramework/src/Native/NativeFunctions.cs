/*
 * Declares native entry points of toolhelp.dll and coredll.dll for taking process and module
 * snapshots and walking their entries. They also open and terminate processes and read module file
 * names, window titles and window ownership. A handle from CreateToolhelp32Snapshot is walked with
 * the First call and then Next calls, then closed with CloseToolhelp32Snapshot.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace SmartFramework.Native
{
  class NativeFunctions
  {
    [DllImport("toolhelp.dll")]
    public static extern IntPtr CreateToolhelp32Snapshot(uint flags, uint processid);
    [DllImport("toolhelp.dll")]
    public static extern int CloseToolhelp32Snapshot(IntPtr handle);

    /// <summary>
    /// The entry is passed as a raw byte array that the native call fills in; the return value is
    /// nonzero while an entry was found.
    /// </summary>
    [DllImport("toolhelp.dll")]
    public static extern int Process32First(IntPtr handle, byte[] pe);
    [DllImport("toolhelp.dll")]
    public static extern int Process32Next(IntPtr handle, byte[] pe);

    [DllImport("toolhelp.dll")]
    public static extern int Module32First(IntPtr handle, byte[] me);
    [DllImport("toolhelp.dll")]
    public static extern int Module32Next(IntPtr handle, byte[] me);

    [DllImport("coredll.dll")]
    public static extern IntPtr OpenProcess(int flags, bool fInherit, int PID);
    [DllImport("coredll.dll")]
    public static extern bool TerminateProcess(IntPtr hProcess, uint ExitCode);
    [DllImport("coredll.dll")]
    public static extern bool CloseHandle(IntPtr handle);

    [DllImport("coredll.dll", SetLastError = true)]
    public static extern int GetModuleFileName(IntPtr hProcess, StringBuilder lpFilename, int nSize);
    [DllImport("coredll.dll", SetLastError = true, CharSet = CharSet.Auto)]
    public static extern int GetWindowText(IntPtr hWnd, StringBuilder title, int maxCount);

    /// <summary>
    /// Returning false from the callback stops EnumWindows early; returning true continues to the
    /// next window.
    /// </summary>
    public delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);
    /// <summary>
    /// Enumerates the top-level windows; a process's main window is its first visible one.
    /// </summary>
    [DllImport("coredll.dll")]
    public static extern bool EnumWindows(EnumWindowsProc callback, IntPtr lParam);
    [DllImport("coredll.dll")]
    public static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint processId);
    [DllImport("coredll.dll")]
    public static extern bool IsWindowVisible(IntPtr hWnd);

    public const int TH32CS_SNAPPROCESS = 2;
    public const int TH32CS_SNAPNOHEAPS = 0x40000000;
    public const int TH32CS_SNAPMODULES = 8;
    public const int PROCESS_TERMINATE = 1;
    /// <summary>
    /// The value CreateToolhelp32Snapshot returns when it fails.
    /// </summary>
    public const int INVALID_HANDLE_VALUE = -1;
  }
}
