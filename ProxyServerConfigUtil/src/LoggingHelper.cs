/*
 * Implements IMsi for use outside an installer. Property and diagnostic queries return fixed
 * answers: an empty string, the given default, or true. Log calls go to LogManager.SymeVio, and
 * ReportDiagnostic drops its caption.
 */
using System;
using Proxy.Log;
using ProxyHelperManaged;

namespace ProxyServerConfigUtil
{
    public class LoggingHelper : IMsi
    {

        public string FormatString(string LineToWrite)
        {
            return LineToWrite;
        }

        public uint GetInstallDiagnosticValue(string Name, uint DefaultValue)
        {
            return DefaultValue;
        }

        public string GetProperty(string PropertyName, bool Format = false)
        {
            // No property store exists, so every name reads as an empty string, and SetProperty
            // below keeps nothing.
            return "";
        }

        public void Log(Exception exc)
        {
            LogManager.SymeVio.WriteException(exc);
        }

        public void Log(string Format, params object[] Arguments)
        {
            LogManager.SymeVio.WriteInfo(Format, Arguments);
        }

        public void ReportDiagnostic(string Caption, string MessageFmt, params object[] Arguments)
        {
            LogManager.SymeVio.WriteInfo(MessageFmt, Arguments);
        }

        public bool SetProperty(string PropertyName, string PropertyValue)
        {
            return true;
        }

        /// <summary>
        /// No dialog is shown, and the answer is always OK.
        /// </summary>
        public uint ShowErrorDialog(MessageBoxFlags MBFlags, string Format, params object[] Arguments)
        {
            return (uint)MessageResult.IDOK;
        }
    }
}
