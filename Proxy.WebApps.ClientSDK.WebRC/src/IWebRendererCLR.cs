/*
 * Declares a bitmap renderer addressed by session ids, plus its status codes. After init, a
 * session is created with a fixed width, height and bytes per pixel. Later calls draw JPEG or raw
 * bitmap data into it, move rectangles, or encode a region back to JPEG.
 */
namespace Proxy.WebApps.ClientSDK.WebRC
{
    internal interface IWebRenderer
    {
        int init();

       int deinit();

       int create_session(ref int session_id, int bitmap_width, int bitmap_height, int bytes_per_pixel);

        int destroy_session(int session_id);

        /// <summary>
        /// Width and height are passed by ref so the callee can write back the drawn size.
        /// </summary>
        int draw_jpeg(int session_id, byte[] jpeg_data, int x, int y, ref int width, ref int height);

        /// <summary>
        /// The encoded length comes back in jpeg_data_size, not through the buffer's length.
        /// </summary>
        int encode_to_jpeg(int session_id, byte[] jpeg_buffer, int x, int y, int width, int height, int jpeg_quality, ref int jpeg_data_size);

        int draw_bmp(int session_id, byte[] bmp_data, int bmp_bytes_per_pixel, int x, int y, int width, int height);

        int move_rect(int session_id, int x_from, int y_from, int x_to, int y_to, int width, int height);
    }

    /// <summary>
    /// Uses the same numbering as the OpenSSL status values, with zero for success.
    /// </summary>
    internal enum wr_errors
    {
        WR_SUCCESS = 0,
        WR_ERR_SYSTEM = 1001,
        WR_ERR_NO_SESSION = 1002,
        WR_ERR_BUFFER = 1003,
        WR_BAD_PARAMS = 1004,
    }
}
