// Stand-in for the Xceed FileSystem library (namespace Xceed.FileSystem): the file and folder
// model the zip wrapper calls (DiskFile, DiskFolder, AbstractFile, AbstractFolder, the byte
// progression event). Own code written from the callers; the copying is real, through System.IO.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Xceed.FileSystem
{
    public delegate void ByteProgressionEventHandler(object sender, ByteProgressionEventArgs e);

    /// <summary>
    /// Byte counts of one copy operation over all of its files.
    /// </summary>
    public class ByteProgression
    {
        internal long m_Processed;
        private readonly long m_Total;

        internal ByteProgression(long nTotal)
        {
            m_Total = nTotal;
        }

        public long Total { get { return m_Total; } }

        public long Processed { get { return m_Processed; } }

        public byte Percent { get { return m_Total == 0 ? (byte)100 : (byte)(m_Processed * 100 / m_Total); } }
    }

    public class ByteProgressionEventArgs : EventArgs
    {
        private readonly FileSystemItem m_CurrentItem;
        private readonly ByteProgression m_AllFilesBytes;

        internal ByteProgressionEventArgs(FileSystemItem oCurrentItem, ByteProgression oAllFilesBytes)
        {
            m_CurrentItem = oCurrentItem;
            m_AllFilesBytes = oAllFilesBytes;
        }

        public FileSystemItem CurrentItem { get { return m_CurrentItem; } }

        public ByteProgression AllFilesBytes { get { return m_AllFilesBytes; } }
    }

    public class ItemProgressionEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Events raised while files are copied; a handler that throws stops the copy.
    /// </summary>
    public class FileSystemEvents
    {
        public event ByteProgressionEventHandler ByteProgression;

        /// <summary>
        /// The userData argument is dropped, because the event args here carry no UserData, unlike
        /// Xceed's event args, which hand it back to the handler.
        /// </summary>
        internal void OnByteProgression(object userData, FileSystemItem oItem, ByteProgression oAll)
        {
            ByteProgressionEventHandler handler = ByteProgression;
            if (handler != null)
            {
                handler(this, new ByteProgressionEventArgs(oItem, oAll));
            }
        }
    }

    public abstract class FileSystemItem
    {
        public abstract string Name { get; }

        /// <summary>
        /// The full name including the hosting archive's own name, for display.
        /// </summary>
        public abstract string HostedFullName { get; }

        public abstract bool Exists { get; }

        internal static string LocalPath(string sPath)
        {
            // Windows-style paths given by the callers work on a '/' file system too.
            return Path.DirectorySeparatorChar == '/' ? sPath.Replace('\\', '/') : sPath;
        }
    }

    public abstract class AbstractFile : FileSystemItem
    {
        public abstract AbstractFolder ParentFolder { get; }

        public abstract void Delete();

        internal abstract long Size { get; }

        internal abstract Stream OpenRead();

        internal abstract Stream OpenWrite();

        public AbstractFile CopyTo(FileSystemEvents events, object userData, AbstractFolder destinationFolder, bool replaceExistingFiles)
        {
            return CopyTo(events, userData, destinationFolder.GetFile(Name), replaceExistingFiles);
        }

        public AbstractFile CopyTo(FileSystemEvents events, object userData, AbstractFile destinationFile, bool replaceExistingFiles)
        {
            CopyData(events, userData, destinationFile, replaceExistingFiles, new ByteProgression(Size));
            return destinationFile;
        }

        public AbstractFile MoveTo(FileSystemEvents events, object userData, AbstractFolder destinationFolder, bool replaceExistingFiles)
        {
            AbstractFile oResult = CopyTo(events, userData, destinationFolder, replaceExistingFiles);
            Delete();
            return oResult;
        }

        public AbstractFile MoveTo(FileSystemEvents events, object userData, AbstractFile destinationFile, bool replaceExistingFiles)
        {
            AbstractFile oResult = CopyTo(events, userData, destinationFile, replaceExistingFiles);
            Delete();
            return oResult;
        }

        internal void CopyData(FileSystemEvents events, object userData, AbstractFile oDest, bool bReplace, ByteProgression oAll)
        {
            if (!Exists)
            {
                throw new FileNotFoundException("The file does not exist.", HostedFullName);
            }
            if (!bReplace && oDest.Exists)
            {
                throw new IOException("The destination file already exists: " + oDest.HostedFullName);
            }
            using (Stream oSource = OpenRead())
            using (Stream oTarget = oDest.OpenWrite())
            {
                byte[] buffer = new byte[81920];
                int nRead;
                while ((nRead = oSource.Read(buffer, 0, buffer.Length)) > 0)
                {
                    oTarget.Write(buffer, 0, nRead);
                    oAll.m_Processed += nRead;
                    if (events != null)
                    {
                        events.OnByteProgression(userData, this, oAll);
                    }
                }
            }
        }
    }

    public abstract class AbstractFolder : FileSystemItem
    {
        public abstract bool IsRoot { get; }

        public abstract AbstractFile GetFile(string fileName);

        /// <summary>
        /// Adds every file below this folder with its path relative to it, '/' separated.
        /// </summary>
        internal abstract void ListFiles(bool bRecursive, List<KeyValuePair<string, AbstractFile>> lstFiles);

        internal virtual void BeginUpdate()
        {
        }

        internal virtual void EndUpdate()
        {
        }

        public AbstractFile[] GetFiles(bool recursive, params object[] filters)
        {
            return Select(recursive, filters).Select(kv => kv.Value).ToArray();
        }

        public void CopyFilesTo(FileSystemEvents events, object userData, AbstractFolder destinationFolder, bool recursive, bool replaceExistingFiles, params object[] filters)
        {
            BeginUpdate();
            destinationFolder.BeginUpdate();
            try
            {
                List<KeyValuePair<string, AbstractFile>> lstFiles = Select(recursive, filters);
                ByteProgression oAll = new ByteProgression(lstFiles.Sum(kv => kv.Value.Size));
                foreach (KeyValuePair<string, AbstractFile> kv in lstFiles)
                {
                    kv.Value.CopyData(events, userData, destinationFolder.GetFile(kv.Key), replaceExistingFiles, oAll);
                }
            }
            finally
            {
                destinationFolder.EndUpdate();
                EndUpdate();
            }
        }

        private List<KeyValuePair<string, AbstractFile>> Select(bool bRecursive, object[] filters)
        {
            List<KeyValuePair<string, AbstractFile>> lstFiles = new List<KeyValuePair<string, AbstractFile>>();
            BeginUpdate();
            try
            {
                ListFiles(bRecursive, lstFiles);
            }
            finally
            {
                EndUpdate();
            }
            return lstFiles.Where(kv => Matches(kv.Value.Name, filters)).ToList();
        }

        /// <summary>
        /// Each string filter is a wildcard on the file name ("*.*" is every file); an empty or
        /// missing filter matches every file.
        /// </summary>
        private static bool Matches(string sName, object[] filters)
        {
            if (filters == null)
            {
                return true;
            }
            foreach (object oFilter in filters)
            {
                // A filter that is not a string is skipped here, so it lets every file through,
                // unlike Xceed, which applies its filter objects such as NameFilter to each item.
                string sMask = oFilter as string;
                if (string.IsNullOrEmpty(sMask) || sMask == "*.*")
                {
                    continue;
                }
                string sPattern = "^" + Regex.Escape(sMask).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
                if (!Regex.IsMatch(sName, sPattern, RegexOptions.IgnoreCase))
                {
                    return false;
                }
            }
            return true;
        }
    }

    public class DiskFile : AbstractFile
    {
        private readonly string m_Path;

        public DiskFile(string fullName)
        {
            m_Path = Path.GetFullPath(LocalPath(fullName));
        }

        public override string Name { get { return Path.GetFileName(m_Path); } }

        public override string HostedFullName { get { return m_Path; } }

        public override bool Exists { get { return File.Exists(m_Path); } }

        public override AbstractFolder ParentFolder { get { return new DiskFolder(Path.GetDirectoryName(m_Path)); } }

        public override void Delete()
        {
            File.Delete(m_Path);
        }

        internal override long Size { get { return new FileInfo(m_Path).Length; } }

        internal override Stream OpenRead()
        {
            return new FileStream(m_Path, FileMode.Open, FileAccess.Read, FileShare.Read);
        }

        internal override Stream OpenWrite()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(m_Path));
            return new FileStream(m_Path, FileMode.Create, FileAccess.Write);
        }
    }

    public class DiskFolder : AbstractFolder
    {
        private readonly string m_Path;

        public DiskFolder(string fullName)
        {
            string sPath = Path.GetFullPath(LocalPath(fullName));
            string sRoot = Path.GetPathRoot(sPath);
            m_Path = sPath.Length > sRoot.Length ? sPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) : sPath;
        }

        public override string Name { get { return Path.GetFileName(m_Path); } }

        public override string HostedFullName { get { return m_Path; } }

        public override bool Exists { get { return Directory.Exists(m_Path); } }

        public override bool IsRoot { get { return Path.GetDirectoryName(m_Path) == null; } }

        public override AbstractFile GetFile(string fileName)
        {
            return new DiskFile(Path.Combine(m_Path, LocalPath(fileName)));
        }

        internal override void ListFiles(bool bRecursive, List<KeyValuePair<string, AbstractFile>> lstFiles)
        {
            foreach (string sFile in Directory.GetFiles(m_Path, "*", bRecursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
            {
                string sRelative = sFile.Substring(m_Path.Length).TrimStart(Path.DirectorySeparatorChar).Replace(Path.DirectorySeparatorChar, '/');
                lstFiles.Add(new KeyValuePair<string, AbstractFile>(sRelative, new DiskFile(sFile)));
            }
        }
    }
}
