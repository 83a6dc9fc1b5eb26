using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ScanEngine.Core;
using ScanEngine.Data;
using ScanEngine.Updator;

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
            DataSet dsKeys = oSQliteFunction.SelectData("select VALUE from [" + cEnums.eDbType.SafeDigSign.ToString() + "]");
            if (dsKeys.Tables.Count > 0)
            {
                foreach (DataRow oRow in dsKeys.Tables[0].Rows)
                {
                    oKeys.UnionWith(cUpdateInstall.ByteArrayToList((byte[])oRow[0]));
                }
            }
            List<string> lsSafe = new List<string>();
            DataSet dsSafe = oSQliteFunction.SelectData("select VALUE from [" + cEnums.eDbType.AddonSafelist.ToString() + "]");
            if (dsSafe.Tables.Count > 0)
            {
                foreach (DataRow oRow in dsSafe.Tables[0].Rows)
                {
                    lsSafe.AddRange(cUpdateInstall.StringToList<string>(Convert.ToString(oRow[0])).Select(x => x.ToLower()));
                }
            }
            oProductWhiteList = oKeys;
            oCustomSafeList = lsSafe;
        }
    }
}
