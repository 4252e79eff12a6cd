/*
 * Routes every drawing and encoding call to one of two owned surfaces: a native one in graphics
 * mode and a .NET one in text mode. Each mode setter first picks the target and then forwards the
 * mode change to it. Every later draw, move or encode goes to the surface chosen by the most
 * recent mode call. Both surfaces are created together and disposed together.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;

namespace Proxy.WebApps.ClientSDK.WebRC
{
    /// <summary>
    /// Native rendered surface with fallback to DotNet mode in text mode.
    /// </summary>
    class AggregatedWebRendererSurface : IWebSurface, IRenderingWebSurface, IEncodingWebSurface, IDisposable
    {
		private bool disposedValue = false;

        /// <summary>
        /// Starts in graphics mode on the native surface, so calls made before any mode setter
        /// still have a target.
        /// </summary>
        public AggregatedWebRendererSurface()
        {
            InTextMode = false;
            Native = new NativeWebRendererSurface();
            DotNet = new DotNetWebRendererSurface();
            CurrentSurface = this.Native;
        }

        public void SetGraphicsMode(int Width, int Height, int BytesPerPixel)
        {
            InTextMode = false;
            CurrentSurface = Native;
            // The target is switched before forwarding, so only the newly chosen surface gets the
            // mode setup; the other surface keeps whatever state it had.
            CurrentSurface.SetGraphicsMode(Width, Height, BytesPerPixel);
        }

        public void SetTextMode(int Width, int Height, int BytesPerPixel)
        {
            InTextMode = true;
            CurrentSurface = DotNet;
            CurrentSurface.SetTextMode(Width, Height, BytesPerPixel);
        }

        public Bitmap DrawBitmap(Rectangle rect, byte[] bmpData, PixelFormat pixelFormat)
        {
            return CurrentSurface.DrawBitmap(rect, bmpData, pixelFormat);
        }

        public Rectangle DrawJpeg(Point leftTop, byte[] jpegData)
        {
            return CurrentSurface.DrawJpeg(leftTop, jpegData);
        }

        public void DrawString(string s, Font font, Brush brush, PointF point, StringFormat format)
        {
            CurrentSurface.DrawString(s, font, brush, point, format);
        }

        public byte[] Encode(Rectangle rect, ICodecInfo codecInfo)
        {
            return CurrentSurface.Encode(rect, codecInfo);
        }

        public void FillRectangle(Brush brush, float x, float y, float width, float height)
        {
            CurrentSurface.FillRectangle(brush, x, y, width, height);
        }

        public void MoveRect(Rectangle from, Rectangle to)
        {
            CurrentSurface.MoveRect(from, to);
        }

		/// <summary>
		/// The disposedValue guard makes a second call do nothing. The surfaces are disposed only
		/// when disposing is true, but the references are cleared on either path.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					Native.Dispose();
					DotNet.Dispose();
				}

				Native = null;
				DotNet = null;

				disposedValue = true;
			}
		}
 
		public void Dispose()
		{
			Dispose(true);
		}

		private bool InTextMode { get; set; }
        private IWebSurface CurrentSurface { get; set; }

        private NativeWebRendererSurface Native { get; set; }
        private DotNetWebRendererSurface DotNet { get; set; }
    }
}
