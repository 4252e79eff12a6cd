using Proxy.Mono.Transport.MsgServer;

namespace Proxy.Mono.Common.PrxClipboard
{
  /// <summary>
  /// Message slots a clipboard message server serves.
  /// </summary>
  public static class TransportType
  {
    public const int DB = Const.MSG_SLOT_DB;
    public const int RPC = Const.MSG_SLOT_RPC;
  }

  /// <summary>
  /// Clipboard RPC functions, as ClipboardRpcServer answers them: GetClipboard has the other side
  /// capture its clipboard, PutClipboard has it fetch ours.
  /// </summary>
  public static class RpcMessage
  {
    public const uint GetClipboard = 1u;
    public const uint PutClipboard = 2u;
  }
}
