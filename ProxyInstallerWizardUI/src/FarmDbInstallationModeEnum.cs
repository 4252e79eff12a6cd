/*
 * Two-way choice stored in IGWSystemInstallationModel.FarmDbInstallationMode: Create or Join.
 */
namespace ProxyInstallerWizardUI
{
    public enum FarmDbInstallationModeEnum
    {
        Create, Join
    }
}
