/*
 * Wraps a borderless TextBox inside a control whose background is a PictureBox. That PictureBox
 * shows a nine-piece border drawn into a double buffer from the app-wide text box style. The inner
 * TextBox is offset by the upper-left corner and upper border sizes, and each resize refits it and
 * redraws the border. Key and text events from the inner box are raised again as this control's
 * own events. A custom context menu offers undo, copy, cut and paste, and focus changes call
 * SmartForm.ShowSIP and HideSIP.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace SmartUIFramework.UI
{
    /// <summary>
    /// A wrapper around a standard textbox with additional features. E.g. The double buffered border around the textbox
    /// </summary>
    public class SmartTextbox : SmartControl
    {
        #region Constructor/Destructor

        private SmartUIFramework.UI.Style.Controls.Textboxstyle style;

        ContextMenu textBoxContext;
        System.Windows.Forms.MenuItem copy;
        System.Windows.Forms.MenuItem paste;
        System.Windows.Forms.MenuItem cut;
        System.Windows.Forms.MenuItem undo;

        TextBox _BaseTextbox;
        public TextBox BaseTextbox
        {
            get { return _BaseTextbox; }
            private set { _BaseTextbox = value; }
        }

        bool _AutoToggleSIP;
        public bool AutoToggleSIP
        {
            get { return _AutoToggleSIP; }
            set { _AutoToggleSIP = value; }
        }

        public SmartTextbox()
        {
            // The style must be read first, because the inner TextBox offsets and every border
            // size come from it.
            style = AppHelper.Style.Textboxstyle;



            InitializeComponent();

            AutoToggleSIP = true;

            // This PictureBox fills the whole control and receives the drawn double buffer in
            // Recreate.
            back = new PictureBox();
            back.Dock = DockStyle.Fill;
            back.Parent = this;

            BaseTextbox = new TextBox();
            // Example: a 4-pixel-wide upper-left corner and a 3-pixel-high upper border put the
            // text area's top-left at (4, 3).
            BaseTextbox.Left = style.UpperLeftCorner.PreferedWidth;
            BaseTextbox.Top = style.UpperBorder.PreferedHeight;
            BaseTextbox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            // These forwarding handlers let subscribers to this control's KeyDown, KeyPress, KeyUp
            // and TextChanged see input typed into the inner box.
            BaseTextbox.KeyDown += new KeyEventHandler(BaseTextbox_KeyDown);
            BaseTextbox.KeyPress += new KeyPressEventHandler(BaseTextbox_KeyPress);
            BaseTextbox.KeyUp += new KeyEventHandler(BaseTextbox_KeyUp);
            BaseTextbox.TextChanged += new EventHandler(BaseTextbox_TextChanged);
            BaseTextbox.GotFocus += new EventHandler(BaseTextbox_GotFocus);
            BaseTextbox.LostFocus += new EventHandler(BaseTextbox_LostFocus);
            BaseTextbox.Parent = this;
            // This keeps the text box above the background PictureBox, so the drawn border shows
            // only around it.
            BaseTextbox.BringToFront();

            copy = new MenuItem();
            copy.Text = "Copy";
            copy.Click += copy_Click;

            paste = new MenuItem();
            paste.Text = "Paste";
            paste.Click += paste_Click;

            cut = new MenuItem();
            cut.Text = "Cut";
            cut.Click += cut_Click;

            undo = new MenuItem();
            undo.Text = "Undo";
            undo.Click+=undo_Click;

            // The menu order is Undo, Copy, Cut, Paste, and each entry's enabled state is
            // recomputed every time the menu pops up.
            textBoxContext = new ContextMenu();
            textBoxContext.MenuItems.Add(undo);
            textBoxContext.MenuItems.Add(copy);
            textBoxContext.MenuItems.Add(cut);
            textBoxContext.MenuItems.Add(paste);
            textBoxContext.Popup += textBoxContext_Popup;
            BaseTextbox.ContextMenu = textBoxContext;


        }

        void textBoxContext_Popup(object sender, EventArgs e)
        {
            undo.Enabled = BaseTextbox.CanUndo;
            // Copy and Cut need a non-empty selection.
            copy.Enabled = cut.Enabled = (BaseTextbox.SelectionLength > 0);

            IDataObject clipboard = Clipboard.GetDataObject();
            // Paste is enabled only when the clipboard holds string data that is neither null nor
            // empty.
            paste.Enabled = clipboard != null && !string.IsNullOrEmpty(clipboard.GetData(DataFormats.StringFormat) as string);
        }

        void undo_Click(object sender, EventArgs e)
        {
            BaseTextbox.Undo();
        }

        void cut_Click(object sender, EventArgs e)
        {
            // Cut puts the selection on the clipboard, then replaces it with an empty string,
            // which deletes it.
            Clipboard.SetDataObject(BaseTextbox.SelectedText);
            BaseTextbox.SelectedText = "";
        }

        void paste_Click(object sender, EventArgs e)
        {
            // Pasted text replaces the current selection, or goes in at the caret when nothing is
            // selected. Empty clipboard text leaves the box unchanged.
            string Text = Clipboard.GetDataObject().GetData(DataFormats.StringFormat) as string;

            if (!string.IsNullOrEmpty(Text))
                BaseTextbox.SelectedText = Text;
        }

        void copy_Click(object sender, EventArgs e)
        {
            Clipboard.SetDataObject(BaseTextbox.SelectedText);
        }

        void BaseTextbox_LostFocus(object sender, EventArgs e)
        {
            // The on-screen panel follows the inner box's focus only while AutoToggleSIP is true,
            // and the constructor sets it to true.
            if (AutoToggleSIP)
                SmartForm.HideSIP();
        }

        void BaseTextbox_GotFocus(object sender, EventArgs e)
        {
            if (AutoToggleSIP)
                SmartForm.ShowSIP();
        }



        PictureBox back = new PictureBox();

        void BaseTextbox_TextChanged(object sender, EventArgs e)
        {
            OnTextChanged(e);
        }

        void BaseTextbox_KeyUp(object sender, KeyEventArgs e)
        {
            OnKeyUp(e);
        }

        void BaseTextbox_KeyPress(object sender, KeyPressEventArgs e)
        {
            OnKeyPress(e);
        }

        void BaseTextbox_KeyDown(object sender, KeyEventArgs e)
        {
            OnKeyDown(e);
        }


        System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #endregion

        #region Custom Getter/Setter

        /// <summary>
        /// Text, PasswordChar and Multiline all pass straight through to the inner TextBox, so this
        /// control keeps no text of its own.
        /// </summary>
        public override string Text
        {
            get
            {
                return BaseTextbox.Text;
            }
            set
            {
                BaseTextbox.Text = value;
            }
        }

        public char PasswordChar
        {
            get
            {
                return BaseTextbox.PasswordChar;
            }
            set
            {
                BaseTextbox.PasswordChar = value;
            }
        }

        public bool Multiline
        {
            get
            {
                return BaseTextbox.Multiline;
            }
            set
            {
                BaseTextbox.Multiline = value;
            }
        }

        #endregion

        #region Events


        protected override void OnResize(EventArgs e)
        {
            // Example: Width 100, Left 4 and left and right borders of 4 each give a width of 100
            // - 4 - 4 - 4 = 88. The height follows the same pattern with Top and the upper and
            // bottom borders.
            BaseTextbox.Width = ((Width - BaseTextbox.Left) - style.RightBorder.PreferedWidth) - style.LeftBorder.PreferedWidth;
            BaseTextbox.Height = ((Height - BaseTextbox.Top) - style.UpperBorder.PreferedHeight) - style.BottomBorder.PreferedHeight;
            // Recreate runs after the inner box is resized, so the border is redrawn at the new
            // Width and Height.
            Recreate();
            base.OnResize(e);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// The double buffer is rebuilt at the current size, then eight pieces are drawn: four
        /// corners at their preferred sizes and four edges stretched between them.
        /// </summary>
        public override void Recreate()
        {
            SmartUIFramework.Imaging.ImagingHelper.Instance.RecreateDoubleBuffer(this);

            DrawBackground(style.UpperLeftCorner, new Rectangle(0, 0, style.UpperLeftCorner.PreferedWidth, style.UpperLeftCorner.PreferedHeight));
            // Example: Width 100 with 4-pixel-wide upper corners gives an upper edge at x = 4 that
            // is 100 - 4 - 4 = 92 wide.
            DrawBackground(style.UpperBorder, new Rectangle(style.UpperLeftCorner.PreferedWidth, 0, (Width - style.UpperLeftCorner.PreferedWidth) - style.UpperRightCorner.PreferedWidth, style.UpperBorder.PreferedHeight));
            DrawBackground(style.UpperRightCorner, new Rectangle(((Width - style.UpperRightCorner.PreferedWidth)), 0, style.UpperRightCorner.PreferedWidth, style.UpperRightCorner.PreferedHeight));
            DrawBackground(style.LeftBorder, new Rectangle(0, style.UpperLeftCorner.PreferedHeight, style.LeftBorder.PreferedWidth, (Height - style.UpperLeftCorner.PreferedHeight) - style.BottomLeftCorner.PreferedHeight));
            DrawBackground(style.RightBorder, new Rectangle((Width - style.RightBorder.PreferedWidth), style.UpperRightCorner.PreferedHeight, style.RightBorder.PreferedWidth, (Height - style.UpperRightCorner.PreferedHeight) - style.BottomRightCorner.PreferedHeight));
            DrawBackground(style.BottomLeftCorner, new Rectangle(0, (Height - style.BottomLeftCorner.PreferedHeight), style.BottomLeftCorner.PreferedWidth, style.BottomLeftCorner.PreferedHeight));
            DrawBackground(style.BottomBorder, new Rectangle(style.BottomLeftCorner.PreferedWidth, (Height - style.BottomBorder.PreferedHeight), (Width - style.BottomLeftCorner.PreferedWidth) - style.BottomRightCorner.PreferedWidth, style.BottomBorder.PreferedHeight));
            DrawBackground(style.BottomRightCorner, new Rectangle((Width - style.BottomRightCorner.PreferedWidth), (Height - style.BottomRightCorner.PreferedHeight), style.BottomRightCorner.PreferedWidth, style.BottomRightCorner.PreferedHeight));

            // Handing the finished buffer to the background PictureBox is what makes the border
            // visible.
            back.Image = SmartUIFramework.Imaging.ImagingHelper.Instance.GetDoubleBuffer(this);

        }

        public override void ReleaseDoubleBuffer()
        {

            // The image is detached from the PictureBox before the buffer is released, so the
            // PictureBox no longer refers to it.
            back.Image = null;
            SmartUIFramework.Imaging.ImagingHelper.Instance.ReleaseDoubleBuffer(this);

        }

        protected override void Dispose(bool disposing)
        {
            // The double buffer is released here only on explicit disposal, together with the
            // container created in InitializeComponent.
            if (disposing && (components != null))
            {
                SmartUIFramework.Imaging.ImagingHelper.Instance.ReleaseDoubleBuffer(this);

                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
