/*
 * Holds part of the main form's class: handlers for the tray popup menu, the embedded web browser
 * and a click counter, plus helpers that report the OS product type, the OS version and the build
 * number. The popup handler casts its index to ePopupDialogueItems and usually shows a modal nag
 * form first. It stores the nag's "never show" choice in a registry value. When the user asks to
 * go on, it shows the main window and passes a one-element command array to
 * SingleInstance_OnMessageReceivedEvent. Some helpers cache or adjust shared state in cGlobal and
 * in page elements of the embedded browser.
 */
using System.Collections.Generic;
using System;
using System.Linq;

using System.Diagnostics;

using System.Windows.Forms;
using System.Runtime.Remoting.Channels;
using System.Configuration;
using System.ServiceProcess;

using System.Management;
using System.ComponentModel;
using System.Data.SQLite;
using System.Diagnostics.Eventing.Reader;



using ASP.Nags;

using ScanEngine.Core;
using ScanEngine;

using ScanEngine.RegistryUtils;


using IWshRuntimeLibrary;

using Microsoft.Win32.TaskScheduler;
using System.Reflection.Emit;
using System.Data.SqlClient;



namespace ASP
{
    /// <summary>
    /// Sample form with handling SingleInstance events.
    /// </summary>
    public partial class frmMain
    {


        #region "Methods"

        /// <summary>
        /// Static and read-only: the getter returns the constant 3 on every call and reads no
        /// system state.
        /// </summary>
        public static long WindowsOEMID
        {
            get
            {
                    return 3;

            }
        }

        public string GetBuildNo()
        {
            // Get the file version of the application.
            FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(Application.ExecutablePath);
            labelVersionNo.Text = "";
            return myFileVersionInfo.FileMajorPart + "." + myFileVersionInfo.FileMinorPart + "." + myFileVersionInfo.FileBuildPart + "." + myFileVersionInfo.FilePrivatePart;
        }

        /// <summary>
        /// Forwards the menu id unchanged, so click-counter clicks reach the same menu dispatcher
        /// as ordinary main menu items.
        /// </summary>
        private void Clickometer1_onMainWindowClick(int menuId)
        {

            ofrmMain_menuItemClick(menuId);

        }

        private void webMainWindow_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
        }       

        void webMainWindow_NewWindow(object sender, CancelEventArgs e)
        {
            // Cancelling here stops the browser control from opening any page in a separate
            // window.
            e.Cancel = true;
        }

        void webMainWindow_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {

            // If the document is not loaded yet, or an element or script function is missing, the
            // exception is swallowed and navigation goes on unchanged.
            try
            {
                webMainWindow.Document.GetElementById("welcomeheading").Style = "display:none";
                webMainWindow.Document.GetElementById("welcomeVersionDiv").Style = "display:none";
                // Hands the page's FixTray script the current tray exit flag, which the popup
                // handler sets to 1 in several of its branches.
                webMainWindow.Document.InvokeScript("FixTray", new object[] { cGlobal.IsShowthreeTimeExitNag_EXIT_TRAY });
                // FixClose receives true only when the product is registered and not expired; any
                // other combination passes false.
                webMainWindow.Document.InvokeScript("FixClose", new object[] { (cGlobal.cRegDetails.IsRegistered == true && cGlobal.cRegDetails.IsExpired == false) });
            }
            catch { }
        }       
        #endregion

        #region "Variable"
        #endregion

        #region Function Header
        /// <summary>
        /// Function Name   :   IsPortAvailable
        /// Date            :   25th Nov 07
        /// Description     :   Function to check if a give port is free or not.
        /// Parameters      :   ref int portno - Port number to check.    
        /// Return value    :   (Boolean) TRUE - If port is free FALSE - If port is used.
        /// </summary>
        #endregion
        private Boolean IsPortAvailable(ref int portNo)
        {
            /* Clsoe current socket */
            try
            {
                // An earlier UdpClient is closed so its port is released before the reference is
                // dropped.
                if (commonSocket != null)
                    commonSocket.Close();
                // Runs only when Close did not throw; if Close throws, the old reference stays in
                // the field and the next step overwrites it anyway.
                commonSocket = null;
            }
            catch (Exception ex)
            {
                cUtilityLogs.WriteInternalLog("Error/Exception", "Failed to close Port: " + portNo + " socket Detail Error: " + ex.ToString());
            } 

            /* Create new socket */
            try
            {
                // Binds an IPv4 UdpClient to the port; the new socket stays open in commonSocket
                // and keeps holding the port until the next call closes it. The ref parameter is
                // never changed.
                commonSocket = new System.Net.Sockets.UdpClient(portNo, System.Net.Sockets.AddressFamily.InterNetwork);
            }
            catch (System.Net.Sockets.SocketException)
            {
                // Only SocketException maps to false; other exceptions, such as
                // ArgumentOutOfRangeException for a port outside 0 to 65535, reach the caller.
                return false;
            }
            
            // Reports true whenever the bind above succeeds; a port already in use is reported as
            // a false result.
            return true;            
        }

        /// <summary>
        /// Caches the result in cGlobal.WINDOWS_SERVER_NT. Once it is 1, later calls return true
        /// without touching the registry; while it is not 1, each call queries again.
        /// </summary>
        public Boolean IsWindowsServerNTReg()
        {

            if (cGlobal.WINDOWS_SERVER_NT == 1)
                return true;

            // Resets the cache to 0 before the query, so any earlier value other than 1 is
            // normalised to "not a server".
            cGlobal.WINDOWS_SERVER_NT = 0;

            if (cRegistryHandler.IsNTServer() == true)
            {
                cGlobal.WINDOWS_SERVER_NT = 1;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Asks WMI for Win32_OperatingSystem and decides from its ProductType property,
        /// independently of the registry-based variant above.
        /// </summary>
        public bool IsWindowsServerNT()
        {
            System.Management.ManagementObject dwOSType = null;

            using (System.Management.ManagementObjectSearcher moSearch = new System.Management.ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem"))
            {
                // Keeps the last object the query yields; the ProductType indexer is then read
                // from that object.
                foreach (System.Management.ManagementObject mo in moSearch.Get())
                {
                    dwOSType = mo;
                }
            }

            /* 
             * ProductType return 2, 3 for windows server NT
             * return 1 for windows home
             * return 1 for windows professional
             */
            uint dwType = (uint)dwOSType["ProductType"];

            // Any ProductType other than 1 counts as a server: 3 returns true, 1 returns false.
            if (dwType != 1)   //Not WINDOWS  
            {

                return true;
            }

            return false;
        }

        /// <summary>
        /// Logs start and end markers, runs the shared layout check, then sets the firewall detail
        /// frame's style from Environment.OSVersion.
        /// </summary>
        private void ChangeGUIofKitDetctWin8()
        {

            //Log - ChangeGUIofKitDetctWin8
            cUtilityLogs.WriteInternalLog("<START> : Setting UI for system display version.");

            Version ofVersion;
            //Check for win 8
            ofVersion = Environment.OSVersion.Version; //ie 6.01 (or 6.00 in RTM vista), win7 = 6.1.7601.65536 and win8=6.3.9200.0

            //Common UI check for all language.
            checkChangeGUIOverAllIssue(ofVersion);

            // For major version 6 and above the frame is shown and then hidden only for 6.0; so
            // 6.1 and 10.0 keep it shown. For major 5 or lower, minor 1 or version 5.0 shows it,
            // and the listed 5.x and 4.1 builds hide it. Any other version leaves the style
            // untouched. For example, 5.2.3790 has minor 2, skips the second branch and is hidden
            // by the third.
            if (ofVersion.Major > 5)
            {
                // Service Pack 2 = SP2

                try
                {

                    // Set to block first so the frame ends up visible unless the 6.0 test hides
                    // it; an exception from the style setter is swallowed.
                    frameShieldDetailFirewall.Style = "display:block;";

                    if ((ofVersion.Major == 6 && ofVersion.Minor == 0) || (ofVersion.Major == 5 && ofVersion.Minor == 1))
                    {
                        frameShieldDetailFirewall.Style = "display:none;";
                    }

                }
                catch { }

            }

            else if (ofVersion.Minor == 1 || (ofVersion.Major == 5 && ofVersion.Minor == 0))
            {
                // Service Pack 1 = SP1  or 2K

                frameShieldDetailFirewall.Style = "display:block;";
            }
            else if ((ofVersion.Major == 5 && ofVersion.Minor == 2 && ((ofVersion.Build == 3790) || (ofVersion.Build == 1470))) || (ofVersion.Major == 5 && ofVersion.Minor == 1 && ((ofVersion.Build == 2600) || (ofVersion.Build == 1010) || (ofVersion.Build == 2257))) || (ofVersion.Major == 4 && ofVersion.Minor == 1)) //98,Me,NT,2k,2003,xp
            {
                // Service Pack 1 = SP1   or 98, ME, NT
                frameShieldDetailFirewall.Style = "display:none;";
            }

            //Log - ChangeGUIofKitDetctWin8
            cUtilityLogs.WriteInternalLog("<END> : Setting UI for system display version.");

        }


        /// <summary>
        /// Routes a fixed menu constant through the normal menu dispatcher.
        /// </summary>
        private void OpenInfoURL()
        {
            ofrmMain_menuItemClick(MENU_N_NL_SYSTEM_HARDENING__USB_PROTECTION);
        }

        /// <summary>
        /// Handles a tray popup choice. Every exception is swallowed, so a failing nag or
        /// navigation leaves the app running with no message shown.
        /// </summary>
        private void m_objPopupMenu_Click(int iDialogIndex)
        {
            try
            {
                // Reverts the custom exception registration while the dialogs run; the finally
                // block puts it back under the same nonzero check.
                if (ExceptionHandler.lpExceptionRegistrationRecord != IntPtr.Zero)
                    ExceptionHandler.RevertSEH();

                switch ((ePopupDialogueItems)iDialogIndex)
                {
                    case ePopupDialogueItems.Exit:  //Exit 
                        cGlobal.IsShowthreeTimeExitNag_EXIT_TRAY = 1;

                        // The infection tray nag is shown only for the NL one-time email setup in
                        // English, and only while that nag is still enabled in memory.
                        if (cGlobal.AppSetupType == cEnums.eSetupType.NL_ONE_TIME_EMAIL_REGISTER && cGlobal.oScanSettings.CurrentLangSettings.NameAbbv == "EN" && cGlobal.IsShown_NLInfection_Tray_Nag)
                        {
                            frmNLWithInfection_Tray objError = new frmNLWithInfection_Tray(m_IIntervalCounter);
                            objError.ShowDialog();

                            // The nag's "never show" choice switches the in-memory flag off;
                            // unlike the other branches, this one writes no registry value.
                            cGlobal.IsShown_NLInfection_Tray_Nag = !objError.NeverShowDialog;

                            if (objError.ShowResults)
                            {
                                cGlobal.DONT_CHECK_NAG_VERSION_EXPIRED = false;
                                ofrmMain_oOpenForm_ChangeMe_Event(cEnums.eOpenRebootSystemItem.FixThreatCleaning);
                            }
                        }

                        else if ((cGlobal.AppSetupType == cEnums.eSetupType.NL_ONE_TIME_EMAIL_REGISTER && cGlobal.oScanSettings.CurrentLangSettings.NameAbbv != "EN") || (cGlobal.AppSetupType != cEnums.eSetupType.NL_ONE_TIME_EMAIL_REGISTER))
                        {
                            // Reached by every other setup type, and by the NL one-time email
                            // setup in a non-English language.
                            frmResultRoaster fResultRoaster = new frmResultRoaster(m_IIntervalCounter);
                            fResultRoaster.ShowDialog();

                            // Stores 0 when "never show" was ticked and 1 otherwise; the later nag
                            // branches use the same mapping for their own registry keys.
                            cGlobal.setRegistryValue(cConfigXML.SI_DONT_SHOW_RESULT_NAG, fResultRoaster.NeverShowDialog ? 0 : 1, Microsoft.Win32.RegistryValueKind.DWord);

                            if (fResultRoaster.ShowResults)
                            {
                                cGlobal.DONT_CHECK_NAG_VERSION_EXPIRED = false;
                                // The command is built as a one-element list, and the window is
                                // shown before the array is handed to the message handler.
                                COMMAND_LINE_PARAM = new List<string>(new string[] { "Threat cleaning" });
                                ShowWindow();
                                SingleInstance_OnMessageReceivedEvent(COMMAND_LINE_PARAM.ToArray());
                            }
                        }
                        break;

                    case ePopupDialogueItems.LiveUpdate:
                        // Live update and scan skip any nag and go straight to the command path
                        // with their own keyword.
                        cGlobal.DONT_CHECK_NAG_VERSION_EXPIRED = false;
                        COMMAND_LINE_PARAM = new List<string>(new string[] { "LiveUpdater" });
                        ShowWindow();

                        SingleInstance_OnMessageReceivedEvent(COMMAND_LINE_PARAM.ToArray());

                        break;

                    case ePopupDialogueItems.PerformCompleteScan:
                        cGlobal.DONT_CHECK_NAG_VERSION_EXPIRED = false;
                        COMMAND_LINE_PARAM = new List<string>(new string[] { "Scan" });
                        ShowWindow();

                        SingleInstance_OnMessageReceivedEvent(COMMAND_LINE_PARAM.ToArray());

                        break;

                    case ePopupDialogueItems.OpenProtector:
                        cGlobal.IsShowthreeTimeExitNag_EXIT_TRAY = 1;

                        // Otherwise this choice only sets the tray flag; the one-time clean nag
                        // appears solely for the English NL one-time email setup while that nag is
                        // enabled.
                        if (cGlobal.AppSetupType == cEnums.eSetupType.NL_ONE_TIME_EMAIL_REGISTER && cGlobal.oScanSettings.CurrentLangSettings.NameAbbv == "EN" && cGlobal.IsShownOneTimeNagClean)
                        {
                            frmResultNag objOneTimeNag = new frmResultNag(m_IIntervalCounter);
                            objOneTimeNag.ShowDialog();

                            cGlobal.setRegistryValue(cConfigXML.SI_DONT_SHOW_ONETIME_CLEAN_NAG, objOneTimeNag.NeverShowDialog ? 0 : 1, Microsoft.Win32.RegistryValueKind.DWord);

                            if (objOneTimeNag.ShowResults)
                            {
                                cGlobal.DONT_CHECK_NAG_VERSION_EXPIRED = false;
                                COMMAND_LINE_PARAM = new List<string>(new string[] { "Threat cleaning" });
                                ShowWindow();
                                SingleInstance_OnMessageReceivedEvent(COMMAND_LINE_PARAM.ToArray());

                                //register now
                                Form _form = this;
                                // After threat cleaning is requested, the registration nag runs
                                // through Progress_Show and Progress_Close. The application
                                // restarts only if that nag reports RestartApplication.
                                frmRegisterNag objRegister = new Nags.frmRegisterNag(ref _form);
                                Progress_Show(objRegister, true);
                                Progress_Close();
                                if (objRegister.RestartApplication)
                                    RestartApplication();

                            }
                        }

                        break;


                    case ePopupDialogueItems.NewOrExtendRegistration:

                        cGlobal.IsShowthreeTimeExitNag_EXIT_TRAY = 1;

                        frmResultNag_One_Time objRegisterNag = new frmResultNag_One_Time(m_IIntervalCounter);
                        objRegisterNag.ShowDialog();

                        cGlobal.setRegistryValue(cConfigXML.SI_NAG_VERSION_EXPIRED, objRegisterNag.NeverShowDialog ? 0 : 1, Microsoft.Win32.RegistryValueKind.DWord);

                        // An empty Email means the user gave no address, so nothing further
                        // happens beyond the registry write.
                        if (objRegisterNag.Email != string.Empty)
                        {
                            cGlobal.DONT_CHECK_NAG_VERSION_EXPIRED = false;

                            COMMAND_LINE_PARAM = new List<string>(new string[] { "Registration" });

                            ShowWindow();
                            SingleInstance_OnMessageReceivedEvent(COMMAND_LINE_PARAM.ToArray());
                            // After the registration command is handled, the registration dialog
                            // item is also opened through the help form's close event handler.
                            ofrmHelp_oOpenForm_CloseMe_Event(cEnums.eOpenHelpMenuItem.RegistrationDialog);
                        }


                        break;

                    case ePopupDialogueItems.NewOrExtendRegistration_NOTIFY_INFECTION:

                        cGlobal.IsShowthreeTimeExitNag_EXIT_TRAY = 1;

                        // Unlike the other nags, this form is built without the interval counter.
                        frmNLNoInfection50Per_Tray4 objRegisterTray = new frmNLNoInfection50Per_Tray4();

                        objRegisterTray.ShowDialog();

                        cGlobal.setRegistryValue(cConfigXML.SI_NAG_INFECTION_EXPIRED_TRAY_CLICK, objRegisterTray.NeverShowDialog ? 0 : 1, Microsoft.Win32.RegistryValueKind.DWord);

                        if (objRegisterTray.ShowResults)
                        {
                            cGlobal.DONT_CHECK_NAG_VERSION_EXPIRED = false;

                            COMMAND_LINE_PARAM = new List<string>(new string[] { "New Registration" });

                            // ShowWindow is not called in this branch before the message is
                            // handled.
                            SingleInstance_OnMessageReceivedEvent(COMMAND_LINE_PARAM.ToArray());
                        }

                        break;

                    default:
                        // Indexes that match no listed item are ignored.
                        break;

                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Reinstates the exception registration on every exit path, including after a
                // swallowed exception.
                if (ExceptionHandler.lpExceptionRegistrationRecord != IntPtr.Zero)
                    ExceptionHandler.SetSEH();
            }

        }

        /// <summary>
        /// Company logo button click event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private void picBoxCompanyLogo_Click(object sender, EventArgs e)
        {
            if (ExceptionHandler.lpExceptionRegistrationRecord != IntPtr.Zero)
                ExceptionHandler.RevertSEH();

            if (ExceptionHandler.lpExceptionRegistrationRecord != IntPtr.Zero)
                ExceptionHandler.SetSEH();
        }
        

    }

}
