using Microsoft.Win32;
using PVCc60yijAfAJ55VLgh;
using ScanDll;
using ScanEngine.Utils;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Data.SQLite;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.ServiceProcess;

namespace ScanEngine.Core
{
    public partial class cScanEngine
    {
        /// <summary>
        /// Each event forwards add and remove to a private delegate field, so handlers can be
        /// attached before a scan and detached afterward without touching the field directly.
        /// </summary>
        public event delShowQuarantineDeleteInit oShowQuarantineDeleteInitEvent
        {
            add => ASaOJRxs1Aj += value;
            remove => ASaOJRxs1Aj -= value;
        }

        public event delShowQuarantineDeleteProgress oShowQuarantineDeleteProgressEvent
        {
            add => cJyOJqi80ZO += value;
            remove => cJyOJqi80ZO -= value;
        }

        public event delShowQuarantineDeleteFinished oShowQuarantineDeleteFinishedEvent
        {
            add => E7NOJtm7Nkq += value;
            remove => E7NOJtm7Nkq -= value;
        }

        public event delShowDeleteProgress oShowDeleteProgressEvent
        {
            add => K8WOJTeNROG += value;
            remove => K8WOJTeNROG -= value;
        }

        public event delShowDeleteProgressFinished oShowDeleteProgressFinishedEvent
        {
            add => TrEOJVa9q2K += value;
            remove => TrEOJVa9q2K -= value;
        }

        public event delDeleteAskForConfirmation oDeleteAskForConfirmationEvent
        {
            add => Y9IOJK5fhF7 += value;
            remove => Y9IOJK5fhF7 -= value;
        }

        public event delAskForCompressedDelConfirmation oAskForCompressedDelConfirmationEvent
        {
            add => HHLOJlfRXgr += value;
            remove => HHLOJlfRXgr -= value;
        }

        public event delCookieInfectionFound oCookieFoundEventArgs
        {
            add => ALiOJpKJTuX += value;
            remove => ALiOJpKJTuX -= value;
        }

        public event delFileInfectionFound oFileFoundEventArgs
        {
            add => R7eOJNWxRcr += value;
            remove => R7eOJNWxRcr -= value;
        }

        public event delRegistryInfectionFound oRegistryFoundEventArgs
        {
            add => a4mOJwJxPc1 += value;
            remove => a4mOJwJxPc1 -= value;
        }

        public event delMemoryInfectionFound oMemoryFoundEventArgs
        {
            add => yWtOJ4t6Rku += value;
            remove => yWtOJ4t6Rku -= value;
        }

        public event delWinSettingInfectionFound oWinSettingsFoundEventArgs
        {
            add => rCCOJSNCa8T += value;
            remove => rCCOJSNCa8T -= value;
        }

        public event delAddtoIgnoreList_Updating oAddtoIgnoreList_UpdatingEvent
        {
            add => BQHOJycrjYm += value;
            remove => BQHOJycrjYm -= value;
        }

        public event delRemoveFromIgnoreList_Updating oRemoveFromIgnoreList_UpdatingEvent
        {
            add => h5iOJXsR8LQ += value;
            remove => h5iOJXsR8LQ -= value;
        }

        public event delShowFileIgnoreList oShowFileIgnoreListEvent
        {
            add => a5ZOJbqd41l += value;
            remove => a5ZOJbqd41l -= value;
        }

        public event delShowDirectoryIgnoreList oShowDirectoryIgnoreListEvent
        {
            add => BEOOJkStONZ += value;
            remove => BEOOJkStONZ -= value;
        }

        public event delFixFilePathInfectionFound oFixFilePathFoundEventArgs
        {
            add => Uv2OJxxe08l += value;
            remove => Uv2OJxxe08l -= value;
        }

        /// <summary>
        /// Returns the list itself, so callers that add or remove items change the engine's copy;
        /// assigning null replaces the list and later readers see null.
        /// </summary>
        public List<string> IgnoreFileListfromDB
        {
            get => FKUOO3iKhfe;
            set => FKUOO3iKhfe = value;
        }

        public List<string> IgnoreDirectoryListfromDB
        {
            get => HrcOOZCOlW1;
            set => HrcOOZCOlW1 = value;
        }

        public List<string> QuickScanDirectoryList
        {
            get => iHTOOtKb660;
            set => iHTOOtKb660 = value;
        }

        /// <summary>
        /// Holds the array as given; no copy is made here, so edits to the array after assignment
        /// are seen by the engine.
        /// </summary>
        public string[] CustomFilePathList
        {
            get => BOAOOBbyVw0;
            set => BOAOOBbyVw0 = value;
        }

        public cEnums.eScanType ScanType
        {
            get => m_ScanType;
            set => m_ScanType = value;
        }

        public bool AllowScanFileSystem
        {
            get => lVIOJzqygiX;
            set => lVIOJzqygiX = value;
        }

        public bool AllowScanRegistry
        {
            get => MBaOOJgpKcu;
            set => MBaOOJgpKcu = value;
        }

        public bool AllowScanMemory
        {
            get => wMSOOOtwDwR;
            set => wMSOOOtwDwR = value;
        }

        public bool AllowScanCookies
        {
            get => sJ6OO0UI0kF;
            set => sJ6OO0UI0kF = value;
        }

        public bool AllowScanWindowsSettings
        {
            get => YM3OOsHF2Ry;
            set => YM3OOsHF2Ry = value;
        }

        public bool AllowScanFileFix
        {
            get => FxOOOEQvdju;
            set => FxOOOEQvdju = value;
        }

        public bool AllowQuarantine
        {
            get => HdwOO6P63sH;
            set => HdwOO6P63sH = value;
        }

        public bool AllowDelete
        {
            get => uncOO8ncd04;
            set => uncOO8ncd04 = value;
        }

        public bool AllowStoreLogInFile
        {
            get => EroOOr230Q9;
            set => EroOOr230Q9 = value;
        }

        public bool AllowStoreLogInFileXML
        {
            get => Np5OOhbEDT2;
            set => Np5OOhbEDT2 = value;
        }

        public bool AllowStoreALLInLogInFile
        {
            get => yHiOOWdXNiE;
            set => yHiOOWdXNiE = value;
        }

        public string CustomLogFilePathJSON
        {
            get => iuSOOPIV5yF;
            set => iuSOOPIV5yF = value;
        }

        public string CustomScanFilePath
        {
            get => LNqOOjw68re;
            set => LNqOOjw68re = value;
        }

        public string CustomLogFilePath
        {
            get => sfeOOvOKl0x;
            set => sfeOOvOKl0x = value;
        }

        public string CustomLogFilePathXML
        {
            get => JavOOobMGpV;
            set => JavOOobMGpV = value;
        }

        public bool AllowStoreLogInFileJSON
        {
            get => CNnOOmdsc9L;
            set => CNnOOmdsc9L = value;
        }

        /// <summary>
        /// Setting this pushes the same flag to every worker that checks it, so one write stops the
        /// file, quarantine-side and other loops together; a worker left out of this setter would
        /// keep running after an abort.
        /// </summary>
        public bool AbortScan
        {
            get => CNVOOHcXhY2;
            // The order is fixed: the call into VCyzkscftl runs first, then the local field, then
            // the two Abort flags; readers of the getter can see true before every worker has been
            // told.
            set
            {
                VCyzkscftl.SXxSXZjGXp(value);
                CNVOOHcXhY2 = value;
                QAVz4o6Gbt.Abort = value;
                a4ozwpDy9u.Abort = value;
            }
        }

        /// <summary>
        /// Has no backing field of its own; it reads and writes the flag held by oWSzXSeUKW, so the
        /// value always reflects that object, not this one.
        /// </summary>
        public bool AbortQuarantine
        {
            get => this.oWSzXSeUKW.AbortQuarantine;
            set => this.oWSzXSeUKW.AbortQuarantine = value;
        }

        /// <summary>
        /// Goes through a method pair on jxjzyo5yFj rather than a field, so whatever state that
        /// object keeps is the only source of truth for the delete abort.
        /// </summary>
        public bool AbortDelete
        {
            get => this.jxjzyo5yFj.CwIyg98Jx3();
            set => this.jxjzyo5yFj.NbsyCO2MEB(value);
        }

        public bool DatabaseNew
        {
            get => EAEOOGOmmAo;
            set => EAEOOGOmmAo = value;
        }

        /// <summary>
        /// Falls back to cGlobal.GBVFjqSGrE when nothing has been set, and stores that value, so
        /// later reads return the same name even if the global changes.
        /// </summary>
        public string QuarantineFolderName
        {
            get
            {
                // A null or empty name counts as unset; assigning an empty string here does not
                // clear the folder, it restores the default on the next read.
                if (string.IsNullOrEmpty(KepOOcHRwNF))
                {
                    KepOOcHRwNF = cGlobal.GBVFjqSGrE;
                }
                return KepOOcHRwNF;
            }
            set => KepOOcHRwNF = value;
        }

        public bool QuarantineList
        {
            get => BfNOOIseea0;
            set => BfNOOIseea0 = value;
        }

        public bool QuarantineRestore
        {
            get => R34OODSBOQn;
            set => R34OODSBOQn = value;
        }

        public string QuarantineRestoreItemName
        {
            get => IdkOOfCGc3I;
            set => IdkOOfCGc3I = value;
        }

        /// <summary>
        /// Stored exactly as passed; any parsing of the extension text happens where it is read.
        /// </summary>
        public string ExtentionExcluded
        {
            get => oXCOOCN87fY;
            set => oXCOOCN87fY = value;
        }

        public string ExtentionIncluded
        {
            get => U9COOgfsngN;
            set => U9COOgfsngN = value;
        }

        public bool AllowScanCompressedFiles
        {
            get => FBPOOMy9vJb;
            set => FBPOOMy9vJb = value;
        }

        public bool UpdateDefinitions
        {
            get => YenOOephGW2;
            set => YenOOephGW2 = value;
        }

        public bool QuarantineDelete
        {
            get => xrGOOYuNTiD;
            set => xrGOOYuNTiD = value;
        }

        public string QuarantineDeleteItemName
        {
            get => Hi5OO96V4sa;
            set => Hi5OO96V4sa = value;
        }

        public cEnums.eCurrentAction CurrentAction
        {
            get => BoBOOAHC7Hy;
            set => BoBOOAHC7Hy = value;
        }

        /// <summary>
        /// Pause mirrors AbortScan: one write reaches the scanner core, the quarantine worker and
        /// jxjzyo5yFj, so all three stop and resume together.
        /// </summary>
        public bool PauseScan
        {
            get => SCfOOQtNOLX;
            set
            {
                // The call runs before the local field changes, matching the order in AbortScan.
                VCyzkscftl.UyDSxQGv3Y(value);
                SCfOOQtNOLX = value;
                oWSzXSeUKW.PauseQuarantine = value;
                jxjzyo5yFj.MO4yYwFpmR(value);
            }
        }

        /// <summary>
        /// Reads and writes a field on cGlobal, not on this instance, so every cScanEngine shares
        /// one value and a change here affects the others.
        /// </summary>
        public cEnums.eLoadConfiguration LoadConfigurationType
        {
            get => cGlobal.ceAq8wJUf8;
            set => cGlobal.ceAq8wJUf8 = value;
        }

        public bool AddIgnoreFileList
        {
            get => JhYOOadTJcS;
            set => JhYOOadTJcS = value;
        }

        public bool AddIgnoreFolderList
        {
            get => oQXOO1GXbsV;
            set => oQXOO1GXbsV = value;
        }

        public bool ShowFileIgnoreList
        {
            get => VWGOOUTAJSb;
            set => VWGOOUTAJSb = value;
        }

        public bool ShowDirectoryIgnoreList
        {
            get => oD0OO5Jv3cj;
            set => oD0OO5Jv3cj = value;
        }

        /// <summary>
        /// A plain flag; this setter performs no check of its own.
        /// </summary>
        public bool VerifyDigitalSignature
        {
            get => SefOOucAQDy;
            set => SefOOucAQDy = value;
        }

        public bool ShowQuarantineOptions
        {
            get => CJPOOTRB9PC;
            set => CJPOOTRB9PC = value;
        }
    }

}
