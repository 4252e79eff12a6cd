/*
 * Declares the contracts for drawing onto a web surface and encoding its regions as images. A
 * codec info object supplies GDI+ encoder settings or a simple form. An encoding surface turns a
 * rectangle into bytes with it. An image encoder drives such a surface within a view rectangle.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Proxy.WebApps.ClientSDK.WebRC {
  public interface ICodecInfo
  {
    Tuple<ImageCodecInfo, EncoderParameters> GetEncodingInfo();
    SimpleEncodingInfo GetSimpleEncodingInfo();
  }

  public interface IEncodingWebSurface
  {
    byte[] Encode(Rectangle rect, ICodecInfo codecInfo);
  }

  public interface IImageEncoder
  {
    /// <summary>
    /// The surface that produces the bytes is passed in per call, not held by the encoder.
    /// </summary>
    byte[] EncodeImage(Rectangle rect, Rectangle viewRectangle, IEncodingWebSurface encoder);
    /// <summary>
    /// A move is given as a source point and a destination rectangle.
    /// </summary>
    byte[] EncodeMoveRect(Point from, Rectangle to, Rectangle viewRectangle);
  }

  public interface IRenderingWebSurface
  {
    void SetGraphicsMode(int Width, int Height, int BytesPerPixel);
    void SetTextMode(int Width, int Height, int BytesPerPixel);
    void MoveRect(Rectangle from, Rectangle to);
    Bitmap DrawBitmap(Rectangle rect, byte[] bmpData, PixelFormat pixelFormat);
    /// <summary>
    /// Returns the rectangle the decoded JPEG covers, placed at leftTop.
    /// </summary>
    Rectangle DrawJpeg(Point leftTop, byte[] jpegData);
    void FillRectangle(Brush brush, float x, float y, float width, float height);
    void DrawString(string s, Font font, Brush brush, PointF point, StringFormat format);
  }
}
