/*
 * Routes log calls from named modules to one shared output sink, stamping each with the module
 * name and the current managed thread id. A call is dropped when LogManager.LogLevel is below its
 * level, and the Debug, Info and hex-dump overloads that take flags also need a flag bit set in
 * LogManager.DebugFlags. LogManager holds this process-wide static state, a lock-guarded module
 * registry that the Logger methods here do not consult, and the sink. Without an assigned sink,
 * SystemDiagnosticsLogger writes timestamped lines to System.Diagnostics.Trace.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;


namespace Proxy.Mono.Utility.SymeVio
{
    /// <summary>
    /// An instance holds only its module name; all filtering state is static in LogManager, so a
    /// change to LogLevel or DebugFlags reaches every Logger at once.
    /// </summary>
    public class Logger
    {
        /// <summary>
        /// Debug flags of the transports' connection and certificate-validation traces.
        /// </summary>
        public const UInt64 DefaultTestCorrelationID = 0x100;
        /// <summary>
        /// 0x1000 is the same bit as DBG.CERT, and DefaultTestCorrelationID (0x100) is
        /// DBG.TRANSPORT, so passing either as flags filters exactly like that category.
        /// </summary>
        public const UInt64 DefaultTrxCorrelationID = 0x1000;
        /// <summary>
        /// Debug flag of the viewer's screen-data traces.
        /// </summary>
        public const UInt64 TRACE_SIH = DBG.SCREENDATA;

        private string module;

        public Logger(string Module)
        {
            module = Module;
        }

        /// <summary>
        /// Forwards to whichever sink is current; with the default SystemDiagnosticsLogger both get
        /// and set throw NotImplementedException.
        /// </summary>
        public IntPtr LoggerContext
        {
            get { return LogManager.SymeVio.LoggerContext; }
            set { LogManager.SymeVio.LoggerContext = value; }
        }

        public void WriteError(string format, params object[] arguments)
        {
            if (LogManager.LogLevel < LogLevel.Error) return;
            LogManager.SymeVio.WriteError(module, Thread.CurrentThread.ManagedThreadId, format, arguments);
        }

        /// <summary>
        /// The flags argument is not tested here, so errors are filtered by level only; the flag
        /// overloads of WriteWarning and WriteException behave the same way.
        /// </summary>
        public void WriteError(UInt64 flags, string format, params object[] arguments)
        {
            if (LogManager.LogLevel < LogLevel.Error) return;
            LogManager.SymeVio.WriteError(module, Thread.CurrentThread.ManagedThreadId, format, arguments);
        }

        #region Debug

        public void WriteDebug(string format, params object[] arguments)
        {
            if (LogManager.LogLevel < LogLevel.Debug) return;
            LogManager.SymeVio.WriteDebug(module, Thread.CurrentThread.ManagedThreadId, format, arguments);
        }

        /// <summary>
        /// Logs only at level Debug when flags shares a bit with DebugFlags. For example, flags
        /// DBG.RPC | DBG.CERT (0x21000) against DebugFlags 0x1000 gives a nonzero AND and is
        /// written, while flags 0 is never written.
        /// </summary>
        public void WriteDebug(UInt64 flags, string format, params object[] arguments)
        {
            if (LogManager.LogLevel < LogLevel.Debug) return;
            if (LogManager.CheckDebugFlags(flags))
                LogManager.SymeVio.WriteDebug(module, Thread.CurrentThread.ManagedThreadId, format, arguments);
        }

        public void WriteDebugWithPrefix(UInt64 flags, string prefix, string format, params object[] arguments)
        {
            if (LogManager.LogLevel < LogLevel.Debug) return;
            if (LogManager.CheckDebugFlags(flags))
                LogManager.SymeVio.WriteDebug(module, Thread.CurrentThread.ManagedThreadId, prefix + format, arguments);
        }

        #endregion

        public void WriteInfo(string format, params object[] arguments)
        {
            if (LogManager.LogLevel < LogLevel.Info) return;
            LogManager.SymeVio.WriteInfo(module, Thread.CurrentThread.ManagedThreadId, format, arguments);
        }

        /// <summary>
        /// Unlike the flag overloads for errors and warnings, this one applies the debug-flag test
        /// as well as the level test.
        /// </summary>
        public void WriteInfo(UInt64 flags, string format, params object[] arguments)
        {
            if (LogManager.LogLevel < LogLevel.Info) return;
            if (LogManager.CheckDebugFlags(flags))
                LogManager.SymeVio.WriteInfo(module, Thread.CurrentThread.ManagedThreadId, format, arguments);
        }
        public void WriteWarning(string format, params object[] arguments)
        {
            if (LogManager.LogLevel < LogLevel.Warning) return;
            LogManager.SymeVio.WriteWarning(module, Thread.CurrentThread.ManagedThreadId, format, arguments);
        }
        public void WriteWarning(UInt64 flags, string format, params object[] arguments)
        {
            if (LogManager.LogLevel < LogLevel.Warning) return;
            LogManager.SymeVio.WriteWarning(module, Thread.CurrentThread.ManagedThreadId, format, arguments);
        }
        public void WriteException(System.Exception ex)
        {
            if (LogManager.LogLevel < LogLevel.Error) return;
            LogManager.SymeVio.WriteException(module, Thread.CurrentThread.ManagedThreadId, ex);
        }
        public void WriteException(UInt64 flags, System.Exception ex)
        {
            if (LogManager.LogLevel < LogLevel.Error) return;
            LogManager.SymeVio.WriteException(module, Thread.CurrentThread.ManagedThreadId, ex);
        }
        public String Module { get { return module; } }

        public void DumpHex(UInt64 flags, string dataSourceName, byte[] Data, int Offset = 0, int Count = -1)
        {
            // A dump needs level Debug and a matching flag bit.
            if (LogManager.LogLevel < LogLevel.Debug || !LogManager.CheckDebugFlags(flags)) return;
            // A Count of -1 means "to the end of Data": 40 bytes with Offset 8 gives Count 32.
            // Offset + Count must not exceed Data.Length, or indexing throws
            // IndexOutOfRangeException after earlier rows have already been written.
            if (Count == -1) Count = Data.Length - Offset;

            LogManager.SymeVio.WriteDebug(module, Thread.CurrentThread.ManagedThreadId,
                string.Format("dump: {0}, size: {1}", dataSourceName, Count));

            // Writes one debug line per 16 bytes, each byte as "[xx] ". Count 20 gives the header,
            // a row of 16 and a row of 4; Count 0 writes only the header.
            for (int j = 0; j < Count; j += 16)
            {
                var sb = new StringBuilder();
                for (int i2 = 0; i2 < 16 && j + i2 < Count; i2++)
                {
                    sb.AppendFormat("[{0:x2}] ", Data[Offset + j + i2]);
                }
                LogManager.SymeVio.WriteDebug(module, Thread.CurrentThread.ManagedThreadId, sb.ToString());
            }
        }



    }

    /// <summary>
    /// The private constructor leaves only static members, so there is a single configuration per
    /// process.
    /// </summary>
    public sealed class LogManager
    {
        /// <summary>
        /// Used only by the SymeVio getter; the module lists lock on modules instead.
        /// </summary>
        static object syncObj = new Object();

        /// <summary>
        /// Defaults to None, the enum's zero value, so every Logger call is dropped until a level
        /// is set.
        /// </summary>
        public static LogLevel LogLevel { get; set; }

        /// <summary>
        /// Both lists are guarded by the same lock on modules. enabledModules is kept as a subset
        /// of modules, because enabling registers first and removal clears both.
        /// </summary>
        static List<string> modules = new List<string>();
        static List<string> enabledModules = new List<string>();

        public static void AddModule(string Module)
        {
            lock (modules)
            {
                if (!modules.Contains(Module))
                    modules.Add(Module);
            }
        }

        /// <summary>
        /// Registers the module if it is new, then adds or removes it from the enabled list;
        /// enabling twice adds no duplicate, and disabling an unknown module leaves it registered
        /// but disabled.
        /// </summary>
        public static void EnableModule(string Module, bool Enable)
        {
            lock (modules)
            {
                if (!modules.Contains(Module))
                    modules.Add(Module);

                if (Enable && !enabledModules.Contains(Module))
                    enabledModules.Add(Module);

                else if (!Enable && enabledModules.Contains(Module))
                    enabledModules.Remove(Module);
            }
        }

        public static void RemoveModule(string Module)
        {
            lock (modules)
            {
                if (modules.Contains(Module))
                    modules.Remove(Module);

                if (enabledModules.Contains(Module))
                    enabledModules.Remove(Module);
            }
        }

        public static bool CheckModule(string Module)
        {
            lock (modules)
            {
                return enabledModules.Contains(Module);
            }
        }

        /// <summary>
        /// Returns a copy taken under the lock, so callers can enumerate it while other threads
        /// change the registry.
        /// </summary>
        public static string[] Modules
        {
            get
            {
                lock (modules)
                {
                    return modules.ToArray();
                }
            }
        }


        private LogManager()
        {
        }

        /// <summary>
        /// True when any bit overlaps; DebugFlags starts at 0, so every flag-checked message is
        /// dropped until flags are set.
        /// </summary>
        public static bool CheckDebugFlags(UInt64 flags)
        {
            return ((flags & DebugFlags) != 0);
        }

        static UInt64 m_DebugFlags;
        public static UInt64 DebugFlags
        {
            get { return m_DebugFlags; }
            set { m_DebugFlags = value; }
        }

        static ISymeVio m_SymeVio;
        /// <summary>
        /// With no sink assigned, each get returns a new SystemDiagnosticsLogger without storing
        /// it. The setter ignores null, so an assigned sink can be replaced but never cleared.
        /// </summary>
        public static ISymeVio SymeVio
        {
            get
            {
                if (m_SymeVio == null)
                {
                    lock (syncObj)
                    {
                        if (m_SymeVio == null)
                        {
                            return new SystemDiagnosticsLogger();
                        }
                    }
                }
                return m_SymeVio;
            }
            set { if (value != null) m_SymeVio = value; }
        }
    }



    /// <summary>
    /// All four levels produce identical lines with no level label, so the level shows only through
    /// the filtering done by Logger.
    /// </summary>
    public class SystemDiagnosticsLogger : ISymeVio
    {


        public IntPtr LoggerContext { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }

        public void WriteError(string module, int threadId, string format, params object[] arguments)
        {
            WriteLog(module, threadId, format, arguments);
        }

        public void WriteDebug(string module, int threadId, string format, params object[] arguments)
        {
            WriteLog(module, threadId, format, arguments);
        }

        public void WriteInfo(string module, int threadId, string format, params object[] arguments)
        {
            WriteLog(module, threadId, format, arguments);
        }

        public void WriteWarning(string module, int threadId, string format, params object[] arguments)
        {
            WriteLog(module, threadId, format, arguments);
        }

        public void WriteException(string module, int threadId, System.Exception ex)
        {
            // Writes the message and stack trace separated by a blank line; a null ex throws
            // NullReferenceException here.
            WriteLog(module, threadId, "Exception: {0}\n\n{1}", ex.Message, ex.StackTrace);
        }

        private void WriteLog(string module, int threadId, string format, params object[] arguments)
        {
            // A format whose placeholders do not match the arguments raises FormatException, which
            // is caught so the message is dropped instead of reaching the caller; other exceptions
            // still propagate.
            try
            {
                DateTime now = DateTime.Now;
                // Uses local time. At 14:05:09.123 on thread 7, module "Net" with format "x={0}"
                // and argument 5 gives the line "14:05:09.123 [7] Net: x=5".
                System.Diagnostics.Trace.WriteLine(string.Format("{0:HH:mm:ss.fff} [{1}] {2}: {3}", now, threadId, module, string.Format(format, arguments)));
            }
            catch (FormatException)
            { }
        }
    }
}
