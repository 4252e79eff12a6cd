/*
 * Declares the sink contract: Logger passes the module name, the managed thread id and a composite
 * format with its arguments, and the sink renders and writes the text.
 */
using System;

namespace Proxy.Mono.Utility.SymeVio
{
    /// <summary>
    /// Values rise in order, and Logger drops a call when the configured level is below the call's
    /// level. None (0) therefore silences everything and Debug lets every call through.
    /// </summary>
    public enum LogLevel : int
    {
        None = 0,
        Error,
        Warning,
        Info,
        Debug,
    }

    public interface ISymeVio
    {
        IntPtr LoggerContext { get; set; }

        void WriteError(string module, int threadId, string format, params object[] arguments);

        void WriteDebug(string module, int threadId, string format, params object[] arguments);

        void WriteInfo(string module, int threadId, string format, params object[] arguments);

        void WriteWarning(string module, int threadId, string format, params object[] arguments);

        void WriteException(string module, int threadId, Exception ex);
    }


}
