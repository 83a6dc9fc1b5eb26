/*
 * Decides, on each timer tick, which prompt dialog to show while the main form is minimized to the
 * tray or cGlobal.isSOTOn is set, and then acts on the user's choice. asynchronousTrayMenuUpdate
 * first asks otoCrossPromoToBeShown whether the last scan log holds only empty result lists and
 * stores the answer in m_bState. It then runs either updateStatus_crosspromo or updateStatus. Both
 * stop timerTask4 before opening a modal dialog, and neither re-enables it in this code. A choice
 * that asks for a scan becomes a COMMAND_LINE_PARAM list passed to
 * SingleInstance_OnMessageReceivedEvent. The file also holds a silent URL loader, a startup
 * registry check that can end the process, and a parent-process watchdog.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Permissions;
using System.Timers;
using System.Windows.Forms;
using Microsoft.Win32;
using ScanEngine;
using ScanEngine.Core;
using ScanEngine.Utils;

namespace ASP
{
    #region NAG_EXIT_TRAY

    /// <summary>
    /// Shows the nag pop up when the ASP is minimized to tray
    /// </summary>
    public partial class frmMain : Form
    {
        #region OPEN_URL_INT_SILENTLY

        /// <summary>
        /// Silenty open Url in integration delivery
        /// </summary>
        /// <param name="url">the url</param>
        public void LoadUrlForTrackingSilently(string url)
        {
            // The browser is never added to a form; webBrowser_DocumentCompleted disposes it when
            // DocumentCompleted fires for the loaded page.
            try
            {
                WebBrowser wbrowser = new WebBrowser();
                wbrowser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(webBrowser_DocumentCompleted);
                // Script errors from the loaded page are suppressed so no error dialog reaches the
                // user during the silent load.
                wbrowser.ScriptErrorsSuppressed = true;
                wbrowser.Navigate(url);
                // Blocks the calling thread for 500 ms after navigation starts; navigation
                // continues on its own, so the method can return before the page has finished
                // loading.
                System.Threading.Thread.Sleep(500);
            }
            catch (Exception exc)
            {
                // A failure while creating the control or navigating is only logged, so the caller
                // gets no signal that the URL was not loaded.
                utils.WriteToFile(string.Format("{0} - Something went wrong in the LoadUrlForTrackingSilently method. Error {1}", this, exc.Message));
            }
        }
        #endregion

        #region TASKBAR_MENU_UDPATE

        private void CheckIfWebBrowserControlIsInstalled()
        {
            try
            {
                int orvalue = 0;

                // Registry.GetValue returns null when the key is absent, which Convert.ToInt32
                // turns into 0. It returns the default -1 when the key exists but the named value
                // does not. A positive value therefore leads to shutdown, 0 does nothing, and a
                // negative value is logged.
                orvalue = Convert.ToInt32(Registry.GetValue(string.Format("{0}\\{1}", Registry.LocalMachine.Name, "Software\\Microsoft\\Internet Explorer\\Main"), "FeatureControl\\FEATURE_BROWSER_EMULATION", -1));
                if (orvalue > 0)
                {
                    // The value and the flag are recorded before any exit call, since
                    // Environment.Exit ends the process with code 1 straight after
                    // Application.Exit and nothing later in this method runs.
                    cGlobal.oScanSettings.AddInDelayedStartupList(orvalue);
                    cGlobal.isAppClosedForAddinInstallation = true;
                    Application.Exit();
                    Environment.Exit(1);
                }
                else if (orvalue < 0)
                {
                    // Reached when the value name is missing under the key, so the -1 default is
                    // written to the log in place of an exception message.
                    utils.WriteToFile(string.Format("{0} - Something went wrong in the CheckIfWebBrowserControlIsInstalled method . Error {1}", this, orvalue));
                }
            }
            catch (Exception exc)
            {
                // A stored value that Convert.ToInt32 cannot convert ends here, and the
                // application keeps running.
                utils.WriteToFile(string.Format("{0} -  An error occured while checking whether the Web Browser control is installed . Error {1}", this, exc.Message));
            }
        }

        /// <summary>
        /// Disposes the control created by LoadUrlForTrackingSilently once its document has loaded;
        /// the cast relies on the sender being that WebBrowser.
        /// </summary>
        private void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            try
            {
                (sender as WebBrowser).Dispose();
                sender = null;
            }
            catch (Exception exc)
            {
                utils.WriteToFile(string.Format("{0} - Something went wrong in the webBrowser_DocumentCompleted method. Error {1}", this, exc.Message));
            }
        }

        /// <summary>
        /// Updates the tray menu
        /// </summary>
        private void updateStatus(bool okToShowMooxNags = true)
        {
            try
            {
                utils.WriteToFile("is ok to show moox nag");

                // Nothing is shown while cGlobal.IsSelfProtectionOn() reports true. Nothing is
                // shown either unless the SOT flag is set or the form is minimized to the tray.
                if ((cGlobal.IsSelfProtectionOn() == false))
                {
                    if (cGlobal.isSOTOn || minimizedToTray)
                    {
                        // If the result toaster form is already visible, the timer is stopped and
                        // the method returns, so two prompts are not stacked.
                        foreach (Form f in Application.OpenForms)
                        {
                            if (f.Visible == true && f.Name == "frmResultToasterNormal")
                            {
                                timerTask4.Stop();
                                timerTask4.Enabled = false;
                                return;
                            }

                        }

                        // Example: with IsShowOneTimeCleanNag_EXIT_TRAY at 3, the one-time exit
                        // nag server setting decides. With 7 and IsFreeCleanDone at 0, the
                        // standard exit tray setting decides instead. Either payload defaults to
                        // 1, so a missing setting allows the nags.
                        int isOKToShowMooxNags = 0;
                        if (cGlobal.cUserExperienceSettings.IsShowOneTimeCleanNag_EXIT_TRAY < 7 || //The nag should be shown for the first 7 times
                            cGlobal.cUserExperienceSettings.IsFreeCleanDone == 1) //When the clean has already been done
                        {
                            isOKToShowMooxNags = Convert.ToInt32(cGlobal.GetPayLoad(cGlobal.ShowOneTimeExitNagSettingInServer, 1));//Item1  
                        }
                        else //When it comes to the standard nag, the nag is to be shown every time when ASP is not in silent moode and the user has not opted to turn
                        {//off the nag using the actions like pro, buynow, renew or registration
                            isOKToShowMooxNags = Convert.ToInt32(cGlobal.GetPayLoad(cGlobal.ShowEXitTrayNagSettingInServer, 1));//Item1
                        }
                        // Any value other than 1 falls to the else branch at the end, which stops
                        // timerTask4, so the server switch turns this tick source off.
                        if (isOKToShowMooxNags == 1)
                        {
                            // A missing scan-remaining value reads as 0 and goes to the no-scans
                            // branch. A negative count matches neither branch, so nothing is shown
                            // and the timer keeps running.
                            int nScansRemaining = Convert.ToInt32(cGlobal.GetPayLoad(cRegistrySettingsKeyNames.SCANSREMAINING, 0));//Reading the scan resting count 
                            int lastSilentNag_UnixDt = Convert.ToInt32(cGlobal.GetPayLoad(cRegistrySettingsKeyNames.LastSilentNagShowDate, 0));

                            if (nScansRemaining > 0)
                            {
                                //Pausing the timer until the current operations are completed
                                utils.WriteToFile("**Stop tray pop up");

                                // The timer is stopped before any modal dialog so that further
                                // Elapsed events do not start another prompt while this one is
                                // open.
                                timerTask4.Stop();
                                timerTask4.Enabled = false;


                                // The branches below form a priority chain. A valid, unexpired
                                // registration wins, then the three-time exit nag counter, then
                                // the one-time clean conditions, and last the NL one-time email
                                // setup type. Only the first matching branch runs on a tick.
                                if (cGlobal.cRegDetails.IsRegistered && cGlobal.cRegDetails.IsExpired == false)
                                {
                                    // Registered users get the result dialog with the remaining
                                    // count. StopResultRosterNag is written as 0 when the user
                                    // ticks never-show and as 1 otherwise.
                                    ASP.Nags.frmResultRoaster res = new ASP.Nags.frmResultRoaster(nScansRemaining);
                                    res.ShowDialog();
                                    cGlobal.SubmitRegValues(cRegistrySettingsKeyNames.StopResultRosterNag, (res.NeverShowDialog ? 0 : 1), RegistryValueKind.DWord);

                                    #region USER_WANTS_TO_RESUME_PROTECTION , JUST CALL SCAN

                                    if (res.ShowResults)
                                    {
                                        cGlobal.SilentUser = false;
                                        COMMAND_LINE_PARAM = new List<string>(new string[] { "/scanfromtfc" });

                                        ShowWindow();
                                        // When ParseDateToTimeInHours returns less than 24, the
                                        // scan request is delivered straight away; otherwise
                                        // screen 1 is opened through ShowScreen and no scan is
                                        // requested.
                                        if (ParseDateToTimeInHours() < 24)
                                        {
                                            SingleInstance_OnMessageReceivedEvent(COMMAND_LINE_PARAM.ToArray());
                                        }
                                        else
                                        {
                                            ShowScreen(1, 1, true);
                                        }
                                    }

                                    #endregion

                                }
                                //Show Nags forcibly for every 3 times; This condition should be checked before the one time clean nag since it should be set false so that the one time scan nag should not stop ; Now these conditions are explicitly handled in the NL section
                                else if (cGlobal.cUserExperienceSettings.IsShowthreeTimeExitNag_EXIT_TRAY < 3)
                                {

                                    // When called off the UI thread, the work is handed to
                                    // Show_threeTimeTrayMenu_NagMessage through Invoke. The inline
                                    // code below runs only on the UI thread.
                                    if (this.InvokeRequired)
                                    {
                                        this.Invoke(new MethodInvoker(() => Show_threeTimeTrayMenu_NagMessage(nScansRemaining)));
                                    }
                                    else
                                    {
                                        // The counter is set to 1, not incremented, before the
                                        // dialog shows. Since 1 is still below 3, this branch
                                        // stays selected on later ticks unless other code changes
                                        // the value.
                                        cGlobal.cUserExperienceSettings.IsShowthreeTimeExitNag_EXIT_TRAY = 1;
                                        // English NL one-time email setups get the infection nag,
                                        // and other setup types get the result dialog. An NL setup
                                        // in another language shows nothing here.
                                        if (cGlobal.setupType == cEnums.eSetupType.NL_ONE_TIME_EMAIL_REGISTER && cGlobal.oScanSettings.CurrentLangSettings.NameAbbv == "en")
                                        {
                                            //Nag reads as registration oriented if any threat is there or else availablity of other product is highlighted
                                            if (cGlobal.cUserExperienceSettings.IsShown_NLInfection_Tray_Nag == true)
                                            {
                                                ASP.Nags.frmNLWithInfection_Tray res = new ASP.Nags.frmNLWithInfection_Tray(nScansRemaining);
                                                res.ShowDialog();
                                                // IsShown_NLInfection_Tray_Nag is cleared when the
                                                // user chooses never-show, which turns this nag off
                                                // on later ticks through the check above.
                                                cGlobal.cUserExperienceSettings.IsShown_NLInfection_Tray_Nag = !(res.NeverShowDialog);

                                                #region USER_WANTS_TO_RESUME_PROTECTION , JUST CALL SCAN


                                                if (res.ShowResults)
                                                {
                                                    cGlobal.SilentUser = false;
                                                    // This branch requests the scan with
                                                    // "/scanfromfreetool" and does not call ShowWindow
                                                    // first, unlike the other branches.
                                                    COMMAND_LINE_PARAM = new List<string>(new string[] { "/scanfromfreetool" });

                                                    SingleInstance_OnMessageReceivedEvent(COMMAND_LINE_PARAM.ToArray());

                                                }

                                                #endregion

                                            }
                                        }
                                        else if (cGlobal.setupType != cEnums.eSetupType.NL_ONE_TIME_EMAIL_REGISTER)
                                        {
                                            // Same dialog and registry write as the registered
                                            // branch, but the scan is requested without the
                                            // 24-hour check.
                                            ASP.Nags.frmResultRoaster res = new ASP.Nags.frmResultRoaster(nScansRemaining);
                                            res.ShowDialog();
                                            cGlobal.SubmitRegValues(cRegistrySettingsKeyNames.StopResultRosterNag, (res.NeverShowDialog ? 0 : 1), RegistryValueKind.DWord);

                                            #region USER_WANTS_TO_RESUME_PROTECTION , JUST CALL SCAN

                                            if (res.ShowResults)
                                            {
                                                cGlobal.SilentUser = false;
                                                COMMAND_LINE_PARAM = new List<string>(new string[] { "/scanfromtfc" });

                                                ShowWindow();
                                                SingleInstance_OnMessageReceivedEvent(COMMAND_LINE_PARAM.ToArray());
                                            }

                                            #endregion
                                        }
                                    }
                                }

                                //Else show the cross promo, in case user has not chosen the registration or upgrade option
                                else if (cGlobal.cUserExperienceSettings.IsShowOneTimeCleanNag_EXIT_TRAY < 7 || //The nag should be shown for the first 7 times
                                    cGlobal.cUserExperienceSettings.IsFreeCleanDone == 1 || //When the clean has already been done
                                    (cGlobal.cUserExperienceSettings.GetFreeAppRegistered()==1 &&
                                    cGlobal.cUserExperienceSettings.IsFreeCleanDone == 0 &&
                                    cGlobal.cUserExperienceSettings.IsServerInformedForFreeCleaning == 1) ||
                         (cGlobal.setupType == cEnums.eSetupType.NL_ONE_TIME_EMAIL_REGISTER)) 
                                //OR the is show banner to free users check is true along with the IsFreeCleanDone =0 and Isserverinformed =0
                                //(When it comes to the standard nag, the nag is to be shown every time when ASP is not in silent mode)
                                {

                                    if (isOKToShowMooxNags == 1)
                                    {
                                        if (this.InvokeRequired)
                                        {
                                            // Off the UI thread, oCrosspromo_To_FreeClean does the
                                            // work through Invoke, and the inline dialog code is
                                            // skipped.
                                            this.Invoke(new MethodInvoker(() => oCrosspromo_To_FreeClean(nScansRemaining)));
                                        }
                                        else
                                        {
                                            // The counter is set to 1, which keeps the "< 7"
                                            // condition true on later ticks.
                                            cGlobal.cUserExperienceSettings.IsShowOneTimeCleanNag_EXIT_TRAY = 1;
                                            ASP.Nags.frmResultNag res = new ASP.Nags.frmResultNag(nScansRemaining);
                                            res.ShowDialog();
                                            cGlobal.SubmitRegValues(cRegistrySettingsKeyNames.StopResultRosterNag, (res.NeverShowDialog ? 0 : 1), RegistryValueKind.DWord);

                                            #region USER_WANTS_TO_RESUME_PROTECTION , JUST CALL SCAN


                                            if (res.ShowResults)
                                            {
                                                cGlobal.SilentUser = false;
                                                COMMAND_LINE_PARAM = new List<string>(new string[] { "/scanfromtfc" });

                                                ShowWindow();
                                                SingleInstance_OnMessageReceivedEvent(COMMAND_LINE_PARAM.ToArray());
                                                Form oform = this;
                                                // After the scan request, the registration dialog is
                                                // created with a reference to this form and shown
                                                // through Progress_Show, followed by Progress_Close.
                                                ASP.Nags.frmRegisterNag regFrm = new ASP.Nags.frmRegisterNag(ref oform);
                                                Progress_Show(regFrm, true);
                                                Progress_Close();


                                                // RestartApplication runs only if the registration
                                                // dialog set its RestartApplication flag.
                                                if (regFrm.RestartApplication == true)
                                                {
                                                    RestartApplication();
                                                }

                                            }

                                            #endregion

                                        }
                                    }
                                }


                                else if (cGlobal.setupType == cEnums.eSetupType.NL_ONE_TIME_EMAIL_REGISTER)
                                {

                                    if (this.InvokeRequired)
                                    {
                                        // Off the UI thread,
                                        // display_Nag_For_OneTime_MetroTrialUser_EXIT_TRAY does
                                        // the work through Invoke.
                                        this.Invoke(new MethodInvoker(() => display_Nag_For_OneTime_MetroTrialUser_EXIT_TRAY(nScansRemaining)));
                                    }
                                    else
                                    {
                                        // This branch sets IsShownedOneTimeNag and stores the
                                        // choice under StopResultNag, not under
                                        // StopResultRosterNag as the other branches do.
                                        cGlobal.cUserExperienceSettings.IsShownedOneTimeNag = 1;
                                        ASP.Nags.frmResultNag_One_Time res = new ASP.Nags.frmResultNag_One_Time(nScansRemaining);
                                        res.ShowDialog();
                                        cGlobal.SubmitRegValues(cRegistrySettingsKeyNames.StopResultNag, (res.NeverShowDialog ? 0 : 1), RegistryValueKind.DWord);

                                        #region USER_WANTS_TO_RESUME_PROTECTION , JUST CALL SCAN

                                        // A non-empty email entered in the dialog is the trigger
                                        // here. The window is shown, a scan is requested, and the
                                        // registration dialog opens through the help-menu close
                                        // handler.
                                        if (!string.IsNullOrEmpty(res.Email))
                                        {
                                            cGlobal.SilentUser = false;
                                            COMMAND_LINE_PARAM = new List<string>(new string[] { "/scanfromtfc" });

                                            ShowWindow();
                                            SingleInstance_OnMessageReceivedEvent(COMMAND_LINE_PARAM.ToArray());

                                            ofrmHelp_oOpenForm_CloseMe_Event(cEnums.eOpenHelpMenuItem.RegistrationDialog);

                                        }

                                        #endregion

                                    }

                                }
                            }
                            else if (nScansRemaining == 0)
                            {
                                //When there is no scan remaining , stop the pop up
                                timerTask4.Stop();
                                // With no scans left, the timer is stopped. The prompts that
                                // follow depend on the command line and on the okToShowMooxNags
                                // argument.
                                timerTask4.Enabled = false;

                                utils.WriteToFile("frmMain - SCAN REMAINING COUNT = 0");

                                #region  USER_IS_PREMIUM_OR_TRIAL_BUT_HASNT_SCANNED

                                // Desktop-shortcut launches without the silent nag flag show the
                                // result dialog to unregistered users. Any other first argument
                                // clears okToShowMooxNags.
                                if (COMMAND_LINE_PARAM.Count > 0 & okToShowMooxNags)
                                {

                                    if (COMMAND_LINE_PARAM[0].ToLower() == "/scanfromdesktopshortcut".ToLower() &&
                                        !COMMAND_LINE_PARAM.Contains("/scanfromsilentnag") &&
                                        nScansRemaining == 0)
                                    {
                                        if (ParseDateToTimeInHours() >= 0 && !cGlobal.cRegDetails.IsRegistered)
                                        {
                                            ASP.Nags.frmResultRoaster res = new ASP.Nags.frmResultRoaster();
                                            res.ShowDialog();
                                            cGlobal.SubmitRegValues(cRegistrySettingsKeyNames.StopResultRosterNag, (res.NeverShowDialog ? 0 : 1), RegistryValueKind.DWord);
                                            if (res.ShowResults)
                                            {
                                                cGlobal.SilentUser = false;
                                                string param = "OnlyDownload"; //Only to Download the Registration File
                                                // Example: if ParseDateToTimeInHours returns 30,
                                                // BuyNow gets "OptimalClean"; if it returns 10, it
                                                // keeps "OnlyDownload".
                                                if (ParseDateToTimeInHours() > 24)
                                                {
                                                    param = "OptimalClean";

                                                }
                                                cGlobal.BuyNow(param);

                                                // COMMAND_LINE_PARAM is replaced and the window
                                                // shown, but SingleInstance_OnMessageReceivedEvent
                                                // is not called on this path.
                                                COMMAND_LINE_PARAM = new List<string>(new string[] { "/scanfromfreetool" });
                                                ShowWindow();

                                            }

                                        }
                                    }
                                    else
                                    {
                                        // Clearing the flag does not reach the else-if just below
                                        // on this call, because that test belongs to the same
                                        // chain. It does open the NL no-infection block further
                                        // down.
                                        okToShowMooxNags = false;
                                    }
                                }
                                #endregion


                                #region USER_IS_FROM_SILENT_NAG_INTIALLY

                                else if (COMMAND_LINE_PARAM.Count > 0 && okToShowMooxNags == false && nScansRemaining == 0)
                                {
                                    // Reached only when the caller passed false and a command line
                                    // exists. Unregistered or expired users get the result dialog,
                                    // and accepting it opens screen 1.
                                    if (!cGlobal.cRegDetails.IsRegistered || (cGlobal.cRegDetails.IsExpired == true))
                                    {
                                        ASP.Nags.frmResultRoaster res = new ASP.Nags.frmResultRoaster();
                                        res.ShowDialog();
                                        cGlobal.SubmitRegValues(cRegistrySettingsKeyNames.StopResultRosterNag, (res.NeverShowDialog ? 0 : 1), RegistryValueKind.DWord);
                                        if (res.ShowResults)
                                        {
                                            cGlobal.SilentUser = false;
                                            ShowWindow();
                                            ShowScreen(1, 1, true);
                                        }

                                    }

                                }
                                #endregion

                                utils.WriteToFile("state.OkToShowMooxNags : " + okToShowMooxNags.ToString());

                                #region NL_ONE_TIME_SILENT__NO_INFECTION_NAG
                                // The no-infection nags need all three conditions: not registered
                                // or expired, an English NL one-time email setup, and
                                // okToShowMooxNags false.
                                if (
                                    (!cGlobal.cRegDetails.IsRegistered || (cGlobal.cRegDetails.IsExpired == true)) && //Expired or not registered
                                    (cGlobal.setupType == cEnums.eSetupType.NL_ONE_TIME_EMAIL_REGISTER && cGlobal.oScanSettings.CurrentLangSettings.NameAbbv == "en") && //with language constraints
                                    okToShowMooxNags == false
                                    )
                                {

                                    //Checking if time to show NagNo infection Nag;
                                    if (cGlobal.cUserExperienceSettings.IsShown_NLNoInfection_Tray_Nag)
                                    {
                                        utils.WriteToFile("IsShown_NLNoInfection_Tray_Nag : True");
                                        // Nag_Number_NLNoInfection_Tray picks one of four dialogs,
                                        // and a value outside 0 to 3 matches no case. Each case
                                        // calls Invoke only when InvokeRequired is true.
                                        switch (cGlobal.cUserExperienceSettings.Nag_Number_NLNoInfection_Tray)
                                        {
                                            case 0: //First NagWith no infections
                                                if (this.InvokeRequired)
                                                {

                                                    this.Invoke(new MethodInvoker(ShowNotInfectedNagOneTray));

                                                }
                                                break;

                                            case 1: //Second Nag with no infections
                                                if (this.InvokeRequired)
                                                {

                                                    this.Invoke(new MethodInvoker(ShowNotInfectedNagTwoTray));

                                                }
                                                break;

                                            case 2: //Third Nag with no infections
                                                if (this.InvokeRequired)
                                                {

                                                    this.Invoke(new MethodInvoker(ShowNotInfectedNagThreeTray));

                                                }
                                                break;

                                            case 3: //Forth Nag with no infections
                                                if (this.InvokeRequired)
                                                {

                                                    this.Invoke(new MethodInvoker(ShowNotInfectedNagOnPercTray));
                                                }
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        // When the no-infection nag is turned off, the general
                                        // tray nag is used, gated by the same server switch read
                                        // above.
                                        if (isOKToShowMooxNags == 1)//banner on-off switch
                                        {
                                            if (this.InvokeRequired)
                                            {

                                                this.Invoke(new MethodInvoker(Show_TrayMenu_NagMessage));

                                            }

                                        }

                                    }
                                }
                                #endregion
                            }
                        }
                        else
                        {
                            // A server switch other than 1 stops the timer, so no nag of this kind
                            // runs again until it is re-enabled.
                            timerTask4.Stop();
                            timerTask4.Enabled = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from any dialog or registry write ends the tick here, and
                // timerTask4 may already have been stopped by then.
                utils.WriteToFile(string.Format("{0} - Something went wrong in the updateStatus method. Error {1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Used when the last scan found nothing. It applies the same self-protection, tray and
        /// toaster checks as updateStatus, then shows the parameterless result dialog. Unlike
        /// updateStatus, it writes no registry value and leaves SilentUser unchanged.
        /// </summary>
        private void updateStatus_crosspromo()
        {
            try
            {

                if ((cGlobal.IsSelfProtectionOn() == false))
                {
                    if (cGlobal.isSOTOn || minimizedToTray)
                    {

                        foreach (Form f in Application.OpenForms)
                        {
                            if (f.Visible == true && f.Name == "frmResultToasterNormal")
                            {
                                timerTask4.Stop();
                                timerTask4.Enabled = false;
                                return;
                            }

                        }
                        // The timer is stopped before the modal dialog so no further tick starts
                        // another prompt.
                        timerTask4.Stop();
                        timerTask4.Enabled = false;
                        var oresultToaster = new ASP.Nags.frmResultRoaster();
                        oresultToaster.ShowDialog();

                        #region USER_WANTS_TO_RESUME_PROTECTION , JUST CALL SCAN
                        if (oresultToaster.ShowResults)
                        {
                            // Accepting the dialog requests a scan with "/scanfromsilenttariktool"
                            // after the window is shown.
                            COMMAND_LINE_PARAM = new List<string>(new string[] { "/scanfromsilenttariktool" });

                            ShowWindow();
                            SingleInstance_OnMessageReceivedEvent(COMMAND_LINE_PARAM.ToArray());
                        }
                        #endregion
                    }
                }
            }
            catch (Exception exc)
            {
                // Errors here are logged with the updateStatus method name in the message.
                utils.WriteToFile(string.Format("{0} - Something went wrong in the updateStatus method. Error {1}", this, exc.Message));
            }

        }


        /// <summary>
        /// Elapsed handler for a System.Timers timer, so it can run off the UI thread; that is why
        /// the dialog branches test InvokeRequired.
        /// </summary>
        private void asynchronousTrayMenuUpdate(object sender, ElapsedEventArgs e)
        {
            try
            {
                //When cross promo appropriate
                m_bState = otoCrossPromoToBeShown();
                // The cross-promo path is taken only when otoCrossPromoToBeShown returns true and
                // the language identifier casts to 0. Every other case, including a false result,
                // goes through updateStatus(true).
                if (m_bState && (int)cGlobal.oScanSettings.CurrentLangSettings.LangIdentifier == 0)
                {
                    updateStatus_crosspromo();
                }
                else
                {
                    updateStatus(true);
                }
            }
            catch (Exception exc)
            {
                utils.WriteToFile(string.Format("{0} - Something went wrong in the asynchronousTrayMenuUpdate method. Error {1}", this, exc.Message));
            }
        }
        #endregion

        #region Cross Promo ToBe Shown

        /// <summary>
        /// Checks whether the cross promo is to be shown
        /// </summary>
        private bool otoCrossPromoToBeShown()
        {
            // Returns true only when the last scan log has at least one non-null entry and every
            // such entry's list is empty. An empty LogPath, a -1 timestamp or a found item gives
            // false.
            bool isOKToShowMooxNags = false;

            try
            {
                var lastLogDetails = cGlobal.oScanSettings.ShowLastScanLogDetails();
                bool isDateOverFlow = false;
                int scanCompletionDateInUnixTimeStamp = 0;
                // DateInStringFormat gives the scan date as a Unix timestamp through its out
                // parameter. A -1 there, or an empty LogPath, skips reading the log entirely.
                oHomeUI.DateInStringFormat(lastLogDetails.LastScanDate, false, out isDateOverFlow, out scanCompletionDateInUnixTimeStamp);
                if (!String.IsNullOrEmpty(lastLogDetails.LogPath) && scanCompletionDateInUnixTimeStamp != -1)
                {
                    // m_CurrentLogName is updated to the last log path even when the method ends
                    // up returning false.
                    m_CurrentLogName = lastLogDetails.LogPath;
                    Dictionary<string, List<cFoundItems>> oResults = new Dictionary<string, List<cFoundItems>>();
                    oSerializer.DeserializeFromXML<string, List<cFoundItems>>(ref oResults, lastLogDetails.LogPath);
                    #region REMOVED_FILTERITEMSBASED ON ENGINE
                    //Removed the filter Items Based on Engines logic and replaced with the below one as engine value is not used inside the logic currently 
                    oResults = oResults.ToDictionary(kvP => kvP.Key, kvP => kvP.Value);


                    // Example: {A: [], B: null} becomes {A: []}, with Count 1 and 0 valid entries,
                    // so the result is true. {A: [item], B: []} has 1 valid entry, so it is false.
                    // {B: null} becomes empty, so it is false.
                    oResults = oResults.Where(kvP => kvP.Value != null).ToDictionary(kvP => kvP.Key, kvP => kvP.Value);  // Get rid of null values.
                    //Added Valid condition to the cross promo annil condition 
                    //because if no records found should show the 24.9
                    int totalValidConditionOnCrossPromoResults = oResults.Count(kvP => kvP.Value.Count > 0);
                    if (oResults.Count > 0 && totalValidConditionOnCrossPromoResults == 0)
                    {
                        isOKToShowMooxNags = true;
                    }
                    oResults.Clear();
                    oResults = null;

                    #endregion

                    //To restrict this values to XP users ; these values will have no affect for other OS's
                    if (cGlobal.IsXPOrOlderOS())
                    {
                        // This is written only on XP or older systems when the DoesASOExists check
                        // passes. The value stored comes from the previous tick, because
                        // m_bState is assigned only after this method returns.
                        if (utils.DoesASOExists())
                        {
                            // Writes 1 or 0 under cGlobal.strREG_KEY_SDM in the current user hive,
                            // using the value name held in CRYPT_DRIVE_EXE_FILENAME.
                            Registry.SetValue(string.Format("{0}\\{1}", Registry.CurrentUser.Name, cGlobal.strREG_KEY_SDM),
                            CRYPT_DRIVE_EXE_FILENAME,
                            Convert.ToInt32(m_bState),
                            RegistryValueKind.DWord);
                        }
                    }
                }

            }
            catch (Exception exc)
            {
                // Exceptions are logged, and the flag is returned as it stood when the exception
                // occurred.
                utils.WriteToFile(string.Format("{0} - Something went wrong in the otoCrossPromoToBeShown method. Error {1}", this, exc.Message));
            }
            return isOKToShowMooxNags;
        }
        #endregion


        public void LoadHelpMenu()
        {
        }
        #region TIMER

        /// <summary>
        /// Reminder to exit from if the parent application is closed forcibly.
        /// </summary>
        public void oTimerPowerBundleSilentCheck_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                // Applies only when cGlobal.IsLaunchedByPowerBundle is set. A visible main form
                // keeps the app running even if the parent process is gone.
                if ((cGlobal.IsLaunchedByPowerBundle))
                {
                    if (this.Visible == false && Process.GetProcessesByName(cGlobal.PowerBundleProcessName).Count() == 0)
                    {
                        // With the form hidden and no process named cGlobal.PowerBundleProcessName
                        // found, the app exits, and Environment.Exit ends the process with code 1.
                        Application.Exit();
                        Environment.Exit(1);
                    }
                }
            }
            catch (Exception exc)
            {
                utils.WriteToFile(string.Format("{0} - Something went wrong in the oTimerPowerBundleSilentCheck_Elapsed method. Error {1}", this, exc.Message));
            }
        }

        #endregion
    }

    #endregion
}
