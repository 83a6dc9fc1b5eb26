/*
 * Watches the system hosts file and a current-user registry value and, when either changes,
 * applies a saved decision or shows a frmShieldNotify form whose Allow and Block buttons call back
 * into this control. Allow reloads the hosts baseline; Block writes the stored hosts text back or
 * sets the value to about:blank, then restarts both watchers. Every comparison reads shared state:
 * the baseline list, the stored raw hosts text and the registry snapshot. Two grids list saved
 * events and let checked rows be deleted. InitControl must be called after construction to load
 * settings and start monitoring.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using ASP.Nags;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using ScanEngine.Core;
using ScanEngine.RegistryUtils;

namespace ASP.UserControls
{
    public partial class ucShields : UserControl
    {
        #region Local Variables
        /// <summary>
        /// Shared helper, used here both to append error lines to the log and to read the watched
        /// registry values into a dictionary.
        /// </summary>
        private ScanEngine.Utils.CUtils oCUtils = new ScanEngine.Utils.CUtils();
        /// <summary>
        /// Subkey name appended under ScanEngine.cGlobal.HOMEPAGE_SUBKEYTOWATCH when the watched
        /// key is opened for writing in BlockShield and when its values are read.
        /// </summary>
        public const string IEHOME_SUBKEYTOWATCH = "main";
        public const string IEHOME_VALUETOWATCH = "start page";
        /// <summary>
        /// Value written by BlockShield to revert the home page. oregMon_RegChanged ignores a
        /// change to this value, so the revert itself never raises a new notification.
        /// </summary>
        public const string IEHOME_REVERT_VALUE = "about:blank";

        /// <summary>
        /// Header cells are created once and kept across list reloads. They carry the header
        /// checkbox state, a count of checked rows and a dictionary of checked row indexes that
        /// CheckRowsInDataGridView keeps up to date.
        /// </summary>
        private cTranslucentDataGridViewHeaderCell oHftDGVHeaderCell = null;
        private cTranslucentDataGridViewHeaderCell oIEsDGVHeaderCell = null;

        /// <summary>
        /// This is the baseline of parsed entries. A new scan is compared against it, and it is
        /// only replaced after an Allow or when the file holds no new pair.
        /// </summary>
        private List<KeyValuePair<string, string>> lvhostsFileContent = new List<KeyValuePair<string, string>>();
        /// <summary>
        /// Scratch list filled on each scan of the changed file and compared against the baseline;
        /// it never replaces the baseline itself.
        /// </summary>
        private List<KeyValuePair<string, string>> lvCurrHostsFileContent = new List<KeyValuePair<string, string>>();
        /// <summary>
        /// Raw text of the hosts file as it was at the last baseline load. BlockShield writes this
        /// text back unchanged, so a block restores exactly the state last accepted.
        /// </summary>
        private StringBuilder sbPreviousHostsFileContent = new StringBuilder();

        /// <summary>
        /// Group 1 starts at a run of 2 to 20 lowercase letters or digits and runs up to
        /// whitespace, '@' and whitespace; group 2 is the rest of the line. For "ab12 entry @ note"
        /// group 1 is "ab12 entry" and group 2 is "note". A plain mapping line with no " @ " never
        /// matches, so it is not tracked.
        /// </summary>
        private Regex oHostWhiteListItemRegex = new Regex("([a-z0-9]{2,20}.*)\\s+@\\s+(.*)");
        private Regex oGmcsWhiteListItemRegex = new Regex("(.*)\x20+.*\x20+.*\x20+.*\x20+\"(.*?)\"");

        /// <summary>
        /// Full path of the hosts file under the Windows system folder; the watcher uses its
        /// directory and the file name filter "hosts".
        /// </summary>
        private string hostsFile = String.Format(@"{0}\drivers\etc\hosts", Environment.GetFolderPath(Environment.SpecialFolder.System));
        /// <summary>
        /// Write time of the last handled Changed event. One save can raise several Changed events
        /// carrying the same time; only the first is acted on. MinValue lets the first event
        /// through.
        /// </summary>
        private DateTime fileMon_LastWriteTime = DateTime.MinValue;
        /// <summary>
        /// Replaced by InitIEHomeMonitor and set to null by StopRegistryMonitor; a null value means
        /// no registry monitor is running.
        /// </summary>
        private volatile cRegistryMonitor oregMon = null;
        /// <summary>
        /// Snapshot of the watched registry values that each change is compared against; it is
        /// refreshed after every change event and on each monitor restart.
        /// </summary>
        private volatile Dictionary<string, string> dRegMonValue = null;

        private static readonly object _synclock = new object();
        private bool ignoreCellClick = false;
        /// <summary>
        /// -2 means no click has been recorded yet, which keeps it apart from -1, the index
        /// DataGridView uses for the header row.
        /// </summary>
        private int headerMouseDownCellIndex = -2;
        private int headerMouseClickCellIndex = -2;
        /// <summary>
        /// Set only while a checkbox click in column 0 is checking a row, so the header cell's
        /// checked count grows only for rows this call actually checked.
        /// </summary>
        private bool ignoreRowIndexZero = false;

        #endregion


        #region Construction
        /// <summary>
        /// Builds only the designer controls; settings, strings and monitoring are set up later by
        /// InitControl.
        /// </summary>
        public ucShields()
        {
            InitializeComponent();
        }

        public void InitControl()
        {
            // The order below matters: fonts and layout first, then strings, then shield settings,
            // which must be loaded before the enabled flags are read. An exception logs the
            // message and skips every step after it.
            try
            {
                Control.ControlCollection oControls = this.Controls;
                frmMain.ResetFontSizeForTabControl<cMultiResTabButton>(ref oControls);
                // Russian texts are longer, so the hosts and home page tab buttons widen from 155
                // to 160 pixels and the three buttons to the right of the hosts button shift right
                // to make room.
                if (ScanEngine.cGlobal.oScanSettings.CurrentLangSettings.LangIdentifier == ScanEngine.Core.cEnums.LanguageIdentifier.ASO_LANG_RUSSIAN)
                {
                    Size oFSize = new Size(160, 28);
                    Point oPLoc1 = new Point(192, 19);
                    Point oPLoc2 = new Point(349, 19);
                    Point oPLoc3 = new Point(503, 19);
                    cbtnDaldarioBrowser.Location = oPLoc1;
                    cbtnStartupTab.Location = oPLoc2;
                    cbtnBrowserCleaner.Location = oPLoc3;
                    // The chained assignment gives both buttons the same Size; the startup and
                    // browser cleaner buttons keep the designer width of 155.
                    cbtnHostsTab.Size = cbtnDaldarioBrowser.Size = oFSize;
                }
                LoadStrings();
                ScanEngine.cGlobal.oScanSettings.GetShieldSettings();
                // Each monitor starts only if its shield was left enabled in the saved settings;
                // otherwise the toggle buttons can start it later.
                if (ScanEngine.cGlobal.oScanSettings.HostShieldEnabled)
                {
                    InitFileMon();
                }
                if (ScanEngine.cGlobal.oScanSettings.IEHomeScanEnabled)
                {
                    InitIEHomeMonitor();
                }
                // Opens the hosts page, which also sets the toggle button look from the settings
                // and loads the saved hosts events. The handler does not read its EventArgs, so
                // null is accepted.
                cbtnHostsTab_Click(this, null);
                // The designer creates the startup tab button hidden; it becomes visible only when
                // the global flag allows it.
                if (ScanEngine.cGlobal.bShowStartupShieldTab)
                {
                    cbtnStartupTab.Visible = true;
                }
            }
            catch (Exception ex)
            {
                oCUtils.WriteToFile(string.Format("{0}->InitControl()->{1}", this, ex.Message));
            }
        }



        public void LoadStrings()
        {
            // Replaces the designer placeholder texts with translated strings. The hosts tab
            // button and the hosts shield label share one string, and both events labels share
            // another.
            cbtnHostsTab.Text = ScanEngine.Core.cResourceManager.LoadString("strHostsFileMonitor");           
            lblIEHomepageShield.Text = ScanEngine.Core.cResourceManager.LoadString("strIEHomePageProtection");
            lblHostShield.Text = ScanEngine.Core.cResourceManager.LoadString("strHostsFileMonitor");
            lblIEHomeEvents.Text = lblHostEvents.Text = ScanEngine.Core.cResourceManager.LoadString("eventsStringToChange");
            cbtnDaldarioBrowser.Text = ScanEngine.Core.cResourceManager.LoadString("tabDaldarioBrowser");
            pnlbtnClear.Text = ScanEngine.Core.cResourceManager.LoadString("btnClearEvents");
            pnlbtnResetReg.Text = ScanEngine.Core.cResourceManager.LoadString("btnReset");
            cbtnStartupTab.Text = ScanEngine.Core.cResourceManager.LoadString("tabStartupTab");
            cbtnBrowserCleaner.Text = ScanEngine.Core.cResourceManager.LoadString("tabBrowserCleaner");
        }

        #endregion

        #region Host Mon
        public void InitFileMon()
        {
            // The baseline and the raw text are loaded before the watcher is enabled, so the first
            // change already has a state to compare against and to revert to.
            ParseHostsFile(ref lvhostsFileContent, true);

            // The watcher watches the folder, not the file; the filter "hosts" and the LastWrite
            // notify filter narrow it to writes to that one file.
            hostsFileWatcher.Path = Path.GetDirectoryName(hostsFile);
            hostsFileWatcher.IncludeSubdirectories = false;
            hostsFileWatcher.NotifyFilter = NotifyFilters.LastWrite;
            hostsFileWatcher.Filter = "hosts";
            // A 64 KB internal buffer lowers the chance of the watcher overflowing when many
            // changes arrive at once.
            hostsFileWatcher.InternalBufferSize = 65536;
            hostsFileWatcher.Changed += new FileSystemEventHandler(OnHostFile_Cahnged);
            hostsFileWatcher.EnableRaisingEvents = true;
        }

        public void StopFileMon()
        {
            // Only stops raising events; the handler and the baseline stay, and InitFileMon
            // reloads the baseline when the shield is switched back on.
            hostsFileWatcher.EnableRaisingEvents = false;
        }

        private void ParseHostsFile(ref List<KeyValuePair<string, string>> lHostsFileContent, bool keepPrevSourceLoaded)
        {
            // The list is cleared first, so a missing hosts file leaves it empty rather than
            // stale.
            lHostsFileContent.Clear();
            string tmpVal;
            FileStream fs;
            StreamReader sr;
            if (System.IO.File.Exists(hostsFile))
            {
                // FileShare.ReadWrite lets the file be read while another process still has it
                // open for writing.
                fs = new FileStream(hostsFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                // Encoding.Default is used for reading, and BlockShield writes with the same
                // encoding, so a revert keeps the bytes of characters outside ASCII as they were
                // read.
                sr = new StreamReader(fs, Encoding.Default);

                while ((tmpVal = sr.ReadLine()) != null)
                {
                    // Only lines whose first character is '#' are skipped; a comment indented with
                    // whitespace still goes to the regex.
                    if (!tmpVal.StartsWith("#"))
                    {
                        if (oHostWhiteListItemRegex.IsMatch(tmpVal))
                        {
                            // Group 2 becomes the key and group 1 the value; for "ab12 entry @
                            // note" the pair is ("note", "ab12 entry").
                            String key = oHostWhiteListItemRegex.Match(tmpVal).Result("$2");
                            String value = oHostWhiteListItemRegex.Match(tmpVal).Result("$1");
                            lHostsFileContent.Add(new KeyValuePair<string, string>(key, value));
                        }
                    }
                }
                // Only baseline loads keep the raw text. Scans into the scratch list pass false,
                // so the text that BlockShield restores stays that of the last accepted state.
                if (keepPrevSourceLoaded)
                {
                    // The reader has already buffered the whole file, so both the stream position
                    // and the reader buffer must be reset; without DiscardBufferedData, ReadToEnd
                    // would return nothing or leftover text.
                    fs.Position = 0;
                    sr.DiscardBufferedData();
                    sbPreviousHostsFileContent.Remove(0, sbPreviousHostsFileContent.Length);
                    sbPreviousHostsFileContent.Append(sr.ReadToEnd());
                }
                sr.Close();
                fs.Dispose();
            }
        }

        /// <summary>
        /// New or changed entries raise one notification each. If the file holds no new pair,
        /// the baseline is silently reloaded from it and no notification is raised.
        /// </summary>
        public void CompareHostFiles()
        {
            try
            {
                // The current file is parsed into the scratch list without touching the stored raw
                // text.
                ParseHostsFile(ref lvCurrHostsFileContent, false);
                // Except compares pairs by both key and value and returns distinct pairs found in
                // the current file but not in the baseline. Removed lines do not count. Example:
                // baseline {(note, ab12 x)} and current {(note, ab12 y), (tag, cd34 z)} give two
                // new pairs and two notifications.
                if (lvCurrHostsFileContent.Except(lvhostsFileContent).Any())
                {
                    // The baseline is left unchanged here, so until an Allow reloads it, every
                    // later write that still holds these pairs raises them again, unless a saved
                    // decision settles them in ShowNag.
                    List<KeyValuePair<String, String>> lvUpdatedItems = lvCurrHostsFileContent.Except(lvhostsFileContent).ToList<KeyValuePair<String, String>>();
                    foreach (KeyValuePair<string, string> kpAction in lvUpdatedItems)
                    {
                        ShowNag(kpAction, ScanEngine.Core.cEnums.eShieldType.HostFileMonitor);
                        // Spaces successive notifications 100 ms apart; this runs on the UI
                        // thread, so the control is held for that time per pair.
                        Thread.Sleep(100);
                    }
                    lvUpdatedItems.Clear();
                }
                else
                {
                    // With nothing new, the baseline and raw text are reloaded, so removals are
                    // silently accepted and a later Block reverts to the file as it is now.
                    ParseHostsFile(ref lvhostsFileContent, true);
                }

            }
            catch (Exception ex)
            {
                oCUtils.WriteToFile(string.Format("{0}->CompareHostFiles->{1}", this, ex.Message));
            }
        }
        /// <summary>
        /// Accepts the detected change and closes the notification
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbtnHostShieldAllow_Click(object sender, EventArgs e)
        {
            frmShieldNotify oFrm = null;
            try
            {
                // The sender is a button on the notification form; FindForm returns that form,
                // which carries the shield type, the detail and the "don't ask again" checkbox.
                oFrm = ((frmShieldNotify)((cMultiResButton)sender).FindForm());
                DetermineShieldActionToTakeBeforeAllow(oFrm.chkDontAskAgain.Checked, oFrm.ShieldType, oFrm.ShieldActualDetail);
            }
            catch (Exception ex)
            {
                oCUtils.WriteToFile(string.Format("{0}->cbtnHFtShldAllow_Click->{1}", this, ex.Message));
            }
            finally
            {
                // The form is closed in finally, so it goes away even when accepting the change
                // failed.
                if (oFrm != null) ControlExtensions.UIThread(oFrm, () => oFrm.Close());
            }
        }
        /// <summary>
        /// Reverts the detected change
        /// </summary>
        /// <param name="bSaveState"></param>
        /// <param name="oShieldType"></param>
        /// <param name="sPathifSaved"></param>
        public void BlockShield(bool bSaveState, ScanEngine.Core.cEnums.eShieldType oShieldType, string sPathifSaved)
        {
            try
            {
                // The hosts watcher is disabled during the rewrite so that writing the old text
                // back is not reported as a new change.
                hostsFileWatcher.EnableRaisingEvents = false;
                // Stops the registry monitor and detaches its handlers so setting the value cannot
                // raise a change event; the finally block creates a new monitor.
                StopRegistryMonitor(true);
                switch (oShieldType)
                {
                    case ScanEngine.Core.cEnums.eShieldType.HostFileMonitor:
                        // An empty stored text means the file was missing or empty when the
                        // baseline was last loaded; nothing is written and only a log line is
                        // added.
                        if (!String.IsNullOrEmpty(sbPreviousHostsFileContent.ToString()))
                        {
                            oCUtils.WriteToFile("Host File Encoding using :" + System.Text.Encoding.Default.EncodingName);
                            oCUtils.WriteToFile("Host File Data to Write:" + sbPreviousHostsFileContent.ToString());
                            // Overwrites the hosts file with the stored text using
                            // Encoding.Default, the same encoding ParseHostsFile read it with.
                            oCUtils.WriteToFile(sbPreviousHostsFileContent.ToString(), hostsFile, false, false, System.Text.Encoding.Default);
                        }
                        else
                        {
                            oCUtils.WriteToFile(string.Format("{0}->BlockShield->sbPreviousHostsFileContent is Null or Empty", this));
                        }
                        break;


                    case ScanEngine.Core.cEnums.eShieldType.IEHomePageMonitor:

                        // Opens the watched key writable; OpenSubKey returns null when the key
                        // does not exist, and then nothing is written.
                        RegistryKey oRegKeyi = Registry.CurrentUser.OpenSubKey(String.Format(@"{0}\{1}", ScanEngine.cGlobal.HOMEPAGE_SUBKEYTOWATCH, IEHOME_SUBKEYTOWATCH), true);
                        // The value is only reverted when the registry snapshot holds at least one
                        // entry.
                        if (oRegKeyi != null && dRegMonValue.Count > 0)
                        {
                            //Key is valid, so go ahead. Write the value.
                            oRegKeyi.SetValue(IEHOME_VALUETOWATCH, IEHOME_REVERT_VALUE);
                        }

                        break;
                }

                // When "don't ask again" was ticked, the decision is saved with allowed set to 0,
                // so ShowNag later blocks the same detail without asking.
                if (bSaveState)
                {
                    ScanEngine.cGlobal.oScanSettings.AddShieldEvent(oShieldType, 0, sPathifSaved);
                }

            }
            catch (Exception ex)
            {
                oCUtils.WriteToFile(String.Format("{0}->BlockShield->{1}", this, ex.Message));
            }
            finally
            {
                // Both watchers are restarted whatever the shield type or outcome.
                // InitIEHomeMonitor also takes a new snapshot, which now holds the reverted value.
                hostsFileWatcher.EnableRaisingEvents = true;
                InitIEHomeMonitor();
            }
        }
        /// <summary>
        /// Reverts the detected change and closes the notification
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbtnHostShieldBlock_Click(object sender, EventArgs e)
        {
            frmShieldNotify oFrm = null;
            try
            {
                oFrm = ((frmShieldNotify)((cMultiResButton)sender).FindForm());
                // Same path as Allow, but the change is reverted through BlockShield before the
                // form is closed.
                BlockShield(oFrm.chkDontAskAgain.Checked, oFrm.ShieldType, oFrm.ShieldActualDetail);
            }
            catch (Exception ex)
            {
                oCUtils.WriteToFile(String.Format("{0}->cbtnHBlockShield_Click->{1}", this, ex.Message));
            }
            finally
            {
                // CloseApp is called on the form in finally, and DoEvents then lets the pending
                // close and repaint messages run before the handler returns.
                if (oFrm != null) oFrm.CloseApp();
                Application.DoEvents();
            }
        }

        private void DetermineShieldActionToTakeBeforeAllow(bool bSaveState, ScanEngine.Core.cEnums.eShieldType oShieldType, string oOriginalContent)
        {
            // Allowing a hosts change reloads the baseline and raw text from the file, so the
            // accepted entries stop being reported and a later Block restores a file that still
            // holds them. A home page change needs no reload here, because oregMon_RegChanged
            // already refreshed the snapshot.
            switch (oShieldType)
            {
                case ScanEngine.Core.cEnums.eShieldType.HostFileMonitor:
                    ParseHostsFile(ref lvhostsFileContent, true);
                    break;


                case ScanEngine.Core.cEnums.eShieldType.IEHomePageMonitor:
                    break;
            }
            // Saved with allowed set to 1, so ShowNag later accepts the same detail silently.
            if (bSaveState)
            {
                ScanEngine.cGlobal.oScanSettings.AddShieldEvent(oShieldType, 1, oOriginalContent);
            }

        }
        #endregion

        #region
        /// <summary>
        /// Monitors events in the hosts file
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void OnHostFile_Cahnged(object source, FileSystemEventArgs e)
        {
            try
            {
                // The designer set SynchronizingObject to this control, so this handler runs on
                // the UI thread; the write time read here is what filters out repeated events.
                DateTime lastRegTime = File.GetLastWriteTime(e.FullPath);
                if (lastRegTime != fileMon_LastWriteTime)
                {
                    // The name check ignores case, and the comparison is queued with BeginInvoke
                    // so it runs after the current event has finished.
                    if (e.Name.ToLower() == "hosts")
                    {
                        BeginInvoke(new MethodInvoker(CompareHostFiles));
                    }
                    // The time is recorded even when the name did not match, so another event with
                    // the same time is skipped as well.
                    fileMon_LastWriteTime = lastRegTime;
                }
            }
            catch (Exception ex)
            {
                oCUtils.WriteToFile(String.Format("{0}->OnHostFile_Cahnged->{1}", this, ex.Message));
            }
        }
        #endregion

        #region

        public void InitIEHomeMonitor()
        {
            // The snapshot is read before the monitor starts, so the first change event already
            // has values to compare against.
            dRegMonValue = oCUtils.GetRegistryExtWithValue(IEHOME_SUBKEYTOWATCH, Registry.CurrentUser, ScanEngine.cGlobal.HOMEPAGE_SUBKEYTOWATCH, IEHOME_VALUETOWATCH, String.Empty);
            // Any existing monitor is stopped and its handlers detached before it is replaced. A
            // new delegate for the same method and target compares equal, so -= removes the
            // handler added earlier, and repeated calls never stack handlers.
            if (oregMon != null)
            {
                oregMon.Stop();
                oregMon.RegChanged -= new EventHandler(oregMon_RegChanged);
                oregMon.Error -= new System.IO.ErrorEventHandler(OregMon_Error);
                oregMon = null;
            }
            oregMon = new cRegistryMonitor(Microsoft.Win32.RegistryHive.CurrentUser,
                                 ScanEngine.cGlobal.HOMEPAGE_SUBKEYTOWATCH);

            oregMon.RegChanged += new EventHandler(oregMon_RegChanged);
            oregMon.Error += new System.IO.ErrorEventHandler(OregMon_Error);
            oregMon.Start();

        }

        internal bool isGivenHomePageAllowed(string givenHomePage)
        {
            var allowedHomePages = new List<string>() { "http://www.daldario.example" };
            
            // The given value is lowercased and tested for containing each listed entry, so the
            // entries must be lowercase and a match anywhere in the value counts. FirstOrDefault
            // returns null when no entry matches, which gives false.
            if (allowedHomePages.FirstOrDefault(x => givenHomePage.ToLower().Contains(x)) != null)
                return true;

            return false;
        }

        /// <summary>
        /// Monitors the registry changes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void oregMon_RegChanged(object sender, EventArgs e)
        {
            try
            {

                KeyValuePair<string, string> kpUpdateVal = new KeyValuePair<string, string>("", "");

                // Conditions are checked left to right, and CompareValuesInRegMonitorPaths fills
                // kpUpdateVal first. No notification is raised for the revert value, for a blank
                // value or for an allowed home page.
                if (CompareValuesInRegMonitorPaths(out kpUpdateVal) && !kpUpdateVal.Value.ToLower().Equals(IEHOME_REVERT_VALUE) && !String.IsNullOrEmpty(kpUpdateVal.Value.Trim()) && !isGivenHomePageAllowed(kpUpdateVal.Value))
                {
                    ShowNag(kpUpdateVal, ScanEngine.Core.cEnums.eShieldType.IEHomePageMonitor);
                }
                // The snapshot is refreshed after every event, so each new value is reported once
                // and the next change is compared against it.
                dRegMonValue = oCUtils.GetRegistryExtWithValue(IEHOME_SUBKEYTOWATCH, Registry.CurrentUser, ScanEngine.cGlobal.HOMEPAGE_SUBKEYTOWATCH, IEHOME_VALUETOWATCH, String.Empty);

            }
            catch (Exception ex)
            {
                oCUtils.WriteToFile(String.Format("{0}->oregMon_RegChanged ->{1}", this, ex.Message));
            }
        }
        /// <summary>
        /// Alert the user
        /// </summary>
        /// <param name="sUpdatedVal"></param>
        /// <param name="oShieldType"></param>
        public void ShowNag(KeyValuePair<string, string> sUpdatedVal, ScanEngine.Core.cEnums.eShieldType oShieldType)
        {
            // Called from monitor callbacks as well as the UI thread; off the UI thread the call
            // is queued with BeginInvoke and the caller does not wait for it.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<KeyValuePair<string, string>, ScanEngine.Core.cEnums.eShieldType>(ShowNag), new object[] { sUpdatedVal, oShieldType });
                return;
            }

            try
            {
                String title = String.Empty;
                String desc = String.Empty;
                String detail = String.Empty;
                string sActualDetail = string.Empty;
                // Only the title, description and detail texts differ by shield type;
                // sActualDetail is the key used to find and save the user's decision.
                switch (oShieldType)
                {
                    case ScanEngine.Core.cEnums.eShieldType.HostFileMonitor:
                        title = ScanEngine.Core.cResourceManager.LoadString("strHostsFileMonitor");
                        desc = ScanEngine.Core.cResourceManager.LoadString("strRHostUpdateNotification");
                        detail = String.Format(ScanEngine.Core.cResourceManager.LoadString("strHostUpdateNotification"), sUpdatedVal.Key, sUpdatedVal.Value);
                        // The saved detail names the entry; the lookup in the shield event list
                        // and the saved event both use it.
                        sActualDetail = String.Format(ScanEngine.Core.cResourceManager.LoadString("strHostUpdateNotification_Save"), sUpdatedVal.Key, sUpdatedVal.Value);
                        break;
                    case ScanEngine.Core.cEnums.eShieldType.IEHomePageMonitor:
                        title = ScanEngine.Core.cResourceManager.LoadString("strIEHomepageProtectionHeading");
                        desc = ScanEngine.Core.cResourceManager.LoadString("strIEHomepageProtectionInfo");
                        // For the home page both the displayed and the saved detail are the new
                        // registry value itself.
                        detail = sActualDetail = sUpdatedVal.Value;
                        break;
                }
                // Looks for a saved decision with the same detail, ignoring case, and the same
                // shield type. With none, a form is shown if that shield is still enabled.
                if (ScanEngine.cGlobal.oScanSettings.ShieldEventList.Count(x => x.Path.ToLower() == sActualDetail.ToLower() && x.ShieldType == oShieldType) == 0)
                {
                    if (oShieldType == ScanEngine.Core.cEnums.eShieldType.IEHomePageMonitor && !ScanEngine.cGlobal.oScanSettings.IEHomeScanEnabled)
                        return;

                    if (oShieldType == ScanEngine.Core.cEnums.eShieldType.HostFileMonitor && !ScanEngine.cGlobal.oScanSettings.HostShieldEnabled)
                        return;

                    frmShieldNotify frm = new frmShieldNotify(oShieldType)
                    {
                        ShieldActualDetail = sActualDetail,
                        ShieldTitle = title,
                        ShieldDescHeading = desc,
                        ShieldDescDetail = detail
                    };

                    // The form's buttons are wired to this control's handlers, which read the type
                    // and detail back from the form they belong to.
                    frm.cbtnAllow.Click += new EventHandler(cbtnHostShieldAllow_Click);
                    frm.cbtnBlock.Click += new EventHandler(cbtnHostShieldBlock_Click);
                    frm.AllowActionText = ScanEngine.Core.cResourceManager.LoadString("btnAllowFrmShieldNotify");
                    frm.BlockActionText = ScanEngine.Core.cResourceManager.LoadString("btnBlockFrmShieldNotify");
                    // Show is not modal, so several notification forms can be open at once, each
                    // holding its own detail.
                    frm.Show();
                }
                else
                {
                    // A saved decision is applied without asking: allowed 1 accepts the change and
                    // 0 reverts it. false is passed so no duplicate event is saved.
                    if (ScanEngine.cGlobal.oScanSettings.ShieldEventList.First(x => x.Path.ToLower() == sActualDetail.ToLower() && x.ShieldType == oShieldType).Allowed == 1)
                        DetermineShieldActionToTakeBeforeAllow(false, oShieldType, sActualDetail);
                    else
                        BlockShield(false, oShieldType, sActualDetail);
                }



            }
            catch (Exception ex)
            {
                oCUtils.WriteToFile(String.Format("{0}->ShowNag->{1}", this, ex.Message));
            }

        }



        bool CompareValuesInRegMonitorPaths(out KeyValuePair<string, string> sUpdatedVal)
        {
            bool bChanged = false;
            // Starts as an empty pair so callers get a defined value when nothing changed.
            sUpdatedVal = new KeyValuePair<String, String>(string.Empty, string.Empty);
            try
            {
                Dictionary<string, string> dHasMatch = null;
                //compare keys
                dHasMatch = oCUtils.GetRegistryExtWithValue(IEHOME_SUBKEYTOWATCH, Registry.CurrentUser, ScanEngine.cGlobal.HOMEPAGE_SUBKEYTOWATCH, IEHOME_VALUETOWATCH, String.Empty);
                // Values are only compared when the current read has as many entries as the
                // snapshot; an added or removed entry alone returns false.
                if (dHasMatch != null && dHasMatch.Keys.Count == dRegMonValue.Count)
                {

                    // Returns the first entry whose value differs from the snapshot. Example:
                    // snapshot {"start page": "a"} and current {"start page": "b"} give ("start
                    // page", "b") and true. Keys missing from the snapshot are skipped.
                    foreach (KeyValuePair<string, string> kpAction in dHasMatch)
                    {
                        if (dRegMonValue.ContainsKey(kpAction.Key))
                        {
                            if (!dRegMonValue[kpAction.Key].Equals(kpAction.Value))
                            {
                                sUpdatedVal = kpAction;
                                bChanged = true;
                                break;
                            }
                        }

                    }
                }
                dHasMatch.Clear();
            }
            catch (Exception ex)
            {
                oCUtils.WriteToFile(string.Format("{0}->CompareValuesInRegMonitorPaths->{1}", this, ex.Message));
            }
            return bChanged;
        }

        private void OregMon_Error(object sender, System.IO.ErrorEventArgs e)
        {
            // The monitor may report errors off the UI thread, so the call is queued onto it
            // first.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new ErrorEventHandler(OregMon_Error), new object[] { sender, e });
                return;
            }
            // After an error the monitor is stopped and released, and it stays off until
            // InitIEHomeMonitor runs again, from BlockShield or the toggle button.
            StopRegistryMonitor(true);
        }

        /// <summary>
        /// Stops the registry monitor.
        /// </summary>
        /// <param name="DetachHandlers">true to detach the monitor's handlers and release it</param>
        public void StopRegistryMonitor(bool DetachHandlers)
        {
            if (oregMon != null)
            {
                // Stop is only called when the monitor reports it is running.
                if (oregMon.IsMonitoring)
                {
                    oregMon.Stop();
                }
                // With false the monitor object and its handlers are kept; with true they are
                // detached and the reference is cleared, so a new monitor must be created to
                // resume.
                if (DetachHandlers)
                {
                    oregMon.RegChanged -= new EventHandler(oregMon_RegChanged);
                    oregMon.Error -= new System.IO.ErrorEventHandler(OregMon_Error);
                    oregMon = null;
                }
            }
        }


        #endregion

        #region Common Event Handlers

        public void ShowShieldNag()
        {
            try
            {
                frmShieldTrial oShdFrm = new frmShieldTrial();
                // The cast requires the parent to be frmMain; any other parent throws, and the
                // exception is logged.
                oShdFrm.Owner = (frmMain)this.Parent;
                ((frmMain)this.Parent).Progress_Show(oShdFrm, true);
                ((frmMain)this.Parent).Progress_Close(oShdFrm);
            }
            catch (Exception ex)
            {
                oCUtils.WriteToFile(string.Format("{0}->ShowShieldNag()->{1}",this, ex.Message));
            }
        }

        #endregion
        #region Methods for Hosts Tamper shield - Common

        /// <summary>
        /// Switches the hosts file shield on or off
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pnlbtnHostShield_Click(object sender, EventArgs e)
        {
            try
            {
                // Without a valid registration the trial form is shown and the shield state stays
                // as it was.
                if (!ScanEngine.cGlobal.cRegDetails.IsRegistered || ScanEngine.cGlobal.cRegDetails.IsExpired)
                {
                    ShowShieldNag();
                    return;
                }
                // The saved flag is set to the opposite of its current value and then read back to
                // pick the branch below.
                ScanEngine.cGlobal.oScanSettings.SetShieldSettings(ScanEngine.Core.cEnums.eShieldType.HostFileMonitor, !ScanEngine.cGlobal.oScanSettings.HostShieldEnabled);
                if (ScanEngine.cGlobal.oScanSettings.HostShieldEnabled)
                {
                    // Restarting reloads the baseline, so changes made while the shield was off
                    // are accepted rather than reported.
                    InitFileMon();
                    pnlbtnHostShield.Text = ScanEngine.Core.cResourceManager.LoadString("strDisable");
                    pnlbtnHostShield.LeftImage = Properties.Resources.enable_left;
                }
                else
                {
                    StopFileMon();
                    pnlbtnHostShield.Text = ScanEngine.Core.cResourceManager.LoadString("strEnable");
                    pnlbtnHostShield.LeftImage = Properties.Resources.disable_left;
                }
                pnlbtnHostShield.Invalidate();
            }
            catch (Exception ex)
            {
                oCUtils.WriteToFile(String.Format("{0}->pnlbtnHostShield_Click->{1}", this, ex.Message));
            }
        }
        /// <summary>
        /// Switches the home page shield on or off
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pnlbtnIEHomepageShield_Click(object sender, EventArgs e)
        {
            try
            {
                if (!ScanEngine.cGlobal.cRegDetails.IsRegistered || ScanEngine.cGlobal.cRegDetails.IsExpired)
                {
                    ShowShieldNag();
                    return;
                }
                ScanEngine.cGlobal.oScanSettings.SetShieldSettings(ScanEngine.Core.cEnums.eShieldType.IEHomePageMonitor, !ScanEngine.cGlobal.oScanSettings.IEHomeScanEnabled);
                // When enabled, InitIEHomeMonitor is also called again below; the second call
                // replaces the monitor from the first, because it stops and detaches any existing
                // one.
                if (ScanEngine.cGlobal.oScanSettings.IEHomeScanEnabled)
                {
                    InitIEHomeMonitor();
                }
                else
                {
                    StopRegistryMonitor(true);
                }

                if (ScanEngine.cGlobal.oScanSettings.IEHomeScanEnabled)
                {
                    InitIEHomeMonitor();
                    pnlbtnIEHomepageShield.Text = ScanEngine.Core.cResourceManager.LoadString("strDisable");
                    pnlbtnIEHomepageShield.LeftImage = Properties.Resources.enable_left;
                }
                else
                {
                    StopRegistryMonitor(true);
                    pnlbtnIEHomepageShield.Text = ScanEngine.Core.cResourceManager.LoadString("strEnable");
                    pnlbtnIEHomepageShield.LeftImage = Properties.Resources.disable_left;
                }
                pnlbtnIEHomepageShield.Invalidate();
            }
            catch (Exception ex)
            {
                oCUtils.WriteToFile(string.Format("{0}->pnlbtnIEHomepageShield_Click->{1}", this, ex.Message));
            }
        }

        private void cbtnHostsTab_Click(object sender, EventArgs e)
        {
            try
            {
                // Page 0 is the hosts page; the button look and text follow the saved flag, and
                // the event list is reloaded from the settings on every visit.
                cTabShields.SelectedIndex = 0;
                cbtnHostsTab.Checked = true;

                pnlbtnHostShield.LeftImage = ScanEngine.cGlobal.oScanSettings.HostShieldEnabled ? Properties.Resources.enable_left : Properties.Resources.disable_left;
                pnlbtnHostShield.Text = ScanEngine.cGlobal.oScanSettings.HostShieldEnabled ? ScanEngine.Core.cResourceManager.LoadString("strDisable") : ScanEngine.Core.cResourceManager.LoadString("strEnable");
                pnlbtnHostShield.Invalidate();
                GetHostShieldEventList();

            }
            catch (Exception ex)
            {
                oCUtils.WriteToFile(String.Format("{0}->cbtnHostsTab_Click->{1}", this, ex.Message));
            }

        }
        #endregion

        #region

        /// <summary>
        /// Grid column indexes after the checkbox column is inserted at 0: Item and Access are the
        /// first two data columns and eventid is the third, which stays hidden but is read when
        /// deleting.
        /// </summary>
        public enum eShieldListCol
        {
            CheckBox = 0,
            Item = 1,
            Access = 2,
            eventid = 3
        }

        public void GetHostShieldEventList()
        {
            try
            {
                // Columns are cleared before rebinding, so the inserted checkbox column is not
                // duplicated on repeated loads.
                dgvHostEvents.Columns.Clear();

                DataSet ds = ScanEngine.cGlobal.oScanSettings.GetShieldEvents(ScanEngine.Core.cEnums.eShieldType.HostFileMonitor);
                if (ds.Tables.Count > 0)
                {
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        String sRowResult = ds.Tables[0].Rows[i][0].ToString();
                        // Stored items holding '|' are shown through a message template with the
                        // first two parts; "a|b" is shown with "a" and "b". Containing '|'
                        // guarantees Split returns at least two parts. Line breaks are removed
                        // from the template so the text fits one grid line.
                        if (sRowResult.Contains('|'))
                        {
                            String[] sResult = sRowResult.Split(new char[] { '|' });
                            sRowResult = String.Format(ScanEngine.Core.cResourceManager.LoadString("strHostFileImportMessage").Replace("\r\n", ""), sResult[0], sResult[1]);
                            ds.Tables[0].Rows[i][0] = sRowResult;
                        }
                    }

                    // The grid is bound to the rewritten table; renaming its first two columns
                    // sets the translated header names.
                    dgvHostEvents.DataSource = ds.Tables[0];
                    ds.Tables[0].Columns[0].ColumnName = ScanEngine.Core.cResourceManager.LoadString("Item");
                    ds.Tables[0].Columns[1].ColumnName = ScanEngine.Core.cResourceManager.LoadString("Access");

                    if (oHftDGVHeaderCell == null)
                    {
                        oHftDGVHeaderCell = new cTranslucentDataGridViewHeaderCell();
                    }
                    // New rows start unchecked, so the header checkbox is reset to unchecked to
                    // match.
                    oHftDGVHeaderCell.SetChecked(false);
                    dgvHostEvents.Columns.Insert(0, new DataGridViewCheckBoxColumn());
                    dgvHostEvents.Columns[0].HeaderCell = oHftDGVHeaderCell;

                    dgvHostEvents.Columns[0].Resizable = DataGridViewTriState.False;
                    dgvHostEvents.Columns[0].Width = 50;
                    dgvHostEvents.Columns[1].Width = 350;
                    dgvHostEvents.Columns[(int)eShieldListCol.eventid].Visible = false;
                    // The Access column takes the remaining width: 722 - 50 - 350 - 2 = 320 pixels
                    // for the designer grid width of 722.
                    dgvHostEvents.Columns[2].Width = dgvHostEvents.Width - dgvHostEvents.Columns[0].Width - dgvHostEvents.Columns[1].Width - 2;
                    dgvHostEvents.ColumnHeadersDefaultCellStyle.Font = new System.Drawing.Font(dgvHostEvents.ColumnHeadersDefaultCellStyle.Font.Name, 11, FontStyle.Bold, GraphicsUnit.Pixel);

                }
                // The clear button is only enabled when the list has rows; this runs even when no
                // table came back.
                pnlbtnClear.Enabled = dgvHostEvents.RowCount > 0;
            }
            catch (Exception ex)
            {
                oCUtils.WriteToFile(string.Format("{0}->GetHostShieldEventList()->{1}", this, ex.Message));
            }
        }

        public void GetIEHomeShieldEventList()
        {
            try
            {
                dgvIEHomeEvents.Columns.Clear();

                // Same layout as the hosts list, but the stored items are shown unchanged, with no
                // '|' rewriting.
                DataSet ds = ScanEngine.cGlobal.oScanSettings.GetShieldEvents(ScanEngine.Core.cEnums.eShieldType.IEHomePageMonitor);
                if (ds.Tables.Count > 0)
                {
                    dgvIEHomeEvents.DataSource = ds.Tables[0];
                    ds.Tables[0].Columns[0].ColumnName = ScanEngine.Core.cResourceManager.LoadString("Item");
                    ds.Tables[0].Columns[1].ColumnName = ScanEngine.Core.cResourceManager.LoadString("Access");

                    if (oIEsDGVHeaderCell == null)
                    {
                        oIEsDGVHeaderCell = new cTranslucentDataGridViewHeaderCell();
                    }
                    oIEsDGVHeaderCell.SetChecked(false);
                    dgvIEHomeEvents.Columns.Insert(0, new DataGridViewCheckBoxColumn());
                    dgvIEHomeEvents.Columns[0].HeaderCell = oIEsDGVHeaderCell;

                    dgvIEHomeEvents.Columns[0].Resizable = DataGridViewTriState.False;
                    dgvIEHomeEvents.Columns[0].Width = 50;
                    dgvIEHomeEvents.Columns[1].Width = 350;
                    dgvIEHomeEvents.Columns[(int)eShieldListCol.eventid].Visible = false;
                    dgvIEHomeEvents.Columns[2].Width = dgvIEHomeEvents.Width - dgvIEHomeEvents.Columns[0].Width - dgvIEHomeEvents.Columns[1].Width - 2;
                    dgvIEHomeEvents.ColumnHeadersDefaultCellStyle.Font = new System.Drawing.Font(dgvIEHomeEvents.ColumnHeadersDefaultCellStyle.Font.Name, 11, FontStyle.Bold, GraphicsUnit.Pixel);
                }
                // The reset button is only enabled when the list has rows.
                pnlbtnResetReg.Enabled = dgvIEHomeEvents.RowCount > 0;

            }
            catch (Exception ex)
            {
                oCUtils.WriteToFile(String.Format("{0}->GetIEHomeShieldEventList()->{1}",this, ex.Message));
            }
        }

        private void cbtnDaldarioBrowser_Click(object sender, EventArgs e)
        {
            try
            {
                // Page 1 is the home page shield page; the toggle button look follows the saved
                // flag and the list is reloaded on every visit.
                cTabShields.SelectedIndex = 1;
                cbtnDaldarioBrowser.Checked = true;

                pnlbtnIEHomepageShield.LeftImage = ScanEngine.cGlobal.oScanSettings.IEHomeScanEnabled ? Properties.Resources.enable_left : Properties.Resources.disable_left;
                pnlbtnIEHomepageShield.Text = ScanEngine.cGlobal.oScanSettings.IEHomeScanEnabled ? ScanEngine.Core.cResourceManager.LoadString("strDisable") : ScanEngine.Core.cResourceManager.LoadString("strEnable");
                GetIEHomeShieldEventList();
            }
            catch (Exception ex)
            {
                oCUtils.WriteToFile(string.Format("{0}->cbtnDaldarioBrowser_Click->{1}", this, ex.Message));
            }
        }
        #endregion


        #region Class Specific
        /// <summary>
        /// Checks or unchecks all rows of the given list from its header checkbox
        /// </summary>
        /// <param name="isChecked"></param>
        /// <param name="listIndex">0 for the hosts list, 1 for the home page list</param>
        private void SetCheckboxList(bool isChecked, int listIndex)
        {
            // listIndex 0 is the hosts list and 1 the home page list; the header handlers pass
            // enum values 0 and 1 here as these indexes.
            switch (listIndex)
            {
                case 0:
                    if (dgvHostEvents != null && dgvHostEvents.Rows.Count > 0)
                    {
                        // CheckRowsInDataGridView writes the negation of the header state into
                        // every row, so the header is first set to the opposite of isChecked to
                        // make the rows end up equal to isChecked, and then set back. Example:
                        // isChecked true sets the header to false, every row is checked, then the
                        // header is set to true.
                        oHftDGVHeaderCell.SetChecked(!isChecked);
                        CheckRowsInDataGridView(dgvHostEvents, oHftDGVHeaderCell, 0, -1);
                        oHftDGVHeaderCell.SetChecked(isChecked);
                        dgvHostEvents.Refresh();
                    }
                    break;
                case 1:
                    if (dgvIEHomeEvents != null && dgvIEHomeEvents.Rows.Count > 0)
                    {
                        oIEsDGVHeaderCell.SetChecked(!isChecked);
                        CheckRowsInDataGridView(dgvIEHomeEvents, oIEsDGVHeaderCell, 0, -1);
                        oIEsDGVHeaderCell.SetChecked(isChecked);
                        dgvIEHomeEvents.Refresh();
                    }
                    break;
            }
        }

        private void CheckRowsInDataGridView(DataGridView dgv, cTranslucentDataGridViewHeaderCell eListCheckbox, int ColumnIndex, int RowIndex)
        {
            try
            {
                // This function enables you to change the value of any checkbox or column programatically
                this.headerMouseClickCellIndex = ColumnIndex;
                // Remembers the indexes of this call in the two fields; -1 as the row index means
                // the header row.
                this.headerMouseDownCellIndex = RowIndex;
                bool isValueChanged = false;
                bool allChecked = false;
                // Only clicks in column 0, the checkbox column, change checked values; clicks in
                // other columns only update the bookkeeping below.
                if (ColumnIndex == 0)
                {
                    this.ignoreCellClick = false;
                    // Row index -1 means the header checkbox was used, so every row is set at
                    // once.
                    if (RowIndex == -1)
                    {
                        for (int rCnt = 0; rCnt < dgv.Rows.Count; rCnt++)
                        {
                            // Each row's checkbox and selection are set to the opposite of the
                            // header state; checked rows have their index added to the header cell
                            // dictionary.
                            dgv.Rows[rCnt].Cells[0].Value = !eListCheckbox.GetChecked();
                            dgv.Rows[rCnt].Selected = !eListCheckbox.GetChecked();
                            if (dgv.Rows[rCnt].Selected)
                            {
                                try
                                {
                                    if (!eListCheckbox.GetValueDictionary().ContainsKey(rCnt))
                                        eListCheckbox.GetValueDictionary().Add(rCnt, string.Empty);
                                }
                                catch
                                {
                                }
                            }
                        }
                        // When the header was checked the rows were just unchecked, so the
                        // dictionary and count are reset to zero; otherwise every row is counted.
                        if (eListCheckbox.GetChecked())
                        {
                            eListCheckbox.GetValueDictionary().Clear();
                            eListCheckbox.SetValueCount(0);
                        }
                        else
                        {
                            eListCheckbox.SetValueCount(dgv.Rows.Count);
                        }
                    }
                    else
                    {
                        // A null cell counts as unchecked; the row's checkbox is toggled and its
                        // selection follows it.
                        if (dgv.Rows[RowIndex].Cells[0].Value != null)
                            isValueChanged = (bool)dgv.Rows[RowIndex].Cells[0].Value;


                        dgv.Rows[RowIndex].Cells[0].Value = !(isValueChanged);

                        dgv.Rows[RowIndex].Selected = !isValueChanged;
                        if (dgv.Rows[RowIndex].Selected)
                        {
                            this.ignoreRowIndexZero = true;
                        }
                        // The header becomes checked only if this row is now checked and every
                        // other row is checked too, where null counts as unchecked. Example: with
                        // three rows, rows 0 and 2 checked, checking row 1 checks the header.
                        allChecked = !isValueChanged;
                        //uncheck header if anyone of the item in the list does not have the checkbox checked
                        if (allChecked)
                        {
                            for (int rCnt = 0; rCnt < dgv.Rows.Count; rCnt++)
                            {
                                if (rCnt != RowIndex)
                                {
                                    if (dgv.Rows[rCnt].Cells[0].Value == null)
                                    {
                                        allChecked = false;
                                        break;
                                    }
                                    else if (!((bool)dgv.Rows[rCnt].Cells[0].Value))
                                    {
                                        allChecked = false;
                                        break;
                                    }
                                }
                            }
                        }
                        eListCheckbox.SetChecked(allChecked);
                    }
                }
                dgv.Refresh();
                // For a single row, the checked count and dictionary follow the row's selection: a
                // selected row is counted up to the row total, when this call checked it, and
                // added; an unselected row is counted down, never below zero, and removed.
                if (RowIndex > -1)
                {
                    if (dgv.Rows[RowIndex].Selected == true)
                    {
                        if (Convert.ToBoolean(dgv.Rows[RowIndex].Cells[0].Value) == true && (this.ignoreRowIndexZero) && (eListCheckbox.GetValueCount() < dgv.Rows.Count))
                            eListCheckbox.SetValueCount(eListCheckbox.GetValueCount() + 1);
                        if (!eListCheckbox.GetValueDictionary().ContainsKey(RowIndex))
                            eListCheckbox.GetValueDictionary().Add(RowIndex, string.Empty);
                    }
                    else
                    {
                        if (eListCheckbox.GetValueCount() <= 0)
                            eListCheckbox.SetValueCount(0);
                        else
                        {
                            eListCheckbox.SetValueCount(eListCheckbox.GetValueCount() - 1);
                            eListCheckbox.GetValueDictionary().Remove(RowIndex);
                        }
                    }
                }
                else if ((RowIndex == -1) && (ColumnIndex != 0))
                {
                    if (eListCheckbox != null)
                        eListCheckbox.SetValueCount(0);
                    eListCheckbox.GetValueDictionary().Clear();
                    eListCheckbox.SetChecked(false);
                    dgv.Refresh();
                }
                // Reset on every normal exit, so the next call starts without the flag set.
                this.ignoreRowIndexZero = false;
            }
            catch (Exception ex)
            {
                oCUtils.WriteToFile(string.Format("{0}->CheckRowsInDataGridView->{1}", this, ex.Message));
            }
        }

        private void dgvHostEvents_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Forwards the clicked column and row to the shared checkbox logic together with
                // the hosts list header cell.
                CheckRowsInDataGridView((DataGridView)sender, this.oHftDGVHeaderCell, e.ColumnIndex, e.RowIndex);
            }
            catch (Exception ex)
            {
                oCUtils.WriteToFile(string.Format("{0}->dgvHostEvents_CellClick()->{1}", this.ToString(), ex.Message));
            }
        }
        private void dgvHostEvents_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            try
            {
                // Only header cells are painted by the custom painter, which draws the header
                // checkbox from the stored state; data cells are painted normally.
                if (e.RowIndex == -1)
                {
                    DataGridViewCustomHeaderPainter.Paint(e, this.oHftDGVHeaderCell.GetChecked());
                }
            }
            catch (Exception ex)
            {
                oCUtils.WriteToFile(string.Format("{0}->dgvHostEvents_CellPainting()->{1}", this.ToString(), ex.Message));
            }
        }
        private void dgvHostEvents_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            bool isChecked = false;
            // The header cell's current checked state decides what every row is set to; list index
            // 0 selects the hosts grid.
            isChecked = this.oHftDGVHeaderCell.GetChecked();
            SetCheckboxList(isChecked, (int)eShieldListCol.CheckBox);
        }

        private void dgvIEHomeEvents_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Same handling as the hosts list, with the home page list header cell.
                CheckRowsInDataGridView((DataGridView)sender, oIEsDGVHeaderCell, e.ColumnIndex, e.RowIndex);
            }
            catch (Exception ex)
            {
                oCUtils.WriteToFile(string.Format("{0}->dgvIEHomeEvents_CellClick()->{1}", this.ToString(), ex.Message));
            }
        }
        private void dgvIEHomeEvents_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            try
            {
                if (e.RowIndex == -1)
                {
                    DataGridViewCustomHeaderPainter.Paint(e, oIEsDGVHeaderCell.GetChecked());
                }
            }
            catch (Exception ex)
            {
                oCUtils.WriteToFile(string.Format("{0}->dgvIEHomeEvents_CellPainting()->{1}", this.ToString(), ex.Message));
            }
        }

        private void dgvIEHomeEvents_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            bool isChecked = false;

            isChecked = oIEsDGVHeaderCell.GetChecked();
            // Enum value Item is 1, which SetCheckboxList treats as the home page list.
            SetCheckboxList(isChecked, (int)eShieldListCol.Item);
        }

        /// <summary>
        /// Deletes the checked items from the home page shield events
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pnlbtnResetReg_Click(object sender, EventArgs e)
        {
            try
            {
                List<String> lsUrls = new List<string>();
                // Checked rows are collected by their Item text, and the home page events are
                // deleted by that text after confirmation; Convert.ToBoolean turns an empty cell
                // into false.
                for (int rCnt = 0; rCnt < dgvIEHomeEvents.RowCount; rCnt++)
                {
                    if (Convert.ToBoolean(dgvIEHomeEvents.Rows[rCnt].Cells[0].Value))
                    {
                        lsUrls.Add(Convert.ToString(dgvIEHomeEvents.Rows[rCnt].Cells[(int)eShieldListCol.Item].Value));
                    }
                }
                if (lsUrls.Count > 0)
                {
                    if (DialogResult.Yes == MessageBoxEx.Show(this, ScanEngine.Core.cResourceManager.LoadString("strDeleteConfirm"), ScanEngine.cGlobal.GetProductNameFromDesc(), MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        lsUrls.ForEach(x => ScanEngine.cGlobal.oScanSettings.DeleteShieldEvent(ScanEngine.Core.cEnums.eShieldType.IEHomePageMonitor, x));
                    }
                }
                else
                {
                    MessageBoxEx.Show(this, ScanEngine.Core.cResourceManager.LoadString("strNothingTodelete"), ScanEngine.cGlobal.GetProductNameFromDesc(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                lsUrls.Clear();
                lsUrls = null;
                // The list is reloaded whatever was chosen, which also clears all checkboxes and
                // resets the header cell.
                GetIEHomeShieldEventList();

            }
            catch (Exception ex)
            {
                oCUtils.WriteToFile(string.Format("{0}->pnlbtnResetReg_Click->{1}", this.ToString(), ex.Message));
            }
        }
        /// <summary>
        /// Deletes the checked items from the hosts shield events
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pnlbtnClear_Click(object sender, EventArgs e)
        {
            try
            {
                List<Int32> lsUrls = new List<Int32>();
                for (int rCnt = 0; rCnt < dgvHostEvents.RowCount; rCnt++)
                {
                    if (Convert.ToBoolean(dgvHostEvents.Rows[rCnt].Cells[0].Value))
                    {
                        // Rows are identified by the hidden event id rather than the Item text,
                        // which GetHostShieldEventList may have rewritten for display.
                        lsUrls.Add(Convert.ToInt32(dgvHostEvents.Rows[rCnt].Cells[(int)eShieldListCol.eventid].Value));
                    }
                }
                if (lsUrls.Count > 0)
                {
                    if (DialogResult.Yes == MessageBoxEx.Show(this, ScanEngine.Core.cResourceManager.LoadString("strRemoveIHPAlerts"), ScanEngine.cGlobal.GetProductNameFromDesc(), MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        lsUrls.ForEach(x => ScanEngine.cGlobal.oScanSettings.DeleteShieldEvent_By_ID(ScanEngine.Core.cEnums.eShieldType.HostFileMonitor, x));
                    }
                }
                else
                {
                    MessageBoxEx.Show(this, ScanEngine.Core.cResourceManager.LoadString("strNothingTodelete"), ScanEngine.cGlobal.GetProductNameFromDesc(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                lsUrls.Clear();
                lsUrls = null;
                // The list is reloaded whatever was chosen, which also clears all checkboxes and
                // resets the header cell.
                GetHostShieldEventList();

            }
            catch (Exception ex)
            {
                oCUtils.WriteToFile(string.Format("{0}->pnlbtnClear_Click->{1}", this.ToString(), ex.Message));
            }
        }

        private void cbtnStartupTab_Click(object sender, EventArgs e)
        {
            try
            {
                // Selects page 2 of the tab control, then shows the main form's startup manager
                // over it; the parent must be frmMain for the casts below.
                cTabShields.SelectedIndex = 2;
                cbtnStartupTab.Checked = true;
                ((frmMain)this.Parent).oStartupManagerUI.Visible = true;
                ((frmMain)this.Parent).oStartupManagerUI.BringToFront();
                ((frmMain)this.Parent).oStartupManagerUI.DisplayStatupInfo();
            }
            catch (Exception ex)
            {
                oCUtils.WriteToFile(string.Format("{0}->cbtnStartupTab_Click->{1}", this, ex.Message));
            }
        }

        public void cbtnBrowserCleaner_Click(object sender, EventArgs e)
        {
            try
            {
                // Reports the click through the main form before starting the helper.
                Program.MainForm.FireEventTrackingPixelInThread("btnBrowserCleaner", new object[] { ScanEngine.Core.cEnums.eUTM_BTN_TYPE.BROWSERCLEANER_NEW_TAB_CLICK_fifteen.ToString(), String.Empty });
                string sUrl = string.Format("http://browser.daldario.example/{0}/bc/bc.html", ScanEngine.cGlobal.DATABASE_DIR_APP_NAME);
                // Starts the helper executable from the application's startup folder with a page
                // address built from the application name.
                Process.Start(System.IO.Path.Combine(Application.StartupPath, "aspbc.exe"), sUrl);
                // Page 1 is selected and the hosts button checked, but cbtnHostsTab_Click then
                // selects page 0, so the hosts page is the one left showing.
                cTabShields.SelectedIndex = 1;
                cbtnHostsTab.Checked = true;
                cbtnHostsTab_Click(sender, e);
            }
            catch (Exception ex)
            {
                oCUtils.WriteToFile(string.Format("{0}->cbtnBrowserCleaner_Click->{1}", this, ex.Message));
            }
        }

        #endregion
    }
}
