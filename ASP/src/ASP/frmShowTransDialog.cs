/*
 * Dims an owner window with a borderless, semi-transparent black form and shows either a progress
 * box or a caller's form on top of it, owned by this overlay. The progress box is created once in
 * the constructor and reused by every progress Show, and its abort event writes the Stop flag that
 * callers poll. Status and UpdateProgressStatus forward text to the box, while CloseAll or
 * CloseShowedForm hide the overlay again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ScanEngine.Utils;

namespace ASP
{
	public class frmShowTransDialog : Form
	{
		public bool Stop
		{
			get
			{
				return this.bStop;
			}
			set
			{
				this.bStop = value;
			}
		}

		public frmShowTransDialog()
		{
			this.oUtils = new ScanEngine.Utils.CUtils();
			this.oProgressForm = new frmShowProgress();
			this.InitializeComponent();
			// Subscribing here lets an abort in the progress box reach Stop without the caller
			// wiring anything.
			this.oProgressForm.AbortProgressEvent += new frmShowProgress.delAbortProgress(this.OnAbortProgress);
		}

		private void OnAbortProgress(bool bAborted)
		{
			this.bStop = bAborted;
		}

		public void Show(IWin32Window owner, string sMessage, bool ShowFixerAvi, string sAviName, bool ShowCloseButton)
		{
			// Clears an abort left from an earlier run so Stop reflects only this one.
			this.bStop = false;
			base.CenterToParent();
			this.oProgressForm.StartPosition = FormStartPosition.CenterParent;
			base.Show(owner);
			// The overlay owns the box, which keeps the box above the dimmed layer.
			this.oProgressForm.Owner = this;
			this.oProgressForm.Show(this, sMessage, ShowFixerAvi, sAviName, ShowCloseButton);
			// Pumps pending messages so both windows paint before the caller goes on with blocking
			// work.
			Application.DoEvents();
		}

		/// <summary>
		/// Window the overlay covers when shown through Show() with the message in Status.
		/// </summary>
		public IWin32Window owner;

		/// <summary>
		/// Message of the progress box; setting it while the box is up updates the box.
		/// </summary>
		public string Status
		{
			get
			{
				return this.sStatus;
			}
			set
			{
				this.sStatus = value;
				// The box is updated even while hidden, so the next Show already carries the text.
				this.oProgressForm.UpdateStatus(value);
			}
		}

		/// <summary>
		/// Shows the overlay over owner with the progress box giving Status.
		/// </summary>
		public new void Show()
		{
			// Goes through the two-argument overload, so no animation and no close button are
			// shown.
			this.Show(this.owner, this.sStatus);
		}

		public void Show(IWin32Window owner, string sMessage)
		{
			this.Show(owner, sMessage, false, null, false);
		}

		public void Show(IWin32Window owner, string sMessage, bool ShowCloseButton)
		{
			this.Show(owner, sMessage, false, null, ShowCloseButton);
		}

		public void Show(IWin32Window owner, ref Form oDisplayForm, bool ShowAsDialog)
		{
			try
			{
				base.CenterToParent();
				oDisplayForm.Owner = this;
				base.Show(owner);
				// If the display form is already disposed, only the overlay appears.
				if (!oDisplayForm.IsDisposed)
				{
					if (ShowAsDialog)
					{
						// ShowDialog blocks until that form closes, and the overlay stays up until
						// it is hidden.
						oDisplayForm.ShowDialog(this);
					}
					else
					{
						oDisplayForm.Show(this);
					}
				}
			}
			catch (Exception ex)
			{
				// Errors are logged and swallowed, so the caller never sees an exception.
				this.oUtils.WriteToFile(string.Format("Error in Call {0}::Show(class System.Windows.Forms.IWin32Window,class System.Windows.Forms.Form&,bool). Error : {1}", this, ex.Message));
			}
		}

		public void CloseAll()
		{
			this.oProgressForm.CloseAll();
			// Both windows are hidden, not disposed, so a later Show reuses them.
			this.oProgressForm.Hide();
			base.Hide();
		}

		public void CloseShowedForm(ref Form oDisplayForm)
		{
			oDisplayForm.Close();
			base.Hide();
		}

		public void UpdateProgressStatus(string sMessage)
		{
			this.UpdateProgressStatus(sMessage, null);
		}

		public void UpdateProgressStatus(string sMessage, Bitmap picboxImage)
		{
			this.oProgressForm.UpdateStatus(sMessage, picboxImage);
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
			base.SuspendLayout();
			base.AutoScaleMode = AutoScaleMode.None;
			base.BackColor = Color.Black;
			base.ClientSize = new Size(1070, 685);
			base.FormBorderStyle = FormBorderStyle.None;
			base.Name = "frmShowTransDialog";
			base.Opacity = 0.85;
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterParent;
			base.Text = "frmShowTransDialog";
			base.ResumeLayout(false);
		}

		private ScanEngine.Utils.CUtils oUtils;

		private frmShowProgress oProgressForm;

		private bool bStop;

		private string sStatus;

		private IContainer components;
	}
}
