namespace ScanEngine.StartupManager
{
    /// <summary>
    /// Registry key paths, relative to a hive root, that cSMGlobal builds its startup key lists
    /// and its settings key from. The WOW names are the 32-bit copies under Wow6432Node.
    /// </summary>
    public static class CLSID
    {
        public const string strCLSID = @"Software\Microsoft\Windows\CurrentVersion\Run";
        public const string strSharedTaskScheduler = @"Software\Microsoft\Windows\CurrentVersion\RunServices";
        public const string strExplorerShellExecuteHooks = @"Software\Microsoft\Windows\CurrentVersion\RunOnce";
        public const string strExplorerBrowserHelperObjects = @"Software\Microsoft\Windows\CurrentVersion\Policies\Explorer\Run";
        public const string strCLSIDWOW = @"Software\Wow6432Node\Microsoft\Windows\CurrentVersion\Run";
        public const string strExplorerShellExecuteHooksWOW = @"Software\Wow6432Node\Microsoft\Windows\CurrentVersion\RunOnce";
        public const string strExplorerBrowserHelperObjectsWOW = @"Software\Wow6432Node\Microsoft\Windows\CurrentVersion\Policies\Explorer\Run";
        public const string strSoftware = "Software";
        public const string strStartupManager = "StartupManager";
    }
}
