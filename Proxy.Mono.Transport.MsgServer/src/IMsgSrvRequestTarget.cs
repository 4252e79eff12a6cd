using System;

namespace Proxy.Mono.Transport.MsgServer
{
    /// <summary>
    /// Serves the requests addressed to one slot of a message server. Every request that carries
    /// a nonzero ID must be answered through replyTarget with a final MSG_RESULT of that ID.
    /// </summary>
    public interface IMsgSrvRequestTarget
    {
        int Request(Message request, IMsgSrvReplyTarget replyTarget);
    }
}
