/*
 * TextBox that shows WatermarkBanner as the native cue banner: the setter stores the text and
 * sends it to the edit control with SendMessage. Painting is double-buffered with ClearType text.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace System.Windows.Forms
{
	public class cTextBox : TextBox
	{
		private string watermarkBanner;

		private IContainer components;

		[DllImport("USER32.DLL", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
		private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, uint wParam, [MarshalAs(UnmanagedType.LPWStr)] string lParam);

		public string WatermarkBanner
		{
			get
			{
				return watermarkBanner;
			}
			set
			{
				watermarkBanner = value;
				SetCueBanner(watermarkBanner);
			}
		}

		private void SetCueBanner(string val)
		{
			// 5377 is the edit control's set-cue-banner message, and wParam 0 hides the banner
			// while the box has focus. Reading Handle creates the window if it does not exist yet.
			SendMessage(base.Handle, 5377u, 0u, val);
		}

		public cTextBox()
		{
			watermarkBanner = string.Empty;
			base.DoubleBuffered = true;
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			InitializeComponent();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
			base.OnPaint(e);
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
