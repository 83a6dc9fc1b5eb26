using System.Windows.Forms;

namespace ASP
{
    /// <summary>
    /// Shows the details of one found item.
    /// </summary>
    public partial class frmViewDetails : Form
    {
    }
}
