/*
 * Reacts to scanner findings and runs the clean flow of the main form. The registry and
 * Windows-settings callbacks update the counters on oScannerUI and push a summary line into its
 * web view through UI-thread calls. CleanSpywares checks registration and trial state stored in
 * cGlobal settings, shows the matching dialogs, and then may start bgWorker1. The clean workers
 * stop the shields, create a restore point and start the clean on a worker thread. Their
 * completion handlers reload the shield settings, restart the enabled monitors, show results or a
 * finish screen and record the outcome. The free one-time clean is timed by a stored timestamp
 * string, read back in hours by the two ParseDateToTimeInHours overloads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using ASP.Nags;

using ScanEngine;
using ScanEngine.Core;
using ScanEngine.Utils;

using ASP.UserControls;
using ASP.FreeTrail;


using System.Security.Permissions;
using System.Runtime.ExceptionServices;
using libyaraNET;
using System.Management;
using HomeClientExports;

namespace ASP
{
    public partial class frmMain : Form
    {
        private void ScannerFoundRegEvent(int iIndex, ref cFoundItems e, string sMessage)//References cFoundItem/Registry
        {
            //logic for Bottom Text:
            //If file found as virus the action specified also is virus
            //If file found as Antivirus the action specified is spyware
            try//V2.3
            {
                // Skipped items are still shown in the bottom text but are not counted, so
                // TotalRegistryFound and TotalItemCount only grow for items the engine acted on or
                // detected.
                if (e.ActionPerformed != cEnums.eActionType.Skipped)
                {
                    oScannerUI.TotalRegistryFound += 1;
                    oScannerUI.TotalItemCount += 1;
                }

                cFoundItems oItem = e;
                // Keeps the smallest non-zero ThreatLevel seen, with 0 meaning no level yet.
                // Example: starting at 0, an item at 3 sets 3, a later item at 5 leaves 3, and an
                // item at 2 lowers it to 2.
                if (oScannerUI.RegistryThreatLevel > e.ThreatLevel || oScannerUI.RegistryThreatLevel == 0)
                {
                    oScannerUI.RegistryThreatLevel = e.ThreatLevel;
                }

                // display text
                cEnums.eScanArea sArea = oItem.FoundArea;
                // Value-data findings are shown under the plain Registry area, so both kinds share
                // one localized area label.
                if (sArea == cEnums.eScanArea.RegistryValueData)
                {
                    sArea = cEnums.eScanArea.Registry;
                }

                // The counter is read when the lambda runs on the web view's thread and is
                // formatted as a plain integer string for the page script.
                ControlExtensions.UIThread(oScannerUI.webScaner, () => oScannerUI.webScaner.CallJScript("SetTxtRegistry", string.Format("{0}", oScannerUI.TotalRegistryFound)));
                // The arguments are the area label, the item text, the category label, the action
                // status and the danger level. For a Detected item the text is "area: name", with
                // the name taken from FoundPath without directory or extension. Any other action
                // shows the full FoundPath and the Unwanted_program label instead of Threat.
                ControlExtensions.UIThread(oScannerUI.webScaner, () => oScannerUI.webScaner.CallJScript("SetBottomMessageText(\"{0}\",\"{1}\")", new object[]{
                    ScanUIExtensions.TranslateLocalisedScanArea(sArea),
                    oItem.ActionPerformed == cEnums.eActionType.Detected ? string.Format("{0}: {1}", ScanUIExtensions.TranslateLocalisedScanArea(sArea), Path.GetFileNameWithoutExtension(oItem.FoundPath)) : oItem.FoundPath, 
                    oItem.ActionPerformed == cEnums.eActionType.Detected ? cGlobal.LanguageSupport.GetTranslation("Threat") : cGlobal.LanguageSupport.GetTranslation("Unwanted_program"), 
                    ScanUIExtensions.TranslateScanActionToStatus(oItem.ActionPerformed),
                    ScanUIExtensions.TranslateDangerLevel(oItem.ThreatLevel)
                }));
            }
            catch (Exception exception)
            {
                // Failures are only logged, so one bad item never stops the scanner that raised
                // the event.
                utils.WriteToFile(
                $"Class {Name} : ScannerFoundRegEvent()\r\nException  : Exception e Message: {exception.Message}");
            }
        }

        private void ScannerFoundWindowsSettingsEvent(int iIndex, ref ScanEngine.RegistryUtils.cRegistryDetails e)
        {
            //logic for Bottom Text:
            //If file found as virus the action specified also is virus
            //If file found as Antivirus the action specified is spyware
            // V2.3
            //A single list is not enough because the action recommended maybe overridden 
            //Hence a list for every type of logging is the only optimum solution
            try
            {
                // Unlike registry items, every Windows-settings finding is counted, with no
                // Skipped check.
                oScannerUI.TotalWindowsSettingsFound += 1;
                oScannerUI.TotalItemCount += 1;

                ScanEngine.RegistryUtils.cRegistryDetails oItem = e;
                // The category level is set to the fixed value 5 on each finding, not to a minimum
                // as with registry items. The displayed danger level comes from
                // cGlobal.nWindowsSettingsThreatLevel.
                oScannerUI.WindowsSettingsThreatLevel = 5;
                ControlExtensions.UIThread(oScannerUI.webScaner, () => oScannerUI.webScaner.CallJScript("SetTxtWinSettings", string.Format("{0}", oScannerUI.TotalWindowsSettingsFound)));
                // The key path being analyzed is the text shown, with the security_risk label and
                // a Detected status.
                ControlExtensions.UIThread(oScannerUI.webScaner, () => oScannerUI.webScaner.CallJScript("SetBottomMessageText(\"{0}\",\"{1}\")", new object[]{
                    ScanUIExtensions.TranslateLocalisedScanArea(cEnums.eScanArea.Registry),
                    oItem.sKeyToAnalyze,
                    cGlobal.LanguageSupport.GetTranslation("security_risk"),
                    ScanUIExtensions.TranslateScanActionToStatus(cEnums.eActionType.Detected),
                    ScanUIExtensions.TranslateDangerLevel(cGlobal.nWindowsSettingsThreatLevel)}));

                // Blocks the thread that raised the event for 200 ms per finding, so ten findings
                // add about two seconds to the scan.
                System.Threading.Thread.Sleep(200);
            }
            catch (Exception exception)
            {
                utils.WriteToFile(
                $"Class {Name} : ScannerFoundRegEvent()\r\nException  : Exception e Message: {exception.Message}");
            }
        }

        private void ScannerFoundItemEvent(cFoundItems oItem)
        {

        }

        private void ScannerStatusEvent(string sMessage)
        {

        }

        private void ScannerMessageEvent(string sMessage)
        {

        }

        /// <summary>
        /// Returns true only when the user answers Yes. Any other answer, or an exception, counts
        /// as No.
        /// </summary>
        public bool oScanEngine_oAskForConfirmationEvent(string sQuestion)
        {
            try
            {
                return cMessageBox.Show(sQuestion, utils.GetProductName(), cMessageBox.CMButtons.YesNo, cMessageBox.CMIcon.Question) == DialogResult.Yes;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Eview: Exception >> " + ex.Message);
                // On failure the busy and pending flags are cleared as well, so the form does not
                // stay marked as busy after a failed prompt.
                s_IsBusy = false;
                if (s_IsPending)
                    s_IsPending = false;
                return false;
            }
        }

        public bool CleanIfOptionalItemsDetected()
        {
            if (!cGlobal.ScanOptional)
            {
                return false;
            }
            bool bCleanStarted = false;
            // Counts result categories that hold at least one item, not the items themselves.
            // Example: three categories with 2, 0 and 5 items give 2.
            int iFoundCount = oScannerUI.oScanEngine.DFinalResultList.Count((KeyValuePair<string, List<cFoundItems>> q) => q.Value.Count > 0);
            if (cGlobal.ScanOptional && iFoundCount > 0)
            {
                // RunWorkerAsync throws InvalidOperationException if bgWorker2 is still running,
                // and this method does not catch it.
                bgWorker2.RunWorkerAsync();
                bCleanStarted = true;
            }
            return bCleanStarted;
        }

        public void CleanSpywares()
        {
            try
            {
                // A failed disk-space check ends the attempt before any dialog is shown or worker
                // is started.
                if (!CheckMinimumDiskSpace(false))
                {
                    return;
                }
                
                // Registered and unexpired copies skip all the branches below and go straight to
                // bgWorker1 at the else. Every branch reads the last scan log, whose fixed count
                // is compared with the trial clean limit.
                if (!cGlobal.cRegDetails.IsRegistered || cGlobal.cRegDetails.IsExpired)
                {
                    cLastScanLogDetails oLastScanLog = cGlobal.oScanSettings.ShowLastScanLogDetails();
                    
                    // Trial branch: there must be items, fewer already fixed than
                    // TrialCleanItemCount, and a copy that is not expired. The dialog's flags are
                    // read after Progress_Show and Progress_Close return.
                    if (oScannerUI.TotalItemCount > 0 && oLastScanLog.TotalFixedCount < cGlobal.cRegDetails.TrialCleanItemCount && !cGlobal.cRegDetails.IsExpired)
                    {
                        frmBeforeCleanNag oBeforeCleanNag = new frmBeforeCleanNag(this.oScannerUI.TotalItemCount, oLastScanLog.MaxDamageLevel);
                        oBeforeCleanNag.ShowRegistrationForm = false;
                        Progress_Show(oBeforeCleanNag, true);
                        Progress_Close(oBeforeCleanNag);
                        // The registration link wins over the Yes answer: the registration dialog
                        // opens and no clean starts.
                        if (oBeforeCleanNag.ShowRegistrationForm)
                        {
                            ofrmHelp_oOpenForm_CloseMe_Event(ScanEngine.Core.cEnums.eOpenHelpMenuItem.RegistrationDialog);
                            return;
                        }
                        if (oBeforeCleanNag.DialogResult == DialogResult.Yes)
                        {
                            bgWorker1.RunWorkerAsync();
                            return;
                        }
                    }
                    else if (cGlobal.SetupType == cEnums.eSetupType.NL_ONE_TIME_EMAIL_REGISTER && oLastScanLog.TotalFixedCount <= cGlobal.cRegDetails.TrialCleanItemCount && cGlobal.oRegistrySettings.GetFreeAppRegistered() == 0)
                    {
                        frmBeforeCleanNag oTrialBeforeCleanNag = new frmBeforeCleanNag(this.oScannerUI.TotalItemCount, oLastScanLog.MaxDamageLevel);
                        oTrialBeforeCleanNag.ShowRegistrationForm = false;
                        this.Progress_Show(oTrialBeforeCleanNag, true);
                        this.Progress_Close(oTrialBeforeCleanNag);
                        if (oTrialBeforeCleanNag.ShowRegistrationForm)
                        {
                            ofrmHelp_oOpenForm_CloseMe_Event(ScanEngine.Core.cEnums.eOpenHelpMenuItem.RegistrationDialog);
                            return;
                        }
                        if (oTrialBeforeCleanNag.DialogResult == DialogResult.Yes)
                        {
                            Form owner = this;
                            frmTrailRegistration oTrailRegistration = new frmTrailRegistration(ref owner);
                            Progress_Show(oTrailRegistration, true);
                            Progress_Close(oTrailRegistration);
                            // After the trial registration form closes, the clean starts only when
                            // cGlobal.Yf2RSKe6NC is true. Otherwise the method falls through to
                            // its end without cleaning.
                            if (cGlobal.Yf2RSKe6NC)
                            {
                                bgWorker1.RunWorkerAsync();
                                return;
                            }
                        }
                    }
                    else if ((cGlobal.SetupType == cEnums.eSetupType.ONE_TIME_EMAIL_REGISTER || cGlobal.oRegistrySettings.IsShowOneTimeCleanNag_EXIT_TRAY >= 7) && 
                        cGlobal.oRegistrySettings.IsFreeCleanDone == 0 && cGlobal.oRegistrySettings.GetFreeAppRegistered() == 0)
                    {
                        frmBeforeCleanNag oOneTimeBeforeCleanNag = new frmBeforeCleanNag(this.oScannerUI.TotalItemCount, oLastScanLog.MaxDamageLevel);
                        oOneTimeBeforeCleanNag.ShowRegistrationForm = false;
                        this.Progress_Show(oOneTimeBeforeCleanNag, true);
                        this.Progress_Close(oOneTimeBeforeCleanNag);
                        if (oOneTimeBeforeCleanNag.ShowRegistrationForm)
                        {
                            ofrmHelp_oOpenForm_CloseMe_Event(ScanEngine.Core.cEnums.eOpenHelpMenuItem.RegistrationDialog);
                            return;
                        }
                        if (oOneTimeBeforeCleanNag.DialogResult == DialogResult.Yes)
                        {
                            Form owner = this;
                            frmOneTimeReg oOneTimeReg = new frmOneTimeReg(ref owner);
                            Progress_Show(oOneTimeReg, true);
                            Progress_Close(oOneTimeReg);
                            // As in the trial branch, the clean after the one-time form depends
                            // only on cGlobal.Yf2RSKe6NC.
                            if (cGlobal.Yf2RSKe6NC)
                            {
                                bgWorker1.RunWorkerAsync();
                                return;
                            }
                        }                        
                    }
                    else
                    {
                        // A registered free app that has not used its free clean starts bgWorker1
                        // here. The code below still runs, because this if has no return.
                        if (cGlobal.oRegistrySettings.GetFreeAppRegistered() == 1 && cGlobal.oRegistrySettings.IsFreeCleanDone == 0)
                        {
                            bgWorker1.RunWorkerAsync();
                        }
                        // ParseDateToTimeInHours returns 0 when no timestamp is stored, so a first
                        // attempt never takes this path. Example: a timestamp stored 30 hours ago
                        // gives 30.0, which is over 24, so only the after-24-hours dialog is
                        // shown.
                        if (ParseDateToTimeInHours() > 24.0)
                        {
                            AfterFree24HoursCleanNag oAfterFreeCleanNag = new AfterFree24HoursCleanNag();
                            oAfterFreeCleanNag.StartFreeClean = false;
                            this.Progress_Show(oAfterFreeCleanNag, true);
                            this.Progress_Close(oAfterFreeCleanNag);
                            return;
                        }
                        Free24HoursCleanNag oFreeCleanNag = new Free24HoursCleanNag(this.oScannerUI.TotalItemCount, oLastScanLog.MaxDamageLevel);
                        oFreeCleanNag.StartFreeClean = false;
                        oFreeCleanNag.ShowRegistrationForm = false;
                        this.Progress_Show(oFreeCleanNag, true);
                        this.Progress_Close(oFreeCleanNag);
                        // Unlike the other branches, choosing registration here does not return,
                        // so StartFreeClean is still checked afterwards.
                        if (oFreeCleanNag.ShowRegistrationForm)
                        {
                            ofrmHelp_oOpenForm_CloseMe_Event(ScanEngine.Core.cEnums.eOpenHelpMenuItem.RegistrationDialog);
                        }
                        if (oFreeCleanNag.StartFreeClean)
                        {
                            // The 24-hour window begins at the first accepted free clean. Later
                            // acceptances keep the earlier timestamp, and the format matches the
                            // one the parser below expects.
                            if (cGlobal.oRegistrySettings.OneTimeCleanDateTime == null || cGlobal.oRegistrySettings.OneTimeCleanDateTime == "")
                            {
                                string format = "MM/dd/yyyy HH:mm:ss";
                                string value = DateTime.Now.ToString(format);
                                cGlobal.oRegistrySettings.OneTimeCleanDateTime = value;
                            }
                            // Example: a timestamp just written gives about 0 hours, so the clean
                            // starts. One stored 25 hours earlier gives 25, so the expired dialog
                            // is shown instead.
                            if (ParseDateToTimeInHours() < 24.0)
                            {
                                bgWorker1.RunWorkerAsync();
                            }
                            else
                            {
                                AfterFree24HoursCleanNag oExpiredCleanNag = new AfterFree24HoursCleanNag();
                                oExpiredCleanNag.StartFreeClean = false;
                                this.Progress_Show(oExpiredCleanNag, true);
                                this.Progress_Close(oExpiredCleanNag);
                            }
                        }
                    }
                }
                else
                {
                    bgWorker1.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                // Any exception in the flow is only logged, and no clean is started after it.
                this.utils.WriteToFile(string.Format("Class {0} : CleanSpywares()\r\nException: {1}", this.Name, ex.Message));
            }
        }

        /// <summary>
        /// Returns the hours between the stored one-time clean timestamp and now, or 0 if none is
        /// stored. Any parse failure falls back to the string overload.
        /// </summary>
        public static double ParseDateToTimeInHours()
        {
            double dHours = 0.0;
            double result;
            try
            {
                if (cGlobal.oRegistrySettings.OneTimeCleanDateTime == "" || cGlobal.oRegistrySettings.OneTimeCleanDateTime == null)
                {
                    result = dHours;
                }
                else
                {
                    // The stored text is parsed with the en-US culture in the same pattern it is
                    // written with.
                    CultureInfo cultureInfo = new CultureInfo("en-US");
                    string sFormat = "MM/dd/yyyy HH:mm:ss";
                    DateTime dtCleanDate = DateTime.ParseExact(cGlobal.oRegistrySettings.OneTimeCleanDateTime, sFormat, cultureInfo.DateTimeFormat);
                    // Formatting now and parsing it back drops the fractional seconds, so both
                    // ends of the span have whole-second precision. Example: a timestamp stored 36
                    // hours earlier gives a TotalHours of about 36.0.
                    TimeSpan timeSpan = DateTime.ParseExact(DateTime.Now.ToString(sFormat), sFormat, CultureInfo.InvariantCulture) - dtCleanDate;
                    dHours = timeSpan.TotalHours;
                    result = dHours;
                }
            }
            catch (Exception)
            {
                try
                {
                    // If the fallback also throws, the 0 set at the start is returned.
                    dHours = ParseDateToTimeInHours(cGlobal.oRegistrySettings.OneTimeCleanDateTime);
                }
                catch (Exception)
                {
                }
                result = dHours;
            }
            return result;
        }

        /// <summary>
        /// Fallback parser that tries the stored text with its first two parts swapped, then in its
        /// given order. The '/' split is tried before the '-' split, and a later success overwrites
        /// an earlier one.
        /// </summary>
        public static double ParseDateToTimeInHours(string oneTimeCleanDate)
        {
            double dHours = 0.0;
            double result;
            try
            {
                // If neither separator gives more than two parts, now is left unchanged and the
                // result is about 0 hours.
                DateTime now = DateTime.Now;
                string[] sDate = oneTimeCleanDate.Split(new char[] { '/' });
                try
                {
                    if (sDate.Count<string>() > 2)
                    {
                        // The swapped order is tried first. If it throws, for example because the
                        // part moved into month position is 13, the catch retries with the parts
                        // unswapped. With '/' the third part still holds the year and the time
                        // text together.
                        now = Convert.ToDateTime(sDate[1] + "/" + sDate[0] + "/" + sDate[2]);
                    }
                }
                catch (Exception)
                {
                    // If this retry also throws, it reaches the outer catch and 0 is returned.
                    now = Convert.ToDateTime(sDate[0] + "/" + sDate[1] + "/" + sDate[2]);
                }
                string[] sDate2 = oneTimeCleanDate.Split(new char[] { '-' });
                try
                {
                    // A '-'-separated text is handled the same way and, if it parses, replaces any
                    // result from the '/' pass.
                    if (sDate2.Count<string>() > 2)
                    {
                        now = Convert.ToDateTime(sDate2[1] + "-" + sDate2[0] + "-" + sDate2[2]);
                    }
                }
                catch (Exception)
                {
                    now = Convert.ToDateTime(sDate2[0] + "-" + sDate2[1] + "-" + sDate2[2]);
                }
                // Dates in the future give a negative number of hours, which the callers treat as
                // under 24.
                TimeSpan timeSpan = DateTime.Now - now;
                dHours = timeSpan.TotalHours;
                result = dHours;
            }
            catch (Exception)
            {
                result = dHours;
            }
            return result;
        }

        public void ShowFinshScreen()
        {
            try
            {
                // The finish control is loaded on its own UI thread, and DoEvents then processes
                // pending window messages so the change is painted at once.
                oFinishUI.UIThread(() => oFinishUI.LoadFinishUC());
                System.Windows.Forms.Application.DoEvents();
            }
            catch (Exception ex)
            {
                utils.WriteToFile(string.Format("Class {0} : ShowFinshScreen()\r\nException: {1}", this.Name, ex.Message));
            }
        }

        public void ShowFinshCleanedScreen()
        {
            try
            {
                // Switches the visible screen before loading the cleaned view into the finish
                // control.
                ShowScreen(2, 2, false);
                oFinishUI.UIThread(() => oFinishUI.LoadFinishCleanedUC());
                System.Windows.Forms.Application.DoEvents();
            }
            catch (Exception ex)
            {
                utils.WriteToFile(string.Format("Class {0} : ShowFinshCleanedScreen()\r\nException: {1}", this.Name, ex.Message));
            }
        }

        public void CreateRestorePoint()
        {
            try
            {
                // Each label and animation change is marshalled separately onto the cleaner
                // control's UI thread, since this runs on a worker thread.
                oCleanerUI.UIThread(() => oCleanerUI.clblCleanItem.Text = cGlobal.LanguageSupport.GetTranslation("generating_restore_point")); // V2.3
                oCleanerUI.UIThread(() => oCleanerUI.clblCleanTitle.Text = cGlobal.LanguageSupport.GetTranslation("generating_restore_point"));
                oCleanerUI.UIThread(() => oCleanerUI.prgBarClean.Visible = false);  //V2.3
                oCleanerUI.UIThread(() => oCleanerUI.pbAnimation.Visible = true);
                oCleanerUI.UIThread(() => oCleanerUI.pbAnimation.StartAnimation());

                // A restore point is only requested when one is needed and System Restore is
                // available. The returned sequence number is not kept.
                if (ScanEngine.Core.cSysRestore.NeedSystemRestorePoint())
                {
                    long iSeq = 0;
                    if (ScanEngine.Core.cSysRestore.SysRestoreAvailable())
                    {
                        ScanEngine.Core.cSysRestore.StartRestore(cGlobal.GetProductNameFromDesc(), ScanEngine.Core.cSysRestore.RestoreType.ApplicationInstall, out iSeq);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed restore point is only logged, so callers go on with the clean anyway.
                utils.WriteToFile(string.Format("Class {0} : CreateRestorePoint()\r\nException: {1}", this.Name, ex.Message));
            }
        }

        private void bwClean_DoWork(object sender, DoWorkEventArgs e) // scan and clean happens here
        {
            try
            {
                // Marks the run as a normal clean, which the optional-clean completion handler
                // reads.
                cGlobal.bIsOptionalClean = false;
                // The file and registry monitors are stopped here and restarted in the completion
                // handler after the shield settings are reloaded.
                oShieldsUI.StopFileMon();         //Stop shields during clean
                oShieldsUI.StopRegistryMonitor(true);
                DiableEnableControls(true, 2);
                this.UIThread(() => base.SendToBack());
                CreateRestorePoint();
                oScannerUI.UIThread(() => oScannerUI.CleanStart());

                // Total items across all result categories. Example: categories with 3, 0 and 4
                // items give 7.
                var finalResults = oScannerUI.oScanEngine.DFinalResultList.Sum(q => q.Value.Count);
                // Free-clean bookkeeping runs only for a non-"en" language, when there are results
                // and the copy is unregistered or expired.
                if (cGlobal.oScanSettings.CurrentLangSettings.NameAbbv.ToString() != "en" && finalResults > 0)
                {
                    if (!cGlobal.cRegDetails.IsRegistered || cGlobal.cRegDetails.IsExpired)
                    {
                        if (cGlobal.SetupType == cEnums.eSetupType.NL_ONE_TIME_EMAIL_REGISTER)
                        {
                            // Marking the free clean as done and setting the free-app flag back to
                            // 0 closes the free-clean paths that CleanSpywares checks before
                            // starting bgWorker1. The server call's boolean result is stored as 1
                            // or 0.
                            cGlobal.oRegistrySettings.IsFreeCleanDone = 1;
                            cGlobal.oRegistrySettings.IsServerInformedForFreeCleaning = (FreeAppTrialProtection.UpdateCleanStatus(
                                                                                cGlobal.oRegistrySettings.GetEmailAddress(),
                                                                                cGlobal.oRegistrySettings.FreeAppTrialKey,
                                                                                Convert.ToInt32(GetTotalCleanItemsCountARM()))) ? 1 : 0;
                            cGlobal.oRegistrySettings.SetFreeAppRegistered(0);

                        }
                        else
                        {
                            // Besides what the NL branch does, this also sets the exit-tray
                            // counter back to 0. That keeps the counter below the 7 needed by the
                            // one-time branch of CleanSpywares, along with the shown-nag flag.
                            cGlobal.oRegistrySettings.IsFreeCleanDone = 1;
                            cGlobal.oRegistrySettings.IsShowOneTimeCleanNag_EXIT_TRAY = 0;
                            cGlobal.oRegistrySettings.IsShownedOneTimeNag = 0;
                            cGlobal.oRegistrySettings.IsServerInformedForFreeCleaning = (FreeAppTrialProtection.UpdateCleanStatus(
                                                                                cGlobal.oRegistrySettings.GetEmailAddress(),
                                                                                cGlobal.oRegistrySettings.FreeAppTrialKey,
                                                                                Convert.ToInt32(GetTotalCleanItemsCountARM()))) ? 1 : 0;
                            cGlobal.oRegistrySettings.SetFreeAppRegistered(0);

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                utils.WriteToFile(string.Format("Class {0} : frmMain_Shown()\r\nException: {1}", this.Name, ex.Message));
            }
        }

        private void bwClean_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Shield settings are read again so that only the monitors currently enabled are
                // restarted.
                cGlobal.oScanSettings.GetShieldSettings();

                //restart shields after clean as clean disables them
                if (cGlobal.oScanSettings.HostShieldEnabled)
                    oShieldsUI.InitFileMon();

                if (cGlobal.oScanSettings.IEHomeScanEnabled)
                    oShieldsUI.InitIEHomeMonitor();

                DiableEnableControls(false, 2);

                // Items left after the clean reload the last results. Otherwise the cleaned finish
                // screen is shown.
                if (oScannerUI.TotalItemCount > 0)
                {
                    LoadLastScanResults();
                }
                else
                {
                    ShowFinshCleanedScreen();
                }

                // Saves the registry settings, including the free-clean flags changed during the
                // work.
                cGlobal.oRegistrySettings.SaveSettings();

                // send response back to Agent if it's installed
                if (cGlobal.bReportProgressToHomeClient == true)
                {
                    HomeClientExports.HomeClient.OptCompleteStatuses status = HomeClientExports.HomeClient.OptCompleteStatuses.eNoneNeeded;//No reboot needed

                    // A needed restart takes priority over a needed log-off when choosing the
                    // status for the agent.
                    if (cGlobal.RestartRequired == true)
                        status = HomeClientExports.HomeClient.OptCompleteStatuses.eRestartNeeded;
                    else if (cGlobal.LogOffRequired == true)
                        status = HomeClientExports.HomeClient.OptCompleteStatuses.eLogOffNeeded;

                    HomeClient.RpcSetProgress_(HomeClient.eStatuses.eStatusCleaned,
                                               cResourceManager.LoadString("message_done_cleaning"),
                                               oScannerUI.TotalItemCount,
                                               1,
                                               HomeClient.EXIT_CODES.EXIT_CODE_OK,
                                               1, // Fount
                                               1, // Cleaned
                                               status);
                }
                
            }
            catch (Exception ex)
            {
                utils.WriteToFile(string.Format("Class {0} : cmdTakeAction_Click()\r\nException: {1}", this.Name, ex.Message));
            }
        }

        private void bwOptionalClean_DoWork(object sender, DoWorkEventArgs e) //Both for scan and clean
        {
            try
            {
                // Marks the run as optional, which makes isinst false in the completion handler.
                cGlobal.bIsOptionalClean = true;
                oShieldsUI.StopFileMon();         //Stop shields during clean
                oShieldsUI.StopRegistryMonitor(true);
                DiableEnableControls(true, 2);
                this.UIThread(() => base.SendToBack());
                CreateRestorePoint();
                // A short pause after the restore-point step before the uninstall-style clean
                // begins on the scanner control's UI thread.
                Thread.Sleep(200);
                oScannerUI.UIThread(() => oScannerUI.CleinUn()); // Close this bcz its scan uninstall
            }
            catch (Exception ex)
            {
                utils.WriteToFile(string.Format("Class {0} : cmdTakeAction_Click()\r\nException: {1}", this.Name, ex.Message));
            }
        }

        private void bwOptionalClean_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                cGlobal.oScanSettings.GetShieldSettings();

                //restart shields after clean as clean disables them
                if (cGlobal.oScanSettings.HostShieldEnabled)
                    oShieldsUI.InitFileMon();

                if (cGlobal.oScanSettings.IEHomeScanEnabled)
                    oShieldsUI.InitIEHomeMonitor();

                DiableEnableControls(false, 2);

                // isinst is true only for a normal clean that needs a restart. Example:
                // RestartRequired true with bIsOptionalClean true, as set by
                // bwOptionalClean_DoWork, gives false.
                bool isinst = (cGlobal.RestartRequired == true && cGlobal.bIsOptionalClean == false) ? true : false;
                
                if (oScannerUI.TotalItemCount > 0 && isinst == false)
                {
                    LoadLastScanResults();
                    cLastScanLogDetails oLastScanLog = cGlobal.oScanSettings.ShowLastScanLogDetails();
                    // The partial-clean dialog is given the item count, the maximum damage level
                    // and the number of items fixed in the current run from the last scan log.
                    frmTrailNagPartialClean oTrailNagPartialClean = new frmTrailNagPartialClean(oScannerUI.TotalItemCount, oLastScanLog.MaxDamageLevel, oLastScanLog.CurrentFixedCount);
                    oTrailNagPartialClean.ShowRegistrationForm = false;
                    this.Progress_Show(oTrailNagPartialClean, true);
                    this.Progress_Close(oTrailNagPartialClean);
                    if (oTrailNagPartialClean.ShowRegistrationForm)
                    {
                        ofrmHelp_oOpenForm_CloseMe_Event(ScanEngine.Core.cEnums.eOpenHelpMenuItem.RegistrationDialog);
                        return;
                    }
                    // The finish screen is shown only if the dialog asks for it, the copy is
                    // unregistered or expired, and items remain.
                    if (oTrailNagPartialClean.ShowFinishScreen && (!cGlobal.cRegDetails.IsRegistered || cGlobal.cRegDetails.IsExpired) && oScannerUI.TotalItemCount > 0)
                    {
                        ShowFinshScreen();
                    }
                }
                else
                {
                    ShowFinshCleanedScreen();
                }
            }
            catch (Exception ex)
            {
                utils.WriteToFile(string.Format("Class {0} : cmdTakeAction_Click()\r\nException: {1}", this.Name, ex.Message));
            }
        }

        #region RPC Calls

        /// <summary>
        /// Passes engine progress straight on to UpdRstScanProgress.
        /// </summary>
        private void RpcSetProgress(ScanEngine.Core.cProgressArgs args)
        {
            this.UpdRstScanProgress(args);
        }

        #endregion
    }
}
