/*
 * Runs the scan engine end to end on files each test writes to its own temporary folder, against a
 * signature database seeded through the engine's own table format. The constructor moves any
 * existing database file aside to a ".keep" copy, drops the signature caches and seeds one row per
 * table; Dispose drops the caches again and restores the copy. The static helpers AddSignature,
 * PathSignature, DropCaches and Scan are also called by ScanScreensTests. Because cGlobal
 * settings, the database folder and the registry are process-wide, every test that changes a
 * static setting restores it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;
using ScanEngine.Core;
using ScanEngine.Data;
using ScanEngine.RegistryUtils;
using ScanEngine.Utils;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// The scan engine driven as ucScanner, frmMain and ucStartupManager drive it, on files the test
    /// makes and a signature database it fills through the engine's own tables.
    /// </summary>
    public class ScanEngineTests : IDisposable
    {
        /// <summary>
        /// Stored in the StrSetupSign table and written inside setup.exe; the size-limit test shows
        /// that setup.exe is matched by its MD5 only when the engine reaches this string while
        /// reading the file.
        /// </summary>
        private const string SETUP_MARKER = "Test Setup Marker";
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets a fresh, uniquely named
        /// folder, which Dispose deletes with all its contents.
        /// </summary>
        private readonly string m_Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "sec-scan-" + Guid.NewGuid().ToString("N"))).FullName;
        /// <summary>
        /// The folder the engine itself reads signatures and caches from, not a test copy, which is
        /// why the constructor keeps and restores the file already there.
        /// </summary>
        private readonly string m_DbDir = new CUtils().GetDatabasePath();
        /// <summary>
        /// Every signature table, whatever its type, is written into this one file, named as the
        /// Md5 database is named.
        /// </summary>
        internal readonly string m_DbFile;
        private readonly string m_QuarantineDb = Path.Combine(new CUtils().getAppDataApplicationPath(), "Quarantine.db");
        /// <summary>
        /// Lets Dispose delete Quarantine.db only when a test created it, leaving one that was
        /// already there.
        /// </summary>
        private readonly bool m_bHadQuarantineDb;

        /// <summary>
        /// The steps run in order: keep the existing file, delete it, drop the caches, then seed.
        /// Seeding before the delete would append rows to the old database.
        /// </summary>
        public ScanEngineTests()
        {
            m_DbFile = Path.Combine(m_DbDir, EnumUtils.DBFileNameValueOf(cEnums.eDbType.Md5));
            m_bHadQuarantineDb = File.Exists(m_QuarantineDb);
            if (File.Exists(m_DbFile))
            {
                // Overwrite is on so that a ".keep" file left by an earlier run does not make the
                // copy throw.
                File.Copy(m_DbFile, m_DbFile + ".keep", true);
                File.Delete(m_DbFile);
            }
            // Without this, the scan could load caches built from the previous database contents
            // instead of the seeded tables.
            DropCaches();
            // The database as ExtractDatabase leaves it: one file with a table per signature type the file scan reads.
            foreach (cEnums.eDbType eType in new[] { cEnums.eDbType.Md5, cEnums.eDbType.FilePaths, cEnums.eDbType.FileSignature, cEnums.eDbType.Folders })
                AddSignature(m_DbFile, eType, 0);
            // A single string value, so the table is created with a TEXT column and the marker is
            // stored encrypted.
            AddSignature(m_DbFile, cEnums.eDbType.StrSetupSign, 0, SETUP_MARKER);
            // Non-string values are stored as BLOBs: here one value 1 becomes an 8-byte blob.
            AddSignature(m_DbFile, cEnums.eDbType.DigSign, 0, 1);
            AddSignature(m_DbFile, cEnums.eDbType.SetupSign, 0, 1);
        }

        public void Dispose()
        {
            // Caches built from the test database are removed before the original file returns, so
            // the next run reads that file afresh.
            DropCaches();
            // The delete comes before the move because File.Move throws when the destination
            // already exists.
            File.Delete(m_DbFile);
            if (File.Exists(m_DbFile + ".keep"))
                File.Move(m_DbFile + ".keep", m_DbFile);
            if (!m_bHadQuarantineDb && File.Exists(m_QuarantineDb))
                File.Delete(m_QuarantineDb);
            Directory.Delete(m_Dir, true);
        }

        /// <summary>The scan's signature caches, so that the next scan reads the database.</summary>
        internal static void DropCaches()
        {
            // Deletes every *.cache file in the database folder, whatever database it came from.
            foreach (string sCache in Directory.GetFiles(new CUtils().GetDatabasePath(), "*.cache"))
                File.Delete(sCache);
        }

        /// <summary>
        /// Adds spyware id nId and its values to table eType of sDbFile (made when missing) in the form
        /// cUpdateInstall merges and the scan reads: KEYVALUE, and VALUE holding 64-bit values as one blob of
        /// 8 bytes each, or strings through EncryptString joined by commas.
        /// </summary>
        internal static void AddSignature(string sDbFile, cEnums.eDbType eType, int nId, params object[] arValues)
        {
            // The first value decides the column type: with no values FirstOrDefault is null, so
            // the row gets a BLOB column holding an empty byte array. That is how the constructor
            // makes an empty row 0 in each table.
            bool bText = arValues.FirstOrDefault() is string;
            using (System.Data.SQLite.SQLiteConnection oDb = new System.Data.SQLite.SQLiteConnection("Data Source=" + sDbFile))
            using (System.Data.SQLite.SQLiteCommand oCmd = new System.Data.SQLite.SQLiteCommand("CREATE TABLE IF NOT EXISTS [" + eType + "] (KEYVALUE INTEGER PRIMARY KEY, VALUE "
                + (bText ? "TEXT" : "BLOB") + "); INSERT INTO [" + eType + "] VALUES (@id, @value)", oDb))
            {
                oCmd.Parameters.AddWithValue("@id", nId);
                // Each string is encrypted on its own before joining, so two strings give two
                // ciphertexts separated by one comma. Numbers go through Convert.ToUInt64 and
                // BitConverter in the machine's byte order: values 1 and 2 give a 16-byte blob.
                oCmd.Parameters.AddWithValue("@value", bText ? (object)string.Join(",", arValues.Select(x => new CUtils().EncryptString((string)x)))
                    : arValues.SelectMany(x => BitConverter.GetBytes(Convert.ToUInt64(x))).ToArray());
                // The connection is opened only after the command is fully built; the using blocks
                // close it even when ExecuteNonQuery throws.
                oDb.Open();
                oCmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Turns a path into the value the FilePaths and Folders tables hold. The path is
        /// lowercased, passed through ValidateFilePath (which may rewrite it by ref), and the bytes
        /// of the result in Encoding.Default are hashed with Crc64New. Content signatures use
        /// ScanDll.Crc64 instead.
        /// </summary>
        internal static ulong PathSignature(string sPath)
        {
            string sText = sPath.ToLower();
            new cFileCacheManager().ValidateFilePath(ref sText);
            return Crc64New.Compute(0, Encoding.Default.GetBytes(sText));
        }

        /// <summary>
        /// Three infected files, one per lookup (MD5 of a setup file, PE signature, path), and a clean
        /// one; their signatures go into the database under spyware ids 1, 2 and 3.
        /// </summary>
        private string[] MakeInfectedFolder(string sFolder)
        {
            Directory.CreateDirectory(sFolder);
            string sSetup = Path.Combine(sFolder, "setup.exe"), sPe = Path.Combine(sFolder, "tool.exe");
            string sByPath = Path.Combine(sFolder, "dropper.txt"), sClean = Path.Combine(sFolder, "clean.txt");
            // Both are PE images from ScanDllTests.MakePe: setup.exe carries the setup marker, and
            // tool.exe carries 300 repeated characters followed by "entry".
            byte[] arSetup = ScanDllTests.MakePe("xx " + SETUP_MARKER + " xx"), arPe = ScanDllTests.MakePe(new string('\x55', 300) + "entry");
            File.WriteAllBytes(sSetup, arSetup);
            File.WriteAllBytes(sPe, arPe);
            File.WriteAllText(sByPath, "dropped");
            File.WriteAllText(sClean, "clean");
            // The signature is the CRC-64 of the 16-byte MD5 digest of the whole file, not a hash
            // of the file itself.
            AddSignature(m_DbFile, cEnums.eDbType.Md5, 1, ScanDll.Crc64.Compute(0, MD5.Create().ComputeHash(arSetup)));
            // The PE signature covers the 256 bytes starting at offset 0x200 (512) of tool.exe.
            AddSignature(m_DbFile, cEnums.eDbType.FileSignature, 2, ScanDll.Crc64.Compute(0, arPe.Skip(0x200).Take(256).ToArray()));
            AddSignature(m_DbFile, cEnums.eDbType.FilePaths, 3, PathSignature(sByPath));
            // Callers depend on this order: index 0 is the Md5 hit, 1 the FileSignature hit, 2 the
            // FilePaths hit and 3 the clean file.
            return new[] { sSetup, sPe, sByPath, sClean };
        }

        /// <summary>
        /// What ucScanner.StartScan does for a custom scan of one folder: the flags and paths
        /// InitializeScanParams sets, then ExtractDatabase, LoadPrerequisites and InitializeScan; returns the
        /// items the engine reports found.
        /// </summary>
        internal static List<cFoundItems> Scan(cScanEngine oEngine, params string[] arPaths)
        {
            List<cFoundItems> lsFound = new List<cFoundItems>();
            // The handler is attached before the scan so that no report is missed. Calling Scan
            // twice on one engine attaches a second handler, and each item then goes into both
            // lists.
            oEngine.oFileFoundEventArgs += (int n, ref cFoundItems oItem, ulong key) => lsFound.Add(oItem);
            oEngine.ScanType = cEnums.eScanType.CustomScan;
            oEngine.AllowScanFileSystem = true;
            // Registry, memory, cookies, Windows settings and file fixes are turned off, so every
            // report comes from the file system and from the paths given.
            oEngine.AllowScanRegistry = false;
            oEngine.AllowScanMemory = false;
            oEngine.AllowScanCookies = false;
            oEngine.AllowScanWindowsSettings = false;
            oEngine.AllowScanFileFix = false;
            oEngine.CustomFilePathList = arPaths;
            // Archives are opened only with this flag set; the zip test depends on it.
            oEngine.AllowScanCompressedFiles = true;
            // Extract, load and initialize must run in this order, each asserted, as StartScan
            // runs them; a false result fails the test at that step.
            Assert.True(oEngine.ExtractDatabase());
            Assert.True(oEngine.LoadPrerequisites());
            Assert.True(oEngine.InitializeScan());
            return lsFound;
        }

        [Fact]
        public void ScanOfFolderFindsFilesByMd5PathAndPeSignature()
        {
            string[] arFiles = MakeInfectedFolder(Path.Combine(m_Dir, "scan"));
            cScanEngine oEngine = new cScanEngine();
            int nProgress = 0;
            bool bFinished = false;
            // Each progress report only increments the counter, so any positive count shows that
            // progress was raised.
            oEngine.oShowScanProgressEvent += oArgs => nProgress++;
            oEngine.oShowScanFinishedEvent += b => bFinished = b;

            List<cFoundItems> lsFound = Scan(oEngine, Path.Combine(m_Dir, "scan"));

            Assert.True(bFinished);
            Assert.True(nProgress > 0);
            Assert.Equal(3, oEngine.FileInfectionCount);
            // Found items carry the path lowercased in Value_1, so every comparison lowercases the
            // expected path.
            Assert.Equal(cEnums.eDbType.Md5, lsFound.Single(x => x.Value_1 == arFiles[0].ToLower()).FoundType);
            Assert.Equal(cEnums.eDbType.FileSignature, lsFound.Single(x => x.Value_1 == arFiles[1].ToLower()).FoundType);
            Assert.Equal(cEnums.eDbType.FilePaths, lsFound.Single(x => x.Value_1 == arFiles[2].ToLower()).FoundType);
            Assert.DoesNotContain(lsFound, x => x.Value_1 == arFiles[3].ToLower());
        }

        [Fact]
        public void CustomScanOfFilesFindsOneByATaggedYaraRule()
        {
            string sHit = Path.Combine(m_Dir, "hit.txt"), sOther = Path.Combine(m_Dir, "other.txt");
            File.WriteAllText(sHit, "xx yara test marker xx");
            File.WriteAllText(sOther, "clean");
            // The rules file as LoadYaraRulesFromBlob reads it: Base64 of the rules encrypted with AES
            // (the key in cGlobal reversed, a zero IV).
            byte[] arRules = Encoding.UTF8.GetBytes("rule marker_rule : adware demo { strings: $a = \"yara test marker\" condition: $a }");
            // AES defaults to CBC with PKCS7 padding; the reversed key string must come to 16, 24
            // or 32 UTF-8 bytes, or the key is rejected.
            using (ICryptoTransform oAes = Aes.Create().CreateEncryptor(Encoding.UTF8.GetBytes(new cScanEngine().Reverse(ScanEngine.cGlobal.sYaraDecryptionKey)), new byte[16]))
                File.WriteAllText(ScanEngine.cGlobal.sYaraRulesFilePath, Convert.ToBase64String(oAes.TransformFinalBlock(arRules, 0, arRules.Length)));
            List<cFoundItems> lsFound;
            try
            {
                lsFound = Scan(new cScanEngine(), sHit, sOther);
            }
            finally
            {
                // The rules path is global, so it is deleted even when the scan throws; otherwise
                // later scans would load this rule too.
                File.Delete(ScanEngine.cGlobal.sYaraRulesFilePath);
            }

            cFoundItems oFound = Assert.Single(lsFound);
            Assert.Equal(sHit.ToLower(), oFound.Value_1);
            Assert.Equal(cEnums.eDbType.YARARuleSet, oFound.FoundType);
            // The rule's tag "adware" is what the reported name starts with.
            Assert.StartsWith("adware", oFound.SpywareName);
        }

        [Fact]
        public void LoadResultsGroupsFoundItemsBySpywareName()
        {
            string[] arFiles = MakeInfectedFolder(Path.Combine(m_Dir, "scan"));
            cScanEngine oEngine = new cScanEngine();
            string sLoaded = null;
            // The event's string is only checked for being non-null, which shows that LoadResults
            // raised it.
            oEngine.oScanResultLoadCompleteEvent += s => sLoaded = s;
            Scan(oEngine, Path.Combine(m_Dir, "scan"));

            oEngine.LoadResults();

            Assert.NotNull(sLoaded);
            // The spyware names come from the Spyware table through a hidden SELECT, so every item
            // lands in the group of the empty name.
            List<cFoundItems> lsGroup = Assert.Single(oEngine.DFinalResultList).Value;
            // Both sides are sorted, because the group's order is not what this test checks.
            Assert.Equal(arFiles.Take(3).Select(x => x.ToLower()).OrderBy(x => x), lsGroup.Select(x => x.Value_1).OrderBy(x => x));
        }

        [Fact]
        public void CleanWithoutQuarantineDeletesTheFiles()
        {
            string[] arFiles = MakeInfectedFolder(Path.Combine(m_Dir, "scan"));
            cScanEngine oEngine = new cScanEngine();
            // Answers yes to every question, so removal never waits for a user.
            oEngine.oAskForConfirmationEvent += q => true;
            Scan(oEngine, Path.Combine(m_Dir, "scan"));
            oEngine.LoadResults();

            oEngine.AllowQuarantine = false;
            oEngine.AllowDelete = true;
            oEngine.RemoveSpywares(false);

            Assert.False(arFiles.Take(3).Any(File.Exists));
            Assert.True(File.Exists(arFiles[3]));
        }

        [Fact]
        public void ScanFileOfOneStartupItem()
        {
            string[] arFiles = MakeInfectedFolder(Path.Combine(m_Dir, "scan"));
            // As ucStartupManager.ScanStartUpItems drives a new engine for each startup item.
            cScanEngine oScan = new cScanEngine();
            // This path has no ExtractDatabase step: three setup calls, then ScanFile per item,
            // and results appear only after LoadResults.
            oScan.LoadPrerequisites();
            oScan.InitializeSpywareDetails();
            oScan.InitializeFileSystemDB();
            oScan.ScanFile(new FileInfo(arFiles[1]), string.Empty, false);
            oScan.ScanFile(new FileInfo(arFiles[3]), string.Empty, false);
            oScan.LoadResults();

            // SelectMany flattens every name group, so Single holds across groups: only tool.exe,
            // the PE-signature file, is found.
            cFoundItems oFound = Assert.Single(oScan.DFinalResultList.SelectMany(x => x.Value));
            Assert.Equal(arFiles[1].ToLower(), oFound.Value_1);
        }

        [Fact]
        public void ArchiveInScannedFolderIsReportedByItsOwnPath()
        {
            string[] arFiles = MakeInfectedFolder(Path.Combine(m_Dir, "src"));
            Directory.CreateDirectory(Path.Combine(m_Dir, "zip"));
            // The copy of tool.exe sits in a folder that is never scanned; it reaches the scan
            // only inside bundle.zip. The src folder with the other files is not scanned either.
            File.Copy(arFiles[1], Path.Combine(m_Dir, "zip", "tool.exe"));
            Directory.CreateDirectory(Path.Combine(m_Dir, "scan"));
            string sZip = Path.Combine(m_Dir, "scan", "bundle.zip");
            // ZipFile is resolved at run time by its assembly-qualified name; if that assembly
            // cannot load, GetType returns null and the test fails on this line.
            Type.GetType("System.IO.Compression.ZipFile, System.IO.Compression.FileSystem, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089")
                .GetMethod("CreateFromDirectory", new[] { typeof(string), typeof(string) }).Invoke(null, new object[] { Path.Combine(m_Dir, "zip"), sZip });
            List<cFoundItems> lsFound = Scan(new cScanEngine(), Path.Combine(m_Dir, "scan"));

            cFoundItems oFound = Assert.Single(lsFound);
            Assert.Equal(sZip.ToLower(), oFound.Value_1);
            // The hit inside the archive is reported under the archive's own path, marked as a
            // zip.
            Assert.Equal(cEnums.ePackedType.CompressedZip, oFound.PackedType);
        }

        [Fact]
        public void SetupMarkerBeyondTheSizeLimitIsNotRead()
        {
            string[] arFiles = MakeInfectedFolder(Path.Combine(m_Dir, "scan"));
            long nLimit = ScanEngine.cGlobal.nMaxFileSizeToScan;
            // 0x100 is 256 bytes. The original limit is saved first and restored in finally,
            // because the setting is static and shared by other tests.
            ScanEngine.cGlobal.nMaxFileSizeToScan = 0x100;
            try
            {
                List<cFoundItems> lsFound = Scan(new cScanEngine(), Path.Combine(m_Dir, "scan"));

                // The limit goes to ScanDll, which reads no further for setup strings: the setup file
                // is no longer identified by its MD5, while the signature and path lookups still run.
                Assert.Equal(new[] { arFiles[2], arFiles[1] }.Select(x => x.ToLower()), lsFound.Select(x => x.Value_1).OrderBy(x => x));
            }
            finally
            {
                ScanEngine.cGlobal.nMaxFileSizeToScan = nLimit;
            }
        }

        [Fact]
        public void StopRequestedWhenTheFileScanStartsEndsTheScan()
        {
            MakeInfectedFolder(Path.Combine(m_Dir, "scan"));
            cScanEngine oEngine = new cScanEngine();
            bool bFinished = false;
            // The abort is requested at the first progress report for the file system area, before
            // any file is reported.
            oEngine.oShowScanProgressEvent += oArgs => { if (oArgs.ScanArea == cEnums.eScanArea.FileSystem) oEngine.AbortScan = true; };
            oEngine.oShowScanFinishedEvent += b => bFinished = b;

            Scan(oEngine, Path.Combine(m_Dir, "scan"));

            // The finished event still passes true after an abort, while no infection is counted.
            Assert.True(bFinished);
            Assert.Equal(0, oEngine.FileInfectionCount);
        }

        [Fact]
        public void WindowsSettingsAreAlsoCheckedForTheDefaultUser()
        {
            // The static list and flag are saved and the list is emptied, so FillRegistryDetails
            // builds from nothing and does not add to entries left by other code.
            var lsOld = cRegistrySections.lstRegDetails;
            bool bOldLoad = cRegistrySections.bLoadWindowsSettings;
            cRegistrySections.lstRegDetails = new List<cRegistryDetails>();
            cRegistrySections.bLoadWindowsSettings = true;
            try
            {
                cRegistrySections.FillRegistryDetails();
                var lsAll = cRegistrySections.lstRegDetails;
                var lsUser = lsAll.Where(x => x.RootKey == Registry.CurrentUser.ToString()).ToList();
                var lsDefault = lsAll.Where(x => x.RootKey == Registry.Users.ToString()).ToList();
                Assert.NotEmpty(lsUser);
                Assert.Equal(lsUser.Count, lsDefault.Count);
                // Every current-user key must have a twin under HKEY_USERS with ".DEFAULT\" in
                // front, and the equal counts mean there are no extra default keys.
                Assert.All(lsUser, x => Assert.Contains(lsDefault, d => d.RegKey == @".DEFAULT\" + x.RegKey));
            }
            finally
            {
                cRegistrySections.lstRegDetails = lsOld;
                cRegistrySections.bLoadWindowsSettings = bOldLoad;
            }
        }

        [Fact]
        public void FileHitInAFoundFolderIsCoveredByTheFoldersItem()
        {
            string sFolder = Directory.CreateDirectory(Path.Combine(m_Dir, "scan", "found")).FullName;
            // Id 4 is unused by the constructor and by MakeInfectedFolder, so the primary key does
            // not clash; the folder is empty, so the only hit is the folder itself.
            AddSignature(m_DbFile, cEnums.eDbType.Folders, 4, PathSignature(sFolder));
            bool bOldMatch = ScanEngine.cGlobal.bMatchDatabaseFolders;
            ScanEngine.cGlobal.bMatchDatabaseFolders = true;
            try
            {
                cScanEngine oEngine = new cScanEngine();
                cFoundItems oFolder = Assert.Single(Scan(oEngine, Path.Combine(m_Dir, "scan")));
                cFoundItems oStored;
                // A file under the found folder returns false, with the folder's stored item
                // passed back by reference, as Assert.Same checks.
                Assert.False(oEngine.CheckDuplicateFileInFolderResults(new cFoundItems { Value_1 = Path.Combine(sFolder, "later.exe") }, 0, cEnums.eDbType.FilePaths, out oStored));
                Assert.Same(oFolder, oStored);
            }
            finally
            {
                ScanEngine.cGlobal.bMatchDatabaseFolders = bOldMatch;
            }
        }

        [Fact]
        public void QuarantineBacksUpRegistryValuesInRegFileForm()
        {
            // A unique key under HKEY_CURRENT_USER, deleted in finally, so runs never share
            // values.
            string sKey = @"Software\sec-reg-" + Guid.NewGuid().ToString("N");
            using (RegistryKey oKey = Registry.CurrentUser.CreateSubKey(sKey))
            {
                oKey.SetValue("d", 16, RegistryValueKind.DWord);
                oKey.SetValue("e", @"c:\x", RegistryValueKind.ExpandString);
                oKey.SetValue("m", new[] { "a", "b" }, RegistryValueKind.MultiString);
            }
            try
            {
                string sFile = Path.Combine(m_Dir, "_#_HKEY_VALUE.reg-tmp");
                cQuarantineSpyware oQuarantine = new cQuarantineSpyware();
                foreach (string sValue in new[] { "d", "e", "m" })
                    Assert.True(oQuarantine.Backup_Restore_Registry(sFile, true, @"current_user\" + sKey, sValue));
                string sText = File.ReadAllText(sFile);
                // This is the regedit text form: a DWORD as eight hex digits (16 is 00000010),
                // expandable and multi strings as hex(2) and hex(7) UTF-16 bytes with their
                // terminating nulls.
                Assert.Contains("\"d\"=dword:00000010", sText);
                Assert.Contains("\"e\"=hex(2):63,00,3A,00,5C,00,78,00,00,00", sText);
                Assert.Contains("\"m\"=hex(7):61,00,00,00,62,00,00,00,00,00", sText);
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(sKey);
            }
        }

        [Fact]
        public void RemovingTheWholeIgnoreListWithNoOneToConfirmIsCancelled()
        {
            string sIgnoreDb = Path.Combine(new CUtils().getAppDataApplicationPath(), Source.SCF_IGNORE);
            bool bHadDb = File.Exists(sIgnoreDb);
            // Creates the ignore database and its table only when they are missing, so an existing
            // list is left as it is; finally deletes the file only if this test made it.
            using (System.Data.SQLite.SQLiteConnection oDb = new System.Data.SQLite.SQLiteConnection("Data Source=" + sIgnoreDb))
            using (System.Data.SQLite.SQLiteCommand oCmd = new System.Data.SQLite.SQLiteCommand("CREATE TABLE IF NOT EXISTS [" + Source.SCF_IGNORE + "] (DATA TEXT, TYPE INTEGER)", oDb))
            {
                oDb.Open();
                oCmd.ExecuteNonQuery();
            }
            try
            {
                cScanEngine oEngine = new cScanEngine();
                List<string> lsMessages = new List<string>();
                oEngine.oRemoveFromIgnoreList_UpdatingEvent += s => lsMessages.Add(s);
                // No confirmation handler is attached, so asking to clear the whole list returns
                // true and reports only the cancel message.
                Assert.True(oEngine.RemoveFromIgnoreList(null, cEnums.eIgnoreListType.Any));
                Assert.Equal(new[] { cResourceManager.LoadString("strOperationCancelled") }, lsMessages);
            }
            finally
            {
                if (!bHadDb)
                    File.Delete(sIgnoreDb);
            }
        }
    }
}
