/*
 * A modal time-of-day dialog. The static Show methods build the form, show it and return its
 * Result. Two snapping lists, hours 00–23 and minutes 00–59, feed currentHours and currentMinutes,
 * and the label at the top mirrors them. A left or right menu click combines those values with the
 * date of the default value and closes the dialog. Scroll events only count once the entrance
 * animation has finished.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using SmartUIFramework.Animations;
using SmartUIFramework.Animations.Presets;
using SmartUIFramework.Imaging;
using SmartUIFramework.ListItems;

namespace SmartUIFramework.UI.Dialogs
{
    public class SmartTimePicker : SmartForm
    {
        /// <summary>
        /// Hour and minute being picked. They start from the argument's time and change only after
        /// a list finishes snapping.
        /// </summary>
        private int currentHours;
        int currentMinutes;
        private DateTime defaultDateTime;
        private MainMenu mainMenu1;
        private Panel pnlContent;
        private SmartList listMinutes;
        private SmartList listHours;
        private Label lblCurrentTime;
        private Label lblTitle;
        private MenuItem LeftMenu;
        private MenuItem RightMenu;
        /// <summary>
        /// Set once the entrance animation ends. Until then the scroll handlers ignore snaps, so
        /// list setup and the slide-in cannot change the time.
        /// </summary>
        private bool dialogIsShown = false;
        private IContainer components = null;

        SmartDateTimePickerResult result;
        /// <summary>
        /// Stays null unless a menu click handler assigns it before the dialog closes.
        /// </summary>
        public SmartDateTimePickerResult Result { get => result; set => result = value; }

        public static SmartDateTimePickerResult Show(string title, string description, string left, string right)
        {
            return Show(new SmartDateTimePickerArgs(title, description, left, right));
        }

        public static SmartDateTimePickerResult Show(string title, string description, string left, string right,
            DateTime selectedDateTime)
        {
            return Show(new SmartDateTimePickerArgs(title, description, left, right, selectedDateTime));
        }

        public static SmartDateTimePickerResult Show(SmartDateTimePickerArgs smartTimePickerArgs)
        {
            // The using block disposes the form once the modal ShowDialog call returns and the
            // result has been read.
            using (SmartTimePicker dialog = new SmartTimePicker(smartTimePickerArgs))
            {
            dialog.ShowDialog();
            return dialog.Result;
            }
        }

        private SmartTimePicker(SmartDateTimePickerArgs args)
        {
            InitializeComponent();

            // Dims the inherited background image by stretching a 1x1 black bitmap over the whole
            // client area with alpha 120.
            Graphics g = Graphics.FromImage(back.Image);
            ImagingHelper.Instance.DrawAlpha(g,
                ResourceManager.Instance.CreateOneColorBitmap(Color.Black),
                120,
                new Rectangle(0, 0, ClientSize.Width, ClientSize.Height),
                new Rectangle(0, 0, 1, 1));
            g.Dispose();

            currentHours = args.Date.Hour;
            currentMinutes = args.Date.Minute;
            lblCurrentTime.Text = currentHours.ToString("00") + ":" + currentMinutes.ToString("00");

            // The lists are filled while currentHours and currentMinutes still hold the argument's
            // time, so the matching items start out selected before snapping.
            InitLists();

            listHours.SnapSelectedItem();
            listMinutes.SnapSelectedItem();

            currentHours = args.Date.Hour;
            currentMinutes = args.Date.Minute;

            lblTitle.Text = args.Description;
            Text = args.Title;

            InitMenu(args);

            this.defaultDateTime = args.Date;

            lblCurrentTime.ForeColor = lblTitle.ForeColor = AppHelper.Style.SmartTimePickerStyle.TextColor;
            pnlContent.BackColor = AppHelper.Style.SmartTimePickerStyle.BackColor;

            // Both lists share the same snapping settings, derived from the hours list's height.
            // With the designer height of 212, the accuracy constant is 106.
            listMinutes.SnappingAccuracyConstant = listHours.SnappingAccuracyConstant =
                listHours.Height/2;

            // Places the snap point so an item is centred vertically in the list. For example,
            // with a 212-pixel list and a 60-pixel item style, this gives 106 - 30 = 76.
            listMinutes.SnappingPosition = listHours.SnappingPosition =
                (int) ((listHours.Height/2f) - (AppHelper.Style.SmartTimePickerStyle.ListItemLabelStyle.Height/2f));
        }

        private void InitMenu(SmartDateTimePickerArgs args)
        {
            // A null or empty caption disables that menu item and blanks its text.
            LeftMenu.Enabled = !string.IsNullOrEmpty(args.LeftMenu);
            RightMenu.Enabled = !string.IsNullOrEmpty(args.RightMenu);

            if (LeftMenu.Enabled)
                LeftMenu.Text = args.LeftMenu;
            else
                LeftMenu.Text = "";
            if (RightMenu.Enabled)
                RightMenu.Text = args.RightMenu;
            else
                RightMenu.Text = "";
        }

        protected override List<Animation> AnimateEntrance(out float duration)
        {
            List<Animation> animList = new List<Animation>();
            // The end point is read from pnlContent.Top before the next line moves the panel, so
            // the panel slides up from below the form to its docked position.
            animList.Add(new YCoordAnimation(ClientSize.Height + pnlContent.Height, pnlContent.Top, 0.25f, pnlContent, true));
            pnlContent.Top = ClientSize.Height + pnlContent.Height;
            duration = 0.25f;
            return animList;
        }
        protected override float AnimateExit()
        {
            AnimationManager.Add(new YCoordAnimation(pnlContent.Top, ClientSize.Height + pnlContent.Height, 0.25f, pnlContent, false)).Play();
            // Reports 0.26 seconds, slightly longer than the 0.25-second slide-down, so the
            // caller's wait covers the whole animation.
            return 0.26f;
        }

        private void InitLists()
        {
            // Both lists stay in setup mode while all 24 and 60 items are added, and leave it
            // together afterwards.
            listHours.EnterSetupMode();
            listMinutes.EnterSetupMode();

            SmartListItemLabel l;
            for (int i = 0; i < 24; i++)
            {
                l = GetNewLabel();
                l.Text = i.ToString("00");
                // The Tag holds the numeric value that the scroll handlers cast back to int.
                l.Tag = i;
                listHours.AddItem(l);
                if (i == currentHours)
                    l.Select();
            }
            for (int i = 0; i < 60; i++)
            {
                l = GetNewLabel();
                l.Text = i.ToString("00");
                l.Tag = i;
                listMinutes.AddItem(l);
                if (i == currentMinutes)
                    l.Select();
            }

            listHours.ExitSetupMode();
            listMinutes.ExitSetupMode();
        }

        private SmartListItemLabel GetNewLabel()
        {
            SmartListItemLabel l = new SmartListItemLabel();
            l.ChangeStyle(AppHelper.Style.SmartTimePickerStyle.ListItemLabelStyle);
            l.Selectable = true;
            l.Clickable = false;
            l.ShowSecondaryText = false;
            l.Clickable = false;
            return l;
        }

        private void listHours_ScrollingFinished()
        {
            // Reads the item at the snap point. A null result or a snap before the dialog is shown
            // leaves the time unchanged.
            SmartListItemLabel l = listHours.GetSnappedItem() as SmartListItemLabel;
            if (dialogIsShown && l != null)
            {
                l.Select();
                currentHours = (int) l.Tag;
                lblCurrentTime.Text = currentHours.ToString("00") + ":" + currentMinutes.ToString("00");
            }
        }

        private void listMinutes_ScrollingFinished()
        {
            SmartListItemLabel l = listMinutes.GetSnappedItem() as SmartListItemLabel;
            if (dialogIsShown && l != null)
            {
                l.Select();
                currentMinutes = (int) l.Tag;
                lblCurrentTime.Text = currentHours.ToString("00") + ":" + currentMinutes.ToString("00");
            }
        }

        protected override void EntranceAnimationFinished()
        {
            dialogIsShown = true;
            base.EntranceAnimationFinished();
        }

        private void LeftMenu_Click(object sender, EventArgs e)
        {
            // Keeps the year, month and day of the default value, uses the picked hour and minute,
            // and sets seconds to zero.
            Result = new SmartDateTimePickerResult(DialogBoxButton.Left,
                new DateTime(defaultDateTime.Year, defaultDateTime.Month, defaultDateTime.Day, 
                currentHours, currentMinutes, 0));
            Close();
        }

        private void RightMenu_Click(object sender, EventArgs e)
        {
            // Builds the same value as the left click and differs only in which button it reports.
            Result = new SmartDateTimePickerResult(DialogBoxButton.Right,
                new DateTime(defaultDateTime.Year, defaultDateTime.Month, defaultDateTime.Day,
                currentHours, currentMinutes, 0));
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on explicit disposal, then lets the base form
            // release its own resources.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a 328-pixel content panel docked at the bottom holds the title and time
        /// labels plus the two 140-wide lists side by side. Each list has its ScrollingFinished
        /// handler wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new MainMenu();
            this.LeftMenu = new MenuItem();
            this.RightMenu = new MenuItem();
            this.pnlContent = new Panel();
            this.listMinutes = new SmartList();
            this.listHours = new SmartList();
            this.lblCurrentTime = new Label();
            this.lblTitle = new Label();
            this.pnlContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.LeftMenu);
            this.mainMenu1.MenuItems.Add(this.RightMenu);
            // 
            // LeftMenu
            // 
            this.LeftMenu.Text = "LeftMenu";
            this.LeftMenu.Click += new EventHandler(this.LeftMenu_Click);
            // 
            // RightMenu
            // 
            this.RightMenu.Text = "RightMenu";
            this.RightMenu.Click += new EventHandler(this.RightMenu_Click);
            // 
            // pnlContent
            // 
            this.pnlContent.Controls.Add(this.listMinutes);
            this.pnlContent.Controls.Add(this.listHours);
            this.pnlContent.Controls.Add(this.lblCurrentTime);
            this.pnlContent.Controls.Add(this.lblTitle);
            this.pnlContent.Dock = DockStyle.Bottom;
            this.pnlContent.Location = new Point(0, 368);
            this.pnlContent.Name = "pnlContent";
            this.pnlContent.Size = new Size(480, 328);
            // 
            // listMinutes
            // 
            this.listMinutes.SnapItems = true;
            this.listMinutes.Font = new Font("Tahoma", 32F, FontStyle.Regular);
            this.listMinutes.Location = new Point(240, 96);
            this.listMinutes.Name = "listMinutes";
            this.listMinutes.ShowScrollIndicator = false;
            this.listMinutes.Size = new Size(140, 212);
            this.listMinutes.SnappingAccuracyConstant = 106;
            this.listMinutes.SnappingPosition = 53;
            this.listMinutes.TabIndex = 3;
            this.listMinutes.Text = "smartList1";
            this.listMinutes.ScrollingFinished += new Action(this.listMinutes_ScrollingFinished);
            // 
            // listHours
            // 
            this.listHours.SnapItems = true;
            this.listHours.Font = new Font("Tahoma", 32F, FontStyle.Regular);
            this.listHours.Location = new Point(100, 96);
            this.listHours.Name = "listHours";
            this.listHours.ShowScrollIndicator = false;
            this.listHours.Size = new Size(140, 212);
            this.listHours.SnappingAccuracyConstant = 106;
            this.listHours.SnappingPosition = 53;
            this.listHours.TabIndex = 3;
            this.listHours.Text = "smartList1";
            this.listHours.ScrollingFinished += new Action(this.listHours_ScrollingFinished);
            // 
            // lblCurrentTime
            // 
            this.lblCurrentTime.Dock = DockStyle.Top;
            this.lblCurrentTime.Font = new Font("Tahoma", 16F, FontStyle.Regular);
            this.lblCurrentTime.Location = new Point(0, 40);
            this.lblCurrentTime.Name = "lblCurrentTime";
            this.lblCurrentTime.Size = new Size(480, 53);
            this.lblCurrentTime.Text = "14:20";
            // 
            // lblTitle
            // 
            this.lblTitle.Dock = DockStyle.Top;
            this.lblTitle.Location = new Point(0, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(480, 40);
            this.lblTitle.Text = "Zeit auswählen";
            // 
            // SmartTimePicker
            // 
            this.AutoScaleDimensions = new SizeF(192F, 192F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(480, 696);
            this.ControlBox = false;
            this.Controls.Add(this.pnlContent);
            this.Location = new Point(0, 52);
            this.Menu = this.mainMenu1;
            this.Name = "SmartTimePicker";
            this.Text = "SmartTimePicker";
            this.pnlContent.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
