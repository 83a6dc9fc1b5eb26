/*
 * Wraps the Xceed Zip library to pack a file or folder into a zip archive and to pull files back
 * out of one. Failures are logged through CUtils.WriteToFile and reported as false rather than
 * thrown. Source, archive name, password, compression level and the delete-after flag are kept in
 * fields set by the constructor and the properties. The shorter CreateArchive overloads fill their
 * missing arguments from those fields before calling the four-argument version. Both extraction
 * methods hook Xceed's byte-progress event, which feeds ZipProgress listeners and cancels the
 * extraction once Abort is set.
 */
using System;
using System.IO;
using Xceed.Compression;
using Xceed.FileSystem;
using Xceed.Zip;
using ScanEngine.Core;
using System.Reflection;
using System.Windows.Forms;

namespace ScanEngine.Utils
{
	/// <summary>
	/// Zip utility class with a handful of interesting methods.
	/// </summary>
	public class cXceedZip
	{

		#region Properties

		bool _Recursive;
		string _SourceFileName;
		string _ArchiveFileName;
		string _Password;
		CompressionLevel _Compressionlevel;
		bool _DeleteAfterCompression;

		public bool Recursive
		{
			get
			{
				return _Recursive;
			}
			set
			{
				_Recursive = value;
			}
		}

		public string SourceFileName
		{
			get
			{
				return _SourceFileName;
			}
			set
			{
				_SourceFileName = value;
			}
		}

		public string ArchiveFileName
		{
			get
			{
				return _ArchiveFileName;
			}
			set
			{
				_ArchiveFileName = value;
			}
		}

		public string Password
		{
			get
			{
				return _Password;
			}
			set
			{
				_Password = value;
			}
		}

		public CompressionLevel Compressionlevel
		{
			get
			{
				return _Compressionlevel;
			}
			set
			{
				_Compressionlevel = value;
			}
		}

		public bool DeleteAfterCompression
		{
			get
			{
				return _DeleteAfterCompression;
			}
			set
			{
				_DeleteAfterCompression = value;
			}
		}

		public bool m_Abort;
		/// <summary>
		/// Read only inside the byte-progress handler, so it can cancel an extraction but has no
		/// effect on CreateArchive, whose events get no handlers. Nothing here resets it, so once
		/// it is set true every later extraction stops at its first progress event until the caller
		/// sets it back to false.
		/// </summary>
		public bool Abort
		{
			set
			{
				m_Abort = value;
			}
			get
			{
				return m_Abort;
			}
		}

		public delegate void delZipProgress(object sender, cProgressArgs oProgressEventArg);
		/// <summary>
		/// Raised once per Xceed byte-progression event, and only during ExtractArchive and
		/// ExtractArchiveFiles, never while an archive is being created.
		/// </summary>
		public event delZipProgress ZipProgress;
		#endregion

		public CUtils oUtils;

		#region Constructor

		/// <summary>
		/// The string fields start empty rather than null, so the forwarding overloads pass empty
		/// values to Xceed. The license key is assigned before any ZipArchive is built. If that
		/// assignment throws, the error is only logged and construction still completes.
		/// </summary>
		public cXceedZip()
		{
			_SourceFileName = string.Empty;
			_ArchiveFileName = string.Empty;
			_Password = string.Empty;
			_Compressionlevel = CompressionLevel.Normal;
			oUtils = new CUtils();

			// Add the license key (either full or trial version)
			try
			{
				Licenser.LicenseKey = "YOUR-XCEED-ZIP-LICENSE-KEY";
                _Compressionlevel = CompressionLevel.Normal;
			}
			catch(Exception e)
			{
				oUtils.WriteToFile(string.Format("There was an error executing Licenser.LicenseKey. {0}", e.Message));
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Uses only the stored fields: ArchiveFileName is the zip to write and SourceFileName is
		/// the file or folder to pack.
		/// </summary>
		public bool CreateArchive()
		{
			// This method creates a zip file called sArchiveFileName which contains all files inside sSourceFileName.
			// Optionally all subdirectories will be included.
			return CreateArchive(_ArchiveFileName, _SourceFileName, _Compressionlevel , _Password );
		}



        public bool CreateArchive(string strArchiveFileName, string strSourceFileName)
        {
            return CreateArchive(strArchiveFileName, strSourceFileName, _Compressionlevel, _Password);
        }

        /// <summary>
        /// Writes the flag into the field, so it stays in force for every later call on this
        /// instance, including the overloads that do not take it.
        /// </summary>
        public bool CreateArchive(string strArchiveFileName, string strSourceFileName, bool DeleteAfterCompression)
        {
            try
            {
                _DeleteAfterCompression = DeleteAfterCompression;
                return CreateArchive(strArchiveFileName, strSourceFileName, _Compressionlevel, _Password);
            }
            catch (Exception ex)
            {
                oUtils.WriteToFile("Error in CreateArchive"+ex.Message);
                return false;
            }
        }

		public bool CreateArchive(string strArchiveFileName, string strSourceFileName, string sEncryptionPassword)
		{
            return CreateArchive(strArchiveFileName, strSourceFileName, _Compressionlevel , sEncryptionPassword);
		}

		public bool CreateArchive(string strArchiveFileName, string strSourceFileName, CompressionLevel DefaultCompressionLevel)
		{
			return CreateArchive(strArchiveFileName, strSourceFileName, DefaultCompressionLevel , _Password);
		}

		/// <summary>
		/// Returns true only when the copy into the archive and any requested deletion step finish
		/// without an unhandled exception. Every other outcome is logged and yields false.
		/// </summary>
		public bool CreateArchive(string sArchiveFileName, string sSourceFileName, CompressionLevel DefaultCompressionLevel, string sEncryptionPassword)
		{
			bool bReturn = false;
			try
			{
				// create the disk file for the archive
				DiskFile archiveFile = new DiskFile(sArchiveFileName);

				// create the zip archive file
				ZipArchive zipArchive = new ZipArchive(archiveFile);
				ZipEvents zipEvents = new ZipEvents();

				//ádd Temp folder & ensure it exists
				string TempFolder = System.IO.Path.Combine(CUtils.GetApplicationExecutablePath() , "Temp");
				// Xceed gets a scratch folder named Temp under the executable's path, and the
				// folder is created on first use if it is missing.
				if(! System.IO.Directory.Exists(TempFolder))
				{
					System.IO.Directory.CreateDirectory(TempFolder);
				}
				DiskFolder tempFolder = new DiskFolder(TempFolder);
				zipArchive.TempFolder = tempFolder;

				// set the default compression level
				zipArchive.DefaultCompressionLevel = DefaultCompressionLevel;

				// set the default encryption password used when adding files
				zipArchive.DefaultEncryptionPassword = sEncryptionPassword;


				//decide whether to look at all the contain of the folder, or specfic files
				string path = string.Empty;
                string DestFileName = string.Empty;
                bool bMoveFile = false;
				// Example: for an existing file dir\a.txt the mask becomes "a.txt", the folder
				// becomes "dir" and the flag named bMoveFile stays false. For a folder dir, the
				// mask is "*.*", the folder is dir itself and the flag is true.
				if (File.Exists(sSourceFileName))
				{
					DestFileName = System.IO.Path.GetFileName(sSourceFileName);
					path = System.IO.Path.GetDirectoryName(sSourceFileName);			
				}
				else
				{ 
					DestFileName = "*.*"; 
					path = sSourceFileName;
					bMoveFile = true;
				}

				// copy the file into the arhive folder
				DiskFolder diskFolder = new DiskFolder(path);
				// The archive is written by this call. The flag chosen above is passed as the
				// fourth argument, true as the fifth, and DestFileName as the file mask.
				diskFolder.CopyFilesTo(zipEvents, string.Empty, zipArchive, bMoveFile, true, DestFileName);

				// clean up
				if(diskFolder != null)
				{
					// Clearing these locals only drops the references; none of the Xceed objects
					// is disposed or closed here.
					diskFolder = null;
				}

				if(archiveFile != null)
				{
					archiveFile = null;
				}

				if(zipArchive != null)
				{
					zipArchive = null;
				}

				if(zipEvents != null)
				{
					zipEvents = null;
				}

				if(tempFolder != null)
				{
					tempFolder = null;
				}

				// path is the containing directory when the source was a single file, so in that
				// case only the archived file is removed, not the whole directory.
				if ((_DeleteAfterCompression == true) && (File.Exists(sSourceFileName) == true))
				{
					File.Delete(sSourceFileName);
				}
				else if ((_DeleteAfterCompression == true) && (System.IO.Directory.Exists(path) == true))
				{
					// delete the source directory
					try
					{
						// Clearing the directory's own attributes and then deleting recursively
						// removes the whole source tree, subfolders included.
						DirectoryInfo di = new DirectoryInfo(path);
						di.Attributes = FileAttributes.Normal;
						di.Delete(true);   // recursive delete directory
					}
					catch(Exception)
					{
						// This fallback lists only the files directly in the folder, not those in
						// subfolders. Each file is handled in its own try, so one failure is
						// logged and the remaining files are still processed.
						DirectoryInfo di = new DirectoryInfo(path);
						di.Attributes = FileAttributes.Normal;
						FileInfo[] files = di.GetFiles();
						foreach(FileInfo fi in files)
						{
							try
							{
								//we do not delete the files
								//mark for delete when we reboot
								cWin32APIs.MoveFileExForRebootClean(fi.FullName);
							}
							catch(Exception ex2)
							{
								oUtils.WriteToFile(string.Format("Error in deleting file :{0}. {1}", sSourceFileName , ex2.InnerException != null ? ex2.InnerException.ToString() : ex2.Message));
							}
						}
					}
				}
				// Also reached when some files could only be queued for deletion at reboot, so
				// true does not mean the source is already gone.
				bReturn = true;
			}
			catch(Exception ex)
			{
				oUtils.WriteToFile(string.Format("Error in deleting file :{0}. {1}", sSourceFileName , ex.InnerException != null ? ex.InnerException.ToString() : ex.Message));
			}
			return bReturn;
		}

		/// <summary>
		/// Reads the fields the other way round from CreateArchive(). SourceFileName is the zip to
		/// open and ArchiveFileName is the destination folder, and every entry is extracted with
		/// the stored password.
		/// </summary>
		public bool ExtractArchive()
		{
			// This method extracts all files inside zipFilename into destFolder.
			return ExtractArchive(_SourceFileName, _ArchiveFileName, "*.*" , _Password);
		}

		/// <summary>
		/// Extracts every entry matching fileMask into destFolder, overwriting files that already
		/// exist there.
		/// </summary>
		public bool ExtractArchive(string zipFilename, string destFolder, string fileMask, string sDecryptionPassword)
		{
			bool bReturn = false;
			try
			{
				DiskFile file = new DiskFile(zipFilename);

				// Create the ZipArchive instance
				ZipArchive zipArchive = new ZipArchive(file);			

				//set decryption password if given
				if(! string.IsNullOrEmpty(sDecryptionPassword))
				{
					zipArchive.DefaultDecryptionPassword = sDecryptionPassword;
				}

				// Create the destination folder that will hold the extracted files
				DiskFolder folder = new DiskFolder(destFolder);

				// instaniate the zip events
				ZipEvents evnts = new ZipEvents();
				// Attaching these handlers lets progress reach ZipProgress listeners and lets
				// Abort stop the copy; the DiskRequired handler does nothing.
				evnts.DiskRequired += new DiskRequiredEventHandler(evnts_DiskRequired);
				evnts.ByteProgression += new ByteProgressionEventHandler(evnts_FileByteProgression);

				// Copy the files into the destination folder, overwriting existing files
                try
                {
                    zipArchive.CopyFilesTo(evnts, string.Empty, folder, true, true, fileMask);
                }
                catch (TargetException)
                {
                    // A TargetException from the copy is not treated as a failure: execution falls
                    // through to the cleanup and the method returns true. Any other exception is
                    // logged and returns false at once.
                    bReturn = true;
                }
                catch (Exception ex)
                {
                    oUtils.WriteToFile(string.Format("Error in extracting file :{0}. {1}", zipFilename, ex.Message));
                    return false;
                }

				//clean up
				if(file != null)
				{
					file = null;
				}

				if(zipArchive != null)
				{
					zipArchive = null;
				}

				if(folder != null)
				{
					folder = null;
				}

				if(evnts != null)
				{
					evnts = null;
				}

                bReturn = true;
            }
            catch (Exception ex)
			{
                oUtils.WriteToFile(string.Format("Error in extracting file :{0}. {1}", zipFilename, ex.Message));
				bReturn = false;
			}
			
			return bReturn;
		}

		/// <summary>
		/// Defaults to moving the entry out of the archive and to keeping the zip even if no
		/// entries are left.
		/// </summary>
		public bool ExtractArchiveFiles(string zipFilename, string destFolder, string DestFileName, string FileToExtract, string sDecryptionPassword)
		{
			return ExtractArchiveFiles(zipFilename, destFolder, DestFileName, FileToExtract, sDecryptionPassword, false, true); 
		}

		/// <summary>
		/// Extracts a single entry, FileToExtract, which must sit at the archive root. An entry
		/// inside a subfolder is logged and rejected with false.
		/// </summary>
		public bool ExtractArchiveFiles(string zipFilename, string destFolder, string DestFileName, string FileToExtract, string sDecryptionPassword, bool delEmptyZIp, bool bMoveFile)
		{
			bool bReturn = false;
			try
			{
				DiskFile file = new DiskFile(zipFilename);

				// Create the ZipArchive instance
				ZipArchive zipArchive = new ZipArchive(file);			

				//set decryption password if given
				if(! string.IsNullOrEmpty(sDecryptionPassword))
				{
					zipArchive.DefaultDecryptionPassword = sDecryptionPassword;
				}

				// instaniate the zip events
				ZipEvents evnts = new ZipEvents();
				evnts.DiskRequired += new DiskRequiredEventHandler(evnts_DiskRequired);
				evnts.ByteProgression += new ByteProgressionEventHandler(evnts_FileByteProgression);

				//get the file item
				AbstractFile source = zipArchive.GetFile(FileToExtract);

				//check if this is in the rood folder, ie no folders
                if (source.ParentFolder.IsRoot)
                {
                    // Copy the files into the destination folder, overwriting existing files
                    if (string.IsNullOrEmpty(DestFileName))
                    {
                        DiskFolder folder = new DiskFolder(destFolder + "\\");

                        // Moving takes the entry out of the archive, while copying leaves the
                        // archive unchanged. Only a move can therefore empty the archive, which
                        // the delEmptyZIp check below then deletes.
                        if (bMoveFile == true)
                        {
                            source.MoveTo(evnts, null, folder, true);
                        }
                        else
                        {
                            source.CopyTo(evnts, null, folder, true);
                        }
                        folder = null;
                    }
                    else
                    {
                        // The entry is renamed on the way out, for example destFolder "out" with
                        // DestFileName "b.txt" writes out\b.txt.
                        DiskFile destFile = new DiskFile(System.IO.Path.Combine(destFolder, DestFileName));
                        if (bMoveFile == true)
                        {
                            source.MoveTo(evnts, null, destFile, true);
                        }
                        else
                        {
                            source.CopyTo(evnts, null, destFile, true);
                        }
                        destFile = null;
                    }

                    //check if we delete empty zip
                    if (delEmptyZIp && zipArchive.GetFiles(true, null).Length == 0)
                    {
                        //yes, we delete this
                        file.Delete();
                    }
                }
                else
                {
                    oUtils.WriteToFile(string.Format("Error in extracting file :{0}. {1} is not in the root folder", zipFilename, FileToExtract));
                    return false;
                }

				//clean up
				if(file != null)
				{
					file = null;
				}

				if(zipArchive != null)
				{
					zipArchive = null;
				}

				if(evnts != null)
				{
					evnts = null;
				}
                bReturn = true;
            }
            catch (Exception ex)
			{
                oUtils.WriteToFile(string.Format("Error in extracting file :{0}. {1}", zipFilename, ex.Message));
				bReturn = false;
			}
			
			return bReturn;
		}
		#endregion


		#region Private Methods

		/// <summary>
		/// Turns Xceed byte counts into cProgressArgs. MaxCount is the total bytes of all files in
		/// the operation and Progress is the bytes done, both cast to int. CustomMessage fills the
		/// Extracting_Mesg resource with the item's hosted full name and the overall percent.
		/// Building and raising the event sits inside try, so a failing listener or resource is
		/// only logged.
		/// </summary>
		private void evnts_FileByteProgression(object sender, ByteProgressionEventArgs e)
		{
			try
			{
				if(ZipProgress != null)
				{
					cProgressArgs oProgressEventArgs = new cProgressArgs();
					oProgressEventArgs.MaxCount = (int)e.AllFilesBytes.Total;
					oProgressEventArgs.Progress = (int)e.AllFilesBytes.Processed;
					oProgressEventArgs.ScanArea = cEnums.eScanArea.FileSystem;
					oProgressEventArgs.ScanItem = e.CurrentItem.Name;
                    oProgressEventArgs.CustomMessage = string.Format(cResourceManager.LoadString("Extracting_Mesg"), e.CurrentItem.HostedFullName, e.AllFilesBytes.Percent);
					ZipProgress(this, oProgressEventArgs);
				}
			}
			catch(Exception ex)
			{
				oUtils.WriteToFile(string.Format("Error in creating a file progressbar :{0}", ex.Message));
			}

			//fire an application execption to stop the extraction
			if (m_Abort)
			{

				// The abort check sits outside the try above, so its catch cannot swallow this
				// exception. The exception is thrown from inside the Xceed copy, which ends the
				// extraction, and it then reaches the extraction method's catch blocks.
				throw new ApplicationException("ZIP extraction cancelled.");

			}
		}

		private void evnts_ItemProgression(object sender, ItemProgressionEventArgs e)
		{
			
		}

		private void evnts_DiskRequired(object sender, DiskRequiredEventArgs e)
		{
			//nothing to do, this is for completion
		}

		#endregion
	}
}
