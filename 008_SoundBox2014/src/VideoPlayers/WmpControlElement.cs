/*
 * Hosts the Windows Media Player ActiveX control inside WPF through WindowsFormsHost, behind the
 * same IMediaPlayerElement interface. The constructor makes the player the host's child and
 * subscribes to its events. Initialized creates the control at zero size. The first Loaded applies
 * the player settings, sets _loaded and releases a semaphore. Most commands are ignored until
 * _loaded is set, but PlayVideo waits up to four seconds for that signal. Player open, play-state
 * and error events become VideoOpened, VideoEnded and VideoFailed, while fading and scrubbing do
 * nothing here.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Media.Animation;
using AxWMPLib;
using WMPLib;

namespace SoundBox2014.VideoPlayers
{
    internal partial class WmpControlElement : System.Windows.Forms.Integration.WindowsFormsHost, IMediaPlayerElement
    {
        /// <summary>
        /// Cached when media opens and reset to zero by CloseVideo and UnloadVideoFile.
        /// </summary>
        private long _durationMs;
        /// <summary>
        /// Set only by the first Loaded event; it gates every player command and error report.
        /// </summary>
        private volatile bool _loaded;
        /// <summary>
        /// Starts at zero with a maximum of one and is released once, on first load, so a single
        /// waiting PlayVideo can go ahead.
        /// </summary>
        private readonly SemaphoreSlim _loadedSignal;

        public WmpControlElement()
        {
            _loadedSignal = new SemaphoreSlim(0, 1);
            AxWindowsMediaPlayer player = new AxWindowsMediaPlayer();
            Child = player;
            _player = player;
            player.OpenStateChange += PlayerOpenStateChange;
            player.ErrorEvent += PlayerErrorEvent;
            player.PlayStateChange += PlayerPlayStateChange;
            player.MediaError += PlayerMediaError;
            Loaded += WmpControlElement_Loaded;
            Initialized += WmpControlElement_Initialized;
        }

        private void WmpControlElement_Initialized(object sender, EventArgs e)
        {
            // Creates the ActiveX control so its settings can be used. The zero size keeps it
            // hidden until UpdatePosition sizes it when media opens.
            _player.CreateControl();
            this.Width = 0;
            this.Height = 0;
            // With autoStart off, setting URL loads media without starting playback until
            // PlayVideo.
            _player.settings.autoStart = false;
        }

        void PlayerMediaError(object sender, _WMPOCXEvents_MediaErrorEvent e)
        {
            ReportError(sender);
        }

        private void ReportError(object sender)
        {
            // Errors raised before the first load are ignored.
            if (_loaded)
            {
                // Read before close; a media error may leave the player's queue empty.
                var err = new Exception(_player.Error.errorCount > 0 ? _player.Error[0].errorDescription : "The media could not be opened");
                _player.close();
                VideoFailed?.Invoke(sender, err);
            }
        }

        void PlayerPlayStateChange(object sender, _WMPOCXEvents_PlayStateChangeEvent e)
        {
            // newState arrives as an int, so the enum value is cast for the comparison.
            const int mediaEnded = (int)WMPPlayState.wmppsMediaEnded;

            if (e.newState == mediaEnded)
            {
               VideoEnded?.Invoke(sender, null);
            }
        }

        void PlayerErrorEvent(object sender, EventArgs e)
        {
            ReportError(sender);
        }

        void PlayerOpenStateChange(object sender, _WMPOCXEvents_OpenStateChangeEvent e)
        {
            const int mediaOpened = (int)WMPOpenState.wmposMediaOpen;

            if (e.newState == mediaOpened)
            {
                // duration is in seconds as a double, so 12.3456 s is stored as 12345 ms.
                _durationMs = (long)(_player.currentMedia.duration * 1000);

                UpdatePosition();
                VideoOpened?.Invoke(sender, null);
            }
        }

        void UpdatePosition()
        {
            int sourceHeight = _player.currentMedia.imageSourceHeight;
            int sourceWidth = _player.currentMedia.imageSourceWidth;

            // Scales the video to the current width and keeps its aspect ratio: with ActualWidth
            // 800 and a 1920x1080 source, the ratio is about 0.4167, giving width 800 and height
            // 450.
            double ratio = ActualWidth / sourceWidth;
            Height = ratio * sourceHeight;
            Width = ratio * sourceWidth;
        }

        /// <summary>
        /// Loaded can fire more than once, but setup runs only the first time.
        /// </summary>
        void WmpControlElement_Loaded(object sender, RoutedEventArgs e)
        {
            if (!_loaded)
            {
                _player.settings.autoStart = false;
                _player.enableContextMenu = false;
                _player.uiMode = "none";
                _player.stretchToFit = true;
                _player.settings.enableErrorDialogs = false;
                // The player's volume range is 0 to 100, so this is full volume.
                _player.settings.volume = 100;
                _loaded = true;
                _loadedSignal.Release();
            }
        }

        public void Init()
        {
        }

        public void StopVideo()
        {
            if (_loaded)
            {
                _player.Ctlcontrols.stop();
            }
        }

        public void CloseVideo()
        {
            if (_loaded)
            {
                _durationMs = 0;
                _player.close();
            }
        }

        /// <summary>
        /// Before the first load, this waits up to four seconds for the signal and checks _loaded
        /// again. On timeout the play request is dropped.
        /// </summary>
        public async void PlayVideo()
        {
            if (_loaded)
            {
                _player.Ctlcontrols.play();
            }
            else if (await _loadedSignal.WaitAsync(TimeSpan.FromSeconds(4)) && _loaded)
            {
                _player.Ctlcontrols.play();
            }
        }

        public void PauseVideo()
        {
            if (_loaded)
            {
                _player.Ctlcontrols.pause();
            }
        }

        public void UnloadVideoFile()
        {
            if (_loaded)
            {
                // Clearing URL unloads the current media from the player.
                _player.URL = null;
                _durationMs = 0;
            }
        }

        /// <summary>
        /// This player has no fade or scrubbing support, so these calls do nothing.
        /// </summary>
        public void BeginFadeAnimation(DoubleAnimation anim)
        {

        }

        public void DisableScrubbing()
        {

        }

        public long MediaDurationMillisecs
        {
            get
            {
                return _durationMs;
            }
        }

        public Visibility VideoVisibility
        {
            get
            {
                return this.Visibility;
            }
            set
            {
                this.Visibility = value;
            }
        }

        public string VideoFile
        {
            get
            {
                return _player.URL;
            }
            set
            {
                _player.URL = value;
            }
        }

        public long MediaPositionMillisecs
        {
            get
            {
                // currentPosition is in seconds, so 3.25 becomes 3250 ms.
                return (int)(_player.Ctlcontrols.currentPosition * 1000);
            }
            set
            {
                 // Divides by a double so that 1500 ms becomes 1.5 seconds rather than a truncated
                 // 1.
                 _player.Ctlcontrols.currentPosition = (value / 1000d);
            }
        }

        public event EventHandler<Exception> VideoFailed;

        public event RoutedEventHandler VideoOpened;

        public event RoutedEventHandler VideoEnded;

        /// <summary>
        /// The explicit interface members forward to the host's own alignment properties and
        /// ClearValue.
        /// </summary>
        HorizontalAlignment IMediaPlayerElement.HorizontalAlignment
        {
            get { return this.HorizontalAlignment; }
            set { this.HorizontalAlignment = value; }
        }

        VerticalAlignment IMediaPlayerElement.VerticalAlignment
        {
            get { return this.VerticalAlignment; }
            set { this.VerticalAlignment = value; }
        }

        void IMediaPlayerElement.ClearValue(DependencyProperty dp)
        {
            this.ClearValue(dp);
        }
    }
}
