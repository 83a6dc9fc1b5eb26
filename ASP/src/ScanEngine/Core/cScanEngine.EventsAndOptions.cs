/*
 * Exposes the engine's public surface as events and properties. Each event forwards subscriptions
 * to a private delegate field, and most properties read and write one option field with no checks.
 * A few properties do more. AbortScan and PauseScan pass one write on to several worker objects.
 * AbortQuarantine and AbortDelete keep no field here and go through another object.
 * QuarantineFolderName fills in a default on first read. LoadConfigurationType keeps its value in
 * cGlobal rather than in this instance.
 */
using Microsoft.Win32;
using ScanDll;
using ScanEngine.Utils;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Data.SQLite;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.ServiceProcess;

namespace ScanEngine.Core
{
    public partial class cScanEngine
    {
        /// <summary>
        /// The custom add and remove accessors store handlers in oQuarantineDeleteInit, so raising
        /// the event means invoking that field. Each event below follows the same pattern. Adding
        /// one handler twice makes it run twice, and removing a handler that was never added does
        /// nothing.
        /// </summary>
        public event delShowQuarantineDeleteInit oShowQuarantineDeleteInitEvent
        {
            add => oQuarantineDeleteInit += value;
            remove => oQuarantineDeleteInit -= value;
        }

        public event delShowQuarantineDeleteProgress oShowQuarantineDeleteProgressEvent
        {
            add => oQuarantineDeleteProgress += value;
            remove => oQuarantineDeleteProgress -= value;
        }

        public event delShowQuarantineDeleteFinished oShowQuarantineDeleteFinishedEvent
        {
            add => oQuarantineDeleteFinished += value;
            remove => oQuarantineDeleteFinished -= value;
        }

        public event delShowDeleteProgress oShowDeleteProgressEvent
        {
            add => oDeleteProgress += value;
            remove => oDeleteProgress -= value;
        }

        public event delShowDeleteProgressFinished oShowDeleteProgressFinishedEvent
        {
            add => oDeleteProgressFinished += value;
            remove => oDeleteProgressFinished -= value;
        }

        /// <summary>
        /// Despite its name, this member is a confirmation event, not a stored answer. Subscribers
        /// attach through the same field-forwarding accessors as the progress events.
        /// </summary>
        public event delDeleteAskForConfirmation oDeleteAskForConfirmationEvent
        {
            add => oDeleteAskForConfirmation += value;
            remove => oDeleteAskForConfirmation -= value;
        }

        public event delAskForCompressedDelConfirmation oAskForCompressedDelConfirmationEvent
        {
            add => oAskForCompressedDelConfirmation += value;
            remove => oAskForCompressedDelConfirmation -= value;
        }

        /// <summary>
        /// This member is an event despite the EventArgs-style name, so callers attach handlers
        /// with += and not by assignment. oFileFoundEventArgs, oRegistryFoundEventArgs,
        /// oMemoryFoundEventArgs and oWinSettingsFoundEventArgs below follow the same naming.
        /// </summary>
        public event delCookieInfectionFound oCookieFoundEventArgs
        {
            add => oCookieInfectionFound += value;
            remove => oCookieInfectionFound -= value;
        }

        public event delFileInfectionFound oFileFoundEventArgs
        {
            add => oFileInfectionFound += value;
            remove => oFileInfectionFound -= value;
        }

        public event delRegistryInfectionFound oRegistryFoundEventArgs
        {
            add => oRegistryInfectionFound += value;
            remove => oRegistryInfectionFound -= value;
        }

        public event delMemoryInfectionFound oMemoryFoundEventArgs
        {
            add => oMemoryInfectionFound += value;
            remove => oMemoryInfectionFound -= value;
        }

        public event delWinSettingInfectionFound oWinSettingsFoundEventArgs
        {
            add => oWinSettingInfectionFound += value;
            remove => oWinSettingInfectionFound -= value;
        }

        /// <summary>
        /// The ignore-list update and display events are separate from the AddIgnore and Show flags
        /// further down. Setting those flags raises none of these events.
        /// </summary>
        public event delAddtoIgnoreList_Updating oAddtoIgnoreList_UpdatingEvent
        {
            add => oAddtoIgnoreList_Updating += value;
            remove => oAddtoIgnoreList_Updating -= value;
        }

        public event delRemoveFromIgnoreList_Updating oRemoveFromIgnoreList_UpdatingEvent
        {
            add => oRemoveFromIgnoreList_Updating += value;
            remove => oRemoveFromIgnoreList_Updating -= value;
        }

        public event delShowFileIgnoreList oShowFileIgnoreListEvent
        {
            add => oShowFileIgnoreList += value;
            remove => oShowFileIgnoreList -= value;
        }

        public event delShowDirectoryIgnoreList oShowDirectoryIgnoreListEvent
        {
            add => oShowDirectoryIgnoreList += value;
            remove => oShowDirectoryIgnoreList -= value;
        }

        public event delFixFilePathInfectionFound oFixFilePathFoundEventArgs
        {
            add => oFixFilePathInfectionFound += value;
            remove => oFixFilePathInfectionFound -= value;
        }

        /// <summary>
        /// The getter returns the engine's own List instance, so a caller that adds to it changes
        /// the ignore list directly. The setter replaces the reference as given, including null.
        /// </summary>
        public List<string> IgnoreFileListfromDB
        {
            get => lsIgnoreFileList;
            set => lsIgnoreFileList = value;
        }

        public List<string> IgnoreDirectoryListfromDB
        {
            get => lsIgnoreFolderList;
            set => lsIgnoreFolderList = value;
        }

        public List<string> QuickScanDirectoryList
        {
            get => lsQuickScanDirectoryList;
            set => lsQuickScanDirectoryList = value;
        }

        /// <summary>
        /// Like the lists above, the array is handed out and taken in by reference, so element
        /// changes made by a caller are seen by the engine.
        /// </summary>
        public string[] CustomFilePathList
        {
            get => sCustomFilePathList;
            set => sCustomFilePathList = value;
        }

        public cEnums.eScanType ScanType
        {
            get => m_ScanType;
            set => m_ScanType = value;
        }

        /// <summary>
        /// Each scan-area flag below only stores its value. Nothing here checks combinations, such
        /// as AllowQuarantine and AllowDelete both being true.
        /// </summary>
        public bool AllowScanFileSystem
        {
            get => bAllowScanFileSystem;
            set => bAllowScanFileSystem = value;
        }

        public bool AllowScanRegistry
        {
            get => bAllowScanRegistry;
            set => bAllowScanRegistry = value;
        }

        public bool AllowScanMemory
        {
            get => bAllowScanMemory;
            set => bAllowScanMemory = value;
        }

        public bool AllowScanCookies
        {
            get => bAllowScanCookies;
            set => bAllowScanCookies = value;
        }

        public bool AllowScanWindowsSettings
        {
            get => bAllowScanWindowsSettings;
            set => bAllowScanWindowsSettings = value;
        }

        public bool AllowScanFileFix
        {
            get => bAllowScanFileFix;
            set => bAllowScanFileFix = value;
        }

        public bool AllowQuarantine
        {
            get => bAllowQuarantine;
            set => bAllowQuarantine = value;
        }

        public bool AllowDelete
        {
            get => bAllowDelete;
            set => bAllowDelete = value;
        }

        /// <summary>
        /// Each log format has a flag and a path property: plain, XML and JSON. They are set
        /// independently, so a flag can be true while its path is unset.
        /// </summary>
        public bool AllowStoreLogInFile
        {
            get => bAllowStoreLogInFile;
            set => bAllowStoreLogInFile = value;
        }

        public bool AllowStoreLogInFileXML
        {
            get => bAllowStoreLogInFileXML;
            set => bAllowStoreLogInFileXML = value;
        }

        public bool AllowStoreALLInLogInFile
        {
            get => bAllowStoreALLInLogInFile;
            set => bAllowStoreALLInLogInFile = value;
        }

        public string CustomLogFilePathJSON
        {
            get => sCustomLogFilePathJSON;
            set => sCustomLogFilePathJSON = value;
        }

        public string CustomScanFilePath
        {
            get => sCustomScanFilePath;
            set => sCustomScanFilePath = value;
        }

        public string CustomLogFilePath
        {
            get => sCustomLogFilePath;
            set => sCustomLogFilePath = value;
        }

        public string CustomLogFilePathXML
        {
            get => sCustomLogFilePathXML;
            set => sCustomLogFilePathXML = value;
        }

        public bool AllowStoreLogInFileJSON
        {
            get => bAllowStoreLogInFileJSON;
            set => bAllowStoreLogInFileJSON = value;
        }

        /// <summary>
        /// The getter reports only bAbortScan. It does not query the three worker objects the
        /// setter writes to.
        /// </summary>
        public bool AbortScan
        {
            get => bAbortScan;
            // The order is fixed: the call into oRegistrySettingsScanner runs first, then the local field, then
            // the two Abort flags; readers of the getter can see true before every worker has been
            // told.
            set
            {
                // oRegistrySettingsScanner, oWinRar and oXceedZipObj are used without a null
                // check, so all three must exist before this setter runs. If the first call
                // throws, bAbortScan keeps its old value. Writing false clears every flag again,
                // so an aborted scan stays aborted until false is assigned.
                oRegistrySettingsScanner.SetStopRequested(value);
                bAbortScan = value;
                oWinRar.Abort = value;
                oXceedZipObj.Abort = value;
            }
        }

        /// <summary>
        /// Has no backing field of its own; it reads and writes the flag held by oQuarantine, so the
        /// value always reflects that object, not this one.
        /// </summary>
        public bool AbortQuarantine
        {
            // Setting this does not touch bAbortScan, and AbortScan does not set it. A scan abort
            // and a quarantine abort are separate switches.
            get => this.oQuarantine.AbortQuarantine;
            set => this.oQuarantine.AbortQuarantine = value;
        }

        /// <summary>
        /// Goes through the stop flag of oDeleteSpyware rather than a field of its own, so whatever state that
        /// object keeps is the only source of truth for the delete abort.
        /// </summary>
        public bool AbortDelete
        {
            // AbortScan never writes bStopScan, so stopping a delete needs this property. The
            // reverse also holds: setting this leaves AbortScan unchanged.
            get => this.oDeleteSpyware.bStopScan;
            set => this.oDeleteSpyware.bStopScan = value;
        }

        public bool DatabaseNew
        {
            get => bDatabaseNew;
            set => bDatabaseNew = value;
        }

        /// <summary>
        /// Falls back to cGlobal.QUARANTINE_FOLDER_NAME when nothing has been set, and stores that value, so
        /// later reads return the same name even if the global changes.
        /// </summary>
        public string QuarantineFolderName
        {
            get
            {
                // Worked case: assign null, then read, and the getter stores and returns
                // cGlobal.QUARANTINE_FOLDER_NAME. Assigning null or an empty string therefore
                // never leaves the property empty, because the next read reinstates the global
                // value.
                if (string.IsNullOrEmpty(sQuarantineFolderName))
                {
                    sQuarantineFolderName = cGlobal.QUARANTINE_FOLDER_NAME;
                }
                return sQuarantineFolderName;
            }
            set => sQuarantineFolderName = value;
        }

        public bool QuarantineList
        {
            get => bQuarantineList;
            set => bQuarantineList = value;
        }

        /// <summary>
        /// The restore flag and QuarantineRestoreItemName are stored separately. Nothing here
        /// requires a name when the flag is true.
        /// </summary>
        public bool QuarantineRestore
        {
            get => bQuarantineRestore;
            set => bQuarantineRestore = value;
        }

        public string QuarantineRestoreItemName
        {
            get => sQuarantineRestoreItemName;
            set => sQuarantineRestoreItemName = value;
        }

        /// <summary>
        /// Both extension strings are stored as given, without parsing. Both may be set at once,
        /// and this code does not decide which one wins.
        /// </summary>
        public string ExtentionExcluded
        {
            get => sExtentionExcluded;
            set => sExtentionExcluded = value;
        }

        public string ExtentionIncluded
        {
            get => sExtentionIncluded;
            set => sExtentionIncluded = value;
        }

        public bool AllowScanCompressedFiles
        {
            get => bAllowScanCompressedFiles;
            set => bAllowScanCompressedFiles = value;
        }

        public bool UpdateDefinitions
        {
            get => bUpdateDefinitions;
            set => bUpdateDefinitions = value;
        }

        /// <summary>
        /// As with restore, the delete flag and QuarantineDeleteItemName are independent fields
        /// with no cross-check.
        /// </summary>
        public bool QuarantineDelete
        {
            get => bQuarantineDelete;
            set => bQuarantineDelete = value;
        }

        public string QuarantineDeleteItemName
        {
            get => sQuarantineDeleteItemName;
            set => sQuarantineDeleteItemName = value;
        }

        /// <summary>
        /// CurrentAction is a plain field. Writing it triggers no work, so it holds whatever value
        /// the last caller assigned.
        /// </summary>
        public cEnums.eCurrentAction CurrentAction
        {
            get => eCurrentActionValue;
            set => eCurrentActionValue = value;
        }

        /// <summary>
        /// Pause mirrors AbortScan: one write reaches the scanner core, the quarantine worker and
        /// oDeleteSpyware, so all three stop and resume together.
        /// </summary>
        public bool PauseScan
        {
            // The getter returns only bPauseScan. Unlike AbortScan, the setter writes to
            // oQuarantine and oDeleteSpyware but not to oWinRar or oXceedZipObj. Those objects
            // therefore get an abort but never a pause. oRegistrySettingsScanner, oQuarantine and
            // oDeleteSpyware must all be non-null before this is set.
            get => bPauseScan;
            set
            {
                oRegistrySettingsScanner.SetPauseRequested(value);
                bPauseScan = value;
                oQuarantine.PauseQuarantine = value;
                oDeleteSpyware.bScanPaused = value;
            }
        }

        public cEnums.eLoadConfiguration LoadConfigurationType
        {
            // The value lives in cGlobal.LoadConfiguration, not in this object. A write here is
            // seen by every reader of that member, and a write there by every reader of this
            // property.
            get => cGlobal.LoadConfiguration;
            set => cGlobal.LoadConfiguration = value;
        }

        /// <summary>
        /// The AddIgnore flags only record a request. They do not change IgnoreFileListfromDB or
        /// IgnoreDirectoryListfromDB.
        /// </summary>
        public bool AddIgnoreFileList
        {
            get => bAddIgnoreFileList;
            set => bAddIgnoreFileList = value;
        }

        public bool AddIgnoreFolderList
        {
            get => bAddIgnoreFolderList;
            set => bAddIgnoreFolderList = value;
        }

        /// <summary>
        /// Setting a Show flag stores a boolean only. The matching oShowFileIgnoreListEvent and
        /// oShowDirectoryIgnoreListEvent are not raised here.
        /// </summary>
        public bool ShowFileIgnoreList
        {
            get => bShowFileIgnoreList;
            set => bShowFileIgnoreList = value;
        }

        public bool ShowDirectoryIgnoreList
        {
            get => bShowDirectoryIgnoreList;
            set => bShowDirectoryIgnoreList = value;
        }

        /// <summary>
        /// VerifyDigitalSignature is stored as given. This code does no signature check itself.
        /// </summary>
        public bool VerifyDigitalSignature
        {
            get => bVerifyDigitalSignature;
            set => bVerifyDigitalSignature = value;
        }

        /// <summary>
        /// ShowQuarantineOptions is a plain flag with no effect on the quarantine properties above.
        /// </summary>
        public bool ShowQuarantineOptions
        {
            get => bShowQuarantineOptions;
            set => bShowQuarantineOptions = value;
        }
    }

}
