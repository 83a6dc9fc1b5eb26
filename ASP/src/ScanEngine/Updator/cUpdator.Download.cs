/*
 * Downloads the update files that an earlier update check listed in LsUpdates, checks each against
 * its expected hash, retries across servers when needed, and then hands over to InstallUpdates; it
 * also reads single update entries from an INI file and swaps a stored phone number in the
 * registry. StartDownloadUpdates is the entry point: it calls DownloadUpdates in a retry loop, and
 * between server rounds it picks the next server with GetDownloadServer and calls CheckForUpdate.
 * DownloadUpdates walks LsUpdates in order, chooses a URL for each entry, and calls DownloadFile,
 * which resumes a partial file on disk. After each transfer it calls CheckDownloadedUpdate.
 * Several pieces of state are shared across these calls: the bStop and Pause flags, the
 * downLoadCount progress counter, and cGlobal.lsCurrentExecutingThreads, which holds the mirror
 * URLs already tried so a retry picks a different one.
 */
#region Using Directives
using Microsoft.Win32;
using ScanEngine.Core;
using ScanEngine.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
#endregion

namespace ScanEngine.Updator
{
    public partial class cUpdator
    {
        /// <summary>
        /// Returns true when a new phone number was chosen that differs from the stored one, in
        /// which case both registry values were written; it returns false for a null argument, a
        /// non-matching language, or a number that is unchanged.
        /// </summary>
        public bool UpdateTelephoneNo(cPhoneNoDetails m_PhoneDetails)
        {
            bool b_PhoneNumUpdated = false;

            try
            {
                // Only runs when the current language abbreviation equals the SP_str_Eng resource;
                // any other language returns false without touching the registry.
                if (cGlobal.oScanSettings.CurrentLangSettings.NameAbbv != SystemProtector.Resource1.SP_str_Eng)
                {
                    return false;
                }

                if (m_PhoneDetails == null)
                {
                    return false;
                }

                // Prepare Phone Number
                string s_PhoneNumber = string.Empty;
                string s_CurrentPhoneNo = Convert.ToString(cGlobal.GetSPRegistryValue(SystemProtector.Resource1.SP_PhoneNoSubscription, string.Empty));

                if (string.IsNullOrEmpty(s_CurrentPhoneNo))
                {
                    s_PhoneNumber = m_PhoneDetails.DefaultPhoneNo;
                }
                else
                {
                    // The default number is used unless the stored number is a key in
                    // PhoneListForUpdate, and then it maps to that entry's value. For example,
                    // stored "A" with list {A→B} gives B, while stored "C" that is not in the list
                    // gives DefaultPhoneNo.
                    s_PhoneNumber = m_PhoneDetails.DefaultPhoneNo;
                    if (m_PhoneDetails.PhoneListForUpdate != null && m_PhoneDetails.PhoneListForUpdate.Count > 0
                        && m_PhoneDetails.PhoneListForUpdate.ContainsKey(s_CurrentPhoneNo))
                    {
                        s_PhoneNumber = m_PhoneDetails.PhoneListForUpdate[s_CurrentPhoneNo];
                    }
                }

                // Nothing is written when the chosen number is empty or already stored, so a
                // second call with the same data returns false.
                if (!string.IsNullOrEmpty(s_PhoneNumber) && (s_CurrentPhoneNo != s_PhoneNumber))
                {
                    b_PhoneNumUpdated = true;
                    // The subscription value is rewritten as well, so the next call compares
                    // against the new number and does not map it again.
                    cGlobal.WriteSPRegistryValue(SystemProtector.Resource1.SP_UploadNumber, s_PhoneNumber, RegistryValueKind.String);
                    cGlobal.SetSPRegistryValue(SystemProtector.Resource1.SP_PhoneNoSubscription, s_PhoneNumber, RegistryValueKind.String);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged; the method then returns whatever the flag held at
                // the point of failure.
                oUtils.WriteToFile(SystemProtector.Resource1.SP_str_UpdateTelephonenoException + ex.Message);
            }

            return b_PhoneNumUpdated;
        }

        /// <summary>
        /// Builds one cUpdateDetails from the INI file at TempPathForUpdate. When nIndex is above
        /// zero it is appended to the version, URL, size and hash key names, so nIndex 2 reads the
        /// keys with suffix "2", while 0 reads the keys with no suffix.
        /// </summary>
        public cUpdateDetails GetDetailsFromINI(string section, string TempPathForUpdate, cEnums.eUpdateType nUpdateType, int nIndex, int sequence)
        {
            cUpdateDetails oCurrentUpdateDetails = new cUpdateDetails();
            try
            {
                // Convert.ToInt32 throws on text that is not numeric. The catch below then returns
                // the object with only the fields read before the failing line filled in, so the
                // order of these reads matters.
                oCurrentUpdateDetails.UpdateVersion = Convert.ToInt32(cWin32APIs.IniReadValue(section, SystemProtector.Resource1.SP_str_VirusDBVersion + (nIndex > 0 ? nIndex.ToString() : string.Empty), TempPathForUpdate));
                oCurrentUpdateDetails.UpdateUrl = cWin32APIs.IniReadValue(section, SystemProtector.Resource1.SP_str_UselUpdateURL + (nIndex > 0 ? nIndex.ToString() : string.Empty), TempPathForUpdate);
                oCurrentUpdateDetails.TotalSize = Convert.ToInt32(cWin32APIs.IniReadValue(section, SystemProtector.Resource1.SP_str_UpdateFilesize + (nIndex > 0 ? nIndex.ToString() : string.Empty), TempPathForUpdate));
                oCurrentUpdateDetails.UpdateType = (int)nUpdateType;
                oCurrentUpdateDetails.UpdateSha1 = Convert.ToString(cWin32APIs.IniReadValue(section, SystemProtector.Resource1.SP_str_UselUpdateSHA + (nIndex > 0 ? nIndex.ToString() : string.Empty), TempPathForUpdate));
                oCurrentUpdateDetails.Secquence = sequence;

                string s_Filename = string.Empty;

                // The file name is the text after the last SP_chrForwardSlash in the URL. If that
                // separator is absent, LastIndexOf gives -1, the start index becomes 0, and the
                // whole URL is used as the name.
                s_Filename = oCurrentUpdateDetails.UpdateUrl.Substring(oCurrentUpdateDetails.UpdateUrl.LastIndexOf(SystemProtector.Resource1.SP_chrForwardSlash) + 1);

                // localSavePath is created here so that the directory of LocalDownloadPath exists
                // before DownloadFile opens a stream there.
                if (!Directory.Exists(localSavePath))
                {
                    Directory.CreateDirectory(localSavePath);
                }

                oCurrentUpdateDetails.LocalDownloadPath = Path.Combine(localSavePath, s_Filename);
                oCurrentUpdateDetails.UpdateName = s_Filename;

                // The mirror URLs and RandomURL use fixed key names with no nIndex suffix, and
                // they are read only when the first mirror key exists. DownloadUpdates picks a
                // random mirror only when RandomURL is above zero.
                if (cWin32APIs.IniKeyExists(section, SystemProtector.Resource1.SP_str_UselUpdateURL1, TempPathForUpdate))
                {
                    oCurrentUpdateDetails.UpdateUrl1 = cWin32APIs.IniReadValue(section, SystemProtector.Resource1.SP_str_UselUpdateURL1, TempPathForUpdate);
                    oCurrentUpdateDetails.UpdateUrl2 = cWin32APIs.IniReadValue(section, SystemProtector.Resource1.SP_str_UselUpdateURL2, TempPathForUpdate);
                    oCurrentUpdateDetails.UpdateUrl3 = cWin32APIs.IniReadValue(section, SystemProtector.Resource1.SP_str_UselUpdateURL3, TempPathForUpdate);
                    oCurrentUpdateDetails.RandomURL = Convert.ToInt16(cWin32APIs.IniReadValue(section, SystemProtector.Resource1.SP_str_RandomURL, TempPathForUpdate));
                }
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(SystemProtector.Resource1.SP_str_GetDetailsFromINIException + ex.Message);
            }
            // The object is returned even after an exception, so callers may receive a partly
            // filled entry.
            return oCurrentUpdateDetails;
        }

        /// <summary>
        /// Returns true when the updates were downloaded and installed, or when the first entry was
        /// opened in the browser. Otherwise it returns false after the retry rounds run out or a
        /// result arrives that is not retried.
        /// </summary>
        public bool StartDownloadUpdates()
        {
            var bDownload = false;
            try
            {
                // The progress object must exist because its CustomMessage and PrintOnNewLine are
                // passed to UpdateFinishedEvent at the end.
                if (oUpdateProgressClass == null)
                {
                    oUpdateProgressClass = new cProgressArgs();
                }

                // The first server is taken from the URL where the last INI was found; with no
                // recorded check, the primary server is used.
                var eCurrentDownloadServer = LsLastUpdateCheckedStatus.Count > 0 ?
                    oUtils.GetUrlServerType(LsLastUpdateCheckedStatus[0].IniFoundFromURL) :
                    cEnums.eCheckForUpdateType.Check_Primary_Server;

                if (LsUpdates.Count > 0)
                {
                    // When the first entry is flagged OpenInBrowser, its URL is started through
                    // the shell and counted as success; nothing is downloaded and the other
                    // entries are ignored.
                    if (LsUpdates[0].OpenInBrowser == 1)
                    {
                        Process.Start(LsUpdates[0].UpdateUrl);
                        bDownload = true;
                    }
                    else
                    {
                        bool b_RetryForNextServerURL = false;
                        // The outer loop runs over servers and the inner loop over attempts per
                        // server. For example, 3 servers and 2 retries allow at most 6 calls to
                        // DownloadUpdates.
                        for (int j = 1; j <= cGlobal.iAppDnldRetryServer; j++)
                        {
                            for (int i = 0; i < cGlobal.iAppDnldRetryCount; ++i)
                            {
                                // LsUpdates can be empty after a CheckForUpdate refresh; the retry
                                // flag is then set so that the next server is tried.
                                if (LsUpdates.Count == 0)
                                {
                                    bDownload = false;
                                    b_RetryForNextServerURL = true;
                                    break;
                                }
                                var eDownloadResult = DownloadUpdates();
                                if (oUpdateProgressClass == null)
                                {
                                    oUpdateProgressClass = new cProgressArgs();
                                }
                                // DownloadError and PartialDownload request a retry.
                                // DownloadAborted, InstallError and low disk space end the loops.
                                // For low disk space, bDownload keeps its earlier value, which is
                                // false here because every path that reaches this switch again has
                                // cleared it.
                                switch (eDownloadResult)
                                {
                                    case cEnums.eDownloadStatus.DownloadSucessFull:
                                        oUpdateProgressClass.CustomMessage = cResourceManager.LoadString(SystemProtector.Resource1.SP_str_Dnld_Completed);
                                        bDownload = true;
                                        b_RetryForNextServerURL = false;
                                        break;
                                    case cEnums.eDownloadStatus.DownloadError:
                                        oUpdateProgressClass.CustomMessage = cResourceManager.LoadString(SystemProtector.Resource1.SP_str_Dnld_Failed);
                                        b_RetryForNextServerURL = true;
                                        bDownload = false;
                                        break;
                                    case cEnums.eDownloadStatus.PartialDownload:
                                        oUpdateProgressClass.CustomMessage = cResourceManager.LoadString(SystemProtector.Resource1.SP_str_Dnld_CheckInternetConnection_Msg);
                                        b_RetryForNextServerURL = true;
                                        bDownload = false;
                                        break;
                                    case cEnums.eDownloadStatus.DownloadAborted:
                                        oUpdateProgressClass.CustomMessage = cResourceManager.LoadString(SystemProtector.Resource1.SP_str_Dnld_Aborted);
                                        b_RetryForNextServerURL = false;
                                        bDownload = false;
                                        break;
                                    case cEnums.eDownloadStatus.InstallError:
                                        oUpdateProgressClass.CustomMessage = cResourceManager.LoadString(SystemProtector.Resource1.SP_str_IntallFailed);
                                        b_RetryForNextServerURL = false;
                                        bDownload = false;
                                        break;
                                    case cEnums.eDownloadStatus.DownloadFailed_LowDiskSpace:
                                        oUpdateProgressClass.CustomMessage = cResourceManager.LoadString(SystemProtector.Resource1.SP_str_DownloadFailed_LowDiskSpace);
                                        b_RetryForNextServerURL = false;
                                        break;
                                }

                                oUpdateProgressClass.PrintOnNewLine = true;

                                // Retry attempts log the 0-based attempt index and wait
                                // iAppDnldRetryInterwal before calling DownloadUpdates again; any
                                // other result leaves the inner loop.
                                if (b_RetryForNextServerURL)
                                {
                                    oUtils.WriteToFile(SystemProtector.Resource1.SP_str_RetryingCountNo + i);
                                    Thread.Sleep(cGlobal.iAppDnldRetryInterwal);
                                }
                                else
                                {
                                    break;
                                }
                            }

                            // The tried-URL list is reset after each server round, so all three
                            // mirrors can be chosen again. Within one round the list keeps
                            // growing, so each retry excludes the mirrors that were already used.
                            cGlobal.lsCurrentExecutingThreads = new List<string>();
                            // Ends the server loop on success or on any result that does not ask
                            // for a retry.
                            if (!b_RetryForNextServerURL || bDownload)
                            {
                                break;
                            }
                            else
                            {
                                // No refresh happens after the last server round, because no
                                // further round would use it.
                                if (j < cGlobal.iAppDnldRetryServer)
                                {
                                    // The server name in this log line only alternates with the
                                    // parity of j; the server actually used comes from
                                    // GetDownloadServer below.
                                    oUtils.WriteToFile(SystemProtector.Resource1.SP_str_RetryingServerNo + (j % 2 == 0 ? cEnums.eCheckForUpdateType.Check_Primary_Server.ToString()
                                                                                              : cEnums.eCheckForUpdateType.Check_Alternate_Server_1.ToString()));

                                    try
                                    {
                                        // Advances the server along the rotation. If the last
                                        // update check is younger than iRelogonUpdateminutes, the
                                        // server is instead derived from the URL where that check
                                        // found its INI. The status list is then cleared, so later
                                        // rounds use plain rotation.
                                        eCurrentDownloadServer = GetDownloadServer(eCurrentDownloadServer);
                                        if (LsLastUpdateCheckedStatus.Count > 0)
                                        {
                                            if (DateTime.Now.Subtract(LsLastUpdateCheckedStatus[0].LastCheckTime).TotalMinutes < cGlobal.iRelogonUpdateminutes)
                                            {
                                                eCurrentDownloadServer = GetDownloadServer(oUtils.GetUrlServerType(LsLastUpdateCheckedStatus[0].IniFoundFromURL));
                                            }
                                            LsLastUpdateCheckedStatus.Clear();
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        oUtils.WriteToFile(SystemProtector.Resource1.SP_str_GetServerTypeFromXMLException + ex.Message);
                                    }

                                    // Runs the update check against the chosen server before the
                                    // next round; that round then works on whatever LsUpdates
                                    // holds afterwards.
                                    CheckForUpdate(false, eCurrentDownloadServer);
                                }
                            }
                        }
                    }
                }

                // The finish event fires only when _RaiseEvents is set and carries the message of
                // the last result. On abort, DownloadUpdates has already raised this event once
                // itself, without checking _RaiseEvents.
                if (UpdateFinishedEvent != null && _RaiseEvents)
                {
                    UpdateFinishedEvent(oUpdateProgressClass.CustomMessage, oUpdateProgressClass.PrintOnNewLine, bDownload);
                }
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(SystemProtector.Resource1.SP_str_StartDownloadUpdatesException + ex.Message);
            }

            return bDownload;
        }

        /// <summary>
        /// Rotation order: all servers → primary → alternate 1 → alternate 2 → primary. Any other
        /// value maps to Check_All_Servers.
        /// </summary>
        public cEnums.eCheckForUpdateType GetDownloadServer(cEnums.eCheckForUpdateType eCurrentServer)
        {
            cEnums.eCheckForUpdateType eCheckfordownload = cEnums.eCheckForUpdateType.Check_Alternate_Server_2;
            try
            {
                switch (eCurrentServer)
                {
                    case cEnums.eCheckForUpdateType.Check_All_Servers:
                        eCheckfordownload = cEnums.eCheckForUpdateType.Check_Primary_Server;
                        break;
                    case cEnums.eCheckForUpdateType.Check_Primary_Server:
                        eCheckfordownload = cEnums.eCheckForUpdateType.Check_Alternate_Server_1;
                        break;
                    case cEnums.eCheckForUpdateType.Check_Alternate_Server_1:
                        eCheckfordownload = cEnums.eCheckForUpdateType.Check_Alternate_Server_2;
                        break;
                    case cEnums.eCheckForUpdateType.Check_Alternate_Server_2:
                        eCheckfordownload = cEnums.eCheckForUpdateType.Check_Primary_Server;
                        break;
                    default:
                        eCheckfordownload = cEnums.eCheckForUpdateType.Check_All_Servers;
                        break;
                }
            }
            catch (Exception)
            {
            }

            return eCheckfordownload;
        }

        /// <summary>
        /// Downloads all pending updates and starts the program update afterwards
        /// </summary>
        /// <returns>Returns the download status</returns>
        private cEnums.eDownloadStatus DownloadUpdates()
        {
            // Success is returned only if every entry passes and InstallUpdates returns true;
            // every failure path returns early.
            var eUpdateStatus = cEnums.eDownloadStatus.DownloadSucessFull;
            try
            {
                // bStop is checked here and before each file as the abort flag. When it is
                // set, the callback is told the run is finished and no files are touched.
                if (bStop)
                {
                    if (UpdateFinishedEvent != null)
                    {
                        UpdateFinishedEvent(oUpdateProgressClass.CustomMessage, true, true);
                    }
                    return cEnums.eDownloadStatus.DownloadAborted;
                }
                if (LsUpdates.Count == 0)
                {
                    return cEnums.eDownloadStatus.DownloadError;
                }
                // The free-space check looks at the root of the app-data path's drive, which is
                // not necessarily the drive of localSavePath.
                if (!cWin32APIs.IsMinDiskAvalaible(Directory.GetDirectoryRoot(oUtils.getAppDataApplicationPath())))
                {
                    return cEnums.eDownloadStatus.DownloadFailed_LowDiskSpace;
                }

                // Shows "1 of Count" before the loop starts; downLoadCount then drives the
                // numbering per file.
                RaiseUpdateProgress(string.Format(cResourceManager.LoadString(SystemProtector.Resource1.SP_str_Dnld_Downloading), 1, LsUpdates.Count), LsUpdates[0].UpdateName, 100, 2, true);
                // downLoadCount is the 1-based number of the file being downloaded, shown in the
                // progress text as "n of Count".
                downLoadCount = 0;

                for (int index = 0; index < LsUpdates.Count; index++)
                {
                    if (bStop)
                    {
                        if (UpdateFinishedEvent != null)
                        {
                            UpdateFinishedEvent(oUpdateProgressClass.CustomMessage, true, true);
                        }
                        return cEnums.eDownloadStatus.DownloadAborted;
                    }

                    downLoadCount++;
                    //download file progeress bytes
                    lastDownloadStatusBytes = lastDownloadAverageBytes = 0;

                    cEnums.eDownloadStatus eDownloadStatus = cEnums.eDownloadStatus.DownloadError;
                    if (LsUpdates.Count > 1 && index > 0)
                    {
                        //if more than 1 file is downloaded in previous attempt (whole download is not failed)
                        //then first file is downloaded successfully
                        //the flow shouldn't come in here but still let's mark it as if the first file is partialy downloaded
                        eDownloadStatus = cEnums.eDownloadStatus.PartialDownload;
                    }

                    string DownloadURL = string.Empty;

                    // The three mirror URLs have any already-tried URL removed, are shuffled by
                    // sorting on fresh GUIDs, and the first is taken and recorded. For example,
                    // with mirrors A, B and C, a first pick of B leaves A or C for the retry. Once
                    // all three are used, FirstOrDefault gives null and UpdateUrl is used instead;
                    // an empty mirror value falls back the same way.
                    if (LsUpdates[index].RandomURL > 0)
                    {
                        List<string> temp = new List<string>();
                        temp.Add(LsUpdates[index].UpdateUrl1);
                        temp.Add(LsUpdates[index].UpdateUrl2);
                        temp.Add(LsUpdates[index].UpdateUrl3);

                        if (cGlobal.lsCurrentExecutingThreads.Count > 0)
                        {
                            temp = temp.Except(cGlobal.lsCurrentExecutingThreads).ToList();
                        }

                        DownloadURL = temp.OrderBy(o => Guid.NewGuid()).FirstOrDefault();
                        cGlobal.lsCurrentExecutingThreads.Add(DownloadURL);

                        if (string.IsNullOrEmpty(DownloadURL))
                        {
                            DownloadURL = LsUpdates[index].UpdateUrl;
                        }
                    }
                    else
                    {
                        DownloadURL = LsUpdates[index].UpdateUrl;
                    }

                    int currentSize = 0;
                    // A file already on disk whose hash matches, for example from an earlier
                    // attempt, is not downloaded again, and its size is taken from TotalSize.
                    if (!CheckDownloadedUpdate(LsUpdates[index]))
                    {
                        // For app updates, each file in the download directory matching the
                        // SP_str_Updateexe pattern is passed to KillProcessandChildrens before the
                        // new file is written there.
                        if (LsUpdates[index].UpdateType == (int)cEnums.eUpdateType.appupdate)
                        {
                            string strPath = Path.GetDirectoryName(LsUpdates[index].LocalDownloadPath);
                            if (!string.IsNullOrEmpty(strPath))
                            {
                                Directory.GetFiles(strPath, SystemProtector.Resource1.SP_str_Updateexe).ToList().ForEach(file =>
                                {
                                    cWin32APIs.KillProcessandChildrens(file, true, string.Empty);
                                });
                            }
                        }
                        RaiseUpdateProgress(string.Format(cResourceManager.LoadString(SystemProtector.Resource1.SP_str_Dnld_Downloading), downLoadCount, LsUpdates.Count), LsUpdates[0].UpdateName, 100, 2, true);
                        // DownloadFile appends to any partial file at LocalDownloadPath, and
                        // currentSize collects the bytes received.
                        eDownloadStatus = DownloadFile(DownloadURL, LsUpdates[index].LocalDownloadPath, ref currentSize, LsUpdates[index].UpdateName, LsUpdates[index]);

                        //check download sucessful if not try to download again atleast 1 more time
                        if (eDownloadStatus == cEnums.eDownloadStatus.DownloadSucessFull)
                        {
                            var currentDetails = LsUpdates[index];
                            // A transfer that completed but has the wrong hash is deleted, so the
                            // second DownloadFile call creates the file anew instead of appending
                            // to bad data. Only this one extra attempt is made here.
                            if (!CheckDownloadedUpdate(currentDetails))
                            {
                                File.Delete(currentDetails.LocalDownloadPath);
                                oUtils.WriteToFile(SystemProtector.Resource1.SP_str_Dnld_RetryingDownload + currentDetails.UpdateName);
                                eDownloadStatus = DownloadFile(DownloadURL, LsUpdates[index].LocalDownloadPath, ref currentSize, LsUpdates[index].UpdateName, LsUpdates[index]);
                            }
                        }
                    }
                    else
                    {
                        currentSize = LsUpdates[index].TotalSize;
                        eDownloadStatus = cEnums.eDownloadStatus.DownloadSucessFull;
                    }

                    if (eDownloadStatus == cEnums.eDownloadStatus.DownloadSucessFull)
                    {
                        // After a file succeeds the tried-URL list is cleared, so the next entry
                        // can choose from all its mirrors.
                        cGlobal.lsCurrentExecutingThreads = new List<string>();
                    }

                    // Total progress is reported for every status except DownloadError, which
                    // includes aborted and partial results.
                    if (eDownloadStatus != cEnums.eDownloadStatus.DownloadError)
                    {
                        RaiseTotalProgress(string.Format(cResourceManager.LoadString(SystemProtector.Resource1.SP_str_Dnld_Finished), downLoadCount, LsUpdates.Count), LsUpdates[index].UpdateName, LsUpdates.Count, downLoadCount, true);
                    }

                    // Third-party updates skip the hash check and record TotalSize as downloaded.
                    // Other types are checked again, and a mismatch returns PartialDownload, which
                    // StartDownloadUpdates retries.
                    if (eDownloadStatus.Equals(cEnums.eDownloadStatus.DownloadSucessFull))
                    {
                        if (LsUpdates[index].UpdateType != (int)cEnums.eUpdateType.thirdpartyupdate)
                        {
                            if (!CheckDownloadedUpdate(LsUpdates[index]))
                            {
                                eUpdateStatus = cEnums.eDownloadStatus.PartialDownload;
                                return eUpdateStatus;
                            }
                            else
                            {
                                LsUpdates[index].DownloadedSize = currentSize;
                            }
                        }
                        else
                        {
                            LsUpdates[index].DownloadedSize = LsUpdates[index].TotalSize;
                        }
                    }
                    else
                    {
                        // Any status other than success ends the run at this entry, and the later
                        // entries are left untouched.
                        return eDownloadStatus;
                    }
                }

                //if app update is downloaded we are calling InstallUpdates which will close the current app uninstall with old version and install hte latest
                //so don't call any method after InstallUpdates
                if (!InstallUpdates())
                {
                    // A failed install returns InstallError, which StartDownloadUpdates does not
                    // retry.
                    return cEnums.eDownloadStatus.InstallError;
                }
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(SystemProtector.Resource1.SP_str_DownloadUpdatesException + ex.Message);
                // Any unexpected exception becomes DownloadError, which the caller treats as
                // retryable.
                return cEnums.eDownloadStatus.DownloadError;
            }
            return eUpdateStatus;
        }

        /// <summary>
        /// Returns true only when the file exists and the oUtils.getSha128 value equals UpdateSha1,
        /// ignoring case. A null UpdateSha1 throws inside the try and yields false.
        /// </summary>
        public bool CheckDownloadedUpdate(cUpdateDetails oCurrentUpdateFile)
        {
            bool b_Sucessfull = false;
            try
            {
                if (File.Exists(oCurrentUpdateFile.LocalDownloadPath)
                    && (oUtils.getSha128(oCurrentUpdateFile.LocalDownloadPath).ToLower() == oCurrentUpdateFile.UpdateSha1.ToLower()))
                {
                    b_Sucessfull = true;
                }
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(SystemProtector.Resource1.SP_str_CheckDownloadedUpdateException + ex.Message);
            }
            return b_Sucessfull;
        }

        /// <summary>
        /// Always overwrites dest (FileMode.Create) with no resume. A separate request through
        /// GetResponseNoCache with a 20000 timeout supplies ContentLength, and the body is then
        /// read through a WebClient that uses the configured proxy.
        /// </summary>
        private cEnums.eDownloadStatus DownloadFileSlow(string source, string dest, ref int total, string file, cUpdateDetails oCurrentUpddateFile)
        {
            // Waits in 200 ms steps while Pause is set; if bStop is set, it returns before any
            // connection or file is opened.
            while (Pause)
            {
                System.Threading.Thread.Sleep(200);
            }
            if (bStop)
            {
                return cEnums.eDownloadStatus.DownloadAborted;
            }

            Stream responseStream = null;
            Stream localStream = null;
            HttpWebResponse oResponse = null;

            using (System.Net.WebClient client = new System.Net.WebClient())
            {
                try
                {
                    oResponse = (HttpWebResponse)GetResponseNoCache(new Uri(source), 20000);

                    long totalBytes = oResponse.ContentLength;

                    // use configured proxies if any
                    client.Proxy = cGlobal.oScanSettings.LoadProxySettings();

                    responseStream = client.OpenRead(source);
                    localStream = new FileStream(dest, FileMode.Create, FileAccess.Write, FileShare.None);

                    int byteSize = 0;

                    double downloadedBytes = 0;
                    double downloadProgress = 0;

                    byte[] buffer = new byte[0x4000];
                    while ((byteSize = responseStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        while (Pause)
                        {
                            System.Threading.Thread.Sleep(200);
                        }

                        if (bStop)
                        {
                            return cEnums.eDownloadStatus.DownloadAborted;
                        }

                        if (downloadedBytes > 0)
                        {
                            // Percent is total × 100 / totalBytes, rounded to 2 places; for
                            // example, 8192 of 16384 bytes gives 50. The first chunk skips this,
                            // so the first report shows 0, and each report is made before the
                            // current chunk is counted.
                            downloadProgress = Math.Round(((total) * (100.0 / totalBytes)), 2);
                        }

                        if (UpdateProgressEvent != null)
                        {
                            if (oCurrentUpddateFile.UpdateType == (int)cEnums.eUpdateType.signaturedb)
                            {
                                // Sizes are passed in KB. Convert.ToInt32 rounds halves to even,
                                // so 2560 bytes gives 2.5 and then 2, while 1536 bytes gives 1.5
                                // and then 2.
                                RaiseUpdateProgress(string.Format(cResourceManager.LoadString(SystemProtector.Resource1.SP_str_Dnld_DownloadPercent)), source, Convert.ToInt32(Math.Round((totalBytes / 1024.0), 1)), Convert.ToInt32(Math.Round((downloadedBytes / 1024.0), 1)), false);
                            }
                            else
                            {
                                RaiseUpdateMessage(string.Format(cResourceManager.LoadString(SystemProtector.Resource1.SP_str_DnldInProgress), downLoadCount, downloadProgress), false);
                            }
                        }

                        localStream.Write(buffer, 0, byteSize);
                        downloadedBytes += byteSize;
                        total = total + byteSize;
                    }

                    // One last report after the loop shows the full count, because the reports
                    // inside the loop lag one chunk behind.
                    if (UpdateProgressEvent != null)
                    {
                        downloadProgress = Math.Round(((total) * (100.0 / totalBytes)), 2);

                        if (oCurrentUpddateFile.UpdateType == (int)cEnums.eUpdateType.signaturedb)
                        {
                            RaiseUpdateProgress(string.Format(cResourceManager.LoadString(SystemProtector.Resource1.SP_str_Dnld_DownloadPercent)), source, Convert.ToInt32(Math.Round((totalBytes / 1024.0), 1)), Convert.ToInt32(Math.Round((downloadedBytes / 1024.0), 1)), false);
                        }
                        else
                        {
                            RaiseUpdateMessage(string.Format(cResourceManager.LoadString(SystemProtector.Resource1.SP_str_DnldInProgress), downLoadCount, downloadProgress), false);
                        }
                    }
                }
                catch (Exception ex)
                {
                    oUtils.WriteToFile(string.Format(SystemProtector.Resource1.SP_str_DownloadFileException, this, ex.ToString()));
                    return cEnums.eDownloadStatus.DownloadError;
                }
                finally
                {
                    // The finally block closes the response, the remote stream and the file on
                    // every path, including the abort returns inside the loop; the WebClient is
                    // disposed by the using block.
                    if (oResponse != null)
                    {
                        oResponse.Close();
                    }

                    if (responseStream != null)
                    {
                        responseStream.Close();
                        //Dispose of any resources used
                    }

                    if (localStream != null)
                    {
                        localStream.Close();
                        //Dispose of any resources used
                    }
                }
            }

            return cEnums.eDownloadStatus.DownloadSucessFull;
        }

        /// <summary>
        /// Resumable download: an existing non-empty dest is opened for append, and a range request
        /// asks the server for the bytes from that offset onward. The int cast in AddRange limits
        /// the offset to int.MaxValue bytes.
        /// </summary>
        private cEnums.eDownloadStatus DownloadFile(string source, string dest, ref int total, string file, cUpdateDetails oCurrentUpddateFile)
        {
            bool bNotFound = false;
            while (Pause)
            {
                System.Threading.Thread.Sleep(200);
            }
            if (bStop)
            {
                return cEnums.eDownloadStatus.DownloadAborted;
            }

            Stream strRemoteResponse = null;
            Stream writeLocalStream = null;
            HttpWebRequest wbRequest = null;
            HttpWebResponse wbResponse = null;

            try
            {
                long existLen = default(long);
                if (File.Exists(dest))
                {
                    FileInfo fileInfo = new FileInfo(dest);
                    existLen = fileInfo.Length;
                }

                if (existLen > 0)
                {
                    // Append mode shares the file for read and write, while a fresh create locks
                    // it with FileShare.None.
                    writeLocalStream = new System.IO.FileStream(dest, System.IO.FileMode.Append, System.IO.FileAccess.Write, FileShare.ReadWrite);
                }
                else
                {
                    writeLocalStream = new System.IO.FileStream(dest, System.IO.FileMode.Create, System.IO.FileAccess.Write, FileShare.None);
                }

                wbRequest = (System.Net.HttpWebRequest)System.Net.HttpWebRequest.Create(source);

                if (existLen > 0)
                    wbRequest.AddRange((int)existLen);

                wbResponse = (System.Net.HttpWebResponse)wbRequest.GetResponse();

                strRemoteResponse = wbResponse.GetResponseStream();


                // For a range request, ContentLength is the number of remaining bytes, and total
                // starts at the caller's count. For example, with 4000 bytes on disk and 6000
                // remaining, a caller starting at 0 sees 50 percent after 3000 new bytes.
                long totalBytes = wbResponse.ContentLength;

                int byteSize = 0;
                double downloadedBytes = 0;
                double downloadProgress = 0;

                byte[] buff = new byte[0x4000];
                while ((byteSize = strRemoteResponse.Read(buff, 0, buff.Length)) > 0)
                {
                    while (Pause)
                    {
                        System.Threading.Thread.Sleep(200);
                    }

                    if (bStop)
                    {
                        return cEnums.eDownloadStatus.DownloadAborted;
                    }

                    if (downloadedBytes > 0)
                    {
                        downloadProgress = Math.Round(((total) * (100.0 / totalBytes)), 2);
                    }

                    if (UpdateProgressEvent != null)
                    {
                        if (oCurrentUpddateFile.UpdateType == (int)cEnums.eUpdateType.signaturedb)
                        {
                            // Signature-database files show a fixed message with the second
                            // argument true; other files show the file number and the percentage.
                            RaiseUpdateMessage(cResourceManager.LoadString(SystemProtector.Resource1.SP_str_Dnld_DownloadPercent), true);
                        }
                        else
                        {
                            RaiseUpdateMessage(string.Format(cResourceManager.LoadString(SystemProtector.Resource1.SP_str_DnldInProgress), downLoadCount, downloadProgress), false);
                        }
                    }

                    writeLocalStream.Write(buff, 0, byteSize);
                    downloadedBytes += byteSize;
                    total = total + byteSize;
                }
            }
            catch (WebException e)
            {
                // An HTTP error status sets bNotFound, so the partial file is deleted in finally
                // and the next attempt starts from zero. Other web failures, such as timeouts,
                // keep the partial file so it can be resumed.
                if (e.Status == WebExceptionStatus.ProtocolError)
                {
                    bNotFound = true;
                }

                oUtils.WriteToFile(string.Format(SystemProtector.Resource1.SP_str_DownloadFileException, this, e.ToString()));
                return cEnums.eDownloadStatus.DownloadError;
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format(SystemProtector.Resource1.SP_str_DownloadFileException, this, ex.ToString()));
                return cEnums.eDownloadStatus.DownloadError;
            }
            finally
            {
                if (wbResponse != null)
                {
                    wbResponse.Close();
                }

                if (strRemoteResponse != null)
                {
                    strRemoteResponse.Close();
                }

                if (writeLocalStream != null)
                {
                    writeLocalStream.Close();
                }
                // The delete runs after the local stream is closed, because the open handle would
                // otherwise block it.
                if (bNotFound && File.Exists(dest))
                {
                    File.Delete(dest);
                }
            }

            // Success here only means the stream reached its end; DownloadUpdates then checks the
            // hash.
            return cEnums.eDownloadStatus.DownloadSucessFull;
        }
    }
}
