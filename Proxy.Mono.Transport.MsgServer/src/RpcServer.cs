using System;
using Proxy.Mono.Utility.PrxCom;
using Proxy.Mono.Utility.SymeVio;

namespace Proxy.Mono.Transport.MsgServer
{
    /// <summary>
    /// The request target a message server registers for its RPC slot: hands each invoke to the
    /// server registered in the directory for the message's slot, and answers E_NOTIMPL when
    /// there is none.
    /// </summary>
    public class RpcServer : IMsgSrvRequestTarget
    {
        private RpcDirectory directory_;

        public RpcServer(RpcDirectory directory)
        {
            directory_ = directory;
        }

        public int Request(Message request, IMsgSrvReplyTarget replyTarget)
        {
            IMsgSrvRequestTarget server = directory_.FindServer(request.TargetSlot);
            if (server == null)
            {
                Log.WriteError(0x20000UL, "Request found no server for interface {0}", request.TargetSlot);
                return Reply(HRESULT.E_NOTIMPL, request.ID, replyTarget);
            }
            return server.Request(request, replyTarget);
        }

        /// <summary>
        /// Sends the final MSG_RESULT of request ID with the result code alone.
        /// </summary>
        public static int Reply(int result, UInt32 ID, IMsgSrvReplyTarget replyTarget)
        {
            var message = new Message(result, Const.MSG_RESULT);
            message.ID = ID;
            return replyTarget.Reply(message);
        }

        #region Logging
        InstanceLogger instanceLogger;
        InstanceLogger Log
        {
            get
            {
                if (instanceLogger == null) { instanceLogger = new InstanceLogger(Debug.Log, this); }
                return instanceLogger;
            }
        }
        #endregion Logging
    }
}
