/*
 * Hosts the scan tab as an HTML page inside a WebBrowser and drives a cScanEngine from it. The
 * constructor loads the page and exposes this control to the page's scripts. When the page
 * finishes loading, the DocumentCompleted handler injects scripts and styles and fills in
 * localized text. A scan runs StartScan, then InitializeScanParams (engine flags and path lists
 * taken from cGlobal options and command-line arguments), ExtractDatabase, LoadPrerequisites and
 * InitializeScan; each stage runs only while the engine's AbortScan is false, which BStop and
 * StopScan can set. Page updates from other threads go through ControlExtensions.UIThread, and the
 * count properties and Show* methods push totals into page functions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Security.Principal;
using System.Windows.Forms;
using ScanEngine;
using ScanEngine.Core;
using ScanEngine.Utils;

namespace ASP.UserControls
{
    /// <summary>
    /// ComVisible is needed because the constructor assigns this control to
    /// WebBrowser.ObjectForScripting, so the page's scripts can call its public members such as
    /// BuyNow.
    /// </summary>
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    [ComVisible(true)]
    public class ucScanner : UserControl
    {
        /// <summary>
        /// Shared helper for log writes, path validation, system drives and the temp extraction
        /// path.
        /// </summary>
        CUtils oUtils = new CUtils();
        /// <summary>
        /// Created in the constructor before anything else, so the BStop and TotalFilesFound
        /// setters can write through to it without a null check.
        /// </summary>
        public cScanEngine oScanEngine;
        /// <summary>
        /// Backing field for BStop; the setter keeps it in step with the engine's AbortScan.
        /// </summary>
        private bool _BStop;

        /// <summary>
        /// Chooses which branch InitializeScanParams takes; the constructor starts it as false.
        /// </summary>
        private bool _UseCustomScanSettings;
        
        private ImageList imageList1;
        #region Scan related variables

        /// <summary>
        /// Backing fields for the counts and per-area threat levels that the page shows. Only
        /// TotalItemCount and TotalFilesFound are also copied into the engine, through their
        /// setters.
        /// </summary>
        private int _TotalItemCount;
        private int _DeletedItemCount;
        private int _TotalCookiesFound;
        private int _TotalFilesFound;
        private int _TotalMemoryFound;
        private int _TotalRegistryFound;
        private int _TotalWindowsSettingsFound;
        private int _TotalItemsScanned;
        private int _CookieThreatLevel;
        private int _MemoryThreatLevel;
        private int _RegistryThreatLevel;
        private int _FileThreatLevel;
        private int _WindowsSettingsThreatLevel;
        private string _TimeElapsed;
        #endregion

        private IContainer components;
        public WebBrowser webScaner;

        #region Custom Property
        /// <summary>
        /// Stopping is requested through the engine: setting BStop also sets oScanEngine.AbortScan,
        /// which StartScan checks before each stage.
        /// </summary>
        public bool BStop { get { return _BStop; } set { _BStop = value; oScanEngine.AbortScan = value; } }
        public bool UseCustomScanSettings { get { return _UseCustomScanSettings; } set { _UseCustomScanSettings = value; } }
        /// <summary>
        /// Unlike TotalFilesFound below, this setter checks for a null engine before copying the
        /// value.
        /// </summary>
        public int TotalItemCount { get { return _TotalItemCount; } set { _TotalItemCount = value; if (oScanEngine != null) oScanEngine.TotalItemsFound = value; } }
        public int DeletedItemCount { get { return _DeletedItemCount; } set { _DeletedItemCount = value; } }
        public int TotalCookiesFound { get { return _TotalCookiesFound; } set { _TotalCookiesFound = value; } }
        public int TotalFilesFound { get { return _TotalFilesFound; } set { _TotalFilesFound = value; oScanEngine.FileInfectionCount = value; } }
        public int TotalMemoryFound { get { return _TotalMemoryFound; } set { _TotalMemoryFound = value; } }
        public int TotalRegistryFound { get { return _TotalRegistryFound; } set { _TotalRegistryFound = value; } }
        public int TotalWindowsSettingsFound { get { return _TotalWindowsSettingsFound; } set { _TotalWindowsSettingsFound = value; } }
        public int TotalItemsScanned { get { return _TotalItemsScanned; } set { _TotalItemsScanned = value; } }
        public int CookieThreatLevel { get { return _CookieThreatLevel; } set { _CookieThreatLevel = value; } }
        public int MemoryThreatLevel { get { return _MemoryThreatLevel; } set { _MemoryThreatLevel = value; } }
        public int RegistryThreatLevel { get { return _RegistryThreatLevel; } set { _RegistryThreatLevel = value; } }
        public int FileThreatLevel { get { return _FileThreatLevel; } set { _FileThreatLevel = value; } }
        public int WindowsSettingsThreatLevel { get { return _WindowsSettingsThreatLevel; } set { _WindowsSettingsThreatLevel = value; } }
        public string TimeElapsed { get { return _TimeElapsed; } set { _TimeElapsed = value; } }
        /// <summary>
        /// Read-only; it is recomputed from the five area levels on each read.
        /// </summary>
        public int TotalThreatLevel { get { return GetAppThreatLevel(); } }
        #endregion

        /// <summary>
        /// The order matters here: InitializeComponent creates webScaner, and the cPageElement
        /// objects capture that instance, so they must be built after it. They only store the id
        /// and look the element up later, so it is fine that the page is not loaded yet.
        /// </summary>
        public ucScanner()
        {
            oScanEngine = new cScanEngine();
            imageList1 = new ImageList();
            this.InitializeComponent();
            lblresultCookies = new cPageElement(webScaner, "lblresultCookies");
            lblresultMemory = new cPageElement(webScaner, "lblresultMemory");
            lblresultRegistry = new cPageElement(webScaner, "lblresultRegistry");
            lblResultFiles = new cPageElement(webScaner, "lblResultFiles");
            boxImgCookieScan = new cPageElement(webScaner, "boxImgCookieScan");
            boxImgMemScan = new cPageElement(webScaner, "boxImgMemScan");
            boxImgResultRegistry = new cPageElement(webScaner, "boxImgResultRegistry");
            boxImgResultFilesScan = new cPageElement(webScaner, "boxImgResultFilesScan");

            System.GC.Collect();
            UseCustomScanSettings = false;
            // Blocks drag-drop navigation, the browser context menu and browser shortcuts, so the
            // user stays on the embedded scan page.
            webScaner.AllowWebBrowserDrop = false;
            webScaner.IsWebBrowserContextMenuEnabled = false;
            webScaner.WebBrowserShortcutsEnabled = false;
            // Exposes this control's public members to the page's scripts.
            webScaner.ObjectForScripting = this;
            webScaner.ScriptErrorsSuppressed = cGlobal.SuppressScriptErrors;
            // Setting DocumentText loads the page asynchronously. The DocumentCompleted handler
            // attached on the next line therefore still sees the load finish, once DoEvents or the
            // message loop pumps messages.
            webScaner.DocumentText = Properties.Resources.ASP_2021_scan_tab;
            this.webScaner.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(webScaner_DocumentCompleted);
            Application.DoEvents();
        }

        /// <summary>
        /// Combines the area levels by taking the smallest non-zero one, where zero means "no
        /// level". For example, cookie 3, file 0, memory 1 and the rest 0 gives the list {3, 1}, so
        /// the result is 1; if all five are 0, the list is empty and the result is 0.
        /// </summary>
        public int GetAppThreatLevel()
        {
            int appThreat = 0;
            List<int> appThreatList = new List<int>();

            if (this.CookieThreatLevel != 0)
                appThreatList.Add(CookieThreatLevel);

            if (this.FileThreatLevel != 0)
                appThreatList.Add(FileThreatLevel);

            if (this.MemoryThreatLevel != 0)
                appThreatList.Add(MemoryThreatLevel);

            if (this.RegistryThreatLevel != 0)
                appThreatList.Add(RegistryThreatLevel);

            if (this.WindowsSettingsThreatLevel != 0)
                appThreatList.Add(WindowsSettingsThreatLevel);

            if (appThreatList.Count > 0)
                appThreat = appThreatList.Min();

            return appThreat;

        }

        /// <summary>
        /// Runs on every completed load of the scan page. It injects scripts and styles first, then
        /// shows or hides elements by registration state and language, then hands the language and
        /// the localized strings to page functions.
        /// </summary>
        private void webScaner_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            this.LoadPageResources();
            // A registered, unexpired copy hides the element; otherwise it is shown, and a second
            // element is shown or hidden depending on the current language abbreviation.
            if (cGlobal.cRegDetails.IsRegistered && !cGlobal.cRegDetails.IsExpired)
            {
                if (webScaner.Document.GetElementById(StringDecoder.Decode(-1883532264 ^ -1884372976)) != null)
                    webScaner.Document.GetElementById(StringDecoder.Decode(-2096884639 ^ -2096021399)).Style = "display:None";
            }
            else
            {
                if (webScaner.Document.GetElementById(StringDecoder.Decode(25756063 ^ 1130769025 ^ 1123712790)) != null)
                    webScaner.Document.GetElementById(StringDecoder.Decode(1678354426 ^ 1679619058)).Style = "display:block";
                // A null CurrentLangSettings skips this check and falls through to the else-if
                // that hides the element.
                if (cGlobal.oScanSettings.CurrentLangSettings != null && cGlobal.oScanSettings.CurrentLangSettings.NameAbbv.ToString() != StringDecoder.Decode(-1073021280 ^ -1071740968))
                {
                    if (webScaner.Document.GetElementById(StringDecoder.Decode(-1105514019 ^ -1106352683)) != null)
                        webScaner.Document.GetElementById(StringDecoder.Decode(-1824521507 << 2 ^ 1293246332)).Style = "display:block";
                }
                else if (webScaner.Document.GetElementById(StringDecoder.Decode(-1883532264 ^ -1884372976)) != null)
                    webScaner.Document.GetElementById(StringDecoder.Decode(-767649685 ^ -768881565)).Style = "display:None";
            }
            // The language is passed only when language settings exist; the localized strings are
            // always sent.
            if (cGlobal.oScanSettings.CurrentLangSettings != null)
                webScaner.Document.InvokeScript(StringDecoder.Decode(25756063 ^ 1130769025 ^ 1123781466), new string[] { cGlobal.oScanSettings.CurrentLangSettings.NameAbbv });
            webScaner.Document.InvokeScript(StringDecoder.Decode(unchecked(-(343762099)) ^ -342386245), GetStrings());
        }

        /// <summary>
        /// Builds the localized text array the page functions receive. The page reads it by
        /// position, so adding, removing or reordering an entry shifts every later value. The last
        /// entry formats the current scan type name from GetScanTypeStr into a template.
        /// </summary>
        public string[] GetStrings()
        {
            List<string> str = new List<string>();
            str.Add(cResourceManager.LoadString(StringDecoder.Decode(1311872188 ^ 1311050144)));
            str.Add(cResourceManager.LoadString(StringDecoder.Decode(unchecked(-(-936430171)) ^ 935698095)));
            str.Add(cResourceManager.LoadString(StringDecoder.Decode(33758317 ^ -1555286518 ^ -1587904691)));
            str.Add(cResourceManager.LoadString(StringDecoder.Decode(unchecked(-1190038496 + 1983110723) ^ 793773877)));
            str.Add(cResourceManager.LoadString(StringDecoder.Decode(-1824521507 << 2 ^ 1293245960)));
            str.Add(cResourceManager.LoadString(StringDecoder.Decode(132520241 ^ 133385367)));
            str.Add(cResourceManager.LoadString(StringDecoder.Decode(-2107601279 ^ -175004723 ^ 2011461766)));
            str.Add(cResourceManager.LoadString(StringDecoder.Decode(259822052 ^ 258589714)));
            // These two entries append a fixed suffix to the loaded resource text.
            str.Add(cResourceManager.LoadString(StringDecoder.Decode(~1413628343 ^ -1414990948)) + StringDecoder.Decode(-519730429 << 5 ^ 547632720));
            str.Add(cResourceManager.LoadString(StringDecoder.Decode(771561922 ^ 770200690)) + StringDecoder.Decode(72364606 ^ 71656462));
            str.Add(cResourceManager.LoadString(StringDecoder.Decode(2070861245 << 5 ^ 1842340248)));
            str.Add(cResourceManager.LoadString(StringDecoder.Decode(-1592306582 ^ -1593703912)));
            str.Add(cResourceManager.LoadString(StringDecoder.Decode(~-1733767837 ^ 1732404284)));
            str.Add(cResourceManager.LoadString(StringDecoder.Decode(~-977893054 ^ 979116047)));
            str.Add(cResourceManager.LoadString(StringDecoder.Decode(-519730429 << 5 ^ 547632772)));
            str.Add(cResourceManager.LoadString(StringDecoder.Decode(-2113917145 << 3 ^ 269757976)));
            str.Add(string.Format(StringDecoder.Decode(-443967993 ^ -442692673), GetScanTypeStr(), cResourceManager.LoadString(StringDecoder.Decode(-470862722 ^ -470129860))));
            return str.ToArray();
        }

        /// <summary>
        /// Maps cGlobal.oScanOptions.ScanType to its localized display name. Any scan type not
        /// listed in the switch keeps the default text loaded on the first line.
        /// </summary>
        public string GetScanTypeStr()
        {
            string ss = cResourceManager.LoadString(StringDecoder.Decode(-1763742402 ^ -1765131672));
            switch (cGlobal.oScanOptions.ScanType)
            {
                case ScanEngine.Core.cEnums.eScanType.CustomScan:
                    ss = cResourceManager.LoadString(StringDecoder.Decode(-767649685 ^ -768895867));
                    break;
                case ScanEngine.Core.cEnums.eScanType.DeepScan:
                    ss = cResourceManager.LoadString(StringDecoder.Decode(1195357783 >> 1 ^ 596282461));
                    break;
                case ScanEngine.Core.cEnums.eScanType.QuickScan:
                    ss = cResourceManager.LoadString(StringDecoder.Decode(1085409886 ^ 1084710152));
                    break;
                case ScanEngine.Core.cEnums.eScanType.ContextMenuScan:
                    ss = cResourceManager.LoadString(StringDecoder.Decode(-1485153344 ^ -99951926 ^ 1566936548));
                    break;
            }
            return ss;
        }

        /// <summary>
        /// Sets up the engine for the current scan type: what to scan, which paths, and whether
        /// fixes are allowed. Returns false if a path list is invalid or any step throws.
        /// </summary>
        public bool InitializeScanParams()
        {
            // Set to true only after the engine is fully configured and the page is updated. The
            // early return-false paths and the outer catch leave it false.
            bool bValid = false;
            try
            {
                string extractionFolderPath;
                // With custom settings, the scan type can come from command-line arguments and the
                // area flags from saved options. Without them, every area except cookies is
                // scanned.
                if (this.UseCustomScanSettings)
                {
                    // Switches the scan type only when one of the first three arguments is
                    // present. If several type arguments are given, the checks run in order, so
                    // DeepScan wins over CustomScan, and CustomScan over QuickScan.
                    if (cGlobal.lsCommandLineArgs.Contains(StringDecoder.Decode(-1977774132 ^ -1979120840)) || cGlobal.lsCommandLineArgs.Contains(StringDecoder.Decode(-598337110 ^ -599616172)) || cGlobal.lsCommandLineArgs.Contains(StringDecoder.Decode(-2113917145 << 3 ^ 269868472)))
                    {
                        if (cGlobal.lsCommandLineArgs.Contains(StringDecoder.Decode(-1428534436 >> 4 ^ -88528831)))
                            cGlobal.oScanOptions.ScanType = ScanEngine.Core.cEnums.eScanType.DeepScan;
                        else if (cGlobal.lsCommandLineArgs.Contains(StringDecoder.Decode(~-1181088091 ^ 1181840804)))
                            cGlobal.oScanOptions.ScanType = ScanEngine.Core.cEnums.eScanType.CustomScan;
                        else if (cGlobal.lsCommandLineArgs.Contains(StringDecoder.Decode(2103547359 ^ 2104832351)))
                            cGlobal.oScanOptions.ScanType = ScanEngine.Core.cEnums.eScanType.QuickScan;
                    }

                    
                        // Saved custom settings are reloaded for every type except a context-menu
                        // scan, which uses the options already in cGlobal.
                        if (cGlobal.oScanOptions.ScanType != ScanEngine.Core.cEnums.eScanType.ContextMenuScan)
                            cGlobal.oScanSettings.GetCustomScanSettings();

                        oScanEngine.ScanType = cGlobal.oScanOptions.ScanType;
                        if (cGlobal.oScanOptions.ScanType == ScanEngine.Core.cEnums.eScanType.CustomScan)
                        {
                            oScanEngine.AllowScanMemory = cGlobal.oScanOptions.ScanMemory;
                            oScanEngine.AllowScanFileSystem = cGlobal.oScanOptions.ScanFileSystem;
                            oScanEngine.AllowScanRegistry = cGlobal.oScanOptions.ScanRegistry;
                            oScanEngine.AllowScanCookies = cGlobal.oScanOptions.ScanCookies;
                            oScanEngine.AllowScanWindowsSettings = cGlobal.oScanOptions.ScanWindowsSettings;
                            // Only entries of CustomScanItems whose value is 1 become scan paths.
                            string[] customFilePath = cGlobal.oScanOptions.CustomScanItems.Where(x => x.Value == 1).Select(x => x.Key).ToArray();
                            // CheckIf_C_Drive_Exists returns true when the system drive root is
                            // not among the paths. In that case file fixing is turned off;
                            // otherwise it follows cGlobal.ScanOptional.
                            if (CheckIf_C_Drive_Exists(customFilePath))
                                oScanEngine.AllowScanFileFix = false;
                            else
                                oScanEngine.AllowScanFileFix = cGlobal.ScanOptional;
                            // ValidatePath may rewrite the array through ref; if it rejects the
                            // list, the method returns false before the page is updated.
                            if (oUtils.ValidatePath(ref customFilePath))
                                oScanEngine.CustomFilePathList = customFilePath;
                            else
                                return false;
                        }
                        else if (cGlobal.oScanOptions.ScanType == ScanEngine.Core.cEnums.eScanType.ContextMenuScan)
                        {
                            oScanEngine.AllowScanFileFix = false;
                            oScanEngine.AllowScanMemory = cGlobal.oScanOptions.ScanMemory;
                            oScanEngine.AllowScanFileSystem = cGlobal.oScanOptions.ScanFileSystem;
                            oScanEngine.AllowScanRegistry = cGlobal.oScanOptions.ScanRegistry;
                            oScanEngine.AllowScanCookies = cGlobal.oScanOptions.ScanCookies;
                            oScanEngine.AllowScanWindowsSettings = cGlobal.oScanOptions.ScanWindowsSettings;
                            // The first entry of ASP_CONTEXTMENU_PATH is skipped; only the
                            // remaining entries are scanned.
                            string[] customFilePath = cGlobal.ASP_CONTEXTMENU_PATH.Skip(1).ToArray();
                            // This check decides the final AllowScanFileFix value for a
                            // context-menu scan.
                            if (CheckIf_C_Drive_Exists(customFilePath))
                                oScanEngine.AllowScanFileFix = false;
                            else
                                oScanEngine.AllowScanFileFix = cGlobal.ScanOptional;
                            if (oUtils.ValidatePath(ref customFilePath))
                                oScanEngine.CustomFilePathList = customFilePath;
                            else
                                return false;
                        }
                        else
                        {
                            // For DeepScan and QuickScan every area except cookies is forced on;
                            // cookies follow the saved option.
                            if (cGlobal.oScanOptions.ScanType == ScanEngine.Core.cEnums.eScanType.DeepScan)
                            {
                                if (this.UseCustomScanSettings)
                                {
                                    string[] customFilePath = cGlobal.oScanOptions.CustomScanItems.Where(x => x.Value == 1).Select(x => x.Key).ToArray();
                                    if (oUtils.ValidatePath(ref customFilePath))
                                        oScanEngine.CustomFilePathList = customFilePath;
                                    else
                                        return false;
                                }
                                else
                                    oScanEngine.CustomFilePathList = oUtils.GetSystemDrives();

                                oScanEngine.AllowScanFileSystem = true;
                                oScanEngine.AllowScanRegistry = true;
                                oScanEngine.AllowScanCookies = cGlobal.oScanOptions.ScanCookies;
                                oScanEngine.AllowScanMemory = true;
                                oScanEngine.AllowScanWindowsSettings = true;
                            }
                            else if (cGlobal.oScanOptions.ScanType == ScanEngine.Core.cEnums.eScanType.QuickScan)
                            {
                                // QuickScan always scans the engine's own QuickScanDirectoryList,
                                // ignoring custom paths.
                                oScanEngine.CustomFilePathList = oScanEngine.QuickScanDirectoryList.ToArray();

                                oScanEngine.AllowScanFileSystem = true;
                                oScanEngine.AllowScanRegistry = true;
                                oScanEngine.AllowScanCookies = cGlobal.oScanOptions.ScanCookies;
                                oScanEngine.AllowScanMemory = true;
                                oScanEngine.AllowScanWindowsSettings = true;
                            }
                            else
                            {
                                // Any other scan type keeps its previous CustomFilePathList and
                                // takes the area flags from the options.
                                oScanEngine.AllowScanMemory = cGlobal.oScanOptions.ScanMemory;
                                oScanEngine.AllowScanFileSystem = cGlobal.oScanOptions.ScanFileSystem;
                                oScanEngine.AllowScanRegistry = cGlobal.oScanOptions.ScanRegistry;
                                oScanEngine.AllowScanCookies = cGlobal.oScanOptions.ScanCookies;
                                oScanEngine.AllowScanWindowsSettings = cGlobal.oScanOptions.ScanWindowsSettings;

                            }
                            // If CustomFilePathList is still null here, the Where inside
                            // CheckIf_C_Drive_Exists throws ArgumentNullException. That exception
                            // is rethrown, caught below, and makes the method return false.
                            if (CheckIf_C_Drive_Exists(oScanEngine.CustomFilePathList))
                                oScanEngine.AllowScanFileFix = false;
                            else
                                oScanEngine.AllowScanFileFix = cGlobal.ScanOptional;

                        }
                    
                }
                else
                {
                    // Without custom settings only DeepScan (all system drives) and QuickScan set
                    // paths; other types keep the existing list.
                    if (cGlobal.oScanOptions.ScanType == ScanEngine.Core.cEnums.eScanType.DeepScan)
                        oScanEngine.CustomFilePathList = oUtils.GetSystemDrives();
                    else if (cGlobal.oScanOptions.ScanType == ScanEngine.Core.cEnums.eScanType.QuickScan)
                        oScanEngine.CustomFilePathList = oScanEngine.QuickScanDirectoryList.ToArray();

                    oScanEngine.AllowScanFileSystem = true;
                    oScanEngine.AllowScanRegistry = true;
                    oScanEngine.AllowScanCookies = false;
                    oScanEngine.AllowScanMemory = true;
                    oScanEngine.AllowScanWindowsSettings = true;

                    oScanEngine.AllowScanFileFix = cGlobal.ScanOptional;
                }
                // Compressed files are never scanned in a QuickScan; for other types it depends on
                // the ScanCompressedFile setting.
                this.oScanEngine.AllowScanCompressedFiles = (cGlobal.oScanOptions.ScanType != ScanEngine.Core.cEnums.eScanType.QuickScan) && cGlobal.oScanSettings.ScanCompressedFile;
                cGlobal.eLastScanType = cGlobal.oScanOptions.ScanType;
                // The page is updated on the browser's thread because this method is reached from
                // StartScan, which takes the background worker's DoWorkEventArgs. The last call
                // passes the five area flags as 1 or 0 in the order cookies, memory, registry,
                // file system, Windows settings.
                ControlExtensions.UIThread(this.webScaner, (Action)delegate
                {
                    webScaner.Document.InvokeScript(StringDecoder.Decode(500094941 ^ 500927387));
                    webScaner.Document.InvokeScript(StringDecoder.Decode(72364606 ^ 71643336), GetStrings());
                    webScaner.Document.InvokeScript(StringDecoder.Decode(-127386213 ^ -126029843), new object[] { StringDecoder.Decode(unchecked(-(-446253823)) ^ 446251445) });
                    webScaner.Document.InvokeScript(StringDecoder.Decode(745040659 ^ 746403701), new object[] { Convert.ToInt32(oScanEngine.AllowScanCookies), Convert.ToInt32(oScanEngine.AllowScanMemory), Convert.ToInt32(oScanEngine.AllowScanRegistry), Convert.ToInt32(oScanEngine.AllowScanFileSystem), Convert.ToInt32(oScanEngine.AllowScanWindowsSettings) });
                });

                bValid = true;
                // The engine is already configured at this point, so a failed cleanup below is
                // only logged and still returns true.
                extractionFolderPath = this.oUtils.getTempExtractionPath();

                // The temp extraction folder is deleted, with everything in it, only if it exists
                // and has at least one subdirectory; a folder holding only files is left in place.
                if (Directory.Exists(extractionFolderPath))
                    if (Directory.GetDirectories(extractionFolderPath).Length > 0)
                    {
                        try { Directory.Delete(extractionFolderPath, true); }
                        catch (Exception ex)
                        {
                            this.oUtils.WriteToFile(string.Format(StringDecoder.Decode(1211126853 ^ 1210385369), this, ex.Message));
                        }
                    }
            }
            catch (Exception ex)
            {
                this.oUtils.WriteToFile(string.Format(StringDecoder.Decode(1988696879 ^ 1989952305), this, ex.Message));
                bValid = false;
            }
            return bValid;
        }

        /// <summary>
        /// Returns false when any entry, after trimming and ignoring case, equals the root of the
        /// system directory's drive, and true otherwise. For example, with a system root of "C:\"
        /// the entry "c:\ " matches but "C:" does not. A null list or null entry throws; the
        /// exception is logged and rethrown.
        /// </summary>
        public bool CheckIf_C_Drive_Exists(string[] sPathList)
        {
            bool retVal = false;
            try
            {
                String _drive_c_path = System.IO.Path.GetPathRoot(Environment.SystemDirectory);

                if (sPathList.Where(x => x.Trim().ToLower() == _drive_c_path.Trim().ToLower()).Count() > 0)
                {
                    retVal = false;
                }
                else
                {
                    retVal = true;
                }
            }
            catch (Exception ex)
            {
                this.oUtils.WriteToFile(String.Format(StringDecoder.Decode(unchecked(771501344 - -1042954463) ^ 1815297429), this, ex.Message));
                throw;
            }
            return retVal;
        }

        /// <summary>
        /// Three cases: in silent mode it stops at once. If any unattended-run argument is present,
        /// it clears all arguments and stops without asking. Otherwise it pauses the engine while
        /// asking the user, then resumes it whatever the answer.
        /// </summary>
        public void StopScan()
        {
            try
            {
                if (!cGlobal.bSilentMode)
                {
                    if (cGlobal.lsCommandLineArgs.Intersect(cGlobal.GetUnattendedRunArgs()).ToList().Count > 0)
                    {
                        // Clearing the arguments means later reads of lsCommandLineArgs, such as
                        // the ones in InitializeScanParams, no longer see the unattended
                        // arguments.
                        cGlobal.lsCommandLineArgs.Clear();
                        this.BStop = true;
                    }
                    else
                    {
                        // The pause covers the time the dialog is open; it is lifted on the line
                        // after the dialog in both the Yes and No cases.
                        this.oScanEngine.PauseScan = true;
                        // The Parent cast throws InvalidCastException if this control is not
                        // inside a frmMain; the outer catch logs it and the scan is not stopped.
                        if (DialogResult.Yes == cMessageBox.Show((frmMain)this.Parent, cResourceManager.LoadString(StringDecoder.Decode(259822052 ^ 258591070)), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.YesNo, cMessageBox.CMIcon.Question))
                        {
                            this.BStop = true;
                            ControlExtensions.UIThread(this.webScaner, (Action)delegate
                            {
                                try
                                {
                                    // A failed page call here is logged inside the delegate, so it
                                    // does not undo the stop already set through BStop.
                                    webScaner.Document.InvokeScript(StringDecoder.Decode(-922477473 >> 1 ^ -459844957));
                                }
                                catch (Exception ex1)
                                {
                                    oUtils.WriteToFile(StringDecoder.Decode(823446777 ^ 822186071) + ex1.Message);
                                }
                            });
                            Application.DoEvents();
                        }
                        this.oScanEngine.PauseScan = false;
                    }
                }
                else
                {
                    this.BStop = true;
                }
            }
            catch (Exception ex1)
            {
                this.oUtils.WriteToFile(String.Format(StringDecoder.Decode(1311872188 ^ 1311034460), this, ex1.Message));
            }
        }

        /// <summary>
        /// Swaps the visibility of two page elements: true shows the first and hides the second,
        /// false does the reverse. It does nothing while webScaner is null.
        /// </summary>
        public void DisableStopScanButton(bool bDisable)
        {
            try
            {
                if (webScaner != null)
                {
                    if (bDisable)
                    {
                        ControlExtensions.UIThread(this.webScaner, (Action)delegate
                        {
                            webScaner.Document.GetElementById(StringDecoder.Decode(unchecked(2106724764 - -2019959394) ^ -168988912)).Style = "display:block";
                            webScaner.Document.GetElementById(StringDecoder.Decode(-1742265733 ^ -309494344 ^ 1975452373)).Style = "display:None";
                        });
                    }
                    else
                    {
						ControlExtensions.UIThread(this.webScaner, (Action)delegate
                        {
                            webScaner.Document.GetElementById(StringDecoder.Decode(1082092156 ^ 1080702826)).Style = "display:None";
                            webScaner.Document.GetElementById(StringDecoder.Decode(-1568416047 ^ -1567194561)).Style = "display:block";
                        });

                    }
                }

            }
            catch (Exception ex1)
            {
                this.oUtils.WriteToFile(String.Format(StringDecoder.Decode(171726644 ^ 170462752), this, ex1.Message));
            }
        }

        /// <summary>
        /// Called with the background worker's DoWorkEventArgs. If BStop is already set, it marks
        /// e.Cancel and aborts; each later stage runs only while AbortScan is still false, so a
        /// failure or stop in one stage skips all the rest.
        /// </summary>
        public void StartScan(ref DoWorkEventArgs e)
        {
            try
            {
                if (this.BStop)
                    this.oScanEngine.AbortScan = e.Cancel = true;

                if (this.oScanEngine.AbortScan == false)
                {
                    //Initialize scanning paramters
                    if (!this.InitializeScanParams())
                    {
                        cMessageBox.Show(StringDecoder.Decode(-1713395304 ^ 128666477 ^ -1637762153));
                        this.oScanEngine.AbortScan = true;
                    }
                }
                if (this.oScanEngine.AbortScan == false)
                {
                    //Extract threat signature file and read is contents.
                    if (!this.oScanEngine.ExtractDatabase())
                    {
                        cMessageBox.Show(StringDecoder.Decode(-238135452 ^ -237302062));
                        this.oScanEngine.AbortScan = true;
                    }
                }
                if (this.oScanEngine.AbortScan == false)
                {
                    if (this.oScanEngine.LoadPrerequisites())
                    {
                        // A ScanType equal to the enum's zero value is only logged and no scan
                        // starts.
                        if (this.oScanEngine.ScanType != 0)
                        {
                            // The page is reset to zero progress before the engine's
                            // InitializeScan runs on this thread. The inner UIThread calls are
                            // nested inside the outer delegate, which already runs on the
                            // browser's thread.
                            ControlExtensions.UIThread(this.webScaner, (Action)delegate
                            {
                                webScaner.Document.InvokeScript(StringDecoder.Decode(288604127 ^ 287761123));
                                ControlExtensions.UIThread(this.webScaner, (Action)delegate
                                {
                                    webScaner.Document.InvokeScript(StringDecoder.Decode(-1592306582 ^ -1593604364), new object[] { StringDecoder.Decode(823446777 ^ 822186393), 0 });
                                });
                                ControlExtensions.UIThread(this.webScaner, (Action)delegate
                                {
                                    webScaner.Document.InvokeScript(StringDecoder.Decode(-1592306582 ^ -1593702138), new object[] { cResourceManager.LoadString(StringDecoder.Decode(1048714540 << 4 ^ -399208636)), 0, 0, 0, 0 });
                                });
                            });
                            // Runs the scan synchronously on the calling thread; the page calls
                            // after it run once it returns.
                            this.oScanEngine.InitializeScan();
                            ControlExtensions.UIThread(this.webScaner, (Action)delegate
                            {
                                webScaner.Document.InvokeScript(StringDecoder.Decode(unchecked(-(1888403455)) ^ -1889264499));
                            });
                            ControlExtensions.UIThread(this.webScaner, (Action)delegate
                            {
                                webScaner.Document.InvokeScript(StringDecoder.Decode(132520241 ^ 133352367), new object[] { StringDecoder.Decode(unchecked(-(343762099)) ^ -342374659), 0 });
                            });
                            GC.Collect();
                        }
                        else
                        {
                            this.oUtils.WriteToFile(String.Format(StringDecoder.Decode(-127240286 ^ -1337050385 ^ 1211176797), this));
                        }
                    }
                    else
                    {
                        this.oUtils.WriteToFile(String.Format(StringDecoder.Decode(-1986195606 ^ -1987554022), this));
                    }
                }
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so the worker finishes normally, without
                // an error result.
                this.oUtils.WriteToFile(String.Format(StringDecoder.Decode(-2096884639 ^ -2096017791), this, ex.Message));
            }

        }

        /// <summary>
        /// Wraps the engine's cookie scan, logging exceptions instead of passing them on.
        /// </summary>
        private void ScanCookies()
        {
            try
            {
                this.oScanEngine.InitializeCookieScan();
                Application.DoEvents();
            }
            catch (Exception ex)
            {

                this.oUtils.WriteToFile(String.Format(StringDecoder.Decode(-2107601279 ^ -175004723 ^ 2011461210), this, ex.Message));
            }
        }

        /// <summary>
        /// Called on each page load, because the injected script text and style sheet belong to the
        /// loaded document. Indexing [0] throws if the page has no element with that tag name.
        /// </summary>
        private void LoadPageResources()
        {
            HtmlElement head = this.webScaner.Document.GetElementsByTagName(StringDecoder.Decode(-91065474 ^ -91820902))[0];
            HtmlElement scriptElement1 = this.webScaner.Document.CreateElement(StringDecoder.Decode(2070861245 << 5 ^ 1842227280));
            HtmlElement CodeElement1 = webScaner.Document.GetElementById(StringDecoder.Decode(823446777 ^ 822111481));
            HtmlElement CodeElement2 = webScaner.Document.GetElementById(StringDecoder.Decode(unchecked(-1906651211 + -890961319) ^ 1495959902));
            // Each of the two script elements, when present, gets its text from a resource; a
            // missing element is skipped.
            if (CodeElement1 != null)
                ((IfacesEnumsStructsClasses.IHTMLScriptElement)CodeElement1.DomElement).text = ASP.Properties.Resources.DisableSelection;
            if (CodeElement2 != null)
                ((IfacesEnumsStructsClasses.IHTMLScriptElement)CodeElement2.DomElement).text = ASP.Properties.Resources.countdown;
            // Adds a new style sheet to the document holding the RCP resource's CSS.
            var RCP = (IfacesEnumsStructsClasses.IHTMLStyleSheet)((IfacesEnumsStructsClasses.IHTMLDocument2)webScaner.Document.DomDocument).createStyleSheet("", 0);
            RCP.cssText = ASP.Properties.Resources.RCP;
        }

        #region Scan page counts

        /// <summary>
        /// An element of the scan page, found by its id: an area's result label or its state image.
        /// </summary>
        public class cPageElement
        {
            private WebBrowser m_Browser;
            public string Id;

            public cPageElement(WebBrowser oBrowser, string sId)
            {
                m_Browser = oBrowser;
                Id = sId;
            }

            /// <summary>
            /// Null while the page is not loaded or has no element with this id.
            /// </summary>
            public HtmlElement Element
            {
                // The element is looked up on each access, so it follows page reloads. It is null
                // before a document exists.
                get { return m_Browser.Document == null ? null : m_Browser.Document.GetElementById(Id); }
            }

            /// <summary>
            /// Shows the image file at sPath in the element.
            /// </summary>
            public void Load(string sPath)
            {
                if (Element != null)
                    Element.SetAttribute("src", sPath);
            }
        }

        public cPageElement lblresultCookies, lblresultMemory, lblresultRegistry, lblResultFiles;
        public cPageElement boxImgCookieScan, boxImgMemScan, boxImgResultRegistry, boxImgResultFilesScan;

        /// <summary>
        /// The scanner is its own tab: UpdateThreatCount shows the total on the page.
        /// </summary>
        public ucScanner ScannerTab { get { return this; } }

        /// <summary>
        /// Shows an area's found count (or sText when given) in its result label; the threat level
        /// becomes the label's class "threatlevelN" for the page's style.
        /// </summary>
        public void SetThreatLabelToUI(cPageElement lbl, int iFound, int iThreatLevel, string sText)
        {
            // Does nothing while the label is not on the page. For example, with iFound 5,
            // iThreatLevel 2 and sText null, the label shows "5" and gets the class
            // "threatlevel2".
            if (lbl.Element == null)
                return;
            lbl.Element.InnerText = string.IsNullOrEmpty(sText) ? iFound.ToString() : sText;
            // Under the WebBrowser's HTML DOM, the class is set through the "className" attribute
            // name.
            lbl.Element.SetAttribute("className", "threatlevel" + iThreatLevel);
        }

        /// <summary>
        /// Overall progress: items scanned, items found, their threat level and the current message.
        /// </summary>
        public void SetScanResult(int iCurrentItemCount, int iTotalFound, int iThreatLevel, string sMessage)
        {
            CallPage("SetScanResult", iCurrentItemCount, iTotalFound, iThreatLevel, sMessage);
        }

        public void ShowFoundCookies()
        {
            CallPage("SetTxtCookies", TotalCookiesFound.ToString());
        }

        public void ShowFoundFiles()
        {
            CallPage("SetTxtFiles", TotalFilesFound.ToString());
        }

        public void ShowFoundMemory()
        {
            CallPage("SetTxtMemory", TotalMemoryFound.ToString());
        }

        public void UpdateThreatCount()
        {
            CallPage("SetTxtTotal", TotalItemCount.ToString());
        }

        /// <summary>
        /// Shows every area's count and the total, e.g. after the last results are loaded.
        /// </summary>
        public void ShowFoundMalicious()
        {
            ShowFoundCookies();
            ShowFoundFiles();
            ShowFoundMemory();
            CallPage("SetTxtRegistry", TotalRegistryFound.ToString());
            CallPage("SetTxtWinSettings", TotalWindowsSettingsFound.ToString());
            UpdateThreatCount();
        }

        /// <summary>
        /// Resets the page to nothing found, before a new scan.
        /// </summary>
        public void ShowNoMalicious()
        {
            // Sends "0" to each area's page function and to the total, in that order.
            foreach (string sFunction in new string[] { "SetTxtCookies", "SetTxtFiles", "SetTxtMemory", "SetTxtRegistry", "SetTxtWinSettings", "SetTxtTotal" })
                CallPage(sFunction, "0");
        }

        /// <summary>
        /// Calls a function of the scan page; nothing happens while no page is loaded.
        /// </summary>
        private void CallPage(string sFunction, params object[] args)
        {
            // A null Document means no page is loaded yet; the call is then dropped without an
            // error.
            if (webScaner.Document != null)
                webScaner.Document.InvokeScript(sFunction, args);
        }

        #endregion

        #region Clean

        /// <summary>
        /// Cleans (quarantines) every found item on the cleaner screen. frmMain's clean worker
        /// calls it on the UI thread; the progress comes back through the engine's events.
        /// </summary>
        public void CleanStart()
        {
            // The cleaner screen is shown before quarantine is enabled and removal starts.
            ShowCleaner();
            oScanEngine.AllowQuarantine = true;
            oScanEngine.RemoveSpywares(true);
        }

        /// <summary>
        /// Like CleanStart, but leaves out the optional items (Windows modifications and settings).
        /// </summary>
        public void CleinUn()
        {
            ShowCleaner();
            oScanEngine.AllowQuarantine = true;
            oScanEngine.RemoveOptionalSpywares();
        }

        /// <summary>
        /// Empties the cleaner's labels, sets its bar to 0..100 and shows the cleaner screen.
        /// </summary>
        private void ShowCleaner()
        {
            // The cast throws InvalidCastException if the parent is not a frmMain; CleanStart and
            // CleinUn do not catch it.
            frmMain oMain = (frmMain)this.Parent;
            oMain.oCleanerUI.clblCleanItem.Text = string.Empty;
            oMain.oCleanerUI.clblCleanTitle.Text = cResourceManager.LoadString("EnCleaning");
            // The bar is set to Marquee style, so it animates without showing the 0..100 value.
            oMain.oCleanerUI.prgBarClean.Style = ProgressBarStyle.Marquee;
            oMain.oCleanerUI.prgBarClean.Maximum = 100;
            oMain.oCleanerUI.prgBarClean.Minimum = 0;
            oMain.ShowScreen(10, 2, true);
        }

        #endregion

        public void BuyNow()
        {
            // Public so the page's scripts can call it through ObjectForScripting; it passes an
            // empty argument to cGlobal.BuyNow.
            cGlobal.BuyNow("");
        }

        private void ScanMemory()
        {
            try
            {
                // Unlike the other area wrappers, this one checks the engine's flag before
                // scanning.
                if (this.oScanEngine.AllowScanMemory)
                    this.oScanEngine.InitializeMemoryScan();
                Application.DoEvents();
            }
            catch (Exception ex)
            {

                this.oUtils.WriteToFile(String.Format(StringDecoder.Decode(~-1733767837 ^ 1732405754), this, ex.Message));
            }
        }

        private void ScanFileSystem()
        {
            try
            {
                this.oScanEngine.InitializeFileSystemScan();
                Application.DoEvents();
            }
            catch (Exception ex)
            {

                oUtils.WriteToFile(String.Format(StringDecoder.Decode(unchecked(898870951 - 260848809) ^ 638724704), this, ex.Message));
            }
        }

        private void ScanRegistry()
        {
            try
            {
                this.oScanEngine.InitializeRegistryScan();
                Application.DoEvents();
            }
            catch (Exception ex)
            {

                oUtils.WriteToFile(String.Format(StringDecoder.Decode(-421386344 ^ -419988410), this, ex.Message));
            }
        }

        /// <summary>
        /// Disposes the designer container, if any, before the base control disposes webScaner as a
        /// child control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The control and the browser are fixed at 845x660, and MaximumSize keeps the control from
        /// growing past that size.
        /// </summary>
        private void InitializeComponent()
        {
            this.webScaner = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // webScaner
            // 
            this.webScaner.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webScaner.Location = new System.Drawing.Point(0, 0);
            this.webScaner.Margin = new System.Windows.Forms.Padding(0);
            this.webScaner.MinimumSize = new System.Drawing.Size(20, 20);
            this.webScaner.Name = StringDecoder.Decode(1068389989 ^ 1069222527);
            this.webScaner.ScrollBarsEnabled = false;
            this.webScaner.Size = new System.Drawing.Size(845, 660);
            this.webScaner.TabIndex = 31;
            // 
            // ucScanner
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.webScaner);
            this.MaximumSize = new System.Drawing.Size(845, 660);
            this.Name = StringDecoder.Decode(-2113917145 << 3 ^ 269755656);
            this.Size = new System.Drawing.Size(845, 660);
            this.ResumeLayout(false);
        }
    }
}
