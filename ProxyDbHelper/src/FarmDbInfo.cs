/*
 * Reads and writes the configuration, settings and component tables of a PostgreSQL farm database
 * through Npgsql. The object keeps only the connection settings; each call opens a connection
 * through Open, runs one parameterized statement and disposes the connection, so calls share no
 * session state. PrxConfiguration reads go through ReadConfigItem, which DatabaseInstaller also
 * calls on its own connection. The PIM and gateway setting tables share GetSetting and SetSetting,
 * and components are rows keyed by ComponentId and ComponentType, written by insert-or-update.
 */
using System;
using System.Collections.Generic;
using Npgsql;

namespace ProxyDbHelper
{
    /// <summary>
    /// Reads and writes the farm tables of an installed farm database. Each call opens its own
    /// connection.
    /// </summary>
    public partial class FarmDbInfo
    {
        /// <summary>
        /// Only the settings are kept; no connection stays open between calls.
        /// </summary>
        private PrxDbConnectionInfo connectionInfo;

        public FarmDbInfo(PrxDbConnectionInfo DbConnectionInfo)
        {
            this.connectionInfo = DbConnectionInfo;
        }

        /// <summary>
        /// Builds the connection info from separate values, with the authentication given as text.
        /// </summary>
        public FarmDbInfo(string SqlServerAndInstance, string SqlDatabaseName, string SqlAuthentication, string SqlUsername, string SqlPassword)
            : this(new PrxDbConnectionInfo(SqlServerAndInstance, SqlDatabaseName, SqlAuthentication, SqlUsername, SqlPassword))
        {
        }

        /// <summary>
        /// Returns "" when PrxConfiguration has no such key.
        /// </summary>
        public string GetConfigItem(string Key)
        {
            using (NpgsqlConnection conn = Open())
            {
                return ReadConfigItem(conn, Key);
            }
        }

        /// <summary>
        /// Throws when the database holds no schema version.
        /// </summary>
        public int GetSchemaVersion()
        {
            // A missing key makes int.Parse throw FormatException, and a value too large for int
            // throws OverflowException.
            return int.Parse(GetConfigItem("SchemaVersion"));
        }

        /// <summary>
        /// Throws when PrxPIMSetting has no such setting.
        /// </summary>
        public string GetPIMSetting(string Name)
        {
            return GetSetting("PrxPIMSetting", Name);
        }

        public void SetPIMSetting(string Name, string Value)
        {
            SetSetting("PrxPIMSetting", Name, Value);
        }

        /// <summary>
        /// Throws when PrxGatewaySetting has no such setting.
        /// </summary>
        public string GetGatewaySetting(string Name)
        {
            return GetSetting("PrxGatewaySetting", Name);
        }

        public void SetGatewaySetting(string Name, string Value)
        {
            SetSetting("PrxGatewaySetting", Name, Value);
        }

        /// <summary>
        /// The components of one type, or of every type for -1.
        /// </summary>
        public List<PrxComponent> GetComponentTable(int ComponentType)
        {
            List<PrxComponent> components = new List<PrxComponent>();
            using (NpgsqlConnection conn = Open())
            {
                // @type = -1 turns the filter off: -1 returns every row, 2 only rows whose
                // ComponentType is 2.
                NpgsqlCommand cmd = new NpgsqlCommand("SELECT ComponentId, ComponentType, ServerName, RunAs, ComponentVersion, InstallDate, InstalledBy FROM PrxComponent WHERE @type = -1 OR ComponentType = @type", conn);
                cmd.Parameters.AddWithValue("type", ComponentType);
                using (NpgsqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        PrxComponent component = new PrxComponent();
                        component.WorkstationId = reader.GetGuid(0);
                        // ComponentType is read as a 16-bit value, matching the short that
                        // SetComponentTable writes.
                        component.ComponentType = reader.GetInt16(1);
                        component.ServerName = reader.IsDBNull(2) ? null : reader.GetString(2);
                        component.RunAs = reader.IsDBNull(3) ? null : reader.GetString(3);
                        component.Version = reader.IsDBNull(4) ? null : reader.GetString(4);
                        // A NULL install date comes back as DateTime.MinValue, other NULL columns
                        // as null.
                        component.InstalledDate = reader.IsDBNull(5) ? DateTime.MinValue : reader.GetDateTime(5);
                        component.InstalledBy = reader.IsDBNull(6) ? null : reader.GetString(6);
                        components.Add(component);
                    }
                }
            }
            return components;
        }

        /// <summary>
        /// Adds the component, or rewrites the row of the same workstation and type.
        /// </summary>
        public void SetComponentTable(PrxComponent Component)
        {
            using (NpgsqlConnection conn = Open())
            {
                // The pair (ComponentId, ComponentType) is the key, so one workstation may hold
                // several component types with one row each.
                NpgsqlCommand cmd = new NpgsqlCommand(
                    "INSERT INTO PrxComponent (ComponentId, ComponentType, ServerName, RunAs, ComponentVersion, InstallDate, InstalledBy) " +
                    "VALUES (@id, @type, @server, @runas, @version, @date, @by) " +
                    "ON CONFLICT (ComponentId, ComponentType) DO UPDATE SET ServerName = EXCLUDED.ServerName, RunAs = EXCLUDED.RunAs, " +
                    "ComponentVersion = EXCLUDED.ComponentVersion, InstallDate = EXCLUDED.InstallDate, InstalledBy = EXCLUDED.InstalledBy", conn);
                cmd.Parameters.AddWithValue("id", Component.WorkstationId);
                // Cast to short to match the column that GetComponentTable reads back with
                // GetInt16.
                cmd.Parameters.AddWithValue("type", (short)Component.ComponentType);
                cmd.Parameters.AddWithValue("server", (object)Component.ServerName ?? DBNull.Value);
                cmd.Parameters.AddWithValue("runas", (object)Component.RunAs ?? DBNull.Value);
                cmd.Parameters.AddWithValue("version", (object)Component.Version ?? DBNull.Value);
                cmd.Parameters.AddWithValue("date", Component.InstalledDate);
                cmd.Parameters.AddWithValue("by", (object)Component.InstalledBy ?? DBNull.Value);
                cmd.ExecuteNonQuery();
            }
        }

        public void DeleteComponent(Guid WorkstationId, int ComponentType)
        {
            using (NpgsqlConnection conn = Open())
            {
                // A pair with no row deletes nothing and raises no error.
                NpgsqlCommand cmd = new NpgsqlCommand("DELETE FROM PrxComponent WHERE ComponentId = @id AND ComponentType = @type", conn);
                cmd.Parameters.AddWithValue("id", WorkstationId);
                cmd.Parameters.AddWithValue("type", (short)ComponentType);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Takes the caller's open connection, so DatabaseInstaller can read on a connection it
        /// already has.
        /// </summary>
        internal static string ReadConfigItem(NpgsqlConnection Conn, string Key)
        {
            NpgsqlCommand cmd = new NpgsqlCommand("SELECT ConfigValue FROM PrxConfiguration WHERE ConfigKey = @key", Conn);
            cmd.Parameters.AddWithValue("key", Key);
            object value = cmd.ExecuteScalar();
            // ExecuteScalar gives null for no row and DBNull for a NULL value; both come back
            // empty.
            return (value == null || value is DBNull) ? "" : (string)value;
        }

        /// <summary>
        /// Table is one of the fixed setting table names above, never caller input.
        /// </summary>
        private string GetSetting(string Table, string Name)
        {
            using (NpgsqlConnection conn = Open())
            {
                // Table is spliced into the text because a table name can't be a parameter.
                NpgsqlCommand cmd = new NpgsqlCommand("SELECT SettingValue FROM " + Table + " WHERE SettingName = @name", conn);
                cmd.Parameters.AddWithValue("name", Name);
                using (NpgsqlDataReader reader = cmd.ExecuteReader())
                {
                    // A missing setting throws, while a present one with a NULL value comes back
                    // empty, so callers can tell the two apart.
                    if (!reader.Read())
                    {
                        throw new Exception(string.Format("{0} has no setting {1}.", Table, Name));
                    }
                    return reader.IsDBNull(0) ? "" : reader.GetString(0);
                }
            }
        }

        private void SetSetting(string Table, string Name, string Value)
        {
            using (NpgsqlConnection conn = Open())
            {
                // Insert-or-update on SettingName: setting a name twice keeps one row with the
                // last value.
                NpgsqlCommand cmd = new NpgsqlCommand("INSERT INTO " + Table + " (SettingName, SettingValue) VALUES (@name, @value) " +
                    "ON CONFLICT (SettingName) DO UPDATE SET SettingValue = EXCLUDED.SettingValue", conn);
                cmd.Parameters.AddWithValue("name", Name);
                // A null value is stored as SQL NULL, which GetSetting then reads back as empty.
                cmd.Parameters.AddWithValue("value", (object)Value ?? DBNull.Value);
                cmd.ExecuteNonQuery();
            }
        }

        private NpgsqlConnection Open()
        {
            // Each call builds a fresh connection from the stored settings; callers dispose it
            // with using.
            return Util.OpenConnection(connectionInfo.SqlServerAndInstance, connectionInfo.SqlDatabaseName, connectionInfo.AuthType, connectionInfo.SqlUsername, connectionInfo.SqlPassword);
        }
    }
}
