/*
 * Wraps the WPF MediaElement behind IMediaPlayerElement. Init sets up manual playback and hooks
 * the element's media events, which are raised again as VideoOpened, VideoEnded and VideoFailed.
 * The playback methods map onto Play, Pause, Stop and Close, and position and duration are given
 * in whole milliseconds. The scrubbing option is read from application options in Init and again
 * on every pause.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.Windows.Controls;
using SoundBox2014.AppOptions;


    namespace SoundBox2014.VideoPlayers

    {
        internal class WindowsMediaPlayerElement : MediaElement, IMediaPlayerElement
        {
            public void Init()
            {
                // BeginInit and EndInit bracket the assignments so the element applies them as one
                // batch.
                this.BeginInit();
                // Manual lets the Play, Pause and Stop calls below drive playback instead of the
                // element starting on its own when loaded.
                this.LoadedBehavior = MediaState.Manual;
                this.Volume = 1;
                this.Stretch = Stretch.Uniform;
                this.UnloadedBehavior = MediaState.Stop;
                // With scrubbing on, the element renders the frame at a new Position even while
                // paused.
                this.ScrubbingEnabled = ApplicationOptions.Instance.Videos.VideoScrubbing;
                this.MediaFailed += WindowsMediaPlayerElement_MediaFailed;
                this.MediaOpened += WindowsMediaPlayerElement_MediaOpened;
                this.MediaEnded += WindowsMediaPlayerElement_MediaEnded;

                this.EndInit();
            }

            private void WindowsMediaPlayerElement_MediaEnded(object sender, RoutedEventArgs e)
            {
                VideoEnded?.Invoke(sender, e);
            }

            private void WindowsMediaPlayerElement_MediaOpened(object sender, RoutedEventArgs e)
            {
                VideoOpened?.Invoke(sender, e);
            }

            private void WindowsMediaPlayerElement_MediaFailed(object sender, ExceptionRoutedEventArgs e)
            {
                // Only the inner exception is passed on; the routed event data is dropped.
                VideoFailed?.Invoke(sender, e.ErrorException);
            }

            public void StopVideo()
            {
                // The player is stopped and rewound to zero before Close releases the media, so a
                // later open starts from the beginning.
                this.Stop();
                this.Position = TimeSpan.Zero;
                this.Close();
            }

            public void CloseVideo()
            {
                this.Close();
            }

            public void PlayVideo()
            {
                this.Play();
            }

            public void PauseVideo()
            {
                // The option is read again here because DisableScrubbing may have switched
                // scrubbing off since Init.
                this.ScrubbingEnabled = ApplicationOptions.Instance.Videos.VideoScrubbing;
                this.Pause();
            }

            public void UnloadVideoFile()
            {
                this.Close();
            }

            public void BeginFadeAnimation(DoubleAnimation anim)
            {
                // Fades by animating Opacity on this element.
                this.BeginAnimation(MediaElement.OpacityProperty, anim);
            }

            public void DisableScrubbing()
            {
                this.ScrubbingEnabled = false;
            }

            public long MediaDurationMillisecs
            {
                // Only meaningful after VideoOpened, since Duration.TimeSpan throws when the
                // duration has no time span; fractions are truncated, so 1234.9 ms gives 1234.
                get { return (long)this.NaturalDuration.TimeSpan.TotalMilliseconds; }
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

            public long MediaPositionMillisecs
            {
                get
                {
                    return (long)this.Position.TotalMilliseconds;
                }
                set
                {
                    // The value goes through the int milliseconds constructor, so 90500 becomes 1
                    // minute 30.5 seconds.
                    this.Position = new TimeSpan(0, 0, 0, 0, (int)value);
                }
            }

            public event EventHandler<Exception> VideoFailed;

            public event RoutedEventHandler VideoOpened;

            public event RoutedEventHandler VideoEnded;

            public string VideoFile
            {
                get { return this.Source.ToString(); }
                // new Uri needs an absolute path or URI; a relative string throws
                // UriFormatException.
                set { this.Source = new Uri(value); }
            }

            /// <summary>
            /// The explicit interface members forward to the inherited FrameworkElement properties
            /// and methods.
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
