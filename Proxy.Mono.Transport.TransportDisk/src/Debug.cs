using Proxy.Mono.Utility.SymeVio;
namespace Proxy
{
    static class Debug
    {
        /// <summary>
        /// One shared logger under the "PrxTransportDisk" name, created once when Debug is first
        /// used.
        /// </summary>
        public static Logger Log = new Logger("PrxTransportDisk");

        /// <summary>
        /// Log category of the recording reader.
        /// </summary>
        public const ulong recording = 1024;
    }
}
