using System.Diagnostics;

using Proxy.Mono.Utility.SymeVio;

namespace Proxy
{
    /// <summary>
    /// Debug helper class.
    /// </summary>
    static class Debug
    {
        /// <summary>
        /// Shared logger for this assembly; per-instance loggers in TlsUpgradeProvider and
        /// TransportSSL wrap it with their own instance name.
        /// </summary>
        public static Logger Log = new Logger("PrxTransportSSL");
    }
}
