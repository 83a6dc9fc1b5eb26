/*
 * Rewrites file paths between machine-specific folder locations and %VAR%-style placeholder text,
 * so paths from different machines and users can be compared in one form. initEnvironmentVars,
 * called from the constructor, resolves every folder path once, loads ignore paths from an INI
 * file and records whether the system is XP; every other method reads these fields.
 * ValidateFilePath, ReplaceKnownFolders and the XP and Vista helpers turn real paths into
 * placeholders, while ValidateRegPath turns placeholders back into real paths. Each rewrite is a
 * chain of cWin32APIs.Replace calls where the next step is tried only when the previous call did
 * not return 1, so the first match ends the chain and the order of steps decides which placeholder
 * wins.
 */
using System;
using System.IO;
using System.Collections.Generic;
using ScanEngine.Core;
using System.Text;

namespace ScanEngine.Utils
{
	public class cFileCacheManager
	{
		/// <summary>
		/// Resolved folder paths from here down to envUserRecent start empty and are filled by
		/// initEnvironmentVars, so they must not be read before it runs.
		/// </summary>
		private string envUserAppData;
		private string envStartup;
		private string envCommonProgramFiles;
		private string envUserDesktopDirectory;
		private string envUserFavorites;
		private string envCommonFavorites;
		private string envProgramFiles;
		private string envProgramFilesNoDrive;
		private string envUserStartMenu;
		private string envCommonStartMenu;
		private string envUserStartup;
		private string envCommonStartup;
		private string envCommonDesktopDirectory;
		private string envUserProfile;
		private string envSystem;
		private string envSystemRoot;
		/// <summary>
		/// Temp path as written into the buffer by GetShortPathName; ValidateFilePath and
		/// ReplaceKnownFolders try it before the other temp forms.
		/// </summary>
		private string shortTemp;
		/// <summary>
		/// Path.GetFullPath of shortTemp, so it can differ from both shortTemp and
		/// environmentTempFolder, giving a third temp spelling to match.
		/// </summary>
		private string envTemp;
		private string envProfile;
		private string envWindows;
		private string envCookies;
		private string environmentTempFolder;
		private string envUserLocalAppData;
		/// <summary>
		/// Set only when LoadIgnorePaths found at least one entry; ValidateFilePath skips the
		/// ignore loop while it is false.
		/// </summary>
		private bool useIgnorePath;
		private string envUserRecent;
		/// <summary>
		/// Picks the XP or Vista placeholder chain at the end of ValidateFilePath.
		/// </summary>
		private bool isWinXp;
		/// <summary>
		/// Placeholder texts that ReplaceKnownFolders puts in place of matched folders, each
		/// followed by a backslash.
		/// </summary>
		private string sCommonAppDataReverse;
		private string sUserAppDataReverse;
		private string sUserProfileReverse;
		private string sProgramFilesReverse;
		private string sWindowsReverse;
		private string sSystemReverse;
		private string sUserTempFolderReverse;
		private string sCookiesReverse;
		private string sUserStartupItemsReverse;
		private string sCommonStartupItemsReverse;
		private string sUserFavoritesReverse;
		private string sUserDesktopReverse;
		private string sCommonDesktopReverse;
		private string sProfileReverse;
		private string sCommonStartMenuReverse;
		private string sUserStartMenuReverse;
		private string sUserRecentReverse;
		/// <summary>
		/// Ignore prefixes from the INI file, each ending in a backslash; LoadIgnorePaths appends
		/// to this list and nothing here clears it.
		/// </summary>
		private List<string> ignoreNamedPath;

		/// <summary>
		/// Fields start as empty strings so no chain meets a null before initEnvironmentVars fills
		/// them.
		/// </summary>
		public cFileCacheManager()
		{
			envUserAppData = string.Empty;
			envStartup = string.Empty;
			envCommonProgramFiles = string.Empty;
			envUserDesktopDirectory = string.Empty;
			envUserFavorites = string.Empty;
			envCommonFavorites = string.Empty;
			envProgramFiles = string.Empty;
			envProgramFilesNoDrive = string.Empty;
			envUserStartMenu = string.Empty;
			envCommonStartMenu = string.Empty;
			envUserStartup = string.Empty;
			envCommonStartup = string.Empty;
			envCommonDesktopDirectory = string.Empty;
			envUserProfile = string.Empty;
			envSystem = string.Empty;
			envSystemRoot = string.Empty;
			shortTemp = string.Empty;
			envTemp = string.Empty;
			envProfile = string.Empty;
			envWindows = string.Empty;
			envCookies = string.Empty;
			environmentTempFolder = string.Empty;
			envUserLocalAppData = string.Empty;
			envUserRecent = string.Empty;
			sCommonAppDataReverse = "%PROGRAMDATA%";
			sUserAppDataReverse = "%APPDATA%";
			sUserProfileReverse = "%SYSTEMDRIVE%\\Users\\%USERNAME%";
			sProgramFilesReverse = "%PROGRAMFILES%";
			sWindowsReverse = "%SYSTEMROOT%";
			sSystemReverse = "%WINDIR%";
			sUserTempFolderReverse = "%SYSTEMDRIVE%\\Users\\%USERNAME%\\APPDATA\\LOCAL\\TEMP";
			sCookiesReverse = "%USERPROFILE%\\Cookies";
			sUserStartupItemsReverse = "%APPDATA%\\Microsoft\\Windows\\Start Menu\\Programs\\Startup";
			sCommonStartupItemsReverse = "%ALLUSERSPROFILE%\\Start Menu\\Programs\\Startup";
			sUserFavoritesReverse = "%USERPROFILE%\\Favorites";
			sUserDesktopReverse = "%HOMEPATH%\\Desktop";
			sCommonDesktopReverse = "%PUBLIC%\\Desktop";
			sProfileReverse = "%USERPROFILE%";
			sCommonStartMenuReverse = "%ALLUSERSPROFILE%\\Start Menu";
			sUserStartMenuReverse = "%USERPROFILE%\\Start Menu";
			sUserRecentReverse = "%APPDATA%\\Microsoft\\Windows\\Recent";
			ignoreNamedPath = new List<string>();
			initEnvironmentVars();
		}

		/// <summary>
		/// Public, so it can be called again to re-resolve folders; entries from LoadIgnorePaths
		/// then accumulate in ignoreNamedPath, because the list is never emptied.
		/// </summary>
		public void initEnvironmentVars()
		{
			// Reset first, so the flag depends only on the list's state after this call's load.
			this.useIgnorePath = false;

			this.envUserAppData = Utils.PathEx.AddBackSlash(cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_APPDATA));
			this.envStartup = Utils.PathEx.AddBackSlash(cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_STARTUP));
			this.envCommonProgramFiles = Utils.PathEx.AddBackSlash(cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_PROGRAM_FILES_COMMON));
			this.envUserDesktopDirectory = Utils.PathEx.AddBackSlash(cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_DESKTOPDIRECTORY));
			this.envUserFavorites = Utils.PathEx.AddBackSlash(cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_FAVORITES));
			this.envCommonFavorites = Utils.PathEx.AddBackSlash(cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_COMMON_FAVORITES));
			this.envProgramFiles = Utils.PathEx.AddBackSlash(cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_PROGRAM_FILES));
			// Copy of Program Files without the drive: "C:\Program Files\" becomes "Program
			// Files\". The ordinal Replace matches only an upper-case "C:\", so on another drive
			// the copy stays equal to envProgramFiles.
			this.envProgramFilesNoDrive = this.envProgramFiles;
			this.envProgramFilesNoDrive = this.envProgramFilesNoDrive.Replace("C:\\", "");
			this.envUserStartMenu = Utils.PathEx.AddBackSlash(cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_STARTMENU));
			this.envCommonStartMenu = Utils.PathEx.AddBackSlash(cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_COMMON_STARTMENU));
			this.envUserStartup = Utils.PathEx.AddBackSlash(cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_STARTUP));
			this.envCommonStartup = Utils.PathEx.AddBackSlash(cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_COMMON_STARTUP));
			this.envCommonDesktopDirectory = Utils.PathEx.AddBackSlash(cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_COMMON_DESKTOPDIRECTORY));
			this.envUserProfile = Utils.PathEx.AddBackSlash(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile));
			this.envSystem = Utils.PathEx.AddBackSlash(cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_SYSTEM));
			// Derived from the system folder: "C:\Windows\System32\" is lowercased to
			// "c:\windows\system32\", then "\system32" is removed, leaving "c:\windows\". The
			// value stays lowercase, so ordinal matching against it needs lowercase input.
			this.envSystemRoot = this.envSystem.ToLower();
			this.envSystemRoot = this.envSystemRoot.Replace("\\system32", "");
			this.envProfile = Utils.PathEx.AddBackSlash(cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_PROFILE));
			this.envWindows = Utils.PathEx.AddBackSlash(cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_WINDOWS));
			this.envCookies = Utils.PathEx.AddBackSlash(cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_COOKIES));
			// Path.GetTempPath already ends in a separator, and the result is passed through
			// AddBackSlash the same way as the other folders.
			environmentTempFolder = Utils.PathEx.AddBackSlash(Path.GetTempPath());
			// 255 is the buffer size passed to GetShortPathName; the result is read back from the
			// builder as written.
			StringBuilder stringBuilder = new StringBuilder(255);
			cWin32APIs.GetShortPathName(Path.GetTempPath(), stringBuilder, stringBuilder.Capacity);
			this.shortTemp = stringBuilder.ToString();
			stringBuilder = null;
			this.envTemp = Path.GetFullPath(this.shortTemp);
			// Loads the ignore list before the flag check below, which reads its count.
			this.LoadIgnorePaths();
			if (this.ignoreNamedPath != null && this.ignoreNamedPath.Count > 0)
			{
				this.useIgnorePath = true;
			}
			// Read once here; ValidateFilePath uses the cached value on every call.
			this.isWinXp = cGlobal.GlobalEnvironmentConfiguration.IsWindowsXP();
			this.envUserLocalAppData = Utils.PathEx.AddBackSlash(cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_LOCAL_APPDATA));
		}

		/// <summary>
		/// Placeholder chain for XP, reached only from ValidateFilePath after all its own steps
		/// failed. Local AppData is tried before AppData, and common Startup before common Start
		/// Menu, so the more specific folder wins when one lies inside the other.
		/// </summary>
		private void ExpandEnvVarReverseXP(ref string sFilePath)
		{
			if (cWin32APIs.Replace(sFilePath, this.envUserLocalAppData, "%LOCALAPPDATA%", ref sFilePath, StringComparison.Ordinal) != 1)
			{
				if (cWin32APIs.Replace(sFilePath, this.envUserAppData, "%APPDATA%", ref sFilePath, StringComparison.Ordinal) != 1)
				{
					if (cWin32APIs.Replace(sFilePath, this.envCommonStartup, "%ALLUSERSPROFILE%\\Start Menu\\Programs\\Startup", ref sFilePath, StringComparison.Ordinal) != 1)
					{
						if (cWin32APIs.Replace(sFilePath, this.envCommonStartMenu, "%ALLUSERSPROFILE%\\Start Menu", ref sFilePath, StringComparison.Ordinal) != 1)
						{
							if (cWin32APIs.Replace(sFilePath, this.envUserStartup, "%APPDATA%\\Microsoft\\Windows\\Start Menu\\Programs\\Startup", ref sFilePath, StringComparison.Ordinal) != 1)
							{
								if (cWin32APIs.Replace(sFilePath, this.envUserStartMenu, "%USERPROFILE%\\Start Menu", ref sFilePath, StringComparison.Ordinal) != 1)
								{
									if (cWin32APIs.Replace(sFilePath, this.envCookies, "%USERPROFILE%\\Cookies", ref sFilePath, StringComparison.Ordinal) != 1)
									{
										if (cWin32APIs.Replace(sFilePath, this.envUserFavorites, "%USERPROFILE%\\Favorites", ref sFilePath, StringComparison.Ordinal) != 1)
										{
											// Common favorites get the same
											// %USERPROFILE%\Favorites text as user favorites,
											// unlike the Vista chain, which uses %PUBLIC%.
											if (cWin32APIs.Replace(sFilePath, this.envCommonFavorites, "%USERPROFILE%\\Favorites", ref sFilePath, StringComparison.Ordinal) != 1)
											{
												if (cWin32APIs.Replace(sFilePath, this.envProfile, "%SYSTEMDRIVE%\\Users\\%USERNAME%", ref sFilePath, StringComparison.Ordinal) != 1)
												{
													// Only after the temp folder was replaced is the
													// extra "\Temp" rewrite tried on the result.
													if (cWin32APIs.Replace(sFilePath, this.environmentTempFolder, "%TEMP%", ref sFilePath, StringComparison.Ordinal) == 1)
													{
														cWin32APIs.Replace(sFilePath, "\\Temp", "%TEMP%", ref sFilePath, StringComparison.Ordinal);
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Vista and later chain: Start Menu and Startup entries come first, then Local AppData
		/// before AppData. Local AppData becomes the expanded
		/// %SYSTEMDRIVE%\Users\%USERNAME%\APPDATA\LOCAL form, not %LOCALAPPDATA% as on XP.
		/// </summary>
		private void ExpandEnvVarReverseVista(ref string sFilePath)
		{
			if (cWin32APIs.Replace(sFilePath, this.envCommonStartup, "%ALLUSERSPROFILE%\\Start Menu\\Programs\\Startup", ref sFilePath, StringComparison.Ordinal) != 1)
			{
				if (cWin32APIs.Replace(sFilePath, this.envCommonStartMenu, "%ALLUSERSPROFILE%\\Start Menu", ref sFilePath, StringComparison.Ordinal) != 1)
				{
					if (cWin32APIs.Replace(sFilePath, this.envUserStartup, "%APPDATA%\\Microsoft\\Windows\\Start Menu\\Programs\\Startup", ref sFilePath, StringComparison.Ordinal) != 1)
					{
						if (cWin32APIs.Replace(sFilePath, this.envUserStartMenu, "%USERPROFILE%\\Start Menu", ref sFilePath, StringComparison.Ordinal) != 1)
						{
							if (cWin32APIs.Replace(sFilePath, this.envUserLocalAppData, "%SYSTEMDRIVE%\\Users\\%USERNAME%\\APPDATA\\LOCAL", ref sFilePath, StringComparison.Ordinal) != 1)
							{
								if (cWin32APIs.Replace(sFilePath, this.envUserAppData, "%APPDATA%", ref sFilePath, StringComparison.Ordinal) != 1)
								{
									if (cWin32APIs.Replace(sFilePath, this.envCookies, "%USERPROFILE%\\Cookies", ref sFilePath, StringComparison.Ordinal) != 1)
									{
										if (cWin32APIs.Replace(sFilePath, this.envUserFavorites, "%USERPROFILE%\\Favorites", ref sFilePath, StringComparison.Ordinal) != 1)
										{
											if (cWin32APIs.Replace(sFilePath, this.envCommonFavorites, "%PUBLIC%\\Favorites", ref sFilePath, StringComparison.Ordinal) != 1)
											{
												if (cWin32APIs.Replace(sFilePath, this.envProfile, "%SYSTEMDRIVE%\\Users\\%USERNAME%", ref sFilePath, StringComparison.Ordinal) != 1)
												{
													// After a temp replacement, a remaining
													// "\Local\Temp" is rewritten to %LOCALAPPDATA%\Temp.
													if (cWin32APIs.Replace(sFilePath, this.environmentTempFolder, "%TEMP%", ref sFilePath, StringComparison.Ordinal) == 1)
													{
														cWin32APIs.Replace(sFilePath, "\\Local\\Temp", "%LOCALAPPDATA%\\Temp", ref sFilePath, StringComparison.Ordinal);
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Main path normalizer. An ignore match replaces the prefix with "&lt;ignoredpath&gt;" and
		/// returns at once, so no placeholder step runs on that path. Otherwise the steps run in
		/// order until one returns 1, ending with the XP or Vista chain.
		/// </summary>
		public void ValidateFilePath(ref string sFilePath)
		{
			if (this.useIgnorePath)
			{
				// Entries are tried in file order, so when two ignore prefixes overlap, the first
				// one listed wins.
				using (List<string>.Enumerator enumerator = this.ignoreNamedPath.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						string oldValue = enumerator.Current;
						if (cWin32APIs.Replace(sFilePath, oldValue, "<ignoredpath>", ref sFilePath, StringComparison.Ordinal) == 1)
						{
							return;
						}
					}
				}
			}
			// The three temp forms are tried before the desktop and Windows folders, so a temp
			// path is not claimed by a broader match.
			if (cWin32APIs.Replace(sFilePath, this.shortTemp, "%TEMP%", ref sFilePath, StringComparison.Ordinal) != 1)
			{
				if (cWin32APIs.Replace(sFilePath, this.envTemp, "%TEMP%", ref sFilePath, StringComparison.Ordinal) != 1)
				{
					if (cWin32APIs.Replace(sFilePath, this.envUserDesktopDirectory, "%HOMEPATH%\\Desktop", ref sFilePath, StringComparison.Ordinal) != 1)
					{
						if (cWin32APIs.Replace(sFilePath, this.envCommonDesktopDirectory, "%PUBLIC%\\Desktop", ref sFilePath, StringComparison.Ordinal) != 1)
						{
							// System32 is tried before the Windows root, so
							// "C:\Windows\System32\x.dll" gets %WINDIR%\System32 rather than a
							// bare %WINDIR% prefix.
							if (cWin32APIs.Replace(sFilePath, this.envSystem, "%WINDIR%\\System32", ref sFilePath, StringComparison.Ordinal) != 1)
							{
								// envSystemRoot is lowercase, so with ordinal comparison requested
								// this step fits paths written in lowercase.
								if (cWin32APIs.Replace(sFilePath, this.envSystemRoot, "%SYSTEMROOT%", ref sFilePath, StringComparison.Ordinal) != 1)
								{
									// Covers an upper-case "SYSTEM32" directly after the Windows
									// folder, a spelling envSystem may not match ordinally.
									if (cWin32APIs.Replace(sFilePath, this.envWindows + "SYSTEM32", "%windir%\\System32", ref sFilePath, StringComparison.Ordinal) != 1)
									{
										if (cWin32APIs.Replace(sFilePath, this.envWindows, "%WINDIR%", ref sFilePath, StringComparison.Ordinal) != 1)
										{
											if (cWin32APIs.Replace(sFilePath, this.envWindows, "%SYSTEMROOT%", ref sFilePath, StringComparison.Ordinal) != 1)
											{
												// Common Program Files is tried before Program
												// Files; when it lies under Program Files, this
												// order lets the longer prefix win.
												if (cWin32APIs.Replace(sFilePath, this.envCommonProgramFiles, "%COMMONPROGRAMFILES%", ref sFilePath, StringComparison.Ordinal) != 1)
												{
													if (cWin32APIs.Replace(sFilePath, this.envProgramFiles, "%SystemDrive%\\Program Files", ref sFilePath, StringComparison.Ordinal) != 1)
													{
														// Drive-less form, for paths whose Program Files
														// part appears without "C:\".
														if (cWin32APIs.Replace(sFilePath, this.envProgramFilesNoDrive, "%PROGRAMFILES%", ref sFilePath, StringComparison.Ordinal) != 1)
														{
															if (this.isWinXp)
															{
																this.ExpandEnvVarReverseXP(ref sFilePath);
															}
															else
															{
																this.ExpandEnvVarReverseVista(ref sFilePath);
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads ignore.ini from a folder under the roaming application data folder. Every section
		/// except "general" (any case) names one path through IgnorePathname and IgnoreType. Any
		/// exception is logged and the load stops, keeping whatever entries were already added.
		/// </summary>
		private void LoadIgnorePaths()
		{
			try
			{
				string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\ElmeTro";
				string fileName = folderPath + "\\ignore.ini";
				string[] array = null;
				string text = string.Empty;
				// A missing file is logged and leaves the list empty, so useIgnorePath stays
				// false.
				if (!System.IO.File.Exists(fileName))
				{
					cGlobal.GlobalEnvironmentConfiguration.WriteToFile("Ignore file missing.");
					return;
				}
				cReadINI cReadINI = new cReadINI();
				cReadINI.FileName = fileName;
				text = cReadINI.GetSectionNames();
				if (!string.IsNullOrEmpty(text))
				{
					// new char[1] holds a single '\0', so the section name string is split on NUL
					// characters.
					array = text.Split(new char[1]);
					string[] array2 = array;
					for (int i = 0; i < array2.Length; i++)
					{
						string text2 = array2[i];
						if (text2.ToLower() != "general")
						{
							string text3;
							cReadINI.GetValue(text2, "IgnorePathname", out text3);
							// The token %TWODOLLARSIGN% in the INI text stands for a literal "$".
							text3 = text3.Replace("%TWODOLLARSIGN%", "$");
							string str;
							cReadINI.GetValue(text2, "IgnoreType", out str);
							// Sections with no IgnoreType are skipped entirely.
							if (!string.IsNullOrEmpty(str))
							{
								string item = string.Empty;
								// "relative" is resolved against the INI's folder, so
								// IgnorePathname "Cache" becomes "<folder>\Cache"; "semirelative"
								// is used as written. Any other type leaves item empty and adds
								// nothing.
								if (str == "relative")
								{
									item = folderPath + "\\" + text3;
								}
								else if (str == "semirelative")
								{
									item = text3;
								}
								if (!string.IsNullOrEmpty(item))
								{
									// The trailing backslash keeps "X\" from matching a sibling
									// such as "X2\".
									this.ignoreNamedPath.Add(item + "\\");
								}
							}
						}
					}
				}
				if (cReadINI != null)
				{
					cReadINI = null;
				}
				if (array != null)
				{
					array = null;
				}
			}
			catch (Exception ex)
			{
				cGlobal.GlobalEnvironmentConfiguration.WriteToFile("ENVManager Ignore Exception: " + ex.Message);
			}
		}

		/// <summary>
		/// Reverse of ValidateFilePath: turns placeholder text back into this machine's folder
		/// paths, stopping at the first step that returns 1.
		/// </summary>
		public void ValidateRegPath(ref string sFilePath)
		{
			// When the path contains the Start Menu, Cookies or Favorites form of %USERPROFILE%,
			// the || short-circuits before the general %USERPROFILE% replace, leaving those tokens
			// for the specific steps further down.
			if (sFilePath.Contains("%USERPROFILE%\\Start Menu") || sFilePath.Contains("%USERPROFILE%\\Cookies") || sFilePath.Contains("%USERPROFILE%\\Favorites") || cWin32APIs.Replace(sFilePath, "%USERPROFILE%", this.envUserProfile, ref sFilePath, StringComparison.Ordinal) != 1)
			{
				if (cWin32APIs.Replace(sFilePath, "%ALLUSERSPROFILE%\\Desktop", this.envCommonDesktopDirectory, ref sFilePath, StringComparison.Ordinal) != 1)
				{
					// %TEMP% resolves to the short temp form first; the environmentTempFolder step
					// near the end is reached only if this one did not return 1.
					if (cWin32APIs.Replace(sFilePath, "%TEMP%", this.shortTemp, ref sFilePath, StringComparison.Ordinal) != 1)
					{
						if (cWin32APIs.Replace(sFilePath, "%WINDIR%\\System32", this.envSystem, ref sFilePath, StringComparison.Ordinal) != 1)
						{
							if (cWin32APIs.Replace(sFilePath, this.envSystemRoot, "%SYSTEMROOT%", ref sFilePath, StringComparison.Ordinal) != 1)
							{
								// Lower-case %windir%\System32 maps to the Windows folder plus
								// "SYSTEM32", mirroring the matching step in ValidateFilePath.
								if (cWin32APIs.Replace(sFilePath, "%windir%\\System32", this.envWindows + "SYSTEM32", ref sFilePath, StringComparison.Ordinal) != 1)
								{
									if (cWin32APIs.Replace(sFilePath, "%SYSTEMROOT%", this.envWindows, ref sFilePath, StringComparison.Ordinal) != 1)
									{
										if (cWin32APIs.Replace(sFilePath, "%WINDIR%", this.envWindows, ref sFilePath, StringComparison.Ordinal) != 1)
										{
											if (cWin32APIs.Replace(sFilePath, "%SystemDrive%\\Program Files", this.envProgramFiles, ref sFilePath, StringComparison.Ordinal) != 1)
											{
												if (cWin32APIs.Replace(sFilePath, "%PROGRAMFILES%", this.envProgramFiles, ref sFilePath, StringComparison.Ordinal) != 1)
												{
													if (cWin32APIs.Replace(sFilePath, "%ALLUSERSPROFILE%\\Start Menu\\Programs\\Startup", this.envCommonStartup, ref sFilePath, StringComparison.Ordinal) != 1)
													{
														if (cWin32APIs.Replace(sFilePath, "%USERPROFILE%\\Start Menu", this.envUserStartMenu, ref sFilePath, StringComparison.Ordinal) != 1)
														{
															if (cWin32APIs.Replace(sFilePath, "%ALLUSERSPROFILE%\\Start Menu", this.envCommonStartMenu, ref sFilePath, StringComparison.Ordinal) != 1)
															{
																if (cWin32APIs.Replace(sFilePath, "%USERPROFILE%\\Cookies", this.envCookies, ref sFilePath, StringComparison.Ordinal) != 1)
																{
																	if (cWin32APIs.Replace(sFilePath, "%windir%", this.envWindows, ref sFilePath, StringComparison.Ordinal) != 1)
																	{
																		if (cWin32APIs.Replace(sFilePath, "%USERPROFILE%\\Favorites", this.envUserFavorites, ref sFilePath, StringComparison.Ordinal) != 1)
																		{
																			// The expanded profile form is resolved to
																			// envProfile before the bare %USERPROFILE% fallback
																			// below.
																			if (cWin32APIs.Replace(sFilePath, "%SYSTEMDRIVE%\\Users\\%USERNAME%", this.envProfile, ref sFilePath, StringComparison.Ordinal) != 1)
																			{
																				if (cWin32APIs.Replace(sFilePath, "%USERPROFILE%", this.envProfile, ref sFilePath, StringComparison.Ordinal) != 1)
																				{
																					if (cWin32APIs.Replace(sFilePath, "%TEMP%", this.environmentTempFolder, ref sFilePath, StringComparison.Ordinal) == 1)
																					{
																						cWin32APIs.Replace(sFilePath, "%TEMP%", this.environmentTempFolder + "\\Low", ref sFilePath, StringComparison.Ordinal);
																					}
																				}
																			}
																		}
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Placeholders are applied before slashes are converted, so a path written with "/" is
		/// matched against the backslash prefixes with its slashes unchanged.
		/// </summary>
		public string CheckForEnvVars(string sFilePath)
		{
			this.ReplaceKnownFolders(ref sFilePath);
			return sFilePath.Replace("/", "\\");
		}

		internal void ReplaceKnownFolders(ref string sFilePath)
		{
			// AppData and the temp forms come before envUserProfile and envProfile, because those
			// folders lie inside the profile and would otherwise get a less specific placeholder.
			if (cWin32APIs.Replace(sFilePath, this.envUserAppData, this.sUserAppDataReverse + "\\", ref sFilePath, StringComparison.Ordinal) != 1)
			{
				if (cWin32APIs.Replace(sFilePath, this.shortTemp, this.sUserTempFolderReverse + "\\", ref sFilePath, StringComparison.Ordinal) != 1)
				{
					if (cWin32APIs.Replace(sFilePath, this.envTemp, this.sUserTempFolderReverse + "\\", ref sFilePath, StringComparison.Ordinal) != 1)
					{
						if (cWin32APIs.Replace(sFilePath, this.envCommonDesktopDirectory, this.sCommonDesktopReverse + "\\", ref sFilePath, StringComparison.Ordinal) != 1)
						{
							if (cWin32APIs.Replace(sFilePath, this.envUserDesktopDirectory, this.sUserDesktopReverse + "\\", ref sFilePath, StringComparison.Ordinal) != 1)
							{
								if (cWin32APIs.Replace(sFilePath, this.envWindows, this.sWindowsReverse + "\\", ref sFilePath, StringComparison.Ordinal) != 1)
								{
									if (cWin32APIs.Replace(sFilePath, this.envCommonStartMenu, this.sCommonStartMenuReverse + "\\", ref sFilePath, StringComparison.Ordinal) != 1)
									{
										// The full Program Files path is tried before its
										// drive-less copy, so a path starting with the drive keeps
										// the whole prefix replaced.
										if (cWin32APIs.Replace(sFilePath, this.envProgramFiles, this.sProgramFilesReverse + "\\", ref sFilePath, StringComparison.Ordinal) != 1)
										{
											if (cWin32APIs.Replace(sFilePath, this.envProgramFilesNoDrive, this.sProgramFilesReverse + "\\", ref sFilePath, StringComparison.Ordinal) != 1)
											{
												if (cWin32APIs.Replace(sFilePath, this.envUserStartMenu, this.sUserStartMenuReverse + "\\", ref sFilePath, StringComparison.Ordinal) != 1)
												{
													if (cWin32APIs.Replace(sFilePath, this.envUserProfile, this.sUserProfileReverse + "\\", ref sFilePath, StringComparison.Ordinal) != 1)
													{
														if (cWin32APIs.Replace(sFilePath, this.envProfile, this.sProfileReverse + "\\", ref sFilePath, StringComparison.Ordinal) != 1)
														{
															// After the temp folder is replaced, "\Temp" is
															// tried first, and "\Local\Temp" only if that did
															// not return 1.
															if (cWin32APIs.Replace(sFilePath, this.environmentTempFolder, "%TEMP%\\", ref sFilePath, StringComparison.Ordinal) == 1)
															{
																if (cWin32APIs.Replace(sFilePath, "\\Temp", "%TEMP%", ref sFilePath, StringComparison.Ordinal) != 1)
																{
																	cWin32APIs.Replace(sFilePath, "\\Local\\Temp", "%LOCALAPPDATA%\\Temp", ref sFilePath, StringComparison.Ordinal);
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Second replace is attempted only when removing "%PUBLIC%\Libraries\Desktop" returned 1.
		/// </summary>
		public void ExpandEnvVarReverse(ref string sFilePath)
		{
			if (cWin32APIs.Replace(sFilePath, "%PUBLIC%\\Libraries\\Desktop", "", ref sFilePath, StringComparison.Ordinal) == 1)
			{
				cWin32APIs.Replace(sFilePath, "%WINDIR%\\SAFEBOOT\\CTRL_SET00\\SERVICES", "%WINDIR%\\LOGS\\CBS", ref sFilePath, StringComparison.Ordinal);
			}
		}
	}
}
