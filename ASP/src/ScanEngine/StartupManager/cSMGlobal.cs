/*
 * Holds the startup manager's shared settings and helpers: enums that describe a startup entry, a
 * record type for one entry, and static paths, hive indexes and registry key lists. The static
 * constructor fills all of these once, before the class is first used. The log, registry and
 * backup paths all start with the same company\product folder pair, built from a fixed company
 * string and the assembly's product attribute. Some enum members carry Description attributes that
 * supply display text: GetEnumDescription turns a value into that text, and
 * GetEnumValueFromDescription turns text back into a value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace ScanEngine.StartupManager
{
    public static class cSMGlobal
    {
        public enum ePlatform
        {
            X86,
            X64,
            Unknown
        }

        public enum eResult
        {
            FAIL,
            SUCCESS,
            ITEMEXISTS,
            ITEMNOTEXISTS
        }

        /// <summary>
        /// Disabled is 0, so a new STARTUP_PROGRAM starts with Status Disabled unless it is set.
        /// </summary>
        public enum eCurrentStatus
        {
            Disabled,
            Enabled = 1
        }

        /// <summary>
        /// GetEnumDescription gives "Good" for Clean, so the reverse lookup only finds Clean when
        /// given "Good", never "Clean".
        /// </summary>
        public enum eScanStatus
        {
            [Description("Not Scanned")]
            NotScanned = 0,

            [Description("Infected")]
            Infected,

            [Description("Good")]
            Clean
        }

        public enum eUserType
        {
            CurrentUser,
            AllUsers
        }

        /// <summary>
        /// Unknown is 0, so it is also what GetEnumValueFromDescription returns for this enum when
        /// no text matches.
        /// </summary>
        public enum eFilePlateform
        {
            [Description("")]
            Unknown = 0,

            [Description("32 bit")]
            X86 = 1,

            [Description("64 bit")]
            X64 = 2
        }

        public enum eStartType
        {
            Run,
            RunOnce
        }

        public enum eScheduleLocation
        {
            Unknown,
            Registry,
            TaskScheduler,
            Path
        }

        public static string LogPath;
        public static string LogFileName;
        public static cLogger oLogger;
        public static string XMLLogFileName;
        public static ePlatform Plateform;

        /// <summary>
        /// These are small indexes from 0 to 3, not Win32 handle values. They are set in the static
        /// constructor rather than declared const, so they stay writable. GetRegistryHive maps hive
        /// names onto them, and STARTUP_PROGRAM.RegistryHive stores them.
        /// </summary>
        public static int DEFAULT;
        public static int HKEY_LOCAL_MACHINE;
        public static int HKEY_CURRENT_USER;
        public static int HKEY_USERS;

        /// <summary>
        /// strHKCU is built as the six strHKLM entries followed by the three strHKLMWOW entries, in
        /// the same order.
        /// </summary>
        public static string[] strHKLM;
        public static string[] strHKLMWOW;
        public static string[] strHKCU;
        public static string sRegistryPath;
        public static string sBackupsStartupFilesPath;

        /// <summary>
        /// Splits a command line: group 1 is an optional opening quote, group 2 the program path
        /// up to its executable extension, which must be followed by the closing quote, a space,
        /// a comma or the end.
        /// </summary>
        public static string strRegExpCommandLine = @"^\s*(""?)(.+?\.(?:exe|com|bat|cmd|scr|pif|dll|vbs|js|lnk))\1(?:\s|,|$)";

        /// <summary>
        /// Runs once, before the first use of any member. Each path below calls
        /// GetProductNameFromDesc, which reads attributes[0]. If the assembly has no
        /// AssemblyProductAttribute, that read throws here, and every later access to the class
        /// fails with TypeInitializationException.
        /// </summary>
        static cSMGlobal()
        {
            // Gives ApplicationData\company\product, for example
            // ...\AppData\Roaming\<company>\<product>. Nothing here creates the folder.
            LogPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                        Path.Combine(GetCompanyName(), GetProductNameFromDesc()));

            LogFileName = "ClamWinPortableLogStartupManager.txt";
            oLogger = new cLogger();
            XMLLogFileName = "ClamWinPortable_StartupManager.xml";
            Plateform = cSMUtils.GetPlatform();

            DEFAULT = 0;
            HKEY_LOCAL_MACHINE = 1;
            HKEY_CURRENT_USER = 2;
            HKEY_USERS = 3;

            strHKLM = new string[]{
                                CLSID.strCLSID,
                                CLSID.strSharedTaskScheduler,
                                CLSID.strExplorerShellExecuteHooks,
                                CLSID.strExplorerBrowserHelperObjects,
                                CLSID.strExplorerShellExecuteHooksWOW,
                                @"SYSTEM\CurrentControlSet\Control\Session Manager\KnownDLLs"};

            strHKLMWOW = new string[]{
                                CLSID.strCLSIDWOW,
                                CLSID.strExplorerShellExecuteHooksWOW,
                                CLSID.strExplorerBrowserHelperObjectsWOW};

            strHKCU = new string[]{
                                CLSID.strCLSID,
                                CLSID.strSharedTaskScheduler,
                                CLSID.strExplorerShellExecuteHooks,
                                CLSID.strExplorerBrowserHelperObjects,
                                CLSID.strExplorerShellExecuteHooksWOW,
                                @"SYSTEM\CurrentControlSet\Control\Session Manager\KnownDLLs",
                                CLSID.strCLSIDWOW,
                                CLSID.strExplorerShellExecuteHooksWOW,
                                CLSID.strExplorerBrowserHelperObjectsWOW};

            // Path.Combine joins with the system separator, which on Windows is the backslash that
            // registry paths use. The result is strSoftware\company\product\strStartupManager.
            sRegistryPath = Path.Combine(Path.Combine(CLSID.strSoftware,
                                    Path.Combine(GetCompanyName(), GetProductNameFromDesc())),
                                    CLSID.strStartupManager);

            // This path is relative and has no drive or root. Callers must combine it with a base
            // folder. Its separators are the system's, as in the folder names read back from disk.
            sBackupsStartupFilesPath = Path.Combine(Path.Combine(GetCompanyName(), GetProductNameFromDesc()),
                                        Path.Combine("SM", "Backups"));
        }

        /// <summary>
		/// Get enum description
		/// </summary>
		/// <param name="eValue">Enum</param>
		/// <returns></returns>
		public static string GetEnumDescription(Enum eValue)
		{
            // GetField looks the member up by the name ToString returns, so the value must be a
            // single named member of its enum.
            DescriptionAttribute[] attributes = (DescriptionAttribute[])eValue.GetType().
                GetField(eValue.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
            // The first Description wins; without one, the member name is returned. For example,
            // eFilePlateform.X64 gives "64 bit" and eCurrentStatus.Enabled gives "Enabled".
            if (attributes != null && attributes.Length > 0)
            {
                return attributes[0].Description;
            }
            else
            {
                return eValue.ToString();
            }
		}

        /// <summary>
        /// Get enum from descrition 
        /// </summary>
        /// <param name="sDescription">description</param>
        /// <returns>Enum type</returns>
        public static T GetEnumValueFromDescription<T>(string sDescription)
        {
            Type type = typeof(T);

            // Walks the type's public fields in order. A field that has a Description is matched
            // only on that text, and a field without one only on its name. Both comparisons are
            // exact and case-sensitive.
            foreach (var field in type.GetFields())
            {
                var attributeDesc = Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) as DescriptionAttribute;
                if (attributeDesc != null)
                {
                    if (attributeDesc.Description == sDescription)
                        return (T)field.GetValue(null);
                }
                else
                {
                    if (field.Name == sDescription)
                        return (T)field.GetValue(null);
                }
            }

            // When nothing matches, the result is the zero value of T. For eScanStatus that is
            // NotScanned, so an unknown text cannot be told apart from a real match on "Not
            // Scanned".
            return default(T);
        }

        /// <summary>
        /// Get HIVE key from sting.
        /// Used while converting registry path from string mode to HIVE.
        /// </summary>
        /// <param name="sRegistryHive">Registry path as stirng</param>
        /// <returns>hive index</returns>
        public static int GetRegistryHive(string sRegistryHive)
        {
            // Only these two full names, in exact case, are recognised. Short forms such as
            // "HKLM", lower case and every other hive name give DEFAULT (0).
            if (sRegistryHive == "HKEY_LOCAL_MACHINE")
            {
                return HKEY_LOCAL_MACHINE;
            }
            else if (sRegistryHive == "HKEY_CURRENT_USER")
            {
                return HKEY_CURRENT_USER;
            }

            return DEFAULT;
        }

        #region "Assembly Attribute Accessors"

        public static string GetCompanyName()
        {
            return "ClamWin Portable";
        }

        public static string GetSysCompanyName()
        {
            return "ClamAV";
        }

        /// <summary>
        /// Used to get assembly description
        /// </summary>
        /// <returns></returns>
        public static string GetProductName()
        {
            // Returns the assembly's AssemblyDescription text, not its product attribute. Indexing
            // [0] throws if that attribute is absent.
            object[] attributes = Assembly.GetExecutingAssembly().
                                  GetCustomAttributes(typeof(AssemblyDescriptionAttribute), true);
            return ((AssemblyDescriptionAttribute)attributes[0]).Description;
        }

        /// <summary>
        /// Returns assembly file version as stirng
        /// </summary>
        /// <returns></returns>
        public static string GetApplicationVersion()
        {
            // Returns the AssemblyFileVersion text exactly as written in the attribute, with no
            // parsing into a Version.
            string sVersion = ((System.Reflection.AssemblyFileVersionAttribute)System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyFileVersionAttribute), true)[0]).Version;

            return sVersion;
        }

        public static string GetProductNameFromDesc()
        {
            object[] attributes = Assembly.GetExecutingAssembly().
                                  GetCustomAttributes(typeof(AssemblyProductAttribute), true);
            // Returns the AssemblyProduct text. The static constructor uses it as the second
            // folder name in every path it builds.
            return ((AssemblyProductAttribute)attributes[0]).Product;
        }

        public static string GetCopyrightDetails()
        {
            object[] attributes = Assembly.GetExecutingAssembly().
                                  GetCustomAttributes(typeof(AssemblyCopyrightAttribute), true);
            return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
        }

        public static string GetSysCopyrightDetails()
        {
            object[] attributes = Assembly.GetExecutingAssembly().
                                  GetCustomAttributes(typeof(AssemblyCopyrightAttribute), true);
            return ((AssemblyCopyrightAttribute)attributes[0]).Copyright.Replace(GetCompanyName(), "ClamAV");
        }
        #endregion "Assembly Attribute Accessors"

        /// <summary>
        /// Holds one startup entry: where it is scheduled, its command and file, and its scan
        /// result. Properties not set here keep their defaults: strings and Icon are null, Status
        /// is Disabled, ScheduleLocation and FilePlateformTarget are Unknown, and RegistryHive is 0
        /// (DEFAULT).
        /// </summary>
        public class STARTUP_PROGRAM
        {
            public eCurrentStatus Status { get; set; }
            public string Item { get; set; }
            public string FilePath { get; set; }
            public eScanStatus IsInfected { get; set; }
            public string InfectionName { get; set; }
            public eFilePlateform FilePlateformTarget { get; set; }
            public string Publisher { get; set; }
            public string Command { get; set; }
            public eScheduleLocation ScheduleLocation { get; set; }
            public string SchedulePath { get; set; }
            public bool Wow6432Node { get; set; }
            public string RestoredPath { get; set; }
            public int RegistryHive { get; set; }
            public bool InvalidPath { get; set; }
            public Icon Icon { get; set; }

            public STARTUP_PROGRAM()
            {
                // This sets the same value the field would already hold by default, zero; it keeps
                // the starting scan state explicit.
                IsInfected = eScanStatus.NotScanned;
            }

            public override bool Equals(object obj)
            {
                // The is test is false for null as well as for any other type, so both cases
                // return false here.
                if (!(obj is STARTUP_PROGRAM))
                    return false;

                return ((STARTUP_PROGRAM)obj).Item.Equals(this.Item)
                    && ((STARTUP_PROGRAM)obj).Command.Equals(this.Command)
                    && ((STARTUP_PROGRAM)obj).RestoredPath.ToLower().Equals(this.SchedulePath.ToLower());
            }
               
            public override int GetHashCode()
            {
                // The hash is built only from Item and Command, both of which Equals requires to
                // match, so two entries that are equal always hash alike.
                return this.Item.GetHashCode() ^ this.Command.GetHashCode();
            }
        }
    }
}
