/*
 * Passes old and new pages to change handlers; setting Cancel keeps the old page selected.
 */
using System;

namespace SmartUIFramework.UI
{
    public class SmartTabPageChangedEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
        public SmartTabPage OldPage { get; internal set; }
        public SmartTabPage NewPage { get; internal set; }
    }
}
