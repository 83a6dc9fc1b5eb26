/*
 * Hosts the home screen as an embedded WebBrowser page and serves as that page's script bridge.
 * The constructor loads an HTML resource and sets the control itself as ObjectForScripting, so
 * page script calls the public methods here and gets string arrays back. After DocumentCompleted
 * runs the page's HomeLoad, InitControl and loadDetails push localized text, scan history, licence
 * state and bundle-product states into page functions through InvokeScript. The browser-extension
 * probes share the is_*Checked flags and nFFCount with loadDetails, which resets them before
 * probing. After a helper process starts, a five-second timer polls a registry flag and refreshes
 * the browser-cleaner counts until the scan reports done.
 */
namespace ASP.UserControls {
    using System;
    using System.Web;
    using System.Web.Services;
    using System.IO;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Security.Permissions;
    using System.Security.Principal;

    using Microsoft.Win32;

    using System.Runtime.InteropServices;
    using ScanEngine;
    using ScanEngine.Core;

    using ScanEngine.Updator;
    using ScanEngine.Utils;
    using ASP.Classes;
    using System.Drawing.Drawing2D;

    using ASP.UserControls;
    using System.Timers;
    using System.Configuration;

    /// <summary>
    /// ComVisible(true) is needed because the constructor hands this instance to the WebBrowser as
    /// ObjectForScripting, which only accepts a COM-visible object; page script then reaches the
    /// public methods below through window.external.
    /// </summary>
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    [ComVisible(true)]
    public class ucHome : System.Windows.Forms.UserControl {
        #region "Members"
        /// <summary>
        /// Shared helper for the log writes through WriteToFile and for the ASO checks in
        /// loadDetails; most catch blocks in this class log through it instead of rethrowing.
        /// </summary>
        private CUtils oUtility;
        /// <summary>
        /// Registry value name under which ScanBrowserCleaner and ShowBrowserAddons write a launch
        /// marker before starting a helper process; it starts as PTR and is public, so its value at
        /// call time decides which registry value is written.
        /// </summary>
        public string nParam;
        /// <summary>
        /// Set by PBInstalledStates from cGlobal when the RCP or ADU product is Installed or
        /// UnRegistered; any other state leaves the previous value in place.
        /// </summary>
        public string RCP_Link;
        public string ADU_Link;
        public string ASP_Link;

        /// <summary>
        /// Last scan state from the scan log. SetWelcomeScreenStrings stores it and
        /// DateInStringFormat resets it to 0 for out-of-range dates; LoadBaseScanner reads it, and
        /// 0 selects a quick scan.
        /// </summary>
        private int lastScanState = 0;
        /// <summary>
        /// Refreshed by LoadPowerSuiteStrings and read by LaunchRCPLink and LaunchADULink, so a
        /// launch before any refresh acts on the NotInstalled value set in the constructor.
        /// </summary>
        cEnums.PBInstalledState oRCP_InstalledState;
        cEnums.PBInstalledState oADU_InstalledState;

        /// <summary>
        /// Enabled by ScanBrowserCleaner and ShowBrowserAddons only after Process.Start succeeds.
        /// No SynchronizingObject is set, so its Elapsed handler runs on a thread-pool thread. It
        /// turns itself off once the browser scan reports done.
        /// </summary>
        System.Timers.Timer my_Tick;
        /// <summary>
        /// The three probe methods clear these flags when they don't find a browser. loadDetails
        /// resets them to true before probing, sends them to the page's BrowserReRun, and tests two
        /// of them to decide web protection.
        /// </summary>
        bool is_IEchecked;
        bool is_ChromeChecked;
        bool is_OperaChecked;
        /// <summary>
        /// Counts extension markers the probes find; each probe adds at most one per call.
        /// loadDetails resets it to 0 and sends it to TrialMessageLimit for the es language only.
        /// </summary>
        short nFFCount = 0;
        #endregion


        #region "Contructor"
        /// <summary>
        /// Field defaults come first, then InitializeComponent creates webMainWindow, so every
        /// browser setting below has to follow it. The DocumentCompleted handler is attached before
        /// DocumentText is assigned, so the first load already runs HomeLoad. The timer gets its
        /// interval and handler here but stays disabled until a helper process is launched.
        /// </summary>
        public ucHome() {
            oUtility = new CUtils();
            nParam = "PTR";
            RCP_Link = string.Empty;
            ADU_Link = string.Empty;
            ASP_Link = string.Empty;


            oRCP_InstalledState = cEnums.PBInstalledState.NotInstalled;
            oADU_InstalledState = cEnums.PBInstalledState.NotInstalled;

            my_Tick = new System.Timers.Timer();
            is_IEchecked = true;
            is_ChromeChecked = true;
            is_OperaChecked = true;

            InitializeComponent();

            this.webMainWindow.AllowWebBrowserDrop = false;
            this.webMainWindow.IsWebBrowserContextMenuEnabled = true;
            this.webMainWindow.WebBrowserShortcutsEnabled = false;
            // Exposes this control's public methods to page script, which is why the class carries
            // the ComVisible attribute.
            this.webMainWindow.ObjectForScripting = this;
            // Takes cGlobal.bShowWebScriptErrors as it stands for the suppression switch, so a
            // true value hides script error dialogs.
            this.webMainWindow.ScriptErrorsSuppressed = cGlobal.bShowWebScriptErrors;
            this.webMainWindow.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(this.webMainWindow_DocumentCompleted);

            // Assigning DocumentText starts an asynchronous load; Document isn't ready for
            // InvokeScript until DocumentCompleted has fired.
            this.webMainWindow.DocumentText = ASP.Properties.Resources.ASP_2021_home;
            // 5000 ms, so while the timer is enabled my_Tick_Tick refreshes the browser-cleaner
            // counts every five seconds.
            my_Tick.Interval = 5000;
            my_Tick.Elapsed += new ElapsedEventHandler(my_Tick_Tick);
        }
        #endregion

        #region "Function"
        /// <summary>
        /// Function for calling js loading functions
        /// </summary>
        public void InitControl() {
            // Both script calls run before the Parent cast, so if the control isn't hosted
            // directly in frmMain the toggles are still set, the cast throws, the key hook is
            // skipped and the failure is logged.
            try {
                this.webMainWindow.Document.InvokeScript("StartupProtectionInit", SetStartupProtectionStringsDefault());
                this.webMainWindow.Document.InvokeScript("WebProtectionInit", SetWebProtectionStringsDefault());
                // Forwards key presses to frmMain's handler; every call to InitControl adds one
                // more subscription.
                this.webMainWindow.PreviewKeyDown += new PreviewKeyDownEventHandler(((frmMain)Parent).webMainWindow_PreviewKeyDown);
            }
            catch (Exception ex) {
                oUtility.WriteToFile(string.Format("{0}:InitControl->Failed:Ex={1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Builds the positional array that loadDetails passes to the page's SetHomeStrings. The
        /// page reads each text by index, so adding or removing an Add shifts every later slot.
        /// Each conditional below adds exactly one entry, which keeps positions fixed. On any
        /// exception the catch stays silent and the partial list gathered so far is returned.
        /// </summary>
        public string[] GetStringsHome() {
            List<string> strTextList = new List<string>();
            try {
                strTextList.Add(cResourceManager.LoadString("str_BRw_Upddates"));
                strTextList.Add(cResourceManager.LoadString("UpdatesAvailable_H"));
                strTextList.Add(cResourceManager.LoadString("UpdatesAvailable_D"));

                // The last scan log is read once, and its FoundItem drives two slots. A FoundItem
                // that doesn't convert to an integer throws and ends the list at this point.
                cLastScanLogDetails oCurrentScanLogDetails = cGlobal.oScanSettings.ShowLastScanLogDetails();

                // FoundItem of 1 or more is treated as "items found". A count of 0 picks the
                // "none" text.
                if (Convert.ToInt32(oCurrentScanLogDetails.FoundItem) >= 1) {
                    strTextList.Add(cResourceManager.LoadString("BullFound_0_Suggested_D"));
                }
                else {
                    strTextList.Add(cResourceManager.LoadString("BullFound_0_None_D"));
                }

                // Expiry is tested before the hours check: an expired licence always gets
                // ExpiredPC_H, and only an unexpired one is split at 24 hours. For example, 10
                // hours gives ClosedWithin24hrs_H and 30 hours gives Closed24hrs_H.
                if (cGlobal.cRegDetails.IsExpired) {
                    strTextList.Add(cResourceManager.LoadString("ExpiredPC_H"));
                }
                else if (frmMain.ParseDateToTimeInHours() < 24) {
                    strTextList.Add(cResourceManager.LoadString("ClosedWithin24hrs_H"));
                }
                else {
                    strTextList.Add(cResourceManager.LoadString("Closed24hrs_H"));
                }

                strTextList.Add(cResourceManager.LoadString("Expiry_NotMaintained_D"));
                strTextList.Add(cResourceManager.LoadString("OffersToOffers_Head"));
                strTextList.Add(cResourceManager.LoadString("Expiry_NotMaintained_Sug_D"));

                // Same 24-hour threshold as above, computed again through a second
                // ParseDateToTimeInHours call.
                if (frmMain.ParseDateToTimeInHours() < 24) {
                    strTextList.Add(cResourceManager.LoadString("BullFound_1_NoOffer_D"));
                }
                else {
                    strTextList.Add(cResourceManager.LoadString("BullFound_0_None_D"));
                }

                strTextList.Add(cResourceManager.LoadString("BullEvery24hr_D"));

                strTextList.Add(cResourceManager.LoadString("str_BRw_ASo"));
                strTextList.Add(cResourceManager.LoadString("str_BRw_YTS"));
                strTextList.Add(cResourceManager.LoadString("str_BRw_WAn"));
                strTextList.Add(cResourceManager.LoadString("str_BRw_Utl"));

                strTextList.Add(cResourceManager.LoadString("SysCrashMsg_SD_D"));
                strTextList.Add(cResourceManager.LoadString("BullScan_SS_D"));

                // These two reuse the earlier update texts in upper case to fill separate slots.
                strTextList.Add(cResourceManager.LoadString("UpdatesAvailable_H").ToUpper());
                strTextList.Add(cResourceManager.LoadString("UpdatesAvailable_D").ToUpper());
                strTextList.Add(cResourceManager.LoadString("UpdatesAvailable_Details"));

                strTextList.Add(cResourceManager.LoadString("BullNotScanned_Suggested_Next_SD_D"));

                strTextList.Add(cResourceManager.LoadString("BullIF_H"));
                strTextList.Add(cResourceManager.LoadString("BullIF_D"));

                strTextList.Add(cResourceManager.LoadString("BullScanned_NOTConnected_SD_D"));
                strTextList.Add(cResourceManager.LoadString("BullScanned_NOT_SD_D"));

                strTextList.Add(cResourceManager.LoadString("Buy_Btn"));

                if (Convert.ToInt32(oCurrentScanLogDetails.FoundItem) >= 1) {
                    // The trailing space on this entry and on several later ones is part of the
                    // text sent to the page.
                    strTextList.Add(cResourceManager.LoadString("Found_SD_Sugg_H") + " ");
                }
                else {
                    strTextList.Add(cResourceManager.LoadString("NotFound_SD_H") + " ");
                }

                strTextList.Add(cResourceManager.LoadString("Webcleaner_trialmessage2") + " ");

                strTextList.Add(cResourceManager.LoadString("str_Not_Scan_SD_D"));
                strTextList.Add(cResourceManager.LoadString("BullNOT_scan_H"));
                strTextList.Add(cResourceManager.LoadString("BullNOT_scan_D"));

                strTextList.Add(cResourceManager.LoadString("Copyright"));
                strTextList.Add(cResourceManager.LoadString("ExSanTroj_SD"));

                strTextList.Add(cResourceManager.LoadString("ExpiredPC_D"));

                strTextList.Add(cResourceManager.LoadString("Threats_H"));
                strTextList.Add(cResourceManager.LoadString("BullRF_D"));

                strTextList.Add(cResourceManager.LoadString("str_Nxt_Common_D") + " ");

                strTextList.Add(cResourceManager.LoadString("log_debugg_snapshot"));

                strTextList.Add(cResourceManager.LoadString("Continue_SD_D") + " ");

                strTextList.Add(cResourceManager.LoadString("Exit_N"));
                strTextList.Add(cResourceManager.LoadString("DDChkB_01"));
                strTextList.Add(cResourceManager.LoadString("BHT_Appt_H"));
                strTextList.Add(cResourceManager.LoadString("BullSchedule_SD_D"));

                // Together the three tests cover every registered and expired combination, so
                // exactly one status line is added. Each line ends with a space and the
                // application version, for example the TrialStatus text followed by the version.
                if (!cGlobal.cRegDetails.IsRegistered) {
                    string strText = "";
                    strText = cResourceManager.LoadString("TrialStatus");

                    strTextList.Add(string.Format("{0} {1}", strText, cGlobal.GetApplicationVersion()));
                }
                else if (cGlobal.cRegDetails.IsRegistered && !cGlobal.cRegDetails.IsExpired) {
                    strTextList.Add(string.Format("{0} {1}", cResourceManager.LoadString("RegisteredStatus"), cGlobal.GetApplicationVersion()));
                }
                else if (cGlobal.cRegDetails.IsRegistered && cGlobal.cRegDetails.IsExpired) {
                    strTextList.Add(string.Format("{0} {1}", cResourceManager.LoadString("Expired_Be_Reviewed_OR"), cGlobal.GetApplicationVersion()));
                }

                strTextList.Add(cResourceManager.LoadString("BullScan_Aleart_YN"));
            }
            catch (Exception) {

            }

            return strTextList.ToArray();
        }

        /// <summary>
        /// Builds the second positional array for the page. Unlike the other builders it has no try
        /// block, so a resource or cGlobal failure propagates to the script caller instead of
        /// returning a partial list.
        /// </summary>
        public string[] GetStrings() {
            List<string> strTextList = new List<string>();
            strTextList.Add(cResourceManager.LoadString("BullScan_H"));
            strTextList.Add(cResourceManager.LoadString("BullScanWP_H"));
            strTextList.Add(cResourceManager.LoadString("BullScan_SS_H"));
            strTextList.Add(cResourceManager.LoadString("BullScan_Cs_D"));
            strTextList.Add(cResourceManager.LoadString("BullScanned_D"));
            strTextList.Add(cResourceManager.LoadString("BullSchedule_SD_D"));

            strTextList.Add(cResourceManager.LoadString("ClosedWithin24hrs_H"));

            strTextList.Add(cResourceManager.LoadString("Footer_Last_Scan_Result_Status_L"));

            strTextList.Add(cResourceManager.LoadString("BullErrScan_H"));

            strTextList.Add(cResourceManager.LoadString("SetSch_SP_UPPER"));
            strTextList.Add(cResourceManager.LoadString("BullMPS_D"));
            strTextList.Add(cResourceManager.LoadString("BullMPS_H"));
            strTextList.Add(cResourceManager.LoadString("BullDatabase_D"));
            // NW_Fixed_Count is a format string whose first placeholder receives the ObjectsFixed
            // service value; 0 is the fallback passed to GetServiceValue.
            strTextList.Add(String.Format(cResourceManager.LoadString("NW_Fixed_Count"), Convert.ToString(cGlobal.GetServiceValue("ObjectsFixed", "0"))));
            strTextList.Add(cResourceManager.LoadString("BullsERRORDatabase_D"));
            strTextList.Add(cResourceManager.LoadString("BullDatabase_H"));
            strTextList.Add(cResourceManager.LoadString("BullSSLE_D"));
            strTextList.Add(cResourceManager.LoadString("BullSSLE_H"));
            // Empty entry that holds a slot in the positional layout.
            strTextList.Add(string.Empty);
            strTextList.Add(cResourceManager.LoadString("ExpiredPC_H"));

            // Both branches add two entries, so later indexes don't change. Only an unregistered
            // copy with DaysLeft of 0 or less gets the trial texts; a registered copy with
            // DaysLeft 0, for example, gets the activation texts.
            if (cGlobal.cRegDetails.DaysLeft <= 0 && !cGlobal.cRegDetails.IsRegistered) {
                strTextList.Add(cResourceManager.LoadString("TrialTitle"));
                strTextList.Add(cResourceManager.LoadString("TrialExpirin01"));
            }
            else {
                strTextList.Add(cResourceManager.LoadString("Activateproduct_R"));
                strTextList.Add(cResourceManager.LoadString("ActivateLicenseHead"));
            }

            strTextList.Add(cResourceManager.LoadString("Webcleaner_title"));

            // Either branch adds three entries. The first set needs both the
            // NL_ONE_TIME_EMAIL_REGISTER setup type and the en language; any other combination
            // gets the offline activation texts.
            if (cGlobal.SetupType == cEnums.eSetupType.NL_ONE_TIME_EMAIL_REGISTER && cGlobal.oScanSettings.CurrentLangSettings.NameAbbv == "en") {
                strTextList.Add(cResourceManager.LoadString("ActivateAccPrompt1"));
                strTextList.Add(cResourceManager.LoadString("TrialExpirin01"));
                strTextList.Add(cResourceManager.LoadString("ActivateLicenseNow"));
            }
            else {
                strTextList.Add(cResourceManager.LoadString("Activateproduct"));
                strTextList.Add(cResourceManager.LoadString("ActivateLicenseHead"));
                strTextList.Add(cResourceManager.LoadString("ActivateLicenseOffline"));
            }

            strTextList.Add(cResourceManager.LoadString("ExpiredPC_D"));
            strTextList.Add(cResourceManager.LoadString("TrialExpirin02"));
            strTextList.Add(cResourceManager.LoadString("BullMP_Htm"));
            strTextList.Add(cResourceManager.LoadString("BullASo"));
            strTextList.Add(cResourceManager.LoadString("BullYTS_H"));
            strTextList.Add(cResourceManager.LoadString("Exprired_lbl_1_H"));
            strTextList.Add(cResourceManager.LoadString("cannot_edit"));
            strTextList.Add(cResourceManager.LoadString("BullRCP_H"));
            strTextList.Add(cResourceManager.LoadString("BullRCP_D"));
            strTextList.Add(cResourceManager.LoadString("BullRCP_N"));
            strTextList.Add(cResourceManager.LoadString("BullADU_H"));
            strTextList.Add(cResourceManager.LoadString("BullADU_D"));
            strTextList.Add(cResourceManager.LoadString("BullADU_N"));
            strTextList.Add(cResourceManager.LoadString("BullASP_H"));
            strTextList.Add(cResourceManager.LoadString("BullASP_D"));
            strTextList.Add(cResourceManager.LoadString("BullASP_N"));
            strTextList.Add(cResourceManager.LoadString("BullASO_H"));
            strTextList.Add(cResourceManager.LoadString("BullASO_D"));
            strTextList.Add(cResourceManager.LoadString("BullASO_N"));
            strTextList.Add(cResourceManager.LoadString("BullDPF_H"));
            strTextList.Add(cResourceManager.LoadString("BullDPF_D"));
            strTextList.Add(cResourceManager.LoadString("BullDPF_N"));
            strTextList.Add(cResourceManager.LoadString("BullRScanner_D"));
            strTextList.Add(cResourceManager.LoadString("BullRScanner_N"));
            strTextList.Add(cResourceManager.LoadString("BullRScanner_H"));

            return strTextList.ToArray();
        }




        /// <summary>
        /// Refreshes the RCP and ADU install states into the shared fields and builds the
        /// positional bundle texts. It also calls the page's LoadPowerSuiteData before returning,
        /// so the page gets the three flags before loadDetails passes the returned strings to
        /// LoadPowerSuiteStrings.
        /// </summary>
        public string[] LoadPowerSuiteStrings() {
            List<string> strTextList = new List<string>();
            try {
                // Reset before the out-parameter calls, so a failure before they write the fields
                // leaves NotInstalled instead of the state from an earlier refresh.
                oRCP_InstalledState = cEnums.PBInstalledState.NotInstalled;
                oADU_InstalledState = cEnums.PBInstalledState.NotInstalled;

                int nRCP_ModuleId = 0;
                int nADU_ModuleId = 0;

                cGlobal.oScanSettings.GetRCPDetails(out oRCP_InstalledState, out nRCP_ModuleId);
                cGlobal.oScanSettings.GetADUDetails(out oADU_InstalledState, out nADU_ModuleId);

                strTextList.Add(cResourceManager.LoadString("BullRCP_H"));
                strTextList.Add(cResourceManager.LoadString("BullRCP_D"));

                // PBInstalledStates adds two texts for each handled state and also fills RCP_Link
                // or ADU_Link for the Installed and UnRegistered states.
                strTextList.AddRange(this.PBInstalledStates(oRCP_InstalledState, cEnums.ePBProducts.RegCleanPro));

                strTextList.Add(cResourceManager.LoadString("BullADU_H"));
                strTextList.Add(cResourceManager.LoadString("BullADU_D"));

                strTextList.AddRange(this.PBInstalledStates(oADU_InstalledState, cEnums.ePBProducts.DriverUpdater));

                strTextList.Add(cResourceManager.LoadString("BullASP_H"));
                strTextList.Add(cResourceManager.LoadString("BullASP_D"));

                // The defaults cover a registered, unexpired licence; the branches below replace
                // both keys for unregistered copies and for registered but expired ones.
                string msgtoCompleteProduct = "BullASP_Reg_D";
                string headtoCompleteProduct = "BullASP_Reg_H";

                if (!cGlobal.cRegDetails.IsRegistered) {
                    msgtoCompleteProduct = "BullASP_LoadNotReg_D";
                    headtoCompleteProduct = "BullASP_LoadNotReg_H";
                }
                else if (cGlobal.cRegDetails.IsRegistered && cGlobal.cRegDetails.IsExpired) {
                    msgtoCompleteProduct = "TrialExpirin01";
                    headtoCompleteProduct = "ExpiredPC_H";
                }

                strTextList.Add(cResourceManager.LoadString(msgtoCompleteProduct));
                strTextList.Add(cResourceManager.LoadString(headtoCompleteProduct));

                strTextList.Add(cResourceManager.LoadString("BullASO_H"));
                strTextList.Add(cResourceManager.LoadString("BullASO_D"));

                strTextList.Add(cResourceManager.LoadString("BullDPF_H"));

                // The three flags are, in order: RCP registered, ADU registered, and this product
                // registered and not expired.
                this.webMainWindow.Document.InvokeScript("LoadPowerSuiteData", new object[] {
                    oRCP_InstalledState == cEnums.PBInstalledState.Registered, 
                    oADU_InstalledState == cEnums.PBInstalledState.Registered,
                    cGlobal.cRegDetails.IsRegistered && !cGlobal.cRegDetails.IsExpired
                });
            }
            catch (Exception ex) {
                oUtility.WriteToFile(string.Format("{0}:LoadPowerSuiteStrings->Failed:Ex={1}", this, ex.Message));
            }

            return strTextList.ToArray();
        }

        /// <summary>
        /// Fixed set of thirteen texts for the ASO offer panel. When the offer branch of
        /// loadDetails runs, this list goes to the same LoadPowerSuiteStrings page function instead
        /// of the bundle list.
        /// </summary>
        public string[] LoadASOStrings() {
            List<string> strTextList = new List<string>();
            try {
                strTextList.Add(cResourceManager.LoadString("BullDontRecsc_D"));
                strTextList.Add(cResourceManager.LoadString("BullASO_H"));
                strTextList.Add(cResourceManager.LoadString("BullASO_N"));

                strTextList.Add(cResourceManager.LoadString("BullASo_1"));
                strTextList.Add(cResourceManager.LoadString("BullASo_2"));
                strTextList.Add(cResourceManager.LoadString("BullASo_3"));

                strTextList.Add(cResourceManager.LoadString("Window_Titlebar_Text4"));
                strTextList.Add(cResourceManager.LoadString("Window_Titlebar_Text6"));
                strTextList.Add(cResourceManager.LoadString("Window_Titlebar_Text8"));

                strTextList.Add(cResourceManager.LoadString("BullASO_D"));

                strTextList.Add(cResourceManager.LoadString("AutoScanNagOption1_D"));
                strTextList.Add(cResourceManager.LoadString("AutoScanNagOption2_D"));
                strTextList.Add(cResourceManager.LoadString("AutoScanNagOption3_D"));
            }
            catch (Exception ex) {
                oUtility.WriteToFile(string.Format("{0}:LoadASOStrings->Failed:Ex={1}", this, ex.Message));
            }

            return strTextList.ToArray();
        }


        /// <summary>
        /// Twelve texts in fixed order; DefinitionHead and DPF_Enable_BTN each fill two separate
        /// slots.
        /// </summary>
        public string[] LoadDPFStrings() {
            List<string> strTextList = new List<string>();

            try {
                strTextList.Add(cResourceManager.LoadString("DPF_Title_D"));
                strTextList.Add(cResourceManager.LoadString("DPF_Enable_BTN"));
                strTextList.Add(cResourceManager.LoadString("DefinitionHead"));
                strTextList.Add(cResourceManager.LoadString("UTrusted_H"));

                strTextList.Add(cResourceManager.LoadString("DPF_uptodate_D"));
                strTextList.Add(cResourceManager.LoadString("DPF_Errordb_D"));
                strTextList.Add(cResourceManager.LoadString("DPF_Nodb_D"));
                strTextList.Add(cResourceManager.LoadString("DPF_D"));
                strTextList.Add(cResourceManager.LoadString("DPF_uptodate"));
                strTextList.Add(cResourceManager.LoadString("DefinitionHead"));
                strTextList.Add(cResourceManager.LoadString("DPF_Enable_BTN"));
                strTextList.Add(cResourceManager.LoadString("DPF_Title_H"));
            }
            catch (Exception ex) {
                oUtility.WriteToFile(string.Format("{0}:LoadDPFStrings->Failed:Ex={1}", this, ex.Message));
            }

            return strTextList.ToArray();
        }

        /// <summary>
        /// Maps one product's install state to a pair of texts, label first and button second. A
        /// state without a case adds nothing, which leaves the caller's positional list two entries
        /// short. The Installed and UnRegistered cases also refresh the product's link field.
        /// </summary>
        public List<string> PBInstalledStates(ScanEngine.Core.cEnums.PBInstalledState oInstalledState, ScanEngine.Core.cEnums.ePBProducts oProducts) {
            List<string> strTextList = new List<string>();

            try {
                switch (oInstalledState) {
                    case cEnums.PBInstalledState.Installed:
                        strTextList.Add(cResourceManager.LoadString("str_Ok_Label1"));
                        strTextList.Add(cResourceManager.LoadString("Load_lbl_2"));
                        // Only RegCleanPro and DriverUpdater have link fields; any other product
                        // skips the assignment.
                        switch (oProducts) {
                            case cEnums.ePBProducts.RegCleanPro:
                                this.RCP_Link = cGlobal.GetRCPLinkInstalled();
                                break;
                            case cEnums.ePBProducts.DriverUpdater:
                                this.ADU_Link = cGlobal.GetADULinkInstalled();
                                break;
                        }
                        break;
                    case cEnums.PBInstalledState.NotInstalled:
                        strTextList.Add(cResourceManager.LoadString("str_Not_Install_Label"));
                        strTextList.Add(cResourceManager.LoadString("Common_Get_Free_BTN"));
                        break;
                    case cEnums.PBInstalledState.Registered:
                        strTextList.Add(cResourceManager.LoadString("Load_lbl_2"));
                        strTextList.Add(cResourceManager.LoadString("Load_Active_BTN"));
                        break;
                    case cEnums.PBInstalledState.UnRegistered:
                        strTextList.Add(cResourceManager.LoadString("str_UnRegistered"));
                        strTextList.Add(cResourceManager.LoadString("Load_lbl_4"));
                        switch (oProducts) {
                            case cEnums.ePBProducts.RegCleanPro:
                                this.RCP_Link = cGlobal.GetRCPLinkInstalled();
                                break;
                            case cEnums.ePBProducts.DriverUpdater:
                                this.ADU_Link = cGlobal.GetADULinkInstalled();
                                break;
                        }
                        break;
                    case cEnums.PBInstalledState.Expired:
                        strTextList.Add(cResourceManager.LoadString("ActivateLicenseHead"));
                        strTextList.Add(cResourceManager.LoadString("Load_lbl_4"));
                        break;
                }
            }
            catch (Exception ex) {
                oUtility.WriteToFile(string.Format("{0}:PBInstalledStates->Failed:Ex={1}", this, ex.Message));
            }

            return strTextList;
        }

        /// <summary>
        /// Acts on the state last stored by LoadPowerSuiteStrings. NotInstalled opens a wait dialog
        /// for en or downloads directly for other languages; UnRegistered and Expired launch their
        /// cGlobal pages; any other state does nothing. Exceptions are swallowed without logging.
        /// </summary>
        public void LaunchRCPLink() {
            try {
                if (oRCP_InstalledState == cEnums.PBInstalledState.NotInstalled) {
                    if (cGlobal.oScanSettings.LanguageCode == "en") {
                        ASP.Nags.frmPB_InnerDLG frmWait = new ASP.Nags.frmPB_InnerDLG("str_Pb_ASO_Wait_Message");
                        ((frmMain)this.Parent).Progress_Show(frmWait, true);
                    }
                    else {
                        ((frmMain)this.Parent).DownloadPowerBundleUpdates(cEnums.ePBProducts.RegCleanPro);
                    }
                }
                else if (oRCP_InstalledState == cEnums.PBInstalledState.UnRegistered || oRCP_InstalledState == 0) {
                    // The comparison with 0 also sends the enum's zero-valued member here, unless
                    // that member is NotInstalled, which is tested first.
                    cGlobal.LaunchRCPUnRegisteredProduct();
                }
                else if (oRCP_InstalledState == cEnums.PBInstalledState.Expired) {
                    cGlobal.LaunchRCPExpiredProduct();
                }
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// Same decision as LaunchRCPLink, applied to the ADU product. It has no try block, so a
        /// failed cast of Parent or a failed launch reaches the script caller.
        /// </summary>
        public void LaunchADULink() {
            if (oADU_InstalledState == cEnums.PBInstalledState.NotInstalled) {
                if (cGlobal.oScanSettings.LanguageCode == "en") {
                    ASP.Nags.frmPB_InnerDLG frmWait = new ASP.Nags.frmPB_InnerDLG("str_PB_ADU_Wait_Message");
                    ((frmMain)this.Parent).Progress_Show(frmWait, true);
                }
                else {
                    ((frmMain)this.Parent).DownloadPowerBundleUpdates(cEnums.ePBProducts.DriverUpdater);
                }
            }
            else if (oADU_InstalledState == cEnums.PBInstalledState.UnRegistered || oADU_InstalledState == 0) {
                // As in LaunchRCPLink, the zero-valued member also takes this branch unless it is
                // NotInstalled.
                cGlobal.LaunchADUUnRegisteredProduct();
            }
            else if (oADU_InstalledState == cEnums.PBInstalledState.Expired) {
                cGlobal.LaunchADUExpiredProduct();
            }
        }

        /// <summary>
        /// A registered, unexpired licence fails both tests, and nothing opens.
        /// </summary>
        public void LaunchASPLink() {
            if (!cGlobal.cRegDetails.IsRegistered) {
                cGlobal.LaunchASPUnregisteredProduct();
            }
            else if (cGlobal.cRegDetails.IsExpired) {
                cGlobal.LaunchASPPurchasingPage();
            }
        }

        /// <summary>
        /// Delegates to frmMain; the cast throws if Parent is any other control type.
        /// </summary>
        public void LaunchASOLink() {
            ((frmMain)this.Parent).DownloadPowerBundleUpdates(cEnums.ePBProducts.ASO);
        }

        public void LaunchDPFLink() {
            ((frmMain)this.Parent).DownloadPowerBundleUpdates(cEnums.ePBProducts.DPF);
        }

        /// <summary>
        /// Opens the settings screen first so the custom-scan tab and radio-button handlers act on
        /// the settings UI; the arguments 5, 5 and true go to frmMain as they stand.
        /// </summary>
        public void ShowCustomScanner() {
            ((frmMain)this.Parent).ShowScreen(5, 5, true);
            ((frmMain)this.Parent).oSettingsUI.cTabCustomScan_Click();
            ((frmMain)this.Parent).oSettingsUI.rbCustomScan_Click(this, null);
        }

        public void ShowReScanner()
        {
            ((frmMain)this.Parent).ShowScreen(5, 5, true);
        }

        /// <summary>
        /// Runs after each completed load. The injected script and stylesheet go in before HomeLoad
        /// so the page starts with them applied, and HomeLoad receives the current language
        /// abbreviation.
        /// </summary>
        private void webMainWindow_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e) {
            DisableMouseSelection();
            this.webMainWindow.Document.InvokeScript("HomeLoad", new string[] { cGlobal.oScanSettings.CurrentLangSettings.NameAbbv });
        }
        #endregion

        #region "Home Controls"

        /// <summary>
        /// Main refresh of the home page. It resets the browser flags and nFFCount before any probe
        /// runs, then pushes the home, welcome and offer texts. It then runs the extension probes
        /// through ShowSadButton and uses their results and flags to drive the browser-selection
        /// and web-protection parts of the page.
        /// </summary>
        public void loadDetails() {
            is_IEchecked = true;
            is_ChromeChecked = true;
            is_OperaChecked = true;
            this.webMainWindow.Document.InvokeScript("SetRCPLanguage", new string[] { cGlobal.oScanSettings.CurrentLangSettings.NameAbbv });

            // Startup-protection texts are pushed again here. SetStartupProtectionStringsDefault
            // reloads the general settings, so the toggle matches the saved AutoLaunch.
            this.webMainWindow.Document.InvokeScript("StartupProtectionInit", SetStartupProtectionStringsDefault());

            this.nFFCount = 0;

            // The ASO offer branch needs ASO absent, nags allowed and ShowASOOffer true, and it
            // sends the ASO texts. In the other branch the bundle texts are sent only when
            // ShowPowerBundleOffers is on and ASO is absent, so an installed ASO, for example,
            // sends neither.
            if (!this.oUtility.DoesASOExists() && cGlobal.DisplayNags && this.oUtility.ShowASOOffer()) {
                this.webMainWindow.Document.InvokeScript("SetHomeStrings", this.GetStringsHome());

                this.webMainWindow.Document.InvokeScript("WelcomeScreenInit", this.SetWelcomeScreenStrings());

                this.webMainWindow.Document.InvokeScript("LoadPowerSuiteStrings", this.LoadASOStrings());
            }
            else {
                this.webMainWindow.Document.InvokeScript("SetHomeStrings", this.GetStringsHome());

                this.webMainWindow.Document.InvokeScript("WelcomeScreenInit", this.SetWelcomeScreenStrings());

                if (cGlobal.ShowPowerBundleOffers && !oUtility.DoesASOExists()) {
                    this.webMainWindow.Document.InvokeScript("LoadPowerSuiteStrings", this.LoadPowerSuiteStrings());
                }
            }


            // Each status starts true, and ShowSadButton clears those whose probe returns true.
            // Its first parameter receives the IsFireFoxSADInstalled result, so IEStatus carries
            // that probe's outcome here.
            bool IEStatus = true;
            bool Chromestatus = true;
            bool Operastatus = true;
            // Set before ShowBrowserCleanTab runs below, which leaves blShowBrowserPrerequisites
            // as the only input that decides its result.
            cGlobal.IsSAD_Paid = true;


            // StopSad.uz in the application data folder goes to IsShowNag with STOP_ALL_ADS; the
            // result decides whether the entitlement value is read below.
            string path = Path.Combine(this.oUtility.getAppDataApplicationPath(), "StopSad.uz");
            cGlobal.isSAD_IAPEnabled = Program.MainForm.oSettingsUI.oUpdator.IsShowNag(path, cEnums.eNag.STOP_ALL_ADS);

            ShowSadButton(ref IEStatus, ref Chromestatus, ref Operastatus);

            // When isSAD_IAPEnabled is false, isSadTabEnabled keeps the value it already had.
            if (cGlobal.isSAD_IAPEnabled) {
                cGlobal.isSadTabEnabled = Convert.ToBoolean(cGlobal.GetSAD_IAPStatusValue_Mix_Non_Service("IAP_Entitlement_fifteen"));
            }

            if (cGlobal.isSadTabEnabled) {
                webMainWindow.Document.InvokeScript("BrowserSelectionStatus", new string[] { "True" });

                // When IsChromeSADInstalled and IsOperaSADInstalled both return true, BrowserReRun
                // gets a single False. Otherwise it gets six strings, each lowercase true or
                // false: the three statuses, then the three checked flags.
                if (Chromestatus == false && Operastatus == false) {
                    webMainWindow.Document.InvokeScript("BrowserReRun", new String[] { "False" });
                }
                else {
                    webMainWindow.Document.InvokeScript("BrowserReRun", new string[] {
						IEStatus == true ? "true":"false", 
						Chromestatus == true ? "true" :"false",
						Operastatus == true ? "true": "false",is_IEchecked == true ? "true" : "false",
						is_ChromeChecked == true ? "true" : "false",
						is_OperaChecked == true ? "true" : "false"});


                    // Only the es language receives the marker count; for example, two probes
                    // finding their marker sends 2.
                    if (cGlobal.oScanSettings.LanguageCode == "es") {
                        webMainWindow.Document.InvokeScript("TrialMessageLimit", new string[] { Convert.ToString(nFFCount) });
                    }
                }
            }
            else {
                webMainWindow.Document.InvokeScript("BrowserSelectionStatus", new string[] { "False" });
            }

            webMainWindow.Document.InvokeScript("BrowserCheckBoxEnable", new string[] { (ShowBrowserCleanTab() ? "true" : "false") });

            // When both is_ChromeChecked and is_OperaChecked were cleared, meaning neither probe
            // found its browser, web protection is set to 0 and the activation block is hidden.
            // Otherwise web protection is set to 1 only if it hasn't been toggled through
            // SetWebProtectionStrings, and the dismiss block is shown.
            if (!is_ChromeChecked && !is_OperaChecked) {
                cGlobal.oProtectionSettings.WebProtectionSetting = 0;
                webMainWindow.Document.GetElementById("divActivate").Style = "display:none";
            }
            else {
                if (cGlobal.IsWebProtectionChanged == false) {
                    cGlobal.oProtectionSettings.WebProtectionSetting = 1;
                    // The returned texts aren't sent to the page; the call only reads the setting.
                    this.SetWebProtectionStringsDefault();
                }

                webMainWindow.Document.GetElementById("RCPFeatureDetailsDismiss").Style = "display:block";
            }

            // Runs after either branch, so the setting leaves this method at 0 whatever was chosen
            // above.
            cGlobal.oProtectionSettings.WebProtectionSetting = 0; // turn off WP lock
            webMainWindow.Document.GetElementById("divOnlineASP").Style = "display:none";
        }

        /// <summary>
        /// True only when both cGlobal.IsSAD_Paid and blShowBrowserPrerequisites are set; the try
        /// only guards reading them.
        /// </summary>
        public bool ShowBrowserCleanTab() {
            bool r = false;
            try {
                if (cGlobal.IsSAD_Paid && cGlobal.blShowBrowserPrerequisites) {
                    r = true;
                }
            }
            catch (Exception ex) {
                oUtility.WriteToFile(String.Format("ShowBrowserCleanTab->Failed:Ex={0}", ex.Message));
            }

            return r;
        }

        public void CleanSpywares() {
            ((frmMain)this.Parent).CleanSpywares();
        }

        public void LoadBaseLastScanResults() {
            ((frmMain)this.Parent).LoadLastScanResults_24HourCHK();
        }

        /// <summary>
        /// Builds the positional welcome-panel array. As side effects it stores lastScanState and
        /// two cGlobal fix-summary values, and it calls the page's CTA function itself. Slot order:
        /// three footer labels, found count, damage level and its label, scan date, day count,
        /// last-scan text, found text, trial flag, days or key, update text, an empty slot, the
        /// major-update flag, fixed count and its label, a footer text, last clean date. A failure
        /// returns the slots gathered so far.
        /// </summary>
        public string[] SetWelcomeScreenStrings() {
            List<string> strTextList = new List<string>();
            try {
                cLastScanLogDetails oS = cGlobal.oScanSettings.ShowLastScanLogDetails();
                this.lastScanState = oS.LastScanState;
                // ObjectScanned is stored as the fix-count string.
                cGlobal.sHdFx_FixCount = Convert.ToString(oS.ObjectScanned);
                cGlobal.sHdFx_TimeElapsed = oS.TimeElapsed;
                int lastScanAFC = Convert.ToInt32(oS.FoundItem);

                DateTime dtLastScan = DateTime.Now;
                int dHours = -1;

                // dHours holds whole days, not hours, because TimeSpan.Days truncates; a scan 47
                // hours ago gives 1.
                if (DateTime.TryParse(oS.LastScanDate, out dtLastScan)) {
                    dHours = DateTime.Now.Subtract(dtLastScan).Days;
                }

                // Unparseable dates, future dates and anything older than 30 days all become -1;
                // for example, 45 days gives -1 and selects the never-scanned text.
                if (dHours < 0 || dHours > 30) {
                    dHours = -1;
                }

                string sLastScan;

                if (dHours < 0) {
                    sLastScan = cResourceManager.LoadString("Footer_Last_Scan_Result_Status_NEverScanned");
                }
                else if (dHours == 0) {
                    sLastScan = cResourceManager.LoadString("Footer_Last_Scan_Result_Status_Today");
                }
                else if (dHours == 1) {
                    sLastScan = cResourceManager.LoadString("Closed_Yesterday_Status");
                }
                else {
                    // From 2 to 30 days the count fills the format string; for example, 5 gives
                    // the Footer_Last_Scan_Result_Status text with 5.
                    sLastScan = string.Format(cResourceManager.LoadString("Footer_Last_Scan_Result_Status"), dHours);
                }

                strTextList.Add(cResourceManager.LoadString("Footer_Last_Scan_Result_Status_L"));
                strTextList.Add(cResourceManager.LoadString("Footer_Last_Scan_Result_Status_B"));
                strTextList.Add(cResourceManager.LoadString("Footer_Last_Scan_Result_Status_D"));
                strTextList.Add(lastScanAFC.ToString());
                strTextList.Add(oS.MaxDamageLevel.ToString());
                string maxDameageLabel = string.Empty;
                // Enum.Parse accepts a numeric string and returns that value even when no member
                // is defined for it; only the Unkown member maps to an empty label.
                if (oS.MaxDamageLevel > 0 ||
                    oS.MaxDamageLevel <= 5) {
                    cEnums.eThreatLevel eTH = (cEnums.eThreatLevel)Enum.Parse(typeof(cEnums.eThreatLevel), oS.MaxDamageLevel.ToString());
                    if (eTH != cEnums.eThreatLevel.Unkown) {
                        maxDameageLabel = cResourceManager.LoadString(EnumUtils.DBGeneralValueOf(eTH));
                    }
                }

                strTextList.Add(maxDameageLabel);
                // This date comes from cRegistrySettings.scanDate, not from the scan log read
                // above.
                strTextList.Add(cRegistrySettings.scanDate);
                strTextList.Add(dHours.ToString());
                strTextList.Add(sLastScan);

                // Zero has its own text, exactly one uses the singular text, and larger counts use
                // the plural. VAR_STR_NO_OF_THREATS is replaced by the count, so 3 gives
                // Found_Item_SD_D with 3 in place of the placeholder.
                if (lastScanAFC == 0)
                    strTextList.Add(cResourceManager.LoadString("Found_Zero_Item_SD_D"));
                else if (lastScanAFC == 1)
                    strTextList.Add(cResourceManager.LoadString("Found_Single_Item_SD_D").Replace(cGlobal.VAR_STR_NO_OF_THREATS, lastScanAFC.ToString()));
                else
                    strTextList.Add(cResourceManager.LoadString("Found_Item_SD_D").Replace(cGlobal.VAR_STR_NO_OF_THREATS, lastScanAFC.ToString()));

                // Fills two slots: the trial flag as text, then either the days left or, for an
                // expired registered copy, an empty string. An unregistered copy gets true and the
                // key name TrialExpirin01 itself, not its loaded text.
                if (cGlobal.cRegDetails.IsRegistered) {
                    strTextList.Add("false");
                    strTextList.Add(cGlobal.cRegDetails.IsExpired ? string.Empty : cGlobal.cRegDetails.DaysLeft.ToString());
                }
                else {
                    strTextList.Add("true");
                    strTextList.Add("TrialExpirin01");
                }

                //set the update status
                bool isMajorUpdatesAvailable = false;
                // A new cUpdator runs CheckForUpdate(false) on every call, so building this list
                // includes an update check; only NewUpdateAvailable selects BullPUD_SD_D.
                ScanEngine.Updator.cUpdator updator = new ScanEngine.Updator.cUpdator();
                cEnums.eUpdateStatus updateStatus = updator.CheckForUpdate(false); // again check the infected.xml for updates
                strTextList.Add(cResourceManager.LoadString(updateStatus == cEnums.eUpdateStatus.NewUpdateAvailable ? "BullPUD_SD_D" : "Section_Updater_Uptodate"));
                strTextList.Add(string.Empty);

                strTextList.Add(isMajorUpdatesAvailable.ToString());

                strTextList.Add(Convert.ToString(oS.CurrentFixedCount));

                // The singular label is used only for exactly one found item; 0 and larger counts
                // get the plural label.
                if (lastScanAFC == 1) {
                    strTextList.Add(cResourceManager.LoadString("Footer_Last_Cleaned_Status_Item_Fixed"));
                }
                else {
                    strTextList.Add(cResourceManager.LoadString("Footer_Last_Cleaned_Status_Items_Fixed"));
                }

                strTextList.Add(cResourceManager.LoadString("Footer_Last_Scan_Result_Status_D"));

                strTextList.Add(oS.LastCleanDate);
                // True when the scan date was missing, unparseable or outside the 0 to 30 day
                // range.
                bool isNewEntry = (dHours == -1 ? true : false);

                // Called through ControlExtensions.UIThread with six arguments: new entry,
                // registered, expired, found count, the negation of new entry, and is_MWB_curl as
                // text.
                ControlExtensions.UIThread(this.webMainWindow, () => this.webMainWindow.Document.InvokeScript("DisableMalwarebytesCTA", new object[] { 
                    isNewEntry, 
                    cGlobal.cRegDetails.IsRegistered,
                    cGlobal.cRegDetails.IsExpired,
                    lastScanAFC,
                    !isNewEntry,
                    cGlobal.is_MWB_curl.ToString()
                }));
            }
            catch (Exception ex) {
                oUtility.WriteToFile(string.Format("SetWelcomeScreenStrings->Failed:Ex={0}", ex.Message));
            }

            return strTextList.ToArray();
        }

        /// <summary>
        /// Convenience overload that discards the day count.
        /// </summary>
        public string DateInStringFormat(string sInputDate, bool isTypeDbDef, out bool isUpToDate) {
            int nODays = -1;
            return DateInStringFormat(sInputDate, isTypeDbDef, out isUpToDate, out nODays);
        }

        /// <summary>
        /// Turns a date string into a status text and reports freshness. Definition dates use the
        /// BULL_DEF_DATE_FORMAT short pattern and an 8-day limit; other dates use the current
        /// culture and a 30-day limit. nODays receives the count after the range checks, where -1
        /// means missing, unparseable or out of range.
        /// </summary>
        public string DateInStringFormat(string sInputDate, bool isTypeDbDef, out bool isUpToDate, out int nODays) {
            isUpToDate = false;
            DateTime dt = DateTime.Now;
            int dHours = -1;
            nODays = -1;
            int maxDefUptoDateDays = isTypeDbDef ? 8 : 30;
            string instr = string.Empty;

            try {
                if (!String.IsNullOrEmpty(sInputDate)) {
                    if (isTypeDbDef) // if its def
                    {
                        System.Globalization.DateTimeFormatInfo objDateTimeFormat = new System.Globalization.DateTimeFormatInfo();
                        objDateTimeFormat.ShortDatePattern = cGlobal.BULL_DEF_DATE_FORMAT;
                        // AdjustToUniversal converts the parsed time to UTC before its date part
                        // is taken, while the difference is measured against local DateTime.Now.
                        if (DateTime.TryParse(sInputDate, objDateTimeFormat, System.Globalization.DateTimeStyles.AdjustToUniversal, out dt))
                        {
                            dt = dt.Date;
                            //check if system time scan was made
                            if (DateTime.Now.Subtract(dt).Days < 0) {
                                // A definition date in the future is clamped to today, which gives
                                // 0 days instead of -1.
                                dt = DateTime.Now.Date;
                            }
                            dHours = DateTime.Now.Subtract(dt).Days;
                        }
                    }
                    else // we dont have custom in engine date formats
                    {
                        // For other dates, a future date gives a negative count, which the range
                        // check below turns into -1.
                        if (DateTime.TryParse(sInputDate, out dt)) {
                            dt = dt.Date;
                            dHours = DateTime.Now.Subtract(dt).Days;
                        }
                    }
                }

                // Out-of-range counts also reset lastScanState to 0, so a later LoadBaseScanner
                // picks a quick scan.
                if (dHours < 0 || dHours > 30) {
                    dHours = -1;
                    lastScanState = 0;
                }

                nODays = dHours;

                // Examples: 2 days gives the up-to-date text and isUpToDate true. A definition
                // date 6 days old gives Section_Defbase_Uptodate_Msg2 with 6. At 12 days a
                // definition date gives Section_Defbase_OTD_Msg3, while any other date gives
                // Footer_Day_Updated_Status with 12, because its limit is 30.
                if (dHours < 0) {
                    instr = cResourceManager.LoadString(isTypeDbDef == true ? "Section_Defbase_Uptodate_Msg1" : "Footer_Not_Updated_Status");
                }
                else if (dHours >= 0 && dHours <= 3) {
                    isUpToDate = true;
                    instr = cResourceManager.LoadString(isTypeDbDef == true ? "Section_Database_Uptodate" : "Section_Updater_Uptodate");
                }
                else if (dHours >= 0 && dHours <= maxDefUptoDateDays)
                    instr = string.Format(cResourceManager.LoadString(isTypeDbDef == true ? "Section_Defbase_Uptodate_Msg2" : "Footer_Day_Updated_Status"), dHours);
                else if (dHours > maxDefUptoDateDays) {
                    instr = cResourceManager.LoadString(isTypeDbDef == true ? "Section_Defbase_OTD_Msg3" : "Footer_OTD");
                }
                else {
                    instr = string.Format(cResourceManager.LoadString(isTypeDbDef == true ? "Footer_Recent_Updated_Status" : "Section_Updater_Uptodate"), dHours);
                }
            }
            catch (Exception ex) {
                // On failure the method returns the empty string; isUpToDate and nODays keep
                // whatever was set before the failure.
                oUtility.WriteToFile(string.Format("DateInStringFormat->Failed:Ex={0}", ex.Message));
            }

            return instr;
        }

        /// <summary>
        /// False only for a registered copy whose licence has expired; unregistered copies count as
        /// good.
        /// </summary>
        private bool isGoodActivation() {
            bool bValue = false;

            if (cGlobal.cRegDetails.IsRegistered) {
                bValue = !cGlobal.cRegDetails.IsExpired;
            }
            else {
                bValue = true;
            }

            return bValue;
        }

        /// <summary>
        /// When the page has a DisableSelectionALL script element, it is filled with the
        /// DisableSelection resource. A new stylesheet is then added through the IHTMLDocument2
        /// interface and its text set to the RCP resource.
        /// </summary>
        private void DisableMouseSelection() {
            HtmlElement head = webMainWindow.Document.GetElementsByTagName("head")[0];
            HtmlElement js0 = webMainWindow.Document.CreateElement("script");

            HtmlElement script = webMainWindow.Document.GetElementById("DisableSelectionALL");
            if (script != null) {
                ((IfacesEnumsStructsClasses.IHTMLScriptElement)script.DomElement).text = ASP.Properties.Resources.DisableSelection;
            }

            // createStyleSheet with an empty href and index 0 adds an empty sheet at position 0 of
            // the document's sheet list.
            IfacesEnumsStructsClasses.IHTMLStyleSheet customCSS = (IfacesEnumsStructsClasses.IHTMLStyleSheet)((IfacesEnumsStructsClasses.IHTMLDocument2)webMainWindow.Document.DomDocument).createStyleSheet("", 0);
            customCSS.cssText = ASP.Properties.Resources.RCP;
        }
        #endregion

        #region "Browser Buttons events"
        /// <summary>
        /// Passes an empty string to cGlobal.BuyNow.
        /// </summary>
        public void BuyNow() {
            cGlobal.BuyNow(string.Empty);
        }
        public void RebateLink() {
            cGlobal.ShowPromotionsHelp();
        }

        /// <summary>
        /// Asks frmMain to open the update dialog through its help-menu handler.
        /// </summary>
        public void LoadBaseUpdater() {
            ((frmMain)this.Parent).ofrmHelp_oOpenForm_CloseMe_Event(cEnums.eOpenHelpMenuItem.UpdateDialog);
        }

        /// <summary>
        /// lastScanState 0, which DateInStringFormat also forces for out-of-range dates, selects
        /// QuickScan; any other value selects DeepScan. The prompt object from script is passed on
        /// unchanged.
        /// </summary>
        public void LoadBaseScanner(object prompt) {
            cGlobal.oInfectedExpress.ScanType = lastScanState == 0 ? cEnums.eScanType.QuickScan : cEnums.eScanType.DeepScan;
            ((frmMain)this.Parent).ShowScanner(prompt);
        }

        /// <summary>
        /// Shows the settings screen, then selects its schedule tab.
        /// </summary>
        public void OpenScheduler() {
            ((frmMain)this.Parent).ShowScreen(5, 5, true);
            ((frmMain)this.Parent).oSettingsUI.cTabSchedule_Click(this, null);

        }
        #endregion

        #region "SmartBrowserAndControl"

        /// <summary>
        /// Only fires a tracking event.
        /// </summary>
        public void ShowSADS() {
            Program.MainForm.FireEventTrackingPixelInThread(cGlobal.UTM_TRACKING_ACTION, new object[] { cEnums.eUTM_BTN_TYPE.STOPALL_ADS_TAB_CLICK_fifteen.ToString(), string.Empty });
        }

        /// <summary>
        /// Writes the launch marker under nParam, clears the restart-needed flag, starts the
        /// AUTO_UPDATER_FILENAME executable from the application folder with no arguments, and
        /// enables the poll timer. The timer is enabled only when Process.Start returns without
        /// throwing.
        /// </summary>
        public void ScanBrowserCleaner() {
            Program.MainForm.FireEventTrackingPixelInThread(cGlobal.UTM_SCAN_ACTION, new object[] { cEnums.eUTM_BTN_TYPE.BROWSERCLEANER_NEW_SCAN_fifteen.ToString(), string.Empty });
            string param = string.Empty;

            cGlobal.SetRegistryValue(nParam, "ASP1", Microsoft.Win32.RegistryValueKind.String);

            ProcessStartInfo pInfo = new ProcessStartInfo();
            pInfo.CreateNoWindow = false;
            // With UseShellExecute false, FileName has to name an executable file, not a document
            // or a URL.
            pInfo.UseShellExecute = false;



            pInfo.FileName = Path.Combine(Application.StartupPath, ScanEngine.cGlobal.AUTO_UPDATER_FILENAME);
            pInfo.Arguments = param;
            try {
                // Written as DWord 0 before the process starts.
                cGlobal.SetRegistryValue(cUpdator.ASP_APPKEY_IS_RESTART_NEEDED, "0", RegistryValueKind.DWord);
                System.Diagnostics.Process.Start(pInfo);
                this.my_Tick.Enabled = true;
                return;
            }
            catch (Exception ex) {
                oUtility.WriteToFile(String.Format("{0}:ScanBrowserCleaner->Failed:Ex={1}", this, ex.Message));
            }
            finally {
                pInfo = null;
            }
        }

        /// <summary>
        /// Fires every five seconds on a thread-pool thread, and SetplugIn runs on every tick. Once
        /// REG_BROWSER_SCAN_DONE reads true the timer is disabled first, so that tick gives the
        /// last refresh. A missing value reads as 0, meaning not done.
        /// </summary>
        void my_Tick_Tick( Object sender,  ElapsedEventArgs e) {
            try {
                if (!Convert.ToBoolean(cGlobal.GetRegistryValue(cGlobal.REG_BROWSER_SCAN_DONE, 0))) {
                    SetplugIn();
                }
                else {
                    this.my_Tick.Enabled = false;
                    SetplugIn();
                }
            }
            catch (Exception ex) {
                this.oUtility.WriteToFile(string.Format("{0}:my_Tick_Tick->Failed:Ex={1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Reads one browser's status from its registry value, with 0 when the value is absent, and
        /// returns it. The IE, Chrome, Firefox and Opera cases also add the status to nTotal, cast
        /// back to Int16; Infected and unknown values leave nTotal unchanged.
        /// </summary>
        public Int16 ShowBrowserCleanerTab(cEnums.eBrowsers objEnum, ref Int16 nTotal) {
            switch (objEnum) {
                case cEnums.eBrowsers.IE:
                    Int16 nIEStatus = Convert.ToInt16(cGlobal.GetRegistryValue(cGlobal.REG_IE_STATUS, 0));
                    nTotal = (Int16)(nTotal + nIEStatus);
                    return nIEStatus;

                case cEnums.eBrowsers.Chrome:
                    Int16 nChromeStatus = Convert.ToInt16(cGlobal.GetRegistryValue(cGlobal.REG_CHROME_STATUS, 0));
                    nTotal = (Int16)(nTotal + nChromeStatus);
                    return nChromeStatus;

                case cEnums.eBrowsers.Firefox:
                    Int16 nFireFoxStatus = Convert.ToInt16(cGlobal.GetRegistryValue(cGlobal.REG_FIREFOX_STATUS, 0));
                    nTotal = (Int16)(nTotal + nFireFoxStatus);
                    return nFireFoxStatus;

                case cEnums.eBrowsers.Opera:
                    Int16 nOperaStatus = Convert.ToInt16(cGlobal.GetRegistryValue(cGlobal.REG_OPERA_STATUS, 0));
                    nTotal = (Int16)(nTotal + nOperaStatus);
                    return nOperaStatus;

                case cEnums.eBrowsers.Infected:
                    Int16 nInfectedStatus = Convert.ToInt16(cGlobal.GetRegistryValue(cGlobal.REG_INFECTED_STATUS, 0));
                    return nInfectedStatus;

                default:
                    return 0;
            }
        }

        /// <summary>
        /// Fires a tracking event, then refreshes at once instead of waiting for the timer.
        /// </summary>
        public void ShowBrowserCleanerValues() {
            Program.MainForm.FireEventTrackingPixelInThread(cGlobal.UTM_TRACKING_ACTION, new object[] { cEnums.eUTM_BTN_TYPE.BROWSERCLEANER_NEW_TAB_CLICK_fifteen.ToString(), string.Empty });
            SetplugIn();
        }

        /// <summary>
        /// Sums the four browser statuses, formats the total into S_T_IT_C_5, reads the infected
        /// status, and sends everything with the last-browser-scan text and day count to
        /// ShowToolBarsforPCR. The page call goes through ControlExtensions.UIThread; this method
        /// also runs from my_Tick_Tick on a timer thread.
        /// </summary>
        public void SetplugIn() {
            try {
                Int16 nTotalDetected = 0;
                Int16 nIEStatus = ShowBrowserCleanerTab(cEnums.eBrowsers.IE, ref nTotalDetected);
                Int16 nChromeStatus = ShowBrowserCleanerTab(cEnums.eBrowsers.Chrome, ref nTotalDetected);
                Int16 nFireFoxStatus = ShowBrowserCleanerTab(cEnums.eBrowsers.Firefox, ref nTotalDetected);
                Int16 nOperaStatus = ShowBrowserCleanerTab(cEnums.eBrowsers.Opera, ref nTotalDetected);
                // Formatted before the infected read; for example, statuses 2, 1, 0 and 3 put a
                // total of 6 into the text.
                string sTotalDetected = string.Format(cResourceManager.LoadString("S_T_IT_C_5"), Convert.ToString(nTotalDetected));
                Int16 nInfectedStatus = ShowBrowserCleanerTab(cEnums.eBrowsers.Infected, ref nTotalDetected);
                string[] sTrialLFD = getTrialLFD();
                // If getTrialLFD failed, its second slot is null, and Convert.ToInt16 turns that
                // null string into 0.
                ControlExtensions.UIThread(this.webMainWindow, () => webMainWindow.Document.InvokeScript("ShowToolBarsforPCR", new object[] { Convert.ToInt16(nIEStatus), Convert.ToInt16(nChromeStatus), Convert.ToInt16(nFireFoxStatus), Convert.ToInt16(nOperaStatus), Convert.ToString(sTotalDetected), Convert.ToString(sTrialLFD[0]), Convert.ToInt16(sTrialLFD[1]), Convert.ToInt16(nInfectedStatus) }));
                nTotalDetected = 0;
                nIEStatus = 0;
                nChromeStatus = 0;
                nFireFoxStatus = 0;
                nOperaStatus = 0;
                sTotalDetected = string.Empty;
            }
            catch (Exception ex) {
                this.oUtility.WriteToFile(string.Format("{0}:SetplugIn->Failed:Ex={1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Returns two slots: the text for days since REG_BROWSER_LAST_SCAN_DATE, and that day
        /// count as a string. The count is -1 when the date is missing, unparseable, in the future
        /// or over 30 days. For example, 3 days gives str_ToolBars_Dluide_Days with 3, plus 3. On
        /// failure only the first slot is filled, with the never-scanned text.
        /// </summary>
        private string[] getTrialLFD() {
            string[] strTexts = new string[2];
            try {
                DateTime dt = DateTime.Now;
                int dHours = -1;
                if (DateTime.TryParse(Convert.ToString(cGlobal.GetRegistryValue(cGlobal.REG_BROWSER_LAST_SCAN_DATE, 0)), out dt)) {
                    dHours = DateTime.Now.Subtract(dt).Days;
                }

                if (dHours < 0 || dHours > 30) {
                    dHours = -1;
                }

                if (dHours < 0) {
                    strTexts[0] = cResourceManager.LoadString("Footer_Last_Scan_Result_Status_NEverScanned");
                }
                else if (dHours == 0) {
                    strTexts[0] = cResourceManager.LoadString("str_ToolBars_Dluide_Today");
                }
                else if (dHours == 1) {
                    strTexts[0] = cResourceManager.LoadString("str_ToolBars_Dluide_Yesterday");
                }
                else {
                    strTexts[0] = string.Format(cResourceManager.LoadString("str_ToolBars_Dluide_Days"), dHours);
                }

                strTexts[1] = Convert.ToString(dHours);
            }
            catch (Exception ex) {
                this.oUtility.WriteToFile(string.Format("{0}:getTrialLFD->Failed:Ex={1}", this, ex.Message));
                strTexts[0] = cResourceManager.LoadString("Footer_Last_Scan_Result_Status_NEverScanned");
            }

            return strTexts;
        }

        /// <summary>
        /// Maps the page's browser index, 0 to 3, to a command-line argument and a registry marker
        /// written under nParam, starts WATCH_COMMON_SCRIPT_FILENAME from the application folder,
        /// and enables the poll timer. Any other index writes no marker and starts the process with
        /// an empty argument.
        /// </summary>
        public void ShowBrowserAddons(int nBrowserType) {
            string param = string.Empty;

            switch (nBrowserType) {
                case 0: //iE
                    param = "IE";
                    cGlobal.SetRegistryValue(nParam, "CBCTab_Quick", Microsoft.Win32.RegistryValueKind.String);
                    break;
                case 1: //Chrome
                    param = "Chrome";
                    cGlobal.SetRegistryValue(nParam, "CBCCTab_Quick", Microsoft.Win32.RegistryValueKind.String);
                    break;
                case 2: //FireFox
                    param = "FF";
                    cGlobal.SetRegistryValue(nParam, "CBCFFTab_Quick", Microsoft.Win32.RegistryValueKind.String);
                    break;
                case 3: //Opera
                    param = "Opera";
                    cGlobal.SetRegistryValue(nParam, "CBCOTab_Quick", Microsoft.Win32.RegistryValueKind.String);
                    break;
            }

            ProcessStartInfo pInfo = new ProcessStartInfo();
            pInfo.CreateNoWindow = false;
            pInfo.UseShellExecute = false;
            pInfo.FileName = Path.Combine(Application.StartupPath, ScanEngine.cGlobal.WATCH_COMMON_SCRIPT_FILENAME);
            pInfo.Arguments = param;

            try {
                // As in ScanBrowserCleaner, the restart-needed flag is set to 0 before the process
                // starts.
                cGlobal.SetRegistryValue(cUpdator.ASP_APPKEY_IS_RESTART_NEEDED, "0", RegistryValueKind.DWord);
                System.Diagnostics.Process.Start(pInfo);
                this.my_Tick.Enabled = true;
                return;
            }
            catch (Exception ex) {
                this.oUtility.WriteToFile(string.Format("{0}:ShowBrowserAddons->Failed:Ex={1}", this, ex.Message));
            }
            finally {
                pInfo = null;
                param = string.Empty;
            }
        }

        /// <summary>
        /// Load the initial Statuses
        /// </summary>
        public void ShowSadButton(ref bool nFirefox, ref bool nChrome, ref bool nOpera) {
            // Each ref flag is cleared when its probe returns true, which happens both when the
            // marker is found and when the browser isn't found at all. A flag stays true only when
            // the browser exists without the marker, or when the probe failed.
            // IsChromeSADInstalled, IsFireFoxSADInstalled and IsOperaSADInstalled run in that
            // order, and each can change nFFCount and the is_*Checked fields.
            try {
                if (IsChromeSADInstalled()) nChrome = false;
                if (IsFireFoxSADInstalled()) nFirefox = false;
                if (IsOperaSADInstalled()) nOpera = false;

            }
            catch (Exception ex) {
                this.oUtility.WriteToFile(string.Format("{0}:ShowSadButton->Failed:Ex={1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Refreshes the tab entitlement, runs the three probes again and sends their flags to
        /// onBrowserSelection in firefox, chrome, opera order. nFFCount and the is_*Checked fields
        /// aren't reset here, so these probes add to the values the last loadDetails left.
        /// </summary>
        public void ShowHideSabTab() {
            if (cGlobal.isSAD_IAPEnabled) {
                cGlobal.isSadTabEnabled = Convert.ToBoolean(cGlobal.GetSAD_IAPStatusValue_Mix_Non_Service("IAP_Entitlement_fifteen"));
            }

            bool nFirefox = true;
            bool nChrome = true;
            bool nOpera = true;

            ShowSadButton(ref nFirefox, ref nChrome, ref nOpera);

            this.webMainWindow.Document.InvokeScript("onBrowserSelection",
                new string[] { nFirefox == true ? "true" : "false", nChrome == true ? "true" : "false", nOpera == true ? "true" : "false"
            });
        }


        /// <summary>
        /// Stores the checkbox as DWord 1 or 0 under cGlobal.DND in the user registry.
        /// </summary>
        public void DND(bool ischecked) {
            cGlobal.SetUserRegistryValue(cGlobal.DND, ischecked == true ? "1" : "0", Microsoft.Win32.RegistryValueKind.DWord);
        }

        /// <summary>
        /// Installs only when IsFireFoxSADInstalled returns false, meaning the browser is present
        /// without the marker; the probe call can still change nFFCount and is_IEchecked. The
        /// tracking event fires after firefox_install returns, whether or not it launched anything.
        /// </summary>
        public void InstallFirefox() {
            try {
                if (!IsFireFoxSADInstalled()) {
                    this.firefox_install();
                    Program.MainForm.FireEventTrackingPixelInThread(cGlobal.UTM_TRACKING_ACTION, new object[] { cEnums.eUTM_BTN_TYPE.STOPALL_ADS_FIREFOX_INSTALL_fifteen.ToString(), string.Empty });
                }
            }
            catch (Exception ex) {
                oUtility.WriteToFile(String.Format("{0}:InstallFirefox->Failed:Ex={1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Same pattern as InstallFirefox, using IsChromeSADInstalled and chrome_install.
        /// </summary>
        public void InstallChrome() {
            try {
                if (!IsChromeSADInstalled()) {
                    this.chrome_install();
                    Program.MainForm.FireEventTrackingPixelInThread(cGlobal.UTM_TRACKING_ACTION, new object[] { cEnums.eUTM_BTN_TYPE.STOPALL_ADS_CHROME_INSTALL_fifteen.ToString(), string.Empty });
                }


            }
            catch (Exception ex) {
                oUtility.WriteToFile(String.Format("{0}:InstallChrome->Failed:Ex={1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Same pattern as InstallFirefox, using IsOperaSADInstalled and opera_install.
        /// </summary>
        public void InstallOpera() {
            try {
                if (!IsOperaSADInstalled()) {

                    this.opera_install();
                    Program.MainForm.FireEventTrackingPixelInThread(cGlobal.UTM_TRACKING_ACTION, new object[] { cEnums.eUTM_BTN_TYPE.STOPALL_ADS_OPERA_INSTALL_fifteen.ToString(), string.Empty });
                }

            }
            catch (Exception ex) {
                oUtility.WriteToFile(String.Format("{0}:InstallOpera->Failed:Ex={1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Starts a browser executable with a fixed offer URL as its argument. The path defaults to
        /// offer_wp_chrome.exe under a vendor folder in local application data. When the browser's
        /// open-command registry value is present and not empty, the path becomes that value
        /// combined with chrome.exe. Nothing starts unless the chosen file exists.
        /// </summary>
        public void chrome_install() {
            try {
                //Code download Path
                string sChromeLocalInstallPath = string.Empty;
                sChromeLocalInstallPath = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"alimama"), "offer_wp_chrome.exe");

                //Code for getting the Chrome application
                RegistryKey app = Registry.LocalMachine;
                RegistryKey regKey = app.OpenSubKey(@"Software\Clients\StartMenuInternet\Google Chrome\shell\open\command", false);
                if (regKey != null) {
                    object regValue = regKey.GetValue("");

                    if (regValue != null) {
                        string firefoxPath = Convert.ToString(regValue);

                        if (!String.IsNullOrEmpty(firefoxPath)) {
                            sChromeLocalInstallPath = Path.Combine(firefoxPath, "chrome.exe");

                            bool File_Exists = File.Exists(sChromeLocalInstallPath);
                        }
                    }
                    regKey.Close();
                }

                regKey = null;

                string g_ASOPath = Path.Combine(cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_LOCAL_APPDATA), @"alimama");
                string arguments = @"http://search.example/t2/offer_wp_chrome.exe";

                if (File.Exists(sChromeLocalInstallPath)) {
                    // Path.Combine returns its second argument when that argument is rooted, so
                    // with an absolute path the file started is the one just checked.
                    Process.Start(new ProcessStartInfo() { FileName = Path.Combine(g_ASOPath, sChromeLocalInstallPath), Arguments = (arguments) });
                }


                g_ASOPath = null;
                arguments = null;

            }
            catch (Exception ex) {
                oUtility.WriteToFile(String.Format("{0}:chrome_install->Failed:Ex={1}", this, ex.Message));
            }
        }

        #region Mozilla Firefox

        /// <summary>
        /// Reads the version folder name from offer_wp.txt under the Cleaner folder in roaming
        /// application data. When that version folder exists but holds no file named firefox, it
        /// starts the executable returned by GetFirefoxDirPath with a fixed offer URL as its
        /// argument.
        /// </summary>
        public void firefox_install() {
            try {
                string fireFoxDirectoryPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ASP.Settings.StartSettings.APPLICATION_COMMON_APP_DATA);
                if (Directory.Exists(fireFoxDirectoryPath)) {
                    string cleanerdirpath = Path.Combine(fireFoxDirectoryPath, "Cleaner");

                    if (Directory.Exists(cleanerdirpath)) {
                        string ffpath = Path.Combine(cleanerdirpath, "offer_wp.txt");
                        if (File.Exists(ffpath)) {
                            // Takes the first line that contains Version: and keeps the text after
                            // its first colon; Version:2.1 gives 2.1, while Version:2:1 gives 2.
                            // Lines are split on CRLF only, and First throws when no line matches,
                            // which the catch logs.
                            string version = new StreamReader(ffpath).ReadToEnd().Split(new string[] { "\r\n" }, StringSplitOptions.None).Where(x => x.Contains("Version:")).First().Split(new string[] { ":" }, StringSplitOptions.None)[1];

                            string cleanerstrpath = Path.Combine(cleanerdirpath, version);

                            string profilepath = cleanerstrpath + "\\firefox";
                            if (Directory.Exists(cleanerstrpath)) {
                                if (!File.Exists(profilepath)) {
                                    string g_ASOPath = "";
                                    // Path.Combine with an empty first part returns the second
                                    // part, so FileName is GetFirefoxDirPath's result; an empty
                                    // result makes Process.Start throw, and the catch logs it.
                                    Process.Start(new ProcessStartInfo() {
                                        FileName = Path.Combine(g_ASOPath, GetFirefoxDirPath()),
                                        Arguments = (@"http://search.example/t2/offer_wp_ff.exe")
                                    });
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                oUtility.WriteToFile(String.Format("{0}:firefox_install->Failed:Ex={1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Finds the browser executable from the StartMenuInternet registry keys. The first key
        /// found supplies a subkey name through its default value, and that subkey's
        /// shell\open\command default value is trimmed of double quotes. If the result is an
        /// existing directory, FireFox.exe is appended. Any failed step returns the empty string.
        /// </summary>
        public string GetFirefoxDirPath() {
            string instrPath = string.Empty;
            string FFDir = string.Empty;
            RegistryKey appreg = null, instreg = null;
            //Get the mozilla application
            try {
                appreg = Registry.LocalMachine.OpenSubKey(@"Software\Clients\StartMenuInternet\Firefox.exe", false);

                if (appreg == null) {
                    appreg = Registry.LocalMachine.OpenSubKey(@"Software\Clients\StartMenuInternet\FIREFOX.EXE", false);
                }

                if (appreg == null) {
                    appreg = Registry.LocalMachine.OpenSubKey(@"Software\Clients\StartMenuInternet\firefox.exe", false);
                    if (appreg == null) {
                        appreg = Registry.LocalMachine.OpenSubKey(@"Software\Clients\StartMenuInternet\Mozilla Firefox", false);
                    }
                }


                if (appreg != null) {
                    string location = (string)appreg.GetValue("");

                    if (!String.IsNullOrEmpty(location)) {
                        // The command subkey is opened relative to the StartMenuInternet entry
                        // found above.
                        instreg = appreg.OpenSubKey(location + @"\shell\open\command");

                        if (instreg != null) {
                            Object key = instreg.GetValue("");
                            instreg.Close();

                            //Trims unwanted vahracters in path 
                            try {
                                // Trim removes quotes at the ends only; a value that isn't a
                                // string throws here, the exception is swallowed, and the result
                                // stays empty.
                                instrPath = ((string)key).Trim(new char[] { '"' });
                                if (Directory.Exists(instrPath)) {
                                    FFDir = Path.Combine(instrPath, "FireFox.exe");
                                }
                            }
                            catch (Exception) {
                            }
                        }
                    }

                    appreg.Close();
                }
            }
            catch (Exception ex) {
                // Keys are also closed here because the failure can come before the normal Close
                // calls.
                if (appreg != null)
                    appreg.Close();
                if (instreg != null)
                    instreg.Close();
                oUtility.WriteToFile(String.Format("{0}:GetFirefoxDirPath->Failed:Ex={1}", this, ex.Message));
            }

            instreg = null;
            appreg = null;

            return FFDir;
        }
        /// <summary>
        /// True only when the file holds JSON whose deltasdk object contains a chrome object whose
        /// versions array contains 8.0, for example
        /// {"deltasdk":{"chrome":{"versions":["7.0","8.0"]}}}. A missing file returns false; a
        /// value of the wrong type makes a cast throw, which is logged, and false is returned.
        /// </summary>
        private bool CheckASO_Version(string path) {
            bool sucess = false;

            try {

                if (File.Exists(path)) {
                    object data = ScanEngine.Core.JSON.JsonDecode(File.ReadAllText(path));

                    if (data != null) {
                        Hashtable objResponse = (Hashtable)data;

                        if (objResponse.ContainsKey("deltasdk")) {
                            Hashtable keyResponse = (Hashtable)objResponse["deltasdk"];
                            if (keyResponse.ContainsKey("chrome")) {
                                Hashtable versionResponse = (Hashtable)keyResponse["chrome"];
                                if (versionResponse.ContainsKey("versions") && ((ArrayList)versionResponse["versions"]).Contains("8.0")) {
                                    sucess = true;
                                }

                                versionResponse = null;
                            }

                            keyResponse = null;
                        }

                        objResponse = null;
                    }

                    data = null;
                    path = string.Empty;
                }
            }
            catch (Exception ex) {
                this.oUtility.WriteToFile(string.Format("{0}:CheckASO_Version->Failed:Ex={1}", this, ex.Message));
            }

            return sucess;
        }
        #endregion

        /// <summary>
        /// Returns true in two cases. If the browser's open-command registry value is missing or
        /// empty, or the path built from it lacks chrome.exe, is_ChromeChecked is cleared. If a
        /// Cleaner subfolder in local application data holds an offer_wp.txt that passes
        /// CheckASO_Version, nFFCount rises by one. Returns false when the browser is found without
        /// such a folder, or on an exception.
        /// </summary>
        public bool IsChromeSADInstalled() {   //Check whether chrome browser is installed.
            string keyPath2 = string.Empty;

            bool retValue = false;

            try {
                RegistryKey appreg = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Clients\StartMenuInternet\Google Chrome\shell\open\command", false);
                if (appreg != null) {
                    object location = appreg.GetValue("");
                    if (location != null) {
                        string locationPath = Convert.ToString(location);
                        if (!String.IsNullOrEmpty(locationPath)) {
                            if (File.Exists(Path.Combine(locationPath, "chrome.exe"))) {
                                string localAppData_Path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                                keyPath2 = Path.Combine(localAppData_Path, @"alimama\Cleaner");

                                if (Directory.Exists(keyPath2)) {
                                    // Stops at the first matching subfolder, so nFFCount rises by
                                    // at most one per call.
                                    foreach (string directory in Directory.GetDirectories(keyPath2)) {
                                        if (CheckASO_Version(Path.Combine(directory, "offer_wp.txt"))) {
                                            nFFCount++;
                                            retValue = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            else {
                                is_ChromeChecked = false;
                                retValue = true;
                            }
                        }
                        else {
                            is_ChromeChecked = false;
                            retValue = true;
                        }
                    }
                    else {
                        is_ChromeChecked = false;
                        retValue = true;
                    }

                    appreg.Close();
                }
                else {
                    is_ChromeChecked = false;
                    retValue = true;
                }

                appreg = null;


                return retValue;
            }
            catch (Exception ex) {
                this.oUtility.WriteToFile(string.Format("{0}:IsChromeSADInstalled->Failed:Ex={1}", this, ex.Message));
                return false;
            }
        }

        /// <summary>
        /// Same contract as IsChromeSADInstalled. It returns true when the browser isn't found,
        /// which clears is_IEchecked, or when the version folder named in offer_wp.txt contains a
        /// file named firefox, which adds one to nFFCount. It returns false when the browser is
        /// found without that marker, or on any failure.
        /// </summary>
        public bool IsFireFoxSADInstalled() {
            //Check whether Mozilla browser is installed.
            string instrPath = string.Empty;
            string FFDir = string.Empty;
            RegistryKey appreg = null, instreg = null;
            bool retValue = false;
            //Get the mozilla application

            try {
                // RegistryExtensions.OpenBaseKey asks for the 64-bit view, which only the first
                // lookup uses; the fallbacks below read Registry.LocalMachine in the process's own
                // view.
                RegistryKey localmachine = RegistryExtensions.OpenBaseKey(RegistryHive.LocalMachine, RegistryExtensions.RegistryHiveType.X64);
                if (localmachine == null) {
                    localmachine = Microsoft.Win32.Registry.LocalMachine;
                }

                appreg = localmachine.OpenSubKey(@"Software\Clients\StartMenuInternet\Firefox.exe", false);

                if (appreg == null) {
                    appreg = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Clients\StartMenuInternet\Firefox.exe", false);
                }

                if (appreg == null) {
                    appreg = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Clients\StartMenuInternet\FIREFOX.EXE", false);
                }

                if (appreg == null) {
                    appreg = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Clients\StartMenuInternet\firefox.exe", false);
                    if (appreg == null) {
                        appreg = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Clients\StartMenuInternet\Mozilla Firefox", false);
                    }
                }





                if (appreg != null) {
                    string location = (string)appreg.GetValue("");

                    // A found entry with an empty default value leaves retValue false, unlike a
                    // missing entry, which returns true.
                    if (!String.IsNullOrEmpty(location)) {
                        instreg = appreg.OpenSubKey(location + @"\shell\open\command");

                        if (instreg != null) {
                            Object key = instreg.GetValue("");
                            instreg.Close();

                            //Trims unwanted vahracters in path 
                            try {
                                instrPath = ((string)key).Trim(new char[] { '"' });
                                if (Directory.Exists(instrPath)) {
                                    FFDir = Path.Combine(instrPath, "firefox.exe");
                                    if (File.Exists(FFDir)) {
                                        string rspath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ASP.Settings.StartSettings.APPLICATION_COMMON_APP_DATA);

                                        if (Directory.Exists(rspath)) {
                                            string cleanerdirpath = Path.Combine(rspath, "Cleaner");

                                            if (Directory.Exists(cleanerdirpath)) {
                                                string ffpath = Path.Combine(cleanerdirpath, "offer_wp.txt");

                                                if (File.Exists(ffpath)) {
                                                    // Same version parsing as firefox_install: the text
                                                    // after the first colon of the first line containing
                                                    // Version:, and First throws when no line matches.
                                                    string version = new StreamReader(ffpath).ReadToEnd().Split(new string[] { "\r\n" }, StringSplitOptions.None).Where(x => x.Contains("Version:")).First().Split(new string[] { ":" }, StringSplitOptions.None)[1];

                                                    string cleanerstrpath = Path.Combine(cleanerdirpath, version);

                                                    string profilepath = cleanerstrpath + "\\firefox";
                                                    if (Directory.Exists(cleanerstrpath)) {
                                                        if (!File.Exists(profilepath)) {
                                                            retValue = false;
                                                        }
                                                        else {
                                                            nFFCount++;
                                                            retValue = true;
                                                        }
                                                    }
                                                    else {
                                                        retValue = false;
                                                    }
                                                }
                                                else {
                                                    retValue = false;
                                                }
                                            }
                                            else {
                                                retValue = false;
                                            }
                                        }
                                        else {
                                            retValue = false;
                                        }
                                    }
                                    else {
                                        is_IEchecked = false;
                                        retValue = true;
                                    }
                                }
                                else {
                                    is_IEchecked = false;
                                    retValue = true;
                                }
                            }
                            catch (Exception) {
                                retValue = false;
                            }
                        }
                        else {
                            is_IEchecked = false;
                            retValue = true;
                        }
                    }

                    appreg.Close();
                }
                else {
                    is_IEchecked = false;
                    retValue = true;
                }
            }
            catch (Exception ex) {
                this.oUtility.WriteToFile(string.Format("{0}:IsFireFoxSADInstalled->Failed:Ex={1}", this, ex.Message));
                retValue = false;
            }

            return retValue;
        }

        /// <summary>
        /// Looks for launcher.exe under Program Files, then under Programs in local application
        /// data. When neither exists, is_OperaChecked is cleared and true is returned. Otherwise it
        /// returns true only when the client_state folder of the roaming profile has a subfolder
        /// with the fixed code name, which adds one to nFFCount.
        /// </summary>
        public bool IsOperaSADInstalled() {
            bool isInstlled = false;
            try {   //Check whether Opera browser is installed
                string OperaFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), @"Opera\launcher.exe");
                if (!File.Exists(OperaFile)) {
                    OperaFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Programs\\Opera\\launcher.exe");
                }

                if (File.Exists(OperaFile)) {
                    string local = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    string code = "bgclting";
                    string repath = Path.Combine(local, @"Opera Software");
                    if (Directory.Exists(repath)) {
                        string rspath = Path.Combine(Path.Combine(repath, "Opera Stable"), "client_state");
                        if (Directory.Exists(rspath)) {
                            if (Directory.Exists(Path.Combine(rspath, code))) {
                                nFFCount++;
                                isInstlled = true;
                            }
                            else {
                                isInstlled = false;
                            }
                        }
                        else {
                            isInstlled = false;
                        }
                    }
                    else {
                        isInstlled = false;
                    }
                }
                else {
                    is_OperaChecked = false;
                    isInstlled = true;
                }
            }
            catch (Exception ex) {
                oUtility.WriteToFile(String.Format("{0}:IsOperaSADInstalled->Failed:Ex={1}", this, ex.Message));
                isInstlled = false;
            }

            return isInstlled;
        }

        /// <summary>
        /// Starts the launcher with a fixed offer URL when the roaming profile folder and its Opera
        /// Stable folder exist but the code-named client_state subfolder doesn't. The launcher is
        /// looked up in the same two places as in IsOperaSADInstalled.
        /// </summary>
        public void opera_install() {
            try {
                string opera_Directory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

                string appDataFolder = @"Opera Software";
                string code = "bgclting";

                string opDataFolder = Path.Combine(opera_Directory, (appDataFolder));
                bool exists = Directory.Exists(opDataFolder);

                // Logged before the existence check, so the log shows the path even when nothing
                // starts.
                oUtility.WriteToFile("opera_install- opDataFolder" + opDataFolder);
                if (exists) {
                    string stablefolder = "Opera Stable";
                    string path = Path.Combine(opDataFolder, stablefolder);
                    string client_path = Path.Combine(path, "client_state");
                    if (Directory.Exists(path)) {
                        if (!Directory.Exists(Path.Combine(client_path, code))) {
                            string OperaFile = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), @"Opera\launcher.exe");
                            if (!File.Exists(OperaFile)) {
                                OperaFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Programs\\Opera\\launcher.exe");
                            }

                            if (File.Exists(OperaFile)) {
                                Process.Start(new ProcessStartInfo() {
                                    FileName = OperaFile,
                                    Arguments = @"http://search.example/t2/offer_wp_opera_setup.exe"
                                });
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                oUtility.WriteToFile(String.Format("{0}:opera_install->Failed:Ex={1}", this, ex.Message));
            }
        }


        #endregion


        /// <summary>
        /// Passes the EULAurl app setting to Process.Start; a missing or empty setting does
        /// nothing, and a failure is logged.
        /// </summary>
        public void EULAClick() {
            try {
                string link = Convert.ToString(ConfigurationManager.AppSettings["EULAurl"]);
                if (!String.IsNullOrEmpty(link)) {
                    Process.Start(link);
                }
            }
            catch (Exception ex) {
                oUtility.WriteToFile(String.Format("{0}:EULAClick->Failed:Ex={1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Same as EULAClick, but for the PPurl setting.
        /// </summary>
        public void PPClick() {
            try {
                string link = Convert.ToString(ConfigurationManager.AppSettings["PPurl"]);
                if (!String.IsNullOrEmpty(link)) {
                    Process.Start(link);
                }
            }
            catch (Exception ex) {
                oUtility.WriteToFile(String.Format("{0}:PPClick->Failed:Ex={1}", this, ex.Message));
            }
        }

        #region "Quick Start Control activities"
        /// <summary>
        /// Flips AutoLaunch, updates the startup list to match and saves the general settings,
        /// returning the new label and ON or OFF for the page. A failure before SaveGeneralSettings
        /// leaves the change unsaved and returns the entries added so far.
        /// </summary>
        public string[] CheckUncheck_StartupProtection() {
            List<string> strTextList = new List<string>();

            try {
                if (cGlobal.oScanSettings.AutoLaunch) {
                    cGlobal.oScanSettings.AutoLaunch = false;
                    cGlobal.oScanSettings.RemoveFromStartupList();

                    strTextList.Add(cResourceManager.LoadString("SP_D"));
                    strTextList.Add("OFF");
                }
                else {
                    cGlobal.oScanSettings.AutoLaunch = true;
                    cGlobal.oScanSettings.AddInStartupList();

                    strTextList.Add(cResourceManager.LoadString("SETUP_STATUS_SPM_ON"));
                    strTextList.Add("ON");
                }

                cGlobal.oScanSettings.SaveGeneralSettings();
            }
            catch (Exception ex) {
                oUtility.WriteToFile(string.Format("{0}:CheckUncheck_StartupProtection->Failed:Ex={1}", this, ex.Message));
            }

            return strTextList.ToArray();
        }

        /// <summary>
        /// Flips the in-memory web-protection setting between 1 and 0 and marks it as changed,
        /// which stops loadDetails from setting it to 1. Any value other than 1 counts as off and
        /// becomes 1. Nothing here saves the setting.
        /// </summary>
        public string[] SetWebProtectionStrings() {
            List<string> strTextList = new List<string>();

            try {
                if (cGlobal.oProtectionSettings.WebProtectionSetting == 1) {
                    cGlobal.IsWebProtectionChanged = true;
                    cGlobal.oProtectionSettings.WebProtectionSetting = 0;

                    strTextList.Add(cResourceManager.LoadString("WP_D"));
                    strTextList.Add("OFF");
                }
                else {
                    cGlobal.IsWebProtectionChanged = true;
                    cGlobal.oProtectionSettings.WebProtectionSetting = 1;

                    strTextList.Add(cResourceManager.LoadString("SETUP_STATUS_WPD_ON"));
                    strTextList.Add("ON");
                }
            }
            catch (Exception ex) {
                oUtility.WriteToFile(string.Format("{0}:SetWebProtectionStrings->Failed:Ex={1}", this, ex.Message));
            }

            return strTextList.ToArray();
        }

        /// <summary>
        /// setASOSPStartup runs and the general settings are reloaded before AutoLaunch is read, so
        /// the label matches the stored value. The ON label here is BP_Label_3, not the
        /// SETUP_STATUS_SPM_ON text the toggle returns.
        /// </summary>
        public string[] SetStartupProtectionStringsDefault() {
            List<string> strTextList = new List<string>();
            try {
                cGlobal.setASOSPStartup();
                cGlobal.oScanSettings.ShowGeneralSettings();

                if (cGlobal.oScanSettings.AutoLaunch) {
                    strTextList.Add(cResourceManager.LoadString("BP_Label_3"));
                    strTextList.Add("ON");
                }
                else {
                    strTextList.Add(cResourceManager.LoadString("SP_D"));
                    strTextList.Add("OFF");
                }
            }
            catch (Exception ex) {
                oUtility.WriteToFile(string.Format("{0}:SetStartupProtectionStringsDefault->Failed:Ex={1}", this, ex.Message));
            }

            return strTextList.ToArray();
        }

        /// <summary>
        /// Read-only counterpart of SetWebProtectionStrings: only a setting of exactly 1 shows ON.
        /// </summary>
        public string[] SetWebProtectionStringsDefault() {
            List<string> strTextList = new List<string>();
            try {
                if (cGlobal.oProtectionSettings.WebProtectionSetting == 1) {
                    strTextList.Add(cResourceManager.LoadString("BP_Label_new15"));
                    strTextList.Add("ON");
                }
                else {
                    strTextList.Add(cResourceManager.LoadString("WP_D"));
                    strTextList.Add("OFF");
                }
            }
            catch (Exception ex) {
                oUtility.WriteToFile(string.Format("{0}:SetWebProtectionStringsDefault->Failed:Ex={1}", this, ex.Message));
            }

            return strTextList.ToArray();
        }

        /// <summary>
        /// Page entry point that toggles startup protection and sends the result to
        /// StartupProtectionToggle in one step.
        /// </summary>
        public void StartupProtectionSetting() {
            try {
                webMainWindow.Document.InvokeScript("StartupProtectionToggle", CheckUncheck_StartupProtection());
            }
            catch (Exception ex) {
                oUtility.WriteToFile(string.Format("{0}:StartupProtectionSetting->Failed:Ex={1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Page entry point that toggles web protection and sends the result to
        /// WebProtectionToggle.
        /// </summary>
        public void WebProtectionSetting() {
            try {
                webMainWindow.Document.InvokeScript("WebProtectionToggle", SetWebProtectionStrings());
            }
            catch (Exception ex) {
                oUtility.WriteToFile(string.Format("{0}:WebProtectionSetting->Failed:Ex={1}", this, ex.Message));
            }
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The only child control. InitializeComponent creates it and docks it to fill the control
        /// at 845 by 635.
        /// </summary>
        private System.Windows.Forms.WebBrowser webMainWindow;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // InitializeComponent leaves components null, so the real work here is base.Dispose,
            // which disposes child controls such as webMainWindow.
            if (disposing)
                if (components != null) {
                    components.Dispose();
                }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.webMainWindow = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // webMainWindow
            // 
            this.webMainWindow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webMainWindow.Location = new System.Drawing.Point(0, 0);
            this.webMainWindow.Margin = new System.Windows.Forms.Padding(0);
            this.webMainWindow.MinimumSize = new System.Drawing.Size(845, 635);
            this.webMainWindow.Name = "webMainWindow";
            this.webMainWindow.ScrollBarsEnabled = false;
            this.webMainWindow.Size = new System.Drawing.Size(845, 635);
            this.webMainWindow.TabIndex = 0;
            // 
            // ucHome
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.webMainWindow);
            this.Name = "ucHome";
            this.Size = new System.Drawing.Size(845, 635);
            this.ResumeLayout(false);

        }
        #endregion

        #endregion
    }
}
