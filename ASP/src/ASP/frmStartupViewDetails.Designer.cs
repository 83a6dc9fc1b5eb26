namespace ASP
{
    partial class frmStartupViewDetails
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.TmpDGVStartupItemDetails = new System.Windows.Forms.DataGridView();
            this.lblStartupitem = new System.Windows.Forms.Label();
            this.pbStartupItemDetails = new System.Windows.Forms.PictureBox();
            this._lblPathInvlaid = new System.Windows.Forms.Label();
            this.PanelTopClose = new CustomPanel();
            this.pbLogo = new System.Windows.Forms.PictureBox();
            this.cLblDetailsTitle = new System.Windows.Forms.cLabel();
            this.btnViewMailcloseSmallDesign = new System.Windows.Forms.cButton();
            ((System.ComponentModel.ISupportInitialize)(this.TmpDGVStartupItemDetails)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbStartupItemDetails)).BeginInit();
            this.PanelTopClose.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnViewMailcloseSmallDesign)).BeginInit();
            this.SuspendLayout();
            // 
            // TmpDGVStartupItemDetails
            // 
            this.TmpDGVStartupItemDetails.AllowUserToAddRows = false;
            this.TmpDGVStartupItemDetails.AllowUserToDeleteRows = false;
            this.TmpDGVStartupItemDetails.AllowUserToResizeRows = false;
            this.TmpDGVStartupItemDetails.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.TmpDGVStartupItemDetails.BackgroundColor = System.Drawing.Color.FromArgb(51, 51, 63);
            this.TmpDGVStartupItemDetails.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("FONT_FAMILY_1", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.TmpDGVStartupItemDetails.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.TmpDGVStartupItemDetails.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.TmpDGVStartupItemDetails.ColumnHeadersVisible = false;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(61, 61, 73);
            dataGridViewCellStyle2.Font = new System.Drawing.Font("FONT_FAMILY_1", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Padding = new System.Windows.Forms.Padding(6, 9, 0, 9);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(61, 61, 73);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.TmpDGVStartupItemDetails.DefaultCellStyle = dataGridViewCellStyle2;
            this.TmpDGVStartupItemDetails.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.TmpDGVStartupItemDetails.EnableHeadersVisualStyles = false;
            this.TmpDGVStartupItemDetails.GridColor = System.Drawing.Color.FromArgb(82, 82, 94);
            this.TmpDGVStartupItemDetails.Location = new System.Drawing.Point(23, 111);
            this.TmpDGVStartupItemDetails.Name = "TmpDGVStartupItemDetails";
            this.TmpDGVStartupItemDetails.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.TmpDGVStartupItemDetails.RowHeadersVisible = false;
            this.TmpDGVStartupItemDetails.RowTemplate.DefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(61, 61, 73);
            this.TmpDGVStartupItemDetails.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.Color.White;
            this.TmpDGVStartupItemDetails.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(61, 61, 73);
            this.TmpDGVStartupItemDetails.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.White;
            this.TmpDGVStartupItemDetails.RowTemplate.DefaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.TmpDGVStartupItemDetails.RowTemplate.Height = 38;
            this.TmpDGVStartupItemDetails.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.TmpDGVStartupItemDetails.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.TmpDGVStartupItemDetails.ShowEditingIcon = false;
            this.TmpDGVStartupItemDetails.Size = new System.Drawing.Size(484, 183);
            this.TmpDGVStartupItemDetails.TabIndex = 14;
            this.TmpDGVStartupItemDetails.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.TmpDGVStartupItemDetails_CellPainting);
            // 
            // lblStartupitem
            // 
            this.lblStartupitem.Font = new System.Drawing.Font("FONT_FAMILY_2", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblStartupitem.ForeColor = System.Drawing.Color.White;
            this.lblStartupitem.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.lblStartupitem.Location = new System.Drawing.Point(75, 57);
            this.lblStartupitem.Name = "lblStartupitem";
            this.lblStartupitem.Size = new System.Drawing.Size(432, 51);
            this.lblStartupitem.TabIndex = 15;
            this.lblStartupitem.Text = "ITEM_NAME";
            this.lblStartupitem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblStartupitem.UseCompatibleTextRendering = true;
            // 
            // pbStartupItemDetails
            // 
            this.pbStartupItemDetails.Location = new System.Drawing.Point(23, 74);
            this.pbStartupItemDetails.Name = "pbStartupItemDetails";
            this.pbStartupItemDetails.Size = new System.Drawing.Size(30, 30);
            this.pbStartupItemDetails.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbStartupItemDetails.TabIndex = 16;
            this.pbStartupItemDetails.TabStop = false;
            // 
            // _lblPathInvlaid
            // 
            this._lblPathInvlaid.AutoSize = true;
            this._lblPathInvlaid.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._lblPathInvlaid.Font = new System.Drawing.Font("FONT_FAMILY_3", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this._lblPathInvlaid.ForeColor = System.Drawing.Color.White;
            this._lblPathInvlaid.Location = new System.Drawing.Point(27, 293);
            this._lblPathInvlaid.MaximumSize = new System.Drawing.Size(413, 0);
            this._lblPathInvlaid.Name = "_lblPathInvlaid";
            this._lblPathInvlaid.Size = new System.Drawing.Size(0, 18);
            this._lblPathInvlaid.TabIndex = 17;
            this._lblPathInvlaid.UseCompatibleTextRendering = true;
            // 
            // PanelTopClose
            // 
            this.PanelTopClose.BackColor = System.Drawing.Color.FromArgb(41, 41, 53);
            this.PanelTopClose.BackColor2 = System.Drawing.Color.FromArgb(41, 41, 53);
            this.PanelTopClose.BorderColor = System.Drawing.Color.FromArgb(225, 225, 225);
            this.PanelTopClose.Controls.Add(this.pbLogo);
            this.PanelTopClose.Controls.Add(this.cLblDetailsTitle);
            this.PanelTopClose.Controls.Add(this.btnViewMailcloseSmallDesign);
            this.PanelTopClose.Curvature = 1;
            this.PanelTopClose.Location = new System.Drawing.Point(0, 0);
            this.PanelTopClose.Name = "PanelTopClose";
            this.PanelTopClose.Size = new System.Drawing.Size(532, 54);
            this.PanelTopClose.TabIndex = 66;
            // 
            // pbLogo
            // 
            this.pbLogo.Image = global::ASP.Properties.Resources.nag_logo;
            this.pbLogo.Location = new System.Drawing.Point(13, 14);
            this.pbLogo.Name = "pbLogo";
            this.pbLogo.Size = new System.Drawing.Size(27, 27);
            this.pbLogo.TabIndex = 113;
            this.pbLogo.TabStop = false;
            // 
            // cLblDetailsTitle
            // 
            this.cLblDetailsTitle.AlternateFont = null;
            this.cLblDetailsTitle.AutoSize = true;
            this.cLblDetailsTitle.BackColor = System.Drawing.Color.Transparent;
            this.cLblDetailsTitle.Font = new System.Drawing.Font("FONT_FAMILY_2", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cLblDetailsTitle.ForeColor = System.Drawing.Color.White;
            this.cLblDetailsTitle.Location = new System.Drawing.Point(54, 16);
            this.cLblDetailsTitle.MainFont = null;
            this.cLblDetailsTitle.Name = "cLblDetailsTitle";
            this.cLblDetailsTitle.Size = new System.Drawing.Size(214, 25);
            this.cLblDetailsTitle.TabIndex = 8;
            this.cLblDetailsTitle.Text = "TITLE_TEXT";
            this.cLblDetailsTitle.UseCompatibleTextRendering = true;
            // 
            // btnViewMailcloseSmallDesign
            // 
            this.btnViewMailcloseSmallDesign.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnViewMailcloseSmallDesign.DisabledFont = null;
            this.btnViewMailcloseSmallDesign.DisabledForeColor = System.Drawing.Color.Empty;
            this.btnViewMailcloseSmallDesign.DisabledIcon = null;
            this.btnViewMailcloseSmallDesign.DisabledImage = null;
            this.btnViewMailcloseSmallDesign.DownFont = null;
            this.btnViewMailcloseSmallDesign.DownForeColor = System.Drawing.Color.Empty;
            this.btnViewMailcloseSmallDesign.DownIcon = null;
            this.btnViewMailcloseSmallDesign.DownImage = null;
            this.btnViewMailcloseSmallDesign.HoverFont = null;
            this.btnViewMailcloseSmallDesign.HoverForeColor = System.Drawing.Color.Empty;
            this.btnViewMailcloseSmallDesign.HoverIcon = null;
            this.btnViewMailcloseSmallDesign.HoverImage = null;
            this.btnViewMailcloseSmallDesign.IconLeft = 0F;
            this.btnViewMailcloseSmallDesign.IconTop = 0F;
            this.btnViewMailcloseSmallDesign.Location = new System.Drawing.Point(503, 10);
            this.btnViewMailcloseSmallDesign.Name = "btnViewMailcloseSmallDesign";
            this.btnViewMailcloseSmallDesign.NormalFont = null;
            this.btnViewMailcloseSmallDesign.NormalForeColor = System.Drawing.Color.Empty;
            this.btnViewMailcloseSmallDesign.NormalIcon = null;
            this.btnViewMailcloseSmallDesign.NormalImage = global::ASP.Properties.Resources.Nag_close;
            this.btnViewMailcloseSmallDesign.Size = new System.Drawing.Size(13, 13);
            this.btnViewMailcloseSmallDesign.TabIndex = 13;
            this.btnViewMailcloseSmallDesign.TabStop = false;
            this.btnViewMailcloseSmallDesign.TextLeft = 0F;
            this.btnViewMailcloseSmallDesign.TextTop = 0F;
            this.btnViewMailcloseSmallDesign.UseIconLeft = false;
            this.btnViewMailcloseSmallDesign.UseIconTop = false;
            this.btnViewMailcloseSmallDesign.UseTextLeft = false;
            this.btnViewMailcloseSmallDesign.UseTextTop = false;
            this.btnViewMailcloseSmallDesign.Click += new System.EventHandler(this.btnViewMailcloseSmallDesign_Click);
            // 
            // frmStartupViewDetails
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(51, 51, 63);
            this.ClientSize = new System.Drawing.Size(532, 343);
            this.Controls.Add(this.PanelTopClose);
            this.Controls.Add(this._lblPathInvlaid);
            this.Controls.Add(this.pbStartupItemDetails);
            this.Controls.Add(this.lblStartupitem);
            this.Controls.Add(this.TmpDGVStartupItemDetails);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("FONT_FAMILY_1", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmStartupViewDetails";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FORM_TITLE";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.panelTop_Paint);
            ((System.ComponentModel.ISupportInitialize)(this.TmpDGVStartupItemDetails)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbStartupItemDetails)).EndInit();
            this.PanelTopClose.ResumeLayout(false);
            this.PanelTopClose.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnViewMailcloseSmallDesign)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.cLabel cLblDetailsTitle;
        private System.Windows.Forms.DataGridView TmpDGVStartupItemDetails;
        private System.Windows.Forms.Label lblStartupitem;
        private System.Windows.Forms.PictureBox pbStartupItemDetails;
        private System.Windows.Forms.Label _lblPathInvlaid;
        private CustomPanel PanelTopClose;
        private System.Windows.Forms.PictureBox pbLogo;
        private System.Windows.Forms.cButton btnViewMailcloseSmallDesign;
    }
}
