using System;

namespace ScanEngine.Core
{
    /// <summary>
    /// Reports one step of a scan to listeners. Only ProgressPercentage ties Progress to MaxCount;
    /// nothing ties TimeElapsed to StartTime. The sender must set each field consistently,
    /// because the receiver sees only what was assigned.
    /// </summary>
    public class cProgressArgs : EventArgs
    {
        private cEnums.eScanArea m_eScanArea;
        private string m_strScanItem;
        /// <summary>
        /// These fields are public as well as exposed through properties, so writes through either
        /// path change the same value.
        /// </summary>
        public string m_CustomMessage;
        public DateTime m_StartTime;
        /// <summary>
        /// The unit of this count is not fixed here; sender and receiver must agree on it.
        /// </summary>
        public int m_TimeElapsed;
        /// <summary>
        /// Tells the receiver whether to start a new output line for this report or to overwrite or
        /// append to the current one.
        /// </summary>
        private bool m_bPrintOnNewLine;
        /// <summary>
        /// Progress and MaxCount start at zero; ProgressPercentage gives 0 for a MaxCount of zero.
        /// </summary>
        private int m_iScanProg;
        public int m_MaxCount;

        public cEnums.eScanArea ScanArea
        {
            get
            {
                return m_eScanArea;
            }
            set
            {
                m_eScanArea = value;
            }
        }
        public string ScanItem
        {
            get
            {
                return m_strScanItem;
            }
            set
            {
                m_strScanItem = value;
            }
        }
        public string CustomMessage
        {
            get
            {
                return m_CustomMessage;
            }
            set
            {
                m_CustomMessage = value;
            }
        }
        public DateTime StartTime
        {
            get
            {
                return m_StartTime;
            }
            set
            {
                m_StartTime = value;
            }
        }
        public int TimeElapsed
        {
            get
            {
                return m_TimeElapsed;
            }
            set
            {
                m_TimeElapsed = value;
            }
        }
        public bool PrintOnNewLine
        {
            get
            {
                return m_bPrintOnNewLine;
            }
            set
            {
                m_bPrintOnNewLine = value;
            }
        }
        public int Progress
        {
            get
            {
                return m_iScanProg;
            }
            set
            {
                m_iScanProg = value;
            }
        }
        public int MaxCount
        {
            get
            {
                return m_MaxCount;
            }
            set
            {
                m_MaxCount = value;
            }
        }
        /// <summary>
        /// Progress as a whole percentage of MaxCount; 0 while MaxCount is 0.
        /// </summary>
        public int ProgressPercentage
        {
            get
            {
                return m_MaxCount == 0 ? 0 : (int)((long)m_iScanProg * 100 / m_MaxCount);
            }
        }
    }
}
