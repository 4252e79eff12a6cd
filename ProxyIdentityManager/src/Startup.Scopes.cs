/*
 * Lists the identity and resource scopes that the token server publishes. These are the standard
 * OpenID scopes, a product identity scope named proxyidentity that both clients request, and an
 * idmgr resource scope left out of discovery. The claim-type strings are public fields used in
 * these scope definitions.
 */
using System;
using System.Collections.Generic;
using IdentityServer3.Core.Models;

namespace ProxyIdentityManager
{
    public class Scopes
    {
        /// <summary>
        /// The second argument of ScopeClaim sets whether the claim is always included in the
        /// token. Below it is true only for name and PIMauthority; the address-style claim types
        /// are included only when requested.
        /// </summary>
        public static String claimTypesGroups = "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/groups";
        public static String claimTypesUniqueName = "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name";
        public static String claimTypesEmailaddress = "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/emailaddress";
        public static String claimTypesName = "name";
        public static String claimTypesPIMauthority = "PIMauthority";

        public static IEnumerable<Scope> Get()
        {
            // Because idmgr sets ShowInDiscoveryDocument to false, it does not appear in the
            // discovery metadata, but it is still defined and can be used by its name.
            return new[]
            {
                StandardScopes.OpenId,
                StandardScopes.Profile,
                StandardScopes.Email,
                StandardScopes.OfflineAccess,
                StandardScopes.RolesAlwaysInclude,
                StandardScopes.AllClaims,
                new Scope
                {
                    Name = "proxyidentity",
                    DisplayName = "PROXY Identity Claims",
                    Type = ScopeType.Identity,
                    Emphasize = false,
                    Claims = new List<ScopeClaim> {
                        new ScopeClaim(claimTypesName, true),
                        new ScopeClaim(claimTypesPIMauthority, true),
                        new ScopeClaim(claimTypesEmailaddress, false),
                        new ScopeClaim(claimTypesUniqueName, false),
                        new ScopeClaim(claimTypesGroups, false)
                    }
                },
                new Scope
                {
                    Name = "idmgr",
                    DisplayName = "IdentityManager",
                    Type = ScopeType.Resource,
                    Emphasize = false,
                    ShowInDiscoveryDocument = false,
                    Claims = new List<ScopeClaim> {
                        new ScopeClaim("name", false),
                        new ScopeClaim("role", false)
                    }
                }
            };
        } // Get()
    } // class Scopes
}
