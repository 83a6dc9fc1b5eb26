namespace ASP.Nags
{
    partial class frmNLNoInfection_Tray1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.wbContainer = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // wbContainer
            // 
            this.wbContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbContainer.Location = new System.Drawing.Point(0, 0);
            this.wbContainer.MinimumSize = new System.Drawing.Size(20, 20);
            this.wbContainer.Name = "wbContainer";
            this.wbContainer.ScrollBarsEnabled = false;
            this.wbContainer.Size = new System.Drawing.Size(350, 380);
            this.wbContainer.TabIndex = 0;
            // 
            // frmNLNoInfection_Tray1
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(350, 380);
            this.Controls.Add(this.wbContainer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmNLNoInfection_Tray1";
            this.ShowInTaskbar = false;
            this.Text = "Recommended Protection Is Missing";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.WebBrowser wbContainer;
    }
}
