namespace Proxy.Mono.Host.PhSettings
{
    /// <summary>
    /// Log category of the settings; other categories: status reporting 0x40000, host server
    /// 0x100000.
    /// </summary>
    public enum DebugFlag : ulong
    {
        Settings = 0x80000,
    }

    /// <summary>
    /// A security descriptor of the v9 settings schema; the host only stores it.
    /// </summary>
    public class ProxySecurity_v9
    {
    }

    /// <summary>
    /// Platform defaults of the host-level settings; each is stored as int in Settings.
    /// </summary>
    public enum HostNotifications
    {
        None = 0,
    }

    public enum Permission
    {
        UsePermissions = 0,
    }

    public enum IdleAppearance
    {
        Gray = 0,
    }

    public enum ConnectAppearance
    {
        Silver = 0,
    }

    public enum Access
    {
        AlwaysAllow = 0,
    }

    public enum KeySuppression
    {
        OnConnect = 0,
    }

    public enum ScreenBlanking
    {
        OnDisconnect = 0,
    }

    public enum VisualEffectsManagement
    {
        EnabledLocally = 0,
    }

    /// <summary>
    /// Image type of the user mode profiles: the adaptive one, 0, below UserModeImageType's
    /// fixed types, which start at 1.
    /// </summary>
    public enum ImageType
    {
        IMG_MH_CHAMELEON = 0,
    }

    [System.Flags]
    public enum Services
    {
        LogoffDesktop = 0x1,
    }
}
