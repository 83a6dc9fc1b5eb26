using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Timers;
using System.Windows.Forms;
using ScanEngine.Core;
using ScanEngine.Utils;
using IfacesEnumsStructsClasses;

namespace ASP.Nags
{
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    [ComVisible(true)]
    public class frmNLNoInfection50Per_Tray4 : Form
    {
        private CUtils oCUtils = new CUtils();

        public frmNLNoInfection50Per_Tray4()
        {
            InitializeComponent();

            // 600000 ms is ten minutes. A System.Timers.Timer raises Elapsed on a thread-pool
            // thread, not the UI thread, so TimerMethod reaches the form only through CloseApp.
            _timer.Interval = 600000;
            _timer.Elapsed += TimerMethod;
            _timer.Start();
            webBrowser1.AllowWebBrowserDrop = false;
            webBrowser1.IsWebBrowserContextMenuEnabled = true;
            webBrowser1.WebBrowserShortcutsEnabled = false;
            // The page script calls the public methods of this form, such as CloseFrm, CleanAll
            // and chkDontAskAgain. That works only because the class is ComVisible; renaming or
            // hiding those methods breaks the page buttons.
            webBrowser1.ObjectForScripting = this;

            webBrowser1.ScriptErrorsSuppressed = ScanEngine.cGlobal.SuppressScriptErrors;

            // The handler is attached before DocumentText is assigned, because the assignment
            // starts the load that raises DocumentCompleted.
            webBrowser1.DocumentCompleted += webBrowser1_DocumentCompleted;
            webBrowser1.DocumentText = ASP.Properties.Resources.DLG_NAG_NL_50PER_OFFER_TRAY_DAY4;

            // Both flags start false. ShowResults becomes true only on the accept path, and
            // NeverShowDialog changes only through chkDontAskAgain.
            NeverShowDialog = ShowResults = false;
            // The shown event is sent when the form is built, before the page finishes loading.
            Program.MainForm.FireEventTrackingPixelInThread(ScanEngine.cGlobal.UTM_TRACKING_ACTION,
                new object[]
                {
                    cEnums.eUTM_BTN_TYPE.TRAIL_NAG_OFFER_SHOWN_fifteen.ToString(),
                    string.Empty
                });
        }

        private string[] m_saStrings = new string[0];
        private cTaskbar m_oTaskBar = new cTaskbar();
        private cTaskbar.TaskbarPosition iTaskBarPosition = cTaskbar.TaskbarPosition.Unknown;

        /// <summary>
        /// The placement rules match OnLoad, but this method does not change the height.
        /// </summary>
        protected void ShowMain()
        {
            try
            {
                int iTaskbarSize = 0;
                iTaskBarPosition = m_oTaskBar.Position;
                if (iTaskBarPosition == cTaskbar.TaskbarPosition.Bottom ||
                    iTaskBarPosition == cTaskbar.TaskbarPosition.Top)
                {
                    iTaskbarSize = m_oTaskBar.Bounds.Height;
                    // The form sits in the right corner of the screen, next to the taskbar edge.
                    // With a bottom taskbar at Y=1040, height 40 and width 1920, a 400x300 form
                    // goes to x=1520, y=1040+40-300-40=740.
                    if (iTaskBarPosition == cTaskbar.TaskbarPosition.Top)
                        this.Location = new System.Drawing.Point((m_oTaskBar.Bounds.Width - this.Width),
                            iTaskbarSize);
                    else if (oCUtils.IsWindowsXP())
                        this.Location = new System.Drawing.Point((m_oTaskBar.Bounds.Width - this.Width),
                            (m_oTaskBar.Bounds.Y + m_oTaskBar.Bounds.Height - this.Height - iTaskbarSize));
                    else
                        this.Location = new System.Drawing.Point((m_oTaskBar.Bounds.Width - this.Width),
                            (m_oTaskBar.Bounds.Y + m_oTaskBar.Bounds.Height - this.Height - iTaskbarSize));
                }
                else if (iTaskBarPosition == cTaskbar.TaskbarPosition.Left ||
                         iTaskBarPosition == cTaskbar.TaskbarPosition.Right)
                {
                    iTaskbarSize = m_oTaskBar.Bounds.Width;
                    // With a right taskbar at X=1880 and width 40, a 400-wide form gets
                    // x=1880+40-400-40=1480. Its bottom edge lines up with the taskbar height.
                    if (iTaskBarPosition == cTaskbar.TaskbarPosition.Right)
                        this.Location = new System.Drawing.Point(
                            (m_oTaskBar.Bounds.X + m_oTaskBar.Bounds.Width - this.Width - iTaskbarSize),
                            (m_oTaskBar.Bounds.Height - this.Height));
                    else
                        this.Location = new System.Drawing.Point(iTaskbarSize, (m_oTaskBar.Bounds.Height - this.Height));
                }
            }
            catch (Exception ex)
            {
                oCUtils.WriteToFile($"{this.Name} : " + ex.ToString());
            }
        }

        void webBrowser1_DocumentCompleted(object sender,
            WebBrowserDocumentCompletedEventArgs e)
        {
            SetInnerHTML();
            // getStrings receives the current language abbreviation before setValues runs, so the
            // page is set for the language before the texts arrive.
            webBrowser1.Document.InvokeScript("getStrings", new[] { ScanEngine.cGlobal.oScanSettings.CurrentLangSettings.NameAbbv });

            // setValues takes the array by position. Its order must match what the page script
            // expects.
            webBrowser1.Document.InvokeScript("setValues", GetStrings());
        }

        public string[] GetStrings()
        {
            // The order is: header, header text, icon name, byline, button caption, footer. The
            // third entry is a literal name passed as it is, not a resource lookup.
            List<string> saStrings = new List<string>()
            {
                ScanEngine.Core.cResourceManager.LoadString("strRCP_Header"),
                ScanEngine.Core.cResourceManager.LoadString("strRCP_Header_TextFiftyPer"),
                "strIconOffer",
                ScanEngine.Core.cResourceManager.LoadString("strNLNoInfectionsFound_Normal_BylineA"),
                ScanEngine.Core.cResourceManager.LoadString("strRCP_Btn_GetNow"),
                ScanEngine.Core.cResourceManager.LoadString("strNLRCPFooterQuit")
            };
            return saStrings.ToArray();
        }

        private void SetInnerHTML()
        {
            HtmlElement head = webBrowser1.Document.GetElementsByTagName("head")[0];
            HtmlElement scriptEl = webBrowser1.Document.CreateElement("script");
            HtmlElement element = webBrowser1.Document.GetElementById("DisableSelection");
            // The DisableSelection script element gets its body only if the page contains it.
            // Pages without it are left unchanged.
            if (element != null)
                ((IHTMLScriptElement)element.DomElement).text = Properties.Resources.DisableSelection;
            ((IHTMLStyleSheet)((IHTMLDocument2)webBrowser1.Document.DomDocument).createStyleSheet("", 0)).cssText = Properties.Resources.RCP;
        }
        private void LoadStrings()
        {
            try
            {
                this.Refresh();
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.ToString());
            }
        }

        private System.Timers.Timer _timer = new System.Timers.Timer();

        private void TimerMethod(object sender, ElapsedEventArgs e)
        {
            // The timer restarts after each Elapsed unless it is stopped. Stopping it first keeps
            // the close from being requested again.
            _timer.Stop();
            CloseApp();
        }

        public void CloseApp()
        {
            try
            {
                // When called from the timer thread, this re-enters CloseApp on the UI thread
                // through Invoke and returns. Close therefore always runs on the thread that owns
                // the form.
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(CloseApp));
                    return;
                }

                this.Close();
            }
            catch (Exception ex)
            {
                oCUtils.WriteToFile($"{this.Name} : " + ex.Message);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                this.Refresh();
                this.Invalidate();
                int iTaskbarSize = 0;
                iTaskBarPosition = m_oTaskBar.Position;
                if (iTaskBarPosition == cTaskbar.TaskbarPosition.Bottom ||
                    iTaskBarPosition == cTaskbar.TaskbarPosition.Top)
                {
                    iTaskbarSize = m_oTaskBar.Bounds.Height;
                    if (iTaskBarPosition == cTaskbar.TaskbarPosition.Top)
                        this.Location = new System.Drawing.Point((m_oTaskBar.Bounds.Width - this.Width), iTaskbarSize);
                    else
                    {
                        // The height is forced to 300 only for a bottom taskbar, and before
                        // Location is computed, because the y value depends on Height.
                        this.Height = 300;
                        this.Location = new System.Drawing.Point((m_oTaskBar.Bounds.Width - this.Width),
                            (m_oTaskBar.Bounds.Y + m_oTaskBar.Bounds.Height - this.Height - iTaskbarSize));
                    }
                }
                else if (iTaskBarPosition == cTaskbar.TaskbarPosition.Left ||
                         iTaskBarPosition == cTaskbar.TaskbarPosition.Right)
                {
                    iTaskbarSize = m_oTaskBar.Bounds.Width;
                    if (iTaskBarPosition == cTaskbar.TaskbarPosition.Right)
                        this.Location = new System.Drawing.Point(
                            (m_oTaskBar.Bounds.X + m_oTaskBar.Bounds.Width - this.Width - iTaskbarSize),
                            (m_oTaskBar.Bounds.Height - this.Height));
                    else
                        this.Location = new System.Drawing.Point(iTaskbarSize, (m_oTaskBar.Bounds.Height - this.Height));
                }

                // Border, TopMost and visibility are set before base.OnLoad, so Load handlers see
                // the final window style.
                this.Hide();
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                this.TopMost = true;
                this.Invalidate();
                this.Refresh();
                base.OnLoad(e);
                this.Invalidate();
                this.Refresh();
            }
            catch (Exception e1)
            {
                oCUtils.WriteToFile($"{this.Name} : " + e1.ToString());
            }
        }

        public void CloseFrm()
        {
            // The close event is sent before the close is queued on the UI thread.
            Program.MainForm.FireEventTrackingPixelInThread(ScanEngine.cGlobal.UTM_TRACKING_ACTION,
                new object[]
                {
                    cEnums.eUTM_BTN_TYPE.TRAIL_NAG_OFFER_CLOSE_fifteen.ToString(),
                    string.Empty
                });
            this.UIThread(CloseFormSafe);
        }

        public void chkDontAskAgain(bool ischecked)
        {
            NeverShowDialog = ischecked;
        }

        public void CleanAll()
        {
            // The clean event is sent first, whether or not an offer link exists.
            Program.MainForm.FireEventTrackingPixelInThread(ScanEngine.cGlobal.UTM_TRACKING_ACTION,
                new object[]
                {
                    cEnums.eUTM_BTN_TYPE.TRAIL_NAG_OFFER_CLEAN_fifteen.ToString(),
                    string.Empty
                });

            if (!string.IsNullOrEmpty(ScanEngine.cGlobal.OfferLink))
            {
                // The purchase page opens 2 seconds later. A Windows Forms timer ticks on the UI
                // thread, which is why Process.Start can run directly in the tick handler.
                _delayOfferClose = new System.Windows.Forms.Timer();
                _delayOfferClose.Interval = 2000;
                _delayOfferClose.Tick += _delayOfferClose_Tick_No_Threat;
                _delayOfferClose.Start();
            }
            else
            {
                // An empty OfferLink gives a message instead of a browser launch. The form still
                // closes below.
                System.Windows.Forms.MessageBox.Show("Could not redirect client.");
            }

            // ShowResults is set before the close so it already holds when the form closes.
            ShowResults = true;
            this.UIThread(CloseAfterDelay);
        }

        private void _delayOfferClose_Tick_No_Threat(object sender, EventArgs e)
        {
            try
            {
                // The timer is stopped before the page is launched, so one click opens only one
                // page.
                _delayOfferClose.Enabled = false;
                _delayOfferClose.Stop();

                // The trailing arguments differ between the two forms (4,true here and 3,false in
                // the tray-3 form). Keep each pair with its own form.
                System.Diagnostics.Process.Start(ScanEngine.cGlobal.BuildOfferUrl(ScanEngine.cGlobal.OfferLink
                    , 4
                    , true));
                // The timer is disposed and cleared after use. A later click creates a fresh one.
                _delayOfferClose.Dispose();
                _delayOfferClose = null;
            }
            catch (Exception ex)
            {
                oCUtils.WriteToFile($"{this.Name} : " + ex.ToString());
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

        private void InitializeComponent()
        {
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.Location = new System.Drawing.Point(0, 0);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.ScrollBarsEnabled = false;
            this.webBrowser1.Size = new System.Drawing.Size(400, 300);
            this.webBrowser1.TabIndex = 0;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(400, 300);
            this.Controls.Add(this.webBrowser1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmNLNoInfection50Per";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "SpyHunter 4 Deep Scan";
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components = null;
        public bool ShowResults { get; set; }

        public bool NeverShowDialog { get; set; }

        private System.Windows.Forms.WebBrowser webBrowser1;

        private System.Windows.Forms.Timer _delayOfferClose;

        #region Private Methods

        private void CloseFormSafe()
        {
            this.Close();
        }

        private void CloseAfterDelay()
        {
            this.Close();
        }

        #endregion
    }

    /// <summary>
    /// Tray pop-up for the no-infection notice. It uses the same page, script bridge and placement
    /// scheme as the 50% offer form, but with a 443x305 size.
    /// </summary>
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    [ComVisible(true)]
    public class frmNLNoInfection_Tray3 : Form
    {
        private CUtils oCUtils = new CUtils();

        public bool NeverShowDialog { get; set; }
        public bool ShowResults { get; set; }

        public frmNLNoInfection_Tray3()
        {
            InitializeComponent();


            webBrowser1.AllowWebBrowserDrop = false;
            webBrowser1.IsWebBrowserContextMenuEnabled = true;
            webBrowser1.WebBrowserShortcutsEnabled = false;
            webBrowser1.ObjectForScripting = this;

            webBrowser1.ScriptErrorsSuppressed = ScanEngine.cGlobal.SuppressScriptErrors;

            webBrowser1.DocumentCompleted += webBrowser1_DocumentCompleted;
            // Setting DocumentText starts the load. The handler above is already attached.
            webBrowser1.DocumentText = ASP.Properties.Resources.DLG_NAG_NL_NOINFECTION_TRAY_DAY3;
            Program.MainForm.FireEventTrackingPixelInThread(ScanEngine.cGlobal.UTM_TRACKING_ACTION,
                new object[]
                {
                    cEnums.eUTM_BTN_TYPE.NL_NO_INFECTIONS_NAG_TRAY_SHOW.ToString(),
                    "No_Scan"
                });
        }

        void webBrowser1_DocumentCompleted(object sender,
            WebBrowserDocumentCompletedEventArgs e)
        {
            SetInnerHTML();
            // Only the language is sent here. This page receives no setValues texts from the form.
            webBrowser1.Document.InvokeScript("getStrings", new[] { ScanEngine.cGlobal.oScanSettings.CurrentLangSettings.NameAbbv });
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                this.Refresh();
                this.Invalidate();
                int iTaskbarSize = 0;
                iTaskBarPosition = m_oTaskBar.Position;
                if (iTaskBarPosition == cTaskbar.TaskbarPosition.Bottom ||
                    iTaskBarPosition == cTaskbar.TaskbarPosition.Top)
                {
                    iTaskbarSize = m_oTaskBar.Bounds.Height;
                    if (iTaskBarPosition == cTaskbar.TaskbarPosition.Top)
                        this.Location = new System.Drawing.Point((m_oTaskBar.Bounds.Width - this.Width), iTaskbarSize);
                    else
                    {
                        // Height 305 matches ClientSize. It is reapplied before the y position is
                        // computed for a bottom taskbar.
                        this.Height = 305;
                        this.Location = new System.Drawing.Point((m_oTaskBar.Bounds.Width - this.Width),
                            (m_oTaskBar.Bounds.Y + m_oTaskBar.Bounds.Height - this.Height - iTaskbarSize));
                    }
                }
                else if (iTaskBarPosition == cTaskbar.TaskbarPosition.Left ||
                         iTaskBarPosition == cTaskbar.TaskbarPosition.Right)
                {
                    iTaskbarSize = m_oTaskBar.Bounds.Width;
                    if (iTaskBarPosition == cTaskbar.TaskbarPosition.Right)
                        this.Location = new System.Drawing.Point(
                            (m_oTaskBar.Bounds.X + m_oTaskBar.Bounds.Width - this.Width - iTaskbarSize),
                            (m_oTaskBar.Bounds.Height - this.Height));
                    else
                        this.Location = new System.Drawing.Point(iTaskbarSize, (m_oTaskBar.Bounds.Height - this.Height));
                }

                this.Hide();
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                this.TopMost = true;
                this.Invalidate();
                this.Refresh();
                base.OnLoad(e);
                this.Invalidate();
                this.Refresh();
            }
            catch (Exception e1)
            {
                oCUtils.WriteToFile($"{this.Name} : " + e1.ToString());
            }
        }

        private void SetInnerHTML()
        {
            try
            {
                HtmlElement head = webBrowser1.Document.GetElementsByTagName("head")[0];
                HtmlElement scriptEl = webBrowser1.Document.CreateElement("script");
                HtmlElement element = webBrowser1.Document.GetElementById("DisableSelection");
                if (element != null)
                    ((IHTMLScriptElement)element.DomElement).text = Properties.Resources.DisableSelection;
                ((IHTMLStyleSheet)((IHTMLDocument2)webBrowser1.Document.DomDocument).createStyleSheet("", 0)).cssText =
                    Properties.Resources.RCP;
            }
            catch (Exception e)
            {
                oCUtils.WriteToFile($"{this.Name} : " + e.Message);
            }
        }
        public void CloseFrm()
        {
            try
            {
                // The close event and the close share one try block. A failure in either is logged
                // rather than thrown into the page script.
                Program.MainForm.FireEventTrackingPixelInThread(ScanEngine.cGlobal.UTM_TRACKING_ACTION,
                    new object[]
                    {
                        cEnums.eUTM_BTN_TYPE.NL_NO_INFECTIONS_NAG_TRAY_CLOSE.ToString(),
                        "No_Scan"
                    });
                this.UIThread(CloseFormSafe);
            }
            catch (Exception ex)
            {
                oCUtils.WriteToFile($"{this.Name} : {ex.ToString()}");
            }
        }
        public void chkDontAskAgain(bool ischecked)
        {
            NeverShowDialog = ischecked;
        }

        public void ProtectNow()
        {
            try
            {
                Program.MainForm.FireEventTrackingPixelInThread(ScanEngine.cGlobal.UTM_TRACKING_ACTION,
                    new object[]
                    {
                        cEnums.eUTM_BTN_TYPE.NL_NO_INFECTIONS_NAG_TRAY_PROTECT_NOW.ToString(),
                        "No_Scan"
                    });
                // An offer link must exist before the delayed launch is armed. Otherwise the user
                // sees a message and the form closes.
                if (!string.IsNullOrEmpty(ScanEngine.cGlobal.GetOfferLink()))
                {
                    _delayOfferClose = new System.Windows.Forms.Timer();
                    _delayOfferClose.Interval = 2000;
                    _delayOfferClose.Tick += _delayOfferClose_Tick;
                    _delayOfferClose.Start();
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Could not redirect client.");
                }

                ShowResults = true;
                // The form closes right away. The 2-second timer handles only the browser launch.
                this.UIThread(CloseAfterDelay);
            }
            catch (Exception ex)
            {
                oCUtils.WriteToFile($"{this.Name} : " + ex.ToString());
            }
        }

        private void _delayOfferClose_Tick(object sender, EventArgs e)
        {
            try
            {
                // Disabling before Process.Start keeps the tick from launching a second page.
                _delayOfferClose.Enabled = false;
                _delayOfferClose.Stop();

                System.Diagnostics.Process.Start(ScanEngine.cGlobal.BuildOfferUrl(ScanEngine.cGlobal.OfferLink
                                                        , 3
                                                        , false));
                _delayOfferClose.Dispose();
                _delayOfferClose = null;
            }
            catch (Exception ex)
            {
                oCUtils.WriteToFile($"{this.Name} : " + ex.ToString());
            }
        }

        #region Private Methods

        private void CloseFormSafe()
        {
            this.Close();
        }

        private void CloseAfterDelay()
        {
            this.Close();
        }

        #endregion

        private cTaskbar m_oTaskBar = new cTaskbar();
        private cTaskbar.TaskbarPosition iTaskBarPosition = cTaskbar.TaskbarPosition.Unknown;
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
            // webBrowser1
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.Location = new System.Drawing.Point(0, 0);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.ScrollBarsEnabled = false;
            this.webBrowser1.Size = new System.Drawing.Size(443, 305);
            this.webBrowser1.TabIndex = 0;
            // frmPassive
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(443, 305);
            this.Controls.Add(this.webBrowser1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmPassive";
            this.ShowInTaskbar = false;
            this.Text = "SpyHunter 4 Scan";
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.WebBrowser webBrowser1;
        private System.Windows.Forms.Timer _delayOfferClose;
    }
}
