/*
 * Carries a playback time keeper's new state as event data, settable only from this class or a
 * subclass.
 */
using System;

namespace Proxy.Mono.ClientSDK.PrxRC
{
    public class PlaybackTimeKeeperStateChangeEventArgs : EventArgs
    {
        public PlaybackTimeKeeperStateChangeEventArgs(PlaybackTimeKeeperStateEnum NewState)
        {
            this.State = NewState;
        }

        public PlaybackTimeKeeperStateEnum State { get; protected set; }
    }
}
