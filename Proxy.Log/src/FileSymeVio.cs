/*
 * Adapts the ISymeVio logging calls onto one FileLogger created for the given name.
 */
using System;
using System.Threading;
using Proxy.Interface.Log;
using Proxy.Mono.Utility.SymeVio;

namespace Proxy.Log
{
    /// <summary>
    /// Writes to a log file through FileLogger, with the logger's name as the module and the
    /// calling thread's id.
    /// </summary>
    internal class FileSymeVio : Proxy.Interface.Log.ISymeVio
    {
        private string name;
        private FileLogger fileLogger;

        public FileSymeVio(string name)
        {
            this.name = name;
            // One FileLogger per instance, built from the same name that each call later passes as
            // the module.
            this.fileLogger = new FileLogger(name);
        }

        public void WriteError(string format, params object[] arguments)
        {
            // The thread id is read on every call, so each entry carries the id of the thread that
            // logged it, not of the one that built this object.
            this.fileLogger.WriteError(this.name, Thread.CurrentThread.ManagedThreadId, format, arguments);
        }
        public void WriteDebug(string format, params object[] arguments)
        {
            this.fileLogger.WriteDebug(this.name, Thread.CurrentThread.ManagedThreadId, format, arguments);
        }
        public void WriteInfo(string format, params object[] arguments)
        {
            this.fileLogger.WriteInfo(this.name, Thread.CurrentThread.ManagedThreadId, format, arguments);
        }
        public void WriteWarning(string format, params object[] arguments)
        {
            this.fileLogger.WriteWarning(this.name, Thread.CurrentThread.ManagedThreadId, format, arguments);
        }
        public void WriteException(Exception ex)
        {
            this.fileLogger.WriteException(this.name, Thread.CurrentThread.ManagedThreadId, ex);
        }
        public bool IsLogLevelEnable(Proxy.Interface.Log.LogLevel level)
        {
            // True for every level, so a caller that checks this first always goes on to log.
            return true;
        }
    }
}
