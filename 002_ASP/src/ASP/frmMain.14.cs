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
        private void frmMain_Load(object sender, EventArgs e)
        {
            // The page calls back into the form through window.external.
            webMainWindow.ObjectForScripting = this;
            webMainWindow.DocumentText = Properties.Resources.main_frame;
            ShowScreen(1, 1, true);
            // Launch options are served like the ones a second instance hands on.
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
                string sArgs = Convert.ToString(cGlobal.GetUserAppdataRegistryValue("STARTUP_ARGS", string.Empty));
                SingleInstance_OnMessageReceivedEvent(sArgs.Split(' '));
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
    /// Splash shown on its own thread while the main window is built; it closes once the main
    /// window is visible.
    /// </summary>
    public static class SplashScreen
    {
        public static void ShowSplashScreen()
        {
            Form oSplash = new Form();
            oSplash.FormBorderStyle = FormBorderStyle.None;
            oSplash.StartPosition = FormStartPosition.CenterScreen;
            oSplash.Text = cGlobal.GetProductNameFromDesc();
            System.Windows.Forms.Timer oTimer = new System.Windows.Forms.Timer();
            oTimer.Interval = 200;
            oTimer.Tick += (s, e) =>
            {
                if (Program.MainForm != null && Program.MainForm.Visible)
                    oSplash.Close();
            };
            oTimer.Start();
            Application.Run(oSplash);
        }
    }
}
