/*
 * Schedule kinds numbered 0 to 2, with None set apart at 99.
 */
namespace Proxy.Common.Enums
{
    public enum ScheduleType
    {
        OnceDaily = 0,
        Periodically,
        Advanced,
        None = 99
    }
}
