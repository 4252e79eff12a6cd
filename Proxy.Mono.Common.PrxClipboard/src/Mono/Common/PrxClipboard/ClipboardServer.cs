/*
 * Shared clipboard server that connects a ClipboardServices implementation to the clipboard
 * datasets, the RPC handler and a connection listener. The one-argument Init subscribes to
 * ContentsChanged, so each host clipboard change goes to
 * ClipboardMessageServerManager.DrawHostClipboard. The parameterless Init only registers the
 * datasets and the RPC server. Start and Stop toggle running_ under thisLock_, and Start opens a
 * listener only when services report a protocol and port. An accepted connection that carries a
 * reference is reported to the services as a reverse connection.
 */
using System;
using Proxy.Mono.Utility.PrxCom;
using Proxy.Mono.Utility.SymeVio;
using Proxy.Mono.Common.PrxClipboard;
using Proxy.Mono.Transport.MsgServer;
using Proxy.Mono.Transport.PrxNetClient;

namespace Proxy.Mono.Common.PrxClipboard
{
  public class ClipboardServer
  {
    private const ulong ClipboardServerEventId = 0x100000;

    private static ClipboardServer instance = null;
    DbDirectory directory_ = new DbDirectory();
    RpcDirectory rpcdirectory_ = new RpcDirectory();
    private ClipboardServices clipboardservices_ = null;
    
    private PrxCriticalSection thisLock_ = new PrxCriticalSection();
    private bool running_ = false;
    private ClipboardMessageServerListener listener = null;
    private InstanceLogger instanceLogger;

    ClipboardServer()
    {
    }

    public static ClipboardServer Instance
    {
      get
      {
        if (instance == null)
        {
          instance = new ClipboardServer();
        }
        return instance;
      }
    }

    /// <summary>
    /// Calling this again subscribes the handler again, so each change would then call
    /// DrawHostClipboard once per subscription.
    /// </summary>
    public void Init(ClipboardServices serviceimpl)
    {
      this.clipboardservices_ = serviceimpl;
      // A null serviceimpl throws here, after the field has already been set to null.
      this.clipboardservices_.ContentsChanged += new OnContentsChanged(this.OnClipboardContentsChanged);
      ClipboardFormatDataset.Init(directory_);
      ClipboardDataDataset.Init(directory_);
      ClipboardRpcServer.Init(rpcdirectory_);
    }

    /// <summary>
    /// Leaves clipboardservices_ as it was, so unless the other Init ran first, Start sets running_
    /// without listening.
    /// </summary>
    public void Init()
    {
      ClipboardFormatDataset.Init(directory_);
      ClipboardDataDataset.Init(directory_);
      ClipboardRpcServer.Init(rpcdirectory_);
    }
    public DbDirectory DbDirectory
    {
      get
      {
        return directory_;
      }
      // The setter is empty, so the directory objects created with the instance are the only ones
      // ever returned.
      private set {}
    }
    public RpcDirectory RpcDirectory
        {
      get
      {
        return rpcdirectory_;
      }
      private set { }
    }

    public ClipboardServices ClipboardServices
        {
      get
      {
        return clipboardservices_;
      }
      private set { }
    }
    
    public void Start ()
    {
      using (SimpleLock lck = new SimpleLock(ref thisLock_, true))
      {
        // A second Start only logs an error. Stop must run before listening can begin again.
        if (running_)
        {
          Log.WriteError (ClipboardServerEventId, "Start already running!");
          return;
        }
        Log.WriteInfo (ClipboardServerEventId, "Start");
        TransportProtocols protocol;
        int port;
        // If there are no services or no protocol is reported, nothing listens but the server still
        // counts as running.
        if (clipboardservices_ != null && clipboardservices_.GetClipboardProtocol(out protocol, out port))
        {
          try
          {
            listener = new ClipboardMessageServerListener();
            listener.AcceptConnection += OnMsgServerListenerAcceptConnection;
            listener.Error += OnMsgServerListenerError;
            listener.ProtocolVersionForV2Headers = Int32.MaxValue;
            // Both names use the same protocol and port. If the first Listen throws, the second is
            // skipped and the exception is only logged, and running_ is still set to true below.
            listener.Listen(protocol, port, "sCL");
            listener.Listen(protocol, port, "rev-cCL");
          }
          catch (Exception ex)
          {
            Log.WriteException(ClipboardServerEventId, ex);
          }
        }
        running_ = true;
      }
    }

    public void Stop()
    {
      using (SimpleLock lck = new SimpleLock(ref thisLock_, true))
      {
        if (!running_)
        {
          return;
        }
        // Clearing the flag first makes a repeated Stop return early. The listener is then torn
        // down in a separate locked block.
        running_ = false;
      }

      using (SimpleLock lck = new SimpleLock(ref thisLock_, true))
      {
        if (listener != null)
        {
          listener.Stop();
          // Detaching the handlers keeps the dropped listener from calling back into this server.
          listener.AcceptConnection -= OnMsgServerListenerAcceptConnection;
          listener.Error -= OnMsgServerListenerError;
          listener = null;
        }

        running_ = false;
      }
    }

    void OnMsgServerListenerError(Exception exception)
    {
      // Any listener error is turned into a NotSupportedException thrown from inside the handler.
      throw new NotSupportedException();
    }

    void OnMsgServerListenerAcceptConnection(MessageServer server)
    {
      var connection = server.CurrentConnection;
      // Connections without a reference are accepted silently, and only referenced ones are
      // announced to the services.
      if (null != connection.Reference)
      {
        clipboardservices_.SignalReverseConnection(connection.Reference);
      }
    }

    void OnClipboardContentsChanged()
    {
      ClipboardMessageServerManager cmgr = ClipboardMessageServerManager.Instance;
      
      // DrawHostClipboard is async void, so this handler returns at its first await without
      // waiting for the pushes to finish.
      cmgr.DrawHostClipboard();
    }

    private InstanceLogger Log
    {
      get
      {
        if (instanceLogger == null)
          instanceLogger = new InstanceLogger(Debug.Log, this);
        return instanceLogger;
      }
    }
  }
}
