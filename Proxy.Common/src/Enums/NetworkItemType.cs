/*
 * Network item kinds: none, then single or grouped IPv4 and IPv6 entries.
 */
namespace Proxy.Common.Enums
{
    public enum NetworkItemType
    {
        NetworkTypeNone = 0,
        IPV4Single,
        IPV4GroupByMask,
        IPV4GroupByCount,
        IPV6Single,
        IPV6GroupByMask
    }
}
