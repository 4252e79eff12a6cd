/*
 * Stands in for a viewer application. The session hands it a writer through InitIncoming and calls
 * PeerSinkAttached once the peer is known. It then feeds GRAPHICS data to ProcessData and pulls IO
 * bytes from the outgoing stream. Every callback a test waits on completes a TaskCompletionSource,
 * and incoming bytes gather in one buffer until the count set by Expect is reached. Virtual
 * callbacks let subclasses add their own requests and record time, length and end of session.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Proxy.Mono.Transport.PrxNetClient;
using Proxy.Mono.Transport.PrxNetClient.Asf;

namespace Session.Tests
{
    /// <summary>
    /// A viewer application the way 042's RemoteControlApplication drives a ClientSession: it
    /// receives GRAPHICS and sends IO.
    /// </summary>
    class TestViewer : IAsfApplication, IAsfApplicationViewer, IAsfMediumHandlerIncoming, IAsfMediumHandlerOutgoing
    {
        /// <summary>
        /// Holds every byte given to ProcessData, and is also the lock that orders Expect against
        /// incoming data.
        /// </summary>
        readonly MemoryStream received = new MemoryStream();
        /// <summary>
        /// int.MaxValue keeps Received pending until Expect sets a real count.
        /// </summary>
        int expected = int.MaxValue;
        IAsfDataWriter writer;

        protected IAsfDataWriter Writer { get { return writer; } }
        /// <summary>
        /// Null until OnStartOutgoing runs; Send before then throws a NullReferenceException.
        /// </summary>
        RingBufferStream outgoing;

        /// <summary>
        /// RunContinuationsAsynchronously keeps awaiting test code from running inline on the
        /// session's thread that completes these tasks.
        /// </summary>
        public TaskCompletionSource<string> PeerAttached = New<string>();
        public TaskCompletionSource<bool> IncomingStarted = New<bool>();
        public TaskCompletionSource<bool> OutgoingStarted = New<bool>();
        public TaskCompletionSource<byte[]> Received = New<byte[]>();

        /// <summary>
        /// While set, ProcessData throws as 042's does when its Close cancels a write that waits for room.
        /// </summary>
        public volatile bool CancelData;
        /// <summary>
        /// Completed by the first ProcessData call that sees CancelData set; volatile on that flag
        /// makes a value set by the test visible to the session's thread.
        /// </summary>
        public TaskCompletionSource<bool> DataCancelled = New<bool>();

        static TaskCompletionSource<T> New<T>()
        {
            return new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        }

        public void Expect(int count)
        {
            lock (received)
            {
                expected = count;
                // Check runs here as well as in ProcessData, so bytes that arrived before the
                // count was set complete Received at once.
                Check();
            }
        }

        void Check()
        {
            if (received.Length >= expected)
            {
                // Completes with all bytes so far, which may be more than expected; only the first
                // completion counts.
                Received.TrySetResult(received.ToArray());
            }
        }

        /// <summary>
        /// Sends bytes on the IO medium (the session reads them from the outgoing stream).
        /// </summary>
        public void Send(byte[] bytes)
        {
            outgoing.Write(bytes, 0, bytes.Length);
        }

        public event MediumHandlerIncomingEventHandler MediumHandlerIncomingStopped;
        public event MediumHandlerOutgoingEventHandler MediumHandlerOutgoingStopped;

        /// <summary>
        /// Receives GRAPHICS and sends IO, matching the mediums started and stopped in the outgoing
        /// callbacks.
        /// </summary>
        public MediumType IncomingMediumId { get { return MediumType.GRAPHICS; } }
        public MediumType OutgoingMediumId { get { return MediumType.IO; } }

        public void InitIncoming(IAsfDataWriter AsfDataWriter) { writer = AsfDataWriter; }
        public void OnStartIncoming() { IncomingStarted.TrySetResult(true); }
        public void OnStopIncoming() { MediumHandlerIncomingStopped?.Invoke(this); }

        public Task ProcessData(byte[] Data, int Offset, int Count)
        {
            // While CancelData is set, the bytes are dropped and DataCancelled is completed before
            // the exception leaves.
            if (CancelData)
            {
                DataCancelled.TrySetResult(true);
                throw new OperationCanceledException();
            }
            lock (received)
            {
                received.Write(Data, Offset, Count);
                Check();
            }
            // The write finishes synchronously, so an already completed task is returned.
            return Task.FromResult(true);
        }

        public void ProcessMediumControlSetCompression(ASF_PAYLOAD_SET_COMPRESSION Med) { }
        public void ProcessMediumControlFyiActualProtocol(ASF_MED_FYI_ACTUAL_PROTOCOL Med) { }

        public Stream GetOutgoingStream() { return outgoing; }

        public void OnStartOutgoing(IAsfDataWriter AsfDataWriter)
        {
            // Creates the ring buffer that Send writes into, then announces the IO medium start on
            // the writer passed here and signals OutgoingStarted.
            outgoing = new RingBufferStream(4096);
            AsfDataWriter.SendMediumStart(MediumType.IO);
            OutgoingStarted.TrySetResult(true);
        }

        public void OnRequestStopOutgoing()
        {
            // Cancels any pending operation on the outgoing buffer before the IO medium stop is
            // sent and the stopped event is raised.
            outgoing?.CancelCurrentOperations();
            writer.SendMediumStop(MediumType.IO);
            MediumHandlerOutgoingStopped?.Invoke(this);
        }

        public void ProcessApplicationOptions(ASF_FYI_APPOPTIONS Options) { }
        public void ProcessTrialInformation(DateTime TrialExpirationDate, ProductTypeEnum ProductType) { }
        public IAsfMediumHandlerIncoming MediumHandlerIncoming { get { return this; } }
        public IAsfMediumHandlerOutgoing MediumHandlerOutgoing { get { return this; } }
        public bool SupportsViewer() { return true; }
        public IAsfApplicationViewer GetViewer() { return this; }

        public ItemNameType TargetItemType { get { return ItemNameType.SCREEN; } }
        public string TargetItem { get { return "host-1"; } }
        public void ShowHostMessage(uint Info, ushort Count, string PktMessage) { }
        public void PeerRequestedApplication(string Application) { }

        public virtual void PeerSinkAttached(string PeerApplication)
        {
            // Uses the writer from InitIncoming, so that call must come first. Asks to connect to
            // SCREEN host-1, requests the GRAPHICS medium, then completes PeerAttached with the
            // peer's application name.
            writer.SendSysReqConnect(TargetItemType, TargetItem);
            writer.SendMediumControlReqStart(MediumType.GRAPHICS, 130);
            PeerAttached.TrySetResult(PeerApplication);
        }

        public void LocalSinkAttached() { }
        public void ProcessTick(uint DeltaHundreths) { }
        public virtual void ProcessTime(uint Milliseconds) { }
        public virtual void ProcessEndOfSession() { }
        public virtual void ProcessSessionLength(uint SessionLength) { }
        public void ProcessControlId(long ControlId) { }
        public void ProcessControlId(Guid ControlId) { }
    }
}
