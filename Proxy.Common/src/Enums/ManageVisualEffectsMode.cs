/*
 * Visual effects policy: always (0), permit (1) or never (2).
 */
namespace Proxy.Common.Enums
{
    public enum ManageVisualEffectsMode
    {
        manageAlways = 0,
        managePermit = 1,
        manageNever = 2
    }
}
