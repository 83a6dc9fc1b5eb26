/*
 * Installs downloaded updates for the scan engine and provides the download helpers they rely on.
 * InstallUpdates walks LsUpdates in order, checks each download, and routes it by UpdateType to
 * one of several handlers: a silent application installer, a full database replacement, a fix-path
 * table update, a YARA rules or whitelist file copy, or an incremental database merge. Incremental
 * merges share the class's signature dictionaries. The safe tables are loaded into them before the
 * first incremental update, each incremental update inserts through them, and they are committed
 * to the main database after the loop when the list holds a Database or AplicationLibrary update.
 * buildIndex then rebuilds the md5 and Folders tables, and when an install succeeded the database
 * version globals are refreshed through UpdateDatabaseInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Net;
using System.Threading;
using System.Data.SQLite;
using System.Windows.Forms;
using System.Diagnostics;
using ScanEngine;
using ScanEngine.Data;
using ScanEngine.Utils;
using ScanEngine.Updator;
using ScanEngine.Core;

namespace ScanEngine.Updator
{
    public partial class cUpdator
    {

        #region download operations
        /// <summary>
        /// This function download the file from the url specified to the destinamtion specified
        /// </summary>
        public void DownloadFile(string sSourceURL, string sDestinationPath)
        {
            long iFileSize = 0;
            // The read buffer is 1024 * 1000 = 1,024,000 bytes; each Read may return fewer, and
            // only readSize bytes are written out.
            int iBufferSize = 1024 * 1000;
            long iExistLen = 0;
            // The length of an existing partial file becomes the resume offset: a 300-byte file
            // yields iExistLen 300, while a missing or empty file yields 0.
            if (System.IO.File.Exists(sDestinationPath))
            {
                System.IO.FileInfo fileinfo = new System.IO.FileInfo(sDestinationPath);
                iExistLen = fileinfo.Length;
            }

            System.IO.FileStream saveFileStream;

            // With data already on disk the stream appends, so the requested bytes continue the
            // file; otherwise Create starts a new file, truncating any empty file of the same
            // name.
            if (iExistLen > 0)
            {
                saveFileStream = new System.IO.FileStream(sDestinationPath, System.IO.FileMode.Append, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);
            }
            else
            {
                saveFileStream = new System.IO.FileStream(sDestinationPath, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);
            }
            System.Net.HttpWebRequest httpReq = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(sSourceURL);
            // Asks the server for the bytes from iExistLen onward; for 300 the Range header reads
            // bytes=300-, and for 0 the whole file is requested. The cast means the offset must
            // fit in an int.
            httpReq.AddRange((int)iExistLen);
            System.Net.HttpWebResponse httpRes = (System.Net.HttpWebResponse)httpReq.GetResponse();
            System.IO.Stream resStream = httpRes.GetResponseStream();
            iFileSize = httpRes.ContentLength;
            int readSize;

            byte[] buffer = new byte[iBufferSize];                 

            // Copies until Read returns 0, which marks the end of the response body; network or
            // disk exceptions propagate to the caller, as this method has no catch.
            while ((readSize = resStream.Read(buffer, 0, buffer.Length)) > 0)
            {
                saveFileStream.Write(buffer, 0, readSize);
            }            

            saveFileStream.Close();
            resStream.Close();
            httpRes.Close();
        }
        /// <summary>
        /// This function gets the static HTML of the URL specifed 
        /// </summary>
        public bool DownloadWebPage(string Url, out string PageContent, bool isEncoded = false)
        {
            // PageContent starts empty so the out parameter is assigned on every path; on failure
            // it is replaced with the exception text.
            PageContent = String.Empty;
            try
            {

                // Open a connection
                WebResponse webres = this.GetResponseNoCache(new System.Uri(Url),0);

                // Open data stream:
                System.IO.Stream webStream = webres.GetResponseStream();
                System.IO.StreamReader Reader = null;

                // Create reader object:
                Reader = new System.IO.StreamReader(webStream);
                // Read the entire stream content:
                PageContent = Reader.ReadToEnd();
                
                // Cleanup
                Reader.Close();
                webStream.Close();
                webres.Close();
                // true means the whole body was read into PageContent as text, decoded by
                // StreamReader, which uses UTF-8 unless a byte order mark says otherwise.
                return true;
            }
            catch (Exception ex)
            {
                // Error
                PageContent = ex.ToString();
                // The exception text is logged together with the URL, and false tells the caller
                // that PageContent holds an error rather than a page.
                oUtils.WriteToFile("cUpdator Error in downloading "+Url+":\r\n" + PageContent);
                return false;
            }
        }
        #endregion


        #region checkdownloaded update and install
        internal bool InstallUpdates()
        {
            try
            {
                // FirstTime guards the safe-table load so it happens once per call, just before
                // the first incremental update is merged.
                bool FirstTime = false;
                // The method's result comes from boUpdateRequired, which every handled update
                // overwrites, so the last update handled decides it.
                bool boUpdateRequired = false;
                // Updates are processed in list order. The loop stops at the first failed download
                // check, but the commit, buildIndex and version steps after the loop still run for
                // the updates handled before it.
                foreach (cUpdateDetails sUpdateDetails in this.LsUpdates)
                {                    
                    // ClientMinor downloads are checked only by comparing TotalSize with
                    // DownloadedSize; every other type goes through CheckDownloadedUpdate.
                    if(sUpdateDetails.UpdateType == (int)cEnums.eUpdateType.ClientMinor)
                    {
                        if (sUpdateDetails.TotalSize != sUpdateDetails.DownloadedSize)
                        {
                            oUtils.WriteToFile("cUpdator->Download Check Failed For :" + sUpdateDetails.UpdateName);
                            break;
                        }
                    }
                    else
                    {
                        if (!CheckDownloadedUpdate(sUpdateDetails))
                        {
                            oUtils.WriteToFile("cUpdator->Download Check Failed For :" + sUpdateDetails.UpdateName);
                            break;
                        }
                    }                 
                    // The status event fires only when a handler is attached and _RaiseEvents is
                    // set, once for each update that passed its check.
                    if (this.UpdateInstallStatusEvent != null && this._RaiseEvents)
                    {
                        this.UpdateInstallStatusEvent(cResourceManager.LoadString("Installing"),true);
                    }
                    // A Client or ClientMinor update ends the call with true at once, so later
                    // entries in LsUpdates are not handled and no dictionaries are committed.
                    if (sUpdateDetails.UpdateType == (int)cEnums.eUpdateType.Client || sUpdateDetails.UpdateType == (int)cEnums.eUpdateType.ClientMinor) //Software update ...silent
                    {
                        if (sUpdateDetails.UpdateType == (int)cEnums.eUpdateType.Client)
                        {
                            // A Client installer starts from a new thread through the one-argument
                            // overload, which does not wait. Application.Exit is then requested,
                            // so the running application shuts down while the installer runs.
                            Thread TheradInstall = new Thread(new ParameterizedThreadStart(InstallApplicationUpdate));
                            TheradInstall.Start(sUpdateDetails);
                            
                            Application.Exit();
                        }
                        else
                        {
                            // A ClientMinor installer runs on this thread, and the call blocks
                            // until the installer process exits.
                            InstallApplicationUpdate(sUpdateDetails,true);
                        }

                        return true;
                    }
                    // The full-database, type 4, type 5 and type 6 handlers each store their own
                    // success in boUpdateRequired and skip the incremental merge below.
                    if (sUpdateDetails.UpdateType == (int)cEnums.eUpdateType.CompleteDb)
                    {
                        boUpdateRequired = InstallCompleteDatabase(sUpdateDetails);
                        continue;
                    }
                    if(sUpdateDetails.UpdateType == 4)
                    {
                        boUpdateRequired = FIXDBUPDATES(sUpdateDetails);
                        continue;
                    }
                    if(sUpdateDetails.UpdateType == 5)
                    {
                        boUpdateRequired = YARAUPDATES(sUpdateDetails);
                        continue;
                    }
                    if (sUpdateDetails.UpdateType == 6)
                    {
                        boUpdateRequired = WHITELISTUPDATES(sUpdateDetails);
                        continue;
                    }

                    // Remaining types are incremental. The archive extracts next to the download,
                    // and the table file inside is expected to share UpdateName's base name, so
                    // 'inc42.rar' gives 'inc42.dbf'.
                    string sExtractionpath = Path.GetDirectoryName(sUpdateDetails.LocalDownloadPath);
                    string sDbfName = Path.GetFileNameWithoutExtension(sUpdateDetails.UpdateName) + ".dbf";

                    // A leftover file of that name is removed first, so the connection below does
                    // not open an older copy.
                    if(File.Exists(Path.Combine(sExtractionpath,sDbfName)))
                    {
                        File.Delete(Path.Combine(sExtractionpath,sDbfName));
                    }


                    // An extraction failure abandons the whole call with false, before any commit,
                    // index rebuild or version refresh.
                    if (!this.oUnRar.ExtractArchive(sUpdateDetails.LocalDownloadPath, sExtractionpath, sArchivePassword))
                    {
                        boUpdateRequired = false;
                        return false;
                    }
                    
                    string sError = string.Empty;
                    
                    // Opens the extracted file together with the main spyware database file in
                    // cGlobal.sDbFolderPath; the inserts that follow work through this connection.
                    this.oUpdateInstall.InitialzeConnection(Path.Combine(sExtractionpath, sDbfName), Path.Combine(cGlobal.sDbFolderPath, EnumUtils.DBFileNameValueOf(cEnums.eDbType.Spyware)));
                                        

                    // The safe tables are read into the Extra and Priv dictionaries before any
                    // insert. Each main-table insert below takes the matching safe dictionary as
                    // its second argument: Md5 with SafeMd5, FilePaths with SafeFilePaths, DigSign
                    // with SafeDigSign, and so on.
                    if (FirstTime == false)
                    {
                        oUpdateInstall.LoadSafeTableDataString(cEnums.eDbType.SafeCookies, ref _ldicFileTypesMetaExtra);
                        oUpdateInstall.LoadSafeTableDataString(cEnums.eDbType.SafeReg, ref _ldicRespKeysMetaExtra);
                        
                        oUpdateInstall.LoadSafeTableDataCRC(cEnums.eDbType.SafeMd5, ref _ldicGeneralMD5KeysExtra);
                        oUpdateInstall.LoadSafeTableDataCRC(cEnums.eDbType.SafeSign, ref _ldicGeneralKeysExtra);
                        oUpdateInstall.LoadSafeTableDataCRC(cEnums.eDbType.SafeFilePaths, ref _ldicFileTypesExtra);
                        oUpdateInstall.LoadSafeTableDataCRC(cEnums.eDbType.SafeFolders, ref _ldicRespKeysExtra);
                        oUpdateInstall.LoadSafeTableDataCRC(cEnums.eDbType.SafeDigSign, ref _ldicGeneralKeysPriv);
                        oUpdateInstall.LoadSafeTableDataCRC(cEnums.eDbType.SafeSetupSign, ref _ldicGeneralMD5KeysPriv);
                        oUpdateInstall.LoadSafeTableDataString(cEnums.eDbType.SafeStrSetupSign, ref _ldicRespKeysMetaPriv);

                        FirstTime = true;
                    }

                    //Load Data from spyware database

                    oUpdateInstall.InsertSpywareMaster(cEnums.eDbType.SpywareMaster, out sError);

                    // Each main-table insert receives its own dictionary plus the safe one loaded
                    // above. The same dictionary pairs are reused by every incremental update in
                    // the loop and are committed together afterwards.
                    oUpdateInstall.InsertCRCIncUpdate(cEnums.eDbType.Md5, out sError, ref _ldicGeneralMD5Keys, ref _ldicGeneralMD5KeysExtra);
                    oUpdateInstall.InsertCRCIncUpdate(cEnums.eDbType.FilePaths, out sError, ref _ldicFileTypes, ref _ldicFileTypesExtra);
                    oUpdateInstall.InsertCRCIncUpdate(cEnums.eDbType.FileSignature, out sError, ref _ldicGeneralKeys, ref _ldicGeneralKeysExtra);
                    oUpdateInstall.InsertCRCIncUpdate(cEnums.eDbType.Folders, out sError, ref _ldicRespKeys, ref _ldicRespKeysExtra);

                    oUpdateInstall.InsertStringIncUpdate(cEnums.eDbType.Registry, out sError, ref _ldicRespKeysMeta, ref _ldicRespKeysMetaExtra);
                    oUpdateInstall.InsertStringIncUpdate(cEnums.eDbType.Cookies, out sError, ref _ldicFileTypesMeta, ref _ldicFileTypesMetaExtra);

                    oUpdateInstall.InsertCRCIncUpdate(cEnums.eDbType.DigSign, out sError, ref _ldicFileTypesPriv, ref _ldicGeneralKeysPriv);
                    oUpdateInstall.InsertCRCIncUpdate(cEnums.eDbType.SetupSign, out sError, ref _ldicRespKeysPriv, ref _ldicGeneralMD5KeysPriv);
                    oUpdateInstall.InsertStringIncUpdate(cEnums.eDbType.StrSetupSign, out sError, ref _ldicFileTypesMetaPriv, ref _ldicRespKeysMetaPriv);

                    // The update's own safe tables are then inserted through those same safe
                    // dictionaries that the main-table inserts were given.
                    oUpdateInstall.InsertCRCIncUpdateSafe(cEnums.eDbType.SafeMd5, out sError, ref _ldicGeneralMD5KeysExtra);
                    oUpdateInstall.InsertCRCIncUpdateSafe(cEnums.eDbType.SafeFilePaths, out sError, ref _ldicFileTypesExtra);
                    oUpdateInstall.InsertCRCIncUpdateSafe(cEnums.eDbType.SafeSign, out sError, ref _ldicGeneralKeysExtra);
                    oUpdateInstall.InsertCRCIncUpdateSafe(cEnums.eDbType.SafeFolders, out sError, ref _ldicRespKeysExtra);

                    oUpdateInstall.InsertStringIncUpdateSafe(cEnums.eDbType.SafeReg, out sError, ref _ldicRespKeysMetaExtra);
                    oUpdateInstall.InsertStringIncUpdateSafe(cEnums.eDbType.SafeCookies, out sError, ref _ldicFileTypesMetaExtra);

                    oUpdateInstall.InsertCRCIncUpdateSafe(cEnums.eDbType.SafeDigSign, out sError, ref _ldicGeneralKeysPriv);
                    oUpdateInstall.InsertCRCIncUpdateSafe(cEnums.eDbType.SafeSetupSign, out sError, ref _ldicGeneralMD5KeysPriv);
                    oUpdateInstall.InsertStringIncUpdateSafe(cEnums.eDbType.SafeStrSetupSign, out sError, ref _ldicRespKeysMetaPriv);

                    oUpdateInstall.InsertDatabaseDetail(out sError);
                    // The extraction folder and all its contents are deleted only when this entry
                    // is the same object as the last one in LsUpdates; for earlier entries it is
                    // left in place.
                    if (Directory.Exists(sExtractionpath) && sUpdateDetails == this.LsUpdates[this.LsUpdates.Count - 1])
                    {
                        Directory.Delete(sExtractionpath, true);
                    }

                    // This is reached only after a complete incremental merge of this update.
                    boUpdateRequired = true;
                }

                // A call whose only update is type 6 returns here, skipping the commit, buildIndex
                // and the version refresh.
                if (LsUpdates.Count == 1)
                {
                    foreach (cUpdateDetails d in LsUpdates)
                    {
                        if(d != null && d.UpdateType == 6)
                        {
                            return boUpdateRequired;
                        }
                    }
                }

                // The dictionaries are written to the main database only if some update in the
                // list is Database or AplicationLibrary. The nine main tables are committed first,
                // then the nine safe tables, each with the dictionary it was filled through.
                if (this.LsUpdates.Count(x => (x.UpdateType == (int)cEnums.eUpdateType.Database || x.UpdateType == (int)cEnums.eUpdateType.AplicationLibrary)) > 0)
                {
                    oUpdateInstall.CommitDataInMainDbCrc(cEnums.eDbType.Md5, ref _ldicGeneralMD5Keys);
                    oUpdateInstall.CommitDataInMainDbCrc(cEnums.eDbType.Folders, ref _ldicRespKeys);
                    oUpdateInstall.CommitDataInMainDbCrc(cEnums.eDbType.FileSignature, ref _ldicGeneralKeys);
                    oUpdateInstall.CommitDataInMainDbCrc(cEnums.eDbType.FilePaths, ref _ldicFileTypes);
                    oUpdateInstall.CommitDataInMainDbString(cEnums.eDbType.Cookies, ref _ldicFileTypesMeta);
                    oUpdateInstall.CommitDataInMainDbString(cEnums.eDbType.Registry, ref _ldicRespKeysMeta);
                    oUpdateInstall.CommitDataInMainDbCrc(cEnums.eDbType.DigSign, ref _ldicFileTypesPriv);
                    oUpdateInstall.CommitDataInMainDbCrc(cEnums.eDbType.SetupSign, ref _ldicRespKeysPriv);
                    oUpdateInstall.CommitDataInMainDbString(cEnums.eDbType.StrSetupSign, ref _ldicFileTypesMetaPriv);

                    //////////////////////////
                    oUpdateInstall.CommitDataInMainDbCrc(cEnums.eDbType.SafeMd5, ref _ldicGeneralMD5KeysExtra);
                    oUpdateInstall.CommitDataInMainDbCrc(cEnums.eDbType.SafeFilePaths, ref _ldicFileTypesExtra);
                    oUpdateInstall.CommitDataInMainDbCrc(cEnums.eDbType.SafeSign, ref _ldicGeneralKeysExtra);
                    oUpdateInstall.CommitDataInMainDbCrc(cEnums.eDbType.SafeFolders, ref _ldicRespKeysExtra);
                    oUpdateInstall.CommitDataInMainDbString(cEnums.eDbType.SafeCookies, ref _ldicFileTypesMetaExtra);
                    oUpdateInstall.CommitDataInMainDbString(cEnums.eDbType.SafeReg, ref _ldicRespKeysMetaExtra);
                    oUpdateInstall.CommitDataInMainDbCrc(cEnums.eDbType.SafeDigSign, ref _ldicGeneralKeysPriv);
                    oUpdateInstall.CommitDataInMainDbCrc(cEnums.eDbType.SafeSetupSign, ref _ldicGeneralMD5KeysPriv);
                    oUpdateInstall.CommitDataInMainDbString(cEnums.eDbType.SafeStrSetupSign, ref _ldicRespKeysMetaPriv);
                    //////////////////////////
                }

                // A single IEHelper or BHOHelper update also returns before the index rebuild and
                // the version refresh.
                if (this.LsUpdates.Count() == 1)
                {
                    if (this.LsUpdates.Count(x=> x.UpdateType == (int)cEnums.eUpdateType.IEHelper || x.UpdateType == (int)cEnums.eUpdateType.BHOHelper) > 0)
                    {
                        return boUpdateRequired;
                    }
                }

                // Every other outcome that gets this far runs the rebuild, including when
                // boUpdateRequired is false.
                buildIndex();

                // GetDatabaseVersionDetails fills currentUpdateVersion and dbVersionDate. Those
                // values are copied to the globals and then read by UpdateDatabaseInfo, so this
                // order must hold.
                if(boUpdateRequired)
                {
                    GetDatabaseVersionDetails(out currentUpdateVersion, out dbVersionDate);
                    cGlobal.DATABASE_VERSION = currentUpdateVersion;
                    cGlobal.sSpywareMasterVersion = dbVersionDate;
                    return UpdateDatabaseInfo();
                }
                return boUpdateRequired;
            }
            catch (Exception e)
            {
                // Any exception, including one thrown by a handler or a commit, is logged and
                // reported as false.
                oUtils.WriteToFile("cUpdator->InstallUpdates->Exception :" + e.Message);
                return false;
            }

        }

        /// <summary>
        /// Rebuilds md5 and Folders as plain copies of two columns from the staging tables foomd5
        /// and FooFolders, then drops the staging tables, so both must exist. SQLite table names
        /// ignore case, so FooMd5 and foomd5 name the same table.
        /// </summary>
        public void buildIndex()
        {
            try
            {
                StringBuilder Query = new StringBuilder();

                Query.Append("DROP TABLE IF EXISTS md5;");
                Query.Append("DROP TABLE IF EXISTS Folders;");
                // VACUUM runs after the old tables are dropped, so their pages are reclaimed
                // before the new copies are written.
                Query.Append("VACUUM;");
                Query.Append("CREATE TABLE md5 AS ");
                Query.Append("SELECT CrcMD5, MD5String ");
                Query.Append("FROM foomd5;");
                Query.Append("CREATE TABLE Folders AS ");
                Query.Append("SELECT CrcFolder, strFolderName ");
                Query.Append("FROM FooFolders;");
                Query.Append("DROP TABLE FooFolders;");
                Query.Append("DROP TABLE FooMd5;");
                
                // The whole script is sent as one string through deleteData; a failure is caught
                // and logged here and is not passed back to the caller.
                oSqlFunc.deleteData(Query.ToString());
            }
            catch (Exception e)
            {
                oUtils.WriteToFile("cUpdator ->Problem in buildIndex " + e.Message);
            }
        }

        /// <summary>
        /// Creates the index css on column SigString of table csi unless an index of that name
        /// already exists, so repeated calls leave the database unchanged.
        /// </summary>
        public void CreateIndexIfNotExists()
        {
            try
            {
                StringBuilder Query = new StringBuilder();

                Query.Append("CREATE ");
                Query.Append("INDEX ");
                Query.Append("IF ");
                Query.Append("NOT ");
                Query.Append("EXISTS ");                
                Query.Append("css");
                Query.Append(" ON ");
                Query.Append("csi");
                Query.Append("( [SigString]);");

                oSqlFunc.deleteData(Query.ToString());
            }
            catch (Exception e)
            {
                oUtils.WriteToFile("cUpdator ->Problem in CreateIndexIfNotExists " + e.Message);
            }
        }

        /// <summary>
        /// This function installes update on software
        /// </summary>  
        
        public void InstallApplicationUpdate(object oDetails, bool boWaitForExit)
        {
            try
            {
                // The cast throws for anything that is not a cUpdateDetails, and the catch below
                // logs that.
                cUpdateDetails sDetails = (cUpdateDetails)oDetails;
                bool WaitForExit = boWaitForExit;

                string FileName = string.Empty;
                string Arguments = string.Empty;
                
                FileName = sDetails.LocalDownloadPath;
                // The downloaded file itself is executed with the /SILENT argument.
                Arguments = "/SILENT";
                System.Diagnostics.Process process = new System.Diagnostics.Process();
                process.StartInfo.FileName = FileName;
                process.StartInfo.Arguments = Arguments;
                // Verb is set only when the OS major version is above 5, that is on Windows Vista
                // and later.
                if (Environment.OSVersion.Version.Major > 5)
                {
                    process.StartInfo.Verb = "open";
                }
                
                
                process.Start();
                // When waiting, the call blocks until the installer exits and then releases the
                // Process object; otherwise it returns right after the start.
                if (WaitForExit)
                {
                    process.WaitForExit();
                    process.Dispose();
                }
            }
            catch (Exception e)
            {
                // Exceptions, such as a missing installer file, are logged with this object's
                // ToString text and are not rethrown.
                oUtils.WriteToFile(string.Format("{0} ,Exception : {1}", this, e.Message));
            }
        }

        /// <summary>
        /// This overload has the single object parameter that ParameterizedThreadStart needs, which
        /// is how InstallUpdates runs a Client installer on its own thread. It never waits for the
        /// installer.
        /// </summary>
        public void InstallApplicationUpdate(object oDetails)
        {
            try
            {
                cUpdateDetails sDetails = (cUpdateDetails)oDetails;
                bool WaitForExit = false;

                string FileName = string.Empty;
                string Arguments = string.Empty;

                FileName = sDetails.LocalDownloadPath;
                Arguments = "/SILENT";

                System.Diagnostics.Process process = new System.Diagnostics.Process();
                process.StartInfo.FileName = FileName;
                process.StartInfo.Arguments = Arguments;
                if (Environment.OSVersion.Version.Major > 5)
                {
                    process.StartInfo.Verb = "open";
                }


                process.Start();
                if (WaitForExit)
                {
                    process.WaitForExit();
                    process.Dispose();
                }
            }
            catch (Exception e)
            {
                oUtils.WriteToFile(string.Format("{0} ,Exception : {1}", this, e.Message));
            }

        }
        /// <summary>
        /// Installs new database
        /// </summary>    
        public bool InstallCompleteDatabase(cUpdateDetails oCompleteDbDetails)
        {
            try
            {

                string DataBaseFilePath = oCompleteDbDetails.LocalDownloadPath;
                string DatabaseFolderPath = oUtils.GetDatabasePath();

                // When the downloaded archive is missing, nothing is touched and the method still
                // returns true from its last line.
                if (File.Exists(DataBaseFilePath))
                {
                    // The archive extracts straight into the live database folder using the shared
                    // sArchivePassword.
                    if (oUnRar.ExtractArchive(DataBaseFilePath, DatabaseFolderPath, sArchivePassword))
                    {
                        // Any .apkg files left in the folder are deleted after extraction.
                        foreach (string sFile in Directory.GetFiles(DatabaseFolderPath, "*.apkg"))
                        {
                            File.Delete(sFile);
                        }

                        // Each .dbf whose name does not begin with '.' is renamed to database.dbf,
                        // replacing the previous one. If several files qualify, the last one
                        // enumerated ends up as database.dbf.
                        foreach (string sDbfFile in Directory.GetFiles(DatabaseFolderPath, "*.dbf"))
                        {
                            try
                            {
                                if (!Path.GetFileNameWithoutExtension(sDbfFile).StartsWith("."))
                                {
                                    string sDesitinationFile = Path.Combine(DatabaseFolderPath, "database.dbf");
                                    if (File.Exists(sDesitinationFile))
                                    {
                                        File.Delete(sDesitinationFile);
                                    }
                                    File.Move(sDbfFile, sDesitinationFile);
                                }
                            }
                            catch (Exception e)
                            {
                                // A failure on one file is logged and the loop moves on; it does
                                // not change the true result.
                                oUtils.WriteToFile(string.Format("Exception:{0}", e.Message));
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
            catch (Exception e)
            {
                oUtils.WriteToFile(string.Format("cUpdator->Exception in CompleteDatabaseInstall {0}", e.Message));
                return false;
            }
            return true;
        }
        #endregion



        internal bool WHITELISTUPDATES(cUpdateDetails oCompleteDbDetails)
        {
            bool block = false;
            try
            {
                // Installs when the offered version is higher than the stored SafeDBVersion or
                // when the whitelist file is missing. With a stored 10, an offered 11 installs,
                // while an offered 10 with the file present is skipped.
                if (oCompleteDbDetails.UpdateVersion > cGlobal.oConfig.SafeDBVersion || !File.Exists(cGlobal.sWhiteListDBFilePath))
                {
                    if (File.Exists(oCompleteDbDetails.LocalDownloadPath))
                    {
                        // Makes sure a 'safe' folder exists under the common application data path
                        // before the copy.
                        string qStrYaraPath = oUtils.getCommonAppDataApplicationPath_ASP() + "safe";
                        if (!Directory.Exists(qStrYaraPath))
                        {
                            Directory.CreateDirectory(qStrYaraPath);
                        }

                        // The download overwrites the whitelist file and is then deleted; only
                        // after both steps succeed is the new version stored in the configuration.
                        File.Copy(oCompleteDbDetails.LocalDownloadPath, cGlobal.sWhiteListDBFilePath,true);
                        File.Delete(oCompleteDbDetails.LocalDownloadPath);
                        cGlobal.oConfig.SafeDBVersion = oCompleteDbDetails.UpdateVersion;
                    }
                }
                // true is returned whenever no exception occurs, including when nothing was
                // installed or the download was absent.
                block = true;
            }
            catch (Exception e)
            {
                oUtils.WriteToFile(string.Format("cUpdator->Exception in WHITELISTUPDATES {0}", e.Message));
                block = false;
            }
            return block;
        }
        internal bool YARAUPDATES(cUpdateDetails oCompleteDbDetails)
        {
            bool block = false;
            try
            {
                // Uses the same rule as the whitelist handler, checked against YARAVersion and the
                // rules file path.
                if (oCompleteDbDetails.UpdateVersion > cGlobal.oConfig.YARAVersion || !File.Exists(cGlobal.sYaraRulesFilePath))
                {
                    if (File.Exists(oCompleteDbDetails.LocalDownloadPath))
                    {
                        // Makes sure a 'Yara' folder exists under the common application data path
                        // before the copy.
                        string qStrYaraPath = oUtils.getCommonAppDataApplicationPath_ASP() + "Yara";
                        if (!Directory.Exists(qStrYaraPath))
                        {
                            Directory.CreateDirectory(qStrYaraPath);
                        }

                        File.Copy(oCompleteDbDetails.LocalDownloadPath, cGlobal.sYaraRulesFilePath,true);
                        File.Delete(oCompleteDbDetails.LocalDownloadPath);
                        // The version is recorded only after the rules file has been replaced and
                        // the download removed.
                        cGlobal.oConfig.YARAVersion = oCompleteDbDetails.UpdateVersion;
                    }
                }
                block = true;
            }
            catch (Exception e)
            {
                oUtils.WriteToFile(string.Format("cUpdator->Exception in YARAUPDATES {0}", e.Message));
                block = false;
            }
            return block;
        }
        internal bool FIXDBUPDATES(cUpdateDetails sUpdateDetails)
        {
            bool FirstTime = false;
            try
            {
                // Extraction and naming follow the incremental path in InstallUpdates: the archive
                // unpacks beside the download, and the table file takes UpdateName's base name
                // with .dbf.
                string sExtractionpath = Path.GetDirectoryName(sUpdateDetails.LocalDownloadPath);
                string sDbfName = Path.GetFileNameWithoutExtension(sUpdateDetails.UpdateName) + ".dbf";

                if (File.Exists(Path.Combine(sExtractionpath, sDbfName)))
                {
                    File.Delete(Path.Combine(sExtractionpath, sDbfName));
                }

                if (!this.oUnRar.ExtractArchive(sUpdateDetails.LocalDownloadPath, sExtractionpath, sArchivePassword))
                {
                    return FirstTime = false;
                }

                string sError = string.Empty;

                this.oUpdateInstall.InitialzeConnection(Path.Combine(sExtractionpath, sDbfName), Path.Combine(cGlobal.sDbFolderPath, EnumUtils.DBFileNameValueOf(cEnums.eDbType.Spyware)));

                // Prepares the FilePathFIX table through CreateTableInCompDB before anything is
                // inserted.
                oUpdateInstall.CreateTableInCompDB<string>(cEnums.eDbType.FilePathFIX);


                // The startup path dictionary is emptied, when it exists, before the insert and
                // commit, so it carries nothing from an earlier call into them.
                if (_ldicStartUpPaths != null)
                {
                    _ldicStartUpPaths.Clear();
                }

                oUpdateInstall.InsertStringIncUpdate(cEnums.eDbType.FilePathFIX, out sError, ref _ldicStartUpPaths, ref _ldicStartUpPathsExtra);

                // Unlike the incremental path in InstallUpdates, this table is committed at once
                // rather than after the loop.
                oUpdateInstall.CommitDataInMainDbString(cEnums.eDbType.FilePathFIX, ref _ldicStartUpPaths);

                // The extraction folder is removed only when this entry is the last object in
                // LsUpdates, as in InstallUpdates.
                if (Directory.Exists(sExtractionpath) && sUpdateDetails == this.LsUpdates[this.LsUpdates.Count - 1])
                {
                    Directory.Delete(sExtractionpath, true);
                }

                FirstTime = true;
            }
            catch (Exception e)
            {
                oUtils.WriteToFile(string.Format("cUpdator->Exception in ValkyrieFIXDBUPDATES {0}", e.Message));
                FirstTime = false;
            }
            return FirstTime;
        }

        /// <summary>
        /// Records the installed database's date and makes the next update check ask from the new version.
        /// The scan's signature caches are made again from the installed tables (SerializeAllDatabases),
        /// so the next scan reads them.
        /// </summary>
        private bool UpdateDatabaseInfo()
        {
            cGlobal.DATABASE_DATE = dbVersionDate;
            // currentUpdateVersion is the value GetDatabaseVersionDetails set in InstallUpdates
            // just before this call.
            updateParams = oUtils.GetUpdateParamsBasic(applicationId, productName, currentUpdateVersion);
            SerializeAllDatabases();
            // Returns true once serialization completes; an exception from SerializeAllDatabases
            // reaches the catch in InstallUpdates, which returns false.
            return true;
        }

        /// <summary>
        /// The body is empty, so progress reports routed here have no effect.
        /// </summary>
        void ProgressChanged(cProgressArgs args)
        {
        }
    }

}
