/*
 * Builds one RPC command, sends it through a MessageServer and collects the server's answer. The
 * constructor starts an RpcCommand for a function code, and AddParam and AddOutParam append to it.
 * Invoke, InvokeAsync and InvokeNoWait then register this object for a message ID and send the
 * encoded command on the RPC slot. The message server hands replies back through Reply, which
 * stores the result code in result_, decodes the output parameters on success and signals done_,
 * the handle Invoke waits on. Add every parameter before invoking, because setting Function
 * afterwards starts a new, empty command.
 */
using System;
using Proxy.Mono.Utility.PrxCom;
using Proxy.Mono.Utility.SymeVio;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Proxy.Mono.Transport.MsgServer
{
    /// <summary>
    /// One outstanding call per instance; done_ and result_ are shared between the caller and
    /// Reply.
    /// </summary>
    public class RpcClient : IMsgSrvReplyTarget
    {
        private RpcCommand request_;
        private RpcReply reply_;

        private MessageServer messageServer_;
        private EventWaitHandle done_;
        private int result_;

        public RpcClient(MessageServer messageserver, UInt32 function)
        {
            Log.WriteInfo(0x20000UL, "RpcClient encoding outgoing function ({0})", function);
            messageServer_ = messageserver;
            // AutoReset means each Set releases a single WaitOne and the handle then clears
            // itself, so one reply's signal is used up by one wait.
            done_ = new EventWaitHandle(false, EventResetMode.AutoReset);
            result_ = HRESULT.S_OK;
            request_ = new RpcCommand(function);
        }

        public void AddParam(string str) { request_.AddParam(str); }
        public void AddParam(int n) { request_.AddParam(n); }
        public void AddParam(long n) { request_.AddParam(n); }
        public void AddParam(Record rec) { request_.AddParam(rec); }
        public void AddOutParam(byte fmtchar) { request_.AddOutParam(fmtchar); }

        /// <summary>
        /// Blocks up to 30 seconds for the reply; on timeout the call can still complete later and
        /// update result_.
        /// </summary>
        public int Invoke() // Synchronous.
        {
            // A function code of 0 is rejected before a message ID is taken, so nothing is sent.
            if (messageServer_ == null || request_ == null || request_.Function == 0)
            {
                return unchecked((int)0x8A0F020A);
            }

            int result = InvokeDoIt();
            if (HRESULT.FAILED(result))
            {
                return result;
            }

            // This wait is reached only after a successful send. If RequestMessageID or Request
            // fails, its code is returned at once, since nothing would ever signal done_ on that
            // path.
            result = Wait(30000);
            if (HRESULT.FAILED(result))
            {
                return result;
            }

            // This is whatever Reply stored: the server's code on MSG_RESULT, or a local code for
            // a disconnect or an unexpected message type.
            return result_;
        }

        public async Task<int> InvokeAsync()
        {
            if (messageServer_ == null || request_ == null || request_.Function == 0)
            {
                return unchecked((int)0x8A0F020A);
            }
            // Invoke already returns result_ on success, so this re-reads the same value.
            int result = await Task<int>.Factory.StartNew(() => Invoke()).ConfigureAwait(false);
            return HRESULT.FAILED(result) ? result : result_;
        }

        public int InvokeNoWait()
        {
            if (messageServer_ == null || request_ == null || request_.Function == 0)
            {
                return unchecked((int)0x8A0F020A);
            }

            // Fire and forget: send failures are discarded and no wait occurs.
            Task.Factory.StartNew(() => InvokeDoIt());

            return HRESULT.S_OK;
        }

        private int InvokeDoIt()
        {
            Log.WriteInfo(0x20000UL, "InvokeDoIt invoking outgoing function ({0})", request_.Function);

            // Reset before the message ID is registered so an early reply is not lost.
            done_.Reset();

            UInt32 nMessageID;
            int result = messageServer_.RequestMessageID(this, out nMessageID);
            if (HRESULT.FAILED(result))
            {
                return result;
            }

            // The message carries the ID registered for this object, so the server's answer is
            // routed back to Reply. The payload is request_'s encoded bytes under the RPC slot's
            // invoke command.
            var msg = new Message();
            msg.ID = nMessageID;

            msg.SetMessage(Message.MakeSlotCommand((uint)Const.MSG_SLOT_RPC, Const.MSG_RPC_CMD_INVOKE), request_.GetBytes());
            return messageServer_.Request(msg);
        }

        private int Wait(int ms)
        {
            // WaitOne returns false on timeout. The timeout code is returned while result_ keeps
            // its earlier value.
            if (!done_.WaitOne(ms))
            {
                return unchecked((int)0x8A0F010C);
            }
            return HRESULT.S_OK;
        }

        public int ResultCode { get { return result_; } }
        /// <summary>
        /// reply_ is only set after a successful MSG_RESULT, so this throws before one arrives.
        /// </summary>
        public object[] ResultParams { get { return reply_.Params; } }

        public MessageServer MessageServer { get { return messageServer_; } set { messageServer_ = value; } }
        /// <summary>
        /// Setting the function discards all parameters added so far.
        /// </summary>
        public UInt32 Function { get { return request_.Function; } set { request_ = new RpcCommand(value); } } 
        #region IMsgSrvReplyTarget Members
        public object ReplyTarget { get; set; }
        public int ReplyTargetID(out int ID) { ID = 0; return HRESULT.S_OK; }

        public int Reply(Message message)
        {
            switch (message.Type)
            {
                case Const.MSG_RESULT: // End of the response message.
                    result_ = message.Result;
                    Log.WriteInfo(0x20000UL, "Reply received result (0x{0:X})", result_);
                    // Output parameters are decoded with request_.Format. On a failed result
                    // reply_ is left as it was, so it may still hold a previous call's parameters.
                    if (HRESULT.SUCCEEDED(result_))
                        reply_ = new RpcReply(message, request_.Format);
                    done_.Set();
                    break;

                case Const.MSG_ERR_DISCONNECT:
                    Log.WriteWarning(0x20000UL, "Reply received disconnect!");
                    // Disconnect and unexpected-type failures get different codes, so callers
                    // reading ResultCode can tell them apart.
                    result_ = unchecked((int)0x8A0F020C);
                    done_.Set();
                    break;

                default:
                    Log.WriteError(0x20000UL, "Reply received unexpected result {0}", message.Type);
                    result_ = unchecked((int)0x8A0F0211);
                    done_.Set();
                    break;
            }
            return HRESULT.S_OK;
        }
        #endregion

        #region Logging

        /// <summary>
        /// The logger is created on first use of Log, which is the constructor's first statement.
        /// </summary>
        InstanceLogger instanceLogger;
        InstanceLogger Log
        {
            get
            {
                if (instanceLogger == null) { instanceLogger = new InstanceLogger(Proxy.Debug.Log, this); }
                return instanceLogger; 
            }
        }

        #endregion Logging 
    }
}
