/*
 * Lets DOS protocol structures fill their own fields from a BinaryReader.
 */
using System.IO;

namespace Proxy.Mono.ClientSDK.PrxRC.DOSProtocol
	{
	public interface DOSDeserializable
		{
		void Deserialize(BinaryReader reader);
		}
	}
