/*
 * Drives the main form's settings screen through its buttons, on the tests' UI thread, and checks
 * what each settings page stores or starts. Each test calls OnScreen, which builds frmMain, forces
 * it visible, shows the settings control and waits for it to exist before running the test's
 * steps. Dialogs opened by a click are answered by the timer that Answer arms before that click.
 * Message records each result it gives in m_Answered, and the tests then assert on that list. The
 * constructor and Dispose move XDG_CONFIG_HOME to a per-test folder and reset cGlobal state, so
 * one test's settings do not reach the next.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ASP;
using ASP.UserControls;
using ScanEngine;
using ScanEngine.Core;
using ScanEngine.Data;
using ScanEngine.Utils;
using Xunit;
using static Security.Tests.UiThread;

namespace Security.Tests
{
    /// <summary>
    /// The settings screen as frmMain holds it (built as Program.Main builds it), driven through
    /// its buttons on the tests' UI thread; modal dialogs are answered from a timer as a user would.
    /// The app-data folder points at a temp folder.
    /// </summary>
    [Collection("AppData")]
    public class SettingsScreenTests : IDisposable
    {
        /// <summary>
        /// A per-instance folder, named with a GUID in "N" form (32 hex digits, no dashes), is
        /// created while the fields are set up. Every file a test makes lives under it, and Dispose
        /// deletes it recursively.
        /// </summary>
        private readonly string m_Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "sec-ucs-" + Guid.NewGuid().ToString("N"))).FullName;
        /// <summary>
        /// The variable is saved before the constructor overwrites it, so Dispose can restore it.
        /// If it was unset this is null, and setting it back to null removes the variable.
        /// </summary>
        private readonly string m_OldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        /// <summary>
        /// Holds the DialogResult names that Message answers gave, in the order the boxes were
        /// answered. Tests compare this list with the boxes they expect to appear.
        /// </summary>
        private readonly List<string> m_Answered = new List<string>();
        /// <summary>
        /// Captured when the test is created, so Dispose can put the global back after a save that
        /// changes it.
        /// </summary>
        private readonly bool m_bExitOnClose = cGlobal.bExitOnClose;
        /// <summary>
        /// Set inside OnScreen on the UI thread, and null before then.
        /// </summary>
        private frmMain m_Main;
        private ucSettings m_Settings;

        public SettingsScreenTests()
        {
            // The global settings object is dropped, so none is left over from an earlier test;
            // Dispose clears it again.
            cGlobal.oScanSettings = null;
            // A config subfolder of m_Dir is created and the variable is pointed at it before any
            // form is built.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateDirectory(Path.Combine(m_Dir, "config")).FullName);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", m_OldConfig);
            cGlobal.oScanSettings = null;
            cGlobal.bExitOnClose = m_bExitOnClose;
            // Pooled SQLite connections can keep database files open, so the pools are cleared
            // before the folder that holds those files is deleted.
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            Directory.Delete(m_Dir, true);
        }

        /// <summary>Builds frmMain as Program.Main does and runs the steps on the tests' UI thread.</summary>
        private void OnScreen(Action<ucSettings> aSteps)
        {
            // The form is created and used on one thread, because Windows Forms controls must be
            // used on the thread that made them.
            UiThread.Run(() =>
            {
                m_Main = UiThread.NewMainForm();
                // The first show only makes the window's handle; frmMain.SetVisibleCore then throws
                // under Mono (logged), so the form is shown through Form.SetVisibleCore (to the lead).
                m_Main.Show();
                // MethodInfo.Invoke would dispatch virtually to frmMain's override. This dynamic
                // method calls Form.SetVisibleCore with OpCodes.Call, which is non-virtual, and
                // skipVisibility (true) lets it reach the protected method.
                System.Reflection.Emit.DynamicMethod oShow = new System.Reflection.Emit.DynamicMethod("Show", null, new[] { typeof(Form), typeof(bool) }, typeof(SettingsScreenTests).Module, true);
                System.Reflection.Emit.ILGenerator oIL = oShow.GetILGenerator();
                oIL.Emit(System.Reflection.Emit.OpCodes.Ldarg_0);
                oIL.Emit(System.Reflection.Emit.OpCodes.Ldarg_1);
                oIL.Emit(System.Reflection.Emit.OpCodes.Call, typeof(Form).GetMethod("SetVisibleCore", BindingFlags.NonPublic | BindingFlags.Instance));
                oIL.Emit(System.Reflection.Emit.OpCodes.Ret);
                // The dynamic method is static, so the target is null and the arguments are the
                // form and true.
                oShow.Invoke(null, new object[] { m_Main, true });
                // Handles the messages queued by showing the window before the screen is switched.
                Application.DoEvents();
                m_Settings = m_Main.oSettingsUI;
                // After this call the settings control is awaited until Created is true, with a
                // limit of 5 passed to PumpUntil.
                m_Main.ShowScreen(0, 0, true);
                PumpUntil(() => m_Settings.Created, 5);
                aSteps(m_Settings);
            });
        }

        /// <summary>
        /// Reads a private field of the settings control by name; T must match the field's type.
        /// </summary>
        private T Field<T>(string sName)
        {
            return UiThread.Field<T>(m_Settings, sName);
        }

        /// <summary>Answers the next modal dialogs in turn, each answer taking the open dialog.</summary>
        private void Answer(params Func<Form, bool>[] arAnswers)
        {
            // Answers are kept in order, and each tick tries only the one at the head.
            Queue<Func<Form, bool>> qAnswers = new Queue<Func<Form, bool>>(arAnswers);
            // A Windows Forms timer ticks on the UI thread even while a modal dialog runs its own
            // message loop. That is how it reaches a dialog whose ShowDialog call is still
            // blocking the click that opened it.
            System.Windows.Forms.Timer oTimer = new System.Windows.Forms.Timer { Interval = 100 };
            oTimer.Tick += (s, e) =>
            {
                // Application.OpenForms lists forms in the order they opened, so the last visible
                // modal one is the dialog on top.
                Form oDialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                // An answer that returns false stays at the head and is tried again on the next
                // tick. This happens when the open dialog is not the kind it handles, for example
                // PickFolder meeting a message box; only a true result consumes the answer.
                if (oDialog != null && qAnswers.Count > 0 && qAnswers.Peek()(oDialog))
                    qAnswers.Dequeue();
                // The timer disposes itself once every answer is used. If fewer dialogs appear
                // than answers were queued, it keeps ticking.
                if (qAnswers.Count == 0)
                    oTimer.Dispose();
            };
            oTimer.Start();
        }

        /// <summary>
        /// Accepts only a cMessageBox. Setting DialogResult on a modal form closes it, and
        /// ShowDialog returns that value to the code that opened it.
        /// </summary>
        private Func<Form, bool> Message(DialogResult oResult)
        {
            return f =>
            {
                if (!(f is cMessageBox))
                    return false;
                // The enum's name, such as "OK" or "Yes", is recorded before the box closes.
                m_Answered.Add(oResult.ToString());
                f.DialogResult = oResult;
                return true;
            };
        }

        /// <summary>Picks sPath in the folder dialog (its tree) and presses OK.</summary>
        private static Func<Form, bool> PickFolder(string sPath)
        {
            return f =>
            {
                // Finds the CommonDialog that owns the open form through the first private
                // instance field whose declared type is exactly CommonDialog. With no such field,
                // or a field that is not a folder dialog, the answer returns false and waits.
                FieldInfo oOwner = f.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance).FirstOrDefault(x => x.FieldType == typeof(CommonDialog));
                FolderBrowserDialog oDialog = oOwner == null ? null : oOwner.GetValue(f) as FolderBrowserDialog;
                if (oDialog == null)
                    return false;
                // Writes the dialog's private selectedPath field directly instead of clicking
                // through the tree.
                typeof(FolderBrowserDialog).GetField("selectedPath", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(oDialog, sPath);
                f.DialogResult = DialogResult.OK;
                return true;
            };
        }

        /// <summary>Types sPath as the file name in the file dialog and presses Open.</summary>
        private static Func<Form, bool> PickFile(string sPath)
        {
            return f =>
            {
                // The file-name box is taken to be the first control whose exact type is ComboBox
                // and whose style is DropDown; subclasses are skipped.
                ComboBox oName = All(f).OfType<ComboBox>().FirstOrDefault(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                if (oName == null)
                    return false;
                oName.Text = sPath;
                // First throws if no button's text contains "Open".
                All(f).OfType<Button>().First(b => b.Text.Contains("Open")).PerformClick();
                return true;
            };
        }

        [Fact]
        public void CustomScanListTakesFoldersAndFilesAndStartsTheScanner()
        {
            string sFolder = Directory.CreateDirectory(Path.Combine(m_Dir, "scanme")).FullName;
            string sFile = Path.Combine(m_Dir, "one.txt");
            File.WriteAllText(sFile, "text");
            OnScreen(s =>
            {
                // Calls the tab's click handler directly to open the custom-scan page.
                s.cTabCustomScan_Click();
                Click(Field<RadioButton>("rbAddCustomDrive"));
                CheckedListBox clbDrives = Field<CheckedListBox>("clbDrives");
                // The list is emptied so the assertion below sees only the two entries added here.
                clbDrives.Items.Clear();

                // The answer is armed before the click, because Click blocks inside the folder
                // dialog until the timer closes it.
                Answer(PickFolder(sFolder));
                Click(Field<Control>("btnAddCustomDrive"));
                // A file comes in by dropping it on the list.
                MulticastDelegate oDrop = (MulticastDelegate)typeof(ElevatedDragDropManager).GetField("ElevatedDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ElevatedDragDropManager.Instance);
                // Calls the manager's private ElevatedDragDrop delegate with the list's window
                // handle and the file, in place of a real drop on that window.
                oDrop.DynamicInvoke(ElevatedDragDropManager.Instance, new ElevatedDragDropArgs { HWnd = clbDrives.Handle, Files = new List<string> { sFile } });
                // Entries are stored lower-cased, folder first and file second.
                Assert.Equal(new[] { sFolder.ToLower(), sFile.ToLower() }, clbDrives.Items.Cast<string>());

                // Remove takes the checked entries: the folder.
                clbDrives.SetItemChecked(1, false);
                // Only the folder is checked now, so Remove deletes it and the file moves to index
                // 0.
                Click(Field<Control>("btnDelCustomDrive"));
                clbDrives.SetItemChecked(0, true);
                Click(Field<Control>("btnSaveScanSettings"));
                // Read back so that the asserts on cGlobal.CustomScanSettings check what the save
                // produced rather than the list.
                cGlobal.oScanSettings.GetCustomScanSettings();
                Assert.Equal(cEnums.eScanType.CustomScan, cGlobal.CustomScanSettings.ScanType);
                // The one remaining entry is the file, paired with 1.
                Assert.Equal(new[] { new KeyValuePair<string, int>(sFile.ToLower(), 1) }, cGlobal.CustomScanSettings.CustomScanItems);

                Click(Field<Control>("btnScanNow"));
                Assert.True(m_Main.oScannerUI.UseCustomScanSettings);
                Assert.True(m_Main.oScannerUI.Visible);
                // The private worker field is read by reflection; IsBusy shows that the scan
                // really started.
                System.ComponentModel.BackgroundWorker oWorker = (System.ComponentModel.BackgroundWorker)typeof(frmMain).GetField("bgWorker7", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_Main);
                Assert.True(oWorker.IsBusy);
                // The scan is started; stopped as the scanner's stop does it.
                m_Main.oScannerUI.BStop = true;
                // Waits with a limit of 60 for the worker to finish, so it is not still running
                // when the test returns.
                PumpUntil(() => !oWorker.IsBusy, 60);
            });
        }

        [Fact]
        public void GeneralSettingsSaveEndsAtTheLanguageCheckAndReopenShowsTheStoredValues()
        {
            OnScreen(s =>
            {
                Click(s.cTabGenSettings);
                // Loads the general settings into a fresh cScanSettings, apart from the global
                // object, and joins two of them as "archives,exit" for a before-and-after
                // comparison.
                Func<string> Stored = () =>
                {
                    cScanSettings oStored = new cScanSettings();
                    oStored.ShowGeneralSettings();
                    return oStored.ScanCompressedFile + "," + oStored.ExitOnClose;
                };
                string sStored = Stored();
                cCheckBox oArchives = Field<cCheckBox>("cbScanCompressedFiles");
                ComboBox oExit = Field<ComboBox>("cmbExitOnClose");
                bool bStored = oArchives.Checked;
                int nStoredExit = oExit.SelectedIndex;
                oArchives.Checked = !bStored;
                // 1 - index swaps 0 and 1, for example stored 0 becomes 1, so both controls differ
                // from what is stored.
                oExit.SelectedIndex = 1 - nStoredExit;
                // The language list's value member is a hidden name: the save stops at comparing
                // the selected language, after the choices were taken in memory, before storing.
                Click(Field<Control>("btnSaveGeneralSettings"));
                // No message box appeared during the save.
                Assert.Empty(m_Answered);
                Assert.Equal(sStored, Stored());
                // Reopening reads the stored row over the settings in memory where there is one.
                cGlobal.oScanSettings.ExitOnClose = !cGlobal.oScanSettings.ExitOnClose;
                Click(s.cTabCustomScan);
                Click(s.cTabGenSettings);
                // Index 1 of the exit list is taken as true. Both controls must match the global
                // object as it stands after reopening.
                Assert.Equal(new[] { cGlobal.oScanSettings.ScanCompressedFile, cGlobal.oScanSettings.ExitOnClose }, new[] { oArchives.Checked, oExit.SelectedIndex == 1 });
            });
        }

        [Fact]
        public void ASettingsTabUnchecksTheOtherTabs()
        {
            OnScreen(s =>
            {
                Click(s.cTabCustomScan);
                Click(s.cTabGenSettings);
                Assert.True(s.cTabGenSettings.Checked);
                Assert.False(s.cTabCustomScan.Checked);
            });
        }

        [Fact]
        public void ProxySettingsAreSavedByTheUpdatePageAndLoaded()
        {
            OnScreen(s =>
            {
                Click(s.cTabUpdateSettings);
                // Automatic update off, custom proxy with login; the next lines fill in its four
                // boxes.
                Field<CheckBox>("cbAutoUpdate").Checked = false;
                Field<RadioButton>("rbUseCustomProxy").Checked = true;
                Field<CheckBox>("cbUseAuth").Checked = true;
                Field<TextBox>("txtPAddress").Text = "10.1.2.3";
                Field<TextBox>("txtPPort").Text = "8080";
                Field<TextBox>("txtAuthUN").Text = "user";
                Field<TextBox>("txtAuthPW").Text = "pass";
                // The save is expected to show exactly one box, answered OK.
                Answer(Message(DialogResult.OK));
                Click(Field<Control>("btnSaveUpdateSettings"));
                // The boxes are emptied, so the reload below must refill them from what the save
                // stored.
                foreach (string sBox in new[] { "txtPAddress", "txtPPort", "txtAuthUN", "txtAuthPW" })
                    Field<TextBox>(sBox).Text = "";
                s.SetInternetSettingsTab();
                Assert.Equal(new[] { "OK" }, m_Answered);
                Assert.Equal(new[] { "10.1.2.3", "8080", "user", "pass" }, new[] { "txtPAddress", "txtPPort", "txtAuthUN", "txtAuthPW" }.Select(n => Field<TextBox>(n).Text));
                Assert.True(Field<RadioButton>("rbUseCustomProxy").Checked && Field<CheckBox>("cbUseAuth").Checked);
            });
        }

        [Fact]
        public void UpdateChecksDownloadsWithProgressAndStops()
        {
            // The server root is the parent of the created "update" folder, and the URL path
            // /update/inc2.zip maps to the file below.
            string sRoot = Directory.CreateDirectory(Path.Combine(m_Dir, "server", "update")).Parent.FullName;
            byte[] arData = new byte[200000];
            // Uses a fixed seed, so the 200000 downloaded bytes are the same on every run.
            new Random(1).NextBytes(arData);
            File.WriteAllBytes(Path.Combine(sRoot, "update", "inc2.zip"), arData);
            // A local HTTP server on port 8731, serving sRoot; the INI written below points at it.
            Stubs.StandInServer.cStandInServer oServer = new Stubs.StandInServer.cStandInServer(sRoot, 8731);
            oServer.Start();
            // These globals are saved here and restored in finally, whatever the outcome.
            int nTryCount = cGlobal.UPDATE_URL_TRY_COUNT, nRefetch = cGlobal.INI_REFETCH_INTERVAL;
            uint nDbVersion = cGlobal.DATABASE_VERSION;
            cGlobal.UPDATE_URL_TRY_COUNT = 1;
            cGlobal.INI_REFETCH_INTERVAL = 0;
            try
            {
                OnScreen(s =>
                {
                    uint nVersion = cGlobal.DATABASE_VERSION;
                    // Written after the form is built, offering the current version plus one at
                    // the local URL, with the zip's exact length as its size.
                    File.WriteAllLines(Path.Combine(sRoot, "update", "toolupdtdetails.ini"), new[] { "[FullApplication]", "Version=1.0.0.0", "[STIncSequenceUpdta]", "CehckNewSafeDB=1",
                        "SP_str_VirusDBVersion1=" + (nVersion + 1), "SP_str_UselUpdateURL1=http://127.0.0.1:8731/update/inc2.zip", "SP_str_UpdateFilesize1=" + arData.Length, "SP_str_UselUpdateSHA1=00" });
                    Click(s.cTabUpdateSettings);
                    ProgressBar oProgress = Field<ProgressBar>("prgUpdateProgress");
                    int nShown = 0;
                    // Stop is pressed in the middle of the download, once a part has been shown.
                    s.oUpdator.oShowUpdateProgress += p =>
                    {
                        // Short-circuiting means nShown++ runs only on positive progress, so only
                        // the first such report acts. The first positive report takes nShown from
                        // 0 to 1 and acts; the second takes it from 1 to 2 and does nothing.
                        if (p.Progress > 0 && nShown++ == 0)
                            s.Invoke(new Action(() =>
                            {
                                // Invoke runs the answer setup and the Stop click on the control's
                                // thread.
                                Answer(Message(DialogResult.Yes));
                                Click(Field<Control>("cBtnUpdateStop"));
                            }));
                    };
                    Click(Field<Control>("cBtnDownloadUpdateNow"));
                    // The pages are locked during the run and unlocked when the updater reports its end.
                    PumpUntil(() => nShown > 0 && s.cTabMainSettings.Enabled, 60);
                    Assert.True(s.cTabMainSettings.Enabled);
                    Assert.Equal(new[] { "Yes" }, m_Answered);
                    // A value between 0 and the maximum shows the download was cut off partway.
                    Assert.True(oProgress.Value > 0 && oProgress.Value < oProgress.Maximum);
                    Assert.True(s.oUpdator.Stop);
                    // An unchanged version means no update was applied.
                    Assert.Equal(nVersion, cGlobal.DATABASE_VERSION);
                });
            }
            finally
            {
                oServer.Stop();
                cGlobal.UPDATE_URL_TRY_COUNT = nTryCount;
                cGlobal.INI_REFETCH_INTERVAL = nRefetch;
                cGlobal.DATABASE_VERSION = nDbVersion;
                // Removes whatever the download left in the update folder, so later tests start
                // without it.
                if (Directory.Exists(new CUtils().GetUpdatePath()))
                    Directory.Delete(new CUtils().GetUpdatePath(), true);
            }
        }

        [Fact]
        public void ScheduleApplyEndsAtTheTaskSchedulerServiceWithAnErrorBox()
        {
            // The task names before the click are captured to show that the failed apply registers
            // none.
            string[] arTasks = new Microsoft.Win32.TaskScheduler.TaskService().RootFolder.Tasks.Select(t => t.Name).ToArray();
            OnScreen(s =>
            {
                Click(s.cTabSchedule);
                // Kept so the test can show the failed apply leaves AutoLaunch as stored.
                bool bAutoLaunch = cGlobal.oScanSettings.AutoLaunch;
                Field<RadioButton>("rbScheduleDaily").Checked = true;
                Click(Field<CheckBox>("cbAutoLaunch"));
                // The service is not running: starting it is offered (Yes), fails, and an error is shown.
                Answer(Message(DialogResult.Yes), Message(DialogResult.OK));
                Click(Field<Control>("btnSaveScheduleSettings"));
                Assert.Equal(new[] { "Yes", "OK" }, m_Answered);
                Assert.Equal(arTasks, new Microsoft.Win32.TaskScheduler.TaskService().RootFolder.Tasks.Select(t => t.Name).ToArray());
                cGlobal.oScanSettings.ShowGeneralSettings();
                Assert.Equal(bAutoLaunch, cGlobal.oScanSettings.AutoLaunch);
            });
        }

        [Fact]
        public void AllDaysWeeklyTaskIsStoredWithEveryDay()
        {
            // A weekly task on all days is registered under the product name and deleted in
            // finally.
            string sName = cGlobal.GetProductNameFromDesc();
            Microsoft.Win32.TaskScheduler.TaskDefinition oDefinition = new Microsoft.Win32.TaskScheduler.TaskService().NewTask();
            oDefinition.Triggers.Add(new Microsoft.Win32.TaskScheduler.WeeklyTrigger { DaysOfWeek = Microsoft.Win32.TaskScheduler.DaysOfTheWeek.AllDays });
            oDefinition.Actions.Add(new Microsoft.Win32.TaskScheduler.ExecAction(cGlobal.GetProductNameFromDesc(), "/quick_scan", null));
            new Microsoft.Win32.TaskScheduler.TaskService().RootFolder.RegisterTaskDefinition(sName, oDefinition);
            try
            {
                OnScreen(s =>
                {
                    // The schedule database as an install has it (no code here makes it).
                    cSQliteFunction oSQL = Field<cSQliteFunction>("oSQL");
                    oSQL.CreateConnection(new CUtils().getAppDataApplicationPath(), "DBSP_Config", false, true);
                    // deleteData is used here only to run the two CREATE TABLE statements.
                    oSQL.deleteData("CREATE TABLE Defender_Settings (ID INTEGER)");
                    oSQL.deleteData("CREATE TABLE DBSP_Config (ID INTEGER PRIMARY KEY, ScheduleType INTEGER, Monday INTEGER, Tuesday INTEGER, Wednessday INTEGER, Thusday INTEGER, Friday INTEGER, Saturday INTEGER, Sunday INTEGER, ScanTime INTEGER, ScanType INTEGER, ScheduleTime TEXT)");
                    // Reads the task registered above and writes it into DBSP_Config.
                    s.SaveScheduleFromTaskScheduler();
                    // The reload (LoadScheduleSettings) reads through hidden names and leaves the day
                    // boxes unchecked here, so the stored row is read back.
                    oSQL.CreateConnection(new CUtils().getAppDataApplicationPath(), "DBSP_Config", false, true);
                    DataRow oRow = oSQL.SelectData("SELECT ScheduleType, Monday, Tuesday, Wednessday, Thusday, Friday, Saturday, Sunday, ScanTime FROM DBSP_Config").Tables[0].Rows[0];
                    // The connection is closed so the database file can be deleted later.
                    oSQL.oConnection.Close();
                    // ScanTime 127 is 1+2+4+8+16+32+64, one bit per day, the value of the
                    // library's AllDays (0x7F). Each of the seven day columns is 1.
                    Assert.Equal(new long[] { 3, 1, 1, 1, 1, 1, 1, 1, 127 }, oRow.ItemArray.Select(Convert.ToInt64));
                });
            }
            finally
            {
                new Microsoft.Win32.TaskScheduler.TaskService().RootFolder.DeleteTask(sName);
            }
        }

        [Fact]
        public void IgnoreListAddEndsAtTheDuplicateQueryAndTheListStaysEmpty()
        {
            string sFolder = Directory.CreateDirectory(Path.Combine(m_Dir, "ignoreme")).FullName;
            OnScreen(s =>
            {
                Click(s.cTabIgnorelist);
                Answer(PickFolder(sFolder));
                Click(Field<Control>("btnAddIgnoreFolder"));
                // The picked folder never reaches the list, so Remove stays disabled and the
                // engine's folder ignore list stays empty.
                Assert.Empty(Field<CheckedListBox>("clbIgnoreList").Items);
                Assert.False(Field<Control>("btnRemoveIgnoreItem").Enabled);
                Assert.Empty(m_Main.oScannerUI.oScanEngine.GetFromIgnoreList(cEnums.eIgnoreListType.Folder));
            });
        }

        [Fact]
        public void LanguageChoiceEndsAtTheLanguageCheckBeforeTheRestartQuestion()
        {
            OnScreen(s =>
            {
                Click(s.cTabGenSettings);
                Click(Field<Control>("lblLanguageLink"));
                // The language link switches the main tab control to index 4.
                Assert.Equal(4, s.cTabMainSettings.SelectedIndex);
                int nPref = cGlobal.oScanSettings.LanguagePref;
                ComboBox oLanguages = Field<ComboBox>("cmbLanguages");
                // Moves to the next language and wraps around; with 3 entries, index 2 becomes 0.
                oLanguages.SelectedIndex = (oLanguages.SelectedIndex + 1) % oLanguages.Items.Count;
                // Same stop as the general save: no restart question, nothing stored.
                typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(oLanguages, new object[] { EventArgs.Empty });
                Assert.Empty(m_Answered);
                cGlobal.oScanSettings.ShowGeneralSettings();
                Assert.Equal(nPref, cGlobal.oScanSettings.LanguagePref);
            });
        }
    }
}
