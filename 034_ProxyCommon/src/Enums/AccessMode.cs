namespace Proxy.Common.Enums
{
    /// <summary>
    /// Whether a list names denied exceptions (0) or permitted exceptions (1).
    /// </summary>
    public enum AccessMode
    {
        grantAllExcept = 0,
        denyAllExcept = 1,
    }
}
