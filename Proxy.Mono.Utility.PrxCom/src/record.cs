/*
 * Stores a flat sequence of tagged fields in one byte array. Each field is a 2-byte ID, then a
 * 2-byte length, then the data, read and written little-endian through a BinaryReader and a
 * BinaryWriter. Lookups scan from the start and take the first field with the requested ID, and
 * typed getters check the stored length before decoding. Adds append to the end, deletes close the
 * gap, and a set is a delete followed by an add. The cached stream, reader and writer wrap the
 * current array, so every step that replaces the array also drops them.
 */
namespace Proxy.Mono.Utility.PrxCom
{
	using System;
	using System.IO;
	using System.Text;

	public class Record
	{
		/// <summary>
		/// Bytes before each field's data: a 16-bit ID followed by a 16-bit length.
		/// </summary>
		public const uint SIZEOF_FIELD_PREFIX = 4;
		public const uint SIZEOF_ULONG = 8;
		public const uint SIZEOF_UINT = 4;
	
		public Record()
		{
			m_pData = new Byte[0];
		}
		
		/// <summary>
		/// Copies the given bytes, so later changes to the caller's array do not reach this record.
		/// </summary>
		public Record(byte [] pData)
		{
			m_pData = new Byte[pData.Length];
			Array.Copy(pData, m_pData, pData.Length);
		}
		
		public Record(Record r)
		{
			if ( r != null )
			{
				m_pData = (byte[])r.m_pData.Clone();
			}
			else
			{
				m_pData = new Byte[0];
			}
		}
		
		public void SetRecordData(byte [] pData)
		{
			// A null array is treated as empty, and nothing is copied.
			SetRecordData(pData, 0, pData==null?0:pData.Length);
		}
		
		public void SetRecordData(byte [] pData, Int32 nOffset, Int32 nSize)
		{
			m_pData = new Byte[nSize];

			// The cached stream wraps the old array; dropping it makes the next access wrap the
			// new one.
			reader = null;
			writer = null;
			stream = null;

			if (nSize > 0)
			{
				Array.Copy(pData, nOffset, m_pData, 0, nSize);
			}
		}
		
		/// <summary>
		/// Returns the internal array itself, not a copy, so changes made through it alter the
		/// record.
		/// </summary>
		public Byte[] Data
		{
			get
			{
				return m_pData;
			}
		}
		
		public void Reset()
		{
			m_pData = new Byte[0];

			reader = null;
			writer = null;
			stream = null;
		}
		
		public bool IsFieldPresent(UInt32 nID)
		{
			return GetFieldPrefix(nID) != null;
		}
		
		/// <summary>
		/// Counts fields from the start. It stops when the remaining bytes cannot hold a full
		/// prefix or a prefix claims more data than remains, and such trailing bytes are not
		/// counted.
		/// </summary>
		public UInt32 GetNumFields()
		{
			int next = 0;
			UInt32 count = 0;
			UInt32 nID;
			Int32 pDataOffset;
			UInt32 nSize;

			while (NextField(ref next, out nID, out pDataOffset, out nSize))
			{
				count++;
			}
			
			return count;

		}
		
		/// <summary>
		/// Returns a copy of the first matching field's bytes, or false and null when no such field
		/// is found.
		/// </summary>
		public bool GetField(UInt32 nID, out Byte[] pData)
		{
			pData = null;
			UInt32 nSize;
			int pos = GetFieldInfo(nID, out nSize);
			if ( pos < 0)
			{
				return false;
			}

			pData = new Byte[nSize];
			
			Array.Copy(m_pData, pos, pData, 0, (Int32)nSize);
			
			return true;
		}
		
		public bool GetField(UInt32 nID, out UInt32 n)
		{
			n = 0;
			UInt32 nSize;
			int pos = GetFieldInfo(nID, out nSize);
			// Only a field of exactly four bytes is accepted, so an 8-byte field or a string field
			// with the same ID yields false.
			if ( pos < 0 || nSize != SIZEOF_UINT )
			{
				return false;
			}
			
			// Reader and Writer share one stream position, so each read seeks first.
			Stream.Seek(pos, SeekOrigin.Begin);

			n = Reader.ReadUInt32();
			
			return true;
		}
		
		public bool GetField(UInt32 nID, out Int32 n)
		{
			n = 0;
			UInt32 tmp = 0;
			bool success = GetField(nID, out tmp);
			if(success)
			{
				n = (Int32)tmp;
			}

			return success;
		}
		
		/// <summary>
		/// Any nonzero stored value reads as true, which matches the -1 that AddField writes for
		/// true.
		/// </summary>
		public bool GetField(UInt32 nID, out bool b)
		{
			b = false;
			UInt32 tmp = 0;
			bool success = GetField(nID, out tmp);
			if(success)
			{
				b = tmp != 0;
			}

			return success;
		}


		public bool GetField(UInt32 nID, out UInt64 ft)
		{
			ft = 0;
			UInt32 nSize;
			int pos = GetFieldInfo(nID, out nSize);
			if ( pos < 0 || nSize != SIZEOF_ULONG )
			{
				return false;
			}

			Stream.Seek(pos, SeekOrigin.Begin);

			ft = Reader.ReadUInt64();
			
			return true;
		}
		
		/// <summary>
		/// The nested record gets its own copy of the field bytes.
		/// </summary>
		public bool GetField( UInt32 nID, out Record rec )
		{
			rec = null;
			UInt32 nSize;
			int pos = GetFieldInfo(nID, out nSize);
			if ( pos < 0 )
			{
				return false;
			}
			
			rec = new Record();

			rec.SetRecordData(m_pData, pos, (Int32)nSize);
			
			return true;
		}
		
		public bool GetField(UInt32 nID, out String s)
		{
			s = null;
			UInt32 nSize;
			int pos = GetFieldInfo(nID, out nSize);
			if ( pos < 0 )
			{
				return false;
			}

			s = Encoding.UTF8.GetString(m_pData, pos, (int)nSize);
			
			return true;
		}


		/// <summary>
		/// Returns the offset of the field's data, just past its prefix, or -1 if the field is
		/// absent. For example, a prefix at offset 6 gives 10.
		/// </summary>
		public Int32 GetFieldInfo(UInt32 nID, out UInt32 nSize)
		{
			nSize = 0;
			
			FieldPrefix pFieldPrefix = GetFieldPrefix(nID);
			
			if ( pFieldPrefix != null )
			{
				nSize = pFieldPrefix.nSize;
				return pFieldPrefix.nOffset + (int)SIZEOF_FIELD_PREFIX;
			}
			
			return -1;
		}
		
		/// <summary>
		/// Reads the field starting at nNext and moves nNext past it. For example, with nNext at 0
		/// and a length of 3, the data begins at 4 and nNext becomes 7. When it returns false,
		/// nNext is left unchanged.
		/// </summary>
		public bool NextField(ref Int32 nNext, out UInt32 nID, out Int32 pDataOffset, out UInt32 nSize)
		{
			nID = 0;
			pDataOffset = -1;
			nSize = 0;

			if ( (nNext + SIZEOF_FIELD_PREFIX) > m_pData.Length )
			{
				return false;
			}

			Stream.Seek(nNext, SeekOrigin.Begin);

			nID = Reader.ReadUInt16();
			nSize = Reader.ReadUInt16();

			if ( (nNext + SIZEOF_FIELD_PREFIX + nSize) > m_pData.Length )
			{
				nID = 0;
				nSize = 0;
				return false;
			}

			pDataOffset = nNext + (int)SIZEOF_FIELD_PREFIX;
			
			nNext += (int)(SIZEOF_FIELD_PREFIX + nSize); 
			
			return true;
		}

		// Realloc() changes the size of the record, copying the data up to the smaller of the two sizes. If the new record
		// length is larger than the old, then the update will append empty slots.
		private void Realloc(int nNewLength)
		{
			// Array.Resize allocates a new array, so the cached stream, reader and writer, which
			// wrap the old one, must be discarded.
			System.Array.Resize(ref m_pData, nNewLength);

			writer = null;
			reader = null;
			stream = null;
		}

		public void AddField(UInt32 nID, Byte[] pData)
		{
			int oldSize = m_pData.Length;
			int newSize = m_pData.Length + pData.Length +(int)SIZEOF_FIELD_PREFIX;

			Realloc(newSize);

			// The grown array ends in blank bytes; writing at the old length fills them with the
			// new prefix and data.
			Stream.Seek(oldSize, SeekOrigin.Begin);

			// Only the low 16 bits of the ID and of the length are stored.
			Writer.Write((UInt16)nID);
			Writer.Write((UInt16)pData.Length);
			Writer.Write(pData);
		}
		
		public void AddField(UInt32 nID, String s)
		{
			if ( s != null )
			{
				AddField(nID, Encoding.UTF8.GetBytes(s));
			}
			else
			{
				AddField(nID, new Byte[]{});
			}
		}
		
		public void AddField(UInt32 nID, Int32 n)
		{
			AddField(nID, BitConverter.GetBytes(n));
		}
		
		public void AddField(UInt32 nID, bool b)
		{
			// True is stored as -1, which is four 0xFF bytes.
			Int32 n = b ? -1 : 0;
			AddField(nID, BitConverter.GetBytes(n));
		}
		
		public void AddField(UInt32 nID, UInt32 n)
		{
			AddField(nID, BitConverter.GetBytes(n));
		}
		
		public void AddField(UInt32 nID, UInt64 ft)
		{
			AddField(nID, BitConverter.GetBytes(ft));
		}
		
		public void AddField(UInt32 nID, Record r)
		{
			AddField(nID, r.Data);
		}
		
		/// <summary>
		/// Only the first field with this ID is removed; later duplicates stay.
		/// </summary>
		public void DeleteField(UInt32 nID)
		{
			FieldPrefix pFieldPrefix = GetFieldPrefix(nID);
			
			if ( pFieldPrefix == null )
			{
				return;
			}
			
			int nTotalSize = (int)(pFieldPrefix.nSize + SIZEOF_FIELD_PREFIX);
			int nFieldBegin = pFieldPrefix.nOffset;
			
			// Number of bytes after the field. For example, a 20-byte record with a 6-byte field
			// at offset 4 leaves 10 bytes, which shift down to offset 4, and the record shrinks to
			// 14 bytes.
			int nNewSize = m_pData.Length - nFieldBegin - nTotalSize;

			if (nNewSize > 0)
			{
				// move any data after this field to where the field starts
				Array.Copy(m_pData, nFieldBegin + nTotalSize, m_pData, nFieldBegin, nNewSize);
			}
			
			Realloc(nFieldBegin + nNewSize);
		}
		
		/// <summary>
		/// The old field is deleted and the new one appended, so an updated field moves to the end
		/// of the record.
		/// </summary>
		public void SetField(UInt32 nID, Byte[] pData)
		{
			DeleteField(nID);
			AddField(nID, pData);
		}
		
		public void SetField(UInt32 nID, String s)
		{
			DeleteField(nID);
			AddField(nID, s);
		}
		
		public void SetField(UInt32 nID, Int32 n)
		{
			DeleteField(nID);
			AddField(nID, n);
		}
		
		public void SetField(UInt32 nID, bool b)
		{
			DeleteField(nID);
			AddField(nID, b);
		}
		
		public void SetField(UInt32 nID, UInt32 n)
		{
			DeleteField(nID);
			AddField(nID, n);
		}
		
		public void SetField(UInt32 nID, UInt64 ft)
		{
			DeleteField(nID);
			AddField(nID, ft);
		}
		
		public void SetField(UInt32 nID, Record r)
		{
			DeleteField(nID);
			AddField(nID, r);
		}
		
		/// <summary>
		/// Scans prefixes from offset 0. A prefix whose length runs past the end stops the scan
		/// with null, so fields after that point are never found.
		/// </summary>
		private FieldPrefix GetFieldPrefix( UInt32 nID )
		{
			int pos = 0;

			FieldPrefix fp = new FieldPrefix();

			Stream.Seek(0, SeekOrigin.Begin);

			while ( (pos + SIZEOF_FIELD_PREFIX) <= m_pData.Length )
			{
				// The same FieldPrefix instance is reused at each step and returned when it
				// matches.
				fp.nOffset = pos;
                fp.nID = Reader.ReadUInt16();
                fp.nSize = Reader.ReadUInt16();

				if ( (pos + SIZEOF_FIELD_PREFIX + fp.nSize) > m_pData.Length )
				{
					return null;
				}

				if ( fp.nID == nID)
				{
					return fp;
				}

				pos += (int)fp.nSize + (int)SIZEOF_FIELD_PREFIX;

				// The reader sits just past the prefix, so it must seek over the data to reach the
				// next prefix.
				Stream.Seek(pos, SeekOrigin.Begin);

			}
			
			return null;
		}

		#region PrivateData
		// Private data
		private Byte[] m_pData;


		private class FieldPrefix
		{
			public int nOffset;
			public UInt32 nID;
			public UInt32 nSize;
		}

		private MemoryStream stream;
		/// <summary>
		/// A MemoryStream over the array shares that array, so writes through Writer land directly
		/// in m_pData. Its capacity is fixed, which is why the array is grown before writing.
		/// </summary>
		private MemoryStream Stream
		{
			get
			{
				if(stream == null)
				{
					stream = new MemoryStream(m_pData);
				}

				return stream;
			}
		}

		private BinaryReader reader;
		private BinaryReader Reader
		{
			get
			{
				if ( reader == null )
				{
					reader = new BinaryReader(Stream);
				}

				return reader;
			}
		}

		private BinaryWriter writer;
		private BinaryWriter Writer
		{
			get
			{
				if(writer == null)
				{
					writer = new BinaryWriter(Stream);
				}

				return writer;
			}
		}
		#endregion
	}
}
