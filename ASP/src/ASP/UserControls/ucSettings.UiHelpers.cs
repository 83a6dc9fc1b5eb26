/*
 * Helpers and small closure classes for the settings control's drive-filter list, updates wizard,
 * tab labels and scheduled-task lookup. The filter helpers fill clbDrives and SysDriveItems from
 * key/value pairs whose int value becomes the checkbox state. The update helpers each change one
 * property of the update page: label text, label layout, progress-bar range and style, stop-button
 * state, or the stage-arrow images for the three eWizardState stages. The nested classes each hold
 * an oThis reference plus the values one UI action needs, and expose parameterless methods that
 * apply those values to this control's labels, progress bars or message boxes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ASP.Properties;
using Microsoft.Win32.TaskScheduler;
using ScanEngine;
using ScanEngine.Core;

namespace ASP.UserControls
{
    public partial class ucSettings : UserControl
    {
        #region TaskScheduler Types


        #endregion

        /// <summary>
        /// Stages of the updates wizard, numbered 0 to 2 in the order they run; each stage has its
        /// own SetXxxStage...Image trio below.
        /// </summary>
        public enum eWizardState
        {
            CheckUpdates = 0,
            DownloadUpdates = 1,
            InstallUpdates = 2
        }

        #region Private Methods

        /// <summary>
        /// Convert.ToBoolean on the int gives false for 0 and true for any other value, so a pair
        /// ("C:\\", 1) is added checked and ("D:\\", 0) unchecked.
        /// </summary>
        private void AddFilterItem(KeyValuePair<string, int> d)
        {
            clbDrives.Items.Add(d.Key, Convert.ToBoolean(d.Value));
        }

        /// <summary>
        /// Registers a drive as a default filter entry with value 1, which later shows as checked.
        /// Always returns true.
        /// </summary>
        private bool AddDefaultFilter(string d)
        {
            SysDriveItems.Add(new KeyValuePair<string, int>(d, 1));
            return true;
        }

        /// <summary>
        /// Adds the pair to both the saved CustomScanItems and the visible list, so the two stay in
        /// the same order as long as items are only added through here.
        /// </summary>
        private void AddCustomScanItem(KeyValuePair<string, int> d)
        {
            cGlobal.dbSettings.CustomScanItems.Add(new KeyValuePair<string, int>(d.Key, d.Value));
            clbDrives.Items.Add(d.Key, Convert.ToBoolean(d.Value));
        }

        /// <summary>
        /// Returns true whatever WriteToFile does, so the result carries no success information.
        /// </summary>
        private bool WriteItemToFile(string d)
        {
            oUtils.WriteToFile(d);
            return true;
        }

        /// <summary>
        /// Makes the same ShowScreen(1, 1, true) call as SharedHandlers.ShowDefaultScreen, but
        /// through this control's oFrmMain instead of Program.MainForm.
        /// </summary>
        private void ShowDefaultScreen()
        {
            oFrmMain.ShowScreen(1,1, true);
        }

        /// <summary>
        /// Enables cBtnDownloadUpdateNow, the download-now button.
        /// </summary>
        private void EnableEventViewerButton()
        {
            cBtnDownloadUpdateNow.Enabled = true;
        }

        /// <summary>
        /// Runs the page script function "JaVisExecuteFunction" in the main form's embedded
        /// browser, passing whatever GetJSPasser returns as its arguments.
        /// </summary>
        private void ShowScriptDialog()
        {
            oFrmMain.webMainWindow.Document.InvokeScript("JaVisExecuteFunction",
                                                            oFrmMain.GetJSPasser());
        }

        private void ClearSpaceLabel()
        {
            lblUpdateSpace.Text = "";
        }

        private void ShowCalculatingText()
        {
            // Text comes from the resource table, so it follows the current UI language.
            lblUpdateSpace.Text = cResourceManager.LoadString("TxtCalculating");
        }

        private void ResetDownloadMinimum()
        {
            // Only the lower bound is reset; Maximum, Value and Style are left as they are.
            prgUpdateTotalProgress.Minimum = 0;
        }

        private void DisableCancelUpdate()
        {
            cBtnUpdateStop.Enabled = false;
        }

        /// <summary>
        /// Switches the total bar to an animated marquee while the download size is still unknown.
        /// </summary>
        private void StartDownloadMarquee()
        {
            prgUpdateTotalProgress.Style = ProgressBarStyle.Marquee;
            prgUpdateTotalProgress.Step = 10;
            // Setting Maximum to 0 first pulls Value (and Minimum, if larger) down to 0, so the
            // bar starts empty once the range is widened back to 100.
            prgUpdateTotalProgress.Maximum = 0;
            prgUpdateTotalProgress.Maximum = 100;
        }

        private void ClearSpaceLabelBeforeDownload()
        {
            lblUpdateSpace.Text = "";
        }

        private void ShowDownloadingText()
        {
            lblUpdateSpace.Text = cResourceManager.LoadString("TxtDownloading");
        }

        private void HideProgressBar()
        {
            prgUpdateProgress.Visible = false;
        }

        private void HideDownloadStatus()
        {
            lblUpdateStatus.Visible = false;
        }

        private void ClearTimeLabel()
        {
            lblUpdateProgressText.Text = string.Empty;
        }

        private void ClearSpaceText()
        {
            lblUpdateSpace.Text = string.Empty;
        }

        /// <summary>
        /// AutoSize must be off before SetEstimateSize, or the label would resize itself to fit its
        /// text and ignore the fixed size.
        /// </summary>
        private void DisableEstimateAutoSize()
        {
            lblUpdateEstimate.AutoSize = false;
        }

        private void SetEstimateSize()
        {
            // Fixed width lets CenterEstimateText center the message across the page rather than
            // around the text's own width.
            lblUpdateEstimate.Size = new Size(529, 22);
        }

        private void SetEstimateLocation()
        {
            // Places the label at (144, 362).
            lblUpdateEstimate.Location = new Point(144, 353 + 9);
        }

        private void CenterEstimateText()
        {
            lblUpdateEstimate.TextAlign = ContentAlignment.MiddleCenter;
        }

        /// <summary>
        /// Puts the space label 130 px right of the estimate label's left edge on the same row;
        /// with the estimate at X = 144 it lands at X = 274.
        /// </summary>
        private void PlaceSpaceLabelWide()
        {
            lblUpdateSpace.Location = new Point(lblUpdateEstimate.Location.X + 120 + 10, lblUpdateEstimate.Location.Y);
        }

        /// <summary>
        /// Same as PlaceSpaceLabelWide but with a 115 px offset; with the estimate at X = 144 it
        /// lands at X = 259.
        /// </summary>
        private void PlaceSpaceLabelNarrow()
        {
            lblUpdateSpace.Location = new Point(lblUpdateEstimate.Location.X + 105 + 10, lblUpdateEstimate.Location.Y);
        }

        private void EnableCancelUpdate()
        {
            cBtnUpdateStop.Enabled = true;
        }

        /// <summary>
        /// Maximum = 0 forces Value to 0 and keeps Minimum at 0, then the bar goes back from
        /// marquee to a continuous fill.
        /// </summary>
        private void ResetDownloadProgress()
        {
            prgUpdateTotalProgress.Maximum = 0;
            prgUpdateTotalProgress.Minimum = 0;
            prgUpdateTotalProgress.Style = ProgressBarStyle.Continuous;
        }

        /// <summary>
        /// Empties the per-item bar by collapsing its maximum to 0, which also pulls Value down to
        /// 0, and restores the continuous style.
        /// </summary>
        private void ResetScanProgress()
        {
            prgUpdateProgress.Maximum = 0;
            prgUpdateProgress.Maximum = 0;
            prgUpdateProgress.Style = ProgressBarStyle.Continuous;
        }

        private void ClearSpaceLabelBeforeVerify()
        {
            lblUpdateSpace.Text = string.Empty;
        }

        private void ShowVerifyingText()
        {
            lblUpdateSpace.Text = cResourceManager.LoadString("TxtVerifyUpdate");
        }

        private void ClearTimeLabelAfterVerify()
        {
            lblUpdateProgressText.Text = string.Empty;
        }

        private void ClearSpaceTextAfterVerify()
        {
            lblUpdateSpace.Text = string.Empty;
        }

        /// <summary>
        /// Calls the tab's click handler directly with null event args, so that handler must not
        /// read its EventArgs.
        /// </summary>
        private void OpenUpdateTab()
        {
            cTabUpdateSettings_Click(this, null);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "MessageBox will be disposed by method")]
        private void ShowNoLatestUpdates()
        {
            cMessageBox.Show(oFrmMain, cResourceManager.LoadString("NoLatestUpdates"),
                             cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
        }

        private void CheckUpdateTabButtonOnCheck()
        {
            cTabUpdateSettings.Checked = true;
        }

        private void ShowUpdateTabPageOnCheck()
        {
            // Selects the sixth page (index 5) of the settings tab control; the same pair of steps
            // is repeated for the check, download, install and finish points of the wizard.
            cTabMainSettings.SelectedIndex = 5;
        }

        private void CheckUpdateTabButtonOnDownload()
        {
            cTabUpdateSettings.Checked = true;
        }

        private void ShowUpdateTabPageOnDownload()
        {
            cTabMainSettings.SelectedIndex = 5;
        }

        private void CheckUpdateTabButtonOnInstall()
        {
            cTabUpdateSettings.Checked = true;
        }

        private void ShowUpdateTabPageOnInstall()
        {
            cTabMainSettings.SelectedIndex = 5;
        }

        private void CheckUpdateTabButtonOnFinish()
        {
            cTabUpdateSettings.Checked = true;
        }

        private void ShowUpdateTabPageOnFinish()
        {
            cTabMainSettings.SelectedIndex = 5;
        }

        private void DisableCancelUpdateOnFinish()
        {
            cBtnUpdateStop.Enabled = false;
        }

        /// <summary>
        /// Check stage: the check arrow gets update_2, download gets update_4 and install gets
        /// update_3.
        /// </summary>
        private void SetCheckStageFirstImage()
        {
            pbCheckUpdatesArrow.Image = Resources.update_2;
        }

        private void SetCheckStageSecondImage()
        {
            pbDownloadUpdatesArrow.Image = Resources.update_4;
        }

        private void SetCheckStageThirdImage()
        {
            pbInstallUpdatesArrow.Image = Resources.update_3;
        }

        /// <summary>
        /// Download stage: check gets update_1, download gets update_2 and install gets update_4,
        /// so update_2 marks the current stage in both the check and download stages.
        /// </summary>
        private void SetDownloadStageFirstImage()
        {
            pbCheckUpdatesArrow.Image = Resources.update_1;
        }

        private void SetDownloadStageSecondImage()
        {
            pbDownloadUpdatesArrow.Image = Resources.update_2;
        }

        private void SetDownloadStageThirdImage()
        {
            pbInstallUpdatesArrow.Image = Resources.update_4;
        }

        /// <summary>
        /// Install stage: check gets update_4, download gets update_1 and install gets update_5.
        /// </summary>
        private void SetInstallStageFirstImage()
        {
            pbCheckUpdatesArrow.Image = Resources.update_4;
        }

        private void SetInstallStageSecondImage()
        {
            pbDownloadUpdatesArrow.Image = Resources.update_1;
        }

        private void SetInstallStageThirdImage()
        {
            pbInstallUpdatesArrow.Image = Resources.update_5;
        }

        private void AddFilterItemFromSettings(KeyValuePair<string, int> d)
        {
            clbDrives.Items.Add(d.Key, Convert.ToBoolean(d.Value));
        }

        /// <summary>
        /// Copies the pair's value as is, unlike AddDefaultPrevFilter, which always stores 1.
        /// </summary>
        private void AddPrevFilterItem(KeyValuePair<string, int> d)
        {
            SysDriveItems.Add(new KeyValuePair<string, int>(d.Key, d.Value));
        }

        private bool AddDefaultPrevFilter(string d)
        {
            SysDriveItems.Add(new KeyValuePair<string, int>(d, 1));
            return true;
        }

        private void AddFilterItemFromPrevious(KeyValuePair<string, int> d)
        {
            clbDrives.Items.Add(d.Key, Convert.ToBoolean(d.Value));
        }

        private void AddFilterItemAfterReset(KeyValuePair<string, int> d)
        {
            clbDrives.Items.Add(d.Key, Convert.ToBoolean(d.Value));
        }

        #endregion

        /// <summary>
        /// Turns DaysOfTheWeek member names into localized day names, appending them to finalDays.
        /// </summary>
        private sealed class DayNameCollector
        {
            /// <summary>
            /// Not created by the constructor; it must be assigned before daysOfWeekExtractor runs.
            /// </summary>
            public List<string> finalDays;

            public DayNameCollector()
            {
            }

            /// <summary>
            /// Enum.Parse throws ArgumentException for text that is not a DaysOfTheWeek name. A
            /// value that parses to a combination of days, or to any member outside the seven
            /// single days, matches no case and adds nothing. Always returns true.
            /// </summary>
            internal bool daysOfWeekExtractor(string x)
            {
                DaysOfTheWeek parsedDayItem = (DaysOfTheWeek) Enum.Parse(typeof (DaysOfTheWeek), x);
                switch (parsedDayItem)
                {
                    case DaysOfTheWeek.Friday:
                        finalDays.Add(cResourceManager.LoadString("CmbDays_Friday"));
                        break;
                    case DaysOfTheWeek.Monday:
                        finalDays.Add(cResourceManager.LoadString("CmbDays_Monday"));
                        break;
                    case DaysOfTheWeek.Tuesday:
                        finalDays.Add(cResourceManager.LoadString("CmbDays_Tuesday"));
                        break;
                    case DaysOfTheWeek.Wednesday:
                        finalDays.Add(cResourceManager.LoadString("CmbDays_Wednesday"));
                        break;
                    case DaysOfTheWeek.Thursday:
                        finalDays.Add(cResourceManager.LoadString("CmbDays_Thursday"));
                        break;
                    case DaysOfTheWeek.Saturday:
                        finalDays.Add(cResourceManager.LoadString("CmbDays_Saturday"));
                        break;
                    case DaysOfTheWeek.Sunday:
                        finalDays.Add(cResourceManager.LoadString("CmbDays_Sunday"));
                        break;
                }
                return true;
            }
        }

        /// <summary>
        /// Holds one static instance and static delegate slots, shared across every ucSettings.
        /// </summary>
        [Serializable]
        private sealed class SharedHandlers
        {
            public static readonly SharedHandlers Instance;
            public static Func<cLanguageSettings, bool> PreferredLanguageFilter;
            public static System.Action ShowDefaultScreenHandler;

            static SharedHandlers()
            {
                Instance = new SharedHandlers();
            }

            public SharedHandlers()
            {
            }

            /// <summary>
            /// True when the language's identifier, cast to int, equals the saved LanguagePref; for
            /// example, an identifier of 1033 matches only when LanguagePref is 1033.
            /// </summary>
            internal bool langExtractor(cLanguageSettings x)
            {
                return (int) x.LangIdentifier == cGlobal.oScanSettings.LanguagePref;
            }

            internal void ShowDefaultScreen()
            {
                Program.MainForm.ShowScreen(1, 1, true);
            }
        }

        /// <summary>
        /// Captures one progress report and the owning control so the per-item progress bar and
        /// message can be updated later from a parameterless call.
        /// </summary>
        private sealed class ScanProgressUpdater
        {
            public cProgressArgs argreport;
            public ucSettings oThis;

            public ScanProgressUpdater()
            {
            }

            /// <summary>
            /// Minimum and then Maximum are set before Value, because a ProgressBar throws when
            /// Value falls outside its current range; a report of Progress 40 with MaxCount 120
            /// fills a third of the bar.
            /// </summary>
            internal void UpdateProgressBar()
            {
                oThis.prgUpdateProgress.Minimum = 0;
                oThis.prgUpdateProgress.Maximum = argreport.MaxCount;
                oThis.prgUpdateProgress.Value = argreport.Progress;
            }

            internal void UpdateMessage()
            {
                oThis.lblUpdateProgressText.Text = argreport.CustomMessage;
            }
        }

        /// <summary>
        /// Like ScanProgressUpdater, but also shows the report's Progress as elapsed seconds in
        /// lblUpdateStatus.
        /// </summary>
        private sealed class TimedProgressUpdater
        {
            public cProgressArgs argreport;
            public ucSettings oThis;

            public TimedProgressUpdater()
            {
            }

            internal void UpdateProgressBar()
            {
                oThis.prgUpdateProgress.Minimum = 0;
                oThis.prgUpdateProgress.Maximum = argreport.MaxCount;
                oThis.prgUpdateProgress.Value = argreport.Progress;
            }

            internal void UpdateElapsedTime()
            {
                // Reads Progress as tenths: Progress 37 gives "3.7" followed by the localized
                // seconds suffix, and Progress 5 gives "0.5".
                oThis.lblUpdateStatus.Text = String.Format("{0}.{1}",
                                                    argreport.
                                                        Progress/10,
                                                    argreport.
                                                        Progress%10) +
                                      cResourceManager.
                                          LoadString("TxtSeconds");
            }

            internal void UpdateMessage()
            {
                oThis.lblUpdateProgressText.Text = argreport.CustomMessage;
            }
        }

        /// <summary>
        /// Applies a report to the total download bar and the estimate label instead of the
        /// per-item controls.
        /// </summary>
        private sealed class DownloadProgressUpdater
        {
            public cProgressArgs argreport;
            public ucSettings oThis;

            public DownloadProgressUpdater()
            {
            }

            internal void UpdateMessage()
            {
                oThis.lblUpdateEstimate.Text = argreport.CustomMessage;
            }

            /// <summary>
            /// Maximum is set before Value so the new Value is checked against the new range;
            /// Minimum is left at whatever the reset helpers last set.
            /// </summary>
            internal void UpdateProgressBar()
            {
                oThis.prgUpdateTotalProgress.Maximum = argreport.MaxCount;
                oThis.prgUpdateTotalProgress.Value = argreport.Progress;
            }
        }

        /// <summary>
        /// Carries a message for the estimate label; StatusMessageSetterAlt below does exactly the
        /// same.
        /// </summary>
        private sealed class StatusMessageSetter
        {
            public string Message;
            public ucSettings oThis;

            public StatusMessageSetter()
            {
            }

            internal void ShowMessage()
            {
                oThis.lblUpdateEstimate.Text = Message;
            }
        }

        private sealed class StatusMessageSetterAlt
        {
            public string Message;
            public ucSettings oThis;

            public StatusMessageSetterAlt()
            {
            }

            internal void ShowMessage()
            {
                oThis.lblUpdateEstimate.Text = Message;
            }
        }

        /// <summary>
        /// Shows Message in an OK-only information box owned by the main form, titled with the
        /// product name.
        /// </summary>
        private sealed class InfoMessageShower
        {
            public string Message;
            public ucSettings oThis;

            public InfoMessageShower()
            {
            }

            internal void ShowMessage()
            {
                cMessageBox.Show(oThis.oFrmMain, Message,
                                 cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
            }
        }

        /// <summary>
        /// Asks a Yes/No question about available updates and keeps the answer in Result for the
        /// caller to read after ShowPrompt returns.
        /// </summary>
        private sealed class UpdatePromptDialog
        {
            public DialogResult Result;
            public UpdatePromptScope Scope;

            public UpdatePromptDialog()
            {
            }

            internal void ShowPrompt()
            {
                // Scope must be set first. NewUpdateAvailable picks the "NewUpdates" text; any
                // other status picks "NewLicenseUpdates".
                Result = cMessageBox.Show(Scope.oThis.oFrmMain,
                                          cResourceManager.LoadString(Scope.UpdateStatus == cEnums.eUpdateStatus.NewUpdateAvailable?"NewUpdates":"NewLicenseUpdates"),
                                          cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.YesNo,
                                          cMessageBox.CMIcon.Information);
            }
        }

        /// <summary>
        /// Holds the update status and owning control shared by UpdatePromptDialog.
        /// </summary>
        private sealed class UpdatePromptScope
        {
            public cEnums.eUpdateStatus UpdateStatus;
            public ucSettings oThis;

            public UpdatePromptScope()
            {
            }
        }

        /// <summary>
        /// Styles the three section labels so the selected one uses clrText/fntText and the other
        /// two use the hover pair. Each SelectX group has six methods, a back color and a font for
        /// each label, and all six must run for the labels to be fully restyled.
        /// </summary>
        private sealed class TabLabelStyler
        {
            /// <summary>
            /// Style given to the selected label.
            /// </summary>
            public Color clrText;
            public Font fntText;
            /// <summary>
            /// Style given to the two labels that are not selected.
            /// </summary>
            public Color clrTextHover;
            public Font fntTextHover;
            public ucSettings oThis;

            public TabLabelStyler()
            {
            }

            internal void SelectGeneral_GeneralBackColor()
            {
                oThis.lblGenSett.BackColor = clrText;
            }

            internal void SelectGeneral_GeneralFont()
            {
                oThis.lblGenSett.Font = fntText;
            }

            internal void SelectGeneral_DiskBackColor()
            {
                oThis.lblDiskType.BackColor = clrTextHover;
            }

            internal void SelectGeneral_DiskFont()
            {
                oThis.lblDiskType.Font = fntTextHover;
            }

            internal void SelectGeneral_BuildBackColor()
            {
                oThis.lblBuildNo.BackColor = clrTextHover;
            }

            internal void SelectGeneral_BuildFont()
            {
                oThis.lblBuildNo.Font = fntTextHover;
            }

            internal void SelectDisk_GeneralBackColor()
            {
                oThis.lblGenSett.BackColor = clrTextHover;
            }

            internal void SelectDisk_GeneralFont()
            {
                oThis.lblGenSett.Font = fntTextHover;
            }

            internal void SelectDisk_DiskBackColor()
            {
                oThis.lblDiskType.BackColor = clrText;
            }

            internal void SelectDisk_DiskFont()
            {
                oThis.lblDiskType.Font = fntText;
            }

            internal void SelectDisk_BuildBackColor()
            {
                oThis.lblBuildNo.BackColor = clrTextHover;
            }

            internal void SelectDisk_BuildFont()
            {
                oThis.lblBuildNo.Font = fntTextHover;
            }

            internal void SelectBuild_GeneralBackColor()
            {
                oThis.lblGenSett.BackColor = clrTextHover;
            }

            internal void SelectBuild_GeneralFont()
            {
                oThis.lblGenSett.Font = fntTextHover;
            }

            internal void SelectBuild_DiskBackColor()
            {
                oThis.lblDiskType.BackColor = clrTextHover;
            }

            internal void SelectBuild_DiskFont()
            {
                oThis.lblDiskType.Font = fntTextHover;
            }

            internal void SelectBuild_BuildBackColor()
            {
                oThis.lblBuildNo.BackColor = clrText;
            }

            internal void SelectBuild_BuildFont()
            {
                oThis.lblBuildNo.Font = fntText;
            }
        }

        /// <summary>
        /// Finds a scheduled task by name, ignoring case.
        /// </summary>
        private sealed class TaskNameMatcher
        {
            public string taskName;

            public TaskNameMatcher()
            {
            }

            /// <summary>
            /// Both names are lowercased before comparing, so "ScanTask" matches "scantask";
            /// taskName must be set first, since ToLower on a null string throws.
            /// </summary>
            internal bool IsMatch(Task x)
            {
                return x.Name.ToLower() == taskName.ToLower();
            }
        }
    }
}
