/*
 * Reads the discretionary ACL of a named Windows object through advapi32, builds a larger copy
 * that holds one extra access-allowed entry for a named account, and writes that copy back. The
 * constructor fetches the current DACL pointer. AddAccessAllowedAce copies the old entries into a
 * new buffer and places the new entry ahead of the first inherited entry, or at the end if there
 * is none. ApplyDacl then sets the new list and frees the buffer, so it must follow
 * AddAccessAllowedAce.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Text;


namespace ScanEngine.Core
{
    public class SecurityDescriptor
    {

        /// <summary>
        /// Marks the type of object that a function is 
        /// to operate on.
        /// </summary>
        public enum SE_OBJECT_TYPE
        {
            /// <summary>
            /// Numbering starts at zero and each later member is one higher, so SE_FILE_OBJECT is 1
            /// and SE_REGISTRY_KEY is 4.
            /// </summary>
            SE_UNKNOWN_OBJECT_TYPE = 0,
            SE_FILE_OBJECT,
            SE_SERVICE,
            SE_PRINTER,
            SE_REGISTRY_KEY,
            SE_LMSHARE,
            SE_KERNEL_OBJECT,
            SE_WINDOW_OBJECT,
            SE_DS_OBJECT,
            SE_DS_OBJECT_ALL,
            SE_PROVIDER_DEFINED_OBJECT,
            SE_WMIGUID_OBJECT,
            SE_REGISTRY_WOW64_32KEY
        }

        internal enum ACL_INFORMATION_CLASS
        {
            AclRevisionInformation = 1,
            AclSizeInformation = 2
        }

        internal enum AclRevision
        {
            ACL_REVISION = 2
        }

        #region DLL Imports

        // C# Equivalents of native structures needed for marshalling.
        internal struct ACE_HEADER
        {
            /// <summary>
            /// Four bytes in all; only AceFlags and AceSize are read, to test for the inherited
            /// flag and to tell AddAce how many bytes a copied entry spans.
            /// </summary>
            internal byte AceType;
            internal byte AceFlags;
            internal short AceSize;
        }
        internal struct ACL_SIZE_INFORMATION
        {
            /// <summary>
            /// Filled by GetAclInformation with the AclSizeInformation class; AceCount bounds the
            /// copy loop and AclBytesInUse sizes the new list.
            /// </summary>
            internal int AceCount;
            internal int AclBytesInUse;
            internal int AclBytesFree;
        }
        internal class SID_IDENTIFIER_AUTHORITY
        {
            internal byte[] Value;
            internal SID_IDENTIFIER_AUTHORITY()
            {
                this.Value[0] = 0;
            }
        }
        internal struct ACCESS_ALLOWED_ACE
        {
            internal ACE_HEADER Header;
            internal uint Mask;
            internal uint SidStart;
        }
        internal struct SID
        {
            internal byte Revision;
            internal byte SubAuthorityCount;
            internal SID_IDENTIFIER_AUTHORITY IdentifierAuthority;
            internal UInt32 SubAuthority;
        }

        // P/Invoke
        [DllImport("advapi32.dll", EntryPoint = "GetNamedSecurityInfo", SetLastError = true)]
        private static extern int GetNamedSecurityInfo(
     string p0, int p1, int p2,

     out IntPtr p3, out IntPtr p4,
     out IntPtr p5, out IntPtr p6,
     out IntPtr p7);

        [DllImport("advapi32.dll", EntryPoint = "SetNamedSecurityInfo", SetLastError = true)]
        private static extern int SetNamedSecurityInfo(
     string p0, int p1, int p2,
     IntPtr p3, IntPtr p4,
     IntPtr p5, IntPtr p6);

        [DllImport("advapi32.dll", EntryPoint = "GetAclInformation", SetLastError = true)]
        internal static extern int GetAclInformation(IntPtr pAcl,
     out ACL_SIZE_INFORMATION pAclInformation, int nAclInformationLength, int dwAclInformationClass);
        
        [DllImport("advapi32.dll", EntryPoint = "InitializeAcl", SetLastError = true)]
        internal static extern bool InitializeAcl(IntPtr pAcl,
     int nAclLength, int dwAclRevision);

        [DllImport("advapi32.dll", EntryPoint = "GetSidLengthRequired", SetLastError = true)]
        internal static extern int GetSidLengthRequired(byte nSubAuthorityCount);

        [DllImport("advapi32.dll", EntryPoint = "GetAce", SetLastError = true)]
        internal static extern int GetAce(
     IntPtr pAcl, int dwAceIndex, out IntPtr pAce);

        [DllImport("advapi32.dll", EntryPoint = "AddAccessAllowedAceEx", SetLastError = true)]
        internal static extern int AddAccessAllowedAceEx(
     IntPtr pAcl, int dwAceRevision, int AccessMask,
     int AccessRights, IntPtr pSid);


        [DllImport("advapi32.dll", EntryPoint = "AddAce", SetLastError = true)]
        internal static extern int AddAce(IntPtr pAcl,
     int dwAceRevision, uint dwStartingAceIndex,
     IntPtr pAceList, int nAceListLength);


        [DllImport("advapi32.dll", EntryPoint = "LookupAccountName", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int LookupAccountName(
     string name, string system, IntPtr sid, ref int cbSid,
     [Out] StringBuilder ReferencedDomainName,
     ref int cbReferencedDomainName,
     out int peUse);
        #endregion

        #region Members
        internal byte[] ntAuthority = { 0, 0, 0, 0, 0, 5 };
        private static ACL_SIZE_INFORMATION aclSizeInfo;
        private IntPtr securityDescriptorPtr = IntPtr.Zero;
        private IntPtr ignoredPtr = IntPtr.Zero;
        private IntPtr oldDaclPtr = IntPtr.Zero;
        private IntPtr daclPtr = IntPtr.Zero;
        private IntPtr newDaclPtr = IntPtr.Zero;
        /// <summary>
        /// Extra space reserved for the new entry: the struct marshals to 12 bytes (4-byte header,
        /// Mask, SidStart), so this is 12 - 4 + 15 * 4 = 68 bytes.
        /// </summary>
        private int vers2AceSize = Marshal.SizeOf(typeof(ACCESS_ALLOWED_ACE))
 - Marshal.SizeOf(typeof(UInt32))
 + 15 * Marshal.SizeOf(typeof(UInt32));
        private string objectName;
        #endregion

        #region accessors

        public IntPtr DaclPtr
        {
            get { return daclPtr; }
        }
        public string ObjectName
        {
            get { return objectName; }
            set { objectName = value; }
        }
        public int Vers2AceSize
        {
            get { return vers2AceSize; }
        }
        #endregion


        #region constructor
        /// <summary>
        /// Requests only the DACL; the owner, group and SACL outputs all land in ignoredPtr, while
        /// daclPtr points into the descriptor returned in securityDescriptorPtr.
        /// </summary>
        public SecurityDescriptor(string objectName, int OBJECT_Type)
        {
            GetNamedSecurityInfo(objectName, OBJECT_Type,
     (int)(SecurityInfos.DiscretionaryAcl),
     out ignoredPtr, out ignoredPtr, out daclPtr, out ignoredPtr, out securityDescriptorPtr);
            this.objectName = objectName;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Writes newDaclPtr to object d of type e; only the DACL flag is passed, so the other
        /// pointer arguments are not applied. A zero return means success. The buffer is freed
        /// either way, so AddAccessAllowedAce must run again before another apply.
        /// </summary>
        internal bool ApplyDacl(string d, int e)
        {
            bool b = false;
            var r = SetNamedSecurityInfo(d, e,
     (int)(SecurityInfos.DiscretionaryAcl),
     ignoredPtr, ignoredPtr,
     newDaclPtr, ignoredPtr);
            if (r == 0)
            {
                b = true;
            }
            Marshal.FreeHGlobal(newDaclPtr);
            return b;
        }
        /// <summary>
        /// Sizes the new list as AclBytesInUse plus Vers2AceSize, so 100 bytes in use gives 168.
        /// The argument e fills the ACE-flags position of the native AddAccessAllowedAceEx and d
        /// fills the access-mask position; f is the account name that gets resolved to a SID.
        /// </summary>
        internal void AddAccessAllowedAce(int d, int e,
     string f)
        {
            oldDaclPtr = this.DaclPtr;
            IntPtr ptr;
            IntPtr sidPtr = IntPtr.Zero;
            aclSizeInfo = new ACL_SIZE_INFORMATION();
            int AclSizeInfo = Marshal.SizeOf(typeof(ACL_SIZE_INFORMATION));
            GetAclInformation(oldDaclPtr,
     out aclSizeInfo,
     AclSizeInfo,
     (int)ACL_INFORMATION_CLASS.AclSizeInformation);
            int newAclSize = aclSizeInfo.AclBytesInUse + Vers2AceSize;
            newDaclPtr = Marshal.AllocHGlobal(newAclSize);
            // Revision 2 matches the ACL_REVISION used for every entry added below.
            InitializeAcl(newDaclPtr, newAclSize, 2);
            bool inserted = false;
            for (int i = 0; i < aclSizeInfo.AceCount; i++)
            {
                if (GetAce(oldDaclPtr, i, out ptr) == 0)
                {
                    Console.WriteLine("Error getting ACE");
                }

                ACE_HEADER aceHdt = (ACE_HEADER)
     Marshal.PtrToStructure(ptr, typeof(ACE_HEADER));
                // The new entry goes in just before the first inherited entry, which keeps the
                // explicit entries ahead of the inherited ones as Windows expects; inserted limits
                // this to one insertion.
                if (!inserted)
                {
                    if ((aceHdt.AceFlags
     & (byte)AceFlags.Inherited) == (byte)AceFlags.Inherited)
                    {
                        ACCESS_ALLOWED_ACE aceStruct = (ACCESS_ALLOWED_ACE)
     Marshal.PtrToStructure(ptr, typeof(ACCESS_ALLOWED_ACE));
                        if (TryGetAccountSid(f, ref sidPtr))
                        {
                            if (AddAccessAllowedAceEx(newDaclPtr,
     (int)(AclRevision.ACL_REVISION), e, d, sidPtr) == 0)
                            {
                                Console.WriteLine("" + Marshal.GetLastWin32Error());
                            }
                            else inserted = true;
                        }

                    }
                }
                // Every existing entry is copied in its original order; 4294967295 is the largest
                // 32-bit value, which AddAce treats as "append at the end of the list".
                if (AddAce(newDaclPtr,
     (int)(AclRevision.ACL_REVISION),
     4294967295,
     ptr, aceHdt.AceSize) == 0)
                {
                    Console.WriteLine("" + Marshal.GetLastWin32Error());
                }
            }
            // Reached when the old list has no inherited entry or when insertion there failed; the
            // entry is then appended last, reusing a SID that was already looked up.
            if (!inserted)
            {
                if (sidPtr == IntPtr.Zero)
                {
                    TryGetAccountSid(f, ref sidPtr);
                }
                if (AddAccessAllowedAceEx(newDaclPtr,
     (int)(AclRevision.ACL_REVISION), e, d, sidPtr) == 0)
                {
                    Console.WriteLine("" + Marshal.GetLastWin32Error());
                }
            }
            // Releases the SID buffer from TryGetAccountSid; FreeHGlobal does nothing for
            // IntPtr.Zero, the value left when no lookup ran.
            Marshal.FreeHGlobal(sidPtr);
        }
        /// <summary>
        /// Resolves account name d on the local machine (null system name) into a SID that is
        /// allocated with AllocHGlobal and returned in e; the caller frees it. The first call
        /// passes empty buffers only to learn sidLength and cbDomainName, and the second call fills
        /// buffers of those sizes.
        /// </summary>
        internal static bool TryGetAccountSid(string d, ref IntPtr e)
        {
            bool returnValue = false;
            int sidLength = 0;
            int cbDomainName = 0;
            int Peuse = 0;
            int error;
            StringBuilder domainName;
            if (LookupAccountName(null, d, IntPtr.Zero, ref sidLength,
     null, ref cbDomainName, out Peuse) == 0)
            {
                // The size query is expected to fail. Error 122 is accepted as that outcome; any
                // other error prints and returns false without allocating.
                if (122 != (error = Marshal.GetLastWin32Error()))
                {
                    Console.WriteLine("Error: {0}", error);
                    return returnValue;
                }
            }
            e = Marshal.AllocHGlobal(sidLength);
            domainName = new StringBuilder(cbDomainName);
            LookupAccountName(null, d, e, ref sidLength,
     domainName, ref cbDomainName, out Peuse);
            // Success is judged by sidLength being nonzero after the second call, not by that
            // call's return value.
            if (sidLength != 0)
            {
                returnValue = true;
            }
            return returnValue;
        }
        #endregion
    }
}
