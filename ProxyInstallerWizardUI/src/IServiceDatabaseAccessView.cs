/*
 * Service database credentials; SameForAllServices tells whether one set of credentials applies to
 * every service.
 */
using ProxyDbHelper;

namespace ProxyInstallerWizardUI
{
    public interface IServiceDatabaseAccessView: IWizardPageView
    {
        SqlAuthenticationType AuthenticationType { get; set; }
        string Username { get; set; }
        string Password { get; set; }
        bool SameForAllServices { get; set; }
    }
}
