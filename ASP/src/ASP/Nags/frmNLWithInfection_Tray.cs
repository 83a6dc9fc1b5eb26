using System;
using System.Collections.Generic;
using ScanEngine.Core;
using ScanEngine.Utils;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using IfacesEnumsStructsClasses;
using ScanEngine;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace ASP.Nags
{
    /// <summary>
    /// Exposed to COM so the tray page's script can call CloseFrm, ProtectNow and chkDontAskAgain.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public class frmNLWithInfection_Tray : System.Windows.Forms.Form
    {
        #region Data Members
        private ScanEngine.Utils.CUtils m_Utils;
        private cTaskbar m_taskBar;
        private cTaskbar.TaskbarPosition boundsPosition;
        private bool m_bDontAskAgain;
        private int m_nInfectionsFound;
        private bool m_bShowResults;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.WebBrowser webBrowser1;
        #endregion

        #region Properties

        /// <summary>
        /// Set only by the page's checkbox through chkDontAskAgain; the caller reads it after
        /// closing.
        /// </summary>
        public bool NeverShowDialog
        {
            get { return m_bDontAskAgain; }
            set { m_bDontAskAgain = value; }
        }

        /// <summary>
        /// Becomes true only when the user chooses Protect now.
        /// </summary>
        public bool ShowResults
        {
            get { return m_bShowResults; }
            set { m_bShowResults = value; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// The infection count is stored after DocumentText is assigned. This works because the
        /// page is filled only after loading completes.
        /// </summary>
        public frmNLWithInfection_Tray(int nInfectionsFound)
        {
            m_Utils = new ScanEngine.Utils.CUtils();
            m_taskBar = new cTaskbar();
            this.boundsPosition = cTaskbar.TaskbarPosition.Unknown;
            InitializeComponent();
            this.webBrowser1.AllowWebBrowserDrop = false;
            this.webBrowser1.IsWebBrowserContextMenuEnabled = true;
            this.webBrowser1.WebBrowserShortcutsEnabled = false;
            this.webBrowser1.ObjectForScripting = this;
            this.webBrowser1.ScriptErrorsSuppressed = ScanEngine.cGlobal.bShowErrcAndErrd;
            this.webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(webBrowser1_DocumentCompleted);
            webBrowser1.DocumentText = Properties.Resources.DLG_NAG_NL_WITH_INFECTION_TRAY;
            m_nInfectionsFound = nInfectionsFound;
            // Records a "shown" usage event on a background thread each time the pop-up is built.
            Program.MainForm.FireEventTrackingPixelInThread("NagTray", new object[] { cEnums.eUTM_BTN_TYPE.NL_WITH_INFECTIONS_NAG_TRAY_SHOW.ToString(), string.Empty });   
        }
        #endregion

        #region Methods
        /// <summary>
        /// Places the pop-up in the corner next to the taskbar, on whichever edge the taskbar is
        /// docked. If the position is Unknown, the designer location is kept. Any failure is logged
        /// rather than rethrown, so the pop-up still opens.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                Refresh();
                Invalidate();
                // Holds the taskbar's thickness: its height when docked top or bottom, its width
                // when docked left or right.
                int mult = 0;
                boundsPosition = m_taskBar.Position;
                if (boundsPosition == cTaskbar.TaskbarPosition.Bottom || boundsPosition == cTaskbar.TaskbarPosition.Top)
                {
                    mult = m_taskBar.Bounds.Height;
                    if (boundsPosition == cTaskbar.TaskbarPosition.Top)
                        this.Location = new Point(m_taskBar.Bounds.Width - this.Width, mult);
                    else
                    {
                        // Fixed to the designer height, 347. For example, with taskbar bounds
                        // Y=1040, height 40 and width 1920, the location is X = 1920-337 = 1583
                        // and Y = 1040+40-347-40 = 693.
                        this.Height = 347;
                        this.Location = new Point(
                            m_taskBar.Bounds.Width - this.Width,
                            m_taskBar.Bounds.Y + m_taskBar.Bounds.Height - this.Height - mult);
                    }
                }
                else if (boundsPosition == cTaskbar.TaskbarPosition.Left || boundsPosition == cTaskbar.TaskbarPosition.Right)
                {
                    // When docked left, the pop-up starts at X equal to the taskbar width, which
                    // is flush against the bar.
                    mult = m_taskBar.Bounds.Width;
                    if (boundsPosition == cTaskbar.TaskbarPosition.Right)
                        this.Location = new Point(
                            m_taskBar.Bounds.X + m_taskBar.Bounds.Width - this.Width - mult,
                            m_taskBar.Bounds.Height - this.Height);
                    else
                        this.Location = new Point(mult, m_taskBar.Bounds.Height - this.Height);
                }
                // Hidden before the base OnLoad runs; the form becomes visible again when Show or
                // ShowDialog completes.
                this.Hide();
                this.FormBorderStyle = FormBorderStyle.None;
                // Kept above other windows so the tray alert is not covered.
                this.TopMost = true;
                Invalidate();
                Refresh();
                base.OnLoad(e);
                Invalidate();
                Refresh();
            }
            catch (Exception ex)
            {
                m_Utils.WriteToFile(string.Format("{0} : {1}", this.Name, ex.ToString()));
            }
        }        

        /// <summary>
        /// Language and strings are sent only after the page has loaded and its script functions
        /// exist.
        /// </summary>
        void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            Apply();
            this.webBrowser1.Document.InvokeScript("setLang", new string[] { ScanEngine.cGlobal.oScanSettings.CurrentLangSettings.NameAbbv });
            this.webBrowser1.Document.InvokeScript("SetStrings", GetStrings());
        }        

        /// <summary>
        /// Returns an empty array if building the text throws, so SetStrings still receives an
        /// array.
        /// </summary>
        public string[] GetStrings()
        {
            List<string> arrStrings = new List<string>();
            try
            {
                string MoreDetails = cResourceManager.LoadString("Results_40_Warning_More_Description");
                arrStrings.Add(string.Format(cResourceManager.LoadString("FILES_IN_QUARANTINE")
                    , m_nInfectionsFound.ToString(), MoreDetails));
            }
            catch (Exception ex)
            {
                m_Utils.WriteToFile(string.Format("{0} : {1}"
                    , this.ToString(), ex.Message));
            }
            return arrStrings.ToArray();
        }

        /// <summary>
        /// Mirrors the other nag's setup, but logs failures so a page without a head element does
        /// not break loading.
        /// </summary>
        private void Apply()
        {
            try
            {
                HtmlElement head = this.webBrowser1.Document.GetElementsByTagName("head")[0];
                HtmlElement scriptEl = this.webBrowser1.Document.CreateElement("script");
                HtmlElement element = this.webBrowser1.Document.GetElementById("script1");
                if (element != null) ((IHTMLScriptElement)element.DomElement).text = Properties.Resources.DisableSelection;
                IHTMLStyleSheet ele = (IHTMLStyleSheet)((IHTMLDocument2)this.webBrowser1.Document.DomDocument).createStyleSheet("", 0);
                ele.cssText = Properties.Resources.RCP;
            }
            catch (Exception ex)
            {
                m_Utils.WriteToFile(string.Format("{0} : {1}", this.Name, ex.Message));
            }
        }

        /// <summary>
        /// Logs the close event, then closes through UIThread because script callbacks may arrive
        /// off the form's message thread.
        /// </summary>
        public void CloseFrm()
        {
            try
            {
                Program.MainForm.FireEventTrackingPixelInThread("NagTray", new object[] { cEnums.eUTM_BTN_TYPE.NL_WITH_INFECTIONS_NAG_TRAY_CLOSE.ToString(), string.Empty });
                this.UIThread(new Action(CloseAfterChange));
            }
            catch (Exception ex)
            {
                m_Utils.WriteToFile(string.Format("{0} : {1}", this.Name, ex.ToString()));
            }
        }

        private void CloseAfterChange()
        {
            Close();
        }

        public void chkDontAskAgain(bool ischecked)
        {
            m_bDontAskAgain = ischecked;
        }

        /// <summary>
        /// Closes the pop-up whether or not an update starts. ShowResults is set on both paths, so
        /// the caller opens the results either way.
        /// </summary>
        public void ProtectNow()
        {
            try
            {
                Program.MainForm.FireEventTrackingPixelInThread("NagTray", new object[] { cEnums.eUTM_BTN_TYPE.NL_WITH_INFECTIONS_NAG_TRAY_PROTECT_NOW.ToString(), string.Empty });
                // An empty or null online status is treated as offline.
                if (!string.IsNullOrEmpty(ScanEngine.cGlobal.GetOnlineStatus()))
                {
                    // Launches the updater 2000 ms later instead of immediately.
                    m_timer = new Timer();
                    m_timer.Interval = 2000;
                    m_timer.Tick += new EventHandler(m_timer_Tick);
                    m_timer.Start();
                }
                else
                {
                    MessageBox.Show("Unable to update. Internet connection missing. Please establish internet connection.");
                }
                
                this.ShowResults = true;                
                this.UIThread(new Action(CloseFrmAfterChange));
            }
            catch (Exception ex)
            {
                m_Utils.WriteToFile(string.Format("{0} : {1}", this.Name, ex.ToString()));
            }
        }
        Timer m_timer;
        /// <summary>
        /// Fires once. The timer is stopped before the process starts and is released afterwards,
        /// so a slow start cannot trigger a second launch.
        /// </summary>
        void m_timer_Tick(object sender, EventArgs e)
        {
            try
            {
                m_timer.Enabled = false;
                m_timer.Stop();
                System.Diagnostics.Process.Start(ScanEngine.cGlobal.GetExecutablePath(ScanEngine.cGlobal.UpdaterExeName, 10, false));
                m_timer.Dispose();
                m_timer = null;
            }
            catch (Exception ex)
            {
                m_Utils.WriteToFile(string.Format("{0} : {1}", this.Name, ex.ToString()));
            }
        }
        private void CloseFrmAfterChange()
        {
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
            this.webBrowser1.Size = new System.Drawing.Size(337, 347);
            this.webBrowser1.TabIndex = 0;
            // 
            // frmNLWithInfection_Tray
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(337, 347);
            this.Controls.Add(this.webBrowser1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmNLWithInfection_Tray";
            this.ShowInTaskbar = false;
            this.Text = "frmNLWithInfection_Tray";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
