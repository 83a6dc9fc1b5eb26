/*
 * Creates, deletes and inspects Windows Task Scheduler tasks through the
 * Microsoft.Win32.TaskScheduler wrapper. TriggerSettings describes which trigger to build, and
 * CreateSchedule turns it into one trigger on a caller-supplied TaskDefinition without registering
 * anything. ApplySchedule and CreateScheduleforMidnight each fill one-time settings and a new
 * definition, call CreateSchedule, then register the task in the root folder under
 * cGlobal.GetScheduleName() plus a suffix. The static timePicker is shared state: those two
 * methods set it, and the daily and weekly branches of CreateSchedule read it as their start time.
 * Failures are logged through CUtils.WriteToFile and reported as false.
 */
using Microsoft.Win32.TaskScheduler;
using ScanEngine.Utils;
using System;
using System.Linq;
using System.ServiceProcess;

namespace ScanEngine.Core
{
    public class cTaskScheduler
    {
        /// <summary>
        /// Seven day flags, all false after construction; the setter stores whatever array it is
        /// given without checking its length.
        /// </summary>
        public class TriggerSettingsWeekly
        {
            private bool[] _DaysOfWeek;

            public bool[] DaysOfWeek
            {
                get
                {
                    return _DaysOfWeek;
                }

                set
                {
                    _DaysOfWeek = value;
                }
            }

            public TriggerSettingsWeekly()
            {
                _DaysOfWeek = new bool[7];
            }
        }

        /// <summary>
        /// Until set, Date is DateTime.MinValue and Active is false; CreateSchedule copies them
        /// onto the one-time trigger's StartBoundary and Enabled.
        /// </summary>
        public class TriggerSettingsOneTimeOnly
        {
            private DateTime _Date;
            private bool _Active;

            public DateTime Date
            {
                get
                {
                    return _Date;
                }

                set
                {
                    _Date = value;
                }
            }

            public bool Active
            {
                get
                {
                    return _Active;
                }

                set
                {
                    _Active = value;
                }
            }
        }

        /// <summary>
        /// An unsigned interval that starts at 0; the daily trigger built in CreateSchedule takes
        /// only its start time, from timePicker.
        /// </summary>
        public class TriggerSettingsDaily
        {
            private ushort _Interval;

            public ushort Interval
            {
                get
                {
                    return _Interval;
                }

                set
                {
                    _Interval = value;
                    if (_Interval < 0)
                        _Interval = 0;
                }
            }
        }

        /// <summary>
        /// CreateSchedule checks b_Daily, then b_Once, then b_Weekly and builds only the first one
        /// that is true; if none is true, no trigger is added and the call still returns true.
        /// </summary>
        public class TriggerSettings
        {
            private bool _Once;
            private bool _Daily;
            private bool _Monthly;
            private bool _Logon;
            private bool _Weekly;
            private TriggerSettingsOneTimeOnly _OneTimeOnly;
            private TriggerSettingsDaily _Daily1;
            private TriggerSettingsWeekly _Weekly1;
            private int _WeekInterval;

            public bool b_Once
            {
                get
                {
                    return _Once;
                }

                set
                {
                    _Once = value;
                }
            }

            public bool b_Daily
            {
                get
                {
                    return _Daily;
                }

                set
                {
                    _Daily = value;
                }
            }

            public bool b_Weekly
            {
                get
                {
                    return _Weekly;
                }

                set
                {
                    _Weekly = value;
                }
            }

            public bool b_Monthly
            {
                get
                {
                    return _Monthly;
                }

                set
                {
                    _Monthly = value;
                }
            }

            /// <summary>
            /// b_NoTask reads and writes the _Logon field.
            /// </summary>
            public bool b_NoTask
            {
                get
                {
                    return _Logon;
                }

                set
                {
                    _Logon = value;
                }
            }

            /// <summary>
            /// CreateSchedule casts this value to the library's DaysOfTheWeek flags for the weekly
            /// trigger, so it acts as a bit mask of days rather than a count; the default 0 selects
            /// no day.
            /// </summary>
            public int iWeekCount
            {
                get
                {
                    return _WeekInterval;
                }

                set
                {
                    _WeekInterval = value;
                }
            }

            public TriggerSettingsOneTimeOnly OneTimeOnly
            {
                get
                {
                    return _OneTimeOnly;
                }

                set
                {
                    _OneTimeOnly = value;
                }
            }

            public TriggerSettingsDaily Daily
            {
                get
                {
                    return _Daily1;
                }

                set
                {
                    _Daily1 = value;
                }
            }

            public TriggerSettingsWeekly Weekly
            {
                get
                {
                    return _Weekly1;
                }

                set
                {
                    _Weekly1 = value;
                }
            }

            /// <summary>
            /// Creates the three sub-settings so callers such as ApplySchedule can assign
            /// OneTimeOnly.Date and similar members without null checks.
            /// </summary>
            public TriggerSettings()
            {
                _OneTimeOnly = new TriggerSettingsOneTimeOnly();
                _Daily1 = new TriggerSettingsDaily();
                _Weekly1 = new TriggerSettingsWeekly();
                _WeekInterval = 0;
            }
        }

        /// <summary>
        /// Reads the state of the Windows service named "Schedule"; any exception, such as the
        /// service being absent or inaccessible, is swallowed and reported as Stopped.
        /// </summary>
        public static ServiceControllerStatus GetSchedulerServiceStatus()
        {
            ServiceControllerStatus st = ServiceControllerStatus.Stopped;
            try
            {
                ServiceController sc = new ServiceController("Schedule");
                st = sc.Status;
            }
            catch (Exception)
            { }
            return st;
        }

        public cTaskScheduler()
        {
            oCUtils = new CUtils();
        }
        private CUtils oCUtils;
        /// <summary>
        /// Static and therefore shared by every instance; it stays DateTime.MinValue until
        /// ApplySchedule or CreateScheduleforMidnight sets it, and only the daily and weekly
        /// triggers read it.
        /// </summary>
        public static DateTime timePicker;

        /// <summary>
        /// Looks only in the root task folder and compares names exactly; a name that is not found
        /// leaves everything unchanged and still returns true, while false means an exception was
        /// logged.
        /// </summary>
        public bool DeleteSchedule(string strTaskName)
        {
            bool success = true;
            try
            {
                using (TaskService ts = new TaskService())
                {
                    TaskCollection oTaskCollection = ts.RootFolder.Tasks;
                    foreach (Task tsk in oTaskCollection)
                    {
                        if (tsk.Name == strTaskName)
                        {
                            ts.RootFolder.DeleteTask(strTaskName);
                            // Stops after the deletion so the loop does not keep enumerating a
                            // collection whose task was just removed.
                            break;
                        }
                    }
                    oTaskCollection.Dispose();
                    oTaskCollection = null;
                }
            }
            catch (Exception ex)
            {
                success = false;
                oCUtils.WriteToFile(string.Format("CreateSchedule:{0}", ex.Message));
            }
            return success;
        }

        /// <summary>
        /// Only adds a trigger to oTaskDefinition; registering the task is the caller's job.
        /// Neither ref argument is reassigned, so the ref passing changes nothing for the caller.
        /// </summary>
        public bool CreateSchedule(ref TriggerSettings oTriggerSettings, ref TaskDefinition oTaskDefinition)
        {
            bool success = true;
            try
            {

                if (oTriggerSettings.b_Daily == true)
                {
                    using (DailyTrigger oDailyTrigger = new DailyTrigger())
                    {
                        // A failure here is logged and makes the method return false, but does not
                        // reach the outer handler.
                        try
                        {
                            oDailyTrigger.StartBoundary = timePicker;
                            oTaskDefinition.Triggers.Add(oDailyTrigger);
                        }
                        catch (Exception ex)
                        {
                            success = false;
                            oCUtils.WriteToFile(string.Format("CreateSchedule:{0}", ex.Message));
                        }
                    }
                }
                else if (oTriggerSettings.b_Once == true)
                {
                    using (TimeTrigger oOneTimeOnly = new TimeTrigger())
                    {
                        // With Active false the trigger is added disabled, so the registered task
                        // would not fire from it.
                        oOneTimeOnly.Enabled = oTriggerSettings.OneTimeOnly.Active;
                        oOneTimeOnly.StartBoundary = oTriggerSettings.OneTimeOnly.Date;
                        oTaskDefinition.Triggers.Add(oOneTimeOnly);
                    }
                }
                else if (oTriggerSettings.b_Weekly == true)
                {
                    using (WeeklyTrigger oWeeklyTrigger = new WeeklyTrigger())
                    {
                        oWeeklyTrigger.StartBoundary = timePicker;
                        oWeeklyTrigger.DaysOfWeek = (DaysOfTheWeek)oTriggerSettings.iWeekCount;
                        oTaskDefinition.Triggers.Add(oWeeklyTrigger);
                    }
                }
            }
            catch (Exception ex)
            {
                oCUtils.WriteToFile(string.Format("CreateSchedule:{0}", ex.Message));
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Schedules one run iPostponeMins minutes from now and returns true once the task is
        /// registered; the result of CreateSchedule is not checked, so registration goes ahead
        /// whatever it returns.
        /// </summary>
        public bool ApplySchedule(int iPostponeMins, string Params)
        {
            try
            {
                cTaskScheduler oTM = new cTaskScheduler();
                cTaskScheduler.TriggerSettings oSettings = new TriggerSettings();
                DateTime dt = DateTime.Now.AddMinutes(iPostponeMins);
                // The time goes through the current culture's short date and time strings and
                // back, which normally drops the seconds: 10:15:42 plus 30 minutes gives 10:45:42,
                // stored as 10:45:00.
                string sDate = dt.ToShortDateString();
                string sTime = dt.ToShortTimeString();
                oSettings.b_Once = true;
                TriggerSettingsOneTimeOnly oScanOnce = new TriggerSettingsOneTimeOnly();
                oScanOnce.Active = true;
                oScanOnce.Date = Convert.ToDateTime(sDate + " " + sTime);
                oSettings.OneTimeOnly.Date = oScanOnce.Date;
                oSettings.OneTimeOnly.Active = oScanOnce.Active;
                // Overwrites the shared static, so a later CreateSchedule call for a daily or
                // weekly trigger starts at this time unless it is set again.
                cTaskScheduler.timePicker = oScanOnce.Date;
                TaskService ts = new TaskService();
                TaskDefinition oTaskDefinition = ts.NewTask();
                // InteractiveToken runs the task only in the logged-on user's session; the highest
                // run level is requested only when the Windows major version is above 5, that is
                // Vista and later.
                oTaskDefinition.Principal.LogonType = TaskLogonType.InteractiveToken;
                if (Environment.OSVersion.Version.Major > 5)
                {
                    oTaskDefinition.Principal.RunLevel = TaskRunLevel.Highest;
                }
                oTaskDefinition.RegistrationInfo.Description = "For scheduled scans";
                // Parameters containing ScanUpdate or ScanSignatures launch the program from
                // cGlobal.GetScheduledAppPath(); every other value launches cGlobal.GetAppPath().
                if (Params.Contains("ScanUpdate") || Params.Contains("ScanSignatures"))
                    oTaskDefinition.Actions.Add(new ExecAction(cGlobal.GetScheduledAppPath(), Params, null));
                else
                    oTaskDefinition.Actions.Add(new ExecAction(cGlobal.GetAppPath(), Params, null));
                oTM.CreateSchedule(ref oSettings, ref oTaskDefinition);
                // The suffix keeps this task apart from the midnight one; registering under an
                // existing name updates that task instead of adding a second.
                ts.RootFolder.RegisterTaskDefinition(cGlobal.GetScheduleName() + "Postponed", oTaskDefinition);
                return true;
            }
            catch (Exception ex)
            {
                oCUtils.WriteToFile(string.Format("CreateSchedule:{0}:{1}:{2}", this, ex.Message, iPostponeMins));
                return false;
            }
        }

        /// <summary>
        /// Schedules one run at 00:00 tomorrow, local time, always with the program from
        /// cGlobal.GetScheduledAppPath(), registered under the schedule name plus Midnight.
        /// </summary>
        public bool CreateScheduleforMidnight(string Params)
        {
            try
            {
                cTaskScheduler oTM = new cTaskScheduler();
                cTaskScheduler.TriggerSettings oSettings = new TriggerSettings();
                // DateTime.Today has no time part, so the string round trip below keeps the value
                // at exactly midnight.
                DateTime dt = DateTime.Today.AddDays(1);
                string sDate = dt.ToShortDateString();
                string sTime = dt.ToShortTimeString();
                oSettings.b_Once = true;
                TriggerSettingsOneTimeOnly oScanOnce = new TriggerSettingsOneTimeOnly();
                oScanOnce.Active = true;
                oScanOnce.Date = Convert.ToDateTime(sDate + " " + sTime);
                oSettings.OneTimeOnly.Date = oScanOnce.Date;
                oSettings.OneTimeOnly.Active = oScanOnce.Active;
                cTaskScheduler.timePicker = oScanOnce.Date;
                TaskService ts = new TaskService();
                TaskDefinition oTaskDefinition = ts.NewTask();
                oTaskDefinition.Principal.LogonType = TaskLogonType.InteractiveToken;
                if (Environment.OSVersion.Version.Major > 5)
                {
                    oTaskDefinition.Principal.RunLevel = TaskRunLevel.Highest;
                }
                oTaskDefinition.RegistrationInfo.Description = "Reset Usage";
                oTaskDefinition.Actions.Add(new ExecAction(cGlobal.GetScheduledAppPath(), Params, null));
                oTM.CreateSchedule(ref oSettings, ref oTaskDefinition);
                ts.RootFolder.RegisterTaskDefinition(cGlobal.GetScheduleName() + "Midnight", oTaskDefinition);
                return true;
            }
            catch (Exception ex)
            {
                oCUtils.WriteToFile(string.Format("CreateSchedule:{0}:{1}", this, ex.Message));
                return false;
            }
        }

        /// <summary>
        /// True only for Running; Paused, pending states, Stopped and a failed query all give
        /// false.
        /// </summary>
        public bool IsSchedulerService()
        {
            return (GetSchedulerServiceStatus() == ServiceControllerStatus.Running);
        }

    }
}
