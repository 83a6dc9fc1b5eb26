using System.ComponentModel;
using System;
using System.Drawing;
using System.Windows.Forms;
using ScanEngine;
using ScanEngine.Core;
using ScanEngine.Utils;
using static ScanEngine.Core.cResourceManager;

namespace ASP
{
    public class frmFirstInstall : Form
    {
        #region Variables
        private CUtils oUtilities;
        public scanOptions eScanOptions;

        #endregion

        #region Form Events & Controls
        
        public frmFirstInstall()
        {
            oUtilities = new CUtils();
            try
            {
                InitializeComponent();
                LoadStrings();
            }
            catch (Exception ex)
            {
                oUtilities.WriteToFile("Error: frmNoNetworkScan New" + ex.Message);
            }
        }

        private void LoadStrings()
        {
            try
            {
                cLabel1.Text = LoadString("IDS_Scanner_ScanSchedule");
                cLabel2.Text = LoadString("IDS_Scanner_ScanNowQuestion");

                RadioButton1.Text = LoadString("IDS_Yes");
                RadioButton2.Text = LoadString("IDS_No");

                cmbWeeklyDailySchedule.Items.Add(new cKeyValuePair("Day", LoadString("IDS_Scanner_EveryDay")));
                cmbWeeklyDailySchedule.Items.Add(new cKeyValuePair("Weekly", LoadString("IDS_Scanner_EveryWeek")));
                cmbWeeklyDailySchedule.Items.Add(new cKeyValuePair("Monthly", LoadString("IDS_Scanner_EveryMonth")));

                if (cGlobal.oScanSettings.CurrentLangSettings != null
                    && cGlobal.oScanSettings.CurrentLangSettings.NameAbbv.ToString() != "de-DE")
                {
                    cLabel1.Location = new Point(10, 73);
                }
                else
                {
                    cLabel1.Location = new Point(25, 73);
                }

            }
            catch (Exception ex)
            {
                oUtilities.WriteToFile("frmFirstInstall LoadStrings (): " + ex.Message);
            }
        }

        #endregion

        #region Close Button

        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                cmbWeeklyDailySchedule.SelectedIndex = 2;
                this.eScanOptions = scanOptions.Later;
                this.SetSchedule();
                this.Close();
            }
            catch (Exception ex)
            {
                oUtilities.WriteToFile("btnCancel_Click Error: " + ex.Message);
            }
        }

        #endregion

        private void BtnOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (RadioButton1.Checked)
                    this.eScanOptions = scanOptions.ScanNow;
                else
                {
                    this.eScanOptions = scanOptions.Later;
                    // Scan Scheduled
                    this.SetSchedule();
                }
                this.Close();
            }
            catch (Exception ex)
            {
                oUtilities.WriteToFile("BtnOk_Click Error: " + ex.Message);
            }
        }

        private void RadioButton2_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (RadioButton2.Checked == true)
                {
                    cmbWeeklyDailySchedule.Visible = true;
                    cmbWeeklyDailySchedule.SelectedIndex = 0;
                }
                else
                {
                    cmbWeeklyDailySchedule.Visible = false;
                }

            }
            catch (Exception ex)
            {
                oUtilities.WriteToFile("RadioButton2_CheckedChanged Error: " + ex.Message);
            }
        }

        public void SetSchedule()
        {
            try
            {
                string strFrequency = String.Empty;
                cTaskScheduler oScheduler = new cTaskScheduler();
                int DaysInterval = 60;

                switch (cmbWeeklyDailySchedule.SelectedIndex)
                {
                    case 0:
                        DaysInterval = 1 * 60;
                        strFrequency = "DAY";
                        oScheduler.ApplySchedule(DaysInterval, strFrequency);
                        break;
                    case 1:
                        strFrequency = "WEEKLY";
                        oScheduler.CreateScheduleforMidnight(strFrequency);
                        break;
                    case 2:
                        DaysInterval = 24 * 60;
                        strFrequency = "MONTHLY";
                        oScheduler.ApplySchedule(DaysInterval, strFrequency);
                        break;
                }
            }
            catch (Exception ex)
            {
                oUtilities.WriteToFile(string.Format("{0} Error: {1}", Name, ex.ToString()));

            }
            finally
            {
                this.Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer Variables

        internal RadioButton RadioButton1;
        internal RadioButton RadioButton2;
        internal ComboBox cmbWeeklyDailySchedule;
        private CustomPanel customPanel1;
        private cButton btnCancel;
        private cLabel cLabel3;
        private cLabel cLabel2;
        private cLabel cLabel1;
        private IContainer components;
        internal PictureBox PictureBox2;
        internal cMultiResButton btnOK;
        private PictureBox pbLogo;

        public class cKeyValuePair
        {

            public cKeyValuePair(object NewValue, string NewDescription)
            {
                this.Key = NewValue;
                this.Value = NewDescription;
            }

            public override string ToString()
            {
                return Value;
            }

            public object Key;
            public string Value;
        }

        public enum scanOptions
        {
            ScanNow = 0,
            Later = 1,
        }
        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            RadioButton1 = new System.Windows.Forms.RadioButton();
            RadioButton2 = new System.Windows.Forms.RadioButton();
            cmbWeeklyDailySchedule = new System.Windows.Forms.ComboBox();
            cLabel2 = new System.Windows.Forms.cLabel();
            cLabel1 = new System.Windows.Forms.cLabel();
            btnCancel = new System.Windows.Forms.cButton();
            customPanel1 = new CustomPanel();
            pbLogo = new System.Windows.Forms.PictureBox();
            cLabel3 = new System.Windows.Forms.cLabel();
            PictureBox2 = new System.Windows.Forms.PictureBox();
            btnOK = new System.Windows.Forms.cMultiResButton();
            ((System.ComponentModel.ISupportInitialize)btnCancel).BeginInit();
            customPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pbLogo).BeginInit();
            ((System.ComponentModel.ISupportInitialize)PictureBox2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)btnOK).BeginInit();
            SuspendLayout();
            // 
            // RadioButton1
            // 
            RadioButton1.AutoSize = true;
            RadioButton1.Font = new System.Drawing.Font("Open Sans", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            RadioButton1.ForeColor = System.Drawing.Color.FromArgb((int)((byte)232), (int)((byte)232), (int)((byte)234));
            RadioButton1.Location = new System.Drawing.Point(38, 171);
            RadioButton1.Name = "RadioButton1";
            RadioButton1.Size = new System.Drawing.Size(98, 24);
            RadioButton1.TabIndex = 16;
            RadioButton1.TabStop = true;
            RadioButton1.Text = "RadioButton1";
            RadioButton1.UseVisualStyleBackColor = true;
            // 
            // RadioButton2
            // 
            RadioButton2.AutoSize = true;
            RadioButton2.Font = new System.Drawing.Font("Open Sans", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            RadioButton2.ForeColor = System.Drawing.Color.FromArgb((int)((byte)232), (int)((byte)232), (int)((byte)234));
            RadioButton2.Location = new System.Drawing.Point(38, 205);
            RadioButton2.Name = "RadioButton2";
            RadioButton2.Size = new System.Drawing.Size(64, 24);
            RadioButton2.TabIndex = 17;
            RadioButton2.TabStop = true;
            RadioButton2.Text = "Later";
            RadioButton2.UseVisualStyleBackColor = true;
            RadioButton2.CheckedChanged += new System.EventHandler(RadioButton2_CheckedChanged);
            // 
            // cmbWeeklyDailySchedule
            // 
            cmbWeeklyDailySchedule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbWeeklyDailySchedule.Font = new System.Drawing.Font("Open Sans", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            cmbWeeklyDailySchedule.FormattingEnabled = true;
            cmbWeeklyDailySchedule.Location = new System.Drawing.Point(151, 206);
            cmbWeeklyDailySchedule.Name = "cmbWeeklyDailySchedule";
            cmbWeeklyDailySchedule.Size = new System.Drawing.Size(186, 27);
            cmbWeeklyDailySchedule.TabIndex = 24;
            cmbWeeklyDailySchedule.Visible = false;
            // 
            // cLabel2
            // 
            cLabel2.AlternateFont = null;
            cLabel2.AutoSize = true;
            cLabel2.Font = new System.Drawing.Font("Open Sans", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            cLabel2.ForeColor = System.Drawing.Color.FromArgb((int)((byte)232), (int)((byte)232), (int)((byte)234));
            cLabel2.Location = new System.Drawing.Point(35, 136);
            cLabel2.MainFont = null;
            cLabel2.Name = "cLabel2";
            cLabel2.Size = new System.Drawing.Size(60, 20);
            cLabel2.TabIndex = 15;
            cLabel2.Text = "cLabel2";
            // 
            // cLabel1
            // 
            cLabel1.AlternateFont = null;
            cLabel1.Font = new System.Drawing.Font("Open Sans", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            cLabel1.ForeColor = System.Drawing.Color.FromArgb((int)((byte)232), (int)((byte)232), (int)((byte)234));
            cLabel1.Location = new System.Drawing.Point(34, 87);
            cLabel1.MainFont = null;
            cLabel1.Name = "cLabel1";
            cLabel1.Size = new System.Drawing.Size(434, 44);
            cLabel1.TabIndex = 14;
            cLabel1.Text = "LABEL";
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.DisabledFont = null;
            btnCancel.DisabledForeColor = System.Drawing.Color.Empty;
            btnCancel.DisabledIcon = null;
            btnCancel.DisabledImage = null;
            btnCancel.DownFont = null;
            btnCancel.DownForeColor = System.Drawing.Color.Empty;
            btnCancel.DownIcon = null;
            btnCancel.DownImage = null;
            btnCancel.HoverFont = null;
            btnCancel.HoverForeColor = System.Drawing.Color.Empty;
            btnCancel.HoverIcon = null;
            btnCancel.HoverImage = null;
            btnCancel.IconLeft = 0F;
            btnCancel.IconTop = 0F;
            btnCancel.Location = new System.Drawing.Point(455, 10);
            btnCancel.Name = "btnCancel";
            btnCancel.NormalFont = null;
            btnCancel.NormalForeColor = System.Drawing.Color.Empty;
            btnCancel.NormalIcon = null;
            btnCancel.NormalImage = Properties.Resources.Nag_close;
            btnCancel.Size = new System.Drawing.Size(13, 13);
            btnCancel.TabIndex = 13;
            btnCancel.TabStop = false;
            btnCancel.TextLeft = 0F;
            btnCancel.TextTop = 0F;
            btnCancel.UseIconLeft = false;
            btnCancel.UseIconTop = false;
            btnCancel.UseTextLeft = false;
            btnCancel.UseTextTop = false;
            btnCancel.Visible = false;
            btnCancel.Click += new System.EventHandler(btnCancel_Click);
            // 
            // customPanel1
            // 
            customPanel1.BackColor = System.Drawing.Color.FromArgb((int)((byte)41), (int)((byte)41), (int)((byte)53));
            customPanel1.BackColor2 = System.Drawing.Color.FromArgb((int)((byte)41), (int)((byte)41), (int)((byte)53));
            customPanel1.BorderColor = System.Drawing.Color.FromArgb((int)((byte)225), (int)((byte)225), (int)((byte)225));
            customPanel1.Controls.Add(pbLogo);
            customPanel1.Controls.Add(cLabel3);
            customPanel1.Controls.Add(btnCancel);
            customPanel1.Curvature = 1;
            customPanel1.Location = new System.Drawing.Point(0, 0);
            customPanel1.Name = "customPanel1";
            customPanel1.Size = new System.Drawing.Size(480, 54);
            customPanel1.TabIndex = 65;
            // 
            // pbLogo
            // 
            pbLogo.Image = Properties.Resources.nag_logo;
            pbLogo.Location = new System.Drawing.Point(13, 14);
            pbLogo.Name = "pbLogo";
            pbLogo.Size = new System.Drawing.Size(27, 27);
            pbLogo.TabIndex = 113;
            pbLogo.TabStop = false;
            // 
            // cLabel3
            // 
            cLabel3.AlternateFont = null;
            cLabel3.AutoSize = true;
            cLabel3.Font = new System.Drawing.Font("Open Sans", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            cLabel3.ForeColor = System.Drawing.Color.FromArgb((int)((byte)199), (int)((byte)199), (int)((byte)202));
            cLabel3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            cLabel3.Location = new System.Drawing.Point(52, 16);
            cLabel3.MainFont = null;
            cLabel3.Name = "cLabel3";
            cLabel3.Size = new System.Drawing.Size(213, 27);
            cLabel3.TabIndex = 112;
            cLabel3.Text = "Malware Detection";
            cLabel3.UseCompatibleTextRendering = true;
            // 
            // PictureBox2
            // 
            PictureBox2.BackColor = System.Drawing.Color.FromArgb((int)((byte)45), (int)((byte)45), (int)((byte)57));
            PictureBox2.Location = new System.Drawing.Point(0, 274);
            PictureBox2.Name = "PictureBox2";
            PictureBox2.Size = new System.Drawing.Size(480, 1);
            PictureBox2.TabIndex = 135;
            PictureBox2.TabStop = false;
            // 
            // btnOK
            // 
            btnOK.BackColor = System.Drawing.Color.Transparent;
            btnOK.DecreaseFontSizeAccordingToContent = true;
            btnOK.DialogResult = System.Windows.Forms.DialogResult.None;
            btnOK.DisabledFont = null;
            btnOK.DisabledForeColor = System.Drawing.Color.White;
            btnOK.DisabledIcon = null;
            btnOK.DownFont = null;
            btnOK.DownForeColor = System.Drawing.Color.White;
            btnOK.DownIcon = null;
            btnOK.Font = new System.Drawing.Font("Open Sans", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            btnOK.ForeColor = System.Drawing.Color.White;
            btnOK.HoverFont = null;
            btnOK.HoverForeColor = System.Drawing.Color.White;
            btnOK.HoverIcon = null;
            btnOK.IconLeft = 0F;
            btnOK.IconTop = 0F;
            btnOK.ImageContainsDisableImage = true;
            btnOK.LeftImage = Properties.Resources.QR_btn_left;
            btnOK.Location = new System.Drawing.Point(175, 293);
            btnOK.MiddleImage = Properties.Resources.QR_btn_mid;
            btnOK.MinimumFontSize = 7F;
            btnOK.Name = "btnOK";
            btnOK.NormalFont = new System.Drawing.Font("Open Sans", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, (byte)0);
            btnOK.NormalForeColor = System.Drawing.Color.White;
            btnOK.NormalIcon = null;
            btnOK.RightImage = Properties.Resources.QR_btn_right;
            btnOK.Size = new System.Drawing.Size(132, 38);
            btnOK.TabIndex = 169;
            btnOK.TabStop = false;
            btnOK.Text = "OK";
            btnOK.TextLeft = 0F;
            btnOK.TextTop = 0F;
            btnOK.ThreePartImage = true;
            btnOK.UseIconLeft = false;
            btnOK.UseIconTop = false;
            btnOK.UseTextLeft = false;
            btnOK.UseTextTop = false;
            btnOK.Click += new System.EventHandler(BtnOK_Click);
            // 
            // frmFirstInstall
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            BackColor = System.Drawing.Color.FromArgb((int)((byte)51), (int)((byte)51), (int)((byte)63));
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(480, 350);
            Controls.Add(btnOK);
            Controls.Add(PictureBox2);
            Controls.Add(customPanel1);
            Controls.Add(cmbWeeklyDailySchedule);
            Controls.Add(RadioButton2);
            Controls.Add(RadioButton1);
            Controls.Add(cLabel2);
            Controls.Add(cLabel1);
            DoubleBuffered = true;
            Font = new System.Drawing.Font("Open Sans", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            Name = "frmFirstInstall";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "First Install";
            ((System.ComponentModel.ISupportInitialize)btnCancel).EndInit();
            customPanel1.ResumeLayout(false);
            customPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pbLogo).EndInit();
            ((System.ComponentModel.ISupportInitialize)PictureBox2).EndInit();
            ((System.ComponentModel.ISupportInitialize)btnOK).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion
    }
}
