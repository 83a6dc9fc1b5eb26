/*
 * Decides whether a file counts as whitelisted by checking its Authenticode signature through
 * WinVerifyTrust and comparing its signer's public key against cOurProductWhiteList. VerifyTrust
 * copies WINTRUST_DATA and WINTRUST_FILE_INFO into unmanaged memory, calls WinVerifyTrust and
 * turns the returned HRESULT into the IsDigitallySigned and IsExpired flags. The static helpers
 * run that check on a fresh instance through HasVerifiedSignature. Only when it passes do they
 * read the signer certificate with X509Certificate.CreateFromSignedFile and reduce its public key
 * to a Crc64 checksum, which is the value the whitelist holds. IsOurProductWhiteList chains these
 * steps with text matches on the detection info, and every public static method turns exceptions
 * into false or 0.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Linq;
using System.IO;
using ScanDll;

namespace ScanEngine.WhiteList
{
    /// <summary>
    /// An instance holds one file's certificate details, filled by GetDigitalSignature, and its
    /// trust outcome, filled by VerifyTrust; the properties are plain wrappers over the private
    /// fields.
    /// </summary>
    public class cDigitalCertificate
    {
        /// <summary>
        /// Values for the fdwRevocationChecks field of WINTRUST_DATA; VerifyTrust passes None here
        /// and requests revocation checking through dwProvFlags instead.
        /// </summary>
        public enum RevocationCheckFlags
        {
            None = 0x00000000,
            WholeChain = 0x00000001
        };

        /// <summary>
        /// Values for dwStateAction; VerifyTrust uses Ignore, so no state handle is kept between
        /// calls and no Close call is needed afterwards.
        /// </summary>
        public enum StateAction
        {
            Ignore = 0x00000000,
            Verify = 0x00000001,
            Close = 0x00000002,
            AutoCache = 0x00000003,
            AutoCacheFlush = 0x00000004
        };

        /// <summary>
        /// Bit flags for dwProvFlags, which can be OR-ed together; VerifyTrust sets only
        /// RecovationCheckChainExcludeRoot, so revocation is checked for the whole chain except the
        /// root certificate.
        /// </summary>
        public enum TrustProviderFlags
        {
            UseIE4Trust = 0x00000001,
            NoIE4Chain = 0x00000002,
            NoPolicyUsage = 0x00000004,
            RevocationCheckNone = 0x00000010,
            RevocationCheckEndCert = 0x00000020,
            RevocationCheckChain = 0x00000040,
            RecovationCheckChainExcludeRoot = 0x00000080,
            Safer = 0x00000100,
            HashOnly = 0x00000200,
            UseDefaultOSVerCheck = 0x00000400,
            LifetimeSigning = 0x00000800,
            DisableMD2andMD4 = 0x00002000
        };

        /// <summary>
        /// Values for dwUIContext; VerifyTrust reports the check as being for execution rather than
        /// installation.
        /// </summary>
        public enum UIContext
        {
            Execute = 0,
            Install = 1
        };

        /// <summary>
        /// Values for dwUIChoice; VerifyTrust passes NoUI so the check never shows a dialog during
        /// a scan.
        /// </summary>
        public enum UiChoice
        {
            All = 1,
            NoUI = 2,
            NoBad = 3,
            NoGood = 4
        };

        /// <summary>
        /// Values for dwUnionChoice, which tell WinVerifyTrust what kind of structure pInfoStruct
        /// points to; File means a WINTRUST_FILE_INFO.
        /// </summary>
        public enum UnionChoice
        {
            File = 1,
            Catalog = 2,
            Blob = 3,
            Signer = 4,
            Cert = 5
        };

        /// <summary>
        /// HRESULT codes that WinVerifyTrust can return. They are declared as uint because
        /// VerifyTrust casts the int result to uint before the switch. For example, 0x800B0101 is
        /// negative as an int, but after the cast it matches CERT_E_EXPIRED.
        /// </summary>
        public const uint ERROR_SUCCESS = 0;
        public const uint TRUST_E_SUBJECT_NOT_TRUSTED = 0x800B0004;

        /// <summary>
        /// Cryptography error codes in the 0x80092xxx range; each has its own case in VerifyTrust,
        /// and each of them leaves the file treated as unsigned.
        /// </summary>
        public const uint CRYPT_E_BAD_LEN = 0x80092001;
        public const uint CRYPT_E_BAD_ENCODE = 0x80092002;
        public const uint CRYPT_E_FILE_ERROR = 0x80092003;
        public const uint CRYPT_E_NOT_FOUND = 0x80092004;
        public const uint CRYPT_E_EXISTS = 0x80092005;
        public const uint CRYPT_E_NO_PROVIDER = 0x80092006;
        public const uint CRYPT_E_SELF_SIGNED = 0x80092007;
        public const uint CRYPT_E_DELETED_PREV = 0x80092008;
        public const uint CRYPT_E_NO_MATCH = 0x80092009;
        public const uint CRYPT_E_UNEXPECTED_MSG_TYPE = 0x8009200A;
        public const uint CRYPT_E_NO_KEY_PROPERTY = 0x8009200B;
        public const uint CRYPT_E_NO_DECRYPT_CERT = 0x8009200C;
        public const uint CRYPT_E_BAD_MSG = 0x8009200D;
        public const uint CRYPT_E_NO_SIGNER = 0x8009200E;
        public const uint CRYPT_E_PENDING_CLOSE = 0x8009200F;
        public const uint CRYPT_E_REVOKED = 0x80092010;
        public const uint CRYPT_E_NO_REVOCATION_DLL = 0x80092011;
        public const uint CRYPT_E_NO_REVOCATION_CHECK = 0x80092012;
        public const uint CRYPT_E_REVOCATION_OFFLINE = 0x80092013;
        public const uint CRYPT_E_NOT_IN_REVOCATION_DATABASE = 0x80092014;
        public const uint CRYPT_E_INVALID_NUMERIC_STRING = 0x80092020;
        public const uint CRYPT_E_INVALID_PRINTABLE_STRING = 0x80092021;
        public const uint CRYPT_E_INVALID_IA5_STRING = 0x80092022;
        public const uint CRYPT_E_INVALID_X500_STRING = 0x80092023;
        public const uint CRYPT_E_NOT_CHAR_STRING = 0x80092024;
        public const uint CRYPT_E_FILERESIZED = 0x80092025;
        public const uint CRYPT_E_SECURITY_SETTINGS = 0x80092026;
        public const uint CRYPT_E_NO_VERIFY_USAGE_DLL = 0x80092027;
        public const uint CRYPT_E_NO_VERIFY_USAGE_CHECK = 0x80092028;
        public const uint CRYPT_E_VERIFY_USAGE_OFFLINE = 0x80092029;
        public const uint CRYPT_E_NOT_IN_CTL = 0x8009202A;
        public const uint CRYPT_E_NO_TRUSTED_SIGNER = 0x8009202B;
        public const uint CRYPT_E_MISSING_PUBKEY_PARA = 0x8009202C;
        public const uint CRYPT_E_OSS_ERROR = 0x80093000;

        /// <summary>
        /// Trust and certificate errors in the 0x800B01xx range; of these, only CERT_E_EXPIRED
        /// still marks the file as signed.
        /// </summary>
        public const uint TRUST_E_NOSIGNATURE = 0x800B0100;
        public const uint CERT_E_EXPIRED = 0x800B0101;
        public const uint CERT_E_VALIDITYPERIODNESTING = 0x800B0102;
        public const uint CERT_E_ROLE = 0x800B0103;
        public const uint CERT_E_PATHLENCONST = 0x800B0104;
        public const uint CERT_E_CRITICAL = 0x800B0105;
        public const uint CERT_E_PURPOSE = 0x800B0106;
        public const uint CERT_E_ISSUERCHAINING = 0x800B0107;
        public const uint CERT_E_MALFORMED = 0x800B0108;
        public const uint CERT_E_UNTRUSTEDROOT = 0x800B0109;
        public const uint CERT_E_CHAINING = 0x800B010A;
        public const uint TRUST_E_FAIL = 0x800B010B;
        public const uint CERT_E_REVOKED = 0x800B010C;
        public const uint CERT_E_UNTRUSTEDTESTROOT = 0x800B010D;
        public const uint CERT_E_REVOCATION_FAILURE = 0x800B010E;
        public const uint CERT_E_CN_NO_MATCH = 0x800B010F;
        public const uint CERT_E_WRONG_USAGE = 0x800B0110;
        public const uint TRUST_E_EXPLICIT_DISTRUST = 0x800B0111;
        public const uint CERT_E_UNTRUSTEDCA = 0x800B0112;
        public const uint CERT_E_INVALID_POLICY = 0x800B0113;
        public const uint CERT_E_INVALID_NAME = 0x800B0114;

        /// <summary>
        /// Trust-provider errors; each of them leaves both result flags false.
        /// </summary>
        public const uint TRUST_E_SYSTEM_ERROR = 0x80096001;
        public const uint TRUST_E_NO_SIGNER_CERT = 0x80096002;
        public const uint TRUST_E_COUNTER_SIGNER = 0x80096003;
        public const uint TRUST_E_CERT_SIGNATURE = 0x80096004;
        public const uint TRUST_E_TIME_STAMP = 0x80096005;
        public const uint TRUST_E_BAD_DIGEST = 0x80096010;
        public const uint TRUST_E_BASIC_CONSTRAINTS = 0x80096019;
        public const uint TRUST_E_FINANCIAL_CRITERIA = 0x8009601E;
        public const uint TRUST_E_PROVIDER_UNKNOWN = 0x800B0001;
        public const uint TRUST_E_ACTION_UNKNOWN = 0x800B0002;
        public const uint TRUST_E_SUBJECT_FORM_UNKNOWN = 0x800B0003;

        private string subject;
        private string issuer;
        private System.DateTime validFrom;
        private System.DateTime validTo;
        /// <summary>
        /// Holds a Crc64 checksum of the certificate's public key bytes rather than the key itself;
        /// 0 means no key has been read.
        /// </summary>
        private ulong publicKey;
        /// <summary>
        /// Set by VerifyTrust for a successful result and also for an expired certificate, so true
        /// does not mean the certificate is currently valid.
        /// </summary>
        private bool isDigitallySigned;
        private bool isExpired;

        /// <summary>
        /// Win32 call that writes the 8.3 short form of a path into shortPath. The int it returns
        /// is a length and is ignored by GetShortPath.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern int GetShortPathName(
		    [MarshalAs(UnmanagedType.LPTStr)]
		           string path,
		    [MarshalAs(UnmanagedType.LPTStr)]
			       StringBuilder shortPath,
            int shortPathLength);

        /// <summary>
        /// Managed mirror of the native WINTRUST_DATA. Sequential layout keeps the fields in native
        /// order, so the field order must not change, and cbStruct must carry the marshalled size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct WINTRUST_DATA
        {
            public uint cbStruct;
            public IntPtr pPolicyCallbackData;
            public IntPtr pSIPCallbackData;
            public uint dwUIChoice;
            public uint fdwRevocationChecks;
            public uint dwUnionChoice;
            public IntPtr pInfoStruct;
            public uint dwStateAction;
            public IntPtr hWVTStateData;
            public IntPtr pwszURLReference;
            public uint dwProvFlags;
            public uint dwUIContext;
        }

        /// <summary>
        /// Managed mirror of WINTRUST_FILE_INFO. Only cbStruct and the path are set, so the zero
        /// hFile makes WinVerifyTrust open the file by its path.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct WINTRUST_FILE_INFO
        {
            public uint cbStruct;
            public string pcwszFilePath;
            public IntPtr hFile;
            public IntPtr pgKnownSubject;
        }
        /// <summary>
        /// All three arguments are raw pointers: a window handle, a pointer to the action GUID and
        /// a pointer to the WINTRUST_DATA block. The int result is an HRESULT, and 0 means the
        /// signature was trusted.
        /// </summary>
        [DllImport("wintrust.dll", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode, ThrowOnUnmappableChar = true)]
        private static extern int WinVerifyTrust(IntPtr p0, IntPtr p1, IntPtr p2);

        public DateTime dtFrom { get => validFrom; set => validFrom = value; }
        public DateTime dtTo { get => validTo; set => validTo = value; }
        public bool IsDigitallySigned { get => isDigitallySigned; set => isDigitallySigned = value; }
        public bool IsExpired { get => isExpired; set => isExpired = value; }
        public string Issuer { get => issuer; set => issuer = value; }
        public UInt64 PublicKey { get => publicKey; set => publicKey = value; }
        public string Subject { get => subject; set => subject = value; }
        /// <summary>
        /// Starts Subject and Issuer as empty strings so they are never null before
        /// GetDigitalSignature runs; the dates stay at DateTime.MinValue and the key stays at 0.
        /// </summary>
        public cDigitalCertificate()
        {
            subject = string.Empty;
            issuer = string.Empty;
        }

        /// <summary>
        /// A file has to pass three gates in order: its name ends with a fixed suffix,
        /// WinVerifyTrust accepts it, and the signer's DNS name contains one of two fixed
        /// substrings. Failing any gate, or any exception, such as a null filename or a file
        /// without an embedded certificate, gives false.
        /// </summary>
        public static bool VerifyOurProductDigitalSignature(string filename)
        {
            try
            {
                if (!filename.EndsWith(StringDecoder.Decode(-1096277310 ^ -1094825440)))
                {
                    return false;
                }
                if (!HasVerifiedSignature(filename))
                {
                    return false;
                }
                // CreateFromSignedFile reads the signer certificate embedded in the file; wrapping
                // its Handle gives an X509Certificate2 so GetNameInfo can be used.
                X509Certificate2 certificate = new X509Certificate2(X509Certificate.CreateFromSignedFile(filename).Handle);
                // Takes the DNS name from the subject rather than the issuer (the false argument),
                // lowercased so the certificate's own casing does not affect the checks below.
                var finfo = certificate.GetNameInfo(X509NameType.DnsName, false).ToLower();
                if (finfo.Contains(StringDecoder.Decode(1814829144 ^ 1815777866)) || finfo.Contains(StringDecoder.Decode(1195357783 >> 1 ^ 596201747)))
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }
        /// <summary>
        /// Uses a throwaway instance so no trust state is shared between calls. It returns
        /// IsDigitallySigned, which VerifyTrust sets for ERROR_SUCCESS and CERT_E_EXPIRED, so an
        /// expired but otherwise valid signature also passes here.
        /// </summary>
        private static bool HasVerifiedSignature(string filePath)
        {
            cDigitalCertificate signature = new cDigitalCertificate();
            signature.VerifyTrust(filePath);
            return signature.IsDigitallySigned;
        }

        /// <summary>
        /// Reads only the first two bytes of the file and compares them with a fixed signature.
        /// FileShare.ReadWrite lets it open files that other processes hold open for writing. A
        /// missing or unreadable file, or any other exception, gives false.
        /// </summary>
        public static bool IsPeFile(string sPath)
        {
            FileStream stream = null;
            try
            {
                using (stream = new FileStream(sPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    byte[] header = new byte[2];
                    // For a one-byte or empty file, Read fills fewer than two bytes, and the
                    // unread slots stay zero, so the comparison fails.
                    stream.Read(header, 0, 2);
                    stream.Close(); stream.Dispose();
                    // The ASCII decoder turns any byte above 0x7F into '?', so non-ASCII headers
                    // cannot match.
                    string signature = new System.Text.ASCIIEncoding().GetString(header);
                    header = null;
                    // ToUpper makes the comparison ignore case in the file's bytes.
                    if (signature.ToUpper() == StringDecoder.Decode(-238135452 ^ -237445886))
                    {
                        return true;
                    }
                    stream.Close();
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Checks run from cheapest to most expensive: the detection text, then the whitelist's
        /// presence, the PE header, the signer key checksum, and finally the custom safe list
        /// matched against the detection text and innerObjectName. The first match returns true,
        /// and any exception returns false.
        /// </summary>
        public static bool IsOurProductWhiteList( string sFileName, string malwareinfo, string innerObjectName = "")
        {
            UInt64 productKey = 0;
            string shortPath = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(malwareinfo))
                {
                    return false;
                }
                string malwareInfoLower = malwareinfo.ToLower();
                bool isSysProduct = false;
                // A match here on the lowercased detection info whitelists the item without
                // opening the file at all.
                if (malwareInfoLower.Contains( StringDecoder.Decode(-1040602871 ^ 95295271 ^ -1002359744)))
                {
                    return true;
                }
                // When the whitelist is not loaded, the method returns false before any file
                // access, so the custom safe list below is not consulted either.
                if (cOurProductWhiteList.oProductWhiteList == null)
                {
                    return false;
                }
                // All further file access uses the short path. If it comes back empty, the
                // original name is used instead.
                shortPath = GetShortPath(sFileName);
                if (string.IsNullOrEmpty(shortPath))
                {
                    shortPath =  sFileName;
                }
                if (!IsPeFile(shortPath))
                {
                    return false;
                }
                // Returns 0 when the signature does not verify or the certificate cannot be read,
                // so unsigned files fall through to the text checks below.
                productKey = GetPublicKeyOfOurProducts(shortPath, ref isSysProduct);
                if (isSysProduct)
                {
                    return true;
                }
                // The whitelist holds Crc64 checksums of signer public keys. Any file signed with
                // a listed key passes, whatever its name. The productKey > 0 test keeps the 0
                // failure value from being looked up.
                if (productKey > 0 && cOurProductWhiteList.oProductWhiteList.Contains(productKey))
                {
                    return true;
                }
                // Each entry is matched as a substring of the lowercased detection info, so an
                // entry containing uppercase letters can never match.
                if (cOurProductWhiteList.oCustomSafeList.Any(x => malwareInfoLower.Contains(x)) == true)
                {
                    return true;
                }
                // Uses the same substring rule as above, applied to the lowercased inner object
                // name. An empty or defaulted name skips this step.
                if (!string.IsNullOrEmpty(innerObjectName) && cOurProductWhiteList.oCustomSafeList.Any(x => innerObjectName.ToLower().Contains(x)) == true)
                {
                    return true;
                }

                return false;
            }
            catch (Exception)
            {
            }
            return false;
        }
        /// <summary>
        /// Result is Crc64.Compute seeded with 0 over the signer certificate's public key bytes, or
        /// 0 when WinVerifyTrust rejects the file or reading the certificate throws. IsSysProduct
        /// is reset to false on entry.
        /// </summary>
        public static UInt64 GetPublicKeyOfOurProducts(string productPath, ref bool IsSysProduct)
        {
             UInt64 keyChecksum = 0;
            IsSysProduct = false;
            try
            {
                if (!HasVerifiedSignature(productPath))
                {
                    return 0;
                }
                 // Reading the certificate only happens after the trust check, so the checksum
                 // always comes from a signature that WinVerifyTrust accepted, possibly an expired
                 // one.
                 X509Certificate2 certificate = new X509Certificate2(X509Certificate.CreateFromSignedFile(productPath));
                 byte[] keyBytes = certificate.GetPublicKey();
                keyChecksum = Crc64.Compute(0, keyBytes);
                return keyChecksum;
            }
            catch (Exception)
            {
                keyChecksum = 0;
            }
            return keyChecksum;
        }

        /// <summary>
        /// Thin wrapper over HasVerifiedSignature that turns any exception into false, with the
        /// same acceptance of expired certificates.
        /// </summary>
        public static bool VerifySignature(string sFilePath)
        { 
            try
            {
                return HasVerifiedSignature(sFilePath);

            }
            catch (Exception)
            {
            }
            return false;

        }

        /// <summary>
        /// Uses a 255-character buffer. If the call writes nothing, the builder stays empty and the
        /// empty string goes back to the caller, which IsOurProductWhiteList treats as "use the
        /// original path".
        /// </summary>
        public static string GetShortPath(string path)
        {
             StringBuilder shortPath = new StringBuilder(255);
            GetShortPathName(path, shortPath, 255);
             string result = shortPath.ToString();
            shortPath = null;
            return result;
        }

        /// <summary>
        /// Fills publicKey, subject, issuer and the validity dates from the file's embedded
        /// certificate without checking trust. Pair it with VerifyTrust when trust matters. If
        /// anything throws, the fields keep whatever values they had before.
        /// </summary>
        public void GetDigitalSignature(string filePath)
        {
            try
            {
                X509Certificate2 certificate = new X509Certificate2(X509Certificate.CreateFromSignedFile(filePath));
                byte[] keyBytes = certificate.GetPublicKey();
                // Stores the same Crc64 checksum that GetPublicKeyOfOurProducts computes, so the
                // two values can be compared directly.
                publicKey = Crc64.Compute(0, keyBytes);
                subject = certificate.Subject;
                issuer = certificate.Issuer;
                validFrom = certificate.NotBefore;
                validTo = certificate.NotAfter;
                certificate = null;
                keyBytes = null;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds the WinVerifyTrust input in unmanaged memory, makes the call, frees the memory,
        /// and then maps the HRESULT onto IsDigitallySigned and IsExpired. Any exception leaves
        /// both flags as they were before the call.
        /// </summary>
        public void VerifyTrust(string filePath)
        {
            try
            {
                 string path = filePath;
                 // The action GUID picks which trust policy WinVerifyTrust applies; its text comes
                 // from StringDecoder.
                 Guid actionId = new Guid(StringDecoder.Decode(-1743702417 ^ -1744323347));
                 WINTRUST_FILE_INFO fileInfo = new  WINTRUST_FILE_INFO()
                {
                    pcwszFilePath = path,
                    cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_FILE_INFO))
                 };

                 // pInfoStruct needs its own unmanaged block because WinVerifyTrust reads the file
                 // info through a raw pointer.
                 WINTRUST_DATA trustData = new  WINTRUST_DATA()
                {
                    cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_DATA)),
                    pInfoStruct = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WINTRUST_FILE_INFO)))
                };
                // The false argument is correct because the block is new and holds no earlier
                // structure that would need freeing.
                Marshal.StructureToPtr(fileInfo, trustData.pInfoStruct, false);
                trustData.dwUnionChoice = (uint)UnionChoice.File;
                trustData.pPolicyCallbackData = IntPtr.Zero;
                trustData.pSIPCallbackData = IntPtr.Zero;
                trustData.dwUIChoice = (uint)UiChoice.NoUI;
                trustData.fdwRevocationChecks = (uint)RevocationCheckFlags.None;
                trustData.dwStateAction = (uint)StateAction.Ignore;
                trustData.hWVTStateData = IntPtr.Zero;
                trustData.pwszURLReference = IntPtr.Zero;
                // Revocation checking is requested here through the provider flags, while
                // fdwRevocationChecks above stays None.
                trustData.dwProvFlags = (uint)TrustProviderFlags.RecovationCheckChainExcludeRoot;
                trustData.dwUIContext = (uint)UIContext.Execute;
                 // The GUID is copied into unmanaged memory because WinVerifyTrust takes a pointer
                 // to it, not a value.
                 IntPtr actionIdPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Guid)));
                Marshal.StructureToPtr(actionId, actionIdPtr, false);
                 IntPtr trustDataPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WINTRUST_DATA)));
                // This copy has to come after every trustData field is set; anything assigned
                // later would not reach the native block.
                Marshal.StructureToPtr(trustData, trustDataPtr, false);
                 // An hwnd of -1 tells WinVerifyTrust that no interactive user is present, which
                 // works together with NoUI to keep the check silent.
                 int result = WinVerifyTrust(new IntPtr(-1), actionIdPtr, trustDataPtr);
                // DestroyStructure releases the unmanaged path string that StructureToPtr created
                // inside pInfoStruct. It must run before FreeHGlobal releases the block that holds
                // the pointer to that string.
                Marshal.DestroyStructure(trustData.pInfoStruct, typeof(WINTRUST_FILE_INFO));
                Marshal.FreeHGlobal(trustData.pInfoStruct);
                Marshal.FreeHGlobal(actionIdPtr);
                Marshal.FreeHGlobal(trustDataPtr);
                // Both flags are reset after the call so a reused instance does not keep an
                // earlier file's result; only the success and expired cases set them back to true.
                IsDigitallySigned = false;
                IsExpired = false;
                string message = string.Empty;
                // Casting the int result to uint lets negative HRESULTs match the uint constants.
                // For example, int -2146762496 becomes 0x800B0100, which matches
                // TRUST_E_NOSIGNATURE.
                switch ((uint)result)
                {

                    // Only a zero result, together with the expired case below, marks the file as
                    // signed.
                    case ERROR_SUCCESS:
                        message = StringDecoder.Decode(936430171 ^ 935739529);
                        IsDigitallySigned = true;
                        break;
                    // This case and every other error case below, apart from CERT_E_EXPIRED, only
                    // pick a message, so the file stays unsigned and not expired.
                    case CRYPT_E_BAD_LEN:
                        message = StringDecoder.Decode(-767649685 ^ -769125549);
                        break;
                    case CRYPT_E_BAD_ENCODE:
                        message = StringDecoder.Decode(1678354426 ^ 1679764554);
                        break;
                    case CRYPT_E_FILE_ERROR:
                        message = StringDecoder.Decode(-1592306582 ^ -1593714570);
                        break;
                    case CRYPT_E_NOT_FOUND:
                        message = StringDecoder.Decode(33758317 ^ -1555286518 ^ -1587960083);
                        break;
                    case CRYPT_E_EXISTS:
                        message = StringDecoder.Decode(-1883532264 ^ -1884481324);
                        break;
                    case CRYPT_E_NO_PROVIDER:
                        message = StringDecoder.Decode(862367083 ^ 862986359);
                        break;
                    case CRYPT_E_SELF_SIGNED:
                        message = StringDecoder.Decode(-2049222392 ^ -2050108276);
                        break;
                    case CRYPT_E_DELETED_PREV:
                        message = StringDecoder.Decode(815968476 << 4 ^ 171802650);
                        break;
                    case CRYPT_E_NO_MATCH:
                        message = StringDecoder.Decode(1422572412 ^ 1423717690);
                        break;
                    case CRYPT_E_UNEXPECTED_MSG_TYPE:
                        message = StringDecoder.Decode(-91065474 ^ -91947534);
                        break;
                    case CRYPT_E_NO_KEY_PROPERTY:
                        message = StringDecoder.Decode(-1743702417 ^ -1744324239);
                        break;
                    case CRYPT_E_NO_DECRYPT_CERT:
                        message = StringDecoder.Decode(259822052 ^ 258612860);
                        break;
                    case CRYPT_E_BAD_MSG:
                        message = StringDecoder.Decode(-1743702417 ^ -1744329137);
                        break;
                    case CRYPT_E_NO_SIGNER:
                        message = StringDecoder.Decode(-1013665321 ^ -1014882021);
                        break;
                    case CRYPT_E_PENDING_CLOSE:
                        message = StringDecoder.Decode((-1237691497 - 507549959) ^ -1745933330);
                        break;
                    case CRYPT_E_REVOKED:
                        message = StringDecoder.Decode(1814829144 ^ 1815775662);
                        break;
                    case CRYPT_E_NO_REVOCATION_DLL:
                        message = StringDecoder.Decode(-1977774132 ^ -1978982916);
                        break;
                    case CRYPT_E_NO_REVOCATION_CHECK:
                        message = StringDecoder.Decode(1814829144 ^ 1815775986);
                        break;
                    case CRYPT_E_REVOCATION_OFFLINE:
                        message = StringDecoder.Decode(1612969023 ^ 2065565512 ^ 455827507);
                        break;
                    case CRYPT_E_NOT_IN_REVOCATION_DATABASE:
                        message = StringDecoder.Decode(1011811099 ^ 1012504337);
                        break;
                    case CRYPT_E_INVALID_NUMERIC_STRING:
                        message = StringDecoder.Decode(~-1181088091 ^ 1181969914);
                        break;
                    case CRYPT_E_INVALID_PRINTABLE_STRING:
                        message = StringDecoder.Decode(-127240286 ^ -1337050385 ^ 1211292081);
                        break;
                    case CRYPT_E_INVALID_IA5_STRING:
                        message = StringDecoder.Decode((771501344 - -1042954463) ^ 1815146659);
                        break;
                    case CRYPT_E_INVALID_X500_STRING:
                        message = StringDecoder.Decode(350728350 >> 2 ^ 86997453);
                        break;
                    case CRYPT_E_NOT_CHAR_STRING:
                        message = StringDecoder.Decode(738548383 ^ 739494929);
                        break;
                    case CRYPT_E_FILERESIZED:
                        message = StringDecoder.Decode(1011811099 ^ 1012503771);
                        break;
                    case CRYPT_E_SECURITY_SETTINGS:
                        message = StringDecoder.Decode((-438769567 - -989188028) ^ 551035109);
                        break;
                    case CRYPT_E_NO_VERIFY_USAGE_DLL:
                        message = StringDecoder.Decode(1612969023 ^ 2065565512 ^ 455829987);
                        break;
                    case CRYPT_E_NO_VERIFY_USAGE_CHECK:
                        message = StringDecoder.Decode(328398774 ^ 327445666);
                        break;
                    case CRYPT_E_VERIFY_USAGE_OFFLINE:
                        message = StringDecoder.Decode(-238135452 ^ -237449992);
                        break;
                    case CRYPT_E_NOT_IN_CTL:
                        message = StringDecoder.Decode(2070861245 << 5 ^ 1842097138);
                        break;
                    case CRYPT_E_NO_TRUSTED_SIGNER:
                        message = StringDecoder.Decode(25756063 ^ 1130769025 ^ 1123661780);
                        break;
                    case CRYPT_E_MISSING_PUBKEY_PARA:
                        message = StringDecoder.Decode(667957534 ^ 1766365791 ^ 1317944891);
                        break;
                    case CRYPT_E_OSS_ERROR:
                        message = StringDecoder.Decode(653430021 ^ 652480743);
                        break;
                    // A file with no signature at all lands here and stays unsigned.
                    case TRUST_E_NOSIGNATURE:
                        message = StringDecoder.Decode(1011811099 ^ 1012508217);
                        break;
                    // An expired certificate still counts as signed, with IsExpired set as well,
                    // so callers that read only IsDigitallySigned accept expired signers.
                    case CERT_E_EXPIRED:
                        message = StringDecoder.Decode(25756063 ^ 1130769025 ^ 1123651146);
                        IsDigitallySigned = true;
                        IsExpired = true;
                        break;
                    case CERT_E_VALIDITYPERIODNESTING:
                        message = StringDecoder.Decode(-922477473 >> 1 ^ -460019619);
                        break;
                    case CERT_E_ROLE:
                        message = StringDecoder.Decode(2070861245 << 5 ^ 1842090146);
                        break;
                    case CERT_E_PATHLENCONST:
                        message = StringDecoder.Decode(-443967993 ^ -442551873);
                        break;
                    case CERT_E_CRITICAL:
                        message = StringDecoder.Decode(72364606 ^ 71735926);
                        break;
                    case CERT_E_PURPOSE:
                        message = StringDecoder.Decode(-1080047736 ^ -1081512112);
                        break;
                    case CERT_E_ISSUERCHAINING:
                        message = StringDecoder.Decode(-1977774132 ^ -1978980682);
                        break;
                    case CERT_E_MALFORMED:
                        message = StringDecoder.Decode(-1073021280 ^ -1071885128);
                        break;
                    case CERT_E_UNTRUSTEDROOT:
                        message = StringDecoder.Decode(498108291 >> 5 ^ 16461520);
                        break;
                    case CERT_E_CHAINING:
                        message = StringDecoder.Decode(1068389989 ^ 1069088171);
                        break;
                    case TRUST_E_FAIL:
                        message = StringDecoder.Decode(446253823 ^ 445638311);
                        break;
                    case CERT_E_REVOKED:
                        message = StringDecoder.Decode(344880603 ^ 345561427);
                        break;
                    case CERT_E_UNTRUSTEDTESTROOT:
                        message = StringDecoder.Decode(-1986195606 ^ -1987337320);
                        break;
                    case CERT_E_REVOCATION_FAILURE:
                        message = StringDecoder.Decode(-1986195606 ^ -1987337562);
                        break;
                    case CERT_E_CN_NO_MATCH:
                        message = StringDecoder.Decode(1011811099 ^ 1012510051);
                        break;
                    case CERT_E_WRONG_USAGE:
                        message = StringDecoder.Decode(1412857638 >> 1 ^ 705532259);
                        break;
                    case TRUST_E_EXPLICIT_DISTRUST:
                        message = StringDecoder.Decode((1286565217 - -693399553) ^ 1981116988);
                        break;
                    case CERT_E_UNTRUSTEDCA:
                        message = StringDecoder.Decode(-598337110 ^ -599738780);
                        break;
                    case CERT_E_INVALID_POLICY:
                        message = StringDecoder.Decode(-1105514019 ^ -1106411153);
                        break;
                    case CERT_E_INVALID_NAME:
                        message = StringDecoder.Decode(-2113917145 << 3 ^ 269994436);
                        break;
                    case TRUST_E_SYSTEM_ERROR:
                        message = StringDecoder.Decode((-1160610222 + 343204730) ^ -816709906);
                        break;
                    case TRUST_E_NO_SIGNER_CERT:
                        message = StringDecoder.Decode(-1713395304 ^ 128666477 ^ -1637712517);
                        break;
                    case TRUST_E_COUNTER_SIGNER:
                        message = StringDecoder.Decode(~1413628343 ^ -1414848938);
                        break;
                    case TRUST_E_CERT_SIGNATURE:
                        message = StringDecoder.Decode(851971016 ^ 853453758);
                        break;
                    case TRUST_E_TIME_STAMP:
                        message = StringDecoder.Decode(328398774 ^ 327440212);
                        break;
                    case TRUST_E_BAD_DIGEST:
                        message = StringDecoder.Decode((-1237691497 - 507549959) ^ -1745937640);
                        break;
                    case TRUST_E_BASIC_CONSTRAINTS:
                        message = StringDecoder.Decode(-1503152969 ^ -1502538425);
                        break;
                    case TRUST_E_FINANCIAL_CRITERIA:
                        message = StringDecoder.Decode(~1022415640 ^ -1021735277);
                        break;
                    case TRUST_E_PROVIDER_UNKNOWN:
                        message = StringDecoder.Decode(1470400210 ^ 1471292876);
                        break;
                    case TRUST_E_ACTION_UNKNOWN:
                        message = StringDecoder.Decode(1082092156 ^ 1080674604);
                        break;
                    case TRUST_E_SUBJECT_FORM_UNKNOWN:
                        message = StringDecoder.Decode((1286565217 - -693399553) ^ 1981118820);
                        break;
                    case TRUST_E_SUBJECT_NOT_TRUSTED:
                        message = StringDecoder.Decode(259822052 ^ 258618670);
                        break;
                    // Codes that are not listed keep both flags false, just like the named error
                    // cases.
                    default:
                        message = string.Format(StringDecoder.Decode(132520241 ^ 133205429), message);
                        break;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
