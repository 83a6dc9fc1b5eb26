using System;
using System.Collections.Generic;
using ScanEngine.Core;
using ScanEngine.Utils;
using System.Drawing;
using System.Windows.Forms;
using IfacesEnumsStructsClasses;
using ScanEngine;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace ASP.Nags
{
    /// <summary>
    /// Exposed to COM so the hosted page's script can call the public methods through
    /// window.external.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public class Free24HoursCleanNag : System.Windows.Forms.Form
    {
        #region Data Members
        /// <summary>
        /// The four flags below are outputs read by the caller after the form closes; only the
        /// buttons on the page set them.
        /// </summary>
        private bool m_ShowRegistrationForm;
        private bool m_ShowFinishScreen;
        private bool m_ShowLearnMore;
        private bool m_StartFreeClean;

        private ScanEngine.Utils.CUtils m_oUtils;
        private int m_nInfectionCount;
        private int m_imageThreatLevelCount;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.WebBrowser webBrowser1;
        #endregion

        #region Properties
        public bool ShowRegistrationForm
        {
            get { return m_ShowRegistrationForm; }
            set { m_ShowRegistrationForm = value; }
        }

        public bool ShowFinishScreen
        {
            get { return m_ShowFinishScreen; }
            set { m_ShowFinishScreen = value; }
        }

        public bool ShowLearnMore
        {
            get { return m_ShowLearnMore; }
            set { m_ShowLearnMore = value; }
        }

        public bool StartFreeClean
        {
            get { return m_StartFreeClean; }
            set { m_StartFreeClean = value; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Sets up the hosted page, which loads asynchronously; the counts, strings and language
        /// are pushed into it once DocumentCompleted fires.
        /// </summary>
        public Free24HoursCleanNag()
        {
            m_oUtils = new ScanEngine.Utils.CUtils();
            InitializeComponent();
            this.webBrowser1.AllowWebBrowserDrop = false;
            // Script-callable members are exposed by passing this form to ObjectForScripting
            // below.
            this.webBrowser1.IsWebBrowserContextMenuEnabled = true;
            this.webBrowser1.WebBrowserShortcutsEnabled = false;
            this.webBrowser1.ObjectForScripting = this;
            // Whether script errors are suppressed follows the global error-display setting.
            this.webBrowser1.ScriptErrorsSuppressed = ScanEngine.cGlobal.bShowErrcAndErrd;
            // The handler is attached before DocumentText is assigned so the first load completion
            // is not missed.
            this.webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(webBrowser1_DocumentCompleted);
            webBrowser1.DocumentText = Properties.Resources.Free24CleanNag;
            ShowFinishScreen = false;
            // The learn-more section is shown by default; the page receives this value in
            // DocumentCompleted.
            ShowLearnMore = true;
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the page load has already been queued
        /// before the counts are stored. They are only read in DocumentCompleted, so they are in
        /// place when the page asks for them.
        /// </summary>
        public Free24HoursCleanNag(int nInfectionCount, int imageThreatLevelCount):this()
        {
            m_nInfectionCount = nInfectionCount;
            m_imageThreatLevelCount = imageThreatLevelCount;
        }

        #endregion

        #region Methods
        /// <summary>
        /// The order of this array is the contract with the page's SetStrings script, which reads
        /// the strings by position. Adding, removing or reordering entries shifts every later
        /// string on the page.
        /// </summary>
        public string[] GetStrings()
        {
            List<string> arrStrings = new List<string>();
            arrStrings.Add(cResourceManager.LoadString("Free24_RestorePrev"));
            arrStrings.Add(cResourceManager.LoadString("Free24_DamageTitle"));
            arrStrings.Add(cResourceManager.LoadString("Free24_DamageDoc"));
            arrStrings.Add(cResourceManager.LoadString("Free24_DamageProtect"));
            // XPRODUCTNAMEX is a placeholder in the resource text, replaced with the current
            // product name.
            arrStrings.Add(cResourceManager.LoadString("Free24_MessageFigures").Replace("XPRODUCTNAMEX", ScanEngine.cGlobal.GetProductNameFromDesc()));
            arrStrings.Add(cResourceManager.LoadString("Free24_Finish_Title"));
            arrStrings.Add(cResourceManager.LoadString("Free24_FinishMsg"));
            arrStrings.Add(cResourceManager.LoadString("Free24_BuyNow"));
            arrStrings.Add(cResourceManager.LoadString("Free24_PC_Protected").Replace("XPRODUCTNAMEX", ScanEngine.cGlobal.GetProductNameFromDesc()));
            arrStrings.Add(cResourceManager.LoadString("Free24_AlreadyReg"));
            arrStrings.Add(cResourceManager.LoadString("Free24_Register"));
            arrStrings.Add(cResourceManager.LoadString("Free24_OrRestorePC"));
            arrStrings.Add(cResourceManager.LoadString("Free24_LearnMore"));
            arrStrings.Add(cResourceManager.LoadString("Free24_Text14"));
            arrStrings.Add(cResourceManager.LoadString("Free24_NeedHelp")
                .Replace("XPRODUCTNAMEX", ScanEngine.cGlobal.GetProductNameFromDesc()));
            arrStrings.Add(cResourceManager.LoadString("Free24_MorePower"));
            arrStrings.Add(cResourceManager.LoadString("Free24_CouldNotRepair"));
            // The mixed-case and upper-case resource keys are separate entries, and each takes its
            // own slot.
            arrStrings.Add(cResourceManager.LoadString("Free24_COULDNOTREPAIR"));
            arrStrings.Add(cResourceManager.LoadString("Free24_Text19"));
            arrStrings.Add(cResourceManager.LoadString("Free24_Text20"));
            arrStrings.Add(cResourceManager.LoadString("Free24_Text21"));
            return arrStrings.ToArray();
        }

        /// <summary>
        /// Runs after the page has loaded, because InvokeScript needs the document and its script
        /// functions to exist.
        /// </summary>
        void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // The styles and script are applied before the page functions are called, so the text
            // is set on a page that is already styled.
            Apply();            
            this.webBrowser1.Document.InvokeScript("setLang", new string[] {ScanEngine.cGlobal.oScanSettings.CurrentLangSettings.NameAbbv});
            this.webBrowser1.Document.InvokeScript("SetStrings", GetStrings());
            // The page receives both counts as numbers; both are 0 when the parameterless
            // constructor was used.
            this.webBrowser1.Document.InvokeScript("SetFigureText", new object[] {m_nInfectionCount, m_imageThreatLevelCount});
            this.webBrowser1.Document.InvokeScript("ShowLearnMore", new object[] { ShowLearnMore});
        }

        /// <summary>
        /// Puts the selection-blocking script into the page element with id script1, when that
        /// element exists, and adds a new stylesheet with the RCP rules.
        /// </summary>
        private void Apply()
        {
            // Throws if the page has no head element.
            HtmlElement head = this.webBrowser1.Document.GetElementsByTagName("head")[0];
            HtmlElement scriptEl = this.webBrowser1.Document.CreateElement("script");
            HtmlElement element = this.webBrowser1.Document.GetElementById("script1");
            if (element != null) ((IHTMLScriptElement)element.DomElement).text = Properties.Resources.DisableSelection;
            IHTMLStyleSheet ele = (IHTMLStyleSheet)((IHTMLDocument2)this.webBrowser1.Document.DomDocument).createStyleSheet("", 0);
            ele.cssText = Properties.Resources.RCP;
        }

        /// <summary>
        /// Called from the page. The caller must check StartFreeClean after the form closes to
        /// begin the clean.
        /// </summary>
        public void Start24FreeClean()
        {
            StartFreeClean = true;
            Close();
        }
        /// <summary>
        /// Opens the purchase flow and also asks the caller to show the registration form
        /// afterwards.
        /// </summary>
        public void BuyNow()
        {
            ScanEngine.cGlobal.BuyNow("");
            this.ShowRegistrationForm = true;
            Close();
        }
        public void ShowRegistration()
        {
            this.ShowRegistrationForm = true;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // webBrowser1
            // 
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.Location = new System.Drawing.Point(0, 0);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.ScrollBarsEnabled = false;
            this.webBrowser1.Size = new System.Drawing.Size(620, 430);
            this.webBrowser1.TabIndex = 0;
            // 
            // Free24hoursclean_nag
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(620, 430);
            this.Controls.Add(this.webBrowser1);
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Free24hoursclean_nag";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Free24hoursclean_nag";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
