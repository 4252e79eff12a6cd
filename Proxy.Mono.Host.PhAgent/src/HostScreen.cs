using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

using Proxy.Mono.Common.Host;

namespace Proxy.Mono.Host.PhAgent
{
    /// <summary>
    /// The screen as the host sends it, in the SSP2007 screen protocol: each command is its
    /// opcode, the length of its body (UInt32) and the body, little-endian. The screen is taken
    /// with Graphics.CopyFromScreen and compared with the last one sent in tiles of 16 pixels;
    /// each run of changed tiles in a tile row goes as one rectangle: hextile (32-bit pixels
    /// B, G, R, X; a tile of one colour as its background, others raw) or, when most of its
    /// tiles are not of one colour, JPEG. SCREENCOMPLETE ends each update.
    /// </summary>
    public sealed class HostScreen : IDisposable
    {
        const byte OpcEnable = 32, OpcSetDesktopClipRgn = 33, OpcScreenComplete = 34, OpcStartPartialScreenData = 49;
        const byte OpcPointerPosition = 64, OpcPointerShape = 65;
        const int CachedPointers = 128;
        const byte HextileRaw = 0x01, HextileBackground = 0x02;
        const int Tile = 16;

        /// <summary>
        /// CMD_OSMODE OS_SSP2007: the viewer leaves its DOS text mode for SSP2007.
        /// </summary>
        static readonly byte[] OsModeSsp2007 = { 0xFF, 0x03 };

        readonly int width, height;
        readonly Bitmap bitmap;
        readonly Graphics graphics;
        readonly int[] pixels;
        int[] sent;
        PointerImage pointerSent;

        public HostScreen(int width, int height)
        {
            this.width = width;
            this.height = height;
            bitmap = new Bitmap(width, height, PixelFormat.Format32bppRgb);
            graphics = Graphics.FromImage(bitmap);
            pixels = new int[width * height];
        }

        /// <summary>
        /// What opens the screen medium, every time it starts: the switch to SSP2007, the
        /// display mode (ENABLE: version, width, height, bits per pixel and four reserved words)
        /// and the desktop's layout (SETDESKTOPCLIPRGN: the count, the bounds as left, top, right,
        /// bottom, then each monitor as left, top, width, height: one, the whole screen).
        /// The next update then sends the whole screen.
        /// </summary>
        public void WriteOpening(Stream output)
        {
            output.Write(OsModeSsp2007, 0, OsModeSsp2007.Length);
            WriteCommand(output, OpcEnable, Words(1, (uint)width, (uint)height, 32, 0, 0, 0, 0));
            WriteCommand(output, OpcSetDesktopClipRgn, Words(2, 0, 0, (uint)width, (uint)height, 0, 0, (uint)width, (uint)height));
            sent = null;
            pointerSent = null;
        }

        /// <summary>
        /// Takes the screen and writes what changed since the last update; false when nothing did.
        /// </summary>
        public bool WriteUpdate(Stream output)
        {
            graphics.CopyFromScreen(0, 0, 0, 0, new Size(width, height));
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppRgb);
            try
            {
                for (int y = 0; y < height; y++)
                {
                    Marshal.Copy(data.Scan0 + y * data.Stride, pixels, y * width, width);
                }
            }
            finally
            {
                bitmap.UnlockBits(data);
            }

            bool any = false;
            for (int top = 0; top < height; top += Tile)
            {
                int left = -1;
                for (int x = 0; x <= width; x += Tile)
                {
                    bool changed = x < width && TileChanged(x, top);
                    if (changed && left < 0)
                    {
                        left = x;
                    }
                    else if (!changed && left >= 0)
                    {
                        WriteRectangle(output, new Rectangle(left, top, Math.Min(x, width) - left, Math.Min(Tile, height - top)));
                        left = -1;
                        any = true;
                    }
                }
            }
            if (any)
            {
                WriteCommand(output, OpcScreenComplete, new byte[0]);
            }
            sent = (int[])pixels.Clone();
            return any;
        }

        /// <summary>
        /// The pointer, when it changed: a new image as POINTER_SHAPE (position x, y, flags; the
        /// shape's id, 1 for colour, hot spot, size, the AND mask's bytes a row, its planes and
        /// bits, the colour's bytes a row, planes and bits, the data's size; then the AND mask,
        /// a bit set where the screen shows through, and the 32-bit pixels), else where it is now
        /// as POINTER_POSITION (x, y, flags).
        /// </summary>
        public void WritePointer(Stream output, PointerImage pointer)
        {
            if (pointer == null || (pointerSent != null && pointer.Serial == pointerSent.Serial && pointer.X == pointerSent.X && pointer.Y == pointerSent.Y))
            {
                return;
            }
            int maskRow = (pointer.Width + 15) / 16 * 2;
            int size = maskRow * pointer.Height + pointer.Pixels.Length * 4;
            if (pointerSent == null || pointer.Serial != pointerSent.Serial)
            {
                if (size > ushort.MaxValue)
                {
                    return;
                }
                var shape = new BinaryWriter(new MemoryStream());
                shape.Write(Words((uint)pointer.X, (uint)pointer.Y, 0, (uint)(pointer.Serial % CachedPointers)));
                foreach (int value in new[] { 1, pointer.HotX, pointer.HotY, pointer.Width, pointer.Height, maskRow })
                {
                    shape.Write((ushort)value);
                }
                shape.Write(new byte[] { 1, 1 });
                shape.Write((ushort)(pointer.Width * 4));
                shape.Write(new byte[] { 1, 32 });
                shape.Write((ushort)size);
                var mask = new byte[maskRow * pointer.Height];
                for (int i = 0; i < pointer.Pixels.Length; i++)
                {
                    int column = i % pointer.Width;
                    if ((uint)pointer.Pixels[i] >> 24 < 0x80)
                    {
                        mask[i / pointer.Width * maskRow + column / 8] |= (byte)(0x80 >> (column % 8));
                    }
                }
                shape.Write(mask);
                var pixels = new byte[pointer.Pixels.Length * 4];
                Buffer.BlockCopy(pointer.Pixels, 0, pixels, 0, pixels.Length);
                shape.Write(pixels);
                WriteCommand(output, OpcPointerShape, ((MemoryStream)shape.BaseStream).ToArray());
            }
            else
            {
                WriteCommand(output, OpcPointerPosition, Words((uint)pointer.X, (uint)pointer.Y, 0));
            }
            pointerSent = pointer;
        }

        bool TileChanged(int left, int top)
        {
            if (sent == null)
            {
                return true;
            }
            for (int y = top; y < Math.Min(top + Tile, height); y++)
            {
                for (int i = y * width + left, end = y * width + Math.Min(left + Tile, width); i < end; i++)
                {
                    if (pixels[i] != sent[i])
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// START_PARTIAL_SCREENDATA with the whole rectangle: its size, picture type, RECT (left,
        /// top, right, bottom), bitmap id and the size of this part, then the data.
        /// </summary>
        void WriteRectangle(Stream output, Rectangle rect)
        {
            int rawTiles;
            byte[] picture = Hextile(rect, out rawTiles);
            var type = ImageTypeOnWire.PICTURETYPE_HEXTILE;
            if (rawTiles * 2 > (rect.Width + Tile - 1) / Tile)
            {
                picture = Jpeg(rect);
                type = ImageTypeOnWire.PICTURETYPE_JPEG;
            }
            byte[] head = Words((uint)picture.Length, (uint)type, (uint)rect.Left, (uint)rect.Top, (uint)rect.Right, (uint)rect.Bottom, 0, (uint)picture.Length);
            output.WriteByte(OpcStartPartialScreenData);
            output.Write(BitConverter.GetBytes((uint)(head.Length + picture.Length)), 0, 4);
            output.Write(head, 0, head.Length);
            output.Write(picture, 0, picture.Length);
        }

        byte[] Hextile(Rectangle rect, out int rawTiles)
        {
            var data = new MemoryStream();
            int? background = null;
            rawTiles = 0;
            for (int left = rect.Left; left < rect.Right; left += Tile)
            {
                int right = Math.Min(left + Tile, rect.Right);
                int first = pixels[rect.Top * width + left];
                bool solid = true;
                for (int y = rect.Top; y < rect.Bottom && solid; y++)
                {
                    for (int i = y * width + left; i < y * width + right; i++)
                    {
                        solid &= pixels[i] == first;
                    }
                }
                if (solid && background == first)
                {
                    data.WriteByte(0);
                }
                else if (solid)
                {
                    data.WriteByte(HextileBackground);
                    data.Write(BitConverter.GetBytes(first), 0, 4);
                    background = first;
                }
                else
                {
                    data.WriteByte(HextileRaw);
                    for (int y = rect.Top; y < rect.Bottom; y++)
                    {
                        for (int i = y * width + left; i < y * width + right; i++)
                        {
                            data.Write(BitConverter.GetBytes(pixels[i]), 0, 4);
                        }
                    }
                    rawTiles++;
                }
            }
            return data.ToArray();
        }

        byte[] Jpeg(Rectangle rect)
        {
            using (Bitmap part = bitmap.Clone(rect, PixelFormat.Format24bppRgb))
            {
                var data = new MemoryStream();
                part.Save(data, ImageFormat.Jpeg);
                return data.ToArray();
            }
        }

        static void WriteCommand(Stream output, byte opcode, byte[] body)
        {
            output.WriteByte(opcode);
            output.Write(BitConverter.GetBytes((uint)body.Length), 0, 4);
            output.Write(body, 0, body.Length);
        }

        static byte[] Words(params uint[] words)
        {
            var bytes = new byte[words.Length * 4];
            Buffer.BlockCopy(words, 0, bytes, 0, bytes.Length);
            return bytes;
        }

        public void Dispose()
        {
            graphics.Dispose();
            bitmap.Dispose();
        }
    }
}
