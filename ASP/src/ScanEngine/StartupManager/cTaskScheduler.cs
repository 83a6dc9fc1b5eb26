/*
 * Holds the scheduling choices made in the startup manager and turns them into Task Scheduler
 * triggers, or removes an existing task by name. TriggerSettings groups the per-kind flags and
 * settings objects; CreateSchedule reads them and adds a single trigger to a caller-supplied
 * TaskDefinition, while DeleteSchedule searches the root task folder. Daily and weekly triggers
 * take their start time from the static timePicker, so that field has to be set before
 * CreateSchedule is called. Both methods report failure by logging through cSMGlobal.oLogger and
 * returning false instead of throwing.
 */
using Microsoft.Win32.TaskScheduler;
using System;
using System.Security;
using System.Windows.Forms;

namespace ScanEngine.StartupManager

{
    public class cTaskScheduler
    {
        public cTaskScheduler()
        {
        }

        /// <summary>
        /// Per-weekday flags for a weekly schedule; the constructor sizes the array to seven
        /// entries, one per day.
        /// </summary>
        public class TriggerSettingsWeekly
        {
            private bool[] _DaysOfWeek; //array 

            public bool[] DaysOfWeek
            {
                get { return _DaysOfWeek; }
                set { _DaysOfWeek = value; }
            }

            public TriggerSettingsWeekly()
            {
                _DaysOfWeek = new bool[7];
            }
        }

        /// <summary>
        /// Date and enabled state for a one-off run; CreateSchedule copies both onto the
        /// TimeTrigger it builds.
        /// </summary>
        public class TriggerSettingsOneTimeOnly
        {
            private DateTime _Date;
            private bool _Active;

            public DateTime Date
            {
                get { return _Date; }
                set { _Date = value; }
            }

            public bool Active
            {
                get { return _Active; }
                set { _Active = value; }
            }
        }

        public class TriggerSettingsDaily
        {
            private ushort _Interval;

            public ushort Interval
            {
                get { return _Interval; }
                set
                {
                    _Interval = value;
                    if (_Interval < 0)
                        _Interval = 0;
                }
            }
        }

        /// <summary>
        /// Selection flags and settings for one schedule. The b_ flags are independent booleans, so
        /// several can be true at once, and CreateSchedule decides which one wins.
        /// </summary>
        public class TriggerSettings
        {
            //Trigger Selection
            private bool _b_Once;
            private bool _b_Daily;
            private bool _b_Weekly;
            private bool _b_Monthly;
            private bool _b_NoTask;

            //Settings for Each Trigger
            private TriggerSettingsOneTimeOnly _OneTimeOnly;
            private TriggerSettingsDaily _Daily;
            private TriggerSettingsWeekly _Weekly;

            /// <summary>
            /// Bit mask of weekdays that CreateSchedule casts directly to DaysOfTheWeek, where
            /// Sunday is 1 and Monday is 2, so a value of 6 selects Monday and Tuesday.
            /// </summary>
            private int _iWeekCount;

            public TriggerSettings()
            {
 
                _OneTimeOnly = new TriggerSettingsOneTimeOnly();
                _Daily = new TriggerSettingsDaily();
                _Weekly = new TriggerSettingsWeekly();
                _iWeekCount = 0;
            }

            public bool b_Once
            {
                get { return _b_Once; }
                set { _b_Once = value; }
            }

            public bool b_Daily
            {
                get { return _b_Daily; }
                set { _b_Daily = value; }
            }

            public bool b_Weekly
            {
                get { return _b_Weekly; }
                set { _b_Weekly = value; }
            }

            public bool b_Monthly
            {
                get { return _b_Monthly; }
                set { _b_Monthly = value; }
            }

            public bool b_NoTask
            {
                get { return _b_NoTask; }
                set { _b_NoTask = value; }
            }

            public int iWeekCount
            {
                get { return _iWeekCount; }
                set { _iWeekCount = value; }
            }

            public TriggerSettingsOneTimeOnly OneTimeOnly
            {
                get { return _OneTimeOnly; }
                set { _OneTimeOnly = value; }
            }

            public TriggerSettingsDaily Daily
            {
                get { return _Daily; }
                set { _Daily = value; }
            }

            public TriggerSettingsWeekly Weekly
            {
                get { return _Weekly; }
                set { _Weekly = value; }
            }
        }

        /// <summary>
        /// Shared start time for the daily and weekly triggers; being static, it holds one value
        /// for every instance.
        /// </summary>
        public static DateTime timePicker;

        //delete schedule
        public bool DeleteSchedule(string strTaskName)
        {
            // Starts true, so a name that matches no task still counts as success.
            bool isSuccess = true;
            try
            {
                using (TaskService tasksvr = new TaskService())
                {
                    var allTasks = tasksvr.RootFolder.Tasks;
                    // Only the root folder's own tasks are searched, and the loop stops after the
                    // first name match.
                    foreach(var task in allTasks)
                    {
                        if (task.Name == strTaskName)
                        {
                            tasksvr.RootFolder.DeleteTask(strTaskName);
                            break;
                        }
                    }

                    allTasks.Dispose();
                    allTasks = null;
                }
            }
            catch (Exception err)
            {
                isSuccess = false;
                cSMGlobal.oLogger.WriteLog("DeleteSchedule: ", err.Message);
            }
            return isSuccess;
        }

        /// <summary>
        /// Adds at most one trigger, checked in the order daily, once, weekly; if none of those
        /// flags is set (for example only b_Monthly or b_NoTask), nothing is added and true is
        /// returned.
        /// </summary>
        public bool CreateSchedule(ref TriggerSettings oTriggerSettings, ref TaskDefinition oTaskDefinition)
        {
            bool isSuccess = true;
            try
            {
                //daily trigger
                if (oTriggerSettings.b_Daily)
                {
                    using (DailyTrigger oDailyTrigger = new DailyTrigger())
                    {
                        // This inner catch logs a daily failure under its own label, while errors
                        // in the other branches reach the outer catch.
                        try
                        {
                            oDailyTrigger.StartBoundary = timePicker;

                            oTaskDefinition.Triggers.Add(oDailyTrigger);
                        }
                        catch (Exception err)
                        {
                            isSuccess = false;
                            cSMGlobal.oLogger.WriteLog("CreateSchedule Daily: ", err.Message);
                        }
                    }
                }

                //One time only
                else if (oTriggerSettings.b_Once)
                {
                    using (TimeTrigger oTimeTrigger = new TimeTrigger())
                    {
                        // An inactive one-time setting still adds the trigger, only disabled.
                        oTimeTrigger.Enabled = oTriggerSettings.OneTimeOnly.Active;
                        oTimeTrigger.StartBoundary = oTriggerSettings.OneTimeOnly.Date;
                        oTaskDefinition.Triggers.Add(oTimeTrigger);
                    }
                }

                //weekly trigger
                else if (oTriggerSettings.b_Weekly)
                {
                    using (WeeklyTrigger oWeeklyTrigger = new WeeklyTrigger())
                    {
                        oWeeklyTrigger.StartBoundary = timePicker;
                        // The int is narrowed to short before the enum cast, so only its low 16
                        // bits reach the trigger.
                        oWeeklyTrigger.DaysOfWeek = (DaysOfTheWeek)((short)oTriggerSettings.iWeekCount);
                        
                        oTaskDefinition.Triggers.Add(oWeeklyTrigger);
                    }
                }


            }
            catch (Exception err)
            {
                cSMGlobal.oLogger.WriteLog("CreateSchedule: ", err.Message);
                isSuccess = false;
            }

            return isSuccess;
        }
    }
}
