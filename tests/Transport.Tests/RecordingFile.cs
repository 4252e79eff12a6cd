using System;
using System.Collections.Generic;
using Proxy.Mono.Transport.PrxNetClient.Asf;

namespace Transport.Tests
{
    /// <summary>
    /// Builds the small recording file the disk transport tests play (Session.Tests links this file).
    /// </summary>
    internal static class RecordingFile
    {
        internal static byte[] Time(uint milliseconds)
        {
            return Concat(new byte[] { 0xFE }, BitConverter.GetBytes(milliseconds));
        }

        internal static byte[] Index(FILEOP op, byte[] value)
        {
            return Concat(new byte[] { 0xFA, (byte)(1 + value.Length), (byte)op }, value);
        }

        /// <summary>
        /// A header, two blocks (A at 0 ms holding the given data messages and a tick, B at
        /// blockBTime hundredths, 100 ms unless given, holding its own data or "de"), 400 ms more
        /// to the end, and a one-level index whose root node has a slot for each block.
        /// </summary>
        internal static byte[] Recording(byte[] blockAData, byte[] blockBData = null, byte blockBTime = 10)
        {
            var header = new List<byte[]>
            {
                Index(FILEOP.FILEOP_FILETYPE, BitConverter.GetBytes((ushort)0)),
                Index(FILEOP.FILEOP_VERSION, BitConverter.GetBytes(3u)),
                Index(FILEOP.FILEOP_MIN_VERSION, BitConverter.GetBytes(3u)),
                Index(FILEOP.FILEOP_SLOTS_PER_NODE, BitConverter.GetBytes(2u)),
                Index(FILEOP.FILEOP_ELAPSED_TIME, BitConverter.GetBytes(blockBTime + 40u)),
                null, // root node position, filled in below
                Index(FILEOP.FILEOP_END_OF_HEADER, new byte[0]),
            };
            int headerLength = 0;
            foreach (byte[] message in header)
            {
                headerLength += message == null ? 7 : message.Length;
            }

            byte[] blockA = Concat(new byte[] { 0xFB, 1 }, Time(0), blockAData, new byte[] { 0xFF, blockBTime });
            byte[] blockBBytes = Concat(new byte[] { 0xFB, 1 }, Time(blockBTime * 10u), blockBData ?? new byte[] { 2, (byte)'d', (byte)'e' });
            long blockA_pos = headerLength;
            long blockB = blockA_pos + blockA.Length;
            long nodeMessage = blockB + blockBBytes.Length;

            // Level 0 (leaf), 2 slots of (position, time in hundredths).
            byte[] node = Concat(new byte[] { 0, 2 },
                                 BitConverter.GetBytes((uint)blockA_pos), BitConverter.GetBytes(0u),
                                 BitConverter.GetBytes((uint)blockB), BitConverter.GetBytes((uint)blockBTime));
            // The node lies after the type, length and subcode bytes of its index message.
            header[5] = Index(FILEOP.FILEOP_ROOT_NODE_POS, BitConverter.GetBytes((uint)(nodeMessage + 3)));

            var parts = new List<byte[]>(header) { blockA, blockBBytes, Index(FILEOP.FILEOP_NODE, node) };
            return Concat(parts.ToArray());
        }

        internal static byte[] Concat(params byte[][] parts)
        {
            var all = new List<byte>();
            foreach (byte[] part in parts)
            {
                all.AddRange(part);
            }
            return all.ToArray();
        }
    }
}
