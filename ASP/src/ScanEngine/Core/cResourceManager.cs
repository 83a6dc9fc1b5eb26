/*
 * Loads display strings from an INI into the shared cGlobal.lRCDic1 dictionary, returns them by
 * key with placeholders filled in, and builds per-language INI copies. A constructor picks the
 * source INI. LoadStringsFromIni merges its sections into lRCDic1 and sets the phone entries from
 * the registry. LoadString and LoadString_Offer read from that dictionary, so loading must run
 * before any lookup. The CreateOtherLanguage and AddMissingString methods take the keys of one
 * section of the source INI, look each key up in every file under INI\lang, and write the values
 * found into a copied file or the same language file.
 */
#define TRACE
using System;
using System.Collections.Generic;

using System.IO;
using System.Windows.Forms;
using System.Linq;
using ScanEngine.Utils;


namespace ScanEngine.Core
{
    /// <summary>
    /// Resource Manager Class
    /// This class is responsible for loading the strings from INI and access them directly
    /// </summary>
    #region *  R E S O U R C E   M A N A G E R   C L A S S  *

    public class cResourceManager
    {

        #region *   V A R I A B L E S   *
        #endregion


        /// <summary>
        /// Helper used only to log caught exceptions through WriteToFile.
        /// </summary>
        private CUtils gUtils;
        /// <summary>
        /// Source INI chosen by the constructor; the load, create and write methods read its
        /// sections.
        /// </summary>
        private cIniFile iniFile;

        /// <summary>
        /// Static, so every instance shares it, and each ShiftString call adds to what earlier
        /// calls loaded.
        /// </summary>
        private static Dictionary<string, string> xordiclist = new Dictionary<string, string>();


        #region *   C O N S T R U C T O R   *
        /// <summary>
        /// Default Constructor
        /// This constructor creates an instance of cIniFile class for the default INI
        /// </summary>
        public cResourceManager()
        {
            //Initialize the INI object
            gUtils = new CUtils();
            // Paths are built from the executable's folder, so the INI subfolder must sit beside
            // the program.
            string iniPath = Path.Combine(Application.StartupPath, "INI");
            iniFile = new cIniFile(Path.Combine(iniPath, "RCP.INI"));
        }


        /// <summary>
        /// User defined constructor to be overloaded.
        /// This constructor creates an instance of cIniFile class for the given LanguageSettings instance
        /// </summary>
        public cResourceManager(cLanguageSettings oLanguageSettings)
        {
            //Initialize the INI object
            gUtils = new CUtils();
            string iniPath = Path.Combine(Application.StartupPath, "INI");
            // The file name comes from the language settings, so each language loads its own
            // string file.
            iniFile = new cIniFile(Path.Combine(iniPath, oLanguageSettings.IniName));
        }
        #endregion *   C O N S T R U C T O R   *


        #region *   F U N C T I O N S   *

        public void ShiftString()
        {
            // This local reader shadows the field and opens PB.INI in the startup folder itself,
            // not in the INI subfolder.
            cIniFile iniFile = new cIniFile(Path.Combine(Application.StartupPath, "PB.INI"));
            string[] sectionList = iniFile.GetSectionNames();

            foreach (string section in sectionList)
            {
                // The first value wins for keys repeated within a section, and a key already
                // in xordiclist keeps its earlier value.
                xordiclist = xordiclist.Union(iniFile.GetSectionValuesAsList(section).Select(x => x).GroupBy(x => x.Key).Select(y => y.First()).ToDictionary(item => item.Key, item => item.Value)).GroupBy(x => x.Key).ToDictionary(y => y.Key, y => y.First().Value);

            }
        }


        /// <summary>
        /// This function reads all ini keys and adds to the gloobal.lRCDic1 dictionary.
        /// </summary>
        public bool LoadStringsFromIni()
        {
            try
            {
                // An exception while reading the section names is caught by the outer try, so
                // nothing is loaded and only a log line is written.
                string[] sectionList = iniFile.GetSectionNames();

                foreach (string section in sectionList)
                {
                    //This line does the following
                    //1) Combine two dictionaries
                    //2) Handle the duplicate entry in case the ini key is already present
                    //3) Creates a new dictionary by converting the resultant Enumerable collection using ToDictionary

                    try
                    {
                        // Merges this section into lRCDic1 with keys upper-cased. A key seen
                        // before in any case, in an earlier section or earlier in this one, keeps
                        // its first value.
                        cGlobal.lRCDic1 = cGlobal.lRCDic1
                        .Concat(iniFile.GetSectionValuesAsList(section))
                        .GroupBy(x => x.Key.ToUpper())
                        .ToDictionary(y => y.Key, y => y.First().Value);

                    }
                    catch (Exception e1)
                    {
                        // Catching per section lets one bad section be logged while the remaining
                        // sections still load.
                        gUtils.WriteToFile(string.Format("Error Loading String: {0}", e1.Message));
                    }

                }


                // This default number is read first and is kept unless one of the language checks
                // below replaces it.
                string phoneNo = cGlobal.ReadRegistryKeyFromRCP("CS2652", string.Empty).ToString();

                // Both checks run in turn, but the abbreviation holds only one value, so at most
                // one of them replaces the number.
                if (cGlobal.oScanSettings.CurrentLangSettings.NameAbbv == "POR")
                {
                    phoneNo = cGlobal.ReadRegistryKeyFromRCP("CS126572", string.Empty).ToString();
                }

                if (cGlobal.oScanSettings.CurrentLangSettings.NameAbbv == "SPA")
                {
                    phoneNo = cGlobal.ReadRegistryKeyFromRCP("CS12344", string.Empty).ToString();
                }


                // The phone entries change only when a number was found and the loaded strings
                // already contain HELPLINE_NUMBER, so this code never creates that key.
                if (!string.IsNullOrEmpty(phoneNo) && cGlobal.lRCDic1.ContainsKey("HELPLINE_NUMBER"))
                {
                    cGlobal.lRCDic1["HELPLINE_NUMBER"] = "1 0 0 %HELPLINE_NUMBER1% " + phoneNo;
                    // USERPHONENO is set or added with the bare number, and LoadString substitutes
                    // it into strings that mention it.
                    cGlobal.lRCDic1["USERPHONENO"] = phoneNo;
                }
            }
            catch (Exception e)
            {
                gUtils.WriteToFile(string.Format("Error Loading String: {0}", e.Message));
            }

            // Errors are logged and swallowed, so callers always get true, even when no strings
            // were loaded.
            return true;
        }


        /// <summary>
        /// Static variant that applies the default registry number to the loaded strings without
        /// the language checks and returns the number, as an empty string when none is stored.
        /// </summary>
        public static String SetPhoneNo()
        {
            object phoneNo = cGlobal.ReadRegistryKeyFromRCP("CS2652", string.Empty);

            // Convert.ToString turns a null registry result into an empty string, so sPhoneNo is
            // never null.
            String sPhoneNo = Convert.ToString(phoneNo);

            // The null check on lRCDic1 lets this run before the strings are loaded; the number is
            // then returned but not applied.
            if (phoneNo != null && !string.IsNullOrEmpty(sPhoneNo) && cGlobal.lRCDic1 != null)
            {
                if (cGlobal.lRCDic1.ContainsKey("HELPLINE_NUMBER"))
                {
                    cGlobal.lRCDic1["HELPLINE_NUMBER"] = "1 0 0 %HELPLINE_NUMBER1% " + sPhoneNo;
                    cGlobal.lRCDic1["USERPHONENO"] = sPhoneNo;

                }
            }

            return sPhoneNo;
        }


        /// <summary>
        /// Builds the STRINGS_EN_US section of copied language files from the values each language
        /// file already has for the source INI's keys.
        /// </summary>
        public void CreateOtherLanguageFROMRCP_INI()
        {
            string[] sectionList1 = iniFile.GetSectionNames();
            Dictionary<string, string> oDic22 = new Dictionary<string, string>();

            foreach (string section in sectionList1)
            {
                if (section == "STRINGS_EN_US")
                {

                    // oDic22 starts empty and only one section name matches, so it ends up holding
                    // that section's pairs, with the first value kept for a repeated key.
                    oDic22 = oDic22.Select(x => x).GroupBy(x => x.Key).

                                    Select(y => y.First()).ToDictionary(item => item.Key, item => item.Value).

                                    Union(iniFile.GetSectionValuesAsList(section).Select(x => x).GroupBy(x => x.Key).Select(y => y.First()).ToDictionary(item => item.Key, item => item.Value))
                                    .ToDictionary(item => item.Key, item => item.Value);

                }
            }


            // Only files with an INI extension directly in INI\lang are processed, one pass each.
            string[] files = Directory.GetFiles(Path.Combine(Application.StartupPath, @"INI\lang\"), "*.INI");

            foreach (string files1 in files)
            {

                string xarr1 = Path.GetFileNameWithoutExtension(files1);

                // Keeps the name up to the first underscore, e.g. "ABC_x" gives "ABC"; for a name
                // with no underscore IndexOf returns -1, Substring throws, and the method ends.
                xarr1 = xarr1.Substring(0, xarr1.IndexOf('_'));


                // Opens the first file whose name starts with that prefix, which need not be
                // files1 when several files share the prefix.
                cIniFile iniFile1 = new cIniFile(Directory.GetFiles(

                                Path.Combine(Application.StartupPath, @"INI\lang\"), xarr1 + "*.INI").First());


                string[] sectionList = iniFile1.GetSectionNames();
                Dictionary<string, string> dic1 = new Dictionary<string, string>();


                foreach (string section in sectionList)
                {

                    // Distinct on key/value pairs does not remove duplicate keys, so pairs are
                    // grouped by key and the value from the earlier section is kept.
                    dic1 = dic1.Select(x => x).Distinct().

                    Union(iniFile1.GetSectionValuesAsList(section).Select(x => x).GroupBy(x => x.Key).Select(y => y.First()).ToDictionary(item => item.Key, item => item.Value))
                     .GroupBy(x => x.Key).ToDictionary(y => y.Key, y => y.First().Value);

                }

                // Rebuilt for each language file, so each target gets only that language's values.
                Dictionary<string, string> sourceDic = new Dictionary<string, string>();
                // All is used as a loop: the lambda returns true every time, so each reference key
                // is visited, and only keys the language file has are kept, with that file's
                // values.
                oDic22.All(x =>
                           {

                               if (dic1.ContainsKey(x.Key))
                                   sourceDic.Add(x.Key, dic1[x.Key]);

                               return true;
                           }
            );

                // The target path swaps PB_lang for CC_lang1 anywhere in the full path; if the
                // path has no PB_lang, the target is files1 itself and that file is written in
                // place.
                string xarr = files1.Replace("PB_lang", "CC_lang1");


                // The copy is made only once, so later runs write into the existing copy and keep
                // its other entries.
                if (!File.Exists(xarr))
                {

                    File.Copy(files1, xarr);
                }

                foreach (KeyValuePair<string, string> test in sourceDic)
                {
                    // Each kept key is written into the target's STRINGS_EN_US section,
                    // overwriting any value already stored under that key.
                    cWin32APIs.IniWriteValue("STRINGS_EN_US", test.Key, test.Value, xarr);
                }


            }

        }

        /// <summary>
        /// Same steps as the STRINGS_EN_US builder, but the reference keys come from the
        /// ADW_SCANNER section and are written back to that section.
        /// </summary>
        public void CreateOtherLanguageFROMADU_INI()
        {
            string[] sectionList1 = iniFile.GetSectionNames();
            Dictionary<string, string> oDic22 = new Dictionary<string, string>();

            foreach (string section in sectionList1)
            {
                if (section == "ADW_SCANNER")
                {
                    oDic22 = oDic22.Select(x => x).GroupBy(x => x.Key).
                                    Select(y => y.First()).ToDictionary(item => item.Key, item => item.Value).
                                    Union(iniFile.GetSectionValuesAsList(section).Select(x => x).GroupBy(x => x.Key).Select(y => y.First()).ToDictionary(item => item.Key, item => item.Value))
                                    .ToDictionary(item => item.Key,
                                    item => item.Value);
                }
            }


            string[] files = Directory.GetFiles(Path.Combine(Application.StartupPath, @"INI\lang\"), "*.INI");

            foreach (string files1 in files)
            {
                string xarr1 = Path.GetFileNameWithoutExtension(files1);

                xarr1 = xarr1.Substring(0, xarr1.IndexOf('_'));

                cIniFile iniFile1 = new cIniFile(Directory.GetFiles(
                                Path.Combine(Application.StartupPath, @"INI\lang\"), xarr1 + "*.INI").First());

                string[] sectionList = iniFile1.GetSectionNames();

                Dictionary<string, string> dic1 = new Dictionary<string, string>();


                foreach (string section in sectionList)
                {

                    // Grouping by key after Union keeps the value from the earliest section that
                    // has the key.
                    dic1 = dic1.Select(x => x).Distinct().

                    Union(iniFile1.GetSectionValuesAsList(section).
                    Select(x => x).GroupBy(x => x.Key).Select(y => y.First()).ToDictionary(item => item.Key, item => item.Value))
                     .GroupBy(x => x.Key).ToDictionary(y => y.Key, y => y.First().Value);

                }

                Dictionary<string, string> sourceDic = new Dictionary<string, string>();
                oDic22.All(x =>
                           {

                               if (dic1.ContainsKey(x.Key))
                                   sourceDic.Add(x.Key, dic1[x.Key]);

                               return true;
                           }
            );

                string xarr = files1.Replace("PB_lang", "CC_lang1");

                if (!File.Exists(xarr))
                {

                    File.Copy(files1, xarr);
                }

                foreach (KeyValuePair<string, string> test in sourceDic)
                {
                    // Only keys found in the language file are written; reference keys the file
                    // lacks stay absent in the target.
                    cWin32APIs.IniWriteValue("ADW_SCANNER", test.Key, test.Value, xarr);
                }

            }

        }

        /// <summary>
        /// Works like the other builders on the TEXTS section, except that keys the language file
        /// lacks are filled with the source INI's value.
        /// </summary>
        public void CreateOtherLanguageFROMPB_INI()
        {
            string[] sectionList1 = iniFile.GetSectionNames();
            Dictionary<string, string> oDic22 = new Dictionary<string, string>();

            foreach (string section in sectionList1)
            {
                if (section == "TEXTS")
                {
                    oDic22 = oDic22.Select(x => x).GroupBy(x => x.Key).
                                    Select(y => y.First()).ToDictionary(item => item.Key, item => item.Value).
                                    Union(iniFile.GetSectionValuesAsList(section).Select(x => x).GroupBy(x => x.Key).Select(y => y.First()).ToDictionary(item => item.Key, item => item.Value))
                                    .ToDictionary(item => item.Key, item => item.Value);

                }
            }


            string[] files = Directory.GetFiles(Path.Combine(Application.StartupPath, @"INI\lang\"), "*.INI");

            foreach (string files1 in files)
            {
                string xarr1 = Path.GetFileNameWithoutExtension(files1);

                xarr1 = xarr1.Substring(0, xarr1.IndexOf('_'));

                cIniFile iniFile1 = new cIniFile(Directory.GetFiles(
                                Path.Combine(Application.StartupPath, @"INI\lang\"), xarr1 + "*.INI").First());

                string[] sectionList = iniFile1.GetSectionNames();
                Dictionary<string, string> dic1 = new Dictionary<string, string>();

                foreach (string section in sectionList)
                {

                    dic1 = dic1.Select(x => x).Distinct().

                    Union(iniFile1.GetSectionValuesAsList(section).Select(x => x).GroupBy(x => x.Key).Select(y => y.First()).ToDictionary(item => item.Key, item => item.Value))
                     .GroupBy(x => x.Key).ToDictionary(y => y.Key, y => y.First().Value);

                }


                Dictionary<string, string> sourceDic = new Dictionary<string, string>();
                oDic22.All(x =>
                           {

                               if (dic1.ContainsKey(x.Key))
                                   sourceDic.Add(x.Key, dic1[x.Key]);

                               return true;
                           }
             );
                // Runs after the first pass, so a language value always wins, and only keys still
                // missing get the source value; a key with no translation receives the source
                // text.
                oDic22.All(x =>
                           {

                               if (!sourceDic.ContainsKey(x.Key))
                                   sourceDic.Add(x.Key, x.Value);


                               return true;
                           }
             );

                string xarr = files1.Replace("PB_lang", "CC_lang1");

                if (!File.Exists(xarr))
                {

                    File.Copy(files1, xarr);
                }

                foreach (KeyValuePair<string, string> test in sourceDic)
                {
                    // Every key of the source TEXTS section is written here, translated or not.
                    cWin32APIs.IniWriteValue("TEXTS", test.Key, test.Value, xarr);
                }




            }

        }




        /// <summary>
        /// Copies a single QUICKSCANNER entry from each language file back into that same file's
        /// QUICKSCANNER section.
        /// </summary>
        public void AddMissingStringFROMADU_INI()
        {
            string[] sectionList1 = iniFile.GetSectionNames();
            Dictionary<string, string> oDic22 = new Dictionary<string, string>();

            foreach (string section in sectionList1)
            {
                if (section == "QUICKSCANNER")
                {
                    oDic22 = oDic22.Select(x => x).GroupBy(x => x.Key).
                                    Select(y => y.First()).ToDictionary(item => item.Key, item => item.Value).
                                    Union(iniFile.GetSectionValuesAsList(section).Select(x => x).GroupBy(x => x.Key).Select(y => y.First()).ToDictionary(item => item.Key, item => item.Value))
                                    .ToDictionary(item => item.Key, item => item.Value);

                }
            }

            // Narrows the reference keys to one; if the source section lacks that key, nothing is
            // written for any file.
            oDic22 = oDic22.Where(x => x.Key == "MsgBoxProtect1").ToDictionary(x => x.Key, x => x.Value);

            string[] files = Directory.GetFiles(Path.Combine(Application.StartupPath, @"INI\lang\"), "*.INI");


            foreach (string files1 in files)
            {
                string xarr1 = Path.GetFileNameWithoutExtension(files1);

                xarr1 = xarr1.Substring(0, xarr1.IndexOf('_'));

                cIniFile iniFile1 = new cIniFile(Directory.GetFiles(Path.Combine(Application.StartupPath, @"INI\lang\"), xarr1 + "*.INI").First());

                string[] sectionList = iniFile1.GetSectionNames();
                Dictionary<string, string> dic1 = new Dictionary<string, string>();
                foreach (string section in sectionList)
                {

                    dic1 = dic1.Select(x => x).Distinct().

                        Union(iniFile1.GetSectionValuesAsList(section).Select(x => x).GroupBy(x => x.Key).Select(y => y.First()).ToDictionary(item => item.Key, item => item.Value))
                         .GroupBy(x => x.Key).ToDictionary(y => y.Key, y => y.First().Value);

                }

                Dictionary<string, string> sourceDic = new Dictionary<string, string>();
                oDic22.All(x =>
                           {

                               if (dic1.ContainsKey(x.Key))
                                   sourceDic.Add(x.Key, dic1[x.Key]);

                               return true;
                           }
             );

                foreach (KeyValuePair<string, string> test in sourceDic)
                {
                    // Writes into files1 directly, with no copy, so the language file itself is
                    // changed.
                    cWin32APIs.IniWriteValue("QUICKSCANNER", test.Key, test.Value, files1);
                }
            }

        }




        #region *   L O A D   C A T E G O R Y   *
        /// <summary>
        /// This function loads the categories from the ratings INI
        /// </summary>
        /// <returns>
        /// True; errors encountered while loading are logged
        /// </returns>
        public bool LoadCategoryFromIni()
        {
            // One try covers the whole load, so an exception on any entry stops the remaining
            // entries and sections and is only logged.
            try
            {
                cIniFile iniFile = new cIniFile(Path.Combine(Path.Combine(Application.StartupPath, "INI"), "ratings.ini"));
                string[] sectionList = iniFile.GetSectionNames();
                foreach (string section in sectionList)
                {
                    iniFile.GetSectionValuesAsList(section).ForEach(x =>
                    {
                        // Entries whose value has no @ are skipped.
                        if (x.Value.IndexOf("@") != -1)
                        {
                            // Splits at the first @: a value "a@b@c" gives the pair ("a", "b@c"),
                            // stored under the entry's key.
                            cGlobal.allCategoryValues.Add(x.Key, new KeyValuePair<string, string>(x.Value.Substring(0, x.Value.IndexOf("@")), x.Value.Substring(x.Value.IndexOf("@") + 1)));
                        }
                    });

                }
            }
            catch (Exception e)
            {
                gUtils.WriteToFile(string.Format("Error Loading String: {0}", e.Message));
            }
            return true;
        }
        #endregion *   L O A D   C A T E G O R Y   *

        #region *   W R I T E   N E W   I N I   *
        /// <summary>
        /// This function writes the loaded strings to a new INI
        /// </summary>
        public void WriteNewINI()
        {
            // Section names are read once; only the first is used, and it is indexed only when
            // there is at least one string to write.
            string[] sectionList = iniFile.GetSectionNames();
            foreach (KeyValuePair<string, string> pair in cGlobal.lRCDic1)
            {
                // Every loaded string goes into one section of log.INI in the startup folder,
                // whatever section it came from.
                cWin32APIs.IniWriteValue(sectionList[0], pair.Key, pair.Value, Path.Combine(Application.StartupPath, "log.INI"));
            }
        }
        #endregion *   W R I T E   N E W   I N I   *

        #endregion *   F U N C T I O N S   *


        #region *   S T A T I C   F U N C T I O N S   *
        /// <summary>
        /// Returns the string for the key with its placeholders replaced.
        /// If the key is not found then "Error_In_RCP" is returned.
        /// 16-12-2009
        /// </summary>
        public static string LoadString(string sKey)
        {

            // Upper-casing matches the keys stored by LoadStringsFromIni, so lookups ignore case,
            // e.g. "ok_btn" finds "OK_BTN".
            sKey = sKey.ToUpper();
            if (cGlobal.lRCDic1.ContainsKey(sKey))
            {
                string sTemp = cGlobal.lRCDic1[sKey];
                // Placeholders are replaced in this fixed order, so later checks also see text
                // that earlier replacements inserted.
                if (sTemp.IndexOf("XXPRODUCTNAMEXX") != -1)
                {
                    sTemp = sTemp.Replace("XXPRODUCTNAMEXX", cGlobal.GetProductNameFromDesc());
                }
                if (sTemp.IndexOf("HELPLINE_NUMBER") != -1)
                {
                    sTemp = sTemp.Replace("HELPLINE_NUMBER", "");
                }
                if (sTemp.IndexOf("YMAIL_ID") != -1)
                {
                    sTemp = sTemp.Replace("YMAIL_ID", "support@helpdesk.example");
                }
                if (sTemp.IndexOf("FRM31_MSG1") != -1)
                {
                    // The value is read from the current scan settings at the time of each call.
                    sTemp = sTemp.Replace("FRM31_MSG1", cGlobal.oScanSettings.FRM31_MSG1);
                }
                if (sTemp.IndexOf("HELPLINE_NUMBER") != -1)
                {
                    sTemp = sTemp.Replace("HELPLINE_NUMBER", cGlobal.lRCDic1["HELPLINE_NUMBER"]);
                }

                if (sTemp.IndexOf("USERPHONENO") != -1)
                {
                    // The USERPHONENO entry exists only after a phone number was applied; without
                    // it this indexer throws KeyNotFoundException.
                    sTemp = sTemp.Replace("USERPHONENO", cGlobal.lRCDic1["USERPHONENO"]);
                }
                return sTemp;
            }
            // An unknown key returns a fixed marker string instead of throwing.
            return "Error_In_RCP";
        }

        /// <summary>
        /// Looks up a string the same way as LoadString but fills only the OFFER_NORMAL
        /// placeholder, with cGlobal.OfferName.
        /// </summary>
        public static string LoadString_Offer(string sKey)
        {

            sKey = sKey.ToUpper();
            if (cGlobal.lRCDic1.ContainsKey(sKey))
            {
                string sTemp = cGlobal.lRCDic1[sKey];

                if (sTemp.IndexOf("OFFER_NORMAL") != -1)
                {
                    sTemp = sTemp.Replace("OFFER_NORMAL", cGlobal.OfferName);
                }
                return sTemp;
            }

            return "Error_In_RCP";
        }


        #endregion *   S T A T I C   F U N C T I O N S   *
    }

    #endregion *  R E S O U R C E   M A N A G E R   C L A S S  *
}
