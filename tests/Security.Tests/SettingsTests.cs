/*
 * Exercises the program's settings layer against real storage: a per-test temp folder set as
 * XDG_CONFIG_HOME that holds user.db, the current-user and machine registry keys under
 * cGlobal.RegistryPath, INI string files and the task scheduler. The constructor snapshots the
 * registry values and the globals cGlobal.oScanOptions and lRCDic1, then installs fresh ones and a
 * cScanSettings with English language settings as cGlobal.oScanSettings. Dispose puts them back
 * and deletes the folder. Most tests write through one object and read back through a new one, as
 * the program does on its next start. LoadEnglishStrings is static and internal, so it can fill
 * the string table without an instance of this class.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using ASP.Trial_Protection;
using Microsoft.Win32;
using Microsoft.Win32.TaskScheduler;
using ScanEngine;
using ScanEngine.Core;
using ScanEngine.Data;
using ScanEngine.Utils;
using Xunit;

namespace Security.Tests
{
    /// <summary>Changes the process-wide app-data folder: runs alone.</summary>
    [CollectionDefinition("AppData", DisableParallelization = true)]
    public class AppDataCollection
    {
    }

    /// <summary>
    /// The user settings (user.db), the registration values in the registry, the localised strings,
    /// the scan schedule and the licence, as the program drives them. The app-data folder (Mono's
    /// ApplicationData: XDG_CONFIG_HOME) points at a temp folder; the registry values are restored.
    /// </summary>
    [Collection("AppData")]
    public class SettingsTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own empty folder; the
        /// GUID keeps parallel runs of other classes from sharing it.
        /// </summary>
        private readonly string m_Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "sec-set-" + Guid.NewGuid().ToString("N"))).FullName;
        /// <summary>
        /// Null when the variable was unset; setting null again in Dispose removes the variable.
        /// </summary>
        private readonly string m_OldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        /// <summary>
        /// The previous globals are kept here because the constructor replaces them and Dispose
        /// must restore them for later tests.
        /// </summary>
        private readonly cScanParams m_OldScanOptions = cGlobal.oScanOptions;
        private readonly Dictionary<string, string> m_OldStrings = cGlobal.lRCDic1;
        /// <summary>
        /// One entry per hive: the hive root paired with every value name under
        /// cGlobal.RegistryPath, mapped to its data and kind so Dispose can rewrite each value
        /// exactly.
        /// </summary>
        private readonly List<KeyValuePair<RegistryKey, Dictionary<string, Tuple<object, RegistryValueKind>>>> m_Registry;
        private readonly cScanSettings m_Settings;

        public SettingsTests()
        {
            // Taken before anything below runs, because the settings code writes language and
            // registration values into both hives.
            m_Registry = new[] { Registry.CurrentUser, Registry.LocalMachine }.Select(r => new KeyValuePair<RegistryKey, Dictionary<string, Tuple<object, RegistryValueKind>>>(r, ReadValues(r))).ToList();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", m_Dir);
            cGlobal.oScanOptions = new cScanParams();
            cGlobal.lRCDic1 = new Dictionary<string, string>();
            // The same instance goes into the global and the field, so code that reaches
            // cGlobal.oScanSettings sees the settings this test changes.
            cGlobal.oScanSettings = m_Settings = new cScanSettings();
            // Gives later string loads and any language-dependent code a current language before
            // the test body runs.
            m_Settings.CurrentLangSettings = new cLanguageSettings("English", "ENGLISH", "EN - English (United States)", "English (United States)", "", 12, cEnums.LanguageIdentifier.ASO_LANG_ENGLISH, null, "UK", cEnums.LanguageIdentifierMain.ASO_LANG_ENGLISH);
        }

        public void Dispose()
        {
            // Cleared rather than restored, since the constructor did not save the previous value.
            cGlobal.oScanSettings = null;
            cGlobal.oScanOptions = m_OldScanOptions;
            cGlobal.lRCDic1 = m_OldStrings;
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", m_OldConfig);
            // Restores both hives: values created during the test are deleted first, then every
            // saved value is written back with its original kind.
            foreach (var oSaved in m_Registry)
            {
                // CreateSubKey opens the key for writing, and creates it when a test deleted it or
                // it never existed.
                using (RegistryKey oKey = oSaved.Key.CreateSubKey(cGlobal.RegistryPath))
                {
                    // A value missing from the snapshot was added by the test; with an empty
                    // snapshot every value in the key is removed.
                    foreach (string sName in oKey.GetValueNames().Where(n => !oSaved.Value.ContainsKey(n)))
                        oKey.DeleteValue(sName);
                    foreach (var oValue in oSaved.Value)
                        oKey.SetValue(oValue.Key, oValue.Value.Item1, oValue.Value.Item2);
                }
            }
            // Recursive delete removes user.db and any log folders the tests made inside.
            Directory.Delete(m_Dir, true);
        }

        /// <summary>
        /// Returns an empty dictionary when the key is absent, so Dispose then removes everything
        /// the test wrote there.
        /// </summary>
        private static Dictionary<string, Tuple<object, RegistryValueKind>> ReadValues(RegistryKey oRoot)
        {
            using (RegistryKey oKey = oRoot.OpenSubKey(cGlobal.RegistryPath))
            {
                // GetValueKind is kept with each value so a DWord stays a DWord when written back
                // instead of being inferred from the object.
                return oKey == null ? new Dictionary<string, Tuple<object, RegistryValueKind>>() : oKey.GetValueNames().ToDictionary(n => n, n => Tuple.Create(oKey.GetValue(n), oKey.GetValueKind(n)));
            }
        }

        /// <summary>
        /// The strings as frmMain loads them. The test host's folder is not the program's, so the
        /// language's INI name is given rooted at the test's output, where the build copies INI/.
        /// </summary>
        internal static void LoadEnglishStrings(string sLanguageName)
        {
            // The loader adds ".INI" to this path, as the hand-written "two.INI" below shows when
            // given only "two".
            string sIni = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "INI", sLanguageName);
            // LoadStringsFromIni fills cGlobal.lRCDic1, the table the constructor has already
            // replaced for this test.
            new cResourceManager(new cLanguageSettings("English", sIni, "EN - English", "English", "", 12, cEnums.LanguageIdentifier.ASO_LANG_ENGLISH, null, "UK", cEnums.LanguageIdentifierMain.ASO_LANG_ENGLISH)).LoadStringsFromIni();
        }

        [Fact]
        public void SettingsAreSavedInUserDbAndReadBack()
        {
            // Checks that the program's app-data path follows XDG_CONFIG_HOME, so every save below
            // lands in this test's folder and not in the user's.
            Assert.Equal(Path.Combine(m_Dir, cGlobal.GetCompanyName(), cGlobal.DATABASE_DIR_APP_NAME, "user.db"), Path.Combine(new CUtils().getAppDataApplicationPath(), "user.db"));
            m_Settings.AutoScan = true;
            m_Settings.ScanCompressedFile = true;
            m_Settings.LanguagePref = 3;
            m_Settings.LanguageCode = "fr";
            m_Settings.LanguageID = (int)cEnums.LanguageIdentifier.ASO_LANG_FRENCH;
            // The parameterless save writes the property values set above; the second save then
            // overrides the flags and replaces LanguagePref 3 with 5, which is the value read
            // back.
            Assert.True(m_Settings.SaveGeneralSettings());
            Assert.True(m_Settings.SaveGeneralSettings(true, false, true, true, false, 5));
            // The update and start-up options saved on their own.
            Assert.True(m_Settings.SaveUpdateSettings(1));
            Assert.True(m_Settings.SaveAutoLaunchSettings(0));
            // The apostrophe in the user name has to survive the save and the read unchanged.
            Assert.True(m_Settings.SetInternetSettings(true, false, "10.0.0.1", 8080, true, "o'neil", "secret"));
            cGlobal.oAssetManager.ScanType = cEnums.eScanType.CustomScan;
            cGlobal.oAssetManager.ScanRegistry = true;
            // The second item carries 0 and the first 1; the read below must return both pairs in
            // this order.
            cGlobal.oAssetManager.CustomScanItems = new List<KeyValuePair<string, int>> { new KeyValuePair<string, int>("/tmp/a.exe", 1), new KeyValuePair<string, int>("/tmp/dir", 0) };
            Assert.True(m_Settings.SaveCustomScanSettings());
            cGlobal.oAssetManager.ScanType = cEnums.eScanType.DeepScan;
            cGlobal.oAssetManager.CustomScanItems = new List<KeyValuePair<string, int>> { new KeyValuePair<string, int>("/home", 0) };
            // The later DeepScan save must not overwrite the CustomScan list: GetScanPathList
            // still returns the two custom items after it.
            Assert.True(m_Settings.SaveCustomScanSettings());
            Assert.True(m_Settings.SetShieldSettings(cEnums.eShieldType.HostFileMonitor, true));
            // Stored lower-cased: the read below expects the mixed-case path in all lower case.
            m_Settings.AddShieldEvent(cEnums.eShieldType.IEHomePageMonitor, 1, "C:\\Sites\\Home.HTM");

            // The program on its next start.
            cScanSettings oRead = new cScanSettings();
            // A new cScanSettings with nothing set, so every value asserted below comes from
            // user.db or the registry.
            oRead.ShowGeneralSettings();
            Assert.True(oRead.AutoScan && oRead.AutoUpdate && !oRead.AutoLaunch && oRead.ScanCompressedFile && !oRead.ExitOnClose);
            Assert.Equal(5, oRead.LanguagePref);
            Assert.True(oRead.UseProxy && !oRead.AutoDetectIESettings && oRead.UseAuthenication);
            Assert.Equal(new object[] { "10.0.0.1", 8080, "o'neil", "secret" }, new object[] { oRead.IPAddress, oRead.Port, oRead.UserName, oRead.Passoword });
            // LoadProxySettings builds the proxy address from the stored host and port, giving an
            // http URI with port 8080.
            Assert.Equal(new Uri("http://10.0.0.1:8080/"), oRead.LoadProxySettings().Address);
            // Shields stay off while the program is unregistered, whatever is stored.
            Assert.False(oRead.HostShieldEnabled);
            cShieldEventItem oEvent = Assert.Single(oRead.ShieldEventList);
            Assert.Equal("c:\\sites\\home.htm", oEvent.Path);
            Assert.Equal(cEnums.eShieldType.IEHomePageMonitor, oEvent.ShieldType);
            // The language code and ID were written to the registry by the general-settings save,
            // so they come back from there and not from user.db.
            oRead.GetLanguageFromRegistry();
            Assert.Equal("fr", oRead.LanguageCode);
            Assert.Equal((int)cEnums.LanguageIdentifier.ASO_LANG_FRENCH, oRead.LanguageID);

            cGlobal.oScanOptions = new cScanParams();
            // Reads the last saved scan type and its items into cGlobal.oAssetManager, which here
            // is DeepScan with only /home.
            oRead.GetCustomScanSettings();
            Assert.Equal(cEnums.eScanType.DeepScan, cGlobal.oAssetManager.ScanType);
            Assert.Equal(new[] { "/home" }, cGlobal.oAssetManager.CustomScanItems.Select(x => x.Key));
            // Asking by type returns the list saved for CustomScan, the registry-scan flag
            // included.
            oRead.GetScanPathList(cEnums.eScanType.CustomScan);
            Assert.Equal(new[] { new KeyValuePair<string, int>("/tmp/a.exe", 1), new KeyValuePair<string, int>("/tmp/dir", 0) }, cGlobal.oAssetManager.CustomScanItems);
            Assert.True(cGlobal.oAssetManager.ScanRegistry);
        }

        [Fact]
        public void LanguageIdOfTheMachineKeyIsReadWhenNoLanguageCodeIsStored()
        {
            // The user key is there, but neither key holds a language code.
            foreach (RegistryKey oRoot in new[] { Registry.CurrentUser, Registry.LocalMachine })
                using (RegistryKey oKey = oRoot.CreateSubKey(cGlobal.RegistryPath))
                    oKey.DeleteValue("LanguageCode", false);
            // Written as a DWord, since that is the kind the reader receives when it falls back to
            // the machine key's ID.
            using (RegistryKey oKey = Registry.LocalMachine.CreateSubKey(cGlobal.RegistryPath))
                oKey.SetValue("LanguageId", (int)cEnums.LanguageIdentifier.ASO_LANG_FRENCH, RegistryValueKind.DWord);
            m_Settings.GetLanguageFromRegistry();
            Assert.Equal((int)cEnums.LanguageIdentifier.ASO_LANG_FRENCH, m_Settings.LanguageID);
        }

        [Fact]
        public void ShieldEventsAreListedByTheColumnsTheStringsNameAndDeletedById()
        {
            // GetShieldEvents names its columns from the loaded strings, so these must be in the
            // table first.
            LoadEnglishStrings(m_Settings.CurrentLangSettings.LanguageName);
            m_Settings.AddShieldEvent(cEnums.eShieldType.HostFileMonitor, 0, "/etc/hosts");
            m_Settings.AddShieldEvent(cEnums.eShieldType.IEHomePageMonitor, 1, "http://a.test/");
            // Only the HostFileMonitor event is returned; its row holds the number passed to
            // AddShieldEvent as a long, then the path.
            DataTable oEvents = m_Settings.GetShieldEvents(cEnums.eShieldType.HostFileMonitor).Tables[0];
            Assert.Equal(new object[] { 0L, "/etc/hosts" }, oEvents.Rows.Cast<DataRow>().Single().ItemArray);

            cScanSettings oRead = new cScanSettings();
            // The ID is taken from a fresh read of user.db, because AddShieldEvent does not return
            // it.
            int nId = oRead.ShieldEventList.Single(x => x.ShieldType == cEnums.eShieldType.HostFileMonitor).EventID;
            oRead.DeleteShieldEvent_By_ID(cEnums.eShieldType.HostFileMonitor, nId);
            // A third instance reads the table again, proving the delete reached user.db and left
            // the other event.
            Assert.Equal(new[] { "http://a.test/" }, new cScanSettings().ShieldEventList.Select(x => x.Path));
        }

        [Fact]
        public void ScanLogHistoryKeepsTheLast20AndDeletesOlderLogFiles()
        {
            LoadEnglishStrings(m_Settings.CurrentLangSettings.LanguageName);
            // Restored in finally, because the thread's culture would otherwise leak into other
            // tests running on this thread.
            CultureInfo oCulture = Thread.CurrentThread.CurrentCulture;
            // Scan dates are saved as text in the current culture, so the invariant culture fixes
            // that text for this test.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                // Paths are stored lower-cased: on this file system the log folder must be lower case.
                string sLogDir = Directory.CreateDirectory(Path.Combine(m_Dir, "history")).FullName;
                for (int i = 1; i <= 22; i++)
                {
                    // The log file is scanN.log while the saved path has no extension; the save
                    // adds ".log", which is the file the pruning later deletes.
                    File.WriteAllText(Path.Combine(sLogDir, "scan" + i + ".log"), "log");
                    m_Settings.SaveLastScanLogDetails(Path.Combine(sLogDir, "scan" + i), i, 0, false, 2, 100, "00:01", "1.0", cEnums.eScanType.QuickScan);
                    // The pause of more than a second gives scans 1 and 2 an earlier save time
                    // than scans 3 to 22, so those two are the oldest when the list passes 20.
                    if (i == 2)
                        Thread.Sleep(1100);
                }
                // A second save of the same log updates its row.
                m_Settings.SaveLastScanLogDetails(Path.Combine(sLogDir, "scan22"), 9, 4, true, 2, 100, "00:02", "1.0", cEnums.eScanType.DeepScan);

                // 22 logs saved, the two oldest rows dropped: 20 remain, and the repeated save of
                // scan22 added no row.
                Assert.Equal(20, m_Settings.ShowAllLogDetails().Tables[0].Rows.Count);
                Assert.False(File.Exists(Path.Combine(sLogDir, "scan1.log")));
                Assert.False(File.Exists(Path.Combine(sLogDir, "scan2.log")));
                Assert.True(File.Exists(Path.Combine(sLogDir, "scan3.log")));
                // Looked up with the ".log" path, the form the save stores.
                cLastScanLogDetails oLast = m_Settings.ShowScanLogDetails(Path.Combine(sLogDir, "scan22.log"));
                Assert.Equal(new[] { 9, 4 }, new[] { oLast.FoundItem, oLast.CurrentFixedCount });
                // The stored type is shown through the loaded strings, so DeepScan reads as "Deep
                // scan".
                Assert.Equal("Deep scan", oLast.ScanType);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = oCulture;
            }
        }

        [Fact]
        public void ScanLogHistoryDeletesTheOldestLogsWhateverTheirDatesText()
        {
            string sLogDir = Directory.CreateDirectory(Path.Combine(m_Dir, "months")).FullName;
            for (int i = 1; i <= 21; i++)
            {
                // No culture change here, so the saved date text follows the thread's current
                // culture.
                File.WriteAllText(Path.Combine(sLogDir, "scan" + i + ".log"), "log");
                m_Settings.SaveLastScanLogDetails(Path.Combine(sLogDir, "scan" + i), i, 0, false, 2, 100, "00:01", "1.0", cEnums.eScanType.QuickScan);
                // The first 20 scans were saved on 30 September and 1 October, in the culture's text.
                if (i == 20)
                {
                    // Opens user.db directly to rewrite the dates the program saved.
                    cSQliteFunction oSQL = new cSQliteFunction();
                    oSQL.CreateConnection(Path.Combine(new CUtils().getAppDataApplicationPath(), "user.db"));
                    // '%scan1.log' matches scan1.log alone: scan10 to scan19 end in a different
                    // nine characters. As text, the date starting with 10 sorts before the one
                    // starting with 9, so pruning by text order would delete the wrong log.
                    oSQL.deleteData("update ScanLogDetails set ScanDate = case when LogPath like '%scan1.log' then '9/30/2026 10:00:00 AM' else '10/1/2026 10:00:00 AM' end");
                }
            }

            // The 21st save pushes the list past 20, and the only log removed must be scan1, the
            // oldest by date.
            Assert.False(File.Exists(Path.Combine(sLogDir, "scan1.log")));
            // Enumerable.Range(2, 20) checks scans 2 to 21, all of which must still have their
            // files.
            Assert.Equal(20, Enumerable.Range(2, 20).Count(i => File.Exists(Path.Combine(sLogDir, "scan" + i + ".log"))));
        }

        [Fact]
        public void RegistrationSettingsAreWrittenAndReadInTheRegistry()
        {
            // Writes go through the global instance and reads through a new one, so every value
            // must come back from the registry.
            cRegistrySettings oSettings = cGlobal.oRegistrySettings;
            // Some setters are static and some are instance members; both write into the same key.
            oSettings.Set_AppRegisterDate("01/02/2024");
            cRegistrySettings.Set_AppInstallDate("03/04/2024");
            oSettings.FirstInstallDate = "05/06/2024";
            oSettings.SetFreeEmailAddress("user@example.test");
            oSettings.SetFreeAppRegistered(1);
            oSettings.OneTimeCleanDateTime = "07/08/2024 10:11:12";
            cRegistrySettings.scanDate = "2024-07-08 10:00:00";

            // The constructor's registry snapshot makes Dispose restore or remove every value
            // written here.
            cRegistrySettings oRead = new cRegistrySettings();
            Assert.Equal(new[] { "01/02/2024", "03/04/2024", "05/06/2024", "user@example.test", "07/08/2024 10:11:12", "2024-07-08 10:00:00" },
                new[] { oRead.Get_AppRegisterDate(), oRead.Get_AppInstallDate(), oRead.Get_FirstAppInstallDate(), oRead.GetFreeEmailAddress(), oRead.OneTimeCleanDateTime, cRegistrySettings.scanDate });
            Assert.Equal(1, oRead.GetFreeAppRegistered());
        }

        [Fact]
        public void LoadStringReturnsTheIniTextOrErrorInRcp()
        {
            LoadEnglishStrings(m_Settings.CurrentLangSettings.LanguageName);
            // Keys match regardless of case: "lblQuick" and "LBLDEEP" both resolve.
            Assert.Equal("Quick scan", cResourceManager.LoadString("lblQuick"));
            Assert.Equal("Deep scan", cResourceManager.LoadString("LBLDEEP"));
            // A missing key returns this marker text and does not throw.
            Assert.Equal("Error_In_RCP", cResourceManager.LoadString("NoSuchKey"));
        }

        [Fact]
        public void QuickScanScheduleIsMadeReadChangedAndRemoved()
        {
            // ucSettings first asks for the "Schedule" service: there is none here, so the dialog
            // stops there; the schedule itself is made as it then does.
            Assert.False(new ScanEngine.Core.cTaskScheduler().IsSchedulerService());
            // The task name comes from the program, so the schedule made here is the one the
            // program would look up.
            string sName = cGlobal.GetScheduleName();
            DateTime dtWhen = new DateTime(2030, 1, 2, 3, 4, 0);
            // Daily and weekly triggers start at this static time; a once trigger starts at
            // OneTimeOnly.Date, one day later.
            ScanEngine.Core.cTaskScheduler.timePicker = dtWhen;
            // Each pass registers the task under the same name, replacing the previous definition,
            // so only one trigger is ever present.
            foreach (string sKind in new[] { "once", "daily", "weekly" })
            {
                // The week mask uses the library's day flags: 2 is Monday and 8 is Wednesday,
                // which is what the weekly trigger must carry.
                var oSettings = new ScanEngine.Core.cTaskScheduler.TriggerSettings { b_Once = sKind == "once", b_Daily = sKind == "daily", b_Weekly = sKind == "weekly", iWeekCount = 2 + 8 };
                oSettings.OneTimeOnly.Active = true;
                oSettings.OneTimeOnly.Date = dtWhen.AddDays(1);
                using (TaskService oService = new TaskService())
                {
                    TaskDefinition oDefinition = oService.NewTask();
                    // CreateSchedule adds the trigger to the definition passed by ref; the action
                    // and registration are then done as the dialog does them.
                    Assert.True(new ScanEngine.Core.cTaskScheduler().CreateSchedule(ref oSettings, ref oDefinition));
                    oDefinition.Actions.Add(new ExecAction(cGlobal.GetProductNameFromDesc(), "/quickscan", null));
                    oService.RootFolder.RegisterTaskDefinition(sName, oDefinition);
                }
                Trigger oTrigger = Assert.Single(new TaskService().RootFolder.Tasks[sName].Definition.Triggers);
                // A once trigger starts at OneTimeOnly.Date; daily and weekly triggers start at
                // timePicker.
                Assert.Equal(sKind == "once" ? dtWhen.AddDays(1) : dtWhen, oTrigger.StartBoundary);
                if (sKind == "weekly")
                    Assert.Equal(DaysOfTheWeek.Monday | DaysOfTheWeek.Wednesday, ((WeeklyTrigger)oTrigger).DaysOfWeek);
                else
                    Assert.IsType(sKind == "once" ? typeof(TimeTrigger) : typeof(DailyTrigger), oTrigger);
            }
            // Deleted through the program's own method and then checked against the scheduler's
            // list.
            Assert.True(new ScanEngine.Core.cTaskScheduler().DeleteSchedule(sName));
            Assert.DoesNotContain(new TaskService().RootFolder.Tasks, t => t.Name == sName);
        }

        [Fact]
        public void StringsOfEverySectionLoadAndARepeatedKeyKeepsItsFirstValue()
        {
            // STRX repeats strX in a later section, and strZ appears only in section B.
            File.WriteAllText(Path.Combine(m_Dir, "two.INI"), "[A]\r\nstrX=first\r\nstrY=y\r\n[B]\r\nSTRX=second\r\nstrZ=z\r\n");
            new cResourceManager(new cLanguageSettings("English", Path.Combine(m_Dir, "two"), "EN - English", "English", "", 12, cEnums.LanguageIdentifier.ASO_LANG_ENGLISH, null, "UK", cEnums.LanguageIdentifierMain.ASO_LANG_ENGLISH)).LoadStringsFromIni();
            // Keys are stored upper-cased, and keys from every section are loaded.
            Assert.Equal("z", cGlobal.lRCDic1["STRZ"]);
            // The first value read wins; the later section's STRX does not overwrite it.
            Assert.Equal("first", cGlobal.lRCDic1["STRX"]);
        }

        [Fact]
        public void AKeyIsRefusedAndTheTrialStays()
        {
            cArmadilloHelper oHelper = new cArmadilloHelper();
            // Read before any key attempt, so the trial count can be compared after it.
            long nDaysLeft = oHelper.DaysLeft();
            const string KEY = "ASP-1234-5678-9ABC";
            eKeyActionToTake eAction;
            int nServiceStatus, nMsgId;
            // As the registration dialog does: verify, activate, then install.
            Assert.False(oHelper.IsValidKey(string.Empty, KEY, false));
            // Returns 0 with an empty window handle; the out values are not checked.
            Assert.Equal(0, oHelper.ActivateOnline(KEY, IntPtr.Zero, 0, cEnums.eVerificationTime.Register, out eAction, out nServiceStatus, out nMsgId));
            Assert.False(oHelper.InstallKey(string.Empty, KEY, true));

            Assert.False(oHelper.IsRegistered());
            Assert.False(cGlobal.cRegDetails.IsRegistered);
            Assert.False(oHelper.Expired());
            // A refused key leaves the trial unchanged: the days left are the same and still above
            // zero, and no user key is stored.
            Assert.Equal(nDaysLeft, oHelper.DaysLeft());
            Assert.True(nDaysLeft > 0);
            Assert.Equal(string.Empty, oHelper.UserKey());
        }
    }
}
