namespace Proxy.Common.Enums
{
    /// <summary>
    /// Gateway security model values are stored as numbers, so keep them fixed.
    /// </summary>
    public enum GatewayConfigSecurityModel
    {
        securitymodelNew = 0,
        securitymodelSharedSecret = 1,//Pre-5.0 secret model
        securitymodelWindowsAuth = 2,//Windows group
        securitymodelWindowsAuthOnly = 3//Windows group
    }
}
