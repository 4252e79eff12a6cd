/*
 * Tests that drive the host agent's remote control end to end, with the host run as its own
 * process and the tests' XServer connection drawing on the screen the host shares. One test has a
 * viewer connect straight to the host's port, then checks both directions. Screen content must
 * reach the viewer's TestDisplay, and the viewer's mouse and keys must reach the X server. The
 * other test plays the gateway: it enters itself in the host's gateway list, gets the host's
 * control connection back, and asks for reverse connects. Each test gets a fresh home folder and X
 * connection, removed in Dispose.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GatewayStandIn;
using Proxy.Mono.ClientSDK.PrxRC;
using Proxy.Mono.Common.Host;
using Proxy.Mono.Host.PhSettings;
using Proxy.Mono.Transport.MsgServer;
using Proxy.Mono.Transport.PrxNetClient;
using Proxy.Mono.Transport.Security;
using Proxy.Mono.Transport.TransportTCP;
using Proxy.Mono.Utility.PrxCom;
using Viewer.Tests;
using Xunit;
using Record = Proxy.Mono.Utility.PrxCom.Record;

namespace Host.Tests
{
    /// <summary>
    /// Remote control of the host agent's X screen (the tests' X server) by 042's viewer. The
    /// windows drawn stay right of and below where other tests' windows open (at the top left).
    /// </summary>
    public class RemoteControlTests : IDisposable
    {
        /// <summary>
        /// One bound for every wait here: host start, renders, input control, disconnects and the
        /// state polls.
        /// </summary>
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(30);

        /// <summary>
        /// A unique folder per test instance, so each host process starts with an empty config
        /// store.
        /// </summary>
        readonly string home = Path.Combine(Path.GetTempPath(), "host-rc-tests-" + Guid.NewGuid().ToString("N"));
        readonly XServer x = new XServer();

        /// <summary>
        /// Both TCP transports are initialised before any viewer or gateway connection is made in
        /// the tests.
        /// </summary>
        public RemoteControlTests()
        {
            Directory.CreateDirectory(home);
            TransportTCP.Initialize();
            TransportListenerTCP.Initialize();
        }

        /// <summary>
        /// Closing the X connection lets the server drop this test's windows; an IOException on
        /// delete is ignored so a folder still in use does not fail the test.
        /// </summary>
        public void Dispose()
        {
            x.Dispose();
            try { Directory.Delete(home, true); } catch (IOException) { }
        }

        /// <summary>
        /// One viewer and what it observes: the display it renders into, plus two completions the
        /// tests await, one for gaining input control and one for the disconnect's error code.
        /// </summary>
        sealed class Viewer
        {
            public readonly TestDisplay Display = new TestDisplay();
            public readonly RemoteControlApplication Rc = new RemoteControlApplication(new CryptoV6((IDiffieHellmanPrxFactory)null));
            public readonly TaskCompletionSource<bool> InControl = new TaskCompletionSource<bool>();
            public readonly TaskCompletionSource<int> Disconnected = new TaskCompletionSource<int>();

            public Viewer()
            {
                Rc.Display = Display;
                // The event fires on any change of control, but only a gain completes InControl;
                // TrySetResult makes repeated gains harmless.
                Rc.InputControlChanged += (sender, e) => { if (Rc.HasInputControl) InControl.TrySetResult(true); };
                Rc.Disconnected += (sender, e) => Disconnected.TrySetResult(e.ErrorCode);
            }
        }

        /// <summary>
        /// After TimeoutAfter returns, the task has completed, so reading Result does not block.
        /// </summary>
        static async Task<T> Within<T>(Task<T> task)
        {
            await task.TimeoutAfter(Timeout);
            return task.Result;
        }

        /// <summary>
        /// Reads the host's status dataset over the control connection. Single requires exactly one
        /// record, and the hoststate field must be present.
        /// </summary>
        static async Task<HostState> StateOf(Gateway gateway, MessageServer control)
        {
            int state;
            Assert.True((await gateway.ReadAsync(control, "hoststatus")).Single().GetField(StatusDataset.GetFieldIndex("hoststate"), out state));
            return (HostState)state;
        }

        [Fact]
        public async Task ViewerSeesTheScreenTakesInputControlAndItsMouseAndKeysReachTheXServer()
        {
            using (HostProcess host = await HostProcess.StartAsync(home, Timeout))
            {
                // A 160×120 window at 700,520 covers 700..859 × 520..639, so the check point
                // 780,580 is its centre.
                x.Window(700, 520, 160, 120, 0x2080C0);
                var viewer = new Viewer();
                // The viewer connects straight to the port the host printed on start, not through
                // a separate gateway process.
                viewer.Rc.ConnectToHostViaGateway("TCP", "127.0.0.1", host.Port, "host-1", "", "");

                await viewer.Display.WhenRendered(780, 580, Color.FromArgb(0x20, 0x80, 0xC0)).TimeoutAfter(Timeout);
                await viewer.InControl.Task.TimeoutAfter(Timeout);

                // A window drawn now comes as a change (this point in hextile).
                x.Window(900, 420, 48, 32, 0xE04010);
                await viewer.Display.WhenRendered(920, 440, Color.FromArgb(0xE0, 0x40, 0x10)).TimeoutAfter(Timeout);

                // 811,634 lies inside the first window, and the X server's pointer is polled until
                // it matches exactly.
                viewer.Rc.Outbound.OnMouseMove(MouseKeyState.NONE, new Proxy.Mono.ClientSDK.PrxRC.Point(811, 634));
                await HostProcess.Until(() => x.Pointer == new System.Drawing.Point(811, 634), "the pointer did not move", Timeout);
                // The key sent is 0x51, and the X server is checked for the keysym 'q' going down
                // and then up.
                viewer.Rc.Outbound.OnKeyDown(0x51, 1, 0x10);
                await HostProcess.Until(() => x.IsDown('q'), "Q is not down", Timeout);
                viewer.Rc.Outbound.OnKeyUp(0x51, 1, 0x10);
                await HostProcess.Until(() => !x.IsDown('q'), "Q is still down", Timeout);

                viewer.Rc.Close();
                // A close from the viewer's side must end with S_OK, not an error code.
                Assert.Equal(HRESULT.S_OK, await Within(viewer.Disconnected.Task));
                // Input after the disconnect has nowhere to go and is dropped.
                viewer.Rc.Outbound.OnKeyDown(0x51, 1, 0x10);
            }
        }

        [Fact]
        public async Task HostConnectsBackToTheGatewayAndThenToAViewerAndRefusesASecondOneAsInUse()
        {
            var gateway = new Gateway(Timeout);
            using (HostProcess host = await HostProcess.StartAsync(home, Timeout))
            {
                // The gateway listens; entered in the host's gateway list, it gets the host's
                // control connection under the entry's key.
                int gatewayPort;
                // The listener must be up before the gateway entry is written, because writing it
                // makes the host connect back at once.
                Task<MessageServer> connectedBack = gateway.ListenAsync(out gatewayPort);
                MessageServer direct = await gateway.ConnectAsync(host.Port, "");
                var entry = new Record();
                entry.AddField(GatewayConfigDataset.GetFieldIndex("station"), "127.0.0.1");
                entry.AddField(GatewayConfigDataset.GetFieldIndex("protocol"), "TCP|" + gatewayPort);
                // The protocol field joins the transport and port with a bar, e.g. "TCP|40123" for
                // a listener on 40123.
                Assert.Equal(HRESULT.S_OK, await gateway.WriteAsync(direct, "gatewayconfig", PrxCfgSetOption.PRXCFG_CREATE, entry));
                MessageServer control = await connectedBack;
                string key;
                Assert.True((await gateway.ReadAsync(direct, "gatewayconfig")).Single().GetField(GatewayConfigDataset.GetFieldIndex("key"), out key));
                // The host-generated key from the stored entry identifies which connection is its
                // control connection.
                Assert.Equal(key, control.CurrentConnection.Reference);

                // Over it the gateway asks for remote control; the host connects back where the
                // gateway listens, and the viewer waits there.
                var viewer = new Viewer();
                // The viewer starts waiting on the gateway's port before the request, so the
                // reverse connection has somewhere to land.
                viewer.Rc.ListenForHost("TCP", gatewayPort, "", "");
                RpcClient reverse = await gateway.InvokeAsync(control, Gateway.FnRequestReverseConnect, 42L, "cRC2");
                Assert.Equal(HRESULT.S_OK, reverse.ResultCode);
                await viewer.Display.WhenRendered(1000, 740, Color.Black).TimeoutAfter(Timeout);

                // Each band of this window changes two tiles, neither of one colour: it comes as JPEG.
                x.Window(668, 300, 16, 160, 0x808080);
                // Hextile tiles are 16 wide: x 668..683 spans the tiles at 656..671 and 672..687,
                // so each band touches two tiles.
                await viewer.Display.WhenRendered(675, 400, Color.FromArgb(0x80, 0x80, 0x80)).TimeoutAfter(Timeout);

                // Only one viewer connects back at a time.
                var second = new Viewer();
                second.Rc.ListenForHost("TCP", gatewayPort, "", "");
                Assert.Equal(HRESULT.S_OK, (await gateway.InvokeAsync(control, Gateway.FnRequestReverseConnect, 43L, "cRC2")).ResultCode);
                // The request itself still succeeds; the refusal reaches only the second viewer,
                // and the first stays connected.
                Assert.Equal(HRESULT.E_NETSESSION_SERVER_INUSE, await Within(second.Disconnected.Task));
                Assert.False(viewer.Disconnected.Task.IsCompleted);
                Assert.Equal(HostState.stateRunningConnected, await StateOf(gateway, control));

                // Its end is reported: the host is free again.
                viewer.Rc.Close();
                DateTime end = DateTime.UtcNow + Timeout;
                // StateOf must be awaited, so this loop is written out instead of using
                // HostProcess.Until, which takes a synchronous condition.
                while (await StateOf(gateway, control) != HostState.stateRunningNotConnected)
                {
                    Assert.True(DateTime.UtcNow < end, "the host stays connected");
                    await Task.Delay(100);
                }
            }
        }
    }
}
