namespace Proxy.Entity.Common
{
    /// <summary>
    /// The ComponentType column of PrxComponent; the identity manager (PIM) is 2.
    /// </summary>
    public enum ComponentType
    {
        PIM = 2
    }
}
