/*
 * Watches process starts through WMI and raises eNewBrowserLaunchedEvent when a known browser
 * starts and the scan settings call for a scan. InitMonitor first resets the browser table and
 * then starts the watcher, and StopMonitor stops it. m_lstBrowerCount is shared state that maps
 * each browser to whether the event has already fired for it. The event therefore fires at most
 * once per browser until LoadBrowserList resets the table. Handler calls are serialized by a
 * static lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.ComponentModel;
using ScanEngine.Attributes;

namespace ScanEngine.Core
{
    public class cBrowserMonitor
    {
        public delegate void delNewBrowserLaunched(eBrowserExeName browserName);
        public event delNewBrowserLaunched eNewBrowserLaunchedEvent;
        ManagementEventWatcher processStartEvent;
        /// <summary>
        /// Keys are the browsers that can be matched; None is never added. Values become true once
        /// the event has fired for that browser.
        /// </summary>
        Dictionary<eBrowserExeName, bool> m_lstBrowerCount = new Dictionary<eBrowserExeName, bool>();
        private static object lockObj = new object();
        /// <summary>
        /// Calls LoadBrowserList first, so re-initialising also clears the already-fired flags. A
        /// failure while starting is only logged.
        /// </summary>
        public void InitMonitor()
        {
            try
            {
                LoadBrowserList();
                processStartEvent = new ManagementEventWatcher(new WqlEventQuery(StringDecryptor.Decrypt(872769242 ^ 873598410)));
                processStartEvent.EventArrived += new EventArrivedEventHandler(startWatch_EventArrived);
                processStartEvent.Start();
            }
            catch (Exception ex)
            {
                cGlobal.gLogger.WriteToFile(string.Format(StringDecryptor.Decrypt(-410084309 ^ -409340043), this, ex.Message));
            }
        }

        public void StopMonitor()
        {
            try
            {
                if (processStartEvent != null)
                { processStartEvent.Stop(); }
            }
            catch (Exception ex)
            {
                cGlobal.gLogger.WriteToFile(string.Format(StringDecryptor.Decrypt(unchecked(-(-446253823)) ^ 445522291), this, ex.Message));
            }
            
        }

        /// <summary>
        /// Resets all five browsers to false. Calling it while the watcher runs lets each browser
        /// trigger again.
        /// </summary>
        public void LoadBrowserList()
        {
            try
            {
                if (m_lstBrowerCount == null)
                { m_lstBrowerCount = new Dictionary<eBrowserExeName, bool>(); } else { m_lstBrowerCount.Clear(); }
                
                m_lstBrowerCount.Add(eBrowserExeName.iexplore, false);
                m_lstBrowerCount.Add(eBrowserExeName.firefox, false);
                m_lstBrowerCount.Add(eBrowserExeName.chrome, false);
                m_lstBrowerCount.Add(eBrowserExeName.safari, false);
                m_lstBrowerCount.Add(eBrowserExeName.opera, false);
            }
            catch (Exception ex)
            {
                cGlobal.gLogger.WriteToFile(string.Format(StringDecryptor.Decrypt(500094941 ^ 500808785), this, ex.Message));
            }

        }

        /// <summary>
        /// The Description attribute holds the lowercase executable name that
        /// startWatch_EventArrived compares against.
        /// </summary>
        public enum eBrowserExeName
        {
            [DisplayText("None")]
            [StringValue("None")]
            [Description("None")]
            None = 0,
            [DisplayText("Internet Explorer")]
            [StringValue("Internet Explorer_Server")]
            [Description("iexplore.exe")]
            iexplore = 1,
            [DisplayText("Firefox")]
            [StringValue("MozillaWindowClass")]
            [Description("firefox.exe")]
            firefox = 2,
            [DisplayText("Chrome")]
            [StringValue("Chrome_WidgetWin_1")]
            [Description("chrome.exe")]
            chrome = 3,
            [Description("safari.exe")]
            [StringValue("{1C03B488-D53B-4a81-97F8-754559640193}")]
            [DisplayText("Safari")]
            safari = 4,
            [StringValue("OperaWindowClass")]
            [DisplayText("Opera")]
            [Description("opera.exe")]
            opera = 5
        }

        #region Event Handler

        /// <summary>
        /// Runs on the watcher's thread. The lock keeps concurrent arrivals from racing on the
        /// table, and subscribers are invoked while the lock is held.
        /// </summary>
        public void startWatch_EventArrived(object sender, EventArrivedEventArgs e)
        {
            lock (lockObj)
            {
                try
                {
                    string exeName = System.Convert.ToString(e.NewEvent.Properties[StringDecryptor.Decrypt(1409457621 << 6 ^ 11542146)].Value).ToLower();

                    //// Check if known browser launched 

                    var oBrowser = eBrowserExeName.None;
                    // When nothing matches, FirstOrDefault yields the enum default, which is None
                    // (0), because None is not a key.
                    oBrowser = m_lstBrowerCount.Keys.FirstOrDefault(x => EnumUtils.DescriptionValueOf(x) == exeName);

                    if (oBrowser != eBrowserExeName.None)
                    {
                        int iTotalScanDays = 0;
                        // Defaults to 1 when the setting is absent; 1 means a scan is due.
                        iTotalScanDays = System.Convert.ToInt32(cGlobal.GetSystemSetting(StringDecryptor.Decrypt(2016477902 ^ -547169534 ^ -1488670192), 1));
                        string lastScan = System.Convert.ToString(cGlobal.GetSystemSetting(StringDecryptor.Decrypt(unchecked(-(1558793891)) ^ -1560159577), string.Empty));

                        // With no recorded scan and a setting of 0, the current time is stored,
                        // but the local lastScan stays empty, so this launch does not fire.
                        if (string.IsNullOrEmpty(lastScan) && iTotalScanDays == 0)
                        {
                            //// Not set to daily scan and never scanned
                            cGlobal.UpdateSystemSetting(StringDecryptor.Decrypt(unchecked(-(2037473911)) ^ -2036730253), System.DateTime.Now.ToString(), Microsoft.Win32.RegistryValueKind.String);
                        }
                        if (!string.IsNullOrEmpty(lastScan))
                        {
                            if (iTotalScanDays == 1)
                            {
                                DateTime dLastScan = DateTime.Now.AddDays(-2);
                                // TryParse always overwrites dLastScan, and an unparsable value
                                // leaves iTotalScanDays at 1, so the event fires.
                                if (DateTime.TryParse(lastScan, out dLastScan))
                                {
                                    //// Daily scan is scheduled and last scan before 48Hours
                                    if (System.DateTime.Now.Subtract(dLastScan).TotalHours < 48)
                                    {
                                        // A scan within the last 48 hours suppresses firing; for
                                        // example, a scan 30 hours ago gives 0.
                                        iTotalScanDays = 0;
                                    }
                                }
                            }
                            else
                            {
                                DateTime dLastScan = DateTime.Now.AddDays(-2);
                                if (DateTime.TryParse(lastScan, out dLastScan))
                                {
                                    //// Last scan was more than 7 days ago
                                    if (System.DateTime.Now.Subtract(dLastScan).Days >= 7)
                                    {
                                        iTotalScanDays = 1;
                                    }
                                }
                            }
                        }
                        if (!m_lstBrowerCount[oBrowser])
                        {
                            if (iTotalScanDays == 1)
                            {
                                // The flag is set before the event is raised, so a failing
                                // subscriber still leaves this browser marked.
                                m_lstBrowerCount[oBrowser] = true;
                                //// New Browser Lauched event trigger
                                if (eNewBrowserLaunchedEvent != null)
                                { eNewBrowserLaunchedEvent(oBrowser); }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    cGlobal.gLogger.WriteToFile(string.Format(StringDecryptor.Decrypt(350728350 >> 2 ^ 86933563), this, ex.Message));
                }
            }
        }
        #endregion

       
    }
}
