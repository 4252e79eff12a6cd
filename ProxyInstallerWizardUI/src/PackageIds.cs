/*
 * Package id strings for the bootstrapper bundle, passed where IGWSystemInstallationModel takes a
 * PackageId or string key.
 */
namespace ProxyInstallerWizardUI
{
    /// <summary>
    /// Const values are copied into every assembly that uses them at build time, so changing one
    /// needs those assemblies rebuilt.
    /// </summary>
    public static class PackageIds
    {
        public const string WC = "proxywcinstaller";
        public const string GWS = "proxygwsinstaller";
        public const string PIM = "proxypiminstaller";
        public const string SQLExpress = "sqlexpress";
        public const string DBInstaller = "proxydbinstaller";
        public const string WCOSFeatures = "proxywcosfeatures";
        public const string BundleSettings = "proxybundlesettings";
        public const string SQLSMO = "sqlsmo";
        public const string SQLCLR = "sqlclr";
        public const string SQLNative = "sqlnative";
        public const string SQLODBC = "sqlodbc";
        /// <summary>
        /// Unlike the other ids, this value is mixed case, and ordinary string comparison is
        /// case-sensitive.
        /// </summary>
        public const string NetForBootstrapper = "NetfxForBootstrapper";
    }
}
