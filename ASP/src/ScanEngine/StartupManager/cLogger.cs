/*
 * Appends timestamped log lines to a file whose folder and name come from cSMGlobal, tagging each
 * line with the current Area, ClassName and FunctionName. The constructor turns logging on and
 * takes the folder from cSMGlobal.LogPath. Each WriteLog call opens the file, appends one entry
 * and closes it again. Any failure is reported as a false return, never as an exception. Dispose
 * releases only a writer that a failed write left open.
 */
namespace ScanEngine.StartupManager
{
    using System;
    using System.IO;

    public class cLogger : IDisposable
    {
        private string _LogPath;
        private bool _Logging;
        private string _Area;
        private string m_ClassName;
        private string _FunctionName;
        private StreamWriter text;
        
        public string LogPath
        {
            get { return _LogPath; }
            set
            {
                _LogPath = value;
                // An empty value throws here, because index Length - 1 is -1; a null value throws
                // on Length.
                if (_LogPath[_LogPath.Length - 1].ToString() != ObfuscatedStrings.StartupManagercLogger.Backslash)
                {
                    _LogPath += ObfuscatedStrings.StartupManagercLogger.Backslash;
                }
            }
        }
        
        public bool Logging
        {
            get { return _Logging; }
            set { _Logging = value; }
        }
        
        public string Area
        {
            get { return _Area; }
            set { _Area = value; }
        }
        
        public string ClassName
        {
            get { return m_ClassName; }
            set { m_ClassName = value; }
        }
        
        public string FunctionName
        {
            get { return _FunctionName; }
            set { _FunctionName = value; }
        }
        
        /// <summary>
        /// Assigns the backing field directly, so the setter's trailing-separator rule is not
        /// applied to the default path; Path.Combine in WriteLog still joins it correctly.
        /// </summary>
        public cLogger()
        {
            try
            {
                _Logging = true;
                _LogPath = cSMGlobal.LogPath;
            }
            catch
            {
            }
        }
        
        ~cLogger()
        {
            Dispose(false);
        }
        
        /// <summary>
        /// Stores the function name before writing, so later single-argument calls keep tagging
        /// entries with it. When logging is off, nothing changes and the result is true.
        /// </summary>
        public bool WriteLog(string sFunctionName, string sMessage)
        {
            var success = true;
            try
            {
                if (_Logging)
                {
                    _FunctionName = sFunctionName;
                    return WriteLog(sMessage);
                }
            }
            catch
            {
                success = false;
            }
            return success;
        }

        public bool WriteLog(string sMessage)
        {
            var success = true;
            try
            {
                if (_Logging)
                {
                    // AppendText does not create missing folders, so the directory is created
                    // first.
                    var sFullPath = Path.Combine(_LogPath, cSMGlobal.LogFileName);
                    if (!Directory.Exists(_LogPath)) { Directory.CreateDirectory(_LogPath); }
                    var sMsg = string.Empty;
                    // The entry reads time, Colon, Area, Dot, ClassName, Dot, FunctionName, Colon,
                    // message. WriteLine then adds a second line ending after the NewLine already
                    // appended, so each entry is followed by an empty line.
                    sMsg = DateTime.Now + ObfuscatedStrings.StartupManagercLogger.Colon + _Area +
                           ObfuscatedStrings.StartupManagercLogger.Dot + m_ClassName +
                           ObfuscatedStrings.StartupManagercLogger.Dot + _FunctionName +
                           ObfuscatedStrings.StartupManagercLogger.Colon + sMessage + Environment.NewLine;

                    // The writer is held in a field so that Dispose can release it if WriteLine
                    // throws before Close.
                    text = File.AppendText(sFullPath);
                    text.WriteLine(sMsg);
                    text.Close();
                }
            }
            catch
            {
                success = false;
            }
            return success;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Both the explicit and the finalizer paths release the same writer and clear the field,
        /// so repeated calls do nothing further.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (text != null)
            {
                text.Dispose();
                text = null;
            }
        }
    }
}
