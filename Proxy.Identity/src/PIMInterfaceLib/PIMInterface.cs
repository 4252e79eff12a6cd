/*
 * Answers account, computer and sign-on queries for COM clients, either through a remote web
 * service or through the local directory and machine. PIMInterface passes almost every call to a
 * backend that it creates on first use from its write-once configuration: a non-empty serverURL
 * selects PIMWebInterface, and an empty one selects LocalMachineInterface. The web backend calls
 * REST endpoints using an HTTP Basic credential built from the client id and key, and it caches
 * one discovery document that supplies the mode settings and the sign-on values. The local backend
 * reads the directory over LDAP and reads the machine's own accounts. Token validation does not go
 * through the backend: it calls the server's userinfo and token endpoints directly and falls back
 * from the access token to the refresh token. Configuration has to be complete before the first
 * call that reaches a backend, because the backend choice is then fixed.
 */
using IdentityModel.Client;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Proxy.Identity.DirectoryServices;
using Proxy.Identity.Log;
using Proxy.Interface.Log;
using ProxySDKv10;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.DirectoryServices;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Security.Claims;
using System.Text;
using System.Threading.Tasks;

namespace Proxy.Identity.PIMInterfaceLib
{
    /// <summary>
    /// COM clients create this class through the fixed Guid. ClassInterfaceType.None means no class
    /// interface is generated, so clients reach the members only through IPIMInterface2 and
    /// IPIMInterface. Each instance has its own configuration and its own lazily chosen backend,
    /// and nothing is shared between instances except the static LogManager.
    /// </summary>
    [Guid("F6323209-2910-11E2-A0AC-005056C00008")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class PIMInterface : IPIMInterface2, IPIMInterface
    {
        /// <summary>
        /// Only the configuration object is built here. No backend exists and no network or
        /// directory access happens until a member first reads Impl, so the caller can still fill
        /// in serverURL and the other settings.
        /// </summary>
        public PIMInterface()
        {
            configuration = new PIMConfiguration();
        }
        /// <summary>
        /// The format of the result depends on the backend. The web backend returns the server's
        /// string with its quotes stripped. The local backend returns memberOf distinguished names
        /// joined with ';', or "" when nothing matches or a step fails. Exceptions are not
        /// converted to COMException here, unlike in the authority properties.
        /// </summary>
        public string GetMembershipsForComputer(string Authority, string MachineName)
        {
            return Impl.GetMembershipsForComputer(Authority, MachineName);
        }
        /// <summary>
        /// The property only has a getter, so callers set values on the returned object itself. The
        /// web backend keeps this same object and reads the client id and key on every request. A
        /// client id set after the backend exists is therefore still used, but serverURL cannot
        /// change which backend was chosen.
        /// </summary>
        public IPIMConfiguration configuration { get; }
        #region IPIMInterface2 Members
        /// <summary>
        /// Returns a comma-separated list of authorities. A COMException is rethrown untouched so
        /// that its HRESULT reaches the COM caller. Any other exception is replaced by a
        /// COMException that carries only the message, so the original type and stack are not
        /// passed on.
        /// </summary>
        public string accountAuthorities
        {
            get
            {
                try
                {
                    return Impl.GetAccountAuthorities();
                }
                catch (COMException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    throw new System.Runtime.InteropServices.COMException(ex.Message);
                }
            }
        }
        /// <summary>
        /// The error handling is the same as in accountAuthorities. With the local backend the two
        /// properties return the identical string, because both use GetAllAuthorities.
        /// </summary>
        public string computerAuthorities
        {
            get
            {
                try
                {
                    return Impl.GetComputerAuthorities();
                }
                catch (COMException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    throw new System.Runtime.InteropServices.COMException(ex.Message);
                }
            }
        }
        /// <summary>
        /// No exception translation happens here. The web backend logs failures and rethrows them.
        /// The local backend logs failures and returns whatever accounts it had already collected,
        /// possibly none.
        /// </summary>
        public IPIMAccountCollection SearchForAccounts(string Authority, string SearchText, PIMSearchFlags Flags, int SizeLimit)
        {
            return Impl.SearchForAccounts(Authority, SearchText, Flags, SizeLimit);
        }
        /// <summary>
        /// The web backend asks the service. The local backend searches the directory and returns
        /// "" when the computer is not found or a step fails.
        /// </summary>
        public string GetDistinguishedNameForComputer(string Authority, string MachineName)
        {
            return Impl.GetDistinguishedNameForComputer(Authority, MachineName);
        }
        /// <summary>
        /// The local backend always returns "domain". The web backend reads the cached discovery
        /// document and throws a COMException when the value is missing or empty.
        /// </summary>
        public string GetPIMOperationMode
        {
            get
            {
                return Impl.GetPIMOperationMode();
            }
        }
        /// <summary>
        /// Returns the string form ("True" from the local backend). Callers compare text and do not
        /// receive a bool.
        /// </summary>
        public string GetPIMPreferUPNname
        {
            get
            {
                return Impl.GetPIMPreferUPNname();
            }
        }
        /// <summary>
        /// The value comes from discovery on the web backend. The local backend returns the
        /// constant "False", independent of the UseLDAPS flag it searches with.
        /// </summary>
        public string GetPIMRequireLDAPS
        {
            get
            {
                return Impl.GetPIMRequireLDAPS();
            }
        }
        /// <summary>
        /// Turns a null result into a COMException, so a COM caller sees a failure HRESULT instead
        /// of a null interface pointer. With the local backend the call never gets this far,
        /// because that backend throws first.
        /// </summary>
        public IProxyNamedValues GetPIMSignonInfo()
        {
            IProxyNamedValues sni = Impl.GetPIMSignonInfo();
            if (sni == null)
            {
                throw new COMException("ERROR in GetPIMSignonInfo");
            }
            return sni;
        }
        /// <summary>
        /// Builds an account from the claims at the server's userinfo endpoint. The raw groups
        /// claim is returned through groupMemberships without being parsed. If neither token
        /// produces claims, a COMException is thrown instead of returning a partial account.
        /// </summary>
        public IPIMAccount ValidateToken(string accessToken, string refreshToken, out string groupMemberships)
        {
            // A null claims value means "not yet validated". It carries state from the
            // access-token attempt into the refresh-token attempt and then into the final check.
            IEnumerable<Claim> claims = null;
            // Only whether each token was supplied is logged, never the token text.
            LogManager.SymeVio.WriteInfo("ValidateToken(access={0}, refresh={1})",
                String.IsNullOrEmpty(accessToken) ? "none" : "provided",
                String.IsNullOrEmpty(refreshToken) ? "none" : "provided");
            // An empty access token is treated the same as a null one, so control moves directly
            // to the refresh-token branch.
            if (accessToken != null && accessToken.Length > 0)
            {
                try
                {
                    // Blocking on .Result wraps any failure in an AggregateException; the catch
                    // below logs it and leaves claims null so the refresh token is tried next.
                    claims = GetUserInfoClaims(accessToken).Result;
                }
                catch (Exception ex)
                {
                    LogManager.SymeVio.WriteException(ex);
                }
                // claims is null here either because GetUserInfoClaims saw an error response and
                // returned null, or because the call threw and the catch above logged the
                // exception.
                if (claims == null)
                {
                    LogManager.SymeVio.WriteWarning("ValidateToken(access) failed");
                }
            }
            // The refresh token is used only when the access token was absent or its userinfo
            // lookup produced no claims; a valid access token never causes a refresh.
            if (claims == null && refreshToken != null && refreshToken.Length > 0)
            {
                try
                {
                    string rt;
                    // The new refresh token returned in rt is discarded here, so the caller keeps
                    // its old refresh token and the new access token is used only for this one
                    // userinfo lookup.
                    accessToken = RefreshToken(refreshToken, out rt);
                    // This line runs only after RefreshToken returned without throwing. A failed
                    // refresh grant skips it and goes straight to the catch.
                    LogManager.SymeVio.WriteInfo("ValidateToken used refreshToken to get new accessToken");
                    claims = GetUserInfoClaims(accessToken).Result;
                }
                catch (Exception ex)
                {
                    LogManager.SymeVio.WriteException(ex);
                }
                if (claims == null)
                {
                    LogManager.SymeVio.WriteWarning("ValidateToken(refresh) failed");
                }
            }
            // Reached when neither token yields claims; groupMemberships must be assigned before
            // throwing because it is an out parameter.
            if (claims == null)
            {
                groupMemberships = "";
                throw new System.Runtime.InteropServices.COMException("UserInfo claims is null - invalid token", -1073430426);
            }
            // Every field starts as "" so that an account can still be built when the server omits
            // some claims.
            string accountID = "", authority = "", displayName = "", friendlyName = "", email = "";
            groupMemberships = "";
            // Claims not listed are ignored, and if a type appears more than once the last value
            // wins; any field with no matching claim stays "".
            foreach (var claim in claims)
            {
                if (claim.Type == "sub") accountID = claim.Value;
                else if (claim.Type == "name") displayName = claim.Value;
                else if (claim.Type == "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/emailaddress") email = claim.Value;
                else if (claim.Type == "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name") friendlyName = claim.Value;
                else if (claim.Type == "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/groups") groupMemberships = claim.Value;
                else if (claim.Type == "PIMauthority") authority = claim.Value;
            }
            // The claim "name" becomes the account name and the emailaddress/name schema claims
            // become email and friendly name; the result is always reported as a user, never a
            // group.
            return new PIMAccount(displayName, authority, friendlyName, email, accountID, false);
        }

        /// <summary>
        /// Synchronous wrapper for COM callers; a failed refresh surfaces as an AggregateException
        /// from .Result rather than the plain Exception thrown inside.
        /// </summary>
        public string RefreshToken(string refreshTokenIn, out string refreshTokenOut)
        {
            // The one-argument call resolves to the private async overload, not to this method.
            // Item1 of the tuple is the new access token and Item2 the new refresh token, and
            // either may be null if the server left it out.
            Tuple<string, string> tuple = RefreshToken(refreshTokenIn).Result;
            refreshTokenOut = tuple.Item2;
            return tuple.Item1;
        }
        /// <summary>
        /// Gives the same tuple as the synchronous overload without blocking. When awaited, a
        /// failed grant comes out as the plain Exception thrown by the private method, not wrapped
        /// in an AggregateException.
        /// </summary>
        public async Task<Tuple<string, string>> RefreshTokenAsync(string refreshTokenIn)
        {
            return await RefreshToken(refreshTokenIn);
        }
        #endregion

        #region Impl
        /// <summary>
        /// Returns null on an error response instead of throwing. ValidateToken depends on that
        /// null to decide whether to try the refresh token.
        /// </summary>
        private async Task<IEnumerable<Claim>> GetUserInfoClaims(string token)
        {
            // serverURL always ends in '/' when non-empty, so the path is appended directly; with
            // an empty serverURL this becomes a relative path.
            var response = await new HttpClient().GetUserInfoAsync(new UserInfoRequest { Address = configuration.serverURL + "core/connect/userinfo", Token = token });
            if (response.IsError)
            {
                LogManager.SymeVio.WriteInfo("GetUserInfoClaims: error! {0}", response.Error);
                return null;
            }
            // Every claim type and value, including email and groups, is written to the info log
            // before the claims are returned.
            foreach (var claim in response.Claims)
            {
                LogManager.SymeVio.WriteInfo("Claim({0}) => {1}", claim.Type, claim.Value);
            }
            return response.Claims;
        }

        /// <summary>
        /// Sends a refresh_token grant with the configured client id and key; an error response is
        /// thrown rather than returned so callers cannot mistake it for an empty token pair.
        /// </summary>
        private async Task<Tuple<string, string>> RefreshToken(string token)
        {
            // Each call creates a new HttpClient. AuthorizationHeader tells IdentityModel to send
            // the client id and key as a Basic header instead of as form fields. When the client
            // id or key is unset, the configuration returns "" for it.
            var response = await new HttpClient().RequestRefreshTokenAsync(new RefreshTokenRequest { Address = configuration.serverURL + "core/connect/token",
                ClientId = configuration.PIMAPIClient, ClientSecret = configuration.PIMAPIKey, ClientCredentialStyle = ClientCredentialStyle.AuthorizationHeader, RefreshToken = token });
            if (response.IsError)
            {
                LogManager.SymeVio.WriteInfo("RefreshToken: error! {0}", response.Error);
                throw new Exception(response.Error);
            }
            LogManager.SymeVio.WriteInfo("TokenResponse.AccessToken received = {0}", !String.IsNullOrEmpty(response.AccessToken));
            LogManager.SymeVio.WriteInfo("TokenResponse.RefreshToken received = {0}", !String.IsNullOrEmpty(response.RefreshToken));
            // Item1 is the access token and Item2 the refresh token; either may be null if the
            // server omitted it.
            return new Tuple<string, string>(response.AccessToken, response.RefreshToken);
        }
        /// <summary>
        /// Every public call goes through this property, so the first call fixes which backend is
        /// used. Which backend is created depends only on configuration.serverURL at that moment.
        /// </summary>
        private IPIMInterfaceImpl Impl
        {
            get
            {
                // Double-checked creation under syncImpl_ so concurrent COM callers build only one
                // implementation; the inner test repeats the outer one because another thread may
                // have created it while this one waited for the lock.
                if (impl_ == null)
                {
                    lock (syncImpl_)
                    {
                        if (impl_ == null)
                        {
                            // An empty serverURL (never set, or set to null or "") selects the
                            // local directory and machine; once chosen, the implementation is
                            // fixed for the life of this object, so setting serverURL after the
                            // first call through Impl has no effect on which backend is used.
                            if (configuration.serverURL.Length > 0)
                            {
                                // The web backend receives the configuration object itself, so
                                // later changes to the client id or key are seen on its next
                                // request.
                                impl_ = new PIMWebInterface(configuration);
                            }
                            else
                            {
                                // The local backend copies the flags when it is constructed, so
                                // flags set afterwards are ignored by that backend.
                                impl_ = new LocalMachineInterface(configuration.localAccessFlags);
                            }
                        }
                    }
                }
                // Once impl_ is assigned it is never replaced or cleared for the life of this
                // object.
                return impl_;
            }
        }
        /// <summary>
        /// Stays null until Impl first creates a backend, and is assigned only while syncImpl_ is
        /// held.
        /// </summary>
        private IPIMInterfaceImpl impl_ = null;
        /// <summary>
        /// Each setting is write-once: after a non-empty value is stored, any further set throws,
        /// while setting null or "" leaves it unset and can be followed by a real value.
        /// </summary>
        private class PIMConfiguration : IPIMConfiguration
        {
            /// <summary>
            /// Both None and null count as "unset" to the write-once setters, so each setting can
            /// be set once after construction.
            /// </summary>
            public PIMConfiguration()
            {
                localAccessFlags_ = PIMLocalAccessFlags.None;
                serverURL_ = null;
            }

            /// <summary>
            /// The setter only passes the sink to LogManager through a static call. The sink is not
            /// stored on this configuration, and it has no getter.
            /// </summary>
            public IParentDiagnosticLogSink Logger
            {
                set
                {
                    LogManager.SetParentLogger(value);
                }
            }
            public PIMLocalAccessFlags localAccessFlags
            {
                get { return localAccessFlags_; }
                set
                {
                    // None counts as unset, so the flags may be set repeatedly while they remain
                    // None, but once any other value is stored they are frozen.
                    if (localAccessFlags_ != PIMLocalAccessFlags.None)
                    {
                        throw new Exception("PIMConfiguration::localAccessFlags may not be changed.");
                    }
                    localAccessFlags_ = value;
                }
            }

            /// <summary>
            /// The getter returns the stored Uri's ToString, which can differ from the text
            /// originally set, for example in the letter case of the host. It never returns null:
            /// an unset value comes back as "".
            /// </summary>
            public string serverURL
            {
                get
                {
                    if (serverURL_ != null)
                    {
                        return serverURL_.ToString();
                    }
                    return "";
                }
                set
                {
                    // After a Uri has been stored, any further set throws, even when the same URL
                    // is set again.
                    if (serverURL_ != null)
                    {
                        throw new Exception("PIMConfiguration::serverURL may not be changed.");
                    }
                    if (value != null && value.Length > 0)
                    {
                        if (value.Last<char>() != '/')
                        {
                            value += "/";
                        }
                        // Storing a Uri validates the value; a malformed URL throws here and
                        // leaves serverURL unset.
                        serverURL_ = new Uri(value);
                    }
                }
            }
            /// <summary>
            /// Returns "" when unset. With both the client id and the key unset, the Basic
            /// credential encodes just ":".
            /// </summary>
            public string PIMAPIClient
            {
                get
                {
                    if (PIMAPIClient_ == null)
                    {
                        return "";
                    }
                    return PIMAPIClient_;
                }
                set
                {
                    if (PIMAPIClient_ != null)
                    {
                        throw new Exception("PIMConfiguration::PIMAPIClient may not be changed.");
                    }
                    if (value != null && value.Length > 0)
                    {
                        PIMAPIClient_ = value;
                    }
                }
            }
            /// <summary>
            /// The key follows the same write-once rule as the client id. It is read on every web
            /// request to build the Authorization header.
            /// </summary>
            public string PIMAPIKey
            {
                get
                {
                    if (PIMAPIKey_ == null)
                    {
                        return "";
                    }
                    return PIMAPIKey_;
                }
                set
                {
                    if (PIMAPIKey_ != null)
                    {
                        throw new Exception("PIMConfiguration::PIMAPIKey may not be changed.");
                    }
                    if (value != null && value.Length > 0)
                    {
                        PIMAPIKey_ = value;
                    }
                }
            }

            /// <summary>
            /// These backing fields use None or null to mean unset. Only the public setters write
            /// them.
            /// </summary>
            private PIMLocalAccessFlags localAccessFlags_;
            private Uri serverURL_;
            private string PIMAPIClient_;
            private string PIMAPIKey_;
        }
        /// <summary>
        /// A plain data holder. The parameterless constructor and the public setters let Json.NET
        /// fill accounts by property name when the web search response is deserialized.
        /// </summary>
        public class PIMAccount : IPIMAccount
        {
            public PIMAccount()
            {
            }

            public PIMAccount(string Name,
                            string Authority,
                            string FriendlyName,
                            string EmailAddress,
                            string AccountID,
                            bool IsGroup)
            {
                name = Name;
                authority = Authority;
                friendlyName = FriendlyName;
                emailAddress = EmailAddress;
                accountID = AccountID;
                isGroup = IsGroup;
            }
            public string name { get; set; }
            public string authority { get; set; }
            public string friendlyName { get; set; }
            public string emailAddress { get; set; }
            public string accountID { get; set; }
            public bool isGroup { get; set; }
        }
        /// <summary>
        /// Wraps a list of accounts. _NewEnum provides enumeration to COM callers, and the explicit
        /// IEnumerable lets .NET code use foreach.
        /// </summary>
        public class PIMAccountCollection : IPIMAccountCollection, IEnumerable
        {
            public PIMAccountCollection()
            {
                accounts_ = new List<PIMAccount>();
            }
            /// <summary>
            /// The input is copied into a new list. A null Init, such as a JSON body of null from
            /// the web search, throws in the List constructor.
            /// </summary>
            public PIMAccountCollection(IEnumerable<PIMAccount> Init)
            {
                accounts_ = new List<PIMAccount>(Init);
            }

            /// <summary>
            /// Returns the live enumerator of the internal list. Adding or removing accounts during
            /// enumeration invalidates it.
            /// </summary>
            public IEnumerator _NewEnum()
            {
                return accounts_.GetEnumerator();
            }

            /// <summary>
            /// Lookup tries a name match first, even for an int argument, so an account whose name
            /// is "2" wins over the item at position 2; an out-of-range index or unmatched name
            /// returns null, and a null argument throws.
            /// </summary>
            public IPIMAccount Item(object varIndex)
            {
                string strIndex = varIndex.ToString();
                // Names are compared with string equality, so the match is case-sensitive and
                // ordinal. With duplicate names, Find returns the first one added.
                PIMAccount acc = accounts_.Find(account => account.name == strIndex);
                if (acc != null)
                {
                    return acc;
                }
                // The exact runtime type has to be int. A boxed short or long, which can arrive
                // from a COM variant, is not treated as a position and only gets the name match.
                if (varIndex.GetType() == typeof(int))
                {
                    int index = (int)varIndex;
                    if (index >= 0 && index < Count)
                    {
                        return accounts_[(int)varIndex];
                    }
                }
                return null;
            }

            /// <summary>
            /// Mirrors Item's name-then-index lookup, returning a bool instead of the account.
            /// </summary>
            public bool isItem(object varIndex)
            {
                // Takes the same two steps as Item, so the two methods agree on what counts as
                // present.
                string strIndex = varIndex.ToString();
                PIMAccount acc = accounts_.Find(account => account.name == strIndex);
                if (acc != null)
                {
                    return true;
                }
                if (varIndex.GetType() == typeof(int))
                {
                    int index = (int)varIndex;
                    if (index >= 0 && index < Count)
                    {
                        return true;
                    }
                }
                return false;
            }
            /// <summary>
            /// Counts every stored account, including duplicates. Item and isItem use it as the
            /// exclusive upper bound for positions.
            /// </summary>
            public System.Int32 Count
            {
                get
                {
                    return accounts_.Count;
                }
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return accounts_.GetEnumerator();
            }
            /// <summary>
            /// Accounts are appended without any duplicate check, so two accounts with the same
            /// name can coexist, and a name lookup then returns the earlier one.
            /// </summary>
            public void Add(PIMAccount item)
            {
                accounts_.Add(item);
            }
            /// <summary>
            /// PIMAccount does not override Equals, so Remove drops only the first entry that is
            /// the same object. An equal-looking copy is not removed.
            /// </summary>
            public void Remove(PIMAccount item)
            {
                accounts_.Remove(item);
            }
            private List<PIMAccount> accounts_;
        }

        /// <summary>
        /// The contract both backends implement. PIMInterface reaches a backend only through these
        /// members, so a new member must be added to both classes.
        /// </summary>
        private interface IPIMInterfaceImpl
        {
            string GetAccountAuthorities();
            string GetComputerAuthorities();
            PIMAccountCollection SearchForAccounts(string Authority,
                                                    string SearchText,
                                                    PIMSearchFlags Flags,
                                                    int SizeLimit);
            string GetDistinguishedNameForComputer(string Authority, string MachineName);
            string GetPIMOperationMode();
            string GetPIMPreferUPNname();
            string GetPIMRequireLDAPS();
            IProxyNamedValues GetPIMSignonInfo();
            string GetMembershipsForComputer(string Authority, string MachineName);
        }
        /// <summary>
        /// Keeps a reference to the shared configuration and reads serverURL, the client id and the
        /// key on every request. The discovery document is fetched at most once successfully per
        /// backend.
        /// </summary>
        private class PIMWebInterface : IPIMInterfaceImpl
        {
            public PIMWebInterface(IPIMConfiguration configuration)
            {
                // The configuration object is kept and not copied. It is also used as the lock
                // object in GetDiscoveryInformation.
                pimconfiguration_ = configuration;
            }
            /// <summary>
            /// Builds the HTTP Basic credential as base64 of UTF-8 "client:key"; a ':' inside the
            /// client id would make the split on the server ambiguous.
            /// </summary>
            private static string EncodeCredential(string userName, string password)
            {
                Encoding encoding = Encoding.UTF8;
                string credential = String.Format("{0}:{1}", userName, password);
                return Convert.ToBase64String(encoding.GetBytes(credential));
            }
            /// <summary>
            /// For client "abc" and key "k", the header value is "Basic YWJjOms=", the base64 of
            /// "abc:k".
            /// </summary>
            private string ComputeAuthorizationHeaderValue()
            {
                return "Basic " + EncodeCredential(pimconfiguration_.PIMAPIClient, pimconfiguration_.PIMAPIKey);
            }
            private PIMDiscoveryInformation GetDiscoveryInformation()
            {
                // Locks the shared configuration object so discovery runs once; a failure is
                // logged and leaves pimdiscoveryinfo_ null, so the next call retries discovery.
                lock (pimconfiguration_)
                {
                    if (pimdiscoveryinfo_ == null)
                    {
                        try
                        {
                            pimdiscoveryinfo_ = new PIMDiscoveryInformation(pimconfiguration_.serverURL);
                        }
                        catch (Exception ex)
                        {
                            LogManager.SymeVio.WriteWarning("PIMWebInterface::GetDiscoveryInformation failed on discovery");
                            LogManager.SymeVio.WriteException(ex);
                        }
                    }
                    return pimdiscoveryinfo_;
                }
            }
            /// <summary>
            /// Sends a GET to serverURL + "api/AccountAuthorities" with the Basic header, reads a
            /// JSON array of strings and joins it with commas. Any failure is logged and rethrown,
            /// and the accountAuthorities property then turns it into a COMException.
            /// </summary>
            public string GetAccountAuthorities()
            {
                string retVal = "";
                try
                {
                    // A new WebClient is created for each call. The header set-up that follows is
                    // repeated in every REST method of this class.
                    var webClient = new WebClient();
                    webClient.Encoding = Encoding.UTF8;
                    webClient.Headers.Add("Content-Type", "application/json");
                    webClient.Headers.Add("Authorization", ComputeAuthorizationHeaderValue());
                    // The endpoint path is appended directly. The configuration guarantees the
                    // trailing slash whenever serverURL is non-empty.
                    String APIUrl = pimconfiguration_.serverURL;
                    APIUrl += "api/AccountAuthorities";
                    string response = webClient.DownloadString(APIUrl);
                    // The service returns a JSON array of strings, joined here with commas; for
                    // example ["A","B"] gives "A,B", and an empty array gives "".
                    List<String> x = JsonConvert.DeserializeObject<List<String>>(response);
                    foreach (string item in x)
                    {
                        if (retVal.Length > 0)
                        {
                            retVal += ",";
                        }
                        retVal += item;
                    }
                }
                catch (Exception ex)
                {
                    LogManager.SymeVio.WriteWarning("PIMWebInterface::PIMWebInterface::GetAccountAuthorities");
                    LogManager.SymeVio.WriteException(ex);
                    throw;
                }
                LogManager.SymeVio.WriteInfo("GetAccountAuthorities returning '{0}'", retVal);
                return retVal;
            }
            /// <summary>
            /// Follows the same request, parse and comma-join steps as GetAccountAuthorities,
            /// against the api/ComputerAuthorities endpoint.
            /// </summary>
            public string GetComputerAuthorities()
            {
                string retVal = "";
                try
                {
                    var webClient = new WebClient();
                    webClient.Encoding = Encoding.UTF8;
                    webClient.Headers.Add("Content-Type", "application/json");
                    webClient.Headers.Add("Authorization", ComputeAuthorizationHeaderValue());
                    String APIUrl = pimconfiguration_.serverURL;
                    APIUrl += "api/ComputerAuthorities";
                    string response = webClient.DownloadString(APIUrl);
                    List<String> x = JsonConvert.DeserializeObject<List<String>>(response);
                    foreach (string item in x)
                    {
                        if (retVal.Length > 0)
                        {
                            retVal += ",";
                        }
                        retVal += item;
                    }
                }
                catch (Exception ex)
                {
                    LogManager.SymeVio.WriteWarning("PIMWebInterface::PIMWebInterface::GetComputerAuthorities");
                    LogManager.SymeVio.WriteException(ex);
                    throw;
                }
                LogManager.SymeVio.WriteInfo("GetComputerAuthorities returning '{0}'", retVal);
                return retVal;
            }
            /// <summary>
            /// SizeLimit is sent to the server as given. The range check that the local backend
            /// applies is not made here.
            /// </summary>
            public PIMAccountCollection SearchForAccounts(string Authority,
                                                                string SearchText,
                                                                PIMSearchFlags Flags,
                                                                int SizeLimit)
            {
                try
                {
                    var webClient = new WebClient();
                    webClient.Encoding = Encoding.UTF8;
                    webClient.Headers.Add("Content-Type", "application/json");
                    webClient.Headers.Add("Authorization", ComputeAuthorizationHeaderValue());
                    // NOTE: Using UrlEncode will convert spaces to '+' (not %20)
                    String APIUrl = pimconfiguration_.serverURL;
                    APIUrl += "api/SearchForAccounts?Authority={0}&SearchText={1}&Flags={2}&SizeLimit={3}";
                    // UrlEncode turns spaces into '+', which the service must decode as spaces in
                    // the query string.
                    Authority = WebUtility.UrlEncode(Authority);
                    SearchText = WebUtility.UrlEncode(SearchText);
                    // Flags is formatted by its enum name, not its number, so the server has to
                    // accept the name form.
                    APIUrl = String.Format(APIUrl, Authority, SearchText, Flags, SizeLimit);
                    // The JSON array is read as PIMAccount objects, so the field names and the
                    // isGroup flag come entirely from the server's response.
                    return new PIMAccountCollection(JsonConvert.DeserializeObject<List<PIMAccount>>(webClient.DownloadString(APIUrl)));
                }
                catch (Exception ex)
                {
                    LogManager.SymeVio.WriteWarning("PIMWebInterface::PIMWebInterface::SearchForAccounts");
                    LogManager.SymeVio.WriteException(ex);
                    throw;
                }
            }
            /// <summary>
            /// Authority and MachineName are URL-encoded and placed into the query string. The
            /// plain-text body is returned with its quotes trimmed.
            /// </summary>
            public string GetDistinguishedNameForComputer(string Authority, string MachineName)
            {
                try
                {
                    var webClient = new WebClient();
                    webClient.Encoding = Encoding.UTF8;
                    webClient.Headers.Add("Content-Type", "application/json");
                    webClient.Headers.Add("Authorization", ComputeAuthorizationHeaderValue());
                    String APIUrl = pimconfiguration_.serverURL;
                    APIUrl += "api/DistinguishedNameForComputer?Authority={0}&MachineName={1}";
                    Authority = WebUtility.UrlEncode(Authority);
                    MachineName = WebUtility.UrlEncode(MachineName);
                    APIUrl = String.Format(APIUrl, Authority, MachineName);
                    string retVal = webClient.DownloadString(APIUrl);
                    // The service returns a JSON string literal, so the surrounding quotes are
                    // stripped; escapes inside the string are not decoded.
                    return retVal.Trim(new char[] { '"' });
                }
                catch (Exception ex)
                {
                    LogManager.SymeVio.WriteWarning("PIMWebInterface::PIMWebInterface::GetDistinguishedNameForComputer");
                    LogManager.SymeVio.WriteException(ex);
                    throw;
                }
            }

            /// <summary>
            /// The three checks throw inside the try, so the catch logs them and rethrows them
            /// unchanged, and their HRESULT reaches the COM caller.
            /// </summary>
            public string GetPIMOperationMode()
            {
                try
                {
                    PIMDiscoveryInformation info = GetDiscoveryInformation();
                    if (info == null)
                    {
                        // E_NOINTERFACE-style HRESULT is passed to COM when discovery failed or
                        // the setting is missing or empty; the same three checks apply to each
                        // discovery setting below.
                        throw new COMException("GetPIMOperationMode has no discovery information (pimdiscoveryinfo_ == null)", -2147467262);
                    }
                    if (info._PIMOperationMode == null)
                    {
                        throw new COMException("GetPIMOperationMode has no discovery information (pimdiscoveryinfo_._PIMOperationMode == null)", -2147467262);
                    }
                    if (info._PIMOperationMode == "")
                    {
                        throw new COMException("GetPIMOperationMode has no discovery information (pimdiscoveryinfo_._PIMOperationMode == '')", -2147467262);
                    }
                    LogManager.SymeVio.WriteInfo("GetPIMOperationMode returning '{0}'", info._PIMOperationMode);
                    return info._PIMOperationMode;
                }
                catch (Exception ex)
                {
                    LogManager.SymeVio.WriteWarning("PIMWebInterface::PIMWebInterface::GetPIMOperationMode");
                    LogManager.SymeVio.WriteException(ex);
                    throw;
                }
            }

            /// <summary>
            /// Applies the same null, missing and empty checks to _PIMPreferUPNname. Its value is
            /// returned as text, not parsed.
            /// </summary>
            public string GetPIMPreferUPNname()
            {
                try
                {
                    PIMDiscoveryInformation info = GetDiscoveryInformation();
                    if (info == null)
                    {
                        throw new COMException("GetPIMPreferUPNname has no discovery information (pimdiscoveryinfo_ == null)", -2147467262);
                    }
                    if (info._PIMPreferUPNname == null)
                    {
                        throw new COMException("GetPIMPreferUPNname has no discovery information (pimdiscoveryinfo_._PIMPreferUPNname == null)", -2147467262);
                    }
                    if (info._PIMPreferUPNname == "")
                    {
                        throw new COMException("GetPIMPreferUPNname has no discovery information (pimdiscoveryinfo_._PIMPreferUPNname == '')", -2147467262);
                    }
                    LogManager.SymeVio.WriteInfo("GetPIMPreferUPNname returning '{0}'", info._PIMPreferUPNname);
                    return info._PIMPreferUPNname;
                }
                catch (Exception ex)
                {
                    LogManager.SymeVio.WriteWarning("PIMWebInterface::PIMWebInterface::GetPIMPreferUPNname");
                    LogManager.SymeVio.WriteException(ex);
                    throw;
                }
            }
            /// <summary>
            /// Applies the same checks to _PIMRequireLDAPS. Only discovery decides the value; the
            /// local UseLDAPS flag plays no part in this backend.
            /// </summary>
            public string GetPIMRequireLDAPS()
            {
                try
                {
                    PIMDiscoveryInformation info = GetDiscoveryInformation();
                    if (info == null)
                    {
                        throw new COMException("GetPIMRequireLDAPS has no discovery information (pimdiscoveryinfo_ == null)", -2147467262);
                    }
                    if (info._PIMRequireLDAPS == null)
                    {
                        throw new COMException("GetPIMRequireLDAPS has no discovery information (pimdiscoveryinfo_._PIMRequireLDAPS == null)", -2147467262);
                    }
                    if (info._PIMRequireLDAPS == "")
                    {
                        throw new COMException("GetPIMRequireLDAPS has no discovery information (pimdiscoveryinfo_._PIMRequireLDAPS == '')", -2147467262);
                    }
                    LogManager.SymeVio.WriteInfo("GetPIMRequireLDAPS returning '{0}'", info._PIMRequireLDAPS);
                    return info._PIMRequireLDAPS;
                }
                catch (Exception ex)
                {
                    LogManager.SymeVio.WriteWarning("PIMWebInterface::PIMWebInterface::GetPIMRequireLDAPS");
                    LogManager.SymeVio.WriteException(ex);
                    throw;
                }
            }

            /// <summary>
            /// Copies the whole discovery document into a named-value set. A document with no
            /// fields gives an empty set, and a missing document throws.
            /// </summary>
            public IProxyNamedValues GetPIMSignonInfo()
            {
                try
                {
                    PIMDiscoveryInformation info = GetDiscoveryInformation();
                    if (info == null)
                    {
                        throw new COMException("GetPIMSignonInfo has no discovery information (pimdiscoveryinfo_ == null)", -2147467262);
                    }
                    // The new ProxyNamedValues is used through its edit interface so that values
                    // can be added before it is returned as read-only IProxyNamedValues.
                    IProxyNamedValuesEdit sni = new ProxyNamedValues() as IProxyNamedValuesEdit;
                    // Every top-level discovery JSON field is copied as text, so nested objects or
                    // arrays arrive as their JSON text.
                    foreach (var info_param in info.Json)
                    {
                        sni.Add(info_param.Key, info_param.Value.ToString());
                    }
                    LogManager.SymeVio.WriteInfo("GetPIMSignonInfo returning {0} values", sni.Count);
                    return sni;
                }
                catch (Exception ex)
                {
                    LogManager.SymeVio.WriteWarning("PIMWebInterface::PIMWebInterface::GetPIMSignonInfo");
                    LogManager.SymeVio.WriteException(ex);
                    throw;
                }
            }
            /// <summary>
            /// Uses the same request form as GetDistinguishedNameForComputer, against the
            /// MembershipsForComputer endpoint. The server's membership string is returned with its
            /// outer quotes trimmed.
            /// </summary>
            public string GetMembershipsForComputer(string Authority, string MachineName)
            {
                try
                {
                    var webClient = new WebClient();
                    webClient.Encoding = Encoding.UTF8;
                    webClient.Headers.Add("Content-Type", "application/json");
                    webClient.Headers.Add("Authorization", ComputeAuthorizationHeaderValue());
                    String APIUrl = pimconfiguration_.serverURL;
                    APIUrl += "api/MembershipsForComputer?Authority={0}&MachineName={1}";
                    Authority = WebUtility.UrlEncode(Authority);
                    MachineName = WebUtility.UrlEncode(MachineName);
                    APIUrl = String.Format(APIUrl, Authority, MachineName);
                    string retVal = webClient.DownloadString(APIUrl);
                    return retVal.Trim(new char[] { '"' });
                }
                catch (Exception ex)
                {
                    LogManager.SymeVio.WriteWarning("PIMWebInterface::PIMWebInterface::GetMembershipsForComputer");
                    LogManager.SymeVio.WriteException(ex);
                    throw;
                }
            }
            /// <summary>
            /// The same object that PIMInterface exposes as configuration. It is read on every call
            /// and never copied.
            /// </summary>
            private IPIMConfiguration pimconfiguration_;
            /// <summary>
            /// Null until discovery first succeeds. After that it is never refreshed for the life
            /// of this backend.
            /// </summary>
            private PIMDiscoveryInformation pimdiscoveryinfo_;
        }
        /// <summary>
        /// Serves every query from the domain directory or the local machine. The two searchers are
        /// created on first use and reused, and the flags are fixed by the constructor.
        /// </summary>
        private class LocalMachineInterface : IPIMInterfaceImpl
        {
            public LocalMachineInterface(PIMLocalAccessFlags LocalAccessFlags)
            {
                localAccessFlags_ = LocalAccessFlags;
            }
            /// <summary>
            /// The account authorities and computer authorities are the same list for this backend.
            /// </summary>
            public string GetAccountAuthorities()
            {
                return GetAllAuthorities();
            }
            public string GetComputerAuthorities()
            {
                return GetAllAuthorities();
            }
            private string GetAllAuthorities()
            {
                String retVal = String.Empty;
                // Each domain is listed as "key (value)" from the domain table, and the local
                // machine name is always appended last, e.g. "CORP (corp.example.com),MYPC".
                // ParseAuthority later splits this form back apart.
                foreach (string s in ldapSearcher.DomainHash.Keys)
                {
                    if (!string.IsNullOrEmpty(retVal))
                    {
                        retVal += ",";
                    }
                    retVal += s + " (" + ldapSearcher.DomainHash[s] + ")";
                }
                if (!string.IsNullOrEmpty(retVal))
                {
                    retVal += ",";
                }
                retVal += localSearcher.MachineName;
                return retVal;
            }
            /// <summary>
            /// Created on first use and then reused. Its MachineName serves both as the last
            /// authority and as the qualifier for local account names.
            /// </summary>
            private LocalSearcher localSearcher
            {
                get
                {
                    if (localSearcher_ == null)
                    {
                        localSearcher_ = new LocalSearcher();
                    }
                    return localSearcher_;
                }
            }
            /// <summary>
            /// The UseLDAPS flag is read when the searcher is first created. The search calls also
            /// pass useLDAPS explicitly.
            /// </summary>
            private LDAPSearcher ldapSearcher
            {
                get
                {
                    if (ldapSearcher_ == null)
                    {
                        ldapSearcher_ = new LDAPSearcher((localAccessFlags_ & PIMLocalAccessFlags.UseLDAPS) != 0);
                    }
                    return ldapSearcher_;
                }
            }
            /// <summary>
            /// Splits "NAME (dns.name)" on the parentheses; an authority with no parentheses leaves
            /// dnsName unchanged, which callers start as "" to select the local machine search.
            /// </summary>
            private void ParseAuthority(string Authority, ref string netBIOSName, ref string dnsName)
            {
                // "CORP (corp.example.com)" splits into "CORP ", "corp.example.com" and "", which
                // gives NetBIOS "CORP" and DNS "corp.example.com"; the trailing empty piece is
                // ignored. "MYPC" gives a single piece, so dnsName stays "".
                string[] pieces = Authority.Split(parens);
                netBIOSName = pieces[0].Trim(new char[] { ' ' });
                if (pieces.Length > 1)
                {
                    dnsName = pieces[1].Trim(new char[] { ' ' });
                }
            }

            /// <summary>
            /// Returns accounts from the domain directory when the authority contains a DNS name,
            /// and otherwise from the local machine. Both searches stop when the limit is reached,
            /// and any failure ends with the partial results logged and returned.
            /// </summary>
            public PIMAccountCollection SearchForAccounts(string Authority,
                                                                string SearchText,
                                                                PIMSearchFlags Flags,
                                                                int SizeLimit)
            {
                // Zero means "use the maximum"; any other value outside 1..MAX_LIMIT is rejected.
                // After this, SizeLimit is never 0, so the later "SizeLimit == 0" tests never
                // hold.
                if (SizeLimit == 0)
                {
                    SizeLimit = SearchConstants.MAX_LIMIT;
                }
                else if (SizeLimit < 1 || SizeLimit > SearchConstants.MAX_LIMIT)
                {
                    throw new Exception("Limit " + SizeLimit.ToString() + " out of bounds.");
                }
                PIMAccountCollection results = new PIMAccountCollection();
                bool useLDAPS = ((localAccessFlags_ & PIMLocalAccessFlags.UseLDAPS) != 0);
                // Both names start as "". An authority without parentheses therefore leaves the
                // DNS name empty and selects the local-machine branch.
                string authorityNetBIOSName = "";
                string authorityDNSName = "";
                ParseAuthority(Authority, ref authorityNetBIOSName, ref authorityDNSName);
                LogManager.SymeVio.WriteInfo("LocalMachineInterface::SearchForAccounts('{0}', '{1}', {2}, {3}) NetBIOS={4}, DNS={5}",
                    Authority, SearchText, Flags.ToString(), SizeLimit,
                    authorityNetBIOSName, authorityDNSName);
                // A DNS name in the authority selects a directory search; otherwise the local
                // machine's accounts are searched.
                if (authorityDNSName != "")
                {
                    SearchResultCollection groups = null;
                    SearchResultCollection users = null;
                    try
                    {
                        // Groups are collected before users, so when both are requested and the
                        // limit is reached by groups, users are still searched but added beyond
                        // the limit until the first user causes the break.
                        if ((Flags & PIMSearchFlags.Groups) != 0)
                        {
                            // The limit is passed on to the directory search, and the loop below
                            // checks it again while adding accounts.
                            groups = ldapSearcher.SearchGroup(authorityDNSName, SearchText, authorityNetBIOSName, useLDAPS, SizeLimit);
                            if (groups != null)
                            {
                                if (SizeLimit == 0 || results.Count < SizeLimit)
                                {
                                    foreach (SearchResult result in groups)
                                    {
                                        PIMAccount account = new PIMAccount();
                                        account.isGroup = true;
                                        // Group names are qualified as NETBIOS\name; a missing
                                        // name or objectsid property throws and ends the whole
                                        // search, keeping only results already added.
                                        account.name = authorityNetBIOSName + "\\" + result.Properties["name"][0].ToString();
                                        account.friendlyName = result.Properties["name"][0].ToString();
                                        try
                                        {
                                            account.emailAddress = result.Properties["mail"][0].ToString();
                                        }
                                        catch (Exception)
                                        {
                                            account.emailAddress = String.Empty;
                                        }
                                        // A binary objectsid is turned into its S-1-5-... text
                                        // form. Any other type is used through ToString. Unlike in
                                        // the user loop, a failure here is not caught locally.
                                        account.accountID = result.Properties["objectsid"][0] is byte[] sid ? new SecurityIdentifier(sid, 0).ToString() : result.Properties["objectsid"][0].ToString();
                                        // The caller's full authority string is stored, not the
                                        // parsed parts, so it can be passed back unchanged into
                                        // later calls.
                                        account.authority = Authority;
                                        results.Add(account);
                                        if (results.Count >= SizeLimit)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        if ((Flags & PIMSearchFlags.Users) != 0)
                        {
                            // The user search still runs when groups already filled the limit, but
                            // the Count check below then skips adding any user.
                            users = ldapSearcher.SearchUser(authorityDNSName, SearchText, authorityNetBIOSName, useLDAPS, SizeLimit);
                            if (users != null)
                            {
                                if (SizeLimit == 0 || results.Count < SizeLimit)
                                {
                                    foreach (SearchResult result in users)
                                    {
                                        PIMAccount account = new PIMAccount();
                                        // A user without samaccountname throws here, and that
                                        // exception ends the whole search through the outer catch.
                                        String sam = result.Properties["samaccountname"][0].ToString();
                                        // PreferSAMAccountName forces DOMAIN\sam; otherwise the
                                        // UPN is used, falling back to DOMAIN\sam when the entry
                                        // has no UPN.
                                        if ((localAccessFlags_ & PIMLocalAccessFlags.PreferSAMAccountName) != 0)
                                        {
                                            // Match SAM or UPN according to requirement, so that PIM Core can resolve these to distinguished names
                                            account.name = authorityNetBIOSName + "\\" + sam;
                                        }
                                        else
                                        {
                                            try
                                            {
                                                account.name = result.Properties["userprincipalname"][0].ToString();
                                            }
                                            catch (Exception)
                                            {
                                                account.name = authorityNetBIOSName + "\\" + sam;
                                            }
                                        }
                                        // Friendly name falls back from displayname to cn to the
                                        // account name, so it is never empty.
                                        string friendlyName = String.Empty;
                                        try
                                        {
                                            friendlyName = result.Properties["displayname"][0].ToString();
                                        }
                                        catch (Exception) { }
                                        if (String.IsNullOrEmpty(friendlyName))
                                        {
                                            try
                                            {
                                                friendlyName = result.Properties["cn"][0].ToString();
                                            }
                                            catch (Exception) { }
                                        }
                                        if (String.IsNullOrEmpty(friendlyName))
                                        {
                                            friendlyName = account.name; //Use the full sanitized name as the friendly name if the friendly name is empty.
                                        }
                                        account.friendlyName = friendlyName;
                                        try
                                        {
                                            account.emailAddress = result.Properties["mail"][0].ToString();
                                        }
                                        catch (Exception)
                                        {
                                            account.emailAddress = String.Empty;
                                        }
                                        try
                                        {
                                            // For users, an unreadable SID is turned into an empty
                                            // accountID and the account is kept. In the group loop
                                            // the same failure ends the search.
                                            account.accountID = result.Properties["objectsid"][0] is byte[] sid ? new SecurityIdentifier(sid, 0).ToString() : result.Properties["objectsid"][0].ToString();
                                        }
                                        catch (Exception)
                                        {
                                            account.accountID = String.Empty;
                                        }
                                        account.authority = Authority;
                                        results.Add(account);
                                        if (results.Count >= SizeLimit)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The failure is logged and not rethrown, so a directory error reaches the
                        // caller as a shorter or empty result.
                        LogManager.SymeVio.WriteWarning("LocalMachineInterface::SearchForAccounts");
                        LogManager.SymeVio.WriteException(ex);
                    }
                    finally
                    {
                        // Search results hold unmanaged directory handles and are disposed whether
                        // or not the search failed.
                        if (groups != null)
                        {
                            groups.Dispose();
                            groups = null;
                        }
                        if (users != null)
                        {
                            users.Dispose();
                            users = null;
                        }
                    }
                }
                else
                {
                    // The local branch works with DirectoryEntry lists from localSearcher instead
                    // of directory search results.
                    List<DirectoryEntry> users = null;
                    List<DirectoryEntry> groups = null;
                    try
                    {
                        if ((Flags & PIMSearchFlags.Groups) != 0)
                        {
                            // SearchText and SizeLimit are passed on as they are. The authority's
                            // parsed NetBIOS name plays no part in local searches.
                            groups = localSearcher.SearchGroup(SearchText, SizeLimit);
                            if (groups != null)
                            {
                                if (SizeLimit == 0 || results.Count < SizeLimit)
                                {
                                    foreach (DirectoryEntry entry in groups)
                                    {
                                        PIMAccount account = new PIMAccount();
                                        // Local accounts use the machine name as qualifier, not
                                        // the authority's NetBIOS name, and have no e-mail
                                        // address.
                                        account.name = localSearcher.MachineName + "\\" + entry.Properties["name"][0].ToString();
                                        // Local accounts have the qualified name as their friendly
                                        // name, for example "MYPC\Administrators", and their
                                        // e-mail address is left unset.
                                        account.friendlyName = account.name;
                                        // The SID is expected as a byte array. Any other form
                                        // throws, and the outer catch keeps only the results added
                                        // before it.
                                        account.accountID = new SecurityIdentifier((byte[])entry.Properties["objectsid"][0], 0).ToString();
                                        account.authority = Authority;
                                        results.Add(account);
                                        if (results.Count >= SizeLimit)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        if ((Flags & PIMSearchFlags.Users) != 0)
                        {
                            users = localSearcher.SearchUser(SearchText, SizeLimit);
                            if (users != null)
                            {
                                if (SizeLimit == 0 || results.Count < SizeLimit)
                                {
                                    foreach (DirectoryEntry entry in users)
                                    {
                                        PIMAccount account = new PIMAccount();
                                        // Follows the same naming, SID and limit steps as the
                                        // local group loop above.
                                        account.name = localSearcher.MachineName + "\\" + entry.Properties["name"][0].ToString();
                                        account.friendlyName = account.name;
                                        account.accountID = new SecurityIdentifier((byte[])entry.Properties["objectsid"][0], 0).ToString();
                                        account.authority = Authority;
                                        results.Add(account);
                                        if (results.Count >= SizeLimit)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogManager.SymeVio.WriteWarning("LocalMachineInterface::SearchForAccounts");
                        LogManager.SymeVio.WriteException(ex);
                    }
                }
                return results;
            }
            /// <summary>
            /// Looks up the computer by name in the domain and returns its distinguishedName, or ""
            /// when it is not found or a step fails.
            /// </summary>
            public string GetDistinguishedNameForComputer(string Authority, string MachineName)
            {
                string distinguishedName_ = "";
                try
                {
                    string authorityNetBIOSName = "";
                    string authorityDNSName = "";
                    ParseAuthority(Authority, ref authorityNetBIOSName, ref authorityDNSName);
                    // The domain is bound by NetBIOS name; the DNS part of the authority is not
                    // used here.
                    using (DirectoryEntry domain = new DirectoryEntry("LDAP://" + authorityNetBIOSName))
                    {
                        // UseLDAPS adds Encryption to the bind; both forms use Secure and
                        // ReadonlyServer.
                        domain.AuthenticationType = ((localAccessFlags_ & PIMLocalAccessFlags.UseLDAPS) != 0)
                                                                        ? (System.DirectoryServices.AuthenticationTypes.Encryption | System.DirectoryServices.AuthenticationTypes.Secure | System.DirectoryServices.AuthenticationTypes.ReadonlyServer)
                                                                        : (System.DirectoryServices.AuthenticationTypes.Secure | System.DirectoryServices.AuthenticationTypes.ReadonlyServer);
                        using (DirectorySearcher search = new DirectorySearcher(domain))
                        {
                            // Only distinguishedName is requested, so the directory does not
                            // return any other attributes.
                            StringCollection sc = new StringCollection();
                            sc.Add("distinguishedName");
                            search.PropertiesToLoad.AddRange(sc.Cast<string>().ToArray<string>());
                            // The machine name is escaped before being put into the LDAP filter so
                            // special characters cannot change the query.
                            string filter = String.Format("(&(objectCategory=Computer)(name={0}))",
                                                                        ldapSearcher.EscapeInputString(MachineName));
                            search.Filter = filter;
                            search.SearchScope = SearchScope.Subtree;
                            // The server is asked for at most 25 entries, but FindOne keeps only
                            // the first of them.
                            search.SizeLimit = 25;
                            // Only the first matching computer is used; when none matches, or any
                            // step throws, "" is returned.
                            SearchResult result = search.FindOne();
                            if (result != null)
                            {
                                distinguishedName_ = result.Properties["distinguishedName"][0].ToString();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogManager.SymeVio.WriteWarning("LocalMachineInterface::GetDistinguishedNameForComputer");
                    LogManager.SymeVio.WriteException(ex);
                }
                return distinguishedName_;
            }


            /// <summary>
            /// The local backend returns this fixed mode. It has no discovery document to consult.
            /// </summary>
            public string GetPIMOperationMode()
            {
                return "domain";
            }
            /// <summary>
            /// A constant, whatever the PreferSAMAccountName flag says, even though that flag does
            /// change how names are built in SearchForAccounts.
            /// </summary>
            public string GetPIMPreferUPNname()
            {
                return "True";
            }
            public string GetPIMRequireLDAPS()
            {
                return "False";
            }
            /// <summary>
            /// The local backend has no sign-on service, so this always fails with a COM error.
            /// </summary>
            public IProxyNamedValues GetPIMSignonInfo()
            {
                // This is logged as an error before the throw, so any call that reaches here shows
                // up in the log.
                LogManager.SymeVio.WriteError("LocalMachineInterface::GetPIMSignonInfo no one should be calling this!");
                throw new COMException("ERROR in GetPIMSignonInfo", -2147467263);
            }
            /// <summary>
            /// Performs the same computer lookup as GetDistinguishedNameForComputer but loads
            /// memberOf. It returns "" when the computer is not found, has no memberships, or a
            /// step throws.
            /// </summary>
            public string GetMembershipsForComputer(string Authority, string MachineName)
            {
                string memberships_ = "";
                try
                {
                    string authorityNetBIOSName = "";
                    string authorityDNSName = "";
                    ParseAuthority(Authority, ref authorityNetBIOSName, ref authorityDNSName);
                    using (DirectoryEntry domain = new DirectoryEntry("LDAP://" + authorityNetBIOSName))
                    {
                        domain.AuthenticationType = ((localAccessFlags_ & PIMLocalAccessFlags.UseLDAPS) != 0)
                                                                        ? (System.DirectoryServices.AuthenticationTypes.Encryption | System.DirectoryServices.AuthenticationTypes.Secure | System.DirectoryServices.AuthenticationTypes.ReadonlyServer)
                                                                        : (System.DirectoryServices.AuthenticationTypes.Secure | System.DirectoryServices.AuthenticationTypes.ReadonlyServer);
                        using (DirectorySearcher search = new DirectorySearcher(domain))
                        {
                            StringCollection sc = new StringCollection();
                            // Only memberOf is loaded. Each of its values is one group
                            // distinguished name.
                            sc.Add("memberOf");
                            search.PropertiesToLoad.AddRange(sc.Cast<string>().ToArray<string>());
                            string filter = String.Format("(&(objectCategory=Computer)(name={0}))",
                                                                        ldapSearcher.EscapeInputString(MachineName));
                            search.Filter = filter;
                            search.SearchScope = SearchScope.Subtree;
                            search.SizeLimit = 25;
                            SearchResult result = search.FindOne();
                            if (result != null)
                            {
                                bool bSemicolon = false;
                                // Group distinguished names are joined with ';' because they
                                // themselves contain commas, e.g. "CN=A,DC=x;CN=B,DC=x".
                                foreach (string groupDN in result.Properties["memberOf"])
                                {
                                    // bSemicolon puts the ';' only between entries, so there is
                                    // neither a leading nor a trailing separator.
                                    if (bSemicolon)
                                    {
                                        memberships_ += ";";
                                    }
                                    memberships_ += groupDN.ToString();
                                    bSemicolon = true;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogManager.SymeVio.WriteWarning("LocalMachineInterface::GetMembershipsForComputer");
                    LogManager.SymeVio.WriteException(ex);
                }
                return memberships_;
            }

            private PIMLocalAccessFlags localAccessFlags_;
            private LocalSearcher localSearcher_;
            private LDAPSearcher ldapSearcher_;
            /// <summary>
            /// Shared by every instance as the separators for ParseAuthority's Split.
            /// </summary>
            static char[] parens = new char[] { '(', ')' };
        }
        #endregion

        /// <summary>
        /// Each PIMInterface instance has its own lock, which only guards the creation of that
        /// instance's backend.
        /// </summary>
        private object syncImpl_ = new object();
    }
}
