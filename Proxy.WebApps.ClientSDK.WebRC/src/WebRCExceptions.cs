/*
 * Defines the library's exception type and a disconnection subtype, so catching WebRCException
 * also catches disconnections; both only pass the message on.
 */
using System;

namespace Proxy.WebApps.ClientSDK.WebRC
{
    /// <summary>
    /// WebRC Exception
    /// </summary>
    public class WebRCException : Exception
    {
        public WebRCException(string Message)
            : base(Message)
        {
        }
    }

    /// <summary>
    /// WebRC Disconnected Exception
    /// </summary>
    public class WebRCDisconnectedException : WebRCException
    {
        public WebRCDisconnectedException(string Message)
            : base(Message)
        {
        }
    }
}
