using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using SmartFramework.Phone.Radios;
using SmartUIFramework.UI;
using SmartUIFramework.Imaging;
using SmartUIFramework;
using SmartFramework.Globalization;
using SmartFramework.DeviceInformation;
using SmartUIFramework.Animations;
using System.IO;
using System.Drawing;
using SmartUIFramework.UI.Dialogs;
using SmartFramework.Phone;
using SmartUIFramework.Animations.Presets;
using SmartUIFramework.ListItems;
using PowerState = SmartFramework.Phone.PowerState;

namespace SmartEndKey
{
    public partial class frmMain : SmartUIFramework.UI.SmartForm
    {
        private const int SwitchTimeout = 5000; //5s

        private Process currentContextProcess;
        private string currentContextProcessExec;
        private string shortcutClickedOn;
        private SmartUIFramework.Imaging.ImageContainer itemBack;
        #region Smart EndKey components

        #region Properties
        private bool _InternalDialogIsShown;
        private bool InternalDialogIsShown
        {
            get
            {
                return _InternalDialogIsShown;
            }
            set
            {
                _InternalDialogIsShown = value;
                if (InvokeRequired)
                    Invoke(new Action(delegate() { this.ControlBox = !_InternalDialogIsShown; }));
                else
                    this.ControlBox = !_InternalDialogIsShown;
            }
        }
        #endregion

        private SmartListItemPicture bluetooth;
        private SmartListItemPicture WiFi;
        private SmartListItemPicture phone;
        private SmartListItemPicture ringer;
        private SmartUIFramework.Animations.Presets.YCoordAnimation shortcutNameAnim;
        private SmartUIFramework.Animations.Presets.YCoordAnimation taskNameAnim;
        private PlaceHolder shortcutPlaceHolder;
        #endregion

        private Dictionary<string, ImageContainer> cachedTaskItems = new Dictionary<string, ImageContainer>();
        
        public frmMain()
        {
            TimingManager.ControlToInvokeOn = this;

            InitializeComponent();

            GlobalizationManager.Instance.LocalizeMenu(tasksContextMenu);
            GlobalizationManager.Instance.LocalizeMenu(shortcutsContextMenu);
            GlobalizationManager.Instance.LocalizeMenu(settingsMenu);

            back.Click += new EventHandler(back_Click);
            
            itemBack = ResourceManager.Instance.LoadImage(System.Reflection.Assembly.GetExecutingAssembly(), "SmartEndKey.Resources.ItemBackground.png", false, 192f);

            shortcutList.Height = taskList.Height = (int)(
                ImagingHelper.Instance.GetDPIFactor(192f) * 80);
            
            LoadShortcuts();
            back.BackColor = Color.Black;
        }

        private void DrawOverBack()
        {
            #region Initial clearing
            if (back.Image.Width != back.Width || back.Image.Height != back.Height)
            {
                back.Image.Dispose();
                back.Image = new System.Drawing.Bitmap(back.Width, back.Height);
            }
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(back.Image);
            g.Clear(Color.Black);
            ImageContainer battery = ResourceManager.Instance.LoadImage(System.Reflection.Assembly.GetExecutingAssembly(), "SmartEndKey.Resources.battery.png", true, 192f);
            #endregion

            #region DrawTime
            string time = DateTime.Now.ToShortTimeString();
            Font font = ResourceManager.Instance.CreateFont(System.Drawing.FontFamily.GenericSansSerif, 37f, System.Drawing.FontStyle.Bold);
            float timeHeight = ImagingHelper.Instance.MeasureGraphics.MeasureString(time, font).Height; //want to have it central
            float maxHeight = timeHeight + 20 * ImagingHelper.Instance.GetDPIFactor(192f) + battery.Height;
            ImagingHelper.Instance.DrawString(g, font, time,
                new Rectangle(0, (int)(ClientSize.Height / 2.0f - maxHeight / 2), ClientSize.Width, (int)timeHeight),
                SmartUIFramework.Margin.Empty, ResourceManager.Instance.CreateBrush(Color.White), Alignment.MiddleCenter);
            #endregion

            #region DrawBattery
            //color
            Color colorToUse = Color.Green;

            //bar
            PowerState.Instance.Update(false);
            string battPercent = (Math.Round(PowerState.Instance.BatteryLifePercent)).ToString() + " %";

            RectangleF rctToUse;
            switch (PowerState.Instance.BatteryFlag)
            {
                case BatteryFlag.Low:
                    colorToUse = Color.Yellow;
                    break;
                case BatteryFlag.Charging:
                    colorToUse = Color.LimeGreen;
                    battPercent += " (charging)";
                    break;
                case BatteryFlag.Critical:
                    colorToUse = Color.Red;
                    break;
                case BatteryFlag.NoBattery:
                    battPercent = "No battery available";
                    break;
                case BatteryFlag.Unknown:
                    battPercent = "Unkown state";
                    break;
            }

            if (PowerState.Instance.BatteryFlag != BatteryFlag.Unknown &&
                PowerState.Instance.BatteryFlag != BatteryFlag.NoBattery)
            {
                rctToUse = new RectangleF(ClientSize.Width / 2.0f - battery.Width / 2f + (25 * ImagingHelper.Instance.GetDPIFactor(192f)),
                                          (float)(ClientSize.Height / 2.0f - maxHeight / 2 + timeHeight + 20 + 6 * ImagingHelper.Instance.GetDPIFactor(192f)),
                                          (260 - 1) * ImagingHelper.Instance.GetDPIFactor(192f),
                                          (115 - 1) * ImagingHelper.Instance.GetDPIFactor(192f));
                rctToUse.Width *= (float)PowerState.Instance.BatteryLifePercent / 100;
                g.FillRectangle(ResourceManager.Instance.CreateBrush(colorToUse), Rectangle.Truncate(rctToUse));

                //shell
                ImagingHelper.Instance.DrawImage(g, battery,
                                                 (int)(ClientSize.Width / 2.0f - battery.Width / 2f),
                                                 (int)(ClientSize.Height / 2.0f - maxHeight / 2 + timeHeight + 20));
            }
            else
                maxHeight = 0;
            //percent
            ImagingHelper.Instance.DrawString(g, font = ResourceManager.Instance.CreateFont(System.Drawing.FontFamily.GenericSansSerif, 10, System.Drawing.FontStyle.Bold), battPercent,
                new Rectangle((int)(ClientSize.Width / 2.0f - battery.Width / 2f),
                              (int)(ClientSize.Height / 2.0f - maxHeight / 2 + timeHeight + 20 + battery.Height + 5),
                              battery.Width, battery.Height),
                              SmartUIFramework.Margin.Empty, ResourceManager.Instance.CreateBrush(colorToUse), Alignment.MiddleCenter);
            #endregion

            g.Dispose();
        }

        #region User requested actions (fired by user)

        #region BackButton
        void back_Click(object sender, EventArgs e)
        {
            if (!InternalDialogIsShown)
                Close();
        }
        #endregion

        #region Shortcut-push

        #region ShutdownItem
        private void shutdown_Click(object sender, EventArgs e)
        {
            if (InternalDialogIsShown)
                return;
            LoadAndShowWaitAnim();

            new System.Threading.Thread(new System.Threading.ThreadStart(delegate()
            {
                InternalDialogIsShown = true; //forbit closing
                System.Threading.Thread.Sleep(260);
                try
                {
                    PowerManagement.Shutdown();
                }
                catch
                {
                    #region SomeShitHappend
                    ShowError("APIFailed");
                    #endregion
                }
                Invoke(new Action(this.Close));
            })).Start();
        }

        private void LoadAndShowWaitAnim()
        {
            this.waitAnim.SetFrameWidth(32, 192f);
            Cursor.Hide();
            //cute waiting image
            this.waitAnim.AnimationStrip = ResourceManager.Instance.LoadImage(System.Reflection.Assembly.GetExecutingAssembly(), "SmartEndKey.Resources.loading.png", false, 192f);
            this.waitAnim.FPS = 15.0f;
            panel1.Left = -panel1.Width;
            panel1.Top = taskList.Top - panel1.Height;
            AnimationManager.Add(new SmartUIFramework.Animations.Presets.XCoordAnimation(-panel1.Width, 0, 0.25f, panel1, false)).Play();
            this.waitAnim.EnableAnimation = true;
            this.panel1.Visible = true;
        }
        #endregion
        #region SoftResetItem
        private void softReset_Click(object sender, EventArgs e)
        {
            if (InternalDialogIsShown)
                return;
            LoadAndShowWaitAnim();

            new System.Threading.Thread(new System.Threading.ThreadStart(delegate()
            {
                InternalDialogIsShown = true; //forbit closing
                System.Threading.Thread.Sleep(260);
                try
                {
                    PowerManagement.SoftReset();
                }
                catch
                {
                    #region SomeShitHappend
                    ShowError("APIFailed");
                    #endregion
                }
                Invoke(new Action(this.Close));
            })).Start();
        }
        #endregion
        #region LockItem
        private void lock_Click(object sender, EventArgs e)
        {
            if (InternalDialogIsShown)
                return;
             
            animateExit = false;
            Close();
            try
            {
                PowerManagement.Suspend();
            }
            catch
            {
                #region SomeShitHappend
                ShowError("APIFailed");
                #endregion
            }
        }
        #endregion
        #region RingtoneItem
        private void ringTone_Click(object sender, EventArgs e)
        {
            if (InternalDialogIsShown)
                return;
            LoadAndShowWaitAnim();

            new System.Threading.Thread(new System.Threading.ThreadStart(delegate()
            {
                InternalDialogIsShown = true; //forbit closing
                System.Threading.Thread.Sleep(260);
                try
                {
                    if (RingTone.GetCurrentMode() == RingTone.RingerMode.Vibrate)
                        RingTone.SetNormalMode();
                    else
                        RingTone.SetVibrateMode();
                }
                catch
                {
                    #region SomeShitHappend
                    ShowError("APIFailed");
                    #endregion
                }
                Invoke(new Action(this.Close));
            })).Start();
        }
        #endregion
        #region PhoneItem
        private void phone_Click(object sender, EventArgs e)
        {
            if (InternalDialogIsShown)
                return;
            LoadAndShowWaitAnim();

            new System.Threading.Thread(new System.Threading.ThreadStart(delegate()
                {
                    InternalDialogIsShown = true; //forbit closing
                    System.Threading.Thread.Sleep(260);
                    bool oldState = RadioManager.Instance.Phone.ActualState;
                    try
                    {
                        RadioManager.Instance.ChangeDeviceState(RadioManager.Instance.Phone, !RadioManager.Instance.Phone.ActualState);
                    }
                    catch
                    {
                        #region SomeShitHappend
                        ShowError("APIFailed");
                        #endregion
                    }
                    int start = Environment.TickCount;
                    while (RadioManager.Instance.Phone.ActualState == oldState && Environment.TickCount - start < SwitchTimeout)
                    {
                        System.Threading.Thread.Sleep(500); //wait 0.5s

                        RadioManager.Instance.Refresh(); //update
                    }
                    if (RadioManager.Instance.Phone.ActualState == oldState) //it is true if the device still had the old state after 5 seconds
                        Invoke(new Action<string>(ShowTimeout), GlobalizationManager.Instance.GetEntry("Phone"));
                    Invoke(new Action(this.Close));
                })).Start();
        }

        private void ShowTimeout(string _switch)
        {
            bool oldDialogIsShown = InternalDialogIsShown;
            InternalDialogIsShown = true;
            SmartUIFramework.UI.Dialogs.SmartMessageBox.Show(GlobalizationManager.Instance.GetEntry("Timeout"),
                GlobalizationManager.Instance.GetEntry("SwitchFailed").Replace("[switch]", _switch),
                GlobalizationManager.Instance.GetEntry("OK"));
            InternalDialogIsShown = oldDialogIsShown;
        }

        private void ShowError(string error)
        {
            // Called from the worker threads; the dialog belongs to the UI thread, as ShowTimeout's does.
            if (InvokeRequired)
            {
                Invoke(new Action<string>(ShowError), error);
                return;
            }
            bool oldDialogIsShown = InternalDialogIsShown;
            InternalDialogIsShown = true;
            SmartUIFramework.UI.Dialogs.SmartMessageBox.Show("SmartEndKey - Error",
                GlobalizationManager.Instance.GetEntry(error),
                GlobalizationManager.Instance.GetEntry("OK"));
            InternalDialogIsShown = oldDialogIsShown;

        }

        #endregion
        #region WiFiItem
        private void wifi_Click(object sender, EventArgs e)
        {
            if (InternalDialogIsShown)
                return;
            LoadAndShowWaitAnim();

            new System.Threading.Thread(new System.Threading.ThreadStart(delegate()
                {
                    InternalDialogIsShown = true; //forbit closing
                    System.Threading.Thread.Sleep(260);
                    bool oldState = RadioManager.Instance.WiFi.ActualState;
                    try
                    {
                        RadioManager.Instance.ChangeDeviceState(RadioManager.Instance.WiFi, !RadioManager.Instance.WiFi.ActualState);
                    }
                    catch
                    {
                        #region SomeShitHappend
                        ShowError("APIFailed");
                        #endregion
                    }
                    int start = Environment.TickCount;
                    while (RadioManager.Instance.WiFi.ActualState == oldState && Environment.TickCount - start < SwitchTimeout)
                    {
                        System.Threading.Thread.Sleep(500); //wait 0.5s

                        RadioManager.Instance.Refresh(); //update
                    }
                    if (RadioManager.Instance.WiFi.ActualState == oldState) //it is true if the device still had the old state after 5 seconds
                        Invoke(new Action<string>(ShowTimeout), "WiFi");
                    Invoke(new Action(this.Close));
                })).Start();
        }
        #endregion
        #region BluetoothItem
        private void bluetooth_Click(object sender, EventArgs e)
        {
            if (InternalDialogIsShown)
                return;
            LoadAndShowWaitAnim();

            new System.Threading.Thread(new System.Threading.ThreadStart(delegate()
                {
                    InternalDialogIsShown = true; //forbit closing
                    System.Threading.Thread.Sleep(260);
                    bool oldState = RadioManager.Instance.Bluetooth.ActualState;
                    try
                    {
                        RadioManager.Instance.ChangeDeviceState(RadioManager.Instance.Bluetooth, !RadioManager.Instance.Bluetooth.ActualState);
                    }
                    catch
                    {
                        #region SomeShitHappend
                        ShowError("APIFailed");
                        #endregion
                    }
                    int start = Environment.TickCount;
                    while (RadioManager.Instance.Bluetooth.ActualState == oldState && Environment.TickCount - start < SwitchTimeout)
                    {
                        System.Threading.Thread.Sleep(500); //wait 0.5s

                        RadioManager.Instance.Refresh(); //update
                    }
                    if (RadioManager.Instance.Bluetooth.ActualState == oldState) //it is true if the device still had the old state after 5 seconds
                        Invoke(new Action<string>(ShowTimeout), "Bluetooth");
                    Invoke(new Action(this.Close));
                })).Start();
        }
        #endregion

        #endregion

        #region Fill Tasklist
        private void LoadTasks()
        {
            taskList.ShowScrollIndicator = false;
            taskList.ListDirection = SmartUIFramework.UI.ListDirection.Horzontal;
            taskList.EnterSetupMode();

            taskList.Clear(); //clear

            Process[] ownedProcesses = Process.GetProcesses(); //all running processes

            int ownProcessIndex = System.Diagnostics.Process.GetCurrentProcess().Id;

            List<SmartListItemPicture> needToAdd = new List<SmartListItemPicture>();

            foreach (Process p in ownedProcesses)
            {
                if (ownProcessIndex != p.dProcess.Id &&
                    p.HasMainWindow &&
                    (!Program.Settings.HideSystemTasks ||
                    !IsSystemProcess(p.Executable)))
                {
                    needToAdd.Add(AddProcessItem(p.Executable, p));
                }
            }

            foreach (string pinnedTask in Program.Settings.PinnedTasks)
            {
                if (needToAdd.FirstOrDefault(p => p.Name == pinnedTask) == null)
                    needToAdd.Add(AddProcessItem(pinnedTask, null));
            }
            
            int tmpInt, tmpInt2;
            needToAdd.Sort(
                delegate(SmartListItemPicture p1, SmartListItemPicture p2)
                {
                    tmpInt = Program.Settings.TaskRanking.IndexOf(p1.Name); //ok
                    if (tmpInt == -1)
                        tmpInt = int.MaxValue;
                    tmpInt2 = Program.Settings.TaskRanking.IndexOf(p2.Name); //ok
                    if (tmpInt2 == -1)
                        tmpInt2 = int.MaxValue;

                    if (tmpInt == tmpInt2)
                        return 0;
                    else if (tmpInt < tmpInt2)
                        return -1;
                    else
                        return 1;
                });

            needToAdd.ForEach(p => taskList.AddItem(p));

            taskList.AddItem(CreateCloseAllItem());


            //now make a nice boarder ;)
            int heightOfAllElements = ((needToAdd.Count + 1) * taskList.Height);
            if (heightOfAllElements < taskList.Width)
            {
                PlaceHolder d = new PlaceHolder();
                d.Image = ResourceManager.Instance.LoadImage(System.Reflection.Assembly.GetExecutingAssembly(), "SmartEndKey.Resources.ItemBackground.png", false, 192f);
                d.SetSize(taskList.Width - heightOfAllElements);
                taskList.AddItem(d);
            }

            taskList.ExitSetupMode();
        }

        private SmartListItemBase CreateCloseAllItem()
        {
            SmartListItemPicture item = new SmartListItemPicture();
            if (!cachedTaskItems.ContainsKey("*closeall*"))
            {
                System.Drawing.Bitmap icon = new System.Drawing.Bitmap(taskList.Height, taskList.Height);
                System.Drawing.Graphics cv = System.Drawing.Graphics.FromImage(icon);
                ImagingHelper.Instance.DrawImage(cv, itemBack, 0, 0);

                ImageContainer closeAll = ResourceManager.Instance.LoadImage(System.Reflection.Assembly.GetExecutingAssembly(), "SmartEndKey.Resources.closeAll.png", true, 192f);
                System.Drawing.Rectangle target = new System.Drawing.Rectangle((int)(icon.Width / 2f - closeAll.Width / 2f), (int)(icon.Height / 2f - closeAll.Height / 2f), closeAll.Width, closeAll.Height);
                ImagingHelper.Instance.DrawImage(cv, closeAll, target, closeAll.GetStandardSourceRect());

                cv.Dispose();
                cachedTaskItems.Add("*closeall*", new ImageContainer(icon));
            }
            item.Picture = cachedTaskItems["*closeall*"];
            item.Click += new EventHandler(closeAll_Click);
            item.MouseDown += new EventHandler(task_MouseDown);
            item.MouseUp += new EventHandler(task_MouseUp);
            item.Name = "Close all running apps";
            return item;
        }

        #region CloseAll-Tasks
        void closeAll_Click(object sender, EventArgs e)
        {
            if (InternalDialogIsShown)
                return;
            bool shouldStart = false;
            InternalDialogIsShown = true;
            MessageBoxResult res = SmartMessageBox.Show("SmartEndKey", GlobalizationManager.Instance.GetEntry("AskForCloseAll"),
                                                GlobalizationManager.Instance.GetEntry("OK"), GlobalizationManager.Instance.GetEntry("Cancel"));
            if (res.ClickedButton == DialogBoxButton.Left)
            {
                shouldStart = true;
            }
            if (shouldStart)
            {
                LoadAndShowWaitAnim();

                new System.Threading.Thread(new System.Threading.ThreadStart(delegate()
                {
                    System.Threading.Thread.Sleep(260);
                    int ownProcessIndex = System.Diagnostics.Process.GetCurrentProcess().Id;
                    foreach (Process p in Process.GetProcesses())
                    {
                        if (ownProcessIndex != p.dProcess.Id &&
                            p.HasMainWindow &&
                            (!Program.Settings.HideSystemTasks ||
                             !IsSystemProcess(p.Executable)))
                        {
                            //Close main window
                            try
                            {
                                p.dProcess.CloseMainWindow();
                            }
                            catch
                            {
                            }
                            //Wait for exit. Kill if nessesary
                            try
                            {
                                if (!p.dProcess.WaitForExit(3000)) //kill after 3 seconds
                                    p.dProcess.Kill();
                            }
                            catch
                            {
                            }
                        }
                    }
                    System.Threading.Thread.Sleep(1000);
                    Invoke(new Action(this.Close));
                })).Start();

            }
            else InternalDialogIsShown = false;
        }
        #endregion

        private bool IsSystemProcess(string exe)
        {
            exe = Path.GetFileName(exe);
            if (exe == "shell32.exe" || exe == "manila.exe" ||
                exe == "gwes.exe" || exe == "poutlook.exe" || exe == "cprog.exe")
                return true;
            return false;
        }

        private SmartListItemPicture AddProcessItem(string exe, Process p)
        {
            SmartListItemPicture taskIcon = new SmartListItemPicture();

            string exe_ = exe; //the app could be pinned as well as running -> make a new key to use it twice in cache
            if (p == null)
                exe_ = "*pinned*" + exe;

            if (!cachedTaskItems.ContainsKey(exe_))
            {
                //Create an icon from the file
                SmartFramework.System32Helper.SHFILEINFO fileInfo = new SmartFramework.System32Helper.SHFILEINFO();
                SmartFramework.System32Helper.SHGetFileInfo(ref exe, 0, ref fileInfo, Marshal.SizeOf(fileInfo), 256 /*SHGFI_ICON = 0x100*/);
                System.Drawing.Icon icon = System.Drawing.Icon.FromHandle(fileInfo.hIcon);

                //now render the icon
                Bitmap renderIcon = new Bitmap(taskList.Height, taskList.Height);

                System.Drawing.Graphics cv = System.Drawing.Graphics.FromImage(renderIcon);
                ImagingHelper.Instance.DrawImage(cv, itemBack, 0, 0);
                System.Drawing.Rectangle target = new System.Drawing.Rectangle((int)(renderIcon.Width / 2f - icon.Width / 2f), (int)(renderIcon.Height / 2f - icon.Height / 2f), icon.Width, icon.Height);
                
                if (p == null)
                {
                    Bitmap mask = (Bitmap)renderIcon.Clone();
                    System.Drawing.Graphics cv_ = System.Drawing.Graphics.FromImage(mask);
                    ImagingHelper.Instance.DrawImage(cv_, new ImageContainer(icon), target, new System.Drawing.Rectangle(0, 0, icon.Width, icon.Height));
                    cv_.Dispose();
                    ImagingHelper.Instance.DrawAlpha(cv, mask, 80, target, target);
                    mask.Dispose();
                }
                else
                    cv.DrawIcon(icon, target.X, target.Y);
                cv.Dispose();
                // The Icon made from the shell's handle does not own it.
                icon.Dispose();
                SmartFramework.System32Helper.DestroyIcon(fileInfo.hIcon);
                cachedTaskItems.Add(exe_, new ImageContainer(renderIcon));
            }
            taskIcon.Picture = cachedTaskItems[exe_];
            taskIcon.EnsureCorrectInfo();
            taskIcon.Tag = p;
            taskIcon.Click += new EventHandler(task_Click);
            taskIcon.Swype += new EventHandler(task_Swype);
            taskIcon.MouseDown += new EventHandler(task_MouseDown);
            taskIcon.MouseUp += new EventHandler(task_MouseUp);
            taskIcon.Name = exe;

            return taskIcon;
        }

        private void task_MouseUp(object sender, EventArgs e)
        {
            if (taskNameAnim != null)
            {
                taskNameAnim.Finish();
            }
            taskNameAnim = new YCoordAnimation(lblAppName.Top, taskList.Top + lblAppName.Height, 0.25f, lblAppName);
            AnimationManager.Add(taskNameAnim).Play();
        }

        private void task_MouseDown(object sender, EventArgs e)
        {
            if (taskNameAnim != null)
                taskNameAnim.Finish();
            if (!lblAppName.Visible)
            {
                //reset it
                lblAppName.Left = 0;
                lblAppName.Top = taskList.Top + lblAppName.Height;
                lblAppName.Visible = true;
                lblAppName.BringToFront();
                taskList.BringToFront();
            }

            //set text
            lblAppName.Text = "";
            try
            {
                try
                {
                    lblAppName.Text = ((sender as SmartListItemBase).Tag as Process).MainWindowTitle;
                }
                catch { }
            }
            finally
            {
                if (string.IsNullOrEmpty(lblAppName.Text))
                    lblAppName.Text = Path.GetFileName((sender as SmartListItemBase).Name);
            }
            taskNameAnim = new YCoordAnimation(taskList.Top + lblAppName.Height, taskList.Top - lblAppName.Height, 0.25f, lblAppName);
            AnimationManager.Add(taskNameAnim).Play();
        }

        private void task_Swype(object sender, EventArgs e)
        {
            if (InternalDialogIsShown)
                return;
            currentContextProcess = (sender as SmartUIFramework.ListItems.SmartListItemPicture).Tag as Process;
            currentContextProcessExec = (sender as SmartUIFramework.ListItems.SmartListItemPicture).Name;

            mnuTaskRank.Enabled = Program.Settings.TaskRanking.IndexOf(currentContextProcessExec) != 0;
            mnuTaskKill.Enabled = mnuTaskClose.Enabled = currentContextProcess != null;

            if (Program.Settings.PinnedTasks.Contains(currentContextProcessExec))
            {
                mnuTaskPin.Text = GlobalizationManager.Instance.GetEntry("Unpin");
            }
            else
            {
                mnuTaskPin.Text = GlobalizationManager.Instance.GetEntry("Pin");
            }

            if (currentContextProcess != null)
                mnuTaskName.Text = currentContextProcess.MainWindowTitle;
            else
                mnuTaskName.Text = Path.GetFileName(currentContextProcessExec);

            tasksContextMenu.Show(taskList, taskList.PointToClient(MousePosition));
        }

        #region TaskItem
        private void task_Click(object sender, EventArgs e)
        {
            if (InternalDialogIsShown)
                return;
            Process p = (sender as SmartUIFramework.ListItems.SmartListItemPicture).Tag as Process;
            if (p == null) //start it, it is a pinned task
            {
                System.Diagnostics.Process p2 = new System.Diagnostics.Process();
                p2.StartInfo.FileName = (sender as SmartUIFramework.ListItems.SmartListItemPicture).Name;
                p2.StartInfo.Arguments = "";
                p2.Start();
            }
            else SmartFramework.System32Helper.SetForegroundWindow((IntPtr)(p.MainWindowHandle.ToInt64() | 1));
            Close();
        }
        #endregion
        #endregion

        #region Fill shortcutList
        private void LoadShortcuts()
        {
            Assembly assem = System.Reflection.Assembly.GetExecutingAssembly();
            

            shortcutList.EnterSetupMode();
            shortcutList.ShowScrollIndicator = false;
            shortcutList.ListDirection = SmartUIFramework.UI.ListDirection.Horzontal;
            shortcutList.Clear();
            List<SmartListItemPicture> needToAdd = new List<SmartListItemPicture>();
            if (!Program.Settings.InvisibleShortcuts.Contains("Bluetooth") &&
                RadioManager.Instance.Bluetooth != null)
            {
                bluetooth = new SmartListItemPicture();
                bluetooth.Name = "Bluetooth";
                if (RadioManager.Instance.Bluetooth.ActualState)
                    bluetooth.Picture = ResourceManager.Instance.LoadImage(assem, "SmartEndKey.Resources.bluetooth.png", false, 192f);
                else
                    bluetooth.Picture = ResourceManager.Instance.LoadImage(assem, "SmartEndKey.Resources.bluetoothOff.png", false, 192f);
                bluetooth.Click += new EventHandler(bluetooth_Click);
                bluetooth.Swype += new EventHandler(shortcutItem_Swype);
                bluetooth.MouseDown += new EventHandler(shortcut_MouseDown);
                bluetooth.MouseUp += new EventHandler(shortcut_MouseUp);
                needToAdd.Add(bluetooth);
            }

            if (!Program.Settings.InvisibleShortcuts.Contains("WiFi") &&
                RadioManager.Instance.WiFi != null)
            {
                WiFi = new SmartListItemPicture();
                WiFi.Name = "WiFi";
                if (RadioManager.Instance.WiFi.ActualState)
                    WiFi.Picture = ResourceManager.Instance.LoadImage(assem, "SmartEndKey.Resources.wifi.png", false, 192f);
                else
                    WiFi.Picture = ResourceManager.Instance.LoadImage(assem, "SmartEndKey.Resources.wifiOff.png", false, 192f);
                WiFi.Swype += new EventHandler(shortcutItem_Swype);
                WiFi.Click += new EventHandler(wifi_Click);
                WiFi.MouseDown += new EventHandler(shortcut_MouseDown);
                WiFi.MouseUp += new EventHandler(shortcut_MouseUp);
                needToAdd.Add(WiFi);
            }

            if (!Program.Settings.InvisibleShortcuts.Contains("Phone") &&
                RadioManager.Instance.Phone != null)
            {
                phone = new SmartListItemPicture();
                phone.Name = "Phone";
                if (RadioManager.Instance.Phone.ActualState)
                    phone.Picture = ResourceManager.Instance.LoadImage(assem, "SmartEndKey.Resources.phone.png", false, 192f);
                else
                    phone.Picture = ResourceManager.Instance.LoadImage(assem, "SmartEndKey.Resources.phoneOff.png", false, 192f);
                phone.Swype += new EventHandler(shortcutItem_Swype);
                phone.Click += new EventHandler(phone_Click);
                phone.MouseDown += new EventHandler(shortcut_MouseDown);
                phone.MouseUp += new EventHandler(shortcut_MouseUp);
                needToAdd.Add(phone);
            }

            if (!Program.Settings.InvisibleShortcuts.Contains("RingTone"))
            {
                ringer = new SmartListItemPicture();
                ringer.Name = "RingTone";
                if (RingTone.GetCurrentMode() == RingTone.RingerMode.Vibrate)
                    ringer.Picture = ResourceManager.Instance.LoadImage(assem, "SmartEndKey.Resources.vibrate.png", false, 192f);
                else
                    ringer.Picture = ResourceManager.Instance.LoadImage(assem, "SmartEndKey.Resources.speaker.png", false, 192f);
                ringer.Swype += new EventHandler(shortcutItem_Swype);
                ringer.Click += new EventHandler(ringTone_Click);
                ringer.MouseDown += new EventHandler(shortcut_MouseDown);
                ringer.MouseUp += new EventHandler(shortcut_MouseUp);
                needToAdd.Add(ringer);
            }

            if (!Program.Settings.InvisibleShortcuts.Contains("Lock"))
            {
                SmartListItemPicture shortcutItem = new SmartListItemPicture();
                shortcutItem.Name = "Lock";
                shortcutItem.Picture = ResourceManager.Instance.LoadImage(assem, "SmartEndKey.Resources.lock.png", false, 192f);
                shortcutItem.Swype += new EventHandler(shortcutItem_Swype);
                shortcutItem.Click += new EventHandler(lock_Click);
                shortcutItem.MouseDown += new EventHandler(shortcut_MouseDown);
                shortcutItem.MouseUp += new EventHandler(shortcut_MouseUp);
                needToAdd.Add(shortcutItem);
            }

            if (!Program.Settings.InvisibleShortcuts.Contains("Softreset"))
            {
                SmartListItemPicture shortcutItem = new SmartListItemPicture();
                shortcutItem.Name = "Softreset";
                shortcutItem.Picture = ResourceManager.Instance.LoadImage(assem, "SmartEndKey.Resources.softreset.png", false, 192f);
                shortcutItem.Swype += new EventHandler(shortcutItem_Swype);
                shortcutItem.Click += new EventHandler(softReset_Click);
                shortcutItem.MouseDown += new EventHandler(shortcut_MouseDown);
                shortcutItem.MouseUp += new EventHandler(shortcut_MouseUp);
                needToAdd.Add(shortcutItem);
            }

            if (!Program.Settings.InvisibleShortcuts.Contains("Shutdown"))
            {
                SmartListItemPicture shortcutItem = new SmartListItemPicture();
                shortcutItem.Name = "Shutdown";
                shortcutItem.Picture = ResourceManager.Instance.LoadImage(assem, "SmartEndKey.Resources.shutdown.png", false, 192f);
                shortcutItem.Swype += new EventHandler(shortcutItem_Swype);
                shortcutItem.Click += new EventHandler(shutdown_Click);
                shortcutItem.MouseDown += new EventHandler(shortcut_MouseDown);
                shortcutItem.MouseUp += new EventHandler(shortcut_MouseUp);
                needToAdd.Add(shortcutItem);
            }

            SmartListItemPicture settingsItem = new SmartListItemPicture();
            settingsItem.Picture = ResourceManager.Instance.LoadImage(assem, "SmartEndKey.Resources.settings.png", false, 192f);
            settingsItem.Click += new EventHandler(settings_Click);
            settingsItem.MouseDown += new EventHandler(shortcut_MouseDown);
            settingsItem.MouseUp += new EventHandler(shortcut_MouseUp);
            settingsItem.Name = "Settings";
            needToAdd.Add(settingsItem);

            int tmpInt, tmpInt2;
            needToAdd.Sort(
                delegate(SmartListItemPicture p1, SmartListItemPicture p2)
                {
                    tmpInt = Program.Settings.ShortcutRanking.IndexOf(p1.Name); //ok
                    if (tmpInt == -1)
                        tmpInt = int.MaxValue;
                    tmpInt2 = Program.Settings.ShortcutRanking.IndexOf(p2.Name); //ok
                    if (tmpInt2 == -1)
                        tmpInt2 = int.MaxValue;

                    if (tmpInt == tmpInt2)
                        return 0;
                    else if (tmpInt < tmpInt2)
                        return -1;
                    else
                        return 1;
                });
            needToAdd.ForEach(i => shortcutList.AddItem(i));
            
            UpdatePlaceHolder();

            shortcutList.ExitSetupMode();
        }
        private void UpdatePlaceHolder()
        {
            //remove the old placeholder
            try
            {
                shortcutList.RemoveItem(shortcutPlaceHolder);
            }
            catch
            {
            }

            //now make a nice boarder ;)
            int itemHeight = shortcutList.Height;
            int heightOfAllElements = shortcutList.ItemCount * itemHeight;
            if (heightOfAllElements < shortcutList.Width)
            {
                shortcutPlaceHolder = new PlaceHolder();
                shortcutPlaceHolder.Image = ResourceManager.Instance.LoadImage(System.Reflection.Assembly.GetExecutingAssembly(), "SmartEndKey.Resources.ItemBackground.png", false, 192f);
                shortcutPlaceHolder.SetSize(shortcutList.Width - heightOfAllElements);
                shortcutList.AddItem(shortcutPlaceHolder);
            }
        }

        private void shortcut_MouseUp(object sender, EventArgs e)
        {
            if (shortcutNameAnim != null)
            {
                shortcutNameAnim.Finish();
            }
            shortcutNameAnim = new YCoordAnimation(lblShortcutName.Top, shortcutList.Height - lblShortcutName.Height, 0.25f, lblShortcutName);
            AnimationManager.Add(shortcutNameAnim).Play();
        }

        private void shortcut_MouseDown(object sender, EventArgs e)
        {
            if (shortcutNameAnim != null)
                shortcutNameAnim.Finish();
            if (!lblShortcutName.Visible)
            {
                //reset it
                lblShortcutName.Left = 0;
                lblShortcutName.Top = shortcutList.Height - lblShortcutName.Height;
                lblShortcutName.Visible = true;
                lblShortcutName.BringToFront();
                shortcutList.BringToFront();
            }
            lblShortcutName.Text =
                GlobalizationManager.Instance.GetEntry((sender as SmartListItemBase).Name);
            shortcutNameAnim = new YCoordAnimation(shortcutList.Height - lblShortcutName.Height, shortcutList.Height, 0.25f, lblShortcutName);
            AnimationManager.Add(shortcutNameAnim).Play();
        }

        private void shortcutItem_Swype(object sender, EventArgs e)
        {
            if (InternalDialogIsShown)
                return;
            shortcutClickedOn = (sender as SmartUIFramework.ListItems.SmartListItemBase).Name;
            shortcutsContextMenu.Show(shortcutList, shortcutList.PointToClient(MousePosition));
        }

        #region SettingsItem
        private void settings_Click(object sender, EventArgs e)
        {
            if (InternalDialogIsShown)
                return;
            mnuHideSystemtasks.Checked = Program.Settings.HideSystemTasks;
            mnuIntegrate.Checked = File.Exists(AppHelper.Path + "\\EndKeyBackup.exe");

            mnuShortcutBluetooth.Checked = !Program.Settings.InvisibleShortcuts.Contains("Bluetooth");
            mnuShortcutLock.Checked = !Program.Settings.InvisibleShortcuts.Contains("Lock");
            mnuShortcutPhone.Checked = !Program.Settings.InvisibleShortcuts.Contains("Phone");
            mnuShortcutRinger.Checked = !Program.Settings.InvisibleShortcuts.Contains("RingTone");
            mnuShortcutShutdown.Checked = !Program.Settings.InvisibleShortcuts.Contains("Shutdown");
            mnuShortcutSoftReset.Checked = !Program.Settings.InvisibleShortcuts.Contains("Softreset");
            mnuShortcutWiFi.Checked = !Program.Settings.InvisibleShortcuts.Contains("WiFi");

            mnuFastStartUp.Checked = Program.Settings.StayInMemory;

            settingsMenu.Show(this, PointToClient(MousePosition));
        }
        #endregion
        #endregion

        #region Menu clicks and stuff
        private void mnuTaskClose_Click(object sender, EventArgs e)
        {

            if (currentContextProcess != null)
            {
                LoadAndShowWaitAnim();

                new System.Threading.Thread(new System.Threading.ThreadStart(delegate()
                    {
                        InternalDialogIsShown = true; //forbit closing
                        System.Threading.Thread.Sleep(260);
                        try
                        {
                            if (currentContextProcess.dProcess.CloseMainWindow())
                            {
                                if (!currentContextProcess.dProcess.WaitForExit(SwitchTimeout))
                                    Invoke(new Action(AskForKillingProcess));
                            }
                        }
                        catch
                        {
                            #region SomeShitHappend
                            ShowError("APIFailed");
                            #endregion
                        }
                        Invoke(new Action(this.Close));
                    })).Start();
            }
        }

        private void AskForKillingProcess()
        {
            string title = currentContextProcess.MainWindowTitle;
            if (string.IsNullOrEmpty(title))
                title = Path.GetFileName(currentContextProcess.Executable);

            InternalDialogIsShown = true;
            if (SmartMessageBox.Show(title, title + "\n" + GlobalizationManager.Instance.GetEntry("AskForKill"),
                GlobalizationManager.Instance.GetEntry("OK"), GlobalizationManager.Instance.GetEntry("Cancel")).ClickedButton == DialogBoxButton.Left)
            {
                try
                {
                    currentContextProcess.dProcess.Kill();
                }
                catch
                {
                    #region SomeShitHappend
                    ShowError("APIFailed");
                    #endregion
                }
            }
            Close();
        }


        private void mnuTaskKill_Click(object sender, EventArgs e)
        {
            AskForKillingProcess();
        }

        private void mnuTaskPin_Click(object sender, EventArgs e)
        {
            if (Program.Settings.PinnedTasks.Contains(currentContextProcessExec))
            {
                Program.Settings.PinnedTasks.Remove(currentContextProcessExec);
                LoadTasks();
            }
            else
            {
                Program.Settings.PinnedTasks.Add(currentContextProcessExec);
            }
            Program.SaveSettings();
        }

        private void mnuTaskRank_Click(object sender, EventArgs e)
        {
            if (Program.Settings.TaskRanking.IndexOf(currentContextProcessExec) != 0)
            {
                if (Program.Settings.TaskRanking.Contains(currentContextProcessExec))
                    Program.Settings.TaskRanking.Remove(currentContextProcessExec);
                Program.Settings.TaskRanking.Insert(0, currentContextProcessExec);
                Program.SaveSettings();
                LoadTasks();
            }
        }

        private void mnuHdieShortcut_Click(object sender, EventArgs e)
        {
            if (!Program.Settings.InvisibleShortcuts.Contains(shortcutClickedOn))
            {
                Program.Settings.InvisibleShortcuts.Add(shortcutClickedOn);
                Program.SaveSettings();
                LoadShortcuts();
                RecreateShortcutList();
            }
        }

        private void mnuRankShortcut_Click(object sender, EventArgs e)
        {
            if (Program.Settings.ShortcutRanking.IndexOf(shortcutClickedOn) != 0)
            {
                if (Program.Settings.ShortcutRanking.Contains(shortcutClickedOn))
                    Program.Settings.ShortcutRanking.Remove(shortcutClickedOn);
                Program.Settings.ShortcutRanking.Insert(0, shortcutClickedOn);
                Program.SaveSettings();
                LoadShortcuts();
                RecreateShortcutList();
            }
        }

        private void mnuShortcutBluetooth_Click(object sender, EventArgs e)
        {
            if (Program.Settings.InvisibleShortcuts.Contains("Bluetooth"))
                Program.Settings.InvisibleShortcuts.Remove("Bluetooth");
            else
                Program.Settings.InvisibleShortcuts.Add("Bluetooth");
            Program.SaveSettings();
            LoadShortcuts();
            RecreateShortcutList();
        }

        private void mnuShortcutWiFi_Click(object sender, EventArgs e)
        {
            if (Program.Settings.InvisibleShortcuts.Contains("WiFi"))
                Program.Settings.InvisibleShortcuts.Remove("WiFi");
            else
                Program.Settings.InvisibleShortcuts.Add("WiFi");
            Program.SaveSettings();
            LoadShortcuts();
            RecreateShortcutList();
        }

        private void mnuShortcutPhone_Click(object sender, EventArgs e)
        {
            if (Program.Settings.InvisibleShortcuts.Contains("Phone"))
                Program.Settings.InvisibleShortcuts.Remove("Phone");
            else
                Program.Settings.InvisibleShortcuts.Add("Phone");
            Program.SaveSettings();
            LoadShortcuts();
            RecreateShortcutList();
        }

        private void mnuShortcutRinger_Click(object sender, EventArgs e)
        {
            if (Program.Settings.InvisibleShortcuts.Contains("RingTone"))
                Program.Settings.InvisibleShortcuts.Remove("RingTone");
            else
                Program.Settings.InvisibleShortcuts.Add("RingTone");
            Program.SaveSettings();
            LoadShortcuts();
            return;
        }

        private void mnuShortcutLock_Click(object sender, EventArgs e)
        {
            if (Program.Settings.InvisibleShortcuts.Contains("Lock"))
                Program.Settings.InvisibleShortcuts.Remove("Lock");
            else
                Program.Settings.InvisibleShortcuts.Add("Lock");
            Program.SaveSettings();
            LoadShortcuts();
            RecreateShortcutList();
        }

        private void mnuShortcutSoftReset_Click(object sender, EventArgs e)
        {
            if (Program.Settings.InvisibleShortcuts.Contains("Softreset"))
                Program.Settings.InvisibleShortcuts.Remove("Softreset");
            else
                Program.Settings.InvisibleShortcuts.Add("Softreset");
            Program.SaveSettings();
            LoadShortcuts();
            RecreateShortcutList();
        }

        private void RecreateShortcutList()
        {
            shortcutList.Recreate();
        }

        private void mnuShortcutShutdown_Click(object sender, EventArgs e)
        {
            if (Program.Settings.InvisibleShortcuts.Contains("Shutdown"))
                Program.Settings.InvisibleShortcuts.Remove("Shutdown");
            else
                Program.Settings.InvisibleShortcuts.Add("Shutdown");
            Program.SaveSettings();
            LoadShortcuts();
            RecreateShortcutList();
        }

        private void mnuResetShortcutRanking_Click(object sender, EventArgs e)
        {
            Program.Settings.ResetShortcutRanking();
            Program.SaveSettings();
            LoadShortcuts();
            RecreateShortcutList();
        }

        private void mnuHideSystemtasks_Click(object sender, EventArgs e)
        {
            Program.Settings.HideSystemTasks = !Program.Settings.HideSystemTasks;
            LoadTasks();
            Program.SaveSettings();
        }

        private void mnuResetTaskRanking_Click(object sender, EventArgs e)
        {
            Program.Settings.TaskRanking.Clear();
            Program.SaveSettings();
            LoadTasks();
        }

        private void mnuResetTaskPinning_Click(object sender, EventArgs e)
        {
            Program.Settings.PinnedTasks.Clear();
            Program.SaveSettings();
            LoadTasks();
        }

        private void mnuIntegrate_Click(object sender, EventArgs e)
        {
            InternalDialogIsShown = true;
            Program.Integrate();
            InternalDialogIsShown = false;
        }

        private void mnuResetAllSettings_Click(object sender, EventArgs e)
        {
            Program.Settings = new Settings();
            Program.SaveSettings();
            LoadTasks();
            LoadShortcuts();
            RecreateShortcutList();
        }

        private void mnuTechSupport_Click(object sender, EventArgs e)
        {
            if (InternalDialogIsShown)
                return;
            InternalDialogIsShown = true;

            MessageBoxParams pAr = new MessageBoxParams();
            pAr.AllowClosing = true;
            pAr.LeftMenuItem = "OK";
            pAr.RadioButtons.Add("mail", "Send an email");
            pAr.RadioButtons.Add("blog", "Visit our blog support-blog.example");
            pAr.RightMenuItem = "Cancel";
            pAr.SelectedRadio = "blog";
            pAr.ShowDontAskMeAgin = "";
            pAr.Text = "To get support you either can send us a mail or visit our blog. Please select an option.\n\n\n";
            pAr.Title = "SmartEndKey - support";
            pAr.Type = MessageBoxType.Radio;

            MessageBoxResult res = SmartMessageBox.Show(pAr);

            if (res.ClickedButton == DialogBoxButton.Left)
            {
                if (res.CheckedRadio.ToString() == "blog")
                {
                    try
                    {
                        System.Diagnostics.Process p = new System.Diagnostics.Process();
                        p.StartInfo.FileName = "http://support-blog.example";
                        p.StartInfo.Arguments = "";
                        p.Start();
                    }
                    catch
                    {
                        SmartMessageBox.Show("SmartEndKey", "The website could not have been opened. No browser was found." +
                                             "Please browse manually to http://support-blog.example\n\n\n", "OK");
                    }
                }
                else if (res.CheckedRadio.ToString() == "mail")
                {
                    try
                    {
                        System.Diagnostics.Process p = new System.Diagnostics.Process();
                        p.StartInfo.FileName = "mailto:support@support-mail.example?body=" + SmartFramework.DeviceInformation.Information.GetTechDeviceInfo();
                        p.StartInfo.Arguments = "";
                        p.Start();
                    }
                    catch
                    {
                        SmartMessageBox.Show("SmartEndKey", "The mail composer dialog could not have been opened. No email-program was found. Please write manually an email to support@support-mail.example\n\n\n", "OK");
                    }
                }
            }

            InternalDialogIsShown = false;
        }

        private void mnuWarrantyStatement_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process p = new System.Diagnostics.Process();
                p.StartInfo.FileName = AppHelper.Path + "\\license.txt";
                p.StartInfo.Arguments = "";
                p.Start();
            }
            catch
            {
                SmartMessageBox.Show("SmartEndKey", "Unable to open the license ([l]). Please open it manually with any text editor.".Replace("[l]",
                                     AppHelper.Path + "\\license.txt"), "OK");
            }
        }

        private void menuItem2_Click(object sender, EventArgs e)
        {
            if (InternalDialogIsShown)
                return;
            InternalDialogIsShown = true;
            frmAbout about = new frmAbout();
            about.ShowDialog();
            InternalDialogIsShown = false;
        }
        #endregion
        #endregion

        protected override List<Animation> AnimateEntrance(out float duration)
        {
            List<Animation> anim = new List<Animation>();

            anim.Add(AnimationManager.Add(new YCoordAnimation(ClientRectangle.Bottom + taskList.Height, ClientRectangle.Bottom - taskList.Height, 0.25f, taskList, true)));
            anim.Add(AnimationManager.Add(new YCoordAnimation(-shortcutList.Height, 0, 0.25f, shortcutList, true)));

            duration = 0.25f;
            return anim;
        }

        public void Close()
        {
            InternalDialogIsShown = false;
#if !DEBUG
            Cursor.Show();
#endif
            base.Close();
        }

        private void frmMain_Deactivate(object sender, EventArgs e)
        {
            isShown = false;
            // Hiding the window deactivates it too; that must not start a second close, whose exit
            // would hide the window again when it comes back.
            if (!InternalDialogIsShown && Visible)
                Close();
        }
        private bool isShown = false;
        protected override void OnActivated(EventArgs e)
        {
            isShown = true;
            if (!InternalDialogIsShown)
            {
                TimingManager.Initialize();
                LoadTasks();
                UpdateShortcuts();
                UpdateBack();
                firstStartup = true;
                base.OnActivated(e);
                Show();
                OnResize(null);
            }
        }

        private void UpdateBack()
        {
            DrawOverBack();
        }

        private void UpdateShortcuts()
        {
            Assembly assem = System.Reflection.Assembly.GetExecutingAssembly();
            RadioManager.Instance.Refresh();

            if (!Program.Settings.InvisibleShortcuts.Contains("Bluetooth") &&
                RadioManager.Instance.Bluetooth != null)
            {
                if (RadioManager.Instance.Bluetooth.ActualState)
                    bluetooth.Picture = ResourceManager.Instance.LoadImage(assem, "SmartEndKey.Resources.bluetooth.png", false, 192f);
                else
                    bluetooth.Picture = ResourceManager.Instance.LoadImage(assem, "SmartEndKey.Resources.bluetoothOff.png", false, 192f);
            }

            if (!Program.Settings.InvisibleShortcuts.Contains("WiFi") &&
                RadioManager.Instance.WiFi != null)
            {
                if (RadioManager.Instance.WiFi.ActualState)
                    WiFi.Picture = ResourceManager.Instance.LoadImage(assem, "SmartEndKey.Resources.wifi.png", false, 192f);
                else
                    WiFi.Picture = ResourceManager.Instance.LoadImage(assem, "SmartEndKey.Resources.wifiOff.png", false, 192f);
            }

            if (!Program.Settings.InvisibleShortcuts.Contains("Phone") &&
                RadioManager.Instance.Phone != null)
            {
                if (RadioManager.Instance.Phone.ActualState)
                    phone.Picture = ResourceManager.Instance.LoadImage(assem, "SmartEndKey.Resources.phone.png", false, 192f);
                else
                    phone.Picture = ResourceManager.Instance.LoadImage(assem, "SmartEndKey.Resources.phoneOff.png", false, 192f);
            }

            if (!Program.Settings.InvisibleShortcuts.Contains("RingTone"))
            {
                if (RingTone.GetCurrentMode() == RingTone.RingerMode.Vibrate)
                    ringer.Picture = ResourceManager.Instance.LoadImage(assem, "SmartEndKey.Resources.vibrate.png", false, 192f);
                else
                    ringer.Picture = ResourceManager.Instance.LoadImage(assem, "SmartEndKey.Resources.speaker.png", false, 192f);
            }
        }

        protected override void CloseFinal()
        {
            if (taskNameAnim != null)
            {
                taskNameAnim.Finish(true);
                taskNameAnim = null;
            }
            if (shortcutNameAnim != null)
            {
                shortcutNameAnim.Finish(true);
                shortcutNameAnim = null;
            }
            lblAppName.Visible = lblShortcutName.Visible = false;
            if (Program.Settings.StayInMemory)
            {
                Hide();
                firstStartup = true;
                isClosing = false;
                TimingManager.Stop();

                animateExit = true;
            }
            else
                base.CloseFinal();
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);

            Program.WriteGlobalFile(System.Diagnostics.Process.GetCurrentProcess().Id, 0);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            Program.WriteGlobalFile(System.Diagnostics.Process.GetCurrentProcess().Id, this.Handle.ToInt32());
        }

        private void mnuFastStartUp_Click(object sender, EventArgs e)
        {
            Program.Settings.StayInMemory = !Program.Settings.StayInMemory;
            Program.SaveSettings();
        }

        private void mnuHelp_Click(object sender, EventArgs e)
        {
        }

        protected override void OnResize(EventArgs e)
        {
            if (isShown)
            {
                new System.Threading.Thread(new System.Threading.ThreadStart(delegate()
                {
                    System.Threading.Thread.Sleep(200);
                    Invoke(new Action(delegate()
                    {
                        UpdateBack();
                        UpdatePlaceHolder();
                        LoadTasks();
                        task_MouseUp(null, null);
                        shortcut_MouseUp(null, null);
                    }));
                })) { IsBackground = true }.Start();
            }
            base.OnResize(e);
        }
    }
}
