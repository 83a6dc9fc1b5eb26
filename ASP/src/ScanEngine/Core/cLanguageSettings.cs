using System.Drawing;

namespace ScanEngine.Core
{
    /// <summary>
    /// One language the program offers: its menu caption and flag, its INI file, the
    /// identifiers stored in the settings, and the font size used where its text runs long.
    /// </summary>
    public class cLanguageSettings
    {
        /// <summary>
        /// sFullName reads "XX - Name (Region)"; the lower-case code before " - " is NameAbbv.
        /// </summary>
        public cLanguageSettings(string sDisplayName, string sLanguageName, string sFullName, string sNativeName, string sTranslatedBy, int iReduceFontSize, cEnums.LanguageIdentifier eLangIdentifier, Image oFlagImage, string sCountryCode, cEnums.LanguageIdentifierMain eLangId)
        {
            DisplayName = sDisplayName;
            LanguageName = sLanguageName;
            FullName = sFullName;
            NativeName = sNativeName;
            TranslatedBy = sTranslatedBy;
            ReduceFontSize = iReduceFontSize;
            LangIdentifier = eLangIdentifier;
            FlagImage = oFlagImage;
            CountryCode = sCountryCode;
            LangId = (int)eLangId;
            int iDash = sFullName.IndexOf(" - ");
            NameAbbv = (iDash < 0 ? sFullName : sFullName.Substring(0, iDash)).Trim().ToLower();
            StoreID = string.Empty;
        }

        public string DisplayName { get; private set; }
        public string LanguageName { get; private set; }
        public string FullName { get; private set; }
        public string NativeName { get; private set; }
        public string TranslatedBy { get; private set; }
        public string CountryCode { get; private set; }
        public string NameAbbv { get; private set; }
        public int ReduceFontSize { get; private set; }
        public cEnums.LanguageIdentifier LangIdentifier { get; private set; }
        public int LangId { get; private set; }
        public Image FlagImage { get; private set; }
        public string StoreID { get; set; }

        public Image ImageFlag
        {
            get { return FlagImage; }
        }

        /// <summary>
        /// The language's own INI file under the INI folder, as RCP.INI is named.
        /// </summary>
        public string IniName
        {
            get { return LanguageName + ".INI"; }
        }
    }
}
