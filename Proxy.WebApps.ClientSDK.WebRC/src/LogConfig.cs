/*
 * Holds logging settings: a logger, a level and flag bits, laid out sequentially in field order.
 */
using System.Runtime.InteropServices;
using Proxy.Mono.Utility.SymeVio;

namespace Proxy.WebApps.ClientSDK.WebRC 
{ 
    [StructLayout(LayoutKind.Sequential)]
    public struct  LogConfig
    {
        public ISymeVio logger;
        public  LogLevel level;
        public ulong flags;
    }
}
