/*
 * Paces a renderer against a playback clock by linking byte counts queued into a data stream to
 * the media times the stream reports, scaled by a speed multiplier. Stream-side calls
 * (QueuedBytes, ReceivedTime, ReceivedTick, ReceiveEndOfSession) build a list of time slots, each
 * giving the last byte that carries a media time. Renderer-side calls (UpdateRendererDataPosition,
 * PerformRenderWait) read and drop those slots. A 100 ms timer advances a virtualized position,
 * raises PositionChanged and detects the session end. Player calls (Pause, Resume, Stop, Seek,
 * ReceivedMediumStart) drive a state machine under opLock, while the slot list doubles as the lock
 * for the slot and clock fields. All public methods except Seek and CancelWait return at once
 * while Enabled is false.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Proxy.Mono.ClientSDK.PrxRC
{
    public class PlaybackTimeKeeper
    {
        const ulong LogCategory = 0x40000000;

        // Stats from DataStream processing
        Int64 streamInputPosition;      // How many bytes has been input into the stream
        /// <summary>
        /// It is set only by ReceiveEndOfSession, and the timer's end-of-session test requires it
        /// to be greater than zero.
        /// </summary>
        Int64 streamLastByte;           // The last stream position in the session or
                                        // -1 if not known
        Int64 rendererStreamBytesRead;  // How many bytes has been read by the renderer

        /// <summary>
        /// ReceivedTime sets this absolutely and ReceivedTick adds to it. QueuedBytes tags each
        /// newly queued byte with its current value.
        /// </summary>
        TimeSpan streamInputCurrentTime;  // Current time within session

        // Where time slots are between stream position and time
        List<TimeSlotEntry> timeSlots = null;

        /// <summary>
        /// TimeSpan.MinValue means nothing has been rendered since the last reset. PositionChanged
        /// passes this value as the last rendered position.
        /// </summary>
        TimeSpan rendererLastRenderedPosition;

        /// <summary>
        /// The timer moves this forward and holds it back at slot boundaries. Seek completion sets
        /// it to the seek target.
        /// </summary>
        TimeSpan virtualizedPosition;   // Where we're virtually at in session

        /// <summary>
        /// The wall-clock instant and the media position (the next field) from which elapsed time
        /// is measured: realTimePosition = (Now - timerStartTime) + timerStartTimerPosition. They
        /// are rebased by StartPositionTimer, by a speed change and by some seek completions.
        /// </summary>
        DateTime timerStartTime;
        TimeSpan timerStartTimerPosition;

        // Structure for our time slot list
        // Link stream position to renderer media time
        struct TimeSlotEntry
        {
            // lastByte -
            // The LAST byte in the entry.  The entry applies only to
            // this and previous bytes.  lastByte may also be thought of as
            // a stream position.
            public Int64 lastByte;
            /// <summary>
            /// The media time that applies to every byte up to and including lastByte.
            /// </summary>
            public TimeSpan timePosition;

            public TimeSlotEntry(Int64 LastByte, TimeSpan TimePosition)
            {
                // Every new slot is logged with its byte and time in seconds.
                Debug.Log.WriteDebug(LogCategory, "PlaybackTimeKeeper: New TimeSlotEntry " +
                    LastByte + " " + TimePosition.TotalSeconds);

                lastByte = LastByte;
                timePosition = TimePosition;
            }
        }

        // Timer
        private Timer positionTimer = null;
        /// <summary>
        /// Guards creation and disposal of positionTimer. The timer callback only TryEnters it, so
        /// a tick that overlaps a running tick, or a timer start or stop, is dropped.
        /// </summary>
        private Object positionTimerSync = null;
        DateTime positionTimerLastSignal;

        /// <summary>
        /// Stays zero until ReceivedSessionLength sets it once. The timer compares
        /// virtualizedPosition against it to detect the end.
        /// </summary>
        TimeSpan endingTimePosition;

        PlaybackTimeKeeperStateEnum currentState;
        /// <summary>
        /// A manual-reset event that, once set by CancelWait, can release PerformRenderWait's timed
        /// wait early.
        /// </summary>
        EventWaitHandle waitCancelEvent;
        EventWaitHandle waitPlaybackResumeEvent;

        /// <summary>
        /// The target of the current seek. stateBeforeSeek is the state restored when the seek
        /// completes, and it keeps its first value when seeks overlap.
        /// </summary>
        TimeSpan pendingSeekPosition;
        PlaybackTimeKeeperStateEnum stateBeforeSeek;

        /// <summary>
        /// Byte offset of the stream start. UpdateRendererDataPosition subtracts it so that
        /// renderer positions count from zero, as slot byte numbers do.
        /// </summary>
        Int64 startingBytePosition;

        Boolean enabled;

        /// <summary>
        /// Serializes the player-state calls. Stop takes it too, including when the timer callback
        /// calls Stop.
        /// </summary>
        Object opLock;

        /// <summary>
        /// Seek sets this when the target differs from the current position, and only
        /// ReceivedMediumStart clears it while Seeking. While it is set, QueuedBytes, ReceivedTime
        /// and ReceivedTick cannot complete the seek, so such a seek waits for the stream's next
        /// medium start.
        /// </summary>
        bool seekCheckPointNotReceived;

        /// <summary>
        /// realTimePosition as of the previous timer tick. The timer advances the position by the
        /// scaled difference from it.
        /// </summary>
        TimeSpan lastRealPosition;

        // Our speed multiplier
        double multiplier;


        // Events
        public event EventHandler<PlaybackTimeKeeperPositionChangedEventArgs> PositionChanged;
        public event EventHandler<PlaybackTimeKeeperStateChangeEventArgs> StateChanged;
        public event EventHandler EndOfSession;
        public event EventHandler SeekComplete;

        /// <summary>
        /// The keeper starts Stopped and disabled, with no slots, the renderer blocked on the
        /// resume event, and the session length still unknown (zero).
        /// </summary>
        public PlaybackTimeKeeper()
        {
            opLock = new Object();

            positionTimerSync = new Object();

            streamInputPosition = 0;
            rendererStreamBytesRead = 0;

            streamInputCurrentTime = TimeSpan.Zero;

            timeSlots = new List<TimeSlotEntry>();

            // MinValue is the marker for "nothing rendered yet" that the reset paths also restore.
            rendererLastRenderedPosition = TimeSpan.MinValue;

            // -1 marks the session end as unknown until ReceiveEndOfSession.
            streamLastByte = -1;
            startingBytePosition = 0;

            multiplier = 1.0;

            waitCancelEvent = new EventWaitHandle(false, EventResetMode.ManualReset);

            // Set while playing (StartPositionTimer), reset by StopPositionTimer.
            waitPlaybackResumeEvent = new EventWaitHandle(false, EventResetMode.ManualReset);

            enabled = false;
            seekCheckPointNotReceived = false;

            currentState = PlaybackTimeKeeperStateEnum.Stopped;
            // The baseline stays unset until a timer start or a speed change.
            timerStartTime = DateTime.MinValue;
        }


        /// <summary>
        /// The state is read without taking opLock, so it may change right after it is read.
        /// </summary>
        public PlaybackTimeKeeperStateEnum State
        {
            get
            {
                return currentState;
            }
        }


        /// <summary>
        /// Set this before renderer positions arrive, because it is subtracted from each one.
        /// </summary>
        public Int64 StartingBytePosition
        {
            get { return startingBytePosition; }
            set { startingBytePosition = value; }
        }


        /// <summary>
        /// Enabling resets the virtualized position only when no timer exists. Disabling disposes
        /// the timer but leaves the state, the slots and the resume event as they are.
        /// </summary>
        public Boolean Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                // The flag is written before the lock is taken, so the other methods see the new
                // value at once.
                enabled = value;

                lock (positionTimerSync)
                {
                    if (enabled)
                    {
                        if (positionTimer == null)
                        {
                            // A running timer keeps its position, so enabling again during
                            // playback does not rewind it.
                            positionTimerLastSignal = DateTime.MinValue;
                            virtualizedPosition = TimeSpan.Zero;
                        }
                    }
                    else
                    {
                        if (positionTimer != null)
                        {
                            positionTimer.Dispose();
                            positionTimer = null;
                        }
                    }
                }
            }
        }


        public double Multiplier
        {
            get
            {
                return multiplier;
            }
            set
            {

                // The clock fields are changed under the slot lock because PerformRenderWait and
                // the timer read them under that lock.
                lock (timeSlots)
                {
                    // Create a new starting position
                    if (multiplier != value)
                    {
                        // On a real change the clock is rebased at the current virtual position.
                        // For example, switching from 1x to 2x at 20 s makes later ticks count
                        // from 20 s at double rate, instead of re-scaling time already played.
                        // Setting the same value leaves the baseline alone but still logs.
                        timerStartTime = DateTime.Now;
                        timerStartTimerPosition = virtualizedPosition;
                        lastRealPosition = timerStartTimerPosition;

                        multiplier = value;

                    }

                    Debug.Log.WriteInfo(LogCategory, "Speed change " +
                        multiplier + ", timerStartTime=" + timerStartTime.ToString() +
                        ", timerStartTimerPosition=" + timerStartTimerPosition.ToString());
                }
            }
        }

        //=============================================
        // API UPDATES
        //=============================================
        public void Pause()
        {
            // From Playing, stopping the timer also resets the resume event, which blocks the
            // renderer in PerformRenderWait. From Stopped, the call only clears tracking data and
            // the state stays Stopped. Paused and Seeking are ignored.
            if (!Enabled)
                return;

            lock (opLock)
            {

                if (currentState == PlaybackTimeKeeperStateEnum.Playing)
                {
                    StopPositionTimer();
                    UpdateState(PlaybackTimeKeeperStateEnum.Paused);
                }
                else if (currentState == PlaybackTimeKeeperStateEnum.Stopped)
                {
                    lock (timeSlots)
                    {
                        // Clearing here makes byte numbering and media time restart at zero for
                        // whatever is streamed next.
                        timeSlots.Clear();

                        positionTimerLastSignal = DateTime.MinValue;
                        virtualizedPosition = TimeSpan.Zero;

                        streamInputPosition = 0;
                        rendererStreamBytesRead = 0;
                        streamInputCurrentTime = TimeSpan.Zero;
                        rendererLastRenderedPosition = TimeSpan.MinValue;
                        streamLastByte = -1;
                    }
                }
            }
        }

        public void CancelWait()
        {
            Debug.Log.WriteDebug(LogCategory, "PlaybackTimeKeeper.Cancel");
            // Only the cancelable timed wait in PerformRenderWait listens on this event. The wait
            // for the resume event does not.
            waitCancelEvent.Set();
        }

        public void Resume()
        {
            if (!Enabled)
                return;

            lock (opLock)
            {
                // From Paused, the timer restarts with its baseline at the current virtual
                // position and the renderer is released. From Stopped, tracking is cleared but the
                // state stays Stopped; ReceivedMediumStart is what moves Stopped to Playing.
                Debug.Log.WriteDebug(LogCategory, "PlaybackTimeKeeper.Resume from " + currentState.ToString());
                if (currentState == PlaybackTimeKeeperStateEnum.Paused)
                {
                    // StartPositionTimer also sets the resume event, which releases a renderer
                    // blocked in PerformRenderWait.
                    StartPositionTimer();
                    positionTimerLastSignal = DateTime.MinValue;
                    UpdateState(PlaybackTimeKeeperStateEnum.Playing);
                }
                else if (currentState == PlaybackTimeKeeperStateEnum.Stopped)
                {
                    lock (timeSlots)
                    {
                        timeSlots.Clear();

                        positionTimerLastSignal = DateTime.MinValue;
                        virtualizedPosition = TimeSpan.Zero;

                        streamInputPosition = 0;
                        rendererStreamBytesRead = 0;
                        streamInputCurrentTime = TimeSpan.Zero;
                        rendererLastRenderedPosition = TimeSpan.MinValue;
                        streamLastByte = -1;
                    }
                }
            }
        }

        public void Stop()
        {

            // Paused and Stopped are left unchanged. The timer callback also calls this method
            // when the session ends or an error occurs.
            if (!enabled)
                return;

            lock (opLock)
            {
                if ((currentState == PlaybackTimeKeeperStateEnum.Playing) ||
                    (currentState == PlaybackTimeKeeperStateEnum.Seeking))
                {
                    // StateChanged is raised before the timer is disposed, so a handler can still
                    // see one last tick.
                    UpdateState(PlaybackTimeKeeperStateEnum.Stopped);

                    StopPositionTimer();
                }
            }
        }

        public void ReceivedMediumStart()
        {
            if (!enabled)
                return;

            // A new medium from the stream means byte counts restart. Which other fields reset
            // depends on the current state.
            Debug.Log.WriteDebug(LogCategory, "PlaybackTimeKeeper.ReceivedMediumStart");

            lock (opLock)
            {

                if (currentState == PlaybackTimeKeeperStateEnum.Seeking)
                {
                    // This is the medium start that follows a seek. Tracking restarts at the seek
                    // target, and clearing the flag lets the next time or byte notification that
                    // reaches the target complete the seek.
                    StopPositionTimer();

                    // This happens when we get to squeezed in spot where we issue a stop/start
                    // in the midle of a seek resulting in:
                    //  Cancel from seek from UI
                    //  Cancel from medium change
                    //  MediumStart from seek start
                    //  MediumStop from medium change end -- we get here
                    //  MediumStart from medium change start

                    lock (timeSlots)
                    {
                        timeSlots.Clear();

                        positionTimerLastSignal = DateTime.MinValue;

                        // Starting from the target means the timer restarted below counts from the
                        // seek position, not from the old one.
                        virtualizedPosition = pendingSeekPosition;

                        streamInputPosition = 0;
                        rendererStreamBytesRead = 0;
                        streamInputCurrentTime = TimeSpan.Zero;
                        rendererLastRenderedPosition = TimeSpan.MinValue;
                        streamLastByte = -1;

                        seekCheckPointNotReceived = false;
                    }
                    StartPositionTimer();
                }
                else if (currentState == PlaybackTimeKeeperStateEnum.Stopped)
                {
                    // A medium start while Stopped is what begins playback.
                    StartPositionTimer();
                    UpdateState(PlaybackTimeKeeperStateEnum.Playing);
                }
                else
                {
                    // Reset the stuff
                    lock (timeSlots)
                    {
                        // When Playing or Paused, only the slots and byte counts restart. Media
                        // time, the virtual position and the timer carry over.
                        timeSlots.Clear();

                        streamInputPosition = 0;
                        rendererStreamBytesRead = 0;
                        rendererLastRenderedPosition = TimeSpan.MinValue;
                        streamLastByte = -1;
                    }
                }
            }
        }


        public void Seek(double NewPosition)
        {
            // Unlike most methods, this one runs even while disabled.
            lock (opLock)
            {
                Debug.Log.WriteDebug(LogCategory, "PlaybackTimeKeeper.Seek");

                if (currentState == PlaybackTimeKeeperStateEnum.Stopped)
                {
                    lock (timeSlots)
                    {

                        // When Stopped, tracking is cleared and the state becomes Paused without a
                        // StateChanged event, so a finished seek returns to Paused. For example,
                        // Seek(30) while Stopped gives stateBeforeSeek = Paused and a single
                        // Seeking event.
                        timeSlots.Clear();

                        positionTimerLastSignal = DateTime.MinValue;
                        virtualizedPosition = TimeSpan.Zero;

                        streamInputPosition = 0;
                        rendererStreamBytesRead = 0;
                        streamInputCurrentTime = TimeSpan.Zero;
                        rendererLastRenderedPosition = TimeSpan.MinValue;
                        streamLastByte = -1;

                        currentState = PlaybackTimeKeeperStateEnum.Paused;
                    }
                }

                pendingSeekPosition = TimeSpan.FromSeconds(NewPosition);

                if (currentState != PlaybackTimeKeeperStateEnum.Seeking)
                {
                    // A second seek during a seek keeps the original state to return to.
                    stateBeforeSeek = currentState;
                }
                UpdateState(PlaybackTimeKeeperStateEnum.Seeking);

                lock (timeSlots)
                {
                    // Seeking to the current position needs no new medium start, so the next
                    // notification that reaches the target can complete the seek.
                    if (virtualizedPosition != pendingSeekPosition)
                    {
                        seekCheckPointNotReceived = true;
                    }
                }

                // The timer runs during the seek even when the player was paused, and the renderer
                // is released. PerformRenderWait does not pace while Seeking.
                StartPositionTimer();
            }
        }

        public void QueuedBytes(int NumberOfBytes)
        {
            if (!enabled)
                return;

            // Bytes are numbered from zero since the last reset, so after this call the newest
            // byte is streamInputPosition - 1.
            streamInputPosition += NumberOfBytes;

            Debug.Log.WriteDebug(LogCategory, "PlaybackTimeKeeper.QueuedBytes: NumberOfBytes=" +
                NumberOfBytes + ", streamInputPosition=" + streamInputPosition.ToString());

            lock (timeSlots)
            {
                // Bytes queued while the media time is unchanged extend the last slot, and a new
                // time starts a new slot. For example, at time 0, queuing 100 and then 50 bytes
                // gives one slot with lastByte 149. ReceivedTime(500) followed by 20 more bytes
                // then adds slot (169, 0.5 s).
                if (timeSlots.Count > 0 &&
                    timeSlots[timeSlots.Count - 1].timePosition == streamInputCurrentTime)
                {
                    // List indexing returns a copy of the struct, so the changed copy has to be
                    // stored back.
                    TimeSlotEntry tslot = timeSlots[timeSlots.Count - 1];
                    tslot.lastByte = streamInputPosition - 1;
                    timeSlots[timeSlots.Count - 1] = tslot;
                }
                else
                {
                    timeSlots.Add(new TimeSlotEntry(streamInputPosition - 1, streamInputCurrentTime));
                }
            }

            // We notify completion of the seek in QueuedBytes just in
            // case we don't get a time update or tick from the stream
            // to notify us of the slot position/time

            if (currentState == PlaybackTimeKeeperStateEnum.Seeking &&
                seekCheckPointNotReceived == false &&
                streamInputCurrentTime >= pendingSeekPosition)
            {
                // Completion here accepts a time equal to the target (>=), while ReceivedTime and
                // ReceivedTick need it to be strictly past. The position jumps to the target,
                // observers are told, the clock is rebased, the previous state returns and
                // SeekComplete fires.
                virtualizedPosition = pendingSeekPosition;

                NotifyPositionChanged(rendererLastRenderedPosition, virtualizedPosition);

                // When the player was paused before the seek, the timer that Seek started is
                // stopped and the renderer is blocked again.
                if (stateBeforeSeek == PlaybackTimeKeeperStateEnum.Paused)
                {
                    StopPositionTimer();
                }

                lock (timeSlots)
                {
                    // Update the timer, since we've received all slots
                    timerStartTime = DateTime.Now;
                    // The clock restarts from the target, so time spent seeking does not count as
                    // played time.
                    timerStartTimerPosition = virtualizedPosition;
                    lastRealPosition = timerStartTimerPosition;
                }

                UpdateState(stateBeforeSeek);
                // Event
                NotifySeekComplete();
            }
        }

        public void ReceivedTime(uint Milliseconds)
        {

            if (!enabled)
                return;

            // Sets an absolute media time that later queued bytes are tagged with.
            streamInputCurrentTime = TimeSpan.FromMilliseconds(Milliseconds);

            // We notify completion of the seek in ReceivedTime just in
            // case we don't get a queue notification from the stream
            // to notify us of the slot position/time

            if (currentState == PlaybackTimeKeeperStateEnum.Seeking &&
                seekCheckPointNotReceived == false &&
                streamInputCurrentTime > pendingSeekPosition)
            {
                // Completion here leaves the clock baseline as it was and sets the rendered
                // position only after notifying. PositionChanged therefore carries the position
                // rendered before the seek.
                virtualizedPosition = pendingSeekPosition;

                NotifyPositionChanged(rendererLastRenderedPosition, virtualizedPosition);

                Debug.Log.WriteDebug(
                    "PlaybackTimeKeeper.ReceivedTime: rendererLastRenderedPosition=" +
                    rendererLastRenderedPosition.ToString());

                // Later seeks report the stream time at which this seek finished as the last
                // rendered position.
                rendererLastRenderedPosition = streamInputCurrentTime;

                if (stateBeforeSeek == PlaybackTimeKeeperStateEnum.Paused)
                {
                    StopPositionTimer();
                }

                UpdateState(stateBeforeSeek);
                // Event
                NotifySeekComplete();
            }

            Debug.Log.WriteInfo(LogCategory, "PlaybackTimeKeeper.ReceivedTime: " + Milliseconds +
                " " + streamInputCurrentTime.TotalSeconds.ToString());
        }

        public void ReceivedTick(uint DeltaHundreths)
        {
            if (!enabled)
                return;

            // The delta is in hundredths of a second: for example, 25 adds 250 ms to the stream's
            // current media time.
            streamInputCurrentTime = streamInputCurrentTime.Add(
                TimeSpan.FromMilliseconds(DeltaHundreths * 10));

            // We notify completion of the seek in ReceivedTicks just in
            // case we don't get a queue notification from the stream
            // to notify us of the slot position/time

            if (currentState == PlaybackTimeKeeperStateEnum.Seeking &&
                seekCheckPointNotReceived == false &&
                streamInputCurrentTime > pendingSeekPosition)
            {
                virtualizedPosition = pendingSeekPosition;
                // Here the rendered position is updated before PositionChanged is raised, so
                // observers get the stream time at completion.
                rendererLastRenderedPosition = streamInputCurrentTime;
                Debug.Log.WriteDebug("PlaybackTimeKeeper.ReceivedTick: rendererLastRenderedPosition=" +
                    rendererLastRenderedPosition.ToString());

                NotifyPositionChanged(rendererLastRenderedPosition, virtualizedPosition);

                if (stateBeforeSeek == PlaybackTimeKeeperStateEnum.Paused)
                {
                    StopPositionTimer();
                }

                lock (timeSlots)
                {
                    // Update the timer, since we've received all slots
                    timerStartTime = DateTime.Now;
                    timerStartTimerPosition = virtualizedPosition;
                    lastRealPosition = timerStartTimerPosition;
                }

                UpdateState(stateBeforeSeek);
                // Event
                NotifySeekComplete();
            }
            Debug.Log.WriteDebug(LogCategory, "PlaybackTimeKeeper.ReceivedTick: " + DeltaHundreths +
                " " + streamInputCurrentTime.TotalSeconds.ToString());
        }

        public void ReceivedSessionLength(uint SessionLengthMilliseconds )
        {
            if (!enabled)
                return;

            // This should really never change, so just set it once

            if( endingTimePosition == TimeSpan.Zero )
            {
                // Only the first nonzero length is kept, because a zero length leaves the field
                // zero and unset.
                endingTimePosition = TimeSpan.FromMilliseconds(SessionLengthMilliseconds);
            }

            Debug.Log.WriteDebug(LogCategory, "PlaybackTimeKeeper.ReceivedSessionLength: endingTimePosition=" +
                endingTimePosition.TotalMilliseconds);

        }

        public void ReceiveEndOfSession()
        {
            if (!enabled)
                return;

            // Record where the last byte is, so we know where the other
            // side will send no more bytes.
            streamLastByte = streamInputPosition - 1;

            Debug.Log.WriteDebug(LogCategory, "PlaybackTimeKeeper.ReceiveEndOfSession: streamLastByte=" +
                streamLastByte);
        }
        
        //=============================================
        // RENDERING UPDATES
        //=============================================

        // Notification that the renderer has notified that the playback has started.
        public void RendererPlaybackStarted()
        {
            if (!Enabled)
                return;
        }

        // EVEN THOUGH the renderer takes a set of bytes, it takes multiple
        // data stream reads to ACTUALLY play back data.  This means
        // the seek position is NOT updated until playback is complete.
        // TO work around it, derivered needs to pass the following extra
        // information on every renderer callback.
        public void UpdateRendererDataPosition(Int64 Position)
        {

            if (!enabled)
                return;

            // For example, Position 5000 with StartingBytePosition 1000 gives 4000. That value is
            // compared against slot lastByte values.
            rendererStreamBytesRead = Position - StartingBytePosition;
        }

        // This method is called by the rendering device to wait for player system to permit
        // a sample to be shown.
        public void PerformRenderWait()
        {
            // The renderer blocks first on the resume event, which is reset while not playing. It
            // then finds the first slot it has not reached, dropping the ones it has passed,
            // converts that slot's media time to wall time at the current speed, and waits until
            // that time unless the slot is already due.
            if (!enabled)
                return;

            // Wait for player resume notification, which avoids a lot of looping problems.
            waitPlaybackResumeEvent.WaitOne();

            Debug.Log.WriteDebug(LogCategory, "PlaybackTimeKeeper.PerformRenderWait");

            // TimeSpan.MinValue in timePosition marks that no slot was found, which skips the
            // wait.
            TimeSlotEntry currentSlot = new TimeSlotEntry(0, TimeSpan.MinValue);
            TimeSpan actualTime = TimeSpan.MinValue;
            TimeSpan realTimePosition;
            TimeSpan timeToEnd;

            // realTimePosition is the clock's unscaled wall-time position, measured from the same
            // baseline the slot times are converted against.
            lock (timeSlots)
            {
                // Get current real media position, virtualized to speed
                // Get time between real position and session end in real time
                realTimePosition = (DateTime.Now - timerStartTime) + timerStartTimerPosition;
                timeToEnd = endingTimePosition - realTimePosition;

                // Find the current slot
                for (; ; )
                {
                    // With no slots queued, the renderer proceeds without waiting.
                    if (timeSlots.Count == 0)
                    {
                        break;
                    }

                    TimeSlotEntry firstSlot = timeSlots[0];

                    Debug.Log.WriteDebug(LogCategory, "PlaybackTimeKeeper.PerformRenderWait: Checking time slot: lastByte=" +
                        firstSlot.lastByte + " timePosition=" + firstSlot.timePosition.TotalSeconds +
                        " virtualizedPosition=" + virtualizedPosition.TotalSeconds +
                        " rendererStreamBytesRead=" + rendererStreamBytesRead +
                        " streamLastByte=" + streamLastByte);

                    // If we have not come to this slot...
                    if (rendererStreamBytesRead < firstSlot.lastByte)
                    {
                        // The test is strict here while the timer uses <=, so a slot whose
                        // lastByte equals the read position is dropped here.
                        currentSlot = firstSlot;
                        // Converts the slot's media offset from the baseline into real time at the
                        // current speed, counted from the baseline as realTimePosition is. For
                        // example, a slot at 10 s with baseline 4 s at 2x is due 3 s after the
                        // timer started, at 7 s.
                        actualTime = TimeSpan.FromMilliseconds(
                            (currentSlot.timePosition.TotalMilliseconds -
                             timerStartTimerPosition.TotalMilliseconds) / multiplier +
                            timerStartTimerPosition.TotalMilliseconds);

                        break;
                    }

                    // Passed slots are removed for good, so the timer callback no longer sees them
                    // either.
                    timeSlots.RemoveAt(0);
                }
            }

            // If we found one later than where we are, wait
            if (currentSlot.timePosition != TimeSpan.MinValue)
            {
                int WaitRes = 0;

                // With the example above, at realTimePosition 5 s the wait is 7 - 5 = 2 s.
                TimeSpan waitTime = actualTime - realTimePosition;

                // Only wait if it is more than 100 ms difference
                if (currentState != PlaybackTimeKeeperStateEnum.Seeking &&
                    waitTime.TotalMilliseconds > 100)
                {
                    // Waits of 100 ms or less, and all waits while Seeking, are skipped, so the
                    // renderer runs freely during a seek. The wait time is truncated to whole
                    // milliseconds.
                    Debug.Log.WriteInfo(LogCategory, "PlaybackTimeKeeper.PerformRenderWait: waiting before rendering" +
                        " lastByte=" + currentSlot.lastByte + " timePosition=" + currentSlot.timePosition +
                        " realTimePosition=" + realTimePosition +
                        " timeToEnd=" + timeToEnd + " waitTime=" + waitTime);

                    // We don't need to wait any longer than the original playback position + duration
                    WaitRes = EventWaitHandle.WaitAny(new EventWaitHandle[] { waitCancelEvent },
                            (int)(waitTime.TotalMilliseconds));
                }
                else
                {
                    Debug.Log.WriteInfo(LogCategory, "PlaybackTimeKeeper.PerformRenderWait: not waiting" +
                        " lastByte=" + currentSlot.lastByte + " timePosition=" + currentSlot.timePosition +
                        " difference=" + waitTime);
                }

                Debug.Log.WriteDebug(LogCategory, "PlaybackTimeKeeper.PerformRenderWait: waiting before rendering" +
                    " lastByte=" + currentSlot.lastByte + " timePosition=" + currentSlot.timePosition +
                    ", waitTime=" + waitTime);

                if (WaitRes != 1)
                {
                    Debug.Log.WriteInfo(LogCategory, "PlaybackTimeKeeper.PerformRenderWait: waiting done");

                    // Update the last played position for seek notification
                    if (currentState != PlaybackTimeKeeperStateEnum.Seeking)
                    {
                        // While Seeking, the rendered position is not updated, so seek
                        // notifications still report where rendering stood before the seek.
                        rendererLastRenderedPosition = currentSlot.timePosition;
                    }

                    Debug.Log.WriteDebug(LogCategory, "PlaybackTimeKeeper.PerformRenderWait: rendererLastRenderedPosition=" +
                        rendererLastRenderedPosition.ToString());
                }
                else
                {
                    Debug.Log.WriteDebug(LogCategory, "PlaybackTimeKeeper.PerformRenderWait: Wait was canceled");
                }
            }
        }


        //=============================================
        // EVENT UPDATES
        //=============================================
        void NotifyPositionChanged(TimeSpan LastRenderedPosition, TimeSpan VirtualizedPosition)
        {
            // Copying the delegate first means a handler removed by another thread between the
            // check and the call cannot cause a null call. Handlers run on the caller's thread;
            // when called from the timer, they run while positionTimerSync is held.
            EventHandler<PlaybackTimeKeeperPositionChangedEventArgs> pc = PositionChanged;
            if (pc != null)
            {
                Debug.Log.WriteInfo(LogCategory, "NotifyPositionChanged " +
                    VirtualizedPosition.TotalSeconds.ToString());

                pc(this, new PlaybackTimeKeeperPositionChangedEventArgs(
                    LastRenderedPosition, VirtualizedPosition) );
            }
        }

        void NotifyStateChanged(PlaybackTimeKeeperStateEnum NewState)
        {
            EventHandler<PlaybackTimeKeeperStateChangeEventArgs> sc = StateChanged;
            if (sc != null)
            {
                // StateChanged is raised only through UpdateState, which skips it when the state
                // is unchanged.
                sc(this, new PlaybackTimeKeeperStateChangeEventArgs(NewState));
            }
        }

        void NotifyEndOfSession()
        {
            EventHandler eos = EndOfSession;
            if (eos != null)
            {
                // Handlers receive null instead of EventArgs.
                eos(this, null);
            }
        }

        void NotifySeekComplete()
        {
            Debug.Log.WriteDebug(LogCategory, "PlaybackTimeKeeper.NotifySeekComplete");

            // SeekComplete is raised from the byte, time and tick notifications and from the
            // timer, on whichever thread made that call.
            EventHandler sc = SeekComplete;
            if (sc != null)
            {
                sc(this, null);
            }
        }



        //=============================================
        // INTERNALS
        //=============================================

        // Position timer handling
        private void OnPositionTimerElapsed(Object sender)
        {

            // Runs on a thread-pool thread every 100 ms. If another tick, a timer start or stop,
            // or the Enabled setter holds the lock, this tick is skipped and the next one picks up
            // the elapsed time.
            if (!Monitor.TryEnter(positionTimerSync))
            {
                return;
            }

            bool endSession = false;
            bool notify = false;

            try
            {
                TimeSpan realTimePosition = TimeSpan.MinValue;

                lock (timeSlots)
                {
                    // Get current real media position (not virtualized on speed)
                    realTimePosition = (DateTime.Now - timerStartTime) + timerStartTimerPosition;

                    // The wall time since the last tick, scaled by speed: ticks 100 ms apart at 2x
                    // advance the position by 200 ms.
                    TimeSpan realTimeDiff = TimeSpan.FromMilliseconds(
                        ((double)(realTimePosition.TotalMilliseconds) * multiplier) -
                        ((double)lastRealPosition.TotalMilliseconds * multiplier));

                    // See if there's a time slot ahead of our current stream position

                    TimeSpan newPossiblePosition;

                    var flagged = false;
                    // The first slot the renderer has not fully read decides how far the position
                    // may move.
                    for (int i = 0; i < timeSlots.Count; ++i)
                    {

                        if (rendererStreamBytesRead <= timeSlots[i].lastByte)
                        {
                            // We may have another position after this one to consult
                            TimeSlotEntry entry;
                            // With a later slot, the position may reach that slot's time but not
                            // pass it. For example, with slots (999, 10 s) and (1999, 11 s), 500
                            // bytes read, a position of 10.95 s and a diff of 0.2 s, the new
                            // position is min(11, 11.15) = 11 s.
                            if (timeSlots.Count > (i + 1))
                            {
                                entry = timeSlots[i + 1];
                                newPossiblePosition = TimeSpan.FromMilliseconds(Math.Min(entry.timePosition.TotalMilliseconds,
                                    (virtualizedPosition + realTimeDiff).TotalMilliseconds));

                            }
                            else
                            {
                                // Within the last known slot, the position holds at that slot's
                                // time until more data is queued.
                                entry = timeSlots[i];
                                newPossiblePosition = TimeSpan.FromMilliseconds(Math.Min(entry.timePosition.TotalMilliseconds,
                                    (virtualizedPosition + realTimeDiff).TotalMilliseconds));

                            }

                            // Don't let it move backwards
                            virtualizedPosition = TimeSpan.FromMilliseconds(Math.Max(virtualizedPosition.TotalMilliseconds,
                                newPossiblePosition.TotalMilliseconds));

                            Debug.Log.WriteInfo(LogCategory, "PlaybackTimeKeeper.Elapsed: Found slot position=" +
                                virtualizedPosition +
                                " multiplier=" + multiplier);

                            flagged = true;
                            break;
                        }
                    }


                    // With no unread slot (none queued, or all passed), the position advances
                    // freely by the scaled diff.
                    if (!flagged)
                    {
                        Debug.Log.WriteInfo(LogCategory, "PlaybackTimeKeeper.Elapsed: No slots, using " +
                            "real position=" + realTimePosition +
                            " lastRealPosition=" + lastRealPosition + " multiplier=" + multiplier);

                        // Just increment by diff
                        virtualizedPosition += realTimeDiff;
                    }
                }

                // Ticks report TimeSpan.Zero as the last rendered position.
                NotifyPositionChanged(TimeSpan.Zero, virtualizedPosition);

                lastRealPosition = realTimePosition;

                // The end is reached only when the renderer has read the last byte and the
                // position has reached the session length. Before a length arrives, the length is
                // zero, so the time part of the test always holds.
                Int64 localLastByte = streamLastByte;
                if (localLastByte > 0 &&
                    rendererStreamBytesRead >= localLastByte &&
                    virtualizedPosition >= endingTimePosition)
                {
                    Debug.Log.WriteDebug(LogCategory, "PlaybackTimeKeeper.Elapsed: PlaybackTimeKeeper.Elapsed: At end of session");

                    // A seek still running at the end completes at its target. Stop, called below,
                    // then sets Stopped instead of restoring the earlier state.
                    if (currentState == PlaybackTimeKeeperStateEnum.Seeking)
                    {
                        virtualizedPosition = pendingSeekPosition;
                        NotifyPositionChanged(rendererLastRenderedPosition, virtualizedPosition);
                        Debug.Log.WriteDebug(LogCategory, "PlaybackTimeKeeper.ReceiveEndOfSession: At end of session");

                        NotifySeekComplete();
                    }

                    notify = true;
                    endSession = true;
                }

            }
            catch (Exception e)
            {
                Debug.Log.WriteError(LogCategory, "PlaybackTimeKeeper.Elapsed: Exception: " +
                    ((e.InnerException != null) ? (e.InnerException.Message) : (e.Message)));
                // An exception also stops playback, but EndOfSession is not raised.
                notify = true;
            }
            finally
            {
                // The timer lock is released before Stop runs, so this thread never waits for
                // opLock while holding it. Pause, Resume, Stop, Seek and ReceivedMediumStart take
                // opLock first and this lock second.
                Monitor.Exit(positionTimerSync);
            }

            try
            {
                if (notify)
                {
                    // Stop disposes this timer from inside its own callback, and it acts only from
                    // Playing or Seeking.
                    Stop();

                    if (endSession == true)
                    {
                        // EndOfSession is raised after Stop, so handlers run after the state
                        // change.
                        NotifyEndOfSession();
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Log.WriteError(LogCategory, "PlaybackTimeKeeper.Elapsed: Exception when stopping: " +
                    ((e.InnerException != null) ? (e.InnerException.Message) : (e.Message)));
            }
        }

        private void StartPositionTimer()
        {

            // The clock baseline is set before the timer exists, so the first tick measures from
            // now. The first tick comes after 50 ms and later ones every 100 ms. Setting the
            // resume event at the end releases a renderer blocked in PerformRenderWait.
            lock (timeSlots)
            {
                timerStartTime = DateTime.Now;
                timerStartTimerPosition = virtualizedPosition;
                lastRealPosition = timerStartTimerPosition;
            }

            Debug.Log.WriteDebug(LogCategory, "StartPositionTimer: start=" + timerStartTime.ToString() + " position=" +
                timerStartTimerPosition.ToString());

            lock (positionTimerSync)
            {
                // Stop the timer if it's already running -- ignoring the last signal
                if (positionTimer != null)
                {
                    // A running timer is replaced, which discards any tick that was still pending
                    // on it.
                    positionTimer.Dispose();
                    positionTimer = null;
                }

                // Start a 100 millisecond timer (0.1 second)
                positionTimer = new Timer(new TimerCallback(OnPositionTimerElapsed), null, 50, 100);

                // Signal can resume
                waitPlaybackResumeEvent.Set();
            }
        }

        // Stop the existing timer and clean it up
        private void StopPositionTimer()
        {
            // Resetting the resume event makes the renderer block at its next PerformRenderWait
            // call. A tick already running still finishes.
            lock (positionTimerSync)
            {
                if (positionTimer != null)
                {
                    positionTimer.Dispose();
                    positionTimer = null;
                }

                waitPlaybackResumeEvent.Reset();
            }
        }

        private void UpdateState(PlaybackTimeKeeperStateEnum NewState, bool Force=false)
        {
            Debug.Log.WriteDebug(LogCategory, "PlaybackTimeKeeper.UpdatePlaybackState: " + NewState.ToString());

            // Callers here never pass Force, so repeated states raise no event.
            if (Force || currentState != NewState)
            {
                currentState = NewState;
                NotifyStateChanged(NewState);
            }
        }

    }
}
