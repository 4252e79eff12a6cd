/*
 * Provides one shared logger that the installer classes and exceptions write to.
 */
using Proxy.Mono.Utility.SymeVio;

namespace Proxy
{
    public static class Debug {
        static public Logger Log = new Logger("InstallerLogic");
    }
}
