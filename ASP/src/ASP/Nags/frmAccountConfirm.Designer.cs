using ScanEngine;
using ScanEngine.Core;
using ScanEngine.Utils;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ASP.Nags
{
    public class frmAccountConfirm : Form
    {
        private CUtils utils;
        private cLabel lblSubheader;
        private CustomPanel pnlFooter;
        private Button btnOk;
        private LinkLabel lnkResendLink;
        private IContainer components;
        private PictureBox pbAsk;
        private cLabel lblHeader;
        private cLabel lblAccount;

        private void frmAccountConfirm_Load(object sender, EventArgs e)
        {
            try
            {
                if (cGlobal.oScanSettings.CurrentLangSettings.NameAbbv == "de" || cGlobal.oScanSettings.CurrentLangSettings.NameAbbv == "es" || cGlobal.oScanSettings.CurrentLangSettings.NameAbbv == "it" || cGlobal.oScanSettings.CurrentLangSettings.NameAbbv == "pt")
                {
                    base.Text = cResourceManager.LoadString("lbl_confirm_account_reg_title");
                    this.lblHeader.Text = cResourceManager.LoadString("txt_confirm_account_reg_header");
                    this.lblSubheader.Text = cResourceManager.LoadString("lbl_confirm_account_reg_message1");
                    this.lblAccount.Text = cResourceManager.LoadString("lbl_confirm_account_reg_message2");
                    this.lnkResendLink.Text = cResourceManager.LoadString("lbl_confirm_account_reg_link");
                    this.btnOk.Text = cResourceManager.LoadString("btn_confirm_account_reg_ok");
                }
                else
                {
                    base.Text = cResourceManager.LoadString("txt_confirm_account_reg_header");
                    this.lblHeader.Text = cResourceManager.LoadString("lbl_confirm_account_reg_title");
                    this.lblSubheader.Text = cResourceManager.LoadString("lbl_confirm_account_reg_message1");
                    this.lblAccount.Visible = false;
                    this.lblAccount.Text = cResourceManager.LoadString("lbl_confirm_account_reg_message2");
                    this.lnkResendLink.Text = cResourceManager.LoadString("lbl_confirm_account_reg_link");
                    this.btnOk.Text = cResourceManager.LoadString("btn_confirm_account_reg_ok");
                }
            }
            catch (Exception ex)
            {
                this.utils.WriteToFile(string.Format("{0} ERROR: {1}", this, ex.Message));
            }
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.Cancel;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.Retry;
        }

        private void lnkResendLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            base.DialogResult = DialogResult.Abort;
        }

        public frmAccountConfirm()
        {
            this.utils = new CUtils();
            this.InitializeComponent();
            base.MaximizeBox = false;
            base.MinimizeBox = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(frmAccountConfirm));
            this.pbAsk = new PictureBox();
            this.lblAccount = new cLabel();
            this.lblHeader = new cLabel();
            this.pnlFooter = new CustomPanel();
            this.lnkResendLink = new LinkLabel();
            this.btnOk = new Button();
            this.lblSubheader = new cLabel();
            ((ISupportInitialize)this.pbAsk).BeginInit();
            this.pnlFooter.SuspendLayout();
            base.SuspendLayout();
            this.pbAsk.Image = (Image)componentResourceManager.GetObject("icn_header_question");
            this.pbAsk.Location = new Point(13, 23);
            this.pbAsk.Name = "pb_ask";
            this.pbAsk.Size = new Size(40, 40);
            this.pbAsk.TabIndex = 2;
            this.pbAsk.TabStop = false;
            this.lblAccount.AlternateFont = null;
            this.lblAccount.Font = new Font("SegoeUI", 13f, FontStyle.Bold, GraphicsUnit.Pixel);
            this.lblAccount.Location = new Point(65, 108);
            this.lblAccount.MainFont = null;
            this.lblAccount.Name = "lbl_account";
            this.lblAccount.Size = new Size(532, 39);
            this.lblAccount.TabIndex = 4;
            this.lblAccount.Text = "lbl_confirm_account_reg_message2";
            this.lblHeader.AlternateFont = null;
            this.lblHeader.Font = new Font("SegoeUI", 18f, FontStyle.Regular, GraphicsUnit.Pixel);
            this.lblHeader.Location = new Point(64, 23);
            this.lblHeader.MainFont = null;
            this.lblHeader.Name = "lbl_header";
            this.lblHeader.Size = new Size(446, 18);
            this.lblHeader.TabIndex = 3;
            this.lblHeader.Text = "lbl_confirm_account_reg_title";
            this.pnlFooter.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            this.pnlFooter.BackColor = SystemColors.Control;
            this.pnlFooter.BorderColor = SystemColors.ScrollBar;
            this.pnlFooter.BorderStyle = BorderStyle.FixedSingle;
            this.pnlFooter.Controls.Add(this.lnkResendLink);
            this.pnlFooter.Controls.Add(this.btnOk);
            this.pnlFooter.Curvature = 1;
            this.pnlFooter.Location = new Point(-1, 150);
            this.pnlFooter.Name = "pnl_footer";
            this.pnlFooter.Size = new Size(602, 59);
            this.pnlFooter.TabIndex = 1;
            this.lnkResendLink.AutoSize = true;
            this.lnkResendLink.Font = new Font("SegoeUI", 13f, FontStyle.Regular, GraphicsUnit.Pixel);
            this.lnkResendLink.Location = new Point(13, 23);
            this.lnkResendLink.Name = "lnklbl_resend_link";
            this.lnkResendLink.Size = new Size(166, 16);
            this.lnkResendLink.TabIndex = 4;
            this.lnkResendLink.TabStop = true;
            this.lnkResendLink.Text = "lbl_confirm_account_reg_link";
            this.lnkResendLink.LinkClicked += this.lnkResendLink_LinkClicked;
            this.btnOk.Font = new Font("SegoeUI", 15f, FontStyle.Regular, GraphicsUnit.Pixel);
            this.btnOk.Location = new Point(389, 13);
            this.btnOk.Name = "btn_ok";
            this.btnOk.Size = new Size(195, 35);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "btn_confirm_account_reg_ok";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += this.btnOk_Click;
            this.lblSubheader.AlternateFont = null;
            this.lblSubheader.Font = new Font("SegoeUI", 13f, FontStyle.Regular, GraphicsUnit.Pixel);
            this.lblSubheader.Location = new Point(65, 59);
            this.lblSubheader.MainFont = null;
            this.lblSubheader.Name = "lbl_subheader";
            this.lblSubheader.Size = new Size(516, 62);
            this.lblSubheader.TabIndex = 0;
            this.lblSubheader.Text = "lbl_confirm_account_reg_message1";
            base.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            base.ClientSize = new Size(600, 208);
            base.Controls.Add(this.lblAccount);
            base.Controls.Add(this.lblHeader);
            base.Controls.Add(this.pbAsk);
            base.Controls.Add(this.pnlFooter);
            base.Controls.Add(this.lblSubheader);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.Name = "frm_confirm_account";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "frmAccountConfirm";
            base.Load += this.frmAccountConfirm_Load;
            ((ISupportInitialize)this.pbAsk).EndInit();
            this.pnlFooter.ResumeLayout(false);
            this.pnlFooter.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}
