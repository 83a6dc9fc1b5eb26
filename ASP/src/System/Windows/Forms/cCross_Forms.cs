/*
 * Three Windows Forms control subclasses that turn on double buffering and set a text rendering
 * hint before the base painting runs. The grid control also draws a one-pixel border in
 * BorderColor. When its rows end above the bottom edge, it paints the empty area below them as if
 * it held more rows: a background fill, the row header strip, vertical grid lines under the
 * displayed columns, horizontal lines every row height and alternating-row shading. That painting
 * reads the grid's current layout properties on each paint, and OnScroll forces a full repaint so
 * it follows scrolling. The two label controls keep a component container that their Dispose
 * releases.
 */
using System.Data.Common;
using System.Drawing;
using System.Windows.Forms;



namespace System.Windows.Forms
{
    /// <summary>
    /// Grid whose painting extends the row pattern into the blank area below the last row, with the
    /// border colour held in myBorderColor.
    /// </summary>
    public class cDataGridView : DataGridView   // Estilo generico, puedes reemplazar.
    {
        ////////// EDITABLE //////////////
        private Color myBorderColor;
        /// <summary>
        /// Sets the border to black by default. Double buffering with all painting in WM_PAINT
        /// draws into an off-screen buffer, so the extra filler painting does not flicker.
        /// </summary>
        public cDataGridView() : base()
        {
            //////// NUEVAS PROPIEDADES /////////
            myBorderColor = System.Drawing.Color.Black; //DEFAULT
            
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }
        public Color BorderColor
        {
            get { return myBorderColor; }
            set { myBorderColor = value; }
        }
        //////////////// EVENTOS CREADOS O SOBRESCRITOS ///////////////////////

        protected override void OnScroll(ScrollEventArgs e)
        {
            base.OnScroll(e);

            this.Invalidate(); // Se invalida todo el Datagridview en caso esta desplace, minimizando el glitch.
        }
        
        /// <summary>
        /// Sets the hint first, lets the base paint the cells, then draws the border and the filler
        /// area on top.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Añadido para suavizar el redibujo de los textos
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

            // Aplicar renderitzat per defecte al Datagridview
            base.OnPaint(e);

            // Every filler row uses the template height, so the layout below is built from
            // RowTemplate.Height alone.
            int rowHeight = RowTemplate.Height;
            // Two pixels are reserved for the border, so these limits are the last coordinates
            // that filler drawing may reach.
            int currentMaxHeight = this.Height - 2;
            int currentMaxWidth = this.Width - 2;

            // Definir els valors de background
            int totalColumnWidthValues = 0, startX = 0,
                startY = 0,
                drawRowPosY = ColumnHeadersHeight + rowHeight * RowCount,  // Posició buida del background, on s'ha de dibuixar les columnes i el backgrpund
                drawBackgroundPosY = drawRowPosY + 1,
                remainingHeight = currentMaxHeight - drawRowPosY;   // Alçada màxima restant que s'ha de dibujar en blanc.


            // Recactangle by default per mostrar el borde
            e.Graphics.DrawRectangle(new Pen(myBorderColor),
                            0, 0, this.Width - 1, this.Height - 1);

            // Example: header 23, row height 22, 3 rows and Height 200 give drawRowPosY 89,
            // drawBackgroundPosY 90 and remainingHeight 198 - 89 = 109. With 9 rows drawRowPosY is
            // 221, remainingHeight is negative and only the border is painted.
            if (remainingHeight <= 0) { return; } // Si a la fila no queda espai lliure, no s'ha de dibuixar el background

            // Si existeixen columnes al datagridview
            if (Columns.Count > 0)
            {
                // The width starts at the row header width, or 1 for the border, plus each visible
                // column. For example, a header of 41 and columns of 100 and 80 give 221, which
                // caps currentMaxWidth on a 400-wide control (398) to 221. With no columns the sum
                // stays 0 and the cap is skipped.
                if (RowHeadersVisible)
                    totalColumnWidthValues = RowHeadersWidth;
                else
                    totalColumnWidthValues = 1;

                // Obtenir la width de cada columna visible i de la fila
                for (int i = 0; i < ColumnCount; i++)
                    if (Columns[i].Visible)
                        totalColumnWidthValues += Columns[i].Width;
            }

            // Calcular el width total per no excedir-lo
            if (totalColumnWidthValues < currentMaxWidth
                && totalColumnWidthValues > 0)
                currentMaxWidth = totalColumnWidthValues;
            // Pen amb el que pintar
            Pen gridPen = new Pen(GridColor, 1F);
            // The fill spans only the capped width, so space to the right of the last column is
            // left as the base painting drew it.
            e.Graphics.FillRectangle(new SolidBrush(DefaultCellStyle.BackColor),
                   1, drawBackgroundPosY,
                   currentMaxWidth, remainingHeight);

            // Si existeix el rowheader, pintar-ho apart
            if (RowHeadersVisible)
            {
                // Painted after the general fill, so the header strip overwrites its left part,
                // and the line at RowHeadersWidth separates headers from cells.
                e.Graphics.FillRectangle(new SolidBrush(RowHeadersDefaultCellStyle.BackColor),
                    2, drawBackgroundPosY,
                    RowHeadersWidth - 2, remainingHeight);

                e.Graphics.DrawLine(gridPen,
                    RowHeadersWidth, drawBackgroundPosY,
                    RowHeadersWidth, currentMaxHeight);

                // startY is used as an x coordinate: the left edge of the first data column, or 1
                // without row headers.
                startY = RowHeadersWidth;
            }
            else
                startY = 1;

            // Renderitzat de les columnes
            if (Columns.Count > 0 && FirstDisplayedScrollingColumnIndex >= 0)
            {
                // With horizontal scrolling the first displayed column may be partly hidden, so
                // its visible right edge is startY plus its width minus the hidden width, e.g. 41
                // + 100 - 30 = 111.
                int invalidWidth = FirstDisplayedScrollingColumnHiddenWidth;
                int invalidIndex = FirstDisplayedScrollingColumnIndex;

                startX = startY + Columns[invalidIndex].Width
                    - invalidWidth;

                e.Graphics.DrawLine(gridPen, startX,
                    drawBackgroundPosY, startX,
                    currentMaxHeight);

                bool finishColumnDrawing = false;
                // Walks the later columns, adding the width of each displayed one and drawing its
                // right edge. It stops once past currentMaxWidth or past the last column, and
                // columns not displayed add nothing.
                while (startX <= currentMaxWidth & !finishColumnDrawing)
                {
                    invalidIndex++;

                    if (invalidIndex < ColumnCount)
                    {
                        if (Columns[invalidIndex].Displayed)
                        {
                            startX += Columns[invalidIndex].Width;

                            if (startX <= currentMaxWidth)
                                e.Graphics.DrawLine(gridPen, startX,
                                    drawBackgroundPosY, startX,
                                    currentMaxHeight);
                            else
                                finishColumnDrawing = true;
                        }
                    }
                    else
                    {
                        finishColumnDrawing = true;
                    }
                }
                // Renderitzat de les files
                int rowDashedLinePos = drawBackgroundPosY - 1, limitRowCountDashedLine = RowCount;
                // rowDashedLinePos starts on the last real row's bottom edge and steps by
                // rowHeight. A line is drawn at each step up to currentMaxHeight, so the final
                // filler row may be cut off.
                while (rowDashedLinePos <= currentMaxHeight)
                {
                    e.Graphics.DrawLine(gridPen,
                        1, rowDashedLinePos,
                        currentMaxWidth, rowDashedLinePos);

                    // limitRowCountDashedLine holds the index the filler row would have, starting
                    // at RowCount, and odd indexes take the alternating colour. With 3 real rows
                    // the first filler row (index 3) is shaded. Shading is skipped when both
                    // colours match.
                    if (limitRowCountDashedLine % 2 != 0)
                    {
                        if (DefaultCellStyle.BackColor != AlternatingRowsDefaultCellStyle.BackColor)
                        {
                            // Aplicar els mateixos calculs per les columnes
                            invalidIndex = FirstDisplayedScrollingColumnIndex;

                            int align = rowHeight;

                            // align is the shaded height, cut for the last partial row: at
                            // position 180 with height 22 and limit 198, align is 18. Fills start
                            // one pixel in and are one pixel short so the grid lines stay visible.
                            if (rowDashedLinePos + rowHeight > currentMaxHeight)
                                align = currentMaxHeight - rowDashedLinePos;

                            // Pintar el primer quadrat
                            e.Graphics.FillRectangle(new SolidBrush(AlternatingRowsDefaultCellStyle.BackColor),
                                startY + 1, rowDashedLinePos + 1,
                                Columns[invalidIndex].Width - 1 - invalidWidth,
                                align - 1);

                            // startX is recomputed here because the column-line loop above left it
                            // at the right end.
                            startX = startY + Columns[invalidIndex].Width
                                - invalidWidth;

                            finishColumnDrawing = false;

                            // Same walk as for the column lines, but it tests Visible and narrows
                            // the last rectangle so it ends at currentMaxWidth.
                            while (startX <= currentMaxWidth & !finishColumnDrawing)
                            {
                                invalidIndex++;
                                if (invalidIndex < ColumnCount)
                                {
                                    if (Columns[invalidIndex].Visible)
                                    {
                                        int width = Columns[invalidIndex].Width - 1;

                                        if (width + startX > currentMaxWidth)
                                        {
                                            width = currentMaxWidth - startX;
                                        }

                                        // Pintar els quadrats de les columnes que s'ha de pintar
                                        e.Graphics.FillRectangle(new SolidBrush(AlternatingRowsDefaultCellStyle.BackColor),
                                            startX + 1, rowDashedLinePos + 1,
                                            width,
                                            align - 1);
                                        startX += Columns[invalidIndex].Width;
                                    }
                                }
                                else
                                {
                                    finishColumnDrawing = true;
                                }
                            }
                        }
                    }
                    // Advances both the virtual row index and the y position, keeping the
                    // alternation in step with the lines.
                    limitRowCountDashedLine++;
                    rowDashedLinePos += rowHeight;
                }
            }
        }
    }
    /// <summary>
    /// Label with ClearType grid-fit text and double buffering. MainFont and AlternateFont only
    /// store a Font reference, which is null until assigned.
    /// </summary>
    public class cLabel : Label   // Estilo generico, puedes reemplazar.
    {
        ////////// EDITABLE //////////////
        private Font myAlternativeFont;
        private Font myMainFont;
        public Font AlternateFont
        {
            get { return myAlternativeFont; }
            set { myAlternativeFont = value; }
        }
        public Font MainFont
        {
            get { return myMainFont; }
            set { myMainFont = value; }
        }
        //////////////////////////////////////
        public cLabel() : base()
        {
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // InitializeComponent creates the components container that Dispose releases.
            InitializeComponent();
        }
        
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            base.OnPaint(e);
        }
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Releases the container only on explicit disposal (disposing true), then lets the base
        /// Label release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion

    }
    /// <summary>
    /// LinkLabel with the same buffering, text hint and component container handling as cLabel.
    /// </summary>
    public class cLinkLabel : LinkLabel // Estilo generico, puedes reemplazar.
    {
        ////////// EDITABLE //////////////
        public cLinkLabel() : base()
        {
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            InitializeComponent();
        }
        
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            base.OnPaint(e);
        }
        private System.ComponentModel.IContainer components = null;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion

    }
}
