/*
 * Shows the screen that follows a clean inside an embedded WebBrowser. It picks an HTML page from
 * resources by registration state, setup type and language, then fills the page with localized
 * strings once the document has loaded. InitControl must run first: it exposes this control to
 * page script and wires the DocumentCompleted handler, which runs CheckElement and then
 * refreshDetails, and that may go on to loadDetails. The public methods are callable from page
 * script, and several of them cast Parent to frmMain, so the control expects that form as its
 * direct parent.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.ComponentModel;
using System.Drawing;
using ScanEngine;
using System.Configuration;
using ScanEngine.Core;
using System.Security.Permissions;
using System.Runtime.InteropServices;

namespace ASP.UserControls
{
    /// <summary>
    /// ComVisible is needed because the control is handed to the WebBrowser as ObjectForScripting,
    /// which requires a COM-visible object.
    /// </summary>
    [ComVisibleAttribute(true)]
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public class ucFinishClean : UserControl
    {
        /// <summary>
        /// Set by InitControl when the NL page is loaded; while true, refreshDetails leaves the
        /// regular strings and loadDetails out.
        /// </summary>
        bool isFreeCleanAdded = false;
        /// <summary>
        /// Used to log caught exceptions and to check whether DPF already exists.
        /// </summary>
        ScanEngine.Utils.CUtils oCUtil;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.WebBrowser webBrowser;

        public ucFinishClean()
        {
            this.oCUtil = new ScanEngine.Utils.CUtils();
            this.InitializeComponent();
        }
        #region Public Functions

        public void InitControl()
        {
            this.webBrowser.AllowWebBrowserDrop = false;
            this.webBrowser.IsWebBrowserContextMenuEnabled = true;
            this.webBrowser.WebBrowserShortcutsEnabled = false;
            // Lets page script call this control's public methods, such as NextClick or BuyNow,
            // through window.external.
            this.webBrowser.ObjectForScripting = (object)this;
            this.webBrowser.ScriptErrorsSuppressed = cGlobal.bIsErrorSuppressed;
            // Handlers are removed before being added so that calling InitControl again still
            // leaves a single subscription; removing a handler that was never added does nothing.
            this.webBrowser.DocumentCompleted -= new WebBrowserDocumentCompletedEventHandler(this.OnWBDownloadCompleted);
            this.webBrowser.PreviewKeyDown -= new PreviewKeyDownEventHandler(webBrowser_PreviewKeyDown);
            this.webBrowser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(this.OnWBDownloadCompleted);
            this.webBrowser.PreviewKeyDown += new PreviewKeyDownEventHandler(webBrowser_PreviewKeyDown);
            
            // Unregistered or expired users get the free-clean page, and refreshDetails applies
            // the same test when choosing GetStrings_FreeClean.
            if (!cGlobal.cRegDetails.IsRegistered || cGlobal.cRegDetails.IsExpired)
            {
                this.webBrowser.DocumentText = ASP.Properties.Resources.Dlg_Clean_HTML;
            }
            else
            {
                if (cGlobal.SetupType == cEnums.eSetupType.NL_ONE_TIME_EMAIL_REGISTER && cGlobal.oScanSettings.CurrentLangSettings.NameAbbv == StringDecoder.Decode(852102032 << 6 ^ -1298752136))
                {
                    if (!cGlobal.cRegDetails.IsRegistered || cGlobal.cRegDetails.IsExpired)
                    {
                        // Marks the NL page as shown so that the later refresh skips the regular
                        // string set.
                        isFreeCleanAdded = true;
                        this.webBrowser.DocumentText = ASP.Properties.Resources.DLG_FINISH_CLEANED_NL;
                        return;
                    }
                }
                // Cleared here so that a control reused after registration fills the regular page
                // again.
                isFreeCleanAdded = false;
                this.webBrowser.DocumentText = ASP.Properties.Resources.DLG_FINISH_CLEANED;
            }
        }

        /// <summary>
        /// F1 opens the help URL through the shell instead of the browser's own help.
        /// </summary>
        private void webBrowser_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                System.Diagnostics.Process.Start(cGlobal.GetHelpUrl());
            }
        }

        /// <summary>
        /// Fires after each completed load, including each DocumentText assignment, so the script
        /// functions in the page exist before strings are pushed to them.
        /// </summary>
        private void OnWBDownloadCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            CheckElement();
            refreshDetails();
        }

        /// <summary>
        /// Chooses which string set to send to the page script, mirroring the page choice made in
        /// InitControl; any failure is logged and the page stays as loaded.
        /// </summary>
        public void refreshDetails()
        {
            try
            {
                //for free clean only
                if (!cGlobal.cRegDetails.IsRegistered || cGlobal.cRegDetails.IsExpired)
                {
                    // The string array is passed as object[], so each string becomes a separate
                    // positional argument of the script function; the free-clean set gives seven
                    // arguments.
                    this.webBrowser.Document.InvokeScript(StringDecoder.Decode(-1485153344 ^ -99951926 ^ 1566934012), (object[])GetStrings_FreeClean());
                }
                else
                {
                    if (cGlobal.SetupType != cEnums.eSetupType.NL_ONE_TIME_EMAIL_REGISTER || (cGlobal.SetupType == cEnums.eSetupType.NL_ONE_TIME_EMAIL_REGISTER && ((cGlobal.cRegDetails.IsRegistered && !cGlobal.cRegDetails.IsExpired) || cGlobal.oScanSettings.CurrentLangSettings.NameAbbv != StringDecoder.Decode(2118858703 ^ 2120175287))))
                    {

                        if (!isFreeCleanAdded)
                        {
                            // The regular set is sent first, then loadDetails adjusts the DPF
                            // section of the same page.
                            this.webBrowser.Document.InvokeScript(StringDecoder.Decode(-922477473 >> 1 ^ -459862823), (object[])GetStrings());
                            loadDetails();
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                oCUtil.WriteToFile(string.Format(StringDecoder.Decode((-1190038496 + 1983110723) ^ 793794239), this, ex.Message));
            }
        }

        /// <summary>
        /// Toggles one page element's style by whether DPF exists, and when it does not, also
        /// pushes the home screen's DPF strings to the page script.
        /// </summary>
        public void loadDetails()
        {
            try
            {
                if (!(oCUtil.DoesDPFExists()))
                {
                    this.webBrowser.UIThread(() =>
                    {
                        this.webBrowser.Document.GetElementById(StringDecoder.Decode(~1022415640 ^ -1021696639)).Style = StringDecoder.Decode(-2113917145 << 3 ^ 269775030);
                    });
                    // The cast of Parent to frmMain throws when the control sits elsewhere; the
                    // catch below logs it.
                    this.webBrowser.Document.InvokeScript(StringDecoder.Decode(1211126853 ^ 1210405209), (object[])((ASP.frmMain)(this.Parent)).oHomeUI.LoadDPFStrings());
                }
                else
                {
                    this.webBrowser.UIThread(() =>
                    {
                        this.webBrowser.Document.GetElementById(StringDecoder.Decode(-1485153344 ^ -99951926 ^ 1566935148)).Style = StringDecoder.Decode(-598337110 ^ -599584660);
                    });
                }
            }
            catch (Exception ex)
            {
                oCUtil.WriteToFile(string.Format(StringDecoder.Decode(845942179 >> 2 ^ 210634332), this, ex.Message));
            }
        }

        /// <summary>
        /// Returns nine entries in a fixed order, because the script reads them by position: seven
        /// resource strings, then the extra-info string or "", then a trailing "". With
        /// bIsExtraInfoEnabled false, entries 7 and 8 are both "".
        /// </summary>
        public string[] GetStrings()
        {
            List<string> lStrings = new List<string>();
            lStrings.Add(cResourceManager.LoadString(StringDecoder.Decode(936430171 ^ 935623763)));
            
            lStrings.Add(cResourceManager.LoadString(StringDecoder.Decode(298707783 >> 3 ^ 36485126)));

            lStrings.Add(cResourceManager.LoadString(StringDecoder.Decode((-654535751 + 1624632965) ^ 969377698)));
            
            lStrings.Add(cResourceManager.LoadString(StringDecoder.Decode(558486259 ^ 559732531)));

            lStrings.Add(cResourceManager.LoadString(StringDecoder.Decode(-1568416047 ^ -1567171787)));

            lStrings.Add(cResourceManager.LoadString(StringDecoder.Decode(33758317 ^ -1555286518 ^ -1587925905)));

            lStrings.Add(cResourceManager.LoadString(StringDecoder.Decode(-1977774132 ^ -1979151904)));
            
            if (cGlobal.bIsExtraInfoEnabled == true)
            {
                lStrings.Add(cResourceManager.LoadString(StringDecoder.Decode(~1022415640 ^ -1021695765)));
            }
            else
            {
                lStrings.Add("");
            }

            lStrings.Add("");
            return lStrings.ToArray();
        }
        /// <summary>
        /// Returns seven resource strings in a fixed order for the free-clean page's script
        /// function.
        /// </summary>
        public string[] GetStrings_FreeClean()
        {
            return new List<string> {
                cResourceManager.LoadString(StringDecoder.Decode(298707783 >> 3 ^ 36506464)),
                cResourceManager.LoadString(StringDecoder.Decode(-2108662080 << 6 ^ -1811761584)),
                cResourceManager.LoadString(StringDecoder.Decode(1019600526 ^ 1020319756)),
                cResourceManager.LoadString(StringDecoder.Decode(unchecked(2106724764 + 2019959394) ^ -169003702)),
                cResourceManager.LoadString(StringDecoder.Decode(288604127 ^ 287750457)),
                cResourceManager.LoadString(StringDecoder.Decode(-2079969107 ^ -2079115339)),
                cResourceManager.LoadString(StringDecoder.Decode(653430021 ^ 652708431))
            }.ToArray();
        }

        private void CheckElement()
        {
            // Any exception here is swallowed so that OnWBDownloadCompleted still goes on to
            // refreshDetails.
            try
            {
                HtmlElement head = this.webBrowser.Document.GetElementsByTagName(StringDecoder.Decode(909299100 ^ 908481144))[0];
                HtmlElement scriptEl = this.webBrowser.Document.CreateElement(StringDecoder.Decode(446253823 ^ 445502735));
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Switches to the settings screen first, then triggers the schedule tab's click handler so
        /// that tab is the one shown.
        /// </summary>
        public void LoadScheduler()
        {
            ((ASP.frmMain)(this.Parent)).ShowScreen((int)cEnums.eUCType.eUCType_SETTINGS, (int)cEnums.eUCType.eUCType_SETTINGS, true);
            ((ASP.frmMain)(this.Parent)).oSettingsUI.cTabSchedule_Click(this, null);
        }

        public void BuyNow()
        {
            // Builds the order URL from szOrderUrl through GetOrderUrl and opens it with the
            // default shell handler.
            string url = cGlobal.GetOrderUrl(cGlobal.szOrderUrl, 11, false);
            Process.Start(url);
        }

        public void LaunchASOLink()
        {
            ((ASP.frmMain)(this.Parent)).oHomeUI.LaunchASOLink();
        }

        public void LaunchDPFLink()
        {
            // These flags are set before the home UI launches DPF so it can tell that the request
            // came from this screen and not from home.
            cGlobal.bDPFLaunchRequested = true;
            cGlobal.bDPFFromHome = false;
            cGlobal.bDPFFromFinishClean = true;
            ((ASP.frmMain)(this.Parent)).oHomeUI.LaunchDPFLink();
        }

        public void DPF_EULAClick()
        {
            try
            {
                // The disclaimer location comes from the DPFDisclaimerPath app setting.
                string _url = Convert.ToString(ConfigurationManager.AppSettings["DPFDisclaimerPath"]);
                // With LanguageCode "en", this gives
                // "lang=en&isFTU=2&edutm_source=3&edutm_campaign=productpage", and the next line
                // opens "<path>?lang=en&...".
                string _params = string.Format("lang={0}&isFTU=2&edutm_source=3&edutm_campaign=productpage", cGlobal.oScanSettings.LanguageCode);
                Process.Start(string.Format("{0}?{1}", _url, _params));
                // Tracking runs only after the page has opened; if Process.Start throws, both
                // tracking calls are skipped and the error is logged.
                Program.MainForm.FireEventTrackingPixelInThread(StringDecoder.Decode(-1977774132 ^ -1979110374), new Object[] { cEnums.eUTM_BTN_TYPE.AfterCleanOffer_EULA_new_fifteen.ToString(), StringDecoder.Decode(132520241 ^ 133373569) });
                Program.MainForm.LoadUrlForTrackingSilently(cGlobal.AddTrackingParams(Convert.ToString(ConfigurationManager.AppSettings[StringDecoder.Decode(936430171 ^ 935710093)]), StringDecoder.Decode(-519730429 << 5 ^ 547645330)));
            }
            catch (Exception ex)
            {
                // Logs with the control's Name; the exception is not rethrown to the page script.
                oCUtil.WriteToFile(string.Format("{0} - DPF_EULAClick Exception {1}", this.Name, ex.Message));
            }
        }
        public void DPF_PPClick()
        {
            try
            {
                // Same sequence as DPF_EULAClick, but the privacy-policy path is opened as is,
                // without query parameters.
                Process.Start(Convert.ToString(ConfigurationManager.AppSettings["DPFPrivacyPolicyPath"]));
                Program.MainForm.FireEventTrackingPixelInThread(StringDecoder.Decode(259822052 ^ 258486834), new Object[] { cEnums.eUTM_BTN_TYPE.AfterCleanOffer_PrivacyPolicy_new_fifteen.ToString(), StringDecoder.Decode(-922477473 >> 1 ^ -459863649) });
                Program.MainForm.LoadUrlForTrackingSilently(cGlobal.AddTrackingParams(Convert.ToString(ConfigurationManager.AppSettings[StringDecoder.Decode(1085409886 ^ 1084689800)]), StringDecoder.Decode(350728350 >> 2 ^ 86828111)));
            }
            catch (Exception ex)
            {
                oCUtil.WriteToFile(string.Format("{0} - DPF_PPClick Exception {1}", this.Name, ex.Message));
            }
        }

        /// <summary>
        /// Reads a flag from each of two page elements; each attribute must hold true or false
        /// text, because Convert.ToBoolean rejects other text and nothing here catches that.
        /// </summary>
        public void NextClick()
        {
            Boolean bIsUser = Convert.ToBoolean(this.webBrowser.Document.GetElementById(StringDecoder.Decode(-1713395304 ^ 128666477 ^ -1637750227)).GetAttribute(StringDecoder.Decode(-1166016548 ^ -1167395106)));
            Boolean bIsISV = Convert.ToBoolean(this.webBrowser.Document.GetElementById(StringDecoder.Decode(862367083 ^ 863216767)).GetAttribute(StringDecoder.Decode(-2079969107 ^ -2079114833)));
            
            // The two checks are independent, so if both flags are true the buy flow runs and the
            // home screen is then shown a second time.
            if (bIsUser == true)
            {
                // Starts the buy flow, returns to the home screen, then opens the registration
                // dialog through the form's help-menu handler.
                cGlobal.BuyNow("");
                ((ASP.frmMain)(this.Parent)).ShowScreen((int)cEnums.eUCType.eUCType_HOME, (int)cEnums.eUCType.eUCType_HOME, true);
                ((ASP.frmMain)(this.Parent)).ofrmHelp_oOpenForm_CloseMe_Event(cEnums.eOpenHelpMenuItem.RegistrationDialog);
            }

            if (bIsISV == true)
            {
                ((ASP.frmMain)(this.Parent)).ShowScreen((int)cEnums.eUCType.eUCType_HOME, (int)cEnums.eUCType.eUCType_HOME, true);
            }
        }
        #endregion

        #region Member Functions
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only managed components are released when disposing is true; the WebBrowser is a
            // child control and is disposed by the base call.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.webBrowser = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // webBrowser
            // 
            this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser.Location = new System.Drawing.Point(0, 0);
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.ScrollBarsEnabled = false;
            this.webBrowser.Size = new System.Drawing.Size(845, 660);
            this.webBrowser.TabIndex = 2;
            // 
            // ucCleanStatus
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.webBrowser);
            this.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Name = "ucCleanStatus";
            this.Size = new System.Drawing.Size(845, 660);
            this.ResumeLayout(false);

        }

        #endregion
        #endregion
    }
}
