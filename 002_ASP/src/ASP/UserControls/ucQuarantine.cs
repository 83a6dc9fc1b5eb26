using System.Windows.Forms;

namespace ASP.UserControls
{
    /// <summary>
    /// The quarantine screen: lists the quarantined items and restores or deletes the chosen ones.
    /// </summary>
    public partial class ucQuarantine : UserControl
    {
    }
}
