/*
 * Hosts an embedded HTML page that shows the last scan's status and starts scans. The constructor
 * loads the page, and its DocumentCompleted handler injects script and styles and then pushes the
 * language and last-scan strings into the page through InvokeScript. Because ObjectForScripting is
 * this control, page script can call the public methods back (GetStrings, DateInStringFormat,
 * LoadBaseScanner, CleanSpywares and others). Most of those callbacks cast Parent to frmMain, so
 * the control only works once it is placed directly on that form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Security.Permissions;
using System.Windows.Forms;
using IfacesEnumsStructsClasses;
using ScanEngine;
using ScanEngine.Core;
using ScanEngine.Utils;

namespace ASP.UserControls
{
    /// <summary>
    /// ComVisible is required because the WebBrowser rejects an ObjectForScripting whose class is
    /// not visible to COM.
    /// </summary>
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class ucScanStatus : UserControl
    {
        /// <summary>
        /// DateInStringFormat writes this value into mLastScanState when a date is missing or falls
        /// outside the 0 to 30 day window.
        /// </summary>
        private const int LASTSTATE_ERROR = 0; //not scanned or more than 24 hours ago
        /// <summary>
        /// GetStrings sets this from the last scan log and sends it to the page as the first
        /// string; DateInStringFormat may later overwrite it with LASTSTATE_ERROR.
        /// </summary>
        private int mLastScanState;
        private CUtils mErrorLogger;
        private IContainer components;
        private WebBrowser webLastScanInfo;

        public ucScanStatus()
        {
            mErrorLogger = new CUtils();
            InitializeComponent();
            webLastScanInfo.AllowWebBrowserDrop = false;
            webLastScanInfo.IsWebBrowserContextMenuEnabled = true;
            webLastScanInfo.WebBrowserShortcutsEnabled = false;
            // Set before DocumentText is assigned, so page script can reach this object as soon as
            // the page loads.
            webLastScanInfo.ObjectForScripting = this;
            webLastScanInfo.ScriptErrorsSuppressed = cGlobal.SuppressScriptErrors;

            // The handler is attached before DocumentText is assigned so that the completion of
            // the first load is not missed.
            webLastScanInfo.DocumentCompleted += webLastScanInfo_DocumentCompleted;
            webLastScanInfo.DocumentText = ASP.Properties.Resources.DLG_HTML_LAST_SCAN_INFO;
        }

        /// <summary>
        /// Call this only after the control has been added to frmMain; any other parent makes the
        /// cast throw, and the error is logged instead of being raised.
        /// </summary>
        public void InitControl()
        {
            try
            {
                // Key presses inside the embedded browser are forwarded to the main form's own key
                // handler.
                webLastScanInfo.PreviewKeyDown += ((frmMain)this.Parent).webMainWindow_PreviewKeyDown;
            }
            catch (Exception ex)
            {
                mErrorLogger.WriteToFile(string.Format("ucScanStatus/InitControl {0} [{1}]", this, ex.Message));
            }
        }

        /// <summary>
        /// Setup is run only after the document exists, because both steps need Document and the
        /// page's script functions.
        /// </summary>
        private void webLastScanInfo_DocumentCompleted(Object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            DisableSelection();
            LoadAllDetails();
        }

        /// <summary>
        /// Builds the argument array for the page script's LoadLastScanDetails, which receives the
        /// values by position: index 0 is the scan state, indexes 1 to 22 are the localized strings
        /// in the order below, and index 23 is the found-item count (24 values in all). Do not
        /// reorder them without changing the page.
        /// </summary>
        public string[] GetStrings()
        {
            List<string> strLastScanInfo = new List<string>();
            try
            {
                cLastScanLogDetails oLastScanDetails = cGlobal.oScanSettings.ShowLastScanLogDetails();
                this.mLastScanState = oLastScanDetails.LastScanState;
                strLastScanInfo.Add(this.mLastScanState.ToString());
                strLastScanInfo.Add(cResourceManager.LoadString("str_ScanInfo_Title"));
                strLastScanInfo.Add(cResourceManager.LoadString("str_ScanInfo_Title_Desc"));
                strLastScanInfo.Add(cResourceManager.LoadString("str_ScanInfo_Status_Label"));
                strLastScanInfo.Add(cResourceManager.LoadString("str_ScanInfo_Title_NotYetScan"));
                strLastScanInfo.Add(cResourceManager.LoadString("str_ScanInfo_Poor_health"));
                strLastScanInfo.Add(cResourceManager.LoadString("str_ScanInfo_SuspiciousBehaviors"));
                strLastScanInfo.Add(cResourceManager.LoadString("str_ScanInfo_Protected"));
                strLastScanInfo.Add(cResourceManager.LoadString("str_ScanInfo_LastScan_Label"));
                strLastScanInfo.Add(cResourceManager.LoadString("str_CompleteScan"));
                strLastScanInfo.Add(cResourceManager.LoadString("str_DeepScan"));
                strLastScanInfo.Add(cResourceManager.LoadString("str_CustomScan"));
                strLastScanInfo.Add(cResourceManager.LoadString("str_ScanInfo_Duration_Label"));
                strLastScanInfo.Add(cResourceManager.LoadString("str_ScanInfo_Files_Scanned_Label"));
                strLastScanInfo.Add(cResourceManager.LoadString("str_ScanInfo_Issues_Found_Label"));
                strLastScanInfo.Add(cResourceManager.LoadString("str_View_Details_Btn"));
                strLastScanInfo.Add(cResourceManager.LoadString("str_ScanInfo_MalwareName_Label"));
                strLastScanInfo.Add(cResourceManager.LoadString("str_CleanSpyware_Btn"));
                strLastScanInfo.Add(cResourceManager.LoadString("str_CleanSpyware_Tooltip"));
                strLastScanInfo.Add(cResourceManager.LoadString("str_LatestPatterns_Available_Text"));
                strLastScanInfo.Add(cResourceManager.LoadString("str_LatestPatterns_NotAvailable_Text"));
                strLastScanInfo.Add(cResourceManager.LoadString("str_CancelUpdate_Btn"));
                strLastScanInfo.Add(cResourceManager.LoadString("str_ScanInfo_Paused"));
                strLastScanInfo.Add(oLastScanDetails.FoundItem.ToString());
            }
            catch (Exception)
            {
                mErrorLogger.WriteToFile(string.Format("ucScanStatus/GetStrings {0}", this));
            }
            return strLastScanInfo.ToArray();
        }

        /// <summary>
        /// Turns a date string into a relative-age message, for example today gives str_Today,
        /// yesterday gives str_OneDayAgo, and three days ago gives str_DaysAgo formatted with 3.
        /// isTypeDbDef only picks the database-definition wording for the "none" and "days ago"
        /// messages.
        /// </summary>
        public string DateInStringFormat(string sInputDate, bool isTypeDbDef)
        {
            DateTime dtInputDate = DateTime.Now;
            // Stays -1 when the input is empty or cannot be parsed, which leads to the "no scan"
            // message.
            int iDays = -1;
            if (!String.IsNullOrEmpty(sInputDate))
            {
                DateTimeFormatInfo format = new DateTimeFormatInfo();
                // Month-first parsing, so "02/03/…" is read as February 3 and not March 2.
                format.ShortDatePattern = "MM/dd/yyyy";

                if (DateTime.TryParse(sInputDate, format, DateTimeStyles.AdjustToUniversal, out dtInputDate))
                {
                    // The time part is dropped, so a scan from late yesterday still counts as one
                    // day and not zero.
                    dtInputDate = dtInputDate.Date; // Don't need to be timezone safe, since its calculating the difference of dates not time.
                    iDays = (DateTime.Now.Subtract(dtInputDate).Days);
                }
            }

            // Future dates (negative) and dates older than 30 days are treated like a missing
            // date; for example, 31 days ago gives str_NoScan and sets the state to
            // LASTSTATE_ERROR.
            if (iDays < 0 || iDays > 30)
            {
                iDays = -1;
                this.mLastScanState = LASTSTATE_ERROR;
            }

            string sDateInMsg = string.Empty;
            if (iDays < 0)
            {
                sDateInMsg = cResourceManager.LoadString(isTypeDbDef ? "str_NoScanDbDef" : "str_NoScan");
            }
            else if (iDays == 0)
            {
                sDateInMsg = cResourceManager.LoadString("str_Today");
            }
            else if (iDays == 1)
            {
                sDateInMsg = cResourceManager.LoadString("str_OneDayAgo");
            }
            else
            {
                sDateInMsg = String.Format(cResourceManager.LoadString(isTypeDbDef ? "str_DaysAgoDbDef" : "str_DaysAgo"), iDays);
            }
            return sDateInMsg;
        }

        public void CleanSpywares()
        {
            ((frmMain)this.Parent).CleanSpywares();
        }


        /// <summary>
        /// Fills the page's jsDisableSelection script element, if the page has one, with the
        /// DisableSelection resource, and then adds the RCP resource as a stylesheet.
        /// </summary>
        private void DisableSelection()
        {
            HtmlElement head = webLastScanInfo.Document.GetElementsByTagName("head")[0]; //head
            HtmlElement scriptEl = webLastScanInfo.Document.CreateElement("script"); //script
            HtmlElement el = webLastScanInfo.Document.GetElementById("jsDisableSelection");
            if (el != null)
            {
                ((IHTMLScriptElement)el.DomElement).text = ASP.Properties.Resources.DisableSelection;
            }

            // createStyleSheet with index 0 puts the new sheet first in the document's stylesheet
            // collection.
            IHTMLStyleSheet ss = (IHTMLStyleSheet)((IHTMLDocument2)this.webLastScanInfo.Document.DomDocument).createStyleSheet("", 0);
            ss.cssText = ASP.Properties.Resources.RCP;
        }

        /// <summary>
        /// Called from page script when a scan is requested. It reads each scan button's value
        /// attribute as a boolean ("true"/"false"); if an element is missing or its value is not a
        /// boolean, the exception is caught and logged and no scan starts.
        /// </summary>
        public void LoadBaseScanner(Object prompt)
        {
            try
            {
                Boolean bQuickScan = false;
                Boolean bDeepScan = false;
                Boolean bCustomScan = false;

                bQuickScan = Convert.ToBoolean(webLastScanInfo.Document.GetElementById("btnQuickScan").GetAttribute("value"));
                bDeepScan = Convert.ToBoolean(webLastScanInfo.Document.GetElementById("btnDeepScan").GetAttribute("value"));
                bCustomScan = Convert.ToBoolean(webLastScanInfo.Document.GetElementById("btnCustomScan").GetAttribute("value"));

                ((frmMain)this.Parent).oScannerUI.UseCustomScanSettings = true;

                // Quick scan wins over deep scan, and deep scan wins over custom, when more than
                // one flag is true.
                if (bQuickScan)
                {
                    cGlobal.oScanOptions.ScanType = cEnums.eScanType.QuickScan;
                    cGlobal.oScanSettings.SaveCustomScanSettings(false);
                    ((frmMain)this.Parent).ShowScanner(prompt);
                }
                else if (bDeepScan)
                {
                    cGlobal.oScanOptions.ScanType = cEnums.eScanType.DeepScan;
                    cGlobal.oScanSettings.SaveCustomScanSettings(false);
                    ((frmMain)this.Parent).ShowScanner(prompt);
                }
                else
                {
                    // A custom scan does not start at once; it opens the settings screen and
                    // selects the custom-scan option there.
                    cGlobal.oScanOptions.ScanType = cEnums.eScanType.CustomScan;
                    cGlobal.oScanSettings.SaveCustomScanSettings(false);
                    ((frmMain)this.Parent).ShowScreen(5, 5, true);
                    ((frmMain)this.Parent).oSettingsUI.rbCustomScan_Click(this, null);
                }
            }
            catch (Exception ex)
            {
                mErrorLogger.WriteToFile(string.Format("ucScanStatus/LoadBaseScanner {0} [{1}]", this, ex.Message));
            }
        }

        /// <summary>
        /// The three steps run in this order: first the page gets its language, then the scan
        /// details, and last the quick-scan button's value is set.
        /// </summary>
        public void LoadAllDetails()
        {
            webLastScanInfo.UIThread(new Action(LoadLanguage));
            webLastScanInfo.UIThread(new Action(LoadLastScanDetails));
            webLastScanInfo.UIThread(new Action(LoadCompletScan));
        }

        /// <summary>
        /// Shows the found count of the last scan on the page again (after the results are loaded).
        /// </summary>
        public void MaliciousCount()
        {
            LoadLastScanDetails();
        }

        public void LoadBaseLastScanResults()
        {
            ((frmMain)this.Parent).LoadLastScanResults_24HourCHK();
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
            this.webLastScanInfo = new WebBrowser();
            this.SuspendLayout();
            //
            // webLastScanInfo
            //
            this.webLastScanInfo.Dock = DockStyle.Fill;
            this.webLastScanInfo.Location = new Point(0, 0);
            this.webLastScanInfo.MinimumSize = new Size(20, 20);
            this.webLastScanInfo.Name = "webLastScanInfo";
            this.webLastScanInfo.ScrollBarsEnabled = false;
            this.webLastScanInfo.Size = new Size(758, 436);
            this.webLastScanInfo.TabIndex = 0;
            //
            // ucScanStatus
            //
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            this.Controls.Add(this.webLastScanInfo);
            this.Name = "ucScanStatus";
            this.Size = new Size(758, 436);
            this.ResumeLayout(false);
        }

        private void LoadLanguage()
        {
            // Passes only the current language's NameAbbv to the page's LoadLanguage function.
            webLastScanInfo.Document.InvokeScript("LoadLanguage", new object[] { cGlobal.oScanSettings.CurrentLangSettings.NameAbbv });
        }

        private void LoadLastScanDetails()
        {
            webLastScanInfo.Document.InvokeScript("LoadLastScanDetails", GetStrings());
        }

        private void LoadCompletScan()
        {
            // The attribute is set to the literal text "value"; LoadBaseScanner later reads this
            // attribute.
            webLastScanInfo.Document.GetElementById("btnQuickScan").SetAttribute("value", "value");
        }
    }
}
