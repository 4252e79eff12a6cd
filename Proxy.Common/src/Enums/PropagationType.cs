using System;

namespace Proxy.Common.Enums
{
    /// <summary>
    /// Byte-sized. 0 applies to the object only.
    /// </summary>
    [Flags]
    public enum PropagationType : byte
    {
        ThisObjectOnly = 0,
        ThisGroupSubGroupsAndHosts = 1,
        // The names the gateway SDK (047) and its security library (048) use.
        None = ThisObjectOnly
    }
}
