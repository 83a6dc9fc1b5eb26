/*
 * Shows a borderless registration dialog whose whole surface is an HTML page in a WebBrowser,
 * filled with localized strings once the page loads. The page's script calls back into the form's
 * public methods, because the form is the browser's scripting object, to close the dialog, paste
 * text, and submit an e-mail address and key. RegisterNow checks the inputs, then either validates
 * a free key on the calling thread or, when _oArmadiloHelper accepts the key, passes the address
 * and key to a background worker that activates and installs it. While it runs, the worker greys
 * out the inputs; after a key installs it sets RestartApplication and closes the form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using IfacesEnumsStructsClasses;
using ScanEngine.Core;
using System.Runtime.InteropServices;
using ScanEngine;
using ASP.FreeTrail;
using System.Security.Permissions;
using ASP.Trial_Protection;
using ScanEngine.Utils;

namespace ASP.Nags
{
    /// <summary>
    /// ComVisible(true) is needed because the constructor makes this form the WebBrowser's
    /// ObjectForScripting, which lets the page's script reach its public methods.
    /// </summary>
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    [ComVisible(true)]
    public class frmTrailRegistration : Form
    {

        #region  HourGlass
        /// <summary>
        /// Turns the application-wide wait cursor on while an instance is alive, so a using block
        /// shows the wait cursor for exactly the enclosed work.
        /// </summary>
        public class HourGlass : IDisposable
        {
            /// <summary>
            /// Static, so every instance shares it: the default constructor keeps whatever handle
            /// an earlier instance stored, which is IntPtr.Zero if none has.
            /// </summary>
            static IntPtr Handle = IntPtr.Zero;

            public HourGlass()
            {
                Enabled = true;
            }

            public HourGlass(ref IntPtr Handle)
            {
                HourGlass.Handle = Handle;
                Enabled = true;
            }

            /// <summary>
            /// Always switches the wait cursor off, even when it was already on before this
            /// instance was created, so nested use ends it at the first disposal.
            /// </summary>
            public void Dispose()
            {
                Enabled = false;
            }

            public static bool Enabled
            {
                get { return Application.UseWaitCursor; }
                set
                {
                    // Returns early when nothing changes, so the message below is only sent on a
                    // real switch.
                    if (value == Application.UseWaitCursor) return;

                    Application.UseWaitCursor = value;
                    IntPtr hWnd = Handle;
                    // The message goes to the shared handle, so its target is whichever window was
                    // stored last.
                    SendMessage(hWnd, 0x20, hWnd, (IntPtr)1);
                }
            }

            [DllImport("USER32.DLL")]
            private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wp, IntPtr lp);
        }
        #endregion.



        #region Definations

        #region Private Definations

        /// <summary>
        /// Created in the constructor; used for logging, e-mail checks and the OS version call.
        /// </summary>
        CUtils _oUtils;
        /// <summary>
        /// Set afresh by each RegisterNow call; bgwActivate_DoWork reads this same instance, so the
        /// worker depends on RegisterNow running first.
        /// </summary>
        cArmadilloHelper _oArmadiloHelper;
        /// <summary>
        /// Only the ref constructor sets this; with the default constructor it stays null and
        /// DisableEnableFrom leaves the tray menu alone.
        /// </summary>
        Form _frmPrevForm;
        /// <summary>
        /// Set true only by the activation worker after a key installs; the constructor sets it
        /// back to false.
        /// </summary>
        private bool _bRestartApplication = false;

        /// <summary>Script functions of the page.</summary>
        private enum enumFunctions { SetStrings, FillString }

        /// <summary>Resource names of the page's strings, in the order the page reads them.</summary>
        private enum enumDialogStrings { RegisterNotes, RegOnlineReg, RegEmailAdd, RegLaterBtn, RegNowBtn, RegskypeLink, RegForumLink, RegEnterKey }

        /// <summary>Resource names of the dialog's messages.</summary>
        private enum enumErrorMessage { EnterEmailAddress, InvalidEmailAddress, EnterKey, InvalidLicense, InvalidKeyOrEmail, EnterRegistrationKey, WillLogoutDueToRegistration, ActivateFailedReinstall }

        #endregion

        #region Public Definations

        /// <summary>
        /// Tells whoever holds the form whether a key was installed during this dialog.
        /// </summary>
        public bool RestartApplication
        {
            get { return _bRestartApplication; }
            set { _bRestartApplication = value; }
        }

        #endregion

        #endregion

        public frmTrailRegistration()
        {
            _oUtils = new CUtils();
            // The scripting object is assigned before the page text, so the page's script can
            // already call this form while it loads.
            InitializeComponent();

            wbDialog.AllowWebBrowserDrop = false;
            wbDialog.IsWebBrowserContextMenuEnabled = false;
            wbDialog.WebBrowserShortcutsEnabled = false;

            this.wbDialog.ObjectForScripting = this;
            wbDialog.ScriptErrorsSuppressed = cGlobal.SHOW_WEBBROWSER_READONLY_ERRORS;

            // Subscribed before DocumentText is set so the first load completion is handled.
            wbDialog.DocumentCompleted += WebBrowser_DocumentCompleted;

            this.wbDialog.DocumentText = Properties.Resources.DLG_TrailRegister;
            _oUtils.GetOSVersion();
            this.RestartApplication = false;

            // Reports that the dialog was shown; frmClose, RegisterNow and the worker report the
            // later outcomes the same way.
            Program.MainForm.FireEventTrackingPixelInThread(cEnums.eUTM_BTN_TYPE.NLREGISTRATION_SHOW.ToString(), string.Empty);
        }

        /// <summary>
        /// Keeps the parent form so DisableEnableFrom can toggle one of its tray menu items while
        /// activation runs.
        /// </summary>
        public frmTrailRegistration(ref Form ParentForm) : this()
        {
            this._frmPrevForm = ParentForm;
        }

        #region Private Methods

        /// <summary>
        /// Fills the dialog strings once the page has loaded.
        /// </summary>
        /// <param name="e">An <see cref="WebBrowserDocumentCompletedEventArgs"/> that contains the event data.</param>
        private void WebBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // The three steps run in order; an exception in any of them skips the rest and is only
            // logged, leaving the page without its strings.
            try
            {
                this.SetOptions();
                // Enum member names double as script function names, so renaming a member of
                // enumFunctions changes which page function is invoked.
                this.wbDialog.Document.InvokeScript(enumFunctions.SetStrings.ToString(), new object[] { cGlobal.oScanSettings.CurrentLangSettings.NameAbbv.ToString() });
                // InvokeScript passes each array item as a separate argument, so the page's
                // FillString receives eight strings in the order GetStrings builds them.
                this.wbDialog.Document.InvokeScript(enumFunctions.FillString.ToString(), GetStrings());
            }
            catch (Exception ex)
            {
                _oUtils.WriteToFile(String.Format("{0} FILLDIALOGSTRINGS: {1}", this.Name, ex.Message));
            }
        }

        /// <summary>
        /// Public, so the page's script can also call it; each value is looked up by the
        /// enumDialogStrings member name as resource key.
        /// </summary>
        public string[] GetStrings()
        {
            return (new List<string>(12) {cResourceManager.LoadString(enumDialogStrings.RegisterNotes.ToString()),
                                 cResourceManager.LoadString(enumDialogStrings.RegOnlineReg.ToString()),
                                 cResourceManager.LoadString(enumDialogStrings.RegEmailAdd.ToString()),
                                 cResourceManager.LoadString(enumDialogStrings.RegLaterBtn.ToString()),
                                 cResourceManager.LoadString(enumDialogStrings.RegNowBtn.ToString()),
                                 cResourceManager.LoadString(enumDialogStrings.RegskypeLink.ToString()),
                                 cResourceManager.LoadString(enumDialogStrings.RegForumLink.ToString()),
                                 cResourceManager.LoadString(enumDialogStrings.RegEnterKey.ToString())
                                 }).ToArray();

        }

        /// <summary>
        /// Sets the options.
        /// </summary>
        private void SetOptions()
        {
            // Only the element with id myScript is changed; if the page has no such element, this
            // method changes nothing.
            HtmlElement head = wbDialog.Document.GetElementsByTagName("head")[0];
            HtmlElement scriptEl = wbDialog.Document.CreateElement("script");
            HtmlElement element = wbDialog.Document.GetElementById("myScript");
            if (element != null)
            {
                IHTMLScriptElement script = (IHTMLScriptElement)element.DomElement;
                // Replaces the script text in place with the DisableSelection resource.
                script.text = Properties.Resources.DisableSelection;
            }
        }

      

        #endregion

        #region Public Methods


        /// <summary>
        /// Called by the page's script; it reports the close through the tracking pixel before
        /// deciding whether to close.
        /// </summary>
        public void frmClose()
        {
            try
            {
                Program.MainForm.FireEventTrackingPixelInThread(cEnums.eUTM_BTN_TYPE.NLREGISTRATION_CLOSE.ToString(), string.Empty);
                bool bIsSkype = false;
                this.wbDialog.UIThread(delegate
                {
                    // The key field's value must be text Convert.ToBoolean accepts, such as "True"
                    // or "false"; other text throws, and the catch below logs it, so the form
                    // stays open.
                    bIsSkype = Convert.ToBoolean(wbDialog.Document.GetElementById("pastekey").GetAttribute("value"));
                });
                // The form closes only when that value converts to false.
                if (!bIsSkype)
                {
                    this.Close();
                }
             }
            catch (Exception ex)
            {
                _oUtils.WriteToFile(String.Format("FRMREGISTRATION: {0} FRMCLOSE Exception: {1}", this.Name, ex.Message));
            }
        }

        /// <summary>
        /// Called by the page's script; it checks the inputs in order and stops at the first
        /// failure with a message box.
        /// </summary>
        public void RegisterNow()
        {
            try
            {
                // A new helper per call; the background worker later uses this same instance.
                _oArmadiloHelper = new cArmadilloHelper();

                // Both values are trimmed, so an address or key made only of spaces counts as
                // empty.
                string strEmailAddress = Convert.ToString(this.wbDialog.Document.GetElementById("E-mail-Address").GetAttribute("value")).Trim();
                string strKey = Convert.ToString(this.wbDialog.Document.GetElementById("pastekey").GetAttribute("value")).Trim();

                if (string.IsNullOrEmpty(strEmailAddress))
                {
                    MessageBoxEx.Show(this, cResourceManager.LoadString(enumErrorMessage.EnterEmailAddress.ToString()), cGlobal.GetProductNameFromDesc(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                if (!_oUtils.IsEmailAddressValid(strEmailAddress))
                {
                    MessageBoxEx.Show(this, cResourceManager.LoadString(enumErrorMessage.InvalidEmailAddress.ToString()), cGlobal.GetProductNameFromDesc(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                
                if (string.IsNullOrEmpty(strKey))
                {
                    MessageBoxEx.Show(this, cResourceManager.LoadString(enumErrorMessage.EnterKey.ToString()), cGlobal.GetProductNameFromDesc(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                if (!_oArmadiloHelper.IsValidKey(string.Empty, strKey, false))  // uploaded key not a valid armadillo key
                {
                    // An expired registration whose stored key matches the entered one, ignoring
                    // case, is refused before any free-key validation.
                    if (cGlobal.cRegDetails.IsExpired && cGlobal.cRegDetails.Key.ToLower() == strKey.ToLower())
                    {
                        MessageBoxEx.Show(this, cResourceManager.LoadString(enumErrorMessage.InvalidLicense.ToString()), cGlobal.GetProductNameFromDesc(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }

                    string strMsg  = string.Empty;                    
                    bool isRegSuccess = false;
                    if (!string.IsNullOrEmpty(strKey) && _oUtils.IsEmailAddressValid(strEmailAddress))
                    {                     
                        // ValidateFreeKey returns success and may also hand back a message through
                        // strMsg.
                        isRegSuccess = FreeAppTrialProtection.ValidateFreeKey(strEmailAddress, strKey, out strMsg);                       
                    }
                    else
                    {
                        strMsg = cResourceManager.LoadString(enumErrorMessage.InvalidKeyOrEmail.ToString());
                        if (string.IsNullOrEmpty(strKey))
                        {
                            strMsg = cResourceManager.LoadString(enumErrorMessage.EnterRegistrationKey.ToString());
                        }                       
                    }
                    if (!string.IsNullOrEmpty(strMsg))
                    {                        
                        // On success, while the user is not logged out, the returned message is
                        // replaced by a yes/no question; the answer is stored in
                        // cGlobal.LogoutAfterRegistration. On success while already logged out,
                        // the returned message is shown as is.
                        if (isRegSuccess && !cGlobal.IsLoggedOut)
                        {
                            strMsg = cResourceManager.LoadString(enumErrorMessage.WillLogoutDueToRegistration.ToString());
                            if (MessageBoxEx.Show(this, strMsg, cGlobal.GetProductNameFromDesc(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                            {
                                cGlobal.LogoutAfterRegistration = true;                               
                            }
                            else
                            {
                                cGlobal.LogoutAfterRegistration = false;                               
                            }

                        }
                        else
                        {
                            MessageBoxEx.Show(this, strMsg, cGlobal.GetProductNameFromDesc(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }


                    }
                    if (isRegSuccess)
                    {
                        Program.MainForm.FireEventTrackingPixelInThread(cEnums.eUTM_BTN_TYPE.NLREGISTRATION_SUCCESS.ToString(), string.Empty);
                        // Stores the free registration and closes the dialog; the failure branch
                        // only reports the event and leaves the dialog open.
                        cGlobal.g_oRegistrationDetails.SetFreeAppRegistered(1);
                        this.Close();
                    }
                    else
                    {
                        Program.MainForm.FireEventTrackingPixelInThread(cEnums.eUTM_BTN_TYPE.NLREGISTRATION_FAILED.ToString(), string.Empty);
                    }
                }
                else
                {
                    // Accepted keys are activated off the UI thread; a second call while the
                    // worker is still busy makes RunWorkerAsync throw, and the catch below logs
                    // that.
                    this.bgwActivate.RunWorkerAsync(new string[] { strEmailAddress, strKey });
                }

            }
            catch (Exception ex)
            {
                _oUtils.WriteToFile(String.Format("IsRegSuccess(FRMREGISTRATION {0} RegisterNow Exception: {1})", this.Name, ex.Message));  
            }
			
        }
		
        #endregion

        /// <summary>
        /// Public, so the page can call it too; it greys out the inputs and disables the parent's
        /// tray menu item during activation, and reverses both afterwards.
        /// </summary>
        public void DisableEnableFrom(bool bDisable)
        {
            try
            {
                if (this._frmPrevForm != null)
                {
                    // Casts the stored form to frmMain; any other form type throws here, the catch
                    // logs it, and the inputs are then not toggled either.
                    this._frmPrevForm.UIThread(delegate
                    {
                        ((frmMain)this._frmPrevForm).NotifyIconContextMenu.Items[2].Enabled = !bDisable;
                    });
                }

                if (bDisable)
                {
                    this.wbDialog.UIThread(delegate
                    {
                        DisableForm();
                    });

                }
                else
                {
                    this.wbDialog.UIThread(delegate
                    {
                        EnableForm();
                    });
                }
                
            }
            catch (Exception ex)
            {
                _oUtils.WriteToFile(String.Format("DisableEnableFrom FRMREGISTRATION {0} DISABLEENABLEFROM Exception: {1})", this.Name, ex.Message));
            }
        }

        /// <summary>
        /// Runs on the worker thread: it gets the window handle through UIThread, shows the wait
        /// cursor, and disables the inputs before activating online.
        /// </summary>
        private void bgwActivate_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                IntPtr hWnd = IntPtr.Zero;
                // The argument is the two-element array built by RegisterNow: address first, then
                // key.
                string[] strKeys = (string[])e.Argument;
                string strEmailAddress = strKeys[0];
                string strKey = strKeys[1];
                this.UIThread(delegate
                            {
                                hWnd = this.Handle;
                            });
                // The using block ends the wait cursor on every exit, including the early returns
                // after a successful install.
                using (new HourGlass(ref hWnd))
                {
                    this.DisableEnableFrom(true);
                    eKeyActionToTake eActionStatus = eKeyActionToTake.KEY_RESERVED;
                    int iScore, iKeyVersion;
                    // The returned state picks the branch: 1 means activated online, 0 installs
                    // the key directly, and any other value only re-enables the inputs without a
                    // message.
                    int iRegistrationKeyState = _oArmadiloHelper.ActivateOnline(strKey, hWnd, 0, cEnums.eVerificationTime.Register, out eActionStatus, out iScore, out iKeyVersion);

                    if (iRegistrationKeyState == 1)  // key Activated online
                    {
                        // Even after a successful activation, the returned action status can still
                        // forbid registering the key.
                        if (_oArmadiloHelper.IsKeyAllowedToRegister(eActionStatus))
                        {
                            if (_oArmadiloHelper.InstallKey(string.Empty, strKey, true))
                            {
                                // After the key installs, both shields are switched on and stored
                                // before the restart flag is set and the form closes.
                                cGlobal.oScanSettings.HostShieldEnabled = cGlobal.oScanSettings.IEHomeScanEnabled = true;
                                cGlobal.oScanSettings.SetShieldSettings(cEnums.eShieldType.HostFileMonitor, true);
                                cGlobal.oScanSettings.SetShieldSettings(cEnums.eShieldType.IEHomePageMonitor, true);
                                Program.MainForm.UpdateBecky();
                                this.RestartApplication = true;     // need to restart app, to register
                                cGlobal.g_oRegistrationDetails.SetAsoRegistrationDetails(strKey);

                                // Closing goes through UIThread because this method runs off the
                                // UI thread.
                                this.UIThread(() => this.Close());
                                return;
                            }
                            else
                            {
                                this.UIThread(delegate
                                {
                                    MessageBoxEx.Show(this, cResourceManager.LoadString(enumErrorMessage.ActivateFailedReinstall.ToString()), cGlobal.GetProductNameFromDesc(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                                });
                            }
                        }
                        else
                        {
                            // The action status is converted to its number and parsed as an
                            // ACTIVATION_MESSAGES value; for example, a status whose value is 5
                            // becomes the text "5" and parses to the value 5, even if no member
                            // has that number.
                            string FailmsgReason = _oArmadiloHelper.GetActivationMessege((cEnums.ACTIVATION_MESSAGES)Enum.Parse(typeof(cEnums.ACTIVATION_MESSAGES), ((int)eActionStatus).ToString()));
                            this.UIThread(delegate
                            {
                                MessageBoxEx.Show(this, FailmsgReason, cGlobal.GetProductNameFromDesc(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            });
                        }
                        // Reached only when nothing was installed, so the user can correct the
                        // input and try again.
                        DisableEnableFrom(false);
                    }
                    else
                    {
                        // key not activated online, activate key manually using predefined logic
                        if (iRegistrationKeyState == 0)
                        {
                            if (_oArmadiloHelper.InstallKey(string.Empty, strKey, true))
                            {
                                cGlobal.oScanSettings.HostShieldEnabled = cGlobal.oScanSettings.IEHomeScanEnabled = true;
                                cGlobal.oScanSettings.SetShieldSettings(cEnums.eShieldType.HostFileMonitor, true);
                                cGlobal.oScanSettings.SetShieldSettings(cEnums.eShieldType.IEHomePageMonitor, true);
                                Program.MainForm.UpdateBecky();
                                this.RestartApplication = true;     // need to restart app, to register
                                cGlobal.g_oRegistrationDetails.SetAsoRegistrationDetails(strKey);


                                this.UIThread(() => this.Close());
                                return;
                            }
                            else
                            {
                                this.UIThread(delegate
                                {
                                    MessageBoxEx.Show(this, cResourceManager.LoadString(enumErrorMessage.ActivateFailedReinstall.ToString()), cGlobal.GetProductNameFromDesc(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                                });
                                 
                            }
                        }
                        DisableEnableFrom(false);
                    }
                }
            }
            catch (Exception ex)
            {
                // On any exception the inputs are enabled again so the dialog does not stay greyed
                // out.
                this.DisableEnableFrom(false);
                _oUtils.WriteToFile(String.Format("{0} RegisterNow: {1}", this.Name, ex.Message));              
            }
        }

        /// <summary>
        /// Left empty: results are shown and the form is closed from within bgwActivate_DoWork.
        /// </summary>
        private void bgwActivate_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            
        }
		
        /// <summary>
        /// Handles the clipboard and help keys in the dialog.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PreviewKeyDownEventArgs"/> instance containing the event data.</param>
        private void Wbs_dialog_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            try
            {
                HtmlElement element;
                // With Control held, clipboard and select-all keys act only when the focused
                // element is an INPUT; on other elements they do nothing.
                if (e.Control)
                {
                    element = wbDialog.Document.ActiveElement;
                    if (element.TagName == "INPUT")
                        switch (e.KeyCode)
                        {
                            case Keys.C:
                                wbDialog.Document.ExecCommand("Copy", true, element.GetAttribute("value"));
                                break;
                            case Keys.V:
                                wbDialog.Document.ExecCommand("Paste", true, Clipboard.GetText());
                                break;
                            case Keys.X:
                                wbDialog.Document.ExecCommand("Cut", true, element.GetAttribute("value"));
                                break;
                            case Keys.A:
                                wbDialog.Document.ExecCommand("selectAll", true, element.GetAttribute("value"));
                                break;
                        }
                    element = null;
                }
                else if (e.Shift)
                {
                    // Shift+Insert pastes the clipboard text whatever element has focus.
                    Keys k = e.KeyCode;
                    if (k == Keys.Insert)
                    {
                        wbDialog.Document.ExecCommand("Paste", true, Clipboard.GetText());
                    }
                }
                else
                {
                    element = wbDialog.Document.ActiveElement;
                    // Key value 46 with no Control or Shift runs the Cut command on the focused
                    // element.
                    if (e.KeyValue == 46)
                        wbDialog.Document.ExecCommand("Cut", true, element.GetAttribute("value"));
                    else if (e.KeyCode == Keys.F1)
                    {
                        // F1 starts whatever program is associated with the help file name.
                        System.Diagnostics.Process.Start(cGlobal.GetHelpFileName());
                    }
                    element = null;
                }
            }
            catch (Exception ex)
            {
                _oUtils.WriteToFile(String.Format("FRMREGISTRATION {0} PreviewKeyDown: {1}", this.Name, ex.Message));
            }
        }
        


        
		
		/// <summary>
		/// Called by the page's script; it fills the e-mail field from the clipboard only when the
		/// skype element's value converts to false.
		/// </summary>
		public void frmPasteEmail()
        {
            bool bIsSkype = false;
            this.wbDialog.UIThread(delegate
            {
                bIsSkype = Convert.ToBoolean(wbDialog.Document.GetElementById("skype").GetAttribute("value"));
            });
            if (!bIsSkype)
            {
                // Unlike frmClose, this method has no try block, so a failed conversion or a
                // missing element goes back to the caller.
                wbDialog.Document.GetElementById("E-mail-Address").SetAttribute("value", Clipboard.GetText());
            }
        }

        /// <summary>
        /// Same pattern as frmPasteEmail, but the key field's own value decides whether the
        /// clipboard text replaces it.
        /// </summary>
        public void frmPasteKey()
        {
            bool bIsSkype = false;
            this.wbDialog.UIThread(delegate
            {
                bIsSkype = Convert.ToBoolean(wbDialog.Document.GetElementById("pastekey").GetAttribute("value"));
            });
            if (!bIsSkype)
            {
                wbDialog.Document.GetElementById("pastekey").SetAttribute("value", Clipboard.GetText());
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        /// 
        private void InitializeComponent()
        {
            this.wbDialog = new System.Windows.Forms.WebBrowser();
            this.bgwActivate = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // wbDialog
            // 
            this.wbDialog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbDialog.Location = new System.Drawing.Point(0, 0);
            this.wbDialog.MinimumSize = new System.Drawing.Size(20, 20);
            this.wbDialog.Name = "wbDialog";
            this.wbDialog.ScrollBarsEnabled = false;
            this.wbDialog.Size = new System.Drawing.Size(536, 410);
            this.wbDialog.TabIndex = 0;
            this.wbDialog.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.Wbs_dialog_PreviewKeyDown);
            // 
            // bgwActivate
            // 
            this.bgwActivate.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgwActivate_DoWork);
            this.bgwActivate.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgwActivate_RunWorkerCompleted);
            // 
            // frmTrialRegistration
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White; 
            this.ClientSize = new System.Drawing.Size(536, 410);
            this.Controls.Add(this.wbDialog);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RegistrationDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Registration Dialog";
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Docked to fill the form, so the HTML page is the whole visible dialog.
        /// </summary>
        private WebBrowser wbDialog;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Runs bgwActivate_DoWork; RegisterNow starts it only for keys _oArmadiloHelper accepts.
        /// </summary>
        private System.ComponentModel.BackgroundWorker bgwActivate;

        #region Private Methods for Disable/Enable form exclusive to this form

        /// <summary>
        /// Only the key field becomes read-only; the e-mail field is greyed but stays editable.
        /// </summary>
        private void DisableForm()
        {
            this.wbDialog.Document.GetElementById("pastekey").Style = "background-color: #CCC8C5";
            this.wbDialog.Document.GetElementById("E-mail-Address").Style = "background-color: #CCC8C5";
            this.wbDialog.Document.GetElementById("pastekey").SetAttribute("readOnly", "readOnly");

        }

        /// <summary>
        /// Reverses DisableForm: white backgrounds and an empty readOnly attribute on the key
        /// field.
        /// </summary>
        private void EnableForm()
        {
            this.wbDialog.Document.GetElementById("pastekey").Style = "background-color: #FFFFFF";
            this.wbDialog.Document.GetElementById("E-mail-Address").Style = "background-color: #FFFFFF";
            this.wbDialog.Document.GetElementById("pastekey").SetAttribute("readOnly", "");
        }

        #endregion


    }
}
