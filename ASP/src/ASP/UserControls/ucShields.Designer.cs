using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ASP.UserControls
{
    partial class ucShields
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.hostsFileWatcher = new System.IO.FileSystemWatcher();
            this.picSeparator = new System.Windows.Forms.PictureBox();
            this.cbtnBrowserCleaner = new System.Windows.Forms.cMultiResTabButton();
            this.cbtnStartupTab = new System.Windows.Forms.cMultiResTabButton();
            this.cbtnDaldarioBrowser = new System.Windows.Forms.cMultiResTabButton();
            this.cbtnHostsTab = new System.Windows.Forms.cMultiResTabButton();
            this.cTabShields = new System.Windows.Forms.cTab();
            this.tpHostsFileMonitor = new System.Windows.Forms.TabPage();
            this.lblHostEvents = new System.Windows.Forms.cLabel();
            this.dgvHostEvents = new System.Windows.Forms.DataGridView();
            this.pnlHostShield = new CustomPanel();
            this.pnlbtnHostShield = new System.Windows.Forms.cMultiResButton();
            this.lblHostShield = new System.Windows.Forms.cLabel();
            this.pnlHostButtons = new CustomPanel();
            this.pnlbtnClear = new System.Windows.Forms.cMultiResButton();
            this.tpIEHomepage = new System.Windows.Forms.TabPage();
            this.lblIEHomeEvents = new System.Windows.Forms.cLabel();
            this.dgvIEHomeEvents = new System.Windows.Forms.DataGridView();
            this.pnlIEHomepageShield = new CustomPanel();
            this.pnlbtnIEHomepageShield = new System.Windows.Forms.cMultiResButton();
            this.lblIEHomepageShield = new System.Windows.Forms.cLabel();
            this.pnlIEHomeButtons = new CustomPanel();
            this.pnlbtnResetReg = new System.Windows.Forms.cMultiResButton();
            this.tpBrowserCleaner = new System.Windows.Forms.TabPage();
            ((System.ComponentModel.ISupportInitialize)(this.hostsFileWatcher)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSeparator)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbtnBrowserCleaner)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbtnStartupTab)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbtnDaldarioBrowser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbtnHostsTab)).BeginInit();
            this.cTabShields.SuspendLayout();
            this.tpHostsFileMonitor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvHostEvents)).BeginInit();
            this.pnlHostShield.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlbtnHostShield)).BeginInit();
            this.pnlHostButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlbtnClear)).BeginInit();
            this.tpIEHomepage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvIEHomeEvents)).BeginInit();
            this.pnlIEHomepageShield.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlbtnIEHomepageShield)).BeginInit();
            this.pnlIEHomeButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlbtnResetReg)).BeginInit();
            this.SuspendLayout();
            // 
            // hostsFileWatcher
            // 
            this.hostsFileWatcher.EnableRaisingEvents = true;
            this.hostsFileWatcher.NotifyFilter = System.IO.NotifyFilters.DirectoryName;
            this.hostsFileWatcher.SynchronizingObject = this;
            // 
            // picSeparator
            // 
            this.picSeparator.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(147)))), ((int)(((byte)(183)))), ((int)(((byte)(216)))));
            this.picSeparator.Location = new System.Drawing.Point(18, 46);
            this.picSeparator.Name = "picSeparator";
            this.picSeparator.Size = new System.Drawing.Size(722, 1);
            this.picSeparator.TabIndex = 121;
            this.picSeparator.TabStop = false;
            // 
            // cbtnBrowserCleaner
            // 
            this.cbtnBrowserCleaner.BorderColor = System.Drawing.Color.Empty;
            this.cbtnBrowserCleaner.BorderWidth = 0;
            this.cbtnBrowserCleaner.Checked = false;
            this.cbtnBrowserCleaner.DialogResult = System.Windows.Forms.DialogResult.None;
            this.cbtnBrowserCleaner.DisabledFont = null;
            this.cbtnBrowserCleaner.DisabledForeColor = System.Drawing.Color.Empty;
            this.cbtnBrowserCleaner.DisabledIcon = null;
            this.cbtnBrowserCleaner.DisabledImage = null;
            this.cbtnBrowserCleaner.DownFont = null;
            this.cbtnBrowserCleaner.DownForeColor = System.Drawing.Color.Empty;
            this.cbtnBrowserCleaner.DownHeight = 50;
            this.cbtnBrowserCleaner.DownIcon = null;
            this.cbtnBrowserCleaner.DownImage = null;
            this.cbtnBrowserCleaner.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.cbtnBrowserCleaner.GroupName = "gropSettingTabFix";
            this.cbtnBrowserCleaner.HoverFont = null;
            this.cbtnBrowserCleaner.HoverForeColor = System.Drawing.Color.Empty;
            this.cbtnBrowserCleaner.HoverIcon = null;
            this.cbtnBrowserCleaner.HoverImage = null;
            this.cbtnBrowserCleaner.IconLeft = 0F;
            this.cbtnBrowserCleaner.IconTop = 0F;
            this.cbtnBrowserCleaner.ImageContainsDisableImage = true;
            this.cbtnBrowserCleaner.IncreaseBottom = 0;
            this.cbtnBrowserCleaner.IncreaseTop = 0;
            this.cbtnBrowserCleaner.LeftImage = global::ASP.Properties.Resources.setting_tab_left;
            this.cbtnBrowserCleaner.Location = new System.Drawing.Point(498, 19);
            this.cbtnBrowserCleaner.Margin = new System.Windows.Forms.Padding(0);
            this.cbtnBrowserCleaner.MiddleImage = global::ASP.Properties.Resources.setting_tab_middleH;
            this.cbtnBrowserCleaner.Name = "tabBrowserCleaner";
            this.cbtnBrowserCleaner.NormalFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.cbtnBrowserCleaner.NormalForeColor = System.Drawing.Color.Empty;
            this.cbtnBrowserCleaner.NormalHeight = 28;
            this.cbtnBrowserCleaner.NormalIcon = null;
            this.cbtnBrowserCleaner.NormalImage = null;
            this.cbtnBrowserCleaner.RightImage = global::ASP.Properties.Resources.setting_tab_right;
            this.cbtnBrowserCleaner.Size = new System.Drawing.Size(155, 28);
            this.cbtnBrowserCleaner.SubHeading = "";
            this.cbtnBrowserCleaner.SubHeadingDisabledFont = null;
            this.cbtnBrowserCleaner.SubHeadingDisabledForeColor = System.Drawing.Color.Empty;
            this.cbtnBrowserCleaner.SubHeadingDisplay = false;
            this.cbtnBrowserCleaner.SubHeadingDownFont = null;
            this.cbtnBrowserCleaner.SubHeadingDownForeColor = System.Drawing.Color.Empty;
            this.cbtnBrowserCleaner.SubHeadingHoverFont = null;
            this.cbtnBrowserCleaner.SubHeadingHoverForeColor = System.Drawing.Color.Empty;
            this.cbtnBrowserCleaner.SubHeadingNormalFont = null;
            this.cbtnBrowserCleaner.SubHeadingNormalForeColor = System.Drawing.Color.Empty;
            this.cbtnBrowserCleaner.SubHeadingTextLeft = 0F;
            this.cbtnBrowserCleaner.SubHeadingTextTop = 0F;
            this.cbtnBrowserCleaner.SubHeadingUseTextLeft = false;
            this.cbtnBrowserCleaner.SubHeadingUseTextTop = false;
            this.cbtnBrowserCleaner.TabIndex = 123;
            this.cbtnBrowserCleaner.TabStop = false;
            this.cbtnBrowserCleaner.Text = "Browser Cleaner";
            this.cbtnBrowserCleaner.TextLeft = 0F;
            this.cbtnBrowserCleaner.TextTop = 0F;
            this.cbtnBrowserCleaner.ThreePartImage = true;
            this.cbtnBrowserCleaner.UseIconLeft = false;
            this.cbtnBrowserCleaner.UseIconTop = false;
            this.cbtnBrowserCleaner.UseTextLeft = false;
            this.cbtnBrowserCleaner.UseTextTop = false;
            this.cbtnBrowserCleaner.Visible = false;
            this.cbtnBrowserCleaner.Click += new System.EventHandler(this.cbtnBrowserCleaner_Click);
            // 
            // cbtnStartupTab
            // 
            this.cbtnStartupTab.BorderColor = System.Drawing.Color.Empty;
            this.cbtnStartupTab.BorderWidth = 0;
            this.cbtnStartupTab.Checked = false;
            this.cbtnStartupTab.DialogResult = System.Windows.Forms.DialogResult.None;
            this.cbtnStartupTab.DisabledFont = null;
            this.cbtnStartupTab.DisabledForeColor = System.Drawing.Color.Empty;
            this.cbtnStartupTab.DisabledIcon = null;
            this.cbtnStartupTab.DisabledImage = null;
            this.cbtnStartupTab.DownFont = null;
            this.cbtnStartupTab.DownForeColor = System.Drawing.Color.Empty;
            this.cbtnStartupTab.DownHeight = 50;
            this.cbtnStartupTab.DownIcon = null;
            this.cbtnStartupTab.DownImage = null;
            this.cbtnStartupTab.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.cbtnStartupTab.GroupName = "gropSettingTabFix";
            this.cbtnStartupTab.HoverFont = null;
            this.cbtnStartupTab.HoverForeColor = System.Drawing.Color.Empty;
            this.cbtnStartupTab.HoverIcon = null;
            this.cbtnStartupTab.HoverImage = null;
            this.cbtnStartupTab.IconLeft = 0F;
            this.cbtnStartupTab.IconTop = 0F;
            this.cbtnStartupTab.ImageContainsDisableImage = true;
            this.cbtnStartupTab.IncreaseBottom = 0;
            this.cbtnStartupTab.IncreaseTop = 0;
            this.cbtnStartupTab.LeftImage = global::ASP.Properties.Resources.setting_tab_left;
            this.cbtnStartupTab.Location = new System.Drawing.Point(343, 19);
            this.cbtnStartupTab.Margin = new System.Windows.Forms.Padding(0);
            this.cbtnStartupTab.MiddleImage = global::ASP.Properties.Resources.setting_tab_middleH;
            this.cbtnStartupTab.Name = "tabStartupTab";
            this.cbtnStartupTab.NormalFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.cbtnStartupTab.NormalForeColor = System.Drawing.Color.Empty;
            this.cbtnStartupTab.NormalHeight = 28;
            this.cbtnStartupTab.NormalIcon = null;
            this.cbtnStartupTab.NormalImage = null;
            this.cbtnStartupTab.RightImage = global::ASP.Properties.Resources.setting_tab_right;
            this.cbtnStartupTab.Size = new System.Drawing.Size(155, 28);
            this.cbtnStartupTab.SubHeading = "";
            this.cbtnStartupTab.SubHeadingDisabledFont = null;
            this.cbtnStartupTab.SubHeadingDisabledForeColor = System.Drawing.Color.Empty;
            this.cbtnStartupTab.SubHeadingDisplay = false;
            this.cbtnStartupTab.SubHeadingDownFont = null;
            this.cbtnStartupTab.SubHeadingDownForeColor = System.Drawing.Color.Empty;
            this.cbtnStartupTab.SubHeadingHoverFont = null;
            this.cbtnStartupTab.SubHeadingHoverForeColor = System.Drawing.Color.Empty;
            this.cbtnStartupTab.SubHeadingNormalFont = null;
            this.cbtnStartupTab.SubHeadingNormalForeColor = System.Drawing.Color.Empty;
            this.cbtnStartupTab.SubHeadingTextLeft = 0F;
            this.cbtnStartupTab.SubHeadingTextTop = 0F;
            this.cbtnStartupTab.SubHeadingUseTextLeft = false;
            this.cbtnStartupTab.SubHeadingUseTextTop = false;
            this.cbtnStartupTab.TabIndex = 122;
            this.cbtnStartupTab.TabStop = false;
            this.cbtnStartupTab.Text = "Startup Manager";
            this.cbtnStartupTab.TextLeft = 0F;
            this.cbtnStartupTab.TextTop = 0F;
            this.cbtnStartupTab.ThreePartImage = true;
            this.cbtnStartupTab.UseIconLeft = false;
            this.cbtnStartupTab.UseIconTop = false;
            this.cbtnStartupTab.UseTextLeft = false;
            this.cbtnStartupTab.UseTextTop = false;
            this.cbtnStartupTab.Visible = false;
            this.cbtnStartupTab.Click += new System.EventHandler(this.cbtnStartupTab_Click);
            // 
            // cbtnDaldarioBrowser
            // 
            this.cbtnDaldarioBrowser.BorderColor = System.Drawing.Color.Empty;
            this.cbtnDaldarioBrowser.BorderWidth = 0;
            this.cbtnDaldarioBrowser.Checked = false;
            this.cbtnDaldarioBrowser.DialogResult = System.Windows.Forms.DialogResult.None;
            this.cbtnDaldarioBrowser.DisabledFont = null;
            this.cbtnDaldarioBrowser.DisabledForeColor = System.Drawing.Color.Empty;
            this.cbtnDaldarioBrowser.DisabledIcon = null;
            this.cbtnDaldarioBrowser.DisabledImage = null;
            this.cbtnDaldarioBrowser.DownFont = null;
            this.cbtnDaldarioBrowser.DownForeColor = System.Drawing.Color.Empty;
            this.cbtnDaldarioBrowser.DownHeight = 50;
            this.cbtnDaldarioBrowser.DownIcon = null;
            this.cbtnDaldarioBrowser.DownImage = null;
            this.cbtnDaldarioBrowser.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.cbtnDaldarioBrowser.GroupName = "gropSettingTabFix";
            this.cbtnDaldarioBrowser.HoverFont = null;
            this.cbtnDaldarioBrowser.HoverForeColor = System.Drawing.Color.Empty;
            this.cbtnDaldarioBrowser.HoverIcon = null;
            this.cbtnDaldarioBrowser.HoverImage = null;
            this.cbtnDaldarioBrowser.IconLeft = 0F;
            this.cbtnDaldarioBrowser.IconTop = 0F;
            this.cbtnDaldarioBrowser.ImageContainsDisableImage = true;
            this.cbtnDaldarioBrowser.IncreaseBottom = 0;
            this.cbtnDaldarioBrowser.IncreaseTop = 0;
            this.cbtnDaldarioBrowser.LeftImage = global::ASP.Properties.Resources.setting_tab_left;
            this.cbtnDaldarioBrowser.Location = new System.Drawing.Point(188, 19);
            this.cbtnDaldarioBrowser.Margin = new System.Windows.Forms.Padding(0);
            this.cbtnDaldarioBrowser.MiddleImage = global::ASP.Properties.Resources.setting_tab_middleH;
            this.cbtnDaldarioBrowser.Name = "tabDaldarioBrowser";
            this.cbtnDaldarioBrowser.NormalFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.cbtnDaldarioBrowser.NormalForeColor = System.Drawing.Color.Empty;
            this.cbtnDaldarioBrowser.NormalHeight = 28;
            this.cbtnDaldarioBrowser.NormalIcon = null;
            this.cbtnDaldarioBrowser.NormalImage = null;
            this.cbtnDaldarioBrowser.RightImage = global::ASP.Properties.Resources.setting_tab_right;
            this.cbtnDaldarioBrowser.Size = new System.Drawing.Size(155, 28);
            this.cbtnDaldarioBrowser.SubHeading = "";
            this.cbtnDaldarioBrowser.SubHeadingDisabledFont = null;
            this.cbtnDaldarioBrowser.SubHeadingDisabledForeColor = System.Drawing.Color.Empty;
            this.cbtnDaldarioBrowser.SubHeadingDisplay = false;
            this.cbtnDaldarioBrowser.SubHeadingDownFont = null;
            this.cbtnDaldarioBrowser.SubHeadingDownForeColor = System.Drawing.Color.Empty;
            this.cbtnDaldarioBrowser.SubHeadingHoverFont = null;
            this.cbtnDaldarioBrowser.SubHeadingHoverForeColor = System.Drawing.Color.Empty;
            this.cbtnDaldarioBrowser.SubHeadingNormalFont = null;
            this.cbtnDaldarioBrowser.SubHeadingNormalForeColor = System.Drawing.Color.Empty;
            this.cbtnDaldarioBrowser.SubHeadingTextLeft = 0F;
            this.cbtnDaldarioBrowser.SubHeadingTextTop = 0F;
            this.cbtnDaldarioBrowser.SubHeadingUseTextLeft = false;
            this.cbtnDaldarioBrowser.SubHeadingUseTextTop = false;
            this.cbtnDaldarioBrowser.TabIndex = 118;
            this.cbtnDaldarioBrowser.TabStop = false;
            this.cbtnDaldarioBrowser.Text = "Daldario Browser";
            this.cbtnDaldarioBrowser.TextLeft = 0F;
            this.cbtnDaldarioBrowser.TextTop = 0F;
            this.cbtnDaldarioBrowser.ThreePartImage = true;
            this.cbtnDaldarioBrowser.UseIconLeft = false;
            this.cbtnDaldarioBrowser.UseIconTop = false;
            this.cbtnDaldarioBrowser.UseTextLeft = false;
            this.cbtnDaldarioBrowser.UseTextTop = false;
            this.cbtnDaldarioBrowser.Click += new System.EventHandler(this.cbtnDaldarioBrowser_Click);
            // 
            // cbtnHostsTab
            // 
            this.cbtnHostsTab.BorderColor = System.Drawing.Color.Empty;
            this.cbtnHostsTab.BorderWidth = 0;
            this.cbtnHostsTab.Checked = true;
            this.cbtnHostsTab.DialogResult = System.Windows.Forms.DialogResult.None;
            this.cbtnHostsTab.DisabledFont = null;
            this.cbtnHostsTab.DisabledForeColor = System.Drawing.Color.Empty;
            this.cbtnHostsTab.DisabledIcon = null;
            this.cbtnHostsTab.DisabledImage = null;
            this.cbtnHostsTab.DownFont = null;
            this.cbtnHostsTab.DownForeColor = System.Drawing.Color.Empty;
            this.cbtnHostsTab.DownHeight = 50;
            this.cbtnHostsTab.DownIcon = null;
            this.cbtnHostsTab.DownImage = null;
            this.cbtnHostsTab.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.cbtnHostsTab.GroupName = "gropSettingTabFix";
            this.cbtnHostsTab.HoverFont = null;
            this.cbtnHostsTab.HoverForeColor = System.Drawing.Color.Empty;
            this.cbtnHostsTab.HoverIcon = null;
            this.cbtnHostsTab.HoverImage = null;
            this.cbtnHostsTab.IconLeft = 0F;
            this.cbtnHostsTab.IconTop = 0F;
            this.cbtnHostsTab.ImageContainsDisableImage = true;
            this.cbtnHostsTab.IncreaseBottom = 0;
            this.cbtnHostsTab.IncreaseTop = 0;
            this.cbtnHostsTab.LeftImage = global::ASP.Properties.Resources.setting_tab_left;
            this.cbtnHostsTab.Location = new System.Drawing.Point(33, 19);
            this.cbtnHostsTab.Margin = new System.Windows.Forms.Padding(0);
            this.cbtnHostsTab.MiddleImage = global::ASP.Properties.Resources.setting_tab_middleH;
            this.cbtnHostsTab.Name = "tabHostsFileMonitor";
            this.cbtnHostsTab.NormalFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.cbtnHostsTab.NormalForeColor = System.Drawing.Color.Empty;
            this.cbtnHostsTab.NormalHeight = 28;
            this.cbtnHostsTab.NormalIcon = null;
            this.cbtnHostsTab.NormalImage = null;
            this.cbtnHostsTab.RightImage = global::ASP.Properties.Resources.setting_tab_right;
            this.cbtnHostsTab.Size = new System.Drawing.Size(155, 28);
            this.cbtnHostsTab.SubHeading = "";
            this.cbtnHostsTab.SubHeadingDisabledFont = null;
            this.cbtnHostsTab.SubHeadingDisabledForeColor = System.Drawing.Color.Empty;
            this.cbtnHostsTab.SubHeadingDisplay = false;
            this.cbtnHostsTab.SubHeadingDownFont = null;
            this.cbtnHostsTab.SubHeadingDownForeColor = System.Drawing.Color.Empty;
            this.cbtnHostsTab.SubHeadingHoverFont = null;
            this.cbtnHostsTab.SubHeadingHoverForeColor = System.Drawing.Color.Empty;
            this.cbtnHostsTab.SubHeadingNormalFont = null;
            this.cbtnHostsTab.SubHeadingNormalForeColor = System.Drawing.Color.Empty;
            this.cbtnHostsTab.SubHeadingTextLeft = 0F;
            this.cbtnHostsTab.SubHeadingTextTop = 0F;
            this.cbtnHostsTab.SubHeadingUseTextLeft = false;
            this.cbtnHostsTab.SubHeadingUseTextTop = false;
            this.cbtnHostsTab.TabIndex = 117;
            this.cbtnHostsTab.TabStop = false;
            this.cbtnHostsTab.Text = "Hosts File Monitor";
            this.cbtnHostsTab.TextLeft = 0F;
            this.cbtnHostsTab.TextTop = 0F;
            this.cbtnHostsTab.ThreePartImage = true;
            this.cbtnHostsTab.UseIconLeft = false;
            this.cbtnHostsTab.UseIconTop = false;
            this.cbtnHostsTab.UseTextLeft = false;
            this.cbtnHostsTab.UseTextTop = false;
            this.cbtnHostsTab.Click += new System.EventHandler(this.cbtnHostsTab_Click);
            // 
            // cTabShields
            // 
            this.cTabShields.Controls.Add(this.tpHostsFileMonitor);
            this.cTabShields.Controls.Add(this.tpIEHomepage);
            this.cTabShields.Controls.Add(this.tpBrowserCleaner);
            this.cTabShields.Location = new System.Drawing.Point(18, 53);
            this.cTabShields.Name = "cTabShields";
            this.cTabShields.SelectedIndex = 0;
            this.cTabShields.Size = new System.Drawing.Size(809, 584);
            this.cTabShields.TabIndex = 120;
            this.cTabShields.TabStop = false;
            // 
            // tpHostsFileMonitor
            // 
            this.tpHostsFileMonitor.BackColor = System.Drawing.Color.White;
            this.tpHostsFileMonitor.Controls.Add(this.lblHostEvents);
            this.tpHostsFileMonitor.Controls.Add(this.dgvHostEvents);
            this.tpHostsFileMonitor.Controls.Add(this.pnlHostShield);
            this.tpHostsFileMonitor.Controls.Add(this.pnlHostButtons);
            this.tpHostsFileMonitor.Location = new System.Drawing.Point(4, 22);
            this.tpHostsFileMonitor.Name = "tpHostsFileMonitor";
            this.tpHostsFileMonitor.Size = new System.Drawing.Size(752, 371);
            this.tpHostsFileMonitor.TabIndex = 7;
            this.tpHostsFileMonitor.Text = "tabOverride";
            this.tpHostsFileMonitor.UseVisualStyleBackColor = true;
            // 
            // lblHostEvents
            // 
            this.lblHostEvents.AlternateFont = null;
            this.lblHostEvents.AutoSize = true;
            this.lblHostEvents.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblHostEvents.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblHostEvents.Location = new System.Drawing.Point(22, 62);
            this.lblHostEvents.MainFont = null;
            this.lblHostEvents.Name = "lblHostEvents";
            this.lblHostEvents.Size = new System.Drawing.Size(138, 18);
            this.lblHostEvents.TabIndex = 77;
            this.lblHostEvents.Text = "eventsStringToChange";
            this.lblHostEvents.UseCompatibleTextRendering = true;
            // 
            // dgvHostEvents
            // 
            this.dgvHostEvents.AllowUserToAddRows = false;
            this.dgvHostEvents.AllowUserToDeleteRows = false;
            this.dgvHostEvents.AllowUserToResizeRows = false;
            this.dgvHostEvents.BackgroundColor = System.Drawing.Color.White;
            this.dgvHostEvents.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvHostEvents.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dgvHostEvents.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvHostEvents.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvHostEvents.ColumnHeadersHeight = 30;
            this.dgvHostEvents.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvHostEvents.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgvHostEvents.EnableHeadersVisualStyles = false;
            this.dgvHostEvents.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.dgvHostEvents.Location = new System.Drawing.Point(18, 88);
            this.dgvHostEvents.Name = "dgvHostEvents";
            this.dgvHostEvents.RowHeadersVisible = false;
            this.dgvHostEvents.RowHeadersWidth = 5;
            this.dgvHostEvents.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.dgvHostEvents.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.dgvHostEvents.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
            this.dgvHostEvents.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvHostEvents.Size = new System.Drawing.Size(722, 224);
            this.dgvHostEvents.TabIndex = 108;
            this.dgvHostEvents.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvHostEvents_CellClick);
            this.dgvHostEvents.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dgvHostEvents_CellPainting);
            this.dgvHostEvents.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvHostEvents_ColumnHeaderMouseClick);
            // 
            // pnlHostShield
            // 
            this.pnlHostShield.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(241)))), ((int)(((byte)(241)))));
            this.pnlHostShield.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(241)))), ((int)(((byte)(241)))));
            this.pnlHostShield.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.pnlHostShield.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlHostShield.Controls.Add(this.pnlbtnHostShield);
            this.pnlHostShield.Controls.Add(this.lblHostShield);
            this.pnlHostShield.Curvature = 1;
            this.pnlHostShield.Location = new System.Drawing.Point(18, 20);
            this.pnlHostShield.Name = "pnlHostShield";
            this.pnlHostShield.Size = new System.Drawing.Size(722, 25);
            this.pnlHostShield.TabIndex = 64;
            // 
            // pnlbtnHostShield
            // 
            this.pnlbtnHostShield.DecreaseFontSizeAccordingToContent = true;
            this.pnlbtnHostShield.DialogResult = System.Windows.Forms.DialogResult.None;
            this.pnlbtnHostShield.DisabledFont = null;
            this.pnlbtnHostShield.DisabledForeColor = System.Drawing.Color.Black;
            this.pnlbtnHostShield.DisabledIcon = null;
            this.pnlbtnHostShield.DownFont = null;
            this.pnlbtnHostShield.DownForeColor = System.Drawing.Color.Black;
            this.pnlbtnHostShield.DownIcon = null;
            this.pnlbtnHostShield.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.pnlbtnHostShield.ForeColor = System.Drawing.Color.Black;
            this.pnlbtnHostShield.HoverFont = null;
            this.pnlbtnHostShield.HoverForeColor = System.Drawing.Color.Black;
            this.pnlbtnHostShield.HoverIcon = null;
            this.pnlbtnHostShield.IconLeft = 0F;
            this.pnlbtnHostShield.IconTop = 0F;
            this.pnlbtnHostShield.ImageContainsDisableImage = false;
            this.pnlbtnHostShield.LeftImage = global::ASP.Properties.Resources.enable_left;
            this.pnlbtnHostShield.Location = new System.Drawing.Point(611, 2);
            this.pnlbtnHostShield.MiddleImage = global::ASP.Properties.Resources.enable_middle;
            this.pnlbtnHostShield.MinimumFontSize = 7F;
            this.pnlbtnHostShield.Name = "pnlbtnHostShield";
            this.pnlbtnHostShield.NormalFont = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.pnlbtnHostShield.NormalForeColor = System.Drawing.Color.Black;
            this.pnlbtnHostShield.NormalIcon = null;
            this.pnlbtnHostShield.RightImage = global::ASP.Properties.Resources.enable_right;
            this.pnlbtnHostShield.Size = new System.Drawing.Size(100, 22);
            this.pnlbtnHostShield.TabIndex = 22;
            this.pnlbtnHostShield.TabStop = false;
            this.pnlbtnHostShield.Text = "Disable";
            this.pnlbtnHostShield.TextLeft = 25F;
            this.pnlbtnHostShield.TextTop = 3F;
            this.pnlbtnHostShield.ThreePartImage = true;
            this.pnlbtnHostShield.UseIconLeft = false;
            this.pnlbtnHostShield.UseIconTop = false;
            this.pnlbtnHostShield.UseTextLeft = true;
            this.pnlbtnHostShield.UseTextTop = true;
            this.pnlbtnHostShield.Click += new System.EventHandler(this.pnlbtnHostShield_Click);
            // 
            // lblHostShield
            // 
            this.lblHostShield.AlternateFont = null;
            this.lblHostShield.AutoSize = true;
            this.lblHostShield.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblHostShield.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblHostShield.Location = new System.Drawing.Point(9, 5);
            this.lblHostShield.MainFont = null;
            this.lblHostShield.Name = "lblHostShield";
            this.lblHostShield.Size = new System.Drawing.Size(161, 18);
            this.lblHostShield.TabIndex = 76;
            this.lblHostShield.Text = "tabHostsFileMonitor";
            this.lblHostShield.UseCompatibleTextRendering = true;
            // 
            // pnlHostButtons
            // 
            this.pnlHostButtons.BackColor = System.Drawing.Color.Transparent;
            this.pnlHostButtons.BackColor2 = System.Drawing.Color.Transparent;
            this.pnlHostButtons.BackgroundImage = global::ASP.Properties.Resources.btn_bg;
            this.pnlHostButtons.Controls.Add(this.pnlbtnClear);
            this.pnlHostButtons.GradientMode = LinearGradientMode.Vertical;
            this.pnlHostButtons.Location = new System.Drawing.Point(-12, 332);
            this.pnlHostButtons.Name = "pnlHostButtons";
            this.pnlHostButtons.Size = new System.Drawing.Size(773, 56);
            this.pnlHostButtons.TabIndex = 107;
            // 
            // pnlbtnClear
            // 
            this.pnlbtnClear.DecreaseFontSizeAccordingToContent = true;
            this.pnlbtnClear.DialogResult = System.Windows.Forms.DialogResult.None;
            this.pnlbtnClear.DisabledFont = null;
            this.pnlbtnClear.DisabledForeColor = System.Drawing.Color.Black;
            this.pnlbtnClear.DisabledIcon = null;
            this.pnlbtnClear.DownFont = null;
            this.pnlbtnClear.DownForeColor = System.Drawing.Color.White;
            this.pnlbtnClear.DownIcon = null;
            this.pnlbtnClear.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.pnlbtnClear.ForeColor = System.Drawing.Color.White;
            this.pnlbtnClear.HoverFont = null;
            this.pnlbtnClear.HoverForeColor = System.Drawing.Color.White;
            this.pnlbtnClear.HoverIcon = null;
            this.pnlbtnClear.IconLeft = 0F;
            this.pnlbtnClear.IconTop = 0F;
            this.pnlbtnClear.ImageContainsDisableImage = true;
            this.pnlbtnClear.LeftImage = global::ASP.Properties.Resources.greenbtn_left;
            this.pnlbtnClear.Location = new System.Drawing.Point(652, 14);
            this.pnlbtnClear.MiddleImage = global::ASP.Properties.Resources.greenbtn_middle;
            this.pnlbtnClear.MinimumFontSize = 7F;
            this.pnlbtnClear.Name = "pnlbtnClear";
            this.pnlbtnClear.NormalFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.pnlbtnClear.NormalForeColor = System.Drawing.Color.White;
            this.pnlbtnClear.NormalIcon = null;
            this.pnlbtnClear.RightImage = global::ASP.Properties.Resources.greenbtn_right;
            this.pnlbtnClear.Size = new System.Drawing.Size(100, 28);
            this.pnlbtnClear.TabIndex = 21;
            this.pnlbtnClear.TabStop = false;
            this.pnlbtnClear.Text = "Allow";
            this.pnlbtnClear.TextLeft = 0F;
            this.pnlbtnClear.TextTop = 0F;
            this.pnlbtnClear.ThreePartImage = true;
            this.pnlbtnClear.UseIconLeft = false;
            this.pnlbtnClear.UseIconTop = false;
            this.pnlbtnClear.UseTextLeft = false;
            this.pnlbtnClear.UseTextTop = false;
            this.pnlbtnClear.Click += new System.EventHandler(this.pnlbtnClear_Click);
            // 
            // tpIEHomepage
            // 
            this.tpIEHomepage.BackColor = System.Drawing.Color.White;
            this.tpIEHomepage.Controls.Add(this.lblIEHomeEvents);
            this.tpIEHomepage.Controls.Add(this.dgvIEHomeEvents);
            this.tpIEHomepage.Controls.Add(this.pnlIEHomepageShield);
            this.tpIEHomepage.Controls.Add(this.pnlIEHomeButtons);
            this.tpIEHomepage.Location = new System.Drawing.Point(4, 22);
            this.tpIEHomepage.Name = "tpIEHomepage";
            this.tpIEHomepage.Size = new System.Drawing.Size(752, 371);
            this.tpIEHomepage.TabIndex = 5;
            this.tpIEHomepage.Text = "tabIEHomepage";
            this.tpIEHomepage.UseVisualStyleBackColor = true;
            // 
            // lblIEHomeEvents
            // 
            this.lblIEHomeEvents.AlternateFont = null;
            this.lblIEHomeEvents.AutoSize = true;
            this.lblIEHomeEvents.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblIEHomeEvents.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblIEHomeEvents.Location = new System.Drawing.Point(22, 62);
            this.lblIEHomeEvents.MainFont = null;
            this.lblIEHomeEvents.Name = "lblIEHomeEvents";
            this.lblIEHomeEvents.Size = new System.Drawing.Size(138, 18);
            this.lblIEHomeEvents.TabIndex = 78;
            this.lblIEHomeEvents.Text = "eventsStringToChange";
            this.lblIEHomeEvents.UseCompatibleTextRendering = true;
            // 
            // dgvIEHomeEvents
            // 
            this.dgvIEHomeEvents.AllowUserToAddRows = false;
            this.dgvIEHomeEvents.AllowUserToDeleteRows = false;
            this.dgvIEHomeEvents.AllowUserToResizeRows = false;
            this.dgvIEHomeEvents.BackgroundColor = System.Drawing.Color.White;
            this.dgvIEHomeEvents.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvIEHomeEvents.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dgvIEHomeEvents.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dgvIEHomeEvents.ColumnHeadersHeight = 30;
            this.dgvIEHomeEvents.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvIEHomeEvents.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgvIEHomeEvents.EnableHeadersVisualStyles = false;
            this.dgvIEHomeEvents.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.dgvIEHomeEvents.Location = new System.Drawing.Point(18, 88);
            this.dgvIEHomeEvents.Name = "dgvIEHomeEvents";
            this.dgvIEHomeEvents.RowHeadersVisible = false;
            this.dgvIEHomeEvents.RowHeadersWidth = 5;
            this.dgvIEHomeEvents.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.dgvIEHomeEvents.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.dgvIEHomeEvents.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
            this.dgvIEHomeEvents.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvIEHomeEvents.Size = new System.Drawing.Size(722, 224);
            this.dgvIEHomeEvents.TabIndex = 77;
            this.dgvIEHomeEvents.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvIEHomeEvents_CellClick);
            this.dgvIEHomeEvents.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dgvIEHomeEvents_CellPainting);
            this.dgvIEHomeEvents.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvIEHomeEvents_ColumnHeaderMouseClick);
            // 
            // pnlIEHomepageShield
            // 
            this.pnlIEHomepageShield.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(241)))), ((int)(((byte)(241)))));
            this.pnlIEHomepageShield.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.pnlIEHomepageShield.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlIEHomepageShield.Controls.Add(this.pnlbtnIEHomepageShield);
            this.pnlIEHomepageShield.Controls.Add(this.lblIEHomepageShield);
            this.pnlIEHomepageShield.Curvature = 1;
            this.pnlIEHomepageShield.Location = new System.Drawing.Point(18, 20);
            this.pnlIEHomepageShield.Name = "pnlIEHomepageShield";
            this.pnlIEHomepageShield.Size = new System.Drawing.Size(722, 25);
            this.pnlIEHomepageShield.TabIndex = 71;
            // 
            // pnlbtnIEHomepageShield
            // 
            this.pnlbtnIEHomepageShield.DecreaseFontSizeAccordingToContent = true;
            this.pnlbtnIEHomepageShield.DialogResult = System.Windows.Forms.DialogResult.None;
            this.pnlbtnIEHomepageShield.DisabledFont = null;
            this.pnlbtnIEHomepageShield.DisabledForeColor = System.Drawing.Color.Black;
            this.pnlbtnIEHomepageShield.DisabledIcon = null;
            this.pnlbtnIEHomepageShield.DownFont = null;
            this.pnlbtnIEHomepageShield.DownForeColor = System.Drawing.Color.Black;
            this.pnlbtnIEHomepageShield.DownIcon = null;
            this.pnlbtnIEHomepageShield.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.pnlbtnIEHomepageShield.ForeColor = System.Drawing.Color.Black;
            this.pnlbtnIEHomepageShield.HoverFont = null;
            this.pnlbtnIEHomepageShield.HoverForeColor = System.Drawing.Color.Black;
            this.pnlbtnIEHomepageShield.HoverIcon = null;
            this.pnlbtnIEHomepageShield.IconLeft = 0F;
            this.pnlbtnIEHomepageShield.IconTop = 0F;
            this.pnlbtnIEHomepageShield.ImageContainsDisableImage = false;
            this.pnlbtnIEHomepageShield.LeftImage = global::ASP.Properties.Resources.enable_left;
            this.pnlbtnIEHomepageShield.Location = new System.Drawing.Point(611, 2);
            this.pnlbtnIEHomepageShield.MiddleImage = global::ASP.Properties.Resources.enable_middle;
            this.pnlbtnIEHomepageShield.MinimumFontSize = 7F;
            this.pnlbtnIEHomepageShield.Name = "pnlbtnIEHomepageShield";
            this.pnlbtnIEHomepageShield.NormalFont = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.pnlbtnIEHomepageShield.NormalForeColor = System.Drawing.Color.Black;
            this.pnlbtnIEHomepageShield.NormalIcon = null;
            this.pnlbtnIEHomepageShield.RightImage = global::ASP.Properties.Resources.enable_right;
            this.pnlbtnIEHomepageShield.Size = new System.Drawing.Size(100, 22);
            this.pnlbtnIEHomepageShield.TabIndex = 77;
            this.pnlbtnIEHomepageShield.TabStop = false;
            this.pnlbtnIEHomepageShield.Text = "Disable";
            this.pnlbtnIEHomepageShield.TextLeft = 25F;
            this.pnlbtnIEHomepageShield.TextTop = 3F;
            this.pnlbtnIEHomepageShield.ThreePartImage = true;
            this.pnlbtnIEHomepageShield.UseIconLeft = false;
            this.pnlbtnIEHomepageShield.UseIconTop = false;
            this.pnlbtnIEHomepageShield.UseTextLeft = true;
            this.pnlbtnIEHomepageShield.UseTextTop = true;
            this.pnlbtnIEHomepageShield.Click += new System.EventHandler(this.pnlbtnIEHomepageShield_Click);
            // 
            // lblIEHomepageShield
            // 
            this.lblIEHomepageShield.AlternateFont = null;
            this.lblIEHomepageShield.AutoSize = true;
            this.lblIEHomepageShield.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblIEHomepageShield.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblIEHomepageShield.Location = new System.Drawing.Point(9, 5);
            this.lblIEHomepageShield.MainFont = null;
            this.lblIEHomepageShield.Name = "lblIEHomepageShield";
            this.lblIEHomepageShield.Size = new System.Drawing.Size(219, 18);
            this.lblIEHomepageShield.TabIndex = 76;
            this.lblIEHomepageShield.Text = "tabIEHomePageProtection";
            this.lblIEHomepageShield.UseCompatibleTextRendering = true;
            // 
            // pnlIEHomeButtons
            // 
            this.pnlIEHomeButtons.BackColor = System.Drawing.Color.Transparent;
            this.pnlIEHomeButtons.BackColor2 = System.Drawing.Color.Transparent;
            this.pnlIEHomeButtons.BackgroundImage = global::ASP.Properties.Resources.btn_bg;
            this.pnlIEHomeButtons.BorderColor = System.Drawing.Color.DarkGray;
            this.pnlIEHomeButtons.Controls.Add(this.pnlbtnResetReg);
            this.pnlIEHomeButtons.GradientMode = LinearGradientMode.Vertical;
            this.pnlIEHomeButtons.Location = new System.Drawing.Point(-12, 332);
            this.pnlIEHomeButtons.Name = "pnlIEHomeButtons";
            this.pnlIEHomeButtons.Size = new System.Drawing.Size(773, 56);
            this.pnlIEHomeButtons.TabIndex = 70;
            // 
            // pnlbtnResetReg
            // 
            this.pnlbtnResetReg.DecreaseFontSizeAccordingToContent = true;
            this.pnlbtnResetReg.DialogResult = System.Windows.Forms.DialogResult.None;
            this.pnlbtnResetReg.DisabledFont = null;
            this.pnlbtnResetReg.DisabledForeColor = System.Drawing.Color.Black;
            this.pnlbtnResetReg.DisabledIcon = null;
            this.pnlbtnResetReg.DownFont = null;
            this.pnlbtnResetReg.DownForeColor = System.Drawing.Color.White;
            this.pnlbtnResetReg.DownIcon = null;
            this.pnlbtnResetReg.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.pnlbtnResetReg.ForeColor = System.Drawing.Color.White;
            this.pnlbtnResetReg.HoverFont = null;
            this.pnlbtnResetReg.HoverForeColor = System.Drawing.Color.White;
            this.pnlbtnResetReg.HoverIcon = null;
            this.pnlbtnResetReg.IconLeft = 0F;
            this.pnlbtnResetReg.IconTop = 0F;
            this.pnlbtnResetReg.ImageContainsDisableImage = true;
            this.pnlbtnResetReg.LeftImage = global::ASP.Properties.Resources.greenbtn_left;
            this.pnlbtnResetReg.Location = new System.Drawing.Point(652, 14);
            this.pnlbtnResetReg.MiddleImage = global::ASP.Properties.Resources.greenbtn_middle;
            this.pnlbtnResetReg.MinimumFontSize = 7F;
            this.pnlbtnResetReg.Name = "pnlbtnResetReg";
            this.pnlbtnResetReg.NormalFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.pnlbtnResetReg.NormalForeColor = System.Drawing.Color.White;
            this.pnlbtnResetReg.NormalIcon = null;
            this.pnlbtnResetReg.RightImage = global::ASP.Properties.Resources.greenbtn_right;
            this.pnlbtnResetReg.Size = new System.Drawing.Size(100, 28);
            this.pnlbtnResetReg.TabIndex = 22;
            this.pnlbtnResetReg.TabStop = false;
            this.pnlbtnResetReg.Text = "Reset";
            this.pnlbtnResetReg.TextLeft = 0F;
            this.pnlbtnResetReg.TextTop = 0F;
            this.pnlbtnResetReg.ThreePartImage = true;
            this.pnlbtnResetReg.UseIconLeft = false;
            this.pnlbtnResetReg.UseIconTop = false;
            this.pnlbtnResetReg.UseTextLeft = false;
            this.pnlbtnResetReg.UseTextTop = false;
            this.pnlbtnResetReg.Click += new System.EventHandler(this.pnlbtnResetReg_Click);
            // 
            // tpBrowserCleaner
            // 
            this.tpBrowserCleaner.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(63)))));
            this.tpBrowserCleaner.Location = new System.Drawing.Point(4, 22);
            this.tpBrowserCleaner.Name = "tpBrowserCleaner";
            this.tpBrowserCleaner.Padding = new System.Windows.Forms.Padding(3);
            this.tpBrowserCleaner.Size = new System.Drawing.Size(801, 558);
            this.tpBrowserCleaner.TabIndex = 8;
            this.tpBrowserCleaner.Text = "tabBrowserCleaner";
            // 
            // ucShields
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(63)))));
            this.Controls.Add(this.cbtnBrowserCleaner);
            this.Controls.Add(this.cbtnStartupTab);
            this.Controls.Add(this.cbtnDaldarioBrowser);
            this.Controls.Add(this.cbtnHostsTab);
            this.Controls.Add(this.picSeparator);
            this.Controls.Add(this.cTabShields);
            this.Name = "ucShields";
            this.Size = new System.Drawing.Size(845, 660);
            ((System.ComponentModel.ISupportInitialize)(this.hostsFileWatcher)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSeparator)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbtnBrowserCleaner)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbtnStartupTab)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbtnDaldarioBrowser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbtnHostsTab)).EndInit();
            this.cTabShields.ResumeLayout(false);
            this.tpHostsFileMonitor.ResumeLayout(false);
            this.tpHostsFileMonitor.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvHostEvents)).EndInit();
            this.pnlHostShield.ResumeLayout(false);
            this.pnlHostShield.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlbtnHostShield)).EndInit();
            this.pnlHostButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlbtnClear)).EndInit();
            this.tpIEHomepage.ResumeLayout(false);
            this.tpIEHomepage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvIEHomeEvents)).EndInit();
            this.pnlIEHomepageShield.ResumeLayout(false);
            this.pnlIEHomepageShield.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlbtnIEHomepageShield)).EndInit();
            this.pnlIEHomeButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlbtnResetReg)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.IO.FileSystemWatcher hostsFileWatcher;
        public System.Windows.Forms.cTab cTabShields;
        private System.Windows.Forms.TabPage tpHostsFileMonitor;
        private System.Windows.Forms.DataGridView dgvHostEvents;
        private CustomPanel pnlHostShield;
        private System.Windows.Forms.cLabel lblHostShield;
        private CustomPanel pnlHostButtons;
        private System.Windows.Forms.cMultiResButton pnlbtnClear;
        private System.Windows.Forms.TabPage tpIEHomepage;
        private CustomPanel pnlIEHomepageShield;
        private System.Windows.Forms.cLabel lblIEHomepageShield;
        private CustomPanel pnlIEHomeButtons;
        private System.Windows.Forms.cMultiResButton pnlbtnResetReg;
        private System.Windows.Forms.cMultiResTabButton cbtnDaldarioBrowser;
        private System.Windows.Forms.cMultiResTabButton cbtnHostsTab;
        private System.Windows.Forms.PictureBox picSeparator;
        private System.Windows.Forms.cMultiResButton pnlbtnHostShield;
        private System.Windows.Forms.cMultiResButton pnlbtnIEHomepageShield;
        private System.Windows.Forms.cLabel lblHostEvents;
        private System.Windows.Forms.cLabel lblIEHomeEvents;
        private System.Windows.Forms.DataGridView dgvIEHomeEvents;
        private System.Windows.Forms.cMultiResTabButton cbtnStartupTab;
        private System.Windows.Forms.TabPage tpBrowserCleaner;
        private System.Windows.Forms.cMultiResTabButton cbtnBrowserCleaner;
    }
}
