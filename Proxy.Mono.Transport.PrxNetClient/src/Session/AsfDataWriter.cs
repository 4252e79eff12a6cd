/*
 * Turns the application's IAsfDataWriter calls into ASF messages, built with AsfWire or the
 * message types, and sends each one on the session's current channel. The channel is fetched
 * through a delegate on every send, so a writer created once always follows whichever channel the
 * session holds, and sees null when there is none. No send throws because the channel is missing
 * or has failed; the message is logged and dropped instead.
 */
using System;
using System.Collections.Generic;
using Proxy.Mono.Transport.PrxNetClient.Asf;

namespace Proxy.Mono.Transport.PrxNetClient
{
    /// <summary>
    /// IAsfDataWriter over a session's channel. A message sent after the session has ended is
    /// dropped (and logged): the application learns of the end from the session's events.
    /// </summary>
    internal sealed class AsfDataWriter : IAsfDataWriter
    {
        /// <summary>
        /// Invoked on every send, never cached.
        /// </summary>
        readonly Func<AsfChannel> channel;

        public AsfDataWriter(Func<AsfChannel> channel)
        {
            this.channel = channel;
        }

        void Send(byte[] message)
        {
            AsfChannel current = channel();
            // Null means there is no channel; false from TrySend means it is closed or the write
            // failed. Both cases only log, naming the message by its first byte, the type.
            if (current == null || !current.TrySend(message))
            {
                Proxy.Debug.Log.WriteInfo(Proxy.Debug.TraceLevel, "AsfDataWriter: message 0x{0:X2} dropped, the session is not connected", message[0]);
            }
        }

        public void SendMediumStart(MediumType medium)
        {
            Send(AsfWire.Medium(ASF_MESSAGE_TYPES.ASFMSG_MEDIUMSTART, medium));
        }

        public void SendMediumStop(MediumType medium)
        {
            Send(AsfWire.Medium(ASF_MESSAGE_TYPES.ASFMSG_MEDIUMSTOP, medium));
        }

        public void SendMediumControlReqStart(MediumType medium, ushort protocol)
        {
            // BitConverter writes the ushort protocol in machine byte order, as two bytes.
            Send(AsfWire.MediumControl(MEDIUM_CONTROL_SUBCODE.SUBCODE_MED_REQ_START, medium, BitConverter.GetBytes(protocol)));
        }

        public void SendMediumControlSetCompression(MediumType medium, CompressionType algorithm, uint options)
        {
            // The body is the algorithm as one byte, followed by the four bytes of the options.
            Send(AsfWire.MediumControl(MEDIUM_CONTROL_SUBCODE.SUBCODE_MED_SET_COMPRESSION, medium, new byte[] { (byte)algorithm }, BitConverter.GetBytes(options)));
        }

        public void SendMediumControlReqGrantControl(MediumType medium, bool unconditional)
        {
            Send(AsfWire.MediumControl(MEDIUM_CONTROL_SUBCODE.SUBCODE_MED_REQ_GRANT_CONTROL, medium, new byte[] { unconditional ? (byte)1 : (byte)0 }));
        }

        public void SendMediumControlReqReleaseControl(MediumType medium)
        {
            Send(AsfWire.MediumControl(MEDIUM_CONTROL_SUBCODE.SUBCODE_MED_REQ_RELEASE_CONTROL, medium));
        }

        public void SendMediumControlReqCommandSuppress(bool suppress)
        {
            // Command suppression takes no medium from the caller; it is always sent for
            // MediumType.IO.
            Send(AsfWire.MediumControl(MEDIUM_CONTROL_SUBCODE.SUBCODE_MED_REQ_COMMAND_SUPPRESS, MediumType.IO, new byte[] { suppress ? (byte)1 : (byte)0 }));
        }

        public void SendSysFyiAppSinkAttached(string application)
        {
            Send(new ASF_FYI_APPSINKATTACHED(application ?? "").sysctl.ToBytes(new ASF_FYI_APPSINKATTACHED(application ?? "")));
        }

        public void SendSysReqAppOptions(IEnumerable<APPOPTION> options)
        {
            Send(AsfWire.SystemControl(SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_REQ_APPOPTIONS, new ASF_FYI_APPOPTIONS(options).BodyBytes()));
        }

        public void SendSysReqConnect(ItemNameType itemType, string item)
        {
            // The body is the item type as one byte, followed by AsfWire.Text's encoding of the
            // item.
            Send(AsfWire.SystemControl(SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_REQ_CONNECT, AsfWire.Concat(new byte[] { (byte)itemType }, AsfWire.Text(item, 250))));
        }

        public void SendSysSetPlayLimit(uint milliseconds)
        {
            // The milliseconds are sent as the four BitConverter bytes of the uint.
            Send(AsfWire.SystemControl(SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_SET_PLAYLIMIT, BitConverter.GetBytes(milliseconds)));
        }

        public void SendSysSetPlayPosition(uint milliseconds)
        {
            Send(AsfWire.SystemControl(SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_SET_PLAYPOSITION, BitConverter.GetBytes(milliseconds)));
        }
    }
}
