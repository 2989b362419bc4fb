/*
 * Plays a song either as audio through Mp3Player or, for .mp4 files, as video through a
 * MediaPageController, and exposes one set of start, stop, lyric-end and progress events for both.
 * Audio callbacks and progress are relayed directly. For video, the class tracks status itself,
 * subscribes to the controller's start and end events for each Play call, and removes those
 * subscriptions when the video ends. Video progress comes from a 150 ms timer that measures
 * wall-clock time since Play, because the controller only provides a duration. PlayerStatus reads
 * the video status while a video is active and the audio player's status otherwise.
 */
using System;
using System.IO;
using System.Timers;
using System.Windows;
using SoundBox2014.MediaPage;
using SoundBox2014.player;

namespace SoundBox2014.SongPlayback
{
    internal class SongPlayer
    {
        private readonly Mp3Player _player;
        private PlayerStatus _videoStatus;
        private bool _playingVideo;
        private MediaPageController _mediaPageController;
        private DateTime _videoSongStarted;
        private readonly Timer _videoSongProgressTimer;

        public event EventHandler<SongStartEventArgs> SongStartEvent;
        public event EventHandler SongStopEvent;
        public event EventHandler SongLyricEndEvent;
        public event EventHandler<MP3PlayerProgressEventArgs> AudioSongProgressEvent;

        public SongPlayer(SoundSystem soundSystem)
        {
            _videoStatus = PlayerStatus.NotPlaying;
            _player = new Mp3Player(soundSystem);
            _player.ProgressEvent += AudioPlayerProgressEvent;
            _player.OnSongLyricEnd = OnSongLyricEndEvent;
            _player.OnSoundStarted = OnSoundStarted;
            _player.OnSoundStopped = OnSongStopEvent;

            // Stays disabled until the controller reports that the video has actually started.
            _videoSongProgressTimer = new Timer(150) { Enabled = false };
            _videoSongProgressTimer.Elapsed += VideoSongProgressTimerElapsed;
        }

        private void OnSoundStarted()
        {
            OnSongStartEvent(new SongStartEventArgs());
        }

        private void VideoSongProgressTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // System.Timers.Timer raises Elapsed on a thread-pool thread. Dispatcher.Invoke runs
            // the duration query and the progress subscribers on the UI thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (_videoStatus == PlayerStatus.PlayingSong)
                {
                    var progress = new MP3PlayerProgressEventArgs
                    {
                        Status = _videoStatus,
                        ElapsedMs = (int)(DateTime.UtcNow - _videoSongStarted).TotalMilliseconds,
                        DurationMs = (int)GetVideoSongDuration().TotalMilliseconds
                    };
                    // For example, 30000 ms elapsed of 120000 ms gives 25. If the duration is
                    // unknown, DurationMs is 0 and the double division yields Infinity or NaN
                    // instead of throwing.
                    progress.PercentageComplete = (double)(progress.ElapsedMs * 100) / progress.DurationMs;
                    OnAudioSongProgressEvent(progress);
                }
            });
        }

        private void AudioPlayerProgressEvent(object sender, MP3PlayerProgressEventArgs e)
        {
            OnAudioSongProgressEvent(e);
        }

        public PlayerStatus PlayerStatus => _playingVideo ? _videoStatus : _player.PlayerStatus;

        public void Stop()
        {
            // Stopping a video only asks the controller to stop. _playingVideo and the status
            // reset when VideoSongEndEvent arrives.
            if (_playingVideo)
            {
                _videoSongProgressTimer.Enabled = false;
                _mediaPageController?.StopSongVideo();
                return;
            }

            _player.Stop();
        }

        private TimeSpan GetVideoSongDuration()
        {
            // Returns TimeSpan.Zero when the controller has no time span for the video.
            return _mediaPageController.GetVideoDuration() is { HasTimeSpan: true } d ? d.TimeSpan : TimeSpan.Zero;
        }

        public void Play(MediaPageController mediaPageController, string file)
        {
            if (IsVideoSong(file))
            {
                _playingVideo = true;
                _videoStatus = PlayerStatus.PlayingSong;
                _mediaPageController = mediaPageController;
                // These handlers are added on each video Play and removed only in
                // VideoSongEndEvent.
                mediaPageController.VideoSongStartEvent += VideoSongStartEvent;
                mediaPageController.VideoSongEndEvent += VideoSongEndEvent;
                mediaPageController.PlaySongVideo(file);
                // The start time is recorded after PlaySongVideo returns, so elapsed time is
                // measured from that point.
                _videoSongStarted = DateTime.UtcNow;
                return;
            }

            _playingVideo = false;
            _player.Play(file);
        }

        private void VideoSongEndEvent(object sender, EventArgs e)
        {
            // Unsubscribes from the controller that raised the event rather than from the stored
            // field.
            var controller = (MediaPageController)sender;
            controller.VideoSongStartEvent -= VideoSongStartEvent;
            controller.VideoSongEndEvent -= VideoSongEndEvent;

            _playingVideo = false;
            _videoSongProgressTimer.Enabled = false;
            _videoStatus = PlayerStatus.NotPlaying;
            OnSongStopEvent();
        }

        private void VideoSongStartEvent(object sender, EventArgs e)
        {
            _videoSongProgressTimer.Enabled = true;
            OnSongStartEvent(new SongStartEventArgs { IsVideoSong = true });
        }

        private bool IsVideoSong(string fileToPlay)
        {
            var extension = Path.GetExtension(fileToPlay);
            // Only the .mp4 extension, in any letter case, selects the video path. Every other
            // file goes to the audio player.
            return extension != null && extension.Equals(".mp4", StringComparison.OrdinalIgnoreCase);
        }

        protected virtual void OnSongStartEvent(SongStartEventArgs e)
        {
            SongStartEvent?.Invoke(this, e);
        }

        protected virtual void OnSongStopEvent()
        {
            SongStopEvent?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnSongLyricEndEvent()
        {
            SongLyricEndEvent?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnAudioSongProgressEvent(MP3PlayerProgressEventArgs e)
        {
            AudioSongProgressEvent?.Invoke(this, e);
        }

        public void SetBackgroundVolume(float volume)
        {
            // This and the two methods below act only on the audio player and have no effect on a
            // playing video.
            _player.SetBackgroundVolume(volume);
        }

        public void FadeOutAndStop()
        {
            _player.FadeOutAndStop();
        }

        public void PlaySnippet(string file, bool useSnippets)
        {
            _player.PlaySnippet(file, useSnippets);
        }
    }

    internal class SongStartEventArgs : EventArgs
    {
        public bool IsVideoSong { get; set; }
    }
}
