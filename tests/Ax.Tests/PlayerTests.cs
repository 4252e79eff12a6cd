using System.Collections.Generic;
using System.Windows.Forms;
using AxProxyCtlLib;
using GardaTro;
using Xunit;

namespace Ax.Tests
{
    /// <summary>
    /// 050's player as the viewer control drives it: the control's callbacks go through 004's
    /// forwarder and AxProxyViewer's events. No control exists under Mono, so the callbacks are
    /// made on the forwarder directly.
    /// </summary>
    public class PlayerTests
    {
        /// <summary>A 60 s recording standing at position; the control calls do nothing.</summary>
        class FakeViewer : AxProxyViewer
        {
            public double position;
            public override double sessionLength { get { return 60; } }
            public override double sessionPosition { get { return position; } }
            public override void pause() { }
            public override void resume() { }
            public override void seek(double dPosition) { }
        }

        [Fact]
        public void FailedConnectionMarksTheVideoInErrorAndTellsTheWindow()
        {
            using (Form form = new Form())
            using (AxProxyViewer viewer = new AxProxyViewer())
            {
                AudioVideoPlayer player = new AudioVideoPlayer(form, viewer);
                List<AudioVideoPlayer.UIEvent> told = new List<AudioVideoPlayer.UIEvent>();
                player.StatusChange += () => { };
                player.UINotification += told.Add;
                AxProxyViewerEventMulticaster control = new AxProxyViewerEventMulticaster(viewer);

                control.onDisconnect(0);
                Assert.Null(player.CurrentStatus.videoError);

                const int accessDenied = unchecked((int)0x80070005);
                control.onConnectFailed(accessDenied);
                AudioVideoPlayer.Status status = player.CurrentStatus;
                Assert.Equal(AudioVideoPlayer.MediaStatus.Error, status.videoStatus);
                Assert.Equal(accessDenied, status.videoErrorCode);
                Assert.StartsWith("0x80070005", status.videoError);
                Assert.Equal(AudioVideoPlayer.PlayerState.NoMedia, status.playerState);
                Assert.Equal(new[] { AudioVideoPlayer.UIEvent.UIEDisconnected, AudioVideoPlayer.UIEvent.UIEConnectionFailed }, told.ToArray());
            }
        }

        [Fact]
        public void SeekingPastTheVideoOffsetWhilePlayingResumesPlayback()
        {
            using (Form form = new Form())
            using (FakeViewer viewer = new FakeViewer())
            {
                AudioVideoPlayer player = new AudioVideoPlayer(form, viewer);
                player.StatusChange += () => { };
                player.PositionUpdate += () => { };
                AxProxyViewerEventMulticaster control = new AxProxyViewerEventMulticaster(viewer);
                control.onConnectSucceeded();
                control.onSeekComplete(0);
                player.Play();
                for (int i = 0; i < 50 && player.CurrentStatus.playerState != AudioVideoPlayer.PlayerState.Playing; i++)
                {
                    System.Threading.Thread.Sleep(100);
                }
                Assert.Equal(AudioVideoPlayer.PlayerState.Playing, player.CurrentStatus.playerState);

                // The video starts 10 s in; a seek to 12 moves it to 2 and, with no audio open,
                // playback resumes (pending until the sequencer's next tick).
                viewer.position = 2;
                player.VideoStartPosition = 10;
                player.CurrentPosition = 12;
                control.onSeekComplete(2);
                Assert.Contains(player.CurrentStatus.playerState, new[] { AudioVideoPlayer.PlayerState.PlayPending, AudioVideoPlayer.PlayerState.Playing });
                player.Stop();
            }
        }
    }
}
