/*
 * Classifies one PE file through PeFileReader (setup, packed, overlay, self-writing code) and
 * derives a 64-bit value that identifies it. ScanFile chooses the value by case: a CRC64 of the
 * file's MD5 for setups and some packed files, or a CRC64 of code bytes otherwise. For a packed
 * file it runs an external unpacker into cGlobal.ExtractionPath and calls itself on the extracted
 * copy with NoRecursion set, saving and then restoring the outer file's state around that call.
 * VerifyDigitalSignature depends on the security-directory values that a successful ScanFile
 * stores, so it must be called after ScanFile.
 */
using System;
using System.IO;
using System.Diagnostics;

namespace ScanDll
{
    public class cScanFile
    {
        #region Private Vars
        private bool _IsPacked = false;
        private bool _IsVDI = false;
        private bool _IsVDO = false;
        /// <summary>
        /// Backs Signature: the CRC64 of code bytes set by GenerateSignature or
        /// GenerateOverlaySignatue.
        /// </summary>
        private ulong _lSignature = 0;
        /// <summary>
        /// Backs Md5Signature: the CRC64 of the file's MD5 digest, set by GenerateMd5.
        /// </summary>
        private ulong _lhSignature = 0;
        private string _sFileName = string.Empty;
        private bool _IsSetup = false;
        private eSignatureType _SignatureType = eSignatureType.None;
        /// <summary>
        /// True while an unpacked copy is being scanned. It stops _EpNotInSections from being
        /// overwritten, chooses a direct signature when PackedEqualSize is set, and suppresses the
        /// MD5 fallback after unpacking.
        /// </summary>
        private bool _NoRecursion = false;
        private bool _EpNotInSections = false;
        private bool _IsDigitallySigned = false;
        private ulong _PublicKey = 0;
        private string _DigSignSubject = string.Empty;
        private string _DigSignIssuer = string.Empty;
        /// <summary>
        /// Both dates hold construction time until VerifyDigitalSignature finds a signed file.
        /// </summary>
        private DateTime _dtFrom = DateTime.Now;
        private DateTime _dtTo = DateTime.Now;
        private bool _IsExpired = false;
        /// <summary>
        /// Copied from the reader only on SignatureSuccess; VerifyDigitalSignature runs only when
        /// both values are nonzero.
        /// </summary>
        private ulong _IMAGE_DIRECTORY_ENTRY_SECURITY_VirtualAddress;
        private ulong _IMAGE_DIRECTORY_ENTRY_SECURITY_Size;
        public cDigitalCertificate oDigitalCertificate;
        /// <summary>
        /// Only ever set to true. After unpacking, it tells the outer scan whether the inner scan
        /// produced a value; on a reused instance, an earlier scan also counts.
        /// </summary>
        private bool m_signatureCalculated = false;
        #endregion
        #region Public Vars
        public bool IsDigitallySigned
        {
            get
            {
                return _IsDigitallySigned;
            }
            set
            {
                _IsDigitallySigned = value;
            }
        }
        public ulong PublicKey
        {
            get
            {
                return _PublicKey;
            }
            set
            {
                _PublicKey = value;
            }
        }
        public string DigSignSubject
        {
            get
            {
                return _DigSignSubject;
            }
            set
            {
                _DigSignSubject = value;
            }
        }
        public string DigSignIssuer
        {
            get
            {
                return _DigSignIssuer;
            }
            set
            {
                _DigSignIssuer = value;
            }
        }
        public DateTime dtDigSignFrom
        {
            get
            {
                return _dtFrom;
            }
            set
            {
                _dtFrom = value;
            }
        }
        public DateTime dtDigSignTo
        {
            get
            {
                return _dtTo;
            }
            set
            {
                _dtTo = value;
            }
        }
        public bool IsExpired
        {
            get
            {
                return _IsExpired;
            }
            set
            {
                _IsExpired = value;
            }
        }
        public string FileName
        {
            get
            {
                return _sFileName;
            }
            set
            {
                _sFileName = value;
            }
        }
        public bool Packed
        {
            get
            {
                return _IsPacked;
            }
        }
        public bool SelfWriteCode
        {
            get
            {
                return _IsVDI;
            }
        }
        public bool Overlay
        {
            get
            {
                return _IsVDO;
            }
        }
        public ulong Signature
        {
            get
            {
                return _lSignature;
            }
        }
        public ulong Md5Signature
        {
            get
            {
                return _lhSignature;
            }
        }
        public bool Setup
        {
            get
            {
                return _IsSetup;
            }
        }
        public eSignatureType SignatureType
        {
            get
            {
                return _SignatureType;
            }
        }
        public bool NoRecursion
        {
            get
            {
                return _NoRecursion;
            }
            set
            {
                _NoRecursion = value;
            }
        }
        public bool EPNotInSections
        {
            get
            {
                return _EpNotInSections;
            }
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Returns the reader's GetHeaderInformation result, and computes a signature only when
        /// that result is SignatureSuccess. On an exception, the message is logged and whatever
        /// result was obtained before it is returned.
        /// </summary>
        public eScanResult ScanFile()
        {
            eScanResult eResult = eScanResult.None;
            try
            {
                PeFileReader oReader = new PeFileReader();
                oReader.filePath = _sFileName;
                eResult = oReader.GetHeaderInformation();
                // Cleared so that a scan which computes nothing does not report the previous
                // scan's type.
                _SignatureType = eSignatureType.None;
                _IsVDO = oReader.Overlay;
                _IsPacked = oReader.Packed;
                _IsSetup = oReader.Setup;
                _IsVDI = oReader.SelfWriteCode;
                // In the nested scan the outer file's value is kept, so the EPNotInSections
                // property and the fallback further down both describe the packed original.
                if (!_NoRecursion)
                {
                    _EpNotInSections = oReader.EPNotInSections;
                }
                if (eResult == eScanResult.SignatureSuccess)
                {
                    _IMAGE_DIRECTORY_ENTRY_SECURITY_VirtualAddress = oReader.IMAGE_DIRECTORY_ENTRY_SECURITY_VirtualAddress;
                    _IMAGE_DIRECTORY_ENTRY_SECURITY_Size = oReader.IMAGE_DIRECTORY_ENTRY_SECURITY_Size;
                    // if setup is identified as setup calculate only MD5 signature
                    if (oReader.Setup)
                    {
                        // The reader is released first; the MD5 is computed by reading the whole
                        // file through a separate handle.
                        oReader.Dispose();
                        GenerateMd5();
                    }
                        // if file is packed then unpack it and scan extracted file
                    else if (oReader.Packed)
                    {
                        // Only a nested scan can take this branch; an equal-size packed copy is
                        // signed directly instead of being unpacked again.
                        if (_NoRecursion & oReader.PackedEqualSize)
                        {
                            GenerateSignature(oReader);
                            oReader.Dispose();
                        }
                        else
                        {
                            // Builds a unique output name from the original file name plus ".ex_."
                            // and the current tick count, e.g. "C:\in\app.exe" at ticks 123 gives
                            // "app.exe.ex_.123" inside ExtractionPath.
                            string sUnpackedFile = Path.Combine(cGlobal.ExtractionPath, Path.GetFileName(FileName) + ".ex_." + DateTime.Now.Ticks);
                            UnpackFile(FileName, cGlobal.ExtractionPath, Path.GetFileName(sUnpackedFile));
                            // Whether unpacking succeeded is judged only by whether the output
                            // file exists.
                            if (File.Exists(sUnpackedFile))
                            {
                                // The recursive call reuses this instance and overwrites its
                                // fields, so the outer file's values are saved here.
                                bool bRecursion = NoRecursion;
                                string sFileName = FileName;
                                NoRecursion = true;
                                FileName = sUnpackedFile;
                                bool bSetup = _IsSetup;
                                bool bOverlay = _IsVDO;
                                ulong lVirAddress = _IMAGE_DIRECTORY_ENTRY_SECURITY_VirtualAddress;
                                ulong lCertSize = _IMAGE_DIRECTORY_ENTRY_SECURITY_Size;
                                // The nested result is ignored. Afterwards, _IsVDI, _SignatureType
                                // and the signature fields still describe the unpacked copy, while
                                // the values restored below describe the original.
                                ScanFile();
                                // The extracted copy usually reads as unpacked, so the flag is
                                // forced back to true for the original.
                                _IsPacked = true;
                                _IsSetup = bSetup;
                                _IsVDO = bOverlay;
                                NoRecursion = bRecursion;
                                FileName = sFileName;
                                _IMAGE_DIRECTORY_ENTRY_SECURITY_VirtualAddress = lVirAddress;
                                _IMAGE_DIRECTORY_ENTRY_SECURITY_Size = lCertSize;
                                oReader.Dispose();
                                // FileName has been restored by this point, so a following
                                // GenerateMd5 hashes the packed original, not the deleted copy.
                                File.Delete(sUnpackedFile);
                                // A top-level scan whose nested scan produced no value falls back
                                // to the MD5 of the packed file.
                                if (!NoRecursion && !m_signatureCalculated)
                                {
                                    GenerateMd5();
                                }
                            }
                            else
                            {
                                // The unpacker produced no file, so a fallback is chosen from the
                                // outer file's header flags.
                                if (_EpNotInSections)
                                {
                                    GenerateSignature(oReader);
                                    oReader.Dispose();
                                }
                                else if (_NoRecursion & oReader.SizeOfRawData == 0)
                                {
                                    GenerateSignature(oReader);
                                    oReader.Dispose();
                                }
                                else
                                {
                                    oReader.Dispose();
                                    GenerateMd5();
                                }
                            }
                        }
                    }
                        // else calculate signature
                    else
                    {
                        GenerateSignature(oReader);
                        oReader.Dispose();
                    }
                }
                else
                {
                    oReader.Dispose();
                }
                oReader = null;

            }
            catch (Exception e)
            {
                cGlobal.oLogger.WriteLog("ScanFile", e.Message);
            }

            return eResult;
        }

        /// <summary>
        /// The flag is global and is not cleared here, so it stays set for later scans by any
        /// instance.
        /// </summary>
        public eScanResult ScanFileForAllDetails()
        {
            cGlobal.GetAllDetails = true;
            return ScanFile();
        }

        #endregion
        #region Private Methods
        /// <summary>
        /// Runs the executable at cGlobal.UnpackerExePath with three quoted arguments: the packed
        /// source path, the extraction folder and the output file name. It waits for the process to
        /// exit with no timeout. A start failure, such as an empty path, is logged, and the caller
        /// then finds no output file and takes its fallback branch.
        /// </summary>
        private void UnpackFile(string sUnpackedFile, string sExtractionPath, string sUnpackedFileName)
        {
            try
            {
                Process LocalProcess = new Process();
                LocalProcess.StartInfo = new ProcessStartInfo(cGlobal.UnpackerExePath);
                LocalProcess.StartInfo.CreateNoWindow = true;
                LocalProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                LocalProcess.StartInfo.LoadUserProfile = false;
                LocalProcess.StartInfo.Arguments = "\"" + sUnpackedFile + "\" \"" + sExtractionPath + "\" \"" + Path.GetFileName(sUnpackedFileName) + "\"";
                LocalProcess.StartInfo.UseShellExecute = false;
                LocalProcess.StartInfo.ErrorDialog = false;
                LocalProcess.Start();
                LocalProcess.WaitForExit();
                LocalProcess.Close();
                LocalProcess.Dispose();
                LocalProcess = null;

            }
            catch (Exception e)
            {
                cGlobal.oLogger.WriteLog("UnpackFile", e.Message);
            }
        }
        /// <summary>
        /// Folds the 16-byte MD5 into 64 bits with Crc64.Compute seeded with 0. An empty digest
        /// leaves _lhSignature and the type unchanged but still marks the signature as calculated.
        /// </summary>
        private void GenerateMd5()
        {
            try
            {
                Md5Hasher oMd5 = new Md5Hasher();

                byte[] arByte = oMd5.CalculateMd5(_sFileName);

                oMd5.Dispose();

                if (arByte.Length != 0)
                {
                    ulong lSignature = Crc64.Compute(0, arByte);
                    _lhSignature = lSignature;
                    _SignatureType = eSignatureType.Md5;
                }

                arByte = null;
                m_signatureCalculated = true;
            }
            catch (Exception e)
            {
                cGlobal.oLogger.WriteLog("GenerateMd5", e.Message);
            }
        }
        /// <summary>
        /// Files with self-writing code go to the overlay variant. Otherwise the CRC64 is taken
        /// from progressively wider sources: the entry-point block, then all sections with the
        /// argument true, then all sections without it, then the first kilobyte. A zero CRC at any
        /// stage is treated as no usable data and moves on to the next source.
        /// </summary>
        private void GenerateSignature(PeFileReader oReader)
        {
            try
            {
                if (SelfWriteCode)
                {
                    GenerateOverlaySignatue(oReader);
                }
                else
                {
                    oReader.GetEntryPointBlock();
                    ulong lSignature = Crc64.Compute(0, oReader.Entrypointbyte);
                    // Releases the reader's copy of the block once it has been hashed.
                    oReader.Entrypointbyte = null;

                    if (lSignature == 0)
                    {
                        byte[] arByte = oReader.GetBytesFromAllSections(true);
                        lSignature = Crc64.Compute(0, arByte);

                        if (lSignature == 0)
                        {
                            arByte = oReader.GetBytesFromAllSections();
                            lSignature = Crc64.Compute(0, arByte);

                            if (lSignature == 0)
                            {
                                byte[] kbBytesFromStart = oReader.GetOneKBFromStart();

                                lSignature = Crc64.Compute(0, kbBytesFromStart);
                                kbBytesFromStart = null;
                            }
                        }
                        arByte = null;
                    }
                    // If every source gave zero, the stored signature is 0 but the type is still
                    // Signature.
                    _lSignature = lSignature;
                    _SignatureType = eSignatureType.Signature;
                    m_signatureCalculated = true;
                }
            }
            catch (Exception e)
            {
                cGlobal.oLogger.WriteLog("GenerateSignature", e.Message);
            }
        }
        /// <summary>
        /// Same cascade as GenerateSignature without the entry-point step: all section bytes first,
        /// then the first kilobyte when that CRC is zero.
        /// </summary>
        private void GenerateOverlaySignatue(PeFileReader o)
        {
            try
            {
                byte[] arByte = o.GetBytesFromAllSections();
                ulong lSignature = Crc64.Compute(0, arByte);

                if (lSignature == 0)
                {
                    byte[] kbBytesFromStart = o.GetOneKBFromStart();

                    lSignature = Crc64.Compute(0, kbBytesFromStart);
                    kbBytesFromStart = null;
                }
                arByte = null;
                _lSignature = lSignature;
                _SignatureType = eSignatureType.Signature;
                m_signatureCalculated = true;

            }
            catch (Exception e)
            {
                cGlobal.oLogger.WriteLog("GenerateOverlaySignatue", e.Message);
            }
        }

        /// <summary>
        /// Does nothing unless a prior successful ScanFile stored a nonzero security-directory
        /// address and size. Signer details are copied only when the trust check reports the file
        /// as signed; otherwise the fields keep their earlier values.
        /// </summary>
        public void VerifyDigitalSignature()
        {
            try
            {
                if (_IMAGE_DIRECTORY_ENTRY_SECURITY_VirtualAddress != 0 &
                    _IMAGE_DIRECTORY_ENTRY_SECURITY_Size != 0)
                {
                    oDigitalCertificate = new cDigitalCertificate();
                    oDigitalCertificate.VerifyTrust(_sFileName);
                    if(oDigitalCertificate.IsDigitallySigned)
                    {
                        // Only ever assigned true, so on a reused instance a true from an earlier
                        // file is not cleared.
                        IsDigitallySigned = oDigitalCertificate.IsDigitallySigned;
                        oDigitalCertificate.GetDigitalSignature(_sFileName);
                        _PublicKey = oDigitalCertificate.PublicKey;
                        _DigSignSubject = oDigitalCertificate.Subject;
                        _DigSignIssuer = oDigitalCertificate.Issuer;
                        _dtTo = oDigitalCertificate.ValidTo;
                        _dtFrom = oDigitalCertificate.dtFrom;
                    }
                    
                }
            }
            catch (Exception e)
            {
                cGlobal.oLogger.WriteLog("IsSigned", e.Message);
            }
            // The certificate object is dropped on every path, so callers read the copied fields
            // rather than this public field.
            oDigitalCertificate = null;
        }
        #endregion
        #region Constructor

        #endregion
        /// <summary>
        /// Other fields keep their declaration defaults; state that ScanFile does not reset carries
        /// over when an instance is reused for another file.
        /// </summary>
        public cScanFile()
        {
            _sFileName = string.Empty;
            _DigSignSubject = string.Empty;
            _DigSignIssuer = string.Empty;
        }
    }
}
