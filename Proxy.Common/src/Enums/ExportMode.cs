/*
 * Chooses whether an export takes the grid (0) or details (1).
 */
namespace Proxy.Common.Enums
{
    public enum ExportMode
    {
        Grid = 0,
        Details = 1
    }
}
