/*
 * Console setting groups, numbered 0 to 3 in declaration order.
 */
namespace Proxy.Common.Enums
{
    public enum ConsoleSettingGroup
    {
        General = 0,
        Internal,
        External,
        HOD
    }
}
