/*
 * Two static, writable flags, Log and Assert, both starting true.
 */
namespace Proxy.Mono.Utility.PrxDebug
{
    class Debug
    {
        public static bool Log = true;
        public static bool Assert = true;
    }
}
