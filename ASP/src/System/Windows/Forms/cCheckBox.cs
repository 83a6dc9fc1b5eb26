/*
 * A CheckBox that turns on double buffering and sets a ClearType grid-fitted text hint on its
 * Graphics before the base painting runs. InitializeComponent creates a component container, and
 * Dispose releases it when disposing is true.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace System.Windows.Forms
{
    public class cCheckBox : CheckBox
    {
        private IContainer components;
        public cCheckBox()
        {
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.InitializeComponent();
        }
        protected override void OnPaint(PaintEventArgs pevent)
        {
            pevent.Graphics.TextRenderingHint = Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            base.OnPaint(pevent);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
