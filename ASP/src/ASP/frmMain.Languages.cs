/*
 * Fills the main form's shared startup data and runs its periodic checks. It sets the load
 * configuration and appends the fixed list of selectable languages to
 * cGlobal.oScanSettings.LanguageDetails. It inserts a character after each character of a regex
 * group, starts the background updater from a timer, and builds the localized string array for the
 * release notes. Each method that can fail logs the exception message through utils.WriteToFile
 * instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Text;
using System.Text.RegularExpressions;
using System.Timers;
using System.Windows.Forms;
using ScanEngine;
using ScanEngine.Core;
using ScanEngine.Utils;
using ASP.UserControls;
using ASP.Properties;
using Xceed.Compression;
using Xceed.Zip;
using Xceed.FileSystem;

namespace ASP
{
	public partial class frmMain : System.Windows.Forms.Form
	{
		private void InitializeMemoryComponents()
		{
			try
			{
				// Bytes are divided by 1024 twice to give mebibytes, so 8589934592 bytes becomes
				// 8192.
				ulong memory = cWin32APIs.GetSystemMemory() / 1024UL / 1024UL;
				// The configuration is set to BEST_SYSTEM_PERFORMANCE directly and is not read
				// from the memory figure above.
				cGlobal.SelectedLoadConfiguration = cEnums.eLoadConfiguration.BEST_SYSTEM_PERFORMANCE;
			}
			catch (Exception ex)
			{
				// The form itself is passed as the first format argument, so the log line carries
				// the form's ToString text.
				this.utils.WriteToFile(string.Format(cResourceManager.LoadString("SYSTEM_TRACE_ERROR_FORM_OCCURRED"), this, ex.Message));
			}
		}

		/// <summary>
		/// Appends one cLanguageSettings entry per language, fourteen in all, in the order below,
		/// which is the order they take in the list; each call appends again without clearing the
		/// list first.
		/// </summary>
		private void SetLanguageDetails()
		{
			//Adding language details for Language selection
			cGlobal.oScanSettings.LanguageDetails.Add(new cLanguageSettings("English", "ENGLISH", "EN - English (United States)", "English (United States)", "Translated by the its development team", 12, cEnums.LanguageIdentifier.ASO_LANG_ENGLISH, Resources.english_flag, "UK", cEnums.LanguageIdentifierMain.ASO_LANG_ENGLISH));
			// Every entry follows the same argument order: the English label, an upper-case key,
			// the list caption, the native name, a native credit line, a number, two language
			// identifiers with the flag image and a short code between them.
			cGlobal.oScanSettings.LanguageDetails.Add(new cLanguageSettings("Russian", "RUSSIAN", "RU - Russian", "Русский язык", "Перевод осуществлен его разработчиком", 11, cEnums.LanguageIdentifier.ASO_LANG_RUSSIAN, Resources.russian_flag, "RU", cEnums.LanguageIdentifierMain.Lang_Russian));
			cGlobal.oScanSettings.LanguageDetails.Add(new cLanguageSettings("Spanish / España", "SPANISH", "ES - Spanish (España)", "Español (España)", "Traducido por su equipo de desarrollo", 11, cEnums.LanguageIdentifier.ASO_LANG_SPANISH, Resources.spanish_flag, "ES", cEnums.LanguageIdentifierMain.Lang_Spanish__Spain_));
			cGlobal.oScanSettings.LanguageDetails.Add(new cLanguageSettings("Danish / Danske", "DANISH", "DK - Danish (Danmark)", "Dansk (Danmark)", "Oversat af appens udviklingsteam", 11, cEnums.LanguageIdentifier.ASO_LANG_DANISH, Resources.danish_flag, "DK", cEnums.LanguageIdentifierMain.Lang_Danish));
			cGlobal.oScanSettings.LanguageDetails.Add(new cLanguageSettings("Dutch / Nederlands", "DUTCH", "NL - Dutch (Standard, Nederland)", "Nederlands (standaard, Nederland)", "Word vertaald door haar ontwikkelingsteam", 11, cEnums.LanguageIdentifier.ASO_LANG_DUTCH, Resources.dutch_flag, "NL", cEnums.LanguageIdentifierMain.Lang_Dutch__Standard_));
			cGlobal.oScanSettings.LanguageDetails.Add(new cLanguageSettings("French / France", "FRENCH", "FR - French (Standard, France)", "Français (standard, France)", "Traduit par son équipe de développement", 12, cEnums.LanguageIdentifier.ASO_LANG_FRENCH, Resources.french_flag, "FR", cEnums.LanguageIdentifierMain.Lang_French__Standard_));
			cGlobal.oScanSettings.LanguageDetails.Add(new cLanguageSettings("German / Deutschland", "GERMAN", "DE - German (Standard, Deutschland)", "Deutsch (Standard, Deutschland)", "Übersetzt von den Entwicklern der App", 12, cEnums.LanguageIdentifier.ASO_LANG_GERMAN, Resources.german_flag, "DE", cEnums.LanguageIdentifierMain.Lang_German__Standard_));
			cGlobal.oScanSettings.LanguageDetails.Add(new cLanguageSettings("Italian / Italiano", "ITALIAN", "IT - Italian (Standard, Italia)", "Italiano (standard, Italia)", "Tradotto dal suo team di sviluppo", 12, cEnums.LanguageIdentifier.ASO_LANG_ITALIAN, Resources.italian_flag, "IT", cEnums.LanguageIdentifierMain.Lang_Italian__Standard_));
			cGlobal.oScanSettings.LanguageDetails.Add(new cLanguageSettings("Japanese / 日本語", "JAPANESE", "JA - Japanese (Japan)", "日本語", "アプリ開発者が翻訳", 12, cEnums.LanguageIdentifier.ASO_LANG_JAPANESE, Resources.japanese_flag, "JP", cEnums.LanguageIdentifierMain.Lang_Japanese));
			cGlobal.oScanSettings.LanguageDetails.Add(new cLanguageSettings("Norwegian / Norsk", "NORWEGIAN", "NO - Norwegian / Norsk", "Norsk", "Den er oversatt av utviklingsteamet", 12, cEnums.LanguageIdentifier.ASO_LANG_NORWEGIAN, Resources.norwegian_flag, "NO", cEnums.LanguageIdentifierMain.Lang_Norwegian__Nynorsk_));
			cGlobal.oScanSettings.LanguageDetails.Add(new cLanguageSettings("Portuguese / Português", "PORTUGUESE", "PT - Portuguese (Brazil)", "Português (Brasil)", "Traduzido por seu equipe de desenvolvimento", 11, cEnums.LanguageIdentifier.ASO_LANG_PORTUGUESE, Resources.portuguese_flag, "BR", cEnums.LanguageIdentifierMain.Lang_Portuguese__Brazil_));
			// The short code here is "zh-TW" rather than a two-letter code like the others.
			cGlobal.oScanSettings.LanguageDetails.Add(new cLanguageSettings("Chinese / 中文", "CHINESE", "ZH - Chinese (Taiwan)", "中文（台湾）", "由其发展团队翻译", 12, cEnums.LanguageIdentifier.ASO_LANG_CHINESE, Resources.chinese_simp_flag, "zh-TW", cEnums.LanguageIdentifierMain.Lang_Chinese__Taiwan_));
			cGlobal.oScanSettings.LanguageDetails.Add(new cLanguageSettings("Finnish / Suomalainen", "FINNISH", "FI - Finnish (Suomalainen)", "Suomalainen (Suomi)", "Sen kehittäjien kääntämä", 11, cEnums.LanguageIdentifier.ASO_LANG_FINNISH, Resources.finnish_flag, "FI", cEnums.LanguageIdentifierMain.Lang_Finnish));
			cGlobal.oScanSettings.LanguageDetails.Add(new cLanguageSettings("Swedish / Svensk", "SWEDISH", "SV - Swedish (Standard, Sverige)", "Svenska (standard, Sverige)", "Den är översatt av utvecklingsteamet", 11, cEnums.LanguageIdentifier.ASO_LANG_SWEDISH, Resources.swedish_flag, "SV", cEnums.LanguageIdentifierMain.Lang_Swedish));
		}

		//method to parse url
		private static string GetAppendURLResult(Match m)
		{
			// Takes capture group 1 of the match, so the pattern must define at least one group.
			string x = Convert.ToString(m.Groups[1].Value);

			StringBuilder stb = new StringBuilder();
			// Puts character code 8206 after every character, so a group "ab" becomes four
			// characters: a, 8206, b, 8206.
			for (int i = 0; i < x.ToCharArray().Length; i++)
			{
				stb.Append(x[i] + ((char)8206).ToString());
			}
			// Replaces every occurrence of the group text inside the whole match, not only the
			// captured span; an empty group makes string.Replace throw ArgumentException.
			return m.Value.Replace(x, stb.ToString());
		}

		/// <summary>
		/// Starts the updater only when there is no connection and the window is minimized to the
		/// tray.
		/// </summary>
		private void _RITPTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			try
			{
				if (cGlobal.IsConnected() == false && minimizedToTray == true)
				{
					
						// The flag is set before the worker starts, so it is already true when the
						// background work runs.
						cGlobal.bQueueInit = true;
						// If the worker is still busy, RunWorkerAsync throws
						// InvalidOperationException, which the catch below logs.
						oBgUpdater.RunWorkerAsync(false);
				}
			}
			catch (Exception ex)
			{
				utils.WriteToFile(string.Format(cResourceManager.LoadString("SYSTEM_TRACE_ERROR_FORM_OCCURRED"), this, ex.Message));
			}
		}

		/// <summary>
		/// Builds the strings in fixed slots. When nothing throws, every branch adds exactly
		/// eighteen entries, with empty strings filling the unused slots. If an exception occurs,
		/// the entries added so far are returned.
		/// </summary>
		internal string[] CreateRunTimeArray()
		{
			List<string> lstr = new List<string>();
			
			try
			{
				
				lstr.Add(cResourceManager.LoadString("LBL_RN_40_XP"));
				lstr.Add(cResourceManager.LoadString("LBL_RN_X64"));
				lstr.Add(cResourceManager.LoadString("LBL_RN_IET2"));
				lstr.Add(cResourceManager.LoadString("LBL_RN_CJOPTI"));
				lstr.Add(cResourceManager.LoadString("LBL_RN_IMPR_SPD_AND_EF"));
				lstr.Add(cResourceManager.LoadString("LBL_RN_IMPR_INF_FLOW"));
				lstr.Add(cResourceManager.LoadString("LBL_RN_REVAMP_DAT_PROT"));
				bool bConversionSuceess = false;
				// The migration date is formatted through oHomeUI, and bConversionSuceess reports
				// whether that conversion worked.
				lstr.Add(string.Format(cResourceManager.LoadString("LBL_RN_UPD_SRV_MIG"), oHomeUI.DateInStringFormat(cGlobal.dServiceMigrationDate.ToString(), true, out bConversionSuceess)));
				// The LBL_RN_HIDS text is used only when the date conversion failed; otherwise the
				// slot is empty.
				lstr.Add(bConversionSuceess ? string.Empty : cResourceManager.LoadString("LBL_RN_HIDS"));
				// The flag itself is stored as the text "True" or "False" in the tenth slot.
				lstr.Add(bConversionSuceess.ToString());

				// Both branches add three entries so the later slots keep their positions.
				if (cGlobal.bNewLanguageDetected)
				{
					// English gets the license agreement caption; other languages get an empty
					// slot and the QNC caption instead.
					if (cGlobal.oScanSettings.CurrentLangSettings.NameAbbv == "EN")
					{
						lstr.Add(cResourceManager.LoadString("CAP_LICENSE_AGREEMENT"));
						lstr.Add(cResourceManager.LoadString("CAP_VERIFIER_UPDATE"));
						lstr.Add(cResourceManager.LoadString("CAP_MSI_UPDATE"));
					}
					else
					{
						lstr.Add(string.Empty);
						lstr.Add(cResourceManager.LoadString("CAP_QNC_UPDATE"));
						lstr.Add(cResourceManager.LoadString("CAP_MSI_UPDATE"));
					}
				}
				else
				{
					lstr.Add(string.Empty);
					lstr.Add(string.Empty);
					lstr.Add(string.Empty);

				}

				lstr.Add(cResourceManager.LoadString("LBL_RN_BIG_PERF"));
				lstr.Add(cResourceManager.LoadString("LBL_RN_RIFS"));
				lstr.Add(cResourceManager.LoadString("LBL_RN_IMPR_UI"));
				lstr.Add(cResourceManager.LoadString("LBL_RN_0003"));
				// Only Portuguese adds a beta text in the last slot; every other language gets an
				// empty string.
				if (cGlobal.oScanSettings.CurrentLangSettings.NameAbbv.ToString() == "PT")
				{
					if (!cGlobal.cRegDetails.IsRegistered)
					{
						// For an unregistered copy, a value of 5 hours picks the expired text and
						// 30 picks the installed text.
						if (ParseDateToTimeInHours() < 24)
							lstr.Add(cResourceManager.LoadString("LBL_RELEASE_NOTES_BETA_VERSION_EXPIRED"));
						else
							lstr.Add(cResourceManager.LoadString("LBL_RELEASE_NOTES_BETA_VERSION_INSTALLED"));
					}
					else
					{
						lstr.Add("");
					}
				}
				else
				{
					lstr.Add("");
				}
			}
			catch (Exception ex)
			{
				utils.WriteToFile(string.Format(cResourceManager.LoadString("SYSTEM_TRACE_ERROR_FORM_OCCURRED"), this, ex.Message));
			}
			return lstr.ToArray();
		}
	}
}
