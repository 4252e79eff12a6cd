/*
 * Shared "PhSettings" logger, wrapped by GatewayConfig's per-instance InstanceLogger.
 */
using Proxy.Mono.Utility.SymeVio;

namespace Proxy
{
    static class Debug
    {
        public static Logger Log = new Logger("PhSettings");
    }
}
