using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Proxy.Mono.Utility.PrxCom;

namespace Proxy.Mono.Transport.MsgServer
{
    /// <summary>
    /// The data of an RPC invoke message (slot MSG_SLOT_RPC, command MSG_RPC_CMD_INVOKE).
    ///
    /// Wire form: a 16-byte header (RPC_VERSION, RPC_MIN_VERSION, function, parameter count, each
    /// a UInt32), one format byte per parameter (the RPC_IN_* / RPC_OUT_* codes), then the value
    /// of each input parameter in order: RPC_IN_I4 an Int32, RPC_IN_I8 an Int64, RPC_IN_PTR a
    /// string and RPC_IN_ARRAY_UI1 a record, both as a UInt32 byte count and the bytes (UTF-8 for
    /// a string). Output parameters carry no value in the request.
    /// </summary>
    public class RpcCommand
    {
        private UInt32 function_;
        private List<byte> format_ = new List<byte>();
        private List<object> params_ = new List<object>();
        private MemoryStream values_ = new MemoryStream();
        private BinaryWriter writer_;

        public RpcCommand(UInt32 function)
        {
            function_ = function;
            writer_ = new BinaryWriter(values_);
        }

        /// <summary>
        /// Reads an invoke message. A message that is cut short or needs a newer RPC version reads
        /// as function 0 with no parameters, which no server implements.
        /// </summary>
        public RpcCommand(Message message)
        {
            writer_ = new BinaryWriter(values_);
            try
            {
                var reader = new BinaryReader(new MemoryStream(message.Data, false));
                reader.ReadUInt32(); // sender's RPC_VERSION
                UInt32 minVersion = reader.ReadUInt32();
                UInt32 function = reader.ReadUInt32();
                UInt32 count = reader.ReadUInt32();
                if (minVersion > Const.RPC_VERSION)
                {
                    return;
                }

                byte[] format = reader.ReadBytes((int)count);
                if (format.Length != count)
                {
                    throw new EndOfStreamException();
                }

                var values = new List<object>();
                foreach (byte fmt in format)
                {
                    switch ((UInt32)fmt)
                    {
                        case Const.RPC_IN_I4: values.Add(reader.ReadInt32()); break;
                        case Const.RPC_IN_I8: values.Add(reader.ReadInt64()); break;
                        case Const.RPC_IN_PTR: values.Add(Encoding.UTF8.GetString(ReadBlock(reader))); break;
                        case Const.RPC_IN_ARRAY_UI1: values.Add(new Record(ReadBlock(reader))); break;
                        default: values.Add(null); break;
                    }
                }

                function_ = function;
                format_.AddRange(format);
                params_ = values;
            }
            catch (EndOfStreamException)
            {
            }
        }

        public void AddParam(string str)
        {
            WriteBlock(Encoding.UTF8.GetBytes(str ?? ""));
            Add(Const.RPC_IN_PTR, str);
        }

        public void AddParam(int n)
        {
            writer_.Write(n);
            Add(Const.RPC_IN_I4, n);
        }

        public void AddParam(long n)
        {
            writer_.Write(n);
            Add(Const.RPC_IN_I8, n);
        }

        public void AddParam(Record rec)
        {
            WriteBlock(rec.Data);
            Add(Const.RPC_IN_ARRAY_UI1, rec);
        }

        /// <summary>
        /// Reserves a place for a value the server returns; fmtchar is an RPC_OUT_* code.
        /// </summary>
        public void AddOutParam(byte fmtchar)
        {
            Add(fmtchar, null);
        }

        public byte[] GetBytes()
        {
            writer_.Flush();
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            writer.Write(Const.RPC_VERSION);
            writer.Write(Const.RPC_MIN_VERSION);
            writer.Write(function_);
            writer.Write((UInt32)format_.Count);
            writer.Write(format_.ToArray());
            writer.Write(values_.GetBuffer(), 0, (int)values_.Length);
            writer.Flush();
            return stream.ToArray();
        }

        public UInt32 Function { get { return function_; } }

        /// <summary>
        /// The format code of each parameter, in order.
        /// </summary>
        public byte[] Format { get { return format_.ToArray(); } }

        /// <summary>
        /// One entry per parameter: an input's value (int, long, string or Record), null for an
        /// output.
        /// </summary>
        public object[] Params { get { return params_.ToArray(); } }

        private void Add(UInt32 fmt, object value)
        {
            format_.Add((byte)fmt);
            params_.Add(value);
        }

        private void WriteBlock(byte[] data)
        {
            writer_.Write((UInt32)data.Length);
            writer_.Write(data);
        }

        private static byte[] ReadBlock(BinaryReader reader)
        {
            UInt32 size = reader.ReadUInt32();
            byte[] data = reader.ReadBytes((int)size);
            if (data.Length != size)
            {
                throw new EndOfStreamException();
            }
            return data;
        }
    }
}
