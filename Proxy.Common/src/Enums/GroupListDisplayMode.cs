/*
 * Group list display modes, numbered 0 to 4 in declaration order.
 */
namespace Proxy.Common.Enums
{
    public enum GroupListDisplayMode
    {
        None = 0,
        StationGroup,
        AccountGroup,
        UserImportWizard,
        AutoRecording
    }
}
