// Stand-in for the program's System Restore wrapper (ScanEngine.Core.cSysRestore, missing). System
// Restore is a Windows service (srclient.dll) that does not exist here: the stand-in reports that a
// restore point is wanted before a clean, that System Restore is not available, and that starting
// a restore point fails (sequence 0).
namespace ScanEngine.Core
{
    public static class cSysRestore
    {
        /// <summary>Kinds of restore point, as System Restore knows them.</summary>
        public enum RestoreType
        {
            ApplicationInstall = 0,
            ApplicationUninstall = 1,
            ModifySettings = 12,
            CancelledOperation = 13,
        }

        /// <summary>A clean changes the system, so a restore point is wanted before it.</summary>
        public static bool NeedSystemRestorePoint()
        {
            return true;
        }

        /// <summary>There is no System Restore service on this system.</summary>
        public static bool SysRestoreAvailable()
        {
            return false;
        }

        /// <summary>Starting a restore point fails: no service to make it.</summary>
        public static bool StartRestore(string sDescription, RestoreType eType, out long lSeqNum)
        {
            lSeqNum = 0;
            return false;
        }
    }
}
