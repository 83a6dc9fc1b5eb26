/*
 * Walks cookie folders and single files, matches them against signature collections, and records
 * each hit in found-item collections held by the engine, raising infection events and progress
 * callbacks as the counters grow. ScanCookies chooses folders by the OS major and minor version
 * and hands each one to ScanCookieFolder, which cuts a lookup key out of every file name, searches
 * oCookiesSignatures and recurses into subfolders. ScanFile applies the pause, abort, network-path
 * and name-pattern filters, optionally expands archives, then calls ScanFileUsingScanDll. A hit on
 * the file, or on a shortcut's target, goes through _AddInfectionToDicDictionary, which resolves
 * details, drops skipped or excluded items and reconciles file hits with folder hits before
 * storing. The YARA helpers read a rule file, AES-decrypt it and compile it, and InitializeYara
 * keeps the result in oYaraRules.
 */
using Microsoft.Win32;
using ScanEngine.WhiteList;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Text;
using System.Text.RegularExpressions;

namespace ScanEngine.Core
{
    public partial class cScanEngine
    {
        #region Class Methods

        //method to start the cookie scaning process
        private void ScanCookies()
        {
            try
            {
                // The per-user cookie folder is scanned first on every OS version; the extra
                // folders further down are added only in the version cases matched below.
                string sCookieFilePath = Environment.GetFolderPath(Environment.SpecialFolder.Cookies);

                // ScanCookieFolder skips files whose lower-cased name contains this value; a
                // different value is set before each later set of folders.
                string sThisLoginUserName = "4828e97af7324ac9a1862086dc8c65fb";

                DirectoryInfo objDirInfo = new DirectoryInfo(sCookieFilePath);
                // The attribute change and GetFiles run before any scanning, so if either throws,
                // the catch below logs it and no cookie folder is scanned at all.
                objDirInfo.Attributes = FileAttributes.Normal;

                // Starts the cookie progress display with the top-level file count of the first
                // folder as the total; files in its subfolders and in the extra folders are not
                // part of that number.
                ExposeDelegateProperties(cResourceManager.LoadString("0ba167417be34678f5346a8d"),
                            true, string.Empty, cEnums.eScanArea.Cookies, objDirInfo.GetFiles().Length);
                ScanCookieFolder(objDirInfo, sThisLoginUserName);

                // Major 6 with minor 2 or 3 adds two folders under the local application data
                // path, and major 10 takes its folders from oUtil.Get_EDGE_CookiePath; any other
                // version scans only the first folder.
                if (Environment.OSVersion.Version.Major == 6)
                {
                    if (Environment.OSVersion.Version.Minor == 2
                        || Environment.OSVersion.Version.Minor == 3)
                    {
                        sThisLoginUserName = "4828e97af7324ac9a1862086dc8c65fb1ebd77ea2530a441a37c118d56f92bcf";
                        List<string> cookiesPath = new List<string>();
                        cookiesPath.Add(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                            "f283732caed04f48bfc0551d497c77ed"));

                        cookiesPath.Add(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                            "e79972678d70495c83b63fb66b68e222"));

                        // Each path is scanned whether or not it exists; a missing folder makes
                        // GetFiles throw inside ScanCookieFolder, which logs the error, and the
                        // loop moves on to the next path.
                        foreach (string sCurPath in cookiesPath)
                        {
                            objDirInfo = new DirectoryInfo(sCurPath);
                            ScanCookieFolder(objDirInfo, sThisLoginUserName);
                        }                            
                    }
                }
                else if (Environment.OSVersion.Version.Major == 10)
                {
                    sThisLoginUserName = "4828e97af7324ac9a1862086dc8c65fb97ba7ab2211d4e24bd885300c048489";
                    // The returned collection is enumerated as given; an empty collection adds no
                    // folders to the scan.
                    var cookiePathCollection = oUtil.Get_EDGE_CookiePath();
                    foreach (var cookiePath in cookiePathCollection)
                    {
                        objDirInfo = new DirectoryInfo(cookiePath);
                        ScanCookieFolder(objDirInfo, sThisLoginUserName);
                    }
                }
                

                // The completion message is sent only when the scan was not aborted.
                if (!bAbortScan)
                    ExposeDelegateProperties(cResourceManager.LoadString("b921934e914bf9b982852441eeb547688fee870acb058649d5708ba46105a55d"), false, string.Empty, cEnums.eScanArea.Cookies, 0);
            }
            catch (Exception exp)
            {
                // An exception from folder setup ends the whole cookie scan with a log entry;
                // items and counts added before it are kept.
                oUtil.WriteToFile("12c75b2cbd37a470f219eb59caec56cc" + exp.Message);
            }
        }
        
        /// <summary>
        /// Scans one folder's files and then recurses into each subfolder with the same skip value.
        /// Each call has its own try block, so a failure inside one subfolder is logged and its
        /// siblings are still scanned. The abort flag is checked per file, but it returns only from
        /// the current level; the caller's loop goes on to its next subfolder, where the flag stops
        /// the scan again at that folder's first file.
        /// </summary>
        private void ScanCookieFolder(DirectoryInfo dir,
            string loggedinUsername)
        {
            try
            {
                FileInfo[] arrAllCookieFiles = dir.GetFiles();
                string sCurCookieFileName;

                foreach (FileInfo objCurCookie in arrAllCookieFiles)
                {
                    if (bAbortScan)
                        return;

                    // Only files whose lower-cased name does not contain the skip value are
                    // parsed, matched and counted; skipped files do not advance the progress
                    // counters.
                    if (objCurCookie.Name.ToLower().IndexOf(loggedinUsername) == -1)
                    {
                        sCurCookieFileName = objCurCookie.Name;
                        // The key is the text between the last occurrence of the first marker and
                        // the last occurrence of the second. For example, with the first marker at
                        // index 4 and the second at 12, Substring(5, 7) keeps the characters at
                        // indexes 5 to 11. With only one marker found, the key runs from just
                        // after it to the end, or from the start through index iIndexOfDot; with
                        // neither found, the name is used whole.
                        int iIndexofAT = sCurCookieFileName.LastIndexOf("72f54a669b0540f9aabb68fcde5e9be6");
                        int iIndexOfDot = sCurCookieFileName.LastIndexOf("956d3428eb4d43779943dd6ea492d12d");

                        // Every occurrence of this value is removed from the name before the key
                        // is cut out.
                        sCurCookieFileName = sCurCookieFileName.Replace("095305a4b2a449d79e8ca0e198ee1f0d", string.Empty);

                        if (iIndexofAT != -1 && iIndexOfDot != -1)
                        {
                            sCurCookieFileName = sCurCookieFileName.Substring(iIndexofAT + 1, iIndexOfDot - (iIndexofAT + 1));
                        }
                        else if (iIndexofAT != -1)
                        {
                            //this may not be the case.
                            sCurCookieFileName = sCurCookieFileName.Substring(iIndexofAT + 1);
                        }
                        else if (iIndexOfDot != -1)
                        {
                            //this may not be the case
                            sCurCookieFileName = sCurCookieFileName.Substring(0, iIndexOfDot + 1);
                        }

                        //special check
                        var objSpyInfo = SearchInGenericCollection<string>(sCurCookieFileName, ref oCookiesSignatures);

                        // A match becomes a found item holding the full path and the value
                        // oUtil.getMD5 returns for that path, and it is keyed by the encrypted
                        // form of the cookie key.
                        if (objSpyInfo != null)
                        {
                            cFoundItems objTemp = new cFoundItems();
                            objTemp.FoundType = cEnums.eDbType.Cookies;
                            objTemp.FoundArea = cEnums.eScanArea.Cookies;
                            objTemp.Value_1 = objCurCookie.FullName;
                            objTemp.Value_2 = oUtil.getMD5(objCurCookie.FullName);

                            string keyName = oUtil.EncryptString(sCurCookieFileName);

                            // GetSpywareDetails fills in the rest of the item from the matched
                            // signature id and sets ActionPerformed; a Skipped result means
                            // nothing is stored or counted.
                            GetSpywareDetails(objSpyInfo.NId, ref objTemp);

                            if (objTemp.ActionPerformed != cEnums.eActionType.Skipped)
                            {
                                // The totals and the infection event advance only when
                                // AddFoundItemsInGenericArray reports true.
                                bool AddedFileSpy = AddFoundItemsInGenericArray<string>(ref oCookiesFoundItems, keyName, objTemp);

                                if (AddedFileSpy)
                                {
                                    iTotalItemsFound++;
                                    iCookiesInfectionCount++;

                                    // Handlers receive the running cookie count, the item by
                                    // reference and its encrypted key; the call is made only when
                                    // a handler is attached.
                                    oCookieInfectionFound?.Invoke(iCookiesInfectionCount, ref objTemp, keyName);
                                }
                            }
                            objTemp = null;
                        }

                        // Every parsed file counts toward iFileScanCount and pArgs.Progress,
                        // whether it matched or not.
                        iFileScanCount++;
                        pArgs.Progress++;

                        // Progress is reported on every second file: Progress 8 reports, 9 does
                        // not. The total passed is read again with GetFiles on each report, so it
                        // covers only this folder's top-level files.
                        if (pArgs.Progress % 2 == 0)
                            ExposeDelegateProperties(objCurCookie.FullName, false, objCurCookie.FullName, cEnums.eScanArea.Cookies, dir.GetFiles().Length);

                        
                        sCurCookieFileName = null;

                        iIndexofAT = iIndexOfDot = 0;
                    }
                }

                DirectoryInfo[] arrAllDirectoryInfo = dir.GetDirectories();
                foreach (DirectoryInfo objCurDir in arrAllDirectoryInfo)
                {
                    ScanCookieFolder(objCurDir, loggedinUsername);
                }

                dir = null;
            }
            catch (Exception exp)
            {
                oUtil.WriteToFile("8b40bf8b3e824c3c83a7115b9a9e6b48" + exp.Message);
            }
        }

        /// <summary>
        /// This method searches for an item in sError Information genric collection. Returns null if not found
        /// </summary>
        /// <typeparam name="T">Any acceptable type</typeparam>
        /// <param name="sCookie">Input item </param>
        /// <param name="oCollectionToSearch">Any collection</param>
        /// <returns>null if not found</returns>
        public cMalwareInfo<T> SearchInGenericCollection<T>(T sCookie, ref ICollection<cMalwareInfo<T>> oCollectionToSearch)
        {
            cMalwareInfo<T> oToReturn = null;
            try
            {
                // LastOrDefault hands the searched value to each cMalwareInfo's Equals, so what
                // counts as a match depends on how cMalwareInfo compares itself with a raw value.
                // With several matches the last one in the collection's order wins, and no match
                // gives null.
                oToReturn = oCollectionToSearch.LastOrDefault(x => x.Equals(sCookie));
            }
            catch (Exception ex)
            {
                // A null collection makes LastOrDefault throw; the error is logged and null is
                // returned, just as for no match.
                oUtil.WriteToFile("2dd99423c94b4a80a831d0dc25f03b71" + ex.Message);
            }
            return oToReturn;
        }

        /// <summary>
        /// Records a file-system or memory hit. It resolves the item's details, then drops it if
        /// skipped, if cDigitalCertificate.IsOurProductWhiteList accepts it, if it is already in
        /// oFilePathFIXFoundItems during an optional scan, or if a stored folder hit covers it.
        /// Otherwise it stores the item in the dictionary for its type, keyed by the hash. The
        /// return value is null unless a covering folder entry was found, in which case that entry
        /// is returned and nothing is added; ScanFile uses a non-null result to record a shortcut
        /// with that entry's values.
        /// </summary>
        private cFoundItems _AddInfectionToDicDictionary<TYPE>(cFoundItems oFoundItems, ulong ComputedCrc64Hash
            , cEnums.eDbType foundItemType, cEnums.eScanArea ScanArea, cMalwareInfo<TYPE> oSpywareFoundInfo)
        {
            bool bIsAdded = false;
            oFoundItems.FoundArea = ScanArea;

            cFoundItems oReturnItem = null;

            if (oFoundItems.FoundType != cEnums.eDbType.YARARuleSet)
            {
                // A SpywareId above zero that is already set on the item takes precedence over the
                // signature's NId; YARA hits use their own detail lookup instead.
                int iSpywareId = oFoundItems.SpywareId <= 0 ? oSpywareFoundInfo.NId : oFoundItems.SpywareId;
                GetSpywareDetails(iSpywareId, ref oFoundItems);
            }
            else
            {
                GetSpywareDetails_YARA(ref oFoundItems);
            }

            if (oFoundItems.ActionPerformed == cEnums.eActionType.Skipped)
            {
                return oReturnItem;
            }

            if (cDigitalCertificate.IsOurProductWhiteList(oFoundItems.Value_1, oFoundItems.SpywareName, ""))
            {
                return oReturnItem;
            }

            // During an optional scan, an item whose path equals a key of oFilePathFIXFoundItems,
            // ignoring case, is dropped without being counted.
            if (cGlobal.ScanOptional)
            {
                if ((oFilePathFIXFoundItems != null) && (oFilePathFIXFoundItems.Count(f => f.Key.Equals(oFoundItems.Value_1,
                    StringComparison.OrdinalIgnoreCase)) > 0))
                {
                    return oReturnItem;
                }
            }

            // A file, MD5 or signature hit that lies inside an already stored folder hit is not
            // added, and the folder entry goes back to the caller.
            if (!CheckDuplicateFileInFolderResults(oFoundItems, ComputedCrc64Hash, foundItemType, out oReturnItem))
                return oReturnItem;
            // YARARuleSet has no case here and is stored in oMd5FoundItems further down, so YARA
            // hits and MD5 hits share one dictionary and one key space.
            switch (foundItemType)
            {
                case cEnums.eDbType.Md5:
                    bIsAdded = AddFoundItemsInGenericArray(ref oMd5FoundItems, ComputedCrc64Hash, oFoundItems);
                    break;
                case cEnums.eDbType.FilePaths:
                    bIsAdded = AddFoundItemsInGenericArray(ref oFilePathsFoundItems, ComputedCrc64Hash, oFoundItems);
                    break;
                case cEnums.eDbType.FileSignature:
                    bIsAdded = AddFoundItemsInGenericArray(ref oFileSignatureFoundItems, ComputedCrc64Hash, oFoundItems);
                    break;
                case cEnums.eDbType.Folders:
                    bIsAdded = AddFoundItemsInGenericArray(ref oFoldersFoundItems, ComputedCrc64Hash, oFoundItems);
                    // A newly added folder hit removes earlier file hits whose path contains the
                    // folder's path from the other three dictionaries.
                    // RemoveDuplicateFile_While_FolderResults returns true in every case, so
                    // bIsAdded stays true.
                    if(bIsAdded)
                        bIsAdded=RemoveDuplicateFile_While_FolderResults(oFoundItems, ComputedCrc64Hash);
                    break;
            }

            if (foundItemType == cEnums.eDbType.YARARuleSet)
            {
                bIsAdded = AddFoundItemsInGenericArray(ref oMd5FoundItems, ComputedCrc64Hash, oFoundItems);
            }

            if (bIsAdded)
            {
                iTotalItemsFound++;

                // Memory and FileSystem hits each raise their own counter and event; any other
                // area only advances iTotalItemsFound.
                if (ScanArea == cEnums.eScanArea.Memory)
                {
                    iMemoryInfectionCount++;
                    oMemoryInfectionFound?.Invoke(iMemoryInfectionCount, ref oFoundItems, ComputedCrc64Hash);
                }
                else if (ScanArea == cEnums.eScanArea.FileSystem)
                {
                    iFileInfectionCount++;
                    oFileInfectionFound?.Invoke(iFileInfectionCount, ref oFoundItems, ComputedCrc64Hash);
                }
            }

            return oReturnItem;
        }

        /// <summary>
        /// Replaces each file-hit dictionary with a copy whose lists leave out items whose Value_1
        /// contains the folder's Value_1 as a case-sensitive substring; keys stay even when their
        /// list becomes empty. For example, a folder hit on C:\a removes C:\a\b.exe but keeps
        /// c:\a\b.exe. The result is true even when an exception was logged, and outCrc64 is not
        /// used.
        /// </summary>
        public bool RemoveDuplicateFile_While_FolderResults(cFoundItems oFoundItems, ulong outCrc64)
        {
            bool bisRemoved = true;

            try
            {
                if (oFilePathsFoundItems != null)
                {
                    oFilePathsFoundItems = oFilePathsFoundItems.ToDictionary(r => r.Key, r => r.Value.Where(i => !i.Value_1.Contains(oFoundItems.Value_1)).ToList());
                }

                if (oMd5FoundItems != null)
                {
                    oMd5FoundItems = oMd5FoundItems.ToDictionary(r => r.Key, r => r.Value.Where(i => !i.Value_1.Contains(oFoundItems.Value_1)).ToList());
                }

                if (oFileSignatureFoundItems != null)
                {
                    oFileSignatureFoundItems = oFileSignatureFoundItems.ToDictionary(r => r.Key, r => r.Value.Where(i => !i.Value_1.Contains(oFoundItems.Value_1)).ToList());
                }
            }
            catch (Exception ex)
            {
                oUtil.WriteToFile("c6e2adee45a84e758bb938d387c1f676" + ex.Message);
            }
            return bisRemoved;
        }


        /// <summary>
        /// Returns false, with the covering folder entry in oAlreadyAddedItem, when a file-path,
        /// MD5 or signature hit lies under a stored folder hit. Folder and YARA hits, a null folder
        /// dictionary, no match, or an exception all give true with a null entry.
        /// </summary>
        public bool CheckDuplicateFileInFolderResults(cFoundItems oFoundItems, ulong outCrc64, cEnums.eDbType oFindItemTpe,
            out cFoundItems oAlreadyAddedItem)
        {
            bool isNotAdded = true;
            oAlreadyAddedItem = null;

            try
            {
                switch (oFindItemTpe)
                {
                    case cEnums.eDbType.FilePaths:
                    case cEnums.eDbType.Md5:
                    case cEnums.eDbType.FileSignature:
                        if (oFoldersFoundItems != null)
                        {
                            // The match is case-insensitive and uses StartsWith. It looks for a
                            // stored folder entry whose Value_1 this item's Value_1 begins with.
                            oAlreadyAddedItem =
                                    oFoldersFoundItems.Values.SelectMany(entry => entry).FirstOrDefault(x => oFoundItems.Value_1.StartsWith(
                                    x.Value_1, StringComparison.OrdinalIgnoreCase));

                            // For example, a stored folder C:\Temp\x covers an item
                            // C:\temp\X\a.dll, so the result is false.
                            isNotAdded = oAlreadyAddedItem == null;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                oUtil.WriteToFile("d0b37419c1a0421b831a0bcf1cb270fd" + ex.Message);
            }

            return isNotAdded;
        }

        /// <summary>
        /// Scans one file. It waits while paused, returns on abort, skips network paths unless a
        /// context-menu path is set, applies the include and exclude name patterns, optionally
        /// scans archives, and then runs ScanFileUsingScanDll. If that finds nothing and the file
        /// is a shortcut, the target is scanned and the shortcut is recorded with the target's
        /// details. A non-empty PathIfFileIsCompressed replaces the file path in progress messages
        /// and is passed on to the archive and DLL scans.
        /// </summary>
        public void ScanFile(FileInfo sFile, string PathIfFileIsCompressed, bool bPerformYaraScan = false)
        {
            try
            {
                // Polls every 200 ms while PauseScan is set; the abort check comes afterwards, so
                // an abort raised during a pause takes effect once the pause ends.
                while (PauseScan)
                {
                    System.Threading.Thread.Sleep(200);
                }

                if (bAbortScan)
                    return;

                try
                {
                    // The network-path check runs only when cGlobal.ASP_CONTEXTMENU_PATH is empty;
                    // an exception from it is logged and the file is skipped.
                    if(cGlobal.ASP_CONTEXTMENU_PATH.Length == 0)
                    {
                        if (cWin32APIs.PathIsNetworkPath(Path.Combine(sFile.DirectoryName, sFile.Name)))
                            return;
                    }
                }
                catch(Exception ex)
                {
                    oUtil.WriteToFile(string.Format("927460e57cf060edf27f3d4200b6e508", this, ex.Message, sFile));
                    return;
                }

                //if file expression is set and file name does not match then return
                if (!String.IsNullOrEmpty(sExtentionIncluded) && !Regex.IsMatch(sFile.Name, sExtentionIncluded, RegexOptions.IgnoreCase))
                    return;

                //if ignored file expression is set and file name matches then return
                if (!String.IsNullOrEmpty(sExtentionExcluded) && Regex.IsMatch(sFile.Name, sExtentionExcluded, RegexOptions.IgnoreCase)) 
                    return;

                // An archive is passed to ScanArchiveFile with either its own path or the given
                // PathIfFileIsCompressed, and it is then still counted and scanned as an ordinary
                // file below.
                if (AllowScanCompressedFiles || cGlobal.oScanOptions.ScanType == cEnums.eScanType.ContextMenuScan)
                {
                    if (Regex.IsMatch(sFile.Name, cGlobal.ARCHIVE_EXTENSIONS_PATTERN, RegexOptions.IgnoreCase))
                    {
                        if (String.IsNullOrEmpty(PathIfFileIsCompressed))
                            ScanArchiveFile(sFile.FullName, sFile.FullName);
                        else
                            ScanArchiveFile(sFile.FullName, PathIfFileIsCompressed);
                    }
                }

                // The count includes files that no longer exist, because the existence check comes
                // after it.
                iFileScanCount++;

                ulong outHash2 = 0;
                cFoundItems oFoundItems = new cFoundItems();
                cMalwareInfo<ulong> oMalwareFoundInfoFromGC = null;

                if (sFile.Exists)
                {
                    // ScanFileUsingScanDll fills oFoundItems, the hash key and the dictionary
                    // type; a true result goes to _AddInfectionToDicDictionary, whose return value
                    // is not needed here.
                    if (ScanFileUsingScanDll(sFile.FullName, ref oFoundItems, out outHash2, out cEnums.eDbType foundFileCategory
                        , PathIfFileIsCompressed, out oMalwareFoundInfoFromGC, bPerformYaraScan))
                    {
                        //signature found, handle it now
                        _ = _AddInfectionToDicDictionary<ulong>(oFoundItems, outHash2, foundFileCategory, cEnums.eScanArea.FileSystem, oMalwareFoundInfoFromGC);
                    }
                    else if (IsShortcutFile(sFile.FullName))
                    {
                        // Only a shortcut that did not match on its own is resolved. An empty,
                        // missing or network target returns early, skipping the progress and
                        // collection steps below, although the shortcut has already been counted.
                        string sShortCutFilePath = oUtil.GetShortcutTargetFile(sFile.FullName);

                        if (!string.IsNullOrEmpty(sShortCutFilePath))
                        {
                            if (!File.Exists(sShortCutFilePath))
                                return;

                            if(cWin32APIs.PathIsNetworkPath(sShortCutFilePath))
                                return;

                            ulong outshortcutHash2 = 0;
                            cFoundItems oShortCutFoundItems = new cFoundItems();
                            cEnums.eDbType oFoundType;

                            cMalwareInfo<ulong> oMalwareFoundInfoFromShCut = null;

                            if (ScanFileUsingScanDll(sShortCutFilePath, ref oShortCutFoundItems, out outshortcutHash2, out oFoundType
                                , PathIfFileIsCompressed, out oMalwareFoundInfoFromShCut, bPerformYaraScan))
                            {
                                cFoundItems oQuanrantinedFile = null;
                                // A non-null result is the stored folder entry that covers the
                                // target, so the target itself was not added, and the shortcut is
                                // recorded with that entry's values.
                                oQuanrantinedFile = _AddInfectionToDicDictionary<ulong>(oShortCutFoundItems, outshortcutHash2, oFoundType, cEnums.eScanArea.FileSystem, oMalwareFoundInfoFromShCut);

                                if (oQuanrantinedFile != null)
                                {
                                    //already quarantined, need to act on the .lnk item now
                                    oFoundItems = new cFoundItems(sFile.FullName, oQuanrantinedFile.Value_2, oQuanrantinedFile.Value_3, sFile.FullName, oQuanrantinedFile.FoundType, cEnums.ePackedType.NotPacked);
                                    oFoundItems.Value_4 = oQuanrantinedFile.Value_4;
                                    oFoundItems.SpywareId = oQuanrantinedFile.SpywareId;

                                    // The shortcut's key is recomputed from the covering entry.
                                    // Path hits use a CRC-64 of oFoundItems.Value_1, lower-cased,
                                    // passed through ValidateFilePath and encoded with
                                    // Encoding.Default. MD5 and signature hits convert the entry's
                                    // Value_2 or Value_3 to ulong. Any other type keeps the
                                    // target's hash.
                                    switch (oFoundItems.FoundType)
                                    {
                                        case cEnums.eDbType.FilePaths:
                                            string curFilePath = oFoundItems.Value_1.ToLower();
                                            // ValidateFilePath receives the path by ref and may
                                            // change it before it is hashed.
                                            oFileCacheVault.ValidateFilePath(ref curFilePath);
                                            var asciiBytes = System.Text.Encoding.Default.GetBytes(curFilePath);
                                            outshortcutHash2 = ScanEngine.Utils.Crc64New.Compute(0, asciiBytes);
                                            asciiBytes = null;
                                            break;
                                        case cEnums.eDbType.Md5:
                                            outshortcutHash2 = Convert.ToUInt64(oQuanrantinedFile.Value_2);
                                            break;
                                        case cEnums.eDbType.FileSignature:
                                            outshortcutHash2 = Convert.ToUInt64(oQuanrantinedFile.Value_3);
                                            break;
                                    }

                                    //adding the .lnk item with refference to the actual file
                                    _ = _AddInfectionToDicDictionary<ulong>(oFoundItems, outshortcutHash2, oShortCutFoundItems.FoundType, cEnums.eScanArea.FileSystem, oMalwareFoundInfoFromShCut);
                                }
                                else
                                {
                                    //not quarantined earlier                                    
                                    oFoundItems = new cFoundItems(sFile.FullName, oShortCutFoundItems.Value_2, oShortCutFoundItems.Value_3, sFile.FullName, oShortCutFoundItems.FoundType, cEnums.ePackedType.NotPacked);
                                    // With no covering folder entry, the shortcut takes the
                                    // target's values and is stored under the target's hash.
                                    oFoundItems.Value_4 = oShortCutFoundItems.Value_4;

                                    //adding the .lnk item with refference to the actual file
                                    _ = _AddInfectionToDicDictionary<ulong>(oFoundItems, outshortcutHash2, oShortCutFoundItems.FoundType, cEnums.eScanArea.FileSystem, oMalwareFoundInfoFromShCut);
                                }
                            }
                        }
                    }
                }

                // Progress is raised once every 125 scanned files, creating pArgs if needed;
                // counts 125 and 250 report, 126 does not.
                if (iFileScanCount % 125 == 0)
                {
                    if (oShowScanProgressEvent != null)
                    {
                        if (pArgs == null)
                            pArgs = new cProgressArgs();

                        pArgs.CustomMessage = string.IsNullOrEmpty(PathIfFileIsCompressed) ?
                            sFile.FullName : PathIfFileIsCompressed;
                        pArgs.PrintOnNewLine = false;
                        pArgs.ScanItem = string.IsNullOrEmpty(PathIfFileIsCompressed) ?
                                sFile.FullName : PathIfFileIsCompressed;
                        pArgs.ScanArea = cEnums.eScanArea.FileSystem;

                        oShowScanProgressEvent(pArgs);
                    }
                }

                // A full garbage collection is forced every 500 scanned files.
                if (iFileScanCount % 500 == 0)
                {
                    GC.Collect();
                }

                oFoundItems = null;
                return;
            }
            catch (UnauthorizedAccessException)
            {
                // On access denial, attributes are reset to Normal and the file is scanned once
                // more. Any attribute left set, such as one the system keeps, makes GetAttributes
                // differ from Normal, and the retry is skipped. A retry that fails is logged.
                try
                {
                    File.SetAttributes(sFile.FullName, FileAttributes.Normal);

                    //rescan the file
                    if (File.GetAttributes(sFile.FullName) == FileAttributes.Normal)
                    {
                        // The retry skips the filters, archive, shortcut and progress steps and
                        // runs only the DLL scan and the add.
                        ulong outHash2 = 0;
                        cFoundItems oFoundItems = new cFoundItems();
                        cEnums.eDbType foundFileCategory;
                        cMalwareInfo<ulong> oMalwareFoundInfoFrom = null;
                        if (ScanFileUsingScanDll(sFile.FullName, ref oFoundItems, out outHash2, out foundFileCategory, PathIfFileIsCompressed
                            , out oMalwareFoundInfoFrom, bPerformYaraScan))
                        {
                            //signature found, handle it now
                            _ = _AddInfectionToDicDictionary<ulong>(oFoundItems, outHash2, foundFileCategory, cEnums.eScanArea.FileSystem, oMalwareFoundInfoFrom);
                        }
                    }
                }
                catch (Exception exp)
                {
                    oUtil.WriteToFile(string.Format("b03ed0a0d17f485eaa770ba1da382d27", this, exp.Message, sFile.Name));
                }
            }
            catch (Exception exp)
            {
                oUtil.WriteToFile(string.Format("b03ed0a0d17f485eaa770ba1da382d27", this, exp.Message, sFile.Name));
            }
        }

        /// <summary>
        /// Compiles every file in a folder next to the entry assembly into one rule set. Any
        /// exception, including one thrown for a missing folder or for a rule file that does not
        /// compile, is logged and gives null.
        /// </summary>
        private object LoadYaraRulesFromFolder()
        {
            object oReturnCompiledRules = default;
            try
            {
                libyaraNET.Compiler yaraCompiler = new libyaraNET.Compiler();

                string sCurrentDirectory = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location),
                    "ecf381dd-dc52-4cb0-baa5-71b849e906e3");

                if(!Directory.Exists(sCurrentDirectory))
                {
                    oUtil.WriteToFile(string.Format("b28f4040732abaaca9345d4469990d91", this,
                        "c3419dc3c665f7bc844fb8524c162bee010327e7344a980e166f0b911f953f41"));
                }

                string[] files = Directory.GetFiles(sCurrentDirectory);
                if (files == null)
                {
                    oUtil.WriteToFile(string.Format("a00- {0} - {1}", this,
                        "0ed48319ccc7bff193d377dbd5e764b9"));
                }
                
                foreach (string file in files)
                {
                    // Files are added in the order Directory.GetFiles returns them, and GetRules
                    // compiles them all together.
                    yaraCompiler.AddRuleFile(file);
                }

                oReturnCompiledRules = yaraCompiler.GetRules();

            }
            catch (Exception ex)
            {
                oUtil.WriteToFile(string.Format("b2fc5b9bf14ced1424aeb5e0cbd36fb6", this, ex.Message));
            }

            return oReturnCompiledRules;
        }

        /// <summary>
        /// Returns the characters in reverse order, so abc becomes cba; a null input throws, is
        /// logged, and gives an empty string.
        /// </summary>
        public string Reverse(string s)
        {
            try
            {
                char[] charArray = s.ToCharArray();
                Array.Reverse(charArray);
                return new string(charArray);
            }
            catch (Exception exp)
            {
                oUtil.WriteToFile("fa92a617e8137270ff2f1b30652ff1b1" + exp.Message);
            }

            return string.Empty;
        }

        /// <summary>
        /// Decodes base64 and AES-decrypts the result with the default CBC mode and PKCS7 padding.
        /// The key is the UTF-8 bytes of the reversed cGlobal.sYaraDecryptionKey, and the IV is a
        /// 16-byte zero array. Aes accepts the key only at 16, 24 or 32 bytes. Bad base64, a
        /// rejected key or bad padding are logged and give an empty string.
        /// </summary>
        public string DecryptString(string cipherText)
        {
            try
            {
                byte[] iv = new byte[16];
                byte[] buffer = Convert.FromBase64String(cipherText);

                using (Aes aes = Aes.Create())
                {
                    aes.Key = Encoding.UTF8.GetBytes(Reverse(cGlobal.sYaraDecryptionKey));
                    aes.IV = iv;

                    ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV);

                    using (MemoryStream memoryStream = new MemoryStream(buffer))
                    using (CryptoStream cryptoStream = new CryptoStream((Stream)memoryStream, decryptor, CryptoStreamMode.Read))
                    using (StreamReader streamReader = new StreamReader((Stream)cryptoStream))
                        return streamReader.ReadToEnd();
                }
            }
            catch (Exception exp)
            {
                oUtil.WriteToFile("1fccde1012b83b1a0eab029633d15ffd" + exp.Message);
            }

            return string.Empty;
        }

        /// <summary>
        /// Reads the rule file, treats its bytes as UTF-8 base64 text, decrypts it into rule source
        /// and compiles it. A missing file gives null without compiling, and a failed decryption
        /// passes an empty string to AddRuleString.
        /// </summary>
        private object LoadYaraRulesFromBlob()
        {
            object oReturnCompiledRules = default;
            try
            {
                libyaraNET.Compiler yaraCompiler = new libyaraNET.Compiler();

                ScanEngine.Updator.cUpdator cUpdator = new ScanEngine.Updator.cUpdator();
                byte[] bYaraBytes = GetYARABlobData();
                if (bYaraBytes != null)
                {
                    string bytesToStr = Encoding.UTF8.GetString(bYaraBytes, 0, bYaraBytes.Length);
                    yaraCompiler.AddRuleString(DecryptString(bytesToStr));
                    oReturnCompiledRules = yaraCompiler.GetRules();
                }
            }
            catch (Exception ex)
            {
                oUtil.WriteToFile(string.Format("a50 - {0} - {1}", this, ex.Message));
            }

            return oReturnCompiledRules;
        }

        /// <summary>
        /// Reads the whole file at cGlobal.sYaraRulesFilePath into one array; a missing file gives
        /// null silently, and a read error gives null after it is logged.
        /// </summary>
        public byte[] GetYARABlobData()
        {
            try
            {
                if (File.Exists(cGlobal.sYaraRulesFilePath))
                {
                    using (FileStream fs = new FileStream(cGlobal.sYaraRulesFilePath, FileMode.Open, FileAccess.Read))
                    using (BinaryReader br = new BinaryReader(fs))
                    {
                        byte[] b = br.ReadBytes((int)fs.Length);
                        return b;
                    }
                }

            }
            catch (Exception ex)
            {
                oUtil.WriteToFile(string.Format("f56-{0}", ex.Message));
            }
            return null;

        }

        /// <summary>
        /// Does nothing unless cGlobal.bIsWindows7SP1OrAbove is true. Each call creates a new YARA
        /// context, but rules are loaded only while oYaraRules is null, so a failed load that left
        /// null is tried again on the next call.
        /// </summary>
        private void InitializeYara()
        {
            try
            {
                if (cGlobal.bIsWindows7SP1OrAbove == false)
                {
                    return;
                }

                #region yara
                oYaraContext = new libyaraNET.YaraContext();
                if (oYaraRules == null)
                {
                    oYaraRules = LoadYaraRulesFromBlob();
                }
                #endregion
            }
            catch (Exception ex)
            {
                oUtil.WriteToFile(string.Format("fa8-{0} - {1}", this, ex.Message));
            }
        }

        #endregion
    }
}
