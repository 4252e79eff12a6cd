/*
 * Builds each installer wizard page or popup when asked. DisplayWizardPage maps a WizardPages
 * value to a private builder, which creates the page's view, wraps it in a presenter and hands the
 * view to the container with the presenter's PageName and PageDescription as heading text. Every
 * presenter gets the same model and notification view that were given to the constructor, so a
 * value entered on one page is seen by later pages through that shared model. Page presenters are
 * returned to the caller, while the popup path shows a picker form and returns nothing. Quiet mode
 * changes only the Detection page, which then gets no view and is not shown.
 */
using System;
using System.Windows.Forms;
using ProxyInstallerWizardUI.Presenters;
using Proxy.Log;

namespace ProxyInstallerWizardUI
{
    /// <summary>
    /// Holds no per-page state: each call builds a fresh view and presenter, so showing the same
    /// page twice gives two separate presenter instances over the one shared model.
    /// </summary>
    public class BootstrapperWizardPageGenerator : WizardPageGenerator
    {
        #region Fields

        /// <summary>
        /// Host that receives page views through ShowWizardPage and picker forms through ShowPopup.
        /// </summary>
        private IWizardView container;
        /// <summary>
        /// Single state object passed to every presenter; pages exchange data only through what
        /// they write into it, and DisplayDetectionPage also reads its Quiet flag here.
        /// </summary>
        private ProxyGWSBundleWizardStateModel model;
        /// <summary>
        /// Passed to every presenter, and also into the constructors of the license agreement,
        /// gateway license and port selection views.
        /// </summary>
        private INotificationView notificationView;

        #endregion

        /// <summary>
        /// Stores the three collaborators without checking them; a null container only throws once
        /// a builder calls ShowWizardPage or ShowPopup on it.
        /// </summary>
        public BootstrapperWizardPageGenerator(IWizardView ContainerView, ProxyGWSBundleWizardStateModel Model, INotificationView NotificationView)
        {
            this.container = ContainerView;
            this.model = Model;
            this.notificationView = NotificationView;
        }

        #region WizardPageGenerator Methods

        /// <summary>
        /// Two enum values can map to the same presenter type (Welcome and WelcomeUninstall both
        /// give a WelcomePresenter), so the presenter's type alone does not tell which page was
        /// requested.
        /// </summary>
        public override WizardPagePresenter DisplayWizardPage(WizardPages Page)
        {
            switch (Page)
            {
                case WizardPages.Welcome:
                    return DisplayWelcomePage();
                case WizardPages.WelcomeUninstall:
                    return DisplayWelcomeUninstallPage();
                case WizardPages.WebConsoleUserEntry:
                    return DisplayWebConsoleUserEntryPage();
                case WizardPages.ExistingInstallationSummary:
                    return DisplayExistingInstallationSummaryPage();
                case WizardPages.GatewayUserEntry:
                    return DisplayGatewayUserEntryPage();
                case WizardPages.SecretCertificateEntry:
                    return DisplaySecretCertificateEntryPage();
                case WizardPages.ServiceDatabaseAccessEntry:
                    return DisplayServiceDatabaseAccessEntryPage();
                case WizardPages.PIMUserEntry:
                    return DisplayPIMUserEntryPage();
                case WizardPages.FinishWithError:
                    return DisplayFinishWithErrorPage();
                case WizardPages.Finish:
                    return DisplayFinishPage();
                case WizardPages.IntallationMode:
                    return DisplayInstallationModePage();
                case WizardPages.Execute:
                    return DisplayExecutePage();
                case WizardPages.Detection:
                    return DisplayDetectionPage();
                case WizardPages.DatabaseParams:
                    return DisplayDatabaseParamsPage();
                case WizardPages.LicenseAgreement:
                    return DisplayLicenseAgreement();
                case WizardPages.GatewayLicenseEntry:
                    return DisplayGatewayLicenseEntryPage();
                case WizardPages.PortSelectionEntry:
                    return DisplayPortSelectionEntryPage();
                case WizardPages.ReadyToInstall:
                    return DisplayReadyToInstallPage();
                case WizardPages.PreferredFQDNEntry:
                    return DisplayPreferredFQDNEntryPage();
                case WizardPages.CertificateSelection:
                    return DisplayCertificateSelectionPage();
                case WizardPages.OnDemandApplicationConfiguration:
                    return DisplayOnDemandApplicationConfigurationPage();
                case WizardPages.Layout:
                    return DisplayLayoutPage();
                // Any WizardPages value without a case returns null and shows nothing, so a new
                // page needs a case here before it can be displayed.
                default:
                    return null;
            }
        }

        /// <summary>
        /// The presenter each popup builder returns is discarded here, and a PopupPages value
        /// without a case does nothing.
        /// </summary>
        public override void DisplayPopupPage(PopupPages Page)
        {
            switch (Page)
            {
                case PopupPages.SqlDatabasePicker:
                    DisplaySQLDatabasePickerPopup();
                    break;
                case PopupPages.SqlServerPicker:
                    DisplaySQLServerPickerPopup();
                    break;
            }
        }

        #endregion

        
        #region Private Methods - WizardPageGenerator Methods

        /// <summary>
        /// Pattern shared by every page builder below: the presenter is built before ShowWizardPage
        /// because the title and description come from it, and the container receives the same view
        /// instance the presenter was built around.
        /// </summary>
        private WelcomePresenter DisplayWelcomePage()
        {
            WelcomeWizardView view = new WelcomeWizardView();
            WelcomePresenter presenter = new WelcomePresenter(view, this.notificationView, this.model);
            this.container.ShowWizardPage(presenter.PageName, presenter.PageDescription, view);
            return presenter;
        }

        /// <summary>
        /// Pairs WelcomePresenter with an uninstall-specific view rather than using a separate
        /// presenter type.
        /// </summary>
        private WelcomePresenter DisplayWelcomeUninstallPage()
        {
            WelcomeUninstallWizardView view = new WelcomeUninstallWizardView();
            WelcomePresenter presenter = new WelcomePresenter(view, this.notificationView, this.model);
            this.container.ShowWizardPage(presenter.PageName, presenter.PageDescription, view);
            return presenter;
        }

        private DatabaseparamsPresenter DisplayDatabaseParamsPage()
        {
            DatabaseParamsWizardView view = new DatabaseParamsWizardView();
            DatabaseparamsPresenter presenter = new DatabaseparamsPresenter(view, this.notificationView, this.model);
            this.container.ShowWizardPage(presenter.PageName, presenter.PageDescription, view);
            return presenter;
        }

        /// <summary>
        /// The ready-to-install step is shown with InstallationSummaryView.
        /// </summary>
        private ReadyToInstallPresenter DisplayReadyToInstallPage()
        {
            InstallationSummaryView view = new InstallationSummaryView();
            ReadyToInstallPresenter presenter = new ReadyToInstallPresenter(view, this.notificationView, this.model);
            this.container.ShowWizardPage(presenter.PageName, presenter.PageDescription, view);
            return presenter;
        }

        /// <summary>
        /// ProgressView also serves the Detection and Layout pages; each call creates a new
        /// instance.
        /// </summary>
        private ExecutePresenter DisplayExecutePage()
        {
            ProgressView view = new ProgressView();
            ExecutePresenter presenter = new ExecutePresenter(view, this.notificationView, this.model);
            this.container.ShowWizardPage(presenter.PageName, presenter.PageDescription, view);
            return presenter;
        }

        private FinishPresenter DisplayFinishPage()
        {
            FinishView view = new FinishView();
            FinishPresenter presenter = new FinishPresenter(view, this.notificationView, this.model);
            this.container.ShowWizardPage(presenter.PageName, presenter.PageDescription, view);
            return presenter;
        }

        private FinishWithErrorsPresenter DisplayFinishWithErrorPage()
        {
            FinishWithErrorView view = new FinishWithErrorView();
            FinishWithErrorsPresenter presenter = new FinishWithErrorsPresenter(view, this.notificationView, this.model);
            this.container.ShowWizardPage(presenter.PageName, presenter.PageDescription, view);
            return presenter;
        }

        /// <summary>
        /// In quiet mode no view is created: the presenter is built with a null view and the
        /// container is never asked to show the page, but the presenter is still returned.
        /// DetectionPresenter therefore has to cope with a null view.
        /// </summary>
        private DetectionPresenter DisplayDetectionPage()
        {
            IProgressView view = null;
            if (!model.Quiet)
            {
                view = new ProgressView();
            }
            DetectionPresenter presenter = new DetectionPresenter(view, this.notificationView, this.model);
            // The Quiet flag is tested again instead of testing view for null, so both branches
            // rely on model.Quiet not changing while the presenter is being constructed.
            if (!model.Quiet)
            {
                this.container.ShowWizardPage(presenter.PageName, presenter.PageDescription, view);
            }

            return presenter;
        }

        private InstallationModeSelectionPresenter DisplayInstallationModePage()
        {
            InstallationModeSelectionView view = new InstallationModeSelectionView();
            InstallationModeSelectionPresenter presenter = new InstallationModeSelectionPresenter(view, this.notificationView, this.model);
            this.container.ShowWizardPage(presenter.PageName, presenter.PageDescription, view);
            return presenter;
        }

        private ExistingInstallationSummaryPresenter DisplayExistingInstallationSummaryPage()
        {
            ExistingInstallationSummaryView view = new ExistingInstallationSummaryView();
            ExistingInstallationSummaryPresenter presenter = new ExistingInstallationSummaryPresenter(view, this.notificationView, this.model);
            this.container.ShowWizardPage(presenter.PageName, presenter.PageDescription, view);
            return presenter;
        }

        private WebConsoleUserEntryPresenter DisplayWebConsoleUserEntryPage()
        {
            // WindowsUserEntryView is shared by the Web Console, Gateway and PIM user pages; only
            // the presenter type tells the three apart.
            WindowsUserEntryView view = new WindowsUserEntryView();
            WebConsoleUserEntryPresenter presenter = new WebConsoleUserEntryPresenter(view, this.notificationView, this.model);
            this.container.ShowWizardPage(presenter.PageName, presenter.PageDescription, view);
            return presenter;
        }

        private GatewayUserEntryPresenter DisplayGatewayUserEntryPage()
        {
            WindowsUserEntryView view = new WindowsUserEntryView();
            GatewayUserEntryPresenter presenter = new GatewayUserEntryPresenter(view, this.notificationView, this.model);
            this.container.ShowWizardPage(presenter.PageName, presenter.PageDescription, view);
            return presenter;
        }

        private SecretCertificatePresenter DisplaySecretCertificateEntryPage()
        {
            SecretCertificateEntryView view = new SecretCertificateEntryView();
            SecretCertificatePresenter presenter = new SecretCertificatePresenter(view, this.notificationView, this.model);
            this.container.ShowWizardPage(presenter.PageName, presenter.PageDescription, view);
            return presenter;
        }

        private ServiceDatabaseAccessPresenter DisplayServiceDatabaseAccessEntryPage()
        {
            ServiceDatabaseAccessView view = new ServiceDatabaseAccessView();
            ServiceDatabaseAccessPresenter presenter = new ServiceDatabaseAccessPresenter(view, this.notificationView, this.model);
            this.container.ShowWizardPage(presenter.PageName, presenter.PageDescription, view);
            return presenter;
        }

        private PIMUserEntryPresenter DisplayPIMUserEntryPage()
        {
            WindowsUserEntryView view = new WindowsUserEntryView();
            PIMUserEntryPresenter presenter = new PIMUserEntryPresenter(view, this.notificationView, this.model);
            this.container.ShowWizardPage(presenter.PageName, presenter.PageDescription, view);
            return presenter;
        }

        private PreferredFQDNPresenter DisplayPreferredFQDNEntryPage()
        {
            PreferredFQDNEntryView view = new PreferredFQDNEntryView();
            PreferredFQDNPresenter presenter = new PreferredFQDNPresenter(view, this.notificationView, this.model);
            this.container.ShowWizardPage(presenter.PageName, presenter.PageDescription, view);
            return presenter;
        }

        private CertificateSelectionPresenter DisplayCertificateSelectionPage()
        {
            CertificateSelectionView view = new CertificateSelectionView();
            CertificateSelectionPresenter presenter = new CertificateSelectionPresenter(view, this.notificationView, this.model);
            this.container.ShowWizardPage(presenter.PageName, presenter.PageDescription, view);
            return presenter;
        }

        private LicenseAgreementPresenter DisplayLicenseAgreement()
        {
            // This view, like the gateway license and port selection views, receives the
            // notification view directly as well as through its presenter.
            LicenseAgreementView view = new LicenseAgreementView(notificationView);
            LicenseAgreementPresenter presenter = new LicenseAgreementPresenter(view, this.notificationView, this.model);
            this.container.ShowWizardPage(presenter.PageName, presenter.PageDescription, view);
            return presenter;
        }

        private GatewayLicenseEntryPresenter DisplayGatewayLicenseEntryPage()
        {
            GatewayLicenseEntryView view = new GatewayLicenseEntryView(notificationView);
            GatewayLicenseEntryPresenter presenter = new GatewayLicenseEntryPresenter(view, this.notificationView, this.model);
            this.container.ShowWizardPage(presenter.PageName, presenter.PageDescription, view);
            return presenter;
        }

        private PortSelectionEntryPresenter DisplayPortSelectionEntryPage()
        {
            PortSelectionEntryView view = new PortSelectionEntryView(notificationView);
            PortSelectionEntryPresenter presenter = new PortSelectionEntryPresenter(view, this.notificationView, this.model);
            this.container.ShowWizardPage(presenter.PageName, presenter.PageDescription, view);
            return presenter;
        }

        private OnDemandApplicationConfigurationPresenter DisplayOnDemandApplicationConfigurationPage()
        {
            OnDemandApplicationConfigurationView view = new OnDemandApplicationConfigurationView();
            OnDemandApplicationConfigurationPresenter presenter = new OnDemandApplicationConfigurationPresenter(view, this.notificationView, this.model);
            this.container.ShowWizardPage(presenter.PageName, presenter.PageDescription, view);
            return presenter;
        }

        private LayoutPresenter DisplayLayoutPage()
        {
            // Layout reuses ProgressView, as Execute does.
            ProgressView view = new ProgressView();
            LayoutPresenter presenter = new LayoutPresenter(view, this.notificationView, this.model);
            this.container.ShowWizardPage(presenter.PageName, presenter.PageDescription, view);
            return presenter;
        }

        #endregion

        
        #region Private Methods - PopupGenerator Methods

        /// <summary>
        /// The form title is taken from the presenter's PageName. RequestClose is wired before
        /// ShowPopup, so the handler is in place for as long as the form is shown; the lambda
        /// captures popupView, which ties the handler to this one form.
        /// </summary>
        private SQLServerPickerPresenter DisplaySQLServerPickerPopup()
        {
            PickerView popupView = new PickerView();
            SQLServerPickerPresenter presenter = new SQLServerPickerPresenter(popupView, this.notificationView, this.model);
            popupView.Text = presenter.PageName;
            presenter.RequestClose += (object sender, EventArgs e) => { popupView.Close(); };
            this.container.ShowPopup(popupView);
            return presenter;
        }

        /// <summary>
        /// Built the same way as the server picker; only the presenter type differs.
        /// </summary>
        private SQLDatabasePickerPresenter DisplaySQLDatabasePickerPopup()
        {
            PickerView popupView = new PickerView();
            SQLDatabasePickerPresenter presenter = new SQLDatabasePickerPresenter(popupView, this.notificationView, this.model);
            popupView.Text = presenter.PageName;
            presenter.RequestClose += (object sender, EventArgs e) => { popupView.Close(); };
            this.container.ShowPopup(popupView);
            return presenter;
        }

        #endregion
    }
}
