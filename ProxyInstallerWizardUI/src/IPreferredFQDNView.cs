/*
 * Page holding an entered FQDN and a proposed FQDN, both read-write.
 */
namespace ProxyInstallerWizardUI
{
    public interface IPreferredFQDNView: IWizardPageView
    {
        string FQDN { get; set; }
        string FQDNProposed { get; set; }
    }
}
