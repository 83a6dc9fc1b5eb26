/*
 * Shows a borderless exit prompt that renders a bundled HTML page in an embedded browser and lets
 * that page's script drive the dialog. After the document loads, the form sends the page a
 * language code, a list of localized strings and two figures from the last scan log. The page
 * calls back into the public methods through the scripting object to record a buy-now click or to
 * close with a Yes or No result. A tracking event is fired once on construction and again on each
 * buy-now click.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using ASP.Nags;

namespace ASP.Nags
{
    /// <summary>
    /// COM visibility is needed because the form itself is handed to the browser as its scripting
    /// object, so page script can reach its public methods.
    /// </summary>
    [ComVisible(true)]
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public class frmBeforeCloseThreeTime : Form
    {
        private ScanEngine.Utils.CUtils utils;

        /// <summary>
        /// Found-item count and highest damage level from the last scan log. Both stay zero until
        /// GetStrings runs.
        /// </summary>
        private int foundItems;

        private int maxDamageLevel;

        private string lastScanDate;

        private int lastScanState;

        private IContainer components;

        private WebBrowser webBrowser;

        public frmBeforeCloseThreeTime()
        {
            QSWFnGOjBFrQjiIExa6l.wNX6XROjAHZToBA2Y9Ch.UPbOgXZSkUw();
            utils = new ScanEngine.Utils.CUtils();
            lastScanDate = string.Empty;
            InitializeComponent();
            // This runs after InitializeComponent, so the context-menu setting here overrides the
            // false set there.
            webBrowser.AllowWebBrowserDrop = false;
            webBrowser.IsWebBrowserContextMenuEnabled = true;
            webBrowser.WebBrowserShortcutsEnabled = false;
            webBrowser.ObjectForScripting = this;
            webBrowser.ScriptErrorsSuppressed = ScanEngine.cGlobal.SuppressScriptErrors;
            webBrowser.DocumentCompleted += WebBrowser_DocumentCompleted;
            // Setting the document text starts loading the page. DocumentCompleted is subscribed
            // on the line before so the load cannot be missed.
            webBrowser.DocumentText = ASP.Properties.Resources.Dlg_NAG_EXIT_HTML;
            // Records the dialog being shown, tagged with the three-time exit button type and an
            // empty second value.
            Program.MainForm.FireEventTrackingPixelInThread(StringDecoder.Decode(1068389989 ^ 1069217203), new object[]
            {
                ScanEngine.Core.cEnums.eUTM_BTN_TYPE.EXIT_CLICK_THREE_TIME.ToString(),
                string.Empty
            });
        }

        /// <summary>
        /// Feeds the loaded page in a fixed order: language abbreviation, then the strings, then
        /// the scan figures. Any failure is written to the log file instead of surfacing.
        /// </summary>
        private void WebBrowser_DocumentCompleted(object d, WebBrowserDocumentCompletedEventArgs e)
        {
            try
            {
                InjectPageResources();
                webBrowser.Document.InvokeScript(StringDecoder.Decode(-1428534436 >> 4 ^ -88537871), new object[]
                {
                    ScanEngine.cGlobal.oScanSettings.CurrentLangSettings.NameAbbv
                });
                // GetStrings returns a string array, so each string arrives as a separate
                // positional script argument. It also refreshes the scan fields, which is why this
                // call must stay before the next one; otherwise the page would receive the zero
                // defaults.
                webBrowser.Document.InvokeScript(StringDecoder.Decode(-2108662080 << 6 ^ -1811762442), GetStrings());
                webBrowser.Document.InvokeScript(StringDecoder.Decode(-1096277310 ^ -1094910102), new object[]
                {
                    foundItems,
                    maxDamageLevel
                });
            }
            catch (Exception ex)
            {
                utils.WriteToFile(string.Format(StringDecoder.Decode(~-1733767837 ^ 1732428228), this, ex.Message));
            }
        }

        /// <summary>
        /// Changes the live DOM through its COM interfaces.
        /// </summary>
        private void InjectPageResources()
        {
            _ = webBrowser.Document.GetElementsByTagName(StringDecoder.Decode(unchecked(-502446338 - 1737064397) ^ 2056739029))[0];
            webBrowser.Document.CreateElement("SCRIPT");
            HtmlElement element = webBrowser.Document.GetElementById("IFRAME");
            // When an element with this id exists, its script text is replaced with the
            // DisableSelection resource.
            if (element != null)
            {
                ((IfacesEnumsStructsClasses.IHTMLScriptElement)element.DomElement).text = ASP.Properties.Resources.DisableSelection;
            }
            ((IfacesEnumsStructsClasses.IHTMLStyleSheet)((IfacesEnumsStructsClasses.IHTMLDocument2)webBrowser.Document.DomDocument).createStyleSheet("", 0)).cssText = ASP.Properties.Resources.RCP;
        }

        /// <summary>
        /// Reads the last scan log into the fields, then collects localized strings in an order the
        /// page relies on by position. If an exception is thrown partway, the exception is logged
        /// and the strings gathered so far are still returned, so the array can be shorter than
        /// usual.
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
                list.Add(ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(unchecked(-(-862367083)) ^ 863198883)));
                list.Add(ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(~1022415640 ^ -1021649133)));
                list.Add(ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(-2107601279 ^ -175004723 ^ 2011442882)));
                // Picks one of two resource keys by count. One found item takes the first key,
                // while 0 or 5 take the second.
                list.Add(foundItems == 1 ? ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(2103547359 ^ 2104792681)) : ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(-1080047736 ^ -1081424854)));
                list.Add(ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(-910790415 ^ -912086203)));
                list.Add(ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(unchecked(-999323517 + -680788371) ^ -1680964128)));
                list.Add(ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(-1572039277 ^ -1571187019)));
                list.Add(ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(33758317 ^ -1555286518 ^ -1587926693)));
                list.Add(ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(-1678505463 ^ -1679688171)));
                list.Add(ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(1678354426 ^ 1679578046)));
                list.Add(ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(498108291 >> 5 ^ 16281680)));
                list.Add(ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(-1073021280 ^ -1071707596)));
                list.Add(ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(288604127 ^ 287794821)));
                list.Add(ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(-127240286 ^ -1337050385 ^ 1211143229)));
                list.Add(ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(1814829144 ^ 1815658974)));
                list.Add(ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(738548383 ^ 739268945)));
                list.Add(ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(-79101228 ^ -77793688)));
                list.Add(ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(-1742265733 ^ -309494344 ^ 1975475133)));
                list.Add(ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(2118858703 ^ 2120102743)));
                list.Add(ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(738548383 ^ 739270369)));
                list.Add(ScanEngine.Core.cResourceManager.LoadString(StringDecoder.Decode(unchecked(-1550998325 + 1994799788) ^ 442948591)));
            }
            catch (Exception ex)
            {
                utils.WriteToFile(string.Format(StringDecoder.Decode(328398774 ^ 327560046), this, ex.Message));
            }
            return list.ToArray();
        }

        /// <summary>
        /// Called from page script. It logs a tracking event with the three-time exit button type,
        /// then starts the purchase flow with an empty argument.
        /// </summary>
        public void BuyNow()
        {
            ScanEngine.Core.cEnums.eUTM_BTN_TYPE umtBtnType = ScanEngine.Core.cEnums.eUTM_BTN_TYPE.EXIT_CLICK_THREE_TIME;
            Program.MainForm.FireEventTrackingPixelInThread(StringDecoder.Decode(-1678505463 ^ -1679775265), new object[]
            {
                umtBtnType.ToString(),
                string.Empty
            });
            ScanEngine.cGlobal.BuyNow(string.Empty);
        }

        /// <summary>
        /// Closes the dialog with a No result. MainClose uses Yes, so the caller can tell the two
        /// page actions apart.
        /// </summary>
        public void frmClose()
        {
            base.DialogResult = DialogResult.No;
            Close();
        }

        public void MainClose()
        {
            base.DialogResult = DialogResult.Yes;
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
        /// Builds a fixed 475×332 form with no border, icon or taskbar entry, centered on its
        /// parent. The browser fills the form with scroll bars off.
        /// </summary>
        private void InitializeComponent()
        {
            webBrowser = new WebBrowser();
            SuspendLayout();
            webBrowser.Dock = DockStyle.Fill;
            webBrowser.IsWebBrowserContextMenuEnabled = false;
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
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            Text = "FORM";
            ResumeLayout(false);
        }
    }
}
