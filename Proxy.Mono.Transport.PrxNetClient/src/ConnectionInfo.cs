using System;
using Proxy.Mono.Transport.PrxNetClient.Asf;
using Proxy.Mono.Utility.PrxCom;

namespace Proxy.Mono.Transport.PrxNetClient
{
    /// <summary>
    /// What is known of the other end of a session: what it said about itself in the
    /// negotiation, and what the transport learnt.
    /// </summary>
    public class PeerInfo
    {
        public PeerInfo()
        {
            Address = "";
            DisplayName = "";
            UserName = "";
            AuthPackageName = "";
            WorkstationID = "";
        }

        /// <summary>
        /// The peer's network address (host name or IP address).
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// The name the peer shows itself by (its machine or user's display name).
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// The account the peer authenticated as.
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// How the peer authenticated ("" when it did not).
        /// </summary>
        public string AuthPackageName { get; set; }

        /// <summary>
        /// The peer's workstation id.
        /// </summary>
        public string WorkstationID { get; set; }

        /// <summary>
        /// The peer's process id (its AppSpecificProcessId when it gave one).
        /// </summary>
        public Guid ProcessID { get; set; }

        /// <summary>
        /// The session is encrypted (CryptoV6 or TLS).
        /// </summary>
        public bool IsEncrypted { get; set; }

        /// <summary>
        /// The certificate error met and accepted on the way to the peer; null if none.
        /// </summary>
        public ProxyCertError AcceptedCertError { get; set; }
    }

    /// <summary>
    /// One session's connection: the application it serves, how it was reached, and the peer.
    /// </summary>
    public class ConnectionInfo
    {
        public ConnectionInfo()
        {
            Application = "";
            Protocol = "";
            Station = "";
            Reference = "";
            Item = "";
            Peer = new PeerInfo();
        }

        /// <summary>
        /// The application the session serves, as registered on this side (for example "sRC2",
        /// or "rev-cRC2" for a reverse connection).
        /// </summary>
        public string Application { get; set; }

        /// <summary>
        /// The protocol name ("TCP", "SSL"...).
        /// </summary>
        public string Protocol { get; set; }

        public int Port { get; set; }

        /// <summary>
        /// The station specifier connected to (the peer's address on the connecting side).
        /// </summary>
        public string Station { get; set; }

        /// <summary>
        /// The caller's reference for the connection (a reverse connection's waiting key).
        /// </summary>
        public string Reference { get; set; }

        public ItemNameType ItemType { get; set; }

        public string Item { get; set; }

        public MediumType ReadableStream { get; set; }

        public MediumType WritableStream { get; set; }

        public int ProtocolVersion { get; set; }

        public bool IsReverse { get; set; }

        /// <summary>
        /// The certificate policy the connection was opened with; null when there was none.
        /// </summary>
        public ProxyCertError CertErrorWithAction { get; set; }

        public PeerInfo Peer { get; set; }

        public override string ToString()
        {
            return string.Format("{0} {1}|{2} {3}", Application, Protocol, Port, Peer?.Address);
        }
    }
}
