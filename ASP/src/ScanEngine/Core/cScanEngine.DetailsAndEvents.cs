/*
 * Turns a detection into a reported threat and raises the engine's callbacks. GetSpywareDetails
 * fills a found item's name, threat level and category from the in-memory oSpyWareList by numeric
 * id. QuerySpywareDetails first resolves a signature value to that id through SQLite. Both mark
 * names on lsIgnoreSpywareList as skipped. AddMemoryFilePathInfection chains these for a file seen
 * while scanning memory and reports it only when it is not skipped and the generic array accepts
 * it. The On... methods invoke a callback only when one is attached. The nested types carry match
 * data and wrap advapi32 calls that read a value from the 32- or 64-bit registry view.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Linq;
using ScanEngine.Data;
using System.IO;
using ScanEngine.RegistryUtils;
using System.ServiceProcess;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.Text;

namespace ScanEngine.Core
{
    public partial class cScanEngine
    {
        #region Func & Events
        /// <summary>
        /// Fills oFoundItem from the first oSpyWareList entry whose SpywareId matches NId. It also
        /// tallies hits per threat name in oFoundItemsByName, even for names that end up skipped.
        /// An id of 0 does nothing, and an id absent from the list is only logged.
        /// </summary>
        public void GetSpywareDetails(int NId, ref cFoundItems oFoundItem)
        {
            try
            {
                uint rNId = 0;
                // A negative id wraps when cast, so -1 is looked up as 4294967295.
                rNId = (uint)NId;
                if (rNId != 0)
                {
                    // The list is walked twice, once for Count and again for First, so a large
                    // list costs two scans per detection.
                    if (oSpyWareList.Where(x => x.SpywareId == rNId).Count() > 0)
                    {
                        cSpywareDetails mFilePath = oSpyWareList.Where(x => x.SpywareId == rNId).First();
                        oFoundItem.SpywareName = mFilePath.SpywareName; ;
                        oFoundItem.ThreatLevel = mFilePath.ThreatLevel;
                        oFoundItem.Category = mFilePath.Category;
                        oFoundItem.SpywareId = NId;
                        string val_1 = oFoundItem.SpywareName;
                        // Unlike the YARA variant, the name is compared as stored, without
                        // lowering its case.
                        if (lsIgnoreSpywareList.Contains(val_1))
                        {
                            // Only ActionPerformed is changed, so the counting below still runs;
                            // callers such as AddMemoryFilePathInfection decide whether to drop a
                            // skipped item.
                            oFoundItem.ActionPerformed = cEnums.eActionType.Skipped;
                        }
                        // The first hit for a name adds an entry with FoundCount 1 and IsbSkipped
                        // false; later hits only increment. For example, three detections of one
                        // name leave FoundCount at 3.
                        if(oFoundItemsByName.ContainsKey(mFilePath.SpywareName) == false)
                        {
                            oFoundItemsByName.Add(mFilePath.SpywareName, new cSkippedFilePath() { FoundCount = 1, IsbSkipped = false });
                        } 
                        else
                        {
                            oFoundItemsByName[mFilePath.SpywareName].FoundCount ++;
                        }
                        mFilePath = null;
                    }
                    else
                    {
                        oUtil.WriteToFile("TYPE :" + rNId.ToString() + " Value _1 :" + oFoundItem.Value_1);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so oFoundItem may be left partly filled.
                oUtil.WriteToFile("GetSpywareDetails:" + ex.Message);
            }
        }
        /// <summary>
        /// For YARA matches the caller has already set SpywareName; this only applies the ignore
        /// list. A null name throws and is logged.
        /// </summary>
        public void GetSpywareDetails_YARA(ref cFoundItems oFoundItem)
        {
            try
            {
                // The name is lowercased before the check, so only lowercase entries in the ignore
                // list can match here.
                string val_1 = oFoundItem.SpywareName.ToLower();
                if (lsIgnoreSpywareList.Contains(val_1))
                {
                    oFoundItem.ActionPerformed = cEnums.eActionType.Skipped;
                }
            }
            catch (Exception ex)
            {
                oUtil.WriteToFile("GetSpywareDetails_YARA : " + ex.Message);
            }
        }
        /// <summary>
        /// Looks up spyware_Id in the SQLite table named after FoundType where value_1 equals the
        /// key. It then fills details like GetSpywareDetails, but it neither sets SpywareId nor
        /// tallies oFoundItemsByName.
        /// </summary>
        public void QuerySpywareDetails(object key, ref cFoundItems oFoundItem)
        {
            try
            {
                uint NId = 0;
                // The connection is opened lazily for this item's FoundType database. Later calls
                // reuse whatever connection is open, even when their FoundType differs.
                if (oSQliteFunction.DatabaseConnection == null)
                {
                    oSQliteFunction.CreateConnection(EnumUtils.DBFileNameValueOf(oFoundItem.FoundType), true,false);
                }

                // A ulong key is cast to long and compared as text. For example,
                // 18446744073709551615 becomes -1, so the query compares value_1 with '-1'.
                if (key.GetType() == typeof(ulong))
                {
                    NId = oSQliteFunction.getScalar("select spyware_Id from [" + oFoundItem.FoundType.ToString() + "] WHERE value_1='" + (long)((ulong)key) + "'");
                }
                else
                {
                    // Other keys are lowercased, embedded double quotes are doubled, and the value
                    // is wrapped in double quotes. For example, the key My"File becomes
                    // "my""file".
                    NId = oSQliteFunction.getScalar("select spyware_Id from [" + oFoundItem.FoundType.ToString() + "] WHERE value_1=\"" + key.ToString().ToLower().Replace("\"", "\"\"") + "\"");
                }
                // A scalar of 0 leaves oFoundItem untouched.
                if (NId != 0)
                {
                    if (oSpyWareList.Where(x => x.SpywareId == NId).Count() > 0)
                    {

                        cSpywareDetails mFilePath = oSpyWareList.Where(x => x.SpywareId == NId).First();
                        oFoundItem.SpywareName = mFilePath.SpywareName;
                        oFoundItem.ThreatLevel = mFilePath.ThreatLevel;
                        oFoundItem.Category = mFilePath.Category;
                        mFilePath = null;
                        string val_1 = oFoundItem.SpywareName;
                        if (lsIgnoreSpywareList.Contains(val_1))
                        {
                            oFoundItem.ActionPerformed = cEnums.eActionType.Skipped;
                        }
                    }
                    else
                    {
                        // Reached when the database knows the id but oSpyWareList does not; the id
                        // and value are logged.
                        oUtil.WriteToFile(NId + ":" + oFoundItem.Value_1);
                    }
                }


            }
            catch (Exception ex)
            {
                oUtil.WriteToFile("QuerySpywareDetails:" + ex.Message);

            }
        }

        /// <summary>
        /// Picks the first enabled area in a fixed order: Memory, Registry, FileSystem, then
        /// WindowsSettings. It falls back to Memory when none is enabled or when an exception
        /// occurs.
        /// </summary>
        public cEnums.eScanArea Get_Scan_Area()
        {
            try
            {
                if (AllowScanMemory == true)
                {
                    return cEnums.eScanArea.Memory;
                }
                else if (AllowScanRegistry == true)
                {
                    return cEnums.eScanArea.Registry;
                }
                else  if (AllowScanFileSystem == true)
                {
                    return cEnums.eScanArea.FileSystem;
                }
                else if (AllowScanWindowsSettings == true)
                {
                    return cEnums.eScanArea.WindowsSettings;
                }
                return cEnums.eScanArea.Memory;
            }
            catch (Exception ex)
            {
                oUtil.WriteToFile("Get_Scan_Area : " + ex.Message);
            }
            return cEnums.eScanArea.Memory;
        }
        
        /// <summary>
        /// Each raiser calls its delegate synchronously on the caller's thread, and nothing runs
        /// when no handler is attached. A handler's exception is not caught here and reaches the
        /// caller.
        /// </summary>
        private void OnScanningProgress(cProgressArgs e)
        {
            if (oShowScanProgressEvent != null)
            {
                oShowScanProgressEvent(e);
            }

        }
        private void OnScanResultProgress(cFoundItems e)
        {
            if (oShowScanResultProgressEvent != null)
            {
                oShowScanResultProgressEvent(e);
            }

        }
        private void OnDeleteProgressFinished(bool e)
        {
            if (oDeleteProgressFinished != null)
            {
                oDeleteProgressFinished(e);
            }

        }
        private void OnDeleteProgress(cProgressArgs e)
        {
            if (oDeleteProgress != null)
            {
                oDeleteProgress(e);
            }
        }
        /// <summary>
        /// With no handler attached this returns false, so an unattended run answers no to the
        /// delete question.
        /// </summary>
        private bool OnDeleteAskForConfirmation(string message)
        {
            bool e = false;
            if (oDeleteAskForConfirmation != null)
            {
                e = oDeleteAskForConfirmation(message);
            }
            return e;
        }

        private void OnQuarantineProgressFinished(bool e)
        {
            if (oShowQuarantineProgressFinishedEvent != null)
            {
                oShowQuarantineProgressFinishedEvent(e);
            }
        }
        private void OnQuarantineProgress(cProgressArgs e)
        {
            if (oShowQuarantineProgressEvent != null)
            {
                oShowQuarantineProgressEvent(e);
            }
        }
        private void OnQuarantineRestoreFinished(string Message)
        {
            if (oShowQuarantineRestoreFinishedEvent != null)
            {
                oShowQuarantineRestoreFinishedEvent(Message);
            }
        }
        private void OnQuarantineRestoreProgress(cProgressArgs e)
        {
            if (oShowQuarantineRestoreProgressEvent != null)
            {
                oShowQuarantineRestoreProgressEvent(e);
            }
        }
        private void OnQuarantineRestoreInit(string e)
        {
            if (oShowQuarantineRestoreInitEvent != null)
            {
                oShowQuarantineRestoreInitEvent(e);
            }
        }
        private void OnQuarantineDeleteFinished(string e)
        {
            if (oQuarantineDeleteFinished != null)
            {
                oQuarantineDeleteFinished(e);
            }
        }
        private void OnQuarantineDeleteProgress(cProgressArgs e)
        {
            if (oQuarantineDeleteProgress != null)
            {
                oQuarantineDeleteProgress(e);
            }
        }
        private void OnQuarantineDeleteInit(string e)
        {
            if (oQuarantineDeleteInit != null)
            {
                oQuarantineDeleteInit(e);
            }
        }
        /// <summary>
        /// Defaults to false when no handler is attached, like the other confirmation raisers.
        /// </summary>
        private bool OnAskForConfirmation(string message)
        {
            bool e = false;
            if (oAskForConfirmationEvent != null)
            {
                e = oAskForConfirmationEvent(message);
            }
            return e;
        }

        /// <summary>
        /// Returns the handler's answer directly, or false when none is attached.
        /// </summary>
        private bool OnAskForCompressedDelConfirmation(string message)
        {
            if (oAskForCompressedDelConfirmation != null)
            {
                return (oAskForCompressedDelConfirmation(message));
            }
            return false;
        }
        private void OnUpdateProgress(cProgressArgs e)
        {
            if (oShowUpdateProgress != null)
            {
                oShowUpdateProgress(e);
            }
        }
        /// <summary>
        /// The details are passed by ref, so a handler that replaces e changes the object seen by
        /// this method's caller.
        /// </summary>
        private void OnWinSettingInfectionFound(int _NId, ref cRegistryDetails e)
        {
            if (oWinSettingInfectionFound != null)
            {
                oWinSettingInfectionFound(_NId, ref e);
            }
        }
     

        /// <summary>
        /// Reports a file path found during memory scanning. XValue is both the stored value and
        /// the key used to avoid duplicate entries in oFilePathFIXFoundItems.
        /// </summary>
        private void AddMemoryFilePathInfection(string XValue, cMalwareInfo<string> pMalware)
        {
            try
            {
                // Paths that no longer exist on disk are dropped without logging.
                bool bIsFileFound = File.Exists(XValue);
                if (bIsFileFound == false)
                {
                    return;
                }
                cFoundItems oFoundItem = new cFoundItems();
                oFoundItem.Value_1 = XValue.ToString();
                oFoundItem.Value_2 = string.Empty;
                oFoundItem.Value_3 = string.Empty;
                oFoundItem.Value_4 = oUtil.getMD5(XValue);
                oFoundItem.FoundType = cEnums.eDbType.FilePathFIX;
                oFoundItem.FoundArea = cEnums.eScanArea.Memory;
                
                string key = XValue;
                // The lookup uses the malware's NId, which also bumps the per-name count in
                // oFoundItemsByName.
                GetSpywareDetails(pMalware.NId, ref oFoundItem);
                // Skipped items are neither added, counted nor passed to the handler.
                if (oFoundItem.ActionPerformed == cEnums.eActionType.Skipped)
                {
                    return;
                }
                // Both counters rise and the handler fires only when AddFoundItemsInGenericArray
                // returns true. The handler receives the updated file count, so the third accepted
                // file is reported with 3.
                if (this.AddFoundItemsInGenericArray(ref oFilePathFIXFoundItems, key, oFoundItem) == true)
                {
                    iTotalItemsFound++;
                    iFileInfectionCount++;
                    if (oFixFilePathInfectionFound != null)
                    {
                        oFixFilePathInfectionFound(iFileInfectionCount, ref oFoundItem, 0);
                    }
                }
            }
            catch (Exception ex)
            {
                // The log prefix reads ScanFile even though the failure came from this method.
                oUtil.WriteToFile("ScanFile : " + XValue + " Message" + ex.Message);
            }
        }


        
        /// <summary>
        /// A Windows shortcut (.lnk), whose target is scanned as well.
        /// </summary>
        private static bool IsShortcutFile(string sFilePath)
        {
            return string.Equals(Path.GetExtension(sFilePath), ".lnk", StringComparison.OrdinalIgnoreCase);
        }

        #endregion 
        /// <summary>
        /// Holds the name and tags of one matched YARA rule. RuleTag stays null until it is
        /// assigned.
        /// </summary>
        public class YRuleMatched
        {
            public string RuleName { get; set; }

            public List<string> RuleTag{ get; set; }
            public YRuleMatched () {}

        }
        /// <summary>
        /// Per threat name: how often it was found and whether the interface skipped it, with the
        /// details of the file it was found in.
        /// </summary>
        public class cSkippedFilePath
        {
            /// <summary>
            /// Set to 1 on the first detection of a name by GetSpywareDetails and incremented on
            /// each later one.
            /// </summary>
            public int FoundCount { get; set; }
            /// <summary>
            /// GetSpywareDetails creates entries with this set to false.
            /// </summary>
            public bool IsbSkipped { get; set; }

            public string MalwareShortName { get; set; }

            public string MalwareName { get; set; }

            public int DatabaseID { get; set; }

            public string FilePath { get; set; }

            public string FileName { get; set; }

            public string FileTypes { get; set; }

            public string InfectionType { get; set; }
        }
        /// <summary>
        /// Predefined hive handles meant for the hInKey argument of RegOpenKeyEx in GetRegKey64.
        /// </summary>
        public static class RegHive
        {
            public static UIntPtr HKEY_LOCAL_MACHINE = new UIntPtr(0x80000002u);
            public static UIntPtr HKEY_CURRENT_USER = new UIntPtr(0x80000001u);
        }
        /// <summary>
        /// Access-mask bits combined with OR. WOW64_32Key and WOW64_64Key select the registry view,
        /// and WOW64_Res covers both bits. Read and Execute share one value.
        /// </summary>
        public enum RegSAM
        {
            QueryValue = 0x0001,
            SetValue = 0x0002,
            CreateSubKey = 0x0004,
            EnumerateSubKeys = 0x0008,
            Notify = 0x0010,
            CreateLink = 0x0020,
            WOW64_32Key = 0x0200,
            WOW64_64Key = 0x0100,
            WOW64_Res = 0x0300,
            Read = 0x00020019,
            Write = 0x00020006,
            Execute = 0x00020019,
            AllAccess = 0x000f003f
        }

        public static class RegistryWOW6432
        {
            /// <summary>
            /// Two overloads of one export that differ only in how the opened handle is returned,
            /// as int or as UIntPtr.
            /// </summary>
            [System.Runtime.InteropServices.DllImportAttribute("advapi32.dll", EntryPoint = "RegOpenKeyEx")]
            public static extern uint RegOpenKeyEx(UIntPtr hKey, string lpSubKey, uint ulOptions, int samDesired, out int phkResult);

            [DllImport("advapi32.dll", EntryPoint = "RegOpenKeyEx")]
            public static extern uint RegOpenKeyEx(UIntPtr hKey, string lpSubKey, uint ulOptions, int samDesired, out UIntPtr phkResult);

            [DllImport("advapi32.dll", EntryPoint = "RegDeleteKeyEx")]
            public static extern uint RegDeleteKeyEx(UIntPtr hKey, string lpSubKey, int samDesired, int Reserved);

            [DllImport("advapi32.dll", EntryPoint = "RegDeleteTree")]
            public static extern uint RegDeleteTree(UIntPtr hKey, string lpSubKey);

            [DllImport("advapi32.dll", EntryPoint = "RegCloseKey")]
            private static extern uint RegCloseKey(UIntPtr hKey);

            /// <summary>
            /// This overload takes the key handle as int and is public, while the UIntPtr overload
            /// below is private and used by GetRegKey64.
            /// </summary>
            [DllImport("advapi32.dll", EntryPoint = "RegQueryValueEx")]
            public static extern int RegQueryValueEx(int hKey, string lpValueName, int lpReserved, ref uint lpType, System.Text.StringBuilder lpData, ref uint lpcbData);

            [DllImport("advapi32.dll", EntryPoint = "RegQueryValueEx")]
            private static extern int RegQueryValueEx(UIntPtr hKey, string lpValueName, int lpReserved, ref uint lpType, System.Text.StringBuilder lpData, ref uint lpcbData);

            /// <summary>
            /// Reads a value from the 64-bit view by passing WOW64_64Key to the four-argument
            /// overload.
            /// </summary>
            public static string GetRegKey64(UIntPtr inHive, string inKeyName, string inPropertyName)
            {
                return GetRegKey64(inHive, inKeyName, RegSAM.WOW64_64Key, inPropertyName);
            }

            /// <summary>
            /// Despite calling GetRegKey64, this passes WOW64_32Key and so reads the 32-bit view.
            /// </summary>
            public static string GetRegKey32(UIntPtr inHive, string inKeyName, string inPropertyName)
            {
                return GetRegKey64(inHive, inKeyName, RegSAM.WOW64_32Key, inPropertyName);
            }

            /// <summary>
            /// Opens the key with query rights plus the chosen view, reads the named value into a
            /// 1024-character buffer and returns its text. The result is null when the key cannot
            /// be opened. The query's return code is not checked, so the caller gets whatever the
            /// buffer holds.
            /// </summary>
            public static string GetRegKey64(UIntPtr inHive, string inKeyName, RegSAM in32or64key, string inPropertyName)
            {
                UIntPtr hkResult = UIntPtr.Zero;
                try
                {

                // For WOW64_64Key the mask is 0x0001 | 0x0100, which is 0x0101.
                uint lResult = RegOpenKeyEx(inHive, inKeyName, 0, (int)((int)RegSAM.QueryValue | (int)in32or64key), out hkResult);
                if (lResult != 0)
                {
                    return null;
                }
                uint Type = 0;
                uint size = 1024;

                StringBuilder sb = new StringBuilder(1024);
                uint tret = (uint)RegQueryValueEx(hkResult, inPropertyName, 0, ref Type, sb, ref size);
                string temp = sb.ToString();

                return temp;
                }
                finally
                {
                    // The finally block closes the handle on every exit once it has been set,
                    // including the early null return.
                    if (hkResult != UIntPtr.Zero)
                        RegCloseKey(hkResult);
                }
            }
        }
        /// <summary>
        /// Callback signature taking a status message about updates to the ignore list.
        /// </summary>
        public delegate void delAddtoIgnoreList_Updating(string sMessage);

        /// <summary>
        /// Callback signature for a yes/no question about deleting compressed files.
        /// OnAskForCompressedDelConfirmation treats a missing handler as false.
        /// </summary>
        public delegate bool delAskForCompressedDelConfirmation(string sQuestion);
    }
}
