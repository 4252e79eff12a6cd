// The gateway stand-in's start (see Gateway.cs and Relay.cs): "relay <websocket port> <host port>"
// relays viewers' WebSocket connections to the host agent on this machine until Ctrl-C. It ends
// with 0, or 1 and its usage or the error text.
using System;
using System.Threading;

namespace GatewayStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port, hostPort;
            if (args.Length != 3 || args[0] != "relay" || !int.TryParse(args[1], out port) || !int.TryParse(args[2], out hostPort))
            {
                Console.Error.WriteLine("usage: GatewayStandIn.exe relay <websocket port> <host port>");
                return 1;
            }

            var exit = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; exit.Set(); };
            try
            {
                using (new Relay(port, hostPort))
                {
                    Console.WriteLine("relaying ws://*:{0}/ws/gws to 127.0.0.1:{1}", port, hostPort);
                    exit.WaitOne();
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
            return 0;
        }
    }
}
