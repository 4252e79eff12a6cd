namespace Proxy.Common.Enums
{
    /// <summary>
    /// The kind of an alert trigger rule's parameter.
    /// </summary>
    public enum TriggerParamType
    {
        Condition = 0,
        ExtraCondition = 1,
        Action = 2
    }
}
