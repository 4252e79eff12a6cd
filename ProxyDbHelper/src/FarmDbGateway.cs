/*
 * Gateway settings stored in the farm database, as one part of FarmDbInfo: every method opens its
 * own connection through Open and runs one parameterized statement. Protocol settings live one row
 * per ProtocolName in PrxGatewayProtocol, written a column at a time by WriteProtocol's
 * insert-or-update. The certificate is the single row with CertificateId 1 in
 * PrxGatewayCertificate. The on-demand access mode goes through SetGatewaySetting, and
 * compatibility versions are PrxConfiguration keys read through GetConfigItem.
 */
using System;
using System.Text;
using Npgsql;
using ProxyInterface;

namespace ProxyDbHelper
{
    /// <summary>
    /// The gateway's protocols and certificate, the on-demand access mode and the components'
    /// compatibility versions.
    /// </summary>
    public partial class FarmDbInfo
    {
        /// <summary>
        /// Indexed by the ComponentType value, so entry 0 serves value 0, entry 1 value 1 and so
        /// on; a value past 2 throws IndexOutOfRangeException.
        /// </summary>
        static readonly string[] CompatibleVersionKeys = { "CompatibleVersionGateway", "CompatibleVersionWebConsole", "CompatibleVersionIdentityManager" };

        /// <summary>
        /// Throws when the database holds no compatibility version for the component.
        /// </summary>
        public int GetComponentCompatibleVersion(ComponentType Component)
        {
            string version = GetConfigItem(CompatibleVersionKeys[(int)Component]);
            // A missing key is turned into this error; a non-numeric value instead throws from
            // int.Parse.
            if (version == "")
            {
                throw new Exception(string.Format("The database holds no compatibility version for {0}.", Component));
            }
            return int.Parse(version);
        }

        public void SetGatewayProtocolPort(string Protocol, long Port)
        {
            // The checked cast throws OverflowException for a port outside the int range instead
            // of wrapping.
            WriteProtocol(Protocol, "Port", checked((int)Port));
        }

        public void EnableGatewayProtocol(string Protocol, bool Enable)
        {
            // A protocol without a row gets one holding only its name and this column; an existing
            // row has only this column changed.
            WriteProtocol(Protocol, "Enabled", Enable);
        }

        /// <summary>
        /// A protocol never set reads as disabled, port 0, no restrictions.
        /// </summary>
        public void GetGatewayProtocolSetting(string Protocol, out bool Enabled, out ushort Port, out int ServerAccessMode, out int ServerAccessModeHost,
            out string ServerRestrictions, out string ServerRestrictionsHost)
        {
            // Defaults are set first, so a missing row returns them and every out parameter is
            // always assigned.
            Enabled = false;
            Port = 0;
            ServerAccessMode = ServerAccessModeHost = 0;
            ServerRestrictions = ServerRestrictionsHost = "";
            using (NpgsqlConnection conn = Open())
            {
                NpgsqlCommand cmd = new NpgsqlCommand("SELECT Enabled, Port, ServerAccessMode, ServerAccessModeHost, ServerRestrictions, ServerRestrictionsHost " +
                    "FROM PrxGatewayProtocol WHERE ProtocolName = @name", conn);
                cmd.Parameters.AddWithValue("name", Protocol);
                using (NpgsqlDataReader reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        Enabled = reader.GetBoolean(0);
                        // Checked: a stored port outside 0..65535 throws OverflowException instead
                        // of wrapping.
                        Port = checked((ushort)reader.GetInt32(1));
                        ServerAccessMode = reader.GetInt32(2);
                        ServerAccessModeHost = reader.GetInt32(3);
                        ServerRestrictions = reader.GetString(4);
                        ServerRestrictionsHost = reader.GetString(5);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the gateway's certificate: its DER data, encoding type, common name, hash and
        /// validity.
        /// </summary>
        public void SetGatewayCertificate(byte[] RawData, int EncodingType, string CommonName, byte[] Thumbprint, DateTime NotBefore, DateTime NotAfter)
        {
            StringBuilder hex = new StringBuilder();
            // Thumbprint bytes become lowercase hex, two digits each: { 0xAB, 0x01 } gives "ab01".
            foreach (byte b in Thumbprint)
            {
                hex.AppendFormat("{0:x2}", b);
            }
            using (NpgsqlConnection conn = Open())
            {
                // Always row 1, so there is only ever one gateway certificate; an update also
                // clears CertificatePassword, which an insert leaves unset.
                NpgsqlCommand cmd = new NpgsqlCommand(
                    "INSERT INTO PrxGatewayCertificate (CertificateId, CertificateFQDN, Thumbprint, CreationDate, ExpirationDate, CertificateType, CertificateData) " +
                    "VALUES (1, @cn, @thumb, @from, @to, @type, @data) " +
                    "ON CONFLICT (CertificateId) DO UPDATE SET CertificateFQDN = EXCLUDED.CertificateFQDN, Thumbprint = EXCLUDED.Thumbprint, " +
                    "CreationDate = EXCLUDED.CreationDate, ExpirationDate = EXCLUDED.ExpirationDate, CertificateType = EXCLUDED.CertificateType, " +
                    "CertificateData = EXCLUDED.CertificateData, CertificatePassword = NULL", conn);
                // A null common name or null data is stored as SQL NULL.
                cmd.Parameters.AddWithValue("cn", (object)CommonName ?? DBNull.Value);
                cmd.Parameters.AddWithValue("thumb", hex.ToString());
                cmd.Parameters.AddWithValue("from", NotBefore);
                cmd.Parameters.AddWithValue("to", NotAfter);
                // The encoding type is stored as its decimal text, so 1 becomes "1".
                cmd.Parameters.AddWithValue("type", EncodingType.ToString());
                cmd.Parameters.AddWithValue("data", (object)RawData ?? DBNull.Value);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Throws when no certificate is set. CertificateType is the encoding type, as a number.
        /// </summary>
        public void GetGatewayCertificate(out string Fqdn, out string Thumbprint, out DateTime CreationDate, out DateTime ExpirationDate,
            out string Password, out string CertificateType)
        {
            using (NpgsqlConnection conn = Open())
            {
                NpgsqlCommand cmd = new NpgsqlCommand("SELECT CertificateFQDN, Thumbprint, CreationDate, ExpirationDate, CertificatePassword, CertificateType " +
                    "FROM PrxGatewayCertificate WHERE CertificateId = 1", conn);
                using (NpgsqlDataReader reader = cmd.ExecuteReader())
                {
                    // No row 1 means no certificate was ever set.
                    if (!reader.Read())
                    {
                        throw new Exception("The gateway has no certificate.");
                    }
                    // Nullable columns come back as null; Thumbprint and the dates are read
                    // without a null check.
                    Fqdn = reader.IsDBNull(0) ? null : reader.GetString(0);
                    Thumbprint = reader.GetString(1);
                    CreationDate = reader.GetDateTime(2);
                    ExpirationDate = reader.GetDateTime(3);
                    Password = reader.IsDBNull(4) ? null : reader.GetString(4);
                    CertificateType = reader.IsDBNull(5) ? null : reader.GetString(5);
                }
            }
        }

        /// <summary>
        /// The on-demand access mode (its number) and the URL the applications come from ("" for
        /// the default one), as gateway settings.
        /// </summary>
        public void SetOnDemandAccessMode(OnDemandApplicationAccessType AccessType, string CustomURL)
        {
            // The enum is stored as the text of its number, so a value of 2 is stored as "2"; a
            // null URL is stored as empty.
            SetGatewaySetting("OnDemandApplicationAccess", ((int)AccessType).ToString());
            SetGatewaySetting("OnDemandApplicationURL", CustomURL ?? "");
        }

        /// <summary>
        /// Column is one of the fixed column names above, never caller input.
        /// </summary>
        private void WriteProtocol(string Protocol, string Column, object Value)
        {
            using (NpgsqlConnection conn = Open())
            {
                // Column is spliced into the statement text because a column name can't be a
                // parameter; only the protocol name and the value are parameters.
                NpgsqlCommand cmd = new NpgsqlCommand("INSERT INTO PrxGatewayProtocol (ProtocolName, " + Column + ") VALUES (@name, @value) " +
                    "ON CONFLICT (ProtocolName) DO UPDATE SET " + Column + " = EXCLUDED." + Column, conn);
                cmd.Parameters.AddWithValue("name", Protocol);
                // Value is a boxed bool or int, and Npgsql picks the parameter type from it.
                cmd.Parameters.AddWithValue("value", Value);
                cmd.ExecuteNonQuery();
            }
        }
    }
}
