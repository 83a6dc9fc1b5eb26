using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ScanEngine.Data;
using ScanEngine.Updator;
using ScanEngine.Utils;

namespace ScanEngine.Core
{
    /// <summary>
    /// Loads signature groups from the SQLite signature databases and merges scan results into
    /// the final list keyed by spyware name.
    /// </summary>
    public class cLoadDatabase
    {
        public delegate void delShowResultProgress(cFoundItems oFoundItem);
        public event delShowResultProgress oShowResultProgress;

        private cSQliteFunction oSQliteFunction = new cSQliteFunction();
        private CUtils oUtil = new CUtils();
        private string sDatabasePath;

        /// <summary>
        /// Folder of the signature databases; cGlobal.DatabasePath until set.
        /// </summary>
        public string DatabasePath
        {
            get
            {
                if (string.IsNullOrEmpty(sDatabasePath))
                {
                    sDatabasePath = cGlobal.DatabasePath;
                }
                return sDatabasePath;
            }
            set { sDatabasePath = value; }
        }

        /// <summary>
        /// Reads table [eDbType] in the updater's form (KEYVALUE, VALUE; see cUpdateInstall) and groups
        /// each row's values, decoded as the updater decodes them, by spyware id.
        /// Returns false when the table cannot be read.
        /// </summary>
        public bool LoadData<T>(ref ICollection<cMalwareInfo<T>> oCollection, cEnums.eDbType eDbType)
        {
            try
            {
                oSQliteFunction.CreateConnection(DatabasePath, EnumUtils.DBFileNameValueOf(eDbType), true, false);
                DataSet dsData = oSQliteFunction.SelectData("select KEYVALUE, VALUE from [" + eDbType.ToString() + "]");
                if (dsData.Tables.Count == 0)
                {
                    return false;
                }
                Dictionary<int, HashSet<T>> dGroups = new Dictionary<int, HashSet<T>>();
                foreach (DataRow oRow in dsData.Tables[0].Rows)
                {
                    int nId = Convert.ToInt32(oRow[0]);
                    if (!dGroups.ContainsKey(nId))
                    {
                        dGroups.Add(nId, new HashSet<T>());
                    }
                    dGroups[nId].UnionWith(typeof(T) == typeof(string) ? cUpdateInstall.StringToList<T>(Convert.ToString(oRow[1])) : cUpdateInstall.GenByteArrayToList<T>((byte[])oRow[1]));
                }
                dsData.Dispose();
                oCollection = dGroups.Select(x => new cMalwareInfo<T>(x.Key, x.Value)).ToList();
                return true;
            }
            catch (Exception ex)
            {
                oUtil.WriteToFile(string.Format("LoadData({0}) : {1}", eDbType, ex.Message));
                return false;
            }
        }

        /// <summary>
        /// Hands every found item of one result map to oShowResultProgress; creates the map when null.
        /// </summary>
        public bool LoadResultSetArray<TKey>(ref Dictionary<TKey, List<cFoundItems>> dResultSet, cEnums.eDbType eDbType)
        {
            if (dResultSet == null)
            {
                dResultSet = new Dictionary<TKey, List<cFoundItems>>();
            }
            foreach (List<cFoundItems> lsItems in dResultSet.Values)
            {
                foreach (cFoundItems oFoundItem in lsItems)
                {
                    if (oShowResultProgress != null)
                    {
                        oShowResultProgress(oFoundItem);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Adds the items of one result map to the final list under their spyware name, once each.
        /// </summary>
        public void CreateFinalList<T>(Dictionary<T, List<cFoundItems>> dResultSet, ref Dictionary<string, List<cFoundItems>> dFinalResultList)
        {
            if (dFinalResultList == null)
            {
                dFinalResultList = new Dictionary<string, List<cFoundItems>>();
            }
            if (dResultSet == null)
            {
                return;
            }
            foreach (List<cFoundItems> lsItems in dResultSet.Values)
            {
                foreach (cFoundItems oFoundItem in lsItems)
                {
                    string sKey = oFoundItem.SpywareName ?? string.Empty;
                    if (!dFinalResultList.ContainsKey(sKey))
                    {
                        dFinalResultList.Add(sKey, new List<cFoundItems>());
                    }
                    if (!dFinalResultList[sKey].Contains(oFoundItem))
                    {
                        dFinalResultList[sKey].Add(oFoundItem);
                    }
                }
            }
        }
    }
}
