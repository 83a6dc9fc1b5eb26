/*
 * Shows a one-time exit offer page in a borderless embedded browser and lets the user request a
 * free key by email. The constructor wires the handlers, starts the asynchronous page load and
 * fires a tracking event. Once loading finishes, DocumentCompleted injects a script and a
 * stylesheet and calls page functions in a fixed order. The page then calls back into GetFreeKey,
 * showmsg, frmClose or MainClose. The email field is the state the caller sees afterward: it is
 * prefilled from the registry, set when a key is requested or the address is already known, and
 * cleared on Cancel in showmsg.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using ASP.Nags;
using ScanEngine;

namespace ASP.Nags
{
    /// <summary>
    /// Exposed to COM so the page script can call GetFreeKey, showmsg, frmClose and MainClose.
    /// </summary>
    [ComVisible(true)]
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public class frmBeforeClose_OME_TIME : Form
    {
        /// <summary>
        /// Every catch block in the class logs through this and swallows the exception, so no
        /// failure here escapes to the caller.
        /// </summary>
        private ScanEngine.Utils.CUtils utils;

        /// <summary>
        /// foundItems and maxDamageLevel stay zero until GetStrings reads the last scan log;
        /// DocumentCompleted passes both to the page right after that.
        /// </summary>
        private int foundItems;

        private int maxDamageLevel;

        private string lastScanDate;

        private int lastScanState;

        /// <summary>
        /// Empty means no key request is pending; the Email property exposes this value to the code
        /// that opened the dialog.
        /// </summary>
        private string email;

        private IContainer components;

        private WebBrowser webBrowser;

        /// <summary>
        /// Meant to be read after the dialog closes; the setter stores the value as given, with no
        /// trimming or validation.
        /// </summary>
        public string Email
        {
            get
            {
                return email;
            }
            set
            {
                email = value;
            }
        }

        public frmBeforeClose_OME_TIME()
        {
            QSWFnGOjBFrQjiIExa6l.wNX6XROjAHZToBA2Y9Ch.UPbOgXZSkUw();
            utils = new ScanEngine.Utils.CUtils();
            lastScanDate = string.Empty;
            email = string.Empty;
            InitializeComponent();
            webBrowser.AllowWebBrowserDrop = false;
            // InitializeComponent in this class never sets this property, so this line decides
            // that the context menu is enabled.
            webBrowser.IsWebBrowserContextMenuEnabled = true;
            webBrowser.WebBrowserShortcutsEnabled = false;
            // The page's script calls into this form only because the class is ComVisible, so
            // renaming a public method breaks the matching page button.
            webBrowser.ObjectForScripting = this;
            webBrowser.ScriptErrorsSuppressed = ScanEngine.cGlobal.SuppressScriptErrors;
            webBrowser.DocumentCompleted += WebBrowser_DocumentCompleted;
            // The load is asynchronous, so nothing may touch the Document until DocumentCompleted
            // fires.
            webBrowser.DocumentText = ASP.Properties.Resources.Dlg_NAG_EXIT_HTML_OFFER_ONE_TIME;
            // The event fires whenever the form is constructed, even if it is never shown.
            ScanEngine.Core.cEnums.eUTM_BTN_TYPE umtBtnType = ScanEngine.Core.cEnums.eUTM_BTN_TYPE.TRAIL_EXIT_OFFER_SHOWN_ONE_TIME_KEY_fifteen;
            Program.MainForm.FireEventTrackingPixelInThread(StringDecoder.Decode(unchecked(898870951 - 260848809) ^ 638833192), new object[]
            {
                umtBtnType.ToString(),
                string.Empty
            });
        }

        private void WebBrowser_DocumentCompleted(object d, WebBrowserDocumentCompletedEventArgs e)
        {
            try
            {
                InjectPageResources();
                // The language abbreviation goes to the page before any translated strings.
                webBrowser.Document.InvokeScript(StringDecoder.Decode(unchecked(-1190038496 + 1983110723) ^ 793899559), new object[]
                {
                    ScanEngine.cGlobal.oScanSettings.CurrentLangSettings.NameAbbv
                });
                // Must run before the next call, since GetStrings fills foundItems and
                // maxDamageLevel used there.
                webBrowser.Document.InvokeScript("CreatLanguageArrray", GetStrings());
                webBrowser.Document.InvokeScript(StringDecoder.Decode(-2108662080 << 6 ^ -1811714648), new object[]
                {
                    foundItems,
                    maxDamageLevel
                });
                // The stored address is only prefilled while the free clean has not been done;
                // after that the field stays as the page sets it.
                if (ScanEngine.cGlobal.oRegistrySettings.IsFreeCleanDone == 0)
                {
                    string freeEmailAddress = ScanEngine.cGlobal.oRegistrySettings.GetFreeEmailAddress();
                    // Trimmed so the same address compares equal later in GetFreeKey, where the
                    // typed text is also trimmed.
                    freeEmailAddress = freeEmailAddress.Trim();
                    email = freeEmailAddress;
                    // An empty stored address is not sent, so the page keeps its own placeholder
                    // in the field.
                    if (!string.IsNullOrEmpty(freeEmailAddress))
                    {
                        webBrowser.Document.InvokeScript("SetUserEmail", new object[]
                        {
                            freeEmailAddress
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                utils.WriteToFile(string.Format(StringDecoder.Decode(unchecked(-1906651211 + -890961319) ^ 1495934794), this, ex.Message));
            }
        }

        /// <summary>
        /// Called from page script. OK clears a global flag and closes the form without setting
        /// DialogResult. Cancel clears email and closes with Yes, so the exit goes on.
        /// </summary>
        public void showmsg()
        {
            try
            {
                if (MessageBoxEx.Show(this, ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(1082092156 ^ 1080729564)), cGlobal.GetProductNameFromDesc(), MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                {
                    // Set before closing so the caller, reading the Email property, acts on the
                    // confirmed state; the close is marshalled onto the UI thread.
                    cGlobal.RhGq02WSH8 = false;
                    ControlExtensions.UIThread(this, CloseAfterConfirm);
                    return;
                }
                // On Cancel the address is cleared so the caller sees no pending key request, and
                // Yes continues the exit.
                email = string.Empty;
                base.DialogResult = DialogResult.Yes;
                Close();
            }
            catch (Exception ex)
            {
                utils.WriteToFile(string.Format(StringDecoder.Decode(unchecked(1286565217 - -693399553) ^ 1981163682), this, ex.Message));
            }
        }

        /// <summary>
        /// Adds the selection script text only when the page has an element with id IFRAME, and
        /// always appends a stylesheet from resources. It must run after the load completes,
        /// because the Document is not ready before that.
        /// </summary>
        private void InjectPageResources()
        {
            _ = webBrowser.Document.GetElementsByTagName("html")[0];
            webBrowser.Document.CreateElement("SCRIPT");
            HtmlElement element = webBrowser.Document.GetElementById("IFRAME");
            if (element != null)
            {
                ((IfacesEnumsStructsClasses.IHTMLScriptElement)element.DomElement).text = ASP.Properties.Resources.DisableSelection;
            }
            ((IfacesEnumsStructsClasses.IHTMLStyleSheet)((IfacesEnumsStructsClasses.IHTMLDocument2)webBrowser.Document.DomDocument).createStyleSheet("", 0)).cssText = ASP.Properties.Resources.RCP;
        }

        /// <summary>
        /// Public, so page script can call it as well. The page reads these seven strings by
        /// position, so their order must not change. If the scan log read fails, an empty array
        /// comes back and the fields keep their old values.
        /// </summary>
        public string[] GetStrings()
        {
            List<string> list = new List<string>();
            try
            {
                ScanEngine.Core.cLastScanLogDetails cLastScanLogDetails = ScanEngine.cGlobal.oScanSettings.ShowLastScanLogDetails();
                foundItems = cLastScanLogDetails.FoundItem;
                lastScanDate = cLastScanLogDetails.LastScanDate;
                lastScanState = cLastScanLogDetails.LastScanState;
                maxDamageLevel = cLastScanLogDetails.MaxDamageLevel;
                list.Add(ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(-127240286 ^ -1337050385 ^ 1211219589)));
                list.Add(ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(-333013728 ^ -332173612)));
                list.Add(ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(1326395928 ^ 1327154852)));
                list.Add(ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(203255504 ^ 251365870 ^ 49484492)));
                list.Add(ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(1938701503 ^ 1939589793)));
                list.Add(ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(-1181498797 ^ -1182387093)));
                list.Add(ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(-470862722 ^ -470105576)));
            }
            catch (Exception ex)
            {
                utils.WriteToFile(string.Format(StringDecoder.Decode(-1743702417 ^ -1744442697), this, ex.Message));
            }
            return list.ToArray();
        }

        /// <summary>
        /// No tells the caller to keep the program open.
        /// </summary>
        public void frmClose()
        {
            base.DialogResult = DialogResult.No;
            Close();
        }

        /// <summary>
        /// Yes tells the caller to go on with the exit.
        /// </summary>
        public void MainClose()
        {
            base.DialogResult = DialogResult.Yes;
            Close();
        }

        /// <summary>
        /// Called from page script. Every validation or request failure leaves the form open so the
        /// user can fix the address and try again. Only the known-address and successful-request
        /// paths set email and close the form.
        /// </summary>
        public void GetFreeKey()
        {
            try
            {
                string message = string.Empty;
                // If the page has no element with this id, this line throws and the catch at the
                // end logs the failure, so the user sees no message.
                string text = Convert.ToString(webBrowser.Document.GetElementById("EmailID_INPUT").GetAttribute("value"));
                text = text.Trim();
                // Text equal to the localized placeholder counts as no input.
                if (text == ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(1422572412 ^ 1423920452)))
                {
                    text = string.Empty;
                }
                // The placeholder and whitespace-only input both reach this branch after trimming.
                if (string.IsNullOrEmpty(text))
                {
                    MessageBoxEx.Show(this, ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(671882308 ^ 672787182)), cGlobal.GetProductNameFromDesc(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                // Format is checked before the server-side check below, so malformed text never
                // reaches RequestKey.
                if (!utils.IsEmailAddressValid(text))
                {
                    MessageBoxEx.Show(this, ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(-410084309 ^ -409244931)), cGlobal.GetProductNameFromDesc(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                // A case-insensitive match with the address the server already knows closes
                // without a second request.
                if (ScanEngine.cGlobal.oRegistrySettings.IsServerInformedForFreeCleaning == 1 && string.Compare(cGlobal.oRegistrySettings.GetFreeEmailAddress().Trim(), text, true) == 0)
                {
                    email = text;
                    ControlExtensions.UIThread(this, CloseAfterExistingKey);
                    return;
                }
                // Starts false, so the plain OK notice is shown unless RequestKey asks for the
                // purchase prompt.
                bool offerPurchase = false;
                // RequestKey fills message and offerPurchase; on failure offerPurchase picks a
                // Yes/No purchase prompt over a plain notice.
                if (ASP.FreeTrail.FreeAppTrialProtection.RequestKey(text, ref message, ref offerPurchase))
                {
                    // Email is set only on success or a known address, so the caller can tell a
                    // requested key from a plain close.
                    email = text;
                    ControlExtensions.UIThread(this, CloseAfterKeyRequested);
                    return;
                }
                if (offerPurchase)
                {
                    if (MessageBoxEx.Show(this, message, cGlobal.GetProductNameFromDesc(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // The purchase flow starts while the dialog stays open, and email stays
                        // unchanged.
                        cGlobal.BuyNow(string.Empty);
                    }
                }
                else
                {
                    MessageBoxEx.Show(this, message, cGlobal.GetProductNameFromDesc(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception ex)
            {
                // Logged with the form Name, not the form itself as in the other handlers.
                utils.WriteToFile(string.Format(StringDecoder.Decode(-1057532355 ^ -1058889423), Name, ex.Message));
            }
        }

        /// <summary>
        /// Disposes only the designer components container; the base form disposes child controls
        /// such as the browser.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Fixed 475 by 332 client area with no border, centered on the parent and hidden from the
        /// taskbar. The browser fills it without scroll bars, so the page must fit that size.
        /// </summary>
        private void InitializeComponent()
        {
            webBrowser = new WebBrowser();
            SuspendLayout();
            webBrowser.Dock = DockStyle.Fill;
            webBrowser.Location = new Point(0, 0);
            webBrowser.MinimumSize = new Size(20, 20);
            webBrowser.Name = "BROWSER";
            webBrowser.ScrollBarsEnabled = false;
            webBrowser.Size = new Size(475, 332);
            webBrowser.TabIndex = 0;
            base.AutoScaleMode = AutoScaleMode.None;
            base.BackColor = Color.White;
            base.ClientSize = new Size(475, 332);
            Controls.Add(webBrowser);
            base.FormBorderStyle = FormBorderStyle.None;
            base.Name = "FORM1";
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            Text = "FORM";
            ResumeLayout(false);
        }

        /// <summary>
        /// Separate close methods keep each path distinct for UIThread marshalling; each only
        /// closes the form.
        /// </summary>
        private void CloseAfterConfirm()
        {
            Close();
        }

        private void CloseAfterExistingKey()
        {
            Close();
        }

        private void CloseAfterKeyRequested()
        {
            Close();
        }
    }
}
