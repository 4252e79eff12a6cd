/*
 * Fetches OpenID-style discovery JSON from a server and exposes selected string values from it as
 * read-only properties. The constructor blocks on UpdateDiscoveryInformation, which sends a GET to
 * the base address plus "core/.well-known/openid-configuration" and passes the result to one of
 * the two DiscoveryResponse overloads. A non-OK status records the error state, while an OK body
 * is stored raw and parsed into a JObject. Each property reads through LookupJsonValue, which
 * throws unless a body was received and parsed and the key holds a non-empty value.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using static Proxy.Identity.Log.LogManager;
using System.Security.Cryptography.X509Certificates;

namespace Proxy.Identity.PIMInterfaceLib
{
    // Endpoints & Configuration data returned from /core/.well-known/openid-configuration
    internal class PIMDiscoveryInformation
    {
        public readonly string _BaseAddress;
        /// <summary>
        /// Starts true so that every lookup throws until a body arrives. The raw-string overload
        /// clears it and the status-code overload sets it again.
        /// </summary>
        private bool _isHttpError = true;
        private HttpStatusCode _httpErrorstatusCode;
        private string _httpErrorReason;

        public string Raw { get; protected set; }

        public JObject Json { get; protected set; }

        public string _AuthorizeEndpoint
        {
            get { return LookupJsonValue("authorization_endpoint"); }
        }

        public string _TokenEndpoint
        {
            get { return LookupJsonValue("token_endpoint"); }
        }

        public string _UserInfoEndpoint
        {
            get { return LookupJsonValue("userinfo_endpoint"); }
        }

        public string _EndSessionEndpoint
        {
            get { return LookupJsonValue("end_session_endpoint"); }
        }

        public string _CheckSessionEndpoint
        {
            get { return LookupJsonValue("check_session_iframe"); }
        }

        public string _RevocationEndpoint
        {
            get { return LookupJsonValue("revocation_endpoint"); }
        }

        public string _IntrospectionEndpoint
        {
            get { return LookupJsonValue("introspection_endpoint"); }
        }

        public string _PIMOperationMode
        {
            get { return LookupJsonValue("PIMOperationMode"); }
        }
        
        public string _PIMSignonURL
        {
            get { return LookupJsonValue("PIMSignonURL"); }
        }

        public string _PIMSignonCompleteURL
        {
            get { return LookupJsonValue("PIMSignonCompleteURL"); }
        }

        public string _PIMSignonCookie
        {
            get { return LookupJsonValue("PIMSignonCookie"); }
        }

        public string _PIMSignonWindowSize
        {
            get { return LookupJsonValue("PIMSignonWindowSize"); }
        }

        public string _PIMPreferUPNname
        {
            get { return LookupJsonValue("PIMPreferUPNname"); }
        }

        public string _PIMRequireLDAPS
        {
            get { return LookupJsonValue("PIMRequireLDAPS"); }
        }

        private string LookupJsonValue(string key)
        {
            if (_isHttpError)
            {
                throw new Exception(string.Format("LookupJsonValue({0}) Error: Discovery was either not complete or not successful (httpErrorReason={1})",
                    key, _httpErrorReason));
            }
            if (Json == null)
            {
                throw new Exception(string.Format("LookupJsonValue({0}) Error: Discovery was either not complete or not successful - no Json",
                    key));
            }

            // GetValue matches the key exactly, and a missing key yields null here, which the next
            // check turns into an exception.
            String retVal = (String)Json.GetValue(key);

            if ((retVal == null) || (retVal == ""))
            {
                throw new Exception(string.Format("LookupJsonValue({0}) Error: Discovery did not return value for key {0}", key));
            }

            return retVal;
        }

        // Constructor
        public PIMDiscoveryInformation(string BaseAddress)
        {
            _BaseAddress = BaseAddress;
            // Wait blocks the caller until the request finishes, and any exception thrown by the
            // request surfaces wrapped in an AggregateException. A non-OK status does not throw
            // here; it only leaves the object in the error state.
            UpdateDiscoveryInformation().Wait();
        }

        // Interprets response from the HTTP request the discovery information and populates the reply properties
        // Returns 0 for success; throws InvalidOperationException if parsing error
        public long DiscoveryResponse(string raw)
        {
            // The flag is cleared before parsing. If the first parse fails, Json stays null, so
            // later lookups fail on the no-Json check instead of the HTTP-error check.
            _isHttpError = false;
            Raw = raw;

            try
            {
                Json = JObject.Parse(raw);
            }
            catch (Exception ex)
            {
                SymeVio.WriteError("DiscoveryResponse failed with exception");
                SymeVio.WriteException(ex);
                SymeVio.WriteError("JSON content = {0}", raw);
                throw new System.InvalidOperationException("Invalid JSON response", ex);
            }

            return 0;
        }

        // Records the HTTP error of the discovery request
        // Returns the HTTP status code
        public long DiscoveryResponse(HttpStatusCode statusCode, string reason)
        {
            // Raw and Json keep whatever they held before, but the flag makes every lookup throw
            // regardless.
            _isHttpError = true;
            _httpErrorstatusCode = statusCode;
            _httpErrorReason = reason;

            // The numeric status becomes the result of UpdateDiscoveryInformation; for example,
            // NotFound returns 404.
            return (long) _httpErrorstatusCode;
        }
        
        // Requests the discovery information and populates the reply properties
        // Returns 0 for success; or the HTTP status code if HTTP error
        public async Task<long> UpdateDiscoveryInformation()
        {
            // Assigns the process-wide protocol setting, so this affects every later connection
            // made through ServicePointManager, not just this request.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            var handler = new HttpClientHandler() {};
            // The full discovery URL is the base address, so GetAsync("") below requests exactly
            // that URL.
            var client = new HttpClient(handler) { BaseAddress = new Uri(_BaseAddress + "core/.well-known/openid-configuration") };
            client.DefaultRequestHeaders.Accept.Clear();

            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            SymeVio.WriteDebug("UpdateDiscoveryInformation: calling GetAsync '{0}' (with Timeout={1})", client.BaseAddress, client.Timeout);

            HttpResponseMessage response = await client.GetAsync("");
            SymeVio.WriteDebug("UpdateDiscoveryInformation: got response.StatusCode: {0} ReasonPhrase: {1}",
                response?.StatusCode.ToString(), response?.ReasonPhrase);

            // Only 200 counts as success; any other status, including other 2xx codes such as 204,
            // is recorded as an error.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return DiscoveryResponse(response.StatusCode, response.ReasonPhrase);
            }
            else //HttpStatusCode.OK
            {
                var content = await response.Content.ReadAsStringAsync();
                return DiscoveryResponse(content);
            }
        }
    }
}
