/*
 * Chooses whether an export covers all pages (0) or the current one (1).
 */
namespace Proxy.Common.Enums
{
    public enum ExportPage
    {
        All = 0,
        Current = 1
    }
}
