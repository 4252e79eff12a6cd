namespace Proxy.WebApps.ClientSDK.WebRC
{
    public enum PlaybackState
    {
        /// <summary>
        /// NoConnection is the first member, so it is the default value.
        /// </summary>
        NoConnection,
        Stopped,
        Playing,
        Paused,
        Seeking
    };
}
