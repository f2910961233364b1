/*
 * Implements a tab control whose selector is a strip of page icons docked at the top, with a
 * draggable square marker showing the selected page's highlighted icon. Tapping the strip selects
 * the tapped slot. Dragging the marker moves it with the finger, scrolls the strip proportionally
 * when the icons are wider than the control, and shows an overlay naming the page under the marker
 * until release selects it. Every selection goes through the SelectedTabPage setter, which raises
 * a cancellable event, swaps the attached page and calls SnapSlider to re-align strip and marker.
 */
using System;
using System.Drawing;
using Microsoft.WindowsCE.Forms;
using SmartFramework;
using SmartFramework.Phone;
using SmartUIFramework.Imaging;
using SmartUIFramework.UI.Style;
using SmartUIFramework.UI.Style.Controls;

namespace SmartUIFramework.UI
{
    public class SmartTabControl : SmartControl
    {
        /// <summary>
        /// Strip with one SlidingBarHeight-wide slot per page, drawn with every page's small icon;
        /// its Left is the scroll offset.
        /// </summary>
        System.Windows.Forms.PictureBox SlidingBar;
        System.Windows.Forms.Panel SlidingBarContainer;
        /// <summary>
        /// Square marker, SlidingBarHeight on each side, drawn with the selected icon of the page
        /// it is over.
        /// </summary>
        System.Windows.Forms.PictureBox SlidingBarSelection;

        TabControlStyle style;

        SmartTabPageOverlay overlay;

        public EventedList<SmartTabPage> Pages { get; private set; }
        public event EventHandler<SmartTabPageChangedEventArgs> TabPageChanged;

        SmartTabPage _selectedTabPage;
        public SmartTabPage SelectedTabPage
        {
            get
            {
                return _selectedTabPage;
            }
            set
            {
                // Assigning the current page again does nothing: no event, no page swap and no
                // snapping.
                if (value == _selectedTabPage) return;

                // The args object is created even without subscribers, so Cancel reads false and
                // the change goes ahead; a handler may set Cancel to veto it.
                SmartTabPageChangedEventArgs e = new SmartTabPageChangedEventArgs();
                if (TabPageChanged != null)
                {
                    e.OldPage = _selectedTabPage;
                    e.NewPage = value;
                    TabPageChanged(this, e);
                }

                HideOverlay();

                if (!e.Cancel)
                {
                    HideTabPage();
                    _selectedTabPage = value;
                    SelectedTabPageIndex = Pages.IndexOf(value);

                    ShowTabPage();
                }
                else
                {
                    // The mouse handlers assign SelectedTabPageIndex before this setter, so on a
                    // veto the index is put back to match the page that stays shown.
                    SelectedTabPageIndex = Pages.IndexOf(_selectedTabPage);
                }

                SnapSlider();
            }
        }

        private void HideOverlay()
        {
            overlay.Visible = false;
        }

        private void ShowTabPage()
        {
            _selectedTabPage.Parent = this;
            _selectedTabPage.Dock = System.Windows.Forms.DockStyle.Fill;
            _selectedTabPage.Visible = true;
            _selectedTabPage.BringToFront();

            _selectedTabPage.EnsureRecreation();
        }

        private void HideTabPage()
        {
            if (_selectedTabPage != null)
            {
                // The old page's child buffers are freed and it is detached; ShowTabPage later
                // re-parents a page and rebuilds only the buffers it is missing.
                _selectedTabPage.ReleaseBackBuffer();
                _selectedTabPage.Parent = null;
            }
        }

        public int SelectedTabPageIndex { get; private set; }

        bool _setupMode = false;
        public bool SetupMode
        {
            get
            {
                return _setupMode;
            }
            set
            {
                // Only a switch from true to false triggers a rebuild, so pages can be added in
                // setup mode and the layout is built once when it is turned off.
                bool recreate = _setupMode && !value;
                _setupMode = value;
                if (recreate)
                    Recreate();
            }
        }

        public bool IsSliding { get; private set; }

        /// <summary>
        /// True when the icons (Pages.Count * SlidingBarHeight) are wider than the control, so the
        /// strip has to scroll.
        /// </summary>
        bool SliderExceedsSize;
        /// <summary>
        /// Largest Left the marker may take: the control's right edge when scrolling, otherwise the
        /// last icon slot.
        /// </summary>
        int maxSelectionLeft;
        /// <summary>
        /// Strip's X offset in control coordinates: 0 when it fits, negative when scrolled.
        /// </summary>
        float sliderPosition;

        /// <summary>
        /// Slot under the marker; it follows the finger during a drag, and SnapSlider resets it to
        /// SelectedTabPageIndex.
        /// </summary>
        int slidingTabPageIndex;

        int lastTouch;
        int currentTouch;

        public SmartTabControl()
            : base()
        {
            style = AppHelper.Style.TabControlStyle;

            Pages = new EventedList<SmartTabPage>();
            Pages.ItemAdded += new EventHandler<EventedListEventArgs<SmartTabPage>>(Pages_ItemAdded);
            Pages.ItemRmoved += new EventHandler<EventedListEventArgs<SmartTabPage>>(Pages_ItemRmoved);

            InitSlidingArea();

            SlidingBar.MouseUp += new System.Windows.Forms.MouseEventHandler(SlidingBar_MouseUp);
            SlidingBarSelection.MouseDown += new System.Windows.Forms.MouseEventHandler(SlidingBarSelection_MouseDown);
            SlidingBarSelection.MouseMove += new System.Windows.Forms.MouseEventHandler(SlidingBarSelection_MouseMove);
            SlidingBarSelection.MouseUp += new System.Windows.Forms.MouseEventHandler(SlidingBarSelection_MouseUp);

            overlay = new SmartTabPageOverlay();
            overlay.Visible = false;
            overlay.Dock = System.Windows.Forms.DockStyle.Fill;
            overlay.Parent = this;
        }

        void SlidingBarSelection_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (Pages.Count == 0) return;
            currentTouch = base.PointToClient(System.Windows.Forms.Control.MousePosition).X;

            SlidingBarSelection.Left += currentTouch - lastTouch;
            SlidingBarSelection.Left = Math.Max(0, Math.Min(SlidingBarSelection.Left, maxSelectionLeft));

            float center = SlidingBarSelection.Left + (float)style.SlidingBarHeight / 2f;
            float tabPageIndex = (float)SlidingBarSelection.Left / ((float)style.SlidingBarHeight * ((float)(this.Width - style.SlidingBarHeight) / (SlidingBar.Width - (float)style.SlidingBarHeight)));
            float cursorPos = ((float)SlidingBar.Width / (float)Pages.Count * (tabPageIndex + 1) - (float)style.SlidingBarHeight / (float)2);
            if (SliderExceedsSize)
                sliderPosition = center - cursorPos;

            IsSliding = false;

            // Converts the marker's center into strip coordinates (Left minus the scroll offset
            // plus half a slot) and divides by the slot width to pick the page.
            int index = GetTabIndexAt(SlidingBarSelection.Left - sliderPosition + (float)style.SlidingBarHeight / 2);
            SelectedTabPageIndex = index;
            SelectedTabPage = Pages[SelectedTabPageIndex];

            SnapSlider();

            HideOverlay();
            // A drag release vibrates only for HapticFeedback.Always, whereas a tap on the strip
            // also vibrates for Partly.
            if (style.HapticFeedback == HapticFeedback.Always)
                LED.Instance.Vibrate(style.HapticFeedbackTime);
        }

        void SlidingBarSelection_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Moves without a pressed button are ignored, so hovering cannot drag the marker.
            if (e.Button == System.Windows.Forms.MouseButtons.None || Pages.Count == 0) return;
            currentTouch = base.PointToClient(System.Windows.Forms.Control.MousePosition).X;

            SlidingBarSelection.Left += currentTouch - lastTouch;
            SlidingBarSelection.Left = Math.Max(0, Math.Min(SlidingBarSelection.Left, maxSelectionLeft));

            float center = SlidingBarSelection.Left + (float)style.SlidingBarHeight / 2f;
            // Maps Left in 0..Width-H onto a fractional slot index over the whole strip. For
            // example, with Width 240, H 40 and 10 pages (strip width 400), Left 100 gives 4.5 and
            // cursorPos 200. With center 120, sliderPosition is -80, so the center lands on strip
            // X 200, slot 5. At Left 200 the offset is -160, which lines the strip's right edge up
            // with the control's.
            float tabPageIndex = (float)SlidingBarSelection.Left / ((float)style.SlidingBarHeight * ((float)(this.Width - style.SlidingBarHeight) / (SlidingBar.Width - (float)style.SlidingBarHeight)));
            float cursorPos = ((float)SlidingBar.Width / (float)Pages.Count * (tabPageIndex + 1) - (float)style.SlidingBarHeight / (float)2);
            if (SliderExceedsSize)
                sliderPosition = center - cursorPos;

            int index = GetTabIndexAt(SlidingBarSelection.Left - sliderPosition + (float)style.SlidingBarHeight / 2);

            // Have we moved over another button?
            if (index != slidingTabPageIndex)
            {
                // The overlay and marker icon are repainted only when the marker crosses into
                // another slot, not on every move.
                slidingTabPageIndex = index;
                ShowOverlay(false);
                RedrawSlidingBarSelection();
            }

            // Only the strip moves here; the marker keeps the finger-driven Left set above.
            UpdateSliderPosition(false);

            // Stored after processing so the next event applies only the new delta.
            lastTouch = currentTouch;
        }

        void SlidingBarSelection_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (Pages.Count == 0) return;
            lastTouch = base.PointToClient(System.Windows.Forms.Control.MousePosition).X;
            IsSliding = true;
            ShowOverlay(true);
        }

        private void ShowOverlay(bool firstTime)
        {
            if (firstTime)
            {
                overlay.Dock = System.Windows.Forms.DockStyle.Fill;
                overlay.BringToFront();
                overlay.Visible = true;

                // Captures the page still attached underneath; SetBackgroundImage dims this
                // capture.
                overlay.SetBackgroundImage(ImagingHelper.Instance.CaptureControl(_selectedTabPage));
            }
            overlay.CurrentPage = Pages[slidingTabPageIndex];
            overlay.Redraw(true);
        }

        void SlidingBar_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // e.X is relative to the strip and already includes its scroll offset; a tap right of
            // the last icon on a wide strip is clamped to the last page.
            int index = GetTabIndexAt(e.X);
            SelectedTabPageIndex = Math.Min(Math.Max(0, index), Pages.Count - 1);
            SelectedTabPage = Pages[SelectedTabPageIndex];

            SnapSlider();

            if (style.HapticFeedback == HapticFeedback.Always || style.HapticFeedback == HapticFeedback.Partly)
                LED.Instance.Vibrate(style.HapticFeedbackTime);
        }

        private void SnapSlider()
        {
            slidingTabPageIndex = SelectedTabPageIndex;
            // Spreads the marker's center evenly from H/2 to Width-H/2; cursorPos is the center of
            // the selected slot on the strip. For example, with Width 240, H 40, 10 pages and
            // index 5, center ≈ 131.1, cursorPos 220 and sliderPosition ≈ -88.9. The marker then
            // lands at (int)(-88.9 + 200) = 111.
            float center = ((float)this.Width - (float)style.SlidingBarHeight) / (float)(Pages.Count - 1) * slidingTabPageIndex + (float)style.SlidingBarHeight / (float)2;
            float cursorPos = ((float)SlidingBar.Width / (float)Pages.Count * (slidingTabPageIndex + 1) - (float)style.SlidingBarHeight / (float)2);
            // When the strip fits, it is not scrolled.
            if (SliderExceedsSize)
                sliderPosition = center - cursorPos;
            else
                sliderPosition = 0;

            RedrawSlidingBarSelection();
            UpdateSliderPosition(true);
        }

        private void UpdateSliderPosition(bool setSelection)
        {
            SlidingBar.Left = (int)sliderPosition;
            if (setSelection)
                SlidingBarSelection.Left = (int)(sliderPosition + (float)SelectedTabPageIndex * style.SlidingBarHeight);
        }

        private int GetTabIndexAt(float x)
        {
            // The cast truncates toward zero, so x 95 with height 40 gives slot 2, and any x in
            // (-40, 40) gives 0.
            return (int)((float)x / (float)style.SlidingBarHeight);
        }

        /// <summary>
        /// Any add or remove rebuilds the whole control, which is skipped while SetupMode is on.
        /// </summary>
        void Pages_ItemRmoved(object sender, EventedListEventArgs<SmartTabPage> e)
        {
            Recreate();
        }

        void Pages_ItemAdded(object sender, EventedListEventArgs<SmartTabPage> e)
        {
            Recreate();
        }

        private void InitSlidingArea()
        {
            // We put the slider in a panel so that we can easily set its position (which is the slider region's position on the x axis)
            SlidingBarContainer = new System.Windows.Forms.Panel();
            SlidingBarContainer.Height = style.SlidingBarHeight;
            SlidingBarContainer.Dock = System.Windows.Forms.DockStyle.Top;
            SlidingBarContainer.Parent = this;
            SlidingBarContainer.BackColor = Color.Red;

            // Init stuff
            SlidingBar = new System.Windows.Forms.PictureBox();
            SlidingBar.BackColor = Color.Lime;
            SlidingBar.Parent = SlidingBarContainer;

            SlidingBarSelection = new System.Windows.Forms.PictureBox();
            SlidingBarSelection.Width = SlidingBarSelection.Height = (int)style.SlidingBarHeight;
            SlidingBarSelection.Parent = SlidingBarContainer;
            SlidingBarSelection.BackColor = Color.Purple;

            // We want the slider on top
            SlidingBarContainer.BringToFront();
            SlidingBar.BringToFront();
            SlidingBarSelection.BringToFront();
        }

        private void ResizeSlidingbar()
        {
            SlidingBarSelection.Height = SlidingBarSelection.Width = style.SlidingBarHeight;

            SlidingBar.Height = style.SlidingBarHeight;
            // The strip is never narrower than the control, so its background covers the full
            // width even with few pages.
            SlidingBar.Width = Math.Max(this.Width, Pages.Count * style.SlidingBarHeight);

            // With Width 240 and height 40, 4 pages fit, so maxSelectionLeft is 120, the fourth
            // slot; 10 pages scroll, so it is 200.
            SliderExceedsSize = this.Width < Pages.Count * style.SlidingBarHeight;
            if (SliderExceedsSize)
                maxSelectionLeft = this.Width - SlidingBarSelection.Width;
            else
                maxSelectionLeft = Pages.Count * style.SlidingBarHeight - SlidingBarSelection.Width;
        }

        public override void Recreate()
        {
            if (_setupMode)
                return;

            ImagingHelper.Instance.RecreateDoubleBuffer(SlidingBarSelection);

            if (Pages.Count > 0)
            {
                // Runs first because SnapSlider depends on the SliderExceedsSize flag and the
                // strip width set here.
                ResizeSlidingbar();

                ImagingHelper.Instance.RecreateDoubleBuffer(SlidingBar);

                // Clamps a stale index after removals, e.g. index 5 with 3 pages becomes 2, then
                // selects that page through the setter.
                SelectedTabPageIndex = Math.Min(Math.Max(0, SelectedTabPageIndex), Pages.Count - 1);
                SelectedTabPage = Pages[SelectedTabPageIndex];

                RedrawSlidingbar();

                SnapSlider();

                // Called even when the setter returned early for an unchanged page, so the page is
                // re-attached and its missing child buffers are rebuilt.
                ShowTabPage();
            }
        }

        private void RedrawSlidingBarSelection()
        {
            if (slidingTabPageIndex > -1 && slidingTabPageIndex < Pages.Count)
            {
                StyleDrawer.Instance.DrawBackground(ImagingHelper.Instance.GetDoubleBufferAdapter(SlidingBarSelection), style.SlidingBarSelectionBackground, SlidingBarSelection.ClientRectangle);

                SmartTabPage page = Pages[slidingTabPageIndex];
                // The icon rectangle is the slot inset by SlidingBarIconMargin: height 40 with 4
                // pixels all round gives a 32 x 32 icon at (4, 4).
                Rectangle destRect = new Rectangle(style.SlidingBarIconMargin.Left, style.SlidingBarIconMargin.Top, style.SlidingBarHeight - style.SlidingBarIconMargin.Horizontal, style.SlidingBarHeight - style.SlidingBarIconMargin.Vertical);

                ImagingHelper.Instance.DrawImage(SlidingBarSelection, page.SelectedSmallIcon, destRect, page.SelectedSmallIcon.GetStandardSourceRect());
                SlidingBarSelection.Image = ImagingHelper.Instance.GetDoubleBuffer(SlidingBarSelection);
            }
        }

        private void RedrawSlidingbar()
        {
            StyleDrawer.Instance.DrawBackground(ImagingHelper.Instance.GetDoubleBufferAdapter(SlidingBar), style.SlidingBarBackground, SlidingBar.ClientRectangle);

            SmartTabPage page;
            Rectangle destRect = new Rectangle(style.SlidingBarIconMargin.Left, style.SlidingBarIconMargin.Top, style.SlidingBarHeight - style.SlidingBarIconMargin.Horizontal, style.SlidingBarHeight - style.SlidingBarIconMargin.Vertical);

            for (int i = 0; i < Pages.Count; i++)
            {
                page = Pages[i];
                // Only X changes per page: with height 40 and a left margin of 4, the third icon
                // is drawn at X 84.
                destRect.X = i * style.SlidingBarHeight + style.SlidingBarIconMargin.Left;
                ImagingHelper.Instance.DrawImage(SlidingBar, page.SmallIcon, destRect, page.SmallIcon.GetStandardSourceRect());
            }

            SlidingBar.Image = ImagingHelper.Instance.GetDoubleBuffer(SlidingBar);
        }

        public override void ReleaseDoubleBuffer()
        {
            SlidingBar.Image = null;
            SlidingBarSelection.Image = null;
            ImagingHelper.Instance.ReleaseDoubleBuffer(SlidingBar);
            ImagingHelper.Instance.ReleaseDoubleBuffer(SlidingBarSelection);
            overlay.ReleaseDoubleBuffer();
        }

        #region Events

        protected override void OnResize(EventArgs e)
        {
            if (!_setupMode)
                Recreate();

            base.OnResize(e);
        }

        #endregion
    }
}
