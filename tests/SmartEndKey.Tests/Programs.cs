using System;
using System.Diagnostics;
using System.IO;

/// <summary>Starts the built programs the way the README does: under mono, with MONO_IOMAP=all and the
/// device stand-in's folder in LD_LIBRARY_PATH.</summary>
static class Programs
{
    public static string Dir { get { return AppDomain.CurrentDomain.BaseDirectory; } }

    /// <summary>The launcher's and the program's state file, "\539e…" at the root.</summary>
    public const string StateFile = "/539e2ae5ac0dc0eaeed1e95533692f0a2943196d";

    public static Process Start(string exe, string recordFile = null)
    {
        var info = new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false };
        info.EnvironmentVariables["MONO_IOMAP"] = "all";
        info.EnvironmentVariables["LD_LIBRARY_PATH"] = Dir;
        if (recordFile != null) info.EnvironmentVariables["RECORD_RUN"] = recordFile;
        return Process.Start(info);
    }

    public static void Run(string exe, string recordFile = null)
    {
        using (var p = Start(exe, recordFile))
            if (!p.WaitForExit(60000)) { p.Kill(); throw new TimeoutException(exe); }
    }

    public static string TempDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "sek-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }
}
