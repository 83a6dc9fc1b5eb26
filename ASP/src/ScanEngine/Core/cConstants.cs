namespace ScanEngine.Core
{
    /// <summary>
    /// Registry value names, language code and command-line switches the settings write for the
    /// startup entries.
    /// </summary>
    public static class ScanConstants
    {
        /// <summary>Lower-case name of the language value under cGlobal.RegistryPath.</summary>
        public const string LANGUAGE_PREF = "languagecode";
        /// <summary>cLanguageSettings.NameAbbv of English.</summary>
        public const string LANGUAGE_ENGLISH = "en";
        public const string SILENT_STARTUP_PARAM = "/min";
        public const string CHKSTARTUP_PARAM = "/chkstartup";
        public const string SILENT_STARTUP_CLEAN_PARAM = "/autoclean";
        public const string SILENT_STARTUP_SUFFIX_CLEAN_PARAM = "/autoclean";
        public const string PARAM_VALUE_CHKSTARTUP_SHOWDIALOG = "1";
        public const string UPDATE_PARAM = " /update";
    }

    /// <summary>
    /// The ignore-list database: file and table share one name.
    /// </summary>
    public static class Source
    {
        public const string SCF_IGNORE = "IgnoreList";
        /// <summary>Clears the scan-result cache kept beside the ignore list.</summary>
        public const string CACHED_SIGNATURES = "DROP TABLE IF EXISTS CachedSignatures;";
    }

    /// <summary>
    /// The language ids other code versions compare with cLanguageSettings.LangIdentifier.
    /// </summary>
    public static class LanguageManager
    {
        public static class ELangID
        {
            public const cEnums.LanguageIdentifier ENGLISH = cEnums.LanguageIdentifier.ASO_LANG_ENGLISH;
        }
    }

    /// <summary>
    /// The product flavours whose resource library CommonUtils loads.
    /// </summary>
    public enum eProgType
    {
        basic,
        bitdefender,
        cockatoo,
        drweb,
        kaspersky,
    }

    public static class cScanDefs
    {
        public static eProgType PF_Type = eProgType.basic;
    }
}

/// <summary>
/// The folder tokens OleDbFunction.AccessEnvironmentVar writes; the canonical forms are those of
/// cFileCacheManager (%USERPROFILE%, %PROGRAMFILES% without the drive).
/// </summary>
public static class sFileManageConstant
{
    /// <summary>Lower case, as it is matched after the path is lower-cased.</summary>
    public const string MyUsers = "%myusers%";
}

public static class sFileConstantValue
{
    public const string USERPROFILE = "%USERPROFILE%";
}

public static class sXManageConstant
{
    public const string MYDRIVE = "%PROGRAMFILES%";
}
