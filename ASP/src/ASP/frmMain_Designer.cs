using System;
using System.Linq;
using System.Windows.Forms;
using System.Web;

using ScanEngine;
using ScanEngine.Core;
using ASP.UserControls;
using HomeClientExports;

namespace ASP
{
    partial class frmMain
    {
        private void UpdateToolStripItemLanguages(ScanEngine.Core.cLanguageSettings oLangSettings_)
        {
            ToolStripMenuItem oToolStripMenuItemNew = new ToolStripMenuItem(oLangSettings_.DisplayName, oLangSettings_.ImageFlag);
            cmsMain.Items.Add(oToolStripMenuItemNew);     
        }


        

        #region NO LIVE INFECTION TRAY
        /// <summary>
        /// Method shows the NL Not Infected Nag1 Tray/Notification pop-up.
        /// </summary>
        private void ShowNotInfectedNagOneTray()
        {
            //Reset the NoLiveInfection tray nag count.
            cGlobal.oScanSettings.Nag_Number_NLNoInfection_Tray = 0;
            ASP.Nags.frmNLNoInfection_Tray1 frmNLNoInfection_Tray = new Nags.frmNLNoInfection_Tray1();
            frmNLNoInfection_Tray.ShowDialog();

            // The checkbox is inverted: ticking "never show" stores false, so the nag is no longer
            // offered.
            cGlobal.oScanSettings.IsShown_NLNoInfection_Tray_Nag = !frmNLNoInfection_Tray.NeverShowDialog;

            // ShowResults is read only after ShowDialog returns, so the main UI opens after the
            // pop-up has closed, never alongside it.
            if (frmNLNoInfection_Tray.ShowResults)
            {
                // Cleared before reopening so the main window does not treat this as an
                // alert-screen launch.
                cGlobal.FromAlertScreen = false;
                // Reopening goes through the same handler a second instance uses to pass its
                // command line, with "Ui" as the only argument, so tray and command line share one
                // path into the main window.
                COMMAND_LINE_PARAM = (new string[] { "Ui" }).ToList();
                this.SingleInstance_OnMessageReceivedEvent(COMMAND_LINE_PARAM.ToArray());
            }
        }

        /// <summary>
        /// Method shows the NL Not Infected Nag2 Tray/Notification pop-up.
        /// </summary>
        private void ShowNotInfectedNagTwoTray()
        {
            //Reset the NoLiveInfection tray nag count.
            cGlobal.oScanSettings.Nag_Number_NLNoInfection_Tray = 0;
            ASP.Nags.frmNLNoInfection_Tray2 frmNLNoInfection_Tray = new Nags.frmNLNoInfection_Tray2();
            frmNLNoInfection_Tray.ShowDialog();

            cGlobal.oScanSettings.IsShown_NLNoInfection_Tray_Nag = !frmNLNoInfection_Tray.NeverShowDialog;

            if (frmNLNoInfection_Tray.ShowResults)
            {
                cGlobal.FromAlertScreen = false;
                COMMAND_LINE_PARAM = (new string[] { "Ui" }).ToList();
                this.SingleInstance_OnMessageReceivedEvent(COMMAND_LINE_PARAM.ToArray());
            }
        }

        /// <summary>
        /// Method shows the NL Not Infected Nag3 Tray/Notification pop-up.
        /// </summary>
        private void ShowNotInfectedNagThreeTray()
        {
            //Reset the NoLiveInfection tray nag count.
            cGlobal.oScanSettings.Nag_Number_NLNoInfection_Tray = 0;
            ASP.Nags.frmNLNoInfection_Tray3 frmNLNoInfection_Tray = new Nags.frmNLNoInfection_Tray3();
            frmNLNoInfection_Tray.ShowDialog();

            cGlobal.oScanSettings.IsShown_NLNoInfection_Tray_Nag = !frmNLNoInfection_Tray.NeverShowDialog;

            if (frmNLNoInfection_Tray.ShowResults)
            {
                cGlobal.FromAlertScreen = false;
                COMMAND_LINE_PARAM = (new string[] { "Ui" }).ToList();
                this.SingleInstance_OnMessageReceivedEvent(COMMAND_LINE_PARAM.ToArray());
            }
        }

        /// <summary>
        /// Method shows the NL Not Infected Nag50Per Tray/Notification pop-up.
        /// </summary>
        private void ShowNotInfectedNagOnPercTray()
        {
            // This variant keeps no nag counter; its show-again state lives in the registry
            // instead of in oScanSettings.
            ASP.Nags.frmNLNoInfection50Per_Tray4 frmNLNoInfection_Tray = new Nags.frmNLNoInfection50Per_Tray4();
            frmNLNoInfection_Tray.ShowDialog();

            // Remember whether the 50 percent tray nag may be shown again.
            cGlobal.SaveToRegistry("ShowNLNagOne50PercTray", (frmNLNoInfection_Tray.NeverShowDialog ? 0 : 1), 
                Microsoft.Win32.RegistryValueKind.DWord);

            // ShowResults is read only after the dialog has closed, as in the other tray nags.
            if (frmNLNoInfection_Tray.ShowResults)
            {
                cGlobal.FromAlertScreen = false;
                COMMAND_LINE_PARAM = (new string[] { "Ui" }).ToList();
                this.SingleInstance_OnMessageReceivedEvent(COMMAND_LINE_PARAM.ToArray());
            }
        }
        #endregion


        private void CallJsCmndHaveLicense()
        {
            // The page receives true only when a registration exists and has not expired; an
            // expired registration counts as unlicensed.
            this.webMainWindow.Document.InvokeScript("HaveLicense", new Object[]
            {
                cGlobal.cRegDetails.IsRegistered && !cGlobal.cRegDetails.IsExpired
            });
        }

        private void DisableAllTabs()
        {
            // The schedule and ignore-list tabs are cached in locals; every settings tab is
            // switched together so none stays usable while the others are locked.
            System.Windows.Forms.cMultiResTabButton oTabSchedule = this.oSettingsUI.cTabSchedule;
            System.Windows.Forms.cMultiResTabButton oTabIgnorelist = this.oSettingsUI.cTabIgnorelist;
            this.oSettingsUI.cTabGenSettings.Enabled = this.oSettingsUI.cTabCustomScan.Enabled = false;
            oTabIgnorelist.Enabled = false;
            oTabSchedule.Enabled = false;
        }

        private void EnableAllTabs()
        {
            System.Windows.Forms.cMultiResTabButton oTabSchedule = this.oSettingsUI.cTabSchedule;
            System.Windows.Forms.cMultiResTabButton oTabIgnorelist = this.oSettingsUI.cTabIgnorelist;
            this.oSettingsUI.cTabGenSettings.Enabled = this.oSettingsUI.cTabCustomScan.Enabled = true;
            oTabIgnorelist.Enabled = true;
            oTabSchedule.Enabled = true;
        }


        /// <summary>
        /// Disables the cancel option in the context menu provided by the TrayIcon.
        /// </summary>
        private void UpdateTrayIconContextMenu()
        {
            // Index 2 is the cancel entry; the count check keeps a shorter menu from throwing
            // ArgumentOutOfRangeException.
            if (this.NotifyIconContextMenu.Items.Count > 2)
            {
                //cancel group
                this.NotifyIconContextMenu.Items[2].Enabled = false;
            }
        }

        private void ShowKillRootKitScreen()
        {
            // The scan panel and the navigation buttons are hidden before the rootkit script runs,
            // so the page shows only the rootkit view.
            this.webMainWindow.Document.GetElementById("pnlScan").Style = "display:none;";
            this.webMainWindow.Document.GetElementById("prtltBtnNavigation").Style = "display:none;";
            this.webMainWindow.Document.InvokeScript("KillRootkit");
        }

        /// <summary>
        /// Enables the cancel option in the context menu provided by the TrayIcon.
        /// </summary>
        private void UpdateTrayIcon()
        {
            // Same index 2 cancel entry and count guard as in UpdateTrayIconContextMenu, but
            // re-enabling it.
            if (this.NotifyIconContextMenu.Items.Count > 2)
            {
                //cancel group
                this.NotifyIconContextMenu.Items[2].Enabled = true;
            }
        }

        private void HideScannerUiControl()
        {
            this.oScannerUI.Visible = false;
        }

        /// <summary>
        /// Silently reports the scanner's infection counts.
        /// </summary>
        private void ReportScannerStats()
        {
            // The counts are read from the engine at call time, so this must run after the scan
            // has filled them; the last two arguments are always zero here.
            LoadUrlForTrackingSilently(cGlobal.ReportOnlineScanRecorder("myLEOSResponsiveScan", this.oScannerUI.oScanEngine.CookiesInfectionCount, this.oScannerUI.oScanEngine.MemoryInfectionCount, this.oScannerUI.oScanEngine.RegistryInfectionCount, this.oScannerUI.oScanEngine.FileInfectionCount, this.oScannerUI.oScanEngine.WindowsSettingInfectionCount, this.oScannerUI.oScanEngine.TotalItemsFound, this.oScannerUI.oScanEngine.TotalCategoriesScanned, 0, 0));
        }


        private void HideFinishSuccessfulMsg()
        {
            // The argument 2 is passed to the page script, which decides what that value means.
            this.webMainWindow.Document.InvokeScript("finishSuccessMsg", new Object[] { 2 });
        }

        /// <summary>
        /// Shows the Result Screen control to the user.
        /// </summary>
        private void ShowResultScreenUiControl()
        {
            // The control is made visible before LoadScreen and raised last, so it loads while
            // shown and ends up above the other controls.
            this.oResultScreenUI.Visible = true;
            this.oResultScreenUI.LoadScreen();
            this.oResultScreenUI.BringToFront();
        }

        /// <summary>
        /// Tells the page whether a valid, unexpired license is present.
        /// </summary>
        private void IsProductRegistered()
        {
			// Sends the same license value as CallJsCmndHaveLicense.
			webMainWindow.Document.InvokeScript("HaveLicense", new Object[] { cGlobal.cRegDetails.IsRegistered && !cGlobal.cRegDetails.IsExpired });
        }

        private void ReportCustomScanCnclmyLEOSCustomScan()
        {
            this.oScannerUI.webScaner.Document.InvokeScript("ScanComplete", new Object[] { "myLEOSCustomScan" });
        }

        private void ReportScanAreaMyLEOSFullScan()
        {
            // The area name is the enum member's name as a string, not its number.
            this.oScannerUI.webScaner.Document.InvokeScript("AddScanAreas", new Object[] { Convert.ToString(ScanEngine.Core.cEnums.eScanArea.WindowsSettings), 0 });
        }


        
        /// <summary>
        /// Shows the finish UI control to the user.
        /// </summary>
        private void ShowFinishUiControl()
        {
            this.oFinishUI.refreshDetails();
            this.oFinishUI.Visible = true;
            this.oFinishUI.BringToFront();
        }

        /// <summary>
        /// Inits and Displays the FinishClean UiControl
        /// </summary>
        private void ShowFinishCleanUiControl()
        {           
            // InitControl runs before refreshDetails so the details are filled into a freshly
            // initialised control.
            this.oFinishCleanUI.InitControl();
            this.oFinishCleanUI.refreshDetails();
            this.oFinishCleanUI.Visible = true;
            this.oFinishCleanUI.BringToFront();
        }

        /// <summary>
        /// Clears the cleanItem label in the UiCleaner control
        /// </summary>
        private void SetCleanItemLabelWhitespace()
        {
            this.oCleanerUI.clblCleanItem.Text = String.Empty;
        }

        private void SetCleanControlCleanTitle()
        {
            this.oCleanerUI.clblCleanTitle.Text = ScanEngine.Core.cResourceManager.LoadString("EnCleaning"); 
        }

        /// <summary>
        /// Sets the marquee style for the progress bar in the UiCleaner control
        /// </summary>
        private void SetCleanProgressBarMarquee()
        {
            this.oCleanerUI.prgBarClean.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
        }

        /// <summary>
        /// Sets the maximum value for the progress bar in the UiCleaner control, 100.
        /// </summary>
        private void SetCleanProgressBarMax()
        {
            this.oCleanerUI.prgBarClean.Maximum = 100;
        }

        /// <summary>
        /// Sets the minimum value for the progress bar in the UiCleaner control, 0.
        /// </summary>
        private void SetCleanProgressBarMin()
        {
            this.oCleanerUI.prgBarClean.Minimum = 0;
        }

        private void ShowCleanScreen()
        {
            // The meaning of the ShowScreen arguments is set by ShowScreen itself;
            // ShowCleanerUiControl passes the same values.
            this.ShowScreen(10, 2, true);
        }

        private void RemoveActiveInfections()
        {
            try
            {
                // The progress RPC is sent only when the scan was started from the PC; other
                // starts go straight to removal.
                if (cGlobal.isCustomScanFromPC)
                {
                    HomeClient.RpcSetProgress_(HomeClient.eStatuses.eStatusCleaningStarted, 
                        ScanEngine.Core.cResourceManager.LoadString("CleaningInfections"), 
                        this.oScannerUI.TotalItemCount, 1, 
                        HomeClient.EXIT_CODES.EXIT_CODE_OK, 1, 
                        1, HomeClient.OptCompleteStatuses.eNoneNeeded);
                }
                // Quarantine is allowed before removal so removed items can be quarantined.
                this.oScannerUI.oScanEngine.AllowQuarantine = true;
                this.oScannerUI.oScanEngine.RemoveSpywares(true);
            }
            catch (System.Exception e)
            {
                // Failures are only logged with the form name, so a failed clean leaves the UI as
                // it was.
                this.utils.WriteToFile(String.Format("{0}:{1}", this.Name, e.Message));
            }
        }

        /// <summary>
        /// CleanerUI visibility setter method
        /// </summary>
        private void ShowCleanerUiControl()
        {
            //show cleaner screen
            this.ShowScreen(10, 2, true);

        }

        private void RemoveOptionalActiveInfections()
        {
            // Quarantine is allowed here as well; unlike RemoveActiveInfections this call has no
            // try/catch, so errors reach the caller.
            this.oScannerUI.oScanEngine.AllowQuarantine = true;
            this.oScannerUI.oScanEngine.RemoveOptionalSpywares();
        }

        private void RequestShutDown()
        {
            try
            {
                // Only an explicit Yes triggers the shutdown request; any other answer clears
                // isEngineReset.
                if (cMessageBox.Show(this, ScanEngine.Core.cResourceManager.LoadString("RebootRequired"), ScanEngine.cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.YesNo, cMessageBox.CMIcon.Information) == DialogResult.Yes)
                {
                    this.utils.WriteToFile("Shutting down the system");
                    // The argument 6 is passed through to SystemShutDown unchanged.
                    this.utils.SystemShutDown(6);
                }
                else
                {
                    cGlobal.isEngineReset = false;
                }
            }
            catch (System.Exception e)
            {
                this.utils.WriteToFile(String.Format("{0}:{1}", this.Name, e.Message));
            }
        }

        private void NewWebMainWindow_TimeElapsed()
        {
            // Reads the elapsed time text shown by the scanner page; it throws if the page has no
            // "ttlTime" element.
            this.oScannerUI.TimeElapsed = Convert.ToString(this.oScannerUI.webScaner.Document.GetElementById("ttlTime").InnerHtml);
        }

        private void UserControlShowResultScreen()
        {
            this.oResultScreenUI.Visible = true;
            this.oResultScreenUI.LoadScreen();
            this.oResultScreenUI.BringToFront();
        }

        private void SetCleanControlQuarantineTaskTitle()
        {
            this.oCleanerUI.clblCleanTitle.Text = ScanEngine.Core.cResourceManager.LoadString("EnQuarantiningTitle"); 
        }

        private void TakeTimeTextHolder()
        {
            // Disables the cancel entry at index 2, guarded by the menu size like the other tray
            // menu methods.
            if (this.NotifyIconContextMenu.Items.Count > 2)
            {
                //cancel group
                this.NotifyIconContextMenu.Items[2].Enabled = false;
            }
        }

        private void EndTimeCounter()
        {
            // Re-enables the cancel entry at index 2 when the menu has it.
            if (this.NotifyIconContextMenu.Items.Count > 2)
            {
                //cancel group
                this.NotifyIconContextMenu.Items[2].Enabled = true;
            }
        }

        private void CyclePanelsIntoVisibility()
        {
            this.Activate();
            // The window is activated first, then all progress overlays are closed.
            this.oShowProgressTrans.CloseAll();
        }

        /// <summary>
        /// Enables cancel functionality in the TrayIcon contextmenu.
        /// </summary>
        private void ShowCancelClicker()
        {
            if (this.NotifyIconContextMenu.Items.Count > 2)
            {
                //cancel group
                this.NotifyIconContextMenu.Items[2].Enabled = true;
            }
        }

        /// <summary>
        /// Calls the coresponding js function with the screen index of 5.
        /// </summary>
        private void ShowPercentageNotInfectedScreen()
        {
            // 5 is the menu index the page script highlights.
            webMainWindow.Document.InvokeScript("HighlightNavigationMenu", new object[] { 5 });
        }

        /// <summary>
        /// Brings the settings control, where the phone number is set, to the front.
        /// </summary>
        private void ShowPhoneNoScreen()
        {
            oSettingsUI.BringToFront();
        }


        /// <summary>
        /// Saves the phone number, refreshes the cached value in cResourceManager
        /// and re-localizes the page.
        /// </summary>
        private void UpdateOurPhoneButton()
        {
            // The cached phone number and the page are refreshed only when the save succeeds; on
            // failure nothing is updated.
            if (this.oSettingsUI.oUpdator.UpdateTelephoneNo(this.oSettingsUI.oUpdator.PhoneDetails))
            {
                ScanEngine.Core.cResourceManager.SetPhoneNo();
                // The page calls are marshalled to the browser control's thread, since WebBrowser
                // may be used only from its UI thread.
                ControlExtensions.UIThread(webMainWindow, () =>
                {
                    // ChangeLanguage runs before LocalizeIndex so the page has the current
                    // language before the strings are reapplied.
                    this.webMainWindow.Document.InvokeScript("ChangeLanguage", new object[] { ScanEngine.cGlobal.oScanSettings.CurrentLangSettings.NameAbbv.ToString() });
                    this.webMainWindow.Document.InvokeScript("LocalizeIndex", Strings());
                });                
            }
        }

        private void ShowPhoneNumberSaved()
        {
            cMessageBox.Show(this, ScanEngine.Core.cResourceManager.LoadString("PhoneNumberSaved"), ScanEngine.cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
        }

        private void ShowPhoneNumberNotSaved()
        {
            cMessageBox.Show(this, ScanEngine.Core.cResourceManager.LoadString("PhoneNumberNotSaved"), ScanEngine.cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
        }

        /// <summary>
        /// Calls the coresponding js function with the screen index of 5.
        /// </summary>
        private void ShowPercentageNotInfectedScreenCleanUp()
        {
			webMainWindow.Document.InvokeScript("HighlightNavigationMenu", new object[] { 5});
        }
        
        /// <summary>
        /// Silent showing of the settings UI
        /// </summary>
        private void ShowSettingUiControl()
        {
            this.oSettingsUI.BringToFront();
        }

        /// <summary>
        /// Shows the scan panel of the page again.
        /// </summary>
        private void RemindMeLaterCSAD()
        {
            // Reverses the hiding done in ShowKillRootKitScreen for the scan panel only; the
            // navigation stays hidden.
            this.webMainWindow.Document.GetElementById("pnlScan").Style = "display:block;";
        }

        /// <summary>
        /// UtilityKit is the name of new user control that contains TuneUp, FakeAntivirus and ProtectPC products.  
        /// This is the method that call in JS for tuneup.  It shows the utility kit control for tuneup.
        /// </summary>
        private void ShowUtilityKitUiControl()
        {
            this.oUtilityKit.Visible = true;
            //Init Control with TuneUp.
            this.oUtilityKit.InitControl(false);
            this.oUtilityKit.BringToFront();
            // 11 is the utility kit's menu index on the page.
            this.webMainWindow.Document.InvokeScript("HighlightNavigationMenu", new Object[] { 11 });
        }

        /// <summary>
        /// UtilityKit is the name of new user control that contains TuneUp, FakeAntivirus and ProtectPC products.  
        /// This is the method that call in JS for ProtectPC or FakeAntivirus.
        /// It shows the utility kit control for ProtectPC or FakeAntivirus.
        /// </summary>
        private void CallFakeAntivirusORProtectPC()
        {
            this.oUtilityKit.Visible = true;
            //Init Control with PC Protector or FakeAntivirus.
            this.oUtilityKit.InitControl(true);
            this.oUtilityKit.BringToFront();
            //Select the TuneUp Menu.
            this.webMainWindow.Document.InvokeScript("HighlightNavigationMenu", new Object[] { 11 });
        }


        /// <summary>
        /// Hide UtilityKit UiControl and Show Scanner UIControl back.
        /// </summary>
        private void HideUtilityKitUiControl()
        {
            this.oUtilityKit.Visible = false;
            // The utility kit is hidden before the scanner screen is shown and the launch command
            // runs.
            this.ShowScreen(1, 1, true);
            this.AASLaunch_Command();
        }
    }
}
