/*
 * License page; it exposes one read-write acceptance flag.
 */
namespace ProxyInstallerWizardUI
{
    interface ILicenseAgreementView : IWizardPageView
    {
        bool licenseAgreementAccepted { get; set; }
    }
}
