namespace Proxy.Mono.ClientSDK.PrxRC
	{
	public enum PlaybackTimeKeeperStateEnum
		{
		/// <summary>
		/// has stopped or hasn't started yet
		/// </summary>
		Stopped,

		/// <summary>
		/// Playing, Paused and Seeking mirror the matching PlaybackStateEnum states; there is no
		/// NoConnection state here.
		/// </summary>
		Playing,
		Paused,
		Seeking
		}
	}
