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
    }
}
