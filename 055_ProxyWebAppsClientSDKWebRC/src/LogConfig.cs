using System.Runtime.InteropServices;
using Proxy.Mono.Utility;

namespace Proxy.WebApps.ClientSDK.WebRC 
{ 
    /// <summary>
    /// Sequential layout keeps the fields in this order, which a native caller may rely on.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct  LogConfig
    {
        public SymeVio.ISymeVio logger;
        public  SymeVio.LogLevel level;
        public ulong flags;
    }
}
