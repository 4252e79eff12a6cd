using System;

namespace Proxy.Mono.Transport.PrxNetClient
{
    /// <summary>
    /// Definitions shared by the session manager and the transports.
    /// </summary>
    public class NetSessionMgrDef
    {
        /// <summary>
        /// Connection progress reported through the IProgress passed to ITransport.OpenAsync.
        /// The values are positive, so a caller storing one as a connection result sees success.
        /// </summary>
        public enum ProgressState
        {
            Resolving = 1,
            Connecting,
            Connected,
            Negotiating,
            Authenticating,
            Established
        }

        /// <summary>
        /// The text shown for a progress state.
        /// </summary>
        public static class ProgressStateStrings
        {
            public static string ToString(ProgressState state)
            {
                switch (state)
                {
                    case ProgressState.Resolving: return "Resolving address...";
                    case ProgressState.Connecting: return "Connecting...";
                    case ProgressState.Connected: return "Connected";
                    case ProgressState.Negotiating: return "Negotiating...";
                    case ProgressState.Authenticating: return "Authenticating...";
                    case ProgressState.Established: return "Connection established";
                    default: return state.ToString();
                }
            }
        }

        /// <summary>
        /// Id of an application option (APPOPTION.AppOptionId) in SUBCODE_SYS_FYI_APPOPTIONS and
        /// SUBCODE_SYS_REQ_APPOPTIONS. The data of both options below is a little-endian uint.
        /// </summary>
        public enum ApplicationOption : ushort
        {
            None = 0,
            /// <summary>
            /// Visual effects (VisualEffectsFlags) disabled on the host.
            /// </summary>
            EffectsFlags = 1,
            /// <summary>
            /// The host console's input suppression (InputSuppression flags).
            /// </summary>
            InputSuppression = 2
        }

        [Flags]
        public enum InputSuppression : uint
        {
            None = 0,
            /// <summary>
            /// The host supports suppressing its console input.
            /// </summary>
            Enabled = 1,
            /// <summary>
            /// The host's console input is suppressed.
            /// </summary>
            Suppress = 2
        }
    }
}
