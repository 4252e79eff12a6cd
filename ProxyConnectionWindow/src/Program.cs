using System;
using System.Windows.Forms;
using Proxy.Mono.Common.PrxClipboard;
using Proxy.Mono.Master.CommonMaster;
using Proxy.Mono.Transport.PrxNetClient;
using Proxy.Mono.Utility.SymeVio;

namespace ProxyConnectionWindow
{
    /// <summary>
    /// The viewer's start: sets the log sink, the config store, 001's session manager and screen
    /// container factory (this program's MainForm), the transports, the clipboard service and the
    /// crypto provider, then opens the host the command line names, by its values or by a web
    /// console link, and runs until that window closes. It ends with 0, or 1 and the error text.
    /// </summary>
    public static class Program
    {
        private const string configSharedPath = "proxyviewer";
        private const string configSharedName = "proxyviewer.config";

        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length != 1 && args.Length != 4 && args.Length != 5)
            {
                Console.Error.WriteLine("usage: ProxyConnectionWindow <protocol> <gateway> <port> <host key> [host name]");
                Console.Error.WriteLine("       ProxyConnectionWindow <web console link>");
                return 1;
            }

            LogManager.SymeVio = new FileLogger("Viewer");
            Proxy.Mono.Utility.PrxConfig.Global.Handler = new Proxy.Mono.Utility.PrxConfig.PrxConfigMacOnDisk(configSharedName, configSharedPath);
            RemoteControlSessionManager.Instance = new RemoteControlSessionManager();
            var windows = new MainForm.Factory();
            RemoteControlScreenContainerFactory.Instance = windows;

            Proxy.Mono.Transport.TransportWebSockets.TransportWebSockets.Initialize();
            Proxy.Mono.Transport.TransportSSL.TransportSSL.Initialize();
            Proxy.Mono.Transport.TransportSSL.TlsUpgradeProvider.Initialize();
            Proxy.Mono.Transport.TransportTCP.TransportTCP.Initialize();
            ClipboardServer.Instance.Init(new ClipboardServicesForWindows());
            ClientApplication.InteroperabilityIds = new ushort[] { 99 };
            ClientApplication.CryptoV6Factory = new Proxy.Mono.Transport.Security.CryptoV6Factory();

            Application.EnableVisualStyles();
            try
            {
                if (args.Length == 1)
                {
                    RemoteControlSessionManager.Instance.CreateOrFind(new Uri(args[0]));
                }
                else
                {
                    RemoteControlSessionManager.Instance.CreateOrFind(args[0], args[1], int.Parse(args[2]),
                        RemoteControlSessionInfo.ItemTypeEnum.Host, args[3], args.Length > 4 ? args[4] : args[3]);
                }
            }
            catch (Exception ex) when (ex is UriFormatException || ex is FormatException || ex is WebConsoleURLException)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
            Application.Run(windows.Created);
            return 0;
        }
    }
}
