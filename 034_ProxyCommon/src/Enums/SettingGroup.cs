namespace Proxy.Common.Enums
{
    /// <summary>
    /// Values 14 to 17 are assigned explicitly and listed out of order. Callers depend on the
    /// numbers, not on where they appear in the list.
    /// </summary>
    public enum SettingGroup
    {
        General = 0,
        Auditing,
        Protocols,
        Encryption,
        Schedule,
        Recording,
        Network,
        Grouping,
        Information,
        AutoRecording,
        WebConsole,
        HostonDemand,
        AccessInternal,
        AccessExternal,
        SMTP = 17,
        DataRetention = 16,
        PIMSettings = 15,
        OnDemadAppsUrl = 14,
    }
}
