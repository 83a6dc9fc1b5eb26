/*
 * TreeView with double-buffered ClearType painting that swallows left-button double-clicks.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace System.Windows.Forms
{
	public class cTreeView : TreeView
	{
		private IContainer components;

		public cTreeView()
		{
			base.DoubleBuffered = true;
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			InitializeComponent();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
			base.OnPaint(e);
		}

		protected override void WndProc(ref Message m)
		{
			// 515 is the left-button double-click message; answering it here with zero means the
			// base TreeView never sees it.
			if (m.Msg == 515)
			{
				m.Result = IntPtr.Zero;
			}
			else
			{
				base.WndProc(ref m);
			}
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
			components = new System.ComponentModel.Container();
		}
	}
}
