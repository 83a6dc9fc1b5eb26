/*
 * Hosts the utility-kit tab, in which an embedded WebBrowser page shows the utilities held in
 * cGlobal.dicUtilities. Page script calls back into this control's public methods, because the
 * control is set as the page's ObjectForScripting. The parent calls InitControl(true), which loads
 * the page; when the document completes, GetStrings feeds each utility's state to the script
 * function setStrings. A button click comes back through cBtnInstall_Click, which either starts a
 * listed executable or stores the request in fields and starts a background worker. That worker
 * downloads the file with downLoadFile2, runs it with "/s", deletes it, and reloads the page
 * through InitControl(true).
 */
#pragma warning disable 1591

namespace ASP.UserControls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Security.Permissions;
    using System.Windows.Forms;
    using ASP;
    using IfacesEnumsStructsClasses;
    using ScanEngine;
    using ScanEngine.Core;
    using ScanEngine.Utils;

    /// <summary>
    /// ComVisible(true) is needed because the instance is assigned to
    /// WebBrowser.ObjectForScripting, which only accepts COM-visible objects; page script then
    /// reaches the public methods through window.external.
    /// </summary>
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class ucUtilityKit : UserControl
    {
        #region variables
          
        /// <summary>
        /// Parsed from the page's isInstall string in cBtnInstall_Click; when true the click starts
        /// nCompletePath, otherwise it offers a download.
        /// </summary>
        public bool nIsInstalled;
        /// <summary>
        /// Name shown in the download confirmation prompt; set by cBtnInstall_Click.
        /// </summary>
        public string nProductName;
        /// <summary>
        /// Executable path that cBtnInstall_Click may start, provided IsListedCompletePath accepts
        /// it.
        /// </summary>
        public string nCompletePath;
        /// <summary>
        /// Command-line arguments passed along with nCompletePath when it is started.
        /// </summary>
        public string nArgument;
        /// <summary>
        /// Read by backgroundDownloadWorker_DoWork on the worker thread, so it carries the URL
        /// chosen on the UI thread into the download.
        /// </summary>
        public string nDownloadURL;
        /// <summary>
        /// Product cards built by NewLayout; DiableEnableControls walks every slot, so an unfilled
        /// slot throws and the error is only logged.
        /// </summary>
        private ucProducts[] myProductControl;
        /// <summary>
        /// Cached parent form, filled on the first InitControl call; the cast throws
        /// InvalidCastException if the parent is not a frmMain.
        /// </summary>
        private frmMain oMainFormInstance;
        private CUtils oUtils = new CUtils();
        /// <summary>
        /// Gates OnDocumentCompleted, so the page strings are pushed only after InitControl has
        /// been called with true.
        /// </summary>
        public bool bLoadCompleted;
        /// <summary>
        /// Lower-case three-letter ISO name of the current culture, for example "eng" for English.
        /// </summary>
        string stringLang = System.Globalization.CultureInfo.CurrentCulture.ThreeLetterISOLanguageName.ToLower();
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.WebBrowser oWebPage;
        private System.ComponentModel.BackgroundWorker backgroundDownloadWorker;
        private System.Windows.Forms.Label lbltext;
        private System.Windows.Forms.PictureBox pictureBoxLogoLoad;
        #endregion

        /// <summary>
        /// The four request fields start as empty strings so the checks in cBtnInstall_Click never
        /// see null; the browser first shows the RCP resource until InitControl swaps in the
        /// utility page.
        /// </summary>
        public ucUtilityKit()
        {
            this.nProductName = string.Empty;
            this.nCompletePath = string.Empty;
            this.nArgument = string.Empty;
            this.nDownloadURL = string.Empty;
            InitializeComponent();
            this.oWebPage.DocumentText = ASP.Properties.Resources.RCP;
        }

        /// <summary>
        /// Fires after each navigation of oWebPage, including every DocumentText assignment. It
        /// injects the selection script and style, then calls the script's setStrings. Because
        /// string[] converts to object[], every string in the array arrives as a separate argument.
        /// </summary>
        private void OnDocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // During the loading state (bLoadCompleted false) the page is left untouched.
            if (bLoadCompleted)
            {
                this.DisableSelection();
                this.oWebPage.Document.InvokeScript("setStrings", GetStrings());
            }
        }

        /// <summary>
        /// Works on the live DOM. If an element with id "idScript" exists, its script text is
        /// replaced with the DisableSelection resource. A new stylesheet is then created whose CSS
        /// text is the RCP resource.
        /// </summary>
        private void DisableSelection()
        {
            // head and scriptEl are looked up but never attached, so only the "idScript" element
            // and the new stylesheet change the page.
            var head = this.oWebPage.Document.GetElementsByTagName("head")[0];
            var scriptEl = this.oWebPage.Document.CreateElement("script");
            var element = this.oWebPage.Document.GetElementById("idScript");
            if (element != null)
            {
                ((IHTMLScriptElement)element.DomElement).text = Properties.Resources.DisableSelection;
            }

            ((IHTMLStyleSheet)((IHTMLDocument2)this.oWebPage.Document.DomDocument).createStyleSheet("", 0)).cssText = ASP.Properties.Resources.RCP;
        }

        /// <summary>
        /// Called with true to show and load the utility page, or with false to show only the
        /// waiting image and label. Calling it with true assigns DocumentText, so
        /// OnDocumentCompleted runs once the page has loaded.
        /// </summary>
        public void InitControl(bool bLoadCompletedLocal = true)
        {
            // Cached only once, so later calls keep the first parent even if the control is moved
            // to another parent.
            if (this.oMainFormInstance == null)
                this.oMainFormInstance = ((frmMain)this.Parent);
            this.bLoadCompleted = bLoadCompletedLocal;
            if (bLoadCompletedLocal)
            {
                var ctrls = this.Controls;
                // The Controls collection is passed by ref, so the helper may replace the local
                // reference; this control's own collection property is left as it was.
                frmMain.ResetFontSizeForTabControl<cMultiResTabButton>(ref  ctrls);
                this.InitLoadPage(false);
                this.oWebPage.AllowWebBrowserDrop = false;
                this.oWebPage.IsWebBrowserContextMenuEnabled = true;
                this.oWebPage.WebBrowserShortcutsEnabled = false;
                // Makes the public methods of this control callable from page script.
                this.oWebPage.ObjectForScripting = this;
                this.oWebPage.ScriptErrorsSuppressed = false;
                // Subscribed before DocumentText is set, so the load started on the next line
                // raises this handler.
                this.oWebPage.DocumentCompleted += OnDocumentCompleted;
                this.oWebPage.DocumentText = ASP.Properties.Resources.utility_kit;
            }
            else
            {
                this.InitLoadPage(true);
            }
        }

        /// <summary>
        /// Switches between two exclusive views: true shows the waiting image and localized label
        /// and hides the browser, false does the reverse. Errors are logged instead of thrown.
        /// </summary>
        private void InitLoadPage(bool isLoadPage)
        {
            try
            {
                if (isLoadPage)
                {
                    // The label's design-time text "Loading..." is replaced with the localized
                    // wait string each time the loading view is shown.
                    lbltext.Text = cResourceManager.LoadString("STR_NSC_STATUS_UI_WAIT_LABLE");
                    pictureBoxLogoLoad.Visible = true;
                    lbltext.Visible = true;
                    this.oWebPage.Visible = false;
                }
                else
                {
                    this.pictureBoxLogoLoad.Visible = false;
                    this.lbltext.Visible = false;
                    this.oWebPage.Visible = true;
                }
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("Error:0x00200:{0}::DisableLoadPage, Exception:{1}", this, ex.Message));
            }
        }

        /// <summary>
        /// With true, re-queries install state for every utility and rewrites its ButtonText,
        /// IsInstalled and CompletePath. With false, it hands off to the parent form's updater
        /// through Check_Utility_kit.
        /// </summary>
        public void RefreshDetails(bool isRefreshNormal)
        {
            if (isRefreshNormal)
            {
                var desc = cResourceManager.LoadString("STR_PB_INSTALL");
                var desc1 = cResourceManager.LoadString("STR_PB_LAUNCH");
                foreach (var kvp in cGlobal.dicUtilities)
                {
                    int nInstalledVersion = 0;
                    cEnums.PBInstalledState nInstalled = cEnums.PBInstalledState.NotInstalled;
                    string sPath = string.Empty;
                    string productkey = kvp.Value.Productkey;
                    string ProductFolder = kvp.Value.ProductFolder;
                    string Productexe = kvp.Value.Productexe;
                    string ProductkeyVal = kvp.Value.ProductkeyVal;
                    string Scanparams = kvp.Value.Scanparams;
                    // Fills nInstalled and sPath for the product described by the registry-style
                    // key, folder and executable names; the version and Scanparams are not used
                    // here.
                    cGlobal.oScanSettings.GetProductDetails(out nInstalled, out nInstalledVersion, productkey, ProductFolder, Productexe, ProductkeyVal, out sPath);
                    kvp.Value.ButtonText = nInstalled == cEnums.PBInstalledState.NotInstalled ? desc : desc1;
                    // IsInstalled is true exactly when the state is NotInstalled, the same case
                    // that gets the install text.
                    kvp.Value.IsInstalled = nInstalled == cEnums.PBInstalledState.NotInstalled ? true : false;
                    kvp.Value.CompletePath = sPath;
                }
            }
            else
            {
                ((frmMain)this.Parent).oSettingsUI.oUpdator.Check_Utility_kit();
            }
        }

        /// <summary>
        /// Builds the flat argument list for the page's setStrings. Each utility adds 11 strings in
        /// a fixed order, followed by 5 shared strings, so three utilities give 3 × 11 + 5 = 38.
        /// The script must read by that position.
        /// </summary>
        public string[] GetStrings()
        {
            List<string> lstStrings = new List<string>();
            var desc = cResourceManager.LoadString("STR_PB_INSTALL");
            var desc1 = cResourceManager.LoadString("STR_PB_LAUNCH");
            // Install state is re-queried here as well, so ButtonText, IsInstalled and ButtonCLass
            // always match the current state. CompletePath keeps whatever value was last stored,
            // because the sPath returned here is discarded.
            foreach (var kvp in cGlobal.dicUtilities)
            {
                // ToString is called on every field, so each one must be non-null; a null field
                // throws, and the exception reaches the caller because this method has no try.
                lstStrings.Add(kvp.Value.ProductName.ToString());
                lstStrings.Add(kvp.Value.ProductTitle.ToString());
                lstStrings.Add(kvp.Value.ImageURL.ToString());
                int nInstalledVersion = 0;
                cEnums.PBInstalledState nInstalled = cEnums.PBInstalledState.NotInstalled;
                string sPath = string.Empty;
                string productkey = kvp.Value.Productkey;
                string ProductFolder = kvp.Value.ProductFolder;
                string Productexe = kvp.Value.Productexe;
                string ProductkeyVal = kvp.Value.ProductkeyVal;
                string Scanparams = kvp.Value.Scanparams;
                cGlobal.oScanSettings.GetProductDetails(out nInstalled, out nInstalledVersion, productkey, ProductFolder, Productexe, ProductkeyVal, out sPath);
                kvp.Value.ButtonText = nInstalled == cEnums.PBInstalledState.NotInstalled ? desc : desc1;
                kvp.Value.IsInstalled = nInstalled == cEnums.PBInstalledState.NotInstalled ? true : false;
                // The CSS class lets the page style a not-installed entry ("buttonGreen")
                // differently from an installed one ("buttonBlack").
                kvp.Value.ButtonCLass = nInstalled == cEnums.PBInstalledState.NotInstalled ? "buttonGreen" : "buttonBlack";
                lstStrings.Add(kvp.Value.ButtonText.ToString());
                lstStrings.Add(kvp.Value.DownloadURL.ToString());
                // Boolean.ToString produces "True" or "False", which Convert.ToBoolean in
                // cBtnInstall_Click accepts when the page passes the value back.
                lstStrings.Add(kvp.Value.IsInstalled.ToString());
                lstStrings.Add(kvp.Value.CompletePath.ToString());
                lstStrings.Add(kvp.Value.Scanparams.ToString());
                lstStrings.Add(kvp.Value.ButtonCLass.ToString());
                lstStrings.Add(kvp.Value.EULA.ToString());
                lstStrings.Add(kvp.Value.PrivacyPolicy.ToString());
            }

            // The five trailing strings follow the last utility: cancel tooltip, combined EULA and
            // privacy text, language code, wait text and uninstall text.
            lstStrings.Add(cResourceManager.LoadString("STR_CANCLE_TOOLTIP"));
            lstStrings.Add(cResourceManager.LoadString("STR_CU_EULA_LNK") + " " + cResourceManager.LoadString("STR_CU_PRIVICY_LNK") + " - " + cResourceManager.LoadString("STR_PLT_NSC_UTK_EULA3_TXT"));
            lstStrings.Add(cGlobal.oScanSettings.LanguageCode);
            lstStrings.Add(cResourceManager.LoadString("STR_PRODUCT_UI_WAIT"));
            lstStrings.Add(cResourceManager.LoadString("STR_PB_UNINSTALL"));
            return lstStrings.ToArray();
        }

        /// <summary>
        /// This Function set Utilty control properties as per user requested results
        /// </summary>
        private void NewLayout()
        {
            try
            {
                // Vertical position of the next card. It starts at 65 and grows by 184 (21 gap
                // plus 163) after each card, so the second row sits at y = 249.
                int width = 65;
                int count = 0;
                int priority = 0;
                // Convert.ToInt16(false) is 0, so entries with IsInstalled false come first.
                // Priority then numbers the entries 1, 2, 3 in that order.
                foreach (var kvp in cGlobal.dicUtilities.OrderBy(x => Convert.ToInt16(x.Value.IsInstalled)))
                {
                    priority = priority + 1;
                    kvp.Value.Priority = Convert.ToInt16(priority);
                    // The card is created before the count check, so a fourth entry gets a control
                    // that is never sized, placed or added; the method returns at that point, and
                    // at most three cards are shown.
                    this.myProductControl[count] = new ucProducts(kvp.Value);
                    if (count > 2)
                    {
                        return;
                    }

                    // Cards after the first are half-width (354 × 168), with the key-benefit panel
                    // hidden, a smaller image and the install button moved beside it.
                    if (count > 0)
                    {
                        this.myProductControl[count].Size = new Size(354, 168);
                        this.myProductControl[count].pnlKeybenifit.Visible = false;
                        this.myProductControl[count].customPanel1.Size = new Size(354, 168);
                        this.myProductControl[count].lblTitle.MaximumSize = new Size(225, 0);
                        this.myProductControl[count].lblname.Font = new Font("Segoe UI", 15F, FontStyle.Bold, GraphicsUnit.Pixel, 0);
                        this.myProductControl[count].lblname.Location = new Point(126, 12);
                        this.myProductControl[count].lblKeybenefits.Visible = false;
                        this.myProductControl[count].lblTitle.Location = new Point(127, 40);
                        this.myProductControl[count].imgProduct.Size = new Size(90, 90);
                        this.myProductControl[count].cBtnInstall.Location = new Point(130, 92);
                        this.myProductControl[count].cBtnInstall.Size = new Size(125, 38);
                        // The progress bar is placed exactly over the install button and given its
                        // size, so it can stand in for the button.
                        this.myProductControl[count].pProgressbar.Location = new Point(this.myProductControl[count].cBtnInstall.Location.X, this.myProductControl[count].cBtnInstall.Location.Y);
                        this.myProductControl[count].pProgressbar.Size = new Size(this.myProductControl[count].cBtnInstall.Width, this.myProductControl[count].cBtnInstall.Height);
                        // Only English shows the privacy link and "and" label, and then only when
                        // nIsInstalled is false. Other languages hide both and shift the privacy
                        // panel instead.
                        if (cGlobal.oScanSettings.LanguageCode == "en")
                        {
                            if (this.myProductControl[count].nIsInstalled)
                            {
                                this.myProductControl[count].lnkPrivacy.Visible = false;
                                this.myProductControl[count].lbland.Visible = false;
                            }
                            else
                            {
                                this.myProductControl[count].lnkPrivacy.Visible = true;
                                this.myProductControl[count].lbland.Visible = true;
                            }

                            this.myProductControl[count].pnlPrivacyPolicy.Location = new Point(58, this.myProductControl[count].pnlPrivacyPolicy.Location.Y - 2);
                        }
                        else
                        {
                            this.myProductControl[count].lnkPrivacy.Visible = false;
                            this.myProductControl[count].lbland.Visible = false;
                            this.myProductControl[count].pnlPrivacyPolicy.Location = new Point(125, this.myProductControl[count].pnlPrivacyPolicy.Location.Y - 4);
                        }

                        // The third card (count 2) goes to the right column at (384, 249). The
                        // second card goes to the left column at (20, 249). Each branch then
                        // nudges the privacy panel left by a per-language amount and up by 4
                        // pixels.
                        if (count == 2)
                        {
                            this.myProductControl[count].Location = new Point(384, 249);
                            if (cGlobal.oScanSettings.LanguageCode == "ko")
                            {
                                this.myProductControl[count].pnlPrivacyPolicy.Location = new Point(50, this.myProductControl[count].pnlPrivacyPolicy.Location.Y - 4);
                            }
                            else if (cGlobal.oScanSettings.LanguageCode == "pt" || cGlobal.oScanSettings.LanguageCode == "br")
                            {
                                if (cGlobal.oScanSettings.LanguageCode == "pt")
                                {
                                    this.myProductControl[count].pnlPrivacyPolicy.Location = new Point(40, this.myProductControl[count].pnlPrivacyPolicy.Location.Y - 4);
                                }
                                else
                                {
                                    this.myProductControl[count].pnlPrivacyPolicy.Location = new Point(60, this.myProductControl[count].pnlPrivacyPolicy.Location.Y - 4);
                                }
                            }
                            else if (cGlobal.oScanSettings.LanguageCode == "de" || cGlobal.oScanSettings.LanguageCode == "it" || cGlobal.oScanSettings.LanguageCode == "es")
                            {
                                this.myProductControl[count].pnlPrivacyPolicy.Location = new Point(80, this.myProductControl[count].pnlPrivacyPolicy.Location.Y - 4);
                            }
                            else if (cGlobal.oScanSettings.LanguageCode == "ja")
                            {
                                // On Windows XP the Japanese layout uses x = 15 instead of 40.
                                if (this.oUtils.IsWindowsXP())
                                {
                                    this.myProductControl[count].pnlPrivacyPolicy.Location = new Point(15, this.myProductControl[count].pnlPrivacyPolicy.Location.Y - 4);
                                }
                                else
                                {
                                    this.myProductControl[count].pnlPrivacyPolicy.Location = new Point(40, this.myProductControl[count].pnlPrivacyPolicy.Location.Y - 4);
                                }
                            }
                            else if (cGlobal.oScanSettings.LanguageCode == "tw")
                            {
                                this.myProductControl[count].pnlPrivacyPolicy.Location = new Point(5, this.myProductControl[count].pnlPrivacyPolicy.Location.Y - 4);
                            }
                            else if (cGlobal.oScanSettings.LanguageCode == "fr" || cGlobal.oScanSettings.LanguageCode == "ro")
                            {
                                this.myProductControl[count].pnlPrivacyPolicy.Location = new Point(20, this.myProductControl[count].pnlPrivacyPolicy.Location.Y - 4);
                            }
                        }
                        else if (count != 0)
                        {
                            this.myProductControl[count].Location = new Point(20, width);
                            if (cGlobal.oScanSettings.LanguageCode == "ko")
                            {
                                this.myProductControl[count].pnlPrivacyPolicy.Location = new Point(50, this.myProductControl[count].pnlPrivacyPolicy.Location.Y - 4);
                            }
                            else if (cGlobal.oScanSettings.LanguageCode == "pt" || cGlobal.oScanSettings.LanguageCode == "br")
                            {
                                if (cGlobal.oScanSettings.LanguageCode == "pt")
                                {
                                    this.myProductControl[count].pnlPrivacyPolicy.Location = new Point(40, this.myProductControl[count].pnlPrivacyPolicy.Location.Y - 4);
                                }
                                else
                                {
                                    this.myProductControl[count].pnlPrivacyPolicy.Location = new Point(60, this.myProductControl[count].pnlPrivacyPolicy.Location.Y - 4);
                                }
                            }
                            else if (cGlobal.oScanSettings.LanguageCode == "de" || cGlobal.oScanSettings.LanguageCode == "it" || cGlobal.oScanSettings.LanguageCode == "es")
                            {
                                this.myProductControl[count].pnlPrivacyPolicy.Location = new Point(80, this.myProductControl[count].pnlPrivacyPolicy.Location.Y - 4);
                            }
                            else if (cGlobal.oScanSettings.LanguageCode == "ja")
                            {
                                if (this.oUtils.IsWindowsXP())
                                {
                                    this.myProductControl[count].pnlPrivacyPolicy.Location = new Point(15, this.myProductControl[count].pnlPrivacyPolicy.Location.Y - 4);
                                }
                                else
                                {
                                    this.myProductControl[count].pnlPrivacyPolicy.Location = new Point(40, this.myProductControl[count].pnlPrivacyPolicy.Location.Y - 4);
                                }
                            }
                            else if (cGlobal.oScanSettings.LanguageCode == "tw")
                            {
                                this.myProductControl[count].pnlPrivacyPolicy.Location = new Point(5, this.myProductControl[count].pnlPrivacyPolicy.Location.Y - 4);
                            }
                            else if (cGlobal.oScanSettings.LanguageCode == "fr" || cGlobal.oScanSettings.LanguageCode == "ro")
                            {
                                this.myProductControl[count].pnlPrivacyPolicy.Location = new Point(20, this.myProductControl[count].pnlPrivacyPolicy.Location.Y - 4);
                            }
                        }
                        else
                        {
                            this.myProductControl[count].Location = new Point(20, width);
                        }
                    }
                    else
                    {
                        // The first card spans the full width (716 × 168) at (20, 65) and hides
                        // its title label.
                        this.myProductControl[count].Size = new Size(716, 168);
                        this.myProductControl[count].Location = new Point(20, width);
                        myProductControl[count].lblTitle.Visible = false;
                    }

                    // Builds a rounded-rectangle clip from four 90-degree arcs of size 8, starting
                    // at 180, 270, 0 and 90 degrees for the top-left, top-right, bottom-right and
                    // bottom-left corners, so anything outside the curve is not drawn.
                    Rectangle bounds = new Rectangle(0, 0, this.myProductControl[count].Width, this.myProductControl[count].Height);
                    System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
                    var radius = 8;
                    path.AddArc(bounds.X, bounds.Y, radius, radius, 180, 90);
                    path.AddArc(bounds.X + bounds.Width - radius, bounds.Y, radius, radius, 270, 90);
                    path.AddArc(bounds.X + bounds.Width - radius, bounds.Y + bounds.Height - radius, radius, radius, 0, 90);
                    path.AddArc(bounds.X, bounds.Y + bounds.Height - radius, radius, radius, 90, 90);
                    this.myProductControl[count].Region = new Region(path);
                    // BringToFront keeps the card above the docked browser, which otherwise fills
                    // the whole control.
                    this.Controls.Add(this.myProductControl[count]);
                    this.myProductControl[count].Visible = true;
                    this.myProductControl[count].BringToFront();
                    width = width + 21 + 163;
                    count++;
                }
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("Error:0x00200:{0}::NewLayout, Exception:{1}", this, ex.Message));
            }
        }
    

        /// <summary>
        /// This Function Disable Controls of our custom controls 
        /// </summary>
        /// <param name="isDisable">How you want to Disbale of Controls</param>
        /// <param name="nScreenID">Link Control Number</param>
        public void DiableEnableControls(bool isDisable, int nScreenID)
        {
            // The parent form is updated first, then every product card. A failure at any step,
            // including an empty card slot, stops the loop and is only logged.
            try
            {
                ((frmMain)this.Parent).DiableEnableControls(isDisable, nScreenID); // Call To Disable Controls Function In MainFormClass
                for (int i = 0; i < this.myProductControl.Length; i++)
                {
                    myProductControl[i].disablecontrols(isDisable);   // Call To Disable Controls Of Product Control
                }
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("Error:0x00200:{0}::DiableEnableControls, Exception:{1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Wired to Load in InitializeComponent but does nothing, so all setup happens in
        /// InitControl.
        /// </summary>
        private void ucUtilityKit_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// This Function launches an installed Utilty or starts the Downlaod of the Utilty File in Background
        /// </summary>
        public void cBtnInstall_Click(string url, string stringpName, string isInstall, string CompletePath, string prm)
        {
            // Called from page script with the values GetStrings supplied. A non-boolean isInstall
            // string makes Convert.ToBoolean throw; the outer catch logs that and nothing starts.
            try
            {
                // These fields are stored before any branch, so the worker later reads the URL
                // from this click.
                nDownloadURL = url;
                nProductName = stringpName;
                nIsInstalled = Convert.ToBoolean(isInstall);
                nCompletePath = CompletePath;
                nArgument = prm;
                if (nIsInstalled)
                {
                    // Only a path equal, ignoring case, to some utility's stored CompletePath is
                    // started, so a path from the page that is not in the list is ignored.
                    if (!string.IsNullOrEmpty(nCompletePath) && this.IsListedCompletePath(nCompletePath))
                    {
                        var filename = Path.GetFileNameWithoutExtension(nCompletePath);
                        // ParentalControl.exe on systems other than Windows XP is started through
                        // Process.Start(path, args), which uses the shell. Every other case starts
                        // the file directly with UseShellExecute false.
                        if (nCompletePath.Contains("ParentalControl.exe") && !oUtils.IsWindowsXP())
                        {
                            try
                            {
                                System.Diagnostics.Process.Start(nCompletePath, nArgument);
                                // The tracking event is sent only after Process.Start returns, so
                                // a failed start skips it; the empty catch keeps either failure
                                // from reaching the outer log.
                                Program.MainForm.FireEventTrackingPixelInThread("UIUtilToolNameTrack", new[] { cEnums.eUTM_BTN_TYPE.UIUtilityTab.ToString(),
                                    string.Format("ADCampaignAttributedConnection=Utility Tab;Application Name={0}", filename) });
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            try
                            {
                                ProcessStartInfo info = new ProcessStartInfo { CreateNoWindow = false, UseShellExecute = false, FileName = nCompletePath, Arguments = nArgument };
                                System.Diagnostics.Process.Start(info);
                                Program.MainForm.FireEventTrackingPixelInThread("UIUtilityLaunchButton", new[] { cEnums.eUTM_BTN_TYPE.UIUtilityTab.ToString(),
                                    string.Format("ADCampaignAttributedConnection=Utility Tab;Application Name={0}", filename) });
                            }
                            catch { }
                        }
                    }
                }
                else
                {
                    // Declining the confirmation ends the click before any URL check or download.
                    if (cMessageBox.Show(string.Format(cResourceManager.LoadString("STR_WARN_DOWNLOAD_UTIL"), nProductName), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OKCancel, cMessageBox.CMIcon.Information) != DialogResult.OK)
                    {
                        return;
                    }

                    // The URL must match a listed DownloadURL exactly, with case counted, before
                    // anything is fetched.
                    if (!string.IsNullOrEmpty(this.nDownloadURL) && this.IsListedDownloadUrl(this.nDownloadURL))
                    {
                        // If a download is already running, no second one starts. The fields set
                        // above still change, and the tracking event below is still sent.
                        if (!this.backgroundDownloadWorker.IsBusy)
                            this.backgroundDownloadWorker.RunWorkerAsync(null);
                        try
                        {
                            var filename = Path.GetFileNameWithoutExtension(this.nDownloadURL);
                            Program.MainForm.FireEventTrackingPixelInThread("UIUtilToolDownladTrack", new[] { cEnums.eUTM_BTN_TYPE.UIUtilityTab.ToString(),
                                    string.Format("ADCampaignAttributedConnection=Utility Tab;Application Install Name={0}", filename) });
                        }
                        catch { }
                    }
                }
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("Error:0x00200:{0}::DownLoadInstallProducts, Exception:{1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Returns true only when some utility's DownloadURL, compared ordinally, equals the given
        /// string; entries with a null DownloadURL are skipped.
        /// </summary>
        private bool IsListedDownloadUrl(string url)
        {
            return cGlobal.dicUtilities.Any(kvp => kvp.Value.DownloadURL != null
                && string.Equals(kvp.Value.DownloadURL.ToString(), url, StringComparison.Ordinal));
        }

        /// <summary>
        /// Returns true when the given string is exactly equal to some utility's EULA or
        /// PrivacyPolicy value.
        /// </summary>
        private bool IsListedLink(string url)
        {
            return cGlobal.dicUtilities.Any(kvp => string.Equals(kvp.Value.EULA, url, StringComparison.Ordinal)
                || string.Equals(kvp.Value.PrivacyPolicy, url, StringComparison.Ordinal));
        }

        /// <summary>
        /// Matches ignoring case, because Windows file paths are not case-sensitive; entries with a
        /// null CompletePath are skipped.
        /// </summary>
        private bool IsListedCompletePath(string completePath)
        {
            return cGlobal.dicUtilities.Any(kvp => kvp.Value.CompletePath != null
                && string.Equals(kvp.Value.CompletePath.ToString(), completePath, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// This function start downloading utilities from URL , When downlaod completed then Install Utility by silent 
        /// </summary>
        private void backgroundDownloadWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The global flag stays true for the whole download and install, and is cleared on
                // the error paths here or in RunWorkerCompleted.
                cGlobal.ISFromUtilityKit = true;
                int iByteSize = 0;
                // Path.GetFileName also splits on '/', so a URL ending in /tool.exe is saved as
                // tool.exe in the common application-data folder.
                string DownloadedFullPath = Path.Combine(this.oUtils.getCommonAppDataApplicationPath(), Path.GetFileName(this.nDownloadURL));
                cEnums.eDownloadStatus status = this.downLoadFile2(this.nDownloadURL, DownloadedFullPath, ref iByteSize, "");
                if (status == cEnums.eDownloadStatus.DownloadError)
                {
                    // Runs on the worker thread, so the error dialog is marshalled to the UI
                    // thread through UIThread.
                    ControlExtensions.UIThread(this, this.showerror);
                    cGlobal.ISFromUtilityKit = false;
                    return;
                }

                if (status == cEnums.eDownloadStatus.DownloadSucessFull)
                {
                    if (File.Exists(DownloadedFullPath))
                    {
                        ProcessStartInfo info = new ProcessStartInfo();
                        info.CreateNoWindow = false;
                        info.UseShellExecute = false;
                        info.FileName = DownloadedFullPath;
                        // The downloaded file is run with "/s", and the worker waits for it to
                        // exit, so RunWorkerCompleted reloads the page only after the install
                        // process has finished.
                        info.Arguments = "/s";
                        try
                        {
                            using (System.Diagnostics.Process process = System.Diagnostics.Process.Start(info))
                            {
                                process.WaitForExit();
                            }
                        }
                        catch (Exception ex)
                        {
                            this.oUtils.WriteToFile(string.Format("Error:0x00200:{0}::backgroundDownloadWorker_DoWork, Exception:{1}", this, ex.Message));
                        }
                    }
                }

                // The download is deleted whether the install ran or not. If the first delete
                // throws, it is tried once more, and a second failure falls to the outer catch,
                // which logs it.
                if (File.Exists(DownloadedFullPath))
                {
                    try
                    {
                        File.Delete(DownloadedFullPath);
                    }
                    catch
                    {
                        File.Delete(DownloadedFullPath);
                    }
                }
            }
            catch (Exception ex)
            {
                this.oUtils.WriteToFile(string.Format("Error:0x00200:{0}::backgroundDownloadWorker_DoWork, Exception:{1}", this, ex.Message));
                cGlobal.ISFromUtilityKit = false;
            }
        }

        /// <summary>
        /// This Function work after completion of the Downlaod Function and reloads the page
        /// </summary>
        private void backgroundDownloadWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                cGlobal.ISFromUtilityKit = false;
                this.InitControl(true);
            }
            catch (Exception ex)
            {
                this.oUtils.WriteToFile(string.Format("Error:0x00200:{0}::backgroundDownloadWorker_RunWorkerCompleted, Exception:{1}", this, ex.Message));
            }
        }

        /// <summary>
        /// This Function Downlaod product file from the server
        /// </summary>
        /// <param name="fromURL"> From Where Need to Download</param>
        /// <param name="DownloadedFullPath">How You want to save file in Disk</param>
        /// <param name="iSizeError">Error Byte size</param>
        /// <param name="strCommand">Parameter </param>
        /// <returns>Status of Downlaod </returns>
        private cEnums.eDownloadStatus downLoadFile2(string fromURL, string DownloadedFullPath, ref int iSizeError, string strCommand)
        {
            // Any existing file at the target path is replaced. Data is streamed in 16 KB chunks,
            // and each chunk's length is added to iSizeError, which ends as the total number of
            // bytes written. Every exception is turned into DownloadError, and the finally block
            // closes the response and both streams.
            bool HasError = false;
            System.IO.Stream inputStream = null;
            System.IO.Stream outputStream = null;
            HttpWebRequest request = null;
            HttpWebResponse response = null;

            try
            {
                long existingLength = 0;
                if (File.Exists(DownloadedFullPath))
                {
                    File.Delete(DownloadedFullPath);
                }

                outputStream = new FileStream(DownloadedFullPath, FileMode.Create, FileAccess.Write, FileShare.None);
                request = (HttpWebRequest)WebRequest.Create(fromURL);
                if (existingLength > 0)
                {
                    request.AddRange((int)existingLength);
                }

                // The 10-second timeout covers waiting for GetResponse; each later Read uses the
                // stream's own read timeout.
                request.Timeout = 10000;
                response = (HttpWebResponse)request.GetResponse();
                inputStream = response.GetResponseStream();
                long remoteSize = response.ContentLength;
                int bytesSize;
                double dIndex = 0;
                byte[] downBuffer = new byte[0x4000];
                while ((bytesSize = inputStream.Read(downBuffer, 0, downBuffer.Length)) > 0)
                {
                    if (dIndex > 0)
                    {
                        double progress = Math.Round(((iSizeError) * (100.0 / remoteSize)), 1);
                    }

                    outputStream.Write(downBuffer, 0, bytesSize);
                    dIndex += bytesSize;
                    iSizeError += bytesSize;
                }
            }
            catch (WebException wex)
            {
                // An HTTP error status sets HasError, so the finally block deletes the partial
                // file. Other failures return DownloadError and leave the file for DoWork to
                // delete.
                if (wex.Status == WebExceptionStatus.ProtocolError)
                {
                    HasError = true;
                }

                // Returning from a catch still runs the finally block, so the streams are closed
                // on every path.
                return cEnums.eDownloadStatus.DownloadError;
            }
            catch (Exception)
            {
                return cEnums.eDownloadStatus.DownloadError;
            }
            finally
            {
                if (response != null)
                {
                    response.Close();
                }

                if (inputStream != null)
                {
                    inputStream.Close();
                }

                if (outputStream != null)
                {
                    outputStream.Close();
                }

                if (HasError && File.Exists(DownloadedFullPath))
                {
                    File.Delete(DownloadedFullPath);
                }
            }

            // Reached only when the read loop hits end of stream without an exception.
            return cEnums.eDownloadStatus.DownloadSucessFull;
        }

        /// <summary>
        /// This Function throw error, if Downlaod of Product file failed to downlaod
        /// </summary>
        private void showerror()
        {
            MessageBox.Show(this, cResourceManager.LoadString("STR_NSC_ERROR_OCCURED_INSTALL"), cGlobal.GetProductNameFromDesc(), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// This Function work if our webpage has any link, then need to open in default browser 
        /// </summary>
        public void cLinkEULA_Click(string eulaurl)
        {
            try
            {
                if (this.IsListedLink(eulaurl))
                    System.Diagnostics.Process.Start(eulaurl);
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("Error:0x00200:{0}::cLinkEULA_Click, Exception:{1}", this, ex.Message));
            }
        }

        /// <summary>
        /// This Function work if our webpage has any link, then need to open in default browser 
        /// </summary>
        public void cLinkPP_Click(string ppurl)
        {
            try
            {
                if (this.IsListedLink(ppurl))
                    System.Diagnostics.Process.Start(ppurl);
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("Error:0x00200:{0}::cLinkPP_Click, Exception:{1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Disposes the designer component container, if one was created, before the base control
        /// cleans up its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout: an 845 × 660 control holding the browser docked to fill, plus the
        /// loading image and label. The image and label are added first, so they sit in front of
        /// the browser; the worker's DoWork and RunWorkerCompleted handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.oWebPage = new System.Windows.Forms.WebBrowser();
            this.backgroundDownloadWorker = new System.ComponentModel.BackgroundWorker();
            this.lbltext = new System.Windows.Forms.Label();
            this.pictureBoxLogoLoad = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogoLoad)).BeginInit();
            this.SuspendLayout();
            // 
            // oWebPage
            // 
            this.oWebPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.oWebPage.Location = new System.Drawing.Point(0, 0);
            this.oWebPage.MinimumSize = new System.Drawing.Size(20, 20);
            this.oWebPage.Name = "oWebPage";
            this.oWebPage.ScrollBarsEnabled = false;
            this.oWebPage.Size = new System.Drawing.Size(845, 660);
            this.oWebPage.TabIndex = 121;
            // 
            // backgroundDownloadWorker
            // 
            this.backgroundDownloadWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundDownloadWorker_DoWork);
            this.backgroundDownloadWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundDownloadWorker_RunWorkerCompleted);
            // 
            // lbltext
            // 
            this.lbltext.BackColor = System.Drawing.Color.Transparent;
            this.lbltext.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbltext.ForeColor = System.Drawing.Color.FromArgb(75, 178, 229);
            this.lbltext.Location = new System.Drawing.Point(0, 375);
            this.lbltext.Name = "lbltext";
            this.lbltext.Size = new System.Drawing.Size(845, 36);
            this.lbltext.TabIndex = 122;
            this.lbltext.Text = "Loading...";
            this.lbltext.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pictureBoxLogoLoad
            // 
            this.pictureBoxLogoLoad.Image = ASP.Properties.Resources.UTK_Downloading;
            this.pictureBoxLogoLoad.Location = new System.Drawing.Point(315, 159);
            this.pictureBoxLogoLoad.Name = "pictureBoxLogoLoad";
            this.pictureBoxLogoLoad.Size = new System.Drawing.Size(200, 200);
            this.pictureBoxLogoLoad.TabIndex = 123;
            this.pictureBoxLogoLoad.TabStop = false;
            // 
            // ucUtilityKit
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(51, 51, 63);
            this.Controls.Add(this.pictureBoxLogoLoad);
            this.Controls.Add(this.lbltext);
            this.Controls.Add(this.oWebPage);
            this.Name = "ucUtilityKit";
            this.Size = new System.Drawing.Size(845, 660);
            this.Load += new System.EventHandler(this.ucUtilityKit_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogoLoad)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
