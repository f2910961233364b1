/*
 * Tests SmartUIFramework's dialogs, controls, timing and imaging on a live display. Find walks
 * control trees and reads private members by reflection. The tests open a dialog on the UI thread
 * with Ui.Begin, drive it from the test thread with Ui.Tap, Ui.Press, Ui.Type or Ui.Drag, and
 * collect the result with Ui.End. Many checks capture the screen and count pixels of a colour, so
 * they depend on the window being shown, active and painted first, which is why Show and Shot wait
 * or sleep before capturing. Most control reads and writes go through Ui.Run so that they happen
 * on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SmartUIFramework;
using SmartUIFramework.Imaging;
using SmartUIFramework.Imaging.Native;
using SmartUIFramework.ListItems;
using SmartUIFramework.UI;
using SmartUIFramework.UI.Dialogs;
using SmartUIFramework.UI.Style;
using SmartUIFramework.UI.Style.Presets;
using Xunit;

static class Find
{
    /// <summary>
    /// Yields each child before that child's own descendants, depth first. The walk is lazy, so it
    /// runs on whichever thread enumerates it.
    /// </summary>
    public static IEnumerable<Control> All(Control parent)
    {
        foreach (Control child in parent.Controls)
        {
            yield return child;
            foreach (Control grandChild in All(child))
                yield return grandChild;
        }
    }

    public static T One<T>(Control parent, Func<T, bool> match = null) where T : Control
    {
        // Returns the first control of type T in tree order that passes match, or any control of
        // that type when match is null. First throws if nothing matches.
        return Ui.Run(() => All(parent).OfType<T>().First(c => match == null || match(c)));
    }

    public static T Field<T>(object owner, string name)
    {
        // Only fields declared on the owner's runtime type are found, not private fields of its
        // base classes. A missing field gives null here and then a NullReferenceException.
        return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
    }

    /// <summary>Where the item starts in its list.</summary>
    public static int Position(SmartListItemBase item)
    {
        // The non-public Position is the item's offset from the top of its list. Tests add half
        // the item's Size to it to tap the middle of the item.
        return (int)typeof(SmartListItemBase).GetProperty("Position", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(item, null);
    }

    public static Point Middle(Control control)
    {
        // Integer halves of the control's size in its own coordinates; for example, a 75 by 21
        // control gives (37, 10).
        return Ui.Run(() => new Point(control.Width / 2, control.Height / 2));
    }
}

public class MessageBoxTests
{
    /// <summary>
    /// show runs on the UI thread while answer acts on the open box from the test thread; End then
    /// returns the result once the box has closed.
    /// </summary>
    static MessageBoxResult Answer(Func<MessageBoxResult> show, Action<SmartMessageBox> answer)
    {
        IAsyncResult started = Ui.Begin(show);
        answer(Ui.Dialog<SmartMessageBox>());
        return Ui.End<MessageBoxResult>(started);
    }

    [Fact]
    public void ANormalBoxTellsTheButtonAndDontAskMeAgain()
    {
        var result = Answer(() => SmartMessageBox.Show("Title", "Go on?", "Yes", "No", "Don't ask me again"), box =>
        {
            CheckBox dontAsk = Find.One<CheckBox>(box);
            // Taps 6 pixels in from the left edge at the check box's vertical middle, where its
            // box is drawn, instead of in the middle of its text.
            Ui.Tap(dontAsk, new Point(6, Find.Middle(dontAsk).Y));
            // Soft key 0 is the left button, reported below as DialogBoxButton.Left.
            Ui.Press(box, 0);
        });
        Assert.Equal(DialogBoxButton.Left, result.ClickedButton);
        Assert.True(result.DontAskMeAgain);

        // Called without the don't-ask text, the box has no check box, and DontAskMeAgain stays
        // false.
        result = Answer(() => SmartMessageBox.Show("Title", "Go on?", "Yes"), box => Ui.Press(box, 0));
        Assert.Equal(DialogBoxButton.Left, result.ClickedButton);
        Assert.False(result.DontAskMeAgain);
    }

    [Fact]
    public void ARadioBoxTellsTheCheckedRadio()
    {
        // Green starts checked. Tapping Red and pressing soft key 1, the right button, must report
        // the key of the Red radio.
        var result = Answer(() => SmartMessageBox.ShowRadios("Title", "Colour", "OK", "Cancel", null, "green",
            new KeyValuePair<object, string>("red", "Red"), new KeyValuePair<object, string>("green", "Green")), box =>
        {
            RadioButton red = Find.One<RadioButton>(box, r => r.Text == "Red");
            Ui.Tap(red, new Point(6, Find.Middle(red).Y));
            Ui.Press(box, 1);
        });
        Assert.Equal(DialogBoxButton.Right, result.ClickedButton);
        Assert.Equal("red", result.CheckedRadio);
    }

    [Fact]
    public void ACheckBoxBoxTellsTheTickedBoxes()
    {
        var result = Answer(() => SmartMessageBox.ShowCheckBoxes("Title", "Toppings", "OK", "Cancel", null,
            new[] { new KeyValuePair<object, string>("cheese", "Cheese"), new KeyValuePair<object, string>("ham", "Ham") },
            new[] { true, false }), box =>
        {
            CheckBox ham = Find.One<CheckBox>(box, c => c.Text == "Ham");
            Ui.Tap(ham, new Point(6, Find.Middle(ham).Y));
            Ui.Press(box, 0);
        });
        // Cheese starts ticked and Ham is tapped, so both keys come back. They are sorted because
        // the order of CheckedCheckBoxes is not checked.
        Assert.Equal(new object[] { "cheese", "ham" }, result.CheckedCheckBoxes.OrderBy(o => o));
    }

    [Fact]
    public void ATextBoxTellsWhatWasTyped()
    {
        var result = Answer(() => SmartMessageBox.ShowInput("Title", "Name", "OK", "Cancel", null, "Anna"), box =>
        {
            TextBox input = Find.One<TextBox>(box);
            Ui.Tap(input, Find.Middle(input));
            // SelectAll makes the typed text replace the initial value instead of being added to
            // it.
            Ui.Run(() => input.SelectAll());
            Ui.Type("Bob");
            // Typing arrives through the event queue, so the test waits until the box holds it
            // before pressing OK.
            Ui.WaitFor(() => input.Text == "Bob");
            Ui.Press(box, 0);
        });
        Assert.Equal("Bob", result.TextInputResult);
    }

    [Fact]
    public void ANumericBoxRefusesTextThatIsNoNumber()
    {
        // A numeric initial value makes the box accept only numbers.
        var result = Answer(() => SmartMessageBox.ShowInput("Title", "How many?", "OK", "Cancel", null, 3.0), box =>
        {
            TextBox input = Find.One<TextBox>(box);
            // Text that is not a number leaves the box open after OK; after 800 ms it must still
            // be among the open forms. Then "4" is accepted.
            Ui.Run(() => input.Text = "many");
            Ui.Press(box, 0);
            System.Threading.Thread.Sleep(800);
            Assert.True(Ui.Run(() => Application.OpenForms.OfType<SmartMessageBox>().Contains(box)));
            Ui.Run(() => input.Text = "4");
            Ui.Press(box, 0);
        });
        Assert.Equal(4.0, result.NumericInputResult);
    }
}

public class PickerTests
{
    [Fact]
    public void TheDatePickerFollowsTheCalendarIntoTheNextMonth()
    {
        // The picker starts on the last day of a December. One tap on the right arrow must move it
        // to the same day of January in the following year.
        IAsyncResult started = Ui.Begin(() => SmartDatePicker.Show("Date", "OK", "Cancel", new DateTime(2026, 12, 31)));
        SmartDatePicker picker = Ui.Dialog<SmartDatePicker>();
        SmartCalender calendar = Find.One<SmartCalender>(picker);
        // The arrow's area is a private field of the calendar, and the tap lands in its middle.
        Rectangle next = Ui.Run(() => Find.Field<Rectangle>(calendar, "rightArrowRect"));
        Ui.Tap(calendar, new Point(next.X + next.Width / 2, next.Y + next.Height / 2));
        // Waits for the calendar to reach January before pressing OK.
        Ui.WaitFor(() => calendar.SelectedDate.Month == 1);
        Ui.Press(picker, 0);
        var result = Ui.End<SmartDateTimePickerResult>(started);
        Assert.Equal(DialogBoxButton.Left, result.PressedButton);
        Assert.Equal(new DateTime(2027, 1, 31), result.Date);
    }

    [Fact]
    public void TheDatePickerMarksTheDayItIsGivenInTheShownMonth()
    {
        // The given day is a week from today in the same month: before the 15th seven days are
        // added (at most the 21st), otherwise seven are taken away (at least the 8th). For
        // example, on the 20th the given day is the 13th.
        DateTime today = DateTime.Today, given = today.AddDays(today.Day < 15 ? 7 : -7);
        IAsyncResult started = Ui.Begin(() => SmartDatePicker.Show("Date", "OK", "Cancel", given));
        SmartCalender calendar = Find.One<SmartCalender>(Ui.Dialog<SmartDatePicker>());
        // Counts clearly green pixels inside the day's cell as it appears on the screen.
        Func<DateTime, int> green = day => Ui.Pixels(Ui.Screen(Ui.Run(() => calendar.RectangleToScreen(Cell(calendar, day)))),
            c => c.G > 200 && c.R < 180 && c.B < 180);
        // The given day's cell is marked green, and today's cell has no green at all.
        Assert.True(green(given) > 50);
        Assert.Equal(0, green(today));
        // Soft key 1 cancels, and End is still called so the dialog's call finishes before the
        // test ends.
        Ui.Press(Ui.Dialog<SmartDatePicker>(), 1);
        Ui.End<SmartDateTimePickerResult>(started);
    }

    /// <summary>Where the calendar draws the day's cell, a little inside its grid lines.</summary>
    static Rectangle Cell(SmartCalender calendar, DateTime day)
    {
        // cells is a list of rows, each a list of cells. The grid is laid out as 8 columns and 7
        // rows below the header, and the loops skip row 0 and column 0.
        var rows = Find.Field<System.Collections.IList>(calendar, "cells");
        int header = Find.Field<SmartUIFramework.UI.Style.Controls.CalendarStyle>(calendar, "style").HeaderBackground.PreferedHeight;
        // For example, a calendar 300 pixels wide gives columns 37.5 wide, so column 2 starts at
        // 75 and its cell rectangle at 78.
        float width = calendar.Width / 8f, height = (calendar.Height - header) / 7f;
        for (int y = 1; y < rows.Count; y++)
            for (int x = 1; x < 8; x++)
            {
                object cell = ((System.Collections.IList)rows[y])[x];
                if ((DateTime)cell.GetType().GetProperty("Date").GetValue(cell, null) == day)
                    return new Rectangle((int)(x * width) + 3, (int)(y * height) + header + 3, (int)width - 6, (int)height - 6);
            }
        // Reached when no shown cell carries that date, for example a day outside the displayed
        // grid.
        throw new ArgumentException("no cell for " + day);
    }

    [Fact]
    public void TheTimePickerGivesBackTheTimeItShows()
    {
        IAsyncResult started = Ui.Begin(() => SmartTimePicker.Show("Time", "Wake up", "OK", "Cancel", new DateTime(2026, 12, 13, 7, 30, 0)));
        SmartTimePicker picker = Ui.Dialog<SmartTimePicker>();
        // The hour and minute lists roll to the time first.
        foreach (string list in new[] { "listHours", "listMinutes" })
            Ui.WaitFor(() => !Find.Field<bool>(Find.Field<SmartList>(picker, list), "animate"));
        Label readout = Ui.Run(() => Find.Field<Label>(picker, "lblCurrentTime"));
        string shown = Ui.Run(() => readout.Text);
        Bitmap shot = Ui.Screen(Ui.Run(() => readout.RectangleToScreen(readout.ClientRectangle)));
        // The readout must differ from its corner colour in at least 30 pixels and at most a
        // quarter of its area. This shows that text was drawn, but the label was not filled solid.
        Assert.InRange(Ui.Pixels(shot, c => c != shot.GetPixel(0, 0)), 30, shot.Width * shot.Height / 4);
        Ui.Press(picker, 0);
        var result = Ui.End<SmartDateTimePickerResult>(started);
        // The returned time equals the readout shown, to the minute, and the date part stays the
        // one that was passed in.
        Assert.Equal(shown, result.Date.ToString("HH:mm"));
        Assert.Equal(new DateTime(2026, 12, 13), result.Date.Date);
    }

    [Fact]
    public void TheFileBrowserGivesTheFolderOrTheFileTapped()
    {
        // A fresh folder holding a subfolder, a .txt file and a .doc file.
        string dir = Programs.TempDir();
        Directory.CreateDirectory(Path.Combine(dir, "inner"));
        File.WriteAllText(Path.Combine(dir, "notes.txt"), "");
        File.WriteAllText(Path.Combine(dir, "skip.doc"), "");

        // With no filter only the subfolder is listed. With a filter naming txt and png the .txt
        // file is listed and the .doc file is not. Either way the tapped entry's full path is
        // returned.
        Assert.Equal(Path.Combine(dir, "inner"), Browse(() => FileBrowserDialog.ShowDialog(dir, false), "inner", new[] { "inner" }));
        Assert.Equal(Path.Combine(dir, "notes.txt"), Browse(() => FileBrowserDialog.ShowDialog(dir, false, "*.txt|*.png"), "notes.txt", new[] { "inner", "notes.txt" }));
        Directory.Delete(dir, true);
    }

    [Fact]
    public void TheFileBrowserGoesUpToTheRootAndCancels()
    {
        IAsyncResult started = Ui.Begin(() => FileBrowserDialog.ShowDialog("/tmp", false));
        FileBrowserDialog dialog = Ui.Dialog<FileBrowserDialog>();
        SmartList list = Find.One<SmartList>(dialog);
        Func<List<SmartListItemBase>> items = () => Ui.Run(() => Find.Field<List<SmartListItemBase>>(list, "Items").ToList());
        // The "..." label leads up one level. It is a plain label, unlike the folder and file
        // entries.
        SmartListItemBase up = items().OfType<SmartListItemLabel>().First(i => i.Text == "...");
        Ui.Tap(list, Ui.Run(() => new Point(40, Find.Position(up) + up.Size / 2)));
        // Tapping "..." from /tmp reaches the root, whose header text is "/".
        Ui.WaitFor(() => Find.One<SmartHeader>(dialog).Text == "/");
        // The root has no "..." entry, and tmp is listed as an ordinary entry.
        Assert.DoesNotContain(items(), i => i is SmartListItemLabel && ((SmartListItemLabel)i).Text == "...");
        Assert.Contains(items(), i => i is SmartListItemLabel && ((SmartListItemLabel)i).Text == "tmp");
        Ui.Press(dialog, 1);
        // Cancelling returns an empty string rather than a path.
        Assert.Equal("", Ui.End<string>(started));
    }

    static string Browse(Func<string> show, string tap, string[] listed)
    {
        IAsyncResult started = Ui.Begin(show);
        FileBrowserDialog dialog = Ui.Dialog<FileBrowserDialog>();
        SmartList list = Find.One<SmartList>(dialog);
        List<SmartListItemBase> items = Ui.Run(() => Find.Field<List<SmartListItemBase>>(list, "Items"));
        // Only picture labels are compared, which leaves out the "..." label; the expected order
        // is folders first, then files.
        Assert.Equal(listed, Ui.Run(() => items.OfType<SmartListItemPictureLabel>().Select(i => i.Text).ToArray()));
        SmartListItemBase item = Ui.Run(() => items.OfType<SmartListItemPictureLabel>().First(i => i.Text == tap));
        // Taps 40 pixels in from the left, at the item's vertical middle in list coordinates, then
        // presses soft key 0.
        Ui.Tap(list, Ui.Run(() => new Point(40, Find.Position(item) + item.Size / 2)));
        Ui.Press(dialog, 0);
        return Ui.End<string>(started);
    }
}

public class ControlTests
{
    static T Show<T>(Func<T> create, Size size) where T : Control
    {
        Form form = null;
        // Resets the shared timing so timers left from earlier tests do not affect the new form's
        // animation.
        Ui.ResetTiming();
        T shown = Ui.Run(() =>
        {
            // The form sits at the screen origin with the given client size, and the control fills
            // it.
            form = new Form { ClientSize = size, StartPosition = FormStartPosition.Manual, Location = new Point(0, 0) };
            T control = create();
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            form.Show();
            return control;
        });
        // Activate is repeated on each poll until the form really is the active one, because
        // screen captures depend on it being on top.
        Ui.WaitFor(() => { form.Activate(); return Form.ActiveForm == form; });
        // Gives the form time to finish its entrance and first paint before the test reads
        // anything.
        System.Threading.Thread.Sleep(500);
        return shown;
    }

    static void Close(Control control)
    {
        // Closes the form that hosts the control, not only the control.
        Ui.Run(() => control.FindForm().Close());
    }

    [Fact]
    public void AListAddsRemovesAndSnapsItsItems()
    {
        var labels = new List<SmartListItemLabel>();
        var clicked = new List<string>();
        SmartList list = Show(() =>
        {
            // SnapItems makes a swipe always come to rest with an item's start at the top.
            var l = new SmartList { SnapItems = true };
            for (int i = 0; i < 40; i++)
            {
                var label = new SmartListItemLabel { Text = "item " + i, SecondaryText = "", Clickable = true };
                label.Click += (s, e) => clicked.Add(((SmartListItemLabel)s).Text);
                labels.Add(label);
                l.AddItem(label);
            }
            return l;
        }, new Size(300, 400));
        // All labels share one style and so one height. With item 1 removed, the old item 2 moves
        // up to offset size and index 1.
        int size = labels[0].Size;
        Ui.Run(() => list.RemoveItem(labels[1]));
        Assert.Equal(39, Ui.Run(() => list.ItemCount));
        Assert.Equal(size, Ui.Run(() => Find.Position(labels[2])));
        Assert.Equal(1, Ui.Run(() => list.GetIndexOf(labels[2])));

        // Taps the middle of the second slot, which now holds item 2.
        Ui.Tap(list, new Point(50, size + size / 2));
        Assert.Equal(new[] { "item 2" }, clicked);

        // A swipe that stops anywhere leaves the list snapped onto the start of an item.
        Ui.Drag(list, new Point(50, 350), new Point(50, 350 - size * 3 / 2 - 3));
        // The drag just before this moves up by one and a half items plus 3 pixels, so it stops
        // between items; for example, with size 50 that is 78 pixels. After the animation, waited
        // on for up to 5 seconds, the list must rest on an item boundary.
        Ui.WaitFor(() => !Find.Field<bool>(list, "animate"), 5000);
        float position = Ui.Run(() => Find.Field<float>(list, "currentPosition"));
        Assert.True(position < 0);
        // The list has moved up, so its position is negative. A multiple of the item height has
        // remainder 0 even when negative.
        Assert.Equal(0, (int)position % size);

        // Presses released within the same tick of the clock, with no movement between.
        MethodInfo down = typeof(SmartList).GetMethod("imageHolder_MouseDown", BindingFlags.NonPublic | BindingFlags.Instance);
        // The private handlers are called directly, 20 times as down then up at one point, inside
        // a single UI call, so no time passes between press and release. The test only requires
        // that none of these calls throws.
        MethodInfo up = typeof(SmartList).GetMethod("imageHolder_MouseUp", BindingFlags.NonPublic | BindingFlags.Instance);
        var press = new MouseEventArgs(MouseButtons.Left, 1, 50, 10, 0);
        Ui.Run(() => { for (int i = 0; i < 20; i++) { down.Invoke(list, new object[] { list, press }); up.Invoke(list, new object[] { list, press }); } });
        Close(list);
    }

    /// <summary>A tab page whose icons are all of the one colour.</summary>
    static SmartTabPage Page(Color colour)
    {
        // A 20 by 20 bitmap of one colour serves as all three icons of the page.
        var bitmap = new Bitmap(20, 20);
        using (Graphics g = Graphics.FromImage(bitmap)) g.Clear(colour);
        return new SmartTabPage { SmallIcon = new ImageContainer(bitmap), BigIcon = new ImageContainer(bitmap), SelectedSmallIcon = new ImageContainer(bitmap) };
    }

    [Fact]
    public void ATabControlChangesPagesUnlessTheChangeIsCancelled()
    {
        var pages = new List<SmartTabPage>();
        bool cancel = false;
        SmartTabControl tabs = Show(() =>
        {
            var t = new SmartTabControl();
            foreach (Color colour in new[] { Color.Red, Color.Green })
            {
                var page = Page(colour);
                pages.Add(page);
                t.Pages.Add(page);
            }
            // The handler reads cancel at the time of each change, so setting the flag later
            // affects later changes only.
            t.TabPageChanged += (s, e) => e.Cancel = cancel;
            return t;
        }, new Size(300, 300));
        Ui.Run(() => tabs.SelectedTabPage = pages[1]);
        Assert.Same(pages[1], Ui.Run(() => tabs.SelectedTabPage));
        Assert.Equal(1, Ui.Run(() => tabs.SelectedTabPageIndex));
        cancel = true;
        // The cancelled change leaves page 1 selected, visible and still parented to the control.
        Ui.Run(() => tabs.SelectedTabPage = pages[0]);
        Assert.Same(pages[1], Ui.Run(() => tabs.SelectedTabPage));
        Assert.True(Ui.Run(() => pages[1].Visible && pages[1].Parent == tabs));
        Close(tabs);
    }

    [Fact]
    public void ATabStripThatFitsAgainShowsItsFirstIcon()
    {
        var pages = new List<SmartTabPage>();
        SmartTabControl tabs = Show(() => new SmartTabControl(), new Size(400, 300));
        Ui.Run(() =>
        {
            // Undocking lets the size set here stick. At 200 pixels the eight icons do not fit, so
            // selecting the last page scrolls the strip.
            tabs.Dock = DockStyle.None;
            tabs.Size = new Size(200, 300);
            for (int i = 0; i < 8; i++)
            {
                var page = Page(i == 0 ? Color.Red : Color.Blue);
                pages.Add(page);
                tabs.Pages.Add(page);
            }
            // The strip is wider than the control: choosing the last page scrolls it.
            tabs.SelectedTabPage = pages[7];
            // Widened back to 400 pixels, the strip fits again and must scroll back to show the
            // red first icon in the top-left corner.
            tabs.Size = new Size(400, 300);
        });
        Bitmap shot = Shot(tabs, new Rectangle(0, 0, 40, 40));
        // More than 200 of the 1600 pixels in the 40 by 40 corner must be clearly red.
        Assert.True(Ui.Pixels(shot, c => c.R > 200 && c.G < 80 && c.B < 80) > 200);
        Close(tabs);
    }

    /// <summary>What the screen shows of the control, once it has painted.</summary>
    static Bitmap Shot(Control control, Rectangle area)
    {
        // Waits half a second for the control to paint before the screen is captured.
        System.Threading.Thread.Sleep(500);
        return Ui.Screen(Ui.Run(() => control.RectangleToScreen(area)));
    }

    /// <summary>The width of what differs from the picture's corner.</summary>
    static int InkWidth(Bitmap shot)
    {
        // Takes the top-left pixel as the background, keeps every column that holds another
        // colour, and measures from the first such column to the last. For example, ink in columns
        // 10 to 49 gives 40.
        Color background = shot.GetPixel(0, 0);
        var columns = Enumerable.Range(0, shot.Width).Where(x => Enumerable.Range(0, shot.Height).Any(y => shot.GetPixel(x, y) != background)).ToList();
        return columns.Count == 0 ? 0 : columns.Last() - columns.First() + 1;
    }

    [Fact]
    public void ALabelShowsItsTextOnceOnEachPresetsBackground()
    {
        // The width of the long text serves as the yardstick for the short one.
        SmartLabel label = Show(() => new SmartLabel { Text = "Hello there, a longer text" }, new Size(300, 40));
        Rectangle area = Ui.Run(() => label.ClientRectangle);
        int longText = InkWidth(Shot(label, area));
        Ui.Run(() => label.Text = "Hi");
        Bitmap shot = Shot(label, area);
        // The default preset draws a near-white background, and "Hi" must be at least 5 pixels
        // wide but no more than a third of the long text's width.
        Assert.True(shot.GetPixel(0, 0).R > 240 && shot.GetPixel(0, 0).B > 240);
        Assert.InRange(InkWidth(shot), 5, longText / 3);

        // After the Metro label style is applied, the background is dark and between 5 and 400
        // red-heavy pixels are drawn, one text's worth rather than none or a doubled one.
        Ui.Run(() => label.ChangeStyle(MetroStyle.GetLabelStyle()));
        shot = Shot(label, area);
        Assert.True(shot.GetPixel(0, 0).R < 20 && shot.GetPixel(0, 0).B < 20);
        Assert.InRange(Ui.Pixels(shot, c => c.R > 200), 5, 400);
        Close(label);
    }

    [Fact]
    public void TheMetroPresetDrawsListItemsWithinTheirPlaceAndTheCalendar()
    {
        SmartListItemPicture picture = null;
        SmartListItemText text = null;
        try
        {
            SmartList list = Show(() =>
            {
                // The style is set inside create so the list and its items are built with it; the
                // finally block restores the default preset for other tests.
                AppHelper.Style = MetroStyle.UIStyle;
                var l = new SmartList();
                var bitmap = new Bitmap(48, 48);
                using (Graphics g = Graphics.FromImage(bitmap)) g.Clear(Color.Red);
                picture = new SmartListItemPicture { Picture = new ImageContainer(bitmap) };
                text = new SmartListItemText { Text = "Some text" };
                l.AddItem(picture);
                l.AddItem(text);
                return l;
            }, new Size(300, 400));
            // A tap draws the picture again, pressed and then released.
            Ui.Tap(list, new Point(150, 24));
            // The tap just before this lands in the middle of the 48-pixel red picture. This
            // capture covers only the text item's band below it.
            Bitmap shot = Shot(list, Ui.Run(() => new Rectangle(0, Find.Position(text), 300, text.Size)));
            // No red may spill into the text item's band after the picture is redrawn pressed and
            // then released, while its text shows as a limited number of light pixels.
            Assert.Equal(0, Ui.Pixels(shot, c => c.R > 200 && c.G < 80));
            Assert.InRange(Ui.Pixels(shot, c => c.R > 200 && c.G > 200), 5, shot.Width * shot.Height / 4);
            Close(list);

            SmartCalender calendar = Show(() => new SmartCalender(), new Size(300, 300));
            shot = Shot(calendar, Ui.Run(() => calendar.ClientRectangle));
            // The Metro calendar must draw between 50 light pixels and a quarter of its area.
            Assert.InRange(Ui.Pixels(shot, c => c.R > 200 && c.G > 200 && c.B > 200), 50, shot.Width * shot.Height / 4);
            Close(calendar);
        }
        finally
        {
            AppHelper.Style = SMFStyle.UIStyle;
        }
    }

    [Fact]
    public void AnAnimationStepsThroughItsFrames()
    {
        // A strip of two 32-pixel frames, red then blue, so the middle pixel of the double buffer
        // shows which frame is current.
        var strip = new Bitmap(64, 8);
        using (Graphics g = Graphics.FromImage(strip))
        {
            g.FillRectangle(Brushes.Red, 0, 0, 32, 8);
            g.FillRectangle(Brushes.Blue, 32, 0, 32, 8);
        }
        SmartAnimation animation = Show(() => new SmartAnimation(new ImageContainer(strip), 32) { EnableAnimation = true, FPS = 20 }, new Size(32, 8));
        var seen = new List<Color>();
        Ui.WaitFor(() =>
        {
            // Samples the double buffer on each poll until both a red-leaning and a blue-leaning
            // frame have been seen, for up to 5 seconds.
            seen.Add(ImagingHelper.Instance.GetDoubleBuffer(animation).GetPixel(16, 4));
            return seen.Any(c => c.R > c.B) && seen.Any(c => c.B > c.R);
        }, 5000);
        // Once its form has closed, the animation takes no more ticks.
        Close(animation);
        // After its form closes, the control is disposed, and ten reads 60 ms apart must all show
        // the same frame.
        Assert.True(Ui.Run(() => animation.IsDisposed));
        var frames = new HashSet<int>();
        for (int i = 0; i < 10; i++, System.Threading.Thread.Sleep(60))
            frames.Add(Ui.Run(() => animation.CurrentFrame));
        Assert.Single(frames);
    }

    [Fact]
    public void StoppingTheTimingInATickNeitherWaitsNorLeavesASecondTimer()
    {
        // Starts from freshly reset timing, so the handler below runs on a timer this test
        // created.
        Ui.ResetTiming();
        long took = -1;
        EventHandler<TimingEventArgs> restart = null;
        // From inside a tick, the handler unsubscribes itself, stops the timing, times how long
        // Stop takes, and starts it again. Stop must return within 300 ms instead of waiting on
        // the tick that is calling it.
        restart = (s, e) =>
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            TimingManager.Tick -= restart;
            TimingManager.Stop();
            took = watch.ElapsedMilliseconds;
            TimingManager.Initialize();
        };
        TimingManager.Tick += restart;
        // took stays -1 until the handler has run once; the wait lasts up to 5 seconds.
        Ui.WaitFor(() => took >= 0, 5000);
        Assert.InRange(took, 0, 300);
        int ticks = 0;
        EventHandler<TimingEventArgs> count = (s, e) => ticks++;
        // Counts ticks for about a second to show that the restart left only one timer running.
        TimingManager.Tick += count;
        System.Threading.Thread.Sleep(1000);
        // The upper bound allows one timer's rate plus 5. For example, with MinFrameTicks at 35,
        // 1000 / 35 is 28 in integer division, so the limit is 33.
        TimingManager.Tick -= count;
        // One timer ticks at most every 35 ms.
        Assert.InRange(ticks, 1, 1000 / TimingManager.MinFrameTicks + 5);
    }

    class EntranceForm : SmartForm
    {
        /// <summary>
        /// The red panel's final place is (20, 60). The form's entrance moves it there.
        /// </summary>
        public readonly Panel Red = new Panel { BackColor = Color.Red, Location = new Point(20, 60), Size = new Size(80, 40) };
        public EntranceForm() { Controls.Add(Red); }
    }

    [Fact]
    public void AFormsEntranceSlidesItsControlsToTheirPlace()
    {
        Ui.ResetTiming();
        EntranceForm form = Ui.Run(() => { var f = new EntranceForm(); f.Show(); return f; });
        // Waits up to 5 seconds, activating the form on each poll, until the panel has reached its
        // final Left.
        Ui.WaitFor(() => { form.Activate(); return form.Red.Left == 20; }, 5000);
        Bitmap shot = Shot(form, new Rectangle(20, 60, 80, 40));
        // More than three quarters of the panel's final area must show red on the screen.
        Assert.True(Ui.Pixels(shot, c => c.R > 200 && c.G < 80 && c.B < 80) > shot.Width * shot.Height * 3 / 4);
        Ui.Run(() => ((Form)form).Close());
    }
}

public class ImagingTests
{
    [Fact]
    public void ImagesAreScaledFromTheirDesignDpi()
    {
        // The test display reports 96 DPI, which the scaling checks below depend on.
        Assert.Equal(96f, ImagingHelper.Instance.DPI);
        // An image designed at 192 DPI is shown at 96 DPI at half size, 48 times 96 / 192 = 24
        // pixels, while an image designed at 96 DPI keeps its 48 pixels.
        ImageContainer image = ResourceManager.Instance.LoadImage(typeof(SMFStyle).Assembly, "SmartUIFramework.Resources.checkBox.png", true, 192f);
        Assert.Equal(new Size(24, 24), new Size(image.Width, image.Height));
        image = ResourceManager.Instance.LoadImage(typeof(SMFStyle).Assembly, "SmartUIFramework.Resources.checkBox.png", true, 96f);
        Assert.Equal(48, image.Width);
        // A resource name that is not in the assembly throws ArgumentException.
        Assert.Throws<ArgumentException>(() => ResourceManager.Instance.LoadImage(typeof(SMFStyle).Assembly, "SmartUIFramework.Resources.none.png", true, 96f));
        // Pen widths are scaled the same way: width 3 at 192 DPI becomes 1.5.
        Assert.Equal(1.5f, ResourceManager.Instance.CreatePen(Color.Red, 3, System.Drawing.Drawing2D.DashStyle.Solid, 192f).Width);
    }

    [Fact]
    public void BothStylePresetsBuild()
    {
        // Builds both presets and checks a few nested values, so a preset that fails to build or
        // leaves a style unset fails here.
        foreach (UIStyle style in new[] { SMFStyle.UIStyle, MetroStyle.UIStyle })
        {
            Assert.NotNull(style.ListItemLabelStyle.PrimaryTextStyle);
            Assert.True(style.ListItemPictureLabelStyle.PictureMargin.Left > 0);
            Assert.True(style.ListItemLabelStyle.BackgroundStyle.PreferedHeight > 0);
        }
    }

    [Fact]
    public void TilingRepeatsThePartOfTheImageItIsGiven()
    {
        // The left half of the skin is red and the right half blue. Only the blue half is tiled.
        var skin = new Bitmap(20, 10);
        using (Graphics g = Graphics.FromImage(skin))
        {
            g.Clear(Color.Red);
            g.FillRectangle(Brushes.Blue, 10, 0, 10, 10);
        }
        var target = new Bitmap(35, 25);
        // 35 by 25 is not a whole number of 10-pixel tiles, so the partial tiles at the right and
        // bottom edges must also be blue, making all 875 pixels blue.
        using (Graphics g = Graphics.FromImage(target))
            ImagingHelper.Instance.DrawImageTiled(g, new ImageContainer(skin), new Rectangle(0, 0, 35, 25), new Rectangle(10, 0, 10, 10));
        Assert.Equal(35 * 25, Ui.Pixels(target, c => c.ToArgb() == Color.Blue.ToArgb()));
    }

    [Fact]
    public void TextIsAlignedInItsRectangle()
    {
        // The same text is drawn at three alignments in a 300 by 100 box and the ink's bounding
        // box is measured each time.
        Font font = ResourceManager.Instance.CreateFont(FontFamily.GenericSansSerif, 10, FontStyle.Bold);
        Rectangle left = Ink(font, Alignment.TopLeft), centre = Ink(font, Alignment.MiddleCenter), right = Ink(font, Alignment.BottomRight);
        Assert.True(left.Left < 10 && left.Top < 10);
        // The centred text's middle must fall within 10 pixels of the box centre at (150, 50). The
        // top-left and bottom-right texts must lie within 10 pixels of their corners.
        Assert.InRange(centre.Left + centre.Width / 2, 140, 160);
        Assert.InRange(centre.Top + centre.Height / 2, 40, 60);
        Assert.True(right.Right > 290 && right.Bottom > 90);
        // Alignment only moves the text, so the ink's size is the same in every case.
        Assert.Equal(left.Size, centre.Size);
    }

    [Fact]
    public void MeasuringOnManyGraphicsKeepsMeasuring()
    {
        Font font = ResourceManager.Instance.CreateFont(FontFamily.GenericSansSerif, 10, FontStyle.Regular);
        // The first height is measured on the shared measuring graphics and serves as the
        // reference.
        float first = StringHelper.MeasureString(ImagingHelper.Instance.MeasureGraphics, font, "Text", 300).Height;
        Assert.True(first > 5);
        // Kept alive, so that each is a device context of its own; a graphics outliving its bitmap draws on freed memory.
        var bitmaps = Enumerable.Range(0, 100).Select(i => new Bitmap(10, 10)).ToList();
        var graphics = bitmaps.Select(Graphics.FromImage).ToList();
        // Each of the 100 graphics must measure the same height as the shared one.
        Assert.All(graphics, g => Assert.Equal(first, StringHelper.MeasureString(g, font, "Text", 300).Height));
        GC.KeepAlive(bitmaps);
        // After a collection and its finalizers, the shared measuring graphics must still give the
        // same height.
        GC.Collect();
        GC.WaitForPendingFinalizers();
        Assert.Equal(first, StringHelper.MeasureString(ImagingHelper.Instance.MeasureGraphics, font, "Text", 300).Height);
    }

    /// <summary>
    /// Returns the bounding box of pixels with alpha above 100. A new bitmap starts fully
    /// transparent, so only drawn text counts. If nothing was drawn, the box has a negative size.
    /// </summary>
    static Rectangle Ink(Font font, Alignment alignment)
    {
        using (var bitmap = new Bitmap(300, 100))
        {
            using (Graphics g = Graphics.FromImage(bitmap))
                ImagingHelper.Instance.DrawString(g, font, "Text", new Rectangle(0, 0, 300, 100), Margin.Empty, Brushes.Black, alignment);
            int minX = 300, minY = 100, maxX = 0, maxY = 0;
            for (int x = 0; x < 300; x++)
                for (int y = 0; y < 100; y++)
                    if (bitmap.GetPixel(x, y).A > 100)
                    {
                        minX = Math.Min(minX, x); maxX = Math.Max(maxX, x);
                        minY = Math.Min(minY, y); maxY = Math.Max(maxY, y);
                    }
            return Rectangle.FromLTRB(minX, minY, maxX + 1, maxY + 1);
        }
    }

    [Fact]
    public void ADoubleBufferFollowsItsControl()
    {
        var control = new Control { Size = new Size(40, 30) };
        // The control is never shown. RecreateDoubleBuffer returns a graphics that draws into its
        // buffer, and PaintDoubleBuffer copies that buffer onto another graphics.
        Graphics g = ImagingHelper.Instance.RecreateDoubleBuffer(control);
        g.Clear(Color.Red);
        var target = new Bitmap(40, 30);
        using (Graphics t = Graphics.FromImage(target))
            ImagingHelper.Instance.PaintDoubleBuffer(control, t);
        // Red in the bottom-right pixel shows that the buffer covers the whole 40 by 30 control.
        Assert.Equal(Color.Red.ToArgb(), target.GetPixel(39, 29).ToArgb());
        control.Size = new Size(80, 60);
        // After a resize, recreating the buffer gives it the new size. Releasing it leaves no
        // buffer for the control.
        ImagingHelper.Instance.RecreateDoubleBuffer(control);
        Assert.Equal(new Size(80, 60), ImagingHelper.Instance.GetDoubleBuffer(control).Size);
        ImagingHelper.Instance.ReleaseDoubleBuffer(control);
        Assert.False(ImagingHelper.Instance.DoubleBufferExists(control));
    }
}
