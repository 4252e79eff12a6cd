/*
 * Host access states numbered 0 to 2: permit, locked and time.
 */
namespace Proxy.Common.Enums
{
    public enum HostAccess
    {
        accessPermit = 0,
        accessLocked,
        accessTime
    }
}
