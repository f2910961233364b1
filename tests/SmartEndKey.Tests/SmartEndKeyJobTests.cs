/*
 * Drives SmartEndKey's main window, frmMain, through its jobs on a real X display. xmessage
 * windows serve as running tasks. xdotool moves and presses the mouse and reports the active
 * window. Reflection reaches private fields and menu items. The constructor saves default
 * Settings, ShowMain opens a window that has finished its entrance, and Dispose(frmMain) tears it
 * down before the next window. Menu items that raise a modal dialog are clicked with BeginClick,
 * then Answer is called for the expected message, and Ui.End waits for the click to finish. Reload
 * reads the saved settings back into Current.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SmartEndKey;
using SmartFramework.Globalization;
using SmartFramework.Phone;
using SmartFramework.Phone.Radios;
using SmartUIFramework.ListItems;
using SmartUIFramework.UI;
using Xunit;
using Process = System.Diagnostics.Process;

/// <summary>
/// Each job of the main window, run from its list item or menu item as a user runs it.
/// </summary>
public class SmartEndKeyJobTests : SmartEndKeyFixture
{
    /// <summary>
    /// Holds every process that Window starts. Dispose kills those still running, so no task window
    /// outlives its test.
    /// </summary>
    readonly List<Process> started = new List<Process>();

    public SmartEndKeyJobTests()
    {
        Current = new Settings();
        // Each test starts from default Settings written out through SaveSettings, so changes
        // saved by an earlier test do not carry over.
        Call("SaveSettings");
    }

    public override void Dispose()
    {
        foreach (Process p in started)
            if (!p.HasExited) p.Kill();
        base.Dispose();
    }

    Process Window(string title, string program = "xmessage")
    {
        // The title is passed both as xmessage's -name and as its message text.
        Process p = Process.Start(new ProcessStartInfo(program, "-name " + title + " " + title) { UseShellExecute = false });
        started.Add(p);
        // Returns only once SmartFramework's own process list shows the process with a main
        // window.
        Ui.WaitFor(() => SmartFramework.Phone.Process.GetProcesses().Any(x => x.dProcess.Id == p.Id && x.HasMainWindow));
        return p;
    }

    static frmMain ShowMain()
    {
        frmMain main = Ui.Run(() => { var f = new frmMain(); f.Show(); return f; });
        // Waits until the form is visible and its task list has at least one item.
        Ui.WaitFor(() => main.Visible && Items(main, "taskList").Count > 0);
        // The entrance and the delayed redraw after activation.
        Thread.Sleep(800);
        return main;
    }

    static void Dispose(frmMain main)
    {
        // A close under way finishes first: its end stops the timing, which the next window needs.
        Ui.WaitFor(() => !Find.Field<bool>(main, "isClosing"));
        // Hidden first, so that no redraw is scheduled for a window that is gone.
        Ui.Run(() => main.Hide());
        // Half a second passes between hiding and disposing the form.
        Thread.Sleep(500);
        Ui.Run(() => main.Dispose());
        Ui.ResetTiming();
    }

    static T Field<T>(frmMain main, string name)
    {
        return Ui.Run(() => Find.Field<T>(main, name));
    }

    static void SetField(frmMain main, string name, object value)
    {
        // Sets a private instance field of frmMain on the UI thread. This puts in place the
        // context that a swipe would otherwise set.
        Ui.Run(() => typeof(frmMain).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(main, value));
    }

    static void Click(frmMain main, string menuItem)
    {
        // Reads the menu item from frmMain's private field of that name and clicks it through
        // Ui.Run. BeginClick below does the same through Ui.Begin, for items whose handler opens a
        // dialog the test must answer.
        MenuItem item = Field<MenuItem>(main, menuItem);
        Ui.Run(() => item.PerformClick());
    }

    static IAsyncResult BeginClick(frmMain main, string menuItem)
    {
        MenuItem item = Field<MenuItem>(main, menuItem);
        // Returns at once; the test answers the dialog, and Ui.End then waits for the click to
        // complete.
        return Ui.Begin(() => { item.PerformClick(); return 0; });
    }

    static Point Where(frmMain main, string list, string name)
    {
        SmartListItemBase item = Items(main, list).First(i => i.Name == name);
        SmartList smartList = Field<SmartList>(main, list);
        // Gives the item's middle along the strip: its position, plus half its size, plus the
        // list's float field currentPosition cast to int. Across the strip it takes half the
        // list's height. An item at 80 with size 40 and currentPosition 0 gives x = 100.
        return Ui.Run(() => new Point(Find.Position(item) + item.Size / 2 + (int)Find.Field<float>(smartList, "currentPosition"), smartList.Height / 2));
    }

    static void TapItem(frmMain main, string list, string name)
    {
        Ui.Tap(Field<SmartList>(main, list), Where(main, list, name));
    }

    static void Reload()
    {
        LoadSettings();
    }

    [Fact]
    public void TappingARunningTaskBringsItsWindowToTheFront()
    {
        Process notes = Window("Notes");
        frmMain main = ShowMain();
        // Task items are named by the executable's path; the test waits for the main window to
        // hide after the tap.
        TapItem(main, "taskList", "/usr/bin/xmessage");
        Ui.WaitFor(() => !main.Visible);
        IntPtr window = SmartFramework.Phone.Process.GetProcessByID((uint)notes.Id).MainWindowHandle;
        var active = Process.Start(new ProcessStartInfo("xdotool", "getactivewindow") { UseShellExecute = false, RedirectStandardOutput = true });
        // xdotool prints the active window's id in decimal. It is compared with the handle
        // SmartFramework reports for the Notes process.
        Assert.Equal(window.ToInt64().ToString(), active.StandardOutput.ReadToEnd().Trim());
        Dispose(main);
    }

    [Fact]
    public void TappingAPinnedTaskThatIsNotRunningStartsIt()
    {
        string dir = Programs.TempDir(), record = Path.Combine(dir, "ran.txt"), pinned = Path.Combine(dir, "Pinned.exe");
        File.Copy(Path.Combine(Programs.Dir, "RecordRun.exe"), pinned);
        // RECORD_RUN is set on this test process; the pinned program is expected to read it from
        // the environment it is started with.
        Environment.SetEnvironmentVariable("RECORD_RUN", record);
        Current.PinnedTasks.Add(pinned);
        frmMain main = ShowMain();
        TapItem(main, "taskList", pinned);
        // The launch is not awaited, so the record file is polled for up to about ten seconds.
        for (int i = 0; i < 100 && !File.Exists(record); i++) Thread.Sleep(100);
        Assert.True(File.Exists(record));
        Dispose(main);
        Directory.Delete(dir, true);
    }

    [Fact]
    public void TheTaskMenuPinsRanksClosesAndKills()
    {
        Process alpha = Window("Alpha"), beta = Window("Beta");
        // A swipe on a task sets this context and opens the menu with the task's window title.
        frmMain main = ShowMain();
        SetField(main, "currentContextProcess", SmartFramework.Phone.Process.GetProcessByID((uint)alpha.Id));
        SetField(main, "currentContextProcessExec", "/usr/bin/xmessage");
        // The same task is pinned and then ranked, and Reload shows both saved. The next Pin click
        // unpins it again.
        Click(main, "mnuTaskPin");
        Click(main, "mnuTaskRank");
        Reload();
        Assert.Equal(new[] { "/usr/bin/xmessage" }, Current.PinnedTasks);
        Assert.Equal("/usr/bin/xmessage", Current.TaskRanking[0]);
        Click(main, "mnuTaskPin");
        Reload();
        Assert.Empty(Current.PinnedTasks);

        Click(main, "mnuTaskClose");
        Assert.True(alpha.WaitForExit(5000));
        Ui.WaitFor(() => !main.Visible);
        Dispose(main);

        main = ShowMain();
        SetField(main, "currentContextProcess", SmartFramework.Phone.Process.GetProcessByID((uint)beta.Id));
        // Kill asks for confirmation, so the click is begun without waiting, AskForKill is
        // answered, and only then is the click's end awaited.
        IAsyncResult kill = BeginClick(main, "mnuTaskKill");
        Answer("AskForKill", 0);
        Ui.End<int>(kill);
        Assert.True(beta.WaitForExit(5000));
        Dispose(main);

        // A task that has ended meanwhile cannot be closed: the error shows on the window's own thread.
        Process gamma = Window("Gamma");
        main = ShowMain();
        SetField(main, "currentContextProcess", SmartFramework.Phone.Process.GetProcessByID((uint)gamma.Id));
        gamma.Kill();
        gamma.WaitForExit();
        // gamma is already gone when Close is clicked, so the close fails and an error box
        // appears.
        Click(main, "mnuTaskClose");
        var error = Ui.Dialog<SmartUIFramework.UI.Dialogs.SmartMessageBox>();
        Assert.False(Ui.Run(() => error.InvokeRequired));
        Answer("APIFailed", 0);
        Ui.WaitFor(() => !main.Visible);
        Dispose(main);
    }

    [Fact]
    public void CloseAllAsksThenClosesEveryListedTask()
    {
        Process alpha = Window("Alpha"), beta = Window("Beta");
        frmMain main = ShowMain();
        // Close all is an item of the task list, tapped like a task. One answer to AskForCloseAll
        // ends both xmessage windows.
        TapItem(main, "taskList", "Close all running apps");
        Answer("AskForCloseAll", 0);
        Assert.True(alpha.WaitForExit(10000) && beta.WaitForExit(10000));
        Ui.WaitFor(() => !main.Visible);
        Dispose(main);
    }

    [Fact]
    public void HideSystemTasksLeavesOutTheSystemPrograms()
    {
        string dir = Programs.TempDir(), outlook = Path.Combine(dir, "poutlook.exe");
        File.Copy("/usr/bin/xmessage", outlook);
        // The only difference from a plain xmessage task is the copy's file name, poutlook.exe.
        // Its task stays out of the list until mnuHideSystemtasks is clicked, and Reload shows
        // HideSystemTasks saved as false.
        Process.Start("chmod", "+x " + outlook).WaitForExit();
        Window("Outlook", outlook);
        frmMain main = ShowMain();
        Assert.DoesNotContain(Items(main, "taskList"), i => i.Name == outlook);
        Click(main, "mnuHideSystemtasks");
        Assert.Contains(Items(main, "taskList"), i => i.Name == outlook);
        Reload();
        Assert.False(Current.HideSystemTasks);
        Dispose(main);
        Directory.Delete(dir, true);
    }

    static Color Picture(frmMain main, string name)
    {
        var item = (SmartListItemPicture)Items(main, "shortcutList").First(i => i.Name == name);
        // Reads the colour of the picture's top-left pixel, used to tell the WiFi shortcut's two
        // pictures apart.
        return Ui.Run(() => item.Picture.Image.GetPixel(0, 0));
    }

    [Fact]
    public void ShortcutsSwitchTheRadiosAndTheRingTone()
    {
        // WiFi's state is read before the tap, so the test holds whether the radio starts on or
        // off.
        bool wifi = RadioManager.Instance.WiFi.ActualState;
        frmMain main = ShowMain();
        Color before = Picture(main, "WiFi");
        TapItem(main, "shortcutList", "WiFi");
        Ui.WaitFor(() => !main.Visible);
        Dispose(main);
        // Refresh is called before ActualState is read again.
        RadioManager.Instance.Refresh();
        Assert.Equal(!wifi, RadioManager.Instance.WiFi.ActualState);
        main = ShowMain();
        Assert.NotEqual(before, Picture(main, "WiFi"));

        RingTone.RingerMode mode = RingTone.GetCurrentMode();
        TapItem(main, "shortcutList", "RingTone");
        Ui.WaitFor(() => !main.Visible);
        Assert.NotEqual(mode, RingTone.GetCurrentMode());
        Dispose(main);

        // With WINCE_RADIO_STUCK set to Phone, tapping the Phone shortcut must raise SwitchFailed.
        // finally clears the variable so later tests switch radios normally.
        Environment.SetEnvironmentVariable("WINCE_RADIO_STUCK", "Phone");
        try
        {
            main = ShowMain();
            TapItem(main, "shortcutList", "Phone");
            Answer("SwitchFailed", 0);
            Dispose(main);
        }
        finally
        {
            Environment.SetEnvironmentVariable("WINCE_RADIO_STUCK", null);
        }
    }

    /// <summary>
    /// Holds a press on the item and checks that its name slides out of the strip, below it or
    /// above it: a white label with the text on the screen. The press ends in a drag along the
    /// strip, which starts nothing.
    /// </summary>
    static void HoldShowsName(frmMain main, string list, string item, string name, bool below)
    {
        SmartList strip = Field<SmartList>(main, list);
        Point screen = Ui.Run(() => strip.PointToScreen(Where(main, list, item)));
        // The left button is pressed at the item's screen point and held for a second before the
        // label area is captured.
        Process.Start(new ProcessStartInfo("xdotool", "mousemove " + screen.X + " " + screen.Y + " mousedown 1") { UseShellExecute = false }).WaitForExit();
        Thread.Sleep(1000);
        // The captured area is 200 by 18 pixels, either just below the strip or the 18 pixels just
        // above it.
        Rectangle area = Ui.Run(() => strip.RectangleToScreen(new Rectangle(0, below ? strip.Height : -18, 200, 18)));
        Bitmap shot = Ui.Screen(area);
        Process.Start(new ProcessStartInfo("xdotool", "mousemove " + (screen.X + 300) + " " + screen.Y + " sleep 0.5 mouseup 1") { UseShellExecute = false }).WaitForExit();
        // For 200 by 18 = 3600 pixels, more than 1800 must be near white, and between 20 and 900
        // must have red under 100. That means a white label carrying dark text.
        Assert.True(Ui.Pixels(shot, c => c.R > 240 && c.G > 240 && c.B > 240) > shot.Width * shot.Height / 2);
        Assert.InRange(Ui.Pixels(shot, c => c.R < 100), 20, shot.Width * shot.Height / 4);
        Assert.Equal(name, Ui.Run(() => Find.Field<Label>(main, below ? "lblShortcutName" : "lblAppName").Text));
    }

    [Fact]
    public void APressShowsTheShortcutsNameAndTheTasksTitle()
    {
        Window("Notes");
        frmMain main = ShowMain();
        // A shortcut's name is its globalized entry, shown below the shortcut strip. A task's name
        // is its window title, shown above the task strip.
        HoldShowsName(main, "shortcutList", "Lock", GlobalizationManager.Instance.GetEntry("Lock"), true);
        HoldShowsName(main, "taskList", "/usr/bin/xmessage", "Notes", false);
        Dispose(main);
    }

    [Fact]
    public void TheShortcutMenuRanksOrHidesIt()
    {
        // A swipe on a shortcut sets this context and opens its menu.
        frmMain main = ShowMain();
        // shortcutClickedOn is set directly. Ranking then puts Shutdown first in the list, and
        // mnuHdieShortcut removes it from the list.
        SetField(main, "shortcutClickedOn", "Shutdown");
        Click(main, "mnuRankShortcut");
        Assert.Equal("Shutdown", Items(main, "shortcutList")[0].Name);
        Click(main, "mnuHdieShortcut");
        Assert.DoesNotContain(Items(main, "shortcutList"), i => i.Name == "Shutdown");
        Reload();
        Assert.Equal("Shutdown", Current.ShortcutRanking[0]);
        Assert.Equal(new[] { "Shutdown" }, Current.InvisibleShortcuts);
        Dispose(main);
    }

    [Fact]
    public void TheSettingsMenuChangesSurviveARestart()
    {
        Current.PinnedTasks.Add("/usr/bin/xmessage");
        Current.TaskRanking.Add("/usr/bin/xmessage");
        // Current is changed before the window opens, so the reset items below act on non-default
        // values. Reverse makes the shortcut order differ from the default.
        Current.ShortcutRanking.Reverse();
        frmMain main = ShowMain();
        Click(main, "mnuShortcutWiFi");
        Assert.DoesNotContain(Items(main, "shortcutList"), i => i.Name == "WiFi");
        // mnuFastStartUp leaves StayInMemory false after Reload.
        Click(main, "mnuFastStartUp");
        Click(main, "mnuResetTaskRanking");
        Click(main, "mnuResetTaskPinning");
        Click(main, "mnuResetShortcutRanking");
        Reload();
        Assert.Equal(new[] { "WiFi" }, Current.InvisibleShortcuts);
        Assert.False(Current.StayInMemory);
        Assert.Empty(Current.TaskRanking);
        Assert.Empty(Current.PinnedTasks);
        Assert.Equal(new Settings().ShortcutRanking, Current.ShortcutRanking);

        // Reset all brings back the defaults: no invisible shortcuts, StayInMemory true, and WiFi
        // listed again.
        Click(main, "mnuResetAllSettings");
        Reload();
        Assert.Empty(Current.InvisibleShortcuts);
        Assert.True(Current.StayInMemory);
        Assert.Contains(Items(main, "shortcutList"), i => i.Name == "WiFi");
        Dispose(main);
    }

    [Fact]
    public void IntegrateReplacesAndRestoresTheEndKeyProgram()
    {
        frmMain main = ShowMain();
        // Before /Windows and the End key program exist, Integrate answers with
        // IntegrateNotSupportedMessage.
        IAsyncResult click = BeginClick(main, "mnuIntegrate");
        Answer("IntegrateNotSupportedMessage", 0);
        Ui.End<int>(click);

        Directory.CreateDirectory("/Windows");
        File.WriteAllText(EndKey, "the phone's own End key program");
        // The second click puts the launcher's bytes in place of the End key program. The third
        // click restores the original text and leaves no Backup file.
        click = BeginClick(main, "mnuIntegrate");
        Answer("IntegrateSuccesfullyDone", 0);
        Ui.End<int>(click);
        Assert.Equal(File.ReadAllBytes(Path.Combine(Programs.Dir, "EndKeyLauncher.exe")), File.ReadAllBytes(EndKey));

        click = BeginClick(main, "mnuIntegrate");
        Answer("IntegrateSuccesfullyRestored", 0);
        Ui.End<int>(click);
        Assert.Equal("the phone's own End key program", File.ReadAllText(EndKey));
        Assert.False(File.Exists(Backup));
        Dispose(main);
    }

    [Fact]
    public void InfoOffersSupportTheWarrantyAndAbout()
    {
        frmMain main = ShowMain();
        IAsyncResult click = BeginClick(main, "mnuTechSupport");
        var box = Ui.Dialog<SmartUIFramework.UI.Dialogs.SmartMessageBox>();
        RadioButton mail = Find.One<RadioButton>(box, r => r.Text == "Send an email");
        // The "Send an email" radio button is tapped at x 6, at its middle height; Press(box, 0)
        // then confirms the box.
        Ui.Tap(mail, new Point(6, Find.Middle(mail).Y));
        Ui.Press(box, 0);
        // No mail program can be started here: the program says so.
        Answer("The mail composer dialog could not have been opened.", 0);
        Ui.End<int>(click);

        // license.txt is present beside the programs, yet the expected answer is the "Unable to
        // open the license" message.
        Assert.True(File.Exists(Path.Combine(Programs.Dir, "license.txt")));
        click = BeginClick(main, "mnuWarrantyStatement");
        Answer("Unable to open the license", 0);
        Ui.End<int>(click);

        // menuItem2 opens frmAbout, whose labels must include one that begins with the program
        // name and "Version".
        click = BeginClick(main, "menuItem2");
        frmAbout about = Ui.Dialog<frmAbout>();
        Assert.Contains(Find.All(about).OfType<Label>(), l => Ui.Run(() => l.Text).StartsWith("SmartEndKey\nVersion "));
        Ui.Press(about, 0);
        Ui.End<int>(click);
        Dispose(main);
    }

    [Fact]
    public void LockResetAndShutdownReachTheDeviceAndTheLauncherBringsTheSameProcessBack()
    {
        // SmartEndKey.exe runs as its own mono process with stderr redirected. The
        // SetSystemPowerState lines for suspend, reset and off are looked for there.
        var info = new ProcessStartInfo("mono", "\"" + Path.Combine(Programs.Dir, "SmartEndKey.exe") + "\"") { UseShellExecute = false, RedirectStandardError = true };
        info.EnvironmentVariables["MONO_IOMAP"] = "all";
        var stderr = new System.Text.StringBuilder();
        using (Process program = Process.Start(info))
        {
            program.ErrorDataReceived += (s, e) => { lock (stderr) stderr.AppendLine(e.Data); };
            program.BeginErrorReadLine();
            try
            {
                // Default order: Bluetooth, WiFi, Phone, RingTone, Lock, Softreset, Shutdown; each 40 px.
                foreach (var shortcut in new[] { Tuple.Create(180, "suspend"), Tuple.Create(220, "reset"), Tuple.Create(260, "off") })
                {
                    // Four seconds are allowed before each click, so the window can appear again.
                    Thread.Sleep(4000);
                    // With 40-pixel shortcuts in the default order, x 180 is the middle of Lock,
                    // the fifth shortcut: 4*40+20. x 220 is Softreset and x 260 is Shutdown, all
                    // at y 20.
                    Process.Start(new ProcessStartInfo("xdotool", "mousemove " + shortcut.Item1 + " 20 sleep 0.1 mousedown 1 sleep 0.15 mouseup 1") { UseShellExecute = false }).WaitForExit();
                    Ui.WaitFor(() => { lock (stderr) return stderr.ToString().Contains("SetSystemPowerState " + shortcut.Item2); }, 10000);
                    // The window hides after its exit slide; then the launcher brings it back.
                    Thread.Sleep(3000);
                    // Running the launcher while the program is alive must leave that same process
                    // running and start no other.
                    Programs.Run(Path.Combine(Programs.Dir, "EndKeyLauncher.exe"));
                    Assert.False(program.HasExited);
                }
                // The state file's second line must hold this process's id, the line the launcher
                // tests write as the pid.
                Assert.Equal(program.Id.ToString(), File.ReadAllLines(Programs.StateFile)[1]);
            }
            finally
            {
                // The program is killed and the state file deleted in every case, so later
                // launcher runs find no live pid.
                program.Kill();
                File.Delete(Programs.StateFile);
            }
        }
    }
}
