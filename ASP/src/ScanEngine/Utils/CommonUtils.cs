/*
 * Reads and writes INI files through the Windows profile-string API, and copies bitmaps, icons,
 * images and strings out of a separately loaded resource DLL. cIniFile calls the Unicode API into
 * unmanaged buffers and splits the null-separated results into arrays, lists or dictionaries.
 * cReadINI calls the ANSI API into a byte array and decodes it with an encoding taken from the
 * file. cWinResExtractor keeps one module handle in hMod: InitializeResourceDll must succeed
 * before the image getters return anything, and FreeResourceDll releases the handle. Most methods
 * catch their own exceptions and return an empty or null result instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Drawing;
using System.Windows.Forms;
using ScanEngine.Core;

namespace ScanEngine.Utils
{
    #region TryNow offers
    /// <summary>
    /// Holds five settable strings and has no logic of its own.
    /// </summary>
    public class cTryNowOffers
    {
        string _YARA_INI;
        string _TryNowOffer1;
        string _TryNowOffer2;
        string _TryNowOffer3;
        string _TryNowOffer4;

        public string YARA_INI
        {
            get { return _YARA_INI; }
            set { _YARA_INI = value; }
        }

        public string TryNowOffer1
        {
            get { return _TryNowOffer1; }
            set { _TryNowOffer1 = value; }
        }

        public string TryNowOffer2
        {
            get { return _TryNowOffer2; }
            set { _TryNowOffer2 = value; }
        }

        public string TryNowOffer3
        {
            get { return _TryNowOffer3; }
            set { _TryNowOffer3 = value; }
        }

        public string TryNowOffer4
        {
            get { return _TryNowOffer4; }
            set { _TryNowOffer4 = value; }
        }

    }
    #endregion


    public class cIniFile
    {
        // constants
        public const int MaxSectionSize = 2097152;
        /// <summary>
        /// Capacity in characters of the StringBuilder used by IniReadValue. MaxSectionSize above
        /// is a byte count, which the Unicode calls below halve into characters.
        /// </summary>
        public const int MaxValueSize = 16384;

        // Fields
        public string path;

        /// <summary>
        /// These imports use the Unicode forms, which count buffer sizes in two-byte characters.
        /// That is why callers pass half of MaxSectionSize for a buffer of MaxSectionSize bytes.
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        [SuppressUnmanagedCodeSecurity]
        static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// This overload writes into an unmanaged buffer, so a multi-string result with embedded
        /// nulls can be read whole. A StringBuilder result stops at the first null.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, IntPtr lpReturnedString, uint nSize, string lpFileName);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern int GetPrivateProfileSectionNames(IntPtr lpszReturnBuffer, uint nSize, string lpFileName);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern int GetPrivateProfileSection(string lpAppName, IntPtr lpReturnedString, uint nSize, string lpFileName);

        // Properties
        public string Path
        {
            get { return path; }
            set { path = value; }
        }

        // constructors
        public cIniFile(string INIPath)
        {
            path = INIPath;
        }

        /// <summary>
        /// Leaves path null, so Path must be set before any read or write.
        /// </summary>
        public cIniFile()
        {

        }

        // Methods

        /// <summary>
        /// writes the given value to the given section and the given key
        /// </summary>
        /// <param name="Section"></param>
        /// <param name="Key"></param>
        /// <param name="Value"></param>
        public void IniWriteValue(string Section, string Key, string Value)
        {
            WritePrivateProfileString(Section, Key, Value, this.path);
        }

        /// <summary>
        /// reads a INI-key from the given section
        /// </summary>
        /// <param name="Section"></param>
        /// <param name="Key"></param>
        /// <returns></returns>
        public string IniReadValue(string Section, string Key)
        {
            StringBuilder temp = new StringBuilder(MaxValueSize);
            // The size passed is one less than the builder's capacity, which leaves room for the
            // terminating null. A missing key gets the default "", so the method returns an empty
            // string; values that are found are trimmed of surrounding whitespace.
            int i = GetPrivateProfileString(Section, Key, "", temp, MaxValueSize - 1, this.path);
            return temp.ToString().Trim();
        }

        /// <summary>
        /// With a null sectionName the API lists every section name; otherwise it lists every key
        /// name in that section. Either way the null-separated result is converted to an array, and
        /// any exception leaves the empty array.
        /// </summary>
        public string[] IniReadSections(string sectionName)
        {
            int bytesReturned = 0;
            string[] values = new string[] { };

            try
            {

                IntPtr pReturnedString = Marshal.AllocCoTaskMem(MaxSectionSize);
                try
                {

                    if (sectionName == null)
                    {
                        // The size is MaxSectionSize / 2 - 1 = 1048575 characters, one fewer than
                        // the 1048576 Unicode characters the buffer can hold.
                        bytesReturned = GetPrivateProfileString(
                                null,
                                null,
                                null,
                                pReturnedString,
                                Convert.ToUInt32(MaxSectionSize / 2 - 1),
                                path);
                    }
                    else
                    {
                        bytesReturned = GetPrivateProfileString(
                                sectionName,
                                null,
                                null,
                                pReturnedString,
                                Convert.ToUInt32(MaxSectionSize / 2 - 1),
                                path);
                    }

                    values = ConvertNullSeparatedStringToStringArray(pReturnedString, bytesReturned);
                }
                finally
                {
                    Marshal.FreeCoTaskMem(pReturnedString);
                }
            }
            catch (Exception) { } //exception handling

            return values;
        }

        /// <summary>
        /// The API's count excludes the final terminating null, so the last entry is still followed
        /// by one null, and reading count - 1 characters drops it. Example: a buffer holding a,
        /// null, b, null, null gives a count of 4; three characters "a\0b" are read and Split gives
        /// ["a", "b"]. A count of zero means nothing was found and yields an empty array.
        /// </summary>
        private static string[] ConvertNullSeparatedStringToStringArray(IntPtr pReturnedString, int bytesReturned)
        {
            string[] values;

            if (bytesReturned == 0)
                values = new string[] { };
            else
            {
                // Despite its name, bytesReturned is used as a character count here, because
                // PtrToStringUni takes its length in characters.
                string local = Marshal.PtrToStringUni(pReturnedString, (int)bytesReturned - 1);

                // The last item is followed by \0
                values = local.Split('\0');
            }

            return values;
        }

        /// <summary>
        /// The buffer is freed in finally whether or not the call succeeds. Any exception leaves
        /// the empty array.
        /// </summary>
        public string[] GetSectionNames()
        {

            //Returns an array 
            string[] sections = new string[] { };
            int bytesReturned;

            IntPtr pReturnedString = Marshal.AllocCoTaskMem(MaxSectionSize);
            try
            {
                // The size is given in characters; the buffer holds MaxSectionSize bytes,
                // which is room for half that many Unicode characters.
                bytesReturned = GetPrivateProfileSectionNames(pReturnedString, MaxSectionSize / 2, path);

                sections = ConvertNullSeparatedStringToStringArray(pReturnedString, bytesReturned);
            }
            catch (Exception) { } //exception handling
            finally
            {
                Marshal.FreeCoTaskMem(pReturnedString);
            }
            return sections;
        }

        /// <summary>
        /// Splits each "key=value" entry at its first '=' and returns the pairs in the order the
        /// API gave them, keeping duplicate keys. A null sectionName throws inside the outer try,
        /// so the outer catch turns it into an empty list and no exception reaches the caller.
        /// </summary>
        public List<KeyValuePair<string, string>> GetSectionValuesAsList(string sectionName)
        {

            List<KeyValuePair<string, string>> result = new List<KeyValuePair<string, string>>();

            string[] values = new string[] { };

            try
            {

                if (sectionName == null)
                {
                    throw new ArgumentNullException("Argument null exception. Null argument passed at \"sectionName\"");
                }

                {
                    // The buffer is freed explicitly on both the success path and the failure
                    // path. A failing call leaves values empty, so the loop below adds nothing.
                    IntPtr pReturnedString = Marshal.AllocCoTaskMem(MaxSectionSize);

                    try
                    {

                        int bytesReturned = GetPrivateProfileSection(sectionName,
                            pReturnedString,
                            MaxSectionSize / 2,
                            this.path);

                        values = ConvertNullSeparatedStringToStringArray(pReturnedString, bytesReturned);

                        Marshal.FreeCoTaskMem(pReturnedString);
                    }
                    catch (Exception)
                    {
                        Marshal.FreeCoTaskMem(pReturnedString);
                    } //exception handling

                }


                String varName, varValue;
                int pos;

                // The list is recreated with room for exactly one pair per returned entry.
                result = new List<KeyValuePair<string, string>>(values.Length);

                for (int cnt = 0; cnt < values.Length; cnt++)
                {

                    // Only the first '=' splits the entry, so "a=b=c" gives key "a" and value
                    // "b=c".
                    pos = values[cnt].IndexOf('=');
                    if (pos != -1)
                    {
                        varName = values[cnt].Substring(0, pos);
                        varValue = values[cnt].Substring(pos + 1, values[cnt].Length - pos - 1);

                        // One quote is removed from each end independently. A value written as
                        // "abc" inside quotes becomes abc, and a value with only a leading quote
                        // loses just that one quote.
                        if (varValue.StartsWith(@""""))
                        {
                            varValue = varValue.Substring(1);
                        }
                        if (varValue.EndsWith(@""""))
                        {
                            varValue = varValue.Substring(0, varValue.Length - 1);
                        }
                        result.Add(new KeyValuePair<string, string>(varName, varValue));
                    }
                    else
                    {

                        // An entry with no '=' becomes a key with an empty value.
                        varName = values[cnt];
                        varValue = "";
                        result.Add(new KeyValuePair<string, string>(varName, varValue));
                    }
                }

            }
            catch (Exception) { } //exception handling

            return result;
        }

        /// <summary>
        /// Builds a lookup from GetSectionValuesAsList. For a key that appears more than once, the
        /// first value wins. The default comparer matches case-sensitively, so "Key" and "key" stay
        /// as separate entries.
        /// </summary>
        public Dictionary<string, string> GetSectionValues(string sectionName)
        {

            List<KeyValuePair<string, string>> sectionValues = GetSectionValuesAsList(sectionName);

            Dictionary<string, string> res = new Dictionary<string, string>(sectionValues.Count);

            foreach (var keyPair in sectionValues)
            {
                if (!res.ContainsKey(keyPair.Key))
                    res.Add(keyPair.Key, keyPair.Value);
            }

            return res;
        }

        /// <summary>
        /// Returns each distinct key once, in first-seen order. The dictionary serves only to
        /// detect repeats and is cleared before returning.
        /// </summary>
        public List<string> GetSectionKeys(string sectionName)
        {

            List<string> result = new List<string>();

            List<KeyValuePair<string, string>> sectionValues = GetSectionValuesAsList(sectionName);

            Dictionary<string, string> res = new Dictionary<string, string>(sectionValues.Count);

            foreach (var keyPair in sectionValues)
            {
                if (!res.ContainsKey(keyPair.Key))
                {
                    res.Add(keyPair.Key, keyPair.Value);
                    result.Add(keyPair.Key);
                }
            }

            res.Clear();

            return result;
        }
    }

    /// <summary>
    /// A second INI reader that calls the ANSI API into a byte buffer and decodes the bytes with
    /// m_Coding. It checks that a key exists before reading its value.
    /// </summary>
    public class cReadINI
    {
        private String m_FileName;
        private System.Text.Encoding m_Coding;

        /// <summary>
        /// No CharSet is given, so these bind to the ANSI forms. There the size argument and the
        /// returned count are in bytes, which matches the byte[] buffer.
        /// </summary>
        [DllImport("kernel32", SetLastError = true)]
        static extern int GetPrivateProfileString(string sSection, string sKeyName, string sDefault, byte[] sValue, int nSize, string sFileName);

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern Boolean WritePrivateProfileString(String lpAppName, string lpKeyName, string lpString, String lpFileName);

        public string FileName
        {
            set
            {
                // Setting a name for a file that does not exist leaves m_Coding unchanged. Until a
                // coding is set, ReadFromIni falls back to Encoding.Default.
                m_FileName = value;
                if (File.Exists(m_FileName))
                {
                    System.IO.StreamReader oReader = new StreamReader(m_FileName);
                    // The reader's CurrentEncoding becomes the coding used to decode every value
                    // read later.
                    m_Coding = oReader.CurrentEncoding;
                    oReader.Close();
                    oReader.Dispose();
                    oReader = null;
                }
            }
            get
            {
                return m_FileName;
            }
        }

        /// <summary>
        /// Get all sections in file (string separeted by '\0')
        /// </summary>
        /// <returns>string separeted by '\0'</returns>
        public String GetSectionNames()
        {
            // A null section and a null key ask the API for the section names. They come back as
            // one string with '\0' between names and the trailing nulls trimmed, or empty when
            // nothing is returned.
            String ret = string.Empty;
            try
            {
                this.ReadFromIni(null, null, ref ret);
            }
            catch
            {

            }
            finally
            {
            }

            return ret;
        }

        /// <summary>
        /// Get key value from currnet section
        /// </summary>
        /// <param name="sKeyName">Key name</param>
        /// <param name="sValue">out: Value</param>
        /// <returns>True - key is find</returns>
        public bool GetValue(string sSection, string sKeyName, out string sValue)
        {
            // sValue is cleared first, so it stays empty when the key is not listed in the section
            // and the method returns false.
            bool Ret = false;
            sValue = string.Empty;

            try
            {
                Ret = this.ReadFromIni(sSection, sKeyName, ref sValue);
            }
            catch
            {

            }
            finally
            {
            }

            return Ret;
        }

        /// <summary>
        /// Read value of current key
        /// </summary>
        /// <param name="sKeyName">Key name,if null return section names</param>
        /// <param name="sSection">Section name</param>
        /// <param name="sValue">out: Value</param>
        /// <returns>True if read is success and key is find</returns>
        public bool ReadFromIni(string sSection, string sKeyName, ref string sValue)
        {
            // The buffer holds 32767 bytes and the same count is passed as the size, so the API
            // cuts off any longer result.
            byte[] sV = new byte[32767];
            bool IsOk = false;
            int Res = -1;

            try
            {
                if (this.m_Coding == null)
                {

                    // This fallback applies when FileName was never set to an existing file.
                    m_Coding = System.Text.Encoding.Default;

                }

                // Check if key exist in this section
                if (sKeyName != null)
                {
                    // A null key name makes the API return every key name in the section,
                    // separated by nulls. Example: keys Path and Mode return 10 bytes,
                    // "Path\0Mode\0"; TrimEnd leaves "Path\0Mode" and Split gives ["Path",
                    // "Mode"].
                    Res = GetPrivateProfileString(sSection, null, string.Empty, sV, 32767, this.m_FileName);

                    if (Res > 0)
                    {
                        string[] Ss = this.m_Coding.GetString(sV, 0, Res).TrimEnd('\0').Split('\0');

                        foreach (string K in Ss)
                        {
                            // Keys are matched by comparing their lower-case forms, so "path"
                            // finds a key written as "Path".
                            if (K.ToLower() == sKeyName.ToLower())
                            {
                                IsOk = true;
                            }
                        }
                    }
                }
                else
                {
                    // With no key name there is nothing to check. The read below then returns the
                    // section names when sSection is also null, or otherwise the key list of
                    // sSection.
                    IsOk = true;
                }

                if (IsOk)
                {
                    Res = GetPrivateProfileString(sSection, sKeyName, string.Empty, sV, 32767, this.m_FileName);

                    // A key that exists with an empty value returns zero bytes. In that case
                    // sValue is left unchanged while IsOk is still true.
                    if (Res > 0)
                    {
                        sValue = this.m_Coding.GetString(sV, 0, Res).TrimEnd('\0');
                    }
                }
            }
            catch
            {

            }
            finally
            {
            }

            // True means the key was found, not that a non-empty value was read. Exceptions are
            // swallowed, and the flag is returned as it stood.
            return IsOk;
        }

        /// <summary>
        /// Set value to the dest Key
        /// </summary>
        /// <param name="sKeyName">Key name(var name)</param>
        /// <param name="sValue">Value for keyname</param>
        /// <returns>True id key-value is OK</returns>
        public bool SetValue(string sSection, string sKeyName, string sValue)
        {
            bool IsSetKey = false;

            try
            {
                // Returns the API's success flag. If an exception is caught, the result stays
                // false.
                IsSetKey = WritePrivateProfileString(sSection, sKeyName, sValue, this.m_FileName);
            }
            catch (Exception E)
            {
                E.GetType();

            }
            finally
            {
            }

            return IsSetKey;
        }

        public cReadINI()
        {
            // Starts with an empty file name and a null coding.
            m_FileName = string.Empty;
        }

    }

    #region Extract dishes from the resource dll
    /// <summary>
    /// Loads one resource DLL at a time into hMod and copies resources out of it into managed
    /// objects, so the results are independent of the module's memory once it is freed.
    /// </summary>
    public class cWinResExtractor
    {
        /// <summary>
        /// Handle of the loaded module. Zero means nothing is loaded, and then the image getters
        /// return null.
        /// </summary>
        public IntPtr hMod;

        public bool InitializeResourceDll()
        {
            bool ret = false;
            // Cleared first, so a failed load leaves hMod zero and the getters return null.
            hMod = IntPtr.Zero;
            try
            {
                // The DLL is chosen by cScanDefs.PF_Type. Each listed type maps to its own file
                // under the Resources folder, and any other type uses GUIResources.dll directly in
                // the startup folder.
                string dllPath = System.IO.Path.Combine(Application.StartupPath, (cScanDefs.PF_Type == eProgType.basic ? @"Resources\GUIResources_Basic.dll" :
                                                                                       cScanDefs.PF_Type == eProgType.bitdefender ? @"Resources\GUIResources_BD.dll" :
                                                                                       cScanDefs.PF_Type == eProgType.cockatoo ? @"Resources\GUIResources_CO.dll" :
                                                                                       cScanDefs.PF_Type == eProgType.drweb ? @"Resources\GUIResources_DW.dll" :
                                                                                       cScanDefs.PF_Type == eProgType.kaspersky ? @"Resources\UIResources_KA.dll" : @"GUIResources.dll"));

                hMod = cWin32APIs.LoadLibraryEx(dllPath, IntPtr.Zero, 0x00000002);

                if (hMod != IntPtr.Zero)
                {
                    ret = true;
                }
            }
            catch (Exception ex)
            {
                cGlobal.myLog.WriteToFile($"\"InitializeResourceDll\" function exception: {ex.Message}");
            }

            return ret;
        }

        /// <summary>
        /// Same load as the overload above, but for a path the caller supplies.
        /// </summary>
        public bool InitializeResourceDll(string dllName)
        {
            bool ret = false;
            hMod = IntPtr.Zero;
            try
            {
                hMod = cWin32APIs.LoadLibraryEx(dllName, IntPtr.Zero, 0x00000002);

                if (hMod != IntPtr.Zero)
                {
                    ret = true;
                }
            }
            catch (Exception ex)
            {
                cGlobal.myLog.WriteToFile($"\"InitializeResourceDll\" function exception: {ex.Message}");
            }

            return ret;
        }


        /// <summary>
        /// hMod is reset after it is freed, so calling this twice frees the handle only once.
        /// </summary>
        public void FreeResourceDll()
        {
            try
            {
                if (hMod != IntPtr.Zero)
                {
                    cWin32APIs.FreeLibrary(hMod);
                    hMod = IntPtr.Zero;
                }
            }
            catch (Exception ex)
            {
                cGlobal.myLog.WriteToFile($"\"FreeResourceDll\" function exception: {ex.Message}");
            }
        }

        public Bitmap GetBMPFromResource(string sName, string sType)
        {
            Bitmap bmp = null;

            try
            {
                if (hMod != IntPtr.Zero)
                {
                    // FindResource locates the entry by name and type, SizeofResource gives its
                    // length in bytes, and LoadResource gives a pointer to its data. The bytes are
                    // then copied into a managed array.
                    IntPtr resBMP = cWin32APIs.FindResource(hMod, sName, sType);
                    uint sizeResBMP = cWin32APIs.SizeofResource(hMod, resBMP);
                    IntPtr stBMP = cWin32APIs.LoadResource(hMod, resBMP);

                    Byte[] imgBytes = new Byte[sizeResBMP];
                    Marshal.Copy(stBMP, imgBytes, 0, (int)sizeResBMP);

                    // Image.FromStream normally needs its stream kept open for the image's whole
                    // life, so a copy that does not depend on the stream is returned.
                    using (MemoryStream ms = new MemoryStream(imgBytes))
                    {
                        using (Image tmp = Bitmap.FromStream(ms))
                        {
                            bmp = new Bitmap(tmp);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                cGlobal.myLog.WriteToFile($"\"GetBMPFromResource\" function exception: {ex.Message}");
            }
            return bmp;
        }

        /// <summary>
        /// Uses the same lookup and copy as GetBMPFromResource, but the Icon constructor reads the
        /// bytes as icon data. Any failure is logged and returns null.
        /// </summary>
        public Icon GetICOFromResource(string sName, string sType)
        {
            Icon ico = null;

            try
            {
                if (hMod != IntPtr.Zero)
                {
                    IntPtr resICO = cWin32APIs.FindResource(hMod, sName, sType);
                    uint sizeResICO = cWin32APIs.SizeofResource(hMod, resICO);
                    IntPtr stICO = cWin32APIs.LoadResource(hMod, resICO);

                    Byte[] imgBytes = new Byte[sizeResICO];
                    Marshal.Copy(stICO, imgBytes, 0, (int)sizeResICO);

                    using (MemoryStream ms = new MemoryStream(imgBytes))
                    {
                        ico = new Icon(ms);
                    }

                }
            }
            catch (Exception ex)
            {
                cGlobal.myLog.WriteToFile($"\"GetICOFromResource\" function exception: {ex.Message}");
            }
            return ico;
        }

        /// <summary>
        /// Same as GetBMPFromResource except that the declared result is Image. The object returned
        /// is still a new Bitmap copied from the decoded image, so it is independent of the stream.
        /// </summary>
        public Image GetImageFromResource(string sName, string sType)
        {
            Image img = null;

            try
            {
                if (hMod != IntPtr.Zero)
                {
                    IntPtr resImg = cWin32APIs.FindResource(hMod, sName, sType);
                    uint sizeResImg = cWin32APIs.SizeofResource(hMod, resImg);
                    IntPtr stImg = cWin32APIs.LoadResource(hMod, resImg);

                    Byte[] imgBytes = new Byte[sizeResImg];
                    Marshal.Copy(stImg, imgBytes, 0, (int)sizeResImg);

                    using (MemoryStream ms = new MemoryStream(imgBytes))
                    {
                        using (Image tmp = Image.FromStream(ms))
                        {
                            img = new Bitmap(tmp);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                cGlobal.myLog.WriteToFile($"\"GetImageFromResource\" function exception: {ex.Message}");
            }
            return img;
        }

        /// <summary>
        /// Loads sdllname into hMod, reads the string whose numeric ID is sName, then frees the
        /// module again. On the normal path hMod is therefore zero afterwards, and the image
        /// getters return null until InitializeResourceDll is called again.
        /// </summary>
        public string GetStringFromResource(string sdllname, int sName)
        {
            string resStr = string.Empty;

            try
            {

                InitializeResourceDll(sdllname);

                {
                    // The 5000 passed to LoadString matches the builder's capacity, so longer
                    // strings come back truncated.
                    System.Text.StringBuilder sb = new System.Text.StringBuilder(5000);
                    cWin32APIs.LoadString(hMod, sName, sb, 5000);
                    resStr = sb.ToString();
                }

                FreeResourceDll();

            }
            catch (Exception ex)
            {
                cGlobal.myLog.WriteToFile($"\"GetStringFromResource\" function exception: {ex.Message}");
            }

            return resStr;
        }

        /// <summary>
        /// Starts with no module loaded.
        /// </summary>
        public cWinResExtractor()
        {
            hMod = IntPtr.Zero;
        }
    }
    #endregion
}
