namespace Proxy.Common.Enums
{
    /// <summary>
    /// Change state of an edited item. The values are explicit and have gaps, such as 5 and 99.
    /// </summary>
    public enum DataState
    {
        original = 0,
        added = 1,
        removed = 2,
        updated = 3,
        Unchanged = 4,
        cancelled = 5,
        unknown = 99,
        // The names the gateway SDK (047) and its security library (048) use.
        None = original,
        New = added,
        Created = added,
        Removed = removed,
        Deleted = removed,
        Modified = updated,
        Changed = updated,
        Existing = Unchanged,
        Ok = Unchanged
    }

}
