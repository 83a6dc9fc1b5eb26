/*
 * Reads the signer certificate from a file's embedded signature and asks Windows whether that
 * signature is trusted, storing both outcomes on the instance for callers to read.
 * GetDigitalSignature uses the .NET X509 classes to fill Subject, Issuer, dtFrom, ValidTo and
 * PublicKey, and logs and swallows any failure. VerifyTrust builds WINTRUST_FILE_INFO and
 * WINTRUST_DATA and copies them, with an action GUID, into unmanaged memory. It then calls
 * WinVerifyTrust from wintrust.dll, frees that memory and maps the returned code onto
 * IsDigitallySigned and IsExpired. The two methods share no fields and neither depends on the
 * other having run first.
 */
using System;
using System.Runtime.InteropServices;
using security = System.Security.Cryptography;

namespace ScanDll
{
    /// <summary>
    /// Mutable result holder together with the two methods that fill it; one instance can be reused
    /// for several files, and each successful call replaces the values from the earlier file rather
    /// than merging with them.
    /// </summary>
    public class cDigitalCertificate
    {
        #region Constants

        // Error codes

        public const uint ERROR_SUCCESS = 0x00000000;
        /// <summary>
        /// Codes are declared as uint because values such as 0x800B0004 exceed int.MaxValue; as
        /// uint they compare directly against the uint that WinVerifyTrust returns in VerifyTrust's
        /// switch.
        /// </summary>
        public const uint TRUST_E_SUBJECT_NOT_TRUSTED = 0x800B0004;
        public const uint CRYPT_E_BAD_LEN = 0x80091001;
        public const uint CRYPT_E_BAD_ENCODE = 0x80091002;
        public const uint CRYPT_E_FILE_ERROR = 0x80091003;
        public const uint CRYPT_E_NOT_FOUND = 0x80091004;
        public const uint CRYPT_E_EXISTS = 0x80091005;
        public const uint CRYPT_E_NO_PROVIDER = 0x80091006;
        public const uint CRYPT_E_SELF_SIGNED = 0x80091007;
        public const uint CRYPT_E_DELETED_PREV = 0x80091008;
        public const uint CRYPT_E_NO_MATCH = 0x80091009;
        public const uint CRYPT_E_UNEXPECTED_MSG_TYPE = 0x8009100A;
        public const uint CRYPT_E_NO_KEY_PROPERTY = 0x8009100B;
        public const uint CRYPT_E_NO_DECRYPT_CERT = 0x8009100C;
        public const uint CRYPT_E_BAD_MSG = 0x8009100D;
        public const uint CRYPT_E_NO_SIGNER = 0x8009100E;
        public const uint CRYPT_E_PENDING_CLOSE = 0x8009100F;
        public const uint CRYPT_E_REVOKED = 0x80091010;
        public const uint CRYPT_E_NO_REVOCATION_DLL = 0x80091011;
        public const uint CRYPT_E_NO_REVOCATION_CHECK = 0x80091012;
        public const uint CRYPT_E_REVOCATION_OFFLINE = 0x80091013;
        public const uint CRYPT_E_NOT_IN_REVOCATION_DATABASE = 0x80091014;
        public const uint CRYPT_E_INVALID_NUMERIC_STRING = 0x80091020;
        public const uint CRYPT_E_INVALID_PRINTABLE_STRING = 0x80091021;
        public const uint CRYPT_E_INVALID_IA5_STRING = 0x80091022;
        public const uint CRYPT_E_INVALID_X500_STRING = 0x80091023;
        public const uint CRYPT_E_NOT_CHAR_STRING = 0x80091024;
        public const uint CRYPT_E_FILERESIZED = 0x80091025;
        public const uint CRYPT_E_SECURITY_SETTINGS = 0x80091026;
        public const uint CRYPT_E_NO_VERIFY_USAGE_DLL = 0x80091027;
        public const uint CRYPT_E_NO_VERIFY_USAGE_CHECK = 0x80091028;
        public const uint CRYPT_E_VERIFY_USAGE_OFFLINE = 0x80091029;
        public const uint CRYPT_E_NOT_IN_CTL = 0x8009102A;
        public const uint CRYPT_E_NO_TRUSTED_SIGNER = 0x8009102B;
        public const uint CRYPT_E_MISSING_PUBKEY_PARA = 0x8009102C;
        public const uint CRYPT_E_OSS_ERROR = 0x80093000;
        public const uint TRUST_E_NOSIGNATURE = 0x800B0100;
        /// <summary>
        /// CERT_E_EXPIRED is the only failure code that VerifyTrust still counts as signed.
        /// </summary>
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

        // Trust operation return codes:

        public const uint TRUST_E_SYSTEM_ERROR = 0x80096001;
        public const uint TRUST_E_NO_SIGNER_CERT = 0x80096002;
        public const uint TRUST_E_COUNTER_SIGNER = 0x80096003;
        public const uint TRUST_E_CERT_SIGNATURE = 0x80096004;
        public const uint TRUST_E_TIME_STAMP = 0x80096005;
        public const uint TRUST_E_BAD_DIGEST = 0x80096010;
        public const uint TRUST_E_BASIC_CONSTRAINTS = 0x80096019;
        public const uint TRUST_E_FINANCIAL_CRITERIA = 0x8009601E;

        /// <summary>
        /// Every constant in this region appears as a case label in VerifyTrust, so the compiler
        /// rejects any duplicate value added here.
        /// </summary>
        public const uint TRUST_E_PROVIDER_UNKNOWN = 0x800B0001;
        public const uint TRUST_E_ACTION_UNKNOWN = 0x800B0002;
        public const uint TRUST_E_SUBJECT_FORM_UNKNOWN = 0x800B0003;
        #endregion

        #region WINTRUST.h

        #region Enumerations

        /// <summary>
        /// Values 0 and 1 go into dwUIContext; VerifyTrust passes Execute.
        /// </summary>
        public enum UIContext
        {
            Execute,
            Install
        } 

        /// <summary>
        /// Tells WinVerifyTrust how to read pInfoStruct; VerifyTrust uses File, so pInfoStruct must
        /// point at a marshalled WINTRUST_FILE_INFO.
        /// </summary>
        public enum UnionChoice
        {
            File = 1,
            Catalog = 2,
            Blob = 3,
            Signer = 4,
            Cert = 5
        }
        /// <summary>
        /// Values start at 1, so 0 is not a member; VerifyTrust passes NoUI so that the check runs
        /// without dialogs.
        /// </summary>
        public enum UiChoice
        {
            All = 1,
            NoUI = 2,
            NoBad = 3,
            NoGood = 4
        }

        /// <summary>
        /// With Ignore, no state handle is kept between calls, so VerifyTrust needs no Verify/Close
        /// pair and hWVTStateData stays zero.
        /// </summary>
        public enum StateAction
        {
            Ignore = 0x00000000,
            Verify = 0x00000001,
            Close = 0x00000002,
            AutoCache = 0x00000003,
            AutoCacheFlush = 0x00000004
        }

        /// <summary>
        /// Single-bit values that can be combined with | into dwProvFlags without overlapping;
        /// VerifyTrust sets only the 0x80 bit.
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
        }
        /// <summary>
        /// Values for fdwRevocationChecks, a field separate from the revocation bits in
        /// TrustProviderFlags; VerifyTrust passes None here while setting a chain revocation bit in
        /// dwProvFlags.
        /// </summary>
        public enum RevocationCheckFlags
        {
            None = 0x00000000,
            WholeChain = 0x00000001
        }
        #endregion
        #region Structures
        /// <summary>
        /// Sequential layout copies the fields in declaration order, so that order must match the
        /// native structure. CharSet.Unicode makes the LPTStr path marshal as a UTF-16 string, and
        /// StructureToPtr allocates an unmanaged copy of it that DestroyStructure must release.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WINTRUST_FILE_INFO
        {
            /// <summary>
            /// Set from Marshal.SizeOf so that it matches the marshalled size, which grows with
            /// pointer width on 64-bit processes.
            /// </summary>
            public UInt32 cbStruct;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string pcwszFilePath; // LPCWSTR, file to be verified
            /// <summary>
            /// VerifyTrust leaves this zero, so the file is reached through its path alone.
            /// </summary>
            public IntPtr hFile; // HANDLE, open handle to pwszFilePath
            public IntPtr pgKnownSubject; // GUID, optional: act as if this subject
        }

        /// <summary>
        /// Holds only integers and pointers, so StructureToPtr copies it without allocating
        /// anything extra, and FreeHGlobal alone releases it; the field order must match the native
        /// declaration.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct WINTRUST_DATA
        {
            public UInt32 cbStruct; // Size of the stucture 
            public IntPtr pPolicyCallbackData; // Optional: used to pass data between the app and policy 
            public IntPtr pSIPCallbackData; // Optional: used to pass data between the app and SIP. 
            public UInt32 dwUIChoice; // Required: display no UI
            public UInt32 fdwRevocationChecks; // Required: no revocation checking
            public UInt32 dwUnionChoice; // Required: pass info to WVT via the FileInfo structure
            /// <summary>
            /// Address of the unmanaged WINTRUST_FILE_INFO copy; it has to be assigned before this
            /// struct is itself marshalled, because the unmanaged copy is a snapshot.
            /// </summary>
            public IntPtr pInfoStruct;
            public UInt32 dwStateAction;
            /// <summary>
            /// Stays zero whenever dwStateAction is Ignore.
            /// </summary>
            public IntPtr hWVTStateData;
            public IntPtr pwszURLReference;  // LPWSTR
            /// <summary>
            /// Bits taken from TrustProviderFlags.
            /// </summary>
            public UInt32 dwProvFlags;
            public UInt32 dwUIContext;
        }
        #endregion
        #endregion

        #region Variables
        /// <summary>
        /// Subject and Issuer start as empty strings, so readers never see null before
        /// GetDigitalSignature has succeeded or after it has failed.
        /// </summary>
        private string _subject = string.Empty;

        public string Subject
        {
            set => _subject = value;
            get => _subject;
        }
        private string _issuer = string.Empty;

        public string Issuer
        {
            set => _issuer = value;
            get => _issuer;
        }
        /// <summary>
        /// Both dates start as default(DateTime) and change only when GetDigitalSignature succeeds.
        /// </summary>
        private DateTime _dtFrom;

        public DateTime dtFrom
        {
            set => _dtFrom = value;
            get => _dtFrom;
        }
        private DateTime _dtTo;

        public DateTime ValidTo
        {
            set => _dtTo = value;
            get => _dtTo;
        }
        /// <summary>
        /// Holds the 64-bit value that Crc64.Compute returns for the public key bytes, not the key
        /// bytes themselves.
        /// </summary>
        private ulong _pubKeyCrc64;

        public ulong PublicKey
        {
            set => _pubKeyCrc64 = value;
            get => _pubKeyCrc64;
        }
        /// <summary>
        /// Written only by VerifyTrust: true for ERROR_SUCCESS and for CERT_E_EXPIRED.
        /// </summary>
        private bool _isDigitallySigned = false; 
        public bool IsDigitallySigned
        {
            set => _isDigitallySigned = value;
            get => _isDigitallySigned;
        }
        /// <summary>
        /// True only after VerifyTrust receives CERT_E_EXPIRED, which also sets IsDigitallySigned.
        /// </summary>
        private bool _isExpired = false;  
        public bool IsExpired
        {
            set => _isExpired = value;
            get => _isExpired;
        }
        #endregion

        #region Method
        public cDigitalCertificate()
        {
        }

        #region Crypt32.dll
        /// <summary>
        /// Both pointer arguments must refer to unmanaged memory that stays valid until the call
        /// returns; the uint result is ERROR_SUCCESS or one of the failure codes declared above.
        /// </summary>
        [DllImport(@"wintrust.dll", EntryPoint = "WinVerifyTrust", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, ThrowOnUnmappableChar = true)]
        private static extern uint WinVerifyTrust(
                        IntPtr hWnd,
                        IntPtr pgActionID,// GUID
                        IntPtr pWinTrustData);// WINTRUST_DATA
        #endregion

        /// <summary>
        /// CreateFromSignedFile throws when the file has no embedded signature or cannot be read.
        /// The exception is logged and swallowed, and nothing is reset, so every property keeps its
        /// earlier value and the caller gets no failure signal from the method itself.
        /// </summary>
        public void GetDigitalSignature(string filePath)
        {
            try
            {
                // Wrapping the result in X509Certificate2 gives access to NotBefore and NotAfter,
                // which the base X509Certificate does not expose as properties.
                var cert = new security.X509Certificates.X509Certificate2(security.X509Certificates.X509Certificate.CreateFromSignedFile(filePath));
                var arrByte = cert.GetPublicKey();
                // The checksum is seeded with 0 and is stored in place of the raw key bytes.
                var _crc64 = Crc64.Compute(0, arrByte);
                PublicKey = _crc64;
                // Subject and Issuer are the distinguished-name strings as X509Certificate formats
                // them.
                Subject = cert.Subject;
                Issuer = cert.Issuer;
                dtFrom = cert.NotBefore;
                ValidTo = cert.NotAfter;
                cert = null;
                arrByte = null;
            }
            catch (Exception ex)
            {
                // Only the message is logged under the method name; the exception type and stack
                // trace are dropped.
                cGlobal.oLogger.WriteLog("GetDigitalSignature", ex.Message);
            }

        }

        /// <summary>
        /// Verifies the file's embedded signature through WinVerifyTrust and sets the two flags
        /// from the result. The steps run in a fixed order: marshal the file info, point the trust
        /// data at it, marshal the GUID and the trust data, make the call, free all three blocks,
        /// then map the code.
        /// </summary>
        public void VerifyTrust(string filePath)
        {
            var filePath1 = filePath;

            // Selects the policy that WinVerifyTrust applies; it is copied into unmanaged memory
            // below because the extern takes a raw pointer.
            Guid guidAction = new Guid("{00AAC56B-CD44-11d0-8CC2-00C04FC295EE}");

            WINTRUST_FILE_INFO fileInfo; 
            fileInfo = new WINTRUST_FILE_INFO();
            fileInfo.pcwszFilePath = filePath1;
            // Marshal.SizeOf gives the unmanaged size, which is the size the native side checks.
            fileInfo.cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_FILE_INFO));

            WINTRUST_DATA wintrustData;

            wintrustData = new WINTRUST_DATA();
            wintrustData.cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_DATA));

            // Allocated before wintrustData is filled, because pInfoStruct needs this address.
            IntPtr trustFileInfoPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WINTRUST_FILE_INFO)));
            // fDeleteOld is false because the block is fresh and holds no earlier path string to
            // free; this call allocates the unmanaged path string.
            Marshal.StructureToPtr(fileInfo, trustFileInfoPtr, false);

            wintrustData.pInfoStruct = trustFileInfoPtr; 
            wintrustData.dwUnionChoice = (uint)UnionChoice.File;
            wintrustData.pPolicyCallbackData = IntPtr.Zero;
            wintrustData.pSIPCallbackData = IntPtr.Zero;
            wintrustData.dwUIChoice = (uint)UiChoice.NoUI;
            // fdwRevocationChecks is None while dwProvFlags requests a chain check excluding the
            // root; both values reach WinVerifyTrust exactly as set.
            wintrustData.fdwRevocationChecks = (uint)RevocationCheckFlags.None;
            // Ignore means no state handle comes back, so no second Close call is needed.
            wintrustData.dwStateAction = (uint)StateAction.Ignore;
            wintrustData.hWVTStateData = IntPtr.Zero;
            wintrustData.pwszURLReference = IntPtr.Zero;
            // Only this one provider bit is set; all other TrustProviderFlags stay off.
            wintrustData.dwProvFlags = (uint)TrustProviderFlags.RecovationCheckChainExcludeRoot; //0x00000080;
            wintrustData.dwUIContext = (uint)UIContext.Execute;

            // Guid is a plain 16-byte value, so its copy needs only FreeHGlobal and no
            // DestroyStructure.
            var stringAction = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Guid)));
            Marshal.StructureToPtr(guidAction, stringAction, false);

            // Marshalled only after every field, including pInfoStruct, is assigned, since later
            // changes to wintrustData would not reach the unmanaged copy.
            var stringData = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WINTRUST_DATA)));
            Marshal.StructureToPtr(wintrustData, stringData, false);


            // The window handle passed is -1 rather than a real window, and together with
            // UiChoice.NoUI the check runs without prompting the user.
            uint result = WinVerifyTrust(new IntPtr(-1), stringAction, stringData);

            // Frees the path string that StructureToPtr allocated for pcwszFilePath; it must run
            // before FreeHGlobal, while the block that holds the pointer to that string is still
            // valid.
            Marshal.DestroyStructure(trustFileInfoPtr, typeof(WINTRUST_FILE_INFO));
            Marshal.FreeHGlobal(trustFileInfoPtr);
            // The Guid and WINTRUST_DATA blocks hold no marshal-allocated members, so freeing the
            // blocks is enough; all freeing happens after WinVerifyTrust returns, because the call
            // reads through these pointers.
            Marshal.FreeHGlobal(stringAction);
            Marshal.FreeHGlobal(stringData);

            // Both flags are reset here so that values from an earlier call on this instance do
            // not survive a result that sets neither flag.
            _isDigitallySigned = false;
            _isExpired = false;
            var message = string.Empty;

            // Only two results change the flags. For example, 0x00000000 gives signed true and
            // expired false; 0x800B0101 gives both true; 0x800B0100 leaves both false.
            switch (result)
            {
                case ERROR_SUCCESS:
                    message = "ERROR_SUCCESS";
                    _isDigitallySigned = true;
                    break;
                case TRUST_E_SUBJECT_NOT_TRUSTED:
                    message = "TRUST_E_SUBJECT_NOT_TRUSTED";
                    break; 
                case CRYPT_E_BAD_LEN:
                    message = "CRYPT_E_BAD_LEN";
                    break;
                case CRYPT_E_BAD_ENCODE:
                    message = "CRYPT_E_BAD_ENCODE";
                    break;
                case CRYPT_E_FILE_ERROR:
                    message = "CRYPT_E_FILE_ERROR";
                    break;
                case CRYPT_E_NOT_FOUND:
                    message = "CRYPT_E_NOT_FOUND";
                    break;
                case CRYPT_E_EXISTS:
                    message = "CRYPT_E_EXISTS";
                    break;
                case CRYPT_E_NO_PROVIDER:
                    message = "CRYPT_E_NO_PROVIDER";
                    break;
                case CRYPT_E_SELF_SIGNED:
                    message = "CRYPT_E_SELF_SIGNED";
                    break;
                case CRYPT_E_DELETED_PREV:
                    message = "CRYPT_E_DELETED_PREV";
                    break;
                case CRYPT_E_NO_MATCH:
                    message = "CRYPT_E_NO_MATCH";
                    break;
                case CRYPT_E_UNEXPECTED_MSG_TYPE:
                    message = "CRYPT_E_UNEXPECTED_MSG_TYPE";
                    break;
                case CRYPT_E_NO_KEY_PROPERTY:
                    message = "CRYPT_E_NO_KEY_PROPERTY";
                    break;
                case CRYPT_E_NO_DECRYPT_CERT:
                    message = "CRYPT_E_NO_DECRYPT_CERT";
                    break;
                case CRYPT_E_BAD_MSG:
                    message = "CRYPT_E_BAD_MSG";
                    break;
                case CRYPT_E_NO_SIGNER:
                    message = "CRYPT_E_NO_SIGNER";
                    break;
                case CRYPT_E_PENDING_CLOSE:
                    message = "CRYPT_E_PENDING_CLOSE";
                    break;
                case CRYPT_E_REVOKED: // Trust error codes:
                    message = "CRYPT_E_REVOKED";
                    break;
                case CRYPT_E_NO_REVOCATION_DLL:
                    message = "CRYPT_E_NO_REVOCATION_DLL";
                    break;
                case CRYPT_E_NO_REVOCATION_CHECK:
                    message = "CRYPT_E_NO_REVOCATION_CHECK";
                    break;
                case CRYPT_E_REVOCATION_OFFLINE:
                    message = "CRYPT_E_REVOCATION_OFFLINE";
                    break;
                case CRYPT_E_NOT_IN_REVOCATION_DATABASE:
                    message = "CRYPT_E_NOT_IN_REVOCATION_DATABASE";
                    break;
                case CRYPT_E_INVALID_NUMERIC_STRING:
                    message = "CRYPT_E_INVALID_NUMERIC_STRING";
                    break;
                case CRYPT_E_INVALID_PRINTABLE_STRING:
                    message = "CRYPT_E_INVALID_PRINTABLE_STRING";
                    break;
                case CRYPT_E_INVALID_IA5_STRING:
                    message = "CRYPT_E_INVALID_IA5_STRING";
                    break;
                case CRYPT_E_INVALID_X500_STRING:
                    message = "CRYPT_E_INVALID_X500_STRING";
                    break;
                case CRYPT_E_NOT_CHAR_STRING:
                    message = "CRYPT_E_NOT_CHAR_STRING";
                    break;
                case CRYPT_E_FILERESIZED:
                    message = "CRYPT_E_FILERESIZED";
                    break;
                case CRYPT_E_SECURITY_SETTINGS:
                    message = "CRYPT_E_SECURITY_SETTINGS";
                    break;
                case CRYPT_E_NO_VERIFY_USAGE_DLL:
                    message = "CRYPT_E_NO_VERIFY_USAGE_DLL";
                    break;
                case CRYPT_E_NO_VERIFY_USAGE_CHECK:
                    message = "CRYPT_E_NO_VERIFY_USAGE_CHECK";
                    break;
                case CRYPT_E_VERIFY_USAGE_OFFLINE:
                    message = "CRYPT_E_VERIFY_USAGE_OFFLINE";
                    break;
                case CRYPT_E_NOT_IN_CTL:
                    message = "CRYPT_E_NOT_IN_CTL";
                    break;
                case CRYPT_E_NO_TRUSTED_SIGNER:
                    message = "CRYPT_E_NO_TRUSTED_SIGNER";
                    break;
                case CRYPT_E_MISSING_PUBKEY_PARA:
                    message = "CRYPT_E_MISSING_PUBKEY_PARA";
                    break;
                case CRYPT_E_OSS_ERROR:
                    message = "CRYPT_BS_OSS_ERROR";
                    break;
                case TRUST_E_NOSIGNATURE:
                    message = "TRUST_E_NOSIGNATURE";
                    break;
                case TRUST_E_SYSTEM_ERROR:
                    message = "TRUST_E_SYSTEM_ERROR";
                    break;
                case TRUST_E_NO_SIGNER_CERT:
                    message = "TRUST_E_NO_SIGNER_CERT";
                    break;
                case TRUST_E_COUNTER_SIGNER:
                    message = "TRUST_E_COUNTER_SIGNER";
                    break;
                case TRUST_E_CERT_SIGNATURE:
                    message = "TRUST_E_CERT_SIGNATURE";
                    break;
                case TRUST_E_TIME_STAMP:
                    message = "TRUST_E_TIME_STAMP";
                    break;
                case TRUST_E_BAD_DIGEST:
                    message = "TRUST_E_BAD_DIGEST";
                    break;
                // An expired certificate still counts as signed, and IsExpired marks this case
                // apart from a plain success.
                case CERT_E_EXPIRED:
                    message = "CERT_E_EXPIRED";
                    _isDigitallySigned = true; 
                    _isExpired = true; 
                    break;
                case CERT_E_VALIDITYPERIODNESTING:
                    message = "CERT_E_VALIDITYPERIODNESTING";
                    break;
                case CERT_E_ROLE:
                    message = "CERT_E_ROLE";
                    break;
                case CERT_E_PATHLENCONST:
                    message = "CERT_E_PATHLENCONST";
                    break;
                case CERT_E_CRITICAL:
                    message = "CERT_E_CRITICAL";
                    break;
                case CERT_E_PURPOSE:
                    message = "CERT_E_PURPOSE";
                    break;
                case CERT_E_ISSUERCHAINING:
                    message = "CERT_E_ISSUERCHAINING";
                    break;
                case CERT_E_MALFORMED:
                    message = "CERT_E_MALFORMED";
                    break;
                case CERT_E_UNTRUSTEDROOT:
                    message = "CERT_E_UNTRUSTEDROOT";
                    break;
                case CERT_E_CHAINING:
                    message = "CERT_E_CHAINING";
                    break;
                case TRUST_E_FAIL:
                    message = "TRUST_E_FAIL";
                    break;
                case CERT_E_REVOKED:
                    message = "CERT_E_REVOKED";
                    break;
                case CERT_E_UNTRUSTEDTESTROOT:
                    message = "CERT_E_UNTRUSTEDTESTROOT";
                    break;
                case CERT_E_REVOCATION_FAILURE:
                    message = "CERT_E_REVOCATION_FAILURE";
                    break;
                case CERT_E_CN_NO_MATCH:
                    message = "CERT_E_CN_NO_MATCH";
                    break;
                case CERT_E_WRONG_USAGE:
                    message = "CERT_E_WRONG_USAGE";
                    break;
                case TRUST_E_EXPLICIT_DISTRUST:
                    message = "TRUST_E_EXPLICIT_DISTRUST";
                    break;
                case CERT_E_UNTRUSTEDCA:
                    message = "CERT_E_UNTRUSTEDCA";
                    break;
                case CERT_E_INVALID_POLICY:
                    message = "CERT_E_INVALID_POLICY";
                    break;
                case CERT_E_INVALID_NAME:
                    message = "CERT_E_INVALID_NAME";
                    break;
                case TRUST_E_BASIC_CONSTRAINTS:
                    message = "TRUST_E_BASIC_CONSTRAINTS";
                    break;
                case TRUST_E_FINANCIAL_CRITERIA:
                    message = "TRUST_E_FINANCIAL_CRITERIA";
                    break;
                case TRUST_E_PROVIDER_UNKNOWN:
                    message = "TRUST_E_PROVIDER_UNKNOWN";
                    break;
                case TRUST_E_ACTION_UNKNOWN:
                    message = "TRUST_E_ACTION_UNKNOWN";
                    break;
                case TRUST_E_SUBJECT_FORM_UNKNOWN:
                    message = "TRUST_E_SUBJECT_FORM_UNKNOWN";
                    break;
                // Any code not listed above, including values not declared as constants, lands
                // here and leaves both flags false.
                default:
                    message = string.Format("Error: {0}", message);
                    break;
            }
        }
    }

    #endregion
}
