/*
 * Shows a borderless license-registration dialog whose whole interface is an HTML page in a
 * WebBrowser. The form is set as the page's scripting object, so page buttons call its public
 * methods such as RegisterNow, BuyNow, frmPasteKey and frmClose. When the page finishes loading,
 * the form pushes the language and localized strings into it and tries to pre-fill the key field
 * from the clipboard. RegisterNow validates the email and key read from the page inputs, then
 * passes them as a two-element array to a BackgroundWorker. The worker activates the key online,
 * installs it, turns on two shield monitors, sets RestartApplication and closes the form, reaching
 * the UI through UIThread delegates while the nested HourGlass keeps the wait cursor on.
 */
namespace ASP.Nags
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;
    using System.Windows.Forms;
    using ASP;
    using ASP.FreeTrail;
    using ASP.Properties;
    using ASP.Trial_Protection;
    using IfacesEnumsStructsClasses;
    using ScanEngine;
    using ScanEngine.Core;
    using ScanEngine.Utils;

    /// <summary>
    /// ComVisible(true) is required because the instance is assigned to webView.ObjectForScripting;
    /// page script can call only the public members of a COM-visible class.
    /// </summary>
    [PermissionSet(SecurityAction.Demand, Name="FullTrust"), ComVisible(true)]
    public class frmRegisterNag : Form
    {
        /// <summary>
        /// Validates, activates online and installs keys; used both on the UI thread by RegisterNow
        /// and on the worker thread by BGWRegisterKey_DoWork.
        /// </summary>
        private cArmadilloHelper armHelper = new cArmadilloHelper();
        /// <summary>
        /// Owning window; DisableEnableFrom casts it to frmMain to reach its tray menu, so it must
        /// be a frmMain or null.
        /// </summary>
        private Form ParentForm;
        private CUtils utils = new CUtils();
        private cServiceManager smServiceManager = new cServiceManager();
        /// <summary>
        /// Becomes true only after a key installs successfully in the worker; exposed through
        /// RestartApplication.
        /// </summary>
        private bool restartApplication;
        private IContainer components;
        private WebBrowser webView;
        private BackgroundWorker bgwRegisterNow;

        /// <summary>
        /// Builds the controls and starts loading the page; reachable only through the public
        /// constructor.
        /// </summary>
        private frmRegisterNag()
        {
            this.InitializeVariable();
        }

        public frmRegisterNag(ref Form ParentForm) : this()
        {
            // Assigned after this() has run InitializeVariable, so nothing in the constructor
            // chain can use ParentForm.
            this.ParentForm = ParentForm;
        }

        public void BuyNow()
        {
            cGlobal.BuyNow("");
        }

        /// <summary>
        /// Finds the page's existing script element with id DisableSelection and replaces its text
        /// with the resource script; if the page has no such element, nothing changes.
        /// </summary>
        private void DisableCopyPasteFromHtmlControl()
        {
            HtmlElement head = this.webView.Document.GetElementsByTagName("head")[0];
            HtmlElement element = this.webView.Document.CreateElement("script");
            HtmlElement elementById = this.webView.Document.GetElementById("DisableSelection");
            if (elementById != null)
            {
                ((IHTMLScriptElement) elementById.DomElement).text = Resources.DisableSelection;
            }
        }

        /// <summary>
        /// Called from the worker thread, so every touch of the parent form or the page goes
        /// through UIThread. Passing true shows the loading image, hides the button container and
        /// puts a status value in txtAStatus; false reverses all three. Exceptions are logged with
        /// the form name rather than rethrown.
        /// </summary>
        public void DisableEnableFrom(bool bDisable)
        {
            try
            {
                if (this.ParentForm != null)
                {
                    // The third tray-menu item of the main form stays disabled for as long as the
                    // page is in its busy state.
                    this.ParentForm.UIThread(delegate {
                        ((frmMain) this.ParentForm).NotifyIconContextMenu.Items[2].Enabled = !bDisable;
                    });
                }
                if (bDisable)
                {
                    this.webView.UIThread(delegate {
                        this.webView.Document.GetElementById("imgLoading").Style = "display: block";
                        this.webView.Document.GetElementById("divbtnTab").Style = "display: none";
                        this.webView.Document.GetElementById("txtAStatus").SetAttribute("value", "ID_VSTR_NAGSCREEN_WAIT_MESG1");
                    });
                }
                else
                {
                    this.webView.UIThread(delegate {
                        this.webView.Document.GetElementById("imgLoading").Style = "display: none";
                        this.webView.Document.GetElementById("divbtnTab").Style = "display: block";
                        this.webView.Document.GetElementById("txtAStatus").SetAttribute("value", "");
                    });
                }
            }
            catch (Exception exception)
            {
                this.utils.WriteToFile(string.Format("{0}-Ex:{1}", base.Name, exception.Message));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The page keeps a hidden input _ASPBExDialogOpen; the form closes only when it reads
        /// false. A value Convert.ToBoolean cannot parse throws, gets logged, and the form stays
        /// open.
        /// </summary>
        public void frmClose()
        {
            try
            {
                bool bDialogOpen = false;
                // The flag is read inside UIThread because frmClose may be invoked off the UI
                // thread.
                this.webView.UIThread(delegate {
                    bDialogOpen = Convert.ToBoolean(this.webView.Document.GetElementById("_ASPBExDialogOpen").GetAttribute("value"));
                });
                if (!bDialogOpen)
                {
                    base.Close();
                }
            }
            catch (Exception exception)
            {
                this.utils.WriteToFile(string.Format("{0}-Ex:{1}", base.Name, exception.Message));
            }
        }

        /// <summary>
        /// The array is passed to asp_setLocalStrings as positional arguments, so the page script
        /// maps the 14 strings by their order; adding or reordering entries means changing the page
        /// script to match.
        /// </summary>
        public string[] GetStrings()
        {
            List<string> list2 = new List<string>();
            list2.Add(ScanEngine.Core.cResourceManager.LoadString("ID_VSTR_NAGSCREEN_TAB1"));
            list2.Add(ScanEngine.Core.cResourceManager.LoadString("ID_VSTR_NAGSCREEN_TAB2"));
            list2.Add(ScanEngine.Core.cResourceManager.LoadString("ID_VSTR_NAGSCREEN_TAB3"));
            list2.Add(ScanEngine.Core.cResourceManager.LoadString("ID_VSTR_NAGSCREEN_EMAIL_WATERMARK"));
            list2.Add(ScanEngine.Core.cResourceManager.LoadString("ID_VSTR_NAGSCREEN_KEY_WATERMARK"));
            list2.Add(ScanEngine.Core.cResourceManager.LoadString("ID_VSTR_NAGSCREEN_REGISTER_NOW_BUTTON"));
            list2.Add(ScanEngine.Core.cResourceManager.LoadString("ID_VSTR_NAGSCREEN_OPENLICENDIALOG"));
            list2.Add(ScanEngine.Core.cResourceManager.LoadString("ID_VSTR_NAGSCREEN_EMAIL_LABEL_TEXT"));
            list2.Add(ScanEngine.Core.cResourceManager.LoadString("ID_VSTR_NAGSCREEN_KEY_LABEL_TEXT"));
            list2.Add(ScanEngine.Core.cResourceManager.LoadString("ID_VSTR_NAGSCREEN_EXIT_NOW_BUTTON"));
            list2.Add(ScanEngine.Core.cResourceManager.LoadString("ID_VSTR_NAGSCREEN_OPENLINKINBROWSER"));
            list2.Add(ScanEngine.Core.cResourceManager.LoadString("ID_VSTR_NAGSCREEN_WAIT_MESG"));
            list2.Add(ScanEngine.Core.cResourceManager.LoadString("ID_VSTR_VALIDATE_NAGSCREEN"));
            list2.Add(ScanEngine.Core.cResourceManager.LoadString("DLGFreeAppText"));
            return list2.ToArray();
        }

        /// <summary>
        /// The form Name "LicenseDlg" is what base.Name puts into every logged exception line.
        /// </summary>
        private void InitializeComponent()
        {
            this.webView = new WebBrowser();
            this.bgwRegisterNow = new BackgroundWorker();
            base.SuspendLayout();
            this.webView.Dock = DockStyle.Fill;
            this.webView.Location = new Point(0, 0);
            this.webView.Margin = new Padding(0);
            this.webView.MinimumSize = new Size(20, 20);
            this.webView.Name = "webView";
            this.webView.ScrollBarsEnabled = false;
            this.webView.Size = new Size(0x2f9, 0x213);
            this.webView.TabIndex = 1;
            this.webView.PreviewKeyDown += new PreviewKeyDownEventHandler(this.webView_PreviewKeyDown);
            this.bgwRegisterNow.WorkerSupportsCancellation = true;
            this.bgwRegisterNow.DoWork += new DoWorkEventHandler(this.BGWRegisterKey_DoWork);
            this.bgwRegisterNow.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.BGWRegisterKey_RunWorkerCompleted);
            base.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(0x2f9, 0x213);
            base.Controls.Add(this.webView);
            base.FormBorderStyle = FormBorderStyle.None;
            base.Name = "LicenseDlg";
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "License and Registration";
            base.Activated += new EventHandler(this.frmRegisterNag_Activated);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// InitializeComponent must run first because it creates webView. DocumentCompleted is
        /// hooked before DocumentText is assigned so completion of that first load is handled.
        /// Script errors are suppressed exactly when cGlobal.bDebug is true.
        /// </summary>
        private void InitializeVariable()
        {
            this.InitializeComponent();
            this.webView.AllowWebBrowserDrop = false;
            this.webView.IsWebBrowserContextMenuEnabled = false;
            this.webView.WebBrowserShortcutsEnabled = false;
            // Makes this form's public methods callable from the page script.
            this.webView.ObjectForScripting = this;
            this.webView.ScriptErrorsSuppressed = cGlobal.bDebug;
            this.webView.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(this.webView_DocumentCompleted);
            this.webView.DocumentText = Resources.DLG_Register;
            this.RestartApplication = false;
        }

        /// <summary>
        /// Runs on the worker thread. e.Argument is the [email, key] array built by RegisterNow;
        /// only the key is used here. The ActivateOnline result picks the path: 1 checks keyAction
        /// before installing and shows a success message, 0 installs with no check and no message,
        /// and any other value just re-enables the page.
        /// </summary>
        private void BGWRegisterKey_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                IntPtr zero = IntPtr.Zero;
                // The window handle is read on the UI thread, then handed both to HourGlass and to
                // ActivateOnline.
                this.UIThread(delegate {
                    zero = this.Handle;
                });
                // The using block clears the wait cursor on every exit, including the early
                // returns after a successful install.
                using (new HourGlass(ref zero))
                {
                    this.DisableEnableFrom(true);
                    string[] argument = (string[]) e.Argument;
                    string sEmail = argument[0];
                    string sKey = argument[1];
                    eKeyActionToTake keyAction = eKeyActionToTake.KEY_RESERVED;
                    int keyType = 0;
                    int packageType = 0;
                    int num2 = this.armHelper.ActivateOnline(sKey, zero, 0, cEnums.eVerificationTime.Register, out keyAction, out keyType, out packageType);
                    if (num2 == 1)
                    {
                        // Activation can succeed while the returned keyAction still forbids
                        // registration; that case goes to the else branch, which explains why.
                        if (this.armHelper.IsKeyAllowedToRegister(keyAction))
                        {
                            if (this.armHelper.InstallKey("", sKey, true))
                            {
                                // Both scan flags and both shield monitors are switched on before
                                // UpdateBecky is called on the main form.
                                cGlobal.oScanSettings.HostShieldEnabled = cGlobal.oScanSettings.IEHomeScanEnabled = true;
                                cGlobal.oScanSettings.SetShieldSettings(cEnums.eShieldType.HostFileMonitor, true);
                                cGlobal.oScanSettings.SetShieldSettings(cEnums.eShieldType.IEHomePageMonitor, true);
                                Program.MainForm.UpdateBecky();
                                this.RestartApplication = true;
                                this.UIThread(delegate {
                                    cMessageBox.Show(this, ScanEngine.Core.cResourceManager.LoadString("ID_VSTR_ACTIVATION_SUCCEDED"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
                                });
                                cGlobal.oRegistry.SetAsoRegistrationDetails(sKey);
                                this.UIThread(() => this.Close());
                                // Returning here skips DisableEnableFrom(false) because the form
                                // is already being closed.
                                return;
                            }
                            this.UIThread(delegate {
                                cMessageBox.Show(this, ScanEngine.Core.cResourceManager.LoadString("ID_VSTR_ACTIVATION_ERROR_OCCURED"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
                            });
                        }
                        else
                        {
                            // keyAction is converted to ACTIVATION_MESSAGES through its numeric
                            // string; for example a keyAction of value 3 becomes "3", and
                            // Enum.Parse returns the ACTIVATION_MESSAGES value 3 even if no member
                            // carries that number.
                            cEnums.ACTIVATION_MESSAGES num3 = (cEnums.ACTIVATION_MESSAGES) Enum.Parse(typeof(cEnums.ACTIVATION_MESSAGES), ((int) keyAction).ToString());
                            string message = this.armHelper.GetActivationMessege(num3);
                            this.UIThread(delegate {
                                cMessageBox.Show(this, message, cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
                            });
                        }
                    }
                    else
                    {
                        // Result 0 installs the key with no keyAction check and no success
                        // message; any other value skips installing altogether.
                        if (num2 == 0)
                        {
                            if (this.armHelper.InstallKey("", sKey, true))
                            {
                                cGlobal.oScanSettings.HostShieldEnabled = cGlobal.oScanSettings.IEHomeScanEnabled = true;
                                cGlobal.oScanSettings.SetShieldSettings(cEnums.eShieldType.HostFileMonitor, true);
                                cGlobal.oScanSettings.SetShieldSettings(cEnums.eShieldType.IEHomePageMonitor, true);
                                Program.MainForm.UpdateBecky();
                                this.RestartApplication = true;
                                cGlobal.oRegistry.SetAsoRegistrationDetails(sKey);
                                this.UIThread(() => this.Close());
                                return;
                            }
                            this.UIThread(delegate {
                                cMessageBox.Show(this, ScanEngine.Core.cResourceManager.LoadString("ID_VSTR_ACTIVATION_ERROR_OCCURED"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
                            });
                        }
                    }
                    // Reached on every path that did not return, restoring the buttons and
                    // clearing the status.
                    this.DisableEnableFrom(false);
                }
            }
            catch (Exception exception)
            {
                // An exception anywhere in the worker also restores the page before logging, so it
                // is not left stuck in the busy state.
                this.DisableEnableFrom(false);
                this.utils.WriteToFile(string.Format("{0}-Ex:{1}", base.Name, exception.Message));
            }
        }

        /// <summary>
        /// Left empty; all completion work, including closing the form, happens inside DoWork.
        /// </summary>
        private void BGWRegisterKey_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Each time the form is activated, a key field holding anything armHelper rejects,
        /// including an empty value, is replaced from the clipboard when the clipboard holds a
        /// valid key; a valid key already entered is left alone.
        /// </summary>
        private void frmRegisterNag_Activated(object sender, EventArgs e)
        {
            try
            {
                if (this.webView.Document.GetElementById("_ASPBExDefaultGuruKey") != null)
                {
                    string sKey = this.webView.Document.GetElementById("_ASPBExDefaultGuruKey").GetAttribute("value");
                    if (!this.armHelper.IsValidKey("", sKey, false))
                    {
                        this.SetKeyfromClipBoard();
                    }
                }
            }
            catch (Exception exception)
            {
                this.utils.WriteToFile(string.Format("{0}-Ex:{1}", base.Name, exception.Message));
            }
        }

        /// <summary>
        /// Copies the clipboard text, untrimmed, into the email field unless the page reports its
        /// dialog as open.
        /// </summary>
        public void frmPasteEmail()
        {
            bool bDialogOpen = false;
            this.webView.UIThread(delegate {
                bDialogOpen = Convert.ToBoolean(this.webView.Document.GetElementById("_ASPBExDialogOpen").GetAttribute("value"));
            });
            if (!bDialogOpen)
            {
                this.webView.Document.GetElementById("_ASPBExDefaultEmail").SetAttribute("value", Clipboard.GetText());
            }
        }

        /// <summary>
        /// First tries to extract a valid key from the clipboard; only if none is found is the raw
        /// clipboard text pasted.
        /// </summary>
        public void frmPasteKey()
        {
            bool bDialogOpen = false;
            this.webView.UIThread(delegate {
                bDialogOpen = Convert.ToBoolean(this.webView.Document.GetElementById("_ASPBExDialogOpen").GetAttribute("value"));
            });
            if (!bDialogOpen && !this.SetKeyfromClipBoard())
            {
                this.webView.Document.GetElementById("_ASPBExDefaultGuruKey").SetAttribute("value", Clipboard.GetText());
            }
        }

        /// <summary>
        /// Checks run in order: email present, email format, key present, internet connection, key
        /// validity, and only then is the worker started. The email is read and checked only for
        /// the two email setup types; otherwise it stays empty and is still passed on.
        /// </summary>
        public void RegisterNow()
        {
            try
            {
                string str = string.Empty;
                if ((cGlobal.iSetupType == cEnums.eSetupType.NL_ONE_TIME_EMAIL_REGISTER) || (cGlobal.iSetupType == cEnums.eSetupType.NORMAL_EMAIL_REQUIRED))
                {
                    str = Convert.ToString(this.webView.Document.GetElementById("_ASPBExDefaultEmail").GetAttribute("value")).Trim();
                }
                string sKey = Convert.ToString(this.webView.Document.GetElementById("_ASPBExDefaultGuruKey").GetAttribute("value")).Trim();
                if ((cGlobal.iSetupType == cEnums.eSetupType.NL_ONE_TIME_EMAIL_REGISTER) || (cGlobal.iSetupType == cEnums.eSetupType.NORMAL_EMAIL_REQUIRED))
                {
                    if (string.IsNullOrEmpty(str))
                    {
                        cMessageBox.Show(this, ScanEngine.Core.cResourceManager.LoadString("ID_VSTR_ACT_SCREEN_NO_EMAIL"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
                        return;
                    }
                    if (!this.utils.IsEmailAddressValid(str))
                    {
                        cMessageBox.Show(this, ScanEngine.Core.cResourceManager.LoadString("ID_VSTR_ACT_SCREEN_ENTER_VALID_EMAIL"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
                        return;
                    }
                }
                if (string.IsNullOrEmpty(sKey))
                {
                    cMessageBox.Show(this, ScanEngine.Core.cResourceManager.LoadString("ID_VSTR_ACT_SCREEN_ENTER_VALID_KEY"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
                }
                else if (!ScanEngine.Core.cWin32APIs.IsInternetConnected())
                {
                    cMessageBox.Show(this, ScanEngine.Core.cResourceManager.LoadString("ID_VSTR_NETWORK_ERROR_OCCURED"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
                }
                else if (!this.armHelper.IsValidKey("", sKey, false))
                {
                    // For NL_ONE_TIME_EMAIL_REGISTER a key armHelper rejects is tried as a
                    // free-app key; its message is shown whatever the outcome, and success records
                    // the free registration and closes without setting RestartApplication.
                    if (cGlobal.iSetupType == cEnums.eSetupType.NL_ONE_TIME_EMAIL_REGISTER)
                    {
                        string str2 = string.Empty;
                        bool bValid = FreeAppTrialProtection.ValidateFreeKey(str, sKey, out str2);
                        cMessageBox.Show(this, str2, cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
                        if (bValid)
                        {
                            cGlobal.oRegistry.SetFreeAppRegistered(1);
                            base.Close();
                        }
                    }
                    else
                    {
                        cMessageBox.Show(this, ScanEngine.Core.cResourceManager.LoadString("ID_VSTR_ACT_KEY_INVALID"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
                    }
                }
                else
                {
                    string[] argument = new string[] { str, sKey };
                    // RunWorkerAsync throws InvalidOperationException if the worker is already
                    // busy; the catch below logs it, so a second click during activation does
                    // nothing visible.
                    this.bgwRegisterNow.RunWorkerAsync(argument);
                }
            }
            catch (Exception exception)
            {
                this.utils.WriteToFile(string.Format("{0}-Ex:{1}", base.Name, exception.Message));
            }
        }

        /// <summary>
        /// Trims the clipboard text, lets FindKeysFromClibBoard pick candidate keys from it, and
        /// writes the first one armHelper accepts into the key field. Returns true only when such a
        /// key was written; otherwise the field is left unchanged.
        /// </summary>
        public bool SetKeyfromClipBoard()
        {
            bool flag = false;
            string text = Clipboard.GetText().Trim();
            List<string> list = this.utils.FindKeysFromClibBoard(text);
            foreach (string strKey in list)
            {
                if (this.armHelper.IsValidKey("", strKey, false))
                {
                    this.webView.Document.GetElementById("_ASPBExDefaultGuruKey").SetAttribute("value", strKey);
                    flag = true;
                    break;
                }
            }
            list.Clear();
            return flag;
        }

        /// <summary>
        /// Used only by HourGlass.Enabled.
        /// </summary>
        [DllImport("USER32.DLL")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// Pastes the raw clipboard text into the key field with no key extraction or validation.
        /// </summary>
        private void tsmPaste_Click(object sender, ToolStripItemClickedEventArgs e)
        {
            try
            {
                this.webView.Document.GetElementById("_ASPBExDefaultGuruKey").SetAttribute("value", Clipboard.GetText());
            }
            catch (Exception exception)
            {
                this.utils.WriteToFile(string.Format("{0}-Ex:{1}", base.Name, exception.Message));
            }
        }

        /// <summary>
        /// Steps run in order: replace the selection script, set the language abbreviation, send
        /// the localized strings, pre-fill the key from the clipboard. An exception stops the
        /// remaining steps and is only logged.
        /// </summary>
        private void webView_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            try
            {
                this.DisableCopyPasteFromHtmlControl();
                this.webView.Document.InvokeScript("asp_setLanguage", new string[] { cGlobal.oScanSettings.CurrentLangSettings.NameAbbv });
                this.webView.Document.InvokeScript("asp_setLocalStrings", this.GetStrings());
                this.SetKeyfromClipBoard();
            }
            catch (Exception exception)
            {
                this.utils.WriteToFile(string.Format("{0}-Ex:{1}", base.Name, exception.Message));
            }
        }
        /// <summary>
        /// Browser shortcuts are turned off in InitializeVariable, so this handler supplies the
        /// editing keys itself: Ctrl+A/C/V/X only when an INPUT element has focus, Shift+Insert to
        /// paste, the key value 0x2e to delete, and F1 for online help.
        /// </summary>
        private void webView_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            try
            {
                if (e.Control)
                {
                    HtmlElement activeElement = this.webView.Document.ActiveElement;
                    // Ctrl shortcuts with any other element focused are ignored.
                    if (activeElement.TagName == "INPUT")
                    {
                        switch (e.KeyCode)
                        {
                            case Keys.A:
                                this.webView.Document.ExecCommand("SelectAll", true, activeElement.GetAttribute("value"));
                                break;

                            case Keys.C:
                                this.webView.Document.ExecCommand("Copy", true, activeElement.GetAttribute("value"));
                                break;

                            case Keys.V:
                                // Paste passes the current clipboard text directly to ExecCommand.
                                this.webView.Document.ExecCommand("paste", true, Clipboard.GetText());
                                break;

                            case Keys.X:
                                this.webView.Document.ExecCommand("Cut", true, activeElement.GetAttribute("value"));
                                break;
                        }
                    }
                }
                else
                {
                    Keys keyValue;
                    HtmlElement targetElement;
                    if (e.Shift)
                    {
                        keyValue = e.KeyCode;
                        if (keyValue == Keys.Insert)
                        {
                            this.webView.Document.ExecCommand("paste", true, Clipboard.GetText());
                        }
                    }
                    else
                    {
                        targetElement = this.webView.Document.ActiveElement;
                        if (e.KeyValue == 0x2e)
                        {
                            this.webView.Document.ExecCommand("Delete", true, targetElement.GetAttribute("value"));
                        }
                        else if (e.KeyCode == Keys.F1)
                        {
                            // Opens the help link through the shell with Process.Start.
                            Process.Start(cGlobal.GetOnlineHelpLink());
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                this.utils.WriteToFile(string.Format("{0}-Ex:{1}", base.Name, exception.Message));
            }
        }

        /// <summary>
        /// Set false in InitializeVariable and true only after the worker installs a key.
        /// </summary>
        public bool RestartApplication
        {
            get
            {
                return this.restartApplication;
            }
            set
            {
                this.restartApplication = value;
            }
        }

        /// <summary>
        /// Turning Enabled on switches on Application.UseWaitCursor for the whole application, and
        /// Dispose switches it off. The window handle is static, so the last handle given to any
        /// instance is used by all; the parameterless constructor reuses whatever handle was stored
        /// before. Because there is one global flag, disposing an inner HourGlass clears the cursor
        /// for an outer one too.
        /// </summary>
        public class HourGlass : IDisposable
        {
            private static IntPtr hWnd = IntPtr.Zero;

            public HourGlass()
            {
                Enabled = true;
            }

            public HourGlass(ref IntPtr Handle)
            {
                HourGlass.hWnd = Handle;
                Enabled = true;
            }

            public void Dispose()
            {
                Enabled = false;
            }

            public static bool Enabled
            {
                get
                {
                    return Application.UseWaitCursor;
                }
                set
                {
                    // Acts only when the value changes. It then sets the flag and sends message
                    // 0x20 to the stored handle; if no handle was ever given, that handle is
                    // IntPtr.Zero.
                    if (value != Application.UseWaitCursor)
                    {
                        Application.UseWaitCursor = value;
                        frmRegisterNag.SendMessage(HourGlass.hWnd, 0x20, HourGlass.hWnd, (IntPtr) 1);
                    }
                }
            }
        }
    }
}
