namespace Proxy.Mono.ClientSDK.PrxRC
	{
	public enum PlaybackStateEnum
		{
		/// <summary>
		/// source is not set
		/// </summary>
		NoConnection,

		/// <summary>
		/// source is set, but not playing
		/// </summary>
		Stopped,

		/// <summary>
		/// source is set and playing
		/// </summary>
		Playing,


		/// <summary>
		/// Playback has been paused by pause() but a read hasn't happened since then
		/// </summary>
		Paused,

		/// <summary>
		/// Seeking has no description here; it follows Paused in declaration order.
		/// </summary>
		Seeking
		}
	}
