/*
 * Serves fixed answers for the site's API and sign-in service routes on an HttpListener, for the
 * web-mode tests. One background thread takes requests one at a time. It records each path with
 * its query in Requests and picks a reply by path and Authorization header. The token fields are
 * shared between the test thread and the server thread. Tests change AccessToken to have the
 * current token refused, and a good refresh grant replaces both tokens.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Identity.Tests
{
    /// <summary>
    /// The identity manager site's API and sign-in service as 031 calls them, on an in-test
    /// HttpListener under http://127.0.0.1:PORT/pim/. API calls need Basic "gateway:gateway-key"
    /// (else "[]" like the site); userinfo takes only the current access token; a refresh grant
    /// with the current refresh token and the client's Basic credentials issues a new pair.
    /// </summary>
    class PimSite : IDisposable
    {
        /// <summary>
        /// The exact header value the API and token routes compare against.
        /// </summary>
        public const string Basic = "Basic Z2F0ZXdheTpnYXRld2F5LWtleQ==";
        public readonly string Url;
        /// <summary>
        /// Only these current values are accepted, and a successful refresh grant replaces both.
        /// </summary>
        public string AccessToken = "access-1", RefreshToken = "refresh-1";
        /// <summary>
        /// Locked while the server thread adds to it. Tests read it once their calls have
        /// completed.
        /// </summary>
        public readonly List<string> Requests = new List<string>();
        readonly HttpListener listener = new HttpListener();

        public PimSite()
        {
            // Free-port probe as in ManagerSite; the listener then claims the prefix on that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/pim/";
            probe.Stop();
            listener.Prefixes.Add(Url);
            listener.Start();
            // A background thread, so a waiting GetContext never keeps the test process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                // After Close, GetContext throws, which ends the loop.
                try { ctx = listener.GetContext(); } catch (Exception) { return; }
                var req = ctx.Request;
                // The path relative to /pim/; for example "/pim/api/AccountAuthorities" gives
                // "api/AccountAuthorities".
                string path = req.Url.AbsolutePath.Substring("/pim/".Length), auth = req.Headers["Authorization"];
                string body = new StreamReader(req.InputStream).ReadToEnd();
                lock (Requests) Requests.Add(path + req.Url.Query);
                int status = 200;
                string reply;
                // Any API route without the exact Basic header gets "[]". The search reply echoes
                // its query: the name is CORP\ plus SearchText, and friendlyName is the raw Flags
                // value. Userinfo accepts only the current access token. The token route accepts
                // only Basic credentials with a body that is exactly a refresh grant for the
                // current refresh token.
                if (path.StartsWith("api/") && auth != Basic)
                    reply = "[]";
                else if (path == "api/AccountAuthorities")
                    reply = "[\"CORP (corp.test)\",\"LAB (lab.test)\"]";
                else if (path == "api/ComputerAuthorities")
                    reply = "[\"CORP (corp.test)\"]";
                else if (path == "api/SearchForAccounts")
                    reply = "[{\"name\":\"CORP\\\\" + req.QueryString["SearchText"] + "\",\"authority\":\"" + req.QueryString["Authority"] + "\",\"friendlyName\":\"" + req.QueryString["Flags"]
                        + "\",\"emailAddress\":\"\",\"accountID\":\"S-1-5-21-1-2-3-500\",\"isGroup\":true}]";
                else if (path == "api/DistinguishedNameForComputer")
                    reply = "\"CN=" + req.QueryString["MachineName"] + ",CN=Computers,DC=corp,DC=test\"";
                else if (path == "api/MembershipsForComputer")
                    reply = "\"CN=Staff,DC=corp,DC=test;CN=Lab,DC=corp,DC=test\"";
                else if (path == "core/.well-known/openid-configuration")
                    reply = "{\"issuer\":\"" + Url + "core\",\"PIMOperationMode\":\"domain\",\"PIMPreferUPNname\":\"True\",\"PIMRequireLDAPS\":\"False\",\"PIMSignonURL\":\"" + Url + "Logon\",\"PIMSignonCookie\":\"ProxyPIM\"}";
                else if (path == "core/connect/userinfo" && auth == "Bearer " + AccessToken)
                    reply = "{\"sub\":\"S-1-5-21-1-2-3-1104\",\"name\":\"alice@corp.test\",\"PIMauthority\":\"CORP (corp.test)\",\"http://schemas.xmlsoap.org/ws/2005/05/identity/claims/emailaddress\":\"alice@corp.test\","
                        + "\"http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name\":\"Alice Archer\",\"http://schemas.xmlsoap.org/ws/2005/05/identity/claims/groups\":\"CORP\\\\Staff\"}";
                else if (path == "core/connect/token" && auth == Basic && body == "grant_type=refresh_token&refresh_token=" + RefreshToken)
                {
                    // New tokens are numbered by the request count, so the third request gives
                    // "access-3" and "refresh-3". The old refresh token then stops working.
                    AccessToken = "access-" + Requests.Count;
                    RefreshToken = "refresh-" + Requests.Count;
                    reply = "{\"access_token\":\"" + AccessToken + "\",\"refresh_token\":\"" + RefreshToken + "\",\"token_type\":\"Bearer\",\"expires_in\":300}";
                }
                else
                {
                    // A refused token request gets 400 with the OAuth invalid_grant error. Any
                    // other unmatched request gets 401 with an empty body.
                    status = path == "core/connect/token" ? 400 : 401;
                    reply = path == "core/connect/token" ? "{\"error\":\"invalid_grant\"}" : "";
                }
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = "application/json";
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        public void Dispose()
        {
            // Closing the listener stops it, which ends Serve's loop.
            listener.Close();
        }
    }
}
