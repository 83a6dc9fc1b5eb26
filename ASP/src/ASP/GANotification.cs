/*
 * Keeps a companion notifier program in step with the main application. CreateIni rebuilds an ini
 * file under the roaming application data folder with version, registration, user and machine
 * details, then calls WriteSystemInfoInRegistry to store hardware details in the per-user
 * registry. UpdateOtherProductNotificationSettings switches the notifier on or off: it creates or
 * deletes scheduled tasks through the TaskScheduler library, then records or clears a BaseUID
 * value under the notifier's registry key. triggerNotifier writes an event code into the registry
 * and then starts the event task with schtasks. Most helpers swallow exceptions, so callers see a
 * failure only as a false result or as nothing happening.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using System.IO;
using System.Security.Cryptography;
using Microsoft.Win32;
using Microsoft.Win32.TaskScheduler;
using ScanEngine.Utils;
using System.Windows.Forms;
using ScanEngine;
using ScanEngine.Core;
using System.Diagnostics;
using System.Security.Principal;

namespace ASP
{
    public static class Notifier
    {
        #region Notifier EventSource

        /// <summary>
        /// The first three members are 0, 1 and 2, and each alert is a single bit from 4 to 256.
        /// triggerNotifier stores the value plus one, so WhenEverYouCanStart is written as 1 and
        /// RecycleBinAlert as 5.
        /// </summary>
        public enum EventSource
        {
            WhenEverYouCanStart = 0,
            Restart = 1,
            Daily = 2,
            RecycleBinAlert = 1 << 2, // 4.
            CrashProgramAlert = 1 << 3, // 8
            NewDeviceAlert = 1 << 4, // 16,
            StartupAlert = 1 << 5, // 32,
            SoftwareInstallAlert = 1 << 6, // 64,
            SoftwareUninstallAlert = 1 << 7, // 128
            SoftwareUpdateAlert = 1 << 8 //256
        }
        #endregion

        #region Declarations


        /// <summary>
        /// Read only by getActualData. While it is false, data passes through unchanged.
        /// </summary>
        public static bool IsEncrypted = false;
        /// <summary>
        /// These fields are decrypted once, when the class is first used. Task names, registry
        /// paths and process names below are built from notifierName.
        /// </summary>
        public static string iniSetionName = Crypto.DecryptEx(PublicDeclarations.notifier_iniSetionName, false);
        public static string notifierName = Crypto.DecryptEx(PublicDeclarations.notifier_NotifierName, false);

        public static CUtils oUtils = new CUtils();
        public static string ASOSPBaseUID = Crypto.DecryptEx(PublicDeclarations.notifier_ASOSPBaseUID, false);


        /// <summary>
        /// ASOSPBaseUID is format argument 0 and notifierName is argument 1. The bare result names
        /// the run-once task and is the task triggerNotifier starts. The ConfigKeys suffixes derive
        /// the logon and restart task names from it.
        /// </summary>
        public static string TaskNameEventTrigger = string.Format(Crypto.DecryptEx(PublicDeclarations.notifier_eventtriggername, false), ASOSPBaseUID, notifierName);
        public const string strRegEventSource = "EventSource";

        /// <summary>
        /// Per-user registry value name behind ShowPricePlans, stored as a DWORD.
        /// </summary>
        public const string REGSTR_SHOW_PRICE_PLANS = "bShowPricePlans";
        #endregion


        /// <summary>
        /// Rebuilds the ini from scratch by deleting the old file before writing every value again.
        /// If the delete fails, the error is logged and the values are written over the existing
        /// file. Any later exception is logged and skips the remaining writes, including
        /// WriteSystemInfoInRegistry.
        /// </summary>
        public static void CreateIni()
        {
            try
            {
                string notifierIniPath = PathEx.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Crypto.DecryptEx(PublicDeclarations.notifier_notifierini, false));

                if (System.IO.File.Exists(notifierIniPath))
                {
                    try
                    {
                        System.IO.File.Delete(notifierIniPath);
                    }
                    catch (Exception ex)
                    {
                        CUtils.WriteStaticToFile(Crypto.DecryptEx(PublicDeclarations.CannotDelete_NotifierIni, false) + ex);
                    }
                }

                if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(notifierIniPath)))
                {
                    System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(notifierIniPath));
                }

                cIniFile k = new cIniFile(notifierIniPath);



                // Dictionary.Add throws on a duplicate key, so two decrypted key names that came
                // out equal would end the method through the outer catch.
                Dictionary<string, string> NotifierIniValues = new Dictionary<string, string>();
                // The scan engine entry and the uninstaller entry both receive the application
                // version.
                NotifierIniValues.Add(Crypto.DecryptEx(PublicDeclarations.notifier_scanengineVersion, false), cGlobal.GetApplicationVersion());
                NotifierIniValues.Add(Crypto.DecryptEx(PublicDeclarations.notifier_uninstallerversion, false), cGlobal.GetApplicationVersion());
                NotifierIniValues.Add(Crypto.DecryptEx(PublicDeclarations.notifier_databaseVersion, false), cGlobal.GetDatabaseVersion());
                NotifierIniValues.Add(Crypto.DecryptEx(PublicDeclarations.notifier_detectionEnginversion, false), cGlobal.GetDetectionEngineVersion());

                // Registration flags are stored as the literal text "True" or "False".
                NotifierIniValues.Add(Crypto.DecryptEx(PublicDeclarations.notifier_isregistered, false), cGlobal.cRegDetails.IsRegistered ? "True" : "False");
                NotifierIniValues.Add(Crypto.DecryptEx(PublicDeclarations.notifier_isexpired, false), cGlobal.cRegDetails.IsExpired ? "True" : "False");

                // This entry is always written with an empty value.
                NotifierIniValues.Add(Crypto.DecryptEx(PublicDeclarations.notifier_version, false), "");
                NotifierIniValues.Add(Crypto.DecryptEx(PublicDeclarations.notifier_size, false), cGlobal.GetAppFileSize());
                NotifierIniValues.Add(Crypto.DecryptEx(PublicDeclarations.notifier_userid, false), cGlobal.GetUserName());
                NotifierIniValues.Add(Crypto.DecryptEx(PublicDeclarations.notifier_clientid, false), cGlobal.GetMacAddress());

                // When no language settings are loaded, the language key is left out of the ini
                // entirely.
                if (cGlobal.oScanSettings.CurrentLangSettings != null)
                    NotifierIniValues.Add(Crypto.DecryptEx(PublicDeclarations.notifier_lang, false), cGlobal.oScanSettings.CurrentLangSettings.NameAbbv);

                // Concatenating with an empty string turns the hash into text.
                NotifierIniValues.Add(Crypto.DecryptEx(PublicDeclarations.notifier_hardwarehash, false), cRegistrySettings.nHardwareHash + "");
                NotifierIniValues.Add(Crypto.DecryptEx(PublicDeclarations.notifier_gaid, false), cGlobal.ASP_GA_ID.ToString());
                NotifierIniValues.Add(Crypto.DecryptEx(PublicDeclarations.notifier_op, false), Crypto.DecryptEx(PublicDeclarations.notifier_notifierop, false));
                NotifierIniValues.Add(Crypto.DecryptEx(PublicDeclarations.notifier_utype, false), Crypto.DecryptEx(PublicDeclarations.notifier_normalutype, false));
                NotifierIniValues.Add(Crypto.DecryptEx(PublicDeclarations.notifier_baseuid, false), ASOSPBaseUID);
                // Convert.ToString turns a missing registry value (default "") or a null into an
                // empty string.
                NotifierIniValues.Add(Crypto.DecryptEx(PublicDeclarations.notifier_daystocollect, false), System.Convert.ToString(cGlobal.GetUserAppdataRegistryValue(PublicDeclarations.RegNotifier_DaysLimit, "")));
                // This entry receives the application's registry key path. The next entry receives
                // the hive's name from RegistryKey.ToString, which is HKEY_CURRENT_USER.
                NotifierIniValues.Add(Crypto.DecryptEx(PublicDeclarations.notifier_speedtestresult, false), cGlobal.GetAppRegKeyPath());
                NotifierIniValues.Add(Crypto.DecryptEx(PublicDeclarations.notifier_userkey, false), Registry.CurrentUser.ToString());

                NotifierIniValues.Add(Crypto.DecryptEx(PublicDeclarations.notifier_SessionHistory, false), cGlobal.oRegistrySettings.Get_FirstAppInstallDate());
                NotifierIniValues.Add(Crypto.DecryptEx(PublicDeclarations.notifier_MFHistory, false), cGlobal.oRegistrySettings.Get_AppRegisterDate());
                NotifierIniValues.Add(Crypto.DecryptEx(PublicDeclarations.notifier_AccessControlHistory, false), Crypto.DecryptEx(PublicDeclarations.notifier_AccessControlDate, false));

                // Each key is upper-cased at write time, so the ini key names never depend on the
                // case of the decrypted names.
                foreach (KeyValuePair<string, string> item in NotifierIniValues)
                {
                    k.IniWriteValue(iniSetionName, item.Key.ToUpper(), item.Value);
                }

                // Runs only when every ini write before it succeeded.
                WriteSystemInfoInRegistry();
            }
            catch (Exception ex)
            {
                CUtils.WriteStaticToFile(Crypto.DecryptEx(PublicDeclarations.CreateIni, false) + ex);
            }
        }

        /// <summary>
        /// Stores the machine name, OS name, OS version and processor name as strings, and total
        /// memory as a DWORD, in the per-user application registry area. The value names come from
        /// the string table. The first failure silently skips the remaining writes.
        /// </summary>
        public static void WriteSystemInfoInRegistry()
        {
            try
            {
                cGlobal.SetUserAppdataRegistryValue(StringResolver.StringTable.Get(-1196332602 << 1 ^ 1903573240), MachineInfoProvider.MachineInfo.GetMachineName(), Microsoft.Win32.RegistryValueKind.String);
                cGlobal.SetUserAppdataRegistryValue(StringResolver.StringTable.Get(-2037915040 ^ -2037184012), SystemInfoProvider.SystemInfo.GetOperatingSystem(), Microsoft.Win32.RegistryValueKind.String);
                cGlobal.SetUserAppdataRegistryValue(StringResolver.StringTable.Get(-1861598564 ^ 165873655 ^ -1728205067), SystemInfoProvider.SystemInfo.GetOsVersion(), Microsoft.Win32.RegistryValueKind.String);
                cGlobal.SetUserAppdataRegistryValue(StringResolver.StringTable.Get(1477715645 << 5 ^ 43007004), SystemInfoProvider.SystemInfo.GetProcessorName(), Microsoft.Win32.RegistryValueKind.String);
                cGlobal.SetUserAppdataRegistryValue(StringResolver.StringTable.Get(-1136719124 ^ -1137975002), (int)SystemInfoProvider.SystemInfo.GetTotalMemory(), Microsoft.Win32.RegistryValueKind.DWord);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Returns the result of the task step. The BaseUID step runs only when that step
        /// succeeded, and its own result is not returned.
        /// </summary>
        public static bool UpdateOtherProductNotificationSettings(bool bCreate)
        {
            bool bRetval = false;
            try
            {
                bRetval = Create_UpdateEventTrigger(bCreate);
                if (bRetval)
                    CheckBaseUID(bCreate);
            }
            catch (Exception ex)
            {
            }

            return bRetval;
        }

        /// <summary>
        /// Derives three task names from one base: base plus KeyFirst for the logon task, the bare
        /// base for the run-once task, and base plus KeySecond, which is only deleted. Returns true
        /// when no exception escaped. CreateTaskOnLogon swallows its own errors, so a failed logon
        /// registration can still yield true.
        /// </summary>
        private static bool Create_UpdateEventTrigger(bool bCreate)
        {
            string eventTriggerName = TaskNameEventTrigger + ConfigKeys.KeyFirst;
            string rebootTriggerName = TaskNameEventTrigger;

            string RestartTriggerId = TaskNameEventTrigger + ConfigKeys.KeySecond;
            bool bRetVal = false;

            try
            {
                // The notifier executable sits in the application folder, with notifierName placed
                // between KeyThird and KeyFourth.
                string filePath = Path.Combine(Application.StartupPath, ConfigKeys.KeyThird + notifierName + ConfigKeys.KeyFourth);

                if (bCreate)
                {
                    // Re-creation is skipped only when notifications are enabled (value 1) and
                    // both tasks already exist.
                    if (cGlobal.oRegistrySettings.ProductNotifications == 1 && TaskExistance(eventTriggerName) && TaskExistance(rebootTriggerName))
                        return true;

                    // One-minute logon delay. MinValue and MaxValue tell CreateTaskOnLogon to
                    // leave both boundaries unset.
                    CreateTaskOnLogon(eventTriggerName, null, filePath, ConfigKeys.KeyFifth, 1, DateTime.MinValue, DateTime.MaxValue);

                    // The start boundary is one minute before now. This task is the one
                    // triggerNotifier starts on demand with schtasks /run.
                    CreateTaskRunOnce(rebootTriggerName, null, filePath, ConfigKeys.KeyFifth, DateTime.Now.AddMinutes(-1), DateTime.MaxValue);
                }
                else
                {
                    // DeleteSchedule ignores names that don't exist, so disabling twice is
                    // harmless.
                    DeleteSchedule(eventTriggerName);

                    DeleteSchedule(rebootTriggerName);
                    DeleteSchedule(RestartTriggerId);

                    // GetProcessesByName expects a name without the .exe extension.
                    KillProcessByName(ConfigKeys.KeySecond + notifierName);
                }

                bRetVal = true;
            }
            catch (Exception ex)
            {

            }

            return bRetVal;
        }



        /// <summary>
        /// Kills every process with a matching name. An exception from one Kill, such as access
        /// denied or a process that already exited, ends the loop and leaves any later matches
        /// running.
        /// </summary>
        public static void KillProcessByName(string processName)
        {
            try
            {
                Process[] processes = Process.GetProcessesByName(processName);
                foreach (Process process in processes)
                {
                    process.Kill();
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Acts only when the stored BaseUID is empty or equals ASOSPBaseUID ignoring case, so a
        /// value belonging to another base is left alone. With bCreate, it writes ASOSPBaseUID and
        /// returns true. Otherwise it deletes a matching value and returns false. Example: a stored
        /// value of "abc" with ASOSPBaseUID "ABC" counts as a match.
        /// </summary>
        public static bool CheckBaseUID(bool bCreate)
        {
            bool bRetVal = false;
            try
            {
                string regBaeUIDValue = "";
                // Opened writable so the value can be deleted below. The result is null when the
                // key is missing, which leaves the value empty.
                RegistryKey regKey = Registry.CurrentUser.OpenSubKey("Software\\" + notifierName, true);
                if (regKey != null)
                {
                    regBaeUIDValue = GetValue<string>(regKey, "BaseUID");
                }

                if (string.IsNullOrEmpty(regBaeUIDValue) || string.Compare(regBaeUIDValue, ASOSPBaseUID, true) == 0)
                {
                    if (bCreate)
                    {
                        SetRegistryValue(Registry.CurrentUser, "Software\\" + notifierName, "BaseUID", ASOSPBaseUID);
                        regBaeUIDValue = GetValue<string>(Registry.CurrentUser.OpenSubKey("Software\\" + notifierName), "BaseUID");
                        bRetVal = true;
                    }
                    else
                    {
                        // A non-empty value can only have come from regKey, so regKey is not null
                        // here.
                        if (!string.IsNullOrEmpty(regBaeUIDValue))
                            regKey.DeleteValue("BaseUID");

                    }
                }
            }
            catch (Exception ex)
            {

            }

            return bRetVal;
        }

        /// <summary>
        /// Opens the subkey for writing, or creates it when it is missing, then writes regValue as
        /// REG_SZ. All errors are swallowed.
        /// </summary>
        public static void SetRegistryValue(RegistryKey regHive, string registryPath, string regKey, string regValue)
        {
            RegistryKey m_pRegistrySetKey = null;
            try
            {
                m_pRegistrySetKey = regHive.OpenSubKey(registryPath, RegistryKeyPermissionCheck.ReadWriteSubTree);

                if (m_pRegistrySetKey == null)
                    m_pRegistrySetKey = regHive.CreateSubKey(registryPath, RegistryKeyPermissionCheck.ReadWriteSubTree);

                m_pRegistrySetKey.SetValue(regKey, regValue, RegistryValueKind.String);
            }
            catch (Exception ex) { }
            finally
            {
                if (m_pRegistrySetKey != null)
                    m_pRegistrySetKey = null;
            }
        }

        /// <summary>
        /// When the value is missing, this yields default(T), for example null for string and 0 for
        /// int.
        /// </summary>
        public static T GetValue<T>(this RegistryKey key, string name)
        {
            return GetValue<T>(key, name, default(T));
        }

        /// <summary>
        /// Conversion order: a missing or null value gives defaultValue; a value that is already a
        /// T is cast; a string T gets ToString. Any other T needs a static TryParse(string, out T)
        /// found by reflection. For example, REG_SZ "42" read as int gives 42. A parse failure
        /// returns what TryParse wrote (0 for int), not defaultValue. A type with no such TryParse
        /// returns defaultValue.
        /// </summary>
        public static T GetValue<T>(this RegistryKey key, string name, T defaultValue)
        {
            object value = key.GetValue(name, defaultValue);
            if (value == null)
                return defaultValue;

            if (value is T)
                return (T)value;

            if (typeof(T) == typeof(string))
            {
                value = value.ToString();
                return (T)value;
            }

            // The second parameter type is T by reference, which is how reflection matches an out
            // parameter.
            Type[] types = { typeof(string), typeof(T).MakeByRefType() };
            MethodInfo method = typeof(T).GetMethod("TryParse", types);
            if (method == null)
                return defaultValue;

            string val = value.ToString();
            T result = defaultValue;
            object[] parameters = { val, result };

            // TryParse is static, so the target argument is ignored. The out result is written
            // back into parameters[1].
            method.Invoke(value, parameters);
            return (T)parameters[1];
        }

        /// <summary>
        /// Returns the input unchanged unless IsEncrypted is set. If decoding throws, the raw input
        /// is returned.
        /// </summary>
        public static string getActualData(string strdata)
        {
            try
            {
                if (IsEncrypted)
                    return DecryptString(strdata);
                else
                    return strdata;
            }
            catch (Exception) { }

            return strdata;
        }

        /// <summary>
        /// Base64-decodes the input, inverts every bit of each byte, then reads the bytes as UTF-8.
        /// Example: "vg==" decodes to byte 0xBE, which inverts to 0x41, giving "A". Invalid Base64
        /// returns an empty string.
        /// </summary>
        public static string DecryptString(string input)
        {
            List<byte> output = null;
            try
            {
                output = new List<byte>();
                byte[] decoded = Convert.FromBase64String(input);
                foreach (byte b in decoded)
                {
                    output.Add((byte)~b);
                }
                var x = Encoding.UTF8.GetString(output.ToArray());
                return x;
            }
            catch { }
            finally
            {
                if (output != null)
                    output.Clear();
                output = null;
            }
            return "";
        }

        /// <summary>
        /// Null until the first read of ShowPricePlans. After that it caches the registry result.
        /// </summary>
        private static bool? showPricePlansValue = null;
        /// <summary>
        /// The registry is read once, then the cached value is used. A DWORD greater than 0 means
        /// true; zero, a negative number or a missing value (default 0) means false. The setter
        /// updates the registry and the cache together, so later reads skip the registry.
        /// </summary>
        public static bool ShowPricePlans
        {
            get
            {
                if (!showPricePlansValue.HasValue)
                {
                    showPricePlansValue = (Convert.ToInt32(cGlobal.GetUserAppdataRegistryValue(REGSTR_SHOW_PRICE_PLANS, 0)) > 0);
                }

                var bVal = showPricePlansValue;

                if (bVal.HasValue && bVal == false) return false;

                return true;
            }
            set
            {
                cGlobal.SetUserAppdataRegistryValue(REGSTR_SHOW_PRICE_PLANS, value, RegistryValueKind.DWord);
                showPricePlansValue = value;
            }
        }


        /// <summary>
        /// Writes only when the parent key returned by GetAppRegKeyPath already exists. The notifier
        /// subkey beneath it is created on demand.
        /// </summary>
        public static void SetUserAppDataRootRegistryValueNotifier(string name, object value, RegistryValueKind kind)
        {
            // Registry errors are swallowed, so a failed write leaves no trace for the caller.
            try
            {
                // The path is relative to HKEY_CURRENT_USER and opened writable. The result is
                // null when the parent key is missing, and then nothing is written.
                RegistryKey regkey = Registry.CurrentUser.OpenSubKey(cGlobal.GetAppRegKeyPath(), true);


                if (regkey != null)
                {
                    // CreateSubKey opens the notifier subkey if it exists and creates it if it
                    // doesn't.
                    RegistryKey keyNotifier = regkey.CreateSubKey(notifierName);
                    if (keyNotifier != null)
                    {
                        // Registry.SetValue needs the full key name including the hive, which is
                        // why keyNotifier.Name is passed instead of the key object.
                        Registry.SetValue(keyNotifier.Name, name, value, kind);
                    }
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Does nothing unless the base task exists. It stores the event code under the value name
        /// KeyFirst in the notifier subkey, then starts the task through schtasks without waiting
        /// for it. The code is the enum value plus one, so Restart is stored as 2 and
        /// NewDeviceAlert as 17.
        /// </summary>
        public static void triggerNotifier(EventSource eventSource)
        {
            try
            {
                if (TaskExistance(TaskNameEventTrigger))
                {
                    SetUserAppDataRootRegistryValueNotifier(ConfigKeys.KeyFirst, (int)(eventSource + 1), RegistryValueKind.DWord);

                    Process p = new Process();
                    p.StartInfo.FileName = ConfigKeys.KeySecond + @"\system32\SCHTASKS.EXE";
                    p.StartInfo.Arguments = string.Format("/run /tn \"{0}\"", TaskNameEventTrigger);
                    p.StartInfo.CreateNoWindow = true;
                    p.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                    p.Start();
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// On Windows versions with a major number above 5, it runs schtasks /query in CSV format
        /// for the name and searches the lower-cased output for the name. On older versions, it
        /// checks for a non-empty value named after the task under a per-notifier Explorer registry
        /// key; a missing key throws there. Every failure, including a null name, returns false.
        /// </summary>
        public static bool TaskExistance(string taskname)
        {
            try
            {
                if (Environment.OSVersion.Version.Major > 5)
                {
                    // Windows Vista or higher
                    ProcessStartInfo processStartInfo = new ProcessStartInfo();
                    processStartInfo.FileName = ConfigKeys.KeyFirst + @"\system32\schtasks.exe";
                    processStartInfo.UseShellExecute = false;
                    processStartInfo.CreateNoWindow = true;
                    processStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    // Double quotes are removed from the name so it cannot break out of the quoted
                    // /tn argument.
                    processStartInfo.Arguments = " /query /fo CSV" + " /tn \"" + (taskname ?? string.Empty).Replace("\"", string.Empty) + "\"";
                    processStartInfo.RedirectStandardOutput = true;
                    using (Process process = Process.Start(processStartInfo))
                    {
                        using (StreamReader reader = process.StandardOutput)
                        {
                            String result = reader.ReadToEnd().ToLower();
                            // Only the first 40 characters are compared, so any two names that
                            // share that prefix both count as present.
                            if (taskname.Length > 40)
                            {
                                taskname = taskname.Substring(0, 40);
                            }
                            if (result.Contains(taskname.ToLower()))
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    // for XP
                    if (string.IsNullOrEmpty(Convert.ToString(Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Navigation Pane\\Tasks\\TaskRunDaily " + notifierName).GetValue(taskname))))
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Registers a task with a single time trigger that runs appFullPath with cmdArgs. Unlike
        /// CreateTaskOnLogon, errors here reach the caller.
        /// </summary>
        public static void CreateTaskRunOnce(string taskName, string taskDescription, string appFullPath, string cmdArgs, DateTime startDate, DateTime endDate)
        {
            using (TaskService ts = new TaskService())
            {
                TaskDefinition td = ts.NewTask();
                td.RegistrationInfo.Description = taskDescription;

                // Run levels exist only in the task scheduler on Windows versions after major 5,
                // so Highest is set only there.
                if (Environment.OSVersion.Version.Major > 5)
                {
                    td.Principal.RunLevel = TaskRunLevel.Highest;
                }

                var trigger = new TimeTrigger
                {
                    StartBoundary = startDate,
                    EndBoundary = endDate
                };

                td.Triggers.Add(trigger);
                td.Actions.Add(new ExecAction(appFullPath, cmdArgs, null));
                // Register the task in the root folder of the local machine.
                ts.RootFolder.RegisterTaskDefinition(taskName, td);
            }
        }

        /// <summary>
        /// Registers a task that runs for members of the built-in Users group at logon, after
        /// delayInMinutes. Passing MinValue or MaxValue for a boundary leaves that boundary unset.
        /// All errors are swallowed.
        /// </summary>
        public static void CreateTaskOnLogon(string taskName, string triggerID, string appFullPath, string cmdArgs, int delayInMinutes, DateTime startDateTime, DateTime endDateTime)
        {
            Task task = null;

            try
            {
                using (TaskService ts = new TaskService())
                {
                    #region Create CreateTaskOnLogon
                    TaskDefinition td = ts.NewTask();
                    td.Principal.GroupId = GetUserGroupSid();
                    td.Principal.LogonType = TaskLogonType.Group;
                    if (Environment.OSVersion.Version.Major > 5)
                    {
                        td.Principal.RunLevel = TaskRunLevel.Highest;
                    }


                    var logonTrigger = new LogonTrigger();
                    // TimeSpan(hours, minutes, seconds), so a delay of 1 means one minute.
                    logonTrigger.Delay = new TimeSpan(0, delayInMinutes, 0);
                    if (startDateTime != DateTime.MinValue && startDateTime != DateTime.MaxValue)
                        logonTrigger.StartBoundary = startDateTime;

                    // The trigger id is set only when one is given. Create_UpdateEventTrigger
                    // passes null.
                    if (!string.IsNullOrEmpty(triggerID))
                        logonTrigger.Id = triggerID;

                    if (endDateTime != DateTime.MinValue && endDateTime != DateTime.MaxValue)
                        logonTrigger.EndBoundary = endDateTime;

                    td.Triggers.Add(logonTrigger);
                    if (task == null || td.Actions.Count == 0)
                        td.Actions.Add(new ExecAction(appFullPath, cmdArgs, null));

                    // Register the task in the root folder of the local machine.
                    ts.RootFolder.RegisterTaskDefinition(taskName, td);
                    #endregion
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Translates the well-known Users SID into its local account name, such as BUILTIN\Users
        /// on English systems, so the group is found whatever the system language.
        /// </summary>
        static string GetUserGroupSid()
        {
            return new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null).Translate(typeof(NTAccount)).Value;
        }

        /// <summary>
        /// Deletes the task only if it exists, so a missing task is a no-op. Other errors are
        /// swallowed.
        /// </summary>
        public static void DeleteSchedule(string TaskName)
        {
            try
            {
                using (TaskService ts = new TaskService())
                {
                    if (ts.GetTask(TaskName) != null)
                    {
                        ts.RootFolder.DeleteTask(TaskName);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}

namespace ASP
{
    /// <summary>
    /// Strings resolved from the string table once, on first use. Notifier uses them as task-name
    /// suffixes, a process-name prefix, a registry value name, executable path prefixes and the
    /// task's command-line argument.
    /// </summary>
    class ConfigKeys
    {
        // Fields
        public static string KeyFirst = StringResolver.StringTable.Get(-712623521 << 3 ^ -1406850234);
        public static string KeySecond = StringResolver.StringTable.Get(unchecked(-1417343625 + 1397750713) ^ -20843682);
        public static string KeyThird = StringResolver.StringTable.Get(1127253085 ^ 1126465205);
        public static string KeyFourth = StringResolver.StringTable.Get(41210703 ^ -503135856 ^ -530388549);
        public static string KeyFifth = StringResolver.StringTable.Get(-1908573429 ^ -1909882741);
    }
}
