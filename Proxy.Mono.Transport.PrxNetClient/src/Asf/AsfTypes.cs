using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Proxy.Mono.Transport.PrxNetClient.Asf
{
    /// <summary>
    /// The medium (kind of stream) a MEDIUMSTART, MEDIUMSTOP or medium control message names, one
    /// byte on the wire. GRAPHICS is 1, as recordings store it.
    /// </summary>
    public enum MediumType : byte
    {
        None = 0,
        GRAPHICS = 1,
        IO = 2,
        Stream = 3,
        STREAM = Stream,
        FLUIT = 4,
        Tcp = 5,
        ClipboardMaster = 6,
        mCLIP = ClipboardMaster,
        ClipboardHost = 7,
        mCLIPSRV = ClipboardHost,
        StreamDcr = 8,
        StreamRcd = 9,
        StreamDrp = 10,
        StreamPrd = 11,
        StreamPc = 12,
        StreamCp = 13,
        StreamHttpPush = 14,
        StreamHttpPull = 15,
        StreamAsp = 16,
        StreamPsp = 17,
        WorkstationHostOutbound = 18,
        WorkstationHostControl = 19
    }

    /// <summary>
    /// What the item named in a connect request is.
    /// </summary>
    public enum ItemNameType : byte
    {
        Name = 0,
        UNC = 1,
        SCREEN = 2,
        RECORDING = 3,
        RECORDING_FILE = 4,
        cANT = 5
    }

    /// <summary>
    /// Compression of a medium's data, announced by SUBCODE_MED_SET_COMPRESSION.
    /// </summary>
    public enum CompressionType : byte
    {
        ASF_COMPR_NONE = 0,
        ASF_COMPR_ZLIB = 1
    }

    /// <summary>
    /// Product of a trial licence, reported by SUBCODE_SYS_FYI_TRIALINFO.
    /// </summary>
    public enum ProductTypeEnum : byte
    {
        Unknown = 0,
        Host = 1,
        Master = 2,
        Gateway = 3
    }

    /// <summary>
    /// SUBCODE_MED_SET_COMPRESSION: medium, algorithm, options (little-endian uint).
    /// </summary>
    public class ASF_PAYLOAD_SET_COMPRESSION
    {
        public MediumType idMedium;
        public CompressionType idAlgorithm;
        public uint dwOptions;

        public ASF_PAYLOAD_SET_COMPRESSION(MediumType medium, CompressionType algorithm, uint options)
        {
            idMedium = medium;
            idAlgorithm = algorithm;
            dwOptions = options;
        }

        internal static ASF_PAYLOAD_SET_COMPRESSION Parse(byte[] message)
        {
            AsfWire.Require(message, 9);
            return new ASF_PAYLOAD_SET_COMPRESSION((MediumType)message[3], (CompressionType)message[4], BitConverter.ToUInt32(message, 5));
        }
    }

    /// <summary>
    /// SUBCODE_MED_FYI_ACTUAL_PROTOCOL: the protocol the sender of a medium really speaks.
    /// </summary>
    public class ASF_MED_FYI_ACTUAL_PROTOCOL
    {
        public MediumType idMedium;
        public ushort protocolNumber;

        public ASF_MED_FYI_ACTUAL_PROTOCOL(MediumType medium, ushort protocol)
        {
            idMedium = medium;
            protocolNumber = protocol;
        }

        internal static ASF_MED_FYI_ACTUAL_PROTOCOL Parse(byte[] message)
        {
            AsfWire.Require(message, 6);
            return new ASF_MED_FYI_ACTUAL_PROTOCOL((MediumType)message[3], BitConverter.ToUInt16(message, 4));
        }
    }

    /// <summary>
    /// One application option: its id (NetSessionMgrDef.ApplicationOption) and its data.
    /// </summary>
    public class APPOPTION
    {
        public APPOPTION()
        {
            AppOptionData = new byte[0];
        }

        public APPOPTION(ushort appOptionId, byte[] appOptionData)
        {
            AppOptionId = appOptionId;
            AppOptionData = appOptionData ?? new byte[0];
        }

        public ushort AppOptionId { get; set; }

        public byte[] AppOptionData { get; set; }
    }

    /// <summary>
    /// SUBCODE_SYS_FYI_APPOPTIONS (and SUBCODE_SYS_REQ_APPOPTIONS): a list of options, each as
    /// id (ushort), data length (byte), data.
    /// </summary>
    public class ASF_FYI_APPOPTIONS : IAsfSystemControlBody
    {
        readonly List<APPOPTION> options = new List<APPOPTION>();

        public ASF_FYI_APPOPTIONS()
        {
        }

        public ASF_FYI_APPOPTIONS(IEnumerable<APPOPTION> options)
        {
            this.options.AddRange(options);
        }

        public void Add(APPOPTION option)
        {
            options.Add(option);
        }

        public IEnumerable<APPOPTION> GetAppOptions()
        {
            return options.AsReadOnly();
        }

        public byte[] BodyBytes()
        {
            var body = new MemoryStream();
            foreach (APPOPTION option in options)
            {
                byte[] data = option.AppOptionData ?? new byte[0];
                body.Write(BitConverter.GetBytes(option.AppOptionId), 0, 2);
                body.WriteByte(checked((byte)data.Length));
                body.Write(data, 0, data.Length);
            }
            return body.ToArray();
        }

        internal static ASF_FYI_APPOPTIONS Parse(byte[] message)
        {
            var result = new ASF_FYI_APPOPTIONS();
            int index = 3;
            while (index < message.Length)
            {
                AsfWire.Require(message, index + 3);
                ushort id = BitConverter.ToUInt16(message, index);
                int length = message[index + 2];
                AsfWire.Require(message, index + 3 + length);
                byte[] data = new byte[length];
                Buffer.BlockCopy(message, index + 3, data, 0, length);
                result.Add(new APPOPTION(id, data));
                index += 3 + length;
            }
            return result;
        }
    }

    /// <summary>
    /// Builds and sizes ASF messages (the layout is described in AsfMessages.cs).
    /// </summary>
    public static class AsfWire
    {
        /// <summary>
        /// The most payload bytes one data message carries.
        /// </summary>
        public const int MaxDataPayload = (int)ASF_MESSAGE_TYPES.ASFMSG_LAST_DATA;

        /// <summary>
        /// The most bytes after the length byte of a variable-size message.
        /// </summary>
        public const int MaxVariableBody = 255;

        /// <summary>
        /// Size of the message that starts with type (and, for a variable-size message, has
        /// lengthByte as its second byte); 0 if it can't be told from the type alone.
        /// </summary>
        public static int FixedSize(byte type)
        {
            if (type >= (byte)ASF_MESSAGE_TYPES.ASFMSG_FIRST_DATA && type <= (byte)ASF_MESSAGE_TYPES.ASFMSG_LAST_DATA)
            {
                return type + 1;
            }
            switch (type)
            {
                case (byte)ASF_MESSAGE_TYPES.ASFMSG_MEDIUMSTART:
                case (byte)ASF_MESSAGE_TYPES.ASFMSG_MEDIUMSTOP:
                case (byte)ASF_MESSAGE_TYPES.ASFMSG_MEDIUMABORT:
                case (byte)ASF_MESSAGE_TYPES.ASFMSG_TICK:
                    return 2;
                case (byte)ASF_MESSAGE_TYPES.ASFMSG_TIME:
                    return 5;
                default:
                    return 0;
            }
        }

        public static bool IsData(byte type)
        {
            return type >= (byte)ASF_MESSAGE_TYPES.ASFMSG_FIRST_DATA && type <= (byte)ASF_MESSAGE_TYPES.ASFMSG_LAST_DATA;
        }

        internal static void Require(byte[] message, int length)
        {
            if (message.Length < length)
            {
                throw new AsfProtocolError();
            }
        }

        /// <summary>
        /// A variable-size message: type, length, subcode, body.
        /// </summary>
        public static byte[] Variable(ASF_MESSAGE_TYPES type, byte subcode, byte[] body)
        {
            if (body.Length + 1 > MaxVariableBody)
            {
                throw new ArgumentException("ASF message body too long.");
            }
            byte[] bytes = new byte[3 + body.Length];
            bytes[0] = (byte)type;
            bytes[1] = (byte)(1 + body.Length);
            bytes[2] = subcode;
            Buffer.BlockCopy(body, 0, bytes, 3, body.Length);
            return bytes;
        }

        public static byte[] SystemControl(SYSTEM_CONTROL_SUBCODE subcode, byte[] body)
        {
            return Variable(ASF_MESSAGE_TYPES.ASFMSG_SYSTEM_CONTROL, (byte)subcode, body);
        }

        public static byte[] MediumControl(MEDIUM_CONTROL_SUBCODE subcode, MediumType medium, params byte[][] parts)
        {
            var body = new MemoryStream();
            body.WriteByte((byte)medium);
            foreach (byte[] part in parts)
            {
                body.Write(part, 0, part.Length);
            }
            return Variable(ASF_MESSAGE_TYPES.ASFMSG_MEDIUM_CONTROL, (byte)subcode, body.ToArray());
        }

        public static byte[] Medium(ASF_MESSAGE_TYPES type, MediumType medium)
        {
            return new byte[] { (byte)type, (byte)medium };
        }

        /// <summary>
        /// Data messages carrying count bytes of buffer, MaxDataPayload bytes at most each.
        /// </summary>
        public static byte[] Data(byte[] buffer, int offset, int count)
        {
            int messages = (count + MaxDataPayload - 1) / MaxDataPayload;
            byte[] bytes = new byte[count + messages];
            int to = 0;
            while (count > 0)
            {
                int chunk = Math.Min(count, MaxDataPayload);
                bytes[to] = (byte)chunk;
                Buffer.BlockCopy(buffer, offset, bytes, to + 1, chunk);
                to += chunk + 1;
                offset += chunk;
                count -= chunk;
            }
            return bytes;
        }

        /// <summary>
        /// UTF-8 text cut to at most maxBytes bytes (on a character boundary).
        /// </summary>
        public static byte[] Text(string text, int maxBytes)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text ?? "");
            if (bytes.Length <= maxBytes)
            {
                return bytes;
            }
            int length = maxBytes;
            while (length > 0 && (bytes[length] & 0xC0) == 0x80)
            {
                length--;
            }
            byte[] cut = new byte[length];
            Buffer.BlockCopy(bytes, 0, cut, 0, length);
            return cut;
        }

        public static string ReadText(byte[] message, int offset, int end = -1)
        {
            if (end < 0)
            {
                end = message.Length;
            }
            return end > offset ? Encoding.UTF8.GetString(message, offset, end - offset) : "";
        }

        public static byte[] Concat(params byte[][] parts)
        {
            var all = new MemoryStream();
            foreach (byte[] part in parts)
            {
                all.Write(part, 0, part.Length);
            }
            return all.ToArray();
        }
    }
}

namespace Proxy.Mono.Transport.PrxNetClient.Asf.Geometry
{
    /// <summary>
    /// A point of the host's screen, as the ASF widget-positioning messages carry it.
    /// </summary>
    public struct AsfPoint
    {
        public AsfPoint(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X;
        public int Y;
    }
}

namespace Proxy.Mono.Transport.PrxNetClient.Asf.Graphics
{
    /// <summary>
    /// The graphics protocols a viewer can ask for in its SUBCODE_MED_REQ_START of the GRAPHICS
    /// medium.
    /// </summary>
    public static class GraphicsProtocols
    {
        /// <summary>
        /// The current screen protocol (the one 042's viewer asks for).
        /// </summary>
        public const ushort Current = 130;
    }
}
