/*
 * Network target kinds numbered 0 to 11 in declaration order, Unknown being zero; inserting a
 * member shifts every later value.
 */
namespace Proxy.Common.Enums
{
    public enum NetworkTarget
    {
        Unknown = 0,
        TCPClient,
        TCPHost,
        SSLClient,
        SSLHost,
        NetworkItem,
        HostTCPHost,
        NetworkItemException,
        TrustedDeviceList,
        UDPClient,
        UDPHost,
        HostUDPHost
    }
}
