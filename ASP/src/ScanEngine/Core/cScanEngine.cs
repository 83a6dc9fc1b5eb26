/*
 * Holds the shared state of a malware scan engine and creates most of it. Helper objects handle
 * the database, archives, quarantine and threat actions. Signature collections are keyed by ulong
 * or by string, and each kind of detection has its own dictionary mapping a signature key to the
 * items found for it. Counters and option flags describe one scan, and events report progress to
 * the caller. The constructor creates the helpers, locks and empty lists, then hands the
 * quarantine helper's events and the registry-settings scanner's findings to handler methods of
 * this class. cSpywareDetails pairs one spyware row with result maps of the same shapes as the
 * engine's found-item dictionaries.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Windows.Forms;
using ScanEngine.Utils;
using System.Security.Permissions;
using System.Data.SQLite;
using ScanEngine.Data;
using ScanEngine.Core;
using ScanEngine.Actions;

namespace ScanEngine.Core
{
    [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
    [FileIOPermission(SecurityAction.Demand, Unrestricted = true)]
    [RegistryPermissionAttribute(SecurityAction.Demand, Unrestricted = true)]
    public partial class cScanEngine
    {
        /// <summary>
        /// The constructor creates every helper here except oScanSendReceive and oSpywareData,
        /// which are not assigned there and so start null.
        /// </summary>
        private cLoadDatabase oLoadDatabase;
        private CUtils oUtil;
        private cFileCacheManager oFileCacheVault;
        private cXceedZip oXceedZipObj;
        private cUnrarWrapper oWinRar;
        private cSerializer oSerializer;
        private cScanSendReceive oScanSendReceive;
        private cQuarantineSpyware oQuarantine;
        private cSQliteFunction oSQliteFunction;
        private cSpywareData oSpywareData;
        private cThreatActionHandler oDeleteSpyware;
        /// <summary>
        /// Created in the constructor only after the quick-scan list is filled. Its findings reach
        /// OnWinSettingInfectionFound through AddRegistryFound, not through an event.
        /// </summary>
        private RegistryCleanup.RegistrySettingsScanner oRegistrySettingsScanner;

        #region Properties
        /// <summary>
        /// No initializer and no constructor assignment, so each of these collections is null until
        /// something assigns it. Check before enumerating.
        /// </summary>
        ICollection<cMalwareInfo<ulong>> ByCrc32Signature;
        ICollection<cMalwareInfo<ulong>> ByCrc32UClickDLLSignature;
        ICollection<cMalwareInfo<ulong>> ByCrc32MalwareBinarySignature;
        ICollection<cMalwareInfo<ulong>> ByCrc32ReservedBlockSignature;

        /// <summary>
        /// Same as the ulong group above, but these collections are typed by string rather than by
        /// a numeric value.
        /// </summary>
        ICollection<cMalwareInfo<string>> ByCookieName;
        ICollection<cMalwareInfo<string>> ByMalwareClassID;
        ICollection<cMalwareInfo<string>> ByFileNames;

        /// <summary>
        /// Signature groups per database type, loaded by the Initialize* methods and dropped after use.
        /// </summary>
        ICollection<cMalwareInfo<ulong>> oFilePathsSignatures;
        /// <summary>
        /// Like the field above, these start null. The three List fields keep plain values with no
        /// cMalwareInfo wrapper, and the setup signatures come in both ulong and string forms.
        /// </summary>
        ICollection<cMalwareInfo<ulong>> oFoldersSignatures;
        ICollection<cMalwareInfo<ulong>> oMd5Signatures;
        ICollection<cMalwareInfo<ulong>> oFileSignatureSignatures;
        ICollection<cMalwareInfo<string>> oCookiesSignatures;
        ICollection<cMalwareInfo<string>> oRegistrySignatures;
        ICollection<cMalwareInfo<string>> oFilePathFIXSignatures;
        List<ulong> lsDigSignSignatures;
        List<ulong> lsSetupSignSignatures;
        List<string> lsStrSetupSignSignatures;

        /// <summary>
        /// These two lists are created with the engine, so they are empty rather than null before
        /// any scan.
        /// </summary>
        List<cFoundItems> oFinalScanResultList = new List<cFoundItems>();
        List<cSpywareDetails> oSpyWareList = new List<cSpywareDetails>();
        /// <summary>
        /// No initializer, so these three lists are null until assigned.
        /// </summary>
        List<ulong> oLstFileSignature;
        List<ulong> oLocSignature;
        List<string> oLstCookies;
        /// <summary>
        /// Each map has an initializer, so all of them exist from construction. A key maps to a
        /// list, so one signature can collect several found items. The ulong-keyed and string-keyed
        /// maps follow the key types of the signature groups above.
        /// </summary>
        Dictionary<ulong, List<cFoundItems>> oFileFoundItems = new Dictionary<ulong, List<cFoundItems>>();
        Dictionary<ulong, List<cFoundItems>> oUClickDLLFoundItems = new Dictionary<ulong, List<cFoundItems>>();
        Dictionary<ulong, List<cFoundItems>> oMalwareBinaryFoundItems = new Dictionary<ulong, List<cFoundItems>>();
        Dictionary<ulong, List<cFoundItems>> oReservedBlockFoundItems = new Dictionary<ulong, List<cFoundItems>>();
        Dictionary<string, List<cFoundItems>> oRegistryFoundItems = new Dictionary<string, List<cFoundItems>>();
        Dictionary<string, List<cFoundItems>> oCookiesFoundItems = new Dictionary<string, List<cFoundItems>>();
        Dictionary<string, List<cFoundItems>> oFileNameItemFoundItems = new Dictionary<string, List<cFoundItems>>();
        /// <summary>
        /// Exposed as DFinalResultList. Its setter swaps the reference, so anyone holding the old
        /// dictionary will not see later additions.
        /// </summary>
        Dictionary<string, List<cFoundItems>> oFinalResultList = new Dictionary<string, List<cFoundItems>>();
        Dictionary<ulong, List<cFoundItems>> oMd5FoundItems = new Dictionary<ulong, List<cFoundItems>>();
        Dictionary<ulong, List<cFoundItems>> oFilePathsFoundItems = new Dictionary<ulong, List<cFoundItems>>();
        Dictionary<ulong, List<cFoundItems>> oFileSignatureFoundItems = new Dictionary<ulong, List<cFoundItems>>();
        Dictionary<ulong, List<cFoundItems>> oFoldersFoundItems = new Dictionary<ulong, List<cFoundItems>>();
        Dictionary<string, List<cFoundItems>> oFilePathFIXFoundItems = new Dictionary<string, List<cFoundItems>>();
        /// <summary>
        /// Has no initializer, unlike the maps above, so it is null until assigned.
        /// </summary>
        List<cFoundItems> lsRegistryDuplicateList;

        /// <summary>
        /// Ignore lists read from the ignore database (sorted for BinarySearch), and the folders and
        /// paths the engine itself never scans.
        /// </summary>
        List<string> lsIgnoreSpywareList;
        /// <summary>
        /// The constructor replaces the null defaults of these five lists with empty lists.
        /// </summary>
        List<string> lsIgnoreFileList;
        List<string> lsIgnoreFolderList;
        List<string> lsExcludedFolderList;
        List<string> lsExcludedPathList;
        /// <summary>
        /// Starts null. The constructor passes it by ref, which lets the utility assign a new list,
        /// not just fill an existing one.
        /// </summary>
        List<string> lsQuickScanDirectoryList;
        string[] sCustomFilePathList;
        /// <summary>
        /// An item to add to an ignore list is held as one string, while items to remove are held
        /// as arrays.
        /// </summary>
        string sIgnoreFileListToAdd;
        string sIgnoreFolderListToAdd;
        string[] sIgnoreFileListToRemove;
        string[] sIgnoreFolderListToRemove;
        string sArchivePassword;
        object oYaraRules;
        object oYaraContext;

        /// <summary>
        /// Returns the live dictionary, not a copy. Changes a caller makes show up in the engine's
        /// state, and the setter accepts null.
        /// </summary>
        public Dictionary<string, List<cFoundItems>> DCookiesFoundItems
        {
            get { return this.oCookiesFoundItems; }
            set { this.oCookiesFoundItems = value; }
        }

        /// <summary>
        /// Same pattern as DCookiesFoundItems: it gets and sets the field directly, with no copy
        /// and no null check.
        /// </summary>
        public Dictionary<string, List<cFoundItems>> DFinalResultList
        {
            get { return this.oFinalResultList; }
            set { this.oFinalResultList = value; }
        }

        /// <summary>
        /// All counters start at zero. The properties below read and write them with no validation,
        /// so any int, including a negative one, is accepted.
        /// </summary>
        private int iTotalCategoriesScanned = 0;
        private int iTotalItemsFound = 0;
        private int iFileScanCount = 0;
        private int iRegistryScanCount = 0;
        private int iFileInfectionCount = 0;
        private int iMemoryInfectionCount = 0;
        private int iRegistryInfectionCount = 0;
        private int iCookiesInfectionCount = 0;
        private int iWindowsSettingInfectionCount = 0;
        /// <summary>
        /// Not initialized, so it is null until a scan step assigns it.
        /// </summary>
        private string sCurrentScanItem;

        /// <summary>
        /// None of these has an initializer, so each is false or null when the engine is created.
        /// </summary>
        bool bAllowScanFileSystem;
        bool bAllowScanRegistry;
        bool bAllowScanMemory;
        bool bAllowScanCookies;
        bool bAllowScanWindowsSettings;
        bool bAllowScanFileFix;
        bool bAllowQuarantine;
        bool bAllowDelete;
        bool bAllowStoreLogInFile;
        bool bAllowStoreLogInFileXML;
        bool bAllowStoreALLInLogInFile;
        bool bAllowStoreLogInFileJSON;
        bool bAllowScanCompressedFiles;
        string sCustomLogFilePathJSON;
        string sCustomScanFilePath;
        string sCustomLogFilePath;
        string sCustomLogFilePathXML;
        bool bAbortScan;
        bool bPauseScan;
        bool bDatabaseNew;
        string sQuarantineFolderName;
        bool bQuarantineList;
        bool bQuarantineRestore;
        string sQuarantineRestoreItemName;
        bool bQuarantineDelete;
        string sQuarantineDeleteItemName;
        /// <summary>
        /// The excluded and included extensions are each kept as one string, not as a list.
        /// </summary>
        string sExtentionExcluded;
        string sExtentionIncluded;
        bool bUpdateDefinitions;
        bool bAddIgnoreFileList;
        bool bAddIgnoreFolderList;
        bool bRemoveIgnoreFileList;
        bool bRemoveIgnoreFolderList;
        bool bShowFileIgnoreList;
        bool bShowDirectoryIgnoreList;
        bool bVerifyDigitalSignature;
        bool bShowQuarantineOptions;

        /// <summary>
        /// Each of these properties is a plain pass-through to its backing field, so writing one
        /// directly changes the value the engine reports.
        /// </summary>
        public int TotalCategoriesScanned
        {
            set { this.iTotalCategoriesScanned = value; }
            get { return iTotalCategoriesScanned; }
        }

        public int TotalItemsFound
        {
            set { this.iTotalItemsFound = value; }
            get { return this.iTotalItemsFound; }
        }

        public int FileScanCount
        {
            set { this.iFileScanCount = value; }
            get { return this.iFileScanCount; }
        }

        public int RegistryScanCount
        {
            set { this.iRegistryScanCount = value; }
            get { return this.iRegistryScanCount; }
        }

        public int FileInfectionCount
        {
            set { this.iFileInfectionCount = value; }
            get { return this.iFileInfectionCount; }
        }

        public int MemoryInfectionCount
        {
            set { this.iMemoryInfectionCount = value; }
            get { return this.iMemoryInfectionCount; }
        }

        public int RegistryInfectionCount
        {
            set { this.iRegistryInfectionCount = value; }
            get { return this.iRegistryInfectionCount; }
        }

        public int CookiesInfectionCount
        {
            set { this.iCookiesInfectionCount = value; }
            get { return this.iCookiesInfectionCount; }
        }

        public int WindowsSettingInfectionCount
        {
            set { this.iWindowsSettingInfectionCount = value; }
            get { return this.iWindowsSettingInfectionCount; }
        }

        /// <summary>
        /// An event has no subscribers until a caller attaches a handler, so raising any of these
        /// needs a null check first.
        /// </summary>
        public event delScanResultProgress oShowScanResultProgressEvent;
        public event delScanInitializeResultLoad oInitializeScanResultEvent;
        public event delScanResultLoadComplete oScanResultLoadCompleteEvent;
        public event delScanInitialized oShowScanInitializedEvent;
        public event delScanFinished oShowScanFinishedEvent;
        /// <summary>
        /// One cProgressArgs instance is created with the engine. updateProArgs below is a separate
        /// instance, so scan progress and update progress do not share an object.
        /// </summary>
        cProgressArgs pArgs = new cProgressArgs();
        public event delScaningProgress oShowScanProgressEvent;
        public event delShowQuarantineList oShowQuarantineListEvent;
        
        /// <summary>
        /// A public field, not a property, so callers can set it with no check.
        /// </summary>
        public cEnums.eScanType m_ScanType;

        public event delUpdateProgress oShowUpdateProgress;

        cProgressArgs updateProArgs = new cProgressArgs();
        public event delShowQuarantineProgress oShowQuarantineProgressEvent;
        public event delShowQuarantineProgressFinished oShowQuarantineProgressFinishedEvent;
        public event delAskForConfirmation oAskForConfirmationEvent;
        public event delShowQuarantineRestoreInit oShowQuarantineRestoreInitEvent;
        public event delShowQuarantineRestoreProgress oShowQuarantineRestoreProgressEvent;
        public event delShowQuarantineRestoreFinished oShowQuarantineRestoreFinishedEvent;


        /// <summary>
        /// These initializers set the same false and empty values the field defaults would give.
        /// The string fields start as empty strings, so they are not null.
        /// </summary>
        bool bSilentScan = false;
        bool bSilentScanFinishedSound = false;
        bool bSilentScanAlertThreatFound = false;
        bool bSilentScanItemsDeleted = false;
        bool bSilentScanShutDownPC = false;
        bool bScrollResultTics = false;
        bool bScrollResultTop = false;
        string sScanFolder = "";
        bool bCustomScan = false;
        private bool bScanPC = false;
        string sScanOption = "";
        bool bScanWebBrowser = false;
        bool bScanWinRar = false;
        bool bScanWinZip = false;
        bool bScanWinACE = false;
        bool scanSevenZip=false;
        bool bScanSis = false;
        bool bDeepScan = false;
        bool bWebCamera = false;

        /// <summary>
        /// Paired with the string fields below. Each flag here has a string counterpart with the
        /// same middle name ending in Last.
        /// </summary>
        bool bClearAllCacheNext = false;
        bool bClearSearchCacheNext = false;
        bool bClearLastVisitCacheNext = false;
        bool bClearAddressBarCacheNext = false;
        bool bClearAutoCompleteCacheNext = false;
        bool bExitCachedCleanedNext = false;

        string sClearAllCacheLast = "";
        string sClearSearchCacheLast = "";
        string sClearLastVisitCacheLast = "";
        string sClearAddressBarCacheLast = "";
        string sClearAutoCompleteCacheLast = "";
        string sExitCachedCleanedLast = "";
        string sLastScanDate = "";
        string sNextScanDate = "";

        bool bClearIE7FlashCookies = false;
        bool bClearFirefoxIECookies = false;
        bool bClearChromeCookies = false;

        string sShutDown = "";
        bool bShutDownAfterScan = false;

        /// <summary>
        /// An enum field with no initializer, so it holds the enum's zero value until assigned.
        /// </summary>
        cEnums.eCurrentAction eCurrentActionValue;


        /// <summary>
        /// Null until assigned, like the lists that follow.
        /// </summary>
        private string[] sLocScanDrives;

        List<string> fileExtension;
        List<string> scanDirectories;
        List<string> exceptionDirectories;
        string[] sFileTicsExtensions;
        string[] sScanFileTypes;
        /// <summary>
        /// These three string lists, like the array fields above, have no initializer and start
        /// null.
        /// </summary>
        List<string> oFileTicsExtsToContentsString;
        List<string> sFileTicsFileList;
        List<string> sFileTicsFilePartial;

        /// <summary>
        /// Starts false and is set nowhere in the constructor.
        /// </summary>
        private bool bLVItemAddedCancel = false;
        
        /// <summary>
        /// A public field that starts null, so the dictionary must be created before anything is
        /// added to it. InitializeSpywareDetails creates it.
        /// </summary>
        public Dictionary<string, cSkippedFilePath> oFoundItemsByName;

        /// <summary>
        /// Both lock objects are created by the constructor.
        /// </summary>
        private object oSyncLock;
        /// <summary>
        /// Two separate lock objects, so a thread holding one does not block a thread taking the
        /// other.
        /// </summary>
        private object oResultLock;
        #endregion

        /// <summary>
        /// Creates the helpers, the locks, empty ignore and exclusion lists, the default quick-scan
        /// folders and the Windows-settings scanner, and hands the quarantine helper's and scanner's events on to this engine's events.
        /// </summary>
        public cScanEngine()
        {
            // Each helper is created once per engine, so every method of this instance shares the
            // same database, archive and quarantine objects.
            oUtil = new CUtils();
            oLoadDatabase = new cLoadDatabase();
            oSerializer = new cSerializer();
            oSQliteFunction = new cSQliteFunction();
            oWinRar = new cUnrarWrapper();
            oXceedZipObj = new cXceedZip();
            oFileCacheVault = new cFileCacheManager();
            oQuarantine = new cQuarantineSpyware();
            oDeleteSpyware = new cThreatActionHandler();
            // The locks are created before any subscription below, so they already exist if a
            // handler runs.
            oSyncLock = new object();
            oResultLock = new object();
            // Empty lists, not null, so BinarySearch and Contains work before any ignore data is
            // read.
            lsIgnoreSpywareList = new List<string>();
            lsIgnoreFileList = new List<string>();
            lsIgnoreFolderList = new List<string>();
            lsExcludedFolderList = new List<string>();
            lsExcludedPathList = new List<string>();
            // The scanner screen reads the quick-scan folders before InitializeScan runs.
            oUtil.FillDefaultQuickScanDirectoryList(ref lsQuickScanDirectoryList);

            // The scanner is wired through a method call, not an event, and only this one handler
            // is added here.
            oRegistrySettingsScanner = new RegistryCleanup.RegistrySettingsScanner();
            oRegistrySettingsScanner.AddRegistryFound(OnWinSettingInfectionFound);

            // Each handler is a method of this class, and each subscription is made once per
            // constructor call. The engine owns oQuarantine, so these links last as long as the
            // helper does.
            oQuarantine.oShowQuarantineProgressEvent += OnQuarantineProgress;
            oQuarantine.oShowQuarantineProgressFinishedEvent += OnQuarantineProgressFinished;
            oQuarantine.oShowQuarantineRestoreInitEvent += OnQuarantineRestoreInit;
            oQuarantine.oShowQuarantineRestoreProgressEvent += OnQuarantineRestoreProgress;
            oQuarantine.oShowQuarantineRestoreFinishedEvent += OnQuarantineRestoreFinished;
            oQuarantine.oShowQuarantineDeleteInitEvent += OnQuarantineDeleteInit;
            oQuarantine.oShowQuarantineDeleteProgressEvent += OnQuarantineDeleteProgress;
            oQuarantine.oShowQuarantineDeleteFinishedEvent += OnQuarantineDeleteFinished;
            // Two confirmation requests are forwarded: a general one and one specific to deleting
            // compressed items.
            oQuarantine.oAskForConfirmationEvent += OnAskForConfirmation;
            oQuarantine.oAskForCompressedDelConfirmationEvent += OnAskForCompressedDelConfirmation;
        }

        #region Events

        #region Quarantine Progress Events

        /// <summary>
        /// These are private delegate fields, not events. Each stays null until assigned, so it
        /// must be checked before it is invoked.
        /// </summary>
        delShowQuarantineDeleteInit oQuarantineDeleteInit;

        delShowQuarantineDeleteProgress oQuarantineDeleteProgress;

        delShowQuarantineDeleteFinished oQuarantineDeleteFinished;
        #endregion

        #region Infection Found Events & Repairing Progress Events

        /// <summary>
        /// Same rule as above: these delegates are null until assigned. The infection-found
        /// delegates cover cookies, files, registry, memory, Windows settings and file-path fixes.
        /// </summary>
        delShowDeleteProgress oDeleteProgress;

        delShowDeleteProgressFinished oDeleteProgressFinished;

        delDeleteAskForConfirmation oDeleteAskForConfirmation;

        delAskForCompressedDelConfirmation oAskForCompressedDelConfirmation;

        delCookieInfectionFound oCookieInfectionFound;

        delFileInfectionFound oFileInfectionFound;

        delRegistryInfectionFound oRegistryInfectionFound;

        delMemoryInfectionFound oMemoryInfectionFound;

        delWinSettingInfectionFound oWinSettingInfectionFound;

        /// <summary>
        /// One delegate is for adding to an ignore list and one is for removing from it.
        /// </summary>
        delAddtoIgnoreList_Updating oAddtoIgnoreList_Updating;
        delRemoveFromIgnoreList_Updating oRemoveFromIgnoreList_Updating;

        delShowFileIgnoreList oShowFileIgnoreList;

        delShowDirectoryIgnoreList oShowDirectoryIgnoreList;

        delFixFilePathInfectionFound oFixFilePathInfectionFound;

        #endregion
        #endregion
    }
    #region Structs
    /// <summary>
    /// One row of the spyware table (id, threat level, category, name) as InitializeSpywareDetails
    /// reads it, plus result maps that copies share by reference. A default instance has every map
    /// null.
    /// </summary>
    public class cSpywareDetails
    {
        /// <summary>
        /// Declared uint, so an id cannot be negative.
        /// </summary>
        public uint SpywareId { get; set; }

        /// <summary>
        /// Both are short, so each holds a value from -32768 to 32767.
        /// </summary>
        public short ThreatLevel { get; set; }

        public short Category { get; set; }

        public string SpywareName { get; set; }

        /// <summary>
        /// The four ulong-keyed maps here have the same shape as the engine's file, UClick DLL,
        /// malware-binary and reserved-block found-item dictionaries.
        /// </summary>
        private Dictionary<ulong, List<cFoundItems>> oFileResultItems;

        public Dictionary<ulong, List<cFoundItems>> FileResults
        {
            set { this.oFileResultItems = value; }
            get { return this.oFileResultItems; }
        }

        private Dictionary<ulong, List<cFoundItems>> oUClickResultItems;

        public Dictionary<ulong, List<cFoundItems>> UClickResults
        {
            set { this.oUClickResultItems = value; }
            get { return this.oUClickResultItems; }
        }

        private Dictionary<ulong, List<cFoundItems>> oMalwareBinaryResultItems;

        public Dictionary<ulong, List<cFoundItems>> MalwareBinaryResults
        {
            set { this.oMalwareBinaryResultItems = value; }
            get { return this.oMalwareBinaryResultItems; }
        }

        private Dictionary<ulong, List<cFoundItems>> oReservedBlockFoundResultItems;

        public Dictionary<ulong, List<cFoundItems>> ReservedBlockResults
        {
            set { this.oReservedBlockFoundResultItems = value; }
            get { return this.oReservedBlockFoundResultItems; }
        }

        /// <summary>
        /// The four string-keyed maps match the engine's registry, cookie, file-name and
        /// file-path-fix found-item dictionaries.
        /// </summary>
        private Dictionary<string, List<cFoundItems>> oRegistryResultItems;

        public Dictionary<string, List<cFoundItems>> RegistryResults
        {
            set { this.oRegistryResultItems = value; }
            get { return this.oRegistryResultItems; }
        }

        private Dictionary<string, List<cFoundItems>> oCookieResultItems;

        public Dictionary<string, List<cFoundItems>> CookiesResults
        {
            set { this.oCookieResultItems = value; }
            get { return this.oCookieResultItems; }
        }

        private Dictionary<string, List<cFoundItems>> oFileNameItemFoundItems;

        public Dictionary<string, List<cFoundItems>> FileNameItemResults
        {
            set { this.oFileNameItemFoundItems = value; }
            get { return this.oFileNameItemFoundItems; }
        }

        private Dictionary<string, List<cFoundItems>> oFixFilePathResults;

        public Dictionary<string, List<cFoundItems>> FixFilePathResults
        {
            set { this.oFixFilePathResults = value; }
            get { return this.oFixFilePathResults; }
        }

        /// <summary>
        /// The type and property name are the same as the engine's DFinalResultList, but this is a
        /// separate field held by each spyware entry.
        /// </summary>
        private Dictionary<string, List<cFoundItems>> oFinalResultList;

        public Dictionary<string, List<cFoundItems>> DFinalResultList
        {
            set { this.oFinalResultList = value; }
            get { return this.oFinalResultList; }
        }

    }
    #endregion
}
