/*
 * Wraps a single OleDb connection to a Jet 4.0 data source and rewrites %VAR% tokens in path
 * strings. The data methods build SQL text from table and field names and bind values through
 * positional "?" parameters, whose types come from the 1/2/3 codes in a parallel byte array. The
 * command, adapter and DataSet are fields that each call replaces, so the last query's objects
 * stay on the instance. The write methods open the connection only for ExecuteNonQuery, and the
 * Fill-based reads leave opening and closing to the adapter. The string methods each push a path
 * through a fixed chain of Regex.Replace and string.Replace calls, where later steps see the
 * output of earlier ones, and deleteEnv tests a value against a fixed list.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Text.RegularExpressions;
public class OleDbFunction
{
    /// <summary>
    /// Built without a connection string, so only instances made with the fileName constructor can
    /// reach a database.
    /// </summary>
    OleDbConnection conn = new OleDbConnection();
    OleDbCommand cmd = new OleDbCommand();
    /// <summary>
    /// Public and replaced by getMax and both OledbSelectData overloads, so it holds whatever the
    /// last of those calls left; after getMax it has been cleared.
    /// </summary>
    public DataSet ds;
    /// <summary>
    /// Replaced by getMax and the filtered select; the plain select uses its own local adapter
    /// instead.
    /// </summary>
    OleDbDataAdapter adapter = new OleDbDataAdapter();
    #region
    /// <summary>
    /// These tokens serve as patterns and replacements in checkEnvironmentVar and
    /// AccessEnvironmentVar; several values repeat under different names, e.g. MyUserProfile8 and
    /// MyUserProfile21 both hold %TMP%.
    /// </summary>
    string MyUserDir = @"%USERPROFILE%";
    string MyUserProfile1 = @"%SystemRoot%";
    string Windir = @"%WINDIR%";
    string MyUserProfile = @"%SystemDrive%";
    string MyUserProfile2 = @"%ProgramFiles%";
    string MyUserProfile3 = @"%AppData%";
    string MyUserProfile5 = @"%CommonProgramFiles%";
    string MyUserProfile6 = @"%Documents and Settings%";
    string MyUserProfile4 = @"%LOCALAPPDATA%";
    string MyUserProfile7 = @"%TEMP%";
    string MyUserProfile8 = @"%TMP%";
    string MyUserProfile9 = @"%HOMEDRIVE%";
    string MyUserProfile10 = @"%WINDIR%";
    string MyUserProfile11 = @"%CommonProgramFiles%";
    string MyUserProfile12 = @"%ALLUSERSPROFILE%";
    string MyUserProfile13 = @"%ProgramData%";
    string MyUserProfile14 = @"%Desktop%";
    string MyUserProfile15 = @"%ProgramFiles(x86)%";
    string MyUserProfile16 = @"%homepath%";
    string MyUserProfileX64 = @"%CommonProgramFiles(x86)%";
    string MyUserProfile17 = @"%CommonProgramW6432%";
    string MyUserProfile18 = @"%DriverData%";
    string MyUserProfile19 = @"%ProgramW6432%";
    string MyUserProfile20 = @"%PUBLIC%";
    string MyUserProfile21 = @"%TMP%";
    string MyUserProfile22 = @"%USERDOMAIN%";
    string MyUserProfile23 = @"%USERPROFILE%";
    string MyUserProfile24 = @"%windir%";
    string MyUserProfile25 = @"%PROGRAMDATA%";
    string MyUserProfile26 = @"%USERS%";
    /// <summary>
    /// Begins with a space, so as a pattern it matches only when a space comes before the token.
    /// </summary>
    string MyUserProfile27 = @" %windows%";
    string MyUserProfile28 = @"%Program Files%";
    string MyUserProfile29 = @"%PROGRAM FILES%";
    string MyUserProfile30 = @"%UserName%";
    /// <summary>
    /// Has no closing percent sign, so it also matches the start of "%PROGRAM FILES%".
    /// </summary>
    string MyUserProfile31 = @"%PROGRAM FILES";
    string MyUserProfile32 = @"%PROGRAMFILES%";
    string MyUserProfile33 = @"%USERS%";
    string MyUserProfile34 = @"%WINDIR%";
    string MyUserProfile35 = @"%WINDOWS%";
    /// <summary>
    /// Starts with a backslash rather than a percent sign; AccessEnvironmentVar uses it lower-cased
    /// with plain string Replace.
    /// </summary>
    string MyUserProfile36 = @"\PROGRAM FILES";
    #endregion
    public OleDbFunction()
    {
    }
    /// <summary>
    /// The file name is appended straight into the connection string as Data Source; the connection
    /// is not opened here.
    /// </summary>
    public OleDbFunction(string fileName)
    {
        conn = new OleDbConnection(@"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + fileName);
    }
    /// <summary>
    /// Returns the largest value in one column, or 10000 when the table has no value to give. A
    /// negative or out-of-range maximum makes Convert.ToUInt32 throw OverflowException.
    /// </summary>
    public uint getMax(string sTableName, string sFieldName)
    {
        ds = new DataSet();
        string sMySQL;
        uint i = 0;
        // Table and field names go into the SQL text as given, so they must already be valid Jet
        // identifiers.
        sMySQL = @"select max(" + sFieldName + @") from " + sTableName;
        cmd = new OleDbCommand(sMySQL, conn);
        adapter = new OleDbDataAdapter(cmd);
        adapter.Fill(ds);
        // MAX over an empty table still gives one row, holding DBNull, so the DBNull test is what
        // sends empty tables to the 10000 default.
        if ((ds.Tables[0].Rows.Count > 0) && (ds.Tables[0].Rows[0][0] != DBNull.Value))
        {
            i = Convert.ToUInt32(ds.Tables[0].Rows[0][0]);
        }
        else
        {
            // Example: an empty table gives 10000, while a table whose largest value is 10500
            // gives 10500.
            i = 10000;
        }
        // The result has already been read into i, so clearing only empties the shared ds field.
        ds.Clear();
        return i;
    }
    /// <summary>
    /// Its values match the byte codes the insert, update and select methods test, which take raw
    /// bytes, so callers cast, e.g. (byte)DataType.Number.
    /// </summary>
    public enum DataType : int
    {
        String = 1,
        Number = 2,
        DateTime = 3
    }
    /// <summary>
    /// Inserts one row and returns the affected-row count. sFieldValue decides the column count, so
    /// sFieldName and sFieldType must be at least that long.
    /// </summary>
    public uint insertData(string sTableName, string[] sFieldName, byte[] sFieldType, string[] sFieldValue)
    {
        string sql = "";
        string place = "";
        string lead = "";
        // The last column gets no trailing comma. Example: names {"a","b"} give lead "a,b" and
        // place "?,?", so the SQL reads "Insert Into T (a,b ) Values (?,? )".
        for (int i = 0; i < sFieldValue.Length; i++)
        {
            if (i != sFieldValue.Length - 1)
            {
                lead = lead + Convert.ToString(sFieldName[i]) + ",";
                place += "?,";
            }
            else
            {
                lead += Convert.ToString(sFieldName[i]);
                place += "?";
            }
        }
        // With no values, place stays empty, and an empty table name also skips the database; both
        // return 0.
        if (place != "" && place != null && sTableName != "")
        {
            sql = @"Insert Into " + sTableName + " (" + lead + " ) Values (" + place + " )";
            cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            // OleDb binds "?" by position, not by name, so the parameters must be added in column
            // order; the repeated "@0" name does not affect binding.
            for (byte i = 0; i < sFieldValue.Length; i++)
            {
                // Comparing the code as text to "1" gives the same result as comparing the byte to
                // 1. A code outside 1 to 3 adds no parameter at that position.
                if (Convert.ToString(sFieldType[i]) == "1")
                {
                    cmd.Parameters.Add("@0", OleDbType.VarChar, 5000).Value = Convert.ToString(sFieldValue[i]);
                }
                else if (Convert.ToString(sFieldType[i]) == "2")
                {
                    cmd.Parameters.Add("@0", OleDbType.Double).Value = Convert.ToDouble(sFieldValue[i]);
                }
                else if (Convert.ToString(sFieldType[i]) == "3")
                {
                    cmd.Parameters.Add("@0", OleDbType.Date).Value = Convert.ToDateTime(sFieldValue[i]);
                }
            }
            // The connection is opened only around the execute and is closed even if
            // ExecuteNonQuery throws.
            conn.Open();
            int temp;
            try
            {
                temp = cmd.ExecuteNonQuery();
            }
            finally
            {
                conn.Close();
            }
            // ExecuteNonQuery returns the number of rows inserted, cast here to uint.
            return (uint)temp;
        }
        return 0;
    }
    /// <summary>
    /// Updates rows and returns the affected count. sWhere must hold its own "?" markers, one per
    /// entry in aWhereFieldValues, in the order those values appear.
    /// </summary>
    public uint updateData(string sTableName, string[] aFieldNames, byte[] aFieldTypes, string[] aFieldValues, string sWhere,
                            string[] aWhereFieldNames, byte[] aWhereFieldTypes, string[] aWhereFieldValues)
    {
        string sql = "";
        string str = "";
        for (byte i = 0; i < aFieldValues.Length; i++)
        {
            if (i != aFieldValues.Length - 1)
            {
                str = str + aFieldNames[i] + " = ?,";
            }
            else
            {
                str = str + aFieldNames[i] + " = ? ";
            }
        }
        // Example: names {"Name","Age"} with sWhere "ID = ?" give "Update T Set Name = ?,Age = ?
        // Where ID = ?".
        sql = @"Update " + sTableName + @" Set " + str + @" Where " + sWhere;
        cmd = conn.CreateCommand();
        cmd.CommandText = sql;
        for (byte i = 0; i < aFieldValues.Length; i++)
        {
            if (aFieldTypes[i] == 1)
            {
                cmd.Parameters.Add("@0", OleDbType.VarChar, 5000).Value = Convert.ToString(aFieldValues[i]);
            }
            else if (aFieldTypes[i] == 2)
            {
                cmd.Parameters.Add("@0", OleDbType.Double).Value = Convert.ToDouble(aFieldValues[i]);
            }
            else if (aFieldTypes[i] == 3)
            {
                cmd.Parameters.Add("@0", OleDbType.Date).Value = Convert.ToDateTime(aFieldValues[i]);
            }
        }
        // The WHERE parameters are added after all SET parameters because their "?" markers come
        // later in the SQL text.
        for (byte j = 0; j < aWhereFieldValues.Length; j++)
        {
            if (aWhereFieldTypes[j] == 1)
            {
                // Unlike the SET values, WHERE values are assigned as the raw string; only the
                // OleDbType on the parameter marks them as text, number or date.
                cmd.Parameters.Add("@0", OleDbType.VarChar, 5000).Value = aWhereFieldValues[j];
            }
            else if (aWhereFieldTypes[j] == 2)
            {
                cmd.Parameters.Add("@0", OleDbType.Double).Value = aWhereFieldValues[j];
            }
            else if (aWhereFieldTypes[j] == 3)
            {
                cmd.Parameters.Add("@0", OleDbType.Date).Value = aWhereFieldValues[j];
            }
        }
        // The table name is checked only after the command is built; an empty name returns 0
        // without touching the database.
        if (sTableName != "")
        {
            conn.Open();
            int temp;
            try
            {
                temp = cmd.ExecuteNonQuery();
            }
            finally
            {
                conn.Close();
            }
            return (uint)temp;
        }
        return 0;
    }
    /// <summary>
    /// Runs any non-empty SQL text as a non-query and returns the affected-row count; empty text
    /// returns 0.
    /// </summary>
    public uint deleteData(string sQuery)
    {
        if (sQuery != "")
        {
            cmd = conn.CreateCommand();
            cmd.CommandText = sQuery;
            conn.Open();
            int temp;
            try
            {
                temp = cmd.ExecuteNonQuery();
            }
            finally
            {
                conn.Close();
            }
            return (uint)temp;
        }
        return 0;
    }
    /// <summary>
    /// Runs the query text as given. Fill opens and closes the connection itself when it is closed,
    /// so no explicit Open is needed.
    /// </summary>
    public DataSet OledbSelectData(string sSqlQuery)
    {
        ds = new DataSet();
        ds.Clear();
        cmd = new OleDbCommand(sSqlQuery, conn);
        OleDbDataAdapter adapter1 = new OleDbDataAdapter(cmd);
        // The same DataSet is both returned and kept in the ds field, so a later call that
        // replaces ds does not alter the one already returned.
        adapter1.Fill(ds);
        return ds;
    }
    /// <summary>
    /// Appends " Where " and sWhere to sQuery, so sQuery must not carry its own WHERE clause. The
    /// "?" markers in sWhere bind to sFieldValue in order.
    /// </summary>
    public DataSet OledbSelectData(string sQuery, string sWhere, string[] sFieldName, byte[] byFieldType, string[] sFieldValue)
    {
        ds = new DataSet();
        ds.Clear();
        string sMySQL = "";
        // When the three arrays differ in length, no query runs and an empty DataSet is returned.
        if (sFieldName.Length == byFieldType.Length && byFieldType.Length == sFieldValue.Length)
        {
            // Example: sQuery "select * from T" with sWhere "ID = ?" and one type-2 value "5" runs
            // "select * from T Where ID = ?" with 5.0 bound.
            sMySQL = sQuery + @" Where " + sWhere;
            cmd = new OleDbCommand(sMySQL, conn);
            for (byte i = 0; i < sFieldValue.Length; i++)
            {
                if (byFieldType[i] == 1)
                {
                    cmd.Parameters.Add("@0", OleDbType.VarChar, 5000).Value = Convert.ToString(sFieldValue[i]);
                }
                else if (byFieldType[i] == 2)
                {
                    // As in insert and update, type 2 is parsed with Convert.ToDouble here.
                    cmd.Parameters.Add("@0", OleDbType.Double).Value = Convert.ToDouble(sFieldValue[i]);
                }
                else if (byFieldType[i] == 3)
                {
                    cmd.Parameters.Add("@0", OleDbType.Date).Value = Convert.ToDateTime(sFieldValue[i]);
                }
            }
            adapter = new OleDbDataAdapter(cmd);
            adapter.Fill(ds);
            return ds;
        }
        return ds;
    }
    #region Checkenvironmentvar
    /// <summary>
    /// Normalizes token spelling by passing the path through a fixed sequence of replacements,
    /// where each step works on the previous step's result. A null val reaches Regex.Replace and
    /// throws ArgumentNullException.
    /// </summary>
    public string checkEnvironmentVar(string val)
    {
        string s_pppath = (val);
        if (s_pppath != "")
        {
            if ((val) != "")
            {
                // These four steps match without regard to case and write the token in upper case,
                // e.g. "%driverdata%" becomes "%DRIVERDATA%".
                s_pppath = Regex.Replace(s_pppath, MyUserProfile18, MyUserProfile18.ToUpper(), RegexOptions.IgnoreCase);
                s_pppath = Regex.Replace(s_pppath, MyUserProfile19, MyUserProfile19.ToUpper(), RegexOptions.IgnoreCase);
                // Regex.Escape is needed because "(x86)" would otherwise be a regex group and
                // match "%ProgramFiles x86%"-style text without the parentheses.
                s_pppath = Regex.Replace(s_pppath, Regex.Escape(MyUserProfile15), MyUserProfile15.ToUpper(), RegexOptions.IgnoreCase);
                s_pppath = Regex.Replace(s_pppath, MyUserProfile14, MyUserProfile14.ToUpper(), RegexOptions.IgnoreCase);
                // Each of these steps matches without regard to case and writes the field's own
                // spelling, e.g. "%temp%" becomes "%TEMP%".
                s_pppath = Regex.Replace(s_pppath, MyUserProfile6, MyUserProfile6, RegexOptions.IgnoreCase);
                s_pppath = Regex.Replace(s_pppath, MyUserProfile1, MyUserProfile1, RegexOptions.IgnoreCase);
                s_pppath = Regex.Replace(s_pppath, Regex.Escape(MyUserProfileX64), MyUserProfileX64, RegexOptions.IgnoreCase);
                s_pppath = Regex.Replace(s_pppath, MyUserProfile16, MyUserProfile16, RegexOptions.IgnoreCase);
                s_pppath = Regex.Replace(s_pppath, MyUserProfile20, MyUserProfile20, RegexOptions.IgnoreCase);
                s_pppath = Regex.Replace(s_pppath, MyUserProfile32, MyUserProfile32, RegexOptions.IgnoreCase);
                s_pppath = Regex.Replace(s_pppath, MyUserProfile13, MyUserProfile13, RegexOptions.IgnoreCase);
                s_pppath = Regex.Replace(s_pppath, MyUserProfile11, MyUserProfile11, RegexOptions.IgnoreCase);
                s_pppath = Regex.Replace(s_pppath, MyUserProfile12, MyUserProfile12, RegexOptions.IgnoreCase);
                s_pppath = Regex.Replace(s_pppath, MyUserProfile7, MyUserProfile7, RegexOptions.IgnoreCase);
                s_pppath = Regex.Replace(s_pppath, MyUserProfile8, MyUserProfile8, RegexOptions.IgnoreCase);
                s_pppath = Regex.Replace(s_pppath, MyUserProfile26, MyUserProfile26, RegexOptions.IgnoreCase);
                s_pppath = Regex.Replace(s_pppath, MyUserProfile22, MyUserProfile22, RegexOptions.IgnoreCase);
                s_pppath = Regex.Replace(s_pppath, MyUserProfile23, MyUserProfile23, RegexOptions.IgnoreCase);
                s_pppath = Regex.Replace(s_pppath, MyUserProfile30, MyUserProfile30, RegexOptions.IgnoreCase);
                s_pppath = Regex.Replace(s_pppath, MyUserProfile4, MyUserProfile4, RegexOptions.IgnoreCase);
                // From here on the matches are case-sensitive, so they depend on the spellings set
                // above. Example: "%documents and settings%\y" became "%Documents and Settings%\y"
                // earlier and now becomes "%systemdrive%\y".
                s_pppath = Regex.Replace(s_pppath, MyUserProfile6, MyUserProfile.ToLower());
                s_pppath = Regex.Replace(s_pppath, MyUserProfile30, MyUserProfile30.ToLower());
                s_pppath = Regex.Replace(s_pppath, MyUserProfile4, MyUserProfile4.ToLower());
                s_pppath = Regex.Replace(s_pppath, MyUserProfile5, MyUserProfile5.ToLower());
                s_pppath = Regex.Replace(s_pppath, MyUserProfile6, MyUserProfile1.ToUpper());
                s_pppath = Regex.Replace(s_pppath, MyUserProfile9, MyUserProfile5.ToLower());
                s_pppath = Regex.Replace(s_pppath, MyUserProfile11, MyUserProfile12);
                // Maps one token to a different one, e.g. "%CommonProgramW6432%\x" becomes
                // "%AppData%\x".
                s_pppath = Regex.Replace(s_pppath, MyUserProfile17, MyUserProfile3);
                s_pppath = Regex.Replace(s_pppath, MyUserProfile19, MyUserProfile11);
                s_pppath = Regex.Replace(s_pppath, MyUserProfile24, MyUserProfile24);
                // "%public%" was given the spelling "%PUBLIC%" earlier, so it matches here and
                // becomes "%USERDOMAIN%".
                s_pppath = Regex.Replace(s_pppath, MyUserProfile20, MyUserProfile22);
                s_pppath = Regex.Replace(s_pppath, MyUserProfile25, MyUserProfile25);
            }
        }
        else
        {
            s_pppath = (val);
        }
        // An ordinal, case-sensitive replace; because "%tmp%" was already spelled "%TMP%" above,
        // every spelling of it ends up as "%TEMP%". Empty input passes through unchanged.
        s_pppath = s_pppath.Replace(MyUserProfile21, MyUserProfile7);
        return s_pppath;

    }
    #endregion
    #region checkAccessConst
    /// <summary>
    /// The locals shadow the fields of the same names; most hold the same text, but MyUserProfile32
    /// here is "%ProgramFiles%" while the field holds "%PROGRAMFILES%".
    /// </summary>
    public string checkAccessConst(string val)
    {
        // Net effect of the chain below: the whole path is lower-cased, then "%program files" is
        // written in upper case and "%programfiles" as "%ProgramFiles".
        string MyUserProfile15 = @"%ProgramFiles(x86)%";
        string MyUserProfile = @"%SystemDrive%";
        string sQuby3 = @"program";
        string sQuby1 = @"%";
        string sQuby2 = @"%ProgramFiles";
        string MyUserProfile24 = @"%windir%";
        string MyUserProfile14 = @"%Desktop%";
        string MyUserProfile9 = @"%HOMEDRIVE%";
        string MyUserProfile12 = @"%ALLUSERSPROFILE%";
        string MyUserProfile7 = @"%TEMP%";
        string MyUserProfile8 = @"%TMP%";
        string MyUserProfile18 = @"%DriverData%";
        string MyUserProfile13 = @"%ProgramData%";
        string MyUserProfile11 = @"%CommonProgramFiles%";
        string MyUserProfile6 = @"%Documents and Settings%";
        string MyUserProfile25 = @"%PROGRAMDATA%";
        string MyUserProfile20 = @"%PUBLIC%";
        string MyUserProfile5 = @"%CommonProgramFiles%";
        string MyUserProfile17 = @"%CommonProgramW6432%";
        string MyUserProfile1 = @"%SystemRoot%";
        string MyUserProfile26 = @"%USERS%";
        string MyUserProfile23 = @"%USERPROFILE%";
        string MyUserProfile19 = @"%ProgramW6432%";
        string MyUserProfileX64 = @"%CommonProgramFiles(x86)%";
        string MyUserProfile16 = @"%homepath%";
        string MyUserProfile22 = @"%USERDOMAIN%";
        string MyUserProfile30 = @"%UserName%";
        string MyUserProfile4 = @"%LOCALAPPDATA%";
        string MyUserProfile32 = @"%ProgramFiles%";
        string MyUserProfile21 = @"%TMP%";
        string MyUserProfile27 = @" %windows%";
        string MyUserProfile29 = @"%PROGRAM FILES%";
        string MyUserProfile31 = @"%PROGRAM FILES";
        string s_pppath = (val);
        if (s_pppath != "")
        {
            // Each of these four steps upper-cases its input first, so the patterns match whatever
            // case the caller used.
            s_pppath = Regex.Replace(s_pppath.ToUpper(), MyUserProfile20, MyUserProfile20.ToUpper());
            s_pppath = Regex.Replace(s_pppath.ToUpper(), MyUserProfile5, MyUserProfile5.ToUpper());
            s_pppath = Regex.Replace(s_pppath.ToUpper(), MyUserProfile17, MyUserProfile17.ToUpper());
            s_pppath = Regex.Replace(s_pppath.ToUpper(), MyUserProfile1, MyUserProfile1.ToUpper());
            // Each step from here lower-cases its input first, so the whole string becomes lower
            // case whether or not the pattern matches; most patterns are replaced with themselves.
            s_pppath = Regex.Replace(s_pppath.ToLower(), "%".ToLower(), sQuby1.ToLower());
            s_pppath = Regex.Replace(s_pppath.ToLower(), "program".ToLower(), sQuby3.ToLower());
            s_pppath = Regex.Replace(s_pppath.ToLower(), sQuby2.ToLower(), sQuby2.ToLower());
            s_pppath = Regex.Replace(s_pppath.ToLower(), sQuby2.ToLower(), sQuby2.ToLower());
            s_pppath = Regex.Replace(s_pppath.ToLower(), sQuby2.ToLower(), sQuby2.ToLower());
            s_pppath = Regex.Replace(s_pppath.ToLower(), sQuby2.ToLower(), sQuby2.ToLower());
            s_pppath = Regex.Replace(s_pppath.ToLower(), MyUserProfile24.ToLower(), MyUserProfile24.ToLower());
            s_pppath = Regex.Replace(s_pppath.ToLower(), MyUserProfile24.ToLower(), MyUserProfile24.ToLower());
            s_pppath = Regex.Replace(s_pppath.ToLower(), MyUserProfile24.ToLower(), MyUserProfile24.ToLower());
            s_pppath = Regex.Replace(s_pppath.ToLower(), MyUserProfile14.ToLower(), MyUserProfile14.ToLower());
            s_pppath = Regex.Replace(s_pppath.ToLower(), MyUserProfile14.ToLower(), MyUserProfile14.ToLower());
            s_pppath = Regex.Replace(s_pppath.ToLower(), MyUserProfile9.ToLower(), MyUserProfile9.ToLower());
            s_pppath = Regex.Replace(s_pppath.ToLower(), MyUserProfile11.ToLower(), MyUserProfile11.ToLower());
            if (s_pppath.ToLower().IndexOf(MyUserProfile11.ToLower()) == -1)
            {
                s_pppath = Regex.Replace(s_pppath.ToLower(), MyUserProfile12.ToLower(), MyUserProfile12.ToLower());
                s_pppath = Regex.Replace(s_pppath.ToLower(), MyUserProfile13.ToLower(), MyUserProfile13.ToLower());
            }
            // The parentheses are not escaped here, so the pattern acts as a regex group: it
            // matches "%programfilesx86%" and writes "%programfiles(x86)%".
            s_pppath = Regex.Replace(s_pppath.ToLower(), MyUserProfile15.ToLower(), MyUserProfile15.ToLower());
            s_pppath = Regex.Replace(s_pppath.ToLower(), MyUserProfile7.ToLower(), MyUserProfile7.ToLower());
            s_pppath = Regex.Replace(s_pppath.ToLower(), MyUserProfile8.ToLower(), MyUserProfile8.ToLower());
            s_pppath = Regex.Replace(s_pppath.ToLower(), MyUserProfile18.ToLower(), MyUserProfile18.ToLower());
            s_pppath = Regex.Replace(s_pppath.ToLower(), MyUserProfile18.ToLower(), MyUserProfile18.ToLower());
            s_pppath = Regex.Replace(s_pppath.ToLower(), MyUserProfile25.ToLower(), MyUserProfile25.ToLower());
            s_pppath = Regex.Replace(s_pppath.ToLower(), MyUserProfile6.ToLower(), MyUserProfile6.ToLower());
            // This upper-casing of "%systemdrive%" lasts only until the next step that lower-cases
            // its input.
            s_pppath = Regex.Replace(s_pppath.ToLower(), MyUserProfile.ToLower(), MyUserProfile.ToUpper());
            if (s_pppath.ToLower().IndexOf(MyUserProfile.ToLower()) == -1)
            {
                s_pppath = Regex.Replace(s_pppath.ToLower(), MyUserProfile.ToLower(), MyUserProfile.ToUpper());
            }
            s_pppath = Regex.Replace(s_pppath.ToLower(), MyUserProfile26.ToLower(), MyUserProfile26.ToLower());
            s_pppath = Regex.Replace(s_pppath.ToLower(), MyUserProfile23.ToLower(), MyUserProfile23.ToLower());
            s_pppath = Regex.Replace(s_pppath.ToLower(), MyUserProfile19.ToLower(), MyUserProfile19.ToLower());
            s_pppath = Regex.Replace(s_pppath.ToLower(), MyUserProfileX64.ToLower(), MyUserProfileX64.ToLower());
            s_pppath = Regex.Replace(s_pppath.ToLower(), MyUserProfileX64.ToLower(), MyUserProfileX64.ToLower());
            s_pppath = Regex.Replace(s_pppath.ToLower(), MyUserProfile16.ToLower(), MyUserProfile16.ToLower());
            s_pppath = Regex.Replace(s_pppath.ToLower(), MyUserProfile16.ToLower(), MyUserProfile16.ToLower());
            s_pppath = Regex.Replace(s_pppath.ToLower(), MyUserProfile22.ToLower(), MyUserProfile22.ToLower());
            s_pppath = Regex.Replace(s_pppath.ToLower(), MyUserProfile22.ToLower(), MyUserProfile22.ToLower());
            s_pppath = Regex.Replace(s_pppath.ToLower(), MyUserProfile30.ToLower(), MyUserProfile30.ToLower());
            s_pppath = Regex.Replace(s_pppath.ToLower(), MyUserProfile30.ToLower(), MyUserProfile30.ToLower());
            s_pppath = Regex.Replace(s_pppath.ToLower(), MyUserProfile4.ToLower(), MyUserProfile4.ToLower());
            s_pppath = Regex.Replace(s_pppath.ToLower(), MyUserProfile32.ToLower(), MyUserProfile32.ToLower());
            s_pppath = Regex.Replace(s_pppath.ToLower(), MyUserProfile21.ToLower(), MyUserProfile21.ToLower());
            s_pppath = Regex.Replace(s_pppath.ToLower(), MyUserProfile27.ToLower(), MyUserProfile27.ToLower());
            s_pppath = Regex.Replace(s_pppath.ToLower(), MyUserProfile29.ToLower(), MyUserProfile29.ToLower());
            // "%program files" has no closing percent sign in the pattern, so "%Program Files%\X"
            // becomes "%PROGRAM FILES%\x".
            s_pppath = Regex.Replace(s_pppath.ToLower(), MyUserProfile31.ToLower(), MyUserProfile31.ToUpper());
            // Unlike the steps above, this one does not lower-case the input first, so the upper
            // case set by the previous step is kept. Example: "%ProgramFiles%\App" ends as
            // "%ProgramFiles%\app".
            s_pppath = Regex.Replace(s_pppath, sQuby2.ToLower(), sQuby2);
        }
        else
        {
            s_pppath = (val);
        }
        s_pppath = s_pppath.Replace(MyUserProfile7, MyUserProfile21);
        return s_pppath;

    }
    #endregion  
    #region AccessEnvironmentVar
    /// <summary>
    /// Collapses many user, temp and shared-folder tokens into sFileManageConstant.MyUsers, then
    /// maps that to sFileConstantValue.USERPROFILE. A null val throws NullReferenceException at the
    /// first ToLower.
    /// </summary>
    public string AccessEnvironmentVar(string val)
    {
        string MyUserProfile6 = @"%Documents and Settings%";
        string MyUserProfileX64 = @"%CommonProgramFiles(x86)%";
        string MyUserProfile16 = @"%homepath%";
        string MyUserProfile20 = @"%PUBLIC%";
        string MyUserProfile13 = @"%ProgramData%";
        string MyUserProfile11 = @"%CommonProgramFiles%";
        string MyUserProfile12 = @"%ALLUSERSPROFILE%";
        string MyUserProfile7 = @"%TEMP%";
        string MyUserProfile26 = @"%USERS%";
        string MyUserProfile22 = @"%USERDOMAIN%";
        string MyUserProfile23 = @"%USERPROFILE%";
        string MyUserProfile30 = @"%UserName%";
        string MyUserProfile5 = @"%CommonProgramFiles%";
        string MyUserProfile9 = @"%HOMEDRIVE%";
        string MyUserProfile19 = @"%ProgramW6432%";
        string MyUserProfile18 = @"%DriverData%";
        string s_pppath = (val);
        if (s_pppath != "")
        {
            s_pppath = s_pppath.ToLower().Replace(MyUserProfile23.ToLower(), sFileManageConstant.MyUsers.ToLower());
            s_pppath = s_pppath.ToLower().Replace(MyUserProfile16.ToLower(), sFileManageConstant.MyUsers.ToLower());
            s_pppath = s_pppath.ToLower().Replace(MyUserProfile30.ToLower(), sFileManageConstant.MyUsers.ToLower());
            s_pppath = s_pppath.ToLower().Replace(MyUserProfile4.ToLower(), sFileManageConstant.MyUsers.ToLower());
            // Matches "%documents", "%documents%", "%documents and settings" and "%documents and
            // settings%".
            s_pppath = Regex.Replace(s_pppath.ToLower(), @"%Documents( and Settings)?%?".ToLower(), sFileManageConstant.MyUsers.ToLower(), RegexOptions.IgnoreCase);
            // "%user" is a prefix match, so "%userprofile%" and "%username%" already hit earlier
            // lines; "%userdomain%", "%users%" and "%user%" are consumed whole.
            s_pppath = Regex.Replace(s_pppath.ToLower(), @"%user(domain%|s%|%)?".ToLower(), sFileManageConstant.MyUsers.ToLower(), RegexOptions.IgnoreCase);
            s_pppath = s_pppath.ToLower().Replace(MyUserProfile22.ToLower(), sFileManageConstant.MyUsers.ToLower());
            s_pppath = s_pppath.ToLower().Replace(MyUserProfile26.ToLower(), sFileManageConstant.MyUsers.ToLower());
            s_pppath = s_pppath.ToLower().Replace(MyUserProfile13.ToLower(), sFileManageConstant.MyUsers.ToLower());
            s_pppath = s_pppath.ToLower().Replace(MyUserProfile20.ToLower(), sFileManageConstant.MyUsers.ToLower());
            s_pppath = s_pppath.ToLower().Replace(MyUserProfile11.ToLower(), sFileManageConstant.MyUsers.ToLower());
            s_pppath = s_pppath.ToLower().Replace(MyUserProfile12.ToLower(), sFileManageConstant.MyUsers.ToLower());
            // The optional trailing "%" lets "%temp" match with or without it, and as a prefix it
            // also matches text that continues after "%temp".
            s_pppath = Regex.Replace(s_pppath.ToLower(), @"%temp%?".ToLower(), sFileManageConstant.MyUsers.ToLower(), RegexOptions.IgnoreCase);
            s_pppath = s_pppath.ToLower().Replace(MyUserProfile7.ToLower(), sFileManageConstant.MyUsers.ToLower());
            s_pppath = Regex.Replace(s_pppath.ToLower(), @"%tmp%?".ToLower(), sFileManageConstant.MyUsers.ToLower(), RegexOptions.IgnoreCase);
            s_pppath = s_pppath.ToLower().Replace(MyUserProfile26.ToLower(), sFileManageConstant.MyUsers.ToLower());
            s_pppath = s_pppath.ToLower().Replace(MyUserProfile5.ToLower(), sFileManageConstant.MyUsers.ToLower());
            s_pppath = s_pppath.ToLower().Replace(MyUserProfile9.ToLower(), sFileManageConstant.MyUsers.ToLower());
            s_pppath = s_pppath.ToLower().Replace(MyUserProfile6.ToLower(), sFileManageConstant.MyUsers.ToLower());
            s_pppath = Regex.Replace(s_pppath.ToLower(), MyUserProfile6.ToLower(), sFileManageConstant.MyUsers.ToLower(), RegexOptions.IgnoreCase);
            s_pppath = s_pppath.ToLower().Replace(MyUserProfile19.ToLower(), sFileManageConstant.MyUsers.ToLower());
        }
        else
        {
            s_pppath = (val);
        }
        // The path is lower case here, so the folder is matched in lower case.
        s_pppath = s_pppath.Replace(MyUserProfile36.ToLower(), @"\" + sXManageConstant.MYDRIVE);
        // Matches MyUsers in its own case, while the steps above inserted it lower-cased, so the
        // two meet only where those spellings agree.
        s_pppath = s_pppath.Replace(sFileManageConstant.MyUsers, sFileConstantValue.USERPROFILE);
        return s_pppath;

    }
    #endregion
    #region deleteEnv
    /// <summary>
    /// Reports whether the whole value, ignoring case, equals one of six fixed strings;
    /// "%UserProfile%" gives true, "%USERPROFILE%\x" gives false. A null value throws at ToLower.
    /// </summary>
    public bool deleteEnv(string value)
    {
        string[] strValue = { "USERPROFILE", "%USERPROFILE%", "USERPROFILE%", "%USERNAME%", "%HOMEPATH%", "HOMEPATH%" };
        bool retval = false;
        for (int i = 0; i < strValue.Length; i++)
        {
            // Each side is lower-cased before comparing, and the first match ends the loop.
            if (value.ToLower() == strValue[i].ToLower())
            {
                retval = true;
                break;
            }
        }
        return retval;
    }
    #endregion
}
