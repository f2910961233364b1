/*
 * Starts a helper program unless a copy recorded as running is still alive. A state file at the
 * drive root gives the program path, a process id and a window handle, one per line. If that file
 * is absent, SmartEndKey.exe beside this launcher is used. A live recorded process has its window
 * brought forward instead, and any failure ends silently.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Reflection;
namespace EndKeyLauncher
{
    class Program
    {
        [DllImport("coredll.dll")] 
        public static extern IntPtr SetForegroundWindow(IntPtr hwnd);
        static void Main(string[] args)
        {
            try
            {
                // Folder of this launcher's own module, used to find SmartEndKey.exe.
                String ap=Path.GetDirectoryName(Assembly.GetExecutingAssembly().ManifestModule.FullyQualifiedName);
                String endkeypath="";
                int pid=0;
                int hwnd=0;
                if (File.Exists("\\539e2ae5ac0dc0eaeed1e95533692f0a2943196d"))
                {
                    StreamReader sr=null;
                    try
                    {
                        sr=new StreamReader("\\539e2ae5ac0dc0eaeed1e95533692f0a2943196d");
                        endkeypath=sr.ReadLine();
                        // A missing or non-numeric line throws, and the catch resets pid so the
                        // running-process check is skipped, and closes the reader.
                        pid=int.Parse(sr.ReadLine());
                        // If this parse fails, pid is reset, so the handle goes unused.
                        hwnd=int.Parse(sr.ReadLine());
                        sr.Close();
                    }
                    catch
                    {
                        pid=0;
                        if(sr!=null) sr.Close();
                    }
                }
                else if (File.Exists(ap+"\\SmartEndKey.exe"))
                {
                    // Joined with the system's own separator: the started program finds its
                    // libraries in the folder that its path names.
                    endkeypath=Path.Combine(ap,"SmartEndKey.exe");
                }
                // Zero means no state file or a failed read, so whatever path was found is
                // launched directly.
                if(pid!=0)
                {
                    try
                    {
                        // An id with no process throws here; the empty catch keeps the path, so a
                        // fresh copy starts.
                        Process pr= Process.GetProcessById(pid);
                        if(!pr.HasExited)
                        {
                            SetForegroundWindow(new IntPtr(hwnd | 1));
                            // Clearing the path suppresses the launch below.
                            endkeypath="";
                        }
                    }
                    catch
                    {
                    }
                }
                if(!String.IsNullOrEmpty(endkeypath))
                {
                    Process epr=new Process();
                    epr.StartInfo=new ProcessStartInfo(endkeypath,"");
                    epr.Start();
                }
            }
            catch {}
        }
    }
}
