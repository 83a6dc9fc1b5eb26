/*
 * Shows the end-of-scan summary as an HTML page inside an embedded browser and lets that page's
 * script call back into this control. Setting the page text loads it asynchronously, and only when
 * loading completes does the control inject a script body and a stylesheet. It then pushes the
 * language, the localized strings and the last scan's figures into page functions. GetStrings
 * reads the last-scan log and stores its counts in two fields, so it must run before those counts
 * are sent to the page.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using ASP.Properties;
using IfacesEnumsStructsClasses;

namespace ASP.UserControls
{
    [ComVisibleAttribute(true)]
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public class ucFinish : UserControl
    {
        /// <summary>
        /// Number of items found, copied from the last-scan log by GetStrings and sent to the page
        /// by refreshDetails.
        /// </summary>
        int mintFound = 0;
        /// <summary>
        /// Highest damage level in the last-scan log, set and consumed together with mintFound.
        /// </summary>
        int mintSecLevel = 0;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.WebBrowser webBrowser1;

        public ucFinish()
        {
            InitializeComponent();
            InitControl();
        }
        public void InitControl()
        {
            webBrowser1.AllowWebBrowserDrop = false;
            webBrowser1.IsWebBrowserContextMenuEnabled = true;
            webBrowser1.WebBrowserShortcutsEnabled = false;
            // Exposing this instance lets the page's script reach its public methods, such as
            // BuyNow and LoadLastScanResults, through window.external; that requires the
            // ComVisible attribute on the class.
            webBrowser1.ObjectForScripting = this;
            webBrowser1.ScriptErrorsSuppressed = false;
            // Subscribed before DocumentText is set, because assigning the text starts an
            // asynchronous load that raises DocumentCompleted when it finishes.
            webBrowser1.DocumentCompleted += webBrowser1_DocumentCompleted;
            webBrowser1.PreviewKeyDown += webBrowser1_PreviewKeyDown;
            webBrowser1.DocumentText = Resources.Dlg_Finish_Screen_HTML;
        }

        void webBrowser1_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                // Opens the help link with the shell's default handler for it.
                System.Diagnostics.Process.Start(ScanEngine.cGlobal.GetHelpWebLink());
            }
        }

        void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Runs only after the load completes, since it edits the loaded DOM.
            Resize();           
            refreshDetails();
        }

        public void refreshDetails()
		{
            webBrowser1.Document.InvokeScript("LoadLanguage", new String[] { ScanEngine.cGlobal.oScanSettings.CurrentLangSettings.NameAbbv });
            // GetStrings() is evaluated here, before the array on the next line is built, so
            // mintFound and mintSecLevel already hold the fresh log values when they are sent.
            webBrowser1.Document.InvokeScript("LoadStrings", GetStrings());
            webBrowser1.Document.InvokeScript("setLastscanDetails",new object[] {mintFound, mintSecLevel });   
		}

        /// <summary>
        /// Each entry becomes a separate positional argument to LoadStrings, so the page relies on
        /// this exact order, and reordering or removing an entry shifts every later one.
        /// </summary>
        public string[] GetStrings()
        {
            List<String> strings = new List<string>();

            var logDetails = ScanEngine.cGlobal.oScanSettings.ShowLastScanLogDetails();
            this.mintFound = logDetails.FoundItem;
            this.mintSecLevel = logDetails.MaxDamageLevel;
            
            strings.Add(ScanEngine.Core.cResourceManager.LoadString("FinishCaption"));
            strings.Add(ScanEngine.Core.cResourceManager.LoadString("FinishMessage"));
            strings.Add(ScanEngine.Core.cResourceManager.LoadString("StartTimeStamp"));
            strings.Add(ScanEngine.Core.cResourceManager.LoadString("LogFound"));
            strings.Add(ScanEngine.Core.cResourceManager.LoadString("LogCleaned"));
            strings.Add(ScanEngine.Core.cResourceManager.LoadString("LogFileProc"));
            strings.Add(ScanEngine.Core.cResourceManager.LoadString("LogDurationTime"));
            // Picks the singular text only for exactly one item; 0 or 5 found both use
            // ObjectsFound.
            strings.Add(mintFound == 1 ? ScanEngine.Core.cResourceManager.LoadString("ObjectFound") : ScanEngine.Core.cResourceManager.LoadString("ObjectsFound"));
            strings.Add(ScanEngine.Core.cResourceManager.LoadString("Security"));
            strings.Add(ScanEngine.Core.cResourceManager.LoadString("BuyNow"));
            strings.Add(ScanEngine.Core.cResourceManager.LoadString("Title"));
            strings.Add(ScanEngine.Core.cResourceManager.LoadString("DamageLevelGuidance"));
            if (ScanEngine.cGlobal.g_IsTrial)
                strings.Add(string.Format(ScanEngine.Core.cResourceManager.LoadString("FinishDaysLeft"), Convert.ToString(ScanEngine.cGlobal.GetTrialInfo("DaysLeft", "TrialDays"))));
            else
                strings.Add("");
            strings.Add(ScanEngine.Core.cResourceManager.LoadString("LogSize"));
            strings.Add(ScanEngine.Core.cResourceManager.LoadString("LogName"));
            strings.Add(ScanEngine.Core.cResourceManager.LoadString("Severity"));
            strings.Add(ScanEngine.Core.cResourceManager.LoadString("LogProcessedSize"));
            strings.Add(ScanEngine.Core.cResourceManager.LoadString("Status"));
            strings.Add(ScanEngine.Core.cResourceManager.LoadString("Path"));
            strings.Add(ScanEngine.Core.cResourceManager.LoadString("HelpLink"));
            strings.Add(ScanEngine.Core.cResourceManager.LoadString("Path"));
            strings.Add(ScanEngine.Core.cResourceManager.LoadString("HelpLink"));
            
            return strings.ToArray();
        }
        void Resize()
        {
            var documentRoot = webBrowser1.Document.GetElementsByTagName("html")[0];
            var style = webBrowser1.Document.CreateElement("style");

            // The script body is replaced only when the page contains an element with this id;
            // otherwise the step is skipped.
            var disableselection = webBrowser1.Document.GetElementById("Dlg_Finish_Screen_Javascript");
            if (disableselection != null)
            {
                var element = (IHTMLScriptElement)disableselection.DomElement;
                element.text = Resources.DisableSelection;
            }

            // Goes through the underlying MSHTML document because the managed wrapper has no call
            // for creating a stylesheet.
            var styleSheet = (IHTMLDocument2)webBrowser1.Document.DomDocument;
            IHTMLStyleSheet newstylesheet = (IHTMLStyleSheet)styleSheet.createStyleSheet("", 0);
            newstylesheet.cssText = Resources.RCP;
        }
        /// <summary>
        /// Shows this finish screen with the last scan's details.
        /// </summary>
        public void LoadFinishUC()
        {
            refreshDetails();
            this.Visible = true;
            this.BringToFront();
        }

        /// <summary>
        /// Shows the finish screen of a completed clean (frmMain's oFinishCleanUI) in place of this one.
        /// </summary>
        public void LoadFinishCleanedUC()
        {
            // Assumes the parent is frmMain; any other parent makes this cast throw.
            ucFinishClean oFinishClean = ((frmMain)this.Parent).oFinishCleanUI;
            oFinishClean.InitControl();
            oFinishClean.refreshDetails();
            oFinishClean.Visible = true;
            oFinishClean.BringToFront();
        }

        public void BuyNow()
        {
            ScanEngine.cGlobal.BuyNow("");
        }
        public void LoadLastScanResults()
        {
            ((frmMain)this.Parent).LoadLastScanResults();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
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
            this.webBrowser1.Size = new System.Drawing.Size(758, 436);
            this.webBrowser1.TabIndex = 1;
            // 
            // ucFinish
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.webBrowser1);
            this.Name = "ucFinish";
            this.Size = new System.Drawing.Size(758, 436);
            this.ResumeLayout(false);

        }
    }
}
