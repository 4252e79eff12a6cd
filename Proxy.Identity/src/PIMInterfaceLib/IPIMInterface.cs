/*
 * Declares the main COM entry point: configuration access, account search by authority with user
 * and group flags and a size limit, and computer name lookup. It also covers token validation and
 * refresh, which return extra values through out parameters, and sign-on information returned as
 * named values.
 */
using System;
using System.Runtime.InteropServices;

namespace Proxy.Identity.PIMInterfaceLib
{
    [ComVisible(true)]
    [Guid("F6323555-2910-11E2-A0AC-005056C00008")]
    public interface IPIMInterface
    {
        IPIMConfiguration configuration { get; }

        string accountAuthorities { get; }

        string computerAuthorities { get; }

        IPIMAccountCollection SearchForAccounts(string Authority, string SearchText, PIMSearchFlags Flags, int SizeLimit);

        string GetDistinguishedNameForComputer(string Authority, string MachineName);

        string GetPIMOperationMode { get; }

        IPIMAccount ValidateToken(string accessToken, string refreshToken, out string groupMemberships);

        string RefreshToken(string refreshTokenIn, out string refreshTokenOut);

        ProxySDKv10.IProxyNamedValues GetPIMSignonInfo();

        string GetPIMPreferUPNname { get; }
        string GetPIMRequireLDAPS { get; }
    }
}
