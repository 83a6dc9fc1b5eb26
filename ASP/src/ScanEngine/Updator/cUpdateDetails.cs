/*
 * Carries the details of one update as settable properties: a name, a primary URL and three
 * further URL strings, a local download path, sizes, a SHA-1 string, a version and several integer
 * settings. No member validates or relates these values to each other, so the code that fills and
 * reads an instance decides what they mean.
 */
#region Usings
#endregion

namespace ScanEngine.Updator
{
    public class cUpdateDetails
    {
        private string _UpdateName;

        public string UpdateName
        {
            get { return _UpdateName; }
            set { _UpdateName = value; }
        }

        private string _UpdateUrl;

        public string UpdateUrl
        {
            get { return _UpdateUrl; }
            set { _UpdateUrl = value; }
        }

        private string _LocalDownloadPath;

        public string LocalDownloadPath
        {
            get { return _LocalDownloadPath; }
            set { _LocalDownloadPath = value; }
        }

        /// <summary>
        /// Sizes are int, so nothing above int.MaxValue (about 2 GB) can be stored, and nothing
        /// here checks that DownloadedSize stays at or below TotalSize.
        /// </summary>
        private int _TotalSize;

        public int TotalSize
        {
            get { return _TotalSize; }
            set { _TotalSize = value; }
        }

        private int _DownloadedSize;

        public int DownloadedSize
        {
            get { return _DownloadedSize; }
            set { _DownloadedSize = value; }
        }

        private int _Secquence;

        public int Secquence
        {
            get { return _Secquence; }
            set { _Secquence = value; }
        }

        private int _UpdateType;

        public int UpdateType
        {
            get { return _UpdateType; }
            set { _UpdateType = value; }
        }

        /// <summary>
        /// OpenInBrowser, IsMandatoryUpdate and RandomURL are typed int rather than bool, so any
        /// integer is accepted and callers decide what each value means.
        /// </summary>
        private int _OpenInBrowser;

        public int OpenInBrowser
        {
            get { return _OpenInBrowser; }
            set { _OpenInBrowser = value; }
        }

        /// <summary>
        /// Stored as a plain string; nothing here checks its length or format or compares it with a
        /// downloaded file.
        /// </summary>
        private string _UpdateSha1;

        public string UpdateSha1
        {
            get { return _UpdateSha1; }
            set { _UpdateSha1 = value; }
        }

        private int _UpdateVersion;

        public int UpdateVersion
        {
            get { return _UpdateVersion; }
            set { _UpdateVersion = value; }
        }

        private int _IsMandatoryUpdate;

        public int IsMandatoryUpdate
        {
            get { return _IsMandatoryUpdate; }
            set { _IsMandatoryUpdate = value; }
        }

        private string _UpdateUrl1;

        public string UpdateUrl1
        {
            get { return _UpdateUrl1; }
            set { _UpdateUrl1 = value; }
        }

        private string _UpdateUrl2;

        public string UpdateUrl2
        {
            get { return _UpdateUrl2; }
            set { _UpdateUrl2 = value; }
        }

        private string _UpdateUrl3;

        public string UpdateUrl3
        {
            get { return _UpdateUrl3; }
            set { _UpdateUrl3 = value; }
        }

        private int _RandomURL;

        public int RandomURL
        {
             get { return _RandomURL; }
             set { _RandomURL = value; }
        }

        /// <summary>
        /// The empty constructor leaves every string null and every integer 0 until callers set
        /// them.
        /// </summary>
        public cUpdateDetails()
        {
        }
        
    }
}
