using System;

namespace Proxy.Mono.Transport.MsgServer
{
    /// <summary>
    /// Receives the replies to a request: the rows and the final MSG_RESULT that carry the
    /// request's ID, or a local MSG_ERR_DISCONNECT when the connection goes away first.
    /// </summary>
    public interface IMsgSrvReplyTarget
    {
        /// <summary>
        /// An object the owner attaches for the datasets and servers it reaches through this
        /// target (the clipboard server puts itself here).
        /// </summary>
        object ReplyTarget { get; set; }

        int Reply(Message message);
        int ReplyTargetID(out int ID);
    }
}
