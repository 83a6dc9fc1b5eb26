/*
 * Checks for and prepares product updates. The constructor opens the spyware database, reads its
 * newest version and date, and publishes both to cGlobal. It then builds the update query string
 * and the local download folder from them. CheckForUpdateForPB downloads a product description,
 * saves it as an INI file and turns its Update section into a cUpdateDetails entry in LsUpdates
 * for a later download step. The two download helpers fetch text through DownloadWebPage and save
 * it lower-cased. Six events report progress, and CheckForUpdateForPB raises its own only when its
 * bRaiseEvents argument is true.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using ScanEngine.Core;
using ScanEngine.Data;
using ScanEngine.Utils;

namespace ScanEngine.Updator
{
	public partial class cUpdator
	{
		private string UpdateUrlField;

		/// <summary>
		/// Query string for update checks, formatted once in the constructor from the product name,
		/// application version and database version; later changes to CurrentUpdateVersion do not
		/// rebuild it.
		/// </summary>
		private string updateParams;

		/// <summary>
		/// Highest dbVersion found in tblDbVersion at construction, or 0 when the table is missing,
		/// holds no positive version or cannot be read; also copied to cGlobal.DATABASE_VERSION.
		/// </summary>
		private uint currentUpdateVersion;

		private string productName;

		/// <summary>
		/// File version of the executing assembly, read from its AssemblyFileVersion attribute by
		/// the constructor.
		/// </summary>
		private string applicationId;

		private string machineIDField;

		private int daysLeft;

		private string updateParamsAdvanced;

		/// <summary>
		/// Backing flags for the Stop and Pause properties; the constructor clears both.
		/// </summary>
		private bool bStop;

		private bool bPause;

		/// <summary>
		/// Folder for downloaded update archives, taken from CUtils.GetUpdatePath.
		/// CheckForUpdateForPB recreates it if it was removed and places each entry's
		/// LocalDownloadPath inside it.
		/// </summary>
		private string localSavePath;

		/// <summary>
		/// Date text of the current database version, or the localized DatabaseDateUnknown string
		/// when it cannot be read; mirrored into cGlobal.DATABASE_DATE at construction.
		/// </summary>
		private string dbVersionDate;

		private long lastDownloadStatusBytes;

		private long lastDownloadAverageBytes;

		private string updateVersion;

		private string sArchivePassword;

		private Thread updateCheckThread;

		private int minThreads;

		private int maxThreads;

		private static int iPageLenght;

		/// <summary>
		/// Pending downloads. CheckForUpdateForPB clears it on every call and adds at most one
		/// entry, so its count decides the status that method returns.
		/// </summary>
		public List<cUpdateDetails> LsUpdates;

		private int downLoadCount;

		public CUtils oUtils;

		public cSQliteFunction oSqlFunc;

		public cSerializer oSerializer;

		public cLoadDatabase oLoadDatabase;

		public cUnrarWrapper oUnRar;

		public cUpdateInstall oUpdateInstall;

		/// <summary>
		/// Keyed lists of numeric and string values; the constructor creates this one and most of
		/// the following dictionaries empty.
		/// </summary>
		private Dictionary<int, List<ulong>> _ldicFileTypes;

		private Dictionary<int, List<ulong>> _ldicRespKeys;

		private Dictionary<int, List<ulong>> _ldicGeneralKeys;

		private Dictionary<int, List<ulong>> _ldicGeneralMD5Keys;

		private Dictionary<int, List<string>> _ldicFileTypesMeta;

		private Dictionary<int, List<string>> _ldicRespKeysMeta;

		private Dictionary<int, List<ulong>> _ldicFileTypesExtra;

		private Dictionary<int, List<ulong>> _ldicRespKeysExtra;

		private Dictionary<int, List<string>> _ldicFileTypesMetaExtra;

		private Dictionary<int, List<ulong>> _ldicGeneralKeysExtra;

		private Dictionary<int, List<ulong>> _ldicGeneralMD5KeysExtra;

		private Dictionary<int, List<ulong>> _ldicFileTypesPriv;

		private Dictionary<int, List<ulong>> _ldicRespKeysPriv;

		private Dictionary<int, List<string>> _ldicFileTypesMetaPriv;

		private Dictionary<int, List<string>> _ldicRespKeysMetaPriv;

		private Dictionary<int, List<ulong>> _ldicGeneralKeysPriv;

		private Dictionary<int, List<ulong>> _ldicGeneralMD5KeysPriv;

		private Dictionary<int, List<string>> _ldicRespKeysMetaExtra;

		private Dictionary<int, List<string>> _ldicStartUpPaths;

		private Dictionary<int, List<string>> _ldicStartUpPathsExtra;

		public cProgressArgs oUpdateProgressClass;

		/// <summary>
		/// Delegate lists behind the public events. A null field means no handler is attached,
		/// which is why each raise below tests for null first.
		/// </summary>
		private delUpdateInitalized UpdateInitalizedEvent;

		private delUpdateProgress UpdateProgressEvent;

		private delUpdateTotalInitialized UpdateTotalInitializedEvent;

		private delUpdateTotalProgress UpdateTotalProgressEvent;

		private delUpdateFinished UpdateFinishedEvent;

		private delUpdateInstallStatus UpdateInstallStatusEvent;

		/// <summary>
		/// Whether progress events should be raised; CheckForUpdate() forces it to true and
		/// CheckForUpdateForPB copies its argument into it.
		/// </summary>
		public bool _RaiseEvents;

		/// <summary>
		/// Cleared at the end of the constructor, so each new instance starts with no recorded
		/// check results.
		/// </summary>
		public List<cUpdateAvaiableDetails> LsLastUpdateCheckedStatus;

		public cPhoneNoDetails PhoneDetails;

		/// <summary>
		/// Setting this changes only the instance copy; cGlobal.DATABASE_DATE keeps the value the
		/// constructor published.
		/// </summary>
		public string CurrentVersionDate
		{
			get
			{
				return this.dbVersionDate;
			}
			set
			{
				this.dbVersionDate = value;
			}
		}

		public string LocalSavePath
		{
			get
			{
				return this.localSavePath;
			}
			set
			{
				this.localSavePath = value;
			}
		}

		public string UpdateUrl
		{
			get
			{
				return this.UpdateUrlField;
			}
			set
			{
				this.UpdateUrlField = value;
			}
		}

		public string UpdateParams
		{
			get
			{
				return this.updateParams;
			}
			set
			{
				this.updateParams = value;
			}
		}

		/// <summary>
		/// Assigning a new version here does not rebuild UpdateParams or update
		/// cGlobal.DATABASE_VERSION, both of which were derived from the constructor's value.
		/// </summary>
		public uint CurrentUpdateVersion
		{
			get
			{
				return this.currentUpdateVersion;
			}
			set
			{
				this.currentUpdateVersion = value;
			}
		}

		public string ProductName
		{
			get
			{
				return this.productName;
			}
			set
			{
				this.productName = value;
			}
		}

		public string ApplicationId
		{
			get
			{
				return this.applicationId;
			}
			set
			{
				this.applicationId = value;
			}
		}

		public string MachineID
		{
			get
			{
				return this.machineIDField;
			}
			set
			{
				this.machineIDField = value;
			}
		}

		public int DaysLeft
		{
			get
			{
				return this.daysLeft;
			}
			set
			{
				this.daysLeft = value;
			}
		}

		public string UpdateParamsAdvanced
		{
			get
			{
				return this.updateParamsAdvanced;
			}
			set
			{
				this.updateParamsAdvanced = value;
			}
		}

		public bool Stop
		{
			get
			{
				return this.bStop;
			}
			set
			{
				this.bStop = value;
			}
		}

		public bool Pause
		{
			get
			{
				return this.bPause;
			}
			set
			{
				this.bPause = value;
			}
		}

		public event delUpdateInitalized oShowUpdateInitializedEvent
		{
			// Lock-free subscribe: read the current delegate list, build a combined copy and swap
			// it in only if no other thread replaced the field in the meantime. CompareExchange
			// returns the value it found, and the loop repeats until that value equals the list
			// the copy was built from, so concurrent subscriptions are not lost.
			add
			{
				delUpdateInitalized updateInitalized = this.UpdateInitalizedEvent;
				delUpdateInitalized updateInitalized2;
				do
				{
					updateInitalized2 = updateInitalized;
					updateInitalized = Interlocked.CompareExchange<delUpdateInitalized>(ref this.UpdateInitalizedEvent, (delUpdateInitalized)Delegate.Combine(updateInitalized2, value), updateInitalized);
				}
				while (updateInitalized != updateInitalized2);
			}
			// Unsubscribe uses the same compare-and-swap retry, with Delegate.Remove dropping the
			// last occurrence of the handler; removing a handler that is not attached leaves the
			// list unchanged.
			remove
			{
				delUpdateInitalized updateInitalized = this.UpdateInitalizedEvent;
				delUpdateInitalized updateInitalized2;
				do
				{
					updateInitalized2 = updateInitalized;
					updateInitalized = Interlocked.CompareExchange<delUpdateInitalized>(ref this.UpdateInitalizedEvent, (delUpdateInitalized)Delegate.Remove(updateInitalized2, value), updateInitalized);
				}
				while (updateInitalized != updateInitalized2);
			}
		}

		/// <summary>
		/// Same compare-and-swap add and remove as oShowUpdateInitializedEvent, applied to the
		/// progress delegate; the remaining event accessors follow the same pattern.
		/// </summary>
		public event delUpdateProgress oShowUpdateProgress
		{
			add
			{
				delUpdateProgress updateProgress = this.UpdateProgressEvent;
				delUpdateProgress updateProgress2;
				do
				{
					updateProgress2 = updateProgress;
					updateProgress = Interlocked.CompareExchange<delUpdateProgress>(ref this.UpdateProgressEvent, (delUpdateProgress)Delegate.Combine(updateProgress2, value), updateProgress);
				}
				while (updateProgress != updateProgress2);
			}
			remove
			{
				delUpdateProgress updateProgress = this.UpdateProgressEvent;
				delUpdateProgress updateProgress2;
				do
				{
					updateProgress2 = updateProgress;
					updateProgress = Interlocked.CompareExchange<delUpdateProgress>(ref this.UpdateProgressEvent, (delUpdateProgress)Delegate.Remove(updateProgress2, value), updateProgress);
				}
				while (updateProgress != updateProgress2);
			}
		}

		public event delUpdateTotalInitialized oShowUpdateTotalInitializedEvent
		{
			add
			{
				delUpdateTotalInitialized updateTotalInitialized = this.UpdateTotalInitializedEvent;
				delUpdateTotalInitialized updateTotalInitialized2;
				do
				{
					updateTotalInitialized2 = updateTotalInitialized;
					updateTotalInitialized = Interlocked.CompareExchange<delUpdateTotalInitialized>(ref this.UpdateTotalInitializedEvent, (delUpdateTotalInitialized)Delegate.Combine(updateTotalInitialized2, value), updateTotalInitialized);
				}
				while (updateTotalInitialized != updateTotalInitialized2);
			}
			remove
			{
				delUpdateTotalInitialized updateTotalInitialized = this.UpdateTotalInitializedEvent;
				delUpdateTotalInitialized updateTotalInitialized2;
				do
				{
					updateTotalInitialized2 = updateTotalInitialized;
					updateTotalInitialized = Interlocked.CompareExchange<delUpdateTotalInitialized>(ref this.UpdateTotalInitializedEvent, (delUpdateTotalInitialized)Delegate.Remove(updateTotalInitialized2, value), updateTotalInitialized);
				}
				while (updateTotalInitialized != updateTotalInitialized2);
			}
		}

		public event delUpdateTotalProgress oShowUpdateTotalProgress
		{
			add
			{
				delUpdateTotalProgress updateTotalProgress = this.UpdateTotalProgressEvent;
				delUpdateTotalProgress updateTotalProgress2;
				do
				{
					updateTotalProgress2 = updateTotalProgress;
					updateTotalProgress = Interlocked.CompareExchange<delUpdateTotalProgress>(ref this.UpdateTotalProgressEvent, (delUpdateTotalProgress)Delegate.Combine(updateTotalProgress2, value), updateTotalProgress);
				}
				while (updateTotalProgress != updateTotalProgress2);
			}
			remove
			{
				delUpdateTotalProgress updateTotalProgress = this.UpdateTotalProgressEvent;
				delUpdateTotalProgress updateTotalProgress2;
				do
				{
					updateTotalProgress2 = updateTotalProgress;
					updateTotalProgress = Interlocked.CompareExchange<delUpdateTotalProgress>(ref this.UpdateTotalProgressEvent, (delUpdateTotalProgress)Delegate.Remove(updateTotalProgress2, value), updateTotalProgress);
				}
				while (updateTotalProgress != updateTotalProgress2);
			}
		}

		public event delUpdateFinished oShowUpdateFinishedEvent
		{
			add
			{
				delUpdateFinished updateFinished = this.UpdateFinishedEvent;
				delUpdateFinished updateFinished2;
				do
				{
					updateFinished2 = updateFinished;
					updateFinished = Interlocked.CompareExchange<delUpdateFinished>(ref this.UpdateFinishedEvent, (delUpdateFinished)Delegate.Combine(updateFinished2, value), updateFinished);
				}
				while (updateFinished != updateFinished2);
			}
			remove
			{
				delUpdateFinished updateFinished = this.UpdateFinishedEvent;
				delUpdateFinished updateFinished2;
				do
				{
					updateFinished2 = updateFinished;
					updateFinished = Interlocked.CompareExchange<delUpdateFinished>(ref this.UpdateFinishedEvent, (delUpdateFinished)Delegate.Remove(updateFinished2, value), updateFinished);
				}
				while (updateFinished != updateFinished2);
			}
		}

		public event delUpdateInstallStatus oShowUpdateInstallEvent
		{
			add
			{
				delUpdateInstallStatus updateInstallStatus = this.UpdateInstallStatusEvent;
				delUpdateInstallStatus updateInstallStatus2;
				do
				{
					updateInstallStatus2 = updateInstallStatus;
					updateInstallStatus = Interlocked.CompareExchange<delUpdateInstallStatus>(ref this.UpdateInstallStatusEvent, (delUpdateInstallStatus)Delegate.Combine(updateInstallStatus2, value), updateInstallStatus);
				}
				while (updateInstallStatus != updateInstallStatus2);
			}
			remove
			{
				delUpdateInstallStatus updateInstallStatus = this.UpdateInstallStatusEvent;
				delUpdateInstallStatus updateInstallStatus2;
				do
				{
					updateInstallStatus2 = updateInstallStatus;
					updateInstallStatus = Interlocked.CompareExchange<delUpdateInstallStatus>(ref this.UpdateInstallStatusEvent, (delUpdateInstallStatus)Delegate.Remove(updateInstallStatus2, value), updateInstallStatus);
				}
				while (updateInstallStatus != updateInstallStatus2);
			}
		}

		/// <summary>
		/// Order matters here. The database connection must exist before GetDatabaseVersionDetails
		/// queries it, and the version must be read before UpdateParams is formatted and the
		/// globals are published.
		/// </summary>
		public cUpdator()
		{
			this.updateVersion = string.Empty;
			this.LsUpdates = new List<cUpdateDetails>();
			this.oUtils = new CUtils();
			this.oSqlFunc = new cSQliteFunction();
			this.oSerializer = new cSerializer();
			this.oLoadDatabase = new cLoadDatabase();
			this.oUnRar = new cUnrarWrapper();
			this.oUpdateInstall = new cUpdateInstall();
			this._RaiseEvents = true;
			this.LsLastUpdateCheckedStatus = new List<cUpdateAvaiableDetails>();
			this._ldicFileTypes = new Dictionary<int, List<ulong>>();
			this._ldicRespKeys = new Dictionary<int, List<ulong>>();
			this._ldicGeneralKeys = new Dictionary<int, List<ulong>>();
			this._ldicGeneralMD5Keys = new Dictionary<int, List<ulong>>();
			this._ldicFileTypesMeta = new Dictionary<int, List<string>>();
			this._ldicRespKeysMeta = new Dictionary<int, List<string>>();
			this._ldicFileTypesExtra = new Dictionary<int, List<ulong>>();
			this._ldicRespKeysExtra = new Dictionary<int, List<ulong>>();
			this._ldicFileTypesMetaExtra = new Dictionary<int, List<string>>();
			this._ldicGeneralKeysExtra = new Dictionary<int, List<ulong>>();
			this._ldicGeneralMD5KeysExtra = new Dictionary<int, List<ulong>>();
			this._ldicFileTypesPriv = new Dictionary<int, List<ulong>>();
			this._ldicRespKeysPriv = new Dictionary<int, List<ulong>>();
			this._ldicFileTypesMetaPriv = new Dictionary<int, List<string>>();
			this._ldicRespKeysMetaPriv = new Dictionary<int, List<string>>();
			this._ldicGeneralKeysPriv = new Dictionary<int, List<ulong>>();
			this._ldicGeneralMD5KeysPriv = new Dictionary<int, List<ulong>>();
			this._ldicRespKeysMetaExtra = new Dictionary<int, List<string>>();
			this._ldicStartUpPaths = new Dictionary<int, List<string>>();
			// Every query in GetDatabaseVersionDetails goes through the connection opened here, so
			// this call must come first.
			this.oSqlFunc.CreateConnection(ScanEngine.Core.EnumUtils.DBFileNameValueOf(cEnums.eDbType.Spyware), true, false);
			this.applicationId = this.oUtils.GetApplicationVersion();
			this.productName = this.oUtils.GetShortProductName();
			this.UpdateUrlField = this.oUtils.GetUpdateUrl();
			// The fields are passed as out arguments, so inside GetDatabaseVersionDetails nVersion
			// and currentUpdateVersion refer to the same storage. The date query that reads
			// currentUpdateVersion therefore sees the maximum just fetched.
			this.GetDatabaseVersionDetails(out this.currentUpdateVersion, out this.dbVersionDate);
			// Published process-wide so other components read the same values;
			// GenerateFinalLogXML, for example, writes cGlobal.DATABASE_VERSION into its reports.
			cGlobal.DATABASE_VERSION = this.currentUpdateVersion;
			cGlobal.DATABASE_DATE = this.dbVersionDate;
			// Depends on currentUpdateVersion from above. The UpdateParamBasic setting supplies
			// the format, with the product name as {0}, the application id as {1} and the version
			// as {2}.
			this.updateParams = this.oUtils.GetUpdateParamsBasic(this.applicationId, this.productName, this.currentUpdateVersion);
			// GetUpdatePath creates the folder if it is missing.
			this.localSavePath = this.oUtils.GetUpdatePath();
			this.updateVersion = "UpdateVersion";
			this.Pause = false;
			this.Stop = false;
			this.LsLastUpdateCheckedStatus.Clear();
		}

		/// <summary>
		/// Reads the newest database version and its date. Both outputs get defaults first (0 and
		/// the localized unknown-date text). When the table is missing, holds no positive version,
		/// has no matching date row, or a query throws, callers still receive usable values, and
		/// errors are only logged.
		/// </summary>
		public bool GetDatabaseVersionDetails(out uint nVersion, out string sDatabasedate)
		{
			bool result = false;
			nVersion = 0u;
			sDatabasedate = ScanEngine.Core.cResourceManager.LoadString("DatabaseDateUnknown");
			try
			{
				if (this.oSqlFunc.doesTableExist("tblDbVersion"))
				{
					// Maximum dbVersion across all rows; zero means there is no usable version,
					// and the date lookup is skipped.
					nVersion = this.oSqlFunc.getMax("tblDbVersion", "dbVersion");
					if (nVersion > 0u)
					{
						// The date is looked up by the currentUpdateVersion field rather than by
						// nVersion; the two are the same when the constructor passes that field as
						// the out argument.
						DataSet dataSet = this.oSqlFunc.SelectData("SELECT dbDate FROM tblDbVersion WHERE dbVersion = " + this.currentUpdateVersion);
						if (dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
						{
							sDatabasedate = dataSet.Tables[0].Rows[0]["dbDate"].ToString();
						}
						// Disposed on the normal path; if SelectData or the row access throws, the
						// catch below only logs.
						dataSet.Dispose();
					}
				}
			}
			catch (Exception ex)
			{
				this.oUtils.WriteToFile(string.Format("{0}.GetDatabaseVersionDetails: {1}", this, ex.Message));
			}
			return result;
		}

		/// <summary>
		/// Re-enables events before delegating, so an earlier quiet check does not silence this
		/// one.
		/// </summary>
		public cEnums.eUpdateStatus CheckForUpdate()
		{
			this._RaiseEvents = true;
			return this.CheckForUpdate(this._RaiseEvents);
		}

		/// <summary>
		/// Checks every configured server; GetUpdateUrlCollection in CUtils shows how that list is
		/// read from AppSettings.
		/// </summary>
		public cEnums.eUpdateStatus CheckForUpdate(bool _RaiseEvents)
		{
			return this.CheckForUpdate(_RaiseEvents, cEnums.eCheckForUpdateType.Check_All_Servers);
		}

		/// <summary>
		/// Refreshes the YARA scan-path INI. The URL comes from the shared CUtils.oTryNowOffers,
		/// and the file at cGlobal.YARA_INI_PATH is replaced only when the download succeeds with
		/// non-empty text, so a failed or empty fetch keeps the previous file.
		/// </summary>
		public void downloadYaraScanPathsINI()
		{
			try
			{
				string yaraiNI = CUtils.oTryNowOffers.YARA_INI;
				string inetFileVersion = string.Empty;
				if (this.DownloadWebPage(yaraiNI, out inetFileVersion, false) && !string.IsNullOrEmpty(inetFileVersion))
				{
					// FileMode.Create truncates an existing file. The content is written
					// lower-cased, so readers see only lower-case keys and values.
					FileStream output = new FileStream(cGlobal.YARA_INI_PATH, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
					StreamWriter writer = new StreamWriter(output);
					writer.Write(inetFileVersion.ToLower());
					writer.Close();
					output.Close();
				}
			}
			catch (Exception ex)
			{
				this.oUtils.WriteToFile(string.Format("{0}.downloadYaraScanPathsINI: {1}", this, ex.Message));
			}
		}

		/// <summary>
		/// Same fetch-and-save as downloadYaraScanPathsINI, with the source URL and target path
		/// supplied by the caller; failures are logged and any existing file is left in place.
		/// </summary>
		public void downloadSafeDB(string sUrl, string sLocalDownloadUrl)
		{
			try
			{
				string inetFileVersion = string.Empty;
				if (this.DownloadWebPage(sUrl, out inetFileVersion, false) && !string.IsNullOrEmpty(inetFileVersion))
				{
					FileStream output = new FileStream(sLocalDownloadUrl, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
					StreamWriter writer = new StreamWriter(output);
					writer.Write(inetFileVersion.ToLower());
					writer.Close();
					output.Close();
				}
			}
			catch (Exception ex)
			{
				this.oUtils.WriteToFile(string.Format("{0}.downloadSafeDB: {1}", this, ex.Message));
			}
		}

		/// <summary>
		/// Looks up an app update for the given product. The product maps to a remote file name,
		/// which is downloaded, saved as PBProductDetails.ini in the per-user data folder and read
		/// back with INI calls. A non-empty [Update] Version produces one cUpdateDetails entry. The
		/// result is NewAppUpdateAvailable only when LsUpdates is non-empty; ConnectionError covers
		/// a failed download, a missing Version and any exception.
		/// </summary>
		public cEnums.eUpdateStatus CheckForUpdateForPB(bool bRaiseEvents, cEnums.ePBProducts oProduct)
		{
			cEnums.eUpdateStatus result;
			try
			{
				this._RaiseEvents = bRaiseEvents;
				// Uses the non-short-circuit &, so both operands are evaluated; the handler runs
				// only when one is attached and raising is enabled.
				if (this.UpdateInitalizedEvent != null & bRaiseEvents)
				{
					this.UpdateInitalizedEvent(ScanEngine.Core.cResourceManager.LoadString("UpdateChecking"), true);
				}
				// Cleared before the download, so a failed check never leaves entries from an
				// earlier call.
				this.LsUpdates.Clear();
				string fileName = ScanEngine.Core.EnumUtils.DBGeneralValueOf(oProduct);
				string inetFileVersion = string.Empty;
				if (!this.DownloadWebPage(fileName, out inetFileVersion, false))
				{
					if (this.UpdateFinishedEvent != null & bRaiseEvents)
					{
						this.UpdateFinishedEvent(ScanEngine.Core.cResourceManager.LoadString("UpdateConnectionError"), true, false);
					}
					result = cEnums.eUpdateStatus.ConnectionError;
				}
				else
				{
					// getAppDataApplicationPath creates the folder when missing, and the previous
					// copy of the INI is overwritten.
					string LocalPBProductDetailsPath = Path.Combine(this.oUtils.getAppDataApplicationPath(), "PBProductDetails.ini");
					FileStream output = new FileStream(LocalPBProductDetailsPath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
					StreamWriter writer = new StreamWriter(output);
					// Lower-cased like the other downloads, so the Url read back below is
					// lower-case as well.
					writer.Write(inetFileVersion.ToLower());
					writer.Close();
					output.Close();
					// An empty Version value, or a missing section, means no update is offered and
					// LsUpdates stays empty.
					if (!string.IsNullOrEmpty(cWin32APIs.IniReadValue("Update", "Version", LocalPBProductDetailsPath)))
					{
						cUpdateDetails _updateDetails = new cUpdateDetails();
						_updateDetails.UpdateUrl = cWin32APIs.IniReadValue("Update", "Url", LocalPBProductDetailsPath);
						int iSize = 0;
						// A missing or non-numeric Size leaves iSize at 0, because TryParse writes
						// 0 on failure.
						int.TryParse(cWin32APIs.IniReadValue("Update", "Size", LocalPBProductDetailsPath), out iSize);
						_updateDetails.TotalSize = iSize;
						_updateDetails.UpdateSha1 = "";
						// Fixed values for this path: type 3, first in sequence, and no SHA-1 to
						// check against.
						_updateDetails.UpdateType = 3;
						_updateDetails.Secquence = 1;
						// Takes the text after the last '/', so "a/b/setup.exe" gives "setup.exe".
						// A value with no '/' yields the whole string, because LastIndexOf returns
						// -1 and the start index becomes 0.
						string updateName = _updateDetails.UpdateUrl.Substring(_updateDetails.UpdateUrl.LastIndexOf("/") + 1);
						// The update folder is recreated if it was removed after construction, so
						// the later download has somewhere to write.
						if (!Directory.Exists(this.localSavePath))
						{
							Directory.CreateDirectory(this.localSavePath);
						}
						_updateDetails.LocalDownloadPath = Path.Combine(this.localSavePath, updateName);
						_updateDetails.UpdateName = updateName;
						this.LsUpdates.Add(_updateDetails);
						_updateDetails = null;
					}
					if (this.LsUpdates.Count > 0)
					{
						result = cEnums.eUpdateStatus.NewAppUpdateAvailable;
					}
					else
					{
						result = cEnums.eUpdateStatus.ConnectionError;
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception during the download, file write or INI parsing reports
				// UpdateFailed when events are enabled and returns ConnectionError.
				if (this.UpdateFinishedEvent != null & bRaiseEvents)
				{
					this.UpdateFinishedEvent(ScanEngine.Core.cResourceManager.LoadString("UpdateFailed"), true, false);
				}
				this.oUtils.WriteToFile("CheckForUpdateForPB: " + ex.Message);
				result = cEnums.eUpdateStatus.ConnectionError;
			}
			return result;
		}
	}
}
