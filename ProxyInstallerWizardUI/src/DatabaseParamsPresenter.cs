/*
 * Drives the wizard page where the SQL server, database name and credentials are entered, moving
 * values between the installation model and the view. Load fills in a server when the model has
 * none, using the first one discovered, and then shows component-supplied names in preference to
 * the model's own values. SaveState copies the view back into the model and then calls
 * PreLoadDbData. Validate rejects blank entries and then, depending on FarmDbInstallationMode,
 * checks either that the database is valid and empty or that it already holds a farm schema. The
 * browse handlers open picker popups and then read the chosen value back from the model.
 */
using System;
using ProxyDbHelper;
using Proxy.Log;
using BrandInfoManaged;

using System.Threading.Tasks;

namespace ProxyInstallerWizardUI
{
    public class DatabaseparamsPresenter : WizardPagePresenter
    {
        private IGWSystemInstallationModel model;
        private IDatabaseParamsView view;
        private INotificationView notificationView;
        /// <summary>
        /// The browse handlers are attached once here, so each browse request raised by the view
        /// runs the matching popup handler on this presenter.
        /// </summary>
        public DatabaseparamsPresenter(IDatabaseParamsView View, INotificationView NotificationView, IGWSystemInstallationModel Model)
        {
            this.PageName = "Database Information";
            this.PageDescription = "Enter database information";
            this.model = Model;
            this.view = View;
            this.notificationView = NotificationView;

            view.RequestDatabaseServerBrowse += View_RequestDatabaseServerBrowse;
            view.RequestDatabaseBrowse += View_RequestDatabaseBrowse;
        }

        public override async Task Load()
        {
            await Task.Factory.StartNew(() =>
                {
                    LogManager.SymeVio.WriteError("DatabasePresenter.Load: SqlServerAndInstance={0}", this.model.Sql.SqlServerAndInstance);

                    // Discovery runs only when the model's server is exactly ""; a null value does
                    // not match and skips it. For example, if discovery returns "A" and "B", the
                    // model gets "A"; if none are found, it stays "".
                    if (this.model.Sql.SqlServerAndInstance == "")
                    {
                        System.Collections.Generic.List<string> servers = Util.FindAvailableSQLServers(true);

                        LogManager.SymeVio.WriteError("DatabasePresenter.Load: Found {0} SQL servers", servers.Count);
                        if (servers.Count > 0)
                        {
                            this.model.Sql.SqlServerAndInstance = servers[0];
                        }
                    }

                    // SQL Tab - defined by client but user can change
                    this.view.SQLDatabase = (string.IsNullOrEmpty(this.model.SqlDatabaseNameFromComponents))
                                       ? this.model.Sql.SqlDatabaseName
                                       : this.model.SqlDatabaseNameFromComponents;

                    // A non-empty component-supplied server wins; otherwise the model's value,
                    // possibly just filled in above, is shown. The database name above follows the
                    // same rule.
                    this.view.SQLServerAndInstance = (string.IsNullOrEmpty(this.model.SqlServerAndInstanceFromComponents))
                                                   ? this.model.Sql.SqlServerAndInstance
                                                   : this.model.SqlServerAndInstanceFromComponents;

                    // Credentials and authentication type come only from the model, never from the
                    // components.
                    this.view.Username = this.model.Sql.authUsername;
                    this.view.Password = this.model.Sql.authPassword;
                    this.view.AuthenticationType = this.model.Sql.authType;
                });
        }

        public override async Task SaveState()
        {
            await Task.Factory.StartNew(() =>
                {
                    this.model.Sql.SqlDatabaseName = this.view.SQLDatabase;
                    this.model.Sql.SqlServerAndInstance = this.view.SQLServerAndInstance;
                    this.model.Sql.authUsername = this.view.Username;
                    this.model.Sql.authPassword = this.view.Password;
                    this.model.Sql.authType = this.view.AuthenticationType;
                    // PreLoadDbData is called only after all five fields are copied, so it sees
                    // the values just entered rather than stale ones.
                    this.model.PreLoadDbData();
                });
        }

        /// <summary>
        /// Failure is reported by throwing. Both blank checks run synchronously before any database
        /// access, and Trim makes whitespace-only input count as blank: "  " trims to "" and
        /// throws.
        /// </summary>
        public override async Task Validate()
        {
            // SQL database name
            if (this.view.SQLDatabase.Trim() == "")
            {
                throw new Exception("Database entry cannot be blank");
            }

            // SQL server and instance
            if (this.view.SQLServerAndInstance.Trim() == "")
            {
                throw new Exception("Server entry cannot be blank");
            }

            //
            //  Perform different validation depending on if we are installing the database or using an existing version
            //
            LogManager.SymeVio.WriteInfo("DatabasePresenter.Validate: FarmDbInstallationMode={0}", this.model.FarmDbInstallationMode);

            // The busy message appears only once both blank checks pass, just ahead of the slower
            // database checks.
            this.notificationView.ShowBusyMessage("Validating SQL Server and Database");

            if (this.model.FarmDbInstallationMode == FarmDbInstallationModeEnum.Create)
            {
                // In Create mode the name is checked first, and the database must then also be
                // empty. Any other mode skips both checks and requires an existing farm instead.
                Util.ValidateDatabaseName(this.view.SQLDatabase, true);
                await ValidateEmptyDatabase();
            }
            else
            {
                await ValidateDatabaseIsAFarm();
            }
        }

        private void View_RequestDatabaseBrowse(object sender, EventArgs e)
        {
            // The model is read right after DisplayPopupPage returns, so the view shows whatever
            // model.Sql holds at that point. If the picker leaves the model unchanged, the
            // previous name is shown again.
            WizardPageGenerator.Instance.DisplayPopupPage(PopupPages.SqlDatabasePicker);
            this.view.SQLDatabase = this.model.Sql.SqlDatabaseName;
            this.view.ResetDefaultFocus();
        }

        private void View_RequestDatabaseServerBrowse(object sender, EventArgs e)
        {
            WizardPageGenerator.Instance.DisplayPopupPage(PopupPages.SqlServerPicker);
            this.view.SQLServerAndInstance = this.model.Sql.SqlServerAndInstance;
            this.view.ResetDefaultFocus();
        }

        private async Task ValidateEmptyDatabase()
        {
            await Task.Factory.StartNew(() =>
                {
                    LogManager.SymeVio.WriteInfo("ValidateEmptyDatabase");
                    // A false result becomes an exception carrying ErrorDbNotEmpty, which surfaces
                    // to the caller through the awaited Validate.
                    if (!Util.ValidateEmptyDatabaseNoSMO(this.view.SQLServerAndInstance, this.view.SQLDatabase, this.view.AuthenticationType, this.view.Username, this.view.Password))
                    {
                        throw new Exception(Properties.Resources.ErrorDbNotEmpty);
                    }
                });
        }

        private async Task ValidateDatabaseIsAFarm()
        {
            await Task.Factory.StartNew(() =>
                {
                    // Authentication is passed as a string flag: "0" for Windows integrated
                    // authentication and "1" for any other type.
                    FarmDbInfo farmdb = new FarmDbInfo(
                        this.view.SQLServerAndInstance,
                        this.view.SQLDatabase,
                        (this.view.AuthenticationType == SqlAuthenticationType.WindowsIntegratedAuthentication) ? "0" : "1",
                        this.view.Username,
                        this.view.Password);

                    string farmSchemaVersion = farmdb.GetConfigItem("SchemaVersion");
                    // An empty SchemaVersion config item means the database is not a farm, and the
                    // error text is formatted with the product name.
                    if (farmSchemaVersion == "")
                    {
                        throw new Exception(string.Format(Properties.Resources.ErrorInvalidFarmDb, Resource1.ProductName));
                    }
                });
        }
    }
}
