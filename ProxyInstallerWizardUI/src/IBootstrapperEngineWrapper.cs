/*
 * Engine operations the wizard can call: detection, planning for a LaunchAction, applying under a
 * parent window handle, and named string variables.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace ProxyInstallerWizardUI
{
    public interface IBootstrapperEngineWrapper
    {
        /// <summary>
        /// Burn expects Detect, then Plan, then Apply, and each reports back through the matching
        /// IBootstrapperWrapper events.
        /// </summary>
        void Detect();
        void Plan(LaunchAction Action);
        void Apply(nint WindowHandle);
        string GetStringVariable(string Name);
        void SetStringVariable(string Name, string Value);
        bool ContainsStringVariable(string Name);
        void SetLocalSource(string PackageOrContainerId, string PayloadId, string Path);
        bool SkipFeatureWhenTesting(TestFeature feature);
    }
}
