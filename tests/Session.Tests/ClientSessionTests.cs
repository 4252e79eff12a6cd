/*
 * Connects a ClientSession, on the viewer's side, to this process's ServerMgr, on the host's side,
 * over loopback TCP. It covers three cases: a viewer connecting, the host connecting back to a
 * listening viewer, and a request for an application no one registered. HostSide completes its
 * Served and Reading sources from the host's events, and TestViewer is the application the session
 * drives. Every wait is bounded by WithTimeout. The "ServerMgr" collection keeps these tests from
 * running beside ClientApplicationTests, which use the same singleton.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using Proxy.Mono.Transport.PrxNetClient;
using Proxy.Mono.Transport.PrxNetClient.Asf;
using Proxy.Mono.Transport.Security;
using Proxy.Mono.Utility.PrxCom;
using Xunit;

namespace Session.Tests
{
    /// <summary>
    /// A viewer's ClientSession and the host's ServerMgr over loopback TCP.
    /// </summary>
    [Collection("ServerMgr")]
    public class ClientSessionTests
    {
        static TaskCompletionSource<T> New<T>()
        {
            // Continuations run asynchronously, so awaiting code is not run on the thread that
            // completes the source.
            return new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        }

        /// <summary>
        /// The host's side of a remote-control session: it serves the viewer's GRAPHICS request
        /// and reads the viewer's IO medium.
        /// </summary>
        class HostSide
        {
            public TaskCompletionSource<ClientApplication> Served = New<ClientApplication>();
            public TaskCompletionSource<bool> Reading = New<bool>();

            /// <summary>
            /// The signature matches WatchForNewApplications' callback, so it can be passed as a
            /// method group.
            /// </summary>
            public void Accept(string id, ClientApplication application)
            {
                application.RequestStart += (s, e) => application.SendMediumStartSequence();
                application.BeginReading += (s, e) => Reading.TrySetResult(true);
                // Called after the handlers are attached, so no start request or read event is
                // missed.
                application.LocalSinkAttached();
                Served.TrySetResult(application);
            }
        }

        static async Task ExchangeData(TestViewer viewer, ClientApplication host)
        {
            byte[] screen = Encoding.ASCII.GetBytes(new string('s', 5000));
            // Expect must come before the write, so the viewer knows how many bytes make up
            // Received.
            viewer.Expect(screen.Length);
            host.OutgoingStream.Write(screen, 0, screen.Length);
            // 5000 bytes from the host must arrive at the viewer unchanged, then the input goes
            // the other way.
            Assert.Equal(screen, await viewer.Received.Task.WithTimeout());

            byte[] input = Encoding.ASCII.GetBytes("keyboard and mouse");
            viewer.Send(input);
            Assert.Equal(input, TestSupport.ReadExactly(host.IncomingStream, input.Length));
        }

        [Fact]
        public async Task AViewerConnectsToTheHostsRemoteControlEncryptedAndDataFlowsBothWays()
        {
            int port = TestSupport.HostPort;
            var host = new HostSide();
            ServerMgr.Instance.AddApplication("sRC2");
            ServerMgr.Instance.WatchForNewApplications("sRC2", host.Accept);

            var viewer = new TestViewer();
            // Application and cryptography are set before Connect; the session uses them during
            // the connect.
            var session = new ClientSession();
            var connected = New<bool>();
            session.ConnectSucceeded += (s, e) => connected.TrySetResult(true);
            session.ConnectFailed += (s, e) => connected.TrySetException(e.Exception);
            session.SetApplication(viewer);
            session.SetCryptography(new CryptoV6((IDiffieHellmanPrxFactory)null));
            try
            {
                // Only the address, port, user and code go to Connect. The item, its type, the
                // GRAPHICS medium and protocol 130 checked below come from the TestViewer.
                session.Connect("TCP", "127.0.0.1", port, "user", "secret", "cRC2", "", null);
                await connected.Task.WithTimeout();
                ClientApplication served = await host.Served.Task.WithTimeout();

                // Dispatched by its code: the viewer's "cRC2" is served by the host's "sRC2".
                Assert.Equal("sRC2", served.CurrentConnection.Application);
                Assert.True(served.CurrentConnection.Peer.IsEncrypted);
                Assert.True(session.CurrentConnection.Peer.IsEncrypted);
                Assert.Equal("user", served.CurrentConnection.Peer.UserName);
                // The host sees the session's active id as the peer's process id.
                Assert.Equal(session.ActiveIdGuid, served.CurrentConnection.Peer.ProcessID);

                Assert.Equal("sRC2", await viewer.PeerAttached.Task.WithTimeout());
                await viewer.IncomingStarted.Task.WithTimeout();
                await viewer.OutgoingStarted.Task.WithTimeout();
                await host.Reading.Task.WithTimeout();
                Assert.Equal(ItemNameType.SCREEN, served.CurrentConnection.ItemType);
                Assert.Equal("host-1", served.CurrentConnection.Item);
                Assert.Equal(MediumType.GRAPHICS, served.CurrentConnection.WritableStream);
                Assert.Equal(130, served.ActualProtocol);

                // Data the viewer's medium cancels is dropped; the session goes on.
                viewer.CancelData = true;
                // Ten bytes are written while the viewer cancels data; DataCancelled completes and
                // the connection stays usable for the exchange below.
                served.OutgoingStream.Write(new byte[10], 0, 10);
                await viewer.DataCancelled.Task.WithTimeout();
                viewer.CancelData = false;

                await ExchangeData(viewer, served);

                // The host's side ends the session with a reason the viewer reports.
                var disconnected = New<int>();
                // Attached only now, so only the disconnect caused on the next line completes it.
                session.Disconnected += (s, e) => disconnected.TrySetResult(e.HResult);
                served.SendError(HRESULT.E_NETSESSION_SERVERSIDE_ABORT_SESSION);
                Assert.Equal(HRESULT.E_NETSESSION_SERVERSIDE_ABORT_SESSION, await disconnected.Task.WithTimeout());
            }
            finally
            {
                session.Close(false);
                ServerMgr.Instance.RemoveApplication("sRC2");
            }
        }

        [Fact]
        public async Task TheHostConnectsBackToAListeningViewerForRevCRC2()
        {
            TestSupport.HostPort.ToString();
            var host = new HostSide();
            ServerMgr.Instance.AddApplication("rev-cRC2");
            ServerMgr.Instance.WatchForNewApplications("rev-cRC2", host.Accept);
            var reverseError = New<Exception>();
            // Kept in a variable so the same delegate can be removed in finally.
            ServerMgr.ReverseConnectionErrorHandler onError = (id, e) => reverseError.TrySetResult(e);
            ServerMgr.Instance.ReverseConnectionError += onError;

            var viewer = new TestViewer();
            var session = new ClientSession();
            var connected = New<bool>();
            session.ConnectSucceeded += (s, e) => connected.TrySetResult(true);
            session.ConnectFailed += (s, e) => connected.TrySetException(e.Exception);
            session.SetApplication(viewer);
            session.SetCryptography(new CryptoV6((IDiffieHellmanPrxFactory)null));
            try
            {
                // Port -1 leaves the choice to the session, which returns the port it listens on.
                int viewerPort = session.Listen("TCP", -1, "cRC2", "", "");
                // The host dials the viewer's port. The reference "G|rev-cRC2" travels with the
                // call and is checked on both sides below.
                ServerMgr.Instance.StartReverseConnection("TCP", viewerPort, "rev-cRC2", "127.0.0.1", "G|rev-cRC2", "42",
                    MediumType.Tcp, MediumType.Stream, 0x82, null, null, true, true);

                // The connection must complete before any reverse-connection error, otherwise the
                // test fails on the next line.
                Task first = await Task.WhenAny(connected.Task, reverseError.Task).WithTimeout();
                Assert.Same(connected.Task, first);
                ClientApplication served = await host.Served.Task.WithTimeout();
                Assert.Equal("rev-cRC2", served.CurrentConnection.Application);
                Assert.Equal("G|rev-cRC2", served.CurrentConnection.Reference);
                // The host's side marks the connection as reverse.
                Assert.True(served.CurrentConnection.IsReverse);
                Assert.True(served.CurrentConnection.Peer.IsEncrypted);
                Assert.Equal("G|rev-cRC2", session.CurrentConnection.Reference);

                await viewer.IncomingStarted.Task.WithTimeout();
                await host.Reading.Task.WithTimeout();
                await ExchangeData(viewer, served);
            }
            finally
            {
                session.Close(false);
                // ServerMgr.Instance outlives this test, so the handler is removed and a later
                // error cannot reach this test's completion source.
                ServerMgr.Instance.ReverseConnectionError -= onError;
                ServerMgr.Instance.RemoveApplication("rev-cRC2");
            }
        }

        [Fact]
        public async Task AViewerAskingForAnApplicationNoOneRegisteredIsRefused()
        {
            int port = TestSupport.HostPort;
            var session = new ClientSession();
            var failed = New<Exception>();
            // Failure is the expected result here; success completes the source with an exception,
            // so the await below fails.
            session.ConnectFailed += (s, e) => failed.TrySetResult(e.Exception);
            session.ConnectSucceeded += (s, e) => failed.TrySetException(new Exception("connected"));
            session.SetApplication(new TestViewer());
            // No application was registered for "cXYZ".
            session.Connect("TCP", "127.0.0.1", port, "", "", "cXYZ", "", null);

            Exception error = await failed.Task.WithTimeout();
            Assert.IsType<PrxNetClientExceptionHRESULT>(error);
            // The refusal arrives as a PrxNetClientExceptionHRESULT carrying the
            // connection-refused HRESULT.
            Assert.Equal(HRESULT.E_NETSESSION_CONNECTION_REFUSED, error.HResult);
        }
    }
}
