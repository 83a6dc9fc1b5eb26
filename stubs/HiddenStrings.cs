// Stand-in for the missing hidden-string classes (the text the code hides is not in the repo).
// HiddenStrings returns a stable token made from the number ("s" + n) or, for a named hidden
// field, from its name; it never yields the hidden text. The other names hand on to it.

public static class HiddenStrings
{
	public static string Get(int n) { return "s" + n; }
}

public static class StringDecryptor
{
	public static string Get(int n) { return HiddenStrings.Get(n); }
	public static string Decrypt(int n) { return HiddenStrings.Get(n); }
}

public static class StringDecoder
{
	public static string Decode(int n) { return HiddenStrings.Get(n); }
}

public static class StringTable
{
	public static string Get(int n) { return HiddenStrings.Get(n); }
}

public static class StringResolver
{
	public static class StringTable
	{
		public static string Get(int n) { return HiddenStrings.Get(n); }
	}
}

/// <summary>Named hidden strings: the token is the field's own name.</summary>
public static class ObfuscatedStrings
{
	public static class StartupManagercLogger
	{
		public static readonly string Backslash = "Backslash";
		public static readonly string Colon = "Colon";
		public static readonly string Dot = "Dot";
	}
}

/// <summary>Hidden notifier strings: each field holds its own name, which DecryptEx hands back.</summary>
public static class PublicDeclarations
{
	public static readonly string CannotDelete_NotifierIni = "CannotDelete_NotifierIni", CreateIni = "CreateIni",
		RegNotifier_DaysLimit = "RegNotifier_DaysLimit", notifier_ASOSPBaseUID = "notifier_ASOSPBaseUID",
		notifier_AccessControlDate = "notifier_AccessControlDate", notifier_AccessControlHistory = "notifier_AccessControlHistory",
		notifier_MFHistory = "notifier_MFHistory", notifier_NotifierName = "notifier_NotifierName",
		notifier_SessionHistory = "notifier_SessionHistory", notifier_baseuid = "notifier_baseuid",
		notifier_clientid = "notifier_clientid", notifier_databaseVersion = "notifier_databaseVersion",
		notifier_daystocollect = "notifier_daystocollect", notifier_detectionEnginversion = "notifier_detectionEnginversion",
		notifier_eventtriggername = "notifier_eventtriggername", notifier_gaid = "notifier_gaid",
		notifier_hardwarehash = "notifier_hardwarehash", notifier_iniSetionName = "notifier_iniSetionName",
		notifier_isexpired = "notifier_isexpired", notifier_isregistered = "notifier_isregistered",
		notifier_lang = "notifier_lang", notifier_normalutype = "notifier_normalutype",
		notifier_notifierini = "notifier_notifierini", notifier_notifierop = "notifier_notifierop",
		notifier_op = "notifier_op", notifier_scanengineVersion = "notifier_scanengineVersion",
		notifier_size = "notifier_size", notifier_speedtestresult = "notifier_speedtestresult",
		notifier_uninstallerversion = "notifier_uninstallerversion", notifier_userid = "notifier_userid",
		notifier_userkey = "notifier_userkey", notifier_utype = "notifier_utype", notifier_version = "notifier_version";
}

public static class Crypto
{
	public static string DecryptEx(string sName, bool bUnused) { return sName; }
}

namespace ScanEngine
{
	public static class cRes
	{
		public static string GetString(int n) { return HiddenStrings.Get(n); }
	}
}

namespace O3mLK1QO5VJY2k2Laah
{
	public static class v5LKrTQJ2vlfmUtIOMa
	{
		public static readonly string e5sQ6nXWBW = "e5sQ6nXWBW", CC3QEd54Yo = "CC3QEd54Yo", dxYQsEweV1 = "dxYQsEweV1",
			mEqQ0jVFL1 = "mEqQ0jVFL1", QkoQcwRNsq = "QkoQcwRNsq";
	}
}

namespace QSWFnGOjBFrQjiIExa6l
{
	/// <summary>The anti-tamper hook: there is nothing to check here, so it does nothing.</summary>
	public static class wNX6XROjAHZToBA2Y9Ch
	{
		public static void UPbOgXZSkUw() { }
	}
}

namespace SystemProtector
{
	/// <summary>Resource strings and update-INI key names: each property returns its own name.</summary>
	public static class Resource1
	{
		public static string SP_PhoneNoSubscription { get { return "SP_PhoneNoSubscription"; } }
		public static string SP_UploadNumber { get { return "SP_UploadNumber"; } }
		public static string SP_chrForwardSlash { get { return "/"; } }
		public static string SP_str_CheckDownloadedUpdateException { get { return "SP_str_CheckDownloadedUpdateException"; } }
		public static string SP_str_DnldInProgress { get { return "SP_str_DnldInProgress"; } }
		public static string SP_str_Dnld_Aborted { get { return "SP_str_Dnld_Aborted"; } }
		public static string SP_str_Dnld_CheckInternetConnection_Msg { get { return "SP_str_Dnld_CheckInternetConnection_Msg"; } }
		public static string SP_str_Dnld_Completed { get { return "SP_str_Dnld_Completed"; } }
		public static string SP_str_Dnld_DownloadPercent { get { return "SP_str_Dnld_DownloadPercent"; } }
		public static string SP_str_Dnld_Downloading { get { return "SP_str_Dnld_Downloading"; } }
		public static string SP_str_Dnld_Failed { get { return "SP_str_Dnld_Failed"; } }
		public static string SP_str_Dnld_Finished { get { return "SP_str_Dnld_Finished"; } }
		public static string SP_str_Dnld_RetryingDownload { get { return "SP_str_Dnld_RetryingDownload"; } }
		public static string SP_str_DownloadFailed_LowDiskSpace { get { return "SP_str_DownloadFailed_LowDiskSpace"; } }
		public static string SP_str_DownloadFileException { get { return "SP_str_DownloadFileException"; } }
		public static string SP_str_DownloadUpdatesException { get { return "SP_str_DownloadUpdatesException"; } }
		public static string SP_str_Eng { get { return "SP_str_Eng"; } }
		public static string SP_str_GetDetailsFromINIException { get { return "SP_str_GetDetailsFromINIException"; } }
		public static string SP_str_GetServerTypeFromXMLException { get { return "SP_str_GetServerTypeFromXMLException"; } }
		public static string SP_str_IntallFailed { get { return "SP_str_IntallFailed"; } }
		public static string SP_str_RandomURL { get { return "SP_str_RandomURL"; } }
		public static string SP_str_RetryingCountNo { get { return "SP_str_RetryingCountNo"; } }
		public static string SP_str_RetryingServerNo { get { return "SP_str_RetryingServerNo"; } }
		public static string SP_str_StartDownloadUpdatesException { get { return "SP_str_StartDownloadUpdatesException"; } }
		public static string SP_str_UpdateFilesize { get { return "SP_str_UpdateFilesize"; } }
		public static string SP_str_UpdateTelephonenoException { get { return "SP_str_UpdateTelephonenoException"; } }
		public static string SP_str_Updateexe { get { return "SP_str_Updateexe"; } }
		public static string SP_str_UselUpdateSHA { get { return "SP_str_UselUpdateSHA"; } }
		public static string SP_str_UselUpdateURL { get { return "SP_str_UselUpdateURL"; } }
		public static string SP_str_UselUpdateURL1 { get { return "SP_str_UselUpdateURL1"; } }
		public static string SP_str_UselUpdateURL2 { get { return "SP_str_UselUpdateURL2"; } }
		public static string SP_str_UselUpdateURL3 { get { return "SP_str_UselUpdateURL3"; } }
		public static string SP_str_VirusDBVersion { get { return "SP_str_VirusDBVersion"; } }
	}
}
