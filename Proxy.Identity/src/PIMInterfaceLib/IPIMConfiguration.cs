/*
 * Declares the settings a COM client can set: local access flags, server URL, API client and key,
 * and a write-only diagnostic sink.
 */
using System;
using System.Runtime.InteropServices;

namespace Proxy.Identity.PIMInterfaceLib
{
    [ComVisible(true)]
    [Guid("F6323552-2910-11E2-A0AC-005056C00008")]
    public interface IPIMConfiguration
    {
        Identity.PIMInterfaceLib.PIMLocalAccessFlags localAccessFlags { get; set; }

        string serverURL { get; set; }

        string PIMAPIClient { get; set; }

        string PIMAPIKey { get; set; }

        Proxy.Interface.Log.IParentDiagnosticLogSink Logger { set; }
    }
}
