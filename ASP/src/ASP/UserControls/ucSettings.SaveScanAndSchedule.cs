/*
 * Copies the settings control's scan options into the shared cGlobal.DataManager and persists them
 * through cGlobal.oScanSettings. It also edits the scan engine's folder and file ignore list, and
 * mirrors the Windows Task Scheduler schedule into the single-row DBSP_Config table. The button
 * handlers validate the check boxes, radio buttons and drive list first, then either save or ask
 * the parent frmMain to open the scanner. SaveScheduleFromTaskScheduler relies on
 * DisplayPresentSchedules to find the product's task trigger, then rewrites the table row and
 * reloads the schedule view. Every method assumes Parent is a frmMain, and failures are written to
 * the log rather than rethrown.
 */
using ScanEngine;
using ScanEngine.Core;
using ScanEngine.Data;
using ScanEngine.Utils;
using Microsoft.Win32.TaskScheduler;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ASP.UserControls
{
  public partial class ucSettings : UserControl
  {
    /// <summary>
    /// Moves the current UI state into DataManager and saves it, so any handler can call it to
    /// persist the latest choices.
    /// </summary>
    public void SaveScanSettings()
    {
      try
      {
        // cbArchEx feeds ScanCookies and cbBootSec feeds ScanWindowsSettings, so the check box
        // names do not match the flags they set.
        cGlobal.DataManager.ScanFileSystem = this.cbFolders.Checked;
        cGlobal.DataManager.ScanMemory = this.cbMem.Checked;
        cGlobal.DataManager.ScanRegistry = this.cbReg.Checked;
        cGlobal.DataManager.ScanCookies = this.cbArchEx.Checked;
        cGlobal.DataManager.ScanWindowsSettings = this.cbBootSec.Checked;
        // If no radio button is selected, the final else falls back to DeepScan.
        if (this.rbAddCustomDrive.Checked)
          cGlobal.DataManager.ScanType = cEnums.eScanType.CustomScan;
        else if (this.rbNonCustomDrives.Checked)
          cGlobal.DataManager.ScanType = cEnums.eScanType.DeepScan;
        else if (this.rbQuickScan.Checked)
          cGlobal.DataManager.ScanType = cEnums.eScanType.QuickScan;
        else
          cGlobal.DataManager.ScanType = cEnums.eScanType.DeepScan;
        // Rebuilt from scratch on every save, so items unchecked or removed since the last save do
        // not linger.
        cGlobal.DataManager.CustomScanItems.Clear();
        int index1 = 0;
        while (index1 < this.clbDrives.Items.Count)
        {
          // Each drive list entry is stored as its text with 1 when checked and 0 when not. For
          // example, a list with C: checked and D: unchecked gives ("C:",1),("D:",0).
          cGlobal.DataManager.CustomScanItems.Add(new KeyValuePair<string, int>(this.clbDrives.Items[index1].ToString(), Convert.ToInt32(this.clbDrives.GetItemChecked(index1))));
          checked { ++index1; }
        }
        // Only a DeepScan also snapshots the same drive and checked pairs into SysDriveItems.
        // Other scan types leave that list as it was.
        if (cGlobal.DataManager.ScanType == cEnums.eScanType.DeepScan)
        {
          this.SysDriveItems.Clear();
          int index2 = 0;
          while (index2 < this.clbDrives.Items.Count)
          {
            this.SysDriveItems.Add(new KeyValuePair<string, int>(this.clbDrives.Items[index2].ToString(), Convert.ToInt32(this.clbDrives.GetItemChecked(index2))));
            checked { ++index2; }
          }
        }
        // Runs only after DataManager is fully updated, so the saved custom settings match the UI.
        cGlobal.oScanSettings.SaveCustomScanSettings();
      }
      catch (Exception ex)
      {
        this.oUtils.WriteToFile(string.Format("{0}.SaveScanSettings::{1}", (object) this, (object) ex.Message));
      }
    }

    /// <summary>
    /// Resets the UI to fixed quick scan defaults: every area except cbArchEx is turned on. It then
    /// stores those defaults, with an empty custom drive list.
    /// </summary>
    public void SaveQuickScanSettings()
    {
      try
      {
        this.cbFolders.Checked = true;
        this.cbMem.Checked = true;
        this.cbReg.Checked = true;
        this.cbBootSec.Checked = true;
        this.cbArchEx.Checked = false;
        cGlobal.DataManager.ScanFileSystem = this.cbFolders.Checked;
        cGlobal.DataManager.ScanMemory = this.cbMem.Checked;
        cGlobal.DataManager.ScanRegistry = this.cbReg.Checked;
        cGlobal.DataManager.ScanCookies = this.cbArchEx.Checked;
        cGlobal.DataManager.ScanWindowsSettings = this.cbBootSec.Checked;
        // The other radio buttons are cleared explicitly before rbQuickScan is selected, so the UI
        // and the stored ScanType agree.
        this.rbAddCustomDrive.Checked = false;
        this.rbNonCustomDrives.Checked = false;
        this.rbQuickScan.Checked = true;
        cGlobal.DataManager.ScanType = cEnums.eScanType.QuickScan;
        cGlobal.DataManager.CustomScanItems.Clear();
        cGlobal.oScanSettings.SaveCustomScanSettings();
      }
      catch (Exception ex)
      {
        this.oUtils.WriteToFile(string.Format("{0}.SaveQuickScanSettings::{1}", (object) this, (object) ex.Message));
      }
    }

    /// <summary>
    /// Apply saves only when at least one drive is checked. Otherwise it shows the
    /// invalid-selection message and leaves the stored settings unchanged.
    /// </summary>
    private void btnApply_Click(object sender, EventArgs e)
    {
      try
      {
        if (this.clbDrives.CheckedItems.Count == 0)
          cMessageBox.Show(this.oFrmMain, cResourceManager.LoadString("strSelectinValidScanType"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
        else
          this.SaveScanSettings();
      }
      catch (Exception ex)
      {
        this.oUtils.WriteToFile(string.Format("{0}.btnApply_Click::{1}", (object) this, (object) ex.Message));
      }
    }

    /// <summary>
    /// Saves before validating, so the settings are persisted even when the scan is then refused.
    /// </summary>
    private void btnScanNow_Click(object sender, EventArgs e)
    {
      try
      {
        this.SaveScanSettings();
        // A custom scan with every scan-area check box cleared has nothing to scan, so it is
        // rejected.
        if (this.rbAddCustomDrive.Checked && !this.cbArchEx.Checked && !this.cbFolders.Checked && !this.cbReg.Checked && !this.cbMem.Checked && !this.cbBootSec.Checked)
        {
          cMessageBox.Show(this.oFrmMain, cResourceManager.LoadString("strSelectinValidScanType"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
        }
        else
        {
          // Custom and non-custom drive scans that include the file system need at least one
          // checked drive. Quick scan skips this check.
          if ((this.rbAddCustomDrive.Checked || this.rbNonCustomDrives.Checked) && (this.cbFolders.Checked && (this.clbDrives.Items.Count == 0 || this.clbDrives.CheckedItems.Count == 0)))
            cMessageBox.Show(this.oFrmMain, cResourceManager.LoadString("strSelectinValidScanType"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
          else
          {
            ((frmMain) this.Parent).oScannerUI.UseCustomScanSettings = true;
            ((frmMain) this.Parent).ShowScanner(false);
          }
        }
      }
      catch (Exception ex)
      {
        this.oUtils.WriteToFile(string.Format("{0}.btnApply_Click::{1}", (object) this, (object) ex.Message));
      }
    }

    /// <summary>
    /// Clearing any scan-option box switches the mode to custom scan, because a preset no longer
    /// matches. The exception is a box whose text is "OptionText", or custom mode already being
    /// selected. The settings are saved in every case.
    /// </summary>
    private void cbScanOption_CheckedChanged(object sender, EventArgs e)
    {
      if (!(sender as CheckBox).Checked && ((ButtonBase) sender).Text != "OptionText" && !this.rbAddCustomDrive.Checked)
      {
        this.rbAddCustomDrive.Checked = true;
        // Invokes the custom-scan radio handler directly, because setting Checked in code may not
        // raise that handler's click logic.
        this.rbCustomScan_Click(sender, e);
      }
      this.SaveScanSettings();
    }

    /// <summary>
    /// A folder is added to the ignore list only if both CheckForExistingParentPath calls return
    /// false. The first checks against the engine's folder ignore list, the second against the
    /// drive list.
    /// </summary>
    private void btnAddFolder_Click(object sender, EventArgs e)
    {
      try
      {
        bool flag = false;
        FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
        if (folderBrowserDialog.ShowDialog() == DialogResult.OK && !((frmMain) this.Parent).CheckForExistingParentPath(folderBrowserDialog.SelectedPath, ((frmMain) this.Parent).oScannerUI.oScanEngine.GetFromIgnoreList(cEnums.eIgnoreListType.Folder), false) && !((frmMain) this.Parent).CheckForExistingParentPath(folderBrowserDialog.SelectedPath, this.clbDrives.Items.Cast<string>().ToList<string>(), true, true))
        {
          ((frmMain) this.Parent).oScannerUI.oScanEngine.AddToIgnoreList(folderBrowserDialog.SelectedPath, cEnums.eIgnoreListType.Folder, true, out flag);
          // The out flag from AddToIgnoreList selects the outcome: false refreshes the list, true
          // shows the strSingleFolderForScan message instead.
          if (!flag)
          {
            this.RefillExclusionList();
          }
          else
          {
            cMessageBox.Show(this.oFrmMain, cResourceManager.LoadString("strSingleFolderForScan"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
          }
        }
      }
      catch (Exception ex)
      {
        this.oUtils.WriteToFile(string.Format("{0}.btnAddFolder_Click::{1}", (object) this, (object) ex.Message));
      }
    }

    /// <summary>
    /// Unlike folders, a chosen file goes straight to AddToIgnoreList with no parent-path check
    /// against existing entries.
    /// </summary>
    private void btnAddFile_Click(object sender, EventArgs e)
    {
      try
      {
        bool flag = false;
        OpenFileDialog openFileDialog = new OpenFileDialog();
        if (openFileDialog.ShowDialog() == DialogResult.OK)
        {
          ((frmMain) this.Parent).oScannerUI.oScanEngine.AddToIgnoreList(openFileDialog.FileName, cEnums.eIgnoreListType.Files, true, out flag);
          if (!flag)
          {
            this.RefillExclusionList();
          }
          else
          {
            cMessageBox.Show(this.oFrmMain, cResourceManager.LoadString("strSingleFolderForScan"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
          }
        }
        // The dialog is disposed only on the normal path. If an exception is thrown earlier, it
        // goes straight to the log.
        openFileDialog.Dispose();
      }
      catch (Exception ex)
      {
        this.oUtils.WriteToFile(string.Format("{0}.btnAddFile_Click::{1}", (object) this, (object) ex.Message));
      }
    }

    private void btnRemove_Click(object sender, EventArgs e)
    {
      try
      {
        // ToArray takes a snapshot, so CheckExcludeItem runs over a copy rather than the live item
        // collection. All stops at the first item for which it returns false, and its result is
        // discarded.
        this.clbIgnoreList.Items.Cast<string>().ToArray<string>().All<string>(new Func<string, bool>(this.CheckExcludeItem));
        // The list is refilled with every item checked, so by default Remove offers to drop the
        // whole ignore list.
        if (this.clbIgnoreList.CheckedItems.Count > 0)
        {
          if (DialogResult.Yes == cMessageBox.Show(this.oFrmMain, cResourceManager.LoadString("strClearIgnoreList"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.YesNo, cMessageBox.CMIcon.Question))
          {
            ((frmMain) this.Parent).oScannerUI.oScanEngine.RemoveFromIgnoreList(this.clbIgnoreList.CheckedItems.Cast<string>().ToArray<string>(), cEnums.eIgnoreListType.Any);
            // Each removed ignore entry is also removed from the drive list by matching its text,
            // so both lists stay in step.
            foreach (string str in this.clbIgnoreList.CheckedItems)
              this.clbDrives.Items.Remove((object) str);
            this.RefillExclusionList();
          }
        }
        else
        {
          cMessageBox.Show(this.oFrmMain, cResourceManager.LoadString("strSelectItemFromIgnoreList"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
        }
      }
      catch (Exception ex)
      {
        this.oUtils.WriteToFile(string.Format("{0}.btnRemove_Click::{1}", (object) this, (object) ex.Message));
      }
    }

    /// <summary>
    /// Rebuilds the ignore list from the engine, folders first and then files. Every entry starts
    /// checked, and the remove button is enabled only when the list is non-empty.
    /// </summary>
    public void RefillExclusionList()
    {
      try
      {
        this.clbIgnoreList.Items.Clear();
        this.clbIgnoreList.Items.AddRange((object[]) ((frmMain) this.Parent).oScannerUI.oScanEngine.GetFromIgnoreList(cEnums.eIgnoreListType.Folder).ToArray());
        this.clbIgnoreList.Items.AddRange((object[]) ((frmMain) this.Parent).oScannerUI.oScanEngine.GetFromIgnoreList(cEnums.eIgnoreListType.Files).ToArray());
        for (int index = 0; index < this.clbIgnoreList.Items.Count; ++index)
          this.clbIgnoreList.SetItemChecked(index, true);
        this.btnRemoveIgnoreItem.Enabled = this.clbIgnoreList.Items.Count > 0;
      }
      catch (Exception ex)
      {
        this.oUtils.WriteToFile(string.Format("{0}.fillExclusionList::{1}", (object) this, (object) ex.Message));
      }
    }

    /// <summary>
    /// Encodes the schedule controls as integers and stores them as the one row of DBSP_Config. The
    /// iDayOfWeek argument goes into the ScanTime column and oTime into ScheduleTime.
    /// </summary>
    private void saveScheduleToDB(int iDayOfWeek, DateTime oTime)
    {
      try
      {
        this.oSQL.CreateConnection(this.oUtils.getAppDataApplicationPath(), "DBSP_Config", false, true);
        // Schedule type codes: None 0, Once 1, Daily 2, Weekly 3, and 4 when none of those radio
        // buttons is selected.
        int num1 = this.rbScheduleNone.Checked ? 0 : (this.rbScheduleOnce.Checked ? 1 : (this.rbScheduleDaily.Checked ? 2 : (this.rbScheduleWeekly.Checked ? 3 : 4)));
        int num2 = this.cbMonday.Checked ? 1 : 0;
        int num3 = this.cbTuesday.Checked ? 1 : 0;
        int num4 = this.cbWednesday.Checked ? 1 : 0;
        int num5 = this.cbThursday.Checked ? 1 : 0;
        int num6 = this.cbFriday.Checked ? 1 : 0;
        int num7 = this.cbSaturday.Checked ? 1 : 0;
        int num8 = this.cbSunday.Checked ? 1 : 0;
        // Scan type codes: deep 1, quick 2, and 0 otherwise.
        int num9 = this.rbScheduleDeepScan.Checked ? 1 : (this.rbScheduleQuickScan.Checked ? 2 : 0);
        // When the Defender_Settings table is missing, deleteData is called with the bare table
        // name DBSP_Config rather than a statement.
        if (!this.oSQL.doesTableExist("Defender_Settings"))
        {
          string tableName = "DBSP_Config";
          this.oSQL.deleteData(tableName);
        }
        if (this.oSQL.doesTableExist("DBSP_Config"))
        {
          // Clears every row before inserting, so the table holds at most one schedule. With type
          // None the table is left empty.
          this.oSQL.deleteData("DELETE FROM 'DBSP_Config'");
          if (num1 != 0)
            this.oSQL.deleteData("INSERT INTO 'DBSP_Config' (ScheduleType, Monday, Tuesday, Wednessday, Thusday, Friday, Saturday, Sunday, ScanTime, ScanType, ScheduleTime) VALUES (" + num1.ToString() + ", " + num2.ToString() + ", " + num3.ToString() + ", " + num4.ToString() + ", " + num5.ToString() + ", " + num6.ToString() + ", " + num7.ToString() + ", " + num8.ToString() + ", " + iDayOfWeek.ToString() + ", " + num9.ToString() + ", '" + oTime.ToString("HH:mm") + "')");
        }
      }
      catch (Exception ex)
      {
        this.oUtils.WriteToFile(string.Format("{0}.saveScheduleToDB::{1}", (object) this, (object) ex.Message));
      }
    }

    /// <summary>
    /// Rebuilds the DBSP_Config row from the product's actual Task Scheduler trigger. If no
    /// matching task is found, the table is cleared. Either way, LoadScheduleSettings then reloads
    /// the schedule controls from the result.
    /// </summary>
    public void SaveScheduleFromTaskScheduler()
    {
      try
      {
        int iDayOfWeek = 0;
        DateTime oTime = new DateTime();
        cEnums.eScanType oScanType = cEnums.eScanType.None;
        Trigger obj = this.DisplayPresentSchedules(ref oScanType);
        if (obj != null)
        {
          this.oSQL.CreateConnection(this.oUtils.getAppDataApplicationPath(), "DBSP_Config", false, true);
          int num1 = 0;
          int num2 = 0;
          int num3 = 0;
          int num4 = 0;
          int num5 = 0;
          int num6 = 0;
          int num7 = 0;
          // The trigger type's numeric value is stored directly as ScheduleType, the same column
          // saveScheduleToDB fills from the radio buttons.
          int scheduleType = checked ((int) obj.TriggerType);
          oTime = obj.StartBoundary;
          // Daily and one-time triggers set just one day flag, taken from the weekday of
          // StartBoundary, and leave the iDayOfWeek bitmask at 0. For example, a start on a
          // Tuesday gives num2 = 1.
          if (obj.TriggerType == TaskTriggerType.Daily || obj.TriggerType == TaskTriggerType.Time)
          {
            switch (oTime.DayOfWeek)
            {
              case DayOfWeek.Monday:
                num1 = 1;
                break;
              case DayOfWeek.Tuesday:
                num2 = 1;
                break;
              case DayOfWeek.Wednesday:
                num3 = 1;
                break;
              case DayOfWeek.Thursday:
                num4 = 1;
                break;
              case DayOfWeek.Friday:
                num5 = 1;
                break;
              case DayOfWeek.Saturday:
                num6 = 1;
                break;
              case DayOfWeek.Sunday:
                num7 = 1;
                break;
            }
          }
          else
          {
            // Every other trigger type is read as weekly; a trigger that is not a WeeklyTrigger
            // sets no days.
            string fullName = obj is WeeklyTrigger ? (obj as WeeklyTrigger).DaysOfWeek.ToString() : string.Empty;
            // A days-of-week flags value converts to text such as "Monday, Friday", so single days
            // are detected below by substring matches on their names.
            if (fullName.Equals(DaysOfTheWeek.AllDays.ToString()))
            {
              // For all days, all seven day flags are set to 1 and the bitmask holds every day.
              num7 = num6 = num5 = num4 = num3 = num2 = num1 = 1;
              iDayOfWeek = (int) DaysOfTheWeek.AllDays;
            }
            else
            {
              // Builds the bitmask with Sunday 1, Monday 2, Tuesday 4 and so on up to Saturday 64.
              // For example, Monday, Wednesday and Friday give 2 + 8 + 32 = 42.
              if (fullName.Contains(DaysOfTheWeek.Monday.ToString()))
                iDayOfWeek = checked (iDayOfWeek + 2);
              if (fullName.Contains(DaysOfTheWeek.Tuesday.ToString()))
                iDayOfWeek = checked (iDayOfWeek + 4);
              if (fullName.Contains(DaysOfTheWeek.Wednesday.ToString()))
                iDayOfWeek = checked (iDayOfWeek + 8);
              if (fullName.Contains(DaysOfTheWeek.Thursday.ToString()))
                iDayOfWeek = checked (iDayOfWeek + 16);
              if (fullName.Contains(DaysOfTheWeek.Friday.ToString()))
                iDayOfWeek = checked (iDayOfWeek + 32);
              if (fullName.Contains(DaysOfTheWeek.Saturday.ToString()))
                iDayOfWeek = checked (iDayOfWeek + 64);
              if (fullName.Contains(DaysOfTheWeek.Sunday.ToString()))
                iDayOfWeek = checked (iDayOfWeek + 1);
              // Each day flag is 1 when its name appears in the text and 0 otherwise, so the flags
              // agree with the bitmask built above.
              num1 = Convert.ToInt32(fullName.Contains(DaysOfTheWeek.Monday.ToString()));
              num2 = Convert.ToInt32(fullName.Contains(DaysOfTheWeek.Tuesday.ToString()));
              num3 = Convert.ToInt32(fullName.Contains(DaysOfTheWeek.Wednesday.ToString()));
              num4 = Convert.ToInt32(fullName.Contains(DaysOfTheWeek.Thursday.ToString()));
              num5 = Convert.ToInt32(fullName.Contains(DaysOfTheWeek.Friday.ToString()));
              num6 = Convert.ToInt32(fullName.Contains(DaysOfTheWeek.Saturday.ToString()));
              num7 = Convert.ToInt32(fullName.Contains(DaysOfTheWeek.Sunday.ToString()));
            }
          }
          // Stores 1 only for a deep-scan task. Quick and custom tasks both store 0 here.
          int num8 = Convert.ToInt32(oScanType == cEnums.eScanType.DeepScan);
          // Uses the same clear-then-insert sequence as saveScheduleToDB. The insert is skipped
          // when the trigger type's value is 0.
          if (!this.oSQL.doesTableExist("Defender_Settings"))
          {
            string tableName = "DBSP_Config";
            this.oSQL.deleteData(tableName);
          }
          if (this.oSQL.doesTableExist("DBSP_Config"))
          {
            this.oSQL.deleteData("DELETE FROM 'DBSP_Config'");
            if (scheduleType != 0)
              this.oSQL.deleteData("INSERT INTO 'DBSP_Config' (ScheduleType, Monday, Tuesday, Wednessday, Thusday, Friday, Saturday, Sunday, ScanTime, ScanType, ScheduleTime) VALUES (" + scheduleType.ToString() + ", " + num1.ToString() + ", " + num2.ToString() + ", " + num3.ToString() + ", " + num4.ToString() + ", " + num5.ToString() + ", " + num6.ToString() + ", " + num7.ToString() + ", " + iDayOfWeek.ToString() + ", " + num8.ToString() + ", '" + oTime.ToString("HH:mm") + "')");
          }
        }
        else
        {
          this.oSQL.CreateConnection(this.oUtils.getAppDataApplicationPath(), "DBSP_Config", false, true);
          if (this.oSQL.doesTableExist("DBSP_Config"))
            this.oSQL.deleteData("DELETE FROM 'DBSP_Config'");
        }
        // Runs after both the found and the not-found branches, so the controls show what the
        // database now holds.
        this.LoadScheduleSettings();
      }
      catch (Exception ex)
      {
        this.oUtils.WriteToFile(string.Format("{0}.saveScheduleToDB::{1}", (object) this, (object) ex.Message));
      }
    }

    /// <summary>
    /// Looks in the scheduler's root folder for the first task whose name equals the product name
    /// and whose path contains it, ignoring case. It returns that task's first trigger, or null
    /// when no task matches or an error occurs.
    /// </summary>
    public Trigger DisplayPresentSchedules(ref cEnums.eScanType oScanType)
    {
      Trigger trigger = (Trigger) null;
      try
      {
        bool flag = false;
        // Defaults to QuickScan, so a matching task whose action has no recognised switch reports
        // a quick scan.
        oScanType = cEnums.eScanType.QuickScan;
        TaskFolder rootFolder = new TaskService().RootFolder;
        foreach (Task task in rootFolder.Tasks)
        {
          foreach (Trigger trigger1 in task.Definition.Triggers)
          {
            // The match is tested inside the trigger loop, so a matching task with no triggers is
            // never selected.
            if (task.Path.ToLower().Contains(cGlobal.GetProductNameFromDesc().ToLower()) && task.Name.ToLower() == cGlobal.GetProductNameFromDesc().ToLower())
            {
              trigger = trigger1;
              if (task.Definition.Actions.Count > 0)
              {
                // The scan type is read from the text of the first action, checking for the custom
                // switch first, then deep, then quick.
                string lower = task.Definition.Actions[0].ToString().ToLower();
                if (lower.Contains("/custom_scan"))
                  oScanType = cEnums.eScanType.CustomScan;
                else if (lower.Contains("/deep_scan"))
                  oScanType = cEnums.eScanType.DeepScan;
                else if (lower.Contains("/quick_scan"))
                  oScanType = cEnums.eScanType.QuickScan;
                // The next run time is read from the root-folder task at cGlobal.GetTaskIndex(),
                // not from the task variable matched here.
                cGlobal.ScheduleManager.PbScheduleTime = rootFolder.Tasks[cGlobal.GetTaskIndex()].NextRunTime;
              }
              flag = true;
              break;
            }
          }
          // The flag exits the outer task loop as soon as the inner loop has found a match.
          if (flag)
            break;
        }
        rootFolder = (TaskFolder) null;
      }
      catch (Exception ex)
      {
        this.oUtils.WriteToFile(string.Format("{0}.DisplayPresentSchedules::{1}", (object) this, (object) ex.Message));
      }
      return trigger;
    }
  }
}
