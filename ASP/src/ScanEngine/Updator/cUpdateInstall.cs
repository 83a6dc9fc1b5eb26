/*
 * Merges a daily update SQLite database into a complete database. InitialzeConnection points
 * oSQliteFunction at the daily file and oSQliteFunctionUpdate at the complete file. The Load
 * methods read tables from the complete database into dictionaries keyed by KEYVALUE, the
 * Insert…IncUpdate methods fold each daily table into such dictionaries, and the
 * CommitDataInMainDb methods write the merged dictionaries back. Values are either lists of UInt64
 * packed eight bytes apiece into a blob, or lists of strings stored comma-joined with each element
 * passed through EncryptString. Errors are logged through CUtils.WriteToFile and swallowed, so
 * callers see at most a false status or an exception text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Data;
using ScanEngine.Data;
using ScanEngine.Core;
using ScanEngine.Utils;

namespace ScanEngine.Updator
{
    /// <summary>
    /// Holds the two SQLite helpers and the merge logic between them. Calls must not run
    /// concurrently on one instance, because each method overwrites the helpers' shared ds or
    /// oDsUpdate datasets.
    /// </summary>
    public class cUpdateInstall
    {
        /// <summary>
        /// Helper for the complete database once InitialzeConnection has run. Its ds is refilled by
        /// each Load method and by InsertSpywareMaster, and its oDsUpdate by each Commit method.
        /// </summary>
        cSQliteFunction oSQliteFunctionUpdate;
        /// <summary>
        /// Helper for the daily update database once InitialzeConnection has run. Its ds is
        /// replaced by every method that reads a daily table.
        /// </summary>
        cSQliteFunction oSQliteFunction;
        /// <summary>
        /// Used both for logging and for the EncryptString call applied to every string element
        /// that is read or written.
        /// </summary>
        CUtils oUtils;
        Dictionary<int, List<string>> AlSafeTable;
        Dictionary<int, List<string>> ArTable;

        /// <summary>
        /// Creates the helpers without a database path. This constructor gives them no connection
        /// string, so InitialzeConnection has to run before any method that queries.
        /// </summary>
        public cUpdateInstall()
        {
            oSQliteFunctionUpdate = new cSQliteFunction();
            oSQliteFunction = new cSQliteFunction();
            oUtils = new CUtils();
        }

        public bool InstallCompleteDataBase(string sDatabasePath, out string sFail)
        {
            bool bStatus=true;
            try
            {
                sFail = "";
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("Error : {0}", ex.Message));
                sFail = ex.ToString();
                bStatus = false;
            }
            return bStatus;
        }

        /// <summary>
        /// Builds System.Data.SQLite connection strings for both files and replaces both helpers.
        /// FailIfMissing=True makes opening fail rather than create an empty file at a wrong path.
        /// Exceptions are only logged: if the first construction throws, neither field changes, and
        /// if the second throws, only the daily helper has been replaced.
        /// </summary>
        public void InitialzeConnection(string sDailyUpdate,string sCompleteDatabase)
        {
            try
            {
                string sDatabasePath = string.Format("Data Source={0};Version=3;Read Only=False;FailIfMissing=True; Pooling = True", sDailyUpdate);
                oSQliteFunction = new cSQliteFunction(sDatabasePath);

                sDatabasePath = string.Format("Data Source={0};Version=3;Read Only=False;FailIfMissing=True; Pooling = True", sCompleteDatabase);
                oSQliteFunctionUpdate = new cSQliteFunction(sDatabasePath);
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("Error : {0}",ex.Message));
            }
        }

        /// <summary>
        /// Reads every KEYVALUE/VALUE row of the named daily table and unions each row's UInt64
        /// list into oCollection under its key, creating the dictionary if it is null. An existing
        /// entry {1,2} plus a row holding {2,3} becomes {1,2,3}, because of Distinct. Row failures
        /// are only logged and never change bStatus or sFail, so this method always returns true.
        /// </summary>
        public bool InsertCRCIncUpdateSafe(cEnums.eDbType sTableName, out string sFail, ref Dictionary<int, List<UInt64>> oCollection)
        {
            bool bStatus = true;
            sFail = string.Empty;
            try
            {

                if (oCollection == null)
                    oCollection = new Dictionary<int, List<ulong>>();
                int RowCount = 0;
                // The enum member is concatenated straight into the SQL, so the table queried is
                // the member's name as given by ToString.
                oSQliteFunction.ds = oSQliteFunction.SelectData("SELECT KEYVALUE,VALUE FROM " + sTableName + ";");
                RowCount = oSQliteFunction.ds.Tables[0].Rows.Count;
                if (RowCount > 0)
                {

                    for (int r = 0; r < RowCount; r++)
                    {
                        try
                        {
                            // Convert.ToInt32 throws for a key outside the int range; that row is
                            // then logged and skipped.
                            int iKey = Convert.ToInt32(oSQliteFunction.ds.Tables[0].Rows[r]["KEYVALUE"]);
                            if (!oCollection.ContainsKey(iKey))
                            { oCollection.Add(iKey, (List<ulong>)ByteArrayToList((byte[])oSQliteFunction.ds.Tables[0].Rows[r]["VALUE"])); }
                            else
                            { oCollection[iKey] = ((List<ulong>)oCollection[iKey]).Concat(ByteArrayToList((byte[])oSQliteFunction.ds.Tables[0].Rows[r]["VALUE"])).Distinct().ToList(); }
                        }
                        catch (Exception ex)
                        {
                            oUtils.WriteToFile(string.Format("Error InsertCRCIncUpdateSafe : reason : {0}", ex.Message));
                        }
                    }

                }
                // Drops the loaded rows once they are merged; from here on the dictionary holds
                // the data.
                oSQliteFunction.ds.Clear();
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("Error InsertCRCIncUpdateSafe : {0}", ex.Message));
            }
            return bStatus;
        }

        /// <summary>
        /// Performs the same union as InsertCRCIncUpdateSafe and also removes each row's values
        /// from oSafeCollection under that key. For example, safe {5,6,6,7} and a daily row {6}
        /// leave {5,7}, since Except also drops duplicates from what remains. Keys absent from
        /// oSafeCollection stay absent. Any row failure sets bStatus false and keeps the latest
        /// exception text in sFail, while the loop continues.
        /// </summary>
        public bool InsertCRCIncUpdate(cEnums.eDbType sTableName, out string sFail, ref Dictionary<int, List<UInt64>> oCollection, ref Dictionary<int, List<UInt64>> oSafeCollection)
        {
            bool bStatus = true;
            sFail = string.Empty;
            try
            {

                if (oCollection == null)
                    oCollection = new Dictionary<int, List<ulong>>();
                if (oSafeCollection == null)
                    oSafeCollection = new Dictionary<int, List<ulong>>();
                int RowCount = 0;
                oSQliteFunction.ds = oSQliteFunction.SelectData("SELECT  KEYVALUE,VALUE FROM " + sTableName + " ORDER BY KEYVALUE;");
                RowCount = oSQliteFunction.ds.Tables[0].Rows.Count;
                if (RowCount > 0)
                {

                    for (int r = 0; r < RowCount; r++)
                    {
                        try
                        {
                            // Indexes 0 and 1 follow the column order of the SELECT above, so that
                            // list must stay KEYVALUE, then VALUE.
                            int iKey = Convert.ToInt32(oSQliteFunction.ds.Tables[0].Rows[r][0]);
                            if (oSafeCollection.ContainsKey(iKey))
                                oSafeCollection[iKey] = ((List<ulong>)oSafeCollection[iKey]).Except(ByteArrayToList((byte[])oSQliteFunction.ds.Tables[0].Rows[r]["VALUE"])).ToList();
                            if (!oCollection.ContainsKey(iKey))
                            { oCollection.Add(iKey, (List<ulong>)ByteArrayToList((byte[])oSQliteFunction.ds.Tables[0].Rows[r][1])); }
                            else
                            { oCollection[iKey] = ((List<ulong>)oCollection[iKey]).Concat(ByteArrayToList((byte[])oSQliteFunction.ds.Tables[0].Rows[r][1])).Distinct().ToList(); }
                        }
                        catch (Exception ex)
                        {
                            oUtils.WriteToFile(string.Format("Error InsertCRCIncUpdate : {0}", ex.Message));
                            bStatus = false;
                            sFail = ex.ToString();
                        }
                    }

                }
                oSQliteFunction.ds.Clear();
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("Error InsertCRCIncUpdate : {0}", ex.Message));
                bStatus = false;
                sFail = ex.ToString();
            }
            return bStatus;
        }


        /// <summary>
        /// Writes merged UInt64 lists into the complete database. It loads the existing rows for
        /// only the keys in oCollection into oDsUpdate, unions the incoming values into them, and
        /// appends a row for each new key. It then rewrites every row's key and blob before
        /// UpdateViaDataSet. An empty collection returns before touching the database, and a null
        /// one throws on Count and is logged.
        /// </summary>
        public void CommitDataInMainDbCrc(cEnums.eDbType oDbType, ref Dictionary<int, List<UInt64>> oCollection)
        {
            try
            {
                if (oCollection.Count == 0)
                    return;

                // A fresh connection object is built from the helper's connection string before
                // FillBlankDataSet fills oDsUpdate, which the rest of the method edits.
                oSQliteFunctionUpdate.oConnection = new System.Data.SQLite.SQLiteConnection(oSQliteFunctionUpdate.DatabaseConnection);

                // The keys form an IN list: keys 3, 8 and 12 give WHERE KEYVALUE IN (3,8,12 ), so
                // only rows being committed are loaded.
                oSQliteFunctionUpdate.FillBlankDataSet("SELECT KEYVALUE,VALUE FROM " + oDbType + " WHERE KEYVALUE IN (" +string.Join(",", oCollection.Keys.Select(x => x.ToString() ).ToArray())+" ) ORDER BY KEYVALUE;");
                Dictionary<int, List<UInt64>> oTempDictionary = new Dictionary<int, List<ulong>>(oSQliteFunctionUpdate.oDsUpdate.Tables[0].Rows.Count);
                for (int r = 0; r < oSQliteFunctionUpdate.oDsUpdate.Tables[0].Rows.Count; r++)
                {
                    try
                    {
                        // Add throws on a key that appears twice in the complete table. The second
                        // row is logged but stays in oDsUpdate, leaving one more table row than
                        // dictionary entries.
                        oTempDictionary.Add(Convert.ToInt32(oSQliteFunctionUpdate.oDsUpdate.Tables[0].Rows[r]["KEYVALUE"]), ByteArrayToList((byte[])oSQliteFunctionUpdate.oDsUpdate.Tables[0].Rows[r]["VALUE"]));
                    }
                    catch (Exception ex)
                    {
                        oUtils.WriteToFile(string.Format("(Error:{0}) CommitDataInMainDbCrc reason : {1}",this, ex.Message));
                    }
                }
                byte[] oByteArray=null;
                foreach (KeyValuePair<int,List<UInt64>> items in oCollection)
                {
                    try
                    {
                        if (oTempDictionary.ContainsKey(items.Key))
                        {
                            // Existing key: the stored and incoming lists are unioned without
                            // duplicates. The packed blob is produced later, in the rewrite loop.
                            oTempDictionary[items.Key] = oTempDictionary[items.Key].Concat(items.Value).Distinct().ToList();
                        }
                        else
                        {
                            // New key: a row is appended at once with the incoming values packed,
                            // and the rewrite loop below overwrites that same row again.
                            oTempDictionary.Add(items.Key, items.Value);
                            DataRow NewRow = oSQliteFunctionUpdate.oDsUpdate.Tables[0].NewRow();
                            int count = 0;
                            // Each value takes eight bytes from BitConverter.GetBytes in machine
                            // byte order, written at offset count. Three values give a 24-byte
                            // array, with the second value at offsets 8 to 15.
                            oByteArray = new byte[(items.Value.Count) * 8];
                            items.Value.ForEach(delegate(UInt64 x)
                            {
                                Buffer.BlockCopy(BitConverter.GetBytes(Convert.ToUInt64(x)), 0, oByteArray, count, 8);
                                count += 8;
                            });
                            NewRow[0] = items.Key;
                            NewRow[1] = oByteArray;
                            oSQliteFunctionUpdate.oDsUpdate.Tables[0].Rows.Add(NewRow);
                            oByteArray = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        oUtils.WriteToFile(string.Format("(Error:{0}) CommitDataInMainDbCrc reason : {1}", this, ex.Message));
                    }
                }
                // Rows are rewritten by position: the n-th entry enumerated from oTempDictionary
                // overwrites row n, both key and blob. Loaded keys entered the dictionary in row
                // order, and each new key entered together with its appended row. This pairing
                // relies on the dictionary enumerating in that same order, so removing entries or
                // adding rows elsewhere breaks it.
                int iRow=0;
                foreach (KeyValuePair<int, List<UInt64>> items in oTempDictionary)
                {
                    try
                    {
                        byte[] oByte = new byte[(items.Value.Count) * 8];
                        int count = 0;
                        items.Value.ForEach(delegate(UInt64 x)
                        {
                            Buffer.BlockCopy(BitConverter.GetBytes(Convert.ToUInt64(x)), 0, oByte, count, 8);
                            count += 8;
                        });
                        oSQliteFunctionUpdate.oDsUpdate.Tables[0].Rows[iRow][0] = items.Key;
                        oSQliteFunctionUpdate.oDsUpdate.Tables[0].Rows[iRow][1] = oByte;
                        iRow++;
                        oByteArray = null;
                    }
                    catch (Exception ex)
                    {
                        oUtils.WriteToFile(string.Format("(Error:{0}) CommitDataInMainDbCrc reason : {1}", this, ex.Message));
                    }
                }
                // Hands oDsUpdate, holding its modified and appended rows, to UpdateViaDataSet for
                // writing.
                oSQliteFunctionUpdate.UpdateViaDataSet();
              }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("(Error:{0}) CommitDataInMainDbCrc reason : {1}", this, ex.Message));
            }

        }

        /// <summary>
        /// String counterpart of CommitDataInMainDbCrc, with the same load, union, append and
        /// positional rewrite steps. Stored rows are split by StringToListValue, which passes each
        /// piece through EncryptString, and each element is passed through EncryptString again when
        /// it is joined for writing.
        /// </summary>
        public void CommitDataInMainDbString(cEnums.eDbType oDbType, ref Dictionary<int, List<string>> oCollection)
        {
            try
            {
                if (oCollection.Count == 0)
                    return;

                oSQliteFunctionUpdate.oConnection = new System.Data.SQLite.SQLiteConnection(oSQliteFunctionUpdate.DatabaseConnection);

                oSQliteFunctionUpdate.FillBlankDataSet("SELECT KEYVALUE,VALUE FROM " + oDbType + " WHERE KEYVALUE IN (" + string.Join(",", oCollection.Keys.Select(x => x.ToString()).ToArray()) + " ) ORDER BY KEYVALUE;");

                Dictionary<int, List<string>> oTempDictionary = new Dictionary<int, List<string>>(oSQliteFunctionUpdate.oDsUpdate.Tables[0].Rows.Count);
                for (int r = 0; r < oSQliteFunctionUpdate.oDsUpdate.Tables[0].Rows.Count; r++)
                {
                    try
                    {
                        // Existing VALUE text is split on commas into the list this method merges
                        // with.
                        oTempDictionary.Add(Convert.ToInt32(oSQliteFunctionUpdate.oDsUpdate.Tables[0].Rows[r]["KEYVALUE"]), StringToListValue(oSQliteFunctionUpdate.oDsUpdate.Tables[0].Rows[r]["VALUE"].ToString()));
                    }
                    catch (Exception ex)
                    {
                        oUtils.WriteToFile(string.Format("Error : CommitDataInMainDbString reason : {0}", ex.Message));
                    }
                }
                string sData = string.Empty;
                foreach (KeyValuePair<int, List<string>> items in oCollection)
                {
                    try
                    {

                        if (oTempDictionary.ContainsKey(items.Key))
                        {
                            oTempDictionary[items.Key] = oTempDictionary[items.Key].Concat(items.Value).Distinct().ToList();
                        }
                        else
                        {
                            DataRow NewRow = oSQliteFunctionUpdate.oDsUpdate.Tables[0].NewRow();
                            oTempDictionary.Add(items.Key, items.Value);
                            // Elements a and b are written as EncryptString(a),EncryptString(b):
                            // one comma-joined text value.
                            sData = string.Join(",", items.Value.Select(x => oUtils.EncryptString(x)).ToArray()).ToString();
                            NewRow[0] = items.Key;
                            NewRow[1] = sData;
                            oSQliteFunctionUpdate.oDsUpdate.Tables[0].Rows.Add(NewRow);
                            sData = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        oUtils.WriteToFile(string.Format("Error : CommitDataInMainDbString reason : {0}", ex.Message));
                    }
                }
                int iRow = 0;
                // Same positional rewrite as the UInt64 version: the n-th dictionary entry
                // overwrites row n, and the pairing depends on matching order.
                foreach (KeyValuePair<int, List<string>> items in oTempDictionary)
                {
                    try
                    {
                        sData = string.Join(",", items.Value.Select(x => (oUtils.EncryptString(x))).ToArray()).ToString();
                        oSQliteFunctionUpdate.oDsUpdate.Tables[0].Rows[iRow][0] = items.Key;
                        oSQliteFunctionUpdate.oDsUpdate.Tables[0].Rows[iRow][1] = sData;
                        iRow++;
                        sData = string.Empty;
                    }
                    catch (Exception ex)
                    {
                        oUtils.WriteToFile(string.Format("Error : CommitDataInMainDbString reason : {0}", ex.Message));
                    }
                }
                oSQliteFunctionUpdate.UpdateViaDataSet();
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("(Error:{0}) CommitDataInMainDbString reason : {1}", this, ex.Message));
            }
        }


        /// <summary>
        /// String counterpart of InsertCRCIncUpdateSafe. Each daily row's VALUE text is split by
        /// StringToListValue and unioned into oCollection with Distinct. Row or whole-method
        /// failures set bStatus false but leave sFail empty.
        /// </summary>
        public bool InsertStringIncUpdateSafe(cEnums.eDbType sTableName, out string sFail, ref Dictionary<int, List<string>> oCollection)
        {
            bool bStatus = true;
            sFail = string.Empty;
            try
            {
                if (oCollection == null)
                    oCollection = new Dictionary<int, List<string>>();

                int RowCount = 0;
                oSQliteFunction.ds = oSQliteFunction.SelectData("SELECT KEYVALUE,VALUE FROM " + sTableName + ";");
                RowCount = oSQliteFunction.ds.Tables[0].Rows.Count;
                if (RowCount > 0)
                {
                    for (int r = 0; r < RowCount; r++)
                    {
                        try
                        {
                            int iKey = Convert.ToInt32(oSQliteFunction.ds.Tables[0].Rows[r]["KEYVALUE"]);
                            if (oCollection.ContainsKey(iKey))
                            {
                                oCollection[iKey] = oCollection[iKey].Concat(StringToListValue(oSQliteFunction.ds.Tables[0].Rows[r]["VALUE"].ToString())).Distinct().ToList();
                            }
                            else
                                oCollection.Add(iKey, StringToListValue(oSQliteFunction.ds.Tables[0].Rows[r]["VALUE"].ToString()));
                        }
                        catch (Exception ex)
                        {
                            oUtils.WriteToFile(string.Format("Error InsertStringIncUpdateSafe reason {0}", ex.Message));
                            bStatus = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("Error InsertStringIncUpdateSafe here {0}", ex.Message));
                bStatus = false;
            }

            return bStatus;
        }

        /// <summary>
        /// String counterpart of InsertCRCIncUpdate. It removes each daily row's split values from
        /// the matching oSafeCollection entry with Except, then unions them into oCollection.
        /// Failures set bStatus false, and sFail stays empty.
        /// </summary>
        public bool InsertStringIncUpdate(cEnums.eDbType sTableName, out string sFail, ref Dictionary<int, List<string>> oCollection, ref Dictionary<int, List<string>> oSafeCollection)
        {
            bool bStatus = true;
            sFail = string.Empty;
            try
            {
                if (oCollection == null)
                    oCollection = new Dictionary<int, List<string>>();
                if (oSafeCollection == null)
                    oSafeCollection = new Dictionary<int, List<string>>();
                int RowCount = 0;
                oSQliteFunction.ds = oSQliteFunction.SelectData("SELECT KEYVALUE,VALUE FROM " + sTableName + " ORDER BY KEYVALUE;");
                RowCount = oSQliteFunction.ds.Tables[0].Rows.Count;
                if (RowCount > 0)
                {
                    for (int r = 0; r < RowCount; r++)
                    {
                        try
                        {
                            // Reads the key by index and the value by index here, but by column
                            // name below; both rely on the SELECT returning KEYVALUE and VALUE.
                            int iKey = Convert.ToInt32(oSQliteFunction.ds.Tables[0].Rows[r][0]);
                            if (oSafeCollection.ContainsKey(iKey))
                                oSafeCollection[iKey] = oSafeCollection[iKey].Except(StringToListValue(oSQliteFunction.ds.Tables[0].Rows[r][1].ToString())).ToList();
                            if (!oCollection.ContainsKey(iKey))
                            { 
                                oCollection.Add(iKey, StringToListValue(oSQliteFunction.ds.Tables[0].Rows[r]["VALUE"].ToString())); 
                            }
                            else
                            { 
                                oCollection[iKey] = oCollection[iKey].Concat(StringToListValue(oSQliteFunction.ds.Tables[0].Rows[r]["VALUE"].ToString())).Distinct().ToList(); 
                            }
                        }
                        catch (Exception ex)
                        {
                            oUtils.WriteToFile(string.Format("Error InsertStringIncUpdate reason {0}", ex.Message));
                            bStatus = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("Error InsertStringIncUpdate {0}", ex.Message));
                bStatus = false;
            }

            return bStatus;
        }

        #region FetchingFunction
        /// <summary>
        /// Loads every row of the named table from the complete database into oSafeCollection,
        /// unpacking VALUE blobs with ByteArrayToList. Add is used, so a key already present, from
        /// an earlier call or a repeated key, throws for that row; the error is logged and the
        /// earlier list is kept. A VALUE that is not a blob fails the byte[] cast and is skipped
        /// the same way.
        /// </summary>
        public void LoadSafeTableDataCRC(cEnums.eDbType sTable, ref Dictionary<int, List<UInt64>> oSafeCollection)
        {
            try
            {
                if(oSafeCollection==null)
                    oSafeCollection=new Dictionary<int, List<ulong>>();
                int RowCount = 0;
                oSQliteFunctionUpdate.ds = oSQliteFunctionUpdate.SelectData("SELECT * FROM " + sTable + ";");
                RowCount = oSQliteFunctionUpdate.ds.Tables[0].Rows.Count;
                for (int r = 0; r < RowCount; r++)
                {
                    try
                    {
                        oSafeCollection.Add(Convert.ToInt32(oSQliteFunctionUpdate.ds.Tables[0].Rows[r]["KEYVALUE"]), ByteArrayToList((byte[])oSQliteFunctionUpdate.ds.Tables[0].Rows[r]["VALUE"]));
                    }
                    catch (Exception ex)
                    {
                        oUtils.WriteToFile(string.Format("Error LoadSafeTableDataCRC reason : {0}", ex.Message));
                    }
                }
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("Error LoadSafeTableDataCRC here : {0}", ex.Message));
            }
        }

        /// <summary>
        /// Chooses the decoder by T: UInt64 uses ByteArrayToList, and any other T uses
        /// StringToListValue. Convert.ChangeType returns the list unchanged only when it already is
        /// List&lt;T&gt;, because List does not implement IConvertible. So rows load for T of
        /// UInt64 or string, and for any other T every row throws InvalidCastException and is
        /// logged.
        /// </summary>
        public void LoadSafeTableDataT<T>(cEnums.eDbType sTable, ref Dictionary<int, List<T>> oSafeCollection)
        {
            try
            {
                if (oSafeCollection == null)
                    oSafeCollection = new Dictionary<int, List<T>>();
                int RowCount = 0;
                oSQliteFunctionUpdate.ds = oSQliteFunctionUpdate.SelectData("SELECT * FROM " + sTable + ";");
                RowCount = oSQliteFunctionUpdate.ds.Tables[0].Rows.Count;
                for (int r = 0; r < RowCount; r++)
                {
                    try
                    {
                        List<T> temp = null;
                        if (typeof(T) == typeof(UInt64))
                        {
                            temp = (List<T>)Convert.ChangeType(ByteArrayToList((byte[])oSQliteFunctionUpdate.ds.Tables[0].Rows[r]["VALUE"]), typeof(List<T>));
                        }
                        else
                        {
                            temp = (List<T>)Convert.ChangeType(StringToListValue(oSQliteFunctionUpdate.ds.Tables[0].Rows[r]["VALUE"].ToString()), typeof(List<T>));
                        }
                        oSafeCollection.Add(Convert.ToInt32(oSQliteFunctionUpdate.ds.Tables[0].Rows[r]["KEYVALUE"]), temp);
                    }
                    catch (Exception ex)
                    {
                        oUtils.WriteToFile(string.Format("Error LoadSafeTableDataT reason : {0}", ex.Message));
                    }
                }
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("Error LoadSafeTableDataT here : {0}", ex.Message));
            }
        }



        /// <summary>
        /// String form of LoadSafeTableDataCRC: VALUE is read as text and split by
        /// StringToListValue. For a duplicate key the error is logged and the first list is kept.
        /// </summary>
        public void LoadSafeTableDataString(cEnums.eDbType sTable, ref Dictionary<int, List<string>> oSafeCollection)
        {
            try
            {
                if (oSafeCollection == null)
                    oSafeCollection = new Dictionary<int, List<string>>();
                int RowCount = 0;
                oSQliteFunctionUpdate.ds = oSQliteFunctionUpdate.SelectData("SELECT * FROM " + sTable + ";");
                RowCount = oSQliteFunctionUpdate.ds.Tables[0].Rows.Count;
                for (int r = 0; r < RowCount; r++)
                {
                    try
                    {
                        oSafeCollection.Add(Convert.ToInt32(oSQliteFunctionUpdate.ds.Tables[0].Rows[r]["KEYVALUE"]), StringToListValue(oSQliteFunctionUpdate.ds.Tables[0].Rows[r]["VALUE"].ToString()));
                    }
                    catch (Exception ex)
                    {
                        oUtils.WriteToFile(string.Format("Error LoadSafeTableDataString reason : {0}", ex.Message));
                    }
                }
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("Error LoadSafeTableDataString here : {0}", ex.Message));
            }
        }

        #endregion

        /// <summary>
        /// Replaces rows in the complete table with the daily rows that have the same KEYVALUE. It
        /// copies each daily row into a new row of the complete table's ds while collecting keys.
        /// It then deletes those keys from the complete table, reloads what remains into oDsUpdate,
        /// merges ds in, and writes through UpdateViaDataSet. A row failure is logged and fills
        /// sFail, but bStatus stays true.
        /// </summary>
        public bool InsertSpywareMaster(cEnums.eDbType sTableName, out string sFail)
        {

            bool bStatus = true;
            sFail = string.Empty;
            try
            {

                oSQliteFunction.ds = oSQliteFunction.SelectData("SELECT * FROM " + sTableName);
                List<int> iByteKeyList = new List<int>(oSQliteFunction.ds.Tables[0].Rows.Count);
                // ds holds the complete table as it was before the delete below. New rows are
                // added to it, so they carry the Added state.
                oSQliteFunctionUpdate.ds = oSQliteFunctionUpdate.SelectData("SELECT * FROM " + sTableName + ";");
                for (int x = 0; x < oSQliteFunction.ds.Tables[0].Rows.Count; x++)
                {
                    try
                    {
                        iByteKeyList.Add(Convert.ToInt32(oSQliteFunction.ds.Tables[0].Rows[x]["KEYVALUE"]));
                        // Values are read by name from the daily row but set by position 0 to 4,
                        // so the complete table's columns must run ID, DBVERSION, TYPE, KEYVALUE,
                        // VALUE.
                        DataRow NewRow = oSQliteFunctionUpdate.ds.Tables[0].NewRow();
                        NewRow[0] = oSQliteFunction.ds.Tables[0].Rows[x]["ID"];
                        NewRow[1] = oSQliteFunction.ds.Tables[0].Rows[x]["DBVERSION"];
                        NewRow[2] = oSQliteFunction.ds.Tables[0].Rows[x]["TYPE"];
                        NewRow[3] = oSQliteFunction.ds.Tables[0].Rows[x]["KEYVALUE"];
                        NewRow[4] = oSQliteFunction.ds.Tables[0].Rows[x]["VALUE"];
                        oSQliteFunctionUpdate.ds.Tables[0].Rows.Add(NewRow);
                    }
                    catch (Exception ex)
                    {
                        oUtils.WriteToFile(string.Format("Error: InsertSpywareMaster reason: {0}", ex.Message));
                        sFail = ex.ToString();
                    }
                }
                // Deleting first keeps a replaced key from appearing twice once the daily rows are
                // written. Daily keys 4 and 9 give WHERE KEYVALUE IN ( 4,9 ).
                oSQliteFunctionUpdate.deleteData("DELETE FROM " + sTableName + " WHERE KEYVALUE IN ( " + string.Join(",", iByteKeyList.Select(x => x.ToString()).ToArray()) + " );");
                oSQliteFunctionUpdate.oConnection = new System.Data.SQLite.SQLiteConnection(oSQliteFunctionUpdate.DatabaseConnection);
                oSQliteFunctionUpdate.FillBlankDataSet("SELECT ID,DBVERSION,TYPE,KEYVALUE,VALUE FROM " + sTableName + ";");

                // DataSet.Merge keeps each row's state, so the copied daily rows remain marked
                // Added in oDsUpdate.
                oSQliteFunctionUpdate.oDsUpdate.Merge(oSQliteFunctionUpdate.ds);
                oSQliteFunctionUpdate.UpdateViaDataSet();
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("Error: InsertSpywareMaster writing on disk reason: {0}", ex.Message));
                bStatus = false;
                sFail = ex.ToString();
            }
            return bStatus;
        }

        /// <summary>
        /// Uses only the first row of the daily DatabaseDetail table. Its TYPE names a table in the
        /// complete database, and its VERSION picks which rows to delete: TYPE X with VERSION 7
        /// runs DELETE FROM X WHERE VERSION=7. The row count and TYPE are logged first. An empty
        /// table makes Rows[0] throw, which is logged and returns false with the exception text.
        /// </summary>
        public bool InsertDatabaseDetail(out string sFail)
        {
            bool bStatus = false;

            try
            {
                oSQliteFunction.ds = oSQliteFunction.SelectData("SELECT * FROM " + cEnums.eDbType.DatabaseDetail);
                oUtils.WriteToFile(oSQliteFunction.ds.Tables[0].Rows.Count.ToString());
                oUtils.WriteToFile(oSQliteFunction.ds.Tables[0].Rows[0]["TYPE"].ToString());
                int oNumberUpdate = Convert.ToInt32(oSQliteFunction.ds.Tables[0].Rows[0]["VERSION"]);
                oSQliteFunctionUpdate.deleteData("DELETE FROM " + oSQliteFunction.ds.Tables[0].Rows[0]["TYPE"].ToString() + " WHERE VERSION=" + oNumberUpdate + ";");
                bStatus = true;
                sFail = "";
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("Error: InsertDatabaseDetail reason: {0}", ex.Message));
                sFail = ex.ToString();
            }
            return bStatus;
        }

        /// <summary>
        /// Return UINT64 Array from ByteArray
        /// </summary>
        /// <param name="bArray">BYTE ARRAY</param>
        /// <returns>UINT64 Array</returns>
        public static List<UInt64> ByteArrayToList(byte[] bArray)
        {
            CUtils ut = new CUtils();
            // Reserves one slot per eight bytes. A null array throws here, outside the try, so
            // that exception reaches the caller.
            List<UInt64> list = new List<ulong>(bArray.Length / 8);
            try
            {
                // Each eight-byte chunk is read as Int64 in machine byte order and cast to UInt64,
                // keeping the bit pattern: eight 0xFF bytes give 18446744073709551615, not -1. A
                // trailing chunk shorter than eight bytes makes ToInt64 throw. The error is logged
                // and the values read so far are returned, so 20 bytes yield two values.
                for (int i = 0; i < bArray.Length; i += 8)
                {
                    list.Add((UInt64)(BitConverter.ToInt64(bArray, i)));
                }
            }
            catch (Exception ex)
            {
                ut.WriteToFile(string.Format("Error : ByteArrayToList reason : {0}",ex.Message));
            }
            return list;

        }

        /// <summary>
        /// Return Generic Collection With Input as Byte Array
        /// </summary>
        /// <param name="bArray">Byte Array</param>
        /// <returns>Generics Collection</returns>
        public static ICollection<T> GenByteArrayToList<T>(byte[] bArray)
        {
            CUtils ut = new CUtils();
            ICollection<T> list = null;
            try
            {
                // The container follows the global load setting: BEST_APPLICATION_PERFORMANCE
                // gives a HashSet, which drops duplicates; any other setting gives a List. A null
                // array is logged and returns an empty HashSet in the first case, but null in the
                // second, because the List capacity reads bArray.Length.
                if (cGlobal.enLoadConfiguration == cEnums.eLoadConfiguration.BEST_APPLICATION_PERFORMANCE)
                    list = new HashSet<T>();
                else
                    list = new List<T>(bArray.Length/8);
                for (int i = 0; i < bArray.Length; i += 8)
                {
                    // Convert.ChangeType throws OverflowException when a value does not fit T,
                    // such as 300 into byte. The error is logged and the partly filled collection
                    // is returned unsorted.
                    T TVal = (T)Convert.ChangeType((UInt64)BitConverter.ToInt64(bArray, i), typeof(T));
                    list.Add(TVal);
                }
                // The exact type check means only the List branch is sorted ascending; the HashSet
                // keeps no order.
                if(list.GetType()==typeof(List<T>))
                    ((List<T>)list).Sort();
            }
            catch (Exception ex)
            {
                ut.WriteToFile(string.Format("Error GenByteArrayToList : {0}", ex.Message));
            }
            return list;

        }

        /// <summary>
        /// Return StringList with splitting
        /// </summary>
        /// <param name="sInput">Input string</param>
        /// <returns>List String</returns>
        public List<String> StringToListValue(string sInput)
        {
            List<string> list = new List<string>();
            try
            {

                // Regex.Split on a comma splits at every comma, and each piece goes through
                // oUtils.EncryptString. The lambda always returns true, so All visits every piece.
                // Text with no comma gives one element, and adjacent commas give empty pieces that
                // are still passed through. A null input is logged and gives an empty list.
                Regex.Split(sInput, ",").All(s =>
                {
                    list.Add(oUtils.EncryptString(s.ToString()));
                    return true;
                });

            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("Error : StringToListValue reason : {0} ", ex.Message));
            }
            return list;
        }

        public static ICollection<T> StringToList<T>(string sValue)
        {
            CUtils ut = new CUtils();
            ICollection<T> list = null;
            try
            {
                // Same container rule as GenByteArrayToList. Here the source is each
                // comma-separated piece, passed through EncryptString and converted to T. A piece
                // that fails conversion stops filling; the error is logged and the List is left
                // unsorted.
                if (cGlobal.enLoadConfiguration == cEnums.eLoadConfiguration.BEST_APPLICATION_PERFORMANCE)
                    list = new HashSet<T>();
                else
                    list = new List<T>();
                Regex.Split(sValue, ",").All(s =>
                {
                    list.Add((T)Convert.ChangeType(ut.EncryptString(s), typeof(T)));
                    return true;
                });
                if (list.GetType() == typeof(List<T>))
                    ((List<T>)list).Sort();
            }
            catch (Exception ex)
            {
                ut.WriteToFile(string.Format("Error StringToList : {0}", ex.Message));
            }
            return list;
        }

         /// <summary>
         /// When the daily AddonSafelist table exists and has any KEYVALUE rows, it opens the
         /// database at sSafeAddonDbPath and runs INSERT INTO OTHERDDB from that table. It then
         /// deletes every row of the table in the daily database. Table names come from
         /// EnumUtils.DescriptionValueOf rather than the enum name used elsewhere. It returns true
         /// when the table is missing or empty, and false only when a step throws.
         /// </summary>
         public bool CreateSafeAddonDatabase(string sSafeAddonDbPath)
        {
            bool bStatus = false;
            try
            {
                if (oSQliteFunction.doesTableExist(EnumUtils.DescriptionValueOf(cEnums.eDbType.AddonSafelist)))
                {
                    if (oSQliteFunction.getCount(EnumUtils.DescriptionValueOf(cEnums.eDbType.AddonSafelist), "KEYVALUE") > 0)
                    {
                        cSQliteFunction objUpdateFunction = new cSQliteFunction();
                        cSQliteFunction objTempSQliteFunction = new cSQliteFunction(string.Format("Data Source = {0};Version=3;New=False;Compress=True;Read Only=False;FailIfMissing=True; Pooling = True;", sSafeAddonDbPath));
                        // deleteData runs the INSERT on the connection to sSafeAddonDbPath, so the
                        // table named in the SELECT is resolved within that database.
                        objTempSQliteFunction.deleteData(string.Format("INSERT INTO OTHERDDB SELECT * FROM {0}", EnumUtils.DescriptionValueOf(cEnums.eDbType.AddonSafelist)));
                        // Because this runs after the copy, a copy that throws skips the delete.
                        oSQliteFunction.deleteData(string.Format("DELETE FROM {0} ", EnumUtils.DescriptionValueOf(cEnums.eDbType.AddonSafelist)));
                    }
                }
                bStatus = true;
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("Error: CreateSafeAddonDatabase reason: {0}", ex.Message));
            }
            return bStatus;
        }


        /// <summary>
        /// Ensures an empty KEYVALUE/VALUE table in the complete database; exceptions return false
        /// without logging. SQLite gives a column declared BYTE numeric affinity, which leaves blob
        /// values stored as blobs.
        /// </summary>
        public bool CreateTableInCompDB<T>(cEnums.eDbType oDbTypeTable)
        {
            bool bStatus = false;
            try
            {
                if (oSQliteFunctionUpdate.doesTableExist(oDbTypeTable.ToString()))
                    oSQliteFunctionUpdate.deleteData(string.Format("DELETE FROM {0} ", oDbTypeTable.ToString()));

                // An existing table is only emptied above, so IF NOT EXISTS skips it and it keeps
                // its current column types. Only a missing table gets TEXT for T of string, or
                // BYTE for any other T.
                oSQliteFunctionUpdate.deleteData(string.Format("CREATE TABLE IF NOT EXISTS {0} (KEYVALUE integer ,VALUE {1});",
                     oDbTypeTable.ToString(), typeof(T) == typeof(string) ? "TEXT" : "BYTE"));
                bStatus = true;
            }
            catch (Exception)
            {
                bStatus = false;
            }
            return bStatus;

        }
        /// <summary>
        /// Empties the named table in the complete database if it exists, leaving the table itself
        /// in place. A missing table counts as success, and T is not used.
        /// </summary>
        public bool DeleteTableInCompDB<T>(string oDbTypeTable)
        {
            bool bStatus = false;
            try
            {
                if (oSQliteFunctionUpdate.doesTableExist(oDbTypeTable.ToString()))
                    oSQliteFunctionUpdate.deleteData(string.Format("DELETE FROM {0} ", oDbTypeTable.ToString()));

                bStatus = true;
            }
            catch (Exception ex)
            {
                bStatus = false;
                oUtils.WriteToFile(string.Format("Error DeleteTableInCompDB : {0}", ex.Message));
            }
            return bStatus;

        }

    }
}
