/*
 * Holds the settings for one scan: a scan type, five on/off switches for the areas to cover, and a
 * list of extra items, each pairing a string with an integer. A new instance starts as a deep scan
 * with every area switched on and an empty custom list. Callers therefore switch off only the
 * areas they don't want.
 */
using System.Collections.Generic;

namespace ScanEngine.Core
{
    public class cScanParams
    {
        private cEnums.eScanType scanType;
        public cEnums.eScanType ScanType
        {
            get { return scanType; }
            set { scanType = value; }
        }

        private bool scanFileSystem;
        public bool ScanFileSystem
        {
            get { return scanFileSystem; }
            set { scanFileSystem = value; }
        }

        private bool scanCookies;
        public bool ScanCookies
        {
            get { return scanCookies; }
            set { scanCookies = value; }
        }

        private bool scanRegistry;
        public bool ScanRegistry
        {
            get { return scanRegistry; }
            set { scanRegistry = value; }
        }

        private bool scanMemory;
        public bool ScanMemory
        {
            get { return scanMemory; }
            set { scanMemory = value; }
        }

        private bool scanWindowsSettings;
        public bool ScanWindowsSettings
        {
            get { return scanWindowsSettings; }
            set { scanWindowsSettings = value; }
        }


        private List<KeyValuePair<string, int>> customScanItems;
        public List<KeyValuePair<string, int>> CustomScanItems
        {
            get { return customScanItems; }
            set { customScanItems = value; }
        }        

        public cScanParams()
        {
            ScanType = cEnums.eScanType.DeepScan;

            // The chained assignment turns on all five area switches in one statement.
            ScanFileSystem = ScanCookies = ScanRegistry = ScanMemory = ScanWindowsSettings = true;
            
            // The list starts empty rather than null, so items can be added to it straight away.
            CustomScanItems = new List<KeyValuePair<string, int>>();
        }
    }
}
