/*
 * One shared static logger, created once under the name PhAgent.
 */
using Proxy.Mono.Utility.SymeVio;

namespace Proxy
{
    internal static class Debug
    {
        public static Logger Log = new Logger("PhAgent");
    }
}
