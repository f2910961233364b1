using System;
using System.Windows.Forms;
using SmartUIFramework.Animations;
using SmartFramework.Phone;
using SmartUIFramework.ListItems;

namespace SmartEndKey
{
    partial class frmMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Components
        private SmartUIFramework.UI.SmartList taskList;
        private SmartUIFramework.UI.SmartList shortcutList;
        private SmartUIFramework.UI.SmartAnimation waitAnim;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblWaitText;
        private System.Windows.Forms.ContextMenu tasksContextMenu;
        private System.Windows.Forms.MenuItem mnuTaskClose;
        private System.Windows.Forms.MenuItem mnuTaskKill;
        private System.Windows.Forms.MenuItem mnuTaskPin;
        private System.Windows.Forms.MenuItem mnuTaskRank;
        private System.Windows.Forms.ContextMenu shortcutsContextMenu;
        private System.Windows.Forms.MenuItem mnuHdieShortcut;
        private System.Windows.Forms.MenuItem mnuRankShortcut;
        private System.Windows.Forms.ContextMenu settingsMenu;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem mnuShortcutBluetooth;
        private System.Windows.Forms.MenuItem mnuShortcutWiFi;
        private System.Windows.Forms.MenuItem mnuShortcutPhone;
        private System.Windows.Forms.MenuItem mnuShortcutRinger;
        private System.Windows.Forms.MenuItem mnuShortcutLock;
        private System.Windows.Forms.MenuItem mnuShortcutSoftReset;
        private System.Windows.Forms.MenuItem mnuShortcutShutdown;
        private MenuItem mnuIntegrate;
        private MenuItem mnuResetAllSettings;
        private MenuItem mnuInfo;
        private MenuItem mnuTechSupport;
        private MenuItem mnuWarrantyStatement;
        private MenuItem mnuResetShortcutRanking;
        private MenuItem mnuTasks;
        private MenuItem mnuHideSystemtasks;
        private MenuItem mnuResetTaskRanking;
        private MenuItem mnuResetTaskPinning;
        private MenuItem mnuTaskName;
        private MenuItem mnuFastStartUp;
        private Label lblAppName;
        private Label lblShortcutName;
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.taskList = new SmartUIFramework.UI.SmartList();
            this.tasksContextMenu = new System.Windows.Forms.ContextMenu();
            this.mnuTaskName = new System.Windows.Forms.MenuItem();
            this.mnuTaskClose = new System.Windows.Forms.MenuItem();
            this.mnuTaskKill = new System.Windows.Forms.MenuItem();
            this.mnuTaskPin = new System.Windows.Forms.MenuItem();
            this.mnuTaskRank = new System.Windows.Forms.MenuItem();
            this.shortcutList = new SmartUIFramework.UI.SmartList();
            this.shortcutsContextMenu = new System.Windows.Forms.ContextMenu();
            this.mnuHdieShortcut = new System.Windows.Forms.MenuItem();
            this.mnuRankShortcut = new System.Windows.Forms.MenuItem();
            this.waitAnim = new SmartUIFramework.UI.SmartAnimation();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblWaitText = new System.Windows.Forms.Label();
            this.settingsMenu = new System.Windows.Forms.ContextMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.mnuShortcutBluetooth = new System.Windows.Forms.MenuItem();
            this.mnuShortcutWiFi = new System.Windows.Forms.MenuItem();
            this.mnuShortcutPhone = new System.Windows.Forms.MenuItem();
            this.mnuShortcutRinger = new System.Windows.Forms.MenuItem();
            this.mnuShortcutLock = new System.Windows.Forms.MenuItem();
            this.mnuShortcutSoftReset = new System.Windows.Forms.MenuItem();
            this.mnuShortcutShutdown = new System.Windows.Forms.MenuItem();
            this.mnuResetShortcutRanking = new System.Windows.Forms.MenuItem();
            this.mnuTasks = new System.Windows.Forms.MenuItem();
            this.mnuHideSystemtasks = new System.Windows.Forms.MenuItem();
            this.mnuResetTaskRanking = new System.Windows.Forms.MenuItem();
            this.mnuResetTaskPinning = new System.Windows.Forms.MenuItem();
            this.mnuIntegrate = new System.Windows.Forms.MenuItem();
            this.mnuFastStartUp = new System.Windows.Forms.MenuItem();
            this.mnuResetAllSettings = new System.Windows.Forms.MenuItem();
            this.mnuInfo = new System.Windows.Forms.MenuItem();
            this.mnuTechSupport = new System.Windows.Forms.MenuItem();
            this.mnuWarrantyStatement = new System.Windows.Forms.MenuItem();
            this.lblAppName = new System.Windows.Forms.Label();
            this.lblShortcutName = new System.Windows.Forms.Label();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // taskList
            // 
            this.taskList.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.taskList.Location = new System.Drawing.Point(0, 264);
            this.taskList.Name = "taskList";
            this.taskList.Size = new System.Drawing.Size(240, 30);
            this.taskList.TabIndex = 0;
            this.taskList.Text = "smartList1";
            // 
            // tasksContextMenu
            // 
            this.tasksContextMenu.MenuItems.Add(this.mnuTaskName);
            this.tasksContextMenu.MenuItems.Add(this.mnuTaskClose);
            this.tasksContextMenu.MenuItems.Add(this.mnuTaskKill);
            this.tasksContextMenu.MenuItems.Add(this.mnuTaskPin);
            this.tasksContextMenu.MenuItems.Add(this.mnuTaskRank);
            // 
            // mnuTaskName
            // 
            this.mnuTaskName.Enabled = false;
            this.mnuTaskName.Text = "blablabla.exe";
            // 
            // mnuTaskClose
            // 
            this.mnuTaskClose.Text = "Close";
            this.mnuTaskClose.Click += new System.EventHandler(this.mnuTaskClose_Click);
            // 
            // mnuTaskKill
            // 
            this.mnuTaskKill.Text = "Kill";
            this.mnuTaskKill.Click += new System.EventHandler(this.mnuTaskKill_Click);
            // 
            // mnuTaskPin
            // 
            this.mnuTaskPin.Text = "Pin";
            this.mnuTaskPin.Click += new System.EventHandler(this.mnuTaskPin_Click);
            // 
            // mnuTaskRank
            // 
            this.mnuTaskRank.Text = "RankAsHighest";
            this.mnuTaskRank.Click += new System.EventHandler(this.mnuTaskRank_Click);
            // 
            // shortcutList
            // 
            this.shortcutList.Dock = System.Windows.Forms.DockStyle.Top;
            this.shortcutList.Location = new System.Drawing.Point(0, 0);
            this.shortcutList.Name = "shortcutList";
            this.shortcutList.Size = new System.Drawing.Size(240, 30);
            this.shortcutList.TabIndex = 1;
            this.shortcutList.Text = "smartList1";
            // 
            // shortcutsContextMenu
            // 
            this.shortcutsContextMenu.MenuItems.Add(this.mnuHdieShortcut);
            this.shortcutsContextMenu.MenuItems.Add(this.mnuRankShortcut);
            // 
            // mnuHdieShortcut
            // 
            this.mnuHdieShortcut.Text = "Hide";
            this.mnuHdieShortcut.Click += new System.EventHandler(this.mnuHdieShortcut_Click);
            // 
            // mnuRankShortcut
            // 
            this.mnuRankShortcut.Text = "RankAsHighest";
            this.mnuRankShortcut.Click += new System.EventHandler(this.mnuRankShortcut_Click);
            // 
            // waitAnim
            // 
            this.waitAnim.Location = new System.Drawing.Point(3, 3);
            this.waitAnim.Name = "waitAnim";
            this.waitAnim.Size = new System.Drawing.Size(32, 32);
            this.waitAnim.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.lblWaitText);
            this.panel1.Controls.Add(this.waitAnim);
            this.panel1.Location = new System.Drawing.Point(0, 225);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(240, 39);
            this.panel1.Visible = false;
            // 
            // lblWaitText
            // 
            this.lblWaitText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblWaitText.Location = new System.Drawing.Point(41, 12);
            this.lblWaitText.Name = "lblWaitText";
            this.lblWaitText.Size = new System.Drawing.Size(196, 14);
            this.lblWaitText.Text = "Please wait...";
            // 
            // settingsMenu
            // 
            this.settingsMenu.MenuItems.Add(this.menuItem1);
            this.settingsMenu.MenuItems.Add(this.mnuTasks);
            this.settingsMenu.MenuItems.Add(this.mnuIntegrate);
            this.settingsMenu.MenuItems.Add(this.mnuFastStartUp);
            this.settingsMenu.MenuItems.Add(this.mnuResetAllSettings);
            this.settingsMenu.MenuItems.Add(this.mnuInfo);
            // 
            // menuItem1
            // 
            this.menuItem1.MenuItems.Add(this.mnuShortcutBluetooth);
            this.menuItem1.MenuItems.Add(this.mnuShortcutWiFi);
            this.menuItem1.MenuItems.Add(this.mnuShortcutPhone);
            this.menuItem1.MenuItems.Add(this.mnuShortcutRinger);
            this.menuItem1.MenuItems.Add(this.mnuShortcutLock);
            this.menuItem1.MenuItems.Add(this.mnuShortcutSoftReset);
            this.menuItem1.MenuItems.Add(this.mnuShortcutShutdown);
            this.menuItem1.MenuItems.Add(this.mnuResetShortcutRanking);
            this.menuItem1.Text = "Shortcuts";
            // 
            // mnuShortcutBluetooth
            // 
            this.mnuShortcutBluetooth.Checked = true;
            this.mnuShortcutBluetooth.Text = "Bluetooth";
            this.mnuShortcutBluetooth.Click += new System.EventHandler(this.mnuShortcutBluetooth_Click);
            // 
            // mnuShortcutWiFi
            // 
            this.mnuShortcutWiFi.Checked = true;
            this.mnuShortcutWiFi.Text = "WiFi";
            this.mnuShortcutWiFi.Click += new System.EventHandler(this.mnuShortcutWiFi_Click);
            // 
            // mnuShortcutPhone
            // 
            this.mnuShortcutPhone.Checked = true;
            this.mnuShortcutPhone.Text = "Phone";
            this.mnuShortcutPhone.Click += new System.EventHandler(this.mnuShortcutPhone_Click);
            // 
            // mnuShortcutRinger
            // 
            this.mnuShortcutRinger.Checked = true;
            this.mnuShortcutRinger.Text = "Ringer";
            this.mnuShortcutRinger.Click += new System.EventHandler(this.mnuShortcutRinger_Click);
            // 
            // mnuShortcutLock
            // 
            this.mnuShortcutLock.Checked = true;
            this.mnuShortcutLock.Text = "Lock";
            this.mnuShortcutLock.Click += new System.EventHandler(this.mnuShortcutLock_Click);
            // 
            // mnuShortcutSoftReset
            // 
            this.mnuShortcutSoftReset.Checked = true;
            this.mnuShortcutSoftReset.Text = "Softreset";
            this.mnuShortcutSoftReset.Click += new System.EventHandler(this.mnuShortcutSoftReset_Click);
            // 
            // mnuShortcutShutdown
            // 
            this.mnuShortcutShutdown.Checked = true;
            this.mnuShortcutShutdown.Text = "Shutdown";
            this.mnuShortcutShutdown.Click += new System.EventHandler(this.mnuShortcutShutdown_Click);
            // 
            // mnuResetShortcutRanking
            // 
            this.mnuResetShortcutRanking.Text = "Reset Ranking";
            this.mnuResetShortcutRanking.Click += new System.EventHandler(this.mnuResetShortcutRanking_Click);
            // 
            // mnuTasks
            // 
            this.mnuTasks.MenuItems.Add(this.mnuHideSystemtasks);
            this.mnuTasks.MenuItems.Add(this.mnuResetTaskRanking);
            this.mnuTasks.MenuItems.Add(this.mnuResetTaskPinning);
            this.mnuTasks.Text = "Tasks";
            // 
            // mnuHideSystemtasks
            // 
            this.mnuHideSystemtasks.Checked = true;
            this.mnuHideSystemtasks.Text = "Hide System Tasks";
            this.mnuHideSystemtasks.Click += new System.EventHandler(this.mnuHideSystemtasks_Click);
            // 
            // mnuResetTaskRanking
            // 
            this.mnuResetTaskRanking.Text = "Reset Ranking";
            this.mnuResetTaskRanking.Click += new System.EventHandler(this.mnuResetTaskRanking_Click);
            // 
            // mnuResetTaskPinning
            // 
            this.mnuResetTaskPinning.Text = "Reset pinning";
            this.mnuResetTaskPinning.Click += new System.EventHandler(this.mnuResetTaskPinning_Click);
            // 
            // mnuIntegrate
            // 
            this.mnuIntegrate.Text = "Integrate";
            this.mnuIntegrate.Click += new System.EventHandler(this.mnuIntegrate_Click);
            // 
            // mnuFastStartUp
            // 
            this.mnuFastStartUp.Checked = true;
            this.mnuFastStartUp.Text = "FastStartup";
            this.mnuFastStartUp.Click += new System.EventHandler(this.mnuFastStartUp_Click);
            // 
            // mnuResetAllSettings
            // 
            this.mnuResetAllSettings.Text = "Reset Settings";
            this.mnuResetAllSettings.Click += new System.EventHandler(this.mnuResetAllSettings_Click);
            // 
            // mnuInfo
            // 
            this.mnuInfo.MenuItems.Add(this.mnuTechSupport);
            this.mnuInfo.MenuItems.Add(this.mnuWarrantyStatement);
            this.mnuInfo.MenuItems.Add(this.menuItem2);
            this.mnuInfo.Text = "Info";
            // 
            // mnuTechSupport
            // 
            this.mnuTechSupport.Text = "Technical Support";
            this.mnuTechSupport.Click += new System.EventHandler(this.mnuTechSupport_Click);
            // 
            // mnuWarrantyStatement
            // 
            this.mnuWarrantyStatement.Text = "Warranty Statement";
            this.mnuWarrantyStatement.Click += new System.EventHandler(this.mnuWarrantyStatement_Click);
            // 
            // lblAppName
            // 
            this.lblAppName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAppName.BackColor = System.Drawing.Color.White;
            this.lblAppName.Location = new System.Drawing.Point(0, 244);
            this.lblAppName.Name = "lblAppName";
            this.lblAppName.Size = new System.Drawing.Size(240, 20);
            this.lblAppName.Text = "Bluetooth (Pinned)";
            this.lblAppName.Visible = false;
            // 
            // lblShortcutName
            // 
            this.lblShortcutName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblShortcutName.BackColor = System.Drawing.Color.White;
            this.lblShortcutName.Location = new System.Drawing.Point(0, 30);
            this.lblShortcutName.Name = "lblShortcutName";
            this.lblShortcutName.Size = new System.Drawing.Size(240, 18);
            this.lblShortcutName.Text = "Bluetooth";
            this.lblShortcutName.Visible = false;
            // 
            // menuItem2
            // 
            this.menuItem2.Text = "About";
            this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.lblShortcutName);
            this.Controls.Add(this.lblAppName);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.shortcutList);
            this.Controls.Add(this.taskList);
            this.Name = "frmMain";
            this.Text = "SmartEndKey";
            this.Deactivate += new System.EventHandler(this.frmMain_Deactivate);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private MenuItem menuItem2;
    }
}
