// Stand-in for the gateway service, the server that commands hosts (the real one is a Windows
// service that can't run here). On loopback it opens a host's control connection (application
// "cHD", which the host serves as "sHD") under the key of the host's gateway configuration, makes
// the calls a gateway makes on it (the host interface RPCs HostRpcServer answers, the host's
// settings and status datasets), and takes the host's status reports over that connection,
// answering every RPC the host sends it with S_OK. It also takes the control connection a host
// opens back to it, over which it can ask the host to connect back for an application such as
// remote control ("cRC2"); it relays none of those: the viewer listens where the gateway does.
// Viewers' WebSocket connections are relayed to a host by Relay.cs.
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

using Proxy.Mono.Transport.MsgServer;
using Proxy.Mono.Transport.PrxNetClient;
using Proxy.Mono.Transport.PrxNetClient.Asf;
using Proxy.Mono.Utility.PrxCom;

namespace GatewayStandIn
{
    public class Gateway
    {
        /// <summary>
        /// Functions of the host interface (HostRpcServer) this stand-in calls.
        /// </summary>
        public const uint FnSetAppName = 8;
        public const uint FnRequestReverseConnect = 13;
        public const uint FnMarkAsGWSControlConnection = 9;
        public const uint FnResendHostStatusToGateways = 10;
        public const uint FnStopHostInstance = 21;

        /// <summary>
        /// Functions the host invokes on the gateway: its status reporting's progress report
        /// (RPCID.HOSTINTERFACE_NSM_ON_STATUS_REPORT_PROGRESS) and its status report over a
        /// control connection.
        /// </summary>
        public const uint FnStatusReportProgress = 15;
        public const uint FnStatusReport = 101;

        private readonly TimeSpan timeout_;
        private readonly RpcDirectory rpcdirectory_ = new RpcDirectory();

        public Gateway(TimeSpan timeout)
        {
            timeout_ = timeout;
            rpcdirectory_.RegisterServer((uint)Const.MSG_SLOT_RPC, new Answer(this));
        }

        /// <summary>
        /// The functions the hosts invoked on this gateway, in order.
        /// </summary>
        public BlockingCollection<uint> ReceivedFunctions { get; } = new BlockingCollection<uint>();

        /// <summary>
        /// Opens a control connection to the host listening on port; reference is the key of the
        /// host's gateway configuration for this gateway ("" for none).
        /// </summary>
        public Task<MessageServer> ConnectAsync(int port, string reference)
        {
            return OpenAsync(application => application.Connect("TCP", port, "cHD", "127.0.0.1", reference, ItemNameType.Name, "", "", "",
                                                               MediumType.StreamHttpPull, MediumType.StreamHttpPush, 7, null));
        }

        /// <summary>
        /// Listens on a free port (set in port) for the control connection a host opens back to
        /// the gateways of its gateway list (its reference is the key of the host's entry); the
        /// task completes when it is there. The listener takes one connection.
        /// </summary>
        public Task<MessageServer> ListenAsync(out int port)
        {
            int listened = 0;
            Task<MessageServer> connection = OpenAsync(application => listened = application.Listen("TCP", -1, "cHD", "", "",
                                                                                                    MediumType.StreamHttpPull, MediumType.StreamHttpPush, 7));
            port = listened;
            return connection;
        }

        private async Task<MessageServer> OpenAsync(Action<ClientApplication> open)
        {
            var server = new MessageServer();
            server.RegisterRequestTarget(Const.MSG_SLOT_RPC, new RpcServer(rpcdirectory_));
            // Protocol 7 sessions carry version 2 message headers, as on the host's side.
            server.ProtocolVersionForV2Headers = 7;
            var connected = new TaskCompletionSource<bool>();
            server.ConnectSucceeded += (sender, e) => connected.TrySetResult(true);
            server.ConnectFailed += (sender, e) => connected.TrySetException(e.Exception);
            server.Disconnected += (sender, e) => connected.TrySetException(new PrxNetClientException("Disconnected."));
            var application = new ClientApplication();
            server.SetApplication(application);
            open(application);
            await connected.Task.TimeoutAfter(timeout_);
            return server;
        }

        /// <summary>
        /// Invokes function on the host and returns the call, its ResultCode and ResultParams
        /// filled in.
        /// </summary>
        public Task<RpcClient> InvokeAsync(MessageServer host, uint function, params object[] args)
        {
            return WhenReady(async () =>
            {
                var rpc = new RpcClient(host, function);
                foreach (object arg in args)
                {
                    if (arg is string)
                        rpc.AddParam((string)arg);
                    else if (arg is long)
                        rpc.AddParam((long)arg);
                    else
                        rpc.AddParam((int)arg);
                }
                await rpc.InvokeAsync().TimeoutAfter(timeout_);
                return rpc;
            }, rpc => rpc.ResultCode);
        }

        public async Task<RecordSet> ReadAsync(MessageServer host, string dataset)
        {
            var table = new RemoteTable(host);
            table.SetDataset(dataset, "");
            Task<RecordSet> read = table.EnumerateAsync();
            await read.TimeoutAfter(timeout_);
            return read.Result;
        }

        public Task<int> WriteAsync(MessageServer host, string dataset, uint flags, Record record)
        {
            return WhenReady(async () =>
            {
                var table = new RemoteTable(host);
                table.SetDataset(dataset, "");
                Task<int> write = table.SetRecordAsync(flags, record);
                await write.TimeoutAfter(timeout_);
                return write.Result;
            }, result => result);
        }

        /// <summary>
        /// Makes the request again while the message server refuses it as not ready to send
        /// (0x8A0F020A): its writer is made on a thread of its own, which may not have run yet
        /// when the connection is reported.
        /// </summary>
        private async Task<T> WhenReady<T>(Func<Task<T>> request, Func<T, int> resultCode)
        {
            DateTime end = DateTime.UtcNow + timeout_;
            while (true)
            {
                T answer = await request();
                if (resultCode(answer) != unchecked((int)0x8A0F020A) || DateTime.UtcNow > end)
                {
                    return answer;
                }
                await Task.Delay(50);
            }
        }

        /// <summary>
        /// The gateway's own RPC interface: records each function and answers S_OK.
        /// </summary>
        private class Answer : IMsgSrvRequestTarget
        {
            private readonly Gateway gateway_;

            public Answer(Gateway gateway)
            {
                gateway_ = gateway;
            }

            public int Request(Message request, IMsgSrvReplyTarget replyTarget)
            {
                var command = new RpcCommand(request);
                gateway_.ReceivedFunctions.Add(command.Function);
                return RpcServer.Reply(HRESULT.S_OK, request.ID, replyTarget);
            }
        }
    }
}
