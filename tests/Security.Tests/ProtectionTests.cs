using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ASP;
using ASP.Nags;
using ASP.UserControls;
using Microsoft.Win32;
using ScanEngine;
using ScanEngine.Core;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// The protection screens as frmMain holds them: the hosts-file and start-page shields of
    /// ucShields with their notification, the protection page's links and web protection. frmMain
    /// is made as Program.Main makes it, on the tests' UI thread; user.db lives in a temp app-data folder.
    /// The licence stand-in never registers, so GetShieldSettings reads both shields as off: the
    /// tests set them on as a registration does (frmRegisterNag) and start them as frmMain's
    /// UpdateBecky does after it.
    /// </summary>
    [Collection("AppData")]
    public class ProtectionTests : IDisposable
    {
        private const string IE_MAIN = @"Software\Microsoft\Internet Explorer\Main";
        private readonly string m_Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "sec-prot-" + Guid.NewGuid().ToString("N"))).FullName;
        private readonly string m_OldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly string m_Hosts = Path.Combine(Path.GetPathRoot(Path.GetTempPath()), "drivers", "etc", "hosts");
        private readonly string m_OldHosts;
        private readonly object m_OldStartPage;

        public ProtectionTests()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(m_Hosts));
            m_OldHosts = File.Exists(m_Hosts) ? File.ReadAllText(m_Hosts) : null;
            using (RegistryKey oKey = Registry.CurrentUser.CreateSubKey(IE_MAIN))
                m_OldStartPage = oKey.GetValue(ucShields.IEHOME_VALUETOWATCH);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", m_Dir);
            cGlobal.oScanSettings = null;
        }

        public void Dispose()
        {
            if (m_OldHosts != null)
                File.WriteAllText(m_Hosts, m_OldHosts);
            using (RegistryKey oKey = Registry.CurrentUser.CreateSubKey(IE_MAIN))
            {
                if (m_OldStartPage != null)
                    oKey.SetValue(ucShields.IEHOME_VALUETOWATCH, m_OldStartPage);
                else
                    oKey.DeleteValue(ucShields.IEHOME_VALUETOWATCH, false);
            }
            cGlobal.oScanSettings = null;
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", m_OldConfig);
        }

        [Fact]
        public void ShieldState_IsSavedInUserDb_ButReadAsOffWhileUnregistered()
        {
            OnMainForm(oMain =>
            {
                Assert.True(cGlobal.oScanSettings.SetShieldSettings(cEnums.eShieldType.IEHomePageMonitor, true));
                // The licence check stays in force: the saved state is read as off.
                Assert.False(cGlobal.oScanSettings.IEHomeScanEnabled);
            });
            string sDb = Path.Combine(m_Dir, cGlobal.GetCompanyName(), cGlobal.DATABASE_DIR_APP_NAME, "user.db");
            using (SQLiteConnection oConn = new SQLiteConnection("Data Source=" + sDb))
            using (SQLiteCommand oCmd = new SQLiteCommand("SELECT ShieldState FROM ShieldList WHERE ShieldName = " + (int)cEnums.eShieldType.IEHomePageMonitor, oConn))
            {
                oConn.Open();
                Assert.True(Convert.ToBoolean(oCmd.ExecuteScalar()));
            }
        }

        private static Control Front(frmMain oMain)
        {
            return oMain.Controls.Cast<Control>().First(c => c is UserControl);
        }

        private static void SetStartPage(string sUrl)
        {
            using (RegistryKey oKey = Registry.CurrentUser.CreateSubKey(IE_MAIN))
                oKey.SetValue(ucShields.IEHOME_VALUETOWATCH, sUrl);
        }

        private static string GetStartPage()
        {
            using (RegistryKey oKey = Registry.CurrentUser.OpenSubKey(IE_MAIN))
                return Convert.ToString(oKey.GetValue(ucShields.IEHOME_VALUETOWATCH));
        }

        /// <summary>Makes frmMain as Program.Main does and runs the body on the tests' UI thread.</summary>
        private static void OnMainForm(Action<frmMain> oBody)
        {
            UiThread.Run(() =>
            {
                frmMain oMain = null;
                try
                {
                    cGlobal.LHFq60wRAj = new List<string>();
                    oMain = Program.MainForm = UiThread.NewMainForm();
                    // The test host's folder is not the program's: the strings are loaded from the
                    // INI folder the build copies beside the tests.
                    cGlobal.lRCDic1 = new Dictionary<string, string>();
                    string sIni = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "INI", cGlobal.oScanSettings.CurrentLangSettings.LanguageName);
                    new cResourceManager(new cLanguageSettings("English", sIni, "EN - English", "English", "", 12, cEnums.LanguageIdentifier.ASO_LANG_ENGLISH, null, "UK", cEnums.LanguageIdentifierMain.ASO_LANG_ENGLISH)).LoadStringsFromIni();
                    oBody(oMain);
                }
                finally
                {
                    if (oMain != null)
                    {
                        oMain.oShieldsUI.StopFileMon();
                        oMain.oShieldsUI.StopRegistryMonitor(true);
                        oMain.Dispose();
                    }
                }
            });
        }

        private static void Pump(int nMilliseconds)
        {
            DateTime dtEnd = DateTime.Now.AddMilliseconds(nMilliseconds);
            while (DateTime.Now < dtEnd)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        private static frmShieldNotify WaitForNotify()
        {
            DateTime dtEnd = DateTime.Now.AddSeconds(15);
            while (DateTime.Now < dtEnd)
            {
                Application.DoEvents();
                frmShieldNotify oForm = Application.OpenForms.OfType<frmShieldNotify>().FirstOrDefault(f => !f.IsDisposed);
                if (oForm != null)
                    return oForm;
                Thread.Sleep(20);
            }
            throw new TimeoutException("no frmShieldNotify");
        }

        /// <summary>The notification stays hidden (AnimateWindow stand-in), so its button's handlers are raised.</summary>
        private static void Click(Control oButton)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(oButton, new object[] { EventArgs.Empty });
            Application.DoEvents();
        }

        /// <summary>Answers Yes to the next message box.</summary>
        private static void AnswerYes()
        {
            System.Windows.Forms.Timer oTimer = new System.Windows.Forms.Timer { Interval = 200 };
            oTimer.Tick += (s, e) =>
            {
                Form oBox = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name.Contains("MessageBox"));
                if (oBox != null)
                {
                    oTimer.Stop();
                    oBox.DialogResult = DialogResult.Yes;
                }
            };
            oTimer.Start();
        }

        private static T Field<T>(object oTarget, string sName)
        {
            return (T)oTarget.GetType().GetField(sName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(oTarget);
        }

        private static void Invoke(object oTarget, string sMethod, params object[] aArgs)
        {
            oTarget.GetType().GetMethod(sMethod, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(oTarget, aArgs);
        }
    }
}
