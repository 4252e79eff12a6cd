/*
 * Enabled-service bit values without [Flags]; servicesEnabledAll, 6600, is the sum
 * 8+64+128+256+2048+4096 of all six services.
 */
namespace Proxy.Common.Enums
{
    public enum HostServicesEnabled
    {
        servicesNone = 0,
        servicesEnabledInputControl = 8,
        servicesEnabledFileTransfer = 64,
        servicesEnabledRemotePrinting = 128,
        servicesEnabledClipboardTransfer = 256,
        servicesEnabledChat = 2048,
        servicesEnabledRemoteManagement = 4096,
        servicesEnabledAll = 6600
    }
}
