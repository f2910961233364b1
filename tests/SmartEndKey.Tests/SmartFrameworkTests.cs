/*
 * Tests SmartFramework's non-UI services against real local resources. Covered are the language
 * table parser and menu localizing, the WebClient cookie store checked against a local
 * HttpListener, the radio manager, the phone process list, the radios example program's argument
 * check, SIM data read from environment variables, and the device report and unique id. Several
 * tests start outside programs or change state shared across the whole process, such as
 * environment variables, radio states and the GlobalizationManager singleton.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using SmartFramework.DeviceInformation;
using SmartFramework.Globalization;
using SmartFramework.Phone.Radios;
using SmartFramework.Phone.SIM;
using Xunit;
using Process = SmartFramework.Phone.Process;

public class GlobalizationTests
{
    static void Load(string table)
    {
        // The table arrives as a UTF-8 stream and is read for the two given languages.
        GlobalizationManager.Instance.LoadTable(new MemoryStream(Encoding.UTF8.GetBytes(table)), "en", "de");
    }

    [Fact]
    public void ATableTranslatesTextsAndMenus()
    {
        // Each key is a bracketed header followed by language=text lines, and the text's "[n]"
        // comes back as a line break. The second key has only an English entry.
        Load("[TestClose]\nen=Close[n]now\nde=Schliessen\n[TestMenu]\nen=Menu\n");
        Assert.Equal("Close\nnow", GlobalizationManager.Instance.GetEntry("TestClose"));
        // A key missing from the table comes back unchanged as its own text.
        Assert.Equal("TestMissing", GlobalizationManager.Instance.GetEntry("TestMissing"));

        var menu = new ContextMenu();
        var top = new MenuItem("TestMenu");
        top.MenuItems.Add(new MenuItem("TestClose"));
        top.MenuItems.Add(new MenuItem("Untranslated"));
        menu.MenuItems.Add(top);
        // Walks into submenus as well. An item whose text is not a key keeps its text.
        GlobalizationManager.Instance.LocalizeMenu(menu);
        Assert.Equal("Menu", top.Text);
        Assert.Equal("Close\nnow", top.MenuItems[0].Text);
        Assert.Equal("Untranslated", top.MenuItems[1].Text);
    }

    [Fact]
    public void ALanguageTwiceForOneKeyIsRefused()
    {
        // A second line for the same language under one key makes loading throw an
        // ArgumentException or a subtype of it.
        Assert.ThrowsAny<ArgumentException>(() => Load("[TestTwice]\nen=a\nen=b\n"));
    }
}

public class CookieTests
{
    [Fact]
    public void CookiesAResponseSetsAreSentBackByTheRules()
    {
        // A random port from 20000 to 39999 lowers the chance of clashing with another listener,
        // but does not rule it out.
        int port = new Random().Next(20000, 40000);
        string prefix = "http://127.0.0.1:" + port + "/";
        var listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        var received = new System.Collections.Generic.List<string>();
        // The server thread answers exactly three requests and then ends, so Join below returns
        // only after the third one.
        var server = new Thread(() =>
        {
            for (int i = 0; i < 3; i++)
            {
                HttpListenerContext context = listener.GetContext();
                // Records each request's path with its Cookie header, or an empty string when the
                // header is absent; received[1] and received[2] are the second and third requests.
                received.Add(context.Request.RawUrl + " " + (context.Request.Headers["Cookie"] ?? ""));
                // Only the first response sets cookies. The six cover a path limit, Max-Age 0,
                // Secure, a foreign Domain, an expiry in the future and an expiry in the past.
                if (i == 0)
                {
                    context.Response.AppendHeader("Set-Cookie", "session=abc; Path=/app");
                    context.Response.AppendHeader("Set-Cookie", "gone=1; Max-Age=0");
                    context.Response.AppendHeader("Set-Cookie", "safe=1; Secure");
                    context.Response.AppendHeader("Set-Cookie", "other=1; Domain=example.com; Path=/");
                    context.Response.AppendHeader("Set-Cookie", "visit=1; Expires=Wed, 21 Oct 2037 07:28:00 GMT; Path=/");
                    context.Response.AppendHeader("Set-Cookie", "old=1; Expires=Wed, 21 Oct 2015 07:28:00 GMT; Path=/");
                }
                byte[] body = Encoding.UTF8.GetBytes("ok" + i);
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        });
        server.Start();
        try
        {
            var client = new SmartFramework.Net.WebClient();
            Assert.Equal("ok0", client.DownloadString(prefix + "app/login"));
            // Right after the first response the store holds all six names, including the two
            // already expired.
            Assert.Equal(new[] { "gone", "old", "other", "safe", "session", "visit" }, client.Cookies.Select(c => c.Name).OrderBy(n => n));
            // The cookie that named a foreign domain is stored under the host that sent it.
            Assert.Equal("127.0.0.1", client.Cookies.First(c => c.Name == "other").Domain);
            Assert.Equal("ok1", client.DownloadString(prefix + "app/page"));
            // The third request lies outside the /app path of the session cookie.
            client.DownloadString(prefix + "elsewhere");
            server.Join();
            // The expired cookies removed themselves; the secure one waits for https; the path rule holds.
            Assert.Equal(new[] { "other", "safe", "session", "visit" }, client.Cookies.Select(c => c.Name).OrderBy(n => n));
            // The second request, under /app, carries the path-limited, foreign-domain and
            // future-expiry cookies. Only name=value pairs are sent, with no attributes such as
            // the expiry date.
            Assert.Contains("session=abc", received[1]);
            Assert.Contains("other=1", received[1]);
            Assert.Contains("visit=1", received[1]);
            Assert.DoesNotContain("GMT", received[1]);
            Assert.DoesNotContain("safe", received[1]);
            Assert.DoesNotContain("gone", received[1]);
            Assert.DoesNotContain("old", received[1]);
            // The session cookie is limited to /app, so it is missing from the request to
            // /elsewhere.
            Assert.DoesNotContain("session", received[2]);
        }
        finally
        {
            listener.Stop();
        }
    }

    [Fact]
    public void AttributesSplitAtTheFirstEquals()
    {
        // Each attribute is split at its first '=' only, so "id=a=b" keeps "a=b" as its value, and
        // an attribute with no '=' gets an empty value. Order follows the header.
        var attributes = SmartFramework.Net.WebClient.GetAttributes("id=a=b; Path=/; Secure");
        Assert.Equal(new[] { "id", "Path", "Secure" }, attributes.Select(a => a.Key));
        Assert.Equal(new[] { "a=b", "/", "" }, attributes.Select(a => a.Value));
    }
}

public class PhoneTests
{
    [Fact]
    public void ARadioSwitchesAndShowsItsNewState()
    {
        // The radio manager is a shared singleton, and Refresh reads the current states before the
        // names and types are checked.
        RadioManager radios = RadioManager.Instance;
        radios.Refresh();
        Assert.Equal("Bluetooth", radios.Bluetooth.DisplayName);
        Assert.Equal("BTHUSB1", radios.Bluetooth.DeviceName);
        Assert.Equal(RadioDeviceType.WiFi, radios.WiFi.DeviceType);
        // Each radio is switched to the opposite state and then switched back, so the machine ends
        // the test as it began.
        foreach (RadioDevice radio in new[] { radios.WiFi, radios.Bluetooth, radios.Phone })
        {
            RadioDeviceType type = radio.DeviceType;
            bool before = radio.ActualState;
            radios.ChangeDeviceState(radio, !before);
            radios.Refresh();
            // After Refresh the radio is fetched again by its type instead of reusing the old
            // object, so the state checked is the freshly read one.
            RadioDevice now = type == RadioDeviceType.WiFi ? radios.WiFi : type == RadioDeviceType.Bluetooth ? radios.Bluetooth : radios.Phone;
            Assert.Equal(!before, now.ActualState);
            // The radio list and the Bluetooth stack are one device.
            Assert.Equal(!before, now.DesiredSate);
            // Restores the starting state using the freshly fetched device.
            radios.ChangeDeviceState(now, before);
        }
    }

    [Fact]
    public void TheProcessListHoldsAStartedProgramWithItsWindow()
    {
        // xmessage sets a title of Latin-1 letters as a Latin-1 WM_NAME.
        var info = new ProcessStartInfo("xmessage", "-title \"Größe Ü\" hello") { UseShellExecute = false };
        // Sets the started program's locale so that the title argument is passed as UTF-8 text.
        info.EnvironmentVariables["LC_ALL"] = "C.UTF-8";
        var p = System.Diagnostics.Process.Start(info);
        try
        {
            Process listed = null;
            // Polls up to 50 times at 100 ms until the program is listed with a main window.
            for (int i = 0; i < 50 && (listed == null || !listed.HasMainWindow); i++)
            {
                Thread.Sleep(100);
                listed = Process.GetProcesses().FirstOrDefault(x => x.dProcess.Id == p.Id);
            }
            Assert.Equal("/usr/bin/xmessage", listed.Executable);
            Assert.True(listed.HasMainWindow);
            // The title must come back with its letters intact, whatever encoding the window used
            // to store it.
            Assert.Equal("Größe Ü", listed.MainWindowTitle);
            // The test process itself is listed, but without a main window.
            Assert.Contains(Process.GetProcesses(), x => x.dProcess.Id == System.Diagnostics.Process.GetCurrentProcess().Id && !x.HasMainWindow);
        }
        finally
        {
            p.Kill();
        }
    }

    [Fact]
    public void TheRadiosExampleRefusesARadioItDoesNotKnow()
    {
        // Both output streams are redirected so the test can check that the usage text goes to
        // standard error only. The path is quoted in case it contains spaces.
        var info = new ProcessStartInfo("mono", "\"" + Path.Combine(Programs.Dir, "SmartFrameworkExample.exe") + "\" radios Wifi") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
        using (var example = System.Diagnostics.Process.Start(info))
        {
            // Both streams are read to the end before WaitForExit; waiting first could block if
            // the child filled a pipe.
            Assert.Equal("", example.StandardOutput.ReadToEnd());
            Assert.StartsWith("usage:", example.StandardError.ReadToEnd());
            example.WaitForExit();
            // An unknown radio name must end the example with exit code 2.
            Assert.Equal(2, example.ExitCode);
        }
    }

    [Fact]
    public void TheSimTellsNumberAndProviderOrThatItIsMissing()
    {
        // The SIM data comes from these process environment variables, which are removed again
        // below.
        Environment.SetEnvironmentVariable("WINCE_SIM_NUMBER", "+4917012345");
        Environment.SetEnvironmentVariable("WINCE_SIM_PROVIDER", "TestNet");
        Assert.Equal("+4917012345", SIM.GetPhoneNumber());
        Assert.Equal("TestNet", SIM.GetServiceProvider());
        Environment.SetEnvironmentVariable("WINCE_SIM_NUMBER", null);
        Environment.SetEnvironmentVariable("WINCE_SIM_PROVIDER", null);
        // Without the variables both calls must fail. The number may throw any exception type,
        // while the provider must throw exactly Exception.
        Assert.ThrowsAny<Exception>(() => SIM.GetPhoneNumber());
        Assert.Throws<Exception>(() => SIM.GetServiceProvider());
    }

    [Fact]
    public void TheDeviceReportNamesProgramModulesAndPlatform()
    {
        // The report names the test assembly, lists loaded modules as file;assembly-name entries,
        // and carries an OEM line.
        string report = Information.GetTechDeviceInfo();
        Assert.Contains("Name:" + typeof(PhoneTests).Assembly.FullName, report);
        Assert.Contains("SmartFramework.dll;SmartFramework,", report);
        Assert.Contains("OEM:Windows CE device stand-in", report);
        uint length;
        // Asks for a 20-byte id. The same application data must give the same id, and different
        // data a different id.
        byte[] id = Information.GetDeviceUniqueID("SmartEndKey", 20, out length);
        Assert.Equal(20u, length);
        Assert.Equal(id, Information.GetDeviceUniqueID("SmartEndKey", 20, out length));
        Assert.NotEqual(id, Information.GetDeviceUniqueID("OtherApp", 20, out length));
        // Application data under 8 bytes is refused by the device.
        Assert.ThrowsAny<Exception>(() => Information.GetDeviceUniqueID("short", 20, out length));
    }
}
