/*
 * Declares the callback signatures the updater uses to report setup, progress, install status,
 * completion and download state, plus a holder for details of an available update. Most message
 * delegates carry a PrintInNewLine flag alongside the text.
 */
#region Namespaces
using System;
using System.Data.SQLite;
using System.Runtime.CompilerServices;
using System.Web.UI;
using System.Windows.Forms;
using Xceed.Compression;
using Xceed.Zip;
using ScanEngine.Core;
#endregion Namespaces
namespace ScanEngine.Updator {
public partial class cUpdator {
	#region Delegates
	public delegate void delUpdateInitalized(string sMessage, bool PrintInNewLine);

	public delegate void delUpdateProgress(cProgressArgs oProgress);

	public delegate void delUpdateInstallStatus(string sMessage, bool PrintInNewLine);

	public delegate void delUpdateFinished(string sMessage, bool PrintInNewLine, bool bSuccess);

	/// <summary>
	/// Total progress uses the same cProgressArgs type as per-step progress, so one handler shape
	/// can serve both.
	/// </summary>
	public delegate void delUpdateTotalProgress(cProgressArgs oProgress);

	public delegate void delUpdateTotalInitialized(cProgressArgs oProgress, bool PrintInNewLine);

	public delegate void delUpdateUI(int nNumber, cEnums.eDownloadStatus enumStatus);

	/// <summary>
	/// Takes the files read and the total file count as two separate integers.
	/// </summary>
	private delegate void delFileProgress(int filesRead, int totalFiles);

	private delegate void delInvokeAction();

	private delegate void delSetText(string text);
	#endregion Delegates
	#region Classes
	public partial class cUpdateAvaiableDetails {
		#region Properties
		public string IniDetails { get; set; } // Ini details if theres a new update

		public DateTime LastCheckTime { get; set; } // Last check time
		#endregion Properties
	}
	#endregion Classes
}
}
