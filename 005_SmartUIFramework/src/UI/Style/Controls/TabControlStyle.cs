/*
 * Holds the settable look of a tab control: the sliding bar's height, icon margin, and normal and
 * selected backgrounds, the page overlay style, and haptic feedback with its time.
 */
using SmartUIFramework.UI.Style.Controls;
using SmartUIFramework.UI.Style.Controls.TabStyles;

namespace SmartUIFramework.UI.Style.Controls
{
    public class TabControlStyle
    {
        /// <summary>
        /// The constructor sets nothing, so every property starts as null or zero.
        /// </summary>
        public int SlidingBarHeight { get; set; }
        public Margin SlidingBarIconMargin { get; set; }
        public BackgroundStyle SlidingBarBackground { get; set; }
        public BackgroundStyle SlidingBarSelectionBackground { get; set; }
        public TabPageOverlayStyle TabPageOverlayStyle { get; set; }
        public HapticFeedback HapticFeedback { get; set; }
        public int HapticFeedbackTime { get; set; }

        public TabControlStyle()
        { }
    }
}
