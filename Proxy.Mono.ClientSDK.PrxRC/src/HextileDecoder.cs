/*
 * Decodes a rectangle of tiled screen data from a BinaryReader into a byte array in a chosen
 * destination pixel format. DecodeHextiles picks a reader for the wire pixel size (2, 3 or 4
 * bytes) and a writer built at construction from the caller's bitmap formats, stores both in
 * fields, then walks the rectangle in 16x16 tiles. Each tile starts with a flags byte that selects
 * either raw pixels or a background fill plus optional single-colour or per-colour subrectangles.
 * The fill and copy helpers read the chosen reader, writer and endianness from those fields, so
 * they only work after DecodeHextiles has set them, and one instance should decode one rectangle
 * at a time.
 */
using System;
using System.IO;

namespace Proxy.Mono.ClientSDK.PrxRC
{
	/// <summary>
	/// Supports decoding Hextiles in 16 bit, 24 bit and 32 bit bitmap formats
	/// </summary>
	internal class HextileDecoder
	{
		/// <summary>
		/// Tiles are at most 16 pixels on a side, which is why a tile-relative position or size
		/// fits in four bits.
		/// </summary>
		private const int TILE_SIZE = 16;

		// Tile encoding identifiers
		private const uint encHextileRaw = 0x01,
			encHextileBackgroundSpecified = 0x02,
			encHextileForegroundSpecified = 0x04,
			encHextileAnySubrects = 0x08,
			encHextileSubrectsColoured = 0x10;

		/// <summary>
		/// Reader and writer for the current DecodeHextiles call; the helpers below use these
		/// fields rather than taking them as parameters.
		/// </summary>
		HextileDecoderWriter writer;
		HextileDecoderReader reader;
		/// <summary>
		/// Copy of the call's big-endian flag, so CopyPixelsToAlignedDestination can choose between
		/// direct copy and per-pixel conversion.
		/// </summary>
		bool pixelFormatBigEndian;

		/// <summary>
		/// One writer per wire pixel size, built once from the constructor's formats.
		/// </summary>
		HextileDecoderWriter writer16Bit;
		HextileDecoderWriter writer24Bit;
		HextileDecoderWriter writer32Bit;

		/// <summary>
		/// The readers hold no state, so one of each is reused for every call.
		/// </summary>
		HextileDecoderReader16Bit reader16Bit;
		HextileDecoderReader24Bit reader24Bit;
		HextileDecoderReader32Bit reader32Bit;

		//---------------------------------------------------------------------
		// convert 2 component x and y into 1 byte
		uint encHextilePackXY( uint x, uint y )
		{
			// Packs two 4-bit values into one byte with x in the high nibble: x=3, y=5 gives 0x35.
			return (x << 4) | y;
		}

		//---------------------------------------------------------------------
		// convert 2 component width and height into 1 byte
		uint encHextilePackWH( uint w, uint h )
		{
			// Stores each size minus one so that 1..16 fits in four bits: w=16, h=1 gives 0xF0.
			return ((w-1) << 4) | (h-1);
		}

		//---------------------------------------------------------------------
		// extract X from byte
		byte encHextileExtractX( byte b )
		{
			// High nibble of a position byte: 0x35 gives 3.
			return (byte) ((b & 0xf0) >> 4);
		}

		//---------------------------------------------------------------------
		// extract Y from byte
		byte encHextileExtractY( byte b )
		{
			// Low nibble: 0x35 gives 5.
			return (byte) (b & 0x0f);
		}

		//---------------------------------------------------------------------
		// extract Width from byte
		byte encHextileExtractWidth( byte b )
		{
			// Adds back the one removed when packing, so 0x2F gives width 3.
			return (byte) (((b & 0xf0) >> 4)+1);
		}

		//---------------------------------------------------------------------
		// extract Height from byte
		byte encHextileExtractHeight( byte b )
		{
			// Same rule on the low nibble: 0x2F gives height 16.
			return (byte) ((b & 0x0f)+1);
		}

		/// <summary>
		/// Readers are fixed per pixel size; writers come from HextileDecoderWriterFactory, which
		/// throws for a format it doesn't know.
		/// </summary>
		public HextileDecoder(
			BitmapFormatEnum BitmapFormat16Bit,
			BitmapFormatEnum BitmapFormat24Bit,
			BitmapFormatEnum BitmapFormat32Bit )
		{
			reader16Bit = new HextileDecoderReader16Bit();
			reader24Bit = new HextileDecoderReader24Bit();
			reader32Bit = new HextileDecoderReader32Bit();

			writer16Bit = HextileDecoderWriterFactory.Create( BitmapFormat16Bit );
			writer24Bit = HextileDecoderWriterFactory.Create( BitmapFormat24Bit );
			writer32Bit = HextileDecoderWriterFactory.Create( BitmapFormat32Bit );
		}

		/// <summary>
		/// Sizes the output for the writer paired with the source pixel size: 100x50 with a 3-byte
		/// source and a 4-byte writer gives 50*100*4 = 20000 bytes. For any pixel size other than
		/// 2, 3 or 4 the array has length zero.
		/// </summary>
		public byte[] GenerateDestinationBuffer(int Width, int Height, int BytesPerPixel)
		{
			int _destBytesPerPixel = 0;

			if( BytesPerPixel == 2 )
			{
				_destBytesPerPixel = writer16Bit.BytesPerPixel;
			}
			else if( BytesPerPixel == 3 )
			{
				_destBytesPerPixel = writer24Bit.BytesPerPixel;
			}
			else if( BytesPerPixel == 4 )
			{
				_destBytesPerPixel = writer32Bit.BytesPerPixel;
			}

			// Generate buffer with the size of the destination dimensions
			return new byte[ Height * ( Width * _destBytesPerPixel ) ];
		}

		/// <summary>
		/// Decodes every tile of _decodeRect in row-major order into _dest and returns true once
		/// all tiles are read. Short input throws EndOfStreamException, and a rectangle outside the
		/// buffer throws StreamCorruptException. Wire colours are widened to 32 bits by the reader,
		/// byte-swapped when ProtocolPixelFormatBigEndian is set, then written by the writer.
		/// </summary>
		public bool DecodeHextiles(
			int BytesPerPixel,
			BinaryReader _dataSource,
			byte[] _dest,
			int _destSize,
			int _destLineWidth,
			SSP2007Protocol.RECT _decodeRect,
			bool ProtocolPixelFormatBigEndian = false )
		{
			if( BytesPerPixel == 2 )
			{
				reader = reader16Bit;
				writer = writer16Bit;
			}
			else if( BytesPerPixel == 3 )
			{
				reader = reader24Bit;
				writer = writer24Bit;
			}
			else if( BytesPerPixel == 4 )
			{
				reader = reader32Bit;
				writer = writer32Bit;
			}
			else
			{
				// The size is checked before anything is read, so an unsupported size consumes
				// nothing from the stream.
				throw new Exception(string.Format("Unsupported Hextile bytes per pixel: {0}", BytesPerPixel));
			}

			int _readerBytesPerPixel = BytesPerPixel;
			// Set here because CopyPixelsToAlignedDestination reads it from the field.
			pixelFormatBigEndian = ProtocolPixelFormatBigEndian;
			byte[] _colorBytes;

			// Preserve the colors across blocks that lack them
			uint _prevBackgroundColor = 0;
			// Both start at 0, so tiles that arrive before any colour has been sent use 0.
			uint _prevForegroundColor = 0;

			// Correct the destination line width to match the
			// decode rects width
			_destLineWidth = writer.BytesPerPixel * _decodeRect.Width;

			// The passed line width was replaced above by writer bytes times rectangle width, e.g.
			// 4*40 = 160. Tiles step 16 pixels: for a rectangle 40 wide starting at 0, tiles start
			// at x = 0, 16 and 32, and the last one is trimmed to 8 below.
			for( int y = _decodeRect.Top; y < _decodeRect.Bottom; y += TILE_SIZE )
			{
				for( int x = _decodeRect.Left; x < _decodeRect.Right; x += TILE_SIZE )
				{
					int widthTile = TILE_SIZE;
					int heightTile = TILE_SIZE;

					// Handle tile at right edge
					if( _decodeRect.Right - x < TILE_SIZE )
					{
						widthTile = _decodeRect.Right - x;
					}
					// Handle tile at bottom edge
					if( _decodeRect.Bottom - y < TILE_SIZE )
					{
						heightTile = _decodeRect.Bottom - y;
					}

					// Every tile begins with one flags byte; its bits are tested in order below,
					// and a raw tile ignores all the other bits.
					byte subenc = _dataSource.ReadByte();

					SSP2007Protocol.RECT _tileRect =
						new SSP2007Protocol.RECT(
							x,
							y,
							x + widthTile,
							y + heightTile );

					// Raw Tile
					if( ( subenc & encHextileRaw ) != 0 )
					{
						// Raw pixels come straight from the stream; the remembered background and
						// foreground stay unchanged for later tiles.
						CopyPixelsToAlignedDestination(
							_dataSource,
							_dest,
							_destLineWidth,
							_tileRect );
						continue;
					}

					// Background Color
					if( ( subenc & encHextileBackgroundSpecified ) != 0 )
					{
						// Get the background color bytes
						_colorBytes = ReadExactly( _dataSource, _readerBytesPerPixel );

						// Convert color bytes to 32bit color
						_prevBackgroundColor =
							reader.ConvertColorTo32( _colorBytes, 0 );

						// Swapped only when the wire format is big-endian; the 24-bit reader
						// returns the value unchanged either way.
						if( ProtocolPixelFormatBigEndian )
						{
							_prevBackgroundColor = reader.ConvertPixelFormat(
								_prevBackgroundColor,
								ProtocolPixelFormatBigEndian );
						}
					}

					//-------------------------------------------------
					// Fill a solid rect with a 32bit color value
					FillSolidRectAtAlignedDest(
						_prevBackgroundColor,
						_dest,
						_destLineWidth,
						_tileRect );
					//-------------------------------------------------

					// Foreground Color
					if( ( subenc & encHextileForegroundSpecified ) != 0 )
					{
						// The background fill just above runs for every non-raw tile, reusing the
						// last colour when none was sent; the foreground is only remembered here
						// and is used by uncoloured subrects, possibly in later tiles.
						_colorBytes = ReadExactly( _dataSource, _readerBytesPerPixel );

						// Convert color bytes to 32bit color
						_prevForegroundColor =
							reader.ConvertColorTo32( _colorBytes, 0 );

						if( ProtocolPixelFormatBigEndian )
						{
							_prevForegroundColor = reader.ConvertPixelFormat(
								_prevForegroundColor,
								ProtocolPixelFormatBigEndian );
						}
					}

					// Any subrects
					if( ( subenc & encHextileAnySubrects ) != 0 )
					{
						// Number of subrectangles
						byte _numSubrects;
						// A single count byte, so 0..255 subrects; a count of zero reads no
						// subrect bytes.
						_numSubrects = _dataSource.ReadByte();
						byte[] _subRectBuffer;

						// Each coloured subrect carries its own pixel followed by a position byte
						// and a size byte: with 4-byte pixels and 3 subrects, 3*(2+4) = 18 bytes
						// are read in one go.
						if( ( subenc &
							encHextileSubrectsColoured ) != 0 )
						{
							// Read a buffer large enough to store the color and
							// position and dimension for all subrects
							_subRectBuffer = ReadExactly( _dataSource, _numSubrects * ( 2 + _readerBytesPerPixel ) );

							int _subRectBufferIndex = 0;

							// process each subrect
							for( int c = 0; c < _numSubrects; c++ )
							{
								// Convert the color data to a uint32
								uint sub32Color = 0;
								// Reads the pixel at the current index; the index then moves past
								// it to the position byte and then to the size byte.
								sub32Color = reader.ConvertColorTo32(
									_subRectBuffer,
									_subRectBufferIndex );

								if( ProtocolPixelFormatBigEndian )
								{
									sub32Color = reader.ConvertPixelFormat(
										sub32Color,
										ProtocolPixelFormatBigEndian );
								}

								_subRectBufferIndex += _readerBytesPerPixel;

								// Subrect positions are relative to the tile origin, so 0x35 in a
								// tile at (32,16) gives (35,21).
								int subX = encHextileExtractX( _subRectBuffer[_subRectBufferIndex] ) + x;
								int subY = encHextileExtractY( _subRectBuffer[_subRectBufferIndex] ) + y;

								_subRectBufferIndex++;

								int subWidth = encHextileExtractWidth( _subRectBuffer[_subRectBufferIndex] );
								int subHeight = encHextileExtractHeight( _subRectBuffer[_subRectBufferIndex] );

								_subRectBufferIndex++;

								// Right and bottom are exclusive; a packed size of 0x00 still
								// covers one pixel.
								SSP2007Protocol.RECT _subRect =
									new SSP2007Protocol.RECT(
										subX,
										subY,
										subX + subWidth,
										subY + subHeight);

								//-------------------------------------------------
								// Fill a solid rect with a 32bit color value
								FillSolidRectAtAlignedDest(
									sub32Color,
									_dest,
									_destLineWidth,
									_subRect );
								//-------------------------------------------------
							}
						}
						else
						{
							// Uncoloured subrects are two bytes each, and all of them use the
							// remembered foreground.
							_subRectBuffer = ReadExactly( _dataSource, _numSubrects * 2 );
							int _subRectBufferIndex = 0;

							for( int c = 0; c < _numSubrects; c++ )
							{
								int subX = encHextileExtractX( _subRectBuffer[_subRectBufferIndex] ) + x;
								int subY = encHextileExtractY( _subRectBuffer[_subRectBufferIndex] ) + y;

								_subRectBufferIndex++;

								int subWidth = encHextileExtractWidth( _subRectBuffer[_subRectBufferIndex] );
								int subHeight = encHextileExtractHeight( _subRectBuffer[_subRectBufferIndex] );

								_subRectBufferIndex++;

								SSP2007Protocol.RECT _subRect =
									new SSP2007Protocol.RECT(
										subX,
										subY,
										subX + subWidth,
										subY + subHeight);

								//-------------------------------------------------
								// Fill a solid rect with a 32bit color value
								FillSolidRectAtAlignedDest(
									_prevForegroundColor,
									_dest,
									_destLineWidth,
									_subRect);
								//-------------------------------------------------
							}
						}
					}
				}
			}

			// Always true when reached; every failure above is reported by an exception.
			return true;
		}

		/// <summary>
		/// Writes the same 32-bit colour into every pixel of the rectangle, row by row. Offsets use
		/// the rectangle's own Top and Left against _destLineWidth: Top 16, Left 32, line width 160
		/// and 4 bytes per pixel give 16*160 + 32*4 = 2688.
		/// </summary>
		private void FillSolidRectAtAlignedDest(
			uint _color,
			byte[] _dest,
			int _destLineWidth,
			SSP2007Protocol.RECT _fillRect )
		{
			// Get the width of the rect
			int width = _fillRect.Right - _fillRect.Left;
			// Get the height of the rect
			int height = _fillRect.Bottom - _fillRect.Top;

			// Runs before any write, so an out-of-range rectangle throws instead of being written
			// partway; zero-sized rectangles return without checks, and the loops below then do
			// nothing.
			CheckDestinationRegion( _dest, _destLineWidth, writer.BytesPerPixel, _fillRect );

			// Correct dest offset to point to our y and x coords
			int yOffset = _fillRect.Top * _destLineWidth +
				_fillRect.Left *
				writer.BytesPerPixel;

			// Loop through the height
			for( int line = 0; line < height; line++ )
			{
				// Loop through the width
				for( int pixel = 0; pixel < width; pixel++ )
				{
					// Copy the converted color to the destination
					// Correct the destination offset
					writer.ConvertColor32ToDestination(
						_color,
						_dest,
						yOffset + pixel * writer.BytesPerPixel );
				}

				yOffset += _destLineWidth;
			}
		}

		/// <summary>
		/// Reads width*height source pixels in one block and places them at CopyRect in
		/// Destination, converting them when the formats differ.
		/// </summary>
		void CopyPixelsToAlignedDestination(
			BinaryReader DataSource,
			byte[] Destination,
			int DestinationLineWidth,
			SSP2007Protocol.RECT CopyRect )
		{
			int _width = CopyRect.Right - CopyRect.Left;
			int _height = CopyRect.Bottom - CopyRect.Top;

			CheckDestinationRegion( Destination, DestinationLineWidth, writer.BytesPerPixel, CopyRect );

			// Correct dest offset to point to our y and x coords
			int _destOffset = CopyRect.Top * DestinationLineWidth +
				CopyRect.Left *
				writer.BytesPerPixel;

			int _dataSourceLineWidth = _width * reader.BytesPerPixel;
			// Source rows are packed with no padding, so a 16x8 tile of 2-byte pixels reads 256
			// bytes.
			byte[] sourceBytes = ReadExactly(
				DataSource,
				_dataSourceLineWidth * _height );

			// Direct copy is possible
			if( reader.BytesPerPixel == writer.BytesPerPixel && !writer.BigEndian && !pixelFormatBigEndian )
			{
				// Bytes are copied unchanged only when the pixel sizes match and neither the
				// writer nor the wire format is big-endian; otherwise each pixel goes through the
				// reader and the writer.
				for( int line = 0; line < _height; line++ )
				{
					Buffer.BlockCopy(
						sourceBytes,
						line * _dataSourceLineWidth,
						Destination,
						_destOffset,
						_dataSourceLineWidth );

					_destOffset += DestinationLineWidth;
				}
			}
			else
			{
				// Loop through the lines
				for( int line = 0; line < _height; line++ )
				{
					// Loop through each pixel
					for( int pixel = 0; pixel < _width; pixel++ )
					{
						// Get one pixel
						uint color32 = reader.ConvertColorTo32(
							sourceBytes,
							reader.BytesPerPixel * ( line * _width + pixel ) );

						// Same swap rule as in DecodeHextiles.
						if( pixelFormatBigEndian )
						{
							color32 = reader.ConvertPixelFormat(
								color32,
								pixelFormatBigEndian );
						}

						// Copy the converted color to the destination
						writer.ConvertColor32ToDestination(
							color32,
							Destination,
							_destOffset + pixel * writer.BytesPerPixel );
					}

					_destOffset += DestinationLineWidth;
				}
			}
		}

		/// <summary>
		/// BinaryReader.ReadBytes returns fewer bytes at end of stream instead of throwing; this
		/// turns a short read into EndOfStreamException, so a truncated tile is never decoded from
		/// partial data.
		/// </summary>
		private static byte[] ReadExactly( BinaryReader Source, int Count )
		{
			byte[] bytes = Source.ReadBytes( Count );
			if( bytes.Length != Count )
			{
				throw new EndOfStreamException();
			}
			return bytes;
		}

		/// <summary>
		/// Uses long arithmetic so that large coordinates can't overflow before the comparison. The
		/// last byte touched is on row Bottom-1 at column Right: for (0,0)-(16,16) with line width
		/// 160 and 4 bytes per pixel, end = 15*160 + 16*4 = 2464, which must not exceed
		/// Destination.Length.
		/// </summary>
		private static void CheckDestinationRegion(
			byte[] Destination,
			int LineWidth,
			int BytesPerPixel,
			SSP2007Protocol.RECT Region )
		{
			long width = (long)Region.Right - Region.Left;
			long height = (long)Region.Bottom - Region.Top;

			if( width < 0 || height < 0 )
			{
				throw new StreamCorruptException( "Hextile rectangle has negative dimensions" );
			}
			// Empty rectangles skip the position checks because nothing will be written.
			if( width == 0 || height == 0 )
			{
				return;
			}

			long end = ( (long)Region.Bottom - 1 ) * LineWidth + (long)Region.Right * BytesPerPixel;
			if( Region.Left < 0 || Region.Top < 0 || LineWidth < 0 || end > Destination.Length )
			{
				throw new StreamCorruptException( "Hextile rectangle outside destination buffer" );
			}
		}

		/// <summary>
		/// swaps the bytes of a short
		/// </summary>
		public static ushort byteSwap( ushort Word )
		{
			// 0x1234 becomes 0x3412; the cast keeps the result at 16 bits.
			return (ushort) ( ( ( Word & 0xff00 ) >> 8) | ( (Word & 0x00ff) << 8) );
		}

		/// <summary>
		/// swaps the bytes of a long
		/// </summary>
		public static uint byteSwap( uint Long )
		{
			// Reverses all four bytes: 0x11223344 becomes 0x44332211.
			return (uint)( ( ( Long & 0xff000000 ) >> 24) |
				( ( Long & 0x00ff0000 ) >> 8) |
				( ( Long & 0x0000ff00 ) << 8) |
				( ( Long & 0x000000ff ) << 24) );
		}
	}
}
