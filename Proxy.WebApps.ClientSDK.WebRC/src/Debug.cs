/*
 * Holds one shared logger, tagged "WebRC", for this library's messages.
 */
using Proxy.Mono.Utility.SymeVio;

namespace Proxy.WebApps.ClientSDK.WebRC
{
    internal static class Debug
    {
        internal static Logger Log = new Logger("WebRC");
    }
}
