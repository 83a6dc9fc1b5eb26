using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

namespace ScanEngine.StartupManager
{
    /// <summary>
    /// Helpers for the startup manager: the system platform, a file's icon and the platform a
    /// PE file is built for.
    /// </summary>
    public class cSMUtils
    {
        private IconExtractor m_oIconExtractor;

        [DllImport("kernel32", SetLastError = true)]
        public static extern bool CloseHandle(IntPtr handle);

        public cSMUtils()
        {
            m_oIconExtractor = new IconExtractor();
        }

        /// <summary>
        /// Reads the processor architecture Windows reports; a 32-bit process on a 64-bit
        /// system sees the native one in PROCESSOR_ARCHITEW6432. Anything else is Unknown.
        /// </summary>
        public static cSMGlobal.ePlatform GetPlatform()
        {
            string sArch = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432");
            if (string.IsNullOrEmpty(sArch))
                sArch = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");

            if (string.Equals(sArch, "x86", StringComparison.OrdinalIgnoreCase))
                return cSMGlobal.ePlatform.X86;
            if (string.Equals(sArch, "AMD64", StringComparison.OrdinalIgnoreCase) || string.Equals(sArch, "IA64", StringComparison.OrdinalIgnoreCase))
                return cSMGlobal.ePlatform.X64;

            return cSMGlobal.ePlatform.Unknown;
        }

        /// <summary>
        /// Small shell icon of the file, or null when the shell gives none.
        /// </summary>
        public Icon GetFileIcon(string sFilePath)
        {
            return m_oIconExtractor.Extract(sFilePath, IconSize.Small);
        }

        /// <summary>
        /// Machine field of the PE header: 0x14C is 32 bit, 0x8664 and 0x200 are 64 bit; a missing
        /// file or one that is not a PE file is Unknown.
        /// </summary>
        public cSMGlobal.eFilePlateform GetFilePlateformTarget(string sFilePath)
        {
            if (!File.Exists(sFilePath))
                return cSMGlobal.eFilePlateform.Unknown;

            using (BinaryReader oReader = new BinaryReader(File.OpenRead(sFilePath)))
            {
                if (oReader.BaseStream.Length < 0x40 || oReader.ReadUInt16() != 0x5A4D)
                    return cSMGlobal.eFilePlateform.Unknown;

                oReader.BaseStream.Seek(0x3C, SeekOrigin.Begin);
                int nPEOffset = oReader.ReadInt32();
                if (nPEOffset < 0 || nPEOffset + 6 > oReader.BaseStream.Length)
                    return cSMGlobal.eFilePlateform.Unknown;

                oReader.BaseStream.Seek(nPEOffset, SeekOrigin.Begin);
                if (oReader.ReadUInt32() != 0x00004550)
                    return cSMGlobal.eFilePlateform.Unknown;

                ushort nMachine = oReader.ReadUInt16();
                if (nMachine == 0x14C)
                    return cSMGlobal.eFilePlateform.X86;
                if (nMachine == 0x8664 || nMachine == 0x200)
                    return cSMGlobal.eFilePlateform.X64;
            }

            return cSMGlobal.eFilePlateform.Unknown;
        }

        /// <summary>
        /// Releases the icon extractor; the object is not used after this.
        /// </summary>
        public void CloseConnection()
        {
            m_oIconExtractor = null;
        }
    }
}
