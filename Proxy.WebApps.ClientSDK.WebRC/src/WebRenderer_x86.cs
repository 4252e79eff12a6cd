/*
 * Holds the no-session sentinel and binds the same session-based drawing API from the 32-bit
 * WebRenderer DLL, exposing it through IWebRenderer. Each method forwards to one cdecl import and
 * adds the array length wherever a byte array is passed. The status codes come back unchanged for
 * NativeWebRendererInterface to check.
 */
using System.Security;
using System.Runtime.InteropServices;

namespace Proxy.WebApps.ClientSDK.WebRC
{
    class wr_constants
    {
        /// <summary>
        /// -1 marks an instance with no native session; NativeWebRendererInterface starts its
        /// session field at this value and returns to it after destroying a session.
        /// </summary>
        public const int WRONG_WR_SESSION = -1;
    }

    /// <summary>
    /// C#->C++ defenition
    /// </summary>
    internal class WebRenderer_x86 : IWebRenderer
    {
        private const string DLL_Filename = "WebRenderer_x86.dll";

        #region dll imports
        /// <summary>
        /// These imports match the 64-bit binding entry for entry and differ only in the DLL file
        /// name.
        /// </summary>
        [DllImport(DLL_Filename, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int wr_init();

        [DllImport(DLL_Filename, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int wr_deinit();

        [DllImport(DLL_Filename, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int wr_create_session(ref int session_id, int bitmap_width, int bitmap_height, int bytes_per_pixel);

        [DllImport(DLL_Filename, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int wr_destroy_session(int session_id);

        [DllImport(DLL_Filename, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int wr_draw_jpeg(int session_id, byte[] jpeg_data, int jpeg_data_size, int x, int y, ref int width, ref int height);

        [DllImport(DLL_Filename, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int wr_encode_to_jpeg(int session_id, byte[] jpeg_buffer, int jpeg_buffer_size, int x, int y, int width, int height, int jpeg_quality, ref int jpeg_data_size);

        [DllImport(DLL_Filename, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int wr_draw_bmp(int session_id, byte[] bmp_data, int bmp_data_size, int bmp_bytes_per_pixel, int x, int y, int width, int height);

        [DllImport(DLL_Filename, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int wr_move_rect(int session_id, int x_from, int y_from, int x_to, int y_to, int width, int height);
        #endregion

        public int init()
        {
            return wr_init();
        }

        public int deinit()
        {
            return wr_deinit();
        }

        /// <summary>
        /// The native side writes the new session's id through the ref.
        /// </summary>
        public int create_session(ref int session_id, int bitmap_width, int bitmap_height, int bytes_per_pixel)
        {
            return wr_create_session(ref session_id, bitmap_width, bitmap_height, bytes_per_pixel);
        }


        public int destroy_session(int session_id)
        {
            return wr_destroy_session(session_id);
        }


        /// <summary>
        /// A null jpeg_data fails here on Length before the native side is reached.
        /// </summary>
        public int draw_jpeg(int session_id, byte[] jpeg_data, int x, int y, ref int width, ref int height)
        {
            return wr_draw_jpeg(session_id, jpeg_data, jpeg_data.Length, x, y, ref width, ref height);
        }

        /// <summary>
        /// The full buffer length is passed as its capacity; NativeWebRendererSurface sizes the
        /// buffer as width * height * bytes per pixel of the session.
        /// </summary>
        public int encode_to_jpeg(int session_id, byte[] jpeg_buffer, int x, int y, int width, int height, int jpeg_quality, ref int jpeg_data_size)
        {
            return wr_encode_to_jpeg(session_id, jpeg_buffer, jpeg_buffer.Length, x, y, width, height, jpeg_quality, ref jpeg_data_size);
        }

        public int draw_bmp(int session_id, byte[] bmp_data, int bmp_bytes_per_pixel, int x, int y, int width, int height)
        {
            // The whole array length is passed as the data size, so the native side sees any row
            // padding in it.
            return wr_draw_bmp(session_id, bmp_data, bmp_data.Length, bmp_bytes_per_pixel, x, y, width, height);
        }

        public int move_rect(int session_id, int x_from, int y_from, int x_to, int y_to, int width, int height)
        {
            return wr_move_rect(session_id, x_from, y_from, x_to, y_to, width, height);
        }
    }
}
