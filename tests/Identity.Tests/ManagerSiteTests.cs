/*
 * Drives the shared identity manager site over HTTP, both as a browser and as an API client. Tests
 * sign in through Browser.SignIn, read pages as text and pick values out of the HTML with regular
 * expressions. Token finds the anti-forgery field, Row one setting's table row, and Cookie the
 * last Set-Cookie of a name. Setting edits go through Update, which fetches a fresh token and
 * needs a JSON ok answer; the database is checked through StoredSetting. All tests share one site
 * and database, so the test that applies a setting waits for the site's restart before it ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.RegularExpressions;
using Proxy.Identity.PIMInterfaceLib;
using ProxySDKv10;
using Xunit;

namespace Identity.Tests
{
    /// <summary>
    /// The identity manager site's jobs over HTTP, from its host program (ManagerSite).
    /// </summary>
    [Collection("site")]
    public class ManagerSiteTests
    {
        readonly ManagerSite site;

        public ManagerSiteTests(ManagerSite site)
        {
            this.site = site;
        }

        /// <summary>
        /// Returns an empty string when the page has no token field, because an unmatched group's
        /// Value is empty.
        /// </summary>
        static string Token(string page)
        {
            return Regex.Match(page, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]*)\"").Groups[1].Value;
        }

        static string Cookie(Browser browser, string name)
        {
            // Searches every recorded answer, so the latest cookie set anywhere in the redirect
            // chain wins. Gives null if none was set.
            return browser.Answers.Where(a => a.Headers.Contains("Set-Cookie")).SelectMany(a => a.Headers.GetValues("Set-Cookie")).LastOrDefault(c => c.StartsWith(name + "="));
        }

        /// <summary>
        /// Edits one setting as the settings page does (its value URL-encoded); the page after.
        /// </summary>
        string Update(Browser browser, string name, string value)
        {
            string token = Token(Browser.Text(browser.Go(site.Url + "Settings")));
            // The value is escaped here and escaped again by the form encoding, matching how the
            // settings page sends it.
            HttpResponseMessage answer = browser.Go(site.Url + "Settings/UpdatePIMSetting", new Dictionary<string, string>
            {
                { "settingName", name }, { "displayName", name }, { "settingValue", Uri.EscapeDataString(value) }, { "__RequestVerificationToken", token },
            });
            // The edit endpoint gives this exact JSON even for a refused value. Refusals appear on
            // the settings page fetched next.
            Assert.Equal("{\"Status\":\"ok\",\"Message\":\"\"}", Browser.Text(answer));
            return Browser.Text(browser.Go(site.Url + "Settings"));
        }

        static string Row(string page, string name)
        {
            // Matches the first table row holding data-name="name" without crossing a closing
            // </tr>, and Singleline lets a row span lines. An empty string means no such row. The
            // name is inserted into the pattern unescaped.
            return Regex.Match(page, "<tr>(?:(?!</tr>).)*data-name=\"" + name + "\"(?:(?!</tr>).)*</tr>", RegexOptions.Singleline).Value;
        }

        string Stored(string name)
        {
            return site.StoredSetting(name);
        }

        [Fact]
        public void HomePageOffersTheJobs()
        {
            using (var browser = new Browser())
            {
                HttpResponseMessage home = browser.Go(site.Url);
                Assert.Equal(HttpStatusCode.OK, home.StatusCode);
                string page = Browser.Text(home);
                // The site is mounted at /pim/, so its links are absolute paths under it.
                Assert.Contains("href=\"/pim/Logon\"", page);
                Assert.Contains("href=\"/pim/Settings\"", page);
                Assert.DoesNotContain("Fatal startup error", page);
            }
        }

        [Fact]
        public void SignInEndsWithTheCredentialsCookie()
        {
            using (var browser = new Browser())
            {
                // An empty name is unknown, though the database function reads it as every account.
                Assert.Contains("Unknown user name.", Browser.Text(browser.SignIn(site.Url, "")));
                // A failed sign-in must leave no credentials cookie behind.
                Assert.Null(Cookie(browser, ".PROXYCredentials"));
                HttpResponseMessage done = browser.SignIn(site.Url, "alice");
                Assert.Equal(site.Url + "Logon/logonsuccess", done.RequestMessage.RequestUri.ToString());
                Assert.Contains("You are signed in", Browser.Text(done));
                string cookie = Cookie(browser, ".PROXYCredentials");
                // The cookie packs the user name and two hex tokens as u=..|a=..|r=... The library
                // test later splits it on '|' to recover the access and refresh tokens.
                Assert.Matches("^\\.PROXYCredentials=u=alice\\|a=[0-9A-F]+\\|r=[0-9A-F]+;", cookie);
                Assert.Contains("secure", cookie, StringComparison.OrdinalIgnoreCase);
                Assert.Contains("HttpOnly", cookie, StringComparison.OrdinalIgnoreCase);
            }
        }

        [Fact]
        public void SignOutEndsTheSignInAtTheService()
        {
            using (var browser = new Browser())
            {
                browser.SignIn(site.Url, "alice");
                HttpResponseMessage signOut = browser.Go(site.Url + "Home/Logout", follow: false);
                // Sign-out redirects to the service's end-session endpoint, and following it lands
                // on the site's sign-out page.
                Assert.StartsWith(site.Url + "core/connect/endsession?", signOut.Headers.Location.ToString());
                HttpResponseMessage done = browser.Go(signOut.Headers.Location.ToString());
                Assert.Equal(site.Url + "logon/logoutsuccess", done.RequestMessage.RequestUri.ToString());
                Assert.Contains("You are signed out", Browser.Text(done));
                // Afterwards a protected page sends the browser to authorize again, showing the
                // site's sign-in is gone.
                Assert.StartsWith(site.Url + "core/connect/authorize?", browser.Go(site.Url + "Settings", follow: false).Headers.Location.ToString());
            }
        }

        [Fact]
        public void SettingsPageListsEverySetting()
        {
            using (var browser = new Browser())
            {
                browser.SignIn(site.Url, "alice");
                string page = Browser.Text(browser.Go(site.Url + "Settings"));
                foreach (string name in new[] { "IdentityManagerRoot", "WebConsoleRootInternal", "WebConsoleRootExternal", "UseLocalDomain", "RequireLDAPS", "AllowMasterSSO",
                    "PreferUPNname", "UseAzureAD", "AzureADDomain", "AzureADClientId", "AzureADApplicationKey", "ExternalLoginAllowed" })
                {
                    Assert.Contains("data-name=\"" + name + "\"", page);
                }
                Assert.Contains("value=\"" + site.Url + "\"", Row(page, "IdentityManagerRoot"));
                // The seeded database has UseLocalDomain on, rendered as a selected True option.
                Assert.Contains("<option selected>True</option>", Row(page, "UseLocalDomain"));
            }
        }

        [Fact]
        public void AppliedEditIsStoredAndReadBackAfterTheRestart()
        {
            using (var other = new Browser())
            using (var browser = new Browser())
            {
                // This browser keeps a sign-in made before the restart, which WaitForRestart
                // watches for its loss.
                other.SignIn(site.Url, "bob");
                browser.SignIn(site.Url, "alice");
                // A URI keeps its own escapes.
                string page = Update(browser, "WebConsoleRootExternal", "https://gw.test.example/a%20b");
                Assert.Contains("(modified)", Row(page, "WebConsoleRootExternal"));
                // Not following the redirect lets the test see that applying sends the browser to
                // the site root.
                HttpResponseMessage applied = browser.Go(site.Url + "Settings/ApplyPIMSetting", new Dictionary<string, string> { { "__RequestVerificationToken", Token(page) } }, follow: false);
                Assert.Equal(site.Url, applied.Headers.Location.ToString());
                Assert.Equal("https://gw.test.example/a%20b/", Stored("WebConsoleRootExternal"));
                // Applying restarts the site, so the test waits before reading the value back.
                site.WaitForRestart(other);
            }
            // A new browser, because sign-ins made before the restart no longer hold.
            using (var browser = new Browser())
            {
                browser.SignIn(site.Url, "alice");
                string row = Row(Browser.Text(browser.Go(site.Url + "Settings")), "WebConsoleRootExternal");
                Assert.Contains("value=\"https://gw.test.example/a%20b/\"", row);
                Assert.DoesNotContain("(modified)", row);
            }
        }

        [Fact]
        public void CancelDropsTheEdit()
        {
            using (var browser = new Browser())
            {
                browser.SignIn(site.Url, "alice");
                // Read before the edit, so the test can show that both page and database return to
                // it.
                string before = Stored("WebConsoleRootInternal");
                string page = Update(browser, "WebConsoleRootInternal", "http://console.test.example/");
                Assert.Contains("value=\"http://console.test.example/\"", Row(page, "WebConsoleRootInternal"));
                // Cancel is a POST carrying only the token. It leads back to the settings page,
                // which must show the stored value unmarked.
                HttpResponseMessage cancelled = browser.Go(site.Url + "Settings/CancelPIMSetting", new Dictionary<string, string> { { "__RequestVerificationToken", Token(page) } });
                string row = Row(Browser.Text(cancelled), "WebConsoleRootInternal");
                Assert.Contains("value=\"" + before + "\"", row);
                Assert.DoesNotContain("(modified)", row);
                Assert.Equal(before, Stored("WebConsoleRootInternal"));
            }
        }

        [Fact]
        public void ValuesNotOfTheSettingsTypeAreRefused()
        {
            using (var browser = new Browser())
            {
                browser.SignIn(site.Url, "alice");
                // Both refused edits still get the ok JSON inside Update. The error shows on the
                // following page, and the row stays unmarked.
                string page = Update(browser, "RequireLDAPS", "maybe");
                Assert.Contains("Invalid setting value maybe", page);
                Assert.DoesNotContain("(modified)", Row(page, "RequireLDAPS"));
                page = Update(browser, "WebConsoleRootInternal", "ftp://console.test.example/");
                // The page HTML-encodes the message, so its angle brackets appear as entities.
                Assert.Contains("http://&lt;server&gt; or https://&lt;server&gt; format", page);
                Assert.DoesNotContain("(modified)", Row(page, "WebConsoleRootInternal"));
            }
        }

        [Fact]
        public void UserWithoutTheSettingsRightIsRefused()
        {
            using (var browser = new Browser())
            {
                browser.SignIn(site.Url, "bob");
                string page = Browser.Text(browser.Go(site.Url + "Settings"));
                Assert.Contains("Access not allowed", page);
                // For a user without the right, no setting rows are rendered at all.
                Assert.DoesNotContain("data-name=", page);
            }
        }

        [Fact]
        public void UserInfoShowsTheSignedInAccount()
        {
            using (var browser = new Browser())
            {
                browser.SignIn(site.Url, "alice");
                string page = Browser.Text(browser.Go(site.Url + "UserInfo"));
                foreach (string cell in new[] { "<th>Id</th><td>S-1-5-21-7-1001</td>", "<th>Authority</th><td>TESTDOM</td>", "<th>Friendly Name</th><td>Alice Archer</td>",
                    "<th>User Category</th><td>Administrative</td>", "<th>Client IP Address</th><td>127.0.0.1 (internal)</td>" })
                {
                    Assert.Contains(cell, page);
                }
            }
        }

        string Api(string path, string key)
        {
            using (var client = new HttpClient())
            {
                // Basic credentials are the base64 of "client:key" in UTF-8.
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(ManagerSite.Client + ":" + key)));
                return client.GetStringAsync(site.Url + "api/" + path).Result;
            }
        }

        [Fact]
        public void ApiAnswersOnlyAClientWithAKey()
        {
            // A valid key gets a non-empty JSON string array. Refused calls still succeed at the
            // HTTP level, but return an empty value of the route's type: [] for lists, null for a
            // search, "" for a name.
            Assert.Matches("^\\[\".+\"\\]$", Api("AccountAuthorities", ManagerSite.Key));
            Assert.Equal("[]", Api("AccountAuthorities", "wrong"));
            // The gateway component has no key: an empty one is no key.
            Assert.Equal("[]", Api("ComputerAuthorities", ""));
            Assert.Equal("null", Api("SearchForAccounts?Authority=TESTDOM&SearchText=al&Flags=Users&SizeLimit=5", "wrong"));
            Assert.Equal("\"\"", Api("DistinguishedNameForComputer?Authority=TESTDOM&MachineName=ws1", "wrong"));
        }

        [Fact]
        public void AccountLookupLibraryWorksAgainstTheSite()
        {
            var pim = new PIMInterface();
            // Setting serverURL puts the library in web mode against the site, using the PIM
            // component's credentials.
            pim.configuration.serverURL = site.Url;
            pim.configuration.PIMAPIClient = ManagerSite.Client;
            pim.configuration.PIMAPIKey = ManagerSite.Key;
            // The library joins the API's authorities with commas, so both lists must match in
            // content and order.
            Assert.Equal(string.Join(",", Newtonsoft.Json.JsonConvert.DeserializeObject<string[]>(Api("AccountAuthorities", ManagerSite.Key))), pim.accountAuthorities);
            Assert.Equal("LocalDomain", pim.GetPIMOperationMode);
            var info = pim.GetPIMSignonInfo().Cast<IProxyNamedValue>().ToDictionary(v => v.name, v => v.value);
            Assert.Equal(".PROXYCredentials", info["PIMSignonCookie"]);
            Assert.Equal(site.Url + "logon/", info["PIMSignonURL"]);

            using (var browser = new Browser())
            {
                browser.SignIn(site.Url, "alice");
                // Keeps the part before the first ';' and splits it on '|'. parts[1] is "a=..."
                // and parts[2] is "r=...", and Substring(2) drops those prefixes.
                string[] parts = Cookie(browser, ".PROXYCredentials").Split(';')[0].Split('|');
                string access = parts[1].Substring(2), refresh = parts[2].Substring(2);
                IPIMAccount account = pim.ValidateToken(access, refresh, out string groups);
                Assert.Equal(new[] { "alice", "TESTDOM", "S-1-5-21-7-1001", "Alice Archer", "alice@test.example" },
                    new[] { account.name, account.authority, account.accountID, account.friendlyName, account.emailAddress });
                // A bad access token with a good refresh token still resolves the account.
                Assert.Equal("alice", pim.ValidateToken("not-a-token", refresh, out groups).name);
                string renewed = pim.RefreshToken(refresh, out string refreshOut);
                Assert.NotEqual(access, renewed);
                // Here the refresh token comes back unchanged while the access token is new.
                Assert.Equal(refresh, refreshOut);
                // When both tokens are bad, the library throws a COMException.
                Assert.Throws<System.Runtime.InteropServices.COMException>(() => pim.ValidateToken("not-a-token", "not-a-token", out groups));
            }
        }

        [Fact]
        public void UnknownPageShowsTheErrorPage()
        {
            using (var browser = new Browser())
            {
                // Unknown routes render the site's error page with the status, not a bare 404.
                string page = Browser.Text(browser.Go(site.Url + "NoSuchPage"));
                Assert.Contains("<h1>Error</h1>", page);
                Assert.Contains("404: Not Found", page);
            }
        }
    }
}
