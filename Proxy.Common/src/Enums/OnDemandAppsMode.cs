/*
 * On-demand apps modes 0 to 2, with unknown set apart at 99.
 */
namespace Proxy.Common.Enums
{
    public enum OnDemandAppsMode
    {
        webconsole = 0,
        oemhosted,
        custom,
        unknown = 99
    }
}
