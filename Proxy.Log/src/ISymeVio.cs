using System;

namespace Proxy.Interface.Log
{
    public enum LogLevel
    {
        Error,
        Warning,
        Info,
        Debug,
    }

    /// <summary>
    /// Server-side logging contract; the format methods take composite format strings with
    /// string.Format placeholders.
    /// </summary>
    public interface ISymeVio
    {
        void WriteError(string format, params object[] arguments);
        void WriteDebug(string format, params object[] arguments);
        void WriteInfo(string format, params object[] arguments);
        void WriteWarning(string format, params object[] arguments);
        void WriteException(Exception ex);
        bool IsLogLevelEnable(LogLevel level);
    }

    /// <summary>
    /// A host's sink that takes finished log lines.
    /// </summary>
    public interface IParentDiagnosticLogSink
    {
        void WriteLine(string message);
    }
}
