/*
 * Wraps Windows registry access in two ways: direct advapi32 calls on raw key handles, and .NET
 * RegistryKey objects, with reflection helpers that convert between the two. GetRegistryKeyHandle
 * opens a key under HKEY_CURRENT_USER, trying the 64-bit view first and then the 32-bit view. It
 * records which view worked in an instance field. GetSubKeys reads that field after enumerating to
 * choose the view RegFind uses for each subkey's default value. RegFind also stores its opened
 * handle in the instance, so one object is meant for sequential use rather than shared calls.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;

namespace ScanEngine.Utils
{
    public class RegistryOperation
    {
        /// <summary>
        /// Predefined root-key handles, passed as the parent handle to RegOpenKeyExW.
        /// </summary>
        public static UIntPtr HKEY_CURRENT_USER = (UIntPtr)0x80000001u;

        public static UIntPtr HKEY_LOCAL_MACHINE = (UIntPtr)0x80000002u;

        public static Int32 KEY_QUERY_VALUE = 0x0001;

        public static Int32 KEY_READ = 131097;

        public static Int32 KEY_SET_VALUE = 0x0002;

        public static Int32 KEY_CREATE_SUB_KEY = 0x0004;

        public static Int32 KEY_ENUMERATE_SUB_KEYS = 0x0008;

        public static Int32 KEY_WOW64_64KEY = 0x0100;

        public static Int32 KEY_WOW64_32KEY = 0x0200;

        /// <summary>
        /// Win32 status codes compared against the return values of the imported calls.
        /// </summary>
        public const Int32 Success = 0;
        public const Int32 FileNotFound = 2;
        public const Int32 AccessDenied = 5;
        public const Int32 InvalidParameter = 87;
        public const Int32 MoreData = 234;
        public const Int32 NoMoreEntries = 259;
        public const Int32 MarkedForDeletion = 1018;
        /// <summary>
        /// Capacity in characters of the buffer that receives each enumerated subkey name.
        /// </summary>
        public const Int32 BufferMaxLength = 2048;

        public enum RegWow64Options
        {
            None = 0,
            KEY_WOW64_64KEY = 0x100,
            KEY_WOW64_32KEY = 0x200,
        }

        public enum RegistryRights
        {
            ReadKey = 131097,
            WriteKey = 131078
        }


        /// <summary>
        /// Receives the handle opened by RegFind and keeps it after the call returns.
        /// </summary>
        private UIntPtr hKey;

        /// <summary>
        /// Set by GetRegistryKeyHandle: true when the 64-bit view opened the key, false when only
        /// the 32-bit view did.
        /// </summary>
        private bool bolRegistryKeyExists;

        #region<<---- Dll Import Section ---->
        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)] public static extern int RegOpenKeyExW(UIntPtr hKey, string subKey, UInt32 options, int sam, out UIntPtr phkResult);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode)] public static extern int RegEnumKeyW(UIntPtr keyBase, int index, StringBuilder nameBuffer, int bufferLength);

        [DllImport("advapi32.dll", EntryPoint = "RegQueryValueEx")] public static extern int RegQueryValueEx_DllImport(UIntPtr hKey, string lpValueName, int lpReserved, out uint lpType, StringBuilder lpData, ref int lpcbData);

        [DllImport("Advapi32.dll", CharSet = CharSet.Auto)] public static extern int RegOpenKeyEx(IntPtr hKey, string subKey, int ulOptions, int samDesired, out int phkResult);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, EntryPoint = "RegSetValueExW")] public static extern int RegSetValueEx(UIntPtr hKey, string lpValueName, int Reserved, int dwType, string lpData, int cbData);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, EntryPoint = "RegDeleteValueW")] public static extern int RegDeleteValue(IntPtr hKey, string lpValueName);
        #endregion

        /// <summary>
        /// Any name other than the two recognised hive names falls back to HKEY_LOCAL_MACHINE.
        /// </summary>
        private UIntPtr GetRootKey(String rootName)
        {
            switch (rootName)
            {
                case "HKEY_LOCAL_MACHINE":
                    return HKEY_LOCAL_MACHINE;

                case "HKEY_CURRENT_USER":
                    return HKEY_CURRENT_USER;
            }

            return HKEY_LOCAL_MACHINE;
        }

        /// <summary>
        /// Splits a full path into its hive name and the rest, then reads one value in the view
        /// chosen by osBit. It returns null when the key can't be opened.
        /// </summary>
        public String RegFind(String strKey, String strData, Int32 osBit)
        {
            String[] area = strKey.Split('\\');
            // For "HKEY_CURRENT_USER\Software\X", area[0] has 17 characters, so 18 are removed,
            // leaving "Software\X". A path with no backslash makes Remove throw
            // ArgumentOutOfRangeException.
            String pieceOfPath = strKey.Remove(0, area[0].Length + 1);
            Int32 samDesiredValue;

            // Only the exact value 32 selects the 32-bit view; every other value selects the
            // 64-bit view.
            if (osBit == 32)
            {
                samDesiredValue = KEY_WOW64_32KEY;
            }
            else
            {
                samDesiredValue = KEY_WOW64_64KEY;
            }

            if (RegOpenKeyExW(GetRootKey(area[0]), pieceOfPath, 0, KEY_READ | KEY_QUERY_VALUE | samDesiredValue, out hKey) == Success)
            {
                // The value is read as GetRegValue reads it; a missing value gives an empty string.
                return GetRegValue(hKey, strData);
            }

            return null;
        }

        #region << ----- GetRegistryKeyHandle ----->
        /// <summary>
        /// Throws ArgumentNullException for a null or empty path. It throws ApplicationException
        /// when neither registry view can open the key.
        /// </summary>
        public UIntPtr GetRegistryKeyHandle(string regKeyPath)
        {

            if (string.IsNullOrEmpty(regKeyPath)) throw new ArgumentNullException("regKeyPath");
            // Assumed true up front and cleared only when the 64-bit attempt fails, so after a
            // successful return it tells which view opened the key.
            bolRegistryKeyExists = true;

            UIntPtr hKey;
            if (RegOpenKeyExW(HKEY_CURRENT_USER, regKeyPath, 0, KEY_READ | KEY_QUERY_VALUE | KEY_WOW64_64KEY, out hKey) != Success)
            {
                bolRegistryKeyExists = false;
                if (RegOpenKeyExW(HKEY_CURRENT_USER, regKeyPath, 0, KEY_READ | KEY_QUERY_VALUE | KEY_WOW64_32KEY, out hKey) != Success)
                {
                    throw new System.ApplicationException(string.Format("", Registry.LocalMachine, regKeyPath));
                }
            }
            return hKey;
        }
        #endregion

        #region << ----- GetRegValue Method ----->
        /// <summary>
        /// The first query uses a 100-character buffer. If that call reports MoreData, it is
        /// repeated with the size the first call wrote back into intBufferSize. The result of the
        /// second call is not checked. Any other failure leaves the buffer empty, so an empty
        /// string is returned.
        /// </summary>
        public static string GetRegValue(UIntPtr RegistryHandle, string ValueName)
        {
            uint lpType;
            StringBuilder strRegValueBuffer = new StringBuilder(100);
            int intBufferSize = strRegValueBuffer.Capacity;
            // A value longer than the buffer is read again into a buffer of the size it needs.
            if (RegQueryValueEx_DllImport(RegistryHandle, ValueName, 0, out lpType, strRegValueBuffer, ref intBufferSize) == MoreData)
            {
                strRegValueBuffer = new StringBuilder(intBufferSize);
                RegQueryValueEx_DllImport(RegistryHandle, ValueName, 0, out lpType, strRegValueBuffer, ref intBufferSize);
            }
            return strRegValueBuffer.ToString();
        }
        #endregion

        /// <summary>
        /// Writes a string (REG_SZ, 1) value under an open key handle; true when the call succeeds.
        /// </summary>
        public static bool SetRegValue(UIntPtr RegistryHandle, string ValueName, string Data)
        {
            // The byte count covers UTF-16 characters plus the terminator: "abc" gives (3 + 1) * 2
            // = 8 bytes.
            return RegSetValueEx(RegistryHandle, ValueName, 0, 1, Data, (Data.Length + 1) * 2) == Success;
        }


        #region << ----- SubKeys Method ----->
        /// <summary>
        /// Gets the subkeys of a registry key
        /// </summary>
        /// <param name="sKeyPath">The sub-key to inspect</param>
        /// <returns>A dictionary with the name of each subkey found and its default value</returns>
        public Dictionary<string, string> GetSubKeys(string sKeyPath)
        {
            Dictionary<string, string> li = new Dictionary<string, string>();
            // Opens the key under HKEY_CURRENT_USER and also sets bolRegistryKeyExists, which the
            // loop below reads.
            UIntPtr hKey = GetRegistryKeyHandle(sKeyPath);

            StringBuilder sNameBuffer = new StringBuilder(BufferMaxLength);
            Int32 iIdx = 0;

            // Indexes from 0 upward until NoMoreEntries. Any other status code aborts the whole
            // enumeration with an exception.
            while (true)
            {
                Int32 iRes = RegEnumKeyW(hKey, iIdx, sNameBuffer, sNameBuffer.Capacity);

                if (iRes == Success)
                {
                    // The subkey name is enumerated under HKEY_CURRENT_USER, and its default value
                    // is read from the same path there; the view follows whichever view opened the
                    // key, 64-bit when the first attempt succeeded.
                    li.Add(sNameBuffer.ToString(), RegFind(@"HKEY_CURRENT_USER\" + sKeyPath + @"\" + sNameBuffer.ToString(), "", bolRegistryKeyExists ? 64 : 32));
                    Console.WriteLine(sNameBuffer.ToString());
                    // Clears the buffer so the next name doesn't build on the previous one; the
                    // capacity stays at BufferMaxLength.
                    sNameBuffer.Length = 0;
                }
                else if (iRes == NoMoreEntries)
                {
                    break;
                }
                else
                {
                    throw new ApplicationException("Unexpected error in EnumSubKeys");
                }

                iIdx++;
            }

            return li;
        }

        #endregion

        #region<<---- _openSubKey Method ---->
        /// <summary>
        /// Returns null for a null parent, an unmatched hive name, or any exception raised while
        /// opening the key.
        /// </summary>
        public static RegistryKey _openSubKey(RegistryKey parentKey,
    string subKeyName, bool writable, RegistryOperation.RegWow64Options options)
        {
            try
            {
                if (parentKey == null)
                    return null;

                // The parent's full name gives its hive and path; the subkey is opened from that
                // hive's base key in the view the options ask for.
                int nPos = parentKey.Name.IndexOf('\\');
                // For "HKEY_LOCAL_MACHINE\SOFTWARE" and subkey "X", sHive is "HKEY_LOCAL_MACHINE"
                // and sPath is "SOFTWARE\X". For a bare hive name, sPath is just the subkey name.
                string sHive = nPos < 0 ? parentKey.Name : parentKey.Name.Remove(nPos);
                string sPath = nPos < 0 ? subKeyName : parentKey.Name.Substring(nPos + 1) + "\\" + subKeyName;
                // RegWow64Options.None, or any other value, maps to the default view.
                RegistryView oView = options == RegWow64Options.KEY_WOW64_64KEY ? RegistryView.Registry64 :
                    (options == RegWow64Options.KEY_WOW64_32KEY ? RegistryView.Registry32 : RegistryView.Default);

                // Each hive's base key is opened in the default view only to compare its name with
                // sHive. The first hive that matches is reopened in the requested view.
                foreach (RegistryHive oHive in Enum.GetValues(typeof(RegistryHive)))
                {
                    if (RegistryKey.OpenBaseKey(oHive, RegistryView.Default).Name == sHive)
                        return RegistryKey.OpenBaseKey(oHive, oView).OpenSubKey(sPath, writable);
                }

                return null;
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        #region<<---- _getRegistryKeyHandle Method ---->
        /// <summary>
        /// Reads the private "hkey" field of RegistryKey through reflection. This works only where
        /// that field exists: otherwise GetField returns null and the call throws. The raw handle
        /// stays owned by the RegistryKey and is valid only until that key is disposed.
        /// </summary>
        public static IntPtr _getRegistryKeyHandle(RegistryKey registryKey)
        {
            SafeHandle phandle = (SafeHandle)typeof(Microsoft.Win32.RegistryKey).GetField("hkey",
                BindingFlags.NonPublic | BindingFlags.Instance).GetValue(registryKey);

            return phandle.DangerousGetHandle();
        }

        #endregion

        #region<<---- _pointerToRegistryKey Method ---->
        public static RegistryKey _pointerToRegistryKey(IntPtr hKey, bool writable, bool ownsHandle)
        {
            // Create a SafeHandles.SafeRegistryHandle from this pointer
            BindingFlags privateConstructors = BindingFlags.Instance | BindingFlags.NonPublic;
            // The SafeRegistryHandle type is looked up by name in the assembly that defines
            // SafeHandleZeroOrMinusOneIsInvalid.
            Type safeRegistryHandleType = typeof(Microsoft.Win32.SafeHandles.SafeHandleZeroOrMinusOneIsInvalid).Assembly.GetType("Microsoft.Win32.SafeHandles.SafeRegistryHandle");
            Type[] safeRegistryHandleConstructorTypes = new Type[] { typeof(IntPtr), typeof(bool) };
            // ownsHandle decides whether disposing the resulting key also closes hKey. The lookup
            // asks for non-public constructors only.
            System.Runtime.InteropServices.SafeHandle safeHandle = (System.Runtime.InteropServices.SafeHandle)safeRegistryHandleType.GetConstructor(privateConstructors, null, safeRegistryHandleConstructorTypes, null).Invoke(new object[] { hKey, ownsHandle });

            // Create a new Registry key using the private constructor using the SafeRegistryHandle
            Type registryKeyType = typeof(Microsoft.Win32.RegistryKey);
            Type[] registryKeyConstructorTypes = new Type[] { safeRegistryHandleType, typeof(bool) };
            // Wraps the safe handle with RegistryKey's non-public (SafeRegistryHandle, bool)
            // constructor; writable is passed through as the key's write permission.
            return (RegistryKey)registryKeyType.GetConstructor(privateConstructors, null, registryKeyConstructorTypes, null).Invoke(new object[] { safeHandle, writable });
        }

        #endregion
        #endregion
    }
}
