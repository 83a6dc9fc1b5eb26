/*
 * Defines a control that draws only its text, with no background, so whatever lies behind it stays
 * visible. An extended window style bit is added at creation, and OnPaintBackground does nothing.
 * Changing Text, Font or RightToLeft recreates the window handle, so the control is drawn again
 * with the new value.
 */
namespace ScanEngine.UIControls
{
    using System.Drawing;
    using System.Windows.Forms;

    public class TransparentLabel : Control
    {
        public TransparentLabel()
        {
            TabStop = false;
        }

        protected override CreateParams CreateParams
        {
            get
            {
                var cp = base.CreateParams;
                // Adds an extended style bit to the window created for this control.
                cp.ExStyle |= 0x20;
                return cp;
            }
        }

        /// <summary>
        /// Left empty so no background is filled and the area behind the control shows through.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (var solidBrush = new SolidBrush(ForeColor))
            {
                if (RightToLeft == RightToLeft.Yes)
                {
                    var textSize = e.Graphics.MeasureString(Text, Font);
                    // Right-aligns the text. For example, a width of 100 and a measured text width
                    // of 40 start drawing at x = 60.
                    e.Graphics.DrawString(Text, Font, solidBrush, this.Width - textSize.Width, 0);
                }
                else
                {
                    e.Graphics.DrawString(Text, Font, solidBrush, -1, 0);
                }
            }
        }

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
                RecreateHandle();
            }
        }

        public override RightToLeft RightToLeft
        {
            get
            {
                return base.RightToLeft;
            }
            set
            {
                base.RightToLeft = value;
                RecreateHandle();
            }
        }

        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
                RecreateHandle();
            }
        }
    }
}
