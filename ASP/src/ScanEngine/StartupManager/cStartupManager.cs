/*
 * Finds programs set to start at boot or logon in registry Run keys, in scheduled tasks and in the
 * startup folders, lists them as cSMGlobal.STARTUP_PROGRAM entries, and enables, disables, adds or
 * removes them. GetStatupInfo builds the shared lstStartupPrograms by running the readers in a
 * fixed order, and every reader hands each find to AddItem, which resolves the program file, reads
 * its version details and appends the entry. Disabling sets an item aside rather than deleting it:
 * a registry value moves to a GUID subkey under cSMGlobal.sRegistryPath, a startup file moves to a
 * backup folder under the application data folder, and a task is switched off. The backup readers
 * list those as Disabled entries carrying SchedulePath and RestoredPath, which EnableItem and
 * RemoveItem later use to find and restore or delete them. Most errors are caught and logged
 * through cSMGlobal.oLogger instead of being thrown.
 */
namespace ScanEngine.StartupManager
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Security.Principal;
    using System.Text;
    using System.Text.RegularExpressions;
    using Microsoft.Win32;
    using Microsoft.Win32.TaskScheduler;
    using System.Diagnostics.CodeAnalysis;
    using ScanEngine.Core;
    using ScanEngine.Utils;


    /// <summary>
    ///     Class for manageging the start up programs.
    /// </summary>
    public class cStartupManager : IDisposable
    {
        #region Fields

        private string sItemValue;

        /// <summary>
        /// Boot and logon tasks gathered by GetScheduleItems. ShowScheduleTasks,
        /// EnableScheduleTasks and DisableScheduleTasks read it and then set it to null, so each of
        /// them needs a fresh GetScheduleItems call first; IsItemExists refills it and leaves it
        /// set.
        /// </summary>
        private List<Task> lstScheduleTasks;

        /// <summary>
        /// Entries built by GetStatupInfo and appended by AddItem, which also scans it for
        /// duplicates. AddItem needs it to exist, which GetStatupInfo ensures before any reader
        /// runs. GetStatupInfo returns this same list object, so Dispose empties the list the
        /// caller holds too.
        /// </summary>
        private List<cSMGlobal.STARTUP_PROGRAM> lstStartupPrograms;

        #endregion

        #region Delegates

        /// <summary>
        /// Signature of ItemExists, raised by AddInStartupList with a name that is already
        /// registered. bAction is passed by reference so a handler can answer.
        /// </summary>
        public delegate void delItemExists(object sender, string strItem, ref bool bAction);

        /// <summary>
        /// Signature of ItemRunning. The disable methods read bAction after the call: a handler
        /// that sets it to true lets them kill the running process or stop the running task; left
        /// false, the item is not forced.
        /// </summary>
        public delegate void delItemRunning(object sender, string strMessage, ref bool bAction);

        #endregion

        #region Constructors and Destructors

        public cStartupManager()
        {
            sItemValue = string.Empty;
        }

        #endregion

        #region Public Events

        /// <summary>
        ///     Event raised when an item which needs to be disabled is running.
        /// </summary>
        public event delItemRunning ItemRunning;

        /// <summary>
        ///     Event raised when an item already exists.
        /// </summary>
        public event delItemExists ItemExists;

        #endregion

        #region Methods

        /// <summary>
        ///     Method for Wow64DisableWow64FsRedirection WINAPI.
        /// </summary>
        /// <param name="OldValue">Previous redirection state.</param>
        /// <returns>Success returns true and fail returns false.</returns>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool Wow64DisableWow64FsRedirection(ref IntPtr OldValue);

        /// <summary>
        ///     Method for Wow64RevertWow64FsRedirection WINAPI.
        /// </summary>
        /// <param name="OldValue">Previous redirection state.</param>
        /// <returns>Success returns true and fail returns false.</returns>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool Wow64RevertWow64FsRedirection(IntPtr OldValue);

        /// <summary>
        /// Fills lpszPath with a special folder path. Callers pass a 260-character buffer and don't
        /// check the returned bool, so a failure leaves an empty path; where a Directory.Exists
        /// check follows, that folder is then skipped.
        /// </summary>
        [DllImport("Shell32.dll", CharSet = CharSet.Unicode)]
        private static extern bool SHGetSpecialFolderPath(IntPtr hwndOwner, [Out] StringBuilder lpszPath, int nFolder, bool fCreate);

        /// <summary>
        /// These version.dll imports declare no CharSet, so the default ANSI marshalling applies;
        /// that is why getPropertyFromFile reads the strings VerQueryValue returns with
        /// PtrToStringAnsi.
        /// </summary>
        [DllImport("version.dll")]
        public static extern bool GetFileVersionInfo(string sFileName, int handle, int size, byte[] infoBuffer);

        [DllImport("version.dll")]
        public static extern int GetFileVersionInfoSize(string sFileName, out int handle);

        [DllImport("version.dll")]
        public static extern bool VerQueryValue(byte[] pBlock, string pSubBlock, out IntPtr pValue, out uint len);

        [DllImport("kernel32", SetLastError = true)]
        public static extern bool CloseHandle(IntPtr handle);

        /// <summary>
        ///     Method for enumerating the items which running during startup.
        /// </summary>
        /// <returns>Returns list of startup programs.</returns>
        public List<cSMGlobal.STARTUP_PROGRAM> GetStatupInfo()
        {
            // The readers run in this order so the startup folders are listed before their backup
            // folders: AddItem's duplicate check for a backed-up file compares it with entries
            // already in the list. Each reader catches and logs its own errors, so one failing
            // source doesn't stop the others, and anything escaping here still returns the entries
            // gathered so far.
            try
            {
                // A new list per call, so repeated calls don't pile up entries, and a list
                // returned by an earlier call is left as it was.
                this.lstStartupPrograms = new List<cSMGlobal.STARTUP_PROGRAM>();
                this.lstStartupPrograms.Clear();

                //// Get startup items from registry.
                this.GetStatupInfoFromRegistry();

                //// Get startup items from registry backup.
                this.GetStatupInfoFromRegistryBackup(cSMGlobal.sRegistryPath, cSMGlobal.HKEY_LOCAL_MACHINE);
                // Each hive keeps its own backups, because DisableRegistryItem writes the backup
                // into the hive the value came from.
                this.GetStatupInfoFromRegistryBackup(cSMGlobal.sRegistryPath, cSMGlobal.HKEY_CURRENT_USER);

                //// Get startup items from task schedule.
                this.GetScheduleItems();
                // Must follow GetScheduleItems: it reads lstScheduleTasks and sets it to null when
                // done.
                this.ShowScheduleTasks();

                //// Get startup items from Startup folder.
                this.GetStatupInfoFromStartUpFolder();
                // Runs after the startup folders, so AddItem can match a backed-up file against
                // the enabled copy already listed and drop the duplicate.
                this.GetStatupInfoFromBackupStartUpFolder();
            }
            catch (Exception ex)
            {
                cSMGlobal.oLogger.WriteLog("Error : " + MethodBase.GetCurrentMethod().Name, ex.Message);
            }

            return this.lstStartupPrograms;
        }

        /// <summary>
        ///     Method for reading startup items from registry backup.
        /// </summary>
        /// <param name="strPathName">Path for Registry backup location.</param>
        /// <param name="nRegHive">HKLM/HKCU.</param>
        private void GetStatupInfoFromRegistryBackup(string strPathName, int nRegHive)
        {
            // Walks cSMGlobal.sRegistryPath recursively; each subkey is one backup written by
            // DisableRegistryItem, holding the item value plus three metadata values. Every
            // visited key, the root included, is passed to AddItem as a Disabled entry, and a
            // backup that AddItem rejects has its subkey deleted.
            RegistryKey oRegKey = null;
            string strItem = string.Empty;
            string strCommand = string.Empty;
            string strScheduleLocation = string.Empty;
            // Stays true when a backup has no IsHideKey value, so such an entry is later restored
            // through the default registry view.
            bool bWow6432Node = true;
            string strRestoredPath = string.Empty;
            int nScheduleHive = 0;

            try
            {
                if (!string.IsNullOrEmpty(strPathName))
                {
                    //// Open the registry.
                    if (nRegHive == cSMGlobal.HKEY_LOCAL_MACHINE)
                    {
                        oRegKey = Registry.LocalMachine.OpenSubKey(strPathName, false);
                    }
                    else if (nRegHive == cSMGlobal.HKEY_CURRENT_USER)
                    {
                        oRegKey = Registry.CurrentUser.OpenSubKey(strPathName, false);
                    }

                    if (oRegKey != null)
                    {
                        //// If the key having sub keys then it will iterate them recursively.
                        if (oRegKey.SubKeyCount > 0)
                        {
                            foreach (string strKeyName in oRegKey.GetSubKeyNames())
                            {
                                // Path.Combine joins with a backslash, giving the child's subkey
                                // path in the same hive, for example sRegistryPath followed by a
                                // backslash and the GUID name.
                                this.GetStatupInfoFromRegistryBackup(Path.Combine(strPathName, strKeyName), nRegHive);
                            }
                        }

                        if (oRegKey.ValueCount > 0)
                        {
                            // The backup key's full name, such as
                            // HKEY_LOCAL_MACHINE\<sRegistryPath>\<guid>, becomes the Disabled
                            // entry's SchedulePath; EnableRegistryItem and RemoveRegistryItem
                            // later take its last segment as the GUID subkey to delete.
                            strScheduleLocation = oRegKey.Name;
                            foreach (string strKeyName in oRegKey.GetValueNames())
                            {
                                // These three names are the metadata DisableRegistryItem writes;
                                // any other value name is taken as the startup item and its data
                                // as the command. With more than one such value, the last one read
                                // is used.
                                if (strKeyName == "scheduleLocation")
                                {
                                    // The original key name, lowercased, becomes RestoredPath;
                                    // EnableRegistryItem drops the part up to the first backslash
                                    // to get the subkey to write the value back to.
                                    strRestoredPath = oRegKey.GetValue(strKeyName).ToString().ToLower();
                                }
                                else if (strKeyName == "IsHideKey")
                                {
                                    bWow6432Node = Convert.ToBoolean(oRegKey.GetValue(strKeyName));
                                }
                                else if (strKeyName == "registryHive")
                                {
                                    nScheduleHive = Convert.ToInt32(oRegKey.GetValue(strKeyName));
                                }
                                else
                                {
                                    strItem = strKeyName;
                                    strCommand = oRegKey.GetValue(strKeyName).ToString().ToLower();
                                }
                            }
                        }

                        // Also runs for keys with no values, such as the backup root: item and
                        // command stay empty, so AddItem adds nothing and returns false, but
                        // strScheduleLocation is empty too, so strPath below is empty and no key
                        // is deleted.
                        if (!this.AddItem(cSMGlobal.eCurrentStatus.Disabled, strItem, strCommand, cSMGlobal.eScheduleLocation.Registry, strScheduleLocation, bWow6432Node, nScheduleHive, strRestoredPath))
                        {
                            // A false for a real backup, for example one already listed, deletes
                            // its GUID subkey, so the same backup is not read again on the next
                            // listing.
                            int nPos = 0;
                            string strPath = string.Empty;

                            // LastIndexOf leaves just the GUID name, the child of sRegistryPath to
                            // delete. For an empty strScheduleLocation it returns -1, and
                            // Substring(0) gives an empty string, which the check below refuses.
                            nPos = strScheduleLocation.LastIndexOf("\\");
                            strPath = strScheduleLocation.Substring(nPos + 1);

                            // The hive comes from the backup's own registryHive value, not from
                            // nRegHive; both agree for backups DisableRegistryItem wrote. A value
                            // of 0 opens nothing new, and the check below then skips the delete
                            // when strPath is empty.
                            if (nScheduleHive == cSMGlobal.HKEY_LOCAL_MACHINE)
                            {
                                oRegKey = Registry.LocalMachine.OpenSubKey(cSMGlobal.sRegistryPath, true);
                            }
                            else if (nScheduleHive == cSMGlobal.HKEY_CURRENT_USER)
                            {
                                oRegKey = Registry.CurrentUser.OpenSubKey(cSMGlobal.sRegistryPath, true);
                            }

                            // DeleteSubKeyTree removes the GUID subkey with all its values; the
                            // parent has to be opened writable, hence the second open above.
                            if (oRegKey != null && !string.IsNullOrEmpty(strPath))
                            {
                                oRegKey.DeleteSubKeyTree(strPath);
                                oRegKey.Close();
                                oRegKey = null;
                            }
                        }

                        //// Close the Registry.
                        if (oRegKey != null)
                        {
                            oRegKey.Close();
                            oRegKey = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                cSMGlobal.oLogger.WriteLog("Error : " + MethodBase.GetCurrentMethod().Name, ex.Message);
            }
        }

        /// <summary>
        ///     Method for getting the items which running during startup from the regsitry.
        /// </summary>
        private void GetStatupInfoFromRegistry()
        {
            // Reads each HKLM path in cSMGlobal.strHKLM, on 64-bit platforms first through the
            // 64-bit view and then through the default view, then the strHKLMWOW and strHKCU paths
            // through the default view only. Entries found here carry an empty RestoredPath, so
            // AddItem runs no duplicate check for them.
            try
            {
                for (int nCounter = 0; nCounter < cSMGlobal.strHKLM.Length; nCounter++)
                {
                    if (cSMGlobal.Plateform == cSMGlobal.ePlatform.X64)
                    {
                        this.AddToListStatupInfoFromRegistry64bitOS(cSMGlobal.HKEY_LOCAL_MACHINE, cSMGlobal.strHKLM[nCounter]);
                    }

                    this.AddToListStatupInfoFromRegistry(cSMGlobal.HKEY_LOCAL_MACHINE, cSMGlobal.strHKLM[nCounter]);
                }

                foreach (string strRegKey in cSMGlobal.strHKLMWOW)
                {
                    this.AddToListStatupInfoFromRegistry(cSMGlobal.HKEY_LOCAL_MACHINE, strRegKey);
                }

                foreach (string strRegKey in cSMGlobal.strHKCU)
                {
                    this.AddToListStatupInfoFromRegistry(cSMGlobal.HKEY_CURRENT_USER, strRegKey);
                }
            }
            catch (Exception ex)
            {
                cSMGlobal.oLogger.WriteLog("Error : " + MethodBase.GetCurrentMethod().Name, ex.Message);
            }
        }

        /// <summary>
        ///     Method for getting the items which running during startup from the regsitry using registry redirected path.
        /// </summary>
        /// <param name="RegistryHive">HKEY_LOCAL_MACHINE/HKEY_CURRENT_USER</param>
        /// <param name="strPathName">Registry path name which is needed to open.</param>
        private void AddToListStatupInfoFromRegistry64bitOS(int RegistryHive, string strPathName)
        {
            // Only HKEY_LOCAL_MACHINE is handled; any other hive leaves oRegKey null and adds
            // nothing. Each value is listed as Enabled with Wow6432Node false, which later makes
            // the disable, enable and remove paths work on it through the 64-bit view.
            RegistryKey oRegKey = null;
            string strScheduleLocation = string.Empty;

            try
            {
                if (!string.IsNullOrEmpty(strPathName))
                {
                    //// Open the registry.
                    if (RegistryHive == cSMGlobal.HKEY_LOCAL_MACHINE)
                    {
                        oRegKey = RegistryOperation._openSubKey(Registry.LocalMachine, strPathName, false, RegistryOperation.RegWow64Options.KEY_WOW64_64KEY);
                        // The location is stored in the "HKEY_LOCAL_MACHINE\..." form, as a key's
                        // Name gives it. Later code splits it at the first backslash to find the
                        // hive and the subpath.
                        strScheduleLocation = Path.Combine(Registry.LocalMachine.Name, strPathName);
                    }

                    if (oRegKey != null)
                    {
                        UIntPtr hKey = UIntPtr.Zero;
                        string[] strValueNames = oRegKey.GetValueNames();
                        // The key handle is converted to the UIntPtr form that
                        // RegistryOperation.GetRegValue takes; a zero handle skips the value loop,
                        // and the key is still closed below.
                        IntPtr hHandle = RegistryOperation._getRegistryKeyHandle(oRegKey);

                        if (hHandle != IntPtr.Zero)
                        {
                            hKey = new UIntPtr((ulong)hHandle.ToInt64());
                            hHandle = IntPtr.Zero;
                        }

                        if (strValueNames != null && hKey != UIntPtr.Zero)
                        {
                            foreach (string strValueName in strValueNames)
                            {
                                string strData = RegistryOperation.GetRegValue(hKey, strValueName);
                                // The hive is passed on, so the entry records HKLM, and
                                // RestoredPath is empty because the value is live, not a backup.
                                this.AddItem(cSMGlobal.eCurrentStatus.Enabled, strValueName, strData, cSMGlobal.eScheduleLocation.Registry, strScheduleLocation, false, RegistryHive, "");
                                strData = null;
                            }

                            hKey = UIntPtr.Zero;
                        }

                        //// Close the Registry.
                        oRegKey.Close();
                        oRegKey = null;
                    }
                }
            }
            catch (Exception ex)
            {
                cSMGlobal.oLogger.WriteLog("Error : " + MethodBase.GetCurrentMethod().Name, ex.Message);
            }
        }

        private void AddToListStatupInfoFromRegistry(int RegistryHive, string strPathName)
        {
            // Lists each value of one Run-style key read through the default registry view as an
            // Enabled entry. HKLM entries get Wow6432Node true, which later sends them through the
            // default view again when they are disabled, enabled or removed; HKCU entries get
            // false, which the HKCU branches ignore. A hive other than these two leaves oRegKey
            // null and adds nothing.
            RegistryKey oRegKey = null;
            bool bWow6432Node = false;
            string strScheduleLocation = string.Empty;

            try
            {
                if (!string.IsNullOrEmpty(strPathName))
                {
                    //// Open the registry.
                    if (RegistryHive == cSMGlobal.HKEY_LOCAL_MACHINE)
                    {
                        oRegKey = Registry.LocalMachine.OpenSubKey(strPathName, false);
                        bWow6432Node = true;
                    }
                    else if (RegistryHive == cSMGlobal.HKEY_CURRENT_USER)
                    {
                        oRegKey = Registry.CurrentUser.OpenSubKey(strPathName, false);
                    }

                    if (oRegKey != null)
                    {
                        if (oRegKey.ValueCount > 0)
                        {
                            if (string.IsNullOrEmpty(strScheduleLocation))
                            {
                                // The key's Name is the full path with the hive name first, such
                                // as HKEY_CURRENT_USER\Software\...\Run; DisableRegistryItem
                                // splits it at the first backslash into hive name and subkey.
                                strScheduleLocation = oRegKey.Name;
                            }

                            foreach (string strKeyName in oRegKey.GetValueNames())
                            {
                                this.AddItem(cSMGlobal.eCurrentStatus.Enabled, strKeyName, oRegKey.GetValue(strKeyName).ToString(), cSMGlobal.eScheduleLocation.Registry, strScheduleLocation, bWow6432Node, RegistryHive, "");
                            }
                        }

                        //// Close the Registry.
                        oRegKey.Close();
                        oRegKey = null;
                    }
                }
            }
            catch (Exception ex)
            {
                cSMGlobal.oLogger.WriteLog("Error : " + MethodBase.GetCurrentMethod().Name, ex.Message);
            }
        }

        /// <summary>
        ///     Method for disable the registry item.
        /// </summary>
        /// <param name="StartUpProgram">Startup program details.</param>
        /// <returns>FAIL,SUCCESS,ITEMEXISTS.</returns>
        private cSMGlobal.eResult DisableRegistryItem(cSMGlobal.STARTUP_PROGRAM StartUpProgram)
        {
            // Removes the value from its Run key and saves it to a new GUID subkey of
            // sRegistryPath in the same hive, so GetStatupInfoFromRegistryBackup lists it as
            // Disabled and EnableRegistryItem can write it back. SUCCESS is set once that backup
            // subkey is written; until then the result stays FAIL.
            RegistryKey oRegKey = null;
            int nPos = 0;
            cSMGlobal.eResult nStatus = cSMGlobal.eResult.FAIL;
            int nScheduleHive = 0;

            try
            {
                if (!string.IsNullOrEmpty(StartUpProgram.SchedulePath))
                {
                    // SchedulePath holds the key's full name:
                    // HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Run gives the
                    // hive name HKEY_LOCAL_MACHINE and the subkey
                    // SOFTWARE\Microsoft\Windows\CurrentVersion\Run. A path with no backslash
                    // makes Remove(-1) throw, which the catch turns into FAIL.
                    nPos = StartUpProgram.SchedulePath.IndexOf('\\');
                    string strSubPath = StartUpProgram.SchedulePath.Remove(nPos);
                    string strFilePath = StartUpProgram.SchedulePath.Substring(nPos + 1);
                    nScheduleHive = cSMGlobal.GetRegistryHive(strSubPath);

                    // Looked up in the same view the item was listed from, chosen by Wow6432Node.
                    // When the value isn't found there, the call ends with ITEMEXISTS before
                    // anything is deleted or backed up.
                    if (!IsItemExists(StartUpProgram.Item, cSMGlobal.eScheduleLocation.Registry, strFilePath, StartUpProgram.Wow6432Node, nScheduleHive))
                    {
                        nStatus = cSMGlobal.eResult.ITEMEXISTS;
                        return nStatus;
                    }

                    if (nScheduleHive == cSMGlobal.HKEY_LOCAL_MACHINE)
                    {
                        // Wow6432Node true means the entry was read through the default view, so
                        // it is opened the same way, writable, for the delete below.
                        if (StartUpProgram.Wow6432Node)
                        {
                            oRegKey = Registry.LocalMachine.OpenSubKey(strFilePath, true);
                        }
                        else if (!this.RegDeleteValue64bit(strFilePath, StartUpProgram.Item))
                        {
                            // The 64-bit delete reported failure, so the key is reopened read-only
                            // in the 64-bit view to see whether the value is actually still there.
                            // When that delete succeeded, oRegKey stays null and the method goes
                            // straight to the backup.
                            oRegKey = RegistryOperation._openSubKey(Registry.LocalMachine, strFilePath, false, RegistryOperation.RegWow64Options.KEY_WOW64_64KEY);
                            if (oRegKey != null)
                            {
                                UIntPtr hKey = UIntPtr.Zero;
                                string[] strValueNames = oRegKey.GetValueNames();
                                IntPtr hHandle = RegistryOperation._getRegistryKeyHandle(oRegKey);

                                if (hHandle != IntPtr.Zero)
                                {
                                    hKey = new UIntPtr((ulong)hHandle.ToInt64());
                                    hHandle = IntPtr.Zero;
                                }

                                if (strValueNames != null && hKey != UIntPtr.Zero)
                                {
                                    // nStatus becomes SUCCESS unless a value name is the item,
                                    // i.e. the value is gone although the 64-bit delete failed.
                                    // This lets the method go on to write the backup.
                                    nStatus = cSMGlobal.eResult.SUCCESS;
                                    foreach (string strValueName in strValueNames)
                                    {
                                        if (strValueName == StartUpProgram.Item)
                                        {
                                            nStatus = cSMGlobal.eResult.FAIL;
                                        }
                                    }

                                    hKey = UIntPtr.Zero;
                                }

                                //// Close the Registry.
                                oRegKey.Close();
                                oRegKey = null;
                            }

                            // The value is still present, or the key couldn't be opened: nothing
                            // was removed, so no backup is written.
                            if (nStatus == cSMGlobal.eResult.FAIL)
                            {
                                return nStatus;
                            }
                        }
                    }
                    else if (nScheduleHive == cSMGlobal.HKEY_CURRENT_USER)
                    {
                        oRegKey = Registry.CurrentUser.OpenSubKey(strFilePath, true);
                    }

                    // oRegKey is only non-null here for the default-view HKLM case and for HKCU;
                    // the 64-bit cases have already closed or never opened it.
                    if (oRegKey != null)
                    {
                        //// Remove value from registry.
                        try
                        {
                            // A missing value makes DeleteValue throw; that is ignored because the
                            // check below decides by whether the name is still listed.
                            oRegKey.DeleteValue(StartUpProgram.Item);
                        }
                        catch (Exception)
                        {
                        }

                        if (oRegKey.ValueCount > 0)
                        {
                            foreach (string keyname in oRegKey.GetValueNames())
                            {
                                if (keyname == StartUpProgram.Item)
                                {
                                    // The value survived the delete, so FAIL is returned and no
                                    // backup is written.
                                    return nStatus;
                                }
                            }
                        }

                        //// Close the Registry.
                        oRegKey.Close();
                        oRegKey = null;
                    }

                    //// Create new backup for removed value into registry.
                    Guid guid1 = System.Guid.NewGuid();
                    // Each disable gets its own GUID subkey, so disabling two items, or the same
                    // name twice, doesn't overwrite an earlier backup.
                    string strRegKeyPath = Path.Combine(cSMGlobal.sRegistryPath, guid1.ToString());

                    if (nScheduleHive == cSMGlobal.HKEY_LOCAL_MACHINE)
                    {
                        // The backup goes into the hive the value came from. EnableRegistryItem
                        // and RemoveRegistryItem later look for it in StartUpProgram.RegistryHive,
                        // which the backup reader fills from the registryHive value written below.
                        oRegKey = Registry.LocalMachine.CreateSubKey(strRegKeyPath);
                    }
                    else if (nScheduleHive == cSMGlobal.HKEY_CURRENT_USER)
                    {
                        oRegKey = Registry.CurrentUser.CreateSubKey(strRegKeyPath);
                    }

                    if (oRegKey != null)
                    {
                        // This is the layout GetStatupInfoFromRegistryBackup parses: the item
                        // under its own name with the command as data, plus scheduleLocation,
                        // IsHideKey and registryHive. The bool is stored as the text True or
                        // False, which Convert.ToBoolean reads back, and the int as a DWORD.
                        oRegKey.SetValue(StartUpProgram.Item, StartUpProgram.Command);
                        oRegKey.SetValue("scheduleLocation", StartUpProgram.SchedulePath);
                        oRegKey.SetValue("IsHideKey", StartUpProgram.Wow6432Node);
                        oRegKey.SetValue("registryHive", nScheduleHive);
                        oRegKey.Close();
                        oRegKey = null;
                        nStatus = cSMGlobal.eResult.SUCCESS;
                    }
                }
            }
            catch (Exception ex)
            {
                cSMGlobal.oLogger.WriteLog("Error : " + MethodBase.GetCurrentMethod().Name, ex.Message);
            }

            return nStatus;
        }

        /// <summary>
        ///     Method for Enable the registry item.
        /// </summary>
        /// <param name="StartUpProgram">Startup program details.</param>
        /// <returns>FAIL,SUCCESS,ITEMEXISTS.</returns>
        private cSMGlobal.eResult EnableRegistryItem(cSMGlobal.STARTUP_PROGRAM StartUpProgram)
        {
            // Restores a backed-up value: it writes the value back to its original key, then deletes
            // the GUID backup subkey once the write succeeded.
            cSMGlobal.eResult nStatus = cSMGlobal.eResult.FAIL;
            RegistryKey oRegKey = null;

            try
            {
                if (!string.IsNullOrEmpty(StartUpProgram.SchedulePath))
                {
                    // For a backup SchedulePath such as HKEY_LOCAL_MACHINE\<sRegistryPath>\<guid>,
                    // strPath becomes the GUID name and strSubPath becomes <sRegistryPath>\<guid>,
                    // the backup key without its hive name.
                    int nPos = StartUpProgram.SchedulePath.LastIndexOf("\\");
                    string strPath = StartUpProgram.SchedulePath.Substring(nPos + 1);

                    nPos = StartUpProgram.SchedulePath.IndexOf("\\");
                    string strSubPath = StartUpProgram.SchedulePath.Substring(nPos + 1);

                    // Confirms the item value is still in the backup key, read through the default
                    // view; if it isn't, ITEMEXISTS is returned and nothing is written.
                    if (!IsItemExists(StartUpProgram.Item, cSMGlobal.eScheduleLocation.Registry, strSubPath, true, StartUpProgram.RegistryHive))
                    {
                        nStatus = cSMGlobal.eResult.ITEMEXISTS;
                        return nStatus;
                    }

                    // RestoredPath holds the lowercased original key name, and everything after
                    // the first backslash is the subkey: hkey_local_machine\software\...\run gives
                    // software\...\run. Registry key names aren't case-sensitive, so the lowercase
                    // path opens the original key. A null RestoredPath throws here and the call
                    // ends with FAIL.
                    nPos = StartUpProgram.RestoredPath.IndexOf("\\");
                    string strRestorePath = StartUpProgram.RestoredPath.Substring(nPos + 1);

                    if (StartUpProgram.RegistryHive == cSMGlobal.HKEY_LOCAL_MACHINE)
                    {
                        if (StartUpProgram.Wow6432Node)
                        {
                            oRegKey = Registry.LocalMachine.OpenSubKey(strRestorePath, true);
                        }
                        else
                        {
                            // Non-Wow6432 HKLM entries are written through the 64-bit view.
                            if (this.SetRegValue64bit(strRestorePath, StartUpProgram.Item, StartUpProgram.Command))
                            {
                                nStatus = cSMGlobal.eResult.SUCCESS;
                            }
                        }
                    }
                    else if (StartUpProgram.RegistryHive == cSMGlobal.HKEY_CURRENT_USER)
                    {
                        oRegKey = Registry.CurrentUser.OpenSubKey(strRestorePath, true);
                    }

                    if (oRegKey != null)
                    {
                        // The value is written back as a string holding the command as AddItem
                        // stored it, which is lowercased text.
                        oRegKey.SetValue(StartUpProgram.Item, StartUpProgram.Command);
                        oRegKey.Close();
                        oRegKey = null;
                        nStatus = cSMGlobal.eResult.SUCCESS;
                    }

                    // The backup is deleted only after the value is restored, so a failed restore
                    // keeps the entry in its backup.
                    if (nStatus == cSMGlobal.eResult.SUCCESS)
                    {
                        if (StartUpProgram.RegistryHive == cSMGlobal.HKEY_LOCAL_MACHINE)
                        {
                            oRegKey = Registry.LocalMachine.OpenSubKey(cSMGlobal.sRegistryPath, true);
                        }
                        else if (StartUpProgram.RegistryHive == cSMGlobal.HKEY_CURRENT_USER)
                        {
                            oRegKey = Registry.CurrentUser.OpenSubKey(cSMGlobal.sRegistryPath, true);
                        }

                        if (oRegKey != null)
                        {
                            // Deletes the GUID backup subkey named by strPath from the same hive,
                            // so the next listing no longer shows the item as disabled.
                            oRegKey.DeleteSubKeyTree(strPath);
                            oRegKey.Close();
                            oRegKey = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                cSMGlobal.oLogger.WriteLog("Error : " + MethodBase.GetCurrentMethod().Name, ex.Message);
            }

            return nStatus;
        }

        /// <summary>
        ///     Method for setting registry values in 64bit registry using registry redirector.
        /// </summary>
        /// <param name="strPathName">Path for registry.</param>
        /// <param name="lpValueName">Value name which need to set.</param>
        /// <param name="lpData">Value data.</param>
        /// <returns>Success returns true and fail returns false.</returns>
        private bool SetRegValue64bit(string strPathName, string lpValueName, string lpData)
        {
            // Writes a string value into an HKLM subkey through the 64-bit registry view, so a
            // 32-bit process reaches the key that would otherwise be redirected. Returns what
            // RegistryOperation.SetRegValue returns, and false when the key can't be opened or an
            // exception is logged. Used by EnableRegistryItem and AddInStartupList.
            bool bReturnValue = false;
            RegistryKey oRegKey = null;
            string strRetValue = string.Empty;

            try
            {
                oRegKey = RegistryOperation._openSubKey(Registry.LocalMachine, strPathName, true, RegistryOperation.RegWow64Options.KEY_WOW64_64KEY);

                if (oRegKey != null)
                {
                    IntPtr hHandle = RegistryOperation._getRegistryKeyHandle(oRegKey);
                    UIntPtr hKey = new UIntPtr((ulong)hHandle.ToInt64());

                    bReturnValue = RegistryOperation.SetRegValue(hKey, lpValueName, lpData);

                    if (hHandle != IntPtr.Zero)
                    {
                        hHandle = IntPtr.Zero;
                    }

                    if (hKey != UIntPtr.Zero)
                    {
                        hKey = UIntPtr.Zero;
                    }

                    //// Close the Registry.
                    oRegKey.Close();
                    oRegKey = null;
                }
            }
            catch (Exception ex)
            {
                cSMGlobal.oLogger.WriteLog("Error : " + MethodBase.GetCurrentMethod().Name, ex.Message);
            }

            return bReturnValue;
        }

        /// <summary>
        ///     Method for deleting registry values in 64bit registry using registry redirector.
        /// </summary>
        /// <param name="strPathName">Path for registry.</param>
        /// <param name="lpValueName">Value name which need to delete.</param>
        /// <returns>Success returns true and fail returns false.</returns>
        private bool RegDeleteValue64bit(string strPathName, string lpValueName)
        {
            // Deletes a value from an HKLM subkey through the 64-bit view. Only a return code of 0
            // from RegistryOperation.RegDeleteValue counts as success; any other code, a key that
            // won't open, or an exception gives false, after which DisableRegistryItem inspects
            // the key itself.
            bool bReturnValue = false;
            RegistryKey oRegKey = null;

            try
            {
                oRegKey = RegistryOperation._openSubKey(Registry.LocalMachine, strPathName, true, RegistryOperation.RegWow64Options.KEY_WOW64_64KEY);

                if (oRegKey != null)
                {
                    IntPtr hHandle = RegistryOperation._getRegistryKeyHandle(oRegKey);
                    int hReturn = RegistryOperation.RegDeleteValue(hHandle, lpValueName);

                    if (hReturn == 0)
                    {
                        bReturnValue = true;
                    }

                    if (hHandle != IntPtr.Zero)
                    {
                        hHandle = IntPtr.Zero;
                    }

                    //// Close the Registry.
                    oRegKey.Close();
                    oRegKey = null;
                }
            }
            catch (Exception ex)
            {
                cSMGlobal.oLogger.WriteLog("Error : " + MethodBase.GetCurrentMethod().Name, ex.Message);
            }

            return bReturnValue;
        }

        /// <summary>
        ///     Method for removing directely item from registry.
        /// </summary>
        /// <param name="StartUpProgram">Startup program to be removed.</param>
        /// <returns>Success returns true and fail returns false.</returns>
        private bool RemoveRegistryItem(cSMGlobal.STARTUP_PROGRAM StartUpProgram)
        {
            // Deletes an entry outright, with no backup: a Disabled entry loses its GUID backup
            // subkey, an Enabled one loses its value at the original key. Any other status, or an
            // empty SchedulePath, leaves the result false.
            RegistryKey oRegKey = null;
            int nPos = 0;
            bool bResult = false;
            int nScheduleHive = 0;
            string strFilePath = string.Empty;

            try
            {
                if (!string.IsNullOrEmpty(StartUpProgram.SchedulePath))
                {
                    //// If current satus is disabled then remove the backup.
                    if (StartUpProgram.Status == cSMGlobal.eCurrentStatus.Disabled)
                    {
                        // For a Disabled entry SchedulePath is the backup key's name, so its last
                        // segment is the GUID subkey under sRegistryPath in
                        // StartUpProgram.RegistryHive.
                        nPos = StartUpProgram.SchedulePath.LastIndexOf("\\");
                        strFilePath = StartUpProgram.SchedulePath.Substring(nPos + 1);

                        if (StartUpProgram.RegistryHive == cSMGlobal.HKEY_LOCAL_MACHINE)
                        {
                            oRegKey = Registry.LocalMachine.OpenSubKey(cSMGlobal.sRegistryPath, true);
                        }
                        else if (StartUpProgram.RegistryHive == cSMGlobal.HKEY_CURRENT_USER)
                        {
                            oRegKey = Registry.CurrentUser.OpenSubKey(cSMGlobal.sRegistryPath, true);
                        }

                        if (oRegKey != null)
                        {
                            oRegKey.DeleteSubKeyTree(strFilePath);
                            bResult = true;
                            oRegKey.Close();
                            oRegKey = null;
                        }
                    }

                    //// If current satus is enabled then directely remove from original place.
                    else if (StartUpProgram.Status == cSMGlobal.eCurrentStatus.Enabled)
                    {
                        // Same split as in DisableRegistryItem: hive name before the first
                        // backslash, subkey after it.
                        nPos = StartUpProgram.SchedulePath.IndexOf("\\");
                        string strSubPath = StartUpProgram.SchedulePath.Remove(nPos);
                        strFilePath = StartUpProgram.SchedulePath.Substring(nPos + 1);
                        nScheduleHive = cSMGlobal.GetRegistryHive(strSubPath);

                        if (nScheduleHive == cSMGlobal.HKEY_LOCAL_MACHINE)
                        {
                            if (!StartUpProgram.Wow6432Node && StartUpProgram.Status == cSMGlobal.eCurrentStatus.Enabled)
                            {
                                // HKLM entries with Wow6432Node false were listed from the 64-bit
                                // view, so they are deleted there and the result of that delete is
                                // returned.
                                bResult = this.RegDeleteValue64bit(strFilePath, StartUpProgram.Item);
                                return bResult;
                            }

                            oRegKey = Registry.LocalMachine.OpenSubKey(strFilePath, true);
                        }
                        else if (nScheduleHive == cSMGlobal.HKEY_CURRENT_USER)
                        {
                            oRegKey = Registry.CurrentUser.OpenSubKey(strFilePath, true);
                        }

                        if (oRegKey != null)
                        {
                            // DeleteValue throws when the value is already gone; the catch logs it
                            // and the method returns false.
                            oRegKey.DeleteValue(StartUpProgram.Item);
                            bResult = true;
                            oRegKey.Close();
                            oRegKey = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                cSMGlobal.oLogger.WriteLog("Error : " + MethodBase.GetCurrentMethod().Name, ex.Message);
            }

            return bResult;
        }

        //  Begin Scheduled Jobs

        /// <summary>
        ///     Method for reading startup items from scheduled tasks.
        /// </summary>
        private bool GetScheduleItems()
        {
            // Replaces lstScheduleTasks with the tasks EnumerateScheduleTasks finds in the root
            // task folder. The list is created before anything can fail, so it is never null
            // afterwards. Returns false only when creating the TaskService or reading its root
            // folder throws; errors inside EnumerateScheduleTasks are logged there and leave the
            // result true.
            bool bResult = true;

            try
            {
                this.lstScheduleTasks = new List<Task>();
                this.lstScheduleTasks.Clear();

                using (TaskService oScheduleService = new TaskService())
                {
                    //// enumerate scheduled tasks
                    this.EnumerateScheduleTasks(oScheduleService.RootFolder);
                }
            }
            catch (Exception ex)
            {
                bResult = false;
                cSMGlobal.oLogger.WriteLog("Error : " + MethodBase.GetCurrentMethod().Name, ex.Message);
            }

            return bResult;
        }

        private void EnumerateScheduleTasks(TaskFolder oTaskFolder)
        {
            // Keeps each task in the given folder that has a Boot or Logon trigger and whose first
            // action runs a program; subfolders are not visited. The break stops at the first
            // matching trigger, so a task with both a Boot and a Logon trigger is added once.
            string strScheduleLocation = string.Empty;
            string strItem = string.Empty;

            try
            {
                //// get tasks of the folder
                TaskCollection oTaskCollection = oTaskFolder.Tasks;
                if (oTaskCollection != null)
                {
                    foreach (Task oTask in oTaskCollection)
                    {
                        if (oTask != null)
                        {
                            foreach (Trigger trigger in oTask.Definition.Triggers)
                            {
                                if (trigger != null)
                                {
                                    // The trigger type is compared by its enum name, so only these
                                    // two kinds qualify.
                                    if (trigger.TriggerType.ToString() == "Boot" ||
                                        trigger.TriggerType.ToString() == "Logon")
                                    {
                                        // ShowScheduleTasks casts Actions[0] to ExecAction, which
                                        // holds only because of this check; a task whose first
                                        // action isn't Execute is left out even when a later
                                        // action runs a program.
                                        if (oTask.Definition.Actions.Count > 0 && oTask.Definition.Actions[0].ActionType == TaskActionType.Execute)
                                        {
                                            this.lstScheduleTasks.Add(oTask);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    oTaskCollection.Dispose();
                    oTaskCollection = null;
                }
            }
            catch (Exception ex)
            {
                cSMGlobal.oLogger.WriteLog("Error : " + MethodBase.GetCurrentMethod().Name, ex.Message);
            }
        }

        private void ShowScheduleTasks()
        {
            // Turns each gathered task into an entry: the item is the task name, the command is
            // the expanded program path plus a space and the arguments, and SchedulePath is the
            // task's path in the scheduler. A task in any state other than Disabled is listed as
            // Enabled. Afterwards lstScheduleTasks is cleared and set to null.
            string strScheduleLocation = string.Empty;

            try
            {
                foreach (Task oTask in this.lstScheduleTasks)
                {
                    strScheduleLocation = oTask.Path;
                    ExecAction eAction = (ExecAction)oTask.Definition.Actions[0];
                    // A program path C:\Tools\a.exe with arguments /q gives C:\Tools\a.exe /q;
                    // with no arguments the text ends in a space. AddItem lowercases it and
                    // extracts the program path with its command-line pattern.
                    string strItem = Environment.ExpandEnvironmentVariables(eAction.Path) + " " + eAction.Arguments;

                    if (oTask.State != TaskState.Disabled)
                    {
                        // Hive 0 and an empty RestoredPath mean AddItem runs no duplicate check
                        // for tasks.
                        this.AddItem(cSMGlobal.eCurrentStatus.Enabled, oTask.Name.ToString(), strItem, cSMGlobal.eScheduleLocation.TaskScheduler, strScheduleLocation, false, 0, "");
                    }
                    else if (oTask.State == TaskState.Disabled)
                    {
                        this.AddItem(cSMGlobal.eCurrentStatus.Disabled, oTask.Name.ToString(), strItem, cSMGlobal.eScheduleLocation.TaskScheduler, strScheduleLocation, false, 0, "");
                    }
                }

                this.lstScheduleTasks.Clear();
                this.lstScheduleTasks = null;
            }
            catch (Exception ex)
            {
                cSMGlobal.oLogger.WriteLog("Error : " + MethodBase.GetCurrentMethod().Name, ex.Message);
            }
        }

        private cSMGlobal.eResult EnableScheduleTasks(string strTaskName)
        {
            // Reloads the task list and enables the task whose name matches exactly. The result is
            // SUCCESS when a name matches, ITEMEXISTS when tasks were found but none matches, and
            // FAIL when none were found or loading failed. With tasks A and B and strTaskName B,
            // the pass for A sets ITEMEXISTS and the pass for B ends in SUCCESS.
            cSMGlobal.eResult nResult = cSMGlobal.eResult.FAIL;

            try
            {
                if (this.GetScheduleItems())
                {
                    foreach (Task oTask in this.lstScheduleTasks)
                    {
                        nResult = cSMGlobal.eResult.FAIL;

                        if (oTask.Name == strTaskName)
                        {
                            oTask.Enabled = true;

                            // On OS major version 5 or lower the definition is also registered
                            // again in the task's own folder with an interactive-token logon; a
                            // failure there is ignored and the result is still SUCCESS.
                            if (Environment.OSVersion.Version.Major <= 5)
                            {
                                try
                                {
                                    oTask.Definition.Principal.LogonType = TaskLogonType.InteractiveToken;
                                    TaskService oTaskService = new TaskService();
                                    // Path.GetDirectoryName of the task path, such as \Folder\Task
                                    // giving \Folder, names the folder the definition is
                                    // registered into.
                                    oTaskService.GetFolder(Path.GetDirectoryName(oTask.Path)).RegisterTaskDefinition(oTask.Name, oTask.Definition);
                                }
                                catch (Exception)
                                {
                                }
                            }

                            nResult = cSMGlobal.eResult.SUCCESS;
                            break;
                        }

                        nResult = cSMGlobal.eResult.ITEMEXISTS;
                    }

                    this.lstScheduleTasks.Clear();
                    this.lstScheduleTasks = null;
                }
            }
            catch (Exception ex)
            {
                cSMGlobal.oLogger.WriteLog("Error : " + MethodBase.GetCurrentMethod().Name, ex.Message);
            }

            return nResult;
        }

        private cSMGlobal.eResult DisableScheduleTasks(string strTaskName)
        {
            // Reloads the tasks and disables the one whose name matches. After Enabled is set to
            // false: a Disabled state gives SUCCESS, and a state that is neither Disabled nor
            // Running gives FAIL. A Running task raises ItemRunning; if the handler sets bAction
            // the task is stopped and disabled again, giving SUCCESS only when the state is then
            // Disabled, and otherwise the result is SUCCESS with the task still running. No
            // matching name gives ITEMEXISTS; no tasks or a failed load give FAIL.
            bool bAction = false;
            cSMGlobal.eResult nResult = cSMGlobal.eResult.FAIL;

            try
            {
                if (this.GetScheduleItems())
                {
                    foreach (Task oTask in this.lstScheduleTasks)
                    {
                        nResult = cSMGlobal.eResult.FAIL;
                        if (oTask.Name == strTaskName)
                        {
                            oTask.Enabled = false;
                            if (Environment.OSVersion.Version.Major <= 5)
                            {
                                try
                                {
                                    TaskService oTaskService = new TaskService();
                                    oTaskService.GetFolder(Path.GetDirectoryName(oTask.Path)).RegisterTaskDefinition(oTask.Name, oTask.Definition);
                                }
                                catch (Exception)
                                {
                                }
                            }

                            if (oTask.State == TaskState.Disabled)
                            {
                                nResult = cSMGlobal.eResult.SUCCESS;
                                break;
                            }
                            else if (oTask.State != TaskState.Running)
                            {
                                // Leaving the loop here keeps the FAIL set at the top of this
                                // pass.
                                break;
                            }

                            if (this.ItemRunning != null)
                            {
                                this.ItemRunning(this, strTaskName, ref bAction);
                            }

                            if (bAction)
                            {
                                try
                                {
                                    // A failing Stop is ignored; the state check below decides the
                                    // result.
                                    oTask.Stop();
                                }
                                catch (Exception)
                                {
                                }

                                oTask.Enabled = false;
                                if (oTask.State != TaskState.Disabled)
                                {
                                    break;
                                }

                                nResult = cSMGlobal.eResult.SUCCESS;
                                break;
                            }

                            nResult = cSMGlobal.eResult.SUCCESS;
                            break;
                        }

                        nResult = cSMGlobal.eResult.ITEMEXISTS;
                    }

                    this.lstScheduleTasks.Clear();
                    this.lstScheduleTasks = null;
                }
            }
            catch (Exception ex)
            {
                cSMGlobal.oLogger.WriteLog("Error : " + MethodBase.GetCurrentMethod().Name, ex.Message);
            }

            return nResult;
        }

        //// Creating a schedule which runs the executable at logon
        private bool CreateScheduleForStartup(string sName, string sExecutablePath, string sCmdParams, cSMGlobal.eUserType nUserType, cSMGlobal.eStartType nStartType)
        {
            // Builds a task with one logon trigger and one action running sExecutablePath with
            // sCmdParams, registers it under sName in the root folder, and returns the bool from
            // cTaskScheduler.CreateSchedule. Registration happens whatever CreateSchedule returns,
            // and any exception makes the result false. AddInStartupList falls back to a Run key
            // when the result is false.
            bool nResult = false;
            cTaskScheduler oScheduler = new cTaskScheduler();

            try
            {
                TaskService oTaskService = new TaskService();
                TaskDefinition oTaskDef = oTaskService.NewTask();

                oTaskDef.Settings.Priority = ProcessPriorityClass.Normal;

                LogonTrigger oLogon = new LogonTrigger();

                if (nUserType == cSMGlobal.eUserType.AllUsers)
                {
                    // For all users the task runs as the built-in Users group, looked up by SID,
                    // and the logon trigger gets no user.
                    oTaskDef.Principal.GroupId = this.GetUserGroups();

                    oTaskDef.Principal.LogonType = TaskLogonType.Group;
               }
                else if (nUserType == cSMGlobal.eUserType.CurrentUser)
                {
                    // For the current user the trigger is limited to the logon of the account
                    // running this code, in the form WindowsIdentity.Name gives.
                    oLogon.UserId = WindowsIdentity.GetCurrent().Name;
                }

                if (Environment.OSVersion.Version.Major > 5)
                {
                    // The highest run level is set only where the OS major version is above 5.
                    oTaskDef.Principal.RunLevel = TaskRunLevel.Highest;
                }

                //// Trigger settings
                cTaskScheduler.TriggerSettings oTrigger = new cTaskScheduler.TriggerSettings();

                if (nStartType == cSMGlobal.eStartType.RunOnce)
                {
                    // RunOnce fills the one-time settings passed to cTaskScheduler.CreateSchedule
                    // with the current time; the logon trigger is added either way.
                    // AddInStartupList calls this method only for Run.
                    oTrigger.OneTimeOnly.Date = DateTime.Now;
                    oTrigger.OneTimeOnly.Active = true;
                }

                oTaskDef.Triggers.Add(oLogon);
                oTaskDef.Actions.Add(new ExecAction(sExecutablePath, sCmdParams, null));

                nResult = oScheduler.CreateSchedule(ref oTrigger, ref oTaskDef);
                // Registered in the root folder, which is the folder EnumerateScheduleTasks reads,
                // so the new task appears in the next listing.
                oTaskService.RootFolder.RegisterTaskDefinition(sName, oTaskDef);

                oLogon.Dispose();
                oLogon = null;

                oTaskService.Dispose();
            }
            catch (Exception ex)
            {
                nResult = false;
                cSMGlobal.oLogger.WriteLog("Error : " + MethodBase.GetCurrentMethod().Name, ex.Message);
            }

            return nResult;
        }

        /// <summary>
        ///     Method for getting the name of the built-in users group.
        /// </summary>
        /// <returns>Returns group name.</returns>
        public string GetUserGroups()
        {
            // The name comes from the well-known SID, so it follows the system's language instead
            // of being a fixed English group name.
            return new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null).Translate(typeof (NTAccount))
                .Value;
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Method for enumerating the items which running during startup from the startup folders.
        /// </summary>
        /// <returns>Returns true on success and false on failure.</returns>
        private bool GetStatupInfoFromStartUpFolder()
        {
            // Lists the non-hidden files of the current user's Startup folder and then of
            // strAllStartUpPath. Shortcuts go through GetShortcutTargetFile, which lists their
            // target; other files are listed with the file name as item and the lowercased full
            // path as command. The .lnk comparison is case-sensitive, so a file ending in .LNK is
            // listed as a plain file. Returns true once any entry was handed over; a shortcut with
            // an empty target doesn't count.
            bool bRetValue = false;

            try
            {
                string sAppData = Environment.GetFolderPath(Environment.SpecialFolder.Startup);
                if (Directory.Exists(sAppData))
                {
                    foreach (string sFilename in Directory.GetFiles(sAppData))
                    {
                        if ((File.GetAttributes(sFilename) & FileAttributes.Hidden) != FileAttributes.Hidden)
                        {
                            if (Path.GetExtension(sFilename) == ".lnk")
                            {
                                if (!string.IsNullOrEmpty(this.GetShortcutTargetFile(sFilename, cSMGlobal.eCurrentStatus.Enabled, string.Empty)))
                                {
                                    bRetValue = true;
                                }
                            }
                            else
                            {
                                string scheduleLocation = Path.GetDirectoryName(sFilename);
                                string command = Path.GetFileName(sFilename);
                                // The command is the full path in lower case, so
                                // C:\...\Startup\Tool.exe becomes c:\...\startup\tool.exe, while
                                // the item keeps the file name's own case;
                                // DisableStatupInfoFromStartUpFolder later finds the file by that
                                // name.
                                string strItem = Path.Combine(scheduleLocation, command).ToLower();
                                // RestoredPath is empty, so AddItem neither checks this entry for
                                // duplicates nor rejects it as one.
                                this.AddItem(cSMGlobal.eCurrentStatus.Enabled, command, strItem, cSMGlobal.eScheduleLocation.Path, scheduleLocation, false, 0, string.Empty);
                                bRetValue = true;
                            }
                        }
                    }
                }

                StringBuilder szPath = new StringBuilder(260);
                // The returned bool isn't checked; an empty buffer gives a path Directory.Exists
                // rejects, and that folder is skipped.
                SHGetSpecialFolderPath(IntPtr.Zero, szPath, 24, false);

                string strAllStartUpPath = szPath.ToString();
                szPath = null;

                if (Directory.Exists(strAllStartUpPath))
                {
                    foreach (string sFilename in Directory.GetFiles(strAllStartUpPath))
                    {
                        if ((File.GetAttributes(sFilename) & FileAttributes.Hidden) != FileAttributes.Hidden)
                        {
                            if (Path.GetExtension(sFilename) == ".lnk")
                            {
                                if (!string.IsNullOrEmpty(this.GetShortcutTargetFile(sFilename, cSMGlobal.eCurrentStatus.Enabled, string.Empty)))
                                {
                                    bRetValue = true;
                                }
                            }
                            else
                            {
                                string scheduleLocation = Path.GetDirectoryName(sFilename);
                                string command = Path.GetFileName(sFilename);
                                string strItem = Path.Combine(scheduleLocation, command).ToLower();

                                this.AddItem(cSMGlobal.eCurrentStatus.Enabled, command, strItem, cSMGlobal.eScheduleLocation.Path, scheduleLocation, false, 0, string.Empty);
                                bRetValue = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                cSMGlobal.oLogger.WriteLog("Error : " + MethodBase.GetCurrentMethod().Name, ex.Message);
            }

            return bRetValue;
        }

        private bool GetStatupInfoFromBackupStartUpFolder()
        {
            // Lists the files in the two backup folders, under the per-user and the common
            // application data folders, as Disabled entries. Each gets as RestoredPath the startup
            // folder it would go back to, which lets AddItem drop a backup whose file is also
            // listed from that startup folder. A backup that AddItem rejects is deleted from disk.
            // Hidden files are not skipped here.
            bool bRetValue = false;
            string sStartupFilePath = string.Empty;

            try
            {
                // cSMGlobal.sBackupsStartupFilesPath under the roaming application data folder is
                // where DisableStatupInfoFromStartUpFolder moves files from the per-user Startup
                // folder.
                sStartupFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), cSMGlobal.sBackupsStartupFilesPath);
                if (Directory.Exists(sStartupFilePath))
                {
                    foreach (string sFilename in Directory.GetFiles(sStartupFilePath))
                    {
                        // The per-user Startup folder, which files from this backup folder are
                        // restored to.
                        string strStartupPath = Environment.GetFolderPath(Environment.SpecialFolder.Startup);

                        if (Path.GetExtension(sFilename) == ".lnk")
                        {
                            if (!string.IsNullOrEmpty(this.GetShortcutTargetFile(sFilename, cSMGlobal.eCurrentStatus.Disabled, strStartupPath)))
                            {
                                bRetValue = true;
                            }
                        }
                        else
                        {
                            string strScheduleLocation = Path.GetDirectoryName(sFilename);
                            string strPath = Path.GetFileName(sFilename);
                            string strItem = Path.Combine(strScheduleLocation, strPath).ToLower();
                            if (!this.AddItem(cSMGlobal.eCurrentStatus.Disabled, strPath, strItem, cSMGlobal.eScheduleLocation.Path, strScheduleLocation, false, 0, strStartupPath))
                            {
                                // For a plain file the command is the backup file itself, which
                                // exists, so a false here comes from AddItem finding a duplicate
                                // or failing; the backup copy is then deleted.
                                File.Delete(sFilename);
                            }

                            bRetValue = true;
                        }
                    }
                }

                // The common application data copy holds backups of files moved out of
                // strAllStartupPath.
                sStartupFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), cSMGlobal.sBackupsStartupFilesPath);
                if (Directory.Exists(sStartupFilePath))
                {
                    StringBuilder szPath = new StringBuilder(260);
                    // Read only when the common backup folder exists; it is the folder those
                    // backups are restored to.
                    SHGetSpecialFolderPath(IntPtr.Zero, szPath, 24, false);

                    string strAllStartupPath = szPath.ToString();
                    szPath = null;

                    foreach (string sFilename in Directory.GetFiles(sStartupFilePath))
                    {
                        if (Path.GetExtension(sFilename) == ".lnk")
                        {
                            if (!string.IsNullOrEmpty(this.GetShortcutTargetFile(sFilename, cSMGlobal.eCurrentStatus.Disabled, strAllStartupPath)))
                            {
                                bRetValue = true;
                            }
                        }
                        else
                        {
                            string strScheduleLocation = Path.GetDirectoryName(sFilename);
                            string strPath = Path.GetFileName(sFilename);
                            string strItem = Path.Combine(strScheduleLocation, strPath).ToLower();
                            if (!this.AddItem(cSMGlobal.eCurrentStatus.Disabled, strPath, strItem, cSMGlobal.eScheduleLocation.Path, strScheduleLocation, false, 0, strAllStartupPath))
                            {
                                File.Delete(sFilename);
                            }

                            bRetValue = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                cSMGlobal.oLogger.WriteLog("Error : " + MethodBase.GetCurrentMethod().Name, ex.Message);
            }

            return bRetValue;
        }

        /// <summary>
        ///     Method for enabling the startup item which backs-up at startup folder.
        /// </summary>
        /// <param name="strItemName">Startup item name</param>
        /// <param name="strScheduleLocation">Startup item location</param>
        /// <returns>FAIL,SUCCESS,ITEMEXISTS.</returns>
        private cSMGlobal.eResult EnableStatupInfoFromStartUpFolder(string strItemName, string strScheduleLocation)
        {
            // Moves a backed-up file from a backup folder back into a startup folder.
            // strScheduleLocation is the backup folder the entry was listed from: when the
            // per-user backup path contains it, the file goes to the per-user Startup folder;
            // otherwise, when the common backup path contains it, to strAllStartupPath. When
            // neither contains it the result stays FAIL.
            cSMGlobal.eResult nStatus = cSMGlobal.eResult.FAIL;
            string sStartupFilePath = string.Empty;

            try
            {
                sStartupFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), cSMGlobal.sBackupsStartupFilesPath);

                // A containment test rather than equality, so an empty location also matches this
                // first branch.
                if (sStartupFilePath.Contains(strScheduleLocation))
                {
                    if (Directory.Exists(sStartupFilePath))
                    {
                        // Set before the loop, so an empty folder, no matching name, or a move
                        // that throws all end with ITEMEXISTS; File.Move throws, for example, when
                        // a file of that name is already in the Startup folder.
                        nStatus = cSMGlobal.eResult.ITEMEXISTS;
                        foreach (string sFilename in Directory.GetFiles(sStartupFilePath))
                        {
                            // The item is the file's name, so only the file of that name is moved.
                            if (Path.GetFileName(sFilename) == strItemName)
                            {
                                string strStartupPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Startup), Path.GetFileName(sFilename));
                                File.Move(sFilename, strStartupPath);
                                nStatus = cSMGlobal.eResult.SUCCESS;
                                break;
                            }

                            nStatus = cSMGlobal.eResult.ITEMEXISTS;
                        }
                    }
                    else
                    {
                        nStatus = cSMGlobal.eResult.ITEMEXISTS;
                    }
                }
                else
                {
                    sStartupFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), cSMGlobal.sBackupsStartupFilesPath);

                    if (sStartupFilePath.Contains(strScheduleLocation))
                    {
                        if (Directory.Exists(sStartupFilePath))
                        {
                            nStatus = cSMGlobal.eResult.ITEMEXISTS;
                            foreach (string sFilename in Directory.GetFiles(sStartupFilePath))
                            {
                                if (Path.GetFileName(sFilename) == strItemName)
                                {
                                    StringBuilder szPath = new StringBuilder(260);
                                    SHGetSpecialFolderPath(IntPtr.Zero, szPath, 24, false);

                                    string strAllStartupPath = Path.Combine(szPath.ToString(), Path.GetFileName(sFilename));
                                    File.Move(sFilename, strAllStartupPath);
                                    nStatus = cSMGlobal.eResult.SUCCESS;
                                    szPath = null;
                                    break;
                                }

                                nStatus = cSMGlobal.eResult.ITEMEXISTS;
                            }
                        }
                        else
                        {
                            nStatus = cSMGlobal.eResult.ITEMEXISTS;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                cSMGlobal.oLogger.WriteLog("Error : " + MethodBase.GetCurrentMethod().Name, ex.Message);
            }

            return nStatus;
        }

        /// <summary>
        ///     Method for disabling the startup item by moving it to the backup folder.
        /// </summary>
        /// <param name="strItemName">Startup item name</param>
        /// <param name="strSchedulePath">Startup item location</param>
        /// <returns>FAIL,SUCCESS,ITEMEXISTS.</returns>
        private cSMGlobal.eResult DisableStatupInfoFromStartUpFolder(string strItemName, string strSchedulePath)
        {
            // Moves a file from a startup folder into the matching backup folder, creating the
            // backup folder when needed. strSchedulePath must equal the per-user Startup folder or
            // strAllStartupPath exactly, as a case-sensitive string compare; any other location
            // leaves FAIL. Inside a matched folder, a missing folder or no file of that name gives
            // ITEMEXISTS.
            bool bAction = false;
            cSMGlobal.eResult nStatus = cSMGlobal.eResult.FAIL;

            try
            {
                string strStartupPath = Environment.GetFolderPath(Environment.SpecialFolder.Startup);
                if (strStartupPath == strSchedulePath)
                {
                    if (Directory.Exists(strStartupPath))
                    {
                        nStatus = cSMGlobal.eResult.ITEMEXISTS;
                        foreach (string sFilename in Directory.GetFiles(strStartupPath))
                        {
                            if (Path.GetFileName(sFilename) == strItemName)
                            {
                                // Files from the per-user Startup folder go to the per-user backup
                                // folder that EnableStatupInfoFromStartUpFolder and
                                // GetStatupInfoFromBackupStartUpFolder read.
                                string sStartupFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), cSMGlobal.sBackupsStartupFilesPath);

                                if (!Directory.Exists(sStartupFilePath))
                                {
                                    Directory.CreateDirectory(sStartupFilePath);
                                }

                                string strFilename = Path.Combine(sStartupFilePath, Path.GetFileName(sFilename));
                                int pid = 0;
                                // Shortcuts are not checked for a running process; only plain
                                // files are matched against the images of running programs.
                                if (Path.GetExtension(sFilename) != ".lnk")
                                {
                                    pid = IsProcessRunning(sFilename);
                                }

                                if (pid != 0)
                                {
                                    if (this.ItemRunning != null)
                                    {
                                        this.ItemRunning(this, strItemName, ref bAction);
                                    }

                                    // If the handler declines, or none is attached, nothing is
                                    // moved and FAIL is returned below.
                                    if (bAction)
                                    {
                                        // If Kill or the move throws, the catch logs it and the
                                        // method returns the ITEMEXISTS set earlier in this loop.
                                        Process.GetProcessById(pid).Kill();

                                        File.Move(sFilename, strFilename);
                                    }
                                }
                                else
                                {
                                    File.Move(sFilename, strFilename);
                                }

                                // pid is 0 for shortcuts and for files with no matching process,
                                // so those take the SUCCESS side once moved; a running file gives
                                // SUCCESS only when the handler agreed.
                                nStatus = (pid == 0 || bAction) ? cSMGlobal.eResult.SUCCESS : cSMGlobal.eResult.FAIL;
                                break;
                            }

                            nStatus = cSMGlobal.eResult.ITEMEXISTS;
                        }
                    }
                    else
                    {
                        nStatus = cSMGlobal.eResult.ITEMEXISTS;
                    }
                }
                else
                {
                    StringBuilder szPath = new StringBuilder(260);
                    SHGetSpecialFolderPath(IntPtr.Zero, szPath, 24, false);

                    string strAllStartupPath = szPath.ToString();
                    szPath = null;

                    if (strAllStartupPath == strSchedulePath)
                    {
                        if (Directory.Exists(strAllStartupPath))
                        {
                            nStatus = cSMGlobal.eResult.ITEMEXISTS;
                            foreach (string sFilename in Directory.GetFiles(strAllStartupPath))
                            {
                                if (Path.GetFileName(sFilename) == strItemName)
                                {
                                    // Files from strAllStartupPath go to the common backup folder,
                                    // which is what the common branch of the enable and listing
                                    // methods read.
                                    string sStartupFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), cSMGlobal.sBackupsStartupFilesPath);

                                    if (!Directory.Exists(sStartupFilePath))
                                    {
                                        Directory.CreateDirectory(sStartupFilePath);
                                    }

                                    string strFilename = Path.Combine(sStartupFilePath, Path.GetFileName(sFilename));
                                    int pid = 0;
                                    if (Path.GetExtension(sFilename) != ".lnk")
                                    {
                                        pid = IsProcessRunning(sFilename);
                                    }

                                    if (pid != 0)
                                    {
                                        if (this.ItemRunning != null)
                                        {
                                            this.ItemRunning(this, strItemName, ref bAction);
                                        }

                                        if (bAction)
                                        {
                                            Process.GetProcessById(pid).Kill();

                                            File.Move(sFilename, strFilename);
                                        }
                                    }
                                    else
                                    {
                                        File.Move(sFilename, strFilename);
                                    }

                                    nStatus = (pid == 0 || bAction) ? cSMGlobal.eResult.SUCCESS : cSMGlobal.eResult.FAIL;
                                    break;
                                }

                                nStatus = cSMGlobal.eResult.ITEMEXISTS;
                            }
                        }
                        else
                        {
                            nStatus = cSMGlobal.eResult.ITEMEXISTS;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                cSMGlobal.oLogger.WriteLog("Error : " + MethodBase.GetCurrentMethod().Name, ex.Message);
            }

            return nStatus;
        }

        /// <summary>
        ///     Method for getting the target file from the startup folder.
        /// </summary>
        /// <param name="shortcutFilename">File name which need to be compared.</param>
        /// <returns>Returns file name.</returns>
        private string GetShortcutTargetFile(string shortcutFilename, cSMGlobal.eCurrentStatus eStatus, string sRestoredPath)
        {
            // Resolves a .lnk file through the WSH shell object and lists it: the item is the
            // shortcut's file name, the command its target path and the location its folder, with
            // the given status and RestoredPath. Returns the target path, or empty when the target
            // is empty or reading fails; an empty target adds no entry.
            string strPath = string.Empty;

            try
            {
                string scheduleLocation = Path.GetDirectoryName(shortcutFilename);
                string command = Path.GetFileName(shortcutFilename);

                IWshRuntimeLibrary.WshShell wsh = new IWshRuntimeLibrary.WshShell();
                // CreateShortcut on an existing .lnk path loads that shortcut instead of making a
                // new one, and nothing is saved back here.
                IWshRuntimeLibrary.IWshShortcut sc = (IWshRuntimeLibrary.IWshShortcut)wsh.CreateShortcut(shortcutFilename);
                strPath = sc.TargetPath;

                if (!string.IsNullOrEmpty(strPath))
                {
                    if (!this.AddItem(eStatus, command, strPath, cSMGlobal.eScheduleLocation.Path, scheduleLocation, false, 0, sRestoredPath))
                    {
                        // When AddItem rejects the entry, for example a backup shortcut whose twin
                        // is already listed from the startup folder, the .lnk file itself is
                        // deleted.
                        File.Delete(shortcutFilename);
                    }
                }
            }
            catch (Exception ex)
            {
                cSMGlobal.oLogger.WriteLog("Error : " + MethodBase.GetCurrentMethod().Name, ex.Message);
            }

            return strPath;
        }

        /// <summary>
        ///     Method removing directely item from startup folder.
        /// </summary>
        /// <param name="strItemName">Item to be removed.</param>
        /// <param name="strSchedulePath">Full path of item's location.</param>
        /// <returns>Success returns true and fail returns false.</returns>
        private bool RemoveStatupInfoFromStartUpFolder(string strItemName, string strSchedulePath)
        {
            // Deletes SchedulePath\Item directly. SchedulePath is the folder the entry was listed
            // from, so an Enabled entry loses its file in the startup folder and a Disabled one
            // its copy in the backup folder. A missing file gives false.
            bool bReturnValue = false;
            string sStartupFilePath = string.Empty;

            try
            {
                sStartupFilePath = Path.Combine(strSchedulePath, strItemName);
                if (File.Exists(sStartupFilePath))
                {
                    File.Delete(sStartupFilePath);
                    bReturnValue = true;
                }
            }
            catch (Exception ex)
            {
                cSMGlobal.oLogger.WriteLog("Error : " + MethodBase.GetCurrentMethod().Name, ex.Message);
            }

            return bReturnValue;
        }

        /// <summary>
        ///     Method for getting the process ID of an file.
        /// </summary>
        /// <param name="Imagepath">Full path of file.</param>
        /// <returns>Returns process id.</returns>
        private int IsProcessRunning(string Imagepath)
        {
            // Returns the ID of the first process whose first module's path is contained in
            // Imagepath, or 0 when none is. Processes whose modules can't be read, such as
            // protected ones or ones of another bitness, throw and are skipped by the inner catch.
            // The test is a case-sensitive substring match: Imagepath C:\X\app.exe matches a
            // process running C:\X\app.exe but not one running c:\x\app.exe.
            int nReturn = 0;

            try
            {
                Process[] oProcess = Process.GetProcesses();
                foreach (Process oTemp in oProcess)
                {
                    try
                    {
                        if (oTemp.Modules != null)
                        {
                            string sImagePath = oTemp.Modules[0].FileName;
                            if (Imagepath.Contains(sImagePath))
                            {
                                nReturn = oTemp.Id;
                                break;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                cSMGlobal.oLogger.WriteLog("Error : " + MethodBase.GetCurrentMethod().Name, ex.Message);
            }

            return nReturn;
        }

        #endregion

        /// <summary>
        ///     Method will add the startup program info to the list.
        /// </summary>
        /// <param name="eStatus"> Current status of the startup item. </param>
        /// <param name="ItemName"> Startup item name. </param>
        /// <param name="Command"> Command for the startup item. </param>
        /// <param name="ScheduleLocation"> Schedule location of the startup item. </param>
        /// <param name="SchedulePath"> Schedule path or registry key of the startup item. </param>
        /// <param name="Wow6432Node"> Is the startup item running from a Wow6432 node. </param>
        /// <param name="RegistryHive"> The registry hive. </param>
        /// <param name="RestoredPath"> Path which used to restore startup item. </param>
        /// <returns> Returns true on success and false on failure. </returns>
        private bool AddItem(cSMGlobal.eCurrentStatus eStatus, string ItemName, string Command, cSMGlobal.eScheduleLocation ScheduleLocation, string SchedulePath, bool Wow6432Node, int RegistryHive, string RestoredPath)
        {
            // Builds one entry, drops it if it duplicates a listed one, resolves its program file,
            // reads its version details and appends it to lstStartupPrograms. It returns false for
            // a duplicate or an empty command, neither of which is added, and also when the file
            // isn't found, in which case the entry is still added with InvalidPath set. On 64-bit
            // platforms a successful redirection switch makes the result true even when the file
            // stays missing.
            bool bReturnValue = false;
            cSMGlobal.STARTUP_PROGRAM StartUpProgram = new cSMGlobal.STARTUP_PROGRAM();
            string strItemPath = string.Empty;
            bool bValidPath = false;

            try
            {
                StartUpProgram.Status = eStatus;
                StartUpProgram.Item = ItemName;
                // Commands are stored lowercased, so the path handling and duplicate comparisons
                // below work on lowercase text. A null Command throws here and the catch returns
                // false.
                StartUpProgram.Command = Command.ToLower();
                StartUpProgram.ScheduleLocation = ScheduleLocation;
                StartUpProgram.SchedulePath = SchedulePath;
                StartUpProgram.Wow6432Node = Wow6432Node;
                StartUpProgram.RegistryHive = RegistryHive;
                StartUpProgram.RestoredPath = RestoredPath;

                //// If item is disabled then check with restored path.
                if (!string.IsNullOrEmpty(RestoredPath.Trim()))
                {
                    //// Exclude duplicate of backup items which comes from both backup startup path and startup path.
                    if (ScheduleLocation == cSMGlobal.eScheduleLocation.Path && eStatus == cSMGlobal.eCurrentStatus.Disabled && Path.GetExtension(ItemName) != ".lnk")
                    {
                        // A disabled startup file's command is its backup path; for the comparison
                        // it is rewritten to where the file would be restored, so
                        // c:\...\backup\tool.exe with RestoredPath c:\...\startup becomes
                        // c:\...\startup\tool.exe and can equal the enabled entry listed from that
                        // folder.
                        StartUpProgram.Command = Path.Combine(RestoredPath, Path.GetFileName(Command)).ToLower();
                        foreach (cSMGlobal.STARTUP_PROGRAM filePath in this.lstStartupPrograms)
                        {
                            if (filePath.Equals(StartUpProgram))
                            {
                                return false;
                            }
                        }

                        // The backup path is put back, so the listed entry points at the file that
                        // actually exists.
                        StartUpProgram.Command = Command.ToLower();
                    }
                    else
                    {
                        // Shortcut and registry backups are compared as built, with no rewriting
                        // of the command.
                        foreach (cSMGlobal.STARTUP_PROGRAM filePath in this.lstStartupPrograms)
                        {
                            if (filePath.Equals(StartUpProgram))
                            {
                                return false;
                            }
                        }
                    }
                }

                // An empty command ends here: nothing is added and false is returned.
                if (!string.IsNullOrEmpty(StartUpProgram.Command))
                {
                    string regExp = cSMGlobal.strRegExpCommandLine;

                    // Group 2 of cSMGlobal.strRegExpCommandLine is taken as the program path
                    // inside the command line; with no match or an empty group the whole command
                    // is used.
                    Match match = Regex.Match(StartUpProgram.Command, regExp, RegexOptions.IgnoreCase);
                    if (match != null)
                    {
                        if (!string.IsNullOrEmpty(match.Value))
                        {
                            if (match.Groups.Count > 0)
                            {
                                strItemPath = match.Groups[2].Value;
                            }
                        }
                    }

                    if (string.IsNullOrEmpty(strItemPath))
                    {
                        strItemPath = StartUpProgram.Command;
                    }

                    // Expanded after lowercasing, so text inserted from environment variables
                    // keeps its own case.
                    strItemPath = Environment.ExpandEnvironmentVariables(strItemPath);
                    StartUpProgram.FilePath = strItemPath;

                    if (File.Exists(strItemPath))
                    {
                        bValidPath = true;
                        bReturnValue = true;
                    }
                    else
                    {
                        // Outside 64-bit platforms a missing file leaves bValidPath and the result
                        // false.
                        if (cSMGlobal.Plateform == cSMGlobal.ePlatform.X64)
                        {
                            IntPtr oldValue = new IntPtr();

                            // With file-system redirection off for this thread, File.Exists sees
                            // the native system folders instead of the redirected ones.
                            if (Wow64DisableWow64FsRedirection(ref oldValue))
                            {
                                // Only this exact lowercase form is removed, which the lowercasing
                                // above ensures for the command's own text.
                                strItemPath = strItemPath.Replace(@"\windows\sysnative", string.Empty);

                                if (File.Exists(strItemPath))
                                {
                                    bValidPath = true;
                                    StartUpProgram.FilePath = strItemPath;
                                }

                                // Redirection stays off for the whole thread until reverted, so it
                                // is restored right after the check.
                                Wow64RevertWow64FsRedirection(oldValue);
                                bReturnValue = true;
                            }

                            if (oldValue != IntPtr.Zero)
                            {
                                cSMUtils.CloseHandle(oldValue);
                            }
                        }
                    }

                    if (bValidPath)
                    {
                        try
                        {
                            // The Publisher field is filled from the file's Comments version
                            // string; when that is empty, N/A is stored below.
                            StartUpProgram.Publisher = this.getPropertyFromFile(strItemPath, "Comments");
                        }
                        catch (Exception ex)
                        {
                            cSMGlobal.oLogger.WriteLog("Error : " + MethodBase.GetCurrentMethod().Name, ex.Message);
                        }

                        cSMUtils oUtil = new cSMUtils();
                        StartUpProgram.FilePlateformTarget = cSMGlobal.eFilePlateform.Unknown;
                        // Icon and version details are read only for a file that was found; an
                        // entry with InvalidPath gets neither, and EnableItem and DisableItem
                        // refuse it.
                        StartUpProgram.Icon = oUtil.GetFileIcon(strItemPath);
                        oUtil.CloseConnection();

                        oUtil = null;
                    }
                    else
                    {
                        StartUpProgram.InvalidPath = true;
                    }

                    if (string.IsNullOrEmpty(StartUpProgram.Publisher))
                    {
                        StartUpProgram.Publisher = "N/A";
                    }

                    // Appended even when the file wasn't found, so the list can hold InvalidPath
                    // entries while this method returns false.
                    this.lstStartupPrograms.Add(StartUpProgram);
                    StartUpProgram = null;
                }
            }
            catch (Exception ex)
            {
                cSMGlobal.oLogger.WriteLog("Error : " + MethodBase.GetCurrentMethod().Name, ex.Message);
            }

            return bReturnValue;
        }

        /// <summary>
        ///     Method for reading a file properties value.
        /// </summary>
        /// <param name="filename">File which need to be reader.</param>
        /// <param name="sProperty">Property which need to be reader.</param>
        /// <returns>Returns value from the file properties.</returns>
        public string getPropertyFromFile(string filename, string sProperty)
        {
            // Reads a string from a file's version resource: the size, then the whole resource
            // into a buffer, then the translation table to build the
            // \StringFileInfo\<lang><codepage>\<name> path. An empty string comes back when the
            // file has no version resource, the read fails, or no language gives a value.
            string strPropValue = string.Empty;

            try
            {
                int handle = 0;
                int size = GetFileVersionInfoSize(filename, out handle);
                if (size == 0)
                {
                    // A size of 0 means no version resource could be read, so the empty string is
                    // returned.
                    return strPropValue;
                }

                byte[] buffer = new byte[size];
                if (!GetFileVersionInfo(filename, handle, size, buffer))
                {
                    return string.Empty;
                }

                ////http://msdn.microsoft.com/en-us/library/aa381058.aspx#multiple_languages_and_code_pages
                IntPtr pvProduct;
                uint iProductSize = 0;
                // Only the first translation entry is used, even when the resource lists several.
                if (VerQueryValue(buffer, @"\VarFileInfo\Translation", out pvProduct, out iProductSize))
                {
                    // The translation value is read as two 16-bit words. Their hex digits form the
                    // language and code page key, for example 0409 and 04B0 give "040904B0".
                    Int16 codepage = Marshal.ReadInt16(pvProduct);
                    Int16 hiword = Marshal.ReadInt16((IntPtr)(pvProduct.ToInt64() + Marshal.SizeOf(typeof(Int16))));

                    string aProperty = @"\StringFileInfo\" + codepage.ToString("X4") +
                        hiword.ToString("X4") + @"\" + sProperty;

                    IntPtr pValue;
                    uint iValueLength;

                    if (VerQueryValue(buffer, aProperty, out pValue, out iValueLength))
                    {
                        // PtrToStringAnsi matches the ANSI marshalling of the VerQueryValue
                        // import.
                        strPropValue = Marshal.PtrToStringAnsi(pValue);
                    }

                    if (string.IsNullOrEmpty(strPropValue))
                    {
                        string[] sCodePage = { "0409", "0408", "040C" };

                        // The fallback languages are tried with the file's code page, until one
                        // gives the value.
                        for (int nCount = 0; nCount < 3 && string.IsNullOrEmpty(strPropValue); nCount++)
                        {
                            if (VerQueryValue(buffer, string.Format(@"\StringFileInfo\{1}{2}\{0}", sProperty, sCodePage[nCount], hiword.ToString("X4")), out pValue, out iValueLength))
                            {
                                strPropValue = Marshal.PtrToStringAnsi(pValue);
                            }
                        }
                    }

                    CloseHandle(pValue);
                }

                buffer = null;
                CloseHandle(pvProduct);
            }
            catch (Exception ex)
            {
                cSMGlobal.oLogger.WriteLog("Error : " + MethodBase.GetCurrentMethod().Name, ex.Message);
            }

            return strPropValue;
        }

        /// <summary>
        ///     Method will check the existance of the item.
        /// </summary>
        /// <param name="strItem"> Item name which need to be checked. </param>
        /// <param name="nPath"> Schedule location of the item. </param>
        /// <param name="strPathName"> Complete path upto which need to check the existence. </param>
        /// <param name="Wow6432Node"> Is the startup item running from a Wow6432 node. </param>
        /// <param name="RegistryHive"> The registry hive. </param>
        /// <returns> True if such item exists otherwise false. </returns>
        private bool IsItemExists(string strItem, cSMGlobal.eScheduleLocation nPath, string strPathName, bool Wow6432Node, int RegistryHive)
        {
            // Task items are looked up by name after reloading lstScheduleTasks, which stays set
            // afterwards; a failed load leaves an empty list and gives false. Registry items are
            // looked up by value name in strPathName, a subkey without its hive name: HKLM with
            // Wow6432Node true and HKCU through the default view, HKLM with false through the
            // 64-bit view. Any exception is swallowed and reported as false, and other locations
            // are always false.
            bool bExists = false;

            try
            {
                if (nPath == cSMGlobal.eScheduleLocation.TaskScheduler)
                {
                    this.GetScheduleItems();

                    foreach (Task oTask in this.lstScheduleTasks)
                    {
                        if (oTask.Name == strItem)
                        {
                            bExists = true;
                            break;
                        }
                    }
                }
                else if (nPath == cSMGlobal.eScheduleLocation.Registry)
                {
                    if (RegistryHive == cSMGlobal.HKEY_LOCAL_MACHINE)
                    {
                        if (Wow6432Node)
                        {
                            RegistryKey oRegKey = Registry.LocalMachine.CreateSubKey(strPathName);
                            if (oRegKey != null)
                            {
                                if (oRegKey.ValueCount > 0)
                                {
                                    foreach (string strKeyName in oRegKey.GetValueNames())
                                    {
                                        if (strKeyName == strItem)
                                        {
                                            bExists = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            RegistryKey oRegKey = RegistryOperation._openSubKey(Registry.LocalMachine, strPathName, false, RegistryOperation.RegWow64Options.KEY_WOW64_64KEY);
                            if (oRegKey != null)
                            {
                                UIntPtr hKey = UIntPtr.Zero;
                                string[] strValueNames = oRegKey.GetValueNames();
                                IntPtr hHandle = RegistryOperation._getRegistryKeyHandle(oRegKey);

                                if (hHandle != IntPtr.Zero)
                                {
                                    hKey = new UIntPtr((ulong)hHandle.ToInt64());
                                    hHandle = IntPtr.Zero;
                                }

                                if (strValueNames != null && hKey != UIntPtr.Zero)
                                {
                                    foreach (string strValueName in strValueNames)
                                    {
                                        RegistryOperation.GetRegValue(hKey, strValueName);

                                        if (strValueName == strItem)
                                        {
                                            bExists = true;
                                            break;
                                        }
                                    }

                                    hKey = UIntPtr.Zero;
                                }

                                //// Close the Registry.
                                oRegKey.Close();
                                oRegKey = null;
                            }
                        }
                    }
                    else if (RegistryHive == cSMGlobal.HKEY_CURRENT_USER)
                    {
                        RegistryKey oRegKey = Registry.CurrentUser.CreateSubKey(strPathName);
                        if (oRegKey != null)
                        {
                            if (oRegKey.ValueCount > 0)
                            {
                                foreach (string keyname in oRegKey.GetValueNames())
                                {
                                    if (keyname == strItem)
                                    {
                                        bExists = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return bExists;
        }

        /// <summary>
        ///     Method for Enabling the start up program item.
        /// </summary>
        /// <param name="StartUpProgram"> Startup program to be enabled. </param>
        /// <returns>FAIL,SUCCESS,ITEMEXISTS.</returns>
        public cSMGlobal.eResult EnableItem(cSMGlobal.STARTUP_PROGRAM StartUpProgram)
        {
            // Entries with InvalidPath are refused with FAIL before any change. Otherwise the call
            // goes to the handler for the entry's ScheduleLocation, and an unknown location gives
            // FAIL.
            try
            {
                if (StartUpProgram.InvalidPath)
                {
                    return cSMGlobal.eResult.FAIL;
                }

                //// If registry item.
                if (StartUpProgram.ScheduleLocation == cSMGlobal.eScheduleLocation.Registry)
                {
                    return this.EnableRegistryItem(StartUpProgram);
                }

                //// If scheduler task item
                if (StartUpProgram.ScheduleLocation == cSMGlobal.eScheduleLocation.TaskScheduler)
                {
                    return this.EnableScheduleTasks(StartUpProgram.Item);
                }

                //// If startup item.
                if (StartUpProgram.ScheduleLocation == cSMGlobal.eScheduleLocation.Path)
                {
                    return this.EnableStatupInfoFromStartUpFolder(StartUpProgram.Item, StartUpProgram.SchedulePath);
                }
            }
            catch (Exception ex)
            {
                cSMGlobal.oLogger.WriteLog("Error : " + MethodBase.GetCurrentMethod().Name, ex.Message);
            }

            return cSMGlobal.eResult.FAIL;
        }

        /// <summary>
        ///     Method for Disabling the start up program item.
        /// </summary>
        /// <param name="StartUpProgram"> Startup program to be disabled. </param>
        /// <returns>FAIL,SUCCESS,ITEMEXISTS.</returns>
        public cSMGlobal.eResult DisableItem(cSMGlobal.STARTUP_PROGRAM StartUpProgram)
        {
            // Same checks and dispatch as EnableItem, sending each location to its disable method.
            try
            {
                if (StartUpProgram.InvalidPath)
                {
                    return cSMGlobal.eResult.FAIL;
                }

                //// If registry item.
                if (StartUpProgram.ScheduleLocation == cSMGlobal.eScheduleLocation.Registry)
                {
                    return this.DisableRegistryItem(StartUpProgram);
                }

                //// If scheduler task item
                else if (StartUpProgram.ScheduleLocation == cSMGlobal.eScheduleLocation.TaskScheduler)
                {
                    return this.DisableScheduleTasks(StartUpProgram.Item);
                }

                //// If startup item.
                else if (StartUpProgram.ScheduleLocation == cSMGlobal.eScheduleLocation.Path)
                {
                    return this.DisableStatupInfoFromStartUpFolder(StartUpProgram.Item, StartUpProgram.SchedulePath);
                }
            }
            catch (Exception ex)
            {
                cSMGlobal.oLogger.WriteLog("Error : " + MethodBase.GetCurrentMethod().Name, ex.Message);
            }

            return cSMGlobal.eResult.FAIL;
        }

        /// <summary>
        ///     Method for adding a file name/registry path to start up list.
        /// </summary>
        /// <param name="sName"> Registry or Filename which is needed to be added into startup. </param>
        /// <param name="sExecutablePath"> Filename or value which is needed to be added into startup. </param>
        /// <param name="sCmdParams"> Command parameters for executable path. </param>
        /// <param name="nUserType"> Registry hive, HKLM/HKCU. </param>
        /// <param name="nStartType"> Start type RunOnce/Run. </param>
        public void AddInStartupList(string sName, string sExecutablePath, string sCmdParams, cSMGlobal.eUserType nUserType, cSMGlobal.eStartType nStartType)
        {
            // Registers sExecutablePath to start at logon. On OS major version above 5 with Run it
            // first tries a logon task named sName; only when no task is created does it write a
            // Run or RunOnce value, in HKLM for all users (through the 64-bit view when both the
            // platform and the file are 64-bit) and in HKCU for the current user. A name already
            // in the Run key raises ItemExists when a handler is attached and ends the call
            // without writing. sCmdParams is used only by the task.
            bool bExists = false;
            bool bAction = false;
            bool bCreateSchedule = false;
            string strPath = string.Empty;

            try
            {
                ////  Adding to schedule tasks if target OS higher or equal to Vista
                if (Environment.OSVersion.Version.Major > 5 && nStartType == cSMGlobal.eStartType.Run)
                {
                    // The path and Wow6432Node arguments are not used for task lookups.
                    if (this.IsItemExists(sName, cSMGlobal.eScheduleLocation.TaskScheduler, "", true, 0))
                    {
                        if (this.ItemExists != null)
                        {
                            bExists = true;
                            this.ItemExists(this, sName, ref bAction);
                        }
                    }

                    if (!bExists)
                    {
                        bCreateSchedule = this.CreateScheduleForStartup(sName, sExecutablePath, sCmdParams, nUserType, nStartType);
                    }
                    else
                    {
                        return;
                    }
                }

                // Also reached on OS major version 5 or lower, for RunOnce, and when task creation
                // returned false.
                if (!bCreateSchedule)
                {
                    if (nStartType == cSMGlobal.eStartType.Run)
                    {
                        strPath = @"Software\Microsoft\Windows\CurrentVersion\Run";
                    }
                    else if (nStartType == cSMGlobal.eStartType.RunOnce)
                    {
                        strPath = @"Software\Microsoft\Windows\CurrentVersion\RunOnce";
                    }

                    if (nUserType == cSMGlobal.eUserType.AllUsers)
                    {
                        cSMUtils oUtil = new cSMUtils();
                        // cSMUtils.GetFilePlateformTarget decides whether the executable counts as
                        // 64-bit; only a 64-bit file on a 64-bit platform goes to the 64-bit view.
                        cSMGlobal.eFilePlateform nTarget = oUtil.GetFilePlateformTarget(sExecutablePath);
                        if (cSMGlobal.Plateform == cSMGlobal.ePlatform.X64 && nTarget == cSMGlobal.eFilePlateform.X64)
                        {
                            // strPath is the subkey without hive, such as
                            // Software\Microsoft\Windows\CurrentVersion\Run, looked up in the
                            // 64-bit view because Wow6432Node is false.
                            if (this.IsItemExists(sName, cSMGlobal.eScheduleLocation.Registry, strPath, false, cSMGlobal.HKEY_LOCAL_MACHINE))
                            {
                                bExists = true;
                                if (this.ItemExists != null)
                                {
                                    this.ItemExists(this, sName, ref bAction);
                                }
                            }

                            if (!bExists)
                            {
                                this.SetRegValue64bit(strPath, sName, sExecutablePath);
                            }
                            else
                            {
                                return;
                            }
                        }
                        else
                        {
                            // CreateSubKey opens the Run or RunOnce key writable, creating it when
                            // it doesn't exist.
                            RegistryKey oRegKey = Registry.LocalMachine.CreateSubKey(strPath);
                            if (oRegKey != null)
                            {
                                if (oRegKey.ValueCount > 0)
                                {
                                    foreach (string keyname in oRegKey.GetValueNames())
                                    {
                                        // The loop runs on after a match, but value names in a key
                                        // are unique and the compare is exact, so ItemExists is
                                        // raised at most once.
                                        if (keyname == sName)
                                        {
                                            bExists = true;
                                            if (this.ItemExists != null)
                                            {
                                                this.ItemExists(this, sName, ref bAction);
                                            }
                                        }
                                    }
                                }

                                if (!bExists)
                                {
                                    oRegKey.SetValue(sName, sExecutablePath);
                                }
                                else
                                {
                                    return;
                                }

                                oRegKey.Close();
                                oRegKey = null;
                            }
                        }
                    }
                    else if (nUserType == cSMGlobal.eUserType.CurrentUser)
                    {
                        RegistryKey oRegKey = Registry.CurrentUser.CreateSubKey(strPath);
                        if (oRegKey != null)
                        {
                            if (oRegKey.ValueCount > 0)
                            {
                                foreach (string keyname in oRegKey.GetValueNames())
                                {
                                    if (keyname == sName)
                                    {
                                        bExists = true;
                                        if (this.ItemExists != null)
                                        {
                                            this.ItemExists(this, sName, ref bAction);
                                        }
                                    }
                                }
                            }

                            if (!bExists)
                            {
                                oRegKey.SetValue(sName, sExecutablePath);
                            }
                            else
                            {
                                return;
                            }

                            oRegKey.Close();
                            oRegKey = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                cSMGlobal.oLogger.WriteLog("Error : " + MethodBase.GetCurrentMethod().Name, ex.Message);
            }
        }

        /// <summary>
        ///     Method will remove the startup item.
        /// </summary>
        /// <param name="StartUpProgram"> Startup item to be removed. </param>
        /// <returns> Returns true on success and false on failure. </returns>
        public bool RemoveItem(cSMGlobal.STARTUP_PROGRAM StartUpProgram)
        {
            // Deletes without keeping a backup; each location goes to its own remover, and task
            // items are deleted by name through cTaskScheduler.DeleteSchedule. Unlike EnableItem
            // and DisableItem, entries with InvalidPath are not refused here.
            try
            {
                //// delete from registry.
                if (StartUpProgram.ScheduleLocation == cSMGlobal.eScheduleLocation.Registry)
                {
                    return this.RemoveRegistryItem(StartUpProgram);
                }

                //// delete schedule tasks.
                if (StartUpProgram.ScheduleLocation == cSMGlobal.eScheduleLocation.TaskScheduler)
                {
                    cTaskScheduler oTaskScheduler = new cTaskScheduler();
                    return oTaskScheduler.DeleteSchedule(StartUpProgram.Item);
                }

                //// delete from startup folder
                if (StartUpProgram.ScheduleLocation == cSMGlobal.eScheduleLocation.Path)
                {
                    return this.RemoveStatupInfoFromStartUpFolder(StartUpProgram.Item, StartUpProgram.SchedulePath);
                }
            }
            catch (Exception ex)
            {
                cSMGlobal.oLogger.WriteLog("Error : " + MethodBase.GetCurrentMethod().Name, ex.Message);
            }

            return false;
        }

        /// <summary>
        ///     Method will the Dispose the startup items.
        /// </summary>
        public void Dispose()
        {
            // Empties the shared result list; GetStatupInfo returned this same object, so a caller
            // still holding it sees it empty.
            if (this.lstStartupPrograms != null)
            {
                this.lstStartupPrograms.Clear();
                this.lstStartupPrograms = null;
            }
        }
    }
}
