namespace SmartUIFramework.UI.Dialogs
{
    partial class SmartDatePicker
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.LeftMenu = new System.Windows.Forms.MenuItem();
            this.RightMenu = new System.Windows.Forms.MenuItem();
            this.smartCaleder1 = new SmartUIFramework.UI.SmartCalender();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.LeftMenu);
            this.mainMenu1.MenuItems.Add(this.RightMenu);
            // 
            // LeftMenu
            // 
            this.LeftMenu.Text = "Festlegen";
            this.LeftMenu.Click += new System.EventHandler(this.LeftMenu_Click);
            // 
            // RightMenu
            // 
            this.RightMenu.Text = "Abbrechen";
            this.RightMenu.Click += new System.EventHandler(this.RightMenu_Click);
            // 
            // smartCaleder1
            // 
            this.smartCaleder1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.smartCaleder1.Location = new System.Drawing.Point(0, 75);
            this.smartCaleder1.Name = "smartCaleder1";
            this.smartCaleder1.Size = new System.Drawing.Size(240, 193);
            this.smartCaleder1.TabIndex = 1;
            // 
            // SmartDatePicker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.ControlBox = false;
            this.Controls.Add(this.smartCaleder1);
            this.Menu = this.mainMenu1;
            this.Name = "SmartDatePicker";
            this.Text = "SmartDatePicker";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem LeftMenu;
        private System.Windows.Forms.MenuItem RightMenu;
        private SmartUIFramework.UI.SmartCalender smartCaleder1;
    }
}
