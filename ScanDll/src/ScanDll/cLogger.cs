/*
 * Appends timestamped lines to a log file, tagging each line with the Area, ClassName and
 * FunctionName currently set on the instance. Each write opens the file in append mode, writes the
 * line and closes it again, creating the folder first when needed, so no handle stays open between
 * calls. Failures are swallowed and reported only through a false return value.
 */
using System;
using System.IO;

namespace ScanDll
{
	public class cLogger : IDisposable
	{
		private string _LogPath;
		private bool _Logging;
		private string _Area;
		private string m_ClassName;
		private string _FunctionName;
		private StreamWriter _LogWriter;

		public string LogPath
		{
			get
			{
				return _LogPath;
			}
			set
			{
				_LogPath = value;
				// An empty value throws here, because the index becomes -1.
				if (_LogPath[_LogPath.Length - 1].ToString() != "\\")
				{
					_LogPath += "\\";
				}
			}
		}

		public bool Logging
		{
			get
			{
				return _Logging;
			}
			set
			{
				_Logging = value;
			}
		}

		public string Area
		{
			get
			{
				return _Area;
			}
			set
			{
				_Area = value;
			}
		}

		public string ClassName
		{
			get
			{
				return m_ClassName;
			}
			set
			{
				m_ClassName = value;
			}
		}

		public string FunctionName
		{
			get
			{
				return _FunctionName;
			}
			set
			{
				_FunctionName = value;
			}
		}

		public cLogger()
		{
			try
			{
				_Logging = true;
				// The field is assigned directly, so no trailing backslash is added; Path.Combine
				// in WriteLog supplies the separator anyway.
				_LogPath = cGlobal.LogPath;
			}
            catch { }
		}

		~cLogger()
		{
			Dispose(false);
		}

		public bool WriteLog(string sFunctionName, string sMessage)
		{
			bool result = true;
			try
			{
				if (_Logging)
				{
					// The function name stays on the instance, so later one-argument calls are
					// tagged with it too.
					_FunctionName = sFunctionName;
					return WriteLog(sMessage);
				}
			}
			catch
			{
				result = false;
			}
			return result;
		}

		public bool WriteLog(string sMessage)
		{
			bool result = true;
			try
			{
				if (_Logging)
				{
					string text = Path.Combine(_LogPath, cGlobal.LogFileName);
					if (!Directory.Exists(_LogPath))
					{
						Directory.CreateDirectory(_LogPath);
					}
					string text2 = string.Empty;
					// The text already ends with a newline and WriteLine adds another, so each
					// entry is followed by an empty line.
					text2 = DateTime.Now + " Area: " + _Area + "; Class: " + m_ClassName + "; Function: " + _FunctionName + "; Message: " + sMessage + Environment.NewLine;
					_LogWriter = File.AppendText(text);
					_LogWriter.WriteLine(text2);
					_LogWriter.Close();
				}
			}
			catch
			{
				result = false;
			}
			return result;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool bDisposing)
		{
			if (_LogWriter != null)
			{
				_LogWriter.Dispose();
				_LogWriter = null;
			}
		}
	}
}
