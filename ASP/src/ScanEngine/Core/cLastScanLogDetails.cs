/*
 * Holds the figures of one scan log as a plain mutable record: each property reads and writes its
 * own backing field with no checks, conversion or side effects. Until set, the string properties
 * are null and the integer ones are 0, so readers must handle both.
 */
namespace ScanEngine.Core
{
    public class cLastScanLogDetails
    {
        /// <summary>
        /// The path is stored as given; nothing here checks that it exists or is well formed.
        /// </summary>
        private string _LogPath;
        /// <summary>
        /// FoundItem and ObjectScanned are ordinary ints with no sign or overflow checks.
        /// </summary>
        private int _FoundItem;
        /// <summary>
        /// LastScanDate, LastCleanDate and TimeElapsed are kept as text, so their format is
        /// whatever the code that fills this object writes; no date parsing happens here.
        /// </summary>
        private string _LastScanDate;
        private string _LastCleanDate;
        /// <summary>
        /// Held as a bare int with no enforced range, so any value, negatives included, is
        /// accepted.
        /// </summary>
        private int _LastScanState;
        /// <summary>
        /// TotalFixedCount and CurrentFixedCount are independent fields; setting one never updates
        /// the other.
        /// </summary>
        private int _TotalFixedCount;
        private int _MaxDamageLevel;
        /// <summary>
        /// DbVersion is an int while AppVersion is a string, so only the former can be compared
        /// numerically.
        /// </summary>
        private int _DbVersion;
        private int _CurrentFixedCount;
        private int _ObjectScanned;
        private string _TimeElapsed;
        private string _AppVersion;
        private string _ScanType;

        public string LogPath
        {
            get
            {
                return _LogPath;
            }

            set
            {
                _LogPath = value;
            }
        }

        public int FoundItem
        {
            get
            {
                return _FoundItem;
            }

            set
            {
                _FoundItem = value;
            }
        }

        public string LastScanDate
        {
            get
            {
                return _LastScanDate;
            }

            set
            {
                _LastScanDate = value;
            }
        }

        public string LastCleanDate
        {
            get
            {
                return _LastCleanDate;
            }

            set
            {
                _LastCleanDate = value;
            }
        }

        public int LastScanState
        {
            get
            {
                return _LastScanState;
            }

            set
            {
                _LastScanState = value;
            }
        }

        public int TotalFixedCount
        {
            get
            {
                return _TotalFixedCount;
            }

            set
            {
                _TotalFixedCount = value;
            }
        }

        public int MaxDamageLevel
        {
            get
            {
                return _MaxDamageLevel;
            }

            set
            {
                _MaxDamageLevel = value;
            }
        }

        public int DbVersion
        {
            get
            {
                return _DbVersion;
            }

            set
            {
                _DbVersion = value;
            }
        }

        public int CurrentFixedCount
        {
            get
            {
                return _CurrentFixedCount;
            }

            set
            {
                _CurrentFixedCount = value;
            }
        }

        public int ObjectScanned
        {
            get
            {
                return _ObjectScanned;
            }

            set
            {
                _ObjectScanned = value;
            }
        }

        public string TimeElapsed
        {
            get
            {
                return _TimeElapsed;
            }

            set
            {
                _TimeElapsed = value;
            }
        }

        public string AppVersion
        {
            get
            {
                return _AppVersion;
            }

            set
            {
                _AppVersion = value;
            }
        }

        public string ScanType
        {
            get
            {
                return _ScanType;
            }

            set
            {
                _ScanType = value;
            }
        }
    }
}
