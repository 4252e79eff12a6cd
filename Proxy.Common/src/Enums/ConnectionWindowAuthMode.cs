/*
 * Two connection-window authentication modes, valued 0 and 1.
 */
namespace Proxy.Common.Enums
{
    public enum ConnectionWindowAuthMode
    {
        PWCUSer = 0,
        AlwaysPrompt
    }
}
