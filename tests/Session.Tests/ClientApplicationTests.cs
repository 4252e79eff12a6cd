/*
 * Connects a ClientApplication to the process's ServerMgr over loopback TCP with CryptoV6
 * encryption. It checks how the host side receives the connection, then carries bytes both ways
 * and ends the session from the host's side. Serve wires the start-request and begin-reading
 * events on either end. Task completion sources turn the transport's events into awaitable results
 * bounded by WithTimeout. Every registration made on the shared ServerMgr singleton is undone in
 * finally.
 */
using System;
using System.IO;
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
    /// Stream applications (the message servers' sessions) over loopback TCP: a ClientApplication
    /// connects to the host's ServerMgr. One class, so the tests share the listener in turn.
    /// </summary>
    [Collection("ServerMgr")]
    public class ClientApplicationTests
    {
        /// <summary>
        /// Answers the peer's start requests the way MessageServer does, and records when the
        /// incoming medium can be read.
        /// </summary>
        static TaskCompletionSource<bool> Serve(ClientApplication application)
        {
            // Continuations run asynchronously, so test code awaiting this never runs inline on
            // the transport thread that raises the event.
            var reading = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            // Each start request from the peer is answered with this side's medium start sequence.
            application.RequestStart += (s, e) => application.SendMediumStartSequence();
            application.BeginReading += (s, e) => reading.TrySetResult(true);
            return reading;
        }

        [Fact]
        public async Task AnEncryptedStreamApplicationIsDispatchedByItsCodeAndCarriesDataBothWays()
        {
            int port = TestSupport.HostPort;
            var served = new TaskCompletionSource<ClientApplication>(TaskCreationOptions.RunContinuationsAsynchronously);
            TaskCompletionSource<bool> hostReading = null;
            ServerMgr.Instance.AddApplication("sTST");
            // Runs when a connection for "sTST" arrives. hostReading is set before served
            // completes, so it is not null once served has been awaited.
            ServerMgr.Instance.WatchForNewApplications("sTST", (id, app) =>
            {
                Assert.Equal("sTST", id);
                hostReading = Serve(app);
                // Must be called for the host side to take the session.
                app.LocalSinkAttached();
                served.TrySetResult(app);
            });

            // The null cast picks the constructor that takes a Diffie-Hellman factory.
            var viewer = new ClientApplication(noEvents: false, crypto: new CryptoV6((IDiffieHellmanPrxFactory)null));
            var connected = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            viewer.ConnectSucceeded += (s, e) => connected.TrySetResult(true);
            viewer.ConnectFailed += (s, e) => connected.TrySetException(e.Exception);
            TaskCompletionSource<bool> viewerReading = Serve(viewer);
            try
            {
                viewer.Connect("TCP", port, "cTST", "127.0.0.1", "ref-1", ItemNameType.Name, "item", "", "",
                               MediumType.ClipboardMaster, MediumType.ClipboardHost, 4, null);
                await connected.Task.WithTimeout();
                ClientApplication host = await served.Task.WithTimeout();

                Assert.Equal("sTST", host.CurrentConnection.Application);
                Assert.Equal("ref-1", host.CurrentConnection.Reference);
                Assert.True(host.CurrentConnection.Peer.IsEncrypted);
                Assert.True(viewer.CurrentConnection.Peer.IsEncrypted);
                Assert.Equal(MediumType.ClipboardHost, host.CurrentConnection.ReadableStream);
                Assert.Equal(4, host.ActualProtocol);

                // Both sides must report reading before data is written.
                await viewerReading.Task.WithTimeout();
                await hostReading.Task.WithTimeout();

                byte[] toHost = Encoding.UTF8.GetBytes(new string('v', 1000));
                viewer.OutgoingStream.Write(toHost, 0, toHost.Length);
                // ReadExactly blocks until all 1000 bytes have arrived, however the stream splits
                // them.
                Assert.Equal(toHost, TestSupport.ReadExactly(host.IncomingStream, toHost.Length));

                byte[] toViewer = Encoding.UTF8.GetBytes("from the host");
                host.OutgoingStream.Write(toViewer, 0, toViewer.Length);
                Assert.Equal(toViewer, TestSupport.ReadExactly(viewer.IncomingStream, toViewer.Length));

                var disconnected = new TaskCompletionSource<int>(TaskCreationOptions.RunContinuationsAsynchronously);
                viewer.Disconnected += (s, e) => disconnected.TrySetResult(e.HResult);
                // An error sent by the host ends the session, and the viewer's Disconnected
                // reports that same HRESULT.
                host.SendError(HRESULT.E_NETSESSION_SERVERSIDE_ABORT_SESSION);
                Assert.Equal(HRESULT.E_NETSESSION_SERVERSIDE_ABORT_SESSION, await disconnected.Task.WithTimeout());
            }
            finally
            {
                // Also runs on failure, so the "sTST" registration does not carry over to later
                // tests on the shared ServerMgr.
                viewer.Close(false);
                ServerMgr.Instance.RemoveApplication("sTST");
            }
        }
    }
}
