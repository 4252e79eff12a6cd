/*
 * Ready-to-install page fed write-only lists: label and value pairs, and the packages planned for
 * install.
 */
using System.Collections.Generic;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace ProxyInstallerWizardUI
{
    public interface IInstallationSummaryView: IWizardPageView
    {
        List<KeyValuePair<string, string>> SummaryParameters { set; }
        List<PackagePlanInfo> PackagesToInstall { set; }
    }
}
