// Stand-in for IWshRuntimeLibrary, the Windows Script Host shell COM library, for reading a
// shortcut's target. Own code: TargetPath is read from the .lnk file itself (the local base path
// and path suffix of its link info); a missing or other file gives an empty target.
using System;
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string TargetPath { get; }
    }

    public interface IWshShell3
    {
        object CreateShortcut(string PathLink);
    }

    public class WshShellClass : IWshShell3
    {
        public object CreateShortcut(string PathLink)
        {
            return new WshShortcut(PathLink);
        }
    }

    public class WshShell : WshShellClass
    {
    }

    internal class WshShortcut : IWshShortcut
    {
        private readonly string m_TargetPath;

        internal WshShortcut(string sLinkPath)
        {
            m_TargetPath = File.Exists(sLinkPath) ? ReadTarget(File.ReadAllBytes(sLinkPath)) : string.Empty;
        }

        public string TargetPath { get { return m_TargetPath; } }

        private static string ReadTarget(byte[] data)
        {
            // Shell link header: 0x4C bytes, starting with its own size 0x4C; flags at 0x14.
            if (data.Length < 0x4C || BitConverter.ToInt32(data, 0) != 0x4C)
            {
                return string.Empty;
            }
            int nFlags = BitConverter.ToInt32(data, 0x14);
            int nPos = 0x4C;
            if ((nFlags & 1) != 0)
            {
                // HasLinkTargetIDList: skipped by its size.
                nPos += 2 + BitConverter.ToUInt16(data, nPos);
            }
            if ((nFlags & 2) == 0 || nPos + 0x1C > data.Length)
            {
                return string.Empty;
            }
            // HasLinkInfo: VolumeIDAndLocalBasePath gives the local base path plus the common suffix.
            int nInfoFlags = BitConverter.ToInt32(data, nPos + 8);
            if ((nInfoFlags & 1) == 0)
            {
                return string.Empty;
            }
            return AnsiString(data, nPos + BitConverter.ToInt32(data, nPos + 0x10)) + AnsiString(data, nPos + BitConverter.ToInt32(data, nPos + 0x18));
        }

        private static string AnsiString(byte[] data, int nStart)
        {
            int nEnd = nStart;
            while (nEnd < data.Length && data[nEnd] != 0)
            {
                nEnd++;
            }
            return Encoding.Default.GetString(data, nStart, nEnd - nStart);
        }
    }
}
