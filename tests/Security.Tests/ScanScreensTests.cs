using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ASP;
using ScanEngine;
using ScanEngine.Core;
using ScanEngine.Utils;
using Xunit;
using static Security.Tests.UiThread;

namespace Security.Tests
{
    /// <summary>
    /// The scan screens as frmMain holds them (built as Program.Main builds it, on the tests' UI thread):
    /// home, scanner, results, clean, finish, quarantine and the single-page results form. The pages have
    /// no engine under Mono (Document null), so the tests call the controls' public methods as the
    /// pages would; a modal form the code shows is noted and closed as a user would.
    /// </summary>
    [Collection("AppData")]
    public class ScanScreensTests
    {
        private readonly string m_Id = "sst" + Guid.NewGuid().ToString("N").Substring(0, 10);

        private static bool IsFront(frmMain oMain, Control oScreen)
        {
            // The main form itself is not shown, so the screens' Visible stays false.
            return oMain.Controls.GetChildIndex(oScreen) == 0;
        }

        private cFoundItems NewItem(string sName, cEnums.eScanArea eArea, string sPath)
        {
            return new cFoundItems { SpywareName = sName, FoundArea = eArea, Value_1 = sPath, DisplayValue = sPath, ThreatLevel = 3, Category = 1, ActionPerformed = cEnums.eActionType.NoActionTaken };
        }

        [Fact]
        public void HomeStartsQuickScanAndOpensCustomScanAndSchedulerSettings()
        {
            WithMain(oMain =>
            {
                oMain.oHomeUI.ShowCustomScanner();
                Assert.True(IsFront(oMain, oMain.oSettingsUI));

                oMain.oHomeUI.ShowReScanner();
                oMain.oHomeUI.LoadBaseScanner(false);
                Assert.Equal(cEnums.eScanType.QuickScan, cGlobal.oInfectedExpress.ScanType);
                Assert.True(IsFront(oMain, oMain.oScannerUI));

                oMain.oHomeUI.OpenScheduler();
                Assert.True(IsFront(oMain, oMain.oSettingsUI));
            });
        }

        [Fact]
        public void HomeSwitchesSaveStartupAndWebProtection()
        {
            WithMain(oMain =>
            {
                bool bAutoLaunch = cGlobal.oScanSettings.AutoLaunch;
                int nWeb = cGlobal.oProtectionSettings.WebProtectionSetting;
                try
                {
                    // The page's toggle is not there (Document null), but the setting is saved first.
                    oMain.oHomeUI.StartupProtectionSetting();
                    cGlobal.oScanSettings.ShowGeneralSettings();
                    Assert.Equal(!bAutoLaunch, cGlobal.oScanSettings.AutoLaunch);

                    oMain.oHomeUI.WebProtectionSetting();
                    Assert.Equal(nWeb == 1 ? 0 : 1, cGlobal.oProtectionSettings.WebProtectionSetting);
                    Assert.True(cGlobal.IsWebProtectionChanged);
                }
                finally
                {
                    if (cGlobal.oScanSettings.AutoLaunch != bAutoLaunch)
                        oMain.oHomeUI.StartupProtectionSetting();
                    cGlobal.oProtectionSettings.WebProtectionSetting = nWeb;
                }
            });
        }

        [Fact]
        public void HomeShowsTheFoundTextsAfterAScanThatFoundThree()
        {
            Dictionary<string, string> dOldStrings = cGlobal.lRCDic1;
            try
            {
                WithMain(oMain =>
                {
                    // The INI texts differ: "Found 0 suggested" / "Found 0 none", "Found sd sugg" / "Not found".
                    cGlobal.lRCDic1 = new Dictionary<string, string>();
                    SettingsTests.LoadEnglishStrings(cGlobal.oScanSettings.CurrentLangSettings.LanguageName);
                    cGlobal.oScanSettings.SaveLastScanLogDetails(Path.Combine(Path.GetTempPath(), m_Id + ".log"), 3, 0, false, 3, 5, "00:00:01", cGlobal.GetApplicationVersion(), cEnums.eScanType.QuickScan);
                    string[] ar = oMain.oHomeUI.GetStringsHome();
                    Assert.Equal(cResourceManager.LoadString("BullFound_0_Suggested_D"), ar[3]);
                    Assert.Equal(cResourceManager.LoadString("Found_SD_Sugg_H") + " ", ar[25]);
                });
            }
            finally
            {
                cGlobal.lRCDic1 = dOldStrings;
            }
        }

        [Fact]
        public void ScannerStopsOnRequestAndAStoppedScanIsCancelled()
        {
            WithMain(oMain =>
            {
                // A scan started from the command line stops without asking.
                cGlobal.lsCommandLineArgs = new List<string> { "/STARTSCAN" };
                oMain.oScannerUI.StopScan();
                Assert.True(oMain.oScannerUI.BStop);
                Assert.True(oMain.oScannerUI.oScanEngine.AbortScan);
                Assert.Empty(cGlobal.lsCommandLineArgs);

                DoWorkEventArgs oArgs = new DoWorkEventArgs(null);
                oMain.oScannerUI.StartScan(ref oArgs);
                Assert.True(oArgs.Cancel);
            });
        }

        [Fact]
        public void ScannerAsksBeforeStoppingAndGoesOnWhenTheUserSaysNo()
        {
            WithMain(oMain =>
            {
                List<cMessageBox> lsBoxes = UiThread.CloseModals<cMessageBox>(() => oMain.oScannerUI.StopScan());
                Assert.Single(lsBoxes);
                Assert.False(oMain.oScannerUI.BStop);
                Assert.False(oMain.oScannerUI.oScanEngine.PauseScan);
            });
        }

        [Fact]
        public void ResultScreenIgnoreEndsAtTheIgnoreListAndTheCleanAtThePage()
        {
            WithMain(oMain =>
            {
                Dictionary<string, List<cFoundItems>> dResults = oMain.oScannerUI.oScanEngine.DFinalResultList;
                dResults.Clear();
                dResults[m_Id] = new List<cFoundItems> { NewItem(m_Id, cEnums.eScanArea.FileSystem, "/tmp/" + m_Id) };
                oMain.oScannerUI.TotalItemCount = 1;
                oMain.ShowScreen(9, 2, true);
                // The list is filled through the page: LoadScreen ends at its first script call.
                Assert.Throws<NullReferenceException>(() => oMain.oResultScreenUI.LoadScreen());

                // The engine's ignore-list SQL is hidden: the add fails and the user is told so.
                List<cMessageBox> lsBoxes = UiThread.CloseModals<cMessageBox>(() => oMain.oResultScreenUI.loadAddToIgnoreList(m_Id, "Adware"));
                Assert.Single(lsBoxes);
                Assert.Equal(cEnums.eActionType.NoActionTaken, dResults[m_Id][0].ActionPerformed);
                Assert.Equal(1, oMain.oScannerUI.TotalItemCount);

                // The rows' checkboxes live in the page; without it the clean leaves every state.
                dResults[m_Id][0].ActionPerformed = cEnums.eActionType.Skipped;
                oMain.oResultScreenUI.CleanSpywares();
                Assert.Equal(cEnums.eActionType.Skipped, dResults[m_Id][0].ActionPerformed);
            });
        }

        [Fact]
        public void ResultScreenChecksLiveInThePageAndExportTransformsTheLastScanLog()
        {
            string sDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), m_Id)).FullName;
            // The stylesheet the installer leaves in the common data folder.
            string sXslt = Path.Combine(new CUtils().getCommonAppDataApplicationPath(), "SPYWARE_EXPORTLOG.xslt");
            bool bOwnXslt = !File.Exists(sXslt);
            if (bOwnXslt)
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SPYWARE_EXPORTLOG.xslt"), sXslt);
            try
            {
                WithMain(oMain =>
                {
                    Dictionary<string, List<cFoundItems>> dResults = oMain.oScannerUI.oScanEngine.DFinalResultList;
                    dResults[m_Id] = new List<cFoundItems> { NewItem(m_Id, cEnums.eScanArea.FileSystem, "/tmp/" + m_Id) };
                    string sLog = Path.Combine(sDir, "last.log");
                    oMain.oSerializer.SerializeToXML(dResults, sLog);
                    cGlobal.oScanSettings.SaveLastScanLogDetails(sLog, 1, 0, false, 3, 5, "00:00:01", cGlobal.GetApplicationVersion(), cEnums.eScanType.QuickScan);
                    oMain.ShowScreen(9, 2, true);
                    Assert.Throws<NullReferenceException>(() => oMain.oResultScreenUI.LoadScreen());

                    // A row's box and the header box are read from the page (no engine): the checked
                    // set the clean takes lives there.
                    Assert.Throws<NullReferenceException>(() => oMain.oResultScreenUI.ResultCheckChange(m_Id));
                    Assert.Throws<NullReferenceException>(() => oMain.oResultScreenUI.CheckAll());
                    Assert.Equal(cEnums.eActionType.NoActionTaken, dResults[m_Id][0].ActionPerformed);

                    // Export: the user names the file in the save dialog (Mono's own form) and saves.
                    string sOut = Path.Combine(sDir, "export.txt");
                    System.Windows.Forms.Timer oSave = new System.Windows.Forms.Timer { Interval = 100 };
                    oSave.Tick += (s, e) =>
                    {
                        ComboBox oName = Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).SelectMany(f => f.Controls.OfType<ComboBox>()).FirstOrDefault(c => c.Text == "SPYWARE_EXPORTLOG");
                        if (oName == null)
                            return;
                        oSave.Stop();
                        oName.Text = sOut;
                        oName.Parent.Controls.OfType<Button>().Single(c => c.Text == "Save").PerformClick();
                    };
                    oSave.Start();
                    Assert.Single(UiThread.CloseModals<cMessageBox>(() => oMain.oResultScreenUI.LoadExportLog()));
                    oSave.Dispose();
                    string sText = File.ReadAllText(sOut);
                    Assert.Contains("<lsfoundobj>1</lsfoundobj>", sText);
                    Assert.Contains(m_Id, sText);
                });
            }
            finally
            {
                if (bOwnXslt)
                    File.Delete(sXslt);
                Directory.Delete(sDir, true);
            }
        }

        [Fact]
        public void FoundItemsOfAScanEndAtTheHiddenSpywareDetails()
        {
            // The scanner's StartScan ends at its first page call (InitializeScanParams): the engine
            // steps after it run here on the scanner's engine, over a signature database made as in
            // ScanEngineTests with the path of one file.
            string sDbFile = Path.Combine(new CUtils().GetDatabasePath(), EnumUtils.DBFileNameValueOf(cEnums.eDbType.Md5));
            string sDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), m_Id)).FullName;
            string sFound = Path.Combine(sDir, "dropper.txt");
            File.WriteAllText(sFound, "dropped");
            if (File.Exists(sDbFile))
                File.Move(sDbFile, sDbFile + ".keep");
            ScanEngineTests.DropCaches();
            try
            {
                foreach (cEnums.eDbType eType in new[] { cEnums.eDbType.Md5, cEnums.eDbType.FileSignature, cEnums.eDbType.Folders })
                    ScanEngineTests.AddSignature(sDbFile, eType, 0);
                ScanEngineTests.AddSignature(sDbFile, cEnums.eDbType.FilePaths, 3, ScanEngineTests.PathSignature(sFound));
                ScanEngineTests.AddSignature(sDbFile, cEnums.eDbType.StrSetupSign, 0, "marker");
                ScanEngineTests.AddSignature(sDbFile, cEnums.eDbType.DigSign, 0, 1);
                ScanEngineTests.AddSignature(sDbFile, cEnums.eDbType.SetupSign, 0, 1);
                WithMain(oMain =>
                {
                    cScanEngine oEngine = oMain.oScannerUI.oScanEngine;
                    oEngine.ScanType = cEnums.eScanType.CustomScan;
                    oEngine.AllowScanFileSystem = true;
                    oEngine.AllowScanRegistry = oEngine.AllowScanMemory = oEngine.AllowScanCookies = oEngine.AllowScanWindowsSettings = oEngine.AllowScanFileFix = false;
                    oEngine.CustomFilePathList = new[] { sDir };
                    Assert.True(oEngine.ExtractDatabase() && oEngine.LoadPrerequisites() && oEngine.InitializeScan());

                    // The worker the scan worker's end starts loads the results and picks the screen.
                    BackgroundWorker oAfterScan = (BackgroundWorker)typeof(frmMain).GetField("bgWorker6", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(oMain);
                    oAfterScan.RunWorkerAsync();
                    for (int i = 0; i < 1500 && oAfterScan.IsBusy; i++)
                    {
                        Application.DoEvents();
                        Thread.Sleep(20);
                    }
                    // The item's name and threat level come from the spyware table through a hidden
                    // SELECT (cScanEngine.ScanSetup.cs): it stays at level None, is not counted, and the
                    // finish screen is chosen instead, which ends at its page's first script call.
                    cFoundItems oItem = Assert.Single(oEngine.DFinalResultList.SelectMany(x => x.Value));
                    Assert.Equal(new object[] { sFound.ToLower(), 0, 0 }, new object[] { oItem.Value_1, oItem.ThreatLevel, oMain.oScannerUI.TotalItemCount });
                    Assert.False(IsFront(oMain, oMain.oResultScreenUI));
                });
            }
            finally
            {
                SQLiteConnection.ClearAllPools();
                File.Delete(sDbFile);
                if (File.Exists(sDbFile + ".keep"))
                    File.Move(sDbFile + ".keep", sDbFile);
                Directory.Delete(sDir, true);
            }
        }

        [Fact]
        public void CleanByAnUnregisteredUserShowsTheBeforeCleanNag()
        {
            WithMain(oMain =>
            {
                Assert.False(cGlobal.cRegDetails.IsRegistered);
                oMain.oScannerUI.oScanEngine.DFinalResultList[m_Id] = new List<cFoundItems> { NewItem(m_Id, cEnums.eScanArea.FileSystem, "/tmp/" + m_Id) };
                oMain.oScannerUI.TotalItemCount = 1;

                List<Form> lsShown = UiThread.CloseModals<Form>(() => oMain.CleanSpywares(), null);
                Assert.Contains(lsShown, f => f.GetType().Namespace == "ASP.Nags");
                Assert.False(IsFront(oMain, oMain.oCleanerUI));
            });
        }

        [Fact]
        public void CleanerShowsTheProgressAndTheCleanedScreenFollows()
        {
            WithMain(oMain =>
            {
                string sFile = Path.Combine(Path.GetTempPath(), m_Id + ".exe");
                File.WriteAllText(sFile, "MZ");
                try
                {
                    oMain.oScannerUI.oScanEngine.DFinalResultList[m_Id] = new List<cFoundItems> { NewItem(m_Id, cEnums.eScanArea.FileSystem, sFile) };
                    oMain.oScannerUI.TotalItemCount = 1;
                    oMain.oScannerUI.CleanStart();
                    Assert.True(IsFront(oMain, oMain.oCleanerUI));
                    Assert.True(oMain.oCleanerUI.prgBarClean.Value > 0);
                    Assert.NotEqual(string.Empty, oMain.oCleanerUI.clblCleanItem.Text);

                    // The finish screens read what the clean saved as the last scan.
                    cLastScanLogDetails oLast = cGlobal.oScanSettings.ShowLastScanLogDetails();
                    Assert.Equal(new[] { 1, 1, 3 }, new[] { oLast.FoundItem, oLast.CurrentFixedCount, oLast.MaxDamageLevel });
                    Assert.False(File.Exists(sFile));
                    // The cleaner's finish ends at the finish page's first script call; the cleaned
                    // screen comes to the front (its page's strings are sent under a catch).
                    oMain.oCleanerUI.LoadFinishScreenAfterClean();
                    Assert.True(IsFront(oMain, oMain.oCleanerUI));
                    oMain.ShowFinshCleanedScreen();
                    Assert.True(IsFront(oMain, oMain.oFinishCleanUI));
                }
                finally
                {
                    File.Delete(sFile);
                }
            });
        }

        [Fact]
        public void CleanedFilesAreListedInQuarantineRestoredAndDeleted()
        {
            string sDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), m_Id)).FullName;
            // Paths as a scan on Windows finds them: the restore splits the folder at the last backslash.
            string[] arFiles = { (sDir + "/a.exe").Replace('/', '\\'), (sDir + "/b.exe").Replace('/', '\\') };
            try
            {
                WithMain(oMain =>
                {
                    for (int i = 0; i < 2; i++)
                    {
                        File.WriteAllText(arFiles[i], "MZ" + i);
                        oMain.oScannerUI.oScanEngine.DFinalResultList[m_Id + i] = new List<cFoundItems> { NewItem(m_Id + i, cEnums.eScanArea.FileSystem, arFiles[i]) };
                    }
                    // A file found inside an archive, gone by the clean; its archive is not to be
                    // quarantined whole (the question is answered No).
                    cFoundItems oPacked = NewItem("z" + m_Id, cEnums.eScanArea.FileSystem, (sDir + "/c.zip/c.exe").Replace('/', '\\'));
                    oPacked.PackedType = cEnums.ePackedType.CompressedZip;
                    oMain.oScannerUI.oScanEngine.DFinalResultList["z" + m_Id] = new List<cFoundItems> { oPacked };
                    oMain.oScannerUI.TotalItemCount = 3;
                    Assert.Single(CloseModals<cMessageBox>(() => oMain.oScannerUI.CleanStart()));
                    Assert.DoesNotContain(arFiles, File.Exists);
                    Assert.Equal(cEnums.eActionType.Quarantine, oPacked.ActionPerformed);

                    oMain.ShowScreen(3, 3, true);
                    oMain.oQuarantineUI.LoadQuarantineList();
                    ListView lvList = oMain.oQuarantineUI.Controls.OfType<ListView>().Single();
                    Assert.Equal(2, lvList.Items.Cast<ListViewItem>().Count(x => x.Text.StartsWith(m_Id)));

                    lvList.Items.Cast<ListViewItem>().Single(x => x.Text == m_Id + 0).Checked = true;
                    oMain.oQuarantineUI.RestoreChecked();
                    Assert.Equal("MZ0", File.ReadAllText(arFiles[0]));

                    lvList.Items.Cast<ListViewItem>().Single(x => x.Text == m_Id + 1).Checked = true;
                    oMain.oQuarantineUI.DeleteChecked();
                    Assert.DoesNotContain(lvList.Items.Cast<ListViewItem>(), x => x.Text.StartsWith(m_Id));
                    Assert.False(File.Exists(arFiles[1]));
                });
            }
            finally
            {
                // The deleted item's archive stays in the quarantine folder.
                Array.ForEach(Directory.CreateDirectory(cGlobal.LOCQUARANTINEFOLDERPATH).GetFiles(m_Id + "*"), f => f.Delete());
                Directory.Delete(sDir, true);
            }
        }

        [Fact]
        public void SpcResultsOpensTheDetailsOfAnItem()
        {
            WithMain(oMain =>
            {
                oMain.oScannerUI.oScanEngine.DFinalResultList[m_Id] = new List<cFoundItems> { NewItem(m_Id, cEnums.eScanArea.FileSystem, "/tmp/a" + m_Id), NewItem(m_Id, cEnums.eScanArea.FileSystem, "/tmp/b" + m_Id) };
                Form oParent = oMain;
                frmSpcResults oResults = new frmSpcResults(ref oParent);
                int nRows = -1;
                List<frmViewDetails> lsShown = UiThread.CloseModals<frmViewDetails>(() => oResults.viewDetails(m_Id), f => nRows = f.Controls.OfType<ListView>().Single().Items.Count);
                Assert.Single(lsShown);
                Assert.Equal(m_Id, lsShown[0].Text);
                Assert.Equal(2, nRows);
                oResults.Dispose();
            });
        }
    }
}
