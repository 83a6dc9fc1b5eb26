/*
 * Reports the Windows version, edition, service pack and process bitness by combining
 * Environment.OSVersion with the native GetVersionEx call and, for major version 6 only,
 * GetProductInfo. Edition and Name each map version numbers, product type and suite-mask bits to
 * display strings. Each keeps its first result in a static field and returns it on every later
 * call. The service pack properties call GetVersionEx again on every read. The plain version
 * properties read Environment.OSVersion directly.
 */
using System;
using System.Runtime.InteropServices;

namespace ScanEngine.Utils
{
    public static class OSInfo
    {
        #region PInvoke signatures

        /// <summary>
        /// Native layout read by GetVersionEx. Sequential layout keeps the fields in declared
        /// order, so they must not be reordered, added or removed.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct OSVERSIONINFOEX
        {
            /// <summary>
            /// Must be set to the marshalled size of this struct before each GetVersionEx call;
            /// every caller below does this with Marshal.SizeOf.
            /// </summary>
            public int OSVersionInfoSize;
            public int MajorVersion;
            public int MinorVersion;
            public int BuildNumber;
            public int PlatformId;
            /// <summary>
            /// Marshalled as an inline 128-character string, which becomes CSDVersion. Name and
            /// ServicePack compare or return it as text.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string CSDVersion;
            public short ServicePackMajor;
            public short ServicePackMinor;
            /// <summary>
            /// Tested bit by bit in Edition. Bits 2, 128, 512 and 1024 decide which edition string
            /// is chosen.
            /// </summary>
            public short SuiteMask;
            /// <summary>
            /// Edition and Name only distinguish the values 1 and 3. Any other value leaves the
            /// result at its default.
            /// </summary>
            public byte ProductType;
            public byte Reserved;
        }

        /// <summary>
        /// Determines GetVersionEx
        /// </summary>
        /// <param name="osVersionInfo">System version information</param>
        /// <returns>if the function succeeds.</returns>
        [DllImport("kernel32.dll")]
        private static extern bool GetVersionEx(ref OSVERSIONINFOEX osVersionInfo);

        /// <summary>
        /// Used only by Edition, and only for major version 6. The out value selects a case in
        /// Edition's switch.
        /// </summary>
        [DllImport("kernel32.dll")]
        internal static extern bool GetProductInfo(
                int dwOSMajorVersion,
                int dwOSMinorVersion,
                int dwSpMajorVersion,
                int dwSpMinorVersion,
                out int pdwReturnedProductType);


        #endregion

        #region Helpers
        /// <summary>
        /// Cache for Edition. Null means not yet computed. Once set, even to an empty string, the
        /// native calls are not repeated.
        /// </summary>
        static string edition;

        /// <summary>
        /// Gets the product edition name
        /// </summary>
        /// <returns>Edition name</returns>
        public static string Edition
        {
            // Picks a branch by major version: 4 and 5 are decoded from product type and suite
            // mask, 6 from GetProductInfo. Any other major version returns an empty string.
            get
            {
                if (OSInfo.edition != null)
                {
                    return OSInfo.edition;
                }
                // Default result. It is kept if GetVersionEx fails or no branch below assigns a
                // name.
                string edition = string.Empty;

                OperatingSystem osVersion = Environment.OSVersion;
                OSVERSIONINFOEX osVersionInfo = new OSVERSIONINFOEX();

                // Without the size field set, GetVersionEx cannot fill the struct, and the whole
                // lookup falls back to the empty default.
                osVersionInfo.OSVersionInfoSize = Marshal.SizeOf(typeof(OSVERSIONINFOEX));

                if (GetVersionEx(ref osVersionInfo))
                {
                    // Major and minor come from Environment.OSVersion, while product type, suite
                    // mask and service pack numbers come from the native struct.
                    int majorVersion = osVersion.Version.Major;
                    int minorVersion = osVersion.Version.Minor;
                    byte productType = osVersionInfo.ProductType;
                    short suiteMask = osVersionInfo.SuiteMask;

                    if (majorVersion == 4)
                    {
                        if (productType == 1)
                        {
                            edition = "Workstation";
                        }
                        else if (productType == 3)
                        {
                            // With product type 3, suite bit 2 separates the two server names. For
                            // example, a suite mask of 2 gives "Enterprise Server" and 0 gives
                            // "Standard Server".
                            if ((suiteMask & 2) != 0)
                            {
                                edition = "Enterprise Server";
                            }
                            else
                            {
                                edition = "Standard Server";
                            }
                        }
                    }
                    else if (majorVersion == 5)
                    {
                        if (productType == 1)
                        {
                            // For major version 5, product type 1 is split into two editions by a
                            // single suite-mask bit, the personal suite's.
                            if ((suiteMask & 512) != 0)
                            {
                                edition = "Home";
                            }
                            else
                            {
                                edition = "Professional";
                            }
                        }
                        else if (productType == 3)
                        {
                            // Minor version 0 uses one set of server names. Any other minor
                            // version uses the second set below.
                            if (minorVersion == 0)
                            {
                                // Bit 128 is tested before bit 2, so a mask holding both wins as
                                // Datacenter. For example, a suite mask of 130 gives "Datacenter
                                // Server".
                                if ((suiteMask & 128) != 0)
                                {
                                    edition = "Datacenter Server";
                                }
                                else if ((suiteMask & 2) != 0)
                                {
                                    edition = "Advanced Server";
                                }
                                else
                                {
                                    edition = "Server";
                                }
                            }
                            else
                            {
                                // Same priority as above, with bit 1024 checked last. A mask of
                                // 1026 gives the Itanium Enterprise name, not the x64 one, because
                                // bit 2 is tested first.
                                if ((suiteMask & 128) != 0)
                                {
                                    edition = "Datacenter Edition for Itanium-based Systems";
                                }
                                else if ((suiteMask & 2) != 0)
                                {
                                    edition = "Enterprise Edition for Itanium-based Systems";
                                }
                                else if ((suiteMask & 1024) != 0)
                                {
                                    edition = "Enterprise x64 Edition";
                                }
                                else
                                {
                                    edition = "Standard Edition";
                                }
                            }
                        }
                    }
                    else
                    {
                        int ed;
                        // Short-circuit evaluation means GetProductInfo runs only when the major
                        // version is 6. If it returns false, ed is ignored and the result stays
                        // empty. The short service-pack fields widen to int for the call.
                        if (majorVersion == 6 && GetProductInfo(majorVersion, minorVersion, osVersionInfo.ServicePackMajor, osVersionInfo.ServicePackMinor, out ed))
                        {
                            // Codes not listed leave the edition empty. Several codes share a
                            // display name, so the string alone does not identify the code.
                            switch (ed)
                            {
                                case (0x00000006):
                                    edition = "Ultimate Edition";
                                    break;
                                case (0x00000010):
                                    edition = "Professional Edition";
                                    break;
                                case (0x00000012):
                                    edition = "Professional Edition N";
                                    break;
                                case (0x00000008):
                                    edition = "Datacenter Server Edition";
                                    break;
                                case (0x0000000c):
                                    edition = "Datacenter Server Edition (core installation)";
                                    break;
                                case (0x00000004):
                                    edition = "Enterprise Edition";
                                    break;
                                case (0x0000001B):
                                    edition = "Enterprise Edition N";
                                    break;
                                case (0x0000000A):
                                    edition = "Server Enterprise Edition";
                                    break;
                                case (0x0000000E):
                                    edition = "Server Enterprise Edition (core installation)";
                                    break;
                                case (0x00000029):
                                    edition = "Essential Server Solutions Edition";
                                    break;
                                case (0x00000002):
                                    edition = "Home Premium Edition";
                                    break;
                                case (0x00000003):
                                    edition = "Home Premium Edition";
                                    break;
                                case (0x00000005):
                                    edition = "HyperV Server Edition";
                                    break;
                                case (0x00000009):
                                    edition = "Small Business Server Edition";
                                    break;
                                case (0x00000016):
                                    edition = "Storage Workgroup Server Edition";
                                    break;
                                case (0x00000017):
                                    edition = "Storage Enterprise Server Edition";
                                    break;
                                case (0x00000018):
                                    edition = "Server for Small Business Edition";
                                    break;
                                case (0x0000001a):
                                    edition = "Home Premium Edition N";
                                    break;
                                case (0x00000026):
                                    edition = "Micro Business Server Edition";
                                    break;
                                case (0x0000001f):
                                    edition = "Multipoint Server Edition";
                                    break;
                                case (0x00000007):
                                    edition = "Standard Server Edition";
                                    break;
                                case (0x0000000d):
                                    edition = "Standard Server Edition (core installation)";
                                    break;
                                case (0x0000001e):
                                    edition = "Starter Edition";
                                    break;
                                case (0x0000000B):
                                    edition = "Starter Edition";
                                    break;
                                case (0x0000000f):
                                    edition = "Starter Edition N";
                                    break;
                                case (0x00000014):
                                    edition = "Starter Edition";
                                    break;
                                case (0x00000015):
                                    edition = "Starter Edition N";
                                    break;
                                case (0x00000000):
                                    edition = "Undefined";
                                    break;
                                case (0x00000001):
                                    edition = "Ultimate Edition";
                                    break;
                                case (0x0000001c):
                                    edition = "Ultimate Edition N";
                                    break;
                                case (0x00000011):
                                    edition = "Web Server Edition";
                                    break;
                                case (0x000001d):
                                    edition = "HomeBasic Edition";
                                    break;
                                case (0x00000020):
                                    edition = "HomeBasic Edition N";
                                    break;
                                case (0x00000024):
                                    edition = "Professional with Media Center";
                                    break;
                                case (0x0000002a):
                                    edition = "HomePremium Edition N";
                                    break;
                                case (0x00000023):
                                    edition = "Ultimate Edition";
                                    break;
                                case (0x00000028):
                                    edition = "Big Fat Server Edition";
                                    break;
                            }
                        }
                    }
                }
                // The result is cached even when it is empty, so a failed lookup is not retried
                // for the life of the process.
                OSInfo.edition = edition;
                return edition;
            }
        }

        /// <summary>
        /// Cache for Name, with the same null-means-not-computed rule as the edition field.
        /// </summary>
        static string name;

        /// <summary>
        /// Gets the short name of the operating system
        /// </summary>
        /// <returns>Operating System Name</returns>
        public static string Name
        {
            // The outer switch chooses by platform family. The inner switches choose by major
            // version, then by minor version or product type.
            get
            {
                if (OSInfo.name != null)
                {
                    return OSInfo.name;
                }
                // Returned when GetVersionEx fails or no case below matches, for example major
                // version 6 with minor version 4 or higher, or any major version above 6.
                string name = "unknown";

                OperatingSystem osVersion = Environment.OSVersion;
                OSVERSIONINFOEX osVersionInfo = new OSVERSIONINFOEX();

                osVersionInfo.OSVersionInfoSize = Marshal.SizeOf(typeof(OSVERSIONINFOEX));

                if (GetVersionEx(ref osVersionInfo))
                {
                    int majorVersion = osVersion.Version.Major;
                    int minorVersion = osVersion.Version.Minor;
                    // Comes from the managed OSVersion, while CSDVersion and ProductType come from
                    // the native struct filled just above.
                    PlatformID platformID = osVersion.Platform;

                    switch (platformID)
                    {
                        case PlatformID.Win32Windows:
                            {
                                // In this family only major version 4 is named. Minor versions
                                // other than 0, 10 and 90 stay "unknown".
                                if (majorVersion == 4)
                                {
                                    // In this family the CSDVersion text is matched against single
                                    // letters to pick a sub-release name.
                                    string servicePack = osVersionInfo.CSDVersion;
                                    switch (minorVersion)
                                    {
                                        case 0:
                                            // For example, minor 0 with "C" gives "Windows 95
                                            // OSR2", and with an empty string gives "Windows 95".
                                            // Minor 10 with "A" gives "Windows 98 Second Edition".
                                            if (servicePack == "B" || servicePack == "C")
                                            {
                                                name = "Windows 95 OSR2";
                                            }
                                            else
                                            {
                                                name = "Windows 95";
                                            }
                                            break;

                                        case 10:
                                            if (servicePack == "A")
                                            {
                                                name = "Windows 98 Second Edition";
                                            }
                                            else
                                            {
                                                name = "Windows 98";
                                            }
                                            break;

                                        case 90:
                                            name = "Windows Me";
                                            break;
                                    }
                                }
                                break;
                            }

                        // Major versions 3 and 5 ignore product type. Major version 4 uses it, and
                        // major version 6 uses only the minor version.
                        case PlatformID.Win32NT:
                            {
                                byte productType = osVersionInfo.ProductType;

                                switch (majorVersion)
                                {
                                    // Every minor version under major 3 reports the same fixed
                                    // name.
                                    case 3:
                                        name = "Windows NT 3.51";
                                        break;

                                    case 4:
                                        // A product type other than 1 or 3 leaves "unknown" even
                                        // though the major version is 4.
                                        switch (productType)
                                        {
                                            case 1:
                                                name = "Windows NT 4.0";
                                                break;

                                            case 3:
                                                name = "Windows NT 4.0 Server";
                                                break;
                                        }
                                        break;

                                    case 5:
                                        switch (minorVersion)
                                        {
                                            case 0:
                                                name = "Windows 2000";
                                                break;

                                            case 1:
                                                name = "Windows XP";
                                                break;

                                            case 2:
                                                name = "Windows Server 2003";
                                                break;
                                        }
                                        break;

                                    case 6:
                                        // Only minor versions 0 to 3 are named. Higher minor
                                        // versions keep the "unknown" default.
                                        switch (minorVersion)
                                        {
                                            case 0:
                                                name = "Windows Vista";
                                                break;
                                            case 1:
                                                name = "Windows 7";
                                                break;
                                            case 2:
                                                name = "Windows 8";
                                                break;
                                            case 3:
                                                name = "Windows 8.1";
                                                break;
                                        }
                                        break;
                                }
                                break;
                            }
                    }
                }
                // Cached even when it is "unknown", so later reads skip the native call.
                OSInfo.name = name;
                return name;
            }
        }
        #endregion


        /// <summary>
        /// Gets the service pack information of the operating system
        /// </summary>
        /// <returns>Service Pack information</returns>
        public static string ServicePack
        {
            // Not cached, so each read makes a fresh GetVersionEx call. It returns an empty string
            // if that call fails.
            get
            {
                string servicePack = String.Empty;
                OSVERSIONINFOEX osVersionInfo = new OSVERSIONINFOEX();

                osVersionInfo.OSVersionInfoSize = Marshal.SizeOf(typeof(OSVERSIONINFOEX));

                if (GetVersionEx(ref osVersionInfo))
                {
                    // Passed through as the raw text marshalled from the native buffer, not
                    // parsed.
                    servicePack = osVersionInfo.CSDVersion;
                }

                return servicePack;
            }
        }

        /// <summary>
        /// Gets the service pack major version number of the operating system
        /// </summary>
        /// <returns>the service pack major version number</returns>
        public static int ServicePackVersion
        {
            // Not cached. The short major number widens to int, and the result is 0 when
            // GetVersionEx fails.
            get
            {
                int wPropertiyFalg = 0;
                OSVERSIONINFOEX osVersionInfo = new OSVERSIONINFOEX();

                osVersionInfo.OSVersionInfoSize = Marshal.SizeOf(typeof(OSVERSIONINFOEX));

                if (GetVersionEx(ref osVersionInfo))
                {
                    wPropertiyFalg = osVersionInfo.ServicePackMajor;
                }
                return wPropertiyFalg;
            }
        }

        /// <summary>
        /// Gets Build Version 
        /// </summary>
        /// <returns>Build Information</returns>
        public static int BuildVersion
        {
            // Reads Environment.OSVersion only, with no native call, unlike the service pack
            // properties.
            get
            {
                return Environment.OSVersion.Version.Build;
            }
        }

        /// <summary>
        /// Gets OS Version
        /// </summary>
        /// <returns>Version Information</returns>
        public static string VersionString
        {
            get
            {
                // Version.ToString includes only the components that are defined, so this may give
                // two, three or four dotted parts.
                return Environment.OSVersion.Version.ToString();
            }
        }

        /// <summary>
        /// Gets OS Version
        /// </summary>
        /// <returns>Version Information</returns>
        public static Version Version
        {
            get
            {
                return Environment.OSVersion.Version;
            }
        }

        /// <summary>
        /// Gets OS Major Version
        /// </summary>
        /// <returns>Major Version</returns>
        public static int MajorVersion
        {
            get
            {
                return Environment.OSVersion.Version.Major;
            }
        }

        /// <summary>
        /// Gets OS Minor Version
        /// </summary>
        /// <returns>Minor Version</returns>
        public static int MinorVersion
        {
            get
            {
                return Environment.OSVersion.Version.Minor;
            }
        }

        /// <summary>
        /// Gets OS Revision Version
        /// </summary>
        /// <returns>Revision Version</returns>
        public static int RevisionVersion
        {
            get
            {
                return Environment.OSVersion.Version.Revision;
            }
        }

        /// <summary>
        /// Gets OS Bit Version
        /// </summary>
        /// <returns>Bit Version</returns>
        public static int Bits
        {
            get
            {
                // IntPtr.Size reflects the running process rather than the OS. A 32-bit process
                // gives 32 even on a 64-bit system.
                return IntPtr.Size * 8;
            }
        }
    }
}
