using ASP.Properties;
using IfacesEnumsStructsClasses;
using ScanEngine;
using ScanEngine.Core;
using ScanEngine.Utils;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;

namespace ASP.Nags
{
    [ComVisible(true)]
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public class frmNLNoInfection_Tray2 : Form
    {
        private CUtils utils;
        private cTaskbar taskbar;
        private cTaskbar.TaskbarPosition taskbarPosition;
        private IContainer components;
        private bool neverShowDialog;
        private bool showResults;
        private Timer protectTimer;
        private WebBrowser webBrowser;

        private void DisableBrowserScripts()
        {
            try
            {
                HtmlElement htmlElement = this.webBrowser.Document.GetElementsByTagName("head")[0];
                HtmlElement htmlElement2 = this.webBrowser.Document.CreateElement("script");
                HtmlElement elementById = this.webBrowser.Document.GetElementById("disabletextselect");
                if (elementById != null)
                {
                    ((IHTMLScriptElement)elementById.DomElement).text = Resources.DisableSelection;
                }
                IHTMLDocument2 document = (IHTMLDocument2)this.webBrowser.Document.DomDocument;
                IHTMLStyleSheet styleSheet = (IHTMLStyleSheet)document.createStyleSheet("", 0);
                string sPresetCssContext = Resources.RCP;
                styleSheet.cssText = sPresetCssContext;
            }
            catch (Exception ex)
            {
                this.utils.WriteToFile(string.Format("{0} ERROR: {1}", this.Name, ex.Message));
            }
        }

        public frmNLNoInfection_Tray2()
        {
            this.utils = new CUtils();
            this.taskbar = new cTaskbar();
            this.taskbarPosition = cTaskbar.TaskbarPosition.Unknown;
            this.InitializeComponent();
            this.webBrowser.AllowWebBrowserDrop = false;
            this.webBrowser.IsWebBrowserContextMenuEnabled = true;
            this.webBrowser.WebBrowserShortcutsEnabled = false;
            this.webBrowser.ObjectForScripting = this;
            this.webBrowser.ScriptErrorsSuppressed = cGlobal.SuppressScriptErrors;
            this.webBrowser.DocumentCompleted += this.webBrowser_DocumentCompleted;
            this.webBrowser.DocumentText = Resources.DLG_NAG_NL_NOINFECTION_TRAY_DAY2;
            Program.MainForm.FireEventTrackingPixelInThread("nags_shown_actions", new object[]
                {
                    cEnums.eUTM_BTN_TYPE.NL_NO_INFECTIONS_NAG_TRAY_SHOW.ToString(),
                    "NL_no_infections_tray_nag_show"
                });
        }

        private void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            this.DisableBrowserScripts();
            this.webBrowser.Document.InvokeScript("SwitchLanguage", new string[]
                {
                    cGlobal.oScanSettings.CurrentLangSettings.NameAbbv
                });
        }

        public bool NeverShowDialog
        {
            get
            {
                return this.neverShowDialog;
            }
            set
            {
                this.neverShowDialog = value;
            }
        }

        public bool ShowResults
        {
            get
            {
                return this.showResults;
            }
            set
            {
                this.showResults = value;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.Refresh();
                base.Invalidate();
                int num = 0;
                this.taskbarPosition = this.taskbar.Position;
                if (this.taskbarPosition == cTaskbar.TaskbarPosition.Bottom || this.taskbarPosition == cTaskbar.TaskbarPosition.Top)
                {
                    num = this.taskbar.Bounds.Height;
                    if (this.taskbarPosition == cTaskbar.TaskbarPosition.Top)
                    {
                        base.Location = new Point(this.taskbar.Bounds.Width - base.Width, num);
                    }
                    else
                    {
                        this.Height = 305;
                        base.Location = new Point(this.taskbar.Bounds.Width - base.Width, this.taskbar.Bounds.Y + this.taskbar.Bounds.Height - base.Height - num);
                    }
                }
                else if (this.taskbarPosition == cTaskbar.TaskbarPosition.Left || this.taskbarPosition == cTaskbar.TaskbarPosition.Right)
                {
                    num = this.taskbar.Bounds.Width;
                    if (this.taskbarPosition == cTaskbar.TaskbarPosition.Right)
                    {
                        base.Location = new Point(this.taskbar.Bounds.X + this.taskbar.Bounds.Width - base.Width - num, this.taskbar.Bounds.Height - base.Height);
                    }
                    else
                    {
                        base.Location = new Point(num, this.taskbar.Bounds.Height - base.Height);
                    }
                }
                base.Hide();
                base.FormBorderStyle = FormBorderStyle.None;
                base.TopMost = true;
                base.Invalidate();
                base.Refresh();
                base.OnLoad(e);
                base.Invalidate();
                base.Refresh();
            }
            catch (Exception ex)
            {
                this.utils.WriteToFile(string.Format("{0} ERROR: {1}", this.Name, ex.ToString()));
            }
        }

        public void CloseFrm()
        {
            try
            {
                Program.MainForm.FireEventTrackingPixelInThread("nags_close_actions", new object[]
                    {
                        cEnums.eUTM_BTN_TYPE.NL_NO_INFECTIONS_NAG_TRAY_CLOSE.ToString(),
                        "NL_no_infections_tray_nag_close"
                    });
                ControlExtensions.UIThread(this, delegate
                {
                    this.Close();
                });
            }
            catch (Exception ex)
            {
                this.utils.WriteToFile(string.Format("{0} ERROR: {1}", this.Name, ex.ToString()));
            }
        }

        public void chkDontAskAgain(bool ischecked)
        {
            this.neverShowDialog = ischecked;
        }

        public void ProtectNow()
        {
            try
            {
                Program.MainForm.FireEventTrackingPixelInThread("nags_close_actions", new object[]
                    {
                        cEnums.eUTM_BTN_TYPE.NL_NO_INFECTIONS_NAG_TRAY_PROTECT_NOW.ToString(),
                        "NL_no_infections_tray_nag_protect_now_clicked"
                    });
                if (!string.IsNullOrEmpty(cGlobal.GetBaseUrl()))
                {
                    this.protectTimer = new Timer();
                    this.protectTimer.Interval = 2000;
                    this.protectTimer.Tick += this.protectTimer_Tick;
                    this.protectTimer.Start();
                }
                else
                {
                    MessageBox.Show("is empty check");
                }
                this.ShowResults = true;
                ControlExtensions.UIThread(this, delegate
                {
                    this.Close();
                });
            }
            catch (Exception ex)
            {
                this.utils.WriteToFile(string.Format("{0} ERROR: {1}", this.Name, ex.ToString()));
            }
        }

        private void protectTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                this.protectTimer.Enabled = false;
                this.protectTimer.Stop();
                Process.Start(cGlobal.BuildUrl(cGlobal.ProtectNowPage, 2, false));
                this.protectTimer.Dispose();
                this.protectTimer = null;
            }
            catch (Exception ex)
            {
                this.utils.WriteToFile(string.Format("{0} ERROR: {1}", this.Name, ex.ToString()));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.webBrowser = new WebBrowser();
            base.SuspendLayout();
            this.webBrowser.Dock = DockStyle.Fill;
            this.webBrowser.Location = new Point(0, 0);
            this.webBrowser.MinimumSize = new Size(20, 20);
            this.webBrowser.Name = "webbrowser_main";
            this.webBrowser.ScrollBarsEnabled = false;
            this.webBrowser.Size = new Size(443, 305);
            this.webBrowser.TabIndex = 0;
            base.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            base.ClientSize = new Size(443, 305);
            base.Controls.Add(this.webBrowser);
            base.FormBorderStyle = FormBorderStyle.None;
            this.Name = "frmNLNoInfection_Tray2";
            base.ShowInTaskbar = false;
            this.Text = "SystemGuard";
            base.ResumeLayout(false);
        }
    }
}
