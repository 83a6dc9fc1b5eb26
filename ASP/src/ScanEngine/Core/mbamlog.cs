/*
 * Classes that XmlSerializer maps onto an XML scan log. Each items element under the root becomes
 * an mbamlogItems in Items. Each mbamlogItems gathers its child elements into typed arrays by tag,
 * and each leaf class takes its fields from XML attributes of the same names. The classes hold no
 * logic; after reading, entries in Items need a cast to mbamlogItems.
 */
using System.Xml.Serialization;

namespace ScanEngine.Core
{
    /// <summary>
    /// The XML scan log another anti-malware program leaves in its scan-results folder, in the
    /// shape XmlSerializer reads: a root holding entries, of which the items entries list what was
    /// found (processes, files, folders, registry keys, values and value data).
    /// </summary>
    [System.Serializable]
    [XmlRoot("mbamlog")]
    public class mbamlog
    {
        /// <summary>
        /// Declared as object[], but the type argument of XmlElement makes XmlSerializer create an
        /// mbamlogItems for each items element.
        /// </summary>
        [XmlElement("items", typeof(mbamlogItems))]
        public object[] Items { get; set; }
    }

    [System.Serializable]
    public class mbamlogItems
    {
        /// <summary>
        /// Each array collects every child element with its tag, in document order.
        /// </summary>
        [XmlElement("process")]
        public mbamlogItemsProcess[] process { get; set; }
        [XmlElement("file")]
        public mbamlogItemsFile[] file { get; set; }
        [XmlElement("folder")]
        public mbamlogItemsFolder[] folder { get; set; }
        [XmlElement("key")]
        public mbamlogItemsKey[] key { get; set; }
        [XmlElement("value")]
        public mbamlogItemsValue[] value { get; set; }
        [XmlElement("data")]
        public mbamlogItemsData[] data { get; set; }
    }

    [System.Serializable]
    public class mbamlogItemsFolder
    {
        [XmlAttribute]
        public string path { get; set; }
        [XmlAttribute]
        public string hash { get; set; }
    }

    [System.Serializable]
    public class mbamlogItemsFile
    {
        [XmlAttribute]
        public string path { get; set; }
        [XmlAttribute]
        public string hash { get; set; }
    }

    [System.Serializable]
    public class mbamlogItemsKey
    {
        [XmlAttribute]
        public string path { get; set; }
    }

    [System.Serializable]
    public class mbamlogItemsValue
    {
        [XmlAttribute]
        public string path { get; set; }
        [XmlAttribute]
        public string valuename { get; set; }
        [XmlAttribute]
        public string valuedata { get; set; }
    }

    [System.Serializable]
    public class mbamlogItemsData
    {
        [XmlAttribute]
        public string path { get; set; }
        [XmlAttribute]
        public string valuename { get; set; }
        [XmlAttribute]
        public string valuedata { get; set; }
        /// <summary>
        /// Only data entries carry baddata besides the path and value fields.
        /// </summary>
        [XmlAttribute]
        public string baddata { get; set; }
    }

    [System.Serializable]
    public class mbamlogItemsProcess
    {
        [XmlAttribute]
        public string path { get; set; }
        [XmlAttribute]
        public string hash { get; set; }
    }
}
