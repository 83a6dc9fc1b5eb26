using System;
using System.Runtime.InteropServices;

namespace ScanEngine.Core
{
    /// <summary>
    /// Makes the shell re-read the desktop icon settings after they are changed in the registry.
    /// </summary>
    public class cShowDeskTopIcons
    {
        private const int SHCNE_ASSOCCHANGED = 0x08000000;
        private const int SHCNF_IDLIST = 0x0000;

        [DllImport("shell32.dll")]
        private static extern void SHChangeNotify(int wEventId, int uFlags, IntPtr dwItem1, IntPtr dwItem2);

        /// <summary>
        /// The settings themselves are already in the registry; bShow is kept for the callers.
        /// </summary>
        public void ShowHideIcons(bool bShow)
        {
            SHChangeNotify(SHCNE_ASSOCCHANGED, SHCNF_IDLIST, IntPtr.Zero, IntPtr.Zero);
        }
    }
}
