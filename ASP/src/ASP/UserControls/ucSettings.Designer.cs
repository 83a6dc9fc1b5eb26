using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ASP.UserControls
{
    partial class ucSettings
    {
        // Strip of tab buttons above the pages.
        public Panel settingsSubtabPanel;

        // Custom scan page (tabPage1).
        private cLabel lblCustomScanTitle;
        private cLabel lblCustomScanType;
        private cLabel lblCustomScanGeneralHint;
        private cLabel lblCustomScanHint;
        private cLabel lblCustomScanInfo;
        private cLabel lblDriveNote;
        private cCheckBox cbArchEx;
        private cCheckBox cbFolders;
        private cCheckBox cbMem;
        private cCheckBox cbReg;
        private cCheckBox cbBootSec;
        private cOptionButton rbQuickScan;
        private cOptionButton rbAddCustomDrive;
        private cOptionButton rbNonCustomDrives;
        private cMultiResButton btnSaveScanSettings;
        private cMultiResButton btnScanNow;
        private cMultiResButton btnResetScanSettings;
        private cMultiResButton btnCancelScanSettings;
        private Panel pnlSelectDrives;
        private CheckedListBox clbDrives;
        private PictureBox pbHelpNote;
        private cMultiResButton btnAddSysDrive;
        private cMultiResButton btnAddCustomDrive;
        private cMultiResButton btnDelCustomDrive;
        private cMultiResButton btnSelectDrive;
        private cMultiResButton btnClearPath;

        // Ignore list page (tabPage2).
        private CheckedListBox clbIgnoreList;
        private cMultiResButton btnRemoveIgnoreItem;
        private cMultiResButton btnAddIgnoreFile;
        private cMultiResButton btnAddIgnoreFolder;
        private cLabel lblIgnoreListInfo;
        private cLabel lblIgnoreListFooter;

        // Schedule page (tabPage3).
        private cLabel lblScheduleTitle;
        private cLabel lblScheduleFrequency;
        private cLabel lblScheduleScanType;
        private cLabel lblScheduleDays;
        private cLabel lblScheduleTime;
        private cLabel lblScheduleNextRun;
        private cLabel lblScheduleInfo;
        private cOptionButton rbScheduleOnce;
        private cOptionButton rbScheduleDaily;
        private cOptionButton rbScheduleWeekly;
        private cOptionButton rbScheduleNone;
        private Panel pnlScheduleScanType;
        private cOptionButton rbScheduleDeepScan;
        private cOptionButton rbScheduleCustomScan;
        private cOptionButton rbScheduleQuickScan;
        private cCheckBox cbMonday;
        private cCheckBox cbTuesday;
        private cCheckBox cbWednesday;
        private cCheckBox cbThursday;
        private cCheckBox cbFriday;
        private cCheckBox cbSaturday;
        private cCheckBox cbSunday;
        private cCheckBox cbAutoScan;
        private cCheckBox cbAutoLaunch;
        private DateTimePicker dtpScheduleDate;
        private DateTimePicker dtpScheduleTime;
        private cMultiResButton btnSaveScheduleSettings;

        // General page (tabPage4).
        private cLabel lblGenSettingsTitle;
        private cLabel lblLanguageLink;
        private cLabel lblUpdateInfo;
        private cLabel lblGeneralHint;
        private cLabel lblResetInfo;
        private cLabel lblAboutInfo;
        private cLabel lblGenSett;
        private cLabel lblDiskType;
        private cLabel lblBuildNo;
        private cLabel lblLastScan;
        private cMultiResButton btnSaveGeneralSettings;
        private cCheckBox cbScanCompressedFiles;
        private cCheckBox M0xL4rvfwM;
        private cComboBox cmbExitOnClose;

        // Language page (tabPage5).
        private cLabel lblLanguageCaption;
        private cComboBox cmbLanguages;

        // Update page (tabPage6): steps, progress, proxy settings and the update frame.
        private cLabel lblUpdateTitle;
        private cLabel lblUpdateWeekly;
        private cLabel lblUpdateSubTitle;
        private cLabel lblPriorityHigh;
        private cLabel lblPriorityLow;
        private cLabel lblUpdateDaily;
        private cLabel lblUpdateSeparator;
        private cLabel lblUpdateInterval;
        private cLabel lblUpdatePriority;
        private cLabel lblLastUpdate;
        private cLabel lblAboutTitle;
        private cLabel lblCheckUpdatesStep;
        private cLabel lblDownloadUpdatesStep;
        private cLabel lblInstallUpdatesStep;
        private cLabel lblResetTitle;
        private cLabel lblHelpTitle;
        private cLabel lblRemoveStartupExclusion;
        private cLabel lblUpdateStatus;
        private cLabel lblUpdateProgressText;
        private cLabel lblUpdateEstimate;
        private cLabel lblUpdateSpace;
        private cLabel lblUpdateVersion;
        private cCheckBox cbAutoUpdate;
        public cCheckBox botEnableSlientScanner;
        private cMultiResButton cBtnDownloadUpdateNow;
        private cMultiResButton cBtnUpdateStop;
        private cMultiResButton btnSaveUpdateSettings;
        private PictureBox pbCheckUpdatesArrow;
        private PictureBox pbDownloadUpdatesArrow;
        private PictureBox pbInstallUpdatesArrow;
        private ProgressBar prgUpdateProgress;
        private ProgressBar prgUpdateTotalProgress;
        private cOptionButton rbUseCustomProxy;
        private cOptionButton rbDetectProxy;
        private cCheckBox cbUseAuth;
        private TextBox txtPAddress;
        private TextBox txtPPort;
        private TextBox txtAuthUN;
        private TextBox txtAuthPW;
        public cUpdateFrame UpdFrmMain;

        /// <summary>
        /// Places a new control on its parent at the given bounds and returns it.
        /// </summary>
        private static T AddTo<T>(Control oParent, T oControl, int x, int y, int w, int h) where T : Control
        {
            oControl.Bounds = new Rectangle(x, y, w, h);
            oParent.Controls.Add(oControl);
            return oControl;
        }

        /// <summary>
        /// Builds the tab buttons, the six pages (custom scan, ignore list, schedule, general,
        /// language, update; in the order of SettingTabs) and wires their handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.SuspendLayout();
            this.Size = new Size(760, 470);

            settingsSubtabPanel = AddTo(this, new Panel(), 0, 0, 760, 32);
            cTabCustomScan = AddTo(settingsSubtabPanel, new cMultiResTabButton(), 0, 0, 150, 32);
            cTabIgnorelist = AddTo(settingsSubtabPanel, new cMultiResTabButton(), 150, 0, 150, 32);
            cTabSchedule = AddTo(settingsSubtabPanel, new cMultiResTabButton(), 300, 0, 150, 32);
            cTabGenSettings = AddTo(settingsSubtabPanel, new cMultiResTabButton(), 450, 0, 150, 32);
            cTabUpdateSettings = AddTo(settingsSubtabPanel, new cMultiResTabButton(), 600, 0, 150, 32);
            cTabCustomScan.Click += new EventHandler(cTabCustomScan_Click);
            cTabIgnorelist.Click += new EventHandler(cTabIgnoreList_Click);
            cTabSchedule.Click += new EventHandler(cTabSchedule_Click);
            cTabGenSettings.Click += new EventHandler(cTabGenSettings_Click);
            cTabUpdateSettings.Click += new EventHandler(cTabUpdateSettings_Click);

            cTabMainSettings = AddTo(this, new cTab(), 0, 34, 760, 436);
            tabPage1 = new TabPage();
            tabPage2 = new TabPage();
            tabPage3 = new TabPage();
            tabPage4 = new TabPage();
            tabPage5 = new TabPage();
            tabPage6 = new TabPage();
            cTabMainSettings.TabPages.AddRange(new TabPage[] { tabPage1, tabPage2, tabPage3, tabPage4, tabPage5, tabPage6 });
            cTabMainSettings.SelectedIndexChanged += new EventHandler(cTabMainSettings_SelectedIndexChanged);

            // Custom scan page
            lblCustomScanTitle = AddTo(tabPage1, new cLabel(), 10, 8, 500, 20);
            lblCustomScanType = AddTo(tabPage1, new cLabel(), 10, 32, 200, 20);
            rbQuickScan = AddTo(tabPage1, new cOptionButton(), 10, 54, 180, 22);
            rbNonCustomDrives = AddTo(tabPage1, new cOptionButton(), 200, 54, 180, 22);
            rbAddCustomDrive = AddTo(tabPage1, new cOptionButton(), 390, 54, 180, 22);
            rbQuickScan.Click += new EventHandler(rbQuickScan_Click);
            rbNonCustomDrives.Click += new EventHandler(rbDeepScan_Click);
            rbAddCustomDrive.Click += new EventHandler(rbCustomScan_Click);
            cbFolders = AddTo(tabPage1, new cCheckBox(), 10, 84, 140, 22);
            cbMem = AddTo(tabPage1, new cCheckBox(), 155, 84, 140, 22);
            cbReg = AddTo(tabPage1, new cCheckBox(), 300, 84, 140, 22);
            cbBootSec = AddTo(tabPage1, new cCheckBox(), 445, 84, 140, 22);
            cbArchEx = AddTo(tabPage1, new cCheckBox(), 590, 84, 140, 22);
            // Click, not CheckedChanged: the scan-type handlers set these boxes from code, and
            // only a user's change may switch the scan to custom.
            foreach (CheckBox oOption in new CheckBox[] { cbFolders, cbMem, cbReg, cbBootSec, cbArchEx })
                oOption.Click += new EventHandler(cbScanOption_CheckedChanged);
            pnlSelectDrives = AddTo(tabPage1, new Panel(), 10, 112, 730, 220);
            pnlSelectDrives.Paint += new PaintEventHandler(pnlSelectDrives_Paint);
            clbDrives = AddTo(pnlSelectDrives, new CheckedListBox(), 0, 0, 560, 190);
            clbDrives.CheckOnClick = true;
            clbDrives.ItemCheck += new ItemCheckEventHandler(clbDrives_ItemCheck);
            clbDrives.ItemCheck += new ItemCheckEventHandler(clbDrives_ItemCheck1);
            lblDriveNote = AddTo(pnlSelectDrives, new cLabel(), 0, 196, 530, 20);
            pbHelpNote = AddTo(pnlSelectDrives, new PictureBox(), 540, 196, 16, 16);
            pbHelpNote.Click += new EventHandler(pbHelpNote_Click);
            btnAddSysDrive = AddTo(pnlSelectDrives, new cMultiResButton(), 570, 0, 150, 30);
            btnAddCustomDrive = AddTo(pnlSelectDrives, new cMultiResButton(), 570, 0, 150, 30);
            btnAddCustomDrive.Click += new EventHandler(cmdAdd_Click);
            btnDelCustomDrive = AddTo(pnlSelectDrives, new cMultiResButton(), 570, 36, 150, 30);
            btnDelCustomDrive.Click += new EventHandler(cmdRemove_Click);
            btnSelectDrive = AddTo(pnlSelectDrives, new cMultiResButton(), 570, 72, 150, 30);
            btnClearPath = AddTo(pnlSelectDrives, new cMultiResButton(), 570, 108, 150, 30);
            btnClearPath.Click += new EventHandler(btnClearPath_Click);
            lblCustomScanGeneralHint = AddTo(tabPage1, new cLabel(), 10, 336, 360, 20);
            lblCustomScanHint = AddTo(tabPage1, new cLabel(), 10, 358, 360, 20);
            lblCustomScanInfo = AddTo(tabPage1, new cLabel(), 10, 380, 360, 20);
            btnScanNow = AddTo(tabPage1, new cMultiResButton(), 590, 366, 150, 32);
            btnScanNow.Click += new EventHandler(btnScanNow_Click);
            btnSaveScanSettings = AddTo(tabPage1, new cMultiResButton(), 430, 366, 150, 32);
            btnSaveScanSettings.Click += new EventHandler(btnApply_Click);
            btnResetScanSettings = AddTo(tabPage1, new cMultiResButton(), 430, 336, 150, 26);
            btnCancelScanSettings = AddTo(tabPage1, new cMultiResButton(), 590, 336, 150, 26);

            // Ignore list page
            lblIgnoreListInfo = AddTo(tabPage2, new cLabel(), 10, 8, 720, 20);
            clbIgnoreList = AddTo(tabPage2, new CheckedListBox(), 10, 32, 560, 300);
            clbIgnoreList.CheckOnClick = true;
            btnAddIgnoreFile = AddTo(tabPage2, new cMultiResButton(), 580, 32, 150, 30);
            btnAddIgnoreFile.Click += new EventHandler(btnAddFile_Click);
            btnAddIgnoreFolder = AddTo(tabPage2, new cMultiResButton(), 580, 68, 150, 30);
            btnAddIgnoreFolder.Click += new EventHandler(btnAddFolder_Click);
            btnRemoveIgnoreItem = AddTo(tabPage2, new cMultiResButton(), 580, 104, 150, 30);
            btnRemoveIgnoreItem.Click += new EventHandler(btnRemove_Click);
            lblIgnoreListFooter = AddTo(tabPage2, new cLabel(), 10, 340, 720, 20);

            // Schedule page: frequency radios on the page, scan-type radios in their own panel so
            // the two groups choose independently.
            lblScheduleTitle = AddTo(tabPage3, new cLabel(), 10, 8, 500, 20);
            lblScheduleFrequency = AddTo(tabPage3, new cLabel(), 10, 30, 120, 20);
            rbScheduleNone = AddTo(tabPage3, new cOptionButton(), 10, 52, 140, 22);
            rbScheduleOnce = AddTo(tabPage3, new cOptionButton(), 160, 52, 140, 22);
            rbScheduleDaily = AddTo(tabPage3, new cOptionButton(), 310, 52, 140, 22);
            rbScheduleWeekly = AddTo(tabPage3, new cOptionButton(), 460, 52, 140, 22);
            rbScheduleNone.CheckedChanged += new EventHandler(ScheduleOther_CheckedChanged);
            rbScheduleOnce.CheckedChanged += new EventHandler(ScheduleOnce_CheckedChanged);
            rbScheduleDaily.CheckedChanged += new EventHandler(ScheduleTime_CheckedChanged);
            rbScheduleWeekly.CheckedChanged += new EventHandler(ScheduleNow_CheckedChanged);
            lblScheduleScanType = AddTo(tabPage3, new cLabel(), 10, 80, 120, 20);
            pnlScheduleScanType = AddTo(tabPage3, new Panel(), 10, 100, 600, 26);
            rbScheduleDeepScan = AddTo(pnlScheduleScanType, new cOptionButton(), 0, 2, 180, 22);
            rbScheduleCustomScan = AddTo(pnlScheduleScanType, new cOptionButton(), 190, 2, 180, 22);
            rbScheduleQuickScan = AddTo(pnlScheduleScanType, new cOptionButton(), 380, 2, 180, 22);
            lblScheduleDays = AddTo(tabPage3, new cLabel(), 10, 132, 120, 20);
            cbMonday = AddTo(tabPage3, new cCheckBox(), 10, 154, 95, 22);
            cbTuesday = AddTo(tabPage3, new cCheckBox(), 110, 154, 95, 22);
            cbWednesday = AddTo(tabPage3, new cCheckBox(), 210, 154, 95, 22);
            cbThursday = AddTo(tabPage3, new cCheckBox(), 310, 154, 95, 22);
            cbFriday = AddTo(tabPage3, new cCheckBox(), 410, 154, 95, 22);
            cbSaturday = AddTo(tabPage3, new cCheckBox(), 510, 154, 95, 22);
            cbSunday = AddTo(tabPage3, new cCheckBox(), 610, 154, 95, 22);
            lblScheduleTime = AddTo(tabPage3, new cLabel(), 10, 184, 120, 20);
            dtpScheduleDate = AddTo(tabPage3, new DateTimePicker(), 10, 206, 160, 24);
            dtpScheduleDate.Format = DateTimePickerFormat.Short;
            dtpScheduleTime = AddTo(tabPage3, new DateTimePicker(), 180, 206, 120, 24);
            dtpScheduleTime.Format = DateTimePickerFormat.Time;
            dtpScheduleTime.ShowUpDown = true;
            cbAutoScan = AddTo(tabPage3, new cCheckBox(), 10, 240, 360, 22);
            cbAutoLaunch = AddTo(tabPage3, new cCheckBox(), 10, 264, 360, 22);
            foreach (Control oControl in new Control[] { cbMonday, cbTuesday, cbWednesday, cbThursday, cbFriday, cbSaturday, cbSunday, cbAutoScan, cbAutoLaunch, rbScheduleDeepScan, rbScheduleCustomScan, rbScheduleQuickScan })
                ((ButtonBase)oControl).Click += new EventHandler(UpdateButtons_CheckedChanged);
            dtpScheduleDate.ValueChanged += new EventHandler(UpdateButtons_CheckedChanged);
            dtpScheduleTime.ValueChanged += new EventHandler(UpdateButtons_CheckedChanged);
            lblScheduleNextRun = AddTo(tabPage3, new cLabel(), 10, 296, 560, 40);
            lblScheduleInfo = AddTo(tabPage3, new cLabel(), 10, 340, 560, 20);
            btnSaveScheduleSettings = AddTo(tabPage3, new cMultiResButton(), 590, 366, 150, 32);
            btnSaveScheduleSettings.Click += new EventHandler(btnApplySchedule_Click);

            // General page
            lblGenSettingsTitle = AddTo(tabPage4, new cLabel(), 10, 8, 500, 20);
            cbScanCompressedFiles = AddTo(tabPage4, new cCheckBox(), 10, 34, 360, 22);
            M0xL4rvfwM = AddTo(tabPage4, new cCheckBox(), 10, 58, 360, 22);
            cmbExitOnClose = AddTo(tabPage4, new cComboBox(), 10, 86, 360, 24);
            cmbExitOnClose.DropDownStyle = ComboBoxStyle.DropDownList;
            cbScanCompressedFiles.Click += new EventHandler(UpdateButtons_CheckedChanged);
            M0xL4rvfwM.Click += new EventHandler(UpdateButtons_CheckedChanged);
            cmbExitOnClose.SelectionChangeCommitted += new EventHandler(UpdateButtons_CheckedChanged);
            lblLanguageLink = AddTo(tabPage4, new cLabel(), 10, 118, 360, 20);
            lblLanguageLink.Cursor = Cursors.Hand;
            lblLanguageLink.Click += new EventHandler(cTabLangSettings_Click);
            lblUpdateInfo = AddTo(tabPage4, new cLabel(), 10, 142, 720, 20);
            lblGeneralHint = AddTo(tabPage4, new cLabel(), 10, 166, 720, 20);
            lblResetInfo = AddTo(tabPage4, new cLabel(), 10, 190, 720, 20);
            lblAboutInfo = AddTo(tabPage4, new cLabel(), 10, 214, 720, 20);
            lblGenSett = AddTo(tabPage4, new cLabel(), 10, 244, 160, 22);
            lblDiskType = AddTo(tabPage4, new cLabel(), 175, 244, 160, 22);
            lblBuildNo = AddTo(tabPage4, new cLabel(), 340, 244, 160, 22);
            lblLastScan = AddTo(tabPage4, new cLabel(), 10, 274, 720, 20);
            btnSaveGeneralSettings = AddTo(tabPage4, new cMultiResButton(), 590, 366, 150, 32);
            btnSaveGeneralSettings.Click += new EventHandler(ValidateGeneralSettings);

            // Language page: choosing a language goes straight to the save-and-restart path.
            lblLanguageCaption = AddTo(tabPage5, new cLabel(), 10, 8, 500, 20);
            cmbLanguages = AddTo(tabPage5, new cComboBox(), 10, 34, 300, 24);
            cmbLanguages.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbLanguages.SelectionChangeCommitted += new EventHandler(ValidateGeneralSettings);

            // Update page
            lblUpdateTitle = AddTo(tabPage6, new cLabel(), 10, 8, 500, 20);
            lblUpdateSubTitle = AddTo(tabPage6, new cLabel(), 10, 30, 500, 20);
            lblUpdateVersion = AddTo(tabPage6, new cLabel(), 520, 8, 220, 20);
            lblCheckUpdatesStep = AddTo(tabPage6, new cLabel(), 34, 56, 200, 20);
            lblDownloadUpdatesStep = AddTo(tabPage6, new cLabel(), 274, 56, 200, 20);
            lblInstallUpdatesStep = AddTo(tabPage6, new cLabel(), 514, 56, 200, 20);
            pbCheckUpdatesArrow = AddTo(tabPage6, new PictureBox(), 10, 58, 16, 16);
            pbDownloadUpdatesArrow = AddTo(tabPage6, new PictureBox(), 250, 58, 16, 16);
            pbInstallUpdatesArrow = AddTo(tabPage6, new PictureBox(), 490, 58, 16, 16);
            prgUpdateProgress = AddTo(tabPage6, new ProgressBar(), 10, 84, 600, 16);
            lblUpdateProgressText = AddTo(tabPage6, new cLabel(), 620, 82, 120, 20);
            lblUpdateStatus = AddTo(tabPage6, new cLabel(), 10, 104, 600, 20);
            prgUpdateTotalProgress = AddTo(tabPage6, new ProgressBar(), 10, 128, 600, 16);
            lblUpdateEstimate = AddTo(tabPage6, new cLabel(), 10, 148, 529, 22);
            lblUpdateSpace = AddTo(tabPage6, new cLabel(), 140, 148, 200, 22);
            cBtnDownloadUpdateNow = AddTo(tabPage6, new cMultiResButton(), 620, 110, 120, 30);
            cBtnDownloadUpdateNow.Click += new EventHandler(cBtnDownloadUpdateNow_Click);
            cBtnUpdateStop = AddTo(tabPage6, new cMultiResButton(), 620, 146, 120, 30);
            cBtnUpdateStop.Click += new EventHandler(cBtnUpdateStop_Click);
            cbAutoUpdate = AddTo(tabPage6, new cCheckBox(), 10, 178, 300, 22);
            botEnableSlientScanner = AddTo(tabPage6, new cCheckBox(), 320, 178, 300, 22);
            lblUpdateWeekly = AddTo(tabPage6, new cLabel(), 10, 202, 120, 20);
            lblUpdateDaily = AddTo(tabPage6, new cLabel(), 135, 202, 120, 20);
            lblUpdateSeparator = AddTo(tabPage6, new cLabel(), 260, 202, 20, 20);
            lblUpdateInterval = AddTo(tabPage6, new cLabel(), 285, 202, 120, 20);
            lblUpdatePriority = AddTo(tabPage6, new cLabel(), 410, 202, 100, 20);
            lblPriorityHigh = AddTo(tabPage6, new cLabel(), 515, 202, 100, 20);
            lblPriorityLow = AddTo(tabPage6, new cLabel(), 620, 202, 100, 20);
            lblLastUpdate = AddTo(tabPage6, new cLabel(), 10, 224, 360, 20);
            rbDetectProxy = AddTo(tabPage6, new cOptionButton(), 10, 248, 220, 22);
            rbUseCustomProxy = AddTo(tabPage6, new cOptionButton(), 240, 248, 220, 22);
            rbDetectProxy.Click += new EventHandler(rbDetectProxy_Click);
            rbUseCustomProxy.Click += new EventHandler(rbUseCustomProxy_Click);
            txtPAddress = AddTo(tabPage6, new TextBox(), 10, 274, 160, 22);
            txtPPort = AddTo(tabPage6, new TextBox(), 180, 274, 60, 22);
            cbUseAuth = AddTo(tabPage6, new cCheckBox(), 250, 274, 200, 22);
            cbUseAuth.Click += new EventHandler(cbUseAuth_Click);
            txtAuthUN = AddTo(tabPage6, new TextBox(), 10, 300, 160, 22);
            txtAuthPW = AddTo(tabPage6, new TextBox(), 180, 300, 160, 22);
            txtAuthPW.UseSystemPasswordChar = true;
            btnSaveUpdateSettings = AddTo(tabPage6, new cMultiResButton(), 350, 296, 120, 30);
            btnSaveUpdateSettings.Click += new EventHandler(chkRealTime_CheckedChanged);
            lblAboutTitle = AddTo(tabPage6, new cLabel(), 10, 330, 200, 20);
            lblResetTitle = AddTo(tabPage6, new cLabel(), 220, 330, 200, 20);
            lblHelpTitle = AddTo(tabPage6, new cLabel(), 10, 352, 200, 20);
            lblRemoveStartupExclusion = AddTo(tabPage6, new cLabel(), 220, 352, 300, 20);
            lblRemoveStartupExclusion.MouseClick += new MouseEventHandler(linkLabel1_LinkClicked);
            UpdFrmMain = AddTo(tabPage6, new cUpdateFrame(this), 480, 226, 260, 170);

            backgroundWorker1 = new BackgroundWorker();
            backgroundWorker1.DoWork += new DoWorkEventHandler(UpdateDefinitions);
            backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);

            this.Load += new EventHandler(this_EnableDrag);
            this.Name = "ucSettings";
            this.ResumeLayout(false);
        }
    }
}
