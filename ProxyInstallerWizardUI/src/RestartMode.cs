/*
 * Restart need kept in IGWSystemInstallationModel.RestartRequired; None is value 0.
 */
namespace ProxyInstallerWizardUI
{
    public enum RestartMode
    {
        None, RestartAfterComplete, RestartWithResume
    }
}
