/*
 * Drives cStartupManager against real startup locations: Run and RunOnce registry values,
 * shortcuts and plain files in the all-users StartUp folder under HOME, and logon tasks in the
 * scheduler's root folder. Every item is named after m_Id, a per-instance name, so Find can pick a
 * test's own entries out of everything listed, and Dispose can remove whatever a test left behind,
 * including disabled backups in the registry and the backups folder. Each test creates entries
 * with SetRunValue, MakeShortcut or MakeLogonTask, then lists, disables, enables or removes them
 * through a manager and lists again to check.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Win32;
using Microsoft.Win32.TaskScheduler;
using ScanEngine.StartupManager;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// The startup manager as ucStartupManager and frmAddStartupProgram drive it: the list, add,
    /// disable/enable and remove, on Run values (HKCU), all-users startup-folder shortcuts and files,
    /// and logon tasks (the Task Scheduler stand-in) that each test makes and removes.
    /// </summary>
    public class StartupManagerTests : IDisposable
    {
        private const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";
        private const string RunOnceKey = @"Software\Microsoft\Windows\CurrentVersion\RunOnce";

        /// <summary>
        /// "N" formats the GUID as lower-case hex, so the name is all lower case; it names the Run
        /// value, the task, the shortcut and the temp folder.
        /// </summary>
        internal readonly string m_Id = "smt" + Guid.NewGuid().ToString("N").Substring(0, 10);
        internal readonly string m_Dir;
        internal readonly string m_Exe;
        private readonly string m_AllStartup;
        private readonly string m_AllBackups;

        public StartupManagerTests()
        {
            // Commands are kept lower case, so the target lives on a lower-case path. It is a copy of
            // ASP.exe, whose version resource gives the publisher.
            m_Dir = Path.Combine(Path.GetTempPath(), m_Id);
            // A real executable file is needed: the listing marks a command whose file is missing
            // as invalid.
            m_Exe = Path.Combine(m_Dir, "app.exe");
            Directory.CreateDirectory(m_Dir);
            // The assembly that holds cStartupManager carries the version resource whose publisher
            // the list shows.
            File.Copy(typeof(cStartupManager).Assembly.Location, m_Exe);

            // The all-users startup folder (CSIDL 24 from the shell stand-in) and its backup folder.
            m_AllStartup = Path.Combine(Environment.GetEnvironmentVariable("HOME"), ".wine/drive_c/ProgramData/Microsoft/Windows/Start Menu/Programs/StartUp");
            // Disabled shortcuts and files are moved here; cleanup must look in it too.
            m_AllBackups = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), cSMGlobal.sBackupsStartupFilesPath);
            Directory.CreateDirectory(m_AllStartup);
        }

        public void Dispose()
        {
            // Both hives are cleared, since tests add values for the current user and for all
            // users; false stops a missing value from throwing.
            foreach (string sKey in new[] { RunKey, RunOnceKey })
            {
                using (RegistryKey oKey = Registry.CurrentUser.OpenSubKey(sKey, true))
                {
                    oKey?.DeleteValue(m_Id, false);
                }
                using (RegistryKey oKey = Registry.LocalMachine.OpenSubKey(sKey, true))
                {
                    oKey?.DeleteValue(m_Id, false);
                }
            }
            using (RegistryKey oKey = Registry.CurrentUser.OpenSubKey(cSMGlobal.sRegistryPath, true))
            {
                // Each backup subkey that holds a value named m_Id was created when a test
                // disabled its Run value, and the whole subkey is deleted.
                foreach (string sGuid in oKey?.GetSubKeyNames() ?? new string[0])
                {
                    // The inner key is closed before its tree is deleted.
                    using (RegistryKey oBackup = oKey.OpenSubKey(sGuid))
                    {
                        if (oBackup.GetValue(m_Id) == null)
                            continue;
                    }
                    oKey.DeleteSubKeyTree(sGuid);
                }
            }
            using (TaskService oService = new TaskService())
            {
                // Checked first, so cleanup does not fail for tests that made no task.
                if (oService.GetTask(m_Id) != null)
                    oService.RootFolder.DeleteTask(m_Id);
            }
            foreach (string sLink in new[] { Path.Combine(m_AllStartup, m_Id + ".lnk"), Path.Combine(m_AllBackups, m_Id + ".lnk") })
            {
                // File.Delete does nothing when the file is absent, so both the live link and its
                // backup can be removed without checks.
                File.Delete(sLink);
            }
            Directory.Delete(m_Dir, true);
        }

        [Fact]
        public void ListShowsRunValueShortcutAndTaskWithNameCommandLocationAndStatus()
        {
            // A quoted path with an argument: the listing must keep the full command and still
            // extract the bare file path.
            SetRunValue("\"" + m_Exe + "\" /min");
            MakeShortcut();
            MakeLogonTask();

            var lstItems = new cStartupManager().GetStatupInfo();

            var oRun = lstItems.Single(x => x.Item == m_Id && x.ScheduleLocation == cSMGlobal.eScheduleLocation.Registry);
            Assert.Equal("\"" + m_Exe + "\" /min", oRun.Command);
            Assert.Equal(m_Exe, oRun.FilePath);
            // Mono's registry gives key names in lower case.
            Assert.Equal(@"HKEY_CURRENT_USER\" + RunKey, oRun.SchedulePath, true);
            Assert.Equal(cSMGlobal.HKEY_CURRENT_USER, oRun.RegistryHive);
            Assert.Equal(cSMGlobal.eCurrentStatus.Enabled, oRun.Status);
            Assert.False(oRun.InvalidPath);
            // Taken from the version resource of the copied executable.
            Assert.Equal("Security", oRun.Publisher);

            // A startup-folder item is named by its file name, extension included.
            var oLink = lstItems.Single(x => x.Item == m_Id + ".lnk");
            Assert.Equal(cSMGlobal.eScheduleLocation.Path, oLink.ScheduleLocation);
            // The link's target is read from the file MakeShortcut wrote, so the command equals
            // m_Exe.
            Assert.Equal(m_Exe, oLink.Command);
            Assert.Equal(m_AllStartup, oLink.SchedulePath);
            Assert.Equal(cSMGlobal.eCurrentStatus.Enabled, oLink.Status);

            var oTask = lstItems.Single(x => x.Item == m_Id && x.ScheduleLocation == cSMGlobal.eScheduleLocation.TaskScheduler);
            // A task's command is its action path and arguments joined by one space, without
            // quotes.
            Assert.Equal(m_Exe + " /min", oTask.Command);
            Assert.Equal(m_Exe, oTask.FilePath);
            // A task's location is its scheduler path: root folder, then the task name.
            Assert.Equal("\\" + m_Id, oTask.SchedulePath);
            Assert.Equal(cSMGlobal.eCurrentStatus.Enabled, oTask.Status);
        }

        [Fact]
        public void ValueWithMissingFileIsListedAsInvalidAndCannotBeDisabled()
        {
            SetRunValue(Path.Combine(m_Dir, "gone.exe"));
            cStartupManager oManager = new cStartupManager();

            var oRun = Find(oManager, cSMGlobal.eScheduleLocation.Registry);
            Assert.True(oRun.InvalidPath);
            // A missing file makes DisableItem fail, and the value stays listed and enabled.
            Assert.Equal(cSMGlobal.eResult.FAIL, oManager.DisableItem(oRun));
            Assert.Equal(m_Id, Find(new cStartupManager(), cSMGlobal.eScheduleLocation.Registry).Item);
        }

        [Fact]
        public void AddForCurrentUserMakesLogonTaskForRunAndValueForRunOnce()
        {
            // The OS major version is 6 or more here, so Run makes a logon task.
            cStartupManager oManager = new cStartupManager();
            // For the current user, Run becomes a logon task, while RunOnce stays a registry
            // value.
            oManager.AddInStartupList(m_Id, m_Exe, "", cSMGlobal.eUserType.CurrentUser, cSMGlobal.eStartType.Run);
            oManager.AddInStartupList(m_Id, m_Exe, "", cSMGlobal.eUserType.CurrentUser, cSMGlobal.eStartType.RunOnce);

            var lstItems = oManager.GetStatupInfo().Where(x => x.Item == m_Id).ToList();
            Assert.Equal(cSMGlobal.eCurrentStatus.Enabled, lstItems.Single(x => x.ScheduleLocation == cSMGlobal.eScheduleLocation.TaskScheduler).Status);
            Assert.Equal(@"HKEY_CURRENT_USER\" + RunOnceKey, lstItems.Single(x => x.ScheduleLocation == cSMGlobal.eScheduleLocation.Registry).SchedulePath, true);
        }

        [Fact]
        public void AddForAllUsersRunOnceWritesMachineValueThatIsRemoved()
        {
            cStartupManager oManager = new cStartupManager();
            // For all users, RunOnce is written under HKEY_LOCAL_MACHINE, and Dispose removes it
            // there too.
            oManager.AddInStartupList(m_Id, m_Exe, "", cSMGlobal.eUserType.AllUsers, cSMGlobal.eStartType.RunOnce);

            var oRun = Find(oManager, cSMGlobal.eScheduleLocation.Registry);
            Assert.Equal(@"HKEY_LOCAL_MACHINE\" + RunOnceKey, oRun.SchedulePath, true);
            Assert.Equal(cSMGlobal.HKEY_LOCAL_MACHINE, oRun.RegistryHive);
            // RemoveItem deletes the machine value itself; the listing no longer finds it.
            Assert.True(oManager.RemoveItem(oRun));
            Assert.Null(Find(oManager, cSMGlobal.eScheduleLocation.Registry));
        }

        [Fact]
        public void AddOfExistingNameAsksAndLeavesValue()
        {
            bool bAsked = false;
            cStartupManager oManager = new cStartupManager();
            oManager.AddInStartupList(m_Id, m_Exe, "", cSMGlobal.eUserType.CurrentUser, cSMGlobal.eStartType.RunOnce);
            // Only records that the handler ran for this name; it leaves bAction as the manager
            // passed it, and the existing value is kept.
            oManager.ItemExists += (object sender, string strItem, ref bool bAction) => bAsked = strItem == m_Id;
            // A second add under the same name with another target raises ItemExists instead of
            // overwriting.
            oManager.AddInStartupList(m_Id, Path.Combine(m_Dir, "other.exe"), "", cSMGlobal.eUserType.CurrentUser, cSMGlobal.eStartType.RunOnce);

            Assert.True(bAsked);
            Assert.Equal(m_Exe, Find(oManager, cSMGlobal.eScheduleLocation.Registry).Command);
        }

        [Fact]
        public void RunValueIsDisabledToBackupEnabledBackAndRemoved()
        {
            SetRunValue(m_Exe);
            cStartupManager oManager = new cStartupManager();

            Assert.Equal(cSMGlobal.eResult.SUCCESS, oManager.DisableItem(Find(oManager, cSMGlobal.eScheduleLocation.Registry)));
            // Disabling removes the Run value but keeps it listed, through its backup, as
            // Disabled.
            Assert.Null(GetRunValue());
            var oDisabled = Find(oManager, cSMGlobal.eScheduleLocation.Registry);
            Assert.Equal(cSMGlobal.eCurrentStatus.Disabled, oDisabled.Status);
            // The key it returns to, kept lower case: hive name and key path.
            Assert.Equal(@"hkey_current_user\" + RunKey.ToLower(), oDisabled.RestoredPath);

            // Enabling writes the command back under RestoredPath and removes it from the backup
            // list.
            Assert.Equal(cSMGlobal.eResult.SUCCESS, oManager.EnableItem(oDisabled));
            Assert.Equal(m_Exe, GetRunValue());
            var oEnabled = Find(oManager, cSMGlobal.eScheduleLocation.Registry);
            Assert.Equal(cSMGlobal.eCurrentStatus.Enabled, oEnabled.Status);

            Assert.True(oManager.RemoveItem(oEnabled));
            Assert.Null(GetRunValue());
            Assert.Null(Find(oManager, cSMGlobal.eScheduleLocation.Registry));
        }

        [Fact]
        public void RunValueWhoseKeyIsGoneStaysDisabledInItsBackup()
        {
            SetRunValue(m_Exe);
            cStartupManager oManager = new cStartupManager();
            oManager.DisableItem(Find(oManager, cSMGlobal.eScheduleLocation.Registry));
            var oDisabled = Find(oManager, cSMGlobal.eScheduleLocation.Registry);
            // Points the item at a key that does not exist, so enabling has nowhere to write it
            // back.
            oDisabled.RestoredPath = @"hkey_current_user\software\" + m_Id;

            // Enabling fails, and the backup still lists the item as disabled.
            Assert.Equal(cSMGlobal.eResult.FAIL, oManager.EnableItem(oDisabled));
            Assert.Equal(cSMGlobal.eCurrentStatus.Disabled, Find(oManager, cSMGlobal.eScheduleLocation.Registry).Status);
        }

        [Fact]
        public void RemoveOfDisabledRunValueDeletesItsBackup()
        {
            SetRunValue(m_Exe);
            cStartupManager oManager = new cStartupManager();
            oManager.DisableItem(Find(oManager, cSMGlobal.eScheduleLocation.Registry));

            // Removing a disabled item deletes its backup, so nothing is listed and no Run value
            // comes back.
            Assert.True(oManager.RemoveItem(Find(oManager, cSMGlobal.eScheduleLocation.Registry)));
            Assert.Null(Find(oManager, cSMGlobal.eScheduleLocation.Registry));
            Assert.Null(GetRunValue());
        }

        [Fact]
        public void StartupShortcutIsMovedToBackupsAndBackAndRemoved()
        {
            string sLink = MakeShortcut();
            string sBackup = Path.Combine(m_AllBackups, m_Id + ".lnk");
            cStartupManager oManager = new cStartupManager();

            // Disabling a startup-folder item moves its file into the backups folder.
            Assert.Equal(cSMGlobal.eResult.SUCCESS, oManager.DisableItem(Find(oManager, cSMGlobal.eScheduleLocation.Path)));
            Assert.False(File.Exists(sLink));
            Assert.True(File.Exists(sBackup));
            var oDisabled = Find(oManager, cSMGlobal.eScheduleLocation.Path);
            Assert.Equal(cSMGlobal.eCurrentStatus.Disabled, oDisabled.Status);

            // Enabling moves the file back and leaves no copy in backups.
            Assert.Equal(cSMGlobal.eResult.SUCCESS, oManager.EnableItem(oDisabled));
            Assert.True(File.Exists(sLink));
            Assert.False(File.Exists(sBackup));

            Assert.True(oManager.RemoveItem(Find(oManager, cSMGlobal.eScheduleLocation.Path)));
            Assert.False(File.Exists(sLink));
        }

        [Fact]
        public void DisablingAShortcutMovesThatFileAloneWhenAnotherNameHoldsIt()
        {
            // A second link with the same target but another name; Find skips it because its name
            // does not start with m_Id.
            string sLink = MakeShortcut(), sOther = Path.Combine(m_AllStartup, "old" + m_Id + ".lnk");
            File.Copy(sLink, sOther);
            try
            {
                cStartupManager oManager = new cStartupManager();
                // The item is found by name, so only the file with that name is moved.
                Assert.Equal(cSMGlobal.eResult.SUCCESS, oManager.DisableItem(Find(oManager, cSMGlobal.eScheduleLocation.Path)));
                Assert.True(File.Exists(Path.Combine(m_AllBackups, m_Id + ".lnk")));
                Assert.True(File.Exists(sOther));
            }
            finally
            {
                // The other link, and a backup of it should it have been moved, are removed here
                // because Dispose only knows m_Id's names.
                File.Delete(sOther);
                File.Delete(Path.Combine(m_AllBackups, "old" + m_Id + ".lnk"));
            }
        }

        [Fact]
        public void RunningStartupFileIsKeptAndNotDisabledWhenTheUserDeclines()
        {
            string sFile = Path.Combine(m_AllStartup, m_Id);
            // A real executable placed in the startup folder under the bare m_Id, with no
            // extension.
            File.Copy("/bin/sleep", sFile);
            // Started directly, without the shell, and made to run for 60 seconds so it is running
            // when the manager checks.
            System.Diagnostics.Process oProcess = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(sFile, "60") { UseShellExecute = false });
            try
            {
                // The item as ucStartupManager passes it from its grid row (the listed command, the
                // lower-cased path, isn't found on a case-sensitive file system).
                cSMGlobal.STARTUP_PROGRAM oItem = new cSMGlobal.STARTUP_PROGRAM { Item = m_Id, SchedulePath = m_AllStartup, ScheduleLocation = cSMGlobal.eScheduleLocation.Path, Status = cSMGlobal.eCurrentStatus.Enabled };
                cStartupManager oManager = new cStartupManager();
                // Answers the running-program question with false, so disabling stops.
                oManager.ItemRunning += (object sender, string strItem, ref bool bAction) => bAction = false;
                // Declining makes DisableItem fail, and the file stays in the startup folder.
                Assert.Equal(cSMGlobal.eResult.FAIL, oManager.DisableItem(oItem));
                Assert.True(File.Exists(sFile));
            }
            finally
            {
                // The process is killed and awaited before its file is deleted, and any backup
                // copy is removed.
                oProcess.Kill();
                oProcess.WaitForExit();
                File.Delete(sFile);
                File.Delete(Path.Combine(m_AllBackups, m_Id));
            }
        }

        [Fact]
        public void LogonTaskIsDisabledEnabledAndRemoved()
        {
            MakeLogonTask();
            cStartupManager oManager = new cStartupManager();

            // Disabling a logon task keeps it in the scheduler, listed as Disabled, where enabling
            // can find it again.
            Assert.Equal(cSMGlobal.eResult.SUCCESS, oManager.DisableItem(Find(oManager, cSMGlobal.eScheduleLocation.TaskScheduler)));
            var oDisabled = Find(oManager, cSMGlobal.eScheduleLocation.TaskScheduler);
            Assert.Equal(cSMGlobal.eCurrentStatus.Disabled, oDisabled.Status);

            Assert.Equal(cSMGlobal.eResult.SUCCESS, oManager.EnableItem(oDisabled));
            var oEnabled = Find(oManager, cSMGlobal.eScheduleLocation.TaskScheduler);
            Assert.Equal(cSMGlobal.eCurrentStatus.Enabled, oEnabled.Status);

            // Removing deletes the task from the scheduler, so the listing no longer finds it.
            Assert.True(oManager.RemoveItem(oEnabled));
            Assert.Null(Find(oManager, cSMGlobal.eScheduleLocation.TaskScheduler));
        }

        private cSMGlobal.STARTUP_PROGRAM Find(cStartupManager oManager, cSMGlobal.eScheduleLocation eLocation)
        {
            // StartsWith matches both m_Id and m_Id + ".lnk". SingleOrDefault gives null when
            // nothing is listed at that location and throws when two items match.
            return oManager.GetStatupInfo().SingleOrDefault(x => x.Item.StartsWith(m_Id) && x.ScheduleLocation == eLocation);
        }

        internal void SetRunValue(string sCommand)
        {
            // CreateSubKey opens the Run key for writing, creating it when absent.
            using (RegistryKey oKey = Registry.CurrentUser.CreateSubKey(RunKey))
            {
                oKey.SetValue(m_Id, sCommand);
            }
        }

        internal string GetRunValue()
        {
            using (RegistryKey oKey = Registry.CurrentUser.OpenSubKey(RunKey))
            {
                // Null when the value is absent, which is how tests check that disabling or
                // removing deleted it.
                return (string)oKey.GetValue(m_Id);
            }
        }

        internal void MakeLogonTask()
        {
            using (TaskService oService = new TaskService())
            {
                TaskDefinition oTaskDef = oService.NewTask();
                // A logon trigger is the kind of task the manager lists as a startup item.
                oTaskDef.Triggers.Add(new LogonTrigger());
                // The path and "/min" are kept separate here; the listing joins them into the
                // command.
                oTaskDef.Actions.Add(new ExecAction(m_Exe, "/min", null));
                oService.RootFolder.RegisterTaskDefinition(m_Id, oTaskDef);
            }
        }

        /// <summary>
        /// A shell link whose link info holds the target as its local base path.
        /// </summary>
        internal string MakeShortcut()
        {
            string sLink = Path.Combine(m_AllStartup, m_Id + ".lnk");
            // Two trailing NULs end the target. With a 20-character ASCII path this is 22 bytes.
            byte[] aTarget = Encoding.Default.GetBytes(m_Exe + "\0\0");
            // The 0x4C-byte leading part, a 0x1C-byte block and the target; with a 22-byte target,
            // 76 + 28 + 22 = 126 bytes.
            byte[] aLink = new byte[0x4C + 0x1C + aTarget.Length];
            BitConverter.GetBytes(0x4C).CopyTo(aLink, 0);
            BitConverter.GetBytes(2).CopyTo(aLink, 0x14);
            // The block's length counts its 0x1C bytes plus the target: 28 + 22 = 50 in the
            // example.
            BitConverter.GetBytes(0x1C + aTarget.Length).CopyTo(aLink, 0x4C);
            BitConverter.GetBytes(0x1C).CopyTo(aLink, 0x4C + 4);
            BitConverter.GetBytes(1).CopyTo(aLink, 0x4C + 8);
            // Offsets inside the block are counted from its start at 0x4C, so 0x1C points at the
            // target copied below.
            BitConverter.GetBytes(0x1C).CopyTo(aLink, 0x4C + 0x10);
            // 0x1C plus the target length, minus 1, is the block's last byte: the second NUL.
            BitConverter.GetBytes(0x1C + aTarget.Length - 1).CopyTo(aLink, 0x4C + 0x18);
            aTarget.CopyTo(aLink, 0x4C + 0x1C);
            File.WriteAllBytes(sLink, aLink);
            return sLink;
        }
    }
}
