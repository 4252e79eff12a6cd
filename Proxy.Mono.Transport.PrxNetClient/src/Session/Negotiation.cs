/*
 * Encodes, decodes and frames the handshake messages exchanged before any ASF traffic, and runs
 * each blocking handshake step under a timeout. Each message class writes and reads its own fields
 * in a fixed order behind a version byte. SendFrame wraps that payload in the magic, kind and
 * length header; ReceiveFrame checks the header and hands the payload to Parse. Each Send on one
 * side must meet the matching Receive on the other, and Step runs such a call so that a timeout or
 * cancellation closes the transport. RefusalException and HResultOf convert between HRESULT codes
 * and exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Proxy.Mono.Transport.PrxNetClient.Asf;
using Proxy.Mono.Transport.Security;
using Proxy.Mono.Utility.PrxCom;

namespace Proxy.Mono.Transport.PrxNetClient
{
    /// <summary>
    /// The session negotiation, run on a fresh transport before any ASF message. Each message is a
    /// frame: the magic "PRXN", a kind byte, a little-endian int32 length, and the fields
    /// (BinaryWriter encoding: length-prefixed UTF-8 strings, little-endian numbers).
    ///
    /// Direct connection: the connecting side sends a ConnectRequest, the accepting side answers
    /// with a ConnectReply (HRESULT; on success its details). Reverse connection: the side that
    /// opens the transport (the host) first sends a ReverseHello naming its application and
    /// reference; then the side that accepted the transport (the viewer) sends the ConnectRequest
    /// and the host answers, as in a direct connection.
    ///
    /// Encryption: a request carrying a key exchange (CryptoV6 public value) asks for it; the
    /// reply then carries the other side's public value, and from the next byte on both
    /// directions go through CryptoV6's record layer. The side that sent the request is the
    /// initiator of the key agreement.
    /// </summary>
    internal static class Negotiation
    {
        /// <summary>
        /// Written first in every payload and checked first when reading; any other value fails
        /// with E_NETSESSION_INCOMPATIBLE_VERSION before another field is read.
        /// </summary>
        public const byte Version = 1;
        const byte KindRequest = 1;
        const byte KindReply = 2;
        const byte KindReverseHello = 3;
        /// <summary>
        /// 1 MiB cap on a frame payload and on every length-prefixed byte field, so a corrupt
        /// length cannot make the reader allocate without bound.
        /// </summary>
        const int MaxFrame = 1 << 20;
        static readonly byte[] Magic = Encoding.ASCII.GetBytes("PRXN");

        /// <summary>
        /// Applies to each step separately, not to the whole negotiation.
        /// </summary>
        public static readonly TimeSpan Timeout = TimeSpan.FromSeconds(30);

        /// <summary>
        /// Write and Read must keep exactly the same field order; a field added to one must be
        /// added at the same position in the other.
        /// </summary>
        internal class ConnectRequest
        {
            public string Application = "";
            public string Station = "";
            public string Reference = "";
            public ItemNameType ItemType;
            public string Item = "";
            public string Username = "";
            public string Password = "";
            public MediumType Readable;
            public MediumType Writable;
            public int ProtocolVersion;
            public string DisplayName = "";
            public string UserName = "";
            public string WorkstationID = "";
            public Guid ProcessID;
            public string ProgramName = "";
            public string EnduserClientAddr = "";
            public ushort[] InteroperabilityIds = new ushort[0];
            public byte[] KeyExchange = new byte[0];

            public void Write(BinaryWriter w)
            {
                // Null strings are written as empty, so the reading side always gets non-null
                // strings.
                w.Write(Version);
                w.Write(Application ?? "");
                w.Write(Station ?? "");
                w.Write(Reference ?? "");
                w.Write((byte)ItemType);
                w.Write(Item ?? "");
                w.Write(Username ?? "");
                w.Write(Password ?? "");
                w.Write((byte)Readable);
                w.Write((byte)Writable);
                w.Write(ProtocolVersion);
                w.Write(DisplayName ?? "");
                w.Write(UserName ?? "");
                w.Write(WorkstationID ?? "");
                // The Guid travels as its 16 ToByteArray bytes, and Read rebuilds it with new
                // Guid(byte[]).
                w.Write(ProcessID.ToByteArray());
                w.Write(ProgramName ?? "");
                w.Write(EnduserClientAddr ?? "");
                ushort[] ids = InteroperabilityIds ?? new ushort[0];
                // The count is a ushort, which Read reads back with ReadUInt16.
                w.Write((ushort)ids.Length);
                foreach (ushort id in ids)
                {
                    w.Write(id);
                }
                WriteBytes(w, KeyExchange);
            }

            public static ConnectRequest Read(BinaryReader r)
            {
                if (r.ReadByte() != Version)
                {
                    throw new PrxNetClientExceptionHRESULT(HRESULT.E_NETSESSION_INCOMPATIBLE_VERSION);
                }
                var q = new ConnectRequest();
                q.Application = r.ReadString();
                q.Station = r.ReadString();
                q.Reference = r.ReadString();
                q.ItemType = (ItemNameType)r.ReadByte();
                q.Item = r.ReadString();
                q.Username = r.ReadString();
                q.Password = r.ReadString();
                q.Readable = (MediumType)r.ReadByte();
                q.Writable = (MediumType)r.ReadByte();
                q.ProtocolVersion = r.ReadInt32();
                q.DisplayName = r.ReadString();
                q.UserName = r.ReadString();
                q.WorkstationID = r.ReadString();
                q.ProcessID = new Guid(r.ReadBytes(16));
                q.ProgramName = r.ReadString();
                q.EnduserClientAddr = r.ReadString();
                // The count is at most 65535, so even a corrupt count allocates only a small
                // array. Reading past the payload throws EndOfStreamException, which Parse turns
                // into AsfProtocolError.
                int n = r.ReadUInt16();
                q.InteroperabilityIds = new ushort[n];
                for (int i = 0; i < n; i++)
                {
                    q.InteroperabilityIds[i] = r.ReadUInt16();
                }
                q.KeyExchange = ReadBytes(r);
                return q;
            }
        }

        internal class ConnectReply
        {
            public int HResult;
            public string Application = "";
            public int ActualProtocol;
            public string DisplayName = "";
            public string UserName = "";
            public string WorkstationID = "";
            public Guid ProcessID;
            public string SupportedAuthMethods = "";
            public byte[] KeyExchange = new byte[0];

            public void Write(BinaryWriter w)
            {
                w.Write(Version);
                // HResult follows the version directly; RefusalException maps a refusal code to
                // the exception to throw.
                w.Write(HResult);
                w.Write(Application ?? "");
                w.Write(ActualProtocol);
                w.Write(DisplayName ?? "");
                w.Write(UserName ?? "");
                w.Write(WorkstationID ?? "");
                w.Write(ProcessID.ToByteArray());
                w.Write(SupportedAuthMethods ?? "");
                WriteBytes(w, KeyExchange);
            }

            public static ConnectReply Read(BinaryReader r)
            {
                if (r.ReadByte() != Version)
                {
                    throw new PrxNetClientExceptionHRESULT(HRESULT.E_NETSESSION_INCOMPATIBLE_VERSION);
                }
                var p = new ConnectReply();
                p.HResult = r.ReadInt32();
                p.Application = r.ReadString();
                p.ActualProtocol = r.ReadInt32();
                p.DisplayName = r.ReadString();
                p.UserName = r.ReadString();
                p.WorkstationID = r.ReadString();
                p.ProcessID = new Guid(r.ReadBytes(16));
                p.SupportedAuthMethods = r.ReadString();
                p.KeyExchange = ReadBytes(r);
                return p;
            }
        }

        internal class ReverseHello
        {
            public string Application = "";
            public string Reference = "";
            public string Item = "";
            public string DisplayName = "";

            public void Write(BinaryWriter w)
            {
                w.Write(Version);
                w.Write(Application ?? "");
                w.Write(Reference ?? "");
                w.Write(Item ?? "");
                w.Write(DisplayName ?? "");
            }

            public static ReverseHello Read(BinaryReader r)
            {
                if (r.ReadByte() != Version)
                {
                    throw new PrxNetClientExceptionHRESULT(HRESULT.E_NETSESSION_INCOMPATIBLE_VERSION);
                }
                var h = new ReverseHello();
                h.Application = r.ReadString();
                h.Reference = r.ReadString();
                h.Item = r.ReadString();
                h.DisplayName = r.ReadString();
                return h;
            }
        }

        /// <summary>
        /// A byte field is an int32 length followed by the bytes. Null is written as length 0, so
        /// the reader gets an empty array, never null.
        /// </summary>
        static void WriteBytes(BinaryWriter w, byte[] bytes)
        {
            bytes = bytes ?? new byte[0];
            w.Write(bytes.Length);
            w.Write(bytes);
        }

        static byte[] ReadBytes(BinaryReader r)
        {
            int n = r.ReadInt32();
            // A negative length or one over the cap is a protocol error. A length larger than what
            // remains makes BinaryReader.ReadBytes return only the remaining bytes.
            if (n < 0 || n > MaxFrame)
            {
                throw new AsfProtocolError();
            }
            return r.ReadBytes(n);
        }

        public static void SendRequest(Stream stream, ConnectRequest request)
        {
            SendFrame(stream, KindRequest, request.Write);
        }

        public static void SendReply(Stream stream, ConnectReply reply)
        {
            SendFrame(stream, KindReply, reply.Write);
        }

        public static void SendReverseHello(Stream stream, ReverseHello hello)
        {
            SendFrame(stream, KindReverseHello, hello.Write);
        }

        public static ConnectRequest ReceiveRequest(Stream stream)
        {
            // ReceiveFrame requires the expected kind, so a reply arriving where a request is
            // expected fails as a protocol error instead of being parsed with the wrong field
            // layout.
            return Parse(ReceiveFrame(stream, KindRequest), ConnectRequest.Read);
        }

        public static ConnectReply ReceiveReply(Stream stream)
        {
            return Parse(ReceiveFrame(stream, KindReply), ConnectReply.Read);
        }

        public static ReverseHello ReceiveReverseHello(Stream stream)
        {
            return Parse(ReceiveFrame(stream, KindReverseHello), ReverseHello.Read);
        }

        static T Parse<T>(byte[] payload, Func<BinaryReader, T> read)
        {
            try
            {
                // UTF-8 matches the writer's encoding, which the length-prefixed strings depend
                // on.
                using (var r = new BinaryReader(new MemoryStream(payload), Encoding.UTF8))
                {
                    return read(r);
                }
            }
            catch (EndOfStreamException)
            {
                // A payload shorter than its fields is reported as a protocol violation, not as
                // the peer disconnecting.
                throw new AsfProtocolError();
            }
        }

        static void SendFrame(Stream stream, byte kind, Action<BinaryWriter> write)
        {
            // The payload is serialized first so that its length is known for the header.
            var payload = new MemoryStream();
            // leaveOpen keeps payload usable after the writer is disposed; disposing flushes the
            // writer into it.
            using (var w = new BinaryWriter(payload, Encoding.UTF8, true))
            {
                write(w);
            }
            // Layout is 4 magic bytes, 1 kind byte, 4 length bytes, then the payload, so a
            // 100-byte payload gives a 109-byte frame.
            byte[] frame = new byte[Magic.Length + 5 + payload.Length];
            Buffer.BlockCopy(Magic, 0, frame, 0, Magic.Length);
            frame[Magic.Length] = kind;
            Buffer.BlockCopy(BitConverter.GetBytes((int)payload.Length), 0, frame, Magic.Length + 1, 4);
            // GetBuffer can be longer than the data written, so only payload.Length bytes are
            // copied.
            Buffer.BlockCopy(payload.GetBuffer(), 0, frame, Magic.Length + 5, (int)payload.Length);
            // The whole frame goes out in one write, and Flush keeps the peer from waiting on
            // buffered bytes.
            stream.Write(frame, 0, frame.Length);
            stream.Flush();
        }

        static byte[] ReceiveFrame(Stream stream, byte kind)
        {
            // The whole header is read before it is checked: a short stream fails as a peer
            // disconnect, and a wrong magic or kind fails as a protocol error.
            byte[] header = ReadExactly(stream, Magic.Length + 5);
            for (int i = 0; i < Magic.Length; i++)
            {
                if (header[i] != Magic[i])
                {
                    throw new AsfProtocolError();
                }
            }
            if (header[Magic.Length] != kind)
            {
                throw new AsfProtocolError();
            }
            // The length is checked before the payload buffer is allocated.
            int length = BitConverter.ToInt32(header, Magic.Length + 1);
            if (length < 0 || length > MaxFrame)
            {
                throw new AsfProtocolError();
            }
            return ReadExactly(stream, length);
        }

        static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] bytes = new byte[count];
            int total = 0;
            while (total < count)
            {
                // Read can return fewer bytes than asked for, so the loop continues until count
                // bytes have arrived.
                int n = stream.Read(bytes, total, count - total);
                if (n <= 0)
                {
                    // 0 means the peer closed the stream in the middle of a frame.
                    throw new PrxNetClientExceptionHRESULT(HRESULT.E_NETSESSION_PEER_DISCONNECT);
                }
                total += n;
            }
            return bytes;
        }

        /// <summary>
        /// Runs a blocking step of the negotiation with the timeout; on timeout or cancellation
        /// the transport is closed, which ends the step.
        /// </summary>
        public static async Task<T> Step<T>(ITransport transport, Func<T> step, CancellationToken cancellationToken)
        {
            // The step runs on a pool thread because it blocks on stream reads and writes; the
            // awaiting side can give up on it without waiting for it to finish.
            Task<T> task = Task.Run(step);
            try
            {
                await task.TimeoutAfter(Timeout).Attach(cancellationToken).ConfigureAwait(false);
            }
            catch (TimeoutException)
            {
                // The abandoned step may still be blocked in a read; closing the transport makes
                // that read fail so the step ends.
                SessionConnector.CloseQuietly(transport);
                throw new PrxNetClientExceptionHRESULT(HRESULT.E_NETSESSION_TRANSPORT_TIMEOUT);
            }
            catch (OperationCanceledException)
            {
                SessionConnector.CloseQuietly(transport);
                // Cancellation propagates unchanged once the transport is closed.
                throw;
            }
            // The await has completed, so Result does not block here.
            return task.Result;
        }

        /// <summary>
        /// The exception a refusal HRESULT stands for.
        /// </summary>
        public static Exception RefusalException(int hResult)
        {
            // Only access denied gets its own exception type; every other code is wrapped as it
            // is.
            if (hResult == HRESULT.E_NETSESSION_ACCESS_DENIED)
            {
                return new CredentialsDeniedException();
            }
            return new PrxNetClientExceptionHRESULT(hResult);
        }

        /// <summary>
        /// The HRESULT to report for a failure.
        /// </summary>
        public static int HResultOf(Exception e)
        {
            // Only one level of AggregateException is unwrapped, taking its first inner exception.
            if (e is AggregateException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            // Checked first because a PrxNetClientException already carries the HRESULT to report.
            if (e is PrxNetClientException)
            {
                return e.HResult;
            }
            if (e is TimeoutException)
            {
                return HRESULT.E_NETSESSION_TRANSPORT_TIMEOUT;
            }
            // Stream failures and use of a disposed stream both count as the peer disconnecting.
            if (e is IOException || e is ObjectDisposedException)
            {
                return HRESULT.E_NETSESSION_PEER_DISCONNECT;
            }
            if (e is System.Security.Cryptography.CryptographicException)
            {
                return HRESULT.E_NETSESSION_WIRE_PROTOCOL_VIOLATION;
            }
            // Anything else reports its own HResult, or E_FAIL when that is 0.
            return e.HResult != 0 ? e.HResult : HRESULT.E_FAIL;
        }
    }
}
