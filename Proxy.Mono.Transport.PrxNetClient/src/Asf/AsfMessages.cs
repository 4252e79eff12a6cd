using System;
using System.Text;

namespace Proxy.Mono.Transport.PrxNetClient.Asf
{
    // The ASF framing as far as the disk transport reads and writes it. A message starts with
    // its type byte:
    //   0x01 to 0xF0        data; the type is the payload length, so the message is type + 1 bytes
    //   0xFB to 0xFD, 0xFF  one byte after the type (2 bytes)
    //   0xFE                four bytes after the type (5 bytes)
    //   0x00, 0xF1 to 0xFA  a length byte, then that many bytes (length + 2 bytes)
    // Multi-byte values are little-endian.

    public enum ASF_MESSAGE_TYPES : byte
    {
        ASFMSG_SYSTEM_CONTROL = 0x00,
        ASFMSG_FIRST_DATA = 0x01,
        ASFMSG_LAST_DATA = 0xF0,
        ASFMSG_MEDIUM_CONTROL = 0xF1,
        ASFMSG_INDEX = 0xFA,
        ASFMSG_MEDIUMSTART = 0xFB,
        ASFMSG_MEDIUMSTOP = 0xFC,
        ASFMSG_MEDIUMABORT = 0xFD,
        ASFMSG_TIME = 0xFE,
        ASFMSG_TICK = 0xFF
    }

    /// <summary>
    /// Subcode of an ASFMSG_SYSTEM_CONTROL message, the byte after its length.
    /// </summary>
    public enum SYSTEM_CONTROL_SUBCODE : byte
    {
        SUBCODE_SYS_REQ_CONNECT = 1,
        SUBCODE_SYS_REQ_APPOPTIONS = 2,
        SUBCODE_SYS_FYI_VERSION = 64,
        SUBCODE_SYS_FYI_ERRORCODE = 65,
        SUBCODE_SYS_FYI_APPSINKATTACHED = 66,
        SUBCODE_SYS_FYI_ENDOFSESSION = 67,
        SUBCODE_SYS_FYI_SESSIONLENGTH = 68,
        SUBCODE_SYS_FYI_APPOPTIONS = 69,
        SUBCODE_SYS_FYI_NONFATALERROR = 70,
        SUBCODE_SYS_FYI_VERSIONDETAIL = 71,
        SUBCODE_SYS_FYI_USERID = 72,
        SUBCODE_SYS_FYI_VIEWERENTEREDJOINT = 73,
        SUBCODE_SYS_FYI_VIEWERLEFTJOINT = 74,
        SUBCODE_SYS_FYI_HOSTMESSAGE = 75,
        SUBCODE_SYS_FYI_TRIALINFO = 76,
        SUBCODE_SYS_SET_PLAYPOSITION = 80,
        SUBCODE_SYS_SET_PLAYLIMIT = 81
    }

    /// <summary>
    /// Subcode of an ASFMSG_MEDIUM_CONTROL message, the byte after its length.
    /// </summary>
    public enum MEDIUM_CONTROL_SUBCODE : byte
    {
        SUBCODE_MED_REQ_START = 1,
        SUBCODE_MED_REQ_STOP = 2,
        SUBCODE_MED_SET_COMPRESSION = 3,
        SUBCODE_MED_FYI_ACTUAL_PROTOCOL = 4,
        SUBCODE_MED_REQ_GRANT_CONTROL = 5,
        SUBCODE_MED_REQ_RELEASE_CONTROL = 6,
        SUBCODE_MED_FYI_CONTROLID = 7,
        SUBCODE_MED_REQ_COMMAND_SUPPRESS = 8
    }

    /// <summary>
    /// Subcode of an ASFMSG_INDEX message of a recording file, the byte after its length; the
    /// value follows it.
    /// </summary>
    public enum FILEOP : byte
    {
        FILEOP_SIGNATURE = 1,
        FILEOP_RECORDINGTYPE,
        FILEOP_ROOT_NODE_POS,
        FILEOP_FILETYPE,
        FILEOP_VERSION,
        FILEOP_MIN_VERSION,
        FILEOP_SLOTS_PER_NODE,
        FILEOP_ELAPSED_TIME,
        FILEOP_NODE,
        FILEOP_TIME_UTC,
        FILEOP_TIME_LOCAL,
        FILEOP_TIME_FIRST_CP,
        FILEOP_ACTUAL_PROTO,
        FILEOP_OTHER_METADATA,
        FILEOP_TERMINATION_HR,
        FILEOP_END_OF_HEADER
    }

    /// <summary>
    /// The part of a system control message after its subcode.
    /// </summary>
    public interface IAsfSystemControlBody
    {
        byte[] BodyBytes();
    }

    /// <summary>
    /// System control message header: type, length, subcode. ToBytes frames a message's body
    /// behind it; the header alone has an empty body.
    /// </summary>
    public class ASF_SYSTEM_CONTROL : IAsfSystemControlBody
    {
        public ASF_SYSTEM_CONTROL(SYSTEM_CONTROL_SUBCODE subcode)
        {
            Subcode = subcode;
        }

        public SYSTEM_CONTROL_SUBCODE Subcode;

        public byte[] BodyBytes()
        {
            return new byte[0];
        }

        public byte[] ToBytes(IAsfSystemControlBody message)
        {
            byte[] body = message.BodyBytes();
            byte[] bytes = new byte[3 + body.Length];
            bytes[0] = (byte)ASF_MESSAGE_TYPES.ASFMSG_SYSTEM_CONTROL;
            // The length counts the subcode and the body.
            bytes[1] = checked((byte)(1 + body.Length));
            bytes[2] = (byte)Subcode;
            Buffer.BlockCopy(body, 0, bytes, 3, body.Length);
            return bytes;
        }
    }

    /// <summary>
    /// Announces the version of the stream.
    /// </summary>
    public class ASF_FYI_VERSION : IAsfSystemControlBody
    {
        public ASF_FYI_VERSION(byte version)
        {
            Version = version;
        }

        public ASF_SYSTEM_CONTROL sysctl = new ASF_SYSTEM_CONTROL(SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_FYI_VERSION);
        public byte Version;

        public byte[] BodyBytes()
        {
            return new byte[] { Version };
        }
    }

    /// <summary>
    /// Reports an error by its HRESULT.
    /// </summary>
    public class ASF_FYI_ERRORCODE : IAsfSystemControlBody
    {
        public ASF_FYI_ERRORCODE(int errorCode)
        {
            ErrorCode = errorCode;
        }

        public ASF_SYSTEM_CONTROL sysctl = new ASF_SYSTEM_CONTROL(SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_FYI_ERRORCODE);
        public int ErrorCode;

        public byte[] BodyBytes()
        {
            return BitConverter.GetBytes(ErrorCode);
        }
    }

    /// <summary>
    /// Tells the consumer which application sink is attached, by name (ASCII).
    /// </summary>
    public class ASF_FYI_APPSINKATTACHED : IAsfSystemControlBody
    {
        public ASF_FYI_APPSINKATTACHED(string appSink)
        {
            AppSink = appSink;
        }

        public ASF_SYSTEM_CONTROL sysctl = new ASF_SYSTEM_CONTROL(SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_FYI_APPSINKATTACHED);
        public string AppSink;

        public byte[] BodyBytes()
        {
            return Encoding.ASCII.GetBytes(AppSink);
        }
    }

    /// <summary>
    /// Length of the recorded session in milliseconds.
    /// </summary>
    public class ASF_FYI_SESSIONLENGTH : IAsfSystemControlBody
    {
        public ASF_FYI_SESSIONLENGTH(uint sessionLength)
        {
            SessionLength = sessionLength;
        }

        public ASF_SYSTEM_CONTROL sysctl = new ASF_SYSTEM_CONTROL(SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_FYI_SESSIONLENGTH);
        public uint SessionLength;

        public byte[] BodyBytes()
        {
            return BitConverter.GetBytes(SessionLength);
        }
    }

    /// <summary>
    /// The time of the stream, in milliseconds.
    /// </summary>
    public class ASF_TIME
    {
        public ASF_TIME(uint time)
        {
            Time = time;
        }

        public uint Time;

        public byte[] ToBytes()
        {
            byte[] bytes = new byte[5];
            bytes[0] = (byte)ASF_MESSAGE_TYPES.ASFMSG_TIME;
            Buffer.BlockCopy(BitConverter.GetBytes(Time), 0, bytes, 1, 4);
            return bytes;
        }
    }

    public static class AsfProtocolUtils
    {
        /// <summary>
        /// Joins the data messages at source[sourceOffset] into one data message at
        /// destination[destinationOffset]: its type is the joined payload length and the payloads
        /// follow in order. Reads no more than ASFMSG_LAST_DATA bytes of source, stops at the
        /// first message that is not data or does not fit, and with expand false takes the first
        /// message only. Returns the source bytes consumed, with the message length in
        /// contiguousLength, or 0 when the first message is not data or does not fit.
        /// </summary>
        public static int ParseDataBlockFromAsfStream(byte[] source, int sourceOffset, byte[] destination, int destinationOffset, int destinationSize, ref int contiguousLength, bool expand)
        {
            int consumed = 0;
            int payload = 0;

            while (consumed < (int)ASF_MESSAGE_TYPES.ASFMSG_LAST_DATA)
            {
                byte type = source[sourceOffset + consumed];
                if (type < (byte)ASF_MESSAGE_TYPES.ASFMSG_FIRST_DATA || type > (byte)ASF_MESSAGE_TYPES.ASFMSG_LAST_DATA)
                {
                    break;
                }

                // The whole message must lie in the window read, and the joined message must fit
                // the destination with its type byte.
                if (consumed + type + 1 > (int)ASF_MESSAGE_TYPES.ASFMSG_LAST_DATA || payload + type + 1 > destinationSize)
                {
                    break;
                }

                Buffer.BlockCopy(source, sourceOffset + consumed + 1, destination, destinationOffset + 1 + payload, type);
                payload += type;
                consumed += type + 1;

                if (!expand)
                {
                    break;
                }
            }

            if (payload == 0)
            {
                return 0;
            }

            destination[destinationOffset] = (byte)payload;
            contiguousLength = payload + 1;
            return consumed;
        }
    }
}
