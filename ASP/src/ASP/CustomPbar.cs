using System.Drawing;
using System.Windows.Forms;

namespace CustomPbar
{
    /// <summary>
    /// Flat progress bar: fills Value percent (0 to 100) of its width with ForeColor over BackColor.
    /// </summary>
    public class ucPbar : UserControl
    {
        private float m_Value = 0f;

        public ucPbar()
        {
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        public float Value
        {
            get { return m_Value; }
            set
            {
                m_Value = value < 0f ? 0f : (value > 100f ? 100f : value);
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (SolidBrush oBrush = new SolidBrush(this.ForeColor))
                e.Graphics.FillRectangle(oBrush, 0, 0, this.ClientSize.Width * m_Value / 100f, this.ClientSize.Height);
        }
    }
}
