using System;
using System.Linq;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using IdentityServer3.Core.Models;

namespace ProxyIdentityManager
{
    /// <summary>
    /// What the site keeps from its start: the settings it started with (or why it could not
    /// start), the API client check, and the client address rules.
    /// </summary>
    public static class GlobalState
    {
        public static SettingsModel StartupConfiguration;
        public static Exception StartupException;
        public static readonly ClientValidator _clientValidator = new ClientValidator();

        /// <summary>
        /// The caller's address: the last one X-Forwarded-For names when the request came through
        /// a trusted device (TrustedDeviceList), else the peer's own.
        /// </summary>
        public static string EvaluateClientIpAddress(string xForwardedFor, string remoteAddr)
        {
            if (!string.IsNullOrWhiteSpace(xForwardedFor) && InList(remoteAddr, StartupConfiguration.TrustedDeviceList, ""))
            {
                return xForwardedFor.Split(',').Last().Trim();
            }
            return remoteAddr;
        }

        /// <summary>
        /// True when the address is on the local network (LocalNetworkAddresses less its
        /// exceptions). Without network utilities, the managed ones of ProxySDKv10 check it.
        /// </summary>
        public static bool IsIPAddressLocal(ProxySDKv10.IProxyNetworkUtilities networkUtilities, string ipAddress)
        {
            if (networkUtilities != null)
            {
                return networkUtilities.EvaluateLocalNetworkAddressWithExceptions(ipAddress, StartupConfiguration.LocalNetworkAddresses, StartupConfiguration.LocalNetworkAddressExceptions) != 0;
            }
            return InList(ipAddress, StartupConfiguration.LocalNetworkAddresses, StartupConfiguration.LocalNetworkAddressExceptions);
        }

        private static bool InList(string ipAddress, string addresses, string exceptions)
        {
            try
            {
                return new ProxySDKv10.ProxyNetworkUtilities().EvaluateLocalNetworkAddressWithExceptions(ipAddress, addresses, exceptions) != 0;
            }
            catch (FormatException e)
            {
                LogManager.SymeVio.WriteWarning("GlobalState: address {0} not checked against '{1}': {2}", ipAddress, addresses, e.Message);
                return false;
            }
        }
    }

    public class ClientValidationResult
    {
        public bool IsError { get; set; }
        public string Error { get; set; }
    }

    /// <summary>
    /// Checks an API call's Basic credentials (client id and key) against the sign-in clients.
    /// </summary>
    public class ClientValidator
    {
        public Task<ClientValidationResult> ValidateAsync(HttpRequestHeaders headers)
        {
            AuthenticationHeaderValue authorization = headers.Authorization;
            if (authorization == null || !"Basic".Equals(authorization.Scheme, StringComparison.OrdinalIgnoreCase) || authorization.Parameter == null)
            {
                return Task.FromResult(new ClientValidationResult { IsError = true, Error = "no client credentials" });
            }
            string pair;
            try
            {
                pair = Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Parameter));
            }
            catch (FormatException)
            {
                return Task.FromResult(new ClientValidationResult { IsError = true, Error = "malformed client credentials" });
            }
            int colon = pair.IndexOf(':');
            if (colon < 0)
            {
                return Task.FromResult(new ClientValidationResult { IsError = true, Error = "malformed client credentials" });
            }
            string clientId = pair.Substring(0, colon), secret = pair.Substring(colon + 1).Sha256();
            if (!Clients.Get().Any(c => c.ClientId == clientId && c.ClientSecrets.Any(s => s.Value == secret)))
            {
                LogManager.SymeVio.WriteWarning("ClientValidator: client {0} refused", clientId);
                return Task.FromResult(new ClientValidationResult { IsError = true, Error = "invalid client" });
            }
            return Task.FromResult(new ClientValidationResult());
        }
    }
}
