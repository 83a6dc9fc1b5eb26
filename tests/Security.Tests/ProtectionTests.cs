/*
 * Tests the shields, protection and web protection screens inside frmMain, with all settings kept
 * under a throwaway folder. The constructor points XDG_CONFIG_HOME and XDG_DATA_HOME at m_Dir and
 * clears cGlobal.oScanSettings, so the settings and user.db the screens use live there; Dispose
 * undoes each step, drops pooled SQLite connections and then deletes the folder. Tests go through
 * OnMainForm, whose timer records every modal form in m_Nags and closes it, so they count dialogs
 * in m_Nags and ask Front which screen the window shows. The "AppData" collection keeps these
 * tests from running at the same time as others in it.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ASP;
using ASP.Nags;
using ASP.UserControls;
using Microsoft.Win32;
using ScanEngine;
using ScanEngine.Core;
using Xunit;
using static Security.Tests.UiThread;

namespace Security.Tests
{
    /// <summary>
    /// The protection screens as frmMain holds them, on the tests' UI thread; user.db lives in a temp
    /// app-data folder. The licence stand-in never registers: every shield switch and shield link
    /// ends at the licence check with the shield trial page (closed as the page's close does).
    /// </summary>
    [Collection("AppData")]
    public class ProtectionTests : IDisposable
    {
        private const string CHROME_KEY = @"Software\Google\Chrome";
        /// <summary>
        /// Made at construction, so each test has its own empty folder for the XDG variables to
        /// point at.
        /// </summary>
        private readonly string m_Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "sec-prot-" + Guid.NewGuid().ToString("N"))).FullName;
        private readonly string m_OldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly string m_OldData = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        /// <summary>
        /// Every modal form the OnMainForm timer has seen, in the order it appeared; the timer also
        /// uses it to handle each form only once.
        /// </summary>
        private readonly List<Form> m_Nags = new List<Form>();
        // The machine key the web protection test makes (with its parent when that is new too).
        private readonly string m_NewKey = Registry.LocalMachine.OpenSubKey(@"Software\Google") == null ? @"Software\Google" : CHROME_KEY;

        public ProtectionTests()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", m_Dir);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", m_Dir);
            // Cleared so a settings object made under an earlier test's folders does not carry
            // over.
            cGlobal.oScanSettings = null;
        }

        public void Dispose()
        {
            // false keeps this from throwing when the test made no key; m_NewKey also removes the
            // parent key when this run created it.
            Registry.LocalMachine.DeleteSubKeyTree(m_NewKey, false);
            cGlobal.oScanSettings = null;
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", m_OldConfig);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", m_OldData);
            // Pooled connections are dropped so none still holds user.db when its folder is
            // deleted.
            SQLiteConnection.ClearAllPools();
            Directory.Delete(m_Dir, true);
        }

        [Fact]
        public void ShieldSwitches_ShowTrialPage_ShieldsStayOff_SavedStateReadAsOff()
        {
            OnMainForm(oMain =>
            {
                oMain.ShowScreen(4, 4, true);
                Assert.Same(oMain.oShieldsUI, Front(oMain));
                // Handlers are called through reflection with a null sender; each ends at the
                // licence check and opens the trial page, which the timer closes.
                Call(oMain.oShieldsUI, "pnlbtnHostShield_Click", null, EventArgs.Empty);
                Call(oMain.oShieldsUI, "pnlbtnIEHomepageShield_Click", null, EventArgs.Empty);
                Assert.Equal(2, m_Nags.OfType<frmShieldTrial>().Count());
                Assert.False(cGlobal.oScanSettings.HostShieldEnabled || cGlobal.oScanSettings.IEHomeScanEnabled);
                // Neither monitor was started: the watcher has no folder, the registry monitor is not made.
                Assert.Equal("", Field<FileSystemWatcher>(oMain.oShieldsUI, "hostsFileWatcher").Path);
                Assert.Null(Field<object>(oMain.oShieldsUI, "oregMon"));
                // A state saved in user.db is still read as off.
                Assert.True(cGlobal.oScanSettings.SetShieldSettings(cEnums.eShieldType.IEHomePageMonitor, true));
                Assert.False(cGlobal.oScanSettings.IEHomeScanEnabled);
            });
            string sDb = Path.Combine(m_Dir, cGlobal.GetCompanyName(), cGlobal.DATABASE_DIR_APP_NAME, "user.db");
            using (SQLiteConnection oConn = new SQLiteConnection("Data Source=" + sDb))
            using (SQLiteCommand oCmd = new SQLiteCommand("SELECT ShieldState FROM ShieldList WHERE ShieldName = @n", oConn))
            {
                oCmd.Parameters.AddWithValue("@n", (int)cEnums.eShieldType.IEHomePageMonitor);
                oConn.Open();
                Assert.True(Convert.ToBoolean(oCmd.ExecuteScalar()));
            }
        }

        [Fact]
        public void ProtectionLinks_ShieldLinksShowTrialPageAndReturn_WebProtectionOpens()
        {
            OnMainForm(oMain =>
            {
                // InitControl is called directly because the window is never shown, so the
                // screen's load does not run on its own.
                oMain.oProtectionUI.InitControl();
                Call(oMain.oProtectionUI, "label5_Click", null, EventArgs.Empty);
                Assert.IsType<frmShieldTrial>(Assert.Single(m_Nags));
                Assert.Same(oMain.oProtectionUI, Front(oMain));
                Call(oMain.oProtectionUI, "label6_Click", null, EventArgs.Empty);
                Assert.Equal(2, m_Nags.OfType<frmShieldTrial>().Count());
                Assert.Same(oMain.oProtectionUI, Front(oMain));
                Call(oMain.oProtectionUI, "pictureBox1_Click", null, EventArgs.Empty);
                Assert.Same(oMain.oWebProtection, Front(oMain));
            });
        }

        [Fact]
        public void WebProtection_ListsAddOnStateFromProfile_RefreshReadsItAgain()
        {
            // An empty launcher file in the folder named by InstallLocation under CHROME_KEY is
            // enough for the screen to count that browser as installed.
            string sChrome = Directory.CreateDirectory(Path.Combine(m_Dir, "chrome")).FullName;
            File.WriteAllText(Path.Combine(sChrome, "chrome.exe"), "");
            using (RegistryKey oKey = Registry.LocalMachine.CreateSubKey(CHROME_KEY))
                oKey.SetValue("InstallLocation", sChrome);
            // Under Mono the local application data folder follows XDG_DATA_HOME, here m_Dir, so
            // the screen finds this profile's Preferences in that tree.
            string sPrefs = Path.Combine(Directory.CreateDirectory(Path.Combine(m_Dir, "Google", "Chrome", "User Data", "Default", "Extensions", "ext")).FullName, "Preferences");
            // STATE is replaced with 1 or 0 below; the screen lists 1 as "Enable" and 0 as
            // "Disable".
            const string PREFS = "{\"extensions\":{\"proxy\":{\"hosts\":[\"<all_urls>\"]},\"manifest_version\":{\"version\":{\"state\":STATE}}}}";
            File.WriteAllText(sPrefs, PREFS.Replace("STATE", "1"));
            // Opera installed for the user (its launcher under the local application data), its add-on on.
            const string OPERA_ADDON = "cjpalhdlnbpafiamejdnhcphjbkeiagm";
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(m_Dir, "Programs", "Opera")).FullName, "launcher.exe"), "");
            // Parent twice climbs from the add-on folder to the profile folder that holds the
            // second browser's Preferences.
            string sOpera = Directory.CreateDirectory(Path.Combine(m_Dir, "Opera Software", "Opera Stable", "Extensions", OPERA_ADDON)).Parent.Parent.FullName;
            File.WriteAllText(Path.Combine(sOpera, "Preferences"), "{\"extensions\":{\"settings\":{\"" + OPERA_ADDON + "\":{\"state\":1}}}}");
            OnMainForm(oMain =>
            {
                ucWebProtection oWeb = oMain.oWebProtection;
                // The screen lists the add-ons as it loads (its Load handler; the window is not shown here).
                oWeb.InitControl();
                Assert.Equal(new[] { "Enable", "Enable" }, States(oWeb));
                File.WriteAllText(sPrefs, PREFS.Replace("STATE", "0"));
                Click(Field<Control>(oWeb, "btnRefresh"));
                Assert.Equal(new[] { "Disable", "Enable" }, States(oWeb));
                Assert.Equal(1, cGlobal.nExtensionsNeeded);
                // The permission link shows the steps that turn the add-on on.
                DataGridView oGrid = Field<DataGridView>(oWeb, "DGVextensionList");
                // OnCellContentClick is protected, so reflection calls it with the first row's
                // wpPermission cell, raising the same event a click on the link would.
                oGrid.GetType().GetMethod("OnCellContentClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(oGrid, new object[] { new DataGridViewCellEventArgs(oGrid.Rows[0].Cells["wpPermission"].ColumnIndex, 0) });
                // The steps come up as a cMessageBox, the only modal form the timer met in this
                // test.
                Assert.IsType<cMessageBox>(Assert.Single(m_Nags));
            });
        }

        [Fact]
        public void WindowShield_SavedDenyOfAHomePageRevertsTheStartPage()
        {
            const string MAIN = @"Software\Microsoft\Internet Explorer\Main";
            object oOld;
            using (RegistryKey oKey = Registry.CurrentUser.CreateSubKey(MAIN))
            {
                // The current value is kept so finally can restore it, or remove it if there was
                // none.
                oOld = oKey.GetValue(ucWindowShield.IEHOME_VALUETOWATCH);
                oKey.SetValue(ucWindowShield.IEHOME_VALUETOWATCH, "http://start.example/");
            }
            try
            {
                OnMainForm(oMain =>
                {
                    // A saved Deny for this very URL is what ShowNag acts on; the check after the
                    // window closes expects the watched value replaced by IEHOME_REVERT_VALUE.
                    cGlobal.oScanSettings.AddShieldEvent(cEnums.eShieldType.IEHomePageMonitor, (int)cEnums.AllowOrDenyOption.AllowOption.Deny, "http://start.example/");
                    oMain.oWindowShieldUI.ShowNag(new KeyValuePair<string, string>("main", "http://start.example/"), cEnums.eShieldType.IEHomePageMonitor);
                });
                using (RegistryKey oKey = Registry.CurrentUser.OpenSubKey(MAIN))
                    Assert.Equal(ucWindowShield.IEHOME_REVERT_VALUE, oKey.GetValue(ucWindowShield.IEHOME_VALUETOWATCH));
            }
            finally
            {
                using (RegistryKey oKey = Registry.CurrentUser.CreateSubKey(MAIN))
                {
                    if (oOld == null)
                        oKey.DeleteValue(ucWindowShield.IEHOME_VALUETOWATCH, false);
                    else
                        oKey.SetValue(ucWindowShield.IEHOME_VALUETOWATCH, oOld);
                }
            }
        }

        private static string[] States(ucWebProtection oWeb)
        {
            return Field<DataGridView>(oWeb, "DGVextensionList").Rows.Cast<DataGridViewRow>().Select(r => ((ucWebProtection.cWPItem)r.DataBoundItem).wpstatusEng).ToArray();
        }

        private static Control Front(frmMain oMain)
        {
            // WinForms moves a control brought to the front to the start of Controls, so the first
            // UserControl is the screen on show.
            return oMain.Controls.Cast<Control>().First(c => c is UserControl);
        }

        /// <summary>Makes frmMain as Program.Main does and runs the body on the tests' UI thread.</summary>
        private void OnMainForm(Action<frmMain> oBody)
        {
            UiThread.Run(() =>
            {
                frmMain oMain = UiThread.NewMainForm();
                // The test host's folder is not the program's: the strings are loaded from the
                // INI folder the build copies beside the tests.
                cGlobal.lRCDic1 = new Dictionary<string, string>();
                SettingsTests.LoadEnglishStrings(cGlobal.oScanSettings.CurrentLangSettings.LanguageName);
                // The shield trial page is closed as its close link does, a message box with its button.
                Timer oTimer = new Timer { Interval = 100 };
                // A WinForms timer is used because ShowDialog runs a nested message loop on this
                // thread, so ticks keep coming while a dialog is open.
                oTimer.Tick += (s, e) =>
                {
                    // Modal and Visible pick the dialog on show; skipping forms already in m_Nags
                    // handles each one once even if it is still open at the next tick.
                    Form oNag = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible && !m_Nags.Contains(f));
                    if (oNag != null)
                    {
                        m_Nags.Add(oNag);
                        if (oNag is frmShieldTrial oTrial)
                            oTrial.frmClose();
                        else
                            oNag.DialogResult = DialogResult.OK;
                    }
                };
                oTimer.Start();
                // The timer is disposed in finally so it stops answering dialogs once the body
                // ends, even when an assertion throws.
                try { oBody(oMain); }
                finally { oTimer.Dispose(); }
            });
        }
    }
}
