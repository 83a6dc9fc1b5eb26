/*
 * Carries out removal of found threats from a scan result: it deletes files, kills processes and
 * deletes registry keys or values, and reports progress and completion through events.
 * SQLiteScanThreatAction is the entry point. It walks each result list and sends each item to
 * DeleteFile, to CUtils.KillProcessSystemItem followed by DeleteFile, or to DeleteRegistryItem,
 * depending on where the item was found. lsDeletedItems is shared by these methods so each path is
 * deleted once per run. It is emptied and set to null when the run ends, and DeleteFile or the
 * next run create it again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ScanEngine.Core;
using System.Threading;
using ScanEngine.Utils;
using ScanEngine.Data;
using Microsoft.Win32;

namespace ScanEngine.Actions
{
    class cThreatActionHandler
    {
        public delegate void delProgressChanged(ScanEngine.Core.cProgressArgs oProgressArgs);
        public delegate void delScanCompleted(bool bFinished);
        public delegate bool delUserConfirmation(string sQuestion);
        public event cThreatActionHandler.delProgressChanged oEventProgressChanged;
        public event cThreatActionHandler.delScanCompleted oEventScanCompleted;
        public event cThreatActionHandler.delUserConfirmation oEventUserConfirmation;
        /// <summary>
        /// Checked only between dictionary entries of a run, so items already under way in the
        /// current list still finish.
        /// </summary>
        public bool bStopScan { get; set; }
        /// <summary>
        /// Polled every 200 ms while true, which holds the run at the start of the next dictionary
        /// entry.
        /// </summary>
        public bool bScanPaused { get; set; }
        public cProgressArgs oProgress;
        /// <summary>
        /// Paths already passed to deletion in the current run; DeleteFile consults it to skip
        /// repeats.
        /// </summary>
        private List<string> lsDeletedItems;
        private CUtils oUtils;
        private cSQliteFunction oSQlite;


        /// <summary>
        /// Deletes a path only the first time it is requested in a run. The list compares strings
        /// exactly, so the same path in a different letter case is deleted again.
        /// </summary>
        internal void DeleteFile(string filePath)
        {
            if (lsDeletedItems == null)
            { lsDeletedItems = new List<string>(); }
            if (!lsDeletedItems.Contains(filePath))
            { lsDeletedItems.Add(filePath); }
            else
            { return; }

            //// Delete file     
            oUtils.DeleteFileSystemItem(filePath);
        }
        /// <summary>
        /// Acts only on items whose IsParentId is true. Value_1 selects the hive, Value_2 is the
        /// subkey path and Value_3 is the value name. Any failure is logged together with Value_2
        /// and is not rethrown.
        /// </summary>
        private void DeleteRegistryItem(cFoundItems oRegistryItems)
        {
            try
            {
                if (oRegistryItems.IsParentId)
                {
                    string sLocation = Path.Combine(oRegistryItems.Value_1, oRegistryItems.Value_2);
                    string sKey = System.Convert.ToString(oRegistryItems.Value_3);
                    RegistryKey oRegSubKey = oUtils.GetRegistryHive(oRegistryItems.Value_1);
                    // An empty value name means the whole subkey under the hive is removed,
                    // including all its children.
                    if (string.IsNullOrEmpty(sKey))
                    {
                        //// Delete both Key Value and Key Location
                        if (oRegSubKey != null)
                        {
                            if (oRegSubKey.OpenSubKey(oRegistryItems.Value_2) != null)
                            {
                                oRegSubKey.DeleteSubKeyTree(oRegistryItems.Value_2);
                                oRegSubKey.Close();
                            }
                        }
                    }
                    else
                    {
                        // Opened writable because DeleteValue needs write access. If the hive
                        // lookup returns null, the call throws and ends in the catch below.
                        oRegSubKey = oUtils.GetRegistryHive(oRegistryItems.Value_1).OpenSubKey(oRegistryItems.Value_2, true);

                        //// Delete Key value
                        if (oRegSubKey != null)
                        {
                            if (oRegSubKey.GetValue(sKey) != null)
                            {
                                oRegSubKey.DeleteValue(sKey);
                                oRegSubKey.Close();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format(StringDecryptor.Decrypt(-1186427794 ^ -1184898744), oRegistryItems.Value_2, ex.Message));
            }
        }
        /// <summary>
        /// Reuses one cProgressArgs instance for every report. A listener that keeps the object
        /// sees it overwritten by the next call. Nothing is filled in or sent when there are no
        /// subscribers.
        /// </summary>
        public void SendProgressReport(string sCustomMsg, bool bPrintOnNewLine, string sFilePath, int iProgress, int iMaxCount)
        {
            if (oProgress == null)
            { oProgress = new cProgressArgs(); }

            if (oEventProgressChanged != null)
            {
                oProgress.CustomMessage = sCustomMsg;
                oProgress.PrintOnNewLine = bPrintOnNewLine;
                oProgress.ScanItem = sFilePath;
                oProgress.MaxCount = iMaxCount;
                oProgress.Progress = iProgress;
                
                oEventProgressChanged(oProgress);
            }
        }
        /// <summary>
        /// Runs every found item once, in dictionary order. The dictionary is only read and is
        /// never reassigned despite being passed by ref.
        /// </summary>
        public void SQLiteScanThreatAction<TKey>(ref Dictionary<TKey, List<cFoundItems>> dicScanResult, int iScanResultCount)
        {
            try
            {
                // Counts every item across all lists, including items whose area matches no
                // branch. For example, keys holding 3 and 2 items report progress 1 to 5 against
                // iScanResultCount.
                int iProgressValue = 0;
                if (lsDeletedItems == null)
                { lsDeletedItems = new List<string>(); }

                foreach (var item in dicScanResult)
                {
                    while (bScanPaused)
                    {
                        Thread.Sleep(200);
                    }

                    // Returning here skips the completion event, although the finally block still
                    // clears the deleted-items list.
                    if (bStopScan)
                    { return; }

                    foreach (cFoundItems threatAction in item.Value)
                    {
                        iProgressValue++;

                        #region Delete File

                        if (threatAction.FoundArea.Equals(cEnums.eScanArea.Cookies) || threatAction.FoundArea.Equals(cEnums.eScanArea.FileSystem))
                        {
                            SendProgressReport(string.Format(StringDecryptor.Decrypt(2016477902 ^ -547169534 ^ -1488669266), threatAction.Value_1, iProgressValue, iScanResultCount), false, threatAction.Value_1, iProgressValue, iScanResultCount);
                            DeleteFile(threatAction.Value_1);
                        }

                        #endregion

                        #region Kill Process

                        else if (threatAction.FoundArea == cEnums.eScanArea.Memory)
                        {
                            SendProgressReport(string.Format(cResourceManager.LoadString(StringDecryptor.Decrypt(unchecked(-(-936430171)) ^ 935831283)), threatAction.Value_1, iProgressValue, iScanResultCount), false, threatAction.Value_1, iProgressValue, iScanResultCount);
                            oUtils.KillProcessSystemItem(threatAction);
                            DeleteFile(threatAction.Value_1);
                        }

                        #endregion

                        #region Delete Registry

                        else if (threatAction.FoundArea.Equals(cEnums.eScanArea.Registry) || threatAction.FoundArea.Equals(cEnums.eScanArea.RegistryValueData))
                        {
                            // Registry items report Value_2, the subkey path, as the scan item
                            // instead of Value_1.
                            SendProgressReport(string.Format(cResourceManager.LoadString(StringDecryptor.Decrypt(-941800079 ^ -943052327)), threatAction.Value_1, iProgressValue, iScanResultCount), false, threatAction.Value_2, iProgressValue, iScanResultCount);
                            DeleteRegistryItem(threatAction);
                        }

                        #endregion
                    }
                }

                // Raised only when every entry was processed without a stop or an exception.
                if (oEventScanCompleted != null)
                { oEventScanCompleted(true); }
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(StringDecryptor.Decrypt(203255504 ^ 251365870 ^ 49384428) + ex);
            }
            finally
            {
                // Resetting the list makes deduplication apply per run, so a later run may delete
                // a path again.
                if (lsDeletedItems != null)
                {
                    lsDeletedItems.Clear();
                    lsDeletedItems = null;
                }
            }
        }
        public cThreatActionHandler()
        {
            lsDeletedItems = new List<string>();
            oUtils = new CUtils();
            oSQlite = new cSQliteFunction();
        }
    }
}
