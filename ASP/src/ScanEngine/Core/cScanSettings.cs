/*
 * Keeps the scanner's user settings in a SQLite file, user.db, and mirrors some of them into
 * properties, the registry and Windows Task Scheduler. The constructor creates the file and every
 * table it needs, rebuilds some tables whose columns are out of date, then loads proxy, shield and
 * shield-event state. The caller must run the other loaders (ShowGeneralSettings,
 * GetCustomScanSettings, GetLogSendDetails, GetLanguageFromRegistry). Most save methods update the
 * row with the highest rowid, or insert one when the table is empty, so each settings table is
 * treated as holding one row. Several methods work on the globals cGlobal.oScanSettings and
 * cGlobal.oAssetManager, and most methods log failures through CUtils.WriteToFile instead of
 * throwing.
 */
namespace ScanEngine.Core
{
    using Microsoft.Win32;
    using Microsoft.Win32.TaskScheduler;
    using ScanEngine.Data;
    using ScanEngine.Utils;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SQLite;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Security.Principal;
    using System.Windows.Forms;

    /// <summary>
    /// The constructor has no try block, so a failure while creating or opening user.db or changing
    /// its schema reaches whoever constructs the object.
    /// </summary>
    public class cScanSettings
    {
        private bool _UseProxy;
        private bool _UseAuthenication;
        private bool _AutoDetectIESettings;
        private string _IPAddress;
        private int _Port;
        private string _UserName;
        private string _Password;
        private bool _HostShieldEnabled;
        private bool _IEHomeScanEnabled;
        /// <summary>
        /// In-memory copy of the ShieldEventList table. LoadShieldEventList fills it,
        /// AddShieldEvent appends to it, and the two delete methods replace it with a filtered new
        /// list.
        /// </summary>
        private List<cShieldEventItem> _ShieldEventList;
        /// <summary>
        /// Shared helper bound to user.db. After the constructor it holds a new, unopened
        /// connection built from the same connection string. SaveLastScanLogDetails builds its own
        /// helper from that string instead.
        /// </summary>
        private cSQliteFunction oSQLiteFunc;
        private CUtils oUtils;
        private cTaskScheduler oTaskScheduler;
        /// <summary>
        /// Relative Run key path; the startup methods use it under both HKLM and HKCU.
        /// </summary>
        private string sRegPathForStartup;
        /// <summary>
        /// The "*" class under HKEY_CLASSES_ROOT, whose shell verbs apply to every file type. The
        /// trailing backslash lets verb paths be appended directly.
        /// </summary>
        private string sReg64PathForContextMenu;
        /// <summary>
        /// One name for both the main scheduled task and its Run value, so either form can be found
        /// and removed by the same name.
        /// </summary>
        private string sStartupValueName;
        /// <summary>
        /// Same role for the separate daily ChkStartup entry.
        /// </summary>
        private string sStartupValueName_ChkStartup;
        private bool _AutoScan;
        private bool _AutoUpdate;
        private int _LanguagePref;
        private string _LanguageCode;
        private int _LanguageId;
        private bool _ExitOnClose;
        private bool _ScanCompressedFile;
        private List<cLanguageSettings> _LanguageDetails;
        private bool _AutoSendLogs;
        private bool _LogSend;
        private DateTime _LogSendDate;
        private bool _AutoLaunch;
        /// <summary>
        /// GetLanguageCodeFromLangID sets this on the global instance. AddInStartupList,
        /// RemoveFromStartupList and AddInStartupListForClean read NameAbbv from it.
        /// </summary>
        private cLanguageSettings _CurrentLangSettings;

        /// <summary>
        /// Creates user.db when absent and opens it. Creates each missing table, rebuilds Setting
        /// and ScanLogDetails when a required column is not found, and checks ShieldList. It then
        /// closes the connection and loads proxy, shield and shield-event state. General settings
        /// are not read here; the values set near the end are only defaults until
        /// ShowGeneralSettings runs.
        /// </summary>
        public cScanSettings()
        {
            this._ShieldEventList = new List<cShieldEventItem>();
            this.oSQLiteFunc = new cSQliteFunction();
            this.oUtils = new CUtils();
            this.oTaskScheduler = new cTaskScheduler();
            this.sRegPathForStartup = string.Format(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", new object[0]);
            this.sReg64PathForContextMenu = string.Format(@"*\", new object[0]);
            this.sStartupValueName = cGlobal.STARTUP_NAME;
            this.sStartupValueName_ChkStartup = cGlobal.STARTUP_NAME_CHKSTARTUP;
            this._LanguageDetails = new List<cLanguageSettings>();
            // The file name is fixed; only the folder comes from CUtils.getAppDataApplicationPath.
            string path = Path.Combine(this.oUtils.getAppDataApplicationPath(), "user.db");
            if (!File.Exists(path))
            {
                // CreateFile writes an empty database file; the tables are added below.
                SQLiteConnection.CreateFile(path);
            }
            this.oSQLiteFunc.CreateConnection(path);
            // GetSchema needs an open connection.
            if (this.oSQLiteFunc.DatabaseConnection.State == ConnectionState.Closed)
            {
                this.oSQLiteFunc.DatabaseConnection.Open();
            }
            // The Tables schema has one row per table, and Select with a filter expression returns
            // the matching rows, so a length of 0 means Setting is missing.
            if (this.oSQLiteFunc.DatabaseConnection.GetSchema("Tables").Select("TABLE_NAME='Setting'").Length == 0)
            {
                this.CreateTable("Setting");
            }
            else if (this.oSQLiteFunc.DatabaseConnection.GetSchema("Columns").Select("COLUMN_NAME='AutoLaunch'").Length == 0)
            {
                // Reached when Setting exists but no column named AutoLaunch appears in the
                // Columns schema, which covers the columns of every table in the file. Dropping
                // and recreating discards the stored settings row, so the defaults set at the end
                // of the constructor apply until the next save.
                this.oSQLiteFunc.deleteData("DROP TABLE IF EXISTS \"Setting\";");
                this.CreateTable("Setting");
            }
            else if (this.oSQLiteFunc.DatabaseConnection.GetSchema("Columns").Select("COLUMN_NAME='AutoSendLogs'").Length == 0)
            {
                // Same rebuild when AutoSendLogs is not found. The first missing column in this
                // order decides, and at most one rebuild runs.
                this.oSQLiteFunc.deleteData("DROP TABLE IF EXISTS \"Setting\";");
                this.CreateTable("Setting");
            }
            // The drop and create above go through oSQLiteFunc, so the connection state is checked
            // again before each further schema query.
            if (this.oSQLiteFunc.DatabaseConnection.State == ConnectionState.Closed)
            {
                this.oSQLiteFunc.DatabaseConnection.Open();
            }
            // Unlike Setting, LogSendDetails is only created when missing, and its columns are
            // never checked.
            if (this.oSQLiteFunc.DatabaseConnection.GetSchema("Tables").Select("TABLE_NAME='LogSendDetails'").Length == 0)
            {
                this.CreateTable("LogSendDetails");
            }
            if (this.oSQLiteFunc.DatabaseConnection.State == ConnectionState.Closed)
            {
                this.oSQLiteFunc.DatabaseConnection.Open();
            }
            if (this.oSQLiteFunc.DatabaseConnection.GetSchema("Tables").Select("TABLE_NAME='ShieldEventList'").Length == 0)
            {
                this.CreateTable("ShieldEventList");
            }
            if (this.oSQLiteFunc.DatabaseConnection.State == ConnectionState.Closed)
            {
                this.oSQLiteFunc.DatabaseConnection.Open();
            }
            if (this.oSQLiteFunc.DatabaseConnection.GetSchema("Tables").Select("TABLE_NAME='ShieldList'").Length == 0)
            {
                this.CreateTable("ShieldList");
            }
            if (this.oSQLiteFunc.DatabaseConnection.State == ConnectionState.Closed)
            {
                this.oSQLiteFunc.DatabaseConnection.Open();
            }
            // ScanLogDetails is rebuilt when ScanEngineVersion or ScanType is not found in the
            // Columns schema. A rebuild deletes the stored history rows but not the log files they
            // name.
            if (this.oSQLiteFunc.DatabaseConnection.GetSchema("Tables").Select("TABLE_NAME='ScanLogDetails'").Length == 0)
            {
                this.CreateTable("ScanLogDetails");
            }
            else if (this.oSQLiteFunc.DatabaseConnection.GetSchema("Columns").Select("COLUMN_NAME='ScanEngineVersion'").Length == 0)
            {
                this.oSQLiteFunc.deleteData("DROP TABLE IF EXISTS `ScanLogDetails`;");
                this.CreateTable("ScanLogDetails");
            }
            else if (this.oSQLiteFunc.DatabaseConnection.GetSchema("Columns").Select("COLUMN_NAME='ScanType'").Length == 0)
            {
                this.oSQLiteFunc.deleteData("DROP TABLE IF EXISTS `ScanLogDetails`;");
                this.CreateTable("ScanLogDetails");
            }
            if (this.oSQLiteFunc.DatabaseConnection.State == ConnectionState.Closed)
            {
                this.oSQLiteFunc.DatabaseConnection.Open();
            }
            // UpdateSetting is created, but no method in this class reads or writes it;
            // SaveUpdateSettings stores AutoUpdate in Setting.
            if (this.oSQLiteFunc.DatabaseConnection.GetSchema("Tables").Select("TABLE_NAME='UpdateSetting'").Length == 0)
            {
                this.CreateTable("UpdateSetting");
            }
            if (this.oSQLiteFunc.DatabaseConnection.State == ConnectionState.Closed)
            {
                this.oSQLiteFunc.DatabaseConnection.Open();
            }
            // ProxySetting's ProxySettingOK column defaults to 1, the value GetInternetSettings
            // requires before it takes a row's values.
            if (this.oSQLiteFunc.DatabaseConnection.GetSchema("Tables").Select("TABLE_NAME='ProxySetting'").Length == 0)
            {
                this.CreateTable("ProxySetting");
            }
            if (this.oSQLiteFunc.DatabaseConnection.State == ConnectionState.Closed)
            {
                this.oSQLiteFunc.DatabaseConnection.Open();
            }
            if (this.oSQLiteFunc.DatabaseConnection.GetSchema("Tables").Select("TABLE_NAME='CustomScanSetting'").Length == 0)
            {
                this.CreateTable("CustomScanSetting");
            }
            if (this.oSQLiteFunc.DatabaseConnection.State == ConnectionState.Closed)
            {
                this.oSQLiteFunc.DatabaseConnection.Open();
            }
            if (this.oSQLiteFunc.DatabaseConnection.GetSchema("Tables").Select("TABLE_NAME='CustomScanSettingItemList'").Length == 0)
            {
                this.CreateTable("CustomScanSettingItemList");
            }
            if (this.oSQLiteFunc.DatabaseConnection.State == ConnectionState.Closed)
            {
                this.oSQLiteFunc.DatabaseConnection.Open();
            }
            if (this.oSQLiteFunc.DatabaseConnection.GetSchema("Tables").Select("TABLE_NAME='DeepScanSettingItemList'").Length == 0)
            {
                this.CreateTable("DeepScanSettingItemList");
            }
            if (this.oSQLiteFunc.DatabaseConnection.State == ConnectionState.Closed)
            {
                this.oSQLiteFunc.DatabaseConnection.Open();
            }
            // This looks in ShieldList for a row of either shield, by the enum name stored in
            // ShieldEnum. When neither is there, ShieldList is made anew.
            if (this.oSQLiteFunc.SelectData("SELECT * FROM ShieldList").Tables[0].Select("ShieldEnum='" + System.Convert.ToString(cEnums.eShieldType.HostFileMonitor) + "' OR ShieldEnum='" + System.Convert.ToString(cEnums.eShieldType.IEHomePageMonitor) + "'").Length == 0)
            {
                // This also runs right after ShieldList was created empty, since no rows can
                // match. The rebuilt table is empty, so GetShieldSettings finds nothing until
                // SetShieldSettings inserts rows again.
                this.oSQLiteFunc.deleteData("DROP TABLE IF EXISTS `ShieldList`;");
                this.CreateTable("ShieldList");
            }
            if (this.oSQLiteFunc.DatabaseConnection.State == ConnectionState.Open)
            {
                // Closing here and replacing oConnection below means later methods start from a
                // fresh connection object with the same connection string. Opening it is left to
                // cSQliteFunction.
                this.oSQLiteFunc.DatabaseConnection.Close();
            }
            this.oSQLiteFunc.oConnection = new SQLiteConnection(this.oSQLiteFunc.DatabaseConnectionString);
            // Defaults only: AutoUpdate on, AutoScan and AutoLaunch off, LanguagePref 0.
            // ExitOnClose, ScanCompressedFile and AutoSendLogs keep the field default of false,
            // and cGlobal.bExitOnClose is not touched here.
            this.AutoScan = false;
            this.AutoUpdate = true;
            this.AutoLaunch = false;
            this.LanguagePref = 0;
            this.LogSend = false;
            // Proxy fields, shield flags and the shield event list are loaded now, so
            // LoadProxySettings, HostShieldEnabled, IEHomeScanEnabled and ShieldEventList are
            // usable right after construction. GetShieldSettings reads cGlobal.cRegDetails at this
            // point.
            this.GetInternetSettings();
            this.GetShieldSettings();
            this.LoadShieldEventList();
        }

        /// <summary>
        /// Column lists of the tables in user.db. The item lists and ShieldEventList are read with
        /// SELECT *: by position from 1 (Path, IsFile) and by the name rowid, so their first
        /// column is an explicit rowid.
        /// </summary>
        private static readonly Dictionary<string, string> m_TableColumns = new Dictionary<string, string>
        {
            { "ScanLogDetails", "ScanDate TEXT, FoundItem INTEGER, FixedCount INTEGER, LogPath TEXT, DBVersion INTEGER, MaxSeverityLevel INTEGER, ObjectScanned INTEGER, TimeElapsed TEXT, ScanEngineVersion TEXT, ScanType TEXT" },
            { "Setting", "AutoScan INTEGER, AutoUpdate INTEGER, AutoLaunch INTEGER, ScanCompressed INTEGER, ExitOnClose INTEGER, LanguagePref INTEGER, AutoSendLogs INTEGER, LogSendDate TEXT, IsLogSend INTEGER" },
            { "UpdateSetting", "AutoUpdate INTEGER" },
            { "ProxySetting", "ProxySettingOK INTEGER DEFAULT 1, UseProxy INTEGER, AutoDetectProxyIE INTEGER, ProxyIPAddress TEXT, ProxyPort INTEGER, UseAuthentication INTEGER, UserName TEXT, Password TEXT" },
            { "ShieldList", "ShieldName INTEGER, ShieldEnum TEXT, ShieldState INTEGER" },
            { "ShieldEventList", "rowid INTEGER PRIMARY KEY AUTOINCREMENT, ShieldName INTEGER, Allowed INTEGER, Path TEXT" },
            { "LogSendDetails", "LogSendDate TEXT, IsLogSend INTEGER" },
            { "CustomScanSetting", "ScanType INTEGER, ScanFileSystem INTEGER, ScanRegistry INTEGER, ScanCoookies INTEGER, ScanMemory INTEGER, ScanWindowsSettings INTEGER" },
            { "CustomScanSettingItemList", "rowid INTEGER PRIMARY KEY AUTOINCREMENT, Path TEXT, IsFile INTEGER" },
            { "DeepScanSettingItemList", "rowid INTEGER PRIMARY KEY AUTOINCREMENT, Path TEXT, IsFile INTEGER" },
        };

        /// <summary>
        /// Builds CREATE TABLE IF NOT EXISTS from m_TableColumns, so calling it for an existing
        /// table does nothing, and a name not in the dictionary throws KeyNotFoundException. The
        /// statement goes through deleteData, which this class uses for every non-query command.
        /// Example: "LogSendDetails" gives CREATE TABLE IF NOT EXISTS "LogSendDetails" (LogSendDate
        /// TEXT, IsLogSend INTEGER);
        /// </summary>
        private void CreateTable(string sTableName)
        {
            this.oSQLiteFunc.deleteData(string.Format("CREATE TABLE IF NOT EXISTS \"{0}\" ({1});", sTableName, m_TableColumns[sTableName]));
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a '...' literal in the hand-built
        /// SQL: O'Neil becomes O''Neil. Null passes through, and string.Format writes a null
        /// argument as nothing, giving ''.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// True once the PowerBundle tab has been shown (value PowerBundleShown in the program's key).
        /// </summary>
        public bool IsPowerBundleShown()
        {
            // Only a value that converts to 1 gives true.
            return Convert.ToInt32(cGlobal.GetUserAppdataRegistryValue("PowerBundleShown", 0)) == 1;
        }

        /// <summary>
        /// Records one scan in ScanLogDetails, keyed by its log file path. An existing row for the
        /// same path is updated, otherwise a row is added, and then the table is cut back to the 20
        /// newest rows. A separate cSQliteFunction is built from the shared connection string for
        /// this call. Errors are logged and not reported to the caller.
        /// </summary>
        public void SaveLastScanLogDetails(string LogPath, int TotalProblemFound, int TotalFixedCount, bool bResetFixedCount, int nThreatLevel, int uObjectsScanned, string sTimeElapsed, string sAppVersion, cEnums.eScanType sScanType)
        {
            cSQliteFunction function = null;
            try
            {
                function = new cSQliteFunction(this.oSQLiteFunc.DatabaseConnectionString);
                string str = "";
                // The stored ScanType is the localised label, not the enum number, so the column
                // text depends on the UI language at save time. Any other scan type leaves it
                // empty.
                switch (sScanType)
                {
                    case cEnums.eScanType.QuickScan:
                        str = cResourceManager.LoadString("lblQuick");
                        break;

                    case cEnums.eScanType.DeepScan:
                        str = cResourceManager.LoadString("lblDeep");
                        break;

                    case cEnums.eScanType.CustomScan:
                        str = cResourceManager.LoadString("lblCustom");
                        break;
                }
                // Normalises the path so the same log always gives the same key. A bare name such
                // as scan1 is joined onto the log folder, and a name without an extension gets
                // .log, giving ...\scan1.log. A name containing any backslash is taken as a full
                // path.
                string str2 = LogPath;
                if (!str2.Contains(@"\"))
                {
                    str2 = Path.Combine(this.oUtils.getUserAppDataLogPath(), str2);
                }
                if (string.IsNullOrEmpty(Path.GetExtension(str2)))
                {
                    str2 = str2 + ".log";
                }
                // The lookup uses the same lowercased path that is stored below, so matching does
                // not depend on letter case. It gives the row's rowid, which the update below uses.
                uint scalar = function.getScalar(string.Format("select rowid From ScanLogDetails where LogPath = '{0}' limit 1", EscapeSqlValue(str2.ToLower())));
                // The code treats 0 as no match. SQLite assigns automatic rowids from 1 upward, so
                // a stored row never has 0.
                if (scalar == 0)
                {
                    // The ten values line up by position with the ten column names and the ten
                    // type codes. LogPath is stored lowercased to match the lookup above, and
                    // ScanDate is DateTime.Now as text in the current culture.
                    function.insertData("ScanLogDetails", new string[] { "ScanDate", "FoundItem", "FixedCount", "LogPath", "DBVersion", "MaxSeverityLevel", "ObjectScanned", "TimeElapsed", "ScanEngineVersion", "ScanType" }, new byte[] { 1, 2, 2, 1, 2, 2, 2, 1, 1, 1 }, new string[] { 
                        DateTime.Now.ToString(), TotalProblemFound.ToString(), TotalFixedCount.ToString(), str2.ToLower(), cGlobal.DATABASE_VERSION.ToString(), nThreatLevel.ToString(), uObjectsScanned.ToString(), sTimeElapsed, sAppVersion, str
                     });
                }
                else
                {
                    oUtils.WriteToFile("Inside Else");
                    // Per the argument array, {2} is the rowid and {3} the fixed count. With
                    // bResetFixedCount false, {3} is the bare word FixedCount, so the SQL reads
                    // FixedCount = FixedCount and keeps the stored count; with true and a count of
                    // 4 it reads FixedCount = 4. Numbers go in unquoted and the three text fields
                    // escaped.
                    function.deleteData(string.Format("update ScanLogDetails SET FoundItem = {0}, ScanDate = '{1}', FixedCount = {3}, DBVersion = {4}, MaxSeverityLevel = {5}, ObjectScanned = {6}, TimeElapsed = '{7}', ScanEngineVersion = '{8}', ScanType = '{9}' where rowid = '{2}'", new object[] { TotalProblemFound, DateTime.Now.ToString(), scalar, bResetFixedCount ? TotalFixedCount.ToString() : "FixedCount", cGlobal.DATABASE_VERSION, nThreatLevel, uObjectsScanned, EscapeSqlValue(sTimeElapsed), EscapeSqlValue(sAppVersion), EscapeSqlValue(str) }));
                }
                oUtils.WriteToFile("Reached after updating record.");
                try
                {
                    oUtils.WriteToFile("Delete older Records started");
                    // Only the newest 20 log rows are kept. With 23 rows, num3 is 3, and the 3
                    // earliest are removed along with their log files on disk.
                    uint num2 = function.getCount("ScanLogDetails", "");
                    if (num2 > 20)
                    {
                        uint num3 = num2 - 20;
                        List<int> list = new List<int>();
                        // ScanDate holds the text from DateTime.Now.ToString(), whose order is not the
                        // dates' order, so "earliest" follows the rows' order, as the last scan does.
                        DataSet set = function.SelectData(string.Concat(new object[] { "Select LogPath, rowid from ScanLogDetails order by rowid limit ", num3, " OFFSET 0" }));
                        // Each of the oldest rows has its log file deleted if present and its
                        // rowid collected. If File.Delete throws, control jumps to the inner catch
                        // before any row is removed, so all the rows stay, even for files already
                        // deleted.
                        for (int i = 0; i < set.Tables[0].Rows.Count; i++)
                        {
                            string path = set.Tables[0].Rows[i]["LogPath"].ToString();
                            list.Add(Convert.ToInt32(set.Tables[0].Rows[i]["rowid"]));
                            if (File.Exists(path))
                            {
                                File.Delete(path);
                            }
                        }
                        if (list.Count > 0)
                        {
                            // One statement removes all collected rows, for example delete from
                            // ScanLogDetails where rowid in (1,2,3).
                            function.deleteData("delete from ScanLogDetails where rowid in (" + string.Join(",", list.Select<int, string>(x => x.ToString()).ToArray<string>()) + ")");
                        }
                        list.Clear();
                        list = null;
                    }
                }
                catch (Exception exception)
                {
                    // Trimming failures are logged here, and the insert or update above still
                    // stands.
                    oUtils.WriteToFile(string.Format("{0} ::SaveLastScanLogDetails Exception - {1}", this, exception.Message));
                }
                oUtils.WriteToFile("Delete older Records completed");
            }
            catch (Exception exception2)
            {
                oUtils.WriteToFile(string.Format("{0} ::SaveLastScanLogDetails Exception - {1}", this, exception2.Message));
            }
            finally
            {
                function = null;
            }
        }

        /// <summary>
        /// Counts ScanLogDetails rows whose LogPath is not NULL, since count(column) skips NULLs.
        /// Each save through SaveLastScanLogDetails cuts the table to 20 rows, so right after such
        /// a save the result is at most 20. Returns 0 when the query fails.
        /// </summary>
        public uint GetTotalCleanItemsCount()
        {
            uint scalar = 0;
            try
            {
                scalar = this.oSQLiteFunc.getScalar("select count(LogPath) from ScanLogDetails");
            }
            catch (Exception exception)
            {
                this.oUtils.WriteToFile(string.Format("{0} ::GetTotalCleanItemsCount Exception - {1}", this, exception.Message));
            }
            return scalar;
        }

        /// <summary>
        /// An empty path selects the newest row by rowid.
        /// </summary>
        public cLastScanLogDetails ShowLastScanLogDetails()
        {
            return this.ShowScanLogDetails(string.Empty);
        }

        /// <summary>
        /// Fills a cLastScanLogDetails with "NA" dates and zero counts first, then overwrites them
        /// from one ScanLogDetails row. That row is the newest one for an empty path, else the row
        /// whose LogPath equals the lowercased path. The object is returned even when a later step
        /// throws, holding whatever fields were set before the failure.
        /// </summary>
        public cLastScanLogDetails ShowScanLogDetails(string sLogPath)
        {
            cLastScanLogDetails details = null;
            try
            {
                details = new cLastScanLogDetails();
                // LastScanState stays 0 when no row is found. A found row gives 1 when FoundItem
                // is above 0 and 2 when it is 0.
                details.FoundItem = details.LastScanState = 0;
                details.LastScanDate = cResourceManager.LoadString("NA");
                details.LastCleanDate = cResourceManager.LoadString("NA");
                details.TotalFixedCount = 0;
                details.CurrentFixedCount = 0;
                details.LogPath = string.Empty;
                details.DbVersion = 0;
                details.MaxDamageLevel = 0;
                details.ObjectScanned = 0;
                details.TimeElapsed = string.Empty;
                details.AppVersion = string.Empty;
                details.ScanType = string.Empty;
                string str = "Select * From ScanLogDetails order by rowid DESC limit 1 OFFSET 0";
                if (!string.IsNullOrEmpty(sLogPath))
                {
                    str = "Select * From ScanLogDetails WHERE LogPath = '" + EscapeSqlValue(sLogPath.ToLower()) + "' limit 1 OFFSET 0";
                }
                // On an empty table the count guard skips the query, leaving the defaults.
                if (this.oSQLiteFunc.getCount("ScanLogDetails", "") > 0)
                {
                    DataSet set = this.oSQLiteFunc.SelectData(str);
                    if ((set.Tables.Count > 0) && (set.Tables[0].Rows.Count > 0))
                    {
                        details.FoundItem = Convert.ToInt32(set.Tables[0].Rows[0]["FoundItem"]);
                        // The dates shown come from cRegistrySettings, not from the row's
                        // ScanDate. DateTime.Parse followed by ToString rewrites them in the
                        // current culture. Text that Parse cannot read throws, ending the method
                        // with the fields below still at their defaults.
                        if (!string.IsNullOrEmpty(cRegistrySettings.scanDate))
                        {
                            details.LastScanDate = DateTime.Parse(cRegistrySettings.scanDate).ToString();
                        }
                        // TotalFixedCount is the global running total; CurrentFixedCount is this
                        // row's FixedCount.
                        details.TotalFixedCount = cGlobal.GetTotalCleanItemsCountARM;
                        details.CurrentFixedCount = Convert.ToInt32(set.Tables[0].Rows[0]["FixedCount"]);
                        details.LogPath = Convert.ToString(set.Tables[0].Rows[0]["LogPath"]);
                        details.DbVersion = Convert.ToInt32(set.Tables[0].Rows[0]["DBVersion"]);
                        details.MaxDamageLevel = Convert.ToInt32(set.Tables[0].Rows[0]["MaxSeverityLevel"]);
                        details.ObjectScanned = Convert.ToInt32(set.Tables[0].Rows[0]["ObjectScanned"]);
                        details.TimeElapsed = Convert.ToString(set.Tables[0].Rows[0]["TimeElapsed"]);
                        details.AppVersion = Convert.ToString(set.Tables[0].Rows[0]["ScanEngineVersion"]);
                        details.ScanType = Convert.ToString(set.Tables[0].Rows[0]["ScanType"]);
                        if (details.FoundItem > 0)
                        {
                            if (details.FoundItem > details.CurrentFixedCount)
                            {
                                details.LastScanState = 1;
                            }
                            else
                            {
                                details.LastScanState = 1;
                            }
                        }
                        else
                        {
                            details.LastScanState = 2;
                        }
                        if (!string.IsNullOrEmpty(cRegistrySettings.cleanDate))
                        {
                            details.LastCleanDate = DateTime.Parse(cRegistrySettings.cleanDate).ToString();
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                this.oUtils.WriteToFile(string.Format("{0} ::ShowLastScanLogDetails Exception - {1}", this, exception.Message));
            }
            return details;
        }

        /// <summary>
        /// Returns every ScanLogDetails row and column, or an empty DataSet when the query fails.
        /// </summary>
        public DataSet ShowAllLogDetails()
        {
            DataSet set = new DataSet();
            try
            {
                set = this.oSQLiteFunc.SelectData("Select * From ScanLogDetails");
            }
            catch (Exception exception)
            {
                this.oUtils.WriteToFile(string.Format("{0} ::ShowLastScanLogDetails Exception - {1}", this, exception.Message));
            }
            return set;
        }

        /// <summary>
        /// Removes the row by the lowercased path but the file by the path as given, so a
        /// mixed-case path still finds its row. Returns true even when no row matched or no file
        /// existed, and false only when the delete or File.Delete throws.
        /// </summary>
        public bool DeleteLog(string sLogPath)
        {
            bool flag = false;
            try
            {
                this.oSQLiteFunc.deleteData(string.Format("delete from ScanLogDetails where LogPath = '{0}'", EscapeSqlValue(sLogPath.ToLower())));
                if (File.Exists(sLogPath))
                {
                    File.Delete(sLogPath);
                }
                flag = true;
            }
            catch (Exception exception)
            {
                flag = false;
                this.oUtils.WriteToFile(string.Format("{0} ::DeleteLog Exception - {1} {2}", this, exception.Message, sLogPath));
            }
            return flag;
        }

        /// <summary>
        /// Replaces cGlobal.oAssetManager.CustomScanItems with the stored paths of one list.
        /// CustomScan reads CustomScanSettingItemList, and every other type reads
        /// DeepScanSettingItemList. Columns are read by position, 1 as the path and 2 as the IsFile
        /// flag, because 0 is the rowid. When the query throws, the existing list is left as it
        /// was.
        /// </summary>
        public void GetScanPathList(cEnums.eScanType oScanType)
        {
            try
            {
                string str = (oScanType == cEnums.eScanType.CustomScan) ? "CustomScanSettingItemList" : "DeepScanSettingItemList";
                DataSet set = this.oSQLiteFunc.SelectData("select * from " + str);
                if (set.Tables.Count > 0)
                {
                    // The list is replaced, not cleared, so code still holding the old list keeps
                    // the old items.
                    cGlobal.oAssetManager.CustomScanItems = new List<KeyValuePair<string, int>>();
                    for (int i = 0; i < set.Tables[0].Rows.Count; i++)
                    {
                        cGlobal.oAssetManager.CustomScanItems.Add(new KeyValuePair<string, int>(set.Tables[0].Rows[i][1].ToString(), Convert.ToInt32(set.Tables[0].Rows[i][2])));
                    }
                }
                set.Dispose();
            }
            catch (Exception exception)
            {
                this.oUtils.WriteToFile(string.Format("{0} ::GetScanPathList Exception - {1}", this, exception.Message));
            }
        }

        /// <summary>
        /// Loads the first CustomScanSetting row into cGlobal.oAssetManager. For CustomScan or
        /// DeepScan it also loads the matching path list. Nothing changes when the table is absent
        /// or empty.
        /// </summary>
        public void GetCustomScanSettings()
        {
            try
            {
                if (this.oSQLiteFunc.doesTableExist("CustomScanSetting"))
                {
                    DataSet set = this.oSQLiteFunc.SelectData("Select * From CustomScanSetting");
                    if (set.Tables[0].Rows.Count > 0)
                    {
                        cGlobal.oAssetManager.ScanCookies = Convert.ToBoolean(set.Tables[0].Rows[0]["ScanCoookies"]);
                        cGlobal.oAssetManager.ScanFileSystem = Convert.ToBoolean(set.Tables[0].Rows[0]["ScanFileSystem"]);
                        cGlobal.oAssetManager.ScanMemory = Convert.ToBoolean(set.Tables[0].Rows[0]["ScanMemory"]);
                        cGlobal.oAssetManager.ScanRegistry = Convert.ToBoolean(set.Tables[0].Rows[0]["ScanRegistry"]);
                        cGlobal.oAssetManager.ScanWindowsSettings = Convert.ToBoolean(set.Tables[0].Rows[0]["ScanWindowsSettings"]);
                        // ScanType is stored as a number, which Enum.Parse accepts. A number with
                        // no named member also parses, giving an unnamed enum value that loads no
                        // path list.
                        cGlobal.oAssetManager.ScanType = (cEnums.eScanType) Enum.Parse(typeof(cEnums.eScanType), set.Tables[0].Rows[0]["ScanType"].ToString());
                        if ((cGlobal.oAssetManager.ScanType == cEnums.eScanType.CustomScan) || (cGlobal.oAssetManager.ScanType == cEnums.eScanType.DeepScan))
                        {
                            this.GetScanPathList(cGlobal.oAssetManager.ScanType);
                        }
                    }
                    set.Dispose();
                }
            }
            catch (Exception exception)
            {
                this.oUtils.WriteToFile(string.Format("{0} ::GetCustomScanSettings Exception - {1}", this, exception.Message));
            }
        }

        public bool SaveCustomScanSettings()
        {
            return this.SaveCustomScanSettings(true);
        }

        /// <summary>
        /// Saves the scan flags from cGlobal.oAssetManager into the CustomScanSetting row, updating
        /// the highest rowid or inserting when the table is empty. When bUpdateScanItemList is true
        /// it also rewrites the item list for the current scan type. Returns false after logging
        /// when any step throws.
        /// </summary>
        public bool SaveCustomScanSettings(bool bUpdateScanItemList)
        {
            bool flag = false;
            try
            {
                uint num;
                byte num2;
                if (this.oSQLiteFunc.getCount("CustomScanSetting", "") > 0)
                {
                    num = this.oSQLiteFunc.getMax("CustomScanSetting", "rowid");
                    cSQliteFunction function = this.oSQLiteFunc;
                    string tableName = "CustomScanSetting";
                    string[] fields = new string[] { "ScanType", "ScanFileSystem", "ScanRegistry", "ScanCoookies", "ScanMemory", "ScanWindowsSettings" };
                    byte[] fieldTypes = new byte[] { 2, 2, 2, 2, 2, 2 };
                    string[] values = new string[6];
                    int index = 0;
                    // The enum goes through a byte cast, so its numeric value is saved, and
                    // GetCustomScanSettings parses it back. The flags are passed as bool text
                    // (True or False); how that text is stored is up to updateData and insertData.
                    num2 = (byte) cGlobal.oAssetManager.ScanType;
                    values[index] = num2.ToString();
                    values[1] = cGlobal.oAssetManager.ScanFileSystem.ToString();
                    values[2] = cGlobal.oAssetManager.ScanRegistry.ToString();
                    values[3] = cGlobal.oAssetManager.ScanCookies.ToString();
                    values[4] = cGlobal.oAssetManager.ScanMemory.ToString();
                    values[5] = cGlobal.oAssetManager.ScanWindowsSettings.ToString();
                    // Only the highest rowid is updated; while the table holds one row, that is
                    // the row read back.
                    function.updateData(tableName, fields, fieldTypes, values, "rowid", new string[] { "rowid" }, new byte[] { 2 }, new string[] { num.ToString() });
                }
                else
                {
                    cSQliteFunction function2 = this.oSQLiteFunc;
                    string str3 = "CustomScanSetting";
                    string[] strArray2 = new string[] { "ScanType", "ScanFileSystem", "ScanRegistry", "ScanCoookies", "ScanMemory", "ScanWindowsSettings" };
                    byte[] buffer2 = new byte[] { 2, 2, 2, 2, 2, 2 };
                    string[] strArray3 = new string[6];
                    int num3 = 0;
                    num2 = (byte) cGlobal.oAssetManager.ScanType;
                    strArray3[num3] = num2.ToString();
                    strArray3[1] = cGlobal.oAssetManager.ScanFileSystem.ToString();
                    strArray3[2] = cGlobal.oAssetManager.ScanRegistry.ToString();
                    strArray3[3] = cGlobal.oAssetManager.ScanCookies.ToString();
                    strArray3[4] = cGlobal.oAssetManager.ScanMemory.ToString();
                    strArray3[5] = cGlobal.oAssetManager.ScanWindowsSettings.ToString();
                    function2.insertData(str3, strArray2, buffer2, strArray3);
                }
                // The stored list is emptied and then rewritten with one insert per item, each a
                // separate call, so a failure part way ends the loop and returns false. Both
                // branches write the same CustomScanItems, which GetScanPathList loads for either
                // type; QuickScan writes no list.
                if (bUpdateScanItemList)
                {
                    if (cGlobal.oAssetManager.ScanType == cEnums.eScanType.CustomScan)
                    {
                        this.oSQLiteFunc.deleteData("Delete From CustomScanSettingItemList");
                        foreach (KeyValuePair<string, int> pair in cGlobal.oAssetManager.CustomScanItems)
                        {
                            this.oSQLiteFunc.insertData("CustomScanSettingItemList", new string[] { "Path", "IsFile" }, new byte[] { 1, 2 }, new string[] { pair.Key, pair.Value.ToString() });
                        }
                    }
                    if (cGlobal.oAssetManager.ScanType == cEnums.eScanType.DeepScan)
                    {
                        this.oSQLiteFunc.deleteData("Delete From DeepScanSettingItemList");
                        foreach (KeyValuePair<string, int> pair2 in cGlobal.oAssetManager.CustomScanItems)
                        {
                            this.oSQLiteFunc.insertData("DeepScanSettingItemList", new string[] { "Path", "IsFile" }, new byte[] { 1, 2 }, new string[] { pair2.Key, pair2.Value.ToString() });
                        }
                    }
                }
                flag = true;
            }
            catch (Exception exception)
            {
                flag = false;
                this.oUtils.WriteToFile(string.Format("{0} ::SaveCustomScanSettings Exception - {1}", this, exception.Message));
            }
            return flag;
        }

        /// <summary>
        /// Returns the Setting rows as stored, or null when the table is missing or the query
        /// fails.
        /// </summary>
        public DataSet ShowGeneralSettingsAsDataSet()
        {
            DataSet set = null;
            try
            {
                if (this.oSQLiteFunc.doesTableExist("Setting"))
                {
                    set = this.oSQLiteFunc.SelectData("Select * From Setting");
                }
            }
            catch (Exception exception)
            {
                this.oUtils.WriteToFile(string.Format("{0} ::ShowGeneralSettingsAsDataSet Exception - {1}", this, exception.Message));
            }
            return set;
        }

        /// <summary>
        /// Looks for the LANGUAGE_PREF marker value in the program's key, HKLM first and then HKCU.
        /// It takes LanguageCode and LanguageId from the last key that has the marker, so HKCU wins
        /// when both do. When found, it deletes LanguageId and LanguageCode through
        /// cGlobal.oRegistry in the user and common app-data places, sets LanguageID and
        /// LanguageCode, and returns true.
        /// </summary>
        public bool GetLanguageFromPB()
        {
            bool flag = false;
            string str = "en";
            int num = 0;
            try
            {
                try
                {
                    // The empty catch drops HKLM read failures, such as denied access, so HKCU is
                    // still checked.
                    RegistryKey key = Registry.LocalMachine.OpenSubKey(cGlobal.RegistryPath, false);
                    if (key != null)
                    {
                        string[] valueNames = key.GetValueNames();
                        // Only the value names are lowercased, so LANGUAGE_PREF is matched as it
                        // stands. FirstOrDefault gives null when nothing matches, which
                        // IsNullOrEmpty treats as absent.
                        if (!string.IsNullOrEmpty((from x in valueNames
                            where x.ToLower() == ScanConstants.LANGUAGE_PREF
                            select x).FirstOrDefault<string>()))
                        {
                            // Missing values read as an empty code and id 0.
                            str = Convert.ToString(key.GetValue("LanguageCode", string.Empty));
                            num = Convert.ToInt32(key.GetValue("LanguageId", 0));
                            flag = true;
                        }
                    }
                }
                catch (Exception)
                {
                }
                RegistryKey key2 = Registry.CurrentUser.OpenSubKey(cGlobal.RegistryPath, false);
                if (key2 != null)
                {
                    string[] strArray2 = key2.GetValueNames();
                    if (!string.IsNullOrEmpty((from x in strArray2
                        where x.ToLower() == ScanConstants.LANGUAGE_PREF
                        select x).FirstOrDefault<string>()))
                    {
                        str = Convert.ToString(key2.GetValue("LanguageCode", string.Empty));
                        num = Convert.ToInt32(key2.GetValue("LanguageId", 0));
                        flag = true;
                    }
                }
                // The cleanup runs before the properties are set. GetLanguageFromRegistry then
                // writes the values back through SetLanguageInRegistry.
                if (flag)
                {
                    cGlobal.oRegistry.DeleteUserAppdataRegistryValue("LanguageId", string.Empty);
                    cGlobal.oRegistry.DeleteUserAppdataRegistryValue("LanguageCode", string.Empty);
                    cGlobal.oRegistry.DeleteCommonAppdataRegistryValue("LanguageId", string.Empty);
                    cGlobal.oRegistry.DeleteCommonAppdataRegistryValue("LanguageCode", string.Empty);
                    this.LanguageID = num;
                    this.LanguageCode = str;
                }
            }
            catch (Exception exception)
            {
                this.oUtils.WriteToFile(string.Format("{0} ::GetLanguageFromPB Exception - {1}", this, exception.Message));
            }
            return flag;
        }

        /// <summary>
        /// Settles LanguageID and LanguageCode. When GetLanguageFromPB finds its marker, those
        /// values are written back to the registry. Otherwise HKLM's values are taken without a
        /// marker check, HKCU's replace them only when HKCU has LANGUAGE_PREF, and an empty code is
        /// looked up from the id. Example: no HKLM key and no HKCU marker leave code "en" and id 0.
        /// </summary>
        public void GetLanguageFromRegistry()
        {
            string str = "en";
            int num = 0;
            try
            {
                if (!this.GetLanguageFromPB())
                {
                    try
                    {
                        RegistryKey key = Registry.LocalMachine.OpenSubKey(cGlobal.RegistryPath, false);
                        if (key != null)
                        {
                            str = Convert.ToString(key.GetValue("LanguageCode", string.Empty));
                            num = Convert.ToInt32(key.GetValue("LanguageId", 0));
                        }
                    }
                    catch (Exception)
                    {
                    }
                    RegistryKey key2 = Registry.CurrentUser.OpenSubKey(cGlobal.RegistryPath, false);
                    if (key2 != null)
                    {
                        string[] values = key2.GetValueNames();
                        // With no name matching, the values read from HKLM are kept.
                        if (!string.IsNullOrEmpty((from x in values
                            where x.ToLower() == ScanConstants.LANGUAGE_PREF
                            select x).FirstOrDefault<string>()))
                        {
                            str = Convert.ToString(key2.GetValue("LanguageCode", string.Empty));
                            num = Convert.ToInt32(key2.GetValue("LanguageId", 0));
                        }
                    }
                    this.LanguageID = num;
                    this.LanguageCode = str;
                    // An HKLM key without a LanguageCode value gives an empty code here, which is
                    // resolved through LanguageDetails. With id 0 and no entry for 0, that lookup
                    // returns "en".
                    if (string.IsNullOrEmpty(this.LanguageCode))
                    {
                        this.LanguageCode = this.GetLanguageCodeFromLangID(num);
                    }
                }
                else
                {
                    this.SetLanguageInRegistry();
                }
            }
            catch (Exception exception)
            {
                this.oUtils.WriteToFile(string.Format("{0} ::GetLanguageFromRegistry Exception - {1}", this, exception.Message));
            }
        }

        /// <summary>
        /// Searches LanguageDetails of the global cGlobal.oScanSettings for the entry whose
        /// LangIdentifier converts to nLangId. It stores that entry as the global
        /// CurrentLangSettings and returns its NameAbbv. With no match, CurrentLangSettings becomes
        /// null, reading NameAbbv throws, and "en" is returned. A non-numeric LangIdentifier throws
        /// before the assignment, leaving CurrentLangSettings unchanged and also returning "en".
        /// </summary>
        public string GetLanguageCodeFromLangID(int nLangId)
        {
            string nameAbbv = "en";
            try
            {
                cGlobal.oScanSettings.CurrentLangSettings = (from x in cGlobal.oScanSettings.LanguageDetails
                    where Convert.ToInt32(x.LangIdentifier) == nLangId
                    select x).FirstOrDefault<cLanguageSettings>();
                nameAbbv = cGlobal.oScanSettings.CurrentLangSettings.NameAbbv;
            }
            catch (Exception exception)
            {
                this.oUtils.WriteToFile(string.Format("{0} ::GetLanguageCodeFromLangID Exception - {1}", this, exception.Message));
            }
            return nameAbbv;
        }

        /// <summary>
        /// Writes LanguageCode as a string and LanguageID as a DWORD to the program's key in HKCU
        /// and then HKLM, creating either key when absent. An empty code first becomes "en". If the
        /// HKLM write throws, the earlier HKCU write has already happened and the failure is
        /// logged.
        /// </summary>
        public void SetLanguageInRegistry()
        {
            try
            {
                try
                {
                    if (string.IsNullOrEmpty(this.LanguageCode))
                    {
                        // The default goes into the property, so callers also see "en" afterwards.
                        this.LanguageCode = "en";
                    }
                    RegistryKey key = Registry.CurrentUser.OpenSubKey(cGlobal.RegistryPath, true);
                    if (key == null)
                    {
                        key = Registry.CurrentUser.CreateSubKey(cGlobal.RegistryPath);
                    }
                    if (key != null)
                    {
                        key.SetValue("LanguageCode", this.LanguageCode, RegistryValueKind.String);
                        key.SetValue("LanguageId", this.LanguageID, RegistryValueKind.DWord);
                    }
                    RegistryKey key2 = Registry.LocalMachine.OpenSubKey(cGlobal.RegistryPath, true);
                    if (key2 == null)
                    {
                        key2 = Registry.LocalMachine.CreateSubKey(cGlobal.RegistryPath);
                    }
                    if (key2 != null)
                    {
                        key2.SetValue("LanguageCode", this.LanguageCode, RegistryValueKind.String);
                        key2.SetValue("LanguageId", this.LanguageID, RegistryValueKind.DWord);
                    }
                }
                catch (Exception exception)
                {
                    this.oUtils.WriteToFile(string.Format("{0} ::SetLanguageInRegistry Exception - {1}", this, exception.Message));
                }
                try
                {
                    // The second pass runs in its own try block, so a failed HKLM write does not
                    // stop it. HKCU is written only when it already holds LANGUAGE_PREF.
                    RegistryKey key3 = Registry.CurrentUser.OpenSubKey(cGlobal.RegistryPath, true);
                    if (key3 != null)
                    {
                        string[] values = key3.GetValueNames();
                        if (!string.IsNullOrEmpty((from x in values
                            where x.ToLower() == ScanConstants.LANGUAGE_PREF
                            select x).FirstOrDefault<string>()))
                        {
                            key3.SetValue("LanguageCode", this.LanguageCode, RegistryValueKind.String);
                            key3.SetValue("LanguageId", this.LanguageID, RegistryValueKind.DWord);
                        }
                    }
                }
                catch (Exception exception2)
                {
                    this.oUtils.WriteToFile(string.Format("{0} ::SetLanguageInRegistry Exception - {1}", this, exception2.Message));
                }
            }
            catch (Exception exception3)
            {
                this.oUtils.WriteToFile(string.Format("{0} ::SetLanguageInRegistry Exception - {1}", this, exception3.Message));
            }
        }

        /// <summary>
        /// Copies the first Setting row into the properties. LogSendDate and IsLogSend in the same
        /// table are not read. Through the ExitOnClose setter this also updates
        /// cGlobal.bExitOnClose. A NULL in one of these columns makes Convert throw, and the
        /// properties after it keep their previous values.
        /// </summary>
        public void ShowGeneralSettings()
        {
            try
            {
                if (this.oSQLiteFunc.doesTableExist("Setting"))
                {
                    DataSet set = this.oSQLiteFunc.SelectData("Select * From Setting");
                    if (set.Tables[0].Rows.Count > 0)
                    {
                        this.AutoScan = Convert.ToBoolean(set.Tables[0].Rows[0]["AutoScan"]);
                        this.AutoUpdate = Convert.ToBoolean(set.Tables[0].Rows[0]["AutoUpdate"]);
                        this.AutoLaunch = Convert.ToBoolean(set.Tables[0].Rows[0]["AutoLaunch"]);
                        this.ScanCompressedFile = Convert.ToBoolean(set.Tables[0].Rows[0]["ScanCompressed"]);
                        this.ExitOnClose = Convert.ToBoolean(set.Tables[0].Rows[0]["ExitOnClose"]);
                        this.LanguagePref = Convert.ToInt32(set.Tables[0].Rows[0]["LanguagePref"]);
                        this.AutoSendLogs = Convert.ToBoolean(set.Tables[0].Rows[0]["AutoSendLogs"]);
                    }
                }
            }
            catch (Exception exception)
            {
                this.oUtils.WriteToFile(string.Format("{0} ::ShowGeneralSettings Exception - {1}", this, exception.Message));
            }
        }

        public bool SaveGeneralSettings()
        {
            // Saves the current property values. AutoSendLogs is always taken from the property,
            // in both overloads.
            return this.SaveGeneralSettings(this.AutoScan, this.AutoUpdate, this.AutoLaunch, this.ScanCompressedFile, this.ExitOnClose, this.LanguagePref);
        }

        /// <summary>
        /// Updates the Setting row with the highest rowid, or inserts one when getMax gives 0, then
        /// writes the language to the registry. The update stores bools as 1 or 0 through
        /// Convert.ToInt32, while the insert passes True or False text to insertData. Returns true
        /// only when the Setting table exists. The registry write runs either way, and
        /// SetLanguageInRegistry logs its own failures without changing the result.
        /// </summary>
        public bool SaveGeneralSettings(bool oAutoScan, bool oAutoUpdate, bool oAutoLaunch, bool oScanCompressed, bool oExitOnClose, int olanguagePref)
        {
            bool flag = false;
            try
            {
                if (this.oSQLiteFunc.doesTableExist("Setting"))
                {
                    uint max = this.oSQLiteFunc.getMax("Setting", "rowid");
                    if (max > 0)
                    {
                        // Example: AutoScan and AutoUpdate true, the other flags false,
                        // LanguagePref 2 and rowid 1 give update Setting SET AutoScan = 1,
                        // AutoUpdate = 1, AutoLaunch = 0, ScanCompressed = 0, ExitOnClose = 0,
                        // LanguagePref = 2, AutoSendLogs = 0 where rowid = '1'.
                        this.oSQLiteFunc.deleteData(string.Format("update Setting SET AutoScan = {0}, AutoUpdate = {1}, AutoLaunch = {2}, ScanCompressed = {3}, ExitOnClose = {4}, LanguagePref = {5}, AutoSendLogs = {6} where rowid = '{7}'", new object[] { Convert.ToInt32(oAutoScan), Convert.ToInt32(oAutoUpdate), Convert.ToInt32(oAutoLaunch), Convert.ToInt32(oScanCompressed), Convert.ToInt32(oExitOnClose), olanguagePref, Convert.ToInt32(this.AutoSendLogs), max }));
                    }
                    else
                    {
                        this.oSQLiteFunc.insertData("Setting", new string[] { "AutoScan", "AutoUpdate", "AutoLaunch", "ScanCompressed", "ExitOnClose", "LanguagePref", "AutoSendLogs" }, new byte[] { 2, 2, 2, 2, 2, 2, 2 }, new string[] { oAutoScan.ToString(), oAutoUpdate.ToString(), oAutoLaunch.ToString(), oScanCompressed.ToString(), oExitOnClose.ToString(), olanguagePref.ToString(), this.AutoSendLogs.ToString() });
                    }
                    flag = true;
                }
                this.SetLanguageInRegistry();
            }
            catch (Exception exception)
            {
                flag = false;
                this.oUtils.WriteToFile(string.Format("{0} ::SaveGeneralSettings Exception - {1}", this, exception.Message));
            }
            return flag;
        }

        /// <summary>
        /// Writes only the AutoUpdate column of Setting. It updates the highest rowid or, when the
        /// table is empty, inserts a row whose other columns are NULL. The AutoUpdate property is
        /// not changed. Returns true when the table exists and the write succeeded.
        /// </summary>
        public bool SaveUpdateSettings(int AutoUpdate)
        {
            bool flag = false;
            try
            {
                if (this.oSQLiteFunc.doesTableExist("Setting"))
                {
                    uint max = this.oSQLiteFunc.getMax("Setting", "rowid");
                    if (max > 0)
                    {
                        this.oSQLiteFunc.deleteData(string.Format("update Setting SET AutoUpdate = {0} where rowid = '{1}'", AutoUpdate, max));
                    }
                    else
                    {
                        this.oSQLiteFunc.insertData("Setting", new string[] { "AutoUpdate" }, new byte[] { 2 }, new string[] { AutoUpdate.ToString() });
                    }
                    flag = true;
                }
            }
            catch (Exception exception)
            {
                flag = false;
                this.oUtils.WriteToFile(string.Format("{0} ::SaveUpdateSettings Exception - {1}", this, exception.Message));
            }
            return flag;
        }

        /// <summary>
        /// Same pattern as SaveUpdateSettings for the AutoLaunch column. It changes neither the
        /// property nor any startup entry.
        /// </summary>
        public bool SaveAutoLaunchSettings(int AutoLaunch)
        {
            bool flag = false;
            try
            {
                if (this.oSQLiteFunc.doesTableExist("Setting"))
                {
                    uint max = this.oSQLiteFunc.getMax("Setting", "rowid");
                    if (max > 0)
                    {
                        this.oSQLiteFunc.deleteData(string.Format("update Setting SET AutoLaunch = {0} where rowid = '{1}'", AutoLaunch, max));
                    }
                    else
                    {
                        this.oSQLiteFunc.insertData("Setting", new string[] { "AutoLaunch" }, new byte[] { 2 }, new string[] { AutoLaunch.ToString() });
                    }
                    flag = true;
                }
            }
            catch (Exception exception)
            {
                flag = false;
                this.oUtils.WriteToFile(string.Format("{0} ::SaveAutoLaunchSettings Exception - {1}", this, exception.Message));
            }
            return flag;
        }

        /// <summary>
        /// Sets InstalledState from a fixed HKLM key and the first of its subkeys whose name starts
        /// with "{bd". Those supply an install folder and two status values, and executable files
        /// are checked as well. ErrorFound is always 0. An exception keeps whatever state was set
        /// before it; when First finds no such subkey, that state is NotInstalled.
        /// </summary>
        public void GetRCPDetails(out cEnums.PBInstalledState InstalledState, out int ErrorFound)
        {
            InstalledState = cEnums.PBInstalledState.NotInstalled;
            ErrorFound = 0;
            int num = 0;
            int num2 = 0;
            string str = string.Empty;
            try
            {
                string str2 = "PRUpdate.exe";
                string path = string.Empty;
                // The fallback path is under the 32-bit Program Files folder on 64-bit Windows and
                // under Program Files otherwise.
                if (cWin32APIs.GetPlatform() == cEnums.Platform.X64)
                {
                    path = Path.Combine(cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_PROGRAM_FILESX86) + @"\CommonPR", str2);
                }
                else
                {
                    path = Path.Combine(cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_PROGRAM_FILES) + @"\CommonPR", str2);
                }
                string str4 = @"SOFTWARE\Windows Product Protector 2014";
                if (Registry.LocalMachine.OpenSubKey(str4) != null)
                {
                    string[] subKeyNames = Registry.LocalMachine.OpenSubKey(str4).GetSubKeyNames();
                    string str5 = (from k in subKeyNames
                        where k.ToLower().StartsWith("{bd")
                        select k).First<string>();
                    if (!string.IsNullOrEmpty(str5))
                    {
                        str4 = Path.Combine(str4, str5);
                        if (Registry.LocalMachine.OpenSubKey(str4) != null)
                        {
                            str = Convert.ToString(Registry.LocalMachine.OpenSubKey(str4).GetValue("InstallPath", string.Empty));
                            // The executable counts as installed when found in the folder named by
                            // InstallPath or, failing that, at the fallback path. An empty
                            // InstallPath checks only the fallback.
                            if (!string.IsNullOrEmpty(str))
                            {
                                if (File.Exists(Path.Combine(str, str2)))
                                {
                                    InstalledState = cEnums.PBInstalledState.Installed;
                                }
                                else if (File.Exists(path))
                                {
                                    InstalledState = cEnums.PBInstalledState.Installed;
                                }
                                else
                                {
                                    InstalledState = cEnums.PBInstalledState.NotInstalled;
                                }
                            }
                            else if (File.Exists(path))
                            {
                                InstalledState = cEnums.PBInstalledState.Installed;
                            }
                            else
                            {
                                InstalledState = cEnums.PBInstalledState.NotInstalled;
                            }
                            // A second fallback under Common Files is tried only when both checks
                            // above failed.
                            if (InstalledState == cEnums.PBInstalledState.NotInstalled)
                            {
                                if (cWin32APIs.GetPlatform() == cEnums.Platform.X64)
                                {
                                    path = Path.Combine(cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_PROGRAM_FILESX86) + @"\Common Files\GalriMex", str2);
                                }
                                else
                                {
                                    path = Path.Combine(cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_PROGRAM_FILES) + @"\Common Files\GalriMex", str2);
                                }
                                InstalledState = !File.Exists(path) ? cEnums.PBInstalledState.NotInstalled : cEnums.PBInstalledState.Installed;
                            }
                            // -1 marks a missing value. When both values exist, they replace the
                            // file result: ActivationStatus 1 with DaysLeft 0 gives Registered,
                            // ActivationStatus 1 with DaysLeft 5 gives Expired, and any other
                            // ActivationStatus gives UnRegistered, whether or not an executable
                            // was found.
                            num = Convert.ToInt32(Registry.LocalMachine.OpenSubKey(str4).GetValue("ActivationStatus", -1));
                            num2 = Convert.ToInt32(Registry.LocalMachine.OpenSubKey(str4).GetValue("DaysLeft", -1));
                            if ((num != -1) && (num2 != -1))
                            {
                                if (num == 1)
                                {
                                    if (num2 == 0)
                                    {
                                        InstalledState = cEnums.PBInstalledState.Registered;
                                    }
                                    else
                                    {
                                        InstalledState = cEnums.PBInstalledState.Expired;
                                    }
                                }
                                else
                                {
                                    InstalledState = cEnums.PBInstalledState.UnRegistered;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                this.oUtils.WriteToFile(string.Format("{0} ::GetRCPDetails Exception - {1}", this, exception.Message));
            }
        }

        /// <summary>
        /// Sets InstalledState from another fixed HKLM key. The key's presence gives Installed, and
        /// a non-empty Path value then decides by looking for the executable there or at the
        /// fallback path. The Reg and Expired values finally set Registered, Expired or
        /// UnRegistered. That last step always assigns a state when the key exists, so a present
        /// key ends in one of those three, and a missing key leaves NotInstalled. ErrorFound is
        /// always 0.
        /// </summary>
        public void GetADUDetails(out cEnums.PBInstalledState InstalledState, out int ErrorFound)
        {
            InstalledState = cEnums.PBInstalledState.NotInstalled;
            ErrorFound = 0;
            try
            {
                string str = "SyteVia.exe";
                string path = string.Empty;
                if (cWin32APIs.GetPlatform() == cEnums.Platform.X64)
                {
                    path = Path.Combine(cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_PROGRAM_FILESX86) + @"\PC Drivers Headquarters", str);
                }
                else
                {
                    path = Path.Combine(cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_PROGRAM_FILES) + @"\PC Drivers Headquarters", str);
                }
                string str3 = @"SOFTWARE\ELSABEX";
                int num = 0;
                string text2 = string.Empty;
                if (Registry.LocalMachine.OpenSubKey(str3) != null)
                {
                    InstalledState = cEnums.PBInstalledState.Installed;
                    if (Registry.LocalMachine.OpenSubKey(str3) != null)
                    {
                        text2 = Convert.ToString(Registry.LocalMachine.OpenSubKey(str3).GetValue("Path", string.Empty));
                        if (!string.IsNullOrEmpty(text2))
                        {
                            if (File.Exists(Path.Combine(text2, str)))
                            {
                                InstalledState = cEnums.PBInstalledState.Installed;
                            }
                            else if (File.Exists(path))
                            {
                                InstalledState = cEnums.PBInstalledState.Installed;
                            }
                            else
                            {
                                InstalledState = cEnums.PBInstalledState.NotInstalled;
                            }
                        }
                        string s = Convert.ToString(Registry.LocalMachine.OpenSubKey(str3).GetValue("Reg", string.Empty));
                        num = Convert.ToInt32(Registry.LocalMachine.OpenSubKey(str3).GetValue("Expired", 0));
                        // Example: a non-empty Reg with Expired 0 gives Registered, and with
                        // Expired 1 gives Expired. An empty or missing Reg gives UnRegistered.
                        if (!string.IsNullOrEmpty(s))
                        {
                            if (num == 0)
                            {
                                InstalledState = cEnums.PBInstalledState.Registered;
                            }
                            else
                            {
                                InstalledState = cEnums.PBInstalledState.Expired;
                            }
                        }
                        else
                        {
                            InstalledState = cEnums.PBInstalledState.UnRegistered;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                this.oUtils.WriteToFile(string.Format("{0} ::GetADUDetails Exception - {1}", this, exception.Message));
            }
        }

        /// <summary>
        /// Returns true when the executable exists in the folder named by the PWPPath value under
        /// the fixed HKLM key. Failing that, it returns whether the installer file exists at the
        /// fallback path under Program Files (the 32-bit folder on 64-bit Windows). Failures are
        /// logged and give false.
        /// </summary>
        internal bool IsPrivacyProInstalled()
        {
            bool flag = false;
            try
            {
                string path = string.Empty;
                if (cWin32APIs.GetPlatform() == cEnums.Platform.X64)
                {
                    path = Path.Combine(cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_PROGRAM_FILESX86), @"GalriMex\MPUTRBL_Install.msi");
                }
                else
                {
                    path = Path.Combine(cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_PROGRAM_FILES), @"GalriMex\MPUTRBL_Install.msi");
                }
                string str2 = @"SOFTWARE\ELSABEX";
                if ((Registry.LocalMachine.OpenSubKey(str2) != null) && ((Registry.LocalMachine.OpenSubKey(str2) != null) && File.Exists(Path.Combine(Convert.ToString(Registry.LocalMachine.OpenSubKey(str2).GetValue("PWPPath", string.Empty)), "PWPrivacyPro.exe"))))
                {
                    flag = true;
                }
                if (!flag)
                {
                    flag = File.Exists(path);
                }
            }
            catch (Exception exception)
            {
                this.oUtils.WriteToFile(string.Format("{0} ::IsPrivacyProInstalled Exception - {1}", this, exception.Message));
            }
            return flag;
        }

        /// <summary>
        /// Adds a shell verb under HKEY_CLASSES_ROOT\* so the Explorer context menu for every file
        /// type shows a scan entry. The entry starts this executable with /s="%1", where the shell
        /// substitutes the chosen file's path for %1. The verb key name and display text include
        /// product names from cGlobal. Failures, such as denied access, are logged.
        /// </summary>
        public void AddInWindowsContextMenu()
        {
            try
            {
                RegistryKey key = Registry.ClassesRoot.OpenSubKey(this.sReg64PathForContextMenu, true);
                if (key != null)
                {
                    RegistryKey key2 = key.CreateSubKey("shell\\ScanWithWindowsProductProtector" + cGlobal.GetProductNameFromDesc());
                    // The default value is the menu text. The & makes the letter after it, w, the
                    // keyboard accelerator.
                    key2.SetValue(string.Empty, "Scan &with " + Path.Combine(Application.StartupPath, cGlobal.GetProductName() + " AntiSpyware"));
                    key2.Close();
                    key.Close();
                }
                // CreateSubKey opens or creates each level, so the command key is written even
                // when the block above did not run.
                RegistryKey key3 = Registry.ClassesRoot.CreateSubKey(this.sReg64PathForContextMenu + @"shell\ScanWithWindowsProductProtector" + cGlobal.GetProductNameFromDesc() + @"\command");
                if (key3 != null)
                {
                    key3.SetValue(string.Empty, Application.ExecutablePath + " /s=\"%1\"");
                    key3.Close();
                }
            }
            catch (Exception exception)
            {
                this.oUtils.WriteToFile(string.Format("{0} ::AddInWindowsContextMenu Exception - {1}", this, exception.Message));
            }
        }

        /// <summary>
        /// Deletes the verb and all its subkeys, including command. DeleteSubKeyTree throws when
        /// the verb key does not exist, so calling this with no entry only writes a log line.
        /// </summary>
        public void RemoveFromWindowsContextMenu()
        {
            try
            {
                RegistryKey key = Registry.ClassesRoot.OpenSubKey(this.sReg64PathForContextMenu, true);
                if (key != null)
                {
                    key.DeleteSubKeyTree(@"shell\ScanWithWindowsProductProtector" + cGlobal.GetProductNameFromDesc());
                    key.Close();
                }
            }
            catch (Exception exception)
            {
                this.oUtils.WriteToFile(string.Format("{0} ::RemoveFromWindowsContextMenu Exception - {1}", this, exception.Message));
            }
        }

        /// <summary>
        /// Replaces the main scheduled task. Any task of the same name, compared without case, is
        /// deleted. The new task runs this executable with sParams at every logon of a member of
        /// the built-in Users group, also on battery power. The result comes from
        /// cTaskScheduler.CreateSchedule. RegisterTaskDefinition runs whatever that returns, and an
        /// exception from either makes the result false.
        /// </summary>
        private bool CreateScheduleForStartup(string sParams)
        {
            bool flag = false;
            try
            {
                TaskService service = new TaskService();
                if ((from x in service.RootFolder.Tasks
                    where x.Name.ToLower() == this.sStartupValueName.ToLower()
                    select x).Count<Task>() > 0)
                {
                    service.RootFolder.DeleteTask(this.sStartupValueName);
                }
                TaskDefinition td = service.NewTask();
                td.Settings.Priority = ProcessPriorityClass.Normal;
                td.Settings.DisallowStartIfOnBatteries = false;
                td.Settings.StopIfGoingOnBatteries = false;
                td.Principal.GroupId = this.GetUserGroups();
                td.Principal.LogonType = TaskLogonType.Group;
                // Run level Highest is set only on Windows versions above 5, that is Vista and
                // later. On 5.x the task keeps the default level.
                if (Environment.OSVersion.Version.Major > 5)
                {
                    td.Principal.RunLevel = TaskRunLevel.Highest;
                }
                // A fresh TriggerSettings is passed by reference together with td. CreateSchedule
                // works on both before td is registered below.
                cTaskScheduler.TriggerSettings settings = new cTaskScheduler.TriggerSettings();
                td.Triggers.Add(Trigger.CreateTrigger(TaskTriggerType.Logon));
                td.Actions.Add(new ExecAction(Application.ExecutablePath, sParams, null));
                flag = this.oTaskScheduler.CreateSchedule(ref settings, ref td);
                service.RootFolder.RegisterTaskDefinition(this.sStartupValueName, td);
                service.Dispose();
            }
            catch (Exception exception)
            {
                flag = false;
                this.oUtils.WriteToFile(string.Format("{0} ::CreateScheduleForStartup Exception - {1}", this, exception.ToString()));
            }
            return flag;
        }

        /// <summary>
        /// Same as CreateScheduleForStartup, except the logon trigger's StartBoundary is now plus
        /// DelayDays, so logons before that moment do not start the task. Example: DelayDays 3 at
        /// 10:00 on a Monday leaves it inactive until 10:00 on Thursday. With DelayDays 0, the task
        /// starts at the next logon.
        /// </summary>
        private bool CreateScheduleForStartFromNow(string sParams, int DelayDays)
        {
            bool flag = false;
            try
            {
                TaskService service = new TaskService();
                if ((from x in service.RootFolder.Tasks
                    where x.Name.ToLower() == this.sStartupValueName.ToLower()
                    select x).Count<Task>() > 0)
                {
                    service.RootFolder.DeleteTask(this.sStartupValueName);
                }
                TaskDefinition td = service.NewTask();
                td.Settings.Priority = ProcessPriorityClass.Normal;
                td.Settings.DisallowStartIfOnBatteries = false;
                td.Settings.StopIfGoingOnBatteries = false;
                td.Principal.GroupId = this.GetUserGroups();
                td.Principal.LogonType = TaskLogonType.Group;
                if (Environment.OSVersion.Version.Major > 5)
                {
                    td.Principal.RunLevel = TaskRunLevel.Highest;
                }
                cTaskScheduler.TriggerSettings settings = new cTaskScheduler.TriggerSettings();
                td.Triggers.Add(Trigger.CreateTrigger(TaskTriggerType.Logon));
                td.Triggers[0].StartBoundary = DateTime.Now.AddDays((double) DelayDays);
                td.Actions.Add(new ExecAction(Application.ExecutablePath, sParams, null));
                flag = this.oTaskScheduler.CreateSchedule(ref settings, ref td);
                service.RootFolder.RegisterTaskDefinition(this.sStartupValueName, td);
                service.Dispose();
            }
            catch (Exception exception)
            {
                flag = false;
                this.oUtils.WriteToFile(string.Format("{0} ::CreateScheduleForStartFromNow Exception - {1}", this, exception.ToString()));
            }
            return flag;
        }

        /// <summary>
        /// Translates the well-known BUILTIN Users SID (S-1-5-32-545) to its account name in the
        /// system's language, for example BUILTIN\Users on English Windows. The task group is
        /// therefore found whatever its local name. Translate throws if the name cannot be
        /// resolved.
        /// </summary>
        public string GetUserGroups()
        {
            return new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null).Translate(typeof(NTAccount)).Value;
        }

        /// <summary>
        /// Registers the main silent startup entry. When the Task Scheduler service is present and
        /// Windows is above version 5, a logon task is used. Otherwise, or when that task could not
        /// be created, the HKLM Run value is written. Run_StartScan is then set to 1. An exception
        /// is logged and skips the remaining steps.
        /// </summary>
        public void AddInStartupList()
        {
            try
            {
                bool flag = false;
                // For an unregistered or expired copy with setup type NL_ONE_TIME_EMAIL_REGISTER
                // in English, the daily ChkStartup entry is removed first; RemoveFromStartupList
                // adds it back under the same test. The language test is reached only when the
                // first two hold. A null CurrentLangSettings there throws, ending the method with
                // no entry made.
                if ((!cGlobal.cRegDetails.IsRegistered || cGlobal.cRegDetails.IsExpired) && ((cGlobal.AppSetupType == cEnums.eSetupType.NL_ONE_TIME_EMAIL_REGISTER) && (cGlobal.oScanSettings.CurrentLangSettings.NameAbbv == ScanConstants.LANGUAGE_ENGLISH)))
                {
                    this.RemoveFromStartupList_ChkStartup();
                }
                string sParams = ScanConstants.SILENT_STARTUP_PARAM;
                if (this.oTaskScheduler.IsSchedulerService() && (Environment.OSVersion.Version.Major > 5))
                {
                    flag = this.CreateScheduleForStartup(sParams);
                }
                if (!flag)
                {
                    RegistryKey key = Registry.LocalMachine.CreateSubKey(this.sRegPathForStartup);
                    if (key != null)
                    {
                        // The executable path is quoted so a path with spaces stays one argument,
                        // with the parameters after the closing quote.
                        key.SetValue(this.sStartupValueName, "\"" + Application.ExecutablePath + "\" " + sParams);
                        key.Close();
                    }
                }
                cGlobal.SetRegistryValue("Run_StartScan", 1, RegistryValueKind.DWord);
            }
            catch (Exception exception)
            {
                this.oUtils.WriteToFile(string.Format("{0} ::AddInStartupList Exception - {1}", this, exception.Message));
            }
        }

        /// <summary>
        /// Replaces the ChkStartup task with one that runs every day from now, at the current time
        /// of day, for the built-in Users group. It is otherwise built like
        /// CreateScheduleForStartup and follows the same return rule.
        /// </summary>
        private bool CreateScheduleForStartup_ChkStartup(string sParams)
        {
            bool flag = false;
            try
            {
                TaskService service = new TaskService();
                if ((from x in service.RootFolder.Tasks
                    where x.Name.ToLower() == this.sStartupValueName_ChkStartup.ToLower()
                    select x).Count<Task>() > 0)
                {
                    service.RootFolder.DeleteTask(this.sStartupValueName_ChkStartup);
                }
                TaskDefinition td = service.NewTask();
                td.Settings.Priority = ProcessPriorityClass.Normal;
                td.Settings.DisallowStartIfOnBatteries = false;
                td.Settings.StopIfGoingOnBatteries = false;
                td.Principal.GroupId = this.GetUserGroups();
                td.Principal.LogonType = TaskLogonType.Group;
                if (Environment.OSVersion.Version.Major > 5)
                {
                    td.Principal.RunLevel = TaskRunLevel.Highest;
                }
                cTaskScheduler.TriggerSettings settings = new cTaskScheduler.TriggerSettings();
                // DaysInterval 1 repeats daily. StartBoundary sets both the first run and the time
                // of day of each later run.
                DailyTrigger trigger2 = new DailyTrigger {
                    DaysInterval = 1
                };
                trigger2.StartBoundary = DateTime.Now;
                td.Triggers.Add(trigger2);
                td.Actions.Add(new ExecAction(Application.ExecutablePath, sParams, null));
                flag = this.oTaskScheduler.CreateSchedule(ref settings, ref td);
                service.RootFolder.RegisterTaskDefinition(this.sStartupValueName_ChkStartup, td);
                service.Dispose();
            }
            catch (Exception exception)
            {
                flag = false;
                this.oUtils.WriteToFile(string.Format("{0} ::CreateScheduleForStartup_CheckStartup Exception - {1}", this, exception.ToString()));
            }
            return flag;
        }

        /// <summary>
        /// Registers the daily ChkStartup entry with CHKSTARTUP_PARAM, as a task when possible and
        /// otherwise as an HKLM Run value. A Run value starts the program at each logon rather than
        /// daily.
        /// </summary>
        public void AddInStartupList_ChkStartup()
        {
            try
            {
                bool flag = false;
                string sParams = ScanConstants.CHKSTARTUP_PARAM;
                if (this.oTaskScheduler.IsSchedulerService() && (Environment.OSVersion.Version.Major > 5))
                {
                    flag = this.CreateScheduleForStartup_ChkStartup(sParams);
                }
                if (!flag)
                {
                    RegistryKey key = Registry.LocalMachine.CreateSubKey(this.sRegPathForStartup);
                    if (key != null)
                    {
                        key.SetValue(this.sStartupValueName_ChkStartup, "\"" + Application.ExecutablePath + "\" " + sParams);
                        key.Close();
                    }
                }
            }
            catch (Exception exception)
            {
                this.oUtils.WriteToFile(string.Format("{0} ::AddInStartupList_ChkStartup Exception - {1}", this, exception.Message));
            }
        }

        /// <summary>
        /// Removes the ChkStartup task when the scheduler service is present, then its Run value
        /// from HKLM and HKCU. Value names are checked first because DeleteValue throws for a
        /// missing name. That check is case-sensitive, unlike the task-name check.
        /// </summary>
        public void RemoveFromStartupList_ChkStartup()
        {
            try
            {
                if (this.oTaskScheduler.IsSchedulerService())
                {
                    TaskService service = new TaskService();
                    if ((from x in service.RootFolder.Tasks
                        where x.Name.ToLower() == this.sStartupValueName_ChkStartup.ToLower()
                        select x).Count<Task>() > 0)
                    {
                        service.RootFolder.DeleteTask(this.sStartupValueName_ChkStartup);
                    }
                }
                RegistryKey key = Registry.LocalMachine.OpenSubKey(this.sRegPathForStartup, true);
                if (key != null)
                {
                    string[] values = key.GetValueNames();
                    List<string> list = new List<string>(values.Length);
                    list.AddRange(values);
                    if (list.Contains(this.sStartupValueName_ChkStartup))
                    {
                        key.DeleteValue(this.sStartupValueName_ChkStartup);
                    }
                    key.Close();
                }
                RegistryKey key2 = Registry.CurrentUser.OpenSubKey(this.sRegPathForStartup, true);
                if (key2 != null)
                {
                    string[] strArray2 = key2.GetValueNames();
                    List<string> list2 = new List<string>(strArray2.Length);
                    list2.AddRange(strArray2);
                    if (list2.Contains(this.sStartupValueName_ChkStartup))
                    {
                        key2.DeleteValue(this.sStartupValueName_ChkStartup);
                    }
                    key2.Close();
                }
            }
            catch (Exception exception)
            {
                this.oUtils.WriteToFile(string.Format("{0} ::RemoveFromStartupList_ChkStartup Exception - {1}", this, exception.Message));
            }
        }

        /// <summary>
        /// Switches the main startup entry to clean mode. The existing entry is removed first, then
        /// a new task or Run value is made under the same name with the clean parameters. English
        /// unregistered copies get the longer parameter string with the show-dialog and update
        /// options. Run_StartScan stays at the 0 that RemoveFromStartupList wrote. A null
        /// CurrentLangSettings throws after the removal, leaving no main entry.
        /// </summary>
        public void AddInStartupListForClean()
        {
            try
            {
                this.RemoveFromStartupList();
                bool flag = false;
                string sParams = ScanConstants.SILENT_STARTUP_CLEAN_PARAM;
                if ((cGlobal.oScanSettings.CurrentLangSettings.NameAbbv.ToString() == ScanConstants.LANGUAGE_ENGLISH) && !cGlobal.cRegDetails.IsRegistered)
                {
                    sParams = string.Format(ScanConstants.SILENT_STARTUP_SUFFIX_CLEAN_PARAM + " -showDialog:" + ScanConstants.PARAM_VALUE_CHKSTARTUP_SHOWDIALOG + ScanConstants.UPDATE_PARAM, new object[0]);
                }
                if (this.oTaskScheduler.IsSchedulerService() && (Environment.OSVersion.Version.Major > 5))
                {
                    flag = this.CreateScheduleForStartup(sParams);
                }
                if (!flag)
                {
                    RegistryKey key = Registry.LocalMachine.CreateSubKey(this.sRegPathForStartup);
                    if (key != null)
                    {
                        key.SetValue(this.sStartupValueName, "\"" + Application.ExecutablePath + "\" " + sParams);
                        key.Close();
                    }
                }
            }
            catch (Exception exception)
            {
                this.oUtils.WriteToFile(string.Format("{0} ::AddInStartupListForClean Exception - {1}", this, exception.Message));
            }
        }

        /// <summary>
        /// Registers the main silent startup task with its first run delayed by DelayDays. The
        /// Run-value fallback has no delay and starts the program at the next logon. Run_StartScan
        /// is not changed.
        /// </summary>
        public void AddInDelayedStartupList(int DelayDays)
        {
            try
            {
                bool flag = false;
                string sParams = ScanConstants.SILENT_STARTUP_PARAM;
                if (this.oTaskScheduler.IsSchedulerService() && (Environment.OSVersion.Version.Major > 5))
                {
                    flag = this.CreateScheduleForStartFromNow(sParams, DelayDays);
                }
                if (!flag)
                {
                    RegistryKey key = Registry.LocalMachine.CreateSubKey(this.sRegPathForStartup);
                    if (key != null)
                    {
                        key.SetValue(this.sStartupValueName, "\"" + Application.ExecutablePath + "\" " + sParams);
                        key.Close();
                    }
                }
            }
            catch (Exception exception)
            {
                this.oUtils.WriteToFile(string.Format("{0} ::AddInDelayedStartupList Exception - {1}", this, exception.Message));
            }
        }

        /// <summary>
        /// Removes the main startup entry in every form: the task, the Windows 8 tile task when
        /// cGlobal.IsWin8TileStartup is true, and the Run values in HKLM and HKCU. It first adds
        /// the daily ChkStartup entry, under the same registration, setup type and language test as
        /// AddInStartupList. Run_StartScan is set to 0 at the end.
        /// </summary>
        public void RemoveFromStartupList()
        {
            try
            {
                if ((!cGlobal.cRegDetails.IsRegistered || cGlobal.cRegDetails.IsExpired) && ((cGlobal.AppSetupType == cEnums.eSetupType.NL_ONE_TIME_EMAIL_REGISTER) && (cGlobal.oScanSettings.CurrentLangSettings.NameAbbv == ScanConstants.LANGUAGE_ENGLISH)))
                {
                    this.AddInStartupList_ChkStartup();
                }
                if (this.oTaskScheduler.IsSchedulerService())
                {
                    TaskService service = new TaskService();
                    if ((from x in service.RootFolder.Tasks
                        where x.Name.ToLower() == this.sStartupValueName.ToLower()
                        select x).Count<Task>() > 0)
                    {
                        service.RootFolder.DeleteTask(this.sStartupValueName);
                    }
                    if (cGlobal.IsWin8TileStartup())
                    {
                        if ((from x in service.RootFolder.Tasks
                            where x.Name.ToLower() == cGlobal.STARTUP_NAME_WIN8TILE.ToLower()
                            select x).Count<Task>() > 0)
                        {
                            service.RootFolder.DeleteTask(cGlobal.STARTUP_NAME_WIN8TILE);
                        }
                    }
                }
                // Each value is deleted only after its name is found, since DeleteValue throws for
                // a missing name, and that would skip the remaining deletions.
                RegistryKey key = Registry.LocalMachine.OpenSubKey(this.sRegPathForStartup, true);
                if (key != null)
                {
                    string[] values = key.GetValueNames();
                    List<string> list = new List<string>(values.Length);
                    list.AddRange(values);
                    if (list.Contains(this.sStartupValueName))
                    {
                        key.DeleteValue(this.sStartupValueName);
                    }
                    if (cGlobal.IsWin8TileStartup() && list.Contains(cGlobal.STARTUP_NAME_WIN8TILE))
                    {
                        key.DeleteValue(cGlobal.STARTUP_NAME_WIN8TILE);
                    }
                    key.Close();
                }
                RegistryKey key2 = Registry.CurrentUser.OpenSubKey(this.sRegPathForStartup, true);
                if (key2 != null)
                {
                    string[] strArray2 = key2.GetValueNames();
                    List<string> list2 = new List<string>(strArray2.Length);
                    list2.AddRange(strArray2);
                    if (list2.Contains(this.sStartupValueName))
                    {
                        key2.DeleteValue(this.sStartupValueName);
                    }
                    if (cGlobal.IsWin8TileStartup() && list2.Contains(cGlobal.STARTUP_NAME_WIN8TILE))
                    {
                        key2.DeleteValue(cGlobal.STARTUP_NAME_WIN8TILE);
                    }
                    key2.Close();
                }
                cGlobal.SetRegistryValue("Run_StartScan", 0, RegistryValueKind.DWord);
            }
            catch (Exception exception)
            {
                this.oUtils.WriteToFile(string.Format("{0} ::RemoveFromStartupList Exception - {1}", this, exception.Message));
            }
        }

        public void SetLanguage(string sLangaugeName)
        {
            try
            {
            }
            catch (Exception exception)
            {
                this.oUtils.WriteToFile(string.Format("{0} ::SetLanguage Exception - {1}", this, exception.Message));
            }
        }

        /// <summary>
        /// Resets the proxy fields to auto-detect with no proxy, then loads the first ProxySetting
        /// row when its ProxySettingOK is 1. With no row the defaults stand, and a row with any
        /// other ProxySettingOK resets them again. _UseAuthenication is changed only when a row's
        /// values are read.
        /// </summary>
        public void GetInternetSettings()
        {
            try
            {
                this.AutoDetectIESettings = true;
                this._UseProxy = false;
                this._IPAddress = this._UserName = this._Password = string.Empty;
                this._Port = 0;
                DataSet set = this.oSQLiteFunc.SelectData("Select * From ProxySetting");
                if ((set.Tables.Count > 0) && (set.Tables[0].Rows.Count > 0))
                {
                    if (Convert.ToInt32(set.Tables[0].Rows[0]["ProxySettingOK"]) == 1)
                    {
                        this._UseProxy = Convert.ToBoolean(set.Tables[0].Rows[0]["UseProxy"]);
                        this._IPAddress = Convert.ToString(set.Tables[0].Rows[0]["ProxyIPAddress"]);
                        // An empty ProxyPort reads as 0. A NULL also converts to empty text, so it
                        // gives 0 too.
                        this._Port = Convert.ToInt32(Convert.ToString(set.Tables[0].Rows[0]["ProxyPort"]) == string.Empty ? ((object) 0) : set.Tables[0].Rows[0]["ProxyPort"]);
                        this.AutoDetectIESettings = Convert.ToBoolean(set.Tables[0].Rows[0]["AutoDetectProxyIE"]);
                        this._UseAuthenication = Convert.ToBoolean(set.Tables[0].Rows[0]["UseAuthentication"]);
                        this._UserName = Convert.ToString(set.Tables[0].Rows[0]["UserName"]);
                        this._Password = Convert.ToString(set.Tables[0].Rows[0]["Password"]);
                    }
                    else
                    {
                        this.AutoDetectIESettings = true;
                        this._UseProxy = false;
                        this._IPAddress = this._UserName = this._Password = string.Empty;
                        this._Port = 0;
                    }
                }
            }
            catch (Exception exception)
            {
                this.oUtils.WriteToFile(string.Format("{0} ::GetInternetSettings Exception - {1}", this, exception.Message));
            }
        }

        /// <summary>
        /// Writes the proxy settings into the row with the highest rowid, or inserts one when the
        /// table is empty. An inserted row gets ProxySettingOK 1 from the column default, so
        /// GetInternetSettings accepts it. The in-memory fields stay as they are until
        /// GetInternetSettings runs. Returns false after logging on failure.
        /// </summary>
        public bool SetInternetSettings(bool UseProxy, bool AutoDetectIESettings, string IPAddress, int Port, bool UseAuthentication, string userName, string sPassword)
        {
            bool flag = false;
            try
            {
                uint max = this.oSQLiteFunc.getMax("ProxySetting", "rowid");
                if (max > 0)
                {
                    // Example: no proxy, auto-detect on, empty address and credentials, port 0 and
                    // rowid 1 give update ProxySetting SET UseProxy = 0, AutoDetectProxyIE = 1,
                    // ProxyIPAddress = '', ProxyPort = 0, UseAuthentication = 0, UserName = '',
                    // Password = '' where rowid = '1'.
                    this.oSQLiteFunc.deleteData(string.Format("update ProxySetting SET UseProxy = {0}, AutoDetectProxyIE = {1}, ProxyIPAddress = '{2}', ProxyPort = {3}, UseAuthentication = {4}, UserName = '{5}', Password = '{6}' where rowid = '{7}'", new object[] { Convert.ToInt32(UseProxy), Convert.ToInt32(AutoDetectIESettings), EscapeSqlValue(IPAddress), Port, Convert.ToInt32(UseAuthentication), EscapeSqlValue(userName), EscapeSqlValue(sPassword), max }));
                }
                else
                {
                    this.oSQLiteFunc.insertData("ProxySetting", new string[] { "UseProxy", "AutoDetectProxyIE", "ProxyIPAddress", "ProxyPort", "UseAuthentication", "UserName", "Password" }, new byte[] { 2, 2, 1, 1, 2, 1, 1 }, new string[] { UseProxy.ToString(), AutoDetectIESettings.ToString(), IPAddress, Port.ToString(), UseAuthentication.ToString(), userName, sPassword });
                }
                flag = true;
            }
            catch (Exception exception)
            {
                this.oUtils.WriteToFile(string.Format("{0} ::SetInternetSettings Exception - {1}", this, exception.Message));
            }
            return flag;
        }

        /// <summary>
        /// Reloads the stored settings and builds the proxy for web requests. An explicit host and
        /// port are used only when a proxy is on and auto-detect is off, with credentials when
        /// UseAuthentication is set. Every other case returns WebProxy.GetDefaultProxy, the proxy
        /// configured in Internet Explorer. Returns null when any step throws.
        /// </summary>
        public WebProxy LoadProxySettings()
        {
            WebProxy proxy = null;
            try
            {
                this.GetInternetSettings();
                if (this._UseProxy)
                {
                    if (!this.AutoDetectIESettings)
                    {
                        proxy = new WebProxy(this._IPAddress, this._Port);
                        if (this._UseAuthenication)
                        {
                            NetworkCredential credential = new NetworkCredential(this._UserName, this._Password);
                            proxy.Credentials = credential;
                        }
                    }
                    else
                    {
                        proxy = WebProxy.GetDefaultProxy();
                    }
                }
                else
                {
                    proxy = WebProxy.GetDefaultProxy();
                }
            }
            catch (Exception exception)
            {
                this.oUtils.WriteToFile(string.Format("{0} ::LoadProxySettings Exception - {1}", this, exception.Message));
            }
            return proxy;
        }

        /// <summary>
        /// Loads HostShieldEnabled and IEHomeScanEnabled. An unregistered or expired copy gets both
        /// off without reading the table. Otherwise each ShieldList row sets the flag for its
        /// ShieldName, and a row with any other ShieldName turns both off, so row order matters:
        /// rows for host on, IE home on, then an unknown value leave both false. With no rows the
        /// flags keep their previous values.
        /// </summary>
        public void GetShieldSettings()
        {
            try
            {
                if (!cGlobal.cRegDetails.IsRegistered || cGlobal.cRegDetails.IsExpired)
                {
                    this.HostShieldEnabled = this.IEHomeScanEnabled = false;
                }
                else
                {
                    if (this.oSQLiteFunc.doesTableExist("ShieldList"))
                    {
                        DataSet set = this.oSQLiteFunc.SelectData("SELECT * FROM ShieldList");
                        for (int i = 0; i < set.Tables[0].Rows.Count; i++)
                        {
                            // ShieldName holds the enum's number. Enum.Parse accepts it, and a
                            // number without a named member also parses and takes the default
                            // branch.
                            switch (((cEnums.eShieldType) Enum.Parse(typeof(cEnums.eShieldType), set.Tables[0].Rows[i]["ShieldName"].ToString())))
                            {
                                case cEnums.eShieldType.HostFileMonitor:
                                    this.HostShieldEnabled = Convert.ToBoolean(set.Tables[0].Rows[i]["ShieldState"]);
                                    break;

                                case cEnums.eShieldType.IEHomePageMonitor:
                                    this.IEHomeScanEnabled = Convert.ToBoolean(set.Tables[0].Rows[i]["ShieldState"]);
                                    break;

                                default:
                                    this.HostShieldEnabled = this.IEHomeScanEnabled = false;
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                this.oUtils.WriteToFile(string.Format("{0} ::GetShieldSettings Exception - {1}", this, exception.Message));
            }
        }

        /// <summary>
        /// Stores one shield's state in its ShieldList row, updating the highest rowid for its
        /// number or inserting the number, enum name and state. It then reloads both flags. The
        /// inserted enum name is the text the constructor looks for in ShieldEnum. Because the
        /// reload applies the registration check, the flag can read false right after true was
        /// saved.
        /// </summary>
        public bool SetShieldSettings(cEnums.eShieldType oShieldType, bool EnabledState)
        {
            bool flag = false;
            try
            {
                if (this.oSQLiteFunc.doesTableExist("ShieldList"))
                {
                    // This getMax call takes a filter, so only this shield's rows count; 0 means
                    // there are none.
                    uint max = this.oSQLiteFunc.getMax("ShieldList", "rowid", "ShieldName = " + ((int) oShieldType));
                    if (max > 0)
                    {
                        this.oSQLiteFunc.deleteData(string.Format("update ShieldList SET ShieldState = {0} where rowid = '{1}'", Convert.ToInt32(EnabledState), max));
                    }
                    else
                    {
                        this.oSQLiteFunc.insertData("ShieldList", new string[] { "ShieldName", "ShieldEnum", "ShieldState" }, new byte[] { 2, 1, 2 }, new string[] { ((int) oShieldType).ToString(), oShieldType.ToString(), EnabledState.ToString() });
                    }
                    this.GetShieldSettings();
                    flag = true;
                }
            }
            catch (Exception exception)
            {
                this.oUtils.WriteToFile(string.Format("{0} ::SetShieldSettings Exception - {1}", this, exception.Message));
            }
            return flag;
        }

        /// <summary>
        /// Returns one shield's ShieldEventList rows. The selected columns come from the
        /// lblSiteAllowed and lblSiteProtected resource strings, so those strings must be valid
        /// column expressions for that table. An empty DataSet is returned on failure.
        /// </summary>
        public DataSet GetShieldEvents(cEnums.eShieldType oShieldType)
        {
            DataSet set = new DataSet();
            try
            {
                string str = cResourceManager.LoadString("lblSiteAllowed");
                string str2 = cResourceManager.LoadString("lblSiteProtected");
                set = this.oSQLiteFunc.SelectData(string.Concat(new object[] { "SELECT ", str, ", ", str2, " FROM ShieldEventList where ShieldName = ", (int) oShieldType }));
            }
            catch (Exception exception)
            {
                this.oUtils.WriteToFile(string.Format("{0} ::GetShieldEvents Exception - {1}", this, exception.Message));
            }
            return set;
        }

        /// <summary>
        /// Appends every ShieldEventList row to ShieldEventList, with the rowid as EventID and the
        /// path lowercased. The list is not cleared first. The constructor calls this once on an
        /// empty list, and any further call adds each row again. A failure stops at that row,
        /// keeping the items added before it.
        /// </summary>
        public void LoadShieldEventList()
        {
            try
            {
                DataSet set = this.oSQLiteFunc.SelectData("SELECT * FROM ShieldEventList");
                for (int i = 0; i < set.Tables[0].Rows.Count; i++)
                {
                    cEnums.eShieldType shieldType = (cEnums.eShieldType) Enum.Parse(typeof(cEnums.eShieldType), set.Tables[0].Rows[i]["ShieldName"].ToString());
                    this.ShieldEventList.Add(new cShieldEventItem { EventID = Convert.ToInt32(set.Tables[0].Rows[i]["rowid"]), Path = Convert.ToString(set.Tables[0].Rows[i]["Path"]).ToLower(), Allowed = Convert.ToInt32(set.Tables[0].Rows[i]["Allowed"]), ShieldType = shieldType });
                }
                set.Clear();
                set.Dispose();
            }
            catch (Exception exception)
            {
                this.oUtils.WriteToFile(string.Format("{0} ::LoadShieldEventList Exception - {1}", this, exception.Message));
            }
        }

        /// <summary>
        /// Inserts an event row every time, so the table can hold the same path and shield more
        /// than once. The memory list gets an item only for a new path and shield pair. That item
        /// has EventID 0, not the new rowid, so DeleteShieldEvent_By_ID cannot find it until the
        /// list is reloaded.
        /// </summary>
        public bool AddShieldEvent(cEnums.eShieldType oShieldType, int IsAllowed, string sPath)
        {
            bool flag = false;
            // The path is lowercased before both writes, so comparisons ignore letter case. A null
            // sPath throws here, outside the try, and reaches the caller.
            sPath = sPath.ToLower();
            try
            {
                this.oSQLiteFunc.insertData("ShieldEventList", new string[] { "ShieldName", "Allowed", "Path" }, new byte[] { 2, 2, 1 }, new string[] { ((int) oShieldType).ToString(), IsAllowed.ToString(), sPath });
                if ((from x in this.ShieldEventList
                    where (x.Path == sPath) && (x.ShieldType == oShieldType)
                    select x).Count<cShieldEventItem>() == 0)
                {
                    this.ShieldEventList.Add(new cShieldEventItem { Path = sPath, Allowed = IsAllowed, ShieldType = oShieldType });
                }
            }
            catch (Exception exception)
            {
                this.oUtils.WriteToFile(string.Format("{0} ::AddShieldEvent Exception - {1}", this, exception.Message));
            }
            return flag;
        }

        /// <summary>
        /// Deletes the rows and list items with this path and shield. The path is compared as given
        /// while stored paths are lowercase, so callers should pass it lowercased. The list is
        /// replaced by a filtered copy, so references to the old list still hold the removed items.
        /// </summary>
        public bool DeleteShieldEvent(cEnums.eShieldType oShieldType, string sPath)
        {
            bool flag = false;
            try
            {
                this.oSQLiteFunc.deleteData(string.Format("delete from ShieldEventList where Path = '{0}' and ShieldName = {1}", EscapeSqlValue(sPath), (int) oShieldType));
                this.ShieldEventList = (from x in this.ShieldEventList
                    where (x.Path != sPath) || !(x.ShieldType == oShieldType)
                    select x).ToList<cShieldEventItem>();
            }
            catch (Exception exception)
            {
                this.oUtils.WriteToFile(string.Format("{0} ::DeleteShieldEvent Exception - {1}", this, exception.Message));
            }
            return flag;
        }

        /// <summary>
        /// Same as DeleteShieldEvent, keyed by rowid, which is the EventID of items loaded by
        /// LoadShieldEventList.
        /// </summary>
        public bool DeleteShieldEvent_By_ID(cEnums.eShieldType oShieldType, int nId)
        {
            bool flag = false;
            try
            {
                this.oSQLiteFunc.deleteData(string.Format("delete from ShieldEventList where rowid = {0} and ShieldName = {1}", nId, (int) oShieldType));
                this.ShieldEventList = (from x in this.ShieldEventList
                    where (x.EventID != nId) || !(x.ShieldType == oShieldType)
                    select x).ToList<cShieldEventItem>();
            }
            catch (Exception exception)
            {
                this.oUtils.WriteToFile(string.Format("{0} ::DeleteShieldEvent_By_ID Exception - {1}", this, exception.Message));
            }
            return flag;
        }

        /// <summary>
        /// Saves the current LogSendDate and LogSend values.
        /// </summary>
        public bool SaveLogSendDetails()
        {
            return this.SaveLogSendDetails(new DateTime?(this.LogSendDate), this.LogSend);
        }

        /// <summary>
        /// Writes the date and flag into the LogSendDetails row with the highest rowid, or inserts
        /// one, then writes the language to the registry as SaveGeneralSettings does. A null date
        /// is stored as empty text, and a date as text in the current culture's format.
        /// </summary>
        public bool SaveLogSendDetails(DateTime? sLogSendDate, bool sIslogsend)
        {
            bool flag = false;
            try
            {
                if (this.oSQLiteFunc.doesTableExist("Setting"))
                {
                    uint max = this.oSQLiteFunc.getMax("LogSendDetails", "rowid");
                    if (max > 0)
                    {
                        // Example: IsLogSend true with rowid 1 gives update LogSendDetails SET
                        // LogSendDate = '<date text>', IsLogSend = 1 where rowid = '1'.
                        this.oSQLiteFunc.deleteData(string.Format("update LogSendDetails SET LogSendDate = '{0}', IsLogSend = {1} where rowid = '{2}'", sLogSendDate.ToString(), Convert.ToInt32(sIslogsend), max));
                    }
                    else
                    {
                        this.oSQLiteFunc.insertData("LogSendDetails", new string[] { "LogSendDate", "IsLogSend" }, new byte[] { 1, 2, 2, 2, 2, 2, 2 }, new string[] { sLogSendDate.ToString(), sIslogsend.ToString() });
                    }
                    flag = true;
                }
                this.SetLanguageInRegistry();
            }
            catch (Exception exception)
            {
                flag = false;
                this.oUtils.WriteToFile(string.Format("{0} ::SaveLogSendDetails Exception - {1}", this, exception.Message));
            }
            return flag;
        }

        /// <summary>
        /// Loads the first LogSendDetails row into the global cGlobal.oScanSettings, not into this
        /// instance. Convert.ToDateTime parses the stored text. An empty date throws before LogSend
        /// is set, and the catch logs it.
        /// </summary>
        public void GetLogSendDetails()
        {
            try
            {
                if (this.oSQLiteFunc.doesTableExist("Setting"))
                {
                    DataSet set = this.oSQLiteFunc.SelectData("Select * From LogSendDetails");
                    if (set.Tables[0].Rows.Count > 0)
                    {
                        cGlobal.oScanSettings.LogSendDate = Convert.ToDateTime(set.Tables[0].Rows[0]["LogSendDate"]);
                        cGlobal.oScanSettings.LogSend = Convert.ToBoolean(set.Tables[0].Rows[0]["IsLogSend"]);
                    }
                    set.Dispose();
                }
            }
            catch (Exception exception)
            {
                this.oUtils.WriteToFile(string.Format("{0} ::GetLogSendDetails Exception - {1}", this, exception.Message));
            }
        }

        /// <summary>
        /// Reports whether a product is present, given an HKCU key, the value under it that holds
        /// the install folder, and an executable name. sCompletePath is set first to the fallback
        /// path under Program Files (the 32-bit folder on 64-bit Windows). Installed needs the key,
        /// a non-empty folder value, and the executable in that folder or at the fallback. A
        /// missing key gives NotInstalled even when the fallback file exists. ErrorFound is always
        /// 0.
        /// </summary>
        public void GetProductDetails(out cEnums.PBInstalledState InstalledState, out int ErrorFound, string sKey, string sProductFolderName, string sExename, string sKeyValueInstallPath, out string sCompletePath)
        {
            sCompletePath = string.Empty;
            InstalledState = cEnums.PBInstalledState.NotInstalled;
            ErrorFound = 0;
            try
            {
                if (cWin32APIs.GetPlatform() == cEnums.Platform.X64)
                {
                    // Example: folder Tools and executable t.exe on 64-bit Windows give <32-bit
                    // Program Files>\Tools\t.exe.
                    sCompletePath = Path.Combine(cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_PROGRAM_FILESX86) + @"\" + sProductFolderName, sExename);
                }
                else
                {
                    sCompletePath = Path.Combine(cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_PROGRAM_FILES) + @"\" + sProductFolderName, sExename);
                }
                string path = string.Empty;
                if (Registry.CurrentUser.OpenSubKey(sKey) != null)
                {
                    InstalledState = cEnums.PBInstalledState.NotInstalled;
                    if (Registry.CurrentUser.OpenSubKey(sKey) != null)
                    {
                        path = Convert.ToString(Registry.CurrentUser.OpenSubKey(sKey).GetValue(sKeyValueInstallPath, string.Empty));
                        if (!string.IsNullOrEmpty(path))
                        {
                            if (File.Exists(Path.Combine(path, sExename)))
                            {
                                InstalledState = cEnums.PBInstalledState.Installed;
                            }
                            else if (File.Exists(sCompletePath))
                            {
                                InstalledState = cEnums.PBInstalledState.Installed;
                            }
                            else
                            {
                                InstalledState = cEnums.PBInstalledState.NotInstalled;
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                this.oUtils.WriteToFile(string.Format("{0} ::GetProductDetails Exception - {1}", this, exception.Message));
                InstalledState = cEnums.PBInstalledState.NotInstalled;
            }
        }

        /// <summary>
        /// Calls GetProductDetails on the global cGlobal.oScanSettings with a fixed key, folder,
        /// executable and InstallPath value name. The returned path and error count are discarded.
        /// </summary>
        public void GetProductDetails_PR(out cEnums.PBInstalledState InstalledState)
        {
            string str = string.Empty;
            InstalledState = cEnums.PBInstalledState.NotInstalled;
            try
            {
                string sKey = @"Software\NordeDor\Pc Repair Maintenance Toolkit";
                string sProductFolderName = "PC Repair Maintenance Toolkit";
                string sExename = "PRMaintain.exe";
                string sKeyValueInstallPath = "InstallPath";
                int num = 0;
                cGlobal.oScanSettings.GetProductDetails(out InstalledState, out num, sKey, sProductFolderName, sExename, sKeyValueInstallPath, out str);
            }
            catch (Exception exception)
            {
                this.oUtils.WriteToFile(string.Format("{0} ::GetProductDetails_PR Exception - {1}", this, exception.Message));
                InstalledState = cEnums.PBInstalledState.NotInstalled;
            }
        }

        /// <summary>
        /// Holds what GetInternetSettings loaded. SetInternetSettings takes its values as arguments
        /// and does not read these properties.
        /// </summary>
        public bool UseProxy
        {
            get
            {
                return this._UseProxy;
            }
            set
            {
                this._UseProxy = value;
            }
        }

        public bool UseAuthenication
        {
            get
            {
                return this._UseAuthenication;
            }
            set
            {
                this._UseAuthenication = value;
            }
        }

        public bool AutoDetectIESettings
        {
            get
            {
                return this._AutoDetectIESettings;
            }
            set
            {
                this._AutoDetectIESettings = value;
            }
        }

        public string IPAddress
        {
            get
            {
                return this._IPAddress;
            }
            set
            {
                this._IPAddress = value;
            }
        }

        public int Port
        {
            get
            {
                return this._Port;
            }
            set
            {
                this._Port = value;
            }
        }

        public string UserName
        {
            get
            {
                return this._UserName;
            }
            set
            {
                this._UserName = value;
            }
        }

        /// <summary>
        /// Backed by _Password, the value GetInternetSettings loads from the ProxySetting row.
        /// </summary>
        public string Passoword
        {
            get
            {
                return this._Password;
            }
            set
            {
                this._Password = value;
            }
        }

        /// <summary>
        /// GetShieldSettings sets this. Setting it directly does not reach ShieldList;
        /// SetShieldSettings writes that table.
        /// </summary>
        public bool HostShieldEnabled
        {
            get
            {
                return this._HostShieldEnabled;
            }
            set
            {
                this._HostShieldEnabled = value;
            }
        }

        public bool IEHomeScanEnabled
        {
            get
            {
                return this._IEHomeScanEnabled;
            }
            set
            {
                this._IEHomeScanEnabled = value;
            }
        }

        public List<cShieldEventItem> ShieldEventList
        {
            get
            {
                return this._ShieldEventList;
            }
            set
            {
                this._ShieldEventList = value;
            }
        }

        /// <summary>
        /// Text put in place of the FRM31_MSG1 token of localised strings; empty until set.
        /// </summary>
        public string FRM31_MSG1 { get; set; } = string.Empty;

        /// <summary>
        /// The tray nag's counter and flag are kept with the other registry settings.
        /// </summary>
        public int Nag_Number_NLNoInfection_Tray
        {
            get { return cGlobal.oRegistrySettings.Nag_Number_NLNoInfection_Tray; }
            set { cGlobal.oRegistrySettings.Nag_Number_NLNoInfection_Tray = value; }
        }

        public bool IsShown_NLNoInfection_Tray_Nag
        {
            get { return cGlobal.oRegistrySettings.IsShown_NLNoInfection_Tray_Nag; }
            set { cGlobal.oRegistrySettings.IsShown_NLNoInfection_Tray_Nag = value; }
        }

        public cLanguageSettings CurrentLangSettings
        {
            get
            {
                return this._CurrentLangSettings;
            }
            set
            {
                this._CurrentLangSettings = value;
            }
        }

        public bool AutoScan
        {
            get
            {
                return this._AutoScan;
            }
            set
            {
                this._AutoScan = value;
            }
        }

        public bool AutoLaunch
        {
            get
            {
                return this._AutoLaunch;
            }
            set
            {
                this._AutoLaunch = value;
            }
        }

        /// <summary>
        /// The constructor defaults this to true. SaveUpdateSettings writes the column without
        /// changing it.
        /// </summary>
        public bool AutoUpdate
        {
            get
            {
                return this._AutoUpdate;
            }
            set
            {
                this._AutoUpdate = value;
            }
        }

        /// <summary>
        /// Stored in Setting; the registry language values, LanguageCode and LanguageID, are kept
        /// separately.
        /// </summary>
        public int LanguagePref
        {
            get
            {
                return this._LanguagePref;
            }
            set
            {
                this._LanguagePref = value;
            }
        }

        /// <summary>
        /// Setting this also copies the value to cGlobal.bExitOnClose, so ShowGeneralSettings
        /// updates both.
        /// </summary>
        public bool ExitOnClose
        {
            get
            {
                return this._ExitOnClose;
            }
            set
            {
                this._ExitOnClose = value;
                cGlobal.bExitOnClose = value;
            }
        }

        public bool ScanCompressedFile
        {
            get
            {
                return this._ScanCompressedFile;
            }
            set
            {
                this._ScanCompressedFile = value;
            }
        }

        /// <summary>
        /// Starts empty. GetLanguageCodeFromLangID searches the global instance's list, so lookups
        /// succeed only when entries are added there.
        /// </summary>
        public List<cLanguageSettings> LanguageDetails
        {
            get
            {
                return this._LanguageDetails;
            }
            set
            {
                this._LanguageDetails = value;
            }
        }

        /// <summary>
        /// Both SaveGeneralSettings overloads save this property.
        /// </summary>
        public bool AutoSendLogs
        {
            get
            {
                return this._AutoSendLogs;
            }
            set
            {
                this._AutoSendLogs = value;
            }
        }

        /// <summary>
        /// Null until one of the language methods runs. SetLanguageInRegistry replaces a null or
        /// empty code with "en".
        /// </summary>
        public string LanguageCode
        {
            get
            {
                return this._LanguageCode;
            }
            set
            {
                this._LanguageCode = value;
            }
        }

        /// <summary>
        /// SetLanguageInRegistry stores this as a DWORD. GetLanguageCodeFromLangID maps it to a
        /// code through LanguageDetails.
        /// </summary>
        public int LanguageID
        {
            get
            {
                return this._LanguageId;
            }
            set
            {
                this._LanguageId = value;
            }
        }

        public bool LogSend
        {
            get
            {
                return this._LogSend;
            }
            set
            {
                this._LogSend = value;
            }
        }

        /// <summary>
        /// Stays DateTime.MinValue until GetLogSendDetails or a caller sets it.
        /// SaveLogSendDetails() saves whatever it holds.
        /// </summary>
        public DateTime LogSendDate
        {
            get
            {
                return this._LogSendDate;
            }
            set
            {
                this._LogSendDate = value;
            }
        }
    }
}
