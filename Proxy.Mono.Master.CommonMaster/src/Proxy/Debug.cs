/*
 * Provides one shared static logger, created with the name "Master".
 */
namespace Proxy
{
    public static class Debug
    {
        public static Proxy.Mono.Utility.SymeVio.Logger Log = new Proxy.Mono.Utility.SymeVio.Logger("Master");
    }
}
