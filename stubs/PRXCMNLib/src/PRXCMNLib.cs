// Stand-in for the PRXCMNLib COM type library, the types that the ActiveX controls (004, 005, 007,
// 014, 018, 023, 024) share: the interfaces their wrappers pass through and the station members 050
// reads, with those members only. COM can't run under Mono and nothing implements these here; they
// let the wrappers compile. Enum values aren't known: only the names callers use are declared.
namespace PRXCMNLib
{
    public enum StationType
    {
        SERVICE_STATION_TYPE,
        CONSOLE_STATION_TYPE,
    }

    public interface IProxyStation
    {
        StationType StationType { get; }
        string displayName { get; }
    }

    public interface IProxyVersion
    {
    }

    public interface IProxyCustomization
    {
    }

    public interface IProxyEncryptionState
    {
    }

    public interface IProxyCertError
    {
    }

    public interface IProxyServerAuthInfo
    {
    }

    public interface IProxyHostSettings
    {
    }

    public interface IProxyHostStatus
    {
    }

    public interface IProxyDiagnostics
    {
    }

    public interface IProxyActiveHostConnection
    {
    }

    public interface IProxyActiveHostConnections
    {
    }

    public interface IProxyManagementClass
    {
    }

    public interface IProxyManagementObjectSearcher
    {
    }
}
