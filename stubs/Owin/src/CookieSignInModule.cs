// Stand-in for the OWIN cookie and OpenID Connect sign-in middleware (Microsoft.Owin.Security.*,
// not served), as an HTTP module. A request answered 401 is sent to the sign-in service's
// authorize endpoint; the code that comes back to the redirect address is exchanged at its token
// endpoint and the user's claims read at user info (IdentityModel), then the user is signed in by
// a cookie naming a sign-in held in memory. Each request with that cookie gets the user as
// HttpContext.User: a ClaimsPrincipal (name claim "name") that also holds the access_token and
// refresh_token claims.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using IdentityModel.Client;

namespace Microsoft.Owin
{
    public class CookieSignInOptions
    {
        /// <summary>The sign-in service's address, e.g. "http://server/pim/core".</summary>
        public string Authority;
        public string ClientId;
        public string ClientSecret;
        public string RedirectUri;
        public string PostLogoutRedirectUri;
        public string Scope = "openid";
    }

    public class CookieSignInModule : IHttpModule
    {
        public const string CookieType = "Cookies";
        public const string OpenIdConnectType = "OpenIdConnect";
        internal const string EndSessionKey = "CookieSignInModule.EndSession";
        const string CookieName = ".AspNet.Cookies";

        public static CookieSignInOptions Options;

        /// <summary>
        /// Each sign-in is kept only in this process's memory, and the cookie holds just a random
        /// handle to it. This stub differs from the OWIN cookie middleware, which puts the
        /// protected ticket itself in the cookie. Here a restart empties the table, and another
        /// process never knows the sign-in.
        /// </summary>
        static readonly ConcurrentDictionary<string, ClaimsPrincipal> signIns = new ConcurrentDictionary<string, ClaimsPrincipal>();
        /// <summary>
        /// The state sent to the authorize endpoint is a random handle into this table, which keeps
        /// only the return address. This differs from the OpenID Connect middleware, which sends
        /// its protected properties inside the state itself.
        /// </summary>
        static readonly ConcurrentDictionary<string, string> pendingStates = new ConcurrentDictionary<string, string>();

        public void Init(HttpApplication application)
        {
            application.AuthenticateRequest += (sender, e) => Authenticate(((HttpApplication)sender).Context);
            application.EndRequest += (sender, e) => EndRequest(((HttpApplication)sender).Context);
        }

        public void Dispose()
        {
        }

        static void Authenticate(HttpContext ctx)
        {
            if (Options == null)
            {
                return;
            }
            HttpCookie cookie = ctx.Request.Cookies[CookieName];
            ClaimsPrincipal principal;
            if (cookie != null && signIns.TryGetValue(cookie.Value, out principal))
            {
                ctx.User = principal;
                Thread.CurrentPrincipal = principal;
            }
            string state = ctx.Request.QueryString["state"], code = ctx.Request.QueryString["code"], returnUrl;
            if (code != null && state != null && SamePath(ctx.Request.Url, Options.RedirectUri) && pendingStates.TryRemove(state, out returnUrl))
            {
                SignIn(ctx, code);
                ctx.Response.Redirect(returnUrl, false);
                ctx.ApplicationInstance.CompleteRequest();
            }
        }

        static bool SamePath(Uri url, string address)
        {
            return string.Equals(url.AbsolutePath.TrimEnd('/'), new Uri(address).AbsolutePath.TrimEnd('/'), StringComparison.OrdinalIgnoreCase);
        }

        static void SignIn(HttpContext ctx, string code)
        {
            var claims = Task.Run(async () =>
            {
                var http = new HttpClient();
                TokenResponse token = await http.RequestAuthorizationCodeTokenAsync(new AuthorizationCodeTokenRequest
                {
                    Address = Options.Authority + "/connect/token",
                    ClientId = Options.ClientId,
                    ClientSecret = Options.ClientSecret,
                    ClientCredentialStyle = ClientCredentialStyle.AuthorizationHeader,
                    Code = code,
                    RedirectUri = Options.RedirectUri,
                });
                if (token.IsError)
                {
                    throw new HttpException(401, "The sign-in service refused the code: " + token.Error);
                }
                UserInfoResponse user = await http.GetUserInfoAsync(new UserInfoRequest { Address = Options.Authority + "/connect/userinfo", Token = token.AccessToken });
                if (user.IsError)
                {
                    throw new HttpException(401, "The sign-in service refused the access token: " + user.Error);
                }
                var list = user.Claims.ToList();
                list.Add(new Claim("access_token", token.AccessToken));
                if (token.RefreshToken != null)
                {
                    list.Add(new Claim("refresh_token", token.RefreshToken));
                }
                list.Add(new Claim("expires_at", DateTime.UtcNow.AddSeconds(token.ExpiresIn).ToString("o")));
                return list;
            }).GetAwaiter().GetResult();
            var principal = new ClaimsPrincipal(new ClaimsIdentity(claims, CookieType, "name", "role"));
            string id = NewHandle();
            signIns[id] = principal;
            // The sign-in held in memory never lapses in this stub. The cookie middleware's ticket
            // expires after its ExpireTimeSpan, which is fourteen days by default.
            ctx.Response.Cookies.Add(new HttpCookie(CookieName, id) { HttpOnly = true, Path = ctx.Request.ApplicationPath, Secure = ctx.Request.IsSecureConnection });
        }

        internal static void SignOut(HttpContextBase ctx)
        {
            HttpCookie cookie = ctx.Request.Cookies[CookieName];
            ClaimsPrincipal principal;
            if (cookie != null)
            {
                signIns.TryRemove(cookie.Value, out principal);
            }
            ctx.Response.Cookies.Add(new HttpCookie(CookieName, "") { Expires = DateTime.UtcNow.AddYears(-1), HttpOnly = true, Path = ctx.Request.ApplicationPath });
        }

        static void EndRequest(HttpContext ctx)
        {
            if (Options == null)
            {
                return;
            }
            if (ctx.Items[EndSessionKey] != null)
            {
                ctx.Response.Redirect(Options.Authority + "/connect/endsession?post_logout_redirect_uri=" + Uri.EscapeDataString(Options.PostLogoutRedirectUri), false);
            }
            else if (ctx.Response.StatusCode == 401)
            {
                string state = NewHandle();
                pendingStates[state] = ctx.Request.RawUrl;
                ctx.Response.ClearContent();
                ctx.Response.Redirect(Options.Authority + "/connect/authorize?client_id=" + Uri.EscapeDataString(Options.ClientId)
                    + "&redirect_uri=" + Uri.EscapeDataString(Options.RedirectUri) + "&response_type=code&scope=" + Uri.EscapeDataString(Options.Scope)
                    + "&state=" + state, false);
            }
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
    }
}
