/*
 * Reads a text-mode description as four single bytes in this order: mode, column count, row count
 * and mono flag.
 */
using System.IO;

namespace Proxy.Mono.ClientSDK.PrxRC.DOSProtocol
	{
	public struct DOS_TEXTMODE : DOSDeserializable
		{
		public byte mode;
		public byte ncols;
		public byte nrows;
		public byte mono;

		public void Deserialize(BinaryReader reader)
			{
			this.mode = reader.ReadByte();
			this.ncols = reader.ReadByte();
			this.nrows = reader.ReadByte();
			this.mono = reader.ReadByte();
			}
		}
	}
