/*
 * Grouping keys for recordings, numbered 0 to 3 in order.
 */
namespace Proxy.Common.Enums
{
    public enum RecordingGroupBy
    {
        StationName = 0,
        StartedBy,
        WorkstationUser,
        MachineName
    }
}
