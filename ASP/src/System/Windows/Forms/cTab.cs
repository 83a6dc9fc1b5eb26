/*
 * TabControl that double-buffers painting with ClearType text and shows a message box with the
 * exception text when message handling or painting throws. Outside design mode it answers message
 * 4904 with 1, and it drops Left, Right, Home and End keys aimed at its own window.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace System.Windows.Forms
{
	public class cTab : TabControl
	{
		private IContainer components;

		public cTab()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			InitializeComponent();
		}

		protected override void WndProc(ref Message oMessage)
		{
			try
			{
				if (oMessage.Msg == 4904 && !base.DesignMode)
				{
					oMessage.Result = new IntPtr(1);
				}
				else
				{
					base.WndProc(ref oMessage);
				}
			}
			catch (Exception ex)
			{
				MessageBoxEx.Show(StringDecoder.Decode(1048714540 << 4 ^ -400425152) + ex.Message);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			try
			{
				e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
				base.OnPaint(e);
			}
			catch (Exception ex)
			{
				MessageBoxEx.Show(StringDecoder.Decode(-470862722 ^ -470869506) + ex.Message);
			}
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			switch (msg.WParam.ToInt32())
			{
			case 37:
			case 39:
			case 35:
			case 36:
				// Only keys aimed at the tab control's own window are swallowed; the same keys
				// sent to a child control on a page pass through.
				if (Handle.Equals(msg.HWnd))
				{
					return true;
				}
				break;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			SuspendLayout();
			base.Name = StringDecoder.Decode(-79101228 ^ -79089804);
			base.Size = new System.Drawing.Size(239, 224);
			ResumeLayout(false);
		}
	}
}
