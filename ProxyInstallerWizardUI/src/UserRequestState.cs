/*
 * Per-component user choice; Unspecified is value 0, so it is the default.
 */
namespace ProxyInstallerWizardUI
{
    public enum UserRequestState
    {
        Unspecified,
        Install,
        Remove,
        Upgrade,
        LeaveAlone
    }
}
