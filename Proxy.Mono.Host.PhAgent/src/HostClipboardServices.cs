/*
 * Forwards every clipboard call to one ClipboardServicesForWindows instance. It adds only the
 * transport details and the reverse-connection signal, which come from the host's settings and
 * server singletons.
 */
using System;
using System.Threading.Tasks;

using Proxy.Mono.Common.PrxClipboard;
using Proxy.Mono.Common.PrxDataObject;
using Proxy.Mono.Host.PhServer;
using Proxy.Mono.Host.PhSettings;
using Proxy.Mono.Transport.PrxNetClient;

namespace Proxy.Mono.Host.PhAgent
{
    /// <summary>
    /// The host's clipboard: the in-process data object of ClipboardServicesForWindows, offered
    /// over the host's TCP listener, and a reverse clipboard connection wakes the gateway request
    /// that asked for it (Server.SignalReverseConnection).
    /// </summary>
    public class HostClipboardServices : ClipboardServices
    {
        private readonly ClipboardServicesForWindows clipboard_ = new ClipboardServicesForWindows();

        public event OnContentsChanged ContentsChanged
        {
            // Handlers are added to and removed from the inner object's event, not stored here.
            add { clipboard_.ContentsChanged += value; }
            remove { clipboard_.ContentsChanged -= value; }
        }

        public void EnableContentsChangedEvents(bool enable)
        {
            clipboard_.EnableContentsChangedEvents(enable);
        }

        /// <summary>
        /// Always returns true with TCP. The port is read from the settings on each call, so a
        /// changed TCP port shows up on the next call.
        /// </summary>
        public bool GetClipboardProtocol(out TransportProtocols protocol, out Int32 port)
        {
            protocol = TransportProtocols.TCP;
            port = Settings.Instance.Protocols.ByName("TCP").ActualPort;
            return true;
        }

        public void SignalReverseConnection(string reference)
        {
            Server.Instance.SignalReverseConnection(reference);
        }

        public int CaptureLocalClipboard(out ProxyDataObject dataobj)
        {
            return clipboard_.CaptureLocalClipboard(out dataobj);
        }

        public Task<int> GetClientClipboard(ClipboardMessageServer clsmsgserver)
        {
            // Returns the inner task as it is; awaiting it and handling its errors is left to the
            // caller.
            return clipboard_.GetClientClipboard(clsmsgserver);
        }

        public int StopClipboard()
        {
            return clipboard_.StopClipboard();
        }
    }
}
