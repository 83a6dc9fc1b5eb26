using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using ASP;
using ASP.UserControls;
using ScanEngine;
using ScanEngine.Core;
using ScanEngine.StartupManager;
using ScanEngine.Utils;
using Xunit;
using static Security.Tests.UiThread;

namespace Security.Tests
{
    /// <summary>
    /// The startup manager screen as frmMain holds it (built as Program.Main builds it, on the tests' UI
    /// thread), driven through its own handlers, on the Run values, startup-folder shortcuts and logon
    /// tasks StartupManagerTests makes and removes.
    /// </summary>
    [Collection("Signature database")]
    public class StartupScreenTests : IDisposable
    {
        private const string RunKey = @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Run";
        private readonly StartupManagerTests m_Items = new StartupManagerTests();

        public void Dispose()
        {
            m_Items.Dispose();
        }

        /// <summary>Runs oBody on a new main form's startup manager screen, opened as its tile opens it (oBeforeOpen first).</summary>
        private static void WithScreen(Action<ucStartupManager> oBody, Action<ucStartupManager> oBeforeOpen = null)
        {
            UiThread.Run(() =>
            {
                frmMain oMain = UiThread.NewMainForm();
                try
                {
                    // The test host's folder is not the program's: the strings come from the INI folder beside the tests.
                    SettingsTests.LoadEnglishStrings(cGlobal.oScanSettings.CurrentLangSettings.LanguageName);
                    oBeforeOpen?.Invoke(oMain.oStartupManagerUI);
                    Drive(oMain.oStartupManagerUI, () => Call(oMain.oProtectionUI, "StartupManager_Click", oMain.oProtectionUI, EventArgs.Empty));
                    // Its Load comes when it first shows; the main window never shows here (ShowWindow ends at
                    // the page check: no IE engine), so it is raised as the window would raise it.
                    Call(oMain.oStartupManagerUI, "OnLoad", EventArgs.Empty);
                    oBody(oMain.oStartupManagerUI);
                }
                finally { oMain.Dispose(); }
            });
        }

        /// <summary>
        /// Runs oAction as a user meets it: message boxes are answered Yes, another modal form is handed
        /// to oDialog and closed if still open; then waits for the list reload it started.
        /// </summary>
        private static void Drive(ucStartupManager oScreen, Action oAction, Action<Form> oDialog = null)
        {
            List<Form> lsSeen = new List<Form>();
            System.Windows.Forms.Timer oTimer = new System.Windows.Forms.Timer { Interval = 200 };
            oTimer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.OfType<cMessageBox>().ToList())
                    f.BeginInvoke(new Action(() => f.DialogResult = DialogResult.Yes));
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal && !(f is cMessageBox) && !lsSeen.Contains(f)).ToList())
                {
                    lsSeen.Add(f);
                    oDialog?.Invoke(f);
                    if (f.Visible)
                        f.Close();
                }
            };
            oTimer.Start();
            try
            {
                oAction();
                BackgroundWorker oWorker = Field<BackgroundWorker>(oScreen, "bgwStartupLoader");
                for (int i = 0; i < 3000 && oWorker.IsBusy; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
                Assert.False(oWorker.IsBusy);
            }
            finally { oTimer.Stop(); oTimer.Dispose(); }
        }

        /// <summary>The grid row of the test's item at eLocation, or null.</summary>
        private DataGridViewRow Row(ucStartupManager oScreen, cSMGlobal.eScheduleLocation eLocation)
        {
            return Field<DataGridView>(oScreen, "dgvStartupItems").Rows.Cast<DataGridViewRow>()
                .SingleOrDefault(r => Convert.ToString(r.Cells[0].Value).StartsWith(m_Items.m_Id) && (cSMGlobal.eScheduleLocation)r.Cells[9].Value == eLocation);
        }

        private static bool ButtonEnabled(DataGridViewRow oRow)
        {
            return ((DataGridViewStartupButtonCell)oRow.Cells[(int)ucStartupManager.eStartupListCol.Status]).Enabled;
        }

        [Fact]
        public void ListShowsEachItemWithCommandLocationAndStatus_AndTheLogFlagsAnInfectedFile()
        {
            m_Items.SetRunValue("\"" + m_Items.m_Exe + "\" /min");
            m_Items.MakeShortcut();
            m_Items.MakeLogonTask();
            // A signature database (ScanEngineTests' own) that knows the items' file by its path.
            ScanEngineTests oDb = new ScanEngineTests();
            ScanEngineTests.AddSignature(oDb.m_DbFile, cEnums.eDbType.FilePaths, 3, ScanEngineTests.PathSignature(m_Items.m_Exe));
            uint nDbVersion = cGlobal.DATABASE_VERSION;
            string sLog = Path.Combine(new CUtils().getUserAppDataLogPath(), cSMGlobal.XMLLogFileName);
            bool bHadLog = File.Exists(sLog);
            try
            {
                WithScreen(oScreen =>
                {
                    DataGridViewRow oRun = Row(oScreen, cSMGlobal.eScheduleLocation.Registry), oTask = Row(oScreen, cSMGlobal.eScheduleLocation.TaskScheduler);
                    DataGridViewRow oLink = Row(oScreen, cSMGlobal.eScheduleLocation.Path);
                    // Name, publisher, command and location (schedule path) of each.
                    Assert.Equal(new object[] { m_Items.m_Id, "Security", "\"" + m_Items.m_Exe + "\" /min" }, new[] { 0, 2, 5 }.Select(i => oRun.Cells[i].Value));
                    Assert.Equal(RunKey, (string)oRun.Cells[8].Value, true);
                    Assert.Equal(new object[] { m_Items.m_Exe + " /min", "\\" + m_Items.m_Id }, new[] { 5, 8 }.Select(i => oTask.Cells[i].Value));
                    Assert.Equal(m_Items.m_Exe, oLink.Cells[5].Value);
                    Assert.EndsWith("StartUp", (string)oLink.Cells[8].Value);
                    Assert.All(new[] { oRun, oTask, oLink }, r => Assert.True(ButtonEnabled(r) && "Enabled" == (string)r.Cells[7].Value));
                    // The screen's own scan (progress through frmMain.Progress_Show) flags each item.
                    Assert.All(new[] { oRun, oTask, oLink }, r => Assert.Equal("Infected it", r.Cells[6].Value));
                }, oScreen =>
                {
                    // The main form read this database's version (none): as after an update.
                    cGlobal.DATABASE_VERSION = 1;
                    // The log frmMain sends scans the items without a progress window, and flags all three.
                    XElement oXml = XElement.Parse(oScreen.GenerateStartupManagerLogXML().TrimStart('\uFEFF'));
                    Assert.Equal(new[] { "1", "1", "1" }, oXml.Elements("startupList").Where(x => x.Element("itemName").Value.StartsWith(m_Items.m_Id)).Select(x => x.Element("isInfected").Value));
                });
            }
            finally
            {
                cGlobal.DATABASE_VERSION = nDbVersion;
                oDb.Dispose();
                if (!bHadLog)
                    File.Delete(sLog);
            }
        }

        [Fact]
        public void AddDialogAddsForCurrentUserToRunOnceAndForAllUsersToRun_AndTheListShowsBoth()
        {
            WithScreen(oScreen =>
            {
                foreach (int[] arChoice in new[] { new[] { 1, 1 }, new[] { 0, 0 } })
                    Drive(oScreen, () => Call(oScreen, "_OnAddNewStartupClick", oScreen, EventArgs.Empty), f =>
                    {
                        Field<TextBox>(f, "txtName").Text = m_Items.m_Id;
                        Field<TextBox>(f, "txtProgPath").Text = m_Items.m_Exe;
                        Field<ComboBox>(f, "cmbUserType").SelectedIndex = arChoice[0];
                        Field<ComboBox>(f, "cmbStartType").SelectedIndex = arChoice[1];
                        Call(f, "btnOK_Click", f, EventArgs.Empty);
                    });

                // Current user, RunOnce: a value under HKCU's RunOnce key; all users, Run: a logon task.
                Assert.Equal(RunKey + "Once", (string)Row(oScreen, cSMGlobal.eScheduleLocation.Registry).Cells[8].Value, true);
                Assert.True(ButtonEnabled(Row(oScreen, cSMGlobal.eScheduleLocation.TaskScheduler)));
                Assert.Equal(m_Items.m_Id, Field<DataGridView>(oScreen, "dgvStartupItems").CurrentRow.Cells[0].Value);
            });
        }

        [Fact]
        public void StatusButtonMovesRunValueShortcutAndTaskAsideAndBack()
        {
            m_Items.SetRunValue(m_Items.m_Exe);
            string sLink = m_Items.MakeShortcut();
            m_Items.MakeLogonTask();
            Dictionary<cSMGlobal.eScheduleLocation, Func<bool>> dInPlace = new Dictionary<cSMGlobal.eScheduleLocation, Func<bool>>
            {
                { cSMGlobal.eScheduleLocation.Registry, () => m_Items.GetRunValue() != null },
                { cSMGlobal.eScheduleLocation.Path, () => File.Exists(sLink) },
                { cSMGlobal.eScheduleLocation.TaskScheduler, () => new Microsoft.Win32.TaskScheduler.TaskService().GetTask(m_Items.m_Id).Enabled }
            };
            WithScreen(oScreen =>
            {
                foreach (KeyValuePair<cSMGlobal.eScheduleLocation, Func<bool>> oItem in dInPlace)
                    foreach (bool bEnabled in new[] { false, true })
                    {
                        // A left click inside the button of the row's Status cell.
                        DataGridViewStartupButtonCell oCell = (DataGridViewStartupButtonCell)Row(oScreen, oItem.Key).Cells[(int)ucStartupManager.eStartupListCol.Status];
                        Drive(oScreen, () => Call(oScreen, "_OnColumnClick", oCell.DataGridView, new DataGridViewCellMouseEventArgs(oCell.ColumnIndex, oCell.RowIndex,
                            oCell.XPos + 5, oCell.YPos + 5, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0))));
                        Assert.Equal(bEnabled, ButtonEnabled(Row(oScreen, oItem.Key)));
                        Assert.Equal(bEnabled, oItem.Value());
                    }
            });
        }

        [Fact]
        public void RemoveAsksThenDeletesTheSelectedItem()
        {
            m_Items.SetRunValue(m_Items.m_Exe);
            WithScreen(oScreen =>
            {
                DataGridView oGrid = Field<DataGridView>(oScreen, "dgvStartupItems");
                int nCount = oGrid.RowCount;
                oGrid.CurrentCell = Row(oScreen, cSMGlobal.eScheduleLocation.Registry).Cells[0];
                Drive(oScreen, () => Call(oScreen, "_OnStartupStop", oScreen, EventArgs.Empty));
                Assert.Null(Row(oScreen, cSMGlobal.eScheduleLocation.Registry));
                Assert.Null(m_Items.GetRunValue());
                Assert.Equal((nCount - 1).ToString(), Field<Control>(oScreen, "lblStartupCount").Text);
            });
        }

        [Fact]
        public void InfoCellShowsDetailsWithPublisherCommandAndStatus()
        {
            m_Items.SetRunValue(m_Items.m_Exe);
            WithScreen(oScreen =>
            {
                List<string> lsDetails = null;
                Drive(oScreen, () => Call(oScreen, "dgvStartupItems_CellContentClick", oScreen, new DataGridViewCellEventArgs(1, Row(oScreen, cSMGlobal.eScheduleLocation.Registry).Index)),
                    f => lsDetails = Field<DataGridView>(f, "TmpDGVStartupItemDetails").Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[1].Value)).ToList());
                Assert.Equal(new[] { "Security", m_Items.m_Exe, "Enabled" }, lsDetails.Take(3));
            });
        }
    }
}
