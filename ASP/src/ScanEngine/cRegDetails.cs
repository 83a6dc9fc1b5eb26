using ScanEngine.Core;

namespace ScanEngine
{
    /// <summary>
    /// Registration state of the program (cGlobal.cRegDetails). The licence values are read once,
    /// on first use, from the licence library (ReadLicence, in cGlobal.UI.cs with the licence
    /// layer); until then, or without it, the program counts as unregistered and expired.
    /// </summary>
    public partial class cRegDetails
    {
        private bool m_bLoaded;
        private bool m_IsRegistered;
        private bool m_IsExpired = true;
        private long m_DaysLeft;
        private string m_Key = string.Empty;

        partial void ReadLicence();

        private void Load()
        {
            if (!m_bLoaded)
            {
                m_bLoaded = true;
                ReadLicence();
            }
        }

        public bool IsRegistered { get { Load(); return m_IsRegistered; } }

        public bool IsExpired { get { Load(); return m_IsExpired; } }

        public long DaysLeft { get { Load(); return m_DaysLeft; } }

        public string Key { get { Load(); return m_Key; } }

        /// <summary>Items an unregistered user may clean.</summary>
        public int TrialCleanItemCount { get; set; }

        public cEnums.ACTIVATION_STATUS App_Activation_Status { get; set; }

        public string CompanyName => cGlobal.GetCompanyName();

        public string ProductName => cGlobal.GetProductNameFromDesc();
    }
}
