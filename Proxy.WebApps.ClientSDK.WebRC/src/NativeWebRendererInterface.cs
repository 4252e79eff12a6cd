/*
 * Wraps the native web renderer DLL for one drawing session, picking the 64-bit or 32-bit binding
 * by pointer size. The first live instance initializes the native library for the whole process,
 * and the last one disposed deinitializes it; the instances are counted in a static field under a
 * static lock. Each instance owns at most one native session: Init creates it, destroying any
 * earlier one, the drawing and encoding calls require it, and Deinit destroys it. Every nonzero
 * native return code becomes an exception carrying that code.
 */
using System;

namespace Proxy.WebApps.ClientSDK.WebRC
{
    class NativeWebRendererInterface : IDisposable
    {
        #region Constructors
        public NativeWebRendererInterface()
        {
            // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one.
            if (IntPtr.Size == 8)
            {
                WebRenderer = new WebRenderer_x64();
            }
            else if (IntPtr.Size == 4)
            {
                WebRenderer = new WebRenderer_x86();
            }

            lock (SharedAccess)
            {
                // Only the first instance initializes the library; later ones just add to the
                // count.
                if (RefCount == 0)
                {
                    int ret = WebRenderer.init();
                    if (ret != 0)
                    {
                        // RefCount was never incremented for this instance, so its finalizer must
                        // not run and decrement it.
                        GC.SuppressFinalize(this);
                        throw new Exception(string.Format("WebRenderer.init() failed, error: {0}", ret));
                    }
                }
                RefCount++;
            }
        }
        #endregion

        #region Session handling
        public void Init(int bitmap_width, int bitmap_height, int bytes_per_pixel)
        {
            // Re-initializing replaces the existing session; if Deinit throws, no new session is
            // created.
            if (WRSessionId != wr_constants.WRONG_WR_SESSION)
            {
                Deinit();
            }

            // The native call writes the new session id through the ref into the field.
            int ret = WebRenderer.create_session(ref WRSessionId, bitmap_width, bitmap_height, bytes_per_pixel);
            if (ret != 0)
            {
                throw new Exception(string.Format("WebRenderer.create_session() failed, error: {0}", ret));
            }

            // Dimensions are recorded only after success; NativeWebRendererSurface sizes its
            // encode buffer from them.
            Width = bitmap_width;
            Height = bitmap_height;
            BytesPerPixel = bytes_per_pixel;
        }

        public void Deinit()
        {
            // -1 is the same value as WRONG_WR_SESSION, so calling Deinit without a session does
            // nothing.
            if (WRSessionId == -1)
            {
                return;
            }

            int ret = WebRenderer.destroy_session(WRSessionId);

            // State is reset before the error check, so even a failed destroy leaves this instance
            // without a session and the next Init will not try to destroy it again.
            WRSessionId = wr_constants.WRONG_WR_SESSION;
            Width = 0;
            Height = 0;
            BytesPerPixel = 0;

            if (ret != 0)
            {
                throw new Exception(string.Format("WebRenderer.destroy_session() failed, error: {0}", ret));
            }
        }
        #endregion

        #region Encode/Decode
        public void DrawJpeg(byte[] jpeg_data, int x, int y, ref int width, ref int height)
        {
            // Each drawing call refuses to run without a session instead of passing -1 to the
            // native side.
            if (WRSessionId == wr_constants.WRONG_WR_SESSION)
            {
                throw new Exception(string.Format("WebRenderer.DrawJpeg() failed, Session is not initialized."));
            }

            int ret = WebRenderer.draw_jpeg(WRSessionId, jpeg_data, x, y, ref width, ref height);
            if (ret != 0)
            {
                throw new Exception(string.Format("WebRenderer.draw_jpeg() failed, error: {0}", ret));
            }
        }

        public void EncodeToJpeg(byte[] jpeg_buffer, int x, int y, int width, int height, int jpeg_quality, ref int jpeg_data_size)
        {
            if (WRSessionId == wr_constants.WRONG_WR_SESSION)
            {
                throw new Exception(string.Format("WebRenderer.EncodeToJpeg() failed, Session is not initialized."));
            }

            int ret = WebRenderer.encode_to_jpeg(WRSessionId, jpeg_buffer, x, y, width, height, jpeg_quality, ref jpeg_data_size);
            if (ret != 0)
            {
                throw new Exception(string.Format("WebRenderer.encode_to_jpeg() failed, error: {0}", ret));
            }
        }

        public void DrawBmp(byte[] bmp_data, int bmp_bytes_per_pixel, int x, int y, int width, int height)
        {
            if (WRSessionId == wr_constants.WRONG_WR_SESSION)
            {
                throw new Exception(string.Format("WebRenderer.DrawBmp() failed, Session is not initialized."));
            }

            int ret = WebRenderer.draw_bmp(WRSessionId, bmp_data, bmp_bytes_per_pixel, x, y, width, height);
            if (ret != 0)
            {
                throw new Exception(
                    string.Format("WebRenderer.draw_bmp() failed, error: {0}",
                        ret));
            }
        }

        public void MoveRect(int x_from, int y_from, int x_to, int y_to, int width, int height)
        {
            if (WRSessionId == wr_constants.WRONG_WR_SESSION)
            {
                throw new Exception(string.Format("WebRenderer.MoveRect() failed, Session is not initialized."));
            }

            int ret = WebRenderer.move_rect(WRSessionId, x_from, y_from, x_to, y_to, width, height);
            if (ret != 0)
            {
                throw new Exception(string.Format("WebRenderer.move_rect() failed, error: {0}", ret));
            }
        }

        #endregion

        #region Properties
        /// <summary>
        /// Chosen once in the constructor by pointer size.
        /// </summary>
        IWebRenderer WebRenderer { get; set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        public int BytesPerPixel { get; private set; }

        /// <summary>
        /// Shared by all instances; read and written only while holding SharedAccess.
        /// </summary>
        static int RefCount { get; set; }
        #endregion

        #region data
        int WRSessionId = wr_constants.WRONG_WR_SESSION;

        /// <summary>
        /// Static lock guarding RefCount and the native init and deinit calls.
        /// </summary>
        static object SharedAccess = new object();
        #endregion

        #region IDisposable Support

        private bool disposedValue = false; // To detect redundant calls

        /// <summary>
        /// Disposing does not destroy an open session; NativeWebRendererSurface calls Deinit before
        /// Dispose for that.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // The count is decremented on both the Dispose path and the finalizer path, so the
                // last instance to go by either route deinitializes the library; the return value
                // of deinit is not checked.
                lock (SharedAccess)
                {
                    RefCount--;
                    if (RefCount == 0)
                    {
                        WebRenderer.deinit();
                    }
                }

                disposedValue = true;
            }
        }

        ~NativeWebRendererInterface()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // Keeps the finalizer from decrementing the count a second time.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
