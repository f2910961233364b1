/*
 * Runs EndKeyLauncher.exe from a fresh temporary folder and checks which program it starts.
 * SmartEndKey.exe beside it and Recorded.exe, the path written into the state file, are both
 * copies of RecordRun, so record.txt appears when either one is started. The shared state file is
 * deleted before and after each test, and the folder is removed in Dispose.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class LauncherTests : IDisposable
{
    readonly string dir = Programs.TempDir();
    readonly string record;
    readonly string launcher;

    public LauncherTests()
    {
        record = Path.Combine(dir, "record.txt");
        launcher = Path.Combine(dir, "EndKeyLauncher.exe");
        File.Copy(Path.Combine(Programs.Dir, "EndKeyLauncher.exe"), launcher);
        File.Copy(Path.Combine(Programs.Dir, "RecordRun.exe"), Path.Combine(dir, "SmartEndKey.exe"));
        File.Copy(Path.Combine(Programs.Dir, "RecordRun.exe"), Path.Combine(dir, "Recorded.exe"));
        File.Delete(Programs.StateFile);
    }

    public void Dispose()
    {
        File.Delete(Programs.StateFile);
        Directory.Delete(dir, true);
    }

    string Ran()
    {
        // The started program is not waited for by the launcher.
        for (int i = 0; i < 100 && !File.Exists(record); i++) System.Threading.Thread.Sleep(100);
        // An empty string means nothing was started within the roughly ten seconds of polling.
        return File.Exists(record) ? File.ReadAllText(record) : "";
    }

    void WriteState(int pid)
    {
        // The state file has three lines: the program path, a process id, and 0.
        File.WriteAllLines(Programs.StateFile, new[] { Path.Combine(dir, "Recorded.exe"), pid.ToString(), "0" });
    }

    [Fact]
    public void WithoutAStateFileItStartsTheProgramBesideIt()
    {
        Programs.Run(launcher, record);
        Assert.StartsWith("ran", Ran());
        Assert.Contains(" in " + dir + "/", Ran());
    }

    /// <summary>The stand-in is not beside the launcher, as for /Windows/EndKey.exe after Integrate.</summary>
    [Fact]
    public void WithALivePidItStartsNothing()
    {
        // The test's own process id is certainly alive, so the launcher must start nothing. After
        // 1.5 seconds record.txt must still be absent.
        WriteState(Process.GetCurrentProcess().Id);
        Programs.Run(launcher, record);
        System.Threading.Thread.Sleep(1500);
        Assert.False(File.Exists(record));
    }

    [Fact]
    public void WithADeadPidItStartsTheRecordedPath()
    {
        // This run writes to other.txt, so it leaves record.txt absent. Once it has exited, its id
        // is a dead pid.
        var gone = Programs.Start(Path.Combine(dir, "SmartEndKey.exe"), Path.Combine(dir, "other.txt"));
        gone.WaitForExit();
        WriteState(gone.Id);
        Programs.Run(launcher, record);
        Assert.StartsWith("ran", Ran());
    }

    [Fact]
    public void ADamagedStateFileStartsTheRecordedPath()
    {
        // Only two lines are written, and the second is not a number.
        File.WriteAllLines(Programs.StateFile, new[] { Path.Combine(dir, "Recorded.exe"), "not a pid" });
        Programs.Run(launcher, record);
        Assert.StartsWith("ran", Ran());
    }
}
