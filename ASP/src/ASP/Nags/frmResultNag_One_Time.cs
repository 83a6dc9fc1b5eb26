/*
 * Shows a borderless, topmost 400x300 popup near the taskbar that hosts an embedded HTML page
 * offering a key in exchange for an email address, and closes itself after a timer. The
 * constructor starts the timer and loads the page. When loading finishes, OnDocumentCompleted
 * injects a script and styles, then calls page functions with the language abbreviation, six
 * localized strings and any stored email. The page calls back into the public methods through
 * ObjectForScripting, and Email and NeverShowDialog carry the outcome to the caller after closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;

namespace ASP.Nags
{
    /// <summary>
    /// The WebBrowser only accepts a COM-visible object as ObjectForScripting, and this instance is
    /// passed as that object so that page script can call its public methods.
    /// </summary>
    [ComVisible(true)]
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public class frmResultNag_One_Time : Form
    {
        /// <summary>
        /// Used here to validate email addresses and to write caught exception messages to a file.
        /// </summary>
        private ScanEngine.Utils.CUtils utils = new ScanEngine.Utils.CUtils();
        private string[] strings = new string[0];
        private ScanEngine.Utils.cTaskbar taskbar = new ScanEngine.Utils.cTaskbar();
        /// <summary>
        /// Starts as Unknown and is set in OnLoad; a position matching none of the four sides
        /// leaves Location as designed.
        /// </summary>
        private ScanEngine.Utils.cTaskbar.TaskbarPosition taskbarPosition = ScanEngine.Utils.cTaskbar.TaskbarPosition.Unknown;
        /// <summary>
        /// A System.Timers.Timer raises Elapsed on a thread-pool thread, so its handler reaches the
        /// form through CloseApp, which marshals to the UI thread.
        /// </summary>
        private System.Timers.Timer closeTimer = new System.Timers.Timer();
        private bool neverShowDialog;
        private int infectionsFound;
        private IContainer components;
        private WebBrowser webBrowser;
        /// <summary>
        /// Holds the stored address after load, the entered address when it matches the stored one
        /// or a key is granted, and is cleared when showmsg is cancelled.
        /// </summary>
        public string Email { get; set; } = string.Empty;
        public bool NeverShowDialog
        {
            get { return neverShowDialog; }
            set { neverShowDialog = value; }
        }
        public frmResultNag_One_Time(int nInfectionsFound)
        {
            QSWFnGOjBFrQjiIExa6l.wNX6XROjAHZToBA2Y9Ch.UPbOgXZSkUw();
            InitializeComponent();
            // 10*6*10000.0 = 600,000 ms, so the popup closes itself after ten minutes unless it is
            // closed sooner.
            closeTimer.Interval = 10*6*10000.0;
            closeTimer.Elapsed += OnCloseTimerElapsed;
            closeTimer.Start();
            webBrowser.AllowWebBrowserDrop = false;
            webBrowser.IsWebBrowserContextMenuEnabled = true;
            webBrowser.WebBrowserShortcutsEnabled = false;
            webBrowser.ObjectForScripting = this;
            webBrowser.ScriptErrorsSuppressed = ScanEngine.cGlobal.SuppressScriptErrors;
            // The handler is attached before DocumentText is assigned, so the DocumentCompleted
            // raised by this load is not missed.
            webBrowser.DocumentCompleted += OnDocumentCompleted;
            webBrowser.DocumentText = ASP.Properties.Resources.Dlg_NAG_REMINDER_OFFER_ONE_TIME;
            neverShowDialog = false;
            Email = string.Empty;
            infectionsFound = nInfectionsFound;
            // Raised in the constructor, so the shown event is reported once per instance created,
            // with the one-time offer button type and an empty second argument.
            Program.MainForm.FireEventTrackingPixelInThread(StringDecoder.Decode(1011811099 ^ 1012637901), new object[2]
                {
                    ScanEngine.Core.cEnums.eUTM_BTN_TYPE.TRAIL_NAG_OFFER_SHOWN_ONE_TIME_KEY_fifteen.ToString(),
                    string.Empty
                });
        }
        /// <summary>
        /// Needs a finished DOM: the script and styles are injected first, then the page functions
        /// receive the language, the strings and the email, in that order.
        /// </summary>
        private void OnDocumentCompleted(object d, WebBrowserDocumentCompletedEventArgs e)
        {
            InjectScriptAndStyles();
            webBrowser.Document.InvokeScript(StringDecoder.Decode(-721732112 ^ -722494028), new object[] {ScanEngine.cGlobal.oScanSettings.CurrentLangSettings.NameAbbv});
            // GetStrings returns a string array that becomes the argument array itself, so each of
            // the six strings arrives as a separate script argument.
            webBrowser.Document.InvokeScript(StringDecoder.Decode(unchecked(-394994952 + 234105553) ^ -159643841), GetStrings());
            // Only a registry flag of exactly 1 prefills the address. Email is then overwritten
            // with the trimmed stored value even when that value is empty.
            if (ScanEngine.cGlobal.oRegistrySettings.IsServerInformedForFreeCleaning == 1)
            {
                string g = string.Empty;
                g = ScanEngine.cGlobal.oRegistrySettings.GetFreeEmailAddress().Trim();
                Email = g;
                // An address that is empty after Trim is not sent to the page.
                if (!string.IsNullOrEmpty(g))
                {
                    webBrowser.Document.InvokeScript(StringDecoder.Decode(unchecked(-(343762099)) ^ -342397315), new object[] {g});
                }
            }
        }
        private void InjectScriptAndStyles()
        {
            _ = webBrowser.Document.GetElementsByTagName(StringDecoder.Decode(-1742265733 ^ -309494344 ^ 1975435303))[0];
            webBrowser.Document.CreateElement(StringDecoder.Decode(1409457621 << 6 ^ 11791024));
            // When the page has an element with this id, its script text is replaced with the
            // DisableSelection resource. A missing element skips only that step, and the RCP
            // stylesheet is still added.
            HtmlElement d = webBrowser.Document.GetElementById(StringDecoder.Decode(823446777 ^ 822111481));
            if (d != null)
            {
                ((IfacesEnumsStructsClasses.IHTMLScriptElement) d.DomElement).text = ASP.Properties.Resources.DisableSelection;
            }
            ((IfacesEnumsStructsClasses.IHTMLStyleSheet) ((IfacesEnumsStructsClasses.IHTMLDocument2) webBrowser.Document.DomDocument).createStyleSheet(string.Empty, 0)).cssText = ASP.Properties.Resources.RCP;
        }
        public string[] GetStrings()
        {
            // The six strings are loaded by key in a fixed order that the receiving page function
            // reads by position, so reordering them changes what the page shows where.
            return new List<string>
                {
                    ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(1678354426 ^ 1679577608)),
                    ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(745040659 ^ 746429709)),
                    ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(1048714540 << 4 ^ -399235848)),
                    ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(-410084309 ^ -409245107)),
                    ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(2016477902 ^ -547169534 ^ -1488571418)),
                    ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(-1883532264 ^ -1884390030))
                }.ToArray();
        }
        private void OnCloseTimerElapsed(object d, System.Timers.ElapsedEventArgs e)
        {
            // Stopping first keeps the auto-resetting timer from raising Elapsed again while the
            // close is pending.
            closeTimer.Stop();
            CloseApp();
        }
        /// <summary>
        /// Off the UI thread it re-invokes itself synchronously through Invoke and returns, so
        /// Close runs only on the UI thread. Any exception is logged with the form name and
        /// message.
        /// </summary>
        public void CloseApp()
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker(CloseApp));
                    return;
                }
                Close();
            }
            catch (Exception d)
            {
                utils.WriteToFile(string.Format(StringDecoder.Decode(288604127 ^ 287724943), Name,
                    d.Message));
            }
        }
        /// <summary>
        /// Called from page script when the checkbox changes; the caller reads the result through
        /// NeverShowDialog.
        /// </summary>
        public void chkDontAskAgain(bool ischecked)
        {
            neverShowDialog = ischecked;
        }
        public void GetFreeKey()
        {
            try
            {
                string d = string.Empty;
                // Convert.ToString turns a null attribute into an empty string. A missing element
                // throws here, and the catch below logs it.
                string e =
                    Convert.ToString(
                        webBrowser.Document.GetElementById(StringDecoder.Decode(851971016 ^ 853409090))
                            .GetAttribute(
                                StringDecoder.Decode(1011811099 ^ 1012594055))).Trim();
                // Input equal to the localized placeholder text counts as empty.
                if (e == ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(unchecked(-999323517 + -680788371) ^ -1680969528)))
                {
                    e = string.Empty;
                }
                if (string.IsNullOrEmpty(e))
                {
                    MessageBoxEx.Show(this,
                        ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(-519730429 << 5 ^ 547657418)),
                        ScanEngine.cGlobal.GetProductNameFromDesc(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                if (!utils.IsEmailAddressValid(e))
                {
                    MessageBoxEx.Show(this,
                        ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(1988696879 ^ 1989996025)),
                        ScanEngine.cGlobal.GetProductNameFromDesc(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                if (ScanEngine.cGlobal.oRegistrySettings.IsServerInformedForFreeCleaning == 1 &&
                    string.Compare(ScanEngine.cGlobal.oRegistrySettings.GetFreeEmailAddress().Trim(), e, true) == 0)
                {
                    Email = e;
                    this.UIThread(CloseAfterKnownEmail);
                    return;
                }
                bool g = false;
                // RequestKey returns true when a key is granted and fills d with a message and g
                // with a flag through ref. On failure the form stays open and d is shown.
                if (FreeTrail.FreeAppTrialProtection.RequestKey(e, ref d, ref g))
                {
                    Email = e;
                    this.UIThread(CloseAfterKeyReceived);
                    return;
                }
                // When g is set, d is shown as a Yes/No question, and Yes calls BuyNow with an
                // empty argument.
                if (g)
                {
                    if (MessageBoxEx.Show(this, d, ScanEngine.cGlobal.GetProductNameFromDesc(), MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        ScanEngine.cGlobal.BuyNow(string.Empty);
                    }
                    return;
                }
                MessageBoxEx.Show(this, d, ScanEngine.cGlobal.GetProductNameFromDesc(), MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
            }
            catch (Exception m)
            {
                utils.WriteToFile(string.Format(StringDecoder.Decode(unchecked(1286565217 - -693399553) ^ 1981164142),
                    Name, m.Message));
            }
        }
        /// <summary>
        /// Called from page script. It reports the close event and then closes on the UI thread.
        /// </summary>
        public void CloseFrm()
        {
            Program.MainForm.FireEventTrackingPixelInThread(StringDecoder.Decode(-721732112 ^ -722493914), new object[2]
                {
                    ScanEngine.Core.cEnums.eUTM_BTN_TYPE.TRAIL_NAG_OFFER_CLOSE_fifteen.ToString(),
                    string.Empty
                });
            this.UIThread(CloseOnRequest);
        }
        /// <summary>
        /// Places the form against the taskbar. With a top taskbar of 1920x40 and a 400-wide form:
        /// (1920-400, 40) = (1520, 40). With a bottom taskbar at Y=1040 and height 40, the height
        /// is forced to 300 and y = 1040+40-300-40 = 740. With a right taskbar at X=1860, width 60
        /// and height 1080: x = 1860+60-400-60 = 1460 and y = 1080-300 = 780. With a left taskbar,
        /// x is the taskbar width.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                Refresh();
                Invalidate();
                int d = 0;
                taskbarPosition = taskbar.Position;
                if (taskbarPosition == ScanEngine.Utils.cTaskbar.TaskbarPosition.Bottom ||
                    taskbarPosition == ScanEngine.Utils.cTaskbar.TaskbarPosition.Top)
                {
                    d = taskbar.Bounds.Height;
                    if (taskbarPosition == ScanEngine.Utils.cTaskbar.TaskbarPosition.Top)
                    {
                        Location = new Point(taskbar.Bounds.Width - Width, d);
                    }
                    else
                    {
                        Height = 300;
                        Location =
                            new Point(taskbar.Bounds.Width - Width,
                                taskbar.Bounds.Y + taskbar.Bounds.Height - Height - d);
                    }
                }
                else if (taskbarPosition == ScanEngine.Utils.cTaskbar.TaskbarPosition.Left ||
                         taskbarPosition == ScanEngine.Utils.cTaskbar.TaskbarPosition.Right)
                {
                    d = taskbar.Bounds.Width;
                    if (taskbarPosition == ScanEngine.Utils.cTaskbar.TaskbarPosition.Right)
                    {
                        Location =
                            new Point(taskbar.Bounds.X + taskbar.Bounds.Width - Width - d,
                                taskbar.Bounds.Height - Height);
                    }
                    else
                    {
                        Location = new Point(d, taskbar.Bounds.Height - Height);
                    }
                }
                Hide();
                FormBorderStyle = FormBorderStyle.None;
                TopMost = true;
                Invalidate();
                Refresh();
                base.OnLoad(e);
                Invalidate();
                Refresh();
            }
            catch (Exception m)
            {
                // Unlike the other handlers, this one logs the full exception text rather than
                // only the message.
                utils.WriteToFile(string.Format(
                    StringDecoder.Decode(25756063 ^ 1130769025 ^ 1123729926), Name,
                    m.ToString()));
            }
        }
        /// <summary>
        /// OK clears RhGq02WSH8 and closes, keeping Email. Cancel clears Email and sets
        /// DialogResult to Yes before closing, so a ShowDialog caller sees Yes with no address.
        /// </summary>
        public void showmsg()
        {
            if (MessageBoxEx.Show(this,
                    ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(-91065474 ^ -91781410)), ScanEngine.cGlobal.GetProductNameFromDesc(), MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
            {
                ScanEngine.cGlobal.RhGq02WSH8 = false;
                this.UIThread(CloseAfterConfirm);
                return;
            }
            Email = string.Empty;
            DialogResult = DialogResult.Yes;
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
        /// <summary>
        /// The browser fills the 400x300 client area with scroll bars off, and the form has no
        /// border and no taskbar button.
        /// </summary>
        private void InitializeComponent()
        {
            webBrowser = new WebBrowser();
            SuspendLayout();
            webBrowser.Dock = DockStyle.Fill;
            webBrowser.Location = new Point(0, 0);
            webBrowser.MinimumSize = new Size(20, 20);
            webBrowser.Name = StringDecoder.Decode(203255504 ^ 251365870 ^ 49483252);
            webBrowser.ScrollBarsEnabled = false;
            webBrowser.Size = new Size(400, 300);
            webBrowser.TabIndex = 0;
            // 
            // frmResultNag_One_Time
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            ClientSize = new Size(400, 300);
            Controls.Add(webBrowser);
            FormBorderStyle = FormBorderStyle.None;
            Name = StringDecoder.Decode(350728350 >> 2 ^ 87027567);
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = StringDecoder.Decode(-1977774132 ^ -1978954620);
            ResumeLayout(false);
        }
        /// <summary>
        /// Each of these four wrappers only calls Close. Each is handed to UIThread from a
        /// different exit path: the stored address, a granted key, the page's close request or the
        /// confirmation.
        /// </summary>
        private void CloseAfterKnownEmail()
        {
            Close();
        }
        private void CloseAfterKeyReceived()
        {
            Close();
        }
        private void CloseOnRequest()
        {
            Close();
        }
        private void CloseAfterConfirm()
        {
            Close();
        }
    }
}
