using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using ScanEngine.Utils;

namespace ScanEngine.Core
{
    /// <summary>
    /// Keeps the signature groups of each database type in a binary cache file beside the
    /// databases, and writes and reads result lists as XML logs.
    /// </summary>
    public class cSerializer
    {
        private CUtils oUtil = new CUtils();

        /// <summary>
        /// A dictionary entry in a form XmlSerializer can write.
        /// </summary>
        public class cXmlEntry<TKey, TValue>
        {
            public TKey Key;
            public TValue Value;
        }

        private string GetCacheFilePath(cEnums.eDbType eDbType)
        {
            return Path.Combine(oUtil.GetDatabasePath(), eDbType.ToString() + ".cache");
        }

        /// <summary>
        /// Reads the cached groups. False when the database is new (the cache is then stale),
        /// when no cache exists, or when it cannot be read.
        /// </summary>
        public bool DeserializeData<T>(ref ICollection<cMalwareInfo<T>> oCollection, cEnums.eDbType eDbType, bool isNewDb)
        {
            string sCachePath = GetCacheFilePath(eDbType);
            if (isNewDb || !File.Exists(sCachePath))
            {
                return false;
            }
            try
            {
                using (FileStream fsCache = File.OpenRead(sCachePath))
                {
                    oCollection = (ICollection<cMalwareInfo<T>>)new BinaryFormatter().Deserialize(fsCache);
                }
                return true;
            }
            catch (Exception ex)
            {
                oUtil.WriteToFile(string.Format("DeserializeData({0}) : {1}", eDbType, ex.Message));
                return false;
            }
        }

        public bool SerializeData<T>(ref ICollection<cMalwareInfo<T>> oCollection, cEnums.eDbType eDbType)
        {
            try
            {
                using (FileStream fsCache = File.Create(GetCacheFilePath(eDbType)))
                {
                    new BinaryFormatter().Serialize(fsCache, oCollection.ToList());
                }
                return true;
            }
            catch (Exception ex)
            {
                oUtil.WriteToFile(string.Format("SerializeData({0}) : {1}", eDbType, ex.Message));
                return false;
            }
        }

        /// <summary>
        /// The flat form the updater merges into: every value of every group, in one collection.
        /// </summary>
        public bool DeserializeData<T>(ref ICollection<T> oCollection, cEnums.eDbType eDbType, bool isNewDb)
        {
            ICollection<cMalwareInfo<T>> oGroups = null;
            if (!DeserializeData(ref oGroups, eDbType, isNewDb))
            {
                return false;
            }
            foreach (cMalwareInfo<T> oGroup in oGroups)
            {
                foreach (T value in oGroup.NSpyware)
                {
                    oCollection.Add(value);
                }
            }
            return true;
        }

        /// <summary>
        /// Writes a flat collection as one group with id 0.
        /// </summary>
        public bool SerializeData<T>(ref ICollection<T> oCollection, cEnums.eDbType eDbType)
        {
            ICollection<cMalwareInfo<T>> oGroups = new List<cMalwareInfo<T>> { new cMalwareInfo<T>(0, oCollection.ToList()) };
            return SerializeData(ref oGroups, eDbType);
        }

        /// <summary>
        /// Rebuilds the cache of one type from its database.
        /// </summary>
        public bool SerializeDataFromDB<T>(cEnums.eDbType eDbType)
        {
            ICollection<cMalwareInfo<T>> oCollection = null;
            if (!new cLoadDatabase().LoadData(ref oCollection, eDbType))
            {
                return false;
            }
            return SerializeData(ref oCollection, eDbType);
        }

        /// <summary>
        /// Writes a result list as an XML log; a name without extension gets ".log", the name the
        /// scan-log history (cScanSettings.SaveLastScanLogDetails) records for it.
        /// </summary>
        public bool SerializeToXML<TKey, TValue>(Dictionary<TKey, TValue> dData, string sFilePath)
        {
            if (string.IsNullOrEmpty(Path.GetExtension(sFilePath)))
                sFilePath += ".log";
            try
            {
                List<cXmlEntry<TKey, TValue>> lsEntries = dData.Select(x => new cXmlEntry<TKey, TValue>() { Key = x.Key, Value = x.Value }).ToList();
                using (StreamWriter swLog = new StreamWriter(sFilePath, false, Encoding.UTF8))
                {
                    new XmlSerializer(typeof(List<cXmlEntry<TKey, TValue>>)).Serialize(swLog, lsEntries);
                }
                return true;
            }
            catch (Exception ex)
            {
                oUtil.WriteToFile(string.Format("SerializeToXML({0}) : {1}", sFilePath, ex.Message));
                return false;
            }
        }

        public bool DeserializeFromXML<TKey, TValue>(ref Dictionary<TKey, TValue> dData, string sFilePath)
        {
            try
            {
                List<cXmlEntry<TKey, TValue>> lsEntries;
                using (StreamReader srLog = new StreamReader(sFilePath, Encoding.UTF8))
                {
                    lsEntries = (List<cXmlEntry<TKey, TValue>>)new XmlSerializer(typeof(List<cXmlEntry<TKey, TValue>>)).Deserialize(srLog);
                }
                dData = lsEntries.ToDictionary(x => x.Key, x => x.Value);
                return true;
            }
            catch (Exception ex)
            {
                oUtil.WriteToFile(string.Format("DeserializeFromXML({0}) : {1}", sFilePath, ex.Message));
                return false;
            }
        }

        /// <summary>
        /// Returns the object as XML text; the XML declaration is written only when asked for.
        /// </summary>
        public string SerializeObjectToXML<T>(T oObject, bool bWithDeclaration)
        {
            StringBuilder sbXml = new StringBuilder();
            using (XmlWriter xwXml = XmlWriter.Create(sbXml, new XmlWriterSettings() { OmitXmlDeclaration = !bWithDeclaration }))
            {
                new XmlSerializer(typeof(T)).Serialize(xwXml, oObject);
            }
            return sbXml.ToString();
        }
    }
}
