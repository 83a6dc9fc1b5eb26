/*
 * Finishes a scan and then decides whether the new findings are sent. UpdateThreatsUIElements
 * sorts the result groups, saves them as an XML log under a timestamped name held in
 * m_CurrentLogName, and records the scan's statistics in settings, the ini file and the registry.
 * It then starts bgWorker3, reports to the home client, and shows a window, shows the privacy
 * threat form, or exits. SendScanLog is a DoWork handler that reads m_CurrentLogName, so that
 * field must be set before it runs. It sends only the items that CompareCurrentLogWithOldLogs
 * finds in the newest logged scan and in none of the earlier ones. DeepCopy and the progress
 * callbacks are small helpers beside this flow.
 */
using ASP.Trial_Protection;
using ASP.UserControls;
using HomeClientExports;
using ScanEngine;
using ScanEngine.Core;
using ScanEngine.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Security.Principal;
using System.ServiceProcess;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.Win32;
using Microsoft.Win32.TaskScheduler;
using System.Web.UI.WebControls;

namespace ASP
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Runs when a scan is over, and p_retScan is the status text passed to both the home
        /// client and UpdateUI. Every exception is logged and swallowed by the outer catch, so a
        /// failure part way through skips the later steps, such as the registry flag and the window
        /// display.
        /// </summary>
        private void UpdateThreatsUIElements(string p_retScan)
        {
            try
            {
                // Groups are ordered by the numeric threat type of each group's first item, and
                // OrderBy is stable, so groups of equal type keep their earlier order. A group
                // with an empty list throws at p.Value[0], which ends the whole method through the
                // outer catch.
                oScannerUI.oScanEngine.DFinalResultList = oScannerUI.oScanEngine.DFinalResultList.OrderBy(p => (short)p.Value[0].eThreatType).ToDictionary(p => p.Key, p => p.Value);
                oScannerUI.webScaner.UIThread(delegate
                {
                    // The browser control first shows the threat list page and is switched to the
                    // finish page further down.
                    oScannerUI.webScaner.DocumentText = cGlobal.StringsHandler.LoadAndExtractHTMLFile(cEnums.HTML_FILES.SP_THREAT_LIST);
                });
                // The name has no extension here; SendScanLog appends ".xml" to this same name and
                // writes its filtered results to that separate file.
                m_CurrentLogName = cGlobal.UTILITY_SCAN_RESULTS_DIR + "\\" + "ScanLogs" + DateTime.Now.ToString("ddMMMyyyyhhmmss");
                oSerializer.SerializeToXML<string, List<cFoundItems>>(oScannerUI.oScanEngine.DFinalResultList, m_CurrentLogName);

                //Set Global variables for Timeelapsed,filecount..
                cGlobal.m_szScanDuration = oScannerUI.TimeElapsed;
                // The file count is kept as text in the global, while the numeric count goes to
                // SaveLastScanLogDetails below.
                cGlobal.m_iFileScanned = Convert.ToString(oScannerUI.oScanEngine.FileScanCount);
                // Stored as readable text, with the full month name, day, year, 12-hour time and
                // AM/PM marker.
                cRegistrySettings.scanDate = DateTime.Now.ToString("MMMM dd, yyyy hh:mm tt");

                //Save Last Scan Log Details into DB
                cGlobal.oScanSettings.SaveLastScanLogDetails(m_CurrentLogName,
                                                            oScannerUI.TotalItemCount,
                                                            0,
                                                            cGlobal.cRegDetails.IsRegistered,
                                                            oScannerUI.TotalThreatLevel,
                                                            oScannerUI.oScanEngine.FileScanCount,
                                                            oScannerUI.TimeElapsed,
                                                            cGlobal.GetApplicationVersion(),
                                                            cGlobal.oScanOptions.ScanType);

                // The count of cleaned items, converted to an int, is stored as a user string
                // under USN_REG_ERR_COUNT.
                int iTotalCleanedCounts = Convert.ToInt32(GetTotalCleanItemsCountARM());
                iTotalCleanedCounts += 0;
                KeyValidator.SetUserString(KeyValidator.USERSTRINGNUMBERS.USN_REG_ERR_COUNT,
                        iTotalCleanedCounts.ToString());
                // Started only after the log file and the database details are written.
                // RunWorkerAsync throws if the worker is still busy, and the outer catch would
                // then skip every later step.
                bgWorker3.RunWorkerAsync();
                oScannerUI.webScaner.UIThread(delegate
                {
                    oScannerUI.webScaner.DocumentText = cGlobal.StringsHandler.LoadAndExtractHTMLFile(cEnums.HTML_FILES.SP_FINISH);
                });

                // Persists the ini settings after the scan values above have been set.
                cGlobal.oIniFile.SaveSettings();

                // Update CMS Client with UI Progresses here
                try
                {
                    // The local copy of this form is captured by the delegate, which raises the
                    // form to TopMost before the status is reported.
                    frmMain lFrame = this;
                    uint iCMSimul = 0;
                    this.UIThread(delegate
                    {
                        lFrame.TopMost = true;
                    });
                    // Reports the scanned status with the total item count. A failure here is only
                    // logged by the inner catch, so the UI update and the threat flag below still
                    // run.
                    HomeClient.RpcSetProgress_(HomeClient.eStatuses.eStatusScanned, p_retScan, oScannerUI.TotalItemCount,
                        1, HomeClient.EXIT_CODES.EXIT_CODE_OK, 1, 1, HomeClient.OptCompleteStatuses.eNoneNeeded);
                }
                catch (Exception ex)
                {
                    // Logs the failure with the form's name and lets the method go on.
                    utils.WriteToFile(string.Format(@"{0} Compelted>> Error: {1}", this.Name, ex.Message));
                }

                // The true flag is also passed by UpdateProgressCallBack.
                UpdateUI(p_retScan, true);
                // Cleared before the actionable count below is taken.
                cGlobal.bScanThreatStatus = false;
                // Count the shown items to tell us whether we have actionable entries
                int iShownCount = oScannerUI.oScanEngine.DFinalResultList.Count(p => p.Value[0].ActionPerformed == cEnums.eActionType.Detected);

                // This is true only when at least one result group's first item has no action
                // taken yet. With no results it is false.
                m_bState = (oScannerUI.oScanEngine.DFinalResultList.Count > 0) &&
                                    (iShownCount > 0);

                // Writes the flag as DWORD 1 or 0 under the current user's hive. Registry.SetValue
                // with a full key name creates the key if it does not exist.
                if (cGlobal.CanSaveThreatStatus())
                {
                    Registry.SetValue(
                        string.Format("{0}{1}", Registry.CurrentUser.Name, cGlobal.SP_REGPATH),
                        cGlobal.THREATS_FOUND_KEYNAME,
                        Convert.ToInt32(m_bState),
                        RegistryValueKind.DWord);
                }

                // A foreground scan always shows the window. A background scan shows results only
                // when bShowScanResults is set. A stopped background scan that shows no results
                // ends the process. In every other case nothing is displayed.
                if (cGlobal.bBackgroundScan == false)
                {
                    ShowWindow();
                }
                else if (cGlobal.bShowScanResults)
                {
                    if (cGlobal.bScheduledScanPending == true)
                    {
                        // Clears any pending scheduled scan once its results are about to be
                        // shown.
                        cGlobal.bScheduledScanPending = false;
                    }
                    // Only English-US with actionable entries gets the privacy threat form, and
                    // every other case ends in ShowWindow.
                    if (m_bState && cGlobal.oScanSettings.CurrentLangSettings.LangIdentifier == cEnums.eLanguages.ENGLISH_US)
                    {
                        m_bState = true;
                        ShowPrivacyThreatForm();

                    }
                    else if (cGlobal.eCurrentSetupType == cEnums.eSetupType.NL_ONE_TIME_EMAIL_REGISTER && cGlobal.oScanSettings.CurrentLangSettings.NameAbbv == "en-US")
                    {
                        ShowWindow();
                    }

                    else
                    {
                        ShowWindow();
                    }
                }
                else if (oScannerUI.BStop == true)
                {
                    // Environment.Exit ends the process at once with exit code 1, whatever
                    // Application.Exit leaves running.
                    Application.Exit();
                    Environment.Exit(1);
                }
            }
            catch (Exception ex)
            {
                // Log text for the outer catch; any step above that throws ends here.
                utils.WriteToFile(string.Format(@"{0} Completed>> Error: {1}", this.Name, ex.Message));
            }
        }

        #region SendScanLogBackGroundWorker
        /// <summary>
        /// Returns early when a send was recorded recently. For example, with iLogSendIntervalDays
        /// at 7 and a last send 6 days and 23 hours ago, Days is 6, 6 &lt; 7, and nothing is sent.
        /// </summary>
        private void SendScanLog(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Set just before the check below, so the connectivity step runs whenever
                // AutoSendLogs is true.
                cGlobal.bCheckInternetConnectivity = true;
                // Loads LogSend and LogSendDate, which the interval check reads; a null
                // LogSendDate would make the cast throw.
                cGlobal.oScanSettings.GetLogSendDetails();

                if (cGlobal.oScanSettings.LogSend == true)
                {
                    if (((DateTime.Now) - ((DateTime)cGlobal.oScanSettings.LogSendDate)).Days < cGlobal.iLogSendIntervalDays)
                    {
                        return;
                    }
                }

                // The new items are computed before AutoSendLogs is checked, so this work runs
                // even when nothing is sent.
                Dictionary<string, List<cFoundItems>> dFinalResultList_New = CompareCurrentLogWithOldLogs();
                string sStartupManagerLogXML = string.Empty;
                string sVirusLogXml = string.Empty;
                string sInstalledAppXML = string.Empty;
                if (cGlobal.oScanSettings.AutoSendLogs == true)
                {
                    if (cGlobal.bCheckInternetConnectivity)
                    {
                        try
                        {
                            // The old output file is deleted first, so only a file written during
                            // this run is read into sVirusLogXml.
                            string sscript = Path.Combine(utils.getAppDataApplicationPath(), "Internetconnectivity.txt");
                            if (System.IO.File.Exists(sscript))
                            {
                                System.IO.File.Delete(sscript);
                            }
                            // The helper is started with -k: and DATABASE_DIR_APP_NAME as its only
                            // argument.
                            string topingThread = String.Format("-k:{0}", cGlobal.DATABASE_DIR_APP_NAME);
                            ProcessStartInfo processinfo = new ProcessStartInfo();
                            processinfo.CreateNoWindow = false;
                            processinfo.UseShellExecute = false;
                            processinfo.FileName = System.IO.Path.Combine(Application.StartupPath, "netp.exe");
                            processinfo.Arguments = topingThread;
                            try
                            {
                                using (Process callProcess = Process.Start(processinfo))
                                {
                                    // WaitForExit has no timeout, so the worker thread blocks
                                    // until the helper ends.
                                    callProcess.WaitForExit();
                                }
                            }
                            catch (Exception Ex)
                            {
                                // A failed start is only logged; the file check below then finds
                                // no file.
                                utils.WriteToFile(String.Format(@"{0}  {1}", this, Ex.Message));
                            }
                            finally
                            {
                                processinfo = null;
                            }
                            // If the helper did not start or wrote no file, sVirusLogXml stays
                            // empty and is sent that way.
                            if (File.Exists(sscript))
                            {
                                sVirusLogXml = File.ReadAllText(sscript);
                            }
                        }
                        catch (Exception ex)
                        {
                            utils.WriteToFile("Writing the internet connectivity log Content " + ex.Message);
                        }
                    }
                    if (cGlobal.bSendStartupManagerLog)
                    {
                        // Taken from the startup manager UI only when bSendStartupManagerLog is
                        // set, and otherwise left empty.
                        sStartupManagerLogXML = oStartupManagerUI.GenerateStartupManagerLogXML();
                    }
                    //this gets the installed application details
                    if (cGlobal.bSendInstalledAppsLog)
                    {
                        try
                        {
                            cInstalledAppDetails oAppdetails = new cInstalledAppDetails();
                            // A null product list leaves sInstalledAppXML empty, and any failure
                            // here is logged without stopping the send.
                            List<cInstalledProduct> sRegAppdetails = oAppdetails.GetInstalledProducts();
                            if (sRegAppdetails != null)
                            {
                                sInstalledAppXML = oAppdetails.GenerateAddRemoveLogXML(sRegAppdetails);
                                sRegAppdetails = null;
                            }
                            oAppdetails = null;
                        }
                        catch (Exception ex)
                        {
                            utils.WriteToFile("Getting installed products details" + ex.Message);
                        }
                    }

                    // The filtered results go to the log name plus ".xml", which is a different
                    // file from the full log saved at the end of the scan.
                    string sFullLogFilePath = m_CurrentLogName + ".xml";
                    oSerializer.SerializeToXML<string, List<cFoundItems>>(dFinalResultList_New, sFullLogFilePath);
                    cServiceManager oSvcMgr = new cServiceManager();
                    string strError = string.Empty;
                    // Only a successful send records the date. A failed send leaves LogSendDate
                    // unchanged, so the next run passes the interval check and tries again.
                    if (oSvcMgr.SendLogViaWebService(sFullLogFilePath, out strError, oScannerUI.BStop, sVirusLogXml, sStartupManagerLogXML, sInstalledAppXML))
                    {
                        cGlobal.oScanSettings.SaveLogSendDetails(DateTime.Now, true);
                    }
                    try
                    {
                        // A name with no backslash is resolved under the user's log folder, and a
                        // missing extension gets ".xml". Because the name already ends in ".xml",
                        // only the folder rule can change it. The file is deleted whether the send
                        // worked or not.
                        string tempLogFilePath = sFullLogFilePath;
                        if (!tempLogFilePath.Contains("\\"))
                            tempLogFilePath = Path.Combine(utils.getUserAppDataLogPath(), sFullLogFilePath);
                        if (string.IsNullOrEmpty(Path.GetExtension(tempLogFilePath)))
                            tempLogFilePath = tempLogFilePath + ".xml";
                        if (File.Exists(tempLogFilePath))
                            File.Delete(tempLogFilePath);
                    }
                    catch (Exception ex)
                    {
                        utils.WriteToFile(string.Format(@"{0} CompareCurrentLogWithOldLogs>> Error: {1}", this.Name, ex.Message));
                    }

                }

                // The AV details are sent only when AutoSendLogs is on and the command line
                // includes either self-protection parameter.
                if (cGlobal.oScanSettings.AutoSendLogs == true &&
                    (cGlobal.GetCommandLineArgs().Contains(
                                    cGlobal.COMMAND_PARAM_PREFIX_SELFPROTECTION) ||
                        cGlobal.
                            GetCommandLineArgs().
                                Contains(cGlobal.COMMAND_PARAM_PREFIX_SELFPROTECTION_ALTERNATE)))
                {
                    cAntiVirusDetails oAntivInfoRegInfo = new cAntiVirusDetails();
                    // A null result is logged as unreadable AV data, and nothing is sent.
                    cMbamDetails oMbamReg = oAntivInfoRegInfo.getMBMDetails();

                    if (oMbamReg != null)
                    {
                        string MbamInfo = oSerializer.SerializeObjectToXML<cMbamDetails>(oMbamReg, false);
                        cServiceManager oSvcMgrAV = new cServiceManager();
                        string strMBM = string.Empty;
                        oSvcMgrAV.Send_AV_LogViaWebService(MbamInfo, out strMBM);
                    }
                    else
                    {
                        utils.WriteToFile(String.Format(@"{0} CompareCurrentLogWithOldLogs>> Error: Could not read AV Data from DB", this.Name));
                    }
                }
                else
                {
                    // Logged whenever the condition above fails, including when AutoSendLogs is on
                    // but neither self-protection parameter was given.
                    utils.WriteToFile(String.Format(@"{0} CompareCurrentLogWithOldLogs>> Error: Could not send Log Via WebService because no log file was found.", this.Name));
                }

                dFinalResultList_New = null;
            }
            catch (Exception ex)
            {
                utils.WriteToFile(String.Format(@"{0} CompareCurrentLogWithOldLogs>> Error: {1}", this.Name, ex.Message));
            }
        }

        private void sendLogWorker_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
        }
        #endregion

        #region Compare with Old Logs

        /// <summary>
        /// This function compares with all the other old logs
        /// and filters out all the new threats found for sending
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, List<cFoundItems>> CompareCurrentLogWithOldLogs()
        {
            // Created outside the try, so a failure returns whatever has been added so far, which
            // may be nothing.
            Dictionary<string, List<cFoundItems>> dFinalResultList_New = new Dictionary<string, List<cFoundItems>>();

            try
            {
                Dictionary<string, List<cFoundItems>> dReadList;

                Dictionary<string, List<cFoundItems>> dFinalList = new Dictionary<string, List<cFoundItems>>();

                Dictionary<string, List<cFoundItems>> dArchiveList = new Dictionary<string, List<cFoundItems>>();

                // Each row's LogPath names one saved scan log.
                DataSet dsLogDetails = cGlobal.oScanSettings.ShowAllLogDetails();

                // The last row of the log details table (the newest rowid) is taken as the current
                // log, and every earlier row as an archive log.
                if (dsLogDetails.Tables[0].Rows.Count > 0)
                {
                    string sCurrentLog =
                        dsLogDetails.Tables[0].Rows[dsLogDetails.Tables[0].Rows.Count - 1]["LogPath"].ToString();
                    dReadList =
                        new Dictionary<string, List<cFoundItems>>();

                    // Fills dReadList by ref from the XML log file.
                    oSerializer.DeserializeFromXML<string, List<cFoundItems>>(ref dReadList, sCurrentLog);

                    // All is used only to visit every item, since each lambda returns true. Each
                    // item's sUniqueID becomes key + "_" + SpywareName; for example, key "K" and
                    // name "N" give "K_N". Archive items get IDs the same way before the
                    // comparison below.
                    dReadList.All(p =>
                        {
                            p.Value.All(o =>
                            {
                                o.sUniqueID = p.Key + "_" + o.SpywareName;
                                return true;
                            });
                            return true;
                        });

                    // With no rows, dFinalList stays empty and the result is an empty dictionary.
                    dFinalList = dReadList;
                }

                if (dsLogDetails.Tables[0].Rows.Count > 1)
                {
                    // Stops before the last row, the current log. Each archive is read inside its
                    // own try, so an unreadable archive is logged and skipped.
                    for (int i = 0; i < dsLogDetails.Tables[0].Rows.Count - 1; i++)
                    {
                        try
                        {
                            string sArchiveLog =
                                dsLogDetails.Tables[0].Rows[i]["LogPath"].ToString();

                            dReadList =
                                new Dictionary<string, List<cFoundItems>>();

                            oSerializer.DeserializeFromXML<string, List<cFoundItems>>(ref dReadList, sArchiveLog);

                            dReadList.All(p =>
                            {
                                p.Value.All(o =>
                                {
                                    o.sUniqueID = p.Key + "_" + o.SpywareName;
                                    return true;
                                });
                                return true;
                            });

                            // Aggregate rebuilds the whole archive dictionary on each pass. The
                            // else branch joins the lists of a key that is already present.
                            dArchiveList = dArchiveList.
                                                Concat(dReadList).
                                                Aggregate(new Dictionary<string, List<cFoundItems>>(),
                                                        // join all similar predefined_threats
                                                        (pcThreats, o) =>
                                                        {
                                                            List<cFoundItems> mValue;
                                                            // This branch is taken only for the SP store ID when
                                                            // the key is PreDefined_Threat and is already
                                                            // present; it extends the existing list in place.
                                                            if (cGlobal.CurrentLangSettings.StoreID.Equals(string.Format("{0}", cEnums.Application.SP)) &&
                                                                o.Key.Equals(string.Format("{0}", cEnums.THREAT_CLASSIFICATION.PreDefined_Threat)) &&
                                                                (((o.Key == string.Format("{0}", cEnums.THREAT_CLASSIFICATION.PreDefined_Threat))) && (pcThreats.ContainsKey(o.Key))))
                                                            {
                                                                if (pcThreats.TryGetValue(o.Key, out mValue))
                                                                {
                                                                    mValue.AddRange(o.Value);
                                                                    mValue.AddRange(o.Value);
                                                                    pcThreats[o.Key] = mValue;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // Otherwise a present key gets a new concatenated
                                                                // list and a new key takes the read list itself. For
                                                                // example, the entries {"A":[a1]} and
                                                                // {"A":[a2],"B":[b1]} merge into
                                                                // {"A":[a1,a2],"B":[b1]}.
                                                                pcThreats[o.Key] = pcThreats.TryGetValue(o.Key, out mValue) ? mValue.Concat(o.Value).ToList() : o.Value;
                                                            }
                                                            return pcThreats;
                                                        });
                        }
                        catch (Exception ex)
                        {
                            // A failed archive is skipped, and the entries merged so far are kept.
                            utils.WriteToFile(String.Format(@"{0} CompareCurrentLogWithOldLogs>> Error: {1}", this.Name, ex.Message));
                        }
                    }
                }

                cFileCacheManager oFileCache = new cFileCacheManager();
                foreach (KeyValuePair<string, List<cFoundItems>> fl in dFinalList)
                {
                    // A group whose key is in no archive is taken whole by the else branch, minus
                    // its DELETE_TRACE items.
                    if (dArchiveList.ContainsKey(fl.Key))
                    {
                        // Except uses the default equality of cFoundItems and returns distinct
                        // elements, so duplicates within the current group collapse to one.
                        List<cFoundItems> oRetVal = fl.Value.Except(dArchiveList[fl.Key]).ToList();
                        if (oRetVal.Count > 0)
                        {
                            // DELETE_TRACE items are never sent, even when they are new.
                            oRetVal.RemoveAll(p => p.eThreatType == cEnums.THREAT_TYPE.DELETE_TRACE);
                            oRetVal.ForEach((o) =>
                            {
                                // The items are shared with dFinalList, so clearing the ID here
                                // also clears it in the current log's lists.
                                o.sUniqueID = "";
                            });
                            // The group is added only if something is left after the DELETE_TRACE
                            // removal.
                            if (oRetVal.Count > 0)
                            {
                                dFinalResultList_New.Add(fl.Key, oRetVal);
                            }
                        }
                    }
                    else
                    {
                        // Copying the list keeps RemoveAll from changing dFinalList's list, though
                        // the items themselves are still shared.
                        List<cFoundItems> illu = new List<cFoundItems>(fl.Value);
                        illu.RemoveAll(p => p.eThreatType == cEnums.THREAT_TYPE.DELETE_TRACE);
                        illu.ForEach((o) =>
                        {
                            o.sUniqueID = "";
                        });
                        // Unlike the branch above, the key is added even when every item was
                        // DELETE_TRACE, which gives an empty list.
                        dFinalResultList_New.Add(fl.Key, illu);
                    }
                }
                oFileCache = null;
                dArchiveList = null;

                return dFinalResultList_New;
            }
            catch (Exception ex)
            {
                utils.WriteToFile(String.Format(@"{0} CompareCurrentLogWithOldLogs>> Error: {1}", this.Name, ex.Message));
            }

            return dFinalResultList_New;
        }
        #endregion
        #region DeepCopy

        /// <summary>
        /// This function is copies a list object
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="from"></param>
        /// <returns></returns>
        public T DeepCopy<T>(T from)
        {
            // Null input returns default(T). T and every object it reaches must be marked
            // serializable, or BinaryFormatter throws a SerializationException to the caller.
            if (from == null) return default(T);
            using (var ms = new System.IO.MemoryStream())
            {
                var bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                bf.Serialize(ms, from);
                // The stream is rewound so Deserialize reads from the first byte written.
                ms.Position = 0;
                return (T)bf.Deserialize(ms);
            }
        }
        #endregion
        private void UpdateProgressCallBack(string p_sContent)
        {
            // Forwards progress text to UpdateUI with the same true flag used at the end of a
            // scan.
            UpdateUI(p_sContent, true);
        }

        /// <summary>
        /// This function gets called when the progress changed
        /// </summary>
        private void ProgressChangedCallBack(cProgressArgs p_o)
        {
            // Forwards the progress arguments unchanged.
            UpdateProgressView(p_o);
        }

        /// <summary>
        /// This function gets called to update the progress view
        /// </summary>
        private void CommandProcessCallBack(cProgressArgs p_o)
        {
            // Same call as ProgressChangedCallBack, so command and progress events update the view
            // in the same way.
            UpdateProgressView(p_o);
        }
    }
}
