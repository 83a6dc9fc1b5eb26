using ASP.Trial_Protection;
using ScanEngine.Core;
using System.Collections.Generic;

namespace ScanEngine
{
    /// <summary>
    /// The members of cGlobal whose types belong to the UI, updater and licence layers; this file
    /// joins the build with them.
    /// </summary>
    public static partial class cGlobal
    {
        /// <summary>The main form (set by frmMain's constructor).</summary>
        public static ASP.frmMain g_oUpdateWorker => ASP.Program.MainForm;

        public static List<ScanEngine.Updator.cUpdator.cUpdateAvaiableDetails> oLstLastUpdateCheckedStatus = new List<ScanEngine.Updator.cUpdator.cUpdateAvaiableDetails>();

        /// <summary>HTML pages of the program by their cEnums.HTML_FILES name, from the resources.</summary>
        public static class StringsHandler
        {
            public static string LoadAndExtractHTMLFile(cEnums.HTML_FILES eFile) => ASP.Properties.Resources.ResourceManager.GetString(eFile.ToString());
        }
    }

    public partial class cRegDetails
    {
        /// <summary>Reads the registration state from the licence library.</summary>
        partial void ReadLicence()
        {
            cArmadilloHelper oArmadilloHelper = new cArmadilloHelper();
            m_IsRegistered = oArmadilloHelper.IsRegistered();
            m_IsExpired = oArmadilloHelper.Expired();
            m_DaysLeft = oArmadilloHelper.DaysLeft();
            m_Key = oArmadilloHelper.UserKey();
        }
    }
}
