/*
 * Visual effects management choices: 0 always, 1 permit, 2 never.
 */
namespace Proxy.Mono.Common.Host {
    public enum ManageVisualEffectsMode {
        manageAlways = 0,
        managePermit = 1,
        manageNever = 2,
    }
}
