/*
 * Runs the identity manager site as a separate host process for the site tests, and provides a
 * cookie-keeping HTTP client to drive it. The constructor picks a free loopback port and seeds the
 * farm database with components, the local network and two users. It then copies the site's Views,
 * bin, Global.asax and a rewritten Web.config into a temporary folder, and starts AspNetHost.exe
 * under mono on that folder and port. It returns only once the host prints its listening line.
 * SiteCollection makes xUnit share one instance across the "site" collection, and Dispose kills
 * the host and removes the folder and database.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Data.Tests;
using Xunit;

namespace Identity.Tests
{
    /// <summary>
    /// The identity manager site (037) run by its host program from a copy of its folder, on a farm
    /// database made by ProxyDbInstallerCmd: a PIM component with an API key, a gateway component
    /// without one, the user alice (administrator with the settings right) and bob (personal, no
    /// right), and 127.0.0.0/8 as the local network.
    /// </summary>
    public class ManagerSite : IDisposable
    {
        /// <summary>
        /// Client id and API key for Basic authentication on the site's api routes. Key is the
        /// value stored for the PIM component below.
        /// </summary>
        public const string Client = "proxy.gatewaysystem", Key = "site-key";
        public readonly FarmDatabase Farm = new FarmDatabase();
        public readonly string Url;
        /// <summary>
        /// A fresh name per instance, so copied files from different runs never mix.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "pimsite-" + Guid.NewGuid().ToString("N"));
        readonly Process host;

        public ManagerSite()
        {
            // Binding to port 0 lets the system choose a free port. It is released at once so the
            // host can bind the same number.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/pim/";
            probe.Stop();
            Farm.Execute("UPDATE PrxPIMSetting SET SettingValue = @p0 WHERE SettingName = 'IdentityManagerRoot'", Url);
            // Component type 2 gets the key and type 1 gets none. The API test that sends an empty
            // key depends on the keyless one.
            Farm.Execute("INSERT INTO PrxComponent (ComponentId, ComponentType, ServerName, PIMAPIKey) VALUES (@p0, 2, 'pim', @p1), (@p2, 1, 'gateway', NULL)", Guid.NewGuid(), Key, Guid.NewGuid());
            Farm.Execute("INSERT INTO PrxConfiguration (ConfigKey, ConfigValue) VALUES ('LocalNetworkAddresses', '127.0.0.0/8')");
            // The settings mask 1 is AccessPermission.prvChangeSettings.
            Farm.Execute("SELECT UpdateUserCategory(NULL, 'alice', 'S-1-5-21-7-1001', 1::smallint, 'TESTDOM', 0::smallint, true, NULL, '', NULL, 'alice@test.example', 'Alice Archer', 0, 0, 1, 0, 0, 0)");
            // The second user has category 3 and every right mask zero, so the settings page
            // refuses them.
            Farm.Execute("SELECT UpdateUserCategory(NULL, 'bob', 'S-1-5-21-7-1002', 3::smallint, 'TESTDOM', 0::smallint, true, NULL, '', NULL, 'bob@test.example', 'Bob Baker', 0, 0, 0, 0, 0, 0)");

            string site = SiteFolder();
            Copy(Path.Combine(site, "Views"), Path.Combine(folder, "Views"));
            Copy(Path.Combine(site, "bin"), Path.Combine(folder, "bin"));
            File.Copy(Path.Combine(site, "Global.asax"), Path.Combine(folder, "Global.asax"));
            // Only the connection string changes. Single throws unless exactly one add element
            // exists.
            XDocument config = XDocument.Load(Path.Combine(site, "Web.config"));
            config.Descendants("connectionStrings").Elements("add").Single().SetAttributeValue("connectionString", Farm.ConnectionString);
            config.Save(Path.Combine(folder, "Web.config"));

            // The arguments are the host program beside the test binaries, the copied folder, the
            // port and the virtual path /pim/. The quotes keep paths with spaces as one argument.
            var psi = new ProcessStartInfo("mono", string.Format("'{0}' '{1}' {2} /pim/", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AspNetHost.exe"), folder, new Uri(Url).Port))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            // HOME points into the temporary folder, so anything the host writes under its home
            // directory is removed with the folder.
            psi.EnvironmentVariables["HOME"] = folder;
            host = Process.Start(psi);
            // Standard error is read and discarded so the host never blocks on a full error pipe.
            host.ErrorDataReceived += (sender, e) => { };
            host.BeginErrorReadLine();
            // Blocks until the host's first output line. Null means the output ended before the
            // host started listening.
            string line = host.StandardOutput.ReadLine();
            if (line == null || !line.StartsWith("listening on"))
            {
                throw new InvalidOperationException("The site's host did not start: " + line);
            }
        }

        static string SiteFolder()
        {
            // Walks up from the test binaries' folder through each parent until one holds a
            // ProxyIdentityManager folder, and throws when the root is passed without one.
            for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string site = Path.Combine(dir.FullName, "ProxyIdentityManager");
                if (Directory.Exists(site))
                    return site;
            }
            throw new DirectoryNotFoundException("ProxyIdentityManager");
        }

        /// <summary>
        /// Recursive copy. File.Copy throws if a target file already exists, which the fresh folder
        /// rules out.
        /// </summary>
        static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (string dir in Directory.GetDirectories(from))
                Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
        }

        public string StoredSetting(string name)
        {
            // The farm connection string is in Entity Framework form, and its "provider connection
            // string" part is the plain Npgsql string.
            var entity = new System.Data.Common.DbConnectionStringBuilder { ConnectionString = Farm.ConnectionString };
            using (var conn = new Npgsql.NpgsqlConnection((string)entity["provider connection string"]))
            {
                conn.Open();
                var cmd = new Npgsql.NpgsqlCommand("SELECT SettingValue FROM PrxPIMSetting WHERE SettingName = @name", conn);
                cmd.Parameters.AddWithValue("name", name);
                // Gives null when no row has that name, since ExecuteScalar returns null for an
                // empty result.
                return (string)cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// Waits until the site has restarted: a sign-in made before (held in the old application
        /// domain) is then gone.
        /// </summary>
        public void WaitForRestart(Browser signedIn)
        {
            // Up to 600 tries 100 ms apart, about a minute. A redirect to the authorize endpoint
            // shows the old sign-in is gone. Request failures while the site is down are swallowed
            // and retried.
            for (int i = 0; i < 600; i++)
            {
                try
                {
                    HttpResponseMessage answer = signedIn.Go(Url + "UserInfo", follow: false);
                    if (answer.StatusCode == HttpStatusCode.Found && answer.Headers.Location.ToString().Contains("/core/connect/authorize"))
                        return;
                }
                catch (AggregateException)
                {
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException("The site did not restart");
        }

        public void Dispose()
        {
            try
            {
                // Kill throws InvalidOperationException if the host has already exited. That is
                // ignored so the folder and database are still removed.
                host.Kill();
                host.WaitForExit(10000);
            }
            catch (InvalidOperationException)
            {
            }
            Directory.Delete(folder, true);
            Farm.Dispose();
        }
    }

    /// <summary>
    /// Binds the fixture to the "site" collection. Every test class marked with it then shares one
    /// site, and xUnit runs those tests one after another rather than in parallel.
    /// </summary>
    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<ManagerSite>
    {
    }

    /// <summary>
    /// A browser: keeps cookies, follows redirects one at a time and remembers every answer.
    /// </summary>
    public class Browser : IDisposable
    {
        readonly HttpClient client;
        public readonly List<HttpResponseMessage> Answers = new List<HttpResponseMessage>();

        public Browser()
        {
            // Automatic redirects are off so Go can follow them itself and record each hop in
            // Answers.
            client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false });
        }

        /// <summary>
        /// Sends the request, then follows its redirects; the last answer.
        /// </summary>
        public HttpResponseMessage Go(string url, Dictionary<string, string> form = null, bool follow = true)
        {
            HttpResponseMessage answer = Send(new Uri(url), form);
            // Only 3xx statuses are followed. Location is resolved against the request's URI, and
            // every follow-up is a plain GET.
            while (follow && (int)answer.StatusCode >= 300 && (int)answer.StatusCode < 400)
            {
                answer = Send(new Uri(answer.RequestMessage.RequestUri, answer.Headers.Location), null);
            }
            return answer;
        }

        HttpResponseMessage Send(Uri url, Dictionary<string, string> form)
        {
            Task<HttpResponseMessage> sending = form == null ? client.GetAsync(url) : client.PostAsync(url, new FormUrlEncodedContent(form));
            HttpResponseMessage answer = sending.Result;
            // Buffering the body lets Text read it later, any number of times.
            answer.Content.LoadIntoBufferAsync().Wait();
            Answers.Add(answer);
            return answer;
        }

        public static string Text(HttpResponseMessage answer)
        {
            return answer.Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// Opens the sign-in page for the Web Console and signs in on the sign-in service's form.
        /// </summary>
        public HttpResponseMessage SignIn(string site, string user)
        {
            // Following the Logon redirects ends on the sign-in service's form, whose URI carries
            // the authorize query.
            HttpResponseMessage form = Go(site + "Logon");
            Uri authorize = form.RequestMessage.RequestUri;
            // Turns the authorize query into form fields; for example "?client_id=x&scope=a%20b"
            // gives client_id "x" and scope "a b".
            var fields = authorize.Query.TrimStart('?').Split('&').Select(p => p.Split('='))
                .ToDictionary(p => Uri.UnescapeDataString(p[0]), p => Uri.UnescapeDataString(p[1]));
            fields["username"] = user;
            // Posts those fields, plus the user name, to the authorize path without its query,
            // then follows the redirects back to the site.
            return Go(authorize.GetLeftPart(UriPartial.Path), fields);
        }

        public void Dispose()
        {
            client.Dispose();
        }
    }
}
