using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Net;
using System.Windows.Forms;
using System.Xml;
using ASP;
using ASP.Forms;
using ASP.Nags;
using ASP.Trial_Protection;
using ASP.UserControls;
using Microsoft.Win32;
using ScanEngine;
using ScanEngine.Core;
using ScanEngine.Updator;
using ScanEngine.Utils;
using Stubs.StandInServer;
using Xunit;
using static Security.Tests.UiThread;

namespace Security.Tests
{
    /// <summary>
    /// Registration, trial nags, roaster, About, feedback / sample submission, the scan log and the
    /// utility kit, driven as the program opens them (on the tests' UI thread; frmMain built as Program.Main
    /// builds it where a dialog needs it). Pages have no engine under Mono (Document null): the tests
    /// call the forms' public page methods as the page would. The web service and the catalogue are
    /// the stand-in server on the port App.config names.
    /// </summary>
    [Collection("Signature database")]
    public class DialogsTests : IDisposable
    {
        private const string SERVER = "http://127.0.0.1:8731/";
        private readonly string m_Root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "sec-dlg-" + Guid.NewGuid().ToString("N"))).FullName;
        private readonly cStandInServer m_Server;
        /// <summary>
        /// The one-time nag counters (exit/tray nags shown, one-time nag shown, three-time tray nags,
        /// no-infection tray pop-up number) are numbers in the registry; unset, their getters fall back
        /// to a hidden default that is no number, and frmMain's constructor and the before-clean nag's
        /// strings stop there. They and the scans remaining start at 0 and are put back.
        /// </summary>
        private static readonly string[] NAG_COUNTERS = { HiddenStrings.Get(-2049222392 ^ -2050166372), HiddenStrings.Get(-470862722 ^ -470246186),
            HiddenStrings.Get(-1558793891 ^ -1560209137), HiddenStrings.Get(909299100 ^ 908420444), cRegistrySettingsKeyNames.SCANSREMAINING };
        /// <summary>The tray nags' show-again choices: unset (shown) at the start and put back.</summary>
        private static readonly string[] NAG_CHOICES = { HiddenStrings.Get(1678354426 ^ 1679691564), HiddenStrings.Get(-2096884639 ^ -2095858333),
            "ShowNLNagOne50PercTray", cRegistrySettingsKeyNames.StopResultRosterNag };
        /// <summary>The install type the installer leaves in the user key: 0 (a regular install) at the start, put back.</summary>
        private static readonly string SETUP_TYPE = HiddenStrings.Get(1068389989 ^ 1069150337);
        private readonly Dictionary<string, object> m_OldValues = new Dictionary<string, object>();

        /// <summary>
        /// Mono's System.Web (HttpRuntime's type initializer, run by the first SOAP client) swaps the
        /// reading of appSettings for one that reads the entry exe's .config: ASP.exe.config in the
        /// program, the test host's own here. Run it now and put the reading of this assembly's
        /// .config back, for every later test too.
        /// </summary>
        static DialogsTests()
        {
            RuntimeHelpers.RunClassConstructor(Type.GetType("System.Web.HttpRuntime, System.Web, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a").TypeHandle);
            typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic)
                .SetValue(null, Activator.CreateInstance(typeof(ConfigurationManager).Assembly.GetType("System.Configuration.ClientConfigurationSystem"), true));
        }

        public DialogsTests()
        {
            m_Server = new cStandInServer(m_Root, 8731);
            m_Server.Start();
            foreach (string sName in NAG_COUNTERS.Concat(NAG_CHOICES).Append(SETUP_TYPE))
                m_OldValues[sName] = cGlobal.ReadUserAppdataRegistryValue(sName);
            foreach (string sName in NAG_COUNTERS.Append(SETUP_TYPE))
                cGlobal.SetUserAppdataRegistryValue(sName, "0", RegistryValueKind.String);
            using (RegistryKey oKey = Registry.CurrentUser.CreateSubKey(cGlobal.GetAppRegKeyPath()))
                foreach (string sName in NAG_CHOICES)
                    oKey.DeleteValue(sName, false);
        }

        public void Dispose()
        {
            UiThread.PutBackUserValues(m_OldValues);
            m_Server.Stop();
            Directory.Delete(m_Root, true);
        }

        /// <summary>
        /// A main form started as Program.Main starts it on an install of the type nSetupType the
        /// installer left in the user key, closed to the tray (which starts its tray-nag timer).
        /// </summary>
        private static void InTray(int nSetupType, Action<frmMain> oBody)
        {
            cGlobal.SetUserAppdataRegistryValue(SETUP_TYPE, nSetupType.ToString(), RegistryValueKind.String);
            WithMain(oMain =>
            {
                oMain.Close();
                Assert.True(oMain.minimizedToTray && Field<System.Timers.Timer>(oMain, "timerTask4").Enabled);
                oBody(oMain);
            });
        }

        /// <summary>
        /// One tick of the tray-nag timer: its Elapsed handler on a pool thread, as System.Timers.Timer
        /// raises it. The nags it shows are handed to oSeen as Answer does.
        /// </summary>
        private static List<Form> TrayTimerTick(frmMain oMain, Action<Form> oSeen = null)
        {
            return UiThread.CloseModals<Form>(() =>
            {
                bool bDone = false;
                ThreadPool.QueueUserWorkItem(o =>
                {
                    typeof(frmMain).GetMethod("asynchronousTrayMenuUpdate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(oMain, new object[] { null, null });
                    bDone = true;
                });
                PumpUntil(() => bDone);
            }, oSeen);
        }

        private static string MessageOf(Form oBox)
        {
            return Field<Label>(oBox, "lbl_MsgBoxText").Text;
        }

        private string[] Posted(string sMethod)
        {
            return Directory.GetFiles(m_Server.PostedFolder, "*_" + sMethod + ".xml");
        }

        /// <summary>The sXml argument of a posted call: Base64 of a 4-byte length and GZip'd UTF-8.</summary>
        private static string PayloadOf(string sPostFile)
        {
            XmlDocument oDoc = new XmlDocument();
            oDoc.Load(sPostFile);
            byte[] arData = Convert.FromBase64String(oDoc.GetElementsByTagName("sXml")[0].InnerText);
            using (GZipStream oZip = new GZipStream(new MemoryStream(arData, 4, arData.Length - 4), CompressionMode.Decompress))
            using (StreamReader oReader = new StreamReader(oZip, Encoding.UTF8))
                return WebUtility.HtmlDecode(oReader.ReadToEnd());
        }

        [Fact]
        public void RegistrationFromTheHelpMenuRefusesKeysAndLeavesTheProgramUnregistered()
        {
            WithMain(oMain =>
            {
                string sClipboard = Clipboard.GetText();
                bool bKeyFound = true;
                List<Form> lsSeen = UiThread.CloseModals<Form>(() => oMain.ofrmHelp_oOpenForm_CloseMe_Event(cEnums.eOpenHelpMenuItem.RegistrationDialog), oForm =>
                {
                    frmRegisterNag oNag = (frmRegisterNag)oForm;
                    // A key of the form the dialog looks for (five groups of five) is offered through
                    // the clipboard: the licence library refuses it, so the key field is not filled.
                    Clipboard.SetText("my key: ABCDE-12345-FGHIJ-67890");
                    bKeyFound = oNag.SetKeyfromClipBoard();
                    // The page's Register button: the key field has no page under Mono, so the call
                    // ends at reading it (logged) and nothing is registered.
                    oNag.RegisterNow();
                    oNag.frmClose();
                });
                Clipboard.SetText(string.IsNullOrEmpty(sClipboard) ? " " : sClipboard);

                frmRegisterNag oShown = Assert.IsType<frmRegisterNag>(Assert.Single(lsSeen));
                Assert.False(bKeyFound);
                Assert.False(oShown.RestartApplication);
                Assert.False(new cRegDetails().IsRegistered);
                Assert.False(cGlobal.cRegDetails.IsRegistered);
            });
        }

        [Fact]
        public void RegistrationKeyChecksRefuseEmptyMalformedAndWellFormedKeys()
        {
            // The checks RegisterNow and its worker apply, in their order: the local key check,
            // the online activation, the install.
            cArmadilloHelper oHelper = new cArmadilloHelper();
            const string WELL_FORMED = "ABCDE-12345-FGHIJ-67890";
            Assert.Equal(new[] { WELL_FORMED }, new CUtils().FindKeysFromClibBoard("x " + WELL_FORMED + " ABC-12"));
            Assert.False(oHelper.IsValidKey("", "", false));
            Assert.False(oHelper.IsValidKey("", "ABC-12", false));
            Assert.False(oHelper.IsValidKey("", WELL_FORMED, false));

            eKeyActionToTake eAction;
            int nType, nMsg;
            Assert.Equal(0, oHelper.ActivateOnline("", IntPtr.Zero, 0, cEnums.eVerificationTime.Register, out eAction, out nType, out nMsg));
            Assert.NotEqual(1, oHelper.ActivateOnline(WELL_FORMED, IntPtr.Zero, 0, cEnums.eVerificationTime.Register, out eAction, out nType, out nMsg));
            Assert.False(oHelper.InstallKey("", WELL_FORMED, true));
            Assert.False(oHelper.IsRegistered());
        }

        [Fact]
        public void FreeCleanNagShowsForAnUnregisteredCleanAndItsRegisterButtonOpensRegistration()
        {
            WithMain(oMain =>
            {
                // A regular install, no free clean yet: the trial item count (never filled from the
                // licence, so 0) allows no trial clean, so the free-clean nag comes.
                oMain.oScannerUI.TotalItemCount = 3;
                List<Form> lsSeen = UiThread.CloseModals<Form>(() => oMain.CleanSpywares(), oForm =>
                {
                    if (oForm is Free24HoursCleanNag)
                        ((Free24HoursCleanNag)oForm).ShowRegistration();
                });

                Assert.True(Assert.IsType<Free24HoursCleanNag>(lsSeen[0]).ShowRegistrationForm);
                Assert.False(((Free24HoursCleanNag)lsSeen[0]).StartFreeClean);
                Assert.IsType<frmRegisterNag>(lsSeen[1]);
                Assert.False(cGlobal.cRegDetails.IsRegistered);
            });
        }

        [Fact]
        public void PartialCleanNagFollowsTheOptionalCleanOfTheLastResultsAndItsRegisterButtonOpensRegistration()
        {
            WithMain(oMain =>
            {
                // Today's last scan found one item; the installer's optional-clean setting is on.
                Dictionary<string, List<cFoundItems>> dResults = oMain.oScannerUI.oScanEngine.DFinalResultList;
                dResults["Spy.Test"] = new List<cFoundItems> { new cFoundItems { SpywareName = "Spy.Test", FoundArea = cEnums.eScanArea.FileSystem, Value_1 = Path.Combine(m_Root, "x.exe"), ThreatLevel = 3, Category = 1 } };
                string sLog = Path.Combine(m_Root, "last.log");
                oMain.oSerializer.SerializeToXML(dResults, sLog);
                cGlobal.oScanSettings.SaveLastScanLogDetails(sLog, 1, 0, false, 3, 5, "00:00:01", cGlobal.GetApplicationVersion(), cEnums.eScanType.QuickScan);
                cRegistrySettings.scanDate = DateTime.Now.ToString("MMMM dd, yyyy hh:mm tt");
                cGlobal.ScanOptional = true;
                try
                {
                    // As "/pi" starts the optional clean once the results are loaded (its loading ends
                    // at its first page call here, no IE engine). The item's file is not there, so the
                    // item remains and the nag follows.
                    bool bDone = false;
                    List<Form> lsSeen = UiThread.CloseModals<Form>(() =>
                    {
                        Assert.True(oMain.CleanIfOptionalItemsDetected());
                        PumpUntil(() => bDone);
                    }, f =>
                    {
                        (f as frmTrailNagPartialClean)?.ShowRegistration();
                        bDone |= f is frmRegisterNag;
                    });
                    Assert.True(Assert.Single(lsSeen.OfType<frmTrailNagPartialClean>()).ShowRegistrationForm);
                    Assert.IsType<frmRegisterNag>(lsSeen.Last());
                    Assert.False(cGlobal.cRegDetails.IsRegistered);
                }
                finally { cGlobal.ScanOptional = false; }
            });
        }

        [Fact]
        public void BeforeCleanNagCleanAndCloseButtonsSetTheAnswerTheCallerReads()
        {
            UiThread.Run(() =>
            {
                frmBeforeCleanNag oClean = new frmBeforeCleanNag(3, 2);
                oClean.Show();
                oClean.CleanSpywares();
                Assert.Equal(DialogResult.Yes, oClean.DialogResult);
                Assert.False(oClean.ShowRegistrationForm);

                frmBeforeCleanNag oClose = new frmBeforeCleanNag(3, 2);
                oClose.Show();
                oClose.frmClose();
                Assert.NotEqual(DialogResult.Yes, oClose.DialogResult);
                Assert.False(oClose.ShowRegistrationForm);
                // The page gets 25 strings whatever the setup; index 0 picks the plural for 3 items.
                Assert.Equal(25, oClose.GetStrings().Length);
                Assert.Equal(cResourceManager.LoadString("860"), oClose.GetStrings()[0]);
            });
        }

        [Fact]
        public void ResultRoasterShowsTheUnregisteredStateKeepsDontAskAgainAndClosesOnItsTimer()
        {
            WithMain(oMain =>
            {
                frmResultRoaster oRoaster = new frmResultRoaster(2);
                oRoaster.Show();
                Assert.Contains(Field<Control>(oRoaster, "lTitle").Text, new[] { cResourceManager.LoadString("notActivatedTitle"), cResourceManager.LoadString("trialExpireTitle") });

                oRoaster.chkDontAskAgain.Checked = true;
                Assert.True(oRoaster.NeverShowDialog);
                // The close timer's Elapsed comes on a pool thread and calls CloseApp.
                ThreadPool.QueueUserWorkItem(o => oRoaster.CloseApp());
                PumpUntil(() => oRoaster.IsDisposed);
                Assert.True(oRoaster.IsDisposed);
                Assert.False(oRoaster.ShowResults);
            });
        }

        [Fact]
        public void AboutShowsTheVersionAndItsRegisterLinkOpensRegistration()
        {
            WithMain(oMain =>
            {
                string[] arStrings = null;
                List<Form> lsSeen = UiThread.CloseModals<Form>(() => oMain.ofrmHelp_oOpenForm_CloseMe_Event(cEnums.eOpenHelpMenuItem.AboutDialog), oForm =>
                {
                    if (oForm is frmAboutUs)
                    {
                        arStrings = ((frmAboutUs)oForm).GetStrings();
                        ((frmAboutUs)oForm).RegisterNow();
                    }
                });

                Assert.True(Assert.IsType<frmAboutUs>(lsSeen[0]).ShowRegistrationForm);
                // Unregistered: the product line is the unregistered text with the version.
                Assert.EndsWith("(" + cGlobal.GetApplicationVersion() + ")", arStrings[1]);
                Assert.Contains(arStrings[1], new[] { cResourceManager.LoadString("RES_UNREGISTEREDPRODUCT"), cResourceManager.LoadString("RES_UNREGISTEREDPRODUCT_PERIODENDED") }.Select(s => s + " (" + cGlobal.GetApplicationVersion() + ")"));
            });
        }

        [Fact]
        public void SubmitSampleSendsTheChosenFileAndMessageToTheServer()
        {
            string sFile = Path.Combine(m_Root, "sample.bin");
            File.WriteAllBytes(sFile, new byte[] { 0x4D, 0x5A, 1, 2, 3 });
            UiThread.Run(() =>
            {
                // As the help menu's SendFeedback opens it.
                frmSubmitFeedback oForm = new frmSubmitFeedback((cFoundItems)null, cEnums.eFeedbackType.SubmitSample);
                oForm.Show();
                Field<TextBox>(oForm, "txtPath").Text = sFile;
                Field<TextBox>(oForm, "txtInfo").Text = "found by me";
                List<Form> lsSeen = UiThread.CloseModals<Form>(() =>
                {
                    Click(Field<Control>(oForm, "imgBtnGo"));
                    PumpUntil(() => oForm.IsDisposed);
                });
                Assert.Single(Posted("SubmitSamples"));
                Assert.Equal(cResourceManager.LoadString("frmSampSuccess"), MessageOf(Assert.Single(lsSeen)));
            });

            string sPost = Assert.Single(Posted("SubmitSamples"));
            XmlDocument oDoc = new XmlDocument();
            oDoc.Load(sPost);
            Assert.Equal("sample.bin", oDoc.GetElementsByTagName("sFileName")[0].InnerText);
            Assert.Equal(Convert.ToBase64String(new byte[] { 0x4D, 0x5A, 1, 2, 3 }), oDoc.GetElementsByTagName("FileInBytes")[0].InnerText);
            XmlDocument oPayload = new XmlDocument();
            oPayload.LoadXml(PayloadOf(sPost));
            Assert.Equal("found by me", WebUtility.UrlDecode(oPayload.GetElementsByTagName("Description")[0].InnerText));
            Assert.Equal("sample.bin", WebUtility.UrlDecode(oPayload.GetElementsByTagName("FileName")[0].InnerText));
        }

        [Fact]
        public void SubmitSampleRefusesAMissingFile()
        {
            UiThread.Run(() =>
            {
                frmSubmitFeedback oForm = new frmSubmitFeedback((cFoundItems)null, cEnums.eFeedbackType.SubmitSample);
                oForm.Show();
                Field<TextBox>(oForm, "txtPath").Text = Path.Combine(m_Root, "missing.bin");
                List<Form> lsSeen = UiThread.CloseModals<Form>(() => Click(Field<Control>(oForm, "imgBtnGo")));
                Assert.Equal(cResourceManager.LoadString("frmSampPathNotExist"), MessageOf(Assert.Single(lsSeen)));
                Assert.False(oForm.IsDisposed);
                oForm.Close();
            });
            Assert.Empty(Directory.GetFiles(m_Server.PostedFolder));
        }

        [Fact]
        public void ReportFalsePositiveSendsTheItemAndMessage()
        {
            cFoundItems oItem = new cFoundItems { SpywareName = "Spy.Test", FoundArea = cEnums.eScanArea.FileSystem, Value_1 = "/tmp/x.exe" };
            UiThread.Run(() =>
            {
                // As the result screen opens it for a found item.
                frmSubmitFeedback oForm = new frmSubmitFeedback(oItem, cEnums.eFeedbackType.ReportFalsePositive);
                oForm.Show();
                Assert.Equal("/tmp/x.exe", Field<TextBox>(oForm, "txtPath").Text);
                Field<TextBox>(oForm, "txtInfo").Text = "not a spy";
                List<Form> lsSeen = UiThread.CloseModals<Form>(() =>
                {
                    Click(Field<Control>(oForm, "imgBtnGo"));
                    PumpUntil(() => oForm.IsDisposed);
                });
                Assert.Equal(cResourceManager.LoadString("frmFPSuccess"), MessageOf(Assert.Single(lsSeen)));
            });

            XmlDocument oPayload = new XmlDocument();
            oPayload.LoadXml(PayloadOf(Assert.Single(Posted("ReportFalsePostive"))));
            Assert.Equal("not a spy", WebUtility.UrlDecode(oPayload.GetElementsByTagName("Description")[0].InnerText));
            Assert.Equal("Spy.Test", oPayload.GetElementsByTagName("SpywareName")[0].InnerText);
        }

        [Fact]
        public void FeedbackAndScanLogReachTheServer()
        {
            cServiceManager oService = new cServiceManager();
            string sErrors;
            Assert.True(oService.SendFeedback("<Feedback>works</Feedback>", out sErrors));
            Assert.Equal("<Feedback>works</Feedback>", PayloadOf(Assert.Single(Posted("SendFeedback"))));

            string sLog = Path.Combine(m_Root, "scanlog.xml");
            File.WriteAllText(sLog, "<?xml version=\"1.0\"?><ScanLog><Item>one</Item></ScanLog>");
            Assert.True(oService.SendLogViaWebService(sLog, out sErrors, false, "", "", ""));
            DateTime dtEnd = DateTime.Now.AddSeconds(20);
            while (Posted("GetLogXmlIP_SL").Length == 0 && DateTime.Now < dtEnd)
                Thread.Sleep(50);
            Assert.Contains("<ScanLog><Item>one</Item></ScanLog>", PayloadOf(Assert.Single(Posted("GetLogXmlIP_SL"))));
        }

        [Fact]
        public void UtilityKitListsTheCatalogueAndDownloadsTheChosenTool()
        {
            Dictionary<short, cUtilitiesDetails> dicKeep = cGlobal.dicUtilities;
            Directory.CreateDirectory(Path.Combine(m_Root, "utilities"));
            File.WriteAllBytes(Path.Combine(m_Root, "utilities", "tool.png"), new byte[] { 1, 2, 3 });
            File.WriteAllBytes(Path.Combine(m_Root, "utilities", "tool.exe"), new byte[] { 7, 7, 7, 7 });
            File.WriteAllLines(Path.Combine(m_Root, "utilities", "utilitiesdetails.ini"), new[] { "[COUNT_PRODUCT]", "COUNT=1",
                "[INFORMATION_1]", "NAME=Tool", "IMAGE_PATH=" + SERVER + "utilities/tool.png", "URL=" + SERVER + "utilities/tool.exe", "TITLE_EN=Tool title" });
            try
            {
                Assert.True(new cUpdator().Check_Utility_kit());
                cUtilitiesDetails oTool = Assert.Single(cGlobal.dicUtilities).Value;
                UiThread.Run(() =>
                {
                    ucUtilityKit oKit = new ucUtilityKit();
                    // The page's Install button for a tool not installed: the user declines the
                    // download, so nothing starts.
                    List<Form> lsSeen = UiThread.CloseModals<Form>(() => oKit.cBtnInstall_Click(oTool.DownloadURL, oTool.ProductName, "false", "", ""));
                    Assert.Equal(string.Format(cResourceManager.LoadString("STR_WARN_DOWNLOAD_UTIL"), "Tool"), MessageOf(Assert.Single(lsSeen)));
                    Assert.False(Field<System.ComponentModel.BackgroundWorker>(oKit, "backgroundDownloadWorker").IsBusy);

                    // The download the accepted click starts (its worker then runs the installer,
                    // which the test does not do).
                    string sLocal = Path.Combine(m_Root, "tool.exe");
                    int nBytes = 0;
                    object eStatus = typeof(ucUtilityKit).GetMethod("downLoadFile2", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(oKit, new object[] { oTool.DownloadURL, sLocal, nBytes, "" });
                    Assert.Equal(cEnums.eDownloadStatus.DownloadSucessFull, eStatus);
                    Assert.Equal(new byte[] { 7, 7, 7, 7 }, File.ReadAllBytes(sLocal));

                    // The page's button for an installed parental control tool starts it with its
                    // switches.
                    string sTool = Path.Combine(m_Root, "ParentalControl.exe");
                    File.WriteAllText(sTool, "#!/bin/sh\necho \"$@\" > \"$0.ran\"\n");
                    System.Diagnostics.Process.Start("chmod", "+x " + sTool).WaitForExit();
                    oTool.CompletePath = sTool;
                    oKit.cBtnInstall_Click(oTool.DownloadURL, oTool.ProductName, "true", sTool, "/scan");
                    PumpUntil(() => File.Exists(sTool + ".ran"), 10);
                    Assert.Equal("/scan", File.ReadAllText(sTool + ".ran").Trim());
                });
            }
            finally
            {
                cGlobal.dicUtilities = dicKeep;
            }
        }

        [Fact]
        public void TrayTimerShowsTheNoInfectionPopUpsInTurnAndTheirButtonsAct()
        {
            InTray(6, oMain =>
            {
                // Unregistered, launched from a silent nag, no scans remaining: each tick shows the
                // next no-infection pop-up.
                oMain.COMMAND_LINE_PARAM = new List<string> { "/scanfromsilentnag" };
                Assert.IsType<frmNLNoInfection_Tray1>(Assert.Single(TrayTimerTick(oMain, f => ((frmNLNoInfection_Tray1)f).CloseFrm())));
                // Protect now opens the main window as a second launch with "Ui" does.
                Assert.IsType<frmNLNoInfection_Tray2>(Assert.Single(TrayTimerTick(oMain, f => ((frmNLNoInfection_Tray2)f).ProtectNow())));
                Assert.Equal(new[] { "Ui" }, oMain.COMMAND_LINE_PARAM);
                Assert.IsType<frmNLNoInfection_Tray3>(Assert.Single(TrayTimerTick(oMain, f => ((frmNLNoInfection_Tray3)f).CloseFrm())));
                Assert.True(cGlobal.cUserExperienceSettings.IsShown_NLNoInfection_Tray_Nag);

                // The fourth, the offer: never show again is stored; its close timer's Elapsed (a
                // pool thread) closes it.
                Assert.IsType<frmNLNoInfection50Per_Tray4>(Assert.Single(TrayTimerTick(oMain, f =>
                {
                    ((frmNLNoInfection50Per_Tray4)f).chkDontAskAgain(true);
                    bool bClosed = false;
                    f.FormClosed += (s, e) => bClosed = true;
                    ThreadPool.QueueUserWorkItem(o => ((frmNLNoInfection50Per_Tray4)f).CloseApp());
                    PumpUntil(() => bClosed);
                    Assert.True(bClosed);
                })));
                Assert.Equal(0, cGlobal.ReadUserAppdataRegistryValue("ShowNLNagOne50PercTray"));
                Assert.False(cGlobal.cRegDetails.IsRegistered);
            });
        }

        [Fact]
        public void NeverShowOnATrayPopUpTurnsTheTrayTimerToTheExitNagWhoseCloseButtonExits()
        {
            InTray(6, oMain =>
            {
                oMain.COMMAND_LINE_PARAM = new List<string> { "/scanfromsilentnag" };
                TrayTimerTick(oMain, f =>
                {
                    ((frmNLNoInfection_Tray1)f).chkDontAskAgain(true);
                    ((frmNLNoInfection_Tray1)f).CloseFrm();
                });
                Assert.False(cGlobal.cUserExperienceSettings.IsShown_NLNoInfection_Tray_Nag);

                // The next tick: the exit nag. Buy opens the order page (this host has no opener
                // for a web page: Process.Start throws); its dismiss keeps the program in the tray.
                string[] arStrings = null;
                Exception oBuy = null;
                frmBeforeClose oNag = Assert.IsType<frmBeforeClose>(Assert.Single(TrayTimerTick(oMain, f =>
                {
                    arStrings = ((frmBeforeClose)f).GetStrings();
                    oBuy = Record.Exception(() => ((frmBeforeClose)f).BuyNow());
                    ((frmBeforeClose)f).frmClose();
                })));
                Assert.Equal(21, arStrings.Length);
                Assert.IsType<Win32Exception>(oBuy);
                Assert.Equal(DialogResult.No, oNag.DialogResult);
                Assert.False(oMain.IsDisposed);

                // Its close button exits the program as the tray's exit does.
                cGlobal.oScanSettings.ExitOnClose = false;
                try
                {
                    Assert.IsType<frmBeforeClose>(Assert.Single(TrayTimerTick(oMain, f => ((frmBeforeClose)f).MainClose())));
                    Assert.True(oMain.IsDisposed);
                }
                finally { cGlobal.bExitOnClose = false; }
            });
        }

        [Fact]
        public void TrayTimerShowsTheTrialNagsWhileScansRemain()
        {
            cGlobal.SetUserAppdataRegistryValue(cRegistrySettingsKeyNames.SCANSREMAINING, "2", RegistryValueKind.String);
            // A regular install: the result roaster while the three-time counter is below 3
            // (this tick makes it 3), then the reminder offer.
            cGlobal.SetUserAppdataRegistryValue(NAG_COUNTERS[2], "2", RegistryValueKind.String);
            InTray(0, oMain =>
            {
                Assert.IsType<frmResultRoaster>(Assert.Single(TrayTimerTick(oMain, f => ((frmResultRoaster)f).chkDontAskAgain.Checked = true)));
                Assert.Equal(0, cGlobal.ReadUserAppdataRegistryValue(cRegistrySettingsKeyNames.StopResultRosterNag));
                Assert.IsType<frmResultNag>(Assert.Single(TrayTimerTick(oMain)));
            });

            // An NL install: the with-infection pop-up, until never show again.
            cGlobal.SetUserAppdataRegistryValue(NAG_COUNTERS[2], "0", RegistryValueKind.String);
            InTray(6, oMain =>
            {
                string[] arStrings = null;
                frmNLWithInfection_Tray oPopUp = Assert.IsType<frmNLWithInfection_Tray>(Assert.Single(TrayTimerTick(oMain, f =>
                {
                    // Its page's text, given a language's text with places for the count and the details.
                    cGlobal.lRCDic1["FILES_IN_QUARANTINE"] = "{0} found. {1}";
                    arStrings = ((frmNLWithInfection_Tray)f).GetStrings();
                    cGlobal.lRCDic1.Remove("FILES_IN_QUARANTINE");
                    ((frmNLWithInfection_Tray)f).chkDontAskAgain(true);
                    ((frmNLWithInfection_Tray)f).CloseFrm();
                })));
                Assert.False(oPopUp.ShowResults);
                Assert.Equal(new[] { Field<int>(oPopUp, "m_nInfectionsFound") + " found. " + cResourceManager.LoadString("Results_40_Warning_More_Description") }, arStrings);
                Assert.False(cGlobal.cUserExperienceSettings.IsShown_NLInfection_Tray_Nag);
                Assert.False(cGlobal.cRegDetails.IsRegistered);
            });
        }
    }
}
