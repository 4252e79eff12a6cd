/*
 * Opens a client websocket connection in a fixed order: a TCP connection to the destination or to
 * a web proxy, then an HTTP CONNECT tunnel and TLS for the secure protocol, then the websocket
 * client handshake. ConnectAsync drives these steps and keeps the socket, network stream and TLS
 * stream in fields so that Cleanup, Cancel and Dispose can reach them while a connection is still
 * being built. The TLS validation callback records certificate problems in LastCertError, which
 * the error paths and the returned parameters carry out. On success, ownership of the three
 * connection objects passes to the returned ConnectionTransport.
 */
using Proxy.Mono.Transport.PrxNetClient;
using Proxy.Mono.Transport.Websockets;
using System;
using System.Net.Sockets;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Proxy.Mono.Utility.PrxCom;
using Proxy.Mono.Utility.PrxPlatformInfo;
using Proxy.Mono.Utility.SymeVio;

namespace Proxy.Mono.Transport.TransportWebSockets
{
    public class ConnectWebsocket : IDisposable
    {
        /// <summary>
        /// Only logs and stores the settings; no network I/O happens until ConnectAsync. certError
        /// is handed to the certificate validator on each TLS validation callback.
        /// </summary>
        public ConnectWebsocket(
            TransportProtocols protocol,
            string destination,
            int port,
            bool allowUntrustedCertificate,
            ProxyCertError certError,            
            ProxyServerDef webProxy)
        {
            Log.WriteInfo(TPWSOCK, "ConnectWebsocket created: protocol: {0}, destination: {1}, port: {2}, allowUntrustedCertificate: {3}",
                           protocol, destination, port, allowUntrustedCertificate);
            if (webProxy != null)
            {
                Log.WriteInfo(TPWSOCK, "ConnectWebsocket created. Web Proxy: {0}:{1})", webProxy.Address, webProxy.Port);
            }
            else
            {
                Log.WriteInfo(TPWSOCK, "ConnectWebsocket created. Web Proxy: none)");
            }
            if (certError != null)
            {
                Log.WriteInfo(TPHTTPS, "Open Certificate Name: {0}, Error: 0x{1:x8}, Action: {2}",
                               certError.Cert != null ? certError.Cert.Name : "<none>",
                               certError.Error,
                               certError.Action);
            }

            Protocol = protocol;
            Destination = destination;
            Port = port;
            AllowUntrustedCertificate = allowUntrustedCertificate;
            CertError = certError;
            WebProxy = webProxy;
            Finished = false;
        }

        /// <summary>
        /// Releases only the objects still held in fields. After a successful ConnectAsync those
        /// fields are null, so the connection handed to the caller is not closed here. Repeated
        /// calls do nothing.
        /// </summary>
        public void Dispose()
        {
            if (!IsDisposed)
            {
                if (sslStream != null) sslStream.Dispose();
                if (networkStream != null) networkStream.Dispose();
                if (tcpClient != null) tcpClient.Dispose();
                IsDisposed = true;
            }
        }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Set in ConnectAsync's finally block, so it becomes true whether the attempt succeeded or
        /// threw, and nothing resets it.
        /// </summary>
        public bool Finished { get; private set; }

        public async Task<WebsocketConnectionParams> ConnectAsync()
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException("ConnectWebsocket");
            }

            Log.WriteInfo(TPWSOCK, "OpenAsync called.");

            // With a proxy, the TCP connection goes to the proxy, but Destination and Port are
            // still used for the CONNECT line, the TLS host name and the websocket handshake.
            string connectAddress = Destination;
            int connectPort = Port;

            if (WebProxy != null)
            {
                connectAddress = WebProxy.Address;
                connectPort = WebProxy.Port;
            }

            try
            {
                // An IPv6 socket with DualMode set can also reach IPv4 addresses, so one client
                // covers both families; DualMode has to be set before the connect call.
                tcpClient = new TcpClient(System.Net.Sockets.AddressFamily.InterNetworkV6);
                tcpClient.Client.DualMode = true;
                await tcpClient.ConnectAsync(connectAddress, connectPort);
                if (!tcpClient.Connected)
                {
                    Log.WriteError(TPWSOCK, "OpenAsync Failed to connect.");
                    throw new PrxNetClientException("OpenAsync Failed to connect.");
                }
                Log.WriteInfo(TPWSOCK, "OpenAsync TCP is successfully connected.");

                networkStream = tcpClient.GetStream();

                // Only the secure protocol tunnels through the proxy with CONNECT; for the plain
                // protocol the proxy is only reported to WebsocketConnection through its proxy
                // flag.
                if (Protocol == TransportProtocols.WebsocketsSecure)
                {
                    if (WebProxy != null)
                    {
                        try
                        {
                            // The tunnel must exist before TLS starts, because the TLS handshake
                            // has to reach Destination through the proxy rather than the proxy
                            // itself.
                            await RequestWebProxyTunneling(networkStream);
                        }
                        catch (Exception ex)
                        {
                            Log.WriteError(TPWSOCK, "OpenAsync caught exception on WebProxyTunneling: {0}", ex.Message);
                            throw;
                        }
                    }
                    try
                    {
                        // leaveInnerStreamOpen is true, so disposing sslStream does not close
                        // networkStream; that is why Cleanup and Dispose close each one
                        // separately. ValidateRemoteCertificate runs during
                        // AuthenticateAsClientAsync and may set LastCertError.
                        sslStream = new SslStream(networkStream, true, ValidateRemoteCertificate);
                        // Destination is the host name the certificate is checked against; only
                        // TLS 1.2 is allowed and revocation is not checked.
                        await sslStream.AuthenticateAsClientAsync(Destination, null, System.Security.Authentication.SslProtocols.Tls12, false);
                    }
                    catch (System.IO.IOException ex)
                    {
                        Log.WriteError(TPWSOCK, "OpenAsync caught System.IO.IOException in SslStream.AuthenticateAsClientAsync: {0}", ex.Message);
                        throw new FailedSSLAuthentication();
                    }
                    catch (System.Security.Authentication.AuthenticationException ex)
                    {
                        Log.WriteError(TPWSOCK, "OpenAsync caught System.Security.Authentication.AuthenticateAsClientAsync exception in SslStream.AuthenticateAsClientAsync: {0}", ex.Message);
                        // When the callback rejected the certificate, LastCertError is normally
                        // set, so the caller gets the certificate details instead of a generic TLS
                        // failure.
                        if (LastCertError != null)
                        {
                            throw new UntrustedCertificateException(LastCertError);
                        }
                        throw new FailedSSLAuthentication();
                    }
                    catch (Exception ex)
                    {
                        Log.WriteError(TPWSOCK, "OpenAsync caught exception on creating SSL stream: {0}", ex.Message);
                        if (LastCertError != null)
                        {
                            throw new UntrustedCertificateException(LastCertError);
                        }
                        throw;
                    }
                }

                var connectionInfo = await WebsocketHandshake();
                var connectionParams = new WebsocketConnectionParams(
                                                                      connectionInfo.Websocket, 
                                                                      connectionInfo.Connection, 
                                                                      LastCertError, 
                                                                      WebProxy, 
                                                                      new ConnectionTransport(tcpClient, networkStream, sslStream));
                // Nulling the fields hands ownership to ConnectionTransport, so a later Dispose or
                // Cleanup on this object cannot close the live connection.
                tcpClient = null;
                networkStream = null;
                sslStream = null;
                return connectionParams;
            }
            catch (ArgumentException)
            {
                // For example, port 70000 makes TcpClient.ConnectAsync throw
                // ArgumentOutOfRangeException, which derives from ArgumentException and is caught
                // here. This catch must stay ahead of the general Exception catch, which would
                // otherwise take it.
                Cleanup();
                throw GetConnectionFailedException(new BadProtocolTargetException());
            }
            catch (SocketException ex)
            {
                Cleanup();
                // Keeps the socket message and attaches a numeric code from
                // ConvertSocketErrorToHRESULT, so ConnectionRefused and HostNotFound, for example,
                // reach the caller with different codes.
                throw GetConnectionFailedException(new PrxNetClientException(ex.Message, ConvertSocketErrorToHRESULT(ex.SocketErrorCode)));
            }
            catch (PrxNetClientException ex)
            {
                Cleanup();
                throw GetConnectionFailedException(ex);
            }
            catch (Exception ex)
            {
                Cleanup();
                // Any other failure keeps only its message. Each path runs Cleanup before
                // wrapping, so no half-open socket or stream survives a failed attempt.
                throw GetConnectionFailedException(new PrxNetClientException(ex.Message));
            }
            finally
            {
                Finished = true;
            }
        }

        /// <summary>
        /// Closes the socket only while it is not yet connected, which aborts a pending connect and
        /// leaves an established connection alone. The field is copied to a local first because
        /// ConnectAsync or Cleanup may null it meanwhile.
        /// </summary>
        public void Cancel()
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException("ConnectWebsocket");
            }

            Log.WriteInfo(TPWSOCK, "Cancel called.");

            var local = tcpClient;
            if (local != null && !local.Connected)
            {
                Log.WriteInfo(TPWSOCK, "Cancel Calling Close() on TcpClient instance.");
                local.Close();
            }
        }

        TransportProtocols Protocol { get; set; }

        string Destination { get; set; }

        int Port { get; set; }

        bool AllowUntrustedCertificate { get; set; }

        ProxyCertError CertError { get; set; }

        ProxyServerDef WebProxy { get; set; }


        /// <summary>
        /// Asks the proxy to open a tunnel. For example, Destination "example.com" and Port 443
        /// produce "CONNECT example.com:443 HTTP/1.1" with a matching Host header, followed by an
        /// empty line.
        /// </summary>
        async Task RequestWebProxyTunneling(System.IO.Stream stream)
        {
            string connectRequest = String.Format("CONNECT {0}:{1} HTTP/1.1\r\nHost: {0}:{1}\r\nProxy-Connection: Keep-Alive\r\n\r\n",
                                                  Destination, Port);
            var bytes = Encoding.ASCII.GetBytes(connectRequest);
            try
            {
                await stream.WriteAsync(bytes, 0, bytes.Length);
            }
            catch (Exception ex)
            {
                // Write failures from a closed or broken stream become WSTransportException. Other
                // exceptions are logged and rethrown unchanged.
                if (ex is System.IO.IOException || ex is System.ObjectDisposedException)
                {
                    Log.WriteError(TPWSOCK, "RequestWebProxyTunneling Exception: {0}", ex.Message);
                    throw new WSTransportException("Cannot write to the stream.");
                }
                else
                {
                    Log.WriteException(TPWSOCK, ex);
                    throw;
                }
            }
            HTTPResponseHeader responseHeader = null;
            try
            {
                responseHeader = await ParseHttpHeader.ParseResponseAsync(stream);
            }
            catch (WSTransportException ex)
            {
                Log.WriteError(TPWSOCK, "RequestWebProxyTunneling Cannot read HTTP response: {0}", ex.Message);
                throw;
            }
            int statusCode = 500;
            // Only a status that parses as exactly 200 opens the tunnel. A code such as "407", or
            // one that is not a number, raises WSProxyException with the proxy's code and reason.
            if (!int.TryParse(responseHeader.Code, out statusCode) || statusCode != 200)
            {
                string message = String.Format("RequestWebProxyTunneling: Wrong HTTP response on CONNECT request: Status code: {0}, Reason: {1}",
                    responseHeader.Code, responseHeader.Reason);
                Log.WriteError(TPWSOCK, message);
                throw new WSProxyException(message);
            }
        }

        /// <summary>
        /// Runs the websocket client handshake over the TLS stream for the secure protocol, or over
        /// the raw network stream otherwise. It then builds the peer description from the socket's
        /// remote endpoint.
        /// </summary>
        async Task<ConnectedWebsocket> WebsocketHandshake()
        {
            Log.WriteInfo(TPWSOCK, "WebsocketHandshake Called");
            WebsocketConnection websocket;
            if (Protocol == TransportProtocols.WebsocketsSecure)
            {
                websocket = new WebsocketConnection(Destination, WebsocketConnection.WebsocketServerType.GWS, true, WebProxy != null, (WebProxy != null), sslStream);
            }
            else
            {
                websocket = new WebsocketConnection(Destination, WebsocketConnection.WebsocketServerType.GWS, false, WebProxy != null, false, networkStream);
            }

            try
            {
                await websocket.ClientHandshakeAsync();
            }
            catch (Exception ex)
            {
                Log.WriteError(TPWSOCK, "WebsocketHandshake: ClientHandshakeAsync failed with exception:{0}.", ex.Message);
                throw;
            }

            string remoteAddress = "unknown";
            int remotePort = 0;
            // With a proxy in use, the socket's remote endpoint is the proxy, so the reported peer
            // is the proxy's address and port rather than the destination's. If the endpoint is
            // not an IPEndPoint, the peer is reported as "unknown", port 0.
            var endpoint = tcpClient.Client.RemoteEndPoint as System.Net.IPEndPoint;
            if (endpoint != null)
            {
                remotePort = endpoint.Port;
                remoteAddress = endpoint.Address.ToString();
            }
            // Protocol is set to Websockets here even when the connection uses the secure
            // protocol.
            var connection = new PeerConnection()
            {
                Protocol = TransportProtocols.Websockets,
                Address = new PeerAddress()
                {
                    Name = remoteAddress,
                    Port = remotePort
                }
            };

            Log.WriteInfo(TPWSOCK, "WebsocketHandshake Sucessfully connected to: {0}:{1}", remoteAddress, remotePort);
            return new ConnectedWebsocket(websocket, connection);
        }
        
        /// <summary>
        /// Resets LastCertError on every call, so only the result of the latest callback is kept.
        /// The accept-or-reject decision comes entirely from SSLCertificateValidation, built from
        /// AllowUntrustedCertificate, CertError and Destination.
        /// </summary>
        Boolean ValidateRemoteCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            LastCertError = null;
            var certChecker = new Proxy.Mono.Utility.PrxSecSSL.SSLCertificateValidation(AllowUntrustedCertificate, CertError, Destination);
            Proxy.Mono.Utility.PrxSecSSL.SslException certException = null;

            var validationResult = certChecker.ValidateRemoteCertificate(certificate, chain, sslPolicyErrors, out certException);
            if (validationResult)
            {
                Log.WriteInfo(TPHTTPS,
                              "ValidateRemoteCertificate Got called with Error: {0}, Certificate Subject: {1}",
                              sslPolicyErrors,
                              certificate.Subject);
            }
            else
            {
                Log.WriteError(TPHTTPS, "ValidateRemoteCertificate Got called with Error: {0}, Certificate Subject: {1}",
                              sslPolicyErrors,
                              certificate.Subject);
            }
            // certException can be set even when validation passes. In that case LastCertError is
            // filled in while the connection goes ahead, and it is returned to the caller in
            // WebsocketConnectionParams.
            if (certException != null)
            {
                if (validationResult)
                {
                    Log.WriteInfo(TPHTTPS, "ValidateRemoteCertificate Got Policy Error from Validation: {0}", certException.PolicyError);
                }
                else
                {
                    Log.WriteError(TPHTTPS, "ValidateRemoteCertificate Got Policy Error from Validation: {0}", certException.PolicyError);
                }
                // Copies the offending certificate into a ProxyEncodedCert: its DER export,
                // subject name, hash and validity dates. The error is recorded with action Cancel
                // and a code from SslPolicyErrorsToHRESULT.
                var x509 = new X509Certificate2(certException.Certificate);
                var encodedCert = new ProxyEncodedCert();
                encodedCert.Data = x509.Export(X509ContentType.Cert);
                encodedCert.Encoding = 1;
                encodedCert.Name = x509.SubjectName.Name;
                encodedCert.Thumbprint = x509.GetCertHash();
                encodedCert.NotBefore = x509.NotBefore;
                encodedCert.NotAfter = x509.NotAfter;
                LastCertError = new ProxyCertError();
                LastCertError.Cert = encodedCert;
                LastCertError.Action = CertErrorAction.Cancel;
                LastCertError.Error = Proxy.Mono.Utility.PrxSecSSL.SslException.SslPolicyErrorsToHRESULT(certException.PolicyError);
            }
            if (!validationResult)
            {
                Log.WriteError(TPWSOCK, "ValidateRemoteCertificate Certificate: {0} is not valid.", certificate.Subject);
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Builds the exception but does not throw it; callers throw the result. The exception
        /// carries the cause, any recorded certificate error and the proxy in use.
        /// </summary>
        WebsocketConnectionException GetConnectionFailedException(Exception ErrorException)
        {
            Log.WriteError(TPWSOCK, "ConnectionFailed Error:{0}", ErrorException.Message);
            return new WebsocketConnectionException(ErrorException, LastCertError, WebProxy);
        }

        /// <summary>
        /// Each Close is in its own try block, so a failure closing one object does not leave the
        /// others open. Each field is nulled afterwards, so a later Dispose skips objects already
        /// closed.
        /// </summary>
        void Cleanup()
        {
            if (sslStream != null)
            {
                try
                {
                    sslStream.Close();
                }
                catch (Exception ex)
                {
                    Log.WriteError(TPWSOCK, "CleanupTCPClient SslStream.Close() throw an exception: {0}", ex.Message);
                }
                sslStream = null;
            }
            if (networkStream != null)
            {
                try
                {
                    networkStream.Close();
                }
                catch (Exception ex)
                {
                    Log.WriteError(TPWSOCK, "CleanupTCPClient NetworkStream.Close() throw an exception: {0}", ex.Message);
                }
                networkStream = null;
            }
            if (tcpClient != null)
            {
                try
                {
                    tcpClient.Close();
                }
                catch (Exception ex)
                {
                    Log.WriteError(TPWSOCK, "CleanupTCPClient TcpClient.Close() throw an exception: {0}", ex.Message);
                }
                tcpClient = null;
            }
        }
        
        /// <summary>
        /// Several network failures (down, unreachable, timed out, host down, not ready) collapse
        /// to one code. HostNotFound, TryAgain and NoData share one code, and any error not listed
        /// gets the default code.
        /// </summary>
        int ConvertSocketErrorToHRESULT(System.Net.Sockets.SocketError socketErrorCode)
        {
            switch (socketErrorCode)
            {
                case System.Net.Sockets.SocketError.AddressAlreadyInUse:
                    return -1073430450;

                case System.Net.Sockets.SocketError.HostNotFound:
                    return -1073430448;

                case System.Net.Sockets.SocketError.NetworkDown:
                case System.Net.Sockets.SocketError.NetworkUnreachable:
                case System.Net.Sockets.SocketError.TimedOut:
                case System.Net.Sockets.SocketError.HostDown:
                case System.Net.Sockets.SocketError.HostUnreachable:
                case System.Net.Sockets.SocketError.SystemNotReady:
                    return -1073430527;

                case System.Net.Sockets.SocketError.ConnectionRefused:
                    return -1073430451;

                case System.Net.Sockets.SocketError.TryAgain:
                case System.Net.Sockets.SocketError.NoData:
                    return -1073430448;

                default:
                    return -2147467259;
            }
        }

        /// <summary>
        /// Creates the InstanceLogger on first use and binds it to this instance; later uses reuse
        /// the same logger.
        /// </summary>
        InstanceLogger Log
        {
            get
            {
                if (instanceLogger == null)
                {
                    instanceLogger = new InstanceLogger(Debug.Log, this);
                }
                return instanceLogger;
            }
        }

        /// <summary>
        /// Category values passed as the first argument of the log calls; certificate and TLS
        /// validation messages use TPHTTPS, the rest use TPWSOCK.
        /// </summary>
        const ulong TPWSOCK = 0x4000000;
        const ulong TPHTTPS = 0x4001000;

        TcpClient tcpClient;
        NetworkStream networkStream;
        SslStream sslStream;
        ProxyCertError LastCertError;
        InstanceLogger instanceLogger;
    }
}
