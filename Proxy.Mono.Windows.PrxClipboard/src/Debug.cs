/*
 * Holds the shared logger for this clipboard library, tagged with its name.
 */
using Proxy.Mono;
using Proxy.Mono.Utility.SymeVio;

namespace Proxy
{
    internal static class Debug
    {
        public static Logger Log = new Logger("PrxClWin");
    }

}
