/*
 * Shares one named logger and a fixed trace level across the TCP transport classes.
 */
namespace Proxy
{
    static class Debug
    {
        public const ulong TraceLevel = 256;

        public static Proxy.Mono.Utility.SymeVio.Logger Log = new Proxy.Mono.Utility.SymeVio.Logger ("PrxTransportTCP");

    }

}
