using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Proxy.Mono.Transport.PrxNetClient.Asf
{
    public delegate void MediumHandlerIncomingEventHandler(IAsfMediumHandlerIncoming handler);

    public delegate void MediumHandlerOutgoingEventHandler(IAsfMediumHandlerOutgoing handler);

    /// <summary>
    /// Writes ASF messages to the session's peer. Each call sends one whole message.
    /// </summary>
    public interface IAsfDataWriter
    {
        /// <summary>
        /// MEDIUMSTART: what follows in this direction belongs to medium.
        /// </summary>
        void SendMediumStart(MediumType medium);

        /// <summary>
        /// MEDIUMSTOP: the medium of this direction ends.
        /// </summary>
        void SendMediumStop(MediumType medium);

        /// <summary>
        /// Asks the peer to start sending medium, in protocol.
        /// </summary>
        void SendMediumControlReqStart(MediumType medium, ushort protocol);

        void SendMediumControlSetCompression(MediumType medium, CompressionType algorithm, uint options);

        /// <summary>
        /// Asks for input control of medium; unconditional takes it from whoever has it.
        /// </summary>
        void SendMediumControlReqGrantControl(MediumType medium, bool unconditional);

        void SendMediumControlReqReleaseControl(MediumType medium);

        /// <summary>
        /// Asks the host to suppress (or allow) its console's input.
        /// </summary>
        void SendMediumControlReqCommandSuppress(bool suppress);

        void SendSysFyiAppSinkAttached(string application);

        void SendSysReqAppOptions(IEnumerable<APPOPTION> options);

        /// <summary>
        /// Names the item (host screen, recording...) the session is for.
        /// </summary>
        void SendSysReqConnect(ItemNameType itemType, string item);

        /// <summary>
        /// A recording plays up to this time (milliseconds), then waits.
        /// </summary>
        void SendSysSetPlayLimit(uint milliseconds);

        /// <summary>
        /// A recording plays from this time (milliseconds).
        /// </summary>
        void SendSysSetPlayPosition(uint milliseconds);
    }

    /// <summary>
    /// Receives the medium the peer sends to the application.
    /// </summary>
    public interface IAsfMediumHandlerIncoming
    {
        event MediumHandlerIncomingEventHandler MediumHandlerIncomingStopped;

        MediumType IncomingMediumId { get; }

        /// <summary>
        /// Called once the session is negotiated, before any message arrives.
        /// </summary>
        void InitIncoming(IAsfDataWriter AsfDataWriter);

        /// <summary>
        /// The peer started the medium (MEDIUMSTART).
        /// </summary>
        void OnStartIncoming();

        /// <summary>
        /// The peer stopped the medium, or the session ended.
        /// </summary>
        void OnStopIncoming();

        /// <summary>
        /// Data of the medium; the session reads the next message once the task completes.
        /// </summary>
        Task ProcessData(byte[] Data, int Offset, int Count);

        void ProcessMediumControlSetCompression(ASF_PAYLOAD_SET_COMPRESSION Med);

        void ProcessMediumControlFyiActualProtocol(ASF_MED_FYI_ACTUAL_PROTOCOL Med);
    }

    /// <summary>
    /// Supplies the medium the application sends to the peer.
    /// </summary>
    public interface IAsfMediumHandlerOutgoing
    {
        event MediumHandlerOutgoingEventHandler MediumHandlerOutgoingStopped;

        MediumType OutgoingMediumId { get; }

        /// <summary>
        /// The stream the session reads the medium's data from (a Read returning 0 ends it).
        /// </summary>
        Stream GetOutgoingStream();

        /// <summary>
        /// The peer asked for the medium: the application sends MEDIUMSTART (and its settings)
        /// and has GetOutgoingStream ready; the session then sends what it reads from it.
        /// </summary>
        void OnStartOutgoing(IAsfDataWriter AsfDataWriter);

        /// <summary>
        /// The peer asked to stop the medium: the application sends MEDIUMSTOP and ends its
        /// outgoing stream.
        /// </summary>
        void OnRequestStopOutgoing();
    }

    /// <summary>
    /// A viewer-side application of a ClientSession.
    /// </summary>
    public interface IAsfApplication
    {
        void ProcessApplicationOptions(ASF_FYI_APPOPTIONS Options);

        void ProcessTrialInformation(DateTime TrialExpirationDate, ProductTypeEnum ProductType);

        IAsfMediumHandlerIncoming MediumHandlerIncoming { get; }

        IAsfMediumHandlerOutgoing MediumHandlerOutgoing { get; }

        bool SupportsViewer();

        IAsfApplicationViewer GetViewer();
    }

    /// <summary>
    /// Time of a recorded or timed stream (ASFMSG_TIME, ASFMSG_TICK, end of session).
    /// </summary>
    public interface IAsfWigetPositioning
    {
        void ProcessTick(uint DeltaHundreths);

        void ProcessTime(uint Milliseconds);

        void ProcessEndOfSession();
    }

    /// <summary>
    /// The length of a recording (SUBCODE_SYS_FYI_SESSIONLENGTH).
    /// </summary>
    public interface IAsfSysPlayback
    {
        void ProcessSessionLength(uint SessionLength);
    }

    /// <summary>
    /// Who holds input control (SUBCODE_MED_FYI_CONTROLID).
    /// </summary>
    public interface IAsfSysControlSource
    {
        void ProcessControlId(long ControlId);

        void ProcessControlId(Guid ControlId);
    }

    /// <summary>
    /// The viewer part of an application: what it connects to and how it shows the host.
    /// </summary>
    public interface IAsfApplicationViewer : IAsfWigetPositioning, IAsfSysPlayback, IAsfSysControlSource
    {
        ItemNameType TargetItemType { get; }

        string TargetItem { get; }

        /// <summary>
        /// A message of the host to show (SUBCODE_SYS_FYI_HOSTMESSAGE): HostDef message flags,
        /// a count, the text.
        /// </summary>
        void ShowHostMessage(uint Info, ushort Count, string PktMessage);

        /// <summary>
        /// The peer asks this side for an application (SUBCODE_SYS_REQ_CONNECT).
        /// </summary>
        void PeerRequestedApplication(string Application);

        /// <summary>
        /// The peer's application is attached (SUBCODE_SYS_FYI_APPSINKATTACHED): the viewer
        /// sends its requests now.
        /// </summary>
        void PeerSinkAttached(string PeerApplication);

        /// <summary>
        /// The session is connected and this side attached.
        /// </summary>
        void LocalSinkAttached();
    }
}
