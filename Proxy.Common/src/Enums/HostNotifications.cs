namespace Proxy.Common.Enums
{
    /// <summary>
    /// Bit flags. Bit 16 is separate from the low bits, so the values are not sequential.
    /// </summary>
    public enum HostNotifications
    {
        NotifyOnConnectDisconnect = 0x00000001,// Bit 0 - Notify on connect/disconnect 
        NotifyOnFileTransferOperations = 0x00000002,// Bit 1 - Notify on file transfer operations 
        NotifyShowActiveUsersAtConnect = 0x00010000,// Bit 16 - Show active users AT THE CONNECTION window 
    }
}
