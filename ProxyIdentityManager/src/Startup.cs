/*
 * Configures the sign-in service and the site's cookie sign-in from the startup settings held in
 * GlobalState. Configuration must run before either is used. It first gives the service its path,
 * clients, scopes, user lookup and extra discovery entries, which publish the operation mode and
 * sign-on URLs. It then reads the identity manager's API key from the database and hands it to the
 * cookie sign-in as its client secret. FindUser is the lookup the service calls to turn a user
 * name into claims.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using IdentityServer3.Core;
using Microsoft.Owin;
using Proxy.Data;
using Proxy.Entity.Common;

namespace ProxyIdentityManager
{
    /// <summary>
    /// Sets up the sign-in service under /core (its clients, scopes, users and discovery entries)
    /// and the site's own sign-in through it, with the client the sign-on pages are registered for.
    /// </summary>
    public class Startup
    {
        /// <summary>
        /// Published to clients through the PIMSignonCookie discovery entry.
        /// </summary>
        public const string SignonCookie = ".PROXYCredentials";

        public static void Configuration()
        {
            SettingsModel settings = GlobalState.StartupConfiguration;
            // PIMOperationMode is Hybrid when both Azure AD and local domain authentication are
            // on, AzureAD when only Azure AD is on, and LocalDomain whenever Azure AD is off. The
            // entries are built each time the lambda runs, from the settings object captured here.
            SignInService.Options = new SignInServiceOptions
            {
                Path = "~/core",
                Clients = Clients.Get,
                Scopes = Scopes.Get(),
                FindUser = FindUser,
                DiscoveryCustomEntries = () => new Dictionary<string, object>
                {
                    { "PIMOperationMode", settings.UseAzureADAuthentication ? (settings.UseLocalDomainAuthentication ? "Hybrid" : "AzureAD") : "LocalDomain" },
                    { "PIMPreferUPNname", settings.PreferUPNname.ToString() },
                    { "PIMRequireLDAPS", settings.RequireLDAPS.ToString() },
                    { "PIMSignonURL", settings.IdentityManagerRoot + "logon/" },
                    { "PIMSignonCompleteURL", settings.IdentityManagerRoot + "logon/logonsuccess" },
                    { "PIMSignonCookie", SignonCookie },
                    { "PIMSignonWindowSize", "600,700" },
                },
            };
            // If startup recorded an exception, the database isn't queried and the client secret
            // stays null. Otherwise the key named after the PIM component type's number is used,
            // or null if none matches.
            string pimKey = GlobalState.StartupException == null
                ? Database.GetComponentAPIKeys().Where(k => k.Name == ((int)ComponentType.PIM).ToString()).Select(k => k.Value).FirstOrDefault()
                : null;
            // The authority is the /core path configured above on this same site root.
            CookieSignInModule.Options = new CookieSignInOptions
            {
                Authority = settings.IdentityManagerRoot + "core",
                ClientId = "proxy.gatewaysystem",
                ClientSecret = pimKey,
                RedirectUri = settings.IdentityManagerRoot,
                PostLogoutRedirectUri = settings.IdentityManagerRoot + "logon/logoutsuccess",
                Scope = "openid email roles offline_access proxyidentity",
            };
        }

        /// <summary>
        /// The claims of the farm's user account of that name (the service signs in farm accounts).
        /// </summary>
        private static IEnumerable<Claim> FindUser(string userName)
        {
            // Only the empty string is short-circuited to null without a lookup.
            if (userName == "")
                return null;
            // The data manager is disposed on every exit, including the early null return.
            using (var accounts = new PrxAccountDataManager())
            {
                // Only the first user-type account with that name counts, so a name that matches
                // only other account types yields null.
                var account = accounts.GetAccountByName(userName).FirstOrDefault(a => a.AccountType == Proxy.Common.Enums.ProxyAccountType.acctypeUser);
                if (account == null)
                    return null;
                // Optional fields become empty strings because Claim rejects a null value; the
                // groups claim is always empty.
                return new[]
                {
                    new Claim("sub", account.AccountId),
                    new Claim(Scopes.claimTypesName, account.AccountName),
                    new Claim(Scopes.claimTypesPIMauthority, account.AccountAuthority ?? ""),
                    new Claim(Scopes.claimTypesEmailaddress, account.EmailAddress ?? ""),
                    new Claim(Scopes.claimTypesUniqueName, account.DisplayName ?? ""),
                    new Claim(Scopes.claimTypesGroups, ""),
                };
            }
        }
    }
}
