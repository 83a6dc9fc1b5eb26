/*
 * Guards the system hosts file and the Internet Explorer start page, and lists remembered
 * host-file decisions in a grid. InitFileMon takes a baseline of (host, address) pairs plus a
 * full-text revert snapshot, then starts a folder watcher. A change event posts CompareHostFiles
 * to the UI thread, which reads the file again and passes each new pair to ShowNag. ShowNag either
 * replays a saved choice or opens a frmShieldNotify prompt whose buttons call AllowShield, which
 * adopts the current file as the new baseline, or BlockShield, which writes the snapshot back.
 * Start-page changes take the same ShowNag path from the registry monitor's change handler,
 * comparing against dicIEHomePageVal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using Microsoft.Win32;
using System.IO;
using System.Text.RegularExpressions;

using ScanEngine;
using ScanEngine.Core;
using ScanEngine.RegistryUtils;
using ScanEngine.Utils;

using ASP.Nags;
using ASP.Properties;

namespace ASP.UserControls
{
    /// <summary>
    /// Runs on the UI thread. The host-file baseline, the revert snapshot, the last seen write time
    /// and the grid selection state are all instance fields that the watcher handler, the prompt
    /// buttons and the grid handlers read and change in turn.
    /// </summary>
    public class ucWindowShield : UserControl
    {
        #region INIT

        #region CLASS VARIABLES

        /// <summary>
        /// Helper used here for log writes, for reading the start-page registry values and for
        /// writing the reverted hosts file.
        /// </summary>
        private CUtils oUTILS = new CUtils();
        /// <summary>
        /// BlockShield opens HKCU\{HandlerRegPaths}\main and writes "about:blank" into "start
        /// page". chkIEHpage_Click treats that same value as "no change", so a revert does not
        /// prompt again.
        /// </summary>
        public const string IEHOME_SUBKEYTOWATCH = "main";
        public const string IEHOME_VALUETOWATCH = "start page";
        public const string IEHOME_REVERT_VALUE = "about:blank";

        /// <summary>
        /// Header checkbox cell of grid column 0. It is created once and reused on every grid
        /// rebuild. Its CheckBoxState, dicCurrentRows and iCurrentRowCount carry the bulk-selection
        /// state.
        /// </summary>
        private cDataGridViewCheckBoxHeaderCell oAllowAllHeader;
        private cDataGridViewCheckBoxHeaderCell oBlockAllHeader;

        /// <summary>
        /// Accepted baseline. Key is the host name (regex group 2) and Value is the first token of
        /// the line (group 1), normally the address. The list keeps duplicates.
        /// </summary>
        private List<KeyValuePair<string, string>> HostFileStore = new List<KeyValuePair<string, string>>();
        /// <summary>
        /// Scratch list, refilled from the file on each CompareHostFiles call and compared against
        /// HostFileStore.
        /// </summary>
        private List<KeyValuePair<string, string>> HostFileCurrent = new List<KeyValuePair<string, string>>();

        /// <summary>
        /// Full text of the hosts file as of the last first-load. BlockShield writes exactly this
        /// text back.
        /// </summary>
        StringBuilder sbHostPrefix = new StringBuilder();
        Regex oHostEntryRegex = new Regex(@"(\S+)[ \t]+([\w.-]+)");
        Regex oIPRegex = new Regex(@"([0-9]{1,3}.){3}([0-9]{1,3})");
        /// <summary>
        /// Full path of the hosts file, resolved once in the constructor.
        /// </summary>
        string HostFile = string.Empty;
        /// <summary>
        /// Last write time handled by fswSystem_Changed. Events carrying an equal time are dropped.
        /// </summary>
        DateTime LastChangeDateTime = DateTime.MinValue;

        /// <summary>
        /// Registry monitor whose RegChanged event drives chkIEHpage_Click and whose Error event
        /// drives tree_Error. StopRegistryMonitor clears it.
        /// </summary>
        private volatile cRegistryMonitor oRegMon;
        /// <summary>
        /// Baseline of start-page values keyed by registry entry. GetUpdatedRegVal compares against
        /// it, and chkIEHpage_Click re-reads it after each check.
        /// </summary>
        private volatile Dictionary<string, string> dicIEHomePageVal;

        private static readonly object Lock = new object();

        /// <summary>
        /// Set to false whenever a checkbox-column click is handled.
        /// </summary>
        private bool bGridRowSelected;
        /// <summary>
        /// Column and row of the last cell passed to InvokeRowColumnTasks.
        /// </summary>
        private int iHostCheckboxColIndex;
        private int iHostCheckboxRowIndex;
        /// <summary>
        /// True only during an InvokeRowColumnTasks call in which a single-row checkbox click left
        /// the row selected. The end of that call resets it.
        /// </summary>
        private bool bIsHostGridRowSelected;

        #endregion

        #region CONSTRUCTOR

        public ucWindowShield()
        {
            // The designer controls must exist before the hosts path or any watcher setting is
            // touched.
            InitializeComponent();
            // On a typical install this resolves to the System32 folder plus drivers\etc\hosts.
            HostFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), @"drivers\etc\hosts");
            // MinValue means no change has been seen yet, so the first event with any real write
            // time passes the duplicate check.
            LastChangeDateTime = DateTime.MinValue;

            // -2 marks "no cell clicked yet". It is distinct from -1, which the grid uses for
            // header cells.
            this.iHostCheckboxColIndex = -2;
            this.iHostCheckboxRowIndex = -2;
        }

        /// <summary>
        /// Runs once the control is hosted. The order is fonts, then strings, then stored shield
        /// settings, and the watcher starts only if the host shield is enabled. Any failure is
        /// logged rather than thrown.
        /// </summary>
        public void InitControl()
        {
            try
            {
                Control.ControlCollection oControls = this.Controls;
                frmMain.ResetFontSizeForTabControl<cMultiResTabButton>(ref oControls);

                LoadStrings();

                // Settings are loaded before HostShieldEnabled is read on the next line.
                cGlobal.oScanSettings.GetShieldSettings();

                // With the shield disabled, no baseline is taken and nothing is watched until
                // btnHostEnableDisable_Click turns it on.
                if (cGlobal.oScanSettings.HostShieldEnabled)
                {
                    InitFileMon();
                }
            }
            catch (Exception ex)
            {
                oUTILS.WriteToFile(String.Format("{0} - Initializing Control FAILED! :{1}", this, ex.Message));
            }
        }

        #region STRINGS

        /// <summary>
        /// Replaces the designer's default texts with localized strings.
        /// </summary>
        public void LoadStrings()
        {
            cLabel2.Text = cResourceManager.LoadString("string_backup");
            lblShieldTitle.Text = cResourceManager.LoadString("string_protection");
            lblShieldDesc.Text = cResourceManager.LoadString("string_anti_malware");
            cDeleteActions.Text = cResourceManager.LoadString("string_disableoffline");
        }

        #endregion

        /// <summary>
        /// Entry point for showing this panel. It gates on licence state, rebuilds the event grid,
        /// and leaves the panel for the protection page when the grid is empty. Exceptions,
        /// including a parent that is not frmMain, are swallowed.
        /// </summary>
        public void showWindowShiels()
        {
            try
            {
                // Unlicensed or expired users get the trial nag and are sent back to the
                // protection page instead of this panel.
                if (!cGlobal.cRegDetails.IsRegistered || cGlobal.cRegDetails.IsExpired)
                {
                    ShowShieldNag();
                    // Reuses the breadcrumb label's handler to bring the protection page forward.
                    cLabel2_Click(null, null);
                    return;
                }

                // The grid is rebuilt before RowCount is tested, so the test sees the currently
                // stored events.
                GetHostShieldEventList();

                // With no saved host events, the panel tells the user and switches to the
                // protection page.
                if (dataGridView1.RowCount < 1)
                {
                    cMessageBox.Show((frmMain)this.Parent, cResourceManager.LoadString("string_no_host_events"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);

                    ((frmMain)this.Parent).oProtectionUI.Visible = true;
                    ((frmMain)this.Parent).oProtectionUI.InitControl();
                    ((frmMain)this.Parent).oProtectionUI.BringToFront();
                }

            }
            catch (Exception) { }
        }

        #endregion FORM INIT

        #region HOST SHIELD

        /// <summary>
        /// Must run before any change can be reported, since CompareHostFiles compares against
        /// HostFileStore and BlockShield writes sbHostPrefix.
        /// </summary>
        public void InitFileMon()
        {
            // The baseline list and revert snapshot are taken before watching starts, so only
            // later edits are reported.
            JBLoadHostFile(ref HostFileStore, true);

            // The folder is watched rather than the file. The file's name is checked again in
            // fswSystem_Changed.
            fswSystem.Path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), @"drivers\etc");
            // Only files directly in the etc folder raise events.
            fswSystem.IncludeSubdirectories = false;
            // LastWrite replaces the designer's DirectoryName filter, so content writes are what
            // raise Changed.
            fswSystem.NotifyFilter = NotifyFilters.LastWrite;
            // The filter "*." matches names without an extension, which includes "hosts".
            fswSystem.Filter = "*.";
            // A 64 KB buffer holds more pending notifications before the watcher drops events.
            fswSystem.InternalBufferSize = 65536;

            // Each call adds one more subscription. With two subscriptions, one write runs the
            // handler twice, and the second run sees the timestamp the first just stored and does
            // nothing.
            fswSystem.Changed += fswSystem_Changed;
            fswSystem.EnableRaisingEvents = true;
        }

        /// <summary>
        /// Only pauses events. The handler stays attached, and InitFileMon re-reads the baseline
        /// when watching restarts.
        /// </summary>
        public void StopFileMon()
        {
            fswSystem.EnableRaisingEvents = false;
        }

        /// <summary>
        /// Parses the hosts file into (host, first token) pairs. With IsFirstLoad it also captures
        /// the whole text as the revert snapshot. The file is opened with FileShare.ReadWrite, so
        /// it can still be read while another process holds it open for writing.
        /// </summary>
        private void JBLoadHostFile(ref List<KeyValuePair<string, string>> dict, bool IsFirstLoad)
        {
            // The list is always cleared first, so a missing hosts file leaves it empty rather
            // than stale.
            dict.Clear();

            if (File.Exists(HostFile))
            {
                string sLine;

                FileStream fs = new FileStream(HostFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                // Encoding.Default is the system ANSI code page. BlockShield writes back with the
                // same encoding.
                StreamReader sr = new StreamReader(fs, Encoding.Default);

                while ((sLine = sr.ReadLine()) != null)
                {
                    // Only lines whose first character is '#' are skipped as comments.
                    if (!sLine.StartsWith("#") && oHostEntryRegex.IsMatch(sLine))
                    {
                        Match Match = oHostEntryRegex.Match(sLine);
                        string sAccess = Match.Result("$1");
                        string sItem = Match.Result("$2");

                        dict.Add(new KeyValuePair<string, string>(sItem, sAccess));
                    }
                }

                // Only a first load refreshes the revert snapshot in sbHostPrefix. Comparison
                // loads pass false so the snapshot keeps describing the last accepted state of the
                // file.
                if (IsFirstLoad)
                {
                    // The FileStream is rewound and the StreamReader's buffered data is discarded,
                    // so ReadToEnd returns the whole file. This becomes the only content
                    // BlockShield writes back.
                    fs.Position = 0;
                    sr.DiscardBufferedData();
                    sbHostPrefix.Remove(0, sbHostPrefix.Length);
                    sbHostPrefix.Append(sr.ReadToEnd());
                }

                sr.Close();
                fs.Dispose();
            }
        }

        /// <summary>
        /// Runs on the UI thread through BeginInvoke from fswSystem_Changed. While prompts are
        /// open, the baseline stays put. It moves only when AllowShield accepts a change or a later
        /// comparison finds nothing new, so a second write before the user answers reports the same
        /// entries again.
        /// </summary>
        public void CompareHostFiles()
        {
            try
            {
                // false keeps sbHostPrefix at the last accepted text, so a Revert still restores
                // the state from before this change.
                JBLoadHostFile(ref HostFileCurrent, false);

                // Entries are reported whenever the current list holds pairs not in the baseline.
                // Otherwise the new state is silently taken as the baseline and its revert
                // snapshot is refreshed without a prompt.
                if (HostFileCurrent.Except(HostFileStore).Any())
                {
                    // Except compares whole (host, address) pairs and drops duplicates. A host
                    // re-pointed to a new address therefore counts as new, and the same pair
                    // listed twice is reported once.
                    List<KeyValuePair<string, string>> NewHostEntries = HostFileCurrent.Except(HostFileStore).ToList();

                    // Each new pair is prompted separately. With three new entries, the sleeps
                    // keep the UI thread busy for about 300 ms.
                    foreach (KeyValuePair<string, string> entry in NewHostEntries)
                    {
                        // The pair goes in as Key host and Value address. ShowNag turns it into
                        // the "host -> address" detail.
                        ShowNag(entry, cEnums.eShieldType.HostFileMonitor);
                        // Each prompt is queued through BeginInvoke when called off the UI thread.
                        // The short pause spaces the prompts out when several entries arrive in
                        // one change.
                        Thread.Sleep(100);
                    }

                    NewHostEntries.Clear();
                }
                else
                {
                    // Changes without new entries are never prompted for. The stored list and the
                    // revert snapshot both move to the current file.
                    JBLoadHostFile(ref HostFileStore, true);
                }
            }
            catch (Exception ex)
            {
                oUTILS.WriteToFile(String.Format("{0} - Comparing Host File FAILED! :{1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Handles the prompt's Revert button. The clicked button's form must be a frmShieldNotify,
        /// and its checkbox, shield type and detail are passed on to BlockShield.
        /// </summary>
        private void btnHostNag_BlockClick(object sender, EventArgs e)
        {
            frmShieldNotify oNag = null;

            try
            {
                oNag = (frmShieldNotify)((cMultiResButton)sender).FindForm();
                BlockShield(oNag.chkDontAskAgain.Checked, oNag.ShieldType, oNag.ShieldActualDetail);
            }
            catch (Exception ex)
            {
                oUTILS.WriteToFile(String.Format("{0} - Allowing Shield FAILED! :{1}", this, ex.Message));
            }
            finally
            {
                // The prompt is closed even when BlockShield or the cast failed, as long as the
                // form was found.
                if (oNag != null)
                    oNag.CloseApp();

                // Pumps pending window messages so the closing prompt is processed before the
                // handler returns.
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Reverts a change for either shield type and, when asked, remembers the denial. It is
        /// called from the Revert button and from ShowNag when replaying a saved Deny.
        /// </summary>
        public void BlockShield(bool bSaveState, cEnums.eShieldType oShieldType, string sPathifSaved)
        {
            try
            {
                // Watching is paused before the hosts file is rewritten, so the revert write does
                // not raise a change event that would be compared again. The finally block always
                // turns it back on.
                fswSystem.EnableRaisingEvents = false;
                // The registry monitor is stopped with its handlers detached, whatever the shield
                // type. The finally block re-enables only the file watcher.
                StopRegistryMonitor(true);

                if (oShieldType == cEnums.eShieldType.HostFileMonitor)
                {
                    // The revert writes the snapshot taken at the last first-load with the system
                    // default encoding, matching how the file was read. An empty snapshot is only
                    // logged, and the file is left untouched.
                    if (!string.IsNullOrEmpty(sbHostPrefix.ToString()))
                    {
                        // The encoding name and the full snapshot go to the log before the hosts
                        // file is overwritten.
                        oUTILS.WriteToFile("Encoding.Default-" + Encoding.Default.EncodingName);
                        oUTILS.WriteToFile("sb-" + sbHostPrefix.ToString());
                        oUTILS.WriteToFile(sbHostPrefix.ToString(), HostFile, false, false, Encoding.Default);
                    }
                    else
                    {
                        oUTILS.WriteToFile(String.Format("{0} - Blocking Host Shield FAILED! :Host Revert File Prefix is null when HostFileMonitor blocking is set to Yes in SystemProtector config file.", this));
                    }
                }
                else if (oShieldType == cEnums.eShieldType.IEHomePageMonitor)
                {
                    // The start page is set back to the revert value.
                    RegistryKey oKeyIE = Registry.CurrentUser.OpenSubKey(string.Format(@"{0}\{1}", cGlobal.HandlerRegPaths, IEHOME_SUBKEYTOWATCH), true);
                    // If the key is missing, nothing is written and no error is logged.
                    if (oKeyIE != null)
                        oKeyIE.SetValue(IEHOME_VALUETOWATCH, IEHOME_REVERT_VALUE);
                }

                // When "don't ask again" is checked, the denial is stored against the shown
                // detail. Later prompts for the same detail then revert without asking, as ShowNag
                // shows.
                if (bSaveState)
                {
                    // The saved value is the Deny option's integer. ShowNag later compares stored
                    // values against the Allow integer.
                    cGlobal.oScanSettings.AddShieldEvent(oShieldType, (int)cEnums.AllowOrDenyOption.AllowOption.Deny, sPathifSaved);
                }
            }
            catch (Exception ex)
            {
                oUTILS.WriteToFile(String.Format("{0} - Blocking Shield FAILED! :{1}", this, ex.Message));
            }
            finally
            {
                fswSystem.EnableRaisingEvents = true;
            }
        }

        /// <summary>
        /// Accepts a change for either shield type and, when asked, remembers the acceptance. It is
        /// called from the Allow button and from ShowNag when replaying a saved Allow.
        /// </summary>
        private void AllowShield(bool bSaveState, cEnums.eShieldType oShieldType, string sPathifSaved)
        {
            switch (oShieldType)
            {
                case cEnums.eShieldType.HostFileMonitor:
                    // Allowing a host change accepts the whole current file. The stored list and
                    // the revert snapshot both move to it, so later reverts return to this state.
                    JBLoadHostFile(ref HostFileStore, true);
                    break;

                // The start page needs no action, since the new value already stands in the
                // registry and chkIEHpage_Click re-reads its baseline after every check.
                case cEnums.eShieldType.IEHomePageMonitor:
                    break;
            }

            if (bSaveState)
            {
                cGlobal.oScanSettings.AddShieldEvent(oShieldType, (int)cEnums.AllowOrDenyOption.AllowOption.Allow, sPathifSaved);
            }
        }

        /// <summary>
        /// Handles the prompt's Allow button the same way btnHostNag_BlockClick handles Revert. The
        /// form is found from the clicked button and closed in finally, whether or not AllowShield
        /// throws.
        /// </summary>
        private void btnHostNag_AllowClick(object sender, EventArgs e)
        {
            frmShieldNotify oNag = null;

            try
            {
                oNag = (frmShieldNotify)((cMultiResButton)sender).FindForm();
                AllowShield(oNag.chkDontAskAgain.Checked, oNag.ShieldType, oNag.ShieldActualDetail);
            }
            catch (Exception ex)
            {
                oUTILS.WriteToFile(String.Format("{0} - Blocking Shield FAILED! :{1}", this, ex.Message));
            }
            finally
            {
                if (oNag != null)
                    oNag.UIThread(() => oNag.Close());
            }
        }

        /// <summary>
        /// Because the designer sets SynchronizingObject to this control, the watcher raises this
        /// handler on the UI thread. BeginInvoke below still defers the comparison until the
        /// handler has returned.
        /// </summary>
        private void fswSystem_Changed(object sender, FileSystemEventArgs e)
        {
            try
            {
                // One write can raise several Changed events. Comparing against the last seen
                // write time drops the repeats that share a timestamp.
                DateTime currentChangeTime = File.GetLastWriteTime(e.FullPath);

                // One save often raises two Changed events that both read, say, 10:00:05.123. The
                // first passes and stores the time, and the second is dropped.
                if (currentChangeTime != LastChangeDateTime)
                {
                    // The watcher covers the whole etc folder, so only events for the hosts file
                    // itself start a comparison. The name test ignores case.
                    if (e.Name.ToLower() == Path.GetFileName(HostFile).ToLower())
                    {
                        // Deferred to the UI thread, because the comparison may open prompt forms.
                        this.BeginInvoke(new MethodInvoker(CompareHostFiles));
                    }

                    // The timestamp is recorded even for other files in the folder. A later hosts
                    // event with the same time would then be skipped.
                    LastChangeDateTime = currentChangeTime;
                }
            }
            catch (Exception ex)
            {
                // Failures such as an unreadable write time are logged, and LastChangeDateTime
                // keeps its old value.
                oUTILS.WriteToFile(String.Format("{0} - Host File Monitoring FAILED! :{1}", this, ex.Message));
            }
        }

        #endregion

        #region IE HOMEPAGE SHIELD

        ///HOMEPAGE METHODS

        /// <summary>
        /// Checks to see if the specified URL exists in the Trusted list.
        /// </summary>
        internal bool IsTrustedURL(string sUrl)
        {
            // Stays false unless the match below returns early.
            bool bRes = false;

            try
            {
                List<string> TrustedUrls = new List<string>();
                // The list holds a single entry, lowercased so it can be compared with the
                // lowercased URL.
                TrustedUrls.Add(CONSTANTS.SYSTEM_PROTECTOR_PRODUCTURL.ToLower());

                // Matching is a case-insensitive substring test, so any URL that contains the
                // product URL anywhere counts as trusted.
                if ((from x in TrustedUrls
                     where sUrl.ToLower().Contains(x)
                     select x).FirstOrDefault() != null)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                // A null sUrl throws on ToLower, lands here, and the URL is treated as not
                // trusted.
                oUTILS.WriteToFile(String.Format("{0} - Checking IE Homepage FAILED! :{1}", this, ex.Message));
                bRes = false;
            }

            return bRes;
        }

        /// <summary>
        /// Subscribed to the registry monitor's RegChanged event. If dicIEHomePageVal is still
        /// null, GetUpdatedRegVal fails on its Count, logs and returns false, so the first event
        /// only fills the baseline here without prompting.
        /// </summary>
        private void chkIEHpage_Click(object sender, EventArgs e)
        {
            try
            {
                KeyValuePair<string, string> UpdatedVal = new KeyValuePair<string, string>("", "");

                // A false return, whether no value changed or the read failed, skips the prompt
                // but still refreshes the baseline below.
                if (GetUpdatedRegVal(out UpdatedVal))
                {
                    // No prompt is shown when the new start page is the revert value, blank or
                    // whitespace, or trusted.
                    if (!(UpdatedVal.Value.ToLower().Equals(IEHOME_REVERT_VALUE)
                        || string.IsNullOrEmpty(UpdatedVal.Value.Trim())
                        || IsTrustedURL(UpdatedVal.Value)))
                    {
                        // The value is the new start-page URL. ShowNag uses it both as the shown
                        // text and as the remembered-choice key.
                        ShowNag(UpdatedVal, cEnums.eShieldType.IEHomePageMonitor);
                    }
                }

                // The baseline is re-read after every check, prompted or not, so each change is
                // reported at most once.
                dicIEHomePageVal = oUTILS.GetRegistryExtWithValue(@"Software\Microsoft\Internet Explorer\Main", Registry.CurrentUser, cGlobal.HandlerRegPaths, "start page", string.Empty);

            }
            catch (Exception ex)
            {
                oUTILS.WriteToFile(String.Format("{0} - Checking IE Homepage FAILED! :{1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Builds the prompt text and the remembered-choice key for one change, then replays a
        /// saved choice or shows a prompt. CompareHostFiles and chkIEHpage_Click call it for each
        /// detected change.
        /// </summary>
        public void ShowNag(KeyValuePair<string, string> sUpdatedVal, cEnums.eShieldType oShieldType)
        {
            // Callers may be on a worker thread; the call re-posts itself to the UI thread and
            // returns at once.
            if (this.InvokeRequired)
            {
                // The same arguments are posted again, so the second run takes the UI-thread path
                // below.
                this.BeginInvoke(new Action<KeyValuePair<string, string>, cEnums.eShieldType>(ShowNag), new object[] { sUpdatedVal, oShieldType });
                return;
            }

            try
            {
                string DescHeading = string.Empty;
                string DescDetail = string.Empty;
                string ShieldDetail = string.Empty;
                string ActionDetail = string.Empty;

                switch (oShieldType)
                {
                    case cEnums.eShieldType.HostFileMonitor:
                        DescHeading = cResourceManager.LoadString("string_host_modified");
                        ActionDetail = cResourceManager.LoadString("string_host");

                        // The localized template receives the host as {0} and the address as {1}.
                        DescDetail = String.Format(cResourceManager.LoadString("string_host_modified_detail"), sUpdatedVal.Key, sUpdatedVal.Value);
                        // This "host -> address" text is the key used to remember choices.
                        // GetHostShieldEventList later splits stored values on '|', which this
                        // format does not contain.
                        ShieldDetail = string.Format(@"{0} -> {1}", sUpdatedVal.Key, sUpdatedVal.Value);
                        break;

                    case cEnums.eShieldType.IEHomePageMonitor:
                        DescHeading = cResourceManager.LoadString("string_homepage_modified");
                        ActionDetail = cResourceManager.LoadString("string_hp_title");

                        // For the start page, the shown detail and the saved key are both the raw
                        // URL.
                        ShieldDetail = DescDetail = sUpdatedVal.Value;
                        break;
                }

                // The remembered-choice lookup ignores case and is scoped to the shield type. With
                // no saved choice, the user is prompted, but only if that shield is enabled.
                if (cGlobal.oScanSettings.ShieldEventList.Count(x => x.Path.ToLower() == ShieldDetail.ToLower() && x.ShieldType == oShieldType) == 0)
                {
                    // With the matching shield disabled, the change is neither prompted nor
                    // reverted. The method just returns.
                    if (oShieldType == cEnums.eShieldType.IEHomePageMonitor && cGlobal.oScanSettings.IEHomeScanEnabled == false)
                    {
                        return;
                    }

                    if (oShieldType == cEnums.eShieldType.HostFileMonitor && cGlobal.oScanSettings.HostShieldEnabled == false)
                    {
                        return;
                    }

                    // A new prompt form is created for each change, so several can be open at
                    // once. Each button finds its own form through FindForm, which keeps the
                    // answers separate.
                    frmShieldNotify frm = new frmShieldNotify(oShieldType);
                    frm.ShieldActualDetail = ShieldDetail;
                    frm.ShieldTitle = DescHeading;
                    frm.ShieldDescHeading = ActionDetail;
                    frm.ShieldDescDetail = DescDetail;

                    frm.cbtnAllow.Click += new EventHandler(btnHostNag_AllowClick);
                    frm.cbtnBlock.Click += new EventHandler(btnHostNag_BlockClick);

                    frm.AllowActionText = cResourceManager.LoadString("string_allow");
                    frm.BlockActionText = cResourceManager.LoadString("string_revert");

                    // Show is non-modal and returns at once, which lets CompareHostFiles go on to
                    // the next entry.
                    frm.Show();
                }
                else
                {
                    // A saved choice is replayed without a prompt and without saving it again.
                    if (cGlobal.oScanSettings.ShieldEventList.First(x => x.Path.ToLower() == ShieldDetail.ToLower() && x.ShieldType == oShieldType).Allowed == (int)cEnums.AllowOrDenyOption.AllowOption.Allow)
                    {
                        AllowShield(false, oShieldType, ShieldDetail);
                    }
                    else
                    {
                        // Any stored value other than the Allow integer, not only Deny, leads here
                        // and reverts.
                        BlockShield(false, oShieldType, ShieldDetail);
                    }
                }

            }
            catch (Exception ex)
            {
                oUTILS.WriteToFile(String.Format("{0} - Error Showing ShieldNag :{1}", this, ex.Message));
            }
        }

        #endregion

        #region REGISTRY WATCH

        /// <summary>
        /// Returns the first start-page entry whose value differs from dicIEHomePageVal, in
        /// dictionary order. For example, baseline {A: x, B: y} and current {A: x, B: z} return (B,
        /// z) and true. A key missing from the baseline is skipped.
        /// </summary>
        private bool GetUpdatedRegVal(out KeyValuePair<string, string> NameValue)
        {
            bool bFoundChanged = false;
            NameValue = new KeyValuePair<string, string>(string.Empty, string.Empty);

            try
            {
                Dictionary<string, string> dicUpdated = null;
                // The read uses the same path, hive, handler path and value name as the baseline
                // read in chkIEHpage_Click, so the keys of the two dictionaries line up.
                dicUpdated = oUTILS.GetRegistryExtWithValue(@"Software\Microsoft\Internet Explorer\Main", Registry.CurrentUser, cGlobal.HandlerRegPaths, "start page", string.Empty);

                // Values are only compared when both reads have the same number of keys. Added or
                // removed keys never count as a change, and only the first changed value is
                // returned.
                if (dicUpdated != null && dicUpdated.Keys.Count == dicIEHomePageVal.Count)
                {
                    foreach (KeyValuePair<string, string> item in dicUpdated)
                    {
                        if (dicIEHomePageVal.ContainsKey(item.Key) && !dicIEHomePageVal[item.Key].Equals(item.Value))
                        {
                            NameValue = item;
                            bFoundChanged = true;
                            break;
                        }
                    }
                }

                // If the registry read returned null, this throws and is caught, and no change is
                // reported.
                dicUpdated.Clear();
            }
            catch (Exception ex)
            {
                oUTILS.WriteToFile(String.Format("{0} - Checking IE for Updated Registry Value FAILED! :{1}", this, ex.Message));
            }

            return bFoundChanged;
        }

        /// <summary>
        /// Subscribed to the registry monitor's Error event. Off the UI thread it re-posts itself,
        /// so StopRegistryMonitor always runs on the UI thread.
        /// </summary>
        private void tree_Error(object sender, ErrorEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new ErrorEventHandler(tree_Error), new object[] { sender, e });
                return;
            }

            // On a monitor error, watching stops and the handlers are detached. Nothing here
            // restarts it.
            StopRegistryMonitor(true);
        }

        /// <summary>
        /// With false, the monitor is only stopped and the field is kept. With true, both handlers
        /// are removed and the field is cleared, so later calls do nothing until a new monitor is
        /// assigned.
        /// </summary>
        public void StopRegistryMonitor(bool DetachHandlers)
        {
            if (oRegMon != null)
            {
                // Stop is called only while monitoring, so repeated calls are harmless.
                if (oRegMon.IsMonitoring)
                    oRegMon.Stop();

                if (DetachHandlers)
                {
                    // Unsubscribing with a new delegate works because delegates bound to the same
                    // method and target compare equal.
                    oRegMon.RegChanged -= new EventHandler(chkIEHpage_Click);
                    oRegMon.Error -= new ErrorEventHandler(tree_Error);
                    oRegMon = null;
                }
            }
        }

        #endregion

        #region TILE METHODS

        /// <summary>
        /// Shows the trial prompt through the main form and opens the registration dialog if the
        /// prompt asked for it. The parent must be frmMain; otherwise the cast throws and the
        /// failure is logged.
        /// </summary>
        public void ShowShieldNag()
        {
            try
            {
                frmShieldTrial frmT = new frmShieldTrial();
                frmT.Owner = (frmMain)this.Parent;

                ((frmMain)this.Parent).Progress_Show(frmT, true);
                ((frmMain)this.Parent).Progress_Close(frmT);

                // ShowRegistrationForm is read after Progress_Close has returned.
                if (frmT.ShowRegistrationForm)
                {
                    ((frmMain)this.Parent).ofrmHelp_oOpenForm_CloseMe_Event(cEnums.eOpenHelpMenuItem.RegistrationDialog);
                }
            }
            catch (Exception ex)
            {
                oUTILS.WriteToFile(String.Format("{0} - Showing Shield Trial Nag FAILED! :{1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Toggles the stored host-shield setting for licensed users and starts or stops the
        /// watcher to match. Unlicensed or expired users get the trial prompt and nothing is
        /// changed.
        /// </summary>
        private void btnHostEnableDisable_Click(object sender, EventArgs e)
        {
            try
            {
                if (!cGlobal.cRegDetails.IsRegistered || cGlobal.cRegDetails.IsExpired)
                {
                    ShowShieldNag();
                    return;
                }

                // The setting is flipped first. The watcher and the button text then follow the
                // new stored value.
                cGlobal.oScanSettings.SetShieldSettings(cEnums.eShieldType.HostFileMonitor, !cGlobal.oScanSettings.HostShieldEnabled);

                if (cGlobal.oScanSettings.HostShieldEnabled)
                {
                    // Re-enabling subscribes fswSystem_Changed again without removing the earlier
                    // handler.
                    InitFileMon();
                    // When enabled, the button offers the disable action, and the reverse when
                    // disabled.
                    btnHostEnableDisable.Text = cResourceManager.LoadString("string_disableoffline");
                }
                else
                {
                    StopFileMon();
                    btnHostEnableDisable.Text = cResourceManager.LoadString("string_enableoffline");
                }
                // Forces the custom button to repaint with its new text.
                btnHostEnableDisable.Invalidate();
            }
            catch (Exception ex)
            {
                oUTILS.WriteToFile(String.Format("{0} - Enabling or Disabling Offline scan FAILED! :{1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Syncs the enable button text with the stored setting, then rebuilds the event grid.
        /// </summary>
        private void btnDefaultSP_Click(object sender, EventArgs e)
        {
            try
            {
                btnHostEnableDisable.Text = cGlobal.oScanSettings.HostShieldEnabled ? cResourceManager.LoadString("string_disableoffline") : cResourceManager.LoadString("string_enableoffline");
                btnHostEnableDisable.Invalidate();

                GetHostShieldEventList();

            }
            catch (Exception ex)
            {
                oUTILS.WriteToFile(String.Format("{0} - Enabling or Disabling Protect PC FAILED! :{1}", this, ex.Message));
            }
        }

        #endregion

        #region SHIELD HISORY METHODS

        /// <summary>
        /// Rebuilds the grid from stored host-shield events. The table is expected to hold item,
        /// access and event id columns. Columns are cleared first, so the checkbox column inserted
        /// later is the only one.
        /// </summary>
        public void GetHostShieldEventList()
        {
            try
            {
                dataGridView1.Columns.Clear();

                DataSet dsEvents = cGlobal.oScanSettings.GetShieldEvents(cEnums.eShieldType.HostFileMonitor);

                // With no table returned, the grid keeps no columns, and the delete button follows
                // its row count.
                if (dsEvents.Tables.Count > 0)
                {
                    for (int i = 0; i < dsEvents.Tables[0].Rows.Count; i++)
                    {
                        string sItemValue = dsEvents.Tables[0].Rows[i][0].ToString();

                        // Values containing '|' are "item|access" pairs. They are reformatted
                        // through the resource template, whose $$0$$ and $$1$$ placeholders become
                        // {0} and {1}.
                        if (sItemValue.Contains('|'))
                        {
                            string[] sRes = sItemValue.Split('|');
                            sItemValue = String.Format(cResourceManager.LoadString("string_host_item").Replace("$$0$$", "{0}").Replace("$$1$$", "{1}"), sRes[0], sRes[1]);

                            // The rewritten text goes back into the DataTable before binding, so
                            // the grid shows the formatted value.
                            dsEvents.Tables[0].Rows[i][0] = sItemValue;
                        }
                    }

                    // Binding happens only after every row has been rewritten.
                    dataGridView1.DataSource = dsEvents.Tables[0];

                    // The data table's item and access columns are given localized names.
                    dsEvents.Tables[0].Columns[0].ColumnName = cResourceManager.LoadString("string_blocked_item");
                    dsEvents.Tables[0].Columns[1].ColumnName = cResourceManager.LoadString("string_access");

                    // Only CheckBoxState is reset on rebuild. dicCurrentRows and iCurrentRowCount
                    // keep their values from the earlier grid.
                    if (oAllowAllHeader == null)
                        oAllowAllHeader = new cDataGridViewCheckBoxHeaderCell();

                    oAllowAllHeader.CheckBoxState = false;

                    // The checkbox column is inserted at index 0, which shifts the data columns to
                    // 1, 2 and 3. Column 3 holds the event id that the delete action reads, and it
                    // is kept hidden.
                    dataGridView1.Columns.Insert(0, new DataGridViewCheckBoxColumn());
                    dataGridView1.Columns[0].HeaderCell = oAllowAllHeader;
                    dataGridView1.Columns[0].Resizable = DataGridViewTriState.False;
                    dataGridView1.Columns[0].Width = 50;

                    // With the designer width of 813, the access column is set to 813 - 50 - 350 -
                    // 2 = 411 pixels.
                    dataGridView1.Columns[1].Width = 350;
                    dataGridView1.Columns[3].Visible = false;
                    // The access column takes the remaining width, minus 2 so the columns fit
                    // inside the grid.
                    dataGridView1.Columns[2].Width = dataGridView1.Width - dataGridView1.Columns[0].Width - dataGridView1.Columns[1].Width - 2;
                    // The header font is 11.25 pixels and bold, in the current header font family.
                    dataGridView1.ColumnHeadersDefaultCellStyle.Font = new Font(dataGridView1.ColumnHeadersDefaultCellStyle.Font.Name, 11.25f, FontStyle.Bold, GraphicsUnit.Pixel);
                }

                // The delete button is usable only while the grid has rows.
                cDeleteActions.Enabled = dataGridView1.RowCount > 0;
            }
            catch (Exception ex)
            {
                oUTILS.WriteToFile(String.Format("{0} - Getting Host Shield Rows FAILED! :{1}", this, ex.Message));
            }
        }

        #endregion

        #region GRID EVENTS

        /// <summary>
        /// Checks or unchecks every row through the header path of InvokeRowColumnTasks. It acts
        /// only on column 0 of a non-empty grid. With bValue true, the state is first set to false,
        /// so every row becomes checked and the count becomes the row count. The header then shows
        /// checked.
        /// </summary>
        private void SelectAll(bool bValue, int ColIndex)
        {
            if (ColIndex == 0 &&
                dataGridView1 != null &&
                dataGridView1.Rows.Count > 0)
            {
                // The header state is set to the opposite of the wanted value before the bulk
                // toggle, because InvokeRowColumnTasks checks rows when the state is false. It is
                // then set to the wanted value.
                oAllowAllHeader.CheckBoxState = !bValue;
                InvokeRowColumnTasks(dataGridView1, oAllowAllHeader, 0, -1);
                oAllowAllHeader.CheckBoxState = bValue;
                dataGridView1.Refresh();
            }
        }

        /// <summary>
        /// Applies a checkbox click, either on a single row or on the header with row -1. It then
        /// updates the header cell's tracked rows and count. Clicks in other columns skip the
        /// toggling and only adjust the tracking.
        /// </summary>
        private void InvokeRowColumnTasks(DataGridView dgv, cDataGridViewCheckBoxHeaderCell DC, int colIndex, int rowIndex)
        {
            try
            {
                iHostCheckboxColIndex = colIndex;
                iHostCheckboxRowIndex = rowIndex;

                bool bCellValue = false;
                bool bColFlag = false;

                // The enum value 0 is compared as a number, so only clicks in column 0 toggle
                // checkboxes.
                if (colIndex == Convert.ToInt16(eShieldListCol.CheckBox))
                {
                    bGridRowSelected = false;

                    // A row index of -1 means the header, so every row is set to the inverse of
                    // the header state.
                    if (rowIndex == -1) //ALL
                    {
                        for (int i = 0; i < dgv.Rows.Count; i++)
                        {
                            // Every row takes the inverse of the header state, and its selection
                            // follows its checkbox.
                            dgv.Rows[i].Cells[0].Value = !DC.CheckBoxState;
                            dgv.Rows[i].Selected = !DC.CheckBoxState;

                            if (dgv.Rows[i].Selected)
                            {
                                try
                                {
                                    // Rows already tracked are not added twice.
                                    if (!DC.dicCurrentRows.ContainsKey(i))
                                        DC.dicCurrentRows.Add(i, string.Empty);
                                }
                                catch { }
                            }
                        }

                        // If the header was checked, this pass unchecked everything, so the
                        // tracked rows are cleared. Otherwise all rows are counted as selected.
                        if (DC.CheckBoxState)
                        {
                            DC.dicCurrentRows.Clear();
                            DC.iCurrentRowCount = 0;
                        }
                        else
                        {
                            DC.iCurrentRowCount = dgv.Rows.Count;
                        }
                    }
                    else
                    {
                        // A never-set cell is treated as unchecked, so the first click checks it.
                        if (dgv.Rows[rowIndex].Cells[0].Value != null)
                            bCellValue = (bool)dgv.Rows[rowIndex].Cells[0].Value;

                        dgv.Rows[rowIndex].Cells[0].Value = !bCellValue;
                        dgv.Rows[rowIndex].Selected = !bCellValue;

                        if (dgv.Rows[rowIndex].Selected)
                            bIsHostGridRowSelected = true;

                        // The header checkbox becomes checked only when this click checked the row
                        // and every other row is already checked. A row that was never set (null)
                        // counts as unchecked.
                        bColFlag = !bCellValue;
                        // For example, with three rows where 0 and 2 are checked, clicking row 1
                        // sets bCellValue false and bColFlag true. The loop then finds no
                        // unchecked row, so the header becomes checked.
                        if (bColFlag)
                        {
                            for (int i = 0; i < dgv.Rows.Count; i++)
                            {
                                if (i != rowIndex)
                                {
                                    if (dgv.Rows[i].Cells[0].Value == null)
                                    {
                                        bColFlag = false;
                                        break;
                                    }

                                    if ((bool)dgv.Rows[i].Cells[0].Value == false)
                                    {
                                        bColFlag = false;
                                        break;
                                    }
                                }
                            }
                        }

                        DC.CheckBoxState = bColFlag;
                    }
                }

                // Repaints the grid so the checkboxes and header reflect the new values.
                dgv.Refresh();

                #region ROW SELECTION ACTIONS

                // When a click in another column finds the row selected, the row is added to
                // dicCurrentRows but the count is unchanged, because only the checkbox branch sets
                // bIsHostGridRowSelected.
                if (rowIndex > -1)
                {
                    if (dgv.Rows[rowIndex].Selected)
                    {
                        if (Convert.ToBoolean(dgv.Rows[rowIndex].Cells[0].Value) == true && bIsHostGridRowSelected)
                        {
                            // The selected-row count is capped at the number of rows.
                            if (DC.iCurrentRowCount < dgv.Rows.Count)
                                DC.iCurrentRowCount++;
                        }

                        if (!DC.dicCurrentRows.ContainsKey(rowIndex))
                        {
                            DC.dicCurrentRows.Add(rowIndex, string.Empty);
                        }
                    }
                    else
                    {
                        // The count never drops below zero. The row is only removed from the
                        // tracked set while the count is positive.
                        if (DC.iCurrentRowCount > 0)
                        {
                            DC.iCurrentRowCount--;
                            DC.dicCurrentRows.Remove(rowIndex);
                        }
                        else
                        {
                            DC.iCurrentRowCount = 0;
                        }
                    }
                }
                else if (rowIndex == -1 && colIndex != 0)
                {
                    // A header click on a column other than the checkbox column resets the count,
                    // the tracked rows and the header box. The row checkboxes keep their values.
                    if (DC != null) DC.iCurrentRowCount = 0;
                    // Runs only when DC is non-null in practice. The null guard on the line before
                    // covers only the count.
                    DC.dicCurrentRows.Clear();
                    DC.CheckBoxState = false;
                    dgv.Refresh();
                }

                #endregion

                // Reset so the next call starts without a selection from this one.
                bIsHostGridRowSelected = false;

            }
            catch (Exception ex)
            {
                oUTILS.WriteToFile(String.Format("{0} - Invoking Shield Grid Functionality FAILED! :{1}", this, ex.Message));
            }
        }

        /// <summary>
        /// Forwards every cell click to InvokeRowColumnTasks along with the shared header cell.
        /// </summary>
        private void dataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                InvokeRowColumnTasks((DataGridView)sender, oAllowAllHeader, e.ColumnIndex, e.RowIndex);
            }
            catch (Exception ex)
            {
                oUTILS.WriteToFile(String.Format("{0} - Grid Cell Clicking FAILED! :{1}", this.ToString(), ex.Message));
            }
        }

        /// <summary>
        /// Header cells (row -1) are painted by the custom painter using the header checkbox state.
        /// Data cells are painted normally.
        /// </summary>
        private void dataGridView1_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            try
            {
                if (e.RowIndex == -1)
                {
                    DataGridViewCustomHeaderPainter.Paint(e, oAllowAllHeader.CheckBoxState);
                }
            }
            catch (Exception ex)
            {
                oUTILS.WriteToFile(String.Format("{0} - Cell Header Painting FAILED! :{1}", this.ToString(), ex.Message));
            }
        }

        /// <summary>
        /// Passes the header's current checkbox state to SelectAll as the wanted value.
        /// </summary>
        private void dataGridView1_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            bool bFlag = false;
            bFlag = oAllowAllHeader.CheckBoxState;
            SelectAll(bFlag, 0);
        }

        #endregion

        #region FORM EVENTS

        private void ucRealtimeShield_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Handles the breadcrumb label, bringing the protection page to the front. It is also
        /// called from showWindowShiels, and any failure is swallowed.
        /// </summary>
        private void cLabel2_Click(object sender, EventArgs e)
        {
            try
            {
                ((frmMain)this.Parent).oProtectionUI.Visible = true;
                ((frmMain)this.Parent).oProtectionUI.InitControl();
                ((frmMain)this.Parent).oProtectionUI.BringToFront();

            }
            catch (Exception) { }
        }

        /// <summary>
        /// Deletes the stored events of every checked row after a Yes confirmation. With nothing
        /// checked, a notice is shown instead.
        /// </summary>
        private void cDeleteActions_Click(object sender, EventArgs e)
        {
            try
            {
                List<int> oEventIDs = new List<int>();

                for (int i = 0; i < dataGridView1.RowCount; i++)
                {
                    // Convert.ToBoolean(null) is false, so rows never clicked count as unchecked.
                    if (Convert.ToBoolean(dataGridView1.Rows[i].Cells[0].Value) == true)
                    {
                        // Event ids are read from hidden column 3 of every checked row.
                        oEventIDs.Add(Convert.ToInt32(dataGridView1.Rows[i].Cells[3].Value));
                    }
                }

                if (oEventIDs.Count > 0)
                {
                    if (DialogResult.Yes == cMessageBox.Show((frmMain)(this.Parent), cResourceManager.LoadString("string_activity_delete"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.YesNo, cMessageBox.CMIcon.Question))
                    {
                        // Each checked id is deleted with its own call, all scoped to the
                        // host-file shield.
                        oEventIDs.ForEach(delegate(int x) { cGlobal.oScanSettings.DeleteShieldEvent_By_ID(cEnums.eShieldType.HostFileMonitor, x); });
                    }
                }
                else
                {
                    cMessageBox.Show((frmMain)(this.Parent), cResourceManager.LoadString("string_no_sel"), cGlobal.GetProductNameFromDesc(), cMessageBox.CMButtons.OK, cMessageBox.CMIcon.Information);
                }

                oEventIDs.Clear();
                oEventIDs = null;

                // The grid is always rebuilt, even after a No answer or an empty selection. This
                // also unchecks all rows.
                GetHostShieldEventList();
            }
            catch (Exception ex)
            {
                oUTILS.WriteToFile(String.Format("{0} - Deleting Enable/Disable Actions FAILED! :{1}", this.ToString(), ex.Message));
            }
        }

        #endregion

        #endregion

        #region GRID COLUMNS

        /// <summary>
        /// Only CheckBox is referenced by name. The other positions appear as the literals 1, 2 and
        /// 3 in GetHostShieldEventList and cDeleteActions_Click, so a change to the column order
        /// must be made in all three places.
        /// </summary>
        public enum eShieldListCol : int
        {
            /// <summary>
            /// These indices describe the grid after the checkbox column is inserted.
            /// </summary>
            CheckBox = 0,
            Item = 1,
            Access = 2,
            eventid = 3,
        }

        #endregion

        #region DESIGNER

        private IContainer components = null;
        private cLabel cLabel1;
        /// <summary>
        /// Clickable breadcrumb label that returns to the protection page through cLabel2_Click.
        /// </summary>
        private cLabel cLabel2;
        private PictureBox pictureBox1;
        private cLabel lblShieldDesc;
        private cLabel lblShieldTitle;
        /// <summary>
        /// Deletes the checked events. It is enabled only when the grid has rows.
        /// </summary>
        private cMultiResButton cDeleteActions;
        /// <summary>
        /// Grid of stored host-file events, with the checkbox column inserted at index 0 on every
        /// rebuild.
        /// </summary>
        private DataGridView dataGridView1;
        /// <summary>
        /// Watcher for the etc folder. InitFileMon sets its path and filters, and BlockShield
        /// pauses it around the revert write.
        /// </summary>
        private FileSystemWatcher fswSystem;
        /// <summary>
        /// Turns the host shield on or off. Its text names the action a click will perform.
        /// </summary>
        private cMultiResButton btnHostEnableDisable;

        /// <summary>
        /// Disposes the component container only when disposing and the container is set. The base
        /// call then disposes the control itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. BeginInit and EndInit wrap the ISupportInitialize components so their
        /// settings apply together. SynchronizingObject makes the watcher raise events on this
        /// control's thread. AllowUserToAddRows is false, so RowCount counts only data rows, which
        /// the empty test and the delete loop rely on. EditMode is programmatic, so checkbox values
        /// change only through InvokeRowColumnTasks.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            this.cLabel1 = new cLabel();
            this.cLabel2 = new cLabel();
            this.pictureBox1 = new PictureBox();
            this.lblShieldDesc = new cLabel();
            this.lblShieldTitle = new cLabel();
            this.cDeleteActions = new cMultiResButton();
            this.dataGridView1 = new DataGridView();
            this.fswSystem = new FileSystemWatcher();
            this.btnHostEnableDisable = new cMultiResButton();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((ISupportInitialize)(this.cDeleteActions)).BeginInit();
            ((ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((ISupportInitialize)(this.fswSystem)).BeginInit();
            ((ISupportInitialize)(this.btnHostEnableDisable)).BeginInit();
            this.SuspendLayout();
            // 
            // cLabel1
            // 
            this.cLabel1.AlternateFont = null;
            this.cLabel1.AutoSize = true;
            this.cLabel1.BackColor = Color.Transparent;
            this.cLabel1.Font = new Font(DefaultFont.FontFamily, 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cLabel1.ForeColor = Color.FromArgb(197, 197, 204);
            this.cLabel1.ImeMode = ImeMode.NoControl;
            this.cLabel1.Location = new Point(127, 20);
            this.cLabel1.MainFont = null;
            this.cLabel1.Name = "cLabel1";
            this.cLabel1.Size = new Size(22, 34);
            this.cLabel1.TabIndex = 150;
            this.cLabel1.Text = ">";
            this.cLabel1.UseCompatibleTextRendering = true;
            // 
            // cLabel2
            // 
            this.cLabel2.AlternateFont = null;
            this.cLabel2.AutoSize = true;
            this.cLabel2.BackColor = Color.Transparent;
            this.cLabel2.Cursor = Cursors.Hand;
            this.cLabel2.Font = new Font(DefaultFont.FontFamily, 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cLabel2.ForeColor = Color.FromArgb(197, 197, 204);
            this.cLabel2.ImeMode = ImeMode.NoControl;
            this.cLabel2.Location = new Point(17, 20);
            this.cLabel2.MainFont = null;
            this.cLabel2.Name = "cLabel2";
            this.cLabel2.Size = new Size(106, 34);
            this.cLabel2.TabIndex = 149;
            this.cLabel2.Text = "Protection";
            this.cLabel2.UseCompatibleTextRendering = true;
            this.cLabel2.Click += new EventHandler(this.cLabel2_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = Color.FromArgb(61, 61, 73);
            this.pictureBox1.Location = new Point(13, 60);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(807, 1);
            this.pictureBox1.TabIndex = 146;
            this.pictureBox1.TabStop = false;
            // 
            // lblShieldDesc
            // 
            this.lblShieldDesc.AlternateFont = null;
            this.lblShieldDesc.AutoSize = true;
            this.lblShieldDesc.Font = new Font(DefaultFont.FontFamily, 9.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblShieldDesc.ForeColor = Color.FromArgb(197, 197, 204);
            this.lblShieldDesc.ImeMode = ImeMode.NoControl;
            this.lblShieldDesc.Location = new Point(13, 76);
            this.lblShieldDesc.MainFont = null;
            this.lblShieldDesc.Name = "lblShieldDesc";
            this.lblShieldDesc.Size = new Size(162, 22);
            this.lblShieldDesc.TabIndex = 145;
            this.lblShieldDesc.Text = "Host file events";
            this.lblShieldDesc.UseCompatibleTextRendering = true;
            // 
            // lblShieldTitle
            // 
            this.lblShieldTitle.AlternateFont = null;
            this.lblShieldTitle.AutoSize = true;
            this.lblShieldTitle.BackColor = Color.Transparent;
            this.lblShieldTitle.Font = new Font(DefaultFont.FontFamily, 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblShieldTitle.ForeColor = Color.White;
            this.lblShieldTitle.ImeMode = ImeMode.NoControl;
            this.lblShieldTitle.Location = new Point(157, 20);
            this.lblShieldTitle.MainFont = null;
            this.lblShieldTitle.Name = "lblShieldTitle";
            this.lblShieldTitle.Size = new Size(150, 34);
            this.lblShieldTitle.TabIndex = 144;
            this.lblShieldTitle.Text = "Host Shield";
            this.lblShieldTitle.UseCompatibleTextRendering = true;
            // 
            // cDeleteActions
            // 
            this.cDeleteActions.BackColor = Color.Transparent;
            this.cDeleteActions.DecreaseFontSizeAccordingToContent = true;
            this.cDeleteActions.DialogResult = DialogResult.None;
            this.cDeleteActions.DisabledFont = null;
            this.cDeleteActions.DisabledForeColor = Color.White;
            this.cDeleteActions.DisabledIcon = null;
            this.cDeleteActions.DownFont = null;
            this.cDeleteActions.DownForeColor = Color.White;
            this.cDeleteActions.DownIcon = null;
            this.cDeleteActions.Font = new Font(DefaultFont.FontFamily, 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cDeleteActions.ForeColor = Color.White;
            this.cDeleteActions.HoverFont = null;
            this.cDeleteActions.HoverForeColor = Color.White;
            this.cDeleteActions.HoverIcon = null;
            this.cDeleteActions.IconLeft = 0F;
            this.cDeleteActions.IconTop = 0F;
            this.cDeleteActions.ImageContainsDisableImage = true;
            this.cDeleteActions.LeftImage = Properties.Resources.QR_btn_left;
            this.cDeleteActions.Location = new Point(698, 598);
            this.cDeleteActions.MiddleImage = Properties.Resources.QR_btn_mid;
            this.cDeleteActions.MinimumFontSize = 7F;
            this.cDeleteActions.Name = "cDeleteActions";
            this.cDeleteActions.NormalFont = new Font(DefaultFont.FontFamily, 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cDeleteActions.NormalForeColor = Color.White;
            this.cDeleteActions.NormalIcon = null;
            this.cDeleteActions.RightImage = Properties.Resources.QR_btn_right;
            this.cDeleteActions.Size = new Size(132, 38);
            this.cDeleteActions.TabIndex = 152;
            this.cDeleteActions.TabStop = false;
            this.cDeleteActions.Text = "Delete";
            this.cDeleteActions.TextLeft = 0F;
            this.cDeleteActions.TextTop = 0F;
            this.cDeleteActions.ThreePartImage = true;
            this.cDeleteActions.UseIconLeft = false;
            this.cDeleteActions.UseIconTop = false;
            this.cDeleteActions.UseTextLeft = false;
            this.cDeleteActions.UseTextTop = false;
            this.cDeleteActions.Click += new EventHandler(this.cDeleteActions_Click);
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.BackgroundColor = Color.FromArgb(41, 41, 53);
            this.dataGridView1.BorderStyle = BorderStyle.None;
            this.dataGridView1.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
            this.dataGridView1.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = Color.FromArgb(63, 63, 74);
            dataGridViewCellStyle1.Font = new Font(DefaultFont.FontFamily, 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = Color.FromArgb(197, 197, 204);
            dataGridViewCellStyle1.Padding = new Padding(10, 0, 0, 0);
            dataGridViewCellStyle1.SelectionBackColor = Color.FromArgb(63, 63, 74);
            dataGridViewCellStyle1.SelectionForeColor = Color.FromArgb(197, 197, 204);
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView1.ColumnHeadersHeight = 36;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = Color.FromArgb(41, 41, 53);
            dataGridViewCellStyle2.Font = new Font(DefaultFont.FontFamily, 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = Color.FromArgb(197, 197, 204);
            dataGridViewCellStyle2.SelectionBackColor = Color.FromArgb(41, 41, 53);
            dataGridViewCellStyle2.SelectionForeColor = Color.FromArgb(197, 197, 204);
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            this.dataGridView1.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView1.EditMode = DataGridViewEditMode.EditProgrammatically;
            this.dataGridView1.EnableHeadersVisualStyles = false;
            this.dataGridView1.GridColor = Color.FromArgb(51, 51, 63);
            this.dataGridView1.Location = new Point(16, 119);
            this.dataGridView1.Name = "dataGridView1";
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = Color.FromArgb(63, 63, 74);
            dataGridViewCellStyle3.Font = new Font(DefaultFont.FontFamily, 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            dataGridViewCellStyle3.ForeColor = Color.FromArgb(197, 197, 204);
            dataGridViewCellStyle3.Padding = new Padding(20, 0, 0, 0);
            dataGridViewCellStyle3.SelectionBackColor = Color.FromArgb(63, 63, 74);
            dataGridViewCellStyle3.SelectionForeColor = Color.FromArgb(197, 197, 204);
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            this.dataGridView1.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowHeadersWidth = 5;
            this.dataGridView1.RowTemplate.DefaultCellStyle.BackColor = Color.FromArgb(41, 41, 53);
            this.dataGridView1.RowTemplate.DefaultCellStyle.Font = new Font(DefaultFont.FontFamily, 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.dataGridView1.RowTemplate.DefaultCellStyle.ForeColor = Color.FromArgb(197, 197, 204);
            this.dataGridView1.RowTemplate.DefaultCellStyle.SelectionBackColor = Color.FromArgb(41, 41, 53);
            this.dataGridView1.RowTemplate.DefaultCellStyle.SelectionForeColor = Color.FromArgb(197, 197, 204);
            this.dataGridView1.RowTemplate.Height = 52;
            this.dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new Size(813, 443);
            this.dataGridView1.TabIndex = 153;
            this.dataGridView1.CellClick += new DataGridViewCellEventHandler(this.dataGridView1_CellClick);
            this.dataGridView1.CellPainting += new DataGridViewCellPaintingEventHandler(this.dataGridView1_CellPainting);
            this.dataGridView1.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(this.dataGridView1_ColumnHeaderMouseClick);
            // 
            // fswSystem
            // 
            this.fswSystem.EnableRaisingEvents = true;
            this.fswSystem.NotifyFilter = NotifyFilters.DirectoryName;
            this.fswSystem.SynchronizingObject = this;
            // 
            // btnHostEnableDisable
            // 
            this.btnHostEnableDisable.BackColor = Color.Transparent;
            this.btnHostEnableDisable.DecreaseFontSizeAccordingToContent = true;
            this.btnHostEnableDisable.DialogResult = DialogResult.None;
            this.btnHostEnableDisable.DisabledFont = null;
            this.btnHostEnableDisable.DisabledForeColor = Color.White;
            this.btnHostEnableDisable.DisabledIcon = null;
            this.btnHostEnableDisable.DownFont = null;
            this.btnHostEnableDisable.DownForeColor = Color.White;
            this.btnHostEnableDisable.DownIcon = null;
            this.btnHostEnableDisable.Font = new Font(DefaultFont.FontFamily, 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnHostEnableDisable.ForeColor = Color.White;
            this.btnHostEnableDisable.HoverFont = null;
            this.btnHostEnableDisable.HoverForeColor = Color.White;
            this.btnHostEnableDisable.HoverIcon = null;
            this.btnHostEnableDisable.IconLeft = 0F;
            this.btnHostEnableDisable.IconTop = 0F;
            this.btnHostEnableDisable.ImageContainsDisableImage = true;
            this.btnHostEnableDisable.LeftImage = Properties.Resources.QR_btn_left;
            this.btnHostEnableDisable.Location = new Point(688, 67);
            this.btnHostEnableDisable.MiddleImage = Properties.Resources.QR_btn_mid;
            this.btnHostEnableDisable.MinimumFontSize = 7F;
            this.btnHostEnableDisable.Name = "btnHostEnableDisable";
            this.btnHostEnableDisable.NormalFont = new Font(DefaultFont.FontFamily, 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnHostEnableDisable.NormalForeColor = Color.White;
            this.btnHostEnableDisable.NormalIcon = null;
            this.btnHostEnableDisable.RightImage = Properties.Resources.QR_btn_right;
            this.btnHostEnableDisable.Size = new Size(132, 38);
            this.btnHostEnableDisable.TabIndex = 154;
            this.btnHostEnableDisable.TabStop = false;
            this.btnHostEnableDisable.Text = "Disable";
            this.btnHostEnableDisable.TextLeft = 0F;
            this.btnHostEnableDisable.TextTop = 0F;
            this.btnHostEnableDisable.ThreePartImage = true;
            this.btnHostEnableDisable.UseIconLeft = false;
            this.btnHostEnableDisable.UseIconTop = false;
            this.btnHostEnableDisable.UseTextLeft = false;
            this.btnHostEnableDisable.UseTextTop = false;
            this.btnHostEnableDisable.Click += new EventHandler(this.btnHostEnableDisable_Click);
            // 
            // ucWindowShield
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.FromArgb(51, 51, 63);
            this.Controls.Add(this.btnHostEnableDisable);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.cDeleteActions);
            this.Controls.Add(this.cLabel1);
            this.Controls.Add(this.cLabel2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lblShieldDesc);
            this.Controls.Add(this.lblShieldTitle);
            this.Name = "ucWindowShield";
            this.Size = new Size(845, 660);
            this.Load += new EventHandler(this.ucRealtimeShield_Load);
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            ((ISupportInitialize)(this.cDeleteActions)).EndInit();
            ((ISupportInitialize)(this.dataGridView1)).EndInit();
            ((ISupportInitialize)(this.fswSystem)).EndInit();
            ((ISupportInitialize)(this.btnHostEnableDisable)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
