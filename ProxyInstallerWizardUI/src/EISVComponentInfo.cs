using ProxyDbHelper;

namespace ProxyInstallerWizardUI
{
    /// <summary>
    /// The strings start as "" rather than null. DbComponent stays null until it is assigned.
    /// </summary>
    public class EISVComponentInfo
    {
        public EISVComponentInfo()
        {
            this.DbComponent = null;
            this.LocallyInstalledVersion = "";
            this.PackageVersion = "";
            this.SqlServerInstance = "";
            this.SqlServerDatabase = "";
            this.ProgramDir = "";
        }

        // Type of service (represented by a component in the database) that we are configuring.
        public PrxComponent DbComponent { get; set; }

        public string LocallyInstalledVersion { get; set; }

        public string PackageVersion { get; set; }

        public string SqlServerInstance { get; set; }
        public string SqlServerDatabase { get; set; }

        // The directory on disk where we are installing the service we are installing
        public string ProgramDir { get; set; }
    }
}
