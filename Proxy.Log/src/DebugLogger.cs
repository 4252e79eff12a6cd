using System;
using System.Diagnostics;
using Proxy.Interface.Log;

namespace Proxy.Log
{
    /// <summary>
    /// Writes each entry as one line to the diagnostics trace, under the logger's name as the
    /// category and starting with its prefix.
    /// </summary>
    internal class DebugLogger : ISymeVio
    {
        private string name;
        private string prefix;

        public DebugLogger(string name, string prefix)
        {
            this.name = name;
            this.prefix = prefix;
        }

        private void WriteLine(string message)
        {
            Trace.WriteLine(this.prefix + " " + message, this.name);
        }

        public void WriteError(string format, params object[] arguments)
        {
            this.WriteLine("ERROR: " + string.Format(format, arguments));
        }
        public void WriteDebug(string format, params object[] arguments)
        {
            this.WriteLine("DEBUG: " + string.Format(format, arguments));
        }
        public void WriteInfo(string format, params object[] arguments)
        {
            this.WriteLine("INFO: " + string.Format(format, arguments));
        }
        public void WriteWarning(string format, params object[] arguments)
        {
            this.WriteLine("WARNING: " + string.Format(format, arguments));
        }
        /// <summary>
        /// Writes the exception and then each inner exception in turn, outermost first.
        /// </summary>
        public void WriteException(Exception ex)
        {
            string caption = "EXCEPTION: ";
            for (Exception e = ex; e != null; e = e.InnerException)
            {
                this.WriteLine(caption + "(" + e.GetType() + ") " + e.Message + Environment.NewLine + e.StackTrace);
                caption = "INNEREXCEPTION: ";
            }
        }
        public bool IsLogLevelEnable(LogLevel level)
        {
            return true;
        }
    }
}
