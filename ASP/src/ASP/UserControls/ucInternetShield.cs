/*
 * A WinForms panel that watches the Windows hosts file and the current user's start-page registry
 * value, asks the user to allow or block each detected change, and lists stored start-page
 * decisions in a grid. Hosts changes go from a FileSystemWatcher through HostsFile_Changed into
 * CompareHostFiles, which diffs the file's current key/value pairs against a baseline and calls
 * ShowNag for each new pair. Registry changes come from cRegistryMonitor on a worker thread into
 * oReg_RegChanged, which compares them against oGummyVals and also calls ShowNag. ShowNag either
 * applies a stored decision or opens a nag whose buttons lead to ResetShield, which accepts the
 * change, or BlockShield, which rewrites the saved hosts snapshot or resets the start page.
 * InitFileMon and InitIEHomeMonitor must run first so that a baseline exists, and BlockShield
 * pauses both monitors while it writes.
 */
namespace ASP.UserControls
{
    using Microsoft.Win32;
    using ScanEngine;
    using ScanEngine.Core;
    using ScanEngine.RegistryUtils;
    using ScanEngine.Utils;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// The control must sit directly on a frmMain, because several handlers cast Parent to frmMain
    /// to reach oProtectionUI, message boxes and the trial flow.
    /// </summary>
    public class ucInternetShield : UserControl
    {
        /// <summary>
        /// Shared helper used for every log line, for the hosts-file rewrite and for each registry
        /// read of the start-page values.
        /// </summary>
        private CUtils oUtils = new CUtils();

        /// <summary>
        /// Together these name the watched value: subkey "main" under
        /// cGlobal.HOMEPAGE_SUBKEYTOWATCH in HKCU, value "start page". A block writes
        /// IEHOME_REVERT_VALUE there rather than the baseline value.
        /// </summary>
        public const string IEHOME_SUBKEYTOWATCH = "main";
        public const string IEHOME_VALUETOWATCH = "start page";
        public const string IEHOME_REVERT_VALUE = "about:blank";

        /// <summary>
        /// oHostShieldDGVHdr is read by the dgvAllThreats handlers. oIEHomeDGVHdr is created in
        /// GetIEHomeShieldEventList and then holds the grid's header checkbox state, the
        /// checked-row count and the set of selected row indexes.
        /// </summary>
        private DataGridViewCustomHeaderCell oHostShieldDGVHdr;
        private DataGridViewCustomHeaderCell oIEHomeDGVHdr;
        /// <summary>
        /// Baseline pairs that later reads are compared against. It is replaced only by a full
        /// re-read: in InitFileMon, when a change is allowed, or when a comparison finds nothing
        /// new.
        /// </summary>
        private List<KeyValuePair<string, string>> kvpListHostFile = new List<KeyValuePair<string, string>>();
        /// <summary>
        /// Scratch list that CompareHostFiles fills with the file's pairs at the time of the event.
        /// </summary>
        private List<KeyValuePair<string, string>> kvpNowHostFile = new List<KeyValuePair<string, string>>();
        /// <summary>
        /// Raw text of the hosts file, comment lines included, as last captured. BlockShield writes
        /// it back unchanged.
        /// </summary>
        private StringBuilder LastReadHostFile = new StringBuilder();
        /// <summary>
        /// Captures the first two whitespace-separated tokens. For example, "alpha   beta  # x"
        /// gives "alpha" and "beta", while a line with only one token does not match.
        /// </summary>
        private Regex rMatchHostFileVal = new Regex(@"^\s*(\S+)\s+(\S+)");
        private Regex rSValidator;
        /// <summary>
        /// Built from the system directory, so the path follows wherever Windows is installed.
        /// </summary>
        private string sHostFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "drivers\\etc\\hosts");
        /// <summary>
        /// Write time of the last Changed event that was handled. MinValue ensures the first event
        /// is never treated as a repeat.
        /// </summary>
        private DateTime dtLastModTime = DateTime.MinValue;
        /// <summary>
        /// Declared volatile so that each thread reads the latest reference. The monitor is
        /// replaced from UI-thread code while its events run on a worker thread.
        /// </summary>
        private volatile cRegistryMonitor oReg;
        /// <summary>
        /// Start-page values used as the comparison baseline. oReg_RegChanged replaces the
        /// dictionary on the registry worker thread, and BlockShield reads it on the UI thread;
        /// volatile makes the newest reference visible to both.
        /// </summary>
        private volatile Dictionary<string, string> oGummyVals;
        private static object lockIEHome = new object();

        /// <summary>
        /// Selection state shared across clicks. The last-index fields start at -2 so they match
        /// neither a data row (0 or more) nor the header row (-1) before the first click.
        /// m_bShiftDown is set when a row click checks a row, and it is cleared at the end of every
        /// SelectRows call.
        /// </summary>
        private bool m_bLockSelectAll;
        private int m_iLastColumnIndex = -2;
        private int m_iLastRowIndex = -2;
        private bool m_bShiftDown;

        private System.ComponentModel.IContainer components = null;

        private DataGridView oHostShieldDGV;

        private cMultiResButton butHostShieldCommand;
        private cLabel cLabelIEHomePageLbl;
        private cLabel cLabelHostShieldLbl;
        private PictureBox pboxHostShieldBackline;
        private cLabel cLabelHostShieldDesc;
        private cLabel cLabelIEHomePageDesc;
        private FileSystemWatcher fswHostFileMon;
        private cMultiResButton butIEHomePageCommand;

        /// <summary>
        /// Only builds the controls. InitControl runs later from the Load event, and the monitors
        /// start only when InitFileMon and InitIEHomeMonitor are called.
        /// </summary>
        public ucInternetShield()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Applies font sizing and localized strings. Any failure is logged rather than rethrown,
        /// and the designer text then stays in place.
        /// </summary>
        public void InitControl()
        {
            try
            {
                Control.ControlCollection oControls = this.Controls;
                // Passed by ref because the helper takes a ref parameter; the collection itself is
                // this control's Controls.
                frmMain.ResetFontSizeForTabControl<cMultiResTabButton>(ref oControls);

                if (cGlobal.oScanSettings.CurrentLangSettings.LangIdentifier == cEnums.LanguageIdentifier.ASO_LANG_RUSSIAN)
                {
                    Size oHostShBtnSize = new Size(160, 28);

                    Point oHostShLblLoc = new Point(192, 19);
                    Point oIEHomePageLblLoc = new Point(349, 19);
                    Point oBroswHijackerLblLoc = new Point(503, 19);
                }

                // Override the strings that may have been modified from the currently loaded language file
                this.LoadStrings();
            }
            catch (Exception e_err) 
            {
                oUtils.WriteToFile(String.Format("{0} Error -- InitControl: {1}", this, e_err.Message));
            }
        }

        /// <summary>
        /// Replaces the designer Text of three labels and the restore button with resource strings
        /// each time it runs. Each control gets the resource key listed here, whatever the
        /// control's name suggests.
        /// </summary>
        public void LoadStrings()
        {
            // Override the strings that may have been modified from the currently loaded language file
            cLabelIEHomePageLbl.Text = ScanEngine.Core.cResourceManager.LoadString("IDS_HOSTS_FILE_MON");
            cLabelIEHomePageDesc.Text = ScanEngine.Core.cResourceManager.LoadString("IDS_HOSTS_FILE_MON_DESC");
            cLabelHostShieldDesc.Text = ScanEngine.Core.cResourceManager.LoadString("IDS_IE_HOME_PAGE_MON_DESC");
            butHostShieldCommand.Text = ScanEngine.Core.cResourceManager.LoadString("IDS_RESTORE_ALL");
        }


        /// <summary>
        /// The baseline and the snapshot are read before events are enabled, so the first change
        /// has something to compare against.
        /// </summary>
        public void InitFileMon()
        {
            // The baseline pairs and the raw snapshot are captured together (true) before the
            // watcher is pointed at the folder.
            this.GetHostsFileData(ref this.kvpListHostFile, true);
            // FileSystemWatcher.Path must name a directory, so the watcher watches the folder and
            // Filter narrows it to the one file.
            this.fswHostFileMon.Path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "drivers\\etc");
            this.fswHostFileMon.IncludeSubdirectories = false;

            // Only need to watch for changes of the Host file
            this.fswHostFileMon.NotifyFilter = NotifyFilters.LastWrite;
            // Filter is matched against file names, so only events for "hosts" arrive. The
            // NotifyFilter set above replaces the DirectoryName filter that InitializeComponent
            // assigns.
            this.fswHostFileMon.Filter = "hosts";
            // The watch buffer is 64 KB (65536 bytes).
            this.fswHostFileMon.InternalBufferSize = 64 * 1024;

            // Add event handlers.
            this.fswHostFileMon.Changed += new FileSystemEventHandler(this.HostsFile_Changed);

            // Events are enabled last, after the path, filters and handler are in place. Each call
            // subscribes HostsFile_Changed again, so a second call would run the handler twice for
            // every event.
            this.fswHostFileMon.EnableRaisingEvents = true;
        }

        public void StopFileMon()
        {
            // Only stops events; the baseline and snapshot are kept. A change made while stopped
            // is compared against them at the next event after the watcher is re-enabled.
            this.fswHostFileMon.EnableRaisingEvents = false;
        }

        /// <summary>
        /// Only lines that do not start with '#' and have at least two whitespace-separated tokens
        /// are kept. The first token becomes the key and the second the value, and anything after
        /// them is ignored. A missing file leaves the list empty.
        /// </summary>
        private void GetHostsFileData(ref List<KeyValuePair<string, string>> kvpInputList, bool bCaptureContents)
        {
            // The list is emptied first, so a missing file, or one with no data lines, leaves it
            // empty instead of holding stale pairs.
            kvpInputList.Clear();

            string sLine = null;
            // If the file is missing, the snapshot text is not touched and keeps whatever it held
            // before.
            if (File.Exists(this.sHostFilePath))
            {
                // FileShare.ReadWrite lets the read go ahead while another process still has the
                // file open for writing.
                var stream = new FileStream(this.sHostFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                // Encoding.Default is the same encoding BlockShield uses to write the snapshot
                // back, so the text is written in the form it was read.
                var reader = new StreamReader(stream, Encoding.Default);
                while ((sLine = reader.ReadLine()) != null)
                {
                    if (!sLine.StartsWith("#"))
                    {
                        if (this.rMatchHostFileVal.IsMatch(sLine))
                        {
                            // Match runs again for each group, and Result("$1") expands group 1 of
                            // that match into the key.
                            var sKey = rMatchHostFileVal.Match(sLine).Result("$1");
                            var sValue = rMatchHostFileVal.Match(sLine).Result("$2");
                            // Duplicate lines are all added, in file order.
                            kvpInputList.Add(new KeyValuePair<string, string>(sKey, sValue));
                        }
                    }
                }

                // The snapshot is what BlockShield writes back to the hosts file. It must be
                // refreshed whenever a change is accepted, or blocking would roll the file back to
                // an older state.
                if (bCaptureContents == true)
                {
                    // The line loop left the reader at end of file. Rewinding the stream and
                    // dropping the reader's buffer makes ReadToEnd return the whole file again.
                    stream.Position = 0;
                    reader.DiscardBufferedData();
                    // The same StringBuilder is emptied and refilled, so BlockShield always sees
                    // the latest capture.
                    LastReadHostFile.Remove(0, LastReadHostFile.Length);
                    LastReadHostFile.Append(reader.ReadToEnd());
                }

                // Closing the reader also closes the underlying stream; Dispose afterwards has
                // nothing left to release.
                reader.Close();
                stream.Dispose();
            }
        }


        /// <summary>
        /// This routine detects a change to the Hosts file ONLY and triggers routines to respond to the change detected
        /// </summary>
        public void CompareHostFiles()
        {
            try
            {
                // false keeps the snapshot at the text from before the change, so a block can
                // restore it.
                this.GetHostsFileData(ref this.kvpNowHostFile, false);
                // Entries that did not exist in the baseline are shown whenever there are any. If
                // there are none, the baseline and the snapshot are quietly re-read and no nag
                // appears.
                if (kvpNowHostFile.Except(kvpListHostFile).Any())
                {
                    // Only non identical items are shown in a notification
                    var kvpDiff = this.kvpNowHostFile.Except(this.kvpListHostFile).ToList<KeyValuePair<string, string>>();
                    foreach (KeyValuePair<string, string> eResult in kvpDiff)
                    {
                        // Notify the user of the change detected.
                        ShowNag(eResult, cEnums.eShieldType.HostFileMonitor);
                        // This runs on the UI thread because it is queued by BeginInvoke. The
                        // pause spaces out the nag windows and blocks the UI for 100 ms per entry.
                        System.Threading.Thread.Sleep(100);
                    }

                    kvpDiff.Clear();
                    // Returning here leaves the baseline and snapshot at their state before the
                    // change until a nag button is used. Allow re-reads them through ResetShield,
                    // and Block rewrites the file from the snapshot. If the user does neither, the
                    // same pairs are reported again at the next change.
                    return;
                }
                else
                {
                    // Nothing new was found, for example because a line was deleted or a comment
                    // was edited. The changed file quietly becomes the new baseline and snapshot.
                    this.GetHostsFileData(ref this.kvpListHostFile, true);
                }
            }
            catch (Exception e_err)
            {
                oUtils.WriteToFile(String.Format("{0} Error -- CompareFiles: {1}", this, e_err.Message));
            }
        }
        
        
        /// <summary>
        /// Blocks the detected change when the user chooses to block it from the notification
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbtnActionHostOverwrite(object sender, EventArgs e)
        {
            // Declared outside the try block so that finally can close the nag even when
            // BlockShield throws.
            ASP.Nags.frmShieldNotify frmShieldNag = null;
            try
            {
                // The sender is the nag's Block button. FindForm returns the nag, which carries
                // the shield type, the detail string and the don't-ask-again choice.
                frmShieldNag = (ASP.Nags.frmShieldNotify)((cMultiResButton)sender).FindForm();
                // Block the change
                this.BlockShield(frmShieldNag.chkDontAskAgain.Checked, frmShieldNag.ShieldType, frmShieldNag.ShieldActualDetail);
            }
            catch (Exception e_err)
            {
                oUtils.WriteToFile(String.Format("{0} Error -- cbtnActionHostOverwrite: {1}", this, e_err.Message));
            }
            finally 
            {
                // The nag is null when the cast or lookup failed, and then there is nothing to
                // close.
                if (frmShieldNag != null)
                    frmShieldNag.CloseApp();
                // Ensure that the modification event does not respond to the block action
                Application.DoEvents();
            }
        }

        /// <summary>
        /// The file watcher and the registry monitor are switched off before writing, so that this
        /// method's own write is not reported as a new change.
        /// </summary>
        public void BlockShield(bool bSaveState, cEnums.eShieldType oShieldType, string sPathifSaved)
        {
            try
            {
                //Break event triggering loop
                this.fswHostFileMon.EnableRaisingEvents = false;
                // The registry monitor is detached here and rebuilt in the finally block by
                // InitIEHomeMonitor. That also re-reads the baseline values, so the reverted start
                // page becomes the new reference.
                StopRegistryMonitor(true);

                // Shield types not listed here write nothing. The decision is still saved if
                // requested, and both monitors are restarted.
                switch (oShieldType)
                {
                    case cEnums.eShieldType.HostFileMonitor:
                        // An empty snapshot means the file was never captured, and writing it
                        // would empty the hosts file, so nothing is written.
                        if (!String.IsNullOrEmpty(this.LastReadHostFile.ToString()))
                        {
                            // Logs the encoding name and the full snapshot text before the write.
                            oUtils.WriteToFile("Encoding Type: " + Encoding.Default.EncodingName);
                            oUtils.WriteToFile("Last File Read : " + LastReadHostFile.ToString());

                            // Overwrites the hosts file with the captured text, using the
                            // Encoding.Default that the read used. Every pair added since the
                            // snapshot is removed, not only the one the nag named.
                            oUtils.WriteToFile(this.LastReadHostFile.ToString(), this.sHostFilePath, false, false, Encoding.Default);
                        }
                        else
                        {
                            oUtils.WriteToFile(String.Format("{0} - Error -- BlockShield: No data for host file", this));
                        }
                        break;
                    case cEnums.eShieldType.IEHomePageMonitor:
                        // Opened writable at HKCU\HOMEPAGE_SUBKEYTOWATCH\main, the same key that
                        // InitIEHomeMonitor reads its baseline from.
                        RegistryKey oKeyIE = Registry.CurrentUser.OpenSubKey(string.Format(@"{0}\{1}", cGlobal.HOMEPAGE_SUBKEYTOWATCH, ucInternetShield.IEHOME_SUBKEYTOWATCH), true);
                        // The start page is reset only when a baseline value was captured.
                        if ((oKeyIE != null) && (oGummyVals.Count > 0))
                            oKeyIE.SetValue(ucInternetShield.IEHOME_VALUETOWATCH, ucInternetShield.IEHOME_REVERT_VALUE);
                        break;
                }

                // A saved block is stored with Allowed = 0, so later matching changes are blocked
                // without asking.
                if (bSaveState)
                    cGlobal.oScanSettings.AddShieldEvent(oShieldType, 0, sPathifSaved);
            }
            catch (Exception e_err)
            {
                oUtils.WriteToFile(String.Format("{0} Error -- btnHostCmd_Click: {1}", this, e_err.Message));
            }
            finally
            {
                // The watcher is re-enabled even when the write failed. The InitIEHomeMonitor call
                // that follows starts a monitor whether or not start-page protection is enabled;
                // ShowNag then drops events that have no stored decision.
                this.fswHostFileMon.EnableRaisingEvents = true;
                // Restart Registry monitor (always call this from finally blocks so it's always executed)
                InitIEHomeMonitor();
            }
        }


        /// <summary>
        /// Allowing a hosts change re-reads the file, so the changed pairs become part of the
        /// baseline and the snapshot. A saved allow is stored with Allowed = 1.
        /// </summary>
        private void ResetShield(bool bSaveState, cEnums.eShieldType oShieldType, string sPathifSaved)
        {
            switch (oShieldType)
            {
                case cEnums.eShieldType.HostFileMonitor:
                    // true refreshes the snapshot as well, so a later block restores the file with
                    // the pairs just allowed.
                    this.GetHostsFileData(ref this.kvpListHostFile, true);
                    break;
                // Nothing is needed here, because oReg_RegChanged already re-read oGummyVals after
                // the event, so the allowed page is already the baseline.
                case cEnums.eShieldType.IEHomePageMonitor:
                    break;
            }

            if (bSaveState)
                cGlobal.oScanSettings.AddShieldEvent(oShieldType, 1, sPathifSaved);
        }


        /// <summary>
        /// Under some circumstances This 'do action' routine is called after the user sees a nag and decides no action is necessary
        /// Defined Circumstances: 
        /// 'Do action' only
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbtnActionResetHost(object sender, EventArgs e)
        {
            ASP.Nags.frmShieldNotify frmShieldNag = null;
            try
            {
                // Same lookup as in the Block handler: the Allow button's form is the nag.
                frmShieldNag = (ASP.Nags.frmShieldNotify)((cMultiResButton)sender).FindForm();
                // Allow the change
                this.ResetShield(frmShieldNag.chkDontAskAgain.Checked, frmShieldNag.ShieldType, frmShieldNag.ShieldActualDetail);
            }
            catch (Exception e_err)
            {
                oUtils.WriteToFile(String.Format("{0} Error -- cbtnActionResetHost: {1}", this, e_err.Message));
            }
            finally 
            {
                // The close is routed through ControlExtensions.UIThread. The don't-ask-again
                // choice has already been stored by ResetShield at this point.
                if (frmShieldNag != null)
                    ControlExtensions.UIThread(frmShieldNag, () => frmShieldNag.Close());
            }
        }

        /// <summary>
        /// Raised on the UI thread, because InitializeComponent sets the watcher's
        /// SynchronizingObject to this control.
        /// </summary>
        private void HostsFile_Changed(object sender, FileSystemEventArgs e)
        {
            try
            {
                // The modified date can fire >1 event and we are only interested in the first
                DateTime sCurLastWrite = File.GetLastWriteTime(e.FullPath);
                // One save can raise several Changed events carrying the same write time; only the
                // first is acted on.
                if (sCurLastWrite != this.dtLastModTime)
                {
                    // The name is compared in lower case, although Filter already limits events to
                    // this file. The stored write time is updated even when this check fails.
                    if (e.Name.ToLower() == "hosts")
                    {
                        // Comparison is queued to the UI thread because it may open nag windows.
                        this.BeginInvoke((MethodInvoker)(() => CompareHostFiles()));
                    }
                    // Update the file modified date
                    this.dtLastModTime = sCurLastWrite;
                }
            }
            catch (Exception e_err)
            {
                oUtils.WriteToFile(String.Format("{0} Error -- FileMonPage_Changed: {1}", this, e_err.Message));
            }
        }


        /// <summary>
        /// This routine shows or hides the IE homepage protection according to the users registration status
        /// </summary>
        public void showInternetShiels()
        {
            try
            {
                // Unregistered or expired copies see the trial nag and are moved to the protection
                // panel instead of this list.
                if (!(cGlobal.cRegDetails.IsRegistered && !cGlobal.cRegDetails.IsExpired))
                {
                    // The trial nag may open the registration dialog; see ShowShieldNag.
                    ShowShieldNag();

                    butHostShieldCommand_Click(null, null); // Favour this overload because it doesn't remove focus on the parent window.
                    return;
                }

                // Rebinds the grid from the stored start-page events, so RowCount below reflects
                // the current list.
                GetIEHomeShieldEventList();
                // Check if there are any IE homepage changes blocked.
                if (oHostShieldDGV.RowCount < 1)
                {
                    /****** Show a dialog if there are no Blocked IE changes ******/
                    cMessageBox.Show((frmMain)this.Parent, ScanEngine.Core.cResourceManager.LoadString("IDS_NO_IEHOME_CHANGES"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);

                    ((frmMain)this.Parent).oProtectionUI.Visible = true;
                    ((frmMain)this.Parent).oProtectionUI.InitControl();
                    ((frmMain)this.Parent).oProtectionUI.BringToFront();
                }
            }
            catch (Exception e_err)
            {
                // Errors here, including a Parent that is not a frmMain, end the method quietly
                // without logging.
                return;
            }
        }

        /// <summary>
        /// Reads the baseline first and then replaces any existing monitor with a new one, so
        /// events start only after oGummyVals holds the values they are compared against. It is
        /// called after every BlockShield and when protection is turned on.
        /// </summary>
        public void InitIEHomeMonitor()
        {
            // Retrieve Original Gummy Values ------------------------------------------------------------
            oGummyVals = oUtils.GetRegistryExtWithValue(ASP.UserControls.ucInternetShield.IEHOME_SUBKEYTOWATCH, Registry.CurrentUser, 
                cGlobal.HOMEPAGE_SUBKEYTOWATCH, ASP.UserControls.ucInternetShield.IEHOME_VALUETOWATCH, string.Empty);
            // Any earlier monitor is stopped and its handlers are removed so that events are not
            // raised twice.
            if (this.oReg != null)
            {
                oReg.Stop();
                oReg.RegChanged -= new EventHandler(oReg_RegChanged);
                oReg.Error -= new ErrorEventHandler(oReg_Error);
                oReg = null;
            }

            // Watches HOMEPAGE_SUBKEYTOWATCH in HKCU. The "main" subkey and the "start page" value
            // are picked out later by GetChangedRegValue through the utility read.
            oReg = new cRegistryMonitor(RegistryHive.CurrentUser, cGlobal.HOMEPAGE_SUBKEYTOWATCH);
            this.oReg.RegChanged += new EventHandler(oReg_RegChanged);
            this.oReg.Error += new ErrorEventHandler(oReg_Error);
            // Started last, after both handlers are attached, so no event is raised without a
            // subscriber.
            this.oReg.Start();
        }

        // Checks for key name exclusion in url string
        internal bool IsUrlInShieldExclusionList(string sKeyName)
        {
            try
            {
                // A single-entry list; any further lowercase patterns added here are tested in the
                // same way.
                var tblMatch = new List<string>() { cGlobal.IEHOME_DEFAULT.ToLower() };
                // This is a case-insensitive substring test, so any URL that contains the default
                // page text counts as excluded.
                if (tblMatch.FirstOrDefault(x => sKeyName.ToLower().Contains(x)) != null)
                    return true;
            }
            catch (Exception e_err)
            {
                // A null sKeyName throws on ToLower and is logged here, and the URL then counts as
                // not excluded.
                oUtils.WriteToFile(String.Format("{0} Error -- IsUrlInShieldExclusionList: {1}", this, e_err.Message));
                return false; 
            }

            return false;
        }

        /// <summary>
        /// Only worker thread
        /// </summary>
        private void oReg_RegChanged(object sender, EventArgs e)
        {
            try
            {
                // This initial pair is always replaced, because GetChangedRegValue must assign its
                // out parameter.
                KeyValuePair<string, string> oNewVal = new KeyValuePair<string, string>("", "");

                if (GetChangedRegValue(out oNewVal))
                {
                    // Process the detected change....
                    if (!oNewVal.Value.ToLower().Equals(cGlobal.IEHOME_DEFAULT))
                        if (!String.IsNullOrEmpty(oNewVal.Value.Trim()))                // Catch a blanked out environment (Win 7/Vista)
                            if (!IsUrlInShieldExclusionList(oNewVal.Value))
                                ShowNag(oNewVal, cEnums.eShieldType.IEHomePageMonitor);
                }
                // The baseline is refreshed after every event, so each change is reported once
                // even if the user ignores the nag.
                oGummyVals = oUtils.GetRegistryExtWithValue(ASP.UserControls.ucInternetShield.IEHOME_SUBKEYTOWATCH, Registry.CurrentUser, cGlobal.HOMEPAGE_SUBKEYTOWATCH, 
                    ASP.UserControls.ucInternetShield.IEHOME_VALUETOWATCH, string.Empty);
            }
            catch (Exception e_err)
            {
                // A failure before the refresh above skips it, so the same difference can be
                // reported again at the next event.
                oUtils.WriteToFile(String.Format("{0} Error -- oReg_RegChanged: {1}", this, e_err.Message));
            }
        }


        /// <summary>
        /// This method brings the nag to the user front and center and allows them to make a choice on how to handle the event detected
        /// </summary>
        /// <param name="sUpdatedVal"></param>
        /// <param name="oShieldType"></param>
        public void ShowNag(KeyValuePair<string, string> sUpdatedVal, cEnums.eShieldType oShieldType)
        {
            if (this.InvokeRequired)
            {
                // Registry change events arrive on a worker thread, so the call is re-posted to
                // the UI thread before any form is built or shown.
                this.BeginInvoke(new Action<KeyValuePair<string, string>, cEnums.eShieldType>(ShowNag), new object[] { sUpdatedVal, oShieldType });
                return;
            }

            try
            {
                string sTitle = string.Empty;
                string sHeading = string.Empty;
                string sDetail = string.Empty;
                string sActualDetail = string.Empty;

                switch (oShieldType)
                {
                    case cEnums.eShieldType.HostFileMonitor:
                        sTitle = cResourceManager.LoadString("IDS_HOSTS_FILE_MON");
                        sHeading = cResourceManager.LoadString("IDS_HOSTS_FILE_NOTIFY_HEADING");
                        // The resource format receives the pair's first token as {0} and its
                        // second token as {1}.
                        sDetail = string.Format(ScanEngine.Core.cResourceManager.LoadString("IDS_HOSTS_FILE_NOTIFY_DETAIL"), sUpdatedVal.Key, sUpdatedVal.Value);
                        // The stored and matched form is "key:value", for example "gamma:delta".
                        // This exact string is what AddShieldEvent saves and what the lookup below
                        // compares.
                        sActualDetail = string.Format("{0}:{1}", sUpdatedVal.Key, sUpdatedVal.Value);    // Just for retaining data
                        break;
                    case cEnums.eShieldType.IEHomePageMonitor:
                        sTitle = cResourceManager.LoadString("IDS_INTERNET_SHIELDS");
                        sHeading = cResourceManager.LoadString("IDS_IE_SHIELD_HIJACKED_NOTIFY_HEADING");
                        // For the start page, the URL is both the text shown and the stored key.
                        sActualDetail = sDetail = sUpdatedVal.Value;
                        break;
                }

                // Check for disabled Shield settings
                cShieldEventItem[] itms = cGlobal.oScanSettings.ShieldEventList.Where(x => x.Path.ToLower() == sActualDetail.ToLower() && x.ShieldType == oShieldType).ToArray();
                // The on/off settings are checked only when no decision is stored. A remembered
                // allow or block is still applied while a shield is turned off.
                if (itms.Count() == 0)
                {
                    // At the point where this script detects a change and appears to NOT process it is due to the state of the Shield here:
                    // IE for example must be enabled
                    // Hosts Shield must be enabled
                    if (oShieldType == cEnums.eShieldType.IEHomePageMonitor && !cGlobal.oScanSettings.IEHomeScanEnabled)
                        return;
                    else if (oShieldType == cEnums.eShieldType.HostFileMonitor && !cGlobal.oScanSettings.HostShieldEnabled)
                        return;

                    // The non-modal Show lets several nags be open at once, for example one per
                    // new hosts pair. Each nag carries its own type and detail back to the button
                    // handlers.
                    var frmShieldNag = new ASP.Nags.frmShieldNotify(oShieldType)
                    {
                        ShieldActualDetail = sActualDetail,
                        ShieldTitle = sTitle,
                        ShieldDescHeading = sHeading,
                        ShieldDescDetail = sDetail,

                        AllowActionText = ScanEngine.Core.cResourceManager.LoadString("IDS_IE_SHIELD_BUTTON_ALLOW"),
                        BlockActionText = ScanEngine.Core.cResourceManager.LoadString("IDS_IE_SHIELD_BUTTON_BLOCK")
                    };
                    
                    // Allow goes to ResetShield through cbtnActionResetHost, and Block goes to
                    // BlockShield through cbtnActionHostOverwrite. Both read the don't-ask-again
                    // box to decide whether to store the choice.
                    frmShieldNag.cbtnAllow.Click += new EventHandler(cbtnActionResetHost);
                    frmShieldNag.cbtnBlock.Click += new EventHandler(cbtnActionHostOverwrite);
                    frmShieldNag.Show();
                }
                else if (cGlobal.oScanSettings.ShieldEventList.First(x => x.Path.ToLower() == sActualDetail.ToLower() && x.ShieldType == oShieldType).Allowed == 1)
                {
                    this.ResetShield(false, oShieldType, sActualDetail);
                }
                else
                {
                    // Any other Allowed value blocks at once without a nag. For example, a stored
                    // 0 for "gamma:delta" rewrites the hosts file from the snapshot as soon as
                    // that pair appears.
                    this.BlockShield(false, oShieldType, sActualDetail);
                }
            }
            catch (Exception e_err)
            {
                oUtils.WriteToFile(String.Format("{0} Error -- ShowNag: {1}", this, e_err.Message));
            }
        }


        /// <summary>
        /// This routine compares the original values read on startup to the current values of the registry
        /// If the values don't match, output parameter kvpGetUpdatedVal is populated and method returns true
        /// </summary>
        private bool GetChangedRegValue(out KeyValuePair<string, string> kvpGetUpdatedVal)
        {
            bool bRetVal = false;
            // Set first, so the out parameter holds an empty pair on every false return, including
            // after an exception.
            kvpGetUpdatedVal = new KeyValuePair<string, string>(String.Empty, String.Empty);
            try
            {
                // Read current values every time this routine fires
                Dictionary<string, string> curRegVals = null;
                curRegVals = oUtils.GetRegistryExtWithValue(ASP.UserControls.ucInternetShield.IEHOME_SUBKEYTOWATCH, Registry.CurrentUser, cGlobal.HOMEPAGE_SUBKEYTOWATCH, ASP.UserControls.ucInternetShield.IEHOME_VALUETOWATCH, string.Empty);
                if (curRegVals != null)
                {
                    // Only if the RegValue count is = to the EXPECTED VALUE count. We don't invoke the below code to complain that 'Values are missing'.
                    if (curRegVals.Keys.Count == oGummyVals.Count)
                    {
                        // Returns on the first key whose value differs; keys missing from the
                        // baseline are skipped. Example: with baseline {K: "a"}, a current {K:
                        // "b"} gives (K, "b") and true, while a current {K: "a"} gives false.
                        foreach (KeyValuePair<string, string> kvpNew in curRegVals)
                        {
                            if (oGummyVals.ContainsKey(kvpNew.Key))
                            {
                                if (!oGummyVals[kvpNew.Key].Equals(kvpNew.Value))
                                {
                                    kvpGetUpdatedVal = kvpNew;
                                    bRetVal = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                // If the read returned null, this line throws; the catch logs it and the method
                // returns false.
                curRegVals.Clear();
            }
            catch (Exception e_err)
            {
                oUtils.WriteToFile(String.Format("{0} Error -- GetChangedRegValue: {1}", this, e_err.Message));
            }
            return bRetVal;
        }


        /// <summary>
        /// Stops and releases the monitor. Nothing here restarts it, so start-page watching resumes
        /// only at the next InitIEHomeMonitor call, which happens after a block or when protection
        /// is turned on.
        /// </summary>
        private void oReg_Error(object sender, ErrorEventArgs e)
        {
            if (this.InvokeRequired)
            {
                // Queued to the UI thread so the monitor is stopped on the same thread that
                // creates it.
                this.BeginInvoke(new ErrorEventHandler(oReg_Error), new object[] { sender, e });
                return;
            }

            this.StopRegistryMonitor(true);
        }

        public void StopRegistryMonitor(bool DetachHandlers)
        {
            if (this.oReg != null)
            {
                // Stop is called only while the monitor reports that it is running.
                if (oReg.IsMonitoring)
                    oReg.Stop();

                // With false, the monitor is only stopped and kept, handlers included. With true,
                // it is also released.
                if (DetachHandlers)
                {
                    this.oReg.RegChanged -= new EventHandler(oReg_RegChanged);
                    this.oReg.Error -= new ErrorEventHandler(oReg_Error);
                    // The reference is cleared so that the next InitIEHomeMonitor builds a fresh
                    // monitor instead of reusing a stopped one.
                    this.oReg = null; //Ensure the reference is invalid- MOST IMPORTANT
                }
            }
        }

        public void ShowShieldNag()  // Simple show shield nag proprietary of Internet Shields
        {
            try
            {
                // The trial form is shown and closed through frmMain's Progress methods. Its
                // ShowRegistrationForm flag then decides whether the registration dialog opens
                // next.
                var frmShieldTrial = new ASP.Nags.frmShieldTrial();
                frmShieldTrial.Owner = (frmMain)this.Parent;
                ((frmMain)this.Parent).Progress_Show(frmShieldTrial, true);
                ((frmMain)this.Parent).Progress_Close(frmShieldTrial);

                // Switch us over to register
                if (frmShieldTrial.ShowRegistrationForm)
                    ((frmMain)this.Parent).ofrmHelp_oOpenForm_CloseMe_Event(cEnums.eOpenHelpMenuItem.RegistrationDialog);
            }
            catch (Exception e_err)
            {
                oUtils.WriteToFile(String.Format("{0} Error -- ShowShieldNag: {1}", this, e_err.Message));
            }
        }

        private void butIEHomePageCommand_Click(object sender, EventArgs e)
        {
            try
            {
                // Unregistered or expired copies get the trial nag, and the setting is left
                // unchanged.
                if (!(cGlobal.cRegDetails.IsRegistered && !cGlobal.cRegDetails.IsExpired))
                {
                    ShowShieldNag();
                    return;
                }

                // Flips the stored setting; everything below reads the new value.
                cGlobal.oScanSettings.SetShieldSettings(cEnums.eShieldType.IEHomePageMonitor, !cGlobal.oScanSettings.IEHomeScanEnabled);

                // Applies the setting that was just toggled: a monitor runs only while start-page
                // protection is on.
                if (cGlobal.oScanSettings.IEHomeScanEnabled)
                    this.InitIEHomeMonitor();
                else
                    this.StopRegistryMonitor(true);

                // Save an electronic imprint of the setting command
                if (cGlobal.oScanSettings.IEHomeScanEnabled)
                {
                    // InitIEHomeMonitor replaces any running monitor, so this second call rebuilds
                    // it and re-reads the baseline again.
                    InitIEHomeMonitor();
                    // The button names the action the next click will perform, so it shows the
                    // "off" text while protection is on.
                    butIEHomePageCommand.Text = ScanEngine.Core.cResourceManager.LoadString("IDS_TURN_IE_PROTECT_OFF");
                }
                else
                {
                    // If the monitor was already released, oReg is null and this call does
                    // nothing.
                    StopRegistryMonitor(true);
                    butIEHomePageCommand.Text = ScanEngine.Core.cResourceManager.LoadString("IDS_TURN_IE_PROTECT_ON");
                }

                // Invalidate makes the custom button repaint with its new text.
                butIEHomePageCommand.Invalidate();
            }
            catch (Exception e_err)
            {
                oUtils.WriteToFile(String.Format("{0} Error -- btnIeCommand_Click: {1}", this, e_err.Message));
            }
        }

        /// <summary>
        /// This method populates the IE ListView control if this IE hijacker shield is enabled
        /// </summary>
        public void GetIEHomeShieldEventList()
        {
            try 
	        {
                // Columns are cleared first so that repeated refreshes do not stack extra checkbox
                // columns.
                this.oHostShieldDGV.Columns.Clear();
                // Only start-page events are listed here, although hosts decisions are stored
                // through the same AddShieldEvent call.
                DataSet oIEShieldEvents = cGlobal.oScanSettings.GetShieldEvents(cEnums.eShieldType.IEHomePageMonitor);
                // When no table is returned, the grid is not rebound, and only the button state
                // below is updated.
                if (oIEShieldEvents.Tables.Count > 0)
	            {
		            this.oHostShieldDGV.DataSource = oIEShieldEvents.Tables[0];

                    oIEShieldEvents.Tables[0].Columns[0].ColumnName = ScanEngine.Core.cResourceManager.LoadString("IDS_ITEMDESC");
                    oIEShieldEvents.Tables[0].Columns[1].ColumnName = ScanEngine.Core.cResourceManager.LoadString("IDS_ACCESS");

                    // The header cell is created once and reused. SelectAll is reset because the
                    // newly inserted checkbox column starts unchecked.
                    if (oIEHomeDGVHdr == null)
                        oIEHomeDGVHdr = new DataGridViewCustomHeaderCell();
                    oIEHomeDGVHdr.SelectAll = false;

                    // Inserting the checkbox at index 0 shifts the data columns by one, which is
                    // the order eShieldListCol follows.
                    this.oHostShieldDGV.Columns.Insert(0, new DataGridViewCheckBoxColumn());
                    this.oHostShieldDGV.Columns[(int)eShieldListCol.CheckBox].HeaderCell = oIEHomeDGVHdr;
                    this.oHostShieldDGV.Columns[(int)eShieldListCol.CheckBox].Resizable = DataGridViewTriState.False;
                    this.oHostShieldDGV.Columns[(int)eShieldListCol.CheckBox].Width = 50;
                    this.oHostShieldDGV.Columns[(int)eShieldListCol.Item].Width = 350;
                    this.oHostShieldDGV.Columns[3].Visible = false;   //LogID is col 3
                    // The access column fills the remaining width, for example 813 - 50 - 350 - 2
                    // = 411 pixels.
                    this.oHostShieldDGV.Columns[(int)eShieldListCol.Access].Width = oHostShieldDGV.Width - this.oHostShieldDGV.Columns[(int)eShieldListCol.CheckBox].Width - this.oHostShieldDGV.Columns[(int)eShieldListCol.Item].Width - 2;
                       
                    // The header font is set in pixels (11.25 px bold), unlike the 11.25 pt font
                    // in the designer's header style.
                    this.oHostShieldDGV.ColumnHeadersDefaultCellStyle.Font = new Font(oHostShieldDGV.ColumnHeadersDefaultCellStyle.Font.Name, 11.25f, FontStyle.Bold, GraphicsUnit.Pixel);
	            }
                // Restore is enabled only when at least one event is listed.
                this.butHostShieldCommand.Enabled = oHostShieldDGV.RowCount > 0;
			}
	        catch (Exception e_err)
	        {
                oUtils.WriteToFile(String.Format("{0} Error -- GetIEHomeShieldEventList: {1}", this, e_err.Message));
	        }
        }
        

        private void btnResetHostGrd_Click(object sender, EventArgs e)
        {
            try
            {
                // Brings the toggle's text in line with the saved setting before the grid is
                // reloaded.
                this.butIEHomePageCommand.Text = cGlobal.oScanSettings.IEHomeScanEnabled ? ScanEngine.Core.cResourceManager.LoadString("IDS_TURN_IE_PROTECT_OFF") : ScanEngine.Core.cResourceManager.LoadString("IDS_TURN_IE_PROTECT_ON");
                GetIEHomeShieldEventList();
            }
	        catch (Exception e_err)
	        {
                oUtils.WriteToFile(String.Format("{0} Error -- btnResetHostGrd_Click: {1}", this, e_err.Message));
	        }
        }

        /// <summary>
        /// Called by the column header check box OR the Control key+A keypress
        /// </summary>
        private void SelectAllItems(bool bSelectAll, int iColumnIndex)
        {
            // Only a column index of 1 passes, which is the value dgvIEHome_ColHdrMouseClick
            // passes. The call from dgvAllThreats_ColHdrMouseClick with 0 has no effect.
            if ((iColumnIndex == 1) && (oHostShieldDGV != null) && (oHostShieldDGV.Rows.Count > 0))
            {
                // SelectRows applies the inverse of SelectAll to every row. The flag is flipped
                // before the call and set to the requested state afterwards, so the rows end up
                // checked when bSelectAll is true.
                oIEHomeDGVHdr.SelectAll = !bSelectAll;
                // Example with 3 rows and bSelectAll true: SelectAll becomes false, SelectRows
                // checks and selects rows 0 to 2, adds them to SelectedRows and sets TotalSelected
                // to 3, and then SelectAll is set to true. With bSelectAll false, the rows are
                // unchecked, SelectedRows is cleared and TotalSelected is set to 0.
                SelectRows(oHostShieldDGV, oIEHomeDGVHdr, 0, -1);
                oIEHomeDGVHdr.SelectAll = bSelectAll;

                this.oHostShieldDGV.Refresh();
            }
        }

        /// <summary>
        /// Key routine responsible for selecting data grid view items as they are clicked on
        /// </summary>
        private void SelectRows(DataGridView dgvToSelect, DataGridViewCustomHeaderCell dgvHdr, int iColumnIndex, int iRowIndex)
        {
            try
            {
                // The clicked cell is recorded before any branch runs, including for header clicks
                // (row -1).
                m_iLastColumnIndex = iColumnIndex;
                m_iLastRowIndex = iRowIndex;

                bool bInputCellVal = false;
                bool bColSelectAll = false;
                // Column 0 is the checkbox column, and a row index of -1 means the header was
                // clicked.
                if (iColumnIndex == 0)                      // Header Cell
                {
                    this.m_bLockSelectAll = false;

                    if (iRowIndex == -1)                    // Column Header Clicked
                    {
                        //Select ALL rows
                        for (int i = 0; i < dgvToSelect.Rows.Count; i++)
                        {
                            // Rows take the opposite of the header's current SelectAll. This
                            // method does not flip SelectAll in this branch; its callers set it.
                            dgvToSelect.Rows[i].Cells[0].Value = !dgvHdr.SelectAll;
                            dgvToSelect.Rows[i].Selected = !dgvHdr.SelectAll;
                            if (dgvToSelect.Rows[i].Selected)
                            {
                                try
                                {
                                    if (!dgvHdr.SelectedRows.ContainsKey(i))
                                        dgvHdr.SelectedRows.Add(i, string.Empty);
                                }
                                catch { }
                            }
                        }

                        // SelectAll true here means the rows were just unchecked, so the tracking
                        // is cleared; otherwise every row is counted.
                        if (dgvHdr.SelectAll)
                        {
                            dgvHdr.SelectedRows.Clear();
                            dgvHdr.TotalSelected = 0;
                        }
                        else
                            dgvHdr.TotalSelected = dgvToSelect.Rows.Count;
                    }
                    else
                    {
                        //Select selected row only
                        if (dgvToSelect.Rows[iRowIndex].Cells[0].Value != null)
                            bInputCellVal = (bool)dgvToSelect.Rows[iRowIndex].Cells[0].Value;

                        // An unset cell counts as unchecked, so the first click on a freshly
                        // loaded row checks it.
                        dgvToSelect.Rows[iRowIndex].Cells[0].Value = !bInputCellVal;
                        dgvToSelect.Rows[iRowIndex].Selected = !bInputCellVal;

                        // Checking a row sets m_bShiftDown, which lets the counter step below add
                        // one for this click.
                        if (dgvToSelect.Rows[iRowIndex].Selected)
                            this.m_bShiftDown = true;

                        // The header box is checked only when every other row is also checked.
                        bColSelectAll = !bInputCellVal;
                        if (bColSelectAll)
                        {
                            // Example with 3 rows where rows 0 and 1 are checked: clicking row 2
                            // checks it, the loop finds no unchecked row, and SelectAll becomes
                            // true. If row 1 were unchecked, the loop would stop there and
                            // SelectAll would be false.
                            for (int i = 0; i < dgvToSelect.Rows.Count; i++)
                            {
                                if (i != iRowIndex)
                                {
                                    if (dgvToSelect.Rows[i].Cells[0].Value == null)
                                    {
                                        bColSelectAll = false;
                                        break;
                                    }
                                    else if (!(bool)dgvToSelect.Rows[i].Cells[0].Value)
                                    {
                                        bColSelectAll = false;
                                        break;
                                    }
                                }
                            }
                        }

                        dgvHdr.SelectAll = bColSelectAll;
                    }
                }

                // Refresh repaints the header so that its checkbox shows the new SelectAll.
                dgvToSelect.Refresh();

                // Clicks on columns other than 0 skip the toggle above. For those clicks, only the
                // grid's own row selection decides whether the row is added to or removed from
                // SelectedRows.
                if (iRowIndex > -1)
                {
                    // Handle the row selected/deselected events
                    if (dgvToSelect.Rows[iRowIndex].Selected)
                    {
                        if ((Convert.ToBoolean(dgvToSelect.Rows[iRowIndex].Cells[0].Value)) && (this.m_bShiftDown))
                        {
                            //Select with shift multiple rows only
                            if (dgvHdr.TotalSelected < dgvToSelect.Rows.Count)
                                dgvHdr.TotalSelected = dgvHdr.TotalSelected + 1;                  
                        }

                        if (!dgvHdr.SelectedRows.ContainsKey(iRowIndex))
                            dgvHdr.SelectedRows.Add(iRowIndex, string.Empty);
                    }
                    else
                    {
                        // The counter never goes below zero.
                        if (dgvHdr.TotalSelected <= 0)
                            dgvHdr.TotalSelected = 0;
                        else
                        {
                            dgvHdr.TotalSelected = dgvHdr.TotalSelected - 1;

                            dgvHdr.SelectedRows.Remove(iRowIndex);
                        }
                    }
                }
                else if ((iRowIndex == -1) && (iColumnIndex != 0))
                {
                    if (dgvHdr != null)
                        dgvHdr.TotalSelected = 0;

                    dgvHdr.SelectedRows.Clear();
                    dgvHdr.SelectAll = false;
                    dgvToSelect.Refresh();
                }

                // Cleared so that the next call starts without the flag.
                m_bShiftDown = false;
            }
            catch (Exception e_err)
            {
                oUtils.WriteToFile(String.Format("{0} Error -- cboxHeader_Click: {1}", this.ToString(), e_err.Message));
            }
        }

        #region DataGridView(s) events
        private void dgvAllThreats_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                SelectRows((DataGridView)sender, this.oHostShieldDGVHdr, e.ColumnIndex, e.RowIndex);
            }
            catch (Exception err)
            {
                oUtils.WriteToFile(String.Format("{0} Error -- dgvRansomware_CellValueChanged: {1}", this.ToString(), err.Message));
            }
        }

        private void dgvAllThreats_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            try
            {
                if (e.RowIndex == -1)
                    DataGridViewCustomHeaderPainter.Paint(e, this.oHostShieldDGVHdr.SelectAll);
            }
            catch (Exception err)
            {
                oUtils.WriteToFile(String.Format("{0} Error -- dgvAllThreats_CellPainting: {1}", this.ToString(), err.Message));
            }
        }

        private void dgvAllThreats_ColHdrMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            bool bColSelectAll;
            bColSelectAll = this.oHostShieldDGVHdr.SelectAll;
            SelectAllItems(bColSelectAll, 0);
        }

        /// <summary>
        /// Wired to the grid's CellClick in InitializeComponent. Every click, including header
        /// clicks with RowIndex -1, goes to SelectRows with the IE header cell.
        /// </summary>
        private void dgvIEHome_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                SelectRows((DataGridView)sender, this.oIEHomeDGVHdr, e.ColumnIndex, e.RowIndex);
            }
            catch (Exception err)
            {
                oUtils.WriteToFile(String.Format("{0} Error -- dgvRansomware_CellValueChanged: {1}", this.ToString(), err.Message));
            }
        }

        private void dgvIEHome_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            try
            {
                // Only the header row is custom-painted; the painter draws the header checkbox
                // from SelectAll.
                if (e.RowIndex == -1)
                    DataGridViewCustomHeaderPainter.Paint(e, this.oIEHomeDGVHdr.SelectAll);
            }
            catch (Exception err)
            {
                oUtils.WriteToFile(String.Format("{0} Error -- dgvAllThreats_CellPainting: {1}", this.ToString(), err.Message));
            }
        }

        private void dgvIEHome_ColHdrMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            bool bColSelectAll;
            bColSelectAll = this.oIEHomeDGVHdr.SelectAll;
            // The fixed 1 is the value SelectAllItems requires, so a click on any column header
            // passes. The current SelectAll is passed unchanged, and SelectAllItems makes every
            // row match it.
            SelectAllItems(bColSelectAll, 1);
        }
        #endregion

        /// <summary>
        /// Wired to Load in InitializeComponent.
        /// </summary>
        private void ucInternetShield_Load(object sender, EventArgs e)
        {
            InitControl();
        }

        /// <summary>
        /// Also wired to the header label's Click, and called directly with null arguments, which
        /// it ignores. Errors, including a Parent that is not a frmMain, are swallowed.
        /// </summary>
        private void butHostShieldCommand_Click(object sender, EventArgs e)
        {
            try
            {
                ((frmMain)this.Parent).oProtectionUI.Visible = true;
                ((frmMain)this.Parent).oProtectionUI.InitControl();
                ((frmMain)this.Parent).oProtectionUI.BringToFront();
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Wired to the restore button's Click in InitializeComponent.
        /// </summary>
        private void btnRestore_Click(object sender, EventArgs e)
        {
            // Re-enable the currently selected hijacked items
            try
            {
                List<string> oHijackedItem = new List<string>();
                for (int i = 0; i < oHostShieldDGV.RowCount; i++)
                {
                    // Only checked rows are collected, using the item text as the key for
                    // deletion.
                    if (Convert.ToBoolean(oHostShieldDGV.Rows[i].Cells[(int)eShieldListCol.CheckBox].Value))
                        oHijackedItem.Add(Convert.ToString(oHostShieldDGV.Rows[i].Cells[(int)eShieldListCol.Item].Value));
                }

                if (oHijackedItem.Count > 0)
                {
                    if (DialogResult.Yes == cMessageBox.Show((frmMain)this.Parent, ScanEngine.Core.cResourceManager.LoadString("IDS_PENDMBX_CALLOW_SEL_ITEMS"),
                            cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.YesNo, cMessageBox.CMIcon.Question))
                    {
                        // Deleting the stored event removes the remembered block for that page,
                        // and the grid is reloaded afterwards.
                        oHijackedItem.ForEach(x => cGlobal.oScanSettings.DeleteShieldEvent(cEnums.eShieldType.IEHomePageMonitor, x));
                    }
                }
                else
                    cMessageBox.Show((frmMain)this.Parent, ScanEngine.Core.cResourceManager.LoadString("IDS_PENDMBX_CARE_CHOSE_ITEM"), 
                        cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);

                oHijackedItem.Clear();
                oHijackedItem = null;
                // The grid is reloaded whether or not anything was deleted, which also clears
                // every checkbox.
                GetIEHomeShieldEventList();
            }
            catch (Exception err)
            {
                oUtils.WriteToFile(String.Format("{0} Error -- btnRestore_Click: {1}", this.ToString(), err.Message));
            }
        }


        #region Windows Generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components stays null in this class, so only base.Dispose runs, and it disposes the
            // child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.oHostShieldDGV = new System.Windows.Forms.DataGridView();
            this.pboxHostShieldBackline = new System.Windows.Forms.PictureBox();
            this.fswHostFileMon = new System.IO.FileSystemWatcher();
            this.butHostShieldCommand = new System.Windows.Forms.cMultiResButton();
            this.cLabelHostShieldLbl = new System.Windows.Forms.cLabel();
            this.cLabelIEHomePageLbl = new System.Windows.Forms.cLabel();
            this.cLabelHostShieldDesc = new System.Windows.Forms.cLabel();
            this.cLabelIEHomePageDesc = new System.Windows.Forms.cLabel();
            this.butIEHomePageCommand = new System.Windows.Forms.cMultiResButton();
            ((System.ComponentModel.ISupportInitialize)(this.oHostShieldDGV)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pboxHostShieldBackline)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fswHostFileMon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.butHostShieldCommand)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.butIEHomePageCommand)).BeginInit();
            this.SuspendLayout();
            // 
            // oHostShieldDGV
            // 
            this.oHostShieldDGV.AllowUserToAddRows = false;
            this.oHostShieldDGV.AllowUserToDeleteRows = false;
            this.oHostShieldDGV.AllowUserToResizeRows = false;
            this.oHostShieldDGV.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.oHostShieldDGV.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(41)))), ((int)(((byte)(53)))));
            this.oHostShieldDGV.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.oHostShieldDGV.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.oHostShieldDGV.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(74)))));
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(204)))));
            dataGridViewCellStyle1.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(74)))));
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(204)))));
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.oHostShieldDGV.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.oHostShieldDGV.ColumnHeadersHeight = 36;
            this.oHostShieldDGV.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(41)))), ((int)(((byte)(53)))));
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(204)))));
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(41)))), ((int)(((byte)(53)))));
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(204)))));
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.oHostShieldDGV.DefaultCellStyle = dataGridViewCellStyle2;
            this.oHostShieldDGV.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.oHostShieldDGV.EnableHeadersVisualStyles = false;
            this.oHostShieldDGV.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(63)))));
            this.oHostShieldDGV.Location = new System.Drawing.Point(17, 122);
            this.oHostShieldDGV.Name = "oHostShieldDGV";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(74)))));
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(204)))));
            dataGridViewCellStyle3.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(63)))), ((int)(((byte)(74)))));
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(204)))));
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.oHostShieldDGV.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.oHostShieldDGV.RowHeadersVisible = false;
            this.oHostShieldDGV.RowHeadersWidth = 5;
            this.oHostShieldDGV.RowTemplate.DefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(41)))), ((int)(((byte)(53)))));
            this.oHostShieldDGV.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.oHostShieldDGV.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(204)))));
            this.oHostShieldDGV.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(41)))), ((int)(((byte)(53)))));
            this.oHostShieldDGV.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(204)))));
            this.oHostShieldDGV.RowTemplate.Height = 52;
            this.oHostShieldDGV.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.oHostShieldDGV.Size = new System.Drawing.Size(813, 443);
            this.oHostShieldDGV.TabIndex = 161;
            this.oHostShieldDGV.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvIEHome_CellClick);
            this.oHostShieldDGV.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dgvIEHome_CellPainting);
            this.oHostShieldDGV.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvIEHome_ColHdrMouseClick);
            // 
            // pboxHostShieldBackline
            // 
            this.pboxHostShieldBackline.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(61)))), ((int)(((byte)(73)))));
            this.pboxHostShieldBackline.Location = new System.Drawing.Point(14, 63);
            this.pboxHostShieldBackline.Name = "pboxHostShieldBackline";
            this.pboxHostShieldBackline.Size = new System.Drawing.Size(807, 1);
            this.pboxHostShieldBackline.TabIndex = 157;
            this.pboxHostShieldBackline.TabStop = false;
            // 
            // fswHostFileMon
            // 
            this.fswHostFileMon.EnableRaisingEvents = true;
            this.fswHostFileMon.NotifyFilter = System.IO.NotifyFilters.DirectoryName;
            this.fswHostFileMon.SynchronizingObject = this;
            // 
            // butHostShieldCommand
            // 
            this.butHostShieldCommand.BackColor = System.Drawing.Color.Transparent;
            this.butHostShieldCommand.DecreaseFontSizeAccordingToContent = true;
            this.butHostShieldCommand.DialogResult = System.Windows.Forms.DialogResult.None;
            this.butHostShieldCommand.DisabledFont = null;
            this.butHostShieldCommand.DisabledForeColor = System.Drawing.Color.White;
            this.butHostShieldCommand.DisabledIcon = null;
            this.butHostShieldCommand.DownFont = null;
            this.butHostShieldCommand.DownForeColor = System.Drawing.Color.White;
            this.butHostShieldCommand.DownIcon = null;
            this.butHostShieldCommand.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.butHostShieldCommand.ForeColor = System.Drawing.Color.White;
            this.butHostShieldCommand.HoverFont = null;
            this.butHostShieldCommand.HoverForeColor = System.Drawing.Color.White;
            this.butHostShieldCommand.HoverIcon = null;
            this.butHostShieldCommand.IconLeft = 0F;
            this.butHostShieldCommand.IconTop = 0F;
            this.butHostShieldCommand.ImageContainsDisableImage = true;
            this.butHostShieldCommand.LeftImage = global::ASP.Properties.Resources.QR_btn_left;
            this.butHostShieldCommand.Location = new System.Drawing.Point(699, 601);
            this.butHostShieldCommand.MiddleImage = global::ASP.Properties.Resources.QR_btn_mid;
            this.butHostShieldCommand.MinimumFontSize = 7F;
            this.butHostShieldCommand.Name = "butHostShieldCommand";
            this.butHostShieldCommand.NormalFont = new System.Drawing.Font("Segoe UI", 9.75F);
            this.butHostShieldCommand.NormalForeColor = System.Drawing.Color.White;
            this.butHostShieldCommand.NormalIcon = null;
            this.butHostShieldCommand.RightImage = global::ASP.Properties.Resources.QR_btn_right;
            this.butHostShieldCommand.Size = new System.Drawing.Size(132, 38);
            this.butHostShieldCommand.TabIndex = 160;
            this.butHostShieldCommand.TabStop = false;
            this.butHostShieldCommand.Text = "Restore All";
            this.butHostShieldCommand.TextLeft = 0F;
            this.butHostShieldCommand.TextTop = 0F;
            this.butHostShieldCommand.ThreePartImage = true;
            this.butHostShieldCommand.UseIconLeft = false;
            this.butHostShieldCommand.UseIconTop = false;
            this.butHostShieldCommand.UseTextLeft = false;
            this.butHostShieldCommand.UseTextTop = false;
            this.butHostShieldCommand.Click += new System.EventHandler(this.btnRestore_Click);
            // 
            // cLabelHostShieldLbl
            // 
            this.cLabelHostShieldLbl.AlternateFont = null;
            this.cLabelHostShieldLbl.AutoSize = true;
            this.cLabelHostShieldLbl.BackColor = System.Drawing.Color.Transparent;
            this.cLabelHostShieldLbl.Font = new System.Drawing.Font("Segoe UI", 15.75F);
            this.cLabelHostShieldLbl.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(204)))));
            this.cLabelHostShieldLbl.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cLabelHostShieldLbl.Location = new System.Drawing.Point(127, 20);
            this.cLabelHostShieldLbl.MainFont = null;
            this.cLabelHostShieldLbl.Name = "cLabelHostShieldLbl";
            this.cLabelHostShieldLbl.Size = new System.Drawing.Size(22, 34);
            this.cLabelHostShieldLbl.TabIndex = 159;
            this.cLabelHostShieldLbl.Text = "|";
            this.cLabelHostShieldLbl.UseCompatibleTextRendering = true;
            // 
            // cLabelIEHomePageLbl
            // 
            this.cLabelIEHomePageLbl.AlternateFont = null;
            this.cLabelIEHomePageLbl.AutoSize = true;
            this.cLabelIEHomePageLbl.BackColor = System.Drawing.Color.Transparent;
            this.cLabelIEHomePageLbl.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cLabelIEHomePageLbl.Font = new System.Drawing.Font("Segoe UI", 15.75F);
            this.cLabelIEHomePageLbl.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(204)))));
            this.cLabelIEHomePageLbl.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cLabelIEHomePageLbl.Location = new System.Drawing.Point(17, 20);
            this.cLabelIEHomePageLbl.MainFont = null;
            this.cLabelIEHomePageLbl.Name = "cLabelIEHomePageLbl";
            this.cLabelIEHomePageLbl.Size = new System.Drawing.Size(106, 34);
            this.cLabelIEHomePageLbl.TabIndex = 158;
            this.cLabelIEHomePageLbl.Text = "Host Shield";
            this.cLabelIEHomePageLbl.UseCompatibleTextRendering = true;
            this.cLabelIEHomePageLbl.Click += new System.EventHandler(this.butHostShieldCommand_Click);
            // 
            // cLabelHostShieldDesc
            // 
            this.cLabelHostShieldDesc.AlternateFont = null;
            this.cLabelHostShieldDesc.AutoSize = true;
            this.cLabelHostShieldDesc.Font = new System.Drawing.Font("Segoe UI", 9.5F);
            this.cLabelHostShieldDesc.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(204)))));
            this.cLabelHostShieldDesc.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cLabelHostShieldDesc.Location = new System.Drawing.Point(14, 79);
            this.cLabelHostShieldDesc.MainFont = null;
            this.cLabelHostShieldDesc.Name = "cLabelHostShieldDesc";
            this.cLabelHostShieldDesc.Size = new System.Drawing.Size(162, 22);
            this.cLabelHostShieldDesc.TabIndex = 156;
            this.cLabelHostShieldDesc.Text = "Allows Hosts changes";
            this.cLabelHostShieldDesc.UseCompatibleTextRendering = true;
            // 
            // cLabelIEHomePageDesc
            // 
            this.cLabelIEHomePageDesc.AlternateFont = null;
            this.cLabelIEHomePageDesc.AutoSize = true;
            this.cLabelIEHomePageDesc.BackColor = System.Drawing.Color.Transparent;
            this.cLabelIEHomePageDesc.Font = new System.Drawing.Font("Segoe UI", 15.75F);
            this.cLabelIEHomePageDesc.ForeColor = System.Drawing.Color.White;
            this.cLabelIEHomePageDesc.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cLabelIEHomePageDesc.Location = new System.Drawing.Point(157, 20);
            this.cLabelIEHomePageDesc.MainFont = null;
            this.cLabelIEHomePageDesc.Name = "cLabelIEHomePageDesc";
            this.cLabelIEHomePageDesc.Size = new System.Drawing.Size(147, 34);
            this.cLabelIEHomePageDesc.TabIndex = 155;
            this.cLabelIEHomePageDesc.Text = "Hijacke Attempts";
            this.cLabelIEHomePageDesc.UseCompatibleTextRendering = true;
            // 
            // butIEHomePageCommand
            // 
            this.butIEHomePageCommand.BackColor = System.Drawing.Color.Transparent;
            this.butIEHomePageCommand.DecreaseFontSizeAccordingToContent = true;
            this.butIEHomePageCommand.DialogResult = System.Windows.Forms.DialogResult.None;
            this.butIEHomePageCommand.DisabledFont = null;
            this.butIEHomePageCommand.DisabledForeColor = System.Drawing.Color.White;
            this.butIEHomePageCommand.DisabledIcon = null;
            this.butIEHomePageCommand.DownFont = null;
            this.butIEHomePageCommand.DownForeColor = System.Drawing.Color.White;
            this.butIEHomePageCommand.DownIcon = null;
            this.butIEHomePageCommand.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.butIEHomePageCommand.ForeColor = System.Drawing.Color.White;
            this.butIEHomePageCommand.HoverFont = null;
            this.butIEHomePageCommand.HoverForeColor = System.Drawing.Color.White;
            this.butIEHomePageCommand.HoverIcon = null;
            this.butIEHomePageCommand.IconLeft = 0F;
            this.butIEHomePageCommand.IconTop = 0F;
            this.butIEHomePageCommand.ImageContainsDisableImage = true;
            this.butIEHomePageCommand.LeftImage = global::ASP.Properties.Resources.QR_btn_left;
            this.butIEHomePageCommand.Location = new System.Drawing.Point(689, 70);
            this.butIEHomePageCommand.MiddleImage = global::ASP.Properties.Resources.QR_btn_mid;
            this.butIEHomePageCommand.MinimumFontSize = 7F;
            this.butIEHomePageCommand.Name = "butIEHomePageCommand";
            this.butIEHomePageCommand.NormalFont = new System.Drawing.Font("Segoe UI", 9.75F);
            this.butIEHomePageCommand.NormalForeColor = System.Drawing.Color.White;
            this.butIEHomePageCommand.NormalIcon = null;
            this.butIEHomePageCommand.RightImage = global::ASP.Properties.Resources.QR_btn_right;
            this.butIEHomePageCommand.Size = new System.Drawing.Size(132, 38);
            this.butIEHomePageCommand.TabIndex = 162;
            this.butIEHomePageCommand.TabStop = false;
            this.butIEHomePageCommand.Text = "Turn IE Protection On";
            this.butIEHomePageCommand.TextLeft = 0F;
            this.butIEHomePageCommand.TextTop = 0F;
            this.butIEHomePageCommand.ThreePartImage = true;
            this.butIEHomePageCommand.UseIconLeft = false;
            this.butIEHomePageCommand.UseIconTop = false;
            this.butIEHomePageCommand.UseTextLeft = false;
            this.butIEHomePageCommand.UseTextTop = false;
            this.butIEHomePageCommand.Click += new System.EventHandler(this.butIEHomePageCommand_Click);
            // 
            // ucInternetShield
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(63)))));
            this.Controls.Add(this.oHostShieldDGV);
            this.Controls.Add(this.butHostShieldCommand);
            this.Controls.Add(this.cLabelHostShieldLbl);
            this.Controls.Add(this.cLabelIEHomePageLbl);
            this.Controls.Add(this.pboxHostShieldBackline);
            this.Controls.Add(this.cLabelHostShieldDesc);
            this.Controls.Add(this.cLabelIEHomePageDesc);
            this.Controls.Add(this.butIEHomePageCommand);
            this.Name = "ucInternetShield";
            this.Size = new System.Drawing.Size(845, 660);
            this.Load += new System.EventHandler(this.ucInternetShield_Load);
            ((System.ComponentModel.ISupportInitialize)(this.oHostShieldDGV)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pboxHostShieldBackline)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fswHostFileMon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.butHostShieldCommand)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.butIEHomePageCommand)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        #endregion


        #region Nested type: eShieldListCol

        /// <summary>
        /// The order must match the grid after the checkbox column is inserted: checkbox, item,
        /// access, then the hidden id.
        /// </summary>
        public enum eShieldListCol
        {
            /// <summary>
            /// Index 0 exists only after GetIEHomeShieldEventList inserts the checkbox column in
            /// front of the bound table's columns.
            /// </summary>
            CheckBox,
            Item,
            Access,
            /// <summary>
            /// Index 3 is the table's id column, which GetIEHomeShieldEventList hides with a
            /// literal 3.
            /// </summary>
            eventid
        }
        #endregion
    }
}
