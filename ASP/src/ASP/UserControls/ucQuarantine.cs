using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using ScanEngine.Core;

namespace ASP.UserControls
{
    /// <summary>
    /// The quarantine screen: lists the quarantined items and restores or deletes the chosen ones.
    /// </summary>
    public partial class ucQuarantine : UserControl
    {
        /// <summary>
        /// Its own engine, as ucStartupManager has: the quarantine database is shared with the
        /// scanner's engine, which puts the items there.
        /// </summary>
        public cScanEngine oScanEngine;
        private ListView lvQuarantine;
        private Button btnRestore;
        private Button btnDelete;
        private ProgressBar prgQuarantine;
        private Label lblStatus;

        public ucQuarantine()
        {
            oScanEngine = new cScanEngine();
            InitializeComponent();
            oScanEngine.oShowQuarantineRestoreInitEvent += OnActionMessage;
            oScanEngine.oShowQuarantineDeleteInitEvent += OnActionMessage;
            oScanEngine.oShowQuarantineRestoreProgressEvent += OnActionProgress;
            oScanEngine.oShowQuarantineDeleteProgressEvent += OnActionProgress;
            oScanEngine.oShowQuarantineRestoreFinishedEvent += OnActionMessage;
            oScanEngine.oShowQuarantineDeleteFinishedEvent += OnActionMessage;
        }

        /// <summary>
        /// Fills the list from the quarantine database, one row per quarantined spyware (newest
        /// first); the rows are checked to choose them.
        /// </summary>
        public void LoadQuarantineList()
        {
            lvQuarantine.Items.Clear();
            DataSet ds = oScanEngine.GetGroupedQuarantineList();
            if (ds.Tables.Count > 0)
            {
                foreach (DataRow oRow in ds.Tables[0].Rows)
                    lvQuarantine.Items.Add(new ListViewItem(new string[] { Convert.ToString(oRow["qItemSpywareName"]), Convert.ToString(oRow["qItemDiscoveredOn"]) }));
            }
            SetButtons();
        }

        /// <summary>
        /// The checked spyware names joined with ";", as the engine's restore and delete take them.
        /// </summary>
        public string GetCheckedNames()
        {
            List<string> lsNames = new List<string>();
            foreach (ListViewItem oItem in lvQuarantine.CheckedItems)
                lsNames.Add(oItem.Text);
            return string.Join(";", lsNames.ToArray());
        }

        /// <summary>
        /// Restores the checked items to their places, then lists what is left.
        /// </summary>
        public void RestoreChecked()
        {
            string sNames = GetCheckedNames();
            if (sNames.Length == 0)
                return;
            oScanEngine.QuarantineRestoreSpyware(sNames);
            LoadQuarantineList();
        }

        /// <summary>
        /// Deletes the checked items from the quarantine for good, then lists what is left.
        /// </summary>
        public void DeleteChecked()
        {
            string sNames = GetCheckedNames();
            if (sNames.Length == 0)
                return;
            oScanEngine.QuarantineDeleteSpyware(sNames);
            LoadQuarantineList();
        }

        /// <summary>
        /// Restore and delete act on checked rows only.
        /// </summary>
        private void SetButtons()
        {
            btnRestore.Enabled = btnDelete.Enabled = lvQuarantine.CheckedItems.Count > 0;
        }

        private void OnActionMessage(string sMessage)
        {
            lblStatus.UIThread(() => lblStatus.Text = sMessage);
        }

        /// <summary>
        /// Restore and delete run on the UI thread, so the progress pumps the messages.
        /// </summary>
        private void OnActionProgress(cProgressArgs oArgs)
        {
            prgQuarantine.UIThread(() =>
            {
                prgQuarantine.Maximum = Math.Max(oArgs.MaxCount, 1);
                prgQuarantine.Value = Math.Min(oArgs.Progress, prgQuarantine.Maximum);
                lblStatus.Text = oArgs.CustomMessage;
            });
            Application.DoEvents();
        }

        private void ucQuarantine_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible && this.Parent != null)
                LoadQuarantineList();
        }

        private void InitializeComponent()
        {
            this.lvQuarantine = new ListView();
            this.btnRestore = new Button();
            this.btnDelete = new Button();
            this.prgQuarantine = new ProgressBar();
            this.lblStatus = new Label();
            this.SuspendLayout();
            // 
            // lvQuarantine
            // 
            this.lvQuarantine.CheckBoxes = true;
            this.lvQuarantine.Columns.Add(cResourceManager.LoadString("LogName"), 520);
            this.lvQuarantine.Columns.Add(cResourceManager.LoadString("StartTimeStamp"), 200);
            this.lvQuarantine.FullRowSelect = true;
            this.lvQuarantine.Location = new System.Drawing.Point(40, 40);
            this.lvQuarantine.Name = "lvQuarantine";
            this.lvQuarantine.Size = new System.Drawing.Size(765, 480);
            this.lvQuarantine.View = View.Details;
            this.lvQuarantine.ItemChecked += (s, e) => SetButtons();
            // 
            // prgQuarantine
            // 
            this.prgQuarantine.Location = new System.Drawing.Point(40, 530);
            this.prgQuarantine.Name = "prgQuarantine";
            this.prgQuarantine.Size = new System.Drawing.Size(765, 20);
            // 
            // lblStatus
            // 
            this.lblStatus.Location = new System.Drawing.Point(40, 555);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(765, 40);
            // 
            // btnRestore
            // 
            this.btnRestore.Enabled = false;
            this.btnRestore.Location = new System.Drawing.Point(595, 605);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Size = new System.Drawing.Size(100, 30);
            this.btnRestore.Text = cResourceManager.LoadString("Restore");
            this.btnRestore.Click += (s, e) => RestoreChecked();
            // 
            // btnDelete
            // 
            this.btnDelete.Enabled = false;
            this.btnDelete.Location = new System.Drawing.Point(705, 605);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(100, 30);
            this.btnDelete.Text = cResourceManager.LoadString("Delete");
            this.btnDelete.Click += (s, e) => DeleteChecked();
            // 
            // ucQuarantine
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.lvQuarantine);
            this.Controls.Add(this.prgQuarantine);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.btnRestore);
            this.Controls.Add(this.btnDelete);
            this.Name = "ucQuarantine";
            this.Size = new System.Drawing.Size(845, 660);
            this.VisibleChanged += new EventHandler(ucQuarantine_VisibleChanged);
            this.ResumeLayout(false);
        }
    }
}
