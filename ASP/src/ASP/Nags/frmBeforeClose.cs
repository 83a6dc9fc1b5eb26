/*
 * Shows a borderless exit-offer page in a WebBrowser and fires a tracking event each time the form
 * is constructed. When the page finishes loading, GetStrings reads the last scan log and returns
 * 21 localized strings. As a side effect it sets foundItem and iMaxDamageLevel, which the handler
 * then sends to the page, so GetStrings must run first. Failures in the load handler and in
 * GetStrings are written to a file through CUtils. Page script closes the form with No through
 * frmClose or Yes through MainClose, and can open a purchase page through BuyNow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;
using System.Diagnostics;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using IfacesEnumsStructsClasses;
using ScanEngine;
using ScanEngine.Utils;
using ScanEngine.Core;
using ASP.Properties;

using ASP;

namespace ASP.Nags
{
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust"), ComVisible(true)]
    public partial class frmBeforeClose : Form
    {
        #region Constructor
        
        public frmBeforeClose()
        {
            QSWFnGOjBFrQjiIExa6l.wNX6XROjAHZToBA2Y9Ch.UPbOgXZSkUw();

            // Created before the page load begins, so both catch blocks have a logger when
            // DocumentCompleted runs.
            oUtilsMain = new CUtils();
            LastScanDate = String.Empty;
            InitializeComponent();
            browserMain.AllowWebBrowserDrop = false;
            browserMain.IsWebBrowserContextMenuEnabled = true;
            browserMain.WebBrowserShortcutsEnabled = false;
            browserMain.ObjectForScripting = this;
            browserMain.ScriptErrorsSuppressed = cGlobal.gDisableScriptErrors;
            browserMain.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(browserMain_DocumentCompleted);
            browserMain.DocumentText = Resources.Dlg_NAG_EXIT_HTML_OFFER;
            // Runs in the constructor, so the event fires once per instance, even if the form is
            // never shown.
            Program.MainForm.FireEventTrackingPixelInThread("nouu", new object[] { cEnums.eUTM_BTN_TYPE.TRAIL_EXIT_OFFER_SHOWN_fifteen.ToString(), String.Empty });
        }
        #endregion

        #region Setters & Getters

        /// <summary>
        /// Hold 0 and an empty string until GetStrings copies in the last scan log values.
        /// </summary>
        int foundItem = 0;
        int iMaxDamageLevel = 0;
        string LastScanDate = string.Empty;
        int iLastScanState = 0;
        CUtils oUtilsMain;

        #endregion

        #region WebBrowser Logic

        private void browserMain_DocumentCompleted(object d, WebBrowserDocumentCompletedEventArgs e)
        {
            // Any exception is logged with the form's ToString and the message, and the page is
            // left only partly initialized.
            try
            {
                doDisableBrowserProperties();
                browserMain.Document.InvokeScript("f1", new object[] { cGlobal.oScanSettings.CurrentLangSettings.NameAbbv });
                // This call also refreshes foundItem and iMaxDamageLevel, which the next line
                // sends. Swapping the two calls would send the previous values, which are 0 and 0
                // on the first load.
                browserMain.Document.InvokeScript("f2", (string[])GetStrings());
                browserMain.Document.InvokeScript("f3", new object[] { foundItem, iMaxDamageLevel });
            }
            catch (Exception ex)
            {
                oUtilsMain.WriteToFile(String.Format("{0} - doDocumentCompleted -> {1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Works the same way as in the clean nag form: it fills the "disableselection" script when
        /// present and always adds the Resources.RCP stylesheet.
        /// </summary>
        private void doDisableBrowserProperties()
        {
            HtmlElementCollection elems = browserMain.Document.GetElementsByTagName("HEAD");
            HtmlElement heyScriptTag = elems[0];
            HtmlElement scriptEl = browserMain.Document.CreateElement("SCRIPT");
            HtmlElement element = browserMain.Document.GetElementById("disableselection");
            if (element != null) ((IHTMLScriptElement)element.DomElement).text = Resources.DisableSelection;
            ((IHTMLStyleSheet)((IHTMLDocument2)browserMain.Document.DomDocument).createStyleSheet("", 0)).cssText = Resources.RCP;
        }

        #endregion

        #region Get Strings

        /// <summary>
        /// If anything throws, the entries added so far are returned, possibly none, so the page
        /// then receives fewer than 21 arguments.
        /// </summary>
        public string[] GetStrings()
        {
            List<string> list = new List<string>();
            try
            {
                cLastScanLogDetails objScanDetails = cGlobal.oScanSettings.ShowLastScanLogDetails();
                foundItem = objScanDetails.FoundItem;
                LastScanDate = objScanDetails.LastScanDate;
                iLastScanState = objScanDetails.LastScanState;
                iMaxDamageLevel = objScanDetails.MaxDamageLevel;
                list.Add(cResourceManager.LoadString("686"));                                                    //0
                list.Add(cResourceManager.LoadString("591"));                                                    //1
                // Inserts the found-item count into the "721" template; with foundItem 3, a {0}
                // placeholder becomes "3".
                list.Add(String.Format(cResourceManager.LoadString("721"), foundItem));                         //2 
                list.Add(cResourceManager.LoadString("202"));                                                    //3
                list.Add(cResourceManager.LoadString("241"));                                                    //4
                list.Add(cResourceManager.LoadString("893"));                                                    //5
                list.Add(cResourceManager.LoadString("747"));                                                    //6
                list.Add(cResourceManager.LoadString("320"));                                                    //7
                list.Add(cResourceManager.LoadString("787"));                                                    //8
                list.Add(cResourceManager.LoadString("788"));                                                    //9
                list.Add(cResourceManager.LoadString("970"));                                                    //10
                list.Add(cResourceManager.LoadString("513"));                                                    //11
                list.Add(cResourceManager.LoadString("960"));                                                    //12
                list.Add(cResourceManager.LoadString("698"));                                                    //13
                list.Add(cResourceManager.LoadString("218"));                                                    //14
                list.Add(cResourceManager.LoadString("663"));                                                    //15
                list.Add(cResourceManager.LoadString("043"));                                                    //16
                list.Add(cResourceManager.LoadString("094"));                                                    //17
                list.Add(cResourceManager.LoadString("923"));                                                    //18
                list.Add(cResourceManager.LoadString("048"));                                                    //19
                list.Add(cResourceManager.LoadString("050"));                                                    //20
            }
            catch (Exception ex)
            {
                oUtilsMain.WriteToFile(String.Format("{0} - frmBeforeClose -> {1}", this, ex.Message));
            }
            return list.ToArray();
        }
        #endregion

        #region Current form Related

        /// <summary>
        /// Fires the tracking event first. A non-empty strPageUrl is opened through Process.Start
        /// with the tracking URL built from it; otherwise a message box is shown. In both cases the
        /// form stays open.
        /// </summary>
        public void BuyNow()
        {
            Program.MainForm.FireEventTrackingPixelInThread("gemt", new object[] { cEnums.eUTM_BTN_TYPE.TRAIL_NAG_OFFER_CLEAN_EXITNAG_fifteen.ToString(), String.Empty });
            if (!string.IsNullOrEmpty(cGlobal.strPageUrl))
            {
                Process.Start(cGlobal.BuildUrlTracking(cGlobal.strPageUrl, false));
            }
            else
            {
                MessageBox.Show("gemzucwyimwekbcemswt09661-18");
            }
        }

        /// <summary>
        /// Returns No, while MainClose returns Yes, so the caller can tell which of the two ways
        /// the page closed.
        /// </summary>
        public void frmClose()
        {
            DialogResult = DialogResult.No;
            Close();
        }

        public void MainClose()
        {
            DialogResult = DialogResult.Yes;
            Close();
        }
        #endregion
    }
}
