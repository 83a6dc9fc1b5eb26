using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;

namespace ASP.Nags
{
    /// <summary>
    /// One-time registration: the email and key registration of frmTrailRegistration (a free key
    /// sent by email, or a full key), opened for the one-time email register setup.
    /// </summary>
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    [ComVisible(true)]
    public class frmOneTimeReg : frmTrailRegistration
    {
        public frmOneTimeReg(ref Form ParentForm) : base(ref ParentForm)
        {
        }
    }
}
