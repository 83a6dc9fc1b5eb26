/*
 * Shows scan results in a borderless form whose only control is a WebBrowser. The browser loads an
 * embedded HTML page and gets this form as its script object, so the page can call back into the
 * public methods. When the document finishes loading, text selection is blocked, the page language
 * is set and LoadScreen fills a table from the scan engine's DFinalResultList, with Windows
 * settings entries placed first. The user's choices live in page checkboxes whose ids are "chk"
 * plus the result key. ResultCheckChange and CheckAll keep two counters in step with those
 * checkboxes, and CleanSpywares turns them into ActionPerformed values before closing. All result
 * data is reached through oMainForm, which only the constructor taking a parent form sets.
 */
#region Imports 

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
//
using ScanEngine;
using ScanEngine.Core;
using ScanEngine.Utils;
using System.Runtime.InteropServices;
using System.Security.Permissions;


#endregion

namespace ASP
{
    /// <summary>
    /// The page's script reaches this form through ObjectForScripting, and the WebBrowser control
    /// only accepts a script object whose class is COM visible.
    /// </summary>
    [ComVisible(true)]
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public class frmSpcResults : Form
    {
        #region Declarations

        #region Private Objects Declarations

        /// <summary>
        /// Logger that every catch block in this form writes its error message to.
        /// </summary>
        private readonly ScanEngine.Utils.CUtils oUtils;
        /// <summary>
        /// Number of result rows whose checkbox is currently checked; kept between 0 and
        /// iTotalResultCount, and chkAll is shown checked only when the two are equal.
        /// </summary>
        private int iResultCount;
        /// <summary>
        /// Number of result rows placed on the page; ignoring an item lowers both this and
        /// iResultCount.
        /// </summary>
        private int iTotalResultCount;
        /// <summary>
        /// Set only by the constructor that takes a parent form; the "as" cast leaves it null when
        /// that parent is not a frmMain.
        /// </summary>
        private frmMain oMainForm;
        /// <summary>
        /// Created anew each time the Windows settings entry's details are opened.
        /// </summary>
        private Nags.frmWindowsSettings frmWinSettingsView;
        private frmShowTransDialog frmShowTransDialog;
        /// <summary>
        /// Kept between calls and only recreated once it has been disposed.
        /// </summary>
        private frmViewDetails frmViewDetails;

        #endregion Private Objects Declarations

        #endregion

        #region Methods 

        #region Constructor 

        /// <summary>
        /// InitializeComponent must run first because it creates wbMain. The script object and both
        /// handlers are set before DocumentText, so the loaded page can already call this form and
        /// DocumentCompleted is not missed.
        /// </summary>
        public frmSpcResults()
            : base()
        {
            this.oUtils = new ScanEngine.Utils.CUtils();
            //
            this.frmShowTransDialog = new frmShowTransDialog();
            //
            this.InitializeComponent();
            this.FormBorderStyle = FormBorderStyle.None;
            
            // disable drag and drop
            wbMain.AllowWebBrowserDrop = false;

            // Enable context menu
            wbMain.IsWebBrowserContextMenuEnabled = true;

            // Disable Keyboard Shortcuts
            wbMain.WebBrowserShortcutsEnabled = false;

            // Expose this Form 
            this.wbMain.ObjectForScripting = this;

            // Script error dialogs are suppressed only while the global debug flag is on.
            wbMain.ScriptErrorsSuppressed = cGlobal.IsDebugOn;

            wbMain.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(wbMain_DocumentCompleted);

            wbMain.PreviewKeyDown += new PreviewKeyDownEventHandler(WbMain_PreviewKeyDown);

            // Assigning the embedded page starts loading; the rest of the setup happens in
            // wbMain_DocumentCompleted.
            wbMain.DocumentText = ASP.Properties.Resources.DLG_SPC_HTML_SCAN_RESULTS;
        }

        /// <summary>
        /// The ref parameter is only read here, never reassigned.
        /// </summary>
        public frmSpcResults(ref Form ParentForm)
            : this()
        {
            // Without this assignment, every method that reads scan data fails on oMainForm and
            // only logs the error.
            this.oMainForm = ParentForm as frmMain;
        }

        #endregion Constructor

        #region Private Methods 

        /// <summary>
        /// Handles F1 while focus is inside the browser, where WebBrowserShortcutsEnabled is turned
        /// off.
        /// </summary>
        private void WbMain_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                // Starts the configured forum link with the shell's default handler for it.
                Process.Start(cGlobal.ForumsLink);
            }
        }

        /// <summary>
        /// Runs only once the page exists, because every step needs its elements or script
        /// functions. It hides selection, passes the current language abbreviation to the page,
        /// then fills the screen.
        /// </summary>
        private void wbMain_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            HideSelection();
            wbMain.Document.InvokeScript("ChangeLanguage", new object[] { cGlobal.oScanSettings.CurrentLangSettings.NameAbbv });
            LoadScreen();
        }

        /// <summary>
        /// Loads the Html Body and Gets the Values from Scan Results
        /// </summary>
        public void LoadScreen()
        {
            // The body is loaded before the labels and before the result rows that go into the
            // page's table.
            this.wbMain.UIThread(LoadHtmlBody);
            // Fills the page labels from GetStrings, which bases its status text on the scanner
            // UI's TotalItemCount.
            this.wbMain.UIThread(LoadResultsAudioMessage);
            // Rows are added last, after the body they go into has been loaded.
            this.loadResultData();
        }

        /// <summary>
        /// To load Result Data to the Results screen
        /// </summary>
        public void loadResultData()
        {
            // Both counters start at the full entry count, so every row starts counted as checked.
            try
            {
                //
                iTotalResultCount = iResultCount = this.oMainForm.oScannerUI.oScanEngine.DFinalResultList.Count;

                // hide progress bar
                this.wbMain.Document.GetElementById("pbarProgress").SetAttribute("style", "display:none;");

                // With an empty result list no table rows are added and the no-infection message
                // is shown instead.
                if (this.oMainForm.oScannerUI.oScanEngine.DFinalResultList.Count > 0)
                {
                    // Move Windows Settings to the top
                    Dictionary<string, List<cFoundItems>> finalDict = this.oMainForm.oScannerUI.oScanEngine.DFinalResultList.Where(x => x.Value[0].FoundArea == cEnums.eScanArea.WindowsSettings).ToDictionary(x => x.Key, x => x.Value);
                    //
                    foreach (KeyValuePair<string, List<cFoundItems>> keyVal in finalDict)
                    {
                        // Windows settings entries go first. An entry's area is read from its
                        // first item, so each list is expected to hold at least one item.
                        AddResultToHTMLTable(keyVal);
                    }

                    // Then all other results
                    finalDict = this.oMainForm.oScannerUI.oScanEngine.DFinalResultList.Where(x => !(x.Value[0].FoundArea == cEnums.eScanArea.WindowsSettings)).ToDictionary(x => x.Key, x => x.Value);
                    // The remaining entries follow in the dictionary's own enumeration order.
                    foreach (KeyValuePair<string, List<cFoundItems>> keyVal in finalDict)
                    {
                        AddResultToHTMLTable(keyVal);
                    }

                    // show clean button enabled
                    foreach (KeyValuePair<string, List<cFoundItems>> keyVal in this.oMainForm.oScannerUI.oScanEngine.DFinalResultList)
                    {
                        // One entry whose first item is Skipped is enough to clear the Clean
                        // button's disabled attribute, so the loop stops there.
                        if (keyVal.Value[0].ActionPerformed == cEnums.eActionType.Skipped)
                        {
                            // show clean button enabled
                            this.wbMain.Document.GetElementById("btnClean").SetAttribute("disabled", "");
                            break;
                        }
                    }
                }
                else
                {
                    // Shown only when the result list is empty.
                    this.wbMain.UIThread(LoadResultsAudioMessageWhenNoInfections);
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing page element, is only logged, and the page stays
                // as far as it got.
                this.oUtils.WriteToFile(string.Format("[{0}-loadResultData] Error: {1}", this, ex.Message));
            }
        }

        /// <summary>
        /// To show the Details of each detected Spyware
        /// </summary>
        public void viewDetails(string spywareName)
        {
            // The Windows settings entry opens its own dialog over all Windows settings entries.
            // Afterwards its checkbox and the counters are brought in line with the dialog's
            // choices, and the dialog's lists are copied back. Any other name shows only the entry
            // whose key equals it.
            try
            {
                //
                if (spywareName == ScanEngine.RegistryUtils.cRegistrySections.MalwareName_For_WindowsSettings)
                {
                    this.frmWinSettingsView = new Nags.frmWindowsSettings();
                    // The dialog gets a new dictionary built from the Windows settings entries of
                    // the result list.
                    this.frmWinSettingsView.DtResultsOfWinSettings = this.oMainForm.oScannerUI.oScanEngine.DFinalResultList.Where(x => x.Value[0].FoundArea == cEnums.eScanArea.WindowsSettings).ToDictionary(x => x.Key, x => x.Value);
                    // The checkbox sync below reads DtResultsOfWinSettings as the dialog left it.
                    this.oMainForm.Progress_Show(this.frmWinSettingsView, true);
                    this.oMainForm.Progress_Close(this.frmWinSettingsView);
                    // update action After close was clicked 
                    if (this.frmWinSettingsView.DtResultsOfWinSettings.Count(x => x.Value.Count(y => y.ActionPerformed == cEnums.eActionType.NoActionTaken) > 0) == 0)
                    {
                        // un-check
                        string sChecBoxId = "chk" + ScanEngine.RegistryUtils.cRegistrySections.MalwareName_For_WindowsSettings;
                        // Runs when no item remains at NoActionTaken. Unchecking and then passing
                        // true lowers iResultCount and marks every Windows settings item Skipped.
                        if (this.wbMain.Document.GetElementById(sChecBoxId) != null)
                        {
                            this.wbMain.Document.GetElementById(sChecBoxId).SetAttribute("checked", string.Empty);
                            ResultCheckChange(ScanEngine.RegistryUtils.cRegistrySections.MalwareName_For_WindowsSettings, true);
                        }
                    }
                    else
                    {
                        // check
                        string sChecBoxId = "chk" + ScanEngine.RegistryUtils.cRegistrySections.MalwareName_For_WindowsSettings;
                        // Checks the box only if it is not already checked, so iResultCount is not
                        // raised twice. Passing false keeps the per-item actions chosen in the
                        // dialog.
                        if (this.wbMain.Document.GetElementById(sChecBoxId) != null && !Convert.ToBoolean(this.wbMain.Document.GetElementById(sChecBoxId).GetAttribute("checked")))
                        {
                            this.wbMain.Document.GetElementById(sChecBoxId).SetAttribute("checked", "checked");
                            ResultCheckChange(ScanEngine.RegistryUtils.cRegistrySections.MalwareName_For_WindowsSettings, false);
                        }
                    }
                    // write the settings back to the results
                    this.frmWinSettingsView.DtResultsOfWinSettings.All(x =>
                    {
                        // All is used only to visit each entry; returning true makes it go through
                        // all of them. Each key already exists, so its list is replaced in place.
                        this.oMainForm.oScannerUI.oScanEngine.DFinalResultList[x.Key] = x.Value;
                        return true;
                    });
                }
                else
                {
                    //
                    if (this.frmViewDetails == null || this.frmViewDetails.IsDisposed)
                    {
                        // A closed or disposed details window is replaced, while an open one is
                        // reused.
                        this.frmViewDetails = new frmViewDetails();
                    }
                    //
                    this.frmViewDetails.CurrentItems = this.oMainForm.oScannerUI.oScanEngine.DFinalResultList.Where(x => x.Key.Equals(spywareName)).ToDictionary(x => x.Key, x => x.Value);
                    // Shows the details window through the main form's Progress_Show.
                    this.oMainForm.Progress_Show(this.frmViewDetails, true);
                    this.oMainForm.Progress_Close(this.frmViewDetails);
                    //
                }
            }
            catch (Exception ex)
            {
                this.oUtils.WriteToFile(string.Format("[{0}-viewDetails] Error:{1}", this, ex.Message));
            }
        }

        /// <summary>
        /// To load the Learnmore URL
        /// </summary>
        public void loadLearnMore(string spywareName)
        {
            try
            {
                // The URLLearnMore app setting is a format string whose {0} receives the spyware
                // name. A missing setting makes this call throw, and the error is only logged.
                Process.Start(String.Format(Convert.ToString(System.Configuration.ConfigurationManager.AppSettings["URLLearnMore"]), spywareName));
            }
            catch (Exception ex)
            {
                this.oUtils.WriteToFile(string.Format("[{0}-loadLearnMore] Error:{1}", this.Name, ex.Message));
            }
        }

        /// <summary>
        /// To Add the Spyware to Ignore list
        /// </summary>
        public void loadAddToIgnoreList(string spywareName, string sCategory)
        {
            try
            {
                bool bSpywareAlreadyExistsInIgnoreListTab;
                // The ignore-list key is the name and category joined with no separator, so "Foo"
                // and "Bar" give "FooBar".
                if (!this.oMainForm.oScannerUI.oScanEngine.AddToIgnoreList(string.Format("{0}{1}", spywareName, sCategory), cEnums.eIgnoreListType.Spyware, false, out bSpywareAlreadyExistsInIgnoreListTab))
                {
                    // When the engine refuses the entry, only an error box is shown and nothing
                    // else changes.
                    System.Windows.Forms.MessageBoxEx.Show(this, cResourceManager.LoadString("strErrors13"), cGlobal.GetProductNameFromDesc(), System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    // Both counters drop together, so the chkAll rule of equal counts still holds
                    // for the remaining rows.
                    if (iTotalResultCount > 0)
                    {
                        iResultCount--;
                        iTotalResultCount--;
                    }

                    // The entry stays in DFinalResultList with every item marked Ignored; other
                    // code recognises ignored entries by this value.
                    this.oMainForm.oScannerUI.oScanEngine.DFinalResultList[spywareName].ForEach(x => x.ActionPerformed = cEnums.eActionType.Ignored);

                    // udpate UI display
                    this.oMainForm.oScannerUI.TotalItemCount -= this.oMainForm.oScannerUI.oScanEngine.DFinalResultList[spywareName].Count;
                    // now update threat levels
                    if (this.oMainForm.oScannerUI.TotalItemCount == 0)
                    {
                        // With nothing left, all four threat levels are reset to zero.
                        this.oMainForm.oScannerUI.FileThreatLevel = this.oMainForm.oScannerUI.RegistryThreatLevel = this.oMainForm.oScannerUI.MemoryThreatLevel = this.oMainForm.oScannerUI.CookieThreatLevel = 0;
                    }
                    if (this.oMainForm.oScannerUI.TotalItemCount > 0)
                    {
                        // Entries whose first item is Ignored are left out. The lowest first-item
                        // ThreatLevel among the rest is written to all four levels, so remaining
                        // levels 3 and 1 give 1.
                        this.oMainForm.oScannerUI.CookieThreatLevel = this.oMainForm.oScannerUI.RegistryThreatLevel = this.oMainForm.oScannerUI.FileThreatLevel = this.oMainForm.oScannerUI.MemoryThreatLevel = (short)this.oMainForm.oScannerUI.oScanEngine.DFinalResultList.Where(x => !(x.Value[0].ActionPerformed == cEnums.eActionType.Ignored)).Min(x => x.Value[0].ThreatLevel);
                    }
                    // Log Serialization 
                    if (string.IsNullOrEmpty(this.oMainForm.m_CurrentLogName)) this.oMainForm.m_CurrentLogName = "SpyLog-" + DateTime.Now.ToString("MM-dd-yyyy-HH-mm-ss");
                    // The log name is made once from the current time and then reused, so later
                    // ignores rewrite the same log. The whole list is passed, ignored entries
                    // included.
                    this.oMainForm.oSerializer.SerializeToXML(this.oMainForm.oScannerUI.oScanEngine.DFinalResultList, this.oMainForm.m_CurrentLogName);
                    // The saved summary gets the remaining item count, and a threat level of 0
                    // once no items remain.
                    cGlobal.oScanSettings.SaveLastScanLogDetails(this.oMainForm.m_CurrentLogName, this.oMainForm.oScannerUI.TotalItemCount, 0, cGlobal.cRegDetails.IsRegistered, (this.oMainForm.oScannerUI.TotalItemCount > 0 ? this.oMainForm.oScannerUI.TotalThreatLevel : (short)0), this.oMainForm.oScannerUI.oScanEngine.FileScanCount, this.oMainForm.oScannerUI.TimeElapsed, cGlobal.GetApplicationVersion(), cGlobal.mScan.ScanType);
                    //
                    if (this.oMainForm.oScannerUI.TotalItemCount > 0)
                    {
                        // While items remain, only this row is removed and the labels are
                        // refreshed. Otherwise the body is reloaded and the clean-PC message is
                        // shown.
                        this.wbMain.UIThread(() => { wbMain.Document.InvokeScript("removeRow", new object[] { "row" + spywareName }); });
                        this.wbMain.UIThread(LoadVirusFoundAudioMessage);
                    }
                    else
                    {
                        this.wbMain.UIThread(LoadHtmlBody);
                        this.wbMain.UIThread(LoadResultsAudioMessage);
                        this.wbMain.UIThread(LoadCleanMyPCFeature);
                    }
                    //
                    cGlobal.oAppSettings.SaveSettings();

                    // report state
                    HomeClientExports.HomeClient.RpcSetStateInfo_(HomeClientExports.HomeClient.eStatuses.eStatusScanning, HomeClientExports.HomeClient.EXIT_CODES.EXIT_CODE_OK, HomeClientExports.HomeClient.OptCompleteStatuses.eNoneNeeded, 1);
                    // Processes pending window messages before returning to the page's script.
                    Application.DoEvents();
                }
            }
            catch (Exception ex)
            {
                // A failure part-way through leaves the earlier updates in place and is only
                // logged.
                this.oUtils.WriteToFile(string.Format("[{0}-loadAddToIgnoreList] Error:{1}", this, ex.Message));
            }

        }

        /// <summary>
        /// To Add Each spyware detected to the table in the screen
        /// </summary>
        public void AddResultToHTMLTable(KeyValuePair<string, List<cFoundItems>> oKeyVal)
        {
            // Builds the argument list for the page's AddRow function, whose parameters are read
            // by position. Any change here must keep this exact order of seventeen strings.
            try
            {
                //
                List<string> sParams = new List<string>();


                //
                string sRealName = oKeyVal.Key;
                // Only the text after the first backslash is displayed, so "C:\dir\a.exe" becomes
                // "dir\a.exe".
                if (sRealName.Contains(@"\"))
                {
                    sRealName = sRealName.Substring(sRealName.IndexOf(@"\") + 1);
                }
                // Names longer than 100 characters are cut to 100 and followed by "...".
                if (sRealName.Length > 100)
                {
                    sRealName = sRealName.Substring(0, 100) + "...";
                }

                sParams.Clear();
                sParams.Add("tblResults");
                // The full key is passed unmodified, and again near the end of the list, because
                // ids and callbacks on the page use it.
                sParams.Add(oKeyVal.Key);
                sParams.Add(sRealName);
                sParams.Add(string.Empty);
                // A category missing from dictCategoryImages throws here, so that row is not added
                // and the error is only logged.
                sParams.Add(cGlobal.dictCategoryImages[oKeyVal.Value[0].Category.ToString()].Key);
                sParams.Add(cResourceManager.LoadString("strThreat"));
                sParams.Add(oKeyVal.Value.Count.ToString());
                sParams.Add(string.Empty);
                sParams.Add(string.Empty);
                sParams.Add(cResourceManager.LoadString("strFeedBack"));
                sParams.Add(cResourceManager.LoadString("strCaution"));
                sParams.Add(cResourceManager.LoadString("strLearnMore1"));
                sParams.Add(cResourceManager.LoadString("strIgnoreThis"));

                // The raw numeric threat level is passed along with the text label below.
                sParams.Add(oKeyVal.Value[0].ThreatLevel.ToString());

                string sLevel = string.Empty;
                // Only levels 1 to 5 get a label. The number's text is parsed back into
                // eThreatLevel, and a result of None leaves the label empty.
                if ((oKeyVal.Value[0].ThreatLevel > 0) & (oKeyVal.Value[0].ThreatLevel <= 5))
                {
                    cEnums.eThreatLevel eThreatLevelTemp = (cEnums.eThreatLevel)Enum.Parse(typeof(cEnums.eThreatLevel), oKeyVal.Value[0].ThreatLevel.ToString());
                    if (eThreatLevelTemp != cEnums.eThreatLevel.None)
                    {
                        sLevel = cResourceManager.LoadString(EnumUtils.DBGeneralValueOf(eThreatLevelTemp));
                    }
                }

                sParams.Add(sLevel);
                sParams.Add(cResourceManager.LoadString("strDetails"));
                sParams.Add(oKeyVal.Key);
                // The final argument is empty for Skipped entries and "disabled" for all others.
                sParams.Add(oKeyVal.Value[0].ActionPerformed == cEnums.eActionType.Skipped ? "" : "disabled");
                // Pass these params to the web browser
                this.wbMain.UIThread(() => { wbMain.Document.InvokeScript("AddRow", sParams.ToArray()); });
            }
            catch (Exception ex)
            {
                this.oUtils.WriteToFile(string.Format("[{0}-AddResultToHTMLTable] Error:{1}", this, ex.Message));
            }
        }

        #endregion

        #region Click Events 

        /// <summary>
        /// To Hide Selection
        /// </summary>
        private void HideSelection()
        {
            // Expects the page to have a head element and a script element with id
            // "disableSelection".
            var head = wbMain.Document.GetElementsByTagName("head")[0];
            var scriptEl = wbMain.Document.CreateElement("script");
            // set the selection script via IHTMLScriptElement            
            ((IfacesEnumsStructsClasses.IHTMLScriptElement)(wbMain.Document.GetElementById("disableSelection").DomElement)).text = ASP.Properties.Resources.DisableSelection;
            // add css text via IHTMLDocument2                        
            var heads = wbMain.Document.DomDocument as IfacesEnumsStructsClasses.IHTMLDocument2;
            // Adds a new stylesheet to the document and fills it with the RCP resource text.
            IfacesEnumsStructsClasses.IHTMLStyleSheet oStyle = heads.createStyleSheet("", 0);
            oStyle.cssText = ASP.Properties.Resources.RCP;
        }

        /// <summary>
        /// Loads the respective strings into the javascript and calls the javascript function 
        /// </summary>
        /// <returns></returns>
        public string[] GetStrings()
        {
            // Returns the label strings for loadLblStage5, in the order that function reads them.
            // If an exception occurs, whatever was already added is returned.
            var strOpen = new List<string>();
            try
            {
                var sCurrentStatus = string.Empty;
                var sStage5Text = string.Empty;
                var lblSAP = string.Empty;
                var lblStage1 = string.Empty;
                var lblStage2 = string.Empty;
                var lblStage3 = string.Empty;
                var lblStage4 = string.Empty;
                var lblThreatsFound = string.Empty;
                var lblThreatsFound3 = string.Empty;
                var m_CurrentThreatFound = string.Empty;
                var lblScanResults = string.Empty;
                var lblFileName = string.Empty;
                var lblThreatType = string.Empty;
                var lblThreatLevel = string.Empty;
                //
                //
                cEnums.eCurrentStatus bInfectionFound = cEnums.eCurrentStatus.InfectionFound;
                // The status is InfectionFound unless no items remain, and then it is
                // InfectionCleaned.
                if (this.oMainForm.oScannerUI.TotalItemCount == 0)
                    bInfectionFound = cEnums.eCurrentStatus.InfectionCleaned;
                //
                sCurrentStatus = ((int)bInfectionFound).ToString();

                switch (bInfectionFound)
                {
                    case cEnums.eCurrentStatus.NotScannedYet:
                        sStage5Text = cResourceManager.LoadString("strResults10");
                        break;
                    case cEnums.eCurrentStatus.InfectionFound:
                        // For English, a count of 1 uses strResults7 and any other count uses
                        // strResults6; other languages use the two keys the other way round. The
                        // "XXX" placeholder is replaced with the count.
                        if (cGlobal.oScanSettings.CurrentLangSettings.NameAbbv.ToString() == "EN")
                        {
                            if (this.oMainForm.oScannerUI.TotalItemCount == 1)
                                sStage5Text = cResourceManager.LoadString("strResults7").Replace("XXX", Convert.ToString(this.oMainForm.oScannerUI.TotalItemCount));
                            else
                                sStage5Text = cResourceManager.LoadString("strResults6").Replace("XXX", Convert.ToString(this.oMainForm.oScannerUI.TotalItemCount));
                        }
                        else if (this.oMainForm.oScannerUI.TotalItemCount == 1)
                            sStage5Text = cResourceManager.LoadString("strResults6").Replace("XXX", Convert.ToString(this.oMainForm.oScannerUI.TotalItemCount));
                        else
                            sStage5Text = cResourceManager.LoadString("strResults7").Replace("XXX", Convert.ToString(this.oMainForm.oScannerUI.TotalItemCount));
                        break;
                    case cEnums.eCurrentStatus.InfectionCleaned:
                        // English uses strResults4 and other languages use strResults37.
                        if (cGlobal.oScanSettings.CurrentLangSettings.NameAbbv.ToString() == "EN")
                        {
                            sStage5Text = cResourceManager.LoadString("strResults4");
                        }
                        else
                        {
                            sStage5Text = cResourceManager.LoadString("strResults37");
                        }
                        break;
                }

                string strThreatFound = cResourceManager.LoadString("strResults3");
                string sptf = string.Empty;
                lblSAP = cResourceManager.LoadString("strResults9");
                lblStage1 = cResourceManager.LoadString("strThreat");
                // Removes the literal text "ThreatsFound" from the loaded string.
                lblStage4 = cResourceManager.LoadString("strResults1").Replace("ThreatsFound", "");
                lblStage3 = cResourceManager.LoadString("strResults2");
                lblStage2 = cResourceManager.LoadString("strResults5");
                // strResults8 is used for exactly one item and strResults11 for any other count.
                lblThreatsFound = this.oMainForm.oScannerUI.TotalItemCount == 1 ? cResourceManager.LoadString("strResults8") : cResourceManager.LoadString("strResults11");
                lblThreatsFound3 = this.oMainForm.oScannerUI.TotalItemCount.ToString();
                m_CurrentThreatFound = sCurrentStatus;
                lblScanResults = cResourceManager.LoadString("strResult11");
                lblFileName = cResourceManager.LoadString("strResult12");
                lblThreatType = cResourceManager.LoadString("strResult13");
                lblThreatLevel = cResourceManager.LoadString("strResult14");
                //
                strOpen.Add(sCurrentStatus);
                // With zero items, the status text fills the second slot. Otherwise strResults3
                // goes there and the status text moves to the last slot through sptf.
                if (Convert.ToInt32(lblThreatsFound3) == 0)
                {
                    strOpen.Add(sStage5Text);
                }
                else
                {
                    strOpen.Add(string.Format("{0}", strThreatFound));
                    sptf = sStage5Text;
                }
                strOpen.Add(lblSAP);
                strOpen.Add(lblStage1);
                strOpen.Add(lblStage2);
                strOpen.Add(lblStage3);
                strOpen.Add(lblStage4);
                strOpen.Add(lblThreatsFound);
                strOpen.Add(lblThreatsFound3);
                strOpen.Add(m_CurrentThreatFound);
                strOpen.Add(lblScanResults);
                strOpen.Add(lblFileName);
                strOpen.Add(lblThreatType);
                strOpen.Add(lblThreatLevel);
                // Empty when no items remain.
                strOpen.Add(sptf);
            }
            catch (Exception ex)
            {
                this.oUtils.WriteToFile(string.Format("[{0}-GetStrings] Error:{1}", this, ex.Message));
            }
            return strOpen.ToArray();
        }

        /// <summary>
        /// To Change the Result Check alues
        /// </summary>
        public void ResultCheckChange(string sChechBoxId)
        {
            // The one-argument form, called from the page, also updates the result list for the
            // Windows settings entry.
            ResultCheckChange(sChechBoxId, true);
        }

        /// <summary>
        /// To Change the Result Check values 
        /// </summary>
        public void ResultCheckChange(string sChechBoxId, bool bUpdateMailResultsListAlso)
        {
            // Reads the checkbox after the page has changed it. This is outside the try block, so
            // a missing checkbox throws to the caller instead of being logged.
            bool bIgnore = Convert.ToBoolean(this.wbMain.Document.GetElementById("chk" + sChechBoxId).GetAttribute("checked"));
            try
            {
                // 
                if (bIgnore)
                {
                    // Counters are clamped. With a total of 3 and a count of 3, unchecking one row
                    // gives 2 and clears chkAll, and checking it again gives 3 and sets chkAll.
                    if (this.iResultCount < this.iTotalResultCount) this.iResultCount++;
                }
                else
                {
                    if (this.iResultCount > 0) this.iResultCount--;
                }
                //
                this.wbMain.Document.GetElementById("chkAll").SetAttribute("checked", this.iResultCount == this.iTotalResultCount ? "checked" : "");
                // handle windows settings
                if ((sChechBoxId == ScanEngine.RegistryUtils.cRegistrySections.MalwareName_For_WindowsSettings) & bUpdateMailResultsListAlso)
                {
                    // Only the Windows settings entry is changed here: checked gives NoActionTaken
                    // and unchecked gives Skipped. Other entries are set in CleanSpywares.
                    this.oMainForm.oScannerUI.oScanEngine.DFinalResultList[sChechBoxId].ForEach(x => x.ActionPerformed = (bIgnore ? cEnums.eActionType.NoActionTaken : cEnums.eActionType.Skipped));
                }
            }
            catch (Exception ex)
            {
                this.oUtils.WriteToFile(string.Format("[{0}-ResultCheckChange] Error:{1}", this, ex.Message));
            }
        }

        /// <summary>
        /// To Check/UnCheck All
        /// </summary>
        public void CheckAll()
        {
            // Copies chkAll's state to every row checkbox, updates the Windows settings entry, and
            // resets the counters to match.
            bool bIgnore = Convert.ToBoolean(this.wbMain.Document.GetElementById("chkAll").GetAttribute("checked"));

            // reset
            this.oMainForm.oScannerUI.oScanEngine.DFinalResultList.All(x =>
            {
                // Entries without a checkbox on the page are skipped.
                if (this.wbMain.Document.GetElementById("chk" + x.Key) != null)
                {
                    this.wbMain.Document.GetElementById("chk" + x.Key).SetAttribute("checked", bIgnore ? "checked" : "");
                }
                return true;
            });
            // handle windows settings
            if (this.oMainForm.oScannerUI.oScanEngine.DFinalResultList.ContainsKey(ScanEngine.RegistryUtils.cRegistrySections.MalwareName_For_WindowsSettings))
            {
                // The Windows settings entry follows the same checked-to-NoActionTaken,
                // unchecked-to-Skipped rule as in ResultCheckChange.
                this.oMainForm.oScannerUI.oScanEngine.DFinalResultList[ScanEngine.RegistryUtils.cRegistrySections.MalwareName_For_WindowsSettings].ForEach(x => x.ActionPerformed = (bIgnore ? cEnums.eActionType.NoActionTaken : cEnums.eActionType.Skipped));
            }
            if (bIgnore)
            {
                // Checking all sets both counters to the list's full entry count.
                this.iResultCount = this.iTotalResultCount = this.oMainForm.oScannerUI.oScanEngine.DFinalResultList.Count;
            }
            else
            {
                // Unchecking all leaves the total unchanged, so chkAll stays unchecked until every
                // row is checked again.
                this.iResultCount = 0;
            }
        }

        /// <summary>
        /// To Clean spywares apon click of clean button
        /// </summary>
        public void CleanSpywares()
        {
            // Turns each checkbox on the page into the items' ActionPerformed values, then closes
            // the form. Entries with no checkbox keep their current actions.
            try
            {
                foreach (KeyValuePair<string, List<cFoundItems>> keyVal in this.oMainForm.oScannerUI.oScanEngine.DFinalResultList)
                {
                    HtmlElement ele = this.wbMain.Document.GetElementById("chk" + keyVal.Key);
                    if (ele != null)
                    {
                        bool bChecked = Convert.ToBoolean(this.wbMain.Document.GetElementById("chk" + keyVal.Key).GetAttribute("checked"));
                        if (keyVal.Value[0].FoundArea == ScanEngine.Core.cEnums.eScanArea.WindowsSettings)
                        {
                            // A checked Windows settings entry keeps the per-item actions chosen
                            // in its dialog; only unchecking it forces every item to Skipped.
                            keyVal.Value.ForEach(x => { if (!bChecked) x.ActionPerformed = cEnums.eActionType.Skipped; });
                        }
                        else
                        {
                            // Any other entry gives every item NoActionTaken when checked and
                            // Skipped when not.
                            keyVal.Value.ForEach(x => x.ActionPerformed = (bChecked ? cEnums.eActionType.NoActionTaken : cEnums.eActionType.Skipped));
                        }
                    }
                }
                // close
                this.Close();
            }
            catch (Exception ex)
            {
                // If an error occurs the form stays open and the error is only logged.
                this.oUtils.WriteToFile(string.Format("[{0}-CleanSpywares] Error:{1}", this.Name, ex.Message));
            }
        }

        /// <summary>
        /// Bring to Top 
        /// </summary>
        private void frmSpcResults_Load(object sender, EventArgs e)
        {
            // Setting TopMost on and then off raises the window without leaving it always on top;
            // cWin32APIs.ShowToFront then acts on the window handle.
            try
            {
                this.ShowInTaskbar = false;
                this.TopMost = true;
                this.Focus();
                this.BringToFront();
                this.TopMost = false;
                cWin32APIs.ShowToFront(this.Handle);
            }
            catch (Exception ex)
            {
                // Unlike the other handlers, this one shows the error in a message box instead of
                // logging it.
                MessageBox.Show(ex.Message);
            }
        }

        #endregion Click Events

        #endregion Methods

        #region Decorated 

        #region Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Fills the whole form; all screen content and interaction go through this control's
        /// document.
        /// </summary>
        private System.Windows.Forms.WebBrowser wbMain;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on explicit disposal, then lets the base Form
            // release the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.wbMain = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // wbMain
            // 
            this.wbMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbMain.Location = new System.Drawing.Point(0, 0);
            this.wbMain.Margin = new System.Windows.Forms.Padding(0);
            this.wbMain.MinimumSize = new System.Drawing.Size(1070, 685);
            this.wbMain.Name = "wbMain";
            this.wbMain.ScrollBarsEnabled = false;
            this.wbMain.Size = new System.Drawing.Size(1070, 685);
            this.wbMain.TabIndex = 2;
            // 
            // frmSpcResults
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1070, 685);
            this.Controls.Add(this.wbMain);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmSpcResults";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Results";
            this.Load += new System.EventHandler(this.frmSpcResults_Load);
            this.ResumeLayout(false);
        }
        #endregion

        #endregion Decorated

        #region Methods

        #region Designer Code

        /// <summary>
        /// Load the body of the html 
        /// </summary>
        private void LoadHtmlBody()
        {
            // Calls the page's own LoadHtmlBody script function.
            this.wbMain.Document.InvokeScript("LoadHtmlBody");
        }
        /// <summary>
        /// Load the Label text from Resource 
        /// </summary>
        private void LoadResultsAudioMessage()
        {
            // The strings from GetStrings are passed as separate script arguments, in their list
            // order.
            this.wbMain.Document.InvokeScript("loadLblStage5", this.GetStrings());
        }
        /// <summary>
        /// Load the Label text of no infections from Resource 
        /// </summary>
        private void LoadResultsAudioMessageWhenNoInfections()
        {
            // Passes strResults2 and an empty second argument to the page's showCMP function.
            this.wbMain.Document.InvokeScript("showCMP", new object[] { cResourceManager.LoadString("strResults2"), string.Empty });
        }
        /// <summary>
        /// Load the Label text of found infections from Resource 
        /// </summary>
        private void LoadVirusFoundAudioMessage()
        {
            // Makes the same call as LoadResultsAudioMessage; it is used after a row is removed
            // while items remain.
            this.wbMain.Document.InvokeScript("loadLblStage5", this.GetStrings());
        }
        /// <summary>
        /// Load the Clean My Pc feature and its label text from Resource 
        /// </summary>
        private void LoadCleanMyPCFeature()
        {
            // Makes the same showCMP call as LoadResultsAudioMessageWhenNoInfections; it is used
            // once the last remaining item has been ignored.
            this.wbMain.Document.InvokeScript("showCMP", new object[] { cResourceManager.LoadString("strResults2"), string.Empty });
        }

        #endregion

        #endregion
    }
}
