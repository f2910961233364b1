/*
 * Runs one SmartFramework job named by the first command-line argument and prints what it finds.
 * Each case reads its further arguments by position. A recognised job returns 0. An empty or
 * unknown job name, or an unknown radio name, leaves the switch and prints the usage line with
 * exit code 2. PrintSection walks an IniFile's section tree depth first.
 */
using System;
using System.Linq;
using SmartFramework.DeviceInformation;
using SmartFramework.IniPipeline;
using SmartFramework.Net;
using SmartFramework.Phone;
using SmartFramework.Phone.Radios;
using SmartFramework.Phone.SIM;

/// <summary>
/// SmartFramework's jobs from the command line:
///   ini FILE OUT | get URL | radios [WiFi|Phone|Bluetooth] | processes | sim | device
/// </summary>
static class Program
{
    static int Main(string[] args)
    {
        // With no arguments the empty string matches no case, so control falls through to the
        // usage message.
        switch (args.Length > 0 ? args[0] : "")
        {
            case "ini":
                IniFile ini = IniFile.LoadFromFile(args[1]);
                foreach (IniSection section in ini.Sections)
                    PrintSection(section);
                ini.SaveTo(args[2], IniFileRendering.Indent);
                Console.WriteLine("saved to " + args[2]);
                return 0;
            case "get":
                WebClient client = new WebClient();
                // One WebClient fetches the same URL twice, and its Cookies collection is listed
                // after each request, so the two listings can be compared.
                for (int i = 1; i <= 2; i++)
                {
                    string body = client.DownloadString(args[1]);
                    Console.WriteLine("GET " + i + ": " + body);
                    foreach (Cookie cookie in client.Cookies)
                        Console.WriteLine("  cookie " + cookie.Name + "=" + cookie.Value + " domain=" + cookie.Domain + " path=" + cookie.Path);
                }
                return 0;
            case "radios":
                RadioManager radios = RadioManager.Instance;
                if (args.Length > 1)
                {
                    // An unrecognised name gives null. The break below then leaves the switch, so
                    // the usage is printed and 2 is returned without toggling any radio.
                    RadioDevice device = args[1] == "WiFi" ? radios.WiFi : args[1] == "Phone" ? radios.Phone : args[1] == "Bluetooth" ? radios.Bluetooth : null;
                    if (device == null)
                        break;
                    // The device is switched to the opposite of its ActualState. Refresh is called
                    // before the three radios are listed below.
                    radios.ChangeDeviceState(device, !device.ActualState);
                    radios.Refresh();
                }
                foreach (RadioDevice device in new[] { radios.Phone, radios.WiFi, radios.Bluetooth })
                    Console.WriteLine(device);
                return 0;
            case "processes":
                foreach (Process p in Process.GetProcesses().OrderBy(p => p.dProcess.Id))
                    Console.WriteLine(p.dProcess.Id + " " + p.Executable + (p.HasMainWindow ? "  window " + p.MainWindowHandle + " \"" + p.MainWindowTitle + "\"" : ""));
                return 0;
            case "sim":
                Console.WriteLine("number: " + SIM.GetPhoneNumber());
                Console.WriteLine("provider: " + SIM.GetServiceProvider());
                return 0;
            case "device":
                uint length;
                // Only the first length bytes of the returned buffer are printed, where length
                // comes back through the out parameter. BitConverter.ToString shows them as
                // hyphen-separated hex pairs.
                Console.WriteLine("unique id: " + BitConverter.ToString(Information.GetDeviceUniqueID("SmartFrameworkExample", 20, out length), 0, (int)length));
                Console.Write(Information.GetTechDeviceInfo());
                return 0;
        }
        Console.Error.WriteLine("usage: ini FILE OUT | get URL | radios [WiFi|Phone|Bluetooth] | processes | sim | device");
        return 2;
    }

    /// <summary>
    /// Prints the section's FullName in brackets, then each value with its type name, then recurses
    /// into each child section. Nesting therefore shows only through the dotted full names, not
    /// through indentation.
    /// </summary>
    static void PrintSection(IniSection section)
    {
        Console.WriteLine("[" + section.FullName + "]");
        foreach (IniValue value in section.Values)
            Console.WriteLine("  " + value.Name + " (" + value.Type.Name + ") = " + value.Value);
        foreach (IniSection sub in section.Sections)
            PrintSection(sub);
    }
}
