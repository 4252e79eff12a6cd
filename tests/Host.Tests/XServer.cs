using System;
using System.Runtime.InteropServices;

namespace Host.Tests
{
    /// <summary>
    /// The tests' own connection to the X server (DISPLAY, the one the host takes its screen from):
    /// windows drawn on it, and where its pointer is and which keys are down. The server keeps
    /// its screen while a client is connected.
    /// </summary>
    sealed class XServer : IDisposable
    {
        const string LibX11 = "libX11.so.6";

        [DllImport(LibX11)] static extern IntPtr XOpenDisplay(string name);
        [DllImport(LibX11)] static extern int XCloseDisplay(IntPtr display);
        [DllImport(LibX11)] static extern IntPtr XDefaultRootWindow(IntPtr display);
        [DllImport(LibX11)] static extern IntPtr XCreateSimpleWindow(IntPtr display, IntPtr parent, int x, int y, uint width, uint height, uint border, ulong borderPixel, ulong background);
        [DllImport(LibX11)] static extern int XMapWindow(IntPtr display, IntPtr window);
        [DllImport(LibX11)] static extern int XSync(IntPtr display, bool discard);
        [DllImport(LibX11)] static extern bool XQueryPointer(IntPtr display, IntPtr window, out IntPtr root, out IntPtr child, out int rootX, out int rootY, out int x, out int y, out uint mask);
        [DllImport(LibX11)] static extern int XQueryKeymap(IntPtr display, byte[] keys);
        [DllImport(LibX11)] static extern byte XKeysymToKeycode(IntPtr display, ulong keysym);

        readonly IntPtr display = XOpenDisplay(null);

        /// <summary>
        /// A window of one colour (0xRRGGBB on a 24-bit screen) at x, y.
        /// </summary>
        public void Window(int x, int y, int width, int height, int color)
        {
            IntPtr window = XCreateSimpleWindow(display, XDefaultRootWindow(display), x, y, (uint)width, (uint)height, 0, 0, (ulong)color);
            XMapWindow(display, window);
            XSync(display, false);
        }

        public System.Drawing.Point Pointer
        {
            get
            {
                IntPtr root, child;
                int x, y, wx, wy;
                uint mask;
                XQueryPointer(display, XDefaultRootWindow(display), out root, out child, out x, out y, out wx, out wy, out mask);
                return new System.Drawing.Point(x, y);
            }
        }

        public bool IsDown(ulong keysym)
        {
            var keys = new byte[32];
            XQueryKeymap(display, keys);
            byte keycode = XKeysymToKeycode(display, keysym);
            return (keys[keycode / 8] & (1 << (keycode % 8))) != 0;
        }

        public void Dispose()
        {
            XCloseDisplay(display);
        }
    }
}
