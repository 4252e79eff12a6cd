/*
 * Formats each ISymeVio message with String.Format and passes it to Engine.Log at a mapped Burn
 * level: debug and info both go out as Verbose, warnings as Standard, and errors and exceptions as
 * Error. An exception is written as one Error entry for the outer exception and one per inner
 * exception. Each entry is tagged with the name of the first calling method outside this class.
 */
using System;
using System.Diagnostics;
using Proxy.Interface.Log;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using LogLevel = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel;


namespace ProxyGWSBundleBootstrap
{
    /// <summary>
    /// Sends ISymeVio output into the Burn engine log, so messages land in the installer's own log
    /// file.
    /// </summary>
    public class BurnEngineLogger : ISymeVio
    {
        private Engine burnEngine = null;

        public BurnEngineLogger(Engine BurnEngine)
        {
            this.burnEngine = BurnEngine;
        }

        #region ISymeVio Members

        public void WriteDebug(string format, params object[] arguments)
        {
            burnEngine.Log(LogLevel.Verbose, String.Format(format, arguments));
        }

        public void WriteError(string format, params object[] arguments)
        {
            burnEngine.Log(LogLevel.Error, String.Format(format, arguments));
        }

        /// <summary>
        /// Walks the InnerException chain to its end. For example, an exception wrapping one inner
        /// exception yields two entries, captioned Exception and then InnerException.
        /// </summary>
        public void WriteException(Exception ex)
        {
            DumpException("Exception", ex);

            Exception intEx = ex.InnerException;
            while (intEx != null)
            {
                DumpException("InnerException", intEx);
                intEx = intEx.InnerException;
            }
        }

        public void WriteInfo(string format, params object[] arguments)
        {
            burnEngine.Log(LogLevel.Verbose, String.Format(format, arguments));
        }

        public void WriteWarning(string format, params object[] arguments)
        {
            burnEngine.Log(LogLevel.Standard, String.Format(format, arguments));
        }

        /// <summary>
        /// Reports every level as enabled, so callers that check first never skip a message because
        /// of this method.
        /// </summary>
        public bool IsLogLevelEnable(Proxy.Interface.Log.LogLevel level)
        {
            return true;
        }


        #endregion

        /// <summary>
        /// Walks frames from the innermost outward and returns the first method declared by another
        /// type, which skips FindCallingMethod, DumpException and WriteException themselves. It
        /// returns ***** if every frame belongs to this class.
        /// </summary>
        private string FindCallingMethod()
        {
            StackTrace trace = new StackTrace();
            foreach (StackFrame sf in trace.GetFrames())
            {
                if (sf.GetMethod().DeclaringType != this.GetType())
                    return sf.GetMethod().Name; // First frame along call stack whose class is not this one
            }
            return "*****";
        }

        /// <summary>
        /// The entry reads: caller, caption, message, "generated:", the exception's full type name,
        /// and then the stack trace on the following lines.
        /// </summary>
        private void DumpException(String Caption, Exception exc)
        {
            // Function name
            string sText = String.Format(
                "{0}: {1} {2} generated: {3}\nCall stack:\n{4}",
                  FindCallingMethod(), 
                  Caption,
                  exc.Message,
                  exc.GetType().FullName,
                  exc.StackTrace
              );

            burnEngine.Log(LogLevel.Error, sText);
        }

    }//BurnEngineLogger
}
