/*
 * Bit flags valued 1, 2, 4 and 8, combined by bitwise OR; zero means no encryption.
 */
using System;

namespace Proxy.Common.Enums
{
    [Flags]
    public enum GatewayEncryption : int
    {
        EncryptNone = 0,
        EncryptMasterAdmin = 1 << 0,
        EncryptMasterViewer = 1 << 1,
        EncryptHostAdmin = 1 << 2,
        EncryptHostConnection = 1 << 3
    }
}
