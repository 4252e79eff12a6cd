using System;
using Proxy.Mono.Transport.PrxNetClient;

namespace Proxy.Mono.Transport.MsgServer
{
    /// <summary>
    /// The message server as the request targets see it: the reply target handed to
    /// IMsgSrvRequestTarget.Request is the message server itself.
    /// </summary>
    public interface IMsgSrvMessageServer
    {
        bool IsServer { get; }
        ConnectionInfo CurrentConnection { get; }

        bool RequestStart();
        int RequestMessageID(IMsgSrvReplyTarget ReplyTarget, out uint ID);
        int Request(Message message);
        int RequestAsynch(Message message);
        int StopWithError(int ErrorCode);
    }
}
