using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Proxy.Mono.Host.PhAgent
{
    /// <summary>
    /// The X server of DISPLAY: its screen size, and the viewer's keyboard and mouse put into it as
    /// if typed here, through the XTest extension (libXtst). Mouse records carry the Windows
    /// MouseControl flags (buttons 1 left, 2 right, 3 middle, 4 and 5 the X buttons) and host
    /// pixels; keyboard records a Windows virtual-key code.
    /// </summary>
    public sealed class XInput : IDisposable
    {
        const string LibX11 = "libX11.so.6";
        const string LibXtst = "libXtst.so.6";
        const string LibXfixes = "libXfixes.so.3";

        [DllImport(LibX11)] static extern IntPtr XOpenDisplay(string name);
        [DllImport(LibX11)] static extern int XCloseDisplay(IntPtr display);
        [DllImport(LibX11)] static extern int XDefaultScreen(IntPtr display);
        [DllImport(LibX11)] static extern int XDisplayWidth(IntPtr display, int screen);
        [DllImport(LibX11)] static extern int XDisplayHeight(IntPtr display, int screen);
        [DllImport(LibX11)] static extern byte XKeysymToKeycode(IntPtr display, ulong keysym);
        [DllImport(LibX11)] static extern int XFlush(IntPtr display);
        [DllImport(LibXtst)] static extern int XTestFakeMotionEvent(IntPtr display, int screen, int x, int y, ulong delay);
        [DllImport(LibXtst)] static extern int XTestFakeButtonEvent(IntPtr display, uint button, bool press, ulong delay);
        [DllImport(LibXtst)] static extern int XTestFakeKeyEvent(IntPtr display, uint keycode, bool press, ulong delay);
        [DllImport(LibXfixes)] static extern IntPtr XFixesGetCursorImage(IntPtr display);
        [DllImport(LibX11)] static extern int XFree(IntPtr data);

        const ushort Movement = 0x0001, Wheel = 0x0800;

        /// <summary>
        /// The X button of each MouseControl down bit (its up bit is the next one).
        /// </summary>
        static readonly ushort[] DownBits = { 0x0002, 0x0008, 0x0020, 0x0080, 0x0200 };
        static readonly uint[] Buttons = { 1, 3, 2, 8, 9 };

        /// <summary>
        /// Keysyms of the virtual keys that are not letters, digits or F keys.
        /// </summary>
        static readonly Dictionary<byte, ulong> Keysyms = new Dictionary<byte, ulong>
        {
            { 0x08, 0xFF08 }, { 0x09, 0xFF09 }, { 0x0D, 0xFF0D }, { 0x10, 0xFFE1 }, { 0x11, 0xFFE3 }, { 0x12, 0xFFE9 },
            { 0x13, 0xFF13 }, { 0x14, 0xFFE5 }, { 0x1B, 0xFF1B }, { 0x20, 0x0020 }, { 0x21, 0xFF55 }, { 0x22, 0xFF56 },
            { 0x23, 0xFF57 }, { 0x24, 0xFF50 }, { 0x25, 0xFF51 }, { 0x26, 0xFF52 }, { 0x27, 0xFF53 }, { 0x28, 0xFF54 },
            { 0x2C, 0xFF61 }, { 0x2D, 0xFF63 }, { 0x2E, 0xFFFF }, { 0x5B, 0xFFEB }, { 0x5C, 0xFFEC }, { 0x5D, 0xFF67 },
            { 0x6A, 0xFFAA }, { 0x6B, 0xFFAB }, { 0x6D, 0xFFAD }, { 0x6E, 0xFFAE }, { 0x6F, 0xFFAF }, { 0x90, 0xFF7F },
            { 0x91, 0xFF14 }, { 0xA0, 0xFFE1 }, { 0xA1, 0xFFE2 }, { 0xA2, 0xFFE3 }, { 0xA3, 0xFFE4 }, { 0xA4, 0xFFE9 },
            { 0xA5, 0xFFEA }, { 0xBA, 0x003B }, { 0xBB, 0x003D }, { 0xBC, 0x002C }, { 0xBD, 0x002D }, { 0xBE, 0x002E },
            { 0xBF, 0x002F }, { 0xC0, 0x0060 }, { 0xDB, 0x005B }, { 0xDC, 0x005C }, { 0xDD, 0x005D }, { 0xDE, 0x0027 },
        };

        IntPtr display;

        /// <exception cref="InvalidOperationException">The X server can't be opened.</exception>
        public XInput()
        {
            display = XOpenDisplay(null);
            if (display == IntPtr.Zero)
            {
                throw new InvalidOperationException("Cannot open the X display '" + Environment.GetEnvironmentVariable("DISPLAY") + "'.");
            }
            int screen = XDefaultScreen(display);
            Width = XDisplayWidth(display, screen);
            Height = XDisplayHeight(display, screen);
        }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public void Mouse(ushort flags, int x, int y, short wheel)
        {
            lock (this)
            {
                if (display != IntPtr.Zero)
                {
                    Mouse(display, flags, x, y, wheel);
                }
            }
        }

        static void Mouse(IntPtr display, ushort flags, int x, int y, short wheel)
        {
            if ((flags & Movement) != 0)
            {
                XTestFakeMotionEvent(display, -1, x, y, 0);
            }
            for (int i = 0; i < DownBits.Length; i++)
            {
                if ((flags & DownBits[i]) != 0)
                {
                    XTestFakeButtonEvent(display, Buttons[i], true, 0);
                }
                if ((flags & (DownBits[i] << 1)) != 0)
                {
                    XTestFakeButtonEvent(display, Buttons[i], false, 0);
                }
            }
            if ((flags & Wheel) != 0)
            {
                // One click of button 4 (up) or 5 (down) for each notch of 120.
                for (int n = Math.Max(1, Math.Abs(wheel) / 120); n > 0; n--)
                {
                    XTestFakeButtonEvent(display, wheel > 0 ? 4u : 5u, true, 0);
                    XTestFakeButtonEvent(display, wheel > 0 ? 4u : 5u, false, 0);
                }
            }
            XFlush(display);
        }

        /// <summary>
        /// Presses or releases the key of a virtual-key code; a code with no keysym is dropped.
        /// </summary>
        public void Key(byte virtualKey, bool up)
        {
            ulong keysym;
            if (virtualKey >= 0x41 && virtualKey <= 0x5A)
                keysym = (ulong)virtualKey + 0x20;
            else if (virtualKey >= 0x30 && virtualKey <= 0x39)
                keysym = virtualKey;
            else if (virtualKey >= 0x60 && virtualKey <= 0x69)
                keysym = 0xFFB0UL + (ulong)(virtualKey - 0x60);
            else if (virtualKey >= 0x70 && virtualKey <= 0x87)
                keysym = 0xFFBEUL + (ulong)(virtualKey - 0x70);
            else if (!Keysyms.TryGetValue(virtualKey, out keysym))
                return;

            lock (this)
            {
                byte keycode = display != IntPtr.Zero ? XKeysymToKeycode(display, keysym) : (byte)0;
                if (keycode != 0)
                {
                    XTestFakeKeyEvent(display, keycode, !up, 0);
                    XFlush(display);
                }
            }
        }

        /// <summary>
        /// The pointer (XFixes): where it is and its image; null when it can't be had.
        /// </summary>
        public PointerImage Pointer()
        {
            lock (this)
            {
                IntPtr image = display != IntPtr.Zero ? XFixesGetCursorImage(display) : IntPtr.Zero;
                if (image == IntPtr.Zero)
                {
                    return null;
                }
                try
                {
                    // XFixesCursorImage: short x, y; unsigned short width, height, xhot, yhot;
                    // unsigned long cursor_serial; unsigned long *pixels (0xAARRGGBB each).
                    int serialAt = (12 + IntPtr.Size - 1) / IntPtr.Size * IntPtr.Size;
                    var pointer = new PointerImage
                    {
                        X = Marshal.ReadInt16(image, 0), Y = Marshal.ReadInt16(image, 2),
                        Width = (ushort)Marshal.ReadInt16(image, 4), Height = (ushort)Marshal.ReadInt16(image, 6),
                        HotX = (ushort)Marshal.ReadInt16(image, 8), HotY = (ushort)Marshal.ReadInt16(image, 10),
                        Serial = Marshal.ReadIntPtr(image, serialAt).ToInt64(),
                    };
                    IntPtr pixels = Marshal.ReadIntPtr(image, serialAt + IntPtr.Size);
                    pointer.Pixels = new int[pointer.Width * pointer.Height];
                    for (int i = 0; i < pointer.Pixels.Length; i++)
                    {
                        pointer.Pixels[i] = (int)Marshal.ReadIntPtr(pixels, i * IntPtr.Size).ToInt64();
                    }
                    return pointer;
                }
                finally
                {
                    XFree(image);
                }
            }
        }

        public void Dispose()
        {
            lock (this)
            {
                if (display != IntPtr.Zero)
                {
                    XCloseDisplay(display);
                    display = IntPtr.Zero;
                }
            }
        }
    }

    /// <summary>
    /// The pointer at X, Y: its image of Width x Height pixels (0xAARRGGBB), hot spot and serial
    /// (another serial, another image).
    /// </summary>
    public sealed class PointerImage
    {
        public int X, Y, Width, Height, HotX, HotY;
        public long Serial;
        public int[] Pixels;
    }
}
