/*
 * Looks up the shell icon for a file path through SHGetFileInfo and wraps the returned handle in a
 * System.Drawing Icon; the one-argument overload forwards to the sized one with IconSize.Small.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace ScanEngine.StartupManager
{

    public class IconExtractor
    {
        [DllImport("Shell32.dll", SetLastError=false)]
        static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes,
                                           ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

        /// <summary>
        /// Managed layout of the shell file-info record; the fixed string lengths must match the
        /// native struct so that Marshal.SizeOf passes the size the call expects.
        /// </summary>
        private struct SHFILEINFO
        {
            public IntPtr hIcon;
            public IntPtr iIcon;
            public uint dwAttr;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        };

        public IconExtractor()
        {
        }

        public Icon Extract(string File, IconSize Size)
        {
            var shinfo = new SHFILEINFO();
            // 0x100 asks the shell for the icon and adding 0x1 asks for the small one, so any size
            // other than Large gets the small icon.
            if(Size == IconSize.Large)
                SHGetFileInfo(File, 0, ref shinfo, (uint)Marshal.SizeOf(shinfo), 0x000000100);
            else
                SHGetFileInfo(File, 0, ref shinfo, (uint)Marshal.SizeOf(shinfo), 0x000000101);

            // A zero handle means no icon came back, and the caller gets null.
            if (shinfo.hIcon != IntPtr.Zero)
                return Icon.FromHandle(shinfo.hIcon);
            
            return null;
        }

        public Icon Extract(string File)
        {
            return Extract(File, IconSize.Small);
        }
    }
}
