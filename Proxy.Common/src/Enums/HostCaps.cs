/*
 * Host capability bits as unsigned flags; bits 0, 1, 5 and 10 have no name here, and
 * hostcapFileTransfer is 64, bit 6.
 */
using System;

namespace Proxy.Common.Enums
{
    [Flags]
    public enum HostCaps : uint
    {
        hostcapScreenCapture = 1 << 2,
        hostcapInputControl = 1 << 3,
        hostcapGatewayEnabled = 1 << 4,
        hostcapFileTransfer = 1 << 6,
        hostcapRemotePrinting = 1 << 7,
        hostcapClipboardTransfer = 1 << 8,
        hostcapRecording = 1 << 9,
        hostcapChat = 1 << 11,
        hostcapInventory = 1 << 12
    }
}
