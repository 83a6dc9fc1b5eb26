namespace ASP
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public class frmAddStartupProgram : Form
    {
        private ScanEngine.Utils.CUtils cUtils;
        private string m_newName;
        private System.ComponentModel.IContainer components;

        private ComboBox cmbStartType;
        private ComboBox cmbUserType;
        private Label lblFilePath;
        private Label lblProgramName;
        private Label lblTheProgramStatrsExecution;
        private OpenFileDialog OpenFileDialog1;
        private PictureBox pctLine;
        private cLabel cLabel1;
        private cMultiResButton btnOK;
        private cMultiResButton btnBrowse;
        private TextBox txtProgPath;
        private CustomPanel pnl1;
        private cMultiResButton btnApply;
        private cButton btnClose;
        private TextBox txtName;

        public string AddedItemName
        {
            get
            {
                return this.m_newName;
            }
        }

        public frmAddStartupProgram()
        {
            this.cUtils = new ScanEngine.Utils.CUtils();
            this.m_newName = string.Empty;
            this.InitComponent();
        }

        public void InitControl()
        {
            try
            {
                LoadStrings();
            }
            catch (Exception ex)
            {
                cUtils.WriteToFile(ScanEngine.StartupManager.StartupErrors.frmAddStartupProgram__InitControl + ex.Message);
            }
        }

        private void frmAddStartupProgram_Load(object sender, EventArgs e)
        {
            try
            {
                this.cmbUserType.SelectedIndex = 0;
                this.cmbStartType.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                cUtils.WriteToFile(ScanEngine.StartupManager.StartupErrors.frmAddStartupProgram__Load + ex.Message);
            }
        }

        private void LoadStrings()
        {
            try
            {
                this.cLabel1.Text = ScanEngine.Core.cResourceManager.LoadString("StringID_StartupMgr_AddStartupProg");
                this.lblProgramName.Text = ScanEngine.Core.cResourceManager.LoadString("StringID_StartupMgr_NameOfProg");
                this.lblFilePath.Text = ScanEngine.Core.cResourceManager.LoadString("StringID_StartupMgr_FilePath");
                this.lblTheProgramStatrsExecution.Text = ScanEngine.Core.cResourceManager.LoadString("StringID_StartupMgr_StartType");
                this.btnOK.Text = ScanEngine.Core.cResourceManager.LoadString("StringID_OK_Button");
                this.btnApply.Text = ScanEngine.Core.cResourceManager.LoadString("StringID_Button_Cancel");
                this.cmbUserType.Items.Add(ScanEngine.Core.cResourceManager.LoadString("StringID_StartupMgr_AllUsers"));
                this.cmbUserType.Items.Add(ScanEngine.Core.cResourceManager.LoadString("StringID_StartupMgr_CurrentUser"));
                this.btnBrowse.Text = ScanEngine.Core.cResourceManager.LoadString("StringID_StartupMgr_Btn_Browse");

                if (ScanEngine.cGlobal.oScanSettings.LanguageCode == "LANG_PTB")
                {
                    this.cmbUserType.Font = new Font("Arial", 11f, FontStyle.Regular, GraphicsUnit.Pixel);
                    this.cmbStartType.Font = new Font("Arial", 12f, FontStyle.Regular, GraphicsUnit.Pixel);
                }
                else if ((ScanEngine.cGlobal.oScanSettings.LanguageCode == "LANG_DEU") || (ScanEngine.cGlobal.oScanSettings.LanguageCode == "LANG_ELL") || (ScanEngine.cGlobal.oScanSettings.LanguageCode == "LANG_ITA") || (ScanEngine.cGlobal.oScanSettings.LanguageCode == "LANG_ROM") || (ScanEngine.cGlobal.oScanSettings.LanguageCode == "LANG_ESN") || (ScanEngine.cGlobal.oScanSettings.LanguageCode == "LANG_SVE") || (ScanEngine.cGlobal.oScanSettings.LanguageCode == "LANG_FRA"))
                {
                    this.cmbUserType.Font = new Font("Arial", 12f, FontStyle.Regular, GraphicsUnit.Pixel);
                    this.cmbStartType.Font = new Font("Arial", 12f, FontStyle.Regular, GraphicsUnit.Pixel);
                }
                else if (ScanEngine.cGlobal.oScanSettings.LanguageCode == "LANG_JPN")
                {
                    this.cmbUserType.Font = new Font("Arial", 11f, FontStyle.Regular, GraphicsUnit.Pixel);
                    this.cmbStartType.Font = new Font("Arial", 11f, FontStyle.Regular, GraphicsUnit.Pixel);
                }

                Font cmbUserFont = this.cmbUserType.Font;
                Graphics g = this.CreateGraphics();
                SizeF size = g.MeasureString(ScanEngine.Core.cResourceManager.LoadString("StringID_StartupMgr_CurrentUser"), cmbUserFont);
                SizeF eng_size = g.MeasureString(ScanEngine.Core.cResourceManager.LoadString("StringID_StartupMgr_AllUsers"), cmbUserFont);

                int width = 0;

                if (Convert.ToInt32(size.Width) > Convert.ToInt32(eng_size.Width))
                {
                    width = Convert.ToInt32(size.Width);
                }
                else
                {
                    width = Convert.ToInt32(eng_size.Width);
                }

                if (width > cmbUserType.DropDownWidth)
                {
                    this.cmbUserType.DropDownWidth = (width + 1);
                }

                this.cmbStartType.Items.Add(ScanEngine.Core.cResourceManager.LoadString("StringID_StartupMgr_EverytimeUserLogsIn"));
                this.cmbStartType.Items.Add(ScanEngine.Core.cResourceManager.LoadString("StringID_StartupMgr_LogIn_Once"));

                Font startTypeCmbBoxFont = this.cmbStartType.Font;
                SizeF s_size = g.MeasureString(ScanEngine.Core.cResourceManager.LoadString("StringID_StartupMgr_EverytimeUserLogsIn"), startTypeCmbBoxFont);
                SizeF s_eng_size = g.MeasureString(ScanEngine.Core.cResourceManager.LoadString("StringID_StartupMgr_LogIn_Once"), startTypeCmbBoxFont);

                width = 0;

                if (Convert.ToInt32(s_size.Width) > Convert.ToInt32(s_eng_size.Width))
                {
                    width = Convert.ToInt32(s_size.Width);
                }
                else
                {
                    width = Convert.ToInt32(s_eng_size.Width);
                }

                if (width > cmbStartType.DropDownWidth)
                {
                    this.cmbStartType.DropDownWidth = (width + 1);
                }

                cmbUserFont = null;
            }
            catch (Exception ex)
            {
                cUtils.WriteToFile(ScanEngine.StartupManager.StartupErrors.frmAddStartupProgram___LoadStrings + ex.Message);
            }
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            try
            {
                this.txtName.Text = string.Empty;
                this.txtProgPath.Text = string.Empty;
                this.Close();
            }
            catch (Exception ex)
            {
                cUtils.WriteToFile(ScanEngine.StartupManager.StartupErrors.frmAddStartupProgram__btnApply_Click + ex.Message);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            try
            {
                this.txtName.Text = string.Empty;
                this.txtProgPath.Text = string.Empty;
                this.Close();
            }
            catch (Exception ex)
            {
                cUtils.WriteToFile(ScanEngine.StartupManager.StartupErrors.frmAddStartupProgram__btnClose_Click + ex.Message);
            }
        }

        public bool IsValidPath(string path, string name, ScanEngine.StartupManager.cSMGlobal.eStartType nStartType, out string sErrorMsg)
        {
            bool valid = true;
            string error_msg = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(path.Trim()) || string.IsNullOrEmpty(name.Trim()))
                {
                    valid = false;
                    error_msg = ScanEngine.Core.cResourceManager.LoadString("StringID_StartupMgr_Err_EmptyPathOrName");
                }
                else if (path.Length < 255 || name.Length < 255)
                {
                    if (Environment.OSVersion.Version.Major > 5 && nStartType == ScanEngine.StartupManager.cSMGlobal.eStartType.Run)
                    {
                        if (new System.Text.RegularExpressions.Regex(@"^[0-9]+$").IsMatch(name.Trim()))
                        {
                            valid = false;
                            error_msg = ScanEngine.Core.cResourceManager.LoadString("StringID_StartupMgr_Err_NameCannotBeANumber");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                cUtils.WriteToFile(ScanEngine.StartupManager.StartupErrors.frmAddStartupProgram__IsValidPath + ex.Message);
            }
            sErrorMsg = error_msg;
            return valid;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string Name = this.txtName.Text;
            string FilePath = this.txtProgPath.Text;
            string Arguments = "";
            string sErrmsg = string.Empty;

            try
            {
                ScanEngine.StartupManager.cSMGlobal.eUserType UserType = ScanEngine.StartupManager.cSMGlobal.eUserType.CurrentUser;
                if (cmbUserType.SelectedIndex == 0)
                {
                    UserType = ScanEngine.StartupManager.cSMGlobal.eUserType.AllUsers;
                }
                else if (cmbUserType.SelectedIndex == 1)
                {
                    UserType = ScanEngine.StartupManager.cSMGlobal.eUserType.CurrentUser;
                }

                ScanEngine.StartupManager.cSMGlobal.eStartType StartType = ScanEngine.StartupManager.cSMGlobal.eStartType.Run;
                if (cmbStartType.SelectedIndex == 0)
                {
                    StartType = ScanEngine.StartupManager.cSMGlobal.eStartType.Run;
                }
                else
                {
                    StartType = ScanEngine.StartupManager.cSMGlobal.eStartType.RunOnce;
                }

                if (!IsValidPath(FilePath, Name, StartType, out sErrmsg))
                {
                    cMessageBox.Show(this, sErrmsg, ScanEngine.StartupManager.cSMGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
                    return;
                }

                ScanEngine.StartupManager.cStartupManager cSMng = new ScanEngine.StartupManager.cStartupManager();
                cSMng.ItemExists += new ScanEngine.StartupManager.cStartupManager.delItemExists(this.cSMng_ItemExists);
                cSMng.AddInStartupList(Name, FilePath, Arguments, UserType, StartType);
                this.m_newName = Name;
                this.txtName.Text = string.Empty;
                this.txtProgPath.Text = string.Empty;
                this.Close();
            }
            catch (Exception ex)
            {
                cUtils.WriteToFile(ScanEngine.StartupManager.StartupErrors.frmAddStartupProgram__btnOK_Click + ex.Message);
            }
        }

        private void cSMng_ItemExists(object sender, string key, ref bool IsOverwrite)
        {
            try
            {
                cMessageBox.Show(this, ScanEngine.Core.cResourceManager.LoadString("StringID_StartupMgr_Item_Already_Exists"), ScanEngine.StartupManager.cSMGlobal.GetProductNameFromDesc(),
                                               cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
            }
            catch (Exception ex)
            {
                cUtils.WriteToFile(ScanEngine.StartupManager.StartupErrors.frmAddStartupProgram__cSMng_ItemExists + ex.Message);
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                this.OpenFileDialog1.ShowDialog();
                this.txtProgPath.Text = this.OpenFileDialog1.FileName;
                this.txtName.Text = System.IO.Path.GetFileNameWithoutExtension(OpenFileDialog1.FileName);
            }
            catch (Exception ex)
            {
                cUtils.WriteToFile(ScanEngine.StartupManager.StartupErrors.frmAddStartupProgram__btnBrowse_Click + ex.Message);
            }
        }

        private void txtName_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (Environment.OSVersion.Version.Major > 5 && cmbStartType.SelectedIndex == (Convert.ToInt32(ScanEngine.StartupManager.cSMGlobal.eStartType.Run)))
                {
                    if (new System.Text.RegularExpressions.Regex(@"^[0-9]+$").IsMatch(this.txtName.Text.Trim()))
                    {
                        cMessageBox.Show(this, ScanEngine.Core.cResourceManager.LoadString("StringID_StartupMgr_Err_NameCannotBeANumber"), ScanEngine.StartupManager.cSMGlobal.GetProductNameFromDesc(),
                                               cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                cUtils.WriteToFile(ScanEngine.StartupManager.StartupErrors.frmAddStartupProgram__txtName_TextChanged + ex.Message);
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

        private void InitComponent()
        {
            this.lblProgramName = new Label();
            this.txtProgPath = new TextBox();
            this.lblFilePath = new Label();
            this.lblTheProgramStatrsExecution = new Label();
            this.cmbUserType = new ComboBox();
            this.cmbStartType = new ComboBox();
            this.OpenFileDialog1 = new OpenFileDialog();
            this.txtName = new TextBox();
            this.pctLine = new PictureBox();
            this.btnBrowse = new cMultiResButton();
            this.btnApply = new cMultiResButton();
            this.btnOK = new cMultiResButton();
            this.pnl1 = new CustomPanel();
            this.cLabel1 = new cLabel();
            this.btnClose = new cButton();

            ((System.ComponentModel.ISupportInitialize)(this.pctLine)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnBrowse)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnApply)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnOK)).BeginInit();
            this.pnl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnClose)).BeginInit();
            this.SuspendLayout();

            this.lblProgramName.AutoSize = true;
            this.lblProgramName.Font = new Font("Arial", 13F, FontStyle.Bold, GraphicsUnit.Pixel, 0);
            this.lblProgramName.ForeColor = Color.White;
            this.lblProgramName.Location = new Point(24,72);
            this.lblProgramName.Name = "lblProgramName";
            this.lblProgramName.Size = new Size(57, 22);
            this.lblProgramName.TabIndex = 10;
            this.lblProgramName.Text = "Name:";
            this.lblProgramName.UseCompatibleTextRendering = true;

            this.txtProgPath.BackColor = Color.FromArgb(40,41,52);
            this.txtProgPath.BorderStyle = BorderStyle.FixedSingle;
            this.txtProgPath.Font = new Font("Arial", 13F, FontStyle.Bold, GraphicsUnit.Pixel, 0);
            this.txtProgPath.ForeColor = Color.White;
            this.txtProgPath.Location = new Point(25, 100);
            this.txtProgPath.Multiline = true;
            this.txtProgPath.Name = "txtProgPath";
            this.txtProgPath.ReadOnly = true;
            this.txtProgPath.Size = new Size(435, 32);
            this.txtProgPath.TabIndex = 11;

            this.lblFilePath.AutoSize = true;
            this.lblFilePath.Font = new Font("Arial", 13F, FontStyle.Bold, GraphicsUnit.Pixel, 0);
            this.lblFilePath.ForeColor = Color.White;
            this.lblFilePath.Location = new Point(24, 144);
            this.lblFilePath.Name = "lblFilePath";
            this.lblFilePath.Size = new Size(114, 22);
            this.lblFilePath.TabIndex = 12;
            this.lblFilePath.Text = "File Path:";
            this.lblFilePath.UseCompatibleTextRendering = true;

            this.lblTheProgramStatrsExecution.AutoSize = true;
            this.lblTheProgramStatrsExecution.Font = new Font("Arial", 13F, FontStyle.Bold, GraphicsUnit.Pixel, 0);
            this.lblTheProgramStatrsExecution.ForeColor = Color.White;
            this.lblTheProgramStatrsExecution.Location = new Point(24, 214);
            this.lblTheProgramStatrsExecution.Name = "lblTheProgramStatrsExecution";
            this.lblTheProgramStatrsExecution.Size = new Size(56, 22);
            this.lblTheProgramStatrsExecution.TabIndex = 14;
            this.lblTheProgramStatrsExecution.Text = "Start:";
            this.lblTheProgramStatrsExecution.UseCompatibleTextRendering = true;

            this.cmbUserType.BackColor = Color.FromArgb(40, 41, 52);
            this.cmbUserType.DropDownWidth = 540;
            this.cmbUserType.FlatStyle = FlatStyle.Flat;
            this.cmbUserType.Font = new Font("Arial", 14F, FontStyle.Bold, GraphicsUnit.Pixel, 0);
            this.cmbUserType.ForeColor = Color.White;
            this.cmbUserType.FormattingEnabled = true;
            this.cmbUserType.Location = new Point(28, 246);
            this.cmbUserType.Name = "cmbUserType";
            this.cmbUserType.Size = new Size(540, 27);
            this.cmbUserType.TabIndex = 15;

            this.cmbStartType.BackColor = Color.FromArgb(40, 41, 52);
            this.cmbStartType.DropDownWidth = 540;
            this.cmbStartType.FlatStyle = FlatStyle.Flat;
            this.cmbStartType.Font = new Font("Arial", 14F, FontStyle.Bold, GraphicsUnit.Pixel, 0);
            this.cmbStartType.ForeColor = Color.White;
            this.cmbStartType.FormattingEnabled = true;
            this.cmbStartType.Location = new Point(28, 281);
            this.cmbStartType.Name = "cmbStartType";
            this.cmbStartType.Size = new Size(540, 27);
            this.cmbStartType.TabIndex = 16;

            this.txtName.BackColor = Color.FromArgb(40, 41, 52);
            this.txtName.BorderStyle = BorderStyle.FixedSingle;
            this.txtName.Font = new Font("Arial", 13F, FontStyle.Bold, GraphicsUnit.Pixel, 0);
            this.txtName.ForeColor = Color.White;
            this.txtName.Location = new Point(25, 170);
            this.txtName.Multiline = true;
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(543, 32);
            this.txtName.TabIndex = 68;
            this.txtName.TextChanged += new EventHandler(this.txtName_TextChanged);

            this.pctLine.BackColor = Color.FromArgb(41, 41, 53);
            this.pctLine.BackgroundImageLayout = ImageLayout.None;
            this.pctLine.Enabled = false;
            this.pctLine.ImeMode = ImeMode.NoControl;
            this.pctLine.Location = new Point(0, 333);
            this.pctLine.Name = "pctLine";
            this.pctLine.Size = new Size(590, 1);
            this.pctLine.TabIndex = 98;
            this.pctLine.TabStop = false;

            this.btnBrowse.DecreaseFontSizeAccordingToContent = true;
            this.btnBrowse.DialogResult = DialogResult.None;
            this.btnBrowse.DisabledFont = null;
            this.btnBrowse.DisabledForeColor = Color.White;
            this.btnBrowse.DisabledIcon = null;
            this.btnBrowse.DownFont = null;
            this.btnBrowse.DownForeColor = Color.White;
            this.btnBrowse.DownIcon = null;
            this.btnBrowse.Font = new Font("Arial", 15F, FontStyle.Regular, GraphicsUnit.Pixel, 0);
            this.btnBrowse.ForeColor = Color.White;
            this.btnBrowse.HoverFont = null;
            this.btnBrowse.HoverForeColor = Color.White;
            this.btnBrowse.HoverIcon = null;
            this.btnBrowse.IconLeft = 0F;
            this.btnBrowse.IconTop = 0F;
            this.btnBrowse.ImageContainsDisableImage = true;
            this.btnBrowse.LeftImage = Properties.Resources.na_cta_left;
            this.btnBrowse.Location = new Point(468, 97);
            this.btnBrowse.MiddleImage = Properties.Resources.na_cta_mid;
            this.btnBrowse.MinimumFontSize = 7F;
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.NormalFont = new Font("Arial", 15F, FontStyle.Regular, GraphicsUnit.Pixel, 0);
            this.btnBrowse.NormalForeColor = Color.White;
            this.btnBrowse.NormalIcon = null;
            this.btnBrowse.RightImage = Properties.Resources.na_cta_rigt;
            this.btnBrowse.Size = new Size(100, 38);
            this.btnBrowse.TabIndex = 67;
            this.btnBrowse.TabStop = false;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.TextLeft = 0F;
            this.btnBrowse.TextTop = 0F;
            this.btnBrowse.ThreePartImage = true;
            this.btnBrowse.UseIconLeft = false;
            this.btnBrowse.UseIconTop = false;
            this.btnBrowse.UseTextLeft = false;
            this.btnBrowse.UseTextTop = false;
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);

            this.btnApply.DecreaseFontSizeAccordingToContent = true;
            this.btnApply.DialogResult = DialogResult.None;
            this.btnApply.DisabledFont = null;
            this.btnApply.DisabledForeColor = Color.White;
            this.btnApply.DisabledIcon = null;
            this.btnApply.DownFont = null;
            this.btnApply.DownForeColor = Color.White;
            this.btnApply.DownIcon = null;
            this.btnApply.Font = new Font("Arial", 15F, FontStyle.Regular, GraphicsUnit.Pixel, 0);
            this.btnApply.ForeColor = Color.White;
            this.btnApply.HoverFont = null;
            this.btnApply.HoverForeColor = Color.White;
            this.btnApply.HoverIcon = null;
            this.btnApply.IconLeft = 0F;
            this.btnApply.IconTop = 0F;
            this.btnApply.ImageContainsDisableImage = true;
            this.btnApply.LeftImage = Properties.Resources.na_cta_left;
            this.btnApply.Location = new Point(468, 351);
            this.btnApply.MiddleImage = Properties.Resources.na_cta_mid;
            this.btnApply.MinimumFontSize = 7F;
            this.btnApply.Name = "btnApply";
            this.btnApply.NormalFont = new Font("Arial", 15F, FontStyle.Regular, GraphicsUnit.Pixel, 0);
            this.btnApply.NormalForeColor = Color.White;
            this.btnApply.NormalIcon = null;
            this.btnApply.RightImage = Properties.Resources.na_cta_rigt;
            this.btnApply.Size = new Size(100, 38);
            this.btnApply.TabIndex = 69;
            this.btnApply.TabStop = false;
            this.btnApply.Text = "Cancel";
            this.btnApply.TextLeft = 0F;
            this.btnApply.TextTop = 0F;
            this.btnApply.ThreePartImage = true;
            this.btnApply.UseIconLeft = false;
            this.btnApply.UseIconTop = false;
            this.btnApply.UseTextLeft = false;
            this.btnApply.UseTextTop = false;
            this.btnApply.Click += new EventHandler(this.btnClose_Click);

            this.btnOK.BackColor = Color.Transparent;
            this.btnOK.DecreaseFontSizeAccordingToContent = true;
            this.btnOK.DialogResult = DialogResult.None;
            this.btnOK.DisabledFont = null;
            this.btnOK.DisabledForeColor = Color.White;
            this.btnOK.DisabledIcon = null;
            this.btnOK.DownFont = null;
            this.btnOK.DownForeColor = Color.White;
            this.btnOK.DownIcon = null;
            this.btnOK.Font = new Font("Arial", 15F, FontStyle.Regular, GraphicsUnit.Pixel, 0);
            this.btnOK.ForeColor = Color.White;
            this.btnOK.HoverFont = null;
            this.btnOK.HoverForeColor = Color.White;
            this.btnOK.HoverIcon = null;
            this.btnOK.IconLeft = 0F;
            this.btnOK.IconTop = 0F;
            this.btnOK.ImageContainsDisableImage = true;
            this.btnOK.LeftImage = Properties.Resources.QR_btn_left;
            this.btnOK.Location = new Point(356, 351);
            this.btnOK.MiddleImage = Properties.Resources.QR_btn_mid;
            this.btnOK.MinimumFontSize = 7F;
            this.btnOK.Name = "btnOK";
            this.btnOK.NormalFont = new Font("Arial", 15F, FontStyle.Regular, GraphicsUnit.Pixel, 0);
            this.btnOK.NormalForeColor = Color.White;
            this.btnOK.NormalIcon = null;
            this.btnOK.RightImage = Properties.Resources.QR_btn_right;
            this.btnOK.Size = new Size(100, 38);
            this.btnOK.TabIndex = 66;
            this.btnOK.TabStop = false;
            this.btnOK.Text = "Finish";
            this.btnOK.TextLeft = 0F;
            this.btnOK.TextTop = 0F;
            this.btnOK.ThreePartImage = true;
            this.btnOK.UseIconLeft = false;
            this.btnOK.UseIconTop = false;
            this.btnOK.UseTextLeft = false;
            this.btnOK.UseTextTop = false;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);

            this.pnl1.BackColor = Color.FromArgb(41,41,53);
            this.pnl1.BackColor2 = Color.FromArgb(41, 41, 53);
            this.pnl1.BorderColor = Color.Transparent;
            this.pnl1.Controls.Add(this.cLabel1);
            this.pnl1.Controls.Add(this.btnClose);
            this.pnl1.Curvature = 1;
            this.pnl1.Location = new Point(0, 1);
            this.pnl1.Name = "pnl1";
            this.pnl1.Size = new Size(590, 0x37);
            this.pnl1.TabIndex = 65;

            this.cLabel1.AlternateFont = null;
            this.cLabel1.AutoSize = true;
            this.cLabel1.BackColor = Color.Transparent;
            this.cLabel1.Font = new Font("Arial", 14F, FontStyle.Bold, GraphicsUnit.Pixel, 0);
            this.cLabel1.ForeColor = Color.White;
            this.cLabel1.Location = new Point(24,16);
            this.cLabel1.MainFont = null;
            this.cLabel1.Name = "cLabel1";
            this.cLabel1.Size = new Size(236, 24);
            this.cLabel1.TabIndex = 8;
            this.cLabel1.Text = "Add Startup Program";
            this.cLabel1.UseCompatibleTextRendering = true;

            this.btnClose.Cursor = Cursors.Hand;
            this.btnClose.DialogResult = DialogResult.None;
            this.btnClose.DisabledFont = null;
            this.btnClose.DisabledForeColor = Color.Empty;
            this.btnClose.DisabledIcon = null;
            this.btnClose.DisabledImage = null;
            this.btnClose.DownFont = null;
            this.btnClose.DownForeColor = Color.Empty;
            this.btnClose.DownIcon = null;
            this.btnClose.DownImage = Properties.Resources.MB_close;
            this.btnClose.HoverFont = null;
            this.btnClose.HoverForeColor = Color.Empty;
            this.btnClose.HoverIcon = null;
            this.btnClose.HoverImage = Properties.Resources.MB_close;
            this.btnClose.IconLeft = 0F;
            this.btnClose.IconTop = 0F;
            this.btnClose.Location = new Point( 558,3);
            this.btnClose.Name = "btnApply";
            this.btnClose.NormalFont = null;
            this.btnClose.NormalForeColor = Color.Empty;
            this.btnClose.NormalIcon = null;
            this.btnClose.NormalImage = Properties.Resources.MB_close;
            this.btnClose.Size = new Size(0x1d, 0x1d);
            this.btnClose.TabIndex = 9;
            this.btnClose.TabStop = false;
            this.btnClose.TextLeft = 0F;
            this.btnClose.TextTop = 0F;
            this.btnClose.UseIconLeft = false;
            this.btnClose.UseIconTop = false;
            this.btnClose.UseTextLeft = false;
            this.btnClose.UseTextTop = false;
            this.btnClose.Click += new EventHandler(this.btnApply_Click);

            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.FromArgb(51,51,63);
            this.ClientSize = new Size(590, 0x194);
            this.Controls.Add(this.pctLine);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.pnl1);
            this.Controls.Add(this.cmbStartType);
            this.Controls.Add(this.cmbUserType);
            this.Controls.Add(this.lblTheProgramStatrsExecution);
            this.Controls.Add(this.lblFilePath);
            this.Controls.Add(this.txtProgPath);
            this.Controls.Add(this.lblProgramName);
            this.DoubleBuffered = true;
            this.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "frmAddStartupProgram";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Managed Startup Apps";
            this.Load += new EventHandler(this.frmAddStartupProgram_Load);

            ((System.ComponentModel.ISupportInitialize)(this.pctLine)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnBrowse)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnApply)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnOK)).EndInit();
            this.pnl1.ResumeLayout(false);
            this.pnl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnClose)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
