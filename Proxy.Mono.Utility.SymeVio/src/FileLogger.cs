using System;
using System.IO;


namespace Proxy.Mono.Utility.SymeVio
{
	public class FileLogger: ISymeVio
	{

		private StreamWriter	logWriter; // The current logfile we are working onto.
		private const string	TIMEFORMAT = "yyyy-MM-dd HH:mm:ss:ms";
        private const string	LOGPATTERN = "{0:yyyy}-{0:MM}-{0:dd} {0:HH}:{0:mm}:{0:ss}.{0:fff}"; // for printing simple logentries...
        private string fileNameBase = "ProxyMigrate";
		/// <summary>
		/// So we get a log file name that contains the date and time of the file creation (which is also the time the run begins)
		/// </summary>
		public FileLogger()
		{
			this.OpenLogFile();
		}


		public FileLogger(string FileNameBase) {
			this.fileNameBase = FileNameBase;
			this.OpenLogFile();
		}

		~FileLogger()
		{
			this.CloseLogFile();
		}

		public void WriteError(string module, int threadId, string format, params object[] arguments)
		{
			// Different logPattern appended to get a different parsing behaviour also with more lines to dump.
			this.logWriter.WriteLine(String.Format(FileLogger.LOGPATTERN, DateTime.Now) + " --[ERR]-- " + format, arguments);
		}

		public void WriteInfo(string module, int threadId, string format, params object[] arguments)
		{
			// Different logPattern appended to get a different parsing behaviour also with more lines to dump.
			this.logWriter.WriteLine(String.Format(FileLogger.LOGPATTERN, DateTime.Now) + " --[INFO]-- " + format, arguments);
		}

		public void WriteWarning(string module, int threadId, string format, params object[] arguments)
		{
			// Different logPattern appended to get a different parsing behaviour also with more lines to dump.
			this.logWriter.WriteLine(String.Format(FileLogger.LOGPATTERN, DateTime.Now) + " --[WARN]-- " + format, arguments);
		}

		public void WriteException(string module, int threadId, Exception ex)
		{
            this.DumpException("EXCEPTION: ", ex);

			// Walk the whole inner chain from outermost to innermost, one entry per exception.
			Exception InnerEx = ex.InnerException;
			while (InnerEx != null) {
				this.DumpException("INNEREXCEPTION:", InnerEx);
				InnerEx = InnerEx.InnerException;
			}
		}

		public void WriteDebug(string module, int threadId, string format, params object[] arguments)
		{
			// Debug entries are written with the INFO tag.
			this.WriteInfo(module, threadId, format, arguments);
		}

		public IntPtr LoggerContext
		{
			get
			{
				throw new NotImplementedException();
			}
			set
			{
				throw new NotImplementedException();
			}
		}


        private void OpenLogFile()
		{
			DateTime CurrentDate = DateTime.Now;

			// CreateNew throws IOException if the file already exists. The name only has
			// one-second resolution, e.g. "ProxyMigrate-yyyy-MM-dd--HH-mm-ss.log", so a logger
			// with the same base started in the same second takes the next free "-N" suffix.
			// FileShare.None keeps other handles out while this one is open.
			string name = string.Format("{0}{3}{2}-{1:yyyy-MM-dd}--{1:HH-mm-ss}", FileLogger.GetLogFilePath(), CurrentDate, fileNameBase, Path.DirectorySeparatorChar);
			for (int n = 1; this.logWriter == null; n++) {
				string path = n == 1 ? name + ".log" : name + "-" + n + ".log";
				try {
					this.logWriter = new StreamWriter(new FileStream(path, FileMode.CreateNew, FileAccess.Write, FileShare.None));
				} catch (IOException) when (File.Exists(path)) {
				}
			}

			// Flush on every WriteLine so entries already written reach disk even if the process
			// dies.
			this.logWriter.AutoFlush = true;
		}

		private static string GetLogFilePath()
		{
			string logFilePath = null;

            if (logFilePath == null) {
				// Any platform other than Win32NT logs under the user profile. Windows uses a
				// folder shared by all users.
				if (Environment.OSVersion.Platform != PlatformID.Win32NT) {
					logFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Library/Logs/com.brisarix");
				} else {
					logFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ProxyDiagnosticLogs");
				}
				// CreateDirectory does nothing if the folder already exists.
				Directory.CreateDirectory(logFilePath);
			}

			return logFilePath;
		}

		private void CloseLogFile()
		{
			try {
				// Errors are swallowed because this runs from the finalizer, where logWriter may
				// be null if opening failed.
				this.logWriter.Close();
			} catch (Exception) {
			}
		}

		private void DumpException(string Caption, Exception Exc)
		{
			string ExceptionTrace = string.Format(
				"{0}: ({1}) {2}{3}{4}", 
				Caption, 
				Exc.GetType().ToString(), 
				Exc.Message, 
				Environment.NewLine, 
				Exc.StackTrace
			);
            // ExceptionTrace is concatenated, not used as a format string, so braces in messages
            // or stack traces are written as they are.
            this.logWriter.WriteLine(String.Format(FileLogger.LOGPATTERN, DateTime.Now) + " --[EXCP]-- " + ExceptionTrace);
		}

	}
}
