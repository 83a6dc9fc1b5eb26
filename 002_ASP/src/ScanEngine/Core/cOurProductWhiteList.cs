using System;
using System.Collections.Generic;
using System.Data;
using ScanEngine.Core;
using ScanEngine.Data;

namespace ScanEngine.WhiteList
{
    /// <summary>
    /// Our own products' public keys and the custom safe names, read from the white-list
    /// database before a scan; cDigitalCertificate checks files against them.
    /// </summary>
    public static class cOurProductWhiteList
    {
        public static HashSet<ulong> oProductWhiteList;
        public static List<string> oCustomSafeList = new List<string>();

        public static void BindOurProductWhiteList()
        {
            cSQliteFunction oSQliteFunction = new cSQliteFunction();
            oSQliteFunction.CreateConnection(cGlobal.sWhiteListDBFilePath);
            HashSet<ulong> oKeys = new HashSet<ulong>();
            DataSet dsKeys = oSQliteFunction.SelectData("select value_1 from [" + cEnums.eDbType.SafeDigSign.ToString() + "]");
            if (dsKeys.Tables.Count > 0)
            {
                foreach (DataRow oRow in dsKeys.Tables[0].Rows)
                {
                    oKeys.Add(unchecked((ulong)Convert.ToInt64(oRow[0])));
                }
            }
            List<string> lsSafe = new List<string>();
            DataSet dsSafe = oSQliteFunction.SelectData("select value_1 from [" + cEnums.eDbType.AddonSafelist.ToString() + "]");
            if (dsSafe.Tables.Count > 0)
            {
                foreach (DataRow oRow in dsSafe.Tables[0].Rows)
                {
                    lsSafe.Add(Convert.ToString(oRow[0]).ToLower());
                }
            }
            oProductWhiteList = oKeys;
            oCustomSafeList = lsSafe;
        }
    }
}
