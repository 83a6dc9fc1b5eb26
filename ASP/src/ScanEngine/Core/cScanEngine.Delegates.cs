/*
 * Declares the callback signatures nested in cScanEngine: reports of found items, progress updates
 * that carry cProgressArgs, start and finish flags, status messages, yes/no prompts and handlers
 * that receive whole lists.
 */
namespace ScanEngine.Core
{
    using System.Collections.Generic;

    public partial class cScanEngine
    {
        /// <summary>
        /// The found item is passed by ref, so a handler can replace the caller's cFoundItems
        /// reference, not just change its contents. Cookie and registry callbacks use a string key,
        /// while file, memory and path callbacks use a ulong.
        /// </summary>
        public delegate void delCookieInfectionFound(int nCookieFound, ref cFoundItems oFoundCookie, string sKey);

        /// <summary>
        /// The bool return carries the handler's answer to the question text. delAskForConfirmation
        /// has the same signature.
        /// </summary>
        public delegate bool delDeleteAskForConfirmation(string sQuestion);

        public delegate void delFileInfectionFound(int nFileFound, ref cFoundItems oFoundFile, ulong sKey);

        /// <summary>
        /// This has the same signature as delMemoryInfectionFound, so one method can serve both,
        /// but the two delegate types cannot be assigned to each other.
        /// </summary>
        public delegate void delFixFilePathInfectionFound(int nMemoryFound, ref cFoundItems oFoundMemFile, ulong sKey);

        public delegate void delMemoryInfectionFound(int nMemoryFound, ref cFoundItems oFoundMemFile, ulong sKey);

        public delegate void delRegistryInfectionFound(int nRegistryFound, ref cFoundItems oFoundRegistry, string sKey);

        public delegate void delRemoveFromIgnoreList_Updating(string sMessage);

        public delegate void delScanFinished(bool bStarted);

        public delegate void delScaningProgress(cProgressArgs oProgress);

        public delegate void delScanInitialized(bool bStarted);

        public delegate void delScanInitializeResultLoad(string oMessage);

        public delegate void delScanResultLoadComplete(string oMessage);

        public delegate void delScanResultProgress(cFoundItems oFoundItems);

        public delegate void delShowDeleteProgress(cProgressArgs oProgressArgs);

        public delegate void delShowDeleteProgressFinished(bool bFinished);

        public delegate void delShowQuarantineDeleteFinished(string sMessage);

        public delegate void delShowQuarantineDeleteInit(string sMessage);

        public delegate void delShowQuarantineDeleteProgress(cProgressArgs oProgressArgs);

        public delegate void delShowQuarantineProgress(cProgressArgs oQProgressArgs);

        public delegate void delShowQuarantineProgressFinished(bool bFinished);

        public delegate void delShowQuarantineRestoreFinished(string sMessage);

        public delegate void delShowQuarantineRestoreInit(string sMessage);

        public delegate void delShowQuarantineRestoreProgress(cProgressArgs oProgressArgs);

        public delegate void delUpdateProgress(cProgressArgs oScanProgressClass);

        /// <summary>
        /// Unlike the other detection callbacks, this passes a cRegistryDetails by ref and takes no
        /// key.
        /// </summary>
        public delegate void delWinSettingInfectionFound(int nWinSettingsFound, ref ScanEngine.RegistryUtils.cRegistryDetails oRegistryFound);

        public delegate bool delAskForConfirmation(string sQuestion);



        /// <summary>
        /// The list is a reference type, so the handler gets the same List object the caller holds.
        /// </summary>
        public delegate void delShowFileIgnoreList(List<string> olsFileIgnoreList);

        public delegate void delShowDirectoryIgnoreList(List<string> olsDirectoryIgnoreList);

        public delegate void delShowQuarantineList(List<cFoundItems> oLsQItems);
    }
}
