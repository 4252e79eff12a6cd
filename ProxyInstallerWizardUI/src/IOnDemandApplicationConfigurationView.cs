/*
 * Page holding the OnDemand application access policy choice.
 */
using ProxyDbHelper;

namespace ProxyInstallerWizardUI
{
    interface IOnDemandApplicationConfigurationView : IWizardPageView
    {
        OnDemandApplicationAccessType OnDemandApplicationAccess { get; set; }
    }
}
