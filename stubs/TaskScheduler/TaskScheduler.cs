// Stand-in for the managed Windows Task Scheduler wrapper (namespace Microsoft.Win32.TaskScheduler),
// whose service these machines lack. Own code written from the callers: the members they call.
// Tasks are kept in one XML file in the user's application data, so a task is made, read back,
// changed and removed; nothing is ever run. Only the root folder exists.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Win32.TaskScheduler
{
    public enum TaskTriggerType
    {
        Time = 1,
        Daily = 2,
        Weekly = 3,
        Monthly = 4,
        MonthlyDOW = 5,
        Logon = 9
    }

    [Flags]
    public enum DaysOfTheWeek : short
    {
        Sunday = 1,
        Monday = 2,
        Tuesday = 4,
        Wednesday = 8,
        Thursday = 16,
        Friday = 32,
        Saturday = 64,
        AllDays = 127
    }

    public enum TaskLogonType
    {
        InteractiveToken = 3,
        Group = 4
    }

    public enum TaskRunLevel
    {
        Highest = 1
    }

    public enum TaskActionType
    {
        Execute = 0
    }

    public enum TaskState
    {
        Disabled = 1,
        Ready = 3,
        Running = 4
    }

    public class TaskService : IDisposable
    {
        public TaskFolder RootFolder { get { return new TaskFolder(); } }

        public TaskDefinition NewTask()
        {
            return new TaskDefinition();
        }

        /// <summary>
        /// The task at that path ("Name" or "\Name"), or null when there is none.
        /// </summary>
        public Task GetTask(string taskPath)
        {
            string sName = taskPath.TrimStart('\\', '/');
            return RootFolder.Tasks.FirstOrDefault(t => string.Equals(t.Name, sName, StringComparison.OrdinalIgnoreCase));
        }

        public TaskFolder GetFolder(string folderName)
        {
            if (!string.IsNullOrEmpty(folderName) && folderName.Trim('\\', '/').Length > 0)
            {
                throw new DirectoryNotFoundException("No task folder " + folderName);
            }
            return RootFolder;
        }

        /// <summary>
        /// Holds no connection in this stub, so nothing is released, unlike the library, whose
        /// Dispose disconnects from the Task Scheduler service.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class TaskFolder
    {
        public string Path { get { return "\\"; } }

        public TaskCollection Tasks
        {
            get { return new TaskCollection(TaskStore.Load().Root.Elements("Task").Select(x => new Task(x)).ToList()); }
        }

        /// <summary>
        /// Saves the definition under the name, replacing a task of that name.
        /// </summary>
        public Task RegisterTaskDefinition(string Path, TaskDefinition definition)
        {
            if (definition.Actions.Count == 0)
            {
                throw new ArgumentException("A task needs at least one action.");
            }
            string sName = Path.TrimStart('\\', '/');
            XDocument oDoc = TaskStore.Load();
            XElement oOld = TaskStore.Find(oDoc, sName);
            if (oOld != null)
            {
                oOld.Remove();
            }
            XElement oTask = new XElement("Task", new XAttribute("Name", sName), definition.ToXml());
            oDoc.Root.Add(oTask);
            TaskStore.Save(oDoc);
            return new Task(oTask);
        }

        public void DeleteTask(string Name)
        {
            XDocument oDoc = TaskStore.Load();
            XElement oTask = TaskStore.Find(oDoc, Name.TrimStart('\\', '/'));
            if (oTask == null)
            {
                throw new FileNotFoundException("The task does not exist.", Name);
            }
            oTask.Remove();
            TaskStore.Save(oDoc);
        }
    }

    public class TaskCollection : IEnumerable<Task>, IDisposable
    {
        private readonly List<Task> m_Tasks;

        internal TaskCollection(List<Task> lstTasks)
        {
            m_Tasks = lstTasks;
        }

        public Task this[int index] { get { return m_Tasks[index]; } }

        public Task this[string name]
        {
            get
            {
                Task oTask = m_Tasks.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
                if (oTask == null)
                {
                    throw new ArgumentOutOfRangeException("name", "No task named " + name);
                }
                return oTask;
            }
        }

        public IEnumerator<Task> GetEnumerator()
        {
            return m_Tasks.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// A registered task as read from the store.
    /// </summary>
    public class Task
    {
        private readonly string m_Name;
        private readonly TaskDefinition m_Definition;

        internal Task(XElement oTask)
        {
            m_Name = (string)oTask.Attribute("Name");
            m_Definition = TaskDefinition.FromXml(oTask.Element("Definition"));
        }

        public string Name { get { return m_Name; } }

        public string Path { get { return "\\" + m_Name; } }

        public TaskDefinition Definition { get { return m_Definition; } }

        /// <summary>
        /// Setting it saves the task with its definition at once.
        /// </summary>
        public bool Enabled
        {
            get { return m_Definition.Settings.Enabled; }
            set
            {
                m_Definition.Settings.Enabled = value;
                new TaskFolder().RegisterTaskDefinition(m_Name, m_Definition);
            }
        }

        /// <summary>
        /// Nothing runs here, so a task is Disabled or Ready.
        /// </summary>
        public TaskState State { get { return Enabled ? TaskState.Ready : TaskState.Disabled; } }

        /// <summary>
        /// The earliest coming start of the enabled time-based triggers; DateTime.MinValue when
        /// there is none (logon triggers have no time).
        /// </summary>
        public DateTime NextRunTime
        {
            get
            {
                DateTime dtNow = DateTime.Now;
                DateTime dtNext = DateTime.MinValue;
                if (!Enabled)
                {
                    return dtNext;
                }
                foreach (Trigger oTrigger in m_Definition.Triggers)
                {
                    DateTime dtRun = oTrigger.Enabled ? oTrigger.NextRun(dtNow) : DateTime.MinValue;
                    if (dtRun != DateTime.MinValue && dtRun <= oTrigger.EndBoundary && (dtNext == DateTime.MinValue || dtRun < dtNext))
                    {
                        dtNext = dtRun;
                    }
                }
                return dtNext;
            }
        }

        /// <summary>
        /// Does nothing here because no task ever runs, unlike the library, where it stops the
        /// task's running instances.
        /// </summary>
        public void Stop()
        {
        }
    }

    public class TaskDefinition
    {
        private readonly TaskRegistrationInfo m_RegistrationInfo = new TaskRegistrationInfo();
        private readonly TaskPrincipal m_Principal = new TaskPrincipal();
        private readonly TaskSettings m_Settings = new TaskSettings();
        private readonly TriggerCollection m_Triggers = new TriggerCollection();
        private readonly ActionCollection m_Actions = new ActionCollection();

        internal TaskDefinition()
        {
        }

        public TaskRegistrationInfo RegistrationInfo { get { return m_RegistrationInfo; } }

        public TaskPrincipal Principal { get { return m_Principal; } }

        public TaskSettings Settings { get { return m_Settings; } }

        public TriggerCollection Triggers { get { return m_Triggers; } }

        public ActionCollection Actions { get { return m_Actions; } }

        internal XElement ToXml()
        {
            return new XElement("Definition",
                new XElement("Author", m_RegistrationInfo.Author),
                new XElement("Description", m_RegistrationInfo.Description),
                new XElement("GroupId", m_Principal.GroupId),
                new XElement("LogonType", (int)m_Principal.LogonType),
                new XElement("RunLevel", (int)m_Principal.RunLevel),
                new XElement("Enabled", m_Settings.Enabled),
                new XElement("Priority", (int)m_Settings.Priority),
                new XElement("DisallowStartIfOnBatteries", m_Settings.DisallowStartIfOnBatteries),
                new XElement("StopIfGoingOnBatteries", m_Settings.StopIfGoingOnBatteries),
                new XElement("Triggers", m_Triggers.Select(t => t.ToXml())),
                new XElement("Actions", m_Actions.OfType<ExecAction>().Select(a => new XElement("Exec",
                    new XAttribute("Path", a.Path ?? string.Empty),
                    new XAttribute("Arguments", a.Arguments ?? string.Empty),
                    new XAttribute("WorkingDirectory", a.WorkingDirectory ?? string.Empty)))));
        }

        internal static TaskDefinition FromXml(XElement x)
        {
            TaskDefinition td = new TaskDefinition();
            td.m_RegistrationInfo.Author = (string)x.Element("Author");
            td.m_RegistrationInfo.Description = (string)x.Element("Description");
            td.m_Principal.GroupId = (string)x.Element("GroupId");
            td.m_Principal.LogonType = (TaskLogonType)(int)x.Element("LogonType");
            td.m_Principal.RunLevel = (TaskRunLevel)(int)x.Element("RunLevel");
            td.m_Settings.Enabled = (bool)x.Element("Enabled");
            td.m_Settings.Priority = (ProcessPriorityClass)(int)x.Element("Priority");
            td.m_Settings.DisallowStartIfOnBatteries = (bool)x.Element("DisallowStartIfOnBatteries");
            td.m_Settings.StopIfGoingOnBatteries = (bool)x.Element("StopIfGoingOnBatteries");
            foreach (XElement t in x.Element("Triggers").Elements())
            {
                td.m_Triggers.Add(Trigger.FromXml(t));
            }
            foreach (XElement a in x.Element("Actions").Elements())
            {
                td.m_Actions.Add(new ExecAction((string)a.Attribute("Path"), (string)a.Attribute("Arguments"), (string)a.Attribute("WorkingDirectory")));
            }
            return td;
        }
    }

    public class TaskRegistrationInfo
    {
        public string Author { get; set; }

        public string Description { get; set; }
    }

    public class TaskPrincipal
    {
        public string GroupId { get; set; }

        public TaskLogonType LogonType { get; set; }

        public TaskRunLevel RunLevel { get; set; }
    }

    public class TaskSettings
    {
        internal TaskSettings()
        {
            Enabled = true;
            Priority = ProcessPriorityClass.BelowNormal;
            DisallowStartIfOnBatteries = true;
            StopIfGoingOnBatteries = true;
        }

        /// <summary>
        /// Internal here, unlike the library, where Settings.Enabled is public; callers change it
        /// through Task.Enabled, which also saves the task at once.
        /// </summary>
        internal bool Enabled { get; set; }

        public ProcessPriorityClass Priority { get; set; }

        public bool DisallowStartIfOnBatteries { get; set; }

        public bool StopIfGoingOnBatteries { get; set; }
    }

    public class TriggerCollection : IEnumerable<Trigger>
    {
        private readonly List<Trigger> m_Triggers = new List<Trigger>();

        public Trigger this[int index] { get { return m_Triggers[index]; } }

        public int Count { get { return m_Triggers.Count; } }

        public TTrigger Add<TTrigger>(TTrigger unboundTrigger) where TTrigger : Trigger
        {
            m_Triggers.Add(unboundTrigger);
            return unboundTrigger;
        }

        public IEnumerator<Trigger> GetEnumerator()
        {
            return m_Triggers.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ActionCollection : IEnumerable<Action>
    {
        private readonly List<Action> m_Actions = new List<Action>();

        public Action this[int index] { get { return m_Actions[index]; } }

        public int Count { get { return m_Actions.Count; } }

        public TAction Add<TAction>(TAction action) where TAction : Action
        {
            m_Actions.Add(action);
            return action;
        }

        public IEnumerator<Action> GetEnumerator()
        {
            return m_Actions.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public abstract class Action
    {
        public abstract TaskActionType ActionType { get; }
    }

    public class ExecAction : Action
    {
        public ExecAction(string path, string arguments, string workingDirectory)
        {
            Path = path;
            Arguments = arguments;
            WorkingDirectory = workingDirectory;
        }

        public override TaskActionType ActionType { get { return TaskActionType.Execute; } }

        public string Path { get; set; }

        public string Arguments { get; set; }

        public string WorkingDirectory { get; set; }

        /// <summary>
        /// The command line: the program and its arguments.
        /// </summary>
        public override string ToString()
        {
            return string.IsNullOrEmpty(Arguments) ? Path : Path + " " + Arguments;
        }
    }

    public abstract class Trigger : IDisposable
    {
        protected Trigger()
        {
            Enabled = true;
            EndBoundary = DateTime.MaxValue;
        }

        public abstract TaskTriggerType TriggerType { get; }

        public DateTime StartBoundary { get; set; }

        public DateTime EndBoundary { get; set; }

        public bool Enabled { get; set; }

        public string Id { get; set; }

        public static Trigger CreateTrigger(TaskTriggerType triggerType)
        {
            switch (triggerType)
            {
                case TaskTriggerType.Time:
                    return new TimeTrigger();
                case TaskTriggerType.Daily:
                    return new DailyTrigger();
                case TaskTriggerType.Weekly:
                    return new WeeklyTrigger();
                case TaskTriggerType.Logon:
                    return new LogonTrigger();
            }
            // Monthly and MonthlyDOW are in the enum but throw here, unlike the library, which
            // creates a MonthlyTrigger or MonthlyDOWTrigger for them.
            throw new NotSupportedException("Trigger type " + triggerType);
        }

        /// <summary>
        /// The first start after dtNow, or DateTime.MinValue when there is none.
        /// </summary>
        internal abstract DateTime NextRun(DateTime dtNow);

        internal virtual void Write(XElement x)
        {
        }

        internal virtual void Read(XElement x)
        {
        }

        internal XElement ToXml()
        {
            XElement x = new XElement("Trigger",
                new XAttribute("Type", (int)TriggerType),
                new XAttribute("Start", StartBoundary.ToString("o")),
                new XAttribute("End", EndBoundary.ToString("o")),
                new XAttribute("Enabled", Enabled));
            if (Id != null)
            {
                x.Add(new XAttribute("Id", Id));
            }
            Write(x);
            return x;
        }

        internal static Trigger FromXml(XElement x)
        {
            Trigger oTrigger = CreateTrigger((TaskTriggerType)(int)x.Attribute("Type"));
            oTrigger.StartBoundary = DateTime.Parse((string)x.Attribute("Start"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            oTrigger.EndBoundary = DateTime.Parse((string)x.Attribute("End"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            oTrigger.Enabled = (bool)x.Attribute("Enabled");
            oTrigger.Id = (string)x.Attribute("Id");
            oTrigger.Read(x);
            return oTrigger;
        }

        public void Dispose()
        {
        }
    }

    public class TimeTrigger : Trigger
    {
        public override TaskTriggerType TriggerType { get { return TaskTriggerType.Time; } }

        internal override DateTime NextRun(DateTime dtNow)
        {
            return StartBoundary > dtNow ? StartBoundary : DateTime.MinValue;
        }
    }

    public class DailyTrigger : Trigger
    {
        public override TaskTriggerType TriggerType { get { return TaskTriggerType.Daily; } }

        public DailyTrigger()
        {
            DaysInterval = 1;
        }

        public short DaysInterval { get; set; }

        internal override DateTime NextRun(DateTime dtNow)
        {
            if (StartBoundary > dtNow)
            {
                return StartBoundary;
            }
            int nInterval = Math.Max(1, (int)DaysInterval);
            int nDays = ((int)(dtNow - StartBoundary).TotalDays / nInterval) * nInterval;
            DateTime dtRun = StartBoundary.AddDays(nDays);
            return dtRun > dtNow ? dtRun : dtRun.AddDays(nInterval);
        }

        internal override void Write(XElement x)
        {
            x.Add(new XAttribute("DaysInterval", DaysInterval));
        }

        internal override void Read(XElement x)
        {
            DaysInterval = (short)(int)x.Attribute("DaysInterval");
        }
    }

    public class WeeklyTrigger : Trigger
    {
        public override TaskTriggerType TriggerType { get { return TaskTriggerType.Weekly; } }

        /// <summary>
        /// Starts with no day set, so NextRun finds no run until days are given. The library's
        /// WeeklyTrigger also has a weeks interval, which this stub lacks, so every week counts
        /// here.
        /// </summary>
        public DaysOfTheWeek DaysOfWeek { get; set; }

        internal override DateTime NextRun(DateTime dtNow)
        {
            DateTime dtFrom = StartBoundary > dtNow ? StartBoundary : dtNow;
            for (int i = 0; i <= 7; i++)
            {
                DateTime dtRun = dtFrom.Date.AddDays(i) + StartBoundary.TimeOfDay;
                if (dtRun > dtNow && dtRun >= StartBoundary && ((int)DaysOfWeek & (1 << (int)dtRun.DayOfWeek)) != 0)
                {
                    return dtRun;
                }
            }
            return DateTime.MinValue;
        }

        internal override void Write(XElement x)
        {
            x.Add(new XAttribute("DaysOfWeek", (int)DaysOfWeek));
        }

        internal override void Read(XElement x)
        {
            DaysOfWeek = (DaysOfTheWeek)(int)x.Attribute("DaysOfWeek");
        }
    }

    public class LogonTrigger : Trigger
    {
        public override TaskTriggerType TriggerType { get { return TaskTriggerType.Logon; } }

        public TimeSpan Delay { get; set; }

        public string UserId { get; set; }

        internal override DateTime NextRun(DateTime dtNow)
        {
            return DateTime.MinValue;
        }

        internal override void Write(XElement x)
        {
            x.Add(new XAttribute("Delay", Delay.Ticks));
            if (UserId != null)
            {
                x.Add(new XAttribute("UserId", UserId));
            }
        }

        internal override void Read(XElement x)
        {
            Delay = TimeSpan.FromTicks((long)x.Attribute("Delay"));
            UserId = (string)x.Attribute("UserId");
        }
    }

    /// <summary>
    /// The file the tasks are kept in: TaskScheduler/Tasks.xml in the user's application data.
    /// </summary>
    internal static class TaskStore
    {
        private static string FilePath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TaskScheduler", "Tasks.xml"); }
        }

        internal static XDocument Load()
        {
            return File.Exists(FilePath) ? XDocument.Load(FilePath) : new XDocument(new XElement("Tasks"));
        }

        internal static void Save(XDocument oDoc)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            oDoc.Save(FilePath);
        }

        internal static XElement Find(XDocument oDoc, string sName)
        {
            return oDoc.Root.Elements("Task").FirstOrDefault(x => string.Equals((string)x.Attribute("Name"), sName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
