/*
 * Shows an About dialog whose content is an HTML resource rendered in a borderless WebBrowser,
 * with the form itself exposed to page script. The constructor loads the page. When the page
 * finishes loading, the completion handler passes the locale and a fixed-order array of localized
 * strings from GetStrings into page functions. It then shows or hides the register elements based
 * on the registration state in cGlobal.cRegDetails. The public methods are reachable from script
 * and either open configured URLs or close the form with ShowRegistrationForm set, which the
 * caller can read afterwards.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using ASP.Properties;
using IfacesEnumsStructsClasses;
using ScanEngine;
using ScanEngine.Core;
using ScanEngine.Utils;

namespace ASP.Nags
{
    /// <summary>
    /// ComVisible is needed because the form is assigned as the browser's ObjectForScripting, so
    /// page script can call the public methods below through window.external.
    /// </summary>
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    [ComVisible(true)]
    public class frmAboutUs : Form
    {
        /// <summary>
        /// Used only to log caught exceptions as "[form.Method] message".
        /// </summary>
        private CUtils objCUtils;
        private bool blnShowRegistrationForm;
        private IContainer components;
        private WebBrowser webBrowser1;
        private cMultiResButton cMultiResButton1;

        /// <summary>
        /// Starts false and is set to true only by the register button or by RegisterNow, each of
        /// which closes the form straight away, so the caller should check it after the dialog
        /// returns.
        /// </summary>
        public bool ShowRegistrationForm
        {
            get
            {
                return blnShowRegistrationForm;
            }
            set
            {
                blnShowRegistrationForm = value;
            }
        }

        public frmAboutUs()
        {
            objCUtils = new CUtils();
            InitializeComponent();
            FormBorderStyle = FormBorderStyle.None;
            ShowRegistrationForm = false;
            webBrowser1.AllowWebBrowserDrop = false;
            webBrowser1.IsWebBrowserContextMenuEnabled = true;
            webBrowser1.WebBrowserShortcutsEnabled = false;
            // From here on, script in the loaded HTML can call RegisterNow, LoadCompanyUrl,
            // EULAClick, uninstallInstructionsClick, PPClick and EmailUsLinkClick.
            webBrowser1.ObjectForScripting = (object)this;
            webBrowser1.ScriptErrorsSuppressed = cGlobal.ScriptErrorsSuppressed;
            // The handler is attached before DocumentText is set below, so the completion event
            // raised by that load is not missed.
            webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(WebBrowser1_DocumentCompleted);
            webBrowser1.PreviewKeyDown += new PreviewKeyDownEventHandler(WebBrowser1_PreviewKeyDown);
            webBrowser1.DocumentText = Resources.DLG_aboutus;
            // When the product is registered and not expired, the button keeps its designer text;
            // otherwise its caption is replaced with the localized resource string.
            if (cGlobal.cRegDetails.IsRegistered && !cGlobal.cRegDetails.IsExpired)
                return;
            cMultiResButton1.Text = cResourceManager.LoadString("RES_MAIN_HEADER_BTN_2");
        }

        private void WebBrowser1_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Only F1 is handled; it opens the reference guide URL in the default handler.
            if (e.KeyCode != Keys.F1)
                return;
            Process.Start(cGlobal.GetReferenceGuideURL());
        }

        private void WebBrowser1_DocumentCompleted(
          object sender,
          WebBrowserDocumentCompletedEventArgs e)
        {
            try
            {
                HideScriptErrors();
                // These page calls depend on the HTML resource defining SetLocale and SetStrs; any
                // failure here or below is logged and the dialog stays as loaded.
                webBrowser1.Document.InvokeScript("SetLocale", new object[1]
                {
          (object) cGlobal.oScanSettings.CurrentLangSettings.NameAbbv.ToString()
                });
                webBrowser1.Document.InvokeScript("SetStrs", (object[])GetStrings());
                // Unregistered or expired shows both register elements, and registered and current
                // hides them; the DOM changes go through UIThread.
                if (!cGlobal.cRegDetails.IsRegistered || cGlobal.cRegDetails.IsExpired)
                {
                    webBrowser1.UIThread(ShowRegisterLink);
                    webBrowser1.UIThread(ShowRegisterButton);
                }
                else
                {
                    webBrowser1.UIThread(HideRegisterLink);
                    webBrowser1.UIThread(HideRegisterButton);
                }
            }
            catch (Exception ex)
            {
                objCUtils.WriteToFile(string.Format("[{0}.WebBrowser1_DocumentCompleted] {1}", (object)this, (object)ex.Message));
            }
        }

        private void HideScriptErrors()
        {
            // Looks up the element with id "SelectableText". If it is absent the method returns;
            // otherwise that element's script text becomes the DisableSelection resource.
            HtmlElement headElement = webBrowser1.Document.GetElementsByTagName("head")[0];
            HtmlElement htmlElement = webBrowser1.Document.CreateElement("script");
            HtmlElement elementById = webBrowser1.Document.GetElementById("SelectableText");
            if (elementById == null)
                return;
            ((IHTMLScriptElement)elementById.DomElement).text = Resources.DisableSelection;
        }

        /// <summary>
        /// The order of entries is the contract with the page's SetStrs, so inserting or removing
        /// an entry shifts every later index. If an exception occurs, the entries added so far are
        /// still returned.
        /// </summary>
        public string[] GetStrings()
        {
            System.Collections.Generic.List<string> stringList = new System.Collections.Generic.List<string>();
            try
            {
                stringList.Add("");
                string applicationCopyright;
                // Exactly one status line is added, because the three branches cover unregistered,
                // registered-current and registered-expired in turn.
                if (!cGlobal.cRegDetails.IsRegistered)
                {
                    string str = "";
                    // For example, with an unregistered copy where ParseDateToTimeInHours returns
                    // 30, the entry reads the period-ended text followed by the version in
                    // parentheses, as in "text (version)".
                    if (frmMain.ParseDateToTimeInHours() > 24.0)
                        str = cResourceManager.LoadString("RES_UNREGISTEREDPRODUCT_PERIODENDED");
                    else
                        str = cResourceManager.LoadString("RES_UNREGISTEREDPRODUCT");
                    stringList.Add(string.Format("{0} ({1})", (object)str, (object)cGlobal.GetApplicationVersion()));
                }
                else if (cGlobal.cRegDetails.IsRegistered && !cGlobal.cRegDetails.IsExpired)
                    stringList.Add(string.Format("{0} ({1})", (object)cResourceManager.LoadString("RES_REGISTEREDPRODUCT"), (object)cGlobal.GetApplicationVersion()));
                else if (cGlobal.cRegDetails.IsRegistered && cGlobal.cRegDetails.IsExpired)
                    stringList.Add(string.Format("{0} ({1})", (object)cResourceManager.LoadString("RES_EXPIREDPRODUCT"), (object)cGlobal.GetApplicationVersion()));
                applicationCopyright = cGlobal.GetCopyrightDetails();
                // Keeps only what follows the first newline; for example, "A\nB\nC" becomes
                // "B\nC", and the next line then appends a trailing newline.
                if (applicationCopyright.IndexOf("\n") != -1)
                    applicationCopyright = applicationCopyright.Substring(applicationCopyright.IndexOf("\n") + 1);
                stringList.Add(applicationCopyright + "\n");
                stringList.Add("");
                stringList.Add(cResourceManager.LoadString("RES_GENERAL"));
                stringList.Add(cResourceManager.LoadString("RES_ASP_INFORMATION_LABEL_CURRENTVERSION"));
                stringList.Add(cResourceManager.LoadString("RES_ASP_ABOUTUS_PRODUCTVERSION"));
                stringList.Add(cResourceManager.LoadString("RES_ASP_ABOUTUS_BUILDVERSION"));
                stringList.Add(cResourceManager.LoadString("RES_DATABASEVERSION"));
                stringList.Add(cGlobal.DATABASE_VERSION.ToString());
                stringList.Add(cResourceManager.LoadString("RES_ASP_ABOUTUS_DATABASEVERSION"));
                stringList.Add(cResourceManager.LoadString("RES_ASP_ABOUTUS_DATABASEDATE"));
                stringList.Add(cResourceManager.LoadString("RES_ASP_ABOUTUS_DATABASEVERSION"));
                stringList.Add(cResourceManager.LoadString("RES_ASP_ABOUTUS_LASTDOWNLOADDATE"));
            }
            catch (Exception ex)
            {
                objCUtils.WriteToFile(string.Format("[{0}.GetStrings] {1}", (object)this, (object)ex.Message));
            }
            return stringList.ToArray();
        }

        /// <summary>
        /// Sets the flag before closing so the caller sees it once the form has gone.
        /// </summary>
        private void CMultiResButton1_Click(object sender, EventArgs e)
        {
            ShowRegistrationForm = true;
            Close();
        }

        /// <summary>
        /// Script-callable counterpart of the register button click.
        /// </summary>
        public void RegisterNow()
        {
            ShowRegistrationForm = true;
            Close();
        }

        public void LoadCompanyUrl()
        {
            Process.Start(cGlobal.GetCompanyUrl());
        }

        public void EULAClick()
        {
            try
            {
                // A missing or empty EULA setting does nothing; errors from Process.Start are
                // logged rather than thrown back to the page script.
                string str = Convert.ToString(ConfigurationManager.AppSettings["EULA"]);
                if (!string.IsNullOrEmpty(str))
                    Process.Start(str);
                str = (string)null;
            }
            catch (Exception ex)
            {
                objCUtils.WriteToFile(string.Format("[{0}.EULAClick] {1}", (object)this, (object)ex.Message));
            }
        }

        public void uninstallInstructionsClick()
        {
            try
            {
                // Same pattern as EULAClick, using the "UninstallingInstr" setting.
                string str = Convert.ToString(ConfigurationManager.AppSettings["UninstallingInstr"]);
                if (!string.IsNullOrEmpty(str))
                    Process.Start(str);
                str = (string)null;
            }
            catch (Exception ex)
            {
                objCUtils.WriteToFile(string.Format("[{0}.uninstallInstructionsClick] {1}", (object)this, (object)ex.Message));
            }
        }

        public void PPClick()
        {
            try
            {
                // Same pattern as EULAClick, using the "PP" setting.
                string str = Convert.ToString(ConfigurationManager.AppSettings["PP"]);
                if (!string.IsNullOrEmpty(str))
                    Process.Start(str);
                str = (string)null;
            }
            catch (Exception ex)
            {
                objCUtils.WriteToFile(string.Format("[{0}.PPClick] {1}", (object)this, (object)ex.Message));
            }
        }

        public void EmailUsLinkClick()
        {
            try
            {
                // Same pattern, but starts the "Contact" value through a Process with only
                // FileName set.
                string str = Convert.ToString(ConfigurationManager.AppSettings["Contact"]);
                if (!string.IsNullOrEmpty(str))
                {
                    new Process()
                    {
                        StartInfo = {
              FileName = str
            }
                    }.Start();
                }
                str = (string)null;
            }
            catch (Exception ex)
            {
                objCUtils.WriteToFile(string.Format("[{0}.EmailUsLinkClick] {1}", (object)this, (object)ex.Message));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The browser fills the 761x531 client area. The button is added first, so it sits in
        /// front of the browser, and it starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            webBrowser1 = new WebBrowser();
            cMultiResButton1 = new cMultiResButton();
            ((ISupportInitialize)cMultiResButton1).BeginInit();
            SuspendLayout();
            webBrowser1.Dock = DockStyle.Fill;
            webBrowser1.Location = new Point(0, 0);
            webBrowser1.Margin = new Padding(0);
            webBrowser1.MinimumSize = new Size(20, 20);
            webBrowser1.Name = "webBrowser1";
            webBrowser1.ScrollBarsEnabled = false;
            webBrowser1.Size = new Size(761, 531);
            webBrowser1.TabIndex = 1;
            cMultiResButton1.BackColor = Color.Transparent;
            cMultiResButton1.DecreaseFontSizeAccordingToContent = true;
            cMultiResButton1.DialogResult = DialogResult.None;
            cMultiResButton1.DisabledFont = null;
            cMultiResButton1.DisabledForeColor = Color.White;
            cMultiResButton1.DisabledIcon = null;
            cMultiResButton1.DownFont = null;
            cMultiResButton1.DownForeColor = Color.White;
            cMultiResButton1.DownIcon = null;
            cMultiResButton1.Font = new Font("Segoe UI", 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            cMultiResButton1.ForeColor = Color.White;
            cMultiResButton1.HoverFont = null;
            cMultiResButton1.HoverForeColor = Color.White;
            cMultiResButton1.HoverIcon = null;
            cMultiResButton1.IconLeft = 0f;
            cMultiResButton1.IconTop = 0f;
            cMultiResButton1.ImageContainsDisableImage = true;
            cMultiResButton1.LeftImage = Resources.QR_btn_left;
            cMultiResButton1.Location = new Point(306, 399);
            cMultiResButton1.MiddleImage = Resources.QR_btn_mid;
            cMultiResButton1.MinimumFontSize = 7f;
            cMultiResButton1.Name = "cMultiResButton1";
            cMultiResButton1.NormalFont = new Font("Segoe UI", 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            cMultiResButton1.NormalForeColor = Color.White;
            cMultiResButton1.NormalIcon = null;
            cMultiResButton1.RightImage = Resources.QR_btn_right;
            cMultiResButton1.Size = new Size(132, 38);
            cMultiResButton1.TabIndex = 161;
            cMultiResButton1.TabStop = false;
            cMultiResButton1.Text = "Register Now";
            cMultiResButton1.TextLeft = 0f;
            cMultiResButton1.TextTop = 0f;
            cMultiResButton1.ThreePartImage = true;
            cMultiResButton1.UseIconLeft = false;
            cMultiResButton1.UseIconTop = false;
            cMultiResButton1.UseTextLeft = false;
            cMultiResButton1.UseTextTop = false;
            cMultiResButton1.Visible = false;
            cMultiResButton1.Click += new EventHandler(CMultiResButton1_Click);
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(761, 531);
            Controls.Add((Control)cMultiResButton1);
            Controls.Add((Control)webBrowser1);
            FormBorderStyle = FormBorderStyle.None;
            Name = "frmAboutUs";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "About Us";
            ((ISupportInitialize)cMultiResButton1).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// GetElementById returns null if the page lacks this id, so these four helpers need the
        /// HTML resource to define RegisterNowLink and RegisterNowButton.
        /// </summary>
        private void ShowRegisterLink()
        {
            webBrowser1.Document.GetElementById("RegisterNowLink").Style = "display: block";
        }

        private void ShowRegisterButton()
        {
            webBrowser1.Document.GetElementById("RegisterNowButton").Style = "display: block";
        }

        private void HideRegisterLink()
        {
            webBrowser1.Document.GetElementById("RegisterNowLink").Style = "display: none";
        }

        private void HideRegisterButton()
        {
            webBrowser1.Document.GetElementById("RegisterNowButton").Style = "display: none";
        }
    }
}
