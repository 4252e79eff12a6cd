/*
 * Drives the SSL certificate page. Load lists certificates matching the model's PreferredFQDN,
 * sorts them with the latest expiration first and preselects one. Validate requires a selection
 * that matches the FQDN and that CanBeUsed reports as usable. SaveState writes the chosen
 * thumbprint to the model and, if it differs from the value seen at the last Load, sets
 * OnDemandApplicationAccess according to whether the certificate is self-signed. Refresh and
 * certificate-wizard requests save the current choice and rerun Load, so that choice stays
 * selected.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;

namespace ProxyInstallerWizardUI.Presenters
{
    class CertificateSelectionPresenter : WizardPagePresenter
    {
        #region Fields

        private IGWSystemInstallationModel model;
        private INotificationView notificationView;
        private ICertificateSelectionView view;
        /// <summary>
        /// The model's thumbprint at the start of the most recent Load; it is reset on every Load,
        /// refreshes included, so SaveState only detects changes made since the latest reload.
        /// </summary>
        private string originalThumbprint;

        #endregion

        #region Constructors

        public CertificateSelectionPresenter(ICertificateSelectionView View, INotificationView NotificationView, IGWSystemInstallationModel Model)
        {
            this.PageName = "SSL Certificate Selection";
            this.PageDescription = "Select the SSL certificate to be used on this machine. This certificate is selected in Internet Information Services (IIS) for the Web Console and Identity Manager applications, and is selected in the Gateway Server.";
            this.view = View;
            this.view.RequestRefresh += this.View_RequestRefresh;
            this.view.RequestWizard += this.View_RequestWizard;
            this.model = Model;
            this.notificationView = NotificationView;
        }

        #endregion

        #region WizardPagePresenter Methods

        public override async Task Load()
        {
            await Task.Factory.StartNew(() =>
                {
                    Proxy.Log.LogManager.SymeVio.WriteInfo("Certificate selection - load, with model.CertificateThumbprint={0}, model.FQDN={1}", this.model.CertificateThumbprint, this.model.PreferredFQDN);
                    this.originalThumbprint = this.model.CertificateThumbprint;
                    int exactMatch = -1;
                    int closestMatch = -1;
                    int nonMatch = -1;
                    List<PrxCertificateLib.CertificateInfo> cert = new PrxCertificateLib.CertificateUtils().FindMatchingCertificates(this.model.PreferredFQDN);
                    // Sorts in descending order because b is compared to a, so the certificate
                    // that expires last lands at index 0 and the first-found fallbacks below
                    // favour the longer-lived certificates.
                    cert.Sort((PrxCertificateLib.CertificateInfo a, PrxCertificateLib.CertificateInfo b) =>
                    {
                        return (b.ExpirationDate.CompareTo(a.ExpirationDate));
                    }
                    );

                    this.view.AvailableCertificates = cert;
                    for (int certInList = 0; certInList < cert.Count; certInList++)
                    {
                        Proxy.Log.LogManager.SymeVio.WriteInfo("Found certificate: #{0} - Thumbprint: {1}, Common Name: {2}, Friendly Name: {3}, Not Before: {4}, Expiration date: {5}, Issuer: {6}, Valid: {7}, Can Be Used: {8}, Has Private Key: {9}, Validation Status: {10}",
                            certInList, cert[certInList].Thumbprint, cert[certInList].CommonName, cert[certInList].FriendlyName, cert[certInList].NotBefore, cert[certInList].ExpirationDate, cert[certInList].Issuer, cert[certInList].Valid, cert[certInList].CanBeUsed, cert[certInList].HasPrivateKey, cert[certInList].ValidationStatus);
                        // exactMatch keeps the last certificate whose thumbprint equals the
                        // model's (ignoring case), closestMatch the first other one that matches
                        // the FQDN, and nonMatch the first remaining one.
                        if (string.Equals(cert[certInList].Thumbprint, this.model.CertificateThumbprint, StringComparison.OrdinalIgnoreCase))
                        {
                            exactMatch = certInList;
                        }
                        else if (cert[certInList].MatchingFQDN && closestMatch == -1)
                        {
                            closestMatch = certInList;
                        }
                        else if (nonMatch == -1)
                        {
                            nonMatch = certInList;
                        }
                    }

                    Proxy.Log.LogManager.SymeVio.WriteInfo("Certificate best match info: Exact: {0}, Best FQDN: {1}, Other: {2}", exactMatch, closestMatch, nonMatch);

                    // Priority is exact match, then FQDN match, then any certificate. Example with
                    // the sorted list [A: FQDN match, B: no FQDN match]: if the model holds B's
                    // thumbprint, exact=1, closest=0 and non=-1, so B is selected; otherwise
                    // closest=0 and non=1, so A is selected. An empty list leaves -1, which means
                    // no selection.
                    int found = -1;
                    if (exactMatch != -1)
                    {
                        found = exactMatch;
                    }
                    else if (closestMatch != -1)
                    {
                        found = closestMatch;
                    }
                    else 
                    {
                        found = nonMatch;
                    }

                    view.SelectedCertificateIndex = found;
                    view.FQDN = model.PreferredFQDN;
                });
        }

        public override async Task SaveState()
        {
            await Task.Factory.StartNew(() =>
            {
                this.SaveSelectedThumbprint();
                // OnDemandApplicationAccess is reset only when the thumbprint changed since the
                // last Load: ReadHeader for a self-signed certificate, ReadLogin otherwise. If no
                // certificate is selected, the model keeps its earlier thumbprint for this
                // comparison.
                if (originalThumbprint != this.model.CertificateThumbprint)
                {
                    if (new PrxCertificateLib.CertificateUtils().IsCertificateSelfSigned(this.model.CertificateThumbprint))
                    {
                        this.model.OnDemandApplicationAccess = ProxyDbHelper.OnDemandApplicationAccessType.ReadHeader;
                    }
                    else
                    {
                        this.model.OnDemandApplicationAccess = ProxyDbHelper.OnDemandApplicationAccessType.ReadLogin;
                    }
                }
            });
        }

        /// <summary>
        /// The checks run in order and the first failure throws with its message. The first check
        /// also copies the selection into the model, so a certificate that then fails the FQDN or
        /// usability test is still written to model.CertificateThumbprint.
        /// </summary>
        public override async Task Validate()
        {
            await Task.Factory.StartNew(() =>
                {
                    if (!this.SaveSelectedThumbprint())
                    {
                        throw new Exception("A certificate must be selected to continue.");
                    }

                    if (!this.view.AvailableCertificates[this.view.SelectedCertificateIndex].MatchingFQDN)
                    {
                        throw new Exception("Selected certificate common name must match the fully qualified domain name (FQDN) specified.");
                    }

                    if (!this.view.AvailableCertificates[this.view.SelectedCertificateIndex].CanBeUsed)
                    {
                        throw new Exception(string.Format("Selected certificate cannot be used because:\n\n{0}", this.view.AvailableCertificates[this.view.SelectedCertificateIndex].ValidationStatusOnlyErrors));
                    }
                });
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns false and leaves the model untouched when the view reports no selection (an
        /// index below zero); otherwise copies the thumbprint that the next Load will try to match
        /// exactly.
        /// </summary>
        private bool SaveSelectedThumbprint()
        {
            if (this.view.SelectedCertificateIndex >= 0)
            {
                this.model.CertificateThumbprint = this.view.AvailableCertificates[this.view.SelectedCertificateIndex].Thumbprint;
                return true;
            }

            return false;
        }

        #endregion

        #region Event Handlers

        private async void View_RequestWizard(object sender, EventArgs e)
        {
            // The busy message covers the whole wizard run and the reload; the finally block hides
            // it even if Load throws.
            this.notificationView.ShowBusyMessage("");
            try
            {
                await Task.Factory.StartNew(() =>
                {
                    string wizardLocation = "";
                    try
                    {
                        Process procCertificateWizard;
                        // The wizard executable is looked up in this assembly's directory and
                        // receives the preferred FQDN as its argument; WaitForExit blocks the
                        // task's thread.
                        wizardLocation = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "ServerCertificateWizard.exe");
                        procCertificateWizard = Process.Start(wizardLocation, this.model.PreferredFQDN);
                        procCertificateWizard.WaitForExit();
                        Proxy.Log.LogManager.SymeVio.WriteInfo("Certificate wizard process returned {0}", procCertificateWizard.ExitCode);
                        // A nonzero exit code or a failure to start is reported through ShowError
                        // and then swallowed, so the save and reload below still run.
                        if (procCertificateWizard.ExitCode != 0)
                        {
                            this.notificationView.ShowError("Error while attempting to launch the certificate wizard at {0}: {1}", wizardLocation, procCertificateWizard.ExitCode);
                        }
                    }
                    catch (Exception ex)
                    {
                        this.notificationView.ShowError("Error while attempting to launch the certificate wizard at {0}: {1}", wizardLocation, ex.Message);
                    }
                });
                // Saving before Load lets Load's exact-match step reselect the current choice in
                // the reloaded list.
                this.SaveSelectedThumbprint();
                await Load();
            }
            finally
            {
                this.notificationView.HideBusyMessage();
            }
        }

        private async void View_RequestRefresh(object sender, EventArgs e)
        {
            // Same save-then-reload order as after the certificate wizard, so the selection
            // survives a refresh if that certificate is still listed.
            this.SaveSelectedThumbprint();
            await Load();
        }

        #endregion
    }
}
