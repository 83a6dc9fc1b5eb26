/*
 * Shows a protection page of clickable tiles; clicking any part of a tile makes the matching view
 * on the parent frmMain visible and raises it, and three of those views also get a display call.
 * The constructor builds the designer layout, then moves the web protection tile into the internet
 * shield slot and hides the internet shield tile. InitControl fills captions through
 * cResourceManager and shows or hides the web protection tile from cGlobal.SettingsINI. Each
 * handler and InitControl catch every exception, so a failure ends that step quietly, possibly
 * part way through.
 */
namespace ASP.UserControls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using ScanEngine.Core;
    using ScanEngine;
    using System.Windows.Forms.VisualStyles;

    /// <summary>
    /// Dashboard page whose tiles open views owned by frmMain.
    /// </summary>
    public class ucProtection : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Designer container released by Dispose when it is not null; the tile controls below are
        /// held as children of this control instead.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.cLabel lblTitle;
        private CustomPanel pnlStartupManager;
        private System.Windows.Forms.cLabel lblStartupManagerTitle;
        private System.Windows.Forms.cLabel lblStartupManagerText;
        private System.Windows.Forms.PictureBox picStartupManager;
        private System.Windows.Forms.PictureBox picStartupManagerArrow;
        private CustomPanel pnlWindowsShield;
        private System.Windows.Forms.PictureBox picWindowsShieldArrow;
        private System.Windows.Forms.PictureBox picWindowsShield;
        private System.Windows.Forms.cLabel lblWindowsShieldText;
        private System.Windows.Forms.cLabel lblWindowsShieldTitle;
        private CustomPanel pnlInternetShield;
        private System.Windows.Forms.PictureBox picInternetShieldArrow;
        private System.Windows.Forms.PictureBox picInternetShield;
        private System.Windows.Forms.cLabel lblInternetShieldText;
        private System.Windows.Forms.cLabel lblInternetShieldTitle;
        private CustomPanel pnlWebProtection;
        private System.Windows.Forms.PictureBox picWebProtectionArrow;
        private System.Windows.Forms.PictureBox picWebProtection;
        private System.Windows.Forms.cLabel lblWebProtectionText;
        private System.Windows.Forms.cLabel lblWebProtectionTitle;

		public ucProtection()
		{
			InitializeComponent();

            // The web protection tile is moved into the internet shield slot (22, 359 from the
            // designer) and the internet shield tile is hidden, so both never show at once; the
            // designer position 22, 506 is only used at design time.
            pnlWebProtection.Location = pnlInternetShield.Location;
            pnlInternetShield.Visible = false;
        }

        /// <summary>
        /// Wired to the startup manager panel and to each of its four child controls, so a click on
        /// any part of the tile lands here.
        /// </summary>
        private void StartupManager_Click(object sender, EventArgs e)
        {
            try
            {
                // The cast assumes this control is placed directly on frmMain; under any other
                // parent it throws and the empty catch turns the click into a no-op.
                var mAin = ((frmMain)this.Parent);
                // The view is made visible and raised above its sibling views before
                // DisplayStatupInfo runs, so it is already on top while it fills its content; if
                // any step throws, the later steps are skipped.
                mAin.oStartupManagerUI.Visible = true;
                mAin.oStartupManagerUI.BringToFront();
                mAin.oStartupManagerUI.DisplayStatupInfo();
            }
            catch (Exception ex )
            {
            }
        }

        /// <summary>
        /// Bound to every control in the Windows shield tile, so a click anywhere on the tile opens
        /// that view.
        /// </summary>
        private void label5_Click(object sender, EventArgs e)
        {
            try
            {
                var mAin = ((frmMain)this.Parent);
                mAin.oWindowShieldUI.Visible = true;
                mAin.oWindowShieldUI.BringToFront();
                mAin.oWindowShieldUI.showWindowShiels();
              
            }
            catch (Exception ex )
            { }
        }

        /// <summary>
        /// Bound to every control in the internet shield tile, which the constructor hides.
        /// </summary>
        private void label6_Click(object sender, EventArgs e)
        {
            try
            {
                var mAin = ((frmMain)this.Parent);
                mAin.oInternetShieldI.Visible = true;
                mAin.oInternetShieldI.BringToFront();
                mAin.oInternetShieldI.showInternetShiels();
            }
            catch (Exception ex )
            {
            }
        }

        /// <summary>
        /// Bound to every control in the web protection tile; unlike the other tiles it only shows
        /// the view and calls no refresh method.
        /// </summary>
        private void pictureBox1_Click(object sender, EventArgs e)
        {
            try
            {
                var mAin = ((frmMain)this.Parent);
                mAin.oWebProtection.Visible = true;
                mAin.oWebProtection.BringToFront();
            }
            catch (Exception ex )
            {
            }
		}

		private void ucProtection_Load(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Each caption is filled from a resource key; an exception stops the remaining
		/// assignments, leaving later labels with their designer text.
		/// </summary>
		public void LoadStrings()
        {
            try
            {
                lblTitle.Text = cResourceManager.LoadString("strAdvancedProtection");
                lblStartupManagerTitle.Text = cResourceManager.LoadString("strStartupManager2");
                lblStartupManagerText.Text = cResourceManager.LoadString("strMonitorSystem");
                lblWindowsShieldTitle.Text = cResourceManager.LoadString("strWindowsShield2");
                lblWindowsShieldText.Text = cResourceManager.LoadString("strInternetShield");
                lblInternetShieldTitle.Text = cResourceManager.LoadString("strOpenNetConnection");
                lblInternetShieldText.Text = cResourceManager.LoadString("strInternet");
                lblWebProtectionTitle.Text = cResourceManager.LoadString("strInternetProtection");
                lblWebProtectionText.Text = cResourceManager.LoadString("strConfigInternetProtection");
            }
            catch (Exception ex )
            {
            }
        }

        /// <summary>
        /// Neither the constructor nor the Load handler calls this, so captions and web protection
        /// tile visibility stay as the designer and constructor set them until this is called.
        /// </summary>
        public void InitControl()
        {
            try
            {
                // Captions are loaded before visibility is set; if loading throws, the catch below
                // skips the visibility step too and the tile keeps its constructor state.
                this.LoadStrings();
                // A WebProtectionSetting of 0 hides the web protection tile; any other value shows
                // it. Since the internet shield tile stays hidden, a 0 leaves the third slot
                // empty.
                if (cGlobal.SettingsINI.WebProtectionSetting == 0)
                {
                    pnlWebProtection.Visible = false;
                }
                else
                {
                    pnlWebProtection.Visible = true;
                }
            }
            catch (Exception ex )
            {

            }
        }

        /// <summary>
        /// Disposes the designer container only on an explicit dispose, then lets the base
        /// UserControl dispose its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds four 800 by 125 tiles at x 22 and y 70, 213, 359 and 506, plus the page title;
        /// the constructor later moves the 506 tile up to 359. Each tile holds an icon from project
        /// resources, a title, a description and an arrow image read from this control's resource
        /// file. The Click event of every panel and child is wired to that tile's handler. Layout
        /// is suspended on each panel and on this control while children are added, then resumed
        /// and performed at the end so positions settle once.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucProtection));
            this.pnlWebProtection = new CustomPanel();
            this.picWebProtectionArrow = new System.Windows.Forms.PictureBox();
            this.picWebProtection = new System.Windows.Forms.PictureBox();
            this.lblWebProtectionText = new System.Windows.Forms.cLabel();
            this.lblWebProtectionTitle = new System.Windows.Forms.cLabel();
            this.pnlInternetShield = new CustomPanel();
            this.picInternetShieldArrow = new System.Windows.Forms.PictureBox();
            this.picInternetShield = new System.Windows.Forms.PictureBox();
            this.lblInternetShieldText = new System.Windows.Forms.cLabel();
            this.lblInternetShieldTitle = new System.Windows.Forms.cLabel();
            this.pnlWindowsShield = new CustomPanel();
            this.picWindowsShieldArrow = new System.Windows.Forms.PictureBox();
            this.picWindowsShield = new System.Windows.Forms.PictureBox();
            this.lblWindowsShieldText = new System.Windows.Forms.cLabel();
            this.lblWindowsShieldTitle = new System.Windows.Forms.cLabel();
            this.pnlStartupManager = new CustomPanel();
            this.picStartupManagerArrow = new System.Windows.Forms.PictureBox();
            this.picStartupManager = new System.Windows.Forms.PictureBox();
            this.lblStartupManagerText = new System.Windows.Forms.cLabel();
            this.lblStartupManagerTitle = new System.Windows.Forms.cLabel();
            this.lblTitle = new System.Windows.Forms.cLabel();
            this.pnlWebProtection.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picWebProtectionArrow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picWebProtection)).BeginInit();
            this.pnlInternetShield.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picInternetShieldArrow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picInternetShield)).BeginInit();
            this.pnlWindowsShield.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picWindowsShieldArrow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picWindowsShield)).BeginInit();
            this.pnlStartupManager.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picStartupManagerArrow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picStartupManager)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlWebProtection
            // 
            this.pnlWebProtection.BackColor = System.Drawing.Color.FromArgb(61, 61, 73);
            this.pnlWebProtection.BackColor2 = System.Drawing.Color.FromArgb(61, 61, 73);
            this.pnlWebProtection.BorderColor = System.Drawing.Color.FromArgb(61, 61, 73);
            this.pnlWebProtection.Controls.Add(this.picWebProtectionArrow);
            this.pnlWebProtection.Controls.Add(this.picWebProtection);
            this.pnlWebProtection.Controls.Add(this.lblWebProtectionText);
            this.pnlWebProtection.Controls.Add(this.lblWebProtectionTitle);
            this.pnlWebProtection.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pnlWebProtection.Curvature = 4;
            this.pnlWebProtection.Location = new System.Drawing.Point(22, 506);
            this.pnlWebProtection.Name = "pnlWebProtection";
            this.pnlWebProtection.Size = new System.Drawing.Size(800, 125);
            this.pnlWebProtection.TabIndex = 138;
            this.pnlWebProtection.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // picWebProtectionArrow
            // 
            this.picWebProtectionArrow.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picWebProtectionArrow.Image = ((System.Drawing.Image)(resources.GetObject("picWebProtectionArrow.Image")));
            this.picWebProtectionArrow.Location = new System.Drawing.Point(737, 51);
            this.picWebProtectionArrow.Name = "picWebProtectionArrow";
            this.picWebProtectionArrow.Size = new System.Drawing.Size(16, 30);
            this.picWebProtectionArrow.TabIndex = 136;
            this.picWebProtectionArrow.TabStop = false;
            this.picWebProtectionArrow.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // picWebProtection
            // 
            this.picWebProtection.Image = global::ASP.Properties.Resources.web_protection;
            this.picWebProtection.Location = new System.Drawing.Point(23, 35);
            this.picWebProtection.Name = "picWebProtection";
            this.picWebProtection.Size = new System.Drawing.Size(64, 59);
            this.picWebProtection.TabIndex = 135;
            this.picWebProtection.TabStop = false;
            this.picWebProtection.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // lblWebProtectionText
            // 
            this.lblWebProtectionText.AlternateFont = null;
            this.lblWebProtectionText.Font = new System.Drawing.Font("Segoe UI", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblWebProtectionText.ForeColor = System.Drawing.Color.FromArgb(197, 197, 204);
            this.lblWebProtectionText.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblWebProtectionText.Location = new System.Drawing.Point(112, 63);
            this.lblWebProtectionText.MainFont = null;
            this.lblWebProtectionText.Name = "lblWebProtectionText";
            this.lblWebProtectionText.Size = new System.Drawing.Size(503, 56);
            this.lblWebProtectionText.TabIndex = 134;
            this.lblWebProtectionText.Text = "Web protection settings";
            this.lblWebProtectionText.UseCompatibleTextRendering = true;
            this.lblWebProtectionText.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // lblWebProtectionTitle
            // 
            this.lblWebProtectionTitle.AlternateFont = null;
            this.lblWebProtectionTitle.AutoSize = true;
            this.lblWebProtectionTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblWebProtectionTitle.Font = new System.Drawing.Font("Segoe UI", 27F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblWebProtectionTitle.ForeColor = System.Drawing.Color.White;
            this.lblWebProtectionTitle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblWebProtectionTitle.Location = new System.Drawing.Point(109, 22);
            this.lblWebProtectionTitle.MainFont = null;
            this.lblWebProtectionTitle.Name = "lblWebProtectionTitle";
            this.lblWebProtectionTitle.Size = new System.Drawing.Size(201, 43);
            this.lblWebProtectionTitle.TabIndex = 120;
            this.lblWebProtectionTitle.Text = "Web Protection";
            this.lblWebProtectionTitle.UseCompatibleTextRendering = true;
            this.lblWebProtectionTitle.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // pnlInternetShield
            // 
            this.pnlInternetShield.BackColor = System.Drawing.Color.FromArgb(61, 61, 73);
            this.pnlInternetShield.BackColor2 = System.Drawing.Color.FromArgb(61, 61, 73);
            this.pnlInternetShield.BorderColor = System.Drawing.Color.FromArgb(61, 61, 73);
            this.pnlInternetShield.Controls.Add(this.picInternetShieldArrow);
            this.pnlInternetShield.Controls.Add(this.picInternetShield);
            this.pnlInternetShield.Controls.Add(this.lblInternetShieldText);
            this.pnlInternetShield.Controls.Add(this.lblInternetShieldTitle);
            this.pnlInternetShield.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pnlInternetShield.Curvature = 4;
            this.pnlInternetShield.Location = new System.Drawing.Point(22, 359);
            this.pnlInternetShield.Name = "pnlInternetShield";
            this.pnlInternetShield.Size = new System.Drawing.Size(800, 125);
            this.pnlInternetShield.TabIndex = 137;
            this.pnlInternetShield.Click += new System.EventHandler(this.label6_Click);
            // 
            // picInternetShieldArrow
            // 
            this.picInternetShieldArrow.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picInternetShieldArrow.Image = ((System.Drawing.Image)(resources.GetObject("picInternetShieldArrow.Image")));
            this.picInternetShieldArrow.Location = new System.Drawing.Point(737, 52);
            this.picInternetShieldArrow.Name = "picInternetShieldArrow";
            this.picInternetShieldArrow.Size = new System.Drawing.Size(16, 30);
            this.picInternetShieldArrow.TabIndex = 136;
            this.picInternetShieldArrow.TabStop = false;
            this.picInternetShieldArrow.Click += new System.EventHandler(this.label6_Click);
            // 
            // picInternetShield
            // 
            this.picInternetShield.Image = global::ASP.Properties.Resources.internet_shield;
            this.picInternetShield.Location = new System.Drawing.Point(23, 36);
            this.picInternetShield.Name = "picInternetShield";
            this.picInternetShield.Size = new System.Drawing.Size(64, 59);
            this.picInternetShield.TabIndex = 135;
            this.picInternetShield.TabStop = false;
            this.picInternetShield.Click += new System.EventHandler(this.label6_Click);
            // 
            // lblInternetShieldText
            // 
            this.lblInternetShieldText.AlternateFont = null;
            this.lblInternetShieldText.Font = new System.Drawing.Font("Segoe UI", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblInternetShieldText.ForeColor = System.Drawing.Color.FromArgb(197, 197, 204);
            this.lblInternetShieldText.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblInternetShieldText.Location = new System.Drawing.Point(112, 63);
            this.lblInternetShieldText.MainFont = null;
            this.lblInternetShieldText.Name = "lblInternetShieldText";
            this.lblInternetShieldText.Size = new System.Drawing.Size(503, 40);
            this.lblInternetShieldText.TabIndex = 134;
            this.lblInternetShieldText.Text = "Internet shield settings";
            this.lblInternetShieldText.UseCompatibleTextRendering = true;
            this.lblInternetShieldText.Click += new System.EventHandler(this.label6_Click);
            // 
            // lblInternetShieldTitle
            // 
            this.lblInternetShieldTitle.AlternateFont = null;
            this.lblInternetShieldTitle.AutoSize = true;
            this.lblInternetShieldTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblInternetShieldTitle.Font = new System.Drawing.Font("Segoe UI", 27F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblInternetShieldTitle.ForeColor = System.Drawing.Color.White;
            this.lblInternetShieldTitle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblInternetShieldTitle.Location = new System.Drawing.Point(109, 22);
            this.lblInternetShieldTitle.MainFont = null;
            this.lblInternetShieldTitle.Name = "lblInternetShieldTitle";
            this.lblInternetShieldTitle.Size = new System.Drawing.Size(189, 43);
            this.lblInternetShieldTitle.TabIndex = 120;
            this.lblInternetShieldTitle.Text = "Internet Shield";
            this.lblInternetShieldTitle.UseCompatibleTextRendering = true;
            this.lblInternetShieldTitle.Click += new System.EventHandler(this.label6_Click);
            // 
            // pnlWindowsShield
            // 
            this.pnlWindowsShield.BackColor = System.Drawing.Color.FromArgb(61, 61, 73);
            this.pnlWindowsShield.BackColor2 = System.Drawing.Color.FromArgb(61, 61, 73);
            this.pnlWindowsShield.BorderColor = System.Drawing.Color.FromArgb(61, 61, 73);
            this.pnlWindowsShield.Controls.Add(this.picWindowsShieldArrow);
            this.pnlWindowsShield.Controls.Add(this.picWindowsShield);
            this.pnlWindowsShield.Controls.Add(this.lblWindowsShieldText);
            this.pnlWindowsShield.Controls.Add(this.lblWindowsShieldTitle);
            this.pnlWindowsShield.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pnlWindowsShield.Curvature = 4;
            this.pnlWindowsShield.Location = new System.Drawing.Point(22, 213);
            this.pnlWindowsShield.Name = "pnlWindowsShield";
            this.pnlWindowsShield.Size = new System.Drawing.Size(800, 125);
            this.pnlWindowsShield.TabIndex = 122;
            this.pnlWindowsShield.Click += new System.EventHandler(this.label5_Click);
            // 
            // picWindowsShieldArrow
            // 
            this.picWindowsShieldArrow.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picWindowsShieldArrow.Image = ((System.Drawing.Image)(resources.GetObject("picWindowsShieldArrow.Image")));
            this.picWindowsShieldArrow.Location = new System.Drawing.Point(737, 49);
            this.picWindowsShieldArrow.Name = "picWindowsShieldArrow";
            this.picWindowsShieldArrow.Size = new System.Drawing.Size(16, 30);
            this.picWindowsShieldArrow.TabIndex = 136;
            this.picWindowsShieldArrow.TabStop = false;
            this.picWindowsShieldArrow.Click += new System.EventHandler(this.label5_Click);
            // 
            // picWindowsShield
            // 
            this.picWindowsShield.Image = global::ASP.Properties.Resources.Windows_Shield;
            this.picWindowsShield.Location = new System.Drawing.Point(23, 32);
            this.picWindowsShield.Name = "picWindowsShield";
            this.picWindowsShield.Size = new System.Drawing.Size(64, 59);
            this.picWindowsShield.TabIndex = 135;
            this.picWindowsShield.TabStop = false;
            this.picWindowsShield.Click += new System.EventHandler(this.label5_Click);
            // 
            // lblWindowsShieldText
            // 
            this.lblWindowsShieldText.AlternateFont = null;
            this.lblWindowsShieldText.Font = new System.Drawing.Font("Segoe UI", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblWindowsShieldText.ForeColor = System.Drawing.Color.FromArgb(197, 197, 204);
            this.lblWindowsShieldText.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblWindowsShieldText.Location = new System.Drawing.Point(112, 60);
            this.lblWindowsShieldText.MainFont = null;
            this.lblWindowsShieldText.Name = "lblWindowsShieldText";
            this.lblWindowsShieldText.Size = new System.Drawing.Size(503, 40);
            this.lblWindowsShieldText.TabIndex = 134;
            this.lblWindowsShieldText.Text = "Windows shield settings";
            this.lblWindowsShieldText.UseCompatibleTextRendering = true;
            this.lblWindowsShieldText.Click += new System.EventHandler(this.label5_Click);
            // 
            // lblWindowsShieldTitle
            // 
            this.lblWindowsShieldTitle.AlternateFont = null;
            this.lblWindowsShieldTitle.AutoSize = true;
            this.lblWindowsShieldTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblWindowsShieldTitle.Font = new System.Drawing.Font("Segoe UI", 27F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblWindowsShieldTitle.ForeColor = System.Drawing.Color.White;
            this.lblWindowsShieldTitle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblWindowsShieldTitle.Location = new System.Drawing.Point(109, 20);
            this.lblWindowsShieldTitle.MainFont = null;
            this.lblWindowsShieldTitle.Name = "lblWindowsShieldTitle";
            this.lblWindowsShieldTitle.Size = new System.Drawing.Size(205, 43);
            this.lblWindowsShieldTitle.TabIndex = 120;
            this.lblWindowsShieldTitle.Text = "Windows Shield";
            this.lblWindowsShieldTitle.UseCompatibleTextRendering = true;
            this.lblWindowsShieldTitle.Click += new System.EventHandler(this.label5_Click);
            // 
            // pnlStartupManager
            // 
            this.pnlStartupManager.BackColor = System.Drawing.Color.FromArgb(61, 61, 73);
            this.pnlStartupManager.BackColor2 = System.Drawing.Color.FromArgb(61, 61, 73);
            this.pnlStartupManager.BorderColor = System.Drawing.Color.FromArgb(61, 61, 73);
            this.pnlStartupManager.Controls.Add(this.picStartupManagerArrow);
            this.pnlStartupManager.Controls.Add(this.picStartupManager);
            this.pnlStartupManager.Controls.Add(this.lblStartupManagerText);
            this.pnlStartupManager.Controls.Add(this.lblStartupManagerTitle);
            this.pnlStartupManager.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pnlStartupManager.Curvature = 4;
            this.pnlStartupManager.Location = new System.Drawing.Point(22, 70);
            this.pnlStartupManager.Name = "pnlStartupManager";
            this.pnlStartupManager.Size = new System.Drawing.Size(800, 125);
            this.pnlStartupManager.TabIndex = 121;
            this.pnlStartupManager.Click += new System.EventHandler(this.StartupManager_Click);
            // 
            // picStartupManagerArrow
            // 
            this.picStartupManagerArrow.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picStartupManagerArrow.Image = ((System.Drawing.Image)(resources.GetObject("picStartupManagerArrow.Image")));
            this.picStartupManagerArrow.Location = new System.Drawing.Point(737, 52);
            this.picStartupManagerArrow.Name = "picStartupManagerArrow";
            this.picStartupManagerArrow.Size = new System.Drawing.Size(16, 30);
            this.picStartupManagerArrow.TabIndex = 136;
            this.picStartupManagerArrow.TabStop = false;
            this.picStartupManagerArrow.Click += new System.EventHandler(this.StartupManager_Click);
            // 
            // picStartupManager
            // 
            this.picStartupManager.Image = global::ASP.Properties.Resources.startup_manager;
            this.picStartupManager.Location = new System.Drawing.Point(23, 32);
            this.picStartupManager.Name = "picStartupManager";
            this.picStartupManager.Size = new System.Drawing.Size(64, 59);
            this.picStartupManager.TabIndex = 135;
            this.picStartupManager.TabStop = false;
            this.picStartupManager.Click += new System.EventHandler(this.StartupManager_Click);
            // 
            // lblStartupManagerText
            // 
            this.lblStartupManagerText.AlternateFont = null;
            this.lblStartupManagerText.Font = new System.Drawing.Font("Segoe UI", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblStartupManagerText.ForeColor = System.Drawing.Color.FromArgb(197, 197, 204);
            this.lblStartupManagerText.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblStartupManagerText.Location = new System.Drawing.Point(112, 59);
            this.lblStartupManagerText.MainFont = null;
            this.lblStartupManagerText.Name = "lblStartupManagerText";
            this.lblStartupManagerText.Size = new System.Drawing.Size(503, 40);
            this.lblStartupManagerText.TabIndex = 134;
            this.lblStartupManagerText.Text = "Startup manager settings";
            this.lblStartupManagerText.UseCompatibleTextRendering = true;
            this.lblStartupManagerText.Click += new System.EventHandler(this.StartupManager_Click);
            // 
            // lblStartupManagerTitle
            // 
            this.lblStartupManagerTitle.AlternateFont = null;
            this.lblStartupManagerTitle.AutoSize = true;
            this.lblStartupManagerTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblStartupManagerTitle.Font = new System.Drawing.Font("Segoe UI", 27F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblStartupManagerTitle.ForeColor = System.Drawing.Color.White;
            this.lblStartupManagerTitle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblStartupManagerTitle.Location = new System.Drawing.Point(109, 19);
            this.lblStartupManagerTitle.MainFont = null;
            this.lblStartupManagerTitle.Name = "lblStartupManagerTitle";
            this.lblStartupManagerTitle.Size = new System.Drawing.Size(216, 43);
            this.lblStartupManagerTitle.TabIndex = 120;
            this.lblStartupManagerTitle.Text = "Startup Manager";
            this.lblStartupManagerTitle.UseCompatibleTextRendering = true;
            this.lblStartupManagerTitle.Click += new System.EventHandler(this.StartupManager_Click);
            // 
            // lblTitle
            // 
            this.lblTitle.AlternateFont = null;
            this.lblTitle.AutoSize = true;
            this.lblTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblTitle.Font = new System.Drawing.Font("Segoe UI", 21F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblTitle.Location = new System.Drawing.Point(17, 17);
            this.lblTitle.MainFont = null;
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(106, 34);
            this.lblTitle.TabIndex = 120;
            this.lblTitle.Text = "Protection";
            this.lblTitle.UseCompatibleTextRendering = true;
            // 
            // ucProtection
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(51, 51, 63);
            this.Controls.Add(this.pnlWebProtection);
            this.Controls.Add(this.pnlInternetShield);
            this.Controls.Add(this.pnlWindowsShield);
            this.Controls.Add(this.pnlStartupManager);
            this.Controls.Add(this.lblTitle);
            this.Name = "ucProtection";
            this.Size = new System.Drawing.Size(845, 660);
            this.Load += new System.EventHandler(this.ucProtection_Load);
            this.pnlWebProtection.ResumeLayout(false);
            this.pnlWebProtection.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picWebProtectionArrow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picWebProtection)).EndInit();
            this.pnlInternetShield.ResumeLayout(false);
            this.pnlInternetShield.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picInternetShieldArrow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picInternetShield)).EndInit();
            this.pnlWindowsShield.ResumeLayout(false);
            this.pnlWindowsShield.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picWindowsShieldArrow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picWindowsShield)).EndInit();
            this.pnlStartupManager.ResumeLayout(false);
            this.pnlStartupManager.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picStartupManagerArrow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picStartupManager)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
