/*
 * Host report kinds: system information is 1 and install is 2.
 */
namespace Proxy.Common.Enums
{
    public enum HostReportType
    {
        hostreportSysInfo = 1,
        hostreportInstall = 2
    }
}
