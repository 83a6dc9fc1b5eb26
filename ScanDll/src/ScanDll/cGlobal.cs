/*
 * Process-wide static settings shared by the scanner classes: the log location, the shared logger,
 * the extraction folder and unpacker path used for packed files, and the GetAllDetails flag.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace ScanDll
{
    public static class cGlobal
	{
		public static string LogPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "teltavan-tools");
		public static string LogFileName = "Log.log";
		/// <summary>
		/// Static initializers run in textual order, so LogPath is already set when this logger's
		/// constructor copies it.
		/// </summary>
		public static cLogger oLogger = new cLogger();
		public static long MaxLengthOfPatternForSetup = 256;
		private static string extractionPath = string.Empty;
		public static string UnpackerExePath = string.Empty;
		private static bool getAllDetails = false;
		public static List<ulong> lsSetupSignatures = new List<ulong>();
		public static List<string> lsSetupStrings = new List<string>();
		public static long nMaxFileSize = 52428800;
		public static string ExtractionPath
		{
			get
			{
				return extractionPath;
			}
			set
			{
				extractionPath = value;
			}
		}

		public static bool GetAllDetails
		{
			get
			{
				return getAllDetails;
			}
			set
			{
				getAllDetails = value;
			}
		}
	}
}
