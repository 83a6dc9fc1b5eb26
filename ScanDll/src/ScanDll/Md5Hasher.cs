/*
 * Computes the MD5 digest of a file's full contents, opening the file through the Win32 CreateFile
 * call with read access and read/write sharing. CalculateMd5 wraps the native handle in a
 * FileStream, hashes the stream and then closes it. It returns the 16-byte digest, or an empty
 * array when the file cannot be opened or hashing throws. Exceptions are logged through the shared
 * cGlobal.oLogger.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using Microsoft.Win32.SafeHandles;
using System.Runtime.InteropServices;
namespace ScanDll
{
    public class Md5Hasher
    {
        /// <summary>
        /// P/Invoke declaration that reuses the access, share, disposition and attribute enums
        /// defined on PeFileReader; SetLastError lets the failure code be read through
        /// Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern SafeFileHandle CreateFile(string lpFileName, PeFileReader.EFileAccess dwDesiredAccess, PeFileReader.EFileShare dwShareMode, IntPtr lpSecurityAttributes, PeFileReader.ECreationDisposition dwCreationDisposition, PeFileReader.EFileAttributes dwFlagsAndAttributes, IntPtr hTemplateFile);
        private cLogger _cLogger;
        private void SetLoggerParameters()
        {
            _cLogger.ClassName = "cMd5";
            _cLogger.Area = "ScanDll";
            _cLogger.Logging = true;
        }
        public Md5Hasher()
        {
            _cLogger = new cLogger();
            SetLoggerParameters();
        }
        public byte[] CalculateMd5(string sFileName)
        {
            byte[] arByte = new byte[] { };

            try
            {
                SafeFileHandle safeFileHandle = CreateFile(sFileName, PeFileReader.EFileAccess.GenericRead,
                                                           PeFileReader.EFileShare.Read | PeFileReader.EFileShare.Write,
                                                           IntPtr.Zero, PeFileReader.ECreationDisposition.OpenExisting, 0, IntPtr.Zero);

                // CreateFile signals failure with an invalid handle rather than an exception, so a
                // missing or locked file skips hashing and the empty array is returned.
                if (!safeFileHandle.IsClosed & !safeFileHandle.IsInvalid)
                {

                    FileStream fileStream = new FileStream(safeFileHandle, FileAccess.Read);

                    MD5CryptoServiceProvider md5Hasher = new MD5CryptoServiceProvider();

                    arByte = md5Hasher.ComputeHash((Stream)fileStream);

                    fileStream.Close();
                    fileStream = null;

                    safeFileHandle.Close();
                    safeFileHandle.SetHandleAsInvalid();


                }
            }
            catch (Exception e)
            {
                cGlobal.oLogger.WriteLog("CalculateMd5: " + sFileName + " SHA256: " + e.Message);
            }
            return arByte;
        }
        public void Dispose()
        {
            _cLogger = null;
        }
    }

}
