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
        HostReports,
        // The names the gateway SDK (047) and its security library (048) use.
        HostStatus = Status,
        Features = Options,
        Appearance = Options,
        Authentication = Security,
        // Key suppression, locking, reboot and logout on disconnect.
        Session = 15,
        VisualEffects = Effects,
        Compression = Effects,
        Networking = Protocols,
        Connection = Protocols,
        ProxyGateway = Gateways,
        Codec = Screen,
        ScreenCapture = Screen,
        Citrix = TerminalServices,
        TSSettings = TerminalServices,
        ExtensionTags = Tags
    }

}
