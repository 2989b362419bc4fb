/*
 * Plays one MP3 at a time through the shared SoundSystem. A file plays either as a full song or as
 * a background snippet that fades in, plays for a set time and fades out. A one-shot timer drives
 * fading, the snippet time limit, progress events and the lyric-end callback, and each tick runs
 * under the sound system's lock. The tick re-arms the timer while the channel plays. Play and
 * PlaySnippet first call Stop, which releases the previous channel and sound and disables the
 * timer. The _stopFired and _firedLyricEnd flags make the stopped and lyric-end callbacks fire at
 * most once per started sound.
 */
using System;
using System.Timers;

namespace SoundBox2014.player {
    class Mp3Player {
        private readonly SoundSystem _soundSystem; 
        private SoundChannel _channel;
        private FMOD.Sound _sound;


        #region Timer constants

        private const int TIMER_INTERVAL_MS = 10;
        /// <summary>
        /// The lyric-end callback fires once a full song has less than this many milliseconds left.
        /// </summary>
        private const int LYRIC_END_OFFSET_MS = 5000;
        private const int FADE_TIME_MS = 3000;
        /// <summary>
        /// This is the fraction of a full fade applied each tick. 3000 / 10 gives 300 ticks in
        /// integer division, so each tick moves the volume by 1/300 of the background volume.
        /// </summary>
        private const float FADE_DELTA = 1.0f / (FADE_TIME_MS / TIMER_INTERVAL_MS);
        #endregion

        #region Timer fields

        private readonly System.Timers.Timer _timer;

        #endregion

        #region Snippet fields

        private DateTime? _snippetStarted;
        private int _snippetLenSecs;
        /// <summary>
        /// Volatile because it is written by callers and also read and written by the Elapsed
        /// handler, which runs on a thread-pool thread.
        /// </summary>
        private volatile PlayerStatus _playerStatus;
        /// <summary>
        /// The target volume for background playback. Fade steps are scaled by it, so a fade takes
        /// about 300 ticks at any level.
        /// </summary>
        private float _backgroundVol = 0.50f;
        #endregion

        public Mp3Player(SoundSystem ss) {
            _playerStatus = PlayerStatus.NotPlaying;
            _soundSystem = ss;
            // AutoReset is false, so each Elapsed event fires once. The handler schedules the next
            // tick only after finishing the current one.
            _timer = new System.Timers.Timer(TIMER_INTERVAL_MS) { Enabled = false, AutoReset = false };
            _timer.Elapsed += FTimer_Elapsed;
        }

        public void SetBackgroundVolume(float vol) {
            _backgroundVol = vol;
        }

        private volatile bool _stopFired;
        private volatile bool _firedLyricEnd;

        public delegate void OnSongLyricEndEvent();
        /// <summary>
        /// These callbacks may run on the timer's thread-pool thread as well as on the thread that
        /// calls Play, PlaySnippet or Stop.
        /// </summary>
        public OnSongLyricEndEvent OnSongLyricEnd { private get; set; }
        public delegate void OnSoundStoppedEvent();
        public OnSoundStoppedEvent OnSoundStopped { private get; set; }
        public delegate void OnSoundStartedEvent();
        public OnSoundStartedEvent OnSoundStarted { private get; set; }

        public event EventHandler<MP3PlayerProgressEventArgs> ProgressEvent;

        public PlayerStatus PlayerStatus => _playerStatus;

        private void FTimer_Elapsed(object sender, ElapsedEventArgs e) {
            lock (_soundSystem._locker) {
                if (_channel != null) {    
                    // Fade logic
                    if (_playerStatus == PlayerStatus.FadingOutBackground) {
                        // Each tick lowers the volume one step. At or below 0.001 the volume is
                        // zeroed and Stop releases the channel. Stop sets _channel to null, so the
                        // !IsPlaying branch below also runs and the timer is not re-armed.
                        _channel.Volume -= FADE_DELTA * _backgroundVol;
                        if (_channel.Volume <= 0.001f) {
                            _channel.Volume = 0f;
                            Stop();
                            FireStoppedEvent();
                        }
                    }
                    else if (_playerStatus == PlayerStatus.FadingInBackground) {
                        // With a background volume of 0.5, each tick adds 0.5/300. After about 300
                        // ticks the volume is clamped at 0.5 and the status becomes
                        // PlayingBackground.
                        _channel.Volume += FADE_DELTA * _backgroundVol;
                        if (_channel.Volume >= _backgroundVol) {
                            _channel.Volume = _backgroundVol;
                            _playerStatus = PlayerStatus.PlayingBackground;
                        }
                    }       
                    else if (_snippetStarted != null && (_playerStatus == PlayerStatus.PlayingBackground)) {
                        // The snippet clock starts in PlaySnippet, so the fade-in counts toward
                        // the limit. The limit is 40 seconds with snippets and int.MaxValue
                        // seconds without, which is effectively never reached.
                        if ((DateTime.UtcNow - _snippetStarted.Value).TotalSeconds > _snippetLenSecs) {
                            _playerStatus = PlayerStatus.FadingOutBackground;
                        }
                    }
                    // Covers a channel that ended on its own as well as one that Stop released
                    // during the fade-out above. FireStoppedEvent does nothing further if Stop
                    // already reported the end.
                    if (!IsPlaying) {
                        Stop();
                        FireStoppedEvent();
                    }
                    else {
                        if (ProgressEvent != null && IsPlaying) {
                            // Readout progress
                            var elapsed = _channel.GetPosition();
                            // Both values are used as milliseconds. For example, 30000 of 120000
                            // gives 25 percent. A zero duration skips the progress event, which
                            // avoids dividing by zero.
                            var duration = _soundSystem.GetLengthMS(_channel.GetSound());

                            if (duration > 0) {
                                OnProgressEvent(new MP3PlayerProgressEventArgs() {
                                    Status = _playerStatus,
                                    PercentageComplete = ((double) elapsed*100)/duration,
                                    ElapsedMs = elapsed,
                                    DurationMs = duration
                                });
                            }
                            // This fires once, and only for a full song, when under 5 seconds
                            // remain. For example, at 116000 of 120000 ms, 4000 is less than 5000.
                            // Snippets never reach PlayingSong, so they never trigger it.
                            if (!_firedLyricEnd && (duration - elapsed) < LYRIC_END_OFFSET_MS &&
                                _playerStatus == PlayerStatus.PlayingSong) {
                                _firedLyricEnd = true;
                                OnSongLyricEnd?.Invoke();
                            }
                        }
                        // Re-arms the one-shot timer for the next tick.
                        _timer.Start();
                    }
                }

                // The sound system is updated on every tick, whether or not a channel is still
                // active.
                _soundSystem.Update();
            }
        }

        public void Play(string file) {
            // Stop runs first so the previous sound is released and its stopped callback fires
            // before the flags are reset for the new sound.
            Stop();
            _stopFired = false;
            _firedLyricEnd = false;
            _playerStatus = PlayerStatus.PlayingSong;
            _sound = _soundSystem.CreateMp3FileSound(file);
            _channel = _soundSystem.PlaySound(_sound, initiallyPaused: true);
            _channel.IsPaused = false;
            // Starts the first tick; the Elapsed handler schedules each later tick.
            _timer.Enabled = true;
            OnSoundStarted?.Invoke();
        }


        public void PlaySnippet(string file, bool useSnippets) {
            // Without snippets the whole file plays as background: it still fades in and can be
            // faded out, but the time limit is never hit.
            _snippetLenSecs = useSnippets ? 40 : int.MaxValue;
            Stop();
            _stopFired = false;
            _firedLyricEnd = false;
            _sound = _soundSystem.CreateMp3FileSound(file);
            _channel = _soundSystem.PlaySound(_sound, initiallyPaused: true);
            if (useSnippets) {
                _channel.SetPosition(20);
            }
            // The channel starts silent, and the timer ticks raise it to the background volume.
            _channel.Volume = 0f;
            _playerStatus = PlayerStatus.FadingInBackground;
            _channel.IsPaused = false;
            _timer.Enabled = true;
            _snippetStarted = DateTime.UtcNow;
            OnSoundStarted?.Invoke();
        }

        public void Stop() {
            if (_channel != null) {
                // The stopped callback fires here only if the channel is still playing. A channel
                // that ended on its own is reported by the timer tick instead.
                if (_channel.IsPlaying) {
                    FireStoppedEvent();
                }
                _channel.Stop();
                _channel = null;
            }
            // The status is reset only after FireStoppedEvent has run, so a full song stopped
            // while playing still gets its lyric-end callback.
            _playerStatus = PlayerStatus.NotPlaying;
            if (_sound != null) {
                _sound.release();
                _sound = null;
            }
            _timer.Enabled = false;
            // Clearing the start time keeps a later background status from measuring against an
            // old snippet's clock.
            _snippetStarted = null;
        }

        /// <summary>
        /// Reports the end of the current sound. OnSoundStopped fires at most once per Play or
        /// PlaySnippet, and OnSongLyricEnd also fires if a full song ends before the timer raised
        /// it.
        /// </summary>
        private void FireStoppedEvent() {
            if (!_stopFired) {
                _stopFired = true;
                OnSoundStopped?.Invoke();
            }
            if (!_firedLyricEnd && _playerStatus == PlayerStatus.PlayingSong) {
                _firedLyricEnd = true;
                OnSongLyricEnd?.Invoke();
            }
        }

        private bool IsPlaying => _channel != null && _channel.IsPlaying;

        private bool IsPaused => _channel != null && _channel.IsPaused;

        /// <summary>
        /// This only sets the status, and the following ticks lower the volume and stop the
        /// channel. On a full song it also prevents the lyric-end callback, since the status leaves
        /// PlayingSong.
        /// </summary>
        public void FadeOutAndStop() {
            if (_channel != null && IsPlaying && !IsPaused) {
                _playerStatus = PlayerStatus.FadingOutBackground;
            }
        }

        protected virtual void OnProgressEvent(MP3PlayerProgressEventArgs e) {
            ProgressEvent?.Invoke(this, e);
        }
    }
}
