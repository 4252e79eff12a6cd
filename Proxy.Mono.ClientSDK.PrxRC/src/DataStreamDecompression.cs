/*
 * Inflates zlib-compressed byte ranges into a Stream through a single ZlibCodec that is kept
 * across calls without being reset, so its inflate state carries from one chunk to the next. Each
 * call first inflates all the given input through a 4096-byte buffer and writes each filled part
 * to the destination. It then repeats Finish flushes to drain what is still held. The return value
 * is the total number of bytes written.
 */
using Ionic.Zlib;
using System;
using System.IO;
using System.Threading.Tasks;

namespace Proxy.Mono.ClientSDK.PrxRC
	{
	class DataStreamDecompression
		{
		ZlibCodec zlib;

public DataStreamDecompression(int CompressionLevel)
			{
			zlib = new ZlibCodec(CompressionMode.Decompress);
			zlib.CompressLevel = (Ionic.Zlib.CompressionLevel)CompressionLevel;

			}

		// inflates the compressed source into the destination stream and returns the number of bytes written
		public async Task<int> InflateToStreamAsync(byte[] CompressedSrc, int Offset, int Count, Stream StreamDest)
			{
			int OutputByteCount = 0;

			// inflate
			zlib.InputBuffer = CompressedSrc;
			zlib.NextIn = Offset;
			zlib.AvailableBytesIn = Count;

			// Output passes through this fixed buffer, so a large inflate is written out in pieces
			// of at most 4096 bytes.
			byte[] DecompressOutput = new byte[4096];
			zlib.OutputBuffer = DecompressOutput;

			do
				{
				// do not reset NextIn ; this is the only diference from compressing a MemoryStream
				zlib.NextOut = 0;
				zlib.AvailableBytesOut = DecompressOutput.Length;

				int DeflateRes = zlib.Inflate(FlushType.None);
				if (DeflateRes != (int)ZlibConstants.Z_OK && DeflateRes != (int)ZlibConstants.Z_STREAM_END)
					{
					throw new Exception("inflating: " + zlib.Message);
					}
				// The bytes produced are the buffer length minus the space left. For example, 1000
				// bytes left means 3096 bytes were produced.
				OutputByteCount += DecompressOutput.Length - zlib.AvailableBytesOut;
				await StreamDest.WriteAsync(zlib.OutputBuffer, 0, (DecompressOutput.Length - zlib.AvailableBytesOut));
				}
			while (zlib.AvailableBytesIn > 0 || zlib.AvailableBytesOut == 0);

			// inflate with a finish flush to drain any remaining output
			do
				{
				zlib.NextOut = 0;
				zlib.AvailableBytesOut = DecompressOutput.Length;

				int DeflateRes = zlib.Inflate(FlushType.Finish);
				// Z_BUF_ERROR is tolerated here, as the codec can report it when nothing is left
				// to drain.
				if (DeflateRes != (int)ZlibConstants.Z_OK && DeflateRes != (int)ZlibConstants.Z_STREAM_END && DeflateRes != (int)ZlibConstants.Z_BUF_ERROR)
					{
					throw new Exception("inflating: " + zlib.Message);
					}
				// Only non-empty chunks are counted and written to the destination.
				if ((DecompressOutput.Length - zlib.AvailableBytesOut) > 0)
					{
					OutputByteCount += DecompressOutput.Length - zlib.AvailableBytesOut;
					await StreamDest.WriteAsync(zlib.OutputBuffer, 0, (DecompressOutput.Length - zlib.AvailableBytesOut));
					}
				}
			while (zlib.AvailableBytesIn > 0 || zlib.AvailableBytesOut == 0);

			return OutputByteCount;
			}

		}
	}
