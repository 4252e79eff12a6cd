using System;
using System.Collections.Generic;
using System.Threading;

using Mono.Unix;
using Mono.Unix.Native;
using Proxy.Mono.Common.Host;
using Proxy.Mono.Host.PhServer;
using Proxy.Mono.Host.PhSettings;
using Proxy.Mono.Transport.PrxNetClient;
using Proxy.Mono.Utility.SymeVio;

namespace Proxy.Mono.Host.PhAgent
{
    /// <summary>
    /// The host agent's start: sets the log sink and this machine's platform and config handlers,
    /// the TCP transport and the crypto provider, then runs Server.Instance on the command line's
    /// settings until the server is told to exit (StopHostInstance), SIGINT (Ctrl-C) or SIGTERM. It
    /// ends with 0, or 1 and the error text.
    /// </summary>
    public static class Program
    {
        private const string configSharedPath = "proxyhost";
        private const string configSharedName = "proxyhost.config";

        /// <summary>
        /// Config store key of the host settings, as Settings.SaveSettings writes them.
        /// </summary>
        private const string settingsKey = "HostSettings";

        public static int Main(string[] args)
        {
            HostModuleState state;
            int port;
            try
            {
                state = ParseCommandLine(args, out port);
            }
            catch (ArgumentException ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }

            LogManager.SymeVio = new FileLogger("PhAgent");

            Proxy.Mono.Utility.PrxPlatformInfo.Global.Handler = new Proxy.Mono.Utility.PrxPlatformInfo.PrxPlatformInfoMac();
            Proxy.Mono.Utility.PrxConfig.Global.Handler = new Proxy.Mono.Utility.PrxConfig.PrxConfigMacOnDisk(configSharedName, configSharedPath, state.GatewayWorkstationID);
            Proxy.Mono.Utility.PrxConfig.PrxDebugLogConfig.Instance.Load();

            Proxy.Mono.Transport.TransportTCP.TransportTCP.Initialize();
            Proxy.Mono.Transport.TransportTCP.TransportListenerTCP.Initialize();
            Server.RegisterCryptoProvider(new Proxy.Mono.Transport.Security.CryptoV6Factory());
            // Remote control of the X screen, direct and connected back; the clipboard ("sCL",
            // "rev-cCL") is served by the clipboard server Init starts.
            Server.RegisterApplication("sRC2", client => new RemoteControlHostApplication(client));
            Server.RegisterApplication("rev-cRC2", client => new RemoteControlHostApplication(client));

            HostModuleState.Instance.CopyFrom(state);

            var exit = new ManualResetEvent(false);
            Server.Instance.ExitInstance += (sender, e) => exit.Set();
            // SIGINT (Ctrl-C) and SIGTERM, with or without a terminal (Mono raises Console.CancelKeyPress only on one).
            var signals = new[] { new UnixSignal(Signum.SIGINT), new UnixSignal(Signum.SIGTERM) };
            new Thread(() => { UnixSignal.WaitAny(signals); exit.Set(); }) { IsBackground = true }.Start();

            try
            {
                Server.Instance.Init(new HostClipboardServices());

                string json;
                Proxy.Mono.Utility.PrxConfig.Global.Handler.GetValue(settingsKey, out json);
                if (!string.IsNullOrEmpty(json))
                {
                    Settings.Instance.LoadSettings(json);
                }

                if (port >= 0)
                {
                    Settings.Instance.Protocols.ByName("TCP").Port = port;
                }
                ServerMgr.Instance.StartListener(TransportProtocols.TCP, Settings.Instance.Protocols.ByName("TCP").Port);

                Server.Instance.Start();
                Console.WriteLine("listening on {0}", Settings.Instance.Protocols.ByName("TCP").ActualPort);

                exit.WaitOne();

                Server.Instance.Stop();
                ServerMgr.Instance.StopListener(TransportProtocols.TCP);
                Proxy.Mono.Utility.PrxConfig.Global.Handler.SetValue(settingsKey, Settings.Instance.SaveSettings());
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                Debug.Log.WriteException(ex);
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Reads the options HostModuleState.ConvertToCommandLine writes, each either one argument
        /// ("--ver 8.1") or two ("--ver", "8.1"), and "--port N", the TCP port to listen on (0
        /// picks a free one; without it the stored setting stays).
        /// </summary>
        /// <exception cref="ArgumentException">An unknown option, a missing value or a bad port.</exception>
        public static HostModuleState ParseCommandLine(string[] args, out int port)
        {
            var state = new HostModuleState();
            state.FromCommandLine = true;
            port = -1;

            var words = new Queue<string>();
            foreach (string arg in args)
            {
                int space = arg.IndexOf(' ');
                if (arg.StartsWith("--") && space > 0)
                {
                    words.Enqueue(arg.Substring(0, space));
                    words.Enqueue(arg.Substring(space + 1));
                }
                else
                {
                    words.Enqueue(arg);
                }
            }

            while (words.Count > 0)
            {
                string option = words.Dequeue();
                if (option == "--from_instance")
                {
                    state.FromOtherInstance = true;
                    continue;
                }

                if (words.Count == 0)
                    throw new ArgumentException(string.Format("{0}: missing value", option));
                string value = words.Dequeue();

                switch (option)
                {
                    case "--hod": state.HODSettingsUrl = value; break;
                    case "--hodsettings": state.HODSettingsBlob = value; break;
                    case "--ver": state.HODVersion = value; break;
                    case "--wc": state.WebConsoleURL = value; break;
                    case "--wcapps": state.WebConsolAppsURL = value; break;
                    case "--gwsid": state.GatewayWorkstationID = value; break;
                    case "--port":
                        if (!int.TryParse(value, out port) || port < 0 || port > 65535)
                            throw new ArgumentException(string.Format("--port: bad port '{0}'", value));
                        break;
                    default:
                        throw new ArgumentException(string.Format("unknown option '{0}'", option));
                }
            }
            return state;
        }
    }
}
