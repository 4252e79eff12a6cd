/*
 * Wraps a ring buffer stream so that every read reports the stream's position to one registered
 * receiver, however many bytes were read.
 */
using Proxy.Mono.Transport.PrxNetClient;
using System;

namespace Proxy.Mono.ClientSDK.PrxRC
{
    public class RingBufferStreamWithReadTracking : RingBufferStream
    {
        private IRingBufferStreamWithReadTrackingReceiver receiver;

        /// <summary>
        /// The default capacity is 4096, and both constructors start with no receiver.
        /// </summary>
        public RingBufferStreamWithReadTracking() : base(4096)
        {
            receiver = null;
        }

        public RingBufferStreamWithReadTracking(int Capacity) : base(Capacity)
        {
            receiver = null;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            int Result = base.Read(buffer, offset, count);
            // The receiver is notified even when the base read returns 0 bytes.
            NotifyBytesRead();
            return Result;
        }

        public void SetReceiver(IRingBufferStreamWithReadTrackingReceiver Receiver)
        {
            // Only one receiver can be registered at a time, so ClearReceiver must be called
            // before another can be set.
            if (receiver != null)
                throw new Exception("IRingBufferStreamWithReadTrackingReceiver already defined");
            receiver = Receiver;
        }

        public void ClearReceiver()
        {
            receiver = null;
        }

        private void NotifyBytesRead()
        {
            // Copying the field first means a ClearReceiver between the null check and the call
            // cannot make this call through null.
            IRingBufferStreamWithReadTrackingReceiver Receiver = receiver;
            if (Receiver != null) Receiver.BytesRead(Position);
        }

        public delegate void BytesReadEventHandler(Int32 ByteCount, long CurrentPosition);
    }
}
