// Part of the gateway service stand-in (ProxyGW, ProxyHA): its farm database, the PostgreSQL one the
// connection string named ProxyDbEntities in the program's configuration file points at (an Npgsql
// string, plain or inside an EF "provider connection string"), as the data layer (035) reads it.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.Runtime.InteropServices;
using Npgsql;

namespace ProxySDKv10
{
    internal static class FarmDb
    {
        public static string ConnectionString
        {
            get
            {
                ConnectionStringSettings setting = ConfigurationManager.ConnectionStrings["ProxyDbEntities"];
                if (setting == null)
                {
                    throw new COMException("The gateway has no farm database: no connection string ProxyDbEntities.", unchecked((int)0x80004005));
                }
                var builder = new DbConnectionStringBuilder { ConnectionString = setting.ConnectionString };
                object provider;
                return builder.TryGetValue("provider connection string", out provider) ? (string)provider : setting.ConnectionString;
            }
        }

        /// <summary>Runs the statement with its values as @p0, @p1...; returns the rows it reads.</summary>
        public static List<object[]> Query(string sql, params object[] values)
        {
            var rows = new List<object[]>();
            using (var conn = new NpgsqlConnection(ConnectionString))
            {
                conn.Open();
                var cmd = new NpgsqlCommand(sql, conn);
                for (int i = 0; i < values.Length; i++)
                {
                    cmd.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
                }
                using (NpgsqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }
    }
}
