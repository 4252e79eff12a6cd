using System;
using System.Collections.Generic;
using System.Reflection;
using Proxy.Log;
using ProxyHelperManaged;

namespace ProxyDbInstallerCmd
{
    class Program
    {
        static int Main(string[] args)
        {
            // Starts as failure so that only a completed inst.Run() can change it to 0.
            int retVal = 1;
            Proxy.Log.LogManager.InitializeFileLogger("ProxyDbInstallerCmd");
            Logo();         // print logo and version to the console

            DbInstaller.InstallerMode mode = DbInstaller.InstallerMode.Install;
            string sql_server_instance = "";
            string database_name = "";
            string sql_auth = "";
            string sql_username = "";
            string sql_password = "";
            Dictionary<string, string> bundle_properties = null;

            try
            {
                ParseCommandLine(args, out mode, out sql_server_instance, out database_name, out sql_auth, out sql_username, out sql_password, out bundle_properties);
                // A password of "*" asks for it interactively. Keys are read with intercept set,
                // so they are not echoed. Each key's character is appended until Enter. For
                // example, typing a, b, Enter gives "ab".
                if (sql_password == "*")
                {
                    sql_password = "";
                    Console.Write("Password: ");
                    ConsoleKeyInfo key = Console.ReadKey(true);
                    while (key.Key != ConsoleKey.Enter)
                    {
                        sql_password = sql_password + key.KeyChar.ToString();
                        key = Console.ReadKey(true);
                    }
                    Console.WriteLine("");
                }
            }
            catch (ArgumentException ae)
            {
                // ArgumentException comes from ParseCommandLine's own checks, so usage text is
                // shown; this catch must stay before the general Exception catch.
                Console.WriteLine("");
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine("Error in command line: ");
                Console.WriteLine("");
                Console.WriteLine("\t{0}", ae.Message);
                Console.ResetColor();
                LogManager.SymeVio.WriteError("ProxyDbInstallerCmd fatal error: ArgumentException");
                LogManager.SymeVio.WriteException(ae);
                Console.WriteLine("");
                Usage();
                return 1;
            }
            catch( Exception e )
            {
                // Other failures, such as an error decoding the bundle context, are reported
                // without usage text.
                Console.WriteLine("");
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine("Error in command line:");
                Console.WriteLine("");
                Console.WriteLine("\t{0}", e.Message);
                Console.WriteLine("");
                Console.WriteLine("Check log file for details.");                
                Console.ResetColor();
                Console.WriteLine("");
                LogManager.SymeVio.WriteError("ProxyDbInstallerCmd fatal error: Exception");
                LogManager.SymeVio.WriteException(e);
                Console.WriteLine("");
                return 1;
            }

            try
            {
                // Write rather than WriteLine leaves the line open; the progress handler starts
                // each message with a newline.
                Console.Write("Performing {0} on {1} database=[ {2} ]", mode, sql_server_instance, database_name);
                LogManager.SymeVio.WriteInfo("Performing {0} on {1} {2}", mode, sql_server_instance, database_name);
                // The constructor can already throw, for a missing SMO, an invalid database name
                // or a failed install-or-upgrade probe, so it sits inside this try.
                DbInstaller inst = new DbInstaller(mode, bundle_properties, sql_server_instance, database_name, sql_auth, sql_username, sql_password);
                inst.Run();
                retVal = 0;
            }
            catch (Exception e)
            {
                Console.WriteLine("");
                Console.WriteLine("");
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine("Error during execution: ");
                Console.WriteLine("");
                Console.WriteLine("{0}", e.Message);
                // Walks the whole inner-exception chain so wrapped causes reach the console; the
                // log below records only the outer message.
                for (Exception inner = e.InnerException; inner != null; inner = inner.InnerException)
                {
                    Console.WriteLine();
                    Console.WriteLine("{0}", inner.Message);
                }
                Console.WriteLine("");
                Console.WriteLine("Check the log file for further details.");
                Console.ResetColor();
                Console.WriteLine("");
                LogManager.SymeVio.WriteError("ProxyDbInstallerCmd fatal error during exection: Exception");
                LogManager.SymeVio.WriteError(e.Message);
                Console.WriteLine("");
                retVal = 1;
            }

            return retVal;
        }

        /// <summary>
        /// The first argument must exactly match one of the four lowercase verbs. Later arguments
        /// starting with '/' are switches, and /bundlecontext, /username and /password consume the
        /// next argument. Other arguments fill the server first, then the database; further ones
        /// are ignored. Example: "upgrade srv\inst mydb /sqlauth /username u" gives Upgrade, server
        /// "srv\inst", database "mydb", auth "1" and username "u".
        /// </summary>
        static void ParseCommandLine(string[] Args, out DbInstaller.InstallerMode InstallMode, out string SqlServerAndInstance, out string SqlDatabaseName, out string SqlAuthentication, out string SqlUsername, out string SqlPassword, out Dictionary<string, string> BundleProperties)
        {
            InstallMode = DbInstaller.InstallerMode.Install;
            // Null means "not yet set"; the positional filling and the final checks both rely on
            // this.
            SqlServerAndInstance = null;
            SqlDatabaseName = null;
            // "0" is the Windows-authentication default that /sqlauth or the bundle can override.
            SqlAuthentication = "0";
            SqlUsername = "";
            SqlPassword = "";
            BundleProperties = null;

            if (Args.Length < 1)
            {
                throw new ArgumentException("Not enough arguments");
            }

            int i = 0;
            if (Args[i] == "install")
            {
                InstallMode = DbInstaller.InstallerMode.Install;
            }
            else if (Args[i] == "remove")
            {
                InstallMode = DbInstaller.InstallerMode.Remove;
            }
            else if (Args[i] == "upgrade")
            {
                InstallMode = DbInstaller.InstallerMode.Upgrade;
            }
            else if (Args[i] == "installorupgrade")
            {
                InstallMode = DbInstaller.InstallerMode.InstallOrUpgrade;
            }
            else
            {
                throw new ArgumentException("Unknown command '" + Args[0] + "'");
            }

            i++;

            for (; i < Args.Length; i++)
            {
                string arg = Args[i];
                if (arg[0] == '/')
                {
                    // Bundle values overwrite anything parsed so far, and later switches or
                    // positional arguments can overwrite them again. If the bundle sets the
                    // server, the first positional argument goes to the database instead. The
                    // whole dictionary is also passed on to DbInstaller.
                    if (arg == "/bundlecontext")
                    {
                        i++;
                        if (i < Args.Length)
                        {
                            InstallUtil iu = new InstallUtil();
                            BundleProperties = iu.DecodeBundleContext(Args[i]);
                            if (BundleProperties.ContainsKey("PROXY_SQLSERVER_SERVER"))
                            {
                                SqlServerAndInstance = BundleProperties["PROXY_SQLSERVER_SERVER"];
                            }
                            if (BundleProperties.ContainsKey("PROXY_SQLSERVER_DATABASE"))
                            {
                                LogManager.SymeVio.WriteInfo("got bundle property PROXY_SQLSERVER_DATABASE");
                                SqlDatabaseName = BundleProperties["PROXY_SQLSERVER_DATABASE"];
                            }
                            if (BundleProperties.ContainsKey("PROXY_SQLSERVER_USERNAME"))
                            {
                                LogManager.SymeVio.WriteInfo("got bundle property PROXY_SQLSERVER_USERNAME");
                                SqlUsername = BundleProperties["PROXY_SQLSERVER_USERNAME"];
                            }
                            if (BundleProperties.ContainsKey("PROXY_SQLSERVER_PASSWORD"))
                            {
                                LogManager.SymeVio.WriteInfo("got bundle property PROXY_SQLSERVER_PASSWORD");
                                SqlPassword = BundleProperties["PROXY_SQLSERVER_PASSWORD"];
                            }
                            if (BundleProperties.ContainsKey("PROXY_SQLSERVER_AUTHENTICATION"))
                            {
                                SqlAuthentication = BundleProperties["PROXY_SQLSERVER_AUTHENTICATION"];
                                LogManager.SymeVio.WriteInfo("got bundle property PROXY_SQLSERVER_AUTHENTICATION: {0}", SqlAuthentication);
                            }
                        }
                        else
                        {
                            throw new ArgumentException("Missing bundlecontext parameter");
                        }
                    }
                    else if (arg == "/username")
                    {
                        i++;
                        if (i < Args.Length)
                        {
                            SqlUsername = Args[i];
                        }
                        else
                        {
                            throw new ArgumentException("Missing username parameter");
                        }
                    }
                    else if (arg == "/password")
                    {
                        i++;
                        if (i < Args.Length)
                        {
                            SqlPassword = Args[i];
                        }
                        else
                        {
                            throw new ArgumentException("Missing password parameter");
                        }
                    }
                    else if (arg == "/sqlauth")
                    {
                        // Takes no value; sets the same "1" that DbInstaller maps to SQL
                        // authentication.
                        SqlAuthentication = "1";
                    }
                    else
                    {
                        throw new ArgumentException(string.Format("Unknown switch {0} specified", arg));
                    }
                }
                else
                {
                    // Positional arguments fill whichever of server or database is still null, in
                    // that order.
                    if (SqlServerAndInstance == null)
                    {
                        SqlServerAndInstance = arg;
                    }
                    else if (SqlDatabaseName == null)
                    {
                        SqlDatabaseName = arg;
                    }
                }
            }

            // Checked only after the loop, so either positional arguments or the bundle context
            // may supply these values.
            if (SqlServerAndInstance == null)
            {
                throw new ArgumentException("Missing SQL Server and Instance parameter");
            }

            if (SqlDatabaseName == null)
            {
                throw new ArgumentException("Missing SQL Database Name parameter");
            }
        }

        static void Logo()
        {
            string @copyright = "";

            object[] attrs = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
            if (attrs != null && attrs.Length > 0)
            {
                @copyright = ((AssemblyCopyrightAttribute)attrs[0]).Copyright;
            }
            string ver = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            Console.WriteLine("{0}", @copyright);
            Console.WriteLine("Version {0} includes database schema # {1}", ver, 1003714);            
            Console.WriteLine();
        }

        static void Usage()
        {
            // The product name comes from the brand resource so that the verb descriptions name
            // the branded server.
            string productName = BrandInfoManaged.Resource1.ProductName;

            Console.WriteLine("Usage:");
            Console.WriteLine("");
            Console.WriteLine("DbInstallerCmd <install|upgrade|remove|installorupgrade> <sql server and instance> <sql database name> [/sqlauth] [/username sql-username] [/password sql-password|*]");
            Console.WriteLine("");
            Console.WriteLine(" install - Install a new database. The database will be created if not already present. If present, it must be empty.");
            Console.WriteLine(" upgrade - Upgrade an existing database. The database must exist and must already contain a valid " + productName + " Server schema.");
            Console.WriteLine(" remove - Delete an existing database. The database must exist and must already contain a valid " + productName + " Server schema.");
            Console.WriteLine(" installorupgrade - Install new database if not already present, or upgrade an existing database if a valid " + productName + " Server schema is already present.");
            Console.WriteLine("");
            Console.WriteLine("");
        }
    }
}
