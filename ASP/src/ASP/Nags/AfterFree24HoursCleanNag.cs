using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;

namespace ASP.Nags
{
    /// <summary>
    /// Shown once the 24 hours of the free clean are over: the page offers the purchase and a
    /// close; it calls BuyNow and frmClose through window.external.
    /// </summary>
    [ComVisible(true)]
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public class AfterFree24HoursCleanNag : Form
    {
        private WebBrowser webBrowser1;

        /// <summary>
        /// Set by the caller; no free clean starts from this nag.
        /// </summary>
        public bool StartFreeClean { get; set; }

        public AfterFree24HoursCleanNag()
        {
            this.webBrowser1 = new WebBrowser();
            this.webBrowser1.Dock = DockStyle.Fill;
            this.webBrowser1.ScrollBarsEnabled = false;
            this.webBrowser1.AllowWebBrowserDrop = false;
            this.webBrowser1.WebBrowserShortcutsEnabled = false;
            this.webBrowser1.ObjectForScripting = this;
            this.webBrowser1.ScriptErrorsSuppressed = ScanEngine.cGlobal.ScriptErrorsSuppressed;
            this.ClientSize = new System.Drawing.Size(620, 430);
            this.Controls.Add(this.webBrowser1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "AfterFree24HoursCleanNag";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.webBrowser1.DocumentText = Properties.Resources.AfterFree24CleanNag;
        }

        public void BuyNow()
        {
            ScanEngine.cGlobal.BuyNow("");
            Close();
        }

        public void frmClose()
        {
            Close();
        }
    }
}
