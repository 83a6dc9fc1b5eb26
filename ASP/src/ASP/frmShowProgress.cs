/*
 * Displays a borderless box with a marquee bar and a status message, centred on its owner. Every
 * Show overload passes fixed defaults into the five-argument Show, which sets the message and
 * reloads the title and heading before showing the box owned by the given window. Later status
 * changes go through either UpdateStatus overload. AbortProgressEvent passes a bool to whoever
 * subscribed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ScanEngine.Core;
using ScanEngine.Utils;

namespace ASP
{
	/// <summary>
	/// Borderless progress box with a marquee bar and a status label. It is normally shown owned by
	/// the dimmed overlay form.
	/// </summary>
	public class frmShowProgress : Form
	{
		/// <summary>
		/// Raised only from AbortButton_Click, and only when at least one handler is attached.
		/// </summary>
		public event frmShowProgress.delAbortProgress AbortProgressEvent;

		/// <summary>
		/// The title and heading are reloaded from resources on every call, so the designer
		/// placeholders never stay visible. The last three arguments do not change what is
		/// displayed.
		/// </summary>
		public void Show(IWin32Window owner, string sMessage, bool ShowFixingAvi, string sAviName, bool ShowCloseButton)
		{
			CenterToParent();
			StartPosition = FormStartPosition.CenterParent;
			lblMessage.Text = sMessage;
			Text = cResourceManager.LoadString("strAppTitle");
			label1.Text = cResourceManager.LoadString("strProgressTitle");
			// This path skips the message pump below and shows the form at once.
			if (ShowFixingAvi)
			{
				Show(owner);
				return;
			}
			// Pumps pending messages before showing, so an owner that was just shown has painted
			// first.
			Application.DoEvents();
			Show(owner);
		}

		public void Show(IWin32Window owner, string sMessage)
		{
			// Plain message, no close button; the animation arguments stay false and null.
			Show(owner, sMessage, false, null, false);
		}

		public void Show(IWin32Window owner, string sMessage, bool ShowCloseButton)
		{
			Show(owner, sMessage, false, null, ShowCloseButton);
		}

		public void UpdateStatus(string sMessage)
		{
			// UIThread marshals the label write and its repaint to the thread that owns the label,
			// which lets worker threads report status.
			this.lblMessage.UIThread(delegate()
			{
				this.lblMessage.Text = sMessage;
				// Refresh repaints straight away instead of waiting for the next paint message.
				lblMessage.Refresh();
			});
		}

		public void UpdateStatus(string sMessage, Bitmap oImagetoDisplay)
		{
			// Only the text write is marshalled here. The DoEvents call below runs on the calling
			// thread, and no Refresh is made.
			this.lblMessage.UIThread(delegate()
			{
				this.lblMessage.Text = sMessage;
			});
			// Pumps messages so the new text and the marquee repaint while the caller keeps the UI
			// thread busy.
			System.Windows.Forms.Application.DoEvents();
		}

		/// <summary>
		/// Empty. The overlay calls it just before hiding this form, so the hiding is done there.
		/// </summary>
		public void CloseAll()
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		public frmShowProgress()
		{
			this.oUtils = new ScanEngine.Utils.CUtils();
			this.InitializeComponent();
		}

		private void InitializeComponent()
		{
			pnlBody = new CustomPanel();
			panel1 = new CustomPanel();
			label1 = new System.Windows.Forms.Label();
			pgProgressBar = new System.Windows.Forms.ProgressBar();
			pictureBox3 = new System.Windows.Forms.PictureBox();
			pictureBox4 = new System.Windows.Forms.PictureBox();
			lblMessage = new System.Windows.Forms.Label();
			pnlBody.SuspendLayout();
			panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(pictureBox3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(pictureBox4)).BeginInit();
			base.SuspendLayout();
			pnlBody.BackColor = System.Drawing.Color.FromArgb(51, 51, 63);
			pnlBody.BackColor2 = System.Drawing.Color.Transparent;
			pnlBody.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			pnlBody.BorderColor = System.Drawing.Color.Black;
			pnlBody.BorderWidth = 0;
			pnlBody.Controls.Add(this.panel1);
			pnlBody.Controls.Add(this.pgProgressBar);
			pnlBody.Controls.Add(this.pictureBox3);
			pnlBody.Controls.Add(this.pictureBox4);
			pnlBody.Controls.Add(this.lblMessage);
			pnlBody.Dock = System.Windows.Forms.DockStyle.Fill;
			pnlBody.Location = new System.Drawing.Point(0, 0);
			pnlBody.Name = "pnlBody";
			pnlBody.Size = new System.Drawing.Size(414, 148);
			pnlBody.TabIndex = 0;
			panel1.BackColor = System.Drawing.Color.FromArgb(41, 41, 53);
			panel1.BackColor2 = System.Drawing.Color.FromArgb(41, 41, 53);
			panel1.BorderColor = System.Drawing.Color.Transparent;
			panel1.BorderWidth = 0;
			panel1.Controls.Add(this.label1);
			panel1.Dock = System.Windows.Forms.DockStyle.Top;
			panel1.Location = new System.Drawing.Point(0, 0);
			panel1.Name = "panel1";
			panel1.Size = new System.Drawing.Size(414, 34);
			panel1.TabIndex = 105;
			label1.AutoSize = true;
			label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
			label1.ForeColor = System.Drawing.Color.White;
			label1.Location = new System.Drawing.Point(12, 10);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(38, 15);
			label1.TabIndex = 0;
			label1.Text = "label1";
			pgProgressBar.Location = new System.Drawing.Point(35, 112);
			pgProgressBar.MarqueeAnimationSpeed = 25;
			pgProgressBar.Name = "pgProgressBar";
			pgProgressBar.Size = new System.Drawing.Size(345, 18);
			pgProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			pgProgressBar.TabIndex = 104;
			pictureBox3.Location = new System.Drawing.Point(644, 394);
			pictureBox3.Name = "pictureBox3";
			pictureBox3.Size = new System.Drawing.Size(6, 6);
			pictureBox3.TabIndex = 103;
			pictureBox3.TabStop = false;
			pictureBox4.Location = new System.Drawing.Point(0, 394);
			pictureBox4.Name = "pictureBox4";
			pictureBox4.Size = new System.Drawing.Size(6, 6);
			pictureBox4.TabIndex = 102;
			pictureBox4.TabStop = false;
			lblMessage.CausesValidation = false;
			lblMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 11f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, 0);
			lblMessage.ForeColor = System.Drawing.Color.White;
			lblMessage.Location = new System.Drawing.Point(0, 37);
			lblMessage.Name = "lblMessage";
			lblMessage.Size = new System.Drawing.Size(398, 69);
			lblMessage.TabIndex = 1;
			lblMessage.Text = "label2";
			lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			lblMessage.UseCompatibleTextRendering = true;
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			BackColor = System.Drawing.Color.FromArgb(51, 51, 63);
			ClientSize = new System.Drawing.Size(414, 148);
			ControlBox = false;
			Controls.Add(this.pnlBody);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			MaximizeBox = false;
			Name = "frmShowProgress";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			Text = "strAppTitle";
			FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmShowProgress_FormClosing);
			Load += new System.EventHandler(this.frmShowProgress_Load);
			pnlBody.ResumeLayout(false);
			panel1.ResumeLayout(false);
			panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(pictureBox3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(pictureBox4)).EndInit();
			base.ResumeLayout(false);
		}

		private void frmShowProgress_FormClosing(object sender, FormClosingEventArgs e)
		{
		}

		private void frmShowProgress_Load(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Raises the abort event with true. The subscriber stores the value as its stop flag.
		/// </summary>
		private void AbortButton_Click(object sender, EventArgs e)
		{
			// Skipping the call when nothing has subscribed avoids invoking a null delegate.
			if (this.AbortProgressEvent != null)
			{
				this.AbortProgressEvent(true);
			}
		}

		private ScanEngine.Utils.CUtils oUtils;

		private IContainer components;

		private CustomPanel pnlBody;

		private Label lblMessage;

		private PictureBox pictureBox3;

		private PictureBox pictureBox4;

		private ProgressBar pgProgressBar;

		private CustomPanel panel1;

		private Label label1;

		public delegate void delAbortProgress(bool bAborted);
	}
}
