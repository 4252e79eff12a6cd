// Stand-in for the client and scope models of IdentityServer3 (not served): the members the
// identity manager's Startup.Clients.cs and Startup.Scopes.cs use, read by the sign-in service
// stand-in (SignInService.cs).
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace IdentityServer3.Core.Models
{
    public enum Flows { AuthorizationCode, Implicit, Hybrid, ClientCredentials, ResourceOwner }
    public enum AccessTokenType { Jwt, Reference }
    public enum TokenUsage { ReUse, OneTimeOnly }
    public enum TokenExpiration { Sliding, Absolute }
    public enum ScopeType { Identity, Resource }

    public class Secret
    {
        public Secret(string value)
        {
            Value = value;
        }

        public string Value { get; set; }
    }

    /// <summary>
    /// Unset members take the language defaults here. IdentityServer3's Client instead starts with
    /// RequireConsent true, Flow Implicit, RefreshTokenUsage OneTimeOnly and RefreshTokenExpiration
    /// Absolute, whereas this class takes each enum's first value and false.
    /// </summary>
    public class Client
    {
        public string ClientId { get; set; }
        public string ClientName { get; set; }
        public Flows Flow { get; set; }
        public bool AllowAccessTokensViaBrowser { get; set; }
        public bool RequireConsent { get; set; }
        public bool RequireSignOutPrompt { get; set; }
        public AccessTokenType AccessTokenType { get; set; }
        /// <summary>Seconds.</summary>
        public int AccessTokenLifetime { get; set; } = 3600;
        /// <summary>Seconds.</summary>
        public int AbsoluteRefreshTokenLifetime { get; set; } = 2592000;
        public TokenUsage RefreshTokenUsage { get; set; }
        public TokenExpiration RefreshTokenExpiration { get; set; }
        public bool EnableLocalLogin { get; set; } = true;
        public List<Secret> ClientSecrets { get; set; } = new List<Secret>();
        public List<string> AllowedScopes { get; set; } = new List<string>();
        public List<string> RedirectUris { get; set; } = new List<string>();
        public List<string> PostLogoutRedirectUris { get; set; } = new List<string>();
    }

    public class ScopeClaim
    {
        public ScopeClaim(string name, bool alwaysIncludeInIdToken)
        {
            Name = name;
            AlwaysIncludeInIdToken = alwaysIncludeInIdToken;
        }

        public string Name { get; set; }
        public bool AlwaysIncludeInIdToken { get; set; }
    }

    public class Scope
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public ScopeType Type { get; set; }
        public bool Emphasize { get; set; }
        public bool ShowInDiscoveryDocument { get; set; } = true;
        public bool IncludeAllClaimsForUser { get; set; }
        public List<ScopeClaim> Claims { get; set; } = new List<ScopeClaim>();
    }

    /// <summary>
    /// The standard OpenID Connect scopes, with the claims each lets the user info endpoint give.
    /// </summary>
    public static class StandardScopes
    {
        public static Scope OpenId { get { return Identity("openid", "sub"); } }
        /// <summary>
        /// Only five profile claims are listed here; IdentityServer3's profile scope also lists
        /// claims such as nickname, picture, locale and updated_at.
        /// </summary>
        public static Scope Profile { get { return Identity("profile", "name", "family_name", "given_name", "preferred_username"); } }
        public static Scope Email { get { return Identity("email", "email", "email_verified"); } }
        public static Scope OfflineAccess { get { return new Scope { Name = "offline_access", Type = ScopeType.Resource }; } }
        public static Scope RolesAlwaysInclude { get { return new Scope { Name = "roles", Type = ScopeType.Identity, Claims = { new ScopeClaim("role", true) } }; } }
        public static Scope AllClaims { get { return new Scope { Name = "all_claims", Type = ScopeType.Identity, IncludeAllClaimsForUser = true }; } }

        static Scope Identity(string name, params string[] claims)
        {
            var scope = new Scope { Name = name, Type = ScopeType.Identity };
            foreach (string claim in claims)
            {
                scope.Claims.Add(new ScopeClaim(claim, false));
            }
            return scope;
        }
    }

    public static class HashExtensions
    {
        /// <summary>
        /// Base64 of the SHA-256 of the UTF-8 text: how client secrets are stored and compared.
        /// </summary>
        public static string Sha256(this string input)
        {
            using (var sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(input)));
            }
        }
    }
}
