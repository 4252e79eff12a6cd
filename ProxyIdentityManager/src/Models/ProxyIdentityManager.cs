/*
 * Declares an adapter interface for looking up authorities, searching accounts and reading a
 * computer's distinguished name and memberships, plus COM interop interfaces for an on-demand
 * manager and a network utilities object. ComImport with TypeIdentifier ties each interop
 * interface to its native type by the fixed GUID, so the GUIDs must not change.
 */
using System;
using System.Runtime.InteropServices;

using ProxyIdentityManager.Models;
using Proxy.Log;


namespace ProxyIdentityManager.Models
{
    public interface IPIMIAdapter
    {
        string GetAccountAuthorities();
        string GetComputerAuthorities();
        Proxy.Identity.PIMInterfaceLib.IPIMAccountCollection SearchForAccounts(string Authority, string SearchText, Proxy.Identity.PIMInterfaceLib.PIMSearchFlags Flags, int SizeLimit);
        string GetDistinguishedNameForComputer(string Authority, string MachineName);
        string GetMembershipsForComputer(string Authority, string MachineName);
    }
}

namespace ProxyOnDemandMgrLib
{
    [Guid("F632357B-2910-11E2-A0AC-005056C00008")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport]
    [TypeIdentifier]
    public interface IProxyOnDemandMgr2 : IProxyOnDemandMgr
    {
        bool CreateIdentityManagerSigningCertificate();

        /// <summary>
        /// Recycles an application pool identified by app domain id, physical path and URL, each
        /// marshalled as a BSTR, and reports the outcome as a bool.
        /// </summary>
        bool RecycleApplicationPoolByPathAndTouch([In][MarshalAs(UnmanagedType.BStr)] string appDomainAppId, [In][MarshalAs(UnmanagedType.BStr)] string appDomainAppPath, [In][MarshalAs(UnmanagedType.BStr)] string appURL);
    }
}


namespace ProxySDKv10
{
    [Guid("F6323536-2910-11E2-A0AC-005056C00008")]
    [ComImport]
    [TypeIdentifier]
    public interface IProxyNetworkUtilities
    {
        /// <summary>
        /// The DispId values must match the member ids in the native type library.
        /// </summary>
        [DispId(1610743808)]
        int EvaluateLocalNetworkAddress([In][MarshalAs(UnmanagedType.BStr)] string bstrInputIPAddress, [In][MarshalAs(UnmanagedType.BStr)] string bstrLocalNetworkAddresses);

        [DispId(1610743816)]
        int EvaluateLocalNetworkAddressWithExceptions([In][MarshalAs(UnmanagedType.BStr)] string bstrInputIPAddress, [In][MarshalAs(UnmanagedType.BStr)] string bstrLocalNetworkAddresses, [In][MarshalAs(UnmanagedType.BStr)] string bstrLocalNetworkAddressExceptions);
    }
}
