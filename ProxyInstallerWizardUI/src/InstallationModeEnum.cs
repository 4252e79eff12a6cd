/*
 * Install operation chosen for the run; NewAdvanced is value 0, so it is the default.
 */
namespace ProxyInstallerWizardUI
{
    public enum InstallationModeEnum
    {
        NewAdvanced, NewQuick, Existing, Upgrade, Remove, Modify, Layout, Unspecified, ModifyAdvanced
    }
}
