/*
 * Builds a static, process-wide list of registry locations tied to Windows features such as Task
 * Manager, registry tools, the command prompt, Explorer views and Internet Explorer restrictions.
 * Each entry is tagged with a section, a hive name, a key path, an action to perform and a restart
 * type. FillRegistryDetails picks one of two hard-coded sets by the operating system's major
 * version. It appends each entry through the shared oRegDetails field, all but the App Paths entry
 * as current-user and local-machine twins. It then copies every current-user entry to the .DEFAULT
 * profile under HKEY_USERS and appends those copies last, and adds nothing while
 * bLoadWindowsSettings is false.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;

using ScanEngine.Core;
#endregion

namespace ScanEngine.RegistryUtils
{
    /// <summary>
    /// This class is used for fixing missing windows sections like IE, DeskTop, Task Manager...etc.
    /// </summary>
    public class cRegistrySections
    {
        /// <summary>
        /// These static members are shared by the whole process, not held per instance.
        /// </summary>
        public static string MalwareName_For_WindowsSettings;
        /// <summary>
        /// Like MalwareName_For_WindowsSettings, this starts as an empty string in the static
        /// constructor, and FillRegistryDetails neither reads nor sets it; being public and static,
        /// it can be assigned from anywhere in the process, and every reader sees the same value.
        /// </summary>
        public static string MalwareCategory_For_WindowsSettings;
        /// <summary>
        /// The output of FillRegistryDetails: the entries of the version branch taken, in the order
        /// they are built, followed by the .DEFAULT copies of the current-user entries. Because it
        /// is public and static, any code can change it between calls, and whatever it already
        /// holds when FillRegistryDetails starts is scanned by the copy loop too, so current-user
        /// entries put there beforehand also get .DEFAULT copies.
        /// </summary>
        public static List<cRegistryDetails> lstRegDetails;
        /// <summary>
        /// lstErrorRegDetails is only initialised here. FillRegistryDetails never fills it.
        /// </summary>
        public static List<cRegistryDetails> lstErrorRegDetails;
        /// <summary>
        /// A scratch reference used while building entries: each new cRegistryDetails is assigned
        /// here, given any extra properties such as ServiceName or ScanIn64View, and then added to
        /// lstRegDetails before the next entry replaces it.
        /// </summary>
        public static cRegistryDetails oRegDetails;
        /// <summary>
        /// Gates FillRegistryDetails: when false the method returns without touching the list. It
        /// is public, so code can set it to false to skip loading, and this class itself never
        /// changes it after the static constructor.
        /// </summary>
        public static bool bLoadWindowsSettings;

        /// <summary>
        /// The static constructor makes both lists empty and non-null before first use, and turns
        /// loading on by default.
        /// </summary>
        static cRegistrySections()
        {
            // Both label fields start as empty strings rather than null.
            MalwareName_For_WindowsSettings = string.Empty;
            MalwareCategory_For_WindowsSettings = string.Empty;
            // Creating the lists here lets FillRegistryDetails call Add and AddRange on
            // lstRegDetails with no null check, as long as no code has assigned null to the public
            // field in between.
            lstRegDetails = new List<cRegistryDetails>();
            lstErrorRegDetails = new List<cRegistryDetails>();
            // oRegDetails stays null until FillRegistryDetails builds its first entry, so reading
            // it before any call, or after a call made with loading turned off, gives null.
            oRegDetails = null;
            // With the flag true by default, the first call to FillRegistryDetails fills the list
            // unless some code turns the flag off beforehand.
            bLoadWindowsSettings = true;
        }

        /// <summary>
        /// Every field of this class is static and FillRegistryDetails is static, so an instance
        /// holds no state of its own and is not needed to build the list.
        /// </summary>
        public cRegistrySections()
        {
        }

        /// <summary>
        /// Builds the static list of registry policy locations to check. Each entry has a section,
        /// root hive name, key path, value name, default data, action state, action to perform and
        /// restart type.
        /// </summary>
        public static void FillRegistryDetails()
        {
            // Each call appends to lstRegDetails and nothing here clears it, so calling this twice
            // while the flag stays true adds every entry again. Nothing in this method changes the
            // flag.
            if (cRegistrySections.bLoadWindowsSettings)
            {
                // Major version 6 and above takes this branch, and everything older takes the else
                // branch. The two lists differ in some sections and restart types, so edit the
                // right branch.
                if (Environment.OSVersion.Version.Major >= 6)
                {
                    // oRegDetails is one shared static reused for every entry. After this method
                    // returns, it holds the last entry built in the branch taken, not the last one
                    // added to the list.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Folder_Option, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    // The Add must follow the construction and any property settings of the same
                    // entry, because the next line points oRegDetails at a new object; a
                    // ServiceName or ScanIn64View set after that would land on the next entry
                    // instead.
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    // Twin of the entry above: same section, key path, action and restart type,
                    // differing only in the hive name, so the same setting is checked both per
                    // user and machine-wide. Most pairs list the current-user entry first; the
                    // Window_Update, Window_Security_Center and Internet_Connection_Sharing pairs
                    // list the local-machine entry first.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Folder_Option, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);

                    // Every entry in both branches passes string.Empty as the value name, so pairs
                    // that share a key path, like Registry_Tools and Task_Manager under
                    // Policies\System, differ in this list only by their section and, for some,
                    // their restart type.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Registry_Tools, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\System", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    // Registry_Tools and Task_Manager take restart type None, unlike most of the
                    // Policies\Explorer pairs around them, so these entries carry neither a
                    // log-off nor a restart request.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Registry_Tools, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\System", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);

                    // Same key path, action and restart type as the Registry_Tools pair above;
                    // only the section differs. The No_Display pair further down also uses this
                    // Policies\System key but asks for a log-off in this branch.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Task_Manager, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\System", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Task_Manager, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\System", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);

                    // Policies\Explorer under CurrentVersion is the most shared key in the list:
                    // in this branch eleven sections use it (Folder_Option, Run_Command,
                    // No_Search, Control_Pannel, Shut_Down_Command, Task_Bar_Contex_Menu,
                    // Loggoff_Command, Start_Menu_Loggof, No_Windows_Update, Hidden_Drives and
                    // Restricted_Drives), giving 22 entries; the older-version branch adds
                    // Show_Desktop_Icon and Settings_Folder for 26.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Run_Command, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Run_Command, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);

                    // No_Search matches Run_Command in key, action and restart type, so within
                    // this list the two pairs can be told apart only by section.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.No_Search, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.No_Search, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);

                    // In this branch No_Display asks for a log-off, while the older-version branch
                    // gives the same pair a restart type of None, so a change to one branch's
                    // restart type here is not mirrored in the other.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.No_Display, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\System", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.No_Display, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\System", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);

                    // Entries with a ServiceName name the Windows service tied to the setting.
                    // This pairs with the Restart restart type.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Window_Update, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Policies\\Microsoft\\Windows\\WindowsUpdate\\AU", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.Restart);
                    // ServiceName is set between construction and Add, so the listed entry carries
                    // it; the service name is passed as plain text and nothing here checks that
                    // such a service exists.
                    cRegistrySections.oRegDetails.ServiceName = "wuauserv";
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    // The current-user twin also gets Restart and the same service name, so both
                    // hives of this setting point at the one service; its .DEFAULT copy later
                    // takes RebootType from this entry but not ServiceName.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Window_Update, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Policies\\Microsoft\\Windows\\WindowsUpdate\\AU", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.Restart);
                    cRegistrySections.oRegDetails.ServiceName = "wuauserv";
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);

                    // IE_Closing and IE_Internet_Option share the key
                    // Software\Policies\Microsoft\Internet Explorer\Restrictions, whereas
                    // IE_Address_Bar below uses Software\Microsoft\Internet Explorer\Restrictions
                    // without the Policies level, so the three IE sections are not all read from
                    // one key.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.IE_Closing, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Policies\\Microsoft\\Internet Explorer\\Restrictions", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.IE_Closing, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Policies\\Microsoft\\Internet Explorer\\Restrictions", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);

                    // Same key, action and restart type as the IE_Closing pair; only the section
                    // differs.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.IE_Internet_Option, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Policies\\Microsoft\\Internet Explorer\\Restrictions", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.IE_Internet_Option, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Policies\\Microsoft\\Internet Explorer\\Restrictions", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);

                    // This path lacks the Policies segment used by the two IE pairs above. Here
                    // the restart type is LogOff, while the older-version branch gives this pair
                    // None.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.IE_Address_Bar, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Internet Explorer\\Restrictions", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.IE_Address_Bar, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Internet Explorer\\Restrictions", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);

                    // CMD_Prompt reads Software\Policies\Microsoft\Windows\System, a different key
                    // from the Software\Microsoft\Windows\CurrentVersion\Policies\System used by
                    // Registry_Tools and Task_Manager, despite the similar ending.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.CMD_Prompt, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Policies\\Microsoft\\Windows\\System", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    // The local-machine twin uses the same path under the machine hive; both
                    // CMD_Prompt twins have restart type None in both branches.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.CMD_Prompt, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Policies\\Microsoft\\Windows\\System", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);

                    // Control_Pannel joins the Policies\Explorer group with a LogOff restart, the
                    // same in both branches.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Control_Pannel, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Control_Pannel, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);

                    // The Explorer\Advanced pairs start here. Unlike the policy keys above, this
                    // is a CurrentVersion\Explorer key, and every entry reading it asks for no
                    // restart except, in the older-version branch, the Hidden_File_Folder_Missing
                    // local-machine entry.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Hidden_File_Check, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    // ScanIn64View is set on the Explorer\Advanced entries and the App Paths
                    // entry, which marks them to be read in the 64-bit registry view.
                    cRegistrySections.oRegDetails.ScanIn64View = true;
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    // ScanIn64View is set again on the twin because the flag belongs to each entry
                    // object, and oRegDetails now points at a fresh one.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Hidden_File_Check, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.oRegDetails.ScanIn64View = true;
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);

                    // Same key, action, restart type and 64-bit flag as Hidden_File_Check; the
                    // section is the only difference.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.System_Files_Check, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.oRegDetails.ScanIn64View = true;
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.System_Files_Check, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.oRegDetails.ScanIn64View = true;
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);

                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Show_All_Files_Check, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.oRegDetails.ScanIn64View = true;
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Show_All_Files_Check, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.oRegDetails.ScanIn64View = true;
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);

                    // File_Extensions_Check closes the run of Explorer\Advanced pairs here;
                    // Hidden_File_Folder_Missing, further down, reads the same key again.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.File_Extensions_Check, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.oRegDetails.ScanIn64View = true;
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.File_Extensions_Check, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.oRegDetails.ScanIn64View = true;
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);

                    // Shut_Down_Command, Task_Bar_Contex_Menu and Start_Menu_Loggof take LogOff,
                    // while Loggoff_Command between them takes None, although all four read
                    // Policies\Explorer; the older-version branch keeps the same split.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Shut_Down_Command, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Shut_Down_Command, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);

                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Task_Bar_Contex_Menu, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Task_Bar_Contex_Menu, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);

                    // Loggoff_Command is the one pair in this run of Policies\Explorer entries
                    // with restart type None.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Loggoff_Command, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Loggoff_Command, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);

                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Start_Menu_Loggof, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Start_Menu_Loggof, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);

                    // Add_Remove_Program is the only section reading Policies\Uninstall. Its
                    // restart type is LogOff here but None in the older-version branch.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Add_Remove_Program, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Uninstall", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Add_Remove_Program, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Uninstall", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);

                    // No_Windows_Update reads Policies\Explorer with no service name and no
                    // restart, unlike Window_Update, which reads WindowsUpdate\AU, names a service
                    // and asks for a full restart.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.No_Windows_Update, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.No_Windows_Update, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);

                    // Hidden_Drives and Restricted_Drives both read Policies\Explorer with LogOff,
                    // and both pairs are identical in the two branches.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Hidden_Drives, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Hidden_Drives, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);

                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Restricted_Drives, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Restricted_Drives, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);

                    // This entry points at a service parameters key under SYSTEM\CurrentControlSet
                    // and asks for a full restart with the SharedAccess service named.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Window_Security_Center, Microsoft.Win32.Registry.LocalMachine.ToString(), "SYSTEM\\CurrentControlSet\\Services\\SharedAccess\\Parameters\\FirewallPolicy\\PublicProfile", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.Restart);
                    cRegistrySections.oRegDetails.ServiceName = "SharedAccess";
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);

                    // The current-user twin keeps the same SYSTEM key path and service name but
                    // asks for no restart in this branch; the older-version branch gives its twin
                    // Restart.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Window_Security_Center, Microsoft.Win32.Registry.CurrentUser.ToString(), "SYSTEM\\CurrentControlSet\\Services\\SharedAccess\\Parameters\\FirewallPolicy\\PublicProfile", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.oRegDetails.ServiceName = "SharedAccess";
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);

                    // Hidden_File_Folder_Missing reads the same Explorer\Advanced key as
                    // Hidden_File_Check, but it is the only section whose two twins use different
                    // actions to perform.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Hidden_File_Folder_Missing, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.oRegDetails.ScanIn64View = true;
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    // This local-machine entry uses AddValue while its current-user twin uses
                    // ChangeValue.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Hidden_File_Folder_Missing, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.AddValue, cEnums.eRestartType.None);
                    cRegistrySections.oRegDetails.ScanIn64View = true;
                    // Adding this entry ends the unconditional pairs of this branch; only the App
                    // Paths entry below can still be added, and only when the minor-version test
                    // passes.
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);

                    // This passes for version numbers 6.0 and 6.1 but not 6.2 or 6.3, so the
                    // Internet Explorer App Paths entry is only added on those releases within
                    // this branch. A reported major version of 10 with minor 0 or 1 would also
                    // pass.
                    if (Environment.OSVersion.Version.Major > 5 && Environment.OSVersion.Version.Minor < 2)
                    {
                        // Starts empty and is always overwritten by one of the two assignments
                        // below, so the empty value never reaches the entry.
                        string sIeXploreLocation = string.Empty;
                        // On a 64-bit platform the 32-bit Program Files folder is used for the
                        // expected iexplore.exe path. The path is lowercased, so any comparison
                        // against it should lowercase the registry data too.
                        if (cWin32APIs.GetPlatform() == cEnums.Platform.X64)
                            sIeXploreLocation = Path.Combine(cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_PROGRAM_FILESX86), "Internet Explorer\\iexplore.exe").ToLower();
                        else
                            sIeXploreLocation = Path.Combine(cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_PROGRAM_FILES), "Internet Explorer\\iexplore.exe").ToLower();
                        // Unlike the other entries, this one carries default value data: the
                        // expected iexplore.exe path built above.
                        cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.No_Internet_Explorer, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\App Paths\\Iexplore.exe", string.Empty, sIeXploreLocation, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                        cRegistrySections.oRegDetails.ScanIn64View = true;
                        // When the minor-version test fails, this branch ends with 52 entries
                        // before the .DEFAULT copies; with the test passing it ends with 53.
                        cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    }
                }
                else
                {
                    // Used when the major version is below 6. The first five pairs match the newer
                    // branch entry for entry; differences start with restart types further down
                    // and with three sections found only in this branch.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Folder_Option, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Folder_Option, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    // Registry_Tools and Task_Manager here match their newer-branch entries
                    // exactly, including restart type None.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Registry_Tools, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\System", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Registry_Tools, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\System", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Task_Manager, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\System", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Task_Manager, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\System", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Run_Command, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Run_Command, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.No_Search, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.No_Search, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    // Here No_Display uses restart type None, where the newer-version branch uses
                    // LogOff.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.No_Display, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\System", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.No_Display, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\System", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    // The Window_Update pair is the same as in the newer branch: local machine
                    // first, both twins with Restart and the same service name.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Window_Update, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Policies\\Microsoft\\Windows\\WindowsUpdate\\AU", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.Restart);
                    cRegistrySections.oRegDetails.ServiceName = "wuauserv";
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Window_Update, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Policies\\Microsoft\\Windows\\WindowsUpdate\\AU", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.Restart);
                    cRegistrySections.oRegDetails.ServiceName = "wuauserv";
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    // The IE_Closing and IE_Internet_Option pairs keep LogOff in this branch, as
                    // in the newer one.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.IE_Closing, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Policies\\Microsoft\\Internet Explorer\\Restrictions", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.IE_Closing, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Policies\\Microsoft\\Internet Explorer\\Restrictions", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.IE_Internet_Option, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Policies\\Microsoft\\Internet Explorer\\Restrictions", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.IE_Internet_Option, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Policies\\Microsoft\\Internet Explorer\\Restrictions", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    // IE_Address_Bar uses restart type None in this branch, where the newer branch
                    // uses LogOff; the key path is the same in both.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.IE_Address_Bar, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Internet Explorer\\Restrictions", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.IE_Address_Bar, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Internet Explorer\\Restrictions", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    // CMD_Prompt matches the newer branch: Policies\Microsoft\Windows\System with
                    // no restart.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.CMD_Prompt, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Policies\\Microsoft\\Windows\\System", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.CMD_Prompt, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Policies\\Microsoft\\Windows\\System", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Control_Pannel, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Control_Pannel, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    // The Explorer\Advanced pairs here carry ScanIn64View on both twins, as in the
                    // newer branch.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Hidden_File_Check, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.oRegDetails.ScanIn64View = true;
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Hidden_File_Check, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.oRegDetails.ScanIn64View = true;
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.System_Files_Check, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.oRegDetails.ScanIn64View = true;
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.System_Files_Check, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.oRegDetails.ScanIn64View = true;
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Show_All_Files_Check, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.oRegDetails.ScanIn64View = true;
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Show_All_Files_Check, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.oRegDetails.ScanIn64View = true;
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    // Show_Desktop_Icon appears only in this branch, as a Policies\Explorer pair
                    // with no restart, and it sits between Show_All_Files_Check and
                    // File_Extensions_Check.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Show_Desktop_Icon, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Show_Desktop_Icon, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.File_Extensions_Check, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.oRegDetails.ScanIn64View = true;
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.File_Extensions_Check, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.oRegDetails.ScanIn64View = true;
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    // Shut_Down_Command matches the newer branch; Settings_Folder, found only in
                    // this branch, follows it.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Shut_Down_Command, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Shut_Down_Command, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    // Settings_Folder is a Policies\Explorer pair with LogOff, present only when
                    // the major version is below 6.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Settings_Folder, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Settings_Folder, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Task_Bar_Contex_Menu, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Task_Bar_Contex_Menu, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    // As in the newer branch, Loggoff_Command asks for no restart while its
                    // neighbours ask for a log-off.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Loggoff_Command, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Loggoff_Command, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Start_Menu_Loggof, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Start_Menu_Loggof, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    // Add_Remove_Program uses None here, against LogOff in the newer branch.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Add_Remove_Program, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Uninstall", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Add_Remove_Program, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Uninstall", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    // No_Windows_Update matches the newer branch, with restart None and no service
                    // name.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.No_Windows_Update, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.No_Windows_Update, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Hidden_Drives, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Hidden_Drives, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Restricted_Drives, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Restricted_Drives, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.LogOff);
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    // This key path begins with a backslash, unlike the other paths in the list.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Internet_Connection_Sharing, Microsoft.Win32.Registry.LocalMachine.ToString(), "\\Software\\Microsoft\\Windows\\CurrentVersion\\SharedAccess", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.Restart);
                    // Internet_Connection_Sharing exists only in this branch; both twins ask for a
                    // full restart and name the same service as the Window_Security_Center pair
                    // below.
                    cRegistrySections.oRegDetails.ServiceName = "SharedAccess";
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Internet_Connection_Sharing, Microsoft.Win32.Registry.CurrentUser.ToString(), "\\Software\\Microsoft\\Windows\\CurrentVersion\\SharedAccess", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.Restart);
                    cRegistrySections.oRegDetails.ServiceName = "SharedAccess";
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    // This Window_Security_Center local-machine entry matches the one in the newer
                    // branch.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Window_Security_Center, Microsoft.Win32.Registry.LocalMachine.ToString(), "SYSTEM\\CurrentControlSet\\Services\\SharedAccess\\Parameters\\FirewallPolicy\\PublicProfile", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.Restart);
                    cRegistrySections.oRegDetails.ServiceName = "SharedAccess";
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    // In this branch the current-user twin also asks for Restart, where the newer
                    // branch asks for none.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Window_Security_Center, Microsoft.Win32.Registry.CurrentUser.ToString(), "SYSTEM\\CurrentControlSet\\Services\\SharedAccess\\Parameters\\FirewallPolicy\\PublicProfile", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.Restart);
                    cRegistrySections.oRegDetails.ServiceName = "SharedAccess";
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    // The Hidden_File_Folder_Missing current-user twin uses ChangeValue and no
                    // restart, the same as in the newer branch.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Hidden_File_Folder_Missing, Microsoft.Win32.Registry.CurrentUser.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.oRegDetails.ScanIn64View = true;
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                    // In this branch the local-machine twin asks for a full restart, while in the
                    // other branch it asks for none.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.Hidden_File_Folder_Missing, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced", string.Empty, string.Empty, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.AddValue, cEnums.eRestartType.Restart);
                    cRegistrySections.oRegDetails.ScanIn64View = true;
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);

                    // Builds the expected iexplore.exe path the same way as the newer-version
                    // branch, but here without a version check.
                    string str = string.Empty;
                    // The platform test and path building repeat those in the newer-version
                    // branch, so a change to how the expected path is built has to be made in both
                    // places.
                    if (cWin32APIs.GetPlatform() == cEnums.Platform.X64)
                        str = Path.Combine(cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_PROGRAM_FILESX86), "Internet Explorer\\iexplore.exe").ToLower();
                    else
                        str = Path.Combine(cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_PROGRAM_FILES), "Internet Explorer\\iexplore.exe").ToLower();
                    // In this branch the App Paths entry is added with no minor-version test, so
                    // every run with a major version below 6 gets it.
                    cRegistrySections.oRegDetails = new cRegistryDetails(cEnums.eWindowsSettingSection.No_Internet_Explorer, Microsoft.Win32.Registry.LocalMachine.ToString(), "Software\\Microsoft\\Windows\\CurrentVersion\\App Paths\\Iexplore.exe", string.Empty, str, cEnums.eActionType.NoActionTaken, cEnums.eActionToPerform.ChangeValue, cEnums.eRestartType.None);
                    cRegistrySections.oRegDetails.ScanIn64View = true;
                    // Last entry of this branch; with it the branch contributes 59 entries before
                    // the .DEFAULT copies are made.
                    cRegistrySections.lstRegDetails.Add(cRegistrySections.oRegDetails);
                }
                // Holds the .DEFAULT user copies of the current-user entries.
                List<cRegistryDetails> cRegistryDetailsList = new List<cRegistryDetails>();


                // Copies are gathered in a separate list and appended after the loop, because
                // adding to lstRegDetails while enumerating it would throw
                // InvalidOperationException.
                foreach (cRegistryDetails item in lstRegDetails)
                {
                    // Only entries whose RootKey matches this text are copied. Both sides are
                    // lowercased, so the match ignores case.
                    if (item.RootKey.ToLower() == Microsoft.Win32.Registry.CurrentUser.ToString().ToLower())
                    {
                        // The copy points at the .DEFAULT subkey under HKEY_USERS with the same
                        // relative path, so the setting is also checked for the default user
                        // profile.
                        cRegistryDetails regDetails = new cRegistryDetails();
                        // The HKEY_USERS root means a copy never passes the current-user test, so
                        // on a later call the loop skips these copies and copies only current-user
                        // entries.
                        regDetails.RootKey = Microsoft.Win32.Registry.Users.ToString();
                        // Worked example: the key
                        // Software\Microsoft\Windows\CurrentVersion\Policies\Explorer becomes
                        // .DEFAULT\Software\Microsoft\Windows\CurrentVersion\Policies\Explorer
                        // under the Users root.
                        regDetails.RegKey = @".DEFAULT\" + item.RegKey;
                        // The value name is carried over as is; for every current-user entry built
                        // above it is an empty string.
                        regDetails.RegValueName = item.RegValueName;
                        // Default data is carried over too; every current-user entry above passes
                        // an empty string for it, since the App Paths entry with real data is
                        // local-machine only.
                        regDetails.RegDefaultValueData = item.RegDefaultValueData;
                        // Copies always use ChangeValue, even when the source entry uses AddValue.
                        // ScanIn64View and ServiceName are not copied, so the copies keep whatever
                        // defaults the parameterless constructor gives.
                        regDetails.ActionToPerform = cEnums.eActionToPerform.ChangeValue;
                        // RebootType, Section and Action are read from the source entry's
                        // properties, so a copy of a current-user entry keeps that entry's restart
                        // type, section and action state.
                        regDetails.RebootType = item.RebootType;
                        regDetails.Section = item.Section;
                        regDetails.Action = item.Action;

                        cRegistryDetailsList.Add(regDetails);
                    }
                }

                // The copies go after all the original entries, so the list order is every
                // generated entry first, then the .DEFAULT copies.
                lstRegDetails.AddRange(cRegistryDetailsList);
            }
        }
    }
}
