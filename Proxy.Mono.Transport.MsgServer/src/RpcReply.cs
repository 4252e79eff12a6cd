using System;
using System.IO;
using System.Text;

namespace Proxy.Mono.Transport.MsgServer
{
    /// <summary>
    /// The data of an RPC's MSG_RESULT reply.
    ///
    /// Wire form: the result code (Int32); when values are returned, their count (UInt32) and
    /// then each value as its RPC_OUT_* code (one byte) and the value: RPC_OUT_I4 an Int32,
    /// RPC_OUT_PTR a string as a UInt32 byte count and its UTF-8 bytes. A reply of the result code
    /// alone (4 bytes, as RpcServer.Reply sends) returns nothing.
    /// </summary>
    public class RpcReply
    {
        private int result_;
        private MemoryStream values_ = new MemoryStream();
        private BinaryWriter writer_;
        private UInt32 count_;
        private object[] params_;

        public RpcReply(int result)
        {
            result_ = result;
            writer_ = new BinaryWriter(values_);
        }

        /// <summary>
        /// Reads a reply against the format of the request it answers: the returned values fill
        /// the output parameters' places in order, so Params lines up with the request's
        /// parameters (inputs stay null). Values beyond the output places are dropped.
        /// </summary>
        public RpcReply(Message message, byte[] format)
        {
            result_ = message.Result;
            params_ = new object[format.Length];
            if (message.Size < Const.SIZEOF_RPC_REPLY_HEADER)
            {
                return;
            }

            try
            {
                var reader = new BinaryReader(new MemoryStream(message.Data, false));
                reader.ReadInt32();
                UInt32 count = reader.ReadUInt32();
                int place = 0;
                for (UInt32 i = 0; i < count; i++)
                {
                    object value;
                    switch ((UInt32)reader.ReadByte())
                    {
                        case Const.RPC_OUT_I4:
                            value = reader.ReadInt32();
                            break;
                        case Const.RPC_OUT_PTR:
                            UInt32 size = reader.ReadUInt32();
                            byte[] bytes = reader.ReadBytes((int)size);
                            if (bytes.Length != size)
                            {
                                throw new EndOfStreamException();
                            }
                            value = Encoding.UTF8.GetString(bytes);
                            break;
                        default:
                            // Unknown code: the rest cannot be framed.
                            return;
                    }

                    while (place < format.Length && (format[place] & 0x40) == 0)
                    {
                        place++;
                    }
                    if (place == format.Length)
                    {
                        return;
                    }
                    params_[place++] = value;
                }
            }
            catch (EndOfStreamException)
            {
            }
        }

        public void AddReplyParam(string str)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(str ?? "");
            writer_.Write((byte)Const.RPC_OUT_PTR);
            writer_.Write((UInt32)bytes.Length);
            writer_.Write(bytes);
            count_++;
        }

        public void AddReplyParam(int n)
        {
            writer_.Write((byte)Const.RPC_OUT_I4);
            writer_.Write(n);
            count_++;
        }

        public byte[] GetBytes()
        {
            writer_.Flush();
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            writer.Write(result_);
            writer.Write(count_);
            writer.Write(values_.GetBuffer(), 0, (int)values_.Length);
            writer.Flush();
            return stream.ToArray();
        }

        public object[] Params { get { return params_; } }
    }
}
