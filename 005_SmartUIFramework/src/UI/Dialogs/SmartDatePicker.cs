/*
 * A modal dialog that shows a calendar over a dimmed backdrop and returns the picked date along
 * with the menu button that closed it. The static Show overloads build an args object, construct
 * the dialog, run it modally and read Result before it is disposed. The constructor paints the
 * backdrop, sets up the two menu items and preselects the date. The entrance and exit overrides
 * slide the calendar vertically in and out.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SmartUIFramework.Animations.Presets;
using SmartUIFramework.Animations;
using SmartUIFramework.Imaging;


namespace SmartUIFramework.UI.Dialogs
{
    public partial class SmartDatePicker : SmartForm
    {
        private SmartDatePicker(SmartDateTimePickerArgs args)
        {
            InitializeComponent();

            this.Text = args.Title;

            //Hintergrund grau malen
            Graphics g = Graphics.FromImage(back.Image);
            // Stretches a 1x1 black bitmap over the whole client area at alpha 120, darkening
            // back's image.
            ImagingHelper.Instance.DrawAlpha(g, ResourceManager.Instance.CreateOneColorBitmap(Color.Black), 120, new Rectangle(0, 0, ClientSize.Width, ClientSize.Height), new Rectangle(0, 0, 1, 1));
            g.Dispose();

            // Runs after InitializeComponent, so the caller's menu texts replace the designer
            // defaults.
            InitMenu(args);            
    
            smartCaleder1.SelectedDate = args.Date;
        }

        private void InitMenu(SmartDateTimePickerArgs args)
        {
            // A menu item given a null or empty text is disabled and blanked, so it cannot raise
            // Click.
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
            List<Animation> anis = new List<Animation>();
            // The animation takes its target from the current Top before the next line moves the
            // calendar off-screen. With client height 268, calendar height 193 and Top 75, it
            // slides from 461 to 75.
            anis.Add(AnimationManager.Add(new YCoordAnimation(ClientSize.Height + smartCaleder1.Height, smartCaleder1.Top, 0.25f, smartCaleder1, true)));
            smartCaleder1.Top = ClientSize.Height + smartCaleder1.Height;
            duration = 0.25f;
            return anis;
        }

        protected override float AnimateExit()
        {
            AnimationManager.Add(new YCoordAnimation(smartCaleder1.Top, ClientSize.Height + smartCaleder1.Height, 0.25f, smartCaleder1, false)).Play();
            // This is a little longer than the 0.25 second slide.
            return 0.26f;
        }

        private SmartDateTimePickerResult result;
        private void LeftMenu_Click(object sender, EventArgs e)
        {
            Result = new SmartDateTimePickerResult(DialogBoxButton.Left, smartCaleder1.SelectedDate);
            Close();
        }

        public SmartDateTimePickerResult Result
        {
            get { return result; }
            set { result = value; }
        }

        private void RightMenu_Click(object sender, EventArgs e)
        {
            Result = new SmartDateTimePickerResult(DialogBoxButton.Right, smartCaleder1.SelectedDate);
            Close();
        }

        public static SmartDateTimePickerResult Show(string title, string left, string right)
        {
            return Show(new SmartDateTimePickerArgs(title, "", left, right));
        }

        public static SmartDateTimePickerResult Show(string title, string left, string right, DateTime selectedDate)
        {
            return Show(new SmartDateTimePickerArgs(title, "", left, right, selectedDate));
        }

        public static SmartDateTimePickerResult Show(SmartDateTimePickerArgs smartDatePickerArgs)
        {
            using (SmartDatePicker dp = new SmartDatePicker(smartDatePickerArgs))
            {
            dp.ShowDialog();
            // Result is read before disposal and stays at its default if the dialog closes without
            // either menu click.
            return dp.Result;
            }
        }
    }
}
