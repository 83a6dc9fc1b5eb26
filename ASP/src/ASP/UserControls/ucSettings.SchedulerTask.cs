/*
 * Registers a weekly quick-scan task with the Windows Task Scheduler, records the chosen weekday
 * in a local database table, formats a task trigger for display, reacts to the schedule radio
 * buttons, applies general settings, and starts a background definition update.
 * SetQuickScanSchedular builds a TaskDefinition from the weekday checkboxes and today's weekday.
 * It passes the definition through cTaskScheduler.CreateSchedule, registers it under
 * cGlobal.GetScanSchedularID, then calls Create_TaskScheduler_Object and showScheduleTime. State
 * is shared through cGlobal.oScanSettings, cGlobal.oScheduleSettings and the static
 * cTaskScheduler.timePicker. cBtnDownloadUpdateNow_Click locks the controls and passes its sender
 * to backgroundWorker1; UpdateDefinitions, with a DoWork signature, installs any pending offer and
 * then calls UpdateSignatures.
 */
namespace ASP.UserControls
{
    using Microsoft.Win32;
    using Microsoft.Win32.TaskScheduler;
    using ScanEngine;
    using ScanEngine.Core;
    using ScanEngine.Updator;
    using ScanEngine.Utils;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.ServiceProcess;
    using System.Text;
    using System.Windows.Forms;

    public partial class ucSettings : UserControl
    {
        public void SetQuickScanSchedular()
        {
            // If the scheduler service is not running and StartService fails, the method returns
            // before creating anything, and no settings are saved.
            if ((cTaskScheduler.GetSchedulerServiceStatus() != ServiceControllerStatus.Running) && !StartService(StringDecoder.Decode(-1485153344 ^ -99951926 ^ 1566963360), 500))
            {
                return;
            }
            // The service is disposed in the finally block, so it is released on every path,
            // including the early return further down.
            TaskService service = new TaskService();
            string taskName = string.Empty;
            int tmpvalue = 0;
            try
            {
                taskName = cGlobal.GetScanSchedularID();
                DateTime now = DateTime.Now;
                TaskDefinition definition = service.NewTask();
                definition.RegistrationInfo.Author = Environment.UserName;
                definition.RegistrationInfo.Description = taskName;
                definition.Principal.LogonType = TaskLogonType.InteractiveToken;
                cTaskScheduler scheduler = new cTaskScheduler();
                // timePicker is static, so the value seven days ahead is visible to every
                // cTaskScheduler, not just the scheduler created above.
                cTaskScheduler.timePicker = DateTime.Now.AddDays(7.0);
                cTaskScheduler.TriggerSettings settings = new cTaskScheduler.TriggerSettings();
                // Indexes 0 to 6 follow the checkboxes from Monday to Sunday.
                settings.Weekly.DaysOfWeek[0] = this.cbMonday.Checked;
                settings.Weekly.DaysOfWeek[1] = this.cbTuesday.Checked;
                settings.Weekly.DaysOfWeek[2] = this.cbWednesday.Checked;
                settings.Weekly.DaysOfWeek[3] = this.cbThursday.Checked;
                settings.Weekly.DaysOfWeek[4] = this.cbFriday.Checked;
                settings.Weekly.DaysOfWeek[5] = this.cbSaturday.Checked;
                settings.Weekly.DaysOfWeek[6] = this.cbSunday.Checked;
                // Convert.ToString on a DayOfWeek gives the enum name, which does not depend on
                // culture. Each branch sets a different single bit from 1 to 0x40. If no string
                // matches, tmpvalue stays 0, and the check inside the Get_UpdateTime block returns
                // without registering a task.
                if (Convert.ToString(now.DayOfWeek) == StringDecoder.Decode(unchecked(-(-1560332194)) ^ 1561706318))
                {
                    tmpvalue = 2;
                }
                else if (Convert.ToString(now.DayOfWeek) == StringDecoder.Decode(unchecked(-999323517 + -680788371) ^ -1680933364))
                {
                    tmpvalue = 4;
                }
                else if (Convert.ToString(now.DayOfWeek) == StringDecoder.Decode(-1678505463 ^ -1679723769))
                {
                    tmpvalue = 8;
                }
                else if (Convert.ToString(now.DayOfWeek) == StringDecoder.Decode(771561922 ^ 770203878))
                {
                    tmpvalue = 0x10;
                }
                else if (Convert.ToString(now.DayOfWeek) == StringDecoder.Decode(823446777 ^ 822195649))
                {
                    tmpvalue = 0x20;
                }
                else if (Convert.ToString(now.DayOfWeek) == StringDecoder.Decode(-1057532355 ^ -1058918539))
                {
                    tmpvalue = 0x40;
                }
                else if (Convert.ToString(now.DayOfWeek) == StringDecoder.Decode(unchecked(-(1888403455)) ^ -1889257123))
                {
                    tmpvalue = 1;
                }
                // iWeekCount receives the single-bit weekday value, not a count of weeks.
                settings.iWeekCount = tmpvalue;
                // The current hour goes through a string into Daily.Interval. Hours run from 0 to
                // 23, so the parse always fits a ushort; at 14:30 the value is 14.
                settings.Daily.Interval = ushort.Parse(now.Hour.ToString());
                // Only the weekly flag is set, so CreateSchedule is given the weekly mode alone.
                settings.b_Daily = false;
                settings.b_Weekly = true;
                settings.b_Once = false;
                settings.b_NoTask = false;
                if (this.Get_UpdateTime(now))
                {
                    // This return leaves the try block, so finally still disposes the service, but
                    // the save of the scan settings below is skipped.
                    if (tmpvalue.Equals(0) && settings.b_Weekly)
                    {
                        return;
                    }
                    definition.Principal.LogonType = TaskLogonType.InteractiveToken;
                    // Run levels exist only from Windows Vista on (major version 6), so older
                    // systems keep the default run level.
                    if (Environment.OSVersion.Version.Major > 5)
                    {
                        definition.Principal.RunLevel = TaskRunLevel.Highest;
                    }
                    // CreateSchedule receives both settings and definition by ref. The action is
                    // added and the task registered only when it returns true.
                    if (scheduler.CreateSchedule(ref settings, ref definition))
                    {
                        string path = cGlobal.GetAppExeName();
                        string arguments = StringDecoder.Decode(unchecked(-(-446253823)) ^ 445395649);
                        // The task starts the application's own executable with fixed arguments
                        // and no working directory.
                        definition.Actions.Add(new ExecAction(path, arguments, null));
                        string unicodeString = taskName;
                        // Round-tripping through UTF-16 gives back the same text for well-formed
                        // strings, so str5 equals taskName in the normal case.
                        byte[] bytes = Encoding.Unicode.GetBytes(unicodeString.ToCharArray());
                        string str5 = Encoding.Unicode.GetString(bytes);
                        // With this overload of the TaskScheduler library, registering under a
                        // name that already exists updates that task.
                        service.RootFolder.RegisterTaskDefinition(str5, definition);
                        this.bScheduleTaskExists = true;
                        // Stores the weekday bit and the current time in the local database, so
                        // the database row follows the task that was just registered.
                        this.Create_TaskScheduler_Object(tmpvalue, now);
                        Task task2 = service.RootFolder.Tasks[taskName];
                        // Reads the registered task back by name, so the stored schedule time is
                        // the next run time that the scheduler itself computed.
                        cGlobal.oScheduleSettings.PbScheduleTime = task2.NextRunTime;
                    }
                }
                // These settings are written even when Get_UpdateTime returned false. AutoLaunch
                // is set true just before the check, so the startup-list removal branch is not
                // reached here.
                cGlobal.oScanSettings.AutoScan = false;
                cGlobal.oScanSettings.AutoLaunch = true;
                cGlobal.oScanSettings.AutoSendLogs = true;
                if (cGlobal.oScanSettings.AutoLaunch)
                {
                    cGlobal.oScanSettings.AddInStartupList();
                }
                else
                {
                    cGlobal.oScanSettings.RemoveFromStartupList();
                }
                cGlobal.oScanSettings.SaveGeneralSettings();
                this.showScheduleTime();
            }
            catch (Exception exception)
            {
                // Errors are only logged. The caller gets no sign that scheduling failed, and
                // bScheduleTaskExists stays as it was.
                this.oUtils.WriteToFile(string.Format(StringDecoder.Decode(653430021 ^ 652735593), this, exception.Message));
            }
            finally
            {
                service.Dispose();
                service = null;
            }
        }

        /// <summary>
        /// Rebuilds the single schedule row in the local database. The row holds a weekday flag for
        /// each day, the bit value passed in as taskDayCount, a status and the formatted schedule
        /// time.
        /// </summary>
        private void Create_TaskScheduler_Object(int taskDayCount, DateTime oSchTime)
        {
            try
            {
                // Opens the connection that the doesTableExist and deleteData calls below rely on.
                this.oSQL.CreateConnection(this.oUtils.getAppDataApplicationPath(), StringDecoder.Decode(-333013728 ^ -332140028), false, true);
                // number is the constant 3, so the number != 0 test further down always passes.
                int number = 3;
                // Each day variable is 1 only when oSchTime's weekday name equals its decoded
                // string, and 0 otherwise.
                int monday = Convert.ToString(oSchTime.DayOfWeek) == StringDecoder.Decode(unchecked(-438769567 - -989188028) ^ 551272689) ? 1 : 0;
                int tuesday = Convert.ToString(oSchTime.DayOfWeek) == StringDecoder.Decode(500094941 ^ 500936481) ? 1 : 0;
                int wednesday = Convert.ToString(oSchTime.DayOfWeek) == StringDecoder.Decode(-1568416047 ^ -1567184929) ? 1 : 0;
                int thursday = Convert.ToString(oSchTime.DayOfWeek) == StringDecoder.Decode(771561922 ^ 770203878) ? 1 : 0;
                int friday = Convert.ToString(oSchTime.DayOfWeek) == StringDecoder.Decode(~-977893054 ^ 979111813) ? 1 : 0;
                int saturday = Convert.ToString(oSchTime.DayOfWeek) == StringDecoder.Decode(738548383 ^ 739255255) ? 1 : 0;
                int sunday = Convert.ToString(oSchTime.DayOfWeek) == StringDecoder.Decode(500094941 ^ 500936321) ? 1 : 0;
                int status = 2;
                // When the first table is missing, a stored statement is run through deleteData,
                // which is used here for any statement without results.
                if (!this.oSQL.doesTableExist(StringDecoder.Decode(-1763742402 ^ -1765146112)))
                {
                    string sqlQuery = StringDecoder.Decode(2103547359 ^ 2104818311);
                    this.oSQL.deleteData(sqlQuery);
                }
                // The stored statement runs first and the new row is written after it, so the
                // table keeps one current row.
                if (this.oSQL.doesTableExist(StringDecoder.Decode(-1383952478 >> 5 ^ -42370237)))
                {
                    this.oSQL.deleteData(StringDecoder.Decode(1814829144 ^ 1815702022));
                    if (number != 0)
                    {
                        // Every value joined into this statement is an int or the formatted
                        // oSchTime, so only numbers and that date text enter the SQL.
                        this.oSQL.deleteData((StringDecoder.Decode(1814829144 ^ 1815702216) + number + StringDecoder.Decode(1412857638 >> 1 ^ 706426215) + monday + StringDecoder.Decode(-1592306582 ^ -1592303970) + tuesday + StringDecoder.Decode(-1181498797 ^ -1181497177) + wednesday + StringDecoder.Decode(671882308 ^ 671880880) + thursday + StringDecoder.Decode(-(1558793891) ^ -1558791255) + friday + StringDecoder.Decode(-1057532355 ^ -1057530679) + saturday + StringDecoder.Decode(-(1503152969) ^ -1503150525) + sunday + StringDecoder.Decode(-1763742402 ^ -1763743798) + taskDayCount + StringDecoder.Decode(-1160610222 + 343204730 ^ -817403080) + status + StringDecoder.Decode(-1678505463 ^ -1679722063) + oSchTime.ToString(StringDecoder.Decode(500094941 ^ 500933661)) + StringDecoder.Decode(1397735473 + -1405578337 ^ -6479830)));
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures, including connection errors, are logged with the message only and not
                // rethrown.
                this.oUtils.WriteToFile(string.Format(StringDecoder.Decode(-1485153344 ^ -99951926 ^ 1566962952), ex.Message));
            }
        }

        /// <summary>
        /// Builds a display string from a task's first trigger, using a localized label and the
        /// trigger's start time.
        /// </summary>
        private string GetFormattedDate(TaskDefinition td)
        {
            string str = string.Empty;
            // The definition must have at least one trigger; the lookup goes through the indexer
            // with no count check.
            Trigger trigger = td.Triggers[0];
            // Trigger types other than Daily, Time and Weekly fall through and return an empty
            // string.
            switch (trigger.TriggerType)
            {
                case TaskTriggerType.Daily:
                    str = string.Format(StringDecoder.Decode(2103547359 ^ 2104814693), ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(unchecked(-1906651211 + -890961319) ^ 1495967606)), trigger.StartBoundary.ToShortTimeString());
                    break;

                case TaskTriggerType.Time:
                    str = string.Format(StringDecoder.Decode(unchecked(898870951 - 260848809) ^ 638715972), ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(132520241 ^ 133393573)), trigger.StartBoundary.ToString(StringDecoder.Decode(-1666077320 ^ -1666919256)));
                    break;

                case TaskTriggerType.Weekly:
                {
                    string str3 = string.Empty;
                    // For a weekly trigger, DaysOfWeek.ToString() gives the flag names joined with
                    // commas, for example "Monday, Friday".
                    str3 = ((WeeklyTrigger) td.Triggers[0]).DaysOfWeek.ToString();
                    str = string.Format(StringDecoder.Decode(-922477473 >> 1 ^ -459835499), ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(25756063 ^ 1130769025 ^ 1123704530)), trigger.StartBoundary.ToShortTimeString(), str3);
                    break;
                }
            }
            return str;
        }

        /// <summary>
        /// Returns true when the schedule is not a one-time schedule. For a one-time schedule, it
        /// returns true only when the given time, after formatting, is later than now.
        /// </summary>
        private bool Get_UpdateTime(DateTime dtSelValue)
        {
            bool flag = true;
            // Both times are formatted and parsed back with the current culture, so the comparison
            // uses only the parts of the date and time that the format strings keep.
            DateTime time = Convert.ToDateTime(DateTime.Now.ToString(StringDecoder.Decode(unchecked(771501344 - -1042954463) ^ 1815289845)));
            dtSelValue = Convert.ToDateTime(dtSelValue.ToString(StringDecoder.Decode(350728350 >> 2 ^ 86808109)));
            flag = DateTime.Compare(dtSelValue, time) > 0;
            // For daily, weekly or no schedule, the comparison is overridden and the result is
            // always true.
            if (this.rbScheduleOnce.Checked.Equals(false))
            {
                flag = true;
            }
            return flag;
        }

        private void showScheduleTime()
        {
            // The return value is discarded, and the service created below is not used by
            // LoadScheduleSettings.
            cGlobal.GetScanSchedularID();
            TaskService service = new TaskService();
            try
            {
                // Refreshes the displayed schedule from the stored settings after a task has been
                // registered.
                this.LoadScheduleSettings();
            }
            catch (Exception exception)
            {
                // The same exception is written twice, with two different format strings.
                this.oUtils.WriteToFile(string.Format(StringDecoder.Decode(1412857638 >> 1 ^ 705581473), this, exception.Message));
                this.oUtils.WriteToFile(string.Format(StringDecoder.Decode(1082092156 ^ 1080692808), this, exception.Message));
            }
            finally
            {
                service.Dispose();
                service = null;
            }
        }

        /// <summary>
        /// When daily is selected, only the time picker stays enabled, and all seven weekday boxes
        /// are cleared.
        /// </summary>
        private void ScheduleTime_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rbScheduleDaily.Checked)
            {
                this.dtpScheduleDate.Enabled = false;
                this.dtpScheduleTime.Enabled = true;
                // The locals exist only to allow the chained assignment below; they refer to the
                // same checkboxes.
                CheckBox btnMonday = this.cbMonday;
                CheckBox btnTuesday = this.cbTuesday;
                CheckBox btnWednesday = this.cbWednesday;
                CheckBox btnThursday = this.cbThursday;
                CheckBox btnFriday = this.cbFriday;
                this.cbSaturday.Checked = this.cbSunday.Checked = false;
                btnMonday.Checked = btnTuesday.Checked = btnWednesday.Checked = btnThursday.Checked = btnFriday.Checked = false;
            }
            // CheckedChanged fires both for the radio button that gains the check and for the one
            // that loses it, so the buttons are refreshed on either change.
            this.UpdateButtons_CheckedChanged(sender, e);
        }

        /// <summary>
        /// A one-time schedule needs both a date and a time, so both pickers are enabled and the
        /// weekday boxes are cleared.
        /// </summary>
        private void ScheduleOnce_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rbScheduleOnce.Checked)
            {
                this.dtpScheduleDate.Enabled = this.dtpScheduleTime.Enabled = true;
                CheckBox btnMonday = this.cbMonday;
                CheckBox btnTuesday = this.cbTuesday;
                CheckBox btnWednesday = this.cbWednesday;
                CheckBox btnThursday = this.cbThursday;
                CheckBox btnFriday = this.cbFriday;
                this.cbSaturday.Checked = this.cbSunday.Checked = false;
                btnMonday.Checked = btnTuesday.Checked = btnWednesday.Checked = btnThursday.Checked = btnFriday.Checked = false;
            }
            this.UpdateButtons_CheckedChanged(sender, e);
        }

        /// <summary>
        /// Despite its name, this handler acts on rbScheduleWeekly. It disables the date picker,
        /// resets the time to now, and clears every weekday, so the user picks the days afresh.
        /// </summary>
        private void ScheduleNow_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rbScheduleWeekly.Checked)
            {
                this.dtpScheduleDate.Enabled = false;
                this.dtpScheduleTime.Value = DateTime.Now;
                CheckBox btnMonday = this.cbMonday;
                CheckBox btnTuesday = this.cbTuesday;
                CheckBox btnWednesday = this.cbWednesday;
                CheckBox btnThursday = this.cbThursday;
                CheckBox btnFriday = this.cbFriday;
                this.cbSaturday.Checked = this.cbSunday.Checked = false;
                btnMonday.Checked = btnTuesday.Checked = btnWednesday.Checked = btnThursday.Checked = btnFriday.Checked = false;
            }
            this.UpdateButtons_CheckedChanged(sender, e);
        }

        /// <summary>
        /// Selecting no schedule clears the weekdays but leaves the pickers' enabled state as it
        /// is.
        /// </summary>
        private void ScheduleOther_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rbScheduleNone.Checked)
            {
                CheckBox btnMonday = this.cbMonday;
                CheckBox btnTuesday = this.cbTuesday;
                CheckBox btnWednesday = this.cbWednesday;
                CheckBox btnThursday = this.cbThursday;
                CheckBox btnFriday = this.cbFriday;
                this.cbSaturday.Checked = this.cbSunday.Checked = false;
                btnMonday.Checked = btnTuesday.Checked = btnWednesday.Checked = btnThursday.Checked = btnFriday.Checked = false;
            }
            this.UpdateButtons_CheckedChanged(sender, e);
        }

        /// <summary>
        /// Rebuilds the exit-on-close options each time it is called, and binds the language list
        /// only on the first call.
        /// </summary>
        public void LoadGeneralSettings()
        {
            try
            {
                this.cmbExitOnClose.Items.Clear();
                // Each localized option has a placeholder that is replaced by the product name.
                this.cmbExitOnClose.Items.Add(ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(-1232852422 - -1425936398 ^ 194461896)).Replace(StringDecoder.Decode(unchecked(-502446338 - 1737064397) ^ 2056762341), ScanEngine.cGlobal.GetProductNameFromDesc()));
                this.cmbExitOnClose.Items.Add(ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(~-1733767837 ^ 1732397118)).Replace(StringDecoder.Decode(-922477473 >> 1 ^ -459900165), ScanEngine.cGlobal.GetProductNameFromDesc()));
                // The index always resets to 1 here, whatever the saved setting.
                // ValidateGeneralSettings turns index 1 into ExitOnClose true.
                this.cmbExitOnClose.SelectedIndex = 1;
                // Binding only while DataSource is null stops a later call from rebinding the list
                // and losing the selection.
                if (this.cmbLanguages.DataSource == null)
                {
                    this.cmbLanguages.DataSource = cGlobal.oScanSettings.LanguageDetails;
                    this.cmbLanguages.DisplayMember = StringDecoder.Decode(171726644 ^ 170470896);
                    this.cmbLanguages.ValueMember = StringDecoder.Decode(-1096277310 ^ -1094887396);
                }
                this.cmbLanguages.SelectedItem = cGlobal.oScanSettings.CurrentLangSettings;
            }
            catch (Exception exception)
            {
                this.oUtils.WriteToFile(string.Format(StringDecoder.Decode(-1597011679 ^ -1596263457), this.Name, exception.Message));
            }
        }

        /// <summary>
        /// Applies the general settings from the controls. A language change asks the user to
        /// restart; other changes are saved at once.
        /// </summary>
        private void ValidateGeneralSettings(object sender, EventArgs e)
        {
            try
            {
                // The chained assignment gives the automatic-update menu item and the AutoUpdate
                // setting the same checkbox value.
                this.oFrmMain.mItem_Automatic_Update.Enabled = cGlobal.oScanSettings.AutoUpdate = this.cbAutoUpdate.Checked;
                // The selection index 0 or 1 becomes false or true for both the global exit flag
                // (the setting's setter copies it) and the saved setting.
                cGlobal.oScanSettings.ExitOnClose = Convert.ToBoolean(this.cmbExitOnClose.SelectedIndex);
                cGlobal.oScanSettings.ScanCompressedFile = this.cbScanCompressedFiles.Checked;
                // The language branch runs only when the selected value differs from the current
                // language's identifier.
                if (Convert.ToInt32(this.cmbLanguages.SelectedValue) != ((int) cGlobal.oScanSettings.CurrentLangSettings.LangIdentifier))
                {
                    cGlobal.oScanSettings.LanguagePref = Convert.ToInt32(this.cmbLanguages.SelectedValue);
                    // First throws if no language has the selected identifier. The exception is
                    // caught below and logged, with the preference already changed.
                    cGlobal.oScanSettings.CurrentLangSettings = cGlobal.oScanSettings.LanguageDetails.Where(lang => ((int)lang.LangIdentifier == cGlobal.oScanSettings.LanguagePref)).First();
                    cGlobal.oScanSettings.LanguageCode = cGlobal.oScanSettings.CurrentLangSettings.NameAbbv.ToLower();
                    // If the user answers No, the new language stays in memory but is not saved or
                    // written to the registry.
                    DialogResult result = cMessageBox.Show(this.oFrmMain, ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(-1517749292 ^ -1516486762)), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.YesNo, cMessageBox.CMIcon.Question);
                    if (result == DialogResult.Yes)
                    {
                        // The state of the M0xL4rvfwM checkbox sets the error-reporting flag
                        // before the settings are saved.
                        cGlobal.blnErrorReporting = this.M0xL4rvfwM.Checked;
                        cGlobal.oScanSettings.SaveGeneralSettings();
                        cGlobal.oScanSettings.SetLanguageInRegistry();
                        cGlobal.bExitOnClose = true;
                        cGlobal.blnScanInProgress = false;
                        cGlobal.cVendorErrors.Clear();
                        cGlobal.SetValueInRegistry(StringDecoder.Decode(unchecked(-(-610458122)) ^ 611720824), 1, RegistryValueKind.DWord);
                        // Application.Restart launches a new instance, and Environment.Exit(1)
                        // then ends this process even if forms are still open.
                        Application.Restart();
                        Environment.Exit(1);
                    }
                }
                else
                {
                    cGlobal.blnErrorReporting = this.M0xL4rvfwM.Checked;
                    // The confirmation appears only when SaveGeneralSettings reports success.
                    if (cGlobal.oScanSettings.SaveGeneralSettings())
                    {
                        cMessageBox.Show(this.oFrmMain, ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(-519730429 << 5 ^ 547625002)), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
                    }
                }
            }
            catch (Exception exception)
            {
                this.oUtils.WriteToFile(string.Format(StringDecoder.Decode(1678354426 ^ 1679613106), this, exception.Message));
            }
        }

        /// <summary>
        /// Starts the definition update on backgroundWorker1. The main form's controls are locked
        /// first when the sender is the update button or the help menu item, or when no database
        /// version is loaded yet.
        /// </summary>
        public void cBtnDownloadUpdateNow_Click(object sender, EventArgs e)
        {
            try
            {
                this.bControlsLocked = false;
                // A DATABASE_VERSION of 0 forces the lock even when another sender starts the
                // update.
                if (((sender is cMultiResButton) || (cGlobal.DATABASE_VERSION == 0)) || (sender is ScanEngine.Core.cEnums.eOpenHelpMenuItem))
                {
                    cGlobal.blnStopScanBtn = true;
                    this.bControlsLocked = true;
                    this.oFrmMain.DiableEnableControls(true, 5);
                }
                // Disabling the button stops a second click while the worker runs, and
                // StartScanAfterUpdate is cleared for this run.
                if (sender is cMultiResButton)
                {
                    (sender as cMultiResButton).Enabled = this.StartScanAfterUpdate = false;
                }
                // The sender becomes the worker's argument. RunWorkerAsync throws
                // InvalidOperationException if the worker is still busy, and that is caught and
                // logged below.
                this.backgroundWorker1.RunWorkerAsync(sender);
            }
            catch (Exception exception)
            {
                this.oUtils.WriteToFile(string.Format(StringDecoder.Decode(344880603 ^ 345706053), this, exception.Message));
            }
        }

        /// <summary>
        /// Runs an offer install when one is pending, then updates the signatures unless that
        /// install was aborted.
        /// </summary>
        private void UpdateDefinitions(object sender, DoWorkEventArgs e)
        {
            try
            {
                ScanEngine.Core.cEnums.eDownloadStatus downloadAborted = ScanEngine.Core.cEnums.eDownloadStatus.DownloadSucessFull;
                cGlobal.blnStopScanBtn = true;
                bool flag = true;
                // The set-up-now offer is checked before the try-now offer, so at most one of them
                // is installed per run.
                if (cGlobal.blnOfferUpdate && cGlobal.blnSetUpNowOffer)
                {
                    downloadAborted = this.Download_Install_PROffer();
                    // The pending update list is replaced with an empty one after an offer
                    // install, whatever its outcome.
                    this.oUpdator.LsUpdates = new List<cUpdateDetails>();
                    if (downloadAborted == ScanEngine.Core.cEnums.eDownloadStatus.DownloadAborted)
                    {
                        flag = false;
                    }
                }
                else if (cGlobal.blnOfferUpdate && cGlobal.blnTryNowOffer)
                {
                    string offerSetUpFile = CUtils.oTryNowOffers.TryNowOffer2;
                    downloadAborted = this.Download_Install_DPFOffer(offerSetUpFile);
                    this.oUpdator.LsUpdates = new List<cUpdateDetails>();
                    if (downloadAborted == ScanEngine.Core.cEnums.eDownloadStatus.DownloadAborted)
                    {
                        flag = false;
                    }
                }
                // flag is false only when downloadAborted is DownloadAborted, so both conditions
                // block the signature update in the same case.
                if (!(downloadAborted == ScanEngine.Core.cEnums.eDownloadStatus.DownloadAborted) && flag)
                {
                    // After an offer install, the controls are disabled again with bControlsLocked
                    // cleared before the signatures are updated.
                    if (cGlobal.blnOfferUpdate)
                    {
                        cGlobal.blnStopScanBtn = true;
                        this.bControlsLocked = false;
                        this.oFrmMain.DiableEnableControls(true, 5);
                    }
                    this.UpdateSignatures(e);
                }
                if (cGlobal.blnOfferUpdate && (UpdFrmMain.lsUpdatingVendors != null))
                {
                    // The vendor list box is cleared through ControlExtensions.UIThread because
                    // this method can run off the UI thread.
                    ControlExtensions.UIThread(UpdFrmMain.lsUpdatingVendors, () => UpdFrmMain.lsUpdatingVendors.Items.Clear());
                }
                // The offer flag is cleared so the next update skips the offers. An exception
                // earlier in the block leaves the flag set.
                cGlobal.blnOfferUpdate = false;
            }
            catch (Exception exception)
            {
                this.oUtils.WriteToFile(string.Format(StringDecoder.Decode(-1151103840 >> 2 ^ -288515888), this, exception.Message));
            }
        }
    }
}
