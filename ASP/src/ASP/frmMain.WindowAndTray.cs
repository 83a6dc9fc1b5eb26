/*
 * Connects the main window to scan and clean progress, a progress overlay, the tray icon and the
 * window's close and restore behaviour. Scan and clean progress handlers receive cProgressArgs and
 * push values onto the scanner and cleaner controls through UIThread, and optionally forward them
 * to the home client over RPC. Progress_Show and Progress_Close share the oShowProgressTrans
 * instance and toggle context-menu item 2 and the web view together. minimizedToTray,
 * bAppToMinimize and the cGlobal silent and exit flags are read and written by FormClosing,
 * MinimizeAppToTray and ShowWindow, so closing, minimizing and restoring depend on one another.
 * Timer-driven background workers run scheduled scans, update checks and key expiry checks.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Drawing;
using System.Linq;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;
using System.Web;
using System.Reflection;

//---------------------------
using Microsoft.Win32;
using ScanEngine;
using ScanEngine.Core;
using ScanEngine.Utils;

namespace ASP
{
    public partial class frmMain : Form
    {
        #region Delegate functions for updating progress
        /// <summary>
        /// Delegate function to update the progress of the scan operation
        /// </summary>
        private void UpdRstScanProgress(ScanEngine.Core.cProgressArgs d)
        {
            // For each progress report, first refreshes the per-area threat label (Cookies,
            // Memory, Registry, FileSystem), then updates the overall scan result line and, if
            // enabled, the home client. Any exception is logged, so a bad report never stops the
            // scan.
            try
            {
                // Declared outside the switch so the SetScanResult call below reuses the level
                // picked by the matching area. For area None or an area the switch does not list,
                // it stays 0.
                Int32 ThreatLevel = 0;
                // Reports whose message equals the localized sNA_Text skip the per-area label
                // refresh but still reach the overall update below.
                if (d.CustomMessage != ScanEngine.Core.cResourceManager.LoadString(cEnums.eResourceStrings.sNA_Text.ToString()))
                {
                    switch (d.ScanArea)
                    {
                        case ScanEngine.Core.cEnums.eScanArea.Cookies:
                            // The count and level are copied into locals before the lambda, so the
                            // UI thread shows the values as they were when this report arrived.
                            int TotalCookiesFound = oScannerUI.TotalCookiesFound;
                            ThreatLevel = oScannerUI.CookieThreatLevel;
                            // The start-of-location message shows the running count and level. Any
                            // other message is treated as the end of that area: the label is reset
                            // to 0/0 and the tick image is loaded into the area's picture box.
                            if (d.CustomMessage == ScanEngine.Core.cResourceManager.LoadString(cEnums.eResourceStrings.sStart_Scanning_Location.ToString()))
                            {
                                oScannerUI.webScaner.UIThread(() =>
                                {
                                    oScannerUI.SetThreatLabelToUI(oScannerUI.lblresultCookies, TotalCookiesFound, ThreatLevel, string.Empty);
                                });
                            }
                            else
                            {
                                oScannerUI.webScaner.UIThread(() =>
                                {
                                    oScannerUI.SetThreatLabelToUI(oScannerUI.lblresultCookies, 0, 0, string.Empty);

                                    oScannerUI.boxImgCookieScan.Load(Path.Combine(cImageConverter.DecodeResourceImagePath(cEnums.eAppDlgImagePath.eScannerControlImagePath), ScanEngine.Core.cResourceManager.LoadString(cEnums.eResourceStrings.sTick1_image.ToString())));
                                });
                            }
                            break;
                        case ScanEngine.Core.cEnums.eScanArea.Memory:
                            int TotalMemoryFound = oScannerUI.TotalMemoryFound;
                            ThreatLevel = oScannerUI.MemoryThreatLevel;
                            if (d.CustomMessage == ScanEngine.Core.cResourceManager.LoadString(cEnums.eResourceStrings.sStart_Scanning_Location.ToString()))
                            {
                                oScannerUI.webScaner.UIThread(() =>
                                {
                                    oScannerUI.SetThreatLabelToUI(oScannerUI.lblresultMemory, TotalMemoryFound, ThreatLevel, string.Empty);
                                });
                            }
                            else
                            {
                                oScannerUI.webScaner.UIThread(() =>
                                {
                                    oScannerUI.SetThreatLabelToUI(oScannerUI.lblresultMemory, 0, 0, string.Empty);

                                    oScannerUI.boxImgMemScan.Load(Path.Combine(cImageConverter.DecodeResourceImagePath(cEnums.eAppDlgImagePath.eScannerControlImagePath), ScanEngine.Core.cResourceManager.LoadString(cEnums.eResourceStrings.sTick1_image.ToString())));
                                });
                            }
                            break;
                        case ScanEngine.Core.cEnums.eScanArea.Registry:
                            int TotalRegistryFound = oScannerUI.TotalRegistryFound;
                            ThreatLevel = oScannerUI.RegistryThreatLevel;
                            if (d.CustomMessage == ScanEngine.Core.cResourceManager.LoadString(cEnums.eResourceStrings.sStart_Scanning_Location.ToString()))
                            {
                                oScannerUI.webScaner.UIThread(() =>
                                {
                                    oScannerUI.SetThreatLabelToUI(oScannerUI.lblresultRegistry, TotalRegistryFound, ThreatLevel, string.Empty);
                                });
                            }
                            else
                            {
                                oScannerUI.webScaner.UIThread(() =>
                                {
                                    oScannerUI.SetThreatLabelToUI(oScannerUI.lblresultRegistry, 0, 0, string.Empty);

                                    oScannerUI.boxImgResultRegistry.Load(Path.Combine(cImageConverter.DecodeResourceImagePath(cEnums.eAppDlgImagePath.eScannerControlImagePath), ScanEngine.Core.cResourceManager.LoadString(cEnums.eResourceStrings.sTick1_image.ToString())));
                                });
                            }
                            break;
                        case ScanEngine.Core.cEnums.eScanArea.FileSystem:
                            int TotalFilesFound = oScannerUI.TotalFilesFound;
                            ThreatLevel = oScannerUI.FileThreatLevel;
                            if (d.CustomMessage == ScanEngine.Core.cResourceManager.LoadString(cEnums.eResourceStrings.sStart_Scanning_Location.ToString()))
                            {
                                oScannerUI.webScaner.UIThread(() =>
                                {
                                    oScannerUI.SetThreatLabelToUI(oScannerUI.lblResultFiles, TotalFilesFound, ThreatLevel, string.Empty);
                                });
                            }
                            else
                            {
                                oScannerUI.webScaner.UIThread(() =>
                                {
                                    oScannerUI.SetThreatLabelToUI(oScannerUI.lblResultFiles, 0, 0, string.Empty);

                                    oScannerUI.boxImgResultFilesScan.Load(Path.Combine(cImageConverter.DecodeResourceImagePath(cEnums.eAppDlgImagePath.eScannerControlImagePath), ScanEngine.Core.cResourceManager.LoadString(cEnums.eResourceStrings.sTick1_image.ToString())));
                                });
                            }
                            break;
                        // This area only takes the registry threat level for the overall line
                        // below. No label or image is touched.
                        case ScanEngine.Core.cEnums.eScanArea.RegistryValueData:
                            int TotalRegistryValueDataFound = oScannerUI.TotalRegistryFound;
                            ThreatLevel = oScannerUI.RegistryThreatLevel;
                            break;
                    }


                }

                // A report with ScanArea None changes no UI and is not forwarded to the home
                // client.
                if (d.ScanArea != cEnums.eScanArea.None)
                {
                    oScannerUI.webScaner.UIThread(() =>
                    {
                        oScannerUI.SetScanResult(d.Progress, oScannerUI.TotalItemCount, ThreatLevel, d.CustomMessage);
                    });
                    // The home client gets the status text and total item count. The remaining
                    // arguments are fixed at 1 and an OK exit code for every report.
                    if (ScanEngine.cGlobal.bReportProgressToHomeClient == true)  /// if woring for home client application then update the progress to Hc
                        HomeClientExports.HomeClient.RpcSetProgress_(HomeClientExports.HomeClient.eStatuses.eStatusScanning,
                            (d.CustomMessage), oScannerUI.TotalItemCount, 1, HomeClientExports.HomeClient.EXIT_CODES.EXIT_CODE_OK,
                             1, 1, HomeClientExports.HomeClient.OptCompleteStatuses.eNoneNeeded);
                }
            }
            catch (System.Exception ex)
            {
                utils.WriteToFile(string.Format("{0}: Method = UpdateScanProgress; Message = {1}", this.Name, ex.Message));
            }

        }
        /// <summary>
        /// Clean progress goes either to the home client over RPC or to the cleaner's progress bar
        /// and labels, never to both, depending on bReportCleanToHomeClient.
        /// </summary>
        private void UpdCleanProgress(ScanEngine.Core.cProgressArgs d)
        {
            try
            {
                if (ScanEngine.cGlobal.bReportCleanToHomeClient == true)
                {
                    HomeClientExports.HomeClient.RpcSetProgress_(HomeClientExports.HomeClient.eStatuses.eStatusCleanning,
                        (d.CustomMessage), oScannerUI.TotalItemCount, 1, HomeClientExports.HomeClient.EXIT_CODES.EXIT_CODE_OK,
                         1, 1, HomeClientExports.HomeClient.OptCompleteStatuses.eNoneNeeded);
                }
                else
                {
                    // Each control is updated through its own UIThread call, so this handler can
                    // be raised from a worker thread.
                    oCleanerUI.prgBarClean.UIThread(() =>
                    {
                        oCleanerUI.prgBarClean.Value = d.ProgressPercentage;
                    });

                    oCleanerUI.clblCleanItem.UIThread(() =>
                    {
                        oCleanerUI.SetCleanItem(d.CustomMessage);
                    });

                    oCleanerUI.clblCleanTitle.UIThread(() =>
                    {
                        // The percentage in the header is clamped for display: 150 shows as 100%,
                        // 0 shows as 1%, 37 stays 37%. The progress bar above receives the raw
                        // value.
                        oCleanerUI.SetCleanHeader(cResourceManager.LoadString(cEnums.eResourceStrings.sCleanHeader.ToString()) +
                            " " + (d.ProgressPercentage > 100 ? 100 : d.ProgressPercentage == 0 ? 1 : d.ProgressPercentage) + "%");
                    });
                }
                // DoEvents lets the form repaint between reports while the UI is being driven. It
                // is skipped when progress only goes to the home client.
                if (cGlobal.bReportCleanToHomeClient == false)
                //if called to show ui and run then only it should handle the ui stuff
                {
                    Application.DoEvents();
                }
            }
            catch (System.Exception ex)
            {
                utils.WriteToFile(string.Format("{0}: Method = UpdateCleaningProgress; Message = {1}", this.Name, ex.Message));
            }
        }

        #endregion
        #region Update the ui
        public void UpdateUI(string sMessage, bool WriteInFile)
        {
        }
        #endregion
        #region Messages
        /// <summary>
        /// Shows the status overlay with a message and blocks the main web view and context-menu
        /// item 2 until Progress_Close() re-enables them.
        /// </summary>
        public void Progress_Show(string sMessage)
        {
            // A new dialog is created only when none exists or the previous one was disposed, so
            // repeated calls reuse one instance.
            if (oShowProgressTrans == null || oShowProgressTrans.IsDisposed)
                oShowProgressTrans = new frmShowTransDialog();

            this.UIThread(() =>
            {
                oShowProgressTrans.owner = this;
                oShowProgressTrans.Status = sMessage;
                //reapint the messages
                oShowProgressTrans.Show();
            });
            // Relies on the context menu having at least three items, because index 2 is used
            // directly here.
            NotifyIconContextMenu.UIThread(() =>
            {
                ((Control)webMainWindow).Enabled = false;
                NotifyIconContextMenu.Items[2].Enabled = false;
            });
        }

        /// <summary>
        /// Brings the main window up, then has the overlay host the given form, which must be a
        /// Form or the cast throws and the error is logged.
        /// </summary>
        public void Progress_Show(Object frmObject, bool ShowAsDialog)
        {
            try
            {
                this.ShowWindow();

                Form frmOfProgress = (Form)frmObject;

                if (oShowProgressTrans == null || oShowProgressTrans.IsDisposed)
                    oShowProgressTrans = new frmShowTransDialog();

                oShowProgressTrans.Owner = this;
                oShowProgressTrans.Show(this, ref frmOfProgress, ShowAsDialog);
                // When shown as a dialog, once Show returns the main window is activated again and
                // the overlay hidden.
                if (ShowAsDialog == true)
                {
                    this.Activate();
                    oShowProgressTrans.Hide();
                }
            }
            catch (System.Exception ex)
            {
                utils.WriteToFile(string.Format("{0}: Method = UpdateCleaningProgress; Message = {1}", this.Name, ex.Message));
            }
        }

        /// <summary>
        /// Closes the hosted form through the existing overlay, so oShowProgressTrans must already
        /// be set by a Progress_Show call. Unlike Progress_Close(), it does not re-enable the web
        /// view.
        /// </summary>
        public void Progress_Close(Object frmObject)
        {
            this.Activate();
            Form frmOfProgress = (Form)frmObject;
            oShowProgressTrans.CloseShowedForm(ref frmOfProgress);

            NotifyIconContextMenu.UIThread(() =>
            {
                NotifyIconContextMenu.Items[2].Enabled = true;
            });

        }

        /// <summary>
        /// Disposes the overlay and clears the field, so the next Progress_Show creates a fresh
        /// dialog, and re-enables the web view and menu item 2.
        /// </summary>
        public void Progress_Close()
        {
            this.UIThread(() =>
                {
                    if (oShowProgressTrans != null)
                    {
                        oShowProgressTrans.owner = this;
                        oShowProgressTrans.Close();
                        oShowProgressTrans = null;
                    }
                    ((Control)webMainWindow).Enabled = true;
                });
            NotifyIconContextMenu.UIThread(() =>
            {
                NotifyIconContextMenu.Items[2].Enabled = true;
            });
        }
        #endregion 

        #region Header
        private void lblProdName_MouseDown(object sender, MouseEventArgs e)
        {
            // Open windows drag
            cWin32APIs.ReleaseCapture();
            // Releasing capture and then sending a non-client left-button-down with HT_CAPTION
            // makes Windows treat the press on the label as a press on the title bar, so dragging
            // the label moves the borderless window.
            cWin32APIs.SendMessage(Handle, cWin32APIs.WM_NCLBUTTONDOWN, cWin32APIs.HT_CAPTION, 0);
        }
        #endregion

        #region Application Minimize  and UI show operations
        /// <summary>
        /// Sets the static tray icon and wires the animation timer, but does not start it. Each
        /// call adds another Elapsed handler, so it is meant to run once.
        /// </summary>
        public void InitializeTrayAnimation()
        {
            this.notifyIcon.Icon = new Icon(ASP.Properties.Resources.ASP, new Size(16, 16));
            m_Value1 = 1;
            timerTask5.Interval = 300;  // 0.3 second
            timerTask5.Elapsed += new System.Timers.ElapsedEventHandler(tTimerImage_Tick);
        }

        private void tTimerImage_Tick(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Cycles frames 1→2→3→1 every 300 ms. m_Value1 holds the frame just shown, and any
            // value other than 1 or 2 falls back to frame _1.
            if (m_Value1 == 1)
            {
                notifyIcon.Icon = ASP.Properties.Resources._2;
                m_Value1 = 2;
            }
            else if (m_Value1 == 2)
            {
                notifyIcon.Icon = ASP.Properties.Resources._3;
                m_Value1 = 3;
            }
            else
            {
                notifyIcon.Icon = ASP.Properties.Resources._1;
                m_Value1 = 1;
            }

        }

        public void StartTrayAnimation()
        {
            try
            {
                // In silent mode nothing is shown and the timer is not started.
                if (cGlobal.bSilentMode == false)
                {
                    string sResString = cResourceManager.LoadString(cEnums.eResourceStrings.sResString.ToString());
                    // Long captions are shortened to 61 characters plus "...": an 80-character
                    // string becomes 64 characters. A string of exactly 64 is kept as it is.
                    if (sResString.Length > 64)
                    {
                        sResString = sResString.Substring(0, 61) + "...";
                    }

                    ShowNotifyIcon(3, ScanEngine.cGlobal.GetProductNameFromDesc(), sResString, System.Windows.Forms.ToolTipIcon.Info);

                    // Restarting at frame 1 makes every animation begin from the same icon.
                    m_Value1 = 1;
                    notifyIcon.Text = sResString;
                    notifyIcon.Visible = true;

                    timerTask5.Enabled = true;      //Enable Timer
                }
            }
            catch (System.Exception ex)
            {
                utils.WriteToFile(string.Format("{0}: Method = StartTrayAnimation; Message = {1}", this.Name, ex.Message));
            }
        }

        /// <summary>
        /// Stops the frame timer and puts back the static icon, so the tray does not keep a random
        /// animation frame.
        /// </summary>
        public void StopTrayAnimation()
        {
            try
            {
                timerTask5.Enabled = false;
                // While the window sits in the tray the tooltip shows the single-caption text,
                // otherwise the product name.
                notifyIcon.Text = minimizedToTray == true ? cResourceManager.LoadString(cEnums.eResourceStrings.sAppSingleCaption.ToString()) :
                    ScanEngine.cGlobal.GetProductNameFromDesc();
                notifyIcon.Icon = new Icon(ASP.Properties.Resources.ASP, new Size(16, 16));
            }
            catch (System.Exception ex)
            {
                utils.WriteToFile(string.Format("{0}: Method = StopTrayAnimation; Message = {1}", this.Name, ex.Message));
            }
        }
        #endregion

        #region Click Events
        private void HtmlAboutImage_MouseDown(object sender, EventArgs e)
        {
            try
            {
            }
            catch (System.Exception)
            {
            }
        }

        #endregion

        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // An ordinary close, such as the X button, is turned into minimize-to-tray unless
                // bExitOnClose is set. A Windows shutdown or Task Manager close always goes to the
                // exit branch.
                if (ScanEngine.cGlobal.bExitOnClose == false &&
                    e.CloseReason != CloseReason.WindowsShutDown && e.CloseReason != CloseReason.TaskManagerClosing)
                {
                    e.Cancel = true;
                    MinimizeAppToTray();
                }
                else
                {
                    // A user-initiated exit while the app is busy is refused: a message is shown
                    // and the close is cancelled. Shutdown and Task Manager closes skip this
                    // check.
                    if ((e.CloseReason != CloseReason.WindowsShutDown && e.CloseReason != CloseReason.TaskManagerClosing) &&
                        cGlobal.IsAppBusy())
                    {
                        if(NotifyIconContextMenu.Items.Count > 2)
                            NotifyIconContextMenu.Items[2].Enabled = false;
                        // sMessage holds a resource key name, not text. It is resolved by
                        // LoadString below. The home client message takes priority over the update
                        // message, and the generic busy message is used otherwise.
                        string sMessage = cEnums.eResourceStrings.sAppShutDownIssueDesc.ToString();
                        if (cGlobal.IsHomeClientRunning == true)
                            sMessage = cEnums.eResourceStrings.sAppShutDownHomeClientIssueDesc.ToString();
                        else if (cGlobal.IsUpdateRunning == true)
                            sMessage = cEnums.eResourceStrings.sAppUpdateInprogressMessage.ToString();
                        cMessageBox.Show(this, cResourceManager.LoadString(sMessage), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
                        if (NotifyIconContextMenu.Items.Count > 2)
                            NotifyIconContextMenu.Items[2].Enabled = true;

                        // With the home client running, the scanner view is brought in front of
                        // the home view so the user sees the running job.
                        if (cGlobal.IsHomeClientRunning == true)
                        {
                            this.oScannerUI.Visible = true;
                            this.oHomeUI.Visible = false;
                            this.oHomeUI.SendToBack();
                            this.oScannerUI.BringToFront();
                            Thread.Sleep(1);
                        }
                        e.Cancel = true;
                        return;
                    }
                    // Only a close that will really happen tells the home client the RPC side is
                    // stopping and hides the tray icon.
                    if (e.Cancel == false)
                    {
                        HomeClientExports.HomeClient.RpcSetStateInfo_(HomeClientExports.HomeClient.eStatuses.eStatusRpcStop, HomeClientExports.HomeClient.EXIT_CODES.EXIT_CODE_OK);
                        if (notifyIcon.Visible == true)
                            notifyIcon.Visible = false;
                    }
                }
            }
            catch (System.Exception ex)
            {
                utils.WriteToFile(string.Format("{0}: Method = frmMain_FormClosing; Message = {1}", this.Name, ex.Message));
            }
        }

        /// <summary>
        /// Hides the window to the tray. Non-silent mode shows the icon, a balloon and enables
        /// timerTask4. Silent mode decides icon visibility from the command line.
        /// </summary>
        public void MinimizeAppToTray()
        {
            try
            {
                bAppToMinimize = true;
                if (ScanEngine.cGlobal.bSilentMode == false)
                {
                    minimizedToTray = true;
                    // The tray-nag timer runs while the window is in the tray.
                    timerTask4.Enabled = true;
                    this.Hide();
                    notifyIcon.Visible = true;
                    string sMsg = cResourceManager.LoadString(cEnums.eResourceStrings.sMinimizeToTrayMsg.ToString());
                    ShowNotifyIcon(3, ScanEngine.cGlobal.GetProductNameFromDesc(), sMsg, System.Windows.Forms.ToolTipIcon.Info);
                }
                else
                {
                    minimizedToTray = true;
                    this.Hide();
                    // In silent mode the first argument decides the icon: the route command
                    // together with the quick-repair argument hides it, the show-silent command
                    // shows it, any other argument leaves its visibility unchanged, and no
                    // arguments hide it.
                    if (COMMAND_LINE_PARAM.Count > 0)
                    {
                        if (COMMAND_LINE_PARAM[0].ToLower() == cGlobal.ROUTECOMMAND.ToLower() &&
                            COMMAND_LINE_PARAM.Contains(cGlobal.ROUTECOMMAND_QUICK_REPAIR))
                        {
                            notifyIcon.Visible = false;
                        }
                        else if (COMMAND_LINE_PARAM[0].ToLower() == cGlobal.ROUTECOMMAND_ShowSilent.ToLower())
                        {
                            notifyIcon.Visible = true;
                        }
                    }
                    else
                    {
                        notifyIcon.Visible = false;
                    }
                }
            }
            catch (System.Exception ex)
            {
                utils.WriteToFile(string.Format("{0}: Method = MinimizeAppToTray; Message = {1}", this.Name, ex.Message));
            }
        }

        public void ShowWindow()
        {

            try
            {
                bool boolWebPageIsReady = true;

                webMainWindow.UIThread(() =>
                {
					#region Checking for javascript functions to show the screen
						// The page script reports whether its images are loaded. The window is
						// only restored once the page is ready.
						boolWebPageIsReady = (bool)(webMainWindow.Document.InvokeScript(cGlobal.oJS.sFnIsImagesLoaded));
					#endregion                                         
                    
                });	
	
                // When the page is not ready the window stays hidden. If the app was started with
                // command-line arguments, the home client is told scanning is not possible.
                if (boolWebPageIsReady == false)
                {
                    if (ScanEngine.cGlobal.lsCommandLineArgs.Count > 0)
                    {
                        HomeClientExports.HomeClient.RpcSetStateInfo_(HomeClientExports.HomeClient.eStatuses.eStatusErrNotAbleToScan, HomeClientExports.HomeClient.EXIT_CODES.EXIT_CODE_OK);
                    }
                    return;
                }

                #region Restoring the Form

                // From a worker thread the whole method is re-run on the UI thread, including the
                // page check above.
                if (this.InvokeRequired == true)
                {
                    this.Invoke(new MethodInvoker(ShowWindow));
                    return;
                }

                bAppToMinimize = false;

                // Restoring the window leaves silent mode and re-enables notifications, so later
                // balloons from ShowNotifyIcon are shown again.
                cGlobal.bHideNotifications = false;
                cGlobal.bSilentMode = false;
                this.ShowInTaskbar = true;
                if (minimizedToTray == true || WindowState == FormWindowState.Minimized)
                {
                    if (notifyIcon.Visible == false)
                        notifyIcon.Visible = true;
                    notifyIcon.Text = ScanEngine.cGlobal.GetProductNameFromDesc();
                    // TopMost is set for the Show and cleared right after, which brings the window
                    // in front of others without keeping it always on top.
                    this.TopMost = true;
                    base.Show();
                    this.WindowState = FormWindowState.Normal;
                    minimizedToTray = false;
                    this.TopMost = false;
                    CloseIfOtherWindowsOpen(null);
                    // With the home client running, the scanner view is put in front on restore.
                    if (cGlobal.IsHomeClientRunning == true)
                    {
                        this.oScannerUI.Visible = true;
                        this.oHomeUI.SendToBack();
                        this.oScannerUI.BringToFront();
                    }
                }
                else
                {
                    this.TopMost = true;
                    base.Show();
                    this.TopMost = false;
                    if (notifyIcon.Visible == false)
                        notifyIcon.Visible = true;
                    notifyIcon.Text = ScanEngine.cGlobal.GetProductNameFromDesc();
                    // The window is already visible here, so it is only pushed to the foreground.
                    cWin32APIs.ShowToFront(this.Handle);
                }
                timerTask3.Enabled = false;
                System.Windows.Forms.Application.DoEvents();
                #endregion
            }
            catch (System.Exception ex)
            {
                utils.WriteToFile(string.Format("{0}: Method = ShowWindow; Message = {1}", this.Name, ex.Message));
            }
        }

        /// <summary>
        /// This overload is the one that honours bHideNotifications. The five-argument overload
        /// always shows the balloon.
        /// </summary>
        public void ShowNotifyIcon(int timeout, string sTitle, string sText, ToolTipIcon oIcon)
        {
            if (cGlobal.bHideNotifications == false)
            {
                ShowNotifyIcon(timeout, sTitle, sText, string.Empty, oIcon);
            }
        }

        public void ShowNotifyIcon(int timeout, string sTitle, string sText, string sNotifyToolTopText, ToolTipIcon oIcon)
        {
            try
            {
                #region 
                // The tray tooltip is changed only when a non-empty text is given, otherwise the
                // current tooltip stays.
                if (!string.IsNullOrEmpty(sNotifyToolTopText))
                {
                    notifyIcon.Text = sNotifyToolTopText;
                }
                notifyIcon.BalloonTipText = sText;
                notifyIcon.BalloonTipTitle = sTitle;
                notifyIcon.BalloonTipIcon = oIcon;
                notifyIcon.ShowBalloonTip(timeout);
                #endregion
            }
            catch (System.Exception ex)
            {
                utils.WriteToFile(string.Format("{0}: Method = StartTrayAnimation; Message = {1}", this.Name, ex.Message));
            }
        }        

        #region NotifyIconContextMenu actions
        private void pbMax_Click(object sender, EventArgs e)
        {


            // DoEvents after the restore lets the form finish painting before the menu click
            // returns.
            ShowWindow();
            Application.DoEvents();
        }

        private void pbExit_Click(object sender, EventArgs e)
        {
            // Exit is allowed only when neither the home client nor an update is running.
            // Otherwise the window is restored and the reason shown.
            if (cGlobal.IsHomeClientRunning == false &&
                    cGlobal.IsUpdateRunning == false)
            {
                CloseIfOtherWindowsOpen(null);
                // Setting bExitOnClose makes FormClosing take the exit branch instead of
                // minimizing to the tray. When the saved setting already asks for exit on close,
                // the flag is left untouched.
                if (!cGlobal.oScanSettings.ExitOnClose)
                {
                    cGlobal.bExitOnClose = true;
                }
                this.Close();
            }
            else
            {
                // Menu item 2 is disabled while the message box is open and enabled again
                // afterwards.
                if (NotifyIconContextMenu.Items.Count > 2)
                    NotifyIconContextMenu.Items[2].Enabled = false;
                ShowWindow();
                cMessageBox.Show(this, cResourceManager.LoadString(cGlobal.IsHomeClientRunning ? 
                    cEnums.eResourceStrings.sAppShutDownHomeClientIssueDesc.ToString() :
                    cEnums.eResourceStrings.sAppUpdateInprogressMessage.ToString()), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
                if (NotifyIconContextMenu.Items.Count > 2)
                    NotifyIconContextMenu.Items[2].Enabled = true;
            }
        }


        private void BackgroundWorkerProgressUpd_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                m_DiableControlsForUpdate = false;
                // The argument is either a bool (severe update) or an object[] of {severe, from
                // home client}. Any other type leaves both flags false, and a null argument throws
                // and is logged.
                Type tArgumentType = e.Argument.GetType();
                bool blSevereUpdate = false;
                bool blUpdateCheckingFrmHomeClient = false;

                if (tArgumentType == typeof(bool))
                {
                    blSevereUpdate = Convert.ToBoolean(e.Argument);
                }
                else if (tArgumentType == typeof(Object[]))
                {
                    blSevereUpdate = Convert.ToBoolean(((Object[])e.Argument)[0]);
                    blUpdateCheckingFrmHomeClient = Convert.ToBoolean(((Object[])e.Argument)[1]);
                }

                
                // The second flag arrives in ShowUpdaterUI as bStartScan and is stored on the
                // settings UI as boolIsConstUpdate.
                ShowUpdaterUI(blSevereUpdate, blUpdateCheckingFrmHomeClient, sender, e);
            }
            catch (System.Exception ex)
            {
                utils.WriteToFile(string.Format("{0}: Method = BackgroundWorkerProgressUpd_DoWork; Message = {1}", this.Name, ex.Message));
            }
        }



        public void ShowUpdaterUI(bool bShow, bool bStartScan, Object sender, EventArgs e)            
        {
            oSettingsUI.UIThread(() =>
            {
                oSettingsUI.boolIsConstUpdate = bStartScan;
            });
            // A forced update or a database version of 0 opens the settings tab (index 5) with
            // controls locked and starts the download. Otherwise only an update check runs.
            if (bShow == true ||
                cGlobal.DATABASE_VERSION == 0)
            {
                oSettingsUI.UIThread(() =>
                {
                    oSettingsUI.botEnableSlientScanner.Checked = false;
                });
                // m_DiableControlsForUpdate is reset to false at the start of each DoWork run and
                // set here only on the forced path.
                m_DiableControlsForUpdate = true;
                DiableEnableControls(true, 5);
                sSelectedMainTab = 5;
                webMainWindow.UIThread(() =>
                {
                    // Switches the web UI to the settings tab through its script, so the page and
                    // sSelectedMainTab agree.
                    webMainWindow.Document.InvokeScript(cGlobal.oJS.sFnSettingsClick, null);
                });

                oSettingsUI.UIThread(() =>
                {
                    oSettingsUI.StartOrDownloadUpdate(sender, e);
                });
            }
            else
            {
                oSettingsUI.UIThread(() =>
                {                    
                    // The fixed text "Time Elapsed" is passed to CheckForUpdates as its first
                    // argument.
                    oSettingsUI.CheckForUpdates("Time Elapsed", sender, e);
                });
            }
        }

        private void TasktCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {

            }
            catch (System.Exception ex)
            {
                utils.WriteToFile(string.Format("{0}: Method = BackgroundWorkerProgressUpd_RunWorkerCompleted; Message = {1}", this.Name, ex.Message));
            }
        }


        public bool CheckForUpdaterRunning()
        {
            return false;
        }


        private void pbDatabaseUpdate_Click(object sender, EventArgs e)
        {            
            ShowWindow();
            // While an update runs, the settings view is brought to the front so its progress is
            // visible.
            if (cGlobal.IsUpdateRunning == true)
            {
                oSettingsUI.BringToFront();
            }
        }

        private void pbProductActivate_Click(object sender, EventArgs e)
        {
            ShowWindow();
            if (cGlobal.IsUpdateRunning == true)
            {
                // Also locks the controls around settings tab 5 before showing it.
                DiableEnableControls(true, 5);
                oSettingsUI.BringToFront();
            }
        }
        #endregion

        private void OnTimerRunScanner_Tick(object sender, System.Timers.ElapsedEventArgs e)
        {
            // RunWorkerAsync throws InvalidOperationException if bgWorker4 is still busy from an
            // earlier tick.
            bgWorker4.RunWorkerAsync();
        }
        private void BackgroundWorkerTimerScanExecuter_DoWork(object sender, DoWorkEventArgs e)
        {
            // m_Counter above zero means a scheduled scan is already in progress, so this run
            // returns at once. It is incremented before the scan and decremented after it.
            if (m_Counter > 0)
                return;
            Interlocked.Increment(ref m_Counter);
            utils.WriteToFile("Triggering Scheduled Backgroud Scan");
            bWorker_1_DoWork(sender, e);
            utils.WriteToFile("COMPLETED: Scheduled Backgroud Scan");
            Interlocked.Decrement(ref m_Counter);
        }


        private void BackgroundWorkerExpireKey_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Checks the key only for registered or expired installs. Trial installs skip this
                // worker.
                if (ScanEngine.cGlobal.cRegDetails.IsRegistered == true ||
                    ScanEngine.cGlobal.cRegDetails.IsExpired == true)
                {
                    IntPtr wnd = System.IntPtr.Zero;

                    // The window handle and wait cursor are taken on the UI thread because this
                    // runs on a background worker.
                    this.UIThread(() =>
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        wnd = this.Handle;
                    });

                    int UseMode = 0;

                    ASP.Trial_Protection.eKeyActionToTake enumResult = ASP.Trial_Protection.eKeyActionToTake.KEY_RESERVED;
                    int lExpireDays = 0;
                    int DaysToExpiration = 0;
                    // A return of 0 from ActivateOnline enables timerTask2. Any other result
                    // disables it, and if the returned action says the key must expire, the key is
                    // marked and the application restarted.
                    if (armadilloHelper.ActivateOnline(ScanEngine.cGlobal.cRegDetails.Key, wnd, UseMode, ScanEngine.Core.cEnums.eVerificationTime.AppLaunch,
                        out enumResult, out lExpireDays, out DaysToExpiration) == 0)
                    {
                        timerTask2.Enabled = true;
                    }
                    else
                    {
                        if (armadilloHelper.IsKeyNeedToExpire(enumResult) == true)
                        {
                            armadilloHelper.SetExpireKey(false);
                            RestartApplication();                            
                        }
                        timerTask2.Enabled = false;
                    }
                }
            }
            catch (System.Exception ex)
            {
                utils.WriteToFile(string.Format("{0}: Method = BackgroundWorkerManual_DoWork; Message = {1}", this.Name, ex.Message));
            }
        }
    }



}
