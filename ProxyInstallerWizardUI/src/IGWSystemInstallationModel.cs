/*
 * Full shared state of the installer wizard beyond the cancel flag: choices gathered by pages,
 * results reported by the bootstrapper, and restart and resume status, which presenters read and
 * write between pages.
 */
using System;
using System.Collections.Generic;
using Proxy.Interface;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using ProxyDbHelper;

namespace ProxyInstallerWizardUI
{
    public interface IGWSystemInstallationModel: IWizardModel
    {
        /// <summary>
        /// Choices from the mode, database and account pages; each service account has an IsSet
        /// flag next to its name and password.
        /// </summary>
        InstallationModeEnum InstallationMode { get; set; }
        bool InstallSqlExpress { get; set; }
        FarmDbInstallationModeEnum FarmDbInstallationMode { get; set; }
        SqlConnectionParameters Sql { get; set; }
        string WebConsoleUserAccount { get; set; }
        string WebConsoleUserPassword { get; set; }
        bool WebConsoleUserIsSet { get; set; }
        string GatewayUserAccount { get; set; }
        string GatewayUserPassword { get; set; }
        bool GatewayUserIsSet { get; set; }
        string PIMUserAccount { get; set; }
        string PIMUserPassword { get; set; }
        bool PIMUserIsSet { get; set; }
        /// <summary>
        /// License data: the keys as entered, plus the trial and agreement flags.
        /// </summary>
        List<string> GatewayLicenseKeys { get; set; }
        bool isTrialLicenseSelected { get; set; }
        bool licenseAgreementAccepted { get; set; }
        string MachineFQDN { get; set; } // FQDN of this machine
        string PreferredFQDN { get; set; } // Preferred FQDN provided by user for this Proxy farm
        string CertificateThumbprint { get; set; } // Thumbprint of gateway certificate chosen by user
        /// <summary>
        /// Port choices; WebSitePorts is a list, so it can hold several ports.
        /// </summary>
        ushort GatewaySSLProtocolPort { get; set; }
        List<ushort> WebSitePorts { get; set; }
        OnDemandApplicationAccessType OnDemandApplicationAccess { get; set; } // OnDemand application access policy
        string SecretCertThumbprint { get; set; } // Thumbprint of the secret certificate
        bool UCRTIsPresent { get; set; }
        
        void PreLoadDbData();
        /// <summary>
        /// Bootstrapper gives access to the engine, the command line and the events, and it has no
        /// setter.
        /// </summary>
        IBootstrapperWrapper Bootstrapper { get; }
        Dictionary<string, PackageInfo> PackagesInfo { get; set; }
        string GetBestPackageDescription(string PackageId);
        Dictionary<string, LocallyInstalledProxyPackageInfo> LocallyInstalledProxyPackages { get; set; }
        /// <summary>
        /// A related bundle as reported by the engine: the operation, product code and version.
        /// </summary>
        RelatedOperation RelatedBundleOperation { get; set; }
        string RelatedBundleProductCode { get; set; }
        Version RelatedBundleVersion { get; set; }
        bool Quiet { get; set; }

        /// <summary>
        /// PlannedState is passed by ref, so the implementation can change the state the package
        /// will be planned with.
        /// </summary>
        void ProcessPackagePlan(string PackageId, ref RequestState PlannedState);
        /// <summary>
        /// Schema version found in the database and per-component user decisions, expressed as
        /// UserRequestState.
        /// </summary>
        int DetectedDatabaseSchemaVersion { get; set; }
        UserRequestState UserRequestedLocalGWSInstall { get; set; }
        UserRequestState UserRequestedLocalWCInstall { get; set; }
        UserRequestState UserRequestedLocalPIMInstall { get; set; }
        RestartMode RestartRequired { get; set; }
        /// <summary>
        /// These two have getters only, so pages can read them but never set them.
        /// </summary>
        bool HasResumeStatePersisted { get; }
        bool RestartedAfterNetfxForBootstrapper { get; }
        /// <summary>
        /// SQL location as read from installed components, and the names of local SQL instances.
        /// </summary>
        string SqlServerAndInstanceFromComponents { get; set; }
        string SqlDatabaseNameFromComponents { get; set; }
        List<string> LocalSQLInstanceNames { get; set; }
        Version VersionMin { get; }
    }
}
