/*
 * Builds small SQLite signature databases, zips them into a folder served over HTTP on port 8731,
 * writes the update INI that lists them, and drives cUpdator's CheckForUpdate and
 * StartDownloadUpdates against that server. The tests then check the live spyware database, the
 * version globals and the utility list. The constructor sets the live database aside as a .keep
 * copy, builds a version-1 database in its place and lowers the retry globals. Dispose undoes all
 * of it. Each test publishes its archives and writes the INI before starting the server, because
 * the INI reads the archives' sizes.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using ScanEngine;
using ScanEngine.Core;
using ScanEngine.Data;
using ScanEngine.Updator;
using ScanEngine.Utils;
using Stubs.StandInServer;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// Tests that replace the signature database or listen on the stand-in server's port run alone.
    /// </summary>
    [CollectionDefinition("Signature database", DisableParallelization = true)]
    public class SignatureDatabaseCollection
    {
    }

    /// <summary>
    /// The updater driven as ucSettings' worker (CheckForUpdate, then StartDownloadUpdates) and
    /// frmMain's Worker_DoWork (CheckForUpdate(false)) drive it, against the stand-in server on the
    /// port App.config names, serving an update INI and archives the test builds.
    /// </summary>
    [Collection("Signature database")]
    public class UpdaterTests : IDisposable
    {
        /// <summary>
        /// Must name the same port that is passed to cStandInServer below, because every URL
        /// written into the INI is built from this prefix.
        /// </summary>
        private const string SERVER = "http://127.0.0.1:8731/";
        /// <summary>
        /// xUnit makes a new instance of the class for each fact, so each test gets its own
        /// temporary root holding the update, build and utilities folders.
        /// </summary>
        private readonly string m_Root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "sec-upd-" + Guid.NewGuid().ToString("N"))).FullName;
        private readonly string m_DbFile = Path.Combine(cGlobal.DatabasePath, EnumUtils.DBFileNameValueOf(cEnums.eDbType.Spyware));
        private readonly cStandInServer m_Server;
        /// <summary>
        /// Field initializers run before the constructor body, so these keep the globals' values
        /// from before the constructor changes them, and Dispose writes them back.
        /// </summary>
        private readonly int m_nTryCount = cGlobal.UPDATE_URL_TRY_COUNT, m_nRefetch = cGlobal.INI_REFETCH_INTERVAL, m_nRetryWait = cGlobal.iAppDnldRetryInterwal;
        private readonly uint m_nDbVersion = cGlobal.DATABASE_VERSION;
        private readonly string m_sDbDate = cGlobal.DATABASE_DATE;
        private readonly Dictionary<short, cUtilitiesDetails> m_dicUtilities = cGlobal.dicUtilities;

        public UpdaterTests()
        {
            // An existing database is copied aside, overwriting any earlier .keep, and deleted so
            // MakeDb starts from an empty file.
            if (File.Exists(m_DbFile))
            {
                File.Copy(m_DbFile, m_DbFile + ".keep", true);
                File.Delete(m_DbFile);
            }
            // The signature database before the update (no scan has cached it): version 1, one file signature under key 7.
            ScanEngineTests.DropCaches();
            // Version 1 with hash 0x11, which MakeDb stores under file-signature key 7. The merge
            // test expects 0x11 to stay first in that key's list.
            MakeDb(m_DbFile, 1, 0x11);
            // One URL attempt and zero waits for refetch and retry. Dispose restores the saved
            // values.
            cGlobal.UPDATE_URL_TRY_COUNT = 1;
            cGlobal.INI_REFETCH_INTERVAL = 0;
            cGlobal.iAppDnldRetryInterwal = 0;
            // Publish and WriteIni both write into this folder, so it must exist before the first
            // archive is built.
            Directory.CreateDirectory(Path.Combine(m_Root, "update"));
            // The server is only created here. Each test calls Start itself, and the
            // connection-error test never does, so nothing answers on the port.
            m_Server = new cStandInServer(m_Root, 8731);
        }

        public void Dispose()
        {
            m_Server.Stop();
            // Pooled SQLite connections keep the database file open, so the pools are cleared
            // before the file is deleted.
            SQLiteConnection.ClearAllPools();
            File.Delete(m_DbFile);
            ScanEngineTests.DropCaches();
            // Puts back the database that was set aside, if there was one.
            if (File.Exists(m_DbFile + ".keep"))
                File.Move(m_DbFile + ".keep", m_DbFile);
            cGlobal.UPDATE_URL_TRY_COUNT = m_nTryCount;
            cGlobal.INI_REFETCH_INTERVAL = m_nRefetch;
            cGlobal.iAppDnldRetryInterwal = m_nRetryWait;
            cGlobal.DATABASE_VERSION = m_nDbVersion;
            cGlobal.DATABASE_DATE = m_sDbDate;
            cGlobal.dicUtilities = m_dicUtilities;
            // Removes the updater's download folder so a later test starts without earlier
            // archives.
            if (Directory.Exists(new CUtils().GetUpdatePath()))
                Directory.Delete(new CUtils().GetUpdatePath(), true);
            Directory.Delete(m_Root, true);
        }

        private static void Run(cSQliteFunction oDb, string sSql, params object[] arValues)
        {
            using (SQLiteCommand oCmd = new SQLiteCommand(sSql, oDb.DatabaseConnection))
            {
                for (int i = 0; i < arValues.Length; i++)
                    oCmd.Parameters.AddWithValue("@p" + i, arValues[i]);
                oDb.DatabaseConnection.Open();
                oCmd.ExecuteNonQuery();
                oDb.DatabaseConnection.Close();
            }
        }

        /// <summary>
        /// A database in the updater's layout: SpywareMaster rows, FileSignature keys holding 64-bit
        /// hash lists, tblDbVersion.
        /// </summary>
        private static cSQliteFunction MakeDb(string sFile, int nVersion, ulong nHash)
        {
            cSQliteFunction oDb = new cSQliteFunction();
            oDb.CreateConnection(Path.GetDirectoryName(sFile), Path.GetFileName(sFile), false, true);
            // deleteData is used here only to run the CREATE TABLE statements.
            oDb.deleteData("CREATE TABLE SpywareMaster (ID INTEGER PRIMARY KEY, DBVERSION INTEGER, TYPE INTEGER, KEYVALUE INTEGER, VALUE TEXT)");
            oDb.deleteData("CREATE TABLE tblDbVersion (dbVersion INTEGER, dbDate TEXT)");
            ScanEngineTests.AddSignature(sFile, cEnums.eDbType.FileSignature, 7, nHash);
            // ID and DBVERSION both take nVersion, KEYVALUE is 100 + nVersion and VALUE is "spy" +
            // nVersion. Version 2 gives the row (2, 2, 1, 102, "spy2"), so ordering by ID lists
            // the merged rows in version order.
            Run(oDb, "INSERT INTO SpywareMaster VALUES (@p0, @p0, 1, @p1, @p2)", nVersion, 100 + nVersion, "spy" + nVersion);
            // The complete-update test reads this dbDate back from cGlobal after the file is
            // replaced.
            Run(oDb, "INSERT INTO tblDbVersion VALUES (@p0, @p1)", nVersion, "2024-01-0" + nVersion);
            return oDb;
        }

        /// <summary>
        /// Zips sFile into update/sName on the server and gives the archive's SHA-1.
        /// </summary>
        private string Publish(string sFile, string sName)
        {
            // Clears the pools so no connection still holds the database while its folder is
            // zipped.
            SQLiteConnection.ClearAllPools();
            string sZip = Path.Combine(m_Root, "update", sName);
            // The whole folder of sFile goes into the archive. That is why the merge test builds
            // inc3 in its own build3 folder: each archive then holds one database.
            Assert.True(new cXceedZip().CreateArchive(sZip, Path.GetDirectoryName(sFile)));
            // The returned hash is what WriteIni writes as the entry's SHA value.
            return new CUtils().getSha128(sZip);
        }

        /// <summary>
        /// The update INI with one incremental entry per archive (keys from Resource1 plus the index).
        /// </summary>
        private void WriteIni(params string[] arEntries)
        {
            // Entries come in threes: version, archive name, SHA-1. Six strings give
            // CehckNewSafeDB=2, and no strings give 0, which the up-to-date test relies on.
            List<string> lsLines = new List<string> { "[FullApplication]", "Version=1.0.0.0", "[STIncSequenceUpdta]", "CehckNewSafeDB=" + arEntries.Length / 3 };
            for (int i = 0; i < arEntries.Length; i += 3)
            {
                // Entry keys are numbered from 1. The third string of the array (i = 3) makes n =
                // 2.
                int n = i / 3 + 1;
                lsLines.Add("SP_str_VirusDBVersion" + n + "=" + arEntries[i]);
                lsLines.Add("SP_str_UselUpdateURL" + n + "=" + SERVER + "update/" + arEntries[i + 1]);
                // The size is read from the archive already in the update folder, so Publish must
                // run before WriteIni.
                lsLines.Add("SP_str_UpdateFilesize" + n + "=" + new FileInfo(Path.Combine(m_Root, "update", arEntries[i + 1])).Length);
                lsLines.Add("SP_str_UselUpdateSHA" + n + "=" + arEntries[i + 2]);
            }
            File.WriteAllLines(Path.Combine(m_Root, "update", "toolupdtdetails.ini"), lsLines);
        }

        private string MakeIncrementalUpdate(string sName)
        {
            string sDir = Directory.CreateDirectory(Path.Combine(m_Root, "build")).FullName;
            // The incremental database is version 2 and adds hash 0xAABB under key 7.
            MakeDb(Path.Combine(sDir, sName + ".dbf"), 2, 0xAABB);
            return Publish(Path.Combine(sDir, sName + ".dbf"), sName + ".zip");
        }

        [Fact]
        public void CheckForUpdateFindsNewerDefinitionsOnTheServer()
        {
            string sSha = MakeIncrementalUpdate("inc2");
            WriteIni("2", "inc2.zip", sSha);
            m_Server.Start();
            cUpdator oUpdator = new cUpdator();

            // The constructor's version-1 database is what the updater compares the server's
            // version 2 against.
            Assert.Equal(1u, cGlobal.DATABASE_VERSION);
            // Called with false, as frmMain's worker calls it.
            Assert.Equal(cEnums.eUpdateStatus.NewUpdateAvailable, oUpdator.CheckForUpdate(false));
            cUpdateDetails oUpdate = Assert.Single(oUpdator.LsUpdates);
            // An entry from the numbered incremental section is expected to become an
            // Inc_Merged_Database update.
            Assert.Equal((int)cEnums.eUpdateType.Inc_Merged_Database, oUpdate.UpdateType);
            Assert.Equal(2, oUpdate.UpdateVersion);
            Assert.Equal("inc2.zip", oUpdate.UpdateName);
            Assert.Equal(sSha, oUpdate.UpdateSha1);
        }

        [Fact]
        public void CheckForUpdateReportsUpToDateWhenTheServerListsNoUpdate()
        {
            WriteIni();
            m_Server.Start();
            cUpdator oUpdator = new cUpdator();
            bool? bSuccess = null;
            // The handler's third argument is the success flag, kept so the test can check it
            // after the call.
            oUpdator.oShowUpdateFinishedEvent += (s, b, bOk) => bSuccess = bOk;

            Assert.Equal(cEnums.eUpdateStatus.UptoDate, oUpdator.CheckForUpdate());
            Assert.Empty(oUpdator.LsUpdates);
            Assert.True(bSuccess);
        }

        [Fact]
        public void CheckForUpdateReportsAConnectionErrorWhenTheServerIsDown()
        {
            cUpdator oUpdator = new cUpdator();
            bool? bSuccess = null;
            oUpdator.oShowUpdateFinishedEvent += (s, b, bOk) => bSuccess = bOk;

            Assert.Equal(cEnums.eUpdateStatus.ConnectionError, oUpdator.CheckForUpdate());
            Assert.False(bSuccess);
        }

        [Fact]
        public void StartDownloadUpdatesDownloadsChecksAndMergesTheUpdate()
        {
            // Two updates, both downloaded into one folder: the first install must not delete the second.
            string sDir3 = Directory.CreateDirectory(Path.Combine(m_Root, "build3")).FullName;
            MakeDb(Path.Combine(sDir3, "inc3.dbf"), 3, 0xCCDD);
            // Arguments are evaluated left to right before WriteIni runs, so both archives exist
            // when their sizes are read.
            WriteIni("2", "inc2.zip", MakeIncrementalUpdate("inc2"), "3", "inc3.zip", Publish(Path.Combine(sDir3, "inc3.dbf"), "inc3.zip"));
            m_Server.Start();
            cUpdator oUpdator = new cUpdator();
            Assert.Equal(cEnums.eUpdateStatus.NewUpdateAvailable, oUpdator.CheckForUpdate());

            Assert.True(oUpdator.StartDownloadUpdates());

            cSQliteFunction oDb = new cSQliteFunction();
            oDb.CreateConnection(cGlobal.DatabasePath, Path.GetFileName(m_DbFile), false, false);
            // One row each from the live version-1 database and the two updates: the merge appends
            // rows and does not replace the table.
            Assert.Equal(new[] { "spy1", "spy2", "spy3" }, oDb.SelectData("SELECT VALUE FROM SpywareMaster ORDER BY ID").Tables[0].Rows.Cast<System.Data.DataRow>().Select(r => r[0].ToString()));
            byte[] arHashes = (byte[])oDb.SelectData("SELECT VALUE FROM FileSignature WHERE KEYVALUE = 7").Tables[0].Rows[0][0];
            // Key 7's hash blob is decoded back into 64-bit values: the live 0x11, then 0xAABB and
            // 0xCCDD in update order.
            Assert.Equal(new ulong[] { 0x11, 0xAABB, 0xCCDD }, cUpdateInstall.ByteArrayToList(arHashes));
            // The archive and what it held are removed with the download folder.
            Assert.False(File.Exists(oUpdator.LsUpdates[0].LocalDownloadPath));
        }

        [Fact]
        public void UpdateAddsAPeSignatureThatTheNextScanReports()
        {
            // A PE file in a folder; the database also holds the other tables the file scan reads.
            string sDir = Directory.CreateDirectory(Path.Combine(m_Root, "scan")).FullName, sPe = Path.Combine(sDir, "tool.exe");
            // The PE's payload is 300 bytes of 0x55 followed by "entry". ScanDllTests.MakePe
            // places it in the file that the signature below is computed from.
            byte[] arPe = ScanDllTests.MakePe(new string('\x55', 300) + "entry");
            File.WriteAllBytes(sPe, arPe);
            // The file scan also reads the Md5, FilePaths and Folders tables, so each gets a row
            // under key 0.
            foreach (cEnums.eDbType eType in new[] { cEnums.eDbType.Md5, cEnums.eDbType.FilePaths, cEnums.eDbType.Folders })
                ScanEngineTests.AddSignature(m_DbFile, eType, 0);
            // Before the update, no signature matches the file, so the scan reports nothing.
            Assert.Empty(ScanEngineTests.Scan(new cScanEngine(), sDir));
            // The update lists the file's PE signature under a new spyware id.
            string sDbf = Path.Combine(Directory.CreateDirectory(Path.Combine(m_Root, "build")).FullName, "inc2.dbf");
            MakeDb(sDbf, 2, 0xAABB);
            // CRC-64 with seed 0 over the 256 bytes that start at file offset 0x200, stored under
            // a new key 8.
            ScanEngineTests.AddSignature(sDbf, cEnums.eDbType.FileSignature, 8, ScanDll.Crc64.Compute(0, arPe.Skip(0x200).Take(256).ToArray()));
            WriteIni("2", "inc2.zip", Publish(sDbf, "inc2.zip"));
            m_Server.Start();
            cUpdator oUpdator = new cUpdator();
            Assert.Equal(cEnums.eUpdateStatus.NewUpdateAvailable, oUpdator.CheckForUpdate());
            Assert.True(oUpdator.StartDownloadUpdates());

            // The one finding after the update carries the file's path in lower case.
            Assert.Equal(sPe.ToLower(), Assert.Single(ScanEngineTests.Scan(new cScanEngine(), sDir)).Value_1);
        }

        [Fact]
        public void CompleteDatabaseUpdateRaisesTheDatabaseVersion()
        {
            // A full database is the one download whose install changes tblDbVersion: it replaces the file.
            string sDir = Directory.CreateDirectory(Path.Combine(m_Root, "build")).FullName;
            // Named like the live database and versioned 5, so installing it replaces the whole
            // file along with its tblDbVersion row.
            MakeDb(Path.Combine(sDir, Path.GetFileName(m_DbFile)), 5, 0xCC);
            string sSha = Publish(Path.Combine(sDir, Path.GetFileName(m_DbFile)), "full5.zip");
            // A full update uses the [STUseMergeUpdation] section, with FULDBVersion and
            // unnumbered keys.
            File.WriteAllLines(Path.Combine(m_Root, "update", "toolupdtdetails.ini"), new[] { "[STUseMergeUpdation]", "CehckNewSafeDB=1",
                "FULDBVersion=5", "SP_str_VirusDBVersion=5", "SP_str_UselUpdateURL=" + SERVER + "update/full5.zip", "SP_str_UpdateFilesize=1", "SP_str_UselUpdateSHA=" + sSha });
            m_Server.Start();
            cUpdator oUpdator = new cUpdator();
            Assert.Equal(cEnums.eUpdateStatus.NewUpdateAvailable, oUpdator.CheckForUpdate());

            Assert.True(oUpdator.StartDownloadUpdates());

            // The globals take the version and date from the replaced file's tblDbVersion.
            Assert.Equal(5u, cGlobal.DATABASE_VERSION);
            Assert.Equal("2024-01-05", cGlobal.DATABASE_DATE);
        }

        [Fact]
        public void StartDownloadUpdatesRefusesAFileWhoseSha1IsWrong()
        {
            MakeIncrementalUpdate("inc2");
            WriteIni("2", "inc2.zip", new string('0', 40));
            m_Server.Start();
            cUpdator oUpdator = new cUpdator();
            Assert.Equal(cEnums.eUpdateStatus.NewUpdateAvailable, oUpdator.CheckForUpdate());

            // The download is refused because its hash does not match the SHA-1 listed in the INI.
            Assert.False(oUpdator.StartDownloadUpdates());

            cSQliteFunction oDb = new cSQliteFunction();
            oDb.CreateConnection(cGlobal.DatabasePath, Path.GetFileName(m_DbFile), false, false);
            // After the refusal the live database still holds only the version-1 row, and the
            // version global is unchanged.
            Assert.Equal(1u, oDb.getCount("SpywareMaster", "ID"));
            Assert.Equal(1u, cGlobal.DATABASE_VERSION);
        }

        [Fact]
        public void CheckUtilityKitReadsTheCatalogueIntoTheUtilityList()
        {
            // The utilities catalogue is served from this folder, next to the update folder.
            Directory.CreateDirectory(Path.Combine(m_Root, "utilities"));
            File.WriteAllBytes(Path.Combine(m_Root, "utilities", "tool.png"), new byte[] { 1, 2, 3 });
            // The catalogue lists one product. Its image URL points at tool.png, which the server
            // serves.
            File.WriteAllLines(Path.Combine(m_Root, "utilities", "utilitiesdetails.ini"), new[] { "[COUNT_PRODUCT]", "COUNT=1",
                "[INFORMATION_1]", "NAME=Tool", "IMAGE_PATH=" + SERVER + "utilities/tool.png", "URL=" + SERVER + "utilities/tool.exe", "TITLE_EN=Tool title" });
            m_Server.Start();

            Assert.True(new cUpdator().Check_Utility_kit());

            cUtilitiesDetails oTool = Assert.Single(cGlobal.dicUtilities).Value;
            Assert.Equal("Tool", oTool.ProductName);
            // The image's bytes are downloaded and stored as Base64, so { 1, 2, 3 } comes back as
            // its Base64 text.
            Assert.Equal(Convert.ToBase64String(new byte[] { 1, 2, 3 }), oTool.Base64String);
            Assert.Equal(SERVER + "utilities/tool.exe", oTool.DownloadURL);
            Assert.Equal("Tool title", oTool.ProductTitle);
            Assert.False(oTool.IsInstalled);
        }
    }
}
