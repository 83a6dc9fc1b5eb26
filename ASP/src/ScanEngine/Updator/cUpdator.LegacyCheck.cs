/*
 * Checks an update server for new updates by downloading an INI-style text response, saving it
 * lowercased to a file under the application data folder and reading keys back from that file with
 * cWin32APIs.IniReadValue. CheckForUpdate_old queries a single URL and turns the entries into
 * cUpdateDetails records in LsUpdates, then classifies the result. CheckForUpdate_Temp tries every
 * configured server in retry rounds and only refreshes the saved file. It first reuses a recent
 * response that GetLastModifiedIniDetails finds in LsLastUpdateCheckedStatus. GetResponseNoCache
 * fetches a URI through the configured proxy while bypassing HTTP caching.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using ScanEngine.Core;
using ScanEngine.Utils;
namespace ScanEngine.Updator
{
	public partial class cUpdator
	{
		/// <summary>
		/// Returns ConnectionError when the download fails or anything throws. Returns UptoDate
		/// when the response lists no updates. Otherwise the first record decides: UpdateType 2 is
		/// an application update, and OpenInBrowser 1 on that record asks for the browser variant.
		/// </summary>
		public cEnums.eUpdateStatus CheckForUpdate_old(bool bRaiseEvents)
		{
			try
			{
				if (UpdateInitalizedEvent != null & bRaiseEvents)
				{
					UpdateInitalizedEvent(cResourceManager.LoadString(StringDecoder.Decode(1409457621 << 6 ^ 11644950)), true);
				}
				// Clearing first keeps records from an earlier check out of this result.
				LsUpdates.Clear();
				GetDatabaseVersionDetails(out currentUpdateVersion, out dbVersionDate);
				// The local database version goes into the query string, so the server can answer
				// relative to what is installed.
				updateParams = oUtils.GetUpdateParamsBasic(applicationId, productName, currentUpdateVersion);
				string sIniDetails = string.Empty;
				if (!DownloadWebPage(UpdateUrlField + updateParams, out sIniDetails, false))
				{
					if (UpdateFinishedEvent != null & bRaiseEvents)
					{
						UpdateFinishedEvent(cResourceManager.LoadString(StringDecoder.Decode(1422572412 ^ 1423863370)), true, false);
					}
					return cEnums.eUpdateStatus.ConnectionError;
				}
				// The response is saved lowercased because IniReadValue reads by file path. Every
				// value read below, URLs and hashes included, is therefore lowercase.
				string fileName = Path.Combine(oUtils.getAppDataApplicationPath(), StringDecoder.Decode(-1597011679 ^ -1596250109));
				FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
				StreamWriter streamWriter = new StreamWriter(fileStream);
				streamWriter.Write(sIniDetails.ToLower());
				streamWriter.Close();
				fileStream.Close();
				// A non-empty value at this key selects the single application-update form of the
				// response; otherwise a numbered list is expected.
				if (!string.IsNullOrEmpty(cWin32APIs.IniReadValue(StringDecoder.Decode(-1592306582 ^ -1593732668), StringDecoder.Decode(498108291 >> 5 ^ 16466420), fileName)))
				{
					cUpdateDetails cUpdateDetails = new cUpdateDetails();
					cUpdateDetails.UpdateUrl = cWin32APIs.IniReadValue(StringDecoder.Decode(1612969023 ^ 2065565512 ^ 455816921), StringDecoder.Decode(1412857638 >> 1 ^ 705559161), fileName);
					// Convert.ToInt32 throws FormatException on non-numeric text, and the outer
					// catch turns that into ConnectionError.
					cUpdateDetails.TotalSize = Convert.ToInt32(cWin32APIs.IniReadValue(StringDecoder.Decode(unchecked(-(1013665321)) ^ -1014860679), StringDecoder.Decode(~-1733767837 ^ 1732375704), fileName));
					cUpdateDetails.UpdateSha1 = Convert.ToString(cWin32APIs.IniReadValue(StringDecoder.Decode(711120845 ^ 712249955), StringDecoder.Decode(-1986195606 ^ -1987327686), fileName));
					cUpdateDetails.OpenInBrowser = Convert.ToInt32(cWin32APIs.IniReadValue(StringDecoder.Decode(1311872188 ^ 1311199506), StringDecoder.Decode(-721732112 ^ -722601044), fileName));
					// These fixed values mark the record as an application update, which is
					// exactly what the check on LsUpdates[0].UpdateType later tests.
					cUpdateDetails.UpdateType = 2;
					cUpdateDetails.Secquence = 1;
					// The file name is the text after the last separator. If no separator is
					// present, LastIndexOf gives -1, so Substring(0) keeps the whole URL before
					// Path.GetFileName trims it.
					string fileNameToBeSaved = Path.GetFileName(cUpdateDetails.UpdateUrl.Substring(cUpdateDetails.UpdateUrl.LastIndexOf(StringDecoder.Decode(-910790415 ^ -912079367)) + 1));
					if (!Directory.Exists(localSavePath))
					{
						Directory.CreateDirectory(localSavePath);
					}
					cUpdateDetails.LocalDownloadPath = Path.Combine(localSavePath, fileNameToBeSaved);
					cUpdateDetails.UpdateName = fileNameToBeSaved;
					LsUpdates.Add(cUpdateDetails);
					cUpdateDetails = null;
				}
				else
				{
					int result = 0;
					// TryParse leaves 0 when the count is missing or not a number, so such a
					// response is reported as UptoDate.
					int.TryParse(cWin32APIs.IniReadValue(StringDecoder.Decode(1326395928 ^ 1327101024), StringDecoder.Decode(-1666077320 ^ -1666749452), fileName), out result);
					if (result > 0)
					{
						// Entries are numbered from 1. For a count of 3, keys 1, 2 and 3 give the
						// URLs, and the other keys are a prefix with the number appended.
						for (int i = 0; i < result; i++)
						{
							int num = i + 1;
							cUpdateDetails cUpdateDetails2 = new cUpdateDetails();
							cUpdateDetails2.UpdateUrl = cWin32APIs.IniReadValue(StringDecoder.Decode(-253411986 ^ -252445930), num.ToString(), fileName);
							cUpdateDetails2.TotalSize = Convert.ToInt32(cWin32APIs.IniReadValue(StringDecoder.Decode(~-977893054 ^ 979349701), StringDecoder.Decode(823446777 ^ 822217311) + num, fileName));
							cUpdateDetails2.UpdateType = Convert.ToInt32(cWin32APIs.IniReadValue(StringDecoder.Decode(1938701503 ^ 1939405511), StringDecoder.Decode(823446777 ^ 822217291) + num, fileName));
							cUpdateDetails2.UpdateSha1 = Convert.ToString(cWin32APIs.IniReadValue(StringDecoder.Decode(1612969023 ^ 2065565512 ^ 455816463), StringDecoder.Decode(-1517749292 ^ -1516356220) + num, fileName));
							cUpdateDetails2.Secquence = num;
							string text = string.Empty;
							text = Path.GetFileName(cUpdateDetails2.UpdateUrl.Substring(cUpdateDetails2.UpdateUrl.LastIndexOf(StringDecoder.Decode(350728350 >> 2 ^ 86858031)) + 1));
							if (!Directory.Exists(localSavePath))
							{
								Directory.CreateDirectory(localSavePath);
							}
							cUpdateDetails2.LocalDownloadPath = Path.Combine(localSavePath, text);
							cUpdateDetails2.UpdateName = text;
							LsUpdates.Add(cUpdateDetails2);
							cUpdateDetails2 = null;
						}
					}
					else
					{
						if (UpdateFinishedEvent != null & bRaiseEvents)
						{
							UpdateFinishedEvent(cResourceManager.LoadString(StringDecoder.Decode(1211126853 ^ 1210351803)), true, true);
						}
						return cEnums.eUpdateStatus.UptoDate;
					}
				}
				// Only the first record decides which status is returned.
				if (LsUpdates.Count > 0)
				{
					if (LsUpdates[0].UpdateType == 2)
					{
						if (LsUpdates[0].OpenInBrowser == 1)
						{
							return cEnums.eUpdateStatus.NewAppUpDateOpenBrowser;
						}
						return cEnums.eUpdateStatus.NewAppUpdateAvailable;
					}
					return cEnums.eUpdateStatus.NewUpdateAvailable;
				}
			}
			catch (Exception ex)
			{
				oUtils.WriteToFile(StringDecoder.Decode(-1517749292 ^ -1516356350) + ex.Message);
				return cEnums.eUpdateStatus.ConnectionError;
			}
			return cEnums.eUpdateStatus.ConnectionError;
		}

		/// <summary>
		/// Reuses the cached response when its first entry is younger than
		/// cGlobal.iRelogonUpdateminutes. With a 10-minute limit, a check 4 minutes ago returns
		/// true with its text, while one 12 minutes ago clears the cache and returns false.
		/// </summary>
		public bool GetLastModifiedIniDetails(out string sIniDetails)
		{
			sIniDetails = string.Empty;
			bool result = false;
			try
			{
				if (LsLastUpdateCheckedStatus.Count > 0)
				{
					if ((DateTime.Now.Subtract(LsLastUpdateCheckedStatus[0].LastCheckTime)).TotalMinutes < cGlobal.iRelogonUpdateminutes)
					{
						sIniDetails = LsLastUpdateCheckedStatus[0].IniDetails;
						result = true;
					}
					else
					{
						LsLastUpdateCheckedStatus.Clear();
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception is logged and the method returns false, so the caller downloads
				// again.
				oUtils.WriteToFile(StringDecoder.Decode(unchecked(1286565217 - -693399553) ^ 1981094814) + ex.Message);
			}
			return result;
		}
		/// <summary>
		/// The timeout is set only when positive; otherwise the request keeps its default.
		/// NoCacheNoStore forces the response to come from the server, and the caller must close
		/// the returned response.
		/// </summary>
		public WebResponse GetResponseNoCache(Uri uri, int nTimeOutInMilliSecond)
		{
			WebRequest request = WebRequest.Create(uri);
			request.Proxy = cGlobal.oScanSettings.LoadProxySettings();
			if (nTimeOutInMilliSecond > 0)
			{
				request.Timeout = nTimeOutInMilliSecond;
			}
			System.Net.Cache.HttpRequestCachePolicy cachePolicy = new System.Net.Cache.HttpRequestCachePolicy(System.Net.Cache.HttpRequestCacheLevel.NoCacheNoStore);
			request.CachePolicy = cachePolicy;
			WebResponse response = request.GetResponse();
			Console.WriteLine(StringDecoder.Decode(288604127 ^ 287678453), response.IsFromCache);
			return response;
		}
		/// <summary>
		/// Builds no update records. It only clears LsUpdates and refreshes the saved response
		/// file, trying up to cGlobal.UPDATE_URL_TRY_COUNT rounds over all servers with
		/// cGlobal.INI_REFETCH_INTERVAL between rounds.
		/// </summary>
		public void CheckForUpdate_Temp(bool bRaiseEvents)
		{
			try
			{
				if (UpdateInitalizedEvent != null & bRaiseEvents)
				{
					UpdateInitalizedEvent(cResourceManager.LoadString(StringDecoder.Decode(unchecked(-(-446253823)) ^ 445616041)), true);
				}
				LsUpdates.Clear();
				GetDatabaseVersionDetails(out currentUpdateVersion, out dbVersionDate);
				updateParams = oUtils.GetUpdateParamsBasic(applicationId, productName, currentUpdateVersion);
				string sIniDetails = string.Empty;
				List<string> updateUrlCollection = oUtils.GetUpdateUrlCollection(cEnums.eCheckForUpdateType.Check_All_Servers);
				bool flag = GetLastModifiedIniDetails(out sIniDetails);
				if (!flag)
				{
					for (int i = 0; i < cGlobal.UPDATE_URL_TRY_COUNT; i++)
					{
						foreach (string item in updateUrlCollection)
						{
							if (DownloadWebPage(item + updateParams, out sIniDetails, false))
							{
								// The cache is replaced by one entry holding the text, its source
								// URL and the time, which is what GetLastModifiedIniDetails reads
								// on the next call.
								LsLastUpdateCheckedStatus.Clear();
								LsLastUpdateCheckedStatus.Add(new cUpdateAvaiableDetails
								{
									isIniChecked = true,
									IniFoundFromURL = item,
									IniDetails = sIniDetails,
									LastCheckTime = DateTime.Now
								});
								flag = true;
								break;
							}
						}
						// Success ends the outer loop, so the sleep only follows a round in which
						// every server failed.
						if (flag)
						{
							break;
						}
						Thread.Sleep(cGlobal.INI_REFETCH_INTERVAL);
					}
				}
				// && binds looser than &, so this reads as !flag && (UpdateFinishedEvent != null &
				// bRaiseEvents).
				if (!flag && UpdateFinishedEvent != null & bRaiseEvents)
				{
					UpdateFinishedEvent(cResourceManager.LoadString(StringDecoder.Decode(328398774 ^ 327557760)), true, false);
				}
				// The file is rewritten whether or not a download succeeded, and FileMode.Create
				// truncates any earlier content.
				FileStream fileStream = new FileStream(Path.Combine(oUtils.getAppDataApplicationPath(), StringDecoder.Decode(-1666077320 ^ -1666904998)), FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
				StreamWriter streamWriter = new StreamWriter(fileStream);
				streamWriter.Write(sIniDetails.ToLower());
				streamWriter.Close();
				fileStream.Close();
			}
			catch
			{
			}
		}
	}
}
