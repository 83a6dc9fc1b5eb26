/*
 * Shows one found item's places as rows. Assigning CurrentItems clears lvDetails, takes the window
 * title from the dictionary key and adds one row per cFoundItems, holding its display value, area,
 * threat level and action. The constructor must run InitializeComponent first, because the setter
 * writes to lvDetails.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using ScanEngine.Core;

namespace ASP
{
    /// <summary>
    /// Shows the details of one found item: every place where it was found, with its area, threat
    /// level and the action taken.
    /// </summary>
    public partial class frmViewDetails : Form
    {
        private Dictionary<string, List<cFoundItems>> m_CurrentItems;
        private ListView lvDetails;
        private Button btnClose;

        public frmViewDetails()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The found item (spyware name and its places) to show; setting it fills the list.
        /// </summary>
        public Dictionary<string, List<cFoundItems>> CurrentItems
        {
            get { return m_CurrentItems; }
            set
            {
                m_CurrentItems = value;
                lvDetails.Items.Clear();
                // A null dictionary throws here. With several keys, the title ends as the last key
                // enumerated and the rows of all keys share one list.
                foreach (KeyValuePair<string, List<cFoundItems>> oItem in m_CurrentItems)
                {
                    this.Text = oItem.Key;
                    foreach (cFoundItems oFound in oItem.Value)
                    {
                        // Area and Status show enum member names; Severity shows the ThreatLevel
                        // number, such as 2.
                        lvDetails.Items.Add(new ListViewItem(new string[] { oFound.DisplayValue, oFound.FoundArea.ToString(), oFound.ThreatLevel.ToString(), oFound.ActionPerformed.ToString() }));
                    }
                }
            }
        }

        private void InitializeComponent()
        {
            this.lvDetails = new ListView();
            this.btnClose = new Button();
            this.SuspendLayout();
            // 
            // lvDetails
            // 
            this.lvDetails.Columns.Add(cResourceManager.LoadString("Path"), 380);
            this.lvDetails.Columns.Add(cResourceManager.LoadString("Area"), 100);
            this.lvDetails.Columns.Add(cResourceManager.LoadString("Severity"), 70);
            this.lvDetails.Columns.Add(cResourceManager.LoadString("Status"), 90);
            this.lvDetails.FullRowSelect = true;
            this.lvDetails.Location = new System.Drawing.Point(12, 12);
            this.lvDetails.Name = "lvDetails";
            this.lvDetails.Size = new System.Drawing.Size(660, 300);
            this.lvDetails.View = View.Details;
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = DialogResult.OK;
            this.btnClose.Location = new System.Drawing.Point(597, 322);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 25);
            this.btnClose.Text = cResourceManager.LoadString("Close");
            // 
            // frmViewDetails
            // 
            this.AcceptButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(684, 359);
            this.Controls.Add(this.lvDetails);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmViewDetails";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
