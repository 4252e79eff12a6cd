// Stand-in for the gateway service's WebSocket side, which viewers started from a web console link
// reach (046 opens ws://<gateway>:<port>/ws/gws). It relays each viewer's connection, both ways and
// byte for byte, to a host agent's TCP port on this machine, which then serves the viewer as over
// TCP (a host agent serves as its own gateway). Plain WebSocket only; no TLS side.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

using WebSocketSharp;
using WebSocketSharp.Server;

namespace GatewayStandIn
{
    public class Relay : IDisposable
    {
        private readonly WebSocketServer server_;

        /// <summary>
        /// Listens for viewers' WebSocket connections at /ws/gws on port (any address) and relays
        /// each to the host agent on hostPort.
        /// </summary>
        public Relay(int port, int hostPort)
        {
            server_ = new WebSocketServer(IPAddress.Any, port, false);
            server_.AddWebSocketService("/ws/gws", () => new Connection(hostPort));
            // 046's Host header names no port, which the server refuses as a forwarded request
            // unless allowed.
            server_.AllowForwardedRequest = true;
            server_.Start();
        }

        public void Dispose()
        {
            server_.Stop();
        }

        /// <summary>
        /// One viewer's connection and its own TCP connection to the host.
        /// </summary>
        private class Connection : WebSocketBehavior
        {
            private readonly int hostPort_;
            private TcpClient host_;

            public Connection(int hostPort)
            {
                hostPort_ = hostPort;
            }

            protected override void OnOpen()
            {
                host_ = new TcpClient();
                host_.Connect(IPAddress.Loopback, hostPort_);
                NetworkStream stream = host_.GetStream();
                Task.Run(() =>
                {
                    try
                    {
                        var buffer = new byte[65536];
                        int read;
                        while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            var data = new byte[read];
                            Array.Copy(buffer, data, read);
                            Send(data);
                        }
                    }
                    finally
                    {
                        Sessions.CloseSession(ID);
                    }
                });
            }

            protected override void OnMessage(MessageEventArgs e)
            {
                host_.GetStream().Write(e.RawData, 0, e.RawData.Length);
            }

            protected override void OnClose(CloseEventArgs e)
            {
                host_?.Close();
            }
        }
    }
}
