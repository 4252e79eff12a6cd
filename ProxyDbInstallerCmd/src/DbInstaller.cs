/*
 * Wraps a DatabaseInstaller so the command line can install, upgrade or remove a database. The
 * constructor checks that SMO is present, validates the database name and stores the connection
 * settings. It then turns the requested mode into an installer mode, probing the database when the
 * choice is left open. Only after that does it build the installer and route its progress text to
 * the console. Run sets the certificate thumbprint parameter from the bundle properties and starts
 * the work.
 */
using System;
using Proxy.Log;
using System.Collections.Generic;
using ProxyDbHelper;
using ProxyHelperManaged;

namespace ProxyDbInstallerCmd
{
    class DbInstaller
    {
        public enum InstallerMode
        {
            Install,
            Upgrade,
            InstallOrUpgrade,   // will perform an install or an upgrade automatically
            Remove
        }

        /// <summary>
        /// Installer mode actually used; set by the switch in the constructor or by
        /// DetermineInstallOrUprade.
        /// </summary>
        private DatabaseInstaller.Mode mode;
        
        /// <summary>
        /// Decoded bundle context, or null when none was given; Run reads the thumbprint from it.
        /// </summary>
        private Dictionary<string, string> bundleProperties;

        private string sqlServerAndInstance;
        private string sqlDatabaseName;
        private string sqlUsername;
        private string sqlPassword;
        private SqlAuthenticationType sqlAuthType;
        private DatabaseInstaller dbInstaller;

        public DbInstaller(InstallerMode InstallMode, Dictionary<string, string> BundleProperties, string SqlServerAndInstance, string SqlDatabaseName, string SqlAuthentication,  string SqlUsername, string SqlPassword)
        {
            this.bundleProperties = BundleProperties;

            // An empty result from the check is taken to mean SMO is absent, and construction
            // stops before any connection is tried.
            if (Util.VerifyValidSqlSMO() == "")
            {
                throw new Exception("SQL Server Management Objects must be installed before running this utility.");
            }

            Util.ValidateDatabaseName(SqlDatabaseName, true);
            this.sqlServerAndInstance = SqlServerAndInstance;
            this.sqlDatabaseName = SqlDatabaseName;
            // Windows authentication is the default; only the exact string "1" (from /sqlauth or
            // the bundle) selects SQL authentication, so "0", "" or anything else stays Windows.
            this.sqlAuthType = SqlAuthenticationType.Windows;
            this.sqlUsername = SqlUsername;
            this.sqlPassword = SqlPassword;
            if (SqlAuthentication == "1")
            {
                this.sqlAuthType = SqlAuthenticationType.Sql;
            }
            switch (InstallMode)
            {
            case InstallerMode.Install:
                this.mode = DatabaseInstaller.Mode.Install;
                break;
            case InstallerMode.Upgrade:
                this.mode = DatabaseInstaller.Mode.Upgrade;
                break;
            case InstallerMode.Remove:
                this.mode = DatabaseInstaller.Mode.Remove;
                break;
            // DetermineInstallOrUprade reads the server, database, auth and credential fields, so
            // it must run after they are assigned above.
            case InstallerMode.InstallOrUpgrade:
                DetermineInstallOrUprade();
                break;
            }
            dbInstaller = new DatabaseInstaller(this.mode, this.sqlServerAndInstance, this.sqlDatabaseName, this.sqlAuthType, SqlUsername, SqlPassword);
            dbInstaller.ProgressMessage += new EventHandler<string>(DbInstaller_ProgressMessage);
        }

        /// <summary>
        /// Writes a newline before each message rather than after, so the line left open by the
        /// caller's "Performing ..." text is closed first.
        /// </summary>
        private void DbInstaller_ProgressMessage(object sender, string e)
        {
            Console.WriteLine();
            Console.Write("{0}", e);
        }

        public void Run()
        {
            // The parameter is set to empty first so it is defined even when no bundle context or
            // thumbprint property was supplied.
            dbInstaller.SetParameter("__SECRETCERTTHUMBPRINT", "");
            if (bundleProperties != null)
            {
                if (bundleProperties.ContainsKey("PROXY_SECRETCERTTHUMBPRINT"))
                {
                    dbInstaller.SetParameter("__SECRETCERTTHUMBPRINT", bundleProperties["PROXY_SECRETCERTTHUMBPRINT"]);
                }
            }
            dbInstaller.Run();
        }

        /// <summary>
        /// An empty database gets a fresh install; any other result from the probe means an
        /// upgrade, so a non-empty database without a valid schema is still sent down the upgrade
        /// path.
        /// </summary>
        void DetermineInstallOrUprade()
        {
            if (Util.ValidateEmptyDatabaseNoSMO(sqlServerAndInstance, sqlDatabaseName, sqlAuthType, sqlUsername, sqlPassword) == true)
            {
                this.mode = DatabaseInstaller.Mode.Install;
                LogManager.SymeVio.WriteInfo("Will perform new database install.");
            }
            else
            {
                this.mode = DatabaseInstaller.Mode.Upgrade;
                LogManager.SymeVio.WriteInfo("Will perform database upgrade.");
            }
        }
    }
}
