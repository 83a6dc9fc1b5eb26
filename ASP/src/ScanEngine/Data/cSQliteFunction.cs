/*
 * Wraps one SQLiteConnection (m_dataConnection) for running SQL against a SQLite file: the
 * CreateConnection overloads build a connection string, and the select, count, scalar, max,
 * insert, update and delete methods run commands over that connection. Most of them close the
 * connection if it is open, open it, execute, and close it again, so each call stands alone.
 * Insert, update, delete and the filtered SelectData build SQL by joining table, field and where
 * text, then bind values from parallel arrays of names, DataType codes and string values.
 * FillBlankDataSet and UpdateViaDataSet form a separate pair on oConnection: fill first, edit
 * oDsUpdate.Tables[0], then update. The shared fields ds and m_dataCommandSelect are replaced on
 * every call, and failures are either handed to m_utils.WriteToFile with a default result or left
 * to reach the caller, depending on the method.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;

using ScanEngine.Utils;

namespace ScanEngine.Data
{
    /// <summary>
    /// Keeps no lock or reader state between calls, so overlapping calls on one instance share and
    /// overwrite ds, m_dataCommandSelect and the open or closed state of m_dataConnection.
    /// </summary>
    public class cSQliteFunction
    {
        #region Data Type
        /// <summary>
        /// Byte codes that callers put in the field type arrays to choose how each string value is
        /// converted and bound; a code other than 1, 2 or 3 matches no branch, so that parameter is
        /// never added to the command.
        /// </summary>
        public enum DataType
        {
            String = 1,
            Number = 2,
            DateTime = 3
        }
        #endregion

        #region Instance Variable
        /// <summary>
        /// Used by every query method except FillBlankDataSet and UpdateViaDataSet, which use
        /// oConnection instead.
        /// </summary>
        private SQLiteConnection m_dataConnection; //database connection
        /// <summary>
        /// Reassigned by each query method, so it only ever holds the command of the latest call.
        /// </summary>
        private SQLiteCommand m_dataCommandSelect;
        private SQLiteCommand m_command;
        /// <summary>
        /// Public and replaced by SelectData, getCount, getSpywareMax and getDateTime, so its
        /// content reflects only the most recent of those calls.
        /// </summary>
        public DataSet ds;
        private SQLiteDataAdapter m_dataAdapter;
        /// <summary>
        /// Lower bound that getSpywareMax raises a found maximum to; both constructors set it to
        /// 100000.
        /// </summary>
        public uint uiMinId;
        /// <summary>
        /// Passed to the six-argument CreateConnection and CreateConnectionString overloads, whose
        /// built string contains neither value; the string constructor leaves both null.
        /// </summary>
        private string DB_USERNAME;
        private string DB_PASSWORD;
        /// <summary>
        /// Default for the Compress flag in the overloads that take no flag; the parameterless
        /// constructor sets it and m_bCreateNew to true, while the string constructor leaves both
        /// at the bool default false.
        /// </summary>
        private bool m_bIsCompressed;
        private bool m_bCreateNew;
        #endregion

        #region Instance Variable For Function FillBlankDataset
        /// <summary>
        /// Created without a connection string, so a caller must set oConnection.ConnectionString
        /// before FillBlankDataSet or UpdateViaDataSet can reach a database.
        /// </summary>
        public SQLiteConnection oConnection;       //connection
        public SQLiteCommand oCommand;             //command
        public SQLiteCommandBuilder oCommandBuilder;   //command builder
        /// <summary>
        /// Kept between FillBlankDataSet and UpdateViaDataSet because the command builder attached
        /// to it supplies the insert, update and delete commands that Update needs.
        /// </summary>
        public SQLiteDataAdapter oAdatpter;        //adatapter
        public DataSet oDsUpdate;                //data set
        #endregion

        /// <summary>
        /// Receives the error text from every catch block that writes one.
        /// </summary>
        ScanEngine.Utils.CUtils m_utils = new Utils.CUtils();

        #region Constructor
        /// <summary>
        /// Ends with m_dataConnection holding an empty connection string, so a CreateConnection
        /// overload or the DatabaseConnectionString setter has to run before any query.
        /// </summary>
        public cSQliteFunction()
        {
            m_dataConnection = new System.Data.SQLite.SQLiteConnection();
            m_dataCommandSelect = new System.Data.SQLite.SQLiteCommand();
            m_command = new System.Data.SQLite.SQLiteCommand();
            m_dataAdapter = new System.Data.SQLite.SQLiteDataAdapter();
            uiMinId = 100000;
            oConnection = new System.Data.SQLite.SQLiteConnection();
            DB_USERNAME = "";
            DB_PASSWORD = "";
            m_bIsCompressed = true;
            m_bCreateNew = true;
            string sConnectionString = "";
            m_dataConnection = new System.Data.SQLite.SQLiteConnection(sConnectionString);
        }

        /// <summary>
        /// Uses the given string as is; unlike the parameterless constructor it does not set the
        /// compress and create-new defaults or the user name and password fields.
        /// </summary>
        public cSQliteFunction(string connectionString)
        {
            m_dataConnection = new System.Data.SQLite.SQLiteConnection();
            m_dataCommandSelect = new System.Data.SQLite.SQLiteCommand();
            m_command = new System.Data.SQLite.SQLiteCommand();
            m_dataAdapter = new System.Data.SQLite.SQLiteDataAdapter();
            uiMinId = 100000;
            oConnection = new System.Data.SQLite.SQLiteConnection();
            m_dataConnection = new System.Data.SQLite.SQLiteConnection(connectionString);
        }



        /// <summary>
        /// Get / Set The Connection String Of Database
        /// </summary>
        public string DatabaseConnectionString
        {
            get
            {
                return m_dataConnection.ConnectionString;
            }
            // Changes the string directly, without the close-if-open step that the six-argument
            // CreateConnection performs first.
            set
            {
                m_dataConnection.ConnectionString = value;
            }
        }

        /// <summary>
        /// Get / Set The Connection String Of Database
        /// </summary>
        public SQLiteConnection DatabaseConnection
        {
            get
            {
                return m_dataConnection;
            }
            // Replaces the connection object itself; the previous connection is neither closed nor
            // disposed here.
            set
            {
                m_dataConnection = value;
            }
        }

        /// <summary>
        /// Read only by the CreateConnection and CreateConnectionString overloads that take no
        /// compress flag; overloads with an explicit flag ignore it.
        /// </summary>
        public bool IsCompressed
        {
            get
            {
                return m_bIsCompressed;
            }
            set
            {
                m_bIsCompressed = value;
            }
        }

        public bool CreateNew
        {
            get
            {
                return m_bCreateNew;
            }
            set
            {
                m_bCreateNew = value;
            }
        }
        #endregion

        #region Connect Database
        /// <summary>
        /// Create Connection String To Create Connection String To Local Database
        /// </summary>
        /// <param name="databaseName">Name Of The Database</param>
        /// <param name="IsCompressed">Compress The Data</param>
        /// <param name="CreateNew">Create The Data</param>
        public void CreateConnection(string databaseName, bool IsCompressed, bool CreateNew)
        {
            // Resolves the file name against the shared default folder cGlobal.DatabasePath.
            CreateConnection(cGlobal.DatabasePath, databaseName, IsCompressed, CreateNew, DB_USERNAME, DB_PASSWORD);
        }

        /// <summary>
        /// Create Connection String To Create Connection String To Local Database
        /// </summary>
        /// <param name="databaseName">Name Of The Database</param>
        /// <param name="IsCompressed">Compress The Data</param>
        /// <param name="CreateNew">Create The Data</param>
        public void CreateConnection(string DatabasePath, string databaseName, bool IsCompressed, bool CreateNew)
        {
            CreateConnection(DatabasePath, databaseName, IsCompressed, CreateNew, DB_USERNAME, DB_PASSWORD);
        }

        /// <summary>
        /// Create Connection String To Create Connection String To Local Database
        /// </summary>
        /// <param name="databaseName">Name Of The Database</param>
        public void CreateConnection(string DatabasePath, string databaseName)
        {
            CreateConnection(DatabasePath, databaseName, m_bIsCompressed, m_bCreateNew, DB_USERNAME, DB_PASSWORD);
        }

        /// <summary>
        /// Splits at the last backslash: "C:\data\scan.db" gives folder "C:\data" and name
        /// "scan.db". With no backslash, the whole text is taken as the name and placed in
        /// cGlobal.DatabasePath; forward slashes are not split on.
        /// </summary>
        public void CreateConnection(string DatabaseFullPath)
        {
            string dbPath = string.Empty;
            string dbName = String.Empty;
            if (DatabaseFullPath.Contains("\\"))
            {
                dbPath = DatabaseFullPath.Substring(0, DatabaseFullPath.LastIndexOf("\\"));
                dbName = DatabaseFullPath.Substring(DatabaseFullPath.LastIndexOf("\\") + 1);
            }
            else
            {
                dbPath = cGlobal.DatabasePath;
                dbName = DatabaseFullPath;
            }
            CreateConnection(dbPath, dbName, m_bIsCompressed, m_bCreateNew, DB_USERNAME, DB_PASSWORD);
        }

        /// <summary>
        /// Create Connection String To Create Connection String To Database Stored On Network
        /// </summary>
        /// <param name="databaseName">Name Of The Database</param>
        /// <param name="IsCompressed">Compress The Data</param>
        /// <param name="CreateNew">Create The Data</param>
        /// <param name="sUserName">User name to log in to Database</param>
        /// <param name="sPassword">User password to log in to Database</param>
        public void CreateConnection(string DatabasePath, string databaseName, bool IsCompressed, bool CreateNew, string sUserName, string sPassword)
        {
            // For folder "C:\data" and name "scan.db" with both flags true this gives "Data
            // Source=C:\data\scan.db;Persist Security Info=False;New=True;Compress=True;", since
            // bool formats as True or False; sUserName and sPassword do not appear in it.
            string sDatawareConnectionString = string.Format("Data Source={0};Persist Security Info=False;New={1};Compress={2};", Path.Combine(DatabasePath, databaseName), CreateNew, IsCompressed);

            // Null only if the DatabaseConnection setter was given null, so the object is
            // recreated around the new string.
            if (m_dataConnection == null)
            {
                m_dataConnection = new System.Data.SQLite.SQLiteConnection(sDatawareConnectionString);
            }
            else
            {
                // Closes an open connection before its string is swapped; the new string takes
                // effect at the next Open.
                if (m_dataConnection.State == ConnectionState.Open)
                {
                    m_dataConnection.Close();
                }
                m_dataConnection.ConnectionString = sDatawareConnectionString;
            }
        }

        /// <summary>
        /// Create Connection String To Create Connection String To Local Database
        /// </summary>
        /// <param name="databaseName">Name Of The Database</param>
        /// <param name="IsCompressed">Compress The Data</param>
        public string CreateConnectionString(string databaseName, bool IsCompressed, bool CreateNew)
        {
            // Returns the string without touching m_dataConnection, unlike the matching
            // CreateConnection overload.
            return CreateConnectionString(cGlobal.DatabasePath, databaseName, IsCompressed, CreateNew, DB_USERNAME, DB_PASSWORD);
        }

        /// <summary>
        /// Create Connection String To Create Connection String To Local Database
        /// </summary>
        /// <param name="databaseName">Name Of The Database</param>
        /// <param name="IsCompressed">Compress The Data</param>
        public string CreateConnectionString(string DatabasePath, string databaseName, bool IsCompressed, bool CreateNew)
        {
            return CreateConnectionString(DatabasePath, databaseName, IsCompressed, CreateNew, DB_USERNAME, DB_PASSWORD);
        }

        /// <summary>
        /// Create Connection String To Create Connection String To Local Database
        /// </summary>
        /// <param name="databaseName">Name Of The Database</param>
        public string CreateConnectionString(string DatabasePath, string databaseName)
        {
            return CreateConnectionString(DatabasePath, databaseName, m_bIsCompressed, m_bCreateNew, DB_USERNAME, DB_PASSWORD);
        }

        /// <summary>
        /// Same backslash split and cGlobal.DatabasePath fallback as CreateConnection(string), but
        /// only returns the text.
        /// </summary>
        public string CreateConnectionString(string DatabaseFullPath)
        {
            string dbPath = string.Empty;
            string dbName = String.Empty;
            if (DatabaseFullPath.Contains("\\"))
            {
                dbPath = DatabaseFullPath.Substring(0, DatabaseFullPath.LastIndexOf("\\"));
                dbName = DatabaseFullPath.Substring(DatabaseFullPath.LastIndexOf("\\") + 1);
            }
            else
            {
                dbPath = cGlobal.DatabasePath;
                dbName = DatabaseFullPath;
            }
            return CreateConnectionString(dbPath, dbName, m_bIsCompressed, m_bCreateNew, DB_USERNAME, DB_PASSWORD);
        }

        /// <summary>
        /// Create Connection String To Create Connection String To Local Database
        /// </summary>
        /// <param name="databaseName">Name Of The Database</param>
        /// <param name="IsCompressed">Compress The Data</param>
        /// <param name="CreateNew">Create The Data</param>
        /// <param name="sUserName">User name to log in to Database</param>
        /// <param name="sPassword">User password to log in to Database</param>
        public string CreateConnectionString(string DatabasePath, string databaseName, bool IsCompressed, bool CreateNew, string sUserName, string sPassword)
        {
            // Same format as CreateConnection builds, so a string from here and one set there
            // agree for the same arguments.
            return string.Format("Data Source={0};Persist Security Info=False;New={1};Compress={2};", Path.Combine(DatabasePath, databaseName), CreateNew, IsCompressed);
        }
        #endregion

        #region Get Data From Database

        /// <summary>
        /// Runs a select on oConnection through a new adapter and command builder; Fill opens and
        /// closes the connection itself when it is closed. The builder can derive write commands
        /// only from a single-table select that returns a key. On failure the message is written
        /// and oDsUpdate is left as a DataSet with no tables.
        /// </summary>
        public void FillBlankDataSet(string sQuery)
        {
            //create dataset instance
            try
            {
                // A new DataSet on every call discards any rows and unsaved edits from an earlier
                // fill.
                oDsUpdate = new DataSet();

                //create new command
                oCommand = new SQLiteCommand(sQuery, oConnection);

                //create new adapter
                oAdatpter = new SQLiteDataAdapter(oCommand);

                //create new command builder
                oCommandBuilder = new SQLiteCommandBuilder(oAdatpter);

                //fill the dataset
                oAdatpter.Fill(oDsUpdate);
            }
            catch (Exception ex)
            {
                m_utils.WriteToFile("Blank Dataset" + ex.Message);
            }
        }

        /// <summary>
        /// Writes the edits a caller made to oDsUpdate.Tables[0] back through oAdatpter. It returns
        /// false without opening the connection when nothing was filled or the table has no rows.
        /// When the fill had failed, Tables[0] throws inside the try, so the call logs the error
        /// and returns false.
        /// </summary>
        public bool UpdateViaDataSet()
        {
            bool functionReturnValue;
            functionReturnValue = false;

            try
            {
                if (oDsUpdate == null)
                {
                    return false;
                }

                if (oDsUpdate.Tables[0].Rows.Count == 0)
                {
                    return false;
                }

                // Opened explicitly so that the transaction and every command Update sends run on
                // the same open connection.
                oConnection.Open();

                using (SQLiteTransaction tran = oConnection.BeginTransaction())
                {
                    // Update sends an insert, update or delete for each changed row by its row
                    // state; if any of them throws, Commit is never reached, the using block
                    // disposes the transaction and rolls it back, and the catch closes the
                    // connection.
                    oAdatpter.Update(oDsUpdate.Tables[0]);
                    tran.Commit();
                    oDsUpdate.Dispose();
                    // Set only after Commit returns, so true means the whole table was written.
                    functionReturnValue = true;
                }

                oConnection.Close();
            }
            catch (Exception ex)
            {
                // Any failure, from a missing table to a rejected row, ends here and gives false.
                m_utils.WriteToFile("UpdateViaDataSet " + ex.Message);
                oConnection.Close();
            }

            return functionReturnValue;
        }

        /// <summary>
        /// Function Select All The Data From Given SQL Statement To Get The Data In DataTable
        /// </summary>
        /// <param name="sSqlQuery">SQL Query</param>
        /// <returns>DataTable</returns>
        public DataSet SelectData(string sSqlQuery)
        {
            // The adapter opens and closes m_dataConnection around Fill. On an error the same ds
            // is returned, with no tables if the query failed at once, so a caller that reads
            // Tables[0] gets an exception, as getDateTime would.
            ds = new DataSet();
            try
            {
                ds.Clear();
                SQLiteDataAdapter adapter = new SQLiteDataAdapter();
                m_dataCommandSelect = new SQLiteCommand(sSqlQuery, m_dataConnection);
                adapter = new SQLiteDataAdapter(m_dataCommandSelect);
                adapter.Fill(ds);
                // The command is disposed after Fill, so m_dataCommandSelect is left holding a
                // disposed command.
                m_dataCommandSelect.Dispose();
                return ds;
            }
            catch (Exception ex)
            {
                m_utils.WriteToFile(String.Format("Error Entry : SelectData() SQL Command: {0}, Exception: {1}", sSqlQuery, ex));
                return ds;
            }
        }

        /// <summary>
        /// Function Select All The Data From Given SQL Statement To Get The Data In SQLiteDataReader
        /// </summary>
        /// <param name="sSqlQuery">SQL Query</param>
        /// <returns>SQLiteDataReader</returns>
        public SQLiteDataReader SelectDataReader(string sSqlQuery)
        {
            // Leaves the connection open for the returned reader, and the caller has to read and
            // close it before calling another method here. The count, scalar, max, insert, update
            // and delete methods close m_dataConnection first, which ends the reader. On failure
            // this returns null.
            SQLiteDataReader dar = null;
            try
            {
                m_dataCommandSelect = new SQLiteCommand(sSqlQuery, m_dataConnection);
                // Opens only from the Closed state; an already open connection is reused as is.
                if (m_dataConnection.State == ConnectionState.Closed)
                {
                    m_dataConnection.Open();
                }
                dar = m_dataCommandSelect.ExecuteReader();
                return dar;
            }
            catch (Exception ex)
            {
                m_utils.WriteToFile(String.Format("Error Entry : SelectDataReader() SQL Command: {0}, Exception: {1}", sSqlQuery, ex));
                return dar;
            }
        }

        /// <summary>
        /// Function Select All The Data From Given SQL Statement To Get The Data In DataTable
        /// </summary>
        public DataSet SelectData(string sSqlQuery, string sWhere, string[] sFieldName, byte[] byFieldType, string[] sFieldValue)
        {
            // sWhere carries @name placeholders that match sFieldName. For example, query "select
            // * from T", where "Id=@Id", names {"Id"}, types {2} and values {"5"} run "select *
            // from T Where Id=@Id" with @Id bound to 5.
            ds = new DataSet();
            ds.Clear();
            string sSqlStatement = "";
            try
            {
                // When the three arrays differ in length, an empty DataSet with no tables comes
                // back and nothing is written to the error file.
                if ((sFieldName.Length == byFieldType.Length) && (byFieldType.Length == sFieldValue.Length))
                {
                    sSqlStatement = sSqlQuery + " Where " + sWhere;
                    m_dataCommandSelect = new SQLiteCommand(sSqlStatement, m_dataConnection);  //creating command object
                    for (byte i = 0; i < (sFieldValue.Length); i++)
                    {
                        if (byFieldType[i] == (byte)cSQliteFunction.DataType.String)
                        {
                            // Strings are bound as fixed-length ANSI text with size 4000.
                            m_dataCommandSelect.Parameters.Add("@" + sFieldName[i], DbType.AnsiStringFixedLength, 4000).Value =
                                Convert.ToString(sFieldValue[i]);
                        }
                        // if data type given is Integer
                        else if (byFieldType[i] == (byte)cSQliteFunction.DataType.Number)
                        {
                            // Declared Double but filled from Convert.ToInt32, so "3.5" or ""
                            // throws a FormatException, which the catch writes out before
                            // returning the empty ds.
                            m_dataCommandSelect.Parameters.Add("@" + sFieldName[i],
                                DbType.Double).Value =
                                Convert.ToInt32(sFieldValue[i]);
                        }
                        // if data type given is DateTime
                        else if (byFieldType[i] == (byte)cSQliteFunction.DataType.DateTime)
                        {
                            // Convert.ToDateTime parses with the current culture, so the same text
                            // can read differently on machines with other regional settings.
                            m_dataCommandSelect.Parameters.Add("@" + sFieldName[i],
                                DbType.DateTime).Value = Convert.ToDateTime(sFieldValue[i]);
                        }
                    }

                    m_dataAdapter = new SQLiteDataAdapter(m_dataCommandSelect);  //Passing command into DataAdapter
                    m_dataAdapter.Fill(ds);
                    return ds;
                }
                else
                {
                    return ds;
                }
            }
            catch (Exception ex)
            {
                m_utils.WriteToFile(String.Format("Error Entry : SelectData() SQL Command: {0}, Where Clause: {1}, Exception: {2}", sSqlQuery, sWhere, ex));
                return ds;
            }
        }
        #endregion

        #region Get Count
        //Without Where Condition
        public uint getCount(string sTableName, string sFieldName)
        {
            // No try here: a bad table or field name throws to the caller. The adapter opens and
            // closes the connection around Fill, and the count is taken from the first cell of the
            // single row a count query returns.
            ds = new DataSet();
            uint uiCount = 0;
            // creating new command object passing query and connection object
            SQLiteCommand cmdGetData = new SQLiteCommand(
                "select count(" + sFieldName + ") from " + sTableName,
                m_dataConnection);
            //Passing command into DataAdapter
            SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmdGetData);
            //Filling Dataset
            adapter.Fill(ds);
            if (ds.Tables[0].Rows.Count > 0)
            {
                //Getting Count
                uiCount = Convert.ToUInt16(ds.Tables[0].Rows[0][0]);
            }
            //Release All Objects
            ds.Clear();
            return uiCount;
        }

        //With Where Condition
        public uint getCount(string sTableName, string sFieldName, string sWhere)
        {
            // An empty sWhere leaves out the where clause; any other text is appended verbatim
            // after " where ".
            string sSqlStatement = "";
            sSqlStatement = "select count(" + sFieldName + ") from " + sTableName;
            if (sWhere != String.Empty)
            {
                sSqlStatement = sSqlStatement + " where " + sWhere;
            }

            m_dataCommandSelect = new SQLiteCommand(sSqlStatement, m_dataConnection);
            // Close then Open gives each call a freshly opened connection, and also ends any
            // reader still open from SelectDataReader.
            if (m_dataConnection.State == ConnectionState.Open)
            {
                m_dataConnection.Close();
            }
            m_dataConnection.Open();
            // Not caught, so SQL errors reach the caller, unlike getScalar.
            uint iCount = Convert.ToUInt32(m_dataCommandSelect.ExecuteScalar());
            m_dataConnection.Close();
            return iCount;
        }
        #endregion

        #region Get Scalar String and Get Scalar Int
        /// <summary>
        /// Expects the command to yield one non-negative numeric cell. No row gives 0 through
        /// Convert.ToUInt32(null); a NULL, negative or non-numeric cell throws inside the try, so
        /// it is logged and 0 is returned, the same value as a real zero.
        /// </summary>
        public uint getScalar(string Command)
        {
            uint iCount = 0;
            try
            {
                m_dataCommandSelect = new SQLiteCommand(Command, m_dataConnection);
                if (m_dataConnection.State == ConnectionState.Open)
                {
                    m_dataConnection.Close();
                }
                m_dataConnection.Open();
                iCount = Convert.ToUInt32(m_dataCommandSelect.ExecuteScalar());
                m_dataConnection.Close();
                m_dataCommandSelect.Dispose();
                return iCount;
            }
            catch (Exception e)
            {
                m_utils.WriteToFile("Error Entry: getScalar() Command: " + Command + " Exception Message: " + e.Message);
                if (m_dataConnection.State == ConnectionState.Open)
                {
                    m_dataConnection.Close();
                }
                return iCount;
            }
        }

        /// <summary>
        /// Convert.ToString turns both a missing row and a NULL cell into "", and a failure also
        /// returns "", so an empty result does not tell these cases apart.
        /// </summary>
        public string getScalarString(string Command)
        {
            string sCommand = string.Empty;
            try
            {
                m_dataCommandSelect = new SQLiteCommand(Command, m_dataConnection);
                if (m_dataConnection.State == ConnectionState.Open)
                {
                    m_dataConnection.Close();
                }
                m_dataConnection.Open();
                sCommand = Convert.ToString(m_dataCommandSelect.ExecuteScalar());
                m_dataConnection.Close();
                m_dataCommandSelect.Dispose();
                return sCommand;
            }
            catch (Exception e)
            {
                if (m_dataConnection.State == ConnectionState.Open)
                {
                    m_dataConnection.Close();
                }
                m_utils.WriteToFile("Error Entry: getScalarString() - Command: " + Command + " Exception Message: " + e.Message);
                return sCommand;
            }
        }
        #endregion

        #region Get Max
        /// <summary>
        /// On an empty table max() returns NULL, Convert.ToUInt32 throws on it, and the catch logs
        /// the error and returns 0; a real maximum of 0 returns the same value.
        /// </summary>
        public uint getMax(string sTableName, string sFieldName)
        {
            uint iMax = 0;
            try
            {
                string sSqlStatement = "select max(" + sFieldName + ") from " + sTableName;
                m_dataCommandSelect = new SQLiteCommand(sSqlStatement, m_dataConnection);
                if (m_dataConnection.State == ConnectionState.Open)
                {
                    m_dataConnection.Close();
                }
                m_dataConnection.Open();
                iMax = Convert.ToUInt32(m_dataCommandSelect.ExecuteScalar());
                m_dataConnection.Close();
                return iMax;
            }
            catch (Exception e)
            {
                if (m_dataConnection.State == ConnectionState.Open)
                {
                    m_dataConnection.Close();
                }
                m_utils.WriteToFile("Error Entry: getMax() - Table Name: " + sTableName + " Exception Message: " + e.Message);
                return iMax;
            }
        }

        /// <summary>
        /// Unlike the two-argument overload, nothing is caught here. A where clause matching no row
        /// gives 0, as for an empty table.
        /// </summary>
        public uint getMax(string sTableName, string sFieldName, string sWhere)
        {
            string sSqlStatement = "select max(" + sFieldName + ") from " + sTableName;
            // Check: If a value Given in where condition
            if (sWhere != "")
            {
                sSqlStatement = sSqlStatement + " where " + sWhere;
            }
            m_dataCommandSelect = new SQLiteCommand(sSqlStatement, m_dataConnection);
            if (m_dataConnection.State == ConnectionState.Open)
            {
                m_dataConnection.Close();
            }
            m_dataConnection.Open();
            object oMax = m_dataCommandSelect.ExecuteScalar();
            // ExecuteScalar's result is passed straight to Convert.ToUInt32 unless it is DBNull,
            // so a negative or non-numeric maximum throws to the caller.
            uint iMax = oMax == DBNull.Value ? 0 : Convert.ToUInt32(oMax);
            m_dataConnection.Close();
            return iMax;
        }

        /// <summary>
        /// Returns at least uiMinId: a stored maximum of 42 becomes 100000, 150000 stays 150000,
        /// and an empty table gives 200000. There is no try, so query errors reach the caller; the
        /// adapter opens and closes the connection itself.
        /// </summary>
        public uint getSpywareMax(string sTableName, string sFieldName)
        {
            ds = new DataSet();
            // creating new command object passing query and connection object
            string sSqlStatement = "select max(" + sFieldName + ") from " + sTableName;
            uint uiSpywareMax = 0;
            m_dataCommandSelect = new SQLiteCommand(sSqlStatement, m_dataConnection);
            //Passing command into DataAdapter
            m_dataAdapter = new SQLiteDataAdapter(m_dataCommandSelect);
            //Filling Dataset
            m_dataAdapter.Fill(ds);
            // An aggregate without group by always yields exactly one row, so Rows[0] exists even
            // for an empty table and only its cell can be NULL.
            if (ds.Tables[0].Rows[0][0] != System.DBNull.Value)
            {
                //Getting Max
                uiSpywareMax = Convert.ToUInt32(ds.Tables[0].Rows[0][0]);
                if (uiSpywareMax < uiMinId)
                {
                    uiSpywareMax = uiMinId;
                }
            }
            else
            {
                // The empty-table value is a fixed constant and does not depend on uiMinId.
                uiSpywareMax = 200000;
            }
            //Release All Objects
            ds.Clear();
            return uiSpywareMax;
        }
        #endregion

        #region Insert Data In Table
        /// <summary>
        /// 1. Parametrized SQL Function To Insert Data
        /// 2. Returns Unsigned int that shows no. of records Inserted
        /// </summary>
        public uint insertData(string sTableName, 
                               string[] sFieldName, 
                               byte[] sFieldType, 
                               string[] sFieldValue)
        {
            // The loop runs over sFieldValue.Length, so sFieldName and sFieldType need at least
            // that many entries and any extras are ignored. With names {"Name","Age"} the
            // statement becomes "insert into T ( Name,Age ) values (@Name,@Age)".
            try
            {
                string sInsertQuery = "";
                string sFieldValues = "";
                string sFieldNames = "";
                for (int i = 0; i < sFieldValue.Length; i++)
                {
                    if (i != (sFieldValue.Length - 1))
                    {
                        sFieldNames = sFieldNames + System.Convert.ToString(sFieldName[i]) + ",";
                        sFieldValues = sFieldValues + "@" + System.Convert.ToString(sFieldName[i]) + ",";
                    }
                    else
                    {
                        sFieldNames = sFieldNames + System.Convert.ToString(sFieldName[i]);
                        sFieldValues = sFieldValues + "@" + System.Convert.ToString(sFieldName[i]);
                    }
                }
                // Empty value arrays leave sFieldValues empty, and an empty table name also gives
                // 0 without running anything.
                if ((sFieldValues != "") && (sFieldValues != null) && (sTableName != ""))
                {
                    sInsertQuery = "insert into " + sTableName + " ( " + sFieldNames + " ) values (" + sFieldValues + ")";
                    // CreateCommand ties the new command to m_dataConnection, so no separate
                    // connection assignment is needed.
                    m_dataCommandSelect = m_dataConnection.CreateCommand();
                    m_dataCommandSelect.CommandText = sInsertQuery;
                    for (byte i = 0; i < sFieldValue.Length; i++)
                    {
                        // for data type string
                        if (sFieldType[i] == (byte)cSQliteFunction.DataType.String)
                        {
                            // Strings are bound as fixed-length ANSI text with size 5000, not the
                            // 4000 used in SelectData and deleteData.
                            m_dataCommandSelect.Parameters.Add("@" + System.Convert.ToString(sFieldName[i]),
                                System.Data.DbType.AnsiStringFixedLength, 5000).Value =
                                System.Convert.ToString(sFieldValue[i]);
                        }
                        // for data type integer
                        else if (sFieldType[i] == (byte)cSQliteFunction.DataType.Number)
                        {
                            // For Number fields an empty value binds DBNull, "true" or "false" in
                            // any case binds 1 or 0, and anything else must parse as Int32; "2.5"
                            // throws and the catch returns 0.
                            if (sFieldValue[i].ToString() != String.Empty)
                            {
                                if (sFieldValue[i].ToString().ToLower() == "true")
                                {
                                    m_dataCommandSelect.Parameters.Add("@" + System.Convert.ToString(sFieldName[i]),
                                        System.Data.DbType.Double).Value =
                                        1;
                                }
                                else if (sFieldValue[i].ToString().ToLower() == "false")
                                {
                                    m_dataCommandSelect.Parameters.Add("@" + System.Convert.ToString(sFieldName[i]),
                                        System.Data.DbType.Double).Value =
                                        0;
                                }
                                else
                                {
                                    m_dataCommandSelect.Parameters.Add("@" + System.Convert.ToString(sFieldName[i]),
                                       System.Data.DbType.Double).Value =
                                       Convert.ToInt32(sFieldValue[i]);
                                }
                            }
                            else
                            {
                                m_dataCommandSelect.Parameters.Add("@" + System.Convert.ToString(sFieldName[i]),
                                     System.Data.DbType.Double).Value =
                                     System.DBNull.Value;
                            }
                        }
                        // for data type datetime
                        else if (sFieldType[i] == (byte)cSQliteFunction.DataType.DateTime)
                        {
                            m_dataCommandSelect.Parameters.Add("@" + System.Convert.ToString(sFieldName[i]),
                                           System.Data.DbType.DateTime).Value =
                                           Convert.ToDateTime(sFieldValue[i]);
                        }
                    }
                    // The connection is closed if open and reopened right before execution, so no
                    // reader or earlier state carries over into the insert.
                    if (m_dataConnection.State == ConnectionState.Open)
                    {
                        m_dataConnection.Close();
                    }
                    m_dataConnection.Open();
                    int iCount = m_dataCommandSelect.ExecuteNonQuery();
                    m_dataConnection.Close();
                    m_dataCommandSelect.Dispose();
                    // ExecuteNonQuery gives the number of inserted rows, normally 1 for this
                    // single-row insert.
                    return (uint)iCount;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception e)
            {
                // A failure returns 0 after closing the connection and disposing the command,
                // which a caller cannot tell apart from an insert that affected no rows.
                m_utils.WriteToFile(String.Format("Error Entry: insertData() - Table Name: {0} - {1}", sTableName, e.ToString()));
                m_dataConnection.Close();
                if (m_dataCommandSelect != null)
                {
                    m_dataCommandSelect.Dispose();
                }
                return 0;
            }
        }

        /// <summary>
        /// Finds the file path by position in a lowercased copy and cuts it from the original, so
        /// its case is kept: "Data Source=C:\db\x.db;New=True;" yields "C:\db\x.db". This expects
        /// "data source=" with no spaces and a ';' after the path, as every string CreateConnection
        /// builds has. A missing file gives false without opening the connection.
        /// </summary>
        public bool doesTableExist(string tableName)
        {
            bool bDoesTableExist = false;
            try
            {
                string dbPath = m_dataConnection.ConnectionString.ToLower();
                
                if (dbPath.IndexOf("data source") != -1)
                {
                    dbPath = m_dataConnection.ConnectionString.Substring(dbPath.IndexOf("data source") + "data source=".Length);
                    dbPath = dbPath.Substring(0, dbPath.IndexOf(";"));

                    // If db does not exist, just return false.
                    if (!File.Exists(dbPath)){ return false; }
                }


                // The table name is bound as a parameter rather than concatenated, and any row
                // returned from sqlite_master means the table exists.
                using (SQLiteCommand fmd = new SQLiteCommand(m_dataConnection))
                {
                    if (m_dataConnection.State == ConnectionState.Open)
                    {
                        m_dataConnection.Close();
                    }
                    m_dataConnection.Open();
                    fmd.CommandText = @"SELECT name FROM sqlite_master WHERE type='table' AND name=@tableName;";
                    fmd.Parameters.AddWithValue("@tableName", tableName);
                    SQLiteDataReader dr = fmd.ExecuteReader();
                    if (dr.HasRows)
                    {
                        bDoesTableExist = true;
                    }
                    else
                    {
                        bDoesTableExist = false;
                    }
                    // The reader is disposed before the connection is closed.
                    dr.Dispose();
                    m_dataConnection.Close();
                    fmd.Dispose();
                }
            }
            catch (Exception e)
            {
                // Any failure, including a connection string without the expected ';', is logged
                // and reported as false.
                m_utils.WriteToFile(String.Format("Error Entry: doesTableExist() - Table Name: {0} - {1}", tableName, e.Message));
                bDoesTableExist = false;
            }
            return bDoesTableExist;
        }
        #endregion

        #region Update A Table
        /// <summary>
        /// 1. Update Table Function
        /// 2. Returns Unsigned int that shows no. of records Updated
        /// </summary>
        public uint updateData(string sTableName, string[] aFieldNames, byte[] aFieldTypes, string[] aFieldValues,
                               string sWhere, string[] aWhereFieldNames, byte[] aWhereFieldTypes, string[] aWhereFieldValues)
        {
            // With names {"Name","Age"} and where "Id=@Id" this builds "update T set
            // Name=@Name,Age=@Age where Id=@Id". The where placeholders are bound from the second
            // set of arrays. There is no try, so every conversion or SQL error reaches the caller.
            string sUpdateQuery = "";
            string sFieldValues = "";
            // Making the string of update fields to send in query
            for (byte i = 0; i < aFieldValues.Length; i++)
            {
                if (i != (aFieldValues.Length - 1))
                {
                    sFieldValues = sFieldValues + aFieldNames[i] + "=@" + aFieldNames[i] + ",";
                }
                else
                {
                    sFieldValues = sFieldValues + aFieldNames[i] + "=@" + aFieldNames[i];
                }
            }
            //Create The Update Query
            sUpdateQuery = "update " + sTableName + " set " + sFieldValues + " where " + sWhere;
            m_dataCommandSelect = m_dataConnection.CreateCommand();
            m_dataCommandSelect.CommandText = sUpdateQuery;
            for (byte i = 0; i < aFieldValues.Length; i++)
            {
                if (aFieldTypes[i] == (byte)cSQliteFunction.DataType.String)
                {
                    // No size is given for string parameters here, unlike in the insert and select
                    // code.
                    m_dataCommandSelect.Parameters.Add("@" + aFieldNames[i], DbType.AnsiStringFixedLength).Value = System.Convert.ToString(aFieldValues[i]);
                }
                else if (aFieldTypes[i] == (byte)cSQliteFunction.DataType.Number)
                {
                    // Unlike insertData there is no empty-value branch, so "" for a Number field
                    // reaches Convert.ToInt32 and throws to the caller.
                    if (aFieldValues[i].ToString().ToLower() == "true")
                    {
                        m_dataCommandSelect.Parameters.Add("@" + System.Convert.ToString(aFieldNames[i]),
                            System.Data.DbType.Double).Value =
                            1;
                    }
                    else if (aFieldValues[i].ToString().ToLower() == "false")
                    {
                        m_dataCommandSelect.Parameters.Add("@" + System.Convert.ToString(aFieldNames[i]),
                            System.Data.DbType.Double).Value =
                            0;
                    }
                    else
                    {
                        m_dataCommandSelect.Parameters.Add("@" + System.Convert.ToString(aFieldNames[i]),
                            System.Data.DbType.Double).Value =
                            Convert.ToInt32(aFieldValues[i]);
                    }
                }
                else if (aFieldTypes[i] == (byte)cSQliteFunction.DataType.DateTime)
                {
                    m_dataCommandSelect.Parameters.Add("@" + aFieldNames[i], DbType.DateTime).Value =
                        Convert.ToDateTime(aFieldValues[i]);
                }
            }
            // Where values are bound as the raw strings with only the declared DbType, without the
            // conversions applied to the set values above.
            for (byte i = 0; i < aWhereFieldValues.Length; i++)
            {
                if (aWhereFieldTypes[i] == (byte)cSQliteFunction.DataType.String)
                {
                    m_dataCommandSelect.Parameters.Add("@" + aWhereFieldNames[i], DbType.AnsiStringFixedLength).Value = aWhereFieldValues[i];
                }
                else if (aWhereFieldTypes[i] == (byte)cSQliteFunction.DataType.Number)
                {
                    m_dataCommandSelect.Parameters.Add("@" + aWhereFieldNames[i], DbType.Double).Value = aWhereFieldValues[i];
                }
                else if (aWhereFieldTypes[i] == (byte)cSQliteFunction.DataType.DateTime)
                {
                    m_dataCommandSelect.Parameters.Add("@" + aWhereFieldNames[i], DbType.DateTime).Value = aWhereFieldValues[i];
                }
            }
            // The command is fully built before this check; an empty table name returns 0 without
            // executing it.
            if (sTableName != "")
            {
                // Any state other than Closed is closed first, so the update always runs on a
                // freshly opened connection.
                if (m_dataConnection.State != ConnectionState.Closed)
                {
                    m_dataConnection.Close();
                }
                m_dataConnection.Open();
                int iCount = m_dataCommandSelect.ExecuteNonQuery();
                m_dataConnection.Close();
                return (uint)iCount;
            }
            return 0;
        }
        #endregion

        #region Delete From Table
        /// <summary>
        /// 1. Delete From Table Function
        /// 2. Returns Unsigned int that shows no. of records Updated
        /// </summary>
        public uint deleteData(string sTableName, string sWhere, 
                               string[] aFieldNames, 
                               byte[] aFieldTypes, 
                               string[] aFieldValues)
        {
            // sWhere holds placeholders named in aFieldNames: where "Id=@Id", names {"Id"}, types
            // {2} and values {"7"} run "delete from T where Id=@Id" with @Id bound to 7. There is
            // no try, so errors reach the caller.
            string sDeletionQuery = "";
            sDeletionQuery = "delete from " + sTableName + " where " + sWhere;
            m_dataCommandSelect = m_dataConnection.CreateCommand();
            m_dataCommandSelect.CommandText = sDeletionQuery;
            for (byte i = 0; i < aFieldValues.Length; i++)
            {
                // if data type given is String
                if (aFieldTypes[i] == (byte)cSQliteFunction.DataType.String)
                {
                    m_dataCommandSelect.Parameters.Add("@" + System.Convert.ToString(aFieldNames[i]),
                        System.Data.DbType.AnsiStringFixedLength, 4000).Value =
                        System.Convert.ToString(aFieldValues[i]);
                }
                // if data type given is Integer
                else if (aFieldTypes[i] == (byte)cSQliteFunction.DataType.Number)
                {
                    m_dataCommandSelect.Parameters.Add("@" + System.Convert.ToString(aFieldNames[i]),
                        System.Data.DbType.Double).Value =
                        Convert.ToInt32(aFieldValues[i]);
                }
                // if data type given is DateTime
                else if (aFieldTypes[i] == (byte)cSQliteFunction.DataType.DateTime)
                {
                    m_dataCommandSelect.Parameters.Add("@" + System.Convert.ToString(aFieldNames[i]),
                        System.Data.DbType.DateTime).Value =
                        Convert.ToDateTime(aFieldValues[i]);
                }
            }
            // An empty table name returns 0 without executing the command.
            if (sTableName != "")
            {
                if (m_dataConnection.State != ConnectionState.Closed)
                {
                    m_dataConnection.Close();
                }
                m_dataConnection.Open();
                int iCount = m_dataCommandSelect.ExecuteNonQuery();
                m_dataConnection.Close();
                return (uint)iCount;
            }
            return 0;
        }

        /// <summary>
        /// 1. Delete Data From Table Function
        /// 2. Returns Unsigned int that shows no. of records Updated
        /// </summary>
        public uint deleteData(string sQuery)
        {
            // Runs any non-query text, not only deletes, and returns the rows it changed; an empty
            // string returns 0 without opening the connection.
            if (sQuery != "")
            {
                m_dataCommandSelect = m_dataConnection.CreateCommand();
                m_dataCommandSelect.CommandText = sQuery;
                if (m_dataConnection.State != ConnectionState.Closed)
                {
                    m_dataConnection.Close();
                }
                m_dataConnection.Open();
                int iCount = m_dataCommandSelect.ExecuteNonQuery();
                m_dataConnection.Close();
                m_dataCommandSelect.Dispose();
                return (uint)iCount;
            }
            return 0;
        }
        #endregion

        #region Utilities
        /// <summary>
        /// Gets the current date time from database server
        /// </summary>
        public DateTime getDateTime()
        {
            // SQLite computes the local time from the host clock and returns it as text such as
            // "YYYY-MM-DD HH:MM:SS", which Convert.ToDateTime parses. Nothing is caught here, so a
            // failed SelectData makes Tables[0] throw to the caller.
            ds = SelectData("Select datetime('now','localtime')");
            return Convert.ToDateTime(ds.Tables[0].Rows[0][0]);
        }

        /// <summary>
        /// Gets the current date time from database server in type specifed as parameter
        /// </summary>
        public DateTime getDateTime(byte byDateFormat)
        {
            // Any failure falls back to the local machine clock.
            try
            {
                // byDateFormat is concatenated as a bare number among the datetime modifiers: 3
                // gives "Select dateTime('now','localtime',3, 'localtime')", and the result is
                // read from a column named "local".
                ds = SelectData("Select dateTime('now','localtime'," + byDateFormat + ", 'localtime')");
                return Convert.ToDateTime(ds.Tables[0].Rows[0]["local"]);
            }
            catch (Exception)
            {
                return DateTime.Now;
            }
        }
        #endregion

    }
}
