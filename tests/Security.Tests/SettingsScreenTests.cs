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

namespace Security.Tests
{
    /// <summary>
    /// The settings screen as frmMain holds it (built as Program.Main builds it), driven through
    /// its buttons on an STA thread; modal dialogs are answered from a timer as a user would.
    /// The app-data folder points at a temp folder.
    /// </summary>
    [Collection("AppData")]
    public class SettingsScreenTests : IDisposable
    {
        private readonly string m_Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "sec-ucs-" + Guid.NewGuid().ToString("N"))).FullName;
        private readonly string m_OldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly List<string> m_Answered = new List<string>();
        private frmMain m_Main;
        private ucSettings m_Settings;

        public SettingsScreenTests()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateDirectory(Path.Combine(m_Dir, "config")).FullName);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", m_OldConfig);
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            Directory.Delete(m_Dir, true);
        }

        /// <summary>Builds frmMain as Program.Main does and runs the steps on its STA thread.</summary>
        private void OnScreen(Action<ucSettings> aSteps)
        {
            Exception oError = null;
            Thread oThread = new Thread(() =>
            {
                try
                {
                    cGlobal.LHFq60wRAj = new List<string>();
                    m_Main = new frmMain(new string[0], false);
                    // The first show only makes the window's handle; frmMain.SetVisibleCore then throws
                    // under Mono (logged), so the form is shown through Form.SetVisibleCore (to the lead).
                    m_Main.Show();
                    System.Reflection.Emit.DynamicMethod oShow = new System.Reflection.Emit.DynamicMethod("Show", null, new[] { typeof(Form), typeof(bool) }, typeof(SettingsScreenTests).Module, true);
                    System.Reflection.Emit.ILGenerator oIL = oShow.GetILGenerator();
                    oIL.Emit(System.Reflection.Emit.OpCodes.Ldarg_0);
                    oIL.Emit(System.Reflection.Emit.OpCodes.Ldarg_1);
                    oIL.Emit(System.Reflection.Emit.OpCodes.Call, typeof(Form).GetMethod("SetVisibleCore", BindingFlags.NonPublic | BindingFlags.Instance));
                    oIL.Emit(System.Reflection.Emit.OpCodes.Ret);
                    oShow.Invoke(null, new object[] { m_Main, true });
                    Application.DoEvents();
                    m_Settings = m_Main.oSettingsUI;
                    m_Main.ShowScreen(0, 0, true);
                    Wait(() => m_Settings.Created, 5);
                    aSteps(m_Settings);
                }
                catch (Exception ex)
                {
                    oError = ex;
                }
                finally
                {
                    m_Main.Dispose();
                }
            });
            oThread.SetApartmentState(ApartmentState.STA);
            oThread.Start();
            oThread.Join();
            if (oError != null)
                throw new Exception("On screen", oError);
        }

        private T Field<T>(string sName)
        {
            return (T)typeof(ucSettings).GetField(sName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(m_Settings);
        }

        private static void Click(Control oControl)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(oControl, new object[] { EventArgs.Empty });
        }

        /// <summary>Answers the next modal dialogs in turn, each answer taking the open dialog.</summary>
        private void Answer(params Func<Form, bool>[] arAnswers)
        {
            Queue<Func<Form, bool>> qAnswers = new Queue<Func<Form, bool>>(arAnswers);
            System.Windows.Forms.Timer oTimer = new System.Windows.Forms.Timer { Interval = 100 };
            oTimer.Tick += (s, e) =>
            {
                Form oDialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                if (oDialog != null && qAnswers.Count > 0 && qAnswers.Peek()(oDialog))
                    qAnswers.Dequeue();
                if (qAnswers.Count == 0)
                    oTimer.Dispose();
            };
            oTimer.Start();
        }

        private Func<Form, bool> Message(DialogResult oResult)
        {
            return f =>
            {
                if (!(f is cMessageBox))
                    return false;
                m_Answered.Add(oResult.ToString());
                f.DialogResult = oResult;
                return true;
            };
        }

        private static IEnumerable<Control> All(Control oParent)
        {
            return oParent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        /// <summary>Picks sPath in the folder dialog (its tree) and presses OK.</summary>
        private static Func<Form, bool> PickFolder(string sPath)
        {
            return f =>
            {
                FieldInfo oOwner = f.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance).FirstOrDefault(x => x.FieldType == typeof(CommonDialog));
                FolderBrowserDialog oDialog = oOwner == null ? null : oOwner.GetValue(f) as FolderBrowserDialog;
                if (oDialog == null)
                    return false;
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
                ComboBox oName = All(f).OfType<ComboBox>().FirstOrDefault(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                if (oName == null)
                    return false;
                oName.Text = sPath;
                All(f).OfType<Button>().First(b => b.Text.Contains("Open")).PerformClick();
                return true;
            };
        }

        private static void Wait(Func<bool> bDone, int nSeconds = 60)
        {
            DateTime dtEnd = DateTime.Now.AddSeconds(nSeconds);
            while (!bDone() && DateTime.Now < dtEnd)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        [Fact]
        public void CustomScanListTakesFoldersAndFilesAndStartsTheScanner()
        {
            string sFolder = Directory.CreateDirectory(Path.Combine(m_Dir, "scanme")).FullName;
            string sFile = Path.Combine(m_Dir, "one.txt");
            File.WriteAllText(sFile, "text");
            OnScreen(s =>
            {
                s.cTabCustomScan_Click();
                Click(Field<RadioButton>("rbAddCustomDrive"));
                CheckedListBox clbDrives = Field<CheckedListBox>("clbDrives");
                clbDrives.Items.Clear();

                Answer(PickFolder(sFolder));
                Click(Field<Control>("btnAddCustomDrive"));
                // A file comes in by dropping it on the list.
                MulticastDelegate oDrop = (MulticastDelegate)typeof(ElevatedDragDropManager).GetField("ElevatedDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ElevatedDragDropManager.Instance);
                oDrop.DynamicInvoke(ElevatedDragDropManager.Instance, new ElevatedDragDropArgs { HWnd = clbDrives.Handle, Files = new List<string> { sFile } });
                Assert.Equal(new[] { sFolder.ToLower(), sFile.ToLower() }, clbDrives.Items.Cast<string>());

                // Remove takes the checked entries: the folder.
                clbDrives.SetItemChecked(1, false);
                Click(Field<Control>("btnDelCustomDrive"));
                clbDrives.SetItemChecked(0, true);
                Click(Field<Control>("btnSaveScanSettings"));
                cGlobal.oScanSettings.GetCustomScanSettings();
                Assert.Equal(cEnums.eScanType.CustomScan, cGlobal.CustomScanSettings.ScanType);
                Assert.Equal(new[] { new KeyValuePair<string, int>(sFile.ToLower(), 1) }, cGlobal.CustomScanSettings.CustomScanItems);

                Click(Field<Control>("ee1L9A3wLq"));
                Assert.True(m_Main.oScannerUI.UseCustomScanSettings);
                Assert.True(m_Main.oScannerUI.Visible);
                Wait(() => !((System.ComponentModel.BackgroundWorker)typeof(frmMain).GetField("bgWorker7", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_Main)).IsBusy);
            });
        }
    }
}
