using ScanEngine;
using ScanEngine.Core;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace ASP
{
    /// <summary>
    /// Members the other frmMain parts and the user controls call: screens, tray, start-up.
    /// </summary>
    public partial class frmMain : Form
    {
        /// <summary>Set once frmMain_Load has run.</summary>
        private bool m_bLoaded;

        /// <summary>
        /// Runs once: at the start, from Program.Main, as the window starts hidden in the tray
        /// (SetVisibleCore), or else when the window first shows.
        /// </summary>
        internal void frmMain_Load(object sender, EventArgs e)
        {
            if (m_bLoaded)
                return;
            m_bLoaded = true;
            // The page calls back into the form through window.external.
            tmrAutoup.Interval = cGlobal.IOYRO8NmAI;
            tmrAutoup.Elapsed += _RITPTimer_Elapsed;
            webMainWindow.ObjectForScripting = this;
            webMainWindow.DocumentText = Properties.Resources.main_frame;
            ShowScreen(1, 1, true);
            // Launch options are served like the ones a second instance hands on ("/f" scans the paths after it).
            cGlobal.commandLineFromFile = new System.Collections.Generic.List<string>(COMMAND_LINE_PARAM);
            if (HAS_CMD_PARAM && COMMAND_LINE_PARAM.Count > 0)
                SingleInstance_OnMessageReceivedEvent(COMMAND_LINE_PARAM.ToArray());
        }

        /// <summary>
        /// A second instance saved its arguments and broadcast WM_SHOWFIRSTINSTANCE.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == cWin32APIs.WM_SHOWFIRSTINSTANCE)
            {
                string[] arArgs = Convert.ToString(cGlobal.GetUserAppdataRegistryValue("STARTUP_ARGS", string.Empty)).Split(' ');
                cGlobal.commandLineFromFile = new System.Collections.Generic.List<string>(arArgs);
                SingleInstance_OnMessageReceivedEvent(arArgs);
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Brings the screen nScreenID to the front and highlights menu entry nMenuIndex
        /// (numbers as eScreenName; 0 is the settings screen of eUCType).
        /// </summary>
        public void ShowScreen(int nScreenID, int nMenuIndex, bool bResetSubIndex)
        {
            Control oScreen;
            switch (nScreenID)
            {
                case 0:
                case 5: oScreen = oSettingsUI; break;
                case 2: oScreen = oScannerUI; break;
                case 3: oScreen = oQuarantineUI; break;
                case 4: oScreen = oShieldsUI; break;
                case 9: oScreen = oResultScreenUI; break;
                case 10: oScreen = oCleanerUI; break;
                case 11: oScreen = oUtilityKit; break;
                default: oScreen = oHomeUI; break;
            }
            this.UIThread(() =>
            {
                sSelectedMainTab = nMenuIndex;
                oScreen.Visible = true;
                oScreen.BringToFront();
                if (webMainWindow.Document != null)
                    webMainWindow.Document.InvokeScript("HighlightNavigationMenu", new object[] { nMenuIndex });
            });
        }

        /// <summary>
        /// Shows the scanner and starts the scan on a worker; with bPrompt the user confirms first.
        /// </summary>
        public void ShowScanner(object prompt)
        {
            if (Convert.ToBoolean(prompt) && cMessageBox.Show(this, cResourceManager.LoadString("37408"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.YesNo, cMessageBox.CMIcon.Question) != DialogResult.Yes)
                return;
            ShowScreen(2, 2, true);
            DiableEnableControls(true, 2);
            if (!bgWorker7.IsBusy)
                bgWorker7.RunWorkerAsync();
        }

        /// <summary>
        /// Locks (or unlocks) the settings tabs while a job runs on screen nScreenID; the tray's
        /// stop entry is usable only meanwhile.
        /// </summary>
        public void DiableEnableControls(bool isDisable, int nScreenID)
        {
            this.UIThread(() =>
            {
                sSelectedMainTab = nScreenID;
                if (isDisable)
                {
                    DisableAllTabs();
                    UpdateTrayIcon();
                }
                else
                {
                    EnableAllTabs();
                    UpdateTrayIconContextMenu();
                }
            });
        }

        /// <summary>
        /// Closes every open form except this one and oExcept.
        /// </summary>
        public void CloseIfOtherWindowsOpen(Form oExcept)
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                if (f != this && f != oExcept)
                    f.Close();
            }
        }

        private void TriggerScanButtons()
        {
            DiableEnableControls(true, 2);
        }

        private void UpdateProgressView(cProgressArgs p_o)
        {
            UpdRstScanProgress(p_o);
        }

        /// <summary>
        /// After a scan: results screen when something was found, else the finish screen.
        /// </summary>
        private void ExecuteJobs()
        {
            if (oScannerUI.TotalItemCount > 0)
                ShowScreen(9, 2, true);
            else
                ShowFinishUiControl();
        }

        /// <summary>
        /// Runs the once-per-process start-up steps off the UI thread.
        /// </summary>
        private void checkPrevsInstance()
        {
            PopulateItems(false);
            bItemsPopulated = true;
        }

        /// <summary>
        /// Meant to remove the scheduled task that started the first run after install; the
        /// task's name is not in the repo, so there is nothing to remove yet.
        /// </summary>
        private void deleteFirstInstallTaskAfterRunning()
        {
        }

        private void ShowNotificationBubble()
        {
            notifyIcon.ShowBalloonTip(3000);
        }

        private void NotifyIconEvent_DoubleClick(object sender, EventArgs e)
        {
            ShowWindow();
        }

        private void NotifyIconEvent_BalloonTipClicked(object sender, EventArgs e)
        {
            ShowWindow();
        }

        private void ShowOfflineUIMenu_Click(object sender, EventArgs e)
        {
            ShowWindow();
        }

        /// <summary>
        /// The tray's stop entry: stops a running scan or update, as /qc does.
        /// </summary>
        private void remScanProcessNotifyicon_Click(object sender, EventArgs e)
        {
            SingleInstance_OnMessageReceivedEvent(new string[] { "/qc" });
        }

        /// <summary>
        /// The page has loaded: it learns whether a licence is in force.
        /// </summary>
        private void webMainWindow_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            CallJsCmndHaveLicense();
        }

        private void webMainWindow_VisibleChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The licence re-check timer: runs the online key check again.
        /// </summary>
        private void timerTask2_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            BackgroundWorkerExpireKey_DoWork(sender, null);
        }

        /// <summary>
        /// Fills the language menu in LanguageDetails order (images were added in that order).
        /// </summary>
        private void LoadLanguageMenu()
        {
            cGlobal.oScanSettings.LanguageDetails.ForEach(UpdateToolStripItemLanguages);
        }

        /// <summary>
        /// Reads the window placement for SetVisibleCore on the browser control's thread.
        /// </summary>
        private sealed class VisibleCoreState
        {
            public bool visible;

            public frmMain owner;

            internal void ApplyWindowPlacement()
            {
                if (owner.WindowState == FormWindowState.Minimized || owner.minimizedToTray)
                    visible = false;
            }
        }
    }

    /// <summary>
    /// Members the other frmMain parts, the user controls and the nags call.
    /// </summary>
    public partial class frmMain
    {
        /// <summary>Set once PopulateItems has run in this process.</summary>
        private static bool bItemsPopulated;

        /// <summary>Registry value (in the SDM key) holding the cross-promo state on XP.</summary>
        private const string CRYPT_DRIVE_EXE_FILENAME = "CryptDrive.exe";

        /// <summary>Progress circle of an update running from the tray.</summary>
        internal ProgressBar pbCircle = new ProgressBar();

        /// <summary>Idle timer that runs while an update is in progress.</summary>
        internal System.Windows.Forms.Timer AppIdleTimer = new System.Windows.Forms.Timer();

        /// <summary>Automatic update timer (elapses into _RITPTimer_Elapsed).</summary>
        internal System.Timers.Timer tmrAutoup = new System.Timers.Timer();

        /// <summary>Tray menu entry that mirrors the automatic update setting.</summary>
        internal ToolStripMenuItem mItem_Automatic_Update = new ToolStripMenuItem();

        /// <summary>
        /// After an update: the settings' update box is shown again on the settings screen.
        /// </summary>
        public void SetUpdateBox()
        {
            mItem_Automatic_Update.Enabled = cGlobal.oScanSettings.AutoUpdate;
            ShowScreen(0, 5, false);
        }

        /// <summary>
        /// Arguments of the page's JaVisExecuteFunction: the product name and the version.
        /// </summary>
        public object[] GetJSPasser()
        {
            return new object[] { cGlobal.GetProductNameFromDesc(), cGlobal.GetApplicationVersion() };
        }

        /// <summary>
        /// Strings the page's LocalizeIndex puts in place: product name, then version.
        /// </summary>
        private object[] Strings()
        {
            return GetJSPasser();
        }

        /// <summary>
        /// After registration the shields were switched on: they are started again.
        /// </summary>
        public void UpdateBecky()
        {
            this.UIThread(() =>
            {
                oShieldsUI.InitFileMon();
                oShieldsUI.InitIEHomeMonitor();
            });
        }

        /// <summary>
        /// Runs the command the program was launched with.
        /// </summary>
        private void AASLaunch_Command()
        {
            if (COMMAND_LINE_PARAM.Count > 0)
                SingleInstance_OnMessageReceivedEvent(COMMAND_LINE_PARAM.ToArray());
        }

        /// <summary>
        /// The last-results dialog was closed: the home screen comes back.
        /// </summary>
        private void AfterResultsDialogClosed()
        {
            ShowScreen(1, 1, true);
        }

        /// <summary>
        /// Shows the threats found on the results screen.
        /// </summary>
        private void ShowPrivacyThreatForm()
        {
            ShowWindow();
            ShowScreen(9, 2, true);
        }

        /// <summary>
        /// Starts the work the launch asked for (an automatic clean scans first); with bShowUI
        /// the window is shown.
        /// </summary>
        private void Initialization(bool bShowUI)
        {
            if (bShowUI)
                ShowWindow();
            ShowScanner(false);
        }

        /// <summary>
        /// The tray timer's nags marshalled to the UI thread: updateStatus runs again there and
        /// shows them inline.
        /// </summary>
        private void Show_threeTimeTrayMenu_NagMessage(int nScansRemaining)
        {
            updateStatus(true);
        }

        private void oCrosspromo_To_FreeClean(int nScansRemaining)
        {
            updateStatus(true);
        }

        private void display_Nag_For_OneTime_MetroTrialUser_EXIT_TRAY(int nScansRemaining)
        {
            updateStatus(true);
        }

        /// <summary>
        /// The tray menu's nag: the before-close dialog. Yes (its close button) exits.
        /// </summary>
        private void Show_TrayMenu_NagMessage()
        {
            ASP.Nags.frmBeforeClose oNag = new ASP.Nags.frmBeforeClose();
            if (oNag.ShowDialog(this) == DialogResult.Yes)
                pbExit_Click(this, EventArgs.Empty);
        }

        /// <summary>
        /// Sends one tracking event through a pixel browser on the UI thread.
        /// </summary>
        private void TrackUrlEvent(string eventLabel, string eventCategory, string eventAction, int eventValue)
        {
            PixelState oPixel = new PixelState();
            oPixel.Part1 = eventLabel;
            oPixel.Part2 = eventCategory;
            oPixel.Part3 = eventAction;
            oPixel.Count = eventValue;
            oPixel.Owner = this;
            oPixel.LoadPixel();
        }

        /// <summary>
        /// Loads the tracking URL made from format and args, silently, on the UI thread.
        /// </summary>
        private void FireEventTrackingPixel(string format, object[] args)
        {
            string sUrl = string.Format(format, args);
            BeginInvoke(new Action(() => LoadUrlForTrackingSilently(sUrl)));
        }

        /// <summary>
        /// Checks for a copy of this program running in another Windows session.
        /// </summary>
        private static class localCls
        {
            public static bool IsAppRunningInSecondSession(bool bSameName)
            {
                System.Diagnostics.Process oCurrent = System.Diagnostics.Process.GetCurrentProcess();
                return System.Diagnostics.Process.GetProcessesByName(oCurrent.ProcessName).Any(p => p.SessionId != oCurrent.SessionId);
            }
        }
    }

    /// <summary>
    /// State of the main page's menu.
    /// </summary>
    public static class cUiSettings
    {
        /// <summary>True while the page's home menu entry is the default one.</summary>
        public static bool MenuHomeDef = true;
    }

    /// <summary>
    /// Folders of the program's images on disk.
    /// </summary>
    public static class cImageConverter
    {
        public static string DecodeResourceImagePath(cEnums.eAppDlgImagePath ePath)
        {
            return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Application.ExecutablePath), "Images");
        }
    }

    /// <summary>
    /// Texts and script calls of the scanner page.
    /// </summary>
    public static class ScanUIExtensions
    {
        public static string TranslateLocalisedScanArea(cEnums.eScanArea eArea)
        {
            return cGlobal.LanguageSupport.GetTranslation(eArea.ToString());
        }

        public static string TranslateScanActionToStatus(cEnums.eActionType eAction)
        {
            return cGlobal.LanguageSupport.GetTranslation(eAction.ToString());
        }

        public static string TranslateDangerLevel(int nThreatLevel)
        {
            return cGlobal.LanguageSupport.GetTranslation(((cEnums.eThreatLevel)nThreatLevel).ToString());
        }

        /// <summary>
        /// Calls a script of the page: a plain function name gets args as arguments; a call
        /// text with {n} places gets args filled in and is evaluated.
        /// </summary>
        public static object CallJScript(this WebBrowser oBrowser, string sScript, params object[] args)
        {
            if (sScript.IndexOf('(') < 0)
                return oBrowser.Document.InvokeScript(sScript, args);
            return oBrowser.Document.InvokeScript("eval", new object[] { string.Format(sScript, args) });
        }
    }

    /// <summary>
    /// The "unknown file type" entry of Explorer that offers to scan a file of unknown type.
    /// </summary>
    public class cFileHelper
    {
        /// <summary>Name of the program's settings kept for the entry.</summary>
        public const string FILE_HELPER_KEY = "FileHelper";

        private string ShellKey => @"Unknown\shell\" + cGlobal.GetProductNameFromDesc();

        public bool CheckIfFileHelperExists()
        {
            using (Microsoft.Win32.RegistryKey oKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(ShellKey))
                return oKey != null;
        }

        /// <summary>The entry exists only on Windows NT systems.</summary>
        public bool CheckCompatibilty()
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT;
        }

        /// <summary>Adds the entry; it runs the program's right-click file scan (/f).</summary>
        public void AddUnknownFileExtEntry()
        {
            using (Microsoft.Win32.RegistryKey oKey = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(ShellKey + @"\command"))
                oKey.SetValue(string.Empty, string.Format("\"{0}\" /f \"%1\"", Application.ExecutablePath));
        }

        public void RemoveUnknownFileExtEntry()
        {
            Microsoft.Win32.Registry.ClassesRoot.DeleteSubKeyTree(ShellKey, false);
        }
    }

    /// <summary>
    /// Splash shown on its own thread while the main window is built; it closes once the main
    /// window is visible.
    /// </summary>
    public static class SplashScreen
    {
        public static void ShowSplashScreen()
        {
            // Making a form measures its font, which libgdiplus under Mono can't do on two threads
            // at once: the form is made on the main window's thread once that is free, and as it has
            // no text to scale, showing it here measures nothing. No main window, no splash.
            Form oSplash;
            try
            {
                oSplash = (Form)Program.MainForm.Invoke(new Func<Form>(() => new Form()));
            }
            catch (Exception)
            {
                return;
            }
            oSplash.FormBorderStyle = FormBorderStyle.None;
            oSplash.StartPosition = FormStartPosition.CenterScreen;
            oSplash.Text = cGlobal.GetProductNameFromDesc();
#pragma warning disable 618
            oSplash.AutoScale = false;
#pragma warning restore 618
            System.Windows.Forms.Timer oTimer = new System.Windows.Forms.Timer();
            oTimer.Interval = 200;
            oTimer.Tick += (s, e) =>
            {
                if (Program.MainForm != null && Program.MainForm.Visible)
                {
                    // The tray menu was disabled while the splash was up.
                    Program.MainForm.NotifyIconContextMenu.UIThread(() => Program.MainForm.NotifyIconContextMenu.Enabled = true);
                    oSplash.Close();
                }
            };
            oTimer.Start();
            Application.Run(oSplash);
        }
    }
}
