using Proxy.Mono.Utility.SymeVio;

using Foundation;	// Provides NSLog


namespace Proxy
{
    /// <summary>
    /// Shared logger; instance loggers of the config classes wrap it.
    /// </summary>
    static class Debug
    {
        // The default logger object for this assembly.
        public static Logger Log = new Logger("PrxConfigMac");
    }
}
