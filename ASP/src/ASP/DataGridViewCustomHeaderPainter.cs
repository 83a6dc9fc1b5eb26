using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace ASP{
/// <summary>
/// Paints column header cells for a whole grid. The settings are static, so every grid using this
/// painter shares one separator colour and one header image.
/// </summary>
public class DataGridViewCustomHeaderPainter {
        private static Color oSeparatorColor = Color.Transparent;
        private static Image oHeaderImage = null;
        private static Rectangle oSelectAllRect;
        private static int ciChkWidth = 15;
        private static int ciChkHeight = 15;

        public static void Paint(DataGridViewCellPaintingEventArgs oDGVCellPaintEventArgs)
        {
            // A row index of -1 marks the column header row; data cells are left to their default
            // painting.
            if (oDGVCellPaintEventArgs.RowIndex == -1)
            {
                Brush oBrush = new SolidBrush(Color.FromArgb(63, 63, 74));
                Pen oPen;

                // Transparent stands for "not set" here, so a separator colour can never actually
                // be transparent; a light grey is used in its place.
                if (oSeparatorColor == Color.Transparent)
                {
                    oPen = new Pen(Color.FromArgb(213, 213, 213));
                }
                else
                {
                    oPen = new Pen(oSeparatorColor);
                }

                // Perform the paint using the SolidBrush.

                oDGVCellPaintEventArgs.Graphics.FillRectangle(oBrush, oDGVCellPaintEventArgs.CellBounds);
                if (oHeaderImage != null)
                {
                    // Width comes from ClipBounds rather than CellBounds, so the image can stretch
                    // past the cell when the clip region is wider.
                    oDGVCellPaintEventArgs.Graphics.DrawImage(oHeaderImage, 
                        oDGVCellPaintEventArgs.CellBounds.X, 
                        oDGVCellPaintEventArgs.CellBounds.Y,
                        oDGVCellPaintEventArgs.ClipBounds.Width,
                        oDGVCellPaintEventArgs.CellBounds.Height);
                }

                // calls the paint method of the default cell to paint the content 
                // like the Text. if you don't call this method you won't see the content 
                // of the cell. Remember the DataGridViewHeaderCell is a special cell.

                oDGVCellPaintEventArgs.PaintContent(oDGVCellPaintEventArgs.ClipBounds);

                // Stop the default cell from being rendered again.

                oDGVCellPaintEventArgs.Handled = true;
            }
        }

        public static void Paint(DataGridViewCellPaintingEventArgs oDGVCellPaintEventArgs, bool bChecked)
        {
            if (oDGVCellPaintEventArgs.RowIndex == -1)
            {
                // The checkbox rectangle is centred in the cell, for example a 100x30 header gives
                // an offset of (42, 7) for the 15x15 box. It is stored statically, so it holds the
                // bounds of the last header cell painted.
                oSelectAllRect = new Rectangle(
                        oDGVCellPaintEventArgs.CellBounds.Location.X + (oDGVCellPaintEventArgs.CellBounds.Width - ciChkWidth) / 2,
                        oDGVCellPaintEventArgs.CellBounds.Location.Y + (oDGVCellPaintEventArgs.CellBounds.Height - ciChkHeight) / 2,
                        ciChkWidth, ciChkHeight);

                Brush oBrush = new SolidBrush(Color.FromArgb(63, 63, 74));
                Pen oPen;

                if (oSeparatorColor == Color.Transparent)
                {
                    oPen = new Pen(Color.FromArgb(213, 213, 213));
                }
                else
                {
                    oPen = new Pen(oSeparatorColor);
                }

                // Perform the paint using the SolidBrush.

                oDGVCellPaintEventArgs.Graphics.FillRectangle(oBrush, oDGVCellPaintEventArgs.CellBounds);
                if (oHeaderImage != null)
                {
                    ImageAttributes imageAttr = new ImageAttributes();
                    // Tile wrap mode keeps edge pixels from blending with transparent black when
                    // the image is scaled to the cell size.
                    imageAttr.SetWrapMode(WrapMode.Tile);
                    oDGVCellPaintEventArgs.Graphics.DrawImage(oHeaderImage,
                        new Rectangle(oDGVCellPaintEventArgs.CellBounds.X,
                            oDGVCellPaintEventArgs.CellBounds.Y,
                            oDGVCellPaintEventArgs.CellBounds.Width,
                            oDGVCellPaintEventArgs.CellBounds.Height),
                        0, 0, oHeaderImage.Width, oHeaderImage.Height, GraphicsUnit.Pixel,
                        imageAttr);
                }

                // calls the paint method of the default cell to paint the content 
                // like the Text. if you don't call this method you won't see the content 
                // of the cell. Remember the DataGridViewHeaderCell is a special cell.

                oDGVCellPaintEventArgs.PaintContent(oDGVCellPaintEventArgs.ClipBounds);

                // Only the first column's header carries the select-all checkbox.
                if (oDGVCellPaintEventArgs.ColumnIndex == 0)
                {
                    if (bChecked)
                    {
                        ControlPaint.DrawCheckBox(oDGVCellPaintEventArgs.Graphics, oSelectAllRect, ButtonState.Checked);
                    }
                    else
                    {
                        ControlPaint.DrawCheckBox(oDGVCellPaintEventArgs.Graphics, oSelectAllRect, ButtonState.Normal);
                    }
                }

                // Stop the default cell from being rendered again.

                oDGVCellPaintEventArgs.Handled = true;
           
            }
        }


        public static Color SeparatorColor{
            get{
                return oSeparatorColor;
            }
            set{
                oSeparatorColor = value;
            }
        }


        public static Image HeaderImage{
            get{
                return oHeaderImage;
            }
            set{
                oHeaderImage = value;
            }
        }
    }

    /// <summary>
    /// Header cell that keeps its own checked state for a select-all checkbox, plus a caller-owned
    /// Hashtable and an integer the cell itself never reads.
    /// </summary>
    class CSelectableDataGridViewHeaderCell : DataGridViewColumnHeaderCell
    {
        private Rectangle _checkBoxLocation;
        private bool i_Checked=false;
        private int ccgheader=0;
        private Hashtable hashtb = new Hashtable();

        protected override void OnMouseClick(DataGridViewCellMouseEventArgs e)
        {
            // e.Location is relative to the cell, so the hit box is the checkbox centred in the
            // header cell's bounds (the column's width, the headers' height), matching where the
            // painter draws it.
            _checkBoxLocation = new Rectangle(new Point((this.OwningColumn.Width - 15) / 2, (this.DataGridView.ColumnHeadersHeight - 15) / 2), new Size(15, 15));
            // The checked state flips and the grid is repainted only when the click lands inside
            // the box.
            if (_checkBoxLocation.Contains(e.Location))
            {
                i_Checked = !i_Checked;
                this.DataGridView.Invalidate();
            }
            base.OnMouseClick(e);
        }

        public Hashtable Headertext
        {
            set { hashtb = value; }
            get { return hashtb; }
        }
        public bool CheckBoxChecked
        {
            set { i_Checked = value; }
            get { return i_Checked; }
        }

        public int combochecker
        {
            set { ccgheader = value; }
            get { return ccgheader; }
        }
    }
    /// <summary>
    /// Select-all header cell of the hosts/IE-home grids: SelectAll is the checked state,
    /// SelectedRows the selected row indexes, TotalSelected their count.
    /// </summary>
    class DataGridViewCustomHeaderCell : CSelectableDataGridViewHeaderCell
    {
        public bool SelectAll { get { return CheckBoxChecked; } set { CheckBoxChecked = value; } }
        public Hashtable SelectedRows { get { return Headertext; } }
        public int TotalSelected { get { return combochecker; } set { combochecker = value; } }
    }

    /// <summary>
    /// The same select-all header cell under the names ucWindowShield uses.
    /// </summary>
    class cDataGridViewCheckBoxHeaderCell : CSelectableDataGridViewHeaderCell
    {
        public bool CheckBoxState { get { return CheckBoxChecked; } set { CheckBoxChecked = value; } }
        public Hashtable dicCurrentRows { get { return Headertext; } }
        public int iCurrentRowCount { get { return combochecker; } set { combochecker = value; } }
    }

    /// <summary>
    /// The same select-all header cell under the accessor methods ucShields uses.
    /// </summary>
    class cTranslucentDataGridViewHeaderCell : CSelectableDataGridViewHeaderCell
    {
        public bool GetChecked() { return CheckBoxChecked; }
        public void SetChecked(bool bChecked) { CheckBoxChecked = bChecked; }
        public Hashtable GetValueDictionary() { return Headertext; }
        public int GetValueCount() { return combochecker; }
        public void SetValueCount(int iCount) { combochecker = iCount; }
    }
}
