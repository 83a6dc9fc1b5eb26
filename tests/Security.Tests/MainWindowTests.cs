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
using static Security.Tests.UiThread;

namespace Security.Tests
{
    /// <summary>
    /// The main window built as Program.Main builds it (argument list in cGlobal first), driven through
    /// its own handlers on the tests' UI thread. The page's scripts never run (no IE engine under Mono).
    /// </summary>
    public class MainWindowTests : IDisposable
    {
        // Registry values a test sets, put back after it.
        private readonly Dictionary<string, object> m_OldValues = new Dictionary<string, object>();

        // The send-log worker's SOAP client starts Mono's System.Web, which would swap the reading of
        // appSettings for the test host's .config: DialogsTests' type initializer puts it back.
        static MainWindowTests()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(DialogsTests).TypeHandle);
        }

        public void Dispose()
        {
            UiThread.PutBackUserValues(m_OldValues);
            cGlobal.bExitOnClose = false;
            cGlobal.bSilentMode = false;
            cGlobal.IsScanInProgress = false;
        }

        private static void WaitWorker(BackgroundWorker oWorker)
        {
            PumpUntil(() => !oWorker.IsBusy, 60);
            Assert.False(oWorker.IsBusy, string.Join(",", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + ":" + f.Text)));
        }

        // Closes every open message box (shown on any thread) with eAnswer.
        private static System.Windows.Forms.Timer AnswerMessageBoxes(DialogResult eAnswer)
        {
            System.Windows.Forms.Timer oAnswer = new System.Windows.Forms.Timer { Interval = 300 };
            oAnswer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.OfType<cMessageBox>().ToList())
                    f.BeginInvoke(new Action(() => f.DialogResult = eAnswer));
            };
            oAnswer.Start();
            return oAnswer;
        }

        [Fact]
        public void StartWithoutArguments_BuildsEveryScreen_AndEndsThroughExit()
        {
            UiThread.Run(() =>
            {
                frmMain oForm = NewMainForm();
                Assert.Same(oForm, Program.MainForm);
                Control[] arScreens = { oForm.oHomeUI, oForm.oScanStatus, oForm.oScannerUI, oForm.oSettingsUI, oForm.oResultScreenUI,
                    oForm.oQuarantineUI, oForm.oFinishUI, oForm.oCleanerUI, oForm.oShieldsUI, oForm.oFinishCleanUI, oForm.oStartupManagerUI,
                    oForm.oProtectionUI, oForm.oWindowShieldUI, oForm.oInternetShieldI, oForm.oWebProtection, oForm.oUtilityKit };
                Assert.All(arScreens, c => Assert.True(c != null && oForm.Controls.Contains(c)));
                // "Exit on close" chosen: the exit flag comes from the setting, so pbExit_Click's Close goes through.
                cGlobal.oScanSettings.ExitOnClose = true;
                // The window starts hidden (tray bubble mode): it loads, then leaves through pbExit_Click.
                Call(oForm, "frmMain_Load", oForm, EventArgs.Empty);
                Assert.True(oForm.IsControlAtFront(oForm.oHomeUI));
                Call(oForm, "pbExit_Click", oForm, EventArgs.Empty);
                Assert.True(oForm.IsDisposed);
            });
        }

        [Fact]
        public void ShowLastResultsSwitch_LoadsTheLastScanLog()
        {
            UiThread.Run(() =>
            {
                frmMain oForm = NewMainForm();
                string sLog = Path.Combine(Path.GetTempPath(), "scanlogs" + Guid.NewGuid().ToString("N") + ".log");
                oForm.oSerializer.SerializeToXML<string, List<cFoundItems>>(new Dictionary<string, List<cFoundItems>>(), sLog);
                cGlobal.oScanSettings.SaveLastScanLogDetails(sLog, 0, 0, false, 0, 5, "00:00:01", cGlobal.GetApplicationVersion(), cEnums.eScanType.QuickScan);
                cRegistrySettings.scanDate = DateTime.Now.ToString("MMMM dd, yyyy hh:mm tt");
                oForm.SingleInstance_OnMessageReceivedEvent(new[] { "/pc" });
                Assert.Equal(sLog, oForm.m_CurrentLogName);
                File.Delete(sLog);
                oForm.Dispose();
            });
        }

        [Fact]
        public void ScanResultsWithAThreatLeftAreRecordedAsThreatsFound()
        {
            UiThread.Run(() =>
            {
                frmMain oForm = NewMainForm();
                string sKey = Registry.CurrentUser.Name + cGlobal.SP_REGPATH;
                object oOld = Registry.GetValue(sKey, cGlobal.THREATS_FOUND_KEYNAME, null);
                try
                {
                    oForm.oScannerUI.oScanEngine.DFinalResultList = new Dictionary<string, List<cFoundItems>> { { "Adware", new List<cFoundItems> { new cFoundItems { Value_1 = "/tmp/found.exe" } } } };
                    Call(oForm, "UpdateThreatsUIElements", "1");
                    WaitWorker(Field<BackgroundWorker>(oForm, "bgWorker3"));
                    Assert.Equal(1, Registry.GetValue(sKey, cGlobal.THREATS_FOUND_KEYNAME, null));
                    File.Delete(oForm.m_CurrentLogName + ".log");
                }
                finally
                {
                    Registry.SetValue(sKey, cGlobal.THREATS_FOUND_KEYNAME, oOld ?? 0, RegistryValueKind.DWord);
                    oForm.Dispose();
                }
            });
        }

        [Fact]
        public void ThreatsToSendAreThoseInNoEarlierLog()
        {
            UiThread.Run(() =>
            {
                frmMain oForm = NewMainForm();
                void DeleteLogs()
                {
                    foreach (System.Data.DataRow oRow in cGlobal.oScanSettings.ShowAllLogDetails().Tables[0].Rows)
                        cGlobal.oScanSettings.DeleteLog(oRow["LogPath"].ToString());
                }
                DeleteLogs();
                // Two earlier logs that each saw one threat, then the current log with a third.
                string[][] arLogs = { new[] { "/tmp/a.exe" }, new[] { "/tmp/b.exe" }, new[] { "/tmp/a.exe", "/tmp/b.exe", "/tmp/c.exe" } };
                foreach (string[] arPaths in arLogs)
                {
                    string sLog = Path.Combine(Path.GetTempPath(), "scanlogs" + Guid.NewGuid().ToString("N") + ".log");
                    oForm.oSerializer.SerializeToXML<string, List<cFoundItems>>(new Dictionary<string, List<cFoundItems>> { { "Adware", arPaths.Select(s => new cFoundItems { Value_1 = s, SpywareName = "Adware.Test" }).ToList() } }, sLog);
                    cGlobal.oScanSettings.SaveLastScanLogDetails(sLog, arPaths.Length, 0, false, 0, 5, "00:00:01", cGlobal.GetApplicationVersion(), cEnums.eScanType.QuickScan);
                }
                Assert.Equal(new[] { "Adware:/tmp/c.exe" }, oForm.CompareCurrentLogWithOldLogs().SelectMany(p => p.Value.Select(o => p.Key + ":" + o.Value_1)));
                DeleteLogs();
                oForm.Dispose();
            });
        }

        [Fact]
        public void QuickScanSwitch_EndsAtTheScannerPage_ThenSavesAndSendsTheLog()
        {
            string sRoot = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "sec-main-" + Guid.NewGuid().ToString("N"))).FullName;
            Stubs.StandInServer.cStandInServer oServer = new Stubs.StandInServer.cStandInServer(sRoot, 8731);
            oServer.Start();
            bool bAutoSend = cGlobal.oScanSettings.AutoSendLogs;
            try
            {
                UiThread.Run(() =>
                {
                    frmMain oForm = NewMainForm("/c");
                    // Logs are sent automatically and none was sent yet.
                    cGlobal.oScanSettings.AutoSendLogs = true;
                    cGlobal.oScanSettings.SaveLogSendDetails(DateTime.Now, false);
                    // The welcome question is asked first and answered Yes, as is every message box.
                    m_OldValues["ShowWelcomeScreen"] = cGlobal.ReadUserAppdataRegistryValue("ShowWelcomeScreen");
                    cGlobal.SetUserAppdataRegistryValue("ShowWelcomeScreen", "1", RegistryValueKind.String);
                    System.Windows.Forms.Timer oAnswer = AnswerMessageBoxes(DialogResult.Yes);
                    Call(oForm, "frmMain_Load", oForm, EventArgs.Empty);
                    WaitWorker(Field<BackgroundWorker>(oForm, "bgWorker7"));
                    WaitWorker(Field<BackgroundWorker>(oForm, "bgWorker6"));
                    WaitWorker(Field<BackgroundWorker>(oForm, "bgWorker3"));
                    oAnswer.Stop();
                    Assert.Equal(cEnums.eScanType.QuickScan, cGlobal.UserDefinedScanTypeValues.ScanType);
                    // The scan itself ends at InitializeScanParams' first page call (no page under Mono):
                    // the user is told and the scan is aborted.
                    Assert.True(oForm.oScannerUI.oScanEngine.AbortScan);
                    // Its completion still saves the (empty) results: the XML log and the history row
                    // (which keeps the path in lower case).
                    Assert.True(File.Exists(oForm.m_CurrentLogName + ".log"));
                    Assert.Equal((oForm.m_CurrentLogName + ".log").ToLower(), cGlobal.oScanSettings.ShowLastScanLogDetails().LogPath);
                    // The send-log worker posts the log to the stand-in server.
                    DateTime dtEnd = DateTime.Now.AddSeconds(20);
                    while (Directory.GetFiles(oServer.PostedFolder, "*_GetLogXmlIP_SL.xml").Length == 0 && DateTime.Now < dtEnd)
                        Thread.Sleep(50);
                    Assert.Single(Directory.GetFiles(oServer.PostedFolder, "*_GetLogXmlIP_SL.xml"));
                    // and records the send, so the next log waits for the send interval.
                    cGlobal.oScanSettings.GetLogSendDetails();
                    Assert.True(cGlobal.oScanSettings.LogSend);
                    oForm.Dispose();
                });
            }
            finally
            {
                cGlobal.oScanSettings.AutoSendLogs = bAutoSend;
                oServer.Stop();
                Directory.Delete(sRoot, true);
            }
        }

        [Fact]
        public void ClosingGoesToTray_AndTrayStopEntryStopsTheScan()
        {
            UiThread.Run(() =>
            {
                frmMain oForm = NewMainForm();
                oForm.Close();
                Assert.False(oForm.IsDisposed);
                Assert.True(oForm.minimizedToTray);
                // The tray menu stays disabled while the splash is up, i.e. until the window shows.
                Assert.False(oForm.NotifyIconContextMenu.Enabled);
                // Its show entry ends at the page check (no IE engine): the window stays in the tray.
                Call(oForm, "ShowOfflineUIMenu_Click", oForm, EventArgs.Empty);
                Assert.True(oForm.minimizedToTray);
                // Its stop entry sends /qc; in silent mode the scan stops without asking.
                cGlobal.IsScanInProgress = true;
                cGlobal.bSilentMode = true;
                Call(oForm, "remScanProcessNotifyicon_Click", oForm, EventArgs.Empty);
                Assert.True(oForm.oScannerUI.BStop);
                cGlobal.IsScanInProgress = false;
                cGlobal.bExitOnClose = true;
                oForm.Close();
            });
        }

        [Fact]
        public void LanguageMenu_ListsEveryLanguage_AndSavesNothingWhenDeclined()
        {
            UiThread.Run(() =>
            {
                frmMain oForm = NewMainForm();
                ContextMenuStrip oMenu = Field<ContextMenuStrip>(oForm, "cmsMain");
                Assert.Contains(oMenu.Items.Cast<ToolStripItem>(), i => i.Text == cGlobal.oScanSettings.CurrentLangSettings.DisplayName);
                ToolStripItem oOther = oMenu.Items.Cast<ToolStripItem>().First(i => i.Text != cGlobal.oScanSettings.CurrentLangSettings.DisplayName);
                int nPref = cGlobal.oScanSettings.LanguagePref;
                // The restart question is answered No: the new language is not saved.
                System.Windows.Forms.Timer oAnswer = AnswerMessageBoxes(DialogResult.No);
                Call(oForm, "ChangeUILanguage", oMenu, new ToolStripItemClickedEventArgs(oOther));
                oAnswer.Stop();
                Assert.Equal(nPref, cGlobal.oScanSettings.LanguagePref);
                cGlobal.oScanSettings.ShowGeneralSettings();
                Assert.Equal(nPref, cGlobal.oScanSettings.LanguagePref);
                oForm.Dispose();
            });
        }

        [Fact]
        public void LicenceRecheckTimer_LeavesTheProgramUnregistered()
        {
            UiThread.Run(() =>
            {
                frmMain oForm = NewMainForm();
                Call(oForm, "timerTask2_Elapsed", null, null);
                Assert.False(cGlobal.cRegDetails.IsRegistered);
                oForm.Dispose();
            });
        }

        [Fact]
        public void TrackingPixelUrlHasEveryPlaceFilled()
        {
            string sUrl = frmMain.ReturnFormattedPixelURL("scan");
            Assert.Contains("&el=scan&", sUrl);
            Assert.DoesNotContain("{", sUrl);
        }
    }
}
