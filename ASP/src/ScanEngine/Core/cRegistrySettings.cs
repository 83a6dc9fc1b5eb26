using Microsoft.Win32;
using ScanEngine;
using ScanEngine.Core;
using ScanEngine.Utils;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ScanEngine.Core
{
    /// <summary>
    /// Instance members log failures through their own CUtils; static members have no logger and no
    /// try blocks, so anything the cGlobal helpers throw passes straight to their callers.
    /// </summary>
    public class cRegistrySettings
    {
        #region Prop
        public string ScheduleTime
        {
            get;
            set;
        }

        public DateTime PbScheduleTime
        {
            get;
            set;
        }

        public cEnums.SCHEDULE_OPTIONS ScheduleType
        {
            get;
            set;
        }

        public uint TOOLHWND
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Created once per instance in the constructor. Each catch block in the instance methods
        /// formats this object and the exception message into one line and hands it to WriteToFile,
        /// so the log shows which object failed but not where.
        /// </summary>
        private CUtils WriteLog;

        #region PUBLIC STRUCTS

        /// <summary>
        /// Field order and types must stay in the SYSTEMTIME order and sizes. Both the kernel32
        /// calls and the stored binary value depend on this exact 16-byte sequential layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct SystemTimeStructure
        {
            /// <summary>
            /// Holds DateTime.Year as written by SetTime, so the value stays within 1 to 9999 and
            /// always fits a ushort.
            /// </summary>
            public ushort startupRelatedYear;

            /// <summary>
            /// Month number 1 to 12, copied from DateTime.Month.
            /// </summary>
            public ushort startupRelatedMonth;

            /// <summary>
            /// Numeric value of DateTime.DayOfWeek, so 0 to 6.
            /// </summary>
            public ushort startupRelatedDayOfWeek;

            /// <summary>
            /// Day of the month, 1 to 31.
            /// </summary>
            public ushort startupRelatedDay;

            /// <summary>
            /// Hour in 24-hour form, 0 to 23, taken from whatever kind of DateTime is passed in; no
            /// conversion to UTC is done.
            /// </summary>
            public ushort startupRelatedHour;

            /// <summary>
            /// Minute, 0 to 59.
            /// </summary>
            public ushort startupRelatedMinute;

            /// <summary>
            /// Second, 0 to 59.
            /// </summary>
            public ushort startupRelatedSecond;

            /// <summary>
            /// Millisecond, 0 to 999; this is the last of the eight two-byte fields, ending the
            /// 16-byte block.
            /// </summary>
            public ushort startupRelatedMilliseconds;
        }

        #endregion

        #region PUBLIC MEMBER DEFINITIONS

        /// <summary>
        /// Public value-name constants for other code to use. None of the members shown in this
        /// class reference them; each one looks up its value name through StringTable instead, so
        /// changing a constant here does not change what these members read or write.
        /// </summary>
        public const string REGSTR_LAST_SCAN_RESULTS = "StrLastScanResults";
        public const string REGSTR_LAST_ERRS_FIXED = "StrLastErrorsFixed";
        public const string REGSTR_CUR_SCAN_TIME = "CurrentScanTime";
        public const string REGSTR_PBSCHEDULED_TIME = "PBScheduledTime";
        public const string REGSTR_PBSCHEDULED_TIME_BIN = "PBScheduledTimeBin";
        public const string REGSTR_SCHEDULED_ENTRY_NAME = "ScheduledEntryName";
        public const string REGSTR_SCHEDULED_TIME = "ScheduledTime";
        public const string REGSTR_SCHEDULED_TYPE = "ScheduledType";
        public const string REGSTR_TOOL_HANDLE = "TOOLHWND";
        public const string REGSTR_PBKEY = "PbKey";
        public const string REGSTR_OLDASP_KEY = "RegisteredPass";
        public const string REGSTR_OLDASP_UNAME = "RegisteredUser";
        public const string REGSTR_OLDASP_REGDATE = "RegisterDate";
      

        public const string REGSTR_SHOW_TOASTERPOPUP = "ShowResToaster";

        public const string REGSTR_SHOW_TOASTERPOPUP_OT = "ShowResToaster_OneTime";

        public const string REGSTR_PHONENO = "TELNO";
        public const string REGSTR_PHONENO_FRENCH = "TELNOFR";
        public const string REGSTR_PHONENO_JAPAN = "TELNOJA";
        public const string REGSTR_SILENT_ENALBELD = "issilent";
        public const string REGSTR_POWERBUNDLE_ENABLED = "showpb";
        public const string REGSTR_FILE_TYPE_HELPER_ENABLED = "showfth";
        public const string REGSTR_FILE_TYPE_HELPER_SHOW_SETTING = "showfthsetting";
        public const string REGSTR_STARTUP_MANAGER_ENABLED = "showsm";
        public const string REGSTR_BROWSER_CLEANER_ENABLED = "showbc";

        public const string REGSTR_PHONE_NO_ENABLED = "isphone";
        public const string REGSTR_ASO_ENABLED = "IsASOPromoEnabled";
        public const string REGSTR_SCAN_OPTIONAL_ITEMS = "IsScanOptional";
        public const string REGSTR_UTILITIESKIT_ENABLED = "showutk";



        public const string REGSTR_ASO_LAST_SCAN_RESULTS = "ErrorCount";
        public const string REGSTR_ASO_ICON_STATUS = "iconStatus";
        public const string REGSTR_ASO_CUR_MSG = "MSG";
        public const string REGSTR_ASO_CUR_MSG_HOME = "MSGOnHome";
        public const string REGSTR_ASO_LASTSCANTIME = "LastScanDateTime";

        public const string REGSTR_SP_DBVERSION = "dbversion";

        public const string REGSTR_REGVER_UINS_ASO = "REGISTEREDVERFOUNINSTALL";
        public const string REGSTR_REGVER_ONLYCOOKIE_ASO = "OnlyCookieFound";
        public const string REGSTR_ASO_INNER_SCAN_HOME = "innerscandone";

        #region appdata
        public const string REGSTR_VALUE_MACHINE_UNIQUE_ID = "macid";
        public const string REGSTR_KEY = "Key";
        public const string REGSTR_ADDITIONALPARAMFROMAPP = "additionalparamfromapp";
        public const string REGSTR_INSTALLED_DATE_UTC = "utcinstalleddate";
        public const string REGSTR_EXPIRED = "Expired";
        public const string REGSTR_REGVER = "REGVER";
        public const string REGSTR_REGVER_UINS = "REGVER-UNINSTALL";
        public const string REGSTR_MAXFIXLIMIT = "MaxFixLimit";
        public const string REGSTR_INSTALLEDPATH = "InstalledPath";

        public const string REGSTR_APP_BUYNOW_URL = "BuyNowURL";
        public const string REGSTR_APP_RENEWNOW_URL = "RenewNowURL";
        public const string REGSTR_APP_UTM_SRC = "ASOBUILDFOR";
        public const string REGSTR_APP_UTM_CAMPAIGN = "ASO3CAM";
        public const string REGSTR_APP_UTM_MEDIUM = "utm_medium";
        public const string REGSTR_APP_UTM_AFFILIATEID = "ASO3AFFILIATE";
        public const string REGSTR_APP_X_AT = "x-at";
        public const string Finalparams = "finalparams";
        public const string REGSTR_APP_UTM_CID = "utm_cid";
        public const string REGSTR_APP_UTM_DAYS = "utm_days";
        public const string REGSTR_APP_UTM_UPDATEDATE = "utm_updatedate";
        public const string REGSTR_APP_UTM_UPDT = "utm_updt";
        public const string REGSTR_IS_SHOWCASE_DEP_ON_INI = "IsShowcaseDepOnUpdIni";

        public const string REGSTR_APP_SUPPORT_PHONE = "G_SUPPORT_PHONE_NUM";
        public const string REGSTR_AFTER_INSTALL_URL = "afterInstallUrl";
        public const string REGSTR_PB_BUYNOW_URL = "BuyNowURLPB";
        public const string REGSTR_ASP_BUYNOW_URL = "BuyNowURLASP";
        public const string REGSTR_ADU_BUYNOW_URL = "BuyNowURLADU";
        public const string REGSTR_RCP_BUYNOW_URL = "BuyNowURLRCP";

        public const string REGSTR_ASP_RENEWNOW_URL = "RenewNowURLASP";
        public const string REGSTR_ADU_RENEWNOW_URL = "RenewNowURLADU";
        public const string REGSTR_RCP_RENEWNOW_URL = "RenewNowURLRCP";


      
    

        public const string REGSTR_BC_MONITOR_SHOW = "showbcmonitor";
        public const string REGSTR_BC_MONITOR_LAST_SHOW = "showbcmlastshow";


        public const string REGSTR_FreeAppTrialKey = "FreeAppTrialKey";
        public const string REGSTR_EMAIL = "Email";
        public const string REGSTR_IS_SERVER_INFORMED_FOR_FREE_CLEANING = "IsServerInformedForFreeCleaning";
        public const string REGSTR_IS_FREE_CLEANING_DONE = "IsFreeCleanDone";
        public const string REGSTR_APP_SETUP_TYPE = "setup_type";
        public const string REGSTR_FREE_APP_REGISTERED = "IsFreeAppReg";
        public const string REGSTR_ADDON_IE = "Addons_IE";
        public const string REGSTR_ADDON_GC = "Addons_GC";
        public const string REGSTR_ADDON_FF = "Addons_FF";
        public const string REGSTR_ADDON_OPERA = "Addons_Opera";
        public const string REGSTR_BC_SCAN_DONE = "IsScanDone";
        public const string REGSTR_BC_LAST_SCAN = "LastScanTime";
        public const string REGSTR_BC_INFECTED = "NonRecAddonEnable";
        public const string FREE_EMAIL = "FreeEmail";
        public const string REGSTR__SPC_BUILD = "DepOnSPCDock";
        public const string REGSTR_NAG_COUNT = "Nagcount";
        public const string REGSTR_NAG_SHOWN = "IsShownNag";
        public const string REGSTR_EXIT_NAG_COUNT = "ExitNagcount";
        public const string REGSTR_INSTALL_DATE = "FirstInstallDate";
        public const string REGSTR_RESET_EXIT_COUNTER = "ResetExitNagcount";

        public const string REGSTR_NL_NO_INFECTION_NAG_COUNT = "NLTrayNag";
        public const string REGSTR_NL_NO_INFECTION_NAG_SHOW = "ShowNLNoInfectionNag";
        public const string REGSTR_NL_INFECTION_NAG_SHOW = "ShowNLInfectionNag";


        public const string REGSTR_CN_TRACKING_DONE = "CN";


        public const string REGSTR_YARA_VERSION = "YrVer";
        public const string REGSTR_SAFE_DB_VERSION = "SfdVer";
        public const string One_Time_Clean_DateTime = "onetimecleandatetime";


        public const string REGSTR_IS_PRODUCT_NOTIFICATION = "IsPN";
        public const string REGSTR_IS_Web_Protection = "IsWP";
        #endregion
        public const string REGSTR_ASO_ASP_STARTUP = "ASO_ASP_STARTUP";

        #endregion
        public const string SCAN_DATE = "LastScanDate";
        public const string CLEAN_DATE = "LastCleanDate";

        /// <summary>
        /// A fixed text, unlike REGSTR_APP_bdt below, which is set at run time.
        /// </summary>
        public const string REGSTR_APP_bdts = "24-08-2026";
        /// <summary>
        /// Public, static and not read-only, so any code can overwrite it after the static
        /// constructor has set it. Ticks count 100-nanosecond intervals, so for present-day times
        /// the text is an 18-digit number.
        /// </summary>
        public static string REGSTR_APP_bdt;

        /// <summary>
        /// Only the logger is set up here; the four auto-properties at the top start at their
        /// default values until a caller assigns them.
        /// </summary>
        public cRegistrySettings()
        {
            WriteLog = new CUtils();
        }

        /// <summary>
        /// Taken once, when the type is first used, so it holds the tick count (UTC) at that moment
        /// for the rest of the process.
        /// </summary>
        static cRegistrySettings()
        {
            REGSTR_APP_bdt = DateTime.UtcNow.Ticks.ToString();
        }

        /// <summary>
        /// Declared with SetLastError so a failure could be read through Marshal.GetLastWin32Error,
        /// but GetSystemTime returns nothing. Its only use here is in SetTime, which overwrites
        /// every field it fills.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetSystemTime", SetLastError = true)]
        private static extern void GetSystemTime(ref SystemTimeStructure Time);

        [DllImport("kernel32.dll", EntryPoint = "SetSystemTime", SetLastError = true)]
        private static extern bool SetSystemTime(ref SystemTimeStructure Time);

        #region PUBLIC METHODS

        /// <summary>
        /// Writes licence state, install path and last-scan results to the registry. Every failure
        /// is caught and logged, so a failing write skips the remaining writes without telling the
        /// caller.
        /// </summary>
        public void SaveSettings()
        {
            // A single try covers every write in order. If any machine-hive write throws, for
            // example for lack of machine-level rights, none of the user-hive writes, deletions or
            // UI texts below run, although the writes that came before it stay in place.
            try
            {
                // License
                cGlobal.SetCommonAppdataRegistryValue(StringTable.Get(-1883532264 ^ -1884337408), cGlobal.cRegDetails.Key, RegistryValueKind.String);
                // Booleans are stored as DWord values through Convert.ToInt32, so true becomes 1
                // and false becomes 0.
                cGlobal.SetCommonAppdataRegistryValue(StringTable.Get(-1232852422 - -1425936398 ^ 194353858), Convert.ToInt32(cGlobal.cRegDetails.IsExpired), RegistryValueKind.DWord);
                cGlobal.SetCommonAppdataRegistryValue(StringTable.Get(-598337110 ^ -599753636), Convert.ToInt32(cGlobal.cRegDetails.IsRegistered), RegistryValueKind.DWord);
                // IsRegistered is written under a second value name with the same 0 or 1, and both
                // names are repeated in the user hive below.
                cGlobal.SetCommonAppdataRegistryValue(StringTable.Get(1422572412 ^ 1423776736), Convert.ToInt32(cGlobal.cRegDetails.IsRegistered), RegistryValueKind.DWord);
                // The trial clean count is stored as a DWord with no range check.
                cGlobal.SetCommonAppdataRegistryValue(StringTable.Get(-399085056 ^ 1048714540 << 4), cGlobal.cRegDetails.TrialCleanItemCount, RegistryValueKind.DWord);
                // Application.StartupPath is the folder of the running executable, so the stored
                // path follows wherever the program was started from, not where it was installed.
                cGlobal.SetCommonAppdataRegistryValue(StringTable.Get(498108291 >> 5 ^ 16393446), Application.StartupPath, RegistryValueKind.String);

                // Read after the machine-hive writes. If this call throws, those writes remain and
                // everything from here on is skipped.
                cLastScanLogDetails oLastScan = cGlobal.oScanSettings.ShowLastScanLogDetails();
                // new DateTime() is year 1. DateTime.TryParse also resets the variable to that
                // same value when parsing fails, so either way year 1 means no usable date.
                DateTime lastScanDate = new DateTime();
                // Repeats the six machine-hive values in the user hive with the same data, so each
                // hive can be read without the other.
                cGlobal.SetUserAppdataRegistryValue(StringTable.Get(823446777 ^ 822088673), cGlobal.cRegDetails.Key, RegistryValueKind.String);
                cGlobal.SetUserAppdataRegistryValue(StringTable.Get(~-977893054 ^ 979293751), Convert.ToInt32(cGlobal.cRegDetails.IsExpired), RegistryValueKind.DWord);
                cGlobal.SetUserAppdataRegistryValue(StringTable.Get(-1883532264 ^ -1884425746), Convert.ToInt32(cGlobal.cRegDetails.IsRegistered), RegistryValueKind.DWord);
                cGlobal.SetUserAppdataRegistryValue(StringTable.Get(unchecked(1286565217 - -693399553) ^ 1981054462), Convert.ToInt32(cGlobal.cRegDetails.IsRegistered), RegistryValueKind.DWord);
                cGlobal.SetUserAppdataRegistryValue(StringTable.Get(~-977893054 ^ 979293821), cGlobal.cRegDetails.TrialCleanItemCount, RegistryValueKind.DWord);
                cGlobal.SetUserAppdataRegistryValue(StringTable.Get(-1060359411 ^ -1059351593), Application.StartupPath, RegistryValueKind.String);


                // With no data-file version loaded, the three last-scan values are removed from
                // the user hive instead of written. The tray and UI values in the else branch are
                // then left as they were.
                if (cGlobal.DATABASE_VERSION == 0)
                {
                    // Goes through this class's own delete method, which opens the app key under
                    // the current user and returns quietly when the key is missing. A value that
                    // is already absent is not an error.
                    DeleteUserAppdataRegistryValue(StringTable.Get(-1883532264 ^ -1884355306));
                    DeleteUserAppdataRegistryValue(StringTable.Get(328398774 ^ 327575168));
                    DeleteUserAppdataRegistryValue(StringTable.Get(-1824521507 << 2 ^ 1293396876));
                }
                else
                {
                    // The found and fixed counts are written here with String kind, while the
                    // found count is written again as a DWord under the UI key below.
                    cGlobal.SetUserAppdataRegistryValue(StringTable.Get(-470862722 ^ -470047376), oLastScan.FoundItem, RegistryValueKind.String);
                    cGlobal.SetUserAppdataRegistryValue(StringTable.Get(-370716931 ^ -1930687403 ^ 1696584606), oLastScan.CurrentFixedCount, RegistryValueKind.String);

                    // The binary scan time is written only when the stored date text parses.
                    // Otherwise lastScanDate stays at its default (year 1), which the check
                    // further down turns into empty text.
                    if (DateTime.TryParse(oLastScan.LastScanDate, out lastScanDate))
                        cGlobal.SetUserAppdataRegistryValue(StringTable.Get(-1977774132 ^ -1979044044), SetTime(lastScanDate), RegistryValueKind.Binary);



                    // Makes sure the UI key exists under the current user before the values below
                    // are written into it.
                    if (Registry.CurrentUser.OpenSubKey(cGlobal.UIRegKeyPath) == null)
                    {
                        Registry.CurrentUser.CreateSubKey(cGlobal.UIRegKeyPath);
                    }
                    // Formatted with a pattern taken from StringTable even when parsing failed;
                    // the next check then blanks it.
                    string sDateTime = lastScanDate.ToString(StringTable.Get(-1763742402 ^ -1765225436));
                    // Year 1 is DateTime's default value, so it marks a date that failed to parse.
                    // The UI then gets an empty string rather than 01/01/0001.
                    if (lastScanDate.Year == 1)
                    {
                        sDateTime = "";
                    }

                    // The key name is the hive name and the UI key path joined by a format string
                    // from StringTable. Registry.SetValue creates any missing key itself. The
                    // found count goes in as a DWord here.
                    Registry.SetValue(string.Format(StringTable.Get(-1763742402 ^ -1765023194), Registry.CurrentUser.Name, cGlobal.UIRegKeyPath), StringTable.Get(-1383952478 >> 5 ^ -42224321), oLastScan.FoundItem, RegistryValueKind.DWord);
                    // Stores the inverse of the found count: 1 when nothing was found, 0 when one
                    // or more items were found.
                    Registry.SetValue(string.Format(StringTable.Get(-238135452 ^ -237315972), Registry.CurrentUser.Name, cGlobal.UIRegKeyPath), StringTable.Get(-253411986 ^ -252535756), Convert.ToInt32(oLastScan.FoundItem) > 0 ? 0 : 1, RegistryValueKind.DWord);
                    // Holds the formatted scan date, or an empty string when the stored date did
                    // not parse.
                    Registry.SetValue(string.Format(StringTable.Get(unchecked(-(1503152969)) ^ -1502397521), Registry.CurrentUser.Name, cGlobal.UIRegKeyPath), StringTable.Get(-1075217163 ^ -1073816185), sDateTime, RegistryValueKind.String);
                    // The data-file version is known to be non-zero in this branch, since zero
                    // takes the delete path above.
                    Registry.SetValue(string.Format(StringTable.Get(-91065474 ^ -91816858), Registry.CurrentUser.Name, cGlobal.UIRegKeyPath), StringTable.Get(-2049222392 ^ -2050070950), cGlobal.DATABASE_VERSION, RegistryValueKind.DWord);
                    string toolTipToShow, sRes;
                    // Both texts start from the same default resource. If neither count matches
                    // the four branches below (for example a negative count), that default is what
                    // gets stored.
                    toolTipToShow = sRes = cResourceManager.LoadString(StringTable.Get(-1568416047 ^ -1567326393));
                    // The four branches cover each pairing of found (0 or more) with fixed (0 or
                    // more). English uses the resource text alone in most cases. Other languages
                    // mostly add the scan date by formatting it into the text.
                    if (oLastScan.FoundItem == 0 && oLastScan.CurrentFixedCount == 0)
                    {
                        // Only the English check decides the text style; every other language
                        // takes the else path.
                        if (cGlobal.oScanSettings.CurrentLangSettings.LangIdentifier == LanguageManager.ELangID.ENGLISH)
                        {
                            // With nothing found and nothing fixed, English stores the same
                            // resource text for both the tray and the home screen, with no date.
                            toolTipToShow = cResourceManager.LoadString(StringTable.Get(473491038 ^ 472860646));
                            sRes = toolTipToShow;
                        }
                        else
                        {
                            toolTipToShow = cResourceManager.LoadString(StringTable.Get(203255504 ^ 251365870 ^ 49429982));
                            // The format pattern from StringTable receives the tooltip text as
                            // argument 0 and the date text as argument 1; with an empty date, only
                            // the fixed parts of the pattern surround the tooltip text.
                            sRes = string.Format(StringTable.Get(-2107601279 ^ -175004723 ^ 2011598006), toolTipToShow, sDateTime);
                        }

                    }
                    else if (oLastScan.FoundItem > 0 && oLastScan.CurrentFixedCount == 0)
                    {
                        if (cGlobal.oScanSettings.CurrentLangSettings.LangIdentifier == LanguageManager.ELangID.ENGLISH)
                        {
                            // English text for items found but none fixed; the item count is not
                            // put into it here.
                            toolTipToShow = cResourceManager.LoadString(StringTable.Get(-91065474 ^ -91893392));
                            sRes = toolTipToShow;
                        }
                        else
                        {
                            // The item count is put into the localised text by replacing a
                            // placeholder, then the date is appended by format.
                            toolTipToShow = cResourceManager.LoadString(StringTable.Get(unchecked(-1160610222 + 343204730) ^ -816677792)).Replace(StringTable.Get(1085409886 ^ 1084674976), oLastScan.FoundItem.ToString());
                            sRes = string.Format(StringTable.Get(2016477902 ^ -547169534 ^ -1488685002), toolTipToShow, sDateTime);

                        }

                    }
                    else if (oLastScan.FoundItem == 0 && oLastScan.CurrentFixedCount > 0)
                    {

                        if (cGlobal.oScanSettings.CurrentLangSettings.LangIdentifier == LanguageManager.ELangID.ENGLISH)
                        {
                            // This is the only English branch that adds the scan date, so sRes and
                            // toolTipToShow differ here for English.
                            toolTipToShow = cResourceManager.LoadString(StringTable.Get(-1986195606 ^ -1987400414));

                            sRes = string.Format(StringTable.Get(350728350 >> 2 ^ 86920669), toolTipToShow, sDateTime);
                        }
                        else
                        {
                            // No count is replaced here, since the found count is 0 in this
                            // branch.
                            toolTipToShow = cResourceManager.LoadString(StringTable.Get(unchecked(-1160610222 + 343204730) ^ -816595522));
                            sRes = string.Format(StringTable.Get(~-1733767837 ^ 1732285286), toolTipToShow, sDateTime);

                        }
                    }
                    else if (oLastScan.FoundItem > 0 && oLastScan.CurrentFixedCount > 0)
                    {

                        if (cGlobal.oScanSettings.CurrentLangSettings.LangIdentifier == LanguageManager.ELangID.ENGLISH)
                        {
                            // Uses the same StringTable entry as the found-only English branch, so
                            // in English the text does not change once items have been fixed.
                            toolTipToShow = cResourceManager.LoadString(StringTable.Get(-91065474 ^ -91893392));
                            sRes = toolTipToShow;
                        }
                        else
                        {
                            // As in the found-only branch, the found count replaces a placeholder
                            // before the date is formatted in. For example, a found count of 12
                            // puts the text 12 in place of the placeholder.
                            toolTipToShow = cResourceManager.LoadString(StringTable.Get(-721732112 ^ -722591652)).Replace(StringTable.Get(1011811099 ^ 1012652773), oLastScan.FoundItem.ToString());
                            sRes = string.Format(StringTable.Get(-333013728 ^ -332317478), toolTipToShow, sDateTime);

                        }
                    }



                    // sRes and toolTipToShow are stored under separate value names, so the tray
                    // text and the home-screen text can differ, with only one of them carrying the
                    // date.
                    Registry.SetValue(string.Format(StringTable.Get(-1485153344 ^ -99951926 ^ 1566838290), Registry.CurrentUser.Name, cGlobal.UIRegKeyPath), StringTable.Get(unchecked(-1160610222 + 343204730) ^ -816790606), sRes, RegistryValueKind.String);
                    // toolTipToShow never carries a date in the English branches, while sRes may.
                    Registry.SetValue(string.Format(StringTable.Get(~-977893054 ^ 979237285), Registry.CurrentUser.Name, cGlobal.UIRegKeyPath), StringTable.Get(1019600526 ^ 1020427270), toolTipToShow, RegistryValueKind.String);
                    // This flag goes under the scan-info key, not the UI key.
                    Registry.SetValue(string.Format(StringTable.Get(-1517749292 ^ -1516473140), Registry.CurrentUser.Name, cGlobal.ScanInfoRegKeyPath), StringTable.Get(1011811099 ^ 1012441477), 1, RegistryValueKind.DWord);

                }

            }
            catch (Exception ex)
            {
                // The log line holds this object and the exception message only. The stack trace
                // is not kept.
                WriteLog.WriteToFile(string.Format(StringTable.Get(unchecked(-(-1560332194)) ^ 1561814302), this, ex.Message));
            }
        }

        /// <summary>
        /// Stores the text exactly as given, as a String value with no format check. There is no
        /// try here, so an exception from the helper reaches the caller.
        /// </summary>
        public void Set_AppRegisterDate(string nValue)
        {
            cGlobal.SetUserAppdataRegistryValue(StringTable.Get(unchecked(898870951 - 260848809) ^ 638636798), nValue, RegistryValueKind.String);
        }

        /// <summary>
        /// Static, so it can be called before any instance exists. There is no try block, so errors
        /// from the helper are not caught here.
        /// </summary>
        public static void Set_FirstAppInstallDate(string nValue)
        {
            cGlobal.SetUserAppdataRegistryValue(StringTable.Get(-1364195357 ^ 464382666 ^ -1257615819), nValue, RegistryValueKind.String);
        }


        /// <summary>
        /// Reads with an empty-string default. Convert.ToString turns a null result into an empty
        /// string, so callers see "" when the value is missing, empty or unreadable.
        /// </summary>
        public string Get_FirstAppInstallDate()
        {
            string sResult = "";
            try
            {

                // The read may throw or not depending on the helper; either way the catch below
                // makes the result "".
                sResult = Convert.ToString(cGlobal.GetUserAppdataRegistryValue(StringTable.Get(-1568416047 ^ -1567326771), ""));

            }
            catch (Exception ex)
            {
                WriteLog.WriteToFile(string.Format(StringTable.Get(852102032 << 6 ^ -1298839744), this, ex.Message));
                sResult = "";
            }

            return sResult;
        }

        /// <summary>
        /// Same pattern as Get_FirstAppInstallDate but under a different value name from
        /// StringTable. The result is a string, and no date parsing is done here.
        /// </summary>
        public string Get_AppInstallDate()
        {
            string sResult = "";
            try
            {
                sResult = Convert.ToString(cGlobal.GetUserAppdataRegistryValue(StringTable.Get(unchecked(-(2079969107)) ^ -2079222977), ""));
            }
            catch (Exception ex)
            {
                WriteLog.WriteToFile(string.Format(StringTable.Get(~1413628343 ^ -1414914566), this, ex.Message));
                sResult = "";
            }
            return sResult;
        }

        /// <summary>
        /// Static like Set_FirstAppInstallDate; the text is written unchanged as a String value.
        /// </summary>
        public static void Set_AppInstallDate(string nValue)
        {
            cGlobal.SetUserAppdataRegistryValue(StringTable.Get(-1485153344 ^ -99951926 ^ 1567040152), nValue, RegistryValueKind.String);
        }

        /// <summary>
        /// Returns whatever text is stored, or "" on a missing value or any error. Callers that
        /// need a date must parse the result themselves.
        /// </summary>
        public string Get_AppRegisterDate()
        {
            string sResult = "";
            try
            {
                sResult = Convert.ToString(cGlobal.GetUserAppdataRegistryValue(StringTable.Get(unchecked(-(-610458122)) ^ 611678474), ""));
            }
            catch (Exception ex)
            {
                WriteLog.WriteToFile(string.Format(StringTable.Get(738548383 ^ 739440941), this, ex.Message));
                sResult = "";
            }
            return sResult;
        }

        /// <summary>
        /// Uses whatever key cGlobal.cRegDetails holds at the moment of the call. The overload
        /// decides whether anything is written at all.
        /// </summary>
        public void SetAsoRegistrationDetails()
        {
            SetAsoRegistrationDetails(cGlobal.cRegDetails.Key);
        }
        /// <summary>
        /// Writes key, an empty field, the current date and the status into both the user and the
        /// machine hive. This happens only while the user-hive value checked first is empty, so
        /// existing details are never overwritten. Registry.GetValue returns null when the key
        /// itself is missing. ToString then throws, the exception is logged, and nothing is
        /// written.
        /// </summary>
        public void SetAsoRegistrationDetails(string sKey)
        {
            try
            {
                // Only this one user-hive value decides whether all eight writes below run. Once
                // it is non-empty, later calls write nothing, even if the licence state has
                // changed since.
                if (string.IsNullOrEmpty(Registry.GetValue(string.Format(StringTable.Get(498108291 >> 5 ^ 16321316), Registry.CurrentUser.Name, cGlobal.AsoRegKeyPath), StringTable.Get(-1517749292 ^ -1516498924), string.Empty).ToString()))
                {
                    Registry.SetValue(string.Format(StringTable.Get(1470400210 ^ 1471154634), Registry.CurrentUser.Name, cGlobal.AsoRegKeyPath), StringTable.Get(667957534 ^ 1766365791 ^ 1317816449), sKey, RegistryValueKind.String);
                    Registry.SetValue(string.Format(StringTable.Get(558486259 ^ 559767019), Registry.CurrentUser.Name, cGlobal.AsoRegKeyPath), StringTable.Get(unchecked(-394994952 + 234105553) ^ -159519191), string.Empty, RegistryValueKind.String);
                    // DateTime.Now is local time, formatted as text with a pattern from
                    // StringTable. This is plain text, unlike the binary SYSTEMTIME block that
                    // SaveSettings stores.
                    Registry.SetValue(string.Format(StringTable.Get(711120845 ^ 712399061), Registry.CurrentUser.Name, cGlobal.AsoRegKeyPath), StringTable.Get(1409457621 << 6 ^ 11589306), DateTime.Now.ToString(StringTable.Get(171726644 ^ 170652450)), RegistryValueKind.String);
                    // Status is 1 only when registered and not expired; every other combination
                    // stores 0.
                    Registry.SetValue(string.Format(StringTable.Get(-941800079 ^ -943076759), Registry.CurrentUser.Name, cGlobal.AsoRegKeyPath), StringTable.Get(-1773795165 ^ -1773032307), (!cGlobal.cRegDetails.IsRegistered || cGlobal.cRegDetails.IsExpired) ? 0 : 1, RegistryValueKind.DWord);

                    // The machine-hive writes need write access to HKEY_LOCAL_MACHINE. If one
                    // throws, the user-hive values above are already written and stay.
                    Registry.SetValue(string.Format(StringTable.Get(1311872188 ^ 1311054756), Registry.LocalMachine.Name, cGlobal.AsoRegKeyPath), StringTable.Get(132520241 ^ 133362417), sKey, RegistryValueKind.String);
                    Registry.SetValue(string.Format(StringTable.Get(unchecked(-999323517 + -680788371) ^ -1680930328), Registry.LocalMachine.Name, cGlobal.AsoRegKeyPath), StringTable.Get(~2107790039 ^ -2109126968), string.Empty, RegistryValueKind.String);
                    // DateTime.Now is read again for the machine copy, so if the clock crosses a
                    // unit of the pattern between the two reads, the user and machine dates can
                    // differ by that unit.
                    Registry.SetValue(string.Format(StringTable.Get(2070861245 << 5 ^ 1842231480), Registry.LocalMachine.Name, cGlobal.AsoRegKeyPath), StringTable.Get(-2107601279 ^ -175004723 ^ 2011598518), DateTime.Now.ToString(StringTable.Get(259822052 ^ 258684402)), RegistryValueKind.String);
                    // Uses the same status rule as the user-hive write: registered and not expired
                    // gives 1, and anything else gives 0.
                    Registry.SetValue(string.Format(StringTable.Get(671882308 ^ 672699228), Registry.LocalMachine.Name, cGlobal.AsoRegKeyPath), StringTable.Get(-1517749292 ^ -1516281862), (!cGlobal.cRegDetails.IsRegistered || cGlobal.cRegDetails.IsExpired) ? 0 : 1, RegistryValueKind.DWord);
                }
            }
            catch (Exception ex)
            {
                WriteLog.WriteToFile(string.Format(StringTable.Get(-1597011679 ^ -1596445373), this, ex.Message));
            }




        }

        public void SaveScheduleSettings()
        {
            try
            {

            }
            catch (Exception ex)
            {
                WriteLog.WriteToFile(string.Format(StringTable.Get(unchecked(-(1888403455)) ^ -1889082175), this, ex.Message));
            }
        }
        /// <summary>
        /// Shorthand for a value directly under the app key; the empty subkey selects that path in
        /// the overload.
        /// </summary>
        public void DeleteUserAppdataRegistryValue(string value)
        {
            DeleteUserAppdataRegistryValue(string.Empty, value);
        }
        /// <summary>
        /// An empty sSubKey means the value sits directly under the app key; otherwise the subkey
        /// is joined on with the separator from StringTable. A missing key returns quietly.
        /// </summary>
        public void DeleteUserAppdataRegistryValue(string sSubKey, string value)
        {
            try
            {
                // Both delete overloads use the same relative path from cGlobal and differ only in
                // the hive they open.
                string sAppKeyPath = cGlobal.GetAppRegKeyPath();
                if (!string.IsNullOrEmpty(sSubKey))
                {
                    sAppKeyPath = sAppKeyPath + StringTable.Get(~1022415640 ^ -1022412221) + sSubKey;
                }

                // Opened writable through the second argument. On a key opened read-only,
                // DeleteValue would throw UnauthorizedAccessException instead of deleting.
                RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(sAppKeyPath, true);
                if (rk == null)
                    return;

                // With throwOnMissingValue set to false, deleting a value that is not there is not
                // an error.
                rk.DeleteValue(value, false);
                // Releases the key handle after the delete; a missing key has already returned
                // above without opening anything.
                rk.Close();


            }
            catch (Exception ex)
            {
                WriteLog.WriteToFile(string.Format(StringTable.Get(-79101228 ^ -77682752), this, ex.Message));

            }
        }
        /// <summary>
        /// Shorthand for a value directly under the app key in the machine hive.
        /// </summary>
        public void DeleteCommonAppdataRegistryValue(string value)
        {
            DeleteCommonAppdataRegistryValue(string.Empty, value);
        }
        /// <summary>
        /// Same as the user-hive version but under HKEY_LOCAL_MACHINE, so the key is opened
        /// writable and needs machine-level rights.
        /// </summary>
        public void DeleteCommonAppdataRegistryValue(string sSubKey, string value)
        {
            try
            {
                // The same relative path as the user-hive delete is used, so one value name can be
                // removed from each hive by calling both methods.
                string sAppKeyPath = cGlobal.GetAppRegKeyPath();
                if (!string.IsNullOrEmpty(sSubKey))
                {
                    sAppKeyPath = sAppKeyPath + StringTable.Get(unchecked(-(-1560332194)) ^ 1560334598) + sSubKey;
                }

                // Opening HKEY_LOCAL_MACHINE writable can throw a security exception without
                // machine-level rights. That exception is logged by the catch below and nothing is
                // deleted.
                RegistryKey rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(sAppKeyPath, true);
                if (rk == null)
                    return;

                rk.DeleteValue(value, false);
                rk.Close();


            }
            catch (Exception ex)
            {
                WriteLog.WriteToFile(string.Format(StringTable.Get(-2107601279 ^ -175004723 ^ 2011596888), this, ex.Message));
            }
        }

        /// <summary>
        /// The getter turns a null or empty read into string.Empty. The setter has no guard, so
        /// whatever is assigned, null included, goes straight to the write helper.
        /// </summary>
        public string FreeAppTrialKey
        {
            get
            {
                // This read helper takes no default argument; Convert.ToString maps a null result
                // to an empty string, which the check below then handles.
                string sResult = Convert.ToString(cGlobal.ReadUserAppdataRegistryValue(StringTable.Get(-443967993 ^ -442616965)));
                if (string.IsNullOrEmpty(sResult))
                {
                    return string.Empty;
                }
                return sResult;
            }
            set
            {
                cGlobal.SetUserAppdataRegistryValue(StringTable.Get(-443967993 ^ -442616965), value, RegistryValueKind.String);
            }
        }

        /// <summary>
        /// A missing or empty value reads as 1. Stored values above 255 make Convert.ToByte throw,
        /// and the getter has no catch for that.
        /// </summary>
        public int IsServerInformedForFreeCleaning
        {
            get
            {

                string sResult = Convert.ToString(cGlobal.ReadUserAppdataRegistryValue(StringTable.Get(-1364195357 ^ 464382666 ^ -1257617225)));
                if (string.IsNullOrEmpty(sResult))
                {
                    return 1;
                }
                // Convert.ToByte parses decimal text. "1" gives 1, while negative text such as
                // "-1" throws OverflowException and non-numeric text throws FormatException.
                return Convert.ToByte(sResult);
            }
            set
            {
                // Stored as a DWord, while the getter reads it back as text and parses it as a
                // byte.
                cGlobal.SetUserAppdataRegistryValue(StringTable.Get(1988696879 ^ 1990114993), value, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// A missing or empty value reads as 0. Stored values above 255 make Convert.ToByte throw.
        /// </summary>
        public int IsFreeCleanDone
        {
            get
            {

                string sResult = Convert.ToString(cGlobal.ReadUserAppdataRegistryValue(StringTable.Get(unchecked(-(1558793891)) ^ -1560210243)));
                if (string.IsNullOrEmpty(sResult))
                {
                    return 0;
                }
                // Same byte parsing as the getter above; a stored DWord of 1 reads back as 1.
                return Convert.ToByte(sResult);
            }
            set
            {
                cGlobal.SetUserAppdataRegistryValue(StringTable.Get(unchecked(-1550998325 + 1994799788) ^ 442792599), value, RegistryValueKind.DWord);
            }
        }

        public void SetEmailAddress(string nValue)
        {
            // Stored only in the user hive, unlike the free email address, which is stored in both
            // hives.
            cGlobal.SetUserAppdataRegistryValue(StringTable.Get(498108291 >> 5 ^ 16392766), nValue, RegistryValueKind.String);

        }

        /// <summary>
        /// Written to both hives so that GetFreeEmailAddress can fall back to the machine copy.
        /// </summary>
        public void SetFreeEmailAddress(string nValue)
        {
            // The user-hive copy is written first. If this write throws, the machine copy is not
            // written.
            cGlobal.SetUserAppdataRegistryValue(StringTable.Get(33758317 ^ -1555286518 ^ -1588032393), nValue, RegistryValueKind.String);

            cGlobal.SetCommonAppdataRegistryValue(StringTable.Get(unchecked(-1550998325 + 1994799788) ^ 442792295), nValue, RegistryValueKind.String);


        }

        /// <summary>
        /// The user-hive value comes first. The machine-hive value is read only when the user value
        /// is empty or missing. Errors are logged and return an empty string.
        /// </summary>
        public string GetFreeEmailAddress()
        {

            string sResult = string.Empty;
            try
            {
                // An empty-string default makes a missing user value fall through to the
                // machine-hive read.
                sResult = Convert.ToString(cGlobal.GetUserAppdataRegistryValue(StringTable.Get(-1742265733 ^ -309494344 ^ 1975384531), ""));
                if (string.IsNullOrEmpty(sResult))
                {
                    // The machine value is read with an empty-string default too, so when both are
                    // missing the result is "".
                    sResult = Convert.ToString(cGlobal.GetCommonAppdataRegistryValue(StringTable.Get(~2107790039 ^ -2109076680), ""));
                }
                return sResult;
            }
            catch (Exception ex)
            {
                WriteLog.WriteToFile(string.Format(StringTable.Get(unchecked(-1367986671 - -1195638321) ^ -173176220), this, ex.Message));
            }
            return sResult;
        }

        public string GetEmailAddress()
        {
            string sResult = string.Empty;
            try
            {
                // Reads only the user hive; there is no machine-hive fallback for this address.
                sResult = Convert.ToString(cGlobal.GetUserAppdataRegistryValue(StringTable.Get(1048714540 << 4 ^ -399084350), ""));
                return sResult;
            }
            catch (Exception ex)
            {
                WriteLog.WriteToFile(string.Format(StringTable.Get(~-1733767837 ^ 1732285626), this, ex.Message));
            }
            return sResult;
        }

        public void SetFreeAppRegistered(short nValue)
        {
            // The short is stored as a DWord, so any value from -32768 to 32767 can be written,
            // with negative values stored as their 32-bit pattern.
            cGlobal.SetUserAppdataRegistryValue(StringTable.Get(-1743702417 ^ -1744400357), nValue, RegistryValueKind.DWord);

        }


        /// <summary>
        /// A missing value yields the default "", which Convert.ToInt16 cannot parse. The exception
        /// is caught, so the result is 0.
        /// </summary>
        public short GetFreeAppRegistered()
        {

            short sResult = 0;
            try
            {
                // Convert.ToInt16 also accepts a stored number directly. Values outside -32768 to
                // 32767 overflow into the catch below and give 0.
                sResult = Convert.ToInt16(cGlobal.GetUserAppdataRegistryValue(StringTable.Get(852102032 << 6 ^ -1298840972), ""));
            }
            catch (Exception ex)
            {
                WriteLog.WriteToFile(string.Format(StringTable.Get(-443967993 ^ -442617823), this, ex.Message));
                sResult = 0;
            }
            return sResult;
        }

        /// <summary>
        /// Sets cGlobal.SetupType from the stored number: 0 gives Normal, 5, 6, 7 and 8 give the
        /// email-registration variants, and any other number gives Normal. The first assignment
        /// keeps Normal if reading fails.
        /// </summary>
        public void GetSetupType()
        {
            try
            {
                // Set before the read, so an exception from GetSetupTypeRegistry still leaves
                // Normal in place. GetSetupTypeRegistry catches its own errors anyway and returns
                // 0.
                cGlobal.SetupType = cEnums.eSetupType.Normal;
                var iTempValue = GetSetupTypeRegistry();
                // Case order has no effect; only the numeric value matters. For example, 5 gives
                // the seven-day variant and 3 falls to default, giving Normal.
                switch (iTempValue)
                {
                    case 0:
                        cGlobal.SetupType = cEnums.eSetupType.Normal;
                        break;
                    case 6:
                        cGlobal.SetupType = cEnums.eSetupType.NL_ONE_TIME_EMAIL_REGISTER;
                        break;
                    case 7:
                        cGlobal.SetupType = cEnums.eSetupType.ONE_TIME_EMAIL_REGISTER;
                        break;
                    case 5:
                        cGlobal.SetupType = cEnums.eSetupType.ONE_TIME_EMAIL_REGISTER_SEVEN_DAYS;
                        break;
                    case 8:
                        cGlobal.SetupType = cEnums.eSetupType.NORMAL_EMAIL_REQUIRED;
                        break;
                    default:
                        cGlobal.SetupType = cEnums.eSetupType.Normal;
                        break;
                }
            }
            catch (Exception ex)
            {
                WriteLog.WriteToFile(string.Format(StringTable.Get(-370716931 ^ -1930687403 ^ 1696392248), this, ex.Message));
            }
        }

        /// <summary>
        /// Returns an int but reads through Convert.ToInt16, so a stored value above 32767 throws,
        /// is logged, and yields 0, which GetSetupType maps to Normal.
        /// </summary>
        public int GetSetupTypeRegistry()
        {

            int sResult = 0;
            try
            {
                // A missing value comes back as null, and Convert.ToInt16(null) is 0, so a missing
                // value maps to Normal.
                sResult = Convert.ToInt16(cGlobal.ReadUserAppdataRegistryValue(StringTable.Get(1068389989 ^ 1069150337)));
            }
            catch (Exception ex)
            {
                WriteLog.WriteToFile(string.Format(StringTable.Get(-79101228 ^ -77683672), this, ex.Message));
                sResult = 0;
            }
            return sResult;
        }

        /// <summary>
        /// Builds a 16-byte block in the SYSTEMTIME layout (eight ushorts) from dt, for storing as
        /// a binary registry value. GetSystemTime only fills the struct first; every field is then
        /// overwritten from dt, so the current clock never reaches the result. Example: 2024-03-05
        /// 14:07:09.250 gives year 2024, month 3, day-of-week 2 (Tuesday; .NET and SYSTEMTIME both
        /// count Sunday as 0), day 5, hour 14, minute 7, second 9, ms 250.
        /// </summary>
        public byte[] SetTime(DateTime dt)
        {
            DateTime dateTime1 = dt;
            cRegistrySettings.SystemTimeStructure Time = new cRegistrySettings.SystemTimeStructure();
            GetSystemTime(ref Time);
            Time.startupRelatedYear = (ushort)dateTime1.Year;
            Time.startupRelatedMonth = (ushort)dateTime1.Month;
            Time.startupRelatedDayOfWeek = (ushort)dateTime1.DayOfWeek;
            Time.startupRelatedDay = (ushort)dateTime1.Day;
            Time.startupRelatedHour = (ushort)dateTime1.Hour;
            Time.startupRelatedMinute = (ushort)dateTime1.Minute;
            Time.startupRelatedSecond = (ushort)dateTime1.Second;
            Time.startupRelatedMilliseconds = (ushort)dateTime1.Millisecond;
            // The byte order of the result follows the in-memory layout of each ushort; on
            // little-endian Windows the year 2024 (0x07E8) becomes the bytes E8 07.
            return ConverStructToBinary(Time);
        }

        /// <summary>
        /// Copies the struct's bytes into a managed array through a temporary unmanaged buffer.
        /// Marshal.SizeOf is 16 here (8 x 2 bytes, sequential layout), and the buffer is freed once
        /// its bytes are copied out.
        /// </summary>
        private byte[] ConverStructToBinary(cRegistrySettings.SystemTimeStructure cList)
        {
            // Marshal.SizeOf on the boxed struct measures its unmanaged size, which matches the
            // managed size here because all fields are plain ushorts.
            int sizeOfInitResult = Marshal.SizeOf(cList);
            byte[] arr = new byte[sizeOfInitResult];
            IntPtr p = Marshal.AllocHGlobal(sizeOfInitResult);
            // The true argument asks StructureToPtr to release any old contents at the destination
            // first. With only ushort fields there is nothing to release.
            Marshal.StructureToPtr(cList, p, true);
            // Copies exactly the struct's size in bytes, so the array holds the eight fields in
            // declaration order with no padding.
            Marshal.Copy(p, arr, 0, sizeOfInitResult);
            Marshal.FreeHGlobal(p);
            return arr;

        }

        /// <summary>
        /// True only when the machine-hive flag is 1 and the value at the absolute path from
        /// StringTable is also 1. A read or conversion error gives false.
        /// </summary>
        public bool IS_SMART_PC_CARE_REGISTERED()
        {
            bool bResult = false;
            try
            {
                // The default 0 means a missing machine flag fails this check at once, the second
                // read is skipped, and the result stays false.
                if (Convert.ToInt16(cGlobal.GetCommonAppdataRegistryValue(StringTable.Get(-1485153344 ^ -99951926 ^ 1567041130), 0)) == 1)
                {
                    // Registry.GetValue takes a full key name that includes the hive. It returns
                    // the default 0 when the value is missing and null when the key is missing;
                    // Convert.ToInt16(null) is 0, so both cases give false.
                    if (Convert.ToInt16(Registry.GetValue(StringTable.Get(-253411986 ^ -252536302), StringTable.Get(unchecked(-(1503152969)) ^ -1502604461), 0)) == 1)
                    {
                        bResult = true;
                    }
                    else
                    {
                        bResult = false;
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog.WriteToFile(string.Format(StringTable.Get(-1986195606 ^ -1987401570), this, ex.Message));

                bResult = false;
            }
            return bResult;
        }


        public int IsShowthreeTimeExitNag_EXIT_TRAY
        {
            get
            {
                // The default passed for a missing value comes from StringTable. Whatever that
                // text is, it must parse as a byte, or the getter throws.
                string sResult = Convert.ToString(cGlobal.GetUserAppdataRegistryValue(StringTable.Get(unchecked(-(1558793891)) ^ -1560209137), StringTable.Get(-1517749292 ^ -1516378120)));
                if (string.IsNullOrEmpty(sResult))
                {
                    return 0;
                }
                return Convert.ToByte(sResult);
            }
            // Setting 0 writes the reset string. Any other value adds one to the stored count, but
            // only while the result is at most 3, so the counter stops at 3. The counter is kept
            // as a string value.
            set
            {

                if (value == 0)
                {
                    cGlobal.SetUserAppdataRegistryValue(StringTable.Get(-2113917145 << 3 ^ 269930858), StringTable.Get(-1073021280 ^ -1071652212), RegistryValueKind.String);
                }
                else
                {
                    // Worked through: a stored "2" becomes 3, which is written back as "3"; a
                    // stored "3" becomes 4, which fails the check, so nothing is written and the
                    // value stays "3".
                    int iCounter = Convert.ToInt16(cGlobal.ReadUserAppdataRegistryValue(StringTable.Get(-1383952478 >> 5 ^ -42222545)));
                    iCounter++;
                    if (iCounter <= 3)
                    {
                        cGlobal.SetUserAppdataRegistryValue(StringTable.Get(259822052 ^ 258685366), Convert.ToString(iCounter), RegistryValueKind.String);
                    }
                    iCounter = 0;
                }

            }
        }

        /// <summary>
        /// The getter passes true as the default, so a missing value reads as true.
        /// </summary>
        public bool ResetThreeTimeExitCounter
        {
            get
            {
                // Convert.ToBoolean parses text such as True or False. Text such as 1 would throw
                // FormatException, and there is no catch here.
                return Convert.ToBoolean(cGlobal.GetUserAppdataRegistryValue(StringTable.Get(-1666077320 ^ -1666841322), true));
            }
            set
            {
                // The bool is written with String kind, so it round-trips through the text parsing
                // in the getter.
                cGlobal.SetUserAppdataRegistryValue(StringTable.Get(unchecked(-(-2018462617)) ^ 2019091447), value, RegistryValueKind.String);
            }
        }



        public int IsShowOneTimeCleanNag_EXIT_TRAY
        {
            get
            {
                // Read through the helper that takes a default, with that default text coming from
                // StringTable; the text is parsed as a byte.
                string sResult = Convert.ToString(cGlobal.GetUserAppdataRegistryValue(StringTable.Get(-2049222392 ^ -2050166372), StringTable.Get(1814829144 ^ 1815676020)));
                if (string.IsNullOrEmpty(sResult))
                {
                    return 0;
                }
                return Convert.ToByte(sResult);
            }
            set
            {

                // Setting 0 writes the reset string. Otherwise the stored counter goes up by one
                // and wraps to 0 after 7 (7 + 1 = 8 becomes 0), so it cycles 0 to 7.
                if (value == 0)
                {
                    cGlobal.SetUserAppdataRegistryValue(StringTable.Get(-1145465081 ^ -1146208365), StringTable.Get(unchecked(-1237691497 - 507549959) ^ -1746098500), RegistryValueKind.String);
                }
                else
                {
                    // The counter is written on every nonzero set, including the wrap to "0", so
                    // the value always exists after the first such set.
                    int iCounter = Convert.ToInt16(cGlobal.ReadUserAppdataRegistryValue(StringTable.Get(-253411986 ^ -252537350)));
                    iCounter++;
                    if (iCounter >= 8)
                    {
                        iCounter = 0;
                    }
                    cGlobal.SetUserAppdataRegistryValue(StringTable.Get(815968476 << 4 ^ 171746644), Convert.ToString(iCounter), RegistryValueKind.String);
                    iCounter = 0;
                }

            }
        }

        public int IsShownedOneTimeNag
        {
            get
            {
                // The default for a missing value comes from StringTable and must parse as a byte
                // for the getter to succeed.
                string sResult = Convert.ToString(cGlobal.GetUserAppdataRegistryValue(StringTable.Get(-470862722 ^ -470246186), StringTable.Get(-410084309 ^ -409239545)));
                if (string.IsNullOrEmpty(sResult))
                {
                    return 0;
                }

                return Convert.ToByte(sResult);
            }
            set
            {
                // The int is written with String kind, which is what the getter's text parsing
                // expects.
                cGlobal.SetUserAppdataRegistryValue(StringTable.Get(-1364195357 ^ 464382666 ^ -1257618047), value, RegistryValueKind.String);
            }
        }

        public string FirstInstallDate
        {
            get
            {
                // Returns "" for a missing or empty value; any other text, date-shaped or not, is
                // returned unchanged.
                string sResult = Convert.ToString(cGlobal.GetUserAppdataRegistryValue(StringTable.Get(288604127 ^ 287579331), ""));
                if (string.IsNullOrEmpty(sResult))
                {
                    return "";
                }

                return sResult;
            }
            set
            {
                cGlobal.SetUserAppdataRegistryValue(StringTable.Get(~-1733767837 ^ 1732284800), value, RegistryValueKind.String);
            }
        }

        public int Nag_Number_NLNoInfection_Tray
        {
            get
            {
                string sResult = Convert.ToString(cGlobal.GetUserAppdataRegistryValue(StringTable.Get(909299100 ^ 908420444), StringTable.Get(-1060359411 ^ -1059508447)));
                if (string.IsNullOrEmpty(sResult))
                {
                    return 0;
                }
                return Convert.ToByte(sResult);
            }
            // The value assigned is ignored; each set only adds one to the stored counter. The
            // counter goes 0 to 3 and then stays at 3, since only 0, 1 or 2 are increased.
            set
            {

                // Worked through: a stored "0" becomes "1", "2" becomes "3", and a stored "3" is
                // left alone, so repeated sets stop at 3.
                int iCounter = Convert.ToInt16(cGlobal.ReadUserAppdataRegistryValue(StringTable.Get(-1503152969 ^ -1502602121)));
                if (iCounter <= 2)
                {
                    iCounter = iCounter + 1;
                    cGlobal.SetUserAppdataRegistryValue(StringTable.Get(unchecked(-1237691497 - 507549959) ^ -1746005424), Convert.ToString(iCounter), RegistryValueKind.String);
                }
                iCounter = 0;
            }
        }

        public bool IsShown_NLNoInfection_Tray_Nag
        {
            // A missing value reads as true.
            get
            {
                // The default true is used when the value is missing. If the helper returns the
                // stored DWord as a number, any nonzero value reads as true and 0 as false.
                return Convert.ToBoolean(cGlobal.GetUserAppdataRegistryValue(StringTable.Get(1678354426 ^ 1679691564), true));
            }
            set
            {
                cGlobal.SetUserAppdataRegistryValue(StringTable.Get(-91065474 ^ -91890776), value, RegistryValueKind.DWord);
            }
        }



        public bool IsShown_NLInfection_Tray_Nag
        {
            get
            {
                // Missing reads as true, as in the no-infection flag above.
                return Convert.ToBoolean(cGlobal.GetUserAppdataRegistryValue(StringTable.Get(1412857638 >> 1 ^ 705468049), true));
            }
            // Setting false also sets the counter value to 3 (stored as a string) before the flag
            // itself is written as a DWord.
            set
            {
                if (value == false)
                {
                    // The int 3 is written with String kind, which matches the text the
                    // no-infection counter setter writes and its getter parses.
                    cGlobal.SetUserAppdataRegistryValue(StringTable.Get(-1824521507 << 2 ^ 1293394726), 3, RegistryValueKind.String);
                }
                cGlobal.SetUserAppdataRegistryValue(StringTable.Get(-2096884639 ^ -2095858333), value, RegistryValueKind.DWord);
            }
        }
        public bool IsCNTrackingDone
        {
            get
            {
                // Kept in the machine hive, so it holds one value for all users; a missing value
                // reads as false.
                return Convert.ToBoolean(cGlobal.GetCommonAppdataRegistryValue(StringTable.Get(-1364195357 ^ 464382666 ^ -1257618429), false));
            }
            set
            {
                // The bool is stored as a DWord; when read back as a number through
                // Convert.ToBoolean, a nonzero value gives true.
                cGlobal.SetCommonAppdataRegistryValue(StringTable.Get(1311872188 ^ 1311128982), value, RegistryValueKind.DWord);
            }
        }

        public string OneTimeCleanDateTime
        {
            get
            {
                // Returns "" when the value is missing; otherwise the stored text is returned
                // unparsed.
                string sResult = Convert.ToString(cGlobal.GetUserAppdataRegistryValue(StringTable.Get(1211126853 ^ 1210580343), ""));
                if (string.IsNullOrEmpty(sResult))
                {
                    return "";
                }

                return sResult;
            }
            set
            {

                cGlobal.SetUserAppdataRegistryValue(StringTable.Get(1326395928 ^ 1327012650), value, RegistryValueKind.String);

            }
        }


        /// <summary>
        /// A missing or empty value reads as 0. Stored versions above 255 make Convert.ToByte
        /// throw. Values are written as strings.
        /// </summary>
        public int YARAVersion
        {
            get
            {
                // The missing-value default comes from StringTable and must itself parse as a
                // byte.
                string sResult = Convert.ToString(cGlobal.GetUserAppdataRegistryValue(StringTable.Get(72364606 ^ 71801696), StringTable.Get(473491038 ^ 472775282)));
                if (string.IsNullOrEmpty(sResult))
                {
                    return 0;
                }

                return Convert.ToByte(sResult);
            }
            set
            {
                // The int is stored with String kind, so the getter's text parsing reads it back;
                // for example, 42 is stored as the text 42 and read back as 42.
                cGlobal.SetUserAppdataRegistryValue(StringTable.Get(unchecked(-1642608713 - -1159531346) ^ -484214185), value, RegistryValueKind.String);
            }
        }



        /// <summary>
        /// Same pattern as YARAVersion, under its own value name: text stored, parsed back as a
        /// byte, and values above 255 throw in the getter.
        /// </summary>
        public int SafeDBVersion
        {
            get
            {
                string sResult = Convert.ToString(cGlobal.GetUserAppdataRegistryValue(StringTable.Get(~1022415640 ^ -1021803125), StringTable.Get(72364606 ^ 71642642)));
                if (string.IsNullOrEmpty(sResult))
                {
                    return 0;
                }

                return Convert.ToByte(sResult);
            }
            set
            {
                cGlobal.SetUserAppdataRegistryValue(StringTable.Get(-1040602871 ^ 95295271 ^ -1002432702), value, RegistryValueKind.String);
            }
        }

        /// <summary>
        /// A missing value reads as -1. Each set writes the same QWord into both the user and the
        /// machine hive.
        /// </summary>
        public static long nHardwareHash
        {
            get
            {
                // The default -1 is an int; Convert.ToInt64 widens it to the long -1.
                return Convert.ToInt64(cGlobal.GetUserAppdataRegistryValue(StringTable.Get(-1713395304 ^ 128666477 ^ -1637659767), -1));
            }
            set
            {


                cGlobal.SetUserAppdataRegistryValue(StringTable.Get(unchecked(-1550998325 + 1994799788) ^ 442791435), value, RegistryValueKind.QWord);

                // The machine copy is written after the user copy. If the user write throws, the
                // machine copy keeps its old value.
                cGlobal.SetCommonAppdataRegistryValue(StringTable.Get(-910790415 ^ -912139891), value, RegistryValueKind.QWord);
            }
        }

        public int ProductNotifications
        {
            get
            {
                // Read through the helper without a default; a missing or empty value returns 0
                // before Convert.ToByte is reached.
                string sResult = Convert.ToString(cGlobal.ReadUserAppdataRegistryValue(StringTable.Get(~2107790039 ^ -2109078366)));
                if (string.IsNullOrEmpty(sResult))
                {
                    return 0;
                }

                return Convert.ToByte(sResult);
            }
            set
            {

                // Stored as a DWord but parsed back from text as a byte, so values above 255 would
                // make the getter throw.
                cGlobal.SetUserAppdataRegistryValue(StringTable.Get(unchecked(-(-862367083)) ^ 863044833), value, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// A missing or empty value reads as 1, unlike the other flags here, which default to 0.
        /// </summary>
        public int WebProtectionSetting
        {
            get
            {
                string sResult = Convert.ToString(cGlobal.ReadUserAppdataRegistryValue(StringTable.Get(-1977774132 ^ -1979046310)));
                if (string.IsNullOrEmpty(sResult))
                {
                    return 1;
                }
                // Convert.ToInt32 accepts any 32-bit value here, unlike the byte parsing the other
                // flags use.
                return Convert.ToInt32(sResult);
            }
            set
            {

                cGlobal.SetUserAppdataRegistryValue(StringTable.Get(unchecked(-502446338 - 1737064397) ^ 2056548007), value, RegistryValueKind.DWord);

            }
        }

        /// <summary>
        /// Write-only. The same string goes to both hives.
        /// </summary>
        public static string ADDITIONAL_PARAM_FROM_APP
        {
            set
            {
                // The user copy is written first; if it throws, the machine copy is not written.
                cGlobal.SetUserAppdataRegistryValue(StringTable.Get(-421386344 ^ -420114886), value, RegistryValueKind.String);

                cGlobal.SetCommonAppdataRegistryValue(StringTable.Get(~2107790039 ^ -2109078390), value, RegistryValueKind.String);

            }
        }

        public static string utmInstalledDate
        {
            get
            {
                // Returns "" when the value is missing, since Convert.ToString turns a null result
                // into "".
                return Convert.ToString(cGlobal.GetUserAppdataRegistryValue(StringTable.Get(-421386344 ^ -420114870), ""));
            }
            // Written to both hives; the getter reads only the user copy.
            set
            {
                cGlobal.SetUserAppdataRegistryValue(StringTable.Get(-1186427794 ^ -1184946756), value, RegistryValueKind.String);
                cGlobal.SetCommonAppdataRegistryValue(StringTable.Get(~1413628343 ^ -1414916198), value, RegistryValueKind.String);

            }
        }
        public static string scanDate
        {
            get
            {
                // Static text property. It returns "" for a missing value and otherwise the stored
                // text, with no date parsing.
                string sResult = Convert.ToString(cGlobal.GetUserAppdataRegistryValue(StringTable.Get(1068389989 ^ 1069154195), ""));
                if (string.IsNullOrEmpty(sResult))
                {
                    return "";
                }

                return sResult;
            }
            set
            {

                // Stored as text only in the user hive; the binary scan time that SaveSettings
                // writes is a separate value.
                cGlobal.SetUserAppdataRegistryValue(StringTable.Get(2016477902 ^ -547169534 ^ -1488687046), value, RegistryValueKind.String);

            }
        }
        public static string cleanDate
        {
            get
            {
                // Same pattern as scanDate, under its own value name: text in, text out, "" when
                // missing.
                string sResult = Convert.ToString(cGlobal.GetUserAppdataRegistryValue(StringTable.Get(-333013728 ^ -332318926), ""));
                if (string.IsNullOrEmpty(sResult))
                {
                    return "";
                }

                return sResult;
            }
            set
            {

                // Stored unchanged as a String value in the user hive; there is no try, so write
                // errors reach the caller.
                cGlobal.SetUserAppdataRegistryValue(StringTable.Get(-370716931 ^ -1930687403 ^ 1696393402), value, RegistryValueKind.String);

            }
        }

        #endregion
    }
}
