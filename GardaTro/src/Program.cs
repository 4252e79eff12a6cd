/*
 * Plays a recorded session through the proxy viewer control together with an optional audio track
 * in Windows Media Player, on one shared timeline where either track may start at an offset. Play
 * and Resume mark the player PlayPending and start a 100 ms timer, and the timer's Sequencer
 * starts each track once the timeline reaches it. Events from both controls change each track's
 * MediaStatus through SetVideoStatus and SetAudioStatus, which recompute the combined PlayerState
 * in UpdatePlayerState and raise StatusChange. Seeks put a track in Seeking and record the status
 * to restore, which the seek-complete and position-change handlers then apply. Program reads the
 * command line, opens either the export dialog or the player window, and formats control result
 * codes as text.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace GardaTro
{
    internal class AudioVideoPlayer
    {
        /// <summary>
        /// Status of one track. PausedWhenOtherPlays marks audio held paused because it cannot
        /// follow the current playback rate while the video keeps playing; SetPlaybackSpeed
        /// restarts it once the rate is one it can follow.
        /// </summary>
        public enum MediaStatus
        {
            Disconnected = 0,
           Loading = 1,
           Stopped = 2,
           Playing = 3,
           Paused = 4,
            PausedWhenOtherPlays = 5,
            Error = 6,
            End = 7,
            Seeking = 8
        }

        /// <summary>
        /// Combined state of both tracks. UpdatePlayerState derives every value except PlayPending,
        /// which only Play and Resume set directly.
        /// </summary>
        public enum PlayerState
        {
           NoMedia = 0,
           Stopped,
           PlayPending,
           Playing,
           Paused,
           Busy
        }

        /// <summary>
        /// Snapshot handed out by CurrentStatus. Each length is 0 when that track has no media or
        /// is not in a state that reports a length.
        /// </summary>
        public class Status
        {
            public PlayerState playerState;
            public MediaStatus videoStatus;
            public MediaStatus audioStatus;
            public double videoLength;
            public double audioLength;

            public string audioError;
            public int audioErrorCode;
            public string videoError;
            public int videoErrorCode;
        }


        /// <summary>
        /// Raised at the end of every UpdatePlayerState call, even when the state did not change,
        /// and when Play or Resume set PlayPending.
        /// </summary>
        public delegate void StatusChangHandler();
        public event StatusChangHandler StatusChange;

        /// <summary>
        /// Raised through DoPositionUpdate after a seek completes, and only once neither track is
        /// still Seeking.
        /// </summary>
        public delegate void PositionUpdateHandler();
        public event PositionUpdateHandler PositionUpdate;

        /// <summary>
        /// Connection events from the proxy viewer, passed on to the UI through UINotification.
        /// </summary>
        public enum UIEvent
        {
            UIEConnected = 0,
            UIEConnectionFailed,
            UIEDisconnected,
            UIEHostModeSwitch
        }

        public delegate void UINotificationHandler( UIEvent ev);
        public event UINotificationHandler UINotification;

        /// <summary>
        /// Three named trace sources, so audio events, video events and general messages can be
        /// switched on separately in configuration.
        /// </summary>
        TraceSource traceAudioEvents = new TraceSource("audioevents");
        TraceSource traceVideoEvents = new TraceSource("videoevents");
        TraceSource traceGeneral = new TraceSource("general");

        PlayerState currentState;
        /// <summary>
        /// When true, SyncAudioAndVideo keeps moving the video to match the audio clock. Both the
        /// constructor and SetAudioFile set it to true.
        /// </summary>
        bool keepSynchronized;
        /// <summary>
        /// Rate last accepted by SetPlaybackSpeed. StartAudio reads it to decide whether the audio
        /// can play along.
        /// </summary>
        double playbackRate = 1.0;
        /// <summary>
        /// Timeline offsets of each track: timeline position p is audio time p - audioStartPosition
        /// and video time p - videoStartPosition. With audioStartPosition 5, timeline 12 is video
        /// 12 and audio 7.
        /// </summary>
        double audioStartPosition;
        double videoStartPosition;

        AxProxyCtlLib.AxProxyViewer proxyViewer;
        AxWMPLib.AxWindowsMediaPlayer windowsMediaPlayer;

        string videoFileName;
        bool videoFileIsURL;
        public string sessionName;

        string audioFileName;

        string gatewayProtocol;
        string gatewaySpecifier;
        string sessionKey;
        string credentialString;

        MediaStatus currentVideoStatus;
        MediaStatus currentAudioStatus;

        System.Timers.Timer seqTimer;

        /// <summary>
        /// Target of the last video seek. onSeekComplete reads it to place the audio and to spot a
        /// video parked at 0.
        /// </summary>
        double lastVideoSeekPosition;
        double lastAudioSeekPosition;
        /// <summary>
        /// Statuses the seek-complete handlers apply once their seek lands.
        /// </summary>
        MediaStatus seekVideoRestoreState;
        MediaStatus seekAudioRestoreState;
        /// <summary>
        /// Set while a seek made during playback has not yet restarted the video. Seek ignores new
        /// requests while it is set, and Sequencer clears it when StartVideo runs.
        /// </summary>
        bool seekInProgressWhenPlaying;

        Form parentForm;

        /// <summary>
        /// Volume saved by SetAudioFile before it mutes the player for cueing. The PlayStateChange
        /// cue sequence puts it back.
        /// </summary>
        int audioPreCueVolume;
        string audioLastError;
        int audioLastErrorCode;
        string videoLastError;
        int videoLastErrorCode;

        /// <summary>
        /// Builds a new snapshot on every read, querying both lengths from the controls at that
        /// moment.
        /// </summary>
        public Status CurrentStatus
        {
            get
            {
                return new Status()
                {
                    playerState = currentState,
                    videoStatus = currentVideoStatus,
                    audioStatus = currentAudioStatus,
                    videoLength = GetVideoLength(),
                    audioLength = GetAudioLength(),
                    audioError = audioLastError,
                    audioErrorCode = audioLastErrorCode,
                    videoError = videoLastError,
                    videoErrorCode = videoLastErrorCode
                };
            }
        }

        /// <summary>
        /// Position on the shared timeline. Setting it starts a seek of both tracks through Seek.
        /// </summary>
        public double CurrentPosition
        {
            get { return GetPlayerPosition(); }
            set { Seek(value); }
        }

        public double CurrentVideoPosition
        {
            get { return GetVideoPosition(); }
        }

        public double CurrentAudioPosition
        {
            get { return GetAudioPosition(); }
        }

        public double Length
        {
            get { return GetPlayerLength(); }
        }

        /// <summary>
        /// Only one offset can be nonzero: setting either offset resets the other to 0.
        /// </summary>
        public double AudioStartPosition
        {
            get { return audioStartPosition; }
            set
            {
                audioStartPosition = value;
                videoStartPosition = 0.0;
            }
        }

        public double VideoStartPosition
        {
            get { return videoStartPosition; }
            set
            {
                videoStartPosition = value;
                audioStartPosition = 0.0;
            }
        }

        public bool KeepSynchronized
        {
            get { return keepSynchronized; }
            set { keepSynchronized = value; }
        }

        /// <summary>
        /// Only arms the sequencer. The tracks start on later timer ticks in Sequencer, and their
        /// status changes then move the state to Playing.
        /// </summary>
        public void Play()
        {
            currentState = PlayerState.PlayPending;
            StatusChange();
            seqTimer.Start();
        }

        /// <summary>
        /// The video always takes an accepted rate. The audio either takes the same rate through
        /// the player's Rate setting, or is parked in PausedWhenOtherPlays.
        /// </summary>
        public void SetPlaybackSpeed(double _playbackRate)
        {
            traceGeneral.TraceEvent(TraceEventType.Information, 0, System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + String.Format("SetPlaybackSpeed({0})", _playbackRate));

            // Any rate other than 0.5, 1, 2 and 4 is logged and ignored, leaving playbackRate
            // unchanged.
            if (_playbackRate != 0.5 && _playbackRate != 1.0 && _playbackRate != 2.0 && _playbackRate != 4.0)
            {
                traceGeneral.TraceEvent(TraceEventType.Error, 0, System.Reflection.MethodBase.GetCurrentMethod().Name + ": Wrong playback speed. We currently support only 1.0, 2.0 and 4.0 rates.");
                return;
            }

            playbackRate = _playbackRate;
            proxyViewer.fastForward(playbackRate);

            if (windowsMediaPlayer != null)
            {
                // Audio that is playing follows the new rate only if Rate is available and the
                // rate is between 1 and 2; at rate 4, for example, it is paused. The status is set
                // before pause() so that PlayStateChange, seeing the audio no longer Playing, does
                // not mark it Paused.
                if (currentAudioStatus == MediaStatus.Playing &&
                    (windowsMediaPlayer.playState == WMPLib.WMPPlayState.wmppsPlaying ||
                     windowsMediaPlayer.playState == WMPLib.WMPPlayState.wmppsScanForward))
                {
                    if (windowsMediaPlayer.settings.get_isAvailable("Rate") && playbackRate >= 1.0 && playbackRate <= 2.0)
                    {
                        windowsMediaPlayer.settings.rate = playbackRate;
                    }
                    else
                    {
                        SetAudioStatus(MediaStatus.PausedWhenOtherPlays, false);
                        windowsMediaPlayer.Ctlcontrols.pause();
                    }
                    return;
                }

                // Parked audio is restarted when the rate is 1, or when Rate is available and the
                // rate is at most 2. It is seeked to the video's current position with restore
                // state Playing, and PositionChange then calls Resume.
                if (currentAudioStatus == MediaStatus.PausedWhenOtherPlays)
                {
                    if (playbackRate == 1.0 || (windowsMediaPlayer.settings.get_isAvailable("Rate") && playbackRate <= 2.0))
                    {
                        if (windowsMediaPlayer.settings.get_isAvailable("Rate"))
                        {
                            windowsMediaPlayer.settings.rate = playbackRate;
                        }
                        SeekAudio(GetVideoPosition(), MediaStatus.Playing);
                    }
                }
            }
        }

        /// <summary>
        /// Setting both statuses to Stopped makes UpdatePlayerState stop the timer, pause the video
        /// and rewind both tracks to 0.
        /// </summary>
        public void Stop()
        {
            if (currentState != PlayerState.NoMedia)
            {
                SetVideoStatus(MediaStatus.Stopped);
                SetAudioStatus(MediaStatus.Stopped, false);
            }
        }

        /// <summary>
        /// Both controls pause first. If the video was playing, the audio is then re-seeked to the
        /// matching timeline point and left Paused. For example, video at 30 with
        /// audioStartPosition 5 puts the audio at 25.
        /// </summary>
        public void Pause()
        {
            proxyViewer.pause();
            if (windowsMediaPlayer != null) windowsMediaPlayer.Ctlcontrols.pause();

            if (currentVideoStatus == MediaStatus.Playing)
            {
                SetVideoStatus(MediaStatus.Paused);
                SeekAudio(GetVideoPosition() + videoStartPosition - audioStartPosition, MediaStatus.Paused);
            }
        }

        public void Resume()
        {
            currentState = PlayerState.PlayPending;
            StatusChange();
            seqTimer.Start();
        }

        /// <summary>
        /// SynchronizingObject is the form, so each timer tick, and with it every call the
        /// sequencer makes into the ActiveX controls, runs on the form's UI thread.
        /// </summary>
        public AudioVideoPlayer(Form owningForm, AxProxyCtlLib.AxProxyViewer proxyViewer)
        {
            parentForm = owningForm;
            currentState = PlayerState.NoMedia;
            currentVideoStatus = MediaStatus.Disconnected;
            currentAudioStatus = MediaStatus.Disconnected;
            this.proxyViewer = proxyViewer;
            this.windowsMediaPlayer = null;
            audioStartPosition = 0.0;
            keepSynchronized = true;

            proxyViewer.onPlaybackProgress += new AxProxyCtlLib._ProxyViewerEvents_onPlaybackProgressEventHandler(proxyViewer_onPlaybackProgress);
            proxyViewer.onConnectProgress += new AxProxyCtlLib._ProxyViewerEvents_onConnectProgressEventHandler(proxyViewer_onConnectProgress);
            proxyViewer.onConnectSucceeded += new EventHandler(proxyViewer_onConnectSucceeded);
            proxyViewer.onConnectFailed += new AxProxyCtlLib._ProxyViewerEvents_onConnectFailedEventHandler(proxyViewer_onConnectFailed);
            proxyViewer.onDisconnect += new AxProxyCtlLib._ProxyViewerEvents_onDisconnectEventHandler(proxyViewer_onDisconnect);
            proxyViewer.onEndOfSession += new EventHandler(proxyViewer_onEndOfSession);
            proxyViewer.onSeekComplete += new AxProxyCtlLib._ProxyViewerEvents_onSeekCompleteEventHandler(proxyViewer_onSeekComplete);
            proxyViewer.onHostModeSwitch += new System.EventHandler(proxyViewer_onHostModeSwitch);


            seqTimer = new System.Timers.Timer();
            seqTimer.Elapsed += this.seqTimer_Elapsed;
            seqTimer.Interval = 100;// 0.1 sec
            seqTimer.AutoReset = true;
            seqTimer.SynchronizingObject = owningForm;
        }

        /// <summary>
        /// Completion of a SeekVideo call. It applies seekVideoRestoreState, lines the audio up
        /// with the new video position, and then reports the position.
        /// </summary>
        void proxyViewer_onSeekComplete(object sender, AxProxyCtlLib._ProxyViewerEvents_onSeekCompleteEvent e)
        {
            traceVideoEvents.TraceInformation("Video event: Seek complete " + e.dPosition.ToString());

            try
            {
                // Landing exactly at the session length ends the video. The audio is still placed
                // at the matching point of the requested target.
                if (proxyViewer.sessionPosition == proxyViewer.sessionLength)
                {
                    SetVideoStatus(MediaStatus.End);
                    SeekAudio(Math.Max(0.0, lastVideoSeekPosition+videoStartPosition-audioStartPosition), seekVideoRestoreState);
                }
                else
                {
                    // A Playing restore is turned into Paused so that Sequencer, which starts only
                    // video that is not Playing, restarts it through StartVideo after Resume.
                    SetVideoStatus(seekVideoRestoreState);
                    if ( seekVideoRestoreState == MediaStatus.Playing )
                        SetVideoStatus( MediaStatus.Paused );
                    // Audio follows unless the video was only parked at 0 for a target before the
                    // video offset (Seek then seeks the audio itself) or the player is being
                    // stopped. A target before the audio offset holds the audio at 0.
                    if ((lastVideoSeekPosition > 0.0 || videoStartPosition <= 0.0) && seekVideoRestoreState != MediaStatus.Stopped)
                    {
                        // SeekAudio returns false when there is no audio player or its media is
                        // not open. No PositionChange will then follow to call Resume, so playback
                        // is resumed here.
                        if (!SeekAudio(Math.Max(0.0, GetVideoPosition() + videoStartPosition - audioStartPosition), seekVideoRestoreState))
                        {
                            if (seekVideoRestoreState == MediaStatus.Playing)
                                Resume();
                        }
                    }
                }
                DoPositionUpdate();
            }
            catch (Exception ex)
            {
                traceGeneral.TraceEvent(TraceEventType.Error, 0, System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + ex.Message);
            }
        }


        /// <summary>
        /// A nonzero hrResult marks the disconnect as an error, and its text and code are kept for
        /// CurrentStatus.
        /// </summary>
        void proxyViewer_onDisconnect(object sender, AxProxyCtlLib._ProxyViewerEvents_onDisconnectEvent e)
        {
            traceVideoEvents.TraceInformation("Video event: Disconnect");

            if (e.hrResult != 0)
            {
                try
                {
                    string strError = Program.GetProxyErrorInfo(e.hrResult);
                    SetVideoLastError(strError, e.hrResult);
                    SetVideoStatus(MediaStatus.Error);
                    traceVideoEvents.TraceInformation(String.Format("Video Disconnect Error {0}", strError));
                }
                catch (Exception ex)
                {
                    traceGeneral.TraceEvent(TraceEventType.Error, 0, System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + ex.Message);
                }
            }
            // The UI is told about every disconnect, whether or not it was an error.
            UINotification.Invoke( UIEvent.UIEDisconnected);
             
        }

        /// <summary>
        /// Records the failure, puts the video in Error, and then notifies the UI even if recording
        /// the error threw.
        /// </summary>
        void proxyViewer_onConnectFailed(object sender, AxProxyCtlLib._ProxyViewerEvents_onConnectFailedEvent e)
        {
            traceVideoEvents.TraceEvent(TraceEventType.Error, 0, "Video event: Connect failed");

            try
            {
                string strError = Program.GetProxyErrorInfo(e.hr);
                SetVideoLastError(strError, e.hr);
                SetVideoStatus(MediaStatus.Error);
                traceVideoEvents.TraceInformation(String.Format("Video connect error {0}", strError));
            }
            catch (Exception ex)
            {
                traceGeneral.TraceEvent(TraceEventType.Error, 0, System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + ex.Message);
            }

            UINotification.Invoke( UIEvent.UIEConnectionFailed);
        }

        void proxyViewer_onConnectProgress(object sender, AxProxyCtlLib._ProxyViewerEvents_onConnectProgressEvent e)
        {
            // Only progress values of 3999 or more are reported to the UI as connected.
            if (e.nProgress >= 3999)
            {
                UINotification.Invoke( UIEvent.UIEConnected);
            }
        }
        
        
        void proxyViewer_onHostModeSwitch(object sender, EventArgs e)
        {
            UINotification.Invoke(UIEvent.UIEHostModeSwitch);
        }

        /// <summary>
        /// A newly connected session is paused and seeked to 0 with restore state Stopped. The
        /// video therefore passes through Seeking and lands in Stopped when onSeekComplete fires.
        /// </summary>
        void proxyViewer_onConnectSucceeded(object sender, EventArgs e)
        {
            traceAudioEvents.TraceInformation("Video event: Connected");

            try
            {
                proxyViewer.pause();
                SeekVideo(0.0, MediaStatus.Stopped);
            }
            catch (Exception ex)
            {
                traceGeneral.TraceEvent(TraceEventType.Error, 0, System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + ex.Message);
            }

            // The window title changes only when a session name was given and the station is a
            // service or console station.
            if (sessionName != null)
            {
                if (proxyViewer.currentStation.StationType == PRXCMNLib.StationType.SERVICE_STATION_TYPE ||
                    proxyViewer.currentStation.StationType == PRXCMNLib.StationType.CONSOLE_STATION_TYPE)
                {
                    parentForm.Text = sessionName + " via " + proxyViewer.currentStation.displayName + " - " +
                                      Application.ProductName;
                }
            }
        }

        /// <summary>
        /// Pausing at the end keeps the video at its last position. The End status is reset to
        /// Stopped in UpdatePlayerState once the audio has also ended or there is no audio.
        /// </summary>
        void proxyViewer_onEndOfSession(object sender, EventArgs e)
        {
            traceVideoEvents.TraceInformation("Video event: End of session");

            try
            {
                proxyViewer.pause();
                SetVideoStatus( MediaStatus.End);
            }
            catch ( Exception ex)
            {
                traceGeneral.TraceEvent(TraceEventType.Error, 0, System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + ex.Message);
            }
        }

        /// <summary>
        /// The video reports progress regularly while playing, and each report realigns it to the
        /// audio.
        /// </summary>
        void proxyViewer_onPlaybackProgress(object sender, AxProxyCtlLib._ProxyViewerEvents_onPlaybackProgressEvent e)
        {
            traceVideoEvents.TraceEvent(TraceEventType.Verbose, 0, "Video event: Progress " + e.dPosition.ToString());
            SyncAudioAndVideo();
        }


        /// <summary>
        /// While the audio is Loading, these events drive the cueing that SetAudioFile sets up with
        /// the volume muted and autoStart off. Ready starts play, Playing is stopped at once and
        /// the volume restored, and Stopped ends loading as Stopped. Outside loading, the statuses
        /// are forced to follow the player.
        /// </summary>
        void windowsMediaPlayer_PlayStateChange(object sender, AxWMPLib._WMPOCXEvents_PlayStateChangeEvent e)
        {
            traceAudioEvents.TraceInformation(String.Format("Audio event: Play state change: {0} open state: {1} status: {2}",
                                                        e.newState.ToString(), windowsMediaPlayer.openState, windowsMediaPlayer.status));

            try
            {
              if (currentAudioStatus == MediaStatus.Loading)
              {
                if ( windowsMediaPlayer.playState == WMPLib.WMPPlayState.wmppsPlaying ||
                     windowsMediaPlayer.playState == WMPLib.WMPPlayState.wmppsScanForward )
                {
                    traceAudioEvents.TraceInformation("Audio stopping for cue");
                    windowsMediaPlayer.Ctlcontrols.stop();
                    windowsMediaPlayer.settings.volume = audioPreCueVolume;
                }
                else
                if (windowsMediaPlayer.playState == WMPLib.WMPPlayState.wmppsReady)
                {
                    traceAudioEvents.TraceInformation("Audio playing for cue");
                    StartAudio();
                }
                else
                if (windowsMediaPlayer.playState == WMPLib.WMPPlayState.wmppsPaused)
                {
                    traceAudioEvents.TraceInformation("Audio is cued, now pause"); 
                    // A pause during loading ends cueing by seeking to 0 with restore state
                    // Stopped, so PositionChange completes the load.
                    SeekAudio(0.0, MediaStatus.Stopped);
                }
                else if (windowsMediaPlayer.playState == WMPLib.WMPPlayState.wmppsStopped)
                {
                    traceAudioEvents.TraceInformation("Audio is cued, now stop"); 
                    SetAudioStatus(MediaStatus.Stopped, false);
                }                    
                }
                else
                if (windowsMediaPlayer.playState == WMPLib.WMPPlayState.wmppsPaused)
                {
                    if (currentAudioStatus == MediaStatus.Playing)
                        SetAudioStatus(MediaStatus.Paused, true);
                }
                else
                if ((windowsMediaPlayer.playState == WMPLib.WMPPlayState.wmppsPlaying || 
                    windowsMediaPlayer.playState == WMPLib.WMPPlayState.wmppsScanForward))
                {
                    SetAudioStatus(MediaStatus.Playing, true);
                }
                else
                if (windowsMediaPlayer.playState == WMPLib.WMPPlayState.wmppsStopped
                    && currentAudioStatus == MediaStatus.Playing)
                {
                    SetAudioStatus(MediaStatus.End, true);
                }
            }
            catch (Exception ex)
            {
                traceGeneral.TraceEvent(TraceEventType.Error, 0, System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + ex.Message);
            }
        }

        /// <summary>
        /// An open state of playlist-open-no-media means the file could not be opened. The first
        /// queued error is recorded and the queue cleared, and the status is forced to Error
        /// because the media is not open.
        /// </summary>
        void windowsMediaPlayer_OpenStateChange(object sender, AxWMPLib._WMPOCXEvents_OpenStateChangeEvent e)
        {
            traceAudioEvents.TraceInformation(String.Format("Audio event: Open state change: {0}", windowsMediaPlayer.openState.ToString()));
            
            try
            {
            if (windowsMediaPlayer.openState == WMPLib.WMPOpenState.wmposPlaylistOpenNoMedia)
            {
                    WMPLib.IWMPError wmpError = windowsMediaPlayer.Error;
                if (wmpError.errorCount > 0)
                {
                        SetAudioLastError(wmpError[0].errorDescription, wmpError[0].errorCode);
                        wmpError.clearErrorQueue();
                }
                else
                {
                        SetAudioLastError("Unknown error", 0);
                    }
                
                    SetAudioStatus(MediaStatus.Error, true );

                    traceAudioEvents.TraceEvent(TraceEventType.Error, 0, "Windows media error code: {0:x}, error description: {1}", audioLastErrorCode, audioLastError);
                }
            }
            catch (Exception ex)
            {
                traceGeneral.TraceEvent(TraceEventType.Error, 0, System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + ex.Message);
            }
        }

        /// <summary>
        /// Handled as the completion of SeekAudio. A target at or past the media duration ends the
        /// audio, and Resume still runs when restoring Playing, so the video keeps going. Otherwise
        /// a Playing restore becomes Paused and then Resume, because Sequencer starts only audio
        /// that is Paused or Stopped.
        /// </summary>
        void windowsMediaPlayer_PositionChange(object sender, AxWMPLib._WMPOCXEvents_PositionChangeEvent e)
        {
              traceAudioEvents.TraceInformation(String.Format("Audio event: Position change {0}", e.newPosition));

            try
            {
              if (lastAudioSeekPosition >= windowsMediaPlayer.currentMedia.duration)
                {
                    SetAudioStatus(MediaStatus.End, false);
                    if (seekAudioRestoreState == MediaStatus.Playing)
                        Resume();
                }
                else
                {
                    SetAudioStatus(seekAudioRestoreState, false);

                    if (seekAudioRestoreState == MediaStatus.Playing )
                    {
                        SetAudioStatus(MediaStatus.Paused, false);
                        Resume();
                    }

                }

                DoPositionUpdate();
            }
            catch (Exception ex)
            {
                traceGeneral.TraceEvent(TraceEventType.Error, 0, System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + ex.Message);
            }
        }

        /// <summary>
        /// Same error recording as an open failure, for errors the player reports while running.
        /// </summary>
        public void windowsMediaPlayer_ErrorEvent(object sender, EventArgs e)
        {
               WMPLib.IWMPError wmpError = windowsMediaPlayer.Error;
                if (wmpError.errorCount > 0)
                {
                    SetAudioLastError(wmpError[0].errorDescription, wmpError[0].errorCode);
                    wmpError.clearErrorQueue();
                }
                else
                {
                    SetAudioLastError("Unknown error", 0);
                }
                
                SetAudioStatus(MediaStatus.Error, true );

                traceAudioEvents.TraceEvent(TraceEventType.Error, 0, "Windows media error code: {0:x}, error description: {1}", audioLastErrorCode, audioLastError);
            }


        /// <summary>
        /// Exceptions are logged so that one failing tick does not stop the ticks that follow.
        /// </summary>
        void seqTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                Sequencer();
            }
            catch (Exception ex)
            {
                traceGeneral.TraceEvent(TraceEventType.Error, 0, "timer exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Holds back PositionUpdate while either track is still Seeking, so listeners see a
        /// position only once both seeks have landed.
        /// </summary>
        void DoPositionUpdate()
        {
            if (currentAudioStatus != MediaStatus.Seeking && currentVideoStatus != MediaStatus.Seeking )
                PositionUpdate();
        }

        /// <summary>
        /// The audio is the clock: the video is told the audio's timeline position converted to
        /// video time. With audioStartPosition 5 and the audio at 7, the video is synchronized to
        /// 12. Nothing happens unless the audio is actually playing or scanning forward.
        /// </summary>
        void SyncAudioAndVideo()
        {
            try
            {
                if (keepSynchronized)
                {
                    if (windowsMediaPlayer != null)
                    {
                        if (windowsMediaPlayer.playState == WMPLib.WMPPlayState.wmppsPlaying ||
                            windowsMediaPlayer.playState == WMPLib.WMPPlayState.wmppsScanForward)
                        {
                            traceVideoEvents.TraceEvent(TraceEventType.Verbose, 0, "Synchronizing video to audio");
                            proxyViewer.synchronize(windowsMediaPlayer.Ctlcontrols.currentPosition + audioStartPosition - videoStartPosition);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                traceGeneral.TraceEvent(TraceEventType.Error, 0, System.Reflection.MethodBase.GetCurrentMethod().Name + ": " + ex.Message);
            }

        }



        /// <summary>
        /// Returns true only when the seek was issued, and the result arrives later through
        /// PositionChange. With no player, or media that is not open, nothing changes and false is
        /// returned.
        /// </summary>
        bool SeekAudio(double audioPosition, MediaStatus restoreState)
        {
            bool ret = false;

            if (windowsMediaPlayer != null )
            {
                if (windowsMediaPlayer.openState == WMPLib.WMPOpenState.wmposMediaOpen)// seek is legal only in this state
                {
                    ret = true;
                    // Seeking is set first, which makes the state Busy and holds back position
                    // updates until PositionChange.
                    SetAudioStatus(MediaStatus.Seeking, false);

                    seekAudioRestoreState = restoreState;
                    lastAudioSeekPosition = audioPosition;
                    windowsMediaPlayer.Ctlcontrols.currentPosition = audioPosition;
                }
            }

            return ret;
        }

        /// <summary>
        /// Issued unconditionally. onSeekComplete applies restoreState when the proxy viewer
        /// reports the seek done.
        /// </summary>
        void SeekVideo(double videoPosition, MediaStatus restoreState)
        {
            SetVideoStatus(MediaStatus.Seeking);
            seekVideoRestoreState = restoreState;
            lastVideoSeekPosition = videoPosition;
            proxyViewer.seek(videoPosition);
        }

        /// <summary>
        /// On each tick in PlayPending or Playing, starts each track once the timeline has reached
        /// its offset and before the track's end. With audioStartPosition 5, the video starts on
        /// the first tick and the audio once the video-driven position reaches 5. All other states
        /// do nothing here.
        /// </summary>
        void Sequencer()
        {
            try
            {
              double playerPosition = GetPlayerPosition();
              double audioPosition  = GetAudioPosition();
              double videoPosition  = GetVideoPosition();

                switch (currentState)
                {
                    case PlayerState.PlayPending:
                    case PlayerState.Playing:
                        {
                            if (currentState == PlayerState.PlayPending)
                                traceGeneral.TraceInformation("PLAY PENDING....");

                            // Audio is started only from Paused or Stopped, so audio that is
                            // Seeking, Loading or parked is left alone.
                            if (playerPosition >= audioStartPosition + audioPosition && 
                                playerPosition-audioStartPosition < GetAudioLength() )
                            {
                                if (currentAudioStatus == MediaStatus.Paused || currentAudioStatus == MediaStatus.Stopped)
                                    StartAudio();
                            }
                            if (playerPosition >= videoStartPosition + videoPosition && playerPosition-videoStartPosition < GetVideoLength())
                            {
                                if (currentVideoStatus != MediaStatus.Playing)
                                {
                                    StartVideo();
                                    // The video is running again, so a seek made during playback
                                    // is finished and new seeks are accepted.
                                    seekInProgressWhenPlaying = false;
                                }
                            }
                            if (currentVideoStatus == MediaStatus.Playing && currentAudioStatus == MediaStatus.Playing)
                            {
                                SyncAudioAndVideo();
                            }
                        }

                        break;
                }
            }
            catch (Exception ex)
            {
                traceGeneral.TraceEvent(TraceEventType.Error, 0, String.Format("Sequencer exception: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Plays at rate 1, or at any rate up to 2 when Rate is available. Otherwise the audio is
        /// parked in PausedWhenOtherPlays, which Sequencer's Paused or Stopped check then leaves
        /// alone, so it is not retried on every tick.
        /// </summary>
        void StartAudio()
        {
            if (windowsMediaPlayer != null)
            {
                traceAudioEvents.TraceInformation("Starting audio");

                if (playbackRate == 1.0 || (windowsMediaPlayer.settings.get_isAvailable("Rate") && playbackRate <= 2.0))
                {
                windowsMediaPlayer.Ctlcontrols.play();

                    if (windowsMediaPlayer.settings.get_isAvailable("Rate"))
                    {
                windowsMediaPlayer.settings.rate = playbackRate;
            }
                    }
                else
                {
                    SetAudioStatus(MediaStatus.PausedWhenOtherPlays, false);
                    windowsMediaPlayer.Ctlcontrols.pause();
        }

            }
            else
            {
                traceAudioEvents.TraceInformation("Media Player is not initialized");
            }

        }

        /// <summary>
        /// Resumes the proxy viewer and marks the video Playing, which makes the player state
        /// Playing.
        /// </summary>
        void StartVideo()
        {
            traceVideoEvents.TraceInformation(String.Format("Starting video from {0}", proxyViewer.sessionPosition));
            proxyViewer.resume();
            SetVideoStatus( MediaStatus.Playing);
        }

        /// <summary>
        /// Maps a timeline position to both tracks. Inside the video's range only the video is
        /// seeked, and onSeekComplete moves the audio after it. Outside that range the video is
        /// ended or parked at 0 and the audio is seeked directly. With videoStartPosition 10 and a
        /// target of 4, the video is parked at 0 and the audio goes to 4.
        /// </summary>
        void Seek(double position)
        {
            traceGeneral.TraceInformation("Seek request to position: " + position.ToString());

            if (seekInProgressWhenPlaying)
            {
                traceGeneral.TraceInformation("Previous Seek request is not finished yet and Player should be restored in 'Playing' state before issuing the new one.");
                return;
            }

            traceGeneral.TraceInformation("Seeking to position: " + position.ToString());

            // Captured before the statuses change, because setting Seeking makes UpdatePlayerState
            // replace currentState with Busy.
            PlayerState priorState = currentState;

            // The timer keeps running in Busy, but Sequencer ignores Busy, so nothing restarts
            // during the seek.
            SetVideoStatus( MediaStatus.Seeking);
            SetAudioStatus( MediaStatus.Seeking, false);

            MediaStatus audioRestoreState;
            if (priorState == PlayerState.Playing)
            {
                proxyViewer.pause();
                if (windowsMediaPlayer != null) windowsMediaPlayer.Ctlcontrols.pause();
                audioRestoreState = MediaStatus.Playing;
            }
            else
            {
                audioRestoreState = MediaStatus.Paused;
            }

            if (position <= videoStartPosition + proxyViewer.sessionLength && position - videoStartPosition >= 0)
            {
                SeekVideo(position-videoStartPosition, audioRestoreState);
                if (audioRestoreState == MediaStatus.Playing)
                    seekInProgressWhenPlaying = true;
            }
            else
            {
                // A target past the video's end marks the video End without seeking it.
                if (position >= videoStartPosition + proxyViewer.sessionLength)
                    SetVideoStatus(MediaStatus.End);

                if (position-videoStartPosition < 0)
                    SeekVideo(0.0,  MediaStatus.Paused);

                // Targets beyond the audio's duration end the audio, and targets before its offset
                // clamp to 0.
                if (windowsMediaPlayer != null && windowsMediaPlayer.currentMedia != null)
                {
                    if (position <= audioStartPosition + windowsMediaPlayer.currentMedia.duration)
                    {
                         SeekAudio(Math.Max(0.0, position-audioStartPosition), audioRestoreState);
                    }
                    else
                    {
                        SetAudioStatus(MediaStatus.End, false);
                    }
                }
            }

        }

        /// <summary>
        /// Reads the proxy viewer only while the video is Playing, Stopped or Paused. During
        /// Seeking, Loading, End or Error it reports 0.
        /// </summary>
        double GetVideoPosition()
        {
            double position = 0.0;

            if (currentVideoStatus == MediaStatus.Playing ||
                currentVideoStatus == MediaStatus.Stopped ||
                currentVideoStatus == MediaStatus.Paused)
            {
                    position = proxyViewer.sessionPosition;
                }

            return position;
        }

        double GetAudioPosition()
        {
            double position = 0.0;
            if (windowsMediaPlayer != null && windowsMediaPlayer.currentMedia != null)
            {
                position = windowsMediaPlayer.Ctlcontrols.currentPosition;
            }
            return position;
        }

        /// <summary>
        /// Timeline position. While Playing it comes from the video, or from the audio when the
        /// video is not playing or sits at its length while the audio plays on. In Paused,
        /// PlayPending or Busy it uses the video if it is past 0, else the audio. Stopped and
        /// NoMedia give 0.
        /// </summary>
        double GetPlayerPosition()
        {
            double position = 0.0;

            if (currentState != PlayerState.NoMedia)
            {
                if (currentState == PlayerState.Playing)
                {
                    if (currentVideoStatus == MediaStatus.Playing)
                {
                        if (GetVideoPosition() == GetVideoLength() && currentAudioStatus == MediaStatus.Playing) // weird case with tone playing at the end of the FSK
                        {                                                                                        // that is shorter than audio  
                          position = audioStartPosition + GetAudioPosition();
                    }
                    else
                    {
                            position = videoStartPosition + GetVideoPosition();
                    }
                }
                    else
                    if (currentAudioStatus == MediaStatus.Playing)
                {
                        position = audioStartPosition + GetAudioPosition();
                    }
                }
                else
                    if (currentState == PlayerState.Paused || currentState == PlayerState.PlayPending || currentState == PlayerState.Busy)
                {
                        if (GetVideoPosition() > 0.0)
                        {
                            position = videoStartPosition + GetVideoPosition();
                        }
                        else
                            if (GetAudioPosition() > 0.0)
                            {
                                position = audioStartPosition + GetAudioPosition();
                            }
                }
            }

            return position;
        }



        /// <summary>
        /// Seeking counts as a valid state, so Length and CurrentStatus keep the video's length
        /// while a seek is pending.
        /// </summary>
        double GetVideoLength()
        {
            if (currentVideoStatus == MediaStatus.Stopped ||
                currentVideoStatus == MediaStatus.Playing ||
                currentVideoStatus == MediaStatus.Paused ||
                currentVideoStatus == MediaStatus.Seeking   )
            {
                // State of Proxy control which returns SessionLength is unreliable, 
                // therefore force checking for valid states, otherwise video length is 0 even if session is in progress
                return proxyViewer.sessionLength;
            }
            else
            {
                return 0.0;
            }
        }

        // note that getting the audio length requires the audio player to be out of the opening state
        // so if this is a problem, the app will need to check the open state before querying
        double GetAudioLength()
        {
            if (windowsMediaPlayer != null && windowsMediaPlayer.currentMedia != null)
                {
                return windowsMediaPlayer.currentMedia.duration;
                }
            else
                {
                return 0.0;
                    }
        }

        /// <summary>
        /// End of whichever track ends later on the timeline. For example, video 60 with offset 0
        /// and audio 70 with offset 5 give 75. Each CurrentStatus read builds a full snapshot.
        /// </summary>
        double GetPlayerLength()
        {
            return Math.Max(videoStartPosition + CurrentStatus.videoLength, audioStartPosition + CurrentStatus.audioLength ); 
        }


        /// <summary>
        /// Accepted only while the video is Disconnected, so a second call returns false. Loading
        /// makes the player Busy until the proxy viewer reports a connection or a failure.
        /// </summary>
        public bool SetVideoFile(string fileName, bool isURL)
        {
            if (currentVideoStatus != MediaStatus.Disconnected)
            {
                return false; // only one video per player
            }

            videoFileIsURL = isURL;
            videoFileName = fileName;
            SetVideoStatus(MediaStatus.Loading);
            if (videoFileIsURL)
            {
                traceGeneral.TraceInformation("Loading video from URL {0}", videoFileName);
                proxyViewer.playRecordedSessionURL(videoFileName, "",null);
            }
            else
            {
                traceGeneral.TraceInformation("Loading video from file {0}", videoFileName);
                proxyViewer.playRecordedSessionFile(videoFileName, "");
            }

            return true;
        }

        /// <summary>
        /// Same one-time rule as SetVideoFile. The credential string is passed to the control and
        /// is kept out of the trace message.
        /// </summary>
        public bool SetGatewayVideo(string _gatewayProtocol, string _gatewaySpecifier, string _sessionKey, string _credentialString)
        {
            if (currentVideoStatus != MediaStatus.Disconnected)
            {
                return false; // only one video per player
            }

            gatewayProtocol = _gatewayProtocol; 
            gatewaySpecifier = _gatewaySpecifier;
            sessionKey = _sessionKey;
            credentialString = _credentialString;

            SetVideoStatus(MediaStatus.Loading);
            traceGeneral.TraceInformation("Loading video from Gateway protocol: {0}, specifier: {1}, session key: {2}", 
                                       gatewayProtocol, gatewaySpecifier, sessionKey);
            proxyViewer.connectToRecordedSession(gatewayProtocol, gatewaySpecifier, sessionKey, credentialString, null);

            return true;
        }


        /// <summary>
        /// Attaches the player, hooks its events and queues the file, returning true before
        /// anything has opened. Open failures arrive later through OpenStateChange or ErrorEvent,
        /// and cueing proceeds in PlayStateChange.
        /// </summary>
        public bool SetAudioFile(string fileName, AxWMPLib.AxWindowsMediaPlayer _windowsMediaPlayer)
        {
            if (_windowsMediaPlayer == null)
            {
                traceGeneral.TraceInformation("Null Windows Media Player parameter in SetAudioFile()");
                return false;
            }
            windowsMediaPlayer = _windowsMediaPlayer;
            audioStartPosition = 0.0;
            keepSynchronized = true;

            windowsMediaPlayer.PositionChange += new AxWMPLib._WMPOCXEvents_PositionChangeEventHandler(windowsMediaPlayer_PositionChange);
            windowsMediaPlayer.OpenStateChange += new AxWMPLib._WMPOCXEvents_OpenStateChangeEventHandler(windowsMediaPlayer_OpenStateChange);
            windowsMediaPlayer.PlayStateChange += new AxWMPLib._WMPOCXEvents_PlayStateChangeEventHandler(windowsMediaPlayer_PlayStateChange);
            windowsMediaPlayer.ErrorEvent += new System.EventHandler(windowsMediaPlayer_ErrorEvent); 

            // Forced, because the media is not open yet and an unforced change would be dropped.
            SetAudioStatus(MediaStatus.Loading, true);

            // The volume is saved before muting, so cueing plays silently and PlayStateChange can
            // restore the user's level.
            audioPreCueVolume = windowsMediaPlayer.settings.volume; 
            windowsMediaPlayer.settings.volume = 0;
        
            audioFileName = fileName;

            windowsMediaPlayer.settings.autoStart = false;

            WMPLib.IWMPMedia playerMedia = windowsMediaPlayer.mediaCollection.add(fileName);

            windowsMediaPlayer.currentPlaylist.clear();
            windowsMediaPlayer.currentPlaylist.appendItem(playerMedia);

            return true;
        }

        void SetVideoStatus(MediaStatus newStatus)
        {
            currentVideoStatus = newStatus;
            UpdatePlayerState();
        }

        /// <summary>
        /// Without force, a change is applied only while the audio media is open; otherwise it is
        /// dropped without a trace.
        /// </summary>
        void SetAudioStatus(MediaStatus newStatus, bool force)
        {            
            if (force || ( windowsMediaPlayer != null && windowsMediaPlayer.openState == WMPLib.WMPOpenState.wmposMediaOpen ) )
            {
                currentAudioStatus = newStatus;
                traceAudioEvents.TraceInformation("Audio media status change: {0}", currentAudioStatus);
                UpdatePlayerState();
            }
        }

        void SetAudioLastError(string errorMessage, int errorCode )
        {
            audioLastError = errorMessage;
            audioLastErrorCode = errorCode;
        }
        
        void SetVideoLastError(string errorMessage, int errorCode )
        {
            videoLastError = errorMessage;
            videoLastErrorCode = errorCode;
        }
        
        /// <summary>
        /// Precedence runs Loading, then Seeking, then Playing, then Paused, then video Stopped,
        /// then End. For example, video Playing with audio Seeking gives Busy. Ended tracks are
        /// reset to Stopped so that the next Play starts again from the beginning.
        /// </summary>
        void UpdatePlayerState()
        {
            PlayerState oldState = currentState;

            if (currentVideoStatus == MediaStatus.Loading || currentAudioStatus == MediaStatus.Loading)
            {
                currentState = PlayerState.Busy;
            }
            else if (currentVideoStatus == MediaStatus.Seeking || currentAudioStatus == MediaStatus.Seeking)
            {
                currentState = PlayerState.Busy;
            }
            else if (currentVideoStatus == MediaStatus.Playing || currentAudioStatus == MediaStatus.Playing)
            {
                currentState = PlayerState.Playing;
            }
            else if (currentVideoStatus == MediaStatus.Paused || currentAudioStatus == MediaStatus.Paused)
            {
                currentState = PlayerState.Paused;
            }
            else if (currentVideoStatus == MediaStatus.Stopped)
            {
                currentState = PlayerState.Stopped;
            }
            else if (currentVideoStatus == MediaStatus.End && currentAudioStatus == MediaStatus.End)
            {
                currentState = PlayerState.Stopped;
                currentVideoStatus = MediaStatus.Stopped;
                currentAudioStatus = MediaStatus.Stopped;
            }
            else if (currentVideoStatus == MediaStatus.End && currentAudioStatus == MediaStatus.Disconnected)
            {
                currentState = PlayerState.Stopped;
                currentVideoStatus = MediaStatus.Stopped;
            }
            else
            {
                currentState = PlayerState.NoMedia;
            }

            // Timer and rewind work happens only on a change of state. The rewind's SeekVideo
            // re-enters this method, making the state Busy before this call returns, until
            // onSeekComplete restores Stopped.
            if (oldState != currentState)
            {
                switch (currentState)
                {
                    case PlayerState.Paused:

                        seqTimer.Stop();

                        break;

                    case PlayerState.Stopped:

                        seqTimer.Stop();

                        proxyViewer.pause();
                        if (GetVideoPosition() != 0.0)
                        {
                            SeekVideo(0.0, MediaStatus.Stopped);
                        }

                        if (currentAudioStatus != MediaStatus.Disconnected && windowsMediaPlayer != null)
                        {
                            windowsMediaPlayer.Ctlcontrols.stop();
                            if (GetAudioPosition() != 0.0)
                            {
                                SeekAudio(0.0, MediaStatus.Stopped);
                            }
                        }

                        break;
                }
            }
            // Raised on every call, including nested calls made while rewinding.
            StatusChange();
        }

    }
}

namespace GardaTro
{
    /// <summary>
    /// The start. With /export it opens the export dialog, which turns a recording (and its audio)
    /// into a video file; otherwise the player window, which plays a recording in step with its
    /// audio file. Both need their ActiveX controls, which only Windows can create.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Printed to standard error whenever the arguments are too few.
        /// </summary>
        const string Usage = "usage: GardaTro <recording file or URL> [audio file]\n" +
                             "       GardaTro /export <recording URL> <output video file> [audio file or URL [audio start in seconds]]";

        /// <summary>
        /// The ActiveX controls and Windows Forms need a single-threaded apartment on the UI
        /// thread.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            bool export = args.Length > 0 && args[0] == "/export";
            // Export needs at least the recording URL and the output file after the switch; play
            // mode needs a recording.
            if (args.Length == 0 || (export && args.Length < 3))
            {
                Console.Error.WriteLine(Usage);
                return 1;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (export)
            {
                ExportDialog dialog = new ExportDialog();
                dialog.SetVideoFromURL(args[1]);
                dialog.SetOutputFile(args[2]);
                // The optional audio start is parsed with int.Parse, which throws on text that is
                // not a whole number, and nothing here catches it.
                if (args.Length > 3)
                    dialog.SetAudio(args[3], args.Length > 4 ? int.Parse(args[4]) : 0);
                Application.Run(dialog);
            }
            else
            {
                Application.Run(new PlayerForm(args[0], args.Length > 1 ? args[1] : null));
            }
            // The exit code is 0 once the window has closed, whatever happened inside it.
            return 0;
        }

        /// <summary>
        /// The text shown for a result code the controls report (a failed connection, a
        /// disconnect, an encoding error): the code in hex and the system's message for it.
        /// </summary>
        internal static string GetProxyErrorInfo(int hr)
        {
            // GetExceptionForHR gives null for success codes, so the message part is empty and
            // TrimEnd drops the space: a code of 0 gives "0x00000000".
            Exception error = System.Runtime.InteropServices.Marshal.GetExceptionForHR(hr);
            return String.Format("0x{0:x8} {1}", hr, error != null ? error.Message : "").TrimEnd();
        }
    }
}
