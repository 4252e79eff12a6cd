/*
 * Reads one text-screen row as a row index byte followed by two bytes per column, with the column
 * count fixed at construction.
 */
using System.IO;

namespace Proxy.Mono.ClientSDK.PrxRC.DOSProtocol
	{
	struct DOS_ROWDATA : DOSDeserializable
		{
		public byte row;
		public byte[] data;
		int numberOfColumns;


		public DOS_ROWDATA(int NumberOfColumns)
			{
			this.numberOfColumns = NumberOfColumns;
			this.row = 0;
			this.data = null;
			}

		public void Deserialize(BinaryReader reader)
			{
			this.row = reader.ReadByte();
			this.data = reader.ReadBytes(this.numberOfColumns * 2);
			// ReadBytes returns fewer bytes at end of stream, so a short row is rejected here.
			if (data.Length < numberOfColumns * 2)
				{
				throw new EndOfStreamException("DOS_ROWDATA Deserialize: got EOF.");
				}
			}
		}
	}
