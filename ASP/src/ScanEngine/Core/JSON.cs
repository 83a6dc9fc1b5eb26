using System.Collections;
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace ScanEngine.Core
{
    /// <summary>
    /// Reads JSON text (browser profile and add-on files) into Hashtable objects, ArrayList arrays
    /// and plain values, the shapes its callers cast to.
    /// </summary>
    public static class JSON
    {
        /// <summary>
        /// Null when the text is not valid JSON.
        /// </summary>
        public static object JsonDecode(string sJson)
        {
            try
            {
                return ToHashtables(new JavaScriptSerializer { MaxJsonLength = int.MaxValue }.DeserializeObject(sJson));
            }
            catch (System.ArgumentException)
            {
                return null;
            }
        }

        private static object ToHashtables(object oValue)
        {
            IDictionary<string, object> dObject = oValue as IDictionary<string, object>;
            if (dObject != null)
            {
                Hashtable oTable = new Hashtable();
                foreach (KeyValuePair<string, object> oPair in dObject)
                    oTable[oPair.Key] = ToHashtables(oPair.Value);
                return oTable;
            }
            object[] oArray = oValue as object[];
            if (oArray != null)
            {
                ArrayList oList = new ArrayList();
                foreach (object oItem in oArray)
                    oList.Add(ToHashtables(oItem));
                return oList;
            }
            return oValue;
        }
    }
}
