/*
 * Base form that slides its child controls in the first time it is activated and out again when it
 * closes, over a screenshot of what lay behind it. OnLoad builds the entrance animations, disables
 * the first two menu items and appends a WaitAnim; OnActivated starts them, and the WaitAnim calls
 * RaiseEntranceAnimationFinished to restore the menu items. Close disables the menu, starts the
 * exit slides and a WaitAnim that calls CloseFinal. CloseFinal releases the double buffers of
 * SmartControl descendants, copies the stored dialog result to the base form and closes it.
 */
using System;
using System.Windows.Forms;
using SmartFramework;
using Microsoft.WindowsCE.Forms;
using System.Drawing;
using SmartUIFramework.Imaging;
using SmartUIFramework.Animations;
using SmartUIFramework.Animations.Presets;
using System.Collections.Generic;

using SmartFramework.Phone;

namespace SmartUIFramework.UI
{
    public class SmartForm : Form
    {
        protected PictureBox back;

        /// <summary>
        /// Set by Close, so that further calls made while the exit animation runs do nothing.
        /// </summary>
        protected internal bool isClosing;

        protected SmartHeader header;

        protected bool animateEntrance = true;
        protected bool animateExit = true;

        /// <summary>
        /// OnActivated runs each time the form regains focus, and this flag keeps the entrance to
        /// the first activation.
        /// </summary>
        protected internal bool firstStartup = true;

        protected float EntranceAnimationDuration = 0.25f;
        protected float ExitAnimationDuration = 0.25f;
        /// <summary>
        /// Static, so HideSIP, ShowSIP and EnableSIP act on one input panel shared by every
        /// SmartForm.
        /// </summary>
        protected internal static InputPanel SIP = new InputPanel();

        /// <summary>
        /// Enabled states of the first two menu items, saved in OnLoad and restored once the
        /// entrance ends.
        /// </summary>
        bool leftMenuEnabled;
        bool rightMenuEnabled;

        private DialogResult smartDialogResult = DialogResult.None;

        private List<Animation> entranceAnimations;

        public SmartForm()
        {
            
            // Only the first SmartForm constructed is stored here, because later forms see a value
            // that is already set.
            if (TimingManager.ControlToInvokeOn == null)
                TimingManager.ControlToInvokeOn = this;
            
            back = new PictureBox();
            back.Dock = DockStyle.Fill;
            back.Parent = this;
            // The captured screen area under the form becomes its backdrop, so the controls seem
            // to slide in over the screen it covers.
            back.Image = ImagingHelper.Instance.CaptureScreen(base.RectangleToScreen(back.Bounds));

        }

        protected override void OnActivated(EventArgs e)
        {
            if (firstStartup)
            {
                firstStartup = false;

                // Puts the captured backdrop behind every other child, so the moving controls draw
                // on top of it.
                back.SendToBack();

                if (animateEntrance)
                {
                    entranceAnimations.ForEach(a =>
                    {
                        AnimationManager.Add(a);
                        a.Play();
                    });
                }
                else
                    RaiseEntranceAnimationFinished();
            }
            base.OnActivated(e);
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
        }

        /// <summary>
        /// Overrides may return their own animations; the duration they set decides when the
        /// trailing WaitAnim fires.
        /// </summary>
        protected virtual List<Animation> AnimateEntrance(out float duration)
        {
            duration = EntranceAnimationDuration;
            // back is excluded so the backdrop stays still; the header slides vertically and the
            // other controls horizontally.
            return AnimationFactory.AnimateEntrance(this, EntranceAnimationDuration, header, back);
        }

        /// <summary>
        /// Hides Form.DialogResult. Assigning through a SmartForm reference only stores the value,
        /// and CloseFinal copies it to the base form just before closing.
        /// </summary>
        public DialogResult DialogResult
        {
            get
            {
                return smartDialogResult;
            }
            set
            {
                smartDialogResult = value;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            if (Menu != null)
            {
                if(Menu.MenuItems.Count > 0)
                {
                    // The soft key is disabled during the entrance so it can't be pressed
                    // mid-animation.
                    leftMenuEnabled = Menu.MenuItems[0].Enabled;
                    Menu.MenuItems[0].Enabled = false;
                    Menu.MenuItems[0].Click += new EventHandler(menuItemVibrator_Click);
                }
                if(Menu.MenuItems.Count > 1)
                {
                    rightMenuEnabled = Menu.MenuItems[1].Enabled;
                    Menu.MenuItems[1].Click += new EventHandler(menuItemVibrator_Click);
                    Menu.MenuItems[1].Enabled = false;
                }
            }

            if (animateEntrance)
            {
                float duration;
                entranceAnimations = AnimateEntrance(out duration);
                entranceAnimations.ForEach(a => a.Reset(true));

                //wait animation at the end
                entranceAnimations.Add(new WaitAnim(duration + 0.01f, RaiseEntranceAnimationFinished, this));
            }

            base.OnLoad(e);
        }

        private void menuItemVibrator_Click(object sender, EventArgs e)
        {
            LED.Instance.Vibrate(30);
        }

        /// <summary>
        /// Runs from the WaitAnim after the entrance, or at once from OnActivated when
        /// animateEntrance is false.
        /// </summary>
        void RaiseEntranceAnimationFinished()
        {
            if (Menu != null)
            {
                if (Menu.MenuItems.Count > 0)
                {
                    Menu.MenuItems[0].Enabled = leftMenuEnabled;
                }
                if (Menu.MenuItems.Count > 1)
                {
                    Menu.MenuItems[1].Enabled = rightMenuEnabled;
                }
            }
            EntranceAnimationFinished();
        }

        protected virtual void EntranceAnimationFinished()
        {
            
        }

        /// <summary>
        /// Hides Form.Close. Only the first call does anything, because isClosing is set before the
        /// exit starts.
        /// </summary>
        protected void Close()
        {
            if (isClosing)
                return;

            isClosing = true;

            if (animateExit)
            {
                //disable menu
                if (Menu != null)
                {
                    if (Menu.MenuItems.Count > 0)
                    {
                        Menu.MenuItems[0].Enabled = false;
                    }
                    if (Menu.MenuItems.Count > 1)
                    {
                        Menu.MenuItems[1].Enabled = false;
                    }
                }                

                // Pads the wait by three minimum frame times. With a 0.25 s exit and MinFrameTicks
                // of 20, the form closes after 0.25 + 60/1000 = 0.31 s.
                float exitDuration = AnimateExit() + 3 * TimingManager.MinFrameTicks / 1000f;
                AnimationManager.Add(new WaitAnim(exitDuration, CloseFinal, this)).Play();
            }
            else
                CloseFinal();
        }

        protected virtual void CloseFinal()
        {
            ReleaseControl(this);
            base.DialogResult = smartDialogResult;
            
            base.Close();
        }

        /// <summary>
        /// Walks the control tree depth-first, so nested SmartControls release their buffers as
        /// well.
        /// </summary>
        private void ReleaseControl(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                if (control is SmartControl)
                    (control as SmartControl).ReleaseDoubleBuffer();
                ReleaseControl(control);
            }
        }

        /// <summary>
        /// Close waits for the returned length, so an override must return the duration of its own
        /// exit animation.
        /// </summary>
        protected virtual float AnimateExit()
        {
            AnimationFactory.AnimateExit(this, ExitAnimationDuration, header, back);
            return ExitAnimationDuration;
        }

        public static void HideSIP()
        {
            SIP.Enabled = false;
        }

        public static void ShowSIP()
        {
            SIP.Enabled = true;
        }

        public static void EnableSIP(bool enable)
        {
            SIP.Enabled = enable;
        }

        protected override void Dispose(bool disposing)
        {
            // The form owns the screenshot taken in the constructor and disposes it here.
            if(back.Image != null)
                back.Image.Dispose();
            base.Dispose(disposing);
        }
    }
}
