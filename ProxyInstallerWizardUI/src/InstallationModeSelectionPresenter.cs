using System;
using System.Text;
using System.Threading.Tasks;

using BrandInfoManaged;

namespace ProxyInstallerWizardUI
{
    /// <summary>
    /// Chooses the installation mode from OS compatibility and from versions already installed. It
    /// also records whether a SQL Express instance already exists.
    /// </summary>
    public class InstallationModeSelectionPresenter : WizardPagePresenter
    {
        private IGWSystemInstallationModel model;
        private IFeatureSelectionView view;
        private INotificationView notificationView;
        private Version VersionCurrent;       // this version
        private Version PIMInstalledVersion;  // version from detecting PIM install
        private Version WCInstalledVersion;   // version from detecting WC install
        private Version GWSInstalledVersion;  // version from detecting GW install

        public InstallationModeSelectionPresenter(IFeatureSelectionView View, INotificationView NotificationView, IGWSystemInstallationModel Model) : base()
        {
            PageName = "Installation Mode";
            PageDescription = "Select the type of installation to perform.";

            model = Model;
            view = View;
            notificationView = NotificationView;
        }

        public override async Task Load()
        {
            await Task.Factory.StartNew(() =>
            {
                String OSVersionDetected = "";

                // if we don't match OS versions, we can't do anything else--report failure right now
                if (!model.Bootstrapper.Engine.SkipFeatureWhenTesting(TestFeature.OSVersion) &&
                    !BundleUtils.OSIsCompatibleWithBundleInstaller(model, ref OSVersionDetected))
                {
                    // An incompatible OS limits the choice to NewAdvanced instead of failing here;
                    // Validate reports the OS error later.
                    model.InstallationMode = InstallationModeEnum.NewAdvanced;
                    view.RestrictSelectionToNewAdvanced = true;
                }

                else
                {   // if OS is compatible, capture previous installation details while we're at it...

                    // get previously installed versions from model: 0.0 if not installed
                    VersionCurrent = (Version.Parse(model.Bootstrapper.Engine.GetStringVariable("WixBundleVersion"))) ?? new Version(0, 0);
                    // These index lookups throw if the package id is missing from PackagesInfo. A
                    // null version becomes 0.0, so Major > 0 means installed.
                    PIMInstalledVersion = model.PackagesInfo["proxypiminstaller"].InstalledVersion ?? new Version(0, 0);
                    WCInstalledVersion = model.PackagesInfo["proxywcinstaller"].InstalledVersion ?? new Version(0, 0);
                    GWSInstalledVersion = model.PackagesInfo["proxygwsinstaller"].InstalledVersion ?? new Version(0, 0);

                    // use these for the automatic Exsting type, from any detected installation
                    String sqlInstanceAndDatabase = null;
                    String sqlDatabaseName = null;
                    bool bRestrictSelectionToNewAdvanced = false;

                    // Components are checked in the order PIM, Web Console, Gateway, and only the
                    // first one found decides: its database settings are used, or a newer version
                    // restricts the mode.
                    if (PIMInstalledVersion.Major > 0)
                    {   // if PIM is detected, we can allow an Upgrade type, because PIM component has detected install information
                        // Upgradable range is (VersionMin, VersionCurrent]; a version equal to
                        // VersionMin is excluded.
                        if (PIMInstalledVersion > model.VersionMin && PIMInstalledVersion <= VersionCurrent)
                        {
                            sqlInstanceAndDatabase = model.LocallyInstalledProxyPackages["proxypiminstaller"].sqlInstance;
                            sqlDatabaseName = model.LocallyInstalledProxyPackages["proxypiminstaller"].sqlDatabase;
                        }
                        else if (PIMInstalledVersion > VersionCurrent)
                        {
                            bRestrictSelectionToNewAdvanced = true;
                        }
                    }
                    else if (WCInstalledVersion.Major > 0)
                    {
                        if (WCInstalledVersion > model.VersionMin && WCInstalledVersion <= VersionCurrent)
                        {
                            sqlInstanceAndDatabase = model.LocallyInstalledProxyPackages["proxywcinstaller"].sqlInstance;
                            sqlDatabaseName = model.LocallyInstalledProxyPackages["proxywcinstaller"].sqlDatabase;
                        }
                        else if (WCInstalledVersion > VersionCurrent)
                        {
                            bRestrictSelectionToNewAdvanced = true;
                        }
                    }
                    else if (GWSInstalledVersion.Major > 0)
                    {
                        if (GWSInstalledVersion > model.VersionMin && GWSInstalledVersion <= VersionCurrent)
                        {
                            sqlInstanceAndDatabase = model.LocallyInstalledProxyPackages["proxygwsinstaller"].sqlInstance;
                            sqlDatabaseName = model.LocallyInstalledProxyPackages["proxygwsinstaller"].sqlDatabase;
                        }
                        else if (GWSInstalledVersion > VersionCurrent)
                        {
                            bRestrictSelectionToNewAdvanced = true;
                        }
                    }

                    // deal with newer version detection, no matter where
                    if (bRestrictSelectionToNewAdvanced)
                    {
                        model.InstallationMode = InstallationModeEnum.NewAdvanced;
                        view.RestrictSelectionToNewAdvanced = true;
                    }
                    else if (!String.IsNullOrEmpty(sqlInstanceAndDatabase) && !String.IsNullOrEmpty(sqlDatabaseName))
                    {
                        model.InstallationMode = InstallationModeEnum.Existing;
                        view.RestrictSelectionToExisting = true;

                        // use these for the automatic Exsting type, from any detected installation
                        model.SqlServerAndInstanceFromComponents = sqlInstanceAndDatabase;
                        model.SqlDatabaseNameFromComponents = sqlDatabaseName;
                    }
                }


                
                // the rest of the task just loads previous information for display, which makes no difference during silent install
                //

                view.InstallationMode = model.InstallationMode;

                view.InstallSqlExpress = model.InstallSqlExpress;


                // it's possible that, both we and the user request an install,
                // but either our detect logic or theirs detected an existing 
                // SQL express installation, in which case the user must deal by 
                // changing SQLInstance to non-express maunually.  Why?  Because
                // we can't upgrade sqlexpress -> sqlexpress (nothing to upgrade to).
                // 
                // the good news is that MSFT supports sqlexpress -> sql standard upgrade

                bool fSQLExpressAlreadyPresent = false;
                foreach (String name in model.LocalSQLInstanceNames)
                {
                    int i = name.IndexOf('\\');
                    if (i >= 0)
                    {
                        // Only the instance part after the backslash is compared,
                        // case-insensitively; names with no backslash are skipped.
                        if (name.Substring(i + 1).ToUpper() == "SQLEXPRESS")
                        {
                            fSQLExpressAlreadyPresent = true;
                            view.InstallSqlExpress = false;     // can't install sqlexpress twice
                        }
                    }
                }

                view.SQLExpressAlreadyPresent = fSQLExpressAlreadyPresent;

            });
        }

        public override async Task Validate()
        {
            await Task.Factory.StartNew(() =>
            {
                // Version checks are skipped for Layout, Remove and Unspecified, which install
                // nothing.
                if (view.InstallationMode != InstallationModeEnum.Unspecified &&
                    view.InstallationMode != InstallationModeEnum.Layout &&
                    view.InstallationMode != InstallationModeEnum.Remove)
                {
                    if (!model.Bootstrapper.Engine.SkipFeatureWhenTesting(TestFeature.OSVersion))
                    {
                        DetectOSVersion();
                    }

                    if (!model.Bootstrapper.Engine.SkipFeatureWhenTesting(TestFeature.PreviousVersions))
                    {
                        DetectPreviousVersions();
                    }
                }
            });
        }

        public override async Task SaveState()
        {
            await Task.Factory.StartNew(() =>
            {
                model.InstallSqlExpress = view.InstallSqlExpress;
                model.InstallationMode = view.InstallationMode;
            });
        }

        private void DetectOSVersion()
        {
            String OSVersionDetected = "";

            if (!BundleUtils.OSIsCompatibleWithBundleInstaller(model, ref OSVersionDetected))
            {
                throw new Exception(OSVersionDetected);
            }
        }

        private void DetectPreviousVersions()
        {
            // Too-old versions are collected into one combined message, but a newer version throws
            // at once and discards the collected text.
            bool fExceptionRequired = false;                        // set on any error; all errors will be combined
            StringBuilder sb = new StringBuilder();

            // PIM is not checked here, only the Web Console and Gateway.
            if (WCInstalledVersion.Major > 0)
            {
                if (WCInstalledVersion <= model.VersionMin)
                {
                    fExceptionRequired = true;
                    sb.AppendFormat("The currently installed version of " + Resource1.ProductName + " Web Console {0} cannot be upgraded. Please, uninstall it and perform a clean installation of version {1}.", 
                        BundleUtils.FormatVersionString(WCInstalledVersion), BundleUtils.FormatVersionString(VersionCurrent));
                }
                if (WCInstalledVersion > VersionCurrent)
                {   // if detected is greater than the bundle, user must use the uninstall button first
                    throw new Exception(String.Format("A newer version of " + Resource1.ProductName + " Web Console {0} detected. You need to uninstall it first before installing this version {1}.", 
                        BundleUtils.FormatVersionString(WCInstalledVersion), BundleUtils.FormatVersionString(VersionCurrent)));
                }
            }

            if (GWSInstalledVersion.Major > 0)
            {
                if (GWSInstalledVersion <= model.VersionMin)
                {
                    if (fExceptionRequired)
                    {
                        sb.AppendLine();
                    }
                    else
                    {
                        fExceptionRequired = true;
                    }
                    sb.AppendFormat("The currently installed version of " + Resource1.ProductName + " Gateway Server {0} cannot be upgraded. Please, uninstall it and perform a clean installation of version {1}.", 
                        BundleUtils.FormatVersionString(GWSInstalledVersion), BundleUtils.FormatVersionString(VersionCurrent));
                }
                if (GWSInstalledVersion > VersionCurrent)
                {
                    throw new Exception(String.Format("A newer version of " + Resource1.ProductName + " Gateway Server {0} detected. You need to uninstall it first before installing this version {1}.", 
                        BundleUtils.FormatVersionString(GWSInstalledVersion), BundleUtils.FormatVersionString(VersionCurrent)));
                }
            }

            if (fExceptionRequired)
            {
                throw new Exception(sb.ToString());
            }
        }

    }
}
