/*
 * A month calendar that renders into an off-screen buffer and shows it through a PictureBox docked
 * over the whole control; the PictureBox also receives the taps. Below a header with the month
 * title and two arrow images is a grid of 7 rows by 8 columns: a weekday row, then six weeks, each
 * starting with its week number. Setting SelectedDate rebuilds the grid through UpdateView only
 * when the month or year changes, marks the matching cell and calls Redraw. Redraw paints the
 * header, arrows, cells and grid lines, then hands the buffer to the PictureBox. Arrow rectangles
 * are stored while drawing and reused by the tap handlers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SmartFramework.Phone;
using SmartUIFramework.Animations;
using SmartUIFramework.Imaging;
using SmartUIFramework.UI.Style.Controls;
using SmartUIFramework.UI.Style;
using System.Globalization;

namespace SmartUIFramework.UI
{
    public class SmartCalender : SmartControl       
    {
        PictureBox imageHolder = new PictureBox();
        DateTime selectedDate = DateTime.Today;
        bool leftArrowPressed;
        bool rightArrowPressed;
        Rectangle leftArrowRect;
        Rectangle rightArrowRect;
        CalendarStyle style;
        List<List<CalenderCell>> cells;
        CalenderCell selectedCell;
        /// <summary>
        /// Starts as default(DateTime), so the first UpdateView sees a different month and builds
        /// the grid.
        /// </summary>
        DateTime oldSelectedDate;

        public SmartCalender()
        {
            this.style = AppHelper.Style.CalendatStyle;
            this.imageHolder = new PictureBox();
            imageHolder.Dock = DockStyle.Fill;
            imageHolder.Parent = this;
            // The docked PictureBox covers the control and receives the mouse events, so
            // coordinates in these handlers are relative to it.
            imageHolder.MouseDown += new MouseEventHandler(imageHolder_MouseDown);
            imageHolder.MouseUp += new MouseEventHandler(imageHolder_MouseUp);
            // UpdateView runs first so that the cells exist when Recreate draws them.
            UpdateView();
            Recreate();
        }

        void imageHolder_MouseUp(object sender, MouseEventArgs e)
        {
            // Acts only after a press on an arrow. The month changes only when the release lands
            // inside the same arrow; otherwise the flags are cleared and the arrows are just
            // redrawn.
            if (leftArrowPressed || rightArrowPressed)
            {
                bool leftPressed = leftArrowPressed;
                leftArrowPressed = rightArrowPressed = false;
                int month, year, day;
                if (leftPressed && leftArrowRect.Contains(e.X, e.Y))
                {
                    // Stepping back clamps the day to the target month: 31 March becomes 28 or 29
                    // February, and January wraps to December of the previous year.
                    month = selectedDate.Month - 1;
                    year = selectedDate.Year;
                    day = selectedDate.Day;
                    if (month < 1)
                    {
                        month = 12;
                        year--;
                    }
                    day = Math.Min(day, CultureInfo.CurrentCulture.Calendar.GetDaysInMonth(year, month));
                    this.SelectedDate = new DateTime(year, month, day);                            
                }
                else if (!leftPressed && rightArrowRect.Contains(e.X, e.Y))
                {
                    // The same clamping applies going forward: 31 January becomes the last day of
                    // February, and December wraps to January of the next year.
                    month = selectedDate.Month + 1;
                    year = selectedDate.Year;
                    day = selectedDate.Day;
                    if (month > 12)
                    {
                        month = 1;
                        year++;
                    }
                    day = Math.Min(day, CultureInfo.CurrentCulture.Calendar.GetDaysInMonth(year, month));
                    this.SelectedDate = new DateTime(year, month, day);                     
                }
                else
                {
                    DrawButtons();
                    SwapBuffer();                    
                }
            }
        }

        void imageHolder_MouseDown(object sender, MouseEventArgs e)
        {
            if (leftArrowRect.Contains(e.X, e.Y))
            {
                if (style.HapticFeedback == HapticFeedback.MakeSound || style.HapticFeedback == HapticFeedback.Partly)
                    LED.Instance.Vibrate(style.HapticFeedbackTime);
                leftArrowPressed = true;
                DrawButtons();
                SwapBuffer();
            }
            else if (rightArrowRect.Contains(e.X, e.Y))
            {
                if (style.HapticFeedback == HapticFeedback.MakeSound || style.HapticFeedback == HapticFeedback.Partly)
                    LED.Instance.Vibrate(style.HapticFeedbackTime);
                rightArrowPressed = true;
                DrawButtons();
                SwapBuffer();
            }
            else
            {
                int cellIDX, cellIDY;
                // The weekday row and the week-number column are label cells with IsDate false, so
                // tapping them selects nothing.
                CalenderCell cell = GetCellAt(e.X, e.Y, out cellIDX, out cellIDY);
                if (cell != null && cell.IsDate)
                {
                    if (style.HapticFeedback == HapticFeedback.MakeSound || style.HapticFeedback == HapticFeedback.Partly)
                        LED.Instance.Vibrate(style.HapticFeedbackTime);
                    this.selectedCell = cell;
                    // If the tapped date belongs to a neighbouring month shown in the grid, the
                    // setter switches to that month, and the new grid's cell replaces this one as
                    // selectedCell.
                    this.SelectedDate = cell.Date;
                }                
            }
        }

        /// <summary>
        /// Splits the area below the header into 7 rows and 8 equal columns. For example, a 240 by
        /// 320 box with a 40-pixel header gives 30 by 40 cells, so a tap at (95, 130) maps to
        /// column 3, row 2. Returns null outside the grid.
        /// </summary>
        CalenderCell GetCellAt(int x, int y, out int cellIDX, out int cellIDY)
        {
            float cellHeight = (imageHolder.Height - style.HeaderBackground.PreferedHeight) * 1f / 7;
            float cellWidth = (imageHolder.Width) * 1f / 8;
            cellIDX = (int)(x / cellWidth);
            cellIDY = (int)((y - style.HeaderBackground.PreferedHeight) / cellHeight);            
            if (cellIDY > -1 && cellIDY < cells.Count)
            {
                List<CalenderCell> list = cells[cellIDY];               
                if (cellIDX > -1 && cellIDX < list.Count)
                {
                    return list[cellIDX];                  
                }               
            }
            return null;
        }
  
        /// <summary>
        /// A grid entry. Date cells carry a Date and have IsDate true; label cells (weekday names,
        /// week numbers, the empty corner) hold only text.
        /// </summary>
        private class CalenderCell
        {
            public string Value { get; set; }
            public DateTime Date { get; set; }
            public bool IsDate { get; set; }
            public CalenderCell(string value, DateTime date)
            {
                this.Value = value;
                this.Date = date;
                IsDate = true;
            }
            public CalenderCell(string value)
            {
                this.Value = value;
                IsDate = false;
            }
        }

        /// <summary>
        /// Reassigning the buffer image makes the PictureBox show the latest drawing.
        /// </summary>
        void SwapBuffer()
        {
            imageHolder.Image = ImagingHelper.Instance.GetDoubleBuffer(this);
        }

        void UpdateView()
        {
            // The grid depends only on month and year, so changing the day within a month keeps
            // the existing cells. selectedCell is then updated by the SelectedDate setter.
            if (selectedDate.Month != oldSelectedDate.Month || selectedDate.Year != oldSelectedDate.Year)
            {
                // Row 0 holds an empty corner plus seven weekday names. Rows 1 to 6 hold a week
                // number plus seven dates, giving the 7-by-8 layout that drawing and hit testing
                // expect.
                this.cells = new List<List<CalenderCell>>();

                List<CalenderCell> list;
                CultureInfo culture = CultureInfo.CurrentCulture;
                DateTimeFormatInfo dateTimeFormat = culture.DateTimeFormat;
                Calendar calendar = culture.Calendar;            
                DayOfWeek firstDayOfWeek = dateTimeFormat.FirstDayOfWeek;

                list = new List<CalenderCell>();
                list.Add(new CalenderCell(""));
                for (int i = 0; i < 7; i++)
                {
                    // Names start at the culture's first weekday. With Monday first, the last
                    // index is (1 + 6) % 7 = 0, which is Sunday.
                    list.Add(new CalenderCell(dateTimeFormat.GetAbbreviatedDayName((DayOfWeek)(((int)firstDayOfWeek + i) % 7))));
                }
                cells.Add(list);

                DateTime firstDayInCalender = new DateTime(selectedDate.Year, selectedDate.Month, 1);
                DayOfWeek day = firstDayInCalender.DayOfWeek;
                // The number of days to step back to the start of the week containing the 1st. A
                // month starting on Sunday (0), with Monday (1) as the first weekday, gives -1,
                // which is corrected to 6.
                int diffTwoFirstDayOfWeek = day - firstDayOfWeek;
                if (diffTwoFirstDayOfWeek < 0) diffTwoFirstDayOfWeek += 7;              

                firstDayInCalender = calendar.AddDays(firstDayInCalender, -diffTwoFirstDayOfWeek);
                
                CalenderCell cell;
                // Six rows of seven days, 42 in all, cover any month wherever its first day falls;
                // the extra cells show days of the neighbouring months.
                for (int j = 0; j < 6; j++)
                {
                    list = new List<CalenderCell>();
                    // The week number is taken from the row's first day using the culture's week
                    // rule.
                    list.Add(new CalenderCell(calendar.GetWeekOfYear(firstDayInCalender, dateTimeFormat.CalendarWeekRule, firstDayOfWeek).ToString()));
                    for (int i = 0; i < 7; i++)
                    {
                        cell = new CalenderCell(firstDayInCalender.Day.ToString(), firstDayInCalender);
                        // The comparison is exact, so a SelectedDate with a time of day matches no
                        // cell.
                        if (firstDayInCalender == selectedDate) selectedCell = cell;
                        list.Add(cell);
                        firstDayInCalender = calendar.AddDays(firstDayInCalender, 1);
                    }
                    cells.Add(list);
                }

                // The header title drawn by DrawHeader uses the culture's year-month pattern.
                this.Text = selectedDate.ToString(dateTimeFormat.YearMonthPattern);
                oldSelectedDate = selectedDate;
            }
        }

        public DateTime SelectedDate
        {
            get { return selectedDate; }
            set { 
                this.selectedDate = value;                
                UpdateView();
                // A day of the month already shown is marked in the existing grid.
                foreach (List<CalenderCell> row in cells) foreach (CalenderCell cell in row) if (cell.IsDate && cell.Date == value) selectedCell = cell;
                Redraw();
            }
        }

        public override void Recreate()
        {
            ImagingHelper.Instance.RecreateDoubleBuffer(this);
            Redraw();
        }


        /// <summary>
        /// The order matters: the buffer is cleared to white, grid lines are drawn over the cells,
        /// and only the finished buffer is handed to the PictureBox.
        /// </summary>
        public void Redraw()
        {
            ImagingHelper.Instance.ClearDoubleBuffer(this, Color.White);
            DrawHeader();
            DrawButtons();
            DrawCells();
            DrawGrid();
            SwapBuffer();
        }

        private void DrawCells()
        {
            if(cells!=null){
                float cellHeight = (imageHolder.Height - style.HeaderBackground.PreferedHeight) * 1f / 7;
                float cellWidth = (imageHolder.Width) * 1f / 8;
                // Indexes cells[y][x], relying on the 7 rows of 8 cells that UpdateView builds.
                for (int x=0;x<8;x++)
                {
                    for (int y = 0; y < 7; y++)
                    {
                        DrawCell(x * cellWidth, y * cellHeight+style.HeaderBackground.PreferedHeight, cellWidth, cellHeight, cells[y][x]);
                    }
                }
            }
        }

        private void DrawCell(float x, float y, float width, float height, CalenderCell cell)
        {
            Graphics gr = ImagingHelper.Instance.GetDoubleBufferAdapter(this);
            Rectangle rect = new Rectangle((int)x, (int)y, (int)width, (int)height);
            bool selectedMonth = cell.IsDate && cell.Date.Month == selectedDate.Month;
            // The selected cell's style takes priority over month styling. Dates from neighbouring
            // months use the secondary styles.
            if (cell == selectedCell)
            {
                DrawBackground(this.style.PrimarySelectedCellBackgroundStyle, rect);
                DrawString(cell.Value, this.style.PrimarySelectedCellTextStyle, rect);
            }
            else if (selectedMonth)
            {
                DrawBackground(this.style.PrimaryCellBackgroundStyle, rect);
                DrawString(cell.Value, this.style.PrimaryCellTextStyle, rect);
            }
            else
            {
                DrawBackground(this.style.SecondaryCellBackgroundStyle, rect);
                DrawString(cell.Value, this.style.SecondaryCellTextStyle, rect);
            }
     
        }

        private void DrawGrid()
        {
            Graphics gr = ImagingHelper.Instance.GetDoubleBufferAdapter(this);
            float cellHeight = (imageHolder.Height - style.HeaderBackground.PreferedHeight) * 1f / 7;
            float cellWidth = (imageHolder.Width) * 1f / 8;
            // Horizontal lines between rows. The first one, under the weekday names, uses the
            // primary pen.
            for (int i = 1; i < 7; i++)
            {
                if(i==1)
                    gr.DrawLine(style.PrimaryGrid, 0, (int)(cellHeight * i + style.HeaderBackground.PreferedHeight), this.Width, (int)(cellHeight * i) + style.HeaderBackground.PreferedHeight);
                else
                    gr.DrawLine(style.SecondaryGrid, 0, (int)(cellHeight * i + style.HeaderBackground.PreferedHeight), this.Width, (int)(cellHeight * i) + style.HeaderBackground.PreferedHeight);
            }
            // Vertical lines between columns. The first one, right of the week-number column, uses
            // the primary pen.
            for (int i = 1; i < 8; i++)
            {
                if(i==1)
                    gr.DrawLine(style.PrimaryGrid, (int)(cellWidth * i), style.HeaderBackground.PreferedHeight, (int)(cellWidth * i), this.Height);
                else
                    gr.DrawLine(style.SecondaryGrid, (int)(cellWidth * i), style.HeaderBackground.PreferedHeight, (int)(cellWidth * i), this.Height);
            }
        }

        private void DrawButtons()
        {
            // The arrow hit areas are recalculated on each draw from the arrow images: the left
            // arrow at the top-left corner, the right arrow flush with the PictureBox's right
            // edge. This keeps tap tests in line with size and style changes.
            this.leftArrowRect = new Rectangle(0, 0, style.LeftArrowNormal.PreferedWidth, style.LeftArrowNormal.PreferedHeight);
            this.rightArrowRect = new Rectangle(imageHolder .Width - style.RightArrowNormal .PreferedWidth, 0, style.RightArrowNormal.PreferedWidth, style.RightArrowNormal.PreferedHeight);            
            DrawBackground(style.LeftArrowNormal, leftArrowRect);
            DrawBackground(style.RightArrowNormal, rightArrowRect);
        }

        private void DrawHeader()
        {
            Rectangle rect = new Rectangle(0, 0, base.Width, style.HeaderBackground.PreferedHeight);
            DrawBackground(this.style.HeaderBackground, rect);           
            DrawString(this.Text, style.HeaderTextStyle, rect);
            
        }

        public override void ReleaseDoubleBuffer()
        {
            // The PictureBox is detached from the buffer image before that buffer is released.
            imageHolder.Image = null;
            ImagingHelper.Instance.ReleaseDoubleBuffer(this);
        }

        protected override void Dispose(bool disposing)
        {
            // Runs whether disposing is true or false.
            this.ReleaseDoubleBuffer();
            base.Dispose(disposing);
        }

        protected override void OnResize(EventArgs e)
        {
            // The docked image box takes the new size in the base call, and the cells are laid
            // out from its size.
            base.OnResize(e);
            // Rebuilds the buffer at the new size and redraws everything.
            this.Recreate();
        }

        public override void ChangeStyle(ElementStyle newStyle)
        {
            // Throws ArgumentException for other style types. The resize path then redraws with
            // the new style.
            if (!(newStyle is CalendarStyle)) throw new ArgumentException("Style must be a CalendarStyle");
            this.style = newStyle as CalendarStyle;
            OnResize(EventArgs.Empty);
        }
    }
}
