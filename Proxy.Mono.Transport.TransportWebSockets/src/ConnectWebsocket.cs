/*
 * Opens a client WebSocket connection over TCP, optionally through an HTTP proxy and optionally
 * wrapped in TLS. ConnectAsync drives the sequence: it opens a TCP socket to the proxy or the
 * destination, sends a CONNECT tunnel request when a proxy is used with the secure protocol,
 * negotiates TLS 1.2, and then runs the WebSocket client handshake. The TLS certificate callback
 * records any policy problem in shared state, which is later attached to the result or to the
 * thrown exception. On success the socket and streams pass to the returned parameters, and on
 * failure they are closed and the error is wrapped in a WebsocketConnectionException.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Threading.Tasks;

using Proxy.Mono.Transport;
using Proxy.Mono.Transport.PrxNetClient;
using Proxy.Mono.Transport.Websockets;
using Proxy.Mono.Utility.PrxCom;
using Proxy.Mono.Utility.SymeVio;
using Proxy.Mono.Utility.PrxPlatformInfo;
using Proxy.Mono.Utility.PrxSecSSL;

namespace Proxy.Mono.Transport.TransportWebSockets
{
    /// <summary>
    /// Each instance is meant for a single connect attempt: the socket and stream fields are filled
    /// during ConnectAsync, then either handed to the caller or released by Cleanup.
    /// </summary>
    public class ConnectWebsocket : IDisposable
    {
        /// <summary>
        /// Only stores its arguments and logs them; no network activity happens until ConnectAsync.
        /// certError is passed on unchanged to SSLCertificateValidation when a certificate is
        /// checked.
        /// </summary>
        public ConnectWebsocket(TransportProtocols protocol, string destination, int port, bool allowUntrustedCertificate, ProxyCertError certError, ProxyServerDef webProxy)
        {
            Log.WriteInfo(Debug.TransportWebsocket, "ConnectWebsocket created: protocol: {0}, destination: {1}, port: {2}, allowUntrustedCertificate: {3}",
                        protocol, destination, port, allowUntrustedCertificate);
            if (webProxy != null)
                Log.WriteInfo(Debug.TransportWebsocket, "ConnectWebsocket created. Web Proxy: {0}:{1})",
                            webProxy.Address, webProxy.Port);
            else
                Log.WriteInfo(Debug.TransportWebsocket, "ConnectWebsocket created. Web Proxy: none)");
            if (certError != null)
                Log.WriteInfo(Debug.TransportWebsocketVerbose, "Open Certificate Name: {0}, Error: 0x{1:x8}, Action: {2}", certError.Cert != null ? certError.Cert.Name : "<none>", certError.Error, certError.Action);

            this.Protocol = protocol;
            this.Destination = destination;
            this.Port = port;
            this.AllowUntrustedCertificate = allowUntrustedCertificate;
            this.CertError = certError;
            this.WebProxy = webProxy;
            this.Finished = false;
        }

        /// <summary>
        /// Disposes only the socket and streams this instance still holds; after a successful
        /// ConnectAsync these fields are null, so the returned transport is left untouched.
        /// </summary>
        public void Dispose ()
        {
            if (!this.IsDisposed)
            {
                if (this.sslStream != null)
                    this.sslStream.Dispose();
                if (this.networkStream != null)
                    this.networkStream.Dispose();
                if (this.tcpClient != null)
                    ((IDisposable)this.tcpClient).Dispose();
                this.IsDisposed = true;
            }
        }

        public bool IsDisposed {
            get;
            private set;
        }

        /// <summary>
        /// Set in ConnectAsync's finally block, so it becomes true whether the attempt succeeds or
        /// throws.
        /// </summary>
        public bool Finished {
            get;
            private set;
        }

        /// <summary>
        /// Connects, secures and upgrades the connection in order, returning the WebSocket, the
        /// peer description, the last certificate error and the proxy settings. All failures reach
        /// the caller as WebsocketConnectionException.
        /// </summary>
        public async Task<WebsocketConnectionParams> ConnectAsync()
        {
            if (this.IsDisposed)
                throw new ObjectDisposedException("ConnectWebsocket");

            Log.WriteInfo(Debug.TransportWebsocket, "OpenAsync called.");
            string destination = this.Destination;
            int port = this.Port;

            // With a proxy, the TCP connection targets the proxy, while Destination and Port are
            // still used for the CONNECT request and as the TLS target host.
            if (this.WebProxy != null)
            {
                destination = this.WebProxy.Address;
                port = this.WebProxy.Port;
            }

            try
            {
                // An IPv6 socket with DualMode enabled can connect to both IPv4 and IPv6
                // addresses, so one socket type serves either kind of host.
                this.tcpClient = new TcpClient(AddressFamily.InterNetworkV6);
                this.tcpClient.Client.DualMode = true;
                await this.tcpClient.ConnectAsync(destination, port);
                if (!this.tcpClient.Connected)
                {
                    Log.WriteError(Debug.TransportWebsocket, "OpenAsync Failed to connect.");
                    throw new PrxNetClientException("OpenAsync Failed to connect.");
                }
                    
                Log.WriteInfo(Debug.TransportWebsocket, "OpenAsync TCP is successfully connected.");

                this.networkStream = this.tcpClient.GetStream();
                // A CONNECT tunnel is requested only for the secure protocol; for plain WebSockets
                // the proxy flag is passed to WebsocketConnection instead.
                if (this.Protocol == TransportProtocols.WebsocketsSecure)
                {
                    if (this.WebProxy != null)
                    {
                        try
                        {
                            await this.RequestWebProxyTunneling(this.networkStream);
                        }
                        catch (Exception ex)
                        {
                            Log.WriteError(Debug.TransportWebsocket, "OpenAsync caught exception on WebProxyTunneling: {0}", ex.Message);
                            throw;
                        }
                    }
                    try
                    {
                        // leaveInnerStreamOpen is true, so disposing the SslStream does not close
                        // networkStream; that is why both streams are closed separately here and
                        // are both passed to ConnectionTransport.
                        this.sslStream = new SslStream(this.networkStream, true,
                                                       new RemoteCertificateValidationCallback(this.ValidateRemoteCertificate));
                        // The original Destination is the target host even when going through a
                        // proxy, so the certificate is matched against the real server name. Only
                        // TLS 1.2 is offered, with no client certificates and no revocation check.
                        await this.sslStream.AuthenticateAsClientAsync(this.Destination, null, SslProtocols.Tls12, false);
                    }
                    catch (IOException ex)
                    {
                        Log.WriteError(Debug.TransportWebsocket, "OpenAsync caught System.IO.IOException in SslStream.AuthenticateAsClientAsync: {0}", ex.Message);
                        throw new FailedSSLAuthentication();
                    }
                    catch (AuthenticationException ex)
                    {
                        Log.WriteError(Debug.TransportWebsocket, "OpenAsync caught System.Security.Authentication.AuthenticateAsClientAsync exception in SslStream.AuthenticateAsClientAsync: {0}", ex.Message);
                        if (this.LastCertError != null)
                            throw new UntrustedCertificateException(this.LastCertError);

                        throw new FailedSSLAuthentication();
                    }
                    catch (Exception ex)
                    {
                        Log.WriteError(Debug.TransportWebsocket, "OpenAsync caught exception on creating SSL stream: {0}", ex.Message);
                        if (this.LastCertError != null)
                            throw new UntrustedCertificateException(this.LastCertError);
                        throw;
                    }
                }
                // The handshake runs on sslStream for the secure protocol and on networkStream
                // otherwise, so it must follow the TLS step.
                ConnectedWebsocket connectedWebsocket = await this.WebsocketHandshake();
                WebsocketConnectionParams wcParams = new WebsocketConnectionParams(connectedWebsocket.Websocket, connectedWebsocket.Connection, 
                                                                                   this.LastCertError, this.WebProxy, 
                                                                                   new ConnectionTransport(this.tcpClient, this.networkStream, this.sslStream));
                // Nulling the fields hands ownership of the socket and streams to the returned
                // ConnectionTransport, so a later Dispose or Cancel on this instance does not
                // close them.
                this.tcpClient = null;
                this.networkStream = null;
                this.sslStream = null;
                return wcParams;
            }
            catch (System.ArgumentException)
            {
                this.Cleanup();
                throw this.GetConnectionFailedException (new BadProtocolTargetException());
            }
            catch (SocketException ex)
            {
                this.Cleanup();
                throw this.GetConnectionFailedException(new PrxNetClientException(ex.Message, this.ConvertSocketErrorToHRESULT(ex.SocketErrorCode)));
            }
            catch (PrxNetClientException ex)
            {
                this.Cleanup();
                throw this.GetConnectionFailedException(ex);
            }
            catch (Exception ex)
            {
                this.Cleanup();
                throw this.GetConnectionFailedException(new PrxNetClientException(ex.Message));
            }
            finally
            {
                this.Finished = true;
            }
        }

        /// <summary>
        /// Closes the client only while it exists but is not yet connected, so the pending TCP
        /// connect ends with an exception that ConnectAsync's catch blocks wrap. Once connected, or
        /// after handoff, this does nothing.
        /// </summary>
        public void Cancel()
        {
            if (this.IsDisposed)
                throw new ObjectDisposedException("ConnectWebsocket");

            Log.WriteInfo(Debug.TransportWebsocket, "Cancel called.");
            TcpClient client = this.tcpClient;
            if ((client != null) && !client.Connected)
            {
                Log.WriteInfo(Debug.TransportWebsocket, "Cancel Calling Close() on TcpClient instance.");
                client.Close();
            }
        }

        /// <summary>
        /// Sends an HTTP CONNECT request over the raw stream and needs a 200 reply before TLS can
        /// run through the tunnel.
        /// </summary>
        private async Task RequestWebProxyTunneling(Stream stream)
        {
            // For Destination "example.com" and Port 443 this produces "CONNECT example.com:443
            // HTTP/1.1" followed by a matching Host header and a blank line.
            string destination = $"CONNECT {this.Destination}:{this.Port} HTTP/1.1\r\nHost: {this.Destination}:{this.Port}\r\nProxy-Connection: Keep-Alive\r\n\r\n";
            byte[] destinationBytes = Encoding.ASCII.GetBytes(destination);
            try
            {
                await stream.WriteAsync(destinationBytes, 0, destinationBytes.Length);
            }
            catch (Exception ex)
            {
                // Write failures from a broken or closed stream become WSTransportException;
                // anything else is logged and rethrown as it is.
                if ((ex is IOException) || (ex is ObjectDisposedException))
                {
                    Log.WriteError(Debug.TransportWebsocket, "RequestWebProxyTunneling Exception: {0}", ex.Message);
                    throw new WSTransportException("Cannot write to the stream.");
                }
                Log.WriteException(Debug.TransportWebsocket, ex);
                throw;
            }
            HTTPResponseHeader http_header;
            try
            {
                http_header = await ParseHttpHeader.ParseResponseAsync(stream);
            }
            catch (WSTransportException ex)
            {
                Log.WriteError(Debug.TransportWebsocket, "RequestWebProxyTunneling Cannot read HTTP response: {0}", ex.Message);
                throw;
            }
            int code = 500;
            // A non-numeric code, or any code other than 200 (for example 407), fails the tunnel
            // with WSProxyException.
            if (!Int32.TryParse(http_header.Code, out code) || (code != 200))
            {
                string error = string.Format("RequestWebProxyTunneling: Wrong HTTP response on CONNECT request: Status code: {0}, Reason: {1}",
                                http_header.Code, http_header.Reason);
                Log.WriteError(Debug.TransportWebsocket, error);
                throw new WSProxyException(error);
            }
        }

        /// <summary>
        /// Builds the WebsocketConnection on the current top stream and runs the client handshake
        /// on it, then describes the peer from the socket's remote endpoint.
        /// </summary>
        private async Task<ConnectedWebsocket> WebsocketHandshake()
        {
            Log.WriteInfo(Debug.TransportWebsocket, "WebsocketHandshake Called");
            WebsocketConnection ws;
            // Both proxy flags are true only for the secure protocol through a proxy; without TLS
            // the fifth argument is always false.
            if (this.Protocol == TransportProtocols.WebsocketsSecure)
                ws = new WebsocketConnection(this.Destination, WebsocketConnection.WebsocketServerType.GWS, true, (this.WebProxy != null), (this.WebProxy != null), this.sslStream);
            else
                ws = new WebsocketConnection(this.Destination, WebsocketConnection.WebsocketServerType.GWS, false, (this.WebProxy != null), false, this.networkStream);
            try
            {
                await ws.ClientHandshakeAsync();
            }
            catch (Exception ex)
            {
                Log.WriteError(Debug.TransportWebsocket, "WebsocketHandshake: ClientHandshakeAsync failed with exception:{0}.",
                               ex.Message);
                throw;
            }
            string peer_address = "unknown";
            int peer_port = 0;
            // With a proxy this endpoint is the proxy's address, not the destination's. If it is
            // not an IPEndPoint, the peer is reported as "unknown" with port 0.
            IPEndPoint ep = this.tcpClient.Client.RemoteEndPoint as IPEndPoint;
            if (ep != null)
            {
                peer_port = ep.Port;
                peer_address = ep.Address.ToString();
            }
            // Protocol is set to Websockets for both the plain and the secure protocol.
            PeerConnection pc = new PeerConnection () 
            { 
                Protocol = TransportProtocols.Websockets,
                Address = new PeerAddress () { Name  = peer_address, Port = peer_port }
            };
            Log.WriteInfo(Debug.TransportWebsocket, "WebsocketHandshake Sucessfully connected to: {0}:{1}", peer_address, peer_port);
            return new ConnectedWebsocket (ws, pc);
        }

        /// <summary>
        /// TLS callback that leaves the accept or reject decision to SSLCertificateValidation and
        /// keeps the details of any reported policy error in LastCertError.
        /// </summary>
        private bool ValidateRemoteCertificate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, 
                                               System.Security.Cryptography.X509Certificates.X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // Cleared on every call so that only the outcome of the most recent validation is
            // kept.
            this.LastCertError = null;
            SSLCertificateValidation sslCertificateValidation = new SSLCertificateValidation(this.AllowUntrustedCertificate, 
                                                                                             this.CertError, this.Destination);
            SslException sex;
            bool verdict = sslCertificateValidation.ValidateRemoteCertificate(certificate, chain, sslPolicyErrors, out sex);
            if (verdict)
                Log.WriteInfo(Debug.TransportWebsocketVerbose, "ValidateRemoteCertificate Got called with Error: {0}, Certificate Subject: {1}", sslPolicyErrors, certificate.Subject);
            else
                Log.WriteError(Debug.TransportWebsocketVerbose, "ValidateRemoteCertificate Got called with Error: {0}, Certificate Subject: {1}", sslPolicyErrors, certificate.Subject);
            // A policy error can come with a true verdict when the certificate is accepted anyway;
            // LastCertError is still filled so the caller receives it in
            // WebsocketConnectionParams.
            if (sex != null)
            {
                if (verdict)
                    Log.WriteInfo(Debug.TransportWebsocketVerbose, "ValidateRemoteCertificate Got Policy Error from Validation: {0}", sex.PolicyError);
                else
                    Log.WriteError(Debug.TransportWebsocketVerbose, "ValidateRemoteCertificate Got Policy Error from Validation: {0}", sex.PolicyError);
                System.Security.Cryptography.X509Certificates.X509Certificate2 cert = new System.Security.Cryptography.X509Certificates.X509Certificate2(sex.Certificate);
                ProxyEncodedCert pcert = new ProxyEncodedCert();
                // The DER export, subject name, SHA-1 hash from GetCertHash and validity dates are
                // copied so the error outlives the certificate objects.
                pcert.Data = cert.Export(System.Security.Cryptography.X509Certificates.X509ContentType.Cert);
                pcert.Encoding = 1; // x509 cert
                pcert.Name = cert.SubjectName.Name;
                pcert.Thumbprint = cert.GetCertHash();
                pcert.NotBefore = cert.NotBefore;
                pcert.NotAfter = cert.NotAfter;
                this.LastCertError = new ProxyCertError ();
                this.LastCertError.Cert = pcert;
                // The action is left as Unknown; the error code comes from
                // SslException.SslPolicyErrorsToHRESULT.
                this.LastCertError.Action = CertErrorAction.Unknown;
                this.LastCertError.Error = SslException.SslPolicyErrorsToHRESULT (sex.PolicyError);
            }
            if (!verdict)
            {
                Log.WriteError(Debug.TransportWebsocket, "ValidateRemoteCertificate Certificate: {0} is not valid.", certificate.Subject);
                // Returning false makes AuthenticateAsClientAsync throw an
                // AuthenticationException, which ConnectAsync handles.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Logs the cause and wraps it together with the current LastCertError and proxy settings,
        /// so callers can see certificate details even when the connection failed.
        /// </summary>
        private WebsocketConnectionException GetConnectionFailedException(Exception ErrorException)
        {
            Log.WriteError(Debug.TransportWebsocket, "ConnectionFailed Error:{0}", ErrorException.Message);
            return new WebsocketConnectionException(ErrorException, this.LastCertError, this.WebProxy);
        }

        /// <summary>
        /// Closes from the outermost layer inward: SslStream, then NetworkStream, then TcpClient.
        /// Each close has its own try block so that one failure does not stop the rest, and each
        /// field is nulled so a later Dispose skips it.
        /// </summary>
        private void Cleanup()
        {
            if (this.sslStream != null)
            {
                try
                {
                    this.sslStream.Close();
                }
                catch (Exception ex)
                {
                    Log.WriteError(Debug.TransportWebsocket, "CleanupTCPClient SslStream.Close() throw an exception: {0}", ex.Message);
                }
                this.sslStream = null;
            }
            if (this.networkStream != null)
            {
                try
                {
                    this.networkStream.Close();
                }
                catch (Exception ex)
                {
                    Log.WriteError(Debug.TransportWebsocket, "CleanupTCPClient NetworkStream.Close() throw an exception: {0}", ex.Message);
                }
                this.networkStream = null;
            }
            if (this.tcpClient != null)
            {
                try
                {
                    this.tcpClient.Close();
                }
                catch (Exception ex)
                {
                    Log.WriteError(Debug.TransportWebsocket, "CleanupTCPClient TcpClient.Close() throw an exception: {0}", ex.Message);
                }
                this.tcpClient = null;
            }
        }

        /// <summary>
        /// Maps a socket error to an HRESULT for PrxNetClientException. HostNotFound, TryAgain and
        /// NoData share one code, the six reachability errors share another, and errors not listed
        /// fall to the default code.
        /// </summary>
        private int ConvertSocketErrorToHRESULT(System.Net.Sockets.SocketError socketErrorCode)
        {
            switch (socketErrorCode)
            {
                case SocketError.AddressAlreadyInUse:
                    return unchecked((int)((int)0xC004C04E));
                case SocketError.HostNotFound:
                    return unchecked((int)((int)0xC004C050));
                case SocketError.NetworkDown:
                case SocketError.NetworkUnreachable:
                case SocketError.TimedOut:
                case SocketError.HostDown:
                case SocketError.HostUnreachable:
                case SocketError.SystemNotReady:
                    return unchecked((int)((int)0xC004C001));
                case SocketError.ConnectionRefused:
                    return unchecked((int)((int)0xC004C04D));
                case SocketError.TryAgain:
                case SocketError.NoData:
                    return unchecked((int)((int)0xC004C050));
                default:
                    return unchecked((int)((int)0x80004005));
            }
        }

        /// <summary>
        /// Private properties that only the constructor sets; they keep the requested target and
        /// options apart from the proxy address used for the TCP connection.
        /// </summary>
        TransportProtocols Protocol
        {
            get;
            set;
        }

        string Destination
        {
            get;
            set;
        }

        int Port
        {
            get;
            set;
        }

        bool AllowUntrustedCertificate
        {
            get;
            set;
        }

        ProxyCertError CertError
        {
            get;
            set;
        }

        ProxyServerDef WebProxy
        {
            get;
            set;
        }

        /// <summary>
        /// Created on first use and reused for the rest of this instance's life.
        /// </summary>
        InstanceLogger Log
        {
            get
            {
                if (this.instanceLogger == null)
                    this.instanceLogger = new InstanceLogger(Debug.Log, this);
                return this.instanceLogger;
            }
        }

        /// <summary>
        /// Owned by this instance until ConnectAsync succeeds, then null; Cleanup and Dispose act
        /// on whatever is still held.
        /// </summary>
        TcpClient tcpClient;
        NetworkStream networkStream;
        SslStream sslStream;
        /// <summary>
        /// Written by ValidateRemoteCertificate during the TLS handshake and read when the result
        /// or the wrapped exception is built.
        /// </summary>
        ProxyCertError LastCertError;
        InstanceLogger instanceLogger;
    }
}
