/*
 * Shows progress while objects are cleaned: the constructor builds the controls, then resets the
 * bar and loads the localized caption and title. The owner then drives the screen through
 * SetCleanHeader, SetCleanItem and the public bar and labels, and calls LoadFinishScreenAfterClean
 * to hand over to the finish screen. cAnimationBox adds a method that re-enables and repaints the
 * animation.
 */
using System.Windows.Forms;

namespace ASP.UserControls
{
    /// <summary>
    /// Progress screen shown while detected objects are removed; its labels and bar are public so
    /// the owner can update them.
    /// </summary>
    public class ucCleaner : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        public cLabel clblCleanSpywareCaption;
        CustomPanel customPanel1;
        public cLabel clblCleanItem;
        public ProgressBar prgBarClean;
        public cLabel clblCleanTitle;
        private PictureBox pictureBox1;
        CustomPanel customPanel4;
        public cAnimationBox pbAnimation;

        public ucCleaner()
        {
            // Must run before InitControl, which dereferences the bar and labels created here; in
            // the reverse order it throws NullReferenceException.
            InitializeComponent();
            InitControl();
        }

        public void InitControl()
        {
            prgBarClean.Minimum = 0;
            // With Minimum and Maximum both 0 the bar shows empty until the caller sets a real
            // range.
            prgBarClean.Maximum = 0;
            LoadStrings();
            
        }

        public void LoadStrings()
        {
            clblCleanSpywareCaption.Text = ScanEngine.Core.cResourceManager.LoadString("CleanSpywareCaption");
            clblCleanTitle.Text = ScanEngine.Core.cResourceManager.LoadString("CleanTitle");
        }
     
        public void SetCleanHeader(string sHeader)
        {
            // Replaces the title that LoadStrings set; a later LoadStrings call puts the resource
            // text back.
            clblCleanTitle.Text = sHeader;
        }

        public void SetCleanItem(string sItem)
        {
            clblCleanItem.Text = sItem;
        }

        /// <summary>
        /// Parent must be a frmMain. Any other parent throws InvalidCastException, and no parent
        /// throws NullReferenceException.
        /// </summary>
        public void LoadFinishScreenAfterClean()
        {
            ((frmMain)this.Parent).ShowFinshScreen();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// pbAnimation gets the same location and size as prgBarClean, (29,91) and 659x20, and
        /// starts hidden, so showing it covers the bar.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucCleaner));
            this.customPanel1 = new CustomPanel();
            this.clblCleanItem = new System.Windows.Forms.cLabel();
            this.prgBarClean = new System.Windows.Forms.ProgressBar();
            this.clblCleanTitle = new System.Windows.Forms.cLabel();
            this.clblCleanSpywareCaption = new System.Windows.Forms.cLabel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.customPanel4 = new CustomPanel();
            this.pbAnimation = new cAnimationBox();
            this.customPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // customPanel1
            // 
            this.customPanel1.BackColor = System.Drawing.Color.Transparent;
            this.customPanel1.Controls.Add(this.clblCleanItem);
            this.customPanel1.Controls.Add(this.prgBarClean);
            this.customPanel1.Controls.Add(this.clblCleanTitle);
            this.customPanel1.Controls.Add(this.pbAnimation);
            this.customPanel1.Location = new System.Drawing.Point(40, 128);
            this.customPanel1.Name = "customPanel1";
            this.customPanel1.Size = new System.Drawing.Size(758, 323);
            this.customPanel1.TabIndex = 66;
            // 
            // clblCleanItem
            // 
            this.clblCleanItem.AlternateFont = null;
            this.clblCleanItem.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.clblCleanItem.ForeColor = System.Drawing.Color.White;
            this.clblCleanItem.Location = new System.Drawing.Point(26, 145);
            this.clblCleanItem.MainFont = null;
            this.clblCleanItem.Name = "clblCleanItem";
            this.clblCleanItem.Size = new System.Drawing.Size(662, 67);
            this.clblCleanItem.TabIndex = 2;
            this.clblCleanItem.Text = "Scanning for objects...";
            // 
            // prgBarClean
            // 
            this.prgBarClean.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(41)))), ((int)(((byte)(52)))));
            this.prgBarClean.Location = new System.Drawing.Point(29, 91);
            this.prgBarClean.Name = "prgBarClean";
            this.prgBarClean.Size = new System.Drawing.Size(659, 20);
            this.prgBarClean.TabIndex = 1;
            // 
            // pbAnimation
            // 
            this.pbAnimation.Image = ((System.Drawing.Image)(resources.GetObject("pbAnimation.Image")));
            this.pbAnimation.Location = new System.Drawing.Point(29, 91);
            this.pbAnimation.Name = "pbAnimation";
            this.pbAnimation.Size = new System.Drawing.Size(659, 20);
            this.pbAnimation.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbAnimation.TabStop = false;
            this.pbAnimation.Visible = false;
            // 
            // clblCleanTitle
            // 
            this.clblCleanTitle.AlternateFont = null;
            this.clblCleanTitle.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.clblCleanTitle.ForeColor = System.Drawing.Color.White;
            this.clblCleanTitle.Location = new System.Drawing.Point(26, 44);
            this.clblCleanTitle.MainFont = null;
            this.clblCleanTitle.Name = "clblCleanTitle";
            this.clblCleanTitle.Size = new System.Drawing.Size(662, 55);
            this.clblCleanTitle.TabIndex = 0;
            this.clblCleanTitle.Text = "This will eliminate the objects from your computer.";
            // 
            // clblCleanSpywareCaption
            // 
            this.clblCleanSpywareCaption.AlternateFont = null;
            this.clblCleanSpywareCaption.AutoSize = true;
            this.clblCleanSpywareCaption.Font = new System.Drawing.Font("Segoe UI", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.clblCleanSpywareCaption.ForeColor = System.Drawing.Color.White;
            this.clblCleanSpywareCaption.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.clblCleanSpywareCaption.Location = new System.Drawing.Point(129, 49);
            this.clblCleanSpywareCaption.MainFont = null;
            this.clblCleanSpywareCaption.Name = "clblCleanSpywareCaption";
            this.clblCleanSpywareCaption.Size = new System.Drawing.Size(201, 21);
            this.clblCleanSpywareCaption.TabIndex = 76;
            this.clblCleanSpywareCaption.Text = "Cleaning Objects";
            this.clblCleanSpywareCaption.UseCompatibleTextRendering = true;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(64, 32);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(52, 52);
            this.pictureBox1.TabIndex = 77;
            this.pictureBox1.TabStop = false;
            // 
            // customPanel4
            // 
            this.customPanel4.BackColor = System.Drawing.Color.Transparent;
            this.customPanel4.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(62)))), ((int)(((byte)(73)))));
            this.customPanel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.customPanel4.Location = new System.Drawing.Point(40, 111);
            this.customPanel4.Name = "customPanel4";
            this.customPanel4.Size = new System.Drawing.Size(758, 1);
            this.customPanel4.TabIndex = 67;
            // 
            // ucCleaner
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(63)))));
            this.Controls.Add(this.customPanel4);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.clblCleanSpywareCaption);
            this.Controls.Add(this.customPanel1);
            this.Name = "ucCleaner";
            this.Size = new System.Drawing.Size(845, 660);
            this.customPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }

    /// <summary>
    /// The cleaner's wait animation (an animated image), shown while a restore point is made.
    /// </summary>
    public class cAnimationBox : PictureBox
    {
        /// <summary>
        /// A picture box plays its animated image while it is enabled and visible.
        /// </summary>
        public void StartAnimation()
        {
            // Visible is not set here; the designer hides pbAnimation, so the caller must also
            // show it.
            this.Enabled = true;
            this.Invalidate();
        }
    }
}
