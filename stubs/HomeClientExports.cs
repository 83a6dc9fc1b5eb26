// Stand-in for HomeClientExports, the RPC link to the other program that can drive this one and
// receives its state and progress. That program is absent here: there is no RPC handle, and the
// state and progress reports go nowhere.
namespace HomeClientExports
{
    public static class HomeClient
    {
        public enum eStatuses
        {
            eStatusScanStarted,
            eStatusScanning,
            eStatusScanned,
            eStatusCleaningStarted,
            eStatusCleanning,
            eStatusCleaned,
            eStatusErrNotAbleToScan,
            eStatusRpcStop
        }

        public enum EXIT_CODES
        {
            EXIT_CODE_OK = 0
        }

        public enum OptCompleteStatuses
        {
            eNoneNeeded,
            eRestartNeeded,
            eLogOffNeeded
        }

        /// <summary>
        /// The handle of the driving program's RPC session; 0 means none.
        /// </summary>
        public static int RpcReturnSpchandle()
        {
            return 0;
        }

        public static void RpcSetStateInfo_(eStatuses eStatus, EXIT_CODES eExitCode)
        {
        }

        public static void RpcSetStateInfo_(eStatuses eStatus, EXIT_CODES eExitCode, OptCompleteStatuses eOptComplete, int nValue)
        {
        }

        public static void RpcSetProgress_(eStatuses eStatus, string sMessage, int nTotal, int nCurrent, EXIT_CODES eExitCode, int nFound, int nCleaned, OptCompleteStatuses eOptComplete)
        {
        }
    }
}
