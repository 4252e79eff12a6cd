/*
 * Drives the installer bundle's wizard. The constructor turns the bootstrapper's launch command
 * into a starting installation mode, fills the shared state model with defaults, and builds the
 * first page order. Navigation uses an ordered page list, a map of which pages are enabled, and an
 * index into the list that starts at -1. Each forward move first adjusts the enabled map from the
 * page being left, then skips disabled pages; backward moves only skip. Leaving the detection page
 * rebuilds the order, and cancel either closes the bundle with an exit code or shows the error
 * page.
 */
using Proxy.Log;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.DirectoryServices.ActiveDirectory;
using System.DirectoryServices;
using Microsoft.Win32;
using System.Threading.Tasks;
using System.Xml.Xsl;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using ProxyHelperManaged;

namespace ProxyInstallerWizardUI
{
    /// <summary>
    /// Wizard controller bound to the bootstrapper; it writes into the same state model that the
    /// page generator and presenters receive, so choices made on one page steer which later pages
    /// are enabled here.
    /// </summary>
    public class BootstrapperWizardController : ProxyInstallerWizardUI.WizardController
    {

        /// <summary>
        /// Position in wizardPageOrder of the page on screen, or -1 before the first page and after
        /// the error page has been shown.
        /// </summary>
        private int currentWizardIndex;
        /// <summary>
        /// Shared wizard state; the same object is handed to the base class as its model and to the
        /// page generator.
        /// </summary>
        private ProxyGWSBundleWizardStateModel wizardState;
        /// <summary>
        /// Source of the launch command (action, display level, resume type) and the bundle's
        /// package properties.
        /// </summary>
        private IBootstrapperWrapper bootstrapperApp;
        /// <summary>
        /// Page sequence for the current mode; SetupWizardPageOrder replaces the whole list, so
        /// references to an older list go stale.
        /// </summary>
        private List<WizardPages> wizardPageOrder;
        /// <summary>
        /// Per-page visibility flag, keyed by page; every page in wizardPageOrder must have an
        /// entry, because navigation reads it with the indexer and a missing key would throw.
        /// </summary>
        private Dictionary<WizardPages, bool> wizardPageEnabled;

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="WizardContainer"></param>
        public BootstrapperWizardController(WizardContainerView WizardContainer, IBootstrapperWrapper BootstrapperApp) : base(WizardContainer) 
        {
            // The bootstrapper must be stored before anything else, since the state model, the
            // mode mapping and SetupPackages all read from it.
            bootstrapperApp = BootstrapperApp;

            LogManager.SymeVio.WriteInfo("Launch action={0} relation={1}", bootstrapperApp.Command.Action, bootstrapperApp.Command.Relation);

            wizardState = new ProxyGWSBundleWizardStateModel(bootstrapperApp);
            // Maps the launch action to a starting mode: Uninstall gives Remove, Install gives
            // NewQuick or Modify, Modify gives Modify, Layout gives Layout; any other action
            // leaves whatever mode the state model starts with.
            if (bootstrapperApp.Command.Action == LaunchAction.Uninstall)
                wizardState.InstallationMode = InstallationModeEnum.Remove;
            else if (bootstrapperApp.Command.Action == LaunchAction.Install)
            {
                // An Install launched from the installed-programs entry (resume type Arp) is
                // treated as a modify of the existing installation rather than a new one.
                if (bootstrapperApp.Command.Resume == ResumeType.Arp)
                    wizardState.InstallationMode = InstallationModeEnum.Modify;
                else
                    wizardState.InstallationMode = InstallationModeEnum.NewQuick;
            }
            else if (bootstrapperApp.Command.Action == LaunchAction.Modify)
                wizardState.InstallationMode = InstallationModeEnum.Modify;
            else if (bootstrapperApp.Command.Action == LaunchAction.Layout)
                wizardState.InstallationMode = InstallationModeEnum.Layout;

            // Hands the state model to the base controller as well, so both sides share one
            // object.
            model = wizardState;         
           
            // Any display level other than Full (for example None or Passive) runs the wizard
            // unattended; DisplayWizardStep then advances through pages without user input.
            if(bootstrapperApp.Command.Display != Display.Full)
            {
                LogManager.SymeVio.WriteInfo("Quiet mode");

                wizardState.Quiet = true;
            }

            // Pre-loads license keys already present on the machine so the license page can show
            // them.
            wizardState.GatewayLicenseKeys = ProxyWixHelperGlue.License_FindExistingLicenseKeys();

            //setting up the default user values
            SetupDefaultUsers();

            //setup package related information
            SetupPackages();

            //set the computer FQDN 
            SetupDefaultFQDN();

            // New installations create the farm database by default; leaving the installation-mode
            // page switches this to Join for the Existing mode.
            wizardState.FarmDbInstallationMode = FarmDbInstallationModeEnum.Create;

            //setting up the wizard page generator singleton
            WizardPageGenerator.Instance = new BootstrapperWizardPageGenerator(wizardContainer, wizardState, wizardContainer.NotificationView);

            //gets the initial page order, enabling all pages by default
            wizardPageEnabled = new Dictionary<WizardPages, bool>();
            // The map must exist before SetupWizardPageOrder runs, because that method clears and
            // refills it; this list is replaced by the one SetupWizardPageOrder builds. A
            // Downgrade or Repair related operation makes SetupWizardPageOrder throw, and that
            // exception leaves the constructor.
            wizardPageOrder = new List<WizardPages>();
            // Builds the initial order from the launch-derived mode; it is rebuilt again when the
            // Detection page is left, once detection has filled in the related-bundle state.
            SetupWizardPageOrder();

            //init the page index
            currentWizardIndex = -1;
        }

        /// <summary>
        /// Called by MoveForward()
        /// </summary>
        public override async Task OnMoveForward()
        {
            // While a reboot is pending, every forward move fails before any state changes, so the
            // wizard cannot get past its current page.
            if (bootstrapperApp.Command.Resume == ResumeType.RebootPending)
            {
                throw new PendingRebootException();
            }

            LogManager.SymeVio.WriteInfo("OnMoveForward: {0}", currentWizardIndex);

            // An index of -1 means no page is being left (first call), so the page-specific flag
            // updates are skipped and the index moves to 0.
            if (currentWizardIndex >= 0)
            {
                WizardPages previousWizardPage = wizardPageOrder[currentWizardIndex];

                LogManager.SymeVio.WriteInfo("OnMoveForward: currentWizardPage={0}", previousWizardPage.ToString());

                switch (previousWizardPage)
                {
                    case WizardPages.IntallationMode:
                        // Each mode sets flags only for the pages it cares about. Existing and
                        // Upgrade leave the FQDN, port, certificate and on-demand pages to the
                        // summary page, which sets them when it is left.
                        if (wizardState.InstallationMode == InstallationModeEnum.NewQuick)
                        {
                            wizardState.FarmDbInstallationMode = FarmDbInstallationModeEnum.Create;
                            wizardPageEnabled[WizardPages.PreferredFQDNEntry] = true;
                            wizardPageEnabled[WizardPages.PortSelectionEntry] = true;
                            wizardPageEnabled[WizardPages.OnDemandApplicationConfiguration] = true;
                            wizardPageEnabled[WizardPages.CertificateSelection] = true;
                            // The two branches differ only in DatabaseParams: installing SQL
                            // Express needs no database connection details, so that page is
                            // hidden; otherwise it is shown.
                            if (wizardState.InstallSqlExpress)
                            {
                                wizardPageEnabled[WizardPages.ExistingInstallationSummary] = false;
                                wizardPageEnabled[WizardPages.DatabaseParams] = false;
                                wizardPageEnabled[WizardPages.WebConsoleUserEntry] = true;
                                wizardPageEnabled[WizardPages.PIMUserEntry] = true;
                                wizardPageEnabled[WizardPages.GatewayUserEntry] = true;
                                wizardPageEnabled[WizardPages.LicenseAgreement] = true;
                                wizardPageEnabled[WizardPages.GatewayLicenseEntry] = true;
                            }
                            else
                            {
                                wizardPageEnabled[WizardPages.ExistingInstallationSummary] = false;
                                wizardPageEnabled[WizardPages.DatabaseParams] = true;
                                wizardPageEnabled[WizardPages.WebConsoleUserEntry] = true;
                                wizardPageEnabled[WizardPages.PIMUserEntry] = true;
                                wizardPageEnabled[WizardPages.GatewayUserEntry] = true;
                                wizardPageEnabled[WizardPages.LicenseAgreement] = true;
                                wizardPageEnabled[WizardPages.GatewayLicenseEntry] = true;
                            }
                        }
                        else if (wizardState.InstallationMode == InstallationModeEnum.NewAdvanced)
                        {
                            // The advanced path shows only the database page here and hides the
                            // user, license, FQDN, port, certificate and on-demand pages.
                            wizardState.FarmDbInstallationMode = FarmDbInstallationModeEnum.Create;
                            wizardPageEnabled[WizardPages.ExistingInstallationSummary] = false;
                            wizardPageEnabled[WizardPages.DatabaseParams] = true;
                            wizardPageEnabled[WizardPages.PreferredFQDNEntry] = false;
                            wizardPageEnabled[WizardPages.PortSelectionEntry] = false;
                            wizardPageEnabled[WizardPages.OnDemandApplicationConfiguration] = false;
                            wizardPageEnabled[WizardPages.WebConsoleUserEntry] = false;
                            wizardPageEnabled[WizardPages.PIMUserEntry] = false;
                            wizardPageEnabled[WizardPages.GatewayUserEntry] = false;
                            wizardPageEnabled[WizardPages.LicenseAgreement] = false;
                            wizardPageEnabled[WizardPages.GatewayLicenseEntry] = false;
                            wizardPageEnabled[WizardPages.CertificateSelection] = false;
                        }
                        else if (wizardState.InstallationMode == InstallationModeEnum.Existing)
                        {
                            // Existing joins a farm database that is already there instead of
                            // creating one, and shows the summary page so the user can pick which
                            // components to add locally.
                            wizardState.FarmDbInstallationMode = FarmDbInstallationModeEnum.Join;
                            wizardPageEnabled[WizardPages.ExistingInstallationSummary] = true;
                            wizardPageEnabled[WizardPages.DatabaseParams] = true;
                            wizardPageEnabled[WizardPages.WebConsoleUserEntry] = false;
                            wizardPageEnabled[WizardPages.PIMUserEntry] = false;
                            wizardPageEnabled[WizardPages.GatewayUserEntry] = false;
                            wizardPageEnabled[WizardPages.LicenseAgreement] = false;
                            wizardPageEnabled[WizardPages.GatewayLicenseEntry] = false;
                        }
                        else if (wizardState.InstallationMode == InstallationModeEnum.Remove)
                        {
                            // Remove hides the summary, database and data-entry pages; the FQDN,
                            // port, certificate and on-demand flags keep their current values.
                            wizardPageEnabled[WizardPages.ExistingInstallationSummary] = false;
                            wizardPageEnabled[WizardPages.DatabaseParams] = false;
                            wizardPageEnabled[WizardPages.WebConsoleUserEntry] = false;
                            wizardPageEnabled[WizardPages.PIMUserEntry] = false;
                            wizardPageEnabled[WizardPages.GatewayUserEntry] = false;
                            wizardPageEnabled[WizardPages.LicenseAgreement] = false;
                            wizardPageEnabled[WizardPages.GatewayLicenseEntry] = false;
                        }
                        else if (wizardState.InstallationMode == InstallationModeEnum.Upgrade)
                        {
                            // Upgrade goes through the summary page, whose exit handler then
                            // decides the remaining pages.
                            wizardPageEnabled[WizardPages.ExistingInstallationSummary] = true;
                            wizardPageEnabled[WizardPages.DatabaseParams] = false;
                            wizardPageEnabled[WizardPages.WebConsoleUserEntry] = false;
                            wizardPageEnabled[WizardPages.PIMUserEntry] = false;
                            wizardPageEnabled[WizardPages.GatewayUserEntry] = false;
                            wizardPageEnabled[WizardPages.LicenseAgreement] = false;
                            wizardPageEnabled[WizardPages.GatewayLicenseEntry] = false;
                        }
                        break;
                    // Leaving the summary first turns the optional pages off, then turns back on
                    // only those needed by each component the user asked to install locally; the
                    // license agreement is shown if any of the three is requested.
                    case WizardPages.ExistingInstallationSummary:
                        LogManager.SymeVio.WriteInfo("Leaving ExistingInstallationSummary: {0} {1} {2}",
                            wizardState.UserRequestedLocalGWSInstall, wizardState.UserRequestedLocalWCInstall, wizardState.UserRequestedLocalPIMInstall);
                        wizardPageEnabled[WizardPages.PortSelectionEntry] = false;
                        wizardPageEnabled[WizardPages.PreferredFQDNEntry] = false;
                        wizardPageEnabled[WizardPages.CertificateSelection] = false;
                        wizardPageEnabled[WizardPages.OnDemandApplicationConfiguration] = false;
                        wizardPageEnabled[WizardPages.GatewayUserEntry] = false;
                        wizardPageEnabled[WizardPages.LicenseAgreement] = false;
                        wizardPageEnabled[WizardPages.GatewayLicenseEntry] = false;

                        if (wizardState.UserRequestedLocalGWSInstall == UserRequestState.Install)
                        {
                            wizardPageEnabled[WizardPages.LicenseAgreement] = true;
                            wizardPageEnabled[WizardPages.GatewayUserEntry] = true;
                            wizardPageEnabled[WizardPages.GatewayLicenseEntry] = true;
                        }

                        wizardPageEnabled[WizardPages.WebConsoleUserEntry] = false;
                        if (wizardState.UserRequestedLocalWCInstall == UserRequestState.Install)
                        {
                            wizardPageEnabled[WizardPages.LicenseAgreement] = true;
                            wizardPageEnabled[WizardPages.WebConsoleUserEntry] = true;
                            wizardPageEnabled[WizardPages.OnDemandApplicationConfiguration] = true;
                        }
                        wizardPageEnabled[WizardPages.PIMUserEntry] = false;
                        if (wizardState.UserRequestedLocalPIMInstall == UserRequestState.Install)
                        {
                            wizardPageEnabled[WizardPages.LicenseAgreement] = true;
                            wizardPageEnabled[WizardPages.PIMUserEntry] = true;
                        }

                        // Because && binds tighter than ||, this reads as (PIM or web console
                        // requested and neither "proxywcinstaller" nor "proxypiminstaller" is
                        // already installed locally) or gateway requested. Example: web console
                        // requested, gateway not, and "proxypiminstaller" present gives false, so
                        // the port page stays hidden; requesting the gateway shows it regardless
                        // of what is installed.
                        if ((wizardState.UserRequestedLocalPIMInstall == UserRequestState.Install || wizardState.UserRequestedLocalWCInstall == UserRequestState.Install) &&
                            (!wizardState.LocallyInstalledProxyPackages.ContainsKey("proxywcinstaller") && !wizardState.LocallyInstalledProxyPackages.ContainsKey("proxypiminstaller"))
                            || wizardState.UserRequestedLocalGWSInstall == UserRequestState.Install)
                        {
                            wizardPageEnabled[WizardPages.PortSelectionEntry] = true;
                        }

                        // Any locally requested component needs a host name and certificate, so
                        // both pages follow whenever at least one is requested.
                        if (wizardState.UserRequestedLocalPIMInstall == UserRequestState.Install || wizardState.UserRequestedLocalWCInstall == UserRequestState.Install || wizardState.UserRequestedLocalGWSInstall == UserRequestState.Install)
                        {
                            wizardPageEnabled[WizardPages.PreferredFQDNEntry] = true;
                            wizardPageEnabled[WizardPages.CertificateSelection] = true;
                        }
                        break;
                    // Detection is first in every multi-page order, so the index stays at 0 after
                    // the rebuild and the move continues at index 1 of the new list, with all of
                    // its pages enabled again.
                    case WizardPages.Detection:
                        SetupWizardPageOrder();
                        break;
                }
            }
            //Move forward until we reach a page that is allowed in this type of install
            currentWizardIndex++;
            // Skips disabled pages. Example: in the full order with NewQuick and SQL Express,
            // leaving IntallationMode at index 1 skips DatabaseParams (2) and
            // ExistingInstallationSummary (3) and stops at LicenseAgreement (4).
            while (currentWizardIndex < wizardPageOrder.Count)
            {
                WizardPages desiredPage = wizardPageOrder[currentWizardIndex];
                if (wizardPageEnabled[desiredPage])
                    break;
                currentWizardIndex++;                
            }

            // Reached when no enabled page follows, such as a forward move from the last page; the
            // index is left past the end.
            if (currentWizardIndex >= wizardPageOrder.Count)
                throw new Exception("Wizard page out of range");
             
            //now display the next enabled step
            await DisplayWizardStep();
        }

        /// <summary>
        /// Called by MoveBackwards()
        /// </summary>
        public override async Task OnMoveBackwards()
        {
            LogManager.SymeVio.WriteInfo("OnMoveBackwards: {0}", currentWizardIndex);
            try
            {
                // Mirrors the forward search, but no flags are recomputed, so pages hidden by an
                // earlier forward move stay hidden going back.
                currentWizardIndex--;

                //Move backwards until we reach a page that is allowed in this type of install
                while (currentWizardIndex >= 0)
                {
                    WizardPages desiredPage = wizardPageOrder[currentWizardIndex];
                    if (wizardPageEnabled[desiredPage])
                        break;
                    currentWizardIndex--;
                }

                // Going back from the first enabled page ends below 0 and fails; DisplayWizardStep
                // disables Back on index 0 to prevent this in normal use.
                if (currentWizardIndex < 0)
                    throw new Exception("Wizard page out of range");

                //now display the previous enabled step
                await DisplayWizardStep();
            }
            catch(Exception ex)
            {
                LogManager.SymeVio.WriteInfo("OnMoveBackwards Exception: {0}\n{1}", ex.Message, ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// Records the failure on the shared state so the error page and a later cancel can read
        /// it, then shows the error page.
        /// </summary>
        public override void OnWizardFailure(Exception FailureException)
        {
            LogManager.SymeVio.WriteInfo("OnWizardFailure");
            try
            {
                // Present the error page

                wizardState.InstallationException = FailureException;
                DisplayErrorPage();
            }
            catch (System.Exception ex)
            {
                LogManager.SymeVio.WriteInfo("OnWizardFailure Exception: {0}\n{1}", ex.Message, ex.StackTrace);
                // If showing the error page itself fails, the error is reported through the
                // notification view instead.
                wizardContainer.NotificationView.ShowError(ex);
            }
        }

        /// <summary>
        /// Called by CancelWizard.  Will close the current active view.
        /// </summary>
        public override async Task OnWizardRequestCancel()
        {
            LogManager.SymeVio.WriteInfo("OnWizardRequestCancel");
            try
            {
                // Defaults to FinishWithError so that an index of -1 (before the first page, or
                // after DisplayErrorPage reset it) takes the closing branch below.
                WizardPages previousWizardPage = WizardPages.FinishWithError;
                if (currentWizardIndex >= 0 && currentWizardIndex < wizardPageOrder.Count)
                    previousWizardPage = wizardPageOrder[currentWizardIndex];


                // On the Finish page, cancel acts as Close; the user is asked about rebooting only
                // when the state model says a restart is required after completion or with resume.
                if (previousWizardPage == WizardPages.Finish)
                {
                    bool restart = false;
                    if (wizardState.RestartRequired == RestartMode.RestartAfterComplete || wizardState.RestartRequired == RestartMode.RestartWithResume)
                    {
                        if (wizardContainer.NotificationView.UserPrompt("Reboot now?", "Reboot Required", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            restart = true;
                        }
                    }
                    LogManager.SymeVio.WriteInfo("Finish page - notify close");
                    // A normal finish closes with exit code 0, passing whether the user chose to
                    // reboot.
                    NotifyRequestClose(restart, 0);
                }
                else if (previousWizardPage == WizardPages.FinishWithError)
                {
                    //close bundle here
                    LogManager.SymeVio.WriteInfo("Error page - notify close");
                    // A cancel ends with ERROR_INSTALL_USEREXIT (1602).
                    if (wizardState.InstallationException != null)
                        NotifyRequestClose(false, wizardState.InstallationException.HResult);
                    else
                        NotifyRequestClose(false, wizardState.WizardWasCanceled ? 1602 : 0);
                }
                else
                {
                    // Cancel on any ordinary page: the current presenter gets a chance to cancel
                    // its own work first, then the error page is shown and the index is reset to
                    // -1, so a second cancel closes the bundle through the branch above.
                    LogManager.SymeVio.WriteInfo("{0} - display error page", previousWizardPage);
                    //show the cancel page
                    await currentPresenter.Cancel();
                    DisplayErrorPage();
                }
            }

            catch (Exception ex)
            {
                LogManager.SymeVio.WriteException(ex);
                wizardContainer.NotificationView.ShowError(ex);
            }



        }

        /// <summary>
        /// Called by MoveBackwards and MoveForward
        /// </summary>
        private async Task DisplayWizardStep()
        {
            // Shared by forward and backward moves; the index must already point at an enabled
            // page in wizardPageOrder.
            LogManager.SymeVio.WriteInfo("DisplayWizardStep: {0}", currentWizardIndex);
            WizardPages wizardPage = wizardPageOrder[currentWizardIndex];

            LogManager.SymeVio.WriteInfo("DisplayWizardStep: {0}", wizardPage);

            #region Navigation
            //set navigation button behavior
            if (currentWizardIndex == 0)
            {
                // Back is unavailable on the first page in the order, since a backward move from
                // there has no page to reach.
                wizardContainer.BackEnabled = false;
                wizardContainer.NextEnabled = true;
                wizardContainer.CancelIsClose = false;
            }
            else
            {
                wizardContainer.BackEnabled = true;
                wizardContainer.NextEnabled = true;
                wizardContainer.CancelIsClose = false;
            }

            // Finish pages override the defaults above: only the cancel button remains, now acting
            // as Close.
            if (wizardPage == WizardPages.Finish || wizardPage == WizardPages.FinishWithError)
            {
                wizardContainer.CancelIsClose = true;
                wizardContainer.BackEnabled = false;
                wizardContainer.NextEnabled = false;
            }
            #endregion

            //set the appropraite next button label
            if (wizardPage == WizardPages.ReadyToInstall)
            {
                // The ReadyToInstall page labels Next as Remove in Remove mode and as Install
                // otherwise; every other page uses the plain Next label.
                if (wizardState.InstallationMode == InstallationModeEnum.Remove)
                    wizardContainer.NextButtonType = NextButtonLabels.Remove;
                else
                    wizardContainer.NextButtonType = NextButtonLabels.Install;
                
            }
            
            else
                wizardContainer.NextButtonType = NextButtonLabels.Next;

            //disable navigation during certain steps
            if (wizardPage == WizardPages.Execute || wizardPage == WizardPages.Layout)
            {
                // Execute and Layout run work that must not be interrupted by page navigation, so
                // both buttons are turned off.
                wizardContainer.NextEnabled = false;
                wizardContainer.BackEnabled = false;
            }

            // The generator shows the view for this page and returns its presenter, which Load and
            // a later cancel act on.
            currentPresenter = WizardPageGenerator.Instance.DisplayWizardPage(wizardPage);

            //load the page controller to refresh content
            try
            {
                // The busy message covers the presenter's load and is hidden in finally, so it
                // goes away even when Load throws.
                wizardContainer.NotificationView.ShowBusyMessage("");
                await currentPresenter.Load();
            }
            finally
            {
                wizardContainer.NotificationView.HideBusyMessage();
            }

            //move windows auto progression into controller, so we can keep track of pages where possible
            if(wizardState.Quiet)
            {
                // In quiet mode the wizard closes itself with exit code 0 on Finish or Layout and
                // advances past every other enabled page, including data-entry pages, using
                // whatever values the state already holds.
                if (wizardPage == WizardPages.Finish || wizardPage == WizardPages.Layout)
                { 
                    NotifyRequestClose(false, 0);
                }
                else
                {
                    LogManager.SymeVio.WriteInfo("Quiet mode - auto advancing wizard");
                    MoveForward();
                }
            }
            else if (wizardPage == WizardPages.Detection || wizardPage == WizardPages.Execute)
            {
                // Detection and Execute never wait for the user; once their load finishes the
                // wizard moves on by itself.
                MoveForward();
            }
            else if (wizardPage == WizardPages.Layout)
            {
                // With a full display, a layout still closes as soon as its page has loaded.
                NotifyRequestClose(false, 0);
            }

        }

        /// <summary>
        /// Sets up the wizard to display the error page
        /// </summary>
        private async void DisplayErrorPage()
        {
            // Leaves Cancel as the only control, acting as Close. The method is async void, so
            // callers continue before the page has finished loading.
            wizardContainer.BackEnabled = false;
            wizardContainer.NextEnabled = false;
            wizardContainer.CancelIsClose = true;

            // The error page is not part of wizardPageOrder; it is shown directly through the
            // generator.
            currentPresenter = WizardPageGenerator.Instance.DisplayWizardPage(WizardPages.FinishWithError);
            // An index of -1 marks that the wizard is off its page list, which
            // OnWizardRequestCancel reads as being on the error page.
            currentWizardIndex = -1;

            //load the page controller to refresh content
            try
            {
                wizardContainer.NotificationView.ShowBusyMessage("");
                await currentPresenter.Load();
            }
            finally
            {
                wizardContainer.NotificationView.HideBusyMessage();
            }
        }

        /// <summary>
        /// Populates the domain information, machine information and default usernames before the wizard loads
        /// </summary>
        private void SetupDefaultUsers()
        {
            // The machine name is the fallback prefix for the default accounts when the computer
            // is not in a domain or the directory lookup fails.
            string netbiosDomainName = Environment.MachineName;

            LogManager.SymeVio.WriteInfo("Computer name={0}", netbiosDomainName);

            try
            {
                LogManager.SymeVio.WriteInfo("Checking domain");

                // Domain.GetComputerDomain throws when the computer is not joined to a domain,
                // which sends control to the catch below and keeps the machine name.
                Domain.GetComputerDomain();

                //we can join domains so dns domain would work here
                String domainName = Domain.GetComputerDomain().Name;

                LogManager.SymeVio.WriteInfo("In domain {0}, getting netbios name...", domainName);

                // in most cases this query should be returning a cross reference entry for the domain with 
                // the netbios name when specified.  if not, it will fall back to the machine name returned above.           
                DirectoryEntry RootDSE = new DirectoryEntry(string.Format("LDAP://{0}/RootDSE", domainName));
                // Reads the configuration naming context from the domain's RootDSE, so the
                // Partitions container can be searched for the domain's cross-reference entry.
                string configurationNamingContext = RootDSE.Properties["configurationNamingContext"][0].ToString();
                DirectoryEntry e = new DirectoryEntry("LDAP://cn=Partitions," + configurationNamingContext);
                DirectorySearcher searcher = new DirectorySearcher(e);
                searcher.SearchScope = System.DirectoryServices.SearchScope.OneLevel;
                searcher.PropertiesToLoad.Add("netbiosname");
                // Matches a crossRef object whose dnsRoot equals the DNS domain name and which has
                // a netBIOSName; the search is one level under Partitions.
                searcher.Filter = String.Format("(&(objectcategory=Crossref)(dnsRoot={0})(netBIOSName=*))", domainName);
                SearchResult result = searcher.FindOne();

                // With no matching entry the machine name stays as the prefix.
                if (result != null)
                {
                    netbiosDomainName = result.Properties["netbiosname"][0].ToString();
                    LogManager.SymeVio.WriteInfo("netbios domain name={0}", netbiosDomainName);
                }
            }
            catch (Exception er)
            {
                // Any lookup failure is only logged; the accounts are still set below with
                // whichever prefix was found.
                LogManager.SymeVio.WriteInfo("Exception: {0}", er.Message);
            }
            
            // Example: with NetBIOS name EXAMPLE the defaults are EXAMPLE\RemoteControlConsole for
            // both the web console and PIM, and EXAMPLE\RemoteControlGateway for the gateway.
            wizardState.WebConsoleUserAccount = String.Format(@"{0}\RemoteControlConsole", netbiosDomainName);
            wizardState.GatewayUserAccount = String.Format(@"{0}\RemoteControlGateway", netbiosDomainName);
            wizardState.PIMUserAccount = String.Format(@"{0}\RemoteControlConsole", netbiosDomainName);
        }

        private void SetupPackages()
        {

            // Indexes each bundle package by its Id; a repeated Id overwrites the earlier entry
            // instead of throwing.
            foreach (WixPackageProperties property in bootstrapperApp.PackageProperties)
            {
                wizardState.PackagesInfo[property.Id] = new PackageInfo(property.Id, property.DisplayName, property.Version);
            }
             
        }

        private void SetupDefaultFQDN()
        {
            // The detected machine FQDN is kept apart from the preferred FQDN, which starts empty.
            wizardState.MachineFQDN = HelperUtils.GetMachineFQDN();

            wizardState.PreferredFQDN = "";

        }

        /// <summary>
        /// Sets up the wizard to use a certain subset of wizard pages
        /// </summary>
        private void SetupWizardPageOrder()
        {
            // Logs every input that chooses the order, since a Downgrade or Repair ends the
            // install from here.
            LogManager.SymeVio.WriteInfo("SetupWizardPageOrder: InstallationMode={0} RelatedBundleOperation={1} Command.Resume={2}",
                wizardState.InstallationMode, wizardState.RelatedBundleOperation, wizardState.Bootstrapper.Command.Resume);
            LogManager.SymeVio.WriteInfo("SetupWizardPageOrder: HasResumeStatePersisted={0} RestartedAfterNetfxForBootstrapper={1}",
                wizardState.HasResumeStatePersisted, wizardState.RestartedAfterNetfxForBootstrapper);
            
            // Remove needs no data entry: detect, confirm, run and finish.
            if (wizardState.InstallationMode == InstallationModeEnum.Remove)
            {
                wizardPageOrder = new List<WizardPages> { WizardPages.Detection, WizardPages.ReadyToInstall,
                    WizardPages.Execute, WizardPages.Finish};
            }
            else if(wizardState.InstallationMode == InstallationModeEnum.Layout)
            {
                LogManager.SymeVio.WriteInfo("SetupWizardPageOrder: Layout");
                wizardPageOrder = new List<WizardPages> { 
                    //Admin layout
                    WizardPages.Layout  
                    
                };
            }
            else if (wizardState.InstallationMode == InstallationModeEnum.Modify)
            {
                LogManager.SymeVio.WriteInfo("SetupWizardPageOrder: Modify");
                // Modify skips the installation-mode and database pages and goes straight to the
                // summary, whose exit handler hides what is not needed.
                wizardPageOrder = new List<WizardPages> { WizardPages.Detection, 
                    WizardPages.ExistingInstallationSummary, WizardPages.LicenseAgreement, WizardPages.PreferredFQDNEntry, 
                    WizardPages.PortSelectionEntry, WizardPages.CertificateSelection,WizardPages.OnDemandApplicationConfiguration, 
                    WizardPages.PIMUserEntry, WizardPages.WebConsoleUserEntry, WizardPages.GatewayUserEntry, WizardPages.GatewayLicenseEntry,
                    WizardPages.ReadyToInstall, WizardPages.Execute, WizardPages.Finish};
            }
            else
            {
                LogManager.SymeVio.WriteInfo("SetupWizardPageOrder: Upgrade");

                // All remaining modes (new, existing, upgrade and any others) pick their order
                // from the related-bundle operation found by detection.
                if (wizardState.RelatedBundleOperation == RelatedOperation.MajorUpgrade)
                {
                    wizardPageOrder = new List<WizardPages> { WizardPages.Detection, 
                    WizardPages.ExistingInstallationSummary, WizardPages.LicenseAgreement, WizardPages.PreferredFQDNEntry, 
                    WizardPages.PortSelectionEntry, WizardPages.CertificateSelection,WizardPages.OnDemandApplicationConfiguration,
                    WizardPages.PIMUserEntry, WizardPages.WebConsoleUserEntry, WizardPages.GatewayUserEntry, WizardPages.GatewayLicenseEntry, 
                    WizardPages.ReadyToInstall, WizardPages.Execute, WizardPages.Finish};
                }
                else if (wizardState.RelatedBundleOperation == RelatedOperation.Downgrade)
                {
                    // A newer installed version stops the install with FailInstallException.
                    throw new FailInstallException(new Exception("A newer version is already installed."));
                }
                else if (wizardState.RelatedBundleOperation == RelatedOperation.Repair)
                {
                    throw new FailInstallException(new Exception("Installation Repair not supported for the Server Products installer.  Please repair the invidual compoents."));
                }
                else if (wizardState.Bootstrapper.Command.Resume == ResumeType.Reboot && !wizardState.RestartedAfterNetfxForBootstrapper && wizardState.HasResumeStatePersisted)
                {
                    // Resuming after a reboot with persisted state, and not just after the
                    // framework restart, goes straight back to ready-to-install and execution.
                    wizardPageOrder = new List<WizardPages> { WizardPages.Detection, 
                         WizardPages.ReadyToInstall, WizardPages.Execute, WizardPages.Finish};  
                }
                else
                {              
                    // The full order; the installation-mode and summary pages then hide what does
                    // not apply through their exit handlers in OnMoveForward.
                    wizardPageOrder = new List<WizardPages> { WizardPages.Detection, WizardPages.IntallationMode, 
                        WizardPages.DatabaseParams,WizardPages.ExistingInstallationSummary, 
                        WizardPages.LicenseAgreement, 
                        WizardPages.PreferredFQDNEntry, WizardPages.PortSelectionEntry, WizardPages.CertificateSelection, WizardPages.OnDemandApplicationConfiguration,
                        WizardPages.PIMUserEntry, WizardPages.WebConsoleUserEntry,  WizardPages.GatewayUserEntry,
                        WizardPages.GatewayLicenseEntry, WizardPages.ReadyToInstall, WizardPages.Execute, WizardPages.Finish};
                }
            }

            //if the list of pages has changed, we want to keep the page index, but add or remove some pages
            wizardPageEnabled.Clear();
            // Re-enables every page of the new order and drops flags for pages no longer in it, so
            // the indexer reads in navigation always find a key.
            for (int i = 0; i < wizardPageOrder.Count; i++)
            {

                wizardPageEnabled[wizardPageOrder[i]] = true;
            }

        }

    }
    
}
