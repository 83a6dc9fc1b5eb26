/*
 * A RadioButton that double-buffers its drawing and sets ClearType grid-fitted text rendering
 * before each base paint. The components container follows the designer pattern and is disposed
 * with the control.
 */
using System.ComponentModel;
using System.Drawing.Text;

namespace System.Windows.Forms;

public class cOptionButton : RadioButton
{
    private IContainer components;

    public cOptionButton()
    {
        DoubleBuffered = true;
        SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, value: true);
        InitializeComponent();
    }

    protected override void OnPaint(PaintEventArgs pevent)
    {
        pevent.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
        base.OnPaint(pevent);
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
        components = new Container();
    }
}
