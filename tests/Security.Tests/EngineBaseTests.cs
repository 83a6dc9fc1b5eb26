/*
 * Checks the engine's helper classes one at a time: cSQliteFunction against a throwaway database,
 * the INI readers and writers, cXceedZip archives, CUtils binary reading, the path rewriting of
 * both file cache managers and the installed-programs list. xUnit builds a new instance for each
 * test, so each test gets its own temp folder from m_Dir, made in the constructor and deleted with
 * its contents in Dispose. The registry test writes under the machine hive and removes its key in
 * a finally block.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using ScanEngine.Core;
using ScanEngine.Data;
using ScanEngine.Utils;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// The rules the engine's jobs rest on: the SQLite helper, INI files, zip archives, path
    /// normalisation and the installed-programs list.
    /// </summary>
    public class EngineBaseTests : IDisposable
    {
        private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "sec-base-" + Guid.NewGuid().ToString("N"));

        public EngineBaseTests()
        {
            Directory.CreateDirectory(m_Dir);
        }

        public void Dispose()
        {
            Directory.Delete(m_Dir, true);
        }

        [Fact]
        public void SQliteFunctionCreatesInsertsSelectsAndDeletes()
        {
            cSQliteFunction oSQL = new cSQliteFunction();
            // Each SQLite test opens t.db in its own folder, so its tables start out absent.
            oSQL.CreateConnection(m_Dir, "t.db", false, true);
            Assert.False(oSQL.doesTableExist("Items"));
            // SelectData also runs statements that return no rows, as this CREATE TABLE shows.
            oSQL.SelectData("CREATE TABLE Items (Name TEXT, Size INTEGER)");
            Assert.True(oSQL.doesTableExist("Items"));

            // One type code per column, cast to byte, in the same order as the column names and
            // values; values go in as strings and the code decides how each is bound, so "10" goes
            // into Size as a number.
            byte[] aTypes = { (byte)cSQliteFunction.DataType.String, (byte)cSQliteFunction.DataType.Number };
            Assert.Equal(1u, oSQL.insertData("Items", new[] { "Name", "Size" }, aTypes, new[] { "a.exe", "10" }));
            Assert.Equal(1u, oSQL.insertData("Items", new[] { "Name", "Size" }, aTypes, new[] { "b.exe", "20" }));
            Assert.Equal(2u, oSQL.getCount("Items", "Name"));

            // The clause names the parameter @Name while the name list holds Name without the
            // sign; the value is bound with the String type taken from aTypes[0].
            oSQL.deleteData("Items", "Name=@Name", new[] { "Name" }, new[] { aTypes[0] }, new[] { "a.exe" });
            var oRows = oSQL.SelectData("SELECT Name, Size FROM Items").Tables[0].Rows;
            Assert.Single(oRows);
            Assert.Equal("b.exe", oRows[0]["Name"]);
            Assert.Equal(20L, Convert.ToInt64(oRows[0]["Size"]));
        }

        [Fact]
        public void SQliteFunctionReadsMaxAndTimeAndBindsDates()
        {
            cSQliteFunction oSQL = new cSQliteFunction();
            oSQL.CreateConnection(m_Dir, "t.db", false, true);
            oSQL.SelectData("CREATE TABLE Items (Id INTEGER, Seen TEXT)");
            byte[] aTypes = { (byte)cSQliteFunction.DataType.Number, (byte)cSQliteFunction.DataType.DateTime };
            Assert.Equal(1u, oSQL.insertData("Items", new[] { "Id", "Seen" }, aTypes, new[] { "150000", "2026-01-31 10:00:00" }));
            // With a single row, getSpywareMax over Id gives back that row's 150000 as an unsigned
            // number.
            Assert.Equal(150000u, oSQL.getSpywareMax("Items", "Id"));
            // The lookup binds the same string with the same DateTime type, so finding the row
            // shows that insert and select bind dates alike.
            Assert.Single(oSQL.SelectData("SELECT Id FROM Items", "Seen = @Seen", new[] { "Seen" }, new[] { aTypes[1] }, new[] { "2026-01-31 10:00:00" }).Tables[0].Rows);
            Assert.InRange(oSQL.getDateTime(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            Assert.InRange(oSQL.getDateTime(1), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void DataSetUpdateAfterAFailedOneIsWritten()
        {
            cSQliteFunction oSQL = new cSQliteFunction();
            oSQL.CreateConnection(m_Dir, "t.db", false, true);
            // UNIQUE makes the second a.exe row break the first batch.
            oSQL.SelectData("CREATE TABLE Items (Name TEXT UNIQUE)");
            // The data set methods are given a connection built from the helper's own connection
            // string, so they reach the same t.db.
            oSQL.oConnection = new System.Data.SQLite.SQLiteConnection(oSQL.DatabaseConnectionString);
            oSQL.FillBlankDataSet("SELECT * FROM Items");
            oSQL.oDsUpdate.Tables[0].Rows.Add("a.exe");
            oSQL.oDsUpdate.Tables[0].Rows.Add("a.exe");
            Assert.False(oSQL.UpdateViaDataSet());

            // The second batch is built on a fresh fill, and the count of one afterwards holds
            // that the rejected batch left none of its rows in the table.
            oSQL.FillBlankDataSet("SELECT * FROM Items");
            oSQL.oDsUpdate.Tables[0].Rows.Add("b.exe");
            Assert.True(oSQL.UpdateViaDataSet());
            Assert.Equal(1u, oSQL.getCount("Items", "Name"));
        }

        [Fact]
        public void IniValuesAreWrittenAndReadBack()
        {
            string sIni = Path.Combine(m_Dir, "t.ini");
            cWin32APIs.IniWriteValue("Update", "Version", "1.2.3", sIni);
            // The value holds its own equals sign, so reading it back checks that the value is not
            // cut at that sign.
            cWin32APIs.IniWriteValue("Update", "Url", "http://127.0.0.1/a=b", sIni);
            Assert.Equal("1.2.3", cWin32APIs.IniReadValue("Update", "Version", sIni));
            Assert.True(cWin32APIs.IniKeyExists("Update", "Url", sIni));
            Assert.False(cWin32APIs.IniKeyExists("Update", "Size", sIni));

            cIniFile oIni = new cIniFile(sIni);
            Assert.Contains("Update", oIni.GetSectionNames());
            Assert.Equal("http://127.0.0.1/a=b", oIni.GetSectionValues("Update")["Url"]);
            string sValue;
            cReadINI oReader = new cReadINI();
            oReader.FileName = sIni;
            Assert.True(oReader.GetValue("Update", "Version", out sValue));
            Assert.Equal("1.2.3", sValue);
            Assert.False(oReader.GetValue("Update", "Size", out sValue));
        }

        [Fact]
        public void XceedZipArchivesAFolderAndExtractsItBack()
        {
            string sSource = Path.Combine(m_Dir, "src");
            Directory.CreateDirectory(Path.Combine(sSource, "sub"));
            File.WriteAllText(Path.Combine(sSource, "a.txt"), "alpha");
            File.WriteAllText(Path.Combine(sSource, "sub", "b.txt"), "beta");
            string sZip = Path.Combine(m_Dir, "q.zip");

            cXceedZip oZip = new cXceedZip();
            // The tree has a file at the top and one in a subfolder, so the extract below checks
            // that relative folders are kept.
            Assert.True(oZip.CreateArchive(sZip, sSource));
            string sDest = Path.Combine(m_Dir, "dest");
            Directory.CreateDirectory(sDest);
            Assert.True(oZip.ExtractArchive(sZip, sDest, string.Empty, string.Empty));
            Assert.Equal("alpha", File.ReadAllText(Path.Combine(sDest, "a.txt")));
            Assert.Equal("beta", File.ReadAllText(Path.Combine(sDest, "sub", "b.txt")));
        }

        [Fact]
        public void XceedZipExtractOfANonZipFileFails()
        {
            string sZip = Path.Combine(m_Dir, "bad.zip"), sDest = Directory.CreateDirectory(Path.Combine(m_Dir, "dest")).FullName;
            // Plain text under a .zip name, so ExtractArchive must report failure rather than
            // throw.
            File.WriteAllText(sZip, "this is not a zip archive");
            Assert.False(new cXceedZip().ExtractArchive(sZip, sDest, string.Empty, string.Empty));
        }

        [Fact]
        public void ReadFromFileAsBinarySkipsTheHeaderWithoutTrailingZeros()
        {
            string sFile = Path.Combine(m_Dir, "b.reg");
            File.WriteAllBytes(sFile, Enumerable.Range(1, 100).Select(i => (byte)i).ToArray());
            byte[] arData = new CUtils().ReadFromFileAsBinary(sFile, true);
            // The file holds bytes 1 to 100, so each value is its position plus one: 22 bytes come
            // back, from 79 to 100, meaning the first 78 are dropped and the tail is kept whole.
            Assert.Equal(22, arData.Length);
            Assert.Equal(79, arData[0]);
            Assert.Equal(100, arData[21]);
        }

        [Fact]
        public void FileCacheManagerReplacesTheTempFolderWithItsToken()
        {
            string sPath = Path.Combine(Path.GetFullPath(Path.GetTempPath()), "x.exe");
            new cFileCacheManager().ValidateFilePath(ref sPath);
            Assert.StartsWith("%TEMP%", sPath);
            // The placeholder form keeps the separator after the folder.
            Assert.EndsWith("\\TEMP\\x.exe", new cFileCacheManager().CheckForEnvVars(Path.Combine(Path.GetTempPath(), "x.exe")));
            // ReplaceConstants lower-cases the path and turns the forward slash into a backslash:
            // C:\Windows/odbcconf.exe becomes c:\windows\odbcconf.exe.
            Assert.Equal(@"c:\windows\odbcconf.exe", new cFileCacheManagerNew().ReplaceConstants(@"C:\Windows/odbcconf.exe"));
        }

        [Fact]
        public void InstalledAppDetailsReadsUninstallEntries()
        {
            // A GUID suffix gives the entry a name no installed program uses, and the finally
            // block removes it whatever the assertion does.
            string sKey = @"Software\Microsoft\Windows\CurrentVersion\Uninstall\SecTest" + Guid.NewGuid().ToString("N");
            using (RegistryKey oKey = Registry.LocalMachine.CreateSubKey(sKey))
            {
                oKey.SetValue("DisplayName", "Sample Tool 2019");
                oKey.SetValue("DisplayVersion", "4.1");
            }
            try
            {
                // DisplayName "Sample Tool 2019" is expected back as "Sample Tool", with only
                // surrounding spaces allowed, so the list drops the trailing year from the name.
                Assert.Contains(new cInstalledAppDetails().GetInstalledProducts(), p => p.Name.Trim() == "Sample Tool");
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(sKey);
            }
        }
    }
}
