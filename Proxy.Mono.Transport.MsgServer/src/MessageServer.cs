/*
 * Carries framed messages both ways over the input and output streams of a ClientApplication
 * connection, matching replies to outstanding requests and handing incoming requests to registered
 * targets. A caller first gets a message ID from RequestMessageID, which claims one of fifteen
 * reply slots from a free list, and then sends with Request; the background ThreadProc reads each
 * incoming message, sends results to the reply target stored in the matching slot, and sends other
 * messages to the request target registered for their target slot. Events from the application
 * drive the lifecycle: connect success starts the reader task, begin-reading builds the reader and
 * releases the waiting task, a repeated request-start triggers a restart, and disconnect stops the
 * task. Three wait handles order these steps, and m_CriticalSection guards the slot table, which
 * is shared by callers and the reader task.
 */
using Proxy.Mono.Transport.PrxNetClient;
using Proxy.Mono.Transport.PrxNetClient.Asf;
using Proxy.Mono.Utility.PrxCom;
using Proxy.Mono.Utility.SymeVio;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ErrorEventArgs = Proxy.Mono.Transport.PrxNetClient.ErrorEventArgs;

namespace Proxy.Mono.Transport.MsgServer
{
    /// <summary>
    /// Acts both as the message server that callers send through and as the reply target given to
    /// request targets, so their replies are written back on the same outgoing stream.
    /// </summary>
    public class MessageServer : IMsgSrvMessageServer, IMsgSrvReplyTarget
    {
        protected Guid? AppSpecificProcessId = null;
        protected ClientApplication application = null;
        private BinaryWriter writer = null;
        private BinaryReader reader = null;
        /// <summary>
        /// Int32.MaxValue as the threshold means no real protocol version reaches it, so V2 headers
        /// stay off until a caller lowers it.
        /// </summary>
        private int protocolVersionForV2Headers = System.Int32.MaxValue;
        private Task msgServerThread = null;
        /// <summary>
        /// Holds the latest connection outcome: 1 before a connection and after a disconnect, S_OK
        /// on success, a failure code on error, or the cast progress state during connecting; Stop
        /// passes it on as the error code.
        /// </summary>
        private int m_ConnectionResult = 1;
        /// <summary>
        /// Stays S_OK until SendErrorCode stores the first nonzero code, which then blocks every
        /// later code from being sent.
        /// </summary>
        private int m_FYIErrorCode = 0;
        /// <summary>
        /// Auto-reset, so each Set releases one waiter, either ThreadProc's first wait or a
        /// GetMessage waiting to restart.
        /// </summary>
        private EventWaitHandle m_BeginReading = new EventWaitHandle(false, EventResetMode.AutoReset);
        /// <summary>
        /// Manual-reset, so once set every RequestMessageID caller passes until Connect resets it
        /// for the next connection.
        /// </summary>
        private EventWaitHandle m_BeginWriting = new EventWaitHandle(false, EventResetMode.ManualReset);
        /// <summary>
        /// Auto-reset; set whenever a slot is freed, so one caller blocked in RequestMessageID on a
        /// full table retries.
        /// </summary>
        private EventWaitHandle m_Signal = new EventWaitHandle(false, EventResetMode.AutoReset);
        protected bool m_ConnectSucceededFired = false;
        protected bool m_TerminateThread = false;
        protected bool m_OnServerSideOfConnection = true;
        protected bool m_ReadyToAcceptRequests = false;
        protected bool m_UseV2Headers = false;
        protected bool m_AutoStart = true;
        protected bool m_AutoStop = true;
        protected bool m_GotFirstRequestStart = false;
        protected bool m_Stopped = false;
        protected bool m_Restart = false;
        private PrxCriticalSection m_PutMessageInterlock = new PrxCriticalSection();
        private PrxCriticalSection m_CriticalSection = new PrxCriticalSection();
        protected int m_lPutMessageCounter = 0;
        protected int m_lPutMessageDbRowCounter = 0;
        /// <summary>
        /// Head of the free list of request slots, threaded through RequestSlot.m_Next; -1 means
        /// every slot is taken.
        /// </summary>
        private int m_nFreeRequest = 0;
        /// <summary>
        /// Step added to a slot's ID on each reuse; InitRequests sets it to the smallest power of
        /// two not below MAX_REQUESTS, so the low bits of an ID still name its slot.
        /// </summary>
        private uint m_nInc = 0;
        /// <summary>
        /// m_nInc minus one; ANDing a message ID with it gives back the slot index.
        /// </summary>
        private uint m_nMask = 0;
        private const int MAX_REQUESTS = 16;
        private RequestSlot [] m_Requests = null;
        private Queue<Message> m_RequestQueue = null;
        private Dictionary<int, IMsgSrvRequestTarget> m_RequestTargets = null;
        private object replyTarget = null;
        private int m_CountReplysHandled = 0;
        private int m_CountReplysIgnored = 0;
        private int m_CountRequestsHandled = 0;
        private int m_CountRequestsIgnored = 0;

        private InstanceLogger instanceLogger = null;

        public MessageServer(Guid? appSpecificProcessId = null)
        {
            Log.WriteInfo(0x8000UL, "MessageServer constructed");

            AppSpecificProcessId = appSpecificProcessId;
            // Builds the slot table and free list before any caller can request an ID.
            InitRequests();

            m_RequestQueue = new Queue<Proxy.Mono.Transport.MsgServer.Message>();
            m_RequestTargets = new Dictionary<int, Proxy.Mono.Transport.MsgServer.IMsgSrvRequestTarget>();
        }

        public bool AutoStart { get => m_AutoStart; set => m_AutoStart = value; }
        public bool AutoStop { get => m_AutoStop; set => m_AutoStop = value; }
        public bool IsServer { get => m_OnServerSideOfConnection;}
        public bool AllowUntrustedCertificate { get; set; }
        public string ProgramName { get; set; }
        public string DisplayName { get; set; }
        public string EnduserClientAddr { get; set; }

        /// <summary>
        /// Dictionary.Add throws if the slot number is already registered; unregister first to
        /// replace a target.
        /// </summary>
        public void RegisterRequestTarget(int nTargetSlot, IMsgSrvRequestTarget RequestTarget) { m_RequestTargets.Add(nTargetSlot, RequestTarget); }
        public void UnregisterRequestTarget(int nTargetSlot) { m_RequestTargets.Remove(nTargetSlot); }

        /// <summary>
        /// Attaches an existing application, including the viewer joint events that Connect does
        /// not subscribe to; m_OnServerSideOfConnection is left as it is, so it stays true unless a
        /// client Connect is still active.
        /// </summary>
        public void SetApplication(ClientApplication newapp)
        {
            application = newapp;

            application.ConnectFailed += OnAppConnectFailed;
            application.ConnectSucceeded += OnAppConnectSucceeded;
            application.Disconnected += OnAppDisconnected;
            application.ConnectionProgress += OnAppConnectionProgress;
            application.GeneralFailureError += OnAppGeneralFailureError;
            application.MediumStart += OnAppMediumStart;
            application.RequestStart += OnAppRequestStart;
            application.BeginReading += OnAppBeginReading;
            application.RequestStop += OnAppRequestStop;
            application.ViewerEnteredJoint += OnAppViewerEnteredJoint;
            application.ViewerLeftJoint += OnAppViewerLeftJoint;
        }

        /// <summary>
        /// Creates the reader task only if none exists, so repeated calls, for example a second
        /// connect-success event, do nothing until InternalDisconnect has cleared msgServerThread.
        /// </summary>
        public virtual int Start()
        {
            m_CriticalSection.Lock(() =>
            {
                if (msgServerThread == null)
                {
                    m_TerminateThread = false;
                    msgServerThread = new Task(ThreadProc, TaskCreationOptions.LongRunning);
                    msgServerThread.Start();
                    // Set after the task starts; the task itself still waits for m_BeginWriting
                    // and m_BeginReading before it reads anything.
                    m_ReadyToAcceptRequests = true;
                }
            });
            return HRESULT.S_OK;
        }

        public int Stop()
        {
            // Sends the current connection result as the error, so after a disconnect (result 1) a
            // nonzero code can still reach SendErrorCode.
            return StopWithError(m_ConnectionResult);
        }

        public event EventHandler<ConnectionProgressEventArgs> ConnectionProgress;
        public event EventHandler<ConnectedEventArgs> ConnectSucceeded;
        public event EventHandler<ErrorEventArgs> ConnectFailed;
        public event EventHandler<ErrorEventArgs> GeneralFailureError;
        public event EventHandler<DisconnectedEventArgs> Disconnected;

        // IMsgSrvMessageServer implementation
        public bool RequestStart()
        {
            if (application == null)
                return false;
            else
                return application.RequestStartIncoming();
        }
        /// <summary>
        /// Claims a reply slot and returns its fresh ID; blocks first until writing is allowed and
        /// then, while all fifteen slots are busy, until a reply or disconnect frees one.
        /// </summary>
        public int RequestMessageID(IMsgSrvReplyTarget ReplyTarget, out uint ID)
        {
            int nRequestSlot;

            ID = 0;
            m_BeginWriting.WaitOne();   // Make sure we are ready to go!

            bool fDone = false;
            while (!fDone)
            {
                // Checked on every pass, so a stop or a failed read that clears the flag while a
                // caller waits for a slot ends the wait with a failure code instead of a retry.
                if (!m_ReadyToAcceptRequests)
                {
                    Log.WriteError(0x8000UL, "RequestMessageID refused request because ReadyToAcceptRequests=FALSE");
                    return unchecked((int)0x8A0F020A);
                }

                lock (m_CriticalSection)
                {
                    m_CriticalSection.threadId = Task.CurrentId ?? -1;
                    nRequestSlot = GetRequest();
                    if (nRequestSlot != -1)
                    {
                        var pRequest = m_Requests[nRequestSlot];

                        // Each reuse advances the ID by m_nInc, keeping its low bits equal to the
                        // slot; for example slot 3 hands out 19, then 35, then 51. Zero is skipped
                        // because slot 0 stands for no request.
                        do
                        {
                            pRequest.m_ID += m_nInc;
                        }
                        while (pRequest.m_ID == 0);

                        pRequest.m_ReplyTarget = ReplyTarget;
                        ID = pRequest.m_ID;
                        fDone = true;
                        break;
                    }
                }

                // Reached only when GetRequest found no free slot; the caller sleeps on m_Signal
                // and retries once ThreadProc or SignalAllRequests frees a slot.
                var hResult = false;
                try
                {
                    hResult = m_Signal.WaitOne();
                }
                catch (System.Threading.AbandonedMutexException)
                {
                }
                if (!hResult)
                    Log.WriteError(0x8000UL, "RequestMessageID wait on m_Signal raised AbanondedMutexException");
            }

            return HRESULT.S_OK;
        }

        public int Request(Message message)
        {
            DebugMessage("Request sending message: ", message);

            // The message should carry an ID from RequestMessageID if a reply is expected, since
            // ThreadProc routes results by the slot bits of that ID.
            return PutMessage(message);
        }

        public int RequestAsynch(Message message) { return HRESULT.E_NOTIMPL; }

        /// <summary>
        /// Sends the error first, while the application is still open, then lets a subclass close
        /// its data, then tears down the connection and reader task.
        /// </summary>
        public int StopWithError(int ErrorCode)
        {
            SendErrorCode(ErrorCode);
            CloseData(ErrorCode);
            InternalDisconnect();
            return HRESULT.S_OK;
        }

        public void SendErrorCode(int ErrorCode)
        {
            // CompareExchange stores the code only while the field is still S_OK, so only the
            // first nonzero code reaches the application; for example after 0x80004005 is sent,
            // any later code finds the field nonzero and is dropped.
            if (Interlocked.CompareExchange(ref m_FYIErrorCode, ErrorCode, HRESULT.S_OK) == HRESULT.S_OK && ErrorCode != HRESULT.S_OK)
            {
                application.SendError(ErrorCode);
            }
        }

        // IMsgSrvReplyTarget implementation
        public int Reply(Message message)
        {
            lock (m_PutMessageInterlock)
            {
                message.Write(writer, m_UseV2Headers);
            }
            return HRESULT.S_OK;
        }

        public int ReplyTargetID(out int ID)
        {
            ID = 0;
            return HRESULT.E_NOTIMPL;
        }

        public object ReplyTarget { get => replyTarget; set => replyTarget = value; }

        public ConnectionInfo CurrentConnection
        {
            get
            {
                if (application == null)
                {
                    return null;
                }
                return application.CurrentConnection;
            }
        }

        /// <summary>
        /// Starts an outgoing client connection and returns at once; the outcome arrives through
        /// the connect events, and the reader task starts in OnAppConnectSucceeded.
        /// </summary>
        public int Connect(string Protocol, int Port, string Application, string Station, ItemNameType ItemType, string Item, string Username, string Password, MediumType ReadableStream, MediumType WritableStream, int ReadableStreamProtocolVersion)
        {
            Log.WriteInfo(0x8000UL, " connecting to {0} on port {1}...", Station, Port);

            // Both handles are reset so callers and the reader wait for this connection's
            // begin-reading event, and the success flag is cleared so ConnectSucceeded can fire
            // again.
            m_BeginReading.Reset();
            m_BeginWriting.Reset();
            m_ConnectSucceededFired = false;

            // Marks this side as the client; ThreadProc sets it back to true on exit instead of
            // calling CloseData.
            m_OnServerSideOfConnection = false;
            application = new ClientApplication(noEvents: false, crypto: null, m_AutoStart, m_AutoStop, AppSpecificProcessId);

            application.ConnectFailed += OnAppConnectFailed;
            application.ConnectSucceeded += OnAppConnectSucceeded;
            application.Disconnected += OnAppDisconnected;
            application.ConnectionProgress += OnAppConnectionProgress;
            application.GeneralFailureError += OnAppGeneralFailureError;
            application.MediumStart += OnAppMediumStart;
            application.RequestStart += OnAppRequestStart;
            application.BeginReading += OnAppBeginReading;
            application.RequestStop += OnAppRequestStop;

            application.AllowUntrustedCertificate = AllowUntrustedCertificate;
            application.ProgramName = ProgramName;
            application.DisplayName = DisplayName;
            application.EnduserClientAddr = EnduserClientAddr;
            if (OverriddenInteroperabilityIds != null)
                application.OverriddenInteroperabilityIds = OverriddenInteroperabilityIds;

            application.Connect(Protocol, Port, Application, Station, "", ItemType, Item, Username, Password, ReadableStream, WritableStream, ReadableStreamProtocolVersion, null);
            return HRESULT.S_OK;
        }

        public ushort[] OverriddenInteroperabilityIds { get; set; }

        /// <summary>
        /// The lowest protocol version for which V2 headers are used for incoming messages.
        /// 
        /// The default value is 0x7fffffff, which it's guaranteed that no valid protocol
        /// version would have.
        /// </summary>
        public int ProtocolVersionForV2Headers
        {
            get => protocolVersionForV2Headers;
            set => protocolVersionForV2Headers = value;
        }

        /// <summary>
        /// Unlike StopWithError, sends no error code to the other side before closing.
        /// </summary>
        public int Disconnect()
        {
            Log.WriteInfo(0x8000UL, "Disconnect");
            CloseData(HRESULT.S_OK);
            InternalDisconnect();
            return HRESULT.S_OK;
        }

        /// <summary>
        /// Body of the long-running reader task: makes the writer, lets senders proceed, waits
        /// until the reader exists, then loops reading and dispatching messages until a read fails
        /// or termination is requested.
        /// </summary>
        private void ThreadProc()
        {
            Log.WriteInfo(0x8000UL, "ThreadProc starting...");
            if (m_TerminateThread)
                return;

            // The writer must exist before m_BeginWriting is set, because PutMessage refuses to
            // send while it is null.
            writer = new BinaryWriter(application.OutgoingStream);

            m_BeginWriting.Set();

            // Blocks until OnAppBeginReading has built the reader, or until InternalDisconnect
            // sets the handle with m_TerminateThread already true.
            m_BeginReading.WaitOne();
            if (m_TerminateThread)
                return;

            if (HRESULT.SUCCEEDED(m_ConnectionResult))
            {
                Log.WriteInfo(0x8000UL, "ThreadProc entering loop to process requests...");

                Message message = null;
                int hResult = HRESULT.S_OK;

                while (!m_TerminateThread)
                {
                    // Prevent zombie threads from consuming the ID that the main thread wants.
                    var ulock = new SimpleLock(ref m_CriticalSection, false);

                    hResult = GetMessage(ref message);
                    if (HRESULT.FAILED(hResult))
                    {
                        // A failed read stops new ID requests and ends the loop; a restart result
                        // of 1 is not a failure and only skips to the next read.
                        m_ReadyToAcceptRequests = false;
                        m_TerminateThread = true;
                    }

                    if (m_TerminateThread)
                    {
                        ulock.Unlock();
                        break;
                    }

                    if (hResult == 1)   // Not an error, just restarting
                        continue;

                    DebugMessage("Thread got GetMessage:", message);

                    ulock.Lock();

                    if (message.IsResult)
                    {
                        // The low bits of the ID pick the slot; for example ID 0x23 with mask 0xF
                        // gives slot 3.
                        int nRequestSlot = (int)(message.ID & m_nMask);
                        if (nRequestSlot != 0)
                        {
                            var pRequest = m_Requests[nRequestSlot];
                            var target = pRequest.m_ReplyTarget;

                            if (pRequest.m_IsFree)
                                Log.WriteError(0x8000UL, "ThreadProc error processing message result, request slot({0}) IS MARKED FREE", nRequestSlot);
                            else if (target == null)
                                Log.WriteError(0x8000UL, "ThreadProc error processing message result, request slot({0}) NO REPLY TARGET", nRequestSlot);
                            else
                                Log.WriteDebug(0x8000UL, "ThreadProc processing message result, request slot({0})", nRequestSlot);

                            // The lock is released before calling the reply target so a target
                            // that calls back into RequestMessageID or Request does not block on
                            // this lock.
                            ulock.Unlock();

                            if (pRequest.m_IsFree == false && target != null)
                            {
                                m_CountReplysHandled++;
                                int results = target.Reply(message);
                                if (HRESULT.FAILED(results))
                                {
                                    Log.WriteError(0x8000UL, "ThreadProc error processing message reply, request slot({0}), error(0x{1:X})", nRequestSlot, results);
                                }

                                // Only a final MSG_RESULT frees the slot; other result messages
                                // are passed to the target while the slot stays held for more
                                // replies.
                                if (message.Type == Message.MSG_RESULT)
                                {
                                    m_CriticalSection.Lock(() =>
                                    {
                                        Log.WriteDebug(0x8000UL, "ThreadProc freeing reply, request slot({0})", nRequestSlot);
                                        // The ID check keeps a late result from freeing a slot
                                        // that was freed and reissued to a newer request while the
                                        // lock was released.
                                        if (!pRequest.m_IsFree && pRequest.m_ID == message.ID)
                                        {
                                            pRequest.m_ReplyTarget = null;
                                            FreeRequest(nRequestSlot);
                                        }
                                        // Set even if the slot was not freed here, waking one
                                        // caller in RequestMessageID to retry.
                                        m_Signal.Set();
                                    });
                                }
                            }
                            else
                            {
                                Log.WriteInfo(0x8000UL, "ThreadProc IGNORING reply, request slot({0}) because bIsFree={1} and pReplyTarget={2}", nRequestSlot, pRequest.m_IsFree, target);
                                m_CountReplysIgnored++;
                            }
                        }
                        else
                        {
                            ulock.Unlock();

                            Log.WriteInfo(0x8000UL, "ThreadProc IGNORING reply, request slot({0}) because slot is zero", nRequestSlot);
                            m_CountReplysHandled++;
                        }
                    }
                    else
                    {
                        int nTargetSlot = (int)message.TargetSlot;
                        // Incoming requests get this server as their reply target, so their
                        // answers go out through Reply.
                        var replyTarget = this as IMsgSrvReplyTarget;

                        IMsgSrvRequestTarget requestTarget = null;
                        try
                        {
                            // TryGetValue returns null when no target is registered for the slot,
                            // which is logged and counted as ignored.
                            m_RequestTargets.TryGetValue(nTargetSlot, out requestTarget);
                        }
                        catch (Exception)
                        {
                        }

                        if (requestTarget != null)
                        {
                            m_CountRequestsHandled++;
                        }
                        else
                        {
                            Log.WriteError(0x8000UL, "ThreadProc no request target for issuing request!");
                            m_CountRequestsIgnored++;
                        }

                        ulock.Unlock();

                        if (requestTarget != null)
                        {
                            int results = requestTarget.Request(message, replyTarget);
                            if (HRESULT.FAILED(results))
                            {
                                Log.WriteError(0x8000UL, "ThreadProc error processing message request, error(0x{0:X})", results);
                            }
                        }
                    }

                    Log.WriteDebug(0x8000UL, "ThreadProc message processing complete");
                    message = null;
                }

                Log.WriteInfo(0x8000UL, "Thread exited loop, cleaning up!");
                // Answers every pending slot with a disconnect message so no caller waits forever
                // on a reply that cannot come.
                SignalAllRequests();

                if (m_OnServerSideOfConnection)
                    CloseData(hResult);
                else
                    m_OnServerSideOfConnection = true;
            }
        }

        /// <summary>
        /// Reads one framed message; on a read failure during a restart it waits for the new reader
        /// and returns 1, otherwise it returns a failure code that ends ThreadProc's loop.
        /// </summary>
        protected virtual int GetMessage(ref Message message)
        {
            int hResult = HRESULT.S_OK;

            try
            {
                message = new Message(reader, m_UseV2Headers);
            }
            catch (Exception e)
            {
                Log.WriteException(0x8000UL, e);

                if (m_Restart)
                {
                    Log.WriteInfo(0x8000UL, "GetMessage: Restart is set, waiting for OnAppBeginReading");
                    // Cleared before the wait so a second read failure after the restart counts as
                    // a real error.
                    m_Restart = false;

                    m_BeginReading.WaitOne();

                    Log.WriteInfo(0x8000UL, "GetMessage: Restarting");
                    hResult = 1;
                }
                else
                {
                    Log.WriteInfo(0x8000UL, "GetMessage: Returning error");
                    hResult = unchecked((int)0xC004C005);
                }
            }

            return hResult;
        }

        /// <summary>
        /// Fails with the same refusal code RequestMessageID uses when ThreadProc has not yet
        /// created the writer.
        /// </summary>
        protected virtual int PutMessage(Message message)
        {
            if (writer == null)
            {
                return unchecked((int)0x8A0F020A);
            }

            // The counters are updated with Interlocked because several callers can send at once;
            // only the write itself is under the lock.
            Interlocked.Increment(ref m_lPutMessageCounter);
            if (message.Type == Message.MSG_DB_ROW)
                Interlocked.Increment(ref m_lPutMessageDbRowCounter);

            lock (m_PutMessageInterlock)
            {
                message.Write(writer, m_UseV2Headers);
            }
            return HRESULT.S_OK;
        }

        protected virtual void OnConnect() { }
        protected virtual void OnRequestStart() { }
        protected virtual void OnRequestStop() { }
        protected virtual void OnDisconnect() { }
        protected virtual void OnViewerEnteredJoint(WireProtocolViewerEnteredJointArgs e) { }
        protected virtual void OnViewerLeftJoint(WireProtocolViewerEnteredJointArgs e) { }

        private void OnAppDisconnected(object sender, DisconnectedEventArgs e)
        {
            // Resets the result to the not-connected value before the subclass hook and teardown
            // run, so a later Stop uses it.
            m_ConnectionResult = 1;
            OnDisconnect();
            InternalDisconnect();
            NotifyDisconnected(e.HResult);
        }

        private void OnAppConnectSucceeded(object sender, ConnectedEventArgs e)
        {
            OnConnect();
            // Start is called after the result is set to S_OK so ThreadProc, once released, sees a
            // successful result and enters its loop.
            m_ConnectionResult = HRESULT.S_OK;
            Start();
            // With auto-start off, success is reported now; with it on, the report waits for
            // OnAppBeginReading, when the streams are ready.
            if (!m_AutoStart)
            {
                NotifyConnectSucceeded();
            }
        }

        private void OnAppConnectFailed(object sender, ErrorEventArgs e)
        {
            m_ConnectionResult = unchecked((int)0x80004005);
            NotifyConnectFailed(e.Exception);
        }


        private void OnAppConnectionProgress(object sender, ConnectionProgressEventArgs e)
        {
            m_ConnectionResult = (int)e.Progress;
            NotifyConnectionProgress(e.Progress);
        }


        private void OnAppGeneralFailureError(object sender, ErrorEventArgs e)
        {
            m_ConnectionResult = unchecked((int)0x80004005);
            NotifyGeneralFailureError(e.Exception);
        }

        /// <summary>
        /// Handles a request-start from the other side; the first one only records that it
        /// happened, and each later one while the task runs starts a restart of the streams.
        /// </summary>
        private void OnAppRequestStart(object sender, EventArgs e)
        {
            Log.WriteDebug(0x8000UL, "OnAppRequestStart");

            if (m_GotFirstRequestStart && !m_TerminateThread)
            {
                Log.WriteDebug(0x8000UL, "OnAppRequestStart setting m_Restart and resetting m_BeginReading");

                // m_Restart makes the next failed read in GetMessage wait for OnAppBeginReading
                // instead of ending the task; resetting m_BeginReading makes that wait block until
                // the new reader exists.
                m_Restart = true;
                m_BeginReading.Reset();

                SignalAllRequests();

                // A new writer is built over the outgoing stream, which OnAppRequestStop resets.
                writer = new BinaryWriter(application.OutgoingStream);

                m_ReadyToAcceptRequests = true;
            }
            m_GotFirstRequestStart = true;
            OnRequestStart();

            // After a stop, the start is also requested on the incoming side before the medium
            // start sequence is sent.
            if (m_Stopped)
            {
                application.RequestStartIncoming();
                m_Stopped = false;
            }

            application.SendMediumStartSequence();
        }

        private void OnAppMediumStart(object sender, EventArgs e)
        {
            Log.WriteDebug(0x8000UL, "OnAppMediumStart");
        }

        /// <summary>
        /// Runs each time reading can begin: builds the reader, picks the header format from the
        /// negotiated protocol, and releases the reader task and waiting senders.
        /// </summary>
        private void OnAppBeginReading(object sender, EventArgs e)
        {
            Log.WriteDebug(0x8000UL, "OnAppBeginReading reconstructing reader");

            reader = new BinaryReader(application.IncomingStream);
            // For example with ProtocolVersionForV2Headers set to 3, an actual protocol of 4 uses
            // V2 headers and 2 does not.
            m_UseV2Headers = application.ActualProtocol >= protocolVersionForV2Headers;

            Log.WriteDebug(0x8000UL, "OnAppBeginReading setting m_BeginReading");
            m_BeginReading.Set();

            m_BeginWriting.Set();

            if (m_AutoStart)
            {
                NotifyConnectSucceeded();
            }
        }

        /// <summary>
        /// Refuses new request IDs, then resets the outgoing stream; m_Stopped makes the next
        /// request-start also request the incoming start.
        /// </summary>
        private void OnAppRequestStop(object sender, EventArgs e)
        {
            Log.WriteDebug(0x8000UL, "OnAppRequestStop");

            m_ReadyToAcceptRequests = false;
            OnRequestStop();

            m_Stopped = true;
            application.ResetOutgoingStream();
            application.SendMediumStopSequence();
        }

        private void OnAppViewerEnteredJoint(object sender, WireProtocolViewerEnteredJointArgs e)
        {
            OnViewerEnteredJoint(e);
        }

        private void OnAppViewerLeftJoint(object sender, WireProtocolViewerEnteredJointArgs e)
        {
            OnViewerLeftJoint(e);
        }

        /// <summary>
        /// Fires at most once per connection, because m_ConnectSucceededFired is cleared only in
        /// Connect; with no subscriber the flag stays false, so a later call can still fire.
        /// </summary>
        protected void NotifyConnectSucceeded()
        {
            if (ConnectSucceeded != null && m_ConnectSucceededFired == false)
            {
                m_ConnectSucceededFired = true;
                ConnectSucceeded(this, new ConnectedEventArgs());
            }
        }

        protected void NotifyConnectFailed(Exception Error)
        {
            if (ConnectFailed != null)
            {
                ConnectFailed(this, new ErrorEventArgs(Error));
            }
        }

        protected void NotifyGeneralFailureError(Exception Error)
        {
            if (GeneralFailureError != null)
            {
                GeneralFailureError(this, new ErrorEventArgs(Error));
            }
        }

        protected void NotifyDisconnected(int hResult)
        {
            if (Disconnected != null)
            {
                Disconnected(this, new DisconnectedEventArgs(hResult));
            }
        }

        protected void NotifyConnectionProgress(NetSessionMgrDef.ProgressState Progress)
        {
            if (ConnectionProgress != null)
            {
                ConnectionProgress(this, new ConnectionProgressEventArgs(Progress));
            }
        }

        protected virtual void CloseData(int ErrorCode) { }

        // Truly closes the connection
        private void InternalDisconnect()
        {
            if (application != null)
            {
                application.Close(false);
            }

            m_TerminateThread = true;
            m_BeginReading.Set();
            m_BeginWriting.Set();

            if (msgServerThread != null)
            {
                msgServerThread.Wait(30000);
                msgServerThread = null;
            }

            ReplyTarget = null;
        }

        /// <summary>
        /// Holds the lock while scanning slots 1 to 15 but drops it around each Reply call;
        /// afterwards the slot is freed only if it still has the same ID, because it may have been
        /// reused meanwhile.
        /// </summary>
        private void SignalAllRequests()
        {
            var ulock = new SimpleLock(ref m_CriticalSection, true);

            Log.WriteInfo(0x8000UL, "SignalAllRequests");
            var msg = new Message(HRESULT.S_OK, Message.MSG_ERR_DISCONNECT);

            for (int i = 1; i < MAX_REQUESTS; i++)
            {
                var pRequest = m_Requests[i];
                if (pRequest.m_ReplyTarget != null)
                {
                    Log.WriteDebug(0x8000UL, "SignalAllRequests replying with disconnect, request slot({0})", i);

                    var target = pRequest.m_ReplyTarget;
                    var id = pRequest.m_ID;
                    ulock.Unlock();
                    target.Reply(msg);
                    ulock.Lock();
                    if (!pRequest.m_IsFree && pRequest.m_ID == id)
                    {
                        pRequest.m_ReplyTarget = null;
                        FreeRequest(i);
                    }
                    m_Signal.Set();
                }
            }
            ulock.Unlock();
        }

        /// <summary>
        /// Pops the head of the free list and marks it taken; returns -1 when the list is empty,
        /// which RequestMessageID treats as a reason to wait. The caller must hold
        /// m_CriticalSection.
        /// </summary>
        private int GetRequest()
        {
            int n = m_nFreeRequest;
            if (n != -1)
            {
                m_Requests[n].m_IsFree = false;
                m_nFreeRequest = m_Requests[n].m_Next;
                m_Requests[n].m_Next = -1;
            }

            Log.WriteDebug(0x8000UL, "GetRequest returns {0}", n);

            return n;
        }

        /// <summary>
        /// Pushes the slot back on the free list; the warning marks a bad call (slot 0, already
        /// free, or target not yet cleared) but the slot is still pushed.
        /// </summary>
        private void FreeRequest(int i)
        {
            if (i == 0 || m_Requests[i].m_IsFree || m_Requests[i].m_ReplyTarget != null)
            {
                Log.WriteWarning(0x8000UL, "FreeRequest called in ERROR: i={0}, IsFree={1}, ReplyTarget={2}, OwnerThreadId={3}",
                    i, m_Requests[i].m_IsFree, 
                    m_Requests[i].m_ReplyTarget==null ? "null" : m_Requests[i].m_ReplyTarget.ToString(), 
                    m_CriticalSection.threadId);
            }

            m_Requests[i].m_IsFree = true;
            m_Requests[i].m_Next = m_nFreeRequest;
            m_nFreeRequest = i;
        }

        /// <summary>
        /// With MAX_REQUESTS 16 the doubling loop ends with m_nInc 16 and m_nMask 15; slot 0 is
        /// kept out of the free list so an ID with low bits 0 never matches a request.
        /// </summary>
        private void InitRequests()
        {
            int i;

            m_nInc = 1;
            while (m_nInc < MAX_REQUESTS) m_nInc <<= 1;
            m_nMask = (uint)m_nInc-1;
            m_Requests = new RequestSlot[MAX_REQUESTS];

            m_nFreeRequest = -1;
            m_Requests[0] = new RequestSlot();
            m_Requests[0].m_IsFree = false; // Put free loop do not think this is free!
            m_Requests[0].m_ID = 0;
            m_Requests[0].m_Next = 0;
            m_Requests[0].m_ReplyTarget = null;

            m_CriticalSection.Lock(() =>
            {
                for (i = 1; i < MAX_REQUESTS; i++)
                {
                    m_Requests[i] = new RequestSlot();
                    // Each slot starts as taken with its own index as ID so FreeRequest accepts it
                    // without a warning; freeing 1 to 15 in order leaves the list as 15, 14, down
                    // to 1.
                    m_Requests[i].m_IsFree = false; // Put free loop do not think this is free!
                    m_Requests[i].m_ID = (uint)i;
                    m_Requests[i].m_ReplyTarget = null;
                    FreeRequest(i);
                }
            });
        }

        #region RequestSlot
        /// <summary>
        /// One outstanding-request entry: whether it is free, the next free index, the current ID
        /// and the target that receives its replies.
        /// </summary>
        private class RequestSlot
        {
            public bool m_IsFree = false;
            public int m_Next = 0;
            public uint m_ID = 0;
            public IMsgSrvReplyTarget m_ReplyTarget= null;
        }
        #endregion

        /// <summary>
        /// Gives callers the underlying application directly; null until SetApplication or Connect
        /// has run.
        /// </summary>
        public ClientApplication DirectAccessASF { get { return application; } }

        /// <summary>
        /// Logs a one-line summary of a message with a decoded form of its type, reading parts of
        /// the payload as needed.
        /// </summary>
        private void DebugMessage(string prefix, Message message)
        {
            string type = "";
            if (message.Type == Message.MakeSlotCommand(2u, 0u))
            {
                var cmd = new RpcCommand(message);
                type = " = MSG_RPC_CMD_INVOKE nFunction=" + cmd.Function;
            }
            else if (message.Type == Message.MSG_ERR_DISCONNECT) type = " = MSG_ERR_DISCONNECT!";
            else if (message.Type == Message.MSG_RESULT)
            {
                // A result of at least 8 bytes carries data after the result code; one of 4 to 7
                // bytes carries only the code; a shorter one gets no suffix.
                if (message.Size >= 8)
                    type = String.Format(" = MSG_RESULT with data, hr={0:X}", message.Result);
                else if (message.Size >= 4)
                    type = String.Format(" = MSG_RESULT hr={0:X}", message.Result);
            }
            else if (message.Type == Message.MSG_DB_DATASET)
            {
                if (message.Size > 0)
                {
                    string dataset = Encoding.UTF8.GetString(message.Data, 0, (int)(message.Size));
                    type = String.Format(" = MSG_DB_DATASET({0})", dataset);
                }
            }
            else if (message.Type == Message.MSG_DB_FLAGS)
            {
                uint flags = message.Reader.ReadUInt16();
                type = String.Format(" = MSG_DB_FLAGS({0:X})", flags);
            }
            else if (message.Type == Message.MSG_DB_QUERY) type = String.Format(" = MSG_DB_QUERY");
            else if (message.Type == Message.MSG_DB_QUERYEX)
            {
                uint nFields = new Record(message.Data).GetNumFields();
                type = String.Format(" = MSG_DB_QUERYEX({0} params)", nFields);
            }
            else if (message.Type == Message.MSG_DB_SET)
            {
                uint nFields = new Record(message.Data).GetNumFields();
                type = String.Format(" = MSG_DB_SET({0} fields)", nFields);
            }
            else if (message.Type == Message.MSG_DB_GET) type = String.Format(" = MSG_DB_GET");
            else if (message.Type == Message.MSG_DB_DELETE) type = String.Format(" = MSG_DB_DELETE");
            else if (message.Type == Message.MSG_DB_SET_GET)
            {
                uint nFields = new Record(message.Data).GetNumFields();
                type = String.Format(" = MSG_DB_SET_GET({0} fields)", nFields);
            }
            else if (message.Type == Message.MSG_DB_NOTIFICATION) type = String.Format(" = MSG_DB_NOTIFICATION");
            else if (message.Type == Message.MSG_DB_DELETEEX) type = String.Format(" = MSG_DB_DELETEEX");
            else if (message.Type == Message.MSG_DB_ROW)
            {
                uint nFields = new Record(message.Data).GetNumFields();
                type = String.Format(" = MSG_DB_ROW({0} fields)", nFields);
            }
            else type = String.Format(" = @@UNKNOWN!");

            Log.WriteInfo(0x8000UL, "{0} slot({1}), id(0x{2:X4}), type(0x{3,8:X8}), size({4}){5}", prefix, message.ID & m_nMask, message.ID, message.Type, message.Size, type);
            // Rewinds the message's reader to the start so the payload reads done here for logging
            // leave it at the beginning for the code that handles the message next.
            message.Reader.BaseStream.Seek(0, SeekOrigin.Begin);
        }

        /// <summary>
        /// Built on first use so every log line from this instance goes through one logger tied to
        /// it.
        /// </summary>
        private InstanceLogger Log { get {
                if (instanceLogger == null)
                    instanceLogger = new InstanceLogger(Debug.Log, this);
                return instanceLogger;
            } }
    }

}
