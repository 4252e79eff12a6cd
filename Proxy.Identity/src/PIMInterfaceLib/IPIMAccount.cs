/*
 * Declares the read-only account record that COM clients get from collection lookups and from
 * ValidateToken, under a fixed interface GUID.
 */
using System;
using System.Runtime.InteropServices;

namespace Proxy.Identity.PIMInterfaceLib
{
    [ComVisible(true)]
    [Guid("F6323553-2910-11E2-A0AC-005056C00008")]
    public interface IPIMAccount
    {
        string name { get; }

        string authority { get;}

        string friendlyName { get; }

        string emailAddress { get; }

        string accountID { get; }

        bool isGroup { get; }

    }
}
