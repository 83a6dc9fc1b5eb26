using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace Security.Tests
{
    /// <summary>
    /// The tests' one UI thread, as the program has one: every WinForms test body runs on it in turn.
    /// Mono's X11 driver and libgdiplus break (crash or hang natively) with many UI threads.
    /// </summary>
    internal static class UiThread
    {
        private static readonly BlockingCollection<Action> m_Queue = new BlockingCollection<Action>();
        private static readonly Thread m_Thread = Start();
        private static bool m_bHung;

        private static Thread Start()
        {
            Thread oThread = new Thread(() =>
            {
                // Mono's WindowsFormsSynchronizationContext posts (a worker's RunWorkerCompleted)
                // through one control made on the first UI thread: make it here.
                Control oPoster = new Control();
                oPoster.CreateControl();
                RuntimeHelpers.RunClassConstructor(typeof(WindowsFormsSynchronizationContext).TypeHandle);
                typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, oPoster);
                foreach (Action oBody in m_Queue.GetConsumingEnumerable())
                    oBody();
            });
            oThread.IsBackground = true;
            oThread.SetApartmentState(ApartmentState.STA);
            oThread.Start();
            return oThread;
        }

        /// <summary>
        /// Ends what a main form left running before it is disposed: a scan is stopped as the
        /// scanner's stop does it and its workers are waited for; the timers that fire on pool
        /// threads (tray animation, tasks) are stopped. The program has one main form for its life.
        /// </summary>
        private static void Release(ASP.frmMain oMain)
        {
            oMain.oScannerUI.BStop = true;
            oMain.oScannerUI.oScanEngine.AbortScan = true;
            // The form's fields and those of its screens (disposed or not).
            List<object> lsParts = new List<object> { oMain };
            for (int i = 0; i < lsParts.Count; i++)
                for (Type t = lsParts[i].GetType(); t.Assembly == typeof(ASP.frmMain).Assembly; t = t.BaseType)
                    foreach (FieldInfo oField in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object oValue = oField.GetValue(lsParts[i]);
                        if (oValue is System.Timers.Timer oTimer)
                            oTimer.Stop();
                        else if (oValue is BackgroundWorker oWorker)
                            for (int n = 0; n < 1000 && oWorker.IsBusy; n++)
                            {
                                // A worker may wait on a message box of its own thread.
                                CloseOtherThreadsForms();
                                Application.DoEvents();
                                Thread.Sleep(20);
                            }
                        else if (oValue is Control && oValue.GetType().Assembly == t.Assembly && !lsParts.Contains(oValue))
                            lsParts.Add(oValue);
                    }
        }

        private static readonly HashSet<Form> m_Closed = new HashSet<Form>();
        /// <summary>
        /// Forms of other threads still open when the test that asked them to close ended: their thread
        /// has ended (a worker's overlay), so nothing closes them, and they are not waited for again.
        /// </summary>
        private static readonly HashSet<Form> m_Dead = new HashSet<Form>();

        /// <summary>
        /// Closes the forms of other threads: frmMain's splash, shown on a thread of its own until the
        /// main window shows (which it never does here), and a worker's message box. Returns whether
        /// any is still open.
        /// </summary>
        private static bool CloseOtherThreadsForms()
        {
            List<Form> lsOther = Application.OpenForms.Cast<Form>().Where(f => f.IsHandleCreated && f.InvokeRequired).ToList();
            foreach (Form oForm in lsOther.Where(m_Closed.Add))
                oForm.BeginInvoke(new Action(oForm.Close));
            return lsOther.Any(f => !m_Dead.Contains(f));
        }

        /// <summary>
        /// Makes the main form as Program.Main does. Its splash (made on this thread once it is free,
        /// shown on a thread of its own) is closed at once: Xlib and libgdiplus break when two
        /// threads draw at once.
        /// </summary>
        public static ASP.frmMain NewMainForm(params string[] args)
        {
            // frmMain's parameterless constructor reads the argument list, so it is set first.
            ScanEngine.cGlobal.lsCommandLineArgs = new List<string>(args);
            // The nag counters the installer leaves in the user key: their default text is hidden, so
            // without them the constructor stops at its first line.
            foreach (string sName in new[] { HiddenStrings.Get(-2049222392 ^ -2050166372), HiddenStrings.Get(-470862722 ^ -470246186) })
                if (ScanEngine.cGlobal.ReadUserAppdataRegistryValue(sName) == null)
                    ScanEngine.cGlobal.SetUserAppdataRegistryValue(sName, "0", Microsoft.Win32.RegistryValueKind.String);
            ASP.frmMain oMain = new ASP.frmMain(args, args.Length > 0);
            bool bSeen = false;
            for (int i = 0; i < 150 && !(bSeen && !CloseOtherThreadsForms()); i++)
            {
                bSeen |= CloseOtherThreadsForms();
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return oMain;
        }

        /// <summary>
        /// Runs oAction; every modal form of type T shown meanwhile is handed to oSeen (which may
        /// answer it) and then closed with the answer oSeen set, Cancel if none.
        /// </summary>
        public static List<T> CloseModals<T>(Action oAction, Action<T> oSeen = null) where T : Form
        {
            List<T> lsSeen = new List<T>();
            System.Windows.Forms.Timer oTimer = new System.Windows.Forms.Timer { Interval = 100 };
            oTimer.Tick += (s, e) =>
            {
                foreach (T oForm in Application.OpenForms.OfType<T>().Where(f => f.Visible && f.Modal && !lsSeen.Contains(f)).ToList())
                {
                    lsSeen.Add(oForm);
                    oSeen?.Invoke(oForm);
                    if (oForm.DialogResult == DialogResult.None)
                        oForm.DialogResult = DialogResult.Cancel;
                    oForm.Close();
                }
            };
            oTimer.Start();
            try { oAction(); }
            finally { oTimer.Stop(); oTimer.Dispose(); }
            return lsSeen;
        }

        /// <summary>Puts the user key's values back as dOld holds them (null: the value was not there).</summary>
        public static void PutBackUserValues(Dictionary<string, object> dOld)
        {
            using (Microsoft.Win32.RegistryKey oKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(ScanEngine.cGlobal.GetAppRegKeyPath()))
                foreach (KeyValuePair<string, object> oOld in dOld)
                    if (oOld.Value == null)
                        oKey.DeleteValue(oOld.Key, false);
                    else
                        oKey.SetValue(oOld.Key, oOld.Value);
        }

        /// <summary>Runs oBody on the UI thread with a new main form, disposed after.</summary>
        public static void WithMain(Action<ASP.frmMain> oBody)
        {
            Run(() =>
            {
                ASP.frmMain oMain = NewMainForm();
                try { oBody(oMain); }
                finally { oMain.Dispose(); }
            });
        }

        /// <summary>A field of oOwner, public or not.</summary>
        public static T Field<T>(object oOwner, string sName)
        {
            return (T)oOwner.GetType().GetField(sName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(oOwner);
        }

        /// <summary>Calls a method of oOwner, public or not, as its event or caller would.</summary>
        public static object Call(object oOwner, string sMethod, params object[] args)
        {
            return oOwner.GetType().GetMethod(sMethod, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(oOwner, args);
        }

        /// <summary>Clicks a control as the user's click does.</summary>
        public static void Click(Control oControl)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(oControl, new object[] { EventArgs.Empty });
        }

        /// <summary>Every control inside oParent, at any depth.</summary>
        public static IEnumerable<Control> All(Control oParent)
        {
            return oParent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        /// <summary>Runs the message loop until fDone or nSeconds have passed.</summary>
        public static void PumpUntil(Func<bool> fDone, int nSeconds = 20)
        {
            DateTime dtEnd = DateTime.Now.AddSeconds(nSeconds);
            while (!fDone() && DateTime.Now < dtEnd)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>Runs oBody on the UI thread and throws what it threw.</summary>
        public static void Run(Action oBody)
        {
            Exception oError = null;
            ManualResetEventSlim oDone = new ManualResetEventSlim();
            m_Queue.Add(() =>
            {
                try { oBody(); }
                catch (Exception ex) { oError = ex; }
                finally
                {
                    // What a test left behind is ended before the next one; what fails here is no
                    // finding of the test.
                    try
                    {
                        // The test's main form (its constructor makes itself Program.MainForm).
                        if (ASP.Program.MainForm != null)
                            Release(ASP.Program.MainForm);
                        // Each test's forms of other threads are closed, as Mono's X11 driver and
                        // libgdiplus break with many UI threads.
                        Application.DoEvents();
                        for (int i = 0; i < 100 && CloseOtherThreadsForms(); i++)
                        {
                            Application.DoEvents();
                            Thread.Sleep(50);
                        }
                        m_Dead.UnionWith(m_Closed);
                        ASP.Program.MainForm = null;
                        // Forms the test left open.
                        foreach (Form oForm in Application.OpenForms.Cast<Form>().Where(f => f.IsHandleCreated && !f.InvokeRequired).ToList())
                            oForm.Dispose();
                        // libgdiplus (pango) is not safe when the finalizer thread frees a test's fonts
                        // and images while this thread draws: free them here, while nothing draws.
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                    }
                    catch (Exception) { }
                    finally { oDone.Set(); }
                }
            });
            // Once the thread hung, the later tests can't run on it: they fail at once.
            if (m_bHung || !oDone.Wait(TimeSpan.FromMinutes(3)))
            {
                m_bHung = true;
                throw new TimeoutException("UI thread hung");
            }
            if (oError != null)
                ExceptionDispatchInfo.Capture(oError).Throw();
        }
    }
}
