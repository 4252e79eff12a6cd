namespace Proxy.Common.Enums
{
    /// <summary>
    /// Whether a list names denied exceptions (0) or permitted exceptions (1).
    /// </summary>
    public enum AccessMode
    {
        grantAllExcept = 0,
        denyAllExcept = 1,
        // The names the gateway SDK (047) and its security library (048) use.
        // The restriction list holds the granted (deny all except) or denied (grant all except) entries.
        PrxAccessGranted = denyAllExcept,
        PrxAccessDenied = grantAllExcept,
    }
}
