using Proxy.Mono.Utility.SymeVio;

namespace Proxy
{
    static class Debug
    {
        /// <summary>
        /// Trace level passed with every log call from this assembly.
        /// </summary>
        public const ulong TraceLevel = 256;

        public static Logger Log = new Logger("PrxNetClient");
    }
}
