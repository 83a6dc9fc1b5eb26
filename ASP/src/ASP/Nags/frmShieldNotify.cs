/*
 * A borderless, topmost popup that shows a shield's allow or block prompt beside the taskbar and
 * then closes itself. Callers construct it, optionally with a shield type, set the text properties
 * and show it. OnLoad copies those properties into the labels and buttons, places the form against
 * the taskbar edge that cTaskbar reports, and slides it in with AnimateWindow. A timer started in
 * the constructor calls CloseApp after 30 seconds, and CloseApp disposes the form on its UI
 * thread. Each step catches its own exceptions and logs them through CUtils.WriteToFile rather
 * than throwing.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Timers;
using System.Windows.Forms;
using ScanEngine.Core;
using ScanEngine.Utils;
using ScanEngine;
using ASP.Properties;
using Timer = System.Windows.Forms.Timer;

namespace ASP.Nags
{
    /// <summary>
    /// Notification shown near the taskbar when a shield asks the user to allow or block an action.
    /// </summary>
    [ComVisible(true), System.Security.Permissions.PermissionSetAttribute(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public class frmShieldNotify : Form
    {
        /// <summary>
        /// Used only to write the error lines logged by each catch block in this class.
        /// </summary>
        private CUtils oCUtils = new CUtils();
        private string[] quarantines = new string[] { };
        private cTaskbar oTaskbar = new cTaskbar();
        /// <summary>
        /// Starts as Unknown and is refreshed from oTaskbar in OnLoad; it decides which placement
        /// branch runs.
        /// </summary>
        private cTaskbar.TaskbarPosition position = cTaskbar.TaskbarPosition.Unknown;
        System.Timers.Timer tmrAutoClose = new System.Timers.Timer();
        /// <summary>
        /// These fields stay null until a caller sets them. OnLoad assigns them to control Text,
        /// and a null Text shows as empty, so an unset value blanks designer defaults such as
        /// "Block".
        /// </summary>
        private string sShieldDescHeading;
        private string sShieldDescDetail;
        private string sShieldTitle;
        private string sAllowActionText;
        private string sBlockActionText;
        private string sShieldActualDetail;

        private System.ComponentModel.IContainer components = null;
        private Panel pnlMain;
        public Label lblNagTitle;
        public cCheckBox chkDontAskAgain;
        public cLabel clblDesc;
        public cLabel clblDescHeading;
        private CustomPanel cpnlHeader;
        private Label lblHeaderTitle;
        private PictureBox picLogo;
        private Panel pnlSeparator;
        private cLabel clblNagLabel;
        private CustomPanel cpnlDetails;
        private PictureBox picFooterLine;
        public cMultiResButton cbtnAllow;
        public cMultiResButton cbtnBlock;

        public string ShieldDescHeading
        {
            get { return sShieldDescHeading; }
            set { sShieldDescHeading = value; }
        }

        public string ShieldDescDetail
        {
            get { return sShieldDescDetail; }
            set { sShieldDescDetail = value; }
        }

        public string ShieldTitle
        {
            get { return sShieldTitle; }
            set { sShieldTitle = value; }
        }

        public string AllowActionText
        {
            get { return sAllowActionText; }
            set { sAllowActionText = value; }
        }

        public string BlockActionText
        {
            get { return sBlockActionText; }
            set { sBlockActionText = value; }
        }

        public string ShieldActualDetail
        {
            get { return sShieldActualDetail; }
            set { sShieldActualDetail = value; }
        }

        /// <summary>
        /// Set by the second constructor, or assigned directly by a caller.
        /// </summary>
        public cEnums.eShieldType ShieldType { get; set; }

        /// <summary>
        /// Creates instance of the class.
        /// </summary>
        public frmShieldNotify()
        {
            try
            {
                InitializeComponent();

                // Must follow InitializeComponent, because it writes into controls that are
                // created there and would otherwise still be null.
                LoadStrings();

                //Close the notification automatically after 30 seconds.
                tmrAutoClose.Interval = 30000;
                tmrAutoClose.Elapsed += new ElapsedEventHandler(tmrAutoClose_Elapsed);
                // Started here, so the 30 seconds count from construction, not from when the form
                // becomes visible.
                tmrAutoClose.Start();
            }
            catch (Exception ex)
            {
                // Errors are only logged; the form may still be shown without its strings or
                // auto-close timer.
                oCUtils.WriteToFile(string.Format("[{0}] - Error...{1}", Name, ex.Message));
            }

        }
        /// <summary>
        /// The base constructor has already started the 30 second timer before the shield type is
        /// set.
        /// </summary>
        public frmShieldNotify(cEnums.eShieldType oShieldType)
            : this()
        {
            //set the shield type
            ShieldType = oShieldType;
        }

        private void LoadStrings()
        {
            try
            {
                // Resource strings replace the designer's "Notification" and "Don't ask again". If
                // the first lookup throws, the second is skipped and both keep their defaults.
                this.clblNagLabel.Text = cResourceManager.LoadString("strNagLabel");
                chkDontAskAgain.Text = cResourceManager.LoadString("strNagDontAskAgain");
            }
            catch (Exception ex)
            {
                oCUtils.WriteToFile(string.Format("[{0}] LoadStrings() - Error...{1}", Name, ex.Message));
            }
           
        }

        /// <summary>
        /// Runs on a thread-pool thread, not the UI thread, because System.Timers.Timer raises
        /// Elapsed there; stopping first keeps a second tick from closing the form again.
        /// </summary>
        private void tmrAutoClose_Elapsed(object sender, ElapsedEventArgs e)
        {
            tmrAutoClose.Stop();
            CloseApp();
        }

        /// <summary>
        /// Public, so a caller can close the notification before the timer does. It is also reached
        /// from the timer thread, which is why the call goes through UIThread.
        /// </summary>
        public void CloseApp()
        {
            try
            {
                // Dispose must run on the thread that owns the form's handle, so the call is
                // marshalled through UIThread rather than made directly from the timer thread.
                this.UIThread(() => Dispose());
            }
            catch (Exception ex)
            {
                oCUtils.WriteToFile(string.Format("[{0}] CloseApp() - Error...{1}", Name, ex.Message));
            }
            
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // Texts are copied here rather than in the constructor so callers can set the
                // properties after construction and before Show.
                lblNagTitle.Text = ShieldTitle;
                clblDescHeading.Text = ShieldDescHeading;
                clblDesc.Text = ShieldDescDetail;
                cbtnAllow.Text = AllowActionText;
                cbtnBlock.Text = BlockActionText;

                // With an Unknown position neither branch runs and the form keeps its default
                // Location.
                int nTaskbarHeightType1 = 0;
                // Worked example for a bottom taskbar whose Bounds are (0, 1040, 1920, 40): X =
                // 1920 - 495 = 1425 and Y = 1040 + 40 - 380 - 40 = 660. For a top taskbar, Y is
                // the taskbar height, so the form sits just below it.
                position = oTaskbar.Position;
                if ((position == cTaskbar.TaskbarPosition.Bottom) || (position == cTaskbar.TaskbarPosition.Top))
                {
                    nTaskbarHeightType1 = oTaskbar.Bounds.Height;
                    if (position == cTaskbar.TaskbarPosition.Top)
                        this.Location = new Point(oTaskbar.Bounds.Width - this.Width, nTaskbarHeightType1);
                    else this.Location = new Point(oTaskbar.Bounds.Width - this.Width, oTaskbar.Bounds.Y + oTaskbar.Bounds.Height - this.Height - nTaskbarHeightType1);
                }
                else if (position.Equals(cTaskbar.TaskbarPosition.Left) || position == cTaskbar.TaskbarPosition.Right)
                {
                    // For a left taskbar, X is the taskbar width, so the form starts at its right
                    // edge. In both vertical cases Y = Bounds.Height - Height, which puts the
                    // form's bottom edge at the bottom of the reported bounds.
                    int nTaskbarWidth = oTaskbar.Bounds.Width;
                    if (position == cTaskbar.TaskbarPosition.Right)
                        this.Location = new Point((oTaskbar.Bounds.X + oTaskbar.Bounds.Width) - this.Width - nTaskbarWidth, oTaskbar.Bounds.Height - this.Height);
                    else this.Location = new Point(nTaskbarWidth, oTaskbar.Bounds.Height - this.Height);
                }

                this.FormBorderStyle = FormBorderStyle.None;

                // The form stays hidden until AnimateWindow slides it in; showing it first would
                // flash it at full size before the animation.
                this.Hide();
                
                // Raises the Load event for any subscribers while the form is still hidden.
                base.OnLoad(e);
                
                // 200 * 10 is a 2000 ms slide, moving bottom to top (AW_VER_NEGATIVE) and
                // activating the window when it ends.
                cWin32APIs.AnimateWindow(Handle, 200 * 10, cEnums.AnimateWindowFlags.AW_VER_NEGATIVE | cEnums.AnimateWindowFlags.AW_ACTIVATE | cEnums.AnimateWindowFlags.AW_SLIDE);

            }
            catch (Exception ex)
            {
                oCUtils.WriteToFile(string.Format("[{0}] OnLoad() - Error...{1}", Name, ex.ToString()));
            }
        }

        /// <summary>
        /// Reached through CloseApp's Dispose() call, which passes true. The designer container is
        /// released first, then the base form frees its handle and child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out every control at fixed pixel positions with AutoScaleMode.None, so nothing
        /// rescales with DPI. The 495x380 client size matches pnlMain and is the Width and Height
        /// that OnLoad uses for placement.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlMain = new Panel();
            this.cbtnBlock = new cMultiResButton();
            this.cbtnAllow = new cMultiResButton();
            this.picFooterLine = new PictureBox();
            this.cpnlDetails = new CustomPanel();
            this.lblNagTitle = new Label();
            this.clblDescHeading = new cLabel();
            this.clblDesc = new cLabel();
            this.clblNagLabel = new cLabel();
            this.pnlSeparator = new Panel();
            this.cpnlHeader = new CustomPanel();
            this.lblHeaderTitle = new Label();
            this.picLogo = new PictureBox();
            this.chkDontAskAgain = new cCheckBox();
            this.pnlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbtnBlock)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbtnAllow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picFooterLine)).BeginInit();
            this.cpnlDetails.SuspendLayout();
            this.cpnlHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = Color.FromArgb(51, 51, 63);
            this.pnlMain.Controls.Add(this.cbtnBlock);
            this.pnlMain.Controls.Add(this.cbtnAllow);
            this.pnlMain.Controls.Add(this.picFooterLine);
            this.pnlMain.Controls.Add(this.cpnlDetails);
            this.pnlMain.Controls.Add(this.clblNagLabel);
            this.pnlMain.Controls.Add(this.pnlSeparator);
            this.pnlMain.Controls.Add(this.cpnlHeader);
            this.pnlMain.Controls.Add(this.chkDontAskAgain);
            this.pnlMain.Dock = DockStyle.Fill;
            this.pnlMain.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.pnlMain.Location = new Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new Size(495, 380);
            this.pnlMain.TabIndex = 0;
            // 
            // cbtnBlock
            // 
            this.cbtnBlock.DecreaseFontSizeAccordingToContent = true;
            this.cbtnBlock.DialogResult = DialogResult.None;
            this.cbtnBlock.DisabledFont = null;
            this.cbtnBlock.DisabledForeColor = Color.White;
            this.cbtnBlock.DisabledIcon = null;
            this.cbtnBlock.DownFont = null;
            this.cbtnBlock.DownForeColor = Color.White;
            this.cbtnBlock.DownIcon = null;
            this.cbtnBlock.Font = new Font("Segoe UI", 15F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.cbtnBlock.ForeColor = Color.White;
            this.cbtnBlock.HoverFont = null;
            this.cbtnBlock.HoverForeColor = Color.White;
            this.cbtnBlock.HoverIcon = null;
            this.cbtnBlock.IconLeft = 0F;
            this.cbtnBlock.IconTop = 0F;
            this.cbtnBlock.ImageContainsDisableImage = true;
            this.cbtnBlock.LeftImage = Properties.Resources.na_cta_left;
            this.cbtnBlock.Location = new Point(363, 330);
            this.cbtnBlock.MiddleImage = Properties.Resources.na_cta_mid;
            this.cbtnBlock.MinimumFontSize = 7F;
            this.cbtnBlock.Name = "cbtnBlock";
            this.cbtnBlock.NormalFont = new Font("Segoe UI", 15F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.cbtnBlock.NormalForeColor = Color.White;
            this.cbtnBlock.NormalIcon = null;
            this.cbtnBlock.RightImage = Properties.Resources.na_cta_rigt;
            this.cbtnBlock.Size = new Size(120, 38);
            this.cbtnBlock.TabIndex = 112;
            this.cbtnBlock.TabStop = false;
            this.cbtnBlock.Text = "Block";
            this.cbtnBlock.TextLeft = 0F;
            this.cbtnBlock.TextTop = 0F;
            this.cbtnBlock.ThreePartImage = true;
            this.cbtnBlock.UseIconLeft = false;
            this.cbtnBlock.UseIconTop = false;
            this.cbtnBlock.UseTextLeft = false;
            this.cbtnBlock.UseTextTop = false;
            // 
            // cbtnAllow
            // 
            this.cbtnAllow.DecreaseFontSizeAccordingToContent = true;
            this.cbtnAllow.DialogResult = DialogResult.None;
            this.cbtnAllow.DisabledFont = null;
            this.cbtnAllow.DisabledForeColor = Color.White;
            this.cbtnAllow.DisabledIcon = null;
            this.cbtnAllow.DownFont = null;
            this.cbtnAllow.DownForeColor = Color.White;
            this.cbtnAllow.DownIcon = null;
            this.cbtnAllow.Font = new Font("Segoe UI", 15F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.cbtnAllow.ForeColor = Color.White;
            this.cbtnAllow.HoverFont = null;
            this.cbtnAllow.HoverForeColor = Color.White;
            this.cbtnAllow.HoverIcon = null;
            this.cbtnAllow.IconLeft = 0F;
            this.cbtnAllow.IconTop = 0F;
            this.cbtnAllow.ImageContainsDisableImage = true;
            this.cbtnAllow.LeftImage = Properties.Resources.na_cta_left;
            this.cbtnAllow.Location = new Point(222, 330);
            this.cbtnAllow.MiddleImage = Properties.Resources.na_cta_mid;
            this.cbtnAllow.MinimumFontSize = 7F;
            this.cbtnAllow.Name = "cbtnAllow";
            this.cbtnAllow.NormalFont = new Font("Segoe UI", 15F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.cbtnAllow.NormalForeColor = Color.White;
            this.cbtnAllow.NormalIcon = null;
            this.cbtnAllow.RightImage = Properties.Resources.na_cta_rigt;
            this.cbtnAllow.Size = new Size(120, 38);
            this.cbtnAllow.TabIndex = 111;
            this.cbtnAllow.TabStop = false;
            this.cbtnAllow.Text = "Allow";
            this.cbtnAllow.TextLeft = 0F;
            this.cbtnAllow.TextTop = 0F;
            this.cbtnAllow.ThreePartImage = true;
            this.cbtnAllow.UseIconLeft = false;
            this.cbtnAllow.UseIconTop = false;
            this.cbtnAllow.UseTextLeft = false;
            this.cbtnAllow.UseTextTop = false;
            // 
            // picFooterLine
            // 
            this.picFooterLine.BackColor = Color.FromArgb(42, 42, 54);
            this.picFooterLine.BackgroundImageLayout = ImageLayout.None;
            this.picFooterLine.Enabled = false;
            this.picFooterLine.ImeMode = ImeMode.NoControl;
            this.picFooterLine.Location = new Point(0, 315);
            this.picFooterLine.Name = "picFooterLine";
            this.picFooterLine.Size = new Size(495, 1);
            this.picFooterLine.TabIndex = 99;
            this.picFooterLine.TabStop = false;
            // 
            // cpnlDetails
            // 
            this.cpnlDetails.BackColor = Color.FromArgb(61, 61, 73);
            this.cpnlDetails.BorderColor = Color.FromArgb(227, 227, 227);
            this.cpnlDetails.Controls.Add(this.lblNagTitle);
            this.cpnlDetails.Controls.Add(this.clblDescHeading);
            this.cpnlDetails.Controls.Add(this.clblDesc);
            this.cpnlDetails.Curvature = 1;
            this.cpnlDetails.Location = new Point(19, 124);
            this.cpnlDetails.Name = "cpnlDetails";
            this.cpnlDetails.Size = new Size(464, 172);
            this.cpnlDetails.TabIndex = 97;
            // 
            // lblNagTitle
            // 
            this.lblNagTitle.BackColor = Color.Transparent;
            this.lblNagTitle.Font = new Font("Segoe UI", 15F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.lblNagTitle.ForeColor = Color.White;
            this.lblNagTitle.Location = new Point(20, 10);
            this.lblNagTitle.Margin = new Padding(5, 10, 5, 5);
            this.lblNagTitle.Name = "lblNagTitle";
            this.lblNagTitle.Size = new Size(427, 72);
            this.lblNagTitle.TabIndex = 2;
            this.lblNagTitle.UseCompatibleTextRendering = true;
            // 
            // clblDescHeading
            // 
            this.clblDescHeading.AlternateFont = null;
            this.clblDescHeading.BackColor = Color.Transparent;
            this.clblDescHeading.Font = new Font("Segoe UI", 14F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.clblDescHeading.ForeColor = Color.White;
            this.clblDescHeading.Location = new Point(20, 94);
            this.clblDescHeading.MainFont = null;
            this.clblDescHeading.Margin = new Padding(5);
            this.clblDescHeading.Name = "clblDescHeading";
            this.clblDescHeading.Size = new Size(427, 18);
            this.clblDescHeading.TabIndex = 3;
            this.clblDescHeading.Text = "Description";
            this.clblDescHeading.UseCompatibleTextRendering = true;
            // 
            // clblDesc
            // 
            this.clblDesc.AlternateFont = null;
            this.clblDesc.AutoEllipsis = true;
            this.clblDesc.BackColor = Color.Transparent;
            this.clblDesc.Font = new Font("Segoe UI", 15F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.clblDesc.ForeColor = Color.White;
            this.clblDesc.Location = new Point(20, 119);
            this.clblDesc.MainFont = null;
            this.clblDesc.Margin = new Padding(5);
            this.clblDesc.Name = "clblDesc";
            this.clblDesc.Size = new Size(427, 44);
            this.clblDesc.TabIndex = 4;
            this.clblDesc.Text = "Details";
            this.clblDesc.UseCompatibleTextRendering = true;
            // 
            // clblNagLabel
            // 
            this.clblNagLabel.AlternateFont = null;
            this.clblNagLabel.BackColor = Color.Transparent;
            this.clblNagLabel.Font = new Font("Segoe UI", 15F, FontStyle.Bold, GraphicsUnit.Pixel, ((byte)(0)));
            this.clblNagLabel.ForeColor = Color.White;
            this.clblNagLabel.Location = new Point(0, 69);
            this.clblNagLabel.MainFont = null;
            this.clblNagLabel.Name = "clblNagLabel";
            this.clblNagLabel.Size = new Size(495, 25);
            this.clblNagLabel.TabIndex = 96;
            this.clblNagLabel.Text = "Notification";
            this.clblNagLabel.TextAlign = ContentAlignment.MiddleCenter;
            this.clblNagLabel.UseCompatibleTextRendering = true;
            // 
            // pnlSeparator
            // 
            this.pnlSeparator.BackColor = Color.FromArgb(63, 63, 74);
            this.pnlSeparator.Location = new Point(19, 108);
            this.pnlSeparator.Name = "pnlSeparator";
            this.pnlSeparator.Size = new Size(464, 1);
            this.pnlSeparator.TabIndex = 95;
            // 
            // cpnlHeader
            // 
            this.cpnlHeader.BackColor = Color.FromArgb(41, 41, 53);
            this.cpnlHeader.BackColor2 = Color.FromArgb(41, 41, 53);
            this.cpnlHeader.BorderColor = Color.Transparent;
            this.cpnlHeader.BorderWidth = 0;
            this.cpnlHeader.Controls.Add(this.lblHeaderTitle);
            this.cpnlHeader.Controls.Add(this.picLogo);
            this.cpnlHeader.ImeMode = ImeMode.NoControl;
            this.cpnlHeader.Location = new Point(0, 0);
            this.cpnlHeader.Name = "cpnlHeader";
            this.cpnlHeader.Size = new Size(495, 55);
            this.cpnlHeader.TabIndex = 94;
            // 
            // lblHeaderTitle
            // 
            this.lblHeaderTitle.AutoSize = true;
            this.lblHeaderTitle.BackColor = Color.Transparent;
            this.lblHeaderTitle.Font = new Font("Segoe UI", 16F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.lblHeaderTitle.ForeColor = Color.White;
            this.lblHeaderTitle.ImeMode = ImeMode.NoControl;
            this.lblHeaderTitle.Location = new Point(45, 16);
            this.lblHeaderTitle.Name = "lblHeaderTitle";
            this.lblHeaderTitle.Size = new Size(214, 21);
            this.lblHeaderTitle.TabIndex = 86;
            this.lblHeaderTitle.Text = "System Protector";
            // 
            // picLogo
            // 
            this.picLogo.BackColor = Color.Transparent;
            this.picLogo.BackgroundImageLayout = ImageLayout.None;
            this.picLogo.Image = Properties.Resources.MB_logo;
            this.picLogo.ImeMode = ImeMode.NoControl;
            this.picLogo.Location = new Point(12, 13);
            this.picLogo.Name = "picLogo";
            this.picLogo.Size = new Size(29, 29);
            this.picLogo.TabIndex = 85;
            this.picLogo.TabStop = false;
            // 
            // chkDontAskAgain
            // 
            this.chkDontAskAgain.AutoSize = true;
            this.chkDontAskAgain.BackColor = Color.Transparent;
            this.chkDontAskAgain.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.chkDontAskAgain.ForeColor = Color.White;
            this.chkDontAskAgain.Location = new Point(19, 338);
            this.chkDontAskAgain.Name = "chkDontAskAgain";
            this.chkDontAskAgain.Size = new Size(128, 22);
            this.chkDontAskAgain.TabIndex = 2;
            this.chkDontAskAgain.Text = "Don't ask again";
            this.chkDontAskAgain.UseCompatibleTextRendering = true;
            this.chkDontAskAgain.UseVisualStyleBackColor = false;
            // 
            // frmShieldNotify
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(495, 380);
            this.Controls.Add(this.pnlMain);
            this.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "frmShieldNotify";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "frmShieldNotify";
            this.TopMost = true;
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbtnBlock)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbtnAllow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picFooterLine)).EndInit();
            this.cpnlDetails.ResumeLayout(false);
            this.cpnlHeader.ResumeLayout(false);
            this.cpnlHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            this.ResumeLayout(false);
        }

    }
}
