/*
 * Gathers the enumerations shared by the engine, its stored data and the screens in one static
 * class, so each is named as cEnums.X. Members without explicit values are numbered by position
 * from 0, which matters wherever a value is kept or shown. cFoundItems holds several of these
 * types and leaves some at their 0 member until a scan sets them, and frmViewDetails shows
 * eScanArea and eActionType member names in its list. Enums with set numbers, such as
 * eThreatLevel, eShieldType, LanguageIdentifier and eUpdateType, mirror numbers kept outside the
 * code, and several give more than one name to the same number.
 */
using System;
using ScanEngine.Attributes;

namespace ScanEngine.Core
{
    /// <summary>
    /// The enumerations shared by the engine and the screens.
    /// </summary>
    public static class cEnums
    {
        public enum Platform
        {
            X64,
            X86,
        }

        /// <summary>
        /// The cFoundItems constructors never set ActionToPerform, so a new hit holds 0, AddValue,
        /// until code assigns another action; moving a member ahead of AddValue changes that
        /// default.
        /// </summary>
        public enum eActionToPerform
        {
            AddValue,
            ChangeValue,
            DeleteValue,
        }

        /// <summary>
        /// ActionPerformed starts as Detected in cFoundItems, and the member name, underscores
        /// included (Quarantine_Failed), is the text of the Status column in frmViewDetails, so
        /// renaming a member changes what users see.
        /// </summary>
        public enum eActionType
        {
            Quarantine,
            Skipped,
            Detected,
            NoActionTaken,
            Ignored,
            Quarantine_Failed,
        }

        /// <summary>
        /// cFoundItems does not set WindowsSettingSection, so a new hit holds 0,
        /// Execution_Debugger, unless the scan assigns a section; the last member,
        /// Internet_Connection_Sharing, is 30. Each DBGeneral text matches its member name letter
        /// for letter, so a rename must change both to keep them equal.
        /// </summary>
        public enum eWindowsSettingSection
        {
            [DBGeneral("Execution_Debugger")]
            Execution_Debugger,
            [DBGeneral("Show_Desktop_Icon")]
            Show_Desktop_Icon,
            [DBGeneral("Folder_Option")]
            Folder_Option,
            [DBGeneral("Registry_Tools")]
            Registry_Tools,
            [DBGeneral("Task_Manager")]
            Task_Manager,
            [DBGeneral("Run_Command")]
            Run_Command,
            [DBGeneral("No_Search")]
            No_Search,
            [DBGeneral("No_Display")]
            No_Display,
            [DBGeneral("Window_Update")]
            Window_Update,
            [DBGeneral("IE_Closing")]
            IE_Closing,
            [DBGeneral("IE_Internet_Option")]
            IE_Internet_Option,
            [DBGeneral("IE_Address_Bar")]
            IE_Address_Bar,
            [DBGeneral("CMD_Prompt")]
            CMD_Prompt,
            [DBGeneral("Control_Pannel")]
            Control_Pannel,
            [DBGeneral("Hidden_File_Check")]
            Hidden_File_Check,
            [DBGeneral("System_Files_Check")]
            System_Files_Check,
            [DBGeneral("Show_All_Files_Check")]
            Show_All_Files_Check,
            [DBGeneral("File_Extensions_Check")]
            File_Extensions_Check,
            [DBGeneral("Shut_Down_Command")]
            Shut_Down_Command,
            [DBGeneral("Task_Bar_Contex_Menu")]
            Task_Bar_Contex_Menu,
            [DBGeneral("Loggoff_Command")]
            Loggoff_Command,
            [DBGeneral("Start_Menu_Loggof")]
            Start_Menu_Loggof,
            [DBGeneral("Add_Remove_Program")]
            Add_Remove_Program,
            [DBGeneral("No_Windows_Update")]
            No_Windows_Update,
            [DBGeneral("Hidden_Drives")]
            Hidden_Drives,
            [DBGeneral("Restricted_Drives")]
            Restricted_Drives,
            [DBGeneral("Window_Security_Center")]
            Window_Security_Center,
            [DBGeneral("Hidden_File_Folder_Missing")]
            Hidden_File_Folder_Missing,
            [DBGeneral("No_Internet_Explorer")]
            No_Internet_Explorer,
            [DBGeneral("Settings_Folder")]
            Settings_Folder,
            [DBGeneral("Internet_Connection_Sharing")]
            Internet_Connection_Sharing,
        }

        public enum eUTM_EVENT_TYPE
        {
            NAG,
        }

        /// <summary>
        /// Numbered by position from 0 to 31, so inserting a member shifts every later one;
        /// NLREGISTRATION_SHOW, for example, is 22.
        /// </summary>
        public enum eUTM_BTN_TYPE
        {
            SHOWCASE_REGISTERED_CLICK_fifteen,
            SHOWCASE_TRAIL_CLICK_fifteen,
            UIUtilityTab,
            AfterCleanOffer_EULA_new_fifteen,
            AfterCleanOffer_PrivacyPolicy_new_fifteen,
            STOPALL_ADS_TAB_CLICK_fifteen,
            BROWSERCLEANER_NEW_SCAN_fifteen,
            BROWSERCLEANER_NEW_TAB_CLICK_fifteen,
            STOPALL_ADS_FIREFOX_INSTALL_fifteen,
            STOPALL_ADS_CHROME_INSTALL_fifteen,
            STOPALL_ADS_OPERA_INSTALL_fifteen,
            NL_NO_INFECTIONS_NAG_TRAY_SHOW,
            NL_NO_INFECTIONS_NAG_TRAY_CLOSE,
            NL_NO_INFECTIONS_NAG_TRAY_PROTECT_NOW,
            TRAIL_NAG_OFFER_SHOWN_ONE_TIME_KEY_fifteen,
            TRAIL_NAG_OFFER_CLOSE_fifteen,
            NL_WITH_INFECTIONS_NAG_TRAY_SHOW,
            NL_WITH_INFECTIONS_NAG_TRAY_CLOSE,
            NL_WITH_INFECTIONS_NAG_TRAY_PROTECT_NOW,
            EXIT_CLICK_THREE_TIME,
            TRAIL_EXIT_OFFER_SHOWN_fifteen,
            TRAIL_NAG_OFFER_CLEAN_EXITNAG_fifteen,
            NLREGISTRATION_SHOW,
            NLREGISTRATION_CLOSE,
            NLREGISTRATION_SUCCESS,
            NLREGISTRATION_FAILED,
            TRAIL_NAG_OFFER_SHOWN_fifteen,
            TRAIL_NAG_OFFER_CLEAN_fifteen,
            TRAIL_EXIT_OFFER_SHOWN_ONE_TIME_KEY_fifteen,
            TRAIL_NAG_OFFER_SHOWN_FIFTY_PER,
            TRAIL_NAG_OFFER_CLOSE_FIFTY_PER,
            TRAIL_NAG_OFFER_CLAIMOFFER_FIFTY_PER,
        }

        public enum HTML_FILES
        {
            SP_THREAT_LIST,
            SP_FINISH,
        }

        /// <summary>
        /// ENGLISH_US is LanguageIdentifier 0, the same member that LanguageManager.ELangID.ENGLISH
        /// names.
        /// </summary>
        public static class eLanguages
        {
            public const LanguageIdentifier ENGLISH_US = LanguageIdentifier.ASO_LANG_ENGLISH;
        }

        public enum eSetupType
        {
            NL_ONE_TIME_EMAIL_REGISTER,
            ONE_TIME_EMAIL_REGISTER,
            REGULAR_INSTALL,
            NORMAL_EMAIL_REQUIRED,
            Normal,
            ONE_TIME_EMAIL_REGISTER_SEVEN_DAYS,
        }

        public enum Application
        {
            SP,
        }

        public enum THREAT_CLASSIFICATION
        {
            PreDefined_Threat,
        }

        /// <summary>
        /// cFoundItems leaves eThreatType unset, so a new hit is NONE (0); DELETE_TRACE is 1.
        /// </summary>
        public enum THREAT_TYPE
        {
            NONE,
            DELETE_TRACE,
        }

        public enum RpcFuncIdentifier
        {
            eviewscanresultsfunc,
            estartcleanrpcfunc,
            estopcleanrpcfunc,
            estartscanrpcfunc,
            estopscanrpcfunc,
            eskipstepfunc,
            eexitscanserverappfunc,
            eisapprunninginhiddenmodefunc,
            estartdatabaseupdscanrpcfunc,
            estartscschupscanrpcfunc,
            estartregscanrpcfunc,
            estartquickscanrpcfunc,
            estartfullscanrpcfunc,
        }

        /// <summary>
        /// None is 0, so an eScanType field that is never assigned reads as None; quarantine is 7.
        /// </summary>
        public enum eScanType
        {
            None,
            DeepScan,
            CustomScan,
            QuickScan,
            ContextMenuScan,
            Idle,
            SingleFileScan,
            quarantine,
        }

        public enum eOpenHelpMenuItem
        {
            HelpFile,
            RegistrationDialog,
            AboutDialog,
            UpdateDialog,
            CompanyWebsite,
            SendFeedback,
            ContactUs,
        }

        public enum eFeedbackType
        {
            SubmitSample,
            ReportFalsePositive,
            SubmitFeedback,
        }

        public enum PBInstalledState
        {
            NotInstalled,
            Registered,
            Installed,
            UnRegistered,
            Expired,
        }

        /// <summary>
        /// Signature categories; each member names its table. All tables share one database file in
        /// cGlobal.DatabasePath: the updater commits every table into it and the engine reuses one connection.
        /// </summary>
        public enum eDbType
        {
            /// <summary>
            /// Values run by position from 0 to 26. cFoundItems.GetHashCode starts from
            /// (int)FoundType * 31 + (int)FoundArea, so a Registry (3) hit in eScanArea.Registry
            /// (3) gives 3 * 31 + 3 = 96. Md5 (4) and MD5 (13) are separate members, and a
            /// cFoundItems built without arguments keeps FoundType at None.
            /// </summary>
            [DBFileName("Signatures.db")]
            None,
            [DBFileName("Signatures.db")]
            FilePaths,
            [DBFileName("Signatures.db")]
            YARARuleSet,
            [DBFileName("Signatures.db")]
            Registry,
            [DBFileName("Signatures.db")]
            Md5,
            [DBFileName("Signatures.db")]
            FileSignature,
            [DBFileName("Signatures.db")]
            Cookies,
            [DBFileName("Signatures.db")]
            FilePathFIX,
            [DBFileName("Signatures.db")]
            Folders,
            [DBFileName("Signatures.db")]
            Spyware,
            [DBFileName("Signatures.db")]
            DigSign,
            [DBFileName("Signatures.db")]
            SetupSign,
            [DBFileName("Signatures.db")]
            StrSetupSign,
            [DBFileName("Signatures.db")]
            MD5,
            [DBFileName("Signatures.db")]
            Strings,
            [DBFileName("Signatures.db")]
            DatabaseDetail,
            [DBFileName("Signatures.db")]
            AddonSafelist,
            [DBFileName("Signatures.db")]
            SafeCookies,
            [DBFileName("Signatures.db")]
            SafeReg,
            [DBFileName("Signatures.db")]
            SafeMd5,
            [DBFileName("Signatures.db")]
            SafeSign,
            [DBFileName("Signatures.db")]
            SafeFilePaths,
            [DBFileName("Signatures.db")]
            SafeFolders,
            [DBFileName("Signatures.db")]
            SafeDigSign,
            [DBFileName("Signatures.db")]
            SafeSetupSign,
            [DBFileName("Signatures.db")]
            SafeStrSetupSign,
            [DBFileName("Signatures.db")]
            SpywareMaster,
        }

        public enum eResourceStrings
        {
            sNA_Text,
            sStart_Scanning_Location,
            sTick1_image,
            sCleanHeader,
            sResString,
            sAppSingleCaption,
            sMinimizeToTrayMsg,
            sAppShutDownIssueDesc,
            sAppShutDownHomeClientIssueDesc,
            sAppUpdateInprogressMessage,
        }

        /// <summary>
        /// FoundPath joins values only for Registry, RegistryValueData and WindowsSettings: with
        /// Value_1 "HKLM", Value_2 "Software\A" and an empty Value_3 it gives HKLM\Software\A,
        /// while a FileSystem or Cookies hit returns Value_1 alone. None, 0, is the cFoundItems
        /// default, and the member name is shown in the Area column.
        /// </summary>
        public enum eScanArea
        {
            None,
            Cookies,
            Memory,
            Registry,
            FileSystem,
            RegistryValueData,
            WindowsSettings,
        }

        public enum eAppDlgImagePath
        {
            eScannerControlImagePath,
        }

        public enum eVerificationTime
        {
            AppLaunch,
            Register,
        }

        public enum ePBProducts
        {
            RegCleanPro,
            DriverUpdater,
            ASO,
            DPF,
        }

        /// <summary>
        /// Stored as LanguagePref / LanguageId; the same numbers as LanguageIdentifierMain.
        /// </summary>
        public enum LanguageIdentifier
        {
            /// <summary>
            /// Each number must equal the LanguageIdentifierMain member of the same language (5 is
            /// French in both), so a value cast from one type to the other keeps its language.
            /// </summary>
            ASO_LANG_ENGLISH = 0,
            ASO_LANG_RUSSIAN = 1,
            ASO_LANG_SPANISH = 2,
            ASO_LANG_DANISH = 3,
            ASO_LANG_DUTCH = 4,
            ASO_LANG_FRENCH = 5,
            ASO_LANG_GERMAN = 6,
            ASO_LANG_ITALIAN = 7,
            ASO_LANG_JAPANESE = 8,
            ASO_LANG_NORWEGIAN = 9,
            ASO_LANG_PORTUGUESE = 10,
            ASO_LANG_CHINESE = 11,
            ASO_LANG_FINNISH = 12,
            ASO_LANG_SWEDISH = 13,
        }

        public enum eUpdateStatus
        {
            None,
            NewAppUpdateAvailable,
            NewUpdateAvailable,
            NewAppUpDateOpenBrowser,
            NewAppUpdateAvailableMandatory,
            NewAppUpDateOpenBrowserMandatory,
            UptoDate,
            ConnectionError,
            Major_URL_Mandatory,
            Major_URL_Optional,
            Major_MSI_Mandatory,
        }

        public enum eIgnoreListType
        {
            Spyware,
            Folder,
            Files,
            Any,
            All,
        }

        /// <summary>
        /// The signature database's threat level (0 to 5; 1 is the most severe, 0 has no label).
        /// </summary>
        public enum eThreatLevel
        {
            /// <summary>
            /// UNKNOWN and Unkown are aliases of None, so all three are 0 and compare equal,
            /// parsing either alias yields None, and ToString on 0 may return any of the three
            /// names. cFoundItems keeps the level as an int, so a cast is needed: (eThreatLevel)2
            /// is High.
            /// </summary>
            [DBGeneral("None")]
            None = 0,
            [DBGeneral("UNKNOWN")]
            UNKNOWN = None,
            [DBGeneral("Unkown")]
            Unkown = None,
            [DBGeneral("Severe")]
            Severe = 1,
            [DBGeneral("High")]
            High = 2,
            [DBGeneral("Medium")]
            Medium = 3,
            [DBGeneral("Low")]
            Low = 4,
            [DBGeneral("Minimal")]
            Minimal = 5,
        }

        public enum eCurrentStatus
        {
            InfectionFound,
            InfectionCleaned,
            NotScannedYet,
        }

        /// <summary>
        /// NotPacked is 3, not 0; without the explicit assignment in the cFoundItems constructor, a
        /// new hit would read as CompressedZip.
        /// </summary>
        public enum ePackedType
        {
            CompressedZip,
            Packed,
            Setup,
            NotPacked,
        }

        public enum eLoadConfiguration
        {
            BEST_SYSTEM_PERFORMANCE,
            BEST_APPLICATION_PERFORMANCE,
        }

        public enum LanguageIdentifierMain
        {
            /// <summary>
            /// Only member 0 has the same name as in LanguageIdentifier. The others match by number
            /// alone, so converting by name (ToString, then Enum.Parse into the other type) throws
            /// for them, while a cast works.
            /// </summary>
            ASO_LANG_ENGLISH = 0,
            Lang_Russian = 1,
            Lang_Spanish__Spain_ = 2,
            Lang_Danish = 3,
            Lang_Dutch__Standard_ = 4,
            Lang_French__Standard_ = 5,
            Lang_German__Standard_ = 6,
            Lang_Italian__Standard_ = 7,
            Lang_Japanese = 8,
            Lang_Norwegian__Nynorsk_ = 9,
            Lang_Portuguese__Brazil_ = 10,
            Lang_Chinese__Taiwan_ = 11,
            Lang_Finnish = 12,
            Lang_Swedish = 13,
        }

        public enum eOpenRebootSystemItem
        {
            FixThreatCleaning,
        }

        public enum eREG_STATUS
        {
            EXPIRED,
            TRIAL_VERSION,
            REGISTERED,
        }

        public enum ACTIVATION_STATUS
        {
            ONLINE_ACTIVATION_NEEDED,
        }

        public enum ACTIVATION_MESSAGES
        {
            MSG_KEY_RESERVED,
            MSG_KEY_EVERYTHING_OK,
            MSG_KEY_GOOD_CONTINUE,
            MSG_KEY_PIRATED,
            MSG_KEY_FALSE,
            MSG_KEY_BLOCKED,
            MSG_KEY_REFUND,
            MSG_KEY_EXPIRED,
            MSG_KEY_LIMIT_EXCEEDED,
            MSG_KEY_ALREADY_NOT_IN_DB,
            MSG_KEY_FOUND_FOR_OTHER_PRODUCT,
            MSG_AUTO_EXPIRE_AFTER_TIME,
            MSG_REFUND,
            MSG_CHARGEBACK,
            MSG_EXCEED_DOWNLOAD,
            MSG_MISUSED,
        }

        public enum SCHEDULE_OPTIONS
        {
            SCHEDULE_DAILY,
            SCHEDULE_RUNONCE,
            SCHEDULE_WEEKLY,
            SCHEDULE_NEVER,
            SCHEDULE_CUSTOM,
        }

        public enum eUCType
        {
            eUCType_SETTINGS,
            eUCType_HOME,
        }

        public enum eDownloadStatus
        {
            DownloadSucessFull,
            DownloadError,
            DownloadAborted,
            PartialDownload,
            InstallError,
            DownloadFailed_LowDiskSpace,
        }

        /// <summary>
        /// Stored as a number in ShieldList and ShieldEventList.
        /// </summary>
        public enum eShieldType
        {
            /// <summary>
            /// Both numbers are written into ShieldList and ShieldEventList rows, so changing 0 or
            /// 1 would misread rows already stored.
            /// </summary>
            HostFileMonitor = 0,
            IEHomePageMonitor = 1,
        }

        public static class AllowOrDenyOption
        {
            /// <summary>
            /// Stored as the Allowed column of ShieldEventList.
            /// </summary>
            public enum AllowOption
            {
                /// <summary>
                /// The numbers equal the stored Allowed values, so a value read back converts with
                /// a cast: (AllowOption)1 is Allow.
                /// </summary>
                Deny = 0,
                Allow = 1,
            }
        }

        public enum eNag
        {
            STOP_ALL_ADS,
            BOOT_NAG,
        }

        public enum eBrowsers
        {
            IE,
            Chrome,
            Firefox,
            Opera,
            Infected,
        }

        /// <summary>
        /// Windows shell folder ids (SHGetFolderPath).
        /// </summary>
        public enum CSIDL
        {
            /// <summary>
            /// The values are fixed Windows folder ids passed to the shell, so they must not be
            /// renumbered; CSIDL_PROGRAM_FILESX86 (0x2a) and CSIDL_PROGRAM_FILES (0x26) are
            /// distinct folders.
            /// </summary>
            CSIDL_FAVORITES = 0x0006,
            CSIDL_STARTUP = 0x0007,
            CSIDL_STARTMENU = 0x000b,
            CSIDL_DESKTOPDIRECTORY = 0x0010,
            CSIDL_NETHOOD = 0x0013,
            CSIDL_COMMON_STARTMENU = 0x0016,
            CSIDL_COMMON_STARTUP = 0x0018,
            CSIDL_COMMON_DESKTOPDIRECTORY = 0x0019,
            CSIDL_APPDATA = 0x001a,
            CSIDL_LOCAL_APPDATA = 0x001c,
            CSIDL_COMMON_FAVORITES = 0x001f,
            CSIDL_COOKIES = 0x0021,
            CSIDL_WINDOWS = 0x0024,
            CSIDL_SYSTEM = 0x0025,
            CSIDL_PROGRAM_FILES = 0x0026,
            CSIDL_PROFILE = 0x0028,
            CSIDL_SYSTEMX86 = 0x0029,
            CSIDL_PROGRAM_FILESX86 = 0x002a,
            CSIDL_PROGRAM_FILES_COMMON = 0x002b,
        }

        /// <summary>
        /// AnimateWindow flags (user32).
        /// </summary>
        [Flags]
        public enum AnimateWindowFlags
        {
            /// <summary>
            /// Because of [Flags] the bits combine: AW_ACTIVATE | AW_SLIDE | AW_VER_NEGATIVE is
            /// 0x00060008, a slide from bottom to top that also activates the window.
            /// </summary>
            AW_ACTIVATE = 0x00020000,
            AW_SLIDE = 0x00040000,
            AW_VER_NEGATIVE = 0x00000008,
        }

        public enum eOS
        {
            other,
            Win10,
            Win8,
            Win7,
            Vista,
            XP,
            XP64,
        }

        public enum eFileType
        {
            PE,
            PE_BY_EXT,
            NONPE,
        }

        public enum eCheckForUpdateType
        {
            Check_All_Servers,
            Check_Primary_Server,
            Check_Alternate_Server_1,
            Check_Alternate_Server_2,
        }

        public enum eCurrentAction
        {
            Scan_In_Progress,
            Scan_Finished,
            Update_In_Progress,
            Update_Finished,
            QuarantineDelete_In_Progress,
            QuarantineDelete_In_Finished,
            QuarantineRestore_In_Progess,
            QuarantineRestore_Finished,
            Quarantine_In_Progress,
            Delete_In_Progress,
        }

        /// <summary>
        /// None is 0 and is also set explicitly as the RebootType of a new cFoundItems.
        /// </summary>
        public enum eRestartType
        {
            None,
            Restart,
            LogOff,
        }

        /// <summary>
        /// The signature database's category numbers that the engine treats apart.
        /// </summary>
        public enum eCriticalCategory
        {
            /// <summary>
            /// cFoundItems.Category is an int taken from the database, so these numbers must stay
            /// as they are; a hit with Category 2 matches WindowsSettingThreat.
            /// </summary>
            None = 0,
            WindowsModification = 1,
            WindowsSettingThreat = 2,
        }

        public enum eDetectedRegistryType
        {
            None,
            RegistryValue,
            RegistryValueData,
        }

        /// <summary>
        /// The update INI's type numbers; the names of the updater versions for one kind share its number. 0 marks an entry that failed to read.
        /// </summary>
        public enum eUpdateType
        {
            /// <summary>
            /// Several names share one number: CompleteDb and DATABASE_COMPLETE_UPDATE both parse
            /// to 1, and signaturedb parses to 7. ToString on such a value may give any of its
            /// names, so compare values by number, not by text.
            /// </summary>
            None = 0,
            CompleteDatabase = 1,
            CompleteDb = CompleteDatabase,
            DATABASE_COMPLETE_UPDATE = CompleteDatabase,
            FullApplicationinstaller = 2,
            Client = FullApplicationinstaller,
            APPLICATION_UPDATE = FullApplicationinstaller,
            appupdate = FullApplicationinstaller,
            thirdpartyupdate = 3,
            OptionalUpdate = 4,
            YaraUpdate = 5,
            SafeDBUpdate = 6,
            Inc_Merged_Database = 7,
            Database = Inc_Merged_Database,
            signaturedb = Inc_Merged_Database,
            ClientMinor = 8,
            AplicationLibrary = 9,
            IEHelper = 10,
            BHOHelper = 11,
        }
    }
}
