using System;
using System.IO;
using System.Text;

namespace ScanDll
{
    /// <summary>
    /// Reads a PE file's DOS and NT headers and section table and derives the flags cScanFile uses.
    /// The file stays open from GetHeaderInformation until Dispose.
    /// </summary>
    public class PeFileReader
    {
        #region Win32 enums
        public enum EFileAccess : uint
        {
            GenericRead = 0x80000000
        }
        [Flags]
        public enum EFileShare : uint
        {
            Read = 0x00000001,
            Write = 0x00000002
        }
        public enum ECreationDisposition : uint
        {
            OpenExisting = 3
        }
        [Flags]
        public enum EFileAttributes : uint
        {
            Normal = 0x00000080
        }
        #endregion

        private const uint IMAGE_SCN_CNT_CODE = 0x00000020;
        private const uint IMAGE_SCN_MEM_EXECUTE = 0x20000000;
        private const uint IMAGE_SCN_MEM_WRITE = 0x80000000;

        // One section header: VirtualSize, VirtualAddress, SizeOfRawData, PointerToRawData,
        // Characteristics.
        private struct cSection
        {
            public uint VirtualSize, VirtualAddress, RawSize, RawPointer, Characteristics;
        }

        private FileStream m_oStream;
        private cSection[] m_arSections = new cSection[0];
        private long m_lEntryPointOffset = -1;
        private long m_lEntryBlockEnd = 0;
        private long m_lImageEnd = 0;

        public string filePath { get; set; }
        public bool Overlay { get; private set; }
        public bool Packed { get; private set; }
        public bool Setup { get; private set; }
        public bool SelfWriteCode { get; private set; }
        public bool EPNotInSections { get; private set; }
        public bool PackedEqualSize { get; private set; }
        public ulong IMAGE_DIRECTORY_ENTRY_SECURITY_VirtualAddress { get; private set; }
        public ulong IMAGE_DIRECTORY_ENTRY_SECURITY_Size { get; private set; }
        /// <summary>
        /// Raw size of the section holding the entry point, 0 when the entry point is in none.
        /// </summary>
        public uint SizeOfRawData { get; private set; }
        public byte[] Entrypointbyte { get; set; }

        public PeFileReader()
        {
        }

        /// <summary>
        /// NotPe without the MZ and PE signatures, InValidFile when the headers are cut short,
        /// otherwise SignatureSuccess with every flag set. Without GetAllDetails a setup file is not
        /// checked for packing.
        /// </summary>
        public eScanResult GetHeaderInformation()
        {
            m_oStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            byte[] arDos = ReadBytes(0, 64);
            if (arDos.Length < 64 || arDos[0] != 'M' || arDos[1] != 'Z')
            {
                return eScanResult.NotPe;
            }
            long lNtOffset = BitConverter.ToUInt32(arDos, 0x3C);
            byte[] arFile = ReadBytes(lNtOffset, 24);
            if (arFile.Length < 24 || BitConverter.ToUInt32(arFile, 0) != 0x00004550)
            {
                return eScanResult.NotPe;
            }
            int nSections = BitConverter.ToUInt16(arFile, 6);
            int nOptionalSize = BitConverter.ToUInt16(arFile, 20);
            byte[] arOptional = ReadBytes(lNtOffset + 24, nOptionalSize);
            byte[] arSections = ReadBytes(lNtOffset + 24 + nOptionalSize, nSections * 40);
            if (nOptionalSize < 96 || arOptional.Length < nOptionalSize || arSections.Length < nSections * 40)
            {
                return eScanResult.InValidFile;
            }
            // PE32+ (magic 0x20B) has 16 more bytes before the data directories than PE32.
            int nDirectories = BitConverter.ToUInt16(arOptional, 0) == 0x20B ? 112 : 96;
            uint nEntryPoint = BitConverter.ToUInt32(arOptional, 16);
            uint nSizeOfHeaders = BitConverter.ToUInt32(arOptional, 60);
            // The security directory is entry 4; its address is a file offset, not an RVA.
            if (nOptionalSize >= nDirectories + 40 && BitConverter.ToUInt32(arOptional, nDirectories - 4) > 4)
            {
                IMAGE_DIRECTORY_ENTRY_SECURITY_VirtualAddress = BitConverter.ToUInt32(arOptional, nDirectories + 32);
                IMAGE_DIRECTORY_ENTRY_SECURITY_Size = BitConverter.ToUInt32(arOptional, nDirectories + 36);
            }
            m_arSections = new cSection[nSections];
            m_lImageEnd = Math.Min(nSizeOfHeaders, m_oStream.Length);
            int nEpSection = -1;
            for (int i = 0; i < nSections; i++)
            {
                cSection oSection;
                oSection.VirtualSize = BitConverter.ToUInt32(arSections, i * 40 + 8);
                oSection.VirtualAddress = BitConverter.ToUInt32(arSections, i * 40 + 12);
                oSection.RawSize = BitConverter.ToUInt32(arSections, i * 40 + 16);
                oSection.RawPointer = BitConverter.ToUInt32(arSections, i * 40 + 20);
                oSection.Characteristics = BitConverter.ToUInt32(arSections, i * 40 + 36);
                m_arSections[i] = oSection;
                m_lImageEnd = Math.Max(m_lImageEnd, (long)oSection.RawPointer + oSection.RawSize);
                if (nEpSection < 0 && nEntryPoint >= oSection.VirtualAddress &&
                    nEntryPoint - oSection.VirtualAddress < Math.Max(oSection.VirtualSize, oSection.RawSize))
                {
                    nEpSection = i;
                }
            }
            EPNotInSections = nEpSection < 0;
            if (EPNotInSections)
            {
                // An entry point inside the headers is still read from the file.
                m_lEntryPointOffset = nEntryPoint < nSizeOfHeaders ? nEntryPoint : -1;
                m_lEntryBlockEnd = nSizeOfHeaders;
            }
            else
            {
                cSection oEpSection = m_arSections[nEpSection];
                SizeOfRawData = oEpSection.RawSize;
                m_lEntryPointOffset = nEntryPoint - oEpSection.VirtualAddress < oEpSection.RawSize ? oEpSection.RawPointer + (long)(nEntryPoint - oEpSection.VirtualAddress) : -1;
                m_lEntryBlockEnd = (long)oEpSection.RawPointer + oEpSection.RawSize;
                SelfWriteCode = (oEpSection.Characteristics & IMAGE_SCN_MEM_WRITE) != 0 && (oEpSection.Characteristics & IMAGE_SCN_MEM_EXECUTE) != 0;
            }
            // Data after the last section is overlay, except a certificate table placed there.
            long lDataEnd = m_oStream.Length;
            if (IMAGE_DIRECTORY_ENTRY_SECURITY_VirtualAddress != 0 && (long)IMAGE_DIRECTORY_ENTRY_SECURITY_VirtualAddress >= m_lImageEnd)
            {
                lDataEnd = Math.Min(lDataEnd, (long)IMAGE_DIRECTORY_ENTRY_SECURITY_VirtualAddress);
            }
            Overlay = lDataEnd > m_lImageEnd;
            Setup = IsSetup();
            if (!Setup || cGlobal.GetAllDetails)
            {
                // Packed: code space with nothing on disk (filled at run time), or the entry point in
                // the last of several sections. Equal size: every section is as big on disk as in
                // memory, as in an image written out by the unpacker.
                bool bEqualSize = true;
                foreach (cSection oSection in m_arSections)
                {
                    Packed |= oSection.RawSize == 0 && oSection.VirtualSize != 0 && (oSection.Characteristics & IMAGE_SCN_MEM_EXECUTE) != 0;
                    bEqualSize &= oSection.RawSize >= oSection.VirtualSize;
                }
                Packed |= nSections > 1 && nEpSection == nSections - 1;
                PackedEqualSize = Packed && bEqualSize;
            }
            return eScanResult.SignatureSuccess;
        }

        /// <summary>
        /// A setup file has an entry-point block whose CRC64 is in lsSetupSignatures, or one of
        /// lsSetupStrings within its headers and sections (up to nMaxFileSize bytes).
        /// </summary>
        private bool IsSetup()
        {
            GetEntryPointBlock();
            ulong lEntrySignature = Crc64.Compute(0, Entrypointbyte);
            Entrypointbyte = null;
            if (cGlobal.lsSetupSignatures != null && lEntrySignature != 0 && cGlobal.lsSetupSignatures.Contains(lEntrySignature))
            {
                return true;
            }
            if (cGlobal.lsSetupStrings == null || cGlobal.lsSetupStrings.Count == 0)
            {
                return false;
            }
            // Latin-1 maps each byte to one char, so an ordinal search finds the ASCII text.
            string sImage = Encoding.GetEncoding(28591).GetString(ReadBytes(0, Math.Min(m_lImageEnd, cGlobal.nMaxFileSize)));
            foreach (string sSetup in cGlobal.lsSetupStrings)
            {
                if (!string.IsNullOrEmpty(sSetup) && sImage.IndexOf(sSetup, StringComparison.Ordinal) > -1)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Fills Entrypointbyte with up to MaxLengthOfPatternForSetup bytes from the entry point,
        /// not past the end of its section; empty when the entry point has no bytes on disk.
        /// </summary>
        public void GetEntryPointBlock()
        {
            Entrypointbyte = m_lEntryPointOffset < 0 ? new byte[0] :
                ReadBytes(m_lEntryPointOffset, Math.Min(cGlobal.MaxLengthOfPatternForSetup, m_lEntryBlockEnd - m_lEntryPointOffset));
        }

        public byte[] GetBytesFromAllSections()
        {
            return GetBytesFromAllSections(false);
        }

        /// <summary>
        /// The raw data of every section, or with bCodeOnly of the code sections only, joined in
        /// table order and cut at nMaxFileSize bytes.
        /// </summary>
        public byte[] GetBytesFromAllSections(bool bCodeOnly)
        {
            MemoryStream oBytes = new MemoryStream();
            foreach (cSection oSection in m_arSections)
            {
                if (bCodeOnly && (oSection.Characteristics & (IMAGE_SCN_CNT_CODE | IMAGE_SCN_MEM_EXECUTE)) == 0)
                {
                    continue;
                }
                byte[] arSection = ReadBytes(oSection.RawPointer, Math.Min(oSection.RawSize, cGlobal.nMaxFileSize - oBytes.Length));
                oBytes.Write(arSection, 0, arSection.Length);
            }
            return oBytes.ToArray();
        }

        public byte[] GetOneKBFromStart()
        {
            return ReadBytes(0, 1024);
        }

        public void Dispose()
        {
            if (m_oStream != null)
            {
                m_oStream.Dispose();
                m_oStream = null;
            }
        }

        /// <summary>
        /// Reads up to lCount bytes at lOffset; the array is shorter when the file ends first.
        /// </summary>
        private byte[] ReadBytes(long lOffset, long lCount)
        {
            lCount = Math.Max(0, Math.Min(lCount, m_oStream.Length - lOffset));
            byte[] arBytes = new byte[lCount];
            m_oStream.Position = lOffset;
            int nRead = 0;
            int n;
            while (nRead < lCount && (n = m_oStream.Read(arBytes, nRead, (int)lCount - nRead)) > 0)
            {
                nRead += n;
            }
            return arBytes;
        }
    }
}
