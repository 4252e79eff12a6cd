/*
 * Notification bit flags that can be ORed, e.g. 1 | 0x010000 = 0x010001.
 */
namespace Proxy.Mono.Common.Host {
    public enum HostNotificationFlags {
        notifyNothing = 0,
        notifyOnConnectDisconnect = 1,
        notifyOnFileTransferOperations = 2,
        notifyShowActiveUsersAtConnect = 0x010000,
    }
}
