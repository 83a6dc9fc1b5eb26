/*
 * Shows a borderless dialog whose whole surface is a WebBrowser that renders an HTML page from
 * resources, and links that page to .NET in both directions. Once the page has loaded, the form
 * swaps in a script body and then passes localized strings and the product type into page
 * functions. The page calls the form's public methods back through ObjectForScripting to start a
 * download, close the dialog or open configured links. Each handler catches its own exceptions and
 * logs them through CUtils rather than rethrowing. HourGlass is a separate disposable helper that
 * turns the application wait cursor on and off through a static property.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;

using ScanEngine;
using ScanEngine.Utils;
using ScanEngine.Core;
using IfacesEnumsStructsClasses;

namespace ASP.Nags
{
    /// <summary>
    /// Meant for a using block: construction turns the wait cursor on and Dispose turns it off.
    /// Dispose always sets it to false, even if the cursor was already on before this instance was
    /// created.
    /// </summary>
    public class HourGlass : IDisposable
    {
        /// <summary>
        /// Static, so the handle set by any instance is used for every later Enabled change,
        /// including changes made by instances built without a handle.
        /// </summary>
        private static IntPtr ipEventMessage = IntPtr.Zero;

        [DllImport("USER32.DLL")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr ipParam, IntPtr ipLParam);

        public HourGlass()
        {
            HourGlass.Enabled = true;
        }

        /// <summary>
        /// The handle is only read here, never written back, so the ref argument stays unchanged
        /// for the caller.
        /// </summary>
        public HourGlass(ref IntPtr Handle)
        {
            ipEventMessage = Handle;
            HourGlass.Enabled = true;
        }

        public void Dispose()
        {
            HourGlass.Enabled = false;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the hourglass cursor is
        /// shown.
        /// </summary>
        public static bool Enabled
        {
            get
            {
                return System.Windows.Forms.Application.UseWaitCursor;
            }
            set
            {
                // Returning early when the value does not change means no window message is sent
                // on redundant sets.
                if (value == System.Windows.Forms.Application.UseWaitCursor)
                    return;

                System.Windows.Forms.Application.UseWaitCursor = value;

                IntPtr hWnd = ipEventMessage;

                // When no handle has been stored, only the application-wide flag changes.
                if (hWnd != IntPtr.Zero)
                    HourGlass.SendMessage(hWnd,
                        (int)0x20,
                        hWnd,
                        new IntPtr(1));
            }
        }
    }

    /// <summary>
    /// ComVisible is needed because the form is handed to the browser as ObjectForScripting, so
    /// page script can call its public methods such as InstallNow and CloseNag.
    /// </summary>
    [ComVisible(true)]
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public class frmPB_InnerDLG : System.Windows.Forms.Form
    {
        private CUtils clsUtils = new CUtils();
        /// <summary>
        /// Chooses the branch in InstallNow and is sent to the page through setPBType. It stays
        /// empty if construction fails before it is assigned.
        /// </summary>
        public string PbType;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.WebBrowser wbInstallNag;

        public frmPB_InnerDLG(string pbType)
        {
            // Set before the try block so the field is not null when InitializeComponent throws
            // and the error is only logged.
            this.PbType = "";
            try
            {
                InitializeComponent();

                this.PbType = pbType;

                this.wbInstallNag.AllowWebBrowserDrop = false;
                // The context menu stays enabled, but drag-drop and browser shortcuts are turned
                // off, so keystrokes such as refresh cannot reload the page.
                this.wbInstallNag.IsWebBrowserContextMenuEnabled = true;
                this.wbInstallNag.WebBrowserShortcutsEnabled = false;
                this.wbInstallNag.ObjectForScripting = this;
                // Script errors are hidden whenever cGlobal.DispErrors is true.
                this.wbInstallNag.ScriptErrorsSuppressed = cGlobal.DispErrors;

                //Once the document is loaded, we want to populate the javascript code with values, so we subscribe to the DocumentCompleted event.
                this.wbInstallNag.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(browser_DocumentCompleted);

                // Setting DocumentText is what loads the page, so the DocumentCompleted handler
                // must be attached before this line or the first completion could be missed.
                this.wbInstallNag.DocumentText = ASP.Properties.Resources.DlgRecommendedInstallOffer;
            }
            catch (Exception ex)
            {
                this.clsUtils.WriteToFile(String.Format("Nag: {0} : ERROR_CONSTRUCT : {1}", this, ex.Message));
            }
        }

        /// <summary>
        /// The order matters: the script body is replaced first, and only then are the page
        /// functions called with the strings and then the product type. The two InvokeScript calls
        /// rely on the page defining assignValues and setPBType.
        /// </summary>
        private void browser_DocumentCompleted(object sender,
                WebBrowserDocumentCompletedEventArgs e)
        {
            try
            {
                removeScripts();
#pragma warning disable
                // The string array is passed as the argument list, so each entry becomes one
                // positional parameter of assignValues.
                this.wbInstallNag.Document.InvokeScript("assignValues", this.GetStrings());
                this.wbInstallNag.Document.InvokeScript("setPBType", new object[] { this.PbType });
#pragma warning restore
            }
            catch (Exception ex)
            {
                this.clsUtils.WriteToFile(String.Format("Nag: {0} : ERROR_DOCUMENT_COMPLETE : {1}", this, ex.Message));
            }

        }

        /// <summary>
        /// Its own catch means a failure here is logged and DocumentCompleted still goes on to
        /// invoke the page scripts.
        /// </summary>
        private void removeScripts()
        {
            try
            {
                HtmlElement head = wbInstallNag.Document.GetElementsByTagName("6`7212A2")[0];
                HtmlElement scriptEl = wbInstallNag.Document.CreateElement("]D9=?7C");
                HtmlElement element = wbInstallNag.Document.GetElementById("A.C.?C0.1H>");
                // If the page has no element with this id, the DisableSelection resource is never
                // applied and nothing is logged.
                if (element != null)
                {
                    ((IHTMLScriptElement)element.DomElement).text = Properties.Resources.DisableSelection;
                }

            }
            catch (Exception ex)
            {
                this.clsUtils.WriteToFile(String.Format("Nag: {0} : ERROR_REMOVE_SCRIPTS : {1}", this, ex.Message));
            }
        }


        /// <summary>
        /// The entries are loaded in a fixed order that the page's assignValues function receives
        /// by position.
        /// </summary>
        public string[] GetStrings()
        {
            List<string> list = new List<string>();
            try
            {
                list.Add(cResourceManager.LoadString("6Qw6<1<t"));
                list.Add(cResourceManager.LoadString("idhpQPTMKXR4NJk4Mq5tZ5^l["));
                list.Add(cResourceManager.LoadString("H@FEeINKLJE^^S[a"));
                list.Add(cResourceManager.LoadString("bTP]U?;7g31/d.#c.+"));
                list.Add(cResourceManager.LoadString("6Qw6CF2g3t"));
                list.Add(cResourceManager.LoadString("#,&\"@v IAQ/3/U#!A='"));
                list.Add(cResourceManager.LoadString("hbkE@iEf]<2g@f23U33iBgA7"));
                list.Add(cResourceManager.LoadString("J3.91nfZ`3U"));
                list.Add(cResourceManager.LoadString("crgqg)gfbxewURZZ`URZ`U^VQ[N7]_<3e"));
                list.Add(cResourceManager.LoadString("hbkE@iEf]<2g@f23&4AEFi]?D:8U"));
                list.Add(cResourceManager.LoadString("Xm^4]^gfil@423&77E"));
                list.Add(cResourceManager.LoadString("idhpifQPTMKXR4NJk4jJk4lQ[TN_]lR^NNUf]fNN0t?9t"));
                list.Add(cResourceManager.LoadString("-$0.u zf.,QxZ58569&!2\"&N zXY]^N Uw\"z,y\"' k{T`SUPT["));
                list.Add(cResourceManager.LoadString("Xm^4U^fgm@;Q_L@3g<24M@4e<;`0b:e85^cWRcX\\fUTRNdY"));
                list.Add(cResourceManager.LoadString(""));
            }
            catch (Exception ex)
            {
                // If one load throws, the strings already added are still returned, so the page
                // gets a shorter array and its later parameters are left unfilled.
                this.clsUtils.WriteToFile(String.Format("Nag: {0} : ERROR_GET_STRINGS : {1}", this, ex.Message));
            }
            return list.ToArray();
        }

        /// <summary>
        /// The form is hidden, not closed, before the download starts; the download runs through
        /// the main form and is skipped when it is null.
        /// </summary>
        public void InstallNow()
        {
            // Called from page script. The form is hidden, not closed, so this instance stays
            // alive while the download runs.
            try
            {
                this.Hide();
                // Only this exact value selects the first product. Any other value, including the
                // empty default, falls through to the second.
                if (this.PbType == "i30IfJi`JxXHzJdvHjS")
                {
                    if (Program.MainForm != null)
                        Program.MainForm.DownloadPowerBundleUpdates(cEnums.ePBProducts.RegCleanPro);
                }
                else
                {
                    if (Program.MainForm != null)
                        Program.MainForm.DownloadPowerBundleUpdates(cEnums.ePBProducts.DriverUpdater);
                }

            }
            catch (Exception ex)
            {
                this.clsUtils.WriteToFile(String.Format("Nag: {0} : ERROR_INSTALL_NOW : {1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Called from page script. Closing the form disposes it, unlike the Hide call in
        /// InstallNow.
        /// </summary>
        public void CloseNag()
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                this.clsUtils.WriteToFile(String.Format("Nag: {0} : ERROR_CLOSE_NAG : {1}", this, ex.Message));
            }

        }

        /// <summary>
        /// Each Load method reads one app setting and starts it through the shell. A missing key
        /// gives null, which Convert.ToString turns into an empty string, so nothing is launched.
        /// </summary>
        public void LoadRCPEula()
        {
            try
            {
                String linkText = Convert.ToString(ConfigurationManager.AppSettings["BUA+j.;a;:q]"]);
                // Skipping empty values keeps Process.Start from throwing on an unset link. A
                // failure to launch a set link is caught and logged.
                if (!string.IsNullOrEmpty(linkText))
                {
                    Process.Start(linkText);
                }
                linkText = null;
            }
            catch (Exception ex)
            {
                this.clsUtils.WriteToFile(String.Format("Nag: {0} : ERROR_LOAD_RCPEULA : {1}", this, ex.Message));
            }
        }


        /// <summary>
        /// Same pattern as LoadRCPEula, with a different setting key.
        /// </summary>
        public void LoadRCPPP()
        {
            try
            {
                String linkText = Convert.ToString(ConfigurationManager.AppSettings["eo62N9S8R37\\"]);
                if (!string.IsNullOrEmpty(linkText))
                {
                    Process.Start(linkText);
                }
                linkText = null;
            }
            catch (Exception ex)
            {
                this.clsUtils.WriteToFile(String.Format("Nag: {0} : ERROR_LOAD_RCPPP : {1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Same pattern as LoadRCPEula, with a different setting key.
        /// </summary>
        public void LoadADUEula()
        {
            try
            {
                String linkText = Convert.ToString(ConfigurationManager.AppSettings["h&a$w/v.Mr- +mhg"]);
                if (!string.IsNullOrEmpty(linkText))
                {
                    Process.Start(linkText);
                }
                linkText = null;
            }
            catch (Exception ex)
            {
                this.clsUtils.WriteToFile(String.Format("Nag: {0} : ERROR_LOAD_ADUEULA : {1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Same pattern as LoadRCPEula, with a different setting key.
        /// </summary>
        public void LoadADUPP()
        {
            try
            {
                String linkText = Convert.ToString(ConfigurationManager.AppSettings["j>s\"[1hy_:i~w xd"]);
                if (!string.IsNullOrEmpty(linkText))
                {
                    Process.Start(linkText);
                }
                linkText = null;
            }
            catch (Exception ex)
            {
                this.clsUtils.WriteToFile(String.Format("Nag: {0} : ERROR_LOAD_ADUPP : {1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Same pattern as LoadRCPEula, with a different setting key.
        /// </summary>
        public void LoadRCPUI()
        {
            try
            {
                String linkText = Convert.ToString(ConfigurationManager.AppSettings["jcYA3BAR]7[qxd^h"]);
                if (!string.IsNullOrEmpty(linkText))
                {
                    Process.Start(linkText);
                }
                linkText = null;
            }
            catch (Exception ex)
            {
                this.clsUtils.WriteToFile(String.Format("Nag: {0} : ERROR_LOAD_RCPUI : {1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Same pattern as LoadRCPEula, with a different setting key.
        /// </summary>
        public void LoadADUUI()
        {
            try
            {
                String linkText = Convert.ToString(ConfigurationManager.AppSettings["j:~J4_K::c=cyo3}r:qse["]);
                if (!string.IsNullOrEmpty(linkText))
                {
                    Process.Start(linkText);
                }
                linkText = null;
            }
            catch (Exception ex)
            {
                this.clsUtils.WriteToFile(String.Format("Nag: {0} : ERROR_LOAD_ADUUI : {1}", this, ex.Message));
            }
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose, not when called from a
            // finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.wbInstallNag = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // wbInstallNag
            // 
            this.wbInstallNag.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbInstallNag.Location = new System.Drawing.Point(0, 0);
            this.wbInstallNag.MinimumSize = new System.Drawing.Size(20, 20);
            this.wbInstallNag.Name = "wbInstallNag";
            this.wbInstallNag.ScrollBarsEnabled = false;
            this.wbInstallNag.Size = new System.Drawing.Size(532, 308);
            this.wbInstallNag.TabIndex = 0;
            // 
            // frmPB_InnerDLG
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(532, 308);
            this.Controls.Add(this.wbInstallNag);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmPB_InnerDLG";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = " ";
            this.ResumeLayout(false);

        }
    }
}
