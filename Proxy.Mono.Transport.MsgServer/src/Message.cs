using System;
using System.IO;
using Proxy.Mono.Utility.PrxCom;

namespace Proxy.Mono.Transport.MsgServer
{
    /// <summary>
    /// One message of the message server stream: an ID that pairs a reply with its request, a
    /// type and a data block.
    ///
    /// The type carries the target slot in its high 16 bits and the command in its low 16 bits
    /// (see MakeSlotCommand); bit 15 marks a reply (MSG_RESULT, MSG_DB_ROW, MSG_ERR_DISCONNECT).
    ///
    /// On the wire a version 1 header is 8 bytes: type (UInt32), ID (UInt16), data size (UInt16).
    /// A version 2 header is 16 bytes: MSG_VERSION, ID, type and data size, each a UInt32. The
    /// data follows the header. All numbers are little-endian.
    /// </summary>
    public class Message
    {
        public const UInt32 MSG_RESULT = Const.MSG_RESULT;
        public const UInt32 MSG_ERR_DISCONNECT = Const.MSG_ERR_DISCONNECT;

        public const UInt32 MSG_DB_QUERY = Const.MSG_DB_QUERY;
        public const UInt32 MSG_DB_DATASET = Const.MSG_DB_DATASET;
        public const UInt32 MSG_DB_FLAGS = Const.MSG_DB_FLAGS;
        public const UInt32 MSG_DB_SET = Const.MSG_DB_SET;
        public const UInt32 MSG_DB_GET = Const.MSG_DB_GET;
        public const UInt32 MSG_DB_DELETE = Const.MSG_DB_DELETE;
        public const UInt32 MSG_DB_SET_GET = Const.MSG_DB_SET_GET;
        public const UInt32 MSG_DB_NOTIFICATION = Const.MSG_DB_NOTIFICATION;
        public const UInt32 MSG_DB_DELETEEX = Const.MSG_DB_DELETEEX;
        public const UInt32 MSG_DB_QUERYEX = Const.MSG_DB_QUERYEX;
        public const UInt32 MSG_DB_ROW = Const.MSG_DB_ROW;

        private const UInt32 MSG_FLAG_RESULT = 0x00008000;

        private UInt32 id_;
        private UInt32 type_;
        private byte[] data_;
        private BinaryReader reader_;

        public Message()
        {
            data_ = new byte[0];
        }

        public Message(UInt32 id, UInt32 type, byte[] data)
        {
            id_ = id;
            SetMessage(type, data);
        }

        /// <summary>
        /// A result message: its data is the 4-byte result code.
        /// </summary>
        public Message(int result, UInt32 type)
        {
            SetMessage(type, BitConverter.GetBytes(result));
        }

        /// <summary>
        /// Reads one whole message; throws when the stream ends or breaks before it is complete.
        /// </summary>
        public Message(BinaryReader reader, bool useV2Headers)
        {
            UInt32 size;
            if (useV2Headers)
            {
                UInt32 version = reader.ReadUInt32();
                if (version != Const.MSG_VERSION)
                {
                    throw new InvalidDataException(String.Format("Message header version {0} is not {1}", version, Const.MSG_VERSION));
                }
                id_ = reader.ReadUInt32();
                type_ = reader.ReadUInt32();
                size = reader.ReadUInt32();
            }
            else
            {
                type_ = reader.ReadUInt32();
                id_ = reader.ReadUInt16();
                size = reader.ReadUInt16();
            }

            data_ = reader.ReadBytes((int)size);
            if (data_.Length != size)
            {
                throw new EndOfStreamException();
            }
        }

        /// <summary>
        /// The slot goes in the high 16 bits, the command's low 16 bits below it: slot 2 with
        /// command 0 gives 0x00020000, slot 1 with MSG_DB_SET (0x00010003) gives 0x00010003.
        /// </summary>
        public static UInt32 MakeSlotCommand(UInt32 slot, UInt32 command)
        {
            return (slot << 16) | (command & 0xFFFF);
        }

        public void SetMessage(UInt32 type, byte[] data)
        {
            type_ = type;
            data_ = data ?? new byte[0];
            reader_ = null;
        }

        /// <summary>
        /// Writes header and data in one block. A version 1 header holds sizes up to 0xFFFF only;
        /// a larger message is refused before anything is written.
        /// </summary>
        public void Write(BinaryWriter writer, bool useV2Headers)
        {
            var block = new MemoryStream();
            var w = new BinaryWriter(block);
            if (useV2Headers)
            {
                w.Write(Const.MSG_VERSION);
                w.Write(id_);
                w.Write(type_);
                w.Write((UInt32)data_.Length);
            }
            else
            {
                if (data_.Length > 0xFFFF)
                {
                    throw new InvalidOperationException(String.Format("Message of {0} bytes does not fit a version 1 header", data_.Length));
                }
                w.Write(type_);
                w.Write((UInt16)id_);
                w.Write((UInt16)data_.Length);
            }
            w.Write(data_);
            w.Flush();

            writer.Write(block.GetBuffer(), 0, (int)block.Length);
            writer.Flush();
        }

        public UInt32 ID { get { return id_; } set { id_ = value; } }
        public UInt32 Type { get { return type_; } }
        public UInt32 Size { get { return (UInt32)data_.Length; } }
        public byte[] Data { get { return data_; } }

        public UInt32 TargetSlot { get { return type_ >> 16; } }
        public bool IsResult { get { return (type_ & MSG_FLAG_RESULT) != 0; } }

        /// <summary>
        /// The result code in the first 4 bytes of the data; E_FAIL when the data is shorter.
        /// </summary>
        public int Result
        {
            get
            {
                if (data_.Length < 4)
                {
                    return HRESULT.E_FAIL;
                }
                return BitConverter.ToInt32(data_, 0);
            }
        }

        /// <summary>
        /// A reader over the data, kept between calls; seek its BaseStream to go back.
        /// </summary>
        public BinaryReader Reader
        {
            get
            {
                if (reader_ == null)
                {
                    reader_ = new BinaryReader(new MemoryStream(data_, false));
                }
                return reader_;
            }
        }
    }
}
