using Proxy.Log;
using System;

namespace ProxyHelperManaged
{
    /// <summary>
    /// Interface to manage installation services managed code objects.
    /// </summary>
    public interface IMsi
    {
        string FormatString(string LineToWrite);
        uint GetInstallDiagnosticValue(string Name, uint DefaultValue);
        string GetProperty(string PropertyName, bool Format = false);
        void Log(Exception exc);
        void Log(string Format, params object[] Arguments);
        void ReportDiagnostic(string Caption, string MessageFmt, params object[] Arguments);
        bool SetProperty(string PropertyName, string PropertyValue);
        /// <summary>
        /// Returns one of the MessageResult codes.
        /// </summary>
        uint ShowErrorDialog(MessageBoxFlags MBFlags, string Format, params object[] Arguments);
    }
}
