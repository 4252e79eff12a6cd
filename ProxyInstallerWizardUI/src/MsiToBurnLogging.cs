/*
 * Implements IMsi's logging by writing to the SymeVio info log, and prefixes each line with the
 * name of the nearest calling method outside this class.
 */
using System;
using System.Reflection;
using ProxyHelperManaged;

namespace ProxyInstallerWizardUI
{
    class MsiToBurnLogging : IMsi
    {
        #region IMsi Members

        public MsiToBurnLogging()
        {
        }

        public string FormatString(string LineToWrite)
        {
            throw new NotImplementedException();
        }

        public uint GetInstallDiagnosticValue(string Name, uint DefaultValue)
        {
            throw new NotImplementedException();
        }

        public string GetProperty(string PropertyName, bool Format = false)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Writes one entry for the exception and then one per InnerException, outermost first,
        /// until the chain ends. Each message is passed as the argument of a "{0}" format, so
        /// braces inside exception text are not read as placeholders.
        /// </summary>
        public void Log(Exception exc)
        {
            this.Log("{0}", String.Format("{0}: Exception {1} generated: {2}\nCall stack:\n{3}", FindCallingMethod(), exc.Message, exc.GetType().FullName, exc.StackTrace));
            Exception inner = exc.InnerException;
            while (inner != null)
            {
                this.Log("{0}", String.Format("-- Exception {0} generated: {1}\nCall stack:\n{2}", inner.Message, inner.GetType().FullName, inner.StackTrace));
                inner = inner.InnerException;
            }
        }

        public void Log(string Format, params object[] Arguments)
        {
            // The caller name is joined to the format string itself, so Arguments still line up
            // with the placeholders of the original Format.
            Format = this.FindCallingMethod() + ": " + Format;
            Proxy.Log.LogManager.SymeVio.WriteInfo(Format, Arguments);
        }

        public void ReportDiagnostic(string Caption, string MessageFmt, params object[] Arguments)
        {
            throw new NotImplementedException();
        }

        public bool SetProperty(string PropertyName, string PropertyValue)
        {
            throw new NotImplementedException();
        }

        public uint ShowErrorDialog(MessageBoxFlags MBFlags, string Format, params object[] Arguments)
        {
            throw new NotImplementedException();
        }

        #endregion

        
        #region Private Methods

        // this method returns the name of the method that calls it.
        private string FindCallingMethod()
        {
            // Frames are scanned from the innermost outward. Frames of this class, meaning this
            // method and the Log overloads, are skipped, so both Log(Exception) and a direct
            // Log(string) report the outside caller; "*****" is returned only when every frame
            // belongs to this class.
            System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace();
            foreach (System.Diagnostics.StackFrame sf in stackTrace.GetFrames())
            {
                if (sf.GetMethod().DeclaringType != this.GetType())
                {
                    return sf.GetMethod().Name;
                }
            }

            return "*****";
        }

        #endregion
    }

}
