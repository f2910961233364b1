/*
 * Scrollable touch list that lays its items end to end along one axis, paints them all into a
 * single PictureBox bitmap and scrolls by moving that PictureBox inside the control. GatherInfos
 * gives each item its Position and computes upperBoundary, the most negative offset at which the
 * last item still fits. Recreate then sizes and repaints the bitmap. Mouse handlers on the
 * PictureBox either drag currentPosition directly or, for a short press, set a velocity. Each
 * TimingManager tick then damps that velocity and moves the list, switching to a timed linear
 * bounce when the list leaves its range or a snap target applies. setTop pushes currentPosition
 * onto the PictureBox and the scroll indicator.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using SmartUIFramework.ListItems;
using SmartUIFramework.Imaging;


namespace SmartUIFramework.UI
{
    /// <summary>
    /// The scroll offset currentPosition normally runs from upperBoundary (last item at the far
    /// edge) to 0 (first item at the near edge); when SnapItems is on, SnappingPosition widens that
    /// range at both ends.
    /// </summary>
    public class SmartList : SmartControl
    {
        private PictureBox imageHolder;  /*! Bitmap where the Image of the List is Drawn */
        /// <summary>
        /// Bar along the far edge whose offset mirrors how far the list has scrolled; GatherInfos
        /// sets its length and visibility.
        /// </summary>
        private Panel scrollIndicator;        
        private volatile int ticksMouseDown; /*! Ticks of MouseDown */
        private volatile float initialTouch; /*! Where the Mousedown came first */
        private volatile float currentTouch; /*! Where was the current MouseMove */
        private volatile float lastTouch;    /*! Where was the last MouseMove */
        private volatile float velocity; /*! Speed of Animation */
        
        /// <summary>
        /// Start and target offsets of the current bounce; TimingManager_Tick interpolates
        /// currentPosition between them.
        /// </summary>
        private volatile float from; 
        private volatile float to; 

        private volatile bool bouncing;      /*! Indicates if the pictureBox is bouncing */
        private volatile int bouncingStarted; /*! Value of Environment.TickCount where the bouncing started */
        private volatile SmartListItemBase currentSelected; /*! currently selected Item - null if none is selected */
        /// <summary>
        /// Cached so that ScrollingFinished can be raised on the UI thread through Invoke.
        /// </summary>
        private volatile Action RaiseScrollingFinishedDelegate;
        private volatile ListDirection _listDirection; /*! Direction of List */
        private Graphics doubleBuffered;
        /// <summary>
        /// Item under the pointer at press time; it receives at most one OnMouseUp per press,
        /// guarded by mouseUpWasSent.
        /// </summary>
        private SmartListItemBase currentItemClickedOn = null;
        /// <summary>
        /// Gets Top of List - MultiThreading Save - otherwise a fault could occur
        /// </summary>
        private Action setTopDelegate;
        private bool mouseUpWasSent;

        //!Properties
        internal Style.Controls.ListStyle style;

        private System.ComponentModel.IContainer components = null;
        /*! List of the Items */
        private List<SmartListItemBase> Items = new List<SmartListItemBase>();
        /*! total height of the Items elements */
        private int totalSize = 0;            private float currentPosition = 0;            private float upperBoundary = 0;            private volatile bool animate = false;            private bool setUpMode = false;            private int snappingPosition;            private int snappingAccuracyConstant;            private Font secondaryFont;            private bool snapItems = false;            private bool showScrollIndicator = false;
        #region private methods




        /// <summary>
        /// Cleaning of the Resources before List is disposed
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)        {
            // Detaches from the tick event first, so no further animation step runs against a
            // disposed list.
            TimingManager.Tick -= new EventHandler<TimingEventArgs>(TimingManager_Tick);
            ReleaseDoubleBuffer();            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion

        #region Properties
        /// <summary>
        /// Changed only by Select and reset to null by Clear.
        /// </summary>
        public SmartListItemBase SelectedItem        {            get { return currentSelected; }        }
        #endregion
        #region Methods

        /// <summary>
        /// Enter Setup-Mode - No auto Recreate
        /// </summary>
        public void EnterSetupMode()
        {            setUpMode = true;        }        /// <summary>
        /// Exit Setup-Mode and Recreate
        /// </summary>
        public void ExitSetupMode()
        {            setUpMode = false;            Recreate();        }

        /// <summary>
        /// Gets/Sets Position of List - MultiThreading Save
        /// </summary>
        private void setTop()        {            if (InvokeRequired && !IsDisposed)            {                try                {                    this.Invoke(setTopDelegate);                }                catch                {                }            }            else if (!imageHolder.IsDisposed)            {                if (ListDirection == ListDirection.Vertical)                {                    imageHolder.Top = (int)currentPosition;                    if (ShowScrollIndicator)                        scrollIndicator.Top = (int)((currentPosition / upperBoundary) * (Height - scrollIndicator.Height));                }                else                {                    imageHolder.Left = (int)currentPosition;                    if (ShowScrollIndicator)                        scrollIndicator.Left = (int)((currentPosition / upperBoundary) * (Width - scrollIndicator.Width));                }            }        }        /// <summary>
        /// Initialization of List
        /// </summary>
        public SmartList()
        {
            // Every tuning value used below comes from this list style: damping, thresholds,
            // bounce duration and colors.
            style = AppHelper.Style.ListStyle;

            InitializeComponent();
            RaiseScrollingFinishedDelegate = new Action(RaiseScrollingFinished);
            setTopDelegate = new Action(setTop);

            //! Initializiing Double Buffering and Drawing Surface for the item.
            imageHolder = new PictureBox();
            // A 1x1 starting size gives the first double buffer a valid bitmap before any item is
            // laid out.
            imageHolder.Width = 1;
            imageHolder.Height = 1;
            imageHolder.MouseDown += new MouseEventHandler(imageHolder_MouseDown);
            imageHolder.MouseMove += new MouseEventHandler(imageHolder_MouseMove);
            imageHolder.MouseUp += new MouseEventHandler(imageHolder_MouseUp);
            imageHolder.DoubleClick += new EventHandler(imageHolder_DoubleClick);
            imageHolder.Parent = this;
            doubleBuffered = ImagingHelper.Instance.RecreateDoubleBuffer(imageHolder);
            // Ticks drive all animation. setTop checks InvokeRequired and ScrollingFinished is
            // raised through Invoke, so the handler can run on another thread.
            TimingManager.Tick +=new EventHandler<TimingEventArgs>(TimingManager_Tick);

            //! Initializing Scroll Indicator
            scrollIndicator = new Panel();
            scrollIndicator.BackColor = style.ScrollIndicatorColor;
            scrollIndicator.Parent = this;
            // The setter runs Recreate, so the first layout and paint happen here.
            ListDirection = ListDirection.Vertical;
            // Keeps the indicator above the PictureBox, which spans the client area.
            scrollIndicator.BringToFront();
            this.BackColor = style.ListBoxBackColor;
            // Assigned after the first Recreate, so GatherInfos applies it to the indicator's
            // visibility only from the next Recreate onward.
            ShowScrollIndicator = style.ShowScrollIndicator;
        }



        

        /// <summary>
        /// Raise a DoubleClick on the element beeing under the Mouse
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void imageHolder_DoubleClick(object sender, EventArgs e)
        {
            // Converted to the PictureBox's own coordinates, which are already bitmap coordinates,
            // so unlike MouseDown no currentPosition offset is subtracted.
            Point locationOnTheImageHolder = this.imageHolder.PointToClient(Control.MousePosition);
            SmartListItemBase item = GetItemAt(locationOnTheImageHolder.X, locationOnTheImageHolder.Y);
            if (item != null)
                item.OnDoubleClick();
        }

        //!Event Handler
        /// <summary>
        /// Called on every tick of the TimingManager to recalculate the position of the pictureBox
        /// </summary>
        void TimingManager_Tick(object sender, TimingEventArgs e)
        {
            // Nothing moves unless a flick, a bounce or Recreate has set animate.
            if (animate)
            {
                if (bouncing)
                {
                    int ticks = Environment.TickCount - bouncingStarted;
                    if (ticks < style.BouncingDuration)
                    {
                        // Linear interpolation over BouncingDuration milliseconds: from -50 to 0
                        // with a duration of 300, after 150 ms the ratio is 0.5 and the position
                        // is -25.
                        float ratio = (float)ticks / (float)style.BouncingDuration;
                        currentPosition = (int)(from + (to - from) * ratio);
                    }
                    else
                    {
                        // Duration elapsed: the animation ends and the finish event is raised on
                        // the UI thread.
                        bouncing = false;
                        animate = false;
                        if (!IsDisposed)
                        {
                            try
                            {
                                this.Invoke(RaiseScrollingFinishedDelegate);
                            }
                            catch
                            {
                            }
                        }
                        // Lands exactly on the target, which the interpolation never reaches
                        // because its ratio stays below 1.
                        currentPosition = to;                    
                    }
                    setTop();                }
                else
                {

                    //!reduce velocity
                    //we need to do that way because timingManager can give back some strange values
                    //when system is low on ressources
                    velocity /= (float)Math.Pow(style.DampingConstant, e.ElapsedSeconds);
                    
                    //!move picture according to velocity
                    currentPosition += velocity;

                    //!check for bouncing
                    bouncing = DoBouncing();

                    // Velocity is damped above by DampingConstant raised to the elapsed seconds,
                    // so decay follows time rather than tick count: DampingConstant 4 over 0.5 s
                    // halves it. The list stops once no bounce has started and the speed is below
                    // SnappingConstant. A bounce that has just started is taken over by the
                    // bouncing branch on the next tick.
                    if (!bouncing && !IsDisposed && Math.Abs(velocity) < style.SnappingConstant)
                    {
                        animate = false;
                        try
                        {
                            this.Invoke(RaiseScrollingFinishedDelegate);
                        }
                        catch
                        {
                        }
                    }                    
                    
                    //!set picturebox to correct position
                    setTop();
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread through RaiseScrollingFinishedDelegate and does nothing when no
        /// handler is attached.
        /// </summary>
        private void RaiseScrollingFinished()
        {
            if (ScrollingFinished != null) ScrollingFinished();
        }

        #region public properties
        /// <summary>
        /// Occurs if the list finished his scrolling-movement
        /// </summary>
        public event Action ScrollingFinished;

        /// <summary>
        /// Starts a snap bounce only when snapping is on and the list has slowed to
        /// SnappingConstant or below. The bounce aligns the item found by GetSnappedItem with
        /// SnappingPosition.
        /// </summary>
        private bool ChechForControlBouncing()
        {
            if (!SnapItems || Math.Abs(velocity) > style.SnappingConstant)
                return false;
            SmartListItemBase item = GetSnappedItem();
            if (item == null) return false;
            bouncingStarted = Environment.TickCount;
            from = currentPosition;
            // Offset that puts the item's start at SnappingPosition: SnappingPosition 100 and item
            // Position 300 give a target of -200.
            to = SnappingPosition - item.Position;
            return true;
        }
        /// <summary>
        /// The Y-Position of SnappingPosition
        /// </summary>
        public int SnappingPosition { get { return snappingPosition; } set { snappingPosition = value; } }        /// <summary>
        /// Sets the y-Position-Range where the Control searches for an Item
        /// </summary>
        public int SnappingAccuracyConstant { get { return snappingAccuracyConstant; } set { snappingAccuracyConstant = value; } }
        /// <summary>
        /// Set Mouse-Down Ticks and notify the item under the Mouse
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imageHolder_MouseDown(object sender, MouseEventArgs e)
        {
            // Raises the control's own MouseDown with the PictureBox's event args.
            base.OnMouseDown(e);
            // A press halts any running flick or bounce at once.
            animate = false;
            bouncing = false;
            //initialize tick time
            ticksMouseDown = Environment.TickCount;
            //initialize values
            currentTouch = lastTouch = initialTouch = 
                ListDirection == ListDirection.Vertical ? PointToClient(Control.MousePosition).Y : PointToClient(Control.MousePosition).X;
            // The touch is measured in the control's coordinates, so the scroll offset is
            // subtracted to reach bitmap coordinates: a touch at 50 with currentPosition -120
            // looks up 170.
            if(ListDirection == ListDirection.Vertical)
                currentItemClickedOn = GetItemAt(0, (int)(currentTouch - currentPosition));
            else
                currentItemClickedOn = GetItemAt((int)(currentTouch - currentPosition), 0);
            // A new press re-arms the single OnMouseUp for this item.
            mouseUpWasSent = false;
            if (currentItemClickedOn != null) currentItemClickedOn.OnMouseDown(e);
        }

        /// <summary>
        /// Is the List Bouncing or running animated
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imageHolder_MouseUp(object sender, MouseEventArgs e)
        {            
            //initialize values
            lastTouch = currentTouch;
            currentTouch = ListDirection == ListDirection.Vertical ? PointToClient(Control.MousePosition).Y : PointToClient(Control.MousePosition).X;

            // A release within ClickThreshold of the press point counts as a click and is sent
            // with true. If MouseMove already cancelled the press, nothing is sent.
            if (!mouseUpWasSent && Math.Abs(initialTouch - currentTouch) < style.ClickThreshold && currentItemClickedOn != null)
            {
                currentItemClickedOn.OnMouseUp(e, true);
                mouseUpWasSent = true;
            }
            //!check for bouncing
            bouncing = CheckForBouncing();

            //!determine movement-kind: (Drag or Flick)
            if (Environment.TickCount - ticksMouseDown < style.MaxFlickTime)
            {
                // A short press means a flick. If the list is already out of range, the bounce
                // takes over and no velocity is computed.
                if (!bouncing)
                {

                    //!Check for maximum velocity of flick; a release in the same tick as the press
                    //!counts as one tick, so the division never yields NaN.
                    velocity = (currentTouch - initialTouch) * style.SpringConstant / Math.Max(1, Environment.TickCount - ticksMouseDown);
                    // Velocity is the distance times SpringConstant per millisecond held, applied
                    // in pixels per tick, then capped to MaxVelocity with its sign kept: 60 px in
                    // 120 ms with SpringConstant 10 gives 5.
                    velocity = Math.Sign(velocity) * Math.Min(style.MaxVelocity, Math.Abs(velocity));
                }
                    // Set even when bouncing, so the tick handler runs the bounce.
                    animate = true;
            }
            else
            {
                // Slow release after a drag: a snap can start here only if the range check found
                // nothing.
                if (!bouncing) bouncing = ChechForControlBouncing();
                animate = bouncing;
                // With no animation to follow, the drag itself ends the scrolling.
                if (!animate && !this.IsDisposed)
                {
                    try
                    {
                        this.Invoke(RaiseScrollingFinishedDelegate);
                    }
                    catch
                    {
                    }
                }
                // Applies the last movement between the final MouseMove and the release.
                currentPosition += currentTouch - lastTouch;                
                setTop();
            }
        }

        /// <summary>
        /// Used on every free-running tick: a snap target takes precedence, and the out-of-range
        /// check runs only when no snap started.
        /// </summary>
        private bool DoBouncing()
        {
            bool bouncing = false;
            if (SnapItems)
                bouncing = ChechForControlBouncing();
            if (!bouncing) bouncing = CheckForBouncing();
            return bouncing;
        }

        /// <summary>
        /// Checks if List is out of valid range and then sets the List to bouncing mode
        /// </summary>
        /// <returns>True if currently bouncing</returns>
        private bool CheckForBouncing()
        {            
            // The timestamp is reset even when no bounce results; it matters only after a true
            // return.
            bouncingStarted = Environment.TickCount;
            if (SnapItems)
            {
                // With snapping on, the allowed range widens by SnappingPosition at both ends, so
                // the first and last items can sit at the snap line.
                if (currentPosition < upperBoundary - SnappingPosition)
                {
                    from = currentPosition;                    
                    to = upperBoundary - SnappingPosition;
                    return true;
                }
                else if (currentPosition > SnappingPosition)
                {
                    from = currentPosition;
                    to = SnappingPosition;                    
                    return true;
                }
            }
            else
            {
                // Without snapping the valid range is upperBoundary to 0: with upperBoundary -400,
                // a position of 30 bounces back to 0 and -450 bounces to -400.
                if (currentPosition < upperBoundary)
                {
                    from = currentPosition;
                    to = upperBoundary;
                    return true;
                }
                else if (currentPosition > 0)
                {
                    from = currentPosition;
                    to = 0;
                    return true;
                }                
            }
            return false;
        }
        
        /// <summary>
        /// Scrolling of the list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imageHolder_MouseMove(object sender, MouseEventArgs e)
        {
            // A mouse moving with no button held is no touch: only a drag scrolls.
            if (e.Button == MouseButtons.None) return;
            //initialize values
            lastTouch = currentTouch;
            // Once the pointer moves past ClickThreshold the press is no longer a click, so the
            // item gets a single OnMouseUp with false.
            currentTouch = ListDirection == ListDirection.Vertical ? PointToClient(Control.MousePosition).Y : PointToClient(Control.MousePosition).X;            if (!mouseUpWasSent && Math.Abs(initialTouch-currentTouch )> style.ClickThreshold && currentItemClickedOn != null)
            {
                mouseUpWasSent = true;
                currentItemClickedOn.OnMouseUp(e, false);
            }
            //!move picture
            currentPosition += currentTouch - lastTouch;
            // setTop applies currentPosition to Top (vertical) or Left, through Invoke when called
            // off the UI thread. It places the indicator in proportion to the offset: -200 with
            // upperBoundary -400 puts it halfway along its track.
            setTop();
        }        /// <summary>
        /// Locate ListItem at position
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns>Item at position - null, if none is at position</returns>
        private SmartListItemBase GetItemAt(int x, int y)
        {
            // Each item covers Position through Position + Size inclusive, so at a shared edge
            // Find returns the earlier item: 50 with items at 0 (size 50) and at 50 picks the
            // first. Coordinates before 0 or past the last item give null.
            if (ListDirection == ListDirection.Vertical)
                return Items.Find(i => i.Position <= y && i.Size >= y - i.Position);
            else
                return Items.Find(i => i.Position <= x && i.Size >= x - i.Position);
        }
        #endregion
        #endregion

        #region Item Management

        /// <summary>
        /// Adds ListItems to the List
        /// </summary>
        /// <param name="item">SmartListItem</param>
        /// <returns>added element</returns>
        public SmartListItemBase AddItem(SmartListItemBase item)
        {
            #region Item cannot be at different lists at the same time
            // An item already owned by a list is detached through its OnRemoved before being
            // attached here.
            if (item.ParentList != null)
                item.OnRemoved();
            #endregion
            item.OnAdded(this);
            Items.Add(item);
            // In setup mode the layout waits until ExitSetupMode, so many items can be added with
            // one Recreate.
            if (!setUpMode)
                Recreate();
            return item;
        }
        public SmartListItemBase AddItemAt(SmartListItemBase item, int index)
        {
            #region Item cannot be at different lists at the same time
            if (item.ParentList != null)
                item.OnRemoved();
            #endregion
            item.OnAdded(this);
            // Insert throws ArgumentOutOfRangeException for an index below 0 or above the item
            // count.
            Items.Insert(index, item);
            if (!setUpMode)
                Recreate();

            return item;
        }
        /// <summary>
        /// Returns -1 when the item is not in this list.
        /// </summary>
        public int GetIndexOf(SmartListItemBase item)
        {
            return Items.IndexOf(item);
        }
        /// <summary>
        /// Recreate and redraw Control
        /// </summary>
        public override void Recreate()
        {
            // Recreate does nothing while EnterSetupMode is in effect. During the rebuild the same
            // flag blocks nested Recreate and RedrawItem calls.
            if (setUpMode) return;

            setUpMode = true;

            // Layout comes first: the positions and totalSize feed the bitmap size below.
            GatherInfos();
            if (ListDirection == ListDirection.Vertical)
            {
                // Both sides are kept at least 1 pixel, so an empty list still gets a valid
                // bitmap.
                imageHolder.Width = Math.Max(1, Width);
                imageHolder.Height = Math.Max(1, totalSize);
                scrollIndicator.Width = style.ScrollIndicatorWidth;
                scrollIndicator.Left = ClientSize.Width - style.ScrollIndicatorWidth;

            }
            else
            {
                imageHolder.Height =Math.Max(1, Height);
                imageHolder.Width = Math.Max(1, totalSize);
                scrollIndicator.Height = style.ScrollIndicatorWidth;
                scrollIndicator.Top = ClientSize.Height - style.ScrollIndicatorWidth;
            }            doubleBuffered = ImagingHelper.Instance.RecreateDoubleBuffer(imageHolder);
            // The buffer is rebuilt for the new size, cleared to black, and then every item is
            // painted at its Position.
            ImagingHelper.Instance.ClearDoubleBuffer(imageHolder, Color.Black);
            foreach (SmartListItemBase item in Items)

            {
                DrawItem(item);
            }

            // Assigning the buffer as Image makes the PictureBox show the new paint.
            imageHolder.Image = ImagingHelper.Instance.GetDoubleBuffer(imageHolder);
            //!start Animation
            setUpMode = false;
            // Animating after a rebuild lets the next tick pull currentPosition back into range if
            // the content shrank.
            animate = true;
        }

        /// <summary>
        /// Draws Item onto the Double-Buffer
        /// </summary>
        /// <param name="item"></param>
        private void DrawItem(SmartListItemBase item)
        {
            // Items span the whole cross axis of the control and their own Size along the scroll
            // axis.
            Rectangle targetPosition;
            if(ListDirection == UI.ListDirection.Vertical)
                targetPosition = new Rectangle(0, item.Position, Width, item.Size);
            else
                targetPosition = new Rectangle(item.Position, 0, item.Size, Height);
            item.Draw(targetPosition, doubleBuffered);
        }

        /// <summary>
        /// Removes item from list
        /// </summary>
        /// <param name="item"></param>
        public void RemoveItem(SmartListItemBase item)
        {
            // The item is told it was removed even when it was not in this list.
            Items.Remove(item);
            item.OnRemoved();
            if (!setUpMode)
                Recreate();
        }
        /// <summary>
        /// Collects Informations about the Items: Size and Position
        /// </summary>
        private void GatherInfos()
        {
            // Positions are cumulative: sizes 150, 200 and 250 give positions 0, 150 and 350 and a
            // totalSize of 600.
            totalSize = 0;
            //! foreach element in itemlist: EnsureCorrectInfo(), set Position, raise totalSize
            foreach (SmartListItemBase item in Items)
            {
                item.EnsureCorrectInfo();
                item.Position = totalSize;
                totalSize += item.Size;
            }
            //! raise upperBoundary if container wasn't able to fit all Items.

            if (ListDirection == UI.ListDirection.Vertical)
                upperBoundary = Math.Min(0, Height - totalSize);
            else
                upperBoundary = Math.Min(0, Width - totalSize);

            //!position scrollIndicator if neccessary
            if (upperBoundary < 0)
            {
                // The indicator appears only when the content overflows and ShowScrollIndicator is
                // on.
                scrollIndicator.Visible = ShowScrollIndicator;
                if (ListDirection == UI.ListDirection.Vertical)
                {
                    // With Height 300 and totalSize 600, upperBoundary is -300, so the length
                    // Height + upperBoundary is 0; the clamp to between 80 and Height then makes
                    // it 80.
                    scrollIndicator.Height = (int)(Height + upperBoundary);
                    scrollIndicator.Height = Math.Min(Height, Math.Max(80, scrollIndicator.Height));
                }
                else
                {
                    scrollIndicator.Width = (int)(Width + upperBoundary);
                    scrollIndicator.Width = Math.Min(Width, Math.Max(80, scrollIndicator.Width));
                }
            }
            else 
                scrollIndicator.Visible = false;
        }

        /// <summary>
        /// Default Secondard Font 
        /// </summary>
        public Font SecondaryFont
        {
            get { return secondaryFont; }
            set { secondaryFont = value; }
        }
        protected override void OnResize(EventArgs e)
        {
            // Only the cross axis of the PictureBox follows the new size here; Recreate then lays
            // out and repaints for it.
            if (ListDirection == ListDirection.Vertical)
            {
                imageHolder.Width = Width;
                scrollIndicator.Left = Width - scrollIndicator.Width;
            }
            else
            {
                imageHolder.Height = Height;
                scrollIndicator.Left = Width - scrollIndicator.Width;
            }


            Recreate();
            base.OnResize(e);
        }
        #endregion
        #region Public Methods
        #region proteced methods
        /// <summary>
        /// Repaints one item in place using the positions from the last GatherInfos. It is skipped
        /// during setup or before a buffer exists.
        /// </summary>
        internal void RedrawItem(SmartListItemBase item)
        {
            if (!setUpMode && ImagingHelper.Instance.DoubleBufferExists(imageHolder) )
            {
                DrawItem(item);
                imageHolder.Image = ImagingHelper.Instance.GetDoubleBuffer(imageHolder);
            }
        }
        #endregion
        /// <summary>
        /// Unselect is called on the previous item even when that same item is being selected
        /// again.
        /// </summary>
        internal void Select(SmartListItemBase item)
        {
            if (currentSelected != null) currentSelected.Unselect();
            currentSelected = item;
        }
        #region public methods
        public void Clear()
        {
            // Every item is detached before the list empties.
            foreach (SmartListItemBase item in Items)
                item.OnRemoved();
            Items.Clear();
            currentSelected = null;
            if (!setUpMode)
            {                
                // Outside setup mode the scroll offset returns to 0 before the rebuild; in setup
                // mode the offset is left as it is.
                currentPosition = 0;
                setTop();                
                Recreate();
            }
                
        }
        /// <summary>
        /// ReleaseDoubleBuffer detaches the Image before releasing the buffer, so the PictureBox no
        /// longer holds it.
        /// </summary>
        public int ItemCount {get {return Items.Count; }}        public override void ReleaseDoubleBuffer()        {            imageHolder.Image = null;            ImagingHelper.Instance.ReleaseDoubleBuffer(imageHolder);                    }
        #endregion
        #region public properties
        public bool SnapItems { get { return snapItems; } set { snapItems = value; } }
        public bool ShowScrollIndicator { get { return showScrollIndicator; } set { showScrollIndicator = value; } }
        /// <summary>
        /// Looks up the item lying SnappingAccuracyConstant pixels into the visible area: 120 with
        /// currentPosition -300 checks bitmap position 420.
        /// </summary>
        public SmartListItemBase GetSnappedItem()
        {
            if (ListDirection == ListDirection.Vertical)
                return GetItemAt(0, (int)(SnappingAccuracyConstant - currentPosition));
            else
                return GetItemAt((int)(SnappingAccuracyConstant - currentPosition), 0);
        }
        /// <summary>
        /// Starts a bounce that brings the selected item's start to SnappingPosition, whatever the
        /// current velocity.
        /// </summary>
        internal void SnapSelectedItem()
        {
            if (SelectedItem != null)
            {
                bouncingStarted = Environment.TickCount;
                from = currentPosition;
                to = SnappingPosition - SelectedItem.Position;
                animate = true;
                bouncing = true;
            }
        }
        /// <summary>
        /// Direction of List
        /// </summary>
        public ListDirection ListDirection
        {
            get { return _listDirection; }
            // Every direction change triggers a full Recreate along the new axis.
            set 
            { 
                _listDirection = value;
                Recreate();
            }
        }
        /// <summary>
        /// Forwarded to the PictureBox, which receives the pointer input over the list.
        /// </summary>
        public override ContextMenu ContextMenu
        {
            get { return imageHolder.ContextMenu; }
            set { imageHolder.ContextMenu = value; }
        }

        /// <summary>
        /// Repaints every item at its current position, with no new layout and no setup-mode check.
        /// </summary>
        public void RefreshAllItems()
        {            foreach (SmartListItemBase item in Items)
            {
                DrawItem(item);
            }            imageHolder.Image = ImagingHelper.Instance.GetDoubleBuffer(imageHolder);

        }
        #endregion
        #endregion
    }
}
