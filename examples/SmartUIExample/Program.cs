/*
 * Builds one SmartUIFramework control or opens one dialog, chosen by the first argument, and
 * reports on the console what the user did. The second argument selects MetroStyle when it is
 * "metro" and SMFStyle otherwise. The third argument is the file browser's starting folder and
 * defaults to the current directory. A name that CreateControl knows is shown filling a
 * ControlForm until the form closes. Any other name is tried as a dialog, whose result Print lists
 * property by property through reflection. A name matching neither prints the usage and returns 2.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SmartUIFramework;
using SmartUIFramework.Imaging;
using SmartUIFramework.ListItems;
using SmartUIFramework.UI;
using SmartUIFramework.UI.Dialogs;
using SmartUIFramework.UI.Style.Presets;

/// <summary>
/// Shows one control or dialog of SmartUIFramework by name and prints what a dialog returned:
///   SmartUIExample.exe NAME [smf|metro] [PATH]
/// controls: list button label header textbox calendar tabs animation
/// dialogs: normal radio checkbox text numeric date time folder file
/// </summary>
static class Program
{
    [STAThread]
    static int Main(string[] args)
    {
        string name = args.Length > 0 ? args[0] : "";
        // Any second argument other than "metro", including none at all, selects SMFStyle.
        AppHelper.Style = args.Length > 1 && args[1] == "metro" ? MetroStyle.UIStyle : SMFStyle.UIStyle;
        string path = args.Length > 2 ? args[2] : Environment.CurrentDirectory;

        // A bare control, with its handle created at once on this STA thread, is given to
        // TimingManager before any framework control is built.
        TimingManager.ControlToInvokeOn = new Control();
        TimingManager.ControlToInvokeOn.CreateControl();
        // CreateControl returns null for a name it does not know, which sends the name on to the
        // dialog switch below.
        Control control = CreateControl(name);
        if (control != null)
        {
            // Application.Run blocks until the form is closed, so the calendar's SelectedDate is
            // read only after the user is done with it.
            Application.Run(new ControlForm(control));
            if (control is SmartCalender)
                Console.WriteLine("selected: " + ((SmartCalender)control).SelectedDate.ToShortDateString());
            return 0;
        }
        switch (name)
        {
            case "normal":
                Print(SmartMessageBox.Show("Normal", "Shall it go on?", "Yes", "No", "Don't ask me again"));
                return 0;
            case "radio":
                Print(SmartMessageBox.ShowRadios("Radio", "Pick a colour", "OK", "Cancel", null, "green",
                    new KeyValuePair<object, string>("red", "Red"), new KeyValuePair<object, string>("green", "Green")));
                return 0;
            case "checkbox":
                Print(SmartMessageBox.ShowCheckBoxes("CheckBox", "Pick toppings", "OK", "Cancel", null,
                    new[] { new KeyValuePair<object, string>("cheese", "Cheese"), new KeyValuePair<object, string>("ham", "Ham") },
                    new[] { true, false }));
                return 0;
            case "text":
                Print(SmartMessageBox.ShowInput("Text", "Your name", "OK", "Cancel", null, "Anna"));
                return 0;
            case "numeric":
                // The double 3.0 binds to a different ShowInput overload than the string "Anna" in
                // the text case.
                Print(SmartMessageBox.ShowInput("Numeric", "How many?", "OK", "Cancel", null, 3.0));
                return 0;
            case "date":
                Print(SmartDatePicker.Show("Date", "OK", "Cancel", new DateTime(2026, 12, 13)));
                return 0;
            case "time":
                Print(SmartTimePicker.Show("Time", "Wake up at", "OK", "Cancel", new DateTime(2026, 12, 13, 7, 30, 0)));
                return 0;
            case "folder":
                // String concatenation turns a null result into an empty string, so a null result
                // prints as "folder: " with nothing after it.
                Console.WriteLine("folder: " + FileBrowserDialog.ShowDialog(path, true));
                return 0;
            case "file":
                // The third argument is a filter with two patterns, separated by a bar.
                Console.WriteLine("file: " + FileBrowserDialog.ShowDialog(path, true, "*.txt|*.png"));
                return 0;
        }
        Console.Error.WriteLine("usage: SmartUIExample.exe NAME [smf|metro] [PATH]");
        return 2;
    }

    /// <summary>
    /// Returns a new control for a known name, or null so that Main goes on to the dialogs.
    /// </summary>
    static Control CreateControl(string name)
    {
        switch (name)
        {
            case "list":
                SmartList list = new SmartList();
                list.AddItem(new SmartListItemHeader { Text = "Header" });
                SmartListItemLabel label = new SmartListItemLabel { Text = "Label", SecondaryText = "secondary text", Clickable = true };
                label.Click += (s, e) => Console.WriteLine("clicked: Label");
                list.AddItem(label);
                list.AddItem(new SmartListItemPictureLabel { Text = "Picture label", SecondaryText = "with a picture", Picture = Blank(Color.SteelBlue) });
                SmartListItemPicture picture = new SmartListItemPicture { Picture = Blank(Color.OrangeRed) };
                picture.Click += (s, e) => Console.WriteLine("clicked: Picture");
                list.AddItem(picture);
                list.AddItem(new SmartListItemText { Text = "A text item that wraps over more than one line of the list." });
                return list;
            case "button":
                // In a panel, so that only the button itself, at its own height, takes taps.
                SmartButton button = new SmartButton { Text = "Press me", Bounds = new Rectangle(40, 40, 400, 56) };
                button.Click += (s, e) => Console.WriteLine("clicked: button");
                Panel buttonHost = new Panel();
                buttonHost.Controls.Add(button);
                return buttonHost;
            case "label":
                return new SmartLabel { Text = "A smart label" };
            case "header":
                return new SmartHeader { Text = "A smart header" };
            case "textbox":
                SmartTextbox textbox = new SmartTextbox();
                textbox.BaseTextbox.TextChanged += (s, e) => Console.WriteLine("text: " + textbox.BaseTextbox.Text);
                return textbox;
            case "calendar":
                return new SmartCalender();
            case "tabs":
                SmartTabControl tabs = new SmartTabControl();
                foreach (Color colour in new[] { Color.Red, Color.Green, Color.Blue })
                {
                    // Each page uses one solid square for all three icons, and takes its colour's
                    // name as Name, which the TabPageChanged handler prints.
                    SmartTabPage page = new SmartTabPage { SmallIcon = Blank(colour), BigIcon = Blank(colour), SelectedSmallIcon = Blank(colour), BackColor = colour, Name = colour.Name };
                    tabs.Pages.Add(page);
                }
                // OldPage is checked for null and then printed as empty; NewPage is used without a
                // check.
                tabs.TabPageChanged += (s, e) => Console.WriteLine("page: " + (e.OldPage == null ? "" : e.OldPage.Name) + " -> " + e.NewPage.Name);
                return tabs;
            case "animation":
                // The strip holds eight 32-pixel frames side by side, 256 by 32 pixels in all.
                Bitmap strip = new Bitmap(32 * 8, 32);
                using (Graphics g = Graphics.FromImage(strip))
                {
                    g.Clear(Color.Black);
                    for (int i = 0; i < 8; i++)
                        g.FillEllipse(Brushes.White, i * 32 + 12 + (int)(10 * Math.Cos(i * Math.PI / 4)), 12 + (int)(10 * Math.Sin(i * Math.PI / 4)), 8, 8);
                }
                // The 32 matches the width of the frames drawn above. A 64-pixel box at 208,288 is
                // centred in the 480 by 640 client area: 208+32 = 240 and 288+32 = 320.
                SmartAnimation animation = new SmartAnimation(new ImageContainer(strip), 32) { EnableAnimation = true, Bounds = new Rectangle(208, 288, 64, 64) };
                Panel host = new Panel();
                host.Controls.Add(animation);
                return host;
        }
        return null;
    }

    /// <summary>
    /// Makes a 48 by 48 bitmap of one solid colour, used for the list pictures and the tab icons.
    /// </summary>
    static ImageContainer Blank(Color colour)
    {
        Bitmap bitmap = new Bitmap(48, 48);
        using (Graphics g = Graphics.FromImage(bitmap))
            g.Clear(colour);
        return new ImageContainer(bitmap);
    }

    static void Print(object result)
    {
        // A null result prints "result: none" instead of being reflected over.
        if (result == null)
        {
            Console.WriteLine("result: none");
            return;
        }
        foreach (var property in result.GetType().GetProperties())
        {
            object value = property.GetValue(result, null);
            // A string is itself IEnumerable of char, so strings are excluded here and printed
            // whole. Other sequences, such as arrays, are joined with commas through Cast.
            if (value is System.Collections.IEnumerable && !(value is string))
                value = string.Join(",", ((System.Collections.IEnumerable)value).Cast());
            Console.WriteLine(property.Name + ": " + value);
        }
    }

    /// <summary>
    /// Wraps a non-generic IEnumerable as IEnumerable&lt;object&gt;, so that the generic
    /// string.Join overload can join its items. As an extension method it must sit in a static
    /// top-level class like this one.
    /// </summary>
    static IEnumerable<object> Cast(this System.Collections.IEnumerable items)
    {
        foreach (object item in items)
            yield return item;
    }

    /// <summary>
    /// A SmartForm that shows one control over its whole client area.
    /// </summary>
    class ControlForm : SmartForm
    {
        public ControlForm(Control control)
        {
            // The title is the control's type name, so the button and animation cases, which
            // return a host Panel, show "Panel".
            Text = control.GetType().Name;
            ClientSize = new Size(480, 640);
            // The control fills the client area and is brought in front of any other child the
            // form has.
            control.Dock = DockStyle.Fill;
            control.Parent = this;
            control.BringToFront();
        }
    }
}
