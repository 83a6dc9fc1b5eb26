/*
 * Shows scan results in a hosted WebBrowser page and lets that page's script drive removal,
 * ignoring, details, exports and false-positive reports through the public methods of this
 * control. The constructor loads the page from resources. When the document completes, scripts and
 * a stylesheet are injected and the language is selected. LoadScreen must then be called once the
 * control sits inside frmMain; it sends the text arrays and adds one table row per result group.
 * Most actions read and write the engine's DFinalResultList, keyed by spyware name, where each
 * list's first item stands for the whole group, while checkbox state lives in the page as elements
 * named "chkBox" plus the key.
 */
using ASP.Forms;
using ASP.Nags;

using HomeClientExports;

using IfacesEnumsStructsClasses;

using libyaraNET;

using Microsoft.Win32;
using Microsoft.Win32.TaskScheduler;

using ScanEngine;
using ScanEngine.Core;
using ScanEngine.RegistryUtils;
using ScanEngine.Utils;

using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Security.Principal;
using System.Web;
using System.Windows.Forms;
using System.Data.SQLite;

namespace ASP.UserControls
{
    /// <summary>
    /// ComVisible together with ObjectForScripting = this in the constructor lets the page's script
    /// call the public methods of this control, so renaming or removing a public member can break
    /// calls made from the HTML resource without any compile error.
    /// </summary>
    [ComVisible(true)]
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public class ucResultScreen : UserControl
    {
        /// <summary>
        /// Declaring the delegate 
        /// </summary>
        public delegate void delReportFPWindow(object sender, cFoundItems oitems);

        /// <summary>
        /// Declaring the event
        /// </summary>
        public event delReportFPWindow eReportFPWindow_event;

        /// <summary>
        /// Used here to write exception messages to the log file and, in LoadExportLog, to find log
        /// paths and to build and transform the export XML.
        /// </summary>
        CUtils m_DrCUtils = null;

        /// <summary>
        /// Parent form, set in LoadScreen; most methods reach the scan engine and result dictionary
        /// through it, so before LoadScreen has run they throw, and methods with a try block only
        /// log the error.
        /// </summary>
        frmMain mainFormObj;

        frmShowTransDialog m_ProgressForm = null;
        /// <summary>
        /// Holds the Windows settings dialog opened from the details button, whose edited
        /// dictionary is read back after it closes.
        /// </summary>
        Nags.frmWindowsSettings m_WIN85frm = null;
        /// <summary>
        /// Result groups shown in the currently expanded details view; toolStripMenuItem2_Click
        /// searches it to find the item the context menu was opened on.
        /// </summary>
        Dictionary<string, List<cFoundItems>> DtGroupedData = null;
        /// <summary>
        /// Location string passed from the page in showContextMenu; matched by prefix against item
        /// locations when a false positive is reported.
        /// </summary>
        String LoadLocation = null;
        /// <summary>
        /// Number of result groups listed when loadResultData ran, reduced by one for each group
        /// sent to the ignore list; upper bound for MessageUNDOCount.
        /// </summary>
        int MessageCount = 0;
        /// <summary>
        /// Number of groups currently checked. It starts equal to MessageCount, and
        /// ResultCheckChange keeps it between 0 and MessageCount; when both counters are equal the
        /// remove-selected element gets data-hidden set to true.
        /// </summary>
        int MessageUNDOCount = 0;

        /// <summary>
        /// Static, so the expanded or collapsed state of the details view is shared by every
        /// instance of this control; AddResultToHTMLTable_ViewDetails toggles on it and both the
        /// collapse path and the ignore-from-details path reset it.
        /// </summary>
        public static bool bIsViewDetailsExpanded = false;

        private System.ComponentModel.IContainer components = null;
        public System.Windows.Forms.WebBrowser webResult;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;

        public ucResultScreen()
        {
            //Default Constructor
            InitializeComponent();
            m_DrCUtils = new CUtils();
            m_ProgressForm = new frmShowTransDialog();

            GC.Collect();
            webResult.AllowWebBrowserDrop = false;
            webResult.IsWebBrowserContextMenuEnabled = false;
            webResult.WebBrowserShortcutsEnabled = false;
            // Exposes this control to the page's script as window.external, which is why the class
            // is ComVisible.
            webResult.ObjectForScripting = this;
            webResult.ScriptErrorsSuppressed = cGlobal.IsDotNetError;
            // Setting DocumentText loads the page asynchronously, so Document is not ready here;
            // work that needs the DOM waits for the DocumentCompleted handler wired below and for
            // LoadScreen.
            webResult.DocumentText = Properties.Resources.ASP_2021_Scan_Result;
            webResult.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(DocumentCompletToLoadImages);
            webResult.PreviewKeyDown += new PreviewKeyDownEventHandler(webResultPreviewKeyDown);
            // The control handles its own false-positive event, so raising it from the context
            // menu opens the feedback form in OnReportFPWindow_event.
            this.eReportFPWindow_event += new delReportFPWindow(OnReportFPWindow_event);
            Application.DoEvents();
        }

        /// <summary>
        /// Browser shortcuts are turned off in the constructor, and this handler opens the help URL
        /// from cGlobal when F1 is pressed while the browser has focus.
        /// </summary>
        private void webResultPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                Process.Start(cGlobal.GetHelpUrl());
            }
        }

        /// <summary>
        /// Runs on each completed navigation of webResult. It first fills the injected scripts and
        /// stylesheet, then calls selectLanguage with the current language abbreviation, which
        /// needs those scripts to be in place.
        /// </summary>
        private void DocumentCompletToLoadImages(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            AddJavascriptToWebResult();
            webResult.Document.InvokeScript("selectLanguage", new String[] { cGlobal.oScanSettings.CurrentLangSettings.NameAbbv });
        }

        /// <summary>
        /// Must run after this control has been added to frmMain, because it takes the parent as
        /// mainFormObj, and after the page has finished loading. The order is: initialise the page,
        /// send the two text arrays, add the result rows, then apply the language again so the
        /// newly added rows are translated.
        /// </summary>
        public void LoadScreen()
        {
            mainFormObj = this.Parent as frmMain;
            webResult.UIThread(() => webResult.Document.InvokeScript("InitialSettings"));
            webResult.UIThread(() => webResult.Document.InvokeScript("onupdateSpywareResult", GetStrings()));
            webResult.UIThread(() => webResult.Document.InvokeScript("onupdateSpywareResult_New", GetStrings_New()));
            loadResultData();
            webResult.UIThread(() => webResult.Document.InvokeScript("selectLanguage", new string[] { cGlobal.oScanSettings.CurrentLangSettings.NameAbbv.ToString() }));
        }

        /// <summary>
        /// Handler for eReportFPWindow_event: shows a false-positive feedback form for the chosen
        /// item through frmMain's Progress_Show and closes it afterwards with Progress_Close;
        /// errors are only logged.
        /// </summary>
        private void OnReportFPWindow_event(Object sender, cFoundItems oitems)
        {
            try
            {
                frmSubmitFeedback oSubmitFeedback = new frmSubmitFeedback(oitems, cEnums.eFeedbackType.ReportFalsePositive);
                ((frmMain)this.Parent).Progress_Show(oSubmitFeedback, true);
                ((frmMain)this.Parent).Progress_Close();
            }
            catch (Exception ex)
            {
                m_DrCUtils.WriteToFile(string.Format("Function:{0} Message:{1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Called from the page. The app setting SpywareLearnMoreURL is used as a format string
        /// whose {0} is replaced by the spyware name, and the resulting text is opened with the
        /// shell.
        /// </summary>
        public void loadLearnMore(string spywareName)
        {
            try
            {
                System.Diagnostics.Process.Start(string.Format(Convert.ToString(ConfigurationManager.AppSettings["SpywareLearnMoreURL"]), spywareName));
            }
            catch (Exception exp)
            {
                m_DrCUtils.WriteToFile(string.Format("Function:{0} Message:{1}", this.Name, exp.Message));
            }
        }

        /// <summary>
        /// Ignore action started from inside the details view: it restores the list layout and
        /// resets the expanded flag, so the next View Details click opens again, then runs the
        /// normal ignore path.
        /// </summary>
        public void loadAddToIgnoreList_VD(string spywareName, string sCategory)
        {
            try
            {
                LoadCommonScreen();
                webResult.UIThread(() => webResult.Document.GetElementById("dvViewDetails").Style = "display:inline");
                bIsViewDetailsExpanded = false;
                loadAddToIgnoreList(spywareName, sCategory);
            }
            catch (Exception exp)
            {
                m_DrCUtils.WriteToFile(string.Format("Function:{0} Message:{1}", this, exp.Message));
            }


        }

        /// <summary>
        /// Sends the group to the engine's ignore list under the key "name###category", e.g.
        /// "Foo###Adware" for spywareName Foo and sCategory Adware. On success the group stays in
        /// DFinalResultList with its items marked Ignored, counts and threat levels are
        /// recalculated, the log and last-scan summary are saved, and the page is refreshed; on
        /// failure only an error box is shown.
        /// </summary>
        public void loadAddToIgnoreList(string spywareName, string sCategory)
        {
            try
            {
                bool isIgnoreAll = false;
                if (mainFormObj.oScannerUI.oScanEngine.AddToIgnoreList(string.Format("{0}###{1}", spywareName, sCategory), cEnums.eIgnoreListType.Spyware, false, out isIgnoreAll))
                {
                    // The ignored group leaves the selectable list, so both counters drop by one;
                    // the check keeps them from going below zero.
                    if (MessageCount > 0)
                    {
                        MessageUNDOCount--;
                        MessageCount--;
                    }
                    mainFormObj.oScannerUI.oScanEngine.DFinalResultList[spywareName].ForEach(x => x.ActionPerformed = cEnums.eActionType.Ignored);
                    // TotalItemCount counts single items, not groups: ignoring a group of 4 items
                    // when the total is 10 leaves 6.
                    mainFormObj.oScannerUI.TotalItemCount = mainFormObj.oScannerUI.TotalItemCount - mainFormObj.oScannerUI.oScanEngine.DFinalResultList[spywareName].Count;

                    if (mainFormObj.oScannerUI.TotalItemCount == 0)
                    {
                        // With no items left, all four area threat levels are reset to 0.
                        mainFormObj.oScannerUI.CookieThreatLevel = mainFormObj.oScannerUI.RegistryThreatLevel = mainFormObj.oScannerUI.FileThreatLevel = mainFormObj.oScannerUI.MemoryThreatLevel = 0;
                    }

                    if (mainFormObj.oScannerUI.TotalItemCount > 0)
                    {
                        // All four area levels get the same value, the lowest ThreatLevel among
                        // the first items of groups that are not ignored. With remaining groups at
                        // levels 3 and 5, each level becomes 3.
                        mainFormObj.oScannerUI.CookieThreatLevel = mainFormObj.oScannerUI.RegistryThreatLevel = mainFormObj.oScannerUI.FileThreatLevel = mainFormObj.oScannerUI.MemoryThreatLevel = mainFormObj.oScannerUI.oScanEngine.DFinalResultList.Where(x => x.Value[0].ActionPerformed != cEnums.eActionType.Ignored).Min(x => x.Value[0].ThreatLevel);
                    }

                    // A log name is created only when none exists yet, so later ignores in the
                    // same session serialize under the same name.
                    if (string.IsNullOrEmpty(mainFormObj.m_CurrentLogName) == true)
                        mainFormObj.m_CurrentLogName = "Last Scan Log - " + DateTime.Now.ToString("dd/MM/yyyy_hhmmss");

                    // Serializes the whole dictionary, Ignored marks included, then records the
                    // summary of this scan with the reduced item count.
                    mainFormObj.oSerializer.SerializeToXML(mainFormObj.oScannerUI.oScanEngine.DFinalResultList, mainFormObj.m_CurrentLogName);
                    cGlobal.oScanSettings.SaveLastScanLogDetails(mainFormObj.m_CurrentLogName, mainFormObj.oScannerUI.TotalItemCount, 0, cGlobal.cRegDetails.IsRegistered, mainFormObj.oScannerUI.TotalThreatLevel, mainFormObj.oScannerUI.oScanEngine.FileScanCount, mainFormObj.oScannerUI.TimeElapsed, cGlobal.GetApplicationVersion(), cGlobal.oCurrentScanOptions.ScanType);

                    // With items left, the script receives the row id "tr" plus the spyware name
                    // and the summary text is refreshed. With none left, the button list and
                    // detail sections are hidden and the no-infection text is shown.
                    if (mainFormObj.oScannerUI.TotalItemCount > 0)
                    {
                        webResult.UIThread(() => webResult.Document.InvokeScript("ButtonfrRemoveSelectedShow", new object[] { "tr" + spywareName }));
                        webResult.UIThread(() => webResult.Document.InvokeScript("onupdateResult", GetStrings()));
                    }
                    else
                    {
                        webResult.UIThread(() => webResult.Document.InvokeScript("HideButtonsList"));
                        webResult.UIThread(() => webResult.Document.InvokeScript("SetSummaryMessagesAndStatus"));
                        webResult.UIThread(() => webResult.Document.InvokeScript("onupdateResult", GetStrings()));
                        // The no-infection text goes through the same script function that
                        // loadResultData uses when the result list is empty.
                        webResult.UIThread(() => webResult.Document.InvokeScript("onupdateMessage_New", GetStrings_NoInfectionsFound()));
                        webResult.UIThread(() => webResult.Document.GetElementById("dvtitleHeader").Style = "display:none");
                        webResult.UIThread(() => webResult.Document.GetElementById("dvMessageData").Style = "display:none");
                    }

                    // Persists settings and reports the status to HomeClient; DoEvents then
                    // processes pending window messages before control returns to the calling
                    // script.
                    cGlobal.oAppSettings.SaveSettings();
                    HomeClient.RpcSetStateInfo_(HomeClient.eStatuses.eStatusScanning, HomeClient.EXIT_CODES.EXIT_CODE_OK, HomeClient.OptCompleteStatuses.eNoneNeeded, 1);
                    Application.DoEvents();
                }
                else
                {
                    cMessageBox.Show((Form)mainFormObj, cResourceManager.LoadString("Sel_files_Ignore_List_failed"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Error);
                }
            }
            catch (Exception exp)
            {
                m_DrCUtils.WriteToFile(string.Format("Function:{0} Message:{1}", this, exp.Message));
            }

        }

        /// <summary>
        /// Switches the page from the list to the details layout. Script first clears earlier
        /// details; then the header, details, back and message sections are shown and the list is
        /// hidden, and finally the outer row for the chosen spyware is added.
        /// </summary>
        private void LoadViewDetailsScreen(string sSearchSpyware)
        {
            try
            {
                webResult.UIThread(() => webResult.Document.InvokeScript("clearData"));
                webResult.UIThread(() => webResult.Document.InvokeScript("onclearResultMessageandRemove"));
                webResult.UIThread(() => webResult.Document.InvokeScript("onclearResultRemoveWindow"));
                webResult.UIThread(() => webResult.Document.GetElementById("dvtitleHeader").Style = "display:block");
                webResult.UIThread(() => webResult.Document.GetElementById("dvViewDetailsData").Style = "display:block");
                webResult.UIThread(() => webResult.Document.GetElementById("dvBack").Style = "display:block");
                webResult.UIThread(() => webResult.Document.GetElementById("dvResultList").Style = "display:none");
                webResult.UIThread(() => webResult.Document.GetElementById("dvMessageData").Style = "display:block");
                loadResultData_VD_Main(sSearchSpyware);
                webResult.UIThread(() => webResult.Invalidate());
            }
            catch (Exception exp)
            {
                m_DrCUtils.WriteToFile(string.Format("Function:{0} Message:{1}", this, exp.Message));
            }
        }

        /// <summary>
        /// Reverse of LoadViewDetailsScreen: hides the header, message and back sections and shows
        /// the result list again.
        /// </summary>
        private void LoadCommonScreen()
        {
            try
            {
                webResult.UIThread(() => webResult.Document.GetElementById("dvtitleHeader").Style = "display:none");
                webResult.UIThread(() => webResult.Document.GetElementById("dvMessageData").Style = "display:none");
                webResult.UIThread(() => webResult.Document.GetElementById("dvBack").Style = "display:none");
                webResult.UIThread(() => webResult.Document.GetElementById("dvResultList").Style = "display:block");
                webResult.UIThread(() => webResult.Invalidate());
            }
            catch (Exception exp)
            {
                m_DrCUtils.WriteToFile(string.Format("Function:{0} Message:{1}", this, exp.Message));
            }
        }

        /// <summary>
        /// Called before removal: copies each group's checkbox state from the page into
        /// ActionPerformed, then hands over to frmMain.CleanSpywares only when at least one item is
        /// still set to NoActionTaken.
        /// </summary>
        public void CleanSpywares()
        {
            try
            {
                foreach (KeyValuePair<string, List<cFoundItems>> oKeyVal in mainFormObj.oScannerUI.oScanEngine.DFinalResultList)
                {
                    // Groups without a checkbox in the page keep their current actions.
                    if (webResult.Document.GetElementById("chkBox" + oKeyVal.Key) != null)
                    {
                        bool isChecked = Convert.ToBoolean(webResult.Document.GetElementById("chkBox" + oKeyVal.Key).GetAttribute("checked"));
                        // For the Windows settings group, a checked box keeps the per-item choices
                        // made in its settings dialog, and only unchecking overrides them with
                        // Skipped. Other groups get the same action on all items from the box.
                        if (oKeyVal.Value[0].FoundArea == cEnums.eScanArea.WindowsSettings)
                        {
                            oKeyVal.Value.ForEach(x =>
                            {
                                if (!isChecked)
                                    x.ActionPerformed = cEnums.eActionType.Skipped;
                            });
                        }
                        else
                        {
                            oKeyVal.Value.ForEach(x => x.ActionPerformed = isChecked ? cEnums.eActionType.NoActionTaken : cEnums.eActionType.Skipped);
                        }
                    }
                }

                // Counts the groups that have at least one NoActionTaken item. Zero, for example
                // when every box is unchecked, means nothing is selected, so the user is asked to
                // select items and no cleaning starts.
                if (mainFormObj.oScannerUI.oScanEngine.DFinalResultList.Count(x => x.Value.Count(y => y.ActionPerformed == cEnums.eActionType.NoActionTaken) > 0) == 0)
                {
                    cMessageBox.Show((Form)mainFormObj, cResourceManager.LoadString("Select_items_to_remove"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Error);
                    return;
                }
                mainFormObj.CleanSpywares();
            }
            catch (Exception exp)
            {
                m_DrCUtils.WriteToFile(string.Format("Function:{0} Message:{1}", this.Name, exp.Message));
            }
        }

        /// <summary>
        /// Switches frmMain to another screen and selects the custom scan option there by calling
        /// its click handler with a null event argument.
        /// </summary>
        public void ShowCustomScanner()
        {
            ((frmMain)this.Parent).ShowScreen(5, 5, true);
            ((frmMain)this.Parent).oSettingsUI.rbCustomScan_Click(this, null);
        }

        /// <summary>
        /// Passes the value from the page unchanged to frmMain.ShowScanner; there is no try block,
        /// so a parent that is not frmMain throws InvalidCastException to the caller.
        /// </summary>
        public void LoadBaseScanner(object prompt)
        {
            ((frmMain)this.Parent).ShowScanner(prompt);
        }

        public void GoToHomeScreen()
        {
            ((frmMain)this.Parent).ShowScreen(1, 1, true);
        }

        /// <summary>
        /// Fills the result list. It resets both counters to the number of groups and shows the
        /// list layout. If there are groups, it adds one row per group with the header box checked;
        /// if the dictionary is empty, it hides the header box and shows the no-infection text.
        /// </summary>
        public void loadResultData()
        {
            try
            {
                // Both counters start at the number of groups, so every group counts as checked,
                // matching the checked header box set below.
                MessageUNDOCount = MessageCount = mainFormObj.oScannerUI.oScanEngine.DFinalResultList.Count;
                webResult.UIThread(() => webResult.Document.GetElementById("dvtitleHeader").Style = "display:none");
                webResult.UIThread(() => webResult.Document.GetElementById("dvMessageData").Style = "display:none");
                webResult.UIThread(() => webResult.Document.GetElementById("dvBack").Style = "display:none");
                webResult.UIThread(() => webResult.Document.GetElementById("dvResultList").Style = "display:block");
                if (mainFormObj.oScannerUI.oScanEngine.DFinalResultList.Count > 0)
                {
                    webResult.UIThread(() => webResult.Document.GetElementById("chkBoxHeader").Style = "display:block");
                    webResult.Document.GetElementById("chkBoxHeader").SetAttribute("checked", "true");
                    webResult.UIThread(() => webResult.Document.GetElementById("dvNoThreats").Style = "display:none");
                    webResult.UIThread(() => webResult.Document.GetElementById("dvButtonsList").Style = "display:block");
                    webResult.UIThread(() => webResult.Document.GetElementById("dvSummary").Style = "display:inline-block");
                    webResult.UIThread(() => webResult.Document.GetElementById("dvRestartMessage").Style = "display:none");
                    webResult.UIThread(() => webResult.Document.GetElementById("dvInfoMessages").Style = "display:none");
                    // Windows settings groups are added first and all other groups after them, so
                    // the settings row sits at the top of the table. Value[0] requires each group
                    // list to hold at least one item; an empty list throws, and the remaining rows
                    // are not added.
                    foreach (KeyValuePair<string, List<cFoundItems>> oKeyVal in mainFormObj.oScannerUI.oScanEngine.DFinalResultList.Where(x => x.Value[0].FoundArea == cEnums.eScanArea.WindowsSettings).ToDictionary(x => x.Key, x => x.Value))
                    {
                        AddResultToHTMLTable(oKeyVal);
                    }
                    foreach (KeyValuePair<string, List<cFoundItems>> oKeyVal in mainFormObj.oScannerUI.oScanEngine.DFinalResultList.Where(x => x.Value[0].FoundArea != cEnums.eScanArea.WindowsSettings).ToDictionary(x => x.Key, x => x.Value))
                    {
                        AddResultToHTMLTable(oKeyVal);
                    }
                }
                else
                {
                    webResult.UIThread(() => webResult.Document.GetElementById("chkBoxHeader").Style = "display:none");
                    webResult.UIThread(() => webResult.Document.InvokeScript("onupdateMessage_New", GetStrings_NoInfectionsFound()));
                }
            }
            catch (Exception exp)
            {
                m_DrCUtils.WriteToFile(string.Format("Function:{0} Message:{1}", this, exp.Message));
            }
        }

        /// <summary>
        /// Adds the outer summary row of the details view for each group whose first item's
        /// SpywareName equals the argument; this matches on the item's name, not on the dictionary
        /// key.
        /// </summary>
        public void loadResultData_VD_Main(string sypware)
        {
            try
            {
                if (mainFormObj.oScannerUI.oScanEngine.DFinalResultList.Count > 0)
                {
                    foreach (KeyValuePair<string, List<cFoundItems>> oKeyVal in mainFormObj.oScannerUI.oScanEngine.DFinalResultList.Where(x => x.Value[0].SpywareName == sypware).ToDictionary(x => x.Key, x => x.Value))
                    {
                        AddResultToHTMLTable_VD_Outer(oKeyVal);
                    }
                }


            }
            catch (Exception exp)
            {
                m_DrCUtils.WriteToFile(string.Format("Function:{0} Message:{1}", this, exp.Message));
            }
        }

        /// <summary>
        /// Builds one row for the script function onupdateResultData as a plain string array of 16
        /// values. Only their position identifies them, so adding or reordering entries changes
        /// what the script receives at each index.
        /// </summary>
        public void AddResultToHTMLTable(KeyValuePair<string, List<cFoundItems>> oKeyVal)
        {
            try
            {
                List<string> oRow = new List<string>();
                // The display name is the text after the first backslash, cut to 12 characters
                // plus "..."; e.g. "Trojan\Foo.BarBazQuxLong" becomes "Foo.BarBazQu...". The full
                // key is still sent as the second and the last entry.
                string sTemp = oKeyVal.Key;
                if (sTemp.Contains("\\"))
                    sTemp = sTemp.Substring(sTemp.IndexOf("\\") + 1);
                if (sTemp.Length > 12) sTemp = sTemp.Substring(0, 12) + "...";

                oRow.Clear();
                oRow.Add("false");
                oRow.Add(oKeyVal.Key);
                oRow.Add(sTemp);
                oRow.Add(string.Empty);
                // DCategoryNames must contain the category's ToString() text; otherwise the lookup
                // throws, and the catch skips this row.
                oRow.Add(cGlobal.DCategoryNames[oKeyVal.Value[0].Category.ToString()].Key);
                oRow.Add(cResourceManager.LoadString("Threats"));
                oRow.Add(oKeyVal.Value.Count.ToString());
                oRow.Add(string.Empty);
                oRow.Add(string.Empty);
                oRow.Add(cResourceManager.LoadString("Threat_Level"));
                oRow.Add(cResourceManager.LoadString("Threat_Detected_By"));
                oRow.Add(oKeyVal.Value[0].ThreatLevel.ToString());
                string sThreatLevel = string.Empty;
                if (oKeyVal.Value[0].ThreatLevel > 0 || oKeyVal.Value[0].ThreatLevel <= 5)
                {
                    // Enum.Parse accepts the numeric text, so a level of 3 becomes the
                    // eThreatLevel member with value 3. The localized label is loaded unless the
                    // level is UNKNOWN, which leaves the label empty.
                    cEnums.eThreatLevel oThreatLevel = (cEnums.eThreatLevel)Enum.Parse(typeof(cEnums.eThreatLevel), oKeyVal.Value[0].ThreatLevel.ToString());
                    if (oThreatLevel != cEnums.eThreatLevel.UNKNOWN)
                        sThreatLevel = cResourceManager.LoadString(EnumUtils.DBGeneralValueOf(oThreatLevel));
                }
                // Level 5 or 0 selects the "antiviruslower" text for the detected-by column; any
                // other level selects the anti-spyware text.
                if (oKeyVal.Value[0].ThreatLevel == 5 || oKeyVal.Value[0].ThreatLevel == 0)
                {
                    oRow.Add(cResourceManager.LoadString("antiviruslower"));
                }
                else
                    oRow.Add(cResourceManager.LoadString("Anti_Spyware"));
                oRow.Add(sThreatLevel);
                oRow.Add(cResourceManager.LoadString("ViewDetails"));
                oRow.Add(oKeyVal.Key);
                webResult.UIThread(() => webResult.Document.InvokeScript("onupdateResultData", oRow.ToArray()));
            }
            catch (Exception exp)
            {
                m_DrCUtils.WriteToFile(string.Format("Function:{0} Message:{1}", this, exp.Message));
            }
        }
        /// <summary>
        /// Same layout as AddResultToHTMLTable, used for the outer row of the details view, with
        /// three differences: the display name is cut at 22 characters, the detected-by text for
        /// levels other than 0 and 5 comes from the display-name resource, and the row goes to
        /// onupdateResultDataVD.
        /// </summary>
        public void AddResultToHTMLTable_VD_Outer(KeyValuePair<string, List<cFoundItems>> oKeyVal)
        {
            try
            {
                List<string> oRow = new List<string>();
                string sTemp = oKeyVal.Key;
                if (sTemp.Contains("\\"))
                    sTemp = sTemp.Substring(sTemp.IndexOf("\\") + 1);
                if (sTemp.Length > 22) sTemp = sTemp.Substring(0, 22) + "...";

                oRow.Clear();
                oRow.Add("false");
                oRow.Add(oKeyVal.Key);
                oRow.Add(sTemp);
                oRow.Add(string.Empty);
                oRow.Add(cGlobal.DCategoryNames[oKeyVal.Value[0].Category.ToString()].Key);
                oRow.Add(cResourceManager.LoadString("Threats"));
                oRow.Add(oKeyVal.Value.Count.ToString());
                oRow.Add(string.Empty);
                oRow.Add(string.Empty);
                oRow.Add(cResourceManager.LoadString("Threat_Level"));
                oRow.Add(cResourceManager.LoadString("Threat_Detected_By"));
                oRow.Add(oKeyVal.Value[0].ThreatLevel.ToString());
                string sThreatLevel = string.Empty;
                if ((oKeyVal.Value[0].ThreatLevel > 0 || oKeyVal.Value[0].ThreatLevel <= 5))
                {
                    cEnums.eThreatLevel oThreatLevel = (cEnums.eThreatLevel)Enum.Parse(typeof(cEnums.eThreatLevel), oKeyVal.Value[0].ThreatLevel.ToString());
                    if (oThreatLevel != cEnums.eThreatLevel.UNKNOWN)
                        sThreatLevel = cResourceManager.LoadString(EnumUtils.DBGeneralValueOf(oThreatLevel));
                }

                if (oKeyVal.Value[0].ThreatLevel == 5 || oKeyVal.Value[0].ThreatLevel == 0)
                {
                    oRow.Add(cResourceManager.LoadString("antiviruslower"));
                }
                else
                    oRow.Add(cResourceManager.LoadString("Anti_Spyware_DisplayName"));

                oRow.Add(sThreatLevel);
                oRow.Add(cResourceManager.LoadString("ViewDetails"));
                oRow.Add(oKeyVal.Key);
                webResult.UIThread(() => webResult.Document.InvokeScript("onupdateResultDataVD", oRow.ToArray()));
            }
            catch (Exception exp)
            {
                m_DrCUtils.WriteToFile(string.Format("Function:{0} Message:{1}", this, exp.Message));
            }
        }
        /// <summary>
        /// Called by the View Details button and acts as a toggle. When collapsed, it either opens
        /// the Windows settings dialog for that special group or expands a details view listing
        /// each item of the chosen group. When expanded, it returns to the list.
        /// </summary>
        public void AddResultToHTMLTable_ViewDetails(string spywareName)
        {
            try
            {
                if (!bIsViewDetailsExpanded)
                {
                    // The Windows settings group is edited in a separate dialog rather than the
                    // details page. The dialog receives a new dictionary holding the same List
                    // objects as DFinalResultList, so per-item changes made there show in the main
                    // results.
                    if (spywareName.Equals(cRegistrySections.MalwareName_For_WindowsSettings))
                    {
                        m_WIN85frm = new Nags.frmWindowsSettings();
                        m_WIN85frm.DtResultsOfWinSettings = mainFormObj.oScannerUI.oScanEngine.DFinalResultList.Where(x => x.Value[0].FoundArea == cEnums.eScanArea.WindowsSettings).ToDictionary(x => x.Key, x => x.Value);
                        ((frmMain)this.Parent).Progress_Show(m_WIN85frm, true);
                        ((frmMain)this.Parent).Progress_Close(m_WIN85frm);
                        // If the dialog left no item at NoActionTaken, the group's box is cleared
                        // and ResultCheckChange updates the counters and actions. If some item is
                        // still selected while the box was unchecked, the box is checked again and
                        // ResultCheckChange runs the same way.
                        if (m_WIN85frm.DtResultsOfWinSettings.Count(x => x.Value.Count(y => y.ActionPerformed == cEnums.eActionType.NoActionTaken) > 0) == 0)
                        {
                            string htmlElementId = "chkBox" + cRegistrySections.MalwareName_For_WindowsSettings;
                            if (webResult.Document.GetElementById(htmlElementId) != null)
                            {
                                webResult.Document.GetElementById(htmlElementId).SetAttribute("checked", string.Empty);
                                ResultCheckChange(cRegistrySections.MalwareName_For_WindowsSettings, true);
                            }
                        }
                        else
                        {
                            string htmlElementId = "chkBox" + cRegistrySections.MalwareName_For_WindowsSettings;
                            if (webResult.Document.GetElementById(htmlElementId) != null && !Convert.ToBoolean(webResult.Document.GetElementById(htmlElementId).GetAttribute("checked")))
                            {
                                webResult.Document.GetElementById(htmlElementId).SetAttribute("checked", "true");
                                ResultCheckChange(cRegistrySections.MalwareName_For_WindowsSettings, false);
                            }
                        }
                        // Writes each list from the dialog back under its key. All is used only to
                        // visit every entry, so the lambda returns true to keep it going.
                        m_WIN85frm.DtResultsOfWinSettings.All(x => { mainFormObj.oScannerUI.oScanEngine.DFinalResultList[x.Key] = x.Value; return true; });
                    }
                    else
                    {
                        // The flag is set before the page is built, so a second click collapses
                        // the view even if a later step throws and is logged.
                        bIsViewDetailsExpanded = true;
                        LoadViewDetailsScreen(spywareName);
                        webResult.UIThread(() => webResult.Document.InvokeScript("onclickViewDetails"));

                        // Only the exact key matches, giving at most one group, which is kept in
                        // DtGroupedData for the false-positive context menu.
                        Dictionary<string, List<cFoundItems>> dtFilteredResult = mainFormObj.oScannerUI.oScanEngine.DFinalResultList.Where(x => x.Key.Equals(spywareName)).ToDictionary(x => x.Key, x => x.Value);

                        DtGroupedData = null;
                        DtGroupedData = new Dictionary<string, List<cFoundItems>>();
                        DtGroupedData = dtFilteredResult;

                        foreach (KeyValuePair<string, List<cFoundItems>> oKeyVal in dtFilteredResult)
                        {
                            foreach (cFoundItems oitems in oKeyVal.Value)
                            {
                                List<string> oRow = new List<string>();
                                string sTemp = oKeyVal.Key;
                                if (sTemp.Contains("\\"))
                                    sTemp = sTemp.Substring(sTemp.IndexOf("\\") + 1);
                                if (sTemp.Length > 40) sTemp = sTemp.Substring(0, 40) + "...";
                                oRow.Clear();
                                // Each item row has four entries: spyware name, localized scan
                                // area, location and group key, sent to addNewResultToVDPage. None
                                // and areas without a case, such as RegistryValueData, leave the
                                // area label empty.
                                oRow.Add(oitems.SpywareName);
                                string sScanAreaName = string.Empty;
                                switch (oitems.FoundArea)
                                {
                                    case cEnums.eScanArea.Cookies:
                                        sScanAreaName = cResourceManager.LoadString("Cookie");
                                        break;
                                    case cEnums.eScanArea.Memory:
                                        sScanAreaName = cResourceManager.LoadString("Memory");
                                        break;
                                    case cEnums.eScanArea.Registry:
                                        sScanAreaName = cResourceManager.LoadString("Registry");
                                        break;
                                    case cEnums.eScanArea.FileSystem:
                                        sScanAreaName = cResourceManager.LoadString("File_System");
                                        break;
                                    case cEnums.eScanArea.WindowsSettings:
                                        sScanAreaName = cResourceManager.LoadString("WindowsSettings");
                                        break;
                                    case cEnums.eScanArea.None:
                                        break;
                                }
                                oRow.Add(sScanAreaName);
                                // Registry and Windows settings items join Value_1 to Value_3 with
                                // backslashes, e.g. "HKLM", "Software\Foo" and "Run" give
                                // "HKLM\Software\Foo\Run". Registry value data adds Value_4, and
                                // other areas show Value_1 alone.
                                if ((oitems.FoundArea == cEnums.eScanArea.Registry) || (oitems.FoundArea == cEnums.eScanArea.WindowsSettings))
                                    oRow.Add(string.Format("{0}\\{1}\\{2}", oitems.Value_1, oitems.Value_2, oitems.Value_3));
                                else if (oitems.FoundArea == cEnums.eScanArea.RegistryValueData) oRow.Add(string.Format("{0}\\{1}\\{2}\\{3}", oitems.Value_1, oitems.Value_2, oitems.Value_3, oitems.Value_4));
                                else
                                    oRow.Add(oitems.Value_1);
                                oRow.Add(oKeyVal.Key);
                                try
                                {
                                    if (oRow.Count > 0)
                                    {
                                        // Index 2 is the location. A placeholder resource name
                                        // inside it is swapped for another resource name, and
                                        // toolStripMenuItem2_Click applies the same swap so that
                                        // locations coming back from the page can be compared by
                                        // prefix.
                                        string availableMsg = oRow[2];
                                        availableMsg = availableMsg.Replace("Active_threats_not_removed_entered_path", "External_storage_device_Msg");
                                        oRow[2] = availableMsg;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    m_DrCUtils.WriteToFile(string.Format("Function:{0} Message:{1}", this, ex.Message));
                                }
                                // Each row is sent as soon as it is built, so items appear in the
                                // order of their list.
                                webResult.UIThread(() => webResult.Document.InvokeScript("addNewResultToVDPage", oRow.ToArray()));
                                oRow = null;
                            }
                        }
                    }
                }
                else
                {
                    // Collapse path: restores the list layout and shows the View Details element
                    // again.
                    LoadCommonScreen();
                    webResult.UIThread(() => webResult.Document.GetElementById("dvViewDetails").Style = "display:inline");
                    bIsViewDetailsExpanded = false;
                }

            }
            catch (Exception exp)
            {
                m_DrCUtils.WriteToFile(string.Format("Function:{0} Message:{1}", this, exp.Message));
            }
        }

        /// <summary>
        /// Called from page script to write the given HTML text to the log file.
        /// </summary>
        public void getHtml(string sHtml)
        {
            m_DrCUtils.WriteToFile("HTML " + sHtml);
        }
        /// <summary>
        /// Fills script placeholders in the loaded page with resource text and adds a stylesheet
        /// from resources. The selection-disabling script goes into the element with id
        /// ID_DnD_Script and jQuery into the one with id ID_jquery-latest_min_js_ResultScreen;
        /// either step is skipped when the page lacks that id.
        /// </summary>
        private void AddJavascriptToWebResult()
        {            
            HtmlElement head = webResult.Document.GetElementsByTagName("head")[0];
            HtmlElement scriptEl_DnD = webResult.Document.CreateElement("script");
            HtmlElement scriptEl_DnD_Sample = webResult.Document.GetElementById("ID_DnD_Script");
            if (scriptEl_DnD_Sample != null)
            {
                IHTMLScriptElement element = (IHTMLScriptElement)scriptEl_DnD_Sample.DomElement;
                element.text = Properties.Resources.DisableSelection;
            }
            // The stylesheet is created through the MSHTML document interface and filled from the
            // RCP resource.
            IHTMLStyleSheet ss = (IHTMLStyleSheet)((IHTMLDocument2)webResult.Document.DomDocument).createStyleSheet("", 0); ss.cssText = Properties.Resources.RCP;
            HtmlElement scriptEl_ASP = webResult.Document.GetElementById("ID_jquery-latest_min_js_ResultScreen");
            if (scriptEl_ASP != null)
            {
                IHTMLScriptElement element2 = (IHTMLScriptElement)scriptEl_ASP.DomElement;
                element2.text = Properties.Resources.jquery_latest_min;
            }
        }
        /// <summary>
        /// Builds the 18-entry text array for the summary scripts. Entry 0 is the numeric status:
        /// InfectionCleaned when TotalItemCount is 0, otherwise InfectionFound. Entry 1 is the
        /// final status title when the count is 0; otherwise it is the plain status title plus a
        /// newline, and the count-specific title moves to entry 14.
        /// </summary>
        public string[] GetStrings()
        {
            List<string> sFinalResult = new List<string>();
            try
            {
                string strEState = string.Empty;
                string ThreatScanFinalStatusTitle = string.Empty;
                string ThreatScanCategoryTitle = string.Empty;
                string ThreatScanMainNoActionRequired = string.Empty;
                string ThreatScanCurrentStatusCaption = string.Empty;
                string ThreatScanMainStatusX = string.Empty;
                string ThreatScanMainRecommendedAction = string.Empty;
                string ThreatScanInfectionCaption = string.Empty;
                string strStatusY = string.Empty;
                string ThreatScanMainStatusYText = string.Empty;
                string ThreatScanMalwareProcessesCaption = string.Empty;
                string ThreatScanMalwareRemediationCaption = string.Empty;
                string ThreatScanMalwareScanDurationCaption = string.Empty;
                string ThreatScanMalwareStartedCaption = string.Empty;

                cEnums.eCurrentStatus currentStatus = cEnums.eCurrentStatus.InfectionFound;

                if (mainFormObj.oScannerUI.TotalItemCount == 0)
                {
                    currentStatus = cEnums.eCurrentStatus.InfectionCleaned;
                }
                strEState = ((int)currentStatus).ToString();

                switch (currentStatus)
                {
                    case cEnums.eCurrentStatus.NotScannedYet:
                        ThreatScanFinalStatusTitle = cResourceManager.LoadString("ThreatScan_Status_NotScanned");
                        break;
                    case cEnums.eCurrentStatus.InfectionFound:
                        if (mainFormObj.oScannerUI.TotalItemCount == 1)
                        {
                            // The count replaces ###DetectedCount###. One item selects the
                            // singular text, so 1 gives the ScanComplete1 text, while 7 gives the
                            // Complete text with 7 filled in.
                            ThreatScanFinalStatusTitle = cResourceManager.LoadString("ThreatScan_Status_ScanComplete1").Replace("###DetectedCount###", mainFormObj.oScannerUI.TotalItemCount.ToString());
                        }
                        else
                        {
                            ThreatScanFinalStatusTitle = cResourceManager.LoadString("ThreatScan_Status_Complete").Replace("###DetectedCount###", mainFormObj.oScannerUI.TotalItemCount.ToString());
                        }
                        break;
                    case cEnums.eCurrentStatus.InfectionCleaned:
                        ThreatScanFinalStatusTitle = cResourceManager.LoadString("ThreatScan_Status_Cleaned");
                        break;

                }

                string ThreatScanStatusTitle = cResourceManager.LoadString("ThreatScan_Status");
                ThreatScanCategoryTitle = cResourceManager.LoadString("ThreatScan_Category");
                ThreatScanMainNoActionRequired = cResourceManager.LoadString("ThreatScan_NoActionRequired");
                ThreatScanMainRecommendedAction = cResourceManager.LoadString("ThreatScan_RecommendedAction");
                // The recommended-action text has its <br/> tags removed before it is sent.
                ThreatScanMainRecommendedAction = ThreatScanMainRecommendedAction.Replace("<br/>", "");
                ThreatScanMainStatusX = cResourceManager.LoadString("ThreatScan_StatusX");
                ThreatScanCurrentStatusCaption = cResourceManager.LoadString("ThreatScan_CurrentStatus");
                // The singular caption is used only for exactly one item; 0 and 2 or more use the
                // plural.
                ThreatScanInfectionCaption = mainFormObj.oScannerUI.TotalItemCount == 1 ? cResourceManager.LoadString("ThreatScan_Infection") : cResourceManager.LoadString("ThreatScan_Infections");

                // Entry 8 carries the item count as text, or "NA" for a negative count.
                if (mainFormObj.oScannerUI.TotalItemCount < 0) strStatusY = "NA"; else strStatusY = mainFormObj.oScannerUI.TotalItemCount.ToString();

                // Entry 9 repeats the numeric status from entry 0.
                ThreatScanMainStatusYText = strEState;

                ThreatScanMalwareProcessesCaption = cResourceManager.LoadString("ThreatScan_MalwareProcesses");
                ThreatScanMalwareRemediationCaption = cResourceManager.LoadString("ThreatScan_MalwareRemediation");
                ThreatScanMalwareScanDurationCaption = cResourceManager.LoadString("ThreatScan_MalwareScanDuration");
                ThreatScanMalwareStartedCaption = cResourceManager.LoadString("ThreatScan_MalwareStarted");

                string varLearnMore = string.Empty;

                sFinalResult.Add(strEState);
                if (Convert.ToInt32(strStatusY) == 0) sFinalResult.Add(ThreatScanFinalStatusTitle);
                else
                {
                    sFinalResult.Add(string.Format("{0}\n", ThreatScanStatusTitle));
                    varLearnMore = ThreatScanFinalStatusTitle;
                }
                sFinalResult.Add(ThreatScanCategoryTitle);
                sFinalResult.Add(ThreatScanMainNoActionRequired);
                sFinalResult.Add(ThreatScanCurrentStatusCaption);
                sFinalResult.Add(ThreatScanMainStatusX);
                sFinalResult.Add(ThreatScanMainRecommendedAction);
                sFinalResult.Add(ThreatScanInfectionCaption);
                sFinalResult.Add(strStatusY);
                sFinalResult.Add(ThreatScanMainStatusYText);
                sFinalResult.Add(ThreatScanMalwareProcessesCaption);
                sFinalResult.Add(ThreatScanMalwareRemediationCaption);
                sFinalResult.Add(ThreatScanMalwareScanDurationCaption);
                sFinalResult.Add(ThreatScanMalwareStartedCaption);
                sFinalResult.Add(varLearnMore);
                sFinalResult.Add(cGlobal.cRegDetails.CompanyName);
                sFinalResult.Add(cGlobal.cRegDetails.ProductName);
                sFinalResult.Add(cResourceManager.LoadString("ThreatScanIdle"));
            }
            catch (Exception exp)
            {
                m_DrCUtils.WriteToFile(string.Format("Function:{0} Message:{1}", this, exp.Message));
            }
            return sFinalResult.ToArray();
        }

        /// <summary>
        /// Seven-entry text array for the no-infection message. Entry 0 joins the complete title
        /// and the scanned text with a newline, and entries 3 and 4 carry the same no-threats text.
        /// </summary>
        public string[] GetStrings_NoInfectionsFound()
        {
            List<string> sFinalResult = new List<string>();
            try
            {
                sFinalResult.Add(cResourceManager.LoadString("ThreatScan_Status_Complete") + "\n" + cResourceManager.LoadString("No_threats_found_scanned"));
                sFinalResult.Add(cResourceManager.LoadString("ThreatScan_Status"));
                sFinalResult.Add(cResourceManager.LoadString("ThreatScan_Category"));
                sFinalResult.Add(cResourceManager.LoadString("No_threats_found"));
                sFinalResult.Add(cResourceManager.LoadString("No_threats_found"));
                sFinalResult.Add(cResourceManager.LoadString("ThreatScan_CurrentStatus_NA"));
                sFinalResult.Add(cResourceManager.LoadString("ThreatScan_NA"));
            }
            catch (Exception exp)
            {
                m_DrCUtils.WriteToFile(string.Format("Function:{0} Message:{1}", this, exp.Message));
            }
            return sFinalResult.ToArray();
        }

        /// <summary>
        /// Sixteen-entry label array for the newer layout, sent from LoadScreen. Entry 3 is plural
        /// only when more than one item was found, so 0 and 1 both use the singular text.
        /// </summary>
        public string[] GetStrings_New()
        {
            List<string> sFinalResult = new List<string>();
            try
            {
                sFinalResult.Add(cResourceManager.LoadString("Results"));
                sFinalResult.Add(cResourceManager.LoadString("Active_threat_s_detected"));
                sFinalResult.Add(cResourceManager.LoadString("ScanResult_InfoMsg1"));
                if (mainFormObj.oScannerUI.TotalItemCount > 1)
                {
                    sFinalResult.Add(cResourceManager.LoadString("infectionsfound"));
                }
                else
                {
                    sFinalResult.Add(cResourceManager.LoadString("infectionlowerfound"));
                }

                sFinalResult.Add(cResourceManager.LoadString("leavethreats"));
                sFinalResult.Add(cResourceManager.LoadString("removeselectedits"));
                sFinalResult.Add(cResourceManager.LoadString("removeuppercaseitems"));
                sFinalResult.Add(cResourceManager.LoadString("settingsupper"));
                sFinalResult.Add(cResourceManager.LoadString("ViewDetails"));
                sFinalResult.Add(cResourceManager.LoadString("help"));
                sFinalResult.Add(cResourceManager.LoadString("clearlogsupper"));
                sFinalResult.Add(cResourceManager.LoadString("hideinfomationalmessages"));
                sFinalResult.Add(cResourceManager.LoadString("FileThreatLog"));
                sFinalResult.Add(cResourceManager.LoadString("restarturgent"));
                sFinalResult.Add(cResourceManager.LoadString("restarturgent_subtitle"));
                sFinalResult.Add(cResourceManager.LoadString("quit"));
            }
            catch (Exception exp)
            {
                m_DrCUtils.WriteToFile(string.Format("Function:{0} Message:{1}", this, exp.Message));
            }
            return sFinalResult.ToArray();
        }

        public void ResultCheckChange(string sChechBoxId)
        {
            ResultCheckChange(sChechBoxId, true);
        }

        /// <summary>
        /// Reads the group's checkbox from the page and applies it. Checked raises MessageUNDOCount
        /// up to MessageCount and marks all items NoActionTaken; unchecked lowers it down to 0 and
        /// marks them Skipped. E.g. with 3 groups, unchecking one gives 2 of 3 and clears
        /// data-hidden; checking it again gives 3 of 3 and sets data-hidden to true.
        /// </summary>
        public void ResultCheckChange(string sChechBoxId, bool bUpdateMailResultsListAlso)
        {
            // This read is outside the try block, so a missing checkbox element throws to the
            // caller instead of being logged.
            bool isChecked = Convert.ToBoolean(webResult.Document.GetElementById("chkBox" + sChechBoxId).GetAttribute("checked"));
            try
            {
                if (isChecked)
                {
                    if (MessageUNDOCount < MessageCount)
                        MessageUNDOCount++;
                }
                else
                {
                    if (MessageUNDOCount > 0)
                        MessageUNDOCount--;
                }
                // data-hidden is "true" only when every listed group is checked, and empty
                // otherwise.
                webResult.Document.GetElementById("dvremoveSelected").SetAttribute("data-hidden", MessageUNDOCount == MessageCount ? "true" : "");
                mainFormObj.oScannerUI.oScanEngine.DFinalResultList[sChechBoxId].ForEach(x => x.ActionPerformed = isChecked ? cEnums.eActionType.NoActionTaken : cEnums.eActionType.Skipped);
            }
            catch (Exception exp)
            {
                m_DrCUtils.WriteToFile(string.Format("Function:{0} Message:{1}", this, exp.Message));
            }
        }
        /// <summary>
        /// Applies the header checkbox to each row checkbox in the page and resets the counters:
        /// checked sets both to the group count, unchecked sets the selected count to 0. Item
        /// actions change here only for the Windows settings group; CleanSpywares reads the row
        /// boxes again before cleaning, and that sets the other groups' actions.
        /// </summary>
        public void CheckAll()
        {
            bool isChecked = Convert.ToBoolean(webResult.Document.GetElementById("chkBoxHeader").GetAttribute("checked"));
            // All is used only to walk through the entries; the lambda returns true so no entry is
            // skipped.
            mainFormObj.oScannerUI.oScanEngine.DFinalResultList.All(x => {
                if (webResult.Document.GetElementById("chkBox" + x.Key) != null)
                {
                    webResult.Document.GetElementById("chkBox" + x.Key).SetAttribute("checked", isChecked ? "true" : "");
                }
                return true;
            });
            if (mainFormObj.oScannerUI.oScanEngine.DFinalResultList.ContainsKey(cRegistrySections.MalwareName_For_WindowsSettings))
            {
                mainFormObj.oScannerUI.oScanEngine.DFinalResultList[cRegistrySections.MalwareName_For_WindowsSettings].ForEach(x => x.ActionPerformed = isChecked ? cEnums.eActionType.NoActionTaken : cEnums.eActionType.Skipped);
            }
            if (isChecked)
            {
                MessageUNDOCount = MessageCount = mainFormObj.oScannerUI.oScanEngine.DFinalResultList.Count();
            }
            else
            {
                MessageUNDOCount = 0;
            }
        }
        /// <summary>
        /// Export the log file
        /// </summary>
        /// 
        public void LoadExportLog()
        {
            // Exports the last scan summary. It asks for a target file, writes the summary XML to
            // a random-named file in the ExportLog folder under the user log path, then transforms
            // it with SPYWARE_EXPORTLOG.xslt from the common application data folder into the
            // chosen file. Cancelling the dialog writes nothing.
            try
            {
                List<cLastScanLogDetails> xmllist = new List<ScanEngine.Core.cLastScanLogDetails>();
                SaveFileDialog oSaveFileDialog = new SaveFileDialog();
                oSaveFileDialog.Filter = "XML Files (*.xml)|*.xml";
                oSaveFileDialog.Title = "Save Xml format file";
                oSaveFileDialog.FileName = "SPYWARE_EXPORTLOG";

                cLastScanLogDetails newh = cGlobal.oScanSettings.ShowLastScanLogDetails();
                xmllist.Add(newh);

                if (oSaveFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    string sLogPath = Path.Combine(m_DrCUtils.getUserAppDataLogPath(), "ExportLog");
                    // The ExportLog folder is emptied before each export, so only the newest
                    // intermediate XML stays; files that cannot be deleted are skipped silently.
                    if (!Directory.Exists(sLogPath))
                        Directory.CreateDirectory(sLogPath);
                    else
                    {
                        foreach (String file in Directory.GetFiles(sLogPath))
                        {
                            try { File.Delete(file); }
                            catch (Exception) { }
                        }
                    }

                    // GetRandomFileName gives a name such as "abcd1234.efg"; the extension is
                    // dropped and .xml is added.
                    sLogPath = Path.Combine(sLogPath, Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + ".xml");
                    // GenerateFinalLogXML takes the list by ref and returns whether the XML was
                    // written; success and failure each show their own message.
                    if (m_DrCUtils.GenerateFinalLogXML(ref xmllist, sLogPath))
                    {
                        string sXSLTFile = Path.Combine(m_DrCUtils.getCommonAppDataApplicationPath(), "SPYWARE_EXPORTLOG.xslt");
                        m_DrCUtils.TransformXML(sLogPath, sXSLTFile, oSaveFileDialog.FileName);
                        sXSLTFile = null;
                        cMessageBox.Show((Form)mainFormObj, cResourceManager.LoadString("Export_Log_Sucess"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
                    }
                    else
                        cMessageBox.Show((Form)mainFormObj, cResourceManager.LoadString("Export_log_failed"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
                    sLogPath = null;
                }
                xmllist.Clear();
                xmllist = null;
            }
            catch (Exception exp)
            {
                m_DrCUtils.WriteToFile(string.Format("Function:{0} Message:{1}", this, exp.Message));
            }
        }
        /// <summary>
        /// Context-menu action: rebuilds the location of each item in the expanded group and raises
        /// eReportFPWindow_event for the first item whose location starts with LoadLocation.
        /// DtGroupedData holds at most one group and the loop breaks after raising, so one click
        /// reports at most one item.
        /// </summary>
        private void toolStripMenuItem2_Click(object sender, EventArgs e)
        {
            try
            {
                if (DtGroupedData != null)
                {
                    foreach (KeyValuePair<string, List<cFoundItems>> oKeyVal in DtGroupedData)
                    {
                        foreach (cFoundItems oitems in oKeyVal.Value)
                        {
                            string sTemp = oitems.Value_1;

                            // Registry items use three joined parts and registry value data four;
                            // the placeholder swap below mirrors the one applied to the details
                            // rows.
                            if (oitems.FoundArea == ScanEngine.Core.cEnums.eScanArea.Registry)
                            {
                                sTemp = string.Format("{0}\\{1}\\{2}", oitems.Value_1, oitems.Value_2, oitems.Value_3);
                            }
                            else if (oitems.FoundArea == cEnums.eScanArea.RegistryValueData)
                            {
                                sTemp = string.Format("{0}\\{1}\\{2}\\{3}", oitems.Value_1, oitems.Value_2, oitems.Value_3, oitems.Value_4);
                            }
                            else
                                sTemp = oitems.Value_1;

                            sTemp = sTemp.Replace("Active_threats_not_removed_entered_path", "External_storage_device_Msg");

                            // A null LoadLocation makes StartsWith throw, which is logged;
                            // showContextMenu sets it before showing the menu.
                            if (sTemp.StartsWith(LoadLocation))
                            {
                                if (eReportFPWindow_event != null)
                                {
                                    eReportFPWindow_event(this, oitems);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                m_DrCUtils.WriteToFile(string.Format("Function:{0} Message:{1}", this, exp.Message));
            }
        }
        /// <summary>
        /// Called from the page with the clicked location. It sets the localized menu text, stores
        /// the location, and shows the menu at the screen mouse position shifted left by 650 and up
        /// by 200, passed as coordinates relative to this control.
        /// </summary>
        public void showContextMenu(string varLoc)
        {
            try
            {
                toolStripMenuItem2.Text = cResourceManager.LoadString("ReportFalsePositive");
                LoadLocation = varLoc;
                contextMenuStrip.Show(this, new System.Drawing.Point(Control.MousePosition.X - 650, Control.MousePosition.Y - 200));
            }
            catch (Exception exp)
            {
                m_DrCUtils.WriteToFile(string.Format("Function:{0} Message:{1}", this, exp.Message));
            }
        }

        /// <summary>
        /// Called from the page to close the context menu; errors are logged.
        /// </summary>
        public void hideContextMenu()
        {
            try
            {
                contextMenuStrip.Hide();
            }
            catch (Exception exp)
            {
                m_DrCUtils.WriteToFile(string.Format("Function:{0} Message:{1}", this, exp.Message));
            }
        }

        /// <summary>
        /// Disposes the designer container, which owns contextMenuStrip; webResult is a child
        /// control and is disposed through base.Dispose with the Controls collection.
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
        /// Designer layout: webResult fills the 845 by 660 control with scroll bars turned off, and
        /// the Click event of the only menu item is wired to toolStripMenuItem2_Click. Its English
        /// text is replaced by the localized one in showContextMenu.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.webResult = new System.Windows.Forms.WebBrowser();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // webResult
            // 
            this.webResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webResult.Location = new System.Drawing.Point(0, 0);
            this.webResult.Margin = new System.Windows.Forms.Padding(0);
            this.webResult.MinimumSize = new System.Drawing.Size(20, 20);
            this.webResult.Name = "webResult";
            this.webResult.ScrollBarsEnabled = false;
            this.webResult.Size = new System.Drawing.Size(845, 660);
            this.webResult.TabIndex = 32;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem2});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(183, 26);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(182, 22);
            this.toolStripMenuItem2.Text = "Report False Positive";
            this.toolStripMenuItem2.Click += new System.EventHandler(this.toolStripMenuItem2_Click);
            // 
            // ucResultScreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.webResult);
            this.Name = "ucResultScreen";
            this.Size = new System.Drawing.Size(845, 660);
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
