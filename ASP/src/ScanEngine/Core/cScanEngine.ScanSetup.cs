/*
 * Sets up and runs a scan session: an optional new signature archive is extracted, ignore lists
 * and free disk space are checked, and InitializeScan then runs the enabled categories in a fixed
 * order (cookies, file fixes, memory, registry, file system, Windows settings) and cleans up
 * afterwards. Each signature database is loaded the same way: the cached serialized copy is tried
 * first, and if that fails it is loaded through oLoadDatabase and serialized again. The
 * bDatabaseNew flag set by ExtractDatabase is passed to every DeserializeData call, so extraction
 * has to run before any database is loaded. Progress goes through the shared pArgs object and the
 * oShowScanProgressEvent delegate. Most failures are logged through oUtil.WriteToFile and then
 * swallowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Diagnostics;
using System.Security.Principal;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Collections;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using System.Collections.Generic;

using ScanEngine.Core;
using ScanEngine.Data;
using ScanEngine.Utils;

using ScanEngine.RegistryUtils;
using System.Data;
using ScanEngine.WhiteList;
using System.ServiceProcess;
using ScanEngine.Updator;
using ScanDll;
using System.Text.RegularExpressions;


namespace ScanEngine.Core
{
    public partial class cScanEngine
    {        
        /// <summary>
        /// Returns true when sParam matches any of four regular expressions. Two are built by
        /// formatting a template with sShortPattern and two with sLongPattern. The patterns are
        /// inserted as they stand, so regex metacharacters in them keep their regex meaning.
        /// </summary>
        public bool IsValidParam(string sParam, string sShortPattern, string sLongPattern)
        {
            try
            {
                // The || chain stops at the first match, so later patterns are never built or
                // evaluated once one matches.
                if (Regex.IsMatch(sParam, string.Format(StringDecoder.Decode(-1899227530 ^ -1899418794), sShortPattern)) ||
                    Regex.IsMatch(sParam, string.Format(StringDecoder.Decode(-906651650 ^ -907848348), sShortPattern)) ||
                    Regex.IsMatch(sParam, string.Format(StringDecoder.Decode(795709749 ^ 794701731), sLongPattern)) ||
                    Regex.IsMatch(sParam, string.Format(StringDecoder.Decode(-1224557281 ^ 2070204364), sLongPattern)))
                    return true;
                else
                    return false;
            }
            catch (Exception oEx)
            {
                // A formatting or regex failure, such as invalid pattern syntax or a null sParam,
                // is logged and reported as false. The caller cannot tell it apart from a plain
                // mismatch.
                oUtil.WriteToFile(string.Format(StringDecoder.Decode(-1144048584 ^ -1143745886), this, sParam, sShortPattern, sLongPattern, oEx.Message));
                return false;
            }
        }

        /// <summary>
        /// Returns true when there is no archive or the archive was extracted. Returns false when
        /// extraction fails or anything throws. A failed extraction leaves the archive on disk, so
        /// the next call tries again.
        /// </summary>
        public bool ExtractDatabase()
        {
            try
            {   
                // bDatabaseNew is cleared first and set only after a new archive is extracted and
                // deleted. Every later DeserializeData call gets this value.
                bDatabaseNew = false;
                // The archive has a fixed name under the application base directory, not under the
                // database path.
                string sArchivePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, StringDecoder.Decode(-1216512613 ^ -1217464209));
                string sPathData = oUtil.GetDatabasePath();
                // pArgs is created lazily here and shared with ExposeDelegateProperties, so fields
                // set here, such as StartTime, carry into later progress events.
                if (pArgs == null)
                { pArgs = new cProgressArgs(); }
                pArgs.CustomMessage = cResourceManager.LoadString(StringDecoder.Decode(-1567701851 ^ -1568719733));
                pArgs.PrintOnNewLine = true;
                pArgs.StartTime = DateTime.Now;

                if (File.Exists(sArchivePath))
                {
                    // Progress is raised only when an archive exists and a subscriber is attached.
                    // Otherwise the message set above stays in pArgs and is never raised.
                    if (oShowScanProgressEvent != null)
                    {
                        pArgs.CustomMessage = cResourceManager.LoadString(StringDecoder.Decode(-1273696159 ^ -1272335392));
                        oShowScanProgressEvent(pArgs);
                    }
                    // If extraction fails, the method returns without touching bDatabaseNew or
                    // oLoadDatabase, so later loads use the existing data.
                    if (oWinRar.ExtractArchive(sArchivePath, sPathData, sArchivePassword))
                    {
                        // The archive is deleted only after a successful extraction. If
                        // File.Delete throws, the catch returns false and bDatabaseNew stays false
                        // even though the files were already extracted.
                        File.Delete(sArchivePath);
                        bDatabaseNew = true;
                        // Points the fallback loader at the freshly extracted folder, so LoadData
                        // calls after a failed deserialize read the new data.
                        oLoadDatabase.DatabasePath = sPathData;
                        return true;
                    }
                    else
                        return false;
                }
                
                // No archive present counts as success. bDatabaseNew stays false.
                return true;
            }
            catch (Exception oEx)
            {
                oUtil.WriteToFile(string.Format(StringDecoder.Decode(-892487263 ^ -890823453), oEx.Message));
                return false;
            }
        }

        #region "For loading the datbase into the memory"
        /// <summary>
        /// Overwrites five fields of the shared pArgs and raises oShowScanProgressEvent on the
        /// calling thread. Fields not set here keep their values from earlier calls. Exceptions
        /// thrown by a subscriber are caught and logged.
        /// </summary>
        public void ExposeDelegateProperties(string CustomMessage, bool PrintOnNewLine, string sFileName, cEnums.eScanArea sScanArea, int MaxCount)
        {
            try
            {
                if (pArgs == null)
                { pArgs = new cProgressArgs(); }
                pArgs.CustomMessage = CustomMessage;
                pArgs.PrintOnNewLine = PrintOnNewLine;
                pArgs.ScanItem = sFileName;
                pArgs.MaxCount = MaxCount;
                pArgs.ScanArea = sScanArea;
                if (oShowScanProgressEvent != null)
                { oShowScanProgressEvent(pArgs); }
            }
            catch (Exception ex)
            {

                oUtil.WriteToFile(string.Format(StringDecoder.Decode(104160311 ^ 103156061), ex.Message));
            }
        } 
        /// <summary>
        /// Convenience overload that reports eScanArea.None as the scan area.
        /// </summary>
        public void ExposeDelegateProperties(string CustomMessage, bool PrintOnNewLine, string sFileName, int MaxCount)
        {
            ExposeDelegateProperties(CustomMessage, PrintOnNewLine, sFileName, cEnums.eScanArea.None, MaxCount);
        }

        #endregion

        #region "Scan Preparation Methods"

        /// <summary>
        /// - Load Prerequisites required 
        /// 0. Get the available disk cash
        /// 1. Get The White Database
        /// 2. Prepare the White List
        /// </summary>
        public bool LoadPrerequisites()
        {
            // Returns false only when disk space is too low. Any exception is logged and the
            // method still returns true.
            try
            {
                // A quarantine session only raises the quarantine list event. The ignore lists are
                // not reloaded, so they keep whatever value they held before, possibly null.
                if (m_ScanType == cEnums.eScanType.quarantine)
                { RaiseQuarantineListEvent(); return true; }

                // The three ignore lists are replaced on each non-quarantine call and sorted in
                // place with the default string comparer. ScanWholeRegistry later looks up
                // lsIgnoreSpywareList.
                lsIgnoreSpywareList = GetFromIgnoreList(cEnums.eIgnoreListType.Spyware);
                lsIgnoreFileList = GetFromIgnoreList(cEnums.eIgnoreListType.Files);
                lsIgnoreFolderList = GetFromIgnoreList(cEnums.eIgnoreListType.Folder);
                lsIgnoreSpywareList.Sort();
                lsIgnoreFileList.Sort();
                lsIgnoreFolderList.Sort();

                // When the minimum free space is not available, two messages are raised and false
                // is returned. The required amount is shown after one decoded substring of it is
                // replaced by another.
                if (!cWin32APIs.IsMinDiskAvalaible())
                {
                    ExposeDelegateProperties(
                        string.Format(cResourceManager.LoadString(StringDecoder.Decode(-1385217016 ^ -1386188489)),
                        cGlobal.nMinDiskSpaceRequired.ToString().Replace(StringDecoder.Decode(-475505182 ^ -476677906),
                        StringDecoder.Decode(977290148 ^ 977831554))), true, string.Empty, 0);
                    ExposeDelegateProperties(cResourceManager.LoadString(StringDecoder.Decode(1754046111 ^ 1754976345)), true, string.Empty, 0);
                    return false;
                }
                else
                {

                    // With enough space, a single message is raised with the same formatted amount
                    // and execution falls through to return true.
                    ExposeDelegateProperties(
                        string.Format(cResourceManager.LoadString(StringDecoder.Decode(232758536 >> 3 ^ 29088807)),
                        cGlobal.nMinDiskSpaceRequired.ToString().Replace(StringDecoder.Decode(-1446172258 ^ -1447453238), StringDecoder.Decode(-1088803696 ^ -1087412353))), true, string.Empty, 0);
                }

               
            }
            catch (Exception oEx)
            {
                // If loading an ignore list throws, the lists assigned before the failure stay in
                // place, the later ones keep their old values, and the scan still proceeds.
                oUtil.WriteToFile(StringDecoder.Decode(501791197 ^ 502957957) + oEx.Message);
            }
            return true;
        }

        /// <summary>
        /// - Initializes a standard scan
        /// 1. Registry
        /// 2. FileSystem
        /// 3. Memory
        /// </summary>
        /// <returns></returns>
        /// 
        public bool InitializeScan()
        {
            // Returns false only when the cookie database or a file-system database cannot be
            // loaded. In those cases cleanup is skipped and eCurrentActionValue stays
            // Scan_In_Progress. All other paths return true.
            try
            {
                // oShowScanInitializedEvent is raised with true before any work. The matching oShowScanFinishedEvent is
                // raised only when the method reaches its end without an exception.
                if (oShowScanInitializedEvent != null)
                { oShowScanInitializedEvent(true); }

                eCurrentActionValue = cEnums.eCurrentAction.Scan_In_Progress;

                // The updater's index is created before any database work. An exception here
                // reaches the outer catch, so no category runs.
                cUpdator ocUpdator = new cUpdator();
                ocUpdator.CreateIndexIfNotExists();

                TotalCategoriesScanned = 0;
                // Rebuilds oSpyWareList from the spyware database on every scan. The cleanup below
                // sets it to null again.
                InitializeSpywareDetails();
                LoadYaraScanPathsFromIni();
                ScanEngine.WhiteList.cOurProductWhiteList.BindOurProductWhiteList();
                // Only this call guards against a null oUtil. The catch blocks call oUtil without
                // a check.
                if (oUtil != null)
                    oUtil.FillDefaultQuickScanDirectoryList(ref lsQuickScanDirectoryList);

                // Each category runs only if its flag is set and bAbortScan is still clear.
                // TotalCategoriesScanned counts the categories started, and file fixes are not
                // counted.
                if (bAllowScanCookies && !bAbortScan)
                {
                    TotalCategoriesScanned++;
                    // InitializeCookieScan returns false only when both the cached and the
                    // fallback load fail, and that ends the whole scan here.
                    if(!InitializeCookieScan())
                        return false;
                }
                // ScanFileFix's result is ignored, so a failed FilePathFIX load does not stop the
                // later categories.
                if (bAllowScanFileFix && !bAbortScan)
                { ScanFileFix(); }                
                
                if (bAllowScanMemory && !bAbortScan)
                {
                    TotalCategoriesScanned++;
                    // Loads the file-system databases the memory scan needs. DisposeFileArrays
                    // afterwards releases them again.
                    if (!InitializeFileSystemDB()) { return false; }
                    InitializeMemoryScan();
                    // Because the arrays are released here, the file-system branch below calls
                    // InitializeFileSystemDB again. When both categories are enabled, the
                    // databases are loaded twice.
                    DisposeFileArrays();
                }

                if (bAllowScanRegistry && !bAbortScan)
                {
                    TotalCategoriesScanned++;
                    InitializeRegistryScan();
                }

                try
                {
                    if (bAllowScanFileSystem && !bAbortScan)
                    {
                        TotalCategoriesScanned++;
                        if (!InitializeFileSystemDB()) { return false; }

                        // The YARA-based scan runs only on Windows 7 SP1 or later with the YARA
                        // DLL loaded. Otherwise the older scan is used.
                        if (cGlobal.bIsWindows7SP1OrAbove && cGlobal.bIsYARADLLLoaded)
                            InitializeFileSystemScan();
                        else
                            InitializeFileSystemScan_Win7SP1Lower();
                    }
                }
                catch (Exception oEx)
                {
                    oUtil.WriteToFile(StringDecoder.Decode(-1568416047 ^ -1567347745) + oEx.StackTrace + StringDecoder.Decode(-1517749292 ^ -1516302692) + oEx.Message);
                    // The fallback scan runs after any exception in the block, including one from
                    // InitializeFileSystemDB or from the fallback itself, and it does not recheck
                    // bAbortScan. If it throws again, the outer catch handles it.
                    InitializeFileSystemScan_Win7SP1Lower();
                }

                if (bAllowScanWindowsSettings && !bAbortScan)
                {
                    TotalCategoriesScanned++;
                    ScanWholeRegistry();
                }

                /// <summary>
                /// - Clean Up the used MEMORY
                /// </summary>
                try
                {
                    // Cleanup runs whenever the categories finish without a false return,
                    // including after an abort. A failure here is logged and does not stop the
                    // finished event.
                    DisposeFileArrays();
                    if (oSpyWareList != null)
                        oSpyWareList.Clear();
                    // oSpyWareList is set to null; InitializeSpywareDetails creates a new list on
                    // the next scan.
                    oSpyWareList = null;
                    string sUnpackerDlls = Path.Combine(CUtils.GetApplicationExecutablePath(), StringDecoder.Decode(-254608670 ^ -254961668));
                    if (Directory.Exists(sUnpackerDlls))
                        Directory.Delete(sUnpackerDlls, true);

                    // Deletes the extraction folder that InitializeFileSystemDB creates, so each
                    // scan starts with a fresh one.
                    string sTempExtractLocation = oUtil.getTempExtractionPath();
                    if (Directory.Exists(sTempExtractLocation))
                        Directory.Delete(sTempExtractLocation, true);
                }
                catch (Exception oEx)
                {
                    oUtil.WriteToFile(StringDecoder.Decode(-892487263 ^ -890823531) + oEx.StackTrace + StringDecoder.Decode(-301206643 ^ -1861183915 ^ 1628890964) + oEx.Message);
                }



                // The finished event and the Scan_Finished state are reached only on this path. An
                // exception in the outer block skips both, even though the method then returns
                // true.
                if (oShowScanFinishedEvent != null)
                { oShowScanFinishedEvent(true); }
                eCurrentActionValue = cEnums.eCurrentAction.Scan_Finished;
            }
            catch (Exception oEx)
            {
                oUtil.WriteToFile(StringDecoder.Decode(~-1378701921 ^ 1379067195) + oEx.StackTrace + StringDecoder.Decode(-428181887 ^ -357534004 ^ -82548639) + oEx.Message);
            }
            return true;
        }

        private bool ScanWholeRegistry()
        {
            try
            {
                // Always returns true; failures are only logged.
                GC.Collect();
                // The early return on bAbortScan reports success, so the caller cannot tell a
                // skipped run from a completed one.
                if (bAbortScan)
                    return true;

                // List.Contains compares ordinally and case-sensitively. The lowercased settings
                // name therefore matches only an ignore entry stored in lowercase. A match skips
                // the whole Windows settings scan.
                if (lsIgnoreSpywareList.Contains(cRegistrySections.MalwareName_For_WindowsSettings.ToLower()))
                    return true;

                // The registry section details are filled before ScanRegistry runs, so the scanner
                // works from freshly built sections.
                cRegistrySections.FillRegistryDetails();
                oRegistrySettingsScanner.ScanRegistry();
            }
            catch (Exception oEx)
            { oUtil.WriteToFile(StringDecoder.Decode(~-977893054 ^ 979272493) + oEx.Message); }
            return true;
        }

        /// <summary>
        /// Returns false only when the FilePathFIX database can neither be deserialized nor loaded.
        /// An abort or an exception returns true.
        /// </summary>
        private bool ScanFileFix()
        {
            try
            {
                GC.Collect();
                if (bAbortScan)
                    return true;

                // Same load order as the other databases: deserialize with bDatabaseNew first; if
                // that fails, load from oLoadDatabase and serialize the result for next time. Only
                // when both fail does the method return false.
                if (!oSerializer.DeserializeData(ref oFilePathFIXSignatures, cEnums.eDbType.FilePathFIX, bDatabaseNew))
                {
                    if (oLoadDatabase.LoadData(ref oFilePathFIXSignatures, cEnums.eDbType.FilePathFIX))
                        oSerializer.SerializeData(ref oFilePathFIXSignatures, cEnums.eDbType.FilePathFIX);
                    else
                        return false;
                }
                // Runs only after oFilePathFIXSignatures has been loaded by one of the two routes
                // above.
                ScanFileFIXReverse();
            }
            catch (Exception oEx)
            { oUtil.WriteToFile(StringDecoder.Decode(809332246 ^ 808718098) + oEx.Message); }
            return true;
        }
        

        /// <summary>
        /// For each FilePathFIX entry, each of its paths is expanded and passed, with the entry, to
        /// AddMemoryFilePathInfection. On a match with decoded markers, up to three more variants
        /// of the same path are checked as well. Errors are caught per path, per entry and for the
        /// whole loop, so one bad path does not end the run.
        /// </summary>
        public void ScanFileFIXReverse()
        {
            try
            {
                // Binds the infection callback once, so every variant below goes through the same
                // handler.
                System.Action<string, cMalwareInfo<string>> pfnScanFileFix = AddMemoryFilePathInfection;
                // If oFilePathFIXSignatures is null, GetEnumerator throws and the outermost catch
                // logs it. No entry is scanned then.
                for (IEnumerator<cMalwareInfo<string>> enItems = oFilePathFIXSignatures.GetEnumerator(); enItems.MoveNext(); )
                {
                    try
                    {
                        // The pause is checked per entry and again per path. While PauseScan
                        // holds, the thread sleeps in 200 ms steps and returns only after the
                        // pause ends and bAbortScan is checked.
                        while (PauseScan)
                            System.Threading.Thread.Sleep(200);
                        if (bAbortScan)
                            return;

                        cMalwareInfo<string> oMalwareInfoFix = enItems.Current;
                        // Iterates a list copy of NSpyware rather than enumerating NSpyware
                        // directly while the callback runs.
                        foreach (string sFilePath in (from item in enItems.Current.NSpyware
                                                      select item).ToList())
                        {
                            try
                            {
                                // Environment variables are expanded only for the main check. The
                                // first and third variants below work on the raw, unexpanded path.
                                string sFilePathTypeFix = Environment.ExpandEnvironmentVariables(sFilePath);
                                while (PauseScan)
                                { System.Threading.Thread.Sleep(200); }
                                if (bAbortScan)
                                    return;
                                // iFileScanCount keeps counting across every database entry, so
                                // progress is raised on every 125th path and a collection is
                                // forced on every 5000th; 250 paths give two progress events.
                                iFileScanCount++;
                                // Example: starting from 0, the 125th and 250th paths each raise a
                                // progress event showing the expanded path. The count is never
                                // reset here, so the boundaries follow the running total of the
                                // session.
                                if (iFileScanCount % 125 == 0)
                                { ExposeDelegateProperties(sFilePathTypeFix, false, sFilePathTypeFix, Get_Scan_Area(), 0); }
                                if (iFileScanCount % 5000 == 0)
                                { GC.Collect(); }
                                pfnScanFileFix(sFilePathTypeFix, oMalwareInfoFix);
                                //Check for 64 bit
                                if (sFilePath.IndexOf(StringDecoder.Decode(-686272515 ^ -686273253)) > -1 && cWin32APIs.GetPlatform() == cEnums.Platform.X64)
                                {
                                    // The extra path checked here also advances iFileScanCount, so
                                    // one entry can add up to four to the count and move the 125
                                    // and 5000 boundaries.
                                    iFileScanCount++;
                                    // Runs only on X64. The decoded marker in the raw path is
                                    // replaced by the value of a decoded environment variable. If
                                    // that variable is absent, Replace receives null and simply
                                    // removes the marker.
                                    string sRealFilePath = sFilePath.Replace(StringDecoder.Decode(61255175 ^ 61253311),
                                        Environment.GetEnvironmentVariable(StringDecoder.Decode(-1894604987 ^ -1896233181)));
                                    pfnScanFileFix(sRealFilePath, oMalwareInfoFix);
                                }
                                if (sFilePath.IndexOf(StringDecoder.Decode(-1999871462 ^ -2000344906)) > -1 && cWin32APIs.GetPlatform() == cEnums.Platform.X64)
                                {
                                    iFileScanCount++;
                                    // On X64, the same expanded path is checked a second time
                                    // between the calls that disable and re-enable 64-bit file
                                    // system redirection.
                                    cWin32APIs.DisableWin64FsRedirection();
                                    pfnScanFileFix(sFilePathTypeFix, oMalwareInfoFix);
                                    cWin32APIs.EnableWin64FsRedirection();
                                }
                                if (sFilePath.IndexOf(StringDecoder.Decode(2099081454 ^ 2099636153)) > -1)
                                {
                                    iFileScanCount++;
                                    // This variant runs on every platform. It swaps a decoded
                                    // marker for the all-users desktop folder path returned by
                                    // GetShFolderPath.
                                    string sRealFilePath = sFilePath.Replace(StringDecoder.Decode(-1186427794 ^ -1184965170),
                                        cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_COMMON_DESKTOPDIRECTORY));
                                    pfnScanFileFix(sRealFilePath, oMalwareInfoFix);
                                }
                            }
                            catch (Exception exin)
                            { oUtil.WriteToFile(StringDecoder.Decode(936759043 ^ 937468273) + exin.Message); }
                        }
                    }
                    catch (Exception exp)
                    { oUtil.WriteToFile(StringDecoder.Decode(2031325047 ^ 2031239383) + exp.Message); }
                }
            }
            catch (Exception ex)
            { oUtil.WriteToFile(StringDecoder.Decode(-1335161417 ^ -1335122841) + ex.Message); }
        }

        /// <summary>
        /// Resets the found-items dictionary and the spyware list, then fills the list with one
        /// cSpywareDetails per row of a query on the spyware database. SpywareName is kept
        /// encrypted through oUtil.EncryptString, not as read.
        /// </summary>
        public void InitializeSpywareDetails()
        {
            try
            {
                if (oFoundItemsByName == null)
                    oFoundItemsByName = new Dictionary<string, cSkippedFilePath>();
                else
                    oFoundItemsByName.Clear();
                
                if (oSpyWareList == null)
                    oSpyWareList = new List<cSpywareDetails>();
                else
                    oSpyWareList.Clear();

                // Opens the SQLite connection for the spyware database file before the select runs
                // on it.
                oSQliteFunction.CreateConnection(EnumUtils.DBFileNameValueOf(cEnums.eDbType.Spyware), true, false);
                DataSet dsSpywareDetails = oSQliteFunction.SelectData(StringDecoder.Decode(-210183989 ^ -210931189));

                // Each row needs every column to be present and convertible. A bad value throws,
                // and the rows added before it stay in oSpyWareList.
                for (int iCounter = 0; iCounter < dsSpywareDetails.Tables[0].Rows.Count; iCounter++)
                {
                    cSpywareDetails oSpywareDets = new cSpywareDetails();
                    oSpywareDets.SpywareId = Convert.ToUInt32(dsSpywareDetails.Tables[0].Rows[iCounter][StringDecoder.Decode(-1151103840 ^ -1151589572)]);
                    oSpywareDets.ThreatLevel = Convert.ToInt16(dsSpywareDetails.Tables[0].Rows[iCounter][StringDecoder.Decode(-594261626 ^ -595031854)]);
                    oSpywareDets.Category = Convert.ToInt16(dsSpywareDetails.Tables[0].Rows[iCounter][StringDecoder.Decode(-2002966626 ^ -2001738118)]);
                    oSpywareDets.SpywareName = oUtil.EncryptString(Convert.ToString(dsSpywareDetails.Tables[0].Rows[iCounter][StringDecoder.Decode(1626584545 ^ 1627390485)]));
                    oSpyWareList.Add(oSpywareDets);
                }
                // The data set is cleared and disposed only when every row converts. After an
                // exception it is left to the garbage collector.
                dsSpywareDetails.Clear();
                dsSpywareDetails.Dispose();
            }
            catch (Exception oEx)
            {
                oUtil.WriteToFile(StringDecoder.Decode(-1044299933 ^ -1043254269) + oEx.Message);
            }
        }

        /// <summary>
        /// An exception is logged and reported as success. Only a failure of both the cached and
        /// the fallback load returns false and stops the scan.
        /// </summary>
        public bool InitializeCookieScan()
        {
            try
            {             

            if (!oSerializer.DeserializeData(ref oCookiesSignatures, cEnums.eDbType.Cookies, bDatabaseNew))
            {
                if (oLoadDatabase.LoadData(ref oCookiesSignatures, cEnums.eDbType.Cookies))
                    oSerializer.SerializeData(ref oCookiesSignatures, cEnums.eDbType.Cookies);
                else
                    return false;
            }


            ScanCookies();
            // The cookie signatures are released right after the scan, so every scan loads them
            // again. If ScanCookies throws, the collection stays loaded.
            oCookiesSignatures.Clear();
            oCookiesSignatures = null;
            GC.Collect();
            return true;

            }
            catch (Exception ex)
            {
                oUtil.WriteToFile(string.Format(StringDecoder.Decode(1600066452 ^ 1599422548), ex.Message));
                return true;
            }
        }

        /// <summary>
        /// Loads four signature databases in a fixed order and returns false at the first that
        /// cannot be loaded. The ones already loaded stay in memory. It then fills three flat lists
        /// and publishes settings to ScanDll.cGlobal. Exceptions are logged and still return true.
        /// </summary>
        public bool InitializeFileSystemDB()
        {
            try
            {
                if (!oSerializer.DeserializeData(ref oFilePathsSignatures, cEnums.eDbType.FilePaths, bDatabaseNew))
                {
                    if (oLoadDatabase.LoadData(ref oFilePathsSignatures, cEnums.eDbType.FilePaths))
                        oSerializer.SerializeData(ref oFilePathsSignatures, cEnums.eDbType.FilePaths);
                    else
                        return false;
                }

                if (!oSerializer.DeserializeData(ref oFoldersSignatures, cEnums.eDbType.Folders, bDatabaseNew))
                {
                    if (oLoadDatabase.LoadData(ref oFoldersSignatures, cEnums.eDbType.Folders))
                        oSerializer.SerializeData(ref oFoldersSignatures, cEnums.eDbType.Folders);
                    else
                        return false;
                }

                if (!oSerializer.DeserializeData(ref oMd5Signatures, cEnums.eDbType.Md5, bDatabaseNew))
                {
                    if (oLoadDatabase.LoadData(ref oMd5Signatures, cEnums.eDbType.Md5))
                        oSerializer.SerializeData(ref oMd5Signatures, cEnums.eDbType.Md5);
                    else
                        return false;
                }

                if (!oSerializer.DeserializeData(ref oFileSignatureSignatures, cEnums.eDbType.FileSignature, bDatabaseNew))
                {
                    if (oLoadDatabase.LoadData(ref oFileSignatureSignatures, cEnums.eDbType.FileSignature))
                        oSerializer.SerializeData(ref oFileSignatureSignatures, cEnums.eDbType.FileSignature);
                    else
                        return false;
                }

                // The results of these three calls are ignored. A failed load leaves the target
                // list with its previous value, possibly null, and that value is published below.
                GetListfromGenericCollection<ulong>(cEnums.eDbType.DigSign, ref lsDigSignSignatures);
                GetListfromGenericCollection<ulong>(cEnums.eDbType.SetupSign, ref lsSetupSignSignatures);
                GetListfromGenericCollection<string>(cEnums.eDbType.StrSetupSign, ref lsStrSetupSignSignatures);

                // The lists are shared by reference, so ScanDll sees the same objects the engine
                // holds, not copies.
                ScanDll.cGlobal.lsSetupSignatures   = lsSetupSignSignatures;
                ScanDll.cGlobal.lsSetupStrings      = lsStrSetupSignSignatures;
                ScanDll.cGlobal.nMaxFileSize        = cGlobal.nMaxFileSizeToScan;
                ScanDll.cGlobal.LogPath             = cGlobal.strAppErrorLogPath;
                // The unpacker path is built under the executable folder, where InitializeScan's
                // cleanup also deletes a decoded subfolder.
                ScanDll.cGlobal.UnpackerExePath     = Path.Combine(CUtils.GetApplicationExecutablePath(), StringDecoder.Decode(1428483052 ^ 1427508228));
                ScanDll.cGlobal.ExtractionPath      = oUtil.getTempExtractionPath();
                // The extraction folder is created on demand here and removed by InitializeScan's
                // cleanup at the end of the scan.
                if (!Directory.Exists(ScanDll.cGlobal.ExtractionPath))
                    Directory.CreateDirectory(ScanDll.cGlobal.ExtractionPath);
                GC.Collect();
            }
            catch (Exception oEx)
            {
                oUtil.WriteToFile(StringDecoder.Decode(707259981 ^ 706941933) + oEx.Message);
            }
            return true;
        }

        /// <summary>
        /// Copies the NSpyware values of only the first record of the collection into a new list.
        /// Any further records are ignored. Example: one record holding three values gives a
        /// three-item list.
        /// </summary>
        public bool GetListfromGenericCollection<T>(cEnums.eDbType oDbType, ref List<T> ListToBeFilledFromCollection)
        {
            bool bRetVal = false;
            try
            {
                ICollection<cMalwareInfo<T>> colMalInfoTemp = null;
                if (!oSerializer.DeserializeData(ref colMalInfoTemp, oDbType, bDatabaseNew))
                {
                    if (oLoadDatabase.LoadData(ref colMalInfoTemp, oDbType))
                    {
                        oSerializer.SerializeData(ref colMalInfoTemp, oDbType);
                        // An empty collection makes FirstOrDefault return null, so this throws.
                        // The catch logs it, returns false, and leaves the caller's list
                        // unchanged. The database was already serialized before this line runs.
                        ListToBeFilledFromCollection = new List<T>(colMalInfoTemp.FirstOrDefault().NSpyware);
                    }
                    else
                        return false;
                }
                else
                    ListToBeFilledFromCollection = new List<T>(colMalInfoTemp.FirstOrDefault().NSpyware);
                // Drops the local reference to the whole collection; only the copied list is kept.
                colMalInfoTemp = null;
                bRetVal = true;
            }
            catch (Exception oEx)
            {
                oUtil.WriteToFile(StringDecoder.Decode(76569020 ^ 77525833) + oEx.Message);
            }
            return bRetVal;
        }

        /// <summary>
        /// Always returns true, whether the memory scan runs or not.
        /// </summary>
        public bool InitializeMemoryScan()
        {
            GC.Collect();
            // When bAbortScan is set, the memory scan is skipped and true is returned.
            if (!bAbortScan)
            { ScanSystemMemory(); }
            else { return true; }
            return true;
        }        

        #endregion

        /// <summary>
        /// Both path lists are replaced with empty lists on every call. A missing or unreadable ini
        /// file therefore leaves them empty rather than holding stale paths. Always returns true.
        /// </summary>
        public bool LoadYaraScanPathsFromIni()
        {
            try
            {
                cGlobal.sLstYaraScanPaths = new List<string>();
                cGlobal.sLstYaraScanPaths_Recursive = new List<string>();
                // A missing file triggers one download attempt. The file's presence is then
                // checked again, and if it is still absent, nothing is loaded.
                if (!File.Exists(cGlobal.sYaraScanPathsIniPath))
                {
                    cUpdator ocUpdator = new cUpdator();
                    ocUpdator.downloadYaraScanPathsINI();
                        
                }
                if (File.Exists(cGlobal.sYaraScanPathsIniPath))
                {
                    cIniFile oIniFile = new cIniFile(cGlobal.sYaraScanPathsIniPath);
                    foreach (string strSection in oIniFile.GetSectionNames())
                    {
                        // Section names must equal one of two decoded names exactly. One feeds the
                        // plain path list and the other the recursive list; other sections are
                        // ignored.
                        if (strSection == StringDecoder.Decode(-796258908 ^ -797303246))
                        {
                            foreach (KeyValuePair<string, string> kvpItem in oIniFile.GetSectionValuesAsList(strSection))
                            {
                                if (!string.IsNullOrEmpty(kvpItem.Value))
                                {
                                    // Keys are ignored, and entries with empty values are skipped.
                                    // Each value is stored with environment variables expanded and
                                    // converted to lower case.
                                    cGlobal.sLstYaraScanPaths.Add(Environment.ExpandEnvironmentVariables(kvpItem.Value).ToLower());
                                }
                            }
                        }
                        else if (strSection == StringDecoder.Decode(536464072 ^ 535597940))
                        {
                            foreach (KeyValuePair<string, string> kvpItem in oIniFile.GetSectionValuesAsList(strSection))
                            {
                                if (!string.IsNullOrEmpty(kvpItem.Value))
                                {
                                    cGlobal.sLstYaraScanPaths_Recursive.Add(Environment.ExpandEnvironmentVariables(kvpItem.Value).ToLower());
                                }
                            }
                        }
                    }
                    // Releases the ini reader once both lists are filled.
                    oIniFile = null;
                }
            }
            catch (Exception exp)
            {
                // If reading fails midway, the entries added before the failure stay in the lists.
                oUtil.WriteToFile(string.Format(StringDecoder.Decode(935673966 ^ 936586302), exp.Message));
            }
            return true;
        }
    }
}
