namespace Proxy.Common.Enums
{
    /// <summary>
    /// Host settings page groups. Status is 0 and the others follow from 1.
    /// </summary>
    public enum HostSettingGroup
    {
        Status = 0,
        General = 1,
        Security,
        Options,
        Access,
        Effects,
        Protocols,
        Gateways,
        Screen,
        TerminalServices,
        Tags,
        About,
        Diagnostics,
        Licenses,
        HostReports
    }

}
