/*
 * Certificate page: the presenter fills AvailableCertificates, reads back
 * SelectedCertificateIndex, and handles the refresh and wizard requests the view raises.
 */
using System;
using System.Collections.Generic;
using PrxCertificateLib;

namespace ProxyInstallerWizardUI
{
    interface ICertificateSelectionView: IWizardPageView
    {
        event EventHandler RequestRefresh;
        event EventHandler RequestWizard;

        List<CertificateInfo> AvailableCertificates { get; set; }
        int SelectedCertificateIndex { get; set; }

        string FQDN { set; }
    }
}
