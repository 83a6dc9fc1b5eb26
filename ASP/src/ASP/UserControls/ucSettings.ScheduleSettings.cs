/*
 * Loads, describes and applies the scan schedule shown in this settings control.
 * LoadScheduleSettings reads a stored schedule row from a SQLite table into radio buttons, day
 * check boxes and the date and time pickers. GetScheduleDescription turns a stored type, day mask
 * and time into the next-run label text, and as a side effect writes the schedule kind to the
 * registry settings. btnApplySchedule_Click works the other way: it checks the scheduler service,
 * builds trigger settings from the controls, registers or deletes the scheduled task, and saves
 * the general settings. The bScheduleTaskExists field is set on load and kept in step by apply,
 * and it decides whether choosing no schedule deletes a task.
 */
using ASP;
using Microsoft.Win32.TaskScheduler;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SQLite;
using System.Globalization;
using System.ServiceProcess;
using System.Text;
using System.Windows.Forms;
using ScanEngine;
using ScanEngine.Core;
using Microsoft.Win32;
using System.Linq;
using ScanEngine.Utils;
using ScanEngine.Data;
using Task = Microsoft.Win32.TaskScheduler.Task;
using Action = Microsoft.Win32.TaskScheduler.Action;

namespace ASP.UserControls
{
    public partial class ucSettings : UserControl
    {
        #region "Class Level Declarations"
        /// <summary>
        /// The members take the implicit values 0 to 8 in declaration order.
        /// ConvertTaskTypeToComboIndex parses an integer into this enum, so reordering or inserting
        /// members changes which number maps to which schedule option.
        /// </summary>
        public enum TASK_TRIGGER_TYPE
        {
            TASK_EVENT_TRIGGER_AT_NEVER,
            TASK_TIME_TRIGGER_ONCE,
            TASK_TIME_TRIGGER_DAILY,
            TASK_TIME_TRIGGER_WEEKLY,
            TASK_TIME_TRIGGER_MONTHLYDATE,
            TASK_TIME_TRIGGER_MONTHLYDOW,
            TASK_EVENT_TRIGGER_ON_IDLE,
            TASK_EVENT_TRIGGER_AT_SYSTEMSTART,
            TASK_EVENT_TRIGGER_AT_LOGON
        }


        #endregion





        /// <summary>
        /// Defaults are set first, so a missing table, an empty result or a failed read leaves no
        /// schedule and the deep scan option selected. A run-once schedule whose time has already
        /// passed is deleted, and the method then reloads itself.
        /// </summary>
        private void LoadScheduleSettings()
        {
            // Holds the type of the last row read. It stays 0 when nothing is read, and that later
            // selects the never description.
            int scheduleType = 0;
            this.rbScheduleNone.Checked = true;
            this.rbScheduleDeepScan.Checked = true;
            DateTime time = DateTime.Now;
            try
            {
                this.oSQL.CreateConnection(this.oUtils.getAppDataApplicationPath(), StringDecoder.Decode(unchecked(-(-610458122)) ^ 611824942), false, true);
                if (this.oSQL.doesTableExist(StringDecoder.Decode(~-1181088091 ^ 1181783652)))
                {
                    // Column positions used below: 1 is the schedule type, 2 to 8 are the
                    // Monday-to-Sunday flags, 9 is the day mask, 10 is the scan type and 11 is the
                    // scheduled date and time.
                    string sql = StringDecoder.Decode(unchecked(-1367986671 - -1195638321) ^ -173057846);
                    SQLiteDataReader reader = this.oSQL.SelectDataReader(sql);
                    while (reader.Read())
                    {
                        if (reader[1] != null)
                        {
                            scheduleType = Convert.ToInt32(reader[1]);
                            // Any positive stored type marks a schedule as already registered.
                            // btnApplySchedule_Click relies on this flag to decide whether a task has to
                            // be deleted.
                            if (scheduleType > 0)
                            {
                                this.bScheduleTaskExists = true;
                            }
                            // Stored types 1, 2 and 3 select once, daily and weekly. Any other
                            // value, including 0, falls back to no schedule.
                            switch (scheduleType)
                            {
                                case 1:
                                    this.rbScheduleOnce.Checked = true;
                                    break;

                                case 2:
                                    this.rbScheduleDaily.Checked = true;
                                    break;

                                case 3:
                                    this.rbScheduleWeekly.Checked = true;
                                    break;

                                default:
                                    this.rbScheduleNone.Checked = true;
                                    break;
                            }
                        }
                        // scheduleDays stays 0 unless weekly is selected, so only weekly rows pass
                        // a day mask to GetScheduleDescription.
                        int scheduleDays = 0;
                        if (this.rbScheduleWeekly.Checked)
                        {
                            if (reader[2] != null)
                            {
                                // A day flag counts as set only when it equals 1; any other number
                                // clears the box.
                                this.cbMonday.Checked = Convert.ToInt32(reader[2]) == 1;
                            }
                            if (reader[3] != null)
                            {
                                this.cbTuesday.Checked = Convert.ToInt32(reader[3]) == 1;
                            }
                            if (reader[4] != null)
                            {
                                this.cbWednesday.Checked = Convert.ToInt32(reader[4]) == 1;
                            }
                            if (reader[5] != null)
                            {
                                this.cbThursday.Checked = Convert.ToInt32(reader[5]) == 1;
                            }
                            if (reader[6] != null)
                            {
                                this.cbFriday.Checked = Convert.ToInt32(reader[6]) == 1;
                            }
                            if (reader[7] != null)
                            {
                                this.cbSaturday.Checked = Convert.ToInt32(reader[7]) == 1;
                            }
                            if (reader[8] != null)
                            {
                                this.cbSunday.Checked = Convert.ToInt32(reader[8]) == 1;
                            }
                            // Column 9 is read as the combined day mask, in the layout built by
                            // btnApplySchedule_Click (Sunday 1, Monday 2 up to Saturday 64). For
                            // example, Monday and Friday give 34.
                            scheduleDays = Convert.ToInt32(reader[9]);
                        }
                        // Scan type 2 selects quick scan. Type 1 clears custom scan, so the deep
                        // scan default set at the start stays selected. Any other value selects
                        // custom scan.
                        if (reader[10] != null)
                        {
                            if (Convert.ToInt32(reader[10]) == 2)
                            {
                                this.rbScheduleQuickScan.Checked = true;
                            }
                            else
                            {
                                this.rbScheduleCustomScan.Checked = Convert.ToInt32(reader[10]) != 1;
                            }
                        }
                        if (reader[11] != null)
                        {
                            // One stored value feeds both pickers: the date picker shows its date
                            // part and the time picker its time part, and btnApplySchedule_Click
                            // recombines the two.
                            time = Convert.ToDateTime(reader[11]);
                            this.dtpScheduleDate.Value = time;
                            this.dtpScheduleTime.Value = time;
                        }
                        // The label is rebuilt for each row read. Each call also writes the
                        // schedule kind and saves the registry settings.
                        this.lblScheduleNextRun.Text = this.GetScheduleDescription(scheduleType, scheduleDays, time) + StringDecoder.Decode(unchecked(-(-446253823)) ^ 445499093);
                    }
                    this.oSQL.oConnection.Close();
                    // A run-once time behind the clock counts as expired. For example, with a
                    // stored 09:00 and a current time of 09:05, the difference is 300 seconds,
                    // which is greater than 0, so the task is deleted.
                    if (scheduleType == 1)
                    {
                        try
                        {
                            if (DateTime.Now.Subtract(time).TotalSeconds > 0.0)
                            {
                                new ScanEngine.Core.cTaskScheduler().DeleteSchedule(cGlobal.GetScheduleName());
                                this.rbScheduleNone.Checked = true;
                                this.Create_TaskScheduler_Object(0, time);
                                // The nested call reads the table again from the start. It takes
                                // this branch again only while the stored row is still type 1 with
                                // a past time.
                                this.LoadScheduleSettings();
                                this.oSQL.oConnection.Close();
                                return;
                            }
                        }
                        catch (Exception exception)
                        {
                            this.oUtils.WriteToFile(string.Format(StringDecoder.Decode(~-1733767837 ^ 1732396578), exception.Message));
                        }
                    }
                }
                // The save button is disabled after a load. This line is skipped when the expired
                // branch returns, but the nested call has already run it.
                this.btnSaveScheduleSettings.Enabled = false;
                if (scheduleType == 0)
                {
                    // Type 8 matches no description case, so the default resource text is shown.
                    // Read as a TaskTriggerType number, 8 is Boot, which the converters map to
                    // SCHEDULE_NEVER.
                    this.lblScheduleNextRun.Text = this.GetScheduleDescription(8, 0, DateTime.MinValue);
                }
            }
            catch (Exception exception2)
            {
                this.oUtils.WriteToFile(string.Format(StringDecoder.Decode(-2113917145 << 3 ^ 269749252), exception2.Message));
            }
        }

        /// <summary>
        /// Builds the readable schedule text and also stores the schedule kind and this control's
        /// window handle in the registry settings, then saves them. Errors are logged rather than
        /// rethrown, and whatever description was built before the error is still returned.
        /// </summary>
        private string GetScheduleDescription(int iScheduleType, int iScheduleDays, DateTime dtScheduleTime)
        {
            string description = cResourceManager.LoadString(StringDecoder.Decode(328398774 ^ 327651506));
            try
            {
                TaskTriggerType triggerType;
                TASK_TRIGGER_TYPE taskTriggerType;
                // Types 1, 2 and 3 are the run-once, daily and weekly values stored in the table.
                // The ScheduleType set in each case is overwritten after the switch by the mapping
                // chain.
                switch (iScheduleType)
                {
                    case 2:
                        description = string.Format(StringDecoder.Decode(1470400210 ^ 1471280054), cResourceManager.LoadString(StringDecoder.Decode(-1742265733 ^ -309494344 ^ 1975462587)), dtScheduleTime.ToShortTimeString());
                        cGlobal.oRegistrySettings.ScheduleType = ScanEngine.Core.cEnums.SCHEDULE_OPTIONS.SCHEDULE_DAILY;
                        break;

                    case 1:
                        // The culture's full date-time pattern is used, so a run-once description
                        // includes the date as well as the time.
                        string shortDatePattern = CultureInfo.CurrentCulture.DateTimeFormat.FullDateTimePattern;
                        description = string.Format(StringDecoder.Decode(-443967993 ^ -442703005), cResourceManager.LoadString(StringDecoder.Decode(unchecked(-438769567 - -989188028) ^ 551275913)), dtScheduleTime.ToString(shortDatePattern));
                        cGlobal.oRegistrySettings.ScheduleType = ScanEngine.Core.cEnums.SCHEDULE_OPTIONS.SCHEDULE_RUNONCE;
                        break;

                    case 3:
                    {
                        string weekDaysString = string.Empty;
                        WeeklyTrigger trigger = new WeeklyTrigger();
                        // DaysOfTheWeek uses the same bit layout as the mask built in
                        // btnApplySchedule_Click. The cast to short keeps only the low 16 bits, which
                        // covers the 7 day bits (at most 127).
                        trigger.DaysOfWeek = (DaysOfTheWeek)((short)iScheduleDays);
                        // For example, a mask of 10 is Monday plus Wednesday before
                        // GetWeekDaysString formats it.
                        weekDaysString = this.GetWeekDaysString(trigger.DaysOfWeek);
                        description = string.Format(StringDecoder.Decode(259822052 ^ 258597962), cResourceManager.LoadString(StringDecoder.Decode(-370716931 ^ -1930687403 ^ 1696479076)), dtScheduleTime.ToShortTimeString(), weekDaysString);
                        cGlobal.oRegistrySettings.ScheduleType = ScanEngine.Core.cEnums.SCHEDULE_OPTIONS.SCHEDULE_WEEKLY;
                        break;
                    }

                    // Type 0, type 8 and any unknown type leave the default description text
                    // unchanged.
                    default:
                        cGlobal.oRegistrySettings.ScheduleType = ScanEngine.Core.cEnums.SCHEDULE_OPTIONS.SCHEDULE_NEVER;
                        break;
                }
                // The number is parsed as a TaskTriggerType value: 1 is Time, 2 is Daily and 3 is
                // Weekly. Trace for 3: Weekly becomes TASK_TIME_TRIGGER_WEEKLY, whose ordinal 3
                // becomes SCHEDULE_WEEKLY, so the result agrees with the assignment in the switch.
                triggerType = (TaskTriggerType)Enum.Parse(typeof(TaskTriggerType), iScheduleType.ToString());
                taskTriggerType = this.ConvertCHashEnumToCppScheduleType(triggerType);
                cGlobal.oRegistrySettings.ScheduleType = this.ConvertTaskTypeToComboIndex((int)taskTriggerType);
                // Reading Handle creates the control's window handle if it does not exist yet.
                cGlobal.oRegistrySettings.TOOLHWND = Convert.ToUInt32(this.Handle.ToInt32());
                cGlobal.oRegistrySettings.SaveScheduleSettings();
                if (cGlobal.lsCommandLineArgs.Count > 0)
                {
                    cGlobal.lsCommandLineArgs.Contains(StringDecoder.Decode(-333013728 ^ -332251620));
                }
            }
            catch (Exception exception)
            {
                this.oUtils.WriteToFile(string.Format(StringDecoder.Decode(-598337110 ^ -599561152), exception.Message));
            }
            return description;
        }

        /// <summary>
        /// Only Time, Daily, Weekly, Monthly, MonthlyDOW and Logon have a match. Every other
        /// library value, including Event, Idle and Boot, gives TASK_EVENT_TRIGGER_AT_NEVER.
        /// </summary>
        public TASK_TRIGGER_TYPE ConvertCHashEnumToCppScheduleType
        (
            TaskTriggerType nScheduleType
        )
        {
            var result = TASK_TRIGGER_TYPE.TASK_EVENT_TRIGGER_AT_NEVER;

            switch (nScheduleType)
            {
                case TaskTriggerType.Daily:
                    result = TASK_TRIGGER_TYPE.TASK_TIME_TRIGGER_DAILY;
                    break;

                case TaskTriggerType.Logon:
                    result = TASK_TRIGGER_TYPE.TASK_EVENT_TRIGGER_AT_LOGON;
                    break;

                case TaskTriggerType.Monthly:
                    result = TASK_TRIGGER_TYPE.TASK_TIME_TRIGGER_MONTHLYDATE;
                    break;

                case TaskTriggerType.MonthlyDOW:
                    result = TASK_TRIGGER_TYPE.TASK_TIME_TRIGGER_MONTHLYDOW;
                    break;

                case TaskTriggerType.Time:
                    result = TASK_TRIGGER_TYPE.TASK_TIME_TRIGGER_ONCE;
                    break;

                case TaskTriggerType.Weekly:
                    result = TASK_TRIGGER_TYPE.TASK_TIME_TRIGGER_WEEKLY;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Takes the ordinal of a TASK_TRIGGER_TYPE as an int and groups it into the once, daily
        /// and weekly options. The monthly, idle, startup and logon triggers all map to a custom
        /// option.
        /// </summary>
        public ScanEngine.Core.cEnums.SCHEDULE_OPTIONS ConvertTaskTypeToComboIndex(int nScheduleType)
        {
            ScanEngine.Core.cEnums.SCHEDULE_OPTIONS result = ScanEngine.Core.cEnums.SCHEDULE_OPTIONS.SCHEDULE_NEVER;
            // Enum.Parse accepts numeric strings outside 0 to 8 without error. Such numbers, like
            // 0 itself, reach the default branch and give SCHEDULE_NEVER.
            switch ((ucSettings.TASK_TRIGGER_TYPE)Enum.Parse(typeof(ucSettings.TASK_TRIGGER_TYPE), nScheduleType.ToString()))
            {
                case ucSettings.TASK_TRIGGER_TYPE.TASK_TIME_TRIGGER_ONCE:
                    result = ScanEngine.Core.cEnums.SCHEDULE_OPTIONS.SCHEDULE_RUNONCE;
                    return result;
                case ucSettings.TASK_TRIGGER_TYPE.TASK_TIME_TRIGGER_DAILY:
                    result = ScanEngine.Core.cEnums.SCHEDULE_OPTIONS.SCHEDULE_DAILY;
                    return result;
                case ucSettings.TASK_TRIGGER_TYPE.TASK_TIME_TRIGGER_WEEKLY:
                    result = ScanEngine.Core.cEnums.SCHEDULE_OPTIONS.SCHEDULE_WEEKLY;
                    return result;
                case ucSettings.TASK_TRIGGER_TYPE.TASK_TIME_TRIGGER_MONTHLYDATE:
                case ucSettings.TASK_TRIGGER_TYPE.TASK_TIME_TRIGGER_MONTHLYDOW:
                case ucSettings.TASK_TRIGGER_TYPE.TASK_EVENT_TRIGGER_ON_IDLE:
                case ucSettings.TASK_TRIGGER_TYPE.TASK_EVENT_TRIGGER_AT_SYSTEMSTART:
                case ucSettings.TASK_TRIGGER_TYPE.TASK_EVENT_TRIGGER_AT_LOGON:
                    result = ScanEngine.Core.cEnums.SCHEDULE_OPTIONS.SCHEDULE_CUSTOM;
                    return result;
                default:
                    return result;
            }
        }

        /// <summary>
        /// The all-days value is formatted from seven localized resource strings. Any other set
        /// starts from the enum's own text, for example "Monday, Friday" for mask 34, and the
        /// finalDays entries collected by DayNameCollector are joined into the result when there
        /// are any.
        /// </summary>
        public string GetWeekDaysString(DaysOfTheWeek oDaysofWeek)
        {
            // input is also the fallback result: when nothing is collected, or an exception is
            // logged, the enum's own text is returned.
            string input = oDaysofWeek.ToString();
            try
            {
                if (oDaysofWeek == DaysOfTheWeek.AllDays)
                {
                    input = string.Format(StringDecoder.Decode(-1592306582 ^ -1593695680), new object[]
                    {
                        cResourceManager.LoadString(StringDecoder.Decode(653430021 ^ 652733217)),
                        cResourceManager.LoadString(StringDecoder.Decode(677268302 ^ 676015472)),
                        cResourceManager.LoadString(StringDecoder.Decode(-2108662080 << 6 ^ -1811753384)),
                        cResourceManager.LoadString(StringDecoder.Decode(350728350 >> 2 ^ 86805077)),
                        cResourceManager.LoadString(StringDecoder.Decode(771561922 ^ 770211662)),
                        cResourceManager.LoadString(StringDecoder.Decode(-1428534436 >> 4 ^ -88554989)),
                        cResourceManager.LoadString(StringDecoder.Decode(2016477902 ^ -547169534 ^ -1488535796))
                    });
                }
                else
                {
                    ucSettings.DayNameCollector dayNames = new ucSettings.DayNameCollector();
                    dayNames.finalDays = new List<string>();
                    // The boolean result of All is discarded; All stops at the first piece for
                    // which daysOfWeekExtractor returns false. Every piece after the first keeps
                    // the space that follows each comma in the enum text.
                    Enumerable.All<string>(input.Split(new char[]
                    {
                        ','
                    }), new Func<string, bool>(dayNames.daysOfWeekExtractor));
                    if (dayNames.finalDays.Count > 0)
                    {
                        input = string.Join(StringDecoder.Decode(unchecked(-1906651211 + -890961319) ^ 1495966846), dayNames.finalDays.ToArray());
                    }
                }
            }
            catch (Exception ex)
            {
                // The log line includes this control's string form and the message, and the error
                // does not reach the caller.
                this.oUtils.WriteToFile(string.Format(StringDecoder.Decode(-1592306582 ^ -1593695726), this, ex.Message));
            }
            return input;
        }

        /// <summary>
        /// Returns true only when both the start and the wait for Running complete without an
        /// exception. Before that, a registry key built from a decoded prefix and the service name
        /// is opened. When one of its values reads 4, an external command that includes the service
        /// name is run first.
        /// </summary>
        public bool StartService(string serviceName, int timeoutMilliseconds)
        {
            bool result = false;
            try
            {
                RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(StringDecoder.Decode(815968476 << 4 ^ 171867006) + serviceName, true);
                if (registryKey != null)
                {
                    // A missing value converts to 0 here, so only a value of exactly 4 runs the
                    // command.
                    if (Convert.ToInt32(registryKey.GetValue(StringDecoder.Decode(-1572039277 ^ -1571167595))) == 4)
                    {
                        this.oUtils.ExecuteProcess(StringDecoder.Decode(-1883532264 ^ -1884364020), StringDecoder.Decode(unchecked(-(1888403455)) ^ -1889257699) + serviceName + StringDecoder.Decode(~-1733767837 ^ 1732396466), false, true, true);
                    }
                    registryKey.Close();
                }
                // Start throws if the service cannot be started, and WaitForStatus throws when
                // Running is not reached within the timeout. Both cases land in the catch and
                // leave the result false.
                ServiceController serviceController = new ServiceController(serviceName);
                TimeSpan timeout = TimeSpan.FromMilliseconds((double)timeoutMilliseconds);
                serviceController.Start();
                serviceController.WaitForStatus(ServiceControllerStatus.Running, timeout);
                result = true;
            }
            catch (Exception ex)
            {
                this.oUtils.WriteToFile(string.Format(StringDecoder.Decode(-410084309 ^ -409212063), this, ex.Message));
            }
            return result;
        }

        /// <summary>
        /// Order of steps: check the scheduler service, build trigger settings from the controls,
        /// delete, create or reject the task, then save the general settings unless an earlier
        /// branch has returned.
        /// </summary>
        private void btnApplySchedule_Click(object sender, EventArgs e)
        {
            // If the user declines, or the service does not reach Running within 500 ms, the click
            // ends without changing the task or the general settings.
            if (ScanEngine.Core.cTaskScheduler.GetSchedulerServiceStatus() != ServiceControllerStatus.Running)
            {
                if (DialogResult.Yes == cMessageBox.Show(this.oFrmMain, cResourceManager.LoadString(StringDecoder.Decode(-2096884639 ^ -2096012313)), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.YesNo, cMessageBox.CMIcon.Information))
                {
                    if (!this.StartService(StringDecoder.Decode(25756063 ^ 1130769025 ^ 1123703988), 500))
                    {
                        cMessageBox.Show(this.oFrmMain, cResourceManager.LoadString(StringDecoder.Decode(852102032 << 6 ^ -1298689090)), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Error);
                        return;
                    }
                }
                else
                {
                    return;
                }
            }

            var taskService = new TaskService();
            string szTaskName = "";
            int nWeekCount = 0;
            try
            {
                szTaskName = cGlobal.GetScheduleName();
                // The date comes from the date picker and the time of day from the time picker,
                // matching how LoadScheduleSettings fills both from one value. Milliseconds are
                // dropped.
                var scheduleTime = new DateTime(dtpScheduleDate.Value.Year, dtpScheduleDate.Value.Month, dtpScheduleDate.Value.Day, dtpScheduleTime.Value.Hour, dtpScheduleTime.Value.Minute, dtpScheduleTime.Value.Second);

                var oTaskDefinition = taskService.NewTask();
                oTaskDefinition.RegistrationInfo.Author = Environment.UserName;
                oTaskDefinition.RegistrationInfo.Description = szTaskName;
                oTaskDefinition.Principal.LogonType = TaskLogonType.InteractiveToken;

                // Create a new TaskScheduler class instance
                var objTaskScheduler = new ScanEngine.Core.cTaskScheduler();
                // This is a static field, so the value is seen by every cTaskScheduler instance,
                // not only by objTaskScheduler.
                ScanEngine.Core.cTaskScheduler.timePicker = dtpScheduleTime.Value;

                var oSettings = new ScanEngine.Core.cTaskScheduler.TriggerSettings();

                if (rbScheduleWeekly.Checked) // weekly
                {
                    // In the settings array, index 0 is Monday and index 6 is Sunday, while the
                    // mask below puts Sunday in the lowest bit.
                    oSettings.Weekly.DaysOfWeek[0] = cbMonday.Checked;
                    oSettings.Weekly.DaysOfWeek[1] = cbTuesday.Checked;
                    oSettings.Weekly.DaysOfWeek[2] = cbWednesday.Checked;
                    oSettings.Weekly.DaysOfWeek[3] = cbThursday.Checked;
                    oSettings.Weekly.DaysOfWeek[4] = cbFriday.Checked;
                    oSettings.Weekly.DaysOfWeek[5] = cbSaturday.Checked;
                    oSettings.Weekly.DaysOfWeek[6] = cbSunday.Checked;
                    // Builds the mask in the DaysOfTheWeek layout that LoadScheduleSettings reads
                    // back. For example, Monday, Wednesday and Sunday give 2 + 8 + 1 = 11, and all
                    // seven days give 127.
                    if (cbMonday.Checked)
                    {
                        nWeekCount = nWeekCount + 2;
                    }
                    if (cbTuesday.Checked)
                    {
                        nWeekCount = nWeekCount + 4;
                    }
                    if (cbWednesday.Checked)
                    {
                        nWeekCount = nWeekCount + 8;
                    }
                    if (cbThursday.Checked)
                    {
                        nWeekCount = nWeekCount + 16;
                    }
                    if (cbFriday.Checked)
                    {
                        nWeekCount = nWeekCount + 32;
                    }
                    if (cbSaturday.Checked)
                    {
                        nWeekCount = nWeekCount + 64;
                    }
                    if (cbSunday.Checked)
                    {
                        nWeekCount = nWeekCount + 1;
                    }
                    oSettings.iWeekCount = nWeekCount;
                    // The hour of the chosen time is stored as the daily interval; for a 14:30
                    // schedule that is 14.
                    oSettings.Daily.Interval = ushort.Parse(scheduleTime.Hour.ToString());
                }
                if (rbScheduleOnce.Checked) // one time scan
                {
                    oSettings.OneTimeOnly.Active = rbScheduleOnce.Checked;
                    oSettings.OneTimeOnly.Date = scheduleTime;
                }
                oSettings.b_Daily = rbScheduleDaily.Checked;
                oSettings.b_Weekly = rbScheduleWeekly.Checked;
                oSettings.b_Once = rbScheduleOnce.Checked;
                oSettings.b_NoTask = rbScheduleNone.Checked;

                // bScheduleTask starts true, so a schedule that passes the checks below is
                // registered; only the delete branch clears it.
                bool bScheduleTask = true;
                bool bSaveSettingsStatus;
                // Choosing "no schedule" deletes the task only when one was known to exist
                // (bScheduleTaskExists). Otherwise there is nothing to remove and only the general settings
                // are saved.
                if (rbScheduleNone.Checked)
                {
                    // if user unchecks tasks, then remove the task
                    if (this.bScheduleTaskExists)
                    {
                        // The task is deleted by name before the flag is cleared. The user sees
                        // the deletion message only here, not when no task existed.
                        objTaskScheduler.DeleteSchedule(szTaskName);
                        bScheduleTask = false;
                        bScheduleTaskExists = false;
                        this.Create_TaskScheduler_Object(nWeekCount, scheduleTime);
                        cGlobal.oRegistrySettings.PbScheduleTime = DateTime.MinValue;
                        cMessageBox.Show(this.oFrmMain, cResourceManager.LoadString(StringDecoder.Decode(-127386213 ^ -126006677)), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
                    }
                }
                else if (Get_UpdateTime(scheduleTime)) // make sure something has been configured
                {
                    // A weekly schedule with no day checked has a mask of 0 and is rejected before
                    // any task is built.
                    if (nWeekCount.Equals(0) && oSettings.b_Weekly)
                    {
                        cMessageBox.Show(this.oFrmMain, cResourceManager.LoadString(StringDecoder.Decode(~1413628343 ^ -1415002536)), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
                        return;
                    }
                    if (bScheduleTaskExists)
                    {
                        bScheduleTask = true;
                    }

                    if (bScheduleTask)
                    {
                        oTaskDefinition.Principal.LogonType = TaskLogonType.InteractiveToken;
                        // The highest run level is requested only when the OS major version is
                        // above 5.
                        if (Environment.OSVersion.Version.Major > 5)
                        {
                            oTaskDefinition.Principal.RunLevel = TaskRunLevel.Highest;
                        }
                        // The action is added only after CreateSchedule succeeds on the definition
                        // passed by ref. If it returns false, no task is registered and no message
                        // appears, but the general settings are still saved below.
                        if (objTaskScheduler.CreateSchedule(ref oSettings, ref oTaskDefinition))
                        {
                            var szAppName = cGlobal.GetProductNameFromDesc();
                            // This argument is used when neither custom scan nor quick scan is
                            // selected.
                            var szScanType = StringDecoder.Decode(25756063 ^ 1130769025 ^ 1123701560);
                            if (rbScheduleCustomScan.Checked)
                            {
                                szScanType = StringDecoder.Decode(unchecked(-1642608713 - -1159531346) ^ -484332741);
                            }
                            else if (rbScheduleQuickScan.Checked)
                            {
                                szScanType = StringDecoder.Decode(350728350 >> 2 ^ 86807577);
                            }
                            // The action runs the program named by the product description with
                            // the chosen argument and no working directory.
                            oTaskDefinition.Actions.Add(new ExecAction(szAppName, szScanType, null));
                            var strTaskName = szTaskName;
                            byte[] arr = Encoding.Unicode.GetBytes(strTaskName.ToCharArray());
                            string szTaskUUID = Encoding.Unicode.GetString(arr);

                            // bScheduleTaskExists is set after registration, so a later
                            // no-schedule choice knows there is a task to delete.
                            taskService.RootFolder.RegisterTaskDefinition(szTaskUUID, oTaskDefinition);
                            bScheduleTaskExists = true;
                            this.Create_TaskScheduler_Object(nWeekCount, scheduleTime);


                            // The task is looked up again by szTaskName to read its NextRunTime,
                            // which is stored in the registry settings.
                            var oTask = taskService.RootFolder.Tasks[szTaskName];
                            cGlobal.oRegistrySettings.PbScheduleTime = oTask.NextRunTime;
                            cMessageBox.Show(this.oFrmMain, cResourceManager.LoadString(StringDecoder.Decode(1311872188 ^ 1311042806)), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
                        }
                    }
                }
                else if (rbScheduleOnce.Checked)
                {
                    // Reached when a run-once time fails Get_UpdateTime; settings are not saved.
                    // Daily and weekly schedules that fail the same check fall through and save
                    // the general settings without changing the task.
                    cMessageBox.Show(this.oFrmMain, cResourceManager.LoadString(StringDecoder.Decode(unchecked(-(-936430171)) ^ 935703081)), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Error);
                    return;
                }
                // Saved on every path that reaches here, whether a task was created, deleted or
                // left as it was.
                cGlobal.oScanSettings.AutoScan = cbAutoScan.Checked;
                cGlobal.oScanSettings.AutoLaunch = cbAutoLaunch.Checked;
                if (cGlobal.oScanSettings.AutoLaunch)
                {
                    cGlobal.oScanSettings.AddInStartupList();
                }
                else
                {
                    cGlobal.oScanSettings.RemoveFromStartupList();
                }
                bSaveSettingsStatus = cGlobal.oScanSettings.SaveGeneralSettings();
                // Shown only when no task exists after this click and the general settings were
                // saved. After a deletion, it follows the deletion message.
                if (!bScheduleTaskExists & bSaveSettingsStatus)
                {
                    cMessageBox.Show(this.oFrmMain, cResourceManager.LoadString(StringDecoder.Decode(2070861245 << 5 ^ 1842335722)), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
                }
                this.showScheduleTime();
                return;
            }
            catch (Exception ex)
            {
                this.oUtils.WriteToFile(string.Format(StringDecoder.Decode(845942179 >> 2 ^ 210664398), this, ex.Message));
                return;
            }
            finally {
                // This runs on every exit after the TaskService is created, including the returns
                // for a weekly mask of 0 and for a rejected run-once time, and after a logged
                // exception.
                taskService.Dispose();
                taskService = null;
            }
        }
    }
}
