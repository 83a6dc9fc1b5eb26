/*
 * Loads the last scan's results, from memory or from the XML log, and decides which screen or
 * dialog to show next. Also opens the help window, sends its menu choices to dialogs, external
 * processes or the update worker, and rebuilds the view after registration. The scanner event
 * handlers keep running totals and threat levels on oScannerUI as items are detected, and
 * BeforeUpdateAll resets them to zero. File and memory handlers use oScanEngine.oFoundItemsByName
 * so that an item whose name was already found is held back from the totals. DFinalResultList is
 * shared state: the scan engine fills it, LoadLastScanResults filters and reorders it, and the
 * update handler clears it.
 */
using ScanEngine;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ASP.Nags;
using ASP.UserControls;
using HomeClientExports;
using Microsoft.Win32;
using ScanEngine.Core;
using ScanEngine.Utils;
using ASP.Forms;

namespace ASP
{
    public partial class frmMain : Form
    {
        #region UiEvents
        /// <summary>
        /// bShowFinishScreen picks the screen used when no items are loaded. cleanOptional triggers
        /// optional-item cleaning only when items were found and cGlobal.ScanOptional is also set.
        /// </summary>
        public void LoadLastScanResults(bool bShowFinishScreen, bool cleanOptional = false)
        {
            // Stays false unless results come from memory or deserialize successfully, and it
            // alone chooses between the results path and the fallback screens below.
            bool bResult = false;
            try
            {
                cLastScanLogDetails oLogDetails = cGlobal.oScanSettings.ShowLastScanLogDetails();

                bool bToday = false;
                int recentStatus = 0;
                // Only recentStatus is used here. A value of -1 blocks loading the log further
                // down.
                oHomeUI.DateInStringFormat(oLogDetails.LastScanDate, false, out bToday, out recentStatus);

                // The loading screen appears only when the log reports found items and the process
                // was not started in view-results mode. The finally block closes it on every path.
                if (oLogDetails.FoundItem > 0)
                {
                    if (!COMMAND_LINE_PARAM.Contains(cEnums.RpcFuncIdentifier.eviewscanresultsfunc.ToString()))
                        this.Progress_Show(cResourceManager.LoadString("RESULTS_LOADING_SCREEN"));
                }

                utils.WriteToFile(string.Format("{0}\r\nLogFile_Exist:{1}", oLogDetails.LogPath, System.IO.File.Exists(oLogDetails.LogPath)));
                // Skipping this block leaves bResult false, so an empty LogPath or a recentStatus
                // of -1 both lead to the scanner or finish screen.
                if (!string.IsNullOrEmpty(oLogDetails.LogPath) && recentStatus != -1)
                {
                    m_CurrentLogName = oLogDetails.LogPath;

                    Dictionary<string, List<cFoundItems>> foundItems = new Dictionary<string, List<cFoundItems>>();
                    // In view-results mode, or when a scan has already filled the list, the
                    // in-memory results are used and the log file is not read.
                    if (COMMAND_LINE_PARAM.Contains(cEnums.RpcFuncIdentifier.eviewscanresultsfunc.ToString()) || oScannerUI.oScanEngine.DFinalResultList.Count > 0)
                    {
                        foundItems = oScannerUI.oScanEngine.DFinalResultList;
                        bResult = true;
                    }
                    else
                        bResult = oSerializer.DeserializeFromXML(ref foundItems, oLogDetails.LogPath);

                    // ToDictionary builds a new dictionary, so the engine no longer references
                    // foundItems, and the Clear below cannot empty the engine's list. Keys with a
                    // null list are dropped here.
                    oScannerUI.oScanEngine.DFinalResultList = foundItems.ToDictionary(output => output.Key, output => output.Value)
                        .Where(f => f.Value != null).ToDictionary(r => r.Key, r => r.Value);
                    oScannerUI.oScanEngine.DFinalResultList.All(val => val.Value.All(r => r.FoundType == cEnums.eDbType.YARARuleSet));
                    // Groups are ordered ascending by their highest ThreatLevel. For example,
                    // groups whose maximum levels are 3, 1 and 2 end up in the order 1, 2, 3.
                    oScannerUI.oScanEngine.DFinalResultList = oScannerUI.oScanEngine.DFinalResultList.OrderBy(r => r.Value.Max(t => t.ThreatLevel))
                        .ToDictionary(key => key.Key, value => value.Value);

                    // Counts groups whose items were all Skipped. A group with one Skipped item
                    // and one cleaned item is not counted.
                    int nIgnoreCount = oScannerUI.oScanEngine.DFinalResultList.Count(og => og.Value.All(pe => pe.ActionPerformed == cEnums.eActionType.Skipped));

                    // True only when at least one group exists and no group was fully skipped. For
                    // example, 4 groups with 0 fully skipped gives 1, while 4 groups with 1 fully
                    // skipped gives 0.
                    bool isCleanComplete = (oScannerUI.oScanEngine.DFinalResultList.Count > 0 && nIgnoreCount == 0);
                    // Writes the flag as a DWORD of 1 or 0 named cleanboot under the current
                    // user's hive, at the path formed from the hive name and
                    // WEEKLY_STARTUP_RUN_KEY.
                    Microsoft.Win32.Registry.SetValue(string.Format(@"{0}{1}", Microsoft.Win32.Registry.CurrentUser.Name, cGlobal.WEEKLY_STARTUP_RUN_KEY),
                                "cleanboot", Convert.ToInt32(isCleanComplete), Microsoft.Win32.RegistryValueKind.DWord);
                    
                    foundItems.Clear();
                    foundItems = null;
                }

                if (bResult)
                {
                    // Recomputes the counts from the loaded list before TotalItemCount is tested.
                    SetAllCounts();
                    if (oScannerUI.TotalItemCount > 0)
                    {
                        webMainWindow.UIThread(oScanStatus.MaliciousCount);
                        oScannerUI.webScaner.UIThread(oScannerUI.ShowFoundMalicious);
                        // View-results mode shows the results modally over this window. Otherwise
                        // the main window is shown normally.
                        if (COMMAND_LINE_PARAM.Contains(cEnums.RpcFuncIdentifier.eviewscanresultsfunc.ToString()))
                        {
                            Progress_Close();
                            Form oOwner = this;
                            frmSpcResults uf = new frmSpcResults(ref oOwner);
                            uf.Owner = this as Form;
                            if (!cGlobal.IsAppShutDown)
                            {
                                // The flag is set only while the results dialog is open, and
                                // ShowDialog blocks until it closes. AfterResultsDialogClosed then
                                // runs once.
                                cGlobal.IsResultsDialogShown = true;
                                base.Show();
                                ScanEngine.Core.cWin32APIs.ShowToFront(this.Handle);
                                uf.ShowDialog(this);
                                cGlobal.IsResultsDialogShown = false;
                                AfterResultsDialogClosed();
                            }
                        }
                        else
                        {
                            if (!cGlobal.IsAppShutDown)
                                ShowWindow();
                        }

                        if(cleanOptional && cGlobal.ScanOptional)
                            CleanIfOptionalItemsDetected();
                    }
                    else
                    {
                        // Results loaded but nothing counted: either the scanner or the
                        // finished-cleaning screen is shown.
                        if (!bShowFinishScreen)
                            ShowScanner(false);
                        else
                            ShowFinshCleanedScreen();
                    }
                }
                else
                {
                    // No results could be loaded. Custom scan settings are turned off and the scan
                    // type is set to DeepScan before the scanner is shown.
                    if (!bShowFinishScreen)
                    {
                        oScannerUI.UseCustomScanSettings = false;
                        cGlobal.mScan.ScanType = cEnums.eScanType.DeepScan;
                        ShowScanner(false);
                    }
                    else
                        ShowFinshCleanedScreen();
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a deserialization exception, is only logged. The finally
                // block still closes the progress screen.
                utils.WriteToFile(string.Format("FORM NAME:{0} :Exception:{1}", this.Name, ex.Message));
            }
            finally
            {
                Progress_Close();
            }
        }

        /// <summary>
        /// Opens the help window only while no scan, update or clean is running. Otherwise the call
        /// does nothing.
        /// </summary>
        public void FrmShowHelp()
        {
            try
            {
                if (!cGlobal.IsScanRunning && !cGlobal.IsUpdateRunning && !cGlobal.IsCleanRunning)
                {
                    // One instance is reused while it is alive. The close handler is attached only
                    // when the form is created, so it is never subscribed twice to the same form.
                    if (helpForm == null || helpForm.IsDisposed)
                    {
                        helpForm = new frmHelp();
                        helpForm.oOpenForm_CloseMe_Event += ofrmHelp_oOpenForm_CloseMe_Event;

                        helpForm.Owner = this as Form;
                    }
                    helpForm.Owner = this as Form;

                    // Places the help window to the right of the main window. The X offset is the
                    // help form's own width plus 660, and the Y offset is 40.
                    helpForm.Location = new Point(
                                this.Location.X + helpForm.Size.Width + 660,
                                this.Location.Y + 40);

                    helpForm.Show(this);
                }
            }
            catch (Exception ex)
            {
                utils.WriteToFile(string.Format("FORM_NAME:{0} :EXCEPTION:{1}", this.Name, ex.Message));
            }
        }

        /// <summary>
        /// Called when the help window requests a menu action. It closes that window first and then
        /// acts on the chosen item.
        /// </summary>
        public void ofrmHelp_oOpenForm_CloseMe_Event(cEnums.eOpenHelpMenuItem eFromNo)
        {
            try
            {
                if (helpForm != null && !helpForm.IsDisposed)
                    helpForm.Close();

                switch (eFromNo)
                {
                    case cEnums.eOpenHelpMenuItem.HelpFile:
                        System.Diagnostics.Process.Start(cGlobal.GetHelpFilePath());
                        break;
                    case cEnums.eOpenHelpMenuItem.RegistrationDialog:
                        Form oOwner = this;
                        // The same nag flow is used when the product is not registered and when
                        // the registration has expired.
                        if (!cGlobal.cRegDetails.IsRegistered || cGlobal.cRegDetails.IsExpired)
                        {
                            // The one-time registration form is considered only if the free clean
                            // has not been done and the setup type is not
                            // NL_ONE_TIME_EMAIL_REGISTER.
                            if (cGlobal.oSettingsManager.IsFreeCleanDone == 0
                                && (cGlobal.IS_ONETIME_REG_DONE != cEnums.eSetupType.NL_ONE_TIME_EMAIL_REGISTER))
                            {
                                // It opens for a one-time email install. It also opens for a
                                // regular install once the exit/tray nag counter reaches 7 and the
                                // free app is not registered. For example, a counter of 6 falls
                                // through to frmRegisterNag.
                                if ((cGlobal.IS_ONETIME_REG_DONE == cEnums.eSetupType.ONE_TIME_EMAIL_REGISTER)
                                    || ((cGlobal.oSettingsManager.IsShowOneTimeCleanNag_EXIT_TRAY >= 7) && (int)cGlobal.IS_ONETIME_REG_DONE == (int)cEnums.eSetupType.REGULAR_INSTALL
                                    && cGlobal.oSettingsManager.GetFreeAppRegistered() == 0))
                                {
                                    frmOneTimeReg f = new frmOneTimeReg(ref oOwner);
                                    this.Progress_Show((System.Windows.Forms.Form)f, true);
                                    this.Progress_Close();
                                    if (f.RestartApplication)
                                    {
                                        RestartApplication();
                                    }
                                    // Returning here stops frmRegisterNag below from also being
                                    // shown.
                                    return;
                                }
                            }

                            frmRegisterNag f2 = new frmRegisterNag(ref oOwner);
                            this.Progress_Show((System.Windows.Forms.Form)f2, true);
                            this.Progress_Close();
                            // RestartApplication runs only if the dialog sets RestartApplication.
                            // The property is read after Progress_Close returns.
                            if (f2.RestartApplication)
                            {
                                RestartApplication();
                            }
                        }
                        else
                        {
                            // A registered, unexpired product also gets frmRegisterNag here,
                            // without the one-time registration checks.
                            frmRegisterNag f = new frmRegisterNag(ref oOwner);
                            this.Progress_Show(f, true);
                            this.Progress_Close();
                            if (f.RestartApplication)
                            {
                                RestartApplication();
                            }
                        }

                        break;
                    case cEnums.eOpenHelpMenuItem.AboutDialog:
                        frmAboutUs f3 = new frmAboutUs();
                        f3.ShowRegistrationForm = false;
                        Progress_Show(f3, true);
                        this.Progress_Close();
                        // If the About dialog asks for registration, this method calls itself with
                        // RegistrationDialog and so goes through the registration logic above.
                        if (f3.ShowRegistrationForm)
                            this.ofrmHelp_oOpenForm_CloseMe_Event(cEnums.eOpenHelpMenuItem.RegistrationDialog);
                        break;
                    case cEnums.eOpenHelpMenuItem.UpdateDialog:
                        // The update worker is started only when idle, so a second request while
                        // it is busy is ignored. StartScanAfterUpdate is cleared before the worker
                        // starts.
                        if (!bgWorker5.IsBusy)
                        {
                            oSettingsUI.StartScanAfterUpdate = false;
                            bgWorker5.RunWorkerAsync(true);
                        }
                        break;
                    case cEnums.eOpenHelpMenuItem.CompanyWebsite:
                        System.Diagnostics.Process.Start(cGlobal.GetCompanyWebsiteUrl());
                        break;
                    case cEnums.eOpenHelpMenuItem.SendFeedback:
                        // Opens the feedback form with no found item attached and the SubmitSample
                        // feedback type.
                        frmSubmitFeedback f4 = new frmSubmitFeedback((cFoundItems)null, cEnums.eFeedbackType.SubmitSample);
                        Progress_Show(f4, true);
                        this.Progress_Close();
                        break;
                    case cEnums.eOpenHelpMenuItem.ContactUs:
                        // The contact address is read from the url_contact app setting and passed
                        // to Process.Start.
                        System.Diagnostics.Process.Start(Convert.ToString(System.Configuration.ConfigurationManager.AppSettings["url_contact"]));
                        break;
                }
            }
            catch (Exception ex)
            {
                utils.WriteToFile(string.Format("FORM_NAME:{0} :EXCEPTION:{1}", this.Name, ex.Message));
            }
        }

        /// <summary>
        /// Only the ASO offer branch has an effect. It is reached when the power bundle condition
        /// fails, ASO does not exist and the ASO offer is enabled.
        /// </summary>
        public void ShowPowerBundleTab()
        {
            try
            {
                if (!cGlobal.oScanSettings.IsPowerBundleShown() && !utils.DoesASOExists() && cGlobal.IsPowerBundleEnabled)
                {
                    cEnums.PBInstalledState rcpState = cEnums.PBInstalledState.NotInstalled;
                    cEnums.PBInstalledState aduState = cEnums.PBInstalledState.NotInstalled;
                    int rcpDays = 0;
                    int aduDays = 0;
                    // Reads the state and day counts into the local variables declared above.
                    cGlobal.oScanSettings.GetRCPDetails(out rcpState, out rcpDays);
                    cGlobal.oScanSettings.GetADUDetails(out aduState, out aduDays);
                }
                else if (!utils.DoesASOExists() && cGlobal.IsASOOfferEnabled)
                {
                    utils.ShowASOOffer();
                }
            }
            catch (Exception ex)
            {
                utils.WriteToFile(string.Format("FORM_NAME:{0} :EXCEPTION:{1}", this.Name, ex.Message));
            }
        }

        /// <summary>
        /// Rebuilds the main view after registration changes. Only a registered, unexpired product
        /// gets past the disposal of the web window.
        /// </summary>
        public void RestartApplication()
        {
            try
            {
                cUiSettings.MenuHomeDef = false;
                // Disposal runs on the web control's UI thread through UIThread.
                webMainWindow.UIThread(webMainWindow.Dispose);
                if (cGlobal.cRegDetails.IsRegistered && !cGlobal.cRegDetails.IsExpired)
                {
                    ShowPowerBundleTab();
                    // The else belongs to the inner if. When no scheduled scan is pending, the
                    // last results are loaded if the engine found any items; otherwise ShowScreen
                    // is called.
                    if (!cGlobal.CheckScheduledScan())
                        if (oScannerUI.oScanEngine.TotalItemsFound > 0)
                            LoadLastScanResults();
                        else
                            ShowScreen(1, 1, bResetSubIndex: true);

                    if (cGlobal.oScanSettings.AutoSendLogs)
                    {
                        // Sends activation details only when AutoSendLogs is enabled. Any error
                        // text is returned through errResult.
                        ScanEngine.Core.cServiceManager oServiceManage = new ScanEngine.Core.cServiceManager();
                        string errResult = string.Empty;
                        oServiceManage.SendActiviationDetails(out errResult);
                    }
                }
            }
            catch (Exception ex)
            {
                utils.WriteToFile(string.Format("FORM NAME:{0} :Exception:{1}", this.Name, ex.Message));
            }
        }

        /// <summary>
        /// Runs after an update finishes or is cancelled. It clears the running flag, then reloads
        /// the status details.
        /// </summary>
        private void oScannerUI_AfterUpdateAll_Event(bool isCancelled)
        {
            cGlobal.IsUpdateRunning = false;
            oScanStatus.LoadAllDetails();
        }

        /// <summary>
        /// Resets all per-scan state before an update, so the counters and result list are empty
        /// before IsUpdateRunning is set.
        /// </summary>
        private void oScannerUI_BeforeUpdateAll_Event(bool bStartonLoad)
        {
            try
            {
                utils.WriteToFile(string.Format(@"FORM:{0} - AfterUpdateAll_Event() ", this.Name));
                m_bState = false;
                m_CurrentLogName = string.Empty;
                
                // All threat levels go back to 0. The file and memory handlers treat 0 as "no
                // level yet" when they keep the lowest level.
                oScannerUI.RegistryThreatLevel = oScannerUI.FileThreatLevel = oScannerUI.CookieThreatLevel = oScannerUI.WindowsSettingsThreatLevel = oScannerUI.MemoryThreatLevel = 0;
                oScannerUI.TotalRegistryFound = oScannerUI.TotalFilesFound = oScannerUI.TotalMemoryFound = oScannerUI.TotalCookiesFound = oScannerUI.TotalWindowsSettingsFound = oScannerUI.TotalItemCount = 0;  
                
                oScannerUI.oScanEngine.FileScanCount = 0;
                // The list is cleared only when it exists, and ResetAllResults then resets the
                // engine's own results.
                if (oScannerUI.oScanEngine.DFinalResultList != null)
                    oScannerUI.oScanEngine.DFinalResultList.Clear();
                oScannerUI.oScanEngine.ResetAllResults();

                // Switches the scanner view to its no-malicious state through its UI thread.
                oScannerUI.webScaner.UIThread(oScannerUI.ShowNoMalicious);
                cGlobal.IsScanStopped = false;
                cGlobal.IsUpdateRunning = true;
            }
            catch (Exception ex)
            {
                utils.WriteToFile(string.Format("FORM NAME:{0} :EXCEPTION:{1}", this.Name, ex.Message));
            }
        }

        /// <summary>
        /// Counts a cookie detection unless its action is Skipped. The threat level and the UI
        /// refresh are applied to every call.
        /// </summary>
        private void oScannerUI_CookieDetected_Event(int ProcessID, ref cFoundItems oFoundItem, string sProcessName)
        {
            try
            {
                // An anonymous object holds the form and the found item for the calls below.
                var spUpdtCount = new { 
                    owner = this, 
                    oFoundItem = oFoundItem 
                };

                if (spUpdtCount.oFoundItem.ActionPerformed != ScanEngine.Core.cEnums.eActionType.Skipped)
                {
                    oScannerUI.TotalCookiesFound++;
                    oScannerUI.TotalItemCount++;
                }

                // Overwritten with the latest item's level, even for a skipped item, unlike the
                // file and memory handlers, which keep the lowest nonzero level.
                oScannerUI.CookieThreatLevel = spUpdtCount.oFoundItem.ThreatLevel;
                // Both refreshes run on the scanner web control's UI thread, first the cookie list
                // and then the threat count.
                oScannerUI.webScaner.UIThread(spUpdtCount.owner.oScannerUI.ShowFoundCookies);
                oScannerUI.webScaner.UIThread(spUpdtCount.owner.oScannerUI.ScannerTab.UpdateThreatCount);
            }
            catch (Exception ex)
            {
                utils.WriteToFile(string.Format("FORM NAME:{0} :EXCEPTION:{1}", this.Name, ex.Message));
            }
        }

        /// <summary>
        /// Counts a file detection and updates the lowest threat level, the view and the RPC
        /// progress. A repeated name can be held back from all of these through oFoundItemsByName.
        /// </summary>
        private void oScannerUI_FileDetected_Event(int ProcessID, ref cFoundItems oFoundItem, ulong uSize_KB)
        {
            try
            {
                var spUpdtCount = new
                {
                    owner = this,
                    oFoundItem = oFoundItem
                };
                // When true, the threat level, the view refresh and the RPC progress update are
                // all skipped for this item.
                bool isIgnored = false;

                //the count is ignored if we've already had results with the same name that hasn't been cleaned
                if (spUpdtCount.oFoundItem.ActionPerformed != ScanEngine.Core.cEnums.eActionType.Skipped)
                {
                    oScannerUI.TotalFilesFound++;
                    oScannerUI.TotalItemCount++;

                    // The name check applies only to FilePaths and YARARuleSet detections. Other
                    // types always keep their increment.
                    if (spUpdtCount.oFoundItem.FoundType == ScanEngine.Core.cEnums.eDbType.FilePaths 
                        || spUpdtCount.oFoundItem.FoundType == ScanEngine.Core.cEnums.eDbType.YARARuleSet)
                    {
                        if (oScannerUI.oScanEngine.oFoundItemsByName.ContainsKey(spUpdtCount.oFoundItem.SpywareName))
                        {
                            // A FoundCount of 1 marks the name as skipped and takes back the
                            // increment just made. For example, the totals go 5 to 6 and back to
                            // 5, and isIgnored becomes true.
                            if (oScannerUI.oScanEngine.oFoundItemsByName[spUpdtCount.oFoundItem.SpywareName].FoundCount == 1)
                            {
                                isIgnored = true;
                                oScannerUI.oScanEngine.oFoundItemsByName[spUpdtCount.oFoundItem.SpywareName].IsbSkipped = true;
                                oScannerUI.TotalFilesFound--;
                                oScannerUI.TotalItemCount--;
                            }
                            else if (oScannerUI.oScanEngine.oFoundItemsByName[spUpdtCount.oFoundItem.SpywareName].FoundCount > 1 
                                && oScannerUI.oScanEngine.oFoundItemsByName[spUpdtCount.oFoundItem.SpywareName].IsbSkipped)
                            {
                                oScannerUI.oScanEngine.oFoundItemsByName[spUpdtCount.oFoundItem.SpywareName].IsbSkipped = false;
                                oScannerUI.TotalFilesFound++;
                                oScannerUI.TotalItemCount++;
                            }
                        }
                    }
                }
                
                if(!isIgnored)
                {
                    // Keeps the lowest nonzero ThreatLevel seen. For example, a current level of 3
                    // and an item level of 2 gives 2, and a current level of 0 and an item level
                    // of 5 gives 5.
                    if (oScannerUI.FileThreatLevel > spUpdtCount.oFoundItem.ThreatLevel || oScannerUI.FileThreatLevel == 0)
                        oScannerUI.FileThreatLevel = spUpdtCount.oFoundItem.ThreatLevel;

                    oScannerUI.webScaner.UIThread(spUpdtCount.owner.oScannerUI.ShowFoundFiles);
                    oScannerUI.webScaner.UIThread(spUpdtCount.owner.oScannerUI.ScannerTab.UpdateThreatCount);

                    //Update rpc server progress param with current ThreatName and ThreatCount
                    HomeClient.RpcSetProgress_(HomeClient.eStatuses.eStatusScanning, spUpdtCount.oFoundItem.DisplayValue,
                        oScannerUI.TotalItemCount, 1, HomeClient.EXIT_CODES.EXIT_CODE_OK,
                        1, 1, HomeClient.OptCompleteStatuses.eNoneNeeded);
                }
            }
            catch (Exception ex)
            {
                utils.WriteToFile(string.Format("FORM NAME:{0} :EXCEPTION:{1}", this.Name, ex.Message));
            }
        }

        /// <summary>
        /// Works like the file handler but for memory totals, checks names only for FilePaths
        /// detections, and sends no RPC progress.
        /// </summary>
        private void oScannerUI_MemoryDetected_Event(int ProcessID, ref cFoundItems oFoundItem, ulong uSize_KB)
        {
            try
            {
                var spUpdtCount = new
                {
                    owner = this,
                    oFoundItem = oFoundItem
                };
                bool isIgnored = false;

                // Skipped items neither count nor take part in the name check, but they still
                // update the threat level and the view below.
                if (spUpdtCount.oFoundItem.ActionPerformed != ScanEngine.Core.cEnums.eActionType.Skipped)
                {
                    oScannerUI.TotalMemoryFound++;
                    oScannerUI.TotalItemCount++;

                    if (spUpdtCount.oFoundItem.FoundType == ScanEngine.Core.cEnums.eDbType.FilePaths)
                    {
                        if (oScannerUI.oScanEngine.oFoundItemsByName.ContainsKey(spUpdtCount.oFoundItem.SpywareName))
                        {
                            // A FoundCount of 1 takes back the memory and total increments and
                            // marks the name as skipped. A later hit with FoundCount above 1
                            // restores them, adding two.
                            if (oScannerUI.oScanEngine.oFoundItemsByName[spUpdtCount.oFoundItem.SpywareName].FoundCount == 1)
                            {
                                isIgnored = true;
                                oScannerUI.oScanEngine.oFoundItemsByName[spUpdtCount.oFoundItem.SpywareName].IsbSkipped = true;
                                oScannerUI.TotalMemoryFound--;
                                oScannerUI.TotalItemCount--;
                            }
                            else if (oScannerUI.oScanEngine.oFoundItemsByName[spUpdtCount.oFoundItem.SpywareName].FoundCount > 1
                                && oScannerUI.oScanEngine.oFoundItemsByName[spUpdtCount.oFoundItem.SpywareName].IsbSkipped)
                            {
                                oScannerUI.oScanEngine.oFoundItemsByName[spUpdtCount.oFoundItem.SpywareName].IsbSkipped = false;
                                oScannerUI.TotalMemoryFound++;
                                oScannerUI.TotalItemCount++;
                            }
                        }
                    }
                }

                if (!isIgnored)
                {
                    // Keeps the lowest nonzero memory threat level, where 0 means none recorded
                    // yet.
                    if (oScannerUI.MemoryThreatLevel > spUpdtCount.oFoundItem.ThreatLevel || oScannerUI.MemoryThreatLevel == 0)
                        oScannerUI.MemoryThreatLevel = spUpdtCount.oFoundItem.ThreatLevel;

                    oScannerUI.webScaner.UIThread(spUpdtCount.owner.oScannerUI.ShowFoundMemory);
                    oScannerUI.webScaner.UIThread(spUpdtCount.owner.oScannerUI.ScannerTab.UpdateThreatCount);
                }
            }
            catch (Exception ex)
            {
                utils.WriteToFile(string.Format("FORM NAME:{0} :EXCEPTION:{1}", this.Name, ex.Message));
            }
        }

        /// <summary>
        /// Applies the same counting and name rules as the memory handler, but updates no threat
        /// level and refreshes no view.
        /// </summary>
        private void oScannerUI_MemoryDetectedRegister_Event(int ProcessID, ref cFoundItems oFoundItem, ulong uSize_KB)
        {
            try
            {
                bool isIgnored = false;

                // Skipped items return without changing any counter.
                if (oFoundItem.ActionPerformed != ScanEngine.Core.cEnums.eActionType.Skipped)
                {
                    oScannerUI.TotalMemoryFound++;
                    oScannerUI.TotalItemCount++;

                    if (oFoundItem.FoundType == ScanEngine.Core.cEnums.eDbType.FilePaths)
                    {
                        if (oScannerUI.oScanEngine.oFoundItemsByName.ContainsKey(oFoundItem.SpywareName))
                        {
                            // Net result for a first repeat: TotalMemoryFound and TotalItemCount
                            // are unchanged and the name is marked skipped.
                            if (oScannerUI.oScanEngine.oFoundItemsByName[oFoundItem.SpywareName].FoundCount == 1)
                            {
                                isIgnored = true;
                                oScannerUI.oScanEngine.oFoundItemsByName[oFoundItem.SpywareName].IsbSkipped = true;
                                oScannerUI.TotalMemoryFound--;
                                oScannerUI.TotalItemCount--;
                            }
                            else if (oScannerUI.oScanEngine.oFoundItemsByName[oFoundItem.SpywareName].FoundCount > 1
                                && oScannerUI.oScanEngine.oFoundItemsByName[oFoundItem.SpywareName].IsbSkipped)
                            {
                                oScannerUI.oScanEngine.oFoundItemsByName[oFoundItem.SpywareName].IsbSkipped = false;
                                oScannerUI.TotalMemoryFound++;
                                oScannerUI.TotalItemCount++;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                utils.WriteToFile(string.Format("FORM NAME:{0} :EXCEPTION:{1}", this.Name, ex.Message));
            }
        }
        #endregion UiEvents
    }
}
