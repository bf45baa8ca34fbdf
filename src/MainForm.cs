/*
 * Runs the hotkey settings window as one shared form: it builds fixed rows for the built-in
 * actions and one row per user hotkey, and it registers every hotkey against this window's handle
 * so that the window's message loop receives the presses. The constructor reads the camera flag
 * and then calls ReNew, which loads the saved hotkeys through HotkeyInfo and lays out the rows.
 * Add, drop, modify and delete handlers keep three things in step: the arItems row list, the
 * hotkeys registered with the system and the store kept by HotkeyInfo. Custom window messages
 * open, close and resize the window, and two timers first refresh optical-drive data and then poll
 * each second for missing files and display changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;

namespace HKeyUI
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Backing field for GetInstance; it stays null until the first call creates the form.
        /// </summary>
        private static MainForm instance = null;
        /// <summary>
        /// User hotkey rows (CbEntry) in display order. Position i matches the row's iIndex and, in
        /// ScanEntries, entry i of the HotkeyInfo hotkey array.
        /// </summary>
        private System.Collections.ArrayList arItems;
        /// <summary>
        /// Shared HotkeyInfo instance, set in ReNew. It loads, registers, dispatches and saves the
        /// hotkeys.
        /// </summary>
        HotkeyInfo hkInfo;
        /// <summary>
        /// Trailing row placed after the user rows; the drop handlers switch off its highlight once
        /// the add dialog closes.
        /// </summary>
        LastEntry lEntry;
        /// <summary>
        /// Drive path strings that ScanEntries and IfInODDList match against. Other classes replace
        /// the list through SetArODDs.
        /// </summary>
        System.Collections.ArrayList arODDs;
        /// <summary>
        /// Checked in MainForm_FormClosing; while it is false a close request only hides the
        /// window.
        /// </summary>
        bool allowClose = false;//by default, setting window cannot be closed
        /// <summary>
        /// Fixed rows in pnelDefault. Rotation and flip are created every time but are filled and
        /// shown only when bShowCamera is set.
        /// </summary>
        CbEntry CbDefault;
        CbEntry CbRotation;
        CbEntry CbFlip;
        CbEntry cbRC;
        CbEntry cbRevo;
        /// <summary>
        /// Created in ReNew and used by the ODD timer and by message 1045 to refresh drive
        /// information.
        /// </summary>
        MessageHandler mh;

        /// <summary>
        /// Flag kept only for other classes, through GetFileDialogOpen and SetFileDialogOpen.
        /// </summary>
        private bool bFileDialogOpen = false;
        /// <summary>
        /// Whether the remote-control row counts as shown. Message 1044 sets it, and it changes
        /// both GetCurrentEntryCount and the Up/Down order.
        /// </summary>
        private bool bShowRC = false;
        public bool bShowRevo = false;
        /// <summary>
        /// Taken from the machine-wide CameraSupport value in the constructor. It must be set
        /// before ReNew, because AddDefault and the layout branch on it.
        /// </summary>
        private bool bShowCamera = false;

        /// <summary>
        /// Index of the selected row: -1 means none, 0 to n-1 is a user row in arItems, and 50 to
        /// 54 stand for fixed rows as handled in HandleHotkeySelected.
        /// </summary>
        private int iEntrySelIndex;

        #region scale issue parameters
        /// <summary>
        /// Title-bar allowance used in the size formulas, computed as the non-client height minus
        /// 20.
        /// </summary>
        private int iDiffTitleBar = 0;
        private int iBorder; //border width in pixels
        /// <summary>
        /// Virtual-screen size seen last; timer_scan_Tick compares it with the current size to
        /// detect display changes.
        /// </summary>
        private int iScreenX;
        private int iScreenY;
        #endregion

        #region singleton
        /// <summary>
        /// Returns the shared form and builds it on the first call; later calls return that same
        /// object. The constructor does all loading and registration, so the first call has those
        /// side effects.
        /// </summary>
        public static MainForm GetInstance()
        {
            if (instance == null)
            {
                // Constructing the form also runs ReNew, which registers the hotkeys against this
                // form's window handle.
                instance = new MainForm();
            }
            return instance;
        }
        #endregion

        #region constructor
        public MainForm()
        {
            HKLogger.GetInstance().WriteLog("InitializeComponent");
            // The designer controls have to exist before the registry checks and ReNew touch them.
            InitializeComponent();
            // Check whether camera support is enabled
            try
            {
                RegistryKey rkLoader;
                // On a 64-bit system the value is read from the Wow6432Node view of the machine
                // key.
                if (SUtil.GetInstance().Is64Bit())
                {
                    rkLoader = Registry.LocalMachine.OpenSubKey("Software\\Wow6432Node\\OEM\\Metadata", false);
                }
                else
                {
                    rkLoader = Registry.LocalMachine.OpenSubKey("Software\\OEM\\Metadata", false);
                }

                // A missing key leaves bShowCamera false, so only one fixed row is shown.
                if (rkLoader != null)
                {
                    Object oTokenCSValue = rkLoader.GetValue("CameraSupport");

                    if (oTokenCSValue != null)
                    {
                        // Only the exact string "1" enables camera support. Any other stored value
                        // disables it.
                        this.bShowCamera = oTokenCSValue.ToString() == "1";
                    }
                    rkLoader.Close();
                }
            }
            catch (System.Exception ex)
            {
                // Registry errors are logged and the form carries on without camera rows.
                HKLogger.GetInstance().WriteLog("[MainForm.CameraSupport()]" + ex.ToString());
            }
            HKLogger.GetInstance().WriteLog("ReNew");
            // The screen size is recorded before ReNew, because ReNew passes these values to
            // DPIAwareChecking.
            iScreenX = SystemInformation.VirtualScreen.Width;
            iScreenY = SystemInformation.VirtualScreen.Height;
            ReNew();
            HKLogger.GetInstance().WriteLog("Show");
            try
            {
                // ReNew has already created this key. If it were missing, rkCU would be null and
                // the resulting exception would be logged below.
                RegistryKey rkCU = Registry.CurrentUser.OpenSubKey("Software\\OEM\\Hotkey Utility", true);
                if (rkCU.GetValue("Show") != null)
                {
                    String sShow = rkCU.GetValue("Show").ToString();
                    // A stored "true" opens the window once; the value is then deleted so that the
                    // next start stays hidden.
                    if (sShow == "true")
                    {
                        this.ShowSettingWindow();
                        rkCU.DeleteValue("Show");
                    }
                }
                rkCU.Close();
            }
            catch (System.Exception ex)
            {
                HKLogger.GetInstance().WriteLog("[MainForm.constructor()]" + ex.ToString());
            }

        }
        #endregion

  


        #region window initialization
        /// <summary>
        /// Builds the whole window state from scratch: DPI scaling, the user registry keys, fixed
        /// rows, saved hotkeys and panel layout. Steps depend on earlier ones: the DPI must be set
        /// before any size is scaled, and hkInfo and cbRevo must exist before AddDefault uses them.
        /// Each saved hotkey is registered and also given a row. At the end no row is selected.
        /// </summary>
        public void ReNew()
        {
            // A Graphics object from this form supplies its horizontal DPI, which SUtil keeps for
            // later calls to TransDPI, GetDPISize and GetDPIPoint.
            Graphics g = this.CreateGraphics();
            SUtil.GetInstance().SetDpi((int)g.DpiX);
            g.Dispose();
            SUtil.GetInstance().DPIAwareChecking(iScreenX, iScreenY);
            iBorder = 1;
            // Makes sure the user key and its Key subkey exist, so later reads and writes in this
            // class have somewhere to go.
            RegistryKey rkCU = Registry.CurrentUser.OpenSubKey("", true);
            rkCU.CreateSubKey("Software\\OEM\\Hotkey Utility");
            rkCU.CreateSubKey("Software\\OEM\\Hotkey Utility" + "\\Key");
            rkCU.Close();

            // Half the difference between outer and client width gives one border. The outer
            // height minus the client height minus both borders gives the title bar. Example: a
            // form 443 high with a client area 405 high and 8-pixel borders gives offsetY 22 and
            // iDiffTitleBar 2.
            int offsetX =( this.Width-this.ClientSize.Width) / 2;
            int offsetY = (this.Height - this.ClientSize.Height-2*offsetX);
            this.iDiffTitleBar = offsetY - 20;
            //Scale the controls with DPI.
            if (SUtil.GetInstance().getDPI() != 96)
            {
                lbTop.Size = SUtil.GetInstance().GetDPISize(lbTop.Size.Width, lbTop.Size.Height);
                btnAdd.Size = SUtil.GetInstance().GetDPISize(btnAdd.Size.Width, btnAdd.Size.Height);
            }
            lbTop.Text = GlobalVar.GetInstance().GetString("MSG_TOP_LABEL");
            lbTop.Font = new Font("Microsoft Sans Serif", SUtil.GetInstance().TransDPI(12), FontStyle.Regular, GraphicsUnit.Pixel, 0);
            btnAdd.Font = new Font("Microsoft Sans Serif", SUtil.GetInstance().TransDPI(12), FontStyle.Regular, GraphicsUnit.Pixel, 0);
            // A label text longer than 160 characters gets a 10-pixel font instead of 12 so that
            // it fits.
            if (lbTop.Text.Length > 160)
                lbTop.Font = new Font("Microsoft Sans Serif", SUtil.GetInstance().TransDPI(10), FontStyle.Regular, GraphicsUnit.Pixel, 0);
            btnAdd.Text = GlobalVar.GetInstance().GetString("Add");
            arItems = new System.Collections.ArrayList();
            lEntry = new LastEntry();
            lEntry.Location = SUtil.GetInstance().GetDPIPoint(0, 0);
            pnelEntries.Controls.Add(lEntry);
            // With no user rows yet, the entry panel is exactly one row high, enough for the
            // trailing row.
            pnelEntries.Size = new System.Drawing.Size(lEntry.Width, lEntry.Height * (arItems.Count + 1));
            ChangepnHKSize();
            // The window starts hidden. ShowSettingWindow makes it visible when it is asked for.
            this.Visible = false;
            hkInfo = HotkeyInfo.GetInstance();
            // The Revo state is reset before AddDefault, so in this sequence AddDefault takes its
            // non-Revo branch.
            bShowRevo = false;
            cbRevo = new CbEntry();
            AddDefault();
            hkInfo.LoadHotkeyConfig();
            // The hotkey array is copied to a typed array, so rows are added in the stored order
            // and arItems lines up with HotkeyInfo's list.
            HotkeyItem[] hotkeys = (HotkeyItem[])hkInfo.GetHotkeyArray().ToArray(typeof(HotkeyItem));
            for (int i = 0; i < hotkeys.Length; i++)
            {
                // Registration needs this.Handle, so the window handle is created here if it does
                // not already exist.
                hkInfo.HKRegisterHotkey(this.Handle, hotkeys[i]);
                AddHotkeyCombination(hotkeys[i]);
            }
            // mh is created after the rows. UpdateCombination, which the row code calls, does not
            // use it.
            mh = new MessageHandler();
            arODDs = new System.Collections.ArrayList();
            bFileDialogOpen = false;
            bShowRC = false;
            // This CbEntry only supplies a row width and height. With the camera the fixed area
            // holds three rows (default, rotation, flip), otherwise one.
            CbEntry cbRow = new CbEntry();
            this.pnelDefault.Location = SUtil.GetInstance().GetDPIPoint(0, 0);
            // With camera support the fixed area holds three rows (default, rotation, flip);
            // otherwise it holds one. The user panel starts right below it.
            if (bShowCamera)
            {
                this.pnelDefault.Size = new System.Drawing.Size(cbRow.Width, cbRow.Height * 3);
                this.pnelEntries.Location = new System.Drawing.Point(0, cbRow.Height * 3);
            }
            else
            {
                this.pnelDefault.Size = new System.Drawing.Size(cbRow.Width, cbRow.Height);
                this.pnelEntries.Location = new System.Drawing.Point(0, cbRow.Height);
            }
            UpdateCombination();

            // ChangepnHKSize, called next, resets pnHK's size from the panel heights and the entry
            // count.
            this.pnHK.Size = SUtil.GetInstance().GetDPISize(400, 1000);
            ChangepnHKSize();
            // No row is selected at start-up, so the Up and Down keys do nothing until a row is
            // selected.
            iEntrySelIndex = -1;
        }
        #endregion


        #region method for system context actions (from other classes)
        /// <summary>
        /// Decides whether the Revo row is shown. The model name comes from the user key or,
        /// failing that, from the WMI computer-system class. A model starting with "RL" shows the
        /// row only when a launcher path was found. A Model_Test value contained in the model name
        /// shows it without that check. When the row is shown, the fixed area grows to two rows and
        /// pnelEntries moves down to follow.
        /// </summary>
        private void CheckRevo()
        {
            try
            {
                string strModel = "";
                RegistryKey rkLoad = Registry.CurrentUser.OpenSubKey("Software\\OEM\\Hotkey Utility", false);
                if (rkLoad != null)
                {
                    // A model stored in the user key takes precedence over the WMI query.
                    if (rkLoad.GetValue("ModelName") != null)
                    {
                        strModel = rkLoad.GetValue("ModelName").ToString();
                        HKLogger.GetInstance().WriteLog("[Main.CheckRevo] rkLoad ModelName" + strModel);
                    }
                    rkLoad.Close();
                }
                if (strModel == "")
                {
                    System.Management.WqlObjectQuery q = new System.Management.WqlObjectQuery("select name,model from win32_computersystem");
                    System.Management.ManagementObjectSearcher mosQuery = new System.Management.ManagementObjectSearcher(q);
                    // When several WMI objects are returned, the last non-null Model wins.
                    foreach (System.Management.ManagementObject envVar in mosQuery.Get())
                    {
                        if (envVar["Model"] != null)
                        {
                            strModel = envVar["Model"].ToString();
                        }
                    }
                }
                //The installed clear.fi variant determines the path to launch.
                string clearFiPath = string.Empty;
                // The TV variant is checked first, then Media, then the plain variant. An empty
                // path means none of them was found.
                if (hkInfo.ExistClearFiTV())
                {
                    clearFiPath = hkInfo.GetClearFiTVPath();
                }
                else if (hkInfo.ExistClearFiMedia())
                {
                    clearFiPath = hkInfo.GetClearFiMediaPath();
                }
                else if (hkInfo.ExistClearFi())
                {
                    clearFiPath = hkInfo.GetClearFiPath();
                }

                //if Model name starts with RL and ClearFi can be launched
                if (strModel.IndexOf("RL", StringComparison.CurrentCultureIgnoreCase) == 0 && !string.IsNullOrEmpty(clearFiPath)) // start with "RL"
                {
                    this.bShowRevo = true;
                    CbEntry CbRevo = new CbEntry();
                    this.pnelDefault.Size = new System.Drawing.Size(CbRevo.Width, CbRevo.Height * 2);
                    this.pnelEntries.Location = new System.Drawing.Point(0, CbRevo.Height * 2);
                    ChangepnHKSize();
                    this.cbRevo.SetRevoState();
                    // Returns early, so the Model_Test override is not consulted once the "RL"
                    // rule has matched.
                    return;
                }
                //model name for testing
                rkLoad = Registry.CurrentUser.OpenSubKey("Software\\OEM\\Hotkey Utility", true);
                if (rkLoad != null)
                {
                    if (rkLoad.GetValue("Model_Test") != null)
                    {
                        String strTestModel = rkLoad.GetValue("Model_Test").ToString();
                        // Matching is a case-insensitive substring test done with ToLower.
                        // Example: Model_Test "ab" matches the model "XAB-1".
                        if (strModel.ToLower().IndexOf(strTestModel.ToLower()) != -1)
                        {
                            this.bShowRevo = true;
              
                            CbEntry CbRevo = new CbEntry();
                            this.pnelDefault.Size = new System.Drawing.Size(CbRevo.Width, CbRevo.Height * 2);
                            this.pnelEntries.Location = new System.Drawing.Point(0, CbRevo.Height * 2);
               
                            ChangepnHKSize();
                            this.cbRevo.SetRevoState();
                        }
                    }
                    rkLoad.Close();
                }
            }
            catch (System.Exception ex)
            {
                // Any failure, from the registry or from WMI, leaves bShowRevo unchanged and is
                // only logged.
                HKLogger.GetInstance().WriteLog("[Main.CheckRevo]" + ex.ToString());
            }

        }
        #endregion
        /// <summary>
        /// Sets up the default entries.
        /// </summary>
        public void AddDefault()
        {
            //add event for default handling
            // The default hotkey is always registered, rotation and flip only with camera support,
            // and the clear.fi hotkey only while bShowRevo.
            HotkeyItem hkItem = hkInfo.GetSettingOfDefault();
            // The default row's hotkey is registered every time, whatever the camera and Revo
            // flags are.
            hkInfo.HKRegisterHotkey(this.Handle, hkItem);
            CbDefault = new CbEntry();
            CbDefault.SetDefault();
            CbDefault.SetFilePath(hkItem.sPath);
            CbDefault.SetDefaultImage();
            CbDefault.SetFileDescription(hkItem.sDes);
            CbDefault.SetVKey(hkItem.sVKey);
            CbDefault.SetFKey(hkItem.sFKey);
           pnelDefault.Controls.Add(CbDefault);
            // Rotation and flip rows are created even without camera support, because other
            // methods call methods on them without checking for null.
            CbRotation = new CbEntry();
            CbFlip = new CbEntry();

            if (bShowCamera)
            {
                //add event for rotate handling
                hkItem = hkInfo.GetSettingOfRotation();
                hkInfo.HKRegisterHotkey(this.Handle, hkItem);
                CbRotation.SetFileDescription(hkItem.sDes);
                CbRotation.SetRotation();
                CbRotation.SetFilePath(hkItem.sDes);
                CbRotation.SetDefaultImage();
                CbRotation.SetVKey(hkItem.sVKey);
                CbRotation.SetFKey(hkItem.sFKey);
                // With iBorder 1 and row height H, rotation sits at Y = H - 2 and flip at Y = 2H -
                // 4, so that adjacent borders overlap. Example: H = 40 gives 38 and 76.
                CbRotation.Location = new System.Drawing.Point(-iBorder, CbDefault.Height - 2 * iBorder);
                pnelDefault.Controls.Add(CbRotation);
                //add event for flip handling
                hkItem = hkInfo.GetSettingOfFlip();
                hkInfo.HKRegisterHotkey(this.Handle, hkItem);
                CbFlip.SetFileDescription(hkItem.sDes);
                CbFlip.SetFlip();
                CbFlip.SetFilePath(hkItem.sDes);
                CbFlip.SetDefaultImage();
                CbFlip.SetVKey(hkItem.sVKey);
                CbFlip.SetFKey(hkItem.sFKey);
                pnelDefault.Controls.Add(CbFlip);
                CbFlip.Location = new System.Drawing.Point(-iBorder, CbDefault.Height *2- 4 * iBorder);
            }
            //By path determine clear.fi to invoke(either clear.fi TV, clear.fi Media or clear.fi)
           
            if (bShowRevo)
            {
                // The launcher is chosen in the same precedence as in CheckRevo: TV, then Media,
                // then plain. Its display name is kept as well.
                string clearFiPath = string.Empty;
                string clearFiName = string.Empty;
                if (hkInfo.ExistClearFiTV())
                {
                    clearFiPath = hkInfo.GetClearFiTVPath();
                    clearFiName = "clear.fi TV";
                }
                else if (hkInfo.ExistClearFiMedia())
                {
                    clearFiPath = hkInfo.GetClearFiMediaPath();
                    clearFiName = "clear.fi Media";
                }
                else if (hkInfo.ExistClearFi())
                {
                    clearFiPath = hkInfo.GetClearFiPath();
                    clearFiName = "clear.fi";
                }
                hkItem = new HotkeyItem();
                this.cbRevo.SetRevoState();
                hkItem.sDes = clearFiName;
                // The Revo hotkey is fixed at CTRL+F12 with ID 212 and has no user-editable path.
                // Its modify button is hidden below.
                hkItem.sFKey = "F12";
                hkItem.sVKey = "CTRL";
                hkItem.iHotkeyID = 212;
                hkItem.sPath = clearFiPath;
                pnelDefault.Controls.Add(cbRevo);
                this.cbRevo.SetFileDescription(hkItem.sDes);
                // Only the Media variant takes its icon from the executable; the other variants
                // use the bundled image.
                if (clearFiName == "clear.fi Media")
                    this.cbRevo.pbIcon.Image = SUtil.GetInstance().GetFileIcon(clearFiPath).ToBitmap();
                else
                    this.cbRevo.pbIcon.Image = HKeyUI.Properties.Resources.ClearFi_AP_Icon_256x256;
                this.cbRevo.bRevo = true;
                // The Revo row sits directly below the default row, in the same place that
                // rotation would take.
                this.cbRevo.Location = new System.Drawing.Point(-iBorder, CbDefault.Height - 2 * iBorder);
                this.cbRevo.SetDefault();
                this.cbRevo.btnModify.Visible = false;
              
                hkInfo.HKRegisterHotkey(this.Handle, hkItem);

                // The Revo hotkey is written to the Revo2Key subkey as strings: the ID becomes
                // "212", and Argv is whatever the new item holds.
                try
                {
                    //ClearFi F12 HK setting
                    RegistryKey rkCU = Registry.CurrentUser.OpenSubKey("", true);
                    rkCU.CreateSubKey("Software\\OEM\\Hotkey Utility\\Revo2Key");
                    rkCU.Close();
                    rkCU = Registry.CurrentUser.OpenSubKey("Software\\OEM\\Hotkey Utility\\Revo2Key", true);
                    rkCU.SetValue("Description", hkItem.sDes);
                    rkCU.SetValue("FKey", hkItem.sFKey);
                    rkCU.SetValue("VKey", hkItem.sVKey);
                    rkCU.SetValue("HotkeyID", Convert.ToString(hkItem.iHotkeyID));
                    rkCU.SetValue("Argv", hkItem.sArgv);
                    rkCU.Close();
                }
                catch (System.Exception ex)
                {
                    HKLogger.GetInstance().WriteLog("[Main.AddDefault bShowRevo]" + ex.ToString());
                }
            }
            else
            {
                // Without Revo, the Revo2Key subkey is removed. If it does not exist,
                // DeleteSubKeyTree throws, and the exception is logged and ignored.
                try
                {
                    RegistryKey rkCU = Registry.CurrentUser.OpenSubKey("", true);
                    rkCU.DeleteSubKeyTree("Software\\OEM\\Hotkey Utility\\Revo2Key");
                    rkCU.Close();
                }
                catch (System.Exception ex)
                {
                    HKLogger.GetInstance().WriteLog("[Main.AddDefault Not bShowRevo]" + ex.ToString());
                }
            }

            //add event for remote control entry
            hkItem = new HotkeyItem();
            // cbRC must be assigned before SetRemoteControlPath, which writes the path into
            // this.cbRC.
            cbRC = new CbEntry();
            hkItem.sDes = GlobalVar.GetInstance().GetString("RemoteEntry");
            // SetRemoteControlPath also writes the path into cbRC, so cbRC must already exist at
            // this point.
            hkItem.sPath = SetRemoteControlPath();
             
            // The remote-control row goes below the Revo row when that row exists, and directly
            // below the default row otherwise. No hotkey is registered for it here.
            if (this.bShowRevo)
                cbRC.Location = new System.Drawing.Point(-iBorder, CbDefault.Height * 2 - 4 * iBorder);
            else
                cbRC.Location = new System.Drawing.Point(-iBorder, CbDefault.Height - 2 * iBorder);
            cbRC.SetRC();
            cbRC.SetFileDescription(hkItem.sDes);
            pnelDefault.Controls.Add(cbRC);
            ChangepnHKSize();		 
        }

        /// <summary>
        /// Gets the default media software path and assigns it to the remote control entry.
        /// </summary>
        /// <returns></returns>
        private string SetRemoteControlPath()
        {
            HKLogger.GetInstance().WriteLog("SetRemoteControlPath");
            // Asks HotkeyInfo for the default media application and shows that path on cbRC; the
            // path is returned for the caller's item.
            string mediaInfoPath = HotkeyInfo.GetInstance().GetDefaultMediaSoftware();
            this.cbRC.SetFilePath(mediaInfoPath);
            return mediaInfoPath;
        }
        /// <summary>
        /// Resizes the entry panels and the form.
        /// </summary>
        private void ChangepnHKSize()
        {
            // Content height is the fixed rows plus the user panel plus a 5-pixel margin. Example:
            // 40 + 120 + 5 = 165.
            int iHeight = pnelDefault.Size.Height + pnelEntries.Size.Height + 5;
            pnHK.Size = new System.Drawing.Size(SUtil.GetInstance().TransDPI(470), iHeight);
            int offsetX = (this.Width - this.ClientSize.Width) / 2;
            int offsetY = (this.Height - this.ClientSize.Height - 2*offsetX);
            // iDiffTitleBar is recomputed on every call, because the non-client size can change
            // after DPI rescaling.
            this.iDiffTitleBar = offsetY - 20;
          
            int iCount = this.GetCurrentEntryCount();
          
            // Example: camera rows (2) + LastEntry (1) + 2 user rows = 5, which is above 4 and so
            // gives the 478 × 297 scroll panel and the 508-wide form.
            if (iCount > 4)
            {
                scrollablePanel1.Size = SUtil.GetInstance().GetDPISize(478, 302-5*this.iBorder);
                this.Size = SUtil.GetInstance().GetDPISize(508, 443 + this.iDiffTitleBar-5*this.iBorder);
            }
            else
            {
                pnHK.Size = SUtil.GetInstance().GetDPISize(470, 300 - 5 * this.iBorder);
                scrollablePanel1.Size = SUtil.GetInstance().GetDPISize(473, 302 -5*this.iBorder);
                this.Size = SUtil.GetInstance().GetDPISize(503, 443 + this.iDiffTitleBar-5*this.iBorder);
            }
            // Keeps the Add button at the bottom right: 16 scaled pixels from the right edge, and
            // 40 + iDiffTitleBar scaled pixels plus its own height from the bottom.
            btnAdd.Location = new System.Drawing.Point(this.Size.Width - (btnAdd.Size.Width + SUtil.GetInstance().TransDPI(16)), this.Size.Height - btnAdd.Size.Height - SUtil.GetInstance().TransDPI(40 + iDiffTitleBar));
        }
        #region ODDs
        /// <summary>
        /// Replaces the drive list by reference, so the caller's list is the one ScanEntries and
        /// IfInODDList read afterwards.
        /// </summary>
        public void SetArODDs(System.Collections.ArrayList _arODDs)
        {
            arODDs = _arODDs;
        }

        public System.Collections.ArrayList GetArODDs()
        {
            return arODDs;
        }
        //check whether the given parameter is in arODD
        public bool IfInODDList(string sCheck)
        {
            bool bInArray = false;
            foreach (string sODD in arODDs)
            {
                if (sCheck.Equals(sODD, StringComparison.OrdinalIgnoreCase))
                {
                    bInArray = true;
                    break;
                }
            }

            return bInArray;
        }
        #endregion
        #region buttons
        //add button is different from mouse double click
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Counts come from HotkeyInfo, not from arItems. At 30 or more entries the dialog is
            // not opened and a warning names the application.
            if (HotkeyInfo.GetInstance().GetHotkeyEntryAmount() >= 30)//ap maximum number is 30
            {

                string strMessage = GlobalVar.GetInstance().GetString("MSG_RUN_OUT_OF_HOTKEY_APP");
                strMessage = strMessage.Replace("<APPNAME>", "Hotkey Utility");
                MessageBox.Show(strMessage, "Hotkey Utility", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                // The dialog is modal. Nothing is added unless IsValid reports a usable result
                // after it closes.
                AddDlg AddDialog = new AddDlg(this);
                AddDialog.SetUnUsedHotkeyCombination();
                AddDialog.ShowDialog();
                if (AddDialog.IsValid())
                {
                    AddHotkeyCombination(AddDialog);
                }
            }
        }
        #endregion
        #region combination functions
        /// <summary>
        /// Adds a row from the dialog with an empty argument string.
        /// </summary>
        private void AddHotkeyCombination(AddDlg dlg)
        {
            this.AddHotkeyCombination(dlg, "");
        }
        /// <summary>
        /// Creates the row, registers the hotkey, stores it through HotkeyInfo and then repositions
        /// every row. The new row's iIndex is the current count, so it goes at the end of arItems.
        /// </summary>
        private void AddHotkeyCombination(AddDlg dlg, string argv)
        {
            CbEntry cbEntry = new CbEntry();
            cbEntry.SetFilePath(dlg.GetFilePath());
            cbEntry.SetFileIcon();
            cbEntry.SetFileDescription(dlg.GetFileDescription());
            cbEntry.SetVKey(dlg.GetVKey());
            cbEntry.SetFKey(dlg.GetFKey());
            // The index is taken before the Add below. Example: with 3 rows the new row gets
            // iIndex 3.
            cbEntry.iIndex = arItems.Count;
            HotkeyItem hkItem = new HotkeyItem();
            hkItem.sFKey = dlg.GetFKey();
            hkItem.sVKey = dlg.GetVKey();
            hkItem.sDes = dlg.GetFileDescription();
            hkItem.sPath = dlg.GetFilePath();
            hkItem.sArgv = argv;
            //key related data for hotkey utility to login.
            hkInfo.HKRegisterHotkey(this.Handle, hkItem);
            //to save the hotkey into registry
            HotkeyInfo.GetInstance().AddHotkeyItem(hkItem);
            //last line 
            arItems.Add(cbEntry);
            pnelEntries.Controls.Add(cbEntry);
            UpdateCombination();
        }
        /// <summary>
        /// Rebuilds a row for a hotkey already loaded from storage. Unlike the dialog overload, it
        /// neither registers nor stores anything, because ReNew registers first and the item is
        /// already in HotkeyInfo.
        /// </summary>
        private void AddHotkeyCombination(HotkeyItem hItem)
        {

            CbEntry cbEntry = new CbEntry();
            cbEntry.SetFilePath(hItem.sPath);
            cbEntry.SetFileIcon();
            cbEntry.SetFileDescription(hItem.sDes);
            cbEntry.SetVKey(hItem.sVKey);
            cbEntry.SetFKey(hItem.sFKey);
            cbEntry.iIndex = arItems.Count;
            arItems.Add(cbEntry);
            pnelEntries.Controls.Add(cbEntry);
         
            UpdateCombination();
        }
        #endregion
        /// <summary>
        /// This function updates the selection state of the entries.
        /// </summary>
        /// <param name="iIndex">This param starts from 0.</param>
     
        public void HandleHotkeySelected(int iIndex)
        {
            CbEntry[] cbItems = (CbEntry[])arItems.ToArray(typeof(CbEntry));
            if (iIndex == 51) //click remote control entry
            {
                CbDefault.SetUnSelected();
                cbRevo.SetUnSelected();
                for (int j = 0; j < arItems.Count; j++)
                {
                    cbItems[j].SetUnSelected();
                }
                iEntrySelIndex = 51;
            }
            else if (iIndex == 50)//click default entry
            {
                cbRC.SetUnSelected();
                cbRevo.SetUnSelected();
                CbRotation.SetUnSelected();
                CbFlip.SetUnSelected();
                for (int j = 0; j < arItems.Count; j++)
                {
                    cbItems[j].SetUnSelected();
                }
                iEntrySelIndex = 50;
            }
            else if (iIndex == 52)
            {
                this.cbRC.SetUnSelected();
                this.CbDefault.SetUnSelected();
                for (int j = 0; j < arItems.Count; j++)
                {
                    cbItems[j].SetUnSelected();
                }
                iEntrySelIndex = 52;
            }
            else if (iIndex == 53)
            {
                this.CbDefault.SetUnSelected();
                this.CbFlip.SetUnSelected();
                for (int j = 0; j < arItems.Count; j++)
                {
                    cbItems[j].SetUnSelected();
                }
                iEntrySelIndex = 53;
            }
            else if (iIndex == 54)
            {
                this.CbRotation.SetUnSelected();
                this.CbDefault.SetUnSelected();
                for (int j = 0; j < arItems.Count; j++)
                {
                    cbItems[j].SetUnSelected();
                }
                iEntrySelIndex = 54;
            }
            else
            {
                CbDefault.SetUnSelected();
                this.cbRC.SetUnSelected();
                this.cbRevo.SetUnSelected();
                this.CbRotation.SetUnSelected();
                this.CbFlip.SetUnSelected();
                for (int j = 0; j < arItems.Count; j++)
                {
                    // The target row is skipped, so a row that reports its own selection is not
                    // deselected.
                    if (cbItems[j].isSelected() && j != iIndex)
                    {
                        cbItems[j].SetUnSelected();
                    }
                }
                iEntrySelIndex = iIndex;
            }
        }

        /// <summary>
        /// This api is for windows dropping file.
        /// </summary>
        /// <param name="sDropFile"></param>
        /// <param name="argv"></param>
        public void HandleDropFile(string sDropFile, string argv)
        {
            //Limit to 30 entries
            if (HotkeyInfo.GetInstance().GetHotkeyEntryAmount() == 30)//ap maximum number is 30
            {
                string sAppName = HotkeyInfo.GetInstance().GetAppName(sDropFile);
                string strMessage = GlobalVar.GetInstance().GetString("MSG_RUN_OUT_OF_HOTKEY_APP");
                strMessage = strMessage.Replace("<APPNAME>", sAppName);
                MessageBox.Show(strMessage, "Hotkey Utility", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                AddDlg AddDialog = new AddDlg(this);
                AddDialog.SetUnUsedHotkeyCombination();
                AddDialog.SetFilePath(sDropFile);
                AddDialog.ShowDialog();
                // The trailing row's drop highlight is cleared whether the dialog was accepted or
                // cancelled.
                lEntry.HighLight(false);
                if (AddDialog.IsValid())
                {
                    AddHotkeyCombination(AddDialog, argv);
                }
                
            }
        }

        /// <summary>
        /// Drop handler without arguments. It returns early at exactly 30 entries; otherwise it
        /// opens the add dialog with the dropped path filled in.
        /// </summary>
        public void HandleDropFile(string sDropFile)
        {
            if (HotkeyInfo.GetInstance().GetHotkeyEntryAmount() == 30)//ap maximum number is 30
            {
                string sAppName = HotkeyInfo.GetInstance().GetAppName(sDropFile);
                string strMessage = GlobalVar.GetInstance().GetString("MSG_RUN_OUT_OF_HOTKEY_APP");
                strMessage = strMessage.Replace("<APPNAME>", sAppName);
                MessageBox.Show(strMessage, "Hotkey Utility", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
          
            AddDlg AddDialog = new AddDlg(this);
            AddDialog.SetUnUsedHotkeyCombination();
            AddDialog.SetFilePath(sDropFile);
            AddDialog.ShowDialog();
            lEntry.HighLight(false);
            if (AddDialog.IsValid())
            {
                AddHotkeyCombination(AddDialog);
            }
        }

        /// <summary>
        /// Edits user row iIndex in place. Old values are read from the dialog after SetForModify
        /// and before it is shown, so they describe the row as it was. After the dialog closes, a
        /// changed path that GetSameActionCount reports once gives a duplicate warning, which does
        /// not stop the edit. If any of the four fields changed, the old hotkey is unregistered,
        /// the row updated, the new hotkey registered and the stored item replaced under its old
        /// ID.
        /// </summary>
        public void HandleHotkeyModify(int iIndex)
        {
            CbEntry[] cbItems = (CbEntry[])arItems.ToArray(typeof(CbEntry));
            CbEntry cbEntry = cbItems[iIndex];
            AddDlg AddDialog = new AddDlg(this);
            AddDialog.SetModifyProperty();
            AddDialog.SetForModify(cbEntry);
            HotkeyItem oldItem = new HotkeyItem();
            oldItem.sFKey = AddDialog.GetFKey();
            oldItem.sVKey = AddDialog.GetVKey();
            oldItem.sDes = AddDialog.GetFileDescription();
            oldItem.sPath = AddDialog.GetFilePath();
            AddDialog.ShowDialog();
            // The warning only appears when the count is exactly 1 and the path actually differs
            // from the row's current path.
            int iChangeCount = HotkeyInfo.GetInstance().GetSameActionCount(AddDialog.GetFilePath());
            if (iChangeCount == 1)
            {
                //warn duplicated file/AP
                string ActualPath = AddDialog.GetFilePath();   //The new path
                if (ActualPath != cbEntry.GetFilePath()) //if the new path is not the same as the old path
                {
                    String sWarning = GlobalVar.GetInstance().GetString("DuplicatedHotkey");
                    string AppName = HotkeyInfo.GetInstance().GetAppName(ActualPath);
                    sWarning = sWarning.Replace("<APPNAME>", AppName);
                    MessageBox.Show(sWarning, "Hotkey Utility", MessageBoxButtons.OK, MessageBoxIcon.Warning);//prompt the message for alert
                }
            }

            // The old ID is looked up before anything is re-registered, so UpdateItem can find the
            // stored item.
            int hkId = hkInfo.GetHotkeyID(oldItem.sVKey, oldItem.sFKey);
            if (AddDialog.IsValid())
            {
                HotkeyItem newItem = new HotkeyItem();
                newItem.sFKey = AddDialog.GetFKey();
                newItem.sVKey = AddDialog.GetVKey();
                newItem.sDes = AddDialog.GetFileDescription();
                newItem.sPath = AddDialog.GetFilePath();
                bool bIsReregister = false;
                // Comparing all four fields means that a change of description or path alone also
                // re-registers the same key combination.
                if (oldItem.sVKey != newItem.sVKey ||
                    oldItem.sFKey != newItem.sFKey ||
                    oldItem.sDes != newItem.sDes ||
                    oldItem.sPath != newItem.sPath
                    )
                    bIsReregister = true;
                if(bIsReregister)
                {
                    hkInfo.HKUnregisterHotKey(this.Handle, oldItem);
                    cbEntry.SetFilePath(AddDialog.GetFilePath());
                    cbEntry.SetFileIcon();
                    cbEntry.SetFileDescription(AddDialog.GetFileDescription());
                    cbEntry.SetVKey(AddDialog.GetVKey());
                    cbEntry.SetFKey(AddDialog.GetFKey());
                    // The same CbEntry object is removed and put back at the same position, so the
                    // order of arItems does not change.
                    arItems.RemoveAt(iIndex);
                    arItems.Insert(iIndex, cbEntry);
                    hkInfo.HKRegisterHotkey(this.Handle, newItem);
                    HotkeyInfo.GetInstance().UpdateItem(newItem, hkId);
                }
            }
        }
        /// <summary>
        /// Unregisters and deletes the hotkey from the row's current values, removes the row and
        /// shifts the iIndex of every later row down by one. Example: deleting row 1 of rows 0 to 3
        /// turns the former rows 2 and 3 into 1 and 2. Rows are then repositioned.
        /// </summary>
        public void HandleHotkeyDelete(int iIndex)
        {
            CbEntry[] cbItems = (CbEntry[])arItems.ToArray(typeof(CbEntry));
            HotkeyItem hkItem = new HotkeyItem();
            hkItem.sFKey = cbItems[iIndex].GetFKey();
            hkItem.sVKey = cbItems[iIndex].GetVKey();
            hkItem.sDes = cbItems[iIndex].GetFileDescription();
            hkItem.sPath = cbItems[iIndex].GetFilePath();
            hkInfo.HKUnregisterHotKey(this.Handle, hkItem);
            HotkeyInfo.GetInstance().DeleteHotkey(hkItem);
            pnelEntries.Controls.Remove(cbItems[iIndex]);
            arItems.RemoveAt(iIndex);
            // The array is rebuilt after RemoveAt, so position i now holds the row that used to
            // follow.
            cbItems = (CbEntry[])arItems.ToArray(typeof(CbEntry));
            for(int i =iIndex;i<arItems.Count;i++)
            {
                cbItems[i].iIndex = cbItems[i].iIndex - 1;
            }
            UpdateCombination();
        }
        /*
         * When a special key (default, remote control, rotation or flip) is changed,
         * this function re-registers the hotkey and updates the entry.
         */
        public void HandleSpecialHKModify(int iType)
        {
            if (iType == 1) // default
            {
                #region DefaultHotkey
                HotkeyItem itmDefault = hkInfo.GetSettingOfDefault();
                MessageHandler.getInstance().HotkeySpecialModify(iType);
                HotkeyItem newItmDefault = hkInfo.GetSettingOfDefault();
                // An ID of 0 after the edit, or an unchanged ID, leaves the old registration and
                // labels as they were.
                if (newItmDefault.iHotkeyID != 0 && itmDefault.iHotkeyID != newItmDefault.iHotkeyID)
                {
                    hkInfo.HKUnregisterHotKey(this.Handle, itmDefault.iHotkeyID);
                    hkInfo.HKRegisterHotkey(this.Handle, newItmDefault);
                    this.CbDefault.SetVKey(newItmDefault.sVKey);
                    this.CbDefault.SetFKey(newItmDefault.sFKey);
                }
                #endregion
            }
            else if (iType == 2)    // remote control
            {
                #region RemoteControlHotkey
                MessageHandler.getInstance().HotkeySpecialModify(iType);
                //fetch MediaSoftware from RemoteKey registry
                try
                {
                    // Registry.GetValue returns null when the key is missing and string.Empty when
                    // the value is missing; both skip the update, and so does a path to a file
                    // that does not exist.
                    String sMediaSoftwarePath = Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\OEM\\Hotkey Utility\\RemoteKey", "Path", string.Empty) as string;
                    if (!String.IsNullOrEmpty(sMediaSoftwarePath) && File.Exists(sMediaSoftwarePath))
                    {
                        this.cbRC.SetFilePath(sMediaSoftwarePath);
                    }
                }
                catch
                {
                }
                #endregion
            }
            else if (iType == 3) // rotation
            {
                #region RotationHotkey
                HotkeyItem itmRotation = hkInfo.GetSettingOfRotation();
                MessageHandler.getInstance().HotkeySpecialModify(iType);
                HotkeyItem newItmRotation = hkInfo.GetSettingOfRotation();
                if (newItmRotation.iHotkeyID != 0 && itmRotation.iHotkeyID != newItmRotation.iHotkeyID)
                {
                    hkInfo.HKUnregisterHotKey(this.Handle, itmRotation.iHotkeyID);
                    hkInfo.HKRegisterHotkey(this.Handle, newItmRotation);
                    this.CbRotation.SetVKey(newItmRotation.sVKey);
                    this.CbRotation.SetFKey(newItmRotation.sFKey);
                }
                #endregion
            }
            else if (iType == 4) //flip
            {
                #region FlipHotkey
                HotkeyItem itmFlip = hkInfo.GetSettingOfFlip();
                MessageHandler.getInstance().HotkeySpecialModify(iType);
                HotkeyItem newItmFlip = hkInfo.GetSettingOfFlip();        //the same Id may be set, so need call GetSettingOfFlip()
                if (newItmFlip.iHotkeyID != 0 && itmFlip.iHotkeyID != newItmFlip.iHotkeyID)
                {
                    hkInfo.HKUnregisterHotKey(this.Handle, itmFlip.iHotkeyID);
                    hkInfo.HKRegisterHotkey(this.Handle, newItmFlip);
                    this.CbFlip.SetVKey(newItmFlip.sVKey);
                    this.CbFlip.SetFKey(newItmFlip.sFKey);
                }
                #endregion
            }
        }
        /// <summary>
        /// Finds user rows by the key text shown on their labels and replaces their path. The
        /// description becomes the path itself, or an empty string when the path is null. Every
        /// matching row is updated, and nothing is registered or stored.
        /// </summary>
        public void SilentUpdateEntryODD(HotkeyItem hkItem)
        {
            CbEntry[] cbItems = (CbEntry[])arItems.ToArray(typeof(CbEntry));
            for (int i = 0; i < cbItems.Length; i++)
            {
                string sVKeygui = cbItems[i].lbVkey.Text;
                string sFKeygui = cbItems[i].lbFkey.Text;
                if (sVKeygui == hkItem.sVKey &&
                    sFKeygui == hkItem.sFKey)
                {
                    cbItems[i].SetFilePath(hkItem.sPath);
                    cbItems[i].SetFileDescription(hkItem.sPath == null ? "" : hkItem.sPath);
                }
            }
        }
        /// <summary>
        /// Restores a minimized window, brings it forward and sets TopMost to force activation.
        /// timer_scan_Tick clears TopMost on its next tick.
        /// </summary>
        public void ShowSettingWindow()
        {
            this.WindowState = FormWindowState.Normal;//show normal for minimized
            this.BringToFront();//spring to foreground
            this.TopMost = true;// enforce to activate the form
            this.Visible = true;
            HKLogger.GetInstance().WriteLog("MainForm(), ShowSettingWindow()");
        }
        #region
        /// <summary>
        /// WndProc onverride to listen to internal messages
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            // Message IDs above 1024 are the application's own; 786 (0x0312) is the standard
            // WM_HOTKEY. Anything not handled here goes to the base class.
            switch (m.Msg)
            {
                case 1042: //open setting window
                    ShowSettingWindow();
                    break;
                case 1043: //close setting window
                    // The config is saved before the form is disposed, so edits made in this
                    // session are kept.
                    hkInfo.SaveHotkeyConfig(); //save config for stability
                    HKLogger.GetInstance().WriteLog("GlobalVar.WM_CLOSE_SETTINGDLG");
                    this.Dispose();
                    this.Close();
                    break;
                case 786: //WM_HOTKEY
                    // wParam holds the ID of the hotkey that fired, and HotkeyInfo dispatches on
                    // it. Message 1049 takes the same path without logging.
                    hkInfo.OnHotkey(m.WParam.ToInt32());
                    HKLogger.GetInstance().WriteLog("GlobalVar.WM_HOTKEY");
                    break;
                case 1049: //hotkey registration message
                    hkInfo.OnHotkey(m.WParam.ToInt32());
                    break;
                case 1044: //remote control status
                    {
                        HKLogger.GetInstance().WriteLog("GlobalVar.WM_RC_STATUS");
                        int iMessage = m.WParam.ToInt32();
                        // This CbEntry is created only to supply a row width and height.
                        CbEntry cbEntry = new CbEntry();
                        // wParam 1 adds the remote-control row to the fixed area, and 2 removes
                        // it. Example without Revo: 1 makes the area two rows high and 2 makes it
                        // one row. Other values change nothing.
                        if (iMessage == 1)
                        {
                            HKLogger.GetInstance().WriteLog("GlobalVar.WM_RC_STATUS show 1");
                            if (this.bShowRevo)
                                this.pnelDefault.Size = new System.Drawing.Size(cbEntry.Width, cbEntry.Height* 3);
                            else
                                this.pnelDefault.Size = new System.Drawing.Size(cbEntry.Width, cbEntry.Height* 2);
                            if(this.bShowRevo)
                                this.pnelEntries.Location = new System.Drawing.Point(0, cbEntry.Height* 3);
                            else
                                this.pnelEntries.Location = new System.Drawing.Point(0, cbEntry.Height * 2);
                            this.bShowRC = true;
                            ChangepnHKSize();
                            break;
                        }
                        else if (iMessage == 2)
                        {
                            HKLogger.GetInstance().WriteLog("GlobalVar.WM_RC_STATUS show 2");
                            if (this.bShowRevo)
                                this.pnelDefault.Size = new System.Drawing.Size(cbEntry.Width, cbEntry.Height* 2);
                            else
                                this.pnelDefault.Size = new System.Drawing.Size(cbEntry.Width, cbEntry.Height);
                            if (this.bShowRevo)
                                this.pnelEntries.Location = new System.Drawing.Point(0, cbEntry.Height * 2);
                            else
                                this.pnelEntries.Location = new System.Drawing.Point(0, cbEntry.Height);
                            this.bShowRC = false;
                            ChangepnHKSize();
                            break;
                        }
                    }
                    break;
                case 1045: //ODD info update
                    HKLogger.GetInstance().WriteLog("GlobalVar.WM_UPDATE_ODDINFO");
                    // Passes the drive refresh to MessageHandler, the same call the start-up timer
                    // makes.
                    mh.UpdateODDInfo();
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }
        #endregion 
        /// <summary>
        /// This function cancel all selection states.
        /// </summary>
        private void ClearSelectionState()
        {
            CbEntry[] cbItems = (CbEntry[])arItems.ToArray(typeof(CbEntry));
            for (int j = 0; j < arItems.Count; j++)
            {
                if (cbItems[j].isSelected())
                {
                    cbItems[j].SetUnSelected();
                }
            }
        }
        /// <summary>
        /// Counts the rows taken into account for the layout: 1 counted for LastEntry, 2 for camera
        /// rows, 1 each for remote control and Revo, and one per user row. Example: camera and
        /// remote control with 3 user rows gives 1 + 2 + 1 + 3 = 7.
        /// </summary>
        public int GetCurrentEntryCount()
        {
            int iEntry = 1;//LastEntry
            if (bShowCamera)
                iEntry += 2;//Flip and Rotation
            if (bShowRC)
                iEntry += 1;//Remote Control Entry
            if (bShowRevo)
                iEntry += 1;//ClearFi entry
            iEntry += arItems.Count;
            return iEntry;
        }
        /// <summary>
        /// This function adjusts position of entries
        /// </summary>
        private void UpdateCombination()
        {
            try
            {
                int iHeight = CbDefault.Height;
                CbEntry[] cbItems = (CbEntry[])arItems.ToArray(typeof(CbEntry));
                this.CbDefault.Location = new System.Drawing.Point(-iBorder, -iBorder);
                if (this.bShowCamera)  //RotationHK and FlipHK.
                {
                    this.CbRotation.Location = new System.Drawing.Point(-iBorder, iHeight - iBorder - 1);
                    this.CbFlip.Location = new System.Drawing.Point(-iBorder, iHeight * 2 - iBorder * 2 - 1);
                }
                if (cbItems.Length == 0)
                {
                    this.lEntry.Location = new System.Drawing.Point(-iBorder, -iBorder);
                }
                else
                    this.lEntry.Location = new System.Drawing.Point(-iBorder, (this.lEntry.Height) * arItems.Count - iBorder * cbItems.Length - 1);
               
                int iCount = GetCurrentEntryCount();
                this.pnelEntries.Size = new System.Drawing.Size(this.lEntry.Width , this.lEntry.Height * (arItems.Count + 1));
                ChangepnHKSize();
                // With no user rows there are no per-row buttons to adjust, so the function stops
                // once the panels are sized.
                if (arItems.Count == 0)
                    return;

                for (int i = 0; i < arItems.Count; i++)
                {
                    int iX = 0;
                    int iY = i * iHeight;
                    cbItems[i].Location = new System.Drawing.Point(iX - iBorder, iY - iBorder * (i + 1));
                    // Each row adjusts its buttons using the total count, which can take the
                    // scrolling layout into account.
                    cbItems[i].AdjustLocationOfButton(iCount);
                }
                this.pnelEntries.Size =  new System.Drawing.Size(cbItems[0].Width, iHeight * (arItems.Count + 1));
                ChangepnHKSize();
                CbDefault.AdjustLocationOfButton(iCount);
                cbRC.AdjustLocationOfButton(iCount);		     
            }
            catch (System.Exception ex)
            {
                HKLogger.GetInstance().WriteLog("[Main.UpdateCombination] " +ex.ToString());
            }
        }
        /// <summary>
        /// A click on the form background clears the selection on user rows.
        /// </summary>
        private void MainForm_MouseClick(object sender, MouseEventArgs e)
        {
            ClearSelectionState();
        }



        /// <summary>
        /// Closing is cancelled while allowClose is false, but the window is hidden in either case,
        /// so the form and its hotkey registrations remain.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            //if allowClose is false, does not dispose the form, just hide the form
            if (!allowClose)
            {
                e.Cancel = true;
            }
            this.Visible = false;
        }

   
        #region ScrollablePanel Event
        /// <summary>
        /// Recomputes the layout. button1 also takes the focus during Up and Down navigation.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            ChangepnHKSize();
        }

 
        /// <summary>
        /// Scrolls the panel to the bottom when a drag enters it, so that the trailing drop row
        /// comes into view.
        /// </summary>
        private void pnHK_DragEnter(object sender, DragEventArgs e)
        {
            const int WM_VSCROLL = 0x0115;
            const int SB_BOTTOM = 7;
            // WM_VSCROLL with SB_BOTTOM in wParam asks the scroll panel to move to its lowest
            // position.
            GlobalVar.SendMessage(scrollablePanel1.Handle, WM_VSCROLL, new IntPtr(SB_BOTTOM), IntPtr.Zero);
        }
        /// <summary>
        /// Scrolls the entry panel to the bottom.
        /// </summary>
        public void SetButtonScroll()
        {
            const int WM_VSCROLL = 0x0115;
            const int SB_BOTTOM = 7;
            GlobalVar.SendMessage(scrollablePanel1.Handle, WM_VSCROLL, new IntPtr(SB_BOTTOM), IntPtr.Zero);
        }
        #endregion

        #region odd update
        /// <summary>
        /// Runs once: the timer turns itself off, refreshes drive data and then starts the
        /// one-second scan timer. The scan therefore begins only after arODDs has been refreshed.
        /// </summary>
        private void TimerUpdateODD_Tick(object sender, EventArgs e)
        {
            TimerUpdateODD.Enabled = false;
            mh.UpdateODDInfo();
            timer_scan.Enabled = true;
        }
        #endregion

      
       
        #region scan
        /// <summary>
        /// Marks each user row valid or invalid according to whether its target exists. Entry i of
        /// HotkeyInfo's array is paired with row i of arItems, so both must keep the same order and
        /// length. Paths containing ":)" are drive entries: they are valid only when the exact path
        /// is in arODDs. Other paths are checked on disk, and a row that becomes valid again
        /// reloads its icon.
        /// </summary>
        public void ScanEntries()
        {
            HotkeyItem[] hkItems = (HotkeyItem[])HotkeyInfo.GetInstance().GetHotkeyArray().ToArray(typeof(HotkeyItem));
            CbEntry[] cbItems = (CbEntry[])arItems.ToArray(typeof(CbEntry));
            for (int i = 0; i < hkItems.Length; i++)
            {
                if (hkItems[i].sPath.IndexOf(":)") != -1)
                {
                    // ArrayList.IndexOf compares with Equals, so this match is case-sensitive,
                    // unlike IfInODDList.
                    if (arODDs.IndexOf(hkItems[i].sPath) == -1)//ODD path
                        cbItems[i].SetInvalid();//ODD grey
                    else
                    {
                        if (!cbItems[i].IsValid())
                            cbItems[i].SetValid();
                    }
                }
                else if (!File.Exists(hkItems[i].sPath))
                {
                    cbItems[i].SetInvalid();
                }
                else
                {
                    if (!cbItems[i].IsValid())
                    {
                        cbItems[i].SetValid();
                        cbItems[i].SetFileIcon();
                    }
                }
            }
        }

        /// <summary>
        /// Runs every 1000 ms. It drops the TopMost set by ShowSettingWindow, rescans the rows, and
        /// when the virtual screen size has changed, asks again whether DPI scaling applies. The
        /// layout is rescaled only if that answer changed.
        /// </summary>
        private void timer_scan_Tick(object sender, EventArgs e)
        {
            try
            {
                if (this.TopMost)
                    TopMost = false;
                ScanEntries();
                bool bTransferOld;
                bool bTransferNew;
                if (iScreenX != SystemInformation.VirtualScreen.Width || iScreenY != SystemInformation.VirtualScreen.Height)
                {
                    // The previous scaling state is read before DPIAwareChecking updates it, so
                    // both states are available for the comparison.
                    bTransferOld = SUtil.GetInstance().bDPITransfer;
                    iScreenX = SystemInformation.VirtualScreen.Width;//screen width
                    iScreenY = SystemInformation.VirtualScreen.Height;//screen height 
                    bTransferNew = SUtil.GetInstance().DPIAwareChecking(iScreenX, iScreenY);
                    if (bTransferOld != bTransferNew)
                    {
                        MyScaled(bTransferNew);
                    }

                }

            }
            catch (System.Exception ex)
            {
                HKLogger.GetInstance().WriteLog("[Main.timer_scan_Tick]" + ex.ToString());
            }
        }
        #endregion

        #region Key scrolling
        /// <summary>
        /// This function resets the selected entry index.
        /// </summary>
        public void SetEntrySelIndex(int iIndex)
        {
            iEntrySelIndex = -1;
        }

        /// <summary>
        /// Moves the selection up. From a user row k &gt; 0 it goes to k - 1. From row 0 it goes to
        /// remote control (51) when that row is shown, otherwise to default (50). From 51 it goes
        /// to 50. It does nothing at 50, at -1 or at any code above 51.
        /// </summary>
        private void SelectPreviousEntry()
        {
            // Focus moves to button1, so the Add button loses its focus outline during keyboard
            // navigation.
            button1.Focus(); //Remove the outline border of the button "Add" to avoid confusion on UI since it is not selectable

            if (iEntrySelIndex == -1 || iEntrySelIndex > 51)//nothing selected, or a row outside this order
            {
                return;
            }
            else if (iEntrySelIndex == 50)//first entry selected
            {
                return;
            }
            else if (iEntrySelIndex == 51)//remote control entry selected
            {
                iEntrySelIndex = 50;
                CbDefault.SetSelected();
                scrollablePanel1.ScrollControlIntoView(CbDefault);
                return;
            }
            else if (iEntrySelIndex == 0)
            {
                if (bShowRC)
                {
                    iEntrySelIndex = 51;
                    cbRC.SetSelected();
                    scrollablePanel1.ScrollControlIntoView(cbRC);
                }
                else
                {
                    iEntrySelIndex = 50;
                    CbDefault.SetSelected();
                    scrollablePanel1.ScrollControlIntoView(CbDefault);
                }
                return;
            }

            CbEntry[] cbItems = (CbEntry[])arItems.ToArray(typeof(CbEntry));
            iEntrySelIndex--;
            cbItems[iEntrySelIndex].SetSelected();
            scrollablePanel1.ScrollControlIntoView(cbItems[iEntrySelIndex]);
        }

        /// <summary>
        /// Moves the selection down: 50 goes to 51 when the remote-control row is shown, otherwise
        /// to user row 0; 51 goes to row 0; user row k goes to k + 1. It stops at the last user
        /// row. Index errors are caught and ignored, which leaves the selection where it was.
        /// </summary>
        private void SelectNextEntry()
        {
            try
            {
                button1.Focus(); //Remove the outline border of the button "Add" to avoid confusion

                // With nothing selected, Down does not start a selection.
                if (iEntrySelIndex == -1)
                {
                    return;
                }

                CbEntry[] cbItems = (CbEntry[])arItems.ToArray(typeof(CbEntry));
                // Past the last user row nothing follows; from the default (50) or remote-control
                // (51) row the remote-control row or the first user row does, where it exists.
                if (iEntrySelIndex >= cbItems.Length && !(iEntrySelIndex == 50 && (bShowRC || cbItems.Length > 0) || iEntrySelIndex == 51 && cbItems.Length > 0))
                {
                    return;
                }

                if (iEntrySelIndex == 50)
                {
                    if (bShowRC)
                    {
                        iEntrySelIndex = 51;
                        cbRC.SetSelected();
                        scrollablePanel1.ScrollControlIntoView(cbRC);
                    }
                    else
                    {
                        iEntrySelIndex = 0;
                        cbItems[iEntrySelIndex].SetSelected();
                        scrollablePanel1.ScrollControlIntoView(cbItems[iEntrySelIndex]);
                    }
                }
                else if (iEntrySelIndex == 51)
                {
                    iEntrySelIndex = 0;
                    cbItems[iEntrySelIndex].SetSelected();
                    scrollablePanel1.ScrollControlIntoView(cbItems[iEntrySelIndex]);
                }
                else if (iEntrySelIndex == cbItems.Length - 1)
                {
                    // Do nothing, keep at last item
                    return;
                }
                else
                {
                    iEntrySelIndex++;
                    cbItems[iEntrySelIndex].SetSelected();
                    scrollablePanel1.ScrollControlIntoView(cbItems[iEntrySelIndex]);
                }

            }
            catch { }

        }

        /// <summary>
        /// Key previews are passed straight to the base class; Up and Down are handled in
        /// ProcessCmdKey.
        /// </summary>
        protected override bool ProcessKeyPreview(ref Message m)
        {
            return base.ProcessKeyPreview(ref m);
        }

        /// <summary>
        /// Up and Down move the selection. They are taken here, before the focused button
        /// handles them as dialog keys, since their key-down never reaches ProcessKeyPreview.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Up)
            {
                SelectPreviousEntry();
                // Returning true marks the key as handled, so the focused control does not also
                // act on it.
                return true;
            }
            if (keyData == Keys.Down)
            {
                SelectNextEntry();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion
        /// <summary>
        /// Getter and setter for bFileDialogOpen, for other classes to read and write.
        /// </summary>
        public bool GetFileDialogOpen()
        {
            return bFileDialogOpen;
        }
        public void SetFileDialogOpen(bool value)
        {
            bFileDialogOpen = value;
        }

        #region lib for scale issue
        /// <summary>
        /// Rescales the form and its entries.
        /// </summary>
        /// <param name="bScaled"></param>
        public void MyScaled(bool bScaled)
        {
            if (bScaled)
            {
                SUtil.GetInstance().ScaleControl(this);
                lbTop.Font = new Font("Microsoft Sans Serif", SUtil.GetInstance().TransDPI(12), FontStyle.Regular, GraphicsUnit.Pixel, 0);
                btnAdd.Font = new Font("Microsoft Sans Serif", SUtil.GetInstance().TransDPI(12), FontStyle.Regular, GraphicsUnit.Pixel, 0);

            }
            else
            {
                SUtil.GetInstance().ReverseControl(this);
                // Unscaled fonts use the 12-pixel design size directly, with no TransDPI.
                lbTop.Font = new Font("Microsoft Sans Serif", 12, FontStyle.Regular, GraphicsUnit.Pixel, 0);
                btnAdd.Font = new Font("Microsoft Sans Serif", 12, FontStyle.Regular, GraphicsUnit.Pixel, 0);

            }
            //ReScale the entry
            CbDefault.ReScaled(bScaled);
            CbRotation.ReScaled(bScaled);
            CbFlip.ReScaled(bScaled);
            CbEntry[] cbItems = (CbEntry[])arItems.ToArray(typeof(CbEntry));
            for (int j = 0; j < cbItems.Length; j++)
            {
                cbItems[j].ReScaled(bScaled);
            }
            lEntry.ReScaled(bScaled);

            this.CbDefault.Location = new System.Drawing.Point(-iBorder, -iBorder);
            int offsetX = (this.Width - this.ClientSize.Width) / 2;
            int offsetY = (this.Height - this.ClientSize.Height - 2*offsetX);
            this.iDiffTitleBar = offsetY - 20;
            int iCount = this.GetCurrentEntryCount();

            if (iCount > 4)
            {
                this.scrollablePanel1.Size = SUtil.GetInstance().GetDPISize(478, 302-5*this.iBorder);
                this.Size = SUtil.GetInstance().GetDPISize(508, 443 + this.iDiffTitleBar-5*this.iBorder);
            }
            else
            {
                this.pnHK.Size = SUtil.GetInstance().GetDPISize(470, 300 - 5 * this.iBorder);
                this.scrollablePanel1.Size = SUtil.GetInstance().GetDPISize(473, 302 - 5 * this.iBorder);
                this.Size = SUtil.GetInstance().GetDPISize(503, 443 + this.iDiffTitleBar -5*this.iBorder);
            }
            btnAdd.Location = new System.Drawing.Point(this.Size.Width - (btnAdd.Size.Width + SUtil.GetInstance().TransDPI(16)), this.Size.Height - btnAdd.Size.Height - SUtil.GetInstance().TransDPI(40 + iDiffTitleBar));
            //reset the entry size
            pnelDefault.Size = new System.Drawing.Size(CbDefault.Width, CbDefault.Height);
            this.pnelEntries.Location = new System.Drawing.Point(0, CbDefault.Height);
            int iExtraEntryCount = 1;//we have LastEntry already
            if (bShowCamera)
                iExtraEntryCount += 2;//Flip and Rotation
            if (bShowRC)
                iExtraEntryCount += 1;//Remote Control Entry
            if (bShowRevo)
                iExtraEntryCount += 1;//ClearFi entry
            if (iExtraEntryCount != 0)
            {
                this.pnelDefault.Size = new System.Drawing.Size(CbDefault.Width, CbDefault.Height * iExtraEntryCount);
                this.pnelEntries.Location = new System.Drawing.Point(0, CbDefault.Height * iExtraEntryCount);
            }
            this.pnelEntries.Size = new System.Drawing.Size(this.lEntry.Width , this.lEntry.Height * (arItems.Count + 1));
            int iHeight = pnelDefault.Size.Height + pnelEntries.Size.Height + 5;
            this.pnHK.Size = new System.Drawing.Size(SUtil.GetInstance().TransDPI(470), iHeight);
            //ReAdjust the Form
            UpdateCombination();
            this.scrollablePanel1.Location = new System.Drawing.Point(this.scrollablePanel1.Location.X, this.lbTop.Location.Y + this.lbTop.Size.Height + 5);
        }
        /// <summary>
        /// Maximizing is undone at once, so the fixed-size dialog stays at its computed size.
        /// </summary>
        private void MainForm_Resize(object sender, EventArgs e)
        {
            if (this.WindowState == FormWindowState.Maximized)
            {
                this.WindowState = FormWindowState.Normal;//stop support maximize window
            }
        }
        #endregion
        /// <summary>
        /// Disposes the designer container, which holds the two timers, and then the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
} // End of namespace
