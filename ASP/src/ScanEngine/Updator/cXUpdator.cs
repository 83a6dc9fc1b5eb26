/*
 * Checks a remote server for application or signature-database updates, downloads the listed
 * packages, verifies each against its announced hash and installs them into local SQLite databases
 * and serialized signature caches. CheckForUpdate saves the server reply as an INI file and turns
 * it into updatesList. StartDownloadUpdates then drives DownloadUpdate, which fetches each entry
 * with DownloadFile and hands off to CheckAndInstallUpdate. Incremental installs copy rows from an
 * extracted update database and gather changed values into twelve collections shared by the
 * instance; LoadData merges these into the caches and then releases them. Download progress and
 * outcome are reported through events that all share one cProgressArgs instance.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.IO;
using System.Data.SQLite;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using System.Data;

using ScanEngine.Core;
using ScanEngine.Utils;
using ScanEngine.Data;

namespace ScanEngine.Updator
{
    /// <summary>
    /// Holds the per-instance update state: the installed version, the server query, the pending
    /// updatesList and the pause and cancel flags polled while downloading. A download needs a
    /// prior CheckForUpdate on the same instance, because updatesList is filled only there and
    /// DownloadUpdate reads updatesList[0] before anything else.
    /// </summary>
    public class cXUpdator
    {
        /// <summary>
        /// The PrintInNewLine flag in these signatures is only forwarded to listeners; nothing in
        /// this class changes its own behaviour because of it.
        /// </summary>
        public delegate void delUpdateInitalized(string sMessage, bool PrintInNewLine);
        public delegate void delUpdateTotalInitialized(cProgressArgs oProgress, bool PrintInNewLine);
        public delegate void delUpdateProgress(cProgressArgs oProgress);
        public delegate void delUpdateTotalProgress(cProgressArgs oProgress);
        public delegate void delUpdateFinished(string sMessage, bool PrintInNewLine, bool bSuccess);
        public delegate void delUpdateInstallStatus(string sMessage, bool PrintInNewLine);
        public delegate void delUpdateUI(int nNumber, cEnums.eDownloadStatus enumStatus);

        #region "Local Variables"
        /// <summary>
        /// Base address of the update server; CheckForUpdate appends sUpdateParams to it with no
        /// separator, so the two must join into a valid request as they stand.
        /// </summary>
        private String sUpdateUrl;
        private String sUpdateParams;
        /// <summary>
        /// Highest VERSION in PParameters, refreshed before every check and after every database
        /// install, and carried in the query string sent to the server.
        /// </summary>
        private UInt32 nUpdateVersion;
        private String sProducName;
        private String sApplicationId;
        private String sMachineId;
        private int nDaysLeft;
        private String sUpdateParamsAdvanced;
        /// <summary>
        /// Set through Stop; DownloadUpdate checks it before the run and before each entry, and
        /// DownloadFile checks it before connecting and before each chunk, each returning
        /// DownloadAborted.
        /// </summary>
        private bool isCancelled;
        /// <summary>
        /// Set through Pause; DownloadFile sleeps in 200 ms steps while it is true, both before
        /// connecting and between chunks, keeping its streams open meanwhile.
        /// </summary>
        private bool isPaused;
        private bool isInstallExit;
        /// <summary>
        /// DBDATE of the installed version, or the PARSING_ERROR resource text when it cannot be
        /// read.
        /// </summary>
        private String sCurrentDbDate;
        private String sDbPath;
        private long lProgressActual;
        private long lTotalActual;
        /// <summary>
        /// Password handed to oUnRar for every archive, both incremental packages and complete
        /// databases.
        /// </summary>
        private String sArchivePassword;
        private Thread oDownloadingThread;
        private int nSecondaryVersion;
        private int nTotalUpdate;

        private static int m_NumberedFoldersCount = 0;
        /// <summary>
        /// Packages announced by the last CheckForUpdate, in server order; entry 0 decides the
        /// returned status and the name shown when the download starts.
        /// </summary>
        private List<cUpdateDetails> updatesList;
        private int totalFiles;
        public String CurrentVersionDate
        {
            get { return sCurrentDbDate; }
            set { sCurrentDbDate = value; }
        }
        public String LocalSavePath
        {
            get { return sDbPath; }
            set { sDbPath = value; }
        }
        public String UpdateUrl
        {
            get { return sUpdateUrl; }
            set { sUpdateUrl = value; }
        }
        public String UpdateParams
        {
            get { return sUpdateParams; }
            set { sUpdateParams = value; }
        }
        public UInt32 CurrentUpdateVersion
        {
            get { return nUpdateVersion; }
            set { nUpdateVersion = value; }
        }
        public String ProductName
        {
            get { return sProducName; }
            set { sProducName = value; }
        }
        public String ApplicationId
        {
            get { return sApplicationId; }
            set { sApplicationId = value; }
        }
        public String MachineID
        {
            get{return sMachineId;}
            set{sMachineId = value;}
        }
        public int DaysLeft
        {
            get { return nDaysLeft; }
            set { nDaysLeft = value; }
        }
        public String UpdateParamsAdvanced
        {
            get { return sUpdateParamsAdvanced; }
            set { sUpdateParamsAdvanced = value; }
        }
        /// <summary>
        /// Writing true aborts a running download at its next check. Only the constructor sets the
        /// flag to false, so after a cancel every later download on the same instance returns
        /// DownloadAborted at once.
        /// </summary>
        public bool Stop
        {
            get { return isCancelled; }
            set { isCancelled = value; }
        }
        /// <summary>
        /// Writing true blocks DownloadFile's thread in its sleep loop until the flag is cleared; a
        /// cancel set during the pause is only seen after the pause ends.
        /// </summary>
        public bool Pause
        {
            get { return isPaused; }
            set { isPaused = value; }
        }

        #endregion

        #region "Public Variables"

        /// <summary>
        /// Helpers shared by all methods; oSqlFunc is connected to the main Spyware database in the
        /// constructor and is the connection used by GetDatabaseVersionDetails, buildIndex and
        /// CreateIndexIfNotExists.
        /// </summary>
        public CUtils oUtils = new CUtils();
        public cSQliteFunction oSqlFunc = new cSQliteFunction();
        public cSerializer oSerializer = new cSerializer();
        public cLoadDatabase oLoadDatabase = new cLoadDatabase();
        public cUnrarWrapper oUnRar = new cUnrarWrapper();

        /// <summary>
        /// Values gathered by RefreshSignatureData during an incremental install; LoadData passes
        /// each one as the removal set to MergeSignatureData for the cache of the same type.
        /// </summary>
        ICollection<UInt64> md5List;
        ICollection<UInt64> filesList;
        ICollection<UInt64> folderList;
        ICollection<UInt64> filesSignatureList;
        ICollection<String> registryList;
        ICollection<String> cookieList;

        /// <summary>
        /// Values gathered by CommitServerTableAndApplyPostUpdate; LoadData passes each one as the
        /// addition set to MergeSignatureData. All twelve collections are cleared and set to null
        /// at the end of LoadData.
        /// </summary>
        ICollection<UInt64> EXmd5List;
        ICollection<UInt64> EXfilesList;
        ICollection<UInt64> EXfolderList;
        ICollection<UInt64> EXfilesSignatureList;
        ICollection<String> EXregistryList;
        ICollection<String> EXcookieList;

        /// <summary>
        /// Single progress object reused by every event raised here; each raise overwrites its
        /// fields, so a listener that keeps the reference sees later values rather than a snapshot.
        /// </summary>
        public cProgressArgs oUpdateProgressClass;

        #endregion


        #region "Eventhandlers Definition"

        /// <summary>
        /// oShowUpdateFinishedEvent carries the final message and a success flag, the others report
        /// progress or install steps; each is raised only when it has subscribers.
        /// </summary>
        public event delUpdateInitalized oShowUpdateInitializedEvent;
        public event delUpdateProgress oShowUpdateProgress;
        public event delUpdateTotalInitialized oShowUpdateTotalInitializedEvent;
        public event delUpdateTotalProgress oShowUpdateTotalProgress;
        public event delUpdateFinished oShowUpdateFinishedEvent;
        public event delUpdateInstallStatus oShowUpdateInstallEvent;

        #endregion

        #region "Constructors"

        /// <summary>
        /// The collection type chosen here must still match cGlobal.LoadConfiguration when
        /// MergeSignatureData runs, since it casts caches and removal lists to HashSet or List by
        /// that same setting. The Spyware database is opened before the version is read, and the
        /// version is read before sUpdateParams is built, because the query string carries that
        /// version.
        /// </summary>
        public cXUpdator()
        {
            sArchivePassword = string.Empty;
            updatesList = new List<cUpdateDetails>();

            //  OPtimization changes
            if (cGlobal.LoadConfiguration.Equals(ScanEngine.Core.cEnums.eLoadConfiguration.BEST_APPLICATION_PERFORMANCE))
            {
                md5List = new HashSet<UInt64>();
                filesList = new HashSet<UInt64>();
                folderList = new HashSet<UInt64>();
                filesSignatureList = new HashSet<UInt64>();
                registryList = new HashSet<String>();
                cookieList = new HashSet<String>();
                EXmd5List = new HashSet<UInt64>();
                EXfilesList = new HashSet<UInt64>();
                EXfolderList = new HashSet<UInt64>();
                EXfilesSignatureList = new HashSet<UInt64>();
                EXregistryList = new HashSet<String>();
                EXcookieList = new HashSet<String>();
            }
            else
            {
                md5List = new List<UInt64>();
                filesList = new List<UInt64>();
                folderList = new List<UInt64>();
                filesSignatureList = new List<UInt64>();
                registryList = new List<String>();
                cookieList = new List<String>();
                EXmd5List = new List<UInt64>();
                EXfilesList = new List<UInt64>();
                EXfolderList = new List<UInt64>();
                EXfilesSignatureList = new List<UInt64>();
                EXregistryList = new List<String>();
                EXcookieList = new List<String>();
            }

            //  Initialize the database
            oSqlFunc.CreateConnection(ScanEngine.Core.EnumUtils.DBFileNameValueOf(ScanEngine.Core.cEnums.eDbType.Spyware), true, false);

            sApplicationId = oUtils.GetApplicationVersion();
            sProducName = oUtils.GetShortProductName();
            sUpdateUrl = oUtils.GetUpdateUrl();
            // Passing the fields themselves as out arguments means GetDatabaseVersionDetails
            // writes nUpdateVersion before it builds its DBDATE query, so that query filters on
            // the new maximum.
            GetDatabaseVersionDetails(out nUpdateVersion, out sCurrentDbDate);
            // Copies the version and date into cGlobal; CheckAndInstallUpdate repeats this after a
            // database install.
            cGlobal.DATABASE_VERSION = nUpdateVersion;
            cGlobal.CurrentDatabaseDate = sCurrentDbDate;
            sUpdateParams = oUtils.GetUpdateParamsBasic(sApplicationId, sProducName, nUpdateVersion);
            sDbPath = oUtils.GetUpdatePath();
            sArchivePassword = "<ARCHIVE_PASSWORD>";
            isPaused = false;
            isCancelled = false;
        }
        #endregion

        #region "Functions"

        /// <summary>
        /// Reads the highest VERSION from PParameters and the DBDATE of the row with that version
        /// through oSqlFunc. The defaults of 0 and the PARSING_ERROR text stay when the table is
        /// missing, the maximum is 0 or a query fails, and errors are only logged. The DBDATE query
        /// filters on the nUpdateVersion field rather than on nVersion, so the date belongs to the
        /// new maximum when the field is the out argument, as in every call here.
        /// </summary>
        public bool GetDatabaseVersionDetails(out UInt32 nVersion, out String sDatabasedate)
        {
            bool retValue = false;

            nVersion = 0;
            sDatabasedate = cResourceManager.LoadString("PARSING_ERROR");

            try
            {
                if (oSqlFunc.doesTableExist("PParameters"))
                {
                    nVersion = oSqlFunc.getMax("VERSION", "PParameters");
                    if (nVersion > 0)
                    {
                        // The version is a number, so it is appended to the SQL text directly;
                        // with version 42 the query ends in VERSION=42.
                        DataSet ds = oSqlFunc.SelectData("SELECT DBDATE FROM PParameters WHERE VERSION=" + nUpdateVersion);
                        if (ds.Tables.Count > 0)
                        {
                            if (ds.Tables[0].Rows.Count > 0)
                            {
                                // Only the first matching row is read; further rows with the same
                                // version are ignored.
                                sDatabasedate = ds.Tables[0].Rows[0]["DBDATE"].ToString();
                            }
                        }
                        ds.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception message is logged after the instance's ToString text and the
                // defaults are kept.
                oUtils.WriteToFile(string.Format("{0}{1}", this, ex.Message));
            }

            return retValue;
        }

        public cEnums.eUpdateStatus CheckForUpdate()
        {
            return this.CheckForUpdate(true);
        }

        /// <summary>
        /// Fetches the server reply, saves it lowercased as cGlobal.UPDATE_FILE in the application
        /// data folder and rebuilds updatesList from it. Returns UptoDate when NumberOfFiles is
        /// missing or not above zero, NewAppUpdateAvailable or NewUpdateAvailable by the first
        /// entry's type, and ConnectionError for a failed request or any exception. With
        /// bRaiseEvents false the initialized and finished events stay silent.
        /// </summary>
        public cEnums.eUpdateStatus CheckForUpdate(bool bRaiseEvents)
        {
            try
            {
                if (oShowUpdateInitializedEvent != null && bRaiseEvents)
                {
                    oShowUpdateInitializedEvent(cResourceManager.LoadString("CONTACTING_UPDATE_SERVER"), true);
                }

                // Cleared first so entries from an earlier check never mix with this reply, even
                // when this check fails.
                updatesList.Clear();

                // Re-reads the version so the query reports what is installed now, for example
                // after an install done earlier on this instance.
                GetDatabaseVersionDetails(out nUpdateVersion, out sCurrentDbDate);
                sUpdateParams = oUtils.GetUpdateParamsBasic(sApplicationId, sProducName, nUpdateVersion);

                String sPageContent = string.Empty;
                // On failure DownloadWebPage leaves the exception text in sPageContent; it is
                // discarded here and only the status is returned.
                if (!DownloadWebPage(sUpdateUrl + sUpdateParams, out sPageContent))
                {
                    if (oShowUpdateFinishedEvent != null && bRaiseEvents)
                    {
                        oShowUpdateFinishedEvent(cResourceManager.LoadString("UPDATE_CONNECTION_ERROR"), true, false);
                    }
                    // The finished event is raised with success false before returning, so a
                    // listener learns of the connection error even if the caller ignores the
                    // status.
                    return cEnums.eUpdateStatus.ConnectionError;
                }
                //write the updates inforamtion in file
                String sUpdateFile = Path.Combine(oUtils.getAppDataApplicationPath(), cGlobal.UPDATE_FILE);
                // IniReadValue takes a file path, so the reply is saved first; FileMode.Create
                // replaces any reply left by an earlier check.
                FileStream fsUpdate = new FileStream(sUpdateFile, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                StreamWriter sWriter = new StreamWriter(fsUpdate);
                // Everything is lowercased, URLs and hashes included; CheckDownloadedUpdate
                // lowercases both hashes before comparing, and the URLs are requested in this
                // lowercased form.
                sWriter.Write(sPageContent.ToLower());
                sWriter.Close();
                fsUpdate.Close();

                // A non-empty MINIMUM_VERSION_FOR_UPDATE under GENERAL switches to a single
                // application update described in APPLICATION_UPDATE; the value is only tested for
                // presence, never compared with the installed version.
                if (!string.IsNullOrEmpty(cWin32APIs.IniReadValue("GENERAL", "MINIMUM_VERSION_FOR_UPDATE", sUpdateFile)))
                {
                    cUpdateDetails oUpdateDetails = new cUpdateDetails();
                    oUpdateDetails.UpdateUrl = cWin32APIs.IniReadValue("APPLICATION_UPDATE", "URL", sUpdateFile);
                    // Convert.ToInt32 throws on text that is not a number, which lands in the
                    // catch below and reports ConnectionError.
                    oUpdateDetails.TotalSize = Convert.ToInt32(cWin32APIs.IniReadValue("APPLICATION_UPDATE", "SIZE_In_KB", sUpdateFile));
                    oUpdateDetails.UpdateSha1 = Convert.ToString(cWin32APIs.IniReadValue("APPLICATION_UPDATE", "UPDATE_SHA1", sUpdateFile));
                    oUpdateDetails.UpdateType = (int)cEnums.eUpdateType.APPLICATION_UPDATE;
                    oUpdateDetails.Secquence = 1;

                    // The local name is the text after the last slash, e.g. "x/y/upd.rar" gives
                    // "upd.rar"; with no slash LastIndexOf gives -1, Substring(0) follows, and the
                    // whole URL becomes the name.
                    string filename = oUpdateDetails.UpdateUrl.Substring(oUpdateDetails.UpdateUrl.LastIndexOf("/") + 1);
                    if (!Directory.Exists(sDbPath))
                        Directory.CreateDirectory(sDbPath);
                    // Packages are saved directly in sDbPath, so two URLs ending in the same file
                    // name share one local file.
                    oUpdateDetails.LocalDownloadPath = Path.Combine(sDbPath, filename);
                    oUpdateDetails.UpdateName = filename;
                    updatesList.Add(oUpdateDetails);
                    oUpdateDetails = null;
                }
                else
                {
                    //check for how many number of updates
                    int numberOfFiles = 0;
                    // TryParse leaves 0 for a missing or unreadable value, which takes the
                    // UptoDate branch.
                    int.TryParse(cWin32APIs.IniReadValue("General", "NumberOfFiles", sUpdateFile), out numberOfFiles);
                    if (numberOfFiles > 0)
                    {
                        for (int counter = 0; counter < numberOfFiles; counter++)
                        {

                            // Keys are 1-based: for counter 0 the URL sits under "1", the size
                            // under "UPDATE_SIZE1", the type under "UPDATE_TYPE1" and the hash
                            // under "sha11".
                            int sctrplus = counter + 1;
                            cUpdateDetails oUpdateDetails = new cUpdateDetails();
                            oUpdateDetails.UpdateUrl = cWin32APIs.IniReadValue("General", sctrplus.ToString(), sUpdateFile);
                            oUpdateDetails.TotalSize = Convert.ToInt32(cWin32APIs.IniReadValue("General", "UPDATE_SIZE" + sctrplus, sUpdateFile));
                            oUpdateDetails.UpdateType = Convert.ToInt32(cWin32APIs.IniReadValue("General", "UPDATE_TYPE" + sctrplus, sUpdateFile));
                            oUpdateDetails.UpdateSha1 = Convert.ToString(cWin32APIs.IniReadValue("General", "sha1" + sctrplus, sUpdateFile));
                            // Secquence is the 1-based position in the reply and appears later in
                            // the install message, e.g. 2 of 3.
                            oUpdateDetails.Secquence = sctrplus;
                            string filename = string.Empty;
                            filename = oUpdateDetails.UpdateUrl.Substring(oUpdateDetails.UpdateUrl.LastIndexOf("/") + 1);
                            if (!Directory.Exists(sDbPath))
                                Directory.CreateDirectory(sDbPath);
                            oUpdateDetails.LocalDownloadPath = Path.Combine(sDbPath, filename);

                            oUpdateDetails.UpdateName = filename;
                            updatesList.Add(oUpdateDetails);
                            oUpdateDetails = null;
                        }
                    }
                    else
                    {
                        if (oShowUpdateFinishedEvent != null && bRaiseEvents)
                        {
                            // Having no updates is reported to the finished event as a success.
                            oShowUpdateFinishedEvent(cResourceManager.LoadString("UPDATE_UPTODATE"), true, true);
                        }
                        return cEnums.eUpdateStatus.UptoDate;
                    }

                }
                // Only the first entry's type is checked, so a list mixing types is reported by
                // whichever type comes first.
                if (updatesList.Count > 0)
                {
                    //return the new update available
                    if (updatesList[0].UpdateType == (int)cEnums.eUpdateType.APPLICATION_UPDATE)
                    {
                        return cEnums.eUpdateStatus.NewAppUpdateAvailable;
                    }
                    else
                    {
                        return cEnums.eUpdateStatus.NewUpdateAvailable;
                    }
                }
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile("Checkupdate" + ex.Message);
                return cEnums.eUpdateStatus.ConnectionError;
            }

            return cEnums.eUpdateStatus.ConnectionError;
        }


        /// <summary>
        /// Runs DownloadUpdate synchronously, maps its status to a resource message and raises
        /// oShowUpdateFinishedEvent, with success true only for DownloadSucessFull. A status not
        /// listed in the switch leaves whatever CustomMessage the last progress report wrote.
        /// </summary>
        public void StartDownloadUpdates()
        {
            if (oUpdateProgressClass == null)
            {
                oUpdateProgressClass = new cProgressArgs();
            }

            bool bResult = false;
            cEnums.eDownloadStatus oDownloadStatus = DownloadUpdate();

            if (oUpdateProgressClass == null)
            {
                oUpdateProgressClass = new cProgressArgs();
            }

            switch (oDownloadStatus)
            {
                case cEnums.eDownloadStatus.DownloadSucessFull:
                    // Only this case sets bResult, the success flag handed to the finished event.
                    oUpdateProgressClass.CustomMessage = cResourceManager.LoadString("UPDATE_INSTALL_SUCESS");
                    bResult = true;
                    break;

                case cEnums.eDownloadStatus.DownloadError:
                    oUpdateProgressClass.CustomMessage = cResourceManager.LoadString("UPDATE_FAILED_CONNECTION");
                    break;

                case cEnums.eDownloadStatus.PartialDownload:
                    oUpdateProgressClass.CustomMessage = cResourceManager.LoadString("UPDATE_INCOMPLETE");
                    break;

                case cEnums.eDownloadStatus.DownloadAborted:
                    oUpdateProgressClass.CustomMessage = cResourceManager.LoadString("UPDATE_ABORTED");
                    break;

                case cEnums.eDownloadStatus.InstallError:
                    oUpdateProgressClass.CustomMessage = cResourceManager.LoadString("UPDATE_INSTALL_FAILED");
                    break;

                case cEnums.eDownloadStatus.DownloadFailed_LowDiskSpace:
                    oUpdateProgressClass.CustomMessage = cResourceManager.LoadString("MSG_LOW_DISK_SPACE_FOR_UPDATE_DOWNLOAD");
                    break;
            }

            oUpdateProgressClass.PrintOnNewLine = true;

            if (oShowUpdateFinishedEvent != null)
            {
                oShowUpdateFinishedEvent(oUpdateProgressClass.CustomMessage, oUpdateProgressClass.PrintOnNewLine, bResult);
            }
        }



        /// <summary>
        /// Downloads every entry of updatesList in order, reusing a local file when its hash
        /// already matches, then installs them all through CheckAndInstallUpdate. A failed download
        /// returns its status at once without installing. A fresh download whose hash does not
        /// match stops the loop with PartialDownload, yet the install step still runs for the
        /// entries before it. An empty list throws on updatesList[0] and returns DownloadError via
        /// the catch.
        /// </summary>
        private cEnums.eDownloadStatus DownloadUpdate()
        {
            cEnums.eDownloadStatus retValue = cEnums.eDownloadStatus.DownloadSucessFull;

            try
            {
                // Checked before any other work, so a cancel set before the call still aborts; the
                // finished event is raised here with the current CustomMessage.
                if (isCancelled)
                {
                    if (oShowUpdateFinishedEvent != null)
                    {
                        oShowUpdateFinishedEvent(oUpdateProgressClass.CustomMessage, true, true);
                    }
                    return cEnums.eDownloadStatus.DownloadAborted;
                }

                // The space check is made on the root of the drive holding the application data
                // folder, e.g. a folder under C:\ gives C:\, not on the drive of sDbPath.
                if (!cWin32APIs.IsMinDiskAvalaible(Directory.GetDirectoryRoot(oUtils.getAppDataApplicationPath())))
                {
                    return cEnums.eDownloadStatus.DownloadFailed_LowDiskSpace;
                }

                // Announces the start with entry 1 of the total and the first entry's name; the
                // 100 and 2 go into MaxCount and Progress.
                DownloadInititalized(
                                        string.Format(cResourceManager.LoadString("UPDATE_COUNT"), 1, updatesList.Count),
                                        updatesList[0].UpdateName, 100, 2, true
                                    );
                // nTotalUpdate is the 1-based number of the entry in progress, read by
                // DownloadFile for its percentage message.
                nTotalUpdate = 0;
                for (int i = 0; i < updatesList.Count; i++)
                {
                    if (isCancelled)
                    {
                        if (oShowUpdateFinishedEvent != null)
                        {
                            oShowUpdateFinishedEvent(oUpdateProgressClass.CustomMessage, true, true);
                        }
                        return cEnums.eDownloadStatus.DownloadAborted;
                    }

                    nTotalUpdate = nTotalUpdate + 1;

                    lProgressActual = 0;
                    lTotalActual = 0;
                    cEnums.eDownloadStatus oDownloadStatus = cEnums.eDownloadStatus.DownloadError;
                    String RootUrl = updatesList[i].UpdateUrl;
                    // Byte counter passed by ref to DownloadFile, which adds each chunk to it and
                    // divides it by the content length for the percentage.
                    int sctiteration = 0;
                    //check updte file already exists or note, if exists check shater value
                    if (!CheckDownloadedUpdate(updatesList[i]))
                    {
                        oDownloadStatus = DownloadFile(RootUrl, updatesList[i].LocalDownloadPath, ref sctiteration, updatesList[i].UpdateName, updatesList[i]);
                    }
                    else
                    {
                        // Reuse path: the file on disk already matches UpdateSha1, so the entry
                        // counts as fully downloaded without any request, which lets a later run
                        // skip entries finished before.
                        sctiteration = updatesList[i].TotalSize;
                        oDownloadStatus = cEnums.eDownloadStatus.DownloadSucessFull;
                    }
                    // Raised after each entry, e.g. the second of three passes nTotalUpdate 2 and
                    // MaxCount 3.
                    UpdateMessage(string.Format(cResourceManager.LoadString("UPDATE_COUNT"), nTotalUpdate, updatesList.Count), updatesList[i].UpdateName, updatesList.Count, nTotalUpdate, true);

                    if (oDownloadStatus.Equals(cEnums.eDownloadStatus.DownloadSucessFull))
                    {
                        // The hash is checked again after a fresh download; only a match sets
                        // DownloadedSize, which CheckAndInstallUpdate compares with TotalSize
                        // before installing the entry.
                        if (CheckDownloadedUpdate(updatesList[i]))
                        {
                            updatesList[i].DownloadedSize = updatesList[i].TotalSize;
                        }
                        else
                        {
                            retValue = cEnums.eDownloadStatus.PartialDownload;
                            break;
                        }
                    }
                    else
                    {
                        // Any other status, including DownloadAborted from inside DownloadFile,
                        // ends the run before anything is installed.
                        return oDownloadStatus;

                    }
                }


                // Reached after all entries succeed or after the PartialDownload break; a false
                // result replaces either outcome with InstallError.
                if (!CheckAndInstallUpdate())
                {
                    return cEnums.eDownloadStatus.InstallError;
                }
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(this.ToString() + ex.Message);
                return cEnums.eDownloadStatus.DownloadError;
            }

            return retValue;
        }

        /// <summary>
        /// True only when the local file exists and the digest from oUtils.getSha128 equals
        /// UpdateSha1, ignoring case. When the file exists, a null UpdateSha1 or a hashing error
        /// throws inside the try and gives false.
        /// </summary>
        public bool CheckDownloadedUpdate(cUpdateDetails oCurrentUpdateFile)
        {
            bool bResult = false;

            try
            {
                if (File.Exists(oCurrentUpdateFile.LocalDownloadPath) && oUtils.getSha128(oCurrentUpdateFile.LocalDownloadPath).ToLower() == oCurrentUpdateFile.UpdateSha1.ToLower())
                {
                    bResult = true;
                }
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(this.ToString() + ex.Message);
            }

            return bResult;
        }

        /// <summary>
        /// Streams Url into sLocalFilename in 16 KB chunks, honouring pause and cancel between
        /// chunks and reporting through oShowUpdateProgress. Two requests are made: the
        /// HttpWebRequest only supplies ContentLength, while the bytes come from
        /// WebClient.OpenRead, both with the proxy from the scan settings. FileMode.Create
        /// truncates any earlier file, and a cancel returns after the finally block closes
        /// everything, leaving a partial file on disk.
        /// </summary>
        private cEnums.eDownloadStatus DownloadFile(String Url, String sLocalFilename, ref int iteration, String sUpdateName, cUpdateDetails oUpdateDetails)
        {
            // The pause is honoured before any connection is opened, so a paused run holds no
            // network resources here.
            while (isPaused)
            {
                Thread.Sleep(200);
            }

            if (isCancelled)
            {
                return cEnums.eDownloadStatus.DownloadAborted;
            }

            Stream remoteStream = null, localStream = null;
            HttpWebResponse oWebResponse = null;

            using (WebClient webClient = new WebClient())
            {
                try
                {
                    HttpWebRequest oHttpWebRequest = (HttpWebRequest)WebRequest.Create(Url);
                    oHttpWebRequest.Proxy = (IWebProxy)cGlobal.oScanSettings.LoadProxySettings();
                    oWebResponse = (HttpWebResponse)oHttpWebRequest.GetResponse();
                    // Total size from the first response, used for the percentage and for the KB
                    // display.
                    long iLength = oWebResponse.ContentLength;

                    webClient.Proxy = (IWebProxy)cGlobal.oScanSettings.LoadProxySettings();
                    //  First, we download the file to the local computer:
                    remoteStream = webClient.OpenRead(Url);
                    // FileShare.None keeps other handles off the file until the finally block
                    // closes it.
                    localStream = new FileStream(sLocalFilename, FileMode.Create, FileAccess.Write, FileShare.None);

                    int bytesRead = 0;

                    // This value will represent the overall number of bytes 
                    //  that have been read from the file
                    double numBytesRead = 0;
                    double percentage = 0;

                    //  The number of BYTES to read at a time.
                    Byte[] buffer = new Byte[16384];   //  16 KB  buffer 0x4000

                    // This loop will run until we have read the overall length
                    //  of the file
                    while ((bytesRead = remoteStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        while (isPaused)
                        {
                            Thread.Sleep(200);
                        }

                        // A cancel mid-file returns at once; the finally block still closes the
                        // response and both streams.
                        if (isCancelled)
                        {
                            return cEnums.eDownloadStatus.DownloadAborted;
                        }

                        // The percentage uses iteration as it stood before this chunk and stays 0
                        // for the first one; e.g. with ContentLength 100000 the second read
                        // reports 16.38 after 16384 bytes.
                        if (numBytesRead > 0)
                        {
                            percentage = Math.Round((iteration * (100d / iLength)), 2);
                        }

                        if (oShowUpdateProgress != null)
                        {
                            // Application updates show sizes in KB, e.g. ContentLength 2560000
                            // gives 2500 and 1048576 bytes read gives 1024; database updates show
                            // the entry number and the percentage instead.
                            if (oUpdateDetails.UpdateType == (int)cEnums.eUpdateType.APPLICATION_UPDATE)
                            {
                                UpdateProgress(string.Format(cResourceManager.LoadString("UPDATE_SIZE_KB")), Url, Convert.ToInt32(Math.Round((iLength / 1024d), 1)), Convert.ToInt32(Math.Round((numBytesRead / 1024d), 1)), false);
                            }
                            else
                            {
                                UpdateProgress(string.Format(cResourceManager.LoadString("UPDATE_PROGRESS_UPDATES_PERCENTAGE"), nTotalUpdate, percentage), false);
                            }
                        }

                        //  -  Save Files without writing to temporary one   localstream
                        localStream.Write(buffer, 0, bytesRead);
                        numBytesRead += bytesRead;
                        // iteration is shared with the caller through ref, so after the loop it
                        // holds the bytes written for this file.
                        iteration = iteration + bytesRead;
                    }

                    // A final report runs after the loop, since each report inside the loop comes
                    // before its chunk is counted.
                    if (oShowUpdateProgress != null)
                    {
                        percentage = Math.Round((iteration * (100d / iLength)), 2);

                        if (oUpdateDetails.UpdateType == (int)cEnums.eUpdateType.APPLICATION_UPDATE)
                        {
                            UpdateProgress(string.Format(cResourceManager.LoadString("UPDATE_SIZE_KB")), Url, Convert.ToInt32(Math.Round((iLength / 1024d), 1)), Convert.ToInt32(Math.Round((numBytesRead / 1024d), 1)), false);
                        }
                        else
                        {
                            UpdateProgress(string.Format(cResourceManager.LoadString("UPDATE_PROGRESS_UPDATES_PERCENTAGE"), nTotalUpdate, percentage), false);
                        }
                    }

                    return cEnums.eDownloadStatus.DownloadSucessFull;
                }
                catch (Exception ex)
                {
                    oUtils.WriteToFile(string.Format("{0}{1}", this, ex.Message));
                    return cEnums.eDownloadStatus.DownloadError;
                }
                finally
                {
                    // Closing here means every return, including the cancel return inside the
                    // loop, releases the response and both streams.
                    if (oWebResponse != null)
                    {
                        oWebResponse.Close();
                    }

                    if (remoteStream != null)
                    {
                        remoteStream.Close();
                    }

                    if (localStream != null)
                    {
                        localStream.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Fetches Url with the configured proxy and returns the whole body as text. On any
        /// exception it returns false and puts the exception message into PageContent instead of a
        /// body, so callers must test the result before using the text.
        /// </summary>
        public bool DownloadWebPage(String Url, out String PageContent)
        {
            PageContent = string.Empty;

            try
            {
                HttpWebRequest oHttpWebRequest = (HttpWebRequest)WebRequest.Create(Url);
                oHttpWebRequest.Proxy = (IWebProxy)cGlobal.oScanSettings.LoadProxySettings();

                System.Net.WebResponse oWebResponse = oHttpWebRequest.GetResponse();
                Stream oStreamReceive = oWebResponse.GetResponseStream();
                StreamReader oSRead = new StreamReader(oStreamReceive);

                PageContent = oSRead.ReadToEnd();

                oSRead.Close();
                oStreamReceive.Close();
                oWebResponse.Close();

                return true;
            }
            catch (Exception ex)
            {
                PageContent = ex.Message;
                oUtils.WriteToFile(this.ToString() + Url + "Exception:" + PageContent);
                return false;
            }
        }

        /// <summary>
        /// Installs updatesList in order and stops at the first entry whose DownloadedSize differs
        /// from TotalSize. Application entries start the installer on a new thread and call
        /// Application.Exit, complete-database entries go to InstallCompleteDatabase, and all
        /// others are archives whose SQLite contents are copied into the local tables. It then
        /// rebuilds the indexes, and when retValue is true it refreshes the version and returns the
        /// result of LoadData. Errors are logged and give false.
        /// </summary>
        internal bool CheckAndInstallUpdate()
        {
            try
            {
                bool retValue = false;
                foreach (cUpdateDetails appDetails in updatesList)
                {
                    if (appDetails.TotalSize != appDetails.DownloadedSize)
                    {
                        oUtils.WriteToFile(this.ToString() + ".InstallUpdate: Download not completed for " + appDetails.UpdateName);
                        break;
                    }
                    else
                    {
                        if (oShowUpdateInstallEvent != null)
                        {
                            // The literal 2 selects the UPDATE_INSTALL text, any other type the
                            // UPDATE_DB_INSTALL text, each formatted with Secquence and the total,
                            // e.g. 2 of 3.
                            oShowUpdateInstallEvent(string.Format(cResourceManager.LoadString(appDetails.UpdateType == 2 ? "UPDATE_INSTALL" : "UPDATE_DB_INSTALL"), appDetails.Secquence, updatesList.Count), true);
                        }
                        //  Call Seperate fuction for application update
                        if (appDetails.UpdateType == (int)cEnums.eUpdateType.APPLICATION_UPDATE)
                        {
                            // The installer runs on its own thread while Application.Exit asks the
                            // message loops to close; this loop still goes on to any later
                            // entries.
                            Thread InstallAppThreadObject = new Thread(new ParameterizedThreadStart(InstallApplicationUpdate));
                            InstallAppThreadObject.Start(appDetails);
                            Application.Exit();
                        }
                        else if (appDetails.UpdateType == (int)cEnums.eUpdateType.DATABASE_COMPLETE_UPDATE)
                        {
                            // retValue takes only this entry's result, and a later entry can
                            // overwrite it.
                            retValue = InstallCompleteDatabase(appDetails);
                        }
                        else
                        {
                            String strLocalFolder = appDetails.LocalDownloadPath.Substring(0, appDetails.LocalDownloadPath.LastIndexOf("\\"));
                            //Database will be sql db
                            String strSqlDbSourceFile = Path.GetFileNameWithoutExtension(appDetails.UpdateName) + cGlobal.APPLIED_SQL_EXTENSION;
                            // Removed before extraction so the file opened below comes from this
                            // archive.
                            if (File.Exists(Path.Combine(strLocalFolder, strSqlDbSourceFile)))
                                File.Delete(Path.Combine(strLocalFolder, strSqlDbSourceFile));
                            //Unzip the contents
                            if (!oUnRar.ExtractArchive(appDetails.LocalDownloadPath, strLocalFolder, sArchivePassword))
                            {
                                retValue = false;
                                return false;
                            }
                            //build SQL data
                            cSQliteFunction oInstaller = new cSQliteFunction();
                            oInstaller.CreateConnection(strLocalFolder, strSqlDbSourceFile, false, false);

                            // When getCount with these arguments is positive, the package's
                            // PParameters rows are appended to the local parameters database and
                            // the six signature tables are committed, their values gathered as
                            // additions.
                            if (oInstaller.getCount(cGlobal.PARAMETER_UPDATE_SQL_TABLE_NAME, "TABLE_NAME", "PARAMETERS") > 0)
                            {
                                this.RefreshGuardAreaSettings("SELECT * FROM PParameters", cGlobal.PARAMETER_UPDATE_SQL_TABLE_NAME, cGlobal.SPYWARE_PARAMETERS_SQL_DB_NAME, strLocalFolder, strSqlDbSourceFile);

                                //Gathers all the objects from update database and applies them to the local tables
                                this.CommitServerTableAndApplyPostUpdate<String>("SELECT * FROM PCookies", cEnums.eDbType.Cookies, strLocalFolder, strSqlDbSourceFile, ref EXcookieList);
                                this.CommitServerTableAndApplyPostUpdate<UInt64>("SELECT * FROM PFilePaths", cEnums.eDbType.FilePaths, strLocalFolder, strSqlDbSourceFile, ref EXfilesList);
                                this.CommitServerTableAndApplyPostUpdate<UInt64>("SELECT * FROM PMD5", cEnums.eDbType.Md5, strLocalFolder, strSqlDbSourceFile, ref EXmd5List);
                                this.CommitServerTableAndApplyPostUpdate<String>("SELECT * FROM PRegistry", cEnums.eDbType.Registry, strLocalFolder, strSqlDbSourceFile, ref EXregistryList);
                                this.CommitServerTableAndApplyPostUpdate<UInt64>("SELECT * FROM PFilesSignature", cEnums.eDbType.FileSignature, strLocalFolder, strSqlDbSourceFile, ref EXfilesSignatureList);
                                this.CommitServerTableAndApplyPostUpdate<UInt64>("SELECT * FROM PFolders", cEnums.eDbType.Folders, strLocalFolder, strSqlDbSourceFile, ref EXfolderList);

                                retValue = true;
                            }

                            // When the package has P2PTracker rows under UPDATE_VERSION,
                            // RefreshSignatureData inserts from the PUpdate_ tables and gathers
                            // the first column of the main tables as removals, then the same main
                            // tables are committed as additions.
                            if (oInstaller.getCount("UPDATE_VERSION", "VERSION", "P2PTracker") > 0)
                            {
                                this.RefreshSignatureData<String>("SELECT * FROM PCookies", cEnums.eDbType.Cookies, "PUpdate_Cookies", strLocalFolder, strSqlDbSourceFile, ref cookieList);
                                this.RefreshSignatureData<UInt64>("SELECT * FROM PFilePaths", cEnums.eDbType.FilePaths, "PUpdate_FilePaths", strLocalFolder, strSqlDbSourceFile, ref filesList);
                                this.RefreshSignatureData<UInt64>("SELECT * FROM PMD5", cEnums.eDbType.Md5, "PUpdate_MD5", strLocalFolder, strSqlDbSourceFile, ref md5List);
                                this.RefreshSignatureData<String>("SELECT * FROM PRegistry", cEnums.eDbType.Registry, "PUpdate_Registry", strLocalFolder, strSqlDbSourceFile, ref registryList);
                                this.RefreshSignatureData<UInt64>("SELECT * FROM PFilesSignature", cEnums.eDbType.FileSignature, "PUpdate_FilesSignature", strLocalFolder, strSqlDbSourceFile, ref filesSignatureList);
                                this.RefreshSignatureData<UInt64>("SELECT * FROM PFolders", cEnums.eDbType.Folders, "PUpdate_Folders", strLocalFolder, strSqlDbSourceFile, ref folderList);

                                this.CommitServerTableAndApplyPostUpdate<String>("SELECT * FROM PCookies", cEnums.eDbType.Cookies, strLocalFolder, strSqlDbSourceFile, ref EXcookieList);
                                this.CommitServerTableAndApplyPostUpdate<UInt64>("SELECT * FROM PFilePaths", cEnums.eDbType.FilePaths, strLocalFolder, strSqlDbSourceFile, ref EXfilesList);
                                this.CommitServerTableAndApplyPostUpdate<UInt64>("SELECT * FROM PMD5", cEnums.eDbType.Md5, strLocalFolder, strSqlDbSourceFile, ref EXmd5List);
                                this.CommitServerTableAndApplyPostUpdate<String>("SELECT * FROM PRegistry", cEnums.eDbType.Registry, strLocalFolder, strSqlDbSourceFile, ref EXregistryList);
                                this.CommitServerTableAndApplyPostUpdate<UInt64>("SELECT * FROM PFilesSignature", cEnums.eDbType.FileSignature, strLocalFolder, strSqlDbSourceFile, ref EXfilesSignatureList);
                                this.CommitServerTableAndApplyPostUpdate<UInt64>("SELECT * FROM PFolders", cEnums.eDbType.Folders, strLocalFolder, strSqlDbSourceFile, ref EXfolderList);
                            }

                            // A row in the package's PgetModifiedRows deletes the matching row in
                            // the local Spyware database, to which oInstaller is reconnected
                            // first; only the first row is used and its two values go into the SQL
                            // unquoted.
                            DataSet dsModifiedRows = oInstaller.SelectData("SELECT * FROM PgetModifiedRows");
                            if (dsModifiedRows.Tables[0].Rows.Count > 0)
                            {
                                oInstaller.CreateConnection(ScanEngine.Core.EnumUtils.DBFileNameValueOf(ScanEngine.Core.cEnums.eDbType.Spyware), true, false);
                                oInstaller.deleteData(@"DELETE FROM PgetModifiedRows WHERE RowBrief=" + dsModifiedRows.Tables[0].Rows[0][0].ToString() + @" AND SerialNumber=" + dsModifiedRows.Tables[0].Rows[0][1].ToString() + "");
                            }

                            //Done with the sql update database refrest now
                            if (Directory.Exists(strLocalFolder) && appDetails == updatesList[updatesList.Count - 1])
                            {
                                Directory.Delete(strLocalFolder, true);
                            }

                            dsModifiedRows.Dispose();

                            // An incremental entry that reaches here counts as installed even when
                            // neither check above matched.
                            retValue = true;
                        }
                    }
                }
				
				 //Build temporary index
                buildIndex();

                // Only a database install refreshes the version, the cGlobal copies and the
                // caches; a run with only an application entry returns false here.
                if (retValue)
                {
                    //  Get VERSION AND DATE INFO FROM DATABASE
                    GetDatabaseVersionDetails(out nUpdateVersion, out sCurrentDbDate);
                    cGlobal.DATABASE_VERSION = nUpdateVersion;
                    cGlobal.CurrentDatabaseDate = sCurrentDbDate;

                    return LoadData();
                }
                else
                {
                    return retValue;
                }
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile("CheckAndInstallUpdate Error: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// This step makes sure the index for the table is created if user has obtained download Incremental update with site clean.
        /// </summary>
        public void buildIndex()
        {
            try
            {
                // Drops and recreates five indexes in one batch sent through deleteData on the
                // Spyware connection. Dropping first forces a rebuild even when an index already
                // exists, unlike CreateIndexIfNotExists; a failure anywhere in the batch is only
                // logged.
                StringBuilder sb = new StringBuilder();

                sb.Append(@"DROP INDEX IF EXISTS folder_index;");

                sb.Append(@"CREATE INDEX folder_index ON PFolders (sCategory ASC);");

                sb.Append(@"DROP INDEX IF EXISTS liveupdate_index;");

                sb.Append(@"CREATE INDEX liveupdate_index ON PLiveUpdate (sChecksum ASC);");

                sb.Append(@"DROP INDEX IF EXISTS md5_index;");

                sb.Append(@"CREATE INDEX md5_index ON PMD5 (Objectsize, data ASC);");

                sb.Append(@"DROP INDEX IF EXISTS word_index;");

                sb.Append(@"CREATE INDEX word_index ON PWordPair (Mutation, Seed ASC);");

                sb.Append(@"DROP INDEX IF EXISTS parameters_index;");

                sb.Append(@"CREATE INDEX parameters_index on PParameters (SERIALNUMBER, VERSION ASC);");
                oSqlFunc.deleteData(sb.ToString());
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("{0} {1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Creates the same five indexes as buildIndex but leaves any that already exist untouched.
        /// The batch goes through deleteData on the Spyware connection, and a failure is only
        /// logged.
        /// </summary>
        public void CreateIndexIfNotExists()
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(@"CREATE INDEX IF NOT EXISTS folder_index ON PFolders (sCategory ASC);");

                sb.Append(@"CREATE INDEX IF NOT EXISTS liveupdate_index ON PLiveUpdate (sChecksum ASC);");

                sb.Append(@"CREATE INDEX IF NOT EXISTS md5_index ON PMD5 (Objectsize, data ASC);");

                sb.Append(@"CREATE INDEX IF NOT EXISTS word_index ON PWordPair (Mutation, Seed ASC);");

                sb.Append(@"CREATE INDEX IF NOT EXISTS parameters_index on PParameters (SERIALNUMBER, VERSION ASC);");               
                oSqlFunc.deleteData(sb.ToString());
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("{0} {1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Thread entry started by CheckAndInstallUpdate; oDetails must be a cUpdateDetails. Runs
        /// the downloaded package with the argument /qn and, on Windows major version 6 or later,
        /// the runas verb to request elevation. bWaitForExit is false, so the method returns right
        /// after Start and the process is never awaited.
        /// </summary>
        public void InstallApplicationUpdate(Object oDetails)
        {
            try
            {
                cUpdateDetails appDetails = (cUpdateDetails)oDetails;
                bool bWaitForExit = false;
                String appPath = string.Empty;
                String appArg = string.Empty;
                appPath = appDetails.LocalDownloadPath;
                appArg = "/qn";


                Process proc = new Process();

                proc.StartInfo.FileName = appPath;
                proc.StartInfo.Arguments = appArg;
                if (Environment.OSVersion.Version.Major > 5)
                {
                    //additional checks for windows vista and above
                    proc.StartInfo.Verb = "runas";
                }
                proc.Start();

                if (bWaitForExit)
                {
                    proc.WaitForExit();
                    proc.Dispose();
                }
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("{0} {1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Extracts a complete database package into the database folder, deletes every *.Values
        /// file there and renames each extracted parameters*.db not starting with Ignore_ to
        /// SPYWARE_PARAMETERS_SQL_DB_NAME, replacing the old file. With several matches each rename
        /// replaces the previous one, so the last one processed wins. A missing package reaches the
        /// final return true, a failed extraction returns false, and rename errors are logged per
        /// file without changing the result.
        /// </summary>
        public bool InstallCompleteDatabase(cUpdateDetails oCompleteDbDetails)
        {
            try
            {
                String UpdatePath = oCompleteDbDetails.LocalDownloadPath;
                String dbPath = oUtils.GetDatabasePath();

                if (File.Exists(UpdatePath))
                {
                    if (oUnRar.ExtractArchive(UpdatePath, dbPath, sArchivePassword))
                    {
                        //  Delete all files which are old(files with same extension and items)
                        String[] fileList = Directory.GetFiles(dbPath, "*.Values");
                        foreach (String file in fileList)
                        {
                            File.Delete(file);
                        }
                        //  Rename the extracted DB files in folder
                        String[] dbFiles = Directory.GetFiles(dbPath, "parameters*.db");
                        foreach (String file in dbFiles)
                        {
                            try
                            {
                                if (!Path.GetFileNameWithoutExtension(file).StartsWith("Ignore_"))
                                {
                                    String destFile = Path.Combine(dbPath, cGlobal.SPYWARE_PARAMETERS_SQL_DB_NAME);
                                    if (File.Exists(destFile))
                                        File.Delete(destFile);
                                    File.Move(file, destFile);
                                }
                            }
                            catch (Exception ex)
                            {
                                oUtils.WriteToFile(string.Format("CheckAndInstallUpdate Rename File Error: {0}", ex.Message));
                            }
                        }
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("CompleteDatabaseInstall Error: {0}", ex.Message));
                return false;
            }
            return true;
        }

        
        private delegate void delSetText(string text);

        private delegate void delUpdateFileCount(int filesRead, int totalFiles);

        private delegate void delRefresh();

        private void ShowProgress(cProgressArgs sOperation)
        {

        }

        /// <summary>
        /// Loads the serialized cache for dbType, removes the removeList items, adds the addList
        /// items and writes it back. With both lists empty it returns true without touching the
        /// cache; a failed deserialize returns false without writing. The casts to HashSet or List
        /// follow cGlobal.LoadConfiguration, so the passed lists must be of the type the
        /// constructor chose under the same setting.
        /// </summary>
        internal bool MergeSignatureData<T>(cEnums.eDbType dbType, ref ICollection<T> removeList, ref ICollection<T> addList, bool bRefresh)
        {
            bool retValue = false;
            try
            {
                if (removeList.Count > 0 || addList.Count > 0)
                {
                    ICollection<T> cacheList = null;
                    if (cGlobal.LoadConfiguration.Equals(ScanEngine.Core.cEnums.eLoadConfiguration.BEST_APPLICATION_PERFORMANCE))
                    {
                        cacheList = new HashSet<T>();
                    }
                    else
                    {
                        cacheList = new List<T>();
                    }

                    // DeserializeData fills cacheList by ref; when it returns false the rest is
                    // skipped and the method returns false.
                    if (oSerializer.DeserializeData<T>(ref cacheList, dbType, false))
                    {
                        if (removeList.Count > 0)
                        {
                            if (cGlobal.LoadConfiguration.Equals(ScanEngine.Core.cEnums.eLoadConfiguration.BEST_APPLICATION_PERFORMANCE))
                            {
                                ((HashSet<T>)cacheList).ExceptWith(removeList);
                            }
                            else
                            {
                                // In List mode each item of removeList deletes one matching entry
                                // found by binary search after sorting, e.g. [9,3,3,5] sorts to
                                // [3,3,5,9] and removing 3 leaves [3,5,9].
                                List<T> sortedList = cacheList as List<T>;
                                sortedList.Sort();
                                foreach (T item in removeList as List<T>)
                                {
                                    int index = sortedList.BinarySearch(item);
                                    if (index > -1)
                                    {
                                        sortedList.RemoveAt(index);
                                    }
                                }
                            }
                        }

                        if (addList.Count > 0)
                        {
                            if (cGlobal.LoadConfiguration.Equals(ScanEngine.Core.cEnums.eLoadConfiguration.BEST_APPLICATION_PERFORMANCE))
                            {
                                ((HashSet<T>)cacheList).UnionWith(addList);
                            }
                            else
                            {
                                ((List<T>)cacheList).AddRange(addList);
                                // AddRange followed by RemoveDuplicates keeps the list free of
                                // repeats; the new list returned is the one serialized.
                                cacheList = this.RemoveDuplicates<T>((List<T>)cacheList);
                            }
                        }

                        oSerializer.SerializeData<T>(ref cacheList, dbType);
                        cacheList.Clear();
                        cacheList = null;
                        // The cache is released and a forced gen-2 collection runs after each
                        // merge, before LoadData moves on to the next type.
                        GC.Collect(2, GCCollectionMode.Forced);
                        retValue = true;
                    }
                }
                else
                {
                    // Nothing to merge counts as success.
                    retValue = true;
                }
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("MergeSignatureData Error: {0}", ex.Message));
                retValue = false;
            }
            return retValue;
        }

        /// <summary>
        /// Returns a new list keeping first occurrences in their original order, using a Dictionary
        /// as the seen set, e.g. [4,2,4,7,2] gives [4,2,7].
        /// </summary>
        internal List<T> RemoveDuplicates<T>(List<T> sourceList)
        {
            List<T> uniqueList = new List<T>(sourceList.Count);
            Dictionary<T, object> seenItems = new Dictionary<T, object>();
            foreach (T item in sourceList)
            {
                if (!seenItems.ContainsKey(item))
                {
                    uniqueList.Add(item);
                    seenItems.Add(item, null);
                }
            }
            return uniqueList;
        }

        /// <summary>
        /// Message-only progress report with an empty item and zero counts.
        /// </summary>
        internal void UpdateProgress(string sMessage, bool PrintInNewLine)
        {
            UpdateProgress(sMessage, string.Empty, 0, 0, PrintInNewLine);
        }

        /// <summary>
        /// Fills the shared oUpdateProgressClass and raises oShowUpdateProgress, touching nothing
        /// when there are no subscribers. StartTime is reset on every call, so it holds the time of
        /// the latest report, not the start of the download.
        /// </summary>
        internal void UpdateProgress(string sMessage, string sItem, int nMaxCount, int nProgress, bool PrintInNewLine)
        {
            if (oShowUpdateProgress != null)
            {
                if (oUpdateProgressClass == null)
                {
                    oUpdateProgressClass = new cProgressArgs();
                }
                oUpdateProgressClass.CustomMessage = sMessage;
                oUpdateProgressClass.PrintOnNewLine = PrintInNewLine;
                oUpdateProgressClass.MaxCount = nMaxCount;
                oUpdateProgressClass.Progress = nProgress;
                oUpdateProgressClass.ScanItem = sItem;
                oUpdateProgressClass.StartTime = DateTime.Now;
                oShowUpdateProgress(oUpdateProgressClass);
            }
        }

        /// <summary>
        /// Fills the shared progress object the same way but raises
        /// oShowUpdateTotalInitializedEvent, passing PrintInNewLine separately as well.
        /// </summary>
        internal void DownloadInititalized(string sMessage, string sItem, int nMaxCount, int nProgress, bool PrintInNewLine)
        {
            if (oShowUpdateTotalInitializedEvent != null)
            {
                if (oUpdateProgressClass == null)
                {
                    oUpdateProgressClass = new cProgressArgs();
                }
                oUpdateProgressClass.CustomMessage = sMessage;
                oUpdateProgressClass.PrintOnNewLine = PrintInNewLine;
                oUpdateProgressClass.MaxCount = nMaxCount;
                oUpdateProgressClass.Progress = nProgress;
                oUpdateProgressClass.ScanItem = sItem;
                oUpdateProgressClass.StartTime = DateTime.Now;
                oShowUpdateTotalInitializedEvent(oUpdateProgressClass, PrintInNewLine);
            }
        }

        /// <summary>
        /// Fills the shared progress object for oShowUpdateTotalProgress; DownloadUpdate calls it
        /// once per entry.
        /// </summary>
        internal void UpdateMessage(string sMessage, string sItem, int nMaxCount, int nProgress, bool PrintInNewLine)
        {
            if (oShowUpdateTotalProgress != null)
            {
                if (oUpdateProgressClass == null)
                {
                    oUpdateProgressClass = new cProgressArgs();
                }
                oUpdateProgressClass.CustomMessage = sMessage;
                oUpdateProgressClass.PrintOnNewLine = PrintInNewLine;
                oUpdateProgressClass.MaxCount = nMaxCount;
                oUpdateProgressClass.Progress = nProgress;
                oUpdateProgressClass.ScanItem = sItem;
                oUpdateProgressClass.StartTime = DateTime.Now;
                oShowUpdateTotalProgress(oUpdateProgressClass);
            }
        }

        /// <summary>
        /// Brings the serialized signature caches up to date after an install. Without any cache
        /// file it builds all six types from the database; otherwise it merges each cache file with
        /// the removal and addition collections of its type. Either way it then clears and nulls
        /// all twelve collections, so the values gathered by an install are used once. Returns
        /// false on a failed space check or an exception.
        /// </summary>
        internal bool LoadData()
        {
            try
            {
                // This space check takes the constant 200UL, while DownloadUpdate passes a drive
                // root.
                if (!cWin32APIs.IsMinDiskAvalaible(200UL))
                {
                    if (oShowUpdateFinishedEvent != null)
                    {
                        oShowUpdateFinishedEvent(cResourceManager.LoadString("MSG_LOW_DISK_SPACE_FOR_UPDATE_LOAD"), true, false);
                    }
                    return false;
                }

                DirectoryInfo oCacheFolder = new DirectoryInfo(cGlobal.SPYWARE_PARAMETERS_SQL_LOCAL_FOLDER);
                // Counts files with the cGlobal parameter extension in the local cache folder;
                // zero means no cache has been built yet.
                int nTotalFiles = oCacheFolder.GetFiles("*" + cGlobal.PARAMETER_SQL_FILE_EXTENSION).Length;
                int nCurrentFile = 0;

                if (nTotalFiles == 0)
                {
                    if (oShowUpdateInstallEvent != null)
                    {
                        oShowUpdateInstallEvent(string.Format(cResourceManager.LoadString("UPDATE_BUILDING_CACHE")), false);
                    }
                    // With no cache files every type is serialized from the database, Registry
                    // last with its own status message.
                    oSerializer.SerializeDataFromDB<String>(cEnums.eDbType.Cookies);
                    oSerializer.SerializeDataFromDB<UInt64>(cEnums.eDbType.FilePaths);
                    oSerializer.SerializeDataFromDB<UInt64>(cEnums.eDbType.FileSignature);
                    oSerializer.SerializeDataFromDB<UInt64>(cEnums.eDbType.Folders);
                    oSerializer.SerializeDataFromDB<UInt64>(cEnums.eDbType.Md5);
                    if (oShowUpdateInstallEvent != null)
                    {
                        oShowUpdateInstallEvent(string.Format(cResourceManager.LoadString("UPDATE_BUILDING_REGISTRY_CACHE")), false);
                    }
                    oSerializer.SerializeDataFromDB<String>(cEnums.eDbType.Registry);
                }
                else
                {
                    // Files are merged in the order GetFiles returns them, each with its position
                    // shown, e.g. 2 of 6.
                    foreach (FileInfo oFile in oCacheFolder.GetFiles("*" + cGlobal.PARAMETER_SQL_FILE_EXTENSION))
                    {
                        nCurrentFile++;
                        if (oShowUpdateInstallEvent != null)
                        {
                            oShowUpdateInstallEvent(string.Format(cResourceManager.LoadString("UPDATE_APPLYING_CACHE"), nCurrentFile, nTotalFiles), false);
                        }

                        // The type is the name up to its first dot, lowercased, e.g. "Md5.x" gives
                        // "md5", then compared with each eDbType name lowercased; a name without a
                        // dot is compared as it stands, and a name matching no type is skipped.
                        String sName = oFile.Name.IndexOf(".") != -1 ? oFile.Name.Remove(oFile.Name.IndexOf(".")).ToLower() : oFile.Name;

                        if (sName.Equals(cEnums.eDbType.Md5.ToString().ToLower()))
                        {
                            this.MergeSignatureData<UInt64>(cEnums.eDbType.Md5, ref md5List, ref EXmd5List, true);
                        }
                        else if (sName.Equals(cEnums.eDbType.Registry.ToString().ToLower()))
                        {
                            this.MergeSignatureData<String>(cEnums.eDbType.Registry, ref registryList, ref EXregistryList, true);
                        }
                        else if (sName.Equals(cEnums.eDbType.FilePaths.ToString().ToLower()))
                        {
                            this.MergeSignatureData<UInt64>(cEnums.eDbType.FilePaths, ref filesList, ref EXfilesList, true);
                        }
                        else if (sName.Equals(cEnums.eDbType.Folders.ToString().ToLower()))
                        {
                            this.MergeSignatureData<UInt64>(cEnums.eDbType.Folders, ref folderList, ref EXfolderList, true);
                        }
                        else if (sName.Equals(cEnums.eDbType.FileSignature.ToString().ToLower()))
                        {
                            this.MergeSignatureData<UInt64>(cEnums.eDbType.FileSignature, ref filesSignatureList, ref EXfilesSignatureList, true);
                        }
                        else if (sName.Equals(cEnums.eDbType.Cookies.ToString().ToLower()))
                        {
                            this.MergeSignatureData<String>(cEnums.eDbType.Cookies, ref cookieList, ref EXcookieList, true);
                        }
                    }
                }

                if (EXcookieList != null)
                    EXcookieList.Clear();
                if (EXfilesSignatureList != null)
                    EXfilesSignatureList.Clear();
                if (EXfolderList != null)
                    EXfolderList.Clear();
                if (EXregistryList != null)
                    EXregistryList.Clear();
                if (EXfilesList != null)
                    EXfilesList.Clear();
                if (EXmd5List != null)
                    EXmd5List.Clear();
                if (cookieList != null)
                    cookieList.Clear();
                if (filesSignatureList != null)
                    filesSignatureList.Clear();
                if (folderList != null)
                    folderList.Clear();
                if (registryList != null)
                    registryList.Clear();
                if (filesList != null)
                    filesList.Clear();
                if (md5List != null)
                    md5List.Clear();

                // Nulling releases the collections; CommitServerTableAndApplyPostUpdate recreates
                // its collection when given null, while RefreshSignatureData and
                // MergeSignatureData use theirs as passed.
                EXcookieList = null;
                EXregistryList = null;
                EXfilesSignatureList = null;
                EXfolderList = null;
                EXmd5List = null;
                EXfilesList = null;
                cookieList = null;
                registryList = null;
                filesSignatureList = null;
                folderList = null;
                md5List = null;
                filesList = null;
                GC.Collect();
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile("LoadData Error: " + ex.Message);
                return false;
            }
            return true;
        }

        #endregion

        #region "Data Functions"

        /// <summary>
        /// Inserts new objects to target table from source table.
        /// </summary>
        internal void RefreshSignatureData<T>(String sSQL, cEnums.eDbType targetTable, String sourceTable, String strFolder, String strFile, ref ICollection<T> targetList)
        {
            try
            {
                // Values are gathered only when the cache file for targetTable exists; without it
                // LoadData has no cache of that type to merge into.
                bool isDataAvailable = DoAppliedServerTableExists(targetTable);
                cSQliteFunction oTempSQL = new cSQliteFunction();
                oTempSQL.CreateConnection(strFolder, strFile, false, false);
                
                // sSQL runs against the update database and the first column of each row is
                // collected: strings pass through oUtils.EncryptString first, integers are read as
                // Int64 and cast unchecked, so -1 becomes 18446744073709551615.
                System.Data.SQLite.SQLiteDataReader oDr = oTempSQL.SelectDataReader(sSQL);
                if (oDr.HasRows)
                {
                    if (isDataAvailable)
                    {
                        while (oDr.Read())
                        {
                            if (typeof(T) != typeof(UInt64))
                            {
                                targetList.Add((T)Convert.ChangeType(oUtils.EncryptString(oDr.GetString(0)), typeof(T)));                            
                            }
                            else 
                            {
                                targetList.Add((T)Convert.ChangeType((UInt64)(oDr.GetInt64(0)), typeof(T)));
                            }
                        }
                    }

                    // The update file's connection is closed before that file is attached to the
                    // target database below.
                    oTempSQL.DatabaseConnection.Close();

                    cSQliteFunction oSQLConnection = new ScanEngine.Data.cSQliteFunction();
                    oSQLConnection.CreateConnection(ScanEngine.Core.EnumUtils.DBFileNameValueOf(targetTable), false, false);
                    oSQLConnection.deleteData(string.Format(@"ATTACH DATABASE '{0}' AS UpdateDb; INSERT OR REPLACE INTO {1}(Data) SELECT Distinct Data FROM UpdateDb.{2}; DETACH DATABASE UpdateDb;", Path.Combine(strFolder, strFile).Replace("'", "''"), targetTable, sourceTable));

                }
                else
                {
                    oTempSQL.DatabaseConnection.Close();
                }
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile("RefreshSignatureData Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Appends every row of sSQL from the update database to targetTable in the local database
        /// strDatabaseName, inside a transaction. Columns are copied by position, so the update
        /// rows need at least as many columns as the local table, in the same order. The command
        /// builder supplies the INSERT that Update uses; exceptions from opening either connection
        /// are not caught here.
        /// </summary>
        internal void RefreshGuardAreaSettings(String sSQL, String targetTable, String strDatabaseName, String strFolder, String strFile)
        {
            cSQliteFunction oTempSQL = new cSQliteFunction();
            oTempSQL.CreateConnection(strFolder, strFile, false, false);

            System.Data.DataSet oDs = null;
            // The connection string comes from oTempSQL but names strDatabaseName, so oTempSQL
            // itself only serves the read of sSQL.
            SQLiteConnection OleDbCon = new SQLiteConnection(oTempSQL.CreateConnectionString(strDatabaseName, false, false));
            OleDbCon.Open();
            using (System.Data.SQLite.SQLiteTransaction oDBTrans = OleDbCon.BeginTransaction())
            {
                try
                {
                    //Update data will be fetched from the update database and will be applied to the local table
                    SQLiteDataAdapter oItemAdpt = new SQLiteDataAdapter(new SQLiteCommand("SELECT * FROM " + targetTable, OleDbCon));
                    SQLiteCommandBuilder updCmd = new SQLiteCommandBuilder(oItemAdpt);
                    oDs = new DataSet();
                    // The whole local table is loaded so new rows can be added to its DataTable
                    // and written back through Update.
                    oItemAdpt.Fill(oDs);

                    //get the parameters from update database, note there shud only one table in the database
                    DataSet updParamDs = oTempSQL.SelectData(sSQL);
                    for (int i = 0; i < updParamDs.Tables[0].Rows.Count; i++)
                    {
                        try
                        {
                            DataRow oItemRow = oDs.Tables[0].NewRow();
                            for (int j = 0; j < oDs.Tables[0].Columns.Count; j++)
                            {
                                oItemRow[j] = updParamDs.Tables[0].Rows[i][j];
                            }
                            oDs.Tables[0].Rows.Add(oItemRow);

                        } //on error just rollback all the new files added and do not commit to database
                        catch (Exception ex)
                        {
                            oUtils.WriteToFile("RefreshGuardAreaSettings.PParameters Error: " + ex.Message);
                            oDBTrans.Rollback();
                        }
                    }

                    //now update the database from dataset
                    oItemAdpt.Update(oDs.Tables[0]);
                    oDBTrans.Commit();

                    updParamDs.Clear();
                    updParamDs.Dispose();
                }
                catch (Exception ex)
                {
                    oUtils.WriteToFile("RefreshGuardAreaSettings.Commit Error: " + ex.Message);
                    oDBTrans.Rollback();
                }
                finally
                {

                    OleDbCon.Close();
                    oDs.Clear();
                    oDs.Dispose();
                }
            }
        }

        /// <summary>
        /// Looks for the cache file named after the type plus PARAMETER_SQL_FILE_EXTENSION, e.g.
        /// Md5 followed by that extension; LoadData parses the same names back into types.
        /// </summary>
        internal bool DoAppliedServerTableExists(cEnums.eDbType targetDb)
        {
            return File.Exists(Path.Combine(cGlobal.SPYWARE_PARAMETERS_SQL_LOCAL_FOLDER, targetDb.ToString() + cGlobal.PARAMETER_SQL_FILE_EXTENSION));
        }

        /// <summary>
        /// Appends the rows of sSQL from the update database to the table named after targetDb in
        /// that type's local database, copying only columns 0 and 1, inside a transaction. When the
        /// type's cache file exists, column 1 of each row also goes into oCommitTable, which
        /// LoadData later merges into the cache as additions. An empty result does nothing; a null
        /// oCommitTable is first created as a HashSet or a presized List according to
        /// cGlobal.LoadConfiguration.
        /// </summary>
        internal void CommitServerTableAndApplyPostUpdate<T>(String sSQL, cEnums.eDbType targetDb, String strFolder, String strFile, ref ICollection<T> oCommitTable)
        {
            bool isDataAvailable = DoAppliedServerTableExists(targetDb);

            cSQliteFunction oTempDs = new cSQliteFunction();
            oTempDs.CreateConnection(strFolder, strFile, false, false);
            DataSet oDs = oTempDs.SelectData(sSQL);

            if (oDs.Tables[0].Rows.Count > 0)
            {
                SQLiteConnection oCon = new SQLiteConnection(oTempDs.CreateConnectionString(ScanEngine.Core.EnumUtils.DBFileNameValueOf(targetDb), false, false));
                oCon.Open();
                using (System.Data.SQLite.SQLiteTransaction oDBTrans = oCon.BeginTransaction())
                {
                    try
                    {
                        //get the signatures from source table
                        DataSet oExDs = null;
                        // An enum value formats as its name, so eDbType.Md5 reads the table Md5.
                        SQLiteCommand oCmd = new SQLiteCommand("SELECT * FROM " + targetDb, oCon);
                        SQLiteDataAdapter oItemAdpt = new SQLiteDataAdapter(oCmd);
                        SQLiteCommandBuilder updCmd = new SQLiteCommandBuilder(oItemAdpt);
                        oExDs = new DataSet();
                        oItemAdpt.Fill(oExDs);

                        //hash table to hold the unique records in update package
                        if (oCommitTable == null)
                        {
                            if (cGlobal.LoadConfiguration.Equals(ScanEngine.Core.cEnums.eLoadConfiguration.BEST_APPLICATION_PERFORMANCE))
                            {
                                oCommitTable = new HashSet<T>();
                            }
                            else
                            {
                                oCommitTable = new List<T>(oDs.Tables[0].Rows.Count);
                            }
                        }

                        for (int i = 0; i < oDs.Tables[0].Rows.Count; i++)
                        {
                            try
                            {
                                //add the data to local table, to apply as update
                                DataRow oItemRow = oExDs.Tables[0].NewRow();
                                oItemRow[0] = oDs.Tables[0].Rows[i][0];
                                oItemRow[1] = oDs.Tables[0].Rows[i][1];
                                oExDs.Tables[0].Rows.Add(oItemRow);

                                if (isDataAvailable)
                                {
                                    if (typeof(T) != typeof(UInt64))
                                    {
                                        oCommitTable.Add((T)Convert.ChangeType(oUtils.EncryptString(oDs.Tables[0].Rows[i][1].ToString()), typeof(T)));
                                    }
                                    else
                                    {
                                        // Integers go through Convert.ToInt64 and an unchecked
                                        // cast, so -1 becomes 18446744073709551615, matching what
                                        // RefreshSignatureData gathers.
                                        oCommitTable.Add((T)Convert.ChangeType((UInt64)Convert.ToInt64(oDs.Tables[0].Rows[i][1]), typeof(T)));
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                oUtils.WriteToFile(string.Format("{0}{1}", this, ex.Message));
                                //Failed trap roll back
                                oDBTrans.Rollback();
                                break;
                            }
                        }
                        //Now update the database from dataset
                        oItemAdpt.Update(oExDs.Tables[0]);
                        oDBTrans.Commit();

                        oItemAdpt.Dispose();
                        oCmd.Dispose();
                        updCmd.Dispose();
                        oExDs.Clear();
                        oExDs.Dispose();
                    }
                    catch (Exception ex)
                    {
                        oUtils.WriteToFile("CommitServerTableAndApplyPostUpdate Error: " + ex.Message);
                        oDBTrans.Rollback();
                    }
                    finally
                    {
                        oCon.Close();
                        oDs.Clear();
                        oDs.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Attaches the update database to the local database opened from strDatabaseFolder and
        /// deletes rows of targetTable whose UPPER(Data) appears in sourceTable's Data, with sSQL
        /// appended after the subquery as further SQL. Only the local side is uppercased, so a
        /// local "abc" matches a source "ABC" but not a source "abc". Errors are only logged.
        /// </summary>
        internal void DeleteServerEntries(String sSQL, String targetTable, String sourceTable, String strDatabaseFolder, String strFolder, String strFile)
        {
            try
            {
                cSQliteFunction oTemp = new cSQliteFunction();
                oTemp.CreateConnection(strFolder, strFile, false, false);
                cSQliteFunction oLocalTemp = new cSQliteFunction();
                oLocalTemp.CreateConnection(strDatabaseFolder, false, false);
                oLocalTemp.deleteData(string.Format("ATTACH DATABASE '{0}' AS UpdateDb; DELETE FROM {1} WHERE UPPER(Data) IN (SELECT Data FROM UpdateDb.{2}) {3}", Path.Combine(strFolder, strFile).Replace("'", "''"), targetTable, sourceTable, sSQL));
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile("DeleteServerEntries Error: " + ex.Message);
            }
        }

        #endregion

    }

}
