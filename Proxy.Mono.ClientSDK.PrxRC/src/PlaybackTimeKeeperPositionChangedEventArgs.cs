/*
 * Carries two playback positions, the last rendered one and the virtualized one, as event data;
 * only this class or a subclass can change them after construction.
 */
using System;

namespace Proxy.Mono.ClientSDK.PrxRC
{
    public class PlaybackTimeKeeperPositionChangedEventArgs : EventArgs
    {
        public PlaybackTimeKeeperPositionChangedEventArgs(TimeSpan LastRenderedPosition, TimeSpan VirtualizedPosition)
        {
            this.LastRenderedPosition = LastRenderedPosition;
            this.VirtualizedPosition = VirtualizedPosition;
        }

        public TimeSpan LastRenderedPosition { get; protected set; }
        public TimeSpan VirtualizedPosition { get; protected set; }
    }
}
