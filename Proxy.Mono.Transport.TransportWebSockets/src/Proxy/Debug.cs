/*
 * Holds one shared Logger, created once with a fixed name string.
 */
using Proxy.Mono.Utility.SymeVio;

namespace Proxy
{
    internal static class Debug
    {
        internal static Logger Log = new Logger("PrxTransportWebSockets");
    }
}
