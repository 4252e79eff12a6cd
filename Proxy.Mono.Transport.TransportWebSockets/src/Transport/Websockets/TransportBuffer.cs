/*
 * Byte buffer with a reserved front area of HeaderSize bytes, followed by a data window between
 * DataBegin and DataEnd. Producers write into FreeSpace() and then call PushBack with the count
 * written. Consumers read Data() and then call PopFront with the count used. Header(n) exposes the
 * n bytes just before the data, so a transport header can be written in front of the payload
 * without moving it. DataBegin never drops below HeaderSize, so any n up to HeaderSize stays
 * inside the array.
 */
using System;

namespace Proxy.Mono.Transport.Websockets
{
    public class TransportBuffer
    {
        public TransportBuffer(int totalSpace, int headerSize = 0)
        {
            TotalSpace = totalSpace;
            HeaderSize = headerSize;
            Buffer = new byte[TotalSpace];

            Clear();
        }

        public int TotalSpace { get; private set; }  /* size of the buffer */
        public int HeaderSize { get; private set; }  /* size of the transport header */
        public int DataSize { get { return DataEnd - DataBegin; } }
        public int AvailableSpace { get { return TotalSpace - DataEnd; } }
        /// <summary>
        /// Counts the consumed space at the front plus the tail. Example: TotalSpace 100,
        /// HeaderSize 10, DataBegin 30, DataEnd 60 gives 20 + 40 = 60.
        /// </summary>
        public int TotalAvailableSpace { get { return DataBegin - HeaderSize + (TotalSpace - DataEnd); } }

        private int DataBegin { get; set; }
        private int DataEnd { get; set; }

        private byte[] Buffer { get; set; }

        int DataBufferBegin { get { return HeaderSize; } }
        public void Clear()
        {
            DataBegin = DataBufferBegin;
            DataEnd = DataBufferBegin;
        }
        /// <summary>
        /// Slides the data back to HeaderSize to reclaim consumed front space. In the example above
        /// the data moves to 10..40, and the method returns 60.
        /// </summary>
        public int Optimize()
        {
            // Get the size of data in the buffer...
            int dataSize = DataSize;
            if (dataSize != 0)
            {
                // Move stored data to the 0 of data...
                Array.Copy(Buffer, DataBegin, Buffer, DataBufferBegin, dataSize);
                DataBegin = DataBufferBegin;
                DataEnd = DataBegin + dataSize;
            }
            else
            {
                Clear();
            }
            // Return size of free space in the end of buffer...
            return AvailableSpace;
        }

        /// <summary>
        /// Takes the bytes directly before DataBegin, which after PopFront may overlap bytes that
        /// were already consumed.
        /// </summary>
        public ArraySegment<byte> Header(int headerSize)
        {
            if (headerSize > HeaderSize) { throw new ArgumentOutOfRangeException("Wrong header size."); }
            return new ArraySegment<byte>(Buffer, DataBegin - headerSize, headerSize);
        }

        public ArraySegment<byte> Data() { return new ArraySegment<byte>(Buffer, DataBegin, DataSize); }

        public ArraySegment<byte> HeaderAndData(int headerSize)
        {
            if (headerSize > HeaderSize) { throw new ArgumentOutOfRangeException("Wrong header size."); }
            return new ArraySegment<byte>(Buffer, DataBegin - headerSize, headerSize + DataSize);
        }

        public ArraySegment<byte> FreeSpace() { return new ArraySegment<byte>(Buffer, DataEnd, AvailableSpace); }

        /// <summary>
        /// PushBack only moves DataEnd, so the caller must already have written those bytes through
        /// FreeSpace().
        /// </summary>
        public void PushBack(int size)
        {
            if (size > AvailableSpace) { throw new ArgumentOutOfRangeException("Wrong data size."); }
            DataEnd += size;
        }

        public void PopFront(int size)
        {
            if (size > DataSize) { throw new ArgumentOutOfRangeException("Wrong data size."); }
            DataBegin += size;
        }
    }
}
