/*
 * Holds one scan's findings as six typed lists: folders, files, registry keys, registry values,
 * registry value data and processes. The XmlSerializer attributes map the class to element "MD"
 * and give each list a short wrapper element and item element name. Each property reads and writes
 * its backing field directly, so a list stays null until a caller assigns one.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace ScanEngine.Core
{
    [System.Serializable]
    [System.Xml.Serialization.XmlType(TypeName = "MD")]
    public class cMbamDetails
    {
        //Folder Scan Details

        private List<mbamlogItemsFolder> _AllFolders;

        /// <summary>
        /// The wrapper and item names (FOL/FO here, and likewise for the other lists) are what
        /// XmlSerializer matches when reading, so renaming any of them stops earlier XML from
        /// loading into that list.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItem(typeof(mbamlogItemsFolder), ElementName = "FO")]
        [System.Xml.Serialization.XmlArray(ElementName = "FOL")]

        public List<mbamlogItemsFolder> lsAllFolders
        {
            get { return _AllFolders; }
            set { _AllFolders = value; }
        }

        //file Scan Details

        private List<mbamlogItemsFile> _AllFiles;

        [System.Xml.Serialization.XmlArrayItem(typeof(mbamlogItemsFile), ElementName = "FI")]
        [System.Xml.Serialization.XmlArray(ElementName = "FIL")]

        public List<mbamlogItemsFile> lsAllFile
        {
            get { return _AllFiles; }
            set { _AllFiles = value; }
        }

        //key details

        private List<mbamlogItemsKey> _RegistryKeys;

        /// <summary>
        /// The two attributes are listed in the opposite order from the folder and file properties;
        /// XmlSerializer does not depend on attribute order, so the output shape is the same.
        /// </summary>
        [System.Xml.Serialization.XmlArray(ElementName = "KEY")]
        [System.Xml.Serialization.XmlArrayItem(typeof(mbamlogItemsKey), ElementName = "KE")]
        public List<mbamlogItemsKey> lsAllRegKeys
        {
            get { return _RegistryKeys; }
            set { _RegistryKeys = value; }
        }

        //values

        private List<mbamlogItemsValue> _RegValues;

        [System.Xml.Serialization.XmlArray(ElementName = "VAL")]
        [System.Xml.Serialization.XmlArrayItem(typeof(mbamlogItemsValue), ElementName = "VA")]

        public List<mbamlogItemsValue> lsAllRegValues
        {
            get { return _RegValues; }
            set { _RegValues = value; }
        }

        //Data

        private List<mbamlogItemsData> _RegValuesData;

        /// <summary>
        /// Value data is a list separate from the values themselves, under DATA/VD; nothing in this
        /// class links an item here to its entry in lsAllRegValues.
        /// </summary>
        [System.Xml.Serialization.XmlArray(ElementName = "DATA")]
        [System.Xml.Serialization.XmlArrayItem(typeof(mbamlogItemsData), ElementName = "VD")]


        public List<mbamlogItemsData> lsAllRegValuesData
        {
            get { return _RegValuesData; }
            set { _RegValuesData = value; }
        }


        //Process Details

        private List<mbamlogItemsProcess> _AllProcess;

        [System.Xml.Serialization.XmlArrayItem(typeof(mbamlogItemsProcess), ElementName = "PR")]
        [System.Xml.Serialization.XmlArray(ElementName = "PRO")]

        public List<mbamlogItemsProcess> lsAllProcess
        {
            get { return _AllProcess; }
            set { _AllProcess = value; }
        }

    }
}
