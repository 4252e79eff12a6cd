/*
 * Carries whole ASF messages over a stream that has already been negotiated. Senders on any thread
 * serialize on writeLock, which also guards the closed flag. Receiving has no lock, because the
 * buffer and its start and end offsets belong to the single reader. Close sets the flag under the
 * lock, then closes the transport and disposes the stream outside it; that unblocks a pending
 * Read, and Fill then reports end of stream instead of rethrowing.
 */
using System;
using System.IO;
using Proxy.Mono.Transport.PrxNetClient.Asf;

namespace Proxy.Mono.Transport.PrxNetClient
{
    /// <summary>
    /// A negotiated connection carrying ASF messages: whole messages are written under one lock,
    /// and read one at a time by the session's reader.
    /// </summary>
    internal sealed class AsfChannel
    {
        readonly ITransport transport;
        readonly Stream stream;
        readonly object writeLock = new object();
        /// <summary>
        /// Receive buffer. Bytes from start up to end have been read from the stream but not yet
        /// returned as messages. A message whose length comes from its second byte is at most 255 +
        /// 2 = 257 bytes.
        /// </summary>
        readonly byte[] buffer = new byte[65536];
        int start;
        int end;
        /// <summary>
        /// Volatile so that the reader thread sees a Close made on another thread without taking
        /// writeLock.
        /// </summary>
        volatile bool closed;

        public AsfChannel(ITransport transport, Stream stream)
        {
            this.transport = transport;
            this.stream = stream;
        }

        public bool Closed { get { return closed; } }

        public ITransport Transport { get { return transport; } }

        /// <summary>
        /// Writes whole messages.
        /// </summary>
        /// <exception cref="TransportClosedException">The channel is closed.</exception>
        public void Send(byte[] messages)
        {
            lock (writeLock)
            {
                // Checked inside the lock, so no write can begin after Close has set the flag.
                if (closed)
                {
                    throw new TransportClosedException();
                }
                try
                {
                    stream.Write(messages, 0, messages.Length);
                    stream.Flush();
                }
                catch (Exception e) when (!(e is PrxNetClientException))
                {
                    // Any other failure is wrapped with the write-fault HRESULT; exceptions that
                    // are already PrxNetClientException pass through unchanged.
                    throw new PrxNetClientException("Write to the peer failed: " + e.Message, HResults.HRESULT_NET_WRITE_FAULT);
                }
            }
        }

        /// <summary>
        /// Sends and reports whether it could.
        /// </summary>
        public bool TrySend(byte[] messages)
        {
            try
            {
                Send(messages);
                return true;
            }
            catch (Exception e)
            {
                // Every failure, a closed channel included, is logged and turned into false.
                Proxy.Debug.Log.WriteInfo(Proxy.Debug.TraceLevel, "AsfChannel.TrySend failed: {0}", e.Message);
                return false;
            }
        }

        /// <summary>
        /// The next whole message; null at the end of the connection.
        /// </summary>
        public byte[] Receive()
        {
            if (!Fill(1))
            {
                return null;
            }
            // The first byte is the message type, and the type decides the size.
            byte type = buffer[start];
            int size = AsfWire.FixedSize(type);
            // Size 0 marks a variable-length message whose second byte counts the bytes after the
            // two-byte header; 0x05 there means a 7-byte message.
            if (size == 0)
            {
                if (!Fill(2))
                {
                    // The stream ended inside a message. That is a protocol error, unlike an end
                    // before any type byte, which returns null.
                    throw new AsfProtocolError();
                }
                size = buffer[start + 1] + 2;
            }
            if (!Fill(size))
            {
                throw new AsfProtocolError();
            }
            byte[] message = new byte[size];
            Buffer.BlockCopy(buffer, start, message, 0, size);
            // Consumed bytes stay in the buffer until Fill compacts it.
            start += size;
            return message;
        }

        /// <summary>
        /// Makes at least count bytes available at start; false if the stream ends first.
        /// </summary>
        bool Fill(int count)
        {
            while (end - start < count)
            {
                // Compacts only when more bytes are needed, moving the unread tail to the front so
                // the read below gets as much room as possible.
                if (start > 0)
                {
                    Buffer.BlockCopy(buffer, start, buffer, 0, end - start);
                    end -= start;
                    start = 0;
                }
                int n;
                try
                {
                    n = stream.Read(buffer, end, buffer.Length - end);
                }
                catch (Exception)
                {
                    // A Read that fails because Close disposed the stream is treated as an
                    // ordinary end, not an error.
                    if (closed)
                    {
                        return false;
                    }
                    throw;
                }
                // Read returns 0 at end of stream.
                if (n <= 0)
                {
                    return false;
                }
                end += n;
            }
            return true;
        }

        public void Close(bool terminate)
        {
            lock (writeLock)
            {
                if (closed)
                {
                    return;
                }
                // Only the first call gets past this point; later calls return at once, so closing
                // twice does nothing more.
                closed = true;
            }
            try
            {
                // Transport errors are only logged, so the stream is still disposed; errors from
                // Dispose are swallowed.
                transport.Close(terminate);
            }
            catch (Exception e)
            {
                Proxy.Debug.Log.WriteInfo(Proxy.Debug.TraceLevel, "AsfChannel.Close: {0}", e.Message);
            }
            try
            {
                stream.Dispose();
            }
            catch (Exception)
            {
            }
        }
    }
}
