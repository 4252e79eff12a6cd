/*
 * Converts integers between host values and big-endian byte order using shifts, so results do not
 * depend on the machine's byte order. Each type has three overloads: one reverses a value's bytes,
 * one reads a big-endian value from a buffer at an offset, and one writes a value big-endian at an
 * offset. The 32- and 64-bit readers and reversers are built from two calls on the next narrower
 * type.
 */
using System;
using System.Linq;

namespace Proxy.Mono.Transport.Websockets
{
    /// <summary>
    /// Defines convertions for integral types from/to buffered (serialized) values.
    /// 
    /// Input value is read, converted and placed in the destination buffer with specified offset. Or 
    /// input value is taken from the source buffer, converted and placed in the destination variable.
    /// </summary>
    class Utils
    {
        /// <summary>
        /// Reverses the two bytes: 0x1234 becomes 0x3412. Masking after the arithmetic shift keeps
        /// the high byte of a negative value from spreading its sign bits.
        /// </summary>
        public static short SwapInt16(short v)
        {
            return (short)( ((v & 0xFF) << 8) | ((v >> 8) & 0xFF) );
        }

        /// <summary>
        /// Reads the first byte as the high byte. Bytes {0xFF, 0xFE} give 0xFFFE, which the cast
        /// wraps to -2.
        /// </summary>
        public static short SwapInt16(byte[] buffer, int offset)
        {
            return (short)( ( buffer[offset] << 8) | (buffer[offset + 1]) );
        }

        /// <summary>
        /// Writes the high byte first, the inverse of the reader above.
        /// </summary>
        public static void SwapInt16(byte[] buffer, int offset, short v)
        {
            buffer[offset + 1] = (byte)(v & 0xFF);
            buffer[offset] = (byte)((v >> 8) & 0xFF);
        }

        public static UInt16 SwapUInt16(UInt16 v)
        {
            return (UInt16)(((v & 0xFF) << 8) | ((v >> 8) & 0xFF));
        }

        public static UInt16 SwapUInt16(byte[] buffer, int offset)
        {
            return (UInt16)((buffer[offset] << 8) | (buffer[offset + 1]));
        }

        public static void SwapUInt16(byte[] buffer, int offset, UInt16 v)
        {
            buffer[offset + 1] = (byte)(v & 0xFF);
            buffer[offset] = (byte)((v >> 8) & 0xFF);
        }

        /// <summary>
        /// The swapped low half goes to the top: 0x11223344 yields 0x4433 shifted left by 16
        /// combined with 0x2211, giving 0x44332211. Masking with 0xFFFF stops a negative short from
        /// sign-extending over the other half.
        /// </summary>
        public static int SwapInt32(int v)
        {
            return ((SwapInt16((short)v) & 0xFFFF) << 16 | (SwapInt16((short)(v>>16)) & 0xFFFF));
        }

        /// <summary>
        /// Reads the high 16 bits from offset and the low 16 bits from offset + 2.
        /// </summary>
        public static int SwapInt32(byte[] buffer, int offset)
        {
            return ((SwapInt16(buffer,offset) & 0xFFFF) << 16 | (SwapInt16(buffer,offset+2) & 0xFFFF));
        }

        /// <summary>
        /// Writes the most significant byte at offset, down to the least significant at offset + 3.
        /// </summary>
        public static void SwapInt32(byte[] buffer, int offset, int v)
        {
            buffer[offset + 3] = (byte)(v & 0xFF);
            buffer[offset + 2] = (byte)((v >> 8) & 0xFF);
            buffer[offset + 1] = (byte)((v >> 16) & 0xFF);
            buffer[offset + 0] = (byte)((v >> 24) & 0xFF);
        }

        public static UInt32 SwapUInt32(UInt32 v)
        {
            return ((SwapUInt16((UInt16)v) & 0xFFFFu) << 16 | (SwapUInt16((UInt16)(v >> 16)) & 0xFFFFu));
        }

        public static UInt32 SwapUInt32(byte[] buffer, int offset)
        {
            return ((SwapUInt16(buffer, offset) & 0xFFFFu) << 16 | (SwapUInt16(buffer, offset + 2) & 0xFFFFu));
        }

        public static void SwapUInt32(byte[] buffer, int offset, UInt32 v)
        {
            buffer[offset + 3] = (byte)(v & 0xFF);
            buffer[offset + 2] = (byte)((v >> 8) & 0xFF);
            buffer[offset + 1] = (byte)((v >> 16) & 0xFF);
            buffer[offset + 0] = (byte)((v >> 24) & 0xFF);
        }


        /// <summary>
        /// Same construction as SwapInt32 with 32-bit halves. The 0xFFFFFFFFL mask keeps a negative
        /// int from sign-extending into the upper half.
        /// </summary>
        public static Int64 SwapInt64(Int64 v)
        {
            return ((SwapInt32((int)v) & 0xFFFFFFFFL) << 32 | (SwapInt32((int)(v >> 32)) & 0xFFFFFFFFL));
        }

        /// <summary>
        /// The high 32 bits come from offset and the low 32 bits from offset + 4.
        /// </summary>
        public static Int64 SwapInt64(byte[] buffer, int offset)
        {
            return ((SwapInt32(buffer, offset) & 0xFFFFFFFFL) << 32 | (SwapInt32(buffer, offset + 4) & 0xFFFFFFFFL));
        }

        public static void SwapInt64(byte[] buffer, int offset, Int64 v)
        {
            buffer[offset + 7] = (byte)(v & 0xFF);
            buffer[offset + 6] = (byte)((v >> 8) & 0xFF);
            buffer[offset + 5] = (byte)((v >> 16) & 0xFF);
            buffer[offset + 4] = (byte)((v >> 24) & 0xFF);
            buffer[offset + 3] = (byte)((v >> 32) & 0xFF);
            buffer[offset + 2] = (byte)((v >> 40) & 0xFF);
            buffer[offset + 1] = (byte)((v >> 48) & 0xFF);
            buffer[offset + 0] = (byte)((v >> 56) & 0xFF);
        }

        /// <summary>
        /// Unsigned types need no sign handling, but the masks mirror the signed version.
        /// </summary>
        public static UInt64 SwapUInt64(UInt64 v)
        {
            return ((SwapUInt32((UInt32)v) & 0xFFFFFFFFUL) << 32 | (SwapUInt32((UInt32)(v >> 32)) & 0xFFFFFFFFUL));
        }

        public static UInt64 SwapUInt64(byte[] buffer, int offset)
        {
            return ((SwapUInt32(buffer, offset) & 0xFFFFFFFFUL) << 32 | (SwapUInt32(buffer, offset + 4) & 0xFFFFFFFFUL));
        }

        public static void SwapUInt64(byte[] buffer, int offset, UInt64 v)
        {
            buffer[offset + 7] = (byte)(v & 0xFF);
            buffer[offset + 6] = (byte)((v >> 8) & 0xFF);
            buffer[offset + 5] = (byte)((v >> 16) & 0xFF);
            buffer[offset + 4] = (byte)((v >> 24) & 0xFF);
            buffer[offset + 3] = (byte)((v >> 32) & 0xFF);
            buffer[offset + 2] = (byte)((v >> 40) & 0xFF);
            buffer[offset + 1] = (byte)((v >> 48) & 0xFF);
            buffer[offset + 0] = (byte)((v >> 56) & 0xFF);
        }

    } // class Utils
}
