/*
 * Delegate type for ISecretCertificateView.SecretCertWizard, carrying SecretCertWizardEventArgs.
 */
namespace ProxyInstallerWizardUI
{
    public delegate void SecretCertWizardEventHandler(object sender, SecretCertWizardEventArgs e);
}
