using System;
using Proxy.Mono.Utility.SymeVio;

namespace Proxy.Mono.ClientSDK.PrxRC
{
    /// <summary>
    /// Debug flags of the viewer's traces, mapped onto the shared topic bits.
    /// </summary>
    public static class PerfType
    {
        public const UInt64 DEBUGAPP = DBG.REMOTECONTROLAPP;
    }
}
