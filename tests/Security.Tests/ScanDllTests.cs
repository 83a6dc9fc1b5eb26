/*
 * Tests ScanDll's file scanner by writing small hand-built PE32 images into a temporary folder,
 * scanning them with cScanFile and checking the result code, the signature kind and the signature
 * value against CRC64 and MD5 values computed in the test. xUnit creates a new instance for each
 * test, so the constructor resets the shared cGlobal scan settings and makes a fresh folder every
 * time, and Dispose deletes that folder with everything in it. A test that adds to a shared
 * setting list removes the entry again in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using ScanDll;
using Xunit;

namespace Security.Tests
{
    public class ScanDllTests : IDisposable
    {
        /// <summary>
        /// The name is unique to each test instance, so files from different tests never collide.
        /// </summary>
        private readonly string m_sFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "scandll-" + Guid.NewGuid().ToString("N"))).FullName;

        public ScanDllTests()
        {
            // A scan by the engine replaces these process-wide settings (and nulls the lists when
            // it ends): start from ScanDll's own defaults.
            cGlobal.lsSetupSignatures = new System.Collections.Generic.List<ulong>();
            cGlobal.lsSetupStrings = new System.Collections.Generic.List<string>();
            cGlobal.nMaxFileSize = 52428800;
            cGlobal.UnpackerExePath = string.Empty;
        }

        public void Dispose()
        {
            Directory.Delete(m_sFolder, true);
        }

        // A PE32 with one .text section (raw 0x200 bytes at 0x200, RVA 0x1000) and the entry point
        // at its start; the section holds sCode.
        internal static byte[] MakePe(string sCode)
        {
            // 0x400 bytes hold a 0x200-byte header area followed by the single 0x200-byte section.
            byte[] arPe = new byte[0x400];
            arPe[0] = (byte)'M';
            arPe[1] = (byte)'Z';
            // e_lfanew at 0x3C points to the PE signature at 0x40. The COFF header follows at 0x44
            // and the optional header at 0x58 (0x40 + 4 + 20).
            arPe[0x3C] = 0x40;
            Encoding.ASCII.GetBytes("PE\0\0").CopyTo(arPe, 0x40);
            // The machine field is i386, and one section is declared.
            BitConverter.GetBytes((ushort)0x14C).CopyTo(arPe, 0x44);
            BitConverter.GetBytes((ushort)1).CopyTo(arPe, 0x46);
            // The optional header is 0xE0 bytes long, so the section table starts at 0x58 + 0xE0 =
            // 0x138.
            BitConverter.GetBytes((ushort)0xE0).CopyTo(arPe, 0x54);
            BitConverter.GetBytes((ushort)0x10B).CopyTo(arPe, 0x58);
            // The entry point RVA equals the section's RVA, so it falls on file offset 0x200.
            BitConverter.GetBytes(0x1000).CopyTo(arPe, 0x58 + 16);
            // SizeOfHeaders is 0x200, and all 16 data-directory entries are left at zero.
            BitConverter.GetBytes(0x200).CopyTo(arPe, 0x58 + 60);
            BitConverter.GetBytes(16).CopyTo(arPe, 0x58 + 92);
            Encoding.ASCII.GetBytes(".text").CopyTo(arPe, 0x138);
            // The header fields are VirtualSize, VirtualAddress, SizeOfRawData and
            // PointerToRawData, followed by the code, execute and read flags.
            BitConverter.GetBytes(0x200).CopyTo(arPe, 0x138 + 8);
            BitConverter.GetBytes(0x1000).CopyTo(arPe, 0x138 + 12);
            BitConverter.GetBytes(0x200).CopyTo(arPe, 0x138 + 16);
            BitConverter.GetBytes(0x200).CopyTo(arPe, 0x138 + 20);
            BitConverter.GetBytes(0x60000020).CopyTo(arPe, 0x138 + 36);
            // sCode has to fit in the 0x200 bytes after this offset.
            Encoding.ASCII.GetBytes(sCode).CopyTo(arPe, 0x200);
            return arPe;
        }

        private string WriteFile(byte[] arData)
        {
            string sPath = Path.Combine(m_sFolder, Guid.NewGuid().ToString("N") + ".exe");
            File.WriteAllBytes(sPath, arData);
            return sPath;
        }

        private static cScanFile Scan(string sPath, out eScanResult eResult)
        {
            cScanFile oScan = new cScanFile();
            oScan.FileName = sPath;
            eResult = oScan.ScanFile();
            return oScan;
        }

        [Fact]
        public void ScanFile_Pe_SignatureIsCrc64OfEntryPointBlock()
        {
            // The block covers offsets 0x200 through 0x2FF, which is all 0x55 fill. The trailing
            // text lies past it.
            byte[] arPe = MakePe(new string('\x55', 300) + "entry code");
            cScanFile oScan = Scan(WriteFile(arPe), out eScanResult eResult);
            // The block is MaxLengthOfPatternForSetup (256) bytes from the entry point's file offset.
            ulong lExpected = Crc64.Compute(0, arPe.Skip(0x200).Take(256).ToArray());
            Assert.Equal(eScanResult.SignatureSuccess, eResult);
            Assert.Equal(eSignatureType.Signature, oScan.SignatureType);
            Assert.Equal(lExpected, oScan.Signature);
            Assert.False(oScan.Packed || oScan.Setup || oScan.Overlay || oScan.EPNotInSections);
        }

        [Fact]
        public void ScanFile_NotPe()
        {
            cScanFile oScan = Scan(WriteFile(Encoding.ASCII.GetBytes("plain text, not a program")), out eScanResult eResult);
            Assert.Equal(eScanResult.NotPe, eResult);
            Assert.Equal(eSignatureType.None, oScan.SignatureType);
        }

        [Fact]
        public void ScanFile_SetupString_GivesMd5Identifier()
        {
            byte[] arPe = MakePe("xx Test Installer Marker xx");
            string sPath = WriteFile(arPe);
            cGlobal.lsSetupStrings.Add("Test Installer Marker");
            try
            {
                cScanFile oScan = Scan(sPath, out eScanResult eResult);
                Assert.Equal(eScanResult.SignatureSuccess, eResult);
                Assert.True(oScan.Setup);
                Assert.Equal(eSignatureType.Md5, oScan.SignatureType);
                // The expected value is the CRC64, seeded with 0, of the whole file's MD5 digest.
                Assert.Equal(Crc64.Compute(0, MD5.Create().ComputeHash(arPe)), oScan.Md5Signature);
            }
            finally
            {
                cGlobal.lsSetupStrings.Remove("Test Installer Marker");
            }
        }

        [Fact]
        public void CalculateMd5_MatchesFileMd5()
        {
            byte[] arData = Encoding.ASCII.GetBytes("bytes to hash");
            // Md5Hasher reads the file back from disk, and the result is compared with the digest
            // of the same bytes held in memory.
            Assert.Equal(MD5.Create().ComputeHash(arData), new Md5Hasher().CalculateMd5(WriteFile(arData)));
        }

        [Fact]
        public void DigitalCertificate_UnsignedFile_NotTrustedNoSignature()
        {
            string sPath = WriteFile(MakePe("unsigned"));
            cDigitalCertificate oCertificate = new cDigitalCertificate();
            oCertificate.VerifyTrust(sPath);
            oCertificate.GetDigitalSignature(sPath);
            Assert.False(oCertificate.IsDigitallySigned);
            Assert.False(oCertificate.IsExpired);
            Assert.Equal(0UL, oCertificate.PublicKey);
            Assert.Equal(string.Empty, oCertificate.Subject);
        }
    }
}
