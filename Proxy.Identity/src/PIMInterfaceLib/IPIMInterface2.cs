/*
 * Adds a computer membership lookup under a new GUID, which leaves the IPIMInterface contract
 * unchanged for existing clients.
 */
using System;
using System.Runtime.InteropServices;

namespace Proxy.Identity.PIMInterfaceLib
{
    [ComVisible(true)]
    [Guid("F632357F-2910-11E2-A0AC-005056C00008")]
    public interface IPIMInterface2 : IPIMInterface
    {
        string GetMembershipsForComputer(string Authority, string MachineName);
    }
}
