/*
 * Writes a diagnostic report of the local IIS setup and of a PostgreSQL database, sending every
 * line to a caller-supplied IPrxReportFile, with the class and both interfaces exposed to COM.
 * DoIISReporting lists application pools, then sites with their bindings, applications and
 * authentication switches read from IIS configuration. DoSQLReporting writes the connection
 * details, opens a connection built by GenerateConnectionString and dumps five tables in a fixed
 * order. ReadSetting collects name/value pairs and ReadMultiSetting collects chosen columns per
 * row into the ProxyNameValuePair and ProxyRow collections, which are then written out. Nesting in
 * the report is shown only by indents that are multiples of Indent_, the one piece of state shared
 * by both methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;


using System.Web;
using System.Web.Security;
using Microsoft.Web.Administration;
using System.Web.Configuration;


using Npgsql;
using System.IO;

namespace Proxy.Utility.PrxSysInfoNetLib 
{
	/// <summary>
	/// ClassInterfaceType.None generates no class interface, so COM clients reach the object only
	/// through IPrxSysInfoNet; the fixed Guid keeps the COM class identity stable across builds.
	/// </summary>
	[
	Guid("F632320D-2910-11E2-A0AC-005056C00008"),
	ComVisible(true),
	ClassInterface(ClassInterfaceType.None)
	]

    public class PrxSysInfoNet : IPrxSysInfoNet
    {
        /// <summary>
        /// Base indent step: section headings use 0, their fields use Indent_ (2), nested fields 2
        /// * Indent_ (4) and authentication flags 3 * Indent_ (6).
        /// </summary>
        static int Indent_ = 2;    

        /// <summary>
        /// A public parameterless constructor is needed for COM clients to create the object; there
        /// is no state to set up.
        /// </summary>
        public PrxSysInfoNet()
        {
        }

        public void DoIISReporting(IPrxReportFile ReportFile)
        {
            ServerManager serverManager = new ServerManager();

            ReportFile.OutputMinorHeading("Application Pools");
            // Every pool gets its own section heading at indent 0 followed by its fields at indent
            // 2.
            foreach (var appPool in serverManager.ApplicationPools)
            {
                ReportFile.OutputSectionHeading("Application Pool", "", 0);

                ReportFile.OutputString("Name", appPool.Name, Indent_);
                ReportFile.OutputString("ManagedPipelineMode", appPool.ManagedPipelineMode.ToString(), Indent_);
                ReportFile.OutputString("ManagedRuntimeVersion", appPool.ManagedRuntimeVersion, Indent_);

                ReportFile.OutputBoolean("Enable32BitAppOnWin64", appPool.Enable32BitAppOnWin64, Indent_);
                ReportFile.OutputString("IdentityType", appPool.ProcessModel.IdentityType.ToString(), Indent_);
                ReportFile.OutputString("Username", appPool.ProcessModel.UserName, Indent_);
                ReportFile.OutputBoolean("AutoStart", appPool.AutoStart, Indent_);

                try
                {
                    // Reading State can throw, so the exception message is written as the value
                    // and the remaining pools and sites are still reported.
                    ReportFile.OutputString("State", appPool.State.ToString(), Indent_);
                }
                catch (Exception ex)
                {
                    ReportFile.OutputString("State", string.Format("Exception occurred: {0}", ex.Message), Indent_);
                }

                ReportFile.OutputString("IdleTimeout", appPool.ProcessModel.IdleTimeout.ToString(), Indent_);
                // TotalMinutes is truncated by the int cast, so a restart interval of 90.5 minutes
                // is reported as 90, and 29 hours as 1740.
                ReportFile.OutputString("PeriodicRestart (Minutes)", (((int)appPool.Recycling.PeriodicRestart.Time.TotalMinutes)).ToString(), Indent_);
            }


            ReportFile.OutputMinorHeading("Web Sites");
            foreach (var site in serverManager.Sites)
            {
                ReportFile.OutputSectionHeading("Web Site", "", 0);
                ReportFile.OutputString("Name", site.Name, Indent_);
                ReportFile.OutputString("Id", site.Id.ToString(), Indent_);

                // Each binding writes an empty "Binding" label at indent 2 as a group marker, with
                // its details one level deeper at indent 4.
                foreach (var binding in site.Bindings)
                {
                    ReportFile.OutputString("Binding", "", Indent_);
                    ReportFile.OutputString("BindingInformation", binding.BindingInformation, 2 * Indent_);
                    ReportFile.OutputString("Protocol", binding.Protocol, 2 * Indent_);
                }

                foreach (var application in site.Applications)
                {
                    ReportFile.OutputString("Application", "", Indent_);
                    ReportFile.OutputString("Path", application.Path, 2 * Indent_);
                    ReportFile.OutputString("ApplicationPoolName", application.ApplicationPoolName, 2 * Indent_);
                    ReportFile.OutputString("EnabledProtocol", application.EnabledProtocols, 2 * Indent_);
                    // The physical path shown is the one of the application's root virtual
                    // directory "/".
                    ReportFile.OutputString("PhysicalPath", application.VirtualDirectories["/"].PhysicalPath, 2 * Indent_);

                    ReportFile.OutputString("Authentication", "", 2 * Indent_);
                    // Anonymous, basic and Windows authentication are read from the host
                    // configuration with a location path of site name plus application path, e.g.
                    // "Default Web Site" and "/app" give "Default Web Site/app"; forms
                    // authentication comes from the application's web configuration instead.
                    Microsoft.Web.Administration.Configuration appHostConfig = serverManager.GetApplicationHostConfiguration();
                    Microsoft.Web.Administration.Configuration config = serverManager.GetWebConfiguration(site.Name, application.Path);

                    // Anonymous Authentication
                    ConfigurationSection anonymousAuthenticationSection = appHostConfig.GetSection(
                                   "system.webServer/security/authentication/anonymousAuthentication", site.Name + application.Path
                               );
                    // A missing section is reported as disabled; otherwise the "enabled" attribute
                    // is unboxed directly to bool.
                    bool anonymousAuthenticationEnabled = (anonymousAuthenticationSection != null) ? (bool)anonymousAuthenticationSection["enabled"] : false;

                    ReportFile.OutputBoolean("Anonymous Auth", anonymousAuthenticationEnabled, 3 * Indent_);

                    // Forms Authentication
                    anonymousAuthenticationSection = null;
                    try
                    {
                        // Any failure to read the web configuration is swallowed and leaves the
                        // section null, so forms authentication is then reported as false rather
                        // than stopping the report.
                        anonymousAuthenticationSection = (config != null) ? config.GetSection("system.web/authentication") : null;
                    }
                    catch (Exception)
                    {
                    }

                    // The "mode" attribute is cast to the System.Web AuthenticationMode enum and
                    // only the Forms value counts as enabled; the variable is reused for each
                    // section in turn.
                    bool formsAuthenticationEnabled = (anonymousAuthenticationSection != null) ? (((AuthenticationMode)anonymousAuthenticationSection.GetAttributeValue("mode")) == AuthenticationMode.Forms) : false;

                    ReportFile.OutputBoolean("Forms Auth", formsAuthenticationEnabled, 3 * Indent_);

                    // Basic Authentication
                    anonymousAuthenticationSection = appHostConfig.GetSection(
                                   "system.webServer/security/authentication/basicAuthentication", site.Name + application.Path
                               );
                    // Same null-means-disabled rule as anonymous authentication, applied to the
                    // basic authentication section.
                    bool basicAuthenticationEnabled = (anonymousAuthenticationSection != null) ? (bool)anonymousAuthenticationSection["enabled"] : false;

                    ReportFile.OutputBoolean("Basic Auth", basicAuthenticationEnabled, 3 * Indent_);

                    // Windows Auth
                    anonymousAuthenticationSection = appHostConfig.GetSection(
                                   "system.webServer/security/authentication/windowsAuthentication", site.Name + application.Path
                               );
                    // Same rule again for the Windows authentication section.
                    bool windowsAuthenticationEnabled = (anonymousAuthenticationSection != null) ? (bool)anonymousAuthenticationSection["enabled"] : false;

                    ReportFile.OutputBoolean("Windows Auth", windowsAuthenticationEnabled, 3 * Indent_);

                }
            }
        }

        /// <summary>
        /// Builds an Npgsql connection string; DbName defaults to "" so callers that omit it get
        /// the fixed database name below.
        /// </summary>
        public static string GenerateConnectionString(string DbInstanceName, bool SqlAuthentication, string Username, string Password, string DbName = "")
        {
            NpgsqlConnectionStringBuilder sqlBuilder = new NpgsqlConnectionStringBuilder();

            // Timeout is the connect timeout in seconds, two minutes here.
            sqlBuilder.Timeout = 120;
            // The instance is "host" or "host,port".
            string[] hostAndPort = DbInstanceName.Split(',');
            // "db01,5433" gives host "db01" and port 5433; "db01" alone leaves the port at the
            // builder's default; text after a second comma is ignored.
            sqlBuilder.Host = hostAndPort[0].Trim();
            if (hostAndPort.Length > 1)
            {
                // int.Parse throws on a non-numeric port, so a malformed instance name fails here
                // before any connection is tried.
                sqlBuilder.Port = int.Parse(hostAndPort[1].Trim());
            }

            if (DbName == "") 
            {
                // Only an exactly empty name is replaced; a null DbName is passed to the builder
                // unchanged.
                DbName = "RemoteControlGatewayDb";
            }

            sqlBuilder.Database = DbName;

            // When SqlAuthentication is false, Windows authentication is requested (the login named
            // after the account, its password from the file PGPASSFILE names) and the Username and
            // Password do not take part in the login.
            if (SqlAuthentication)
            {
                sqlBuilder.Username = Username;
                sqlBuilder.Password = Password;
            }
 
            // The builder's string form is the connection string the caller assigns to
            // NpgsqlConnection.
            return sqlBuilder.ToString();
        }

        /// <summary>
        /// Appends one pair per row to the collection the caller passes in, so callers create a new
        /// collection for each table; duplicate names stay as separate entries.
        /// </summary>
        private static void ReadSetting(NpgsqlCommand command, string settingNameColumn, string settingValueColumn, ref ProxyNameValuePairCollection settingCollection)
        {
            using (NpgsqlDataReader reader = command.ExecuteReader())
            {
                // Each result set is read to the end and closed here so the next command can run
                // on the same connection, which allows only one open reader at a time.
                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        // Convert.ToString turns a DBNull column into an empty string, so null
                        // settings appear as empty values.
                        settingCollection.Add(new ProxyNameValuePair(Convert.ToString(reader[settingNameColumn]), Convert.ToString(reader[settingValueColumn])));
                    }
                    if (!reader.IsClosed) 
                    {
                        reader.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Produces one ProxyRow per result row whose properties follow the order of
        /// settingValueColumn, not the table's column order, and skips columns not listed.
        /// </summary>
        private static void ReadMultiSetting(NpgsqlCommand command, string[] settingValueColumn, ref ProxyRowCollection rowCollection)
        {
            using (NpgsqlDataReader reader = command.ExecuteReader())
            {
                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        ProxyRow proxyRow = new ProxyRow(); 
                        // Same reader under another name; the row values are read from the current
                        // row.
                        var readConn = reader;
                        foreach (var setting in settingValueColumn)
                        {
                            proxyRow.Properties.Add(new ProxyNameValuePair(setting, Convert.ToString(readConn[setting])));
                        }
                        rowCollection.Add(proxyRow);
                    }
                    if (!reader.IsClosed)
                    {
                        reader.Close();
                    }
                }
            }
        }

        /// <summary>
        /// SQLAuthenticationType selects SQL login for any non-zero value and integrated login for
        /// zero.
        /// </summary>
        public void DoSQLReporting(IPrxReportFile ReportFile, 
                                   string SQLInstance,
                                   string SQLDatabase,
                                   int SQLAuthenticationType,
                                   string Username, 
                                   string Password)
        {
            ReportFile.OutputMinorHeading("Select Database Tables");

            ReportFile.OutputSectionHeading("Connection Information", "", 0);
            ReportFile.OutputString("Server", SQLInstance, Indent_);
            ReportFile.OutputString("Database", SQLDatabase, Indent_);
            ReportFile.OutputString("Authentication", (SQLAuthenticationType>0?"SQL":"Integrated"), Indent_);
            ReportFile.OutputString("Username", Username, Indent_);
            // The password is masked as a fixed ten asterisks whatever its length, and shown as
            // empty only when it is empty.
            ReportFile.OutputString("Password", (Password.Length>0?"**********":""), Indent_);

            NpgsqlConnection conn = new NpgsqlConnection();

            if (SQLAuthenticationType != 0)
            {
                // SQL Authentication
                conn.ConnectionString = PrxSysInfoNet.GenerateConnectionString(SQLInstance, true, Username, Password, SQLDatabase);
            }
            else
            {
                // For integrated security the user and password are passed on but not used: the
                // login is the process's account.
                conn.ConnectionString = PrxSysInfoNet.GenerateConnectionString(SQLInstance, false, Username, Password, SQLDatabase);
            }

            try
            {
                // A failed open is written as the connection status and the method returns, so
                // none of the table sections appear.
                conn.Open();
            }
            catch (Exception ex)
            {
                ReportFile.OutputString("Connection Status", string.Format("Exception occurred: {0}", ex.Message), Indent_);
                return;
            }

            // Gather information

            ReportFile.OutputSectionHeading("PrxComponent", "", 0);
            ProxyRowCollection settingMultiCollection = new ProxyRowCollection();
            // Only the seven listed columns are copied into each row, even though the query
            // selects every column.
            PrxSysInfoNet.ReadMultiSetting(new NpgsqlCommand("Select * from PrxComponent")
            {
                Connection = conn,
                CommandType = System.Data.CommandType.Text
            }
            , new string[] { "ComponentId"
                           , "ComponentType"
                           , "ServerName"
                           , "RunAs"
                           , "ComponentVersion"
                           , "InstallDate"
                           , "InstalledBy"
            }
            , ref settingMultiCollection);

            // Gather information

            foreach (ProxyRow multiSetting in settingMultiCollection)
            {
                // Each table row writes an empty "Row" label at indent 2, with its columns one
                // level deeper at indent 4.
                ReportFile.OutputString("Row", "", Indent_);
                foreach (ProxyNameValuePair setting in multiSetting.Properties)
                {
                    ReportFile.OutputString(setting.Name, setting.Value, 2*Indent_);
                }
            }

            ReportFile.OutputSectionHeading("PrxConfiguration", "", 0);
            ProxyNameValuePairCollection settingCollection = new ProxyNameValuePairCollection();
            // PrxConfiguration is written as flat key/value lines at indent 2.
            PrxSysInfoNet.ReadSetting(new NpgsqlCommand("Select * from PrxConfiguration") { 
                Connection = conn, 
                CommandType = System.Data.CommandType.Text 
            }
            , "ConfigKey"
            , "ConfigValue"
            , ref settingCollection);

            // Gather information

            foreach (ProxyNameValuePair setting in settingCollection)
            {
                ReportFile.OutputString(setting.Name, setting.Value, Indent_);
            }

            ReportFile.OutputSectionHeading("PrxPIMSetting", "", 0);
            settingCollection = new ProxyNameValuePairCollection();
            // Only settings with one of the ten listed names are returned; the query has no ORDER
            // BY, so the output follows the order the database returns them in.
            PrxSysInfoNet.ReadSetting(new NpgsqlCommand("Select * from PrxPIMSetting where SettingName in ('IdentityManagerRoot', 'WebConsoleRootInternal', 'WebConsoleRootExternal', 'ExternalLoginAllowed', 'RequireLDAPS', 'UseAzureAD', 'AzureADDomain', 'AllowMasterSSO', 'UseLocalDomain', 'PreferUPNname')")
            {
                Connection = conn,
                CommandType = System.Data.CommandType.Text
            }
            , "SettingName"
            , "SettingValue"
            , ref settingCollection);

            // Gather information

            foreach (ProxyNameValuePair setting in settingCollection)
            {
                ReportFile.OutputString(setting.Name, setting.Value, Indent_);
            }

            ReportFile.OutputSectionHeading("PrxGatewaySetting", "", 0);
            settingCollection = new ProxyNameValuePairCollection();
            // All rows of PrxGatewaySetting are written, unlike the filtered PIM settings above.
            PrxSysInfoNet.ReadSetting(new NpgsqlCommand("Select * from PrxGatewaySetting")
            {
                Connection = conn,
                CommandType = System.Data.CommandType.Text
            }
            , "SettingName"
            , "SettingValue"
            , ref settingCollection);

            // Gather information

            foreach (ProxyNameValuePair setting in settingCollection)
            {
                ReportFile.OutputString(setting.Name, setting.Value, Indent_);
            }

            ReportFile.OutputSectionHeading("PrxGatewayProtStatus", "", 0);
            settingMultiCollection = new ProxyRowCollection();
            // Protocol status is written per row like PrxComponent, limited to the seven listed
            // columns.
            PrxSysInfoNet.ReadMultiSetting(new NpgsqlCommand("Select * from PrxGatewayProtStatus")
            {
                Connection = conn,
                CommandType = System.Data.CommandType.Text
            }
            , new string[] {"ProtocolName"
                           , "ActualPort"
                           , "StartupPort"
                           , "PrimaryAddress"
                           , "FullAddress"
                           , "ListenerAddressBindings"
                           , "ProtocolStatus"}
            , ref settingMultiCollection);

            // Gather information

            foreach (ProxyRow multiSetting in settingMultiCollection)
            {
                ReportFile.OutputString("Row", "", Indent_);
                foreach (ProxyNameValuePair setting in multiSetting.Properties)
                {
                    ReportFile.OutputString(setting.Name, setting.Value, 2 * Indent_);
                }
            }

            // Each reader was closed by ReadSetting or ReadMultiSetting before the next query, so
            // the connection can be closed once all sections are written.
            conn.Close();
            conn.Dispose();
        }
    }
	
	// In order to make the interface methods return complex structures
	// they must be defined as COM acceptable structures and aggregated, e.g 
	//		ProxyRowCollection is an list of ProxyRow and each ProxyRow is a list of ProxyNameValuePair

	public class ProxyNameValuePair
	{
	   /// <summary>
	   /// Name and Value are public fields, and the parameterless constructor leaves both null.
	   /// </summary>
	   public string Name;
	   public string Value;
	   public ProxyNameValuePair()
		{
		}
	   public ProxyNameValuePair(string name, string value)
		{
			Name = name;
			Value = value;
		}
	};

	/// <summary>
	/// Named list type so that the pair list has its own type in the exposed interfaces.
	/// </summary>
	public class ProxyNameValuePairCollection : List<ProxyNameValuePair>
	{
	   public ProxyNameValuePairCollection() : base()
		{
		}
	};

	/// <summary>
	/// One table row: Properties is created empty in the constructor so ReadMultiSetting can add
	/// column pairs straight away.
	/// </summary>
	public class ProxyRow 
	{
	   public ProxyNameValuePairCollection Properties;
	   public ProxyRow()
	   {
		   Properties = new ProxyNameValuePairCollection();
	   }
	};

	/// <summary>
	/// A ProxyRowCollection holds rows whose Properties each hold name/value pairs, the three-level
	/// nesting used for multi-column tables.
	/// </summary>
	public class ProxyRowCollection : List<ProxyRow>
	{
	   public ProxyRowCollection() : base()
		{
		}
	};

	/// <summary>
	/// IUnknown-based COM interface implemented by the caller; this file only calls it, passing
	/// indents of 0, 2, 4 or 6.
	/// </summary>
	[
	Guid("F632355D-2910-11E2-A0AC-005056C00008"),
	ComVisible(true),
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown)
	]
	public interface IPrxReportFile
	{
		void OutputMinorHeading(string Label);
		void OutputSectionHeading(string Annotation, string Label, int Indent = 0 );
		void OutputMessage(string Label);
		void OutputString(string Label, string Value, int Indent = 0);
		void OutputBoolean(string Label, bool Value, int Indent = 0);
		void OutputLong(string Label, int Value, int Indent = 0);
	}

	/// <summary>
	/// Without an InterfaceType attribute this interface is exposed as dual, and it is the only COM
	/// entry to PrxSysInfoNet.
	/// </summary>
	[
	Guid("F632355E-2910-11E2-A0AC-005056C00008"),
	ComVisible(true)
	]
	public interface IPrxSysInfoNet
	{
        void DoIISReporting(IPrxReportFile ReportFile);
        /// <summary>
        /// SQLAuthenticationType is an int so COM callers can pass a flag; zero means integrated
        /// login, any other value SQL login.
        /// </summary>
        void DoSQLReporting(IPrxReportFile ReportFile, string SQLInstance, string SQLDatabase, int SQLAuthenticationType, string Username, string Password);
    }
}
