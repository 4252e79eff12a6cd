/*
 * Control mode choices: automatic is -1, never 0 and always 1.
 */
namespace Proxy.Common.Enums
{
    public enum GatewayConfigControlMode
    {
        controlmodeAuto = -1,
        controlmodeNever = 0,
        controlmodeAlways = 1
    }
}
