using System;

namespace Proxy.Mono.Transport.PrxNetClient
{
    /// <summary>
    /// How this side introduces itself in a session's negotiation.
    /// </summary>
    internal static class LocalIdentity
    {
        /// <summary>
        /// The name shown to the peer.
        /// </summary>
        public static string DisplayName { get { return Environment.MachineName; } }

        /// <summary>
        /// The account the session runs as.
        /// </summary>
        public static string UserName { get { return Environment.UserName; } }

        /// <summary>
        /// The workstation id: none is known at this level.
        /// </summary>
        public static string WorkstationID { get { return ""; } }

        /// <summary>
        /// This process's id for sessions without an AppSpecificProcessId.
        /// </summary>
        public static Guid ProcessID { get; } = Guid.NewGuid();
    }
}
