/*
 * Checks a downloaded INI update descriptor for a newer application build and for several kinds of
 * database update, and fills the shared LsUpdates list that later download steps work through.
 * CheckForUpdate gets the INI text from GetLastModifiedIniDetails or by polling the URLs that
 * oUtils supplies. It writes that text, lowercased, to a fixed ToolUpdtDetails file in the
 * application data folder and reads every setting back from that file through IniReadValue. A
 * newer application version takes precedence: only the installer entry is queued and the database
 * checks are skipped. CheckForUpdate_SafeDBWork and ReadPhoneSection read the same file, so they
 * rely on a check having written it first.
 */
using ScanEngine.Core;
using ScanEngine.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows.Forms;

namespace ScanEngine.Updator
{
    public partial class cUpdator
    {
        /// <summary>
        /// Returns a status that summarises what was queued in LsUpdates. UpdateInitalizedEvent and
        /// UpdateFinishedEvent fire only when bRaiseEvents is true and a handler is attached. Any
        /// exception is logged and reported as ConnectionError, including a malformed value in the
        /// descriptor.
        /// </summary>
        public cEnums.eUpdateStatus CheckForUpdate(bool bRaiseEvents, cEnums.eCheckForUpdateType eCheckUpdateType)
        {
            try
            {
                // Tells listeners that the check has started, before any network access.
                if (this.UpdateInitalizedEvent != null & bRaiseEvents)
                {
                    this.UpdateInitalizedEvent(cResourceManager.LoadString(cGlobal.SAAA_VERIFING_DOWNLOADED_FILE), true);
                }

                // Clears the list so that entries from an earlier check are not queued a second
                // time.
                LsUpdates.Clear();
                // Reads the installed database version, which becomes part of the query string
                // appended to every update URL.
                GetDatabaseVersionDetails(out currentUpdateVersion, out dbVersionDate);
                updateParams = oUtils.GetUpdateParamsBasic(applicationId, productName, currentUpdateVersion);
                string sIniDetails = string.Empty;
                List<string> LsUrls = oUtils.GetUpdateUrlCollection(eCheckUpdateType);
                // A successful result here supplies the INI text and skips the network polling
                // completely.
                bool bIniFoundstatus = GetLastModifiedIniDetails(out sIniDetails);
                if (!bIniFoundstatus)
                {
                    // Each round tries every URL in order and stops at the first successful
                    // download. A failed round sleeps for INI_REFETCH_INTERVAL, and that includes
                    // the last round. For example, with a try count of 3 and two URLs, a total
                    // failure makes six requests and sleeps three times.
                    for (int intTryCount = 0; intTryCount < cGlobal.UPDATE_URL_TRY_COUNT; intTryCount++)
                    {
                        foreach (string sUpdateUrl in LsUrls)
                        {
                            if (DownloadWebPage(sUpdateUrl + updateParams, out sIniDetails, false))
                            {
                                // Keeps only the latest success, which records which URL answered,
                                // the text it returned and when.
                                LsLastUpdateCheckedStatus.Clear();
                                LsLastUpdateCheckedStatus.Add(new cUpdateAvaiableDetails() { isIniChecked = true, IniFoundFromURL = sUpdateUrl, IniDetails = sIniDetails, LastCheckTime = DateTime.Now });
                                bIniFoundstatus = true;
                                break;
                            }
                        }
                        if (bIniFoundstatus)
                        {
                            break;
                        }
                        Thread.Sleep(cGlobal.INI_REFETCH_INTERVAL);
                    }
                }
                // Every round failed, so nothing is written to disk and the check ends as a
                // connection error.
                if (!bIniFoundstatus)
                {
                    if (this.UpdateFinishedEvent != null & bRaiseEvents)
                    {
                        this.UpdateFinishedEvent(cResourceManager.LoadString(cGlobal.SAAA_CONNECTION_ERROR), true, false);
                    }
                    return cEnums.eUpdateStatus.ConnectionError;
                }

                string sIniUpdateTempFileNameFpath;
                // The file path is fixed, and FileMode.Create truncates it, so each check replaces
                // the previous descriptor.
                sIniUpdateTempFileNameFpath = Path.Combine(oUtils.getAppDataApplicationPath(), "ToolUpdtDetails");

                FileStream fs = new FileStream(sIniUpdateTempFileNameFpath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                StreamWriter sw = new StreamWriter(fs);
                // Values as well as keys are lowercased, so URLs, hashes and version strings are
                // read back in lowercase.
                sw.Write(sIniDetails.ToLower());
                sw.Close();
                fs.Close();
                int nIniStatusSet = 0;
                // When this key parses to exactly 1, the whole check is handed to
                // CheckForUpdate_old. A missing or non-numeric value continues with the logic
                // below.
                if (int.TryParse(cWin32APIs.IniReadValue("STSetINI", "uNl2vJXnymvBk", sIniUpdateTempFileNameFpath), out nIniStatusSet) && nIniStatusSet == 1)
                {
                    return CheckForUpdate_old(bRaiseEvents);
                }

                //1. Check for trynow  offers
                try
                {
                    // The offer links are stored on a shared object, and a failure to read them is
                    // ignored so it never stops the update check.
                    CUtils.oTryNowOffers.YARA_INI = cWin32APIs.IniReadValue("Websites", "YaraLink", sIniUpdateTempFileNameFpath);
                    CUtils.oTryNowOffers.TryNowOffer1 = cWin32APIs.IniReadValue("Websites", "TryNowOffer1", sIniUpdateTempFileNameFpath);
                    CUtils.oTryNowOffers.TryNowOffer2 = cWin32APIs.IniReadValue("Websites", "TryNowOffer2", sIniUpdateTempFileNameFpath);
                    CUtils.oTryNowOffers.TryNowOffer3 = cWin32APIs.IniReadValue("Websites", "TryNowOffer3", sIniUpdateTempFileNameFpath);
                    CUtils.oTryNowOffers.TryNowOffer4 = cWin32APIs.IniReadValue("Websites", "TryNowOffer4", sIniUpdateTempFileNameFpath);
                }
                catch (Exception)
                { }

                //2. Check for new major app version
                string sAppVersion = string.Empty;
                sAppVersion = cWin32APIs.IniReadValue("FullApplication", "Version", sIniUpdateTempFileNameFpath);
                Version AppCurrentVersion = new Version(cGlobal.GetApplicationVersion());
                Version LatestAppVersion = new Version(string.IsNullOrEmpty(sAppVersion) ? "1.0.0.0" : sAppVersion);
                // The phone details are read whatever the version comparison decides.
                PhoneDetails = ReadPhoneSection(sIniUpdateTempFileNameFpath);
                if (LatestAppVersion > AppCurrentVersion)
                {
                    cGlobal.IsNewAppUpdateAvailable = true;
                    cUpdateDetails FullAppUpdateDetails = new cUpdateDetails();
                    FullAppUpdateDetails.UpdateUrl = cWin32APIs.IniReadValue("FullApplication", "UpdateUrl", sIniUpdateTempFileNameFpath);
                    // Convert.ToInt32 throws on text that is not an integer, which sends the whole
                    // check to the outer catch.
                    FullAppUpdateDetails.TotalSize = Convert.ToInt32(cWin32APIs.IniReadValue("FullApplication", "TotalSize", sIniUpdateTempFileNameFpath));
                    FullAppUpdateDetails.UpdateSha1 = Convert.ToString(cWin32APIs.IniReadValue("FullApplication", "SHAVersion", sIniUpdateTempFileNameFpath));
                    FullAppUpdateDetails.OpenInBrowser = Convert.ToInt32(cWin32APIs.IniReadValue("FullApplication", "OpenInBrowser", sIniUpdateTempFileNameFpath));
                    int nIsMandatoryUpdate = 0;
                    // IsMandatoryUpdate uses TryParse, so a missing or bad value simply means the
                    // update is not mandatory.
                    int.TryParse(cWin32APIs.IniReadValue("FullApplication", "IsMandatoryUpdate", sIniUpdateTempFileNameFpath), out nIsMandatoryUpdate);
                    FullAppUpdateDetails.IsMandatoryUpdate = nIsMandatoryUpdate;
                    FullAppUpdateDetails.UpdateType = (int)cEnums.eUpdateType.FullApplicationinstaller;
                    FullAppUpdateDetails.Secquence = 1;

                    // Keeps the text after the last slash as the file name. For example,
                    // ".../pkg/setup.exe" gives "setup.exe". A URL without a slash gives
                    // LastIndexOf -1 and so the whole string.
                    string filename = Path.GetFileName(FullAppUpdateDetails.UpdateUrl.Substring(FullAppUpdateDetails.UpdateUrl.LastIndexOf("/") + 1));
                    // Creates the local folder before the download path is built inside it.
                    if (!Directory.Exists(localSavePath))
                    {
                        Directory.CreateDirectory(localSavePath);
                    }
                    FullAppUpdateDetails.LocalDownloadPath = Path.Combine(localSavePath, filename);
                    FullAppUpdateDetails.UpdateName = filename;
                    LsUpdates.Add(FullAppUpdateDetails);
                    FullAppUpdateDetails = null;
                }
                else
                {
                    // Database updates are looked for only when no newer application build exists.
                    cGlobal.IsNewAppUpdateAvailable = false;
                    int intIsDbMergingUsedStatus = 0;
                    // TryParse leaves 0 when the flag is missing or not numeric, which turns this
                    // kind of update off.
                    int.TryParse(cWin32APIs.IniReadValue("STUseMergeUpdation", "CehckNewSafeDB", sIniUpdateTempFileNameFpath), out intIsDbMergingUsedStatus);

                    //3. Check for DB updates
                    //3.1. Check for full merged DB update
                    if ((intIsDbMergingUsedStatus > 0 && Convert.ToInt32(cWin32APIs.IniReadValue("STUseMergeUpdation", "FULDBVersion", sIniUpdateTempFileNameFpath)) > cGlobal.DATABASE_VERSION))
                    {
                        // The && short-circuits, so FULDBVersion is parsed only when the flag is
                        // on. The merged package is queued only when its version is above
                        // DATABASE_VERSION, with sequence 1.
                        cUpdateDetails FullMergedDbDetails = GetDetailsFromINI("STUseMergeUpdation", sIniUpdateTempFileNameFpath, cEnums.eUpdateType.CompleteDatabase, 0, 1);
                        LsUpdates.Add(FullMergedDbDetails);
                    }

                    //3.2. Check for DB upateUrl
                    try
                    {
                        int intIsNormalDbUpdateMergeUsedstatus = 0;
                        int.TryParse(cWin32APIs.IniReadValue("STFullDBUpdate", "CehckNewSafeDB", sIniUpdateTempFileNameFpath), out intIsNormalDbUpdateMergeUsedstatus);
                        if (intIsNormalDbUpdateMergeUsedstatus > 0)
                        {
                            // A non-integer FULDBVersion throws here, and the catch below then
                            // skips the stand-alone update.
                            Convert.ToInt32(cWin32APIs.IniReadValue("STFullDBUpdate", "FULDBVersion", sIniUpdateTempFileNameFpath));
                            cUpdateDetails StandAloneDbUpdate = GetDetailsFromINI("STFullDBUpdate", sIniUpdateTempFileNameFpath, cEnums.eUpdateType.OptionalUpdate, 0, 1);
                            // The update is queued only when CheckDownloadedUpdate returns false.
                            // Any leftover file is deleted first so the download does not start
                            // from stale data.
                            if (!CheckDownloadedUpdate(StandAloneDbUpdate))
                            {
                                try
                                {
                                    if (File.Exists(StandAloneDbUpdate.LocalDownloadPath)) File.Delete(StandAloneDbUpdate.LocalDownloadPath);
                                }
                                catch (Exception ex)
                                {
                                    // A failed delete is only logged, and the update is still
                                    // queued.
                                    oUtils.WriteToFile("Exception in deleting old full update" + ex);
                                }
                                LsUpdates.Add(StandAloneDbUpdate);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        oUtils.WriteToFile("Exception in checking db sAlone update: " + ex);
                    }

                    //3.2. Check for YARA updates
                    try
                    {
                        int intYaraExcUsedStatus = 0;
                        int.TryParse(cWin32APIs.IniReadValue("STUseYaraUpdation", "CehckNewSafeDB", sIniUpdateTempFileNameFpath), out intYaraExcUsedStatus);
                        if (intYaraExcUsedStatus > 0)
                        {
                            int newYARAVersion = Convert.ToInt32(cWin32APIs.IniReadValue("STUseYaraUpdation", "FULDBVersion", sIniUpdateTempFileNameFpath));
                            // Copies the configured YARA version into the global before comparing
                            // against it.
                            cGlobal.DATABASE_YARA_VERSION = cGlobal.oConfig.YARAVersion;
                            // The update is queued either when the server version is newer or when
                            // the rules file is missing, so a deleted rules file is fetched again
                            // even at the same version.
                            if (newYARAVersion > cGlobal.oConfig.YARAVersion || !File.Exists(cGlobal.sYaraRulesFilePath))
                            {
                                cUpdateDetails StandAloneDbUpdate = GetDetailsFromINI("STUseYaraUpdation", sIniUpdateTempFileNameFpath, cEnums.eUpdateType.YaraUpdate, 0, 1);
                                try
                                {
                                    if (File.Exists(StandAloneDbUpdate.LocalDownloadPath)) File.Delete(StandAloneDbUpdate.LocalDownloadPath);
                                }
                                catch (Exception ex)
                                {
                                    oUtils.WriteToFile("Exception in deleting old full update" + ex);
                                }
                                LsUpdates.Add(StandAloneDbUpdate);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        oUtils.WriteToFile("Exception in checking db sAlone update: " + ex);
                    }

                    //3.3. Check for Safe DB updates
                    try
                    {
                        int intSafeDbUpdateMergStatus = 0;
                        int.TryParse(cWin32APIs.IniReadValue("STUseSafeDBUpdation", "CehckNewSafeDB", sIniUpdateTempFileNameFpath), out intSafeDbUpdateMergStatus);
                        if (intSafeDbUpdateMergStatus > 0)
                        {
                            int newSafeDbVersion = Convert.ToInt32(cWin32APIs.IniReadValue("STUseSafeDBUpdation", "FULDBVersion", sIniUpdateTempFileNameFpath));
                            // Follows the YARA pattern: the global records the configured version,
                            // and a missing whitelist file forces the download.
                            cGlobal.DATABASE_SAFE_VERSION = cGlobal.oConfig.SafeDBVersion;
                            if (newSafeDbVersion > cGlobal.oConfig.SafeDBVersion || !File.Exists(cGlobal.sWhiteListDBFilePath))
                            {
                                cUpdateDetails StandAloneDbUpdate = GetDetailsFromINI("STUseSafeDBUpdation", sIniUpdateTempFileNameFpath, cEnums.eUpdateType.SafeDBUpdate, 0, 1);
                                try
                                {
                                    if (File.Exists(StandAloneDbUpdate.LocalDownloadPath)) File.Delete(StandAloneDbUpdate.LocalDownloadPath);
                                }
                                catch (Exception ex)
                                {
                                    oUtils.WriteToFile("Exception in deleting old SafeDB update" + ex);
                                }
                                LsUpdates.Add(StandAloneDbUpdate);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        oUtils.WriteToFile("Exception in checking db sAlone update: " + ex);
                    }

                    //3.4.Check for INC updates
                    int URLcount = 0;
                    // The flag value doubles as the number of incremental entries. Entries are
                    // read by index 1 to N.
                    int.TryParse(cWin32APIs.IniReadValue("STIncSequenceUpdta", "CehckNewSafeDB", sIniUpdateTempFileNameFpath), out URLcount);
                    if (URLcount > 0)
                    {
                        for (int i = 0; i < URLcount; i++)
                        {
                            int URLNumber = i + 1;
                            // The sequence continues after whatever is already queued. For
                            // example, with a merged database and a YARA update in the list (Count
                            // 2), the first incremental entry gets sequence 3.
                            cUpdateDetails NI = GetDetailsFromINI("STIncSequenceUpdta", sIniUpdateTempFileNameFpath, cEnums.eUpdateType.Inc_Merged_Database, URLNumber, LsUpdates.Count + 1);
                            LsUpdates.Add(NI);
                            NI = null;
                        }
                        // Drops every entry whose UpdateType is 0 before the empty-list check.
                        LsUpdates.RemoveAll(x => x.UpdateType == 0);
                        //check for updte counts
                        if (LsUpdates.Count == 0)
                        {
                            if (this.UpdateFinishedEvent != null & bRaiseEvents)
                            {
                                this.UpdateFinishedEvent(cResourceManager.LoadString(cGlobal.SAAA_UPTO_DATE), true, true);
                            }
                            return cEnums.eUpdateStatus.UptoDate;
                        }

                        // Counts the queued entries whose numeric type is not 1, 2 or 3. Only when
                        // that count exceeds MAX_UPDATE_SAME_DAY_COUNT are the MergeUpdateFromDate
                        // settings consulted.
                        if (LsUpdates.Where(x => x.UpdateType != 1 & x.UpdateType != 2 & x.UpdateType != 3).Count() > cGlobal.MAX_UPDATE_SAME_DAY_COUNT)
                        {
                            int nDaysCount = 0;
                            int nMergeStatus = 0;
                            int.TryParse(cWin32APIs.IniReadValue("MergeUpdateFromDate", "CehckNewSafeDB", sIniUpdateTempFileNameFpath), out nMergeStatus);
                            if (nMergeStatus > 0)
                            {
                                // nDaysCount is compared with UpdateVersion, which decides which
                                // incremental entries the merged-from-date package takes the place
                                // of.
                                nDaysCount = Convert.ToInt32(cWin32APIs.IniReadValue("MergeUpdateFromDate", "FULDBVersion", sIniUpdateTempFileNameFpath));
                                // The first type-0 entry above the threshold is replaced in place
                                // by the merged package with sequence 2. Entries below the
                                // threshold are then removed, and an entry equal to the threshold
                                // is kept.
                                int nIndex = LsUpdates.FindIndex(x => x.UpdateType == 0 & x.UpdateVersion > nDaysCount);
                                if (nIndex > -1)
                                {
                                    LsUpdates[nIndex] = GetDetailsFromINI("MergeUpdateFromDate", sIniUpdateTempFileNameFpath, cEnums.eUpdateType.Inc_Merged_Database, 0, 2);
                                    LsUpdates.RemoveAll(x => x.UpdateType == 0 & x.UpdateVersion < nDaysCount);
                                }
                                else
                                {
                                    LsUpdates.RemoveAll(x => x.UpdateType == 0 & x.UpdateVersion > nDaysCount);
                                    // The merged package goes at the end, with the next sequence
                                    // number after the remaining entries.
                                    LsUpdates.Add(GetDetailsFromINI("MergeUpdateFromDate", sIniUpdateTempFileNameFpath, cEnums.eUpdateType.Inc_Merged_Database, 0, LsUpdates.Count+1));
                                }


                            }
                        }

                    }
                    else if (LsUpdates.Count == 0)
                    {
                        if (this.UpdateFinishedEvent != null & bRaiseEvents)
                        {
                            this.UpdateFinishedEvent(cResourceManager.LoadString(cGlobal.SAAA_UPTO_DATE), true, true);
                        }
                        // No incremental entries were listed and no other update was queued, so
                        // the caller is told the database is current.
                        return cEnums.eUpdateStatus.UptoDate;
                    }
                }

                if (LsUpdates.Count > 0)
                {
                    // Only the first entry decides the status. It is the installer exactly when
                    // the application branch ran, because that branch queues nothing else.
                    if (LsUpdates[0].UpdateType == (int)cEnums.eUpdateType.FullApplicationinstaller)
                    {
                        if (LsUpdates[0].OpenInBrowser == 1)
                        {
                            // OpenInBrowser 1 means the installer link is meant to be opened
                            // rather than downloaded, and IsMandatoryUpdate chooses between the
                            // two URL statuses.
                            return LsUpdates[0].IsMandatoryUpdate == 1 ? cEnums.eUpdateStatus.Major_URL_Mandatory : cEnums.eUpdateStatus.Major_URL_Optional;
                        }
                        else
                        {
                            // An optional installer that is downloaded reports the same status as
                            // a database update.
                            return LsUpdates[0].IsMandatoryUpdate == 1 ? cEnums.eUpdateStatus.Major_MSI_Mandatory : cEnums.eUpdateStatus.NewUpdateAvailable;
                        }
                    }
                    else
                    {
                        return cEnums.eUpdateStatus.NewUpdateAvailable;
                    }
                }

            }
            catch (Exception ex)
            {
                // Only the message is logged here, not the stack trace, unlike the inner handlers.
                oUtils.WriteToFile("Exception in UpdateManager.CheckForUpdate:" + ex.Message);
                return cEnums.eUpdateStatus.ConnectionError;
            }
            return cEnums.eUpdateStatus.ConnectionError;
        }

        /// <summary>
        /// Reads the ToolUpdtDetails file left by CheckForUpdate and does not download the
        /// descriptor again. When the safe database is newer, or its file is missing, it downloads
        /// the package and applies it straight away instead of queuing it. Errors are only logged,
        /// and the caller gets no status.
        /// </summary>
        public void CheckForUpdate_SafeDBWork(bool bRaiseEvents, cEnums.eCheckForUpdateType eCheckUpdateType)
        {
            try
            {
                string sIniFileName = Path.Combine(oUtils.getAppDataApplicationPath(), "ToolUpdtDetails");

                //3.3. Check for Safe DB updates
                try
                {
                    int nSafeDbUpdateMergStatus = 0;
                    int.TryParse(cWin32APIs.IniReadValue("STUseSafeDBUpdation", "CehckNewSafeDB", sIniFileName), out nSafeDbUpdateMergStatus);
                    if (nSafeDbUpdateMergStatus > 0)
                    {
                        // A non-integer version throws, and the inner catch logs it without
                        // downloading anything.
                        int nIntNewSafeDbVersion = Convert.ToInt32(cWin32APIs.IniReadValue("STUseSafeDBUpdation", "FULDBVersion", sIniFileName));
                        cGlobal.DATABASE_SAFE_VERSION = cGlobal.oConfig.SafeDBVersion;
                        if (nIntNewSafeDbVersion > cGlobal.oConfig.SafeDBVersion || !File.Exists(cGlobal.sWhiteListDBFilePath))
                        {
                            cUpdateDetails SafeDbUpdate = GetDetailsFromINI("STUseSafeDBUpdation", sIniFileName, cEnums.eUpdateType.SafeDBUpdate, 0, 1);
                            try
                            {
                                if (File.Exists(SafeDbUpdate.LocalDownloadPath)) File.Delete(SafeDbUpdate.LocalDownloadPath);
                            }
                            catch (Exception ex)
                            {
                                oUtils.WriteToFile("Exception in deleting old SafeDB update" + ex);
                            }
                            // The download must finish before WHITELISTUPDATES runs, because the
                            // apply step is given the same entry and its local path.
                            downloadSafeDB(SafeDbUpdate.UpdateUrl, SafeDbUpdate.LocalDownloadPath);
                            //update database
                            WHITELISTUPDATES(SafeDbUpdate);
                        }
                    }
                }
                catch (Exception ex)
                {
                    oUtils.WriteToFile("Exception in checking db sAlone update: " + ex);
                }



            }
            catch (Exception ex)
            {
                oUtils.WriteToFile("Exception in UpdateManager.CheckForUpdate:" + ex.Message);
            }
        }

        /// <summary>
        /// Builds the support phone details from the ApplicationInfo section of the given INI file.
        /// The model-specific entry overrides the generic Phone value.
        /// </summary>
        public cPhoneNoDetails ReadPhoneSection(string TempPathForUpdate)
        {
            // The object is created before any read, so a read failure returns a partly filled
            // object instead of null.
            cPhoneNoDetails tempobj = null;
            try
            {
                tempobj = new cPhoneNoDetails();
                cIniFile IniFileObj = new cIniFile(TempPathForUpdate);
                tempobj.DefaultPhoneNo = Convert.ToString(IniFileObj.IniReadValue("ApplicationInfo", "Phone"));
                // Collects every value in the section, including the Phone and model entries, not
                // only extra numbers.
                List<string> Numbers = IniFileObj.GetSectionValuesAsList("ApplicationInfo").Select(x => x.Value).ToList();
                if (Numbers.Count > 0)
                {
                    tempobj.PhoneListForUpdate = new Dictionary<string, string>();
                    // Each number is both the key and the value. A number that appears twice makes
                    // Add throw, and the catch then returns the object filled only up to that
                    // point.
                    Numbers.ForEach(x => tempobj.PhoneListForUpdate.Add(x, x));
                }
                // GetModelNo supplies the key, so the number chosen depends on the local model. An
                // empty result keeps the default.
                string phone = Convert.ToString(IniFileObj.IniReadValue("ApplicationInfo", cGlobal.GetModelNo()));
                if (!string.IsNullOrEmpty(phone))
                {
                    tempobj.DefaultPhoneNo=phone;
                }
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile("Exception in UpdateManager.ReadPhoneSection:" + ex.Message);
            }
            return tempobj;
        }
    }
}
