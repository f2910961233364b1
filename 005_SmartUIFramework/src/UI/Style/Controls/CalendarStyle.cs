/*
 * Holds the settings SmartCalender draws with: backgrounds and text styles for current-month,
 * neighbouring-month and selected cells, the header and the two arrows, plus two grid pens and the
 * vibration settings.
 */
using SmartFramework.Phone;
using System.Drawing;

namespace SmartUIFramework.UI.Style.Controls
{
    public class CalendarStyle : ElementStyle
    {
        public BackgroundStyle PrimaryCellBackgroundStyle { get; set; }
        public BackgroundStyle SecondaryCellBackgroundStyle { get; set; }
        public BackgroundStyle PrimarySelectedCellBackgroundStyle { get; set; }
        public TextStyle PrimaryCellTextStyle { get; set; }
        public TextStyle PrimarySelectedCellTextStyle { get; set; }
        public TextStyle SecondaryCellTextStyle { get; set; }
        public TextStyle HeaderTextStyle { get; set; }
        public BackgroundStyle HeaderBackground { get; set; }
        public BackgroundStyle LeftArrowNormal { get; set; }
        public BackgroundStyle RightArrowNormal { get; set; }
        /// <summary>
        /// PrimaryGrid draws the lines under the weekday row and beside the week-number column;
        /// SecondaryGrid draws all the others.
        /// </summary>
        public Pen PrimaryGrid { get; set; }
        public Pen SecondaryGrid { get; set; }
        public HapticFeedback HapticFeedback { get; set; }
        public int HapticFeedbackTime { get; set; }

        public CalendarStyle()
        {
        }

    }
}
