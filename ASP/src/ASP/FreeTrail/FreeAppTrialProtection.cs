/*
 * Talks to a licensing web service for the free trial. PeformAction builds one query URL for the
 * requested action, downloads the reply through WebClientEx and maps the numeric body onto
 * FreeTrialKeyStatus, with ERROR as the fallback. RequestKey, VerifyKey and UpdateCleanStatus wrap
 * that call and turn each status into a bool, a localized message and updates on
 * cGlobal.oRegistrationInfo. ValidateFreeKey first compares the given values with stored
 * registration data and calls VerifyKey only when that match fails.
 */
using System;
using System.Net;
using System.Net.Cache;
using System.Net.Security;
using System.Text.RegularExpressions;
using ScanEngine;
using ScanEngine.Core;
using ScanEngine.Utils;

namespace ASP.FreeTrail
{
	/// <summary>
	/// Class to complete the FreeApp mechanise
	/// </summary>
	public class FreeAppTrialProtection
	{
		private static ScanEngine.Utils.CUtils oCutils = new CUtils();

		public static FreeTrialKeyStatus PeformAction(FreeKeyAction action, string email, string key = "", int cleanCount = 0)
		{
			try
			{
				string serviceURL = string.Empty;
				string ACTION = string.Empty;
				// All three branches use the same query template; only the Action word differs. An
				// action not listed leaves serviceURL empty, so the formatted URL is empty and
				// WebClientEx logs the failure and returns an empty string, which ends in ERROR.
				switch (action)
				{
					case FreeKeyAction.RequestKey:
						serviceURL = "http://service.example/ivksp/aspdls/asp_dls.php?Action={0}&ProductID={1}&AEmailId={2}&Version={3}&Language={4}&LanguageCode={5}&MAC={6}&OS={7}&appkey={8}&CleanCount={9}";
						ACTION = "SendKey";
						break;
					case FreeKeyAction.VerifyKey:
						serviceURL = "http://service.example/ivksp/aspdls/asp_dls.php?Action={0}&ProductID={1}&AEmailId={2}&Version={3}&Language={4}&LanguageCode={5}&MAC={6}&OS={7}&appkey={8}&CleanCount={9}";
						ACTION = "verify";
						break;
					case FreeKeyAction.UpdateCleanStatus:
						serviceURL = "http://service.example/ivksp/aspdls/asp_dls.php?Action={0}&ProductID={1}&AEmailId={2}&Version={3}&Language={4}&LanguageCode={5}&MAC={6}&OS={7}&appkey={8}&CleanCount={9}";
						ACTION = "update";
						break;
				}


				// Placeholders {0} to {9} are filled in order: action word, product number, email,
				// version, language code, numeric language identifier, MAC address, numeric OS
				// value, key and clean count. RequestKey relies on the defaults of an empty key
				// and a zero count.
				var url = string.Format(serviceURL, ACTION, 2656, email, cGlobal.GetApplicationVersion(), cGlobal.oScanSettings.LanguageCode, (int)cGlobal.oScanSettings.CurrentLangSettings.LangIdentifier, CUtils.MacAddress, (int)oCutils.systemOS, key, cleanCount);
				var webClient = new WebClientEx();
				string result = webClient.DownloadString(url);
				int status = 0;

				// Both checks are needed: a body like "abc" fails TryParse, and a number the enum
				// does not define fails IsDefined. Either way, or after any exception, control
				// reaches the final return of ERROR, so callers never get an exception from here.
				if (int.TryParse(result, out status))
				{
					if (Enum.IsDefined(typeof(FreeTrialKeyStatus), status))
					{
						return (FreeTrialKeyStatus)status;
					}
				}
			}
			catch (Exception ex)
			{
				oCutils.WriteToFile("PeformAction(): Err: " + ex.ToString());
			}
			finally
			{

			}
			return FreeTrialKeyStatus.ERROR;
		}
		/// <summary>
		/// Returns true only for SUCCESS. The email is stored for both SUCCESS and
		/// EMAIL_ALREADY_SEND, and nIspurchase is raised only for KEY_ALREADY_USED. A status the
		/// switch does not handle leaves message untouched and returns false.
		/// </summary>
		public static bool RequestKey(string email, ref string message, ref bool nIspurchase)
		{
			bool bReturn = false;
			try
			{
				nIspurchase = false;
				var result = PeformAction(FreeKeyAction.RequestKey, email);
				switch (result)
				{
					case FreeTrialKeyStatus.SUCCESS:

						cGlobal.oRegistrationInfo.SetFreeEmailAddress(email);
						bReturn = true;
						break;

					case FreeTrialKeyStatus.EMAIL_ALREADY_SEND:

						cGlobal.oRegistrationInfo.SetFreeEmailAddress(email);
						message = cResourceManager.LoadString("IDI_FREE_APP_TRIAIL_01");
						bReturn = false;
						break;

					case FreeTrialKeyStatus.KEY_ALREADY_USED:
						message = cResourceManager.LoadString("IDI_FREE_APP_TRIAIL_02");
						nIspurchase = true;
						bReturn = false;
						break;

					case FreeTrialKeyStatus.ERROR:

						message = cResourceManager.LoadString("IDI_FREE_APP_ERROR");
						bReturn = false;
						break;
				}
			}
			catch (Exception ex)
			{
				oCutils.WriteToFile("RequestKey() " + ex.ToString());
			}
			return bReturn;
		}
		public static bool VerifyKey(string email, string key, ref string message)
		{
			bool bReturn = false;
			try
			{
				FreeTrialKeyStatus result = PeformAction(FreeKeyAction.VerifyKey, email, key);
				// A default message is looked up by status name, so SUCCESS gives the key
				// IDI_FREE_APP_U_MSG_SUCCESS. The cases below may replace it.
				message = cResourceManager.LoadString("IDI_FREE_APP_U_MSG_" + result.ToString());
				switch (result)
				{
					case FreeTrialKeyStatus.KEY_ALREADY_USED:
						bReturn = false;
                        message = cResourceManager.LoadString("IDS_INVALIDKEY");
						break;

					// On ERROR a public web page is probed. If that request throws, the message
					// becomes a no-connection message; otherwise the status-based message stays.
					case FreeTrialKeyStatus.ERROR:
						try
						{
							using (WebClient client = new System.Net.WebClient())
							using (client.OpenRead("http://www.google.com/"))
							{

							}
						}
						catch
						{
							message = cResourceManager.LoadString("IDS_ERR_INTERNET_CON");
						}
						break;

					case FreeTrialKeyStatus.SUCCESS:
						bReturn = true;
						break;
				}

				return bReturn;
			}
			catch (Exception ex)
			{
				oCutils.WriteToFile("VerifyKey(): Err: " + ex.ToString());
			}
			return bReturn;
		}

		/// <summary>
		/// Only SUCCESS sets the server-informed flag; any other status leaves the flag as it was
		/// and returns false.
		/// </summary>
		public static bool UpdateCleanStatus(string email, string key, int cleanCount)
		{
			bool bReturn = false;
			try
			{
				FreeTrialKeyStatus result = PeformAction(FreeKeyAction.UpdateCleanStatus, email, key, cleanCount);
				if (result == FreeTrialKeyStatus.SUCCESS)
				{
                    cGlobal.oRegistrationInfo.IsServerInformedForFreeCleaning = 1;
					bReturn = true;
				}
			}
			catch (Exception ex)
			{
				oCutils.WriteToFile("UpdateCleanStatus() " + ex.ToString());
			}
			return bReturn;
		}
		public static void OnTimeRegister(string emialAddress, string OneTimeKey)
		{
		}

		/// <summary>
		///  Check the Email Addree and Key from local else from network
		/// </summary>
		public static bool ValidateFreeKey(string emailAddress, string FreeKey, out string message)
		{
			// The local branch below sets a welcome message without changing this, so true comes
			// only from a successful VerifyKey.
			bool bReturn = false;
			message = string.Empty;
			try
			{
                // A local match needs all three: the server-informed flag still 0, and the stored
                // email and trial key equal to the given ones, ignoring case. Only the stored
                // values are trimmed.
                if (cGlobal.oRegistrationInfo.IsServerInformedForFreeCleaning == 0 && string.Compare(cGlobal.oRegistrationInfo.GetEmailAddress().Trim(), emailAddress, true) == 0 && string.Compare(cGlobal.oRegistrationInfo.FreeAppTrialKey.Trim(), FreeKey, true) == 0)
				{
                    cGlobal.oRegistrationInfo.IsFreeCleanDone = 1; //Just to make sure the value is correct in case of local method
					message = cResourceManager.LoadString("IDI_FREE_CARE_WELCOME_MSG0");
				}
				else
				{
					bReturn = FreeAppTrialProtection.VerifyKey(emailAddress, FreeKey, ref message);
					if (bReturn)
					{
                        // If the flag was still 0, only the flag and the welcome message change.
                        // If it was already set, the given email and key replace the stored ones
                        // and the clean-done flag is reset to 0.
                        if (cGlobal.oRegistrationInfo.IsServerInformedForFreeCleaning == 0)
						{
                            cGlobal.oRegistrationInfo.IsServerInformedForFreeCleaning = 1;
							message = cResourceManager.LoadString("IDI_FREE_CARE_WELCOME_MSG3");
						}
						else
						{
                            cGlobal.oRegistrationInfo.SetEmailAddress(emailAddress);
                            cGlobal.oRegistrationInfo.FreeAppTrialKey = FreeKey;
                            cGlobal.oRegistrationInfo.IsFreeCleanDone = 0;
                            cGlobal.oRegistrationInfo.IsServerInformedForFreeCleaning = 1;
						}
					}
				}
			}
			catch (Exception ex)
			{
				oCutils.WriteToFile("ValidateFreeKey() : Err: " + ex.ToString());
			}
			return bReturn;
		}


		public static bool IsValidOneTimeKey(string sKey)
		{
			bool bReturn = false;
			try
			{
				// Accepts exactly 16 characters, each a digit or an uppercase letter; lowercase
				// fails because no ignore-case option is set. A null key makes Match throw
				// ArgumentNullException, which the catch turns into false.
				Regex objAlphaNumericPattern = new Regex("^([0-9A-Z]){16}$");
				if (objAlphaNumericPattern.Match(sKey).Success)
				{
					bReturn = true;
				}
				else
				{
					bReturn = false;
				}
			}
			catch (Exception)
			{
				bReturn = false;
			}
			finally
			{

			}
			return bReturn;
		}
	}
}
