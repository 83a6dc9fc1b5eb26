using ASP.Trial_Protection;
using ScanEngine.Core;
using System.Collections.Generic;
using System.Windows.Forms;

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

    /// <summary>
    /// Names of the values the tray nags keep in the program's registry key.
    /// </summary>
    public static class cRegistrySettingsKeyNames
    {
        public const string SCANSREMAINING = "ScansRemaining";
        public const string LastSilentNagShowDate = "LastSilentNagShowDate";
        public const string StopResultRosterNag = "StopResultRosterNag";
        public const string StopResultNag = "StopResultNag";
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

namespace ScanEngine.Updator
{
    public partial class cUpdator
    {
        /// <summary>Value set when an installed update needs the program restarted.</summary>
        public const string ASP_APPKEY_IS_RESTART_NEEDED = "IsRestartNeeded";

        /// <summary>
        /// An update was found: asks the user whether to take it; the answer sets up the update page.
        /// </summary>
        public DialogResult SetUIAfterUpdateAvailable()
        {
            return ASP.cMessageBox.Show(ASP.Program.MainForm, cResourceManager.LoadString("NewUpdateAvailable"), cGlobal.GetProductNameFromDesc(), ASP.cMessageBox.CMButtons.YesNo, ASP.cMessageBox.CMIcon.Information);
        }

        /// <summary>
        /// The check found nothing new: the update page ends as after a successful update.
        /// </summary>
        public void SetUIAfterUptoDate()
        {
            UpdateFinishedEvent?.Invoke(cResourceManager.LoadString("UpToDate"), true, true);
        }

        /// <summary>
        /// The update server could not be reached: the update page ends as after a failed update.
        /// </summary>
        public void SetUIAfterConnectionError()
        {
            UpdateFinishedEvent?.Invoke(cResourceManager.LoadString("ConnectionError"), true, false);
        }
    }
}
