/*
 * Exercises the shared UI kit on the tests' UI thread, each test running its body through
 * UiThread.Run. The constructor swaps the global string table for a small English one and Dispose
 * puts it back, along with Program.MainForm, which several tests clear. Message-box tests go
 * through ShowAndPress, whose timer finds the modal box while Show blocks, records what it
 * displays, then clicks a button by caption. Painting tests draw a grid into a bitmap with Draw
 * and sample single pixels, so the expected colours depend on cell rectangles and images the tests
 * set up themselves.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ASP;
using ScanEngine;
using Xunit;
using static Security.Tests.UiThread;

namespace Security.Tests
{
    /// <summary>
    /// The UI kit on the tests' UI thread: the message box answered by clicking its buttons, the progress
    /// overlay over an owner, and the grid cells painted into a bitmap.
    /// </summary>
    public class UiKitTests : IDisposable
    {
        /// <summary>
        /// Captured before the constructor replaces the table, so Dispose can restore the
        /// process-wide dictionary that other test classes read.
        /// </summary>
        private readonly Dictionary<string, string> m_OldStrings = cGlobal.lRCDic1;
        /// <summary>
        /// Saved because the message-box tests set the global main form to null; without restoring
        /// it, later tests would see no main window.
        /// </summary>
        private readonly frmMain m_OldMain = Program.MainForm;

        public UiKitTests()
        {
            // Button captions are matched against these values by ShowAndPress, so each sPress in
            // the theory must equal one of them. The tests expect the box title to read "Title",
            // the value here, not the "T" passed to Show.
            cGlobal.lRCDic1 = new Dictionary<string, string>
            {
                { "BTN_OK", "OK" }, { "BTN_CANCEL", "Cancel" }, { "BTN_YES", "Yes" }, { "BTN_NO", "No" }, { "BTN_ABORT", "Abort" },
                { "BTN_RETRY", "Retry" }, { "BTN_IGNORE", "Ignore" }, { "BTN_SKIP", "Skip" }, { "BTN_CONTINUE", "Continue" },
                { "LNG_SYSTEMPROTECTOR", "Title" }, { "STRPROGRESSTITLE", "Please wait" }
            };
        }

        public void Dispose()
        {
            // Runs after every test, since xUnit builds a new instance per test, so each test gets
            // its own swap and restore.
            cGlobal.lRCDic1 = m_OldStrings;
            Program.MainForm = m_OldMain;
        }

        /// <summary>
        /// Runs oShow; once its box is up, hands it to oSeen, then clicks the button captioned sPress
        /// (a missing button closes the box) and returns what oShow returned.
        /// </summary>
        private static DialogResult ShowAndPress(Func<DialogResult> oShow, string sPress, Action<cMessageBox> oSeen)
        {
            // A WinForms timer ticks on the UI thread; the modal box's message loop keeps pumping
            // it, so ticks arrive while oShow is still blocked.
            System.Windows.Forms.Timer oTimer = new System.Windows.Forms.Timer { Interval = 50 };
            oTimer.Tick += (s, e) =>
            {
                // Only a visible box counts, so a box still being created is left for a later
                // tick.
                cMessageBox oBox = Application.OpenForms.OfType<cMessageBox>().FirstOrDefault(f => f.Visible);
                if (oBox == null)
                    return;
                // Stopped before the callback and the click, because the modal loop keeps pumping
                // while they run and a second tick could otherwise act on the same box again.
                oTimer.Stop();
                oSeen(oBox);
                // The button is matched by its caption, so a caption missing from the string table
                // ends in the Close branch below.
                cMultiResButton oButton = All(oBox).OfType<cMultiResButton>().FirstOrDefault(b => b.Text == sPress);
                if (oButton != null)
                    oButton.PerformClick();
                else
                    oBox.Close();
            };
            oTimer.Start();
            // Returns only after the box is closed, by the click or by the fallback above.
            DialogResult eResult = oShow();
            oTimer.Dispose();
            return eResult;
        }

        private static string TextOf(Control oParent, string sName)
        {
            // Find with true searches all descendants; if no control has that name, the result is
            // null.
            return oParent.Controls.Find(sName, true).Select(c => c.Text).FirstOrDefault();
        }

        /// <summary>
        /// The last argument is the captions in the order the box's controls are enumerated, so
        /// AbortRetryIgnore yields "Retry Abort Ignore". SkipContinue's Skip is expected to return
        /// DialogResult.No.
        /// </summary>
        [Theory]
        [InlineData(cMessageBox.CMButtons.AbortRetryIgnore, "Abort", DialogResult.Abort, "Retry Abort Ignore")]
        [InlineData(cMessageBox.CMButtons.OK, "OK", DialogResult.OK, "OK")]
        [InlineData(cMessageBox.CMButtons.OKCancel, "Cancel", DialogResult.Cancel, "OK Cancel")]
        [InlineData(cMessageBox.CMButtons.RetryCancel, "Retry", DialogResult.Retry, "Retry Cancel")]
        [InlineData(cMessageBox.CMButtons.YesNo, "No", DialogResult.No, "Yes No")]
        [InlineData(cMessageBox.CMButtons.YesNoCancel, "Yes", DialogResult.Yes, "Yes No Cancel")]
        [InlineData(cMessageBox.CMButtons.SkipContinue, "Skip", DialogResult.No, "Skip Continue")]
        public void MessageBox_ReturnsTheButtonPressed_WithItsTextAndIcon(cMessageBox.CMButtons eButtons, string sPress, DialogResult eExpected, string sButtons)
        {
            UiThread.Run(() =>
            {
                // No main window here, unlike the overlay test below, so the box opens over the
                // plain owner form.
                Program.MainForm = null;
                string sSeen = null, sText = null, sTitle = null;
                Image oIcon = null;
                using (Form oOwner = new Form())
                {
                    oOwner.Show();
                    // The box is gone once answered, so what it showed is captured inside the
                    // callback and asserted after the owner is disposed.
                    Assert.Equal(eExpected, ShowAndPress(() => cMessageBox.Show(oOwner, "Message " + sPress, "T", eButtons, cMessageBox.CMIcon.Question), sPress, b =>
                    {
                        sSeen = string.Join(" ", All(b).OfType<cMultiResButton>().Select(c => c.Text));
                        sText = TextOf(b, "lbl_MsgBoxText");
                        sTitle = TextOf(b, "lbl_MsgBoxTitle");
                        // The icon is taken from a PictureBox named pnl_MsgBoxIcon; a non-null
                        // image shows the Question icon was set.
                        oIcon = b.Controls.Find("pnl_MsgBoxIcon", true).OfType<PictureBox>().Select(c => c.Image).FirstOrDefault();
                    }));
                }
                Assert.Equal(sButtons, sSeen);
                Assert.Equal("Message " + sPress, sText);
                Assert.Equal("Title", sTitle);
                Assert.NotNull(oIcon);
            });
        }

        /// <summary>
        /// Over the main window (Program.Main's frmMain) the box is hosted by the dimming overlay,
        /// which hides again once the wide multi-language box is answered.
        /// </summary>
        [Fact]
        public void MessageBoxMultilang_OverMainWindow_IsHostedByTheOverlay()
        {
            UiThread.Run(() =>
            {
                // A full main form, as the program builds it, so the box takes the main-window
                // path.
                frmMain oMain = UiThread.NewMainForm();
                Form oHost = null;
                int iWidth = 0;
                frmShowTransDialog oOverlay = null;
                DialogResult eResult = ShowAndPress(() => cMessageBox.Show_Multilang(oMain, "Wide message", "T", cMessageBox.CMButtons.YesNo, cMessageBox.CMIcon.Question), "Yes", b =>
                {
                    oHost = b.Owner;
                    iWidth = b.Width;
                    // InvokeRequired false keeps only an overlay created on this thread.
                    oOverlay = Application.OpenForms.OfType<frmShowTransDialog>().FirstOrDefault(f => f.Visible && !f.InvokeRequired);
                });
                Assert.Equal(DialogResult.Yes, eResult);
                // The multi-language box is expected to be 600 pixels wide.
                Assert.Equal(600, iWidth);
                Assert.NotNull(oOverlay);
                // The box's owner is the overlay, not the main form; the overlay in turn is owned
                // by the main form.
                Assert.Same(oOverlay, oHost);
                Assert.Same(oMain, oOverlay.Owner);
                // After the answer the overlay is expected to hide again while the main form stays
                // open.
                Assert.False(oOverlay.Visible);
                oMain.Dispose();
            });
        }

        /// <summary>
        /// The icon overload: the icon table's slot is hidden text (a token, not Base64 image data),
        /// so the glyph is dropped and logged; the box still opens and answers.
        /// </summary>
        [Fact]
        public void MessageBoxWithIcon_StillAnswers_WhenTheGlyphCannotBeDecoded()
        {
            UiThread.Run(() =>
            {
                Program.MainForm = null;
                Assert.Equal(DialogResult.OK, ShowAndPress(() => cMessageBox.Show("With icon", "T", cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Error), "OK", b => { }));
                // The static icon field is expected to remain null after the box has shown and
                // closed with the Error icon.
                Assert.Null(typeof(cMessageBox).GetField("imgMsgIcon", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null));
            });
        }

        [Fact]
        public void ProgressOverlay_OpensOverItsOwner_UpdatesAndCloses()
        {
            UiThread.Run(() =>
            {
                using (Form oOwner = new Form { Width = 800, Height = 600 })
                using (frmShowTransDialog oOverlay = new frmShowTransDialog())
                {
                    oOwner.Show();
                    // The overlay's own owner field is set before Show; the assertion below
                    // expects it to become the form's Owner.
                    oOverlay.owner = oOwner;
                    oOverlay.Status = "Working";
                    oOverlay.Show();
                    // Single fails if a progress window from an earlier test is still visible, as
                    // well as if none opened.
                    frmShowProgress oProgress = Application.OpenForms.OfType<frmShowProgress>().Single(f => f.Visible);
                    Assert.True(oOverlay.Visible);
                    Assert.Same(oOwner, oOverlay.Owner);
                    Assert.Same(oOverlay, oProgress.Owner);
                    Assert.Equal("Working", oProgress.Controls.Find("lblMessage", true).Single().Text);
                    // The heading comes from the STRPROGRESSTITLE entry set in the constructor.
                    Assert.Equal("Please wait", oProgress.Controls.Find("label1", true).Single().Text);
                    oOverlay.UpdateProgressStatus("Step 2");
                    Assert.Equal("Step 2", oProgress.Controls.Find("lblMessage", true).Single().Text);
                    // A worker's status reaches the box through the box's own thread.
                    bool bCheck = Control.CheckForIllegalCrossThreadCalls;
                    // With the check forced on, a direct control update from the worker thread
                    // would throw, and Record.Exception would catch it; a null error shows the
                    // status was passed to the UI thread.
                    Control.CheckForIllegalCrossThreadCalls = true;
                    try
                    {
                        Exception oError = null;
                        Thread oWorker = new Thread(() => oError = Record.Exception(() => oOverlay.Status = "Step 3"));
                        oWorker.Start();
                        // The UI thread must keep pumping messages here: a marshalled update from
                        // the worker waits on this thread, and a plain Join would deadlock.
                        while (oWorker.IsAlive)
                            Application.DoEvents();
                        Assert.Null(oError);
                    }
                    finally { Control.CheckForIllegalCrossThreadCalls = bCheck; }
                    Assert.Equal("Step 3", oProgress.Controls.Find("lblMessage", true).Single().Text);
                    oOverlay.CloseAll();
                    Assert.False(oOverlay.Visible);
                    Assert.False(oProgress.Visible);
                    // CloseAll is expected to close both windows without setting Stop.
                    Assert.False(oOverlay.Stop);
                }
            });
        }

        private static Bitmap Draw(DataGridView oGrid)
        {
            // The bitmap matches the grid's size, so display rectangles from the grid double as
            // pixel coordinates.
            Bitmap oBitmap = new Bitmap(oGrid.Width, oGrid.Height);
            oGrid.DrawToBitmap(oBitmap, new Rectangle(Point.Empty, oGrid.Size));
            return oBitmap;
        }

        private static Color Centre(Bitmap oBitmap, Rectangle oCell)
        {
            // For a 150x20 cell at (0,0) this samples pixel (75,10).
            return oBitmap.GetPixel(oCell.X + oCell.Width / 2, oCell.Y + oCell.Height / 2);
        }

        private static Bitmap Solid(Color oColor)
        {
            Bitmap oBitmap = new Bitmap(8, 8);
            using (Graphics g = Graphics.FromImage(oBitmap))
                g.Clear(oColor);
            return oBitmap;
        }

        [Fact]
        public void GridCells_PaintTheirStates()
        {
            UiThread.Run(() =>
            {
                using (Form oForm = new Form { Width = 500, Height = 300 })
                {
                    // Selection colour equals the back colour, so the current cell at (0,0) paints
                    // the same as the others.
                    DataGridView oGrid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, RowHeadersVisible = false };
                    oGrid.DefaultCellStyle.SelectionBackColor = oGrid.DefaultCellStyle.BackColor = Color.White;
                    oGrid.Columns.Add(new DataGridViewProgressColumn { Width = 200 });
                    oGrid.Columns.Add(new DataGridViewImageButtonAddColumn());
                    oGrid.Columns.Add(new DataGridViewImageButtonRemoveColumn());
                    // The select-all header cell of the shield grids, painted by the header painter.
                    DataGridViewColumnHeaderCell oHeader = (DataGridViewColumnHeaderCell)Activator.CreateInstance(typeof(cMessageBox).Assembly.GetType("ASP.cDataGridViewCheckBoxHeaderCell"));
                    // CheckBoxState is read by reflection because the header cell's type is looked
                    // up by name at run time.
                    PropertyInfo oChecked = oHeader.GetType().GetProperty("CheckBoxState");
                    oGrid.Columns[0].HeaderCell = oHeader;
                    // Every cell paint calls the custom painter with the header's current checkbox
                    // state, so a flip shows on the next Draw.
                    oGrid.CellPainting += (s, e) => DataGridViewCustomHeaderPainter.Paint(e, (bool)oChecked.GetValue(oHeader));
                    // Progress values 50 and 100; the two button columns hold no values.
                    oGrid.Rows.Add(50, null, null);
                    oGrid.Rows.Add(100, null, null);
                    oForm.Controls.Add(oGrid);
                    oForm.Show();

                    Rectangle oHalf = oGrid.GetCellDisplayRectangle(0, 0, false);
                    Rectangle oFull = oGrid.GetCellDisplayRectangle(0, 1, false);
                    Rectangle oAdd = oGrid.GetCellDisplayRectangle(1, 0, false);
                    // The progress bar colour the samples below compare against.
                    Color oBar = Color.FromArgb(163, 189, 242);
                    Bitmap oBefore = Draw(oGrid);
                    // 50 fills the left half of the cell, 100 all of it.
                    Assert.Equal(oBar.ToArgb(), oBefore.GetPixel(oHalf.X + oHalf.Width / 4, oHalf.Bottom - 3).ToArgb());
                    // Three quarters across the half-filled cell is past the bar, so this pixel
                    // must not be bar-coloured; rows are sampled 3 pixels above their bottom edge.
                    Assert.NotEqual(oBar.ToArgb(), oBefore.GetPixel(oHalf.X + oHalf.Width * 3 / 4, oHalf.Bottom - 3).ToArgb());
                    Assert.Equal(oBar.ToArgb(), oBefore.GetPixel(oFull.X + oFull.Width * 3 / 4, oFull.Bottom - 3).ToArgb());
                    // The header is filled with its own colour.
                    Assert.Equal(Color.FromArgb(63, 63, 74).ToArgb(), oBefore.GetPixel(oHalf.X + 3, 3).ToArgb());

                    // The add button shows its normal, hot and disabled image by state.
                    DataGridViewImageButtonAddCell oAddCell = (DataGridViewImageButtonAddCell)oGrid[1, 0];
                    // By the assertions below, the arguments are the normal, disabled and hot
                    // images: red, blue and lime.
                    oAddCell.LoadOtherImages(Solid(Color.Red), Solid(Color.Blue), Solid(Color.Lime));
                    // A new add cell is expected to start with DeleteState set.
                    Assert.True(oAddCell.DeleteState);
                    Assert.Equal(Color.Red.ToArgb(), Centre(Draw(oGrid), oAdd).ToArgb());
                    oAddCell.ButtonState = System.Windows.Forms.VisualStyles.PushButtonState.Hot;
                    Assert.Equal(Color.Lime.ToArgb(), Centre(Draw(oGrid), oAdd).ToArgb());
                    // Disabled wins over the Hot state still set, so the disabled image shows.
                    oAddCell.Enabled = false;
                    Assert.Equal(Color.Blue.ToArgb(), Centre(Draw(oGrid), oAdd).ToArgb());

                    // A click beside the header's select-all box (as to sort) leaves it; a click on the box flips
                    // it, and the painter then draws it checked.
                    MethodInfo oClick = typeof(DataGridViewColumnHeaderCell).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic);
                    // Row index -1 gives the column header's rectangle.
                    Rectangle oHeaderRect = oGrid.GetCellDisplayRectangle(0, -1, false);
                    // A 15x15 box centred in the header: for a 200x23 header at (0,0) it lies at
                    // (92,4).
                    Rectangle oBox = new Rectangle(oHeaderRect.X + (oHeaderRect.Width - 15) / 2, oHeaderRect.Y + (oHeaderRect.Height - 15) / 2, 15, 15);
                    // Coordinates are relative to the cell; (3,3) is near the corner, outside the
                    // box, so the state must stay unchecked.
                    oClick.Invoke(oHeader, new object[] { new DataGridViewCellMouseEventArgs(0, -1, 3, 3, new MouseEventArgs(MouseButtons.Left, 1, 3, 3, 0)) });
                    Assert.False((bool)oChecked.GetValue(oHeader));
                    // The box's offset within the header plus 7 lands near its centre, e.g. 92+7 =
                    // 99 across.
                    int nBoxX = oBox.X - oHeaderRect.X + 7, nBoxY = oBox.Y - oHeaderRect.Y + 7;
                    oClick.Invoke(oHeader, new object[] { new DataGridViewCellMouseEventArgs(0, -1, nBoxX, nBoxY, new MouseEventArgs(MouseButtons.Left, 1, nBoxX, nBoxY, 0)) });
                    Assert.True((bool)oChecked.GetValue(oHeader));
                    Bitmap oAfter = Draw(oGrid);
                    // Only one pixel in the box needs to change, so the check does not depend on
                    // how the tick mark is drawn.
                    Assert.Contains(Enumerable.Range(oBox.X, 15).SelectMany(x => Enumerable.Range(oBox.Y, 15).Select(y => new Point(x, y))),
                        p => oBefore.GetPixel(p.X, p.Y) != oAfter.GetPixel(p.X, p.Y));
                }
            });
        }

        /// <summary>The startup button with 30x20 strips: black caps, middle frames red | lime | blue.</summary>
        private class StripedCell : DataGridViewStartupImageButtonCell
        {
            /// <summary>
            /// Black caps leave the middle image as the only coloured part, so any coloured pixel
            /// sampled must come from a middle frame.
            /// </summary>
            public override void LoadImages()
            {
                m_LeftImagetEnable = m_LeftImageDisable = m_RightImage = Strip(Color.Black, Color.Black, Color.Black);
                m_MiddleImage = Strip(Color.Red, Color.Lime, Color.Blue);
            }

            /// <summary>
            /// Three 10-pixel frames side by side in a 30x20 strip, left to right.
            /// </summary>
            private static Bitmap Strip(params Color[] arFrames)
            {
                Bitmap oBitmap = new Bitmap(30, 20);
                using (Graphics g = Graphics.FromImage(oBitmap))
                    for (int i = 0; i < 3; i++)
                        using (SolidBrush oBrush = new SolidBrush(arFrames[i]))
                            g.FillRectangle(oBrush, i * 10, 0, 10, 20);
                return oBitmap;
            }
        }

        [Fact]
        public void StartupButtonCell_DrawsTheMiddleFrameOfItsState()
        {
            UiThread.Run(() =>
            {
                using (Form oForm = new Form { Width = 300, Height = 200 })
                {
                    // The grid of the startup manager, with its button column.
                    DataGridView oGrid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, RowHeadersVisible = false };
                    // Rows added to the column clone this template, so the new cell is a
                    // StripedCell.
                    oGrid.Columns.Add(new DataGridViewButtonColumn { CellTemplate = new StripedCell(), Width = 150 });
                    // A 60-pixel row gives the button enough height that the vertical centre
                    // sampled below falls inside its images.
                    oGrid.RowTemplate.Height = 60;
                    oGrid.Rows.Add();
                    oForm.Controls.Add(oGrid);
                    oForm.Show();
                    StripedCell oCell = (StripedCell)oGrid[0, 0];
                    // Enabled, so the enabled left cap is used and the middle frame follows the
                    // button state.
                    oCell.Enabled = true;
                    Rectangle oRect = oGrid.GetCellDisplayRectangle(0, 0, false);
                    oCell.ButtonState = System.Windows.Forms.VisualStyles.PushButtonState.Hot;
                    // Forty pixels in is past the 30-pixel left cap, inside the middle image; Hot
                    // is expected to draw the third frame, blue.
                    Assert.Equal(Color.Blue.ToArgb(), Draw(oGrid).GetPixel(oRect.X + 40, oRect.Y + oRect.Height / 2).ToArgb());
                    oCell.ButtonState = System.Windows.Forms.VisualStyles.PushButtonState.Pressed;
                    // Pressed is expected to draw the second frame, lime.
                    Assert.Equal(Color.Lime.ToArgb(), Draw(oGrid).GetPixel(oRect.X + 40, oRect.Y + oRect.Height / 2).ToArgb());
                }
            });
        }
    }
}
