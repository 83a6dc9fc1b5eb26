/*
 * Shows a borderless modal message dialog with localized heading and button captions, and returns
 * the DialogResult the user picks. Each static Show or Show_Multilang call builds a new instance
 * through UIFunction into the static thisForm. It then fills the message label, adds buttons with
 * LoadButtons, records the button set in MSCButton and runs ShowDialog, storing the outcome in the
 * static oResult. Button handlers walk up the control tree to the form, set its DialogResult,
 * dispose it, then reactivate the main form and close the box through closeMsgBox. The current
 * form, result, owner and buttons all live in static fields, so only one box is tracked at a time.
 * Calls from other threads must use the owner-taking overloads, which marshal with Invoke.
 */
#pragma warning disable CS1591, CS0108, CS0114

using System;
using System.Windows.Forms;
using System.Drawing;
using ScanEngine.Core;
using System.Runtime.InteropServices;
using ScanEngine.Utils;
using ScanDll;

namespace ASP
{
    public class cMessageBox : Form
    {
        /// <summary>
        /// Holds the last owner passed to an owner-taking overload. The string-only overloads leave
        /// it unchanged, and closeMsgBox reads it to choose how to close the box.
        /// </summary>
        public static Form oOwnerMain;

        public static int width = 0;
        public static int height;
        /// <summary>
        /// Set from DwmView each time CreateParams is read during handle creation, and read by
        /// WndProc to decide whether to extend the DWM frame. The constructor's false is only a
        /// default until the handle exists.
        /// </summary>
        bool compositionEnabled = false;
        /// <summary>
        /// Creates the instance that every Show overload then fills in, and resets bApplyToAll.
        /// CenterScreen here is replaced by the overloads that later set CenterParent. Exceptions
        /// are swallowed, so if construction fails thisForm keeps the instance from the previous
        /// call.
        /// </summary>
        static void UIFunction(string Title)
        {
            try
            {
                thisForm = new cMessageBox();
                thisForm.Text = Title;
                thisForm.StartPosition = FormStartPosition.CenterScreen;
                thisForm.FormBorderStyle = FormBorderStyle.None;
                thisForm.DoubleBuffered = true;
                bApplyToAll = false;
            }
            catch (Exception ex) {  }
        }

        /// <summary>
        /// Width and height are set after InitializeComponent, so they replace the size applied
        /// from resources. Show_Multilang later enlarges the form to 600 by 297.
        /// </summary>
        public cMessageBox()
        {
            InitializeComponent();
            this.Width = 519; this.Height = 276;
            this.DoubleBuffered = true;
            compositionEnabled = false;
            FormBorderStyle = FormBorderStyle.None;
            CUtils o = new CUtils();
        }
        /// <summary>
        /// WinForms reads this when the window handle is created, so compositionEnabled is
        /// refreshed here before any WM_NCPAINT reaches WndProc. Class style bit 0x20000 is added
        /// only when composition is off. With composition on, WndProc's DWM frame handling is used
        /// instead.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
               compositionEnabled =  DwmView();
                CreateParams cp = base.CreateParams;

                // checking od DWM Enabled or not
                if (!compositionEnabled)
                {
                    cp.ClassStyle |= 0x20000;
                }

                return cp;
            }
        }
        /// <summary>
        /// Returns true only when the OS major version is 6 or higher and DwmIsCompositionEnabled
        /// reports 1. The version check comes first because dwmapi.dll is absent on older Windows,
        /// where calling the import would fail. The native call's return code is not checked;
        /// enabled starts at 0, so a call that writes nothing reads as disabled.
        /// </summary>
        private Boolean DwmView()
        {
            if (System.Environment.OSVersion.Version.Major >= 6)
            {
                int enabled = 0;
                DwmIsCompositionEnabled(ref enabled);
                if (enabled != 1)
                    return false;
                else
                    return true;
            }
            else
            { return false; }
        }
        /// <summary>
        /// Handles two messages around the base call. Non-client paint triggers the DWM setup
        /// before base processing. Hit testing is adjusted after it, so the value being replaced is
        /// the one base produced.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                // WM_NCPAINT
                case 0x85:
                    // The DWM calls run only when CreateParams found composition on. Otherwise the
                    // message passes straight to base.
                    if (compositionEnabled == true)
                    {
                        int val = 2;
                        DwmSetWindowAttribute(this.Handle, 2, ref val, 5);

                        // extending the form's frame into client area
                        MARGINS margins = new MARGINS();
                        // All four margins are 1, so the DWM frame reaches a single pixel into the
                        // client area on every edge rather than covering it.
                        margins.bottomHeight = 1;
                        margins.leftWidth = 1;
                        margins.rightWidth = 1;
                        margins.topHeight = 1;
                        DwmExtendFrameIntoClientArea(this.Handle, ref margins);
                    }
                    break;
            }

            // Base processing runs first so its hit-test result can be inspected. Only a plain
            // client-area result of 1 is changed; every other region keeps the value base set.
            base.WndProc(ref m);
            // processing WM_NCHITTEST message
            if (m.Msg == 0x84 && (int)m.Result == 1)
                m.Result = (IntPtr)2; // converting client area into caption (title bar) area
            // that allows to move the form
        }

        /// <summary>
        /// Passed by reference to DwmExtendFrameIntoClientArea, so the field order left, right,
        /// top, bottom must stay as declared to match the native layout.
        /// </summary>
        public struct MARGINS
        {
            public int leftWidth;
            public int rightWidth;
            public int topHeight;
            public int bottomHeight;
        }

        [DllImport("dwmapi.dll")]
        public static extern int DwmExtendFrameIntoClientArea(IntPtr hWnd, ref MARGINS pMarInset);
        [DllImport("dwmapi.dll")]
        public static extern int DwmSetWindowAttribute(IntPtr hwnd, int attr, ref int attrValue, int attrSize);
        [DllImport("dwmapi.dll")]
        public static extern int DwmIsCompositionEnabled(ref int pfEnabled);

        /// <summary>
        /// Chooses which buttons LoadButtons adds and which one the Enter key triggers in
        /// cMessageBox_KeyDown. SkipContinue gets buttons but has no Enter mapping.
        /// </summary>
        public enum CMButtons
        {
            AbortRetryIgnore,
            OK,
            OKCancel,
            RetryCancel,
            YesNo,
            YesNoCancel,
            SkipContinue
        }

        /// <summary>
        /// Only Error, Information, Question, Stop and Warning have cases in LoadIcon. The other
        /// values leave imgMsgIcon as it was.
        /// </summary>
        public enum CMIcon
        {
            Error,
            Explorer,
            Find,
            Information,
            Mail,
            Media,
            Print,
            Question,
            RecycleBinEmpty,
            RecycleBinFull,
            Stop,
            User,
            Warning
        }

        /// <summary>
        /// Selects the image set in DrawButton. Blue is used for OK, Retry, Yes and Continue; Gray
        /// is used for Abort, Ignore, Cancel, No and Skip.
        /// </summary>
        public enum CbuttonColorType
        {
            Blue,
            Gray
        }

        [DllImport("USER32.DLL", CharSet = CharSet.Auto)]
        static extern bool MessageBeep(uint uType);

        [DllImport("Shell32.dll")]
        public static extern int ExtractIconEx(string libName, int iconIndex, IntPtr[] largeIcon, IntPtr[] smallIcon, int nIcons);

        /// <summary>
        /// Matches the seven-argument Show and Show_Multilang, so either can re-invoke itself on
        /// the owner's thread through Control.Invoke.
        /// </summary>
        private delegate DialogResult ShowDelegate(Form oOwner, string Message, string Title, CMButtons MButtons, CMIcon MIcon, bool bShowCheckbox, string CheckboxText);
        [DllImport("USER32.DLL")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        [DllImport("USER32.DLL")]
        public static extern bool ReleaseCapture();
        public const int WM_NCLBUTTONDOWN = 0xA1;
        public const int HT_CAPTION = 0x2;

        private System.ComponentModel.IContainer components;

        private static IntPtr[] IcoX;
        private static IntPtr[] IcoY;

        /// <summary>
        /// Each field holds the most recently created button of its kind. Every Draw call replaces
        /// the field with a new button, and cMessageBox_KeyDown passes these fields as sender. Skip
        /// and Continue reuse oNoButton and oYesButton.
        /// </summary>
        private static cMultiResButton oOkButton;
        private static cMultiResButton oAbortButton;
        private static cMultiResButton oRetryButton;
        private static cMultiResButton oIgnoreButton;
        private static cMultiResButton oCancelButton;
        private static cMultiResButton oYesButton;
        private static cMultiResButton oNoButton;



        private CustomPanel cpl_MainBody;
        private System.Windows.Forms.FlowLayoutPanel flpButtonPanel;
        private System.Windows.Forms.PictureBox pic_MsgBoxInfoIcon;
        private System.Windows.Forms.PictureBox pic_TopLeftIcon;
        private System.Windows.Forms.Label lbl_MsgBoxText;
        private System.Windows.Forms.Label lbl_MsgBoxTitle;
        private System.Windows.Forms.PictureBox pic_Close;
        private CustomPanel plTop_MsgBox;
        public CustomPanel cplTopBg;
        private System.Windows.Forms.cButton cButton1;

        /// <summary>
        /// Shared result slot that the Show overloads fill from ShowDialog. After a cross-thread
        /// Invoke, the outer call returns whatever the inner call left here.
        /// </summary>
        private static DialogResult oResult;
        /// <summary>
        /// The instance most recently created by UIFunction. LoadButtons, the Draw methods,
        /// showbgscreen and closeMsgBox all act on this field rather than on a passed form.
        /// </summary>
        private static cMessageBox thisForm;
        /// <summary>
        /// Button set of the current box, read by the Enter-key handler to pick the default action.
        /// </summary>
        private static CMButtons MSCButton;
        /// <summary>
        /// Reset to false for each new box in UIFunction.
        /// </summary>
        public static bool bApplyToAll;
        /// <summary>
        /// Set by LoadIcon, and cleared to null when loading the icon throws.
        /// </summary>
        private static Image imgMsgIcon;

        /// <summary>
        /// Builds the control tree that the click handlers depend on. The form holds cpl_MainBody,
        /// which holds two panels: plTop_MsgBox, with the title label, the logo picture and the
        /// close button cButton1; and cplTopBg, with the button flow panel, two pictures and the
        /// message label. Sizes, positions and fonts come from ApplyResources, keyed by the strings
        /// passed. pic_TopLeftIcon and pic_MsgBoxInfoIcon use resource keys and Names that differ
        /// from their field names, so a rename must keep the keys matching the resource file.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(cMessageBox));
            this.cpl_MainBody = new ASP.CustomPanel();
            this.cplTopBg = new ASP.CustomPanel();
            this.flpButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.pic_TopLeftIcon = new System.Windows.Forms.PictureBox();
            this.pic_MsgBoxInfoIcon = new System.Windows.Forms.PictureBox();
            this.lbl_MsgBoxText = new System.Windows.Forms.Label();
            this.plTop_MsgBox = new ASP.CustomPanel();
            this.lbl_MsgBoxTitle = new System.Windows.Forms.Label();
            this.pic_Close = new System.Windows.Forms.PictureBox();
            this.cButton1 = new System.Windows.Forms.cButton();
            this.cpl_MainBody.SuspendLayout();
            this.plTop_MsgBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pic_Close)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cButton1)).BeginInit();
            this.cplTopBg.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pic_TopLeftIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_MsgBoxInfoIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // cpl_MainBody
            // 
            this.cpl_MainBody.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(104)))), ((int)(((byte)(104)))), ((int)(((byte)(104)))));
            this.cpl_MainBody.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(104)))), ((int)(((byte)(104)))), ((int)(((byte)(104)))));
            resources.ApplyResources(this.cpl_MainBody, "cpl_MainBody");
            this.cpl_MainBody.Controls.Add(this.plTop_MsgBox);
            this.cpl_MainBody.Controls.Add(this.cplTopBg);
            this.cpl_MainBody.Name = "cpl_MainBody";
            // 
            // cplTopBg
            // 
            this.cplTopBg.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(63)))));
            this.cplTopBg.BorderColor = System.Drawing.Color.White;
            this.cplTopBg.BorderWidth = 0;
            resources.ApplyResources(this.cplTopBg, "cplTopBg");
            this.cplTopBg.Controls.Add(this.flpButtonPanel);
            this.cplTopBg.Controls.Add(this.pic_TopLeftIcon);
            this.cplTopBg.Controls.Add(this.pic_MsgBoxInfoIcon);
            this.cplTopBg.Controls.Add(this.lbl_MsgBoxText);
            this.cplTopBg.Name = "cplTopBg";
            // 
            // flpButtonPanel
            // 
            this.flpButtonPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(63)))));
            resources.ApplyResources(this.flpButtonPanel, "flpButtonPanel");
            this.flpButtonPanel.Name = "flpButtonPanel";
            // 
            // lbl_MsgBoxInfoIcon
            // 
            this.pic_TopLeftIcon.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(41)))), ((int)(((byte)(53)))));
            resources.ApplyResources(this.pic_TopLeftIcon, "lbl_MsgBoxInfoIcon");
            this.pic_TopLeftIcon.Name = "lbl_MsgBoxInfoIcon";
            this.pic_TopLeftIcon.TabStop = false;
            // 
            // pnl_MsgBoxIcon
            // 
            this.pic_MsgBoxInfoIcon.Image = Properties.Resources.dilog_icon;
            resources.ApplyResources(this.pic_MsgBoxInfoIcon, "pnl_MsgBoxIcon");
            this.pic_MsgBoxInfoIcon.Name = "pnl_MsgBoxIcon";
            this.pic_MsgBoxInfoIcon.TabStop = false;
            // 
            // lbl_MsgBoxText
            // 
            this.lbl_MsgBoxText.AutoEllipsis = true;
            this.lbl_MsgBoxText.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lbl_MsgBoxText, "lbl_MsgBoxText");
            this.lbl_MsgBoxText.ForeColor = System.Drawing.Color.White;
            this.lbl_MsgBoxText.Name = "lbl_MsgBoxText";
            // 
            // plTop_MsgBox
            // 
            this.plTop_MsgBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(41)))), ((int)(((byte)(53)))));
            this.plTop_MsgBox.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(41)))), ((int)(((byte)(53)))));
            this.plTop_MsgBox.BorderColor = System.Drawing.Color.Transparent;
            this.plTop_MsgBox.BorderWidth = 0;
            resources.ApplyResources(this.plTop_MsgBox, "plTop_MsgBox");
            this.plTop_MsgBox.Controls.Add(this.lbl_MsgBoxTitle);
            this.plTop_MsgBox.Controls.Add(this.pic_Close);
            this.plTop_MsgBox.Controls.Add(this.cButton1);
            this.plTop_MsgBox.Name = "plTop_MsgBox";
            // 
            // lbl_MsgBoxTitle
            // 
            resources.ApplyResources(this.lbl_MsgBoxTitle, "lbl_MsgBoxTitle");
            this.lbl_MsgBoxTitle.BackColor = System.Drawing.Color.Transparent;
            this.lbl_MsgBoxTitle.ForeColor = System.Drawing.Color.White;
            this.lbl_MsgBoxTitle.Name = "lbl_MsgBoxTitle";
            // 
            // pic_Close
            // 
            this.pic_Close.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pic_Close, "pic_Close");
            this.pic_Close.Image = Properties.Resources.MB_logo;
            this.pic_Close.Name = "pic_Close";
            this.pic_Close.TabStop = false;
            // 
            // cButton1
            // 
            resources.ApplyResources(this.cButton1, "cButton1");
            this.cButton1.BackColor = System.Drawing.Color.Transparent;
            this.cButton1.DialogResult = System.Windows.Forms.DialogResult.None;
            this.cButton1.DisabledFont = null;
            this.cButton1.DisabledForeColor = System.Drawing.Color.Empty;
            this.cButton1.DisabledIcon = null;
            this.cButton1.DisabledImage = null;
            this.cButton1.DownFont = null;
            this.cButton1.DownForeColor = System.Drawing.Color.Empty;
            this.cButton1.DownIcon = null;
            this.cButton1.DownImage = null;
            this.cButton1.HoverFont = null;
            this.cButton1.HoverForeColor = System.Drawing.Color.Empty;
            this.cButton1.HoverIcon = null;
            this.cButton1.HoverImage = null;
            this.cButton1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cButton1.IconLeft = 0F;
            this.cButton1.IconTop = 0F;
            this.cButton1.Name = "cButton1";
            this.cButton1.NormalFont = null;
            this.cButton1.NormalForeColor = System.Drawing.Color.Empty;
            this.cButton1.NormalIcon = null;
            this.cButton1.NormalImage = Properties.Resources.MB_close;
            this.cButton1.TabStop = false;
            this.cButton1.TextLeft = 0F;
            this.cButton1.TextTop = 0F;
            this.cButton1.UseIconLeft = false;
            this.cButton1.UseIconTop = false;
            this.cButton1.UseTextLeft = false;
            this.cButton1.UseTextTop = false;
            this.cButton1.Click += new System.EventHandler(this.cButton1_Click);

            // 
            // cMessageBox
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(104)))), ((int)(((byte)(104)))), ((int)(((byte)(104)))));
            this.Controls.Add(this.cpl_MainBody);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "cMessageBox";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.cMessageBox_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cMessageBox_KeyDown);
            this.cpl_MainBody.ResumeLayout(false);
            this.plTop_MsgBox.ResumeLayout(false);
            this.plTop_MsgBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pic_Close)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cButton1)).EndInit();
            this.cplTopBg.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pic_TopLeftIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_MsgBoxInfoIcon)).EndInit();
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Runs when the dialog is first shown. Any exception from showbgscreen is swallowed so the
        /// box still appears.
        /// </summary>
        private void cMessageBox_Load(object sender, EventArgs e)
        {
            try
            {
                showbgscreen();
            }
            catch (Exception ex) {  }
        }
        /// <summary>
        /// Passes the static thisForm, not this, to the main form's Progress_Show with false, and
        /// does nothing when there is no main form. For boxes built by the Show overloads, both
        /// refer to the same instance.
        /// </summary>
        public void showbgscreen()
        {
            try
            {
                if (Program.MainForm != null)
                {
                    Form _f = thisForm;

                    Program.MainForm.Progress_Show(_f, false);
                }
            }
            catch (Exception ex) {  }
        }
        /// <summary>
        /// Shortest owner-taking overload. It forwards with no checkbox, and the next overload then
        /// supplies the localized "Apply to all" text.
        /// </summary>
        public static DialogResult Show(Form oOwner, string Message, string Title, CMButtons MButtons, CMIcon MIcon)
        {
            oOwnerMain = oOwner;
            oResult = Show(oOwner, Message, Title, MButtons, MIcon, false);
            return oResult;
        }
        /// <summary>
        /// Multilingual counterpart of the five-argument Show. It forwards with no checkbox to the
        /// larger-layout chain.
        /// </summary>
        public static DialogResult Show_Multilang(Form oOwner, string Message, string Title, CMButtons MButtons, CMIcon MIcon)
        {
            oOwnerMain = oOwner;
            oResult = Show_Multilang(oOwner, Message, Title, MButtons, MIcon, false);
            return oResult;
        }
        /// <summary>
        /// Fills in the checkbox caption from the "Apply to all" resource key. The multilingual
        /// variant below uses the "Lng_ApplytoAll" key instead.
        /// </summary>
        public static DialogResult Show(Form oOwner, string Message, string Title, CMButtons MButtons, CMIcon MIcon, bool bShowCheckbox)
        {
            oOwnerMain = oOwner;
            oResult = Show(oOwner, Message, Title, MButtons, MIcon, bShowCheckbox, cResourceManager.LoadString("Apply to all"));
            return oResult;
        }
        public static DialogResult Show_Multilang(Form oOwner, string Message, string Title, CMButtons MButtons, CMIcon MIcon, bool bShowCheckbox)
        {
            oOwnerMain = oOwner;
            oResult = Show_Multilang(oOwner, Message, Title, MButtons, MIcon, bShowCheckbox, cResourceManager.LoadString("Lng_ApplytoAll"));
            return oResult;
        }
        /// <summary>
        /// Main owner-aware entry point. Called off the owner's UI thread, it re-enters itself
        /// through Invoke, which blocks until the dialog closes, and returns the oResult the inner
        /// call stored. On the UI thread it builds the form, adds buttons and shows it modally over
        /// the owner.
        /// </summary>
        public static DialogResult Show(Form oOwner, string Message, string Title, CMButtons MButtons, CMIcon MIcon, bool bShowCheckbox, string CheckboxText)
        {
            if (oOwner != null)
            {
                oOwnerMain = oOwner;
                if (oOwner.InvokeRequired)
                {
                    oOwner.Invoke(new ShowDelegate(Show), new object[] { oOwner, Message, Title, MButtons, MIcon, bShowCheckbox, CheckboxText });
                    return oResult;
                }
            }

            ScanDll.cLogger l = new ScanDll.cLogger();

            UIFunction(Title);

            // Title only becomes the window text in UIFunction. The visible heading always comes
            // from the Lng_SystemProtector resource.
            thisForm.lbl_MsgBoxTitle.Text = cResourceManager.LoadString("Lng_SystemProtector");
            thisForm.lbl_MsgBoxText.Text = Message;
            // Buttons are added before ShowDialog, so the flow panel is already filled when the
            // form first lays out.
            LoadButtons(MButtons);
            MSCButton = MButtons;
            // Owner plus CenterParent centres the box over oOwner, replacing the CenterScreen set
            // in UIFunction.
            thisForm.Owner = oOwner;
            thisForm.StartPosition = FormStartPosition.CenterParent;

            // A minimized owner is restored first, so the modal box has a visible parent to centre
            // on.
            if (oOwner != null && oOwner.WindowState == FormWindowState.Minimized)
            {
                oOwner.WindowState = FormWindowState.Normal;
            }
            // If ShowDialog throws, the call reports Cancel instead of passing the error on.
            try
            {
                oResult = thisForm.ShowDialog();
            }
            catch (Exception ex)
            {
                oResult = DialogResult.Cancel;
            }
            return oResult;
        }
        /// <summary>
        /// Same flow as the seven-argument Show, but it resizes the form and its panels first.
        /// Exceptions from ShowDialog are not caught here.
        /// </summary>
        public static DialogResult Show_Multilang(Form oOwner, string Message, string Title, CMButtons MButtons, CMIcon MIcon, bool bShowCheckbox, string CheckboxText)
        {
            if (oOwner != null)
            {
                oOwnerMain = oOwner;
                if (oOwner.InvokeRequired)
                {
                    oOwner.Invoke(new ShowDelegate(Show_Multilang), new object[] { oOwner, Message, Title, MButtons, MIcon, bShowCheckbox, CheckboxText });
                    return oResult;
                }
            }

            ScanDll.cLogger l = new ScanDll.cLogger();
            UIFunction(Title);

            // Larger layout: the form is 600 by 297, the heading panel 60 high and the body 240
            // high. The button panel sits at y 188 with height 50, so it ends at 238, inside the
            // 240-pixel body. The message label becomes 480 by 180.
            thisForm.Width = 600;
            thisForm.Height = 297;
            thisForm.plTop_MsgBox.Width = 600;
            thisForm.plTop_MsgBox.Height = 60;
            thisForm.cplTopBg.Width = 600;
            thisForm.cplTopBg.Height = 240;
            thisForm.flpButtonPanel.Width = 600;
            thisForm.flpButtonPanel.Height = 50;
            thisForm.flpButtonPanel.Padding = new Padding(0, 0, 0, 0);
            thisForm.flpButtonPanel.Location = new Point(0, 188);
            thisForm.lbl_MsgBoxText.Width = 480;
            thisForm.lbl_MsgBoxText.Height = 180;
            thisForm.pic_MsgBoxInfoIcon.Location = new Point(30, 50);
            // pic_TopLeftIcon moves to y 180 and stretches to the full 600 width, just above the
            // button panel.
            thisForm.pic_TopLeftIcon.Location = new Point(0, 180);
            thisForm.pic_TopLeftIcon.Width = 600;


            thisForm.lbl_MsgBoxTitle.Text = cResourceManager.LoadString("Lng_SystemProtector");
            thisForm.lbl_MsgBoxText.Text = Message;
            LoadButtons(MButtons);
            MSCButton = MButtons;

            thisForm.Owner = oOwner;
            thisForm.StartPosition = FormStartPosition.CenterParent;

            if (oOwner != null && oOwner.WindowState == FormWindowState.Minimized)
            {
                oOwner.WindowState = FormWindowState.Normal;
            }

            oResult = thisForm.ShowDialog();
            return oResult;
        }
        /// <summary>
        /// The owner-less overloads skip the InvokeRequired check, so they must be called on the UI
        /// thread. They leave oOwnerMain as the last owner-taking call set it. This one always
        /// shows a single OK button.
        /// </summary>
        public static DialogResult Show(string Message)
        {
            UIFunction("System Protector");
            thisForm.lbl_MsgBoxTitle.Text = cResourceManager.LoadString("Lng_SystemProtector");
            thisForm.lbl_MsgBoxText.Text = Message;
            LoadButtons(CMButtons.OK);
            MSCButton = CMButtons.OK;
            oResult = thisForm.ShowDialog();
            return oResult;
        }

        public static DialogResult Show(string Message, CMIcon MIcon)
        {
            ScanDll.cLogger l = new ScanDll.cLogger();
            UIFunction("System Protector");
            thisForm.lbl_MsgBoxTitle.Text = cResourceManager.LoadString("Lng_SystemProtector");
            thisForm.lbl_MsgBoxText.Text = Message;
            LoadButtons(CMButtons.OK);
            MSCButton = CMButtons.OK;
            oResult = thisForm.ShowDialog();
            return oResult;
        }
        /// <summary>
        /// Like Show(string), but with a caller-chosen window text and button set.
        /// </summary>
        public static DialogResult Show(string Message, string Title, CMButtons MButtons)
        {
            UIFunction(Title);
            thisForm.lbl_MsgBoxTitle.Text = cResourceManager.LoadString("Lng_SystemProtector");
            thisForm.lbl_MsgBoxText.Text = Message;
            LoadButtons(MButtons);
            MSCButton = MButtons;
            oResult = thisForm.ShowDialog();
            return oResult;
        }
        /// <summary>
        /// The only overload that calls LoadIcon, which also sounds a beep. An icon failure is
        /// logged together with the message text and does not stop the box from showing.
        /// </summary>
        public static DialogResult Show(string Message, string Title, CMButtons MButtons, CMIcon MIcon)
        {
            ScanDll.cLogger l = new ScanDll.cLogger();
            UIFunction(Title);
            thisForm.lbl_MsgBoxTitle.Text = cResourceManager.LoadString("Lng_SystemProtector");
            thisForm.lbl_MsgBoxText.Text = Message;
            LoadButtons(MButtons);
            MSCButton = MButtons;
            try
            {
                LoadIcon(MIcon);
            }
            catch (Exception ex)
            {
                l.WriteLog("MsgBoxIcon", ex.Message + " Error in : " + Message);
                imgMsgIcon = null;
            }
            thisForm.StartPosition = FormStartPosition.CenterParent;
            oResult = thisForm.ShowDialog();
            return oResult;
        }

        /// <summary>
        /// Disposes components only if it exists; base.Dispose then releases the form and its child
        /// controls.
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
        /// Resets the large picture to dilog_icon, then adds buttons to flpButtonPanel in the order
        /// they should be placed; OK and OKCancel switch that picture to info_icon. For
        /// AbortRetryIgnore the order is Retry, Abort, Ignore. A value with no case adds no
        /// buttons. The default label sits before the OK case, which does not affect matching.
        /// </summary>
        private static void LoadButtons(CMButtons d)
        {
            thisForm.pic_MsgBoxInfoIcon.Image = Properties.Resources.dilog_icon;
            switch (d)
            {
                case CMButtons.AbortRetryIgnore:
                    DrawRetryButton();
                    DrawAbortButton();
                    DrawIgnoreButton();
                    break;

                default:
                    break;
                case CMButtons.OK:
                    thisForm.pic_MsgBoxInfoIcon.Image = Properties.Resources.info_icon;
                    DrawOkButton();
                    break;

                case CMButtons.OKCancel:
                    thisForm.pic_MsgBoxInfoIcon.Image = Properties.Resources.info_icon;
                    DrawOkButton();
                    DrawCancelButton();
                    break;

                case CMButtons.RetryCancel:
                    DrawRetryButton();
                    DrawCancelButton();
                    break;

                case CMButtons.YesNo:
                    DrawYesButton();
                    DrawNoButton();
                    break;

                case CMButtons.YesNoCancel:
                    DrawYesButton();
                    DrawNoButton();
                    DrawCancelButton();
                    break;
                case CMButtons.SkipContinue:
                    DrawSkipButton();
                    DrawContinueButton();
                    break;

            }

        }
        /// <summary>
        /// Plays a beep and picks an image from CYIcons by index for the five supported icons.
        /// Error and Warning share one beep type, and the rest use another. Any other value neither
        /// beeps nor changes imgMsgIcon, so it keeps the image from an earlier box.
        /// </summary>
        private static void LoadIcon(CMIcon d)
        {
            switch (d)
            {
                case CMIcon.Error:
                    MessageBeep(30);
                    imgMsgIcon = CYIcons.GetIcon(59);
                    break;

                case CMIcon.Information:
                    MessageBeep(0);
                    imgMsgIcon = CYIcons.GetIcon(50);
                    break;

                case CMIcon.Question:
                    MessageBeep(0);
                    imgMsgIcon = CYIcons.GetIcon(10);
                    break;

                case CMIcon.Stop:
                    MessageBeep(0);
                    imgMsgIcon = CYIcons.GetIcon(52);
                    break;

                case CMIcon.Warning:
                    MessageBeep(30);
                    imgMsgIcon = CYIcons.GetIcon(56);
                    break;
            }
        }

        #region " Button Designs "
        /// <summary>
        /// Replaces the referenced field with a new 125 by 38 transparent button. One 14-pixel
        /// Segoe UI font is used for the normal, hover and pressed states. Both colour types use
        /// three-part left, middle and right images with white text in every state; only the image
        /// set differs.
        /// </summary>
        public static void DrawButton(ref cMultiResButton objButton, CbuttonColorType eType, string sText)
        {
            objButton = new cMultiResButton();
            objButton.Text = sText;
            objButton.Size = new Size(125, 38);
            objButton.BackColor = Color.Transparent;
            objButton.NormalFont = objButton.HoverFont = objButton.DownFont = new Font("Segoe UI", 14, GraphicsUnit.Pixel);
            switch (eType)
            {
                case CbuttonColorType.Blue:
                    objButton.ImageContainsDisableImage = true;
                    objButton.ThreePartImage = true;
                    objButton.LeftImage = Properties.Resources.QR_btn_left;
                    objButton.MiddleImage = Properties.Resources.QR_btn_mid;
                    objButton.RightImage = Properties.Resources.QR_btn_right;
                    objButton.DownForeColor = objButton.HoverForeColor = objButton.NormalForeColor = Color.White;

                    break;

                case CbuttonColorType.Gray:
                    objButton.ImageContainsDisableImage = true;
                    objButton.ThreePartImage = true;
                    objButton.LeftImage = Properties.Resources.na_cta_left;
                    objButton.MiddleImage = Properties.Resources.na_cta_mid;
                    objButton.RightImage = Properties.Resources.na_cta_rigt;
                    objButton.DownForeColor = objButton.HoverForeColor = objButton.NormalForeColor = Color.White;

                    break;
            }
        }

        /// <summary>
        /// Variant at 135 by 35 that sets no font and does not enable ThreePartImage. Both colour
        /// types receive the same na_cta images and white text.
        /// </summary>
        public static void DrawRegisterButton(ref cMultiResButton objButton, CbuttonColorType eType, string sText)
        {
            objButton = new cMultiResButton();
            objButton.Text = sText;
            objButton.Size = new Size(135, 35);
            objButton.BackColor = Color.Transparent;
            switch (eType)
            {
                case CbuttonColorType.Blue:

                    objButton.LeftImage = Properties.Resources.na_cta_left;
                    objButton.MiddleImage = Properties.Resources.na_cta_mid;
                    objButton.RightImage = Properties.Resources.na_cta_rigt;
                    objButton.DownForeColor = objButton.HoverForeColor = objButton.NormalForeColor = Color.White;

                    break;

                case CbuttonColorType.Gray:

                    objButton.LeftImage = Properties.Resources.na_cta_left;
                    objButton.MiddleImage = Properties.Resources.na_cta_mid;
                    objButton.RightImage = Properties.Resources.na_cta_rigt;
                    objButton.DownForeColor = objButton.HoverForeColor = objButton.NormalForeColor = Color.White;

                    break;
            }
        }
        #endregion
        #region " Designing of the buttons in CMessageBox "
        /// <summary>
        /// Adds the register-style OK button only for CMButtons.OK; every other set adds nothing.
        /// </summary>
        private static void ShowMBButtons(CMButtons d)
        {
            if (d == CMButtons.OK)
            {
                DrawRegisterOkButton();
            }
        }
        /// <summary>
        /// Same wiring as DrawOkButton, but with the register-style button.
        /// </summary>
        private static void DrawRegisterOkButton()
        {
            DrawRegisterButton(ref oOkButton, CbuttonColorType.Blue, cResourceManager.LoadString("Btn_Ok"));
            oOkButton.Click += btnOK_Click;
            oOkButton.Cursor = Cursors.Hand;
            thisForm.flpButtonPanel.Controls.Add(oOkButton);
        }

        /// <summary>
        /// Each Draw method follows the same steps: create the button through DrawButton, attach
        /// the static click handler, set the hand cursor and append it to thisForm's button panel.
        /// Because a new button is made each time, each handler is attached once per button.
        /// </summary>
        private static void DrawOkButton()
        {
            DrawButton(ref oOkButton, CbuttonColorType.Blue, cResourceManager.LoadString("Btn_Ok"));
            oOkButton.Click += btnOK_Click;
            oOkButton.Cursor = Cursors.Hand;
            thisForm.flpButtonPanel.Controls.Add(oOkButton);
        }
        private static void DrawAbortButton()
        {
            DrawButton(ref oAbortButton, CbuttonColorType.Gray, cResourceManager.LoadString("Btn_Abort"));
            oAbortButton.Click += btnAbort_Click;
            oAbortButton.Cursor = Cursors.Hand;
            thisForm.flpButtonPanel.Controls.Add(oAbortButton);
        }
        private static void DrawRetryButton()
        {
            DrawButton(ref oRetryButton, CbuttonColorType.Blue, cResourceManager.LoadString("Btn_Retry"));
            oRetryButton.Click += btnRetry_Click;
            oRetryButton.Cursor = Cursors.Hand;
            thisForm.flpButtonPanel.Controls.Add(oRetryButton);
        }
        private static void DrawIgnoreButton()
        {
            DrawButton(ref oIgnoreButton, CbuttonColorType.Gray, cResourceManager.LoadString("Btn_Ignore"));
            oIgnoreButton.Click += btnIgnore_Click;
            oIgnoreButton.Cursor = Cursors.Hand;
            thisForm.flpButtonPanel.Controls.Add(oIgnoreButton);
        }

        private static void DrawCancelButton()
        {
            DrawButton(ref oCancelButton, CbuttonColorType.Gray, cResourceManager.LoadString("Btn_Cancel"));
            oCancelButton.Click += btnCancel_Click;
            oCancelButton.Cursor = Cursors.Hand;
            thisForm.flpButtonPanel.Controls.Add(oCancelButton);
        }
        private static void DrawYesButton()
        {
            DrawButton(ref oYesButton, CbuttonColorType.Blue, cResourceManager.LoadString("Btn_Yes"));
            oYesButton.Click += btnYesClick;
            oYesButton.Cursor = Cursors.Hand;
            thisForm.flpButtonPanel.Controls.Add(oYesButton);
        }
        private static void DrawNoButton()
        {
            DrawButton(ref oNoButton, CbuttonColorType.Gray, cResourceManager.LoadString("Btn_No"));
            oNoButton.Click += btnNoClick;
            oNoButton.Cursor = Cursors.Hand;
            thisForm.flpButtonPanel.Controls.Add(oNoButton);
        }

        /// <summary>
        /// Skip reuses oNoButton and btnNoClick, so choosing Skip returns DialogResult.No.
        /// </summary>
        private static void DrawSkipButton()
        {
            DrawButton(ref oNoButton, CbuttonColorType.Gray, cResourceManager.LoadString("Btn_Skip"));
            oNoButton.Click += btnNoClick;
            oNoButton.Cursor = Cursors.Hand;
            thisForm.flpButtonPanel.Controls.Add(oNoButton);
        }
        /// <summary>
        /// Continue reuses oYesButton and btnYesClick, so choosing Continue returns
        /// DialogResult.Yes.
        /// </summary>
        private static void DrawContinueButton()
        {
            DrawButton(ref oYesButton, CbuttonColorType.Blue, cResourceManager.LoadString("Btn_Continue"));
            oYesButton.Click += btnYesClick;
            oYesButton.Cursor = Cursors.Hand;
            thisForm.flpButtonPanel.Controls.Add(oYesButton);
        }
        #endregion
        #region " Button Events "
        /// <summary>
        /// //Ok button clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void btnOK_Click(object sender, EventArgs e)
        {
            // The button sits four levels below the form (flpButtonPanel, cplTopBg, cpl_MainBody,
            // then cMessageBox), so Parent is followed four times. Moving the button panel to
            // another container changes that depth. Setting DialogResult on the modal form ends
            // its ShowDialog with OK. This handler alone wraps its steps in a try block that
            // discards any exception.
            try
            {
                if (sender != null)
                {
                    ((cMessageBox)((cMultiResButton)sender).Parent.Parent.Parent.Parent).DialogResult = DialogResult.OK;
                }
                if (((cMultiResButton)sender).Parent.Parent.Parent.Parent is cMessageBox)
                {
                    ((cMultiResButton)sender).Parent.Parent.Parent.Parent.Dispose();
                }

                // Reactivation and closeMsgBox run only when a main form exists, since two of
                // closeMsgBox's branches call into Program.MainForm.
                if (Program.MainForm != null)
                {
                    Program.MainForm.Activate();
                    closeMsgBox();
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// //abort button clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void btnAbort_Click(object sender, EventArgs e)
        {
            // Same sequence as btnOK_Click but with DialogResult.Abort. There is no surrounding
            // try block, so exceptions propagate out of the click event.
            if (sender != null)
            {
                ((cMessageBox)((cMultiResButton)sender).Parent.Parent.Parent.Parent).DialogResult = DialogResult.Abort;
            }
            if (((cMultiResButton)sender).Parent.Parent.Parent.Parent is cMessageBox)
            {
                ((cMultiResButton)sender).Parent.Parent.Parent.Parent.Dispose();
            }
            if (Program.MainForm != null)
            {
                Program.MainForm.Activate();
                closeMsgBox();
            }
        }

        /// <summary>
        /// Chooses how to close thisForm. With no recorded owner, or when the owner is frmMain, the
        /// box goes to the main form's Progress_Close, the counterpart of Progress_Show in
        /// showbgscreen. For any other owner the box is simply closed. oOwnerMain is the last owner
        /// stored, which may belong to an earlier box.
        /// </summary>
        public static void closeMsgBox()
        {
            Form _f = thisForm;
            if (oOwnerMain == null)
            {
                Program.MainForm.Progress_Close(_f);
            }
            else if (oOwnerMain != null && oOwnerMain is frmMain)
            {
                Program.MainForm.Progress_Close(_f);
            }
            else
                _f.Close();
        }
        /// <summary>
        /// //retry button clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void btnRetry_Click(object sender, EventArgs e)
        {
            // Same sequence as btnAbort_Click, ending the dialog with DialogResult.Retry. Enter
            // also reaches this handler for RetryCancel.
            if (sender != null)
            {
                ((cMessageBox)((cMultiResButton)sender).Parent.Parent.Parent.Parent).DialogResult = DialogResult.Retry;
            }
            if (((cMultiResButton)sender).Parent.Parent.Parent.Parent is cMessageBox)
            {
                ((cMultiResButton)sender).Parent.Parent.Parent.Parent.Dispose();
            }
            if (Program.MainForm != null)
            {
                Program.MainForm.Activate();
                closeMsgBox();
            }
        }
        /// <summary>
        /// ignore button clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void btnIgnore_Click(object sender, EventArgs e)
        {
            // Same sequence, ending with DialogResult.Ignore. Enter also reaches this handler for
            // AbortRetryIgnore.
            if (sender != null)
            {
                ((cMessageBox)((cMultiResButton)sender).Parent.Parent.Parent.Parent).DialogResult = DialogResult.Ignore;
            }
            if (((cMultiResButton)sender).Parent.Parent.Parent.Parent is cMessageBox)
            {
                ((cMultiResButton)sender).Parent.Parent.Parent.Parent.Dispose();
            }
            if (Program.MainForm != null)
            {
                Program.MainForm.Activate();
                closeMsgBox();
            }

        }

        /// <summary>
        /// cancel button clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void btnCancel_Click(object sender, EventArgs e)
        {
            // Same sequence, ending with DialogResult.Cancel.
            if (sender != null)
            {
                ((cMessageBox)((cMultiResButton)sender).Parent.Parent.Parent.Parent).DialogResult = DialogResult.Cancel;
            }
            if (((cMultiResButton)sender).Parent.Parent.Parent.Parent is cMessageBox)
            {
                ((cMultiResButton)sender).Parent.Parent.Parent.Parent.Dispose();

            }
            if (Program.MainForm != null)
            {
                Program.MainForm.Activate();
                closeMsgBox();
            }

        }
        /// <summary>
        /// yes button clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void btnYesClick(object sender, EventArgs e)
        {
            // Same sequence, ending with DialogResult.Yes. The Continue button and Enter on YesNo
            // or YesNoCancel also reach this handler.
            if (sender != null)
            {
                ((cMessageBox)((cMultiResButton)sender).Parent.Parent.Parent.Parent).DialogResult = DialogResult.Yes;
            }
            if (((cMultiResButton)sender).Parent.Parent.Parent.Parent is cMessageBox)
            {
                ((cMultiResButton)sender).Parent.Parent.Parent.Parent.Dispose();

            }
            if (Program.MainForm != null)
            {
                Program.MainForm.Activate();
                closeMsgBox();
            }


        }
        /// <summary>
        /// No button clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void btnNoClick(object sender, EventArgs e)
        {
            // Same sequence, ending with DialogResult.No. The Skip button also uses this handler.
            if (sender != null)
            {
                ((cMessageBox)((cMultiResButton)sender).Parent.Parent.Parent.Parent).DialogResult = DialogResult.No;
            }
            if (((cMultiResButton)sender).Parent.Parent.Parent.Parent is cMessageBox)
            {
                ((cMultiResButton)sender).Parent.Parent.Parent.Parent.Dispose();

            }
            if (Program.MainForm != null)
            {
                Program.MainForm.Activate();
                closeMsgBox();

            }
        }
        private void cpl_MainBodyshadow_MouseDown(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Enter triggers the default button for the current set by calling its handler directly,
        /// with the static button field as sender. Yes is used for YesNo and YesNoCancel, OK for OK
        /// and OKCancel, Ignore for AbortRetryIgnore and Retry for RetryCancel. SkipContinue and
        /// any other key do nothing.
        /// </summary>
        private void cMessageBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                switch (MSCButton)
                {
                    case CMButtons.YesNo:
                    case CMButtons.YesNoCancel:
                        btnYesClick(oYesButton, e);
                        break;
                    case CMButtons.OK:
                    case CMButtons.OKCancel:
                        btnOK_Click(oOkButton, e);
                        break;
                    case CMButtons.AbortRetryIgnore:
                        btnIgnore_Click(oIgnoreButton, e);
                        break;
                    case CMButtons.RetryCancel:
                        btnRetry_Click(oRetryButton, e);
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Close button in the title bar. It records Cancel in oResult without setting the form's
        /// DialogResult, then reactivates the main form and closes the box through closeMsgBox. The
        /// value a Show overload returns is what ShowDialog gives back, which is assigned over
        /// oResult after the dialog ends.
        /// </summary>
        private void cButton1_Click(object sender, EventArgs e)
        {
            if (sender != null)
            {
                oResult = DialogResult.Cancel;
            }
            if (Program.MainForm != null)
            {
                Program.MainForm.Activate();
                closeMsgBox();
            }
        }
        #endregion
    }
}
#pragma warning restore
