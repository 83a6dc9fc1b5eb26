/*
 * Walks folders and registry entries to match them against loaded signature data, and records each
 * hit through the engine's shared found-item collections and counters. ScanFileSystem recurses
 * through subfolders and hands each file to ScanFile, together with a flag from
 * CheckIfScannedPathIsYARAPath. It skips excluded folders, and it skips folders that
 * FindDirectoryInDatabase matches by a CRC-64 of the path; FindDirectoryInDatabase then reports
 * that folder's whole tree through ScanFolderRecursive. ScanArchiveFile extracts an archive into a
 * temporary folder, feeds that folder back through ScanFileSystem and then deletes it.
 * ScanWindowsRegistry passes each registry signature string to ScanRegistryForMalware and then to
 * ScanRegistryForPUP, which share lsRegistryDuplicateList and oRegistryFoundItems while it runs.
 * The long loops poll PauseScan and bAbortScan between items, and ScanFileYARA runs the loaded
 * YARA rules over one file and fills a caller's cFoundItems.
 */
using ScanEngine.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using libyaraNET;
using Microsoft.Win32;

namespace ScanEngine.Core
{
    public partial class cScanEngine
    {
        #region YARA Scan

        /// <summary>
        /// Runs the rule set held in oYaraRules over one file on disk and, when the scanner returns
        /// results, fills the caller's cFoundItems with the path, a display name, a spyware name
        /// and an MD5 of the file. HandleProcessCorruptedStateExceptions lets the
        /// AccessViolationException catch below receive access violations raised inside the native
        /// scan, so they are logged instead of ending the process. The result is true once a
        /// non-empty result list has come back, even if a later step throws and is logged.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        private bool ScanFileYARA(string sFilePath, ref cFoundItems oFoundInfo, string sFilePathInZip, string sFileNameInArchive)
        {
            bool bFound = false;
            try
            {
                // When cGlobal.bIsWindows7SP1OrAbove is false, no scan is attempted and the file
                // is reported as not found.
                if (!cGlobal.bIsWindows7SP1OrAbove)
                {
                    return false;
                }
                // Declared outside the inner try so the finally block can clear the result list on
                // every way out of the scan, including exceptions.
                List<ScanResult> oResults = null;
                try
                {
                    Scanner oScanner = new Scanner();
                    List<YRuleMatched> lstRuleMatched = new List<YRuleMatched>();
                    // The stored rules object is cast to Rules. A null result means the rules were
                    // never loaded, so InitializeYara is called once and the field is read again
                    // before scanning.
                    Rules oRulez = (Rules)oYaraRules;
                    if (oRulez == null)
                    {
                        this.InitializeYara();
                        oRulez = (Rules)this.oYaraRules;
                    }
                    // The scan uses ScanFlags.Fast. A null or empty result list leaves bFound
                    // false, and the caller's item is left untouched.
                    oResults = oScanner.ScanFile(sFilePath, oRulez, ScanFlags.Fast);
                    if (oResults != null && oResults.Count > 0)
                    {
                        foreach (var itemresult in oResults)
                        {
                            // Null entries are skipped, so lstRuleMatched can hold fewer entries
                            // than oResults, and even none at all.
                            if (itemresult != null)
                            {
                                lstRuleMatched.Add(new YRuleMatched()
                                {
                                    RuleName = itemresult.MatchingRule.Identifier,
                                    RuleTag = itemresult.MatchingRule.Tags
                                });
                            }
                        }

                        // A non-empty result list marks the file as found. The fields below are
                        // filled only when at least one rule was collected, and only the first
                        // matched rule names the item even if several rules fired.
                        bFound = true;

                        if (bFound && lstRuleMatched != null && lstRuleMatched.Count > 0)
                        {
                            cFoundItems oFoundItemsInfo = oFoundInfo;
                            // For entries inside a compressed zip, the recorded path is the
                            // in-archive path supplied by the caller, not the path of the
                            // extracted temporary copy that was scanned.
                            String strFilePath = oFoundItemsInfo.PackedType == cEnums.ePackedType.CompressedZip ? sFilePathInZip : sFilePath;
                            oFoundItemsInfo.Value_1 = strFilePath;
                            // Value_2 and Value_3 are reset to empty, so whatever the caller had
                            // placed there is discarded.
                            oFoundInfo.Value_2 = String.Empty;
                            oFoundInfo.Value_3 = String.Empty;
                            // The display text is the archive entry name for zip members and
                            // otherwise the identifier of the first matched rule.
                            oFoundInfo.DisplayValue = oFoundItemsInfo.PackedType == cEnums.ePackedType.CompressedZip ? sFileNameInArchive : lstRuleMatched[0].RuleName;
                            // The spyware name is the first tag of the first matched rule with the
                            // text from StringDecoder.Decode appended. A rule with no tags makes
                            // the [0] index throw, and the generic catch below then logs it.
                            oFoundInfo.SpywareName = lstRuleMatched[0].RuleTag[0] + StringDecoder.Decode(1082092156 ^ 1080519520);
                            oFoundInfo.FoundType = cEnums.eDbType.YARARuleSet;
                            // Value_4 takes an MD5 computed by oUtil from sFilePath, which for zip
                            // members is the extracted copy on disk.
                            oFoundInfo.Value_4 = oUtil.getMD5(sFilePath);
                            // The extra YARA log line is written only when a global setting read
                            // through GetUserAppdataRegistryValue equals an expected value.
                            if (Convert.ToString(cGlobal.GetUserAppdataRegistryValue(StringDecoder.Decode(-1713395304 ^ 128666477 ^ -1637030957), StringDecoder.Decode(1211126853 ^ 1210402921))) == StringDecoder.Decode(unchecked(-394994952 + 234105553) ^ -160887165))
                            {
                                // The format string receives the scanned file path, the first tag
                                // and the first rule name as arguments 0, 1 and 2 in that order.
                                oUtil.WriteToYARAFile(String.Format(StringDecoder.Decode(72364606 ^ 71840524)
                                    , sFilePath, lstRuleMatched[0].RuleTag[0], lstRuleMatched[0].RuleName));
                            }
                            //Force GC
                            GC.Collect();
                        }
                    }
                }
                catch (AccessViolationException exAv)
                {
                    // Access violations are logged with their own prefix, apart from other
                    // failures; afterwards the method still returns whatever bFound held.
                    oUtil.WriteToFile(StringDecoder.Decode(1678354426 ^ 1678878250) + exAv.Message);
                }
                catch (Exception Ex)
                {
                    oUtil.WriteToFile(StringDecoder.Decode(~2107790039 ^ -2109362310) + Ex.Message);
                }
                finally
                {
                    //Release handle
                    if (oResults != null)
                    {
                        oResults.Clear();
                    }
                    oResults = null;
                }
            }
            catch (Exception Ex)
            {
                // The outer catch covers failures outside the inner scan block, such as reading
                // the version flag.
                oUtil.WriteToFile(StringDecoder.Decode(unchecked(-(-862367083)) ^ 863940597) + Ex.Message);
            }
            return bFound;
        }

        /// <summary>
        /// Decides whether a directory belongs to the configured YARA locations. It first looks for
        /// an exact, case-insensitive full-path match in cGlobal.sLstYaraScanPaths, then for a path
        /// that starts with an entry of cGlobal.sLstYaraScanPaths_Recursive. For example, with a
        /// recursive entry C:\Data, the path C:\Data\Sub returns true, while the exact list would
        /// accept only C:\Data itself. Null or empty input returns false, and any exception is
        /// logged and returns false.
        /// </summary>
        public bool CheckIfScannedPathIsYARAPath(String sPath)
        {
            bool bMatched = false;
            try
            {
                if (!String.IsNullOrEmpty(sPath) && cGlobal.sLstYaraScanPaths != null && cGlobal.sLstYaraScanPaths.Count > 0)
                {
                    sPath = sPath.ToLower();
                    foreach (string sPathItem in cGlobal.sLstYaraScanPaths)
                    {
                        // DirectoryInfo is used only for FullName, which turns relative paths into
                        // absolute ones so both sides compare in the same form. A path string that
                        // DirectoryInfo rejects throws here and ends the whole check in the catch
                        // with false.
                        DirectoryInfo dInfoObj1 = new DirectoryInfo(sPathItem);
                        DirectoryInfo dInfoObj2 = new DirectoryInfo(sPath);
                        if (dInfoObj1 != null && dInfoObj2 != null)
                        {
                            // An exact match returns at once, so the recursive list is not
                            // consulted for this path.
                            if (String.Compare(dInfoObj1.FullName, dInfoObj2.FullName, true) == 0)
                            {
                                bMatched = false;
                                return true;
                            }
                            else
                            {
                                bMatched = false;
                            }
                        }
                        dInfoObj1 = null;
                        dInfoObj2 = null;
                    }
                }
                // Reached only when the exact list gave no match, since an exact match returns
                // directly.
                if (!bMatched && !String.IsNullOrEmpty(sPath) && cGlobal.sLstYaraScanPaths_Recursive != null && cGlobal.sLstYaraScanPaths_Recursive.Count > 0)
                {
                    sPath = sPath.ToLower();
                    foreach (string sPathItemRec in cGlobal.sLstYaraScanPaths_Recursive)
                    {
                        DirectoryInfo dInfoObjRec1 = new DirectoryInfo(sPathItemRec);
                        DirectoryInfo dInfoObjRec2 = new DirectoryInfo(sPath);
                        // This is a prefix test: a directory counts when its full path begins with
                        // a recursive entry's full path, so subfolders at any depth under that
                        // entry are included.
                        if (dInfoObjRec1 != null && dInfoObjRec2 != null && dInfoObjRec2.FullName.StartsWith(dInfoObjRec1.FullName, StringComparison.OrdinalIgnoreCase))
                        {
                            return true;
                        }
                        dInfoObjRec1 = null;
                        dInfoObjRec2 = null;
                    }
                }
            }
            catch (Exception Exx)
            {
                oUtil.WriteToFile(StringDecoder.Decode(1085409886 ^ 1084885128) + Exx.Message);
            }
            return bMatched;
        }

        #endregion YARA Scan

        /// <summary>
        /// This function will actually traverse and find all the files under the folder structure.
        /// Also treverse and archive format file.
        /// </summary>
        /// <param name="sBaseDir">DirectoryInfo object to enumerate</param>
        /// <param name="PathIfFileIsCompressed">Path where file is located in case of Archive, else String Empty</param>
        public void ScanFileSystem(DirectoryInfo sBaseDir, String PathIfFileIsCompressed)
        {
            try
            {
                // ValueToDisable records whether this call got true back from
                // DisableWin64FsRedirection. Only a call that got true calls
                // EnableWin64FsRedirection at the end, which pairs each disable with one enable.
                bool ValueToDisable = false;
                // The system folder from CSIDL_SYSTEM is matched by lower-case prefix, so any
                // directory below it also takes the redirection path.
                String sSystemPath = cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_SYSTEM).ToLower();
                if (sBaseDir.FullName.ToLower().StartsWith(sSystemPath))
                {
                    ValueToDisable = cWin32APIs.DisableWin64FsRedirection();
                }
                bool bPathContainedInYARA = false;
                // Computed once per directory and passed to each file in it, so the YARA path
                // lists are not searched again for every file.
                bPathContainedInYARA = CheckIfScannedPathIsYARAPath(sBaseDir.FullName);
                #region File Scanning

                //Traverse files
                try
                {
                    // GetFiles lists only this directory's own files. Each file goes to ScanFile
                    // with the archive path and the YARA flag.
                    foreach (FileInfo fileData in sBaseDir.GetFiles())
                    {
                        //Scan each file
                        this.ScanFile(fileData, PathIfFileIsCompressed, bPathContainedInYARA);
                    }
                }
                catch (UnauthorizedAccessException uaEx)
                {
                    // An access-denied error while listing or scanning files ends the file pass
                    // for this folder only and is logged apart from other errors. The subfolder
                    // pass below still runs either way.
                    oUtil.WriteToFile(StringDecoder.Decode(-1742265733 ^ -309494344 ^ 1974623425) + uaEx.Message);
                }
                catch (Exception Ex)
                {
                    oUtil.WriteToFile(StringDecoder.Decode(-127386213 ^ -126861573) + Ex.Message);
                }

                #endregion File Scanning

                #region Directory Scanning

                //Traverse Directory
                try
                {
                    // Before recursing, each subfolder is checked for pause and abort, the two
                    // folder lists, the excluded path list and the folder database. An exception
                    // in one subfolder is logged, and the loop moves on to the next.
                    foreach (DirectoryInfo subDir in sBaseDir.GetDirectories())
                    {
                        try
                        {
                            #region Recursive Excl Check

                            String szCurrentFolderName = null;

                            // While paused, the scanning thread blocks here and polls every 200
                            // ms.
                            while (this.PauseScan)
                            {
                                Thread.Sleep(200);
                            }

                            // Abort returns from this level only. Each enclosing ScanFileSystem
                            // call sees bAbortScan at its next subfolder and unwinds in turn.
                            if (this.bAbortScan)
                            {
                                return;
                            }

                            szCurrentFolderName = subDir.FullName.ToLower();

                            // BinarySearch gives correct answers only if lsIgnoreFolderList and
                            // lsExcludedFolderList are sorted with the default string comparer and
                            // hold lower-case full paths, because the key is the lower-cased
                            // FullName. A non-negative index means the folder was found.
                            if (((lsIgnoreFolderList.BinarySearch(szCurrentFolderName)) > -1) || ((lsExcludedFolderList.BinarySearch(szCurrentFolderName)) > -1))
                            {
                                // Directory is in exclusion list, So skip it.
                                continue;
                            }

                            // Unlike the folder lists, this is a substring test: the folder is
                            // skipped when its lower-case path occurs inside any excluded path.
                            // For example, an excluded path c:\a\b\f.txt contains c:\a, so c:\a is
                            // skipped along with everything below it.
                            if ((from sSkipPath in this.lsExcludedPathList
                                 where sSkipPath.Contains(szCurrentFolderName)
                                 select sSkipPath).Count() > 0)
                            {
                                //Skip current directory
                                continue;
                            }

                            #endregion Recursive Excl Check

                            //Check if data is in safe database, if data is in DB then skip scanning.
                            if (!FindDirectoryInDatabase(szCurrentFolderName))
                            {
                                //check fo folder shortcut
                                if ((subDir.Attributes & FileAttributes.ReparsePoint) != FileAttributes.ReparsePoint)
                                {//Not a folder shortcut
                                    //Scan next folder
                                    this.ScanFileSystem(subDir, PathIfFileIsCompressed);
                                }
                                szCurrentFolderName = null;
                            }
                        }
                        catch (Exception Ex)
                        {
                            oUtil.WriteToFile(StringDecoder.Decode(771561922 ^ 769989196) + Ex.Message);
                        }
                    }
                }
                catch (Exception Ex)
                {
                    // A failure while listing subfolders, for example access denied, ends the
                    // subfolder pass for this folder only.
                    oUtil.WriteToFile(StringDecoder.Decode(unchecked(-999323517 + -680788371) ^ -1681685170) + Ex.Message);
                }

                #endregion Directory Scanning

                sSystemPath = null;
                // This pairs with the check at the top: redirection is turned back on only when
                // this call turned it off.
                if (ValueToDisable)
                {
                    cWin32APIs.EnableWin64FsRedirection();
                }
            }
            catch (Exception Ex)
            {
                // Any other failure in this folder is logged, and the caller continues with its
                // next subfolder.
                oUtil.WriteToFile(StringDecoder.Decode(1019600526 ^ 1021173088) + Ex.Message);
            }
        }

        /// <summary>
        /// Checks folder path against Database and skips scanning if found folder in DB
        /// </summary>
        /// <param name="sDircetoryPath">Folder Path</param>
        /// <returns>true/false based on whether found or not found in DB</returns>
        public bool FindDirectoryInDatabase(string sDircetoryPath)
        {
            // After an abort no lookup is done and the folder is reported as not in the database.
            if (this.bAbortScan)
            {
                return false;
            }
            // Database folder matching runs only while the global flag bMatchDatabaseFolders is set;
            // otherwise no folder counts as a database folder.
            if (cGlobal.bMatchDatabaseFolders)
            {
                // The key is a CRC-64 of the lower-cased path after ValidateFilePath has adjusted
                // it, taken over the bytes in Encoding.Default, the system ANSI code page.
                // Database folder entries match only if they were hashed the same way.
                UInt64 sigCRC = 0;
                String strFolderPath = sDircetoryPath.ToLower();
                oFileCacheVault.ValidateFilePath(ref strFolderPath);
                Byte[] strFolderPathByte = System.Text.Encoding.Default.GetBytes(strFolderPath);
                sigCRC = ScanEngine.Utils.Crc64New.Compute(0, strFolderPathByte);
                strFolderPathByte = null;

                cMalwareInfo<UInt64> oSearchResultObj = null;

                //Check if File Full path is in our database.
                oSearchResultObj = this.SearchInGenericCollection<UInt64>(sigCRC, ref oFoldersSignatures);

                // A database hit is still dropped when the folder is on the ignore or exclusion
                // list. These lists are checked only after the CRC lookup, using the same
                // lower-case BinarySearch rule as ScanFileSystem.
                if (oSearchResultObj != null)
                {
                    if (lsIgnoreFolderList.Count > 0 && lsIgnoreFolderList.BinarySearch(sDircetoryPath.ToLower()) > -1)
                    {
                        return false;
                    }
                    if (lsExcludedFolderList.Count > 0 && lsExcludedFolderList.BinarySearch(sDircetoryPath.ToLower()) > -1)
                    {
                        return false;
                    }

                    // The folder itself is added as a Folders finding under its CRC key and
                    // counted once in iFileScanCount. ScanFolderRecursive then adds each file and
                    // subfolder beneath it under the same database entry, and the caller does not
                    // walk the folder itself.
                    cFoundItems foundItemsInfo = new cFoundItems();
                    foundItemsInfo.Value_1 = sDircetoryPath;
                    foundItemsInfo.FoundType = cEnums.eDbType.Folders;
                    foundItemsInfo.DisplayValue = sDircetoryPath;
                    this.iFileScanCount++;
                    this._AddInfectionToDicDictionary<UInt64>(foundItemsInfo, sigCRC, cEnums.eDbType.Folders, cEnums.eScanArea.FileSystem, oSearchResultObj);
                    this.ScanFolderRecursive<UInt64>(sDircetoryPath, sigCRC, oSearchResultObj);

                    //Stop further scanning of this digital signature
                    return true;
                }
            }
            return false;
        }

        #region Archive (.zip/.rar) file scanning

        /// <summary>
        /// Extracts archives and scans the folders
        /// </summary>
        /// <param name="sFilePath">File Path to extract</param>
        /// <param name="PathIfFileIsCompressed">To pass the file path in case of nested archives.</param>
        private void ScanArchiveFile(string sFilePath, String PathIfFileIsCompressed)
        {
            // The archive is extracted into a fresh temporary folder from
            // GetTempExtPathWithRandID. That folder is walked by ScanFileSystem, with
            // PathIfFileIsCompressed carried through for nested archives, and then deleted
            // recursively. If extraction or the scan throws, the delete is skipped and the error
            // is logged with the archive path.
            try
            {
                //Extracts Archive file in TEMP directory
                string szTempTocachePath = oUtil.GetTempExtPathWithRandID(true);

                #region RAR file Scanning

                // An extension test on the lower-cased path sends matching files to oWinRar. Every
                // other archive type goes to oXceedZipObj.
                if (sFilePath.ToLower().EndsWith(StringDecoder.Decode(-1597011679 ^ -1596486337)))
                {
                    // The progress handler is attached before extraction so that extraction
                    // progress reaches oShowScanProgressEvent.
                    oWinRar.oShowProgress += new ScanEngine.Utils.cUnrarWrapper.delShowProgress(oUnrar_oShowProgress);
                    bool bExtracted = oWinRar.ExtractArchive(sFilePath, szTempTocachePath, String.Empty);
                    // The temporary folder is scanned only if extraction reported success, but it
                    // is deleted in either case.
                    if (bExtracted)
                    {
                        //Scan
                        ScanFileSystem(new DirectoryInfo(szTempTocachePath), PathIfFileIsCompressed);
                    }
                    //Delete the Extracted Files
                    Directory.Delete(szTempTocachePath, true);
                }

                #endregion RAR file Scanning

                #region ZIP, GZIP, 7zip,iso Files

                else
                {
                    // The handler is attached only while ExtractArchive runs. Removing it with a
                    // new delegate instance works because delegates for the same method on the
                    // same object compare equal.
                    oXceedZipObj.ZipProgress += new ScanEngine.Utils.cXceedZip.delZipProgress(oZip_ZipProgress);
                    bool bExtracted = oXceedZipObj.ExtractArchive(sFilePath, szTempTocachePath, String.Empty, String.Empty);
                    oXceedZipObj.ZipProgress -= new ScanEngine.Utils.cXceedZip.delZipProgress(oZip_ZipProgress);

                    if (bExtracted)
                    {
                        //Scan
                        this.ScanFileSystem(new DirectoryInfo(szTempTocachePath), PathIfFileIsCompressed);
                    }
                    //Delete the Extracted Files
                    Directory.Delete(szTempTocachePath, true);
                }

                #endregion ZIP, GZIP, 7zip,iso Files
            }
            catch (Exception Ex)
            {
                // The format receives the archive path and the error message as arguments 0 and 1.
                oUtil.WriteToFile(string.Format(StringDecoder.Decode(473491038 ^ 471917172), sFilePath, Ex.Message));
            }
        }

        /// <summary>
        /// Passes extractor progress unchanged to the engine's progress event when a handler is
        /// subscribed.
        /// </summary>
        private void oZip_ZipProgress(Object sender, cProgressArgs e)
        {
            if (oShowScanProgressEvent != null)
            {
                oShowScanProgressEvent(e);
            }
        }

        /// <summary>
        /// This event will fire when Extraction starts.
        /// </summary>
        /// <param name="oProgress">Passes Object of cProgressArgs class</param>
        public void oUnrar_oShowProgress(cProgressArgs oProgress)
        {
            //Fire OnStartScaning event to set status text.
            if (oShowScanProgressEvent != null)
            {
                oShowScanProgressEvent(oProgress);
            }
        }

        #endregion Archive (.zip/.rar) file scanning

        #region Malware file Folder Scanning

        /// <summary>
        /// Reports the contents of a folder that matched a database entry. Each file that the lists
        /// and extension patterns do not filter out is added as a finding, and each subfolder not
        /// on the folder lists is added as a Folders finding and then walked the same way. Every
        /// finding goes to _AddInfectionToDicDictionary with oFoundMalwareInfo, so the whole tree
        /// belongs to one detection. Pause and abort are not checked here, so once started the tree
        /// is walked to its end.
        /// </summary>
        public void ScanFolderRecursive<T>(String sBaseDir, UInt64 oKeyItem, cMalwareInfo<T> oFoundMalwareInfo)
        {
            try
            {
                #region ScanSpywareDefinedFolders

                //Traverse files
                foreach (string FileName in Directory.GetFiles(sBaseDir))
                {
                    try
                    {
                        // BinarySearch here also needs sorted, lower-case lists. Note that
                        // lsExcludedPathList is matched exactly here, whereas ScanFileSystem
                        // matches it by substring.
                        if ((lsIgnoreFileList.BinarySearch(FileName.ToLower())) > -1 || (lsExcludedPathList.BinarySearch(FileName.ToLower()) > -1))
                        {
                            //File is in exclusion list, So skip it.
                            continue;
                        }

                        // sExtentionIncluded and sExtentionExcluded are regular expressions tested
                        // against the full path, and an empty pattern turns that filter off.
                        // Matching is case-sensitive unless the pattern says otherwise, so an
                        // include pattern \.exe$ skips both c:\x\a.dll and c:\x\A.EXE.
                        if (!String.IsNullOrEmpty(sExtentionIncluded) && !Regex.IsMatch(FileName, sExtentionIncluded))
                        {
                            //Include Regular expression in to consideration, Path is not in Include regular expression so skip current file scan.
                            continue;
                        }

                        if (!String.IsNullOrEmpty(sExtentionExcluded) && Regex.IsMatch(FileName, sExtentionExcluded))
                        {
                            //Exclude Regular expression into the consideration, Path is present in exclude regular expression, So skip current file scan.
                            continue;
                        }

                        cFoundItems foundItemsInfo = new cFoundItems();
                        // oKey starts as the folder's CRC. When ScanDll signs the file, oKey is
                        // replaced by the file's own signature.
                        UInt64 oKey = oKeyItem;
                        foundItemsInfo.Value_1 = FileName;
                        foundItemsInfo.DisplayValue = FileName;
                        ScanDll.cScanFile sData = new ScanDll.cScanFile();
                        sData.FileName = FileName;
                        // ScanDll.cScanFile computes signatures for the file. Only
                        // SignatureSuccess fills Value_2 and Value_3; any other result records the
                        // file as a plain FilePaths finding keyed by the folder CRC.
                        ScanDll.eScanResult ret = sData.ScanFile();
                        if (ret == ScanDll.eScanResult.SignatureSuccess)
                        {
                            foundItemsInfo.Value_2 = sData.Md5Signature.ToString();
                            foundItemsInfo.Value_3 = sData.Signature.ToString();
                            // The signature type picks both the found type and the key: Md5 uses
                            // Md5Signature, and any other type uses Signature with FoundType
                            // Strings.
                            foundItemsInfo.FoundType = sData.SignatureType == ScanDll.eSignatureType.Md5 ? cEnums.eDbType.MD5 : cEnums.eDbType.Strings;
                            oKey = sData.SignatureType == ScanDll.eSignatureType.Md5 ? sData.Md5Signature : sData.Signature;
                        }
                        else
                        {
                            foundItemsInfo.FoundType = cEnums.eDbType.FilePaths;
                        }
                        // Value_4 holds an MD5 from oUtil for each file, whatever ScanDll
                        // returned.
                        foundItemsInfo.Value_4 = oUtil.getMD5(FileName);
                        foundItemsInfo.IsParentId = false;
                        //Per item applying cleaning option
                        this.iFileScanCount++;
                        // Each file is added with eDbType.Folders, whatever its own FoundType,
                        // which ties it to the matched folder entry.
                        this._AddInfectionToDicDictionary<T>(foundItemsInfo, oKey, cEnums.eDbType.Folders, cEnums.eScanArea.FileSystem, oFoundMalwareInfo);
                        foundItemsInfo = null;
                    }
                    catch (Exception Ex)
                    {
                        // The format arguments are this engine instance, the message and the file
                        // path, in that order. A failure on one file skips only that file.
                        oUtil.WriteToFile(string.Format(StringDecoder.Decode(2070861245 << 5 ^ 1841476558), this, Ex.Message, FileName));
                    }
                }
                #endregion ScanSpywareDefinedFolders

                #region ScanDir

                // Subfolders reuse the folder key oKeyItem rather than any file signature, and
                // each is recorded before its own contents are walked. A failure while listing
                // them ends the walk at this level and is logged by the outer catch.
                foreach (string szDir in Directory.GetDirectories(sBaseDir))
                {
                    if (((lsIgnoreFolderList.BinarySearch(szDir.ToLower())) > -1) || ((lsExcludedFolderList.BinarySearch(szDir.ToLower())) > -1))
                    {
                        continue;
                    }
                    cFoundItems foundItemsInfo = new cFoundItems();
                    foundItemsInfo.Value_1 = szDir;
                    foundItemsInfo.FoundType = cEnums.eDbType.Folders;
                    foundItemsInfo.IsParentId = false;
                    this._AddInfectionToDicDictionary<T>(foundItemsInfo, oKeyItem, cEnums.eDbType.Folders, cEnums.eScanArea.FileSystem, oFoundMalwareInfo);
                    foundItemsInfo = null;

                    this.ScanFolderRecursive<T>(szDir, oKeyItem, oFoundMalwareInfo);
                }

                #endregion ScanDir
            }
            catch (Exception Ex)
            {
                oUtil.WriteToFile(StringDecoder.Decode(-1075217163 ^ -1074694111) + Ex.Message);
            }
        }

        #endregion Malware file Folder Scanning

        #region Windows Registry Scanning

        /// <summary>
        /// Scans Database for the Registry entries
        /// </summary>
        public void ScanWindowsRegistry()
        {
            try
            {
                // lsRegistryDuplicateList is the duplicate list shared by the two registry checks; it is
                // created here and always cleared and released in finally, so those checks only
                // work while this method runs.
                if (this.lsRegistryDuplicateList == null)
                {
                    this.lsRegistryDuplicateList = new List<cFoundItems>();
                }
                GC.Collect();
                // Each oRegistrySignatures entry supplies the database id NId used for details and
                // the list NSpyware of registry path strings. A failure inside one entry is
                // logged, and the next entry is tried.
                foreach (cMalwareInfo<string> oSpyStrInfo in oRegistrySignatures)
                {
                    try
                    {
                        #region Is Paused

                        while (this.PauseScan)
                        {
                            Thread.Sleep(200);
                        }
                        // Returning here still runs the finally block, so the duplicate list is
                        // also released on abort.
                        if (this.bAbortScan)
                        {
                            return;
                        }

                        #endregion Is Paused

                        // Pause and abort are checked again for each string, so a large entry can
                        // be interrupted part-way through.
                        foreach (string sItem in oSpyStrInfo.NSpyware)
                        {
                            #region Is Paused

                            while (this.PauseScan)
                            {
                                Thread.Sleep(200);
                            }
                            if (this.bAbortScan)
                            {
                                return;
                            }

                            #endregion Is Paused

                            //Increment count for each item
                            this.iRegistryScanCount++;
                            // iFileScanCount counts scanned items; iRegistryScanCount sets how often the
                            // label and GC work below runs.
                            this.iFileScanCount++;

                            #region set Label Text

                            // On every 125th item (items 125, 250, 375 and so on) the path is
                            // shown through ExposeDelegateProperties after two text replacements;
                            // the other items do not update the label.
                            if (this.iRegistryScanCount % 125 == 0)
                            {
                                string sItemText = sItem.Replace(StringDecoder.Decode(-1977774132 ^ -1978992786), StringDecoder.Decode(298707783 >> 3 ^ 37333964)).Replace(StringDecoder.Decode(1422572412 ^ 1422568928), StringDecoder.Decode(-2096884639 ^ -2096889147));
                                this.ExposeDelegateProperties(sItemText, false, sItemText, cEnums.eScanArea.Registry, 0);
                                sItemText = null;
                            }

                            // A forced collection runs on items 5000, 10000 and so on, in addition
                            // to the one before the loop.
                            if (this.iRegistryScanCount % 5000 == 0)
                            {
                                //Force GC
                                GC.Collect();
                            }

                            #endregion set Label Text

                            // Each path is checked twice: first through the .NET registry API by
                            // ScanRegistryForMalware, then through the 64-bit view of
                            // HKEY_LOCAL_MACHINE by ScanRegistryForPUP. Both check and add to
                            // lsRegistryDuplicateList, whose Contains test depends on how
                            // cFoundItems defines equality.
                            this.ScanRegistryForMalware<string>(sItem, oSpyStrInfo);

                            this.ScanRegistryForPUP<string>(sItem, oSpyStrInfo);
                        }
                    }
                    catch (Exception Ex)
                    {
                        // An exception while handling one string skips the remaining strings of
                        // that signature entry.
                        oUtil.WriteToFile(StringDecoder.Decode(473491038 ^ 471917418) + Ex.Message);
                    }
                }
                return;
            }
            catch (Exception Ex)
            {
                oUtil.WriteToFile(StringDecoder.Decode(1612969023 ^ 2065565512 ^ 455472855) + Ex.Message);
                return;
            }
            finally
            {
                if (this.lsRegistryDuplicateList != null)
                {
                    this.lsRegistryDuplicateList.Clear();
                    this.lsRegistryDuplicateList = null;
                }
            }
        }

        /// <summary>
        /// Checks whether the registry entry from the database exists in the system and records it as found.
        /// </summary>
        /// <param name="sRegPath">registryEntry</param>
        /// <param name="oMalwareInfo">oMalwareInfo object containing entrydetails from db</param>
        /// <returns>Matched region type</returns>
        private cEnums.eDetectedRegistryType ScanRegistryForMalware<T>(String sRegPath, cMalwareInfo<T> oMalwareInfo)
        {
            // The result stays None unless a value or value-data match is found. A whole-key match
            // is recorded but still returns None.
            cEnums.eDetectedRegistryType regMatchedType = cEnums.eDetectedRegistryType.None;
            // Set only for the six-part form, in which the entry also carries expected value data.
            bool bRegistryValueCheck = false;

            #region Common Variables
            String[] npath = null;
            RegistryKey Nkey = null;
            String strHive = String.Empty; //HKLM, HKCU, HKCR,..
            String szActualParentHiveStr = String.Empty; //ROOT ... ex: SOFTWAR
            String sSubKeyWthOutParentHive = String.Empty; //SubKey .. ex : MICROSOFT
            String sSigValue = String.Empty; //Signature found from the Database
            String sSigValueData = String.Empty; //Signature value found from Database.
            #endregion Common Variables

            try
            { //Separate Keyname and Values to find the registry in the system
                // The lower-cased entry is split on a pattern from StringDecoder, and the number
                // of parts decides the form. Two parts give hive and key path. Three or four parts
                // add a value name. Six parts, with the original entry ending in the required
                // suffix, add expected data in npath[3] and a further field in npath[4].
                npath = Regex.Split(sRegPath.ToLower(), StringDecoder.Decode(~-977893054 ^ 979242537));

                // Checking the condition, If its Value or key or valuedata
                #region Registry Value/Key/Valuedata

                #region Registry Value/Key/Valuedata Split Check
                if (npath.Length == 4)
                {
                    // Four parts are handled like three; the fourth part is not read.
                    strHive = npath[0];
                    szActualParentHiveStr = npath[1];
                    sSubKeyWthOutParentHive = npath[2];
                }
                else if (npath.Length == 3)
                {
                    strHive = npath[0];
                    szActualParentHiveStr = npath[1];
                    sSubKeyWthOutParentHive = npath[2];
                }
                else if (npath.Length == 2)
                {
                    strHive = npath[0];
                    szActualParentHiveStr = npath[1];
                }
                else if (npath.Length == 6 && sRegPath.EndsWith(StringDecoder.Decode(2070861245 << 5 ^ 1841476000)))
                {
                    // In the six-part form, npath[5] is not read, and the later comparison checks
                    // the value's data against npath[3].
                    bRegistryValueCheck = true;
                    strHive = npath[0];
                    szActualParentHiveStr = npath[1];
                    sSubKeyWthOutParentHive = npath[2];
                    sSigValue = npath[3];
                    sSigValueData = npath[4];
                }
                #endregion Registry Value/Key/Valuedata Split Check

                #region Registry Valuedata/Value/Key Checks
                //Fix for the Key with NULL path
                if (String.IsNullOrEmpty(strHive))
                {
                    // Any other part count, such as 1 or 5, or six parts without the suffix,
                    // leaves strHive empty, and the entry is skipped with None.
                    return regMatchedType;
                }

                //Fix for the Key with length greater than 255
                if (szActualParentHiveStr.Length > 255)
                {
                    // Key paths longer than 255 characters return None before any registry call is
                    // made.
                    return regMatchedType;
                }

                // The key is opened read-only. Any exception while opening is logged and leaves
                // Nkey null, which skips every check below.
                try
                {
                    //Open the subkey with read permission.
                    Nkey = oUtil.GetRegistryHive(strHive).OpenSubKey(szActualParentHiveStr, RegistryKeyPermissionCheck.ReadSubTree);
                }
                catch (Exception exKey)
                {
                    oUtil.WriteToFile(string.Format(StringDecoder.Decode(-1824521507 << 2 ^ 1293421944), exKey.Message));
                }

                //Key Exist in the regdsitry ..... to check for the deletion of Valuelist and Value data
                if (Nkey != null)
                {
                    // With no value name, the entry names a key, and the key itself becomes the
                    // finding. GetRegistryTree is then called with the open key whenever the item
                    // is not Skipped, whether or not it was new.
                    if (String.IsNullOrEmpty(sSubKeyWthOutParentHive))
                    {
                        cFoundItems oFoundItemsInfo = new cFoundItems();
                        oFoundItemsInfo.Value_1 = strHive;
                        oFoundItemsInfo.Value_2 = szActualParentHiveStr;
                        oFoundItemsInfo.Value_3 = sSubKeyWthOutParentHive;
                        oFoundItemsInfo.FoundType = cEnums.eDbType.Registry;
                        oFoundItemsInfo.FoundArea = cEnums.eScanArea.Registry;
                        oFoundItemsInfo.IsParentId = true;
                        // When lsRegistryDuplicateList already contains an equal item, the check
                        // ends early with None and nothing is counted.
                        if (this.lsRegistryDuplicateList.Contains(oFoundItemsInfo))
                        {
                            oFoundItemsInfo = null;
                            return regMatchedType;
                        }
                        // The entry string is encrypted by oUtil. The encrypted form is the key in
                        // oRegistryFoundItems and is what the found event receives.
                        String sRegPathEncrypted = oUtil.EncryptString(sRegPath);
                        // After GetSpywareDetails has worked on the item using the database id, an
                        // ActionPerformed of Skipped stops the item from being counted or
                        // reported.
                        GetSpywareDetails(oMalwareInfo.NId, ref oFoundItemsInfo);
                        if (oFoundItemsInfo.ActionPerformed != cEnums.eActionType.Skipped)
                        {
                            // Counters and the found event run only when the item is new to
                            // oRegistryFoundItems, keyed by the encrypted entry string.
                            if (this.AddFoundItemsInGenericArray<String>(ref oRegistryFoundItems, sRegPathEncrypted, oFoundItemsInfo))
                            {
                                iTotalItemsFound++;
                                iRegistryInfectionCount++;
                                if (oRegistryInfectionFound != null)
                                {
                                    oRegistryInfectionFound(iRegistryInfectionCount, ref oFoundItemsInfo, sRegPathEncrypted);
                                }
                                // The item joins the duplicate list only when it was new to
                                // oRegistryFoundItems.
                                this.lsRegistryDuplicateList.Add(oFoundItemsInfo);
                            }

                            GetRegistryTree(Nkey, sRegPathEncrypted, ref oFoundItemsInfo);
                        }
                        oFoundItemsInfo = null;
                        sRegPathEncrypted = null;
                    }
                    else if (Nkey.GetValue(sSubKeyWthOutParentHive) != null && !bRegistryValueCheck)
                    {
                        // A value with this name exists and no data check was asked for. The
                        // result becomes RegistryValue even when the item was Skipped or already
                        // in oRegistryFoundItems; only the duplicate-list return gives None.
                        cFoundItems oFoundItemsInfo = new cFoundItems();
                        oFoundItemsInfo.Value_1 = strHive;
                        oFoundItemsInfo.Value_2 = szActualParentHiveStr;
                        oFoundItemsInfo.Value_3 = sSubKeyWthOutParentHive;
                        oFoundItemsInfo.FoundType = cEnums.eDbType.Registry;
                        oFoundItemsInfo.FoundArea = cEnums.eScanArea.Registry;
                        oFoundItemsInfo.IsParentId = true;
                        String sRegPathEncrypted = oUtil.EncryptString(sRegPath);
                        if (this.lsRegistryDuplicateList.Contains(oFoundItemsInfo))
                        {
                            oFoundItemsInfo = null;
                            return regMatchedType;
                        }
                        GetSpywareDetails(oMalwareInfo.NId, ref oFoundItemsInfo);
                        if (oFoundItemsInfo.ActionPerformed != cEnums.eActionType.Skipped)
                        {
                            if (this.AddFoundItemsInGenericArray<String>(ref oRegistryFoundItems, sRegPathEncrypted, oFoundItemsInfo))
                            {
                                iTotalItemsFound++;
                                iRegistryInfectionCount++;
                                if (oRegistryInfectionFound != null)
                                {
                                    oRegistryInfectionFound(iRegistryInfectionCount, ref oFoundItemsInfo, sRegPathEncrypted);
                                }
                                this.lsRegistryDuplicateList.Add(oFoundItemsInfo);
                            }
                        }
                        oFoundItemsInfo = null;
                        regMatchedType = cEnums.eDetectedRegistryType.RegistryValue;
                    }
                    else if (Nkey.GetValue(sSubKeyWthOutParentHive) != null & bRegistryValueCheck)
                    {
                        // For the value-data form, the value is read, converted to a string,
                        // lower-cased and compared exactly with npath[3]. A missing value reads as
                        // empty, and a DWORD 1 becomes "1". For example, stored data C:\X.EXE
                        // matches an expected part c:\x.exe.
                        if (Convert.ToString(Nkey.GetValue(sSubKeyWthOutParentHive, String.Empty)).ToLower().Equals(sSigValue))
                        {
                            cFoundItems oFoundItemsInfo = new cFoundItems();
                            oFoundItemsInfo.Value_1 = strHive;
                            oFoundItemsInfo.Value_2 = szActualParentHiveStr;
                            oFoundItemsInfo.Value_3 = sSubKeyWthOutParentHive;
                            // Only this form fills Value_4 and Value_5 and marks the area as
                            // RegistryValueData, and a match returns RegistryValueData.
                            oFoundItemsInfo.Value_4 = sSigValue;
                            oFoundItemsInfo.Value_5 = sSigValueData;
                            oFoundItemsInfo.FoundType = cEnums.eDbType.Registry;
                            oFoundItemsInfo.FoundArea = cEnums.eScanArea.RegistryValueData;
                            oFoundItemsInfo.IsParentId = true;
                            String sRegPathEncrypted = oUtil.EncryptString(sRegPath);
                            if (this.lsRegistryDuplicateList.Contains(oFoundItemsInfo))
                            {
                                oFoundItemsInfo = null;
                                return regMatchedType;
                            }
                            GetSpywareDetails(oMalwareInfo.NId, ref oFoundItemsInfo);
                            if (oFoundItemsInfo.ActionPerformed != cEnums.eActionType.Skipped)
                            {
                                if (this.AddFoundItemsInGenericArray<String>(ref oRegistryFoundItems, sRegPathEncrypted, oFoundItemsInfo))
                                {
                                    iTotalItemsFound++;
                                    iRegistryInfectionCount++;
                                    if (oRegistryInfectionFound != null)
                                    {
                                        oRegistryInfectionFound(iRegistryInfectionCount, ref oFoundItemsInfo, sRegPathEncrypted);
                                    }
                                    this.lsRegistryDuplicateList.Add(oFoundItemsInfo);
                                }
                            }
                            oFoundItemsInfo = null;
                            regMatchedType = cEnums.eDetectedRegistryType.RegistryValueData;
                        }
                    }
                }

                #endregion Registry Valuedata/Value/Key Checks

                #endregion Registry Value/Key/Valuedata
            }
            catch (Exception Ex)
            {
                oUtil.WriteToFile(string.Format(StringDecoder.Decode(-1977774132 ^ -1979348552), Ex.Message));
            }
            finally
            {
                //release handles
                if (Nkey != null)
                {
                    // The finally block closes the opened key on every exit, including the early
                    // returns inside the try block.
                    Nkey.Close();
                    Nkey = null;
                }
                if (npath != null)
                {
                    npath = null;
                }
                strHive = null;
                szActualParentHiveStr = null;
                sSubKeyWthOutParentHive = null;
                sSigValue = null;
                sSigValueData = null;
            }
            return regMatchedType;
        }

        /// <summary>
        /// Scans windows system registry for the PUP registry entries and updates the list of PUP paths to scans.
        /// </summary>
        /// <param name="sRegPath">Registry path to check against</param>
        /// <param name="oMalwareInfo">oMalwareInfo object  containing registry info</param>
        /// <returns>Enum to indicate which part of the registry is found.</returns>
        private cEnums.eDetectedRegistryType ScanRegistryForPUP<T>(String sRegPath, cMalwareInfo<T> oMalwareInfo)
        {
            // Follows the same entry forms as ScanRegistryForMalware, but reads only
            // HKEY_LOCAL_MACHINE through RegistryWOW6432, and counts its finds in TotalItemsFound.
            cEnums.eDetectedRegistryType regMatchedType = cEnums.eDetectedRegistryType.None;
            bool bRegistryValueCheck = false;

            #region Variables for common usage

            String[] npath = null;
            RegistryKey Nkey = null;
            String strHive = String.Empty; //HKLM, HKCU, HKCR,..
            String szActualParentHiveStr = String.Empty; //ROOT ... ex: SOFTWAR
            String sSubKeyWthOutParentHive = String.Empty; //SubKey .. ex : MICROSOFT
            String sSigValue = String.Empty; //Signature found from the Database
            String sSigValueData = String.Empty; //Signature value found from Database.

            #endregion Variables for common usage

            try
            { //Separate Keyname and Values to find the registry in the system
                // The split and the part-count rules match ScanRegistryForMalware, with their own
                // StringDecoder calls for the separator and the suffix.
                npath = Regex.Split(sRegPath.ToLower(), StringDecoder.Decode(unchecked(1426240080 + 1260482447) ^ -1607247541));

                #region Registry Value/Key/Valuedata

                #region Registry Value/Key/Valuedata Split Check
                if (npath.Length == 4)
                {
                    strHive = npath[0];
                    szActualParentHiveStr = npath[1];
                    sSubKeyWthOutParentHive = npath[2];
                }
                else if (npath.Length == 3)
                {
                    strHive = npath[0];
                    szActualParentHiveStr = npath[1];
                    sSubKeyWthOutParentHive = npath[2];
                }
                else if (npath.Length == 2)
                {
                    strHive = npath[0];
                    szActualParentHiveStr = npath[1];
                }
                else if (npath.Length == 6 && sRegPath.EndsWith(StringDecoder.Decode(-519730429 << 5 ^ 547972704)))
                {
                    bRegistryValueCheck = true;
                    strHive = npath[0];
                    szActualParentHiveStr = npath[1];
                    sSubKeyWthOutParentHive = npath[2];
                    sSigValue = npath[3];
                    sSigValueData = npath[4];
                }
                #endregion Registry Value/Key/Valuedata Split Check

                #region Registry Valuedata/Value/Key Checks
                //Fix for the Key with NULL path
                if (String.IsNullOrEmpty(strHive))
                {
                    return regMatchedType;
                }

                //Fix for the Key with length greater than 255
                if (szActualParentHiveStr.Length > 255)
                {
                    return regMatchedType;
                }

                #region Get IntPtr value for key. intSubKeyWO == 0 if key does not exist.
                // The out handle serves only as a test that the key exists. The value reads below
                // go through GetRegKey64 by key path and value name.
                UIntPtr intSubKeyWO = UIntPtr.Zero;
                try
                {
                    // Entries in any hive other than HKLM return None before anything is opened.
                    // The access mask 257 is 0x100 (KEY_WOW64_64KEY) plus 0x1 (KEY_QUERY_VALUE),
                    // so the key is opened for value queries in the 64-bit view.
                    if (oUtil.GetRegistryHive(strHive) != Registry.LocalMachine)
                    {
                        return regMatchedType;
                    }

                    //KEY_WOW64_64KEY | KEY_QUERY_VALUE
                    RegistryWOW6432.RegOpenKeyEx((RegHive.HKEY_LOCAL_MACHINE), szActualParentHiveStr, 0, 257, out intSubKeyWO);
                }
                catch (Exception exKey)
                {
                    // An exception while opening is logged and leaves the handle zero, so no
                    // checks follow.
                    oUtil.WriteToFile(string.Format(StringDecoder.Decode(~-1181088091 ^ 1182662486), exKey.Message));
                }
                #endregion Get IntPtr value for key. intSubKeyWO == 0 if key does not exist.


                //Key Exist in the regdsitry ..... to check for the deletion of Valuelist and Value data
                if (intSubKeyWO != UIntPtr.Zero)
                {
                    // As in the other check, a whole-key finding leaves the result at None. Here
                    // no tree walk follows the finding.
                    if (String.IsNullOrEmpty(sSubKeyWthOutParentHive))
                    {
                        cFoundItems oFoundItemsInfo = new cFoundItems();
                        oFoundItemsInfo.Value_1 = strHive;
                        oFoundItemsInfo.Value_2 = szActualParentHiveStr;
                        oFoundItemsInfo.Value_3 = sSubKeyWthOutParentHive;
                        oFoundItemsInfo.FoundType = cEnums.eDbType.Registry;
                        oFoundItemsInfo.FoundArea = cEnums.eScanArea.Registry;
                        oFoundItemsInfo.IsParentId = true;
                        if (this.lsRegistryDuplicateList.Contains(oFoundItemsInfo))
                        {
                            oFoundItemsInfo = null;
                            return regMatchedType;
                        }
                        String sRegPathEncrypted = oUtil.EncryptString(sRegPath);
                        GetSpywareDetails(oMalwareInfo.NId, ref oFoundItemsInfo);
                        if (oFoundItemsInfo.ActionPerformed != cEnums.eActionType.Skipped)
                        {
                            if (this.AddFoundItemsInGenericArray<String>(ref oRegistryFoundItems, sRegPathEncrypted, oFoundItemsInfo))
                            {
                                // This path raises TotalItemsFound, where the malware path raises
                                // iTotalItemsFound, so the two kinds of finding are counted apart.
                                TotalItemsFound++;
                                iRegistryInfectionCount++;
                                if (oRegistryInfectionFound != null)
                                {
                                    oRegistryInfectionFound(iRegistryInfectionCount, ref oFoundItemsInfo, sRegPathEncrypted);
                                }
                                this.lsRegistryDuplicateList.Add(oFoundItemsInfo);
                            }
                        }
                        oFoundItemsInfo = null;
                        sRegPathEncrypted = null;
                    }
                    else
                    {
                        // GetRegKey64 supplies the value's data as a string. Null and empty are
                        // both treated as a missing value, so a value with empty data is never
                        // reported.
                        string sRegVal64 = RegistryWOW6432.GetRegKey64(RegHive.HKEY_LOCAL_MACHINE, szActualParentHiveStr, sSubKeyWthOutParentHive);
                        if (!string.IsNullOrEmpty(sRegVal64) && !bRegistryValueCheck)
                        {
                            cFoundItems oFoundItemsInfo = new cFoundItems();
                            oFoundItemsInfo.Value_1 = strHive;
                            oFoundItemsInfo.Value_2 = szActualParentHiveStr;
                            oFoundItemsInfo.Value_3 = sSubKeyWthOutParentHive;
                            oFoundItemsInfo.FoundType = cEnums.eDbType.Registry;
                            oFoundItemsInfo.FoundArea = cEnums.eScanArea.Registry;
                            oFoundItemsInfo.IsParentId = true;
                            String sRegPathEncrypted = oUtil.EncryptString(sRegPath);
                            if (this.lsRegistryDuplicateList.Contains(oFoundItemsInfo))
                            {
                                oFoundItemsInfo = null;
                                return regMatchedType;
                            }
                            GetSpywareDetails(oMalwareInfo.NId, ref oFoundItemsInfo);
                            if (oFoundItemsInfo.ActionPerformed != cEnums.eActionType.Skipped)
                            {
                                if (this.AddFoundItemsInGenericArray<String>(ref oRegistryFoundItems, sRegPathEncrypted, oFoundItemsInfo))
                                {
                                    TotalItemsFound++;
                                    iRegistryInfectionCount++;
                                    if (oRegistryInfectionFound != null)
                                    {
                                        oRegistryInfectionFound(iRegistryInfectionCount, ref oFoundItemsInfo, sRegPathEncrypted);
                                    }
                                    this.lsRegistryDuplicateList.Add(oFoundItemsInfo);
                                }
                            }
                            oFoundItemsInfo = null;
                            regMatchedType = cEnums.eDetectedRegistryType.RegistryValue;
                        }
                        else if (!string.IsNullOrEmpty(sRegVal64) & bRegistryValueCheck)
                        {
                            // Lower-case comparison with npath[3], as in the other check.
                            // Convert.ToString returns a string argument unchanged.
                            if (Convert.ToString(sRegVal64).ToLower().Equals(sSigValue))
                            {
                                cFoundItems oFoundItemsInfo = new cFoundItems();
                                oFoundItemsInfo.Value_1 = strHive;
                                oFoundItemsInfo.Value_2 = szActualParentHiveStr;
                                oFoundItemsInfo.Value_3 = sSubKeyWthOutParentHive;
                                oFoundItemsInfo.Value_4 = sSigValue;
                                oFoundItemsInfo.Value_5 = sSigValueData;
                                oFoundItemsInfo.FoundType = cEnums.eDbType.Registry;
                                oFoundItemsInfo.FoundArea = cEnums.eScanArea.RegistryValueData;
                                oFoundItemsInfo.IsParentId = true;
                                String sRegPathEncrypted = oUtil.EncryptString(sRegPath);
                                if (this.lsRegistryDuplicateList.Contains(oFoundItemsInfo))
                                {
                                    oFoundItemsInfo = null;
                                    return regMatchedType;
                                }
                                GetSpywareDetails(oMalwareInfo.NId, ref oFoundItemsInfo);
                                if (oFoundItemsInfo.ActionPerformed != cEnums.eActionType.Skipped)
                                {
                                    if (this.AddFoundItemsInGenericArray<String>(ref oRegistryFoundItems, sRegPathEncrypted, oFoundItemsInfo))
                                    {
                                        TotalItemsFound++;
                                        iRegistryInfectionCount++;
                                        if (oRegistryInfectionFound != null)
                                        {
                                            oRegistryInfectionFound(iRegistryInfectionCount, ref oFoundItemsInfo, sRegPathEncrypted);
                                        }
                                        this.lsRegistryDuplicateList.Add(oFoundItemsInfo);
                                    }
                                }
                                oFoundItemsInfo = null;
                                regMatchedType = cEnums.eDetectedRegistryType.RegistryValueData;
                            }
                        }
                    }
                }
                #endregion Registry Valuedata/Value/Key Checks

                #endregion Registry Value/Key/Valuedata
            }
            catch (Exception Ex)
            {
                // Any failure while checking this entry is logged, and None or the result reached
                // so far is returned.
                oUtil.WriteToFile(string.Format(StringDecoder.Decode(-1763742402 ^ -1765315766), Ex.Message));
            }
            finally
            {
                //release handles
                if (Nkey != null)
                {
                    Nkey.Close();
                    Nkey = null;
                }
                if (npath != null)
                {
                    npath = null;
                }
                strHive = null;
                szActualParentHiveStr = null;
                sSubKeyWthOutParentHive = null;
                sSigValue = null;
                sSigValueData = null;
            }
            return regMatchedType;
        }
        #endregion Windows Registry Scanning
    }
}
