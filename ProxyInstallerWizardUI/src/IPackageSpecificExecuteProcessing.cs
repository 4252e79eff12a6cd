/*
 * Hook run after a package executes, given its id and the engine Result.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace ProxyInstallerWizardUI
{
    public interface IPackageSpecificExecuteProcessing
    {
        void PostExecute(string PackageId, Result ExecuteResult);
    }
}
