/*
 * Shows the machine's startup entries in a grid and lets the user enable, disable, remove, add and
 * inspect them, with a malware check for each entry. DisplayStatupInfo starts a background worker.
 * Its DoWork clears the grid and calls RetrieveStartupItems, which reads entries from
 * cStartupManager, sorts them by name, scans their files in ScanStartUpItems and drops the
 * product's own entry. RunWorkerCompleted then writes the shared m_oStartupInfo list into fixed
 * grid columns. Click handlers rebuild a STARTUP_PROGRAM from a row's hidden cells, call
 * cStartupManager and reload the grid. GenerateStartupManagerLogXML merges the list into an XML
 * log file and returns the new entries as XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using System.IO;
using ASP.UserControls;
using ScanEngine.StartupManager;
using ScanEngine.Core;
using ScanEngine;
using ScanEngine.Utils;
using System.Xml.Linq;
using System.ComponentModel;

namespace ASP.UserControls
{
    public partial class ucStartupManager : UserControl
    {
        #region Private Member Variables

        /// <summary>
        /// Logging helper: every catch block in the control writes its message through it. It also
        /// supplies the log folder path and file MD5 values for the XML log.
        /// </summary>
        private CUtils m_oUtility;
        /// <summary>
        /// Add-program dialog, created once in InitControl and reused for each Add New click. Its
        /// AddedItemName is read after it closes.
        /// </summary>
        private frmAddStartupProgram m_oAddStartupProgram;
        /// <summary>
        /// Entries currently shown, in grid row order. RetrieveStartupItems fills it on the worker
        /// thread, and RunWorkerCompleted and the Info click read it. GenerateStartupManagerLogXML
        /// sets it to null at its end, so the next log run reloads it.
        /// </summary>
        private List<cSMGlobal.STARTUP_PROGRAM> m_oStartupInfo;
        /// <summary>
        /// Name of the entry to select after the next reload. RunWorkerCompleted compares it to
        /// each item, ignoring case, and selects the matching row, or row 0 when none matches.
        /// </summary>
        private string m_ItemToremove;

        /// <summary>
        /// Holds the longest of the six localized strings picked in _OnfrmLoad. It is passed to
        /// frmStartupViewDetails along with the selected entry.
        /// </summary>
        private string m_AbsolutePath;

        /// <summary>
        /// Entry count shown in lblStartupStatus and lblStartupCount. Each reload sets it from the
        /// list, and _OnStartupStop decrements it so the labels stay right without a reload.
        /// </summary>
        private int m_StartupCount;
        #endregion

        /// <summary>
        /// Grid column positions used by _OnColumnPainting (ItemName, Infected) and
        /// _OnCellMouseMove (Info). Other handlers index cells with literal numbers that follow the
        /// column order built in InitDisplayWindow.
        /// </summary>
        public enum eStartupListCol
        {
            ItemName,
            Info,
            Publisher,
            StartupImpact,
            Plateform,
            Command,
            Infected,
            Status,
            SchedulePath,
            Location,
            Wow6432Node,
            RestoredPath,
            RegistryHive,
            InvalidPath
        }

        #region Constructor
        /// <summary>
        /// The utility object must exist before any other member runs, since every catch block logs
        /// through it. The grid columns are built in InitControl, not here.
        /// </summary>
        public ucStartupManager()
        {
            InitializeComponent();
            m_oUtility = new CUtils();
            m_ItemToremove = string.Empty;
            m_AbsolutePath = String.Empty;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Must be called once before the control is used. It localizes the labels, builds the
        /// fourteen grid columns and creates the add-program dialog that _OnAddNewStartupClick
        /// shows. A failure in any step is logged and the later steps are skipped.
        /// </summary>
        public void InitControl()
        {
            try
            {
                LoadStrings();
                InitDisplayWindow();

                m_oAddStartupProgram = new frmAddStartupProgram();
                m_oAddStartupProgram.InitControl();
            }
            catch (Exception ex)
            {
                m_oUtility.WriteToFile("ucStartupManager:InitControl()\t" + ex.Message);
            }
        }
        #endregion
        #region Private Methods

        /// <summary>
        /// Applies localized text, adjusts the layout for some languages, and places the breadcrumb
        /// from the measured label widths.
        /// </summary>
        private void LoadStrings()
        {
            try
            {
                frmMain.ResetFontSizeForTabControl(ref lblDescription);
                frmMain.ResetFontSizeForTabControl(ref lblRecheckInfected);
                lblSettings.Text = cResourceManager.LoadString("alStartupProgramHeading");
                lblStartupHeading.Text = cResourceManager.LoadString("alStartupHeading");
                lblRecheckInfected.Text = cResourceManager.LoadString("alRecheckInfected");
                lblDescription.Text = cResourceManager.LoadString("alStartupDescription");

                btnAddNew.Text = cResourceManager.LoadString("alStartManualAdd");
                btnRemove.Text = cResourceManager.LoadString("alStartwithoutOpti");
                btnRescan.Text = cResourceManager.LoadString("alRescan");

                // Languages other than Japanese get a wider description label, 600 by 49, in place
                // of the designer's 399 by 49.
                if (cGlobal.oScanSettings.CurrentLangSettings.NameAbbv.ToLower() != "ja_jp")
                    this.lblDescription.Size = new System.Drawing.Size(600, 49);

                // French and Italian move the recheck label from the designer's X of 737 to 700.
                if (cGlobal.oScanSettings.CurrentLangSettings.NameAbbv.ToLower() == "fr_fr" || cGlobal.oScanSettings.CurrentLangSettings.NameAbbv.ToLower() == "it_it")
                    this.lblRecheckInfected.Location = new System.Drawing.Point(700, 77);


                // The arrow and heading follow the settings label's current width, so they track
                // the translated text. With the designer widths of 106 and 22, the arrow lands at
                // X 121 and the heading at X 143.
                lblBreadcrumbArrow.Location = new System.Drawing.Point(lblSettings.Width + 15, 20);
                lblStartupHeading.Location = new System.Drawing.Point(lblSettings.Width + lblBreadcrumbArrow.Width + 15, 20);
            }
            catch (Exception ex)
            {
                m_oUtility.WriteToFile("ucStartupManager:LoadStrings()\t" + ex.Message);
            }
        }
        /// <summary>
        /// Configuring DataGrid
        /// </summary>
        private void InitDisplayWindow()
        {
            // Builds the columns in a fixed order, because cells are later addressed by index. The
            // order is: 0 name, 1 info image, 2 publisher, 3 and 4 hidden, 5 command, 6 infection,
            // 7 status button, and 8 to 13 hidden. Cells 8 to 13 receive the schedule path,
            // schedule location, Wow6432Node, restored path, registry hive and invalid-path
            // values. Inserting or reordering a column shifts every later index used elsewhere in
            // the control.
            try
            {
                //Clear All Columns
                dgvStartupItems.Columns.Clear();
               // Stop dataGridView user selection
                dgvStartupItems.MultiSelect = false;

                //Define first column
                DataGridViewTextBoxColumn itemName = new DataGridViewTextBoxColumn();
                // Left padding of 40 leaves room for the program icon that _OnColumnPainting draws
                // 15 pixels into the cell.
                itemName.HeaderText = cResourceManager.LoadString("alProgHeading");
                itemName.Name = itemName.DataPropertyName = "ProgramName";
                itemName.CellTemplate.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
                itemName.CellTemplate.Style.Padding = new Padding(40, 0, 0, 0);
                itemName.CellTemplate.Style.ForeColor = System.Drawing.Color.White;
                this.dgvStartupItems.Columns.Add(itemName);
                itemName = null;

                //define Info button column
                DataGridViewImageColumn buttonColumn = new DataGridViewImageColumn();
                buttonColumn.HeaderText = cResourceManager.LoadString("alInfo");
                buttonColumn.Name = buttonColumn.DataPropertyName = "Info";
                buttonColumn.Image = ASP.Properties.Resources.info;
                buttonColumn.Visible = true;
                this.dgvStartupItems.Columns.Add(buttonColumn);
                // The info column width is the measured header text plus 30 pixels: a header 42.6
                // pixels wide rounds to 43 and gives 73. The column is fixed so the grid's Fill
                // mode does not stretch it.
                SizeF length = this.CreateGraphics().MeasureString(cResourceManager.LoadString("alInfo"), this.dgvStartupItems.ColumnHeadersDefaultCellStyle.Font);
                this.dgvStartupItems.Columns[1].Width = Convert.ToInt32(length.Width) + 30;
                this.dgvStartupItems.Columns[1].Resizable = DataGridViewTriState.False;
                this.dgvStartupItems.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                buttonColumn = null;

                //Define 2nd column
                DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
                column.HeaderText = cResourceManager.LoadString("alPublisher");
                column.Name = column.DataPropertyName = "Publisher";
                this.dgvStartupItems.Columns.Add(column);
                column = null;

                //Define 3rd column
                DataGridViewTextBoxColumn column1 = new DataGridViewTextBoxColumn();
                column1.HeaderText = "HIDDEN STARTUP TYPE";
                column1.Name = column1.DataPropertyName = "Location";
                column1.Visible = false;
                this.dgvStartupItems.Columns.Add(column1);
                column1 = null;

                //Define 4th column
                DataGridViewTextBoxColumn column2 = new DataGridViewTextBoxColumn();
                column2.HeaderText = "HIDDEN STARTUP TYPE";
                column2.Name = column2.DataPropertyName = "HTV";
                column2.Visible = false;
                this.dgvStartupItems.Columns.Add(column2);
                column2 = null;

                //Define 5th column
                DataGridViewTextBoxColumn column4 = new DataGridViewTextBoxColumn();
                column4.HeaderText = cResourceManager.LoadString("alCmd");
                column4.Name = column4.DataPropertyName = "Command";
                column4.Visible = false;
                this.dgvStartupItems.Columns.Add(column4);
                column4 = null;
                //Define 6th column
                DataGridViewTextBoxColumn column5 = new DataGridViewTextBoxColumn();
                column5.HeaderText = cResourceManager.LoadString("alInfected");
                column5.Name = column5.DataPropertyName = "Infected";
                this.dgvStartupItems.Columns.Add(column5);
                // Index 6 is the infection column. It gets a fixed 180-pixel width outside the
                // grid's Fill sizing.
                this.dgvStartupItems.Columns[6].Resizable = DataGridViewTriState.False;
                this.dgvStartupItems.Columns[6].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                this.dgvStartupItems.Columns[6].Width = 180;
                this.dgvStartupItems.Columns[6].SortMode = DataGridViewColumnSortMode.Automatic;
                column5 = null;
                //Define 7th column
                DataGridViewStartupButtonColumn column6 = new DataGridViewStartupButtonColumn();
                // Column 7 is the custom button column. Its cells carry the Enabled, ButtonState
                // and hit-box values that the mouse handlers read. It has no DataPropertyName
                // because RunWorkerCompleted sets its values directly.
                column6.HeaderText = cResourceManager.LoadString("alStartupStatus");
                column6.Name = "Status";
                column6.CellTemplate.Style.Font = new System.Drawing.Font("Microsoft Sans Serif", (float)(11), System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
                column6.CellTemplate.Style.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
                this.dgvStartupItems.Columns.Add(column6);
                this.dgvStartupItems.Columns[7].Resizable = DataGridViewTriState.False;
                this.dgvStartupItems.Columns[7].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                this.dgvStartupItems.Columns[7].Width = 105;
                this.dgvStartupItems.Columns[7].SortMode = DataGridViewColumnSortMode.Automatic;
                column6 = null;

                //define column 8
                DataGridViewTextBoxColumn column7 = new DataGridViewTextBoxColumn();
                column7.HeaderText = "HIDDEN LNK PATH";
                column7.Name = column7.DataPropertyName = "lnkPath";
                column7.Visible = false;
                this.dgvStartupItems.Columns.Add(column7);
                column7 = null;

                //define column 9
                DataGridViewTextBoxColumn column12 = new DataGridViewTextBoxColumn();
                column12.HeaderText = "HIDDEN SCHEDULE LOCATION";
                column12.Name = column12.DataPropertyName = "ScheduleLocation";
                column12.Visible = false;
                this.dgvStartupItems.Columns.Add(column12);
                column12 = null;

                //define column 10
                DataGridViewTextBoxColumn column8 = new DataGridViewTextBoxColumn();
                column8.HeaderText = "HIDDEN WOW6432Node";
                column8.Name = column8.DataPropertyName = "Wow6432Node";
                column8.Visible = false;
                this.dgvStartupItems.Columns.Add(column8);
                column8 = null;
                DataGridViewTextBoxColumn column9 = new DataGridViewTextBoxColumn();
                column9.HeaderText = "HIDDEN RESTORED PATH";
                column9.Name = column9.DataPropertyName = "RestoredPath";
                column9.Visible = false;
                this.dgvStartupItems.Columns.Add(column9);
                column9 = null;
                DataGridViewTextBoxColumn column10 = new DataGridViewTextBoxColumn();
                column10.HeaderText = "HIDDEN REGISTRY HIVE";
                column10.Name = column10.DataPropertyName = "RegistryHive";
                column10.Visible = false;
                this.dgvStartupItems.Columns.Add(column10);
                column10 = null;
                DataGridViewTextBoxColumn column11 = new DataGridViewTextBoxColumn();
                column11.HeaderText = "HIDDEN INVALID PATH";
                column11.Name = column11.DataPropertyName = "InvalidPath";
                column11.Visible = false;
                this.dgvStartupItems.Columns.Add(column11);
                column11 = null;

                // The header font is 14 pixels for Japanese and 13 pixels otherwise, replacing the
                // designer's 12-pixel header font.
                if (cGlobal.oScanSettings.CurrentLangSettings.NameAbbv.ToLower() != "ja_jp")
                    dgvStartupItems.ColumnHeadersDefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", (float)(13), System.Drawing.GraphicsUnit.Pixel);
                else
                    dgvStartupItems.ColumnHeadersDefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", (float)(14), System.Drawing.GraphicsUnit.Pixel);

                // Leaves the grid empty until the first DisplayStatupInfo call fills it.
                dgvStartupItems.Rows.Clear();
            }
            catch (Exception ex)
            {
                m_oUtility.WriteToFile(" ucStartupManager:InitDisplayWindow() : " + ex.Message);
            }
        }

        /// <summary>
        /// Runs on the control's Load event. It stores the longest of the listed localized strings
        /// in m_AbsolutePath for the details dialog.
        /// </summary>
        private void _OnfrmLoad(object sender, EventArgs e)
        {
            try
            {
                List<string> lstStrings = new List<string>(new string[] {
                    cResourceManager.LoadString("alStartupHeading"),cResourceManager.LoadString("alStartupDescription"),
                    cResourceManager.LoadString("alRecheckInfected"),
                    cResourceManager.LoadString("alStartManualAdd"),
                    cResourceManager.LoadString("alStartwithoutOpti"),
                    cResourceManager.LoadString("alRescan")});

                m_AbsolutePath = GetLongestLengthString(lstStrings);
            }
            catch (Exception ex)
            {
                m_oUtility.WriteToFile("ucStartupManager::_OnLoad(): " + ex.Message);
            }
        }

        /// <summary>
        /// Starts the background reload. A call made while a reload is still running is ignored
        /// rather than queued, so the grid shows only the running load's result.
        /// </summary>
        public void DisplayStatupInfo()
        {
            if (!bgwStartupLoader.IsBusy)
                bgwStartupLoader.RunWorkerAsync();
        }

        /// <summary>
        /// Sets each entry's IsInfected by scanning its file with the scan engine. Nothing runs
        /// unless DATABASE_VERSION is positive, so the statuses stay as cStartupManager returned
        /// them. Entries with InvalidPath set are neither reset nor scanned. When
        /// bShowProgressBarUI is true the parent must be a frmMain; it shows a progress window that
        /// the finally block closes.
        /// </summary>
        public void ScanStartUpItems(ref List<cSMGlobal.STARTUP_PROGRAM> oStartUpItems, bool bShowProgressBarUI)
        {
            frmMain oMainUI = null;
            try
            {
                if (ScanEngine.cGlobal.DATABASE_VERSION > 0)
                {
                    if (bShowProgressBarUI)
                    {
                        oMainUI = (frmMain)this.Parent;
                        oMainUI.Progress_Show(cResourceManager.LoadString("alLoadSOption"));
                    }

                    // The engine's prerequisites, spyware details and file-system database are
                    // loaded in this order before any ScanFile call.
                    ScanEngine.Core.cScanEngine oScan = new ScanEngine.Core.cScanEngine();
                    oScan.LoadPrerequisites();
                    oScan.InitializeSpywareDetails();
                    oScan.InitializeFileSystemDB();
                    for (int j = 0; j < oStartUpItems.Count; j++)
                    {
                        if(oStartUpItems[j].InvalidPath==false)
                        {
                            // Each scanned entry starts as Clean and becomes Infected only if a
                            // result below matches its path.
                            oStartUpItems[j].IsInfected = cSMGlobal.eScanStatus.Clean;
                            //Full area scan for the suspicious items
                            oScan.ScanFile(new FileInfo(oStartUpItems[j].FilePath), string.Empty, false);
                        }
                    }

                    // LoadResults must run before DFinalResultList is read. Each key is an
                    // infection name, and each found item's Value_1 is compared to the entries'
                    // file paths, ignoring case.
                    oScan.LoadResults();
                    foreach (KeyValuePair<string, List<ScanEngine.Core.cFoundItems>> oResultItem in oScan.DFinalResultList)
                    {
                        foreach (ScanEngine.Core.cFoundItems oFoundItem in oResultItem.Value)
                        {
                            foreach (cSMGlobal.STARTUP_PROGRAM item in oStartUpItems.Where(_x => _x.FilePath.ToLower() == oFoundItem.Value_1.ToLower()).ToList())
                            {
                                // FindIndex returns the first entry with the same path, schedule
                                // location and schedule path. Two entries with one file but
                                // different schedule paths are both marked. Entries that share all
                                // three values mark only the first.
                                int nItemIndex = oStartUpItems.FindIndex(x => x.FilePath.ToLower() == item.FilePath.ToLower() &&
                                    x.ScheduleLocation == item.ScheduleLocation && x.SchedulePath == item.SchedulePath);

                                if (nItemIndex > -1)
                                {
                                    oStartUpItems[nItemIndex].IsInfected = cSMGlobal.eScanStatus.Infected;
                                    // The result key becomes the infection name that is later
                                    // written to the XML log.
                                    oStartUpItems[nItemIndex].InfectionName = oResultItem.Key;
                                }
                            }

                        }
                    }

                    // Releases the engine's file arrays once the results have been copied into the
                    // entries.
                    oScan.DisposeFileArrays();
                    oScan = null;
                }
            }
            catch (Exception ex)
            {
                m_oUtility.WriteToFile("ucStartupManager::ScanStartUpItems(): " + ex.Message);
            }
            finally
            {
                if (oMainUI != null)
                    oMainUI.Progress_Close();
            }
        }

        /// <summary>
        /// Handles the remove button. It rebuilds the selected row as a STARTUP_PROGRAM from its
        /// visible and hidden cells and asks for confirmation. On success it removes the row and
        /// lowers the count in place, without a reload. With no selected cell, SelectedCells[0]
        /// throws and the exception is only logged.
        /// </summary>
        private void _OnStartupStop(object sender, System.EventArgs e)
        {
            cStartupManager oStartupManager = new cStartupManager();
            cSMGlobal.STARTUP_PROGRAM oStartupItem = new cSMGlobal.STARTUP_PROGRAM();
            try
            {
                int selectedRowIndex = dgvStartupItems.SelectedCells[0].RowIndex;
                oStartupItem.Item = Convert.ToString(dgvStartupItems.Rows[selectedRowIndex].Cells[0].Value);
                oStartupItem.Publisher = Convert.ToString(dgvStartupItems.Rows[selectedRowIndex].Cells[2].Value);
                oStartupItem.Command = Convert.ToString(dgvStartupItems.Rows[selectedRowIndex].Cells[5].Value);
                // Cell 9 holds the schedule location as an enum value and cell 8 the schedule
                // path, matching how RunWorkerCompleted stores them. The boolean and hive cells
                // hold strings that are converted back here.
                oStartupItem.ScheduleLocation = (cSMGlobal.eScheduleLocation)Convert.ToInt32(dgvStartupItems.Rows[selectedRowIndex].Cells[9].Value);
                oStartupItem.SchedulePath = Convert.ToString(dgvStartupItems.Rows[selectedRowIndex].Cells[8].Value);
                oStartupItem.Wow6432Node = Convert.ToBoolean(dgvStartupItems.Rows[selectedRowIndex].Cells[10].Value);
                oStartupItem.RestoredPath = Convert.ToString(dgvStartupItems.Rows[selectedRowIndex].Cells[11].Value);
                oStartupItem.RegistryHive= Convert.ToInt32(dgvStartupItems.Rows[selectedRowIndex].Cells[12].Value);
                oStartupItem.InvalidPath = Convert.ToBoolean(dgvStartupItems.Rows[selectedRowIndex].Cells[13].Value);

                if (DialogResult.Yes == cMessageBox.Show((frmMain)this.Parent,
                   cResourceManager.LoadString("alRemoveItemContinue"), cSMGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.YesNo, cMessageBox.CMIcon.Question))
                {
                    //Here Load all The items and remove the Perticular key, and save the file
                    if (((DataGridViewStartupButtonCell)dgvStartupItems.Rows[selectedRowIndex].Cells[7]).Enabled == true)
                        oStartupItem.Status = cSMGlobal.eCurrentStatus.Enabled;
                    else
                        oStartupItem.Status = cSMGlobal.eCurrentStatus.Disabled;

                    // The status passed to RemoveItem was taken just above from the status cell's
                    // Enabled flag, which RunWorkerCompleted set from the entry's status.
                    if (oStartupManager.RemoveItem(oStartupItem))
                    {
                        dgvStartupItems.Rows.Remove(dgvStartupItems.Rows[selectedRowIndex]);
                        // Keeps m_StartupCount in step with the grid: with 12 entries, one removal
                        // shows 11 in both labels.
                        m_StartupCount--;
                        lblStartupStatus.Text = string.Format(cResourceManager.LoadString("alCurrentStartup"), m_StartupCount.ToString());
                        lblStartupCount.Text = m_StartupCount.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                m_oUtility.WriteToFile("ucStartupManager::_OnStartupStop(): " + ex.Message);
            }
            oStartupItem = null;
            oStartupManager = null;
        }

        /// <summary>
        /// Custom-paints the name and infection cells of data rows. It paints the default
        /// background, border and selection parts, draws an icon and the text itself, and sets
        /// Handled so the grid skips its own content drawing. Header cells (RowIndex -1) and all
        /// other columns are left to the grid.
        /// </summary>
        private void _OnColumnPainting(Object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Default icon sizes. The name branch replaces the first pair with the drawn icon's
            // size, while the infection branch requests a 20 by 18 icon.
            int iconWidth = 20;
            int iconHeight = 20;
            int iconWidth1 = 18;
            int iconHeight1 = 18;
            try
            {
                //Paint this row regulary so that colors don't look distorted
                if (e.RowIndex != -1)                    
                {
                    if (e.ColumnIndex == Convert.ToInt32(eStartupListCol.ItemName))
                    {
                        // Paint the background of the cell Sms_Scan_Icon_default.ico.
                        e.Paint(e.CellBounds, (DataGridViewPaintParts.Background
                            | DataGridViewPaintParts.Border
                            | DataGridViewPaintParts.ContentBackground
                            | DataGridViewPaintParts.ErrorIcon
                            | DataGridViewPaintParts.Focus
                            | DataGridViewPaintParts.SelectionBackground));

                        // Cell 8's Tag holds the program icon set by RunWorkerCompleted. A clone
                        // is drawn and then disposed so the stored icon is left intact. Entries
                        // with no icon get the default resource icon.
                        if (dgvStartupItems.Rows[e.RowIndex].Cells[8].Tag != null)
                        {
                            Icon traceIcon = (Icon)((Icon)dgvStartupItems.Rows[e.RowIndex].Cells[8].Tag).Clone();
                            iconWidth = traceIcon.Width;
                            iconHeight = traceIcon.Height;
                            // The icon is centred vertically: in a 58-pixel row, a 20-pixel icon
                            // starts 29 - 10 = 19 pixels below the cell top.
                            e.Graphics.DrawIconUnstretched(traceIcon, new Rectangle(e.CellBounds.X + 15, e.CellBounds.Y + (e.CellBounds.Height / 2) - (iconHeight / 2), iconWidth, iconHeight));
                            traceIcon.Dispose();
                            traceIcon = null;

                        }
                        else
                        {
                            Icon traceIcon = global::ASP.Properties.Resources._default;
                            iconWidth = traceIcon.Width;
                            iconHeight = traceIcon.Height;
                            e.Graphics.DrawIconUnstretched(traceIcon, new Rectangle(e.CellBounds.X + 15, e.CellBounds.Y + (e.CellBounds.Height / 2) - (iconHeight / 2), iconWidth, iconHeight));
                            traceIcon.Dispose();
                            traceIcon = null;
                        }

                        StringFormat s = new StringFormat();
                        s.Alignment = StringAlignment.Near;
                        s.FormatFlags = StringFormatFlags.NoWrap;
                        s.LineAlignment = StringAlignment.Center;
                        // Text stays on one line and is cut with an ellipsis when the entry name
                        // is wider than the space right of the icon.
                        s.Trimming = StringTrimming.EllipsisCharacter;

                        Color color = Color.Empty;
                        if (this.dgvStartupItems.Rows[e.RowIndex].Selected)
                            color = e.CellStyle.SelectionForeColor;
                        else
                            color = e.CellStyle.ForeColor;

                        // Text begins 20 pixels past the icon width. A 32-pixel icon in a cell at
                        // X 0 that is 300 wide gives text from X 52 with a width of 258.
                        e.Graphics.DrawString(Convert.ToString(e.Value), e.CellStyle.Font, new SolidBrush(color), new 
                            Rectangle(e.CellBounds.X + iconWidth + 20, e.CellBounds.Y, e.CellBounds.Width - iconWidth - 10, e.CellBounds.Height), s);

                        e.Handled = true;
                        s = null;
                    }
                    else if (e.ColumnIndex == Convert.ToInt32(eStartupListCol.Infected))
                    {
                        // Paint the background of the cell Sms_Scan_Icon_default.ico.

                        e.Paint(e.CellBounds, (DataGridViewPaintParts.Background
                            | DataGridViewPaintParts.Border
                            | DataGridViewPaintParts.ContentBackground
                            | DataGridViewPaintParts.ErrorIcon
                            | DataGridViewPaintParts.Focus
                            | DataGridViewPaintParts.SelectionBackground));

                        if (dgvStartupItems.Rows[e.RowIndex].Cells[6].Tag != null)
                        {
                            // Cell 6's Tag holds the status icon chosen in RunWorkerCompleted. The
                            // Icon constructor asks for the 20 by 18 size, and the result is drawn
                            // 5 pixels into the cell.
                            Icon traceIcon = new Icon((Icon)dgvStartupItems.Rows[e.RowIndex].Cells[6].Tag, iconWidth, iconHeight1);
                            iconWidth1 = traceIcon.Width;
                            iconHeight1 = traceIcon.Height;
                            e.Graphics.DrawIconUnstretched(traceIcon, new Rectangle(e.CellBounds.X + 5, e.CellBounds.Y + (e.CellBounds.Height / 2) - (iconHeight1 / 2), iconWidth1, iconHeight1));
                            traceIcon.Dispose();
                            traceIcon = null;
                        }
                        StringFormat s = new StringFormat();
                        s.Alignment = StringAlignment.Near;
                        s.FormatFlags = StringFormatFlags.NoWrap;
                        s.LineAlignment = StringAlignment.Center;
                        s.Trimming = StringTrimming.Character;

                        Color color = Color.Empty;
                        if (this.dgvStartupItems.Rows[e.RowIndex].Selected)
                            color = e.CellStyle.SelectionForeColor;
                        else
                            color = e.CellStyle.ForeColor;

                        // iconWidth is still 20 in this branch, so the status text always starts
                        // 30 pixels into the cell, whatever the icon's real width.
                        e.Graphics.DrawString(Convert.ToString(e.Value), e.CellStyle.Font, new SolidBrush(color), new 
                            Rectangle(e.CellBounds.X + iconWidth + 10, e.CellBounds.Y, e.CellBounds.Width - iconWidth - 10, e.CellBounds.Height), s);

                        e.Handled = true;
                        s = null;
                    }
                }
            }
            catch (Exception ex)
            {
                m_oUtility.WriteToFile("ucStartupManager:_OnColumnPainting() " + ex.Message);
            }
        }

        /// <summary>
        /// Handles left clicks on the status button. Only a click inside the button's XPos, YPos,
        /// Width and Height box counts, using coordinates relative to the cell. A disabled entry is
        /// offered for enabling and an enabled one for disabling. After a confirmed enable or
        /// disable the grid reloads, and m_ItemToremove makes the reload reselect that entry.
        /// </summary>
        private void _OnColumnClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            DataGridViewStartupButtonCell oButtonCell = null;
            cStartupManager oStartupManager = null;
            m_ItemToremove = string.Empty;
            bool IsDisplayProgressControl = false;
            try
            {
                if ((e.Button == MouseButtons.Left) && (e.RowIndex > -1) && (e.ColumnIndex > -1) &&
                     (dgvStartupItems.Columns[e.ColumnIndex].GetType().Equals(typeof(DataGridViewStartupButtonColumn))))
                {
                    oButtonCell = (DataGridViewStartupButtonCell)dgvStartupItems.Rows[e.RowIndex].Cells[e.ColumnIndex];
                    if ((e.Location.X >= oButtonCell.XPos) && (e.Location.X <= oButtonCell.XPos + oButtonCell.Width) &&
                                                    (e.Location.Y >= oButtonCell.YPos) && (e.Location.Y <= oButtonCell.YPos + oButtonCell.Height))
                    {
                        oStartupManager = new cStartupManager();
                        cSMGlobal.STARTUP_PROGRAM oStartupItem = new cSMGlobal.STARTUP_PROGRAM();
                        oStartupItem.Item = Convert.ToString(dgvStartupItems.Rows[e.RowIndex].Cells[0].Value);
                        oStartupItem.Publisher = Convert.ToString(dgvStartupItems.Rows[e.RowIndex].Cells[2].Value);
                        oStartupItem.Command = Convert.ToString(dgvStartupItems.Rows[e.RowIndex].Cells[5].Value);
                        oStartupItem.ScheduleLocation = (cSMGlobal.eScheduleLocation)Convert.ToInt32(dgvStartupItems.Rows[e.RowIndex].Cells[9].Value);
                        oStartupItem.SchedulePath = Convert.ToString(dgvStartupItems.Rows[e.RowIndex].Cells[8].Value);
                        oStartupItem.Wow6432Node = Convert.ToBoolean(dgvStartupItems.Rows[e.RowIndex].Cells[10].Value);
                        oStartupItem.RestoredPath = Convert.ToString(dgvStartupItems.Rows[e.RowIndex].Cells[11].Value);
                        oStartupItem.RegistryHive = Convert.ToInt32(dgvStartupItems.Rows[e.RowIndex].Cells[12].Value);
                        oStartupItem.InvalidPath = Convert.ToBoolean(dgvStartupItems.Rows[e.RowIndex].Cells[13].Value);
                        // The button's Enabled flag mirrors the entry's status: false means the
                        // entry is currently disabled, so this click enables it.
                        if (oButtonCell.Enabled == false)
                        {
                            if (DialogResult.Yes == cMessageBox.Show((frmMain)this.Parent,
                           cResourceManager.LoadString("alEnableAppcmt"), cSMGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.YesNo, cMessageBox.CMIcon.Question))
                            {
                                // Status records the state before the change; EnableItem receives
                                // it along with the row's fields.
                                oStartupItem.Status = cSMGlobal.eCurrentStatus.Disabled;
                                //enable the item
                                cSMGlobal.eResult result = oStartupManager.EnableItem(oStartupItem);
                                // FAIL and ITEMEXISTS only show a message. A confirmed request
                                // still triggers a reload through IsDisplayProgressControl,
                                // whatever the result.
                                if (result == cSMGlobal.eResult.FAIL)
                                    cMessageBox.Show((frmMain)this.Parent, cResourceManager.LoadString("alSomethingwrongEnablestartup"),
                                        cSMGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
                                else if (result == cSMGlobal.eResult.ITEMEXISTS)
                                    cMessageBox.Show((frmMain)this.Parent, cResourceManager.LoadString("alItemExits"),
                                        cSMGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
                                else if (result == cSMGlobal.eResult.SUCCESS)
                                {
                                    this.m_ItemToremove = oStartupItem.Item;
                                    // Toggling the entry named STARTUP_NAME or STARTUP_NAME_CHKSTARTUP also
                                    // updates the AutoLaunch setting, so the setting stays in step
                                    // with the entry.
                                    if ((oStartupItem.Item.ToLower() == ScanEngine.cGlobal.STARTUP_NAME.ToLower()) ||
                                        (oStartupItem.Item.ToLower() == ScanEngine.cGlobal.STARTUP_NAME_CHKSTARTUP.ToLower()))
                                    {
                                        SetSelfStartup(true);
                                    }
                                }
                                IsDisplayProgressControl = true;
                            }
                        }
                        else
                        {
                            if (DialogResult.Yes == cMessageBox.Show((frmMain)this.Parent,
                           cResourceManager.LoadString("alConfirmDisable"), cSMGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.YesNo, cMessageBox.CMIcon.Question))
                            {
                                // The disable path records Enabled as the current state. Entries
                                // with a valid path go to DisableItem, while an entry marked
                                // InvalidPath is offered for removal instead.
                                oStartupItem.Status = cSMGlobal.eCurrentStatus.Enabled;
                                //disable the item
                                if(oStartupItem.InvalidPath==false)
                                {
                                    // DisableItem may raise ItemRunning, and _OnItemRunning then
                                    // asks the user and can set the cancel flag. The handler is
                                    // attached only to this one-off manager instance.
                                    oStartupManager.ItemRunning += new cStartupManager.delItemRunning(_OnItemRunning);
                                    cSMGlobal.eResult result1 = oStartupManager.DisableItem(oStartupItem);
                                    if (result1 == cSMGlobal.eResult.FAIL)
                                        cMessageBox.Show((frmMain)this.Parent, cResourceManager.LoadString("alSomethingwrongEnablestartup"),
                                            cSMGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
                                    else if (result1 == cSMGlobal.eResult.ITEMEXISTS)
                                        cMessageBox.Show((frmMain)this.Parent, cResourceManager.LoadString("alItemExits"),
                                            cSMGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
                                    else if (result1 == cSMGlobal.eResult.SUCCESS)
                                    {
                                        this.m_ItemToremove = oStartupItem.Item;
                                        if ((oStartupItem.Item.ToLower() == ScanEngine.cGlobal.STARTUP_NAME.ToLower()) ||
                                            (oStartupItem.Item.ToLower() == ScanEngine.cGlobal.STARTUP_NAME_CHKSTARTUP.ToLower()))
                                        {
                                            // Mirrors the enable branch: disabling the product's
                                            // own entry turns AutoLaunch off.
                                            SetSelfStartup(false);
                                        }
                                    }
                                    IsDisplayProgressControl = true;
                                }
                                else
                                {
                                    // The message puts the quoted entry name before the localized
                                    // text. A successful removal reloads the grid directly.
                                    if (DialogResult.Yes == cMessageBox.Show((frmMain)this.Parent,
                           "\"" + oStartupItem.Item.ToString() +
                           "\" " + cResourceManager.LoadString("alInvalidStartupItem2"), cSMGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.YesNo, cMessageBox.CMIcon.Question))
                                    {
                                        if (oStartupManager.RemoveItem(oStartupItem))
                                            DisplayStatupInfo();
                                    }

                                    // Returns before the shared reload at the end, which runs only
                                    // when IsDisplayProgressControl is set.
                                    return;
                                }
                            }
                        }
                    }
                    oButtonCell = null;
                    oStartupManager = null;
                    // The reload happens once, after any message boxes, and only if the user
                    // confirmed an enable or disable.
                    if (IsDisplayProgressControl == true)
                    {
                        DisplayStatupInfo();
                    }
                }
            }
            catch (Exception ex)
            {
                m_oUtility.WriteToFile("ucStartupManager:_OnColumnClick() " + ex.Message);
            }
        }

        /// <summary>
        /// Updates the AutoLaunch setting. ShowGeneralSettings is called first, then the flag is
        /// set and SaveGeneralSettings writes the settings. The status-button handler calls it when
        /// the product's own startup entry changes state.
        /// </summary>
        public void SetSelfStartup(bool enabled)
        {
            try
            {
                ScanEngine.cGlobal.oScanSettings.ShowGeneralSettings();
                ScanEngine.cGlobal.oScanSettings.AutoLaunch = enabled;
                ScanEngine.cGlobal.oScanSettings.SaveGeneralSettings();
            }
            catch (Exception ex)
            {
                m_oUtility.WriteToFile("ucStartupManager::SetSelfStartup()" + ex.Message);
            }
        }
        /// <summary>
        /// Handler for cStartupManager.ItemRunning during a disable. It shows the item path with
        /// the localized disable text and sets cancelTask to true only when the user answers Yes.
        /// Any other answer leaves the flag as the caller passed it.
        /// </summary>
        private void _OnItemRunning(object sender, string itemPath, ref bool cancelTask)
        {
            try
            {
                // itemPath is a by-value parameter, so appending the text here changes only the
                // message, not the caller's value.
                itemPath = itemPath + "\n" + cResourceManager.LoadString("alDisable");

                if (DialogResult.Yes == cMessageBox.Show((frmMain)this.Parent,
               itemPath, cSMGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.YesNo, cMessageBox.CMIcon.Question))
                {
                    cancelTask = true;
                }
            }
            catch (Exception ex_CM)
            {
                m_oUtility.WriteToFile("ucStartupManager._OnItemRunning Exception: " + ex_CM.Message);
            }
        }

        /// <summary>
        /// Shows the pressed state while the left button is held inside the status button's box.
        /// _OnCellMouseUp, wired to CellMouseLeave, returns it to Normal.
        /// </summary>
        private void _OnCellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            DataGridViewStartupButtonCell oButtonCell = null;
            try
            {
                if ((e.Button == MouseButtons.Left) && (e.RowIndex > -1) && (e.ColumnIndex > -1) &&
                    (this.dgvStartupItems.Columns[e.ColumnIndex].GetType().Equals(typeof(DataGridViewStartupButtonColumn))))
                {
                    oButtonCell = (DataGridViewStartupButtonCell)dgvStartupItems.Rows[e.RowIndex].Cells[e.ColumnIndex];
                    //Refresh the grid cell only if out mouse click in Y Range
                    if ((e.Location.X >= oButtonCell.XPos) && (e.Location.X <= oButtonCell.XPos + oButtonCell.Width) &&
                        (e.Location.Y >= oButtonCell.YPos) && (e.Location.Y <= oButtonCell.YPos + oButtonCell.Height))
                    {
                        // Only ButtonState changes here; the enable or disable action runs from
                        // the CellMouseClick handler.
                        oButtonCell.ButtonState = System.Windows.Forms.VisualStyles.PushButtonState.Pressed;
                    }
                }
            }
            catch (Exception ex)
            {
                m_oUtility.WriteToFile("ucStartupManager::_OnCellMouseDown(): " + ex.Message);
            }
        }

        /// <summary>
        /// Wired to CellMouseLeave in InitializeComponent. When the pointer leaves a status cell,
        /// its button returns to Normal, undoing the Hot or Pressed state set by the move and down
        /// handlers.
        /// </summary>
        void _OnCellMouseUp(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if ((e.RowIndex > -1) && (e.ColumnIndex > -1) &&
                (this.dgvStartupItems.Columns[e.ColumnIndex].GetType().Equals(typeof(DataGridViewStartupButtonColumn))))
                    ((DataGridViewStartupButtonCell)dgvStartupItems.Rows[e.RowIndex].Cells[e.ColumnIndex]).ButtonState = 
                       System.Windows.Forms.VisualStyles.PushButtonState.Normal;
            }
            catch (Exception ex)
            {
                m_oUtility.WriteToFile("ucStartupManager::_OnCellMouseUp(): " + ex.Message);
            }
        }

        private void _OndgrvDeviceDetails_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        /// <summary>
        /// Shows the add-program dialog through the parent frmMain and reloads the grid if the
        /// dialog reports an added item name. m_ItemToremove keeps that name so the reload selects
        /// the new row. An empty name means nothing was added, and no reload runs.
        /// </summary>
        private void _OnAddNewStartupClick(object sender, System.EventArgs e)
        {
            try
            {
                // Cleared first so a name from an earlier action does not decide which row is
                // selected.
                m_ItemToremove = string.Empty;
                ((frmMain)this.Parent).Progress_Show(m_oAddStartupProgram, true);
                m_ItemToremove = m_oAddStartupProgram.AddedItemName ;
                if (!string.IsNullOrEmpty(m_ItemToremove))
                    DisplayStatupInfo();
            }
            catch (Exception ex)
            {
                m_oUtility.WriteToFile("frmMain::_OnAddNewStartupClick():Exception=" + ex.Message);
            }
        }

        /// <summary>
        /// Returns the longest string in the list. Only a strictly longer string replaces the
        /// current pick, so ties keep the earliest: for ab, abc, xyz the result is abc. An empty
        /// list gives the empty string. A null element throws inside ForEach; the exception is
        /// logged and the string found so far is returned.
        /// </summary>
        private string GetLongestLengthString(List<string> strList)
        {
            string maxlenString = string.Empty;
            int maxlen = 0;
            try
            {
                strList.ForEach(x =>
                {
                    if (maxlen < x.Length)
                    {
                        maxlen = x.Length;
                        maxlenString = x;
                    }
                });
            }
            catch (Exception exec)
            {
                m_oUtility.WriteToFile("ucStartupManager::GetLongestLengthStringGuide()\t" + exec.Message);
            }
            return maxlenString;
        }

        /// <summary>
        /// Opens the details dialog for a click in column 1, the info column. The entry is found by
        /// matching its Item to the name cell's tooltip, which RunWorkerCompleted sets to the same
        /// name, so the first entry with that name wins when names repeat. Nothing happens before
        /// the first load sets m_oStartupInfo.
        /// </summary>
        private void dgvStartupItems_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.ColumnIndex == 1 && e.RowIndex >=0 && m_oStartupInfo != null)
                {
                    cSMGlobal.STARTUP_PROGRAM detailedProgram = m_oStartupInfo.FirstOrDefault(x => x.Item == Convert.ToString(this.dgvStartupItems.Rows[e.RowIndex].Cells[0].ToolTipText));

                    frmMain oMainUI = (frmMain)this.Parent;
                    frmStartupViewDetails oStartupViewDetails = new frmStartupViewDetails(detailedProgram, m_AbsolutePath);
                    oMainUI.Progress_Show(oStartupViewDetails, true);                    
                    oMainUI.Progress_Close(oStartupViewDetails);
                }
            }
            catch (Exception ex)
            {
                m_oUtility.WriteToFile("ucStartupManager::dgvStartupItems_CellContentClick()" + ex.Message);
            }
        }

        #endregion


        /// <summary>
        /// Runs on the worker thread. The row clear goes through the grid's UIThread helper, then
        /// the entries are loaded and scanned with the progress window enabled. m_oStartupInfo is
        /// the only result handed to RunWorkerCompleted.
        /// </summary>
        private void bgwStartupLoader_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                this.dgvStartupItems.UIThread(delegate { this.dgvStartupItems.Rows.Clear(); });
                RetrieveStartupItems(true);
            }
            catch (Exception ex)
            {
                m_oUtility.WriteToFile("ucStartupManager::_OnStartupProgress(): " + ex.Message);
            }

        }
        /// <summary>
        /// Get Startup Items Information
        /// </summary>
            private void RetrieveStartupItems(bool blnLoadedFromScan)
        {
            // Loads entries from cStartupManager, sorts them by Item and scans them. It then
            // removes the first entry whose name matches STARTUP_NAME or STARTUP_NAME_CHKSTARTUP,
            // ignoring case, so the product's own startup entry is not listed. blnLoadedFromScan
            // only decides whether ScanStartUpItems shows a progress window.
            int index = -1;
            cStartupManager oStartupManager = new cStartupManager();
            m_oStartupInfo = new List<cSMGlobal.STARTUP_PROGRAM>(oStartupManager.GetStatupInfo());
            // Sorting happens before the scan and before display, so grid row i corresponds to
            // index i of this list.
            m_oStartupInfo = m_oStartupInfo.OrderBy(x => x.Item).ToList();
            ScanStartUpItems(ref m_oStartupInfo, blnLoadedFromScan);
            // The manager is disposed once its entries are copied into the list.
            oStartupManager.Dispose();
            oStartupManager = null;

            for (int i = 0; i < m_oStartupInfo.Count; i++)
            {
                cSMGlobal.STARTUP_PROGRAM oSMProgram = m_oStartupInfo[i];
                if ((oSMProgram.Item.ToLower() == ScanEngine.cGlobal.STARTUP_NAME.ToLower()) 
                    || (oSMProgram.Item.ToLower() == ScanEngine.cGlobal.STARTUP_NAME_CHKSTARTUP.ToLower()))
                {
                    index = i;
                    break;
                }
            }

            if (index > -1)
                m_oStartupInfo.RemoveAt(index);
        }

        /// <summary>
        /// Runs after the worker finishes and fills the grid row by row from m_oStartupInfo. The
        /// status and infection cells get localized text, and their Enabled flag or icon Tag drives
        /// later clicks and painting.
        /// </summary>
        private void bgwStartupLoader_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                int index = 0;
                DataGridViewStartupButtonCell cell = null;
                this.m_StartupCount = m_oStartupInfo.Count;
                lblStartupStatus.Text = string.Format(cResourceManager.LoadString("alCurrentStartup"), m_oStartupInfo.Count.ToString());
                lblStartupCount.Text = m_oStartupInfo.Count.ToString();
                // Setting RowCount to the list length creates all rows at once; row i is then
                // filled from entry i.
                this.dgvStartupItems.RowCount = m_oStartupInfo.Count;
                int i = 0;
                foreach (cSMGlobal.STARTUP_PROGRAM oProgram in m_oStartupInfo)
                {
                    cell = (DataGridViewStartupButtonCell)this.dgvStartupItems.Rows[i].Cells[7];
                    // Disabled entries are shown with a disabled button and Enabled entries with
                    // an enabled one. _OnColumnClick reads this Enabled flag to decide whether a
                    // click enables or disables the item.
                    if (oProgram.Status == cSMGlobal.eCurrentStatus.Disabled)
                    {
                        dgvStartupItems.Rows[i].Cells[7].Value = cResourceManager.LoadString("alUnchanged");
                        cell.ButtonState = System.Windows.Forms.VisualStyles.PushButtonState.Normal;
                        cell.Enabled = false;
                    }
                    else if (oProgram.Status == cSMGlobal.eCurrentStatus.Enabled)
                    {
                        this.dgvStartupItems.Rows[i].Cells[7].Value = cResourceManager.LoadString("alEnabled");
                        cell.ButtonState = System.Windows.Forms.VisualStyles.PushButtonState.Normal;
                        cell.Enabled = true;
                    }
                    // When several entries share the name in m_ItemToremove, the last one wins.
                    // With no match, index stays 0 and the first row is selected.
                    if (oProgram.Item.ToLower() == this.m_ItemToremove.ToLower())
                        index = i;
                    // Clean, Infected and NotScanned each get text and an icon Tag that
                    // _OnColumnPainting draws. Any other value leaves cell 6 unset.
                    if (oProgram.IsInfected == cSMGlobal.eScanStatus.Clean)
                    {
                        this.dgvStartupItems.Rows[i].Cells[6].Value = cResourceManager.LoadString("alNotInfected");
                        this.dgvStartupItems.Rows[i].Cells[6].Tag = ASP.Properties.Resources.notInfected;
                    }
                    else if (oProgram.IsInfected == cSMGlobal.eScanStatus.Infected)
                    {
                        this.dgvStartupItems.Rows[i].Cells[6].Value = cResourceManager.LoadString("alInfectedIt");
                        this.dgvStartupItems.Rows[i].Cells[6].Tag = ASP.Properties.Resources.infacted;
                    }
                    else if (oProgram.IsInfected == cSMGlobal.eScanStatus.NotScanned)
                    {
                        this.dgvStartupItems.Rows[i].Cells[6].Value = cResourceManager.LoadString("alNotScan");
                        this.dgvStartupItems.Rows[i].Cells[6].Tag = ASP.Properties.Resources.notscanned;
                    }
                    this.dgvStartupItems.Rows[i].Cells[0].Value = oProgram.Item;
                    this.dgvStartupItems.Rows[i].Cells[0].ToolTipText = oProgram.Item;
                    // Cell 8 carries two things: the program icon in its Tag, read by
                    // _OnColumnPainting, and the schedule path in its Value, read back by the
                    // click handlers.
                    this.dgvStartupItems.Rows[i].Cells[8].Tag = oProgram.Icon;
                    this.dgvStartupItems.Rows[i].Cells[2].Value = oProgram.Publisher;
                    // Cell 3 receives the description of the target-platform enum value, as
                    // returned by GetEnumDescription.
                    this.dgvStartupItems.Rows[i].Cells[3].Value = ScanEngine.StartupManager.cSMGlobal.GetEnumDescription(oProgram.FilePlateformTarget);
                    this.dgvStartupItems.Rows[i].Cells[5].Value = oProgram.Command;
                    this.dgvStartupItems.Rows[i].Cells[9].Value = oProgram.ScheduleLocation;
                    this.dgvStartupItems.Rows[i].Cells[8].Value = oProgram.SchedulePath;
                    // Booleans and the hive are stored as strings; the click handlers convert them
                    // back with Convert.ToBoolean and Convert.ToInt32.
                    this.dgvStartupItems.Rows[i].Cells[10].Value = oProgram.Wow6432Node.ToString();
                    this.dgvStartupItems.Rows[i].Cells[11].Value = oProgram.RestoredPath;
                    this.dgvStartupItems.Rows[i].Cells[12].Value = oProgram.RegistryHive.ToString();
                    this.dgvStartupItems.Rows[i].Cells[13].Value = oProgram.InvalidPath.ToString();
                    i++;
                }
                //Remove the selection the first row
                dgvStartupItems.Rows[0].Selected = false;
                //Select the newly created row
                dgvStartupItems.Rows[index].Selected = true;
                // Ensure that the visible row index is the trid row index
                // so the selected row becomes visible
                dgvStartupItems.CurrentCell = dgvStartupItems.Rows[index].Cells[0];
                cell = null;
                GC.Collect();
            }
            catch (Exception ex)
            {
                m_oUtility.WriteToFile("ucStartupManager::_OnStartupCompleted(): " + ex.Message);
            }
            // Re-enabled outside the try, so the rescan button becomes usable again even if
            // filling the grid throws.
            btnRescan.Enabled = true;
        }

        /// <summary>
        /// Cuts strName to its first index characters and adds three dots when it is longer:
        /// ('Scheduler', 5) gives 'Sched...'. A string of exactly index characters is returned
        /// unchanged. A null strName or a negative index throws, and the empty string is returned.
        /// </summary>
        public static string AutoEllipsisStringValue(string strName, int index)
        {
            string strEllipsisValue = string.Empty;
            try
            {
                if (strName.Length > index)
                {
                    strEllipsisValue = strName.Substring(0, index) + "...";
                }
                else
                {
                    strEllipsisValue = strName;
                }

            }
            catch (Exception)
            {
            }
            return strEllipsisValue;
        }

        /// <summary>
        /// Shows the hand cursor over the info column and the default cursor over other cells. It
        /// also marks a status button Hot while the pointer is inside its box.
        /// </summary>
        private void _OnCellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
        {
            DataGridViewStartupButtonCell oButtonCell = null;
            try
            {
                if (e.RowIndex > -1 && e.ColumnIndex > -1)
                {
                    if (e.ColumnIndex == Convert.ToInt32(eStartupListCol.Info))
                        this.Cursor = Cursors.Hand;
                    else
                        this.Cursor = Cursors.Default;

                    if (this.dgvStartupItems.Columns[e.ColumnIndex].GetType().Equals(typeof(DataGridViewStartupButtonColumn)))
                    {
                        oButtonCell = (DataGridViewStartupButtonCell)this.dgvStartupItems.Rows[e.RowIndex].Cells[e.ColumnIndex];
                        //Refresh the grid cell only if out mouse click in Y Range
                        if ((e.Location.X >= oButtonCell.XPos) && (e.Location.X <= oButtonCell.XPos + oButtonCell.Width) &&
                            (e.Location.Y >= oButtonCell.YPos) && (e.Location.Y <= oButtonCell.YPos + oButtonCell.Height))
                        {
                            oButtonCell.ButtonState = System.Windows.Forms.VisualStyles.PushButtonState.Hot;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_oUtility.WriteToFile("ucStartupManager::_OnCellMouseMove() " + ex.Message);
            }
        }
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            btnRescan.Enabled = false;
            this.DisplayStatupInfo();
        }
        #region Generate Startup XML
        /// <summary>
        /// Merges the current entries into the startup XML log under the user's app-data log path
        /// and returns the new entries as XML. If the list is empty, it is loaded first without the
        /// progress window. When the log exists, entries already in it are dropped and the rest are
        /// appended as startupList nodes, with the returned string wrapped in rows. Otherwise a new
        /// startupInfo document is written and returned. Either way, m_oStartupInfo is set to null
        /// at the end.
        /// </summary>
        public string GenerateStartupManagerLogXML()
        {
            cFileCacheManager oFileCacheManager = new cFileCacheManager();
            string uniqueNodes = string.Empty;
            try
            {
                // Loading here passes false, so no progress window appears. This path covers the
                // case where the grid was never loaded.
                if (m_oStartupInfo == null || m_oStartupInfo.Count < 1)
                    RetrieveStartupItems(false);

                //Load exiting log.xml
                string xmlName = Path.Combine(m_oUtility.getUserAppDataLogPath(), ScanEngine.StartupManager.cSMGlobal.XMLLogFileName);
                if (File.Exists(xmlName))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    // With no resolver, Load does not fetch external resources such as DTDs
                    // referenced by the file.
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(xmlName);

                    // AppendFolderToXml removes from m_oStartupInfo the entries already logged, so
                    // the loop below appends only new ones. It can also drop old nodes from
                    // xmlDoc.
                    AppendFolderToXml(xmlDoc);

                    // When every entry was already logged, nothing is appended, the file is not
                    // saved and the method returns an empty string.
                    if (m_oStartupInfo.Count > 0)
                    {
                        //find all startup entry from Log.xml and remove duplicate entry from grid
                        uniqueNodes += "<rows>";
                        foreach (cSMGlobal.STARTUP_PROGRAM oProg in m_oStartupInfo)
                        {
                            XmlNode node = xmlDoc.CreateNode(XmlNodeType.Element, "startupList", null);

                            XmlNode name = xmlDoc.CreateElement("itemName");
                            name.InnerText = oProg.Item;
                            node.AppendChild(name);

                            XmlNode status = xmlDoc.CreateElement("status");
                            // Status, schedule location and infection state are written as their
                            // integer enum values.
                            status.InnerText = Convert.ToString((int)oProg.Status);
                            node.AppendChild(status);

                            XmlNode publisher = xmlDoc.CreateElement("publisher");
                            publisher.InnerText = oProg.Publisher;
                            node.AppendChild(publisher);

                            XmlNode filePath = xmlDoc.CreateElement("filePath");
                            filePath.InnerText = oFileCacheManager.CheckForEnvVars(oProg.FilePath);
                            node.AppendChild(filePath);

                            XmlNode scheduleLocation = xmlDoc.CreateElement("scheduleLocation");
                            scheduleLocation.InnerText = Convert.ToString((int)oProg.ScheduleLocation);
                            node.AppendChild(scheduleLocation);

                            XmlNode schedulePath = xmlDoc.CreateElement("schedulePath");
                            XmlNode RestoredPath = xmlDoc.CreateElement("RestoredPath");
                            // Task Scheduler entries are logged with empty schedule and restored
                            // paths; other locations keep both.
                            if (oProg.ScheduleLocation == cSMGlobal.eScheduleLocation.TaskScheduler)
                            {
                                schedulePath.InnerText = string.Empty;
                                RestoredPath.InnerText = string.Empty;
                            }
                            else
                            {
                                schedulePath.InnerText = oProg.SchedulePath;
                                RestoredPath.InnerText = oProg.RestoredPath;
                            }
                            node.AppendChild(schedulePath);
                            node.AppendChild(RestoredPath);

                            XmlNode Wow6432Node = xmlDoc.CreateElement("Wow6432Node");
                            // Wow6432Node is written as 1 or 0 only for registry entries and left
                            // empty for other locations. invalidPath is written as 1 or 0 for
                            // every entry.
                            if (oProg.ScheduleLocation == cSMGlobal.eScheduleLocation.Registry)
                                Wow6432Node.InnerText = Convert.ToString(Convert.ToUInt32(oProg.Wow6432Node));
                            else
                                Wow6432Node.InnerText = string.Empty;
                            node.AppendChild(Wow6432Node);
                            XmlNode invalidPath = xmlDoc.CreateElement("invalidPath");                            
                            invalidPath.InnerText = Convert.ToString(Convert.ToUInt32(oProg.InvalidPath));
                            node.AppendChild(invalidPath);

                            XmlNode _IsInfected = xmlDoc.CreateElement("isInfected");
                            _IsInfected.InnerText = Convert.ToString((int)oProg.IsInfected);
                            node.AppendChild(_IsInfected);

                            XmlNode _InfectionName = xmlDoc.CreateElement("infectionName");
                            _InfectionName.InnerText = oProg.InfectionName;
                            node.AppendChild(_InfectionName);

                            string m_strMD5 = string.Empty;
                            // The file MD5 is computed only for entries whose path is valid; the
                            // others log an empty fileMD5.
                            if (oProg.InvalidPath == false)
                            {
                                m_strMD5 = m_oUtility.getMD5(oProg.FilePath);
                            }

                            XmlNode altExePath = xmlDoc.CreateElement("fileMD5"); ;
                            altExePath.InnerText = m_strMD5;
                            node.AppendChild(altExePath);

                            xmlDoc.DocumentElement.AppendChild(node);

                            // The same node is appended to the document and its markup is added to
                            // the returned string, so the caller gets exactly the entries that
                            // were new to the log.
                            uniqueNodes += node.OuterXml;
                        }

                        uniqueNodes += "</rows>";
                        //Save this update log.
                        xmlDoc.Save(xmlName);
                    }
                }
                else
                {
                    // With no existing log, a new document is built in memory. Nothing is written,
                    // and an empty string is returned, when there are no entries.
                    if (m_oStartupInfo.Count > 0)
                    {
                        MemoryStream mStream = new MemoryStream();

                        XmlWriterSettings settings = new XmlWriterSettings();
                        settings.Encoding = System.Text.Encoding.UTF8;
                        settings.Indent = true;
                        // OmitXmlDeclaration means no XML declaration is written, even though
                        // WriteStartDocument is called.
                        settings.OmitXmlDeclaration = true;

                        XmlWriter w = XmlWriter.Create(mStream, settings);
                        w.WriteStartDocument(true);
                        w.WriteStartElement("startupInfo");


                        foreach (cSMGlobal.STARTUP_PROGRAM oProg in m_oStartupInfo)
                        {
                            // Writes the same elements in the same order as the existing-log
                            // branch, so both branches produce the same startupList records.
                            w.WriteStartElement("startupList");
                            w.WriteElementString("itemName", oProg.Item);
                            w.WriteElementString("status", Convert.ToString((int)oProg.Status));
                            w.WriteElementString("publisher", oProg.Publisher);
                            w.WriteElementString("filePath", oFileCacheManager.CheckForEnvVars(oProg.FilePath));
                            w.WriteElementString("scheduleLocation", Convert.ToString((int)oProg.ScheduleLocation));

                            if (oProg.ScheduleLocation == cSMGlobal.eScheduleLocation.TaskScheduler)
                            {
                                w.WriteElementString("schedulePath", string.Empty);
                                w.WriteElementString("RestoredPath", string.Empty);
                            }
                            else
                            {
                                w.WriteElementString("schedulePath", oProg.SchedulePath);
                                w.WriteElementString("RestoredPath", oProg.RestoredPath);
                            }

                            if (oProg.ScheduleLocation == cSMGlobal.eScheduleLocation.Registry)
                                w.WriteElementString("Wow6432Node", Convert.ToString(Convert.ToUInt32(oProg.Wow6432Node)));
                            else
                                w.WriteElementString("Wow6432Node", string.Empty);

                            w.WriteElementString("invalidPath", Convert.ToString(Convert.ToUInt32(oProg.InvalidPath)));

                            w.WriteElementString("isInfected", Convert.ToString((int)oProg.IsInfected));
                            w.WriteElementString("infectionName", oProg.InfectionName);
                            string m_strMD5 = string.Empty;

                            if(oProg.InvalidPath==false)
                            {
                                m_strMD5 = m_oUtility.getMD5(oProg.FilePath);
                            }                            
                            w.WriteElementString("fileMD5", m_strMD5);

                            w.WriteEndElement();
                        }

                        w.WriteEndElement();
                        // The writer is flushed before the stream is read; otherwise buffered
                        // output could be absent from the returned text.
                        w.Flush();
                        mStream.Flush();
                        mStream.Seek(0, System.IO.SeekOrigin.Begin);
                        uniqueNodes = System.Text.Encoding.UTF8.GetString(mStream.ToArray());
                        w.Close();
                        w = null;
                        mStream.Close();
                        mStream = null;

                        settings = null;
                        ////Save Startup item as xml file
                        m_oUtility.WriteToFile(uniqueNodes, xmlName);
                    }
                }
            }
            catch (Exception ex)
            {
                m_oUtility.WriteToFile("GenerateStartupManagerLogXML(): " + ex.Message);
            }

            // Cleared so the next call loads a fresh list instead of reusing this one, which
            // AppendFolderToXml may have shortened.
            this.m_oStartupInfo = null;
            return uniqueNodes;

        }

        /// <summary>
        /// For each logged startupList node, removes from m_oStartupInfo the first entry with the
        /// same item name and file path and a matching schedule path or restored path, all compared
        /// ignoring case. At most one entry is removed per node. When the log holds more than 99
        /// nodes, logged nodes are removed from the start of the list, one for each new entry still
        /// left.
        /// </summary>
        private void AppendFolderToXml(XmlDocument xmlDoc)
        {
            int duplicateIndex = -1;
            try
            {
                XmlNodeList oNodes = xmlDoc.SelectNodes("/startupInfo/startupList");
                foreach (XmlNode oNode in oNodes)
                {
                    if (oNode["status"].InnerText == ScanEngine.StartupManager.cSMGlobal.eCurrentStatus.Enabled.ToString())
                    {
                        duplicateIndex = m_oStartupInfo.FindIndex(x => x.Item.ToLower() == oNode["itemName"].InnerText.ToLower() &&
                            x.FilePath.ToLower() == oNode["filePath"].InnerText.ToLower() &&
                            (x.SchedulePath.ToLower() == oNode["schedulePath"].InnerText.ToLower() || x.RestoredPath.ToLower() == oNode["RestoredPath"].InnerText.ToLower()));
                    }
                    else
                    {
                        duplicateIndex = m_oStartupInfo.FindIndex(x => x.Item.ToLower() == oNode["itemName"].InnerText.ToLower() &&
                            x.FilePath.ToLower() == oNode["filePath"].InnerText.ToLower() &&
                            (x.SchedulePath.ToLower() == oNode["schedulePath"].InnerText.ToLower() || x.RestoredPath.ToLower()== oNode["RestoredPath"].InnerText.ToLower()));
                    }

                    if (duplicateIndex > -1)
                        m_oStartupInfo.RemoveAt(duplicateIndex);
                }

                if (oNodes.Count > 99)
                {
                    for (int i = 0; i < m_oStartupInfo.Count; i++)
                    {
                        oNodes[i].ParentNode.RemoveChild(oNodes[i]);
                    }
                }
            }
            catch (Exception ex)
            {
                m_oUtility.WriteToFile("ucStartupManager::AppendFolderToXml(): " + ex.Message);
            }
        }
        #endregion Generate Startup XML

        /// <summary>
        /// Disables the rescan button until RunWorkerCompleted re-enables it, then starts a
        /// background reload and rescan.
        /// </summary>
        private void _OnRefreshStartupClick(object sender, System.EventArgs e)
        {
            btnRescan.Enabled = false;
            this.DisplayStatupInfo();
        }

        /// <summary>
        /// Clicking the Settings breadcrumb shows the parent's protection settings view,
        /// initializes it and brings it to the front. Any failure is ignored.
        /// </summary>
        private void PrefOnSelectionChanged(Object sender, System.EventArgs e)
        {
            try
            {
                ((frmMain)this.Parent).oProtectionUI.Visible = true;
                ((frmMain)this.Parent).oProtectionUI.InitControl();
                ((frmMain)this.Parent).oProtectionUI.BringToFront();
            }
            catch (Exception)
            {
            }        
        }

        /// <summary>
        /// Disposes the designer's component container along with the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer Generated Code
        /// <summary>
        /// Designer layout. Besides sizes and colours, it wires the grid's mouse and paint events
        /// to the handlers above, the worker's DoWork and RunWorkerCompleted, the three buttons,
        /// the Settings label click, and the control's Load event to _OnfrmLoad.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucStartupManager));
            this.dgvStartupItems = new System.Windows.Forms.DataGridView();
            this.bgwStartupLoader = new System.ComponentModel.BackgroundWorker();
            this.lblStartupStatus = new System.Windows.Forms.Label();
            this.picSeparator = new System.Windows.Forms.PictureBox();
            this.lblBreadcrumbArrow = new System.Windows.Forms.cLabel();
            this.lblSettings = new System.Windows.Forms.cLabel();
            this.btnRescan = new System.Windows.Forms.cMultiResButton();
            this.btnRemove = new System.Windows.Forms.cMultiResButton();
            this.btnAddNew = new System.Windows.Forms.cMultiResButton();
            this.lblStartupCount = new System.Windows.Forms.cLabel();
            this.lblRecheckInfected = new System.Windows.Forms.cLabel();
            this.lblDescription = new System.Windows.Forms.cLabel();
            this.lblStartupHeading = new System.Windows.Forms.cLabel();
            ((System.ComponentModel.ISupportInitialize)(this.dgvStartupItems)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSeparator)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnRescan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnRemove)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnAddNew)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvStartupItems
            // 
            this.dgvStartupItems.AllowUserToAddRows = false;
            this.dgvStartupItems.AllowUserToDeleteRows = false;
            this.dgvStartupItems.AllowUserToResizeColumns = false;
            this.dgvStartupItems.AllowUserToResizeRows = false;
            this.dgvStartupItems.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvStartupItems.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(41)))), ((int)(((byte)(53)))));
            this.dgvStartupItems.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvStartupItems.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.dgvStartupItems.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(74)))));
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(204)))));
            dataGridViewCellStyle3.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(74)))));
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(204)))));
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvStartupItems.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvStartupItems.ColumnHeadersHeight = 36;
            this.dgvStartupItems.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(41)))), ((int)(((byte)(53)))));
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle4.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(74)))));
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvStartupItems.DefaultCellStyle = dataGridViewCellStyle4;
            this.dgvStartupItems.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgvStartupItems.EnableHeadersVisualStyles = false;
            this.dgvStartupItems.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(63)))));
            this.dgvStartupItems.Location = new System.Drawing.Point(16, 136);
            this.dgvStartupItems.Name = "dgvStartupItems";
            this.dgvStartupItems.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(74)))));
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(204)))));
            dataGridViewCellStyle5.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(74)))));
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(204)))));
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvStartupItems.RowHeadersDefaultCellStyle = dataGridViewCellStyle5;
            this.dgvStartupItems.RowHeadersVisible = false;
            this.dgvStartupItems.RowHeadersWidth = 5;
            this.dgvStartupItems.RowTemplate.DefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(41)))), ((int)(((byte)(53)))));
            this.dgvStartupItems.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.dgvStartupItems.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.Color.White;
            this.dgvStartupItems.RowTemplate.DefaultCellStyle.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.dgvStartupItems.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(52)))), ((int)(((byte)(52)))), ((int)(((byte)(64)))));
            this.dgvStartupItems.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.White;
            this.dgvStartupItems.RowTemplate.Height = 58;
            this.dgvStartupItems.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvStartupItems.Size = new System.Drawing.Size(817, 443);
            this.dgvStartupItems.TabIndex = 112;
            this.dgvStartupItems.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvStartupItems_CellContentClick);
            this.dgvStartupItems.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this._OnColumnClick);
            this.dgvStartupItems.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this._OnCellMouseDown);
            this.dgvStartupItems.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this._OndgrvDeviceDetails_CellContentClick);
            this.dgvStartupItems.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this._OnCellMouseUp);
            this.dgvStartupItems.CellMouseMove += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this._OnCellMouseMove);
            this.dgvStartupItems.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this._OnColumnPainting);
            // 
            // bgwStartupLoader
            // 
            this.bgwStartupLoader.WorkerReportsProgress = true;
            this.bgwStartupLoader.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgwStartupLoader_DoWork);
            this.bgwStartupLoader.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgwStartupLoader_RunWorkerCompleted);
            // 
            // lblStartupStatus
            // 
            this.lblStartupStatus.AutoSize = true;
            this.lblStartupStatus.Location = new System.Drawing.Point(289, 613);
            this.lblStartupStatus.Name = "lblStartupStatus";
            this.lblStartupStatus.Size = new System.Drawing.Size(71, 16);
            this.lblStartupStatus.TabIndex = 23;
            this.lblStartupStatus.Text = "Scanning...";
            this.lblStartupStatus.Visible = false;
            // 
            // picSeparator
            // 
            this.picSeparator.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(61)))), ((int)(((byte)(73)))));
            this.picSeparator.Location = new System.Drawing.Point(18, 61);
            this.picSeparator.Name = "picSeparator";
            this.picSeparator.Size = new System.Drawing.Size(807, 1);
            this.picSeparator.TabIndex = 134;
            this.picSeparator.TabStop = false;
            // 
            // lblBreadcrumbArrow
            // 
            this.lblBreadcrumbArrow.AlternateFont = null;
            this.lblBreadcrumbArrow.AutoSize = true;
            this.lblBreadcrumbArrow.BackColor = System.Drawing.Color.Transparent;
            this.lblBreadcrumbArrow.Font = new System.Drawing.Font("Microsoft Sans Serif", 21F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.lblBreadcrumbArrow.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(204)))));
            this.lblBreadcrumbArrow.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblBreadcrumbArrow.Location = new System.Drawing.Point(122, 20);
            this.lblBreadcrumbArrow.MainFont = null;
            this.lblBreadcrumbArrow.Name = "lblBreadcrumbArrow";
            this.lblBreadcrumbArrow.Size = new System.Drawing.Size(22, 34);
            this.lblBreadcrumbArrow.TabIndex = 143;
            this.lblBreadcrumbArrow.Text = " > ";
            this.lblBreadcrumbArrow.UseCompatibleTextRendering = true;
            // 
            // lblSettings
            // 
            this.lblSettings.AlternateFont = null;
            this.lblSettings.AutoSize = true;
            this.lblSettings.BackColor = System.Drawing.Color.Transparent;
            this.lblSettings.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblSettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 21F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.lblSettings.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(204)))));
            this.lblSettings.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSettings.Location = new System.Drawing.Point(17, 20);
            this.lblSettings.MainFont = null;
            this.lblSettings.Name = "lblSettings";
            this.lblSettings.Size = new System.Drawing.Size(106, 34);
            this.lblSettings.TabIndex = 142;
            this.lblSettings.Text = "Settings";
            this.lblSettings.UseCompatibleTextRendering = true;
            this.lblSettings.Click += new System.EventHandler(this.PrefOnSelectionChanged);
            // 
            // btnRescan
            // 
            this.btnRescan.BackColor = System.Drawing.Color.Transparent;
            this.btnRescan.DecreaseFontSizeAccordingToContent = true;
            this.btnRescan.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnRescan.DisabledFont = null;
            this.btnRescan.DisabledForeColor = System.Drawing.Color.White;
            this.btnRescan.DisabledIcon = null;
            this.btnRescan.DownFont = null;
            this.btnRescan.DownForeColor = System.Drawing.Color.White;
            this.btnRescan.DownIcon = null;
            this.btnRescan.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnRescan.ForeColor = System.Drawing.Color.White;
            this.btnRescan.HoverFont = null;
            this.btnRescan.HoverForeColor = System.Drawing.Color.White;
            this.btnRescan.HoverIcon = null;
            this.btnRescan.IconLeft = 15F;
            this.btnRescan.IconTop = 0F;
            this.btnRescan.ImageContainsDisableImage = true;
            this.btnRescan.LeftImage = global::ASP.Properties.Resources.Gray_QR_btn_left;
            this.btnRescan.Location = new System.Drawing.Point(18, 595);
            this.btnRescan.MiddleImage = global::ASP.Properties.Resources.Gray_QR_btn_mid;
            this.btnRescan.MinimumFontSize = 7F;
            this.btnRescan.Name = "btnRescan";
            this.btnRescan.NormalFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnRescan.NormalForeColor = System.Drawing.Color.White;
            this.btnRescan.NormalIcon = ((System.Drawing.Image)(resources.GetObject("iquo3YVZTb.NormalIcon")));
            this.btnRescan.RightImage = global::ASP.Properties.Resources.Gray_QR_btn_right;
            this.btnRescan.Size = new System.Drawing.Size(132, 38);
            this.btnRescan.TabIndex = 141;
            this.btnRescan.TabStop = false;
            this.btnRescan.Text = "Re-Scan";
            this.btnRescan.TextLeft = 40F;
            this.btnRescan.TextTop = 0F;
            this.btnRescan.ThreePartImage = true;
            this.btnRescan.UseIconLeft = true;
            this.btnRescan.UseIconTop = false;
            this.btnRescan.UseTextLeft = true;
            this.btnRescan.UseTextTop = false;
            this.btnRescan.Click += new System.EventHandler(this._OnRefreshStartupClick);
            // 
            // btnRemove
            // 
            this.btnRemove.BackColor = System.Drawing.Color.Transparent;
            this.btnRemove.DecreaseFontSizeAccordingToContent = true;
            this.btnRemove.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnRemove.DisabledFont = null;
            this.btnRemove.DisabledForeColor = System.Drawing.Color.White;
            this.btnRemove.DisabledIcon = null;
            this.btnRemove.DownFont = null;
            this.btnRemove.DownForeColor = System.Drawing.Color.White;
            this.btnRemove.DownIcon = null;
            this.btnRemove.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnRemove.ForeColor = System.Drawing.Color.White;
            this.btnRemove.HoverFont = null;
            this.btnRemove.HoverForeColor = System.Drawing.Color.White;
            this.btnRemove.HoverIcon = null;
            this.btnRemove.IconLeft = 0F;
            this.btnRemove.IconTop = 0F;
            this.btnRemove.ImageContainsDisableImage = true;
            this.btnRemove.LeftImage = global::ASP.Properties.Resources.QR_btn_left;
            this.btnRemove.Location = new System.Drawing.Point(699, 593);
            this.btnRemove.MiddleImage = global::ASP.Properties.Resources.QR_btn_mid;
            this.btnRemove.MinimumFontSize = 7F;
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.NormalFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnRemove.NormalForeColor = System.Drawing.Color.White;
            this.btnRemove.NormalIcon = null;
            this.btnRemove.RightImage = global::ASP.Properties.Resources.QR_btn_right;
            this.btnRemove.Size = new System.Drawing.Size(132, 38);
            this.btnRemove.TabIndex = 140;
            this.btnRemove.TabStop = false;
            this.btnRemove.Text = "Statup Option";
            this.btnRemove.TextLeft = 0F;
            this.btnRemove.TextTop = 0F;
            this.btnRemove.ThreePartImage = true;
            this.btnRemove.UseIconLeft = false;
            this.btnRemove.UseIconTop = false;
            this.btnRemove.UseTextLeft = false;
            this.btnRemove.UseTextTop = false;
            this.btnRemove.Click += new System.EventHandler(this._OnStartupStop);
            // 
            // btnAddNew
            // 
            this.btnAddNew.BackColor = System.Drawing.Color.Transparent;
            this.btnAddNew.DecreaseFontSizeAccordingToContent = true;
            this.btnAddNew.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnAddNew.DisabledFont = null;
            this.btnAddNew.DisabledForeColor = System.Drawing.Color.White;
            this.btnAddNew.DisabledIcon = null;
            this.btnAddNew.DownFont = null;
            this.btnAddNew.DownForeColor = System.Drawing.Color.White;
            this.btnAddNew.DownIcon = null;
            this.btnAddNew.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAddNew.ForeColor = System.Drawing.Color.White;
            this.btnAddNew.HoverFont = null;
            this.btnAddNew.HoverForeColor = System.Drawing.Color.White;
            this.btnAddNew.HoverIcon = null;
            this.btnAddNew.IconLeft = 0F;
            this.btnAddNew.IconTop = 0F;
            this.btnAddNew.ImageContainsDisableImage = true;
            this.btnAddNew.LeftImage = global::ASP.Properties.Resources.Gray_QR_btn_left;
            this.btnAddNew.Location = new System.Drawing.Point(550, 593);
            this.btnAddNew.MiddleImage = global::ASP.Properties.Resources.Gray_QR_btn_mid;
            this.btnAddNew.MinimumFontSize = 7F;
            this.btnAddNew.Name = "btnAddNew";
            this.btnAddNew.NormalFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAddNew.NormalForeColor = System.Drawing.Color.White;
            this.btnAddNew.NormalIcon = null;
            this.btnAddNew.RightImage = global::ASP.Properties.Resources.Gray_QR_btn_right;
            this.btnAddNew.Size = new System.Drawing.Size(132, 38);
            this.btnAddNew.TabIndex = 139;
            this.btnAddNew.TabStop = false;
            this.btnAddNew.Text = "Add New";
            this.btnAddNew.TextLeft = 0F;
            this.btnAddNew.TextTop = 0F;
            this.btnAddNew.ThreePartImage = true;
            this.btnAddNew.UseIconLeft = false;
            this.btnAddNew.UseIconTop = false;
            this.btnAddNew.UseTextLeft = false;
            this.btnAddNew.UseTextTop = false;
            this.btnAddNew.Click += new System.EventHandler(this._OnAddNewStartupClick);
            // 
            // lblStartupCount
            // 
            this.lblStartupCount.AlternateFont = null;
            this.lblStartupCount.AutoSize = true;
            this.lblStartupCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, 0);
            this.lblStartupCount.ForeColor = System.Drawing.Color.White;
            this.lblStartupCount.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblStartupCount.Location = new System.Drawing.Point(767, 100);
            this.lblStartupCount.MainFont = null;
            this.lblStartupCount.Name = "lblStartupCount";
            this.lblStartupCount.Size = new System.Drawing.Size(14, 25);
            this.lblStartupCount.TabIndex = 136;
            this.lblStartupCount.Text = "0";
            this.lblStartupCount.UseCompatibleTextRendering = true;
            // 
            // lblRecheckInfected
            // 
            this.lblRecheckInfected.AlternateFont = null;
            this.lblRecheckInfected.AutoSize = true;
            this.lblRecheckInfected.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.lblRecheckInfected.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(204)))));
            this.lblRecheckInfected.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblRecheckInfected.Location = new System.Drawing.Point(737, 77);
            this.lblRecheckInfected.MainFont = null;
            this.lblRecheckInfected.Name = "lblRecheckInfected";
            this.lblRecheckInfected.Size = new System.Drawing.Size(81, 25);
            this.lblRecheckInfected.TabIndex = 135;
            this.lblRecheckInfected.Text = "Rescan Now";
            this.lblRecheckInfected.UseCompatibleTextRendering = true;
            // 
            // lblDescription
            // 
            this.lblDescription.AlternateFont = null;
            this.lblDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.lblDescription.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(204)))));
            this.lblDescription.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDescription.Location = new System.Drawing.Point(18, 75);
            this.lblDescription.MainFont = null;
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(399, 49);
            this.lblDescription.TabIndex = 133;
            this.lblDescription.Text = "You have 0 startup programs currently .";
            this.lblDescription.UseCompatibleTextRendering = true;
            // 
            // lblStartupHeading
            // 
            this.lblStartupHeading.AlternateFont = null;
            this.lblStartupHeading.AutoSize = true;
            this.lblStartupHeading.BackColor = System.Drawing.Color.Transparent;
            this.lblStartupHeading.Font = new System.Drawing.Font("Microsoft Sans Serif", 21F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.lblStartupHeading.ForeColor = System.Drawing.Color.White;
            this.lblStartupHeading.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblStartupHeading.Location = new System.Drawing.Point(146, 20);
            this.lblStartupHeading.MainFont = null;
            this.lblStartupHeading.Name = "lblStartupHeading";
            this.lblStartupHeading.Size = new System.Drawing.Size(168, 34);
            this.lblStartupHeading.TabIndex = 119;
            this.lblStartupHeading.Text = "Startup Manager";
            this.lblStartupHeading.UseCompatibleTextRendering = true;
            // 
            // ucStartupManager
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(63)))));
            this.Controls.Add(this.lblBreadcrumbArrow);
            this.Controls.Add(this.lblSettings);
            this.Controls.Add(this.btnRescan);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnAddNew);
            this.Controls.Add(this.lblStartupCount);
            this.Controls.Add(this.lblStartupStatus);
            this.Controls.Add(this.lblRecheckInfected);
            this.Controls.Add(this.picSeparator);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.lblStartupHeading);
            this.Controls.Add(this.dgvStartupItems);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Name = "ucStartupManager";
            this.Size = new System.Drawing.Size(845, 660);
            this.Load += new System.EventHandler(this._OnfrmLoad);
            ((System.ComponentModel.ISupportInitialize)(this.dgvStartupItems)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSeparator)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnRescan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnRemove)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnAddNew)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Container for designer components; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView dgvStartupItems;
        /// <summary>
        /// Runs DoWork off the UI thread. When started from the UI thread, it raises
        /// RunWorkerCompleted back on that thread, which is where the grid is filled.
        /// </summary>
        private System.ComponentModel.BackgroundWorker bgwStartupLoader;
        private System.Windows.Forms.Label lblStartupStatus;
        private System.Windows.Forms.cLabel lblStartupHeading;
        private System.Windows.Forms.cLabel lblDescription;
        private System.Windows.Forms.PictureBox picSeparator;
        private System.Windows.Forms.cLabel lblRecheckInfected;
        private System.Windows.Forms.cLabel lblStartupCount;
        private System.Windows.Forms.cMultiResButton btnAddNew;
        private System.Windows.Forms.cMultiResButton btnRemove;
        private System.Windows.Forms.cMultiResButton btnRescan;
        private System.Windows.Forms.cLabel lblSettings;
        private System.Windows.Forms.cLabel lblBreadcrumbArrow;
        #endregion
    }
}
