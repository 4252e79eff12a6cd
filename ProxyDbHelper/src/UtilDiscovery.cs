using System;
using System.Collections.Generic;
using System.Net.Sockets;
using Npgsql;

namespace ProxyDbHelper
{
    public static partial class Util
    {
        /// <summary>
        /// The servers that answer, as "host,port": PostgreSQL's usual ports (5432 to 5439) on this
        /// machine, and the server PGHOST and PGPORT name. PostgreSQL has no browser service to ask
        /// the network, so Local changes nothing.
        /// </summary>
        public static List<string> FindAvailableSQLServers(bool Local)
        {
            List<string> candidates = new List<string>();
            for (int port = 5432; port < 5440; port++)
            {
                candidates.Add("127.0.0.1," + port);
            }
            string host = Environment.GetEnvironmentVariable("PGHOST");
            if (!string.IsNullOrEmpty(host) && !host.StartsWith("/"))
            {
                candidates.Insert(0, host + "," + (Environment.GetEnvironmentVariable("PGPORT") ?? "5432"));
            }
            List<string> found = new List<string>();
            foreach (string server in candidates)
            {
                string[] hostAndPort = server.Split(',');
                try
                {
                    using (TcpClient client = new TcpClient())
                    {
                        if (client.ConnectAsync(hostAndPort[0], int.Parse(hostAndPort[1])).Wait(500) && !found.Contains(server))
                        {
                            found.Add(server);
                        }
                    }
                }
                catch (Exception)
                {
                    // Not answering.
                }
            }
            return found;
        }

        /// <summary>
        /// The databases of a server, templates left out, read with the Windows-type login (the
        /// account's own, PGPASSFILE's password): no credentials are given.
        /// </summary>
        public static List<string> FindAvailableDatabases(string SqlServerAndInstance)
        {
            List<string> databases = new List<string>();
            using (NpgsqlConnection conn = OpenConnection(SqlServerAndInstance, "postgres", SqlAuthenticationType.Windows, null, null))
            {
                NpgsqlCommand cmd = new NpgsqlCommand("SELECT datname FROM pg_database WHERE NOT datistemplate ORDER BY datname", conn);
                using (NpgsqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        databases.Add(reader.GetString(0));
                    }
                }
            }
            return databases;
        }

        /// <summary>
        /// SQL Server Express lets the local Users group log in; PostgreSQL has no such login, so
        /// there is nothing to remove.
        /// </summary>
        public static void RemoveBuiltinUsersLogin(string SqlServerAndInstance, SqlAuthenticationType AuthType, string SqlUsername, string SqlPassword)
        {
        }
    }
}
