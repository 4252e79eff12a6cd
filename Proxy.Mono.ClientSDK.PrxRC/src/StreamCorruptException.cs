/*
 * Exception for malformed screen data, built on PrxNetClientException. Both constructors start the
 * message with the same corruption text, and the detail form appends the caller's text after a
 * colon. The Hextile bounds check and the DOS command parser throw it.
 */
using System;

namespace Proxy.Mono.ClientSDK.PrxRC
{
	/// <summary>
	/// Exception thrown when corruption is detected in the host to client stream
	/// </summary>
	public class StreamCorruptException : Transport.PrxNetClient.PrxNetClientException
	{
		public StreamCorruptException()
			: base( "Screen data stream protocol corruption error" )
		{
		}

		public StreamCorruptException( string MessageDetail )
			: base( "Screen data stream protocol corruption error: " + MessageDetail )
		{
		}
	}
}
