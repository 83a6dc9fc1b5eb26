using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using System.Threading;
using System.Data;
using System.Runtime.ExceptionServices;
using ScanEngine.Core;
using ScanEngine.Utils;
using ScanEngine.RegistryUtils;
using ScanEngine.Data;
using Xceed.FileSystem;


namespace ScanEngine.Core
{
    public class cQuarantineSpyware
    {
        //public event
        public delegate void delShowQuarantineProgress(cProgressArgs oProgressArgs);
        public event delShowQuarantineProgress oShowQuarantineProgressEvent;

        //public event
        public delegate void delShowQuarantineProgressFinished(bool bFinished);
        public event delShowQuarantineProgressFinished oShowQuarantineProgressFinishedEvent;

        //public event
        public delegate void delShowQuarantineRestoreInit(string sMessage);
        public event delShowQuarantineRestoreInit oShowQuarantineRestoreInitEvent;

        //restore
        public delegate void delShowQuarantineRestoreProgress(cProgressArgs oProgressArgs);
        public event delShowQuarantineRestoreProgress oShowQuarantineRestoreProgressEvent;

        //public event
        public delegate void delShowQuarantineRestoreFinished(string sMessage);
        public event delShowQuarantineRestoreFinished oShowQuarantineRestoreFinishedEvent;

        //public event
        public delegate void delShowQuarantineDeleteInit(string sMessage);
        public event delShowQuarantineDeleteInit oShowQuarantineDeleteInitEvent;

        //restore delete
        public delegate void delShowQuarantineDeleteProgress(cProgressArgs oProgressArgs);
        public event delShowQuarantineDeleteProgress oShowQuarantineDeleteProgressEvent;

        //public event
        public delegate void delShowQuarantineDeleteFinished(string sMessage);
        public event delShowQuarantineDeleteFinished oShowQuarantineDeleteFinishedEvent;

        //public event
        public delegate bool delAskForConfirmation(string sQuestion);
        public event delAskForConfirmation oAskForConfirmationEvent;

        //public event
        public delegate bool delAskForCompressedDelConfirmation(string sQuestion);
        public event delAskForCompressedDelConfirmation oAskForCompressedDelConfirmationEvent;

        private bool m_AbortQuarantine, m_PauseQuarantine, m_PromptForReboot;
        private string m_QuarantineLocation, m_CurrentLocation, m_QuarantineIndexFile, m_QuarantineCompressedFile;
        private List<string> m_RestoredNewItems;
        //spyware names whose registry backups were written during quarantine
        private List<string> m_QuarantinedRegistrySpywareNames;
        //to manage registry backup, we need this
        private List<KeyValuePair<string, string>> m_CollectDataRegistryValue;
        private List<cFoundItems> m_NewValueNewKeys, m_ChangedValueNewCollection;
        private List<KeyValuePair<string, bool>> m_ShowCompressedDelConfirmation;
        private Random m_Random1 = new Random(1000);
        public cProgressArgs oProgressArgsClass;
        //private variable for native delete
        private cNativeDelete m_clsNativeDelete;
        //private instance variable for hash checking
        private CUtils m_clsUtilities = new CUtils();
        //private instance varaible for xceedzip
        private cXceedZip m_clsXceedZip = new cXceedZip();
        //dataset sqlite clas
        private cSQliteFunction m_sqliteClass = new cSQliteFunction();
        //variable to take in mind dynamic create quarantined folders
        private List<cFoundItems> m_FoldersDynamically = new List<cFoundItems>();
        //the collection dictionary would be used in m_InsertQuarantineMasterSQL to avoid migration from one dictionary to another


        private Dictionary<string, int> m_QSpywareQItemMasterDs;

        public bool PromptForReboot
        {
            get
            {
                return m_PromptForReboot;
            }
            set
            {
                m_PromptForReboot = value;
            }
        }

        /// <summary>
        /// Pause Quarantine - true: Quarantine paused, false: Quarantine resumed
        /// </summary>
        public bool PauseQuarantine
        {
            get
            {
                return m_PauseQuarantine;
            }
            set
            {
                m_PauseQuarantine = value;
            }
        }

        /// <summary>
        /// Quarantine Location
        /// </summary>
        public string QuarantineLocation
        {
            get
            {
                if (string.IsNullOrEmpty(m_QuarantineLocation))
                {
                    m_QuarantineLocation = cGlobal.LOCQUARANTINEFOLDERPATH;
                }
                return m_QuarantineLocation;
            }
            set
            {
                m_QuarantineLocation = value;
            }
        }

        public string QuarantineCurrentLocation
        {
            get
            {
                return m_CurrentLocation;
            }
            set
            {
                m_CurrentLocation = value;
            }
        }

        /// <summary>
        /// Data base file used for quarantine
        /// </summary>
        public string QuarantineIndexFile
        {
            get
            {
                return m_QuarantineIndexFile;
            }
            set
            {
                m_QuarantineIndexFile = value;
            }
        }

        /// <summary>
        /// Compressed quarantine file path
        /// </summary>
        public string QuarantineCompressedFile
        {
            get
            {
                return m_QuarantineCompressedFile;
            }
            set
            {
                m_QuarantineCompressedFile = value;
            }
        }

        /// <summary>
        /// Abort the current quarantine scan
        /// </summary>
        public bool AbortQuarantine
        {
            get
            {
                return m_AbortQuarantine;
            }
            set
            {
                m_AbortQuarantine = value;
            }
        }

        /// <summary>
        /// Constructor of this class. Initialises values and loads Quarantine database for analysis
        /// </summary>
        public cQuarantineSpyware()
        {
            //initialize list
            m_CollectDataRegistryValue = new List<KeyValuePair<string, string>>();
            m_NewValueNewKeys = new List<cFoundItems>();
            m_ChangedValueNewCollection = new List<cFoundItems>();
            m_ShowCompressedDelConfirmation = new List<KeyValuePair<string, bool>>();

            //initialize variable
            m_clsNativeDelete = new cNativeDelete();

            try
            {
                //now I have to create data set for managing proper database
                string databasePath = Path.Combine(this.m_clsUtilities.getAppDataApplicationPath(), "Quarantine.db");
                // The database file is created on first use, before the connection is opened.
                if (!File.Exists(databasePath))
                {
                    System.Data.SQLite.SQLiteConnection.CreateFile(databasePath);
                }
                this.m_sqliteClass.CreateConnection(databasePath);

                if (this.m_sqliteClass.DatabaseConnection.State == ConnectionState.Closed)
                {
                    this.m_sqliteClass.DatabaseConnection.Open();
                }
                if (this.m_sqliteClass.DatabaseConnection.GetSchema("tables").Select("TABLE_NAME='qItemMaster'").Length == 0)
                {
                    this.m_sqliteClass.deleteData("CREATE TABLE qItemMaster (qItemMasterId INTEGER PRIMARY KEY AUTOINCREMENT, qItemSpywareMasterId INTEGER, qItemSpywareName TEXT, qItemName TEXT, qItemActualLocation TEXT, qItemOrigPath TEXT, qItemNewPath TEXT, qItemFoundInArea TEXT, qItemDiscoveredOn TEXT)");
                }
                if (this.m_sqliteClass.DatabaseConnection.State == ConnectionState.Closed)
                {
                    this.m_sqliteClass.DatabaseConnection.Open();
                }
                if (this.m_sqliteClass.DatabaseConnection.GetSchema("tables").Select("TABLE_NAME='qSpyWareMaster'").Length == 0)
                {
                    this.m_sqliteClass.deleteData("CREATE TABLE qSpywareMaster (qSpywareMasterId INTEGER PRIMARY KEY AUTOINCREMENT, qSpywareName TEXT, dateTime TEXT, qSpywareCount INTEGER)");
                }
                if (this.m_sqliteClass.DatabaseConnection.State == ConnectionState.Open)
                {
                    this.m_sqliteClass.DatabaseConnection.Close();
                }

                // A fresh connection object is built from the connection string once the schema
                // checks are done.
                this.m_sqliteClass.oConnection = new System.Data.SQLite.SQLiteConnection(this.m_sqliteClass.DatabaseConnectionString);
            }
            catch (Exception ex)
            {
                this.m_clsUtilities.WriteToFile(@"Error creating connection to Quarantine database : " + ex.Message);
            }
        }

        public void ExposeDelegateProperties(string CustomMessage, bool PrintOnNewLine, string sFileName, int Progress, int MaxCount)
        {
            // One args object is shared by all three progress events, so handlers must copy the
            // values they keep.
            if (this.oProgressArgsClass == null)
            {
                this.oProgressArgsClass = new cProgressArgs();
            }
            // The args are filled and raised only when a handler is attached.
            if (this.oShowQuarantineProgressEvent != null)
            {
                this.oProgressArgsClass.CustomMessage = CustomMessage;
                this.oProgressArgsClass.PrintOnNewLine = PrintOnNewLine;
                this.oProgressArgsClass.ScanItem = sFileName;
                this.oProgressArgsClass.MaxCount = MaxCount;
                this.oProgressArgsClass.Progress = Progress;
                this.oShowQuarantineProgressEvent(this.oProgressArgsClass);
            }
        }

        public void ExposeQRDelegateProperties(string CustomMessage, bool PrintOnNewLine, string sFileName, int Progress, int MaxCount)
        {
            if (this.oProgressArgsClass == null)
            {
                this.oProgressArgsClass = new cProgressArgs();
            }
            if (this.oShowQuarantineRestoreProgressEvent != null)
            {
                this.oProgressArgsClass.CustomMessage = CustomMessage;
                this.oProgressArgsClass.PrintOnNewLine = PrintOnNewLine;
                this.oProgressArgsClass.ScanItem = sFileName;
                this.oProgressArgsClass.MaxCount = MaxCount;
                this.oProgressArgsClass.Progress = Progress;
                this.oShowQuarantineRestoreProgressEvent(this.oProgressArgsClass);
            }
        }

        public void ExposeQDDelegateProperties(string CustomMessage, bool PrintOnNewLine, string sFileName, int Progress, int MaxCount)
        {
            if (this.oProgressArgsClass == null)
            {
                this.oProgressArgsClass = new cProgressArgs();
            }
            if (this.oShowQuarantineDeleteProgressEvent != null)
            {
                this.oProgressArgsClass.CustomMessage = CustomMessage;
                this.oProgressArgsClass.PrintOnNewLine = PrintOnNewLine;
                this.oProgressArgsClass.ScanItem = sFileName;
                this.oProgressArgsClass.MaxCount = MaxCount;
                this.oProgressArgsClass.Progress = Progress;
                this.oShowQuarantineDeleteProgressEvent(this.oProgressArgsClass);
            }
        }

        /// <summary>
        /// this routines will take care of complete quarantine. it will quarantine, zip and save quarantine master properties including what are all
        /// registry entries are backed up to maintain complete restore of process
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="oDictInfectedItems">dictionary of all infected items to quarantine</param>
        /// <param name="nTotalInfectionsFound">total count of infected items</param>
        /// <param name="checkForRegisteredVersion">default true to check for the version</param>
        public void QuarantineItem<T>(ref Dictionary<T, List<cFoundItems>> oDictInfectedItems, int nTotalInfectionsFound, bool checkForRegisteredVersion = true)
        {
            try
            {
                //initialize utils;p
                this.m_ShowCompressedDelConfirmation.Clear();
                // The registry work lists are reset per run so items from an earlier call are not
                // deleted or reverted again.
                if (this.m_CollectDataRegistryValue == null)
                {
                    this.m_CollectDataRegistryValue = new List<KeyValuePair<string, string>>();
                }
                else
                {
                    this.m_CollectDataRegistryValue.Clear();
                }

                if (this.m_ChangedValueNewCollection == null)
                {
                    this.m_ChangedValueNewCollection = new List<cFoundItems>();
                }
                else
                {
                    this.m_ChangedValueNewCollection.Clear();
                }

                if (this.m_NewValueNewKeys == null)
                {
                    this.m_NewValueNewKeys = new List<cFoundItems>();
                }
                else
                {
                    this.m_NewValueNewKeys.Clear();
                }

                int nCount = 0;
                if (nTotalInfectionsFound > 0)
                {
                    cLastScanLogDetails objLastScanLogDetails = new cLastScanLogDetails();

                    int nQuarantineCount = 0;
                    //set global var for restart
                    cGlobal.RestartRequired = false;

                    //flag to abort during quarantine confirmation prompt
                    bool quarantineAborted = false;
                    //readdataset
                    this.m_InsertQuarantineMasterSQL();

                    //fill blank dataset
                    this.m_sqliteClass.FillBlankDataSet("SELECT * FROM qItemMaster");

                    foreach (KeyValuePair<T, List<cFoundItems>> item in oDictInfectedItems)
                    {
                        // Pause blocks this thread in 200 ms steps; abort is checked only between
                        // spyware groups, so a group in progress always finishes.
                        while (this.PauseQuarantine)
                        {
                            //thread is suspended
                            Thread.Sleep(200);
                        }
                        //check if abort is pressed, then exit from here
                        if (this.AbortQuarantine || quarantineAborted)
                        {
                            break;
                        }

                        // The first item of a group decides whether the group is handled at all:
                        // Windows settings always, other areas unless skipped or ignored. Each
                        // item is then filtered again.
                        if (item.Value[0].FoundArea == cEnums.eScanArea.WindowsSettings ||
                            (item.Value[0].ActionPerformed != cEnums.eActionType.Skipped && item.Value[0].ActionPerformed != cEnums.eActionType.Ignored))
                        {
                            foreach (cFoundItems found in item.Value)
                            {
                                //take data from database
                                if (found.FoundArea != cEnums.eScanArea.WindowsSettings || (found.ActionPerformed != cEnums.eActionType.Skipped && found.ActionPerformed != cEnums.eActionType.Ignored))
                                {
                                    nCount++;
                                    //check quarantine spyware file type for cookies,
                                    if (found.FoundArea.Equals(cEnums.eScanArea.Cookies) || found.FoundArea.Equals(cEnums.eScanArea.FileSystem))
                                    {
                                        //now check if count is 0, then for both type cookies and file system, an alert is required
                                        //cookies do not get deleted, only they get backedup
                                        if (found.PackedType == cEnums.ePackedType.CompressedZip)
                                        {
                                            // With no confirmation handler attached, nothing is
                                            // recorded, and the item is handled as a normal file.
                                            if (m_ShowCompressedDelConfirmation.Count(x => x.Key == found.Value_1) == 0)
                                            {
                                                //send delgate here to api
                                                if (this.oAskForCompressedDelConfirmationEvent != null)
                                                {
                                                    //delgate call back - check for confirmation to create restore point
                                                    if (this.oAskForCompressedDelConfirmationEvent(string.Format(cResourceManager.LoadString("pmAskQuarantineCompressed"), found.Value_1)))
                                                    {
                                                        this.m_ShowCompressedDelConfirmation.Add(new KeyValuePair<string, bool>(found.Value_1, true));
                                                        //enter it as skipped
                                                        if (cGlobal.SetupType == cEnums.eSetupType.NL_ONE_TIME_EMAIL_REGISTER)
                                                            found.ActionPerformed = cEnums.eActionType.Skipped;
                                                        else
                                                            found.ActionPerformed = cEnums.eActionType.Quarantine;
                                                        continue;
                                                    }
                                                    else
                                                    {
                                                        // A no is remembered as false, and the item goes on
                                                        // through the normal file path below.
                                                        this.m_ShowCompressedDelConfirmation.Add(new KeyValuePair<string, bool>(found.Value_1, false));
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                bool resultConfirmation = this.m_ShowCompressedDelConfirmation.Where(x => x.Key == found.Value_1).First().Value;
                                                if (resultConfirmation == true)
                                                {
                                                    // Reused yes answers add to nQuarantineCount; the
                                                    // first yes above does not.
                                                    nQuarantineCount++;
                                                    //enter it as skipped
                                                    if (cGlobal.SetupType == cEnums.eSetupType.NL_ONE_TIME_EMAIL_REGISTER)
                                                        found.ActionPerformed = cEnums.eActionType.Skipped;
                                                    else
                                                        found.ActionPerformed = cEnums.eActionType.Quarantine;
                                                    continue;
                                                }
                                            }
                                        }

                                        //kill proceses if it contains quarantine item
                                        this.m_clsUtilities.KillProcessSystemItem(found);

                                        if (this.m_QSpywareFileOnMasterSQL(found))
                                        {
                                            nQuarantineCount++;
                                            found.ActionPerformed = cEnums.eActionType.Quarantine;

                                            //pass on the delegate prop                                        
                                            this.ExposeDelegateProperties(string.Format(cResourceManager.LoadString("pmQuarantinedOk"), found.Value_1, nCount, nTotalInfectionsFound), false, found.Value_1, nCount, nTotalInfectionsFound);
                                        }
                                        else
                                        {
                                            found.ActionPerformed = cEnums.eActionType.Quarantine_Failed;
                                            //pass on the delegate prop
                                            this.ExposeDelegateProperties(string.Format(cResourceManager.LoadString("pmQuarantinedFailed"), found.Value_1, nCount, nTotalInfectionsFound), false, found.Value_1, nCount, nTotalInfectionsFound);
                                        }
                                    }
                                    else if (found.FoundArea == cEnums.eScanArea.Memory)
                                    {
                                        //pass on the msg 
                                        this.ExposeDelegateProperties(string.Format(cResourceManager.LoadString("pmKillProcessCompleteInt"), (found.Value_1 + found.Value_2), nCount, nTotalInfectionsFound), false, found.Value_1, nCount, nTotalInfectionsFound);

                                        //kill process
                                        this.m_clsUtilities.KillProcessSystemItem(found);

                                        //dump it for quarantine
                                        this.m_QSpywareFileOnMasterSQL(found);
                                        nQuarantineCount++;
                                        found.ActionPerformed = cEnums.eActionType.Quarantine;
                                    }
                                    else if (found.FoundArea.Equals(cEnums.eScanArea.Registry) || found.FoundArea.Equals(cEnums.eScanArea.RegistryValueData))
                                    {
                                        //pass on the delegate prop
                                        this.ExposeDelegateProperties(string.Format(cResourceManager.LoadString("pmRegistryActionCompleteInt"), (found.Value_1 + found.Value_2), nCount, nTotalInfectionsFound), false, found.Value_2, nCount, nTotalInfectionsFound);

                                        //dump it for quarantine
                                        this.m_WindowsSettingItemOnMasterSQL(found);
                                        nQuarantineCount++;
                                        found.ActionPerformed = cEnums.eActionType.Quarantine;
                                    }
                                    else if (found.FoundArea.Equals(cEnums.eScanArea.WindowsSettings))
                                    {
                                        //pass on the delegate prop
                                        this.ExposeDelegateProperties(string.Format(cResourceManager.LoadString("pmWinSettingActionCompleteInt"), (found.Value_1 + found.Value_2), nCount, nTotalInfectionsFound), false, found.Value_2, nCount, nTotalInfectionsFound);

                                        //dump it for quarantine
                                        this.m_WindowsSettingItemOnMasterSQL(found);
                                        nQuarantineCount++;
                                        found.ActionPerformed = cEnums.eActionType.Quarantine;
                                    }
                                }
                            }

                            //each type of spyware is zipped, so by this type is zipped and other kind of software zipped can be deleted
                            this.CompressQuarantineSpyware(item.Key.ToString());
                        }
                    }

                    //delete folders from quarantine space
                    this.DeleteQuarantinedFoldersDynamically();

                    //delete the registry items which were backed up
                    this.DeleteQurantineRegistryAfterBackup();

                    //flush data to dataset
                    this.m_sqliteClass.UpdateViaDataSet();
                }

                // The finished event is raised even when no infections were passed or abort
                // stopped the loop, but not when an exception reaches the outer catch.
                if (this.oShowQuarantineProgressFinishedEvent != null)
                {
                    this.oShowQuarantineProgressFinishedEvent(true);
                }
            }
            catch (Exception ex)
            {
                this.m_clsUtilities.WriteToFile(@"Unable to Quarantine specified item: " + ex);
            }
        }

        /// <summary>
        /// This private routine will set the theQuarantine directory path
        /// </summary>
        /// <param name="SpywareName"></param>
        private bool SetSpywareDirectoryPath(ref string SpywareName)
        {
            try
            {
                // SpywareName is passed by ref, and callers go on to use the encoded form as the
                // master dictionary key.
                SpywareName = this.m_clsUtilities.EncodeSpywareName(SpywareName);

                //spyware path which needs to be quarantined
                this.m_CurrentLocation = System.IO.Path.Combine(this.QuarantineLocation, SpywareName);

                //create the directory if it does not exists
                if (!System.IO.Directory.Exists(this.m_CurrentLocation))
                    System.IO.Directory.CreateDirectory(this.m_CurrentLocation);

                return true;
            }
            catch (Exception e)
            {
                this.m_clsUtilities.WriteToFile(@"Unable to update Quarantine Name Values: " + e);
                return false;
            }
        }

        /// <summary>
        /// delete the folders quarantined during this session, together with their files; locked items are scheduled for native delete
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        internal void DeleteQuarantinedFoldersDynamically()
        {
            bool isRescheduled = false;
            try
            {
                foreach (cFoundItems d in this.m_FoldersDynamically)
                {
                    try
                    {
                        if (Directory.Exists(d.Value_1))
                        {
                            // Files are deleted one by one first so a locked file can be handled
                            // alone before the folder itself is removed.
                            List<string> s = Directory.GetFiles(d.Value_1, "*", SearchOption.AllDirectories).ToList();
                            if (s.Count > 0)
                            {
                                //remove all read only property. this might be an issue as it would reset folder permission
                                foreach (string f in s)
                                {
                                    try
                                    {
                                        File.Delete(f);
                                    }
                                    catch (Exception deleteEx)
                                    {
                                        try
                                        {
                                            cSecurity clsSecurity = new cSecurity();
                                            // When a plain delete fails, ownership and permissions
                                            // are changed and the delete is tried once more.
                                            clsSecurity.ChangeObjectOwnership(f, cSecurity.SE_OBJECT_TYPE.SE_SERVICE);
                                            SecurityDescriptor objSD = new SecurityDescriptor(f, 2);
                                            try
                                            {
                                                //Fix for #105: Ransomware files not deleting. ERROR: Logon failure: unknown user name or bad password
                                                objSD.AddAccessAllowedAce(3, 0x10000000, @"WORLD\ANONYMOUS LOGON");
                                            }
                                            catch
                                            {
                                                this.m_clsUtilities.WriteToFile(@"Error: Logon failure: unknown user name or bad password." + deleteEx.Message);
                                            }
                                            objSD.ApplyDacl(f, 2);

                                            //reset
                                            objSD = null;

                                            //delete the item
                                            File.Delete(f);
                                        }
                                        catch (Exception)
                                        {
                                            this.m_clsUtilities.WriteToFile(@"Error changing file permission before deleting the file, using native windows API: " + deleteEx.Message);
                                            // If that also fails, the file is queued for deletion
                                            // at reboot, and a successful queue sets the restart
                                            // flag.
                                            isRescheduled = this.m_clsNativeDelete.AddFileToNativeDelete(d.SpywareName, f, cNativeDelete.eNativeDeleteType.NATIVE_ENTRY_FILE, cNativeDelete.eNativeDeleteAction.NATIVE_ACTION_DELETE);

                                            //set globals
                                            if (!cGlobal.RestartRequired)
                                            {
                                                if (isRescheduled)
                                                {
                                                    cGlobal.RestartRequired = isRescheduled;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        this.m_clsUtilities.WriteToFile(@"Error in DeleteQurantineRegistryAfterBackup: " + e.Message);
                    }
                }

                //sort in descending order, delete files first and then go for directories
                this.m_FoldersDynamically = this.m_FoldersDynamically.OrderByDescending(x => x.Value_1).ToList();

                foreach (cFoundItems d in this.m_FoldersDynamically)
                {
                    try
                    {
                        // A folder that cannot be deleted now is queued for deletion at reboot.
                        Directory.Delete(d.Value_1, true);
                    }
                    catch (Exception e)
                    {
                        this.m_clsUtilities.WriteToFile(@"Error in DeleteQurantineRegistryAfterBackup - deleting directory with subfolders: " + e.Message);
                        isRescheduled = this.m_clsNativeDelete.AddFileToNativeDelete(d.SpywareName, d.Value_1, cNativeDelete.eNativeDeleteType.NATIVE_ENTRY_FOLDER, cNativeDelete.eNativeDeleteAction.NATIVE_ACTION_DELETE);

                        //set globals
                        if (!cGlobal.RestartRequired)
                        {
                            if (isRescheduled)
                            {
                                cGlobal.RestartRequired = isRescheduled;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                this.m_clsUtilities.WriteToFile(@"Error in DeleteQurantineRegistryAfterBackup: " + e.Message);
            }
        }

        public bool CheckIfFsRedirectionIsRequired(cFoundItems oItem)
        {
            try
            {
                //Windows more than 7, by default access is redirected to wow64 folders
                if (oItem.Value_1.ToLower().IndexOf("&#92;") > -1)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                this.m_clsUtilities.WriteToFile(@"Error in IsFsRedirectionRequired : " + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// routine to dump file system item into Quarantine data and then call database
        /// </summary>
        /// <param name="foundItem"></param>
        private bool m_QSpywareFileOnMasterSQL(cFoundItems foundItem)
        {
            bool result = false;
            try
            {
                //set directory path for spyware which needs to be quarantined
                string spywareName = foundItem.SpywareName;

                result = this.SetSpywareDirectoryPath(ref spywareName);
                //if this fails, return back
                if (!result)
                {
                    return false;
                }

                //update new quarantine filepath
                string newFileName = string.Format("{0}##{1}##{2}##filetoquarantine", foundItem.Value_2, DateTime.Now.ToString("yyyyMMddhhmmssfff"), this.m_Random1.Next());

                //create file path to store in extension .zip file path
                string quarantineFilePath = Path.Combine(this.m_CurrentLocation, newFileName);

                //create filepath to be stored in Quarantine database
                string quarantineZippedName = this.m_CurrentLocation + cGlobal.QUARANTINECOMPRESSEDARCHIEVE;

                // Folders are not copied here; their files go into the archive with the spyware
                // folder, and the folder itself is deleted later by
                // DeleteQuarantinedFoldersDynamically.
                if (foundItem.FoundType == cEnums.eDbType.Folders)
                {
                    //add this to dynamic directory, to clean this up at the end of completion. useful for cureall
                    if (Directory.Exists(foundItem.Value_1))
                    {
                        this.m_FoldersDynamically.Add(foundItem);
                    }
                    result = this.InsertQItemInDB(spywareName, quarantineZippedName, string.Empty, foundItem.Value_1, foundItem.FoundType);
                    quarantineZippedName = null;
                    quarantineFilePath = null;
                    newFileName = null;
                }
                else
                {
                    bool fsRedirectionEnabled = false;
                    try
                    {
                        //if the file does not exist, check for cleanup, or rescan
                        if (!File.Exists(foundItem.Value_1))
                        {
                            //this logic is to see if the following operating system version of windows is greater than 7, special case scenario
                            if (this.CheckIfFsRedirectionIsRequired(foundItem))
                            {
                                //disable filesystem redirection due to limitation Windows is not able to access natively
                                cWin32APIs.DisableWin64FsRedirection();
                                // Marks that redirection was turned off so the finally block turns
                                // it back on even when an exception occurs.
                                fsRedirectionEnabled = true;
                                this.m_clsUtilities.WriteToFile(@"Disable Windows redirection to File System, required backup" + foundItem.Value_1);
                            }
                        }

                        //if file still does not exist, log it
                        if (File.Exists(foundItem.Value_1))
                        {
                            //get the info of the file
                            FileInfo clsFileInfo = new FileInfo(foundItem.Value_1);

                            try
                            {
                                //copy to quarantined archieve path
                                clsFileInfo.CopyTo(quarantineFilePath);

                                try
                                {
                                    //remove read-only attribute from quarantine file path
                                    //BUG FOUND 9-MARCH-2015, NEED TO CHANGE THE ORDER OF WHICH FILE PERMISSION BEING CHANGED
                                    File.SetAttributes(quarantineFilePath, FileAttributes.Normal);
                                    File.SetAttributes(foundItem.Value_1, FileAttributes.Normal);
                                }
                                catch (Exception e)
                                {
                                    this.m_clsUtilities.WriteToFile(string.Format("{0}: FF quarantine problem, there is a catch: Filename= {1}, {2}", this, foundItem.Value_1, e.Message));
                                }

                                //delete original file
                                clsFileInfo.Delete();
                                clsFileInfo = null;
                                result = true;
                            }
                            catch (Exception e)
                            {
                                // If the copy or delete fails, the file is queued for deletion at
                                // reboot and also handed to MoveFileEx for removal at reboot.
                                result = this.m_clsNativeDelete.AddFileToNativeDelete(foundItem.SpywareName, foundItem.Value_1, cNativeDelete.eNativeDeleteType.NATIVE_ENTRY_FILE, cNativeDelete.eNativeDeleteAction.NATIVE_ACTION_DELETE);

                                cWin32APIs.MoveFileExForRebootClean(foundItem.Value_1);
                                if (!result)
                                {
                                    this.m_clsUtilities.WriteToFile(string.Format("{0}: FileSystem Item Bkp failed: File={1}, {2}", this, foundItem.Value_1, e.Message));
                                }
                                //set globals
                                if (!cGlobal.RestartRequired)
                                {
                                    if (result)
                                    {
                                        cGlobal.RestartRequired = result;
                                    }
                                }
                            }

                            //insert into Quarantine Database
                            if (result)
                            {
                                result = this.InsertQItemInDB(spywareName, quarantineZippedName, newFileName, foundItem.Value_1, foundItem.FoundType);
                            }
                            quarantineZippedName = null;
                            quarantineFilePath = null;
                            newFileName = null;
                        }
                        else if (foundItem.PackedType == cEnums.ePackedType.CompressedZip)
                        {
                            //need to make sure the compressed item exists in the database
                            DataRow[] result1 = this.m_sqliteClass.oDsUpdate.Tables[0].Select("qItemName='" + this.m_clsUtilities.EncryptString(foundItem.Value_1.ToLower()) + "' AND qItemFoundInArea <> 'Cookies'");
                            //if item does not exist, then break this
                            if (result1.Length == 0)
                            {
                                this.m_clsUtilities.WriteToFile(@"Warning : Zip Folder is not in the database, hence breaking from entering this record" + foundItem.Value_1);
                            }
                            else
                            {
                                string ActualPath = this.m_clsUtilities.EncryptString(Convert.ToString(result1[0]["qItemActualLocation"]));
                                result = this.InsertQItemInDB(spywareName, ActualPath, newFileName, foundItem.Value_1, foundItem.FoundType);
                                quarantineZippedName = null;
                                quarantineFilePath = null;
                                newFileName = null;
                            }
                            result1 = null;
                        }
                        else
                        {
                            // A file that is gone and not in any archive is counted as quarantined
                            // and only logged.
                            result = true;
                            this.m_clsUtilities.WriteToFile(@"File FS does not exists, and is not a zip file so its basically missed.is not supposed to happen: " + foundItem.Value_1);
                        }
                    }
                    finally
                    {
                        // Redirection is restored per item, so only this item's work runs with it
                        // turned off.
                        if (fsRedirectionEnabled)
                        {
                            this.m_clsUtilities.WriteToFile("****************Enable fs redirection:" + foundItem.Value_1);
                            //restore back filewow64 sys access
                            cWin32APIs.EnableWin64FsRedirection();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.m_clsUtilities.WriteToFile(@"Error in m_QSpywareFileOnMasterSQL: " + ex.Message);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// this routine will take care of WindowsSetting dump
        /// </summary>
        /// <param name="foundItem"></param>
        internal void m_WindowsSettingDumpToQIndexAndZip(cFoundItems foundItem)
        {
            try
            {
                //set directory path for spyware which needs to be quarantined
                string spywareName = foundItem.SpywareName;
                this.SetSpywareDirectoryPath(ref spywareName);

                //update new quarantine filepath
                string newFileName = string.Format("{0}##{1}##{2}##DWORD", foundItem.Value_2, DateTime.Now.ToString("yyyyMMddhhmmssfff"), this.m_Random1.Next());

                //create file path to store in extension .zip file path
                string quarantineFilePath = Path.Combine(this.m_CurrentLocation, newFileName);

                //create filepath to be stored in Quarantine database
                string quarantineZippedName = this.m_CurrentLocation + cGlobal.QUARANTINECOMPRESSEDARCHIEVE;

                //now decide the insert process
                // *******Event 1. of file system type - delete it   
                if (foundItem.FoundType == cEnums.eDbType.Folders)
                {
                    // Folders are queued for deletion only; no index row is written for them in
                    // this routine.
                    this.m_FoldersDynamically.Add(foundItem);
                }
                else if (File.Exists(foundItem.Value_1))
                {
                    //file exist, save it to .zip
                    //create fileinfo
                    FileInfo clsFileInfo = new FileInfo(foundItem.Value_1);

                    //remove read-only attribute from quarantine file path
                    clsFileInfo.Attributes = FileAttributes.Normal;

                    //copy to quarantined archieve path
                    clsFileInfo.MoveTo(quarantineFilePath);

                    //insert into Quarantine Database
                    this.InsertQItemInDB(spywareName, quarantineZippedName, newFileName, foundItem.Value_1, foundItem.FoundType);
                    quarantineZippedName = null;
                    quarantineFilePath = null;
                    newFileName = null;
                }
                else if (foundItem.PackedType == cEnums.ePackedType.CompressedZip)
                {
                    // Unlike the file routine, this lookup compares the plain lower-cased path, not
                    // its encrypted form.
                    DataRow[] result = this.m_sqliteClass.oDsUpdate.Tables[0].Select("qItemName='" + foundItem.Value_1.ToLower() + "' AND qItemFoundInArea <> 'Cookies'");
                    if (result.Length == 0)
                    {
                        this.m_clsUtilities.WriteToFile(@"Warning : Zip Folder is not in the database, hence breaking from entering this record" + foundItem.Value_1);
                    }
                    else
                    {
                        string actualPath = Convert.ToString(result[0]["qItemActualLocation"]);
                        this.InsertQItemInDB(spywareName, actualPath, newFileName, foundItem.Value_1, foundItem.FoundType);
                        quarantineZippedName = null;
                        quarantineFilePath = null;
                        newFileName = null;
                    }
                    result = null;
                }
                else
                {
                    //now for all others take the received path and insert it in the Quarantinefile path + zip file name
                    this.m_clsUtilities.WriteToFile(@"file fs does not exists and is not a zip file so its basically missed.is not supposed to happen: " + foundItem.Value_1);
                }
            }
            catch (Exception ex)
            {
                this.m_clsUtilities.WriteToFile(@"Error in m_QSpywareFileOnMasterSQL: " + ex.Message);
            }
        }

        /// <summary>
        /// prepare Dictionary for quarantine, to make routines faster to invoke
        /// </summary>
        internal void m_InsertQuarantineMasterSQL()
        {
            try
            {
                this.m_QSpywareQItemMasterDs = new Dictionary<string, int>();
                // Loads every master row; names are stored through EncryptString and turned back
                // here to key the dictionary.
                DataSet ds = this.m_sqliteClass.SelectData("SELECT qSpywareMasterId,qSpywareName FROM qSpywareMaster");
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    // A repeated name in qSpywareMaster makes Add throw; the catch logs it, and
                    // the dictionary keeps only the rows read before that point.
                    this.m_QSpywareQItemMasterDs.Add(this.m_clsUtilities.EncryptString(ds.Tables[0].Rows[i]["qSpywareName"].ToString()), Convert.ToInt32(ds.Tables[0].Rows[i]["qSpywareMasterId"]));
                }
                ds.Dispose();
            }
            catch (Exception e)
            {
                this.m_clsUtilities.WriteToFile(@"Error preparing dictionary qmaster: " + e.Message);
            }
        }

        /// <summary>
        /// routine to insert master record first - spyware count and name
        /// </summary>
        /// <param name="m_Spywarename">spyware name</param>
        /// <param name="m_quarantineZipPath">archieve path</param>
        /// <param name="m_QItemNewName">new file path</param>
        /// <param name="m_QRestorePath">restore path</param>
        /// <param name="m_FoundType">found type</param>
        public bool InsertQItemInDB(string m_Spywarename, string m_quarantineZipPath, string m_QItemNewName, string m_QRestorePath, cEnums.eDbType m_FoundType)
        {
            bool success = false;
            try
            {
                int masterId = 0;
                // The dictionary holds the master ids loaded by m_InsertQuarantineMasterSQL; it
                // must be filled before this runs or the lookup throws and the insert returns
                // false.
                if (this.m_QSpywareQItemMasterDs.ContainsKey(m_Spywarename))
                {
                    masterId = this.m_QSpywareQItemMasterDs[m_Spywarename];
                    // An existing spyware adds 1 to its stored count right away, while the new
                    // item row waits in the dataset until UpdateViaDataSet.
                    this.UpdateQItemSpywareForCount(m_Spywarename, 1);
                }
                else
                {
                    //insert name into database
                    masterId = (int)this.m_sqliteClass.getScalar("insert into qSpywareMaster (qSpywareName,dateTime,qSpywareCount) values (" + this.m_SqlLiteral(this.m_clsUtilities.EncryptString(m_Spywarename)) + ",'" + DateTime.Now + "',1); select last_insert_rowid();");
                    this.m_QSpywareQItemMasterDs.Add(m_Spywarename, masterId);
                }

                //check this if registry, then it needs not be added for duplicates, as all registry entries are dumped as backup at once
                //hence if the folder exists then there is no need to take care of this
                if (m_FoundType == cEnums.eDbType.Registry)
                {
                    // Registry items share one backup file per spyware, so a second row with the
                    // same original path and area is not added and the call still returns true.
                    if (this.m_sqliteClass.oDsUpdate.Tables[0].Select("qItemActualLocation='" + this.m_clsUtilities.EncryptString(m_QRestorePath) + "' AND qItemFoundInArea='Registry'").Count() > 0)
                    {
                        return true;
                    }
                }

                // Rows are only staged in oDsUpdate. Nothing reaches the database until
                // UpdateViaDataSet runs at the end of QuarantineItem.
                DataRow newRow = this.m_sqliteClass.oDsUpdate.Tables[0].NewRow();
                newRow["qItemSpywareMasterId"] = masterId;
                newRow["qItemSpywareName"] = this.m_clsUtilities.EncryptString(m_Spywarename);
                // Every stored path is passed through EncryptString, and every reader in this
                // class calls EncryptString again on read, so the same routine turns a value in
                // both directions.
                newRow["qItemOrigPath"] = this.m_clsUtilities.EncryptString(m_quarantineZipPath);

                newRow["qItemNewPath"] = this.m_clsUtilities.EncryptString(m_QItemNewName);
                newRow["qItemActualLocation"] = this.m_clsUtilities.EncryptString(m_QRestorePath);
                newRow["qItemFoundInArea"] = this.m_clsUtilities.EncryptString(m_FoundType.ToString());
                newRow["qItemDiscoveredOn"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                this.m_sqliteClass.oDsUpdate.Tables[0].Rows.Add(newRow);

                success = true;
            }
            catch (Exception ex)
            {
                success = false;
                this.m_clsUtilities.WriteToFile(@"Error initiating qspyware qmaster: " + ex.Message);
            }
            return success;
        }

        /// <summary>
        /// Update method for qspyware count in the database
        /// </summary>
        /// <param name="m_Spywarename"></param>
        public void UpdateQItemSpywareForCount(string m_Spywarename, int UpdateCount)
        {
            try
            {
                int masterid = 0;
                if (this.m_QSpywareQItemMasterDs.ContainsKey(m_Spywarename))
                {
                    masterid = this.m_QSpywareQItemMasterDs[m_Spywarename];
                    // Runs an update statement through deleteData, which executes whatever SQL
                    // text it is given.
                    this.m_sqliteClass.deleteData("update qSpywareMaster set qSpywareCount=(qSpywareCount+" + UpdateCount + ") where qSpywareMasterId=" + masterid);
                }
            }
            catch (Exception e)
            {
                this.m_clsUtilities.WriteToFile(@"Error InsertQItemInDB: " + e.Message);
            }
        }

        /// <summary>
        /// to initiate Quarantine of windos registry
        /// </summary>
        /// <param name="foundItem"></param>
        private void m_WindowsSettingItemOnMasterSQL(cFoundItems foundItem)
        {
            try
            {
                //check if its a complient path with key name, then only proceed
                if (foundItem.IsParentId)
                {
                    //insert into master record
                    if (this.m_QuarantinedRegistrySpywareNames == null)
                    {
                        this.m_QuarantinedRegistrySpywareNames = new List<string>();
                    }

                    //initialize variable
                    string spywareName = foundItem.SpywareName;
                    //setting quarantine path
                    this.SetSpywareDirectoryPath(ref spywareName);

                    if (foundItem.Value_2.StartsWith(@"\"))
                    {
                        foundItem.Value_2 = foundItem.Value_2.Substring(1);
                    }


                    //create reg path
                    string regKey = string.Format(@"{0}\{1}", foundItem.Value_1, foundItem.Value_2);
                    string regValue = Convert.ToString(foundItem.Value_3);
                    // Whole keys and single values go to separate backup files per spyware folder,
                    // so restore can tell which format each file holds.
                    string backupFileName = string.IsNullOrEmpty(regValue) ? "_#_HKEY_KEY.reg-tmp" : "_#_HKEY_VALUE.reg-tmp";

                    // For an added Windows setting there is no prior value, so the key is backed
                    // up as a whole and a separate file name marks it.
                    if (foundItem.ActionToPerform == cEnums.eActionToPerform.AddValue && foundItem.FoundArea == cEnums.eScanArea.WindowsSettings)
                    {
                        // on restore, value will be deleted, while for windows settings, value shukld be same, so no need to put blank here
                        regValue = string.Empty;
                        backupFileName = "_#_HKEY_VALUE_NEW.reg-tmp";
                    }

                    //the file system backup is done using array, so to be able to restore correctly, Found Type needs to be taken into consideration
                    //create backup file path
                    string backupFilePath = Path.Combine(this.m_CurrentLocation, backupFileName);

                    //backup registry - copy this registry backupfile location
                    bool successBackup = this.Backup_Restore_Registry(backupFilePath, true, regKey, regValue);
                    // A failed backup stops here, before the item is queued for deletion, so
                    // nothing is removed without a backup.
                    if (!successBackup)
                    {
                        return;
                    }

                    //if a backup txt file path exists, then only do process
                    if (File.Exists(backupFilePath))
                    {
                        //create data record for this registry entry in qindex file
                        this.InsertQItemInDB(spywareName, this.m_CurrentLocation + cGlobal.QUARANTINECOMPRESSEDARCHIEVE, backupFileName, backupFilePath, foundItem.FoundType);

                        if (!this.m_QuarantinedRegistrySpywareNames.Contains(spywareName))
                        {
                            this.m_QuarantinedRegistrySpywareNames.Add(spywareName);
                        }
                    }

                    // Registry items are deleted; Windows settings are deleted, reverted or
                    // removed depending on the action; anything else is reverted like a changed
                    // value.
                    if (foundItem.FoundArea == cEnums.eScanArea.Registry)
                    {
                        //add in the main list which has data 
                        this.m_CollectDataRegistryValue.Add(new KeyValuePair<string, string>(regKey, regValue));
                    }
                    else if (foundItem.FoundArea == cEnums.eScanArea.WindowsSettings)
                    {
                        //this is windows setting registry
                        switch (foundItem.ActionToPerform)
                        {
                            case cEnums.eActionToPerform.ChangeValue:
                                this.m_ChangedValueNewCollection.Add(foundItem);
                                break;
                            case cEnums.eActionToPerform.DeleteValue:
                                this.m_CollectDataRegistryValue.Add(new KeyValuePair<string, string>(regKey, regValue));
                                break;
                            case cEnums.eActionToPerform.AddValue:
                                this.m_NewValueNewKeys.Add(foundItem);
                                break;
                        }
                    }
                    else
                    {
                        //registry value data is reverted like a changed value
                        this.m_ChangedValueNewCollection.Add(foundItem);
                    }
                }
            }
            catch (Exception e)
            {
                //Exception
                this.m_clsUtilities.WriteToFile(string.Format(@"There is an exception while dumping registry key: {0}. {1}", foundItem.Value_2, e.Message));
            }
        }

        /// <summary>
        /// all collection registry values which were backed up are deleted here, innermost nodes first.
        /// </summary>
        public void DeleteQurantineRegistryAfterBackupNew()
        {
            try
            {
                //delete backuped registry after backup, as its taken as safe sided approach
                List<string> arHKeyNamesOnly = (from c in this.m_CollectDataRegistryValue
                                                where (string.IsNullOrEmpty(c.Value))
                                                orderby c.Key descending
                                                select c.Key).ToList();

                List<KeyValuePair<string, string>> arHKeyValuesOnly = (from c in this.m_CollectDataRegistryValue
                                                                       where (!string.IsNullOrEmpty(c.Value))
                                                                       orderby c.Key descending
                                                                       select c).ToList();


                //the order by is required to delete inner most nodes first and then the parents
                foreach (KeyValuePair<string, string> regKey in arHKeyValuesOnly)
                {
                    string hiveId = string.Empty;
                    string hiveKey = string.Empty;
                    string hiveVal = string.Empty;
                    try
                    {
                        //change backup registry permission or use native way to delete
                        hiveId = regKey.Key.Substring(0, regKey.Key.IndexOf(@"\"));
                        hiveKey = regKey.Key.Substring(regKey.Key.IndexOf(@"\") + 1);

                        hiveVal = Convert.ToString(regKey.Value);
                        RegistryKey theRegistryKey = this.m_clsUtilities.GetRegistryHive(hiveId);
                        theRegistryKey = this.m_clsUtilities.GetRegistryHive(hiveId).OpenSubKey(hiveKey, true);
                        if (theRegistryKey != null && theRegistryKey.GetValue(hiveVal) != null)
                        {
                            theRegistryKey.DeleteValue(hiveVal);
                            theRegistryKey.Close();
                        }
                    }
                    catch (System.Security.SecurityException secEx)
                    {
                        //if there is a security permission exceptio, then change the value and then delete it
                        if (!this.m_clsNativeDelete.AddRegistryToNativeClean(string.Format(@"{0}{1}#EnD#{2}#S#ょ", hiveId, hiveKey, hiveVal)))
                        {
                            this.m_clsUtilities.WriteToFile(string.Format(@"Exception while deleting the registry backup key: {0}, Error msg: {1}, Reg Value= {2}", regKey.Key, secEx.Message, regKey.Value));
                        }
                        else if (!cGlobal.RestartRequired)
                        {
                            cGlobal.RestartRequired = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        this.m_clsUtilities.WriteToFile(string.Format(@"Exception while deleting the registry backup key: {0}, Error msg: {1}, Reg Value= {2}", regKey.Key, ex.Message, regKey.Value));

                        //otherwise do native clean
                        if (!this.m_clsNativeDelete.AddRegistryToNativeClean(string.Format(@"{0}{1}#EnD#{2}#S#ょ", hiveId, hiveKey, hiveVal)))
                        {
                            this.m_clsUtilities.WriteToFile(string.Format(@"Exception while deleting the registry backup key: {0}, Error msg: {1}, Reg Value= {2}", regKey.Key, ex.Message, regKey.Value));
                        }
                        else if (!cGlobal.RestartRequired)
                        {
                            cGlobal.RestartRequired = true;
                        }
                    }
                }

                //delete just keynames
                foreach (string regKey in arHKeyNamesOnly)
                {
                    string hiveId = string.Empty;
                    string hiveKey = string.Empty;
                    string hiveVal = string.Empty;

                    try
                    {
                        //changed registry permission or use natice way of delete
                        hiveId = regKey.Substring(0, regKey.IndexOf(@"\"));
                        hiveKey = regKey.Substring(regKey.IndexOf(@"\") + 1);
                        RegistryKey theRegistryKey = this.m_clsUtilities.GetRegistryHive(hiveId);
                        string toSearch = hiveKey;

                        // Nested keys are deleted from their parent; for example Software\A\B
                        // opens Software\A with write access and deletes the tree B.
                        if (toSearch.LastIndexOf(@"\") > -1)
                        {
                            toSearch = hiveKey.Substring(0, hiveKey.LastIndexOf(@"\"));
                            string hiveKeyToDelete = hiveKey.Substring(hiveKey.LastIndexOf(@"\") + 1);

                            RegistryKey theRegistryKey2 = theRegistryKey.OpenSubKey(toSearch, true);
                            if (theRegistryKey2 != null)
                            {
                                theRegistryKey2.DeleteSubKeyTree(hiveKeyToDelete);
                                theRegistryKey2.Close();
                            }

                        }
                        else if (theRegistryKey != null && theRegistryKey.OpenSubKey(hiveKey) != null)
                        {
                            theRegistryKey.DeleteSubKeyTree(hiveKey);
                            theRegistryKey.Close();
                        }
                    }
                    catch (System.Security.SecurityException secEx)
                    {
                        //if there is a security permission exceptio, then change the value and then delete it
                        if (!this.m_clsNativeDelete.AddRegistryToNativeClean(string.Format(@"{0}{1}#EnD#{2}#S#ょ", hiveId, hiveKey, hiveVal)))
                        {
                            this.m_clsUtilities.WriteToFile(string.Format(@"Exception while deleting the registry backup key: {0}, Error msg: {1}", regKey, secEx.Message));
                        }
                        else if (!cGlobal.RestartRequired)
                        {
                            cGlobal.RestartRequired = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        this.m_clsUtilities.WriteToFile(string.Format(@"Exception while deleting the registry backup key: {0}, Error msg: {1}", regKey, ex.Message));

                        if (!this.m_clsNativeDelete.AddRegistryToNativeClean(string.Format(@"{0}{1}#EnD#{2}#S#ょ", hiveId, hiveKey, hiveVal)))
                        {
                            this.m_clsUtilities.WriteToFile(string.Format(@"Exception while deleting the registry backup key: {0}, Error msg: {1}", regKey, ex.Message));
                        }
                        else if (!cGlobal.RestartRequired)
                        {
                            cGlobal.RestartRequired = true;
                        }
                    }
                }

                //clear list of known data
                arHKeyNamesOnly.Clear();
                arHKeyValuesOnly.Clear();

                //remove from the main collection
                this.m_CollectDataRegistryValue.Clear();

                //now do the tricky way where I change the changed value back to original value temporarily
                foreach (cFoundItems i in this.m_ChangedValueNewCollection)
                {
                    try
                    {
                        if (i.FoundArea == cEnums.eScanArea.WindowsSettings)
                        {
                            //get rootname from it
                            Microsoft.Win32.RegistryValueKind valkind = RegistryValueKind.DWord;
                            int intval = 0;
                            // A value that parses as an integer is written back as DWORD, anything
                            // else as a string.
                            if (!Int32.TryParse(i.Value_5, out intval))
                            {
                                //suppose it was intended for Text only
                                valkind = RegistryValueKind.String;
                            }

                            // On x64 with a 64-bit scan, the key is opened in the 64-bit view, and
                            // the value is written only if it already exists.
                            if (i.ScanIn64View && cWin32APIs.GetPlatform() == cEnums.Platform.X64)
                            {
                                //64 bit resolution
                                RegistryKey wowKey = RegistryOperation._openSubKey(this.m_clsUtilities.GetRegistryHive(i.Value_1), i.Value_2, true, RegistryOperation.RegWow64Options.KEY_WOW64_64KEY);
                                if (wowKey != null)
                                {
                                    if (wowKey.GetValueNames().FirstOrDefault(x => x.ToLower() == i.Value_3.ToLower()) != null)
                                    {
                                        //if key exists
                                        wowKey.SetValue(i.Value_3, i.Value_5, valkind);
                                    }
                                    wowKey.Close();
                                }
                            }
                            else
                            {
                                //registry assign value
                                Registry.SetValue(string.Format(@"{0}\{1}", i.Value_1, i.Value_2), i.Value_3, i.Value_5, valkind);
                            }

                            //restore from currentUser
                            RegistryKey subKey = null;
                            // The same setting is also written into the other hive (local machine
                            // or current user), but only where the value already exists.
                            if (i.Value_1.ToLower() == Registry.LocalMachine.Name.ToLower())
                            {
                                subKey = Registry.CurrentUser;
                            }
                            else
                            {
                                subKey = Registry.LocalMachine;
                            }

                            if (subKey != null)
                            {
                                if (i.ScanIn64View && cWin32APIs.GetPlatform() == cEnums.Platform.X64)
                                {
                                    //64 bit resolution
                                    subKey = RegistryOperation._openSubKey(subKey, i.Value_2, true, RegistryOperation.RegWow64Options.KEY_WOW64_64KEY);
                                }
                                else
                                {
                                    subKey = subKey.OpenSubKey(i.Value_2, true);
                                }

                                if (subKey != null)
                                {
                                    if (subKey.GetValueNames().FirstOrDefault(x => x.ToLower() == i.Value_3.ToLower()) != null)
                                    {
                                        //if key exists
                                        subKey.SetValue(i.Value_3, i.Value_5, valkind);
                                    }
                                    subKey.Close();
                                }
                            }

                            //show desktop icons has a two different registry location, so here we change it
                            if (i.WindowsSettingSection == cEnums.eWindowsSettingSection.Show_Desktop_Icon)
                            {
                                cShowDeskTopIcons dskIcons = new cShowDeskTopIcons();
                                // Desktop icon settings are refreshed through cShowDeskTopIcons
                                // after the registry write.
                                dskIcons.ShowHideIcons(false);
                            }

                            if (!cGlobal.RestartRequired)
                            {
                                if (i.RebootType == cEnums.eRestartType.Restart)
                                {
                                    cGlobal.RestartRequired = true;
                                }
                            }

                            // Log off is requested only when no restart is already required, since
                            // a restart covers it.
                            if (!cGlobal.LogOffRequired)
                            {
                                if (!cGlobal.RestartRequired)
                                {
                                    if (i.RebootType == cEnums.eRestartType.LogOff)
                                    {
                                        cGlobal.LogOffRequired = true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            //registry value data is written back as text
                            Registry.SetValue(string.Format(@"{0}\{1}", i.Value_1, i.Value_2), i.Value_3, i.Value_5, RegistryValueKind.String);
                        }
                    }
                    catch (Exception ex)
                    {
                        this.m_clsUtilities.WriteToFile(string.Format(@"Exception while reverting changed windows setting registry : {0}, {1}", i.Value_2, ex.Message));
                    }
                }

                //removed changed value
                this.m_ChangedValueNewCollection.Clear();

                //removed added value
                foreach (cFoundItems i in this.m_NewValueNewKeys)
                {
                    try
                    {
                        RegistryKey subKey = this.m_clsUtilities.GetRegistryHive(i.Value_1);

                        // Added values open the 64-bit view on any x64 system, whatever the item's
                        // scan view.
                        if (i.ActionToPerform == cEnums.eActionToPerform.AddValue && cWin32APIs.GetPlatform() == cEnums.Platform.X64)
                        {
                            subKey = RegistryOperation._openSubKey(subKey, i.Value_2, true, RegistryOperation.RegWow64Options.KEY_WOW64_64KEY);
                        }
                        else
                        {
                            subKey = subKey.OpenSubKey(i.Value_2, true);
                        }

                        //if subkey does not exists
                        if (subKey == null)
                        {
                            // A missing key is created, and the value is written as a string when
                            // it has a name.
                            subKey = this.m_clsUtilities.GetRegistryHive(i.Value_1).CreateSubKey(i.Value_2);
                        }

                        if (!string.IsNullOrEmpty(i.Value_3))
                        {
                            //registry assign value
                            subKey.SetValue(i.Value_3, i.Value_5, RegistryValueKind.String);
                        }
                    }
                    catch (Exception ex)
                    {
                        this.m_clsUtilities.WriteToFile(string.Format(@"Exception while reverting the new added windows setting registry : {0}, {1}", i.Value_2, ex.Message));
                    }
                }

                //clear the collection
                this.m_NewValueNewKeys.Clear();
            }
            catch (Exception e)
            {
                this.m_clsUtilities.WriteToFile(string.Format(@"Exception while deleting the registry backup {0}, Error msg: {1}", this, e.Message));
            }
        }

        /// <summary>
        /// all collection registry values which were backed up are deleted here. on access denied the ownership of the key is taken first.
        /// </summary>
        public void DeleteQurantineRegistryAfterBackup()
        {
            try
            {
                // The list is read as queued, so deletion order follows quarantine order.
                foreach (KeyValuePair<string, string> regKey in this.m_CollectDataRegistryValue)
                {
                    string hiveId = string.Empty;
                    string hiveKey = string.Empty;
                    string hiveVal = string.Empty;
                    RegistryKey theRegistryKey = null;
                    try
                    {
                        hiveId = regKey.Key.Substring(0, regKey.Key.IndexOf(@"\"));
                        hiveKey = regKey.Key.Substring(regKey.Key.IndexOf(@"\") + 1);
                        hiveVal = Convert.ToString(regKey.Value);
                        theRegistryKey = this.m_clsUtilities.GetRegistryHive(hiveId);

                        if (string.IsNullOrEmpty(hiveVal))
                        {
                            //a whole key is deleted
                            string parentKey = hiveKey;
                            string childKey = string.Empty;
                            // A key with a parent is deleted through its parent so
                            // DeleteSubKeyTree gets a single child name.
                            if (parentKey.LastIndexOf(@"\") > -1)
                            {
                                parentKey = hiveKey.Substring(0, hiveKey.LastIndexOf(@"\"));
                                childKey = hiveKey.Substring(hiveKey.LastIndexOf(@"\") + 1);
                                try
                                {
                                    RegistryKey theParentKey = theRegistryKey.OpenSubKey(parentKey, true);
                                    if (theParentKey != null)
                                    {
                                        theParentKey.DeleteSubKeyTree(childKey);
                                        theParentKey.Close();
                                    }
                                }
                                catch (Exception)
                                {
                                    //try again in the 64 bit view of the local machine hive
                                    if (hiveId == "HKEY_LOCAL_MACHINE")
                                    {
                                        UIntPtr keyHandle = UIntPtr.Zero;
                                        // The access value 260 and the 256 flag are passed to the
                                        // native calls as they stand.
                                        cScanEngine.RegistryWOW6432.RegOpenKeyEx(cScanEngine.RegHive.HKEY_LOCAL_MACHINE, parentKey, 0u, 260, out keyHandle);
                                        // A zero handle means the parent did not open, and the key
                                        // is deleted by its full path instead.
                                        if (keyHandle != UIntPtr.Zero)
                                        {
                                            cScanEngine.RegistryWOW6432.RegDeleteTree(keyHandle, childKey);
                                        }
                                        else
                                        {
                                            cScanEngine.RegistryWOW6432.RegDeleteKeyEx(cScanEngine.RegHive.HKEY_LOCAL_MACHINE, hiveKey, 256, 0);
                                        }
                                    }
                                }
                            }
                            else if (theRegistryKey != null && theRegistryKey.OpenSubKey(hiveKey) != null)
                            {
                                theRegistryKey.DeleteSubKeyTree(hiveKey);
                                theRegistryKey.Close();
                            }
                        }
                        else
                        {
                            //only the value is deleted
                            theRegistryKey = this.m_clsUtilities.GetRegistryHive(hiveId).OpenSubKey(hiveKey, true);
                            if (theRegistryKey != null && theRegistryKey.GetValue(hiveVal) != null)
                            {
                                theRegistryKey.DeleteValue(hiveVal);
                                theRegistryKey.Close();
                            }
                        }
                    }
                    catch (System.Security.SecurityException secEx)
                    {
                        // On a security error, ownership of the key is taken and the delete is
                        // tried once more; if that fails, the key goes to native clean.
                        try
                        {
                            //take ownership of the key and then try again
                            cSecurity.ROOT_KEY rootKey = hiveId.IndexOf("USER") == -1 ? cSecurity.ROOT_KEY.HKEY_LOCAL_MACHINE : hiveId.IndexOf("USERS") == -1 ? cSecurity.ROOT_KEY.HKEY_CURRENT_USER : default(cSecurity.ROOT_KEY);
                            this.m_TakeRegistryKeyOwnership(rootKey, hiveKey, cSecurity.eInheritenceFlags.Container_Inherit);

                            if (string.IsNullOrEmpty(hiveVal))
                            {
                                string parentKey = hiveKey;
                                string childKey = string.Empty;
                                if (parentKey.LastIndexOf(@"\") > -1)
                                {
                                    parentKey = hiveKey.Substring(0, hiveKey.LastIndexOf(@"\"));
                                    childKey = hiveKey.Substring(hiveKey.LastIndexOf(@"\") + 1);
                                    RegistryKey theParentKey = theRegistryKey.OpenSubKey(parentKey, true);
                                    if (theParentKey != null)
                                    {
                                        theParentKey.DeleteSubKeyTree(childKey);
                                        theParentKey.Close();
                                    }
                                }
                                else if (theRegistryKey != null && theRegistryKey.OpenSubKey(hiveKey) != null)
                                {
                                    theRegistryKey.DeleteSubKeyTree(hiveKey);
                                    theRegistryKey.Close();
                                }
                            }
                            else
                            {
                                theRegistryKey = this.m_clsUtilities.GetRegistryHive(hiveId).OpenSubKey(hiveKey, true);
                                if (theRegistryKey != null && theRegistryKey.GetValue(hiveVal) != null)
                                {
                                    theRegistryKey.DeleteValue(hiveVal);
                                    theRegistryKey.Close();
                                }
                            }
                        }
                        catch (Exception)
                        {
                            //otherwise do native clean
                            if (!this.m_clsNativeDelete.AddRegistryToNativeClean(string.Format(@"{0}{1}#EnD#{2}#S#ょ", hiveId, hiveKey, hiveVal)))
                            {
                                this.m_clsUtilities.WriteToFile(string.Format(@"Exception while deleting the registry backup key: {0}, Error msg: {1}", regKey.Key, secEx.Message));
                            }
                            else if (!cGlobal.RestartRequired)
                            {
                                cGlobal.RestartRequired = true;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        this.m_clsUtilities.WriteToFile(string.Format(@"Exception while deleting the registry backup key: {0}, Error msg: {1}", regKey.Key, ex.Message));

                        //otherwise do native clean
                        if (!this.m_clsNativeDelete.AddRegistryToNativeClean(string.Format(@"{0}{1}#EnD#{2}#S#ょ", hiveId, hiveKey, hiveVal)))
                        {
                            this.m_clsUtilities.WriteToFile(string.Format(@"Exception while deleting the registry backup key: {0}, Error msg: {1}", regKey.Key, ex.Message));
                        }
                        else if (!cGlobal.RestartRequired)
                        {
                            cGlobal.RestartRequired = true;
                        }
                    }
                }

                //remove from the main collection
                this.m_CollectDataRegistryValue.Clear();

                //now change the changed value back to original value
                foreach (cFoundItems i in this.m_ChangedValueNewCollection)
                {
                    try
                    {
                        if (i.FoundArea == cEnums.eScanArea.WindowsSettings)
                        {
                            Microsoft.Win32.RegistryValueKind valkind = RegistryValueKind.DWord;
                            int intval = 0;
                            if (!Int32.TryParse(i.Value_5, out intval))
                            {
                                //suppose it was intended for Text only
                                valkind = RegistryValueKind.String;
                            }

                            if (i.ScanIn64View && cWin32APIs.GetPlatform() == cEnums.Platform.X64)
                            {
                                //64 bit resolution
                                RegistryKey wowKey = RegistryOperation._openSubKey(this.m_clsUtilities.GetRegistryHive(i.Value_1), i.Value_2, true, RegistryOperation.RegWow64Options.KEY_WOW64_64KEY);
                                if (wowKey != null)
                                {
                                    if (wowKey.GetValueNames().FirstOrDefault(x => x.ToLower() == i.Value_3.ToLower()) != null)
                                    {
                                        wowKey.SetValue(i.Value_3, i.Value_5, valkind);
                                    }
                                    wowKey.Close();
                                }
                            }
                            else
                            {
                                //registry assign value
                                Registry.SetValue(string.Format(@"{0}\{1}", i.Value_1, i.Value_2), i.Value_3, i.Value_5, valkind);
                            }

                            //restore the same setting in the other hive
                            RegistryKey subKey = null;
                            if (i.Value_1.ToLower() == Registry.LocalMachine.Name.ToLower())
                            {
                                subKey = Registry.CurrentUser;
                            }
                            else
                            {
                                subKey = Registry.LocalMachine;
                            }

                            if (subKey != null)
                            {
                                if (i.ScanIn64View && cWin32APIs.GetPlatform() == cEnums.Platform.X64)
                                {
                                    subKey = RegistryOperation._openSubKey(subKey, i.Value_2, true, RegistryOperation.RegWow64Options.KEY_WOW64_64KEY);
                                }
                                else
                                {
                                    subKey = subKey.OpenSubKey(i.Value_2, true);
                                }

                                if (subKey != null)
                                {
                                    if (subKey.GetValueNames().FirstOrDefault(x => x.ToLower() == i.Value_3.ToLower()) != null)
                                    {
                                        subKey.SetValue(i.Value_3, i.Value_5, valkind);
                                    }
                                    subKey.Close();
                                }
                            }

                            //show desktop icons has a two different registry location, so here we change it
                            if (i.WindowsSettingSection == cEnums.eWindowsSettingSection.Show_Desktop_Icon)
                            {
                                cShowDeskTopIcons dskIcons = new cShowDeskTopIcons();
                                dskIcons.ShowHideIcons(false);
                            }

                            // Restart wins over log off, and neither flag is ever cleared here.
                            if (!cGlobal.RestartRequired && i.RebootType == cEnums.eRestartType.Restart)
                            {
                                cGlobal.RestartRequired = true;
                            }

                            if (!cGlobal.LogOffRequired && !cGlobal.RestartRequired && i.RebootType == cEnums.eRestartType.LogOff)
                            {
                                cGlobal.LogOffRequired = true;
                            }
                        }
                        else
                        {
                            //registry value data is written back as text
                            Registry.SetValue(string.Format(@"{0}\{1}", i.Value_1, i.Value_2), i.Value_3, i.Value_5, RegistryValueKind.String);
                        }
                    }
                    catch (Exception ex)
                    {
                        this.m_clsUtilities.WriteToFile(string.Format(@"Exception while reverting changed windows setting registry : {0}, {1}", i.Value_2, ex.Message));
                    }
                }

                //removed changed value
                this.m_ChangedValueNewCollection.Clear();

                //removed added value
                foreach (cFoundItems i in this.m_NewValueNewKeys)
                {
                    try
                    {
                        RegistryKey subKey = this.m_clsUtilities.GetRegistryHive(i.Value_1);

                        if (i.ActionToPerform == cEnums.eActionToPerform.AddValue && cWin32APIs.GetPlatform() == cEnums.Platform.X64)
                        {
                            subKey = RegistryOperation._openSubKey(subKey, i.Value_2, true, RegistryOperation.RegWow64Options.KEY_WOW64_64KEY);
                        }
                        else
                        {
                            subKey = subKey.OpenSubKey(i.Value_2, true);
                        }

                        //if subkey does not exists
                        if (subKey == null)
                        {
                            subKey = this.m_clsUtilities.GetRegistryHive(i.Value_1).CreateSubKey(i.Value_2);
                        }

                        if (!string.IsNullOrEmpty(i.Value_3))
                        {
                            //registry assign value
                            subKey.SetValue(i.Value_3, i.Value_5, RegistryValueKind.String);
                        }
                    }
                    catch (Exception ex)
                    {
                        this.m_clsUtilities.WriteToFile(string.Format(@"Exception while reverting the new added windows setting registry : {0}, {1}", i.Value_2, ex.Message));
                    }
                }

                //clear the collection
                this.m_NewValueNewKeys.Clear();
            }
            catch (Exception e)
            {
                this.m_clsUtilities.WriteToFile(@"Exception while deleting the registry backup: " + e.Message);
            }
        }

        /// <summary>
        ///regsitry backup accepts multiple parameters included in different format
        /// 1. for each registry key it backedup into .reg file First_3924234_1203920.reg
        /// 2. each registry value gets backedup into .reg file-tmp file
        /// </summary>
        /// <param name="RegistryFilePath"></param>
        /// <param name="Backup"></param>
        /// <param name="RegKey"></param>
        /// <param name="RegVal"></param>
        public bool Backup_Restore_Registry(string RegistryFilePath, bool Backup, string RegKey, string RegVal)
        {
            bool result = false;

            //this is a hack solution to keep file backed up, even if HKEY is deleted, instead opening in tmp account
            //and then exporting it back to specified file path, hence it will be clean
            String quarantineFilePath = String.Empty;
            try
            {
                // The temp name's extension follows the same rule as the caller's: .reg for a
                // whole key, .reg-tmp for a single value.
                string BackupTempFileName = string.IsNullOrEmpty(RegVal) ? "RegBackup_Temp.reg" : "RegBackup_Temp.reg-tmp";

                //this routine calls reg.exe command to manage backup in txt file
                string regEditPath = cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_WINDOWS);
                if (cWin32APIs.GetPlatform().Equals(cEnums.Platform.X64))
                    regEditPath = cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_SYSTEMX86);

                string regEditArgs = string.Empty;

                //argument for export
                if (Backup)
                {
                    //it is a whole registry key to backup
                    if (string.IsNullOrEmpty(RegVal))
                    {
                        regEditArgs = string.Format(@" export ""{1}"" ""{0}""", RegistryFilePath, RegKey);
                        // When the backup file already exists, the export is sent to a fresh temp
                        // folder instead, and the bytes are then appended to RegistryFilePath
                        // through WriteToRegFile further down.
                        if (File.Exists(RegistryFilePath))
                        {
                            quarantineFilePath = Path.Combine(this.m_clsUtilities.GetTempExtPathWithRandID(true), BackupTempFileName);
                            regEditArgs = string.Format(@" export ""{1}"" ""{0}""", quarantineFilePath, RegKey);
                        }
                    }
                }
                else //restore
                {
                    regEditArgs = string.Format(@" import ""{0}""", RegistryFilePath);
                }

                // An empty RegVal means a whole key and goes through reg.exe for both export and
                // import; a named value is written by hand into the .reg-tmp file in the else
                // branch.
                if (string.IsNullOrEmpty(RegVal))
                {
                    //since registry can not be removed directly, reg.exe is executed to handle registry key
                    if (this.m_clsUtilities.ExecuteProcess(Path.Combine(regEditPath, "reg.exe"), regEditArgs, false, true, true) != 0)
                    {
                        if (Backup)
                        {
                            //check if the key is not existing
                            if (this.m_clsUtilities.GetRegistryHive(RegKey.Substring(0, RegKey.IndexOf(@"\"))).OpenSubKey(RegKey.Substring(RegKey.IndexOf(@"\") + 1)) == null)
                            {
                                result = true;
                            }
                        }
                    }
                    else
                    {
                        //finally assign result as true, because for access denied key result is set to false
                        if (Backup)
                        {
                            //file exits
                            string filePath = RegistryFilePath;
                            bool isDirToBeDeleted = false;

                            //process - delete tifnew file path
                            if (!string.IsNullOrEmpty(quarantineFilePath))
                            {
                                filePath = quarantineFilePath;
                                isDirToBeDeleted = true;
                            }

                            if (File.Exists(filePath))
                            {
                                //read from file as binary
                                byte[] binData = this.m_clsUtilities.ReadFromFileAsBinary(filePath, isDirToBeDeleted);

                                //delete existing file
                                File.Delete(filePath);

                                //write in file as unit8
                                this.m_clsUtilities.WriteToRegFile(binData, RegistryFilePath, isDirToBeDeleted);

                                //delete temp registry dir
                                if (!string.IsNullOrEmpty(quarantineFilePath))
                                {
                                    //check if directory has the file then 
                                    if (Directory.GetFiles(Path.GetDirectoryName(filePath)).Length == 0)
                                    {
                                        Directory.Delete(Path.GetDirectoryName(filePath), isDirToBeDeleted);
                                    }
                                }
                            }
                            else
                            {
                                Directory.Exists(filePath.Substring(0, filePath.LastIndexOf(@"\")));
                            }
                            result = true;
                        }
                        else
                        {
                            //if restore delete file after restored
                            if (File.Exists(RegistryFilePath))
                            {
                                //only drawback of this process is, if there are two reg keys with same name, and one is deleted, to safegurad the other key, this will not work
                                File.Delete(RegistryFilePath);
                            }
                            result = true;
                        }
                    }
                }
                else
                {
                    //the value is set before HKEY registry key
                    string hiveId = RegKey.Substring(0, RegKey.IndexOf(@"\"));
                    string hiveKey = RegKey.Substring(RegKey.IndexOf(@"\") + 1);

                    //this routine handles each of the registry that needs backup, hence later it can be appended to txt files
                    RegistryKey clsRegistryKey = this.m_clsUtilities.GetRegistryHive(hiveId).OpenSubKey(hiveKey);
                    if (clsRegistryKey != null)
                    {
                        object regValObject = clsRegistryKey.GetValue(RegVal);
                        if (regValObject != null)
                        {
                            RegistryValueKind regValKind = clsRegistryKey.GetValueKind(RegVal);
                            string strValue = string.Empty;
                            // The first value written to a file gets the "Windows Registry Editor
                            // Version 5.00" header and the [key] line; any later value in the same
                            // file gets only a key marker, so all values of one spyware share one
                            // file.
                            if (File.Exists(RegistryFilePath))
                            {
                                //this will append from second place
                                strValue = @"@""" + RegKey + @"|#|""" + @"=" + "EnD";
                            }
                            else
                            {
                                strValue = "Windows Registry Editor Version 5.00" + Environment.NewLine + Environment.NewLine + "[" + RegKey + @"]" + "EnD";
                            }

                            //prepare registry value
                            strValue += this.GetRegistryValueString(RegVal, regValObject, regValKind);

                            //this would be hard to debug so .key format is kept as separate backup file
                            byte[] binData = System.Text.Encoding.UTF8.GetBytes(strValue);

                            //write to file on append mode - keep temp file as 3rd arugment false to write to the given file path
                            this.m_clsUtilities.WriteToRegFile(binData, RegistryFilePath, false);

                            clsRegistryKey.Close();
                            clsRegistryKey = null;
                        }
                    }
                    // A key or value that no longer exists still counts as success: there is
                    // nothing to back up, and the caller then skips the index row because no file
                    // was written.
                    result = true;
                }
            }
            catch (Exception ex)
            {
                this.m_clsUtilities.WriteToFile("Exception while reg.exe file operation : " + RegistryFilePath + " : " + RegKey + " : " + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// check value type to back it up
        /// </summary>
        /// <param name="RegValueName"></param>
        /// <param name="RegValue"></param>
        /// <param name="oRegValueKind"></param>
        /// <returns></returns>
        public string GetRegistryValueString(string RegValueName, object RegValue, RegistryValueKind oRegValueKind)
        {
            string resultString = string.Empty;
            try
            {
                switch (oRegValueKind)
                {
                    case RegistryValueKind.Binary:
                        // Binary data becomes comma separated hex pairs; for example the bytes
                        // 0x01 and 0xAB give "name"=hex:01,AB.
                        resultString = string.Format(@"""{0}""=hex:{1}", RegValueName, BitConverter.ToString((byte[])RegValue).Replace("-", ","));
                        break;

                    case RegistryValueKind.DWord:
                        // DWord values are written as eight hex digits, as the .reg format reads
                        // them; for example 16 gives "name"=dword:00000010.
                        resultString = string.Format(@"""{0}""=dword:{1:x8}", RegValueName, RegValue);
                        break;

                    case RegistryValueKind.ExpandString:
                        // Expand strings and multi strings are written as the hex pairs of their
                        // UTF-16 text, each string ending in a null, as the .reg format reads them.
                        resultString = string.Format(@"""{0}""=hex(2):{1}", RegValueName, BitConverter.ToString(Encoding.Unicode.GetBytes(RegValue + "\0")).Replace("-", ","));
                        break;

                    case RegistryValueKind.MultiString:
                        resultString = string.Format(@"""{0}""=hex(7):{1}", RegValueName, BitConverter.ToString(Encoding.Unicode.GetBytes(string.Join("\0", (string[])RegValue) + "\0\0")).Replace("-", ","));
                        break;

                    case RegistryValueKind.String:
                        // Backslashes are doubled as .reg string syntax needs; for example C:\a
                        // becomes "C:\\a".
                        resultString = string.Format(@"""{0}""=""{1}""", RegValueName, RegValue.ToString().Replace(@"\", @"\\"));
                        break;

                    case RegistryValueKind.Unknown:
                        // Unknown kinds are written in the same dword form as DWord values.
                        resultString = string.Format(@"""{0}""=dword:{1:x8}", RegValueName, RegValue);
                        break;

                }
            }
            catch (Exception ex)
            {
                this.m_clsUtilities.WriteToFile(string.Format(@"Error in GetRegistryValue: {0}, SpywareName: {1}, KeyValue: {2}", this, ex.Message, RegValueName));
            }
            // Kinds without a case here (QWord, None) and any formatting error return an empty
            // string, so nothing is appended after the key header for that value.
            return resultString;
        }

        /// <summary>
        /// Compress the spyware folders to .zip and delete the uncompressed folders after zip initiation
        /// </summary>
        /// <returns></returns>
        public bool CompressQuarantineSpyware()
        {
            // Archives every folder under the quarantine location using the field, which stays
            // null until QuarantineLocation is read.
            foreach (string quarantineDirectory in System.IO.Directory.GetDirectories(this.m_QuarantineLocation))
            {
                //compress the file to .cpr(hard coded in xceed class)
                this.m_clsXceedZip.CreateArchive(quarantineDirectory + cGlobal.QUARANTINECOMPRESSEDARCHIEVE, quarantineDirectory);
            }
            return true;
        }

        /// <summary>
        /// Compress the spyware folders to .zip and delete the uncompressed folders after zip initiation
        /// </summary>
        /// <param name="sSpywareName">The name of the spyware to be compressed to .zip + delete the uncompressed folder</param>
        /// <returns></returns>
        public bool CompressQuarantineSpyware(string sSpywareName)
        {
            try
            {
                sSpywareName = this.m_clsUtilities.EncodeSpywareName(sSpywareName);

                string quarantineDirectory = Path.Combine(this.m_QuarantineLocation, sSpywareName);
                // Lowest compression keeps archiving fast; the true argument is passed to the
                // archive call as it stands.
                this.m_clsXceedZip.Compressionlevel = Xceed.Compression.CompressionLevel.Lowest;
                return this.m_clsXceedZip.CreateArchive(quarantineDirectory + cGlobal.QUARANTINECOMPRESSEDARCHIEVE, quarantineDirectory, true);
            }
            catch (Exception e)
            {
                this.m_clsUtilities.WriteToFile(@"Error in CompressQuarantine sSpyware: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// This function will return back the list of quarantined items stored for restore purpose
        /// </summary>
        /// <returns>List of Quarantined items</returns>
        public List<cFoundItems> GetQuarantineList()
        {
            List<cFoundItems> QuarantineItems = new List<cFoundItems>();

            try
            {
                /*1. Take decrypted Names of  each of the item found with more than 1 count - shows name of item i.e. Report.txt */
                DataSet ds = this.m_sqliteClass.SelectData("SELECT distinct(qItemFoundInArea) FROM qItemMaster WHERE qItemFoundInArea='" + this.m_clsUtilities.EncryptString(cEnums.eDbType.Registry.ToString()) + "'");
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    cFoundItems itmData = new cFoundItems();
                    itmData.FoundType = (cEnums.eDbType)Enum.Parse(typeof(cEnums.eDbType), this.m_clsUtilities.EncryptString(ds.Tables[0].Rows[i]["qItemFoundInArea"].ToString()));
                    itmData.DisplayValue = this.m_clsUtilities.EncryptString(ds.Tables[0].Rows[i]["qItemFoundInArea"].ToString());
                    itmData.SpywareName = this.m_clsUtilities.EncryptString(ds.Tables[0].Rows[i]["qItemFoundInArea"].ToString());

                    QuarantineItems.Add(itmData);
                }
                ds.Dispose();

                DataSet dsResult = this.m_sqliteClass.SelectData("SELECT qItemNewPath,qItemOrigPath,qItemFoundInArea FROM qItemMaster WHERE qItemFoundInArea<>'" + this.m_clsUtilities.EncryptString(cEnums.eDbType.Registry.ToString()) + "'");
                /*2. Take decrypted Names of  each of the item found with 0 count - shows name of item i.e. Report.txt */
                for (int i = 0; i < dsResult.Tables[0].Rows.Count; i++)
                {
                    string fileName = this.m_clsUtilities.EncryptString(dsResult.Tables[0].Rows[i]["qItemNewPath"].ToString());
                    string sourcePath = this.m_clsUtilities.EncryptString(dsResult.Tables[0].Rows[i]["qItemOrigPath"].ToString());
                    // Each item is extracted to its own temp folder so names from different
                    // archives cannot clash.
                    string tempZipExtractionDirectory = this.m_clsUtilities.GetTempExtPathWithRandID(true);
                    string tempZipExtractFile = Path.Combine(tempZipExtractionDirectory, sourcePath);

                    //this will store the name of the archiev in the directory after extraction
                    this.m_clsXceedZip.ExtractArchiveFiles(fileName, tempZipExtractionDirectory, sourcePath, sourcePath, string.Empty, false, false);

                    //now read the file and manage conditions
                    if (File.Exists(tempZipExtractFile))
                    {
                        string displayValueFromFile = this.m_clsUtilities.ReadFromFile(tempZipExtractFile);

                        displayValueFromFile = Regex.Replace(displayValueFromFile, @"#ᖋ#ỿ#ợ#ụ#.*$", string.Empty);
                        displayValueFromFile.TrimEnd();
                        cFoundItems itmData = new cFoundItems();
                        itmData.FoundType = (cEnums.eDbType)Enum.Parse(typeof(cEnums.eDbType), this.m_clsUtilities.EncryptString(dsResult.Tables[0].Rows[i]["qItemFoundInArea"].ToString()));
                        itmData.DisplayValue = displayValueFromFile;
                        itmData.SpywareName = this.m_clsUtilities.EncryptString(dsResult.Tables[0].Rows[i]["qItemNewPath"].ToString());
                        QuarantineItems.Add(itmData);
                    }

                    //remove this, so that this here does not leave any empty file in temp directory
                    Directory.Delete(tempZipExtractionDirectory, true);
                }
                dsResult.Dispose();
            }
            catch (Exception e)
            {
                this.m_clsUtilities.WriteToFile(string.Concat(this, ": ", e.Message));
            }
            //return array list
            return QuarantineItems;
        }

        /// <summary>
        /// Make Spywarename String Safe name so can produce a group by with : and & tag
        /// </summary>
        public DataSet GetGroupedQuarantineList()
        {
            //1. Take decrypted Names of  each of the item found with more than 1 count - shows name of item i.e. Report.txt 
            DataSet ds = this.m_sqliteClass.SelectData("SELECT * FROM qItemMaster GROUP BY qItemSpywareMasterid ORDER BY qItemDiscoveredOn DESC");
            if (ds.Tables.Count > 0)
            {
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    // Spyware names are turned to readable form in place before the dataset is
                    // returned.
                    ds.Tables[0].Rows[i]["qItemSpywareName"] = this.m_clsUtilities.EncryptString(ds.Tables[0].Rows[i]["qItemSpywareName"].ToString());
                }
            }
            return ds;
        }

        /// <summary>
        /// this routine will take care of restore
        /// </summary>
        /// <param name="sNameFromUser">name from user, eg:all, or with ";", eg:spyware1204i##c0o92mpr04o98n042##2015020344558##xxyc; n1##03948u32902jc30o32402o3##20150203445583</param>
        /// <returns>true if successful, false if not</returns>
        public bool QuarantineRestoreItems(string sNameFromUser)
        {
            bool result = true;
            try
            {
                if (this.oShowQuarantineRestoreInitEvent != null)
                {
                    this.oShowQuarantineRestoreInitEvent(cResourceManager.LoadString("pmRestoreHeader"));
                }

                //collection of all items for restore process
                if (this.m_RestoredNewItems == null)
                {
                    this.m_RestoredNewItems = new List<string>();
                }

                //create sql condition statement
                string sqlCondition = string.Empty;

                // An empty name means every row in qItemMaster. Only this case asks for
                // confirmation, and declining returns false before any row is touched.
                if (string.IsNullOrEmpty(sNameFromUser))
                {
                    //Ask for confirmation before restore
                    if (this.oAskForConfirmationEvent != null)
                    {
                        //show confirmation
                        if (!this.oAskForConfirmationEvent(cResourceManager.LoadString("pmAskQuarantineRestore")))
                        {
                            //Display Message
                            this.ExposeQRDelegateProperties(cResourceManager.LoadString("pmRestoreProcessAbandon"), true, string.Empty, 0, 0);
                            return false;
                        }
                    }
                }
                else
                {
                    // A ";" in the input selects several spyware names; with no ";" the whole
                    // string is one name.
                    if (sNameFromUser.Contains(";"))
                    {
                        StringBuilder result2 = new StringBuilder();
                        string[] nameCollection = sNameFromUser.Split(';');
                        nameCollection.All(x =>
                        {
                            // Each name is encrypted before quoting, so the IN list is compared
                            // against the stored encrypted column; for example "a;b" gives IN
                            // ('<enc a>','<enc b>').
                            result2.Append(this.m_SqlLiteral(this.m_clsUtilities.EncryptString(x)) + ",");
                            return true;
                        });

                        // Drops the trailing comma left after the last name.
                        result2.Remove(result2.Length - 1, 1);

                        sqlCondition = " WHERE qItemSpywareName IN (" + result2.ToString() + ")";
                    }
                    else
                    {
                        sqlCondition = " WHERE qItemSpywareName=" + this.m_SqlLiteral(this.m_clsUtilities.EncryptString(sNameFromUser));
                    }
                }

                bool functionReturn = false;
                //define sql query for complete quarantine restore

                //qSpywareMaster joins will be taken off, because what did not exist in Quarantine, will also be backed up
                //and will fail elegantly. so there is no point of removing this here

                DataSet ds = this.m_sqliteClass.SelectData("SELECT * FROM qItemMaster" + sqlCondition);

                //read available dataset
                if (ds.Tables[0].Rows.Count > 0)
                {
                    //get data set element array count to refer it back later
                    result = true;

                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        //check if pause is pressed, then wait here
                        while (this.PauseQuarantine)
                        {
                            //thread is suspended
                            Thread.Sleep(200);
                        }

                        //check if abort is pressed, then exit from here
                        if (this.AbortQuarantine)
                        {
                            // Abort returns false without raising the finished event; rows handled
                            // before the abort are already removed from the database.
                            return false;
                        }

                        //if clause applied to check for folder which does not exists, hence does not need restore
                        string spywareName = this.m_clsUtilities.EncodeSpywareName(this.m_clsUtilities.EncryptString(ds.Tables[0].Rows[i]["qItemSpywareName"].ToString()));

                        //added - to manage prompt for user decision if the file has spyware content in it - yes/no scenario
                        functionReturn = this.m_DoRestore(ds.Tables[0].Rows[i], spywareName, i, ds.Tables[0].Rows.Count);

                        // A single failed row makes the whole restore report pmRestoreFailed, but
                        // the loop goes on with the remaining rows.
                        if (!functionReturn)
                        {
                            result = false;
                        }
                    }

                    if (result)
                    {
                        if (this.oShowQuarantineRestoreFinishedEvent != null)
                        {
                            this.oShowQuarantineRestoreFinishedEvent(cResourceManager.LoadString("pmEndResult"));
                        }
                    }
                    else
                    {
                        if (this.oShowQuarantineRestoreFinishedEvent != null)
                        {
                            this.oShowQuarantineRestoreFinishedEvent(cResourceManager.LoadString("pmRestoreFailed"));
                        }
                    }
                }
                else //check for qdb values and does not have any mapping qspywaremasterid reflected in master
                {
                    //delete from qitemMaster
                    this.m_sqliteClass.deleteData("DELETE FROM qItemMaster" + sqlCondition.Replace(";", ""));


                    //delete from dictionary
                    if (this.m_QSpywareQItemMasterDs != null)
                    {
                        /*Dictionary LINQ extension methods*/
                        List<string> indexformats = sNameFromUser.Split(';').ToList();
                        this.m_QSpywareQItemMasterDs = this.m_QSpywareQItemMasterDs.Where(x => !indexformats.Contains(x.Key)).ToDictionary(x => x.Key, x => x.Value);
                    }

                    //if restore is now complete
                    if (this.oShowQuarantineRestoreFinishedEvent != null)
                    {
                        this.oShowQuarantineRestoreFinishedEvent(cResourceManager.LoadString("pmEndResult"));
                    }

                }

                ds.Dispose();
            }
            catch (Exception ex)
            {
                this.m_clsUtilities.WriteToFile(string.Format(@"Error in QSpywareName: {0}, Error Message: {1}", sNameFromUser, ex.Message));
            }
            finally
            {
                // m_RestoredNewItems lives only for one restore or delete call; it is set to null
                // here so the next call starts empty.
                if (this.m_RestoredNewItems != null)
                {
                    //now when completed to restore all items, remove it from qmaster
                    this.m_RestoredNewItems.Clear();
                    this.m_RestoredNewItems = null;
                }
            }
            return result;
        }


        /// <summary>
        /// this function will take care of restore of individual spyware
        /// </summary>
        /// <param name="row">quarantine item row</param>
        /// <param name="spywareName">spyware name</param>
        /// <param name="index">index of the item</param>
        /// <param name="totalCount">total count of items</param>
        /// <returns></returns>
        internal bool m_DoRestore(DataRow row, string spywareName, int index, int totalCount)
        {
            bool result = true;

            try
            {
                //get row id from qspywaremaster table
                int rid = Convert.ToInt32(row["qItemSpywareMasterId"]);
                //get master file name path
                string actualFileLocation = Path.Combine(this.QuarantineLocation, spywareName + cGlobal.QUARANTINECOMPRESSEDARCHIEVE).ToLower();

                //now move it to default location
                string sItemActualLocation = this.m_clsUtilities.EncryptString(row["qItemActualLocation"].ToString());
                string sOldPath = this.m_clsUtilities.EncryptString(row["qItemOrigPath"].ToString().ToLower());
                string m_rzSpyFileName = this.m_clsUtilities.EncryptString(row["qItemNewPath"].ToString());
                cEnums.eDbType sFoundType = (cEnums.eDbType)Enum.Parse(typeof(cEnums.eDbType), this.m_clsUtilities.EncryptString(row["qItemFoundInArea"].ToString()));

                //now split the file path for zip file extraction
                string sFolder = sItemActualLocation.Substring(0, sItemActualLocation.LastIndexOf(@"\"));
                string sFileName = sItemActualLocation.Substring(sItemActualLocation.LastIndexOf(@"\") + 1);

                //need to perform this first in this routine, or else this will be invoked in each conditional stmt mentioned below
                if (!cWin32APIs.IsMinDiskAvalaible(Path.GetPathRoot(sItemActualLocation)))
                {
                    //log this
                    this.m_clsUtilities.WriteToFile(string.Format("Error writing on to drive: {0}, Message: {1}", spywareName, cResourceManager.LoadString("pmWriteError")));
                    //Write this message in the screen
                    this.ExposeQRDelegateProperties(cResourceManager.LoadString("pmWriteError"), true, spywareName, index + 1, totalCount);

                    //short delay, so that the user can read this
                    System.Threading.Thread.Sleep(100);
                    //this is enough - to stop further processing, thanks
                    return false;
                }

                // Rows sharing one actual location are handled only once per call. A later
                // duplicate has only its index row deleted and is reported as already restored.
                if (!this.m_RestoredNewItems.Contains(sItemActualLocation))
                {
                    //if not exists in this array, then add it
                    this.m_RestoredNewItems.Add(sItemActualLocation);
                }
                else
                {
                    //if item alread exists in this array, then delete master row, and also in master ssql
                    string delSql = @"delete from qItemMaster where qItemMasterId=" + row["qItemMasterId"];
                    this.m_sqliteClass.deleteData(delSql);

                    this.ExposeQRDelegateProperties(string.Format(cResourceManager.LoadString("pmRestoreCompletedFileAlreadyExists"), spywareName), true, spywareName, index + 1, totalCount);
                    //delete the reference to this item in database
                    this.DeleteSpywareFromQMasterIfBlank(rid, spywareName);
                    return true;
                }

                //each type is taken care of a different directory
                if (sFoundType.Equals(cEnums.eDbType.Folders))
                {
                    // A folder entry has no archive content. It is restored by recreating the
                    // empty directory, and its row is deleted only when the directory was missing.
                    if (!Directory.Exists(sItemActualLocation))
                    {
                        //create directory else extraction is failed
                        Directory.CreateDirectory(sItemActualLocation);
                        //delete row from qItemMaster
                        this.m_sqliteClass.deleteData(@"delete from qItemMaster where qItemMasterId=" + row["qItemMasterId"]);
                        this.ExposeQRDelegateProperties(string.Format(cResourceManager.LoadString("pmRestoreCompletedFolder"), spywareName), true, spywareName, index + 1, totalCount);
                    }
                }
                else
                {
                    // The archive path is lower-cased when read from the row, and the entry stored
                    // under the quarantine name is extracted into the original folder under the
                    // original file name.
                    if (this.m_clsXceedZip.ExtractArchiveFiles(sOldPath, sFolder, sFileName, m_rzSpyFileName, string.Empty, true, true))
                    {
                        if (sFoundType.Equals(cEnums.eDbType.Registry))
                        {

                            //check if restore is completing
                            if (this.Backup_Restore_Registry(sItemActualLocation, false, string.Empty, string.Empty))
                            {
                                //remove the extraction folder when nothing is left in it
                                if (Directory.Exists(sFolder) && Directory.GetFiles(sFolder).Length == 0)
                                {
                                    Directory.Delete(sFolder, true);
                                }
                                this.m_sqliteClass.deleteData("DELETE FROM qItemMaster WHERE qItemMasterId=" + row["qItemMasterId"]);

                                this.ExposeQRDelegateProperties(string.Format(cResourceManager.LoadString("pmRestoreCompleted"), spywareName), true, spywareName, index + 1, totalCount);
                            }
                            else
                            {
                                this.ExposeQRDelegateProperties(string.Format(cResourceManager.LoadString("pmRestoreFailedItem"), spywareName), true, spywareName, index + 1, totalCount);
                                result = false;
                            }
                        }
                        else
                        {
                            this.m_sqliteClass.deleteData("DELETE FROM qItemMaster WHERE qItemMasterId=" + row["qItemMasterId"]);
                            this.ExposeQRDelegateProperties(string.Format(cResourceManager.LoadString("pmRestoreCompleted"), spywareName), true, spywareName, index + 1, totalCount);
                        }
                    }
                    else
                    {
                        //delete row from qItemMaster
                        this.m_sqliteClass.deleteData("DELETE FROM qItemMaster WHERE qItemMasterId=" + row["qItemMasterId"]);
                        this.ExposeQRDelegateProperties(string.Format(cResourceManager.LoadString("pmRestoreNoCompleted"), sFoundType.ToString(), spywareName), true, spywareName, index + 1, totalCount);
                        result = false;
                    }
                }

                //there is an extra item to take into consideration ex: spyware1 spyware2, spyware1 is parent which needs to be deleted only when spyware2
                //check count
                this.DeleteSpywareFromQMasterIfBlank(rid, spywareName);
            }
            catch (Exception ex2)
            {
                this.m_clsUtilities.WriteToFile(string.Format("Quarantine file {0} can not be restored: {1}.", spywareName, ex2.Message));
                result = false;
            }
            return result;
        }

        /// <summary>
        /// delete quarantine item master from spyware from quarantine index .txt fle
        /// </summary>
        /// <param name="sSpywareMasterId">spyware master id</param>
        /// <param name="sSpywareName">spyware item</param>
        public void DeleteSpywareFromQMasterIfBlank(Int32 sSpywareMasterId, string sSpywareName)
        {
            try
            {
                //check if ref to item is zero now, if yes remove it from qmaster
                if (this.m_sqliteClass.getCount("qItemMaster", "qItemSpywareMasterId", "qItemSpywareMasterId=" + sSpywareMasterId) == 0)
                {
                    //delete qmaster
                    this.m_sqliteClass.deleteData("delete from qSpywareMaster where qSpywareMasterId=" + sSpywareMasterId);

                    //also delete this from dictionary
                    if (this.m_QSpywareQItemMasterDs != null)
                    {
                        // The dictionary removal uses the encoded name passed in; if the
                        // dictionary is keyed differently, nothing is removed.
                        this.m_QSpywareQItemMasterDs.Remove(sSpywareName);
                    }
                }
            }
            catch (Exception e)
            {
                this.m_clsUtilities.WriteToFile(string.Format("Error DeleteSpywareFromQMasterIfBlank Spyware: {0}, ErrorMessage: {1}", sSpywareName, e.Message));
            }
        }

        /// <summary>
        /// Permanently remove Items in the quarantine folder
        /// </summary>
        /// <param name="sNameFromUser"></param>
        public void QuarantineDeleteItems(string sNameFromUser)
        {
            try
            {
                if (this.oShowQuarantineDeleteInitEvent != null)
                {
                    this.oShowQuarantineDeleteInitEvent(cResourceManager.LoadString("pmDeleteHeader"));
                }

                //for deletion and restore of the same items, ensure to take the same precautions
                if (this.m_RestoredNewItems == null)
                {
                    this.m_RestoredNewItems = new List<string>();
                }
                else
                {
                    this.m_RestoredNewItems.Clear();
                }

                string sqlCondition = string.Empty;

                // For delete, confirmation is asked only when no name is given, the same rule as
                // for restore.
                if (!string.IsNullOrEmpty(sNameFromUser))
                {
                    if (sNameFromUser.Contains(";"))
                    {
                        StringBuilder result2 = new StringBuilder();
                        string[] nameCollection = sNameFromUser.Split(';');
                        nameCollection.All(x =>
                         {
                             result2.Append(this.m_SqlLiteral(this.m_clsUtilities.EncryptString(x)) + ",");
                             return true;
                         });
                        result2.Remove(result2.Length - 1, 1);
                        sqlCondition = " WHERE qItemSpywareName IN (" + result2.ToString() + ")";
                    }
                    else
                    {
                        sqlCondition = " WHERE qItemSpywareName=" + this.m_SqlLiteral(this.m_clsUtilities.EncryptString(sNameFromUser));
                    }
                }
                else if (this.oAskForConfirmationEvent != null)
                {
                    //show confirmation for descision
                    if (!this.oAskForConfirmationEvent(cResourceManager.LoadString("pmDeleteConfirmationQuarantine")))
                    {
                        // Declining the confirmation raises the finished event with
                        // pmDeleteProcessRefused; restore raises a progress message instead.
                        if (this.oShowQuarantineDeleteFinishedEvent != null)
                        {
                            this.oShowQuarantineDeleteFinishedEvent(cResourceManager.LoadString("pmDeleteProcessRefused"));
                        }
                        return;
                    }
                }

                //the delete satatement has changed - since quarantine can be done for inherent situation, the deletion cannot happen in registry editor
                //but it should happen in native mode
                DataSet ds = this.m_sqliteClass.SelectData("SELECT * FROM qItemMaster" + sqlCondition);

                //read available dataset
                if (ds.Tables[0].Rows.Count > 0)
                {
                    bool result = true;
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        //check if pause is pressed, then wait here
                        while (this.PauseQuarantine)
                        {
                            //thread is suspended
                            Thread.Sleep(200);
                        }

                        //check if abort is pressed, then exit from here
                        if (this.AbortQuarantine)
                        {
                            // Abort leaves without raising the finished event; rows already
                            // handled stay deleted.
                            return;
                        }

                        //read name from dataset
                        string spywareName = this.m_clsUtilities.EncodeSpywareName(this.m_clsUtilities.EncryptString(ds.Tables[0].Rows[i]["qItemSpywareName"].ToString()));

                        string sFullSpywareFile = this.m_clsUtilities.EncryptString(ds.Tables[0].Rows[i]["qItemActualLocation"].ToString());

                        //delete files from earlier initial path
                        if (!this.m_RestoredNewItems.Contains(sFullSpywareFile))
                        {
                            this.m_RestoredNewItems.Add(sFullSpywareFile);
                        }
                        else
                        {
                            //solution to issue one folder having mroe backups, and at time of restore entering two records in database - reverting it back
                            this.m_sqliteClass.deleteData("DELETE FROM qItemMaster WHERE qItemMasterId=" + ds.Tables[0].Rows[i]["qItemMasterId"]);
                            // Progress is reported with the zero-based index i, while the message
                            // text shows i + 1.
                            this.ExposeQDDelegateProperties(string.Format(cResourceManager.LoadString("pmDeletionAlreadyCompleted"), spywareName, i + 1, ds.Tables[0].Rows.Count), false, spywareName, i, ds.Tables[0].Rows.Count);
                            continue;
                        }

                        // The index row is removed whether or not the file deletion succeeded;
                        // only the final message reflects a failure.
                        if (this.m_clsUtilities.DeleteFileSystemItem(sFullSpywareFile))
                        {
                            if (this.oShowQuarantineDeleteProgressEvent != null)
                            {
                                this.ExposeQDDelegateProperties(string.Format(cResourceManager.LoadString("pmDeletionConfirmed"), spywareName, i + 1, ds.Tables[0].Rows.Count), false, spywareName, i, ds.Tables[0].Rows.Count);
                            }
                        }
                        else
                        {
                            result = false;
                            if (this.oShowQuarantineDeleteProgressEvent != null)
                            {
                                this.ExposeQDDelegateProperties(string.Format(cResourceManager.LoadString("pmDeletionFailed"), spywareName, i + 1, ds.Tables[0].Rows.Count), false, spywareName, i, ds.Tables[0].Rows.Count);
                            }
                        }

                        //remove from qitemmaster
                        this.m_sqliteClass.deleteData("DELETE FROM qItemMaster WHERE qItemMasterId=" + ds.Tables[0].Rows[i]["qItemMasterId"]);

                        //delete from qspywareMaster if doesnt have more entries to be shown
                        this.DeleteSpywareFromQMasterIfBlank(Convert.ToInt32(ds.Tables[0].Rows[i]["qItemSpywareMasterId"]), spywareName);
                    }

                    //now valid for all delegates
                    if (result)
                    {
                        if (this.oShowQuarantineDeleteFinishedEvent != null)
                        {
                            // Success and failure of a delete are reported with the restore
                            // message keys.
                            this.oShowQuarantineDeleteFinishedEvent(cResourceManager.LoadString("pmRestoreCompleted"));
                        }
                    }
                    else
                    {
                        if (this.oShowQuarantineDeleteFinishedEvent != null)
                        {
                            this.oShowQuarantineDeleteFinishedEvent(cResourceManager.LoadString("pmRestoreFailed"));
                        }
                    }
                }
                else //when the dataspace is not having references, if not now time to remove it
                {
                    // As in restore, with no matching rows the condition is replayed as a delete
                    // to clear the index rows.
                    this.m_sqliteClass.deleteData("DELETE FROM qItemMaster" + sqlCondition.Replace(";", ""));

                    //delete from dictionary
                    if (this.m_QSpywareQItemMasterDs != null)
                    {
                        /*Dictionary LINQ extension methods*/
                        List<string> indexformats = sNameFromUser.Split(';').ToList();
                        this.m_QSpywareQItemMasterDs = this.m_QSpywareQItemMasterDs.Where(x => !indexformats.Contains(x.Key)).ToDictionary(x => x.Key, x => x.Value);
                    }

                    //delegate properties
                    if (this.oShowQuarantineDeleteFinishedEvent != null)
                    {
                        this.oShowQuarantineDeleteFinishedEvent(cResourceManager.LoadString("pmEndResult"));
                    }
                }

                ds.Dispose();
                ds = null;
            }
            catch (Exception ex)
            {
                this.m_clsUtilities.WriteToFile(string.Format(@"Error m_PurgeQuarantineItems: {0}, Error Message: {1}", sNameFromUser, ex.Message));
            }
            finally
            {
                if (this.m_RestoredNewItems != null)
                {
                    this.m_RestoredNewItems.Clear();
                    this.m_RestoredNewItems = null;
                }
            }
        }

        /// <summary>
        /// quote a text value as an SQLite string literal
        /// </summary>
        /// <param name="value">text value</param>
        private string m_SqlLiteral(string value)
        {
            // Quotes a value as an SQLite literal by doubling single quotes; for example O'Brien
            // becomes 'O''Brien'. Null becomes ''.
            return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
        }

        /// <summary>
        /// take ownership of a registry key and grant full control on it to the current user
        /// </summary>
        /// <param name="rootKey">root hive of the key</param>
        /// <param name="keyPath">path of the key below the hive</param>
        /// <param name="inheritFlags">inheritence of the new permission</param>
        private void m_TakeRegistryKeyOwnership(cSecurity.ROOT_KEY rootKey, string keyPath, cSecurity.eInheritenceFlags inheritFlags)
        {
            try
            {
                string objectName = rootKey.ToString();
                cSecurity clsSecurity = new cSecurity();
                // The SAM-compatible user name is used when available, otherwise the plain user
                // name.
                string userName = clsSecurity.UserName(cSecurity.EXTENDED_NAME_FORMAT.NameSamCompatible);
                if (userName == null)
                {
                    userName = clsSecurity.UserName();
                }
                objectName = objectName + @"\" + keyPath;
                // Ownership is taken first so the account can then grant itself full control on
                // the key.
                clsSecurity.ChangeObjectOwnership(objectName, cSecurity.SE_OBJECT_TYPE.SE_REGISTRY_KEY);
                clsSecurity.ChangeKeyPermissions(rootKey, keyPath, userName, cSecurity.eRegistryAccess.Registry_Full_Control, cSecurity.eAccessType.Access_Allowed, inheritFlags);
            }
            catch (Exception ex)
            {
                this.m_clsUtilities.WriteToFile(string.Format(@"Error taking ownership of registry key: {0}, Error msg: {1}", keyPath, ex.Message));
            }
        }
    }
}
