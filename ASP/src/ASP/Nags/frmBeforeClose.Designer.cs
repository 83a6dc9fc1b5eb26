namespace ASP.Nags
{
    partial class frmBeforeClose
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.WebBrowser browserMain;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.browserMain = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // browserMain
            // 
            this.browserMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.browserMain.Location = new System.Drawing.Point(0, 0);
            this.browserMain.MinimumSize = new System.Drawing.Size(20, 20);
            this.browserMain.Name = "browserMain";
            this.browserMain.ScrollBarsEnabled = false;
            this.browserMain.Size = new System.Drawing.Size(475, 332);
            this.browserMain.TabIndex = 1;
            // 
            // frmBeforeClose
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(475, 332);
            this.Controls.Add(this.browserMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmBeforeClose";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "frmBeforeClose";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
