/*
 * Secret certificate page; it raises SecretCertWizard, and SelectedCertIsInStore is read-only.
 */
namespace ProxyInstallerWizardUI
{
    public interface ISecretCertificateView : IWizardPageView
    {
        event SecretCertWizardEventHandler SecretCertWizard;
        string SecretCertThumbprint { get; set; }
        bool SelectedCertIsInStore { get; }
    }
}
