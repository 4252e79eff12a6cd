using Nito.AsyncEx;
using Proxy.Mono.Transport.PrxNetClient;
using Proxy.Mono.Transport.PrxNetClient.Asf;
using Proxy.Mono.Utility.SymeVio;
using System;
using System.IO;
using System.Threading.Tasks;

namespace Proxy.Mono.Transport.TransportDisk
{
    /// <summary>
    /// Represents a stream of bytes from disk, the contents of the files will be converted
    /// to a stream of bytes according to the Remote Display Streaming Protocol so that they can be
    /// consumed by the Screen Display system. Only one reader and one writer can access the same instance of 
    /// AsfRecordingFileStream at the same time. Those two can be different threads if required. 
    /// This class will take care of thread synchronization.
    /// </summary>
    /// <remarks>
    /// Picture of the module:
    /// 
    ///             --> --> --> -->    -->  -->  --> -->               -->  -->  --> -->         
    /// Files in Disk                 ConversionBuffer              BufferToStream   Consumed by Screen Display
    ///             <-- <-- <-- <--    <--  <--  <-- <--               <--  <--  <-- <--
    ///                    ASFMSG_INDEX        ASFMSG_INDEX
    ///                   ASFMSG_TICK            starts here
    /// </remarks>
    internal class AsfRecordingFileStream : System.IO.Stream
    {

        #region Private Classes 

        // An exception thrown to indicate that the stream was closed.
        private class InstanceCloseException : Exception
        {
            public InstanceCloseException() { }
        }

        // Represents an input message to the machine state
        private class InputMessage
        {
            // The type of this message
            public enum MessageType
            {
                SET_PLAYPOSITION,
                SET_PLAYLIMIT,
                CHECK_VERSION,
                ERROR,
                CLOSE
            }
            public MessageType Type;
            // The value associated with this message
            public uint Value;

            public InputMessage(MessageType type, uint value)
            {
                Type = type;
                Value = value;
            }
        }

        #endregion Private Classes

        #region Private Variables

        // synchronization
        private Object ThisLock = new Object();
        private MPSCMessageQueue<InputMessage> InputMessages = new MPSCMessageQueue<InputMessage>();

        // Buffer for reading the recording file from disk
        private MemoryBuffer ReadingBuffer;

        /// <summary>
        /// Shared sentinel for no synthetic time, and for a node cache entry that matches no file
        /// position.
        /// </summary>
        private const uint UNINITIALIZED_TIME = 0xffffffff;
        private const uint WRONG_NODE_POS = 0xffffffff;

        // Log category for detailed reader output
        private const ulong DebugRecordingDetail = 2048;

        // Error code reported when the requested protocol version is not supported
        private const int HRESULT_PROTOCOL_NOT_SUPPORTED = unchecked((int)0xC004C002);

        // Version announced to the consumer in ASF_FYI_VERSION
        private const byte FYI_VERSION = 10;

        // Subcode of the end of file message
        private const byte FYI_SUB_EOF = 67;

        // Reference of the reading pointer in the recording file
        private UInt32 FileBufferPosition;

        // The size and layout of the recording file
        private RecordingInfo RecordingInfo;

        // Buffer used for sending information to the consumer
        private MemoryBuffer DeliveringBuffer;

        // Logging
        private InstanceLogger instanceLogger;

        // The states used by the State Machine for reading the recording file
        // since recordings have a header at the beginning of the file, the initial state
        // is reading header.
        private enum FileReaderState
        {
            eFileStateClosed = 0,
            eFileStateReadingHeader,
            eFileStateSendingFyiVersion,
            eFileStateSendingAppSinkAttach,
            eFileStateSendingSessionLength,
            eFileStateReadingData,
            eFileStateGenerateSyntheticTime,
            eFileStateWaitingForPlayLimitUpdate,
            eFileStateSendingEndOfFile,
            eFileStateWaitingForSeek,
            eFileStateReportError,
            eFileStateEncounteredError = 999
        }

        #endregion Private Variables

        /// <summary>
        /// Sets up the reader to start in the header state, with 16 KiB reading and delivering
        /// buffers. Nothing is read from the file until the first Read.
        /// </summary>
        public AsfRecordingFileStream(Stream recordingFileStream)
        {
            if (recordingFileStream == null)
            {
                throw new ArgumentNullException("Stream can't be null.");
            }

            Log.WriteInfo(Debug.recording, "AsfRecordingFileStream Created");

            RecordingFileStream = recordingFileStream;
            FileStateReading = FileReaderState.eFileStateReadingHeader;
            IsClosing = false;
            ReadingBuffer = new MemoryBuffer(16 * 1024);
            FileBufferPosition = 0;
            SyntheticTime = UNINITIALIZED_TIME;
            RecordingInfo = new RecordingInfo();
            DeliveringBuffer = new MemoryBuffer(16 * 1024);

            // DO NOT START THE READER STATE MACHINE HERE.
            // Screen Display may call Connected or DisconnectFired before this constructor 
            // can return, and the state machine depends on the presence
            // of the stream via MyInputStream.
        }

        #region Stream overriden methods

        override public bool CanRead { get { return true; } }
        override public bool CanSeek { get { return false; } }
        override public bool CanWrite { get { return true; } }
        override public long Length { get { throw new NotSupportedException(); } }
        override public long Position
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }
        override public long Seek(long offset, System.IO.SeekOrigin origin)
        {
            throw new NotSupportedException();
        }
        override public void SetLength(long value)
        {
            throw new NotSupportedException();
        }
        override public int Read(byte[] buffer, int offset, int count)
        {
            // Blocks on the task's Result. With async set to false every file read inside is
            // synchronous, so the task is normally already complete here. Failures arrive wrapped
            // in an AggregateException rather than thrown directly.
            return ReadInternal(buffer, offset, count, false).Result;
        }
        override public Task<int> ReadAsync(byte[] buffer, int offset, int count, System.Threading.CancellationToken cancellationToken)
        {
            return ReadInternal(buffer, offset, count, true);
        }
        override public IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
        {
            return ReadInternal(buffer, offset, count, true).AsApm(callback, state);
        }
        override public int EndRead(IAsyncResult asyncResult)
        {
            return ((Task<int>)asyncResult).Result;
        }
        override public void Write(byte[] buffer, int offset, int count)
        {
            // Runs the write on a pool thread and blocks until it finishes. WriteInternal never
            // awaits, so this only changes which thread parses the messages.
            Task.Run(async () => await WriteInternal(buffer, offset, count, false)).Wait();
        }
        override public Task WriteAsync(byte[] buffer, int offset, int count, System.Threading.CancellationToken cancellationToken)
        {
            return WriteInternal(buffer, offset, count, true);
        }
        override public IAsyncResult BeginWrite(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
        {
            return WriteInternal(buffer, offset, count, true).AsApm(callback, state);
        }
        override public void EndWrite(IAsyncResult asyncResult)
        {
            ((Task)asyncResult).Wait();
        }
        override public void Flush()
        {
        }
        override public Task FlushAsync(System.Threading.CancellationToken cancellationToken)
        {
            return Task.FromResult(false);
        }
        override public void Close()
        {
            Log.WriteInfo(Debug.recording, "Close Called");
            lock (ThisLock)
            {
                // Close may be called more than once; only the first call queues CLOSE.
                if (IsClosing)
                    return;
                IsClosing = true;
            }

            // Interrupt the reader state machine
            InputMessages.Enqueue(new InputMessage(InputMessage.MessageType.CLOSE, 0));
        }

        #endregion


        /// <summary>
        /// Indicates if the AsfRecordingFileStream is connected.
        /// Returns true if file is able to be read from.
        /// Returns false if close has been called or an error has ocurred.
        /// </summary>
        public bool Connected
        {
            get
            {
                lock (ThisLock)
                {
                    // False as soon as Close is called, and after the reader stops on an error.
                    return !(IsClosing || FileStateReading == FileReaderState.eFileStateClosed);
                }
            }
        }

        #region Private Properties
        Stream RecordingFileStream { get; set; }
        bool IsClosing { get; set; }
        bool DisconnectedFired { get; set; }
        FileReaderState FileStateReading { get; set; }
        UInt32 CurrentTime { get; set; }
        UInt32 SyntheticTime { get; set; }

        UInt32 PlayLimit { get; set; }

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
        #endregion

        #region Private Methods

        // ReadInternal reads the recording file of bytes and converts it to a new random access stream
        // with Microsoft Remote Display Streaming Protocol data so that it can be consumed by the Remote Desktop Client,
        // the output stream contains only data.
        // <param name="paramBuffer">The buffer to produce data.</param>
        // <param name="paramOffset">The offset in the buffer to start producing the data.</param>
        // <param name="paramCount">The max size of the production to satisfy</param> 
        private async Task<Int32> ReadInternal(byte[] buffer, int offset, int count, bool async)
        {
            // Any read after Close fails at once, even if delivered data is still buffered.
            if (IsClosing)
            {
                throw new TransportClosedException();
            }

            int readCount = 0;

            // skip the State Machine if there is stuff in the Delivering buffer
            if (DeliveringBuffer.DataSize > 0)
            {
                readCount = Math.Min(DeliveringBuffer.DataSize, count);
                Buffer.BlockCopy(DeliveringBuffer.Buffer, DeliveringBuffer.DataOffset, buffer, offset, readCount);
                DeliveringBuffer.DataRead(readCount);
                return readCount;
            }


            // advance the Reader state machine
            await AdvanceStateMachineUntilDataIsAvailable(async);


            if (DeliveringBuffer.DataSize > 0)
            {
                readCount = Math.Min(DeliveringBuffer.DataSize, count);
                Buffer.BlockCopy(DeliveringBuffer.Buffer, DeliveringBuffer.DataOffset, buffer, offset, readCount);
                DeliveringBuffer.DataRead(readCount);
            }
            
            // Zero is returned only when the state machine produced nothing, which does not happen
            // while it is running normally.
            return readCount;
        }

        private Task WriteInternal(byte[] buffer, int index, int count, bool async)
        {
            int size;
            for (; count > 0; index += size, count -= size)
            {
                // Check if we have enough data at index
                size = count >= 2 ? AsfMessageSize.Default.GetSize(buffer, index) : 0;
                if (size == 0 || size > count)
                {
                    Log.WriteError(Debug.recording, "WriteInternal Got wrong message size: {0} for data count: {1}", size, count);
                    throw new PrxNetClientException("Corrupt or malformed data in WriteInternal.", HResults.HRESULT_NET_WRITE_FAULT);
                }

                System.Byte opcode;

                switch ((ASF_MESSAGE_TYPES)buffer[index])
                {
                    // Check if the first message in this stream is a request to start reading it
                    case ASF_MESSAGE_TYPES.ASFMSG_MEDIUM_CONTROL:
                        // The subcode sits at offset 2, and the requested protocol is a 16-bit
                        // value at offset 4.
                        opcode = buffer[index + 2];
                        switch (opcode)
                        {
                            case (byte)MEDIUM_CONTROL_SUBCODE.SUBCODE_MED_REQ_START:
                                UInt16 screenProtocol = BitConverter.ToUInt16(buffer, index + 4);
                                Log.WriteInfo(Debug.recording, "WriteInternal Got SUBCODE_MED_REQ_START protocol: {0}", screenProtocol);
                                InputMessages.Enqueue(new InputMessage(InputMessage.MessageType.CHECK_VERSION, screenProtocol));
                                break;
                            default:
                                Log.WriteError(Debug.recording, "WriteInternal Got wrong ASFMSG_MEDIUM_CONTROL opcode: {0}", buffer[index + 2]);
                                break;
                        }
                        break;

                    // Check if the first message in this stream is a request to set the play position or set the play limit
                    case ASF_MESSAGE_TYPES.ASFMSG_SYSTEM_CONTROL:
                        opcode = buffer[index + 2];
                        switch (opcode)
                        {
                            case (byte)SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_SET_PLAYPOSITION:
                                // The play position is a 32-bit millisecond value at offset 3.
                                UInt32 dwNewPosition = BitConverter.ToUInt32(buffer, index + 3);
                                Log.WriteInfo(Debug.recording, "WriteInternal Got SUBCODE_SYS_SET_PLAYPOSITION: {0}", dwNewPosition);
                                InputMessages.Enqueue(new InputMessage(InputMessage.MessageType.SET_PLAYPOSITION, dwNewPosition));
                                break;
                            case (byte)SYSTEM_CONTROL_SUBCODE.SUBCODE_SYS_SET_PLAYLIMIT:
                                UInt32 dwNewPlayLimit = BitConverter.ToUInt32(buffer, index + 3);
                                Log.WriteInfo(Debug.recording, "WriteInternal Got SUBCODE_SYS_SET_PLAYLIMIT: {0}", dwNewPlayLimit);
                                InputMessages.Enqueue(new InputMessage(InputMessage.MessageType.SET_PLAYLIMIT, dwNewPlayLimit));
                                break;
                            default:
                                Log.WriteError(Debug.recording, "WriteInternal Got wrong ASFMSG_SYSTEM_CONTROL opcode: {0}", buffer[index + 2]);
                                break;

                        }
                        break;
                    default:
                        Log.WriteError(Debug.recording, "WriteInternal Got wrong opcode: {0}", buffer[index]);
                        break;
                }
            }

            // Writes only queue messages for the reader, so they complete at once. Unknown opcodes
            // are logged and skipped, not rejected.
            return Task.FromResult(false);
        }

        // This call is thread-safe. See Read and InputMessages.
        //
        // It advances the state machine until either:
        //      - a message is ready to be returned in the ConversionBuffer, or 
        //      - the state machine is waiting for a message
        //
        // It never gets out of the machine with the Conv Buffer empty and not waiting for a message
        private async Task AdvanceStateMachineUntilDataIsAvailable(bool async)
        {
            // The machine must only run once everything produced earlier has been delivered.
            if (DeliveringBuffer.DataSize > 0)
            {
                throw new InvalidOperationException("DeliveringBuffer should be empty.");
            }

            try
            {
                while (true)
                {
                    // handle input messages first:
                    //      this method always return when we are waiting for input messages
                    //      if we don't return here, it may loop forever
                    if (!InputMessages.Empty)
                    {
                        InputMessage message = await InputMessages.DequeueAsync();
                        if (message != null)
                        {
                            // Replaces the state and the file position with whatever the message
                            // handler returns. The next switch then acts on the state that the
                            // message set.
                            var result = await ProcessInputMessage(message, FileStateReading, RecordingInfo, RecordingFileStream, ReadingBuffer, async);
                            FileStateReading = result.Item1;
                            FileBufferPosition = result.Item2;
                        }
                    }

                    Log.WriteDebug(DebugRecordingDetail, "Reader State Machine At file position: {0}", FileBufferPosition);

                    switch (FileStateReading)
                    {
                        // READING HEADER AND DATA ARE DONE ALMOST IN THE SAME WAY.
                        // THE ONLY DIFFERENCE THE CHECKS ALLOWED WHILE READING THE HEADER
                        // AND THE HEADER CAN HAVE IN BETWEEN DATA, INDEXES AND OTHER METADATA
                        case FileReaderState.eFileStateReadingHeader:
                        case FileReaderState.eFileStateReadingData:
                            // Fill in the buffer with data from the file if there is at 
                            // least space for one MSG_ASF_DATA
                            // If we can not read enough data we have reached the end of the file
                            // Something really wrong happened if we get this far

                            int size = ReadingBuffer.DataSize >= 2 ? AsfMessageSize.Default.GetSize(ReadingBuffer.Buffer, ReadingBuffer.DataOffset) : 0;
                            // A message size is only known once its first two bytes are present.
                            // Until a whole message is buffered, more is read from disk first.
                            if (size == 0 || size > ReadingBuffer.DataSize)
                            {
                                int dataBefore = ReadingBuffer.DataSize;
                                int bytesRead = await ReadFromDiskToBuffer(RecordingFileStream, ReadingBuffer, async);
                                // ReadFromDiskToBuffer returns the total buffered data, not the
                                // bytes just read. Zero means nothing is left to parse at all.
                                if (bytesRead == 0 || bytesRead == dataBefore)
                                {
                                    // The header must end with an end-of-header index message.
                                    // Running out of file before that point counts as a corrupt
                                    // file, not a normal end of file.
                                    if (FileStateReading == FileReaderState.eFileStateReadingHeader)
                                    {
                                        // very few bytes in the file, Metadata header EOF??
                                        throw new PrxNetClientException("Corrupt or malformed recording file.", HResults.HRESULT_NET_WRITE_FAULT);
                                    }
                                    else
                                    {
                                        // EOF
                                        FileStateReading = FileReaderState.eFileStateSendingEndOfFile;
                                        break;
                                    }
                                }
                                // Check the message size again on the next pass.
                                break;
                            }

                            // We are guaranteed at this point that there is at least one MSG_ASF_DATA in s_aReadingBuffer
                            if (ReadingBuffer.Buffer[ReadingBuffer.DataOffset] >= (byte)ASF_MESSAGE_TYPES.ASFMSG_FIRST_DATA &&
                                ReadingBuffer.Buffer[ReadingBuffer.DataOffset] <= (byte)ASF_MESSAGE_TYPES.ASFMSG_LAST_DATA &&
                                ReadingBuffer.DataSize >= (byte)ASF_MESSAGE_TYPES.ASFMSG_LAST_DATA)
                            {
                                DeliveringBuffer.Optimize();

                                // try to expand to 1 mtu
                                Int32 nContiguousLength = 0;
                                // Tries to pack the data messages at the front of the reading
                                // buffer into one contiguous block in the delivering buffer. A
                                // positive result is the number of reading bytes consumed.
                                // Otherwise the message is copied whole below, like any other
                                // type.
                                Int32 nExtraReadingBytes = AsfProtocolUtils.ParseDataBlockFromAsfStream(ReadingBuffer.Buffer, ReadingBuffer.DataOffset,
                                                                                 DeliveringBuffer.Buffer, DeliveringBuffer.FreeSpaceOffset, DeliveringBuffer.FreeSpaceSize,
                                                                                 ref nContiguousLength, true);
                                if (nExtraReadingBytes > 0)
                                {
                                    ReadingBuffer.DataRead(nExtraReadingBytes);
                                    DeliveringBuffer.DataWritten(nContiguousLength);
                                    FileBufferPosition += (UInt32)nExtraReadingBytes;
                                    return;
                                }
                            }

                            // this is not ASFMSG_DATA, but data nonetheless,
                            // copy the whole message into the delivering buffer
                            size = ReadingBuffer.DataSize >= 2 ? AsfMessageSize.Default.GetSize(ReadingBuffer.Buffer, ReadingBuffer.DataOffset) : 0;

                            bool shouldCopyToDeliveringBuffer = true;

                            switch ((ASF_MESSAGE_TYPES)ReadingBuffer.Buffer[ReadingBuffer.DataOffset])
                            {
                                case ASF_MESSAGE_TYPES.ASFMSG_INDEX:
                                    switch ((FILEOP)ReadingBuffer.Buffer[ReadingBuffer.DataOffset + 2])
                                    {
                                        case FILEOP.FILEOP_SIGNATURE:
                                            Log.WriteInfo(Debug.recording, "Reader State Machine ASFMSG_INDEX subcode FILEOP_SIGNATURE size: {0}.", size);
                                            break;

                                        case FILEOP.FILEOP_RECORDINGTYPE:
                                            Log.WriteInfo(Debug.recording, "Reader State Machine ASFMSG_INDEX subcode FILEOP_RECORDINGTYPE size: {0}.", size);
                                            break;

                                        case FILEOP.FILEOP_ROOT_NODE_POS:
                                            RecordingInfo.RootNodePos = BitConverter.ToUInt32(ReadingBuffer.Buffer, ReadingBuffer.DataOffset + 3);
                                            Log.WriteInfo(Debug.recording, "Reader State Machine ASFMSG_INDEX subcode FILEOP_ROOT_NODE_POS: {0}.", RecordingInfo.RootNodePos);
                                            break;

                                        case FILEOP.FILEOP_FILETYPE:
                                            RecordingInfo.FileType = BitConverter.ToUInt16(ReadingBuffer.Buffer, ReadingBuffer.DataOffset + 3);
                                            Log.WriteInfo(Debug.recording, "Reader State Machine ASFMSG_INDEX subcode FILEOP_FILETYPE: {0}.", RecordingInfo.FileType);
                                            break;

                                        case FILEOP.FILEOP_VERSION:
                                            RecordingInfo.Version = BitConverter.ToUInt32(ReadingBuffer.Buffer, ReadingBuffer.DataOffset + 3);
                                            Log.WriteInfo(Debug.recording, "Reader State Machine ASFMSG_INDEX subcode FILEOP_VERSION: {0}.", RecordingInfo.Version);
                                            break;

                                        case FILEOP.FILEOP_MIN_VERSION:
                                            RecordingInfo.MinVersion = BitConverter.ToUInt32(ReadingBuffer.Buffer, ReadingBuffer.DataOffset + 3);
                                            Log.WriteInfo(Debug.recording, "Reader State Machine ASFMSG_INDEX subcode FILEOP_MIN_VERSION: {0}.", RecordingInfo.MinVersion);
                                            break;

                                        case FILEOP.FILEOP_SLOTS_PER_NODE:
                                            RecordingInfo.SlotsPerNode = BitConverter.ToUInt32(ReadingBuffer.Buffer, ReadingBuffer.DataOffset + 3);
                                            Log.WriteInfo(Debug.recording, "Reader State Machine ASFMSG_INDEX subcode FILEOP_SLOTS_PER_NODE: {0}.", RecordingInfo.SlotsPerNode);
                                            break;

                                        case FILEOP.FILEOP_ELAPSED_TIME:
                                            RecordingInfo.ElapsedTime = BitConverter.ToUInt32(ReadingBuffer.Buffer, ReadingBuffer.DataOffset + 3);
                                            Log.WriteInfo(Debug.recording, "Reader State Machine ASFMSG_INDEX subcode FILEOP_ELAPSED_TIME: {0}.", RecordingInfo.ElapsedTime);
                                            break;

                                        case FILEOP.FILEOP_NODE:
                                            Log.WriteInfo(Debug.recording, "Reader State Machine ASFMSG_INDEX subcode FILEOP_NODE size: {0}.", size);
                                            break;

                                        case FILEOP.FILEOP_TIME_UTC:
                                            Log.WriteInfo(Debug.recording, "Reader State Machine ASFMSG_INDEX subcode FILEOP_TIME_UTC size: {0}.", size);
                                            break;

                                        case FILEOP.FILEOP_TIME_LOCAL:
                                            Log.WriteInfo(Debug.recording, "Reader State Machine ASFMSG_INDEX subcode FILEOP_TIME_LOCAL size: {0}.", size);
                                            break;

                                        case FILEOP.FILEOP_TIME_FIRST_CP:
                                            Log.WriteInfo(Debug.recording, "Reader State Machine ASFMSG_INDEX subcode FILEOP_TIME_FIRST_CP size: {0}.", size);
                                            break;

                                        case FILEOP.FILEOP_ACTUAL_PROTO:
                                            RecordingInfo.ActualProtocol = BitConverter.ToUInt16(ReadingBuffer.Buffer, ReadingBuffer.DataOffset + 3);
                                            Log.WriteInfo(Debug.recording, "Reader State Machine ASFMSG_INDEX subcode FILEOP_ACTUAL_PROTOCOL: {0}.", RecordingInfo.ActualProtocol);
                                            break;

                                        case FILEOP.FILEOP_OTHER_METADATA:
                                            Log.WriteInfo(Debug.recording, "Reader State Machine ASFMSG_INDEX subcode FILEOP_OTHER_METADATA size: {0}.", size);
                                            break;

                                        case FILEOP.FILEOP_TERMINATION_HR:
                                            Log.WriteInfo(Debug.recording, "Reader State Machine ASFMSG_INDEX subcode FILEOP_TERMINATION_HR size: {0}.", size);
                                            break;

                                        case FILEOP.FILEOP_END_OF_HEADER:
                                            Log.WriteInfo(Debug.recording, "Reader State Machine ASFMSG_INDEX subcode FILEOP_END_OF_HEADER size: {0}.", size);
                                            // The header is checked once, at its end. The file
                                            // type must be 0, the minimum version at most 5, the
                                            // version at least 3, and there must be at least 2
                                            // slots per node and a non-zero root node position.
                                            // The upper limit on slots keeps 2 + slots * 8 within
                                            // the range of int.
                                            if (RecordingInfo.FileType != 0 ||
                                                RecordingInfo.MinVersion > 5 ||
                                                RecordingInfo.Version < 3 ||
                                                RecordingInfo.SlotsPerNode < 2 ||
                                                RecordingInfo.SlotsPerNode > (int.MaxValue - 2) / 8 ||
                                                RecordingInfo.RootNodePos == 0)
                                            {
                                                throw new PrxNetClientException("Corrupt or malformed recording file.", HResults.HRESULT_NET_READ_FAULT);
                                            }

                                            // A node is a level byte, a slot count byte and 8
                                            // bytes per slot, which are a position and a time of 4
                                            // bytes each. For example, 4 slots give 2 + 32 = 34
                                            // bytes.
                                            RecordingInfo.NodeSize = (uint)(2 + (RecordingInfo.SlotsPerNode * 8));
                                            // The FYI version, app sink attached and session
                                            // length messages follow in that order, one per read,
                                            // before any data is delivered.
                                            FileStateReading = FileReaderState.eFileStateSendingFyiVersion;
                                            break;

                                        default:
                                            Log.WriteInfo(Debug.recording, "Reader State Machine ASFMSG_INDEX unknown subcode: {0}, size: {1}", ReadingBuffer.Buffer[ReadingBuffer.DataOffset + 2], size);
                                            break;
                                    };

                                    // ASFMSG_INDEX is all subcodes that we are inspecting, 
                                    // we dont want to send data back to the consumer
                                    shouldCopyToDeliveringBuffer = false;

                                    break;
                                case ASF_MESSAGE_TYPES.ASFMSG_TIME:
                                    // ASFMSG_TIME
                                    CurrentTime = BitConverter.ToUInt32(ReadingBuffer.Buffer, ReadingBuffer.DataOffset + 1);
                                    Log.WriteInfo(Debug.recording, "Reader State Machine ASFMSG_TIME is {0}", CurrentTime);
                                    // SyntheticTime holds UNINITIALIZED_TIME except after a seek.
                                    // At that point the first recorded time message is dropped,
                                    // because a synthetic one has already been sent, and the
                                    // sentinel is restored.
                                    if (SyntheticTime == UNINITIALIZED_TIME)
                                    {
                                        // Reaching the play limit pauses delivery after this
                                        // message is sent, until the viewer raises the limit.
                                        if (CurrentTime >= PlayLimit)
                                        {
                                            FileStateReading = FileReaderState.eFileStateWaitingForPlayLimitUpdate;
                                            Log.WriteDebug(Debug.recording, "Reader State Machine CurrentTime({0}) >= PlayLimit({1}) => eFileStateWaitingForPlayLimitUpdate", CurrentTime, PlayLimit);
                                        }
                                    }
                                    else
                                    {
                                        shouldCopyToDeliveringBuffer = false;
                                        SyntheticTime = UNINITIALIZED_TIME; // wait for not synthetic time
                                    }

                                    break;

                                case ASF_MESSAGE_TYPES.ASFMSG_TICK:
                                    // ASFMSG_TICK
                                    CurrentTime += (10 * ((UInt32)(ReadingBuffer.Buffer[ReadingBuffer.DataOffset + 1])));
                                    Log.WriteDebug(DebugRecordingDetail, "Reader State Machine Got ASFMSG_TICK. CurrentTime: {0}", CurrentTime);
                                    if (CurrentTime >= PlayLimit)
                                    {
                                        FileStateReading = FileReaderState.eFileStateWaitingForPlayLimitUpdate;
                                        Log.WriteDebug(DebugRecordingDetail, "Reader State Machine CurrentTime({0}) >= PlayLimit({1}) => eFileStateWaitingForPlayLimitUpdate", CurrentTime, PlayLimit);
                                    }
                                   break;

                                case ASF_MESSAGE_TYPES.ASFMSG_MEDIUMSTART:
                                    Byte medium = ReadingBuffer.Buffer[ReadingBuffer.DataOffset + 1];
                                    Log.WriteInfo(Debug.recording, "Reader State Machine ASFMSG_MEDIUMSTART medium: {0}", medium);
                                    // After a seek, the first medium start triggers a synthetic
                                    // time message. The viewer then gets a time before any data
                                    // from the new position.
                                    if (SyntheticTime != UNINITIALIZED_TIME)
                                    {
                                        FileStateReading = FileReaderState.eFileStateGenerateSyntheticTime;
                                    }

                                    break;
                                default:
                                    // Found a weird data packet
                                    if (FileStateReading == FileReaderState.eFileStateReadingHeader)
                                    {
                                        // Error expecting data while in metadata
                                        Log.WriteError(Debug.recording, "Reader State Machine Found: {0} when expecting header data", ReadingBuffer.Buffer[ReadingBuffer.DataOffset]);
                                        throw new PrxNetClientException("Corrupt or malformed recording file.", HResults.HRESULT_NET_WRITE_FAULT);
                                    }
                                    // Between index data remove the extra data
                                    Log.WriteDebug(DebugRecordingDetail, "Reader State Machine Found: {0} (0x01-0xF0 is data)", ReadingBuffer.Buffer[ReadingBuffer.DataOffset]);
                                    break;
                            }

                            if (shouldCopyToDeliveringBuffer)
                            {
                                DeliveringBuffer.Optimize();

                                // Every single message must fit in the free space of the
                                // delivering buffer once it is compacted.
                                if (size > DeliveringBuffer.FreeSpaceSize)
                                {
                                    throw new InvalidOperationException("Space in Delivering buffer should be big enough for one ASF message.");
                                }

                                Buffer.BlockCopy(ReadingBuffer.Buffer, ReadingBuffer.DataOffset, DeliveringBuffer.Buffer, DeliveringBuffer.FreeSpaceOffset, size );
                                ReadingBuffer.DataRead(size);
                                DeliveringBuffer.DataWritten(size);
                                FileBufferPosition += (uint)size;
                                return;
                            }
                            else
                            {
                                ReadingBuffer.DataRead(size);
                                FileBufferPosition += (uint)size;
                            }

                            break;

                        case FileReaderState.eFileStateGenerateSyntheticTime:
                            // Sends the time of the slot that was sought to, not a time read from
                            // the file. Playback stops again at once if that time has already
                            // reached the play limit.
                            CurrentTime = SyntheticTime;
                            ASF_TIME packet = new ASF_TIME(CurrentTime);
                            WriteMessageToDeliveringBuffer(packet.ToBytes());
                            if (CurrentTime >= PlayLimit)
                            {
                                FileStateReading = FileReaderState.eFileStateWaitingForPlayLimitUpdate;
                                Log.WriteDebug(DebugRecordingDetail, "Reader State Machine CurrentTime({0}) >= PlayLimit({1}) => eFileStateWaitingForPlayLimitUpdate", CurrentTime, PlayLimit);
                            }
                            else
                            {
                                FileStateReading = FileReaderState.eFileStateReadingData;
                            }
                           return;

                        case FileReaderState.eFileStateSendingFyiVersion:
                            Log.WriteInfo(Debug.recording, "Reader State Machine Sending up ASF_FYI_VERSION: {0}.", FYI_VERSION);
                            ASF_FYI_VERSION fyiVersion = new ASF_FYI_VERSION(FYI_VERSION);
                            WriteMessageToDeliveringBuffer(fyiVersion.sysctl.ToBytes(fyiVersion));
                            FileStateReading = FileReaderState.eFileStateSendingAppSinkAttach;
                            return;

                        case FileReaderState.eFileStateSendingAppSinkAttach:
                            Log.WriteInfo(Debug.recording, "Reader State Machine Sending up ASF_FYI_APPSINKATTACHED.");
                            ASF_FYI_APPSINKATTACHED appSinkAttached = new ASF_FYI_APPSINKATTACHED("screendisplay");
                            WriteMessageToDeliveringBuffer(appSinkAttached.sysctl.ToBytes(appSinkAttached));
                            FileStateReading = FileReaderState.eFileStateSendingSessionLength;
                            return;

                        case FileReaderState.eFileStateSendingSessionLength:
                            // ElapsedTime comes from the header and is multiplied by 10. For
                            // example, 1234 is sent as 12340, the same hundredths-to-milliseconds
                            // step GotoPosition reverses.
                            Log.WriteInfo(Debug.recording, "Reader State Machine Sending up ASF_FYI_SESSIONLENGTH: {0}.", (RecordingInfo.ElapsedTime * 10));
                            ASF_FYI_SESSIONLENGTH sessionLength = new ASF_FYI_SESSIONLENGTH((RecordingInfo.ElapsedTime * 10));
                            WriteMessageToDeliveringBuffer(sessionLength.sysctl.ToBytes(sessionLength));
                            // Playback starts paused. Data flows only once a play limit above the
                            // current time has arrived.
                            FileStateReading = FileReaderState.eFileStateWaitingForPlayLimitUpdate;
                            return;

                        case FileReaderState.eFileStateWaitingForPlayLimitUpdate:
                            // don't need async version of the event cause there is nothing after the wait to be done, 
                            // or we'll enter the loop again right after checking if the filestateReading was changed by ProcessInputMessage
                            if (CurrentTime < PlayLimit)
                            {
                                FileStateReading = FileReaderState.eFileStateReadingData;
                            }
                            else
                            {
                                Log.WriteDebug(Debug.recording, "Reader State Machine Waiting for playlimit update.");
                                // This blocks the calling thread even on the async path. It
                                // returns once an input message is queued, such as a play limit, a
                                // seek or CLOSE, and the loop handles that message at the top.
                                InputMessages.WaitOne();
                            }
                            break;

                        case FileReaderState.eFileStateSendingEndOfFile:
                            Log.WriteInfo(Debug.recording, "Reader State Machine Reached end of the file.");
                            // The end of file message is a system control message whose subcode is
                            // FYI_SUB_EOF.
                            ASF_SYSTEM_CONTROL eofMessage = new ASF_SYSTEM_CONTROL((SYSTEM_CONTROL_SUBCODE)FYI_SUB_EOF);
                            WriteMessageToDeliveringBuffer(eofMessage.ToBytes(eofMessage));
                            // After the end of file only a seek, or a close, moves the reader on.
                            FileStateReading = FileReaderState.eFileStateWaitingForSeek;
                            return;

                        case FileReaderState.eFileStateWaitingForSeek:
                            // don't need async version of the event cause there is nothing after the wait to be done, 
                            // or we'll enter the loop again right after checking if the filestateReading was changed by ProcessInputMessage
                            Log.WriteInfo(Debug.recording, "Reader State Machine Waiting for 'seek'.");
                            // Only a queued input message ends this wait. A seek moves the state
                            // to reading data, CLOSE ends the loop, and other messages leave the
                            // reader here to wait again.
                            InputMessages.WaitOne();
                            break;

                        // Once closed or failed, the reader never produces data again and every
                        // read reports the stream as closed.
                        case FileReaderState.eFileStateClosed:
                        case FileReaderState.eFileStateEncounteredError:
                            throw new InstanceCloseException();
                    }

                    // The closing flag is checked once per pass. A Close that arrives while
                    // messages are being processed ends the loop even before its CLOSE message is
                    // dequeued.
                    if (IsClosing)
                    {
                        throw new InstanceCloseException();
                    }
                }
            }
            catch (InstanceCloseException)
            {
                Log.WriteInfo(Debug.recording, "Reader State Machine Instance closing.");
                // The closed state makes Connected return false, and the caller sees
                // TransportClosedException rather than the internal exception.
                FileStateReading = FileReaderState.eFileStateClosed;
                throw new TransportClosedException();
            }
            catch (PrxNetClientExceptionHRESULT ex)
            {
                Log.WriteError(Debug.recording, "Reader State Machine PrxNetClientExceptionHRESULT exception in reader loop: {0} - 0x{1:x8}", ex.Message, ex.ErrorCode);
                // The error state makes any later advance throw InstanceCloseException, which
                // surfaces as TransportClosedException.
                FileStateReading = FileReaderState.eFileStateEncounteredError;
                ReportErrorAsFYIError((int)ex.ErrorCode);
            }
            catch (PrxNetClientException ex)
            {
                Log.WriteError(Debug.recording, "Reader State Machine PrxNetClientException exception in reader loop: {0} - 0x{1:x8}", ex.Message, ex.HResult);
                FileStateReading = FileReaderState.eFileStateEncounteredError;
                ReportErrorAsFYIError(ex.HResult);
            }
            catch (Exception ex)
            {
                Log.WriteError(Debug.recording, "Reader State Machine Generic exception in reader loop: {0}", ex.Message);
                FileStateReading = FileReaderState.eFileStateEncounteredError;
                ReportErrorAsFYIError(ex.HResult);
            }
        }

        private void ReportErrorAsFYIError(int errorCode)
        {
            ASF_FYI_ERRORCODE report = new ASF_FYI_ERRORCODE(errorCode);
            WriteMessageToDeliveringBuffer(report.sysctl.ToBytes(report));
        }

        private void WriteMessageToDeliveringBuffer(byte[] msgBytes)
        {
            // Compacting first makes the whole free area contiguous before the size check.
            DeliveringBuffer.Optimize();

            if (msgBytes.Length > DeliveringBuffer.FreeSpaceSize)
            {
                throw new InvalidOperationException("Space in Delivering buffer should be big enough for one ASF message.");
            }

            Buffer.BlockCopy(msgBytes, 0, DeliveringBuffer.Buffer, DeliveringBuffer.FreeSpaceOffset, msgBytes.Length);
            DeliveringBuffer.DataWritten(msgBytes.Length);
        }

        // This call will process one message by writing a new Recording Position in the recording file,
        // setting a new Play Limit for the max value or checking whether the protocol is compatible.
        private async Task<Tuple<FileReaderState, uint>> ProcessInputMessage(InputMessage message, FileReaderState oldState, RecordingInfo recordingInfo, Stream recordingFileStream,
            MemoryBuffer readingBuffer, bool async)
        {
            Log.WriteInfo(Debug.recording, "ProcessInputMessage Message: {0}, Value: {1}.", message.Type, message.Value);

            FileReaderState newState = oldState;
            // Every message other than a seek returns a file position of 0.
            UInt32 newFileBufferPosition = 0;

            switch (message.Type)
            {
                case InputMessage.MessageType.SET_PLAYPOSITION:
                    {
                        // handle a new play position
                        var result = await GotoPosition(message.Value, oldState, recordingInfo, recordingFileStream, async);
                        newState = result.Item1;
                        newFileBufferPosition = result.Item2;
                        // Bytes already buffered belong to the old file position, so they are
                        // thrown away after the seek.
                        readingBuffer.Reset();
                    }
                    break;
                case InputMessage.MessageType.SET_PLAYLIMIT:
                    // New PlayLimit. Check if we need to restart reading
                    PlayLimit = message.Value;
                    // A new limit only resumes reading when the reader is paused for it. In any
                    // other state it is just stored for the next comparison.
                    if (oldState == FileReaderState.eFileStateWaitingForPlayLimitUpdate)
                    {
                        newState = FileReaderState.eFileStateReadingData;
                    }
                    break;
                case InputMessage.MessageType.CHECK_VERSION:
                    if (!IsCompatibleScreenProtocolRequest(message.Value))
                    {
                        // A start request below the supported protocol fails the reader, and the
                        // viewer receives an FYI error with this code.
                        throw new PrxNetClientException("Version of requested protocol is not supported.", HRESULT_PROTOCOL_NOT_SUPPORTED);
                    }
                    break;
                case InputMessage.MessageType.ERROR:
                    throw new PrxNetClientExceptionHRESULT((int)message.Value);
                case InputMessage.MessageType.CLOSE:
                    throw new InstanceCloseException();
            }

            return Tuple.Create(newState, newFileBufferPosition);
        }

        // This call will set a new position in the recording file based on the timetstamp passed.
        private async Task<Tuple<FileReaderState, uint>> GotoPosition(uint timeInMilliseconds, FileReaderState oldState, RecordingInfo recordingInfo, Stream recordingFileStream, bool async)
        {
            Log.WriteInfo(Debug.recording, "GotoPosition Position: {0}.", timeInMilliseconds);

            // Time calculations are normally performed using a millisecond precision
            // however, recordings indexes are in hundredths of a second, thus we need to 
            // convert back from MS to hundredths of second
            UInt32 timestampInHundredths = timeInMilliseconds / 10;


            // Current time is now 0 because the search of the new position was going to change it anyhow
            CurrentTime = 0;

            // Force initial node index of 0 to calculate proper level
            UInt32 nodeLevel = 0;
            UInt32 nodePosition = recordingInfo.RootNodePos; // file position of first node

            UInt32 nodeIndex = 0;
            while (true)
            {
                // Nodes are cached per tree level in Nodes and NodePos, and Levels grows when the
                // walk goes deeper than before. A new cache entry gets WRONG_NODE_POS so that it
                // is always loaded from disk.
                if (nodeIndex >= recordingInfo.Levels || recordingInfo.Nodes[nodeIndex] == null)
                {
                    recordingInfo.Nodes[nodeIndex] = new RecNode(recordingInfo.SlotsPerNode); // New node needed
                    recordingInfo.NodePos[nodeIndex] = WRONG_NODE_POS;
                    if (nodeIndex >= recordingInfo.Levels)
                    {
                        // Adding a new level to find our time
                        recordingInfo.Levels++;
                    }
                }

                RecNode node = recordingInfo.Nodes[nodeIndex];

                // See if it is the correct node, if not we need to load a new one
                if (recordingInfo.NodePos[nodeIndex] != nodePosition)
                {
                    recordingFileStream.Seek(nodePosition, System.IO.SeekOrigin.Begin);
                    Byte[] NodeData = new Byte[recordingInfo.NodeSize];
                    Int32 nRetEventRead = 0;
                    if (async)
                    {
                        nRetEventRead = await recordingFileStream.ReadAsync(NodeData, 0, (int)recordingInfo.NodeSize);
                    }
                    else
                    {
                        nRetEventRead = recordingFileStream.Read(NodeData, 0, (int)recordingInfo.NodeSize);
                    }

                    // A short read means the node lies past the end of the file and is treated as
                    // corruption.
                    if (nRetEventRead != recordingInfo.NodeSize)
                    {
                        throw new PrxNetClientException("Corrupt or malformed recording file.", HResults.HRESULT_NET_READ_FAULT);
                    }

                    node.Level = NodeData[0];
                    node.NumberOfSlots = NodeData[1];
                    // The slot count stored in the node may not exceed the slots per node from the
                    // header.
                    if (node.NumberOfSlots > recordingInfo.SlotsPerNode)
                    {
                        throw new PrxNetClientException("Corrupt or malformed recording file.", HResults.HRESULT_NET_READ_FAULT);
                    }
                    // All slots per node are parsed, but only the first NumberOfSlots are searched
                    // below.
                    for (int i = 0; i < recordingInfo.SlotsPerNode; i++)
                    {
                        int offset = 2 + (i * 8); // file byte offset of teh time slot
                        node.Slots[i].Pos = BitConverter.ToUInt32(NodeData, offset);
                        node.Slots[i].Time = BitConverter.ToUInt32(NodeData, offset + 4);
                    }

                    recordingInfo.NodePos[nodeIndex] = nodePosition; // used so we don't rapidly reload
                }

                if (nodeIndex == 0) // Root node
                {
                    // First node
                    if (node.Level >= 32)
                    {
                        throw new PrxNetClientException("Corrupt or malformed recording file.", HResults.HRESULT_NET_READ_FAULT);
                    }

                    nodeLevel = node.Level;
                }

                // Each child node must be exactly one level below its parent; anything else is
                // corruption.
                if (node.Level != nodeLevel)
                {
                    throw new PrxNetClientException("Corrupt or malformed recording file.", HResults.HRESULT_NET_READ_FAULT);
                }

                Int32 i_entry;                
                // Finds the first slot later than the target and then steps back one, so the walk
                // takes the last slot at or before the target. For example, with slot times 0, 100
                // and 200 and a target of 150, the loop stops at 2 and the walk uses slot 1.
                for (i_entry = 0; i_entry < node.NumberOfSlots; i_entry++)
                {
                    if (timestampInHundredths < node.Slots[i_entry].Time)
                    {
                        break;
                    }
                }

                // Go back on time of the place where to go
                if (i_entry != 0)
                {
                    i_entry--;
                }
                else
                {
                    Log.WriteError(Debug.recording, "GotoPosition Has index problem, first entry: {0}", node.Slots[0].Time);
                }

                // Now go to where you are supposed to be
                nodePosition = node.Slots[i_entry].Pos;

                // Update synthetic time
                if (timestampInHundredths == 0)
                {
                    SyntheticTime = 0;
                }
                else
                {
                    SyntheticTime = node.Slots[i_entry].Time * 10;
                }

                // Only a leaf slot holds the position of recording data; slots at higher levels
                // hold the position of a child node.
                if (nodeLevel == 0) // Leaf node 
                {
                    break;
                }

                // Go down
                --nodeLevel;
                ++nodeIndex;
            }

            // Start Reading from this point
            Log.WriteInfo(Debug.recording, "GotoPosition SetFilePointer: {0} for data.", nodePosition);
            // Reading restarts at the leaf slot's position, and the returned state resumes data
            // reading even if the reader had stopped at the end of the file.
            recordingFileStream.Seek(nodePosition, System.IO.SeekOrigin.Begin);
            return Tuple.Create(FileReaderState.eFileStateReadingData, nodePosition);
        }

        // Fill in the buffer with data from the file if there is at 
        // least space for one MSG_ASF_DATA
        private async Task<int> ReadFromDiskToBuffer(Stream recordingFileStream, MemoryBuffer readingBuffer, bool async)
        {
            readingBuffer.Optimize();

            // A full buffer is returned as it is, without reading from disk.
            if (readingBuffer.FreeSpaceSize == 0)
            {
                return readingBuffer.DataSize;
            }

            Int32 ret = 0;
            if (async)
            {
                ret = await recordingFileStream.ReadAsync(readingBuffer.Buffer, readingBuffer.FreeSpaceOffset, readingBuffer.FreeSpaceSize);
            }
            else
            {
                ret = recordingFileStream.Read(readingBuffer.Buffer, readingBuffer.FreeSpaceOffset, readingBuffer.FreeSpaceSize);
            }

            // The reading buffer is compacted first, so new data is appended directly after what
            // is still unread.
            readingBuffer.DataWritten(ret);

            return readingBuffer.DataSize;
        }

        private Boolean IsCompatibleScreenProtocolRequest(UInt32 requestedProtocol)
        {
            // PROTOCOL VERSION 98 AND LATER ARE CONSIDERED COMPATIBLE
            return requestedProtocol >= 98;
        }

        #endregion Private Methods
    }
}
