/*
 * Server platforms; DOTNET, value 1, is the default HostModuleState uses.
 */
namespace Proxy.Mono.Common.Host {
    public enum HostServerPlatform {
        OSX = 0,
        DOTNET = 1,
        IOS = 2,
    }
}
