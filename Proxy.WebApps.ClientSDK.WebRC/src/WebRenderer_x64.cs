/*
 * Binds the session-based drawing API of the 64-bit WebRenderer DLL and exposes it through
 * IWebRenderer. Each method forwards to one cdecl import, and those taking a byte array also pass
 * the array's length so the native side knows the buffer size. Results are native status codes,
 * which NativeWebRendererInterface treats as failure when nonzero.
 */
using System.Security;
using System.Runtime.InteropServices;

namespace Proxy.WebApps.ClientSDK.WebRC
{
    /// <summary>
    /// C#->C++ definitions
    /// </summary>
    internal class WebRenderer_x64 : IWebRenderer
    {
        private const string DLL_Filename = "WebRenderer_x64.dll";

        #region ddl imports
        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error read the native error code after a call.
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

        /// <summary>
        /// jpeg_buffer_size tells the native encoder how much room it has, and jpeg_data_size comes
        /// back with the number of bytes written.
        /// </summary>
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
        /// The native side fills session_id with the new session's id.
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
        /// jpeg_data must not be null, since its Length is read here; width and height come back as
        /// the drawn image's size.
        /// </summary>
        public int draw_jpeg(int session_id, byte[] jpeg_data, int x, int y, ref int width, ref int height)
        {
            return wr_draw_jpeg(session_id, jpeg_data, jpeg_data.Length, x, y, ref width, ref height);
        }

        public int encode_to_jpeg(int session_id, byte[] jpeg_buffer, int x, int y, int width, int height, int jpeg_quality, ref int jpeg_data_size)
        {
            return wr_encode_to_jpeg(session_id, jpeg_buffer, jpeg_buffer.Length, x, y, width, height, jpeg_quality, ref jpeg_data_size);
        }

        /// <summary>
        /// The whole array length is passed as the data size, including any row padding the caller
        /// left in.
        /// </summary>
        public int draw_bmp(int session_id, byte[] bmp_data, int bmp_bytes_per_pixel, int x, int y, int width, int height)
        {
            return wr_draw_bmp(session_id, bmp_data, bmp_data.Length, bmp_bytes_per_pixel, x, y, width, height);
        }

        public int move_rect(int session_id, int x_from, int y_from, int x_to, int y_to, int width, int height)
        {
            return wr_move_rect(session_id, x_from, y_from, x_to, y_to, width, height);
        }
    }
}
