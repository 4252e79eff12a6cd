/*
 * Exposes a recording file on disk as a read-only transport stream, alongside helper types for
 * byte buffering, message queuing and recording index nodes. TransportDiskReader.Initialize
 * registers a factory that builds readers only for the DISK protocol. OpenAsync must succeed once
 * before GetStream or Connected are used. Close marks the reader as closing and closes the wrapped
 * recording stream, after which GetStream, Connected and any later OpenAsync throw; Dispose
 * releases the underlying file stream. MemoryBuffer tracks one data region followed by free space
 * in a fixed array, and MPSCMessageQueue keeps a queue and two manual-reset events in step under
 * one lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Nito.AsyncEx;
using Proxy.Mono.Transport.PrxNetClient;
using Proxy.Mono.Utility.PrxCom;
using System.Threading;

namespace Proxy.Mono.Transport.TransportDisk
{
    /// <summary>
    /// Data occupies [DataOffset, DataOffset+DataSize) and free space runs from FreeSpaceOffset to
    /// the end. Reads advance DataOffset and writes advance FreeSpaceOffset, so bytes freed by
    /// reads are reclaimed only by Optimize. Example: a 16384-byte buffer after writing 100 and
    /// reading 40 has DataOffset 40, DataSize 60, FreeSpaceOffset 100 and FreeSpaceSize 16284.
    /// </summary>
    internal class MemoryBuffer
    {
        public int DataOffset { get; private set; }  // Offset of data from the beginning of buffer
        public int DataSize { get; private set; }    // Size of data
        public int FreeSpaceOffset { get; private set; }  // Offset of free space from the beginning of buffer
        public int FreeSpaceSize { get; private set; }    // Size of free space in buffer

        public byte[] Buffer { get; private set; }  // Byte array representing the memory buffer

        /// <summary>
        /// The array is allocated once and never resized, so capacity is fixed for the life of the
        /// instance.
        /// </summary>
        public MemoryBuffer(int size = 16 * 1024)
        {
            Buffer = new byte[size];
            Reset();
        }

        public void Reset()
        {
            DataOffset = 0;
            DataSize = 0;
            FreeSpaceOffset = 0;
            FreeSpaceSize = Buffer.Length;
        }

        /// <summary>
        /// Records that the caller consumed size bytes from the front of the data and throws when
        /// that exceeds DataSize; the free-space fields are left unchanged.
        /// </summary>
        public void DataRead(int size)
        {
            if (size > DataSize)
            {
                throw new InvalidOperationException("Wrong buffer operation. Data size is out of range.");
            }
            DataSize -= size;
            DataOffset += size;
        }

        /// <summary>
        /// Records that the caller copied size bytes into Buffer at FreeSpaceOffset and throws when
        /// that exceeds FreeSpaceSize.
        /// </summary>
        public void DataWritten(int size)
        {
            if (size > FreeSpaceSize)
            {
                throw new InvalidOperationException("Wrong buffer operation. Data size is out of range.");
            }
            DataSize += size;
            FreeSpaceSize -= size;
            FreeSpaceOffset += size;
        }

        /// <summary>
        /// Moves the remaining data to offset 0 so the free space becomes one contiguous tail.
        /// Continuing the example, 60 bytes are copied from offset 40 to 0, giving FreeSpaceOffset
        /// 60 and FreeSpaceSize 16324. With no data, nothing is copied but the offsets still reset.
        /// </summary>
        public void Optimize()
        {
            if (DataSize != 0 && DataOffset != 0)
            {
                Array.Copy(Buffer, DataOffset, Buffer, 0, DataSize);
            }
            DataOffset = 0;
            FreeSpaceOffset = DataSize;
            FreeSpaceSize = Buffer.Length - DataSize;
        }
    }

    /// <summary>
    /// Both events are set while messages are pending and reset when the last one is taken, so
    /// blocking and async waiters see the same state. Every change to Messages and to the events
    /// happens under ThisLock.
    /// </summary>
    internal class MPSCMessageQueue<T>
    {
        public bool Empty { get { lock (ThisLock) { return (Messages.Count == 0); } } }

        /// <summary>
        /// Returns true only when signalled within the timeout and the queue is non-empty at the
        /// check. Nothing is removed, so another consumer may take the item before this caller
        /// dequeues.
        /// </summary>
        public bool WaitOne(int msTimeout = Timeout.Infinite)
        {
            if (SignalEvent.WaitOne(msTimeout))
            {
                lock (ThisLock) { return (Messages.Count != 0); }
            }
            return false;
        }

        /// <summary>
        /// Only TimeoutException is caught and turned into false; any other exception reaches the
        /// caller.
        /// </summary>
        public async Task<bool> WaitOneAsync(int msTimeout, CancellationToken cancellationToken = default)
        {
            try
            {
                await SignalEventAsync.WaitAsync().TimeoutAfter(TimeSpan.FromMilliseconds(msTimeout)).Attach(cancellationToken);
                lock (ThisLock) { return (Messages.Count != 0); }
            }
            catch (TimeoutException) { }
            return false;
        }

        /// <summary>
        /// Returns default(T) on timeout or when the queue turns out empty, so a caller cannot tell
        /// that apart from an enqueued default value. After taking an item, the events stay set if
        /// more remain, letting the next waiter proceed.
        /// </summary>
        public T Dequeue(int msTimeout)
        {
            T ret = default;
            if (SignalEvent.WaitOne(msTimeout))
            {
                lock (ThisLock)
                {
                    if (Messages.Count != 0)
                    {
                        ret = Messages.Dequeue();
                    }
                    if (Messages.Count == 0)
                    {
                        SignalEvent.Reset();
                        SignalEventAsync.Reset();
                    }
                    else
                    {
                        SignalEvent.Set();
                        SignalEventAsync.Set();
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Behaves like Dequeue but awaits the async event; a timeout yields default(T) instead of
        /// an exception.
        /// </summary>
        public async Task<T> DequeueAsync(int msTimeout = Timeout.Infinite, CancellationToken cancellationToken = default)
        {
            T ret = default;
            try
            {
                await SignalEventAsync.WaitAsync().TimeoutAfter(TimeSpan.FromMilliseconds(msTimeout)).Attach(cancellationToken);
                lock (ThisLock)
                {
                    if (Messages.Count != 0)
                    {
                        ret = Messages.Dequeue();
                    }
                    if (Messages.Count == 0)
                    {
                        SignalEvent.Reset();
                        SignalEventAsync.Reset();
                    }
                    else
                    {
                        SignalEvent.Set();
                        SignalEventAsync.Set();
                    }
                }
            }
            catch (TimeoutException) { }
            return ret;
        }

        /// <summary>
        /// Adding the item and setting both events share one lock, so a consumer cannot reset the
        /// events between the two steps.
        /// </summary>
        public void Enqueue(T item)
        {
            lock (ThisLock)
            {
                Messages.Enqueue(item);
                SignalEvent.Set();
                SignalEventAsync.Set();
            }
        }

        object ThisLock = new object();
        ManualResetEvent SignalEvent = new ManualResetEvent(false);
        AsyncManualResetEvent SignalEventAsync = new AsyncManualResetEvent(false);
        Queue<T> Messages = new Queue<T>();
    }

    /// <summary>
    /// SizeOf is 8 because the record holds two 4-byte uint fields.
    /// </summary>
    internal class RecSlot
    {
        public uint Pos;
        public uint Time;
        public const int SizeOf = 4 * 2;
    }

    /// <summary>
    /// SizeOf 2 counts only the two byte fields, not the slots. Every slot is created up front so
    /// callers can fill the slots in place.
    /// </summary>
    internal class RecNode
    {
        public byte Level;
        public byte NumberOfSlots;
        public RecSlot[] Slots;
        public const int SizeOf = 2;

        public RecNode(uint slotsPerNode)
        {
            Slots = new RecSlot[slotsPerNode];
            for (int i = 0; i < slotsPerNode; i++)
            {
                Slots[i] = new RecSlot();
            }
        }
    }

    /// <summary>
    /// Nodes and NodePos hold one entry per level, up to GATEWAYREC_MAX_LEVELS (32); Nodes entries
    /// start as null.
    /// </summary>
    internal class RecordingInfo
    {
        public const int GATEWAYREC_SLOTSPERNODE = 4;
        public const int GATEWAYREC_MAX_LEVELS = 32;
        public ushort FileType;
        public uint Version;
        public uint MinVersion;
        public uint RootNodePos;
        public uint SlotsPerNode;
        public uint NodeSize;
        public uint ElapsedTime;
        public uint Levels;
        public ushort ActualProtocol;
        public RecNode[] Nodes;
        public uint[] NodePos;

        public RecordingInfo()
        {
            FileType = 0;
            Version = 0;
            MinVersion = 0;
            RootNodePos = 0;
            SlotsPerNode = 0;
            NodeSize = 0;
            ElapsedTime = 0;
            Levels = 0;
            ActualProtocol = 130;
            Nodes = new RecNode[GATEWAYREC_MAX_LEVELS];
            NodePos = new uint[GATEWAYREC_MAX_LEVELS];
        }
    }

    /// <summary>
    /// Returns null for any protocol other than DISK, so callers must check the result.
    /// </summary>
    public class TransportDiskReaderFactory : ITransportFactory
    {
        public ITransport Create(TransportProtocols Protocol)
        {
            if (Protocol == TransportProtocols.DISK)
            {
                return new TransportDiskReader();
            }
            return null;
        }
    }

    /// <summary>
    /// FileStream and RecordingFileStream are assigned once by OpenAsync, and IsClosing is set once
    /// by Close; all three are read and changed under ThisLock.
    /// </summary>
    public class TransportDiskReader : ITransport
    {
        const ulong LogIdTransport = 256;
        const int RecordingFileNotFoundStatus = -1073430527;

        public static void Initialize()
        {
            TransportManager.Instance.RegisterTransportFactory(TransportProtocols.DISK, new TransportDiskReaderFactory());
        }

        public TransportDiskReader()
        {
            Log.WriteInfo(LogIdTransport, "TransportDiskReader Created");
        }

        /// <summary>
        /// Repeated calls do nothing. Only the underlying file stream is disposed here; the
        /// recording stream is closed through Close.
        /// </summary>
        public void Dispose()
        {
            if (!IsDisposed)
            {
                FileStream?.Dispose();
                IsDisposed = true;
            }
        }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Does all its work synchronously and returns an already-completed task. The checks run in
        /// order: disposed, protocol, file existence, then, under the lock, a second open or an
        /// open after Close.
        /// </summary>
        public Task<TransportConnectionAttributes> OpenAsync(TransportProtocols protocol, string filePath, int flags, ProxyCertError certError, IProgress<NetSessionMgrDef.ProgressState> onProgress = null, CancellationToken cancellationToken = default)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException("TransportDiskReader");
            }
            Log.WriteInfo(LogIdTransport, "TransportDiskReader Protocol: {0}, FilePath: {1}, Flags: {2}", protocol, filePath, flags);

            if (protocol != TransportProtocol)
                throw new UnknownProtocolException();

            // The existence check runs outside the lock, so if the file disappears before opening,
            // the FileStream constructor throws and that error is wrapped below.
            if (!File.Exists(filePath))
            {
                Log.WriteError(LogIdTransport, "OpenAsync Recording file is not found: {0}", filePath);
                throw new PrxNetClientException("Recording file is not found.", RecordingFileNotFoundStatus);
            }

            lock (ThisLock)
            {
                if (FileStream != null || RecordingFileStream != null)
                {
                    Log.WriteError(LogIdTransport, "OpenAsync This instance is already connected or closing.");
                    throw new PrxNetClientException("This instance is already connected or closing.");
                }

                if (IsClosing)
                    throw new PrxNetClientException("This instance is already closed.");

                RecordingFilePath = filePath;
                Flags = flags;

                try
                {
                    FileStream = new FileStream(RecordingFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                    RecordingFileStream = new AsfRecordingFileStream(FileStream);
                }
                catch (Exception ex)
                {
                    Log.WriteError(LogIdTransport, "OpenAsync Got exception: {0}.", ex.Message);
                    // Only the message of the original exception is carried into the wrapping
                    // PrxNetClientException.
                    throw new PrxNetClientException(ex.Message);
                }
            }

            // Reports the file path as the peer name and the Flags value as its port.
            return Task.FromResult(new TransportConnectionAttributes(new PeerConnection() { Protocol = TransportProtocols.DISK, Address = new PeerAddress() { Name = RecordingFilePath, Port = Flags } }, null));
        }

        /// <summary>
        /// Repeated calls return early once IsClosing is set. The stream reference is copied under
        /// the lock and closed outside it, so a slow close does not hold ThisLock. Calling Close
        /// before OpenAsync only sets the flag, and a later OpenAsync then fails as already closed.
        /// </summary>
        public void Close(bool Terminate = false)
        {
            Log.WriteInfo(LogIdTransport, "Close Called");
            AsfRecordingFileStream copyOfStream = null;
            lock (ThisLock)
            {
                if (IsClosing)
                    return;
                IsClosing = true;
                copyOfStream = RecordingFileStream;
            }

            if (copyOfStream != null)
            {
                copyOfStream.Close();
            }
        }

        public bool AllowUntrustedCertificate
        {
            get;
            set;
        }

        public bool Connected
        {
            get
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException("TransportDiskReader");
                }

                lock (ThisLock)
                {
                    if (IsClosing)
                        throw new TransportClosedException();
                }
                // The recording stream's state is read after the lock is released.
                return RecordingFileStream.Connected;
            }
        }

        /// <summary>
        /// Returns the same wrapped recording stream on every call, cast to Stream.
        /// </summary>
        public Stream GetStream()
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException("TransportDiskReader");
            }

            lock (ThisLock)
            {
                if (IsClosing)
                    throw new TransportClosedException();
                return (Stream)RecordingFileStream;
            }
        }
        public TransportProtocols TransportProtocol
        {
            get { return TransportProtocols.DISK; }
        }
        /// <summary>
        /// Always false, since this transport only reads.
        /// </summary>
        public bool NeedFlush
        {
            get { return false; }
        }
        public bool FlushAfterEveryWrite
        {
            get;
            set;
        }

        string RecordingFilePath { get; set; }
        int Flags { get; set; }
        object ThisLock = new object();
        Stream FileStream { get; set; }
        AsfRecordingFileStream RecordingFileStream { get; set; }
        bool IsClosing { get; set; }

        Utility.SymeVio.InstanceLogger instanceLogger;
        /// <summary>
        /// The logger is created on first use and bound to this instance.
        /// </summary>
        Utility.SymeVio.InstanceLogger Log
        {
            get
            {
                if (instanceLogger == null)
                    instanceLogger = new Utility.SymeVio.InstanceLogger(Debug.Log, this);

                return instanceLogger;
            }
        }
    }
}
