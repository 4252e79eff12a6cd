/*
 * Single-bit flags for individually switchable host services, combined with bitwise OR and tested
 * with AND.
 */
namespace Proxy.Mono.Common.Host {
    public  enum HostServicesEnabled {
        servicesEnabledInputControl       = 0x0008,
        servicesEnabledFileTransfer       = 0x0040,
        servicesEnabledRemotePrinting     = 0x0080,
        servicesEnabledClipboardTransfer  = 0x0100,
        servicesEnabledChat               = 0x0800,
        servicesEnabledRemoteManagement   = 0x1000,
        /// <summary>
        /// All ORs the six flags: 0x0008|0x0040|0x0080|0x0100|0x0800|0x1000 = 0x19C8.
        /// </summary>
        servicesEnabledAll                = servicesEnabledInputControl | servicesEnabledFileTransfer |
                                                servicesEnabledRemotePrinting | servicesEnabledClipboardTransfer |
                                                servicesEnabledChat | servicesEnabledRemoteManagement
    }
}
