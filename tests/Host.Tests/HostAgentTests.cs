/*
 * Starts the host agent as its own process through HostProcess, in a temporary home folder, and
 * checks it from outside with the Gateway class from GatewayStandIn. The tests cover stopping on
 * request or on a signal, status reports to a gateway, settings that survive a restart, the
 * protocol dataset, the clipboard link, refused sessions and bad command lines. xUnit makes a new
 * instance for each test, so every test gets its own home folder and Gateway. Most tests open a
 * control connection with an empty key and read or write the host's datasets as Records, finding
 * each field's index by name through the dataset classes.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading.Tasks;
using GatewayStandIn;
using Proxy.Mono.Common.PrxClipboard;
using Proxy.Mono.Host.PhSettings;
using Proxy.Mono.Transport.MsgServer;
using Proxy.Mono.Transport.PrxNetClient;
using Proxy.Mono.Transport.PrxNetClient.Asf;
using Proxy.Mono.Transport.TransportTCP;
using Proxy.Mono.Utility.PrxCom;
using Xunit;
using Record = Proxy.Mono.Utility.PrxCom.Record;

namespace Host.Tests
{
    public class HostAgentTests : IDisposable
    {
        /// <summary>
        /// This one limit covers every wait in the file: host start, connections, reports and
        /// exits.
        /// </summary>
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(30);

        readonly string home = Path.Combine(Path.GetTempPath(), "host-tests-" + Guid.NewGuid().ToString("N"));
        readonly Gateway gateway = new Gateway(Timeout);

        public HostAgentTests()
        {
            Directory.CreateDirectory(home);
            // The TCP transport is set up before any test makes a connection.
            TransportTCP.Initialize();
        }

        public void Dispose()
        {
            // Only an IOException is ignored, so a leftover folder does not fail the test.
            try { Directory.Delete(home, true); } catch (IOException) { }
        }

        [Fact]
        public async Task HostListensOnItsPortAndStopsWhenTheGatewayAsks()
        {
            using (HostProcess host = await HostProcess.StartAsync(home, Timeout))
            {
                MessageServer control = await gateway.ConnectAsync(host.Port, "");

                // The host must answer the stop call with S_OK before it exits.
                RpcClient stop = await gateway.InvokeAsync(control, Gateway.FnStopHostInstance);

                Assert.Equal(HRESULT.S_OK, stop.ResultCode);
                Assert.True(host.WaitForExit(Timeout), "the host did not stop");
                Assert.Equal(0, host.ExitCode);
                using (var client = new TcpClient())
                {
                    // A refused connection on the host's port after exit shows that its listener
                    // closed.
                    Assert.ThrowsAny<SocketException>(() => client.Connect("127.0.0.1", host.Port));
                }
            }
        }

        [Fact]
        public async Task GatewayReceivesTheHostsStatusReports()
        {
            using (HostProcess host = await HostProcess.StartAsync(home, Timeout))
            {
                // The gateway enters itself in the host's gateway list; the host's status
                // reporting takes it up and reports its progress to the connected gateway.
                MessageServer control = await gateway.ConnectAsync(host.Port, "");
                var entry = new Record();
                entry.AddField(GatewayConfigDataset.GetFieldIndex("station"), "127.0.0.1");
                // The gateway entry points at a local port with nothing listening on it.
                entry.AddField(GatewayConfigDataset.GetFieldIndex("protocol"), "TCP|" + ClosedPort());
                Assert.Equal(HRESULT.S_OK, await gateway.WriteAsync(control, "gatewayconfig", PrxCfgSetOption.PRXCFG_CREATE, entry));

                // One deadline is shared by all the waits below, so the whole test stays within
                // the limit.
                DateTime end = DateTime.UtcNow + Timeout;
                // TakeUntil discards any other functions the gateway received before the progress
                // report.
                Assert.True(TakeUntil(Gateway.FnStatusReportProgress, end), "no progress report arrived");

                // Once the host has taken the entry up (its status is no longer 1, "in
                // progress"), the gateway opens its control connection under the entry's key,
                // marks it and asks for the status: the host reports it over that connection,
                // naming itself by its station name.
                Record taken;
                int status;
                string key, station;
                do
                {
                    await Task.Delay(100);
                    taken = (await gateway.ReadAsync(control, "gatewayconfig")).Single();
                }
                while (taken.GetField(GatewayConfigDataset.GetFieldIndex("laststatus"), out status) && status == 1 && DateTime.UtcNow < end);
                Assert.True(taken.GetField(GatewayConfigDataset.GetFieldIndex("key"), out key));
                // The second connection is opened under the entry's key rather than an empty key.
                MessageServer reporting = await gateway.ConnectAsync(host.Port, key);
                await gateway.InvokeAsync(reporting, Gateway.FnMarkAsGWSControlConnection);
                await gateway.InvokeAsync(reporting, Gateway.FnResendHostStatusToGateways);
                Assert.True(TakeUntil(Gateway.FnStatusReport, end), "no status report arrived");
                Assert.True((await gateway.ReadAsync(control, "settings")).Single().GetField(SettingsDataset.GetFieldIndex("stationname"), out station));
                // The station name read from the settings dataset must match the name the
                // reporting connection's peer shows.
                Assert.Equal(station, reporting.CurrentConnection.Peer.DisplayName);
            }
        }

        bool TakeUntil(uint wanted, DateTime end)
        {
            uint function;
            // Each wait gets only the time left before the deadline, and every function taken is
            // consumed whether it matches or not.
            while (DateTime.UtcNow < end && gateway.ReceivedFunctions.TryTake(out function, end - DateTime.UtcNow))
            {
                if (function == wanted)
                    return true;
            }
            return false;
        }

        [Fact]
        public async Task SettingTheGatewayWritesIsStillThereAfterARestart()
        {
            // Saved when the gateway stops the host, and on SIGINT and SIGTERM without a terminal.
            string written = null;
            // The loop runs four times. Rounds one to three each rename the host and stop it
            // another way. Round two checks "renamed-StopHostInstance", round three "renamed-INT",
            // and the null round checks "renamed-TERM" and then breaks without stopping.
            foreach (string stop in new[] { "StopHostInstance", "INT", "TERM", null })
            {
                using (HostProcess host = await HostProcess.StartAsync(home, Timeout))
                {
                    MessageServer control = await gateway.ConnectAsync(host.Port, "");
                    string name;
                    Assert.True((await gateway.ReadAsync(control, "settings")).Single().GetField(SettingsDataset.GetFieldIndex("stationname"), out name));
                    if (written != null)
                        Assert.Equal(written, name);
                    if (stop == null)
                        break;
                    written = "renamed-" + stop;
                    var settings = new Record();
                    settings.AddField(SettingsDataset.GetFieldIndex("stationname"), written);
                    // OVERWRITE with a single field replaces the station name in the host's
                    // settings.
                    Assert.Equal(HRESULT.S_OK, await gateway.WriteAsync(control, "settings", PrxCfgSetOption.PRXCFG_OVERWRITE, settings));
                    if (stop == "StopHostInstance")
                        await gateway.InvokeAsync(control, Gateway.FnStopHostInstance);
                    else
                        host.Signal(stop);
                    Assert.True(host.WaitForExit(Timeout), "the host did not stop on " + stop);
                    Assert.Equal(0, host.ExitCode);
                }
            }
        }

        [Fact]
        public void SavedGatewayKeepsItsNameAndAddressWhenLoaded()
        {
            var gateway = new GatewayConfig();
            gateway.Protocol = "TCP";
            gateway.Port = 443;
            gateway.Name = "gw-1";
            gateway.Address = "192.0.2.1";

            // Round-trips through JSON text with Newtonsoft.Json, so every checked property must
            // survive serialisation.
            var loaded = Newtonsoft.Json.JsonConvert.DeserializeObject<GatewayConfig>(Newtonsoft.Json.JsonConvert.SerializeObject(gateway));

            Assert.Equal("TCP", loaded.Protocol);
            Assert.Equal(443, loaded.Port);
            Assert.Equal("gw-1", loaded.Name);
            Assert.Equal("192.0.2.1", loaded.Address);
        }

        [Fact]
        public async Task ProtocolDatasetListsEachProtocolWithItsStatus()
        {
            using (HostProcess host = await HostProcess.StartAsync(home, Timeout))
            {
                MessageServer control = await gateway.ConnectAsync(host.Port, "");
                // Single shows that the host lists exactly one protocol, TCP.
                Record tcp = (await gateway.ReadAsync(control, "protocol")).Single();
                string name;
                int status;
                Assert.True(tcp.GetField(ProtocolDataset.GetFieldIndex("key"), out name));
                Assert.Equal("TCP", name);
                Assert.True(tcp.GetField(ProtocolDataset.GetFieldIndex("status"), out status), "no status field");
            }
        }

        [Fact]
        public async Task ClipboardServerAnswersAClipboardLink()
        {
            var viewerClipboard = new ClipboardServicesForWindows();
            // ClipboardServer.Instance is a single shared object; it is given the viewer-side
            // clipboard before the link is opened.
            ClipboardServer.Instance.Init(viewerClipboard);
            using (HostProcess host = await HostProcess.StartAsync(home, Timeout))
            {
                var link = new ClipboardMessageServer();
                var connected = new TaskCompletionSource<bool>();
                link.ConnectSucceeded += (sender, e) => connected.TrySetResult(true);
                // A failed connect ends the wait with its exception, so the await below throws it.
                link.ConnectFailed += (sender, e) => connected.TrySetException(e.Exception);
                link.Connect("TCP", host.Port, "cCL", "127.0.0.1", ItemNameType.Name, "", "", "", MediumType.StreamCp, MediumType.StreamPc, 4);
                await connected.Task.TimeoutAfter(Timeout);

                // Copied here and put to the host, which fetches it in the background; then the
                // host's clipboard is read back until it holds the text. The reads wait a while so
                // they don't overlap the host's fetch (a read back replaces the data object the
                // host fetches from here).
                viewerClipboard.SendClipboardString("copied on the viewer");
                Assert.Equal(HRESULT.S_OK, await WithTimeout(link.PutClipboard()));
                DateTime end = DateTime.UtcNow + Timeout;
                do
                {
                    // The viewer clipboard is cleared before each read, so a non-null string can
                    // only come from the host.
                    viewerClipboard.SendClipboardString(null);
                    await Task.Delay(500);
                    Assert.Equal(HRESULT.S_OK, await WithTimeout(link.GetClipboard()));
                }
                while (viewerClipboard.CurrentContentString == null && DateTime.UtcNow < end);

                // Trailing NUL characters are trimmed from the text before it is compared.
                Assert.Equal("copied on the viewer", viewerClipboard.CurrentContentString?.TrimEnd('\0'));
            }
        }

        [Fact]
        public async Task ConnectionForAnApplicationNoOneRegisteredIsRefused()
        {
            using (HostProcess host = await HostProcess.StartAsync(home, Timeout))
            {
                // File transfer ("cFT", served by "sFT") has no host application.
                var viewer = new MessageServer();
                var refused = new TaskCompletionSource<bool>();
                viewer.ConnectSucceeded += (sender, e) => refused.TrySetResult(false);
                // A refusal may show as a failed connect or as a disconnect after connecting.
                // TrySetResult keeps whichever comes first.
                viewer.ConnectFailed += (sender, e) => refused.TrySetResult(true);
                viewer.Disconnected += (sender, e) => refused.TrySetResult(true);
                viewer.Connect("TCP", host.Port, "cFT", "127.0.0.1", ItemNameType.Name, "", "", "", MediumType.StreamRcd, MediumType.StreamDcr, 2);

                Assert.True(await WithTimeout(refused.Task), "the session was accepted");
            }
        }

        [Fact]
        public void BadCommandLineEndsWithOne()
        {
            // Each bad command line must end the host with exit code 1; the third case passes
            // "--ver".
            Assert.Equal(1, HostProcess.Run(home, "--port x", Timeout));
            Assert.Equal(1, HostProcess.Run(home, "--nosuchoption 1", Timeout));
            Assert.Equal(1, HostProcess.Run(home, "--ver", Timeout));
        }

        static int ClosedPort()
        {
            // Binding to port 0 lets the system pick a free port, which is closed again at once,
            // so nothing listens on the returned port.
            var listener = new TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        static async Task<T> WithTimeout<T>(Task<T> task)
        {
            await task.TimeoutAfter(Timeout);
            // The task has completed by now, so Result returns at once; TimeoutAfter throws first
            // if it took too long.
            return task.Result;
        }
    }
}
