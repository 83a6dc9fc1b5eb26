using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using ASP.Properties;
using IfacesEnumsStructsClasses;
using ScanEngine;
using ScanEngine.Core;
using ScanEngine.Utils;
using Timer = System.Windows.Forms.Timer;

namespace ASP.Nags
{
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    [ComVisible(true)]
    public class frmResultNag : Form
    {

        #region Private Variables

        private CUtils cUtils = new CUtils();
        private string[] arrGulps = new string[] { };
        private cTaskbar cTaskbar1 = new cTaskbar();
        private cTaskbar.TaskbarPosition AP = cTaskbar.TaskbarPosition.Unknown;
        private System.Timers.Timer vtimr = new System.Timers.Timer();
        private bool _ShowResults = false;
        private bool _NeverShow = false;
        private Timer timerOpenLinkTimer;
        private int InfectionsFound;
        private IContainer components = null;
        private WebBrowser webBrowser1;
        #endregion

        #region Public Variables

        public bool ShowResults
        {
            get
            {
                return _ShowResults;
            }
            set
            {
                _ShowResults = value;
            }
        }

        public bool NeverShowDialog
        {
            get
            {

                return this._NeverShow;
            }
            set
            {
                this._NeverShow = value;
            }
        }

        #endregion END Public Variables

        #region Class

        public frmResultNag(int nInfectionsFound)
        {
            InitializeComponent();
            vtimr.Interval = 600000; //10 mins
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so CloseViaTimer goes
            // through CloseApp, which marshals back to the UI thread.
            vtimr.Elapsed += new System.Timers.ElapsedEventHandler(CloseViaTimer);
            vtimr.Start();
            webBrowser1.AllowWebBrowserDrop = false;
            webBrowser1.IsWebBrowserContextMenuEnabled = true;
            webBrowser1.WebBrowserShortcutsEnabled = false;
            // The page's script calls the public methods here (CloseFrm, CleanAll,
            // chkDontAskAgain) through this object, which is why the class is ComVisible.
            webBrowser1.ObjectForScripting = this;
            webBrowser1.ScriptErrorsSuppressed = cGlobal.ShowScriptErrors;
            webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(webBrowser1_DocumentCompleted);
            // Setting DocumentText loads the page asynchronously; the styles and strings are
            // pushed in DocumentCompleted, not here.
            webBrowser1.DocumentText = Resources.Dlg_NAG_REMINDER_OFFER;
            this._NeverShow = this._ShowResults = false;
            this.InfectionsFound = nInfectionsFound;
            Program.MainForm.FireEventTrackingPixelInThread("TRACKING_EVENT", new object[] { cEnums.eUTM_BTN_TYPE.TRAIL_NAG_OFFER_SHOWN_FIFTY_PER.ToString(), string.Empty });
        }

        protected void ShowMain()
        {
            try
            {
                int cbx = 0;
                this.AP = cTaskbar1.Position;
                if (this.AP == cTaskbar.TaskbarPosition.Bottom || this.AP == cTaskbar.TaskbarPosition.Top)
                {
                    cbx = cTaskbar1.Bounds.Height;
                    if (this.AP == cTaskbar.TaskbarPosition.Top)
                    {
                        this.Location = new Point(cTaskbar1.Bounds.Width - this.Width, cbx);
                    }
                    else if (cUtils.IsWindowsXP())
                    {
                        this.Location = new Point(cTaskbar1.Bounds.Width - this.Width, cTaskbar1.Bounds.Y + cTaskbar1.Bounds.Height - this.Height - cbx);
                    }
                    else
                    {
                        this.Location = new Point(cTaskbar1.Bounds.Width - this.Width, cTaskbar1.Bounds.Y + cTaskbar1.Bounds.Height - this.Height - cbx);
                    }
                }
                else if (this.AP == cTaskbar.TaskbarPosition.Left || this.AP == cTaskbar.TaskbarPosition.Right)
                {
                    cbx = cTaskbar1.Bounds.Width;
                    if (this.AP == cTaskbar.TaskbarPosition.Right)
                    {
                        this.Location = new Point(cTaskbar1.Bounds.X + cTaskbar1.Bounds.Width - this.Width - cbx, cTaskbar1.Bounds.Height - this.Height);
                    }
                    else
                    {
                        this.Location = new Point(cbx, cTaskbar1.Bounds.Height - this.Height);
                    }
                }
            }
            catch (Exception ex)
            {

                cUtils.WriteToFile(string.Format("{0}: Form_Load() Exception: {1}", this.Name, ex.ToString()));
            }
        }

        void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            SetStyleSheet();
            // loadLanguage runs before loadStrings, so the page has its language set when the
            // localized text arrives.
            this.webBrowser1.Document.InvokeScript("loadLanguage", new string[] { cGlobal.oScanSettings.CurrentLangSettings.NameAbbv });
            this.webBrowser1.Document.InvokeScript("loadStrings", GetStrings());
        }

        public string[] GetStrings()
        {
            // The order of this array is the contract with the page's loadStrings script;
            // reordering or inserting entries changes which text lands where.
            List<string> str = new List<string>(new string[] { cResourceManager.LoadString("Components.tooltip_closebutton"),
            cResourceManager.LoadString("String.SYSTEMSCAN_HIDE_ISSUE_WINDOW"),
            string.Format(cResourceManager.LoadString("String.SYSTEMSCAN_DIALOG_PTI_NO_MALWARE_PRO_STATUS_MSG_ISSUES"), this.InfectionsFound),
            cResourceManager.LoadString("String.SYSTEMSCAN_DIALOG_PTI_NO_MALWARE_PRO_STATUS_ACTION_MSG_ISSUES"),
            cResourceManager.LoadString("String.SYSTEMSCAN_DIALOG_TITLE_CAPTION"),
            cResourceManager.LoadString("String.SYSTEMSCAN_DIALOG_PTI_NO_MALWARE_PRO_STATUS_BTNTEXT_ISSUES")
            });
            return str.ToArray();
        }

        private void SetStyleSheet()
        {
            // Assumes the loaded document has a head element; indexing [0] throws if it does not.
            HtmlElement headElement = webBrowser1.Document.GetElementsByTagName("head")[0];
            HtmlElement scriptEl = webBrowser1.Document.CreateElement("script");
            HtmlElement element = null;
            element = webBrowser1.Document.GetElementById("idDisableSelectionScript");
            if (element != null)
            {
                ((IHTMLScriptElement)element.DomElement).text = Resources.DisableSelection;
            }
            // An empty URL with index 0 creates a new, empty style sheet, which the RCP resource
            // text then fills.
            IHTMLStyleSheet ss = (IHTMLStyleSheet)((IHTMLDocument2)webBrowser1.Document.DomDocument).createStyleSheet("", 0);
            ss.cssText = Resources.RCP;
        }

        private void LoadStrings()
        {
            try
            {
                this.Refresh();
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.ToString());
            }
        }

        private void CloseViaTimer(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Stopped first so a slow close cannot let a second Elapsed call CloseApp again.
            this.vtimr.Stop();
            this.CloseApp();
        }

        public void CloseApp()
        {
            try
            {
                // Called from the ten-minute timer on a worker thread; Invoke re-enters this
                // method on the UI thread, and the return keeps Close from also running on the
                // worker thread.
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(CloseApp));
                    return;
                }
                this.Close();
            }
            catch (Exception ex)
            {

                cUtils.WriteToFile(string.Format("{0}: CloseApp() Exception: {1}", this.Name, ex.Message));
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                this.Refresh();
                this.Invalidate();
                int cbx = 0;
                this.AP = cTaskbar1.Position;
                if (this.AP == cTaskbar.TaskbarPosition.Bottom || this.AP == cTaskbar.TaskbarPosition.Top)
                {
                    cbx = cTaskbar1.Bounds.Height;
                    if (this.AP == cTaskbar.TaskbarPosition.Top)
                    {
                        this.Location = new Point(cTaskbar1.Bounds.Width - this.Width, cbx);
                    }
                    else
                    {
                        // Only for a bottom taskbar the height is fixed to 300 before positioning,
                        // because the Y position is computed from this.Height.
                        this.Height = 300;
                        // Places the form in the right corner above the taskbar, e.g. taskbar Y
                        // 1040, height 40, form 300 high: 1040 + 40 - 300 - 40 = 740.
                        this.Location = new Point(cTaskbar1.Bounds.Width - this.Width, cTaskbar1.Bounds.Y + cTaskbar1.Bounds.Height - this.Height - cbx);
                    }
                }
                else if (this.AP == cTaskbar.TaskbarPosition.Left || this.AP == cTaskbar.TaskbarPosition.Right)
                {
                    cbx = cTaskbar1.Bounds.Width;
                    if (this.AP == cTaskbar.TaskbarPosition.Right)
                    {
                        // Right-hand taskbar: the form's right edge is pulled in by the taskbar
                        // width again; the vertical position uses only the taskbar height.
                        this.Location = new Point(cTaskbar1.Bounds.X + cTaskbar1.Bounds.Width - this.Width - cbx, cTaskbar1.Bounds.Height - this.Height);
                    }
                    else
                    {
                        this.Location = new Point(cbx, cTaskbar1.Bounds.Height - this.Height);
                    }
                }
                // The form is hidden while its border, TopMost and position are changed, and
                // base.OnLoad runs after that.
                this.Hide();
                this.FormBorderStyle = FormBorderStyle.None;
                this.TopMost = true;
                this.Invalidate();
                this.Refresh();
                base.OnLoad(e);
                this.Invalidate();
                this.Refresh();
                return;
            }
            catch (Exception ex)
            {

                cUtils.WriteToFile(string.Format("{0}: OnLoad() Exception: {1}", this.Name, ex.ToString()));
            }
        }

        public void CloseFrm()
        {
            Program.MainForm.FireEventTrackingPixelInThread("TRACKING_EVENT", new object[] { cEnums.eUTM_BTN_TYPE.TRAIL_NAG_OFFER_CLOSE_FIFTY_PER.ToString(), string.Empty });
            this.UIThread(delegate
            {
                this.Close();
            });
        }

        public void chkDontAskAgain(bool ischecked)
        {
            // Only records the checkbox state; the caller reads NeverShowDialog after the form
            // closes.
            this._NeverShow = ischecked;
        }

        public void CleanAll()
        {
            Program.MainForm.FireEventTrackingPixelInThread("TRACKING_EVENT", new object[] { cEnums.eUTM_BTN_TYPE.TRAIL_NAG_OFFER_CLAIMOFFER_FIFTY_PER.ToString(), string.Empty });
            // Without a link value only a message box is shown; ShowResults is still set and the
            // form still closes.
            if (!string.IsNullOrEmpty(cGlobal.c_MP))
            {
                // The WinForms timer is owned by this method, not by components, and ticks on the
                // UI thread; the link opens two seconds after the click.
                this.timerOpenLinkTimer = new System.Windows.Forms.Timer();
                this.timerOpenLinkTimer.Interval = 2000;
                this.timerOpenLinkTimer.Tick += new EventHandler(this.timerOpenLinkTimer_Tick);
                this.timerOpenLinkTimer.Start();
            }
            else
            {
                MessageBox.Show("Sorry, link tampered unable to open");
            }
            // Set before the close is queued so the caller sees ShowResults once the form has
            // closed.
            this.ShowResults = true;
            this.UIThread(delegate
            {
                this.Close();
            });
        }

        private void timerOpenLinkTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // If Process.Start throws, the timer is not stopped and tries again every two
                // seconds.
                System.Diagnostics.Process.Start(cGlobal.GetLinkToOpen(cGlobal.c_MP, true));
                // Disabled and disposed after the first successful start so the link opens only
                // once.
                this.timerOpenLinkTimer.Enabled = false;
                this.timerOpenLinkTimer.Stop();
                this.timerOpenLinkTimer.Dispose();
                this.timerOpenLinkTimer = null;
            }
            catch (Exception ex)
            {
                cUtils.WriteToFile(string.Format("{0}: Timer_Tick() Exception: {1}", this.Name, ex.ToString()));
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Only designer components are disposed here; vtimr and timerOpenLinkTimer are not in
            // components.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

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
            this.webBrowser1.Size = new System.Drawing.Size(400, 300);
            this.webBrowser1.TabIndex = 0;
            // 
            // frmResultNag
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(400, 300);
            this.Controls.Add(this.webBrowser1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmResultNag";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "FifyTy";
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
