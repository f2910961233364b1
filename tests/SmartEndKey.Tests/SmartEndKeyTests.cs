/*
 * Runs the SmartEndKey program's private startup steps from tests by reflecting on its Program
 * class. The fixture loads the language table once per test process and deletes the settings and
 * backup files before and after each test, so every test begins as a first start. Current reads or
 * replaces Program's static Settings field, and Call invokes its parameterless private static
 * methods by name. LoadSettings starts the loader on the UI thread through Ui.Begin, answers each
 * expected message box in turn from the test thread, and then waits for the loader to return. The
 * tests cover a first start, integration over an existing End key program, reloading saved
 * settings, a damaged settings file, the main window's two lists, and a real start of the built
 * executable.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SmartEndKey;
using SmartFramework.Globalization;
using SmartUIFramework;
using SmartUIFramework.ListItems;
using SmartUIFramework.UI;
using SmartUIFramework.UI.Dialogs;
using Xunit;

/// <summary>
/// The program's parts as Program.Main joins them: its language table, LoadSettings, Integrate and
/// the main window, on the test's UI thread.
/// </summary>
public abstract class SmartEndKeyFixture : IDisposable
{
    /// <summary>
    /// The type is looked up by its name; if the assembly has no such type this is null, and every
    /// reflection call in the fixture then throws.
    /// </summary>
    internal static readonly Type Program = typeof(frmMain).Assembly.GetType("SmartEndKey.Program");
    /// <summary>
    /// An absolute path. Dispose deletes it after every test, including tests that never wrote it.
    /// </summary>
    internal const string EndKey = "/Windows/EndKey.exe";
    /// <summary>
    /// Both files live under AppHelper.Path. The constructor and Dispose delete them, so no
    /// settings or backup carry over from one test to the next.
    /// </summary>
    internal static readonly string SettingsFile = Path.Combine(AppHelper.Path, "Settings.cfg");
    internal static readonly string Backup = Path.Combine(AppHelper.Path, "EndKeyBackup.exe");

    /// <summary>
    /// A static constructor runs once, before the fixture's first use, so every test shares one
    /// loaded table.
    /// </summary>
    static SmartEndKeyFixture()
    {
        GlobalizationManager.Instance.LoadTable(typeof(frmMain).Assembly, "SmartEndKey.LanguageTables.langTable.txt", "en", "de");
    }

    /// <summary>
    /// xUnit builds a new instance for each test, so these deletions happen before every test and
    /// make LoadSettings see a first start.
    /// </summary>
    protected SmartEndKeyFixture()
    {
        File.Delete(SettingsFile);
        File.Delete(Backup);
    }

    /// <summary>
    /// xUnit calls Dispose after each test. ResetTiming is called here so that timers started by
    /// windows in one test do not keep ticking into the next.
    /// </summary>
    public virtual void Dispose()
    {
        File.Delete(SettingsFile);
        File.Delete(Backup);
        File.Delete(EndKey);
        Ui.ResetTiming();
    }

    internal static Settings Current
    {
        // Reads the non-public static field directly, with no copy, so tests that change the
        // returned Settings change what the program itself sees.
        get { return (Settings)Program.GetField("Settings", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }
        set { Program.GetField("Settings", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value); }
    }

    internal static void Call(string method)
    {
        // Only parameterless methods can be called this way, because Invoke is given no arguments.
        // An exception thrown inside the method arrives wrapped by reflection rather than as
        // itself.
        Program.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
    }

    /// <summary>
    /// Waits for the message box, checks its text and answers it with the soft key.
    /// </summary>
    internal static void Answer(string entry, int softKey)
    {
        // Ui.Dialog waits until a box of this type is open and returns it.
        SmartMessageBox box = Ui.Dialog<SmartMessageBox>();
        // Only the part of the entry before its first '[' is compared, so a bracketed token in the
        // table text need not match the label. An entry with no '[' is compared whole.
        Assert.Contains(Find.All(box).OfType<Label>(), l => Ui.Run(() => l.Text).Contains(GlobalizationManager.Instance.GetEntry(entry).Split('[')[0]));
        Ui.Press(box, softKey);
        // Waiting until the box has left OpenForms keeps the next Answer from finding this same
        // box again.
        Ui.WaitFor(() => !Application.OpenForms.OfType<SmartMessageBox>().Contains(box));
    }

    /// <summary>
    /// Runs LoadSettings; each dialog it shows must show the expected text and is answered with
    /// the given soft key.
    /// </summary>
    internal static void LoadSettings(params Tuple<string, int>[] dialogs)
    {
        // Clearing the field first means any Settings seen afterwards were made by this run of the
        // loader.
        Current = null;
        // Ui.Begin takes a function that returns a value, so the call is wrapped to return a dummy
        // 0.
        IAsyncResult started = Ui.Begin(() => { Call("LoadSettings"); return 0; });
        // The dialogs must appear in exactly the given order; if a different text shows up, the
        // Assert.Contains in Answer fails.
        foreach (var dialog in dialogs)
            Answer(dialog.Item1, dialog.Item2);
        // Blocks until LoadSettings has returned on the UI thread.
        Ui.End<int>(started);
    }

    internal static List<SmartListItemBase> Items(frmMain main, string list)
    {
        SmartList smartList = Ui.Run(() => Find.Field<SmartList>(main, list));
        // ToList makes a copy on the UI thread, so the caller can enumerate it safely on the test
        // thread.
        return Ui.Run(() => Find.Field<List<SmartListItemBase>>(smartList, "Items").ToList());
    }
}

public class SmartEndKeyTests : SmartEndKeyFixture
{
    [Fact]
    public void TheFirstStartOnAnotherPhoneTellsSoAndWritesTheSettings()
    {
        // A first start shows one message, answered with soft key 0, and then writes the default
        // settings checked below.
        LoadSettings(Tuple.Create("FirstStartup", 0));
        Assert.True(File.Exists(SettingsFile));
        Assert.True(Current.HideSystemTasks);
        Assert.Equal(new[] { "Bluetooth", "WiFi", "Phone", "RingTone", "Lock", "Softreset", "Shutdown" }, Current.ShortcutRanking);
    }

    [Fact]
    public void TheFirstStartOnAPhoneWithAnEndKeyProgramIntegratesWhenAskedTo()
    {
        // An End key program under /Windows makes the loader ask a different first-start question,
        // and after soft key 0 it reports that integration succeeded.
        Directory.CreateDirectory("/Windows");
        File.WriteAllText(EndKey, "the phone's own End key program");
        LoadSettings(Tuple.Create("FirstStartupHTC", 0), Tuple.Create("IntegrateSuccesfullyDone", 0));
        // After integration, the End key path holds the exact bytes of the launcher that sits next
        // to the program.
        Assert.Equal(File.ReadAllBytes(Path.Combine(AppHelper.Path, "EndKeyLauncher.exe")), File.ReadAllBytes(EndKey));
        // The phone's original program is kept byte for byte in the backup file.
        Assert.Equal("the phone's own End key program", File.ReadAllText(Backup));
        Assert.True(File.Exists(SettingsFile));
    }

    [Fact]
    public void ASecondStartReadsTheSettingsAndAsksNothing()
    {
        // The first LoadSettings writes the defaults. The changes are then saved through the
        // program's own SaveSettings, and the second LoadSettings is given no dialogs to answer.
        LoadSettings(Tuple.Create("FirstStartup", 0));
        Current.PinnedTasks.Add("/usr/bin/xmessage");
        Current.HideSystemTasks = false;
        Call("SaveSettings");

        LoadSettings();
        Assert.Equal(new[] { "/usr/bin/xmessage" }, Current.PinnedTasks);
        Assert.False(Current.HideSystemTasks);
    }

    [Fact]
    public void ADamagedSettingsFileCountsAsNone()
    {
        // A file that cannot be read as settings is treated as a first start. The loader shows the
        // first-start message and overwrites the file.
        File.WriteAllText(SettingsFile, "not settings");
        LoadSettings(Tuple.Create("FirstStartup", 0));
        Assert.True(Current.HideSystemTasks);
        Assert.NotEqual("not settings", File.ReadAllText(SettingsFile));
    }

    [Fact]
    public void TheMainWindowShowsTheRankedShortcutsAndTheTasks()
    {
        // Fresh settings with WiFi hidden and Lock moved from its default place to the front of
        // the ranking.
        Current = new Settings();
        Current.InvisibleShortcuts.Add("WiFi");
        Current.ShortcutRanking.Remove("Lock");
        Current.ShortcutRanking.Insert(0, "Lock");
        // Another windowed program is started so that the task list has an entry besides the test
        // process itself.
        var other = Process.Start(new ProcessStartInfo("xmessage", "-name Notes hello") { UseShellExecute = false });
        try
        {
            // Waits until the phone process list reports that program with a window; otherwise the
            // main window could build its task list before the program appears.
            Ui.WaitFor(() => SmartFramework.Phone.Process.GetProcesses().Any(p => p.dProcess.Id == other.Id && p.HasMainWindow));
            frmMain main = Ui.Run(() => { var f = new frmMain(); f.Show(); return f; });
            // Waits until the task list holds more than one entry, which shows that the window has
            // filled it.
            Ui.WaitFor(() => Items(main, "taskList").Count > 1);
            // Lock comes first, WiFi is left out because it is invisible, and Settings is appended
            // after the ranked shortcuts. Placeholder items are removed before comparing.
            Assert.Equal(new[] { "Lock", "Bluetooth", "Phone", "RingTone", "Softreset", "Shutdown", "Settings" },
                Items(main, "shortcutList").Where(i => !(i is PlaceHolder)).Select(i => i.Name));
            List<SmartListItemBase> tasks = Items(main, "taskList");
            Assert.Contains(tasks, t => t.Name == "/usr/bin/xmessage");
            Assert.Contains(tasks, t => t.Name == "Close all running apps");
            // The test process itself must not be listed as a task.
            Assert.DoesNotContain(tasks, t => t.Name == SmartFramework.Phone.Process.GetProcessByID((uint)Process.GetCurrentProcess().Id).Executable);
            // Lets the window's delayed redraw after activation run before it closes.
            System.Threading.Thread.Sleep(600);
            // Set to false before Close; the wait that follows expects the close to end with the
            // window disposed.
            Current.StayInMemory = false;
            Ui.Run(() => main.Close());
            Ui.WaitFor(() => main.IsDisposed);
        }
        finally
        {
            // Runs even when an assertion fails, so the extra program never outlives the test.
            other.Kill();
        }
    }

    [Fact]
    public void TheProgramStartsAsTheReadmeSaysAndRecordsItsWindow()
    {
        // Starts the built executable as a separate process. Its settings path is the same
        // SettingsFile that the fixture deletes.
        using (Process program = Programs.Start(Path.Combine(Programs.Dir, "SmartEndKey.exe")))
        {
            try
            {
                // The first start's message; its soft key sits in the menu bar at the top left.
                System.Threading.Thread.Sleep(4000);
                // Moves the pointer to (14, 10) and presses and releases the first mouse button,
                // with short pauses between, to tap the soft key of the first-start message.
                var click = Process.Start(new ProcessStartInfo("xdotool", "mousemove 14 10 sleep 0.1 mousedown 1 sleep 0.15 mouseup 1") { UseShellExecute = false });
                click.WaitForExit();
                // Polls up to 100 times at 100 ms, about 10 seconds, for the answered message to
                // lead to written settings.
                for (int i = 0; i < 100 && !File.Exists(SettingsFile); i++) System.Threading.Thread.Sleep(100);
                Assert.True(File.Exists(SettingsFile));
                string[] state = null;
                // Line three of the state file must become something other than "0", the record of
                // the window. The loop polls for about 10 seconds and starts with state null, so
                // at least one read happens. ReadAllLines throws if the state file does not exist
                // yet.
                for (int i = 0; i < 100 && (state == null || state[2] == "0"); i++)
                {
                    System.Threading.Thread.Sleep(100);
                    state = File.ReadAllLines(Programs.StateFile);
                }
                // The state file's first two lines must be the executable's full path and the
                // process id.
                Assert.Equal(Path.Combine(Programs.Dir, "SmartEndKey.exe"), state[0]);
                Assert.Equal(program.Id.ToString(), state[1]);
                Assert.NotEqual("0", state[2]);
            }
            finally
            {
                // The process is killed and the state file deleted even on failure, so a later
                // start does not read stale state.
                program.Kill();
                File.Delete(Programs.StateFile);
            }
        }
    }
}
