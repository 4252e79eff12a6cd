using System.Linq;

namespace Proxy.WebApps.ClientSDK.WebRC
{
    /// <summary>
    /// IWebRenderer C# interface
    /// </summary>
    interface IWebRenderer
    {
        /// <summary>
        /// Initializing html renderer
        /// </summary>
        /// <returns>Result code</returns>
		int init();

        /// <summary>
        /// Deinitializing html renderer
        /// </summary>
        /// <returns>Result code</returns>
		int deinit();

        /// <summary>
        /// Create new html session
        /// </summary>
        /// <param name="bitmap_width">Width</param>
        /// <param name="bitmap_height">Height</param>
        /// <param name="session_id">Session ID</param>
        /// <returns>Result code</returns>
        int create_session(ref int session_id, int bitmap_width, int bitmap_height, int bytes_per_pixel);

        /// <summary>
        /// Destroy html session
        /// </summary>
        /// <param name="session_id">Session ID</param>
        /// <returns>Result code</returns>
		int destroy_session(int session_id);

        /// <summary>
        /// Draw jpeg to html session
        /// </summary>
        /// <param name="session_id">Session ID</param>
        /// <param name="jpeg_data">Jpeg data</param>
        /// <param name="x">Left coordinate</param>
        /// <param name="y">Top coordinate</param>
        /// <param name="width">Rendered jpeg width</param>
        /// <param name="height">Rendered jpeg height</param>
        /// <returns>Result code</returns>
        int draw_jpeg(int session_id, byte[] jpeg_data, int x, int y, ref int width, ref int height);

        /// <summary>
        /// Encode current session state to jpeg
        /// </summary>
        /// <param name="session_id">Session ID</param>
        /// <param name="jpeg_buffer">Jpeg buffer</param>
        /// <param name="x">Left coordinate</param>
        /// <param name="y">Top coordinate</param>
        /// <param name="width">Width</param>
        /// <param name="height">Height</param>
        /// <param name="jpeg_quality">Jpeg quality</param>
        /// <param name="jpeg_data_size">Encoded data size</param>
        /// <returns>Result code</returns>
        int encode_to_jpeg(int session_id, byte[] jpeg_buffer, int x, int y, int width, int height, int jpeg_quality,
            ref int jpeg_data_size);

        /// <summary>
        /// Draw bitmap information to session
        /// </summary>
        /// <param name="session_id">Session ID</param>
        /// <param name="bmp_data">Bitmap data</param>
        /// <param name="bmp_bytes_per_pixel">Bytes per pixel</param>
        /// <param name="x">Left coordinate</param>
        /// <param name="y">Top coordinate</param>
        /// <param name="width">Width</param>
        /// <param name="height">Height</param>
        /// <returns>Result code</returns>
        int draw_bmp(int session_id, byte[] bmp_data, int bmp_bytes_per_pixel, int x, int y, int width, int height);

        /// <summary>
        /// Move rectangle on session
        /// </summary>
        /// <param name="session_id">Session ID</param>
        /// <param name="x_from">Left coordinate (from)</param>
        /// <param name="y_from">Top coordinate (from)</param>
        /// <param name="x_to">Left coordinate (to)</param>
        /// <param name="y_to">Top coordinate (to)</param>
        /// <param name="width">Width</param>
        /// <param name="height">Height</param>
        /// <returns>Result code</returns>
        int move_rect(int session_id, int x_from, int y_from, int x_to, int y_to, int width, int height);
    }
}
