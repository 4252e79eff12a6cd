/*
 * Plain holder types that carry the pieces of a WebSocket connection between the steps that set it
 * up. ConnectionTransport groups the TCP client with its network and TLS streams.
 * ConnectedWebsocket pairs a WebsocketConnection with its PeerConnection.
 * WebsocketConnectionParams adds the certificate error, the web proxy definition and the transport
 * to that pair. WebsocketConnectionException carries a failure together with the same certificate
 * error and proxy details.
 */
using Proxy.Mono.Transport.Websockets;
using Proxy.Mono.Transport.PrxNetClient;
using System;
using System.Net.Security;
using System.Net.Sockets;
using Proxy.Mono.Utility.PrxPlatformInfo;
using Proxy.Mono.Utility.PrxCom;

namespace Proxy.Mono.Transport.TransportWebSockets
{
    /// <summary>
    /// All three properties have public setters, so code holding this object can swap a stream
    /// after it is constructed.
    /// </summary>
    public class ConnectionTransport
    {
        public ConnectionTransport(TcpClient tcpClient,
            NetworkStream networkStream,
            SslStream sslStream)
        {
            TcpClient = tcpClient;
            NetworkStream = networkStream;
            SslStream = sslStream;
        }
        public TcpClient TcpClient { get; set; }
        public NetworkStream NetworkStream { get; set; }
        public SslStream SslStream { get; set; }

    }
    public class ConnectedWebsocket
    {
        public ConnectedWebsocket( WebsocketConnection websocket, PeerConnection connection)
        {
            Websocket = websocket;
            Connection = connection;
        }
     

        public WebsocketConnection Websocket { get; private set; }
        public PeerConnection Connection { get; private set; }
    }
    /// <summary>
    /// Every value is fixed by the constructor, since the setters are private.
    /// </summary>
    public class WebsocketConnectionParams 
    {
        public WebsocketConnectionParams(WebsocketConnection websocket, PeerConnection connection,
            ProxyCertError certError, ProxyServerDef webProxy, ConnectionTransport transport)
        {
            Websocket = websocket;
            Connection = connection;
            CertError = certError;
            WebProxy = webProxy;
            Transport = transport;
        }
        public WebsocketConnection Websocket { get; private set; }
        public PeerConnection Connection { get; private set; }
        public ProxyCertError CertError { get; private set; }
        public ProxyServerDef WebProxy { get; private set; }
        public ConnectionTransport Transport {get; private set; }
    }

    /// <summary>
    /// The wrapped exception is stored only in the Exception property and is not passed to the base
    /// constructor, so InnerException stays null and Message is the default text.
    /// </summary>
    public class WebsocketConnectionException : Exception
    {
        public WebsocketConnectionException(Exception exception, 
            ProxyCertError certError, ProxyServerDef webProxy)
        {
            Exception = exception;
            CertError = certError;
            WebProxy = webProxy;
        }

        public Exception Exception { get; private set; }
        public ProxyCertError CertError { get; private set; }
        public ProxyServerDef WebProxy { get; private set; }



    }


}
