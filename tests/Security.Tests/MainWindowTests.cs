using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ASP;
using Microsoft.Win32;
using ScanEngine;
using ScanEngine.Core;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// The main window built as Program.Main builds it (argument list in cGlobal first), driven through
    /// its own handlers on an STA thread. The page's scripts never run (no IE engine under Mono).
    /// </summary>
    public class MainWindowTests : IDisposable
    {
        // The nag counters the installer leaves in the user key; their default text is hidden, so an
        // empty key stops the constructor at its first line.
        private static readonly string[] NAG_COUNTERS = { HiddenStrings.Get(-2049222392 ^ -2050166372), HiddenStrings.Get(-470862722 ^ -470246186) };
        private readonly Dictionary<string, object> m_OldValues = new Dictionary<string, object>();

        public MainWindowTests()
        {
            foreach (string sName in NAG_COUNTERS)
            {
                m_OldValues[sName] = cGlobal.ReadUserAppdataRegistryValue(sName);
                cGlobal.SetUserAppdataRegistryValue(sName, "0", RegistryValueKind.String);
            }
        }

        public void Dispose()
        {
            using (RegistryKey oKey = Registry.CurrentUser.CreateSubKey(cGlobal.GetAppRegKeyPath()))
                foreach (KeyValuePair<string, object> oOld in m_OldValues)
                    if (oOld.Value == null)
                        oKey.DeleteValue(oOld.Key, false);
                    else
                        oKey.SetValue(oOld.Key, oOld.Value);
            cGlobal.tlKFZrfkQE = false;
            cGlobal.AywRXGxqhe = false;
            cGlobal.IsScanInProgress = false;
        }

        private static void RunSta(Action oBody)
        {
            Exception oError = null;
            Thread oThread = new Thread(() =>
            {
                try { oBody(); }
                catch (Exception ex) { oError = ex; }
            });
            oThread.SetApartmentState(ApartmentState.STA);
            oThread.Start();
            oThread.Join();
            if (oError != null)
                throw new Exception("STA body failed", oError);
        }

        private static frmMain NewMainForm(params string[] args)
        {
            cGlobal.LHFq60wRAj = new List<string>(args);
            return new frmMain(args, args.Length > 0);
        }

        private static object Call(frmMain oForm, string sMethod, params object[] args)
        {
            return typeof(frmMain).GetMethod(sMethod, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(oForm, args);
        }

        private static T Field<T>(frmMain oForm, string sField)
        {
            return (T)typeof(frmMain).GetField(sField, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(oForm);
        }

        private static void WaitWorker(BackgroundWorker oWorker)
        {
            DateTime dtEnd = DateTime.Now.AddSeconds(60);
            while (oWorker.IsBusy && DateTime.Now < dtEnd)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.False(oWorker.IsBusy);
        }

        [Fact]
        public void StartWithoutArguments_BuildsEveryScreen_AndEndsThroughExit()
        {
            RunSta(() =>
            {
                frmMain oForm = NewMainForm();
                Assert.Same(oForm, Program.MainForm);
                Control[] arScreens = { oForm.oHomeUI, oForm.oScanStatus, oForm.oScannerUI, oForm.oSettingsUI, oForm.oResultScreenUI,
                    oForm.oQuarantineUI, oForm.oFinishUI, oForm.oCleanerUI, oForm.oShieldsUI, oForm.oFinishCleanUI, oForm.oStartupManagerUI,
                    oForm.oProtectionUI, oForm.oWindowShieldUI, oForm.oInternetShieldI, oForm.oWebProtection, oForm.oUtilityKit };
                Assert.All(arScreens, c => Assert.True(c != null && oForm.Controls.Contains(c)));
                // Once loaded (home screen in front), the program leaves through pbExit_Click.
                oForm.Load += (s, e) => oForm.BeginInvoke(new Action(() => Call(oForm, "pbExit_Click", oForm, EventArgs.Empty)));
                Application.Run(oForm);
                Assert.True(cGlobal.tlKFZrfkQE);
                Assert.True(oForm.IsDisposed);
                Assert.True(oForm.IsControlAtFront(oForm.oHomeUI) || oForm.oHomeUI.Visible);
            });
        }
    }
}
