// Stand-in for the IdentityServer3 sign-in service the identity manager hosts under /core (not
// served). A plain OpenID Connect provider over the clients and scopes the site hands in:
// discovery (with the site's own entries), an authorize form that signs in an account the site's
// FindUser knows by name (no password: the directory check of the real service is not rebuilt),
// the token endpoint (authorization_code and refresh_token grants, client secrets compared as
// Sha256), user info for reference access tokens, and end session. Codes and tokens live in memory.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using IdentityServer3.Core.Models;
using Newtonsoft.Json;

namespace IdentityServer3.Core
{
    public class SignInServiceOptions
    {
        /// <summary>Application-relative path the service answers under, e.g. "~/core".</summary>
        public string Path = "~/core";
        public Func<IEnumerable<Client>> Clients;
        public IEnumerable<Scope> Scopes;
        /// <summary>The claims of the account of that name, or null when there is none.</summary>
        public Func<string, IEnumerable<Claim>> FindUser;
        /// <summary>Extra entries of the discovery document.</summary>
        public Func<IDictionary<string, object>> DiscoveryCustomEntries;
    }

    /// <summary>
    /// Registered as an HTTP module; answers every request under Options.Path.
    /// </summary>
    public class SignInService : IHttpModule
    {
        public static SignInServiceOptions Options;

        class Grant
        {
            public Client Client;
            public List<Claim> Claims;
            public string[] Scopes;
            public string RedirectUri;
            public DateTime Expires;
        }

        static readonly ConcurrentDictionary<string, Grant> codes = new ConcurrentDictionary<string, Grant>();
        static readonly ConcurrentDictionary<string, Grant> accessTokens = new ConcurrentDictionary<string, Grant>();
        static readonly ConcurrentDictionary<string, Grant> refreshTokens = new ConcurrentDictionary<string, Grant>();

        public void Init(HttpApplication context)
        {
            context.BeginRequest += (sender, e) =>
            {
                HttpContext ctx = ((HttpApplication)sender).Context;
                string path = ctx.Request.AppRelativeCurrentExecutionFilePath;
                if (Options != null && path.StartsWith(Options.Path + "/", StringComparison.OrdinalIgnoreCase))
                {
                    Process(ctx, path.Substring(Options.Path.Length));
                    ((HttpApplication)sender).CompleteRequest();
                }
            };
        }

        public void Dispose()
        {
        }

        static void Process(HttpContext ctx, string path)
        {
            HttpResponse response = ctx.Response;
            response.Cache.SetCacheability(HttpCacheability.NoCache);
            switch (path.ToLowerInvariant())
            {
                case "/.well-known/openid-configuration":
                    Json(response, Discovery(ctx));
                    break;
                case "/connect/authorize":
                    Authorize(ctx);
                    break;
                case "/connect/token":
                    Token(ctx);
                    break;
                case "/connect/userinfo":
                    UserInfo(ctx);
                    break;
                case "/connect/endsession":
                    EndSession(ctx);
                    break;
                default:
                    response.StatusCode = 404;
                    break;
            }
        }

        static string BaseUrl(HttpContext ctx)
        {
            Uri url = ctx.Request.Url;
            return url.GetLeftPart(UriPartial.Authority) + VirtualPathUtility.ToAbsolute(Options.Path);
        }

        static Dictionary<string, object> Discovery(HttpContext ctx)
        {
            string issuer = BaseUrl(ctx);
            var document = new Dictionary<string, object>
            {
                { "issuer", issuer },
                { "authorization_endpoint", issuer + "/connect/authorize" },
                { "token_endpoint", issuer + "/connect/token" },
                { "userinfo_endpoint", issuer + "/connect/userinfo" },
                { "end_session_endpoint", issuer + "/connect/endsession" },
                { "scopes_supported", Options.Scopes.Where(s => s.ShowInDiscoveryDocument).Select(s => s.Name).ToArray() },
                { "response_types_supported", new[] { "code" } },
                { "grant_types_supported", new[] { "authorization_code", "refresh_token" } },
                { "token_endpoint_auth_methods_supported", new[] { "client_secret_basic", "client_secret_post" } },
            };
            if (Options.DiscoveryCustomEntries != null)
            {
                foreach (var entry in Options.DiscoveryCustomEntries())
                {
                    document[entry.Key] = entry.Value;
                }
            }
            return document;
        }

        static void Authorize(HttpContext ctx)
        {
            HttpRequest request = ctx.Request;
            NameValueCollection query = request.HttpMethod == "POST" ? request.Form : request.QueryString;
            Client client = Options.Clients().FirstOrDefault(c => c.ClientId == query["client_id"]);
            string redirectUri = query["redirect_uri"];
            // A bad client or redirect_uri gets a 400 JSON error here, where IdentityServer3 shows
            // its error page; only the code response type is accepted, while the real service also
            // serves the implicit and hybrid flows.
            if (client == null || !client.RedirectUris.Contains(redirectUri) || query["response_type"] != "code")
            {
                Error(ctx.Response, 400, "invalid_request");
                return;
            }
            // No sign-in cookie is set or read, so every authorize request shows this form again,
            // where IdentityServer3 keeps a session and hands a user already signed in a code at
            // once.
            string message = null;
            if (request.HttpMethod == "POST")
            {
                IEnumerable<Claim> claims = Options.FindUser(request.Form["username"] ?? "");
                if (claims != null)
                {
                    string code = NewHandle();
                    // Requested scopes the client may not use are dropped silently, where
                    // IdentityServer3 rejects the request with invalid_scope; the code lives five
                    // minutes whatever the client's AuthorizationCodeLifetime says.
                    codes[code] = new Grant
                    {
                        Client = client,
                        Claims = claims.ToList(),
                        Scopes = (query["scope"] ?? "").Split(' ').Intersect(client.AllowedScopes).ToArray(),
                        RedirectUri = redirectUri,
                        Expires = DateTime.UtcNow.AddMinutes(5),
                    };
                    string location = redirectUri + (redirectUri.Contains("?") ? "&" : "?") + "code=" + Uri.EscapeDataString(code);
                    if (query["state"] != null)
                    {
                        location += "&state=" + Uri.EscapeDataString(query["state"]);
                    }
                    ctx.Response.Redirect(location, false);
                    return;
                }
                message = "Unknown user name.";
            }
            var form = new StringBuilder();
            form.Append("<!DOCTYPE html><html><head><title>Sign in</title></head><body><h1>Sign in</h1>");
            form.AppendFormat("<p>{0}</p>", HttpUtility.HtmlEncode(client.ClientName));
            if (message != null)
            {
                form.AppendFormat("<p class=\"error\">{0}</p>", HttpUtility.HtmlEncode(message));
            }
            form.Append("<form method=\"post\">");
            foreach (string key in new[] { "client_id", "redirect_uri", "response_type", "scope", "state", "nonce" })
            {
                if (query[key] != null)
                {
                    form.AppendFormat("<input type=\"hidden\" name=\"{0}\" value=\"{1}\">", key, HttpUtility.HtmlAttributeEncode(query[key]));
                }
            }
            form.Append("<label>User name <input name=\"username\" autofocus></label> <button type=\"submit\">Sign in</button></form></body></html>");
            ctx.Response.ContentType = "text/html";
            ctx.Response.Write(form.ToString());
        }

        static void Token(HttpContext ctx)
        {
            HttpRequest request = ctx.Request;
            Client client = AuthenticateClient(request);
            if (request.HttpMethod != "POST" || client == null)
            {
                Error(ctx.Response, 401, "invalid_client");
                return;
            }
            Grant grant;
            string refreshToken;
            switch (request.Form["grant_type"])
            {
                case "authorization_code":
                    if (!codes.TryRemove(request.Form["code"] ?? "", out grant) || grant.Client.ClientId != client.ClientId
                        || grant.RedirectUri != request.Form["redirect_uri"] || grant.Expires < DateTime.UtcNow)
                    {
                        Error(ctx.Response, 400, "invalid_grant");
                        return;
                    }
                    refreshToken = null;
                    if (grant.Scopes.Contains("offline_access"))
                    {
                        refreshToken = NewHandle();
                        // The refresh token lasts the client's AbsoluteRefreshTokenLifetime from
                        // now; the client's sliding expiration setting is not applied as
                        // IdentityServer3 applies it.
                        refreshTokens[refreshToken] = new Grant { Client = client, Claims = grant.Claims, Scopes = grant.Scopes, Expires = DateTime.UtcNow.AddSeconds(client.AbsoluteRefreshTokenLifetime) };
                    }
                    break;
                case "refresh_token":
                    refreshToken = request.Form["refresh_token"] ?? "";
                    if (!refreshTokens.TryGetValue(refreshToken, out grant) || grant.Client.ClientId != client.ClientId || grant.Expires < DateTime.UtcNow)
                    {
                        Error(ctx.Response, 400, "invalid_grant");
                        return;
                    }
                    if (client.RefreshTokenUsage == TokenUsage.OneTimeOnly)
                    {
                        refreshTokens.TryRemove(refreshToken, out grant);
                        refreshToken = NewHandle();
                        refreshTokens[refreshToken] = grant;
                    }
                    break;
                default:
                    Error(ctx.Response, 400, "unsupported_grant_type");
                    return;
            }
            // The access token is always a random handle, never a JWT whatever the client's
            // AccessTokenType, and no id_token is returned even when openid was granted, unlike
            // IdentityServer3.
            string accessToken = NewHandle();
            accessTokens[accessToken] = new Grant { Client = client, Claims = grant.Claims, Scopes = grant.Scopes, Expires = DateTime.UtcNow.AddSeconds(client.AccessTokenLifetime) };
            var answer = new Dictionary<string, object> { { "access_token", accessToken }, { "token_type", "Bearer" }, { "expires_in", client.AccessTokenLifetime } };
            if (refreshToken != null)
            {
                answer["refresh_token"] = refreshToken;
            }
            Json(ctx.Response, answer);
        }

        /// <summary>
        /// The client named by Basic authentication or by the form's client_id and client_secret,
        /// when one of its secrets is the Sha256 of the secret given.
        /// </summary>
        static Client AuthenticateClient(HttpRequest request)
        {
            string id = request.Form["client_id"], secret = request.Form["client_secret"];
            string header = request.Headers["Authorization"];
            if (header != null && header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    string pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim()));
                    int colon = pair.IndexOf(':');
                    id = Uri.UnescapeDataString(pair.Substring(0, colon));
                    secret = Uri.UnescapeDataString(pair.Substring(colon + 1));
                }
                catch (Exception)
                {
                    return null;
                }
            }
            if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(secret))
            {
                return null;
            }
            string hash = secret.Sha256();
            return Options.Clients().FirstOrDefault(c => c.ClientId == id && c.ClientSecrets.Any(s => s.Value == hash));
        }

        static void UserInfo(HttpContext ctx)
        {
            string header = ctx.Request.Headers["Authorization"] ?? "";
            string token = header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? header.Substring(7).Trim() : ctx.Request.Form["access_token"];
            Grant grant;
            if (string.IsNullOrEmpty(token) || !accessTokens.TryGetValue(token, out grant) || grant.Expires < DateTime.UtcNow)
            {
                ctx.Response.AddHeader("WWW-Authenticate", "Bearer error=\"invalid_token\"");
                Error(ctx.Response, 401, "invalid_token");
                return;
            }
            // The claims of the scopes granted (all of them for a scope that includes all claims).
            List<Scope> scopes = Options.Scopes.Where(s => grant.Scopes.Contains(s.Name)).ToList();
            bool all = scopes.Any(s => s.IncludeAllClaimsForUser);
            var names = new HashSet<string>(scopes.SelectMany(s => s.Claims).Select(c => c.Name)) { "sub" };
            var answer = new Dictionary<string, object>();
            foreach (Claim claim in grant.Claims.Where(c => all || names.Contains(c.Type)))
            {
                answer[claim.Type] = claim.Value;
            }
            Json(ctx.Response, answer);
        }

        /// <summary>
        /// Nothing is signed out, as no session exists; the redirect is matched against the
        /// post-logout URIs of any client, without the id_token_hint IdentityServer3 asks for.
        /// </summary>
        static void EndSession(HttpContext ctx)
        {
            string redirect = ctx.Request.QueryString["post_logout_redirect_uri"];
            if (redirect != null && Options.Clients().Any(c => c.PostLogoutRedirectUris.Contains(redirect)))
            {
                ctx.Response.Redirect(redirect, false);
                return;
            }
            ctx.Response.ContentType = "text/html";
            ctx.Response.Write("<!DOCTYPE html><html><head><title>Signed out</title></head><body><p>You are now signed out.</p></body></html>");
        }

        static string NewHandle()
        {
            byte[] bytes = new byte[32];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(bytes);
            }
            return BitConverter.ToString(bytes).Replace("-", "");
        }

        static void Error(HttpResponse response, int status, string error)
        {
            response.StatusCode = status;
            Json(response, new Dictionary<string, object> { { "error", error } });
        }

        static void Json(HttpResponse response, object value)
        {
            response.ContentType = "application/json";
            response.Write(JsonConvert.SerializeObject(value));
        }
    }
}
