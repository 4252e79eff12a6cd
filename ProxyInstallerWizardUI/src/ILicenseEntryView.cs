using System.Collections.Generic;

namespace ProxyInstallerWizardUI
{
    /// <summary>
    /// License key page with a key list and a trial-install flag.
    /// </summary>
    interface ILicenseEntryView: IWizardPageView
    {
        List<string> LicenseKeys { get; set; }
        bool isTrialInstall { get; set; }
    }
}
