/*
 * Settings panel of the main window. It is a tab control whose pages cover custom scan, ignore
 * list, schedule, general, regional and update settings, and it also reports the progress of
 * update runs. The constructor subscribes six handlers to its own updater. InitControl must run
 * after the control has been placed on a frmMain, because it reads its Parent as that form before
 * it loads every page. The updater's events reach the screen through UIThread calls, and
 * ShowUpdateFinished re-enables the tab control and refreshes the version. The nested cUpdateFrame
 * sends bundle-product downloads back into the owning control's download handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Web;
using System.Web.Services;
using ScanEngine.Utils;
using System.Management;
using ScanEngine.Updator;
using Microsoft.Win32.TaskScheduler;
using System.Security.Cryptography;
using ScanEngine.Data;
using System.Xml.Serialization;
using System.IO.Compression;
using ScanEngine;
using ScanEngine.Core;
using System.Diagnostics.Eventing.Reader;
using System.Runtime.InteropServices;

namespace ASP.UserControls
{
    [ComVisible(true), PermissionSetAttribute(SecurityAction.Demand, Name = "FullTrust")]
    public partial class ucSettings : UserControl
    {
        /// <summary>
        /// Writes the log: each caught exception and each update check is recorded through
        /// WriteToFile.
        /// </summary>
        private ScanEngine.Utils.CUtils oUtils = new ScanEngine.Utils.CUtils();
        private cSQliteFunction oSQL = new cSQliteFunction();
        private bool bProductUpdate = false;
        /// <summary>
        /// Public, so other code can reach the same updater instance; the constructor attaches all
        /// six progress and status handlers to this object.
        /// </summary>
        public ScanEngine.Updator.cUpdator oUpdator = new ScanEngine.Updator.cUpdator();

        /// <summary>
        /// Filled once, on the first InitControl call, from Parent. Later InitControl calls keep
        /// the cached form even if the control is moved to another parent.
        /// </summary>
        private frmMain oFrmMain; 
        private List<KeyValuePair<String, int>> oDictLinks = new List<KeyValuePair<string, int>>();

        private bool bShowUpateMSG = false;
        public bool ShowUpateMSG { 
            get { return bShowUpateMSG; }
            set { bShowUpateMSG = value; }
         }

        
        /// <summary>
        /// Copied from boolIsConstUpdate by StartOrDownloadUpdate, so a forced update can be
        /// followed by a scan.
        /// </summary>
        private bool bStartScanAfterUpdate = false;
        private bool bUpdateStarted = false;
        private String sEngineVersionBackup = String.Empty;

        /// <summary>
        /// Designer container for components that need disposing alongside the control.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Public page host. Its SelectedIndex values line up with SettingTabs, and
        /// ShowUpdateFinished sets it back to Enabled.
        /// </summary>
        public cTab cTabMainSettings;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private cOptionButton cOptionButton1;
        private cOptionButton cOptionButton2;
        private cLabel cLabel1;
        private cLabel cLabel2;
        private CheckBox checkBox1;
        private CheckBox checkBox2;
        private CheckBox checkBox3;
        private CheckBox checkBox4;
        private CheckBox checkBox5;
        private CheckBox checkBox6;
        private CheckBox checkBox7;
        private DateTimePicker dateTimePicker1;
        private DateTimePicker dateTimePicker2;
        private RadioButton radioButton1;
        private RadioButton radioButton2;
        private RadioButton radioButton3;
        private RadioButton radioButton4;
        private TabPage tabPage3;
        private cCheckBox cCheckBox1;
        private TabPage tabPage4;
        private CheckBox checkBox8;
        private CheckBox checkBox9;
        private CheckBox checkBox10;
        private CheckBox checkBox11;
        private RadioButton radioButton5;
        private RadioButton radioButton6;
        private TabPage tabPage5;
        /// <summary>
        /// Public tab buttons; SettingsTab and updateSubtab expose two of them, and InitControl
        /// resets the font size on all cMultiResTabButton children.
        /// </summary>
        public cMultiResTabButton cTabCustomScan;
        public cMultiResTabButton cTabIgnorelist;
        public cMultiResTabButton cTabSchedule;
        public cMultiResTabButton cTabGenSettings;
        public cMultiResTabButton cTabUpdateSettings;
        private cCheckBox cCheckBox2;
        private ComboBox comboBox1;
        private ComboBox comboBox2;
        private cCheckBox cCheckBox3;
        private cCheckBox cCheckBox4;
        private CheckedListBox checkedListBox1;
        private BackgroundWorker backgroundWorker1;
        private CustomPanel customPanel1;
        private ProgressBar progressBar1;
        private cLabel cLabel3;
        private ProgressBar progressBar2;
        private cLabel cLabel4;
        private TabPage tabPage6;
        private CustomPanel customPanel2;
        private cLabel cLabel5;
        private Label label1;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private PictureBox pictureBox1;
        private cLabel cLabel6;
        private cLabel cLabel7;
        private PictureBox pictureBox2;
        private PictureBox pictureBox3;
        private cLabel cLabel8;
        private RadioButton radioButton7;
        private RadioButton radioButton8;
        private cLabel cLabel9;
        private cLabel cLabel10;
        private cLabel cLabel11;
        private cLabel cLabel12;
        private TextBox textBox1;
        private TextBox textBox2;
        private TextBox textBox3;
        private TextBox textBox4;
        private cCheckBox cCheckBox5;
        private RadioButton radioButton9;
        private CustomPanel customPanel3;
        private CheckedListBox checkedListBox2;
        private cMultiResButton cMultiResButton1;
        private cMultiResButton cMultiResButton2;
        private cMultiResButton cMultiResButton3;
        private RadioButton radioButton10;
        private RadioButton radioButton11;
        private RadioButton radioButton12;
        private TableLayoutPanel tableLayoutPanel3;
        private cOptionButton cOptionButton3;
        private cOptionButton cOptionButton4;
        private TableLayoutPanel tableLayoutPanel4;
        private cLabel cLabel13;
        private TextBox textBox5;
        private TableLayoutPanel tableLayoutPanel5;
        private cOptionButton cOptionButton5;
        private cOptionButton cOptionButton6;
        private TableLayoutPanel tableLayoutPanel6;
        private RadioButton radioButton13;
        private RadioButton radioButton14;
        private CheckBox checkBox12;
        private cCheckBox cCheckBox6;
        private cOptionButton cOptionButton7;
        private PictureBox pictureBox4;
        private CustomPanel customPanel4;
        private cLabel cLabel14;
        private cLabel cLabel15;
        private Label label2;
        private cCheckBox cCheckBox7;
        private cLabel cLabel16;
        private cLabel cLabel17;
        private cLabel cLabel18;
        private CustomPanel customPanel5;
        private CustomPanel customPanel6;
        private cLabel cLabel19;
        private CustomPanel customPanel7;
        private cMultiResButton cMultiResButton4;
        private cLabel cLabel20;
        private cLabel cLabel21;
        private CustomPanel customPanel8;
        private cLabel cLabel22;
        private CustomPanel customPanel9;
        private cMultiResButton cMultiResButton5;
        private cMultiResButton cMultiResButton6;
        private cMultiResButton cMultiResButton7;
        private cLabel cLabel23;
        private cLabel cLabel24;
        private CustomPanel customPanel10;
        private cLabel cLabel25;
        private CustomPanel customPanel11;
        private CustomPanel customPanel12;
        private cLabel cLabel26;
        private CustomPanel customPanel13;
        private cLabel cLabel27;
        private cLabel cLabel28;
        private cMultiResButton cMultiResButton8;
        private cLabel cLabel29;
        private cLabel cLabel30;
        private CustomPanel customPanel14;
        private cLabel cLabel31;
        private CustomPanel customPanel15;
        private cLabel cLabel32;
        private CustomPanel customPanel16;
        private cLabel cLabel33;
        private CustomPanel customPanel17;
        private cLabel cLabel34;
        private CustomPanel customPanel18;
        private CustomPanel customPanel19;
        private cLabel cLabel35;
        private cMultiResButton cMultiResButton9;
        private cLabel cLabel36;
        private cLabel cLabel37;
        private CustomPanel customPanel20;
        private CustomPanel customPanel21;
        private cLabel cLabel38;
        private CustomPanel customPanel22;
        private CustomPanel customPanel23;
        private cLabel cLabel39;
        private cMultiResButton cMultiResButton10;
        private cMultiResButton cMultiResButton11;
        private cMultiResButton cMultiResButton12;
        private PictureBox pictureBox5;
        private CustomPanel customPanel24;
        private CustomPanel customPanel25;
        private TableLayoutPanel tableLayoutPanel7;
        private cLabel cLabel40;
        private cLabel cLabel41;
        private cLabel cLabel42;

        /// <summary>
        /// Read after an update run to decide whether a scan should follow; StartOrDownloadUpdate
        /// writes it just before the download starts.
        /// </summary>
        public bool StartScanAfterUpdate {
            get { return bStartScanAfterUpdate; }
            set { bStartScanAfterUpdate = value; }
        }

        /// <summary>
        /// Builds the designer layout first and then subscribes to the updater's events. If
        /// InitializeComponent throws, no handler is attached, because the subscriptions share its
        /// try block and the exception is only logged.
        /// </summary>
        public ucSettings()
        {
            try
            {
                InitializeComponent();
                // Each handler forwards one updater callback. The finished, initialized,
                // total-initialized and install events update the tab buttons and pages as well,
                // while the two progress events only move bars and labels.
                oUpdator.oShowUpdateFinishedEvent += new cUpdator.delUpdateFinished(ShowUpdateFinished);
                oUpdator.oShowUpdateInitializedEvent += new cUpdator.delUpdateInitalized(ShowUpdateInitialized);
                oUpdator.oShowUpdateProgress += new cUpdator.delUpdateProgress(ShowUpdateProgress);
                oUpdator.oShowUpdateTotalInitializedEvent += new cUpdator.delUpdateTotalInitialized(ShowUpdateTotalInitialized);
                oUpdator.oShowUpdateTotalProgress += new cUpdator.delUpdateTotalProgress(ShowUpdateTotalProgress);
                oUpdator.oShowUpdateInstallEvent += new cUpdator.delUpdateInstallStatus(ShowUpdateInstallStatus);

            }
            catch (Exception ex)
            {
                // Construction failures are written to the log file and not rethrown, so the
                // caller still gets a control object.
                oUtils.WriteToFile(string.Format("ucSettings: Exception: {0}", this, ex.Message));
            }
        }

        /// <summary>
        /// Fills every page in a fixed order: fonts, texts, last scan date, version line, exclusion
        /// list, general settings, then the custom-scan tab opened as if clicked, and finally the
        /// internet settings. A failure at any step is logged, and the steps after it are skipped.
        /// </summary>
        public void InitControl()
        {
            try
            {
                if (oFrmMain == null)
                {
                    // The cast throws if the parent is not a frmMain; the catch below logs it and
                    // nothing else on the pages is loaded.
                    oFrmMain = (frmMain)this.Parent;
                }
               
               // A property cannot be passed by ref in C#, so the collection is first copied into
               // a local that the generic helper can take by reference.
               var Controls = this.Controls;
                frmMain.ResetFontSizeForTabControl<cMultiResTabButton>(ref Controls);

                LoadStrings();
                ShowLastScan();
                RenderUpdateVersion();
                RefillExclusionList();
                LoadGeneralSettings();
                // The click handler is called directly with null event data, so that handler must
                // not read its EventArgs.
                cTabCustomScan_Click(this, null);
                SetInternetSettingsTab();
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("ucSettings: InitControl: Exception: {0}", this, ex.Message));
            }
        }

        /// <summary>
        /// Page order of cTabMainSettings.
        /// </summary>
        public enum SettingTabs
        {
            /// <summary>
            /// Each value must equal the index of the matching page in cTabMainSettings;
            /// cTabMainSettings_SelectedIndexChanged casts the enum to int to compare, so
            /// reordering the pages without updating these numbers breaks that check.
            /// </summary>
            CustomScanTab = 0,
            IgnoreList = 1,
            ScheduleScan = 2,
            GeneralSettings = 3,
            RegionalSettings = 4,
            UpdateSettings = 5
        }

        /// <summary>
        /// True while a schedule task is known to be registered (set from the stored schedule or
        /// after registering one).
        /// </summary>
        private bool bScheduleTaskExists = false;
        /// <summary>
        /// True while this update run has locked the main window's controls.
        /// </summary>
        private bool bControlsLocked = false;
        /// <summary>
        /// The database status text, loaded once per download.
        /// </summary>
        private String sDatabaseStatus = String.Empty;
        /// <summary>
        /// The deep-scan drive list with each drive's checked state (1 checked, 0 not).
        /// </summary>
        private List<KeyValuePair<string, int>> SysDriveItems = new List<KeyValuePair<string, int>>();
        /// <summary>
        /// Set by the main form before a forced update: a scan follows the update.
        /// </summary>
        public bool boolIsConstUpdate = false;
        /// <summary>
        /// Each property read on this object looks its image or string up again; nothing is cached
        /// between reads.
        /// </summary>
        private readonly cUpdateTabResources objRes = new cUpdateTabResources();

        /// <summary>
        /// The settings tab button; clicking it shows the general page.
        /// </summary>
        public cMultiResTabButton SettingsTab
        {
            get { return cTabGenSettings; }
        }

        /// <summary>
        /// The update tab button.
        /// </summary>
        public cMultiResTabButton updateSubtab
        {
            get { return cTabUpdateSettings; }
        }

        /// <summary>
        /// Shows the date of the last scan on the general page; empty when none was logged.
        /// </summary>
        public void ShowLastScan()
        {
            cLastScanLogDetails oLastScan = cGlobal.oScanSettings.ShowLastScanLogDetails();
            lblLastScan.Text = (oLastScan == null) ? String.Empty : oLastScan.LastScanDate;
        }

        /// <summary>
        /// Shows the program version and the signature database version on the update page.
        /// </summary>
        public void RenderUpdateVersion()
        {
            // Application.ProductVersion is the entry assembly's product version; it is joined to
            // the database version by " / ". Because ShowUpdateFinished calls this again, a new
            // database version shows up once a run ends.
            lblUpdateVersion.Text = String.Format("{0} / {1}", Application.ProductVersion, cGlobal.DATABASE_VERSION);
        }

        /// <summary>
        /// Loads the saved custom scan settings whenever their page is shown.
        /// </summary>
        private void cTabMainSettings_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the custom-scan page is reloaded on selection; the other pages keep whatever
            // their controls last held until they are loaded again.
            if (cTabMainSettings.SelectedIndex == (int)SettingTabs.CustomScanTab)
            {
                ShowCustomScanSettings();
            }
        }

        /// <summary>
        /// Any change on the schedule or general page makes its Save button available again; the
        /// day boxes count only for a weekly schedule.
        /// </summary>
        private void UpdateButtons_CheckedChanged(object sender, EventArgs e)
        {
            // Both Save buttons are enabled by any change routed here, whichever page raised it.
            btnSaveScheduleSettings.Enabled = btnSaveGeneralSettings.Enabled = true;
            // The seven day boxes are re-evaluated on every change, so unchecking the weekly
            // option disables them at once and checking it enables them again.
            foreach (CheckBox oDay in new CheckBox[] { cbMonday, cbTuesday, cbWednesday, cbThursday, cbFriday, cbSaturday, cbSunday })
            {
                oDay.Enabled = rbScheduleWeekly.Checked;
            }
        }

        /// <summary>
        /// Looks at one ignore-list entry before removal; an empty entry ends the walk.
        /// </summary>
        private bool CheckExcludeItem(string sItem)
        {
            // Null and "" count as empty; whitespace does not, so "  " returns true and the walk
            // goes on.
            return !String.IsNullOrEmpty(sItem);
        }

        /// <summary>
        /// The update-on-startup mark is the link that removes the run-once task: shown while the
        /// task exists.
        /// </summary>
        public void SetUpdateOnStartupChecked(bool bChecked)
        {
            // Goes through getStartupExclusionStatus to SetLinkVisibility with the same value:
            // true shows the link, false hides it.
            getStartupExclusionStatus(bChecked);
        }

        private void getStartupExclusionStatus(bool bTaskExists)
        {
            SetLinkVisibility(bTaskExists);
        }

        /// <summary>
        /// Forced update: opens the update page and starts checking and downloading; a scan follows
        /// when the main form asked for one.
        /// </summary>
        public void StartOrDownloadUpdate(object sender, EventArgs e)
        {
            // The update page is opened first, and the scan flag is set before the download
            // handler runs, so the flag is already in place while the run is underway.
            OpenUpdateTab();
            StartScanAfterUpdate = boolIsConstUpdate;
            cBtnDownloadUpdateNow_Click(sender, e);
        }

        /// <summary>
        /// A regular check (timer or request): logs who asked and runs the update worker.
        /// </summary>
        public void CheckForUpdates(string sCaller, object sender, EventArgs e)
        {
            // Logs the control's ToString text and the caller's name before starting the same
            // download path that StartOrDownloadUpdate uses.
            oUtils.WriteToFile(string.Format("{0} :: CheckForUpdates() :: {1}", this, sCaller));
            cBtnDownloadUpdateNow_Click(sender, e);
        }

        #region Updater events

        /// <summary>
        /// The tab button and page are switched to their checking state on the UI thread before the
        /// message is passed to UpdatesScanSch.
        /// </summary>
        private void ShowUpdateInitialized(string sMessage, bool bPrintInNewLine)
        {
            this.UIThread(CheckUpdateTabButtonOnCheck);
            this.UIThread(ShowUpdateTabPageOnCheck);
            UpdatesScanSch(sMessage, bPrintInNewLine);
        }

        private void ShowUpdateProgress(cProgressArgs oProgress)
        {
            // A new carrier object is built for each event; it holds the progress arguments and
            // this control so that its methods can run later on the UI thread.
            ScanProgressUpdater oUpdater = new ScanProgressUpdater();
            oUpdater.argreport = oProgress;
            oUpdater.oThis = this;
            // Each UIThread call targets the control it changes, the bar first and then the text
            // label.
            prgUpdateProgress.UIThread(oUpdater.UpdateProgressBar);
            lblUpdateProgressText.UIThread(oUpdater.UpdateMessage);
        }

        /// <summary>
        /// Same pattern as the check stage, for the download stage: button and page first, then
        /// PercentageSch with the overall progress.
        /// </summary>
        private void ShowUpdateTotalInitialized(cProgressArgs oProgress, bool bPrintInNewLine)
        {
            this.UIThread(CheckUpdateTabButtonOnDownload);
            this.UIThread(ShowUpdateTabPageOnDownload);
            PercentageSch(oProgress, bPrintInNewLine);
        }

        private void ShowUpdateTotalProgress(cProgressArgs oProgress)
        {
            // A fresh DownloadProgressUpdater per event, holding the arguments and this control;
            // the estimate label is updated before the total bar.
            DownloadProgressUpdater oUpdater = new DownloadProgressUpdater();
            oUpdater.argreport = oProgress;
            oUpdater.oThis = this;
            lblUpdateEstimate.UIThread(oUpdater.UpdateMessage);
            prgUpdateTotalProgress.UIThread(oUpdater.UpdateProgressBar);
        }

        /// <summary>
        /// Switches the button and page to their install state on the UI thread, then passes the
        /// status text to ProcessProgress.
        /// </summary>
        private void ShowUpdateInstallStatus(string sMessage, bool bPrintInNewLine)
        {
            this.UIThread(CheckUpdateTabButtonOnInstall);
            this.UIThread(ShowUpdateTabPageOnInstall);
            ProcessProgress(sMessage, bPrintInNewLine);
        }

        /// <summary>
        /// The run is over: the pages are usable again, the outcome is reported (a message unless
        /// stopped) and the shown version refreshed.
        /// </summary>
        private void ShowUpdateFinished(string sMessage, bool bPrintInNewLine, bool bSuccess)
        {
            // The UI steps run in this order: button, page and cancel state are reset, and the tab
            // control is enabled again whatever state the run left it in.
            this.UIThread(CheckUpdateTabButtonOnFinish);
            this.UIThread(ShowUpdateTabPageOnFinish);
            this.UIThread(DisableCancelUpdateOnFinish);
            cTabMainSettings.UIThread(delegate { cTabMainSettings.Enabled = true; });
            // Reports the outcome with false as the third argument; the version label is refreshed
            // only after this call.
            SignaturesUpdateComplete(sMessage, bSuccess, false);
            this.UIThread(RenderUpdateVersion);
        }

        #endregion

        /// <summary>
        /// The update page's images and texts by name: images from the program's resources, texts
        /// from the language strings.
        /// </summary>
        private sealed class cUpdateTabResources
        {
            /// <summary>
            /// GetObject returns null for an unknown name, and casting null to Bitmap yields null
            /// without an exception. A resource of another type would throw InvalidCastException.
            /// </summary>
            private static Bitmap GetImage(string sName)
            {
                return (Bitmap)global::ASP.Properties.Resources.ResourceManager.GetObject(sName);
            }

            public Bitmap Nugget { get { return GetImage("Nugget"); } }
            public Bitmap NuggetReversed { get { return GetImage("NuggetReversed"); } }
            public Bitmap ArrowRed { get { return GetImage("ArrowRed"); } }
            public Bitmap ArrowGrey { get { return GetImage("ArrowGrey"); } }
            public string strApplyingUpdatesW { get { return cResourceManager.LoadString("strApplyingUpdatesW"); } }
            public string strStopAllThingsAndCloseMsg { get { return cResourceManager.LoadString("strStopAllThingsAndCloseMsg"); } }
            /// <summary>
            /// Unlike the other texts, the application name comes from the product description and
            /// not from the language strings.
            /// </summary>
            public string strAppName { get { return cGlobal.GetProductNameFromDesc(); } }
            public string strNewAppAvailableMsg { get { return cResourceManager.LoadString("strNewAppAvailableMsg"); } }
            public string UIC_DET { get { return cResourceManager.LoadString("UIC_DET"); } }
        }

        /// <summary>
        /// A bar with a message and an optional icon (the label's Image); it raises Click only
        /// while clickable.
        /// </summary>
        public class cInfobar : Label
        {
            /// <summary>
            /// By default the icon and the text are both drawn, and clicks are ignored until
            /// CanClick is set.
            /// </summary>
            private bool bShowIcon = true;
            private bool bShowText = true;
            private bool bCanClick = false;

            public bool ShowIcon
            {
                get { return bShowIcon; }
                // Invalidate forces a repaint, so hiding or showing the icon takes effect at once.
                set { bShowIcon = value; Invalidate(); }
            }

            public bool ShowText
            {
                get { return bShowText; }
                set { bShowText = value; Invalidate(); }
            }

            public bool CanClick
            {
                get { return bCanClick; }
                // Only the cursor changes here; nothing is repainted, since the drawing does not
                // depend on clickability.
                set { bCanClick = value; Cursor = value ? Cursors.Hand : Cursors.Default; }
            }

            protected override void OnClick(EventArgs e)
            {
                // While not clickable, the Click event is never raised, so handlers attached to
                // the bar stay silent.
                if (bCanClick)
                {
                    base.OnClick(e);
                }
            }

            /// <summary>
            /// base.OnPaint is not called, so the Label's own text and image drawing is replaced by
            /// this layout; the background is still painted beforehand.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
            {
                int nTextLeft = 0;
                if (bShowIcon && Image != null)
                {
                    // The icon is centred vertically with integer division. A 16-pixel image in a
                    // 20-pixel bar is drawn at y = (20 - 16) / 2 = 2, and the text then starts at
                    // 16 + 4 = 20.
                    e.Graphics.DrawImage(Image, 0, (Height - Image.Height) / 2);
                    nTextLeft = Image.Width + 4;
                }
                if (bShowText)
                {
                    // The text fills the rest of the width, left-aligned and vertically centred;
                    // with no WordBreak flag it is drawn as a single line.
                    TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(nTextLeft, 0, Width - nTextLeft, Height), ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
                }
            }
        }

        /// <summary>
        /// The download pop-up: a panel with the bar that tells of a failed or pending download.
        /// </summary>
        public class cDownloadPopup : Panel
        {
            /// <summary>
            /// Public so that callers can set the bar's text, icon and clickability directly.
            /// </summary>
            public cInfobar InfobarException = new cInfobar();

            public cDownloadPopup()
            {
                // Docked to fill, so the bar takes the whole popup panel and resizes with it.
                InfobarException.Dock = DockStyle.Fill;
                Controls.Add(InfobarException);
            }
        }

        /// <summary>
        /// The update frame on the update page: a bar per kind of update, the download pop-up
        /// and progress, the bundle products' pictures and the list of vendors being updated.
        /// </summary>
        public class cUpdateFrame : Panel
        {
            /// <summary>
            /// The owning settings control; DownloadPowerBundleUpdates calls back into its download
            /// handler.
            /// </summary>
            private readonly ucSettings oSettings;
            public cInfobar infobarException = new cInfobar();
            public cInfobar infobarAppUpdate = new cInfobar();
            public cInfobar infobarAppUpdateMandatory = new cInfobar();
            public cInfobar infobarSignatureUpdate = new cInfobar();
            public cDownloadPopup downloadPUp = new cDownloadPopup();
            public ProgressBar downloadProgress14 = new ProgressBar();
            public PictureBox PB_CDCores = new PictureBox();
            public PictureBox PB_VPNSpeed = new PictureBox();
            public PictureBox PB_WasteCleaner = new PictureBox();
            public PictureBox PB_SystemShield = new PictureBox();
            public ListBox lsUpdatingVendors = new ListBox();

            public cUpdateFrame(ucSettings oOwner)
            {
                oSettings = oOwner;
                // Six rows are stacked 20 pixels apart, each 18 tall and 260 wide. Row i sits at y
                // = 20 * i, so the last row (i = 5) spans y 100 to 118.
                Control[] oRows = new Control[] { infobarException, infobarAppUpdate, infobarAppUpdateMandatory, infobarSignatureUpdate, downloadPUp, downloadProgress14 };
                for (int i = 0; i < oRows.Length; i++)
                {
                    oRows[i].Bounds = new Rectangle(0, i * 20, 260, 18);
                }
                PictureBox[] oProducts = new PictureBox[] { PB_CDCores, PB_VPNSpeed, PB_WasteCleaner, PB_SystemShield };
                for (int i = 0; i < oProducts.Length; i++)
                {
                    // The four product pictures sit at y 122, 36 pixels apart: x is 0, 36, 72 and
                    // 108, so the last one ends at x 140.
                    oProducts[i].Bounds = new Rectangle(i * 36, 122, 32, 32);
                }
                // The vendor list starts at x 150, which leaves a 10-pixel gap after the last
                // picture, on the same line at y 122.
                lsUpdatingVendors.Bounds = new Rectangle(150, 122, 110, 44);
                // The rows are added first, then the pictures, then the list, matching the arrays
                // above.
                Controls.AddRange(oRows);
                Controls.AddRange(oProducts);
                Controls.Add(lsUpdatingVendors);
            }

            /// <summary>
            /// Checks for and downloads the given bundle product's update through the settings'
            /// update worker.
            /// </summary>
            public void DownloadPowerBundleUpdates(cEnums.ePBProducts oProduct)
            {
                // The product value is passed as the sender, together with empty event data, into
                // the same download handler that the update page and CheckForUpdates use.
                oSettings.cBtnDownloadUpdateNow_Click(oProduct, EventArgs.Empty);
            }
        }
    }
}
