/*
 * Polling network kinds with explicit values 0 to 5; they count up in sequence and are not bit
 * flags.
 */
namespace Proxy.Common.Enums
{
    public enum PollingNetworkType
    {
        NetworkTypeNone = 0x00,
        BroadcastIPV4 = 0x01,
        ScanIPV4Range = 0x02,
        BroadcastIPV6LinkLocal = 0x03,
        BraodcastIPV6SiteLocal = 0x04,
        IPV6Single = 0x05
    }
}
