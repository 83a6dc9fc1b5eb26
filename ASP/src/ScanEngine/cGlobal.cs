/*
 * Holds the program's shared state as static members that any class can read or change without
 * passing objects around. Product, company and version strings come from this assembly's
 * attributes through a chain of fallbacks, and those strings then form the registry key path, the
 * schedule name, the help file name and the tracking parameters on links. Registry reads and
 * writes go through two private helpers that open the program's key under HKCU or HKLM on each
 * call. The settings objects are built on first read, and many alias properties return the same
 * object or field. Page addresses come from app.config appSettings, get tracking parameters added,
 * and are opened with Process.Start.
 */
using Microsoft.Win32;
using ScanEngine.Core;
using ScanEngine.Utils;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ScanEngine
{
    /// <summary>
    /// Process-wide state of the program: settings objects, paths, registry helpers, product
    /// details and run flags. Several names stand for one value: the alias properties hand on to
    /// the member that holds it.
    /// </summary>
    public static partial class cGlobal
    {
        #region Product details

        /// <summary>
        /// The assembly that contains cGlobal itself, not the entry executable, so every attribute
        /// and version read below comes from this assembly.
        /// </summary>
        private static readonly Assembly m_oAssembly = typeof(cGlobal).Assembly;

        /// <summary>
        /// Returns the one attribute of type T set on the assembly, or null when it is absent;
        /// Attribute.GetCustomAttribute throws AmbiguousMatchException if the attribute appears
        /// more than once.
        /// </summary>
        private static T GetAttribute<T>() where T : Attribute
        {
            return (T)Attribute.GetCustomAttribute(m_oAssembly, typeof(T));
        }

        /// <summary>Product name from the assembly description, else its title.</summary>
        public static string GetProductNameFromDesc()
        {
            // An empty description counts as missing, so the chain goes on. For example,
            // Description "" and Title "Scanner" give "Scanner"; with neither attribute set the
            // result is the assembly's simple name.
            AssemblyDescriptionAttribute oDesc = GetAttribute<AssemblyDescriptionAttribute>();
            if (oDesc != null && !string.IsNullOrEmpty(oDesc.Description))
                return oDesc.Description;
            AssemblyTitleAttribute oTitle = GetAttribute<AssemblyTitleAttribute>();
            // The assembly's simple name ends the chain, so the method returns a name even when no
            // attributes are set.
            return oTitle != null && !string.IsNullOrEmpty(oTitle.Title) ? oTitle.Title : m_oAssembly.GetName().Name;
        }

        /// <summary>
        /// The full order is Product attribute, then Description, then Title, then the assembly
        /// name. An empty Product text falls through just like a missing attribute.
        /// </summary>
        public static string GetProductName()
        {
            AssemblyProductAttribute oProduct = GetAttribute<AssemblyProductAttribute>();
            return oProduct != null && !string.IsNullOrEmpty(oProduct.Product) ? oProduct.Product : GetProductNameFromDesc();
        }

        /// <summary>
        /// Falls back to the product name, so the registry path
        /// SOFTWARE\&lt;company&gt;\&lt;product&gt; still has two parts. With no company or product
        /// attributes, both parts are the same name.
        /// </summary>
        public static string GetCompanyName()
        {
            AssemblyCompanyAttribute oCompany = GetAttribute<AssemblyCompanyAttribute>();
            return oCompany != null && !string.IsNullOrEmpty(oCompany.Company) ? oCompany.Company : GetProductName();
        }

        /// <summary>
        /// Unlike the getters above, this one has no fallback chain. It returns an empty string
        /// only when the attribute is missing; otherwise it returns the attribute's text as it is
        /// set.
        /// </summary>
        public static string GetCopyrightDetails()
        {
            AssemblyCopyrightAttribute oCopyright = GetAttribute<AssemblyCopyrightAttribute>();
            return oCopyright != null ? oCopyright.Copyright : string.Empty;
        }

        public static Version cAppVersion => m_oAssembly.GetName().Version;

        public static string GetApplicationVersion() => cAppVersion.ToString();
        /// <summary>
        /// Reads the assembly of ScanDll.cGlobal, which is a different class from this one and may
        /// live in another assembly, so this version can differ from GetApplicationVersion.
        /// </summary>
        public static string GetDetectionEngineVersion() => typeof(ScanDll.cGlobal).Assembly.GetName().Version.ToString();
        /// <summary>
        /// DATABASE_VERSION is a plain uint field with no initializer, so this returns "0" until
        /// some code assigns it.
        /// </summary>
        public static string GetDatabaseVersion() => DATABASE_VERSION.ToString();

        /// <summary>Short folder name of the product under the company folder.</summary>
        public static string DATABASE_DIR_APP_NAME => GetProductNameFromDesc();
        /// <summary>
        /// Each of these names recomputes the value by reflection on every read; nothing is cached.
        /// </summary>
        public static string ASP_INSTALL_DIR => GetProductNameFromDesc();
        /// <summary>
        /// Path.Combine joins the two names into a relative path. For example, company "Acme" and
        /// product "Scanner" give "Acme\Scanner" on Windows.
        /// </summary>
        public static string mstrlic => Path.Combine(GetCompanyName(), GetProductNameFromDesc());
        public static string OfferName => GetProductNameFromDesc();
        /// <summary>
        /// Starts at zero; nothing in this file changes it.
        /// </summary>
        public static int ProductId = 0;

        #endregion

        #region Paths

        /// <summary>
        /// Bare folder and file names with no folder part. They are constants, so other assemblies
        /// copy their values in at build time.
        /// </summary>
        public const string ASP_DATABASE_FOLDER_NAME = "Database";
        public const string ASP_UPDATE_FOLDER_NAME = "Updates";
        public const string HIST_FOLDERNAME = "History";
        public const string CONFIG_UPDATE_FILE = "Config";
        public const string strBackupFolderName = "Backup";
        public const string QUARANTINE_FOLDER_NAME = "Quarantine";
        /// <summary>
        /// The value includes the leading dot, so it can be appended to a file name directly.
        /// </summary>
        public const string QUARANTINECOMPRESSEDARCHIEVE = ".zip";
        public const string UPDATE_FILE = "ToolUpdtDetails";
        public const string PARAMETER_SQL_FILE_EXTENSION = ".sql";
        public const string APPLIED_SQL_EXTENSION = ".applied";
        public const string SPYWARE_PARAMETERS_SQL_DB_NAME = "Parameters.db";
        public const string PARAMETER_UPDATE_SQL_TABLE_NAME = "PParameters";
        public const string AUTO_UPDATER_FILENAME = "AutoUpdater.exe";
        public const string WATCH_COMMON_SCRIPT_FILENAME = "WatchCommon.exe";
        public const string UIFILE_NAME = "ASP.exe";
        /// <summary>
        /// Holds the same text as AUTO_UPDATER_FILENAME; both names give "AutoUpdater.exe".
        /// </summary>
        public const string UpdaterExeName = "AutoUpdater.exe";
        public const string PowerBundleProcessName = "PowerBundle";
        /// <summary>
        /// Matches a path that ends in one of the six extensions. The match is case-sensitive
        /// unless the caller passes RegexOptions.IgnoreCase: "a.tar.gz" matches through "gz", but
        /// "A.ZIP" does not with the default options.
        /// </summary>
        public const string ARCHIVE_EXTENSIONS_PATTERN = @"\.(zip|rar|cab|7z|gz|tar)$";
        public const string sYaraDecryptionKey = "0123456789abcdef0123456789abcdef";

        /// <summary>
        /// Each read creates a new CUtils and asks it again, so the folder follows whatever that
        /// method returns at the time of the call.
        /// </summary>
        private static string AppDataPath => new CUtils().getAppDataApplicationPath();

        /// <summary>Folder of the signature databases (CommonAppData).</summary>
        public static string DatabasePath => new CUtils().GetDatabasePath();
        public static string sDbFolderPath => DatabasePath;
        /// <summary>
        /// The logs sit directly under the app-data folder. For example, an app-data path of
        /// C:\Data\App gives C:\Data\App\Debug.log.
        /// </summary>
        public static string DEBUG_LOG_FILE => Path.Combine(AppDataPath, "Debug.log");
        public static string DEBUG_LOG_YARA => Path.Combine(AppDataPath, "Yara.log");
        /// <summary>
        /// This is the folder itself, not a file name inside it.
        /// </summary>
        public static string strAppErrorLogPath => AppDataPath;
        public static string LOCQUARANTINEFOLDERPATH => Path.Combine(AppDataPath, QUARANTINE_FOLDER_NAME);
        /// <summary>
        /// Both names give the Quarantine subfolder of the app-data folder, not of the database
        /// folder.
        /// </summary>
        public static string QuarantinePath => LOCQUARANTINEFOLDERPATH;
        /// <summary>
        /// The rules and whitelist files sit under DatabasePath, while the INI file and the logs
        /// sit under the app-data folder, so the two groups can be in different places.
        /// </summary>
        public static string sYaraRulesFilePath => Path.Combine(DatabasePath, "YaraRules.dat");
        public static string sWhiteListDBFilePath => Path.Combine(DatabasePath, "SafeDB.db");
        public static string sYaraScanPathsIniPath => Path.Combine(AppDataPath, "YaraScanPaths.ini");
        public static string YARA_INI_PATH => sYaraScanPathsIniPath;
        /// <summary>Folder of the serialized signature files (cSerializer keeps them beside the databases).</summary>
        public static string SPYWARE_PARAMETERS_SQL_LOCAL_FOLDER => DatabasePath;
        /// <summary>
        /// A new CUtils is made on every read, the same way as AppDataPath.
        /// </summary>
        public static string UTILITY_SCAN_RESULTS_DIR => new CUtils().getUserAppDataLogPath();
        /// <summary>
        /// Built from the AppDomain base directory rather than Application.StartupPath, which in a
        /// normal desktop launch is the same folder.
        /// </summary>
        public static string DB_UPDATE_FILE_PATH => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DatabaseUpdate.exe");

        /// <summary>
        /// All three return the full executable path, file name included; GetAppExeName gives the
        /// whole path, not just the name.
        /// </summary>
        public static string GetAppPath() => Application.ExecutablePath;
        public static string GetScheduledAppPath() => Application.ExecutablePath;
        public static string GetAppExeName() => Application.ExecutablePath;
        /// <summary>
        /// The result depends only on sExeName. For example, "AutoUpdater.exe" gives &lt;startup
        /// folder&gt;\AutoUpdater.exe, whatever nSource and bSilent are.
        /// </summary>
        public static string GetExecutablePath(string sExeName, int nSource, bool bSilent) => Path.Combine(Application.StartupPath, sExeName);
        public static string AppPath(string sExeName, int nSource, bool bSilent) => GetExecutablePath(sExeName, nSource, bSilent);
        /// <summary>
        /// The help file is expected in the startup folder and named after the product description,
        /// for example "Scanner.chm".
        /// </summary>
        public static string GetHelpFilePath() => Path.Combine(Application.StartupPath, GetProductNameFromDesc() + ".chm");
        /// <summary>
        /// Returns the full path, the same as GetHelpFilePath.
        /// </summary>
        public static string GetHelpFileName() => GetHelpFilePath();

        #endregion

        #region Registry

        /// <summary>
        /// Startup entry names and registry value names used as keys. The spelling of each must
        /// match what was written before, or earlier values will not be found.
        /// </summary>
        public const string STARTUP_NAME = "ASP";
        public const string STARTUP_NAME_CHKSTARTUP = "ASPChkStartup";
        public const string STARTUP_NAME_WIN8TILE = "ASPWin8Tile";
        public const string REG_BROWSER_SCAN_DONE = "BrowserScanDone";
        public const string REG_BROWSER_LAST_SCAN_DATE = "BrowserLastScanDate";
        public const string REG_IE_STATUS = "IEStatus";
        public const string REG_CHROME_STATUS = "ChromeStatus";
        public const string REG_FIREFOX_STATUS = "FirefoxStatus";
        public const string REG_OPERA_STATUS = "OperaStatus";
        public const string REG_INFECTED_STATUS = "InfectedStatus";
        public const string THREATS_FOUND_KEYNAME = "ThreatsFound";
        public const string DND = "DND";
        public const string ShowOneTimeExitNagSettingInServer = "ShowOneTimeExitNag";
        public const string ShowEXitTrayNagSettingInServer = "ShowExitTrayNag";
        /// <summary>
        /// A relative key path with no hive. HandlerRegPaths returns this same text.
        /// </summary>
        public const string HOMEPAGE_SUBKEYTOWATCH = @"Software\Microsoft\Internet Explorer";
        public static string HandlerRegPaths => HOMEPAGE_SUBKEYTOWATCH;
        public const string IEHOME_DEFAULT = "about:blank";

        /// <summary>The program's key, under HKCU for the user and HKLM for all users.</summary>
        public static string GetAppRegKeyPath() => @"SOFTWARE\" + GetCompanyName() + @"\" + GetProductNameFromDesc();
        /// <summary>
        /// Three more names for the same key path. None of them has a leading backslash.
        /// </summary>
        public static string GetAppRegistryPath() => GetAppRegKeyPath();
        public static string RegistryPath => GetAppRegKeyPath();
        public static string UIRegKeyPath => GetAppRegKeyPath() + @"\UI";
        public static string ScanInfoRegKeyPath => GetAppRegKeyPath() + @"\ScanInfo";
        /// <summary>
        /// SP_REGPATH and WEEKLY_STARTUP_RUN_KEY begin with a backslash, unlike the other key paths
        /// built here, so the two forms cannot be swapped in code that compares or joins paths.
        /// </summary>
        public static string SP_REGPATH => @"\" + GetAppRegKeyPath() + @"\SP";
        /// <summary>
        /// Sits beside the product's key under the company key, not inside it.
        /// </summary>
        public static string AsoRegKeyPath => @"SOFTWARE\" + GetCompanyName() + @"\ASO";
        public static string strREG_KEY_SDM => GetAppRegKeyPath() + @"\SDM";
        public static string WEEKLY_STARTUP_RUN_KEY => @"\" + GetAppRegKeyPath() + @"\Weekly";

        /// <summary>
        /// Opens the key read-only on each call and disposes it at once. A missing key or a missing
        /// value both give oDefault. The returned object has the stored type, for example int for a
        /// DWORD and string for a String value.
        /// </summary>
        private static object GetValue(RegistryKey oRoot, string sName, object oDefault)
        {
            using (RegistryKey oKey = oRoot.OpenSubKey(GetAppRegKeyPath(), false))
            {
                return oKey == null ? oDefault : oKey.GetValue(sName, oDefault);
            }
        }

        /// <summary>
        /// CreateSubKey opens the key for writing, creating it first if needed. Under HKLM this
        /// needs rights to write to that hive; without them, it throws, and the exception reaches
        /// the caller because nothing here catches it.
        /// </summary>
        private static void SetValue(RegistryKey oRoot, string sName, object oValue, RegistryValueKind eKind)
        {
            using (RegistryKey oKey = oRoot.CreateSubKey(GetAppRegKeyPath()))
            {
                // As on Windows, a String value is stored as the value's text (Mono refuses other types).
                oKey.SetValue(sName, eKind == RegistryValueKind.String ? oValue?.ToString() : oValue, eKind);
            }
        }

        /// <summary>
        /// User methods use HKCU and common methods use HKLM, both with the same subkey path.
        /// ReadUserAppdataRegistryValue passes null, so a missing value gives null.
        /// </summary>
        public static object GetUserAppdataRegistryValue(string sName, object oDefault) => GetValue(Registry.CurrentUser, sName, oDefault);
        public static object ReadUserAppdataRegistryValue(string sName) => GetValue(Registry.CurrentUser, sName, null);
        public static void SetUserAppdataRegistryValue(string sName, object oValue, RegistryValueKind eKind) => SetValue(Registry.CurrentUser, sName, oValue, eKind);
        public static object GetCommonAppdataRegistryValue(string sName, object oDefault) => GetValue(Registry.LocalMachine, sName, oDefault);
        public static void SetCommonAppdataRegistryValue(string sName, object oValue, RegistryValueKind eKind) => SetValue(Registry.LocalMachine, sName, oValue, eKind);
        /// <summary>
        /// Values with the "Param" name are read from the HKLM key.
        /// </summary>
        public static object GetCommonParamRegistryValue(string sName, object oDefault) => GetCommonAppdataRegistryValue(sName, oDefault);

        /// <summary>Other names of the user-key getter.</summary>
        public static object GetRegistryValue(string sName, object oDefault = null) => GetUserAppdataRegistryValue(sName, oDefault);
        /// <summary>
        /// Each of these names reads the HKCU key through the same path, whatever the name
        /// suggests.
        /// </summary>
        public static object GetSettingValue(string sName, object oDefault) => GetUserAppdataRegistryValue(sName, oDefault);
        public static object GetSystemSetting(string sName, object oDefault) => GetUserAppdataRegistryValue(sName, oDefault);
        public static object GetServiceValue(string sName, object oDefault) => GetUserAppdataRegistryValue(sName, oDefault);
        public static object GetSPRegistryValue(string sName, object oDefault) => GetUserAppdataRegistryValue(sName, oDefault);
        public static object GetPayLoad(string sName, object oDefault) => GetUserAppdataRegistryValue(sName, oDefault);
        public static object GetTrialInfo(string sName, object oDefault) => GetUserAppdataRegistryValue(sName, oDefault);
        public static object ReadRegistryKeyFromRCP(string sName, object oDefault) => GetUserAppdataRegistryValue(sName, oDefault);
        /// <summary>
        /// Uses the boxed int 0 as the default, so a missing value returns 0 and not null.
        /// </summary>
        public static object GetSAD_IAPStatusValue_Mix_Non_Service(string sName) => GetUserAppdataRegistryValue(sName, 0);

        /// <summary>Other names of the user-key setter.</summary>
        public static void SetRegistryValue(string sName, object oValue, RegistryValueKind eKind) => SetUserAppdataRegistryValue(sName, oValue, eKind);
        /// <summary>
        /// Each of these names writes the HKCU key; none of them writes to HKLM.
        /// </summary>
        public static void setRegistryValue(string sName, object oValue, RegistryValueKind eKind) => SetUserAppdataRegistryValue(sName, oValue, eKind);
        public static void SetRegValue(string sName, object oValue, RegistryValueKind eKind) => SetUserAppdataRegistryValue(sName, oValue, eKind);
        public static void SetUserRegistryValue(string sName, object oValue, RegistryValueKind eKind) => SetUserAppdataRegistryValue(sName, oValue, eKind);
        public static void SetValueInRegistry(string sName, object oValue, RegistryValueKind eKind) => SetUserAppdataRegistryValue(sName, oValue, eKind);
        public static void SaveAppSetting(string sName, object oValue, RegistryValueKind eKind) => SetUserAppdataRegistryValue(sName, oValue, eKind);
        public static void SaveToRegistry(string sName, object oValue, RegistryValueKind eKind) => SetUserAppdataRegistryValue(sName, oValue, eKind);
        public static void SubmitRegValues(string sName, object oValue, RegistryValueKind eKind) => SetUserAppdataRegistryValue(sName, oValue, eKind);
        public static void UpdateSystemSetting(string sName, object oValue, RegistryValueKind eKind) => SetUserAppdataRegistryValue(sName, oValue, eKind);
        public static void SetSPRegistryValue(string sName, object oValue, RegistryValueKind eKind) => SetUserAppdataRegistryValue(sName, oValue, eKind);
        public static void WriteSPRegistryValue(string sName, object oValue, RegistryValueKind eKind) => SetUserAppdataRegistryValue(sName, oValue, eKind);

        /// <summary>Reads a value under an HKLM key given by its path.</summary>
        public static object GetRegValue(string sKeyPath, string sName)
        {
            // Unlike the helpers above, this reads any key path under HKLM, not only the program's
            // key. A missing key or a missing value both give null.
            using (RegistryKey oKey = Registry.LocalMachine.OpenSubKey(sKeyPath, false))
            {
                return oKey == null ? null : oKey.GetValue(sName);
            }
        }

        /// <summary>Writes a per-user install date (dd/MM/yyyy) as the first install date.</summary>
        public static void xWudVBhMWk(string sDate) => cRegistrySettings.Set_FirstAppInstallDate(sDate);

        /// <summary>Turns HKEY_USERS\&lt;current user's SID&gt; into HKEY_CURRENT_USER (input in lower case).</summary>
        public static string ReplaceRegSID(string sPath) => Regex.Replace(sPath, @"hkey_users\\s-1-5-21(-\d+)+", "hkey_current_user");

        /// <summary>
        /// Counts as installed when the HKLM ASOPath value has non-empty text. A missing value
        /// gives string.Empty and false. A DWORD 0 turns into "0" and gives true.
        /// </summary>
        public static bool IsASPInstalled() => !string.IsNullOrEmpty(Convert.ToString(GetCommonParamRegistryValue("ASOPath", string.Empty)));

        /// <summary>
        /// Version 6.2 or higher under the NT platform, which is Windows 8 or later. Without an
        /// application manifest, Environment.OSVersion on .NET Framework reports later Windows
        /// releases as 6.2 as well.
        /// </summary>
        public static bool IsWin8TileStartup() => Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version >= new Version(6, 2);

        /// <summary>
        /// Below 6.0, which is the XP and Server 2003 family.
        /// </summary>
        public static bool IsXPOrOlderOS() => Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version < new Version(6, 0);

        /// <summary>
        /// Only a stored 1 turns this on; a missing value gives 0. Convert.ToInt32 throws
        /// FormatException if the value holds non-numeric text.
        /// </summary>
        public static bool IsSelfProtectionOn() => Convert.ToInt32(GetUserAppdataRegistryValue("SelfProtection", 0)) == 1;

        /// <summary>
        /// The default is 1, so notifications are allowed when the value has never been written.
        /// </summary>
        public static bool IsAllowUpdateNotification() => Convert.ToInt32(GetUserAppdataRegistryValue("UpdateNotification", 1)) == 1;

        #endregion

        #region Settings objects

        /// <summary>
        /// Backing field of oRegistrySettings. It stays null until the first read.
        /// </summary>
        private static cRegistrySettings m_oRegistrySettings;
        /// <summary>The registry-backed settings and registration record.</summary>
        public static cRegistrySettings oRegistrySettings
        {
            // Creates the object on first read. Setting null makes the next read build a fresh
            // one, and all the alias properties below read through this getter, so they see any
            // replacement.
            get { return m_oRegistrySettings ?? (m_oRegistrySettings = new cRegistrySettings()); }
            set { m_oRegistrySettings = value; }
        }
        /// <summary>
        /// Read-only aliases: each returns the same instance as oRegistrySettings, so a change made
        /// through one name shows through all of them.
        /// </summary>
        public static cRegistrySettings oSettingsManager => oRegistrySettings;
        public static cRegistrySettings cUserExperienceSettings => oRegistrySettings;
        public static cRegistrySettings oAppSettings => oRegistrySettings;
        public static cRegistrySettings oRegistrationInfo => oRegistrySettings;
        public static cRegistrySettings oRegistry => oRegistrySettings;
        public static cRegistrySettings g_oRegistrationDetails => oRegistrySettings;
        public static cRegistrySettings oScheduleSettings => oRegistrySettings;
        public static cRegistrySettings ScheduleManager => oRegistrySettings;
        public static cRegistrySettings oConfig => oRegistrySettings;
        public static cRegistrySettings oIniFile => oRegistrySettings;
        public static cRegistrySettings oProtectionSettings => oRegistrySettings;
        public static cRegistrySettings SettingsINI => oRegistrySettings;

        /// <summary>
        /// Backing field of oScanSettings. It stays null until the first read.
        /// </summary>
        private static cScanSettings m_oScanSettings;
        /// <summary>The user.db settings; made on first use.</summary>
        public static cScanSettings oScanSettings
        {
            // Made on first read, like oRegistrySettings. Reading CurrentLangSettings or
            // AddTrackingParams also triggers this creation.
            get { return m_oScanSettings ?? (m_oScanSettings = new cScanSettings()); }
            set { m_oScanSettings = value; }
        }
        /// <summary>
        /// Goes through the oScanSettings getter, so reading it can construct cScanSettings.
        /// </summary>
        public static cLanguageSettings CurrentLangSettings => oScanSettings.CurrentLangSettings;

        /// <summary>Options of the current scan: type, areas and extra items.</summary>
        public static cScanParams oScanOptions = new cScanParams();
        /// <summary>
        /// Made when the type is first used, not lazily. Every alias reads the field each time, so
        /// if oScanOptions is reassigned, all of these names return the new object.
        /// </summary>
        public static cScanParams oAssetManager => oScanOptions;
        public static cScanParams DataManager => oScanOptions;
        public static cScanParams CustomScanSettings => oScanOptions;
        public static cScanParams dbSettings => oScanOptions;
        public static cScanParams oCurrentScanOptions => oScanOptions;
        public static cScanParams oInfectedExpress => oScanOptions;
        public static cScanParams cScanParams => oScanOptions;
        public static cScanParams ScanprofileInfo => oScanOptions;
        public static cScanParams UserDefinedScanTypeValues => oScanOptions;
        public static cScanParams oCustomScanSettings => oScanOptions;
        public static cScanParams appSettings => oScanOptions;
        public static cScanParams oThisScanDetails => oScanOptions;
        public static cScanParams mScan => oScanOptions;
        /// <summary>
        /// No initializer, so it holds the enum's default value until it is assigned.
        /// </summary>
        public static cEnums.eScanType eLastScanType;

        /// <summary>Registration state; read from the licence library.</summary>
        public static cRegDetails cRegDetails = new cRegDetails();

        /// <summary>Install type, set from the registry by cRegistrySettings.GetSetupType.</summary>
        public static cEnums.eSetupType SetupType = cEnums.eSetupType.Normal;
        /// <summary>
        /// These aliases have setters that write SetupType itself; assigning any of them changes
        /// the value that every other name returns.
        /// </summary>
        public static cEnums.eSetupType AppSetupType { get => SetupType; set => SetupType = value; }
        public static cEnums.eSetupType iSetupType { get => SetupType; set => SetupType = value; }
        public static cEnums.eSetupType IS_ONETIME_REG_DONE { get => SetupType; set => SetupType = value; }
        public static cEnums.eSetupType setupType { get => SetupType; set => SetupType = value; }
        public static cEnums.eSetupType eCurrentSetupType { get => SetupType; set => SetupType = value; }

        /// <summary>
        /// Starts at BEST_SYSTEM_PERFORMANCE. The three aliases below read and write this same
        /// field.
        /// </summary>
        public static cEnums.eLoadConfiguration LoadConfiguration = cEnums.eLoadConfiguration.BEST_SYSTEM_PERFORMANCE;
        public static cEnums.eLoadConfiguration SType { get => LoadConfiguration; set => LoadConfiguration = value; }
        public static cEnums.eLoadConfiguration enLoadConfiguration { get => LoadConfiguration; set => LoadConfiguration = value; }
        public static cEnums.eLoadConfiguration SelectedLoadConfiguration { get => LoadConfiguration; set => LoadConfiguration = value; }

        /// <summary>Log writer shared by the classes that have none of their own.</summary>
        public static CUtils Logger = new CUtils();
        /// <summary>
        /// Aliases of the Logger field. They read the field on each access, so reassigning Logger
        /// changes what they return.
        /// </summary>
        public static CUtils Utility => Logger;
        public static CUtils myLog => Logger;
        public static CUtils glfgLoggingMain => Logger;
        public static CUtils appErrorLog => Logger;
        public static CUtils GlobalEnvironmentConfiguration => Logger;
        public static CUtils gLogger => Logger;

        /// <summary>Names of the main page's script functions.</summary>
        public static class oJS
        {
            /// <summary>
            /// Each constant's value equals its own name.
            /// </summary>
            public const string sFnIsImagesLoaded = "sFnIsImagesLoaded";
            public const string sFnSettingsClick = "sFnSettingsClick";
        }

        /// <summary>Localised text by key (from the INI files cResourceManager loads).</summary>
        public static class LanguageSupport
        {
            /// <summary>
            /// Looks up the text through cResourceManager.LoadString; getDescription below does the
            /// same lookup.
            /// </summary>
            public static string GetTranslation(string sKey) => cResourceManager.LoadString(sKey);
        }
        public static string getDescription(string sKey) => cResourceManager.LoadString(sKey);

        #endregion

        #region Resources and lists

        /// <summary>
        /// Shared, mutable collections handed out by reference. Dictionary and List take no lock,
        /// so code that writes to them from more than one thread must coordinate.
        /// </summary>
        public static Dictionary<string, string> lRCDic1 = new Dictionary<string, string>();
        public static Dictionary<string, KeyValuePair<string, string>> allCategoryValues = new Dictionary<string, KeyValuePair<string, string>>();
        /// <summary>
        /// Both names return the same dictionary object as allCategoryValues, so an entry added
        /// through one name appears under all three.
        /// </summary>
        public static Dictionary<string, KeyValuePair<string, string>> DCategoryNames => allCategoryValues;
        public static Dictionary<string, KeyValuePair<string, string>> dictCategoryImages => allCategoryValues;
        public static Dictionary<string, KeyValuePair<string, string>> ActionsTakenLocalisation = new Dictionary<string, KeyValuePair<string, string>>();
        public static Dictionary<short, cUtilitiesDetails> sUtilitiesDetailsTemp = new Dictionary<short, cUtilitiesDetails>();
        /// <summary>
        /// Setting dicUtilities replaces sUtilitiesDetailsTemp, so both names always refer to the
        /// same dictionary.
        /// </summary>
        public static Dictionary<short, cUtilitiesDetails> dicUtilities { get => sUtilitiesDetailsTemp; set => sUtilitiesDetailsTemp = value; }
        public static Dictionary<string, object> Session = new Dictionary<string, object>();
        public static List<string> cVendorErrors = new List<string>();
        public static List<string> oLstTrialMessage = new List<string>();
        public static List<string> lPreviousUpdatedUrl = new List<string>();
        public static List<string> lsCurrentExecutingThreads = new List<string>();
        /// <summary>
        /// These two have no initializer and stay null until they are assigned, unlike the lists
        /// around them.
        /// </summary>
        public static List<string> sLstYaraScanPaths;
        public static List<string> sLstYaraScanPaths_Recursive;
        public static List<string> alQuickScanDirList = new List<string>();
        /// <summary>
        /// An empty array rather than null, so callers can loop over it safely before it is filled.
        /// </summary>
        public static string[] ASP_CONTEXTMENU_PATH = new string[0];

        /// <summary>Command-line arguments, set before the main form is made.</summary>
        public static List<string> lsCommandLineArgs = new List<string>();
        /// <summary>
        /// Returns the list itself, not a copy, so changes made by the caller show in
        /// lsCommandLineArgs.
        /// </summary>
        public static List<string> GetCommandLineArgs() => lsCommandLineArgs;
        public static List<string> commandLineFromFile = new List<string>();
        /// <summary>
        /// The names of the RpcFuncIdentifier members, worked out once when the type is first used
        /// and sorted by their underlying values.
        /// </summary>
        public static List<string> lsASOParams = Enum.GetNames(typeof(cEnums.RpcFuncIdentifier)).ToList();
        /// <summary>Arguments of an unattended run.</summary>
        public static List<string> GetUnattendedRunArgs() => new List<string> { "/STARTSCAN", "/INVOKEDBYCA", "SILENT" };

        #endregion

        #region Command words and keys

        /// <summary>
        /// Switch texts compared against the command line. Some include a leading "/" or "-" and
        /// some, such as "quickrepair", do not.
        /// </summary>
        public const string APP_CMD_PARAMS_SETTINGS = "/settings";
        public const string ROUTECOMMAND = "/route";
        public const string ROUTECOMMAND_QUICK_REPAIR = "quickrepair";
        public const string ROUTECOMMAND_ShowSilent = "/showsilent";
        public const string COMMAND_PARAM_PREFIX_SELFPROTECTION = "/sp";
        public const string COMMAND_PARAM_PREFIX_SELFPROTECTION_ALTERNATE = "-sp";
        /// <summary>
        /// A token inside a message text, meant to be swapped for the number of threats.
        /// </summary>
        public const string VAR_STR_NO_OF_THREATS = "%NO_OF_THREATS%";
        /// <summary>
        /// A .NET custom format string: two-digit day, two-digit month, four-digit year.
        /// </summary>
        public const string BULL_DEF_DATE_FORMAT = "dd/MM/yyyy";
        public const string UTM_TRACKING_ACTION = "UTM_TRACKING";
        public const string UTM_SCAN_ACTION = "UTM_SCAN";
        public const string SAAA_CONNECTION_ERROR = "SAAA_CONNECTION_ERROR";
        public const string SAAA_UPTO_DATE = "SAAA_UPTO_DATE";
        public const string SAAA_VERIFING_DOWNLOADED_FILE = "SAAA_VERIFING_DOWNLOADED_FILE";
        /// <summary>
        /// Both constants are empty strings.
        /// </summary>
        public const string ASP_GA_ID = "";
        public const string NewProductIsAvailableStatus = "";

        /// <summary>
        /// For example, a product description of "Scanner" gives "Scanner Scheduled Scan".
        /// GetScanSchedularID returns the same text.
        /// </summary>
        public static string GetScheduleName() => GetProductNameFromDesc() + " Scheduled Scan";
        public static string GetScanSchedularID() => GetScheduleName();
        /// <summary>
        /// Always 0.
        /// </summary>
        public static int GetTaskIndex() => 0;

        #endregion

        #region Numbers

        /// <summary>
        /// These version numbers have no initializer, so they are zero until they are assigned.
        /// </summary>
        public static uint DATABASE_VERSION;
        public static int DATABASE_SAFE_VERSION;
        public static int DATABASE_YARA_VERSION;
        public static string DATABASE_DATE = string.Empty;
        public static string CurrentDatabaseDate { get => DATABASE_DATE; set => DATABASE_DATE = value; }
        public static string sSpywareMasterVersion = string.Empty;
        public static int GetTotalCleanItemsCountARM;
        /// <summary>
        /// 52428800 bytes = 50 × 1024 × 1024, which is 50 MiB. The hashing limit has the same
        /// value.
        /// </summary>
        public static long nMaxFileSizeToScan = 52428800;
        public static long nMaxFileSizeToHash = 52428800;
        public static long nMinDiskSpaceRequired = 100;
        public static long MinimumHardDiskSpaceRequired => nMinDiskSpaceRequired;
        public static long nExtensionsNeeded;
        /// <summary>
        /// Starts at 3; it is a mutable field, not read from config.
        /// </summary>
        public static int MAX_UPDATE_SAME_DAY_COUNT = 3;
        /// <summary>
        /// A value in days, as its name states; it starts at 7.
        /// </summary>
        public static int iLogSendIntervalDays = 7;
        public static int WINDOWS_SERVER_NT;
        public static int IsShowthreeTimeExitNag_EXIT_TRAY;
        public static int is_MWB_curl;
        public static DateTime dServiceMigrationDate = DateTime.MinValue;
        public static uint nMainWindowHandle;
        /// <summary>Threat level given to every Windows-settings finding.</summary>
        public static int nWindowsSettingsThreatLevel = 5;

        /// <summary>Timer intervals and waits, in milliseconds, read from app.config where set.</summary>
        private static int GetConfigInt(string sKey, int nDefault)
        {
            // A missing key makes AppSettings return null, TryParse fails, and nDefault is used;
            // text such as "abc" does the same. Padded text such as " 7 " parses to 7. The fields
            // below call this once, when the type is first used, so app.config edits made after
            // that are not seen.
            int nValue;
            return int.TryParse(ConfigurationManager.AppSettings[sKey], out nValue) ? nValue : nDefault;
        }
        /// <summary>
        /// Plain fields that are not read from config: 60000 ms is one minute, 300000 is five
        /// minutes, 10000 is ten seconds and 100000 is 100 seconds. Only the fields that call
        /// GetConfigInt check app.config.
        /// </summary>
        public static int nScheduledScanCheckInterval = 60000;
        /// <summary>
        /// 3600000 ms is one hour.
        /// </summary>
        public static int IOYRO8NmAI = 3600000;
        public static int nPowerBundleSilentCheckInterval = 300000;
        public static int nTrayMenuUpdateInterval = 3600000;
        public static int nSilentStartScanDelay = 10000;
        public static int nServiceCallTimeout = 100000;
        /// <summary>
        /// Read from app.config once. For example, a missing UPDATE_URL_TRY_COUNT gives 3.
        /// </summary>
        public static int UPDATE_URL_TRY_COUNT = GetConfigInt("UPDATE_URL_TRY_COUNT", 3);
        public static int INI_REFETCH_INTERVAL = GetConfigInt("INI_REFETCH_INTERVAL", 5000);
        public static int iRelogonUpdateminutes = GetConfigInt("iRelogonUpdateminutes", 60);
        public static int iAppDnldRetryCount = 3;
        /// <summary>
        /// Reads the config key "TotalServers" and uses 1 when it is missing or not a number.
        /// </summary>
        public static int iAppDnldRetryServer = GetConfigInt("TotalServers", 1);
        public static int iAppDnldRetryInterwal = 5000;
        public static int iTotalDownloadRetry = 3;
        public static int iRetryTimeSpan = 5000;

        #endregion

        #region Run flags

        /// <summary>
        /// Process-wide flags with no locking; each is a plain static field.
        /// </summary>
        public static bool RestartRequired;
        public static bool LogOffRequired;
        public static bool IsScanRunning;
        /// <summary>
        /// These setters write IsScanRunning or IsUpdateRunning directly, so both names of each
        /// pair always agree.
        /// </summary>
        public static bool IsScanInProgress { get => IsScanRunning; set => IsScanRunning = value; }
        public static bool IsUpdateRunning;
        public static bool IsUpdateInProgress { get => IsUpdateRunning; set => IsUpdateRunning = value; }
        public static bool IsCleanRunning;
        /// <summary>A service call of the home client is running.</summary>
        public static bool IsHomeClientRunning;
        /// <summary>True while a scan, clean, update or home-client call keeps the program busy.</summary>
        public static bool IsAppBusy() => IsHomeClientRunning || IsScanRunning || IsUpdateRunning || IsCleanRunning;

        /// <summary>Value given to WebBrowser.ScriptErrorsSuppressed everywhere.</summary>
        public static bool SuppressScriptErrors = true;
        /// <summary>
        /// Every one of these read-only names returns SuppressScriptErrors, which is true by
        /// default, whatever the name implies. For example, ShowScriptErrors and
        /// bSuppressScriptErrors both give true.
        /// </summary>
        public static bool bShowWebScriptErrors => SuppressScriptErrors;
        public static bool bIsErrorSuppressed => SuppressScriptErrors;
        public static bool IsDotNetError => SuppressScriptErrors;
        public static bool DispErrors => SuppressScriptErrors;
        public static bool ScriptErrorsSuppressed => SuppressScriptErrors;
        public static bool gDisableScriptErrors => SuppressScriptErrors;
        public static bool HIDE_SCRIPT_ERRORS => SuppressScriptErrors;
        public static bool ShowScriptErrors => SuppressScriptErrors;
        public static bool bDebug => SuppressScriptErrors;
        public static bool Debug => SuppressScriptErrors;
        public static bool IsDebugOn => SuppressScriptErrors;
        public static bool bSuppressScriptErrors => SuppressScriptErrors;
        public static bool SHOW_WEBBROWSER_READONLY_ERRORS => SuppressScriptErrors;
        public static bool bShowErrcAndErrd => SuppressScriptErrors;

        /// <summary>
        /// Flags that start false, except DisplayNags, m_SHOW_NOTIFICATION_BUBBLE and
        /// m_bAppEnabled, which start true, and the two OS and YARA flags further down.
        /// </summary>
        public static bool bExitOnClose;
        public static bool bSilentMode;
        public static bool bHideNotifications;
        public static bool bReportProgressToHomeClient;
        public static bool bReportCleanToHomeClient;
        public static bool ScanOptional;
        public static bool SilentUser;
        public static bool FOyRAXHNDu;
        public static bool bSendBHOLog;
        public static bool hnSqs9WxeC;
        public static bool VI7qDg1WD6;
        public static bool RdpqO8ODFg;
        public static bool bFileHelperEnabled;
        public static bool bResetToShowcase;
        public static bool Yf2RSKe6NC;
        public static bool bIsOptionalClean;
        public static bool RhGq02WSH8;
        public static bool bAskBeforeAppDownload;
        public static bool zIQFxvWT2T;
        public static bool bUtilityDownloadInProgress;
        public static bool bShowStartupShieldTab;
        public static bool bSendSecurityCenterInfo;
        public static bool bIncludeStartupManagerLog;
        public static bool bIncludeInstalledAppsLog;
        public static bool bMatchDatabaseFolders;
        public static bool IsAppShutDown;
        public static bool IsAutoStartCleaning;
        public static bool IsProcInProgress;
        public static bool IsResultsDialogShown;
        public static bool IsScanStopped;
        public static bool IsLoggedOut;
        public static bool LogoutAfterRegistration;
        public static bool IsNewAppUpdateAvailable;
        public static bool IsWebProtectionChanged;
        public static bool IsSAD_Paid;
        public static bool isSAD_IAPEnabled;
        public static bool isSadTabEnabled;
        public static bool isSOTOn;
        public static bool isShutDownPrompt;
        public static bool isAppClosedForAddinInstallation;
        public static bool isCustomScanFromPC;
        public static bool isEngineReset;
        public static bool ISFromUtilityKit;
        public static bool Is_RPCFUNCTION_CALLED;
        public static bool IsLaunchedByPowerBundle;
        public static bool IsShownOneTimeNagClean;
        public static bool IsShown_NLInfection_Tray_Nag;
        public static bool IsASOOfferEnabled;
        public static bool IsPowerBundleEnabled;
        public static bool ShowPowerBundleOffers;
        public static bool DisplayNags = true;
        public static bool DONT_CHECK_NAG_VERSION_EXPIRED;
        public static bool FromAlertScreen;
        public static bool hasRASFile;
        public static bool m_IsMessageDisplayed;
        public static bool m_IGNORE_CMD_PARAM;
        public static bool m_SHOW_NOTIFICATION_BUBBLE = true;
        public static bool m_DownloadUpdatesInProgress;
        public static bool m_bAppEnabled = true;
        public static bool m_bLicExpMsgShown;
        public static bool m_bLicTrialMsgShown;
        /// <summary>
        /// Recomputed on every read from cRegDetails.IsRegistered. It has no setter, so a trial
        /// state can only change through cRegDetails.
        /// </summary>
        public static bool g_IsTrial => !cRegDetails.IsRegistered;
        public static bool bAutoFix;
        public static bool bIsAutoFixReboot;
        public static bool bBackgroundScan;
        public static bool bCheckInternetConnectivity;
        public static bool bDPFFromFinishClean;
        public static bool bDPFFromHome;
        public static bool bDPFLaunchRequested;
        public static bool bIsExtraInfoEnabled;
        public static bool bIsInUpdateMode;
        public static bool bIsProgressOn;
        public static bool bIsUpdateAutomaticlly;
        /// <summary>
        /// Set once when the type is first used: true on a non-NT platform, or on NT version
        /// 6.1.7601 (Windows 7 SP1) or higher. For example, 6.1.7600 gives false and 6.2.9200 gives
        /// true.
        /// </summary>
        public static bool bIsWindows7SP1OrAbove = Environment.OSVersion.Platform != PlatformID.Win32NT || Environment.OSVersion.Version >= new Version(6, 1, 7601);
        // The YARA binding (libyaraNET in Stubs.dll, over libyara9) ships with the program, so scans take the YARA path.
        public static bool bIsYARADLLLoaded = true;
        public static bool bNewLanguageDetected;
        public static bool bPowerSaving;
        public static bool bShowPowerSaving;
        public static bool bQueueInit;
        public static bool bResetToken;
        public static bool bScanThreatStatus;
        public static bool bScheduledScanPending;
        public static bool bSendInstalledAppsLog;
        public static bool bSendStartupManagerLog;
        public static bool bShowScanResults;
        public static bool bSigUpdateOnly;
        public static bool blQuickScanFlag;
        public static bool blShowBrowserPrerequisites;
        public static bool blnErrorReporting;
        public static bool blnOfferUpdate;
        public static bool blnScanInProgress;
        public static bool blnSetUpNowOffer;
        public static bool blnStopScanBtn;
        public static bool blnTryNowOffer;

        /// <summary>
        /// Text fields that start empty rather than null.
        /// </summary>
        public static string m_iFileScanned = string.Empty;
        public static string m_szScanDuration = string.Empty;
        public static string sHdFx_FixCount = string.Empty;
        public static string sHdFx_TimeElapsed = string.Empty;
        public static string sModelNo = string.Empty;
        public static string sProcessorName = string.Empty;
        public static string sRam = string.Empty;

        /// <summary>
        /// True when any network interface is up other than loopback or tunnel interfaces; it does
        /// not show that the internet can be reached.
        /// </summary>
        public static bool IsConnected() => NetworkInterface.GetIsNetworkAvailable();
        /// <summary>
        /// Each of these returns a flag or a registry value; none of them changes state or shows
        /// anything.
        /// </summary>
        public static bool CheckScheduledScan() => bScheduledScanPending;
        public static bool CanSaveThreatStatus() => !bScanThreatStatus;
        /// <summary>
        /// The default is 0, so the result is true only when the HKCU value is exactly 1.
        /// </summary>
        public static bool ShowWelcomeScreenIfNeeded() => Convert.ToInt32(GetUserAppdataRegistryValue("ShowWelcomeScreen", 0)) == 1;
        public static bool CheckIfAnyProductUpdateAvailable() => IsNewAppUpdateAvailable;

        #endregion

        #region System details

        /// <summary>
        /// Returns the machine name, not a hardware model.
        /// </summary>
        public static string GetModelNo() => Environment.MachineName;
        /// <summary>
        /// For example, 8 logical processors on a 64-bit OS give "8 x x64".
        /// </summary>
        public static string GetProcessorName() => Environment.ProcessorCount + " x " + (Environment.Is64BitOperatingSystem ? "x64" : "x86");
        /// <summary>
        /// WorkingSet is this process's memory in bytes, so the result is the process's megabytes,
        /// not the machine's RAM. For example, 157286400 gives "150".
        /// </summary>
        public static string GetRam() => (Environment.WorkingSet / (1024 * 1024)).ToString();
        public static string GetOSVersionString() => Environment.OSVersion.VersionString;
        /// <summary>
        /// Reports the OS bitness, not the process bitness, so a 32-bit process on 64-bit Windows
        /// still gives "64".
        /// </summary>
        public static string GetOSBitness() => Environment.Is64BitOperatingSystem ? "64" : "32";
        public static string GetUserName() => Environment.UserName;
        public static string GetMacAddress() => CUtils.MacAddress;
        /// <summary>
        /// The executable's size in bytes, as text.
        /// </summary>
        public static string GetAppFileSize() => new FileInfo(Application.ExecutablePath).Length.ToString();

        #endregion

        #region Links

        /// <summary>A page address from app.config.</summary>
        private static string GetConfigUrl(string sKey) => Convert.ToString(ConfigurationManager.AppSettings[sKey]);

        /// <summary>Adds the tracking parameters (source, product, version, language) to a page address.</summary>
        public static string AddTrackingParams(string sUrl, string sSource)
        {
            // A null or empty address gives an empty string. OpenUrl then does nothing, so a
            // missing config key opens no page.
            if (string.IsNullOrEmpty(sUrl))
                return string.Empty;
            return sUrl + (sUrl.Contains("?") ? "&" : "?") + string.Format("src={0}&product={1}&ver={2}&lang={3}",
                Uri.EscapeDataString(sSource ?? string.Empty), Uri.EscapeDataString(GetProductNameFromDesc()), GetApplicationVersion(),
                oScanSettings.LanguageCode);
        }
        /// <summary>
        /// The result depends only on sUrl and nSource, which becomes the src text; the three names
        /// give the same address.
        /// </summary>
        public static string BuildUrl(string sUrl, int nSource, bool bRegistered) => AddTrackingParams(sUrl, nSource.ToString());
        public static string BuildOfferUrl(string sUrl, int nSource, bool bRegistered) => BuildUrl(sUrl, nSource, bRegistered);
        public static string GetOrderUrl(string sUrl, int nSource, bool bRegistered) => BuildUrl(sUrl, nSource, bRegistered);
        /// <summary>
        /// Passes an empty source, so src= is sent with no value.
        /// </summary>
        public static string BuildUrlTracking(string sUrl, bool bRegistered) => AddTrackingParams(sUrl, string.Empty);
        /// <summary>
        /// When bTrack is false, the address comes back exactly as given, null included.
        /// </summary>
        public static string GetLinkToOpen(string sUrl, bool bTrack) => bTrack ? AddTrackingParams(sUrl, string.Empty) : sUrl;

        /// <summary>Tracking address of a finished scan: the action and the counts in order.</summary>
        public static string ReportOnlineScanRecorder(string sAction, params object[] oCounts)
        {
            // For example, the action "UTM_SCAN" with counts 3, 0 and 1 ends in "&counts=3,0,1".
            // If TRACKING_URL is missing, the result is "&counts=3,0,1" with no address in front
            // of it.
            return AddTrackingParams(GetConfigUrl("TRACKING_URL"), sAction) + "&counts=" + string.Join(",", oCounts);
        }

        /// <summary>
        /// Each value is read from app.config on every access. A missing key gives null, because
        /// Convert.ToString of a null string returns null.
        /// </summary>
        public static string szOrderUrl => GetConfigUrl("BuyNow");
        public static string OfferLink => GetConfigUrl("OfferLink");
        public static string GetOfferLink() => OfferLink;
        public static string ProtectNowPage => GetConfigUrl("ProtectNow");
        public static string strPageUrl => GetConfigUrl("PageUrl");
        public static string c_MP => GetConfigUrl("MP");
        public static string ForumsLink => GetConfigUrl("Forums");
        public static string THANKS_GIVING => GetConfigUrl("ThanksGiving");
        public static string CO_GSA_BASE_URL => GetConfigUrl("BaseUrl");
        public static string CO_GSA_URL_WELCOMEPAGE => GetConfigUrl("WelcomePage");
        /// <summary>
        /// These are more names for the same config values; every help name reads the "Help" key.
        /// </summary>
        public static string GetBaseUrl() => CO_GSA_BASE_URL;
        public static string GetOnlineStatus() => GetConfigUrl("OnlineStatus");
        public static string LaunchAppDataService() => GetConfigUrl("AppDataService");
        public static string GetCompanyUrl() => GetConfigUrl("Contact");
        public static string GetCompanyWebsiteUrl() => GetConfigUrl("CompanyWebsite");
        public static string GetHelpUrl() => GetConfigUrl("Help");
        public static string GetHelpURL() => GetHelpUrl();
        public static string GetHelpLinkURL() => GetHelpUrl();
        public static string GetHelpWebLink() => GetHelpUrl();
        public static string GetOnlineHelpLink() => GetHelpUrl();
        public static string GetReferenceGuideURL() => GetConfigUrl("ReferenceGuide");
        public static string GetRCPLinkInstalled() => GetConfigUrl("RCPLink");
        public static string GetADULinkInstalled() => GetConfigUrl("ADULink");

        private static void OpenUrl(string sUrl)
        {
            // Empty or null addresses are skipped. Process.Start opens the address with the
            // shell's default handler, and any exception it throws reaches the caller.
            if (!string.IsNullOrEmpty(sUrl))
                Process.Start(sUrl);
        }
        /// <summary>Opens the order page; param names the button that asked.</summary>
        public static void BuyNow(string param) => OpenUrl(AddTrackingParams(szOrderUrl, param));
        /// <summary>
        /// The text passed to BuyNow becomes the src parameter of the order page address.
        /// </summary>
        public static void LaunchASPPurchasingPage() => BuyNow("ASP");
        public static void LaunchASPUnregisteredProduct() => BuyNow("ASP_UNREG");
        /// <summary>
        /// The RCP and ADU pages take their addresses from their own config keys, and the source
        /// texts tell the expired case from the unregistered case.
        /// </summary>
        public static void LaunchRCPExpiredProduct() => OpenUrl(AddTrackingParams(GetRCPLinkInstalled(), "RCP_EXP"));
        public static void LaunchRCPUnRegisteredProduct() => OpenUrl(AddTrackingParams(GetRCPLinkInstalled(), "RCP_UNREG"));
        public static void LaunchADUExpiredProduct() => OpenUrl(AddTrackingParams(GetADULinkInstalled(), "ADU_EXP"));
        public static void LaunchADUUnRegisteredProduct() => OpenUrl(AddTrackingParams(GetADULinkInstalled(), "ADU_UNREG"));
        /// <summary>
        /// Opened without tracking parameters, unlike the launch methods above.
        /// </summary>
        public static void ShowPromotionsHelp() => OpenUrl(GetConfigUrl("Promotions"));
        /// <summary>
        /// Writes DWORD 1 under the program's HKCU key.
        /// </summary>
        public static void setASOSPStartup() => SetUserAppdataRegistryValue("ASOSPStartup", 1, RegistryValueKind.DWord);

        #endregion
    }
}
