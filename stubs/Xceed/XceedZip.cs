// Stand-in for the Xceed Zip library (namespaces Xceed.Zip and Xceed.Compression): ZipArchive over
// any AbstractFile (so a zip inside a zip works too), ZipEvents, Licenser and CompressionLevel, the
// members the zip wrapper calls. Own code written from the callers; the zip work is done with
// System.IO.Compression. Encryption is not available there: writing with a password throws.
using System;
using System.Collections.Generic;
using System.IO;
using Xceed.Compression;
using Xceed.FileSystem;
using SysZipArchive = System.IO.Compression.ZipArchive;
using SysZipArchiveEntry = System.IO.Compression.ZipArchiveEntry;
using SysZipArchiveMode = System.IO.Compression.ZipArchiveMode;
using SysCompressionLevel = System.IO.Compression.CompressionLevel;

namespace Xceed.Compression
{
    public enum CompressionLevel
    {
        Lowest = 1,
        Normal = 6
    }
}

namespace Xceed.Zip
{
    /// <summary>
    /// Holds the licence key given by the caller; the stand-in needs none.
    /// </summary>
    public static class Licenser
    {
        /// <summary>
        /// The key is stored and never checked here, unlike Xceed's zip classes, which refuse to
        /// work without a valid licence key.
        /// </summary>
        public static string LicenseKey { get; set; }
    }

    public delegate void DiskRequiredEventHandler(object sender, DiskRequiredEventArgs e);

    public class DiskRequiredEventArgs : EventArgs
    {
    }

    /// <summary>
    /// DiskRequired belongs to archives spanned over several disks, which are never made here,
    /// so it is never raised.
    /// </summary>
    public class ZipEvents : FileSystemEvents
    {
        public event DiskRequiredEventHandler DiskRequired;
    }

    /// <summary>
    /// A zip file seen as a folder. Each operation reads the whole zip from its file into memory
    /// and, when it changed something, writes it back once at the end.
    /// </summary>
    public class ZipArchive : AbstractFolder
    {
        private readonly AbstractFile m_File;
        private MemoryStream m_Data;
        private SysZipArchive m_Zip;
        private int m_Depth;
        private bool m_Dirty;

        public ZipArchive(AbstractFile zipFile)
        {
            m_File = zipFile;
            DefaultCompressionLevel = CompressionLevel.Normal;
        }

        /// <summary>
        /// This property is never read here, because each operation rebuilds the whole archive in
        /// memory, while Xceed builds the updated zip file in this folder.
        /// </summary>
        public AbstractFolder TempFolder { get; set; }

        public CompressionLevel DefaultCompressionLevel { get; set; }

        /// <summary>
        /// Any non-empty value makes every write throw here (see Zip), while Xceed encrypts the new
        /// entries with it.
        /// </summary>
        public string DefaultEncryptionPassword { get; set; }

        /// <summary>
        /// This property is never read here, so an encrypted entry can't be read, while Xceed uses
        /// the password to decrypt entries.
        /// </summary>
        public string DefaultDecryptionPassword { get; set; }

        public override string Name { get { return m_File.Name; } }

        public override string HostedFullName { get { return m_File.HostedFullName; } }

        public override bool Exists { get { return m_File.Exists; } }

        public override bool IsRoot { get { return true; } }

        public override AbstractFile GetFile(string fileName)
        {
            return new ZippedFile(this, EntryName(fileName));
        }

        internal override void ListFiles(bool bRecursive, List<KeyValuePair<string, AbstractFile>> lstFiles)
        {
            ListEntries(string.Empty, bRecursive, lstFiles);
        }

        internal void ListEntries(string sPrefix, bool bRecursive, List<KeyValuePair<string, AbstractFile>> lstFiles)
        {
            BeginUpdate();
            try
            {
                foreach (SysZipArchiveEntry oEntry in m_Zip.Entries)
                {
                    string sName = EntryName(oEntry.FullName);
                    if (sName.EndsWith("/") || !sName.StartsWith(sPrefix, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    string sRelative = sName.Substring(sPrefix.Length);
                    if (bRecursive || sRelative.IndexOf('/') < 0)
                    {
                        lstFiles.Add(new KeyValuePair<string, AbstractFile>(sRelative, new ZippedFile(this, sName)));
                    }
                }
            }
            finally
            {
                EndUpdate();
            }
        }

        internal override void BeginUpdate()
        {
            if (m_Depth == 0)
            {
                MemoryStream oData = new MemoryStream();
                if (m_File.Exists)
                {
                    using (Stream oSource = m_File.OpenRead())
                    {
                        oSource.CopyTo(oData);
                    }
                }
                oData.Position = 0;
                m_Zip = new SysZipArchive(oData, SysZipArchiveMode.Update, true);
                m_Data = oData;
                m_Dirty = false;
            }
            m_Depth++;
        }

        internal override void EndUpdate()
        {
            if (--m_Depth > 0)
            {
                return;
            }
            m_Zip.Dispose();
            m_Zip = null;
            if (m_Dirty)
            {
                using (Stream oTarget = m_File.OpenWrite())
                {
                    oTarget.Write(m_Data.GetBuffer(), 0, (int)m_Data.Length);
                }
            }
            m_Data = null;
            m_Dirty = false;
        }

        /// <summary>
        /// The open zip of the current operation; asking to write marks it to be saved.
        /// </summary>
        internal SysZipArchive Zip(bool bWrite)
        {
            if (bWrite)
            {
                if (!string.IsNullOrEmpty(DefaultEncryptionPassword))
                {
                    throw new NotSupportedException("Encrypted zip entries are not supported.");
                }
                m_Dirty = true;
            }
            return m_Zip;
        }

        internal SysZipArchiveEntry FindEntry(string sName)
        {
            foreach (SysZipArchiveEntry oEntry in m_Zip.Entries)
            {
                if (string.Equals(EntryName(oEntry.FullName), sName, StringComparison.OrdinalIgnoreCase))
                {
                    return oEntry;
                }
            }
            return null;
        }

        internal SysCompressionLevel EntryCompression
        {
            get { return DefaultCompressionLevel == CompressionLevel.Lowest ? SysCompressionLevel.Fastest : SysCompressionLevel.Optimal; }
        }

        internal static string EntryName(string sName)
        {
            return sName.Replace('\\', '/').TrimStart('/');
        }
    }

    /// <summary>
    /// A folder inside a zip archive; sPrefix is its path in the archive ending with '/'.
    /// </summary>
    internal class ZippedFolder : AbstractFolder
    {
        private readonly ZipArchive m_Archive;
        private readonly string m_Prefix;

        internal ZippedFolder(ZipArchive oArchive, string sPrefix)
        {
            m_Archive = oArchive;
            m_Prefix = sPrefix;
        }

        public override string Name { get { return Path.GetFileName(m_Prefix.TrimEnd('/')); } }

        public override string HostedFullName { get { return Path.Combine(m_Archive.HostedFullName, m_Prefix.TrimEnd('/')); } }

        public override bool Exists
        {
            get
            {
                List<KeyValuePair<string, AbstractFile>> lstFiles = new List<KeyValuePair<string, AbstractFile>>();
                m_Archive.ListEntries(m_Prefix, true, lstFiles);
                return lstFiles.Count > 0;
            }
        }

        public override bool IsRoot { get { return false; } }

        public override AbstractFile GetFile(string fileName)
        {
            return new ZippedFile(m_Archive, m_Prefix + ZipArchive.EntryName(fileName));
        }

        internal override void ListFiles(bool bRecursive, List<KeyValuePair<string, AbstractFile>> lstFiles)
        {
            m_Archive.ListEntries(m_Prefix, bRecursive, lstFiles);
        }

        internal override void BeginUpdate()
        {
            m_Archive.BeginUpdate();
        }

        internal override void EndUpdate()
        {
            m_Archive.EndUpdate();
        }
    }

    /// <summary>
    /// A file inside a zip archive, by its '/' separated path there.
    /// </summary>
    internal class ZippedFile : AbstractFile
    {
        private readonly ZipArchive m_Archive;
        private readonly string m_Path;

        internal ZippedFile(ZipArchive oArchive, string sPath)
        {
            m_Archive = oArchive;
            m_Path = sPath;
        }

        public override string Name { get { return m_Path.Substring(m_Path.LastIndexOf('/') + 1); } }

        public override string HostedFullName { get { return Path.Combine(m_Archive.HostedFullName, m_Path); } }

        public override bool Exists
        {
            get
            {
                m_Archive.BeginUpdate();
                try
                {
                    return m_Archive.FindEntry(m_Path) != null;
                }
                finally
                {
                    m_Archive.EndUpdate();
                }
            }
        }

        public override AbstractFolder ParentFolder
        {
            get
            {
                int nSlash = m_Path.LastIndexOf('/');
                return nSlash < 0 ? (AbstractFolder)m_Archive : new ZippedFolder(m_Archive, m_Path.Substring(0, nSlash + 1));
            }
        }

        public override void Delete()
        {
            m_Archive.BeginUpdate();
            try
            {
                SysZipArchiveEntry oEntry = m_Archive.FindEntry(m_Path);
                if (oEntry == null)
                {
                    throw new FileNotFoundException("The file does not exist.", HostedFullName);
                }
                m_Archive.Zip(true);
                oEntry.Delete();
            }
            finally
            {
                m_Archive.EndUpdate();
            }
        }

        internal override long Size
        {
            get
            {
                m_Archive.BeginUpdate();
                try
                {
                    SysZipArchiveEntry oEntry = m_Archive.FindEntry(m_Path);
                    return oEntry == null ? 0 : oEntry.Length;
                }
                finally
                {
                    m_Archive.EndUpdate();
                }
            }
        }

        internal override Stream OpenRead()
        {
            MemoryStream oData = new MemoryStream();
            m_Archive.BeginUpdate();
            try
            {
                SysZipArchiveEntry oEntry = m_Archive.FindEntry(m_Path);
                if (oEntry == null)
                {
                    throw new FileNotFoundException("The file does not exist.", HostedFullName);
                }
                using (Stream oSource = oEntry.Open())
                {
                    oSource.CopyTo(oData);
                }
            }
            finally
            {
                m_Archive.EndUpdate();
            }
            oData.Position = 0;
            return oData;
        }

        internal override Stream OpenWrite()
        {
            return new EntryWriter(this);
        }

        private void Store(byte[] data)
        {
            m_Archive.BeginUpdate();
            try
            {
                SysZipArchive oZip = m_Archive.Zip(true);
                SysZipArchiveEntry oOld = m_Archive.FindEntry(m_Path);
                if (oOld != null)
                {
                    oOld.Delete();
                }
                using (Stream oTarget = oZip.CreateEntry(m_Path, m_Archive.EntryCompression).Open())
                {
                    oTarget.Write(data, 0, data.Length);
                }
            }
            finally
            {
                m_Archive.EndUpdate();
            }
        }

        /// <summary>
        /// Collects what is written and stores it as the entry when closed.
        /// </summary>
        private class EntryWriter : MemoryStream
        {
            private ZippedFile m_Owner;

            internal EntryWriter(ZippedFile oOwner)
            {
                m_Owner = oOwner;
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing && m_Owner != null)
                {
                    ZippedFile oOwner = m_Owner;
                    m_Owner = null;
                    oOwner.Store(ToArray());
                }
                base.Dispose(disposing);
            }
        }
    }
}
