/*
 * Opens an archive with SharpCompress and writes each file entry under the destination folder,
 * keeping its inner path and overwriting files already there. After each file it raises
 * oShowProgress with the entry key and a running count. Abort is checked before each entry, so
 * setting it, for example from a progress handler, stops before the next one. Any exception is
 * logged through CUtils and turned into false.
 */
using System;
using System.IO;
using ScanEngine.Core;
using SharpCompress.Archives;
using SharpCompress.Common;
using SharpCompress.Readers;

namespace ScanEngine.Utils
{
    /// <summary>
    /// Extracts RAR archives (and the other formats SharpCompress reads) into a folder, reporting
    /// each entry through oShowProgress. Setting Abort stops between entries.
    /// </summary>
    public class cUnrarWrapper
    {
        public delegate void delShowProgress(cProgressArgs oProgress);
        public event delShowProgress oShowProgress;

        public bool Abort { get; set; }

        private CUtils oUtil = new CUtils();

        /// <summary>
        /// Returns false when the archive cannot be read or the extraction was aborted.
        /// </summary>
        public bool ExtractArchive(string sArchivePath, string sDestinationPath, string sPassword)
        {
            try
            {
                Directory.CreateDirectory(sDestinationPath);
                ReaderOptions oOptions = new ReaderOptions();
                if (!string.IsNullOrEmpty(sPassword))
                {
                    oOptions.Password = sPassword;
                }
                using (IArchive oArchive = ArchiveFactory.Open(sArchivePath, oOptions))
                {
                    // One cProgressArgs is reused for every report, so a handler that keeps it
                    // will later see newer values.
                    cProgressArgs oProgress = new cProgressArgs();
                    int nEntries = 0;
                    foreach (IArchiveEntry oEntry in oArchive.Entries)
                    {
                        if (Abort)
                        {
                            return false;
                        }
                        // ExtractFullPath rebuilds folders from file keys, so directory entries
                        // are skipped.
                        if (oEntry.IsDirectory)
                        {
                            continue;
                        }
                        oEntry.WriteToDirectory(sDestinationPath, new ExtractionOptions() { ExtractFullPath = true, Overwrite = true });
                        if (oShowProgress != null)
                        {
                            oProgress.ScanItem = oEntry.Key;
                            // A count, not a percentage: the third file written reports 3.
                            oProgress.Progress = ++nEntries;
                            oShowProgress(oProgress);
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Files written before the failure stay in the destination folder.
                oUtil.WriteToFile(string.Format("ExtractArchive({0}) : {1}", sArchivePath, ex.Message));
                return false;
            }
        }
    }
}
