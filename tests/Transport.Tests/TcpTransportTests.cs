/*
 * Checks the TCP transport and listener against plain sockets. An outgoing transport connects to a
 * TcpListener, and a transport listener accepts a TcpClient. A closed port yields a refused
 * connection, and a protocol with no transport is rejected. Exchange and ReadExactly carry bytes
 * in both directions with every step bounded. TestTaskExtensions supplies the timeout wrappers
 * used here, with a caller-given bound.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Proxy.Mono.Transport.PrxNetClient;
using Proxy.Mono.Transport.TransportTCP;
using Proxy.Mono.Utility.PrxCom;
using Xunit;

namespace Transport.Tests
{
    public class TcpTransportTests
    {
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        [Fact]
        public async Task TcpTransportConnectsAndExchangesBytes()
        {
            TransportTCP.Initialize();
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint.
            var server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            try
            {
                int port = ((IPEndPoint)server.LocalEndpoint).Port;
                // The accept is started before OpenAsync, so a waiting accept is ready for the
                // connection.
                Task<TcpClient> accepting = server.AcceptTcpClientAsync();

                using (ITransport transport = TransportManager.Instance.CreateTransport(TransportProtocols.TCP))
                {
                    TransportConnectionAttributes attributes = await transport.OpenAsync(TransportProtocols.TCP, "127.0.0.1", port, null).WithTimeout(Timeout);
                    Assert.Equal(port, attributes.Connection.Address.Port);
                    // A plain TCP connection reports no accepted certificate error.
                    Assert.Null(attributes.AcceptedCertError);

                    using (TcpClient peer = await accepting.WithTimeout(Timeout))
                    {
                        await Exchange(transport.GetStream(), peer.GetStream());
                    }
                    transport.Close();
                }
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public async Task TcpListenerAcceptsAConnectionAndNamesItsPeer()
        {
            TransportListenerTCP.Initialize();
            ITransportListener listener = TransportManager.Instance.CreateTransportListener(TransportProtocols.TCP);
            // Start returns the port actually bound, and the client connects to that port.
            int port = listener.Start(-1);
            try
            {
                Assert.True(listener.Listening);
                Task<NewTransportConnection> accepting = listener.AcceptAsync();
                // An IPv4 client, so the peer seen by the dual-mode listener is an IPv4-mapped
                // address.
                using (var client = new TcpClient(AddressFamily.InterNetwork))
                {
                    await client.ConnectAsync(IPAddress.Loopback, port).WithTimeout(Timeout);
                    NewTransportConnection connection = await accepting.WithTimeout(Timeout);

                    // The IPv4-mapped address of the dual-mode socket is given in its short form.
                    Assert.Equal("127.0.0.1", connection.Connection.Address.Name);
                    // The peer port reported must be the client's own local port.
                    Assert.Equal(((IPEndPoint)client.Client.LocalEndPoint).Port, connection.Connection.Address.Port);

                    // Disposing the accepted transport closes that side before the listener is
                    // stopped.
                    using (connection.Transport)
                    {
                        await Exchange(client.GetStream(), connection.Transport.GetStream());
                    }
                }
            }
            finally
            {
                listener.Stop();
            }
            Assert.False(listener.Listening);
        }

        [Fact]
        public async Task ConnectingToAClosedPortFailsWithConnectionRefused()
        {
            TransportTCP.Initialize();
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int closedPort = ((IPEndPoint)probe.LocalEndpoint).Port;
            // Binding a listener and stopping it at once yields a port on which nothing listens.
            probe.Stop();

            using (ITransport transport = TransportManager.Instance.CreateTransport(TransportProtocols.TCP))
            {
                var ex = await Assert.ThrowsAsync<PrxNetClientException>(() => transport.OpenAsync(TransportProtocols.TCP, "127.0.0.1", closedPort, null).WithTimeout(Timeout));
                Assert.Equal(HRESULT.E_NETSESSION_CONNECTION_REFUSED, ex.HResult);
            }
        }

        [Fact]
        public void AProtocolWithoutATransportIsUnknown()
        {
            // CreateTransport throws for a protocol with no transport rather than returning null.
            var ex = Assert.Throws<UnknownProtocolException>(() => TransportManager.Instance.CreateTransport(TransportProtocols.HTTP_1WAY));
            Assert.Equal(HRESULT.E_NETSESSION_PROTOCOL_NOT_USABLE, ex.HResult);
        }

        /// <summary>
        /// Sends bytes each way between the two ends and checks they arrive.
        /// </summary>
        internal static async Task Exchange(Stream a, Stream b)
        {
            byte[] ping = { 1, 2, 3, 4, 5 };
            await a.WriteAsync(ping, 0, ping.Length).WithTimeout(Timeout);
            // Flushing sends anything the writing stream holds before the other end waits for it.
            await a.FlushAsync().WithTimeout(Timeout);
            Assert.Equal(ping, await ReadExactly(b, ping.Length));

            byte[] pong = { 9, 8, 7 };
            await b.WriteAsync(pong, 0, pong.Length).WithTimeout(Timeout);
            await b.FlushAsync().WithTimeout(Timeout);
            Assert.Equal(pong, await ReadExactly(a, pong.Length));
        }

        internal static async Task<byte[]> ReadExactly(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                // Each ReadAsync may return fewer bytes than asked, so the loop runs until count
                // is reached; a result of 0 means the peer closed early.
                int n = await stream.ReadAsync(buffer, read, count - read).WithTimeout(Timeout);
                Assert.True(n > 0, "stream ended early");
                read += n;
            }
            return buffer;
        }
    }

    static class TestTaskExtensions
    {
        /// <summary>
        /// Same shape as the session tests' wrappers, but the bound is passed in and the
        /// TimeoutException carries a message; the timed-out task is not cancelled.
        /// </summary>
        public static async Task WithTimeout(this Task task, TimeSpan timeout)
        {
            if (await Task.WhenAny(task, Task.Delay(timeout)) != task)
            {
                throw new TimeoutException("test step timed out");
            }
            await task;
        }

        public static async Task<T> WithTimeout<T>(this Task<T> task, TimeSpan timeout)
        {
            if (await Task.WhenAny(task, Task.Delay(timeout)) != task)
            {
                throw new TimeoutException("test step timed out");
            }
            return await task;
        }
    }
}
