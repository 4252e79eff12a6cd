/*
 * Builds a window that plays one recording, optionally with a separate audio file, by handing the
 * viewer control and, when present, a hidden media player to an AudioVideoPlayer that does the
 * playback. The tool-strip buttons call the player directly. Every status, position or UI
 * notification from the player redraws the single status label. The sources are set in the Load
 * handler, after the constructor has put all controls on the form.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ProxyClickOnce;

namespace GardaTro
{
    /// <summary>
    /// The player window: the viewer control showing the recording, the media player control for
    /// its audio (hidden, only when an audio file is given), and a tool strip to play, pause and
    /// stop, with the player's state and position.
    /// </summary>
    class PlayerForm : Form
    {
        readonly AudioVideoPlayer player;
        readonly ToolStripLabel state = new ToolStripLabel();

        public PlayerForm(string recording, string audioFile)
        {
            Text = Application.ProductName;
            ClientSize = new Size(1024, 768);

            AxProxyCtlLib.AxProxyViewer viewer = new AxProxyCtlLib.AxProxyViewer();
            viewer.Dock = DockStyle.Fill;
            ClickableToolStrip toolStrip = new ClickableToolStrip();
            ToolStripButton play = new ToolStripButton("Play");
            ToolStripButton pause = new ToolStripButton("Pause");
            ToolStripButton stop = new ToolStripButton("Stop");
            toolStrip.Items.AddRange(new ToolStripItem[] { play, pause, stop, state });
            // The Fill-docked viewer is added before the tool strip, so docking lays out the strip
            // first and the viewer takes the remaining area.
            Controls.Add(viewer);
            Controls.Add(toolStrip);
            AxWMPLib.AxWindowsMediaPlayer mediaPlayer = null;
            if (audioFile != null)
            {
                mediaPlayer = new AxWMPLib.AxWindowsMediaPlayer();
                // A zero size keeps the media player out of sight; it only supplies the audio
                // track.
                mediaPlayer.Size = Size.Empty;
                Controls.Add(mediaPlayer);
            }

            // The player gets only the form and the viewer here. The media player reaches it
            // later, through SetAudioFile.
            player = new AudioVideoPlayer(this, viewer);
            // The name is the recording's file name without folder or extension; for example, a
            // recording ending in demo.rec gives demo.
            player.sessionName = Path.GetFileNameWithoutExtension(recording);
            player.StatusChange += ShowState;
            player.PositionUpdate += ShowState;
            // The notification argument is ignored, and any notification simply refreshes the
            // label.
            player.UINotification += ev => ShowState();
            play.Click += (s, e) => player.Play();
            pause.Click += (s, e) => player.Pause();
            stop.Click += (s, e) => player.Stop();

            Load += (s, e) =>
            {
                Uri uri;
                // The flag is true only for an absolute URI that is not a file URI, such as an
                // http address. A full local path parses as a file URI and a relative path does
                // not parse at all, so both give false.
                player.SetVideoFile(recording, Uri.TryCreate(recording, UriKind.Absolute, out uri) && !uri.IsFile);
                if (mediaPlayer != null)
                    player.SetAudioFile(audioFile, mediaPlayer);
            };
        }

        void ShowState()
        {
            AudioVideoPlayer.Status status = player.CurrentStatus;
            // Example: a state printing as Playing, at position 12.34 of length 60, with no errors
            // shows "Playing  12.3 / 60.0 s" followed by nothing. When both errors are set, the
            // video error is shown.
            state.Text = String.Format("{0}  {1:0.0} / {2:0.0} s  {3}", status.playerState, player.CurrentPosition, player.Length,
                                       status.videoError ?? status.audioError);
        }
    }
}
