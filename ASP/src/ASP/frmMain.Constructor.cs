/*
 * Builds the main window and decides, from the arguments in cGlobal.lsCommandLineArgs, whether
 * this process stays open, runs silently, hands over to a standalone executable or exits at once.
 * The constructor resolves the language, loads its resources, creates the screen user controls and
 * stacks them at one position and size inside the form. It then subscribes this form's handlers to
 * the scan engine's events and sets intervals and Elapsed handlers on four of the timers. Much of
 * the state lives in the shared cGlobal object and its registry and scan settings, so step order
 * matters: the language must be known before resources load, and the controls must exist before
 * their events are wired. The other methods switch the file helper registry entry, pause or resume
 * work around sleep and resume, and send first-install requests through a new WebBrowser.
 */
using Microsoft.Win32;
using ScanEngine.Core;
using ScanEngine.Data;
using ScanEngine.Utils;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using ScanEngine;
using ASP.UserControls;
using ASP.Trial_Protection;
using System.Security.Cryptography.X509Certificates;
using System.Web.Services;
using System.Web;
using System.Security.Permissions;
namespace ASP
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// The fields are created outside the try block, so utils exists for the final catch to log
        /// with. Everything after that runs inside one try. An exception at any step skips every
        /// later step, such as adding the screens and wiring the engine events, and is only written
        /// to the log.
        /// </summary>
        public frmMain()
        {
            timerMain = new System.Timers.Timer();
            utils = new CUtils();
            sqliteFunction = new cSQliteFunction();
            oShowProgressTrans = new frmShowTransDialog();
            oSerializer = new cSerializer();
            armadilloHelper = new cArmadilloHelper();

            browserMonitor = new cBrowserMonitor();
            sSelectedMainTab = 1;
            m_CurrentLogName = string.Empty;

            timerTask1 = new System.Timers.Timer();
            timerTask2 = new System.Timers.Timer();
            timerTask3 = new System.Timers.Timer();
            timerTask4 = new System.Timers.Timer();
            COMMAND_LINE_PARAM = new List<string>();
            m_Value1 = 1;
            formsTimer = new System.Windows.Forms.Timer();
            timerTask5 = new System.Timers.Timer();

            try
            {
                InitializeComponent();
                cGlobal.oRegistrySettings.GetSetupType();

                // Both values are reset to 0 only when they hold exactly 7 and 1. Any other
                // combination is left as it is.
                if (cGlobal.oRegistrySettings.IsShowOneTimeCleanNag_EXIT_TRAY == 7 && cGlobal.oRegistrySettings.IsShownedOneTimeNag == 1)
                {
                    cGlobal.oRegistrySettings.IsShowOneTimeCleanNag_EXIT_TRAY = 0;
                    cGlobal.oRegistrySettings.IsShownedOneTimeNag = 0;
                }

                // Reading Handle forces the window handle to be created here. On a 64-bit process
                // ToInt32 can throw OverflowException, and the catch then leaves nMainWindowHandle at its
                // previous value.
                try
                {
                    cGlobal.nMainWindowHandle = Convert.ToUInt32(this.Handle.ToInt32());
                }
                catch (Exception)
                {
                }

                // From here Program.MainForm refers to this form, before any of its screens exist.
                Program.MainForm = this;
                m_bState = false;
                m_ShowSplash = true;
                cGlobal.bHideNotifications = false;
                ProtectionRuntime.Initialize(true);

                // oSettingsUI is created ahead of the other screens because the K1 launch option
                // below calls SetQuickScanSchedular on it.
                oSettingsUI = new UserControls.ucSettings();

                CheckIfWebBrowserControlIsInstalled();

                cGlobal.oScanSettings.ShowGeneralSettings();
                // The languages the lookup below and the language menu choose from.
                SetLanguageDetails();

                // The stored language id selects the current language. A value of 0 picks the
                // entry abbreviated "en", and any other id picks the entry with the same LangId.
                // FirstOrDefault yields null when nothing matches, which is why the zh-CN check at
                // the end tests for null.
                cGlobal.oScanSettings.GetLanguageFromRegistry();
                if (cGlobal.oScanSettings.LanguageID == 0)
                    cGlobal.oScanSettings.CurrentLangSettings = cGlobal.oScanSettings.LanguageDetails.Where(p => p.NameAbbv == "en").FirstOrDefault<cLanguageSettings>();
                else
                    cGlobal.oScanSettings.CurrentLangSettings = cGlobal.oScanSettings.LanguageDetails.Where(p => p.LangId == cGlobal.oScanSettings.LanguageID).FirstOrDefault<cLanguageSettings>();
                // The resource manager is built for the chosen language and loads its strings now.
                // Categories are loaded later, after the splash decision.
                resourceManager = new cResourceManager(cGlobal.oScanSettings.CurrentLangSettings);
                resourceManager.LoadStringsFromIni();

                // Version 6.1 is Windows 7. There, PopulateItems(false) runs on this thread. On
                // any other version, checkPrevsInstance runs on a new foreground thread,
                // concurrently with the rest of the constructor.
                if (Environment.OSVersion.Version.Major == 6 &&
                    Environment.OSVersion.Version.Minor == 1)
                {
                    PopulateItems(false);
                }
                else
                {
                    Thread newthread = new Thread(new ThreadStart(checkPrevsInstance));
                    newthread.Start();
                }

                // This whole block handles launch options and runs only when at least one argument
                // is present. That guarantees lsCommandLineArgs[0] exists further down.
                if (cGlobal.lsCommandLineArgs.Count > 0)
                {
                    COMMAND_LINE_PARAM.Clear();
                    // COMMAND_LINE_PARAM gets its own copy, so clearing lsCommandLineArgs for "c1" below
                    // does not empty it. It is reassigned explicitly afterwards.
                    COMMAND_LINE_PARAM = new List<String>(cGlobal.lsCommandLineArgs);
                    // With InvariantCulture, the layout of MyScanDate does not depend on the
                    // user's culture settings.
                    string MyScanDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                    // Both install dates are written only when the registry has no value yet, so
                    // later launches with arguments keep the first values.
                    if (string.IsNullOrEmpty(cGlobal.oRegistrySettings.Get_AppInstallDate()))
                    {
                        cRegistrySettings.Set_AppInstallDate(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    }
                    if (string.IsNullOrEmpty(cGlobal.oRegistrySettings.Get_FirstAppInstallDate()))
                    {
                        cRegistrySettings.Set_FirstAppInstallDate(MyScanDate);
                    }
                    // List.Contains is case-sensitive, so only the two listed spellings match. K1
                    // schedules the quick scan and clears hnSqs9WxeC, unless IRPO is also present.
                    if (cGlobal.lsCommandLineArgs.Contains("K1") || cGlobal.lsCommandLineArgs.Contains("k1"))
                    {
                        if (!cGlobal.lsCommandLineArgs.Contains("IRPO"))
                        {
                            oSettingsUI.SetQuickScanSchedular();
                            cGlobal.hnSqs9WxeC = false;
                        }
                    }
                    // F1 or f1 only sets VI7qDg1WD6. Nothing else in this method reads it.
                    if (cGlobal.lsCommandLineArgs.Contains("F1") || cGlobal.lsCommandLineArgs.Contains("f1"))
                    {
                        cGlobal.VI7qDg1WD6 = true;
                    }
                    // The U1 and c1 options are honoured only while FOyRAXHNDu is set.
                    if (cGlobal.FOyRAXHNDu)
                    {
                        if (cGlobal.lsCommandLineArgs.Contains("U1") || cGlobal.lsCommandLineArgs.Contains("u1"))
                        {
                            // The first-install download request is sent only when the signature
                            // database version is still 0 and "IRPO" is absent. SendFirstInstallRegistration runs
                            // for every U1 or u1 launch regardless.
                            if (cGlobal.DATABASE_VERSION == 0 && !cGlobal.lsCommandLineArgs.Contains("IRPO"))
                                SendFirstInstallDownloadRequest();
                            SendFirstInstallRegistration(string.Empty);
                        }
                        // c1 replaces the whole argument list with the single entry NO_PARAMS.
                        // After that, no later option check can match an original argument, and
                        // lsCommandLineArgs[0] is NO_PARAMS.
                        if (cGlobal.lsCommandLineArgs.Contains("c1"))
                        {
                            cGlobal.lsCommandLineArgs.Clear();
                            cGlobal.lsCommandLineArgs.Add("NO_PARAMS");
                            cGlobal.bHideNotifications = true;
                            COMMAND_LINE_PARAM = new List<String>(cGlobal.lsCommandLineArgs);
                        }
                    }
                    // /INVOKEDBYCA selects silent mode. It calls KillASPifExists, hides the tray
                    // icon and suppresses the splash, and the options handled in the else branch
                    // are not examined for this launch.
                    if (cGlobal.lsCommandLineArgs.Contains("/INVOKEDBYCA"))
                    {
                        utils.KillASPifExists();
                        cGlobal.bSilentMode = true;
                        notifyIcon.Visible = false;
                        m_ShowSplash = false;
                        // The silent-check timer starts only when "c1" did not set bHideNotifications.
                        timerTask3.Enabled = !cGlobal.bHideNotifications;
                    }
                    else
                    {
                        // SILENT ends the process at once with exit code 1. Environment.Exit
                        // terminates the process, so nothing after it runs.
                        if (cGlobal.lsCommandLineArgs.Contains("SILENT"))
                        {
                            ProtectionRuntime.Initialize(true);
                            Application.Exit();
                            Environment.Exit(1);
                            return;
                        }
                        // /STARTSCAN first hands the complete argument list, joined with single
                        // spaces, to the standalone executable if that file exists, and then
                        // exits. Only when the file is missing does this process keep the scan
                        // itself, in silent mode with the tray icon hidden.
                        if (cGlobal.lsCommandLineArgs.Contains("/STARTSCAN"))
                        {
                            if (File.Exists(utils.GetASPStandAlonePath()))
                            {
                                utils.LaunchASPifExists(string.Join(" ", cGlobal.lsCommandLineArgs.ToArray()));
                                Application.Exit();
                                Environment.Exit(1);
                            }
                            COMMAND_LINE_PARAM = new List<String>(cGlobal.lsCommandLineArgs);
                            cGlobal.bHideNotifications = true;
                            cGlobal.bSilentMode = true;
                            LAUNCHED_FROM_STARTUP = true;
                            notifyIcon.Visible = false;
                            cGlobal.RdpqO8ODFg = true;
                            // This sleep blocks the constructor, and therefore the UI thread, for
                            // nSilentStartScanDelay milliseconds. The log lines on either side record its
                            // start and end.
                            utils.WriteToFile("::GPO BUNDLE SCAN:: START SILENT SLEEP: " + cGlobal.nSilentStartScanDelay);
                            System.Threading.Thread.Sleep(cGlobal.nSilentStartScanDelay);
                            utils.WriteToFile("::GPO BUNDLE SCAN:: STOP SILENT SLEEP: " + cGlobal.nSilentStartScanDelay);
                            m_ShowSplash = false;
                        }
                        else
                        {
                            // The RpcFuncIdentifier members are compared by their ToString names,
                            // so an argument must equal a member name exactly. Any of these three
                            // ends the process with exit code 1 before a window is shown.
                            if (cGlobal.lsCommandLineArgs.Contains(cEnums.RpcFuncIdentifier.eexitscanserverappfunc.ToString()) ||
                                cGlobal.lsCommandLineArgs.Contains(cEnums.RpcFuncIdentifier.eskipstepfunc.ToString()) ||
                                cGlobal.lsCommandLineArgs.Contains(cEnums.RpcFuncIdentifier.estopscanrpcfunc.ToString()))
                            {
                                m_ShowSplash = false;
                                Application.Exit();
                                Environment.Exit(1);
                                return;
                            }
                            else if (cGlobal.lsASOParams.Contains(cGlobal.lsCommandLineArgs[0]))
                            {
                                // When the first argument is one of the lsASOParams entries, only
                                // the splash is suppressed and construction continues normally.
                                m_ShowSplash = false;
                            }
                            else
                            {
                                // The scan-start RPC names are forwarded to the standalone
                                // executable only when its file exists. Otherwise this process
                                // continues with the splash still enabled.
                                if ((cGlobal.lsCommandLineArgs.Contains(cEnums.RpcFuncIdentifier.estartdatabaseupdscanrpcfunc.ToString()) ||
                                    cGlobal.lsCommandLineArgs.Contains(cEnums.RpcFuncIdentifier.estartscschupscanrpcfunc.ToString()) ||
                                    cGlobal.lsCommandLineArgs.Contains(cEnums.RpcFuncIdentifier.estartregscanrpcfunc.ToString()) ||
                                    cGlobal.lsCommandLineArgs.Contains(cEnums.RpcFuncIdentifier.estartquickscanrpcfunc.ToString()) ||
                                    cGlobal.lsCommandLineArgs.Contains(cEnums.RpcFuncIdentifier.estartfullscanrpcfunc.ToString()) ||
                                    cGlobal.lsCommandLineArgs.Contains("/STARTSCAN")) && File.Exists(utils.GetASPStandAlonePath()))
                                {
                                    utils.LaunchASPifExists(string.Join(" ", cGlobal.lsCommandLineArgs.ToArray()));
                                    Application.Exit();
                                    Environment.Exit(1);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With no arguments at all, an existing standalone executable is started
                    // without arguments and this process exits. The window is built only when that
                    // file is absent.
                    if (File.Exists(utils.GetASPStandAlonePath()))
                    {
                        utils.LaunchASPifExists();
                        Application.Exit();
                        Environment.Exit(1);
                    }
                }


                // The splash runs on a background thread, so it cannot keep the process alive on
                // its own. The tray context menu is disabled at the same time.
                if (m_ShowSplash == true)
                {
                    this.Hide();
                    Thread th = new Thread(new ThreadStart(SplashScreen.ShowSplashScreen));
                    th.IsBackground = true;
                    th.Start();
                    NotifyIconContextMenu.Enabled = false;
                }
                // One flag image is appended to imgLanguage for each language, in LanguageDetails
                // order.
                cGlobal.oScanSettings.LanguageDetails.ForEach(delegate (cLanguageSettings Langauge)
                {
                    imgLanguage.Images.Add(Langauge.FlagImage);
                });


                resourceManager.LoadCategoryFromIni();
                LoadLanguageMenu();

                InitializeTrayAnimation();

                // The remaining screens are created only after the launch options have been
                // handled, because processes that exit above never reach this point.
                oHomeUI = new UserControls.ucHome();
                oScanStatus = new UserControls.ucScanStatus();
                oScannerUI = new UserControls.ucScanner();
                oResultScreenUI = new UserControls.ucResultScreen();
                oQuarantineUI = new UserControls.ucQuarantine();
                oFinishUI = new UserControls.ucFinish();
                oCleanerUI = new UserControls.ucCleaner();
                oShieldsUI = new UserControls.ucShields();
                oFinishCleanUI = new UserControls.ucFinishClean();
                oStartupManagerUI = new UserControls.ucStartupManager();
                oProtectionUI = new UserControls.ucProtection();
                oWindowShieldUI = new UserControls.ucWindowShield();
                oInternetShieldI = new UserControls.ucInternetShield();
                oWebProtection = new UserControls.ucWebProtection();
                oUtilityKit = new UserControls.ucUtilityKit();

                this.Text = cGlobal.GetProductNameFromDesc();
                notifyIcon.Text = lbDistribution.Text = "ASP" + " - " + cGlobal.GetProductNameFromDesc();
                // The window starts minimized whatever branch was taken above.
                WindowState = FormWindowState.Minimized;
                GC.Collect();
                this.webMainWindow.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(webMainWindow_DocumentCompleted);

                // Every screen copies oHomeUI's Location and Size, so they lie exactly on top of
                // one another in an 845 by 645 area at 226, 41. oHomeUI must therefore be placed
                // before the others.
                oHomeUI.Location = new Point(226, 41);
                oHomeUI.Size = new Size(845, 645);
                this.Controls.Add(oHomeUI);

                oScanStatus.Location = oHomeUI.Location;
                oScanStatus.Size = oHomeUI.Size;
                this.Controls.Add(oScanStatus);

                oScannerUI.Location = oHomeUI.Location;
                oScannerUI.Size = oHomeUI.Size;
                this.Controls.Add(oScannerUI);

                oSettingsUI.Location = oHomeUI.Location;
                oSettingsUI.Size = oHomeUI.Size;
                this.Controls.Add(oSettingsUI);

                oResultScreenUI.Location = oHomeUI.Location;
                oResultScreenUI.Size = oHomeUI.Size;
                this.Controls.Add(oResultScreenUI);

                oQuarantineUI.Location = oHomeUI.Location;
                oQuarantineUI.Size = oHomeUI.Size;
                this.Controls.Add(oQuarantineUI);

                oFinishUI.Location = oHomeUI.Location;
                oFinishUI.Size = oHomeUI.Size;
                this.Controls.Add(oFinishUI);

                oCleanerUI.Location = oHomeUI.Location;
                oCleanerUI.Size = oHomeUI.Size;
                this.Controls.Add(oCleanerUI);

                oStartupManagerUI.Location = oHomeUI.Location;
                oStartupManagerUI.Size = oHomeUI.Size;
                this.Controls.Add(oStartupManagerUI);

                oProtectionUI.Location = oHomeUI.Location;
                oProtectionUI.Size = oHomeUI.Size;
                this.Controls.Add(oProtectionUI);

                oWindowShieldUI.Location = oHomeUI.Location;
                oWindowShieldUI.Size = oHomeUI.Size;
                this.Controls.Add(oWindowShieldUI);

                oInternetShieldI.Location = oHomeUI.Location;
                oInternetShieldI.Size = oHomeUI.Size;
                this.Controls.Add(oInternetShieldI);

                oWebProtection.Location = oHomeUI.Location;
                oWebProtection.Size = oHomeUI.Size;
                this.Controls.Add(oWebProtection);

                oShieldsUI.Location = oHomeUI.Location;
                oShieldsUI.Size = oHomeUI.Size;
                this.Controls.Add(oShieldsUI);

                oFinishCleanUI.Location = oHomeUI.Location;
                oFinishCleanUI.Size = oHomeUI.Size;
                this.Controls.Add(oFinishCleanUI);

                oUtilityKit.Location = oHomeUI.Location;
                oUtilityKit.Size = oHomeUI.Size;
                this.Controls.Add(oUtilityKit);
                // InitControl is called on seven of the screens, and only after all screens have
                // been added to Controls.
                oHomeUI.InitControl();
                oScanStatus.InitControl();
                oSettingsUI.InitControl();
                oFinishUI.InitControl();
                oFinishCleanUI.InitControl();
                oStartupManagerUI.InitControl();
                oWindowShieldUI.InitControl();
                
                // The scan engine belongs to oScannerUI, so its events can be subscribed only
                // after that control exists. These handlers receive progress, initialisation,
                // completion, update progress and result loading.
                oScannerUI.oScanEngine.oShowScanResultProgressEvent += new cScanEngine.delScanResultProgress(ScannerFoundItemEvent);
                oScannerUI.oScanEngine.oShowScanInitializedEvent += new cScanEngine.delScanInitialized(oScannerUI_BeforeUpdateAll_Event);
                oScannerUI.oScanEngine.oShowScanProgressEvent += new cScanEngine.delScaningProgress(UpdRstScanProgress);
                oScannerUI.oScanEngine.oShowScanFinishedEvent += new cScanEngine.delScanFinished(oScannerUI_AfterUpdateAll_Event);
                oScannerUI.oScanEngine.oShowUpdateProgress += new cScanEngine.delUpdateProgress(ProgressChangedCallBack);
                oScannerUI.oScanEngine.oInitializeScanResultEvent += new cScanEngine.delScanInitializeResultLoad(ScannerStatusEvent);
                oScannerUI.oScanEngine.oScanResultLoadCompleteEvent += new cScanEngine.delScanResultLoadComplete(UpdateThreatsUIElements);

                // Each kind of detection, such as registry, memory, file, cookie, Windows setting
                // or fix-file path, is raised as its own event with its own handler.
                oScannerUI.oScanEngine.oRegistryFoundEventArgs += new cScanEngine.delRegistryInfectionFound(ScannerFoundRegEvent);
                oScannerUI.oScanEngine.oMemoryFoundEventArgs += new cScanEngine.delMemoryInfectionFound(oScannerUI_MemoryDetected_Event);
                oScannerUI.oScanEngine.oFileFoundEventArgs += new cScanEngine.delFileInfectionFound(oScannerUI_FileDetected_Event);
                oScannerUI.oScanEngine.oCookieFoundEventArgs += new cScanEngine.delCookieInfectionFound(oScannerUI_CookieDetected_Event);
                oScannerUI.oScanEngine.oWinSettingsFoundEventArgs += new cScanEngine.delWinSettingInfectionFound(ScannerFoundWindowsSettingsEvent);
                oScannerUI.oScanEngine.oFixFilePathFoundEventArgs += new cScanEngine.delFixFilePathInfectionFound(oScannerUI_MemoryDetectedRegister_Event);

                // Quarantine progress, its completion and the confirmation request for deleting
                // compressed items are routed to the clean handlers.
                oScannerUI.oScanEngine.oShowQuarantineProgressEvent += new cScanEngine.delShowQuarantineProgress(UpdCleanProgress);
                oScannerUI.oScanEngine.oShowQuarantineProgressFinishedEvent += new cScanEngine.delShowQuarantineProgressFinished(OnCleanCompleted);
                oScannerUI.oScanEngine.oAskForCompressedDelConfirmationEvent += new cScanEngine.delAskForCompressedDelConfirmation(oScanEngine_oAskForConfirmationEvent);

                // System.Timers intervals are in milliseconds. An interval of zero or less throws
                // ArgumentException, which the outer catch logs, skipping every later step.
                // Setting Interval does not start a timer. Within this method, only timerTask3 can
                // be enabled, in the /INVOKEDBYCA branch. Elapsed handlers run on thread-pool
                // threads, not on the UI thread.
                timerTask1.Interval = cGlobal.nScheduledScanCheckInterval;
                timerTask1.Elapsed += new ElapsedEventHandler(OnTimerRunScanner_Tick);

                timerTask2.Interval = cGlobal.IOYRO8NmAI;
                timerTask2.Elapsed += new ElapsedEventHandler(timerTask2_Elapsed);

                timerTask3.Interval = cGlobal.nPowerBundleSilentCheckInterval;
                timerTask3.Elapsed += new ElapsedEventHandler(oTimerPowerBundleSilentCheck_Elapsed);

                timerTask4.Interval = cGlobal.nTrayMenuUpdateInterval;
                timerTask4.Elapsed += new ElapsedEventHandler(asynchronousTrayMenuUpdate);

                // Registry settings are saved after all launch options have been applied.
                cGlobal.oRegistrySettings.SaveSettings();
                CleanConfiguratorFolders();
                if (cGlobal.oScanSettings.CurrentLangSettings != null)
                {
                    if (cGlobal.oScanSettings.CurrentLangSettings.NameAbbv.ToString() == "zh-CN")
                    {
                        Convert.ToString(cGlobal.GetUserAppdataRegistryValue("FONT_PASS", String.Empty));
                    }
                }

            }
            catch (System.Exception Ex)
            {
                // Form.ToString includes the type name and the window text, so each log line shows
                // which form failed.
                utils.WriteToFile(string.Format("{0}:{1}", this, Ex.Message));
            }
        }

        /// <summary>
        /// Applies cGlobal.bFileHelperEnabled through a new cFileHelper and records the chosen
        /// state as a DWORD under FILE_HELPER_KEY. If an exception is raised before that write, the
        /// Status value is left unchanged and the error is only logged.
        /// </summary>
        public void SetFileTypehelperSettings()
        {
            try
            {
                cFileHelper oFileHelper = new cFileHelper();
                // When bFileHelperEnabled is set, the unknown-extension entry is added only if it is
                // absent and the system is compatible; otherwise it is removed only if present and
                // compatible. The Status value is written as 1 or 0 in both cases, whatever the
                // compatibility check returned.
                if (cGlobal.bFileHelperEnabled)
                {
                    if (!oFileHelper.CheckIfFileHelperExists() && oFileHelper.CheckCompatibilty())
                    {
                        oFileHelper.AddUnknownFileExtEntry();
                    }
                    cGlobal.SetUserAppdataRegistryValue(cFileHelper.FILE_HELPER_KEY + "//Status", 1, RegistryValueKind.DWord);
                }
                else
                {
                    if (oFileHelper.CheckIfFileHelperExists() && oFileHelper.CheckCompatibilty())
                    {
                        oFileHelper.RemoveUnknownFileExtEntry();
                    }
                    cGlobal.SetUserAppdataRegistryValue(cFileHelper.FILE_HELPER_KEY + "//Status", 0, RegistryValueKind.DWord);
                }
                oFileHelper = null;
            }
            catch (Exception Ex)
            {
                utils.WriteToFile(string.Format("{0}:{1}", this, Ex.Message));
            }
        }
        /// <summary>
        /// Called on power-mode changes. Suspend pauses a running scan and a running update
        /// independently, so both are paused when both are active. Resume releases at most one of
        /// them. Any other mode falls through the switch and does nothing.
        /// </summary>
        private void OnPowerModeChanged(Microsoft.Win32.PowerModeChangedEventArgs PowerStatus)
        {
            try
            {
                // On resume, the code waits 5 seconds and then resumes a running scan first. Only
                // if no scan is running does it resume an update, and only if neither is active
                // does it start bgWorker5. RunWorkerAsync throws if that worker is still busy,
                // and the catch logs it.
                switch (PowerStatus.Mode)
                {
                    case Microsoft.Win32.PowerModes.Resume:
                        // The 5000 ms sleep blocks whichever thread delivered the event before the
                        // window is shown again.
                        Thread.Sleep(5000);
                        ShowWindow();
                        if (cGlobal.IsHomeClientRunning)
                        {
                            oScannerUI.oScanEngine.PauseScan = false;
                        }
                        else if (cGlobal.IsUpdateRunning)
                        {
                            oSettingsUI.oUpdator.Pause = false;
                        }
                        else if (!cGlobal.IsAppBusy())
                        {
                            bgWorker5.RunWorkerAsync();
                        }
                        break;
                    case Microsoft.Win32.PowerModes.Suspend:
                        if (cGlobal.IsHomeClientRunning)
                        {
                            oScannerUI.oScanEngine.PauseScan = true;
                        }
                        if (cGlobal.IsUpdateRunning)
                        {
                            oSettingsUI.oUpdator.Pause = true;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                utils.WriteToFile(string.Format("{0}:{1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Reads FIRST_INSTALL_DLD_URL from the application settings. A missing key becomes an
        /// empty string through Convert.ToString rather than an exception. The URL is passed to
        /// AddTrackingParams with an empty second argument, and a new WebBrowser navigates to the
        /// result.
        /// </summary>
        private void SendFirstInstallDownloadRequest()
        {
            try
            {
                // Nothing is sent unless FOyRAXHNDu is set. bSendBHOLog is raised before navigation
                // starts.
                if (cGlobal.FOyRAXHNDu)
                {
                    cGlobal.bSendBHOLog = true;
                    string URL = cGlobal.AddTrackingParams(Convert.ToString(ConfigurationManager.AppSettings["FIRST_INSTALL_DLD_URL"]), "");
                    WebBrowser webBrowser = new WebBrowser();
                    // The completion handler is attached before Navigate, so a fast completion
                    // cannot be missed.
                    webBrowser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(webBrowser_DocumentCompleted);
                    webBrowser.ScriptErrorsSuppressed = true;
                    webBrowser.Navigate(URL);
                    // The 1000 ms sleep blocks the calling thread. For a U1 launch that is the
                    // constructor's thread.
                    Thread.Sleep(1000);
                }
            }
            catch (Exception Ex)
            {
                utils.WriteToFile(string.Format("{0}:{1}", this, Ex.Message));
            }
        }

        /// <summary>
        /// Follows the same steps as SendFirstInstallDownloadRequest, but uses
        /// FIRST_INSTALL_REG_URL and passes the current LanguageCode to AddTrackingParams. Nothing
        /// is sent unless FOyRAXHNDu is set.
        /// </summary>
        private void SendFirstInstallRegistration(string Action)
        {
            try
            {
                if (cGlobal.FOyRAXHNDu)
                {
                    cGlobal.bSendBHOLog = true;
                    // LanguageCode is read from the scan settings, which the constructor loads
                    // before it reaches the U1 option.
                    string URL = cGlobal.AddTrackingParams(Convert.ToString(ConfigurationManager.AppSettings["FIRST_INSTALL_REG_URL"]), cGlobal.oScanSettings.LanguageCode);
                    WebBrowser webBrowser = new WebBrowser();
                    webBrowser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(webBrowser_DocumentCompleted);
                    webBrowser.ScriptErrorsSuppressed = true;
                    webBrowser.Navigate(URL);
                    Thread.Sleep(1000);
                }
            }
            catch (Exception Ex)
            {
                utils.WriteToFile(string.Format("{0}:{1}", this, Ex.Message));
            }
        }
    }
}
