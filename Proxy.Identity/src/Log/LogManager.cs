/*
 * Holds one process-wide logger that formats messages and forwards them to a sink supplied by the
 * host. The static constructor creates the ParentLogger before SymeVio is first read. Until
 * SetParentLogger supplies a sink, every message is formatted and then dropped. Each level
 * prefixes its text, debug output goes out at the INFO level, and exceptions are written with
 * their stack trace and one level of inner exception.
 */
using System;
using System.Diagnostics;

namespace Proxy.Identity.Log
{
    /// <summary>
    /// Static holder for the one process-wide logger; the static constructor creates it before any
    /// member is used, so SymeVio is never null in the shown code.
    /// </summary>
    public sealed class LogManager
    {
        static ParentLogger m_SymeVio;

        public static ISymeVio SymeVio { get { return m_SymeVio; } }

        public static void SetParentLogger(Interface.Log.IParentDiagnosticLogSink parent)
        {
            if (null == LogManager.SymeVio)
            {
                //error
                Trace.WriteLine("Error: LogManager::SetParentLogger.  Called during unexpected sequence.");
            }
            // Replaces any earlier sink; passing null turns output off again.
            LogManager.m_SymeVio.SetParentLogger(parent);
        }

        static LogManager()
        {
            // initialize all Proxy Loggers here... 
            m_SymeVio = new ParentLogger();

        }
    }

    public class ParentLogger : ISymeVio
    {
        private Interface.Log.IParentDiagnosticLogSink parentLoggingSink;

        public ParentLogger()
        {
            
        }

        ~ParentLogger()
        {
            this.parentLoggingSink = null;
        }

        public void SetParentLogger(Interface.Log.IParentDiagnosticLogSink parent)
        {
            this.parentLoggingSink = parent;
        }
        private void WriteLine(string message)
        {
            // Without a sink, the message is discarded.
            if (null != this.parentLoggingSink)
            {
                this.parentLoggingSink.WriteLine(message);
            }
        }

        public void WriteError(string format, params object[] arguments)
        {
            // string.Format runs even when no sink is set, so a format string with unbalanced
            // braces throws FormatException either way.
            this.WriteLine("ERROR: " + string.Format(format, arguments));
        }
        public void WriteInfo(string format, params object[] arguments)
        {
            this.WriteLine("INFO: " + string.Format(format, arguments));
        }
        public void WriteWarning(string format, params object[] arguments)
        {
            this.WriteLine("WARNING: " + string.Format(format, arguments));
        }
        public void WriteException(Exception ex)
        {
            string sRet = "EXCEPTION: " + ex.Message + Environment.NewLine + ex.StackTrace;
            if (null != ex.InnerException)
            {
                // Only the first inner exception is included; deeper ones are not written.
                sRet += Environment.NewLine + " INNEREXCEPTION: " + ex.InnerException.Message + Environment.NewLine + ex.InnerException.StackTrace;
            }
            this.WriteLine(sRet);
        }
        public void WriteDebug(string format, params object[] arguments)
        {
            // Debug messages carry the INFO: prefix, so the sink cannot tell them apart from info
            // messages.
            this.WriteInfo(format, arguments);
        }
    }
}
