/*
 * Builds a borderless help menu with one link per value of eOpenHelpMenuItem, each labelled with
 * the resource string named after that value. A click raises oOpenForm_CloseMe_Event with the
 * clicked value, and losing focus hides the menu.
 */
using ScanEngine.Core;
using System;
using System.Windows.Forms;

namespace ASP
{
    /// <summary>
    /// The help menu: one link per help menu item; choosing one closes the menu and tells the
    /// owner which item was chosen.
    /// </summary>
    public partial class frmHelp : Form
    {
        public delegate void delOpenForm(cEnums.eOpenHelpMenuItem eFromNo);

        public event delOpenForm oOpenForm_CloseMe_Event;

        public frmHelp()
        {
            FlowLayoutPanel pnlItems = new FlowLayoutPanel();
            pnlItems.Dock = DockStyle.Fill;
            pnlItems.FlowDirection = FlowDirection.TopDown;
            foreach (cEnums.eOpenHelpMenuItem eItem in Enum.GetValues(typeof(cEnums.eOpenHelpMenuItem)))
            {
                LinkLabel lnkItem = new LinkLabel();
                lnkItem.AutoSize = true;
                lnkItem.Text = cResourceManager.LoadString(eItem.ToString());
                // The Tag carries the enum value, so the one shared click handler can tell which
                // item was chosen.
                lnkItem.Tag = eItem;
                lnkItem.LinkClicked += lnkItem_LinkClicked;
                pnlItems.Controls.Add(lnkItem);
            }
            this.Controls.Add(pnlItems);
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            // Hide keeps the form and its links alive, so the same instance can be shown again.
            this.Deactivate += (s, e) => this.Hide();
        }

        private void lnkItem_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // If nothing has subscribed, a click does nothing.
            oOpenForm_CloseMe_Event?.Invoke((cEnums.eOpenHelpMenuItem)((Control)sender).Tag);
        }
    }
}
