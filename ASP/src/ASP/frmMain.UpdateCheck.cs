/*
 * Handles several main-window tasks: switching the UI language with an app restart, sending a
 * bundle-product download to the settings Update subtab, keyboard shortcuts in the main web view,
 * disk-space and overlapping-path checks, and font shrinking for some languages. The update check
 * runs in Worker_DoWork as a BackgroundWorker DoWork handler. It calls CheckForUpdate and branches
 * on the returned status. UI changes go through UIThread, follow-up downloads start through
 * oBgUpdater.RunWorkerAsync, and an automatic deep scan starts through ShowScanner. Branches share
 * state through cGlobal flags such as m_DownloadUpdatesInProgress, bIsInUpdateMode and
 * bSigUpdateOnly.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using ASP.UserControls;
using ScanEngine;
using ScanEngine.Core;
using ScanEngine.Utils;
using Xceed.Zip;

namespace ASP
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Menu handler: the clicked item's text is the language display name. Picking the current
        /// language does nothing. Picking another asks for confirmation, saves the choice and
        /// restarts the process so the new language loads at startup.
        /// </summary>
        private void ChangeUILanguage(object sender, ToolStripItemClickedEventArgs e)
        {
            try
            {
                var NewLanguage = e.ClickedItem.Text;
                // The context menu is hidden before any message box appears, so it does not stay
                // open behind the dialog.
                cmsMain.Hide();
                
                // Both sides are lowercased, so "English" and "english" count as the current
                // language and no restart prompt is shown.
                if (cGlobal.oScanSettings.CurrentLangSettings.DisplayName.ToLower() == NewLanguage.ToLower())
                {
                    return;
                }
                
                // Only a Yes answer changes settings; No leaves the current language and all saved
                // values untouched.
                if (cMessageBox.Show(this, cResourceManager.LoadString("UI_Language_Change_RestartApp"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.YesNo, cMessageBox.CMIcon.Question) == DialogResult.Yes)
                {
                    
                    // First() throws if no entry has exactly this display name; the catch below
                    // then logs the error and no restart happens.
                    cGlobal.oScanSettings.CurrentLangSettings = cGlobal.oScanSettings.LanguageDetails.Where(l => l.DisplayName == NewLanguage).First();
                    // LanguagePref and LanguageID both receive the numeric value of
                    // LangIdentifier, and LanguageCode receives the lowercased abbreviation.
                    cGlobal.oScanSettings.LanguagePref = Convert.ToInt32(cGlobal.oScanSettings.CurrentLangSettings.LangIdentifier);
                    cGlobal.oScanSettings.LanguageCode = cGlobal.oScanSettings.CurrentLangSettings.NameAbbv.ToLower();
                    cGlobal.oScanSettings.LanguageID = Convert.ToInt32(cGlobal.oScanSettings.CurrentLangSettings.LangIdentifier);
                    // Settings are written to storage and the registry before the restart, because
                    // the new process reads the language from there.
                    cGlobal.oScanSettings.SaveGeneralSettings();
                    cGlobal.oScanSettings.SetLanguageInRegistry();
                    // These license message flags, the trial message list and the
                    // bStartPageLoadedSuccess registry DWORD (set to 1) are reset so the restarted
                    // instance starts from these values.
                    cGlobal.m_bLicTrialMsgShown = true;
                    cGlobal.m_bLicExpMsgShown = false;
                    cGlobal.oLstTrialMessage.Clear(); cGlobal.SetRegValue("bStartPageLoadedSuccess", 1, RegistryValueKind.DWord);
                    // Application.Restart launches a new instance; Environment.Exit(-1) then ends
                    // this process at once, so no code after it runs.
                    System.Windows.Forms.Application.Restart();
                    System.Environment.Exit(-1);
                }
            }
            catch (Exception ex)
            {
                // Any failure is only written to the log file; the language stays unchanged unless
                // saving had already happened.
                this.utils.WriteToFile(string.Format("Error Occured in {0}> {1}, Method: {2}", this.Name, ex.Message, "ChangeUILanguage"));
            }
        }

        /// <summary>
        /// Moves the settings UI to its Update subtab, prepares the exception infobar, locks the
        /// main controls, points the web view at the welcome page, then passes the requested
        /// product to UpdFrmMain.DownloadPowerBundleUpdates.
        /// </summary>
        public void DownloadPowerBundleUpdates(cEnums.ePBProducts oDownloadProduct)
        {
            try
            {
                // Tab switching must happen on the settings UI thread and before the download
                // starts, so the download panel is the one on screen.
                this.oSettingsUI.UIThread(() =>
                {
                    this.oSettingsUI.SettingsTab.PerformClick();
                    this.oSettingsUI.settingsSubtabPanel.Visible = true;
                    this.oSettingsUI.updateSubtab.PerformClick();
                    // The infobar is made clickable with text only and no icon, ready for download
                    // status messages.
                    this.oSettingsUI.UpdFrmMain.downloadPUp.InfobarException.CanClick = true;
                    this.oSettingsUI.UpdFrmMain.downloadPUp.InfobarException.ShowIcon = false;
                    this.oSettingsUI.UpdFrmMain.downloadPUp.InfobarException.ShowText = true;
                });

                // The flag and the DiableEnableControls call lock the main controls for the
                // update; tab 5 is stored as the selected main tab, matching the value passed in.
                m_DiableControlsForUpdate = true;
                DiableEnableControls(true, 5);
                sSelectedMainTab = 5;
                // The navigation URL is CO_GSA_BASE_URL joined with CO_GSA_URL_WELCOMEPAGE, run
                // through the web control's UIThread.
                webMainWindow.UIThread(() => webMainWindow.Navigate(cGlobal.CO_GSA_BASE_URL + cGlobal.CO_GSA_URL_WELCOMEPAGE));
                this.oSettingsUI.UIThread(() => this.oSettingsUI.UpdFrmMain.DownloadPowerBundleUpdates(oDownloadProduct));
            }
            catch (Exception ex)
            {
                this.utils.WriteToFile(string.Format("Error Occured in {0}> {1}, Method: {2}", this.Name, ex.Message, "DownloadPowerBundleUpdates"));
            }
        }

        private void Worker_UpdateProcessCompleted(object sender, RunWorkerCompletedEventArgs e) { }

        /// <summary>
        /// The two switches are independent: Alt+F4 is handled in the first, and F1 in the second
        /// with no modifier check, so Alt+F1 also opens help.
        /// </summary>
        public void webMainWindow_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            try
            {
                if (e.Alt)
                {
                    
                    switch (e.KeyCode)
                    {
                        case Keys.F4:
                            // When m_bLicTrialMsgShown is true, Alt+F4 quits the application;
                            // otherwise it only sends the app to the tray.
                            if (cGlobal.m_bLicTrialMsgShown)
                            {
                                Application.Exit();
                            }
                            else
                            {
                                MinimizeAppToTray();
                            }
                            break;
                    }
                }

                switch (e.KeyCode)
                {
                    case Keys.F1:
                        // The null HelpEventArgs is fine because wm_help_Click never reads its
                        // event argument.
                        wm_help_Click(sender, null);
                        break;
                }
            }
            catch (Exception ex)
            {
                this.utils.WriteToFile(string.Format("Error Occured in {0}> {1}, Method: {2}", this.Name, ex.Message, "webMainWindow_PreviewKeyDown"));
            }
        }

        /// <summary>
        /// Opens the URL from cGlobal.GetHelpURL through Process.Start; if that fails, the error is
        /// logged and nothing is shown to the user.
        /// </summary>
        private void wm_help_Click(object sender, HelpEventArgs e)
        {
            try
            {
                Process.Start(cGlobal.GetHelpURL());
            }
            catch (Exception ex)
            {
                this.utils.WriteToFile(string.Format("Error Occured in {0}> {1}, Method: {2}", this.Name, ex.Message, "wm_help_Click"));
            }
        }

        /// <summary>
        /// Returns true and brings the main window forward when cGlobal reports any product update;
        /// otherwise returns false and leaves the window as it is.
        /// </summary>
        public bool INFORM_BUSY_TO_PB()
        {
            var bVal = false;
            if (cGlobal.CheckIfAnyProductUpdateAvailable())
            {
                bVal = true;
                ShowWindow();
            }
            return bVal;
        }
        
        /// <summary>
        /// Passing 0 as the size means the default minimum from cGlobal is used.
        /// </summary>
        public bool CheckMinimumDiskSpace(bool bCloseApp)
        {
            return this.CheckMinimumDiskSpace(bCloseApp, 0);
        }
        
        /// <summary>
        /// Checks the free space on the drive that holds the app-data folder. For example, a path
        /// under C:\Users gives the root C:\ for IsMinDiskAvalaible.
        /// </summary>
        public bool CheckMinimumDiskSpace(bool bCloseApp, ulong SizeInMb)
        {
            // A size of 0 means the caller has no specific need, so MinimumHardDiskSpaceRequired
            // is used instead.
            if (SizeInMb == 0)
            {
                SizeInMb = (ulong)cGlobal.MinimumHardDiskSpaceRequired;
            }
            if (!ScanEngine.Core.cWin32APIs.IsMinDiskAvalaible(Directory.GetDirectoryRoot(this.utils.getAppDataApplicationPath()), SizeInMb))
            {
                // With bCloseApp set, the user sees the message and the process exits with code 1,
                // so this call never returns to the caller.
                if (bCloseApp)
                {
                    cMessageBox.Show(this, cResourceManager.LoadString("MinimumDiskRequiredNotAvailableOnDisk"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Error);
                    System.Windows.Forms.Application.Exit();
                    System.Environment.Exit(1);
                }
                else
                {
                    // Without bCloseApp, a different message is shown and false is returned so the
                    // caller can cancel its operation.
                    cMessageBox.Show(this, cResourceManager.LoadString("MinimumDiskRequiredNotAvailableQuarantineRestore1"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Error);
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// Convenience overload that treats the path as not coming from the exclusion list.
        /// </summary>
        public bool CheckForExistingParentPath(string sNewPath, List<string> PathsToCompare, bool bFromCustomScan)
        {
            return this.CheckForExistingParentPath(sNewPath, PathsToCompare, bFromCustomScan, false);
        }
        /// <summary>
        /// Returns true, after telling the user, when sNewPath is already in PathsToCompare, lies
        /// under one of its entries, or contains one. Only sNewPath is lowercased, so the list
        /// entries must already be lowercase to match.
        /// </summary>
        public bool CheckForExistingParentPath(string sNewPath, List<string> PathsToCompare, bool bFromCustomScan, bool fromExclusionList)
        {
            try
            {
                foreach (string sPath in PathsToCompare)
                {
                    // Convert.ToString turns a null path into an empty string, so a null sNewPath
                    // does not throw here.
                    var sBuffNewPath = Convert.ToString(sNewPath).ToLower();
                    if (sPath == sBuffNewPath)
                    {
                        if (fromExclusionList)
                            cMessageBox.Show(this, cResourceManager.LoadString("EXCLUSIONExistingPath"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
                        else
                            cMessageBox.Show(this, cResourceManager.LoadString(bFromCustomScan ? "DropFilesAlreadyIncluded2" : "DropFilesAlreadyIncludedQuarantineRestore"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
                        return true; 
                    }

                    // The child-of-existing check runs only outside custom scan and exclusion use.
                    // The list entry is treated as a parent folder.
                    if (!bFromCustomScan && !fromExclusionList)
                    {
                        if (sBuffNewPath.IndexOf(sPath) != -1)
                        {
                            // The first backslash at or after the end of sPath marks where sPath's
                            // folder name would end. For sPath "c:\data" and new path
                            // "c:\data\x\y.txt", the backslash is at 7 and the prefix "c:\data"
                            // matches. For "c:\database\f", the prefix is "c:\database", so it
                            // does not match.
                            int iDirectorySeparatorCharIndex = sBuffNewPath.IndexOf(@"\", sPath.Length);
                            
                            if (iDirectorySeparatorCharIndex != -1)
                            {
                                if (sBuffNewPath.Substring(0, iDirectorySeparatorCharIndex) == sPath)
                                {
                                    cMessageBox.Show(this, cResourceManager.LoadString(bFromCustomScan ? "DropFilesAlreadyIncluded2" : "DropFilesAlreadyIncludedQuarantineRestore"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
                                    return true;
                                }
                            }
                        }
                    }


                    // Reverse check: the new path may be a parent folder of an existing entry.
                    if (sPath.IndexOf(sBuffNewPath) != -1)
                    {
                        
                        // For a custom scan (not the exclusion list), a new path shorter than the
                        // entry makes the whole call return false at once. Later entries in the
                        // list are not examined.
                        if(bFromCustomScan && !fromExclusionList && sBuffNewPath.Length < sPath.Length){
                            return false;
                        }
                        
                        // Same boundary test as above, with roles swapped. For new path "c:\data"
                        // and entry "c:\data\sub", the backslash is at 7, the prefix matches, and
                        // the shorter new path shows DropFilesAlreadyIncluded3.
                        int iDirectorySeparatorCharIndex = sPath.IndexOf(@"\", sBuffNewPath.Length);
                        
                        if (iDirectorySeparatorCharIndex != -1)
                        {
                            if (sPath.Substring(0, iDirectorySeparatorCharIndex) == sBuffNewPath)
                            {
                                if (sBuffNewPath.Length < sPath.Length)
                                {
                                    cMessageBox.Show(this, cResourceManager.LoadString("DropFilesAlreadyIncluded3"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
                                }
                                else
                                {
                                    cMessageBox.Show(this, cResourceManager.LoadString(bFromCustomScan ? "DropFilesAlreadyIncluded2" : "DropFilesAlreadyIncluded"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
                                }
                                return true;
                            }
                        }
                    }

                }
            }
            catch (Exception) { }
            // Reached when no entry overlaps, or when any exception occurred, since the empty
            // catch turns errors into "not found".
            return false;
        }

        /// <summary>
        /// For the listed language abbreviations, the label's font is replaced by the same face at
        /// ReduceFontSize pixels in regular style. Other languages keep their font.
        /// </summary>
        public static void ResetFontSizeForTabControl(ref cLabel oLabel)
        {
            string _BuffLangAbbrev = cGlobal.oScanSettings.CurrentLangSettings.NameAbbv.ToLower();
            if (_BuffLangAbbrev == "ar" || _BuffLangAbbrev == "cz" || _BuffLangAbbrev == "gr" || _BuffLangAbbrev == "hu" || _BuffLangAbbrev == "kr" || _BuffLangAbbrev == "ja" || _BuffLangAbbrev == "pl" || _BuffLangAbbrev == "pt" || _BuffLangAbbrev == "ro" || _BuffLangAbbrev == "rs" || _BuffLangAbbrev == "jabr" || _BuffLangAbbrev == "tr" || _BuffLangAbbrev == "gb")
            {
                oLabel.Font = new Font(oLabel.Font.Name, cGlobal.oScanSettings.CurrentLangSettings.ReduceFontSize, FontStyle.Regular, GraphicsUnit.Pixel);
            }
        }

        /// <summary>
        /// Same rule as the cLabel overload, applied to a standard Label.
        /// </summary>
        public static void ResetFontSizeForTabControl(ref Label oLabel)
        {
            string _BuffLangAbbrev = cGlobal.oScanSettings.CurrentLangSettings.NameAbbv.ToLower();
            if (_BuffLangAbbrev == "ar" || _BuffLangAbbrev == "cz" || _BuffLangAbbrev == "gr" || _BuffLangAbbrev == "hu" || _BuffLangAbbrev == "kr" || _BuffLangAbbrev == "ja" || _BuffLangAbbrev == "pl" || _BuffLangAbbrev == "pt" || _BuffLangAbbrev == "ro" || _BuffLangAbbrev == "rs" || _BuffLangAbbrev == "jabr" || _BuffLangAbbrev == "tr" || _BuffLangAbbrev == "gb")
            {
                oLabel.Font = new Font(oLabel.Font.Name, cGlobal.oScanSettings.CurrentLangSettings.ReduceFontSize, FontStyle.Regular, GraphicsUnit.Pixel);
            }
        }

        /// <summary>
        /// Shrinks fonts only on the direct children of the collection that are of type T, and only
        /// when T is exactly cMultiResTabButton or cCheckBox. Any other T changes nothing. Nested
        /// child controls are not visited.
        /// </summary>
        public static void ResetFontSizeForTabControl<T>(ref Control.ControlCollection oCollection)
        {
            string _BuffLangAbbrev = cGlobal.oScanSettings.CurrentLangSettings.NameAbbv.ToLower();
            if (_BuffLangAbbrev == "ar" || _BuffLangAbbrev == "cz" || _BuffLangAbbrev == "gr" || _BuffLangAbbrev == "hu" || _BuffLangAbbrev == "kr" || _BuffLangAbbrev == "ja" || _BuffLangAbbrev == "pl" || _BuffLangAbbrev == "pt" || _BuffLangAbbrev == "ro" || _BuffLangAbbrev == "rs" || _BuffLangAbbrev == "jabr" || _BuffLangAbbrev == "tr" || _BuffLangAbbrev == "gb")
            {
                foreach (Control oControl in oCollection)
                {
                    if (oControl is T)
                    {
                        // All five font properties of the tab button are set to one new Font, so
                        // every button state draws at the same reduced size.
                        if (typeof(T) == typeof(cMultiResTabButton))
                        {
                            ((cMultiResTabButton)oControl).Font = ((cMultiResTabButton)oControl).DownFont = ((cMultiResTabButton)oControl).NormalFont = ((cMultiResTabButton)oControl).DisabledFont = ((cMultiResTabButton)oControl).HoverFont = new Font(oControl.Font.Name, cGlobal.oScanSettings.CurrentLangSettings.ReduceFontSize, FontStyle.Regular, GraphicsUnit.Pixel);
                        }
                        else if (typeof(T) == typeof(cCheckBox))
                        {
                            ((cCheckBox)oControl).Font = new Font(oControl.Font.Name, cGlobal.oScanSettings.CurrentLangSettings.ReduceFontSize, FontStyle.Regular, GraphicsUnit.Pixel);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only when the current language is Russian, every cMultiResTabButton directly in the
        /// collection gets the language's ReduceFontSize value for all its state fonts.
        /// </summary>
        public static void IncreaseSizeForTabControl(ref Control.ControlCollection oCollection)
        {
            if (cGlobal.oScanSettings.CurrentLangSettings.LangIdentifier == cEnums.LanguageIdentifier.ASO_LANG_RUSSIAN)
            {
                foreach (Control oControl in oCollection)
                {
                    if (oControl is cMultiResTabButton)
                    {
                        ((cMultiResTabButton)oControl).Font = ((cMultiResTabButton)oControl).DownFont = ((cMultiResTabButton)oControl).NormalFont = ((cMultiResTabButton)oControl).DisabledFont = ((cMultiResTabButton)oControl).HoverFont = new Font(oControl.Font.Name, cGlobal.oScanSettings.CurrentLangSettings.ReduceFontSize, FontStyle.Regular, GraphicsUnit.Pixel);
                    }
                }
            }
        }

        /// <summary>
        /// Checks for updates off the UI thread and decides what follows. It may show an update
        /// prompt, start oBgUpdater with an argument pair, start an automatic deep scan, or only
        /// reset status flags.
        /// </summary>
        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The updater's last-status list is cleared before the new check, so it holds only
                // this run's results.
                if (this.oSettingsUI.oUpdator.LsLastUpdateCheckedStatus != null)
                {
                    this.oSettingsUI.oUpdator.LsLastUpdateCheckedStatus.Clear();
                }

                // Any status not listed in the switch below leaves the method with no further
                // action.
                var oResult = this.oSettingsUI.oUpdator.CheckForUpdate(false);
                
                var bFromSIG = false;
                // A null worker argument means the run was not started from the signature update
                // flow.
                if (e.Argument != null)
                    bFromSIG = Convert.ToBoolean(e.Argument);
                this.oSettingsUI.oUpdator.downloadYaraScanPathsINI();

                // Built once and run only for the update-available (not in update mode) and
                // up-to-date outcomes. A connection error keeps the global last-status list.
                Action action = new Action(() =>
                {
                    if (cGlobal.oLstLastUpdateCheckedStatus != null)
                    {
                        cGlobal.oLstLastUpdateCheckedStatus.Clear();
                    }
                });
                switch (oResult)
                {
                    case cEnums.eUpdateStatus.NewAppUpdateAvailable:
                    case cEnums.eUpdateStatus.NewUpdateAvailable:
                    case cEnums.eUpdateStatus.NewAppUpDateOpenBrowser:
                    case cEnums.eUpdateStatus.NewAppUpdateAvailableMandatory:
                    case cEnums.eUpdateStatus.NewAppUpDateOpenBrowserMandatory:
                        
                        var sAnswer = DialogResult.No;

                        // If an update is already in progress, nothing is shown; only the
                        // in-progress flag is cleared.
                        if (!cGlobal.bIsInUpdateMode)
                        {
                            action.Invoke();

                            // Whether to prompt. Mandatory statuses skip the prompt, as does a
                            // signature-only update while in the tray. Database version 0 with a
                            // signature update forces the prompt and marks a signature-only
                            // update. The /S or /SCAN command-line switches override everything
                            // and skip the prompt.
                            var bEnableUpdate = true;

                            cGlobal.bSigUpdateOnly = false;
                            if (oResult == cEnums.eUpdateStatus.NewAppUpDateOpenBrowserMandatory || oResult == cEnums.eUpdateStatus.NewAppUpdateAvailableMandatory)
                                bEnableUpdate = false;
                            if (this.minimizedToTray == true && oResult == cEnums.eUpdateStatus.NewUpdateAvailable)
                                bEnableUpdate = false;
                            if (cGlobal.DATABASE_VERSION == 0 && oResult == cEnums.eUpdateStatus.NewUpdateAvailable)
                            {
                                cGlobal.bSigUpdateOnly = true;
                                bEnableUpdate = true;
                            }

                            if (COMMAND_LINE_PARAM.Contains("/S") || COMMAND_LINE_PARAM.Contains("/SCAN"))
                            {
                                bEnableUpdate = false;
                            }
                            
                            // The window is shown and m_bAppEnabled cleared before the prompt runs
                            // on the UI thread.
                            if (bEnableUpdate == true)
                            {
                                this.ShowWindow();
                                cGlobal.m_bAppEnabled = false;
                                

                                // sAnswer is read after this call, so the Yes branch below is
                                // taken only if the delegate has already finished when UIThread
                                // returns.
                                this.UIThread(delegate
                                {
                                    sAnswer = this.oSettingsUI.oUpdator.SetUIAfterUpdateAvailable();

                                    // Every update panel is hidden first. The answer and status
                                    // then decide which ones are shown again; for a plain
                                    // NewUpdateAvailable, none are re-shown here.
                                    oSettingsUI.UpdFrmMain.infobarAppUpdate.Visible = false;
                                    oSettingsUI.UpdFrmMain.infobarAppUpdateMandatory.Visible = false;
                                    oSettingsUI.UpdFrmMain.infobarSignatureUpdate.Visible = false;
                                    oSettingsUI.UpdFrmMain.downloadPUp.Visible = false;
                                    oSettingsUI.UpdFrmMain.downloadPUp.Visible = false;
                                    oSettingsUI.UpdFrmMain.downloadProgress14.Visible = false;
                                    oSettingsUI.UpdFrmMain.PB_CDCores.Visible = false;
                                    oSettingsUI.UpdFrmMain.PB_VPNSpeed.Visible = false;
                                    oSettingsUI.UpdFrmMain.PB_WasteCleaner.Visible = false;
                                    oSettingsUI.UpdFrmMain.PB_SystemShield.Visible = false;

                                    oSettingsUI.UpdFrmMain.infobarException.ShowText = false;
                                    oSettingsUI.UpdFrmMain.infobarException.ShowIcon = false;
                                    oSettingsUI.UpdFrmMain.infobarException.CanClick = false;

                                    switch (sAnswer)
                                    {
                                        case DialogResult.Yes:

                                            switch (oResult)
                                            {
                                                case cEnums.eUpdateStatus.NewAppUpdateAvailable:
                                                case cEnums.eUpdateStatus.NewAppUpdateAvailableMandatory:
                                                    // With AutoUpdate on, an accepted app update shows
                                                    // the download progress panels and the "preparing"
                                                    // text. Otherwise only the icon of the matching
                                                    // normal or mandatory infobar is turned on.
                                                    if (cGlobal.oScanSettings.AutoUpdate == true)
                                                    {
                                                        oSettingsUI.UpdFrmMain.infobarAppUpdate.Visible = false;
                                                        oSettingsUI.UpdFrmMain.infobarAppUpdateMandatory.Visible = false;

                                                        oSettingsUI.UpdFrmMain.downloadPUp.Visible = true;
                                                        oSettingsUI.UpdFrmMain.downloadPUp.Visible = true;
                                                        oSettingsUI.UpdFrmMain.downloadProgress14.Visible = true;
                                                        oSettingsUI.UpdFrmMain.PB_CDCores.Visible = true;
                                                        oSettingsUI.UpdFrmMain.PB_VPNSpeed.Visible = true;
                                                        oSettingsUI.UpdFrmMain.PB_WasteCleaner.Visible = true;
                                                        oSettingsUI.UpdFrmMain.PB_SystemShield.Visible = true;

                                                        oSettingsUI.UpdFrmMain.infobarException.ShowText = true;
                                                        oSettingsUI.UpdFrmMain.infobarException.ShowIcon = false;
                                                        oSettingsUI.UpdFrmMain.infobarException.CanClick = true;

                                                        oSettingsUI.UpdFrmMain.infobarException.Text = cResourceManager.LoadString("PreparingUpdatesDownload");
                                                        this.utils.WriteToFile(this.Name + " : preparing for update");
                                                    }
                                                    else
                                                    {
                                                        if (oResult == cEnums.eUpdateStatus.NewAppUpdateAvailableMandatory)
                                                        {
                                                            oSettingsUI.UpdFrmMain.infobarAppUpdate.Visible = false;
                                                            oSettingsUI.UpdFrmMain.infobarAppUpdateMandatory.ShowIcon = true;
                                                        }
                                                        else
                                                        {
                                                            oSettingsUI.UpdFrmMain.infobarAppUpdate.ShowIcon = true;
                                                            oSettingsUI.UpdFrmMain.infobarAppUpdateMandatory.Visible = false;
                                                        }
                                                    }
                                                    break;
                                                case cEnums.eUpdateStatus.NewAppUpDateOpenBrowserMandatory:
                                                case cEnums.eUpdateStatus.NewAppUpDateOpenBrowser:

                                                    // Browser-type update statuses always show the
                                                    // progress panels when accepted, whatever the
                                                    // AutoUpdate setting.
                                                    oSettingsUI.UpdFrmMain.downloadPUp.Visible = true;
                                                    oSettingsUI.UpdFrmMain.downloadPUp.Visible = true;
                                                    oSettingsUI.UpdFrmMain.downloadProgress14.Visible = true;
                                                    oSettingsUI.UpdFrmMain.PB_CDCores.Visible = true;
                                                    oSettingsUI.UpdFrmMain.PB_VPNSpeed.Visible = true;
                                                    oSettingsUI.UpdFrmMain.PB_WasteCleaner.Visible = true;
                                                    oSettingsUI.UpdFrmMain.PB_SystemShield.Visible = true;

                                                    oSettingsUI.UpdFrmMain.infobarException.ShowText = true;
                                                    oSettingsUI.UpdFrmMain.infobarException.ShowIcon = false;
                                                    oSettingsUI.UpdFrmMain.infobarException.CanClick = true;

                                                    oSettingsUI.UpdFrmMain.infobarException.Text = cResourceManager.LoadString("PreparingUpdatesDownload");
                                                    this.utils.WriteToFile(this.Name + " : preparing for update");
                                                    
                                                    break;
                                                default:
                                                    break;
                                            }
                                            break;

                                        default:
                                            break;
                                    }
                                });

                                if (sAnswer == DialogResult.Yes)
                                {
                                    // The second argument asks for a scan afterwards only when
                                    // AutoScan is on and the check did not come from the signature
                                    // flow. For example, AutoScan on and bFromSIG false gives
                                    // {true, true}.
                                    this.oBgUpdater.RunWorkerAsync(new[] { (object)true, !bFromSIG && cGlobal.oScanSettings.AutoScan ? (object)true : (object)false });
                                }
                                else
                                {
                                    // Declining the update clears the download flag. If AutoScan
                                    // is on and the check was not from the signature flow, a deep
                                    // scan starts with default, non-custom settings.
                                    cGlobal.m_DownloadUpdatesInProgress = false;

                                    if (cGlobal.oScanSettings.AutoScan && !bFromSIG)
                                    {
                                        
                                        this.oScannerUI.UseCustomScanSettings = false;
                                        cGlobal.oCustomScanSettings.ScanType = cEnums.eScanType.DeepScan;
                                        this.ShowScanner(false);
                                    }
                                }
                            }
                            else
                            {
                                // No prompt: with database version 0 the updater gets {false,
                                // true}, so the post-update flag is always set. Otherwise it gets
                                // the same pair as an accepted prompt.
                                if (cGlobal.DATABASE_VERSION == 0)
                                {
                                    this.oBgUpdater.RunWorkerAsync(new[] { (object)false, (object)true });
                                }
                                else
                                {
                                    this.oBgUpdater.RunWorkerAsync(new[] { (object)true, !bFromSIG && cGlobal.oScanSettings.AutoScan ? (object)true : (object)false });
                                }
                            }
                        }
                        else
                        {
                            cGlobal.m_DownloadUpdatesInProgress = false;
                        }

                        break;

                    // Up to date: the status lists and download flag are cleared. The signature
                    // flow refreshes the settings page; a normal check may start the automatic
                    // deep scan.
                    case cEnums.eUpdateStatus.UptoDate:
                        action.Invoke();
                        cGlobal.m_DownloadUpdatesInProgress = false;
                        if (bFromSIG)
                        {
                            this.UIThread(() =>
                            {
                                this.oSettingsUI.oUpdator.SetUIAfterUptoDate();
                                oSettingsUI.UpdFrmMain.infobarSignatureUpdate.Visible = false;
                                oSettingsUI.UpdFrmMain.infobarAppUpdate.Visible = false;
                                oSettingsUI.UpdFrmMain.infobarAppUpdateMandatory.Visible = false;
                                oSettingsUI.UpdFrmMain.PB_CDCores.Visible = false;
                                oSettingsUI.UpdFrmMain.PB_VPNSpeed.Visible = false;
                                oSettingsUI.UpdFrmMain.PB_WasteCleaner.Visible = false;
                                oSettingsUI.UpdFrmMain.PB_SystemShield.Visible = false;
                            });
                        }
                        else
                        {
                            if (cGlobal.oScanSettings.AutoScan && !bFromSIG)
                            {
                               
                                this.oScannerUI.UseCustomScanSettings = false;
                                cGlobal.oCustomScanSettings.ScanType = cEnums.eScanType.DeepScan;
                                this.ShowScanner(false);
                            }
                        }
                        
                        break;

                    // Connection error: the download flag is cleared, and the last-status list is
                    // left as it is. The signature flow shows the error state; otherwise the
                    // automatic deep scan can still start.
                    case cEnums.eUpdateStatus.ConnectionError:
                        cGlobal.m_DownloadUpdatesInProgress = false;
                        if (bFromSIG)
                        {
                            this.UIThread(() =>
                            {
                                this.oSettingsUI.oUpdator.SetUIAfterConnectionError();
                                oSettingsUI.UpdFrmMain.infobarSignatureUpdate.Visible = false;
                            });
                        }
                        else
                        {
                           
                            if (cGlobal.oScanSettings.AutoScan && !bFromSIG && cGlobal.oScanSettings.AutoScan)
                            {
                                
                                this.oScannerUI.UseCustomScanSettings = false;
                                cGlobal.oCustomScanSettings.ScanType = cEnums.eScanType.DeepScan;
                                this.ShowScanner(false);
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors from the check or its follow-up steps are only logged; no result is
                // reported to the caller.
                this.utils.WriteToFile(string.Format("Error Occurd in {0}> {1}, Method: {2}", this.Name, ex.Message, "Worker_DoWork"));
            }
        }

        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) { }
    }
}
