using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Microsoft.Win32;

namespace ScanEngine.Core
{
    /// <summary>
    /// Watches a registry key for changes. The registry here gives no change notice, so a
    /// background thread reads the key's values (and those of its subkeys) every POLL_INTERVAL ms
    /// and raises RegChanged when the reading differs from the last one. A failed read raises
    /// Error and ends the watch.
    /// </summary>
    public class cRegistryMonitor
    {
        public event EventHandler RegChanged;
        public event ErrorEventHandler Error;

        private RegistryHive m_Hive;
        private string m_sSubKey;
        /// <summary>
        /// Milliseconds between two readings of the key.
        /// </summary>
        private const int POLL_INTERVAL = 500;
        private volatile Thread m_oThread = null;
        private ManualResetEvent m_evtStop = null;
        private readonly object m_oLock = new object();

        public cRegistryMonitor(RegistryHive oHive, string sSubKey)
        {
            m_Hive = oHive;
            m_sSubKey = sSubKey;
        }

        public bool IsMonitoring
        {
            get { return m_oThread != null; }
        }

        /// <summary>
        /// Takes the first reading as the baseline and starts the polling thread. Calling it while
        /// monitoring does nothing.
        /// </summary>
        public void Start()
        {
            lock (m_oLock)
            {
                if (m_oThread != null)
                    return;
                // Each thread gets its own stop event, so a Stop followed by a Start never lets
                // the old thread run on.
                m_evtStop = new ManualResetEvent(false);
                ManualResetEvent evtStop = m_evtStop;
                Dictionary<string, string> dBaseline = ReadKey();
                m_oThread = new Thread(() => MonitorThread(evtStop, dBaseline));
                m_oThread.IsBackground = true;
                m_oThread.Name = "cRegistryMonitor";
                m_oThread.Start();
            }
        }

        /// <summary>
        /// Ends the polling. It does not wait for the thread, so a RegChanged handler may call it.
        /// </summary>
        public void Stop()
        {
            lock (m_oLock)
            {
                if (m_oThread == null)
                    return;
                m_evtStop.Set();
                m_oThread = null;
            }
        }

        private void MonitorThread(ManualResetEvent evtStop, Dictionary<string, string> dLast)
        {
            try
            {
                while (!evtStop.WaitOne(POLL_INTERVAL))
                {
                    Dictionary<string, string> dNow = ReadKey();
                    if (!IsSame(dLast, dNow))
                    {
                        dLast = dNow;
                        EventHandler oHandler = RegChanged;
                        if (oHandler != null && !evtStop.WaitOne(0))
                            oHandler(this, EventArgs.Empty);
                    }
                }
            }
            catch (Exception ex)
            {
                lock (m_oLock)
                {
                    if (m_evtStop == evtStop)
                        m_oThread = null;
                }
                ErrorEventHandler oError = Error;
                if (oError != null)
                    oError(this, new ErrorEventArgs(ex));
            }
        }

        /// <summary>
        /// Reads every value under the key and its subkeys as "subkey\name" = "kind:value". A
        /// missing key reads as empty.
        /// </summary>
        private Dictionary<string, string> ReadKey()
        {
            Dictionary<string, string> dValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            using (RegistryKey oBase = RegistryKey.OpenBaseKey(m_Hive, RegistryView.Default))
            using (RegistryKey oKey = oBase.OpenSubKey(m_sSubKey, false))
            {
                if (oKey != null)
                    ReadValues(oKey, string.Empty, dValues);
            }
            return dValues;
        }

        private void ReadValues(RegistryKey oKey, string sPrefix, Dictionary<string, string> dValues)
        {
            foreach (string sName in oKey.GetValueNames())
            {
                object oValue = oKey.GetValue(sName, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
                string sValue;
                if (oValue is string[])
                    sValue = string.Join("\0", (string[])oValue);
                else if (oValue is byte[])
                    sValue = BitConverter.ToString((byte[])oValue);
                else
                    sValue = Convert.ToString(oValue);
                dValues[sPrefix + sName] = oKey.GetValueKind(sName) + ":" + sValue;
            }
            foreach (string sSub in oKey.GetSubKeyNames())
            {
                using (RegistryKey oSub = oKey.OpenSubKey(sSub, false))
                {
                    if (oSub != null)
                        ReadValues(oSub, sPrefix + sSub + @"\", dValues);
                }
            }
        }

        private static bool IsSame(Dictionary<string, string> dOld, Dictionary<string, string> dNew)
        {
            if (dOld.Count != dNew.Count)
                return false;
            foreach (KeyValuePair<string, string> kp in dNew)
            {
                string sOld;
                if (!dOld.TryGetValue(kp.Key, out sOld) || sOld != kp.Value)
                    return false;
            }
            return true;
        }
    }
}
