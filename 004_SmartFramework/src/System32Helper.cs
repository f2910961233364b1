using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace SmartFramework
{
    /// <summary>
    /// Shell and window functions of the system.
    /// </summary>
    public static class System32Helper
    {
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        /// <summary>
        /// Fills fileInfo for the file; with SHGFI_ICON (0x100) its hIcon is the file's icon.
        /// </summary>
        [DllImport("coredll.dll")]
        public static extern IntPtr SHGetFileInfo(ref string path, uint fileAttributes, ref SHFILEINFO fileInfo, int fileInfoSize, uint flags);

        [DllImport("coredll.dll")]
        public static extern bool DestroyIcon(IntPtr hIcon);

        [DllImport("coredll.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// The files of the directory that match any of the '|'-separated patterns, e.g. "*.jpg|*.gif".
        /// </summary>
        public static FileInfo[] GetFiles(DirectoryInfo directory, string patterns)
        {
            List<FileInfo> files = new List<FileInfo>();
            foreach (string pattern in patterns.Split('|'))
                foreach (FileInfo file in directory.GetFiles(pattern))
                    if (!files.Exists(f => f.FullName == file.FullName))
                        files.Add(file);
            return files.ToArray();
        }
    }
}
