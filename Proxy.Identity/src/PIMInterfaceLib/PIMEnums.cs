/*
 * Defines bit flags for local access options and for which account kinds a search returns; values
 * combine, so Users | Groups is 3.
 */
using System;
using System.Runtime.InteropServices;

namespace Proxy.Identity.PIMInterfaceLib
{
    [ComVisible(true)]
    [Guid("F6323750-2910-11E2-A0AC-005056C00008")]
    public enum PIMLocalAccessFlags
    {
        None = 0,
        UseLDAPS = 0x1,
        PreferSAMAccountName = 0x2
    }

    [ComVisible(true)]
    [Guid("F6323751-2910-11E2-A0AC-005056C00008")]
    public enum PIMSearchFlags
    {
        Users=0x1,
        Groups=0x2
    }
}
