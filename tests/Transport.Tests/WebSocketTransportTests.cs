/*
 * One test opens the WebSocket transport against an in-process websocket-sharp server on loopback
 * whose service sends every message straight back. It checks the protocol and port the transport
 * reports, then checks that five bytes written to the transport stream come back unchanged.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Proxy.Mono.Transport.PrxNetClient;
using Proxy.Mono.Transport.TransportWebSockets;
using WebSocketSharp;
using WebSocketSharp.Server;
using Xunit;

namespace Transport.Tests
{
    public class WebSocketTransportTests
    {
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        /// <summary>
        /// Sends every binary message back.
        /// </summary>
        public class EchoService : WebSocketBehavior
        {
            protected override void OnMessage(MessageEventArgs e)
            {
                // RawData is the received payload; sending it as a byte array makes the reply a
                // binary frame.
                Send(e.RawData);
            }
        }

        [Fact]
        public async Task WebSocketTransportConnectsAndExchangesBytes()
        {
            TransportWebSockets.Initialize();

            // Binding to port 0 and stopping again only serves to find a free port number for the
            // server below.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            var server = new WebSocketServer(IPAddress.Loopback, port, false);
            // The echo service is mounted at this path only.
            server.AddWebSocketService<EchoService>("/ws/gws");
            // The client's Host header names no port, which the server refuses as a forwarded
            // request unless allowed.
            server.AllowForwardedRequest = true;
            server.Start();
            try
            {
                using (ITransport transport = TransportManager.Instance.CreateTransport(TransportProtocols.Websockets))
                {
                    TransportConnectionAttributes attributes = await transport.OpenAsync(TransportProtocols.Websockets, "127.0.0.1", port, null).WithTimeout(Timeout);
                    Assert.Equal(TransportProtocols.Websockets, attributes.Connection.Protocol);
                    // The reported address must carry the port that was picked above.
                    Assert.Equal(port, attributes.Connection.Address.Port);

                    byte[] ping = { 1, 2, 3, 4, 5 };
                    var stream = transport.GetStream();
                    await stream.WriteAsync(ping, 0, ping.Length).WithTimeout(Timeout);
                    await stream.FlushAsync().WithTimeout(Timeout);
                    Assert.Equal(ping, await TcpTransportTests.ReadExactly(stream, ping.Length));

                    transport.Close();
                }
            }
            finally
            {
                // Runs even when an assertion fails, so the server and its port are always
                // released.
                server.Stop();
            }
        }
    }
}
