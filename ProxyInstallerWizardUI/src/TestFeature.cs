/*
 * Checks that IBootstrapperEngineWrapper.SkipFeatureWhenTesting may be asked to bypass.
 */
namespace ProxyInstallerWizardUI
{
    public enum TestFeature
    {
        OSVersion,
        PreviousVersions
    }
}
