/*
 * Queues files, folders and registry keys for removal at next boot by appending text lines to a
 * Unicode data file, and registers a native executable in the Session Manager BootExecute list to
 * act on them. AddFileToNativeDelete and AddRegistryToNativeClean first call
 * VerifyNativeCompatibility, which picks the executable name by platform, checks that it exists in
 * the system folder, fixes the data file path and writes the registry linkage. They then format
 * one or more entry lines and append each through AddtoNativeDelete. Failures are logged through
 * oUtils and reported as false rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Linq;

namespace ScanEngine.Core
{
   public class cNativeDelete
    {
        # region enums
        //To Delete File Or Entry During Reboot, Tell Native to What do, when.
        public enum eNativeDeleteType
        {
            /// <summary>
            /// Entry types run from 1 to 4 and actions from 5 to 8, so values of the two enums
            /// never coincide.
            /// </summary>
            NATIVE_ENTRY_FILE = 1,
            NATIVE_ENTRY_FOLDER = 2,
            NATIVE_ENTRY_REG_VAL = 3,
            NATIVE_ENTRY_REG_KEY = 4
        }

        public enum eNativeDeleteAction
        {
            NATIVE_ACTION_DELETE = 5,
            NATIVE_ACTION_RENAME = 6,
            NATIVE_ACTION_CREATE = 7,
            NATIVE_ACTION_COPY = 8
        }
        #endregion


        /// <summary>Class Level Objects and Variables</summary>
        #region Globals, Objects and Variables

        private readonly ScanEngine.Utils.CUtils oUtils;
        /// <summary>
        /// Set only by VerifyNativeCompatibility; while empty, Path.Combine in IsNativeInstalled
        /// yields the system folder itself, File.Exists returns false for a directory, and the
        /// check fails.
        /// </summary>
        private string mstrManagedAppName = string.Empty;
        /// <summary>
        /// Filled by VerifyNativeCompatibility, or lazily by AddtoNativeDelete when a line is
        /// written before any compatibility check.
        /// </summary>
        private string gstrNativeDataFilePath = string.Empty;
        
        //Structure To Hold Files & Folders To Be Deleted
        Dictionary<string,eNativeDeleteType> dcNativeDeletes = new Dictionary<string,eNativeDeleteType>();

        #endregion

        //Constructor
         public cNativeDelete()
        {
           oUtils = new ScanEngine.Utils.CUtils();

           dcNativeDeletes = new Dictionary<string,eNativeDeleteType>();
        }

         public bool IsNativeInstalled()
         {
             // With WOW64 redirection off, a 32-bit process checks the real system folder rather
             // than the redirected one; redirection is turned back on before returning.
             cWin32APIs.DisableWin64FsRedirection();
            bool flag = File.Exists(Path.Combine
                  (cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_SYSTEM), mstrManagedAppName));
            cWin32APIs.EnableWin64FsRedirection();
            return flag;
         }
        /// <summary>OS supports Native Delete or not</summary>
        public bool IsOSNativeEnabled()
        {
            try 
            {
                // Only the combination of major version 6 or later with a Revision of exactly 3 is
                // rejected; every other version, older ones included, is accepted.
                if (Environment.OSVersion.Version.Major >= 6 && Environment.OSVersion.Version.Revision == 3)
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(String.Format("Scan Engine - Class : {0} : MethodName : IsOSNativeEnabled : Msg : {1} :", this, ex.Message));
                return false;
            }
            return true;
        }

        public bool VerifyNativeCompatibility()
        {
            bool flag = false;
            try
            {
                if (!IsOSNativeEnabled())
                {
                    return false;
                }
                // The name chosen here is used later by SetNativeAppManaged to find or place its
                // BootExecute entry.
                if (cWin32APIs.GetPlatform() == cEnums.Platform.X64)
                {
                    mstrManagedAppName = "ISRvNew64.exe";
                }
                else
                {
                    mstrManagedAppName = "ISRvNew.exe";
                }
                // When the executable is absent nothing is written and the caller gets false, so
                // no entry is queued.
                if (IsNativeInstalled())
                {
                    gstrNativeDataFilePath = GetPathForNativeApp(false);
                    SetNativeAppManaged(gstrNativeDataFilePath, 0);
                    flag = true;
                }
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(String.Format("Scan Engine - Class : {0} :  MethodName : VerifyNativeCompatibility : Msg : {1} :", this, ex.Message));
            }
            return flag;
        }

        /// <summary>writes to platform native data file</summary>
        /// <returns>if success</returns>
        public bool AddFileToNativeDelete(string nSpyId, string sFileName, eNativeDeleteType oDeleteType, eNativeDeleteAction oAction)
        {
            bool flag = false;
            try
            {
                // The check runs on every call, so each queued file rewrites the ExecuteOnBoot,
                // DeletionPath and BootExecute registry values.
                if (VerifyNativeCompatibility())
                {
                    flag = AddFileToDeleteOnReboot(nSpyId, sFileName, oDeleteType, oAction);          
                }
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(ex.ToString());
            }
            return flag;
        }


        /// <summary>
        /// With bFolder true it returns the backup folder under the app data path, creating it if
        /// missing. With false, "FLF.nsi" is created as a directory and the returned path is
        /// FLF.nsi\DeletionFile.dat inside it; the .dat file itself is not created here.
        /// </summary>
        public string GetPathForNativeApp(bool bFolder)
        {
            string str = string.Empty;
            if (bFolder)
            {
                str = Path.Combine(oUtils.getAppDataApplicationPath(), cGlobal.strBackupFolderName);
            }
            else
            {
                str = Path.Combine(oUtils.getAppDataApplicationPath(), "FLF.nsi");
            }
           
            if (!Directory.Exists(str))
            {
                Directory.CreateDirectory(str);
            }
            if (!bFolder)
            {
                str = Path.Combine(str, "DeletionFile.dat");
            }
            return str;
        }


        /// <summary>Set UnManaged App Name</summary>
        public void SetNativeAppManaged(string filepath, int ExecuteorNot)
        {
            try
            {
                // Writes under HKLM\SOFTWARE, so the process needs write access there; an access
                // failure is caught below and logged.
                string str = @"SOFTWARE\" + cGlobal.mstrlic;
                RegistryKey sKey = Registry.LocalMachine.OpenSubKey(str, true);
                if (sKey == null)
                {
                    sKey = Registry.LocalMachine.CreateSubKey(str);
                }
                if (sKey != null)
                {
                    // Each stored string repeats its value name followed by a space, e.g.
                    // "ExecuteOnBoot " plus the data file path.
                    string str2 = "ExecuteOnBoot" + " " + filepath;
                    sKey.SetValue("ExecuteOnBoot", str2, RegistryValueKind.String);
                    string str3 = "DeletionPath" + " " + GetPathForNativeApp(true);
                    sKey.SetValue("DeletionPath", str3, RegistryValueKind.String);
                    sKey.Close();
                }
                else
                {
                    oUtils.WriteToFile(String.Format("Scan Engine - Class :{0} :  MethodName : SetNativeAppManaged:  Msg :{1} :", this, "Failed To Create Registry Linkage"));
                    return;
                }
                // BootExecute is the multi-string value whose entries Windows runs during startup,
                // before most services.
                string name = "BootExecute";
                string val2 = "\\??\\c:\\windows\\nsis\\VirusMS\\FLF.nsi";
                RegistryKey tKey = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Control\\Session Manager", true);
                if (tKey != null)
                {
                    // A missing value becomes an empty list, which is seeded with val2. A value
                    // that is not a multi-string makes the cast throw, and the catch only logs it.
                    List<string> list = ((string[])tKey.GetValue(name, null) ?? new string[0]).ToList();
                    if (list.Count == 0)
                    {
                        list.Add(val2);
                    }
                    // Drops the extension, so "X.exe" becomes "X"; BootExecute entries are matched
                    // and stored by this bare name.
                    string fileNameExcludeNoneFlfExts = System.IO.Path.GetFileNameWithoutExtension(mstrManagedAppName);
                    // If no entry contains the name, it is appended at the end. If one does but
                    // the first entry is not the name (case-insensitive), Remove drops only an
                    // exact, case-sensitive match and the name is put at index 0. For example,
                    // ["autocheck autochk *", "X"] becomes ["X", "autocheck autochk *"].
                    if (string.IsNullOrEmpty(list.FirstOrDefault(x => x.Contains(fileNameExcludeNoneFlfExts))))
                    {
                        list.Add(fileNameExcludeNoneFlfExts);
                    }
                    else if (list[0].ToLower() != fileNameExcludeNoneFlfExts.ToLower())
                    {
                        list.Remove(fileNameExcludeNoneFlfExts);
                        list.Insert(0, fileNameExcludeNoneFlfExts);
                    }

                    // The whole list is written back as REG_MULTI_SZ, replacing the previous
                    // value.
                    tKey.SetValue(name, list.ToArray(), RegistryValueKind.MultiString);
                }
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(String.Format("Scan Engine - Class : {0} : Method : SetNativeAppManaged : Msg : {1} : ", this, ex.Message));
            }
        }

        /// <summary>
        /// Only the delete action writes anything; rename, create and copy fall through, and the
        /// method returns false for them. Registry entry types leave the prefix empty, so their
        /// lines begin with a space.
        /// </summary>
        public bool AddFileToDeleteOnReboot(string SpyId, string sFile, eNativeDeleteType oType, eNativeDeleteAction oAction)
        {
            bool flag = false;
            try
            {
                      
                string str = string.Empty;
                string str2 = string.Empty;
                switch (oType)
                {
                    case eNativeDeleteType.NATIVE_ENTRY_FILE:
                        {
                            str = "FI";
                            break;
                        }
                    case eNativeDeleteType.NATIVE_ENTRY_FOLDER:
                        {
                            str = "FO";
                            break;
                        }
                    case eNativeDeleteType.NATIVE_ENTRY_REG_VAL:
                        {
                            
                            break;
                        }
                    case eNativeDeleteType.NATIVE_ENTRY_REG_KEY:
                        {
                          
                            break;
                        }
                }
                switch (oAction)
                {
                    case eNativeDeleteAction.NATIVE_ACTION_DELETE:
                        {
                            string strBackUpPath = string.Empty;
                            // Generates a fresh backup file path under this SpyId's folder; the
                            // returned bool is not checked.
                            GetBackupPath(SpyId, ref strBackUpPath, false);
                            // Non-folder entries first get a copy line pairing source and backup,
                            // e.g. "FI ~ C:\a.exe| \??\<backup>\42\<name>_FL.SVV". Its write
                            // result does not affect the returned flag.
                            if (oType != eNativeDeleteType.NATIVE_ENTRY_FOLDER)
                            {
                               
                                str2 = string.Format("{0} ~ {1}| \\??\\{2}", str, sFile, strBackUpPath);
                                AddtoNativeDelete(str2);
                            }
                            
                            // The delete line, e.g. "FI C:\a.exe|", is written for every type; its
                            // write result alone decides the return value.
                            str2 = string.Format("{0} {1}|", str, sFile);
                            flag = AddtoNativeDelete(str2);
                            break;
                        }
                    case eNativeDeleteAction.NATIVE_ACTION_RENAME:
                        break;

                    case eNativeDeleteAction.NATIVE_ACTION_CREATE:
                        break; 

                    case eNativeDeleteAction.NATIVE_ACTION_COPY:
                        break;
                }
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(String.Format("Scan Engine - Class : {0} : MethodName : AddFileToDeleteOnReboot : Msg : {1} : ", this, ex.Message));
            }
            return flag;
        }



        /// <summary>
        /// Each call appends one entry line to the data file as Unicode (UTF-16). It returns true
        /// when WriteToFile does not throw.
        /// </summary>
        public bool AddtoNativeDelete(string strToWrite)
        {
            bool flag = false;
            try
            {
                if (string.IsNullOrEmpty(gstrNativeDataFilePath))
                {
                    gstrNativeDataFilePath = GetPathForNativeApp(false);
                }
                oUtils.WriteToFile(strToWrite, gstrNativeDataFilePath, true, true, Encoding.Unicode);
                flag = true;
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(String.Format("Scan Engine - Class : {0} :   MethodName : AddtoNativeDelete :  Msg : {1} : ", this, ex.Message));
            }
            return flag;
        }

        public bool GetBackupPath(string nSpyID, ref string rstr, bool bIsRegistry)
        {
            bool flag = false;
            try
            {
                // A null SpyId throws here; the catch logs it and the method returns false with
                // rstr unchanged.
                string str = nSpyID.ToString();
                string str2 = Path.Combine(oUtils.getAppDataApplicationPath(), cGlobal.strBackupFolderName);
                str2 = Path.Combine(str2, str);
                if (!bIsRegistry)
                {
                    Path.Combine(str2, "Files");
                }
                else
                {
                    Path.Combine(str2, "Registry");
                }
                if (!Directory.Exists(str2))
                {
                    Directory.CreateDirectory(str2);
                }
                // The date has no time part, so names made on the same day differ only by
                // oRandom.Next(). For a random value of 123, the name is
                // "<date>_<date>123_FL.SVV".
                string str3 = DateTime.Now.ToString("MM_dd_yyyy");
                string str4 = str3 + oUtils.oRandom.Next();
                str = str3 + "_" + str4 + "_" + (bIsRegistry ? "RG" : "FL") + ".SVV";
                str2 = Path.Combine(str2, str);
                rstr = str2;
                flag = true;
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(String.Format("Scan Engine - Class : {0} : Method : GetBackupPath : Msg : {1} : ", this, ex.Message));
            }
            return flag;
        }

       public bool AddRegistryToNativeClean(string sCompleteRegistry)
        {
            bool flag = false;
            try
            {
                // The key path is lowercased up front, so every later match, and the key path
                // written to the file, is lowercase apart from the prefixes that
                // MakeNativeCompatibleEntry inserts.
                sCompleteRegistry = sCompleteRegistry.ToLower();
                if (!VerifyNativeCompatibility())
                {
                    return false;
                }

                // Both prefixes name the same fixed machine key; str is used for whole-path
                // entries and str2, tagged "REK", for single-entry ones.
                string str = @"\Registry\Machine\" + @"\Software\{084884AE-315A-4327-BA9E-1A6F2D1B54F6}" + "|";
                string str2 = "REK" + " " + @"\Registry\Machine\Software\{084884AE-315A-4327-BA9E-1A6F2D1B54F6}" + "|";


                // Input already in \registry\machine form is skipped: nothing is written and false
                // is returned.
                if (sCompleteRegistry.IndexOf(@"\registry\machine") == -1)
                {
                    string[] strArray = null;
                    // Splitting on backslashes decides the form. "hkey_local_machine\software\foo"
                    // gives 3 parts, so entry is "foo". "hkey_local_machine\software\a\b\c" gives
                    // 5 parts, so entry stays empty. A trailing backslash adds an empty last part,
                    // so a 3-part split can still give an empty entry.
                    strArray = Regex.Split(sCompleteRegistry.ToLower(), @"\\");
                    string entry = string.Empty;
                    if (strArray.Length == 4)
                    {
                        entry = strArray[2];
                    }
                    else if (strArray.Length == 3)
                    {
                        entry = strArray[2];
                    }
                    string filepath = sCompleteRegistry;
                    MakeNativeCompatibleEntry(ref filepath);
                    string str9 = string.Empty;
                    if (string.IsNullOrEmpty(entry))
                    {
                        // Trailing backslashes are trimmed and exactly two appended, e.g.
                        // "\Registry\Machine\a\b\c" becomes "\Registry\Machine\a\b\c\\", which is
                        // written after the \??\ prefix.
                        if (filepath.EndsWith(@"\"))
                        {
                            filepath = filepath.TrimEnd('\\');
                        }
                        if (!filepath.EndsWith(@"\\"))
                        {
                            filepath = filepath + @"\\";
                        }

                        str9 = string.Format("{0}\\??\\{1}|", str, filepath);
                    }
                    else
                    {
                        // For the foo example the line is "REK \Registry\Machine\Software\{...}|
                        // \Registry\Machine\foo|".
                        if (filepath.EndsWith(@"\"))
                        {
                            filepath = filepath.Remove(filepath.Length - 1);
                        }
                        str9 = string.Format("{0} {1}|", str2, filepath);
                    }
                    flag = AddtoNativeDelete(str9);
                }
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(String.Format("Scan Engine - Class : {0} :  MethodName : AddRegistryToNativeClean : Msg : {1} : ", this, ex.Message));
            }
            return flag;
        }

        /// <summary>
        /// Lowercases the path and swaps known hive prefixes for native form, e.g.
        /// "hkey_local_machine\software\foo" becomes "\Registry\Machine\foo". Any other prefix,
        /// such as hkey_current_user, is left lowercase and unchanged. Returns false only when an
        /// exception occurs, such as on null input.
        /// </summary>
        public bool MakeNativeCompatibleEntry(ref string sRegistry)
        {
            bool flag = false;
            try
            {
                sRegistry = sRegistry.ToLower();

                // This replacement runs unconditionally before the if/else, so a path in
                // registry\machine\software form is rewritten even when one of the branches below
                // also matches.
                sRegistry = sRegistry.Replace(@"registry\machine\software\", @"\Registry\Machine\");
                if (sRegistry.IndexOf(@"registry\user") != -1)
                {
                    sRegistry = sRegistry.Replace(@"registry\user", @"\Registry\User");
                }
                else if (sRegistry.IndexOf(@"hkey_local_machine\software\") != -1)
                {
                    sRegistry = sRegistry.Replace(@"hkey_local_machine\software\", @"\Registry\Machine\");
                }
                flag = true;
            }
            catch (Exception ex)
            {
                flag = false;
                oUtils.WriteToFile(String.Format("Scan Engine - Class : {0} :  MethodName : MakeNativeCompatibleEntry : Msg : {1} : ", this, ex.Message));
            }
            return flag;
        }
    }
}
