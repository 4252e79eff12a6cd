/*
 * Implements a WebSocket endpoint as a Stream over ConnectionStream that carries binary frames.
 * ClientHandshakeAsync must succeed first: it sends the HTTP upgrade request and checks the
 * server's accept key, and reads, writes and flushes throw until HandshakeSuccessful is set.
 * Writes collect in SendTransportBuffer, and each flush sends its contents as one frame whose
 * header is built in space reserved ahead of the data. Reads parse a header in ReadFrameHeader and
 * then hand out payload bytes while BytesLeftInFrame counts down, with control frames consumed
 * during header parsing. TransportError, CloseReceived and CloseSent block later operations once
 * set, and each sync/async public pair shares one internal method chosen by an async flag.
 */
using Proxy.Mono.Transport.PrxNetClient;
using Proxy.Mono.Utility.SymeVio;
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;


namespace Proxy.Mono.Transport.Websockets
{
    public class WebsocketConnection : Stream
    {

        /// <summary>
        /// Chooses the request path through ServerRelativePath.
        /// </summary>
        public enum WebsocketServerType
        {
            HOST = 0,
            GWS
        };

        /// <summary>
        /// Sent as the Sec-WebSocket-Version header value in the upgrade request.
        /// </summary>
        private const string WEBSOCKET_VERSION = "13";
        /// <summary>
        /// Appended to the client key before SHA-1 hashing to compute the Sec-WebSocket-Accept
        /// value, as the WebSocket standard specifies.
        /// </summary>
        private const string WEBSOCKET_SEC_GUID = "258EAFA5-E914-47DA-95CA-C5AB0DC85B11";
        private const string WEBSOCKET_URI_GWS = "/ws/gws/";
        private const string WEBSOCKET_URI_HOST = "/ws/host/";
        private const int WEBSOCKET_MASK_SIZE = 4;
        /// <summary>
        /// Largest possible header: 2 fixed bytes, an 8-byte extended length and a 4-byte mask add
        /// up to 14.
        /// </summary>
        private const int WEBSOCKET_MAX_HEADER_LENGTH = 14;
        /// <summary>
        /// Capacity passed to TransportBuffer, and also the chunk size used when discarding
        /// control-frame payloads.
        /// </summary>
        private const int TRANSPORT_BUFFER_SIZE = 16384;

        private const ulong LOG_WEBSOCKETS = 67108864ul;
        private const ulong LOG_WEBSOCKETS_FRAMES = 134217728ul;

        /// <summary>
        /// Shared by all instances and used for both the handshake key and the per-frame write
        /// masks.
        /// </summary>
        private static readonly System.Security.Cryptography.RandomNumberGenerator SecureRandom =
            System.Security.Cryptography.RandomNumberGenerator.Create();


        private string ServerAbsoluteURL
        {
            get
            {
                return (SecureConnection ? "https://" : "http://") + ServerHost + ServerRelativePath;
            }
        }

        /// <summary>
        /// Values outside the enum fall back to "/ws/unknown/" rather than throwing.
        /// </summary>
        private string ServerRelativePath
        {
            get
            {
                switch (ServerType)
                {
                    case WebsocketServerType.HOST:
                        return WebsocketConnection.WEBSOCKET_URI_HOST;

                    case WebsocketServerType.GWS:
                        return WebsocketConnection.WEBSOCKET_URI_GWS;

                    default:
                        return "/ws/unknown/";
                }
            }
        }

    
        public string ServerHost { get; private set; }
        public WebsocketServerType ServerType { get; private set; }
        public bool SecureConnection { get; private set; }
        public Stream ConnectionStream { get; private set; }
        public bool UsingWebProxy { get; private set; }
        public bool Tunneling { get; private set; }
        /// <summary>
        /// Selects the masking direction. When false, outgoing frames are masked and incoming data
        /// frames must be unmasked. When true, the reverse applies.
        /// </summary>
        public bool ServerWebsocket { get; private set; }
        public bool HandshakeSuccessful { get; private set; }
        /// <summary>
        /// Once set, ReadFromStream returns 0 at once without touching the stream again.
        /// </summary>
        public bool ReadEndOfStream { get; private set; }

        /// <summary>
        /// Set when the underlying stream throws an IOException or ObjectDisposedException, or when
        /// the handshake response cannot be read. After that, the handshake, reads, writes and
        /// flushes all throw WSTransportException.
        /// </summary>
        public bool TransportError { get; private set; }
        /// <summary>
        /// Makes later Close calls return at once, and makes a failing read report
        /// WSConnectionClosedException instead of the original error.
        /// </summary>
        public bool IsClosing { get; private set; }
        public bool CloseReceived { get; private set; }
        public bool CloseSent { get; private set; }
        /// <summary>
        /// Released once when a close frame arrives.
        /// </summary>
        private SemaphoreSlim CloseReceivedEventAsync { get; set; }       
        /// <summary>
        /// When true, every write ends with a flush, so each write call goes out as at least one
        /// frame.
        /// </summary>
        public bool FlushAfterEveryWrite { get; set; }
        // Reading state

        private int BytesLeftInFrame { get; set; }
        /// <summary>
        /// Index into the 4-byte read mask for the next payload byte. It lets a frame that is read
        /// in several pieces be unmasked continuously.
        /// </summary>
        private int MaskingPosInFrame { get; set; }
        private byte[] CurrentReadFrameMask { get; set; }
        /// <summary>
        /// Filled with fresh random bytes before each outgoing frame on the client side.
        /// </summary>
        private byte[] CurrentWriteFrameMask { get; set; }
        private byte[] ReadHeader { get; set; }
        private byte[] WriteHeader { get; set; }
        /// <summary>
        /// Holds pending outgoing data and reserves WEBSOCKET_MAX_HEADER_LENGTH bytes ahead of it,
        /// so the frame header can be written in place and header plus data sent with a single
        /// write.
        /// </summary>
        private TransportBuffer SendTransportBuffer { get; set; }
        private InstanceLogger instanceLogger;

        public WebsocketConnection(
            string serverHost, 
            WebsocketServerType serverType,
            bool secureConnection,
            bool usingWebProxy,
            bool tunneling,
            Stream connectionStream) : base()
        {
            ServerHost = serverHost;
            ServerType = serverType;
            SecureConnection = secureConnection;
            UsingWebProxy = usingWebProxy;
            Tunneling = tunneling;
            ConnectionStream = connectionStream;

            ServerWebsocket = false;
            HandshakeSuccessful = false;
            ReadEndOfStream = false;
            TransportError = false;
            IsClosing = 
            CloseReceived =
            CloseSent = false;
            // Starts with no permits and a maximum of one, so it stays blocked until a close frame
            // calls Release.
            CloseReceivedEventAsync = new SemaphoreSlim(0, 1);
            BytesLeftInFrame = 0;
            MaskingPosInFrame = 0;
            CurrentReadFrameMask = new byte[WEBSOCKET_MASK_SIZE];
            CurrentWriteFrameMask = new byte[WEBSOCKET_MASK_SIZE];
            ReadHeader = new byte[WEBSOCKET_MAX_HEADER_LENGTH];
            WriteHeader = new byte[WEBSOCKET_MAX_HEADER_LENGTH];
            this.SendTransportBuffer = new TransportBuffer(TRANSPORT_BUFFER_SIZE, WEBSOCKET_MAX_HEADER_LENGTH);
        }

 

        /// <summary>
        /// Creates the logger on first use and reuses it afterwards.
        /// </summary>
        private InstanceLogger Log
        {
            get
            {
                if (instanceLogger == null)
                {
                    instanceLogger = new InstanceLogger(Debug.Log, this);
                }
                return instanceLogger;
            }
        }


        /// <summary>
        /// Runs the client side of the upgrade. A 16-byte random key is sent base64-encoded, the
        /// response must be HTTP/1.1 101 with a Sec-WebSocket-Accept header, and that header must
        /// equal base64(SHA-1(key + WEBSOCKET_SEC_GUID)). Only on that match does
        /// HandshakeSuccessful become true. Every failure is logged and rethrown.
        /// </summary>
        public async Task ClientHandshakeAsync()
        {
            Log.WriteInfo(LOG_WEBSOCKETS, "ClientHandshakeAsync Called");

            if (TransportError)
            {
                throw new WSTransportException("TransportError");
            }

            try
            {
                byte[] sec_key_bytes = GenerateRandomData(16);
                var sec_key = Convert.ToBase64String(sec_key_bytes);

                await SendClientHTTPRequestAsync(sec_key);

                HTTPResponseHeader serverResponse = null;

                try
                {
                    serverResponse = await ParseHttpHeader.ParseResponseAsync(ConnectionStream);                   
                }
                catch (WSTransportException e)
                {
                    Log.WriteError(LOG_WEBSOCKETS, "ClientHandshakeAsync Cannot read HTTP response: {0}", e.Message);
                    // A response that cannot be parsed leaves the stream position unknown, so the
                    // connection is marked unusable before rethrowing.
                    TransportError = true;
                    throw;
                }
      
                var recv_sec_key = "";
                // Throws if the status, version or accept header is wrong. Otherwise it fills
                // recv_sec_key with the first Sec-WebSocket-Accept value.
                ValidateHTTPHeaderFromServer(serverResponse, ref recv_sec_key);

                var validationKeyMsg = sec_key + WEBSOCKET_SEC_GUID;

                byte[] hash;
                var sha1_object = new System.Security.Cryptography.SHA1CryptoServiceProvider();
                hash = sha1_object.ComputeHash(Encoding.ASCII.GetBytes(validationKeyMsg));

                var serverValidationKey = Convert.ToBase64String(hash);
                // Exact, case-sensitive comparison of the base64 strings.
                if (serverValidationKey != recv_sec_key)
                {
                    throw new WSException("ClientHandshakeAsync Sec-WebSocket-Accept key is not valid.");
                }

                HandshakeSuccessful = true;
            }
            catch (Exception e)
            {
                Log.WriteError(LOG_WEBSOCKETS, "ClientHandshakeAsync Exception: {0}", e.Message);
                throw;
            }
        }

        public override bool CanRead
        {
            get
            {
                return true;
            }
        }

        public override bool CanSeek
        {
            get
            {
                return false;
            }
        }

        public override bool CanWrite
        {
            get
            {
                return true;
            }
        }

        public override long Length
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public override long Position
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }
    
        /// <summary>
        /// Runs the internal read with async false and blocks on Result, so any failure reaches the
        /// caller wrapped in an AggregateException.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            return ReadInternal(buffer, offset, count, false).Result;
        }

        public override Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
        {
            return ReadInternal(buffer, offset, count, true);
        }

        public override IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
        {
            return ReadInternal(buffer, offset, count, true).AsApm(callback, state);
        }

        /// <summary>
        /// A faulted read task yields 0 instead of throwing, so callers using Begin/End see a
        /// failure as zero bytes read.
        /// </summary>
        public override int EndRead(IAsyncResult asyncResult)
        {
            try
            {
                return ((Task<int>)asyncResult).Result;
            }
            catch (AggregateException)
            {
                // gobble this up
                return 0;
            }
            catch (Exception)
            {
                // gobble this up
                return 0;
            }
        }

        /// <summary>
        /// Runs the write on a pool thread and waits for it. Failures arrive wrapped in an
        /// AggregateException.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
            Task.Run(async () => { await WriteInternal(buffer, offset, count, false); }).Wait();
            
        }

        public override Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
        {
            return WriteInternal(buffer, offset, count, true);
        }

        public override IAsyncResult BeginWrite(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
        {
            return WriteInternal(buffer, offset, count, true).AsApm(callback, state);
        }

        public override void EndWrite(IAsyncResult asyncResult)
        {
            ((Task)asyncResult).Wait();
        }

        public override void Flush()
        {
            Task.Run(async () => { await FlushInternal(false); }).Wait();
        }

        public override Task FlushAsync(CancellationToken cancellationToken)
        {
            return FlushInternal(true);
        }

        /// <summary>
        /// Sends the close frame through CloseInternal and blocks until it is written.
        /// </summary>
        public override void Close()
        {
            Task.Run(async () => { await CloseInternal(false); }).Wait();
        }

        /// <summary>
        /// Returns payload bytes from at most one frame per call. A return of 0 means the
        /// connection ended in the middle of a frame. If the peer has sent a close frame,
        /// WSConnectionClosedException is thrown.
        /// </summary>
        private async Task<int> ReadInternal(byte[] buffer, int offset, int count, bool async)
        {
            if (!HandshakeSuccessful)
            {
                throw new WSDisconnectedException();
            }

            if (TransportError)
            {
                throw new WSTransportException("TransportError");
            }

            if (CloseReceived)
            {
                throw new WSConnectionClosedException();
            }

            int wsFrameDataRead = 0;
            try
            {
                // Frames with an empty payload and consumed control frames both report 0, so
                // headers keep being read until a frame with payload appears.
                while (BytesLeftInFrame == 0)
                {
                    BytesLeftInFrame = await ReadFrameHeader(async);
                }

                // With count 100 and 40 bytes left in the frame, only 40 are read, so one call
                // never reaches into the next frame's header.
                int toRead = Math.Min(count, BytesLeftInFrame);
                wsFrameDataRead = await ReadFromStream(buffer, offset, toRead, async);

                // ReadFromStream returns fewer bytes only at end of stream, so a short read leaves
                // the remaining frame count and mask position as they are.
                if (wsFrameDataRead > 0)
                {
                    BytesLeftInFrame -= wsFrameDataRead;

                    if (ServerWebsocket)
                    {
                        for (int i = 0; i < wsFrameDataRead; i++)
                        {
                            // Continues the mask across calls. With MaskingPosInFrame 3 and 6
                            // bytes read, the bytes use mask indexes 3,0,1,2,3,0, and the position
                            // becomes (3+6)%4 = 1.
                            buffer[i + offset] ^= CurrentReadFrameMask[(MaskingPosInFrame + i) % WEBSOCKET_MASK_SIZE];
                        }

                        MaskingPosInFrame = (MaskingPosInFrame + wsFrameDataRead) % WEBSOCKET_MASK_SIZE;
                    }
                }
            }
            catch (WSConnectionClosedException)
            {
                Log.WriteInfo(LOG_WEBSOCKETS, "Read Connection closed by the peer");
                throw;
            }
            catch (Exception e)
            {
                Log.WriteError(LOG_WEBSOCKETS, "Read failed: {0}", e.Message);

                // Errors that happen after Close has started are reported as a closed connection.
                if (IsClosing)
                {
                    throw new WSConnectionClosedException();
                }

                throw;
            }

            return wsFrameDataRead;
        }

        /// <summary>
        /// Copies the caller's bytes into SendTransportBuffer and flushes a frame whenever it
        /// fills. Data can therefore stay buffered after the call returns, until the buffer is
        /// full, FlushAfterEveryWrite is set, or Flush is called.
        /// </summary>
        private async Task WriteInternal(byte[] buffer, int offset, int count, bool async)
        {
            if (!HandshakeSuccessful)
            {
                throw new WSDisconnectedException();
            }

            if (TransportError)
            {
                throw new WSTransportException("TransportError");
            }

            if (CloseSent)
            {
                throw new WSDisconnectedException();
            }

            try
            {
                int sent = 0;
                while (sent < count)
                {
                    // A full buffer is sent as one frame before more data is copied in, so a large
                    // write turns into several frames.
                    if (SendTransportBuffer.AvailableSpace == 0)
                    {
                        await FlushInternal(async);
                    }

                    int toSend = Math.Min(count - sent, SendTransportBuffer.AvailableSpace);
                    ArraySegment<byte> transportBufferFreeSpace = SendTransportBuffer.FreeSpace();
                    Array.Copy(buffer, offset + sent, transportBufferFreeSpace.Array, transportBufferFreeSpace.Offset, toSend);
                    SendTransportBuffer.PushBack(toSend);
                    sent += toSend;
                }

                // Flushes right away when the last copy filled the buffer exactly, or when
                // FlushAfterEveryWrite asks for it.
                if (SendTransportBuffer.AvailableSpace == 0 || FlushAfterEveryWrite)
                {
                    await FlushInternal(async);
                }
            }
            catch (Exception e)
            {
                Log.WriteError(LOG_WEBSOCKETS, "Write failed: {0}", e.Message);
                throw;
            }
        }

        /// <summary>
        /// Sends all buffered data as one final binary frame and then flushes the underlying
        /// stream. An empty buffer returns without sending anything, so flushing twice in a row
        /// sends no empty frame.
        /// </summary>
        private async Task FlushInternal(bool async)
        {
            if (!HandshakeSuccessful)
            {
                throw new WSDisconnectedException();
            }

            if (TransportError)
            {
                throw new WSTransportException("TransportError");
            }

            if (CloseSent)
            {
                throw new WSDisconnectedException();
            }

            if (SendTransportBuffer.DataSize == 0)
            {
                return;
            }

            try
            {
                if (!ServerWebsocket)
                {
                    // On the client side, each frame gets a new random mask before the header that
                    // embeds it is built.
                    SecureRandom.GetBytes(CurrentWriteFrameMask);
                }

                // The header is written into the reserved space before the data, and its size
                // depends on the data length. A 200-byte client frame, for example, gets 2 + 2 + 4
                // = 8 header bytes.
                byte headerSize = (byte)CreateFrameHeader(SendTransportBuffer, CurrentWriteFrameMask);

                if (!ServerWebsocket)
                {
                    // mask the data
                    ArraySegment<byte> transportBufferData = SendTransportBuffer.Data();
                    for (int i = 0; i < transportBufferData.Count; i++)
                    {
                        // Masks the buffered data in place. The buffer is cleared after sending,
                        // so the data is not reused in masked form.
                        transportBufferData.Array[transportBufferData.Offset + i] ^= CurrentWriteFrameMask[i % WEBSOCKET_MASK_SIZE];
                    }
                }

                ArraySegment<byte> transportBufferHeaderAndDataSegment = SendTransportBuffer.HeaderAndData(headerSize);
                await WriteToStream(transportBufferHeaderAndDataSegment.Array,
                                    transportBufferHeaderAndDataSegment.Offset,
                                    transportBufferHeaderAndDataSegment.Count,
                                    async);

                await FlushStream(async);

                // Runs only after a successful write and flush. If sending fails, the masked data
                // is left in the buffer.
                SendTransportBuffer.Clear();
            }
            catch (Exception e)
            {
                Log.WriteError(LOG_WEBSOCKETS, "Flush failed: {0}", e.Message);
                throw;
            }
        }

        /// <summary>
        /// Sends a close frame once and marks CloseSent. It does not wait for the peer's close
        /// frame and does not close ConnectionStream.
        /// </summary>
        private async Task CloseInternal(bool async)
        {
            Log.WriteInfo(LOG_WEBSOCKETS, "Close called.");

            // IsClosing is set before any checks, so only the first call can get past this point.
            if (IsClosing)
            {
                return;
            }

            IsClosing = true;

            if (CloseSent)
            {
                return;
            }

            // Without a working handshake or transport there is nothing to send, so the close is
            // only recorded.
            if (!HandshakeSuccessful || TransportError)
            {
                CloseSent = true;
                return;
            }

            byte[] closeDataBuffer = new byte[WEBSOCKET_MAX_HEADER_LENGTH];
            Array.Clear(closeDataBuffer, 0, closeDataBuffer.Length);

            int closeHeaderSize = 2; // no mask        
            // The first byte combines FIN (0x80) with opcode 8. The second byte stays zero: no
            // mask and an empty payload, which is why only 2 bytes are written.
            closeDataBuffer[0] = 0x0 | 0x80; // fin
            closeDataBuffer[0] |= 8; // close opcode

            try
            {
                await WriteToStream(closeDataBuffer, 0, closeHeaderSize, async).ConfigureAwait(false);
                await FlushStream(async).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                Log.WriteError(LOG_WEBSOCKETS, "Close failed: {0}", e.Message);
                throw;
            }

            CloseSent = true;
        }

        /// <summary>
        /// Reads one frame header and returns the payload length of a binary or continuation frame.
        /// Close, ping and pong payloads are read and discarded, so the method returns 0 for them.
        /// Text frames and unknown opcodes throw WSException, and a close frame throws
        /// WSConnectionClosedException after its payload is drained.
        /// </summary>
        private async Task<int> ReadFrameHeader(bool async)
        {
            Log.WriteDebug(LOG_WEBSOCKETS_FRAMES, "ReadFrameHeader Called.");

            int newBytesLeftInFrame = 0;
            // Each new frame starts unmasking at mask index 0.
            MaskingPosInFrame = 0;
            if (await ReadFromStream(ReadHeader, 0, 2, async) < 2)
            {
                throw new WSTransportException("ReadFrameHeader: Cannot read the Header's opcode and size.");
            }

            Log.WriteDebug(LOG_WEBSOCKETS_FRAMES, "ReadFrameHeader Got first two bytes: 0x{0:x} 0x{1:x}.", ReadHeader[0], ReadHeader[1]);

            // Only the opcode bits are checked. The FIN bit is ignored, so fragments are passed on
            // as one continuous byte stream.
            byte opcode = (byte)(ReadHeader[0] & 0x0F);
            bool hasMask = (ReadHeader[1] & 0x80) != 0;
            bool consumeAllData = false;

            switch (opcode)
            {
                case 0x01:
                    Log.WriteError(LOG_WEBSOCKETS, "ReadFrameHeader Got 'text' frame.");
                    throw new WSException("Can only interpret binary frames but got the text frame.");

                // The flag and the semaphore are set here, but the exception is thrown only after
                // the payload has been consumed.
                case 0x08: // close
                    Log.WriteInfo(LOG_WEBSOCKETS, "ReadFrameHeader Got 'Close' frame.");
                    CloseReceived = true;
                    consumeAllData = true;
                    CloseReceivedEventAsync.Release();
                    break;

                case 0x09: // ping
                    Log.WriteDebug(LOG_WEBSOCKETS_FRAMES, "ReadFrameHeader Got 'Ping' frame.");
                    consumeAllData = true;
                    break;

                case 0x0A: // pong
                    Log.WriteDebug(LOG_WEBSOCKETS_FRAMES, "ReadFrameHeader Got 'Pong' frame.");
                    consumeAllData = true;
                    break;

                // Opcode 0 is a continuation and 2 is binary. These are the only frames whose
                // payload reaches the caller.
                case 0x0:
                case 0x2:
                    Log.WriteDebug(LOG_WEBSOCKETS_FRAMES, "ReadFrameHeader Got 'Binary' or 'Continuation' frame.");
                    // this is what we want
                    break;

                default:
                    Log.WriteError(LOG_WEBSOCKETS, "ReadFrameHeader Got invalid opcode=0x{0:x}", opcode);
                    throw new WSException("Invalid Opcode");
            }

            // Values 0–125 are the length itself. 126 and 127 mean a 16-bit or 64-bit length
            // follows.
            byte lengthByte = (byte)(ReadHeader[1] & 0x7F);

            newBytesLeftInFrame = lengthByte;

            int additionalData = 0;
            // A length byte of 0 reads no extension and no mask, so a mask on an empty frame is
            // not read.
            if (lengthByte != 0)
            {
                if (126 == lengthByte) // 126-65535
                {
                    additionalData += 2;
                }
                else if (127 == lengthByte) // more then 65535
                {
                    additionalData += 8;
                }

                if (hasMask)
                {
                    additionalData += 4; // mask
                }
            }

            Log.WriteDebug(LOG_WEBSOCKETS_FRAMES, "ReadFrameHeader Frame length from the second byte: {0}. Need {1} bytes of 'additional data' to read.", lengthByte, additionalData);

            if (0 < additionalData)
            {
                if (await ReadFromStream(ReadHeader, 2, additionalData, async) < additionalData)
                {
                    throw new WSTransportException("ReadFrameHeader: Cannot read the Header's additional data.");
                }

                int offset = 2;
                if (126 == lengthByte) // 16-bit length
                {
                    newBytesLeftInFrame = Utils.SwapUInt16(ReadHeader, 2);
                    offset += 2;
                }
                else if (127 == lengthByte) // 63-bit length
                {
                    ulong length64 = Utils.SwapUInt64(ReadHeader, 2);
                    // Lengths are returned as int, so anything above int.MaxValue is rejected.
                    if (length64 > int.MaxValue)
                    {
                        throw new WSException("We don't support frame sizes bigger then int.MaxValue: 2147483647 bytes.");
                    }
                    newBytesLeftInFrame = (int)length64;
                    offset += 8;
                }

                // The mask follows the extended length. With length byte 126 it starts at offset
                // 4, and with 127 at offset 10.
                if (hasMask)
                {
                    Array.Copy(ReadHeader, offset, CurrentReadFrameMask, 0, CurrentReadFrameMask.Length);
                }
            }

            Log.WriteDebug(LOG_WEBSOCKETS_FRAMES, "ReadFrameHeader Got data length: {0}.", newBytesLeftInFrame);

            // Control-frame payloads are drained here so the next header read starts at a frame
            // boundary.
            if (consumeAllData && newBytesLeftInFrame != 0)
            {
                // consume
                await ConsumeAllData(newBytesLeftInFrame, async);
                newBytesLeftInFrame = 0;
            }

            // The mask rule is checked only for frames with payload left, which is why drained
            // control frames are not checked.
            if (newBytesLeftInFrame != 0)
            {
                if (hasMask && !ServerWebsocket)
                {
                    throw new WSException("Server must not mask its frames!");
                }

                if (!hasMask && ServerWebsocket)
                {
                    throw new WSException("Client must mask its frames!");
                }
            }

            // Thrown here, after draining, so the stream stays aligned even though the read that
            // hit the close frame fails.
            if (CloseReceived)
            {
                throw new WSConnectionClosedException();
            }

            return newBytesLeftInFrame;
        }

        /// <summary>
        /// Reads and discards exactly size bytes in chunks of up to TRANSPORT_BUFFER_SIZE. End of
        /// stream before that many bytes throws WSTransportException.
        /// </summary>
        private async Task ConsumeAllData(int size, bool async)
        {
            Log.WriteDebug(LOG_WEBSOCKETS_FRAMES, "ConsumeAllData called with {0} bytes to consume.", size);

            if (size == 0)
            {
                return;
            }

            byte[] tmp_buff = new byte[TRANSPORT_BUFFER_SIZE];

            while (size > 0)
            {
                int was_read = await ReadFromStream(tmp_buff, 0, Math.Min(tmp_buff.Length, size), async);
                if (was_read == 0)
                {
                    throw new WSTransportException("ConsumeAllData: No more data.");
                }

                size -= was_read;
            }
        }

        /// <summary>
        /// Writes a FIN + binary header for the buffered data into the header segment just before
        /// it and returns the header length. On the client side the mask bit and currentFrameMask
        /// are included.
        /// </summary>
        private int CreateFrameHeader(TransportBuffer sendTransportBuffer, byte[] currentFrameMask)
        {
            int sizeToWrite = sendTransportBuffer.DataSize;
            Log.WriteDebug(LOG_WEBSOCKETS_FRAMES, "WriteFrameHeader(data size: {0})", sizeToWrite);

            int writeHeaderSize = CalculateFrameHeaderSize(sizeToWrite);
            ArraySegment<byte> transportBufferHeaderSegment = sendTransportBuffer.Header(writeHeaderSize);
            Array.Clear(transportBufferHeaderSegment.Array, 
                        transportBufferHeaderSegment.Offset, 
                        transportBufferHeaderSegment.Count);

            int offset = 2;
            // The whole segment was cleared first, so these OR operations start from zero.
            transportBufferHeaderSegment.Array[transportBufferHeaderSegment.Offset] = 0x0 | 0x80; // fin
            transportBufferHeaderSegment.Array[transportBufferHeaderSegment.Offset] |= 0x2; // binary opcode

            if (!ServerWebsocket) // client should use masks
            {
                transportBufferHeaderSegment.Array[transportBufferHeaderSegment.Offset + 1] |= 0x80; // set the mask

            }

            // Uses the same thresholds as CalculateFrameHeaderSize. For example, 125 fits in the
            // second byte, 126 uses the 2-byte extension, and 65536 uses the 8-byte extension.
            if (sizeToWrite < 126)
            {
                transportBufferHeaderSegment.Array[transportBufferHeaderSegment.Offset + 1] |= (byte)sizeToWrite; // 0-125
            }
            else if (sizeToWrite < 65536)
            {
                transportBufferHeaderSegment.Array[transportBufferHeaderSegment.Offset + 1] |= 126; // 126-65535
                Utils.SwapUInt16(transportBufferHeaderSegment.Array, transportBufferHeaderSegment.Offset + offset, (ushort)sizeToWrite);
                offset += 2;
            }
            else
            {
                transportBufferHeaderSegment.Array[transportBufferHeaderSegment.Offset + 1] |= 127; // more then 65535
                Utils.SwapUInt64(transportBufferHeaderSegment.Array, transportBufferHeaderSegment.Offset + offset, (ulong)sizeToWrite);
                offset += 8;
            }

            if (!ServerWebsocket) // client should use masks
            {
                Array.Copy(currentFrameMask, 0, transportBufferHeaderSegment.Array, transportBufferHeaderSegment.Offset + offset, currentFrameMask.Length);
                offset += currentFrameMask.Length;
            }
            return writeHeaderSize;
        }

        /// <summary>
        /// Counts 2 bytes, plus 2 or 8 for an extended length, plus 4 for the client mask. A
        /// 70000-byte client frame needs 2 + 8 + 4 = 14 bytes, the maximum.
        /// </summary>
        private int CalculateFrameHeaderSize(int frameSize)
        {
            int writeHeaderSize = 2;
            if (frameSize >= 126)
            {
                if (frameSize < 65536) // 126-65535
                {
                    writeHeaderSize += 2;
                }
                else // more then 65535
                {
                    writeHeaderSize += 8;
                }
            }

            if (!ServerWebsocket) // client should use masks
            {
                writeHeaderSize += WEBSOCKET_MASK_SIZE;

            }

            return writeHeaderSize;
        }

        /// <summary>
        /// Status and version must match exactly, ignoring case. The accept key is taken from the
        /// first Sec-WebSocket-Accept value, and a missing or empty value throws.
        /// </summary>
        private void ValidateHTTPHeaderFromServer(HTTPResponseHeader http_header, ref string accept_key)
        {
            Log.WriteDebug(LOG_WEBSOCKETS, "ValidateHTTPHeaderFromServer Called");

            if (!http_header.Code.Equals("101", StringComparison.OrdinalIgnoreCase))
            {
                throw new WSException("ValidateHTTPHeaderFromServer() Wrong HTTP Response code: should be '101'");
            }

            if (!http_header.Version.Equals("HTTP/1.1", StringComparison.OrdinalIgnoreCase))
            {
                throw new WSException("ValidateHTTPHeaderFromServer() Wrong HTTP Version: should be 'HTTP/1.1'");
            }

            accept_key = GetFirstFieldValue("Sec-WebSocket-Accept", http_header.Fields);
            if (accept_key.Length == 0)
            {
                throw new WSException("ValidateHTTPHeaderFromServer() HTTP token missing: 'Sec-WebSocket-Accept: ...'");
            }
        }

        /// <summary>
        /// Builds the upgrade request with the Host header, the Upgrade and Connection headers, the
        /// client key and version 13, then writes it as ASCII. It always uses the async stream
        /// calls.
        /// </summary>
        private async Task SendClientHTTPRequestAsync(string sec_key)
        {
            String http_req = "GET {0} HTTP/1.1\r\n" +
                     "Host: {1}\r\n" +
                     "Upgrade: websocket\r\n" +
                     "Connection: Upgrade\r\n" +
                     "Proxy-Connection: Keep-Alive\r\n" +
                     "Sec-WebSocket-Key: {2}\r\n" +
                     "Sec-WebSocket-Version: {3}\r\n" +
                     "\r\n";

            // Behind a non-tunneling web proxy the request line carries the full URL, so the proxy
            // knows where to forward it. Otherwise only the path, such as "/ws/host/", is sent.
            var relativePathToSend =  (! UsingWebProxy || Tunneling) ? ServerRelativePath : ServerAbsoluteURL;
            var req_str = String.Format(http_req, relativePathToSend, ServerHost, sec_key, WEBSOCKET_VERSION);

            Log.WriteDebug(LOG_WEBSOCKETS, "SendClientHTTPRequestAsync: {0}", req_str);

            byte[] req = Encoding.ASCII.GetBytes(req_str);
       
            await WriteToStream(req, 0, req.Length, true);
            await FlushStream(true);
        }

        /// <summary>
        /// The name is upper-cased before lookup, so this depends on the header parser storing
        /// field names in upper case. Only the first value is returned, and a missing field gives
        /// an empty string.
        /// </summary>
        private string GetFirstFieldValue(string field_name, HeaderFieldsWithValues header_fields)
        {
            field_name = field_name.ToUpper();
            if (header_fields.Fields.ContainsKey(field_name))
            {
                return header_fields.Fields[field_name].Values[0];
            }
            return "";
        }

        private byte[] GenerateRandomData(int size)
        {
            var buff = new Byte[size];
            SecureRandom.GetBytes(buff);
            return buff;
        }
   
        /// <summary>
        /// Loops until count bytes have arrived. A short return happens only at end of stream,
        /// which also sets ReadEndOfStream. IOException and ObjectDisposedException set
        /// TransportError and are rethrown as WSTransportException. Other exceptions are logged and
        /// rethrown unchanged.
        /// </summary>
        private async Task<int> ReadFromStream(byte[] buffer, int offset, int count, bool async)
        {
            if (ReadEndOfStream)
            {
                // this can happen on the client if the server closed the connection after sending a reset
                return 0;
            }

            int read_size = 0;
            try
            {
                while (read_size < count)
                {
                    int result;
                    if (async)
                    {
                        result = await ConnectionStream.ReadAsync(buffer, offset + read_size, count - read_size);
                    }
                    else
                    {
                        result = ConnectionStream.Read(buffer, offset + read_size, count - read_size);
                    }
                    if (result == 0)
                    {
                        ReadEndOfStream = true;
                        return read_size;
                    }
                    read_size += result;
                }
            }
            catch (Exception e)
            {
                // Only these two types count as transport failures that make the connection
                // unusable.
                if (e is System.IO.IOException || e is System.ObjectDisposedException)
                {
                    Log.WriteError(LOG_WEBSOCKETS, "ReadFromStream Exception: {0}", e.Message);
                    TransportError = true;
                    throw new WSTransportException("Cannot read from the stream.");
                }
                else
                {
                    Log.WriteException(LOG_WEBSOCKETS, e);
                    throw;
                }

            }
            return read_size;
        }

        /// <summary>
        /// Writes the bytes in one call, sync or async. It maps IOException and
        /// ObjectDisposedException to TransportError and WSTransportException in the same way as
        /// ReadFromStream.
        /// </summary>
        private async Task WriteToStream(byte[] buffer, int offset, int count, bool async)
        {
            try
            {

                if (async)
                {
                    await ConnectionStream.WriteAsync(buffer, offset, count);
                    return;
                }

                ConnectionStream.Write(buffer, offset, count);
            }
            catch (Exception e)
            {
                if (e is System.IO.IOException || e is System.ObjectDisposedException)
                {
                    Log.WriteError(LOG_WEBSOCKETS, "WriteToStreamAsync Exception: {0}", e.Message);
                    TransportError = true;
                    throw new WSTransportException("Cannot write to the stream.");
                }
                else
                {
                    Log.WriteException(LOG_WEBSOCKETS, e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Exceptions are not caught here, so a failing flush does not set TransportError.
        /// </summary>
        private async Task FlushStream(bool async)
        {
            if (async)
            {
                await ConnectionStream.FlushAsync();
            }
            else
            {
                ConnectionStream.Flush();
            }

        }

   }
}
