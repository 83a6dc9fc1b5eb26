/*
 * Shows a borderless, topmost notice in the screen corner beside the taskbar, then closes it on
 * request or after a timeout. The constructors build the controls, start the close timer and call
 * LoadStrings, which picks text, icons and label positions from the registration state, the
 * "ProductSecure" setting and the infection count. OnLoad places the window next to the taskbar
 * and slides it in with AnimateWindow. The timer raises Elapsed off the UI thread, so CloseApp
 * marshals back with Invoke before it closes the form. After the form closes, callers read
 * ShowResults and NeverShowDialog to learn what the user chose.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Timers;
using Microsoft.Win32;
using System.Threading;
using ScanEngine;
using ScanEngine.Core;
using ScanEngine.Utils;
using System.ServiceProcess;

namespace ASP.Nags
{
    /// <summary>
    /// This is a borderless topmost notice that slides in beside the taskbar. It shows either the
    /// activation or trial prompt, or the infection count. It closes on the close button, the main
    /// button, or after thirty minutes.
    /// </summary>
    public class frmResultRoaster : Form
    {
        /// <summary>
        /// Used only to log exceptions caught in this form's methods.
        /// </summary>
        private CUtils Util;
        string[] currFileToRemediate;
        /// <summary>
        /// Queried once in OnLoad for the taskbar's edge and bounds when the window is placed.
        /// </summary>
        private cTaskbar taskbar = new cTaskbar();
        private cTaskbar.TaskbarPosition taskbarPosition = cTaskbar.TaskbarPosition.Unknown;

        /// <summary>
        /// Started in the constructor, so the thirty minutes count from construction, not from when
        /// the window first appears.
        /// </summary>
        private System.Timers.Timer tCloseTimer = new System.Timers.Timer();
        /// <summary>
        /// Backing field for ShowResults. Only cmbRegister_Click sets it to true.
        /// </summary>
        private bool cShowEventProfiles = false;

        /// <summary>
        /// Backing field for NeverShowDialog, kept in step with the check box by
        /// checkBox1_CheckedChanged.
        /// </summary>
        private bool bNeverShowDialog = false;

        /// <summary>
        /// This is read after the form closes to tell whether the main button was pressed.
        /// </summary>
        public bool ShowResults
        {
            get
            {
                return cShowEventProfiles;
            }
            set
            {
                cShowEventProfiles = value;
            }
        }


        /// <summary>
        /// This mirrors the "don't ask again" box, which starts unchecked, for the caller to
        /// persist.
        /// </summary>
        public bool NeverShowDialog
        {
            get
            {
                return bNeverShowDialog;
            }
            set
            {
                bNeverShowDialog = value;
            }
        }

        

        /// <summary>
        /// Stays 0 when the parameterless constructor is used alone. In that case a registered user
        /// gets no text changes from LoadStrings.
        /// </summary>
        private int nInfec = 0;
        /// <summary>
        /// The chained parameterless constructor runs first, and its LoadStrings call sees nInfec
        /// as 0. LoadStrings runs again here so the labels reflect the real count.
        /// </summary>
        public frmResultRoaster(int nInfectionsFound)
            : this()
        {
            nInfec = nInfectionsFound;
            LoadStrings();
        }

        /// <summary>
        /// If any step in the try throws, the message is logged and the constructor returns
        /// normally, so the form can be shown with only the steps before the failure done.
        /// </summary>
        public frmResultRoaster()
        {
            Util = new CUtils();
            currFileToRemediate = new string[] { };
            try
            {
                // Must run first, because every later step here and in LoadStrings reads controls
                // that are null until it creates them.
                InitializeComponent();
                bNeverShowDialog = false;
                cShowEventProfiles = false;

                // 30 * 60 * 1000 = 1,800,000 ms, which is thirty minutes before the notice closes
                // itself.
                tCloseTimer.Interval = 30 * 60 * 1000;
                tCloseTimer.Elapsed += new ElapsedEventHandler(tCloseTimer_Elapsed);
                tCloseTimer.Start();
                frmMain.ResetFontSizeForTabControl(ref lMessage1);
                frmMain.ResetFontSizeForTabControl(ref lMessage2);
                frmMain.ResetFontSizeForTabControl(ref _feedsLabel);

                LoadStrings();
                this.Refresh();
            }
            catch (Exception ex2)
            {
                Util.WriteToFile(String.Format("{0} : OnSaveEvent() -> {1}", this.Name, ex2.Message));
            }
        }

        private void LoadStrings()
        {
            try
            {
                // The "ProductSecure" setting defaults to "0". Any value above zero selects the
                // infection-count layout for unregistered users. A non-numeric value throws, is
                // logged below, and leaves the designer text on screen.
                int nOOS = System.Convert.ToInt32(cGlobal.GetSettingValue("ProductSecure", "0"));
                // Lower-casing makes the later comparison with "en" case-insensitive. If the
                // abbreviation is null, ToLower throws, the exception is logged below, and the
                // designer text stays.
                string sLangName = cGlobal.oScanSettings.CurrentLangSettings.NameAbbv.ToLower();

                // There are four outcomes. Unregistered with the setting set shows the infection
                // count. Unregistered without it shows the trial notice. Registered with
                // infections shows the count with update wording. Registered with no infections
                // changes no text.
                if (!cGlobal.cRegDetails.IsRegistered)
                {
                    if (nOOS > 0)
                    {
                        // Count layout: the alert picture and linkLabel1 are shown, and the large
                        // icon and lSchedScans are hidden, so the trial heading does not overlap
                        // the count.
                        linkLabel1.Visible = true;
                        lDatabaseInfo.Visible = true;
                        picIconLarge.Visible = false;
                        lSchedScans.Visible = false;

                        lTitle.Text = ScanEngine.Core.cResourceManager.LoadString("notActivatedTitle");
                        linkLabel1.Text = ScanEngine.Core.cResourceManager.LoadString("notActivatedMessage");
                        lMessage1.Text = ScanEngine.Core.cResourceManager.LoadString("appTitle");

                        // The singular resource is used only for exactly one infection in English.
                        // Every other count or language uses the "oosInfec" format.
                        if (nInfec > 0 && nInfec == 1 && sLangName == "en")
                        {
                            // This reads lMessage1.Width after its text is set above, so lMessage2
                            // follows it 30 px to the right on the same row. For example, a width
                            // of 313 puts it at x = 343.
                            lMessage2.Location = new Point(lMessage1.Width + 30, 26);
                            // String.Format puts nInfec into the resource's placeholder. For
                            // example, a count of 1 fills the singular resource with "1".
                            lMessage2.Text = String.Format(ScanEngine.Core.cResourceManager.LoadString("singularOosInfec"), nInfec);
                            _feedsLabel.Text = ScanEngine.Core.cResourceManager.LoadString("scaneventPanelTitle");
                        }
                        else
                        {
                            // The position is the same as in the singular branch, so the count
                            // always follows lMessage1 on its row, whichever resource is chosen.
                            lMessage2.Location = new Point(lMessage1.Width + 30, 26);
                            lMessage2.Text = String.Format(ScanEngine.Core.cResourceManager.LoadString("oosInfec"), nInfec);
                            _feedsLabel.Text = ScanEngine.Core.cResourceManager.LoadString("eventPanelTitle");
                        }


                        chkDontAskAgain.Text = ScanEngine.Core.cResourceManager.LoadString("dontAskMeAgain");
                        cmbRegister.Text = ScanEngine.Core.cResourceManager.LoadString("reactivateNow");
                    }
                    else
                    {
                        // Trial layout: the reverse of the count layout's visibility, with the
                        // large icon and lSchedScans shown and the alert picture and linkLabel1
                        // hidden.
                        picIconLarge.Visible = true;
                        linkLabel1.Visible = false;
                        lDatabaseInfo.Visible = false;
                        lTitle.Text = ScanEngine.Core.cResourceManager.LoadString("trialExpireTitle");
                        // The result decides between the "expired" text with the exclamation icon
                        // and the "expires" text with the clock icon.
                        if (frmMain.ParseDateToTimeInHours() > 24)
                        {
                            lSchedScans.Text = ScanEngine.Core.cResourceManager.LoadString("expiredScanEventMessageTitle");
                            picIconLarge.Image = ASP.Properties.Resources.Nag_exclaim;
                        }
                        else
                        {
                            lSchedScans.Text = ScanEngine.Core.cResourceManager.LoadString("expiresScanEventMessageTitle");
                            picIconLarge.Image = ASP.Properties.Resources.Nag_clock;
                        }

                        lMessage1.Text = ScanEngine.Core.cResourceManager.LoadString("trialExpireMessage");
                        // Emptied so the designer text of lMessage2 does not show in the trial
                        // layout, which has no count.
                        lMessage2.Text = "";
                        // With AutoSize off, the trial message wraps inside a fixed 400x56 box.
                        // _feedsLabel is moved down to y = 80 so it sits below the wrapped text.
                        lMessage1.AutoSize = false;
                        lMessage1.Size = new System.Drawing.Size(400, 56);
                        _feedsLabel.Location = new Point(28, 80);
                        _feedsLabel.Text = ScanEngine.Core.cResourceManager.LoadString("trialExpireMessageLink");
                        chkDontAskAgain.Text = ScanEngine.Core.cResourceManager.LoadString("dontAskMeAgainTrial");
                        cmbRegister.Text = ScanEngine.Core.cResourceManager.LoadString("activateNow");
                    }
                }
                else if (nInfec > 0)
                {
                    linkLabel1.Visible = true;
                    lDatabaseInfo.Visible = true;
                    picIconLarge.Visible = false;
                    lSchedScans.Visible = false;

                    lTitle.Text = ScanEngine.Core.cResourceManager.LoadString("notActivatedTitle");
                    linkLabel1.Text = ScanEngine.Core.cResourceManager.LoadString("ProductUpdateMessage");
                    lMessage1.Text = ScanEngine.Core.cResourceManager.LoadString("appTitle");

                    // The outer condition already guarantees nInfec > 0, so only the exact value 1
                    // and the language are tested here.
                    if (nInfec == 1 && sLangName == "en")
                    {
                        lMessage2.Location = new Point(lMessage1.Width + 30, 26);
                        lMessage2.Text = String.Format(ScanEngine.Core.cResourceManager.LoadString("singularOosInfec"), nInfec);
                        _feedsLabel.Text = ScanEngine.Core.cResourceManager.LoadString("scaneventPanelTitle");
                    }
                    else
                    {
                        lMessage2.Location = new Point(lMessage1.Width + 30, 26);
                        lMessage2.Text = String.Format(ScanEngine.Core.cResourceManager.LoadString("oosInfec"), nInfec);
                        _feedsLabel.Text = ScanEngine.Core.cResourceManager.LoadString("eventPanelTitle");
                    }

                    

                    chkDontAskAgain.Text = ScanEngine.Core.cResourceManager.LoadString("dontAskMeAgain");
                    cmbRegister.Text = ScanEngine.Core.cResourceManager.LoadString("reactivateNow");
                }

                // Repaints at once so text and positions changed above are drawn before anything
                // else runs.
                this.Refresh();

            }
            catch (Exception exMain)
            {
                Util.WriteToFile("frmResultRoaster::LoadStrings() -> " + exMain.Message);
            }
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread and repeats by default. It is
        /// stopped first so it cannot fire again while the form is closing.
        /// </summary>
        void tCloseTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            tCloseTimer.Stop();
            CloseApp();
        }

        /// <summary>
        /// Public, so other code can close the notice from any thread. The Invoke path below makes
        /// that work.
        /// </summary>
        public void CloseApp()
        {
            try
            {
                // Elapsed comes in off the UI thread, and Close must run on the thread that
                // created the form. The call re-enters itself through Invoke and then returns, so
                // Close runs only once.
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(CloseApp));
                    return;
                }

                this.Close();
            }
            catch (Exception exMain)
            {
                Util.WriteToFile(String.Format("{0}::CloseApp() -> {1}", this.Name, exMain.Message));
            }
        }

        
        /// <summary>
        /// Placement, hiding and the border and TopMost settings all happen before base.OnLoad and
        /// the animation, so the window first appears already in its final spot.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                this.Refresh();
                this.Invalidate();

                // Each branch puts the form in the screen corner next to the taskbar, offset by
                // the taskbar's thickness. For a bottom taskbar at Y 1040 with height 40 and a
                // form 380 high, y = 1040 + 40 - 380 - 40 = 660. If the position is Unknown, the
                // location is left as it was.
                int statusBarHeight = 0;
                // Read at load time, so a taskbar moved after construction is still respected.
                taskbarPosition = taskbar.Position;
                if (taskbarPosition == cTaskbar.TaskbarPosition.Bottom || taskbarPosition == cTaskbar.TaskbarPosition.Top)
                {
                    statusBarHeight = taskbar.Bounds.Height;
                    if (taskbarPosition == cTaskbar.TaskbarPosition.Top)
                        this.Location = new Point(taskbar.Bounds.Width - this.Width, statusBarHeight);
                    else
                        this.Location = new Point(taskbar.Bounds.Width - this.Width, taskbar.Bounds.Y + taskbar.Bounds.Height - this.Height - statusBarHeight);
                }
                else if (taskbarPosition == cTaskbar.TaskbarPosition.Left || taskbarPosition == cTaskbar.TaskbarPosition.Right)
                {
                    // For side taskbars, the width is used as the thickness. Example: a right
                    // taskbar at X 1880, 40 wide and 1080 high, with this 495x380 form, gives x =
                    // 1880 + 40 - 495 - 40 = 1385 and y = 1080 - 380 = 700.
                    statusBarHeight = taskbar.Bounds.Width;
                    if (taskbarPosition == cTaskbar.TaskbarPosition.Right)
                        this.Location = new Point(taskbar.Bounds.X + taskbar.Bounds.Width - this.Width - statusBarHeight, taskbar.Bounds.Height - this.Height);
                    else
                        this.Location = new Point(statusBarHeight, taskbar.Bounds.Height - this.Height);
                }

                // The window is kept hidden so that AnimateWindow can play the slide-in.
                // AW_ACTIVATE then shows and activates it, sliding upward over 500 ms.
                this.Hide();
                FormBorderStyle = FormBorderStyle.None;
                TopMost = true;

                this.Invalidate();
                this.Refresh();

                // This raises the Load event before the window is animated into view.
                base.OnLoad(e);

                // Reading this.Handle gives AnimateWindow the native window. AW_VER_NEGATIVE makes
                // the slide run from bottom to top over the 500 ms given.
                cWin32APIs.AnimateWindow(this.Handle, 500, cEnums.AnimateWindowFlags.AW_VER_NEGATIVE | cEnums.AnimateWindowFlags.AW_ACTIVATE | cEnums.AnimateWindowFlags.AW_SLIDE);

                this.Invalidate();
                this.Refresh();
            }
            catch (Exception ex)
            {
                // Unlike the other handlers here, this logs ex.ToString(), so the entry includes
                // the exception type and stack trace.
                Util.WriteToFile(String.Format("{0}::OnLoad() -> {1}", this.Name, ex.ToString()));
            }
        }

        /// <summary>
        /// Closes without touching cShowEventProfiles, so ShowResults reads false afterwards unless
        /// the main button was pressed earlier.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.UIThread(delegate
            {
                this.Close();
            });
        }

        private void cmbRegister_Click(object sender, EventArgs e)
        {
            
            // ShowResults set to true tells the caller, after the form closes, that the user chose
            // the main button. Closing by any other path leaves it false.
            cShowEventProfiles = true;
            this.UIThread(delegate
            {
                this.Close();
            });
        }

        /// <summary>
        /// This handler is wired to both CheckedChanged and Click. It only copies the check state,
        /// so running it twice per click has no further effect.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            bNeverShowDialog = this.chkDontAskAgain.Checked;
        }

        /// <summary>
        /// Disposes the designer container when there is one, then lets Form release the window and
        /// its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a fixed 495x380 layout: a header strip with the logo, title and close button; an
        /// alert picture, large icon and two headline labels; an inner panel holding lMessage1,
        /// lMessage2 and _feedsLabel, whose coordinates are relative to that panel; a divider line;
        /// the check box; and the main button. Click handlers for both buttons and the two
        /// check-box handlers are wired here. The designer texts are only placeholders until
        /// LoadStrings replaces them.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainPanel = new CustomPanel();
            this.lDatabaseInfo = new System.Windows.Forms.PictureBox();
            this.cmbRegister = new System.Windows.Forms.cMultiResButton();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.exitPanel = new CustomPanel();
            this.lTitle = new System.Windows.Forms.Label();
            this.picIcon = new System.Windows.Forms.PictureBox();
            this.pcbClose = new System.Windows.Forms.cButton();
            this.chkDontAskAgain = new System.Windows.Forms.cCheckBox();
            this.lSchedScans = new System.Windows.Forms.Label();
            this.picIconLarge = new System.Windows.Forms.PictureBox();
            this.linkLabel1 = new System.Windows.Forms.cLabel();
            this.buldingblocksPanel = new CustomPanel();
            this._feedsLabel = new System.Windows.Forms.cLabel();
            this.lMessage1 = new System.Windows.Forms.cLabel();
            this.lMessage2 = new System.Windows.Forms.cLabel();
            this.mainPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lDatabaseInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbRegister)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.exitPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcbClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picIconLarge)).BeginInit();
            this.buldingblocksPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            this.mainPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(63)))));
            this.mainPanel.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(63)))));
            this.mainPanel.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(63)))));
            this.mainPanel.BorderWidth = 0;
            this.mainPanel.Controls.Add(this.lDatabaseInfo);
            this.mainPanel.Controls.Add(this.cmbRegister);
            this.mainPanel.Controls.Add(this.pictureBox1);
            this.mainPanel.Controls.Add(this.exitPanel);
            this.mainPanel.Controls.Add(this.chkDontAskAgain);
            this.mainPanel.Controls.Add(this.lSchedScans);
            this.mainPanel.Controls.Add(this.picIconLarge);
            this.mainPanel.Controls.Add(this.linkLabel1);
            this.mainPanel.Controls.Add(this.buldingblocksPanel);
            this.mainPanel.Curvature = 1;
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPanel.Location = new System.Drawing.Point(0, 0);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new System.Drawing.Size(495, 380);
            this.mainPanel.TabIndex = 0;
            // 
            // lDatabaseInfo
            // 
            this.lDatabaseInfo.Image = global::ASP.Properties.Resources.Nag_alert_icon;
            this.lDatabaseInfo.Location = new System.Drawing.Point(186, 72);
            this.lDatabaseInfo.Name = "lDatabaseInfo";
            this.lDatabaseInfo.Size = new System.Drawing.Size(32, 32);
            this.lDatabaseInfo.TabIndex = 117;
            this.lDatabaseInfo.TabStop = false;
            // 
            // cmbRegister
            // 
            this.cmbRegister.BackColor = System.Drawing.Color.Transparent;
            this.cmbRegister.DecreaseFontSizeAccordingToContent = true;
            this.cmbRegister.DialogResult = System.Windows.Forms.DialogResult.None;
            this.cmbRegister.DisabledFont = null;
            this.cmbRegister.DisabledForeColor = System.Drawing.Color.White;
            this.cmbRegister.DisabledIcon = null;
            this.cmbRegister.DownFont = null;
            this.cmbRegister.DownForeColor = System.Drawing.Color.White;
            this.cmbRegister.DownIcon = null;
            this.cmbRegister.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cmbRegister.ForeColor = System.Drawing.Color.White;
            this.cmbRegister.HoverFont = null;
            this.cmbRegister.HoverForeColor = System.Drawing.Color.White;
            this.cmbRegister.HoverIcon = null;
            this.cmbRegister.IconLeft = 0F;
            this.cmbRegister.IconTop = 0F;
            this.cmbRegister.ImageContainsDisableImage = true;
            this.cmbRegister.LeftImage = global::ASP.Properties.Resources.QR_btn_left;
            this.cmbRegister.Location = new System.Drawing.Point(162, 325);
            this.cmbRegister.MiddleImage = global::ASP.Properties.Resources.QR_btn_mid;
            this.cmbRegister.MinimumFontSize = 7F;
            this.cmbRegister.Name = "cmbRegister";
            this.cmbRegister.NormalFont = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cmbRegister.NormalForeColor = System.Drawing.Color.White;
            this.cmbRegister.NormalIcon = null;
            this.cmbRegister.RightImage = global::ASP.Properties.Resources.QR_btn_right;
            this.cmbRegister.Size = new System.Drawing.Size(170, 38);
            this.cmbRegister.TabIndex = 116;
            this.cmbRegister.TabStop = false;
            this.cmbRegister.Text = "Install update";
            this.cmbRegister.TextLeft = 0F;
            this.cmbRegister.TextTop = 0F;
            this.cmbRegister.ThreePartImage = true;
            this.cmbRegister.UseIconLeft = false;
            this.cmbRegister.UseIconTop = false;
            this.cmbRegister.UseTextLeft = false;
            this.cmbRegister.UseTextTop = false;
            this.cmbRegister.Click += new System.EventHandler(this.cmbRegister_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(42)))), ((int)(((byte)(54)))));
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBox1.Enabled = false;
            this.pictureBox1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pictureBox1.Location = new System.Drawing.Point(0, 309);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(495, 1);
            this.pictureBox1.TabIndex = 98;
            this.pictureBox1.TabStop = false;
            // 
            // exitPanel
            // 
            this.exitPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(41)))), ((int)(((byte)(53)))));
            this.exitPanel.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(41)))), ((int)(((byte)(53)))));
            this.exitPanel.BorderColor = System.Drawing.Color.Transparent;
            this.exitPanel.BorderWidth = 0;
            this.exitPanel.Controls.Add(this.lTitle);
            this.exitPanel.Controls.Add(this.picIcon);
            this.exitPanel.Controls.Add(this.pcbClose);
            this.exitPanel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.exitPanel.Location = new System.Drawing.Point(0, 0);
            this.exitPanel.Name = "exitPanel";
            this.exitPanel.Size = new System.Drawing.Size(495, 55);
            this.exitPanel.TabIndex = 93;
            // 
            // lTitle
            // 
            this.lTitle.AutoSize = true;
            this.lTitle.BackColor = System.Drawing.Color.Transparent;
            this.lTitle.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lTitle.ForeColor = System.Drawing.Color.White;
            this.lTitle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lTitle.Location = new System.Drawing.Point(45, 16);
            this.lTitle.Name = "lTitle";
            this.lTitle.Size = new System.Drawing.Size(214, 21);
            this.lTitle.TabIndex = 86;
            this.lTitle.Text = "Your trial version has expired!";
            // 
            // picIcon
            // 
            this.picIcon.BackColor = System.Drawing.Color.Transparent;
            this.picIcon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.picIcon.Image = global::ASP.Properties.Resources.MB_logo;
            this.picIcon.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.picIcon.Location = new System.Drawing.Point(12, 13);
            this.picIcon.Name = "picIcon";
            this.picIcon.Size = new System.Drawing.Size(29, 29);
            this.picIcon.TabIndex = 85;
            this.picIcon.TabStop = false;
            // 
            // pcbClose
            // 
            this.pcbClose.BackColor = System.Drawing.Color.Transparent;
            this.pcbClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pcbClose.DialogResult = System.Windows.Forms.DialogResult.None;
            this.pcbClose.DisabledFont = null;
            this.pcbClose.DisabledForeColor = System.Drawing.Color.Empty;
            this.pcbClose.DisabledIcon = null;
            this.pcbClose.DisabledImage = null;
            this.pcbClose.DownFont = null;
            this.pcbClose.DownForeColor = System.Drawing.Color.Empty;
            this.pcbClose.DownIcon = null;
            this.pcbClose.DownImage = null;
            this.pcbClose.HoverFont = null;
            this.pcbClose.HoverForeColor = System.Drawing.Color.Empty;
            this.pcbClose.HoverIcon = null;
            this.pcbClose.HoverImage = null;
            this.pcbClose.IconLeft = 0F;
            this.pcbClose.IconTop = 0F;
            this.pcbClose.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pcbClose.Location = new System.Drawing.Point(464, 2);
            this.pcbClose.Name = "pcbClose";
            this.pcbClose.NormalFont = null;
            this.pcbClose.NormalForeColor = System.Drawing.Color.Empty;
            this.pcbClose.NormalIcon = null;
            this.pcbClose.NormalImage = global::ASP.Properties.Resources.MB_close;
            this.pcbClose.Size = new System.Drawing.Size(29, 29);
            this.pcbClose.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pcbClose.TabIndex = 84;
            this.pcbClose.TabStop = false;
            this.pcbClose.TextLeft = 0F;
            this.pcbClose.TextTop = 0F;
            this.pcbClose.UseIconLeft = false;
            this.pcbClose.UseIconTop = false;
            this.pcbClose.UseTextLeft = false;
            this.pcbClose.UseTextTop = false;
            this.pcbClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // chkDontAskAgain
            // 
            this.chkDontAskAgain.AutoSize = true;
            this.chkDontAskAgain.BackColor = System.Drawing.Color.Transparent;
            this.chkDontAskAgain.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.chkDontAskAgain.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(214)))), ((int)(((byte)(214)))), ((int)(((byte)(217)))));
            this.chkDontAskAgain.Location = new System.Drawing.Point(30, 268);
            this.chkDontAskAgain.Name = "chkDontAskAgain";
            this.chkDontAskAgain.Size = new System.Drawing.Size(195, 22);
            this.chkDontAskAgain.TabIndex = 8;
            this.chkDontAskAgain.Text = "Don\'t show any nag reminders";
            this.chkDontAskAgain.UseCompatibleTextRendering = true;
            this.chkDontAskAgain.UseVisualStyleBackColor = false;
            this.chkDontAskAgain.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            this.chkDontAskAgain.Click += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // lSchedScans
            // 
            this.lSchedScans.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lSchedScans.ForeColor = System.Drawing.Color.White;
            this.lSchedScans.Location = new System.Drawing.Point(103, 82);
            this.lSchedScans.Name = "lSchedScans";
            this.lSchedScans.Size = new System.Drawing.Size(371, 42);
            this.lSchedScans.TabIndex = 21;
            this.lSchedScans.Text = "More active malware infections \r\nwere found during the scan!";
            // 
            // picIconLarge
            // 
            this.picIconLarge.Image = global::ASP.Properties.Resources.Nag_clock;
            this.picIconLarge.Location = new System.Drawing.Point(35, 70);
            this.picIconLarge.Name = "picIconLarge";
            this.picIconLarge.Size = new System.Drawing.Size(50, 50);
            this.picIconLarge.TabIndex = 20;
            this.picIconLarge.TabStop = false;
            // 
            // linkLabel1
            // 
            this.linkLabel1.AlternateFont = null;
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.BackColor = System.Drawing.Color.Transparent;
            this.linkLabel1.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.linkLabel1.ForeColor = System.Drawing.Color.White;
            this.linkLabel1.Location = new System.Drawing.Point(224, 76);
            this.linkLabel1.MainFont = null;
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(85, 27);
            this.linkLabel1.TabIndex = 15;
            this.linkLabel1.Text = "Your app is";
            this.linkLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.linkLabel1.UseCompatibleTextRendering = true;
            // 
            // buldingblocksPanel
            // 
            this.buldingblocksPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(61)))), ((int)(((byte)(73)))));
            this.buldingblocksPanel.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(227)))), ((int)(((byte)(227)))));
            this.buldingblocksPanel.Controls.Add(this._feedsLabel);
            this.buldingblocksPanel.Controls.Add(this.lMessage1);
            this.buldingblocksPanel.Controls.Add(this.lMessage2);
            this.buldingblocksPanel.Curvature = 1;
            this.buldingblocksPanel.Location = new System.Drawing.Point(30, 129);
            this.buldingblocksPanel.Name = "buldingblocksPanel";
            this.buldingblocksPanel.Size = new System.Drawing.Size(444, 123);
            this.buldingblocksPanel.TabIndex = 18;
            // 
            // _feedsLabel
            // 
            this._feedsLabel.AlternateFont = null;
            this._feedsLabel.AutoSize = true;
            this._feedsLabel.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this._feedsLabel.ForeColor = System.Drawing.Color.White;
            this._feedsLabel.Location = new System.Drawing.Point(28, 68);
            this._feedsLabel.MainFont = null;
            this._feedsLabel.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this._feedsLabel.Name = "_feedsLabel";
            this._feedsLabel.Size = new System.Drawing.Size(376, 27);
            this._feedsLabel.TabIndex = 2;
            this._feedsLabel.Text = "Many feature updates are installed with a new version.";
            this._feedsLabel.UseCompatibleTextRendering = true;
            // 
            // lMessage1
            // 
            this.lMessage1.AlternateFont = null;
            this.lMessage1.AutoSize = true;
            this.lMessage1.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lMessage1.ForeColor = System.Drawing.Color.White;
            this.lMessage1.Location = new System.Drawing.Point(28, 26);
            this.lMessage1.MainFont = null;
            this.lMessage1.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.lMessage1.Name = "lMessage1";
            this.lMessage1.Size = new System.Drawing.Size(313, 27);
            this.lMessage1.TabIndex = 0;
            this.lMessage1.Text = "The scan found";
            this.lMessage1.UseCompatibleTextRendering = true;
            // 
            // lMessage2
            // 
            this.lMessage2.AlternateFont = null;
            this.lMessage2.AutoSize = true;
            this.lMessage2.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lMessage2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(144)))), ((int)(((byte)(0)))));
            this.lMessage2.Location = new System.Drawing.Point(346, 26);
            this.lMessage2.MainFont = null;
            this.lMessage2.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.lMessage2.Name = "lMessage2";
            this.lMessage2.Size = new System.Drawing.Size(61, 27);
            this.lMessage2.TabIndex = 1;
            this.lMessage2.Text = "Error!";
            this.lMessage2.UseCompatibleTextRendering = true;
            // 
            // frmResultRoaster
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(495, 380);
            this.Controls.Add(this.mainPanel);
            this.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmResultRoaster";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Nag Message";
            this.TopMost = true;
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lDatabaseInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbRegister)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.exitPanel.ResumeLayout(false);
            this.exitPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pcbClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picIconLarge)).EndInit();
            this.buldingblocksPanel.ResumeLayout(false);
            this.buldingblocksPanel.PerformLayout();
            this.ResumeLayout(false);
 
        }

        /// <summary>
        /// InitializeComponent never assigns this, so the test in Dispose finds it null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private CustomPanel mainPanel;
        private CustomPanel buldingblocksPanel;
        /// <summary>
        /// Public, so a caller can read or set the check box directly as well as through
        /// NeverShowDialog.
        /// </summary>
        public System.Windows.Forms.cCheckBox chkDontAskAgain;
        private System.Windows.Forms.cLabel lMessage1;
        /// <summary>
        /// Drawn in orange (255, 144, 0) and placed by LoadStrings to the right of lMessage1 to
        /// show the formatted count.
        /// </summary>
        private System.Windows.Forms.cLabel lMessage2;
        /// <summary>
        /// LoadStrings moves it from y = 68 to y = 80 only in the trial layout, to clear the
        /// fixed-height lMessage1.
        /// </summary>
        private System.Windows.Forms.cLabel _feedsLabel;
        private System.Windows.Forms.cLabel linkLabel1;
        private System.Windows.Forms.Label lSchedScans;
        private System.Windows.Forms.PictureBox picIconLarge;
        private CustomPanel exitPanel;
        private System.Windows.Forms.Label lTitle;
        private System.Windows.Forms.PictureBox picIcon;
        private System.Windows.Forms.cButton pcbClose;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.cMultiResButton cmbRegister;
        /// <summary>
        /// A 32x32 PictureBox holding the alert icon beside linkLabel1. It is shown only in the two
        /// count layouts.
        /// </summary>
        private System.Windows.Forms.PictureBox lDatabaseInfo;

    }
}
