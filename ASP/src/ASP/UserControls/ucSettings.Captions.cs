/*
 * Fills the settings control's captions with localized text: LoadStrings looks up one resource key
 * per control through cResourceManager.LoadString and assigns the result to its Text, tab by tab
 * (custom scan, general, ignore list, schedule, update, about, reset and help). Once the captions
 * are set, it calls checkRunOnceTaskStatus, which asks checkIfRunOnceTaskExists whether a run-once
 * task is present and passes the answer to SetUpdateOnStartupChecked. Both methods catch every
 * exception and log it through oUtils.WriteToFile with the control and method name, so no failure
 * reaches the caller.
 */
using System;
using System.Windows.Forms;
using ScanEngine.Utils;
using ScanEngine.Core;

namespace ASP.UserControls
{
    public partial class ucSettings : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Public so it can be called again after the language changes. Each call rewrites every
        /// caption from the current resources and then refreshes the run-once state.
        /// </summary>
        public void LoadStrings()
        {
            // One try covers the whole sequence. If a lookup or assignment throws, the assignments
            // after it are skipped, so earlier controls show new text while later ones keep their
            // old text, and checkRunOnceTaskStatus is not reached.
            try
            {
                //General Settings
                #region GeneralSettings

                lblCustomScanTitle.Text = cResourceManager.LoadString("lblCTScanTitle");

                // Each tab page gets its caption together with the controls on it.
                cTabCustomScan.Text = cResourceManager.LoadString("lblGenSetCTScan");
                cbArchEx.Text = cResourceManager.LoadString("lblGenSetCTScanZIP");
                cbFolders.Text = cResourceManager.LoadString("lblGenSetCTScanQT");
                cbMem.Text = cResourceManager.LoadString("lblGenSetCTScanArc");
                cbReg.Text = cResourceManager.LoadString("lblGenSetCTScanReg");
                rbQuickScan.Text = cResourceManager.LoadString("lblGenSetCTScanProcM");
                rbAddCustomDrive.Text = cResourceManager.LoadString("lblGenSetCTScanAppD");
                rbNonCustomDrives.Text = cResourceManager.LoadString("lblGenSetCTScanStart");
                cbBootSec.Text = cResourceManager.LoadString("lblGenSetsd");
                lblCustomScanType.Text = cResourceManager.LoadString("lblCTScanStart");
                btnSaveScanSettings.Text = cResourceManager.LoadString("lblGenSetSave");
                // Moves the save button onto the scan button's position, so the two occupy the
                // same spot on the tab. This runs on every call, using wherever btnScanNow is at
                // that moment.
                btnSaveScanSettings.Location = btnScanNow.Location;
                btnScanNow.Text = cResourceManager.LoadString("lblCTScanBtn");
                btnResetScanSettings.Text = cResourceManager.LoadString("lblCTScanDefault");
                lblCustomScanGeneralHint.Text = cResourceManager.LoadString("lblGenSetHint");
                lblCustomScanHint.Text = cResourceManager.LoadString("lblCTScanHint");
                lblCustomScanInfo.Text = cResourceManager.LoadString("lblGenSetInfo");
                lblGenSettingsTitle.Text = cResourceManager.LoadString("lblGenSettings");

                // Uses the same key as lblGenSettingsTitle, so the tab caption and the title
                // always read the same.
                cTabGenSettings.Text = cResourceManager.LoadString("lblGenSettings");

                lblLanguageLink.Text = cResourceManager.LoadString("lblGenSetLang");
                lblUpdateInfo.Text = cResourceManager.LoadString("lblGenSetUpdInfo");
                lblGeneralHint.Text = cResourceManager.LoadString("lblGenSetHint");
                lblResetInfo.Text = cResourceManager.LoadString("lblGenSetResetInfo");
                lblAboutInfo.Text = cResourceManager.LoadString("lblGenSetAboutInfo");
                btnSaveGeneralSettings.Text = cResourceManager.LoadString("lblGenSetSave");

                cbAutoScan.Text = cResourceManager.LoadString("lblGenSetASPIcon");
                cbAutoLaunch.Text = cResourceManager.LoadString("lblGenSetCheckup");
                cbScanCompressedFiles.Text = cResourceManager.LoadString("lblGenSetAV");
                M0xL4rvfwM.Text = cResourceManager.LoadString("lblGenSetGr");
                lblLanguageCaption.Text = cResourceManager.LoadString("lblGenSetLangAut");
                #endregion

                //Ignorelist
                #region Ignorelist

                cTabIgnorelist.Text = cResourceManager.LoadString("lblGenSetIgnorelist");

                btnSaveGeneralSettings.Text = cResourceManager.LoadString("lblGenSetSave");
                btnAddIgnoreFile.Text = cResourceManager.LoadString("lblIlFiles");
                btnAddIgnoreFolder.Text = cResourceManager.LoadString("lblIlQuarantine");
                btnRemoveIgnoreItem.Text = cResourceManager.LoadString("lblIlRemove");
                // The info label and the footer label both take "lblIlInfo" and so show identical
                // text.
                lblIgnoreListInfo.Text = cResourceManager.LoadString("lblIlInfo");
                lblIgnoreListFooter.Text = cResourceManager.LoadString("lblIlInfo");
                #endregion

                //Schedule
                #region Schedule

                cTabSchedule.Text = cResourceManager.LoadString("lblGenSetSchedule");

                lblScheduleTitle.Text = cResourceManager.LoadString("lblSchedTitle");
                lblScheduleFrequency.Text = cResourceManager.LoadString("lblSchedFrequency");
                rbScheduleOnce.Text = cResourceManager.LoadString("lblSchedActive");
                rbScheduleWeekly.Text = cResourceManager.LoadString("lblSchedInterval");
                rbScheduleDaily.Text = cResourceManager.LoadString("lblSchedDaily");
                rbScheduleNone.Text = cResourceManager.LoadString("lblSchedWeekly");
                lblScheduleScanType.Text = cResourceManager.LoadString("lblSchedScanType");
                // The schedule scan-type radios reuse the custom-scan keys, so each matches a
                // radio on the custom scan tab. For example, rbScheduleDeepScan and
                // rbNonCustomDrives both show "lblGenSetCTScanStart".
                rbScheduleDeepScan.Text = cResourceManager.LoadString("lblGenSetCTScanStart");
                rbScheduleCustomScan.Text = cResourceManager.LoadString("lblGenSetCTScanAppD");
                rbScheduleQuickScan.Text = cResourceManager.LoadString("lblGenSetCTScanProcM");
                lblScheduleDays.Text = cResourceManager.LoadString("lblSchedDays");

                cbMonday.Text = cResourceManager.LoadString("lblDayMon");
                cbTuesday.Text = cResourceManager.LoadString("lblDayTue");
                cbWednesday.Text = cResourceManager.LoadString("lblDayWed");
                cbThursday.Text = cResourceManager.LoadString("lblDayThu");
                cbFriday.Text = cResourceManager.LoadString("lblDayFri");
                cbSaturday.Text = cResourceManager.LoadString("lblDaySat");
                cbSunday.Text = cResourceManager.LoadString("lblDaySun");

                lblScheduleTime.Text = cResourceManager.LoadString("lblSchedTime");
                lblScheduleNextRun.Text = cResourceManager.LoadString("lblSchedNextRun");
                // The save buttons on each tab share the key "lblGenSetSave", so one resource
                // entry changes them all.
                btnSaveScheduleSettings.Text = cResourceManager.LoadString("lblGenSetSave");
                lblScheduleInfo.Text = cResourceManager.LoadString("lblGenSetInfo");
                #endregion

                //Update Settings
                #region UpdateSettings

                cTabUpdateSettings.Text = cResourceManager.LoadString("lblGenSetUpd");
                lblUpdateTitle.Text = cResourceManager.LoadString("lblUpdTitle");
                cbAutoUpdate.Text = cResourceManager.LoadString("lblGenSetUpd2");
                cBtnDownloadUpdateNow.Text = cResourceManager.LoadString("lblUpdNow");
                lblUpdateWeekly.Text = cResourceManager.LoadString("lblUpdWeekly");
                // The subtitle and lblUpdateTitle share "lblUpdTitle".
                lblUpdateSubTitle.Text = cResourceManager.LoadString("lblUpdTitle");

                lblPriorityHigh.Text = cResourceManager.LoadString("lblUpdHigh");
                lblPriorityLow.Text = cResourceManager.LoadString("lblUpdLow");

                lblUpdateDaily.Text = cResourceManager.LoadString("lblUpdDayly");
                lblUpdateSeparator.Text = cResourceManager.LoadString("lblUpdSep");
                lblUpdateInterval.Text = cResourceManager.LoadString("lblUpdInterval");
                lblUpdatePriority.Text = cResourceManager.LoadString("lblUpdPriority");
                lblLastUpdate.Text = cResourceManager.LoadString("lblUpdLast");
                btnSaveUpdateSettings.Text = cResourceManager.LoadString("lblGenSetSave");
                #endregion

                //About
                #region About

                lblAboutTitle.Text = cResourceManager.LoadString("lblGenSetAbout");
                #endregion
                // Prefixes the step text with its number and a space. If the resource for
                // "lblGenSetResetStep1" were "Check", the label would read "1. Check". Steps 2 and
                // 3 follow the same pattern.
                lblCheckUpdatesStep.Text = string.Format("{0} {1}", "1.", cResourceManager.LoadString("lblGenSetResetStep1"));
                lblDownloadUpdatesStep.Text = string.Format("{0} {1}", "2.", cResourceManager.LoadString("lblGenSetResetStep2"));
                lblInstallUpdatesStep.Text = string.Format("{0} {1}", "3.", cResourceManager.LoadString("lblGenSetResetStep3"));
                lblResetTitle.Text = cResourceManager.LoadString("lblGenSetReset");
                cBtnUpdateStop.Text = cResourceManager.LoadString("lblGenSetResetNow");
                lblHelpTitle.Text = cResourceManager.LoadString("lblGenSetHelp");
                lblRemoveStartupExclusion.Text = cResourceManager.LoadString("lblGenSetHelpInfo");

                // Called last, after the captions, and only if none of them threw. Its own
                // exceptions are caught inside it.
                checkRunOnceTaskStatus();
            }
            catch (Exception ex)
            {
                // The log line names the control (its string form), the method and the exception
                // message. The stack trace is not written.
                oUtils.WriteToFile(string.Format("{0} :: LoadStrings() :: {1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Syncs the update-on-startup setting with whether a run-once task exists. Public, so
        /// other code can refresh this state without reloading the captions.
        /// </summary>
        public void checkRunOnceTaskStatus()
        {
            try
            {
                // Existence maps straight to the value passed: true when the task exists, false
                // otherwise.
                if (checkIfRunOnceTaskExists())
                {
                    SetUpdateOnStartupChecked(true);
                }
                else
                {                    
                    SetUpdateOnStartupChecked(false);
                }
            }
            catch (Exception ex)
            {
                // If checkIfRunOnceTaskExists or SetUpdateOnStartupChecked throws,
                // SetUpdateOnStartupChecked does not finish its update, whatever state it had is
                // kept, and only the message is logged.
                oUtils.WriteToFile(string.Format("{0} :: checkRunOnceTaskStatus() :: {1}", this, ex.Message));
            }
        }
    }
}
