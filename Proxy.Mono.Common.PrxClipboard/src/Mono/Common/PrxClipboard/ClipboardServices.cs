using System;
using Proxy.Mono.Common.PrxDataObject;
using Proxy.Mono.Transport.PrxNetClient;
using System.Threading.Tasks;
using Proxy.Mono.Utility.PrxCom;
using Proxy.Mono.Utility.SymeVio;
using Proxy.Mono.Transport.MsgServer;

namespace Proxy.Mono.Common.PrxClipboard
{
  public delegate void OnContentsChanged();

  public interface ClipboardServices
  {
    /// <summary>
    /// Each raise runs DrawHostClipboard once per subscription.
    /// </summary>
    event OnContentsChanged ContentsChanged;
    
    /// <summary>
    /// Toggled by the manager: on at the first registered server, off when the last leaves.
    /// </summary>
    void EnableContentsChangedEvents (bool enable);
    /// <summary>
    /// Returning false makes Start skip listening.
    /// </summary>
    bool GetClipboardProtocol(out TransportProtocols protocol, out Int32 port);
    /// <summary>
    /// tell the clipboard service that a reverse connect is coming for the given ID
    /// </summary>
    void SignalReverseConnection(String reference);

    /// <summary>
    /// tell the host to update its clipboard handles
    /// </summary>
    int CaptureLocalClipboard(out ProxyDataObject dataobj);

    /// <summary>
    /// request the client to get the control clipboard and cache it
    /// </summary>
    Task<int> GetClientClipboard(ClipboardMessageServer clsmsgserver);

    int StopClipboard();
  }

}
