/*
 * Export file formats: comma-separated values (0) or Excel (1).
 */
namespace Proxy.Common.Enums
{
    public enum ExportTo
    {
        Csv = 0,
        Excel = 1
    }
}
