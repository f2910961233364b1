// Stand-in for the .NET Compact Framework's Microsoft.WindowsCE.Forms (soft input panel and input
// modes of a Windows CE device). A desktop has no soft keyboard: the panel takes no room.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.WindowsCE.Forms
{
    public class InputPanel
    {
        bool enabled;

        public event EventHandler EnabledChanged;

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled == value)
                    return;
                enabled = value;
                if (EnabledChanged != null)
                    EnabledChanged(this, EventArgs.Empty);
            }
        }

        public Rectangle Bounds
        {
            get { return Rectangle.Empty; }
        }
    }

    public enum InputMode
    {
        Numeric
    }

    public static class InputModeEditor
    {
        /// <summary>
        /// The mode in which a device's keypad types into the control; a desktop keyboard has one.
        /// </summary>
        public static void SetInputMode(Control control, InputMode mode)
        {
        }
    }
}
