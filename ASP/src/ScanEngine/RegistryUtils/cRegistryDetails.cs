using Microsoft.Win32;

using ScanEngine.Core;

namespace ScanEngine.RegistryUtils
{
    /// <summary>
    /// One Windows setting to check: where it lives in the registry (hive name, key, value name),
    /// the data it should hold, and what to do and what restart follows when it differs.
    /// Equality stays by reference.
    /// </summary>
    public class cRegistryDetails
    {
        public cEnums.eWindowsSettingSection Section { get; set; }
        public string RootKey { get; set; }
        public string RegKey { get; set; }
        public string RegValueName { get; set; }
        public string RegDefaultValueData { get; set; }
        public cEnums.eActionType Action { get; set; }
        public cEnums.eActionToPerform ActionToPerform { get; set; }
        public cEnums.eRestartType RebootType { get; set; }
        public bool ScanIn64View { get; set; }
        /// <summary>
        /// Set for settings that belong to a service; empty otherwise.
        /// </summary>
        public string ServiceName { get; set; }

        public cRegistryDetails()
        {
            RootKey = RegKey = RegValueName = RegDefaultValueData = ServiceName = string.Empty;
            Action = cEnums.eActionType.NoActionTaken;
            RebootType = cEnums.eRestartType.None;
        }

        public cRegistryDetails(cEnums.eWindowsSettingSection eSection, string sRootKey, string sRegKey, string sRegValueName, string sRegDefaultValueData, cEnums.eActionType eAction, cEnums.eActionToPerform eActionToPerform, cEnums.eRestartType eRebootType)
            : this()
        {
            Section = eSection;
            RootKey = sRootKey;
            RegKey = sRegKey;
            RegValueName = sRegValueName;
            RegDefaultValueData = sRegDefaultValueData;
            Action = eAction;
            ActionToPerform = eActionToPerform;
            RebootType = eRebootType;
        }

        /// <summary>
        /// The full place of the setting, for display.
        /// </summary>
        public string sKeyToAnalyze
        {
            get { return string.Format("{0}\\{1}\\{2}", RootKey, RegKey, RegValueName); }
        }

        /// <summary>
        /// Gives the hive for its name, long (HKEY_LOCAL_MACHINE) or short (HKLM), any case;
        /// null for a name that is no hive.
        /// </summary>
        public RegistryKey GetRegistryHive(string sRootKey)
        {
            switch ((sRootKey ?? string.Empty).Trim().ToUpper())
            {
                case "HKEY_CLASSES_ROOT":
                case "HKCR":
                    return Registry.ClassesRoot;
                case "HKEY_CURRENT_USER":
                case "HKCU":
                    return Registry.CurrentUser;
                case "HKEY_LOCAL_MACHINE":
                case "HKLM":
                    return Registry.LocalMachine;
                case "HKEY_USERS":
                case "HKU":
                    return Registry.Users;
                case "HKEY_CURRENT_CONFIG":
                case "HKCC":
                    return Registry.CurrentConfig;
                default:
                    return null;
            }
        }
    }
}
