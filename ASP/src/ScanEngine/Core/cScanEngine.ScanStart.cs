/*
 * Starts the scan phases of cScanEngine and runs its queued non-scan actions. File system scans
 * walk sCustomFilePathList and send each entry to ScanFileSystem or ScanFile according to
 * m_ScanType. The registry scan loads signatures from a serialized cache, or else from the
 * database, before ScanWindowsRegistry runs. The memory scan collects process module paths, scans
 * each one, and can fold their folders into CustomFilePathList for a quick scan. All phases poll
 * bAbortScan and PauseScan, advance pArgs.Progress and the shared counters, and report through
 * ExposeDelegateProperties. Processing runs only the first set action flag, and the quarantine and
 * update helpers set eCurrentActionValue around their work.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Threading;
using System.Diagnostics;
using System.Security.Permissions;
using Microsoft.Win32;
using libyaraNET;

using ScanDll;
using ScanEngine.Utils;
using ScanEngine.Core;
using ScanEngine.RegistryUtils;

namespace ScanEngine.Core
{
    public partial class cScanEngine
    {
        #region Public Methods

        /// <summary>
        /// Initialize the file system scanning for windows 7
        /// </summary>
        /// <returns></returns>
        public bool InitializeFileSystemScan()
        {
            // Every path through this method returns true, including after an exception that is
            // only logged, so callers cannot tell from the result whether the scan succeeded.
            try
            {
                // Records whether WOW64 redirection was turned off for the current entry, so that
                // EnableWin64FsRedirection is called only in that case.
                bool bWow64FsRedirection = false;

                GC.Collect();

                try
                {
                    // Yara set-up and the removal of the update executable have their own try, so
                    // a failure in either is logged and the file scan still goes ahead. The rules
                    // and context created here are released in the finally block below.
                    InitializeYara();

                    // Convert.ToString turns a missing registry value (null) into an empty string,
                    // so the file is deleted only when the value reads exactly "1".
                    if (Convert.ToString(cGlobal.GetRegValue(@"SOFTWARE\SystemProtected\", "DatabaseUpdateService")) == "1")
                        File.Delete(cGlobal.DB_UPDATE_FILE_PATH); //Delete the SP DatabaseUpdate.exe once it updates the dat file.
                }
                catch (Exception Ex)
                {
                    oUtil.WriteToFile("ScanDll:cScanEngine:InitializeFileSystemScan_Win7():Error:" + Ex.Message);
                }

                //Return, if the scan is cancelled
                if (bAbortScan)
                    return true;

                //Raise the progress when the scan is started for file system
                ExposeDelegateProperties(cResourceManager.LoadString("IDS_STARTED_SCAN"), true, string.Empty, cEnums.eScanArea.FileSystem, 0);
                #region Local
                // Entries are normalised in place, so sCustomFilePathList keeps the trimmed paths
                // after the loop. They are handled one at a time in array order.
                for (int iLoop = 0; iLoop < sCustomFilePathList.Length; iLoop++)
                {
                    #region Local
                    // Both the system folder path and the entry are lowercased, so the prefix test
                    // ignores case. For example, "C:\Windows\System32\Drivers" matches a system
                    // folder of "c:\windows\system32".
                    string sSystemFolder = cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_SYSTEM).ToLower();
                    //check if tye string contains the system folder
                    if (sCustomFilePathList[iLoop].ToLower().StartsWith(sSystemFolder))
                    {
                        // With WOW64 redirection off, a 32-bit process sees the real system folder
                        // rather than the redirected one. The returned value is kept so that
                        // redirection is turned back on after this entry.
                        bWow64FsRedirection = cWin32APIs.DisableWin64FsRedirection();
                    }
                    //Exlude trailing path seperator
                    if ((sCustomFilePathList[iLoop].EndsWith("\\")) && (!sCustomFilePathList[iLoop].EndsWith(":\\")))
                        sCustomFilePathList[iLoop] = sCustomFilePathList[iLoop].Substring(0, sCustomFilePathList[iLoop].Length - 1);

                    //Check if folder or directory is not listed in the ignore list, else goto next directory
                    if ((lsIgnoreFolderList.BinarySearch(sCustomFilePathList[iLoop].ToLower()) <= -1) && (lsExcludedFolderList.BinarySearch(sCustomFilePathList[iLoop].ToLower()) <= -1))
                    {
                        #region If Local
                        // An entry gets here only if BinarySearch returned a negative value for
                        // both the ignore list and the excluded list. BinarySearch gives reliable
                        // answers only on lists sorted with the same comparison. The trimming step
                        // has already turned "C:\Temp\" into "C:\Temp", while "C:\" keeps its
                        // backslash because it ends with ":\". Scan types other than the three
                        // tested below treat every entry as a directory.
                        if (m_ScanType == cEnums.eScanType.CustomScan)
                        {
                            // A path that FindDirectoryInDatabase reports as found is skipped
                            // entirely. Otherwise a folder is scanned recursively and anything
                            // else is scanned as one file. In this method ScanFile's third
                            // argument is true, while the pre-SP1 variant passes false.
                            if (!FindDirectoryInDatabase(sCustomFilePathList[iLoop]))
                            {
                                if (oUtil.IsFolder(sCustomFilePathList[iLoop]))
                                    ScanFileSystem(new DirectoryInfo(sCustomFilePathList[iLoop]), string.Empty);
                                else
                                    ScanFile(new FileInfo(sCustomFilePathList[iLoop]), string.Empty, true);
                            }
                        }
                        else if (m_ScanType == cEnums.eScanType.SingleFileScan)
                        {
                            // A single-file scan skips the database lookup and the folder test, so
                            // every entry is opened as a FileInfo.
                            ScanFile(new FileInfo(sCustomFilePathList[iLoop]), string.Empty, true);
                        }
                        else if (m_ScanType == cEnums.eScanType.ContextMenuScan)
                        {
                            // This branch follows the same rules as a custom scan. It also
                            // switches the global profile to CustomScan, but only for entries that
                            // were not found in the database.
                            if (!FindDirectoryInDatabase(sCustomFilePathList[iLoop]))
                            {
                                if (oUtil.IsFolder(sCustomFilePathList[iLoop]))
                                    ScanFileSystem(new DirectoryInfo(sCustomFilePathList[iLoop]), string.Empty);
                                else
                                    ScanFile(new FileInfo(sCustomFilePathList[iLoop]), string.Empty, true);

                                // The profile change is global state and stays in place after this
                                // method returns.
                                cGlobal.ScanprofileInfo.ScanType = cEnums.eScanType.CustomScan;
                            }
                        }
                        else
                            ScanFileSystem(new DirectoryInfo(sCustomFilePathList[iLoop]), string.Empty);
                        #endregion If Local

                        // The next iteration fetches and lowercases the system folder path again,
                        // so nothing depends on this variable keeping its value.
                        sSystemFolder = null;

                        // Redirection is restored after each scanned entry, so the next entry
                        // starts with the default setting.
                        if (bWow64FsRedirection)
                        {
                            cWin32APIs.EnableWin64FsRedirection();
                        }
                    }
                    #endregion
                }
                #endregion Local
                //Raise the progress when the scan is finished
                if (!bAbortScan)
                    ExposeDelegateProperties(cResourceManager.LoadString("IDS_FINISHED_SCAN"), false, string.Empty, cEnums.eScanArea.FileSystem, 0);
            }
            catch (Exception Ex)
            {
                // Exceptions from the loop end the remaining entries, but the finally block below
                // still releases the Yara objects.
                oUtil.WriteToFile("ScanDll:cScanEngine:InitializeFileSystemScan_Win7():Error:" + Ex.Message);                
            }
            finally
            {
                // The Yara rules and context are disposed only when cGlobal.bIsWindows7SP1OrAbove
                // is set. Setting both fields to null afterwards means a later pass through this
                // block, which checks for null first, will not dispose them a second time.
                if (cGlobal.bIsWindows7SP1OrAbove)
                {
                    //// Release all resources
                    if (oYaraRules != null)
                        ((Rules)oYaraRules).Dispose();
                    if (oYaraContext != null)
                        ((YaraContext)oYaraContext).Dispose();

                    oYaraRules = null;
                    oYaraContext = null;
                }
            }

            return true;
        }

        /// <summary>
        /// Initialize the file system scanning for windows 7 sp1 lower
        /// </summary>
        /// <returns></returns>
        public bool InitializeFileSystemScan_Win7SP1Lower()
        {
            // This follows the same per-entry flow as InitializeFileSystemScan but does no Yara
            // set-up or clean-up, and it passes false as ScanFile's third argument.
            try
            {
                bool bWow64FsRedirection = false;

                GC.Collect();

                // The log line is written before the abort check, so it appears even when the scan
                // was already cancelled.
                oUtil.WriteToFile("ScanDll:cScanEngine:InitializeFileSystemScan_Win7SP1Below():Considering Directories from Database for scan...");

                //Return, if the scan is cancelled
                if (bAbortScan)
                    return true;

                //Raise the progress when the scan is started for file system
                ExposeDelegateProperties(cResourceManager.LoadString("IDS_STARTED_SCAN"), true, string.Empty, cEnums.eScanArea.FileSystem, 0);
                #region Local
                // Entries are trimmed in place here as well. The separator is tested through
                // Path.DirectorySeparatorChar, which is a backslash on Windows, so trimming works
                // the same as in the other variant.
                for (int iLoop = 0; iLoop < sCustomFilePathList.Length; iLoop++)
                {
                    #region Local
                    string sSystemFolder = cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_SYSTEM).ToLower();
                    //check if tye string contains the system folder
                    if (sCustomFilePathList[iLoop].ToLower().StartsWith(sSystemFolder))
                    {
                        // As in the other variant, the value returned decides whether redirection
                        // is re-enabled after this entry is scanned.
                        bWow64FsRedirection = cWin32APIs.DisableWin64FsRedirection();
                    }
                    //Exlude trailing path seperator
                    if ((sCustomFilePathList[iLoop].EndsWith(Path.DirectorySeparatorChar.ToString())) && (!sCustomFilePathList[iLoop].EndsWith(":\\")))
                        sCustomFilePathList[iLoop] = sCustomFilePathList[iLoop].Substring(0, sCustomFilePathList[iLoop].Length - 1);

                    //Check if folder or directory is not listed in the ignore list, else goto next directory
                    if ((lsIgnoreFolderList.BinarySearch(sCustomFilePathList[iLoop].ToLower()) <= -1) && (lsExcludedFolderList.BinarySearch(sCustomFilePathList[iLoop].ToLower()) <= -1))
                    {
                        #region If Local
                        // Custom and context-menu scans skip entries that the database lookup
                        // reports as found. Folders are scanned recursively, and any other path is
                        // scanned as one file.
                        if (m_ScanType == cEnums.eScanType.CustomScan)
                        {
                            if (!FindDirectoryInDatabase(sCustomFilePathList[iLoop]))
                            {
                                if (oUtil.IsFolder(sCustomFilePathList[iLoop]))
                                    ScanFileSystem(new DirectoryInfo(sCustomFilePathList[iLoop]), string.Empty);
                                else
                                    ScanFile(new FileInfo(sCustomFilePathList[iLoop]), string.Empty, false);
                            }
                        }
                        else if (m_ScanType == cEnums.eScanType.SingleFileScan)
                        {
                            // Every entry is scanned as a single file, with no database lookup and
                            // no folder test.
                            ScanFile(new FileInfo(sCustomFilePathList[iLoop]), string.Empty, false);
                        }
                        else if (m_ScanType == cEnums.eScanType.ContextMenuScan)
                        {
                            if (!FindDirectoryInDatabase(sCustomFilePathList[iLoop]))
                            {
                                if (oUtil.IsFolder(sCustomFilePathList[iLoop]))
                                    ScanFileSystem(new DirectoryInfo(sCustomFilePathList[iLoop]), string.Empty);
                                else
                                    ScanFile(new FileInfo(sCustomFilePathList[iLoop]), string.Empty, false);

                                // The global profile switches to CustomScan only for context-menu
                                // entries that were actually scanned.
                                cGlobal.ScanprofileInfo.ScanType = cEnums.eScanType.CustomScan;
                            }
                        }
                        else
                            ScanFileSystem(new DirectoryInfo(sCustomFilePathList[iLoop]), string.Empty);
                        #endregion If Local

                        sSystemFolder = null;

                        // Only entries that passed the ignore and excluded checks reach this
                        // re-enable step.
                        if (bWow64FsRedirection)
                        {
                            cWin32APIs.EnableWin64FsRedirection();
                        }
                    }
                    #endregion
                }
                #endregion Local
                //Raise the progress when the scan is finished
                if (!bAbortScan)
                    ExposeDelegateProperties(cResourceManager.LoadString("IDS_FINISHED_SCAN"), false, string.Empty, cEnums.eScanArea.FileSystem, 0);
            }
            catch (Exception Ex)
            {
                // A failure ends the remaining entries and is logged under this variant's own tag.
                // The method still returns true.
                oUtil.WriteToFile("ScanDll:cScanEngine:InitializeFileSystemScan_Win7SP1Below():Error:" + Ex.Message);
            }

            // As with the other variant, true is returned whether or not an exception occurred.
            return true;
        }

        /// <summary>
        /// Initialize the registry scanning
        /// </summary>
        /// <returns></returns>
        public bool InitializeRegistryScan()
        {
            try
            {
                // Unlike the file system methods, this one returns false on failure, so callers
                // can react to a registry scan that did not run.
                GC.Collect();

                //Return, if the scan is cancelled
                if (bAbortScan)
                    return true;

                //Raise the progress when the scan is started for file system
                ExposeDelegateProperties(cResourceManager.LoadString("IDS_STARTED_SCAN"), true, string.Empty, cEnums.eScanArea.Registry, 0);

                //Deserialize spyware registry data from disk
                if (!oSerializer.DeserializeData(ref oRegistrySignatures, cEnums.eDbType.Registry, bDatabaseNew))
                {
                    //If deserialization failed.
                    //Load data from Dat file / database and serialize it to disk.
                    if (oLoadDatabase.LoadData(ref oRegistrySignatures, cEnums.eDbType.Registry))
                    {
                        // When the cache could not be read, signatures are loaded from the
                        // database and written back through the serializer so that a later run can
                        // deserialize them. If LoadData also fails, the method returns false
                        // before scanning and without raising the finished event.
                        oSerializer.SerializeData(ref oRegistrySignatures, cEnums.eDbType.Registry);
                    }
                    else
                        return false;
                }

                // ScanWindowsRegistry runs against the oRegistrySignatures collection filled in
                // above.
                ScanWindowsRegistry();

                //Raise the progress when the scan is finished
                if (!bAbortScan)
                    ExposeDelegateProperties(cResourceManager.LoadString("IDS_FINISHED_SCAN"), true, string.Empty, cEnums.eScanArea.Registry, 0);
                // The signatures are cleared and dropped after every run, so each call loads them
                // again, either from the cache or from the database.
                oRegistrySignatures.Clear();
                oRegistrySignatures = null;
                GC.Collect();

                // True means the signatures were loaded and the scan completed without an
                // exception, including when bAbortScan cut the scan short.
                return true;
            }
            catch (Exception Ex)
            {
                oUtil.WriteToFile("ScanDll:cScanEngine:InitializeRegistryScan():Error:" + Ex.Message);
                // Any exception, including one from loading or serializing, is logged and reported
                // as false.
                return false;
            }
        }

        /// <summary>
        /// Dispose database free files
        /// </summary>
        public void DisposeFileArrays()
        {
            // Each collection is cleared only when it exists, then its reference is set to null.
            // Calling this twice is harmless, because the null checks skip anything already
            // released.
            try
            {
                if (oFilePathsSignatures != null)
                {
                    oFilePathsSignatures.Clear();
                }
                if (oMd5Signatures != null)
                {
                    oMd5Signatures.Clear();
                }
                if (oFileSignatureSignatures != null)
                {
                    oFileSignatureSignatures.Clear();
                }
                if (oFoldersSignatures != null)
                {
                    oFoldersSignatures.Clear();
                }
                // The four file signature collections are set to null together in one chained
                // assignment, after each was cleared above.
                oFilePathsSignatures = oMd5Signatures = oFileSignatureSignatures = oFoldersSignatures = null;

                if (lsDigSignSignatures != null)
                {
                    lsDigSignSignatures.Clear();
                }
                if (lsSetupSignSignatures != null)
                {
                    lsSetupSignSignatures.Clear();
                }
                if (lsStrSetupSignSignatures != null)
                {
                    lsStrSetupSignSignatures.Clear();
                }
                // The three list fields are set to null after being cleared. Code that uses them
                // later must allow for null or load them again.
                lsDigSignSignatures = lsSetupSignSignatures = null;
                lsStrSetupSignSignatures = null;
                // alQuickScanDirList is shared through cGlobal, and ScanSystemMemory creates a new
                // one when it finds null, so setting it to null here does not break a later memory
                // scan.
                if (cGlobal.alQuickScanDirList != null)
                {
                    cGlobal.alQuickScanDirList.Clear();
                }
                cGlobal.alQuickScanDirList = null;
                // The setup signature and string lists belong to ScanDll.cGlobal, so clearing them
                // affects every user of that shared state, not just this engine.
                if (ScanDll.cGlobal.lsSetupSignatures != null)
                {
                    ScanDll.cGlobal.lsSetupSignatures.Clear();
                }
                if (ScanDll.cGlobal.lsSetupStrings != null)
                {
                    ScanDll.cGlobal.lsSetupStrings.Clear();
                }
                ScanDll.cGlobal.lsSetupStrings = null;
                ScanDll.cGlobal.lsSetupSignatures = null;
                GC.Collect();
            }
            catch (Exception Ex)
            {
                oUtil.WriteToFile("ScanDll:cScanEngine:DisposeFileArrays():" + Ex.Message);
            }
        }

        /// <summary>
        /// Reset all results
        /// </summary>
        public void ResetAllResults()
        {
            // The instance result collections are cleared and then set to null, while the static
            // registry detail lists in cRegistrySections are only cleared and stay allocated.
            try
            {
                if (oMd5FoundItems != null)
                {
                    oMd5FoundItems.Clear();
                }
                if (oFilePathsFoundItems != null)
                {
                    oFilePathsFoundItems.Clear();
                }
                if (oFileSignatureFoundItems != null)
                {
                    oFileSignatureFoundItems.Clear();
                }
                if (oFoldersFoundItems != null)
                {
                    oFoldersFoundItems.Clear();
                }
                if (oCookiesFoundItems != null)
                {
                    oCookiesFoundItems.Clear();
                }
                if (oRegistryFoundItems != null)
                {
                    oRegistryFoundItems.Clear();
                }
                if (DFinalResultList != null)
                {
                    DFinalResultList.Clear();
                }
                // cRegistrySections lists are static, so this reset empties them for every engine
                // instance.
                if (cRegistrySections.lstRegDetails != null)
                {
                    cRegistrySections.lstRegDetails.Clear();
                }
                if (cRegistrySections.lstErrorRegDetails != null)
                {
                    cRegistrySections.lstErrorRegDetails.Clear();
                }
                // After this, the found-item fields are null, so code that adds results must
                // create the collections first.
                oMd5FoundItems = oFilePathsFoundItems = oFileSignatureFoundItems = oFoldersFoundItems = null;

                oCookiesFoundItems = oRegistryFoundItems = null;
                DFinalResultList = null;
                // Every total and per-area counter returns to zero, so the next scan's counts
                // start fresh.
                iTotalItemsFound = 0;
                iFileScanCount = 0;
                iRegistryScanCount = 0;
                iFileInfectionCount = 0;
                iMemoryInfectionCount = 0;
                iRegistryInfectionCount = 0;
                iCookiesInfectionCount = 0;
                iWindowsSettingInfectionCount = 0;
            }
            catch (Exception Ex)
            {
                oUtil.WriteToFile("ScanDll:cScanEngine:ResetAllResults():" + Ex.Message);
            }
            finally
            {
                // The collection in finally runs even when clearing throws part way through.
                GC.Collect();
            }
        }

        /// <summary>
        /// Monitor Process of the scan engine
        /// </summary>
        void Processing()
        {
            // The flags are tested in a fixed order, and only the first one that is set runs. For
            // example, with both bQuarantineList and bQuarantineDelete set, only the list is
            // shown. None of the flags is reset here.
            try
            {
                //Download the updates from server
                if (bUpdateDefinitions)
                {
                    // eCurrentActionValue is set before and after the update, so code polling it
                    // can tell when the update has finished. If UpdateSignatures itself catches an
                    // error, the value still reaches Update_Finished.
                    eCurrentActionValue = cEnums.eCurrentAction.Update_In_Progress;
                    UpdateSignatures();
                    eCurrentActionValue = cEnums.eCurrentAction.Update_Finished;
                }
                else if (bQuarantineList)
                {
                    // The list is passed to any subscriber and then cleared. A handler that keeps
                    // the reference will therefore see it empty once the event returns.
                    List<cFoundItems> lsQuarantinInfoList = oQuarantine.GetQuarantineList();
                    if (oShowQuarantineListEvent != null)
                    {
                        oShowQuarantineListEvent(lsQuarantinInfoList);
                    }
                    lsQuarantinInfoList.Clear();
                    lsQuarantinInfoList = null;
                }
                else if (bQuarantineRestore)
                {
                    // Passing an empty name makes the restore use the name already stored in
                    // sQuarantineRestoreItemName.
                    QuarantineRestoreSpyware(string.Empty);
                }
                else if (bQuarantineDelete)
                {
                    // If the delete throws, the catch below logs it and eCurrentActionValue stays
                    // at QuarantineDelete_In_Progress.
                    eCurrentActionValue = cEnums.eCurrentAction.QuarantineDelete_In_Progress;
                    oQuarantine.QuarantineDeleteItems(sQuarantineDeleteItemName);
                    eCurrentActionValue = cEnums.eCurrentAction.QuarantineDelete_In_Finished;
                }
                else if (bAddIgnoreFileList)
                {
                    // The status returned through the out parameter is not used by this
                    // dispatcher.
                    bool blIgnoreStatus = false;
                    AddToIgnoreList(sIgnoreFileListToAdd, cEnums.eIgnoreListType.Files, true, out blIgnoreStatus);
                }
                else if (bAddIgnoreFolderList)
                {
                    bool blIgnoreStatus = false;
                    AddToIgnoreList(sIgnoreFolderListToAdd, cEnums.eIgnoreListType.Folder, true, out blIgnoreStatus);
                }
                else if (bRemoveIgnoreFolderList)
                {
                    // Folder and file removals take their paths from separate fields,
                    // sIgnoreFolderListToRemove and sIgnoreFileListToRemove.
                    RemoveFromIgnoreList(sIgnoreFolderListToRemove, cEnums.eIgnoreListType.Folder);
                }
                else if (bRemoveIgnoreFileList)
                {
                    RemoveFromIgnoreList(sIgnoreFileListToRemove, cEnums.eIgnoreListType.Files);
                }
                else if (bShowFileIgnoreList)
                {
                    // The ignore list is read only when a handler is attached, so no work is done
                    // if nobody is listening.
                    if (oShowFileIgnoreList != null)
                        oShowFileIgnoreList(GetFromIgnoreList(cEnums.eIgnoreListType.Files));
                }
                else if (bShowDirectoryIgnoreList)
                {
                    if (oShowDirectoryIgnoreList != null)
                        oShowDirectoryIgnoreList(GetFromIgnoreList(cEnums.eIgnoreListType.Folder));
                }
            }
            catch (Exception Ex)
            {
                oUtil.WriteToFile("ScanDll:cScanEngine:Processing():Error:" + Ex.Message);
            }
        }

        /// <summary>
        /// Quarantine restore spyware
        /// </summary>
        /// <param name="sSpywareName"></param>
        /// <returns></returns>
        public bool QuarantineRestoreSpyware(string sSpywareName)
        {
            // This call runs directly, with no try, so an exception from the quarantine restore
            // leaves eCurrentActionValue at the in-progress value and reaches the caller.
            eCurrentActionValue = cEnums.eCurrentAction.QuarantineRestore_In_Progess;
            // A null or empty argument keeps the name already stored in
            // sQuarantineRestoreItemName. For example, RestoreSpyware("X") stores "X", and a
            // following call with "" restores "X" again.
            if (!string.IsNullOrEmpty(sSpywareName))
            {
                sQuarantineRestoreItemName = sSpywareName;
            }
            // The result comes straight from the quarantine object, and the state is set to
            // finished only after it returns.
            bool blRestorestatus = oQuarantine.QuarantineRestoreItems(sQuarantineRestoreItemName);
            eCurrentActionValue = cEnums.eCurrentAction.QuarantineRestore_Finished;
            return blRestorestatus;
        }

        /// <summary>
        /// Quarantine delete spyware
        /// </summary>
        /// <param name="sSpywareName"></param>
        public void QuarantineDeleteSpyware(string sSpywareName)
        {
            // As with restore, a null or empty name reuses the stored sQuarantineDeleteItemName,
            // and the stored name is replaced only by a non-empty argument.
            eCurrentActionValue = cEnums.eCurrentAction.QuarantineDelete_In_Progress;
            if (!string.IsNullOrEmpty(sSpywareName))
            {
                sQuarantineDeleteItemName = sSpywareName;
            }
            // Nothing from the delete is returned, so the caller learns only that the state
            // reached QuarantineDelete_In_Finished.
            oQuarantine.QuarantineDeleteItems(sQuarantineDeleteItemName);
            eCurrentActionValue = cEnums.eCurrentAction.QuarantineDelete_In_Finished;
        }

        /// <summary>
        /// Raise Quarantine Delete
        /// </summary>
        public void RaiseQuarantineListEvent()
        {
            // This repeats the quarantine-list branch of Processing, but without its try, so an
            // exception from GetQuarantineList reaches the caller.
            List<cFoundItems> lsQuarantinInfoList = oQuarantine.GetQuarantineList();
            if (oShowQuarantineListEvent != null)
            {
                oShowQuarantineListEvent(lsQuarantinInfoList);
            }
            lsQuarantinInfoList.Clear();
            lsQuarantinInfoList = null;
        }

        /// <summary>
        /// Gets the grouped quarantine list
        /// </summary>
        /// <returns></returns>
        public DataSet GetGroupedQuarantineList()
        {
            // Grouping is done entirely by the quarantine object, and this method passes its
            // DataSet through unchanged.
            return oQuarantine.GetGroupedQuarantineList();
        }

        /// <summary>
        /// Update Signatures
        /// </summary>
        /// <returns></returns>
        public bool UpdateSignatures()
        {
            // True means only that checking, and downloading when an update was reported, finished
            // without an exception. It is also true when no new update was available.
            bool blIsUpdate = false;
            try
            {
                ScanEngine.Updator.cUpdator UpdateObj = new ScanEngine.Updator.cUpdator();
                // OnUpdateProgress is attached before CheckForUpdate, so progress raised by the
                // check and by the download both reach this engine.
                UpdateObj.oShowUpdateProgress += new ScanEngine.Updator.cUpdator.delUpdateProgress(OnUpdateProgress);
                //Check for new updates
                if (UpdateObj.CheckForUpdate() == cEnums.eUpdateStatus.NewUpdateAvailable)
                {
                    //Start downloading the new updates available
                    UpdateObj.StartDownloadUpdates();
                }
                blIsUpdate = true;
            }
            catch (Exception x)
            {
                // Unlike the other methods here, errors are written to Console.Error rather than
                // to the log file.
                Console.Error.WriteLine("ScanDll:cScanEngine:UpdateSignatures():Error:" + x.Message);
                blIsUpdate = false;
            }
            return blIsUpdate;
        }

        /// <summary>
        /// Get Executable path
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="pc"></param>
        /// <param name="sMainModuleName"></param>
        /// <returns></returns>
        public bool GetExecutablePath(IntPtr hwnd, Process pc, out string sMainModuleName)
        {
            // A 1024-character buffer is shared by all three lookups below. A path that does not
            // fit makes that lookup fail, and the next one is tried.
            StringBuilder Buffer = new StringBuilder(1024);
            sMainModuleName = string.Empty;
            try
            {
                // Major version 6 or higher tries QueryFullProcessImageName first. Older systems,
                // and any failure here, fall through to the next lookup.
                if (Environment.OSVersion.Version.Major >= 6) // Windows Vista or higher
                {
                    // PROCESS_QUERY_INFORMATION | PROCESS_VM_READ
                    IntPtr ptrExeHwnd = cWin32APIs.OpenProcess(1040u, 0, (uint)pc.Id);
                    if (ptrExeHwnd != IntPtr.Zero)
                    {
                        try
                        {
                            // size goes in as the buffer capacity and is updated in place through
                            // ref by the call.
                            int size = Buffer.Capacity;
                            if (cWin32APIs.QueryFullProcessImageName(ptrExeHwnd, 0, Buffer, ref size))
                            {
                                sMainModuleName = Buffer.ToString();
                                return true;
                            }
                        }
                        finally
                        {
                            // The handle is closed in finally, so it is released both on success
                            // and when the query fails.
                            cWin32APIs.CloseHandle(ptrExeHwnd);
                            ptrExeHwnd = IntPtr.Zero;
                        }
                    }
                }
                // PROCESS_QUERY_INFORMATION | PROCESS_VM_READ
                IntPtr ptrExeHwnd1 = cWin32APIs.OpenProcess(1040u, 0, (uint)pc.Id);
                if (ptrExeHwnd1 != IntPtr.Zero)
                {
                    try
                    {
                        // A null module handle asks GetModuleFileNameEx for the process's main
                        // executable. A result of 0 means failure, and the method then falls
                        // through to the last lookup.
                        uint dwResult = cWin32APIs.GetModuleFileNameEx(ptrExeHwnd1, IntPtr.Zero, Buffer, Buffer.Capacity);
                        if (dwResult > 0)
                        {
                            sMainModuleName = Buffer.ToString();
                            return true;
                        }
                    }
                    finally
                    {
                        cWin32APIs.CloseHandle(ptrExeHwnd1);
                        ptrExeHwnd1 = IntPtr.Zero;
                    }
                }
                // PROCESS_QUERY_INFORMATION
                IntPtr hProcess = cWin32APIs.OpenProcess(1024u, 0, (uint)pc.Id);
                if (hProcess != IntPtr.Zero)
                {
                    try
                    {
                        // GetProcessImageFileName returns a device path rather than a drive path,
                        // so the loop below maps it back to a drive letter.
                        uint dwResult = cWin32APIs.GetProcessImageFileName(hProcess, Buffer, Buffer.Capacity);
                        if (dwResult > 0)
                        {
                            string filename_full = Buffer.ToString();

                            string systemroot = Path.GetPathRoot(filename_full);
                            string[] drivers = Environment.GetLogicalDrives();

                            // Each drive letter is turned into its device name with
                            // QueryDosDevice, and a matching prefix is swapped for the letter. For
                            // example, "\Device\HarddiskVolume2\app\a.exe" with C: mapped to
                            // "\Device\HarddiskVolume2" becomes "C:\app\a.exe". If no drive
                            // matches, the method returns false.
                            foreach (string drive in drivers)
                            {
                                dwResult = cWin32APIs.QueryDosDevice(drive.TrimEnd('\\'), Buffer, Buffer.Capacity);
                                if (dwResult > 0)
                                {
                                    // The same Buffer is reused, so it now holds the device name
                                    // of this drive, not the image path, and its Length is the
                                    // number of characters to strip.
                                    if (filename_full.StartsWith(Buffer.ToString()))
                                    {
                                        filename_full = filename_full.Remove(0, Buffer.Length);
                                        sMainModuleName = drive.TrimEnd('\\') + filename_full;
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        Buffer = null;
                        cWin32APIs.CloseHandle(hProcess);
                        hProcess = IntPtr.Zero;
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                Buffer = null;
            }
            // False is returned when all three lookups fail or any exception occurs, and
            // sMainModuleName is then left as an empty string.
            return false;
        }

        /// <summary>
        /// scan System Memory
        /// </summary>
        public void ScanSystemMemory()
        {
            // The started event is raised before anything can fail, so the GUI shows a memory scan
            // even if module gathering throws.
            ExposeDelegateProperties(cResourceManager.LoadString("IDS_STARTED_SCAN"), true, string.Empty, cEnums.eScanArea.Memory, 0);
            // The quick scan directory list is emptied at the start of every memory scan, or
            // created if DisposeFileArrays set it to null.
            if (cGlobal.alQuickScanDirList == null)
                cGlobal.alQuickScanDirList = new List<string>();
            else
                cGlobal.alQuickScanDirList.Clear();

            // This method owns the module list: it is cleared and dropped in finally whether the
            // scan completes, aborts or throws.
            List<string> lsProcFileLs = null;
            try
            {
                //Get the list of unique module names in the system
                lsProcFileLs = GetProcessModules();
                if (pArgs == null)
                    pArgs = new cProgressArgs();
                // Progress restarts at zero, so module scanning counts 1, 2, 3 and so on no matter
                // how far GetProcessModules advanced it.
                pArgs.Progress = 0;
                foreach (string sFileName in lsProcFileLs)
                {
                    while (PauseScan) Thread.Sleep(200);
                    // A break here still lets GenerateQuickScanDirListFromProcessScan run on the
                    // full module list. The return below skips it and the finished event.
                    if (bAbortScan)
                        break;
                    if (!string.IsNullOrEmpty(sFileName))
                    {
                        if (bAbortScan)
                            return;
                        //Increment the progress scan counter
                        iFileScanCount++;
                        // Progress is reported only on even counts. For example, modules 1 and 3
                        // raise no event, while modules 2 and 4 send their file name and the total
                        // module count.
                        pArgs.Progress++;

                        //Raise an event to display the progress in the GUI
                        if (pArgs.Progress % 2 == 0)
                            ExposeDelegateProperties(sFileName, false, sFileName, cEnums.eScanArea.Memory, lsProcFileLs.Count);

                       ulong ulChecksum = 0;
                        //Scan the process file
                       cFoundItems foundItem = new cFoundItems();
                        cEnums.eDbType eDatabaseType;
                        cMalwareInfo<ulong> sMalwareinfo = null;
                        // Each module is scanned with false as the last argument. A detection is
                        // stored under the Memory scan area together with the checksum, database
                        // type and malware info that the scan returned.
                        if (ScanFileUsingScanDll(sFileName, ref foundItem, out ulChecksum, out eDatabaseType, string.Empty, out sMalwareinfo, false))
                        {
                            _AddInfectionToDicDictionary(foundItem, ulChecksum, eDatabaseType, cEnums.eScanArea.Memory, sMalwareinfo);
                        }
                        // A new cFoundItems is created for every module, so details from one
                        // detection never carry over to the next.
                        foundItem = null;
                    }
                }
                // blQuickScanFlag gates this step, and the called method also checks that the
                // profile is a quick scan.
                if (cGlobal.blQuickScanFlag)
                    GenerateQuickScanDirListFromProcessScan(lsProcFileLs);

                // The finished event is skipped after an abort, so the GUI does not report a
                // completed memory scan.
                if (!bAbortScan)
                    ExposeDelegateProperties(cResourceManager.LoadString("IDS_FINISHED_SCAN"), true, string.Empty, cEnums.eScanArea.Memory, 0);
            }
            catch (Exception x)
            {
                oUtil.WriteToFile("ScanDll:cScanEngine:ScanSystemMemory():Error:" + x.Message);
            }
            finally
            {
                if (lsProcFileLs != null)
                {
                    lsProcFileLs.Clear();
                }
                lsProcFileLs = null;
            }
        }

        /// <summary>
        /// Generates the directory list from processes 
        /// running in memory for Quick Scan
        /// </summary>
        /// <param name="sProcFileLs"></param>
        public void GenerateQuickScanDirListFromProcessScan(List<string> sProcFileLs)
        {
            // Nothing changes unless the global profile is QuickScan, even when called directly.
            if (cGlobal.ScanprofileInfo.ScanType == cEnums.eScanType.QuickScan)
            {
                foreach (string sModuleName in sProcFileLs)
                {
                    // Module paths are already lowercased by GetProcessModules, and lowering the
                    // directory again keeps the substring tests and the duplicate check
                    // case-insensitive.
                    string sModuleDir = Path.GetDirectoryName(sModuleName).ToLower();

                    // Any directory whose path contains one of these words is left out. For
                    // example, "c:\program files\app" is added, while "c:\windows\explorer" and
                    // any path containing "windows" as part of a longer name are not.
                    if (!sModuleDir.Contains("system32")
                        && !sModuleDir.Contains("syswow64")
                        && !sModuleDir.Contains("windows")
                        && !cGlobal.alQuickScanDirList.Contains(sModuleDir))
                    {
                        cGlobal.alQuickScanDirList.Add(sModuleDir);
                    }
                }
                //Merge custom file path list with quick scan dir list
                cGlobal.alQuickScanDirList.AddRange(CustomFilePathList);
                // CustomFilePathList is replaced with the merged array, so a file system scan that
                // runs after this sees both sets of paths.
                CustomFilePathList = cGlobal.alQuickScanDirList.ToArray();
            }
        }

        /// <summary>
        /// Get Process Modules
        /// </summary>
        /// <returns></returns>
        public List<string> GetProcessModules()
        {
            // Builds a lowercased, de-duplicated list of module file paths from every running
            // process. Each new path is checked with List.Contains, which is a linear search.
            Process[] arrProc = null;
            List<string> lsProcFileLs = null;
            try
            {
                // The process snapshot is taken once, so processes started after this call are not
                // included.
                arrProc = Process.GetProcesses();
                lsProcFileLs = new List<string>();
                foreach (Process p in arrProc)
                {
                    while (PauseScan) Thread.Sleep(200);
                    if (bAbortScan)
                        break;

                    // The file counter and Progress are advanced once for each process, before its
                    // modules are read.
                    iFileScanCount++;
                    // pArgs must already exist before this method runs, because every
                    // process advances its Progress. ScanSystemMemory resets Progress to 0 after
                    // this method returns, so module scanning counts from zero again.
                    pArgs.Progress++;

                    //Raise an event to display the progress in the GUI
                    if (pArgs.Progress % 2 == 0)
                        ExposeDelegateProperties(p.ProcessName, false, p.ProcessName, cEnums.eScanArea.Memory, arrProc.Length);
                    try
                    {
                        try
                        {
                            // Reading Modules throws a Win32Exception for processes whose modules
                            // cannot be listed. The catch below then tries to get at least the
                            // main executable path.
                            foreach (ProcessModule pModule in p.Modules)
                            {
                                string sFullPath = pModule.FileName.ToLower();
                                if (!lsProcFileLs.Contains(sFullPath))
                                {
                                    lsProcFileLs.Add(sFullPath);
                                }
                            }
                        }
                        catch (System.ComponentModel.Win32Exception)
                        {
                            string sMainModule = string.Empty;
                            // The fallback path is added as returned, without lowercasing or a
                            // duplicate check, so it can differ in case from, or repeat, entries
                            // already in the list.
                            if (GetExecutablePath(p.Handle, p, out sMainModule))
                            {
                                lsProcFileLs.Add(sMainModule);
                            }
                            sMainModule = null;
                        }
                    }
                    catch (Exception Ex)
                    {
                        // Any other failure, including one raised while reading p.Handle, is
                        // logged with the process name, and the loop goes on to the next process.
                        oUtil.WriteToFile("ScanDll:cScanEngine:GetProcessModules():" + Ex.Message + " Process:" + p.ProcessName);
                    }
                }
            }
            catch (Exception Ex)
            {
                // A failure outside the per-process handling ends the loop, and the modules
                // gathered so far are still returned.
                oUtil.WriteToFile(string.Format("ScanDll.cScanEngine.GetProcessModules :{0}", Ex.Message));
            }
            finally
            {
                if (arrProc != null)
                {
                    arrProc = null;
                }
            }
            // The list can be partial after an abort or an error. It is null only if
            // Process.GetProcesses threw before the list was created.
            return lsProcFileLs;
        }

        #endregion Public Methods
    }
}
