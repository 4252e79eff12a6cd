/*
 * Computes MD5 digests incrementally. HashCore collects input into 64-byte blocks and passes each
 * full block to Transform, which mixes it into the four-word state. HashFinal pads the remaining
 * bytes, appends the message length and reads the state out as the 16-byte digest. Initialize
 * resets the state, buffer count and length. The constructor calls it, and it must run again
 * before another message is hashed, because HashFinal leaves the final state in place.
 */
using System;
using System.Security.Cryptography;

namespace Proxy.Common.Utils
{
    /// <summary>
    /// MD5 (RFC 1321) written in managed code, so hashing does not depend on the platform's MD5
    /// provider.
    /// </summary>
    public class MD5Managed : MD5
    {
        /// <summary>
        /// Left-rotation amounts for the 64 steps, with four values repeated through each of the
        /// four 16-step rounds.
        /// </summary>
        private static readonly int[] S = {
            7, 12, 17, 22, 7, 12, 17, 22, 7, 12, 17, 22, 7, 12, 17, 22,
            5, 9, 14, 20, 5, 9, 14, 20, 5, 9, 14, 20, 5, 9, 14, 20,
            4, 11, 16, 23, 4, 11, 16, 23, 4, 11, 16, 23, 4, 11, 16, 23,
            6, 10, 15, 21, 6, 10, 15, 21, 6, 10, 15, 21, 6, 10, 15, 21 };

        /// <summary>
        /// Per-step additive constants, filled once by the static constructor and shared by all
        /// instances.
        /// </summary>
        private static readonly uint[] K = new uint[64];

        /// <summary>
        /// The four running words, updated after every full block and read out in HashFinal.
        /// </summary>
        private uint[] state = new uint[4];
        private byte[] buffer = new byte[64];
        /// <summary>
        /// Count of bytes waiting in buffer, always 0 to 63 between calls.
        /// </summary>
        private int bufferLength;
        /// <summary>
        /// Total message length in bytes; HashFinal turns it into bits.
        /// </summary>
        private ulong totalLength;

        static MD5Managed()
        {
            for (int i = 0; i < 64; i++)
            {
                // Each entry is floor(|sin(i+1)| × 2^32); for example, i = 0 gives sin(1) ≈
                // 0.84147 × 4294967296 ≈ 3614090360.
                K[i] = (uint)(long)Math.Floor(Math.Abs(Math.Sin(i + 1)) * 4294967296.0);
            }
        }

        public MD5Managed()
        {
            this.Initialize();
        }

        public override void Initialize()
        {
            // The standard MD5 starting words; Initialize puts them back so a new message starts
            // from the same point.
            this.state[0] = 0x67452301;
            this.state[1] = 0xefcdab89;
            this.state[2] = 0x98badcfe;
            this.state[3] = 0x10325476;
            this.bufferLength = 0;
            this.totalLength = 0;
        }

        protected override void HashCore(byte[] array, int ibStart, int cbSize)
        {
            // Counted before copying, so the length includes every byte passed in, whether or not
            // its block has been transformed yet.
            this.totalLength += (ulong)cbSize;
            for (int i = ibStart; i < ibStart + cbSize; i++)
            {
                // Bytes are copied one at a time, so input split across many calls gives the same
                // blocks as one large call.
                this.buffer[this.bufferLength++] = array[i];
                if (this.bufferLength == 64)
                {
                    this.Transform(this.buffer);
                    this.bufferLength = 0;
                }
            }
        }

        protected override byte[] HashFinal()
        {
            // Pad with 0x80 and zeros to 56 bytes modulo 64, then append the bit length.
            ulong bitLength = this.totalLength * 8;
            // Example: 10 buffered bytes give padLength 46, and 46 + 8 = 54 bytes complete one
            // 64-byte block. 60 buffered bytes give padLength 60, so 68 bytes spill into a second
            // block.
            int padLength = (this.bufferLength < 56) ? (56 - this.bufferLength) : (120 - this.bufferLength);
            byte[] padding = new byte[padLength + 8];
            padding[0] = 0x80;
            for (int i = 0; i < 8; i++)
            {
                // The 64-bit bit length is written least significant byte first.
                padding[padLength + i] = (byte)(bitLength >> (8 * i));
            }
            // Run through HashCore so the padding triggers the final Transforms. totalLength grows
            // here, but bitLength was taken before, and bufferLength ends at zero.
            this.HashCore(padding, 0, padding.Length);

            byte[] hash = new byte[16];
            for (int i = 0; i < 16; i++)
            {
                // Each state word is emitted least significant byte first, word 0 first, giving 16
                // bytes.
                hash[i] = (byte)(this.state[i / 4] >> (8 * (i % 4)));
            }
            return hash;
        }

        private void Transform(byte[] block)
        {
            uint[] m = new uint[16];
            for (int i = 0; i < 16; i++)
            {
                // Splits the block into sixteen 32-bit message words read four bytes at a time.
                m[i] = BitConverter.ToUInt32(block, i * 4);
            }

            uint a = this.state[0], b = this.state[1], c = this.state[2], d = this.state[3];
            for (int i = 0; i < 64; i++)
            {
                uint f;
                int g;
                // Each round has its own mixing function and its own order of message words; for
                // example, step 17 uses word (5 × 17 + 1) % 16 = 6.
                if (i < 16) { f = (b & c) | (~b & d); g = i; }
                else if (i < 32) { f = (d & b) | (~d & c); g = (5 * i + 1) % 16; }
                else if (i < 48) { f = b ^ c ^ d; g = (3 * i + 5) % 16; }
                else { f = c ^ (b | ~d); g = (7 * i) % 16; }

                // The registers rotate one place each step: the old d becomes a, and only b
                // receives the new mixed value.
                uint temp = d;
                d = c;
                c = b;
                uint sum = a + f + K[i] + m[g];
                // Rotates sum left by S[i] bits and adds the result to b.
                b = b + ((sum << S[i]) | (sum >> (32 - S[i])));
                a = temp;
            }

            // Adding the block's result to the previous state chains the blocks together.
            this.state[0] += a;
            this.state[1] += b;
            this.state[2] += c;
            this.state[3] += d;
        }
    }
}
