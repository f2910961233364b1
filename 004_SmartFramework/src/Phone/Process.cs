/*
 * Lists running processes by walking a toolhelp snapshot through raw byte buffers and reading
 * fields at fixed offsets. Before the walk, all windows are enumerated once to map each process ID
 * to its first visible top-level window. Each Process opens the matching
 * System.Diagnostics.Process and resolves its full executable path with GetModuleFileName, falling
 * back to the name from the snapshot. Modules takes a fresh module snapshot every time it is read.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SmartFramework.Native;

namespace SmartFramework.Phone
{
    /// <summary>
    /// A running process as the toolhelp snapshot reports it, with its executable, its main window
    /// and its modules.
    /// </summary>
    public class Process
    {
        // Windows CE PROCESSENTRY32 and MODULEENTRY32 layouts.
        const int PROCESSENTRY32_SIZE = 564;
        /// <summary>
        /// Each string is MAX_PATH UTF-16 characters, or 520 bytes. From offset 36 the name ends at
        /// byte 556, inside the 564-byte process entry. From 552 the module path ends at 1072,
        /// inside 1076.
        /// </summary>
        const int PE_PID_OFFSET = 8;
        const int PE_EXEFILE_OFFSET = 36;
        const int MODULEENTRY32_SIZE = 1076;
        const int ME_EXEPATH_OFFSET = 552;
        const int MAX_PATH = 260;

        readonly uint processID;
        IntPtr mainWindowHandle;

        Process(uint processID, string exeFile, IntPtr mainWindow)
        {
            this.processID = processID;
            this.mainWindowHandle = mainWindow;
            // GetProcessById throws ArgumentException for a process that no longer exists, and
            // GetProcesses relies on this to skip it.
            dProcess = System.Diagnostics.Process.GetProcessById((int)processID);
            Executable = GetExecutable(processID, exeFile);
        }

        public System.Diagnostics.Process dProcess { get; private set; }

        /// <summary>
        /// Full path of the program file.
        /// </summary>
        public string Executable { get; private set; }

        public IntPtr MainWindowHandle
        {
            get { return mainWindowHandle; }
        }

        public bool HasMainWindow
        {
            get { return mainWindowHandle != IntPtr.Zero; }
        }

        public string MainWindowTitle
        {
            get
            {
                if (!HasMainWindow)
                    return "";
                StringBuilder title = new StringBuilder(256);
                // A title longer than the buffer comes back shortened.
                NativeFunctions.GetWindowText(mainWindowHandle, title, title.Capacity);
                return title.ToString();
            }
        }

        public ProcessModule[] Modules
        {
            get
            {
                List<ProcessModule> modules = new List<ProcessModule>();
                IntPtr snapshot = NativeFunctions.CreateToolhelp32Snapshot(NativeFunctions.TH32CS_SNAPMODULES, processID);
                // An invalid snapshot here yields an empty array, whereas GetProcesses throws in
                // the same case.
                if (snapshot == new IntPtr(NativeFunctions.INVALID_HANDLE_VALUE))
                    return modules.ToArray();
                // One buffer is reused for every entry, and each Module32Next call overwrites it.
                byte[] entry = NewEntry(MODULEENTRY32_SIZE);
                for (int ok = NativeFunctions.Module32First(snapshot, entry); ok != 0; ok = NativeFunctions.Module32Next(snapshot, entry))
                    modules.Add(new ProcessModule(ReadString(entry, ME_EXEPATH_OFFSET)));
                NativeFunctions.CloseToolhelp32Snapshot(snapshot);
                return modules.ToArray();
            }
        }

        public static Process[] GetProcesses()
        {
            Dictionary<uint, IntPtr> mainWindows = GetMainWindows();
            List<Process> processes = new List<Process>();
            IntPtr snapshot = NativeFunctions.CreateToolhelp32Snapshot(NativeFunctions.TH32CS_SNAPPROCESS | NativeFunctions.TH32CS_SNAPNOHEAPS, 0);
            if (snapshot == new IntPtr(NativeFunctions.INVALID_HANDLE_VALUE))
                throw new InvalidOperationException("The process list could not be read");
            byte[] entry = NewEntry(PROCESSENTRY32_SIZE);
            for (int ok = NativeFunctions.Process32First(snapshot, entry); ok != 0; ok = NativeFunctions.Process32Next(snapshot, entry))
            {
                uint pid = BitConverter.ToUInt32(entry, PE_PID_OFFSET);
                IntPtr mainWindow;
                // A process with no visible window gets IntPtr.Zero, so its HasMainWindow is
                // false.
                mainWindows.TryGetValue(pid, out mainWindow);
                try
                {
                    processes.Add(new Process(pid, ReadString(entry, PE_EXEFILE_OFFSET), mainWindow));
                }
                catch (ArgumentException)
                {
                    // The process ended after the snapshot was taken.
                }
            }
            NativeFunctions.CloseToolhelp32Snapshot(snapshot);
            return processes.ToArray();
        }

        public static Process GetProcessByID(uint processID)
        {
            IntPtr mainWindow;
            GetMainWindows().TryGetValue(processID, out mainWindow);
            // No snapshot entry is read here, so Executable is null when GetModuleFileName returns
            // nothing.
            return new Process(processID, null, mainWindow);
        }

        /// <summary>
        /// The first visible top-level window of each process.
        /// </summary>
        static Dictionary<uint, IntPtr> GetMainWindows()
        {
            Dictionary<uint, IntPtr> windows = new Dictionary<uint, IntPtr>();
            NativeFunctions.EnumWindows(delegate(IntPtr hWnd, IntPtr lParam)
            {
                uint pid;
                NativeFunctions.GetWindowThreadProcessId(hWnd, out pid);
                // Only the first visible window met for each process is kept. Returning true lets
                // the enumeration go on.
                if (!windows.ContainsKey(pid) && NativeFunctions.IsWindowVisible(hWnd))
                    windows.Add(pid, hWnd);
                return true;
            }, IntPtr.Zero);
            return windows;
        }

        static string GetExecutable(uint processID, string exeFile)
        {
            IntPtr hProcess = NativeFunctions.OpenProcess(0, false, (int)processID);
            StringBuilder path = new StringBuilder(MAX_PATH);
            // Without a process handle the length stays 0, and the snapshot name is used instead.
            int length = hProcess == IntPtr.Zero ? 0 : NativeFunctions.GetModuleFileName(hProcess, path, path.Capacity);
            if (hProcess != IntPtr.Zero)
                NativeFunctions.CloseHandle(hProcess);
            return length > 0 ? path.ToString() : exeFile;
        }

        static byte[] NewEntry(int size)
        {
            byte[] entry = new byte[size];
            // The buffer's size goes into its first four bytes, where the entry's size field lies.
            BitConverter.GetBytes(size).CopyTo(entry, 0);
            return entry;
        }

        static string ReadString(byte[] entry, int offset)
        {
            // Reads all 260 characters and cuts at the first NUL. With no NUL, all 260 are kept.
            string text = Encoding.Unicode.GetString(entry, offset, MAX_PATH * 2);
            int end = text.IndexOf('\0');
            return end < 0 ? text : text.Substring(0, end);
        }
    }

    /// <summary>
    /// A module (program file or library) loaded by a process.
    /// </summary>
    public class ProcessModule
    {
        internal ProcessModule(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }
    }
}
