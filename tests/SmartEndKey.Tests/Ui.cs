using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SmartUIFramework;
using SmartUIFramework.UI.Style.Presets;

/// <summary>
/// One UI thread for all tests that show forms, as a program has: it runs the message loop and
/// is the thread the timing ticks are invoked on. Input comes as a user gives it, through xdotool.
/// </summary>
static class Ui
{
    static readonly Control invoker;

    static Ui()
    {
        var ready = new ManualResetEvent(false);
        Control created = null;
        // The thread must not touch this class's statics while this constructor runs.
        var thread = new Thread(() =>
        {
            created = new Control();
            created.CreateControl();
            TimingManager.ControlToInvokeOn = created;
            AppHelper.Style = SMFStyle.UIStyle;
            ready.Set();
            Application.Run();
        });
        thread.IsBackground = true;
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        ready.WaitOne();
        invoker = created;
    }

    /// <summary>
    /// Makes the UI thread's control the one the timing ticks go to again and starts them (a main
    /// window takes that part while it lives, and stops the ticks when it hides, maybe after the
    /// test has moved on).
    /// </summary>
    public static void ResetTiming()
    {
        TimingManager.ControlToInvokeOn = invoker;
        TimingManager.Initialize();
    }

    public static T Run<T>(Func<T> work)
    {
        return (T)invoker.Invoke(work);
    }

    public static void Run(Action work)
    {
        invoker.Invoke(work);
    }

    /// <summary>
    /// Starts work on the UI thread without waiting for it (a modal dialog, say).
    /// </summary>
    public static IAsyncResult Begin<T>(Func<T> work)
    {
        return invoker.BeginInvoke(work);
    }

    public static T End<T>(IAsyncResult started)
    {
        if (!started.AsyncWaitHandle.WaitOne(30000)) throw new TimeoutException("the dialog did not close");
        return (T)invoker.EndInvoke(started);
    }

    /// <summary>
    /// Waits until the condition, checked on the UI thread, holds.
    /// </summary>
    public static void WaitFor(Func<bool> condition, int milliseconds = 15000)
    {
        var watch = Stopwatch.StartNew();
        while (!Run(condition))
        {
            if (watch.ElapsedMilliseconds > milliseconds) throw new TimeoutException("condition not met");
            Thread.Sleep(50);
        }
    }

    /// <summary>
    /// The open form of the type, once its entrance has finished (its soft keys are enabled).
    /// </summary>
    public static T Dialog<T>() where T : Form
    {
        ResetTiming();
        T form = null;
        WaitFor(() => (form = Application.OpenForms.OfType<T>().LastOrDefault()) != null
            && (form.Menu == null || form.Menu.MenuItems[0].Enabled));
        return form;
    }

    public static void Press(Form form, int softKey)
    {
        Run(() => form.Menu.MenuItems[softKey].PerformClick());
    }

    /// <summary>
    /// A tap of the mouse at the point of the control, as a user gives it.
    /// </summary>
    public static void Tap(Control control, Point point)
    {
        Point screen = Run(() => control.PointToScreen(point));
        Xdotool("mousemove", screen.X, screen.Y, "sleep", 0.1, "mousedown", 1, "sleep", 0.15, "mouseup", 1);
        Thread.Sleep(300);
    }

    /// <summary>
    /// A drag from one point of the control to another, quick enough to count as a swipe.
    /// </summary>
    public static void Drag(Control control, Point from, Point to)
    {
        Point a = Run(() => control.PointToScreen(from)), b = Run(() => control.PointToScreen(to));
        var args = new System.Collections.Generic.List<object> { "mousemove", a.X, a.Y, "sleep", 0.1, "mousedown", 1 };
        for (int i = 1; i <= 5; i++)
            args.AddRange(new object[] { "sleep", 0.02, "mousemove", a.X + (b.X - a.X) * i / 5, a.Y + (b.Y - a.Y) * i / 5 });
        args.AddRange(new object[] { "mouseup", 1 });
        Xdotool(args.ToArray());
        Thread.Sleep(300);
    }

    /// <summary>What the screen shows in the rectangle (screen coordinates).</summary>
    public static Bitmap Screen(Rectangle area)
    {
        var shot = new Bitmap(area.Width, area.Height);
        using (Graphics g = Graphics.FromImage(shot))
            g.CopyFromScreen(area.Location, Point.Empty, area.Size);
        return shot;
    }

    /// <summary>How many pixels of the picture match.</summary>
    public static int Pixels(Bitmap bitmap, Func<Color, bool> match)
    {
        int count = 0;
        for (int x = 0; x < bitmap.Width; x++)
            for (int y = 0; y < bitmap.Height; y++)
                if (match(bitmap.GetPixel(x, y))) count++;
        return count;
    }

    public static void Type(string text)
    {
        Xdotool("type", text);
    }

    static void Xdotool(params object[] args)
    {
        var info = new ProcessStartInfo("xdotool", string.Join(" ", args.Select(a => Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture)))) { UseShellExecute = false };
        using (var p = Process.Start(info))
            p.WaitForExit();
    }
}
