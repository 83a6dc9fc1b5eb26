/*
 * A shared helper toolkit for the scanner. It logs to a debug file, falling back to the Windows
 * event log, hashes and classifies files, and reads update settings from AppSettings. It also
 * builds and creates the data, update, log and temp folders, filters registry subkeys, validates
 * user-entered path lists, kills and launches processes, and assembles the XML scan report. Many
 * methods catch their own exceptions, log them through WriteToFile and return an empty, false,
 * null or zero value, so callers must treat those values as failure. State shared across instances
 * lives in statics: the cached MAC address, oTryNowOffers and oLockObject, which serializes
 * registry enumeration.
 */
namespace ScanEngine.Utils
{
    using System;
    using System.IO;
    using Microsoft.Win32;
    using ScanEngine.Core;
    using System.Text;
    using System.Collections.Generic;
    using System.Net;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Configuration;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Xml;
    using System.Text.RegularExpressions;
    using System.Security.Permissions;
    using System.Windows.Forms;
    using System.Diagnostics;
    using System.ComponentModel;
    using System.Xml.Xsl;
    using System.Management;
    using System.Threading;
    using System.Globalization;

    /// <summary>
    /// Code access security demand: any caller of any member must hold unrestricted file I/O
    /// permission.
    /// </summary>
    [FileIOPermission(SecurityAction.Demand, Unrestricted = true, AllFiles = FileIOPermissionAccess.AllAccess)]
    public class CUtils
    {
        /// <summary>
        /// Single instance shared by all CUtils objects; cUpdator reads the YARA INI download
        /// address from it.
        /// </summary>
        public static cTryNowOffers oTryNowOffers = new cTryNowOffers();

        /// <summary>
        /// KillProcessSystemItem tests "Process : &lt;name&gt;" against this pattern and leaves
        /// matching processes running. The match is unanchored, so the listed words may appear
        /// anywhere in the process name.
        /// </summary>
        Regex reProcessIgnore = new Regex(@"MsMpEng|SystemProtector|Realtimelogs");

        /// <summary>
        /// Process-wide cache behind MacAddress; an empty value means it has not been computed yet
        /// or the last lookup failed.
        /// </summary>
        private static string strMacAddress;
        /// <summary>
        /// Per-instance cache behind GetSystemInfo.
        /// </summary>
        private string _SystemInfo;
        /// <summary>
        /// Matched against the lower-cased path, so "C:\App\Tool.DLL" counts; the $ anchor requires
        /// the extension at the very end.
        /// </summary>
        private string sPEExtensionPattern = @"\.(exe|dll|sys|ocx|cpl|scr|drv|com|efi|mui)$";
        /// <summary>
        /// Narrower set used by IsPEByName: only exe, dll and sys endings.
        /// </summary>
        private string sPENamePattern = @"\.(exe|dll|sys)$";
        /// <summary>
        /// Used by GetTempExtPathWithRandID. System.Random is not thread-safe, so one CUtils
        /// instance should not draw from it on several threads at once.
        /// </summary>
        public Random oRandom = new Random();
        /// <summary>
        /// Filled by GetOSVersion and left at its default until that method runs.
        /// </summary>
        public cEnums.eOS systemOS;

        /// <summary>
        /// Lazy: the first read resolves this machine's MAC through getMACAddress. Because an empty
        /// result is not kept as final, a failed lookup is retried on the next read. There is no
        /// lock, so two threads may both compute it.
        /// </summary>
        public static string MacAddress
        {
            get
            {
                if (string.IsNullOrEmpty(strMacAddress))
                {
                    strMacAddress = CUtils.getMACAddress(Environment.MachineName);
                }
                return strMacAddress;
            }
        }

        /// <summary>
        /// Maps the exact name from OSInfo.Name to the enum. The comparison is case-sensitive and
        /// whole-string, so "Microsoft Windows 8.1" gives Win8, while an unlisted edition or a
        /// thrown exception gives other.
        /// </summary>
        public static cEnums.eOS GetOperatingSystemName()
        {
            cEnums.eOS eoperatingSystem = cEnums.eOS.other;
            try
            {
                string sOS = ScanEngine.Utils.OSInfo.Name.ToString();
                switch (sOS)
                {
                    case "Microsoft Windows 10":
                        eoperatingSystem = cEnums.eOS.Win10;
                        break;

                    case "Microsoft Windows 10 Professional":
                        eoperatingSystem = cEnums.eOS.Win10;
                        break;

                    case "Microsoft Windows 8":
                        eoperatingSystem = cEnums.eOS.Win8;
                        break;

                    case "Microsoft Windows 8 Enterprise":
                        eoperatingSystem = cEnums.eOS.Win8;
                        break;

                    case "Microsoft Windows 8.1":
                        eoperatingSystem = cEnums.eOS.Win8;
                        break;

                    case "Microsoft Windows 8 Professional":
                        eoperatingSystem = cEnums.eOS.Win8;
                        break;

                    case "Windows 7":
                        eoperatingSystem = cEnums.eOS.Win7;
                        break;

                    case "Microsoft Windows 7":
                        eoperatingSystem = cEnums.eOS.Win7;
                        break;

                    case "Windows Vista":
                        eoperatingSystem = cEnums.eOS.Vista;
                        break;

                    case "Microsoft Windows Vista":
                        eoperatingSystem = cEnums.eOS.Vista;
                        break;

                    case "Microsoft Windows XP":
                        eoperatingSystem = cEnums.eOS.XP;
                        break;

                    case "Microsoft Windows XP Home Edition":
                        eoperatingSystem = cEnums.eOS.XP;
                        break;

                    case "Microsoft Windows XP Professional":
                        eoperatingSystem = cEnums.eOS.XP;
                        break;
                    default:
                        eoperatingSystem = cEnums.eOS.other;
                        break;
                }
            }
            catch (Exception)
            { }

            return eoperatingSystem;
        }

        public System.Timers.Timer AutoHandleTimer = new System.Timers.Timer();

        /// <summary>
        /// Computed once per instance by getNodeInfo for the local machine; an empty result is
        /// recomputed on the next read.
        /// </summary>
        public string GetSystemInfo
        {
            get
            {
                if (string.IsNullOrEmpty(_SystemInfo))
                {
                    _SystemInfo = getNodeInfo(Environment.MachineName);
                }
                return _SystemInfo;
            }
        }

        /// <summary>
        /// Static, so the lock covers every instance: GetRegistryExtWithValue runs one call at a
        /// time across the whole process.
        /// </summary>
        public static object oLockObject = new object();

        /// <summary>
        /// Method to get the mac address of the specified system
        /// </summary>
        /// <param name="nodeName"></param>
        /// <returns></returns>
        public static string getMACAddress(string nodeName)
        {
            // Resolves the host name, sends an ARP request for its first address and formats the
            // six returned bytes with BitConverter as hyphen-separated hex pairs. A failed name
            // resolution, or any other exception, yields an empty string.
            const int PHYSICAL_ADDRESS_LENGTH = 6;
            try
            {
                IPHostEntry host = null;
                try
                {
                    host = Dns.GetHostByName(nodeName);
                }
                catch (Exception)
                {
                    return string.Empty;
                }

                IPAddress[] lstIP = host.AddressList;
                byte[] macAddr = new byte[PHYSICAL_ADDRESS_LENGTH];
                int len = macAddr.Length;
                // Only the first resolved address is queried.
                cWin32APIs.SendARP((int)lstIP[0].Address, 0, macAddr, ref len);

                string macAddress = BitConverter.ToString(macAddr, 0, PHYSICAL_ADDRESS_LENGTH);
                return macAddress;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// This method returns the host information such as host name,its ip address and also its mac address
        /// </summary>
        /// <param name="nodeName"></param>
        /// <returns></returns>
        public string getNodeInfo(string nodeName)
        {
            // Puts the name, the resolved addresses and the MAC into one line joined by four
            // spaces. A failed name resolution returns an empty string without logging; other
            // failures are logged and also return an empty string.
            string[] infos = new string[3];

            //Host name
            try
            {
                infos[0] = nodeName;
                IPHostEntry host = null;
                try
                {
                    host = Dns.GetHostByName(nodeName);
                }
                catch (Exception)
                {
                    return string.Empty;
                }
                IPAddress[] lstIP = host.AddressList;
                //Ip Address
                foreach (IPAddress ip in lstIP)
                {
                    infos[1] += ip.ToString() + "    ";
                }
                if (infos[1].EndsWith("    "))
                {
                    infos[1] = infos[1].Substring(0, infos[1].Length - 1);
                }

                //Mac address
                const int PHYSICAL_ADDRESS_LENGTH = 6;
                byte[] macAddr = new byte[PHYSICAL_ADDRESS_LENGTH];
                int len = macAddr.Length;
                // Same ARP lookup as getMACAddress, against the first resolved address.
                cWin32APIs.SendARP((int)lstIP[0].Address, 0, macAddr, ref len);

                string macAddress = BitConverter.ToString(macAddr, 0, PHYSICAL_ADDRESS_LENGTH);
                infos[2] = macAddress;
                return string.Join("    ", infos);
            }
            catch (Exception ex)
            {
                WriteToFile(string.Format("[ERR] Failed to get produce node info for: {0}. Reason:{1}", nodeName, ex.Message));
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets Signature of a PE file, if the file is not PE then this function will return None.
        /// </summary>
        /// <param name="filepath"> </param>
        /// <returns> </returns>
        public string getFileSign(string filepath)
        {
            // Delegates to getNewFileSign, so both names give the same result.
            return getNewFileSign(filepath);
        }

        /// <summary>
        /// Gets Signature of a PE file, if the file is not PE then this function will return None.
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        public string getNewFileSign(string filepath)
        {
            // Copies the path into a StringBuilder for the native call, which writes the signature
            // into a 520-character buffer. Exceptions from the native call are swallowed, so a
            // failure returns whatever the buffer holds, normally an empty string.
            StringBuilder filePath = new StringBuilder();
            filePath.Append(filepath.ToCharArray());
            StringBuilder nativeFileSignature = new StringBuilder(520);
            try
            {
                cWin32APIs.GetCRCSigNature(filePath, ref nativeFileSignature);
            }
            catch (Exception)
            { }
            finally
            {
                filePath = null;
            }
            return nativeFileSignature.ToString();
        }


        /// <summary>
        /// Hashes the string through native GetStringHash, passing sInput.Length as the size. A
        /// null input or a native failure is logged and returns 0, which callers cannot tell apart
        /// from a genuine zero hash.
        /// </summary>
        public ulong getUnmanagedFileCrc(string sInput)
        {
            try
            {
                return cWin32APIs.GetStringHash(sInput, (uint)sInput.Length);
            }
            catch (Exception ex)
            {
                WriteToFile(string.Format("[ERR] {0}:{1}", this, ex.Message));
            }
            return 0;
        }

        /// <summary>
        /// Gets the MD5 checksum of a file.
        /// </summary>
        /// <param name="sFilepath"></param>
        /// <returns></returns>
        public string getMD5(string sFilepath)
        {
            // Hashes the whole file and renders the 16-byte digest as 32 lower-case hex digits.
            // Each byte is padded to two digits, so 0x0A becomes "0a" rather than "a". The file is
            // opened with FileShare.ReadWrite so files another process is writing can still be
            // read. Any error is logged and returns an empty string.
            try
            {
                FileStream fs = new FileStream(sFilepath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                MD5CryptoServiceProvider oMD5 = new MD5CryptoServiceProvider();
                byte[] oHash = oMD5.ComputeHash(fs);
                fs.Close();
                StringBuilder sbMD5 = new StringBuilder(33);
                for (int i = 0; i < oHash.Length; i++)
                {
                    sbMD5.Append(Convert.ToString(oHash[i], 16).PadLeft(2, '0'));
                }
                oHash = null;
                return sbMD5.ToString();
            }
            catch (Exception ex)
            {
                WriteToFile(string.Format("[ERR] Error Calculating Checksunm for:{0} :{1}", sFilepath, ex.Message));
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the SHA1 checksum of a file.
        /// </summary>
        /// <param name="sFilepath"></param>
        /// <returns></returns>
        public string getSha128(string sFilepath)
        {
            // Same hex rendering as getMD5 but with SHA-1, so the result has 40 hex digits for the
            // 20-byte digest; the capacity of 33 only sets the builder's starting size.
            try
            {
                FileStream fs = new FileStream(sFilepath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                SHA1CryptoServiceProvider oSHA1 = new SHA1CryptoServiceProvider();
                byte[] oHash = oSHA1.ComputeHash(fs);
                fs.Close();
                StringBuilder sbSHA1 = new StringBuilder(33);
                for (int i = 0; i < oHash.Length; i++)
                {
                    sbSHA1.Append(Convert.ToString(oHash[i], 16).PadLeft(2, '0'));
                }
                return sbSHA1.ToString();
            }
            catch (Exception exc)
            {
                WriteToFile(string.Format("[ERR] Error Calculating Checksunm for:{0} :{1}", sFilepath, exc.Message));
                return string.Empty;
            }
        }

        /// <summary>
        /// This function will determine whether a file is a PE or non-PE
        /// </summary>
        /// <param name="sPath"></param>
        /// <returns></returns>
        public cEnums.eFileType isFilePE(string sPath)
        {
            // Convenience overload that discards the file size.
            long nSize = 0;
            return isFilePE(sPath, out nSize);
        }

        /// <summary>
        /// This function will determine whether a file is a PE or non-PE
        /// </summary>
        /// <param name="sPath"></param>
        /// <returns></returns>
        public cEnums.eFileType isFilePE(string sPath, out long nSize)
        {
            // Classifies by content first. If the first two bytes, read as ASCII, equal "MZ" in
            // any case, the result is PE; otherwise a matching executable extension gives
            // PE_BY_EXT, and anything else gives NONPE. nSize reports the file length once the
            // file is open. A file shorter than two bytes leaves zero bytes in the buffer and
            // cannot match. Open or read errors are logged and return NONPE, with nSize still 0 if
            // the open failed.
            nSize = 0;
            FileStream fsPE = null;
            try
            {
                fsPE = new FileStream(sPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                nSize = fsPE.Length;
                byte[] byBuffer = new byte[2];
                fsPE.Read(byBuffer, 0, 2);

                fsPE.Close();
                fsPE.Dispose();

                string sRet = new ASCIIEncoding().GetString(byBuffer);
                byBuffer = null;

                if (sRet.ToUpper() == "MZ")
                {
                    return cEnums.eFileType.PE;
                }
                else if (IsPEByExtension(sPath))
                {
                    return cEnums.eFileType.PE_BY_EXT;
                }
                else
                {
                    return cEnums.eFileType.NONPE;
                }
            }
            catch (Exception ex)
            {
                WriteToFile(string.Format("[ERR] Error isFilePE for:{0} :{1}", sPath, ex.Message));
                return cEnums.eFileType.NONPE;
            }
        }
        /// <summary>
        /// Is File PE BY EXT.
        /// </summary>
        /// <param name="sFilePath"> </param>
        /// <returns> </returns>
        private bool IsPEByExtension(string sFilePath)
        {
            // Lower-cases first because the pattern lists only lower-case extensions.
            return Regex.IsMatch((sFilePath.ToLower()), sPEExtensionPattern);
        }

        /// <summary>
        /// Is File PE.
        /// </summary>
        /// <param name="sFilePath"> </param>
        /// <returns> </returns>
        internal bool IsPEByName(string sFilePath)
        {
            return Regex.IsMatch((sFilePath.ToLower()), sPENamePattern);
        }

        /// <summary>
        /// Method used to get the target info of a file even if the file is a shortcut that will point to another exe, this methods reads the meta data and use the target from meta data
        /// </summary>
        /// <param name="shortcutFilename"></param>
        /// <returns></returns>
        public string GetShortcutTargetFile(string shortcutFilename)
        {
            // Asks the Windows Script Host shell object to open the shortcut and returns its
            // TargetPath; any COM or file error is logged and returns an empty string.
            string pathOnly = string.Empty;
            try
            {
                IWshRuntimeLibrary.IWshShell3 shell = new IWshRuntimeLibrary.WshShellClass();
                IWshRuntimeLibrary.IWshShortcut shortcut = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(shortcutFilename);
                pathOnly = shortcut.TargetPath;
            }
            catch (Exception ex)
            {
                WriteToFile(string.Format("[ERR] {0} :Failed to the target path for: {1} Reason: {2}", this, shortcutFilename, ex.Message));
            }
            return pathOnly;
        }

        /// <summary>
        /// Rewrites only names containing "generisk_" in any case; other names come back unchanged.
        /// A name with ".mdd" and ".mdk" becomes the fixed "Tr.ByteCode.ScriptInject". With
        /// "variant=unsupported" the result is the lower-cased tail after the last ".dll", ".cpl"
        /// or comma, cut at the first ", ", and a result still containing "unsupported" becomes
        /// "SPYWARE". Trace: "generisk_a,variant=unsupported,Trojan.X" has no .dll or .cpl, so the
        /// tail after the last comma gives "trojan.x". A null name throws.
        /// </summary>
        public string FixMalwareName(string detectedName)
        {
            string strMalwareName = detectedName;
            if (detectedName.ToLower().IndexOf(@"generisk_") != -1)
            {
                if (detectedName.ToLower().Contains(".mdd"))
                {
                    if (detectedName.ToLower().Contains(".mdk"))
                    {
                        strMalwareName = detectedName = "Tr.ByteCode.ScriptInject";
                    }
                    else
                    {
                        detectedName = detectedName.Replace("generisk_", "").Trim();
                    }
                }
                if (detectedName.ToLower().IndexOf("variant=unsupported") != -1)
                {
                    if (detectedName.ToLower().LastIndexOf(".dll") != -1)
                    {
                        strMalwareName = detectedName.Substring(detectedName.LastIndexOf(".dll") + 7).ToLower();
                    }
                    else if (detectedName.ToLower().LastIndexOf(".cpl") != -1)
                    {
                        strMalwareName = detectedName.Substring(detectedName.LastIndexOf(".cpl") + 6).ToLower();
                    }
                    else
                    {
                        strMalwareName = detectedName.Substring(detectedName.LastIndexOf(",") + 1).ToLower();
                    }
                }
                if (strMalwareName.ToLower().IndexOf(", ") != -1)
                {
                    strMalwareName = strMalwareName.Substring(0, strMalwareName.IndexOf(", "));
                }
                if (strMalwareName.ToLower().IndexOf("unsupported") != -1)
                {
                    strMalwareName = "SPYWARE";
                }
            }
            return strMalwareName;
        }

        /// <summary>
        /// Method used to count the instance of a char in a string
        /// </summary>
        /// <param name="src"></param>
        /// <param name="find"></param>
        /// <returns></returns>
        public static int stringCount(string src, char find)
        {
            // Counts exact character matches in one pass, so stringCount("banana", 'a') returns 3;
            // a null src throws.
            int count = 0;
            foreach (char c in src)
            {
                if (c == find)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Writes the msg to the log file
        /// Creates a new file if required
        /// </summary>
        /// <param name="msg"></param>
        public void WriteToFile(string msg)
        {
            // Creates the log file when absent, then opens it in append mode for one timestamped
            // line and closes it again, so every message costs a full open and close. Two threads
            // writing at once can collide on the file. Any failure is written to the Windows event
            // log under the source "CUtils.WriteToFile" instead.
            try
            {
                if (!File.Exists(cGlobal.DEBUG_LOG_FILE))
                {
                    FileStream oLogFile = new FileStream(cGlobal.DEBUG_LOG_FILE, FileMode.CreateNew, FileAccess.Write);
                    oLogFile.Close();
                    oLogFile.Dispose();
                }
                StreamWriter strWriter = new StreamWriter(cGlobal.DEBUG_LOG_FILE, true);
                strWriter.WriteLine(string.Format("[{0}]  {1}", DateTime.Now.ToString("dd-MMM-yyy hh:mm:ss"), msg));
                strWriter.Close();
                strWriter.Dispose();
            }
            catch (Exception ex)
            {
                EventLog.WriteEntry("CUtils.WriteToFile", "Exception: " + ex.ToString());
            }
        } 

        /// <summary>
        /// Writes the msg to the log file
        /// Creates a new file if required
        /// </summary>
        /// <param name="msg"></param>
        public void WriteToYARAFile(string msg)
        {
            // Separate YARA log with the same create-then-append pattern. Literal backslash-n
            // sequences in msg become real line breaks, so one call can write several lines.
            // Failures go to the event log under the product name.
            try
            {
                if (!File.Exists(cGlobal.DEBUG_LOG_YARA))
                {
                    FileStream oLogFile = new FileStream(cGlobal.DEBUG_LOG_YARA, FileMode.CreateNew, FileAccess.Write);
                    oLogFile.Close();
                    oLogFile.Dispose();
                }
                StreamWriter strWriter = new StreamWriter(cGlobal.DEBUG_LOG_YARA, true);
                msg = string.Format("[{0}]  {1}", DateTime.Now.ToString("dd-MMM-yyy hh:mm:ss"), msg);
                msg = msg.Replace(@"\n", Environment.NewLine);
                strWriter.WriteLine(msg);
                strWriter.Close();
                strWriter.Dispose();
            }
            catch (Exception ex)
            {
                EventLog.WriteEntry(cGlobal.GetProductNameFromDesc(), "Exception: " + ex.ToString());
            }
        }

        /// <summary>
        /// Writes the msg to the log file
        /// Creates a new file if required
        /// </summary>
        /// <param name="msg"></param>
        public static void WriteStaticToFile(string msg)
        {
            // Static copy of WriteToFile(msg) for callers without a CUtils instance: same file and
            // line format, but its event-log fallback uses the product name as source.
            try
            {
                if (!File.Exists(cGlobal.DEBUG_LOG_FILE))
                {
                    FileStream oLogFile = new FileStream(cGlobal.DEBUG_LOG_FILE, FileMode.CreateNew, FileAccess.Write);
                    oLogFile.Close();
                    oLogFile.Dispose();
                }
                StreamWriter strWriter = new StreamWriter(cGlobal.DEBUG_LOG_FILE, true);
                strWriter.WriteLine(string.Format("[{0}]  {1}", DateTime.Now.ToString("dd-MMM-yyy hh:mm:ss"), msg));
                strWriter.Close();
                strWriter.Dispose();
            }
            catch (Exception ex)
            {
                EventLog.WriteEntry(cGlobal.GetProductNameFromDesc(), "Exception: " + ex.ToString());
            }
        }

        /// <summary>
        /// Wrties the msg to the log file
        /// Creates a new file if required
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="ExcelPath"></param>
        public void WriteToFile(string msg, string ExcelPath)
        {
            // Writes msg as a whole line and appends to the file.
            WriteToFile(msg, ExcelPath, true, true);
        }

        /// <summary>
        /// Wrties the msg to the log file
        /// Creates a new file if required
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="ExcelPath"></param>
        public void WriteToFile(string msg, string ExcelPath, bool bWriteLine, bool Append)
        {
            // General file writer. An empty file is created first when missing, Append false
            // overwrites instead of appending, and bWriteLine chooses between WriteLine and Write.
            // Errors go straight to the event log rather than to the debug log.
            try
            {
                if (!File.Exists(ExcelPath))
                {
                    FileStream oLogFile = new FileStream(ExcelPath, FileMode.CreateNew, FileAccess.Write);
                    oLogFile.Close();
                    oLogFile.Dispose();
                }
                StreamWriter strWriter = new StreamWriter(ExcelPath, Append);
                if (bWriteLine)
                {
                    strWriter.WriteLine(msg);
                }
                else
                {
                    strWriter.Write(msg);
                }
                strWriter.Close();
                strWriter.Dispose();
            }
            catch (Exception ex)
            {
                EventLog.WriteEntry(cGlobal.GetProductNameFromDesc(), "Exception: " + ex.ToString());
            }
        }

        /// <summary>
        /// Writes the msg to the log file
        /// Creates a new file if required.
        /// </summary>
        /// <param name="msg"> the message. </param>
        /// <param name="ExcelPath"> the excel path. </param>
        /// <param name="bWriteLine"> The b write line. </param>
        /// <param name="Append"> The append. </param>
        /// <param name="oEncoding"> The o encoding. </param>
        public void WriteToFile(string msg, string ExcelPath, bool bWriteLine, bool Append, Encoding oEncoding)
        {
            // Same as the four-argument overload but with the caller's encoding. When appending,
            // StreamWriter writes the encoding preamble only if the file is still empty.
            try
            {
                if (!File.Exists(ExcelPath))
                {
                    FileStream oLogFile = new FileStream(ExcelPath, FileMode.CreateNew, FileAccess.Write);
                    oLogFile.Close();
                    oLogFile.Dispose();
                }
                StreamWriter strWriter = new StreamWriter(ExcelPath, Append, oEncoding);
                if (bWriteLine)
                {
                    strWriter.WriteLine(msg);
                }
                else
                {
                    strWriter.Write(msg);
                }
                strWriter.Close();
                strWriter.Dispose();
            }
            catch (Exception ex)
            {
                EventLog.WriteEntry(cGlobal.GetProductNameFromDesc(), "Exception: " + ex.ToString());
            }
        }

        /// <summary>
        /// Reads data from the file.
        /// </summary>
        /// <param name="sFileName"> the file name. </param>
        /// <returns> the data from the file
        /// on error empty string </returns>
        public string ReadFromFile(string sFileName)
        {
            // Returns the whole file lower-cased, so it suits only case-insensitive parsing.
            // Errors are logged and give an empty string, which looks the same as an empty file.
            string r_str = string.Empty;
            try
            {
                StreamReader strReader = new StreamReader(sFileName);
                r_str = strReader.ReadToEnd().ToLower();

                strReader.Close();
                strReader.Dispose();
            }
            catch (Exception ex)
            {
                WriteToFile(string.Format("[ERR] {0}:File Name-{1}:Exception-{2}", this, sFileName, ex.Message));
            }
            return r_str;
        }

        /// <summary>
        /// Reads the rest of the file into a byte array. With the flag set, reading starts at byte
        /// offset 78. Math.Max keeps shorter files from producing a negative size, so a 50-byte
        /// file gives an empty array and a 100-byte file gives 22 bytes. On error it logs and
        /// returns null.
        /// </summary>
        public byte[] ReadFromFileAsBinary(string sFileName, bool SkipFirstLineIfFileExists)
        {
            byte[] r_str = null;
            try
            {
                FileStream fs = new FileStream(sFileName, FileMode.Open, FileAccess.Read);
                BinaryReader br = new BinaryReader(fs);
                if (SkipFirstLineIfFileExists)
                {
                    fs.Position = 78;
                }
                r_str = new byte[Math.Max(0, fs.Length - fs.Position)];
                br.Read(r_str, 0, r_str.Length);

                br.Close();
                fs.Close();
            }
            catch (Exception ex)
            {
                WriteToFile(string.Format("[ERR] {0} :File name:{1} :Exception:{2}", this, sFileName, ex.Message));
            }
            return r_str;
        }

        /// <summary>
        /// Wrties the msg to the .reg file
        /// Creates a new file if required
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="ExcelPath"></param>
        /// 
        public void WriteToRegFile(byte[] msg, string ExcelPath, bool bWriteLine)
        {
            // Appends raw bytes at the end of an existing file or creates a new one.
            // BinaryWriter.Write(byte[]) adds no length prefix, so the file holds exactly the
            // concatenated messages.
            try
            {
                FileStream fsRef = null;
                if (File.Exists(ExcelPath))
                {
                    fsRef = File.Open(ExcelPath, FileMode.Open, FileAccess.Write);
                    fsRef.Position = fsRef.Length;
                }
                else
                {
                    fsRef = File.Open(ExcelPath, FileMode.Create, FileAccess.Write);
                }
                BinaryWriter bWriter = new BinaryWriter(fsRef, Encoding.UTF8);
                bWriter.Write(msg);
                bWriter.Close();
                fsRef.Close();
            }
            catch (Exception ex)
            {
                WriteToFile(string.Format("[ERR] {0} Failed to write to regfile:{1} Reason:{2}", this, ExcelPath, ex.Message));
            }
        }

        /// <summary>
        /// Wrties the msg to the .reg file
        /// Creates a new file if required
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="ExcelPath"></param>
        public void WriteToRegFile(string msg, string ExcelPath, bool bWriteLine)
        {
            // Encodes to UTF-8 first and writes the bytes. This keeps BinaryWriter from adding the
            // length prefix that Write(string) would emit, and GetBytes adds no byte-order mark.
            try
            {
                FileStream fsRef = null;
                if (File.Exists(ExcelPath))
                {
                    fsRef = File.Open(ExcelPath, FileMode.Open, FileAccess.Write);
                    fsRef.Position = fsRef.Length;
                }
                else
                {
                    fsRef = File.Open(ExcelPath, FileMode.Create, FileAccess.Write);
                }

                BinaryWriter bWriter = new BinaryWriter(fsRef);
                bWriter.Write(Encoding.UTF8.GetBytes(Convert.ToString(msg)));
                bWriter.Close();
                fsRef.Close();
            }
            catch (Exception ex)
            {
                WriteToFile(string.Format("[ERR] {0} Failed to write to regfile:{1} Reason:{2}", this, ExcelPath, ex.ToString()));
            }
        }

        /// <summary>
        /// Execut Process
        /// </summary>
        /// <param name="sProcName"></param>
        /// <param name="ProcArgs"></param>
        /// <param name="shellExecute"></param>
        /// <param name="CreateNoWindow"></param>
        /// <param name="WaitForExit"></param>
        /// <returns></returns>
        /// 
        public int ExecuteProcess(string sProcName, string ProcArgs, bool shellExecute, bool CreateNoWindow, bool WaitForExit)
        {
            // Starts the process hidden, without output redirection or an error dialog. When
            // WaitForExit is false it returns 0 at once; otherwise it blocks until the process
            // exits and returns its exit code. Start failures are not caught and reach the caller.
            int retExitCode = 0;
            Process run = new Process();
            run.StartInfo.FileName = sProcName;
            run.StartInfo.Arguments = ProcArgs;
            run.StartInfo.UseShellExecute = shellExecute;
            run.StartInfo.CreateNoWindow = CreateNoWindow;
            run.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            run.StartInfo.RedirectStandardOutput = false;
            run.StartInfo.ErrorDialog = false;

            run.Start();
            if (WaitForExit)
            {
                run.WaitForExit();
                retExitCode = run.ExitCode;
                run.Close();
                run.Dispose();
            }
            return retExitCode;
        }

        /// <summary>
        /// Returns the Registry Hive
        /// </summary>
        /// <param name="sRegistryHive"></param>
        /// <returns></returns>
        public RegistryKey GetRegistryHive(string sRegistryHive)
        {
            // Lower-cases the name, so "LOCAL_MACHINE" and "local_machine" both map to HKLM. Any
            // other name, including a short form such as "hklm", falls back to HKEY_USERS, and a
            // null name throws.
            sRegistryHive = sRegistryHive.ToLower();

            RegistryKey currentPath = null;

            switch (sRegistryHive)
            {
                case "classes_root":
                    currentPath = Registry.ClassesRoot;
                    break;

                case "current_user":
                    currentPath = Registry.CurrentUser;
                    break;

                case "local_machine":
                    currentPath = Registry.LocalMachine;
                    break;

                case "current_config":
                    currentPath = Registry.CurrentConfig;
                    break;

                case "users":
                    currentPath = Registry.Users;
                    break;

                default:
                    currentPath = Registry.Users;
                    break;
            }
            return currentPath;
        }

        /// <summary>
        /// returns the company name
        /// </summary>
        /// <returns></returns>
        public string GetCompanyName()
        {
            // Reads the first AssemblyCompany attribute of the executing assembly; if none is
            // declared, indexing [0] throws.
            return ((AssemblyCompanyAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), true)[0]).Company;
        }

        /// <summary>
        /// Returns the product name.
        /// </summary>
        /// <returns></returns>
        public string GetProductName()
        {
            // Same pattern for AssemblyProduct, with the same throw when the attribute is absent.
            return ((AssemblyProductAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), true)[0]).Product;
        }

        public string GetShortProductName()
        {
            // Read from the ShortProductName setting; cUpdator puts it into the update query
            // string.
            return Convert.ToString(ConfigurationManager.AppSettings["ShortProductName"]);
        }

        /// <summary>
        /// returns the product version
        /// </summary>
        /// <returns></returns>
        public string GetApplicationVersion()
        {
            // Returns the file version string from AssemblyFileVersion, not the assembly version.
            return ((AssemblyFileVersionAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyFileVersionAttribute), true)[0]).Version;
        }

        /// <summary>
        /// returns the URL to check for updates
        /// </summary>
        /// <returns></returns>
        public string GetUpdateUrl()
        {
            return Convert.ToString(ConfigurationManager.AppSettings["CheckUpdateUrl"]);
        }

        /// <summary>
        /// returns the URL Collection to check for updates
        /// </summary>
        /// <returns></returns>
        public List<string> GetUpdateUrlCollection(cEnums.eCheckForUpdateType oCheckForUpdateType)
        {
            // Builds the server list from AppSettings. For Check_All_Servers, TotalServers gives N
            // and the keys CheckUpdateUrl1 to CheckUpdateUrlN are read in order, so TotalServers =
            // 3 yields three entries. A missing TotalServers converts to 0 and gives an empty
            // list; a non-numeric value throws, is logged and also gives an empty list. Primary
            // and Alternate_1 read only CheckUpdateUrl1 and CheckUpdateUrl2, and any other type
            // returns an empty list.
            List<string> ItemsCollection = new List<string>();    
            try
            {
                switch (oCheckForUpdateType)
                {
                    case cEnums.eCheckForUpdateType.Check_All_Servers:
                        int iServerCount=Convert.ToInt32(ConfigurationManager.AppSettings["TotalServers"]);
                        for (int index =1; index <= iServerCount; index++)
                        {
                            // The integer index is appended to the key text, so index 2 reads
                            // "CheckUpdateUrl2"; a key absent from the config adds a null entry.
                            ItemsCollection.Add(Convert.ToString(ConfigurationManager.AppSettings["CheckUpdateUrl" + index]));
                        }
                        break;
                    case cEnums.eCheckForUpdateType.Check_Primary_Server:
                        ItemsCollection.Add(Convert.ToString(ConfigurationManager.AppSettings["CheckUpdateUrl" + 1]));
                        break;
                    case cEnums.eCheckForUpdateType.Check_Alternate_Server_1:
                        ItemsCollection.Add(Convert.ToString(ConfigurationManager.AppSettings["CheckUpdateUrl" + 2]));
                        break;

                }
            }
            catch (Exception ex)
            {
                WriteToFile(string.Format("[ERR] {0}:{1}",this,ex.Message));
            }
            return ItemsCollection;
        }

        /// <summary>
        /// Returns the server Type
        /// </summary>
        /// <returns></returns>
        public cEnums.eCheckForUpdateType GetUrlServerType(string sUrl)
        {
            // Position 0 in the all-servers list means primary. Any other position, and also no
            // match at all (-1), gives Check_Alternate_Server_1. Only the configured entries are
            // lower-cased, so sUrl must already be lower-case to match.
            cEnums.eCheckForUpdateType checkForUpdateType = cEnums.eCheckForUpdateType.Check_Primary_Server;
            try
            {
                if (GetUpdateUrlCollection(cEnums.eCheckForUpdateType.Check_All_Servers).FindIndex(delegate(string x)
                {
                    return x.ToLower() == sUrl;
                }) == 0)
                {
                    checkForUpdateType = cEnums.eCheckForUpdateType.Check_Primary_Server;
                }
                else
                {
                    checkForUpdateType = cEnums.eCheckForUpdateType.Check_Alternate_Server_1;
                }
            }
            catch (Exception ex)
            {
                WriteToFile(string.Format("[ERR] {0}:{1}",this,ex.Message));
            }
            return checkForUpdateType;
        }

        /// <summary>
        /// Returns the update parameters
        /// </summary>
        /// <returns></returns>
        public string GetUpdateParamsBasic()
        {
            // Returns the raw format string, with its placeholders still unfilled.
            return Convert.ToString(ConfigurationManager.AppSettings["UpdateParamBasic"]);
        }

        /// <summary>
        /// Returns the update parameters
        /// </summary>
        /// <returns></returns>
        public string GetUpdateParamsBasic(string m_ApplicationId,string m_ProductName,uint m_CurrentUpdateVersion)
        {
            return string.Format(Convert.ToString(ConfigurationManager.AppSettings["UpdateParamBasic"]),m_ProductName,m_ApplicationId,m_CurrentUpdateVersion);
        }

        /// <summary>
        /// Returns the update parameters
        /// </summary>
        /// <returns></returns>
        public string GetUpdateParamsAdvanced()
        {
            return Convert.ToString(ConfigurationManager.AppSettings["UpdateParamAdvanced"]);
        }
        #region Paths

 
        /// <summary>
        /// Alternate Path in case of shell execute being disabled or locked,
        /// then use hard .exe file to launch the app.
        /// </summary>
        /// <returns></returns>
        public static string GetApplicationExecutablePath()
        {
            // Directory of the executing assembly without a trailing separator, so
            // C:\Prog\App\x.dll gives C:\Prog\App.
            string appPath = Assembly.GetExecutingAssembly().Location;
            appPath = appPath.Substring(0, appPath.LastIndexOf(Path.DirectorySeparatorChar));
            return appPath;
        }

        /// <summary>
        /// Path for all USER specific data. In case ProgramData is inaccessible,
        /// we need an alternative for storage. This alternative should be the root of all
        /// other paths. VM program Files also does not had write privileges.
        /// Checks for Companyname and shortproduct name folder, if it does not exist then
        /// it creates it
        /// </summary>
        /// <returns></returns>
        public string getAppDataApplicationPath()
        {
            // Per-user roaming path ApplicationData\<company>\<DATABASE_DIR_APP_NAME>, created
            // when missing. The catch only rethrows, so every exception, including a failed
            // CreateDirectory, reaches the caller.
            string strPath = string.Empty;
            try
            {
                strPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                                        System.IO.Path.Combine(cGlobal.GetCompanyName(), cGlobal.DATABASE_DIR_APP_NAME));
                if (!System.IO.Directory.Exists(strPath))
                {
                    System.IO.Directory.CreateDirectory(strPath);
                }
            }
            catch (TypeInitializationException)
            {
                throw;
            }
            return strPath;
        }


        public string getTempExtractionPath()
        {
            // Fixed folder "gavtemp" under the user's temp path, created on demand. ClearTempDir
            // removes it, and GetTempExtPathWithRandID nests random subfolders in it.
            string tempExtractionPath = System.IO.Path.Combine(Path.GetTempPath(), "gavtemp");
            if (!System.IO.Directory.Exists(tempExtractionPath))
            {
                System.IO.Directory.CreateDirectory(tempExtractionPath);
            }

            return tempExtractionPath;
        }

        /// <summary>
        /// Path for all ADMIN and COMMON specifc data. Checks for Companyname and shortproduct name folder, if it does not exist then
        /// it creates it.
        /// </summary>
        /// <returns></returns>
        public string getCommonAppDataApplicationPath()
        {
            // Machine-wide counterpart of getAppDataApplicationPath under CommonApplicationData;
            // creating it needs write access to that folder.
            string strPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                                        System.IO.Path.Combine(cGlobal.GetCompanyName(), cGlobal.DATABASE_DIR_APP_NAME));
            if (!System.IO.Directory.Exists(strPath))
            {
                System.IO.Directory.CreateDirectory(strPath);
            }
            return strPath;
        }

        /// <summary>
        /// Path for all ADMIN and COMMON specifc data for ASP. Checks for Companyname and shortproduct name folder, if it does not exist then
        /// it creates it.
        /// </summary>
        /// <returns></returns>
        public string getCommonAppDataApplicationPath_ASP()
        {
            // Same machine-wide root but with ASP_INSTALL_DIR as the last segment; GetDatabasePath
            // and GetUpdatePath build on it.
            string strPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                                     System.IO.Path.Combine(cGlobal.GetCompanyName(), cGlobal.ASP_INSTALL_DIR));
            if (!System.IO.Directory.Exists(strPath))
            {
                System.IO.Directory.CreateDirectory(strPath);
            }
            return strPath;
        }

        /// <summary>
        /// Getting the CommonApplicationdata path from the system for Logging, Configuration etc.
        /// Need permission to access CommonApplicationData
        /// </summary>
        /// <returns></returns>
        public string getCommonAppDataPath()
        {
            // Despite the name, this uses the per-user ApplicationData folder and so returns the
            // same path as getAppDataApplicationPath.
            string appDataPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                                         System.IO.Path.Combine(cGlobal.GetCompanyName(), cGlobal.DATABASE_DIR_APP_NAME));
            if (!System.IO.Directory.Exists(appDataPath))
            {
                System.IO.Directory.CreateDirectory(appDataPath);
            }
            return appDataPath;
        }

        /// <summary>
        /// This is the folder where log file will be stored
        /// </summary>
        /// <returns></returns>
        public string getUserAppDataLogPath()
        {
            // Subfolder HIST_FOLDERNAME of the per-user path; both levels are created if missing.
            string strPath = System.IO.Path.Combine(getAppDataApplicationPath(), cGlobal.HIST_FOLDERNAME);
            if (!System.IO.Directory.Exists(strPath))
            {
                System.IO.Directory.CreateDirectory(strPath);
            }
            return strPath;
        }

        /// <summary>
        /// This is the folder where config file will be stored
        /// </summary>
        /// <returns></returns>
        public string getAppDataTempPath()
        {
            // CONFIG_UPDATE_FILE is used here as a folder name and is created as a directory.
            string appDataPath = System.IO.Path.Combine(getAppDataApplicationPath(), cGlobal.CONFIG_UPDATE_FILE);
            if (!System.IO.Directory.Exists(appDataPath))
            {
                System.IO.Directory.CreateDirectory(appDataPath);
            }
            return appDataPath;
        }

        /// <summary>
        /// This is the folder where database will be stored
        /// </summary>
        /// <returns></returns>
        public string GetDatabasePath()
        {
            // Database folder inside the machine-wide ASP_INSTALL_DIR path, created when missing.
            string appDataPath = System.IO.Path.Combine(this.getCommonAppDataApplicationPath_ASP(), cGlobal.ASP_DATABASE_FOLDER_NAME);
            if (!System.IO.Directory.Exists(appDataPath))
            {
                System.IO.Directory.CreateDirectory(appDataPath);
            }
            return appDataPath;
        }

        /// <summary>
        /// This is the folder where update archive will be saved
        /// </summary>
        /// <returns></returns>
        public string GetUpdatePath()
        {
            // cUpdator stores this as its download folder, localSavePath.
            string strPath = System.IO.Path.Combine(this.getCommonAppDataApplicationPath_ASP(), cGlobal.ASP_UPDATE_FOLDER_NAME);
            if (!System.IO.Directory.Exists(strPath))
            {
                System.IO.Directory.CreateDirectory(strPath);
            }
            return strPath;
        }

        /// <summary>
        /// Path to ASP.exe StandAlone mode
        /// </summary>
        /// <returns></returns>
        public string GetASPStandAlonePath()
        {
            // Returns an empty string when cGlobal reports the product as not installed. Otherwise
            // the install folder comes from the common registry value ASOPath, falling back to
            // ASP_INSTALL_DIR under Program Files, and "ASP.exe" is appended. The file itself is
            // not checked here; callers test File.Exists.
            if (cGlobal.IsASPInstalled())
            {
                string InstallPath = Convert.ToString(cGlobal.GetCommonParamRegistryValue(@"ASOPath", string.Empty));
                if (string.IsNullOrEmpty(InstallPath))
                {
                    InstallPath = System.IO.Path.Combine(cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_PROGRAM_FILES), cGlobal.ASP_INSTALL_DIR);
                }
                return System.IO.Path.Combine(InstallPath, "ASP.exe");
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Kills the ASP process if it exists
        /// </summary>
        public void KillASPifExists()
        {
            // Ends every process named ASP, but only when the product is installed and its
            // executable exists. The 200 ms sleep runs whenever the product is installed, even if
            // nothing was killed. Errors appear in a message box rather than in the log.
            try
            {
                if (cGlobal.IsASPInstalled())
                {
                    if (System.IO.File.Exists(GetASPStandAlonePath()))
                    {
                        Process[] oASP = Process.GetProcessesByName("ASP");
                        // All is used only to visit each process: the lambda returns true so the
                        // walk never stops early, but a Kill that throws ends the walk and jumps
                        // to the catch.
                        oASP.All(x => { x.Kill(); return true; });
                    }
                    Thread.Sleep(200);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: " + ex.Message);
            }
        }

        /// <summary>
        /// launches ASP if exists;
        /// </summary>
        public void LaunchASPifExists()
        {
            LaunchASPifExists(string.Empty);
        }

        /// <summary>
        /// launches ASP if exists;
        /// </summary>
        public void LaunchASPifExists(string sParams)
        {
            // Shell-executes the file without waiting, and a Start failure is not caught here.
            // GetASPStandAlonePath is evaluated twice, so the registry is read twice.
            if (System.IO.File.Exists(GetASPStandAlonePath()))
            {
                ExecuteProcess(GetASPStandAlonePath(), sParams, true, false, false);
            }
        }

        /// <summary>
        /// check ASO is installed or not
        /// </summary>
        /// <returns></returns>
        public bool DoesASOExists()
        {
            try
            {
                // Checks the fixed Program Files location first and, only if the file is absent
                // there, the InstallLocation from the HKLM Uninstall key. A missing key leaves the
                // answer false, and any exception is logged and returns false.
                bool IsASOAvailable = false;

                //try deriving the path from program files, if failed then read it from registry
                IsASOAvailable = System.IO.File.Exists(System.IO.Path.Combine(cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_PROGRAM_FILES), @"DraveRa\ASO.exe"));
                if (!IsASOAvailable)
                {
                    const string Inno_SubKey_X64 = @"Software\Microsoft\Windows\CurrentVersion\Uninstall\{4F56244E-F2F2-41E5-8724-5DBF44E494A2}_is1";

                    RegistryKey oRegRootKey = Registry.LocalMachine.OpenSubKey(Inno_SubKey_X64, false);
                    if (oRegRootKey != null)
                    {
                        IsASOAvailable = System.IO.File.Exists(System.IO.Path.Combine(Convert.ToString(oRegRootKey.GetValue("InstallLocation", string.Empty)), "ASO.exe"));
                    }
                }
                return IsASOAvailable;
            }
            catch (Exception ex)
            {
                WriteToFile("Exception:" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Checks theres a valid registered user for the machine,
        /// If it finds DPF, then we can assume there was a license upgrade
        /// and the user can get ASO for free. Now we need to return true or false
        /// for Show ASO tooltip or not.
        /// </summary>
        /// <returns></returns>
        public bool DoesDPFExists()
        {
            try
            {
                // True only when the executable exists at its fixed Program Files location; errors
                // are logged and give false.
                return System.IO.File.Exists(System.IO.Path.Combine(cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_PROGRAM_FILES), @"DraveRa\DPF.exe"));
            }
            catch (Exception ex)
            {
                WriteToFile("Exception:" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Show the ASO offer or not
        /// </summary>
        /// <returns></returns>
        public bool ShowASOOffer()
        {
            // True only for a registered copy with 8 to 367 days left: DaysLeft of 7 or 368
            // returns false, while 8 or 367 returns true.
            return (cGlobal.cRegDetails.DaysLeft > 7) && (cGlobal.cRegDetails.DaysLeft < 368) && cGlobal.cRegDetails.IsRegistered;
        }

        /// <summary>
        /// It creates a Random temp extraction path
        /// </summary>
        /// <param name="CreateIfNotExists"></param>
        /// <returns></returns>
        public string GetTempExtPathWithRandID(bool CreateIfNotExists)
        {
            // Appends a non-negative random integer to the gavtemp folder. The & evaluates
            // Directory.Exists even when creation is off, and a number that is already in use
            // returns that existing folder.
            string tempExtractionPathWithRand = Path.Combine(getTempExtractionPath(), oRandom.Next().ToString());
            if (!Directory.Exists(tempExtractionPathWithRand) & CreateIfNotExists)
            {
                Directory.CreateDirectory(tempExtractionPathWithRand);
            }
            return tempExtractionPathWithRand;
        }
        #endregion

        #region String Encryption

        /// <summary>
        /// Encrypts the string using a very simple algorithm.  
        /// Currently it is using a very simple 1's complement type.
        /// </summary>
        /// <param name="Value">A Unicode string (ASCII text lookalike)</param>
        /// <returns>Encrypted string which is similar to Unicode and can stored in DB.</returns>
        public string EncryptString(string Value)
        {
            // Inverts every bit of each UTF-16 code unit, so 'A' (0x0041) becomes 0xFFBE. The
            // transform is its own inverse: applying it to the output restores the input. The 1024
            // capacity is only a starting size, and a null Value throws.
            StringBuilder oEncrptString = new StringBuilder(1024);
            char[] lsChars = Value.ToCharArray();
            foreach (char c in lsChars)
            {
                oEncrptString.Append((char)~c); //simple bit flip encryption.
            }
            return oEncrptString.ToString();
        }


        /// <summary>
        /// Encrypts the string using a very simple algorithm.  
        /// Currently it is using a very simple 1's complement type.
        /// </summary>
        /// <param name="Value">A Unicode string (ASCII text lookalike)</param>
        /// <returns>Encrypted string which is similar to Unicode and can stored in DB.</returns>
        public string EncryptAnsiString(string Value)
        {
            // Same bit inversion as EncryptString; the two methods produce identical output for
            // the same input.
            StringBuilder oEncrptString = new StringBuilder(1024);
            char[] lsChars = Value.ToCharArray();
            foreach (Char c in lsChars)
            {
                oEncrptString.Append((char)~c); //simple bit flip encryption.
            }
            return oEncrptString.ToString();
        }
        #endregion

        #region Convert

        /// <summary>
        /// Converts '*.htm;*.html'=>'(\b.*\.htm$|\b.*\.html$)' for search pattern
        /// usage (!path.Matches("(\b.*\.htm$|\b.*\.html$)")))
        /// </summary>
        /// <param name="sCommaList"></param>
        /// <returns></returns>
        public string ConvertListToRegexPattern(string sCommaList)
        {
            // Splits on ';' and turns each entry into \b followed by "*.ext" and $, adding "*."
            // when the entry lacks it, then joins the results with '|'. Trace: "*.htm;html" gives
            // \b*.htm$|\b*.html$. Entries are neither escaped nor trimmed, so a space after a ';'
            // stays in the pattern.
            string sRetList = string.Empty;
            string[] sSplitCommaList = Regex.Split(sCommaList, @";");
            for (int index = 0; index < sSplitCommaList.Length; index++)
            {
                if (sSplitCommaList[index].StartsWith(@"*."))
                {
                    sRetList = sRetList + @"\b" + sSplitCommaList[index] + @"$|";
                }
                else
                {
                    sRetList = sRetList + @"\b" + @"*." + sSplitCommaList[index] + @"$|";
                }
            }
            if (sRetList.EndsWith(@"|"))
            {
                // Removes only the final separator; an empty input still yields one entry, \b*.$,
                // because Split returns one empty string.
                sRetList = sRetList.Remove(sRetList.LastIndexOf(@"|"), 1);
            }
            return sRetList;
        }

        /// <summary>
        /// Function converts the list into XML string
        /// Usage:
        /// List<cVirusRES> lsItemsIndex = new List<cVirusRES>();
        /// lsItemsIndex.Add(new cVirusRES("ItemIndex", 1));
        /// lsItemsIndex.Add(new cVirusRES("ItemIndex", 2));
        /// strXml= ConvertToXMLAttributes<cVirusRES>(lsItemsIndex, "ItemsIndex", "Index", "ID");        
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="args"></param>
        /// <param name="rootName"></param>
        /// <param name="elemName"></param>
        /// <param name="attribName"></param>
        /// <returns></returns>
        public string ConvertToXMLAttributes<T>(List<T> args, string rootName, string elemName, string attribName)
        {
            // Wraps each item's ToString as an attribute on its own element. Trace: items 1 and 2
            // with ("ItemsIndex", "Index", "ID") give <ItemsIndex ><Index ID="1"/><Index
            // ID="2"/></ItemsIndex>. Values are inserted as they are, so they must not contain
            // quotes or '<'; a null item throws.
            StringBuilder strSbName = new StringBuilder();
            strSbName.Append("<" + rootName + " >");
            foreach (T item in args)
            {
                object objItemValue = item;
                strSbName.Append("<" + elemName + " " + attribName + "=\"" + objItemValue.ToString() + "\"" + "/>");
            }
            strSbName.Append("</" + rootName + ">");
            return strSbName.ToString();
        }

        /// <summary>
        /// Removes the unwanted DS from the registry query.
        /// This function also removes the 'default' detection name issue.
        /// </summary>
        /// <param name="sSpywareName"></param>
        /// <returns></returns>
        public string EncodeSpywareName(string sSpywareName)
        {
            // Two-stage rewrite through cWin32APIs.Replace. The SystemFileAssociations root is
            // first shortened to "hkcr"; when that call returns anything but -1, the name is
            // returned at once and the '@' to "AT" step is skipped.
            if (cWin32APIs.Replace(sSpywareName, "hkey_classes_root\\systemfileassociations\\", "hkcr\\systemfileassociations\\", ref sSpywareName, StringComparison.OrdinalIgnoreCase) != -1) return sSpywareName;
            cWin32APIs.Replace(sSpywareName, "@", "AT", ref sSpywareName, StringComparison.OrdinalIgnoreCase);
            return sSpywareName;
        }
        /// <summary>
        /// Removies the unwanted characters from the detection name.
        /// </summary>
        /// <param name="sSpywareName"></param>
        /// <returns></returns>
        public string DecodeSpywareName(string sSpywareName)
        {
            // Reverse direction. The first call maps the large-file-name token; only when it
            // returns -1 does every case-sensitive "AT" become '@'.
            if (cWin32APIs.Replace(sSpywareName, "system.io.largefilename", "system.io.fileloadexception", ref sSpywareName, StringComparison.OrdinalIgnoreCase) != -1) return sSpywareName;
            cWin32APIs.Replace(sSpywareName, "AT", "@", ref sSpywareName, StringComparison.Ordinal);
            return sSpywareName;
        }

        #endregion

        #region Kill Process / Delete Fileobject

        public void KillProcessSystemItem(cFoundItems oFoundItem)
        {
            try
            {
                // Derives a process name from the last path segment minus its final extension, so
                // C:\x\my.tool.exe gives "my.tool", and ends every process with that name except
                // those matching reProcessIgnore. Each kill first asks the main window to close,
                // then kills and waits 200 ms twice, so several matches add noticeable delay. A
                // failure on one process is logged and the others are still tried.
                string[] strSplit = oFoundItem.Value_1.Split('\\');
                string strProcFullyQualifiedName = strSplit[strSplit.Length - 1];
                string strProcName = strProcFullyQualifiedName;
                if (strProcFullyQualifiedName.LastIndexOf(".") != -1)
                    strProcName = strProcFullyQualifiedName.Substring(0, strProcFullyQualifiedName.LastIndexOf("."));
                foreach (Process oProcess in Process.GetProcessesByName(strProcName))
                {
                    try
                    {
                        if (!reProcessIgnore.IsMatch(string.Format("Process : {0}", oProcess.ProcessName)))
                        {
                            oProcess.CloseMainWindow();
                            oProcess.Kill();
                            Thread.Sleep(200);
                            oProcess.Dispose();
                            Thread.Sleep(200);
                        }
                    }
                    catch (Exception ex)
                    {
                        WriteToFile(string.Format("[ERR] Kill process:{0} Reason:{1}",strProcName,ex.Message));
                    }
                }
            }
            catch (Exception ex)
            {
                WriteToFile("Exception:" + ex.Message);
            }
        }

        /// <summary>
        /// Deletes a file system object
        /// </summary>
        /// <param name="sFilePath"></param>
        /// <returns></returns>
        public bool DeleteFileSystemItem(string sFilePath)
        {
            // Clears attributes such as read-only first, because File.Delete refuses read-only
            // files. Returns false both when the file was absent and when deletion failed; only
            // the failure is logged.
            bool bIsFileDelete = false;
            try
            {
                if (File.Exists(sFilePath))
                {

                    File.SetAttributes(sFilePath, FileAttributes.Normal);
                    File.Delete(sFilePath);
                    bIsFileDelete = true;
                }
            }

            catch (Exception ex)
            {
                WriteToFile("Exception: :" + ex.Message);
            }
            return bIsFileDelete;
        }
        #endregion

        /// <summary>
        /// Splits a ';'-separated list into the out array and checks that every entry exists,
        /// returning false at the first missing one. Entries ending in '\' get "*.*" appended.
        /// Entries under the System folder switch off WOW64 file-system redirection, so a 32-bit
        /// process checks the real folder. The out array keeps the appended wildcards even when
        /// false is returned.
        /// </summary>
        public bool ValidatePath(string m_CustomFilePath,out string[] CustomPathList)
        {
            bool bIsRedirected = false;
            CustomPathList = m_CustomFilePath.Split(';');
            for (int index = 0; index < CustomPathList.Length; index++)
            {
                if (CustomPathList[index].EndsWith(@"\"))
                {
                    CustomPathList[index]=CustomPathList[index] + @"*.*";
                }
                //This is to prevent false positive for 64 bit OS.
                string sSystemFolder = cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_SYSTEM).ToLower();
                if (CustomPathList[index].ToLower().StartsWith(sSystemFolder))
                {
                    bIsRedirected = cWin32APIs.DisableWin64FsRedirection();
                }
                // IsFolder returns false for a missing path, so a missing folder is checked with
                // File.Exists and fails there.
                if (IsFolder(CustomPathList[index]))
                {
                    if (!System.IO.Directory.Exists(CustomPathList[index]))
                    {
                        return false;
                    }
                }
                else
                {
                    if (!System.IO.File.Exists(CustomPathList[index]))
                    {
                        return false;
                    }
                } 
                sSystemFolder = null;
                if (bIsRedirected)
                {
                    cWin32APIs.EnableWin64FsRedirection();
                }
            }

            return true;
        }

        /// <summary>
        /// File-only variant: every entry must be an existing file. An entry ending in '\' gets
        /// ".txt" appended, so C:\logs\ is checked as C:\logs\.txt.
        /// </summary>
        public bool ValidateFilePath(string m_CustomFilePath, out string[] CustomPathList)
        {
            bool bIsRedirected = false;
            CustomPathList = m_CustomFilePath.Split(';');
            for (int index = 0; index < CustomPathList.Length; index++)
            {
                //This is to prevent false positive for 64 bit OS.
                string sSystemFolder = cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_SYSTEM).ToLower();
                if (CustomPathList[index].ToLower().StartsWith(sSystemFolder))
                {
                    bIsRedirected = cWin32APIs.DisableWin64FsRedirection();
                }
                if (CustomPathList[index].EndsWith(@"\"))
                {
                    CustomPathList[index] = CustomPathList[index] + ".txt";
                }

                if (!System.IO.File.Exists(CustomPathList[index]))
                {
                    return false;
                }
                sSystemFolder = null;
                if (bIsRedirected)
                {
                    cWin32APIs.EnableWin64FsRedirection();
                }
            }

            return true;
        }

        /// <summary>
        /// Filtering variant: instead of failing, it drops entries that do not exist and writes the
        /// remaining ones back. The array is replaced only after the loop, so an exception leaves
        /// the caller's array untouched and returns false. Redirection is switched back on once,
        /// after all entries.
        /// </summary>
        public bool ValidatePath(ref string[] CustomPathList)
        {
            try
            {
                bool bIsRedirected = false;
                List<string> lsCustomPathList = CustomPathList.ToList<string>();
                //Reverse loop is required as we may remove items, so starting fromthe end of the list
                for (int index = (lsCustomPathList.Count - 1); index >= 0; index--)
                {
                    if (lsCustomPathList[index].EndsWith(@"\"))
                    { 
                        lsCustomPathList[index] = lsCustomPathList[index] + @"*.*";
                    }
                    
                    string sSystemFolder = cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_SYSTEM).ToLower();
                    //This is to prevent false positive for 64 bit OS.
                    if (lsCustomPathList[index].ToLower().StartsWith(sSystemFolder))
                    {
                        bIsRedirected = cWin32APIs.DisableWin64FsRedirection();
                    }
                    if (IsFolder(lsCustomPathList[index]))
                    {
                        if (!System.IO.Directory.Exists(lsCustomPathList[index]))
                        {
                            lsCustomPathList.Remove(lsCustomPathList[index]);
                        }
                    }
                    else
                    {
                        if (!System.IO.File.Exists(lsCustomPathList[index]))
                        {
                            lsCustomPathList.Remove(lsCustomPathList[index]);
                        }
                    }
                    sSystemFolder = null;
                }
                CustomPathList = lsCustomPathList.ToArray();
                if (bIsRedirected)
                {
                    cWin32APIs.EnableWin64FsRedirection();
                }
                return true;
            }
            catch (Exception ex)
            {
                WriteToFile("Exception:" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// nType 1 checks a file and 0 a folder; any other value returns false. With
        /// CreateIfNotExists, a missing file gets ".txt" appended when the path contains no ".txt",
        /// its parent folder is created and an empty file is made, so C:\logs\scan creates
        /// C:\logs\scan.txt. A missing folder is created outright. A file path without a backslash
        /// throws inside; that error and any other are logged and return false.
        /// </summary>
        public bool ValidatePath(string m_CustomFilePath, bool CreateIfNotExists, int nType)
        {
            bool bIsValid = false;
            try
            {
                /// Type: File
                if (nType == 1)
                {
                    bIsValid = File.Exists(m_CustomFilePath);
                    if (!bIsValid)
                    {
                        if (CreateIfNotExists)
                        {
                            if (!m_CustomFilePath.Contains(".txt"))
                            {
                                m_CustomFilePath += ".txt";
                            }
                            string sDirName = m_CustomFilePath.Substring(0, m_CustomFilePath.LastIndexOf("\\"));
                            if (!Directory.Exists(sDirName))
                            {
                                Directory.CreateDirectory(sDirName);
                            }
                            File.Create(m_CustomFilePath).Close();
                            bIsValid = true;
                        }
                    }
                }
                /// Type Folder
                if (nType == 0)
                {
                    bIsValid = Directory.Exists(m_CustomFilePath);
                    if (!bIsValid)
                    {
                        if (CreateIfNotExists)
                        {
                            Directory.CreateDirectory(m_CustomFilePath);
                            bIsValid = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WriteToFile(string.Format("[ERR] for {0}:{1}", m_CustomFilePath, ex.Message));
                bIsValid = false;
            }
            return bIsValid;
        }

        #region Fill Collections
        /// <summary>
        /// Fill the default exclusion list.
        /// </summary>
        /// <param name="oLsFileList"></param>
        public void FillDefaultExclusionFileList(ref List<string> oLsFileList)
        {
            // Appends a fixed set of file names to the caller's list without checking for
            // duplicates, so calling it twice adds each name twice. A null list throws, is logged
            // and adds nothing.
            try
            {
                oLsFileList.Add(@"tuimeqni.mak");
                oLsFileList.Add(@"XwhXJPCkb.bkP");
                oLsFileList.Add(@"c4qp7uFR7uoM.OGE");
                oLsFileList.Add(@"Installation.udo");
                oLsFileList.Add(@"ERgfnlj51dsXRSRS.ULT");
                oLsFileList.Add(@"Partners.mxl");
                oLsFileList.Add(@"Installation.otf");
                oLsFileList.Add(@"RAug0ZmUvaB1PHf28UF.DQ2");
                oLsFileList.Add(@"gzcUX9lBEwLr.LDZ");
                oLsFileList.Add(@"QQyt9wcxSTIXz.hM3");
                oLsFileList.Add(@"80aRsksDDzZnS.OSd");
                oLsFileList.Add(@"Flash_Microsoft_Plugin_Activex.yta");
                oLsFileList.Add(@"LdiMmgLrmwzKmZqu.ZM3");
                oLsFileList.Add(@"uPlKroedeEiT1ZevAyGE.9eT");
                oLsFileList.Add(@"a1wzdvuh0te8v4yLQ.bcr");
                oLsFileList.Add(@"6VPRrfil0iql9HyOo.Bcv");
                oLsFileList.Add(@"iLE6YC4HY9CetklvazU.643");
                oLsFileList.Add(@"MOvQv5u8mOfJ.kua");
            }
            catch (Exception ex)
            {
                WriteToFile("Exception:" + ex.Message);
            }
        }

        /// <summary>
        /// Fills the exclusion dir collection
        /// </summary>
        /// <param name="oLsDirList"></param>
        public void FillDefaultExclusionDirectoryList(ref List<string> oLsDirList)
        {
            // Creates the list if it is null. It adds the DeviceID of each Win32_LogicalDisk the
            // WMI query returns, then the user and machine data folders, the executable's folder,
            // the NetHood folder and System Volume Information on the system drive, all
            // lower-cased. An exception stops it at that point: items already added stay and the
            // rest are skipped.
            try
            {
                if (oLsDirList == null)
                {
                    oLsDirList = new List<string>();
                }

                string computerName = Environment.MachineName;
                SelectQuery selquery = new SelectQuery("Select * FROM Win32_LogicalDisk", string.Format("DeviceID = '{0}'", computerName));
                ManagementScope mgscope = new ManagementScope(@"\root\CIMV2");
                mgscope.Connect();
                ManagementObjectSearcher mgObjectSearcher = new ManagementObjectSearcher(mgscope, selquery);

                foreach (ManagementObject mgObject in mgObjectSearcher.Get())
                {
                    oLsDirList.Add(mgObject["DeviceID"].ToString().ToLower());
                }

                oLsDirList.Add(this.getAppDataApplicationPath().ToLower());
                oLsDirList.Add(this.getCommonAppDataApplicationPath().ToLower());
                oLsDirList.Add(CUtils.GetApplicationExecutablePath().ToLower());
                oLsDirList.Add(cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_NETHOOD).ToLower());
                oLsDirList.Add(string.Format("{0}{1}", Environment.GetEnvironmentVariable("systemdrive"), @"\System Volume Information").ToLower());
            }
            catch (Exception ex)
            {
                WriteToFile("Exception: :" + ex.Message);
            }
        }

        /// <summary>
        /// Fills the exclusion dir collection
        /// </summary>
        /// <param name="oLsDirList"></param>
        public void FillDefaultQuickScanDirectoryList(ref List<string> oLsDirList)
        {
            // Replaces whatever list the caller passed with a new one, so its previous contents
            // are discarded. On 64-bit Windows the 32-bit Program Files folder is added from the
            // environment. An exception leaves the list with the entries added so far.
            try
            {
                oLsDirList = null;
                oLsDirList = new List<string>();
                oLsDirList.Add(cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_SYSTEM));
                oLsDirList.Add(cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_PROFILE));
                oLsDirList.Add(cWin32APIs.GetShFolderPath(cEnums.CSIDL.CSIDL_PROGRAM_FILES));
                if (cWin32APIs.GetPlatform() == cEnums.Platform.X64)
                {
                    oLsDirList.Add(Environment.GetEnvironmentVariable("PROGRAMFILES(x86)"));
                }
            }
            catch (Exception ex)
            {
                WriteToFile("Exception:" + ex.Message);
            }
        }

        /// <summary>
        /// Get logical drives
        /// </summary>
        /// <returns></returns>
        public string[] GetSystemDrives()
        {
            // Keeps fixed, network and removable drives that are ready and formatted NTFS or any
            // format whose name contains "FAT", such as FAT32 or exFAT. Drive names look like
            // "C:\". A drive that throws while being queried is skipped without logging.
            List<string> drives = new List<string>();
            try
            {
                DriveInfo[] allDrives = DriveInfo.GetDrives();
                foreach (DriveInfo d in allDrives)
                {
                    if ((d.DriveType == DriveType.Fixed) || (d.DriveType == DriveType.Network) ||
                        (d.DriveType == DriveType.Removable))
                    {
                        try
                        {
                            if ((d.IsReady))
                            {
                                if ((d.DriveFormat == "NTFS") || (d.DriveFormat.Contains("FAT")))
                                {
                                    drives.Add(d.Name);
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                WriteToFile("[Exception]" + ex.Message);
            }
            return drives.ToArray();
        }
        #endregion

        /// <summary>
        /// Sets the property of the selected object.
        /// </summary>
        /// <param name="oControl"></param>
        /// <param name="propName"></param>
        /// <param name="propValue"></param>
        public void SetControlPropertyValue(Control oControl, string propName, object propValue)
        {
            // Runs on the control's UI thread: when called from another thread it re-invokes
            // itself through Invoke, which blocks until done. Property names match
            // case-insensitively, and Application.DoEvents after each set processes pending
            // messages. An unknown name changes nothing; a value of the wrong type throws and is
            // logged.
            try
            {
                if (oControl.InvokeRequired)
                {
                    oControl.Invoke(new Action<Control, string, object>(SetControlPropertyValue), new object[] { oControl, propName, propValue });
                }
                else
                {
                    foreach (PropertyInfo desc in oControl.GetType().GetProperties())
                    {
                        if (desc.Name.ToUpper() == propName.ToUpper())
                        {
                            desc.SetValue(oControl, propValue, null);
                            Application.DoEvents();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WriteToFile(string.Format("[ERR] {0} :Failed to Update the property for {1} Reason:{2}", this, oControl.Name, ex.Message));
            }

        }

        public Dictionary<string, string> GetRegistryExtWithValue(string sPattern, RegistryKey oRegistryHive, string sSubKey)
        {
            // The empty value name reads each subkey's default value, and the empty extension path
            // reads it directly from the subkey.
            return GetRegistryExtWithValue(sPattern, oRegistryHive, sSubKey, string.Empty, string.Empty);
        }

        public Dictionary<string, string> GetRegistryExtWithValue(string sPattern, RegistryKey oRegistryHive, string sSubKey, string ValueNameToAdd, string SubKeyInExtension)
        {
            // Under the static oLockObject, lists the subkeys of the hive, or of sSubKey inside
            // it, lower-cases their names and keeps those starting with the lower-cased pattern.
            // Each kept name maps to the string form of ValueNameToAdd, read from the subkey
            // itself or from its SubKeyInExtension child. Trace: subkeys ".TXT", ".doc" and "foo"
            // with pattern ".t" give one key, ".txt". A subkey that fails to open is logged and
            // left out, and a missing value reads as "". If the enumeration throws before the
            // dictionary exists, the result is null.
            lock (oLockObject)
            {
                RegistryKey oSubKeyToDelete = oRegistryHive;
                HashSet<string> oItems = null;
                Dictionary<string, string> oRetItems = null;
                try
                {
                    if (!string.IsNullOrEmpty(sSubKey))
                    {
                        oSubKeyToDelete = oRegistryHive.OpenSubKey(sSubKey);
                    }

                    // When sSubKey cannot be opened, it is created under the hive, and this call
                    // returns an empty dictionary.
                    if (oSubKeyToDelete == null)
                    {
                        oRegistryHive.CreateSubKey(sSubKey);
                    }

                    string[] astr = null;
                    if (oSubKeyToDelete != null)
                    {
                        astr = oSubKeyToDelete.GetSubKeyNames();
                    }

                    if (astr == null)
                        return new Dictionary<string, string>();

                    astr = astr.Select(x => x.ToLower()).ToArray();
                    // The HashSet keeps the lower-cased names distinct, so the Add calls below
                    // cannot hit duplicate keys.
                    oItems = new HashSet<string>((astr.Where(oItem => oItem.StartsWith(sPattern.ToLower())).ToList<string>()));
                    oRetItems = new Dictionary<string, string>();
                    if (string.IsNullOrEmpty(SubKeyInExtension))
                    {
                        foreach (string item in oItems)
                        {
                            try
                            {
                                oRetItems.Add(item, Convert.ToString(oSubKeyToDelete.OpenSubKey(item).GetValue(ValueNameToAdd)));
                            }
                            catch (Exception ex)
                            {
                                WriteToFile(string.Format("[ERR] Error occured opening subkey: {0}::{1}::{2}", item, ex.Message, ValueNameToAdd));
                            }

                        }
                    }
                    else
                    {
                        foreach (string item in oItems)
                        {
                            try
                            {
                                string sValue = string.Empty;
                                if (oSubKeyToDelete.OpenSubKey(string.Format(@"{0}\{1}", item, SubKeyInExtension)) != null)
                                {
                                    sValue = Convert.ToString(oSubKeyToDelete.OpenSubKey(string.Format(@"{0}\{1}", item, SubKeyInExtension)).GetValue(ValueNameToAdd));
                                }
                                oRetItems.Add(item, sValue);
                                sValue = null;
                            }
                            catch (Exception ex)
                            {
                                WriteToFile(string.Format("[ERR] Error occured opening subkey: {0}::{1}", SubKeyInExtension, ex.Message));
                            }

                        }
                    }
                }
                catch (Exception ex)
                {
                    WriteToFile(string.Format("[ERR] Error occuered reading reg extension. sPattern: {0}, oRH: {1}, sSubKey: {2}, ValueNameToAdd: {3}, SubKeyInExtension: {4}.\n Reason: {5}", sPattern, oRegistryHive, sSubKey, ValueNameToAdd, SubKeyInExtension, ex.ToString()));
                }
                finally
                {
                    // Closes oSubKeyToDelete on every path, including the early return above,
                    // because finally runs on return.
                    if (oSubKeyToDelete != null)
                    {
                        oSubKeyToDelete.Close();
                    }

                    if (oItems != null)
                    {
                        oItems = null;
                    }
                }

                return oRetItems;
            }
        }

        /// <summary>
        /// We are expecting the format to be in http://www.google.com so
        /// first split based on // and then /. Making the search easier.
        /// </summary>
        /// <param name="sExtKey"></param>
        /// <param name="sValue"></param>
        /// <returns></returns>
        public Dictionary<string, List<string>> MatchRegistryForHomePage(string sExtKey, string sValue)
        {
            // Collects every run of at least two characters the pattern accepts: a letter first,
            // then letters or digits, with the literal sequence "_.@" also allowed. Trace:
            // "site:ab cd/x" gives site, ab and cd, and the single letter x is dropped. The list
            // is stored under sExtKey in a new dictionary, which stays empty only if the regex
            // throws.
            Dictionary<string, List<string>> oRetItems = new Dictionary<string, List<string>>();
            try
            {
                string sHyperlink = @"([a-zA-Z]|_\.\@)+([a-zA-Z]|[0-9]|_\.\@)+";
                MatchCollection mcHttp = Regex.Matches(sValue, sHyperlink);
                List<string> lsHeaders = new List<string>();
                foreach (Match m in mcHttp)
                {
                    GroupCollection gcMatch = m.Groups;
                    lsHeaders.Add(gcMatch[0].Value);
                }
                oRetItems.Add(sExtKey, lsHeaders);
            }
            catch (Exception ex)
            {
                WriteToFile(string.Format("[ERR] {0}:{1}", this, ex.Message));
            }
            return oRetItems;
        }

        /// <summary>
        /// Case-sensitive prefix filter over subkey names, with no lock and no exception handling.
        /// A subkey that does not exist makes OpenSubKey return null, and the next call throws to
        /// the caller. The opened key is closed before returning.
        /// </summary>
        public List<string> GetRegistryExt(string sPattern, RegistryKey oRegistryHive, string sSubKey)
        {
            RegistryKey oSubKeyToDelete = oRegistryHive;
            if (!string.IsNullOrEmpty(sSubKey))
            {
                oSubKeyToDelete = oRegistryHive.OpenSubKey(sSubKey);
            }
            string[] astr = oSubKeyToDelete.GetSubKeyNames();
            List<string> oItems = new List<string>(astr.Length);
            oItems.AddRange(astr);
            oItems.RemoveAll(delegate(string item) { return !item.StartsWith(sPattern); });

            astr = null;
            oSubKeyToDelete.Close();
            return oItems;
        }
        #region Email Validate
        /// <summary>
        /// Accepts a local part that starts and ends with a letter or digit and may contain '-',
        /// '.' and word characters. After the '@' come one or more domain labels, each of at least
        /// two characters and followed by a dot, then a final suffix of 2 to 9 letters. Text with
        /// no dotted suffix after the '@' fails.
        /// </summary>
        public bool IsEmailAddressValid(string sEmailAddress)
        {
            string sRegExpression = @"^([0-9a-zA-Z]" + //Start with a digit or alphabetical
                                     @"([-.\w]*[0-9a-zA-Z])*@" + //After first character, email adder can contain . character
                                     @"([0-9a-zA-Z][-\w]*[0-9a-zA-Z]\.)+[a-zA-Z]{2,9})$";
            return Regex.IsMatch(sEmailAddress, sRegExpression);
        }
        #endregion

        #region Search Keys

        /// <summary>
        /// Verifies whether the clipboard data is of a valid key or not.
        /// key patter is: XXXXX-XXXXX-XXXXX-XXXXX
        /// detection can contain 'system protector' in the beginning of the clip board data.
        /// so, we try to find its existance in the beginning of string and remove it while searching for keys.
        /// </summary>
        /// <param name="sClipBoardData"></param>
        /// <returns></returns>
        public bool VerifyKeyFromClibBoard(string sClipBoardData)
        {
            // The pattern is unanchored, so a key anywhere in the clipboard text counts. The
            // character classes include '-', so a group of five hyphens also matches.
            string sRegExpression = @"[\w\d_-]{5}[-][\w\d_-]{5}[-][\w\d_-]{5}[-][\w\d_-]{5}";
            return Regex.IsMatch(sClipBoardData, sRegExpression);
        }


        /// <summary>
        /// Finds a valid key from the clipboard data.
        /// </summary>
        /// <param name="sClipBoardData"></param>
        /// <returns></returns>
        public List<string> FindKeysFromClibBoard(string sClipBoardData)
        {
            List<string> lsKeys = new List<string>();
            try
            {
                // Stricter than VerifyKeyFromClibBoard, because the groups are word characters
                // only. Matches are returned in text order, so "key ABCDE-12345-FGHIJ-67890."
                // yields one key.
                string sPattern = @"(\w{5}[-]\w{5}[-]\w{5}[-]\w{5})";
                MatchCollection mcHttp = Regex.Matches(sClipBoardData, sPattern);
                foreach (Match m in mcHttp)
                {
                    lsKeys.Add(m.Groups[1].Value);
                }
            }
            catch (Exception ex)
            {
                WriteToFile(string.Format("[ERR] {0}", ex.Message));
            }
            return lsKeys;
        }
        #endregion

        /// <summary>
        /// Perform Advanced System Shutdown
        /// uFlags:  EWX_LOGOFF To log users off. Unsaved user data is written to disk before users are logged off.
        ///          EWX_REBOOT To shut down and reboot the system.
        ///          EWX_SHUTDOWN To shut down the system so that it is safe to power off.
        /// dwReason: SHTDN_REASON_APPLYUPDATES
        ///           SHTDN_REASON_DEFER_EXECUTION
        /// </summary>
        /// <returns></returns>
        public void SystemShutDown(int type)
        {
            // For flag values 6, 2 and 4, the startup clean list is registered first. Each
            // Win32_OperatingSystem instance is then asked through WMI to run Win32Shutdown with
            // the given flags, and EnablePrivileges turns on the shutdown privilege the call
            // needs. A non-zero return becomes a Win32Exception, which is caught and logged, so
            // the caller never sees the failure.
            try
            {
                /// Lets try adding the virus ID back to the data collector, only after reboot will we get the virus ID.
                /// so, we are adding it back to the Detection List once system is booted.
                if(type == 6 || type == 2 || type == 4)
                {
                    cGlobal.oScanSettings.AddInStartupListForClean();
                }
                ManagementClass mcWin32 = new ManagementClass("Win32_OperatingSystem");
                mcWin32.Scope.Options.EnablePrivileges = true;
                foreach (ManagementObject manObj in mcWin32.GetInstances())
                {
                    // Get the in parameters
                    ManagementBaseObject inParams = manObj.GetMethodParameters("Win32Shutdown");
                    inParams["Flags"] = type;
                    inParams["Reserved"] = 0;
                    // Execute the method and obtain the return values.   
                    int retVal = Convert.ToInt32(manObj.InvokeMethod("Win32Shutdown", inParams, null)["returnValue"]);
                    if (retVal != 0)
                    {
                        throw new Win32Exception(retVal);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteToFile(String.Format("[ERR] Error performing system shut down:{0}", ex.Message));
            }
        }

        /// <summary>
        /// This function returns the Threat Level as a string (readable)
        /// </summary>
        /// <param name="oThreatLevel"></param>
        /// <returns></returns>
        public string GetThreatLevelString(cEnums.eThreatLevel oThreatLevel)
        {
            // Returns the enum member's name; a value with no named member comes back as its
            // number.
            return oThreatLevel.ToString();
        }

        private static bool TrimRegistryPrefix(ref string sPath)
        {
            sPath.ToUpper();
            if (sPath.StartsWith("\\")
                && sPath.Length > 3)
            {
                sPath = sPath.Substring(3);
                return true;
            }
            else if (sPath.StartsWith("REGISTRY\\")
                && sPath.Length > 4)
            {
                sPath = sPath.Substring(4);
                return true;
            }
            return false;
        }
        public bool GenerateFinalLogXML(ref List<cLastScanLogDetails> DtLogFileName, string sFileToSave)
        {
            bool bRetStat = false;
            try
            {
                string strSystemInfo = GetSystemInfo;
                string strRegKey = cGlobal.cRegDetails.Key;
                StringBuilder oData = new StringBuilder();
                XmlTextWriter xWriter = new XmlTextWriter(sFileToSave, Encoding.UTF8);
                xWriter.WriteStartDocument(true);
                string strXsltPath = Path.Combine(getCommonAppDataApplicationPath(), @"Log\Report_header.xsl");
                // The stylesheet link is relative, so Report_header.xsl must sit next to the saved
                // file for a browser to render it.
                xWriter.WriteProcessingInstruction("xml-stylesheet", "type='text/xsl' href='Report_header.xsl'");
                xWriter.WriteStartElement("root");
                xWriter.WriteStartElement("products");
                xWriter.WriteElementString("name", cResourceManager.LoadString("AboutScanner"));
                xWriter.WriteElementString("desc", cResourceManager.LoadString("ProductDescription"));
                xWriter.WriteElementString("ver", cResourceManager.LoadString("ApplicationVersion"));
                xWriter.WriteElementString("engver", cResourceManager.LoadString("EngineVersion"));
                xWriter.WriteElementString("dbVer", cResourceManager.LoadString("DefinitionsVersion"));
                xWriter.WriteElementString("dbLU", cResourceManager.LoadString("LastUpdated"));
                xWriter.WriteElementString("buildDt", cResourceManager.LoadString("BuildDate"));
                xWriter.WriteElementString("product", cResourceManager.LoadString("Product"));
                xWriter.WriteElementString("name", cResourceManager.LoadString("ProductName"));
                xWriter.WriteElementString("osver", cResourceManager.LoadString("OperatingSystem"));
                xWriter.WriteElementString("url", cResourceManager.LoadString("ProductUrl"));
                xWriter.WriteElementString("hdrest", cResourceManager.LoadString("LastScanLogDetails"));
                xWriter.WriteElementString("hdlssdate", cResourceManager.LoadString("LastScanDate"));
                xWriter.WriteElementString("hdlic", cResourceManager.LoadString("LicenseKey"));
                xWriter.WriteElementString("hdisreg", cResourceManager.LoadString("RegistrationStatus"));
                xWriter.WriteElementString("hdhwinfo", cResourceManager.LoadString("HardwareInfo"));
                xWriter.WriteElementString("hdscantype", cResourceManager.LoadString("ScanType"));
                xWriter.WriteElementString("hddbver", cResourceManager.LoadString("DatabaseVersion"));
                xWriter.WriteElementString("hdtsel", cResourceManager.LoadString("TimeElapsed"));
                xWriter.WriteElementString("hdblank", string.Empty);
                xWriter.WriteElementString("hdobjscan", cResourceManager.LoadString("ObjectsScanned"));
                xWriter.WriteElementString("hdfoundobj", cResourceManager.LoadString("ThreatsFound"));
                xWriter.WriteEndElement();
                cLastScanLogDetails oItem = cGlobal.oScanSettings.ShowLastScanLogDetails();
                xWriter.WriteStartElement("current");
                xWriter.WriteElementString("lssdate", DateTime.Now.ToString());
                xWriter.WriteElementString("lic", strRegKey);
                xWriter.WriteElementString("isreg", (!cGlobal.cRegDetails.IsRegistered).ToString());
                xWriter.WriteElementString("hwinfo", strSystemInfo);
                xWriter.WriteElementString("scantype", cGlobal.oThisScanDetails.ScanType.ToString());
                xWriter.WriteElementString("osver", string.Format(@"{0}:({1})|{2}", OSInfo.Name, (cWin32APIs.GetPlatform() == cEnums.Platform.X64 ? "x64" : "x32"), Environment.OSVersion.VersionString));
                xWriter.WriteElementString("lssdbver", cGlobal.DATABASE_VERSION.ToString());
                xWriter.WriteElementString("lsstsel", oItem.TimeElapsed);
                xWriter.WriteElementString("lssobjscan", oItem.ObjectScanned.ToString());
                xWriter.WriteElementString("lsfoundobj", oItem.FoundItem.ToString());
                xWriter.WriteElementString("locale", CultureInfo.CurrentCulture.EnglishName);
                xWriter.WriteElementString("appver", cGlobal.GetApplicationVersion());
                xWriter.WriteEndElement();
                xWriter.WriteStartElement("copyright");
                xWriter.WriteElementString("company", cGlobal.GetCompanyName());
                xWriter.WriteElementString("product", cGlobal.GetProductNameFromDesc());
                xWriter.WriteElementString("details", cGlobal.GetCopyrightDetails());
                xWriter.WriteEndElement();
                //write historical logs
                foreach (cLastScanLogDetails item in DtLogFileName)
                {
                    oData = new StringBuilder();
                    XmlDocument doc = new XmlDocument();
                    doc.Load(item.LogPath);
                    foreach (XmlNode node in doc.GetElementsByTagName("Actions_Taken"))
                    {
                        try
                        {
                            XmlNode nde = node;
                            // A value with no entry in ActionsTakenLocalisation throws
                            // KeyNotFoundException, which is logged for that node and leaves its
                            // text unchanged.
                            KeyValuePair<string, string> kvLocalisedUIValue = cGlobal.ActionsTakenLocalisation[node.InnerXml];
                            nde.InnerXml = kvLocalisedUIValue.Key;
                        }
                        catch (Exception e2)
                        {
                            WriteToFile(string.Format("[ERR] {0}:{1}", this.ToString(), e2.Message));
                        }
                    }
                    foreach (XmlNode node in doc.GetElementsByTagName("ThreatLevel"))
                    {
                        try
                        {
                            // Enum.Parse accepts a member name or a number, so "2" becomes the
                            // name of the member with value 2; text it cannot parse is logged and
                            // left as it was.
                            node.InnerXml = GetThreatLevelString((cEnums.eThreatLevel)Enum.Parse(typeof(cEnums.eThreatLevel), node.InnerXml));
                        }
                        catch (Exception e2)
                        {
                            WriteToFile(string.Format("[ERR] {0}:{1}", this.ToString(), e2.Message));
                        }
                    }
                    oData.Append(doc.DocumentElement.OuterXml);
                    doc = null;
                    xWriter.WriteStartElement("log");
                    xWriter.WriteAttributeString("runDate", item.LastScanDate);
                    xWriter.WriteAttributeString("dbVer", item.DbVersion.ToString());
                    xWriter.WriteAttributeString("objScan", item.ObjectScanned.ToString());
                    xWriter.WriteAttributeString("timeEla", item.TimeElapsed);
                    xWriter.WriteAttributeString("appVer", item.AppVersion);
                    xWriter.WriteAttributeString("scanType", item.ScanType);
                    // Embedded without escaping; this relies on OuterXml already being well-formed
                    // XML.
                    xWriter.WriteRaw(oData.ToString());
                    xWriter.WriteEndElement();
                }
                xWriter.WriteEndElement();
                xWriter.Close();
                xWriter = null;
                bRetStat = true;
            }
            catch (Exception ex)
            {
                WriteToFile(string.Format("[ERR] {0}:{1}", this.ToString(), ex.Message));
            }
            return bRetStat;
        }
        /// <summary>
        /// Transforms an XML log into HTML. When no destination is given, the log path with an
        /// .html extension is used, so C:\logs\scan.xml becomes C:\logs\scan.html. The stylesheet
        /// is loaded with TrustedXslt, which enables the document() function and embedded script,
        /// and its resolver carries the current user's credentials. The input reader prohibits DTDs
        /// and resolves no external resources. Returns the output path, or null after logging an
        /// error.
        /// </summary>
        public string TransformXML(string sXMLLogFilePath, string sXMLStylesheet, string sDestHTMLPath = "")
        {
            try
            {
                if (string.IsNullOrEmpty(sDestHTMLPath))
                {
                    sDestHTMLPath = Path.ChangeExtension(sXMLLogFilePath, ".html");
                }

                XmlUrlResolver resolver = new XmlUrlResolver();
                resolver.Credentials = System.Net.CredentialCache.DefaultCredentials;

                XslCompiledTransform transform = new XslCompiledTransform();
                transform.Load(sXMLStylesheet, XsltSettings.TrustedXslt, resolver);
                XmlReaderSettings readerSettings = new XmlReaderSettings();
                readerSettings.DtdProcessing = DtdProcessing.Prohibit;
                readerSettings.XmlResolver = null;
                using (XmlReader reader = XmlReader.Create(sXMLLogFilePath, readerSettings))
                using (XmlWriter writer = XmlWriter.Create(sDestHTMLPath, transform.OutputSettings))
                {
                    transform.Transform(reader, null, writer, resolver);
                }
                return sDestHTMLPath;
            }
            catch (Exception ex)
            {
                WriteToFile(string.Format("[ERR] {0}:{1}",this,ex.Message));
                return null;
            }
        }

        /// <summary>
        /// getTempExtractionPath creates the folder if needed, so the existence check normally
        /// passes. Subfolders are deleted one at a time, so a locked one is logged without stopping
        /// the others. The final recursive delete of the root fails if anything is left, and that
        /// failure is logged too.
        /// </summary>
        public void ClearTempDir()
        {
            try
            {
                string tempExtractionPath = getTempExtractionPath();
                if (System.IO.Directory.Exists(tempExtractionPath))
                {
                    Directory.GetDirectories(tempExtractionPath).ToList().ForEach(delegate(string d)
                    {
                        try
                        {
                            System.IO.Directory.Delete(d, true);
                        }
                        catch (Exception eSub)
                        {
                            WriteToFile(string.Format("[ERR] {0}:{1}", this, eSub.Message));
                        }
                    });
                    System.IO.Directory.Delete(tempExtractionPath, true);
                }
            }
            catch (Exception ex)
            {
                WriteToFile(String.Format("[ERR] {0}: {1}", this, ex.Message));
            }
        }

        public bool IsWindows8OrAbove()
        {
            return (Environment.OSVersion.Version.Major > 5 && (Environment.OSVersion.Version.Minor >= 2));
        }

        /// <summary>
        /// Major version 5 with minor 1 or higher covers versions 5.1 and 5.2.
        /// </summary>
        public bool IsWindowsXP()
        { 
            return (Environment.OSVersion.Version.Major == 5 && (Environment.OSVersion.Version.Minor >= 1));
        }

        /// <summary>
        /// Reads the attributes and tests the Directory bit. Any error, including a path that does
        /// not exist, returns false, so callers cannot tell a missing path from a file.
        /// </summary>
        public bool IsFolder(string path)
        {
            try
            {
                return (File.GetAttributes(path) & FileAttributes.Directory)
                    == FileAttributes.Directory; 
            }
            catch (Exception)
            {
                return false; 
            }
        }

        #region XpCookies

         /// <summary>
         /// Collects the browser cookie and cache locations of the current user.
         /// </summary>
         /// <returns></returns>
         public List<string> Get_EDGE_CookiePath()
         {
             // Despite the name, gathers three browser profile folders under the user's Local
             // AppData, plus cookie and cache folders found below IECompatCache. None of the paths
             // are checked for existence, and on error the list holds whatever was added so far.
             List<string> lCookiePaths = null;
             try
             {
                 lCookiePaths = new List<string>();
                 string sUserLocalPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                 lCookiePaths.Add(System.IO.Path.Combine(sUserLocalPath, @"Google\Chrome\User Data\Default"));
                 lCookiePaths.Add(System.IO.Path.Combine(sUserLocalPath, @"Opera\Opera"));
                 lCookiePaths.Add(System.IO.Path.Combine(sUserLocalPath, @"Mozilla\Firefox\Profiles"));
                 string sUserProfile = System.IO.Path.Combine(sUserLocalPath, @"Microsoft\Windows\IECompatCache");
                 string[] sSearchLowData = new string[] { @"Cookies", @"Temporary Internet Files", @"Content.IE5" };
                 AddLowIntegrityCookiePaths(sUserProfile, ref lCookiePaths, sSearchLowData);
             }
             catch (Exception ex)
             {
                 WriteToFile(string.Format("[ERR] {0}:{1}", this, ex.Message));
             }
             return lCookiePaths;
         }

         /// <summary>
         /// For every subdirectory of sUserProfile whose text form starts with "low"
         /// (case-sensitive), adds one path per entry of sSearchLowData, so one such folder and
         /// three entries yield three paths. A missing sUserProfile throws
         /// DirectoryNotFoundException, which is logged, and nothing is added.
         /// </summary>
         private void AddLowIntegrityCookiePaths(string sUserProfile, ref List<string> lCookiePaths, string[] sSearchLowData)
         {
             try
             {
                 DirectoryInfo oUserProfiles = new DirectoryInfo(sUserProfile);
                 var lsDirs = oUserProfiles.GetDirectories().Where(x => Convert.ToString(x).StartsWith("low")).ToList();
                 foreach (DirectoryInfo oInfo in lsDirs)
                 {
                     foreach (string sSearchedDir in sSearchLowData)
                     {
                         lCookiePaths.Add(System.IO.Path.Combine(sUserProfile, string.Format(@"{0}\{1}", oInfo, sSearchedDir)));
                     }
                 }
             }
             catch (Exception ex)
             {
                 WriteToFile(string.Format("[ERR] {0}:{1}",this,ex.Message));
             }
         } 
        #endregion

        /// <summary>
        /// Sets systemOS from the major and minor numbers of Environment.OSVersion. A pair with no
        /// matching case, including major version 10, leaves the field as it was.
        /// </summary>
        public void GetOSVersion()
        {
            try
            {
                System.Version oVersion = Environment.OSVersion.Version;
                switch (oVersion.Major)
                {
                    case 5:
                        switch (oVersion.Minor)
                        {
                            case 1:
                                systemOS= cEnums.eOS.XP;
                                break;
                            case 2:
                                systemOS = cEnums.eOS.XP64;
                                break;
                        }
                        break;
                    case 6:
                        switch (oVersion.Minor)
                        {
                            case 0:
                                systemOS = cEnums.eOS.Vista;
                                break;
                            case 1:
                                systemOS = cEnums.eOS.Win7;
                                break;
                            case 2:
                                systemOS = cEnums.eOS.Win8;
                                break;
                            case 3:
                                systemOS = cEnums.eOS.Win10;
                                break;
                        }
                        break;
                    case 10:
                        break;
                }
            }
            catch (Exception ex)
            {
                WriteToFile(string.Format("[ERR] {0}:{1}", this, ex.Message));
            }
        }
    }
}
