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
        private cLabel GgXvJxUSbS;
        private cLabel jLNLuGKARx;
        private cLabel pFKLbwWWfe;
        private cLabel WTtv0OuR6p;
        private cLabel AyPv6T5hA7;
        private cLabel lblDriveNote;
        private cCheckBox cbArchEx;
        private cCheckBox cbFolders;
        private cCheckBox cbMem;
        private cCheckBox cbReg;
        private cCheckBox cbBootSec;
        private cOptionButton Gy8LMA9uMY;
        private cOptionButton rbAddCustomDrive;
        private cOptionButton rbNonCustomDrives;
        private cMultiResButton btnSaveScanSettings;
        private cMultiResButton ee1L9A3wLq;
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
        private CheckedListBox aUCL0v3KB6;
        private cMultiResButton EuTvWC1D2U;
        private cMultiResButton EyqvGb4LwP;
        private cMultiResButton anovmFhaTq;
        private cLabel wouvfPqt9U;
        private cLabel kBNvrHZArD;

        // Schedule page (tabPage3).
        private cLabel orhvQ5P9VS;
        private cLabel U01v1YQbVV;
        private cLabel HndvU5uhHe;
        private cLabel e0hvL1Ur4v;
        private cLabel rF5i9aoqKl;
        private cLabel i32iYQnZBu;
        private cLabel DiGviTICgD;
        private cOptionButton JqwitsfkXy;
        private cOptionButton sWniVqx4UV;
        private cOptionButton FymiTXTtHy;
        private cOptionButton kmniqKyLSA;
        private Panel pnlScheduleScanType;
        private cOptionButton fhwieQqafd;
        private cOptionButton CLQiMAA7I7;
        private cOptionButton KS9LSd2R8Y;
        private cCheckBox rn5iZIU4M3;
        private cCheckBox rD2i3u9Q0r;
        private cCheckBox Angi7TW4Rg;
        private cCheckBox R3SiBu6oO2;
        private cCheckBox kIPiAx386X;
        private cCheckBox t49iunBxF6;
        private cCheckBox o8PidgsEge;
        private cCheckBox R2ULOUVNwu;
        private cCheckBox ameilbxoSp;
        private DateTimePicker TediRdY1Br;
        private DateTimePicker j0siFb8W6j;
        private cMultiResButton sCivvix8Re;

        // General page (tabPage4).
        private cLabel bMsvo1feSK;
        private cLabel BY8vgJPjh2;
        private cLabel eH4vugJKLP;
        private cLabel qhJv7Xy24N;
        private cLabel DEOvMHZ3AT;
        private cLabel DD6vYNVnBG;
        private cLabel lblGenSett;
        private cLabel lblDiskType;
        private cLabel lblBuildNo;
        private cLabel lblLastScan;
        private cMultiResButton xcMv3G1fjp;
        private cCheckBox h5bLJtWr2F;
        private cCheckBox M0xL4rvfwM;
        private cComboBox FXiix7YCSh;

        // Language page (tabPage5).
        private cLabel y1XLzyJNjV;
        private cComboBox d33izMH8ve;

        // Update page (tabPage6): steps, progress, proxy settings and the update frame.
        private cLabel YFWvqbS3rH;
        private cLabel hggvVJM4Vc;
        private cLabel sWHvdHa7sb;
        private cLabel L8ILUtt4Mw;
        private cLabel c99LnqSFc8;
        private cLabel uS3Lv5MBAl;
        private cLabel bB2LLog8KM;
        private cLabel eYTLCWmvyC;
        private cLabel kOhLiK29Zs;
        private cLabel xCJL5g3OUi;
        private cLabel w5tLr2JB0U;
        private cLabel Mg0L2QXupT;
        private cLabel zBaLQfrdDv;
        private cLabel NYtLHRgOOh;
        private cLabel saZLDp6W4Q;
        private cLabel UyBLkm1OuD;
        private cLabel xWOLxYLE4l;
        private cLabel jrMvyqCQ3I;
        private cLabel yC9LcFxMtO;
        private cLabel OQMvbfap3F;
        private cLabel FZrvXpbKxx;
        private cLabel lblUpdateVersion;
        private cCheckBox booikDTFPs;
        public cCheckBox botEnableSlientScanner;
        private cMultiResButton XDjvpNC6jA;
        private cMultiResButton SyZvl758X2;
        private cMultiResButton HfOvKpD5Ur;
        private PictureBox LJQL1kyN4m;
        private PictureBox TiWLaWqaIu;
        private PictureBox xEDLGlD5lx;
        private ProgressBar XwWL6n8JM5;
        private ProgressBar zkxLIVcWN6;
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
            GgXvJxUSbS = AddTo(tabPage1, new cLabel(), 10, 8, 500, 20);
            jLNLuGKARx = AddTo(tabPage1, new cLabel(), 10, 32, 200, 20);
            Gy8LMA9uMY = AddTo(tabPage1, new cOptionButton(), 10, 54, 180, 22);
            rbNonCustomDrives = AddTo(tabPage1, new cOptionButton(), 200, 54, 180, 22);
            rbAddCustomDrive = AddTo(tabPage1, new cOptionButton(), 390, 54, 180, 22);
            Gy8LMA9uMY.Click += new EventHandler(rbQuickScan_Click);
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
            pFKLbwWWfe = AddTo(tabPage1, new cLabel(), 10, 336, 360, 20);
            WTtv0OuR6p = AddTo(tabPage1, new cLabel(), 10, 358, 360, 20);
            AyPv6T5hA7 = AddTo(tabPage1, new cLabel(), 10, 380, 360, 20);
            ee1L9A3wLq = AddTo(tabPage1, new cMultiResButton(), 590, 366, 150, 32);
            ee1L9A3wLq.Click += new EventHandler(btnScanNow_Click);
            btnSaveScanSettings = AddTo(tabPage1, new cMultiResButton(), 430, 366, 150, 32);
            btnSaveScanSettings.Click += new EventHandler(btnApply_Click);
            btnResetScanSettings = AddTo(tabPage1, new cMultiResButton(), 430, 336, 150, 26);
            btnCancelScanSettings = AddTo(tabPage1, new cMultiResButton(), 590, 336, 150, 26);

            // Ignore list page
            wouvfPqt9U = AddTo(tabPage2, new cLabel(), 10, 8, 720, 20);
            aUCL0v3KB6 = AddTo(tabPage2, new CheckedListBox(), 10, 32, 560, 300);
            aUCL0v3KB6.CheckOnClick = true;
            EyqvGb4LwP = AddTo(tabPage2, new cMultiResButton(), 580, 32, 150, 30);
            EyqvGb4LwP.Click += new EventHandler(btnAddFile_Click);
            anovmFhaTq = AddTo(tabPage2, new cMultiResButton(), 580, 68, 150, 30);
            anovmFhaTq.Click += new EventHandler(btnAddFolder_Click);
            EuTvWC1D2U = AddTo(tabPage2, new cMultiResButton(), 580, 104, 150, 30);
            EuTvWC1D2U.Click += new EventHandler(btnRemove_Click);
            kBNvrHZArD = AddTo(tabPage2, new cLabel(), 10, 340, 720, 20);

            // Schedule page: frequency radios on the page, scan-type radios in their own panel so
            // the two groups choose independently.
            orhvQ5P9VS = AddTo(tabPage3, new cLabel(), 10, 8, 500, 20);
            U01v1YQbVV = AddTo(tabPage3, new cLabel(), 10, 30, 120, 20);
            kmniqKyLSA = AddTo(tabPage3, new cOptionButton(), 10, 52, 140, 22);
            JqwitsfkXy = AddTo(tabPage3, new cOptionButton(), 160, 52, 140, 22);
            sWniVqx4UV = AddTo(tabPage3, new cOptionButton(), 310, 52, 140, 22);
            FymiTXTtHy = AddTo(tabPage3, new cOptionButton(), 460, 52, 140, 22);
            kmniqKyLSA.CheckedChanged += new EventHandler(ScheduleOther_CheckedChanged);
            JqwitsfkXy.CheckedChanged += new EventHandler(ScheduleOnce_CheckedChanged);
            sWniVqx4UV.CheckedChanged += new EventHandler(ScheduleTime_CheckedChanged);
            FymiTXTtHy.CheckedChanged += new EventHandler(ScheduleNow_CheckedChanged);
            HndvU5uhHe = AddTo(tabPage3, new cLabel(), 10, 80, 120, 20);
            pnlScheduleScanType = AddTo(tabPage3, new Panel(), 10, 100, 600, 26);
            fhwieQqafd = AddTo(pnlScheduleScanType, new cOptionButton(), 0, 2, 180, 22);
            CLQiMAA7I7 = AddTo(pnlScheduleScanType, new cOptionButton(), 190, 2, 180, 22);
            KS9LSd2R8Y = AddTo(pnlScheduleScanType, new cOptionButton(), 380, 2, 180, 22);
            e0hvL1Ur4v = AddTo(tabPage3, new cLabel(), 10, 132, 120, 20);
            rn5iZIU4M3 = AddTo(tabPage3, new cCheckBox(), 10, 154, 95, 22);
            rD2i3u9Q0r = AddTo(tabPage3, new cCheckBox(), 110, 154, 95, 22);
            Angi7TW4Rg = AddTo(tabPage3, new cCheckBox(), 210, 154, 95, 22);
            R3SiBu6oO2 = AddTo(tabPage3, new cCheckBox(), 310, 154, 95, 22);
            kIPiAx386X = AddTo(tabPage3, new cCheckBox(), 410, 154, 95, 22);
            t49iunBxF6 = AddTo(tabPage3, new cCheckBox(), 510, 154, 95, 22);
            o8PidgsEge = AddTo(tabPage3, new cCheckBox(), 610, 154, 95, 22);
            rF5i9aoqKl = AddTo(tabPage3, new cLabel(), 10, 184, 120, 20);
            TediRdY1Br = AddTo(tabPage3, new DateTimePicker(), 10, 206, 160, 24);
            TediRdY1Br.Format = DateTimePickerFormat.Short;
            j0siFb8W6j = AddTo(tabPage3, new DateTimePicker(), 180, 206, 120, 24);
            j0siFb8W6j.Format = DateTimePickerFormat.Time;
            j0siFb8W6j.ShowUpDown = true;
            R2ULOUVNwu = AddTo(tabPage3, new cCheckBox(), 10, 240, 360, 22);
            ameilbxoSp = AddTo(tabPage3, new cCheckBox(), 10, 264, 360, 22);
            foreach (Control oControl in new Control[] { rn5iZIU4M3, rD2i3u9Q0r, Angi7TW4Rg, R3SiBu6oO2, kIPiAx386X, t49iunBxF6, o8PidgsEge, R2ULOUVNwu, ameilbxoSp, fhwieQqafd, CLQiMAA7I7, KS9LSd2R8Y })
                ((ButtonBase)oControl).Click += new EventHandler(UpdateButtons_CheckedChanged);
            TediRdY1Br.ValueChanged += new EventHandler(UpdateButtons_CheckedChanged);
            j0siFb8W6j.ValueChanged += new EventHandler(UpdateButtons_CheckedChanged);
            i32iYQnZBu = AddTo(tabPage3, new cLabel(), 10, 296, 560, 40);
            DiGviTICgD = AddTo(tabPage3, new cLabel(), 10, 340, 560, 20);
            sCivvix8Re = AddTo(tabPage3, new cMultiResButton(), 590, 366, 150, 32);
            sCivvix8Re.Click += new EventHandler(btnApplySchedule_Click);

            // General page
            bMsvo1feSK = AddTo(tabPage4, new cLabel(), 10, 8, 500, 20);
            h5bLJtWr2F = AddTo(tabPage4, new cCheckBox(), 10, 34, 360, 22);
            M0xL4rvfwM = AddTo(tabPage4, new cCheckBox(), 10, 58, 360, 22);
            FXiix7YCSh = AddTo(tabPage4, new cComboBox(), 10, 86, 360, 24);
            FXiix7YCSh.DropDownStyle = ComboBoxStyle.DropDownList;
            h5bLJtWr2F.Click += new EventHandler(UpdateButtons_CheckedChanged);
            M0xL4rvfwM.Click += new EventHandler(UpdateButtons_CheckedChanged);
            FXiix7YCSh.SelectionChangeCommitted += new EventHandler(UpdateButtons_CheckedChanged);
            BY8vgJPjh2 = AddTo(tabPage4, new cLabel(), 10, 118, 360, 20);
            BY8vgJPjh2.Cursor = Cursors.Hand;
            BY8vgJPjh2.Click += new EventHandler(cTabLangSettings_Click);
            eH4vugJKLP = AddTo(tabPage4, new cLabel(), 10, 142, 720, 20);
            qhJv7Xy24N = AddTo(tabPage4, new cLabel(), 10, 166, 720, 20);
            DEOvMHZ3AT = AddTo(tabPage4, new cLabel(), 10, 190, 720, 20);
            DD6vYNVnBG = AddTo(tabPage4, new cLabel(), 10, 214, 720, 20);
            lblGenSett = AddTo(tabPage4, new cLabel(), 10, 244, 160, 22);
            lblDiskType = AddTo(tabPage4, new cLabel(), 175, 244, 160, 22);
            lblBuildNo = AddTo(tabPage4, new cLabel(), 340, 244, 160, 22);
            lblLastScan = AddTo(tabPage4, new cLabel(), 10, 274, 720, 20);
            xcMv3G1fjp = AddTo(tabPage4, new cMultiResButton(), 590, 366, 150, 32);
            xcMv3G1fjp.Click += new EventHandler(ValidateGeneralSettings);

            // Language page: choosing a language goes straight to the save-and-restart path.
            y1XLzyJNjV = AddTo(tabPage5, new cLabel(), 10, 8, 500, 20);
            d33izMH8ve = AddTo(tabPage5, new cComboBox(), 10, 34, 300, 24);
            d33izMH8ve.DropDownStyle = ComboBoxStyle.DropDownList;
            d33izMH8ve.SelectionChangeCommitted += new EventHandler(ValidateGeneralSettings);

            // Update page
            YFWvqbS3rH = AddTo(tabPage6, new cLabel(), 10, 8, 500, 20);
            sWHvdHa7sb = AddTo(tabPage6, new cLabel(), 10, 30, 500, 20);
            lblUpdateVersion = AddTo(tabPage6, new cLabel(), 520, 8, 220, 20);
            Mg0L2QXupT = AddTo(tabPage6, new cLabel(), 34, 56, 200, 20);
            zBaLQfrdDv = AddTo(tabPage6, new cLabel(), 274, 56, 200, 20);
            NYtLHRgOOh = AddTo(tabPage6, new cLabel(), 514, 56, 200, 20);
            LJQL1kyN4m = AddTo(tabPage6, new PictureBox(), 10, 58, 16, 16);
            TiWLaWqaIu = AddTo(tabPage6, new PictureBox(), 250, 58, 16, 16);
            xEDLGlD5lx = AddTo(tabPage6, new PictureBox(), 490, 58, 16, 16);
            XwWL6n8JM5 = AddTo(tabPage6, new ProgressBar(), 10, 84, 600, 16);
            yC9LcFxMtO = AddTo(tabPage6, new cLabel(), 620, 82, 120, 20);
            jrMvyqCQ3I = AddTo(tabPage6, new cLabel(), 10, 104, 600, 20);
            zkxLIVcWN6 = AddTo(tabPage6, new ProgressBar(), 10, 128, 600, 16);
            OQMvbfap3F = AddTo(tabPage6, new cLabel(), 10, 148, 529, 22);
            FZrvXpbKxx = AddTo(tabPage6, new cLabel(), 140, 148, 200, 22);
            XDjvpNC6jA = AddTo(tabPage6, new cMultiResButton(), 620, 110, 120, 30);
            XDjvpNC6jA.Click += new EventHandler(cBtnDownloadUpdateNow_Click);
            SyZvl758X2 = AddTo(tabPage6, new cMultiResButton(), 620, 146, 120, 30);
            SyZvl758X2.Click += new EventHandler(cBtnUpdateStop_Click);
            booikDTFPs = AddTo(tabPage6, new cCheckBox(), 10, 178, 300, 22);
            botEnableSlientScanner = AddTo(tabPage6, new cCheckBox(), 320, 178, 300, 22);
            hggvVJM4Vc = AddTo(tabPage6, new cLabel(), 10, 202, 120, 20);
            uS3Lv5MBAl = AddTo(tabPage6, new cLabel(), 135, 202, 120, 20);
            bB2LLog8KM = AddTo(tabPage6, new cLabel(), 260, 202, 20, 20);
            eYTLCWmvyC = AddTo(tabPage6, new cLabel(), 285, 202, 120, 20);
            kOhLiK29Zs = AddTo(tabPage6, new cLabel(), 410, 202, 100, 20);
            L8ILUtt4Mw = AddTo(tabPage6, new cLabel(), 515, 202, 100, 20);
            c99LnqSFc8 = AddTo(tabPage6, new cLabel(), 620, 202, 100, 20);
            xCJL5g3OUi = AddTo(tabPage6, new cLabel(), 10, 224, 360, 20);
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
            HfOvKpD5Ur = AddTo(tabPage6, new cMultiResButton(), 350, 296, 120, 30);
            HfOvKpD5Ur.Click += new EventHandler(chkRealTime_CheckedChanged);
            w5tLr2JB0U = AddTo(tabPage6, new cLabel(), 10, 330, 200, 20);
            saZLDp6W4Q = AddTo(tabPage6, new cLabel(), 220, 330, 200, 20);
            UyBLkm1OuD = AddTo(tabPage6, new cLabel(), 10, 352, 200, 20);
            xWOLxYLE4l = AddTo(tabPage6, new cLabel(), 220, 352, 300, 20);
            xWOLxYLE4l.MouseClick += new MouseEventHandler(linkLabel1_LinkClicked);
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
