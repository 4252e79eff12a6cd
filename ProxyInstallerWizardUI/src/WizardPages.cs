/*
 * Every page the wizard can show. Values count from 0 in declaration order, so inserting a member
 * shifts the number of every later one, and any stored numeric value would then point at a
 * different page.
 */
namespace ProxyInstallerWizardUI
{
    public enum WizardPages
    {
        Welcome,
        WelcomeUninstall,
        Execute,
        Finish,
        FinishWithError,
        Detection,
        IntallationMode,
        ExistingInstallationSummary,
        DatabaseParams,
        LicenseAgreement,
        PreferredFQDNEntry,
        PortSelectionEntry,
        CertificateSelection,
        OnDemandApplicationConfiguration,
        PIMUserEntry,
        WebConsoleUserEntry,
        GatewayUserEntry,
        SecretCertificateEntry,
        ServiceDatabaseAccessEntry,
        GatewayLicenseEntry,
        ReadyToInstall,
        Layout
    }
}
