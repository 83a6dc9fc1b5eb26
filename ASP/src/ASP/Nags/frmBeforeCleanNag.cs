/*
 * Shows a borderless, parent-centred WebBrowser form holding an HTML page from the resources, and
 * lets that page's script call the form's public methods through ObjectForScripting. The
 * constructor assigns the page text, and the count constructor chains to it and then stores the
 * two counts. When the document finishes loading, the handler injects a selection script and a
 * stylesheet. It then pushes the language, the localized strings from GetStrings, the counts and a
 * trial flag into page functions. The page ends the dialog through CleanSpywares, ShowRegistration
 * or frmClose, and the caller tells the outcome from DialogResult and ShowRegistrationForm.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using IfacesEnumsStructsClasses;
using ScanEngine;
using ScanEngine.Core;
using ScanEngine.Utils;
using ASP.Properties;

using ASP;

namespace ASP.Nags
{
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust"), ComVisible(true)]
    public partial class frmBeforeCleanNag : Form
    {
        #region Constructor

        public frmBeforeCleanNag()
        {
            QSWFnGOjBFrQjiIExa6l.wNX6XROjAHZToBA2Y9Ch.UPbOgXZSkUw();

            InitializeComponent();
            // Starts false; only ShowRegistration sets it true, so after the form closes the
            // caller can tell a registration request from a plain close.
            ShowRegistrationForm = false;
            browserMain.AllowWebBrowserDrop = false;
            browserMain.IsWebBrowserContextMenuEnabled = true;
            browserMain.WebBrowserShortcutsEnabled = false;
            // Page script reaches this form's public methods here, which is why the class carries
            // ComVisible(true).
            browserMain.ObjectForScripting = this;
            browserMain.ScriptErrorsSuppressed = cGlobal.gDisableScriptErrors;
            browserMain.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(browserMain_DocumentCompleted);
            // Assigning DocumentText starts the page load, so the DocumentCompleted handler is
            // attached on the line before so the event is not missed.
            browserMain.DocumentText = Resources.Dlg_NAG_BEFORE_HTML;
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the page text is already assigned when the
        /// counts are stored; the counts are read only in the DocumentCompleted handler.
        /// </summary>
        public frmBeforeCleanNag(int nInfectionCount, int imageThreatLevelCount) : this()
        {
            QSWFnGOjBFrQjiIExa6l.wNX6XROjAHZToBA2Y9Ch.UPbOgXZSkUw();

            mainInfectionCount = nInfectionCount;
            imageThreatLevel = imageThreatLevelCount;
        }
        #endregion

        #region Setters & Getters

        /// <summary>
        /// Both counts stay 0 if the parameterless constructor is used; mainInfectionCount also
        /// picks the singular or plural strings at indexes 0 and 13.
        /// </summary>
        private int mainInfectionCount;
        private int imageThreatLevel;
        private bool showRegistrationForm;

        public bool ShowRegistrationForm
        {
            get
            {
                return showRegistrationForm;
            }

            set
            {
                showRegistrationForm = value;
            }
        }
        #endregion

        /// <summary>
        /// The selection script and stylesheet go in first; the page functions are then called in
        /// order: language, strings, counts, trial flag.
        /// </summary>
        private void browserMain_DocumentCompleted(object d, WebBrowserDocumentCompletedEventArgs e)
        {
            doDisableBrowserProperties();
            browserMain.Document.InvokeScript(cCons.WebFunctions.WFS_SET_LANG, new object[] { cGlobal.oScanSettings.CurrentLangSettings.NameAbbv });
            // Because a string[] converts to object[], each of the 25 strings reaches the script
            // function as its own argument, not as a single array.
            browserMain.Document.InvokeScript(cCons.WebFunctions.WFS_SET_RESOURCES, (string[])GetStrings());
            browserMain.Document.InvokeScript(cCons.WebFunctions.WBF_SET_COUNT, new object[] { mainInfectionCount, imageThreatLevel });
            // Sends Int16 1 when SetupType is NL_ONE_TIME_EMAIL_REGISTER or
            // ONE_TIME_EMAIL_REGISTER, and 0 for any other setup type.
            browserMain.Document.InvokeScript(cCons.WebFunctions.WBF_SET_IS_TRAIL, new object[] {
                Convert.ToInt16((cGlobal.SetupType == cEnums.eSetupType.NL_ONE_TIME_EMAIL_REGISTER ? true :
                (cGlobal.SetupType == cEnums.eSetupType.ONE_TIME_EMAIL_REGISTER ? true : false)))});
        }

        /// <summary>
        /// Always returns 25 entries, and the page relies on their positions. Indexes 7, 8 and 24
        /// depend on the setup type and on IsShowOneTimeCleanNag_EXIT_TRAY. For example, with
        /// another setup type and a counter of 7 they are "649", "981" and "710"; with a counter of
        /// 6 they are "546", "564" and an empty string.
        /// </summary>
        public string[] GetStrings()
        {
            List<string> list = new List<string>();
            // A count of exactly 1 gives "859"; any other count, including 0, gives "860".
            list.Add(cResourceManager.LoadString(mainInfectionCount == 1 ? "859" : "860"));                                                          //0
            list.Add(cResourceManager.LoadString("501"));                                                                                           //1
            list.Add(cResourceManager.LoadString("202"));                                                                                           //2
            list.Add(cResourceManager.LoadString("979"));                                                                                           //3
            list.Add(cResourceManager.LoadString("978"));                                                                                           //4
            list.Add(cResourceManager.LoadString("584"));                                                                                           //5
            list.Add(cResourceManager.LoadString("104"));                                                                                           //6
            // Checked in priority order: NL_ONE_TIME_EMAIL_REGISTER, then ONE_TIME_EMAIL_REGISTER,
            // then a counter of 7 or more, then the default; index 8 follows the same order.
            list.Add((cGlobal.SetupType == cEnums.eSetupType.NL_ONE_TIME_EMAIL_REGISTER ? cResourceManager.LoadString("000") :
                (cGlobal.SetupType == cEnums.eSetupType.ONE_TIME_EMAIL_REGISTER ? cResourceManager.LoadString("847")
                : (cGlobal.oAppSettings.IsShowOneTimeCleanNag_EXIT_TRAY >= 7 ? cResourceManager.LoadString("649")
                : cResourceManager.LoadString("546")))));                                                                                           //7
            list.Add((cGlobal.SetupType == cEnums.eSetupType.NL_ONE_TIME_EMAIL_REGISTER ? cResourceManager.LoadString("790") :
                 (cGlobal.SetupType == cEnums.eSetupType.ONE_TIME_EMAIL_REGISTER ? cResourceManager.LoadString("934")
                 : (cGlobal.oAppSettings.IsShowOneTimeCleanNag_EXIT_TRAY >= 7 ? cResourceManager.LoadString("981")
                 : cResourceManager.LoadString("564")))));                                                                                          //8
            list.Add(cResourceManager.LoadString("908"));                                                                                           //9
            list.Add(cResourceManager.LoadString("513"));                                                                                           //10
            list.Add(cResourceManager.LoadString("914"));                                                                                           //11
            list.Add(cResourceManager.LoadString("921"));                                                                                           //12
            list.Add(mainInfectionCount == 1 ? cResourceManager.LoadString("287") : cResourceManager.LoadString("533"));                            //13

            list.Add(cResourceManager.LoadString("859"));                                                                                           //14
            list.Add(cResourceManager.LoadString("874"));                                                                                           //15
            list.Add(cResourceManager.LoadString("460"));                                                                                           //16
            list.Add(cResourceManager.LoadString("520"));                                                                                           //17
            list.Add(cResourceManager.LoadString("574"));                                                                                           //18
            list.Add(cResourceManager.LoadString("859"));                                                                                           //19
            list.Add(cResourceManager.LoadString("460"));                                                                                           //20
            list.Add(cResourceManager.LoadString("954"));                                                                                           //21
            list.Add(cResourceManager.LoadString("393"));                                                                                           //22
            list.Add(cResourceManager.LoadString("324"));                                                                                           //23

            // The same three conditions that pick the alternative texts at indexes 7 and 8 decide
            // whether index 24 gets text.
            if (cGlobal.SetupType == cEnums.eSetupType.NL_ONE_TIME_EMAIL_REGISTER ||
                cGlobal.SetupType == cEnums.eSetupType.ONE_TIME_EMAIL_REGISTER || 
                cGlobal.oAppSettings.IsShowOneTimeCleanNag_EXIT_TRAY >= 7)
            {
                list.Add(cResourceManager.LoadString("710"));                                                                                       //24
            }
            else
            {
                // The empty string keeps the array at 25 entries, so every index the page reads
                // stays in place.
                list.Add("");
            }
            return list.ToArray();
        }

        /// <summary>
        /// Replaces the text of the script element with id "disableselection" with
        /// Resources.DisableSelection, but only when that element exists. It always adds a new
        /// stylesheet holding Resources.RCP through the MSHTML interfaces.
        /// </summary>
        private void doDisableBrowserProperties()
        {
            HtmlElementCollection elems = browserMain.Document.GetElementsByTagName(cCons.WebTags.WBT_HEAD);
            HtmlElement heyScriptTag = elems[0];
            HtmlElement scriptEl = browserMain.Document.CreateElement(cCons.WebTags.WBT_SCRIPT);
            HtmlElement element = browserMain.Document.GetElementById("disableselection");
            if (element != null) ((IHTMLScriptElement)element.DomElement).text = Resources.DisableSelection;
            ((IHTMLStyleSheet)((IHTMLDocument2)browserMain.Document.DomDocument).createStyleSheet("", 0)).cssText = Resources.RCP;
        }

        /// <summary>
        /// Leaves DialogResult unset; a modal WinForms form closed this way reports Cancel to
        /// ShowDialog.
        /// </summary>
        public void frmClose()
        {
            Close();
        }

        /// <summary>
        /// Calls cGlobal.BuyNow with an empty string and leaves the form open.
        /// </summary>
        public void BuyNow()
        {
            cGlobal.BuyNow("");
        }

        /// <summary>
        /// Sets Yes before closing, so Yes is the result the caller receives.
        /// </summary>
        public void CleanSpywares()
        {
            DialogResult = DialogResult.Yes;
            frmClose();
        }

        /// <summary>
        /// Closing here also yields Cancel for a modal dialog, so only ShowRegistrationForm marks
        /// this path as different from frmClose.
        /// </summary>
        public void ShowRegistration()
        {
            ShowRegistrationForm = true;
            Close();
        }
    }
}
