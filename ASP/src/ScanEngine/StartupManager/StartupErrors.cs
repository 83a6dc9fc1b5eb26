/*
 * String constants only, one for each handler of the add-startup-program dialog. Each joins form
 * and method with :: and ends in a colon and a space, so the exception message can follow
 * directly.
 */
namespace ScanEngine.StartupManager
{
    /// <summary>
    /// Log line prefixes for errors caught in the add-startup-program dialog; the exception
    /// message is appended to them.
    /// </summary>
    public static class StartupErrors
    {
        public const string frmAddStartupProgram__InitControl = "frmAddStartupProgram::InitControl: ";
        public const string frmAddStartupProgram__Load = "frmAddStartupProgram::Load: ";
        /// <summary>
        /// The triple underscore is the double-underscore separator followed by a method name that
        /// itself begins with an underscore.
        /// </summary>
        public const string frmAddStartupProgram___LoadStrings = "frmAddStartupProgram::_LoadStrings: ";
        public const string frmAddStartupProgram__btnApply_Click = "frmAddStartupProgram::btnApply_Click: ";
        public const string frmAddStartupProgram__btnClose_Click = "frmAddStartupProgram::btnClose_Click: ";
        public const string frmAddStartupProgram__IsValidPath = "frmAddStartupProgram::IsValidPath: ";
        public const string frmAddStartupProgram__btnOK_Click = "frmAddStartupProgram::btnOK_Click: ";
        public const string frmAddStartupProgram__cSMng_ItemExists = "frmAddStartupProgram::cSMng_ItemExists: ";
        public const string frmAddStartupProgram__btnBrowse_Click = "frmAddStartupProgram::btnBrowse_Click: ";
        public const string frmAddStartupProgram__txtName_TextChanged = "frmAddStartupProgram::txtName_TextChanged: ";
    }
}
