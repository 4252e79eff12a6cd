using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using GatewayStandIn;
using Proxy.Mono.Master.CommonMaster;
using Proxy.Mono.Transport.PrxNetClient;
using Proxy.Mono.Transport.TransportWebSockets;
using Proxy.Mono.Utility.PrxConfig;
using Session.Tests;
using Xunit;
using ItemType = Proxy.Mono.Master.CommonMaster.RemoteControlSessionInfo.ItemTypeEnum;
using Status = Proxy.Mono.Master.CommonMaster.RemoteControlSessionInfo.RemoteControlSessionStatus;

namespace Viewer.Tests
{
    /// <summary>
    /// 001 started the way its caller starts it: the config store, the screen container factory
    /// and the session manager set first.
    /// </summary>
    [Collection("001's statics")]
    public class MasterTests : IClassFixture<MasterTests.Start>
    {
        public class Start : IDisposable
        {
            /// <summary>
            /// A fresh folder under the temp path per run, so recent-session entries from earlier
            /// runs never show up; Dispose deletes it with its contents.
            /// </summary>
            public readonly string ConfigFolder = Path.Combine(Path.GetTempPath(), "viewer-tests-" + Guid.NewGuid());
            public readonly HeadlessContainer.Factory Containers = new HeadlessContainer.Factory();

            public Start()
            {
                Global.Handler = new PrxConfigMacOnDisk("viewer.config", ConfigFolder);
                GeneralSettings.Instance = new GeneralSettings();
                // The factory must be in place before the manager opens any session, or the tests
                // could not find their containers in Containers.Created.
                RemoteControlScreenContainerFactory.Instance = Containers;
                RemoteControlSessionManager.Instance = new RemoteControlSessionManager();
                TransportWebSockets.Initialize();
            }

            public void Dispose()
            {
                Directory.Delete(ConfigFolder, true);
            }
        }

        readonly Start start;

        public MasterTests(Start start)
        {
            this.start = start;
        }

        Dictionary<string, string> Stored(string sessionKey)
        {
            List<Dictionary<string, string>> recent;
            // Reads the list through a new store over the same folder, so the test sees what was
            // written to disk rather than anything held in memory; Find yields null when no entry
            // has the key.
            new PrxConfigMacOnDisk("viewer.config", start.ConfigFolder).GetValue("RecentRemoteControlSessions", out recent);
            return recent.Find(r => r["key"] == sessionKey);
        }

        /// <summary>
        /// The host's side, for now, on TestSupport.HostPort: one picture of color at each start
        /// of the screen medium. Completes with the host's application once a viewer connects.
        /// </summary>
        static Task<ClientApplication> ServeScreen(Color color)
        {
            // The returned task completes with the host's application once a viewer attaches,
            // which lets a test read the connected peer's user name.
            var served = new TaskCompletionSource<ClientApplication>(TaskCreationOptions.RunContinuationsAsynchronously);
            ServerMgr.Instance.AddApplication("sRC2");
            ServerMgr.Instance.WatchForNewApplications("sRC2", (id, host) =>
            {
                // Runs at every start of the screen medium, so a restarted medium gets its frame
                // again: the start sequence first, then one 64 by 48 frame of the colour.
                host.RequestStart += (s, e) =>
                {
                    host.SendMediumStartSequence();
                    byte[] frame = ScreenData.Frame(color, 64, 48);
                    host.OutgoingStream.Write(frame, 0, frame.Length);
                };
                host.LocalSinkAttached();
                served.TrySetResult(host);
            });
            return served.Task;
        }

        [Fact]
        public async Task CreateOrFindFromValuesAsksForCredentialsWatchesTheHostAndKeepsTheRecentList()
        {
            int port = TestSupport.HostPort;
            Task<ClientApplication> served = ServeScreen(Color.Green);
            try
            {
                // Creating the session also creates its container synchronously, which is why
                // Created["host-1"] can be read on the very next line without waiting.
                RemoteControlSessionInfo info = RemoteControlSessionManager.Instance.CreateOrFind("TCP", "127.0.0.1", port, ItemType.Host, "host-1", "pc-1");
                HeadlessContainer container = start.Containers.Created["host-1"];
                Assert.Same(info, await container.CredentialsAsked.Task.WithTimeout());
                await container.Connected.Task.WithTimeout();
                await container.Screen.WhenRendered(10, 10, Color.Green).WithTimeout();
                // "u" is the user name the headless container answered with, so this shows the
                // prompt's answer reached the host.
                Assert.Equal("u", (await served.WithTimeout()).CurrentConnection.Peer.UserName);
                Assert.Equal(Status.Active, info.Status);
                Assert.Contains(info.SessionKey, RemoteControlSessionManager.Instance.GetActiveSessions());
                // The same values a second time find the existing session instead of making a new
                // one.
                Assert.Same(info, RemoteControlSessionManager.Instance.CreateOrFind("TCP", "127.0.0.1", port, ItemType.Host, "host-1", "pc-1"));

                Dictionary<string, string> stored = Stored(info.SessionKey);
                Assert.Equal("host", stored["itemType"]);
                Assert.Equal("pc-1", stored["hostname"]);
                Assert.Equal("u", stored["username"]);

                // Closing the window ends the session; it stays in the recent list.
                container.Close();
                // Polls for up to 100 rounds of 100 ms, about 10 s, for the session to let go of
                // RCSession, because the teardown after Close is asynchronous.
                for (int i = 0; i < 100 && info.RCSession != null; i++)
                {
                    await Task.Delay(100);
                }
                Assert.Null(info.RCSession);
                Assert.Equal(Status.Idle, info.Status);
                Assert.DoesNotContain(info.SessionKey, RemoteControlSessionManager.Instance.GetActiveSessions());
                Assert.Contains(info.SessionKey, RemoteControlSessionManager.Instance.GetRecentRemoteControlSessions());
            }
            finally
            {
                ServerMgr.Instance.RemoveApplication("sRC2");
            }
        }

        [Fact]
        public void TheRecentListStoresNewEntriesAndDropsThoseAnotherInstanceRemoved()
        {
            var list = new RemoteControlSessionList("Recent");
            RemoteControlSessionInfo a = list.CreateOrFind("WS", "gw", 1, ItemType.Host, "a", "u", "", "pc-a", "");
            list.Save();
            // b is stored when created, so the refresh made by creating c keeps it and its later changes.
            RemoteControlSessionInfo b = list.CreateOrFind("WS", "gw", 1, ItemType.Host, "b", "u", "", "pc-b", "");
            list.CreateOrFind("WS", "gw", 1, ItemType.Host, "c", "u", "", "pc-c", "");
            b.LastConnectTime = DateTime.Now;
            // A list newly loaded from disk already holds b, showing b was written when it was
            // created and was not lost when creating c refreshed the list.
            Assert.NotNull(new RemoteControlSessionList("Recent")[b.SessionKey]);

            // Another instance removes a; the next refresh drops it here too and does not write it back.
            new RemoteControlSessionList("Recent").Remove(a.SessionKey);
            list.CreateOrFind("WS", "gw", 1, ItemType.Host, "d", "u", "", "pc-d", "");
            Assert.Null(list[a.SessionKey]);
            Assert.Null(new RemoteControlSessionList("Recent")[a.SessionKey]);
        }

        [Fact]
        public async Task CreateOrFindFromAWebConsoleLinkConnectsOverWebSocketsWithItsCredentials()
        {
            // Binding to port 0 lets the system pick a free port; the listener is stopped at once
            // so the relay can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            // The gateway's WebSocket side relays the viewer to the host's side.
            Task<ClientApplication> served = ServeScreen(Color.Blue);
            try
            {
                using (new Relay(port, TestSupport.HostPort))
                {
                    // The link carries the gateway address, port, host key, host name and login as
                    // query values.
                    RemoteControlSessionInfo info = RemoteControlSessionManager.Instance.CreateOrFind(new Uri(
                        "https://console.invalid/rc?gatewayspecifier=127.0.0.1:" + port + "&gatewayprotocol=TCP|" + port +
                        "&hostkey=host-2&hostname=pc-2&username=carol&password=pw"));
                    // The link says "TCP|" plus the port, yet the session and its stored entry
                    // both record "WS", as the test asserts.
                    Assert.Equal("WS", info.GatewayProtocol);
                    Assert.Equal("127.0.0.1", info.GatewayAddress);
                    Assert.Equal(port, info.GatewayPort);
                    Assert.Equal("pc-2", info.Hostname);
                    Assert.Equal("WS", Stored(info.SessionKey)["gatewayProtocol"]);

                    // The link's login is used: no credentials were asked for.
                    HeadlessContainer container = start.Containers.Created["host-2"];
                    await container.Screen.WhenRendered(10, 10, Color.Blue).WithTimeout();
                    Assert.Equal("carol", (await served.WithTimeout()).CurrentConnection.Peer.UserName);
                    // CredentialsAsked never completed, so the user name the host sees, "carol",
                    // came from the link.
                    Assert.False(container.CredentialsAsked.Task.IsCompleted);
                    container.Close();
                }
            }
            finally
            {
                ServerMgr.Instance.RemoveApplication("sRC2");
            }
        }

        [Fact]
        public void ABadWebConsoleLinkIsRefusedWithItsReason()
        {
            // The first link has no gatewayspecifier and the second asks for UDP; each is refused
            // with a WebConsoleURLException whose message states the reason.
            var noGateway = Assert.Throws<WebConsoleURLException>(() =>
                RemoteControlSessionManager.Instance.CreateOrFind(new Uri("https://console.invalid/rc?gatewayprotocol=TCP&hostkey=h")));
            Assert.Equal("Web console Error: The given URI is missing a gateway address.", noGateway.Message);
            var udp = Assert.Throws<WebConsoleURLException>(() =>
                RemoteControlSessionManager.Instance.CreateOrFind(new Uri("https://console.invalid/rc?gatewayspecifier=gw&gatewayprotocol=UDP&hostkey=h")));
            Assert.Equal("Web console Error: The given URI specifies the unsupported and impossible to support UDP protocol.", udp.Message);
        }
    }
}
