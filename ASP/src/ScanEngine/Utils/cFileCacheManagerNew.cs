using System;
using System.Text.RegularExpressions;

namespace ScanEngine.Utils
{
	public class cFileCacheManagerNew
	{
        public bool bIsXP()
        {
            // Major version 5 covers NT 5.x (XP/2003) and earlier, and 6 starts at Vista, so any
            // later Windows takes the second chain.
            return (Environment.OSVersion.Version.Major <= 5);
        }

        public string checkEnvironmentVar(string val)
        {
            string sTemp = string.Empty;
            string tempname = string.Empty;
            try
            {
            	// sTemp keeps the untrimmed input, so the emptiness test below uses it; an input
            	// of only spaces still goes through the chain and comes out empty after Trim.
            	sTemp = val;
				// When val is null this throws inside the try, so the method logs the error and
				// returns string.Empty, the initial tempname.
				tempname = val.ToLower().Trim();
				if(sTemp != ""){
								
					#region XP
					
					if (bIsXP()) {
			    		// Order matters: rProgramDataExpanded runs before rProgramData, and
			    		// rWinDir runs last so %windir% and %systemroot% become c:\windows only
			    		// after the other tokens are expanded.
			    		tempname = rXPVar1_XP.Replace(tempname, XPVAR1); tempname = rXPVar4_XP.Replace(tempname, XPVAR4); tempname = rAppData_XP.Replace(tempname, APPDATA); tempname = rXPVar2_XP.Replace(tempname, XPVAR2); tempname = rAppDataExpanded_XP.Replace(tempname, APPDATAEXPANDED); tempname = rUserProfileExpanded_XP.Replace(tempname, USERPROFILEEXPANDED_XP); tempname = rProgramDataExpanded.Replace(tempname, PROGRAMDATA); tempname = rProgramData.Replace(tempname, PROGRAMDATA); tempname = rCommonProgramFiles.Replace(tempname, COMMONPROGRAMFILES); tempname = rXPVar3_XP.Replace(tempname, XPVAR3); tempname = rAppDataLocal_XP.Replace(tempname, LOCALAPPDATA); tempname = rEnvVar_XP.Replace(tempname, ENVVAR); tempname = rAppDataLocalExpanded_XP.Replace(tempname, LOCALAPPDATAEXPANDED); tempname = rWindirExpanded_XP.Replace(tempname, WINDIREXPANDED_XP); tempname = rUserProfile_XP.Replace(tempname, USERPROFILE); tempname = rProgramFilesX86Expanded_XP.Replace(tempname, PROGRAMFILESX86); tempname = rUserProfile_XP.Replace(tempname, USERPROFILE); tempname = rWinDir.Replace(tempname, SYSPATH); 
			    	} 
			    	#endregion
			    	#region Win7
			    	else {
			    		tempname = rAppData.Replace(tempname, APPDATA); tempname = rAppDataExpanded.Replace(tempname, APPDATAEXPANDED); tempname = rProgramDataExpanded.Replace(tempname, PROGRAMDATA); tempname = rProgramData.Replace(tempname, PROGRAMDATA); tempname = rCommonProgramFiles.Replace(tempname, COMMONPROGRAMFILES); tempname = rAppDataLocal.Replace(tempname, LOCALAPPDATA); tempname = rEnvVar.Replace(tempname, ENVVAR); tempname = rAppDataLocalExpanded.Replace(tempname, LOCALAPPDATAEXPANDED); tempname = rWindirExpanded.Replace(tempname, WINDIREXPANDED); tempname = rUserProfileExpanded.Replace(tempname, USERPROFILEEXPANDED); tempname = rUserProfile.Replace(tempname, USERPROFILE); tempname = rProgramFilesX86.Replace(tempname, PROGRAMFILES); tempname = rProgramFilesX86Expanded.Replace(tempname, PROGRAMFILESX86); tempname = rUserProfile.Replace(tempname, USERPROFILE); tempname = rWinDir.Replace(tempname, SYSPATH);
			    	} 
			    	#endregion
			    } else {
			    	// Only an exactly empty input reaches this branch, and it is returned
			    	// unchanged.
			    	tempname = sTemp;
			    }
				// The slash conversion runs after the regexes, so any pattern that must catch a
				// forward-slash spelling has to list that spelling itself.
				tempname = tempname.Replace("/", @"\");			
			} catch (Exception ex) { cGlobal.appErrorLog.WriteToFile("Environment var func: " + ex.Message); }
			// If a regex step throws, the value reached so far is returned, already lowercased and
			// trimmed but only partly replaced.
			return tempname;
        }

		public string ReplaceConstants(string val)
        {
        	// Unlike checkEnvironmentVar, ToLower is called outside the try, so a null val throws
        	// to the caller instead of being logged.
        	string sTemp = val;
            string tempname = val.ToLower().Trim();
            try
            {
				if(sTemp != ""){
					// This runs first so that "c:/program files (x86)" spellings are also reduced
					// to the one PROGRAMFILES prefix.
					tempname = rProgramFilesX86Repl.Replace(tempname, PROGRAMFILES);
					tempname = rUserProfileRepl.Replace(tempname, USERPROFILE + @"\");
					// %systemdrive% becomes c: and %systemroot% becomes c:\windows, so the checks for
					// explorer.exe and odbcconf.exe that follow also see the expanded form.
					tempname = rSysPath.Replace(tempname, @"c:");
					tempname = rSysPathExp.Replace(tempname, SYSTEMROOT);
					tempname = rWinExplorer.Replace(tempname, WIN_EXPLORER);
					// Plain, (x86) and %programfiles% forms of the iexplore.exe path all end up as
					// "c:\program files (x86)\internet explorer\iexplore.exe"; because this runs
					// first, the two %programfiles% rules below no longer see that path.
					tempname = rIExplore.Replace(tempname, IEXPLOREPATH + @"\internet explorer\iexplore.exe");
					tempname = rInternetExplorerNRepl.Replace(tempname, IEXPLOREPATH);
					tempname = rInternetExplorerN1Repl.Replace(tempname, IEXPLOREPATH);
					// The three odbcconf rules cover the backslash, mixed-slash and winnt
					// spellings, because slashes are not converted until after the chain.
					tempname = rodbcconfRepl.Replace(tempname, ODBCCONFPATH);
					tempname = rodbcconfRepl1.Replace(tempname, ODBCCONFPATH);
					tempname = rodbcconfRepl2.Replace(tempname, ODBCCONFPATH);
					tempname = rPathRepl1.Replace(tempname, REPLPATH1);
					tempname = rPathRepl2.Replace(tempname, REPLPATH2);
					tempname = rPathRepl3.Replace(tempname, REPLPATH3);
					tempname = rPathRepl4.Replace(tempname, REPLPATH4);
					// The syswow64 paths do not contain the plain "c:\windows\odbcconf.exe" text,
					// so the rules above leave them for these three.
					tempname = rodbcconfCRepl.Replace(tempname, ODBCCONFWOW64PATH);
					tempname = rodbcconfCRepl1.Replace(tempname, ODBCCONFWOW64PATH);
					tempname = rodbcconfCRepl2.Replace(tempname, ODBCCONFWOW64PATH);
					tempname = rPathRepl5.Replace(tempname, REPLPATH5);
					tempname = rPathRepl6.Replace(tempname, REPLPATH6);
					tempname = rPathRepl7.Replace(tempname, REPLPATH7);
					tempname = rPathRepl8.Replace(tempname, REPLPATH8);
					tempname = rPathRepl9.Replace(tempname, REPLPATH9);
					tempname = rEdgeRunner.Replace(tempname, EDGERUNNERPATH);
				} else {
					tempname = sTemp;
			    }
				// For example, "c:\windows/odbcconf.exe" has already been matched by
				// rodbcconfRepl1; this step turns other mixed separators, such as "c:\program
				// files (x86)/app/x.exe", into backslashes.
				tempname = tempname.Replace("/", @"\");
			} catch (Exception ex) { cGlobal.appErrorLog.WriteToFile(": " + ex.Message); }
			return tempname;
        }

	#region Regex objects
			/// <summary>
			/// Inputs are lowercased before matching, so IgnoreCase only matters for callers that
			/// use these patterns directly. The _XP fields have the same patterns as their twins
			/// without the suffix and differ only in which chain uses them.
			/// </summary>
			private Regex rAppDataExpanded = new Regex(@"%applicationdata%", RegexOptions.IgnoreCase);
			private Regex rAppDataExpanded_XP = new Regex(@"%applicationdata%", RegexOptions.IgnoreCase);
			private Regex rAppData = new Regex(@"%appdata%", RegexOptions.IgnoreCase);
			private Regex rAppData_XP = new Regex(@"%appdata%", RegexOptions.IgnoreCase);
			private Regex rProgramData = new Regex(@"%allusersprofile%|%programdata%", RegexOptions.IgnoreCase);
			private Regex rCommonProgramFiles = new Regex(@"%commonprogramfiles%", RegexOptions.IgnoreCase);
			private Regex rWinDir = new Regex(@"%windir%|%systemroot%", RegexOptions.IgnoreCase);
			private Regex rUserProfile_XP = new Regex(@"<userprofile>|%userprofile%", RegexOptions.IgnoreCase);
			private Regex rUserProfile = new Regex(@"<userprofile>|%userprofile%", RegexOptions.IgnoreCase);
			private Regex rXPVar1_XP = new Regex(string.Empty, RegexOptions.IgnoreCase);
			private Regex rAppDataLocal_XP = new Regex(@"%local_appdata%|%localsettings%", RegexOptions.IgnoreCase);
			private Regex rAppDataLocal = new Regex(@"%local_appdata%|%localsettings%", RegexOptions.IgnoreCase);
			private Regex rWindirExpanded_XP = new Regex(@"%windowsdir%|%winnt%", RegexOptions.IgnoreCase);
			private Regex rAppDataLocalExpanded = new Regex(@"%localapplication_data%", RegexOptions.IgnoreCase);
			private Regex rAppDataLocalExpanded_XP = new Regex(@"%localapplication_data%", RegexOptions.IgnoreCase);
			private Regex rProgramFilesX86Expanded_XP = new Regex(@"%programfilesx86%|%program_files_x86%", RegexOptions.IgnoreCase);
			private Regex rProgramFilesX86Expanded = new Regex(@"%programfilesx86%|%program_files_x86%", RegexOptions.IgnoreCase);
			/// <summary>
			/// The parentheses are escaped so that "%programfiles(x86)%" is matched literally
			/// rather than as a regex group.
			/// </summary>
			private Regex rProgramFilesX86 = new Regex(@"%programfiles\(x86\)%|%programf~1%", RegexOptions.IgnoreCase);
			private Regex rUserProfileExpanded_XP = new Regex(@"<user_profile>|%user_profile%", RegexOptions.IgnoreCase);
			private Regex rProgramDataExpanded = new Regex(@"%allusersapplicationdata%", RegexOptions.IgnoreCase);
			private Regex rXPVar2_XP = new Regex(string.Empty, RegexOptions.IgnoreCase);
			private Regex rXPVar3_XP = new Regex(string.Empty, RegexOptions.IgnoreCase);
			private Regex rXPVar4_XP = new Regex(string.Empty, RegexOptions.IgnoreCase);
			private Regex rEnvVar_XP = new Regex(string.Empty, RegexOptions.IgnoreCase);
			private Regex rEnvVar = new Regex(string.Empty, RegexOptions.IgnoreCase);
			private Regex rUserProfileExpanded = new Regex(@"<user_profile>|%user_profile%", RegexOptions.IgnoreCase);
			private Regex rWindirExpanded = new Regex(@"%windowsdir%|%winnt%", RegexOptions.IgnoreCase);
	
			private Regex rUserProfileRepl = new Regex(@"c:\\users\\.*?\\", RegexOptions.IgnoreCase);
			private Regex rSysPath = new Regex(@"%systemdrive%", RegexOptions.IgnoreCase);
			private Regex rSysPathExp = new Regex(@"%systemroot%", RegexOptions.IgnoreCase);
			/// <summary>
			/// The optional group accepts "c:\program files" with or without " (x86)", and the
			/// alternation also accepts the unexpanded %programfiles% token.
			/// </summary>
			private Regex rIExplore = new Regex(@"(?:c:\\program files(?: \(x86\))?|%programfiles%)\\internet explorer\\iexplore\.exe", RegexOptions.IgnoreCase);
			private Regex rInternetExplorerNRepl = new Regex(@"%programfiles%\\internet explorer\\", RegexOptions.IgnoreCase);
			private Regex rInternetExplorerN1Repl = new Regex(@"%programfiles%/internet explorer/", RegexOptions.IgnoreCase);
			private Regex rodbcconfRepl = new Regex(@"c:\\windows\\odbcconf\.exe", RegexOptions.IgnoreCase);
			private Regex rodbcconfRepl1 = new Regex(@"c:\\windows/odbcconf\.exe", RegexOptions.IgnoreCase);
			private Regex rodbcconfRepl2 = new Regex(@"c:\\winnt\\odbcconf\.exe", RegexOptions.IgnoreCase);
			private Regex rPathRepl1 = new Regex(string.Empty, RegexOptions.IgnoreCase);
			private Regex rPathRepl2 = new Regex(string.Empty, RegexOptions.IgnoreCase);
			private Regex rPathRepl3 = new Regex(string.Empty, RegexOptions.IgnoreCase);
			private Regex rPathRepl4 = new Regex(string.Empty, RegexOptions.IgnoreCase);
			private Regex rodbcconfCRepl = new Regex(@"c:\\windows\\syswow64\\odbcconf\.exe", RegexOptions.IgnoreCase);
			private Regex rodbcconfCRepl1 = new Regex(@"c:\\windows/syswow64/odbcconf\.exe", RegexOptions.IgnoreCase);
			private Regex rodbcconfCRepl2 = new Regex(@"c:\\winnt\\syswow64\\odbcconf\.exe", RegexOptions.IgnoreCase);
			private Regex rPathRepl5 = new Regex(string.Empty, RegexOptions.IgnoreCase);
			private Regex rPathRepl6 = new Regex(string.Empty, RegexOptions.IgnoreCase);
			private Regex rPathRepl7 = new Regex(string.Empty, RegexOptions.IgnoreCase);
			private Regex rPathRepl8 = new Regex(string.Empty, RegexOptions.IgnoreCase);
			private Regex rPathRepl9 = new Regex(string.Empty, RegexOptions.IgnoreCase);
			/// <summary>
			/// The ^ anchor limits this to a string that starts with explorer.exe; "\explorer.exe"
			/// and "c:\windows\explorer.exe" both become WIN_EXPLORER, but an explorer.exe deeper
			/// in a path or argument is not touched.
			/// </summary>
			private Regex rWinExplorer = new Regex(@"^(?:c:\\windows)?\\explorer\.exe", RegexOptions.IgnoreCase);
			private Regex rProgramFilesX86Repl = new Regex(@"c:\\program files \(x86\)|c:\\program files \(x86\)\\|c:/program files \(x86\)|c:/program files \(x86\)/", RegexOptions.IgnoreCase);
			private Regex rEdgeRunner = new Regex(@"c:\\windows\\system32\\edgerunner\.exe", RegexOptions.IgnoreCase);
			#endregion
			
		#region Strings
			/// <summary>
			/// Paths keep a literal %user% in place of the account folder name, the same form
			/// rUserProfileRepl produces, so expanded tokens and real user paths meet in one form.
			/// </summary>
			string APPDATAEXPANDED = @"c:\users\%user%\appdata\roaming";
			string APPDATA = @"c:\users\%user%\appdata\roaming";
			string PROGRAMDATA = @"c:\programdata";
			string COMMONPROGRAMFILES = @"C:\Program Files\Common Files";
			string SYSPATH = @"c:\windows";
			string USERPROFILE = @"c:\users\%user%";
			string XPVAR1 = string.Empty;
			string LOCALAPPDATA = @"c:\users\%user%\appdata\local";
			string WINDIREXPANDED_XP = @"c:\windows";
			string LOCALAPPDATAEXPANDED = @"c:\users\%user%\appdata\local";
			/// <summary>
			/// PROGRAMFILESX86 and PROGRAMFILES hold the same x86 folder, so %programfiles(x86)%,
			/// %programfilesx86% and a real "c:\program files (x86)" prefix all give one result.
			/// </summary>
			string PROGRAMFILESX86 = @"c:\program files (x86)";
			string PROGRAMFILES = @"c:\program files (x86)";
			string USERPROFILEEXPANDED_XP = @"c:\users\%user%";
			string BASEPATH = @"c:\localshared";
			string XPVAR2 = string.Empty;
			string XPVAR3 = string.Empty;
			string XPVAR4 = string.Empty;
			string ENVVAR = string.Empty;
			string USERPROFILEEXPANDED = @"c:\users\%user%";
			string WINDIREXPANDED = @"c:\windows";
			string SYSTEMROOT = @"c:\windows";
			string WIN_EXPLORER = @"c:\windows\explorer.exe";
			/// <summary>
			/// rIExplore appends "\internet explorer\iexplore.exe" to this; the two
			/// %programfiles%\internet explorer\ rules insert it as it stands.
			/// </summary>
			string IEXPLOREPATH = @"c:\program files (x86)";
			string ODBCCONFPATH = @"c:\windows\odbcconf.exe";
			string REPLPATH1 = string.Empty;
			string REPLPATH2 = string.Empty;
			string REPLPATH3 = string.Empty;
			string REPLPATH4 = string.Empty;
			string ODBCCONFWOW64PATH = @"c:\windows\syswow64\odbcconf.exe";
			string REPLPATH5 = string.Empty;
			string REPLPATH6 = string.Empty;
			string REPLPATH7 = string.Empty;
			string REPLPATH8 = string.Empty;
			string REPLPATH9 = string.Empty;
			string EDGERUNNERPATH = @"c:\windows\system32\edgerunner.exe";
		#endregion
	}
}
