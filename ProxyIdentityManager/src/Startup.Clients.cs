/*
 * Builds the two OpenID client registrations, one for the gateway system and one for the identity
 * manager itself. It uses the startup configuration read through GlobalState and the component API
 * keys read from the database. Each non-empty key becomes a hashed shared secret, and both clients
 * get the same secret list, scopes and token lifetimes. They differ in their redirect targets and
 * in whether local login is allowed. The configuration must already be loaded when Get is called.
 */
using System.Collections.Generic;
using System.Linq;
using IdentityServer3.Core.Models;

namespace ProxyIdentityManager
{
    public class Clients
    {
        /// <summary>
        /// Reads configuration and keys again on every call and caches nothing here, so a changed
        /// set of keys takes effect only on the next call.
        /// </summary>
        public static List<Client> Get()
        {
            SettingsModel startupCfg = GlobalState.StartupConfiguration;
            LogManager.SymeVio.WriteDebug("Clients::Get - IdentityManagerRoot: {0}, WebConsoleInternal: {1}, WebConsoleExternal: {2}",
                                          startupCfg.IdentityManagerRoot, startupCfg.WebConsoleRootInternal, startupCfg.WebConsoleRootExternal, startupCfg.TrustedDeviceList);
            LogManager.SymeVio.WriteDebug("Clients::Get - LocalNetworkAddresses: {0}, LocalNetworkAddressExceptions: {1}, TrustedDeviceList: {2}",
                                          startupCfg.LocalNetworkAddresses, startupCfg.LocalNetworkAddressExceptions, startupCfg.TrustedDeviceList);
            // This one list instance is assigned to both clients below, so any later change to it
            // affects both of them.
            List<Secret> clientSecrets = new List<Secret>();
            List<ProxyNameValuePair> apiKeys = Database.GetComponentAPIKeys();
            foreach (ProxyNameValuePair keyPair in apiKeys)
            {
                // A component without a key (the installer writes none) gives no secret.
                if (string.IsNullOrEmpty(keyPair.Value))
                    continue;
                // The Sha256 extension from IdentityServer3 hashes the key and returns Base64
                // text. The server hashes a presented secret the same way before comparing, so the
                // plain key is not kept in the client.
                clientSecrets.Add(new Secret(keyPair.Value.Sha256()));
            }
            // Counts only the secrets that were added, so this number can be lower than the number
            // of keys read.
            LogManager.SymeVio.WriteDebug("Clients::Get - pimAPIKeyList count {0}", clientSecrets.Count);

            // Reference access tokens last 300 seconds, that is five minutes. Refresh tokens are
            // reused and expire 30 days after issue, however often they are used.
            return new List<Client> {
				new Client {
                    // For the gateway client, local login follows UseLocalDomainAuthentication.
                    // Redirect URIs are built by plain concatenation, so each root must end in a
                    // slash: a root ending in /pim/ gives /pim/logon/, while one ending in /pim
                    // gives /pimlogon/. A null root gives just the suffix, for example wc/.
                    ClientId = "proxy.gatewaysystem",
                    ClientName = "PROXY Pro Gateway System",

                    Flow = Flows.Hybrid,

                    AllowAccessTokensViaBrowser = false,
                    RequireConsent = false,
                    RequireSignOutPrompt = false,

                    AccessTokenType = AccessTokenType.Reference,
                    AccessTokenLifetime = 300,
                    AbsoluteRefreshTokenLifetime = 2592000, // 30 days (in seconds)
                    RefreshTokenUsage = TokenUsage.ReUse,
                    RefreshTokenExpiration = TokenExpiration.Absolute,

                    EnableLocalLogin = startupCfg.UseLocalDomainAuthentication,

					// Shared secrets used for this set of API calls
                    ClientSecrets = clientSecrets,

					// What actual capabilities is the GatewayPIMInterface being
					// allowed to access with this API connection?
                    AllowedScopes = new List<string> {
						"openid",
						"email",
						"roles",
                        "offline_access",
                        "proxyidentity"
					},

					// List of allowed redirect URIs to prevent abuse of
					// authentication process
                    RedirectUris = new List<string> {
                        startupCfg.WebConsoleRootInternal + "wc/",
                        startupCfg.WebConsoleRootExternal + "wc/",
                        startupCfg.IdentityManagerRoot,
                        startupCfg.IdentityManagerRoot + "logon/",
                        startupCfg.IdentityManagerRoot + "logon/logonsuccess"
                    },
                    PostLogoutRedirectUris = new List<string> {
                        startupCfg.WebConsoleRootInternal,
                        startupCfg.WebConsoleRootExternal,
                        startupCfg.IdentityManagerRoot,
                        startupCfg.IdentityManagerRoot+"logon/logoutsuccess"
                    }
                },
                new Client {
                    ClientId = "proxy.identitymanager",
                    ClientName = "PROXY Pro Identity Manager",

                    Flow = Flows.Hybrid,

                    AllowAccessTokensViaBrowser = false,
                    RequireConsent = false,
                    RequireSignOutPrompt = false,

                    AccessTokenType = AccessTokenType.Reference,
                    AccessTokenLifetime = 300,
                    AbsoluteRefreshTokenLifetime = 2592000, // 30 days (in seconds)
                    RefreshTokenUsage = TokenUsage.ReUse,
                    RefreshTokenExpiration = TokenExpiration.Absolute,

                    EnableLocalLogin = true,

					// Shared secrets used for this set of API calls
                    ClientSecrets = clientSecrets,

					// What actual capabilities is the GatewayPIMInterface being
					// allowed to access with this API connection?
                    AllowedScopes = new List<string> {
						"openid",
						"email",
						"roles",
                        "offline_access",
                        "proxyidentity"
					},

					// List of allowed redirect URIs to prevent abuse of
					// authentication process
                    RedirectUris = new List<string> {
                        startupCfg.IdentityManagerRoot
                    },
                    PostLogoutRedirectUris = new List<string> {
                        startupCfg.IdentityManagerRoot
                    }
                }
            };
        } // Get()
    } // class Clients
}
