/*
 * Read-only view of the WiX bootstrapper command line: launch action, display level, restart,
 * resume and relation, plus the raw arguments.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace ProxyInstallerWizardUI
{
    public interface IBootstrapperCommandWrapper
    {
        LaunchAction Action { get; }
        Display Display { get; }
        Restart Restart { get; }
        string LayoutDirectory { get; }
        ResumeType Resume { get; }
        /// <summary>
        /// Native window handle, held as nint.
        /// </summary>
        nint SplashScreen { get; }
        RelationType Relation { get; }
        bool Passthrough { get; }
        string[] GetCommandLineArgs();
    }
}
