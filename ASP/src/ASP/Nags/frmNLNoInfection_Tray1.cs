/*
 * Shows a borderless, topmost popup that displays an embedded HTML page in a WebBrowser and places
 * itself next to the taskbar. The constructor loads the HTML resource and sets the form as the
 * page's scripting object, so page script can call the public methods CloseFrm, chkDontAskAgain
 * and ProtectNow. When the page finishes loading, a stylesheet and a selection-disabling script
 * are injected, and the page's setText function receives the current language abbreviation.
 * ProtectNow starts the app data service, uses a one-shot timer to launch the UI executable, and
 * closes the form. The NeverShowDialog and ShowResults flags are exposed as properties to whoever
 * owns the form, and tracking events fire on show, close and protect.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using ScanEngine;
using ScanEngine.Core;
using ScanEngine.Utils;
using IfacesEnumsStructsClasses;
using static ScanEngine.Core.cEnums;


namespace ASP.Nags
{
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust"), ComVisible(true)]
    public partial class frmNLNoInfection_Tray1 : Form
    {
        #region slots
        private CUtils oUtils = new CUtils();
        private cTaskbar oTaskbar = new cTaskbar();
        /// <summary>
        /// Stays Unknown until OnLoad reads the taskbar's edge.
        /// </summary>
        private cTaskbar.TaskbarPosition taskbarPosition = cTaskbar.TaskbarPosition.Unknown;
        /// <summary>
        /// Created only when ProtectNow gets a non-empty result from launching the service, and
        /// disposed and set to null on its first tick.
        /// </summary>
        private System.Windows.Forms.Timer _tmrLaunchAG;
        /// <summary>
        /// Written by page script through chkDontAskAgain, and read or overwritten through
        /// NeverShowDialog.
        /// </summary>
        private bool _bNeverShowDialog = false;
        /// <summary>
        /// ProtectNow sets this to true before closing, whether or not the service launch
        /// succeeded.
        /// </summary>
        private bool _bShowResults = false;

        public bool NeverShowDialog
        {
            set
            {
                _bNeverShowDialog = value;
            }
            get
            {
                return _bNeverShowDialog;
            }
        }

        public bool ShowResults
        {
            set
            {
                _bShowResults = value;
            }
            get
            {
                return _bShowResults;
            }
        }
        #endregion

        public frmNLNoInfection_Tray1()
        {
            InitializeComponent();
            wbContainer.AllowWebBrowserDrop = false;
            wbContainer.IsWebBrowserContextMenuEnabled = true;
            wbContainer.WebBrowserShortcutsEnabled = false;
            // Page script can reach this form's public methods through window.external, which
            // relies on the class being ComVisible.
            wbContainer.ObjectForScripting = this;
            wbContainer.ScriptErrorsSuppressed = cGlobal.HIDE_SCRIPT_ERRORS;
            // The handler is attached before DocumentText is assigned, so the completed event for
            // this first load is not missed.
            wbContainer.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(wbContainer_DocumentCompleted);
            wbContainer.DocumentText = global::ASP.Properties.Resources.DLG_NAG_NL_NOINFECTION_TRAY_DAY1;
            Program.MainForm.FireEventTrackingPixelInThread(eUTM_EVENT_TYPE.NAG.ToString(), new object[] { eUTM_BTN_TYPE.NL_NO_INFECTIONS_NAG_TRAY_SHOW.ToString(), "VERSION= " + System.Windows.Forms.Application.ProductVersion });
        }

        /// <summary>
        /// Places the form against the taskbar edge reported by cTaskbar. For example, a top
        /// taskbar 1920 wide and 40 high puts the 350-wide form at (1570, 40). A left taskbar 60
        /// wide puts it at x 60 with its bottom at the taskbar's height. When the edge is Unknown,
        /// the location is left unchanged. An exception skips the rest of the method, including
        /// base.OnLoad, so the Load event is not raised, and the error is logged.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                this.Refresh();
                this.Invalidate();
                int position = 0;
                taskbarPosition = oTaskbar.Position;
                if (taskbarPosition == cTaskbar.TaskbarPosition.Bottom || taskbarPosition == cTaskbar.TaskbarPosition.Top)
                {
                    position = oTaskbar.Bounds.Height;
                    if (taskbarPosition == cTaskbar.TaskbarPosition.Top)
                    {
                        this.Location = new System.Drawing.Point(oTaskbar.Bounds.Width - this.Width, position);
                    }
                    else
                    {
                        this.Height = 380;
                        this.Location = new System.Drawing.Point(oTaskbar.Bounds.Width - this.Width, (oTaskbar.Bounds.Y + oTaskbar.Bounds.Height) - this.Height - position);
                    }
                }
                else if (taskbarPosition == cTaskbar.TaskbarPosition.Left || taskbarPosition == cTaskbar.TaskbarPosition.Right)
                {
                    position = oTaskbar.Bounds.Width;
                    if (taskbarPosition == cTaskbar.TaskbarPosition.Right)
                    {
                        this.Location = new System.Drawing.Point((oTaskbar.Bounds.X + oTaskbar.Bounds.Width) - this.Width - position, (oTaskbar.Bounds.Height - this.Height));
                    }
                    else
                    {
                        this.Location = new System.Drawing.Point(position, (oTaskbar.Bounds.Height - this.Height));
                    }
                }
                this.Hide();
                this.FormBorderStyle = FormBorderStyle.None;
                TopMost = true;
                this.Invalidate();
                this.Refresh();
                base.OnLoad(e);
                this.Invalidate();
                this.Refresh();
            }
            catch (System.Exception e1)
            {
                oUtils.WriteToFile(string.Format("Error:( {0} - OnLoad ) - {1}", this.Name, e1.ToString()));
            }

        }

        /// <summary>
        /// Runs after every completed navigation. setText must exist in the loaded page, and it
        /// gets the language abbreviation as its only argument.
        /// </summary>
        private void wbContainer_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            assignPropsAndScripts();
            wbContainer.Document.InvokeScript("setText", new String[] { cGlobal.oScanSettings.CurrentLangSettings.NameAbbv });
        }

        private void assignPropsAndScripts()
        {
            try
            {
                var _oHead = wbContainer.Document.GetElementsByTagName("head")[0];
                var _oScriptEl = wbContainer.Document.CreateElement("script");
                // If the page has an element with id scr_DisableSelection, its script text is
                // replaced with the DisableSelection resource; otherwise that step is skipped. A
                // new stylesheet is then created at index 0 and filled from the RCP resource. Any
                // failure is logged with only the exception message.
                var _oElement = wbContainer.Document.GetElementById("scr_DisableSelection");
                if (_oElement != null)
                {
                    ((IHTMLScriptElement)_oElement.DomElement).text = ASP.Properties.Resources.DisableSelection;
                }
                ((IHTMLStyleSheet)((IHTMLDocument2)wbContainer.Document.DomDocument).createStyleSheet("", 0)).cssText = ASP.Properties.Resources.RCP;

            }
            catch (System.Exception ex)
            {
                oUtils.WriteToFile(string.Format("Error:( {0} - assignPropsAndScripts ) - {1}", this.Name, ex.Message));
            }
        }

        /// <summary>
        /// Called from page script. It sends the close tracking event and then closes the form on
        /// its UI thread through ControlExtensions.UIThread.
        /// </summary>
        public void CloseFrm()
        {
            try
            {
                Program.MainForm.FireEventTrackingPixelInThread(eUTM_EVENT_TYPE.NAG.ToString(), new object[] { eUTM_BTN_TYPE.NL_NO_INFECTIONS_NAG_TRAY_CLOSE.ToString(), "VERSION= " + System.Windows.Forms.Application.ProductVersion });
                ControlExtensions.UIThread(this, delegate
                {
                    Close();
                });
            }
            catch (System.Exception e)
            {
                oUtils.WriteToFile(string.Format("Error:( {0} - ShowForm ) - {1}", this.Name, e.ToString()));
            }
        }

        /// <summary>
        /// Stores the page checkbox state in the same field that backs NeverShowDialog.
        /// </summary>
        public void chkDontAskAgain(bool ischecked)
        {
            _bNeverShowDialog = ischecked;
        }

        /// <summary>
        /// Called from page script. A non-empty return from LaunchAppDataService counts as success
        /// and arms a 2000 ms timer that later starts the UI executable. An empty or null return
        /// shows an error box instead. In both cases the form then closes.
        /// </summary>
        public void ProtectNow()
        {
            try
            {
                Program.MainForm.FireEventTrackingPixelInThread(eUTM_EVENT_TYPE.NAG.ToString(), new object[] { eUTM_BTN_TYPE.NL_NO_INFECTIONS_NAG_TRAY_PROTECT_NOW.ToString(), "VERSION= " + System.Windows.Forms.Application.ProductVersion });
                if (!String.IsNullOrEmpty(cGlobal.LaunchAppDataService()))
                {
                    _tmrLaunchAG = new System.Windows.Forms.Timer();
                    _tmrLaunchAG.Interval = 2000;
                    _tmrLaunchAG.Tick += new System.EventHandler(_tmrLaunchAG_Tick);
                    _tmrLaunchAG.Start();
                }
                else
                {
                    MessageBox.Show("Unfortunately, there was a problem launching the service. Please try to reinstall the product.");
                }
                ShowResults = true;
                ControlExtensions.UIThread(this, delegate
                {
                    Close();
                });
            }
            catch (System.Exception e)
            {
                oUtils.WriteToFile(string.Format("Error:( {0} - ProtectNow ) - {1}", this.Name, e.ToString()));
            }
        }

        /// <summary>
        /// The timer is disabled first, so the launch happens only once. If Process.Start throws,
        /// the timer stays stopped but is neither disposed nor cleared, and the error is logged.
        /// </summary>
        private void _tmrLaunchAG_Tick(object sender, System.EventArgs e)
        {
            try
            {
                _tmrLaunchAG.Enabled = false;
                _tmrLaunchAG.Stop();
                System.Diagnostics.Process.Start(cGlobal.AppPath(cGlobal.UIFILE_NAME, 1, false));
                _tmrLaunchAG.Dispose();
                _tmrLaunchAG = null;
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile(string.Format("Error:( {0} - _tmrLaunchAG_Tick ) - {1}", this.Name, ex.ToString()));
            }
        }
    }
}
