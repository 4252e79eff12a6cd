using System;
using Proxy.Interface.Log;

namespace Proxy.Log
{
    /// <summary>
    /// Static holder for the one process-wide logger. Until a program initializes another one,
    /// SymeVio writes to the diagnostics trace.
    /// </summary>
    public sealed class LogManager
    {
        static ISymeVio m_SymeVio;

        public static ISymeVio SymeVio { get { return m_SymeVio; } }

        /// <summary>
        /// Makes a log file named after the program (see FileLogger) the process-wide logger.
        /// </summary>
        public static void InitializeFileLogger(string name)
        {
            m_SymeVio = new FileSymeVio(name);
        }

        /// <summary>
        /// Returns a logger writing to the diagnostics trace under the given name and line prefix;
        /// with setDefault it also becomes the process-wide logger.
        /// </summary>
        public static ISymeVio InitializeDebugLogger(string name, string prefix, bool setDefault)
        {
            ISymeVio logger = new DebugLogger(name, prefix);
            if (setDefault)
            {
                m_SymeVio = logger;
            }
            return logger;
        }

        public static void InitializeFromISymeVio(ISymeVio logger)
        {
            m_SymeVio = logger;
        }

        static LogManager()
        {
            m_SymeVio = new DebugLogger(AppDomain.CurrentDomain.FriendlyName, string.Empty);
        }

        private LogManager()
        {
        }
    }
}
