/*
 * Shows a modal dialog whose content panel slides up from the bottom of a darkened form, and
 * returns the user's choice as a MessageBoxResult. The static Show overloads build a
 * MessageBoxParams and call Show(param), which constructs the form, runs ShowDialog and reads
 * Result before the using block disposes it. The constructor fills the panel from the parameters
 * in a fixed order: title and text, then the radios, checkboxes or input box, then the optional
 * don't-ask-again checkbox. It sizes the panel to its children and re-sizes it whenever the soft
 * keyboard is toggled. Either soft key calls SetResult, which copies the controls' state into
 * Result and closes the form unless a numeric entry fails to parse.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SmartUIFramework.Animations;
using SmartUIFramework.Animations.Presets;
using SmartUIFramework.Imaging;
using SmartUIFramework.Imaging.Native;
using Microsoft.WindowsCE.Forms; 

namespace SmartUIFramework.UI.Dialogs
{
    /// <summary>
    /// Provides for a common Windows Mobile application dialog
    /// </summary>
    public class SmartMessageBox : SmartForm
    {
        /// <summary>
        /// Unscaled row height for every checkbox and radio button; each use multiplies it by the
        /// DPI factor, so a factor of 2 gives 90-pixel rows.
        /// </summary>
        private const int CheckBoxHeight = 45;

        private Panel pnlContent	;
        private MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem mnuLeft;
        private Label lblText;
        private Label lblTitle;
        private System.Windows.Forms.MenuItem mnuRight;

        /// <summary>
        /// Kept for the form's lifetime because SetResult reads the dialog kind and the
        /// don't-ask-again caption again when a soft key is pressed.
        /// </summary>
        private MessageBoxParams param;
        /// <summary>
        /// The radio buttons and checkboxes created by InitRadios and InitBoxes, kept so SetResult
        /// can read their Checked and Tag values.
        /// </summary>
        private List<RadioButton> radios = new List<RadioButton>();
        private List<CheckBox> checkBoxes = new List<CheckBox>();

        /// <summary>
        /// Created only when the don't-ask-again caption is non-empty and null otherwise; the input
        /// branches of SetResult test for null before reading it.
        /// </summary>
        private CheckBox dontAskMeAgain;
        private TextBox inputTextBox;
        /// <summary>
        /// Stays null until a soft-key handler calls SetResult, so a dialog closed any other way
        /// makes Show return null.
        /// </summary>
        private MessageBoxResult m_Result;


        private SmartMessageBox(MessageBoxParams param)
        {
            InitializeComponent();

            //Nasty transparency trick 
            Graphics g = Graphics.FromImage(this.back.Image);
            // Darkens the form's background image by blending a one-color black bitmap over the
            // whole client area at level 120, stretched from a 1x1 source; the Graphics is
            // disposed once the drawing is done.
            ImagingHelper.Instance.DrawAlpha(g,
                ResourceManager.Instance.CreateOneColorBitmap(Color.Black),
                120,
                new Rectangle(0, 0, this.ClientSize.Width, this.ClientSize.Height),
                new Rectangle(0, 0, 1, 1));
            g.Dispose();

            this.param = param;
            // Order matters because every child is docked to the top and brought to front, and in
            // Windows Forms that docks each new control below the earlier ones: title and text
            // come first, the kind-specific controls next, and the don't-ask-again checkbox last.
            InitStandard();

            if (param.Type == MessageBoxType.Radio)
                InitRadios();
            else if (param.Type == MessageBoxType.CheckBox)
                InitBoxes();
            else if (param.Type == MessageBoxType.NumericInput || param.Type == MessageBoxType.TextInput)
                InitInputBox();
            
            if (!String.IsNullOrEmpty(param.ShowDontAskMeAgin))
                CreateShowDontAskMeAgain();

            // Runs only after all children exist, because the height is the sum of their heights.
            CalcPanelHeigth();

            // The panel is re-sized whenever the soft keyboard is shown or hidden, so the docked
            // controls stay above the keyboard.
            SIP.EnabledChanged += new EventHandler(SIP_EnabledChanged);
        }

        void SIP_EnabledChanged(object sender, EventArgs e)
        {
            CalcPanelHeigth();
        }

        #region Inits

        private void InitInputBox()
        {
            inputTextBox = new TextBox();
            // Numeric defaults are formatted with ToString in the current culture, the same
            // culture Double.Parse uses when SetResult reads the box back.
            inputTextBox.Text = param.Type == MessageBoxType.TextInput ?
                param.TextInputDefaultValue : param.NumericInputDefaultValue.ToString();
            inputTextBox.Dock = DockStyle.Top;
            inputTextBox.Parent = this.pnlContent;
            inputTextBox.BringToFront();
            inputTextBox.GotFocus += new EventHandler(inputTextBox_GotFocus);

            // Numeric dialogs switch the box to the numeric input mode of the Windows CE input
            // method.
            if (param.Type == MessageBoxType.NumericInput)
                Microsoft.WindowsCE.Forms.InputModeEditor.SetInputMode(inputTextBox, InputMode.Numeric);
        }

        void inputTextBox_GotFocus(object sender, EventArgs e)
        {
            ShowSIP();
        }

        private void CalcPanelHeigth()
        {
            // Example: a 38-pixel title, a 60-pixel text label and two 45-pixel checkboxes give
            // 188; with an 80-pixel soft keyboard open the panel becomes 268 high, and the extra
            // space lies beneath the top-docked controls where the keyboard covers the
            // bottom-docked panel.
            int height = 0;
            foreach (Control c in pnlContent.Controls)
                height += c.Height;

            if (SIP.Enabled)
                height += SIP.Bounds.Height;

            pnlContent.Height = height;
        }

        private void CreateShowDontAskMeAgain()
        {
            // A 2-pixel line in the form's foreground color separates the checkbox from the
            // content above it.
            new Panel()
            {
                Height = 2,
                Dock = DockStyle.Top,
                BackColor = ForeColor,
                Parent = this.pnlContent
            }.BringToFront();

            dontAskMeAgain = new CheckBox();
            dontAskMeAgain.Height = (int)(CheckBoxHeight*ImagingHelper.Instance.GetDPIFactor());
            dontAskMeAgain.Text = param.ShowDontAskMeAgin;
            dontAskMeAgain.Dock = DockStyle.Top;
            dontAskMeAgain.Parent = this.pnlContent;
            dontAskMeAgain.BringToFront();
        }

        private void InitBoxes()
        {
            CheckBox cb;
            // Each CheckBoxes key must also be in CheckBoxesTexts, or the indexer throws
            // KeyNotFoundException; the key goes into Tag so SetResult can return it.
            foreach (var item in param.CheckBoxes)
            {
                cb = new CheckBox();
                cb.Text = param.CheckBoxesTexts[item.Key];
                cb.Height = (int)(CheckBoxHeight * ImagingHelper.Instance.GetDPIFactor());
                cb.Dock = DockStyle.Top;
                cb.Parent = pnlContent;
                cb.Checked = item.Value;
                cb.Tag = item.Key;
                cb.BringToFront();
                checkBoxes.Add(cb);
            }
        }

        private void InitRadios()
        {
            RadioButton rb;
            foreach (var item in param.RadioButtons)
            {
                rb = new RadioButton();
                rb.Height = (int)(CheckBoxHeight * ImagingHelper.Instance.GetDPIFactor());
                rb.Text = item.Value;
                rb.Tag = item.Key;
                
                // A key counts as selected when it is the same object as SelectedRadio or equal to
                // it, so a boxed number or string key still matches an equal value passed
                // separately.
                if (item.Key == param.SelectedRadio || item.Key.Equals(param.SelectedRadio))
                    rb.Checked = true;
                
                rb.Dock = DockStyle.Top;

                rb.Parent = pnlContent;
                rb.BringToFront();
                radios.Add(rb);
            }
        }

        /// <summary>
        /// Fills the designer-created title and text labels and the two soft keys; an empty title
        /// or text disposes its label so it takes no space in the panel.
        /// </summary>
        private void InitStandard()
        {
            //TITLE
            if(string.IsNullOrEmpty(param.Title))
                lblTitle.Dispose();
            else
            {
                lblTitle.Text = param.Title;
            }

            //TEXT
            if (string.IsNullOrEmpty(param.Text))
                lblText.Dispose();
            else
            {
                lblText.Text = param.Text;

                // The text label's height is set to the measured height of the text wrapped at the
                // label's width, using a device context borrowed from the window; the Graphics is
                // disposed before the context is released.
                IntPtr hdc = NativeFunctions.GetWindowDC(base.Handle);
                Graphics g = Graphics.FromHdc(hdc);

                SizeF sf = StringHelper.MeasureString(g, lblText.Font, lblText.Text, lblText.Width);

                g.Dispose();
                NativeFunctions.ReleaseDC(base.Handle, hdc);

                lblText.Height = (int)sf.Height;
            }

            //LEFT
            mnuLeft.Text = param.LeftMenuItem;
            // A null or empty caption leaves the soft key disabled, so its SetResult path cannot
            // run.
            if (string.IsNullOrEmpty(param.LeftMenuItem))
                mnuLeft.Enabled = false;

            //RIGHT
            mnuRight.Text = param.RightMenuItem;
            if (string.IsNullOrEmpty(param.RightMenuItem))
                mnuRight.Enabled = false;

            //CLOSING
            this.ControlBox = param.AllowClosing;
        }
        #endregion

        /// <summary>
        /// Blocks until the dialog closes; Result is read inside the using block, before the form
        /// is disposed.
        /// </summary>
        public static MessageBoxResult Show(MessageBoxParams param)
        {
            using (SmartMessageBox mb = new SmartMessageBox(param))
            {
            mb.ShowDialog();
            return mb.Result;
            }
        }

        /// <summary>
        /// Normal dialog with captions only; the right key and the don't-ask-again checkbox are
        /// left out when their arguments stay null.
        /// </summary>
        public static MessageBoxResult Show(
            string title,
            string text,
            string left,
            string right = null,
            string DontShowMeAgin = null)
        {
            return
                Show(new MessageBoxParams()
                {
                    Type = MessageBoxType.Normal,
                    Title = title,
                    Text = text,
                    LeftMenuItem = left,
                    RightMenuItem = right,
                    ShowDontAskMeAgin = DontShowMeAgin
                });
        }

        public static MessageBoxResult ShowCheckBoxes(
            string title,
            string text,
            string left,
            string right,
            string DontShowMeAgin,
            KeyValuePair<object, string>[] checkBoxes,
            bool[] checkedBoxes)
        {
            // The two arrays are parallel, with entry i of checkedBoxes giving the initial state
            // of checkbox i, so their lengths must match; a repeated key makes Dictionary.Add
            // throw.
            if (checkBoxes.Length != checkedBoxes.Length)
                throw new ArgumentException();

            MessageBoxParams param = new MessageBoxParams();
            param.Type = MessageBoxType.CheckBox;
            param.Title = title;
            param.Text = text;
            param.LeftMenuItem = left;
            param.RightMenuItem = right;
            param.ShowDontAskMeAgin = DontShowMeAgin;

            int index = 0;
            foreach (KeyValuePair<object, string> i in checkBoxes)
            {
                param.CheckBoxes.Add(i.Key, checkedBoxes[index]);
                param.CheckBoxesTexts.Add(i.Key, i.Value);
                index++;
            }
            return Show(param);
        }

        /// <summary>
        /// selectedRadio is matched against the keys in InitRadios; a value not among them leaves
        /// every radio unchecked, and a repeated key makes Dictionary.Add throw.
        /// </summary>
        public static MessageBoxResult ShowRadios(
            string title,
            string text,
            string left,
            string right,
            string DontShowMeAgin,
            Object selectedRadio,
            params KeyValuePair<object, string>[] radios)
        {
            MessageBoxParams param = new MessageBoxParams();
            param.Type = MessageBoxType.Radio;
            param.Title = title;
            param.Text = text;
            param.LeftMenuItem = left;
            param.RightMenuItem = right;
            param.ShowDontAskMeAgin = DontShowMeAgin;

            foreach (KeyValuePair<Object, string> i in radios)
                param.RadioButtons.Add(i.Key, i.Value);
            param.SelectedRadio = selectedRadio;

            return Show(param);
        }

        /// <summary>
        /// Text-entry dialog; the default text fills the box.
        /// </summary>
        public static MessageBoxResult ShowInput(
            string title,
            string text,
            string left,
            string right,
            string DontShowMeAgin,
            string defaultValue)
        {

            return
                Show(new MessageBoxParams()
                {
                    Type = MessageBoxType.TextInput,
                    Title = title,
                    Text = text,
                    LeftMenuItem = left,
                    RightMenuItem = right,
                    ShowDontAskMeAgin = DontShowMeAgin,
                    TextInputDefaultValue = defaultValue
                });
        }

        /// <summary>
        /// Numeric-entry dialog; the default is shown as text and the entry is parsed back with
        /// Double.Parse when a soft key is pressed.
        /// </summary>
        public static MessageBoxResult ShowInput(
            string title,
            string text,
            string left,
            string right,
            string DontShowMeAgin,
            double defaultValue)
        {

            return
                Show(new MessageBoxParams()
                {
                    Type = MessageBoxType.NumericInput,
                    Title = title,
                    Text = text,
                    LeftMenuItem = left,
                    RightMenuItem = right,
                    ShowDontAskMeAgin = DontShowMeAgin,
                    NumericInputDefaultValue = defaultValue
                });
        }


        /// <summary>
        /// Set only by SetResult.
        /// </summary>
        public MessageBoxResult Result
        {
            get { return m_Result; }
            private set { m_Result = value; }
        }
        

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlContent = new System.Windows.Forms.Panel();
            this.lblText = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.mnuLeft = new System.Windows.Forms.MenuItem();
            this.mnuRight = new System.Windows.Forms.MenuItem();
            this.pnlContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlContent
            // 
            this.pnlContent.Controls.Add(this.lblText);
            this.pnlContent.Controls.Add(this.lblTitle);
            this.pnlContent.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlContent.Location = new System.Drawing.Point(0, 454);
            this.pnlContent.Name = "pnlContent";
            this.pnlContent.Size = new System.Drawing.Size(480, 242);
            // 
            // lblText
            // 
            this.lblText.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblText.Location = new System.Drawing.Point(0, 38);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(480, 204);
            this.lblText.Text = "label1";
            // 
            // lblTitle
            // 
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitle.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblTitle.Location = new System.Drawing.Point(0, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(480, 38);
            this.lblTitle.Text = "label1";
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.mnuLeft);
            this.mainMenu1.MenuItems.Add(this.mnuRight);
            // 
            // mnuLeft
            // 
            this.mnuLeft.Text = "Left";
            this.mnuLeft.Click += new System.EventHandler(this.mnuLeft_Click);
            // 
            // mnuRight
            // 
            this.mnuRight.Text = "Right";
            this.mnuRight.Click += new System.EventHandler(this.mnuRight_Click);
            // 
            // SmartMessageBox
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(480, 696);
            this.Controls.Add(this.pnlContent);
            this.Location = new System.Drawing.Point(0, 52);
            this.Menu = this.mainMenu1;
            this.Name = "SmartMessageBox";
            this.pnlContent.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Slides the panel up from below the bottom edge to its laid-out position over 0.25
        /// seconds.
        /// </summary>
        protected override List<SmartUIFramework.Animations.Animation> AnimateEntrance(out float duration)
        {
            List<SmartUIFramework.Animations.Animation> list = new List<Animation>();

            //Reposition-up the content panel
            list.Add(new YCoordAnimation(
                this.ClientSize.Height + this.pnlContent.Height,
                this.pnlContent.Top,
                0.25f,
                this.pnlContent, true));
            // The target Top was already captured in the animation above, so only now is the panel
            // moved off-screen to its start position, before the animation plays.
            this.pnlContent.Top = this.ClientSize.Height + this.pnlContent.Height;

            duration = 0.25f;

            return list;
        }

        /// <summary>
        /// Slides the panel back below the bottom edge and returns 0.26, a little longer than the
        /// 0.25-second animation.
        /// </summary>
        protected override float AnimateExit()
        {
            //Reposition-down the content panel
            AnimationManager.Add(new YCoordAnimation(
                pnlContent.Top,
                this.ClientSize.Height + this.pnlContent.Height,
                0.25f,
                this.pnlContent, false)).Play();

            return 0.26f;
        }

        private void mnuLeft_Click(object sender, EventArgs e)
        {
            // The form closes only when SetResult succeeds, so an unparsable number keeps the
            // dialog open.
            if (SetResult(DialogBoxButton.Left))
                Close();
        }

        /// <summary>
        /// Builds Result from the current state of the controls, using the constructor overload
        /// that matches the dialog kind and whether the don't-ask-again checkbox exists. Returns
        /// false only when a numeric entry cannot be parsed; for any other case it returns true,
        /// and Result stays unchanged for a kind not listed here.
        /// </summary>
        bool SetResult(DialogBoxButton messageBoxButton)
        {
            // The Normal message box has either
            // 1) a single dontaskagain control with two buttons
            // 2) a single message control with two buttons
            if (param.Type == MessageBoxType.Normal)
            {
                if (!string.IsNullOrEmpty(param.ShowDontAskMeAgin))
                    Result = new MessageBoxResult(
                       messageBoxButton,
                       dontAskMeAgain.Checked);
                else
                    Result = new MessageBoxResult(
                        messageBoxButton);
            }

            // The Radio version has the radio buttons
            // with the same two buttons alongwith a single
            // checkbox
            else if (param.Type == MessageBoxType.Radio)
            {
                // With no radio checked, the result carries a null key.
                var checkedRadio = radios.FirstOrDefault(r => r.Checked);
                var checkedRadioTag = checkedRadio == null ? null : checkedRadio.Tag;
                if(!string.IsNullOrEmpty(param.ShowDontAskMeAgin))
                    Result = new MessageBoxResult(
                        messageBoxButton,
                        checkedRadioTag,
                        dontAskMeAgain.Checked);
                else
                    Result = new MessageBoxResult(
                        messageBoxButton,
                        checkedRadioTag);
            }

            // The CheckBox version has a set of 
            // checkboxes, two buttons and a checkbox
            else if (param.Type == MessageBoxType.CheckBox)
            {
                // The tags of all checked boxes, in the order the boxes were created.
                var ch = checkBoxes.Where(c => c.Checked)
                    .Select(c => c.Tag).ToArray();
                if (!string.IsNullOrEmpty(param.ShowDontAskMeAgin))
                    Result = new MessageBoxResult(
                        messageBoxButton,
                        dontAskMeAgain.Checked,
                        ch);
                else
                    Result = new MessageBoxResult(
                        messageBoxButton,
                        ch);
            }

            // the input box versions as 
            // a single input box, two buttons
            // and a text box
            else if (param.Type == MessageBoxType.NumericInput)
            {
                // Double.Parse throws on empty or non-numeric text; the catch turns that into a
                // false return, so the dialog stays open and Result keeps its previous value.
                try
                {
                  Result = new MessageBoxResult(
                          messageBoxButton,
                          dontAskMeAgain != null
                              && dontAskMeAgain.Checked,
                          Double.Parse(inputTextBox.Text));
                }
                catch
                {
                    return false;
                }
            }

            else if (param.Type == MessageBoxType.TextInput)
            {
                Result = new MessageBoxResult(
                             messageBoxButton,
                             (dontAskMeAgain != null && dontAskMeAgain.Checked),
                             inputTextBox.Text);
            }
            return true;
        }

        private void mnuRight_Click(object sender, EventArgs e)
        {
            // Same as the left key, but records DialogBoxButton.Right.
            if (SetResult(DialogBoxButton.Right))
                Close();
        }
    }
}
