/*
 * Runs the update wizard of the settings control. UpdateSignatures resets the stop flag, locks the
 * settings tabs, asks oUpdator whether updates exist and either starts a download or finishes at
 * once. Download_Install_DPFOffer, Download_Install_PROffer and Download_Install_AUOffer each
 * queue a single cUpdateDetails entry in oUpdator.LsUpdates and start an offer install. While work
 * runs, the progress handlers update the step bar, overall bar, labels and status image through
 * UIThread and report to HomeClient, and SetWizardState highlights the current step.
 * SignaturesUpdateComplete and bw_RunWorkerCompleted close the run, sharing the oUpdator Stop and
 * Pause flags with cBtnUpdateStop_Click and cGlobal.IsUpdateRunning with UpdatesScanSch.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Data.SQLite;
using System.IO;
using System.ComponentModel;
using System.Configuration;
using ScanEngine;
using ScanEngine.Core;
using SystemProtector;
using ScanEngine.Updator;
using ScanEngine.Utils;
using HomeClientExports;
using ASP.Properties;

namespace ASP.UserControls
{
    /// <summary>
    /// Settings
    /// </summary>
    public partial class ucSettings : UserControl
    {
        /// <summary>
        ///  Signature Update Complete Event
        /// </summary>
        /// <param name="sender">Object Sender</param>
        /// <param name="e">RunWorkerCompletedEventArgs</param>
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Every step below sits in one try block: an exception is only written to the log
            // through oUtils.WriteToFile and is not rethrown, so any step after the failing one is
            // skipped.
            try
            {
                // The progress circle and idle timer are reset only when this flag is off, when no
                // signature database is loaded (version 0), or when the main window is minimized
                // to the tray, and even then only while the cBtnDownloadUpdateNow control is still enabled.
                if (!bControlsLocked || cGlobal.DATABASE_VERSION == 0 || oFrmMain.minimizedToTray)
                {
                    if (cBtnDownloadUpdateNow.Enabled)
                    {
                        // All three resets go through UIThread on webMainWindow, so the progress
                        // circle is cleared and the idle timer is stopped together.
                        oFrmMain.webMainWindow.UIThread(delegate()
                        {
                            oFrmMain.pbCircle.Value = 0;
                            oFrmMain.pbCircle.Visible = false;
                            oFrmMain.AppIdleTimer.Enabled = false;
                        }
                        );

                        // With no signature database and the bSilentMode flag set, the process
                        // exits with code 1. Nothing after this point runs, including the status
                        // report to the host client.
                        if (cGlobal.DATABASE_VERSION == 0 && cGlobal.bSilentMode)
                        {
                            System.Windows.Forms.Application.Exit();
                            System.Environment.Exit(1);
                            return;
                        }
                    }
                }

                // cBtnDownloadUpdateNow is disabled here, after the check above. A second completion event
                // would then skip the reset block above.
                cBtnDownloadUpdateNow.UIThread(delegate
                {
                    cBtnDownloadUpdateNow.Enabled = false;
                    cBtnDownloadUpdateNow.Visible = false;
                }
                );

                // The update box on the main form is refreshed on every path that gets this far,
                // whatever the database version or scan choice.
                oFrmMain.webMainWindow.UIThread(delegate()
                {
                    oFrmMain.SetUpdateBox();
                }
                );

                // A follow-up scan needs both StartScanAfterUpdate and a loaded database. For
                // example, a run that ends with DATABASE_VERSION still 0 takes the else branch
                // even if a scan was requested.
                if (StartScanAfterUpdate && cGlobal.DATABASE_VERSION > 0)
                {
                    // Both branches send the same eStatusScanning state with EXIT_CODE_OK. The
                    // only difference is the ShowScanner call, which comes after the host has been
                    // told.
                    HomeClient.RpcSetStateInfo_(HomeClient.eStatuses.eStatusScanning, HomeClient.EXIT_CODES.EXIT_CODE_OK);
                    oFrmMain.ShowScanner(false);
                }
                else
                {
                    HomeClient.RpcSetStateInfo_(HomeClient.eStatuses.eStatusScanning, HomeClient.EXIT_CODES.EXIT_CODE_OK);
                }
            }
            catch (Exception ex)
            {
                // The log entry holds the event name, this control's ToString text and the
                // exception message only, without the stack trace.
                oUtils.WriteToFile(string.Format("Event Name :bw_RunWorkerCompleted \nObject:{0} \n Error Message : {1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Event Occurs for Update Download progress
        /// </summary>
        /// <param name="d">ProgressArgs</param>
        /// <param name="e">Status</param>
        private void PercentageSch(cProgressArgs d, bool e)
        {
            // The percentage goes straight into ProgressBar.Value, whose setter throws
            // ArgumentOutOfRangeException for values outside the bar's Minimum to Maximum range.
            // This handler has no try block, so such an exception goes back to whoever raised the
            // progress event.
            prgUpdateProgress.UIThread(delegate()
            {
                prgUpdateProgress.Value = d.ProgressPercentage;
            }
            );
            lblUpdateProgressText.UIThread(delegate()
            {
                // The label mirrors the bar as text, so a ProgressPercentage of 45 shows as "45%".
                lblUpdateProgressText.Text = d.ProgressPercentage.ToString() + "%";
            }
            );

            // DoEvents is skipped when bSilentMode is set. Every progress handler in this file uses
            // the same guard, so change them together.
            if (!cGlobal.bSilentMode)
            {
                Application.DoEvents();
            }
        }

        /// <summary>
        ///  Progress Sch - Check for Updates Time
        /// </summary>
        /// <param name="d">ProgressArgs</param>
        private void CheckProgsSch(cProgressArgs d)
        {
            // Same bar and percent label update as PercentageSch, plus the progress message
            // written into lblUpdateStatus.
            prgUpdateProgress.UIThread(delegate()
            {
                prgUpdateProgress.Value = d.ProgressPercentage;
            }
            );
            lblUpdateStatus.UIThread(delegate()
            {
                lblUpdateStatus.Text = d.CustomMessage;
            }
            );
            lblUpdateProgressText.UIThread(delegate()
            {
                lblUpdateProgressText.Text = d.ProgressPercentage.ToString() + "%";
            }
            );

            if (!cGlobal.bSilentMode)
            {
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Event Occurs for Update Download progress
        /// </summary>
        /// <param name="d">ProgressArgs</param>
        private void UpdatesDownLoadSch(cProgressArgs d)
        {
            // The overall bar prgUpdateTotalProgress follows download progress while the step bar prgUpdateProgress
            // is held at 0.
            try
            {
                // The download message is shown in lblUpdateEstimate. The same text is also sent
                // to the host below, after the percent label text.
                lblUpdateEstimate.UIThread(delegate()
                {
                    lblUpdateEstimate.Text = d.CustomMessage;
                }
                );

                // cGlobal.zIQFxvWT2T chooses between objRes.Nugget and Resources.NuggetGreen.
                // SetNuggetDirection runs right after and sets the background again to Nugget or
                // NuggetReversed, so the image left on screen is the one SetNuggetDirection picks.
                if (cGlobal.zIQFxvWT2T)
                {
                    lblUpdateSpace.UIThread(delegate()
                    {
                        lblUpdateSpace.SetBackgroundImage(objRes.Nugget);
                    }
                    );
                }
                else
                {
                    lblUpdateSpace.UIThread(delegate()
                    {
                        lblUpdateSpace.SetBackgroundImage(Resources.NuggetGreen);
                    }
                    );
                }

                SetNuggetDirection();

                // During download the step bar is held at 0 and only the overall bar moves. A
                // ProgressPercentage of 60 leaves prgUpdateProgress at 0 and
                // prgUpdateTotalProgress at 60.
                prgUpdateProgress.UIThread(delegate()
                {
                    prgUpdateProgress.Value = 0;
                }
                );

                prgUpdateTotalProgress.UIThread(delegate()
                {
                    prgUpdateTotalProgress.Value = d.ProgressPercentage;
                }
                );

                // sDatabaseStatus is loaded from the resource string only when empty, so it is
                // fetched once per run. UpdatesScanSch sets it back to empty, which makes the next
                // download event load it again.
                if (string.IsNullOrEmpty(sDatabaseStatus))
                {
                    sDatabaseStatus = cResourceManager.LoadString("strDatabaseStatus");
                }

                // The host text starts with whatever lblUpdateProgressText shows at that moment.
                // If PercentageSch last wrote "45%", the text becomes "45% " followed by the
                // download message.
                string strtemp = String.Format("{0} {1}", lblUpdateProgressText.Text, d.CustomMessage);
                // The download stage is reported as eStatusScanning with the fixed numeric
                // arguments 0, 1, 1, 1 and no completion step needed.
                HomeClient.RpcSetProgress_(HomeClient.eStatuses.eStatusScanning, strtemp, 0, 1, HomeClient.EXIT_CODES.EXIT_CODE_OK, 1, 1, HomeClient.OptCompleteStatuses.eNoneNeeded);

                if (!cGlobal.bSilentMode)
                {
                    Application.DoEvents();
                }
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("Method Name :UpdatesDownLoadSch \nObject:{0} \n Error Message : {1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Event Occurs for Update Install progress
        /// </summary>
        /// <param name="strMessage">Status message</param>
        /// <param name="bStatus">Status</param>
        private void ProcessProgress(string strMessage, bool bStatus)
        {
            // Marks the install stage. The stop button is disabled first, so the user cannot stop
            // from here, and the wizard moves to its third step.
            try
            {
                cBtnUpdateStop.UIThread(delegate()
                {
                    cBtnUpdateStop.Enabled = false;
                }
                );

                SetWizardState(eWizardState.InstallUpdates);

                prgUpdateTotalProgress.UIThread(delegate()
                {
                    // Marquee style is used because install events carry only a message and no
                    // percentage for the overall bar.
                    prgUpdateTotalProgress.Style = ProgressBarStyle.Marquee;
                }
                );

                lblUpdateEstimate.UIThread(delegate()
                {
                    lblUpdateEstimate.Text = strMessage;
                }
                );

                // Same image choice as in UpdatesDownLoadSch: SetNuggetDirection, called next,
                // sets the final background image.
                if (cGlobal.zIQFxvWT2T)
                {
                    lblUpdateSpace.UIThread(delegate()
                    {
                        lblUpdateSpace.SetBackgroundImage(objRes.Nugget);
                    }
                    );
                }
                else
                {
                    lblUpdateSpace.UIThread(delegate()
                    {
                        lblUpdateSpace.SetBackgroundImage(Resources.NuggetGreen);
                    }
                    );
                }

                SetNuggetDirection();

                // The step bar, status text and percent text are cleared, because install events
                // give no figures to show in them.
                prgUpdateProgress.UIThread(delegate()
                {
                    prgUpdateProgress.Value = 0;
                }
                );
                lblUpdateStatus.UIThread(delegate()
                {
                    lblUpdateStatus.Text = String.Empty;
                }
                );
                lblUpdateProgressText.UIThread(delegate()
                {
                    lblUpdateProgressText.Text = String.Empty;
                }
                );
                lblUpdateSpace.UIThread(delegate()
                {
                    lblUpdateSpace.Visible = true;
                }
                );

                // Only the exact applying-updates resource text makes the estimate label visible
                // and brings it forward. The == operator compares strings ordinally and
                // case-sensitively, so any other message skips this block.
                if (strMessage == objRes.strApplyingUpdatesW.ToString())
                {
                    lblUpdateEstimate.UIThread(delegate()
                    {
                        lblUpdateEstimate.Visible = true;
                    }
                    );
                    lblUpdateEstimate.UIThread(delegate()
                    {
                        lblUpdateEstimate.BringToFront();
                    }
                    );
                    // Refresh invalidates the label and repaints it at once, and Update then
                    // paints any region still invalid, so the message appears before the work
                    // continues.
                    lblUpdateEstimate.UIThread(delegate()
                    {
                        lblUpdateEstimate.Refresh();
                    }
                    );
                    lblUpdateEstimate.UIThread(delegate()
                    {
                        lblUpdateEstimate.Update();
                    }
                    );
                }

                // Here the message queue is pumped before the host report, which is the reverse of
                // the order in UpdatesDownLoadSch.
                if (!cGlobal.bSilentMode)
                {
                    Application.DoEvents();
                }
                // Install progress is reported as eStatusScanning, with the install message as its
                // text.
                HomeClient.RpcSetProgress_(HomeClient.eStatuses.eStatusScanning, strMessage, 0, 1, HomeClient.EXIT_CODES.EXIT_CODE_OK, 1, 1, HomeClient.OptCompleteStatuses.eNoneNeeded);
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("Method Name :ProcessProgress \nObject:{0} \n Error Message : {1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Method to set the status nugget image for the text direction of the current language
        /// </summary>
        private void SetNuggetDirection()
        {
            // Only the exact texts "ar-sa" and "he-IL" select the reversed image, because == is
            // case-sensitive. For example, "he-IL" gives NuggetReversed, while "en-US" or "ar-SA"
            // give objRes.Nugget.
            if (cGlobal.oScanSettings.CurrentLangSettings.NameAbbv.ToString() == "ar-sa" ||
                cGlobal.oScanSettings.CurrentLangSettings.NameAbbv.ToString() == "he-IL")
            {
                lblUpdateSpace.UIThread(delegate()
                {
                    lblUpdateSpace.SetBackgroundImage(objRes.NuggetReversed);
                }
                );
            }
            else
            {
                lblUpdateSpace.UIThread(delegate()
                {
                    lblUpdateSpace.SetBackgroundImage(objRes.Nugget);
                }
                );
            }
        }

        /// <summary>
        /// Event Occurs when update installation starts
        /// </summary>
        /// <param name="strMessage">Status message</param>
        /// <param name="bStatus">Status</param>
        private void UpdatesScanSch(string strMessage, bool bStatus)
        {
            try
            {
                // The stop button is shown only while the updater is neither paused nor stopped.
                // After the user confirms Stop in cBtnUpdateStop_Click, Stop is true and the
                // button stays hidden or disabled here.
                if (!oUpdator.Pause && !oUpdator.Stop)
                {
                    cBtnUpdateStop.UIThread(delegate()
                    {
                        cBtnUpdateStop.Enabled = true;
                        cBtnUpdateStop.Visible = true;
                    }
                    );
                }

                prgUpdateTotalProgress.UIThread(delegate()
                {
                    // The overall bar switches to marquee at scan start. UpdatesDownLoadSch writes
                    // a percentage into the same bar later, and ProcessProgress sets marquee again
                    // for install.
                    prgUpdateTotalProgress.Style = ProgressBarStyle.Marquee;
                }
                );

                prgUpdateProgress.UIThread(delegate()
                {
                    prgUpdateProgress.Value = 0;
                }
                );

                // Clearing sDatabaseStatus makes UpdatesDownLoadSch load the resource string again
                // on its next event.
                sDatabaseStatus = String.Empty;

                lblUpdateEstimate.UIThread(delegate()
                {
                    lblUpdateEstimate.Text = strMessage;
                }
                );

                if (cGlobal.zIQFxvWT2T)
                {
                    lblUpdateSpace.UIThread(delegate()
                    {
                        lblUpdateSpace.SetBackgroundImage(objRes.Nugget);
                    }
                    );
                }
                else
                {
                    lblUpdateSpace.UIThread(delegate()
                    {
                        lblUpdateSpace.SetBackgroundImage(Resources.NuggetGreen);
                    }
                    );
                }

                SetNuggetDirection();

                lblUpdateProgressText.UIThread(delegate()
                {
                    lblUpdateProgressText.Text = String.Empty;
                }
                );
                lblUpdateSpace.UIThread(delegate()
                {
                    lblUpdateSpace.Visible = true;
                }
                );

                // cGlobal.IsUpdateRunning is set true here and cleared only in
                // SignaturesUpdateComplete. Code that reads it sees a running update from the
                // first scan event until completion.
                cGlobal.IsUpdateRunning = true;
                if (!cGlobal.bSilentMode)
                {
                    Application.DoEvents();
                }
                // This is the only handler in this file that reports eStatusScanStarted. The later
                // stages report eStatusScanning.
                HomeClient.RpcSetProgress_(HomeClient.eStatuses.eStatusScanStarted, strMessage, 0, 1, HomeClient.EXIT_CODES.EXIT_CODE_OK, 1, 1, HomeClient.OptCompleteStatuses.eNoneNeeded);
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("Method Name :UpdatesScanSch \nObject:{0} \n Error Message : {1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Update Signatures Complete
        /// </summary>
        /// <param name="strMessage">Status message</param>
        /// <param name="bStatus">Status</param>
        /// <param name="bSilent">Skip message and status report</param>
        private void SignaturesUpdateComplete(string strMessage, bool bStatus, bool bSilent)
        {
            try
            {
                // Completion waits, checking every 200 ms, while oUpdator.Pause is true.
                // cBtnUpdateStop_Click holds Pause during its confirmation dialog, so the run
                // cannot finish while that question is open. Only after the answer does it go on,
                // and by then Stop may have been set.
                while (oUpdator.Pause)
                {
                    System.Threading.Thread.Sleep(200);
                }
                // Cleared before any UI work, so IsUpdateRunning is already false even if a later
                // step throws.
                cGlobal.IsUpdateRunning = false;
                oFrmMain.StopTrayAnimation();

                cTabUpdateSettings.UIThread(delegate()
                {
                    // Only the update tab is unlocked here. UpdateSignatures and the offer methods
                    // disable both tabs.
                    cTabUpdateSettings.Enabled = true;
                }
                );

                // Dropping oUpdateProgressClass happens on every completion, silent or not.
                oUpdator.oUpdateProgressClass = null;

                // With bSilent true, as when UpdateSignatures is told No by the user, both the
                // message box and the host report are skipped. The tab unlock and control unlock
                // around it still run.
                if (!bSilent && !oFrmMain.minimizedToTray)
                {
                    // The message box appears only when bSilentMode is off, no follow-up scan will
                    // run, and the user has not stopped the update. The host report below is sent
                    // whenever the call is not silent and the window is not minimized to the tray.
                    if (!cGlobal.bSilentMode && (!StartScanAfterUpdate || cGlobal.DATABASE_VERSION == 0) && !oUpdator.Stop)
                    {
                        this.UIThread(delegate()
                        {
                            cMessageBox.Show(oFrmMain, strMessage, objRes.strAppName, cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
                        }
                        );
                    }
                    // Completion is reported as eStatusErrNotAbleToScan with EXIT_CODE_OK, even
                    // when no message box was shown.
                    HomeClient.RpcSetProgress_(HomeClient.eStatuses.eStatusErrNotAbleToScan, strMessage, 0, 1, HomeClient.EXIT_CODES.EXIT_CODE_OK, 1, 1, HomeClient.OptCompleteStatuses.eNoneNeeded);
                }

                // Form controls are unlocked through DiableEnableControls(false, 5) when either
                // the main form's DiableControlsForUpdate flag or this control's bControlsLocked
                // flag is set.
                if (oFrmMain.DiableControlsForUpdate || bControlsLocked)
                {
                    oFrmMain.DiableEnableControls(false, 5);
                }
                // ShowUpateMSG is set true at the end of every completion that does not throw.
                ShowUpateMSG = true;
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("Method Name :SignaturesUpdateComplete \nObject:{0} \n Error Message : {1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Returns true whenever no exception occurs, whatever the update status, including when
        /// the user declines a download. It returns false only after a logged exception, so the
        /// result tells nothing about whether updates exist.
        /// </summary>
        public bool UpdateSignatures(DoWorkEventArgs sender)
        {
            bool retValue = false;
            try
            {
                cEnums.eUpdateStatus eStatus = cEnums.eUpdateStatus.None;
                SetWizardState(eWizardState.CheckUpdates);
                // Stop is cleared first, so a Stop left over from a cancelled earlier run does not
                // end this one at once.
                oUpdator.Stop = false;
                cTabUpdateSettings.UIThread(delegate
                {
                    cTabUpdateSettings.Enabled = false;
                }
                );
                cTabMainSettings.UIThread(delegate
                {
                    cTabMainSettings.Enabled = false;
                }
                );
                // The worker argument picks the check. A boxed cEnums.ePBProducts value calls
                // CheckForUpdateForPB(true, prod), while null or any other type calls the general
                // CheckForUpdate.
                if(sender.Argument != null)
                {
                    if(sender.Argument is cEnums.ePBProducts)
                    {
                        // Turns the boxed enum into its name and parses that name back, giving the
                        // same value a direct cast would.
                        cEnums.ePBProducts prod = (cEnums.ePBProducts)Enum.Parse(typeof(cEnums.ePBProducts), sender.Argument.ToString());
                        eStatus = oUpdator.CheckForUpdateForPB(true, prod);
                    }
                    else
                    {
                        eStatus = oUpdator.CheckForUpdate();
                    }
                }
                else
                {
                    eStatus = oUpdator.CheckForUpdate();
                }

                // For the two browser-type statuses the user may be asked first. If
                // bAskBeforeAppDownload is off, the answer is taken as Yes.
                if (eStatus == cEnums.eUpdateStatus.NewAppUpDateOpenBrowser ||
                    eStatus == cEnums.eUpdateStatus.NewAppUpDateOpenBrowserMandatory)
                {
                    // Results starts as No, so anything but an explicit Yes from the dialog leads
                    // to the silent finish below.
                    DialogResult Results = DialogResult.No;
                    if (cGlobal.bAskBeforeAppDownload)
                    {
                        // The main window is brought up before the dialog so the question is shown
                        // with the form as its owner.
                        oFrmMain.ShowWindow();
                        this.UIThread(delegate()
                        {
                            Results = cMessageBox.Show(oFrmMain, objRes.strNewAppAvailableMsg, objRes.strAppName, cMessageBox.CMButtons.YesNo, cMessageBox.CMIcon.Information);
                        }
                        );
                    }
                    else
                    {
                        Results = DialogResult.Yes;
                    }

                    if (Results == DialogResult.Yes)
                    {
                        // The tray animation starts and the wizard moves to its download step
                        // before the download begins, so the display already shows the second step
                        // when progress events arrive.
                        oFrmMain.StartTrayAnimation();
                        SetWizardState(eWizardState.DownloadUpdates);
                        oUpdator.StartDownloadUpdates();
                    }
                    else
                    {
                        // Declining closes the run silently: no message and no host report, but
                        // IsUpdateRunning is cleared and the update tab is unlocked.
                        SignaturesUpdateComplete(string.Empty, true, true);
                    }
                }
                else if(eStatus == cEnums.eUpdateStatus.NewUpdateAvailable ||
                        eStatus == cEnums.eUpdateStatus.NewAppUpdateAvailable ||
                        eStatus == cEnums.eUpdateStatus.NewAppUpdateAvailableMandatory)
                {
                    // These three statuses download at once without asking, including the
                    // mandatory app update.
                    oFrmMain.StartTrayAnimation();
                    SetWizardState(eWizardState.DownloadUpdates);
                    oUpdator.StartDownloadUpdates();
                }
                else if(eStatus == cEnums.eUpdateStatus.UptoDate)
                {
                    // An up-to-date result shows a message only when bControlsLocked is set. Any
                    // other status, such as None, falls through with nothing more done.
                    if(bControlsLocked)
                    {
                        this.UIThread(delegate()
                        {
                            cMessageBox.Show(oFrmMain, "ucSettings -" + objRes.UIC_DET, objRes.strAppName, cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
                        }
                        );
                    }
                }
                retValue = true;
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("Method Name :UpdateSignatures \nObject:{0} \n Error Message : {1}", this, ex.Message));
                retValue = false;
            }
            return retValue;
        }

        /// <summary>
        /// Download and Install DPFFrom DPFOffer
        /// </summary>
        /// <param name="sUpdateUrl">Update Uri</param>
        /// <returns>Status</returns>
        public cEnums.eDownloadStatus Download_Install_DPFOffer(string sUpdateUrl)
        {
            // oDLStatus starts as DownloadSucessFull and changes only to the result of
            // Download_Install_Offer. If an earlier step throws, the exception is logged and this
            // starting value is returned.
            cEnums.eDownloadStatus oDLStatus = cEnums.eDownloadStatus.DownloadSucessFull;
            try
            {
                SetWizardState(eWizardState.CheckUpdates);
                oUpdator.Stop = false;
                cTabUpdateSettings.UIThread(delegate
                {
                    cTabUpdateSettings.Enabled = false;
                }
                );
                cTabMainSettings.UIThread(delegate
                {
                    cTabMainSettings.Enabled = false;
                }
                );
                // A single entry with Secquence 1 describes the offer. Its local file name is the
                // last segment of the given URL.
                cUpdateDetails oCUpDet = new cUpdateDetails();
                oCUpDet.UpdateUrl = sUpdateUrl;
                oCUpDet.Secquence = 1;
       
                // LastIndexOf returns -1 when there is no '/', so +1 gives 0 and the whole string
                // is kept. For example, "a/b/offer.exe" gives "offer.exe", and "offer.exe" stays
                // "offer.exe". A null URL throws here and is logged.
                string sRetVal = oCUpDet.UpdateUrl.Substring(oCUpDet.UpdateUrl.LastIndexOf('/') + 1);
                string strUpdatePath = oUtils.GetUpdatePath();

                // The update folder is created if missing, because the download is saved straight
                // into it.
                if (!Directory.Exists(strUpdatePath))
                    Directory.CreateDirectory(strUpdatePath);

                oCUpDet.LocalDownloadPath = Path.Combine(strUpdatePath, sRetVal);

                oCUpDet.UpdateName = sRetVal; 
                // The entry is added to the updater's shared LsUpdates list.
                // Download_Install_Offer then works from that list rather than from a parameter.
                oUpdator.LsUpdates.Add(oCUpDet);
                oCUpDet = null;
          
                oFrmMain.StartTrayAnimation();
                SetWizardState(eWizardState.DownloadUpdates);
                // This offer passes false to Download_Install_Offer, while the PR and AU offers
                // pass true.
                oDLStatus = oUpdator.Download_Install_Offer(false);
                
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("Method Name :{0} \nObject:{1} \n Error Message : {2}","Download_Install_DPFOffer", this, ex.Message));
            }
            return oDLStatus;
        }

        /// <summary>
        /// Download and Install DPFFrom PR offer
        /// </summary>
        /// <returns>Download status</returns>
        public cEnums.eDownloadStatus Download_Install_PROffer()
        {
            cEnums.eDownloadStatus oDLStatus = cEnums.eDownloadStatus.DownloadSucessFull;
            try
            {
                SetWizardState(eWizardState.CheckUpdates);
                oUpdator.Stop = false;
                cTabUpdateSettings.UIThread(delegate
                {
                    cTabUpdateSettings.Enabled = false;
                }
                );
                cTabMainSettings.UIThread(delegate
                {
                    cTabMainSettings.Enabled = false;
                }
                );
                cUpdateDetails oCUpDet = new cUpdateDetails();
                // The URL comes from the "PROfferUrl" key in the application settings, not from a
                // caller.
                oCUpDet.UpdateUrl = Convert.ToString(ConfigurationManager.AppSettings["PROfferUrl"]);
                oCUpDet.Secquence = 1;
                string sRetVal = oCUpDet.UpdateUrl.Substring(oCUpDet.UpdateUrl.LastIndexOf('/') + 1);
                string strUpdatePath = oUtils.GetUpdatePath();

                if (!Directory.Exists(strUpdatePath))
                    Directory.CreateDirectory(strUpdatePath);

                // The saved name inserts the model number and processor name before the extension.
                // With "offer.exe", model "M1" and processor "P", it becomes "offerM1_PR(P).exe".
                string strTemp = Path.GetFileNameWithoutExtension(sRetVal) + cGlobal.GetModelNo() + "_PR(" +
                                 cGlobal.GetProcessorName() + ")" + Path.GetExtension(sRetVal);
                oCUpDet.LocalDownloadPath = Path.Combine(strUpdatePath, strTemp);

                oCUpDet.UpdateName = strTemp;
                oUpdator.LsUpdates.Add(oCUpDet);
                oCUpDet = null;
             
                oFrmMain.StartTrayAnimation();
                SetWizardState(eWizardState.DownloadUpdates);
                // Same call as the AU offer, with true. The returned status is passed back
                // unchanged.
                oDLStatus = oUpdator.Download_Install_Offer(true);
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("Method Name :{0} \nObject:{1} \n Error Message : {2}", "Download_Install_PROffer", this, ex.Message));
            }
            return oDLStatus;
        }

        /// <summary>
        /// Download and Install DPFFrom AutoUpdoffer
        /// </summary>
        /// <returns>Download status</returns>
        public cEnums.eDownloadStatus Download_Install_AUOffer()
        {
            cEnums.eDownloadStatus oDLStatus = cEnums.eDownloadStatus.DownloadSucessFull;
            try
            {
                SetWizardState(eWizardState.CheckUpdates);
                oUpdator.Stop = false;
                cTabUpdateSettings.UIThread(delegate
                {
                    cTabUpdateSettings.Enabled = false;
                }
                );
                cTabMainSettings.UIThread(delegate
                {
                    cTabMainSettings.Enabled = false;
                }
                );
                cUpdateDetails oCUpDet = new cUpdateDetails();
                // The URL comes from the first TryNowOffer of CUtils.oTryNowOffers. The local name
                // is the last URL segment, unchanged, as in Download_Install_DPFOffer.
                oCUpDet.UpdateUrl = CUtils.oTryNowOffers.TryNowOffer1;
                oCUpDet.Secquence = 1;
                string sRetVal = oCUpDet.UpdateUrl.Substring(oCUpDet.UpdateUrl.LastIndexOf('/') + 1);
                string strUpdatePath = oUtils.GetUpdatePath();

                if (!Directory.Exists(strUpdatePath))
                    Directory.CreateDirectory(strUpdatePath);

                oCUpDet.LocalDownloadPath = Path.Combine(strUpdatePath, sRetVal);

                oCUpDet.UpdateName = sRetVal;
                oUpdator.LsUpdates.Add(oCUpDet);
                oCUpDet = null;

                oFrmMain.StartTrayAnimation();
                SetWizardState(eWizardState.DownloadUpdates);
                oDLStatus = oUpdator.Download_Install_Offer(true);
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("Method Name :{0} \nObject:{1} \n Error Message : {2}", "Download_Install_PROffer", this, ex.Message));
            }
            return oDLStatus;
        }      

        /// <summary>
        /// Update Stop
        /// </summary>
        /// <param name="sender">Object Sender</param>
        /// <param name="e">EventArgs</param>
        public void cBtnUpdateStop_Click(object sender, EventArgs e)
        {
            try
            {
                // The button is disabled first, so repeated clicks are blocked while the choice is
                // handled.
                cBtnUpdateStop.UIThread(delegate()
                {
                    cBtnUpdateStop.Enabled = false;
                }
                );
                // With bSilentMode set, the update stops at once with no confirmation and no host
                // report.
                if (cGlobal.bSilentMode)
                {
                    oUpdator.Stop = true;
                }
                else
                {
                    //Check download caancel or scanning cancel.
                    if (cGlobal.lsCommandLineArgs.Intersect(cGlobal.GetUnattendedRunArgs()).ToList().Count > 0)
                    {
                        // Clearing the argument list makes later clicks in this run take the
                        // dialog path below.
                        cGlobal.lsCommandLineArgs.Clear();
                        //Download cancel click then call stop
                        oUpdator.Stop = true;
                        // The unattended cancel reports eStatusScanned with EXIT_CODE_OK right
                        // after setting Stop, without asking the user.
                        HomeClient.RpcSetStateInfo_(HomeClient.eStatuses.eStatusScanned, HomeClient.EXIT_CODES.EXIT_CODE_OK);
                    }
                    else
                    {
                        //Update Pause
                        oUpdator.Pause = true;
                        //Select any of item scanning
                        if (DialogResult.Yes == cMessageBox.Show(oFrmMain, objRes.strStopAllThingsAndCloseMsg, cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.YesNo, cMessageBox.CMIcon.Question))
                        {
                            // On Yes, the host report is sent before Stop is set.
                            HomeClient.RpcSetStateInfo_(HomeClient.eStatuses.eStatusScanned, HomeClient.EXIT_CODES.EXIT_CODE_OK);
                            //Click yes then Update Stop
                            oUpdator.Stop = true;
                            Application.DoEvents();
                        }
                        else
                        {
                            // On No, the button is turned back on so the user can stop later. Stop
                            // stays false.
                            cBtnUpdateStop.Enabled = true;
                            Application.DoEvents();
                        }
                        //Resume Update
                        oUpdator.Pause = false;
                    }
                }
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("Event Name :cBtnUpdateStop_Click \nObject:{0} \n Error Message : {1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Method to Set wizard level
        /// </summary>
        /// <param name="oWizardState">eWizardState</param>
        public void SetWizardState(eWizardState oWizardState)
        {
            try
            {
                // oBlack marks the current step and oGray marks the others. The values are plain
                // RGB triples passed to Color.FromArgb.
                Color oBlack = Color.FromArgb(61, 61, 72);
                Color oGray = Color.FromArgb(91, 91, 104);

                // Both fonts use the face of lblCheckUpdatesStep and the pixel size ReduceFontSize
                // from the current language. They are created anew on each call.
                Font oOriginal = new Font(lblCheckUpdatesStep.Font.Name, (float)cGlobal.oScanSettings.CurrentLangSettings.ReduceFontSize, FontStyle.Regular, GraphicsUnit.Pixel);
                Font oBold = new Font(lblCheckUpdatesStep.Font.Name, (float)cGlobal.oScanSettings.CurrentLangSettings.ReduceFontSize, FontStyle.Bold, GraphicsUnit.Pixel);

                // The three labels (lblCheckUpdatesStep, lblDownloadUpdatesStep, lblInstallUpdatesStep) and three arrow images
                // (pbCheckUpdatesArrow, pbDownloadUpdatesArrow, pbInstallUpdatesArrow) are set in every case. An unknown state
                // changes nothing.
                switch (oWizardState)
                {
                    // Check state: the check and download labels are bold and dark, and only the
                    // check arrow is red. The install label is gray and regular.
                    case eWizardState.CheckUpdates:

                        lblCheckUpdatesStep.UIThread(delegate()
                        {
                            lblCheckUpdatesStep.ForeColor = oBlack;
                        }
                        );
                        lblCheckUpdatesStep.UIThread(delegate()
                        {
                            lblCheckUpdatesStep.Font = oBold;
                        }
                        );

                        pbCheckUpdatesArrow.UIThread(delegate()
                        {
                            pbCheckUpdatesArrow.SetImage(objRes.ArrowRed);
                        }
                        );

                        lblDownloadUpdatesStep.UIThread(delegate()
                        {
                            lblDownloadUpdatesStep.ForeColor = oBlack;
                        }
                        );
                        lblDownloadUpdatesStep.UIThread(delegate()
                        {
                            lblDownloadUpdatesStep.Font = oBold;
                        }
                        );

                        pbDownloadUpdatesArrow.UIThread(delegate()
                        {
                            pbDownloadUpdatesArrow.SetImage(objRes.ArrowGrey);
                        }
                        );

                        lblInstallUpdatesStep.UIThread(delegate()
                        {
                            lblInstallUpdatesStep.ForeColor = oGray;
                        }
                        );
                        lblInstallUpdatesStep.UIThread(delegate()
                        {
                            lblInstallUpdatesStep.Font = oOriginal;
                        }
                        );

                        pbInstallUpdatesArrow.UIThread(delegate()
                        {
                            pbInstallUpdatesArrow.SetImage(objRes.ArrowGrey);
                        }
                        );
                        break;

                    // Download state: the check label turns gray and regular, the download and
                    // install labels are bold and dark, and only the download arrow is red.
                    case eWizardState.DownloadUpdates:
                        lblCheckUpdatesStep.UIThread(delegate()
                        {
                            lblCheckUpdatesStep.ForeColor = oGray;
                        }
                        );
                        lblCheckUpdatesStep.UIThread(delegate()
                        {
                            lblCheckUpdatesStep.Font = oOriginal;
                        }
                        );

                        pbCheckUpdatesArrow.UIThread(delegate()
                        {
                            pbCheckUpdatesArrow.SetImage(objRes.ArrowGrey);
                        }
                        );

                        lblDownloadUpdatesStep.UIThread(delegate()
                        {
                            lblDownloadUpdatesStep.ForeColor = oBlack;
                        }
                        );
                        lblDownloadUpdatesStep.UIThread(delegate()
                        {
                            lblDownloadUpdatesStep.Font = oBold;
                        }
                        );

                        pbDownloadUpdatesArrow.UIThread(delegate()
                        {
                            pbDownloadUpdatesArrow.SetImage(objRes.ArrowRed);
                        }
                        );

                        lblInstallUpdatesStep.UIThread(delegate()
                        {
                            lblInstallUpdatesStep.ForeColor = oBlack;
                        }
                        );
                        lblInstallUpdatesStep.UIThread(delegate()
                        {
                            lblInstallUpdatesStep.Font = oBold;
                        }
                        );

                        pbInstallUpdatesArrow.UIThread(delegate()
                        {
                            pbInstallUpdatesArrow.SetImage(objRes.ArrowGrey);
                        }
                        );
                        break;

                    // Install state: only the install label is bold and dark, and only the install
                    // arrow is red.
                    case eWizardState.InstallUpdates:
                        lblCheckUpdatesStep.UIThread(delegate()
                        {
                            lblCheckUpdatesStep.ForeColor = oGray;
                        }
                        );
                        lblCheckUpdatesStep.UIThread(delegate()
                        {
                            lblCheckUpdatesStep.Font = oOriginal;
                        }
                        );

                        pbCheckUpdatesArrow.UIThread(delegate()
                        {
                            pbCheckUpdatesArrow.SetImage(objRes.ArrowGrey);
                        }
                        );

                        lblDownloadUpdatesStep.UIThread(delegate()
                        {
                            lblDownloadUpdatesStep.ForeColor = oGray;
                        }
                        );
                        lblDownloadUpdatesStep.UIThread(delegate()
                        {
                            lblDownloadUpdatesStep.Font = oOriginal;
                        }
                        );

                        pbDownloadUpdatesArrow.UIThread(delegate()
                        {
                            pbDownloadUpdatesArrow.SetImage(objRes.ArrowGrey);
                        }
                        );

                        lblInstallUpdatesStep.UIThread(delegate()
                        {
                            lblInstallUpdatesStep.ForeColor = oBlack;
                        }
                        );
                        lblInstallUpdatesStep.UIThread(delegate()
                        {
                            lblInstallUpdatesStep.Font = oBold;
                        }
                        );

                        pbInstallUpdatesArrow.UIThread(delegate()
                        {
                            pbInstallUpdatesArrow.SetImage(objRes.ArrowRed);
                        }
                        );
                        break;
                }
                if (!cGlobal.bSilentMode)
                {
                    Application.DoEvents();
                }
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("Method Name :SetWizardState \nObject:{0} \n Error Message : {1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Realtime State Changed
        /// </summary>
        /// <param name="d">Object sender</param>
        /// <param name="e">EventArgs</param>
        private void chkRealTime_CheckedChanged(object d, EventArgs e)
        {
            try
            {
                // The saved setting is the checkbox value as an integer: Convert.ToInt32 gives 1
                // for checked and 0 for unchecked.
                cGlobal.oScanSettings.AutoUpdate = cbAutoUpdate.Checked;
                cGlobal.oScanSettings.SaveUpdateSettings(Convert.ToInt32(cGlobal.oScanSettings.AutoUpdate));
                // The timer is only switched on here. Unchecking saves 0 but leaves tmrAutoup as
                // it was.
                if (cGlobal.oScanSettings.AutoUpdate)
                {
                    oFrmMain.tmrAutoup.Enabled = true;
                }
                                            
                // Internet settings are applied after every change, whether the box was checked or
                // unchecked.
                ApplyInternetSettings();
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("Method Name :{0} \nObject:{1} \n Error Message : {2}", "chkRealTime_CheckedChanged", this, ex.Message));
            }
        }
    }
}
