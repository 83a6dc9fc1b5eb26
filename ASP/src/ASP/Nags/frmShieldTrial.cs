using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;

namespace ASP.Nags
{
    /// <summary>
    /// Shown when an unregistered or expired copy tries to switch a shield: the page offers the
    /// purchase, the registration and a close through window.external. The caller reads
    /// ShowRegistrationForm after the form closes.
    /// </summary>
    [ComVisible(true)]
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public class frmShieldTrial : Form
    {
        private WebBrowser webBrowser1;

        public bool ShowRegistrationForm { get; set; }

        public frmShieldTrial()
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
            this.Name = "frmShieldTrial";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.webBrowser1.DocumentText = Properties.Resources.Dlg_NAG_SHIELD_HTML;
        }

        public void BuyNow()
        {
            ScanEngine.cGlobal.BuyNow("");
            Close();
        }

        public void ShowRegistration()
        {
            ShowRegistrationForm = true;
            Close();
        }

        public void frmClose()
        {
            Close();
        }
    }
}
