using System;

namespace ScanEngine.Core
{
    /// <summary>
    /// One hit of a scan: the values found (path, or hive/key/value name/data), where and how it
    /// was found, the threat it belongs to and what was done with it. Saved with the results as
    /// XML, so every member is a public settable property.
    /// </summary>
    [Serializable]
    public class cFoundItems
    {
        public string Value_1 { get; set; }
        public string Value_2 { get; set; }
        public string Value_3 { get; set; }
        public string Value_4 { get; set; }
        public string Value_5 { get; set; }
        public string DisplayValue { get; set; }
        public string SpywareName { get; set; }
        public int SpywareId { get; set; }
        public int ThreatLevel { get; set; }
        public int Category { get; set; }
        public bool IsParentId { get; set; }
        public bool ScanIn64View { get; set; }
        public cEnums.eDbType FoundType { get; set; }
        public cEnums.eScanArea FoundArea { get; set; }
        public cEnums.eActionType ActionPerformed { get; set; }
        public cEnums.eActionToPerform ActionToPerform { get; set; }
        public cEnums.ePackedType PackedType { get; set; }
        public cEnums.eWindowsSettingSection WindowsSettingSection { get; set; }
        public cEnums.eRestartType RebootType { get; set; }
        /// <summary>Kind of threat; the results are ordered by it and traces are not uploaded.</summary>
        public cEnums.THREAT_TYPE eThreatType { get; set; }
        /// <summary>Result key and name of the hit, set while a log is compared with older logs.</summary>
        public string sUniqueID { get; set; }

        /// <summary>
        /// A new hit counts as detected and not packed until the scan says otherwise.
        /// </summary>
        public cFoundItems()
        {
            Value_1 = Value_2 = Value_3 = Value_4 = Value_5 = string.Empty;
            DisplayValue = SpywareName = string.Empty;
            FoundArea = cEnums.eScanArea.None;
            ActionPerformed = cEnums.eActionType.Detected;
            PackedType = cEnums.ePackedType.NotPacked;
            RebootType = cEnums.eRestartType.None;
        }

        public cFoundItems(string sValue1, string sValue2, string sValue3, string sDisplayValue, cEnums.eDbType eFoundType, cEnums.ePackedType ePacked)
            : this()
        {
            Value_1 = sValue1;
            Value_2 = sValue2;
            Value_3 = sValue3;
            DisplayValue = sDisplayValue;
            FoundType = eFoundType;
            PackedType = ePacked;
        }

        /// <summary>
        /// The place found, for display: hive\key\value name for registry hits, else Value_1.
        /// </summary>
        public string FoundPath
        {
            get
            {
                if (FoundArea != cEnums.eScanArea.Registry && FoundArea != cEnums.eScanArea.RegistryValueData && FoundArea != cEnums.eScanArea.WindowsSettings)
                    return Value_1;
                return string.IsNullOrEmpty(Value_3) ? string.Format("{0}\\{1}", Value_1, Value_2) : string.Format("{0}\\{1}\\{2}", Value_1, Value_2, Value_3);
            }
        }

        /// <summary>
        /// Two hits are the same when they are of the same kind, in the same area, with the same
        /// values; so a place reached twice in one run is recorded once.
        /// </summary>
        public override bool Equals(object obj)
        {
            cFoundItems oOther = obj as cFoundItems;
            if (oOther == null)
                return false;
            return FoundType == oOther.FoundType && FoundArea == oOther.FoundArea
                && string.Equals(Value_1, oOther.Value_1) && string.Equals(Value_2, oOther.Value_2)
                && string.Equals(Value_3, oOther.Value_3) && string.Equals(Value_4, oOther.Value_4)
                && string.Equals(Value_5, oOther.Value_5);
        }

        public override int GetHashCode()
        {
            return ((int)FoundType * 31 + (int)FoundArea) ^ (Value_1 ?? string.Empty).GetHashCode() ^ (Value_2 ?? string.Empty).GetHashCode() ^ (Value_3 ?? string.Empty).GetHashCode();
        }
    }
}
