namespace Proxy.Common.Enums
{
    /// <summary>
    /// The kind of an alert trigger rule's parameter.
    /// </summary>
    public enum TriggerParamType
    {
        Condition = 0,
        ExtraCondition = 1,
        Action = 2,
        // The names the gateway SDK (047) and its security library (048) use.
        CollectionParameter = Condition,
        ExtraCollectionParameter = ExtraCondition
    }
}
