/*
 * Handles command-line requests passed to the running main window by another launch, and chains
 * the background workers that scan, load results and start cleaning.
 * SingleInstance_OnMessageReceivedEvent re-posts itself to the UI thread, records the arguments in
 * COMMAND_LINE_PARAM, and sends the first argument to either the RPC command switch or the
 * launch-option chain. Scan, clean and update state is shared through cGlobal flags such as
 * IsProcInProgress, IsScanInProgress, hasRASFile and commandLineFromFile. The worker handlers read
 * COMMAND_LINE_PARAM and commandLineFromFile later, so the arguments they act on are those of the
 * last request processed.
 */
using Microsoft.Win32;
using Microsoft.Win32.TaskScheduler;
using ScanEngine;
using ScanEngine.Core;
using ScanEngine.Utils;
using System;
using System.ComponentModel;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using System.Data.SQLite;
using System.Runtime.Remoting;
using System.Security.Permissions;
using System.Management;
using ASP.Nags;
using System.ServiceProcess;
using HomeClientExports;

namespace ASP
{
    public partial class frmMain : Form
    {
        #region SingleInstance

        /// <summary>
        /// Runs each request on the UI thread and acts only on sParams[0]. Any exception is logged
        /// and not rethrown.
        /// </summary>
        public void SingleInstance_OnMessageReceivedEvent(string[] sParams)
        {
            // Set only when the call is re-posted, so the finally block leaves commandLineFromFile
            // for the posted UI-thread call, which does the work.
            bool posted = false;
            try
            {
                // Calls from another thread are queued with BeginInvoke and return at once. The
                // posted call reaches this point with InvokeRequired false and takes the else
                // branch.
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new Action<string[]>(SingleInstance_OnMessageReceivedEvent), new object[] { sParams });
                    posted = true;
                }
                else
                {
                    // Copies the array, so later changes to COMMAND_LINE_PARAM or sParams do not
                    // affect the caller's array.
                    if (sParams != null)
                        sParams = sParams.Select(p => p).ToArray();
                    COMMAND_LINE_PARAM = sParams.ToList();

                    // Flags RPC-style commands: the five fixed names plus any name in lsASOParams.
                    if (sParams[0] == "ehandlescanner" ||
                        sParams[0] == "eshowresult" ||
                        sParams[0] == "eshowscanner" ||
                        sParams[0] == "eshowsettings" ||
                        sParams[0] == "eshowshields" ||
                        sParams[0] == "ecloseifotherwindowsopen" ||
                        cGlobal.lsASOParams.Contains(sParams[0]))
                    {
                        cGlobal.Is_RPCFUNCTION_CALLED = true;
                    }

                    #region ASO RPCFunctions regions

                    // Names in lsASOParams must also be exact, case-sensitive members of
                    // RpcFuncIdentifier. Enum.Parse throws on any other name, and the outer catch
                    // only logs it.
                    if (cGlobal.lsASOParams.Contains(sParams[0]))
                    {
                        cEnums.RpcFuncIdentifier val = (cEnums.RpcFuncIdentifier)Enum.Parse(typeof(cEnums.RpcFuncIdentifier), sParams[0]);
                        switch (val)
                        {
                            case cEnums.RpcFuncIdentifier.estartscanrpcfunc:
                                // A true result ends the command without starting a scan.
                                if (INFORM_BUSY_TO_PB())
                                    break;

                                // With a RAS file present, timerTask3 is enabled and the scan
                                // buttons are triggered before the scanner is shown.
                                if (cGlobal.hasRASFile)
                                {
                                    timerTask3.Enabled = true;
                                    TriggerScanButtons();
                                }
                                oScannerUI.UseCustomScanSettings = true;
                                ShowScanner(false);
                                break;

                            case cEnums.RpcFuncIdentifier.estopscanrpcfunc:
                            case cEnums.RpcFuncIdentifier.eskipstepfunc:
                                // Stop and skip share this code, and neither acts while a message
                                // is displayed. A running scan and a running update are each
                                // stopped if both are active.
                                if (cGlobal.IsScanInProgress && !cGlobal.m_IsMessageDisplayed)
                                    oScannerUI.StopScan();
                                if (cGlobal.IsUpdateInProgress && !cGlobal.m_IsMessageDisplayed)
                                    oSettingsUI.cBtnUpdateStop_Click(this, null);
                                break;
                            case cEnums.RpcFuncIdentifier.estartcleanrpcfunc:
                                // BackgroundWorker.RunWorkerAsync throws InvalidOperationException
                                // if bgWorker1 is already busy. The catch below then logs it, and
                                // the clean already running continues.
                                bgWorker1.RunWorkerAsync();
                                break;
                            case cEnums.RpcFuncIdentifier.estopcleanrpcfunc:
                                // Only sets the abort flag. The scan engine is left to notice it
                                // and stop quarantining.
                                if (!oScannerUI.oScanEngine.AbortQuarantine)
                                    oScannerUI.oScanEngine.AbortQuarantine = true;
                                break;
                            case cEnums.RpcFuncIdentifier.eviewscanresultsfunc:
                                // Clears the auto-clean and RAS flags before the busy check, so
                                // they are reset even when results are not loaded.
                                cGlobal.IsAutoStartCleaning = false;
                                cGlobal.hasRASFile = false;
                                if (INFORM_BUSY_TO_PB())
                                    break;
                                LoadLastScanResults();
                                break;
                            case cEnums.RpcFuncIdentifier.eexitscanserverappfunc:
                                // Environment.Exit(0) ends the process right away, so the break
                                // that follows is not reached.
                                Application.Exit();
                                Environment.Exit(0);
                                break;
                            case cEnums.RpcFuncIdentifier.eisapprunninginhiddenmodefunc:
                                break;
                        }
                        // Every ASO command returns here, so the launch-option chain below only
                        // sees arguments that are not in lsASOParams.
                        return;
                    }

                    #endregion

                    #region Launch options handling

                    if (sParams.Length > 0)
                    {
                        // These six switches are matched without regard to case. Each one returns
                        // inside this block and never reaches the chain below.
                        if (sParams[0].ToLower() == "/q" || sParams[0].ToLower() == "/x" || sParams[0].ToLower() == "/c" || sParams[0].ToLower() == "/f" || sParams[0].ToLower() == "/p" || sParams[0].ToLower() == "/regstart")
                        {
                            // A second request is ignored while a process is running.
                            if (cGlobal.IsProcInProgress)
                            {
                                return;
                            }

                            // A new scan starts only when no scan or update is running and
                            // RpcReturnSpchandle returns 0. A nonzero handle returns without
                            // showing the window.
                            if (!cGlobal.IsScanInProgress && !cGlobal.IsUpdateInProgress && HomeClient.RpcReturnSpchandle() == 0)
                            {

                                var dr = DialogResult.No;
                                // When ShowWelcomeScreenIfNeeded returns true, the user is asked
                                // to confirm. Otherwise the scan proceeds as if Yes was chosen. A
                                // No answer returns without showing anything.
                                if (cGlobal.ShowWelcomeScreenIfNeeded())
                                    dr = cMessageBox.Show(this, cResourceManager.LoadString("37408"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.YesNo, cMessageBox.CMIcon.Question);
                                else
                                    dr = DialogResult.Yes;

                                if (dr == DialogResult.Yes)
                                {
                                    // Other open windows are closed before the main window comes
                                    // forward, so the scanner opens on top.
                                    CloseIfOtherWindowsOpen(null);
                                    ShowWindow();

                                    // /q runs a non-custom deep scan and also deletes the
                                    // first-install task, so that task does not start the scan
                                    // again.
                                    if (sParams[0].ToLower() == "/q")
                                    {
                                        oScannerUI.UseCustomScanSettings = false;
                                        cGlobal.UserDefinedScanTypeValues.ScanType = cEnums.eScanType.DeepScan;

                                        deleteFirstInstallTaskAfterRunning();

                                    }
                                    else if (sParams[0].ToLower() == "/x")
                                    {
                                        oScannerUI.UseCustomScanSettings = true;
                                        cGlobal.UserDefinedScanTypeValues.ScanType = cEnums.eScanType.CustomScan;
                                    }
                                    else if (sParams[0].ToLower() == "/c")
                                    {
                                        oScannerUI.UseCustomScanSettings = false;
                                        cGlobal.UserDefinedScanTypeValues.ScanType = cEnums.eScanType.QuickScan;
                                    }
                                    else if (sParams[0].ToLower() == "/f")
                                    {
                                        // ToArray copies the file-supplied paths before the
                                        // finally block clears commandLineFromFile, so the
                                        // context-menu scan keeps them.
                                        cGlobal.ASP_CONTEXTMENU_PATH = cGlobal.commandLineFromFile.ToArray(); ;

                                        // A context-menu scan covers only the file system.
                                        // Registry, cookies, memory and Windows settings are
                                        // switched off.
                                        oScannerUI.UseCustomScanSettings = true;
                                        cGlobal.UserDefinedScanTypeValues.ScanType = cEnums.eScanType.ContextMenuScan;
                                        cGlobal.UserDefinedScanTypeValues.ScanFileSystem = true;
                                        cGlobal.UserDefinedScanTypeValues.ScanRegistry = false;
                                        cGlobal.UserDefinedScanTypeValues.ScanCookies = false;
                                        cGlobal.UserDefinedScanTypeValues.ScanMemory = false;
                                        cGlobal.UserDefinedScanTypeValues.ScanWindowsSettings = false;
                                    }
                                    else
                                    {
                                        // /p and /regstart both fall here and run a non-custom
                                        // quick scan.
                                        oScannerUI.UseCustomScanSettings = false;
                                        cGlobal.UserDefinedScanTypeValues.ScanType = cEnums.eScanType.QuickScan;
                                    }
                                    ShowScanner(false);
                                    return;

                                }
                                else
                                    return;
                            }
                            else if (HomeClient.RpcReturnSpchandle() != 0)
                                return;
                            // Reached when a scan or update is already running and the handle is
                            // 0. The window is only brought forward.
                            ShowWindow();
                            return;
                        }
                    }

                    // Unlike the other switches, "/d" is compared without ToLower, so only the
                    // lowercase form starts the deep scan.
                    if (sParams[0] == "/d")
                    {
                        oScannerUI.UseCustomScanSettings = false;
                        cGlobal.UserDefinedScanTypeValues.ScanType = cEnums.eScanType.DeepScan;
                        ShowScanner(false);
                    }
                    else if (sParams[0].ToLower() == "/s")
                    {
                        // Follows the same path as estartscanrpcfunc. COMMAND_LINE_PARAM now holds
                        // "/s", which bWorker_2_DoWork checks to continue into cleaning.
                        if (!INFORM_BUSY_TO_PB())
                        {
                            if (cGlobal.hasRASFile)
                            {
                                timerTask3.Enabled = true;
                                TriggerScanButtons();
                            }
                            oScannerUI.UseCustomScanSettings = true;

                            ShowScanner(false);
                        }
                    }
                    else if (sParams.Length > 0 && sParams[0].ToLower() == "/podfpscan")
                    {
                        if (!INFORM_BUSY_TO_PB())
                        {
                            // Saves the schedule from Task Scheduler, then opens the settings
                            // screen on its schedule tab.
                            oSettingsUI.SaveScheduleFromTaskScheduler();
                            ShowScreen(5, 5, true);

                            oSettingsUI.cTabSchedule_Click(this, null);
                            ShowWindow();
                        }
                    }
                    else if (sParams.Length > 0 && sParams[0].ToLower() == "/pc")
                    {
                        // /pc and /pi both clear the auto-clean and RAS flags first. If the result
                        // screen is already frontmost, they only bring the window forward.
                        cGlobal.IsAutoStartCleaning = false;
                        cGlobal.hasRASFile = false;
                        utils.WriteToFile("arg[0] -- >  " + sParams[0]);
                        if (IsControlAtFront(this.oResultScreenUI))
                        {
                            ShowWindow();
                        }
                        else
                        {
                            // Results are reloaded only when not busy and when
                            // ParseDateToTimeInHours reports under 24 hours. At 24 or more,
                            // nothing is shown.
                            if (!INFORM_BUSY_TO_PB() && ParseDateToTimeInHours() < 24)
                            {
                                LoadLastScanResults();
                            }
                        }
                    }
                    else if (sParams.Length > 0 && sParams[0].ToLower() == "/pi")
                    {
                        cGlobal.IsAutoStartCleaning = false;
                        cGlobal.hasRASFile = false;
                        utils.WriteToFile("arg[0] -- >  " + sParams[0]);
                        if (IsControlAtFront(this.oResultScreenUI))
                        {
                            ShowWindow();
                        }
                        else
                        {
                            if (!INFORM_BUSY_TO_PB())
                            {
                                // /pi has no 24-hour check and passes true as the second argument.
                                LoadLastScanResults(false, true);
                            }
                        }
                    }
                    else if (sParams.Length > 0 && sParams[0].ToLower() == "/scanclean")
                    {
                    }
                    else if (sParams.Length > 0 && sParams[0].ToLower() == "/ap")
                    {
                        ShowWindow();
                    }
                    else if (sParams.Length > 0 && sParams[0].ToLower() == "/qc")
                    {
                        // Same stop logic as the estopscanrpcfunc and eskipstepfunc commands.
                        if (cGlobal.IsScanInProgress && !cGlobal.m_IsMessageDisplayed)
                            oScannerUI.StopScan();
                        if (cGlobal.IsUpdateInProgress && !cGlobal.m_IsMessageDisplayed)
                            oSettingsUI.cBtnUpdateStop_Click(this, null);
                    }
                    else if (sParams.Length > 0 && sParams[0].ToLower() == "/podfpssch")
                    {
                        // Saves the schedule without showing any window.
                        oSettingsUI.SaveScheduleFromTaskScheduler();

                    }
                    else if (sParams.Length > 0 && sParams[0].ToLower() == "/upsw")
                    {
                        // Restarts only when IsAppRunningInSecondSession(true) returns true.
                        // Otherwise the request does nothing.
                        if (localCls.IsAppRunningInSecondSession(true))
                            RestartApplication();
                    }
                    else if (sParams.Length > 0 && sParams[0].ToLower() == "/exitwoquitting")
                    {
                        // Both branches show the window, so the welcome-screen check's result does
                        // not change what happens here.
                        if (!cGlobal.ShowWelcomeScreenIfNeeded())
                        {
                            ShowWindow();
                        }
                        else
                        {
                            ShowWindow();
                        }
                    }
                    else if (sParams.Length > 0 && sParams[0].ToLower() == "/podfpsfm")
                    {
                        utils.WriteToFile(sParams[0]);
                        utils.WriteToFile(sParams[0] + " -- > will get executed");
                        // Both shield commands act only for a registered, unexpired copy.
                        // Otherwise they only write their log lines.
                        if (cGlobal.cRegDetails.IsRegistered && !cGlobal.cRegDetails.IsExpired)
                            oShieldsUI.StopRegistryMonitor(false);
                    }
                    else if (sParams.Length > 0 && sParams[0].ToLower() == "/podfpsiem")
                    {
                        utils.WriteToFile(sParams[0]);
                        utils.WriteToFile(sParams[0] + " -- > will get executed");
                        if (cGlobal.cRegDetails.IsRegistered && !cGlobal.cRegDetails.IsExpired)                                
                            oShieldsUI.InitIEHomeMonitor();                            
                    }
                    else if (sParams.Length > 0 && sParams[0].ToLower() == cGlobal.APP_CMD_PARAMS_SETTINGS)
                    {
                        // The settings argument is compared in lowercase against
                        // APP_CMD_PARAMS_SETTINGS, then opens the general settings tab.
                        ShowWindow();
                        ShowScreen(5, 5, true);
                        oSettingsUI.cTabGenSettings_Click(null, null);
                    }
                    else if(cGlobal.hasRASFile == false && HomeClient.RpcReturnSpchandle() == 0)
                    {
                        // Any other argument clears IsProcInProgress and shows the window, but
                        // only when there is no RAS file and the handle is 0.
                        cGlobal.IsProcInProgress = false;
                        ShowWindow();
                    }

                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Logs only the message. The finally block still runs and clears
                // commandLineFromFile for the UI-thread call.
                utils.WriteToFile(string.Format("{0}.{1} :: {2}", this, "SingleInstance_OnMessageReceivedEvent(string[] sParams)", ex.Message));
            }
            finally
            {
                // The file-supplied command line is cleared by the call that does the work, even
                // after an exception, so its values do not carry over to the next request.
                if (!posted)
                    cGlobal.commandLineFromFile.Clear();
            }
        }

        /// <summary>
        /// Determines whether [is control at front] [the specified control].
        /// </summary>
        /// <param name="control">The control.</param>
        /// <returns>
        ///   <c>true</c> if [is control at front] [the specified control]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsControlAtFront(Control control)
        {
            // Walks up the parent chain. At each level, control must be at child index 0 of its
            // parent, the front of the z-order. Example: a panel at index 0 of a top-level form
            // returns true, and at index 1 returns false. A control with no parent returns false.
            try
            {
                // Reaching a parent with no parent of its own, after every level had index 0, is
                // the only way to return true.
                while (control.Parent != null)
                {
                    if (control.Parent.Controls.GetChildIndex(control) == 0)
                    {
                        control = control.Parent;
                        if (control.Parent != null)
                            continue;
                        else
                            return true;
                    }
                    else
                        return false;
                }
            }
            catch (Exception ex)
            {
                utils.WriteToFile(string.Format("{0}.{1} :: {2}", this, "IsControlAtFront(Control control)", ex.Message));
            }
            return false;
        }


        #endregion

        /// <summary>
        /// Completion handler that marks the process as finished and then starts bgWorker6.
        /// </summary>
        private void bWorker_3_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            utils.WriteToFile("Clean completed");
            // Cleared before bgWorker6 starts, so a new launch request is no longer ignored while
            // results are handled.
            cGlobal.IsProcInProgress = false;
            // The scan worker finishing starts the worker that loads and saves the results.
            bgWorker6.RunWorkerAsync();
        }

        /// <summary>
        /// Runs the scan on the worker thread.
        /// </summary>
        private void bWorker_1_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                utils.WriteToFile("Extraction and upgrade complete");
                // The DoWorkEventArgs are passed by reference to StartScan, so it can change what
                // this worker hands to its completion handler.
                oScannerUI.StartScan(ref  e);
            }
            catch (Exception ex)
            {
                utils.WriteToFile(string.Format("{0}.{1} :: {2}", this.Name, "bWorker_1_DoWork(object sender, DoWorkEventArgs e)", ex.Message));
            }
        }

        /// <summary>
        /// Marks the process done, loads the scan results and refreshes the screen. Then it either
        /// continues into cleaning or runs the autoclean initialization.
        /// </summary>
        private void bWorker_2_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Cleared first, so later launch requests are accepted even if loading the results
                // throws.
                cGlobal.IsProcInProgress = false;
                utils.WriteToFile("Scan Completed");
                oScannerUI.oScanEngine.LoadResults();

                ReDrawScreen();
                DiableEnableControls(false, 2);
                if (cGlobal.cRegDetails.IsRegistered && !cGlobal.cRegDetails.IsExpired)
                {
                    // Cleaning continues automatically only when the copy is registered and
                    // unexpired, the scan was not stopped, and COMMAND_LINE_PARAM holds an exact
                    // "/s". That is the same bgWorker1 the clean RPC command starts.
                    if (!oScannerUI.BStop && COMMAND_LINE_PARAM.Count > 0 && COMMAND_LINE_PARAM.Contains("/s"))
                        bgWorker1.RunWorkerAsync();
                }
                else if (cGlobal.commandLineFromFile.Contains("/ras") || cGlobal.commandLineFromFile.Contains("/autoclean"))
                {
                    // For an unregistered or expired copy, a "/ras" or "/autoclean" entry in
                    // commandLineFromFile runs Initialization(false) instead.
                    utils.WriteToFile("Autoclean - Initialization called from CheckForUpdates()");
                    Initialization(false);
                }
            }
            catch (Exception ex)
            {
                utils.WriteToFile(string.Format("{0}.{1} :: {2}", this.Name, "bWorker_2_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)", ex.Message));
            }
        }

        /// <summary>
        /// Called from a worker thread.
        /// </summary>
        private void ReDrawScreen()
        {
            SetAllCounts();
            // SetAllCounts runs on the calling thread, but ExecuteJobs is marshalled to the UI
            // thread through ControlExtensions.UIThread.
            ControlExtensions.UIThread(this, new System.Action(ExecuteJobs));
        }

        /// <summary>
        /// Registered, unexpired copies always load the last results. Other copies load them only
        /// within 24 hours, as measured by ParseDateToTimeInHours, and otherwise see a nag dialog.
        /// </summary>
        public void LoadLastScanResults_24HourCHK()
        {

            if (!cGlobal.cRegDetails.IsRegistered || cGlobal.cRegDetails.IsExpired)
            {
                // Example: 23 hours loads the results, while 24 or more shows the nag.
                if (ParseDateToTimeInHours() < 24)
                {
                    LoadLastScanResults(false, false);
                }
                else
                {
                    AfterFree24HoursCleanNag oAfterFree24HoursCleanNag = new AfterFree24HoursCleanNag();
                    //free cleaning after 24 hours would not going to start, just diplay that Set to False otherwise clicking on the StartFreeClean button 
                    //inside AfterFree24HoursCleanNag dialog starts the cleaning

                    oAfterFree24HoursCleanNag.StartFreeClean = false;
                    // Progress_Show with true is followed directly by Progress_Close on the same
                    // nag instance.
                    Progress_Show(oAfterFree24HoursCleanNag, true);
                    Progress_Close(oAfterFree24HoursCleanNag);
                }


            }
            else
            {
                LoadLastScanResults(false, false);
            }
        }

        /// <summary>
        /// Loads the last results with no 24-hour check and both flags false, the same call the /pc
        /// option and the view-results command use.
        /// </summary>
        public void LoadLastScanResults()
        {
            LoadLastScanResults(false, false);
        }

    }
}
