/*
 * Wizard page that collects SQL Server connection settings: the server and instance, the database
 * name, and installation credentials with a choice of Windows or SQL Server authentication. Each
 * property getter first copies the current control values into private fields through ExtractUI.
 * Each setter stores its value and then pushes all fields back into the controls through UpdateUI.
 * Both directions marshal to the UI thread, so a presenter may use them from a worker thread. The
 * two Browse buttons only raise events, and the username and password boxes are enabled only while
 * SQL Server authentication is selected.
 */
using System;
using System.Windows.Forms;
using ProxyDbHelper;

namespace ProxyInstallerWizardUI
{
    public partial class DatabaseParamsWizardView : WizardViewBaseUserControl, IDatabaseParamsView
    {
        /// <summary>
        /// Raised by the server Browse button with empty event args; any lookup, and writing the
        /// result back through SQLServerAndInstance, is left to the listener.
        /// </summary>
        public event EventHandler RequestDatabaseServerBrowse;
        public event EventHandler RequestDatabaseBrowse;

        /// <summary>
        /// Backing fields for the properties; typing in a box does not update them, so they are
        /// current only right after ExtractUI or UpdateUI has run.
        /// </summary>
        private string sqlDatabase;
        private string sqlServerAndInstance;
        private string sqlUsername;
        private string sqlPassword;
        private SqlAuthenticationType sqlAuthentication;

        public DatabaseParamsWizardView()
        {
            InitializeComponent();
            // The designer checks the Windows button before it hooks CheckedChanged, so no event
            // fires at that point; this call is what disables the username and password boxes at
            // start.
            UpdatesSqlAuthUIState();

            sqlDatabase = "";
            sqlServerAndInstance = "";
            sqlUsername = "";
            sqlPassword = "";
            sqlAuthentication = SqlAuthenticationType.WindowsAuthentication;
        }

        #region IDatabaseParamsView implementation

        /// <summary>
        /// Every setter calls UpdateUI, so setting one property rewrites all controls from the
        /// fields; for example, setting Username after the user typed a server name but before any
        /// getter ran resets the server box to the stored value, initially empty.
        /// </summary>
        public string SQLDatabase { get { ExtractUI(); return sqlDatabase; } set { sqlDatabase = value; UpdateUI(); } }
        public string SQLServerAndInstance { get { ExtractUI(); return sqlServerAndInstance; } set { sqlServerAndInstance = value; UpdateUI(); } }
        public string Username { get { ExtractUI(); return sqlUsername; } set { sqlUsername = value; UpdateUI(); } }
        public string Password { get { ExtractUI(); return sqlPassword; } set { sqlPassword = value; UpdateUI(); } }
        public SqlAuthenticationType AuthenticationType { get { ExtractUI(); return sqlAuthentication;  } set { sqlAuthentication = value; UpdateUI(); } }

        #endregion

        private void browseButton_Click(object sender, EventArgs e)
        {
            NotifyRequestDatabaseServerBrowse();
        }

        private void NotifyRequestDatabaseServerBrowse()
        {
            // Copying the delegate to a local keeps the null check and the call on the same
            // handler list even if a listener unsubscribes in between.
            EventHandler handler = RequestDatabaseServerBrowse;
            if (handler != null) { handler(this, new EventArgs()); }
        }

        private void NotifyRequestDatabaseBrowse()
        {
            EventHandler handler = RequestDatabaseBrowse;
            if (handler != null) { handler(this, new EventArgs()); }
        }

        private void dbBrowseButton_Click(object sender, EventArgs e)
        {
            NotifyRequestDatabaseBrowse();
        }

        private void sqlAuthWindowsEntry_CheckedChanged(object sender, EventArgs e)
        {
            UpdatesSqlAuthUIState();
        }

        private void UpdatesSqlAuthUIState()
        {
            // Both boxes follow the SQL Server button, so they stay disabled under Windows
            // authentication.
            sqlUsernameEntry.Enabled = sqlAuthNativeEntry.Checked;
            sqlPasswordEntry.Enabled = sqlAuthNativeEntry.Checked;
        }

        private void UpdateUI()
        {
            if (this.InvokeRequired)
            {
                // Invoke blocks until the UI thread has run the update, so the setter returns only
                // after the controls have changed.
                this.Invoke(new Action(() => UpdateUI()));
                return;
            }

            sqlDatabaseEntry.Text = sqlDatabase;
            sqlServerEntry.Text = sqlServerAndInstance;
            sqlUsernameEntry.Text = sqlUsername;
            sqlPasswordEntry.Text = sqlPassword;
            // Setting the Windows button fires its CheckedChanged handler only when its value
            // actually changes; the explicit call below covers the case where it stays the same.
            sqlAuthWindowsEntry.Checked = (sqlAuthentication == SqlAuthenticationType.WindowsAuthentication);
            sqlAuthNativeEntry.Checked = (sqlAuthentication == SqlAuthenticationType.SqlAuthentication);
            UpdatesSqlAuthUIState();
        }

        private void ExtractUI()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() => ExtractUI()));
                return;
            }

            sqlDatabase = sqlDatabaseEntry.Text;
            sqlServerAndInstance = sqlServerEntry.Text;
            sqlUsername = sqlUsernameEntry.Text;
            sqlPassword = sqlPasswordEntry.Text;
            // Any state other than a checked Windows button is read as SQL Server authentication.
            sqlAuthentication = (sqlAuthWindowsEntry.Checked) ? SqlAuthenticationType.WindowsAuthentication : SqlAuthenticationType.SqlAuthentication;
        }
    }
}
