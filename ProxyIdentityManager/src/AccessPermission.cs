namespace ProxyIdentityManager
{
    /// <summary>
    /// Bits of the gateway settings access mask (SettingMaxAccess of GetGatewayPermission).
    /// </summary>
    public enum AccessPermission
    {
        prvChangeSettings = 0x1
    }
}
