/*
 * Answers clipboard RPC requests for id 2 of an RpcDirectory. Each request is decoded into an
 * RpcCommand and routed by its function number and by whether the receiving message server is the
 * server end. Every branch answers through RpcServer.Reply, and Request itself always returns 0.
 * The reply target doubles as the ClipboardMessageServer the work is done for, and the clipboard
 * work is handed to ClipboardServer.Instance.ClipboardServices.
 */
using Proxy.Mono.Transport.MsgServer;
using Proxy.Mono.Utility.PrxCom;
using Proxy.Mono.Common.PrxDataObject;
using System.Threading.Tasks;
using Proxy.Mono.Utility.SymeVio;


namespace Proxy.Mono.Common.PrxClipboard
{
  public class ClipboardRpcServer : IMsgSrvRequestTarget
        {
    #region Fields (1) 

    /// <summary>
    /// Event id attached to every log line written by this class.
    /// </summary>
    private const ulong ClipboardRpcEventId = 0x120000;

    private InstanceLogger instanceLogger;
    #endregion Fields 

    #region Properties (1) 

    private InstanceLogger Log
    {
      get
      {
        if (instanceLogger == null)
          instanceLogger = new InstanceLogger(Debug.Log, this);
        return instanceLogger;
      }
    }

    public static void Init(RpcDirectory directory)
    {
      IMsgSrvRequestTarget rpcServer = new ClipboardRpcServer();
      // ClipboardServer.Init calls this with its own RpcDirectory, so requests for id 2 arrive at
      // a fresh instance of this class.
      directory.RegisterServer(2u, rpcServer);

      #endregion Properties 
    }
    #region Methods (3) 

    // Public Methods (1) 

    public int Request(Message request, IMsgSrvReplyTarget replyTarget)
    {
      IMsgSrvMessageServer messageServer = (IMsgSrvMessageServer) replyTarget;
      var currentConnection = messageServer.CurrentConnection;
      // A direct cast, so a reply target that is not a ClipboardMessageServer throws
      // InvalidCastException before any reply is sent.
      ClipboardMessageServer cbms = (ClipboardMessageServer)messageServer;
      RpcCommand command = new RpcCommand(request);
      // Function 1 means two things: on the server end it captures the local clipboard, and on the
      // other end it starts fetching the clipboard.
      if ((messageServer.IsServer) && (command.Function == 1u))
      {
        Log.WriteInfo(ClipboardRpcEventId, "Request got clsFnCaptureLocalClipboard");
        var hr = CaptureLocalClipboard(cbms);
        if (HRESULT.FAILED(hr))
        {
          // A failed HRESULT becomes the reply code, so the caller sees the failure instead of 0.
          RpcServer.Reply(hr, request.ID, replyTarget);
          return 0;
        }
        RpcServer.Reply(0, request.ID, replyTarget);
      }
      else if (!(messageServer.IsServer) && (command.Function == 1u))
      {
        // this side needs to act like a draw side
        Log.WriteInfo(ClipboardRpcEventId, "Request got ctlFnOnDrawHostClipboard");
        // need to enqueue a request for clipboard
        if (cbms.AutoShareClipboard)
        {
          // The reply goes out before GetClipboard starts on a task-pool task, so the caller is
          // not held while the fetch runs. The task's result is not observed here.
          RpcServer.Reply(0, request.ID, replyTarget);
          Task.Factory.StartNew(() => cbms.GetClipboard());
          return 0;
        }
        // Without auto-sharing the request is still acknowledged with 0, but nothing is fetched.
        RpcServer.Reply(0, request.ID, replyTarget);
      }
      else if (command.Function == 2u)
      {
        Log.WriteInfo(ClipboardRpcEventId, "Request got clsFnGetClientClipboard");
        // The services call returns a Task<int> that is not awaited, so the reply is 0 and is sent
        // before that work finishes.
        RpcServer.Reply(GetClientClipboard(cbms), request.ID, replyTarget);
      }
      else if (command.Function == 3u)
      {
        Log.WriteInfo(ClipboardRpcEventId, "Request got clsFnCanAutoShareClipboard");
        // Replies 0 without reading AutoShareClipboard.
        RpcServer.Reply(0, request.ID, replyTarget);
      }
      else
      {
        Log.WriteInfo(ClipboardRpcEventId, "Request got {0} returning E_NOTIMPL", command.Function);
        // Any function other than 1, 2 or 3 ends here. Function 1 is always taken by one of the
        // two branches above.
        RpcServer.Reply(HRESULT.E_NOTIMPL, request.ID, replyTarget);
      }
      return 0;
    }
    #endregion Methods 
    private int CaptureLocalClipboard(ClipboardMessageServer cbms)
    {
      ProxyDataObject dataObj;
      // The services' return code is dropped, and the captured object replaces whatever DataObject
      // the server held before.
      ClipboardServer.Instance.ClipboardServices.CaptureLocalClipboard(out dataObj);
      cbms.DataObject = dataObj;
      return 0;
    }

    private int GetClientClipboard(ClipboardMessageServer cbms)
    {
      ClipboardServer.Instance.ClipboardServices.GetClientClipboard(cbms);
      return 0;
    }
  }
}
