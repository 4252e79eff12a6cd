using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Proxy.Mono.ClientSDK.PrxRC;
using static Transport.Tests.RecordingFile;

namespace Viewer.Tests
{
    /// <summary>
    /// Builds the screen stream a host sends: commands of the SSP2007 protocol after the switch
    /// to it, and the recording's data messages that carry them.
    /// </summary>
    static class ScreenData
    {
        /// <summary>
        /// CMD_OSMODE OS_SSP2007: the decoder leaves its DOS mode.
        /// </summary>
        public static readonly byte[] OsModeSsp2007 = { 0xFF, 0x03 };

        static byte[] Command(SSP2007Protocol.Opcode opcode, params uint[] body)
        {
            var s = new MemoryStream();
            var w = new BinaryWriter(s);
            w.Write((byte)opcode);
            w.Write((uint)(body.Length * 4));
            foreach (uint v in body)
            {
                w.Write(v);
            }
            return s.ToArray();
        }

        public static byte[] Enable(int width, int height, int bits)
        {
            return Command(SSP2007Protocol.Opcode.OPC_SSP2007_ENABLE, 1, (uint)width, (uint)height, (uint)bits, 0, 0, 0, 0);
        }

        /// <summary>
        /// The desktop's layout: its bounds (left, top, right, bottom), then one monitor of the
        /// whole screen (left, top, width, height).
        /// </summary>
        public static byte[] ClipRegion(int width, int height)
        {
            return Command(SSP2007Protocol.Opcode.OPC_SSP2007_SETDESKTOPCLIPRGN, 2, 0, 0, (uint)width, (uint)height, 0, 0, (uint)width, (uint)height);
        }

        public static byte[] Complete()
        {
            return Command(SSP2007Protocol.Opcode.OPC_SSP2007_SCREENCOMPLETE);
        }

        /// <summary>
        /// A whole rectangle in one START_PARTIAL_SCREENDATA.
        /// </summary>
        public static byte[] Rect(uint pictureType, int left, int top, int right, int bottom, byte[] data)
        {
            byte[] head = Command(SSP2007Protocol.Opcode.OPC_SSP2007_START_PARTIAL_SCREENDATA,
                (uint)data.Length, pictureType, (uint)left, (uint)top, (uint)right, (uint)bottom, 0, (uint)data.Length);
            return Concat(head, data);
        }

        public static byte[] Jpeg(Color color, int width, int height)
        {
            using (var bitmap = new Bitmap(width, height))
            using (var g = Graphics.FromImage(bitmap))
            {
                g.Clear(color);
                var s = new MemoryStream();
                bitmap.Save(s, ImageFormat.Jpeg);
                return s.ToArray();
            }
        }

        /// <summary>
        /// Hextile tiles of one background colour: the first tile sets it, the others keep it.
        /// </summary>
        public static byte[] Hextile(byte[] pixel, int width, int height)
        {
            int tiles = ((width + 15) / 16) * ((height + 15) / 16);
            var data = new List<byte> { 0x02 };
            data.AddRange(pixel);
            data.AddRange(new byte[tiles - 1]);
            return data.ToArray();
        }

        /// <summary>
        /// What a host sends at each start of its screen medium: the protocol switch, the mode and
        /// one full picture.
        /// </summary>
        public static byte[] Frame(Color color, int width, int height)
        {
            return Concat(OsModeSsp2007, Enable(width, height, 32), Rect(3, 0, 0, width, height, Jpeg(color, width, height)), Complete());
        }

        /// <summary>
        /// A frame as a recording holds it, cut into ASF data messages.
        /// </summary>
        public static byte[] RecordedFrame(Color color, int width, int height)
        {
            return Recorded(Frame(color, width, height));
        }

        /// <summary>
        /// A screen stream as a recording holds it, cut into ASF data messages.
        /// </summary>
        public static byte[] Recorded(byte[] stream)
        {
            var messages = new List<byte>();
            for (int i = 0; i < stream.Length; i += 240)
            {
                int n = Math.Min(240, stream.Length - i);
                messages.Add((byte)n);
                messages.AddRange(new ArraySegment<byte>(stream, i, n));
            }
            return messages.ToArray();
        }
    }
}
