/*
 * Holds the settings control's proxy and scan-type handlers. ApplyInternetSettings checks the
 * proxy fields and hands them to cGlobal.oScanSettings, and SetInternetSettingsTab copies the
 * stored values back onto the form. The scan-type radio handlers each reset the option checkboxes
 * and refill clbDrives, some from CustomScanItems and SysDriveItems, then call SaveScanSettings.
 * Check changes and elevated drag-and-drop drops keep those lists and clbDrives in step. The
 * remaining handlers count and delete a scheduled task through the TaskScheduler TaskService, and
 * every handler logs exceptions through oUtils.WriteToFile rather than rethrowing.
 */
using Microsoft.Win32;
using ScanEngine;
using ScanEngine.Core;
using ScanEngine.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Management;
using System.Security;
using System.Security.Principal;
using System.ServiceProcess;
using System.Windows.Forms;

namespace ASP.UserControls
{
    public partial class ucSettings : UserControl
    {
        /// <summary>
        /// Validates the proxy fields and then stores them. Each failed check shows an error box
        /// and returns before anything is saved. A thrown exception is only logged, so the caller
        /// sees no failure.
        /// </summary>
        public void ApplyInternetSettings()
        {
            try
            {
                bool UseProxy = rbUseCustomProxy.Checked;
                bool DetectProxy = rbDetectProxy.Checked;
                string ipAddr = System.Convert.ToString(txtPAddress.Text.Trim());
                int Port = 0;
                // When TryParse fails, Port stays 0, so an empty or non-numeric port such as "abc"
                // is caught below by the same check as a literal "0".
                Int32.TryParse(txtPPort.Text.Trim(), out Port);
                bool UseAuth = cbUseAuth.Checked;
                string Username = txtAuthUN.Text.Trim();
                string Password = txtAuthPW.Text.Trim();

                // The address, port and credential checks run only for a custom proxy. When
                // detection is selected, whatever is in the text boxes is passed through
                // unchecked.
                if (DetectProxy == false)
                {
                    string[] sTokens = ipAddr.Split(new char[] { '.' });
                    if (sTokens.Length != 4)
                    {
                        cMessageBox.Show((Form)oFrmMain, cResourceManager.LoadString("BlankIP"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Error);
                        return;
                    }
                    else
                    {
                        foreach (string item in sTokens)
                        {
                            // Each token must parse as a double. "192" passes, and an empty token
                            // from input like "10..0.1" fails.
                            if (!isNumeric(item))
                            {
                                cMessageBox.Show((Form)oFrmMain, cResourceManager.LoadString("BlankIP"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Error);
                                return;
                            }
                        }
                    }
                    if (Port == 0)
                    {
                        cMessageBox.Show((Form)oFrmMain, cResourceManager.LoadString("BlankPort"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Error);
                        return;
                    }
                    if (UseAuth == true)
                    {
                        // With authentication on, both credentials must be non-empty after
                        // trimming, or the MissingCredentials message is shown.
                        if (Username == "" || Password == "")
                        {
                            cMessageBox.Show(cResourceManager.LoadString("MissingCredentials"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Error);
                            return;
                        }
                    }
                }
                // A false return from SetInternetSettings is reported with the EncryptError
                // message rather than the saved message.
                if (cGlobal.oScanSettings.SetInternetSettings(UseProxy, DetectProxy, ipAddr, Port, UseAuth, Username, Password))
                    cMessageBox.Show((Form)oFrmMain, cResourceManager.LoadString("InetSettingsSavedMsg"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
                else
                    cMessageBox.Show(cResourceManager.LoadString("EncryptError"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Error);
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(String.Format("{0}.ApplyInternetSettings: {1}", this.Name, ex.Message));
            }
        }
        /// <summary>
        /// Returns true for any string double.TryParse accepts under the current culture, and false
        /// for empty or non-numeric text.
        /// </summary>
        public bool isNumeric(string val)
        {
            double result;
            return double.TryParse(val, out result);
        }
        /// <summary>
        /// Loads the stored internet settings and reflects them on the tab. The GetInternetSettings
        /// call must come first, because the UseProxy, IPAddress, Port and credential properties
        /// read below are used straight after it.
        /// </summary>
        public void SetInternetSettingsTab()
        {
            try
            {
                cGlobal.oScanSettings.GetInternetSettings();
                if (cGlobal.oScanSettings.UseProxy == true)
                {
                    rbUseCustomProxy.Checked = cGlobal.oScanSettings.UseProxy;
                    // When AutoDetectIESettings is true, the address, port and credential controls
                    // are left exactly as they were.
                    if (cGlobal.oScanSettings.AutoDetectIESettings == false)
                    {
                        txtPAddress.Enabled = true;
                        txtPPort.Enabled = true;
                        txtPAddress.Text = cGlobal.oScanSettings.IPAddress;
                        txtPPort.Text = cGlobal.oScanSettings.Port.ToString();
                        if (cGlobal.oScanSettings.UseAuthenication == true)
                        {
                            txtAuthUN.Enabled = true;
                            txtAuthPW.Enabled = true;
                            cbUseAuth.Checked = cGlobal.oScanSettings.UseAuthenication;
                            txtAuthUN.Text = cGlobal.oScanSettings.UserName;
                            txtAuthPW.Text = cGlobal.oScanSettings.Passoword;
                        }
                        else
                        {
                            cbUseAuth.Checked = false;
                            txtAuthUN.Enabled = false;
                            txtAuthPW.Enabled = false;
                        }
                    }
                }
                else
                    rbDetectProxy.Checked = true;
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(String.Format("{0}.SetInternetSettingsTab: {1}", this.Name, ex.Message));
            }
        }
        /// <summary>
        /// Enables the address and port boxes only while the custom-proxy option is checked.
        /// </summary>
        void rbUseCustomProxy_Click(object sender, EventArgs e)
        {
            txtPAddress.Enabled = txtPPort.Enabled = rbUseCustomProxy.Checked;
        }

        /// <summary>
        /// Keeps the credential boxes enabled only while authentication is checked.
        /// </summary>
        void cbUseAuth_Click(object sender, EventArgs e)
        {
            txtAuthUN.Enabled = txtAuthPW.Enabled = cbUseAuth.Checked;
        }

        /// <summary>
        /// Sets the custom-proxy and authentication checks to the opposite of detection first. The
        /// two calls after that read those new Checked values, so reversing the order would set the
        /// enabled state from the old values.
        /// </summary>
        void rbDetectProxy_Click(object sender, EventArgs e)
        {
            rbUseCustomProxy.Checked = !rbDetectProxy.Checked;
            cbUseAuth.Checked = !rbDetectProxy.Checked;
            rbUseCustomProxy_Click(sender, e);
            cbUseAuth_Click(sender, e);
        }

        /// <summary>
        /// Switches the form to deep-scan defaults, with memory, registry, boot sector and folders
        /// checked and archives unchecked. It then rebuilds clbDrives and saves.
        /// </summary>
        public void rbDeepScan_Click(object sender, EventArgs e)
        {
            try
            {
                this.lblDriveNote.Visible = false;
                this.btnAddSysDrive.Visible = true;
                this.btnAddCustomDrive.Visible = false;
                this.btnDelCustomDrive.Visible = false;
                this.pnlSelectDrives.Visible = true;
                this.cbMem.Checked = this.cbReg.Checked = this.cbBootSec.Checked = this.cbFolders.Checked = true;
                this.cbArchEx.Checked = false;
                this.clbDrives.Items.Clear();
                // The count test below reads CustomScanItems straight after this call for the
                // deep-scan type.
                cGlobal.oScanSettings.GetScanPathList(ScanEngine.Core.cEnums.eScanType.DeepScan);
                this.pbHelpNote.Visible = false;
                // When stored items exist, they fill clbDrives, where a value of 1 means checked.
                // SysDriveItems is then replaced with the same pairs, so its indexes line up with
                // the list rows.
                if (cGlobal.oScanOptions.CustomScanItems.Count > 0)
                {
                    cGlobal.oScanOptions.CustomScanItems.ForEach(new Action<KeyValuePair<string, int>>(pair =>
                    {
                        clbDrives.Items.Add(pair.Key, pair.Value == 1 ? true : false);
                    }));
                    SysDriveItems.Clear();
                    cGlobal.oScanOptions.CustomScanItems.ForEach(new Action<KeyValuePair<string, int>>(pair =>
                    {
                        SysDriveItems.Add(pair);
                    }));
                }
                else
                {
                    // With no stored items, SysDriveItems is seeded from the system drives only if
                    // it is empty, each marked 1 (checked). An existing SysDriveItems is reused as
                    // it is.
                    if (SysDriveItems.Count == 0)
                    {
                        foreach (var item in oUtils.GetSystemDrives())
                        {
                            SysDriveItems.Add(new KeyValuePair<string, int>(item, 1));
                        }
                    }
                    SysDriveItems.ForEach(new Action<KeyValuePair<string, int>>(pair =>
                    {
                        clbDrives.Items.Add(pair.Key, pair.Value == 1 ? true : false);
                    }));

                }
                SaveScanSettings();
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(String.Format("{0}.rbDeepScan_Click: {1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Switches to custom-scan defaults, where only the boot sector stays checked. It shows the
        /// add and delete buttons and selects rbAddCustomDrive, which decides how the drag-drop and
        /// item-check handlers behave.
        /// </summary>
        public void rbCustomScan_Click(object sender, EventArgs e)
        {
            try
            {
                this.lblDriveNote.Visible = true;
                this.rbAddCustomDrive.Checked = true;
                this.btnAddSysDrive.Visible = false;
                this.btnAddCustomDrive.Visible = true;
                this.btnDelCustomDrive.Visible = true;
                this.pnlSelectDrives.Visible = true;
                this.clbDrives.Items.Clear();
                this.pbHelpNote.Visible = true;
                this.cbArchEx.Checked = this.cbFolders.Checked = this.cbReg.Checked = this.cbMem.Checked = false;
                this.cbBootSec.Checked = true;
                cGlobal.oScanSettings.GetScanPathList(ScanEngine.Core.cEnums.eScanType.CustomScan);
                if (cGlobal.oScanOptions.CustomScanItems.Count > 0)
                {
                    cGlobal.oScanOptions.CustomScanItems.ForEach(new Action<KeyValuePair<string, int>>(pair =>
                    {
                        clbDrives.Items.Add(pair.Key, pair.Value == 1 ? true : false);
                    }));
                }
                else
                    this.clbDrives.Items.Add(Environment.GetEnvironmentVariable("SystemDrive") + "\\", true);
                SaveScanSettings();
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(String.Format("{0}.rbCustomScan_Click: {1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Quick scan hides the drive panel and fixes the list to the system drive root, with every
        /// scan option except archives checked.
        /// </summary>
        public void rbQuickScan_Click(object sender, EventArgs e)
        {
            try
            {
                this.lblDriveNote.Visible = false;
                this.cbFolders.Checked = this.cbReg.Checked = this.cbMem.Checked = this.cbBootSec.Checked = true;
                this.cbArchEx.Checked = false;
                this.pnlSelectDrives.Visible = false;
                this.clbDrives.Items.Clear();
                this.clbDrives.Items.Add(Environment.GetEnvironmentVariable("SystemDrive") + "\\", true);
                this.pbHelpNote.Visible = false;
                SaveScanSettings();
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(String.Format("{0}.rbDeepScan_Click: {1}", this, ex.Message));
            }
        }

        void rbDriveSel_Click(object sender, EventArgs e)
        {
            btnSelectDrive.Enabled = true;
        }

        void btnClearPath_Click(object sender, EventArgs e)
        {
            btnClearPath_Click2(sender, e);
        }

        /// <summary>
        /// Enables btnClearPath; btnClearPath_Click only forwards here.
        /// </summary>
        void btnClearPath_Click2(object sender, EventArgs e)
        {
            btnClearPath.Enabled = true;
        }

        /// <summary>
        /// Any change to a drive check enables the save, reset and cancel buttons so the edit can
        /// be committed or discarded.
        /// </summary>
        private void clbDrives_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            btnSaveScanSettings.Enabled = btnResetScanSettings.Enabled = btnCancelScanSettings.Enabled = true;
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Writes the new check state into the list that matches the selected mode, at position
        /// e.Index. The key is the selected item's text in lower case, and the value is
        /// Convert.ToInt32 of e.NewValue, so Unchecked gives 0 and Checked gives 1. The lists must
        /// share their order with clbDrives, or the index lands on the wrong entry.
        /// </summary>
        private void clbDrives_ItemCheck1(object sender, ItemCheckEventArgs e)
        {
            try
            {
                if (this.clbDrives.SelectedItem != null)
                {
                    if (rbAddCustomDrive.Checked)
                        cGlobal.oScanOptions.CustomScanItems[e.Index] = new KeyValuePair<string, int>(this.clbDrives.SelectedItem.ToString().ToLower(), System.Convert.ToInt32(e.NewValue));
                    if (rbNonCustomDrives.Checked)
                        SysDriveItems[e.Index] = new KeyValuePair<string, int>(this.clbDrives.SelectedItem.ToString().ToLower(), System.Convert.ToInt32(e.NewValue));
                }
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(String.Format("{0}.clbDrives_ItemCheck: {1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Registers the clbDrives window handle with ElevatedDragDropManager and subscribes to its
        /// drop event, so dropped files arrive through the handler below.
        /// </summary>
        private void this_EnableDrag(object sender, EventArgs e)
        {
            try
            {
                ElevatedDragDropManager.Instance.EnableDragDrop(this.clbDrives.Handle);
                ElevatedDragDropManager.Instance.ElevatedDragDrop += new EventHandler<ElevatedDragDropArgs>(ElevatedDragDropManager_ElevatedDragDrop);
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(String.Format("{0}.this_EnableDrag: {1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Accepts dropped paths only in custom-drive mode. It first forces the custom-scan option
        /// defaults, then handles only drops aimed at the clbDrives window.
        /// </summary>
        void ElevatedDragDropManager_ElevatedDragDrop(object sender, ElevatedDragDropArgs e)
        {
            try
            {
                if (rbAddCustomDrive.Checked)
                {
                    cbArchEx.Checked = false;
                    cbFolders.Checked = false;
                    cbReg.Checked = false;
                    cbMem.Checked = false;
                    cbBootSec.Checked = true;
                    if (e.HWnd == clbDrives.Handle)
                    {
                        foreach (string item in e.Files)
                        {
                            // A dropped path, in lower case, is added only if no current list
                            // entry already covers it as a parent and the folder ignore list does
                            // not cover it either. Settings are saved after each path that is
                            // added.
                            if (!((frmMain)this.Parent).CheckForExistingParentPath(item.ToLower(), clbDrives.Items.Cast<string>().ToList(), false))
                                if (!((frmMain)this.Parent).CheckForExistingParentPath(item.ToLower(), ((frmMain)this.Parent).oScannerUI.oScanEngine.GetFromIgnoreList(cEnums.eIgnoreListType.Folder), true))
                                {
                                    clbDrives.Items.Add(item.ToLower(), true);
                                    SaveScanSettings();
                                }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(String.Format("{0}.ElevatedDragDropManager_ElevatedDragDrop: {1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Returns true when at least one task in the Task Scheduler root folder matches the
        /// schedule name plus the fixed suffix. An exception is logged and yields false.
        /// </summary>
        public bool checkIfRunOnceTaskExists()
        {
            bool exists = false;
            try
            {
                // TaskNameMatcher carries the task name that its IsMatch predicate matches
                // against. The name is cleared once counting is done.
                TaskNameMatcher fileAttrib = new TaskNameMatcher();
                Microsoft.Win32.TaskScheduler.TaskService ts = new Microsoft.Win32.TaskScheduler.TaskService();
                fileAttrib.taskName = ScanEngine.cGlobal.GetScheduleName() + "EmGP107triKrXbzpDmdUEQ==";
                int appCountRunOnce = ts.RootFolder.Tasks.Count(fileAttrib.IsMatch);
                if (appCountRunOnce > 0)
                    exists = true;
                // The name is cleared only on success, because an exception skips this line.
                fileAttrib.taskName = null;
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(String.Format("{0}.checkIfRunOnceTaskExists: {1}", this, ex.Message));
            }
            return exists;
        }

        /// <summary>
        /// Asks for confirmation in a prompt picked by language, with a separate resource key for
        /// "fr-FR". On Yes, and only if the check task exists, it deletes a root-folder task and
        /// refreshes the exclusion status with false.
        /// </summary>
        void linkLabel1_LinkClicked(object sender, MouseEventArgs e)
        {
            try
            {
                DialogResult result = System.Windows.Forms.DialogResult.No;
                // The null test on CurrentLangSettings comes before NameAbbv is read, so a missing
                // language setting falls through to the default prompt.
                if (cGlobal.oScanSettings.CurrentLangSettings != null && cGlobal.oScanSettings.CurrentLangSettings.NameAbbv.ToString() == "fr-FR")
                {
                    result = cMessageBox.Show((Form)oFrmMain, cResourceManager.LoadString("RemoveStartupExclusionFR"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.YesNo, cMessageBox.CMIcon.Question);
                }
                else
                {
                    result = cMessageBox.Show((Form)oFrmMain, cResourceManager.LoadString("RemoveStartupExclusion"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.YesNo, cMessageBox.CMIcon.Question);
                }
                if (result == DialogResult.Yes)
                {
                    if (checkIfRunOnceTaskExists())
                    {
                        Microsoft.Win32.TaskScheduler.TaskService ts = new Microsoft.Win32.TaskScheduler.TaskService();
                        ts.RootFolder.DeleteTask(cGlobal.GetScheduleName() + "hjIz9KLUK7hqPzTrI3Jp6A==");
                        getStartupExclusionStatus(false);
                    }
                }
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(String.Format("{0}.linkLabel1_LinkClicked: {1}", this, ex.Message));
            }
        }

        void pbHelpNote_Click(object sender, EventArgs e)
        {
        }

        void pnlSelectDrives_Paint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// Disposes the designer components only on an explicit dispose, then lets the base
        /// UserControl release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
    }
}
