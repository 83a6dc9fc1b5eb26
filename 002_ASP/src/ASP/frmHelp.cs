using System.Windows.Forms;

namespace ASP
{
    /// <summary>
    /// The help menu.
    /// </summary>
    public partial class frmHelp : Form
    {
    }
}
