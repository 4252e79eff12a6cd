using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Proxy.Mono.Transport.Security;
using Proxy.Mono.Utility.PrxCom;

namespace Proxy.Mono.Transport.PrxNetClient
{
    /// <summary>
    /// A transport that has been through the negotiation: the stream to carry ASF messages over
    /// (encrypted when agreed) and what each side said.
    /// </summary>
    internal class NegotiatedConnection
    {
        public ITransport Transport;
        public Stream Stream;
        public PeerConnection Peer;
        public ProxyCertError AcceptedCertError;
        public Negotiation.ConnectRequest Request;
        public Negotiation.ConnectReply Reply;
        public bool Encrypted;
        public Negotiation.ReverseHello ReverseHello;
    }

    /// <summary>
    /// The steps of opening a session that the host and viewer sides share.
    /// </summary>
    internal static class SessionConnector
    {
        /// <summary>
        /// Opens a transport to address:port and negotiates as the requesting side. A recording
        /// (DISK) has no negotiation: its stream is the ASF stream itself.
        /// </summary>
        public static async Task<NegotiatedConnection> ConnectAsync(TransportProtocols protocol, string address, int port, ProxyCertError certError,
            bool allowUntrustedCertificate, Negotiation.ConnectRequest request, ICryptoV6 crypto,
            IProgress<NetSessionMgrDef.ProgressState> progress, CancellationToken cancellationToken)
        {
            ITransport transport = TransportManager.Instance.CreateTransport(ProtocolUtilities.TransportOf(protocol));
            try
            {
                transport.AllowUntrustedCertificate = allowUntrustedCertificate;
                TransportConnectionAttributes attributes = await transport.OpenAsync(ProtocolUtilities.TransportOf(protocol), address, port, certError, progress, cancellationToken).ConfigureAwait(false);
                var connection = new NegotiatedConnection
                {
                    Transport = transport,
                    Peer = attributes.Connection,
                    AcceptedCertError = attributes.AcceptedCertError,
                    Request = request,
                };

                if (protocol == TransportProtocols.DISK)
                {
                    connection.Stream = transport.GetStream();
                    connection.Reply = new Negotiation.ConnectReply { HResult = HRESULT.S_OK, Application = request.Application, ActualProtocol = request.ProtocolVersion };
                    return connection;
                }

                await NegotiateAsRequesterAsync(connection, crypto, progress, cancellationToken).ConfigureAwait(false);
                return connection;
            }
            catch
            {
                CloseQuietly(transport);
                throw;
            }
        }

        /// <summary>
        /// The requesting side's half: send the request, read the reply, agree the key.
        /// </summary>
        public static async Task NegotiateAsRequesterAsync(NegotiatedConnection connection, ICryptoV6 crypto,
            IProgress<NetSessionMgrDef.ProgressState> progress, CancellationToken cancellationToken)
        {
            progress?.Report(NetSessionMgrDef.ProgressState.Negotiating);
            ITransport transport = connection.Transport;
            Stream stream = transport.GetStream();
            Negotiation.ConnectRequest request = connection.Request;
            request.KeyExchange = crypto != null ? crypto.CreateKeyExchange() : new byte[0];

            Negotiation.ConnectReply reply = await Negotiation.Step(transport, () =>
            {
                Negotiation.SendRequest(stream, request);
                return Negotiation.ReceiveReply(stream);
            }, cancellationToken).ConfigureAwait(false);

            if (HRESULT.FAILED(reply.HResult))
            {
                Proxy.Debug.Log.WriteWarning(Proxy.Debug.TraceLevel, "Negotiation refused by the peer: 0x{0:X8}", reply.HResult);
                throw Negotiation.RefusalException(reply.HResult);
            }

            if (crypto != null)
            {
                progress?.Report(NetSessionMgrDef.ProgressState.Authenticating);
                if (reply.KeyExchange == null || reply.KeyExchange.Length == 0)
                {
                    throw new PrxNetClientException("The peer refused to encrypt the session.", HRESULT.E_NETSESSION_WIRE_PROTOCOL_VIOLATION);
                }
                crypto.CompleteKeyExchange(reply.KeyExchange, true);
                stream = crypto.CreateEncryptedStream(stream);
                connection.Encrypted = true;
            }

            connection.Reply = reply;
            connection.Stream = stream;
            progress?.Report(NetSessionMgrDef.ProgressState.Established);
        }

        /// <summary>
        /// Takes one connection on listener (and stops it) from a peer that connects back (a
        /// reverse connection), reads its hello (its reference and item go into info, and the item
        /// into the request when none is asked for), then negotiates as the requesting side.
        /// </summary>
        public static async Task<NegotiatedConnection> AcceptReverseAsync(ITransportListener listener, ConnectionInfo info, Negotiation.ConnectRequest request,
            ICryptoV6 crypto, IProgress<NetSessionMgrDef.ProgressState> progress, CancellationToken cancellationToken)
        {
            ITransport transport = null;
            try
            {
                NewTransportConnection accepted;
                using (cancellationToken.Register(() => StopQuietly(listener)))
                {
                    accepted = await listener.AcceptAsync().ConfigureAwait(false);
                }
                StopQuietly(listener);
                transport = accepted.Transport;
                progress?.Report(NetSessionMgrDef.ProgressState.Connected);

                Stream stream = transport.GetStream();
                Negotiation.ReverseHello hello = await Negotiation.Step(transport, () => Negotiation.ReceiveReverseHello(stream), cancellationToken).ConfigureAwait(false);
                info.Reference = hello.Reference;
                if (info.Item.Length == 0)
                {
                    request.Item = info.Item = hello.Item;
                }
                var negotiated = new NegotiatedConnection
                {
                    Transport = transport,
                    Peer = accepted.Connection,
                    Request = request,
                    ReverseHello = hello,
                };
                await NegotiateAsRequesterAsync(negotiated, crypto, progress, cancellationToken).ConfigureAwait(false);
                return negotiated;
            }
            catch
            {
                StopQuietly(listener);
                CloseQuietly(transport);
                throw;
            }
        }

        static void StopQuietly(ITransportListener listener)
        {
            try
            {
                if (listener.Listening)
                {
                    listener.Stop();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The answering side's half: read the request, let decide answer it (an HRESULT and the
        /// reply's details), agree the key when asked. Returns null when the request was refused
        /// (the refusal has been sent and the transport closed).
        /// </summary>
        public static async Task<NegotiatedConnection> NegotiateAsResponderAsync(ITransport transport, PeerConnection peer,
            Func<Negotiation.ConnectRequest, Negotiation.ConnectReply> decide, Func<ICryptoV6> createCrypto,
            Negotiation.ReverseHello reverseHello, CancellationToken cancellationToken)
        {
            Stream stream = transport.GetStream();
            Negotiation.ConnectRequest request = await Negotiation.Step(transport, () =>
            {
                if (reverseHello != null)
                {
                    Negotiation.SendReverseHello(stream, reverseHello);
                }
                return Negotiation.ReceiveRequest(stream);
            }, cancellationToken).ConfigureAwait(false);

            Negotiation.ConnectReply reply = decide(request);
            ICryptoV6 crypto = null;
            if (HRESULT.SUCCEEDED(reply.HResult) && request.KeyExchange != null && request.KeyExchange.Length > 0)
            {
                crypto = createCrypto();
                reply.KeyExchange = crypto.CreateKeyExchange();
                crypto.CompleteKeyExchange(request.KeyExchange, false);
            }

            await Negotiation.Step(transport, () =>
            {
                Negotiation.SendReply(stream, reply);
                return true;
            }, cancellationToken).ConfigureAwait(false);

            if (HRESULT.FAILED(reply.HResult))
            {
                // A graceful close: the peer reads the refusal before the end of the connection.
                CloseQuietly(transport, false);
                return null;
            }

            var connection = new NegotiatedConnection
            {
                Transport = transport,
                Peer = peer,
                Request = request,
                Reply = reply,
                Stream = crypto != null ? crypto.CreateEncryptedStream(stream) : stream,
                Encrypted = crypto != null,
                ReverseHello = reverseHello,
            };
            return connection;
        }

        public static void CloseQuietly(ITransport transport, bool terminate = true)
        {
            try
            {
                transport?.Close(terminate);
            }
            catch (Exception)
            {
            }
        }
    }
}
