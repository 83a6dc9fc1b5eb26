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
            int iBufferSize = 1024 * 1000;
            long iExistLen = 0;
            if (System.IO.File.Exists(sDestinationPath))
            {
                System.IO.FileInfo fileinfo = new System.IO.FileInfo(sDestinationPath);
                iExistLen = fileinfo.Length;
            }

            System.IO.FileStream saveFileStream;

            if (iExistLen > 0)
            {
                saveFileStream = new System.IO.FileStream(sDestinationPath, System.IO.FileMode.Append, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);
            }
            else
            {
                saveFileStream = new System.IO.FileStream(sDestinationPath, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);
            }
            System.Net.HttpWebRequest httpReq = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(sSourceURL);
            httpReq.AddRange((int)iExistLen);
            System.Net.HttpWebResponse httpRes = (System.Net.HttpWebResponse)httpReq.GetResponse();
            System.IO.Stream resStream = httpRes.GetResponseStream();
            iFileSize = httpRes.ContentLength;
            int readSize;

            byte[] buffer = new byte[iBufferSize];                 

            while ((readSize = resStream.Read(buffer, 0, buffer.Length)) > 0)
            {
                saveFileStream.Write(buffer, 0, readSize);
            }            

            saveFileStream.Close();
        }
        /// <summary>
        /// This function gets the static HTML of the URL specifed 
        /// </summary>
        public bool DownloadWebPage(string Url, out string PageContent, bool isEncoded = false)
        {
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
                return true;
            }
            catch (Exception ex)
            {
                // Error
                PageContent = ex.ToString();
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
                bool FirstTime = false;
                bool boUpdateRequired = false;
                foreach (cUpdateDetails sUpdateDetails in this.LsUpdates)
                {                    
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
                    if (this.nRtKdseKhN != null && this._RaiseEvents)
                    {
                        this.nRtKdseKhN(cResourceManager.LoadString("Installing"),true);
                    }
                    if (sUpdateDetails.UpdateType == (int)cEnums.eUpdateType.Client || sUpdateDetails.UpdateType == (int)cEnums.eUpdateType.ClientMinor) //Software update ...silent
                    {
                        if (sUpdateDetails.UpdateType == (int)cEnums.eUpdateType.Client)
                        {
                            Thread TheradInstall = new Thread(new ParameterizedThreadStart(InstallApplicationUpdate));
                            TheradInstall.Start(sUpdateDetails);
                            
                            Application.Exit();
                        }
                        else
                        {
                            InstallApplicationUpdate(sUpdateDetails,true);
                        }

                        return true;
                    }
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

                    string sExtractionpath = sUpdateDetails.LocalDownloadPath.Substring(0,sUpdateDetails.LocalDownloadPath.LastIndexOf("\\"));
                    string sDbfName = Path.GetFileNameWithoutExtension(sUpdateDetails.UpdateName) + ".dbf";

                    if(File.Exists(Path.Combine(sExtractionpath,sDbfName)))
                    {
                        File.Delete(Path.Combine(sExtractionpath,sDbfName));
                    }


                    if (!this.oUnRar.ExtractArchive(sUpdateDetails.LocalDownloadPath, sExtractionpath, Ev3KrgokZQ))
                    {
                        boUpdateRequired = false;
                        return false;
                    }
                    
                    string sError = string.Empty;
                    
                    this.oUpdateInstall.InitialzeConnection(Path.Combine(sExtractionpath, sDbfName), Path.Combine(cGlobal.sDbFolderPath, EnumUtils.DBFileNameValueOf(cEnums.eDbType.Spyware)));
                                        

                    if (FirstTime == false)
                    {
                        oUpdateInstall.LoadSafeTableDataString(cEnums.eDbType.SafeCookies, ref uZtKnRMfJ1);
                        oUpdateInstall.LoadSafeTableDataString(cEnums.eDbType.SafeReg, ref j0GKUevq2X);
                        
                        oUpdateInstall.LoadSafeTableDataCRC(cEnums.eDbType.SafeMd5, ref mcwKQEGavp);
                        oUpdateInstall.LoadSafeTableDataCRC(cEnums.eDbType.SafeSign, ref bOgKaUcb05);
                        oUpdateInstall.LoadSafeTableDataCRC(cEnums.eDbType.SafeFilePaths, ref F8PK1qUN9h);
                        oUpdateInstall.LoadSafeTableDataCRC(cEnums.eDbType.SafeFolders, ref sFhK2hm5Nn);
                        oUpdateInstall.LoadSafeTableDataCRC(cEnums.eDbType.SafeDigSign, ref NOXK5eTeHW);
                        oUpdateInstall.LoadSafeTableDataCRC(cEnums.eDbType.SafeSetupSign, ref liZKipItNk);
                        oUpdateInstall.LoadSafeTableDataString(cEnums.eDbType.SafeStrSetupSign, ref eAUKL9BBW7);

                        FirstTime = true;
                    }

                    //Load Data from spyware database

                    oUpdateInstall.InsertSpywareMaster(cEnums.eDbType.SpywareMaster, out sError);

                    oUpdateInstall.InsertCRCIncUpdate(cEnums.eDbType.Md5, out sError, ref mkdKvbiRCE, ref mcwKQEGavp);
                    oUpdateInstall.InsertCRCIncUpdate(cEnums.eDbType.FilePaths, out sError, ref NjrKj964cq, ref F8PK1qUN9h);
                    oUpdateInstall.InsertCRCIncUpdate(cEnums.eDbType.FileSignature, out sError, ref PSPKP4OvC2, ref bOgKaUcb05);
                    oUpdateInstall.InsertCRCIncUpdate(cEnums.eDbType.Folders, out sError, ref dXHKoXRq8Z, ref sFhK2hm5Nn);

                    oUpdateInstall.InsertStringIncUpdate(cEnums.eDbType.Registry, out sError, ref dZlKgDbuKF, ref j0GKUevq2X);
                    oUpdateInstall.InsertStringIncUpdate(cEnums.eDbType.Cookies, out sError, ref sGbKCAVGwF, ref uZtKnRMfJ1);

                    oUpdateInstall.InsertCRCIncUpdate(cEnums.eDbType.DigSign, out sError, ref DifKM0TLZt, ref NOXK5eTeHW);
                    oUpdateInstall.InsertCRCIncUpdate(cEnums.eDbType.SetupSign, out sError, ref BV7Ke9OT0u, ref liZKipItNk);
                    oUpdateInstall.InsertStringIncUpdate(cEnums.eDbType.StrSetupSign, out sError, ref OMwKYadYNU, ref eAUKL9BBW7);

                    oUpdateInstall.InsertCRCIncUpdateSafe(cEnums.eDbType.SafeMd5, out sError, ref mcwKQEGavp);
                    oUpdateInstall.InsertCRCIncUpdateSafe(cEnums.eDbType.SafeFilePaths, out sError, ref F8PK1qUN9h);
                    oUpdateInstall.InsertCRCIncUpdateSafe(cEnums.eDbType.SafeSign, out sError, ref bOgKaUcb05);
                    oUpdateInstall.InsertCRCIncUpdateSafe(cEnums.eDbType.SafeFolders, out sError, ref sFhK2hm5Nn);

                    oUpdateInstall.InsertStringIncUpdateSafe(cEnums.eDbType.SafeReg, out sError, ref j0GKUevq2X);
                    oUpdateInstall.InsertStringIncUpdateSafe(cEnums.eDbType.SafeCookies, out sError, ref uZtKnRMfJ1);

                    oUpdateInstall.InsertCRCIncUpdateSafe(cEnums.eDbType.SafeDigSign, out sError, ref NOXK5eTeHW);
                    oUpdateInstall.InsertCRCIncUpdateSafe(cEnums.eDbType.SafeSetupSign, out sError, ref liZKipItNk);
                    oUpdateInstall.InsertStringIncUpdateSafe(cEnums.eDbType.SafeStrSetupSign, out sError, ref eAUKL9BBW7);

                    oUpdateInstall.InsertDatabaseDetail(out sError);
                    if (Directory.Exists(sExtractionpath))
                    {
                        Directory.Delete(sExtractionpath, true);
                    }

                    boUpdateRequired = true;
                }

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

                if (this.LsUpdates.Count(x => (x.UpdateType == (int)cEnums.eUpdateType.Database || x.UpdateType == (int)cEnums.eUpdateType.AplicationLibrary)) > 0)
                {
                    oUpdateInstall.CommitDataInMainDbCrc(cEnums.eDbType.Md5, ref mkdKvbiRCE);
                    oUpdateInstall.CommitDataInMainDbCrc(cEnums.eDbType.Folders, ref dXHKoXRq8Z);
                    oUpdateInstall.CommitDataInMainDbCrc(cEnums.eDbType.FileSignature, ref PSPKP4OvC2);
                    oUpdateInstall.CommitDataInMainDbCrc(cEnums.eDbType.FilePaths, ref NjrKj964cq);
                    oUpdateInstall.CommitDataInMainDbString(cEnums.eDbType.Cookies, ref sGbKCAVGwF);
                    oUpdateInstall.CommitDataInMainDbString(cEnums.eDbType.Registry, ref dZlKgDbuKF);
                    oUpdateInstall.CommitDataInMainDbCrc(cEnums.eDbType.DigSign, ref DifKM0TLZt);
                    oUpdateInstall.CommitDataInMainDbCrc(cEnums.eDbType.SetupSign, ref BV7Ke9OT0u);
                    oUpdateInstall.CommitDataInMainDbString(cEnums.eDbType.StrSetupSign, ref OMwKYadYNU);

                    //////////////////////////
                    oUpdateInstall.CommitDataInMainDbCrc(cEnums.eDbType.SafeMd5, ref mcwKQEGavp);
                    oUpdateInstall.CommitDataInMainDbCrc(cEnums.eDbType.SafeFilePaths, ref F8PK1qUN9h);
                    oUpdateInstall.CommitDataInMainDbCrc(cEnums.eDbType.SafeSign, ref bOgKaUcb05);
                    oUpdateInstall.CommitDataInMainDbCrc(cEnums.eDbType.SafeFolders, ref sFhK2hm5Nn);
                    oUpdateInstall.CommitDataInMainDbString(cEnums.eDbType.SafeCookies, ref uZtKnRMfJ1);
                    oUpdateInstall.CommitDataInMainDbString(cEnums.eDbType.SafeReg, ref j0GKUevq2X);
                    oUpdateInstall.CommitDataInMainDbCrc(cEnums.eDbType.SafeDigSign, ref NOXK5eTeHW);
                    oUpdateInstall.CommitDataInMainDbCrc(cEnums.eDbType.SafeSetupSign, ref liZKipItNk);
                    oUpdateInstall.CommitDataInMainDbString(cEnums.eDbType.SafeStrSetupSign, ref eAUKL9BBW7);
                    //////////////////////////
                }

                if (this.LsUpdates.Count() == 1)
                {
                    if (this.LsUpdates.Count(x=> x.UpdateType == (int)cEnums.eUpdateType.IEHelper || x.UpdateType == (int)cEnums.eUpdateType.BHOHelper) > 0)
                    {
                        return boUpdateRequired;
                    }
                }

                buildIndex();

                if(boUpdateRequired)
                {
                    GetDatabaseVersionDetails(out Q8FVzLTAQy, out sZ7KD9XBGa);
                    cGlobal.DATABASE_VERSION = Q8FVzLTAQy;
                    cGlobal.sSpywareMasterVersion = sZ7KD9XBGa;
                    return UpdateDatabaseInfo();
                }
                return boUpdateRequired;
            }
            catch (Exception e)
            {
                oUtils.WriteToFile("cUpdator->InstallUpdates->Exception :" + e.Message);
                return false;
            }

        }

        public void buildIndex()
        {
            try
            {
                StringBuilder Query = new StringBuilder();

                Query.Append("DROP TABLE IF EXISTS md5;");
                Query.Append("DROP TABLE IF EXISTS Folders;");
                Query.Append("VACUUM;");
                Query.Append("CREATE TABLE md5 AS ");
                Query.Append("SELECT CrcMD5, MD5String ");
                Query.Append("FROM foomd5;");
                Query.Append("CREATE TABLE Folders AS ");
                Query.Append("SELECT CrcFolder, strFolderName ");
                Query.Append("FROM FooFolders;");
                Query.Append("DROP TABLE FooFolders;");
                Query.Append("DROP TABLE FooMd5;");
                
                oSqlFunc.deleteData(Query.ToString());
            }
            catch (Exception e)
            {
                oUtils.WriteToFile("cUpdator ->Problem in buildIndex " + e.Message);
            }
        }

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
                cUpdateDetails sDetails = (cUpdateDetails)oDetails;
                bool WaitForExit = boWaitForExit;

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

                if (File.Exists(DataBaseFilePath))
                {
                    if (oUnRar.ExtractArchive(DataBaseFilePath, DatabaseFolderPath, Ev3KrgokZQ))
                    {
                        foreach (string sFile in Directory.GetFiles(DatabaseFolderPath, "*.apkg"))
                        {
                            File.Delete(sFile);
                        }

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
                if (oCompleteDbDetails.UpdateVersion > cGlobal.oConfig.SafeDBVersion || !File.Exists(cGlobal.sWhiteListDBFilePath))
                {
                    if (File.Exists(oCompleteDbDetails.LocalDownloadPath))
                    {
                        string qStrYaraPath = oUtils.getCommonAppDataApplicationPath_ASP() + "safe";
                        if (!Directory.Exists(qStrYaraPath))
                        {
                            Directory.CreateDirectory(qStrYaraPath);
                        }

                        File.Copy(oCompleteDbDetails.LocalDownloadPath, cGlobal.sWhiteListDBFilePath,true);
                        File.Delete(oCompleteDbDetails.LocalDownloadPath);
                        cGlobal.oConfig.SafeDBVersion = oCompleteDbDetails.UpdateVersion;
                    }
                }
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
                if (oCompleteDbDetails.UpdateVersion > cGlobal.oConfig.YARAVersion || !File.Exists(cGlobal.sYaraRulesFilePath))
                {
                    if (File.Exists(oCompleteDbDetails.LocalDownloadPath))
                    {
                        string qStrYaraPath = oUtils.getCommonAppDataApplicationPath_ASP() + "Yara";
                        if (!Directory.Exists(qStrYaraPath))
                        {
                            Directory.CreateDirectory(qStrYaraPath);
                        }

                        File.Copy(oCompleteDbDetails.LocalDownloadPath, cGlobal.sYaraRulesFilePath,true);
                        File.Delete(oCompleteDbDetails.LocalDownloadPath);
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
                string sExtractionpath = sUpdateDetails.LocalDownloadPath.Substring(0, sUpdateDetails.LocalDownloadPath.LastIndexOf("\\"));
                string sDbfName = Path.GetFileNameWithoutExtension(sUpdateDetails.UpdateName) + ".dbf";

                if (File.Exists(Path.Combine(sExtractionpath, sDbfName)))
                {
                    File.Delete(Path.Combine(sExtractionpath, sDbfName));
                }

                if (!this.oUnRar.ExtractArchive(sUpdateDetails.LocalDownloadPath, sExtractionpath, Ev3KrgokZQ))
                {
                    return FirstTime = false;
                }

                string sError = string.Empty;

                this.oUpdateInstall.InitialzeConnection(Path.Combine(sExtractionpath, sDbfName), Path.Combine(cGlobal.sDbFolderPath, EnumUtils.DBFileNameValueOf(cEnums.eDbType.Spyware)));

                oUpdateInstall.CreateTableInCompDB<string>(cEnums.eDbType.FilePathFIX);


                if (OQ6K97jNas != null)
                {
                    OQ6K97jNas.Clear();
                }

                oUpdateInstall.InsertStringIncUpdate(cEnums.eDbType.FilePathFIX, out sError, ref OQ6K97jNas, ref AekKu01ED3);

                oUpdateInstall.CommitDataInMainDbString(cEnums.eDbType.FilePathFIX, ref OQ6K97jNas);

                if (Directory.Exists(sExtractionpath))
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

        void ProgressChanged(cProgressArgs args)
        {
        }
    }

}
