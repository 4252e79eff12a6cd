using System;
using System.IO;
using System.Runtime.InteropServices;


using System.Runtime;

namespace Proxy.Mono.Utility.SymeVio
{
	/// <summary>
	/// Mac file log: Native file logging impl for Mac
	/// </summary>
	public class MacFileLogger : ISymeVio
	{
		/// <summary>
		/// Errors codes for native file logging. Keep this in sync with Xamarin Android binding project
		/// </summary>
		enum symevio_errors
		{
			/// <summary>
			/// These values must match the native library's error codes, since they are compared
			/// against its return values.
			/// </summary>
			SYMEVIO_ERR_SYSTEM = 1001,
			SYMEVIO_ERR_CLOSED = 1002,
			SYMEVIO_ERR_BAD_PARAMS = 1003,
			SYMEVIO_ERR_EMODULE = 1004,
			SYMEVIO_ERR_EFILE = 1005
		};

		/// <summary>
		/// Log levels for native file logging. Keep this in sync with Xamarin Android binding project
		/// </summary>
		public enum symevio_level_t
		{
			/// <summary>
			/// The numbering must match the native library, because WriteLog casts these values
			/// straight to int for symevio_logline.
			/// </summary>
			SYMEVIO_DEBUG = 0,
			SYMEVIO_INFO,
			SYMEVIO_WARNING,
			SYMEVIO_ERROR,
			SYMEVIO_CRITICAL,
			SYMEVIO_OFF
		};
		
		[DllImport("libprxlog", EntryPoint = "symevio_setup", CharSet = CharSet.Ansi)]
		private static extern int symevio_setup(string log_dir, string log_base_name, int level);
		[DllImport("libprxlog", EntryPoint = "symevio_open", CharSet = CharSet.Ansi)]
		private static extern int symevio_open(string module, ref int log_id);
		[DllImport("libprxlog", EntryPoint = "symevio_logline", CharSet = CharSet.Ansi)]
		private static extern int symevio_logline(int log_id, int level, string log_line);
		[DllImport("libprxlog", EntryPoint = "symevio_flush")]
		private static extern int symevio_flush();
		[DllImport("libprxlog", EntryPoint = "symevio_shutdown")]
		private static extern int symevio_shutdown();

		/// <summary>
		/// First time native file logging setup. Keep this in sync with Xamarin Android binding project
		/// </summary>
		/// <param name="log_dir">Log direcotry.</param>
		/// <param name="log_base_name">Log base file name.</param>
		/// <param name="level">Log level.</param>
		public static void Setup(string log_dir, string log_base_name, LogLevel level)
		{
			// A failure to create the folder is only reported to syslog; symevio_setup below
			// decides whether logging can go ahead in that case.
			try
			{
				Directory.CreateDirectory(log_dir);
			}
			catch (Exception ex)
			{
				WriteErrorToSyslog("{0} :: MacFileLogger CreateDirectory({1}) failed: {2}", log_base_name, log_dir, ex.Message);
			}

			// Must run before any MacFileLogger is constructed, since each instance opens its
			// module log with the setup made here.
			int result = symevio_setup(log_dir, log_base_name, ConvertLogLevel(level));
			if(result != 0)
			{
				// A non-zero result is one of the symevio_errors codes, which is passed on in the
				// message.
				throw new Exception(string.Format("Failed to setup file logging. Error: {0}", result));
			}
		}

		/// <summary>
		/// Convert log level. Keep this in sync with Xamarin Android binding project
		/// </summary>
		/// <returns>The log level converted.</returns>
		/// <param name="level">Level.</param>
		private static int ConvertLogLevel(LogLevel level)
		{
			// Each managed level maps to the native level of the same name; None and anything
			// unlisted map to 5, the off level, so nothing is written to file.
			switch (level) {
				case LogLevel.Debug:
					return 0;
				case LogLevel.Info:
					return 1;
				case LogLevel.Warning:
					return 2;
				case LogLevel.Error:
					return 3;
				case LogLevel.None:
				default:
					return 5;
				}
		}

		/// <summary>
		/// Shutdowns the native file logging. Keep this in sync with Xamarin Android binding project
		/// </summary>
		public static void Shutdown()
		{
			 symevio_shutdown();
		}

		/// <summary>
		/// Flushes any pending logs to disk instantly. Keep this in sync with Xamarin Android binding project
		/// </summary>
		public static void Flush()
		{
			symevio_flush();
		}

		/// <summary>
		/// -1 marks a module that has no native log opened.
		/// </summary>
		private int module_id = -1;

		/// <summary>
		/// The native log id of this module.
		/// </summary>
		public IntPtr LoggerContext
		{
			get { return new IntPtr(module_id); }
			set { module_id = value.ToInt32(); }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MacFileLogger"/> class.
		/// </summary>
		/// <param name="module">Module log name.</param>
		/// <exception cref="Exception">Thrown when opening the file logging for this module failed.</exception>
		public MacFileLogger(string module)
		{
			// On success the native library fills module_id with the handle every later write
			// uses; if the open fails, the constructor throws and the field keeps -1.
			int result = symevio_open(module, ref module_id);

			if (result != 0)
			{
				throw new Exception(string.Format("Failed to setup file logging for module: {0}. Error: {1}", module, result));
			}
		}

		/// <summary>
		/// Write an error log.
		/// </summary>
		/// <param name="module">Module log name.</param>
		/// <param name="threadId">Thread identifier.</param>
		/// <param name="format">Format.</param>
		/// <param name="arguments">Arguments.</param>
		public void WriteError(string module, int threadId, string format, params object [] arguments)
		{
			// The module and threadId arguments are not used; the module was fixed when this
			// instance was constructed.
			this.WriteLog(symevio_level_t.SYMEVIO_ERROR, format, arguments);
		}

		/// <summary>
		/// Writes the debug log.
		/// </summary>
		/// <param name="module">Module log name.</param>
		/// <param name="threadId">Thread identifier.</param>
		/// <param name="format">Format.</param>
		/// <param name="arguments">Arguments.</param>
		public void WriteDebug(string module, int threadId, string format, params object [] arguments)
		{
			this.WriteLog(symevio_level_t.SYMEVIO_DEBUG, format, arguments);
		}

		/// <summary>
		/// Writes the info log.
		/// </summary>
		/// <param name="module">Module log name.</param>
		/// <param name="threadId">Thread identifier.</param>
		/// <param name="format">Format.</param>
		/// <param name="arguments">Arguments.</param>
		public void WriteInfo(string module, int threadId, string format, params object [] arguments)
		{
			this.WriteLog(symevio_level_t.SYMEVIO_INFO, format, arguments);
		}

		/// <summary>
		/// Writes the warning log.
		/// </summary>
		/// <param name="module">Module log name.</param>
		/// <param name="threadId">Thread identifier.</param>
		/// <param name="format">Format.</param>
		/// <param name="arguments">Arguments.</param>
		public void WriteWarning(string module, int threadId, string format, params object [] arguments)
		{
			this.WriteLog(symevio_level_t.SYMEVIO_WARNING, format, arguments);
		}

		/// <summary>
		/// Writes the exception details to log
		/// </summary>
		public void WriteException(string module, int threadId, Exception ex)
		{
			// HResult is shown in hex, e.g. -2146233088 is written as 0x80131500.
			this.WriteLog(symevio_level_t.SYMEVIO_ERROR, "Exception - Message: {0}, HResult: 0x{1:X}", ex.Message, ex.HResult);

			// Only one level of inner exception is logged; deeper ones are dropped.
			if (ex.InnerException != null)
			{
				this.WriteLog(symevio_level_t.SYMEVIO_ERROR, "Inner Exception - Message: {0}, HResult: 0x{1:X}", ex.InnerException.Message, ex.InnerException.HResult);
			}
		}

		/// <summary>
		/// Do file logging. Keep this in sync with Xamarin Android binding project
		/// </summary>
		/// <param name="level">Level.</param>
		/// <param name="format">Format.</param>
		/// <param name="arguments">Arguments.</param>
		void WriteLog(symevio_level_t level, string format, params object[] arguments)
		{
			// The native return code is ignored, so a failed write is silent; a format string
			// whose placeholders exceed the arguments throws FormatException here.
			symevio_logline(this.module_id, (int)level, string.Format(format, arguments));
		}

		/// <summary>
		/// Write an error to syslog. Should be used only for logging critical failures
		/// </summary>
		/// <param name="format">Format.</param>
		/// <param name="arguments">Arguments.</param>
		public static void WriteErrorToSyslog(string format, params object[] arguments)
		{
			try
			{
				// Backslashes are escaped before quotes, so the backslash added in front of each
				// quote is not itself doubled; the whole message is then wrapped in one quoted
				// argument to the syslog tool.
				string message = string.Format(format, arguments).Replace("\\", "\\\\").Replace("\"", "\\\"");
				// Any failure to start the process is swallowed, so reporting a critical error
				// never throws.
				System.Diagnostics.Process.Start("syslog", string.Format("-s -l error \"{0}\"", message));
			}
			catch (Exception)
			{
			}
		}

	}
}
