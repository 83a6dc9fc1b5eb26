/*
 * Lays out the tabbed settings panel and switches its pages. Per-language tweaks move radio
 * buttons to fixed pixel positions and swap tab-button fonts. Click handlers change
 * cTabMainSettings pages after copying current values from cGlobal.oScanSettings and
 * cGlobal.CustomScanSettings into the controls. Most tab handlers first call
 * oFrmMain.CheckForUpdaterRunning; while it returns true they only re-check the update tab and
 * leave the page alone. The custom-scan page fills clbDrives from the stored scan type, and the
 * add and remove buttons edit that list and persist it through SaveScanSettings. Many methods
 * catch exceptions and log the message through oUtils.WriteToFile.
 */
using System;
using System.Linq;
using System.Data;
using System.Text;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using ScanEngine;
using ScanEngine.Utils;
using ScanEngine.Core;
using System.Data.Common;
using System.Security.Permissions;

namespace ASP.UserControls
{
    public partial class ucSettings : UserControl
    {
        #region Interface Methods

        /// <summary>
        /// Applies layout and font changes for the current language abbreviation, compared in lower
        /// case. A null abbreviation or "en" keeps the designer layout, and abbreviations with no
        /// case reach the empty default. Each case moves controls to hard-coded pixel coordinates
        /// and may call one of the three tab-font helpers.
        /// </summary>
        private void SetVisualElementsForCulture()
        {
            try
            {
                // The null test runs before ToLower, so ToLower is only called on a non-null
                // abbreviation.
                if ((cGlobal.oScanSettings.CurrentLangSettings.NameAbbv != null) && (cGlobal.oScanSettings.CurrentLangSettings.NameAbbv.ToLower() != "en"))
                {

                    switch (cGlobal.oScanSettings.CurrentLangSettings.NameAbbv.ToLower())
                    {
                        // Spreads the three schedule radio buttons along y = 26 at x 200, 323 and
                        // 480, then applies the shared tab fonts. The font family name comes from
                        // ScanEngine.cRes. GraphicsUnit.Pixel makes 12F mean 12 pixels, not
                        // points.
                        case "br":
                            rbScheduleDaily.Location = new Point(200, 26);
                            rbScheduleWeekly.Location = new Point(323, 26);
                            rbScheduleNone.Location = new Point(480, 26);
                            cbAutoScan.Font = new Font(ScanEngine.cRes.GetString(202 ^ 205), 12F, FontStyle.Regular, GraphicsUnit.Pixel);
                            SetCommonVisualevents();
                            break;
                        // Uses ScaleTabButton's smaller tab fonts (10 and 11 pixels) and shrinks
                        // lblResetInfo to 11 pixels. It also moves the drive and custom-scan radio
                        // buttons.
                        case "ja":
                            rbScheduleDaily.Location = new Point(190, 26);
                            lblResetInfo.Font = new Font(ScanEngine.cRes.GetString(196 ^ 201), 11F, FontStyle.Regular, GraphicsUnit.Pixel);
                            rbNonCustomDrives.Location = new Point(226, 19);
                            rbAddCustomDrive.Location = new Point(419, 19);
                            cbAutoScan.Font = new Font(ScanEngine.cRes.GetString(108 ^ 99), 12F, FontStyle.Regular, GraphicsUnit.Pixel);
                            rbScheduleCustomScan.Location = new Point(195, 88);
                            ScaleTabButton();
                            break;
                        case "ko":
                            cbAutoScan.Font = new Font(ScanEngine.cRes.GetString(232 ^ 237), 11F, FontStyle.Regular, GraphicsUnit.Pixel);
                            ScaleTabButton();
                            // Runs after ScaleTabButton and replaces the 10-pixel custom-scan tab
                            // font that call just set with an 11-pixel one. Swapping the two lines
                            // would leave the tab at 10 pixels.
                            cTabCustomScan.HoverFont = cTabCustomScan.DownFont = cTabCustomScan.NormalFont = cTabCustomScan.Font = new Font(ScanEngine.cRes.GetString(55 ^ 48), 11F, FontStyle.Regular, GraphicsUnit.Pixel);
                            rbScheduleCustomScan.Location = new Point(195, 88);
                            cmbExitOnClose.Font = new Font(ScanEngine.cRes.GetString(182 ^ 187), 12F, FontStyle.Regular, GraphicsUnit.Pixel);
                            break;
                        // Places the schedule radios at x 205, 323 and 470 and reduces cbAutoScan
                        // to 10 pixels. It then gives all five tab buttons the uniform 12-pixel
                        // font from UpdateTabButtons.
                        case "es":
                            rbScheduleDaily.Location = new Point(205, 26);
                            rbScheduleWeekly.Location = new Point(323, 26);
                            rbScheduleNone.Location = new Point(470, 26);
                            rbNonCustomDrives.Location = new Point(226, 19);
                            rbAddCustomDrive.Location = new Point(419, 19);
                            cbAutoScan.Font = new Font(ScanEngine.cRes.GetString(147 ^ 149), 10F, FontStyle.Regular, GraphicsUnit.Pixel);
                            rbScheduleCustomScan.Location = new Point(195, 88);
                            cmbExitOnClose.Font = new Font(ScanEngine.cRes.GetString(19 ^ 24), 11F, FontStyle.Regular, GraphicsUnit.Pixel);
                            UpdateTabButtons();
                            break;
                        // Only the auto-scan checkbox font changes; tab fonts and positions stay
                        // as designed.
                        case "tr":
                            cbAutoScan.Font = new Font(ScanEngine.cRes.GetString(122 ^ 123), 12F, FontStyle.Regular, GraphicsUnit.Pixel);
                            break;
                        case "nl":
                            SetCommonVisualevents();
                            rbScheduleDaily.Location = new Point(165, 26);
                            cbAutoScan.Font = new Font(ScanEngine.cRes.GetString(255 ^ 252), 12F, FontStyle.Regular, GraphicsUnit.Pixel);
                            break;
                        // These three cases only apply the shared tab fonts from
                        // SetCommonVisualevents.
                        case "de":
                            SetCommonVisualevents();
                            break;
                        case "fr":
                            SetCommonVisualevents();
                            break;
                        case "zh-cn":
                            SetCommonVisualevents();
                            break;
                        default:
                            break;

                    }
                }
            }
            catch (Exception oException)
            {
            }
        }

        /// <summary>
        /// Gives each of the five tab buttons one new Font and assigns it through a chained
        /// assignment to Font, NormalFont, DownFont and HoverFont. Normal, pressed and hover states
        /// therefore render in the same face. The custom-scan tab gets 12 pixels and the other four
        /// get 13.
        /// </summary>
        private void SetCommonVisualevents()
        {
            try
            {
                cTabCustomScan.HoverFont = cTabCustomScan.DownFont = cTabCustomScan.NormalFont = cTabCustomScan.Font = new Font(ScanEngine.cRes.GetString(41 ^ 40), 12F, FontStyle.Regular, GraphicsUnit.Pixel);
                cTabIgnorelist.HoverFont = cTabIgnorelist.DownFont = cTabIgnorelist.NormalFont = cTabIgnorelist.Font = new Font(ScanEngine.cRes.GetString(160 ^ 163), 13F, FontStyle.Regular, GraphicsUnit.Pixel);
                cTabSchedule.HoverFont = cTabSchedule.DownFont = cTabSchedule.NormalFont = cTabSchedule.Font = new Font(ScanEngine.cRes.GetString(176 ^ 179), 13F, FontStyle.Regular, GraphicsUnit.Pixel);
                cTabGenSettings.HoverFont = cTabGenSettings.DownFont = cTabGenSettings.NormalFont = cTabGenSettings.Font = new Font(ScanEngine.cRes.GetString(109 ^ 104), 13F, FontStyle.Regular, GraphicsUnit.Pixel);
                cTabUpdateSettings.HoverFont = cTabUpdateSettings.DownFont = cTabUpdateSettings.NormalFont = cTabUpdateSettings.Font = new Font(ScanEngine.cRes.GetString(65 ^ 74), 13F, FontStyle.Regular, GraphicsUnit.Pixel);
            }
            catch (Exception oException)
            {
                // An exception stops the sequence, so buttons after the failing line keep their
                // previous fonts.
                oUtils.WriteToFile("Grupping " + this.ToString() + " " + oException.Message);
            }
        }

        /// <summary>
        /// Smaller variant used by the "ja" and "ko" cases: 10 pixels for the custom-scan tab and
        /// 11 for the rest.
        /// </summary>
        private void ScaleTabButton()
        {
            try
            {
                cTabCustomScan.HoverFont = cTabCustomScan.DownFont = cTabCustomScan.NormalFont = cTabCustomScan.Font = new Font(ScanEngine.cRes.GetString(170 ^ 161), 10F, FontStyle.Regular, GraphicsUnit.Pixel);
                cTabIgnorelist.HoverFont = cTabIgnorelist.DownFont = cTabIgnorelist.NormalFont = cTabIgnorelist.Font = new Font(ScanEngine.cRes.GetString(56 ^ 53), 11F, FontStyle.Regular, GraphicsUnit.Pixel);
                cTabSchedule.HoverFont = cTabSchedule.DownFont = cTabSchedule.NormalFont = cTabSchedule.Font = new Font(ScanEngine.cRes.GetString(199 ^ 198), 11F, FontStyle.Regular, GraphicsUnit.Pixel);
                cTabGenSettings.HoverFont = cTabGenSettings.DownFont = cTabGenSettings.NormalFont = cTabGenSettings.Font = new Font(ScanEngine.cRes.GetString(174 ^ 167), 11F, FontStyle.Regular, GraphicsUnit.Pixel);
                cTabUpdateSettings.HoverFont = cTabUpdateSettings.DownFont = cTabUpdateSettings.NormalFont = cTabUpdateSettings.Font = new Font(ScanEngine.cRes.GetString(120 ^ 102), 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            }
            catch (Exception oException)
            {
                oUtils.WriteToFile("Grupping " + this.ToString() + " " + oException.Message);
            }
        }

        /// <summary>
        /// Uniform variant used only by the "es" case: 12 pixels on all five tab buttons.
        /// </summary>
        private void UpdateTabButtons()
        {
            try
            {
                cTabCustomScan.HoverFont = cTabCustomScan.DownFont = cTabCustomScan.NormalFont = cTabCustomScan.Font = new Font(ScanEngine.cRes.GetString(13 ^ 15), 12F, FontStyle.Regular, GraphicsUnit.Pixel);
                cTabIgnorelist.HoverFont = cTabIgnorelist.DownFont = cTabIgnorelist.NormalFont = cTabIgnorelist.Font = new Font(ScanEngine.cRes.GetString(214 ^ 222), 12F, FontStyle.Regular, GraphicsUnit.Pixel);
                cTabSchedule.HoverFont = cTabSchedule.DownFont = cTabSchedule.NormalFont = cTabSchedule.Font = new Font(ScanEngine.cRes.GetString(53 ^ 60), 12F, FontStyle.Regular, GraphicsUnit.Pixel);
                cTabGenSettings.HoverFont = cTabGenSettings.DownFont = cTabGenSettings.NormalFont = cTabGenSettings.Font = new Font(ScanEngine.cRes.GetString(87 ^ 89), 12F, FontStyle.Regular, GraphicsUnit.Pixel);
                cTabUpdateSettings.HoverFont = cTabUpdateSettings.DownFont = cTabUpdateSettings.NormalFont = cTabUpdateSettings.Font = new Font(ScanEngine.cRes.GetString(90 ^ 37), 12F, FontStyle.Regular, GraphicsUnit.Pixel);

            }
            catch (Exception oException)
            {
                oUtils.WriteToFile("Grupping " + this.ToString() + " " + oException.Message);
            }
        }

        /// <summary>
        /// Switches visibility, enabled state, colour and cursor of lblRemoveStartupExclusion
        /// together. True gives the blue (16, 173, 234) colour with a hand cursor; false gives grey
        /// (199, 199, 202) with the default cursor.
        /// </summary>
        private void SetLinkVisibility(bool bShowLink)
        {
            try
            {
                if (bShowLink)
                {
                    lblRemoveStartupExclusion.Visible = true;
                    lblRemoveStartupExclusion.Enabled = true;
                    lblRemoveStartupExclusion.ForeColor = Color.FromArgb(16, 173, 234);
                    lblRemoveStartupExclusion.Cursor = Cursors.Hand;
                }
                else
                {
                    lblRemoveStartupExclusion.Visible = false;
                    lblRemoveStartupExclusion.Enabled = false;
                    lblRemoveStartupExclusion.ForeColor = Color.FromArgb(199, 199, 202);
                    lblRemoveStartupExclusion.Cursor = Cursors.Default;
                }
            }
            catch (Exception oException)
            {

                oUtils.WriteToFile("Gouping " + this.ToString() + " " + oException.Message);

            }
        }





        #endregion
        #region Event Handlers

        /// <summary>
        /// Selects the page by raw index, with no updater check and no change to any tab button's
        /// Checked state. DoEvents then processes pending window messages before the caller
        /// continues.
        /// </summary>
        public void ShowSettingTab(int nTabId)
        {
            this.cTabMainSettings.SelectedIndex = nTabId;
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// While the updater runs, the update tab button is checked again and the page does not
        /// change. Otherwise only the page index is set; the list contents are not reloaded here.
        /// </summary>
        public void cTabCustomScan_Click(object sender, EventArgs e)   // cTabCustomScan_Click
        {

            if (this.oFrmMain.CheckForUpdaterRunning())
            {
                cTabUpdateSettings.Checked = true;
            }
            else
            {
                this.cTabMainSettings.SelectedIndex = (int)SettingTabs.CustomScanTab;
            }
        }

        /// <summary>
        /// Parameterless overload for code that has no event arguments. It has no updater check,
        /// and Invalidate repaints the checked button at once.
        /// </summary>
        public void cTabCustomScan_Click()   // cTabCustomScan_Click
        {
            this.cTabCustomScan.Checked = true;
            this.cTabCustomScan.Invalidate();

            this.cTabMainSettings.SelectedIndex = (int)SettingTabs.CustomScanTab;
        }

        /// <summary>
        /// Same updater guard as the other tab handlers, then a plain page switch.
        /// </summary>
        private void cTabIgnoreList_Click(object sender, EventArgs e)    // cTabIgnoreList_Click
        {
            if (this.oFrmMain.CheckForUpdaterRunning())
            {
                cTabUpdateSettings.Checked = true;
            }
            else
            {
                this.cTabMainSettings.SelectedIndex = (int)SettingTabs.IgnoreList;
            }
        }

        /// <summary>
        /// Has three outcomes. While the updater runs, the update tab stays checked. If the
        /// schedule page is already shown, focus moves to its save button without reloading, so
        /// unsaved edits on the page survive. Otherwise the controls are refilled from the stored
        /// settings before the page is shown.
        /// </summary>
        public void cTabSchedule_Click(object sender, EventArgs e)    // cTabSchedule_Click
        {
            if (this.oFrmMain.CheckForUpdaterRunning())
            {
                cTabUpdateSettings.Checked = true;
            }
            else if (this.cTabMainSettings.SelectedIndex == (int)SettingTabs.ScheduleScan)
            {
                this.btnSaveScheduleSettings.Select();
            }
            else
            {
                try
                {
                    this.cbAutoScan.Checked = cGlobal.oScanSettings.AutoScan;
                    this.cbAutoLaunch.Checked = cGlobal.oScanSettings.AutoLaunch;
                    // Seeds the time picker with the current time before LoadScheduleSettings
                    // runs.
                    this.dtpScheduleTime.Value = DateTime.Now;

                    LoadScheduleSettings();

                    // The button is checked and the page selected only after loading, so an
                    // exception in loading leaves the previous page showing.
                    this.cTabSchedule.Checked = true;
                    this.cTabMainSettings.SelectedIndex = (int)SettingTabs.ScheduleScan;
                }
                catch (Exception oException)
                {
                    oUtils.WriteToFile("Grupping " + oException.Message);
                }
            }
        }

        /// <summary>
        /// Refreshes the stored general settings through ShowGeneralSettings, then copies them into
        /// the controls before switching to the general page. An updater run blocks the switch the
        /// same way as in the other handlers.
        /// </summary>
        public void cTabGenSettings_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.oFrmMain.CheckForUpdaterRunning())
                {
                    cTabUpdateSettings.Checked = true;
                }
                else
                {
                    cGlobal.oScanSettings.ShowGeneralSettings();

                    this.cbAutoUpdate.Checked = cGlobal.oScanSettings.AutoUpdate;
                    this.cbScanCompressedFiles.Checked = cGlobal.oScanSettings.ScanCompressedFile;

                    // M0xL4rvfwM is only updated when cGlobal.bShowPowerSaving is true; otherwise
                    // it keeps whatever state it had.
                    if (cGlobal.bShowPowerSaving == true)
                    {   
                        M0xL4rvfwM.Checked = cGlobal.bPowerSaving;
                    }


                    // The stored ExitOnClose value goes through Convert.ToInt32 and becomes the
                    // combo index, so the combo's item order must match those numeric values.
                    this.cmbExitOnClose.SelectedIndex = Convert.ToInt32(cGlobal.oScanSettings.ExitOnClose);
                    // The save button starts disabled because the controls now match the stored
                    // values.
                    this.btnSaveGeneralSettings.Enabled = false;

                    this.cTabMainSettings.SelectedIndex = (int)SettingTabs.GeneralSettings;
                    this.cTabGenSettings.Checked = true;
                }
            }
            catch (Exception oException)
            {
                oUtils.WriteToFile("Grupping " + this.ToString() + " " + oException.Message);
            }
        }

        /// <summary>
        /// Has no updater check, since this is the tab the other handlers fall back to. It returns
        /// early when the update page is already shown, or when the regional page is shown while
        /// cGlobal.bIsProgressOn is true. In both cases only the button is re-checked and the page
        /// stays put.
        /// </summary>
        public void cTabUpdateSettings_Click(object sender, EventArgs e)// cTabUpdateSettings_Click
        {
            if ((this.cTabMainSettings.SelectedIndex == (int)SettingTabs.UpdateSettings) || ((this.cTabMainSettings.SelectedIndex == (int)SettingTabs.RegionalSettings) && (cGlobal.bIsProgressOn == true)))
            {
                this.cTabUpdateSettings.Checked = true;
                return;
            }
            this.cTabUpdateSettings.Checked = true;
            this.cTabMainSettings.SelectedIndex = (int)SettingTabs.UpdateSettings;
            this.cbAutoUpdate.Checked = cGlobal.oScanSettings.AutoUpdate;
        }

        /// <summary>
        /// The regional page is reached through this handler, but the general-settings tab button
        /// is the one marked checked.
        /// </summary>
        public void cTabLangSettings_Click(object sender, EventArgs e) //regional
        {
            if (this.oFrmMain.CheckForUpdaterRunning())
            {
                cTabUpdateSettings.Checked = true;
            }
            else
            {
                this.cTabGenSettings.Checked = true;
                this.cTabMainSettings.SelectedIndex = (int)SettingTabs.RegionalSettings;
            }
        }

        /// <summary>
        /// Rebuilds the custom-scan page from cGlobal.CustomScanSettings after
        /// GetCustomScanSettings reloads them. It copies the five scan-area flags into checkboxes,
        /// then refills clbDrives according to the stored scan type.
        /// </summary>
        private void ShowCustomScanSettings()
        {
            try
            {
                this.cTabCustomScan.Checked = true;
                this.cTabCustomScan.Invalidate();

                cGlobal.oScanSettings.GetCustomScanSettings();

                this.cbFolders.Checked = cGlobal.CustomScanSettings.ScanFileSystem;
                this.cbMem.Checked = cGlobal.CustomScanSettings.ScanMemory;
                this.cbReg.Checked = cGlobal.CustomScanSettings.ScanRegistry;
                this.cbArchEx.Checked = cGlobal.CustomScanSettings.ScanCookies;
                this.cbBootSec.Checked = cGlobal.CustomScanSettings.ScanWindowsSettings;

                // The list is emptied first so that repeated visits rebuild it rather than append
                // to it.
                clbDrives.Items.Clear();
                // A ScanType other than the three cases sets no radio button and leaves clbDrives
                // empty.
                switch (cGlobal.CustomScanSettings.ScanType)
                {
                    case cEnums.eScanType.CustomScan:
                        this.rbAddCustomDrive.Checked = true;
                        if (cGlobal.CustomScanSettings.CustomScanItems.Count() > 0)
                        {
                            // Each stored custom item is added through AddFilterItem in stored
                            // order.
                            cGlobal.CustomScanSettings.CustomScanItems.ForEach(x => AddFilterItem(x));
                        }
                        else
                        {
                            // With no stored items, the user profile folder plus a trailing
                            // backslash is added as one checked entry. For example, a profile
                            // folder of C:\Users\x becomes C:\Users\x\.
                            this.clbDrives.Items.Add(Environment.GetEnvironmentVariable("UserProfile") + "\\",true);
                        }
                        // Calls the radio button's click handler directly with null event
                        // arguments, so the page is set up as if the user had clicked it.
                        this.rbCustomScan_Click(this, null);
                        break;

                    case cEnums.eScanType.DeepScan:
                        this.rbNonCustomDrives.Checked = true;

                        // System drives are loaded only when SysDriveItems is still empty, so
                        // repeated visits to a deep scan do not add each drive again. Each drive
                        // is stored with the value 1.
                        if (SysDriveItems.Count == 0)
                        {
                            oUtils.GetSystemDrives().All(x =>
                            {
                                SysDriveItems.Add(new KeyValuePair<string, int>(x, 1));
                                return true;
                            });
                        }

                        // Adds every cached system drive on each visit, including drives cached on
                        // earlier visits.
                        SysDriveItems.ForEach(x => AddFilterItem(x));

                        this.rbDeepScan_Click(this, null);
                        break;

                    case cEnums.eScanType.QuickScan:
                        this.rbQuickScan.Checked = true;
                        // A quick scan adds no entries, so clbDrives stays empty for this type.
                        this.rbQuickScan_Click(this, null);
                        break;
                }
                // Processes pending messages so the refilled list and radio state paint before
                // returning.
                System.Windows.Forms.Application.DoEvents();
            }
            catch (Exception oException)
            {
                oUtils.WriteToFile(" Engine Integration - Issues Log: " + this.ToString() + " " + oException.Message);
            }
        }

        /// <summary>
        /// Adds a folder chosen in a desktop-rooted folder dialog. The path is lowercased, then
        /// added only when both CheckForExistingParentPath calls return false: one against the
        /// current clbDrives entries, one against the folder ignore list. Cancelling the dialog
        /// changes nothing.
        /// </summary>
        private void cmdAdd_Click(object sender, EventArgs e)
        {
            try
            {
                FolderBrowserDialog desk = new FolderBrowserDialog();
                desk.RootFolder = System.Environment.SpecialFolder.Desktop;
                if (desk.ShowDialog(this) == DialogResult.OK)
                {
                    string sFolderPath = desk.SelectedPath.ToLower();
                    if (!((frmMain)this.Parent).CheckForExistingParentPath(sFolderPath, clbDrives.Items.Cast<string>().ToList(), false) && !((frmMain)this.Parent).CheckForExistingParentPath(sFolderPath, ((frmMain)this.Parent).oScannerUI.oScanEngine.GetFromIgnoreList(cEnums.eIgnoreListType.Folder), true))
                    {
                        // New folders are added already checked. The remove button deletes checked
                        // entries, so a newly added folder is removed by the next remove click
                        // unless it is unchecked first.
                        clbDrives.Items.Add(sFolderPath,true );
                        // Persists right away, so the stored settings follow each successful add.
                        SaveScanSettings();
                    }
                }
            }
            catch (Exception oException)
            {
                oUtils.WriteToFile("Grupping " + this.ToString() + " " + oException.Message);
            }
        }

        private void cmdRemove_Click(object sender, EventArgs e)
        {
            try
            {
                // With nothing checked, a message box loaded from the resource key is shown and
                // the list is not saved.
                if (clbDrives.CheckedItems.Count > 0)
                {
                    while (clbDrives.CheckedItems.Count > 0)
                    {
                        // Always removes CheckedItems[0], because each removal shrinks the checked
                        // collection; the loop ends when it is empty. For example, three checked
                        // entries take three passes, each removing the current first one.
                        clbDrives.Items.Remove(clbDrives.CheckedItems[0]);
                    }
                    SaveScanSettings();
                }
                else
                {

                    cMessageBox.Show(oFrmMain, cResourceManager.LoadString("lblSelectedItemsForRemove"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
                }
            }
            catch (Exception oException)
            {
                oUtils.WriteToFile("Grupping " + this.ToString() + " " + oException.Message);
            }
        }
        #endregion

        /// <summary>
        /// Starts a scan through the same handler as the scan button, passing null event arguments,
        /// so btnScanNow_Click must not rely on its EventArgs.
        /// </summary>
        public void StartCustomScan()
        {
            btnScanNow_Click(this, null);
        }
    }
}
