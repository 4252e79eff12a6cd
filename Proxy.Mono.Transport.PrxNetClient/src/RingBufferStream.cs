using System;
using System.IO;
using System.Threading;

namespace Proxy.Mono.Transport.PrxNetClient
{
    /// <summary>
    /// A pipe between one writer and one reader over a ring of bytes. Read blocks until data is
    /// there (and returns what there is, at most count), or until the stream is completed or its
    /// operations cancelled, when it returns 0. Write blocks while the ring is full, unless the
    /// stream may grow. Length is the number of bytes waiting to be read; Position counts the
    /// bytes read so far.
    /// </summary>
    public class RingBufferStream : Stream
    {
        readonly object sync = new object();
        readonly bool growable;
        byte[] ring;
        int head;
        int count;
        long bytesRead;
        bool cancelled;
        bool completed;

        public RingBufferStream(int Capacity)
            : this(Capacity, false)
        {
        }

        /// <param name="Capacity">Bytes the ring holds at first.</param>
        /// <param name="Growable">Write enlarges the ring instead of waiting for room.</param>
        public RingBufferStream(int Capacity, bool Growable)
        {
            if (Capacity <= 0)
            {
                throw new ArgumentOutOfRangeException("Capacity");
            }
            ring = new byte[Capacity];
            growable = Growable;
        }

        public override bool CanRead { get { return true; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return true; } }

        /// <summary>
        /// Bytes written and not yet read.
        /// </summary>
        public override long Length
        {
            get { lock (sync) { return count; } }
        }

        /// <summary>
        /// Bytes read since the stream was made; setting it is not supported.
        /// </summary>
        public override long Position
        {
            get { lock (sync) { return bytesRead; } }
            set { throw new NotSupportedException(); }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }
            if (offset < 0 || count < 0 || offset + count > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("count");
            }
            if (count == 0)
            {
                return 0;
            }

            lock (sync)
            {
                while (this.count == 0)
                {
                    if (cancelled || completed)
                    {
                        return 0;
                    }
                    Monitor.Wait(sync);
                }
                if (cancelled)
                {
                    return 0;
                }

                int n = Math.Min(count, this.count);
                int first = Math.Min(n, ring.Length - head);
                Buffer.BlockCopy(ring, head, buffer, offset, first);
                if (n > first)
                {
                    Buffer.BlockCopy(ring, 0, buffer, offset + first, n - first);
                }
                head = (head + n) % ring.Length;
                this.count -= n;
                bytesRead += n;
                Monitor.PulseAll(sync);
                return n;
            }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }
            if (offset < 0 || count < 0 || offset + count > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            lock (sync)
            {
                while (count > 0)
                {
                    if (cancelled)
                    {
                        throw new OperationCanceledException("The ring buffer's operations were cancelled.");
                    }
                    if (completed)
                    {
                        throw new ObjectDisposedException(GetType().Name, "The ring buffer was completed.");
                    }

                    if (growable && ring.Length - this.count < count)
                    {
                        Grow(this.count + count);
                    }

                    int free = ring.Length - this.count;
                    if (free == 0)
                    {
                        Monitor.Wait(sync);
                        continue;
                    }

                    int n = Math.Min(free, count);
                    int tail = (head + this.count) % ring.Length;
                    int first = Math.Min(n, ring.Length - tail);
                    Buffer.BlockCopy(buffer, offset, ring, tail, first);
                    if (n > first)
                    {
                        Buffer.BlockCopy(buffer, offset + first, ring, 0, n - first);
                    }
                    this.count += n;
                    offset += n;
                    count -= n;
                    Monitor.PulseAll(sync);
                }
            }
        }

        void Grow(int needed)
        {
            int size = ring.Length;
            while (size < needed)
            {
                size *= 2;
            }
            byte[] larger = new byte[size];
            int first = Math.Min(count, ring.Length - head);
            Buffer.BlockCopy(ring, head, larger, 0, first);
            Buffer.BlockCopy(ring, 0, larger, first, count - first);
            ring = larger;
            head = 0;
        }

        /// <summary>
        /// Ends every blocked and later Read (returning 0) and Write (throwing) until ResetCancel.
        /// </summary>
        public void CancelCurrentOperations()
        {
            lock (sync)
            {
                cancelled = true;
                Monitor.PulseAll(sync);
            }
        }

        public void ResetCancel()
        {
            lock (sync)
            {
                cancelled = false;
            }
        }

        /// <summary>
        /// Marks the end of the data: the reader gets what is left, then 0.
        /// </summary>
        public void CompleteWriting()
        {
            lock (sync)
            {
                completed = true;
                Monitor.PulseAll(sync);
            }
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CompleteWriting();
            }
            base.Dispose(disposing);
        }
    }
}
