/*
 * Drives the full-screen presentation surface: a window whose main grid holds a web, a video and
 * an image renderer and a background image layer, with lyrics and countdown canvases added on
 * demand. Most public show methods first fade the background image out, then hand the content to a
 * renderer. The image and video renderers' fade-out events fade the background back in. Lyrics
 * take one of two paths: a scrolling path that measures, splits and shrinks the text and then
 * animates it upward across the song, or a 2017 path that passes a shared canvas to LyricDisplay.
 * Renderer, lyric and countdown events are re-raised as this window's own events. Several calls
 * read the grid's measured size, so they only give sensible results after the window has loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using log4net;
using mshtml;
using SoundBox2014.VisualRenderers;
using SoundBox2014.AppOptions;
using SoundBox2014.Countdown;
using SoundBox2014.EventNotifications;
using SoundBox2014.FilePresentation;
using SoundBox2014.SongLyrics;
using System.Threading.Tasks;
using SoundBox.Lyrics2017;
using SoundBox.Lyrics2017.Display;
using Animations = SoundBox2014.Animations;

namespace SoundBox2014
{
    public partial class PresentationWindow : Window
    {
        /// <summary>
        /// Logger keyed by this class's type, found through reflection on the current method.
        /// </summary>
        private static readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private BrowserRenderer _webRenderer;
        private VideoRenderer _videoRenderer;
        private ImageRenderer _imageRenderer;
        /// <summary>
        /// Holds all three renderers, so hiding every renderer or passing on a monitor change is a
        /// single loop over this list.
        /// </summary>
        private List<BaseRenderer> _renderers;
        /// <summary>
        /// Shared by both lyric paths. It stays set after HideLyrics removes it from the grid,
        /// which is how the Create*Canvas methods decide whether to build or simply re-add it.
        /// </summary>
        private Canvas _lyricsCanvas;
        private CountdownCanvas _countdownCanvas;
        /// <summary>
        /// Null until the scrolling canvas is built, so CreateLyricsCanvas uses it as its "already
        /// built" flag.
        /// </summary>
        private TextBlock _lyricsTitleLabel;
        private TextBlock _lyricsBlock;
        /// <summary>
        /// Divisors of the grid height. On a 1080-pixel grid the top mask and lyrics top offset are
        /// 1080/6 = 180 with a title, or 1080/55 ≈ 19.6 without one, and the bottom mask is 1080/8
        /// = 135.
        /// </summary>
        private const int FRACTION_OF_MONITOR_HEIGHT_LYRICS_TOP_MARGIN = 6;
        private const int FRACTION_OF_MONITOR_HEIGHT_LYRICS_TOP_MARGIN_NO_TITLE = 55;
        private const int FRACTION_OF_MONITOR_HEIGHT_LYRICS_BOTTOM_MARGIN = 8;
        /// <summary>
        /// Serves both as the wait before lyrics appear and as a deduction from the scroll start
        /// time, so changing it moves both.
        /// </summary>
        private const int FADE_IN_LYRICS_DELAY_MS = 2000;
        private Rectangle _lyricsMaskTop;
        /// <summary>
        /// The title is drawn bold at 1.2 times the lyric font: a 48-point lyric font gives a
        /// 57.6-point title.
        /// </summary>
        private const double LYRIC_TITLE_FONT_FACTOR = 1.2;
        /// <summary>
        /// Line height is 1.67 times the font size (48 gives 80.16). The same value sets how far
        /// the block scrolls for each line.
        /// </summary>
        private const double LYRICS_LINE_HEIGHT_FACTOR = 1.67;

        /// <summary>
        /// Stays false until Window_Loaded, so location changes made while the window is first
        /// placed do not hide it.
        /// </summary>
        private bool _checkWindowLocation;

        /// <summary>
        /// A new instance is built on every 2017 lyric show. HideLyrics stops the current one.
        /// </summary>
        private LyricDisplay _2017LyricDisplay;

        /// <summary>
        /// Set when a countdown closes. ShowCountdown returns early once it is true, so a countdown
        /// runs at most once for each window instance.
        /// </summary>
        private bool _haveUsedCountdown;

        /// <summary>
        /// Stored by NotifyOfSongStart and passed to each new LyricDisplay. It is null until that
        /// call.
        /// </summary>
        private SongStopWatch _currentSongStopwatch;

        private readonly TcpNotifier _eventNotifier; // Can be null
        private readonly string _congName;

        public event EventHandler<Exception> VideoFailedHandler;
        public event RoutedEventHandler VideoOpenedHandler;
        public event RoutedEventHandler VideoEndedHandler;
        public event EventHandler VideoFadedOutHandler;
        public event EventHandler ImageFadedOutHandler;
        public event EventHandler<ShowLyricsEventArgs> LyricsShowHandler;
        public event EventHandler<HTMLDocument> WebPageLoadedHandler;
        public event EventHandler CountdownFinished;
        public event EventHandler CountdownStarted;

        /// <summary>
        /// Built in the constructor, but attached to the grid only in Window_Loaded.
        /// </summary>
        private readonly MediaPage.BackgroundImageComponent _backgroundImageComponent;

        public PresentationWindow(string congName, VideoPlayerType playerType, TcpNotifier eventNotifier)
        {
            _congName = congName;
            _backgroundImageComponent = new MediaPage.BackgroundImageComponent(congName);

            InitializeComponent();

            _eventNotifier = eventNotifier;
            // Renderers are created after InitializeComponent because each is given MainGrid,
            // which that call assigns.
            CreateRenderers(playerType);
        }

        /// <summary>
        /// All three renderers share one grid. Their events are wired to private handlers that
        /// either re-raise them or drive the background image.
        /// </summary>
        private void CreateRenderers(VideoPlayerType playerType)
        {
            _renderers = new List<BaseRenderer>();
            _renderers.Add(_webRenderer = new BrowserRenderer(MainGrid));
            _renderers.Add(_videoRenderer = new VideoRenderer(MainGrid, playerType));
            _renderers.Add(_imageRenderer = new ImageRenderer(MainGrid));

            _webRenderer.PageLoadedEvent += WebPageLoaded;
            _videoRenderer.MediaOpened += VideoMediaOpened;
            _videoRenderer.MediaEnded += VideoMediaEnded;
            _videoRenderer.MediaFailed += VideoMediaFailed;
            _videoRenderer.VideoFadedOut += VideoMediaFadedOut;
            _imageRenderer.ImageFadedOutHandler += ImageFadedOut;
        }

        public bool BackgroundImageActive
        {
            get => _backgroundImageComponent.Active;
            set
            {
                // Writes only on a change, so setting the same value again leaves the component
                // untouched.
                if (_backgroundImageComponent.Active != value)
                {
                    _backgroundImageComponent.Active = value;
                }
            }
        }

        private void WebPageLoaded(object sender, HTMLDocument doc)
        {
            OnWebPageLoadedHandler(doc);
        }

        public void InitVideoControl()
        {
            _videoRenderer.InitVideoControl();
        }

        /// <summary>
        /// Subscribers to ImageFadedOutHandler run first; then the background image starts fading
        /// back in.
        /// </summary>
        private void ImageFadedOut(object sender, EventArgs e)
        {
            OnImageFadedOut();

            FadeBackgroundImageIn();
        }

        public void FadeBackgroundImageIn(EventHandler onCompleted = null)
        {
            _backgroundImageComponent.FadeIn(onCompleted);
        }

        public void FadeBackgroundImageOut(EventHandler onCompleted = null)
        {
            _backgroundImageComponent.FadeOut(onCompleted);
        }

        /// <summary>
        /// Mirrors ImageFadedOut: the event is raised, then the background returns.
        /// </summary>
        private void VideoMediaFadedOut(object sender, EventArgs e)
        {
            OnVideoFadedOut();

            FadeBackgroundImageIn();
        }

        private void VideoMediaFailed(object sender, Exception e)
        {
            OnMediaFailed(e);
        }

        private void VideoMediaEnded(object sender, RoutedEventArgs e)
        {
            OnMediaEnded(e);
        }

        private void VideoMediaOpened(object sender, RoutedEventArgs e)
        {
            // VideoOpenedHandler is raised only after the background has finished fading out, not
            // at the moment the media opens.
            FadeBackgroundImageOut((o, args) =>
            {
                OnMediaOpened(e);
            });
        }

        private void OnVideoFadedOut()
        {
            VideoFadedOutHandler?.Invoke(this, EventArgs.Empty);
        }

        private void OnImageFadedOut()
        {
            ImageFadedOutHandler?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler WindowMoved;

        /// <summary>
        /// The window is hidden before WindowMoved subscribers run, so they see it already hidden.
        /// </summary>
        private void OnWindowMoved()
        {
            Hide();
            WindowMoved?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Write-only. Every renderer is told whether the presentation monitor is shared.
        /// </summary>
        public bool SharingMonitor
        {
            set
            {
                foreach (var renderer in _renderers)
                {
                    renderer.MonitorChanged(value);
                }
            }
        }

        /// <summary>
        /// Hides all renderers so that only the one named by the following SwitchTo* call is
        /// visible.
        /// </summary>
        private void HideAllMediaPlayerCtrls()
        {
            foreach (var renderer in _renderers)
            {
                renderer.Hide();
            }
        }

        public void SwitchToImage()
        {
            HideAllMediaPlayerCtrls();
            _imageRenderer.Show();
        }

        public void SwitchToBrowser()
        {
            HideAllMediaPlayerCtrls();
            _webRenderer.Show();
        }

        public void SwitchToVideo()
        {
            HideAllMediaPlayerCtrls();
            _videoRenderer.Show();
        }

        /// <summary>
        /// Navigation starts only once the background has faded out. WebPageLoadedHandler fires
        /// later, when the renderer reports the page loaded.
        /// </summary>
        public void BrowserNavigate(string url)
        {
            FadeBackgroundImageOut((sender, args) =>
            {
                _webRenderer.Navigate(url);
            });
        }

        public Duration GetVideoDuration()
        {
            return _videoRenderer.GetVideoDuration();
        }

        public string VideoTitle { get; set; }

        public string VideoFile
        {
            get => _videoRenderer.VideoFile;
            set => _videoRenderer.VideoFile = value;
        }

        public void UnloadVideoFile()
        {
            _videoRenderer.UnloadVideoFile();
        }

        /// <summary>
        /// Both branches size and align the video the same way, play it and then invoke
        /// onCompleted. With fadeBackground, those steps wait for the background fade-out and the
        /// background is also hidden. Without it, they run at once and the background is left as it
        /// is.
        /// </summary>
        public void PlayVideo(EventHandler onCompleted, bool fadeBackground = false, bool adjustPosForSongVideo = false)
        {
            if (fadeBackground)
            {
                FadeBackgroundImageOut((sender, args) =>
                {
                    HideBackgroundImage();
                    if (adjustPosForSongVideo)
                    {
                        AdjustVideoPositionForSongVideo();
                    }
                    else
                    {
                        AdjustVideoPositionForMediaVideo();
                    }
                    _videoRenderer.PlayVideo();
                    onCompleted?.Invoke(this, EventArgs.Empty);
                });
            }
            else
            {
                if (adjustPosForSongVideo)
                {
                    AdjustVideoPositionForSongVideo();
                }
                else
                {
                    AdjustVideoPositionForMediaVideo();
                }
                _videoRenderer.PlayVideo();
                onCompleted?.Invoke(this, EventArgs.Empty);
            }
        }

        public void FadeAndStopVideo()
        {
            _videoRenderer.FadeAndStopVideo();
        }

        public void PauseVideo()
        {
            _videoRenderer.Pause();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            _videoRenderer.CloseVideo();

            // If JW Mode is on then bring the JWL window to the front
            if (ApplicationOptions.Instance.MediaGeneral.JWLMode)
            {
                JwLibHelper.BringToFront("JWLibrary");
            }
        }

        public double MillisecondsFromStartOfVideo()
        {
            return _videoRenderer.MillisecondsFromStartOfVideo();
        }

        public void SeekInVideo(double value)
        {
            _videoRenderer.SeekInVideo(value);
        }

        /// <summary>
        /// Only moves made after load, while the window is visible, count as a user move.
        /// </summary>
        private void Window_LocationChanged(object sender, EventArgs e)
        {
            if (_checkWindowLocation && IsVisible)
            {
                OnWindowMoved();
            }
        }

        /// <summary>
        /// The web renderer is hidden at once, without a fade, and the background then fades back
        /// in.
        /// </summary>
        public void BrowserClose()
        {
            _webRenderer.Hide();
            FadeBackgroundImageIn();
        }

        public void MediaFileClose(bool fade)
        {
            _imageRenderer.Close(fade);
        }

        /// <summary>
        /// The renderer is asked to show the image only after the background has faded out. The
        /// fadeIn flag and onCompleted go straight to the renderer.
        /// </summary>
        public void ShowImage(string file, ImageFileAdjustments a, bool fadeIn, EventHandler onCompleted)
        {
            FadeBackgroundImageOut((sender, args) =>
            {
                _imageRenderer.ShowImage(file, a, fadeIn, onCompleted);
            });
        }

        /// <summary>
        /// Unlike ShowImage, this does not touch the background image; the image renderer handles
        /// the whole transition.
        /// </summary>
        public void TransitionImage(string newImageFile, ImageFileAdjustments a, bool fadeOut, bool fadeIn, EventHandler onCompleted)
        {
            _imageRenderer.TransitionImage(newImageFile, a, fadeOut, fadeIn, onCompleted);
        }

        public void TransitionImageToBlack(bool fadeOut, bool fadeIn)
        {
            _imageRenderer.TransitionImageToBlack(fadeOut, fadeIn);
        }

        public void AdjustImage(ImageFileAdjustments a, bool animate)
        {
            _imageRenderer.AdjustImage(a, animate);
        }

        public void SaveImageAdjustments(MediaControlFile mcf, string monitorName)
        {
            _imageRenderer.SaveImageAdjustments(mcf, monitorName);
        }

        private void OnMediaOpened(RoutedEventArgs e)
        {
            VideoOpenedHandler?.Invoke(this, e);
        }

        private void OnMediaEnded(RoutedEventArgs e)
        {
            VideoEndedHandler?.Invoke(this, e);
        }

        private void OnMediaFailed(Exception e)
        {
            VideoFailedHandler?.Invoke(this, e);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Location checks start here, and the background layer joins the grid now that
            // MainGrid is laid out.
            _checkWindowLocation = true;

            _backgroundImageComponent.AddToGrid(this, MainGrid);
        }

        public bool IsSlideShowTransitionedToBlack => _imageRenderer.IsSlideShowTransitionedToBlack;

        public void HideBackgroundImage()
        {
            _backgroundImageComponent.Hide();
        }

        public void ShowBackgroundImage()
        {
            _backgroundImageComponent.Show();
        }

        public void DisableScrubbing()
        {
            _videoRenderer.DisableScrubbing();
        }

        protected virtual void OnWebPageLoadedHandler(HTMLDocument doc)
        {
            WebPageLoadedHandler?.Invoke(this, doc);
        }

        /// <summary>
        /// Fades the lyric block and title out, then hides the canvas, stops any scroll animation
        /// or 2017 display, clears the grid background and detaches the canvas. When
        /// reinstatingImage is false, onCompleted is passed to the background fade-in, so it runs
        /// after that fade. When it is true, the background is left alone and onCompleted runs
        /// right after the canvas is removed. If no lyrics canvas was ever built, the method
        /// returns without calling onCompleted.
        /// </summary>
        public void HideLyrics(bool reinstatingImage, bool scrollingLyrics, EventHandler onCompleted)
        {
            if (_lyricsCanvas == null)
            {
                return;
            }
            
            _eventNotifier?.NotifyHideLyrics();
            Animations.FadeOut(this, new FrameworkElement[] { _lyricsBlock, _lyricsTitleLabel }, (sender, args) =>
            {
                _lyricsCanvas.Visibility = Visibility.Hidden;
                if (scrollingLyrics)
                {
                    // Passing null to BeginAnimation removes the running Y animation, so the
                    // block's offset falls back to its unanimated value.
                    _lyricsBlock.RenderTransform?
                                .BeginAnimation(TranslateTransform.YProperty, null);
                }

                // Only set once a 2017 show has run, hence the null check.
                _2017LyricDisplay?.Stop();

                // Removes the lyric background colour that CreateLyricsCanvas put on the grid.
                MainGrid.Background = null;

                if (!reinstatingImage)
                {
                    FadeBackgroundImageIn(onCompleted);
                }

                // Removing the canvas leaves _lyricsCanvas set. The Create*Canvas methods then add
                // it back without building new elements (scrolling after folio lyrics builds them).
                MainGrid.Children.Remove(_lyricsCanvas);

                if (reinstatingImage)
                {
                    onCompleted?.Invoke(this, EventArgs.Empty);
                }
            });
        }

        /// <summary>
        /// Returns with a warning if the window is not loaded. Otherwise it waits
        /// FADE_IN_LYRICS_DELAY_MS on a pool thread, then returns to the UI thread with
        /// Dispatcher.Invoke because the work touches WPF elements. After the background fades out,
        /// LyricsShowHandler subscribers may set Cancel; if they do, the background fades back in
        /// and nothing is shown.
        /// </summary>
        public void Show2017Lyrics(SongLyricFile lyric)
        {
            if (!IsLoaded)
            {
                _log.Warn("Presentation window not loaded - cannot display lyrics");
                return;
            }

            Task.Delay(FADE_IN_LYRICS_DELAY_MS).ContinueWith(task1 =>
            {
                Dispatcher.Invoke(() =>
                {
                    FadeBackgroundImageOut((sender, args) =>
                    {
                        var eventArgs = new ShowLyricsEventArgs();
                        OnLyricsShowHandler(eventArgs);
                        if (!eventArgs.Cancel)
                        {
                            Show2017LyricsInternal(lyric);
                        }
                        else
                        {
                            _log.Info("Lyrics have been cancelled");
                            FadeBackgroundImageIn();
                        }
                    });
                });
            });
        }

        /// <summary>
        /// Same load check, delay, dispatch and cancel flow as Show2017Lyrics, but the lyrics go
        /// down the scrolling path through ShowLyricsInternal.
        /// </summary>
        public void ShowLyrics(IEnumerable<string> lyrics, DateTime startUtc, int songLengthMs, int delaySecs, int fudgeSecs, LyricControlDataSong lyricControlData)
        {
            if (!IsLoaded)
            {
                _log.Warn("Presentation window not loaded - cannot display lyrics");
                return;
            }

            Task.Delay(FADE_IN_LYRICS_DELAY_MS).ContinueWith(task1 =>
            {
                Dispatcher.Invoke(() =>
                {
                    FadeBackgroundImageOut((sender, args) =>
                    {
                        var eventArgs = new ShowLyricsEventArgs();
                        OnLyricsShowHandler(eventArgs);
                        if (!eventArgs.Cancel)
                        {
                            ShowLyricsInternal(lyrics, startUtc, songLengthMs, delaySecs, fudgeSecs, lyricControlData);
                        }
                        else
                        {
                            _log.Info("Lyrics have been cancelled");
                            FadeBackgroundImageIn();
                        }
                    });
                });
            });
        }

        /// <summary>
        /// Does nothing before load or when no countdown canvas exists yet.
        /// </summary>
        public void HideCountdown()
        {
            if (!IsLoaded || _countdownCanvas == null)
            {
                return;
            }

            CloseCountdown();
        }

        /// <summary>
        /// Marks the countdown as used before the close animation, so ShowCountdown ignores calls
        /// from this point on. After the close, the canvas leaves the grid but stays referenced.
        /// The background is faded in only when the countdown was not an overlay, matching
        /// ShowCountdown, which faded it out only in that case. CountdownFinished is raised last.
        /// </summary>
        private void CloseCountdown()
        {
            _haveUsedCountdown = true;
            _countdownCanvas.Close((o, args) =>
            {
                MainGrid.Children.Remove(_countdownCanvas);
                if (!ApplicationOptions.Instance.CountdownTimer.CountdownOverlay)
                {
                    FadeBackgroundImageIn();
                }

                OnCountdownFinished();
            });
        }

        /// <summary>
        /// With overlay off, the background fades out first and the countdown starts when that fade
        /// ends. With overlay on, it starts at once over whatever is showing. The overlay flag and
        /// position are read from the options once here and passed down.
        /// </summary>
        public void ShowCountdown(int mins, int secsElapsed, bool showDial, CountdownTheme theme, CountdownSize sz)
        {
            if (!IsLoaded || _haveUsedCountdown)
            {
                return;
            }

            var overlay = ApplicationOptions.Instance.CountdownTimer.CountdownOverlay;
            if (!overlay)
            {
                FadeBackgroundImageOut((sender, args) =>
                {
                    ShowCountdownInternal(mins, secsElapsed, showDial, theme, sz, overlay, ApplicationOptions.Instance.CountdownTimer.CountdownPos);
                });
            }
            else
            {
                ShowCountdownInternal(mins, secsElapsed, showDial, theme, sz, overlay, ApplicationOptions.Instance.CountdownTimer.CountdownPos);
            }
        }

        /// <summary>
        /// The canvas is built once, with the first call's minutes, dial, theme, size, overlay and
        /// position. Later calls reuse it and only restart it at secsElapsed. The Contains check
        /// keeps repeat calls from adding it to the grid twice, which would throw because the
        /// element already has a parent.
        /// </summary>
        private void ShowCountdownInternal(int mins, int secsElapsed, bool showDial, CountdownTheme theme, CountdownSize sz, bool overlay, CountdownPosition pos)
        {
            if (_countdownCanvas == null)
            {
                _countdownCanvas = new CountdownCanvas(mins, showDial, theme, sz, overlay, pos);
                _countdownCanvas.TimeUpEvent += CountdownCanvasTimeUpEvent;
            }

            if (!MainGrid.Children.Contains(_countdownCanvas))
            {
                MainGrid.Children.Add(_countdownCanvas);
            }

            _countdownCanvas.Start(secsElapsed);
            OnCountdownStarted();
        }

        private void CountdownCanvasTimeUpEvent(object sender, EventArgs e)
        {
            // A time-up closes the countdown the same way HideCountdown does, so CountdownFinished
            // is raised in both cases.
            CloseCountdown();
        }

        private void CreateLyricsCanvas()
        {
            // The canvas is built only on first use, or anew when the folio canvas (no title
            // label nor masks) came first. Calling RegisterName twice with the same name throws,
            // so the folio block's name is freed first.
            if (_lyricsTitleLabel == null)
            {
                _log.Debug("Creating new lyrics canvas");
                if (_lyricsBlock != null)
                {
                    UnregisterName(_lyricsBlock.Name);
                }
                _lyricsCanvas = new Canvas();

                _lyricsBlock = new TextBlock
                {
                    Name = "TBLyrics",
                    TextWrapping = TextWrapping.NoWrap,
                    TextTrimming = TextTrimming.WordEllipsis
                };

                // The title visibility and the top mask's gradient follow ShowTitle as it stands
                // when the canvas is built. Later shows reread it only for margins and the mask
                // height.
                bool showTitle = ApplicationOptions.Instance.ScrollingLyrics.ShowTitle;

                // Registering the name lets us access the control via a storyboard
                RegisterName(_lyricsBlock.Name, _lyricsBlock);

                _lyricsBlock.Foreground = new SolidColorBrush(ApplicationOptions.Instance.ScrollingLyrics.LyricsFontColor);
                _lyricsBlock.FontFamily = ApplicationOptions.Instance.ScrollingLyrics.LyricsFontFamily;
                _lyricsBlock.FontSize = ApplicationOptions.Instance.ScrollingLyrics.LyricsFontSize;
                // Keeps line height at 1.67 times the font, matching the factor used by the
                // measuring and scrolling code.
                _lyricsBlock.LineHeight = ApplicationOptions.Instance.ScrollingLyrics.LyricsFontSize * LYRICS_LINE_HEIGHT_FACTOR;

                // The top mask is added after the block; the canvas draws later children on top,
                // so lines fade under the mask as they scroll up.
                _lyricsMaskTop = CreateLyricMask("RectLyrics1", true, showTitle);

                _lyricsCanvas.Children.Add(_lyricsBlock);
                _lyricsCanvas.Children.Add(_lyricsMaskTop);

                Canvas.SetLeft(_lyricsMaskTop, 0);
                Canvas.SetTop(_lyricsMaskTop, 0);

                _lyricsTitleLabel = new TextBlock();
                _lyricsTitleLabel.Name = "LblLyricsTitle";
                _lyricsTitleLabel.TextWrapping = TextWrapping.NoWrap;
                _lyricsTitleLabel.TextTrimming = TextTrimming.WordEllipsis;
                _lyricsTitleLabel.Foreground = new SolidColorBrush(ApplicationOptions.Instance.ScrollingLyrics.LyricsFontColor);
                _lyricsTitleLabel.FontFamily = ApplicationOptions.Instance.ScrollingLyrics.LyricsFontFamily;

                RegisterName(_lyricsTitleLabel.Name, _lyricsTitleLabel);
                // The title label is added after the top mask, so the title draws above it.
                _lyricsCanvas.Children.Add(_lyricsTitleLabel);

                Canvas.SetLeft(_lyricsTitleLabel, 0);
                Canvas.SetTop(_lyricsTitleLabel, 0);

                if (!showTitle)
                {
                    _lyricsTitleLabel.Visibility = Visibility.Hidden;
                }

                // Bottom mask
                var rect = CreateLyricMask("RectLyrics2", false, false);
                _lyricsCanvas.Children.Add(rect);

                Canvas.SetLeft(rect, 0);
                // Anchors the bottom mask to the grid's bottom edge: on a 1080 grid it starts at
                // 1080 - 135 = 945. The height is the grid height at build time.
                Canvas.SetTop(rect, MainGrid.ActualHeight - rect.Height);
            }

            if (!MainGrid.Children.Contains(_lyricsCanvas))
            {
                _log.Debug("Adding lyrics canvas to main grid");
                MainGrid.Children.Add(_lyricsCanvas);
            }

            // Set on every call, whether the canvas was just built or is being reused.
            MainGrid.Background = new SolidColorBrush(ApplicationOptions.Instance.ScrollingLyrics.LyricsBackColor);
        }

        /// <summary>
        /// Builds only a canvas and a text block when no canvas exists. If the scrolling canvas
        /// exists, it is reused as it is, title label and masks included. Unlike
        /// CreateLyricsCanvas, it sets no line height and no grid background.
        /// </summary>
        private void CreateLyrics2017Canvas()
        {
            if (_lyricsCanvas == null)
            {
                _log.Debug("Creating new lyrics canvas");
                _lyricsCanvas = new Canvas();

                _lyricsBlock = new TextBlock
                {
                    Name = "TBLyrics",
                    TextWrapping = TextWrapping.NoWrap,
                    TextTrimming = TextTrimming.WordEllipsis
                };

                // Registering the name lets us access the control via a storyboard
                RegisterName(_lyricsBlock.Name, _lyricsBlock);

                _lyricsBlock.Foreground = new SolidColorBrush(ApplicationOptions.Instance.ScrollingLyrics.LyricsFontColor);
                _lyricsBlock.FontFamily = ApplicationOptions.Instance.ScrollingLyrics.LyricsFontFamily;
                _lyricsBlock.FontSize = ApplicationOptions.Instance.ScrollingLyrics.LyricsFontSize;

                _lyricsCanvas.Children.Add(_lyricsBlock);
            }

            if (!MainGrid.Children.Contains(_lyricsCanvas))
            {
                _log.Debug("Adding lyrics canvas to main grid");
                MainGrid.Children.Add(_lyricsCanvas);
            }
        }

        /// <summary>
        /// Each call builds a new LyricDisplay over the shared canvas and block, sized from the
        /// window's Width and Height and the folio options. It then starts the display with Execute
        /// and passes in the stopwatch last stored by NotifyOfSongStart, which may be null.
        /// </summary>
        private void Show2017LyricsInternal(SongLyricFile lyric)
        {
            _log.Debug("ShowLyricsInternal");

            CreateLyrics2017Canvas();

            _lyricsCanvas.Visibility = Visibility.Visible;

            _log.Debug("Creating 2017 animation");

            var lrcHeightPc = ApplicationOptions.Instance.FolioLyrics.LyricsHeightPercentValue;
            var lrcWidthPc = ApplicationOptions.Instance.FolioLyrics.LyricsWidthPercentValue;

            var fontFamily = ApplicationOptions.Instance.FolioLyrics.LyricsFontFamily;
            var alignHorz = ApplicationOptions.Instance.FolioLyrics.LyricsHorzAlignValue;
            var alignVert = ApplicationOptions.Instance.FolioLyrics.LyricsVertAlignValue;
            var theme = ApplicationOptions.Instance.FolioLyrics.LyricsThemeValue;
            _2017LyricDisplay = new LyricDisplay(lyric,
                                                 _lyricsCanvas,
                                                 _lyricsBlock,
                                                 MediaCulture.CurrentMediaCulture,
                                                 theme,
                                                 lrcWidthPc,
                                                 lrcHeightPc,
                                                 new Size(Width, Height),
                                                 fontFamily,
                                                 alignHorz,
                                                 alignVert,
                                                 Properties.Resources.SONG);
            _2017LyricDisplay.Execute();
            _2017LyricDisplay.SetSongStarted(_currentSongStopwatch);

            // The external notifier hears of the show only after the display has started.
            _eventNotifier?.NotifyShowLyrics();
        }

        /// <summary>
        /// Order matters here. The canvas must exist before the block's font is set. Control-file
        /// settings fix the starting font size that SetLyrics measures from. The scroll animation
        /// is created only once the fade-in has finished, so its BeginTime counts from that moment.
        /// </summary>
        private void ShowLyricsInternal(IEnumerable<string> lyrics, DateTime startUtc, int songLengthMs, int delaySecs, int fudgeSecs, LyricControlDataSong lyricControlData)
        {
            _log.Debug("ShowLyricsInternal");

            CreateLyricsCanvas();

            lyrics = ApplyLyricControlFileSettings(lyricControlData, lyrics);

            var numLines = SetLyrics(lyrics, lyricControlData);
            _log.Debug($"Lyric line count = {numLines}");

            _lyricsCanvas.Visibility = Visibility.Visible;

            Animations.FadeIn(this, new FrameworkElement[] { _lyricsBlock, _lyricsTitleLabel }, (sender, args) =>
            {
                _log.Debug("Creating scrolling animation");
                CreateLyricScrollingAnimation(numLines, songLengthMs, delaySecs, fudgeSecs, lyricControlData);
                _eventNotifier?.NotifyShowLyrics();
            });
        }

        /// <summary>
        /// A control-file font size is used only when it is between 18 and 300 inclusive; for
        /// example, 400 falls back to the options' font size. Either way the line height is reset
        /// to 1.67 times the chosen size. Lines are converted by the control data only when it is
        /// present; otherwise they pass through unchanged.
        /// </summary>
        private IEnumerable<string> ApplyLyricControlFileSettings(LyricControlDataSong d, IEnumerable<string> lyrics)
        {
            _log.Debug("Applying control file settings to lyrics");
            if (d != null && d.FontSize >= 18.0 && d.FontSize <= 300)
            {
                _lyricsBlock.FontSize = d.FontSize;
                _lyricsBlock.LineHeight = d.FontSize * LYRICS_LINE_HEIGHT_FACTOR;
            }
            else
            {
                _lyricsBlock.FontSize = ApplicationOptions.Instance.ScrollingLyrics.LyricsFontSize;
                _lyricsBlock.LineHeight = ApplicationOptions.Instance.ScrollingLyrics.LyricsFontSize * LYRICS_LINE_HEIGHT_FACTOR;
            }
            _log.Debug($"Font size = {_lyricsBlock.FontSize}, Line height = {_lyricsBlock.LineHeight}");

            if (d != null)
            {
                return d.ConvertLines(lyrics);
            }

            return lyrics;
        }

        /// <summary>
        /// Moves the block up by numLines times LineHeight over the lyric part of the song.
        /// numLines counts the title line as well, so 41 lines at a LineHeight of 80 give a scroll
        /// of 3280 pixels.
        /// </summary>
        private void CreateLyricScrollingAnimation(int numLines, double songLengthMs, int introSecs, int fudgeSecs, LyricControlDataSong lyricControlData)
        {
            var startY = 0.0;
            var yMove = numLines * _lyricsBlock.LineHeight;

            // Calculate timings
            // Add in scrolling delay and fudge factors
            if (lyricControlData != null)
            {
                // The control file's ScrollingDelay adds to the fudge seconds: a fudge of 1 plus a
                // delay of 2 makes 3, which moves the start 3000 ms later.
                fudgeSecs += lyricControlData.ScrollingDelay;
            }

            // Remove the time from start to the lyric intro from the song length
            var lyricsMs = songLengthMs - introSecs * 1000;
            // Worked example: a 200000 ms song with a 10 s intro gives lyricsMs = 190000, so start =
            // 10000 + 7600 - 2000 + fudge*1000, which is 15600 ms with no fudge. The 2000 ms taken
            // off is the delay already spent before the lyrics were shown. A negative start is
            // clamped to 0.
            var start = introSecs * 1000 + lyricsMs / 25.0 - FADE_IN_LYRICS_DELAY_MS + fudgeSecs * 1000.0;
            if (start < 0) start = 0;

            // The scroll lasts lyricsMs, so in the worked example it runs from 15600 ms to 205600
            // ms after the animation begins.
            var dur = new Duration(TimeSpan.FromMilliseconds(lyricsMs));

            // Create this animation onto the RenderTransform property of the tbBlock TextBlock
            var tt = new TranslateTransform();
            // A fresh transform replaces any earlier one, so a previous song's scroll position
            // does not carry over.
            _lyricsBlock.RenderTransform = tt;

            var storyY = new DoubleAnimation(startY, -yMove, dur);
            storyY.BeginTime = TimeSpan.FromMilliseconds(start);
            tt.BeginAnimation(TranslateTransform.YProperty, storyY);
        }

        /// <summary>
        /// The mask spans the full grid width, and its height comes from the divisor constants. The
        /// name is registered so storyboards can find it; CreateLyricsCanvas builds the canvas only
        /// once, so each name is registered only once. SetLyricsInternal later resets the top
        /// mask's height.
        /// </summary>
        private Rectangle CreateLyricMask(string ctrlName, bool top, bool displayTitle)
        {
            var rect = new Rectangle { Name = ctrlName, Width = MainGrid.ActualWidth };
            if (top)
            {
                rect.Height = displayTitle ? MainGrid.ActualHeight / FRACTION_OF_MONITOR_HEIGHT_LYRICS_TOP_MARGIN : MainGrid.ActualHeight / FRACTION_OF_MONITOR_HEIGHT_LYRICS_TOP_MARGIN_NO_TITLE;
            }
            else
            {
                rect.Height = MainGrid.ActualHeight / FRACTION_OF_MONITOR_HEIGHT_LYRICS_BOTTOM_MARGIN;
            }

            // Registering the name lets us access the control via a storyboard
            RegisterName(rect.Name, rect);

            var brush = CreateLyricMaskBrush(top, displayTitle);
            rect.Fill = brush;
            return rect;
        }

        private LinearGradientBrush CreateLyricMaskBrush(bool top, bool displayTitle)
        {
            // Color is a struct, so clearing the alpha changes only this local copy, not the
            // option value.
            var clrTransparent = ApplicationOptions.Instance.ScrollingLyrics.LyricsBackColor;
            clrTransparent.A = 0;
            var gr = new GradientStopCollection();
            // The gradient runs top to bottom. The top mask is solid at its top edge, solid down
            // to 70% when a title is shown, then clear at its lower edge. The bottom mask is clear
            // at its top and solid at its bottom, so lines fade in and out at both edges.
            if (top)
            {
                gr.Add(new GradientStop(ApplicationOptions.Instance.ScrollingLyrics.LyricsBackColor, 0.0));
                if (displayTitle)
                {
                    gr.Add(new GradientStop(ApplicationOptions.Instance.ScrollingLyrics.LyricsBackColor, 0.7));
                }

                gr.Add(new GradientStop(clrTransparent, 1.0));
            }
            else
            {
                gr.Add(new GradientStop(clrTransparent, 0.0));
                gr.Add(new GradientStop(ApplicationOptions.Instance.ScrollingLyrics.LyricsBackColor, 1.0));
            }

            var brush = new LinearGradientBrush(gr)
            {
                StartPoint = new Point(0, 0),
                EndPoint = new Point(0, 1.0)
            };

            return brush;
        }

        /// <summary>
        /// Treats the first element as the title and the rest as lyric lines. It measures at the
        /// current font, shrinks the font until the grid fits at least seven lines, splits
        /// over-wide lines when allowed, then shrinks by 0.5 until the widest line fits. Finally it
        /// elides the title, fills the block and positions both texts. It returns the count of
        /// lines including the title.
        /// </summary>
        private int SetLyrics(IEnumerable<string> lyrics, LyricControlDataSong lyricControlData)
        {
            var lyricList = lyrics.ToArray();

            // Setting Text clears the block's inlines, so the previous song's lines are gone
            // before new ones are appended.
            _lyricsBlock.Text = string.Empty;

            double titleWidth;

            // GetLyricsWidth also writes the font size into the block, so this call sets the size
            // the following steps start from.
            double lyricWidth = GetLyricsWidth(lyricList, _lyricsBlock.FontSize, out titleWidth);

            AdjustFontSizeForVerticalHeight(7);

            // The width budget is a percentage of the grid: 1920 pixels at 80% gives 1536.
            var availableWidth = MainGrid.ActualWidth * ApplicationOptions.Instance.ScrollingLyrics.LyricsWidthPercentValue / 100.0;

            // Check to see if auto splitting is enabled
            if (lyricWidth > availableWidth &&
                ((ApplicationOptions.Instance.ScrollingLyrics.LyricsAllowSplit &&
                  (lyricControlData == null || lyricControlData.AutoSplitting == Splitting.Default)) ||
                 (lyricControlData != null && lyricControlData.AutoSplitting == Splitting.Enabled)))
            {
                lyricList = SplitLyricLines(lyricList, availableWidth);
                lyricWidth = GetLyricsWidth(lyricList, _lyricsBlock.FontSize, out titleWidth);
            }

            // If font is still too wide, reduce the font 0.5 at a time until we have a line narrower than the available width
            while (lyricWidth > availableWidth)
            {
                lyricWidth = GetLyricsWidth(lyricList, _lyricsBlock.FontSize - 0.5, out titleWidth);
            }

            // If the song title is wider than the width available for the lyrics, strip off words until it is
            if (titleWidth > availableWidth)
            {
                titleWidth = EllideTitle(lyricList, availableWidth);
            }

            var displayTitle = ApplicationOptions.Instance.ScrollingLyrics.ShowTitle;
            var numLyricLines = SetLyricsInternal(lyricList, displayTitle);
            double x;
            // One twentieth of the grid height (54 on 1080) serves as the side margin and as the
            // title's top offset.
            var sm = MainGrid.ActualHeight / 20;

            var widthOfLargest = Math.Max(lyricWidth, titleWidth);
            // Alignment 0 is left, 2 is right and anything else is centred, using the wider of the
            // title and the lyrics so both share one left edge. On a 1920 grid with a 1200-pixel
            // widest text, x is 54, 666 or 360.
            switch (ApplicationOptions.Instance.ScrollingLyrics.LyricsAlignValue)
            {
                case 0:
                    x = sm;
                    break;
                case 2:
                    x = MainGrid.ActualWidth - widthOfLargest - sm;
                    break;
                default: // middle
                    x = (MainGrid.ActualWidth - widthOfLargest) / 2;
                    break;
            }

            // The block starts below the top mask's nominal height, 180 or about 19.6 on a 1080
            // grid, while the title sits at sm.
            var y = MainGrid.ActualHeight / (displayTitle ? FRACTION_OF_MONITOR_HEIGHT_LYRICS_TOP_MARGIN : FRACTION_OF_MONITOR_HEIGHT_LYRICS_TOP_MARGIN_NO_TITLE);
            _lyricsBlock.Margin = new Thickness(x, y, 0, 0);
            _lyricsTitleLabel.Margin = new Thickness(x, sm, 0, 0);

            return numLyricLines;
        }

        /// <summary>
        /// Shrinks the font in 0.5 steps until the grid height holds at least minNumLines rows of a
        /// measured "X". For example, a 1080 grid with an "X" 170 pixels tall fits only 6, so the
        /// font drops until the height is 154 pixels or less.
        /// </summary>
        private void AdjustFontSizeForVerticalHeight(int minNumLines)
        {
            var monitorHeight = MainGrid.ActualHeight;
            var size = MeasureLyricString("X");
            var numLines = (int)(monitorHeight / (size.Height));
            while (numLines < minNumLines)
            {
                _lyricsBlock.FontSize -= 0.5;
                size = MeasureLyricString("X");
                numLines = (int)(monitorHeight / (size.Height));
            }
        }

        /// <summary>
        /// Repeatedly cuts the title at its last space, em dash or hyphen and appends "...",
        /// measuring each try in the bold title style. "A B-C" becomes "A B..." and then "A...". If
        /// no separator is left, the title stays too wide. The result is written back into
        /// lyrics[0], which is the array SetLyrics goes on to display, and its measured width is
        /// returned.
        /// </summary>
        private double EllideTitle(string[] lyrics, double availableWidth)
        {
            var titleWidth = 0.0;
            if (lyrics.Any())
            {
                var title = lyrics[0];
                if (!String.IsNullOrEmpty(title))
                {
                    titleWidth = MeasureLyricTitleString(title).Width;
                    var t = title;
                    while (titleWidth > availableWidth)
                    {
                        var s = t.Trim().LastIndexOf(' ');
                        var f = t.Trim().LastIndexOf('—');
                        var d = t.Trim().LastIndexOf('-');
                        var ind = Math.Max(Math.Max(s, f), d);
                        if (ind <= -1)
                        {
                            break;
                        }

                        t = t.Trim().Substring(0, ind).Trim() + "...";
                        titleWidth = MeasureLyricTitleString(t).Width;
                    }

                    if (t != null)
                    {
                        lyrics[0] = t;
                    }
                }
            }

            return titleWidth;
        }

        /// <summary>
        /// The first line, the title, passes through unchanged. Each other line wider than
        /// availableWidth is split once by LyricControlDataSong.SplitLine, keeping its
        /// leading-space count and indent flag. A null result keeps the line whole. Halves are not
        /// re-split, so the font shrink loop in SetLyrics still handles any half that is too wide.
        /// </summary>
        private string[] SplitLyricLines(IEnumerable<string> lyrics, double availableWidth)
        {
            var splitList = new List<string>();
            var bFirstLine = true;
            foreach (var line in lyrics)
            {
                if (bFirstLine)
                {
                    splitList.Add(line);
                }
                else
                {
                    if (MeasureLyricString(line).Width > availableWidth)
                    {
                        var isIndented = line.StartsWith(" ");
                        var numStartSpaces = GetNumSpacesAtStart(line);
                        var tup = LyricControlDataSong.SplitLine(line, numStartSpaces, isIndented);
                        if (tup != null)
                        {
                            splitList.Add(tup.Item1);
                            splitList.Add(tup.Item2);
                        }
                        else
                        {
                            splitList.Add(line);
                        }
                    }
                    else
                    {
                        splitList.Add(line);
                    }
                }

                bFirstLine = false;
            }
            return splitList.ToArray();
        }

        /// <summary>
        /// Counts leading spaces: "   abc" gives 3, an all-space line gives its full length, and an
        /// empty line gives 0.
        /// </summary>
        private int GetNumSpacesAtStart(string line)
        {
            for (var n = 0; n < line.Length; n++)
            {
                if (!line[n].Equals(' '))
                {
                    return n;
                }
            }
            return line.Length;
        }

        /// <summary>
        /// Also keeps LineHeight in step with the current font size, so a measurement never leaves
        /// a stale line height behind.
        /// </summary>
        private Size MeasureLyricString(string s)
        {
            _lyricsBlock.LineHeight = _lyricsBlock.FontSize * LYRICS_LINE_HEIGHT_FACTOR;
            return SoundBox.Lyrics2017.Display.Utils.MeasureLyricsString(s, _lyricsBlock.FontFamily, _lyricsBlock.FontStyle, _lyricsBlock.FontWeight, _lyricsBlock.FontSize, MediaCulture.CurrentMediaCulture);
        }

        /// <summary>
        /// Measures in bold at 1.2 times the lyric font, the same style SetLyricsInternal gives the
        /// title label.
        /// </summary>
        private Size MeasureLyricTitleString(string s)
        {
            _lyricsBlock.LineHeight = _lyricsBlock.FontSize * LYRICS_LINE_HEIGHT_FACTOR;
            var titleSize = _lyricsBlock.FontSize * LYRIC_TITLE_FONT_FACTOR;
            return SoundBox.Lyrics2017.Display.Utils.MeasureLyricsString(s, _lyricsBlock.FontFamily, _lyricsBlock.FontStyle, FontWeights.Bold, titleSize, MediaCulture.CurrentMediaCulture);
        }

        /// <summary>
        /// Writes mainFontSize into the block first; this is how SetLyrics's shrink loop actually
        /// lowers the font. The first line's width comes back through titleWidth, and the return
        /// value is the widest of the remaining lines, or 0 when there are none.
        /// </summary>
        private double GetLyricsWidth(IEnumerable<string> lyrics, double mainFontSize, out double titleWidth)
        {
            _lyricsBlock.FontSize = mainFontSize;
            _lyricsBlock.LineHeight = _lyricsBlock.FontSize * LYRICS_LINE_HEIGHT_FACTOR;

            var bFirstLine = true;
            var ret = 0.0;
            titleWidth = 0.0;
            foreach (var s in lyrics)
            {
                var size = bFirstLine ? MeasureLyricTitleString(s) : MeasureLyricString(s);

                if (bFirstLine)
                {
                    titleWidth = size.Width;
                    bFirstLine = false;
                }
                else
                {
                    if (size.Width > ret)
                    {
                        ret = size.Width;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// The first line goes to the title label and every other line is appended to the block,
        /// each followed by a line break. The count includes the title line, which is the count the
        /// scroll distance uses.
        /// </summary>
        private int SetLyricsInternal(IEnumerable<string> lyrics, bool showTitle)
        {
            var lineCount = 0;

            var bFirstLine = true;

            var titleSize = _lyricsBlock.FontSize * LYRIC_TITLE_FONT_FACTOR;

            foreach (var s in lyrics)
            {
                lineCount++;
                if (bFirstLine)
                {
                    _lyricsTitleLabel.Text = s;
                    _lyricsTitleLabel.FontSize = titleSize;
                    _lyricsTitleLabel.FontWeight = FontWeights.Bold;
                    var size = MeasureLyricTitleString(s);
                    var sm = MainGrid.ActualHeight / 20;
                    if (showTitle)
                    {
                        // With a title shown, the top mask covers one and a half title heights
                        // plus sm: a 60-pixel title on a 1080 grid gives 90 + 54 = 144. Without a
                        // title it covers half a title height plus sm, giving 30 + 54 = 84.
                        _lyricsMaskTop.Height = 6 * size.Height / 4 + sm;
                    }
                    else
                    {
                        _lyricsMaskTop.Height = size.Height / 2 + sm;
                    }
                }
                else
                {
                    _lyricsBlock.Inlines.Add(s);
                    _lyricsBlock.Inlines.Add("\n");
                }
                bFirstLine = false;
            }

            return lineCount;
        }

        protected virtual void OnLyricsShowHandler(ShowLyricsEventArgs e)
        {
            LyricsShowHandler?.Invoke(this, e);
        }

        protected virtual void OnCountdownFinished()
        {
            CountdownFinished?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnCountdownStarted()
        {
            CountdownStarted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The stopwatch is read only when a 2017 display is built, so it must be stored before
        /// Show2017Lyrics reaches its delayed internal step for that song to use it.
        /// </summary>
        public void NotifyOfSongStart(SongStopWatch stopWatch)
        {
            _currentSongStopwatch = stopWatch;
        }

        /// <summary>
        /// Media videos take the full grid width and are aligned top or centre by option.
        /// Horizontal alignment is left as last set, which may be a value from a song video.
        /// </summary>
        public void AdjustVideoPositionForMediaVideo()
        {
            _videoRenderer.VerticalAlignment = ApplicationOptions.Instance.Videos.AlignVideoTop ? VerticalAlignment.Top : VerticalAlignment.Center;
            _videoRenderer.Width = MainGrid.ActualWidth;
        }

        /// <summary>
        /// Song videos take a percentage of the grid width: 1920 at 60% gives 1152. For each axis,
        /// alignment 0 is left or top, 2 is right or bottom, and anything else centres.
        /// </summary>
        public void AdjustVideoPositionForSongVideo()
        {
            var width = MainGrid.ActualWidth * ApplicationOptions.Instance.VideoLyrics.VideoLyricsSizePercentValue / 100.0;
            _videoRenderer.Width = width;

            switch (ApplicationOptions.Instance.VideoLyrics.VideoLyricsHorzAlignValue)
            {
                case 0:
                    _videoRenderer.HorizontalAlignment = HorizontalAlignment.Left;
                    break;
                case 2:
                    _videoRenderer.HorizontalAlignment = HorizontalAlignment.Right;
                    break;
                default: // middle
                    _videoRenderer.HorizontalAlignment = HorizontalAlignment.Center;
                    break;
            }

            switch (ApplicationOptions.Instance.VideoLyrics.VideoLyricsVertAlignValue)
            {
                case 0:
                    _videoRenderer.VerticalAlignment = VerticalAlignment.Top;
                    break;
                case 2:
                    _videoRenderer.VerticalAlignment = VerticalAlignment.Bottom;
                    break;
                default: // middle
                    _videoRenderer.VerticalAlignment = VerticalAlignment.Center;
                    break;
            }
        }
    }
}
