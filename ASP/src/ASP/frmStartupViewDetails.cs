/*
 * Shows the properties of one startup program in a two-column grid, with a caption on the left and
 * its value on the right. The constructor builds the designer controls, sets the title, creates
 * the columns (the caption column sized by measuring a caller-supplied string) and then fills the
 * rows from the program record. The value cell of the Infected row is drawn by the CellPainting
 * handler, which takes a status icon from that cell's Tag. The same handler shrinks the grid to
 * the total height of its rows and moves the message label to just below it. Every method catches
 * its exceptions and only logs the message, so a failure leaves the form constructed but partly
 * filled.
 */
using ASP.Properties;
using ScanEngine;
using ScanEngine.Core;
using ScanEngine.StartupManager;
using ScanEngine.Utils;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Security.AccessControl;
using Microsoft.Win32;
namespace ASP
{
    public partial class frmStartupViewDetails : Form
    {
        /// <summary>
        /// Used only to log exception messages. It is created before InitializeComponent so that
        /// the constructor's catch block can still log if building the controls throws.
        /// </summary>
        private CUtils oUtils;
        /// <summary>
        /// Caller-supplied text that SetupGrid measures in the bold caption font to fix the width
        /// of the first column.
        /// </summary>
        private string inputString;
        /// <summary>
        /// Number of rows always shown (Publisher through Infected). A fifth row is added only when
        /// an infection name exists, and the painting handler detects that row by comparing
        /// RowCount with this value.
        /// </summary>
        private int _rowcount;
        /// <summary>
        /// Row indices in the grid, used through Convert.ToInt32. MalwareName must stay last,
        /// because that row exists only after ShowItemDetails increments RowCount.
        /// </summary>
        public enum eStartupitemDetailsRow
        {
            Publisher = 0,
            Command = 1,
            Status = 2,
            Infected = 3,
            MalwareName = 4
        }
        /// <summary>
        /// The order matters: the controls must exist before anything touches them, and inputString
        /// must be set before InitControl measures it. The columns named Column1 and Column2 must
        /// also exist before ShowItemDetails addresses cells by those names.
        /// </summary>
        public frmStartupViewDetails(cSMGlobal.STARTUP_PROGRAM oStartupProgram, string sMaxLengthString)
        {
            oUtils = new CUtils();
            inputString = string.Empty;
            _rowcount = 4;
            try
            {
                InitializeComponent();
                this.inputString = sMaxLengthString;
                InitControl();
                ShowItemDetails(oStartupProgram);
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile("Constructor 1 \n" + ex.Message);
            }
        }
        public void InitControl()
        {
            try
            {
                LoadStrings();
                SetupGrid();
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile("Init frmStartupViewDetails : " + ex.Message);
            }
        }
        private void LoadStrings()
        {
            try
            {
                this.cLblDetailsTitle.Text = cResourceManager.LoadString("ID_PROPERTIES");
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile("LoadStrings frmStartupViewDetails : " + ex.Message);
            }
        }
        private void SetupGrid()
        {
            try
            {
                // Rows created later use this 45 px height instead of the designer's 38. Clearing
                // the columns keeps the grid to exactly these two.
                TmpDGVStartupItemDetails.RowTemplate.Height = 45;
                TmpDGVStartupItemDetails.Columns.Clear();

                DataGridViewTextBoxColumn Column1 = new DataGridViewTextBoxColumn();
                Column1.Name =  Column1.DataPropertyName = "Column1";
                Column1.CellTemplate.Style.Font = new Font(TmpDGVStartupItemDetails.Font, FontStyle.Bold);
                Column1.CellTemplate.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
                TmpDGVStartupItemDetails.Columns.Insert(0, Column1);
                // Example: a measured width of 120.4 gives Convert.ToInt32(122.4) = 122 px for the
                // caption column.
                SizeF size = this.CreateGraphics().MeasureString(inputString, Column1.CellTemplate.Style.Font);
                TmpDGVStartupItemDetails.Columns[0].Width = Convert.ToInt32(size.Width + 2);
                Column1 = null;
                DataGridViewTextBoxColumn Column2 = new DataGridViewTextBoxColumn();
                Column2.Name = Column2.DataPropertyName = "Column2";
                Column2.CellTemplate.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
                TmpDGVStartupItemDetails.Columns.Insert(1, Column2);
                // The value column takes the rest of the grid width, e.g. 484 - 122 = 362, so the
                // two columns fill the grid without a horizontal scrollbar.
                TmpDGVStartupItemDetails.Columns[1].Width = TmpDGVStartupItemDetails.Width - TmpDGVStartupItemDetails.Columns[0].Width;
                TmpDGVStartupItemDetails.Columns[1].DefaultCellStyle.WrapMode = DataGridViewTriState.True;
                TmpDGVStartupItemDetails.Columns[1].CellTemplate.Style.WrapMode = DataGridViewTriState.True;
                Column2 = null;
                // Leaves the grid with no rows, so setting RowCount in ShowItemDetails creates
                // fresh rows from the template.
                TmpDGVStartupItemDetails.Rows.Clear();
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile("SetupGrid frmStartupViewDetails : " + ex.Message);
            }
        }
        public void ShowItemDetails(cSMGlobal.STARTUP_PROGRAM oStartupProgram)
        {
            try
            {
                // When the program has no icon, the default resource icon is used, so the picture
                // box and the label offset below always have an image to work from.
                if (oStartupProgram.Icon == null)
                {
                    oStartupProgram.Icon = Resources._default;
                }
                pbStartupItemDetails.Image = oStartupProgram.Icon.ToBitmap();
                // Places the name 5 px to the right of the icon, e.g. an icon at X=23 that is 32
                // px wide puts the label at X=60.
                lblStartupitem.Location = new Point(pbStartupItemDetails.Location.X + oStartupProgram.Icon.ToBitmap().Width + 5, lblStartupitem.Location.Y);
                lblStartupitem.Text = oStartupProgram.Item;
                // With a database version of 0 the licence message is shown whatever the path.
                // Otherwise the invalid-path message appears only for an invalid path, and the
                // label keeps its empty designer text.
                if (cGlobal.DATABASE_VERSION > 0U)
                {
                    if (oStartupProgram.InvalidPath)
                    {
                        _lblPathInvlaid.Text = cResourceManager.LoadString("ID_INVALID_FILE_PATH");
                    }
                }
                else
                    _lblPathInvlaid.Text = cResourceManager.LoadString("ID_LICENSE_MIANTENANCE_EXPIRED");

                // Creates the four base rows. The Status value stays empty when the status is
                // neither Disabled nor Enabled.
                TmpDGVStartupItemDetails.RowCount = _rowcount;
                TmpDGVStartupItemDetails.RowTemplate.Height = 45;

                TmpDGVStartupItemDetails.Rows[Convert.ToInt32(eStartupitemDetailsRow.Publisher)].Cells["Column1"].Value = cResourceManager.LoadString("ID_PUBLISHER");
                TmpDGVStartupItemDetails.Rows[Convert.ToInt32(eStartupitemDetailsRow.Publisher)].Cells["Column2"].Value = oStartupProgram.Publisher;

                TmpDGVStartupItemDetails.Rows[Convert.ToInt32(eStartupitemDetailsRow.Command)].Cells["Column1"].Value = cResourceManager.LoadString("ID_COLUMN_COMMAND");
                TmpDGVStartupItemDetails.Rows[Convert.ToInt32(eStartupitemDetailsRow.Command)].Cells["Column2"].Value = oStartupProgram.FilePath;

                TmpDGVStartupItemDetails.Rows[Convert.ToInt32(eStartupitemDetailsRow.Status)].Cells["Column1"].Value = cResourceManager.LoadString("ID_COLUMN_FILE");
                if (oStartupProgram.Status == cSMGlobal.eCurrentStatus.Disabled)
                {
                    TmpDGVStartupItemDetails.Rows[Convert.ToInt32(eStartupitemDetailsRow.Status)].Cells["Column2"].Value = cResourceManager.LoadString("ID_DISABLED");
                }
                else if (oStartupProgram.Status == cSMGlobal.eCurrentStatus.Enabled)
                {
                    TmpDGVStartupItemDetails.Rows[Convert.ToInt32(eStartupitemDetailsRow.Status)].Cells["Column2"].Value = cResourceManager.LoadString("ID_ENABLED");
                }

                TmpDGVStartupItemDetails.Rows[Convert.ToInt32(eStartupitemDetailsRow.Infected)].Cells["Column1"].Value = cResourceManager.LoadString("ID_INFECTED");
                // The Tag holds the Icon that CellPainting draws beside the text. For any other
                // scan status the Tag stays null and only the text is painted.
                if (oStartupProgram.IsInfected == cSMGlobal.eScanStatus.Clean)
                {
                    TmpDGVStartupItemDetails.Rows[Convert.ToInt32(eStartupitemDetailsRow.Infected)].Cells["Column2"].Value = cResourceManager.LoadString("ID_NO");
                    TmpDGVStartupItemDetails.Rows[Convert.ToInt32(eStartupitemDetailsRow.Infected)].Cells["Column2"].Tag = Resources.notInfected;
                }
                else if (oStartupProgram.IsInfected == cSMGlobal.eScanStatus.Infected)
                {
                    TmpDGVStartupItemDetails.Rows[Convert.ToInt32(eStartupitemDetailsRow.Infected)].Cells["Column2"].Value = cResourceManager.LoadString("ID_YES");
                    TmpDGVStartupItemDetails.Rows[Convert.ToInt32(eStartupitemDetailsRow.Infected)].Cells["Column2"].Tag = Resources.infacted;
                }
                else if (oStartupProgram.IsInfected == cSMGlobal.eScanStatus.NotScanned)
                {
                    TmpDGVStartupItemDetails.Rows[Convert.ToInt32(eStartupitemDetailsRow.Infected)].Cells["Column2"].Value = cResourceManager.LoadString("ID_NOTSCANNED");
                    TmpDGVStartupItemDetails.Rows[Convert.ToInt32(eStartupitemDetailsRow.Infected)].Cells["Column2"].Tag = Resources.notscanned;
                }
                if (!string.IsNullOrEmpty(oStartupProgram.InfectionName))
                {
                    // The grid is enlarged before the fifth row is added. The painting handler
                    // later shrinks it back to the real total height of the rows.
                    TmpDGVStartupItemDetails.Height = 230;
                    TmpDGVStartupItemDetails.RowCount++;

                    TmpDGVStartupItemDetails.Rows[Convert.ToInt32(eStartupitemDetailsRow.MalwareName)].Cells["Column1"].Value = cResourceManager.LoadString("ID_INFECTION_NAME");
                    TmpDGVStartupItemDetails.Rows[Convert.ToInt32(eStartupitemDetailsRow.MalwareName)].Cells["Column2"].Value = oStartupProgram.InfectionName;
                }

            }
            catch (Exception ex)
            {
                 oUtils.WriteToFile("ShowItemDetails frmStartupViewDetails : " + ex.Message);
            }

        }
        /// <summary>
        /// Closes the dialog. The designer also gives this button a Cancel DialogResult.
        /// </summary>
        private void btnViewMailcloseSmallDesign_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile("btnViewMailcloseSmallDesign_Click frmStartupViewDetails : " + ex.Message);
            }
        }

        /// <summary>
        /// Runs for every cell paint. Besides drawing the Infected value cell, it recomputes the
        /// grid height and the message label position on each call, so both follow any changes in
        /// row height.
        /// </summary>
        private void TmpDGVStartupItemDetails_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            int IconSize = 50;
            int IconHeight = 50;
            int TotalRowHeight = 2;
            try
            {
                // A RowIndex of -1 is a header cell, which is skipped entirely.
                if (e.RowIndex != -1)
                {
                    // Only the value column of the Infected row is drawn by hand. The check
                    // compares row objects rather than indices.
                    if (e.ColumnIndex == Convert.ToInt32(1) && TmpDGVStartupItemDetails.Rows[e.RowIndex] == TmpDGVStartupItemDetails.Rows[Convert.ToInt32(eStartupitemDetailsRow.Infected)])
                    {
                        
                        // Paints every part except the content foreground, so the default text is
                        // suppressed and replaced by the icon and the text drawn below.
                        e.Paint(e.CellBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentBackground | DataGridViewPaintParts.ErrorIcon | DataGridViewPaintParts.Focus | DataGridViewPaintParts.SelectionBackground);
                        if (TmpDGVStartupItemDetails.Rows[e.RowIndex].Cells["Column2"].Tag != null)
                        {
                            // When Icon found
                            Icon icon = new Icon((Icon)(TmpDGVStartupItemDetails.Rows[e.RowIndex].Cells["Column2"].Tag), IconSize, IconHeight);
                            // The Icon constructor picks the image closest to 50x50. Its real size
                            // then replaces the requested one, so the icon is centred and the text
                            // offset follows its width. Example: a 45 px cell with a 32 px icon
                            // gives a top of Y + 22 - 16 = Y + 6.
                            IconSize = icon.Width;
                            IconHeight = icon.Height;
                            e.Graphics.DrawIconUnstretched(icon, new Rectangle(e.CellBounds.X + 5, e.CellBounds.Y + e.CellBounds.Height / 2 - IconHeight / 2, IconSize, IconHeight));
                            icon.Dispose();
                            icon = null;
                        }

                        StringFormat strFormat = new StringFormat();
                        strFormat.Alignment = StringAlignment.Near;
                        strFormat.FormatFlags = StringFormatFlags.NoWrap;
                        strFormat.LineAlignment = StringAlignment.Center;
                        strFormat.Trimming = StringTrimming.Character;
                        Color TextColor = Color.Empty;
                        if (TmpDGVStartupItemDetails.Rows[e.RowIndex].Selected)
                        {
                            TextColor = e.CellStyle.SelectionForeColor;
                        }
                        else
                        {
                            TextColor = e.CellStyle.ForeColor;
                        }
                        // The text starts IconSize + 10 px from the cell's left edge on a single
                        // trimmed line. When the Tag is null, IconSize is still 50, so the text
                        // starts 60 px in.
                        e.Graphics.DrawString(Convert.ToString(e.Value), e.CellStyle.Font, new SolidBrush(TextColor), new RectangleF(e.CellBounds.X + IconSize + 10, e.CellBounds.Y, e.CellBounds.Width - IconSize - 10, e.CellBounds.Height), strFormat);
                        e.Handled = true;
                        strFormat = null;
                    }
                    // The sum starts at 2 and adds the four base rows. With 45 px rows that gives
                    // 182, or 227 once the infection row is added.
                    TotalRowHeight += TmpDGVStartupItemDetails.Rows[Convert.ToInt32(eStartupitemDetailsRow.Publisher)].Height + TmpDGVStartupItemDetails.Rows[Convert.ToInt32(eStartupitemDetailsRow.Command)].Height
                        + TmpDGVStartupItemDetails.Rows[Convert.ToInt32(eStartupitemDetailsRow.Status)].Height + TmpDGVStartupItemDetails.Rows[Convert.ToInt32(eStartupitemDetailsRow.Infected)].Height;
                    // A RowCount above the base count means the MalwareName row exists, so its
                    // height is added as well.
                    if (TmpDGVStartupItemDetails.RowCount > this._rowcount)
                    {
                        TotalRowHeight += TmpDGVStartupItemDetails.Rows[Convert.ToInt32(eStartupitemDetailsRow.MalwareName)].Height;
                    }
                    // The grid is only ever shrunk, e.g. from 230 to 227. Rows that grow taller
                    // than the grid do not enlarge it.
                    if (TotalRowHeight < TmpDGVStartupItemDetails.Height)
                    {
                        TmpDGVStartupItemDetails.Height = TotalRowHeight;
                    }
                    // Keeps the message 10 px below the last row, e.g. 111 + 182 + 10 = 303.
                    _lblPathInvlaid.Location = new Point(_lblPathInvlaid.Location.X, TmpDGVStartupItemDetails.Location.Y + TotalRowHeight + 10);
                }
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile("TmpDGVStartupItemDetails_CellPainting frmStartupViewDetails : " + ex.Message);
            }
        }

        private void panelTop_Paint(object sender, PaintEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile("panelTop_Paint FrmInstallScreenshot : " + ex.Message);
            }
        }
        /// <summary>
        /// Disposes the designer's component container, when there is one, before the base form
        /// disposes its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
