/*
 * Compresses a range of bytes with zlib deflate and writes the result to a stream, one complete
 * deflate stream per DeflateToStream call. The constructor fixes the codec's mode and level once.
 * Each call then feeds the input through a 4096-byte output page, writing whatever each pass
 * fills, and runs Finish passes to flush buffered data and the trailer.
 */
using System;
using System.IO;
using Ionic.Zlib;

namespace Proxy.Mono.ClientSDK.PrxRC
{

    /*
     * Manages the data stream compression in a renderer.
     */
    class DataStreamCompression
    {
        /// <summary>
        /// One deflate codec per instance. Each DeflateToStream call ends its stream with Finish, then resets it.
        /// </summary>
        private ZlibCodec zlib;

        public DataStreamCompression(int CompressionLevel) {
            this.zlib = new ZlibCodec (Ionic.Zlib.CompressionMode.Compress);
            // The integer is cast straight to the library's enum without a range check, so callers
            // must pass a value the enum defines.
            this.zlib.CompressLevel = (Ionic.Zlib.CompressionLevel)CompressionLevel;
        }

        public void DeflateToStream (byte[] UncompressedSrc, int Offset, int Count,
                                     System.IO.Stream StreamDest)
            {
                // The page is reused by every pass, so each pass restarts at its beginning and
                // writes only the bytes that pass produced.
                byte[] PageOut = new byte[4096];
                this.zlib.InputBuffer = UncompressedSrc;
                this.zlib.NextIn = Offset;
                this.zlib.AvailableBytesIn = Count;
                this.zlib.OutputBuffer = PageOut;

                int rc;
                // The loop keeps going while input remains or a pass filled the whole page,
                // because a full page may mean more output is waiting.
                do {
                    this.zlib.NextOut = 0;
                    this.zlib.AvailableBytesOut = PageOut.Length;
                    rc = this.zlib.Deflate (FlushType.None);
                    if (rc != ZlibConstants.Z_OK && rc != ZlibConstants.Z_STREAM_END)
                        throw new System.Exception ("deflating: " + this.zlib.Message);

                    StreamDest.Write (PageOut, 0, PageOut.Length - this.zlib.AvailableBytesOut);
                } while (this.zlib.AvailableBytesIn > 0 || this.zlib.AvailableBytesOut == 0);

                // pump extra bytes out
                do {
                    this.zlib.NextOut = 0;
                    this.zlib.AvailableBytesOut = PageOut.Length;
                    // Finish makes the codec emit what it still holds plus the stream trailer,
                    // which can take several pages.
                    rc = this.zlib.Deflate (FlushType.Finish);
                    if (rc != ZlibConstants.Z_OK && rc != ZlibConstants.Z_STREAM_END)
                        throw new System.Exception ("deflating: " + this.zlib.Message);

                    // A Finish pass can produce nothing, and an empty write is skipped.
                    if (PageOut.Length - this.zlib.AvailableBytesOut > 0)
                        StreamDest.Write (PageOut, 0, PageOut.Length - this.zlib.AvailableBytesOut);
                } while (this.zlib.AvailableBytesIn > 0 || this.zlib.AvailableBytesOut == 0);
                // The reset keeps the compression level, so the next call starts a fresh stream at
                // the same level.
                this.zlib.ResetDeflate ();
            }

    }
}
