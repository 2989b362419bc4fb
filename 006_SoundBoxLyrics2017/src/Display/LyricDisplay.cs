/*
 * Runs a timed lyrics display on a WPF canvas. A timer polls the elapsed song time and, using a
 * queue of lyric blocks, decides each tick whether to show the title page, fade out, show the next
 * block or drop a finished one. The constructor builds five text runs and keeps the middle one as
 * a near-invisible spacer. SetSongStarted must supply the stopwatch and build the queue before
 * anything is shown; until then the timer retries every 500 ms. UI changes go through the canvas
 * dispatcher because System.Timers.Timer raises Elapsed on a pool thread.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Effects;
using SoundBox.Core;

namespace SoundBox.Lyrics2017.Display
{
    public class LyricDisplay
    {
        #region Vars
        private readonly SongLyricFile _lyric;
        private SongStopWatch _songStartStopwatch;
        private readonly System.Timers.Timer _timer;

        private readonly Canvas _lyricsCanvas;
        private readonly TextBlock _lyricsBlock;

        /// <summary>
        /// Volatile because these are written on the UI or calling thread and read on the timer
        /// thread.
        /// </summary>
        private volatile bool _displayingTitle;
        private volatile Queue<LyricBlock> _lyricQueue;
        /// <summary>
        /// Compared by reference in ShowBlock, so a block is laid out only on the first tick that
        /// shows it.
        /// </summary>
        private LyricBlock _currentBlock;

        private readonly int _percentageScreenWidthToUse;
        private readonly int _percentageScreenHeightToUse;
        private readonly CultureInfo _mediaCulture;

        private readonly Size _screenSize;
        private const double WORDS_FRACTION = 0.8;
        private const int NUM_LINES_ON_DISPLAY = 5;

        readonly SolidColorBrush StandardTextColor = new SolidColorBrush(Color.FromArgb(255, 220, 225, 233));

        readonly SolidColorBrush AltTextColor = new SolidColorBrush(Color.FromArgb(255, 217, 210, 182));

        /// <summary>
        /// While _fading is true, TimerElapsed makes no display decisions; _fadedOut tells
        /// ShowBlock to fade the text back in.
        /// </summary>
        private bool _fading;
        private bool _fadedOut;

        /// <summary>
        /// Holds four visible runs: constructor iterations 0, 1, 3 and 4 land at indexes 0, 1, 2
        /// and 3, so _runs[3] is the fifth line of the block.
        /// </summary>
        private readonly List<Run> _runs; 
        private readonly Run _dummyRun;
        private Rect _surfaceRect; 
        private readonly int _horzAlign;
        private readonly int _vertAlign;

        /// <summary>
        /// Height of "M" at the block's font, used to raise each lyric block by half a line.
        /// </summary>
        private double _charHeight;
        private volatile bool _shouldStop;
        /// <summary>
        /// Set once, so the title page appears only before the first block, even though later gaps
        /// also satisfy the title-time test.
        /// </summary>
        private bool _showedTitle;

        private readonly string _songStr;
        private readonly int _colorTheme;
        #endregion

        #region Ctor
        public LyricDisplay(SongLyricFile lyric, 
            Canvas lyricsCanvas, TextBlock lyricsBlock, 
            CultureInfo mediaCulture, int colorTheme,
            int percentageScreenWidthToUse,
            int percentageScreenHeightToUse, Size screenSize,
            FontFamily fontFamily,
            int horzAlign, int vertAlign,
            string songStr)
        {
            _lyric = lyric;
            _lyricsCanvas = lyricsCanvas;
            _lyricsBlock = lyricsBlock;
            _mediaCulture = mediaCulture;
            _percentageScreenWidthToUse = percentageScreenWidthToUse;
            _percentageScreenHeightToUse = percentageScreenHeightToUse;
            _screenSize = screenSize;
            _horzAlign = horzAlign;
            _vertAlign = vertAlign;
            _songStr = songStr;
            _colorTheme = colorTheme;

            // With MaxHeight each line is as tall as its largest content, so the spacer run's font
            // size sets the gap between the two halves.
            _lyricsBlock.LineStackingStrategy = LineStackingStrategy.MaxHeight;


            _lyricsBlock.FontFamily = fontFamily;

            // Only the Plasma theme gets a blurred drop shadow as a glow.
            if (_colorTheme == (int)LyricColorThemeCode.Plasma)
            {
                var textGlow = new DropShadowEffect()
                {
                    BlurRadius = 20,
                    Opacity = 0.7
                };
                _lyricsBlock.Effect = textGlow;
            }

            _runs = new List<Run>();
            // Each run is followed by a LineBreak; iteration 2 becomes the 0.1-size spacer and is
            // kept out of _runs.
            for (var c = 0; c < NUM_LINES_ON_DISPLAY; ++c)
            {
                var run = new Run();
                if (c == 2)
                {
                    _dummyRun = run;
                    _dummyRun.FontSize = 0.1;
                }
                else
                {
                    _runs.Add(run);
                }

                _lyricsBlock.Inlines.Add(run);
                _lyricsBlock.Inlines.Add(new LineBreak());
            }

            // AutoReset is off, so each tick restarts the timer itself and callbacks cannot
            // overlap; the interval switches between 500 and 100 ms.
            _timer = new System.Timers.Timer
            {
                AutoReset = false, 
                Enabled = false,
                Interval = 500
            };
            _timer.Elapsed += TimerElapsed;
        }

        #endregion

        #region Utils
        /// <summary>
        /// Requires SetSongStarted to have supplied the stopwatch; the value is truncated to whole
        /// milliseconds.
        /// </summary>
        private int MsElapsed
        {
            get
            {
                return (int)_songStartStopwatch.ElapsedMs; 
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The title lead time is 1000 ms while the title is up and 650 ms otherwise. For a first
        /// block starting at 5000 ms, the title appears before 4350 ms, because _displayingTitle is
        /// still false. After that, showTitleMs becomes 4000, and once that time passes the title
        /// fades out and _displayingTitle is cleared.
        /// </summary>
        private void TimerElapsed(object sender, ElapsedEventArgs e)
        {
            var queue = _lyricQueue;
            if (queue != null && 
                _songStartStopwatch != null && 
                !_shouldStop)
            {
                var ms = MsElapsed;
                if (queue.Count > 0)
                {
                    if (_fading == false)
                    {
                        var block = queue.Peek();
                        var preTime = (_displayingTitle) ? 1000 : 650;
                        var showTitleMs = block.StartMs - preTime;
                        if (ms < showTitleMs)
                        {
                            ShowTitlePage();
                        }
                        else if (_displayingTitle)
                        {
                            FadeOut((o, args) =>
                            {
                                _displayingTitle = false;
                            });
                        }
                        else
                        {
                            // For a block ending at 20000 ms, displayMs is 19350. A current block
                            // flagged FadeOut starts fading after 18000 ms (19350 - 1350).
                            // Otherwise the block is shown until 19350 and then dequeued.
                            var displayMs = block.EndMs - preTime;
                            if (_currentBlock != null &&
                                _currentBlock.FadeOut == true &&
                                ((ms > displayMs - 600 - 750)))
                            {
                                queue.Dequeue();
                                FadeOut();
                            }
                            else if (ms < displayMs)
                            {
                                ShowBlock(block);
                            }
                            else
                            {
                                queue.Dequeue();
                            }
                        }
                    }
                    // The timer is restarted only while blocks remain, so polling ends for good
                    // once the queue is empty or Stop has been called.
                    _timer.Interval = 100;
                    _timer.Start();
                }
            }
            else if (!_shouldStop)
            {
                _timer.Interval = 500;
                _timer.Start();   // try again in a bit
            }
        }

        /// <summary>
        /// Setting _fading first stops further ticks from acting until the animation's completion
        /// callback clears it; onCompleted runs after that, and the title fade uses it to clear
        /// _displayingTitle.
        /// </summary>
        private void FadeOut(EventHandler onCompleted = null)
        {
            _fading = true;

            _lyricsCanvas.Dispatcher.Invoke(() =>
            {
                LyricAnimations.FadeOut(_lyricsCanvas, _lyricsBlock, (sender,
                    args) => { _fadedOut = true; _fading = false; onCompleted?.Invoke(sender, args); });
            });
            
        }

        /// <summary>
        /// Called from inside ShowBlock's dispatcher delegate, so it is already on the UI thread.
        /// </summary>
        private void FadeIn()
        {
            _fading = true;
            LyricAnimations.FadeIn(_lyricsCanvas, _lyricsBlock,
                (sender, args) => { _fadedOut = false; _fading = false; });
        }

        /// <summary>
        /// Restores the colour and size of runs 0 and 3 that the title page changed. The spacer is
        /// set to half the font size when the block needs a gap, otherwise 0.1. The block is then
        /// centred in the surface rectangle and raised by half a character height. Runs beyond the
        /// block's line count are blanked.
        /// </summary>
        private void ShowBlock(LyricBlock block)
        {
            if (_currentBlock != block)
            {
                _currentBlock = block;
                _lyricsCanvas.Dispatcher.Invoke(() =>
                {
                    _runs[0].Foreground = StandardTextColor;
                    _runs[3].Foreground = StandardTextColor;
                    _runs[3].FontSize = _runs[0].FontSize;
                    _dummyRun.FontSize = (_currentBlock.SpacingNeeded) ? _lyricsBlock.FontSize / 2 : 0.1;

                    _lyricsBlock.TextAlignment = TextAlignment.Left;

                    var size = Utils.MeasureLyricsString(block.ToString(), _lyricsBlock.FontFamily, _lyricsBlock.FontStyle,
                    _lyricsBlock.FontWeight, _lyricsBlock.FontSize, _mediaCulture);

                    var xOffset = (_surfaceRect.Width - size.Width) / 2;
                    var yOffset = (_surfaceRect.Height - size.Height) / 2 - _charHeight / 2;

                    _lyricsBlock.Margin = new Thickness(xOffset, yOffset, 0, 0);

                    var count = _currentBlock.Lines.Count();
                    for (var lineIndex = 0; lineIndex < _runs.Count; ++lineIndex)
                    {
                        _runs[lineIndex].Text = count > lineIndex ? _currentBlock.GetLine(lineIndex) : string.Empty;
                    }

                    if (_fadedOut)
                    {
                        FadeIn();
                    }
                });
            }
        }

        /// <summary>
        /// Run 0 holds the formatted song number, runs 1 and 2 the title, and run 3 the theme at
        /// 60% size. The title is split when it exceeds the width budget. For example, a 1920-pixel
        /// screen at 90% gives 72%, which is 1382.4 pixels. If SplitLine returns null, the title
        /// stays on one line.
        /// </summary>
        private void ShowTitlePage()
        {
            if (!_displayingTitle && !_showedTitle)
            {
                _displayingTitle = true;
                _showedTitle = true;

                _lyricsCanvas.Dispatcher.Invoke(() =>
                {
                    
                    _lyricsBlock.TextAlignment = TextAlignment.Center;
                    
                    _runs[0].Text = string.Format(_songStr, _lyric.Number);
                    _runs[0].Foreground = AltTextColor;

                    var availableWidth = _percentageScreenWidthToUse*WORDS_FRACTION;

                    var size = Utils.MeasureLyricsString(_lyric.Title, _lyricsBlock.FontFamily, _lyricsBlock.FontStyle,
                        _lyricsBlock.FontWeight, _lyricsBlock.FontSize, _mediaCulture);

                    if (size.Width > _screenSize.Width*availableWidth/100.0)
                    {
                        // Split the title
                        var halves = SongLyricFile.SplitLine(_lyric.Title);
                        if (halves != null)
                        {
                            _runs[1].Text = halves.Item1;
                            _runs[2].Text = halves.Item2;
                        }
                        else
                        {
                            _runs[1].Text = _lyric.Title;
                        }
                    }
                    else
                    {
                        _runs[1].Text = _lyric.Title;
                    }

                    _runs[3].Text = _lyric.Theme;
                    _runs[3].Foreground = AltTextColor;
                    _runs[3].FontSize = _runs[0].FontSize*0.6;

                    // The four run texts are joined with line breaks and measured so that the
                    // whole title page can be centred.
                    var sb = new StringBuilder();
                    foreach (var run in _runs)
                    {
                        sb.AppendLine(run.Text);
                    }

                    size = Utils.MeasureLyricsString(sb.ToString(), _lyricsBlock.FontFamily, _lyricsBlock.FontStyle,
                        _lyricsBlock.FontWeight, _lyricsBlock.FontSize, _mediaCulture);

                    var xOffset = (_surfaceRect.Width - size.Width)/2;
                    var yOffset = (_surfaceRect.Height - size.Height)/2;

                    _lyricsBlock.Margin = new Thickness(xOffset, yOffset, 0, 0);

                    _lyricsBlock.Visibility = Visibility.Visible;

                    LyricAnimations.FadeIn(_lyricsCanvas, _lyricsBlock, null);
                });
            }
        }

        /// <summary>
        /// Sets up the display for a song. GetLyricQueue receives 80% of each screen percentage,
        /// and its out value is discarded. The surface rectangle is then placed by the alignment
        /// codes, and any unrecognised code leaves that offset at 0. For example, a 1920-pixel
        /// width at 75% gives a 1440-pixel surface: Center puts xOffset at 240, and the right
        /// margin becomes 1920 - 1440 - 240 = 240.
        /// </summary>
        public void SetSongStarted(SongStopWatch stopwatch)
        {
            _songStartStopwatch = stopwatch;

            _charHeight = Utils.MeasureLyricsString("M", _lyricsBlock.FontFamily, _lyricsBlock.FontStyle,
                        _lyricsBlock.FontWeight, _lyricsBlock.FontSize, _mediaCulture).Height;

            
            // Applying WORDS_FRACTION leaves a margin around the lyrics inside the surface.
            var wordsPercentageScreenWidthToUse = _percentageScreenWidthToUse * WORDS_FRACTION;
            var wordsPercentageScreenHeightToUse = _percentageScreenHeightToUse * WORDS_FRACTION;
            _lyricQueue = _lyric.GetLyricQueue(_screenSize, _lyricsBlock, _mediaCulture, 
                wordsPercentageScreenWidthToUse,
                wordsPercentageScreenHeightToUse,
                out _);
            double xOffset = 0, yOffset = 0;
            var surfaceWidth = _screenSize.Width*_percentageScreenWidthToUse/100.0;
            var surfaceHeight = _screenSize.Height*_percentageScreenHeightToUse/100.0;
            switch (_horzAlign)
            {
                case (int) LyricHorzAlignCode.Center:
                    xOffset = (_screenSize.Width - surfaceWidth)/2;
                    break;
                case (int) LyricHorzAlignCode.Right:
                    xOffset = _screenSize.Width - surfaceWidth;
                    break;
                case (int) LyricHorzAlignCode.Left:
                    break;
            }
            switch (_vertAlign)
            {
                case (int) LyricVertAlignCode.Top:
                    yOffset = 0;
                    break;
                case (int) LyricVertAlignCode.Middle:
                    yOffset = (_screenSize.Height - surfaceHeight)/2;
                    break;
                case (int) LyricVertAlignCode.Bottom:
                    yOffset = _screenSize.Height - surfaceHeight;
                    break;
            }

            _surfaceRect = new Rect(xOffset, yOffset, surfaceWidth, surfaceHeight);
            _lyricsCanvas.Margin = new Thickness(xOffset, yOffset,
                _screenSize.Width - surfaceWidth - xOffset,
                _screenSize.Height - surfaceHeight - yOffset); 

            ShowBackground();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The first tick fires after the constructor's 500 ms interval.
        /// </summary>
        public void Execute()
        {
            _timer.Start();
        }

        /// <summary>
        /// _shouldStop keeps a tick already in progress from restarting the timer. Clearing the
        /// inlines removes the runs from the text block, so later ShowBlock calls no longer change
        /// what is displayed.
        /// </summary>
        public void Stop()
        {
            _timer.Stop();
            _shouldStop = true;

            ClearupRuns();
        }

        private void ClearupRuns()
        {
            _lyricsBlock.Inlines.Clear();
        }

        #endregion

        /// <summary>
        /// The Dark theme gets a plain black canvas; every other theme gets the gradient with
        /// StandardTextColor text.
        /// </summary>
        private void ShowBackground()
        {
            if (_colorTheme == (int)LyricColorThemeCode.Dark)
            {
                _lyricsBlock.Foreground = StandardTextColor;
                _lyricsCanvas.Background = new SolidColorBrush(Colors.Black);
            }
            else
            {
                // The nebula background; precise choice of color according to the Artwork Specs
                LinearGradientBrush myLinearGradientBrush = new LinearGradientBrush();
                myLinearGradientBrush.StartPoint = new Point(0.12, 0.17);
                myLinearGradientBrush.EndPoint = new Point(0.96, 0.96);
                myLinearGradientBrush.SpreadMethod = GradientSpreadMethod.Pad;
                myLinearGradientBrush.ColorInterpolationMode = ColorInterpolationMode.SRgbLinearInterpolation;
                myLinearGradientBrush.GradientStops.Add(new GradientStop(Color.FromArgb(255, 13, 13, 20), 0));
                myLinearGradientBrush.GradientStops.Add(new GradientStop(Color.FromArgb(255, 13, 13, 20), 1));
                myLinearGradientBrush.GradientStops.Add(new GradientStop(Color.FromArgb(255, 63, 63, 95), 0.6));
                myLinearGradientBrush.GradientStops.Add(new GradientStop(Color.FromArgb(255, 2, 2, 12), 0.14));
                myLinearGradientBrush.GradientStops.Add(new GradientStop(Color.FromArgb(255, 104, 104, 165), 0.84));

                _lyricsBlock.Foreground = StandardTextColor;
                _lyricsCanvas.Background = myLinearGradientBrush;
            }
        }
    }
}
