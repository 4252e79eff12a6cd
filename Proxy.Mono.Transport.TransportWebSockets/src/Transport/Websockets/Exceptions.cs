/*
 * Exception types for the WebSocket transport, all deriving from WSException so callers can catch
 * the whole family at once. In the HTTP header parser, stream failures become WSTransportException
 * and malformed headers become WSHTTPException.
 */
using System;

namespace Proxy.Mono.Transport.Websockets
{
    public class WSException : Exception
    {
        public WSException(string Message)
            : base(Message)
        { }
    };

    /// <summary>
    /// Carries a fixed message, so it cannot report which connection or frame it concerns.
    /// </summary>
    public class WSConnectionClosedException : WSException
    {
        public WSConnectionClosedException()
            : base("Got 'close' frame.")
        { }
    };

    /// <summary>
    /// Also takes no arguments and always uses the same message.
    /// </summary>
    public class WSDisconnectedException : WSException
    {
        public WSDisconnectedException()
            : base("Not connected.")
        { }
    };

    public class WSTransportException : WSException
    {
        public WSTransportException(string Message)
            : base(Message)
        { }
    };

    public class WSHTTPException : WSException
    {
        public WSHTTPException(string Message)
            : base(Message)
        { }
    };

    public class WSProxyException : WSException
    {
        public WSProxyException(string Message)
            : base(Message)
        { }
    };
}
