/*
 * Serves the host RPC interface. Init registers one instance under interface 2, and each incoming
 * Message is decoded into an RpcCommand whose Function picks a branch. Most branches log, then
 * forward to the HostMessageServer behind the reply target or to Server, StatRpt or a test client,
 * and answer with an HResult. Reverse-connect requests map an application code to stream and
 * protocol parameters and ask ServerMgr to open the connection. They then block the request thread
 * until Server signals a wait handle or 30 seconds pass.
 */
using Proxy.Mono.Transport.MsgServer;
using Proxy.Mono.Host.PhSettings;
using Proxy.Mono.Transport.PrxNetClient;
using System;
using System.Threading;
using Proxy.Mono.Transport.PrxNetClient.Asf;
using Proxy.Mono.Utility.SymeVio;
using System.Collections.Generic;


namespace Proxy.Mono.Host.PhServer
{
    public class HostRpcServer : IMsgSrvRequestTarget
    {
        /// <summary>
        /// Trace mask passed to every log call. Replies built by hand are sent on
        /// HostReplyInterface rather than HostInterface.
        /// </summary>
        private const ulong traceFlags = 0x120000;
        private const uint HostInterface = 2;
        private const uint HostReplyInterface = 0x8000;

        /// <summary>
        /// Function numbers compared against RpcCommand.Function. A number not listed here falls to
        /// the E_NOTIMPL branch.
        /// </summary>
        private enum Fn : uint
        {
            EnableNotifications = 1,
            TerminateConnection = 3,
            GetProvderIDs = 5,
            SetAppName = 8,
            MarkAsGWSControlConnection = 9,
            ResendHostStatusToGateways = 10,
            EnableChangeNotifications = 11,
            TestGatewayConnection = 12,
            RequestReverseConnect = 13,
            ReEvaluateSecurityModel = 14,
            RequestReverseConnectEx = 18,
            MarkHostStatusProcessComplete = 20,
            StopHostInstance = 21,
        }

        private enum HResult : int
        {
            Ok = 0,
            E_NOTIMPL = -2147467263,
            E_UNKNOWNAPP = -2147467259,
            E_ACCESSDENIED = -1978858750,
            E_TIMEOUT = -1978920935,
        }

        /// <summary>
        /// Maps an application code to the reverse-connection app name and to the stream types and
        /// protocol version passed to StartReverseConnection. cRC2 and cRC* share the same values,
        /// and cCL is the only entry that turns off AutoStop.
        /// </summary>
        private static Dictionary<string, BagOfParams> mappingTable = new Dictionary<string, BagOfParams>
        {
            { "cRC2", new BagOfParams("rev-cRC2", MediumType.Tcp, MediumType.Stream, 0x82) },

            { "cRC*", new BagOfParams("rev-cRC2", MediumType.Tcp, MediumType.Stream, 0x82) },

            { "cFT", new BagOfParams("rev-cFT", MediumType.StreamDcr, MediumType.StreamRcd, 2) },
            { "cRP", new BagOfParams("rev-cRP", MediumType.StreamDrp, MediumType.StreamPrd, 2) },
            { "cCL", new BagOfParams("rev-cCL", MediumType.StreamPc, MediumType.StreamCp, 4, autoStop: false) },
            { "cHD", new BagOfParams("rev-cHA", MediumType.StreamHttpPush, MediumType.StreamHttpPull, 7) },
            { "cCH", new BagOfParams("rev-cCH", MediumType.StreamAsp, MediumType.StreamPsp, 2) },
        };

        /// <summary>
        /// Plain parameter holder. A default instance has a null RevConnApp, default stream types,
        /// version 0 and both flags false.
        /// </summary>
        struct BagOfParams
        {
            public BagOfParams(string app, MediumType readable, MediumType writable, ushort protocol, bool autoStart = true, bool autoStop = true)
            {
                RevConnApp = app;
                ReadableStream = readable;
                WritableStream = writable;
                ProtocolVersion = protocol;
                AutoStart = autoStart;
                AutoStop = autoStop;
            }

            public string RevConnApp;
            public MediumType ReadableStream;
            public MediumType WritableStream;
            public ushort ProtocolVersion;
            public bool AutoStart;
            public bool AutoStop;
        }

        private Proxy.Mono.Utility.SymeVio.InstanceLogger instanceLogger = null;
        private Proxy.Mono.Utility.SymeVio.InstanceLogger Log
        {
            get
            {
                if (instanceLogger == null)
                {
                    instanceLogger = new Proxy.Mono.Utility.SymeVio.InstanceLogger(Debug.Log, this);
                }
                return instanceLogger;
            }
        }

        /// <summary>
        /// Registers the single instance that serves every request on HostInterface.
        /// </summary>
        public static void Init(RpcDirectory directory)
        {
            directory.RegisterServer(HostInterface, new HostRpcServer());
        }

        /// <summary>
        /// Casts the reply target to the message server and reads its current connection first,
        /// because several branches and reverse connect act on that connection. Parameters are read
        /// by position from cmd.Params, so a missing or wrongly typed argument throws out of
        /// Request. The return value is always 0; the outcome travels in the reply.
        /// </summary>
        public int Request(Message request, IMsgSrvReplyTarget replyTarget)
        {
            IMsgSrvMessageServer reply = (IMsgSrvMessageServer)replyTarget;
            ConnectionInfo connectionInfo = (ConnectionInfo)reply.CurrentConnection;
            RpcCommand cmd = new RpcCommand(request);
            if (cmd.Function == (uint)Fn.GetProvderIDs)
            {
                Log.WriteInfo(traceFlags, "Request got proxygwFnExchangeIDs");
                // The workstation id is wrapped in braces and attached as a reply parameter. That
                // is why this reply is built by hand rather than through RpcServer.Reply.
                RpcReply exchangeIDsReply = new RpcReply((int)HResult.Ok);
                exchangeIDsReply.AddReplyParam("{" + Proxy.Mono.Utility.PrxConfig.WorkstationConfig.Instance.WorkstationId + "}");
                Message exchageIDs = new Message(request.ID, HostReplyInterface, (byte[])exchangeIDsReply.GetBytes());
                replyTarget.Reply(exchageIDs);
            }
            else if (cmd.Function == (uint)Fn.SetAppName)
            {
                String argAppName = (string)((Object[])cmd.Params)[0];
                Log.WriteInfo(traceFlags, "Request got hostFnSetAppName(\"{0}\")", argAppName);
                ((HostMessageServer)reply).SetAppName(argAppName);
                RpcServer.Reply((int)HResult.Ok, request.ID, replyTarget);
            }
            else if (cmd.Function == (uint)Fn.ReEvaluateSecurityModel)
            {
                Log.WriteInfo(traceFlags, "Request got hostFnReEvaluateSecurityModel");
                ((HostMessageServer)reply).ReEvaluateSecurityModel();
                RpcServer.Reply((int)HResult.Ok, request.ID, replyTarget);
            }
            else if (cmd.Function == (uint)Fn.MarkHostStatusProcessComplete)
            {
                // The first argument acts as a flag: any positive value means acceptable, and zero
                // or negative means not.
                bool argIsAcceptable = (int)((Object[])cmd.Params)[0] > 0;
                int argErrorReason = (int)((Object[])cmd.Params)[1];
                int argRetryAfterSeconds = (int)((Object[])cmd.Params)[2];
                Log.WriteInfo(traceFlags, "Request got hostFnMarkHostStatusProcessComplete({0}, {1}, {2})", argIsAcceptable, argErrorReason, argRetryAfterSeconds);
                ((HostMessageServer)reply).MarkHostStatusProcessComplete(argIsAcceptable, argErrorReason, argRetryAfterSeconds);
                RpcServer.Reply((int)HResult.Ok, request.ID, replyTarget);
            }
            else if (cmd.Function == (uint)Fn.MarkAsGWSControlConnection)
            {
                Log.WriteInfo(traceFlags, "Request got hostFnMarkAsGWSControlConnection");
                ((HostMessageServer)reply).MarkAsGWSControlConnection();
                RpcServer.Reply((int)HResult.Ok, request.ID, replyTarget);
            }
            else if (cmd.Function == (uint)Fn.EnableNotifications)
            {
                // The arguments are only read for logging, and Ok is returned.
                int eventMask = (int)((Object[])cmd.Params)[0];
                int notificationKey = (int)((Object[])cmd.Params)[1];
                Log.WriteInfo(traceFlags, "Request got hostFnEnableNotifications({0}, {1})", eventMask, notificationKey);
                // NOT IMPL
                RpcServer.Reply((int)HResult.Ok, request.ID, replyTarget);
            }
            else if (cmd.Function == (uint)Fn.EnableChangeNotifications)
            {
                int eventmask = (int)((Object[])cmd.Params)[0];
                int notificationkey = (int)((Object[])cmd.Params)[1];
                string subscription = (string)((Object[])cmd.Params)[2];
                int subscriptiontype = (int)((Object[])cmd.Params)[3];

                Log.WriteInfo(
                    traceFlags,
                    "Request got hostFnEnableChangeNotifications({0}, {1}, {2}, {3})",
                    eventmask, notificationkey, subscription, subscriptiontype);
                // NOT IMPL
                RpcServer.Reply((int)HResult.Ok, request.ID, replyTarget);
            }
            else if (cmd.Function == (uint)Fn.RequestReverseConnect)
            {
                long cookie = (long)((Object[])cmd.Params)[0];
                string strApp = (string)((Object[])cmd.Params)[1];
                Log.WriteInfo(
                    traceFlags,
                    "Request got hostFnRequestReverseConnect({0}, {1})",
                    cookie, strApp);
                // RequestReverseConnect blocks until the connection arrives or the wait times out,
                // so this reply is sent only after that.
                RpcServer.Reply(RequestReverseConnect(cookie, strApp, connectionInfo), request.ID, replyTarget);
            }
            else if (cmd.Function == (uint)Fn.RequestReverseConnectEx)
            {
                long cookie = (long)((Object[])cmd.Params)[0];
                string strApp = (string)((Object[])cmd.Params)[1];
                Log.WriteInfo(
                    traceFlags,
                    "Request got hostFnRequestReverseConnectEx({0}, {1})",
                    cookie, strApp);
                // The Ex form sends the same code twice: once as the reply status and once as an
                // explicit reply parameter.
                int hrRevConn = RequestReverseConnect(cookie, strApp, connectionInfo);
                RpcReply replyEx = new RpcReply(hrRevConn);
                replyEx.AddReplyParam(hrRevConn);
                Message msgEx = new Message(request.ID, HostReplyInterface, (byte[])replyEx.GetBytes());
                replyTarget.Reply(msgEx);
            }
            else if (cmd.Function == (uint)Fn.StopHostInstance)
            {
                Log.WriteInfo(traceFlags, "Request got hostFnStopHostInstance");
                // Ok is sent before the instance is asked to exit, so the caller gets its answer
                // before shutdown begins.
                RpcServer.Reply((int)HResult.Ok, request.ID, replyTarget);
                Server.Instance.NotifyExitInstance();
            }
            else if (cmd.Function == (uint)Fn.TerminateConnection)
            {
                Log.WriteInfo(traceFlags, "Request got hostFnTerminateConnection");
                RpcServer.Reply((int)HResult.Ok, request.ID, replyTarget);
                // The reply goes out first; the connection is then terminated with E_ACCESSDENIED
                // as the reason.
                Server.Instance.TerminateConnection((int)HResult.E_ACCESSDENIED);
            }
            else if (cmd.Function == (uint)Fn.ResendHostStatusToGateways)
            {
                Log.WriteInfo(traceFlags, "Request got hostFnResendHostStatusToGateways");
                // The resend value also includes the statuschange bit, so this forces the current
                // status report to be sent again.
                StatRpt.Instance.UpdateStatusReportAtInterrupt((uint)StatusReportEventFlags.resend);
                RpcServer.Reply((int)HResult.Ok, request.ID, replyTarget);
            }
            else if (cmd.Function == (uint)Fn.TestGatewayConnection)
            {
                string gwSpecifier = (string)((Object[])cmd.Params)[0];
                string gwUrlPath = (string)((Object[])cmd.Params)[1];
                Log.WriteInfo(traceFlags, "Request got hostFnTestGatewayConnection({0}, {1})", gwSpecifier, gwUrlPath);
                // Splits the gateway specifier into protocol and port, then runs a test status
                // report over the caller's message server. The test's result code becomes the
                // reply status.
                ProtocolAndPort pp = new ProtocolAndPort(gwSpecifier);
                TestStatusReportingClient sra = new TestStatusReportingClient(pp.Protocol, pp.Port, gwUrlPath, null, (MessageServer)reply);
                RpcServer.Reply(sra.TestGatewayConnection(), request.ID, replyTarget);
            }
            else
            {
                Log.WriteInfo(traceFlags, "Request got {0} returning E_NOTIMPL", cmd.Function);
                RpcServer.Reply((int)HResult.E_NOTIMPL, request.ID, replyTarget);
            }
            return 0;
        }

        /// <summary>
        /// Accepts only cRC2, cHD and cCL, compared case-insensitively; anything else returns
        /// E_UNKNOWNAPP before any handle is made. The cookie is sent as decimal text, so 42
        /// becomes "42". The key rref joins the connection reference and the reverse app name with
        /// a pipe; reference gw1 with cRC2 gives gw1|rev-cRC2.
        /// </summary>
        int RequestReverseConnect(long i64ID, string strApp, ConnectionInfo ci)
        {
            if (!string.Equals(strApp, "cRC2", StringComparison.CurrentCultureIgnoreCase) &&
                !string.Equals(strApp, "cHD", StringComparison.CurrentCultureIgnoreCase) &&
                !string.Equals(strApp, "cCL", StringComparison.CurrentCultureIgnoreCase)
                )
                return (int)HResult.E_UNKNOWNAPP;

            string s = String.Format("{0}", i64ID);
            BagOfParams p;
            HostRpcServer.mappingTable.TryGetValue(strApp, out p);

            string rref = ci.Reference + "|" + p.RevConnApp;

            // Auto-reset handle, registered with Server under rref before the connection is
            // started, so it exists by the time the connection can complete.
            EventWaitHandle handle = new EventWaitHandle(false, EventResetMode.AutoReset);

            Server.Instance.RegisterReverseConnectionWaiting(rref, handle);
            // Authentication proxy built from the gateway config that is keyed by this
            // connection's reference.
            HostGatewayAuthenticationProxy hgap = new HostGatewayAuthenticationProxy(Settings.Instance.GatewayConfigs.ByKey(ci.Reference));

            int rc = 0;

            ServerMgr.Instance.StartReverseConnection(ci.Protocol, ci.Port, p.RevConnApp, ci.Station, rref, s, p.ReadableStream, p.WritableStream, p.ProtocolVersion, hgap, ci.CertErrorWithAction, p.AutoStart, p.AutoStop);

            // Waits up to 30000 ms (30 seconds). rc stays 0 if the handle is signalled in time;
            // otherwise it becomes E_TIMEOUT.
            if (!handle.WaitOne(30000))
                rc = (int)HResult.E_TIMEOUT;

            // The handle is unregistered whether or not the wait succeeded.
            Server.Instance.UnregisterReverseConnectionWaiting(rref, handle);

            return rc;

        }
    }
}
