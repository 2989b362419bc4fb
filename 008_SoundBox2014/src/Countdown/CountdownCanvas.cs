/*
 * Draws a WPF countdown of one to five minutes as m:ss text, optionally beside a dial made of a
 * gradient ring, a pie slice that sweeps as time passes, and a small ball that circles once a
 * minute. The constructor builds the shapes while the canvas is hidden, and the Loaded handler
 * sizes and places them from the canvas's actual size before fading them in. Start records a
 * backdated UTC start time and arms a 20 ms dispatcher timer. Each tick redraws from the wall
 * clock and re-arms until time runs out, then raises TimeUpEvent. Close stops the timer and fades
 * everything out before hiding.
 */
using log4net;
using SoundBox2014.AppOptions;
using SoundBox2014.Properties;
using System;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace SoundBox2014.Countdown
{
    internal class CountdownCanvas : Canvas
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private double _canvasWidth;
        private double _canvasHeight;
        /// <summary>
        /// Dial radii and diameter in whole pixels, derived in the Loaded handler from the canvas
        /// height; they stay 0 until then.
        /// </summary>
        private int _outerCircleDiameter;
        private int _outerCircleRadius;
        private int _innerCircleRadius;
        private Point _centrePoint;
        /// <summary>
        /// Runs at Render priority on the UI thread. Each tick stops it and restarts it only while
        /// time remains, so the loop ends by itself at expiry.
        /// </summary>
        private readonly System.Windows.Threading.DispatcherTimer _timer;
        private Path _donut;
        /// <summary>
        /// UTC instant the countdown notionally began; default(DateTime) means Start has not been
        /// called yet.
        /// </summary>
        private DateTime _start;
        private Path _pie;
        private Ellipse _secondsBall;
        private TextBlock _time;
        private readonly bool _showDial;
        private readonly CountdownTheme _theme;
        private readonly int _minsToCountdown;
        private readonly CountdownSize _size;
        /// <summary>
        /// Ensures the shape names are registered only once, even if Loaded fires again.
        /// </summary>
        private bool _registeredNames;
        private CountdownPosition _pos;
        /// <summary>
        /// Raised once per run, on the UI thread, when the remaining time drops below zero.
        /// </summary>
        public event EventHandler TimeUpEvent;

        /// <summary>
        /// Clamps the duration to 1–5 minutes, so 0 becomes 1 and 9 becomes 5. Shapes are created
        /// here but left unsized, because the canvas has no actual width or height until layout;
        /// the Loaded handler finishes the job.
        /// </summary>
        public CountdownCanvas(int mins, bool showDial, CountdownTheme theme, CountdownSize sz, bool overlay, CountdownPosition pos)
        {
            Visibility = System.Windows.Visibility.Hidden;

            if (mins < 1)
                mins = 1;
            if (mins > 5)
                mins = 5;

            _minsToCountdown = mins;
            _showDial = showDial;
            _theme = theme;
            _pos = pos;
            CreateShapes(overlay);

            Loaded += CountdownCanvas_Loaded;

            _timer = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Render)
            {
                Interval = TimeSpan.FromMilliseconds(20)
            };
            _size = sz;
            _timer.Tick += TimerFire;
        }

        /// <summary>
        /// Elapsed time is recomputed from the UTC start on every tick rather than counted from
        /// ticks, so late ticks cause no drift. Example: 2 minutes gives tSecs 120, and 30.5 s
        /// elapsed leaves 89.5 s, so endAngle = 360 − 3 × 89.5 = 91.5 degrees.
        /// </summary>
        private void TimerFire(object sender, EventArgs e)
        {
            _timer.Stop();

            // Ticks arriving before Start has set _start draw nothing and only re-arm the timer
            // (the final else).
            if (_start != default(DateTime))
            {
                var tSecs = _minsToCountdown * 60;
                var secs = (DateTime.UtcNow - _start).TotalSeconds;
                var secsLeft = tSecs - secs;

                if (secsLeft >= 0)
                {
                    var endAngle = 360.0 - (360.0 / tSecs) * secsLeft;

                    // Once the dispatcher is shutting down, nothing is drawn and the timer is not
                    // re-armed, so the loop ends with the application.
                    if (!Dispatcher.HasShutdownStarted)
                    {
                        if (_showDial)
                        {
                            _pie.Data = PieSlice.Get(endAngle, _centrePoint, _innerCircleRadius, _outerCircleRadius);
                            // Uses whole seconds modulo 60, so the ball steps once per second and
                            // laps once a minute. For example, 75.8 s elapsed gives 15, a quarter
                            // turn to the right of centre.
                            var pos = SecondsBall.GetPos(_centrePoint, ((int)secs % 60), _secondsBall.Width / 2, _innerCircleRadius);
                            Canvas.SetLeft(_secondsBall, pos.X);
                            Canvas.SetTop(_secondsBall, pos.Y);
                        }
                        _time.Text = GetTimeText();
                        _timer.Start();
                    }
                }
                else
                {
                    // At expiry the dial is reset to angle 0 with the ball at the top. The text is
                    // forced to 0:00 in both modes.
                    if (_showDial)
                    {
                        _pie.Data = PieSlice.Get(0, _centrePoint, _innerCircleRadius, _outerCircleRadius);
                        var pos = SecondsBall.GetPos(_centrePoint, 0, _secondsBall.Width / 2, _innerCircleRadius);
                        Canvas.SetLeft(_secondsBall, pos.X);
                        Canvas.SetTop(_secondsBall, pos.Y);
                    }
                    _time.Text = GetTimeText(0);
                    // The timer is not restarted on this path, so the event fires once and ticking
                    // stops.
                    OnTimeUpEvent();
                }
            }
            else
                _timer.Start();
        }

        protected virtual void OnTimeUpEvent()
        {
            _log.Debug("Time up!");
            TimeUpEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Parses an HTML-style #rrggbb string into a WPF Color; the cast relies on the string
        /// parsing.
        /// </summary>
        private Color ToColor(string htmlColor)
        {
            return (Color)ColorConverter.ConvertFromString(htmlColor);
        }

        private void CreateShapes(bool overlay)
        {
            _log.Debug("Creating coundown geometry");

            var black = new Color { R = 0, G = 0, B = 0, A = 0xFF };

            // Full-screen use gets an opaque black background. In overlay mode none is set, so
            // whatever lies beneath shows through.
            if (!overlay)
            {
                Background = new SolidColorBrush(black);
            }

            // The dial shapes exist only when the dial is shown. Otherwise _donut, _pie and
            // _secondsBall stay null, which is why every later use of them is guarded by
            // _showDial.
            if (_showDial)
            {
                Color stopColor1, stopColor2, sweepColor, pieOutline, sweepBall;

                // Any theme other than Soft or Bright gets the default palette.
                switch (_theme)
                {
                    case CountdownTheme.Soft:
                        stopColor1 = ToColor("#f9dec9");
                        stopColor2 = ToColor("#99b2dd");
                        sweepColor = ToColor("#e9afa3");
                        pieOutline = ToColor("#3a405a");
                        sweepBall = ToColor("#fff4ed");
                        break;
                    case CountdownTheme.Bright:
                        stopColor1 = ToColor("#fff1d0");
                        stopColor2 = ToColor("#f0c808");
                        sweepColor = ToColor("#dd1c1a");
                        pieOutline = ToColor("#086788");
                        sweepBall = Colors.White;
                        break;
                    default:
                        stopColor1 = ToColor("#ecce8e");
                        stopColor2 = ToColor("#247ba0");
                        sweepColor = ToColor("#ecce8e");
                        pieOutline = ToColor("#270722");
                        sweepBall = Colors.White;
                        break;
                }

                // The ring fades from the ball colour, held up to 70% of the brush radius, into
                // the first stop colour at its edge.
                var gradientStops = new GradientStopCollection(2) {
                        new GradientStop(sweepBall, 0.7),
                        new GradientStop(stopColor1, 1)
                };

                // Each shape gets a Name so RegisterNames can add it to the canvas's name scope.
                _donut = new Path { Fill = new RadialGradientBrush(gradientStops), Name = "Donut" };

                _pie = new Path
                {
                    Stroke = new SolidColorBrush(pieOutline),
                    StrokeThickness = 1,
                    Fill = new SolidColorBrush(stopColor2),
                    Name = "Pie"
                };

                _secondsBall = new Ellipse
                {
                    Fill = new SolidColorBrush(sweepColor),
                    Name = "SecondsBall"
                };

                _log.Debug("Adding geometry to the canvas");
                // Insertion order sets stacking: ring at the back, pie over it, ball above, and
                // the text, added last, on top.
                Children.Add(_donut);
                Children.Add(_pie);
                Children.Add(_secondsBall);
            }

            // The text colour matches each theme's sweep-ball colour.
            Color textColor;
            switch (_theme)
            {
                case CountdownTheme.Soft:
                    textColor = ToColor("#e9afa3");
                    break;
                case CountdownTheme.Bright:
                    textColor = ToColor("#dd1c1a");
                    break;
                default:
                    textColor = ToColor("#ecce8e");
                    break;
            }
            _time = new TextBlock { Foreground = new SolidColorBrush(textColor), Name = "TimeTxt" };
            Children.Add(_time);
        }

        /// <summary>
        /// Marshals onto the UI thread with Dispatcher.Invoke, so it can be called from any thread.
        /// The timer is stopped first so no tick redraws or raises TimeUpEvent during the fade.
        /// Once the fade finishes, the canvas is hidden and onCompleted, if given, is invoked.
        /// </summary>
        public void Close(EventHandler onCompleted)
        {
            Dispatcher.Invoke(new Action(() =>
            {
                _log.Debug("Stopping timer");
                _timer.Stop();

                if (_showDial)
                {
                    Animations.FadeOut(this, new FrameworkElement[] { _donut, _secondsBall, _pie, _time }, 
                        delegate (object sender, EventArgs args)
                    {
                        Visibility = System.Windows.Visibility.Hidden;
                        onCompleted?.Invoke(this, EventArgs.Empty);
                    });
                }
                else
                {
                    Animations.FadeOut(this, _time,
                        delegate (object sender, EventArgs args)
                        {
                            Visibility = System.Windows.Visibility.Hidden;
                            onCompleted?.Invoke(this, EventArgs.Empty);
                        });
                }
            }));
        }

        /// <summary>
        /// Runs after layout, when ActualWidth and ActualHeight are known. Names are registered
        /// first. The text starts at font size 12, bold, and grows in 0.5 steps until it reaches a
        /// size-dependent target height. It is then placed, and finally the canvas is made visible
        /// and faded in.
        /// </summary>
        private void CountdownCanvas_Loaded(object sender, RoutedEventArgs e)
        {
            _log.Debug("Canvas loaded");
            RegisterNames();

            _canvasWidth = ActualWidth;
            _canvasHeight = ActualHeight;
            _time.FontSize = 12;
            _time.FontWeight = FontWeights.Bold;

            if (_showDial)
            {
                double pieSizeRatio; double innerSizeRatio;
                switch (_size)
                {
                    case CountdownSize.Small:
                        pieSizeRatio = 0.10;
                        innerSizeRatio = 0.061;
                        break;
                    case CountdownSize.Large:
                        pieSizeRatio = 0.18;
                        innerSizeRatio = 0.110;
                        break;
                    default:
                        pieSizeRatio = 0.14;
                        innerSizeRatio = 0.086;
                        break;
                }

                // Example, height 1080, Medium: outer radius (int)151.2 = 151, diameter 302, inner
                // radius (int)92.88 = 92.
                _outerCircleRadius = (int)(_canvasHeight * pieSizeRatio);
                _outerCircleDiameter = _outerCircleRadius * 2;
                _innerCircleRadius = (int)(_canvasHeight * innerSizeRatio);
                // The dial and its text are laid out as one group 3.25 outer diameters wide (981.5
                // in the example), which CalcCentrePoint uses to fit the group inside the margins.
                var totalWidthNeeded = 3.25 * _outerCircleDiameter;
                _centrePoint = CalcCentrePoint(totalWidthNeeded);

                _donut.Data = PieSlice.Get(0.1, _centrePoint, _innerCircleRadius, _outerCircleRadius);
                // The ball diameter is a sixth of the inner radius, about 15.3 in the example.
                _secondsBall.Width = (_innerCircleRadius / 6.0);
                _secondsBall.Height = (_innerCircleRadius / 6.0);

                _time.Text = GetTimeText();
                var ts = GetTextSize(true);
                // Grows the text until its ink height reaches three quarters of the dial diameter;
                // integer division makes the target 906 / 4 = 226 in the example.
                while( ts.Height < (3 * _outerCircleDiameter / 4) )
                {
                    _time.FontSize += 0.5;
                    ts = GetTextSize(true);
                }
                ts = GetTextSize(true);
                
                // Right-aligns the text to the group's right edge (the dial's left edge plus the
                // group width). Its top is set one text height above the dial centre, so its
                // bottom sits on the centre line.
                Canvas.SetLeft(_time, _centrePoint.X - _outerCircleRadius + totalWidthNeeded - ts.Width);
                Canvas.SetTop(_time, _centrePoint.Y - ts.Height);
            }
            else
            {
                // Without a dial, the text alone targets 16%, 22% or 33% of the canvas height.
                double pctSize;
                switch (_size)
                {
                    case CountdownSize.Small:
                        pctSize = 0.16;
                        break;
                    case CountdownSize.Large:
                        pctSize = 0.33;
                        break;
                    default:
                        pctSize = 0.22;
                        break;
                }

                var sz = GetTextSize(true);
                while (sz.Height < (_canvasHeight * pctSize))
                {
                    _time.FontSize += 0.5;
                    sz = GetTextSize(true);
                }
                sz = GetTextSize(true);

                // The line box (Height) is taller than the ink (Extent). Shifting up by half the
                // difference puts the visible digits, not the line box, at the computed spot.
                var heightShift = GetTextSize(false).Height - sz.Height;
                var pt = CalcTextPoint(sz, heightShift / 2);
                Canvas.SetLeft(_time, pt.X);
                Canvas.SetTop(_time, pt.Y);
            }
            Visibility = System.Windows.Visibility.Visible;

            if (_showDial)
                Animations.FadeIn(this, new FrameworkElement[] { _donut, _secondsBall, _pie, _time });
            else
                Animations.FadeIn(this, _time);
        }

        /// <summary>
        /// Margins are a thirtieth of each canvas dimension, e.g. 64 × 36 on a 1920 × 1080 canvas,
        /// where BottomRight puts the text at x = 1920 − 64 − width. Any position not listed
        /// centres the text.
        /// </summary>
        private Point CalcTextPoint(Size sz, double heightShift)
        {
            var shiftW = _canvasWidth / 30;
            var shiftH = _canvasHeight / 30;
            switch (_pos)
            {
                case CountdownPosition.TopLeft:
                    return new Point(shiftW, shiftH - heightShift);
                case CountdownPosition.Top:
                    return new Point((_canvasWidth - sz.Width) / 2.00, shiftH - heightShift);
                case CountdownPosition.TopRight:
                    return new Point(_canvasWidth - shiftW - sz.Width, shiftH - heightShift);
                case CountdownPosition.Left:
                    return new Point(shiftW, ((_canvasHeight - sz.Height) / 2.00) - heightShift);
                case CountdownPosition.Right:
                    return new Point(_canvasWidth - shiftW - sz.Width, ((_canvasHeight - sz.Height) / 2.00) - heightShift);
                case CountdownPosition.BottomLeft:
                    return new Point(shiftW, _canvasHeight - shiftH - sz.Height - heightShift);
                case CountdownPosition.Bottom:
                    return new Point((_canvasWidth - sz.Width) / 2.00, _canvasHeight - shiftH - sz.Height - heightShift);
                case CountdownPosition.BottomRight:
                    return new Point(_canvasWidth - shiftW - sz.Width, _canvasHeight - shiftH - sz.Height - heightShift);
                default:
                    return new Point((_canvasWidth - sz.Width) / 2.00, ((_canvasHeight - sz.Height) / 2.00) - heightShift);
            }
        }

        /// <summary>
        /// Returns the dial centre so that the whole group, totalWidthNeeded wide, fits within the
        /// margins. Left positions put the dial's left edge on the margin; right positions put the
        /// group's right edge there. E.g. 1920 × 1080, Medium, TopRight: x = 1920 − 64 − 981.5 +
        /// 151 = 1025.5, y = 36 + 151 = 187.
        /// </summary>
        private Point CalcCentrePoint(double totalWidthNeeded)
        {
            var shiftW = _canvasWidth / 30;
            var shiftH = _canvasHeight / 30;
            switch (_pos)
            {
                case CountdownPosition.TopLeft:
                    return new Point(shiftW + _outerCircleRadius, shiftH + _outerCircleRadius);
                case CountdownPosition.Top:
                    return new Point((_canvasWidth - totalWidthNeeded) / 2.00 + _outerCircleRadius, shiftH + _outerCircleRadius);
                case CountdownPosition.TopRight:
                    return new Point(_canvasWidth - shiftW - totalWidthNeeded + _outerCircleRadius, shiftH + _outerCircleRadius);
                case CountdownPosition.Left:
                    return new Point(shiftW + _outerCircleRadius, _canvasHeight / 2.00);
                case CountdownPosition.Right:
                    return new Point(_canvasWidth - shiftW - totalWidthNeeded + _outerCircleRadius, _canvasHeight / 2.00);
                case CountdownPosition.BottomLeft:
                    return new Point(shiftW + _outerCircleRadius, _canvasHeight - shiftH - _outerCircleRadius);
                case CountdownPosition.Bottom:
                    return new Point((_canvasWidth - totalWidthNeeded) / 2.00 + _outerCircleRadius, _canvasHeight - shiftH - _outerCircleRadius);
                case CountdownPosition.BottomRight:
                    return new Point(_canvasWidth - shiftW - totalWidthNeeded + _outerCircleRadius, _canvasHeight - shiftH - _outerCircleRadius);
                default:
                    return new Point((_canvasWidth - totalWidthNeeded) / 2.00 + _outerCircleRadius, _canvasHeight / 2.00);
            }
        }

        private void RegisterNames()
        {
            if (!_registeredNames)
            {
                _registeredNames = true;
                if (_showDial)
                {
                    RegisterName(_donut.Name, _donut);
                    RegisterName(_pie.Name, _pie);
                    RegisterName(_secondsBall.Name, _secondsBall);
                }
                RegisterName(_time.Name, _time);
            }
        }

        /// <summary>
        /// An explicit value wins, and before Start the full duration shows. While running, one
        /// second is added so the display rounds up: 89.5 s left gives 90.5, shown as 1:30, and 0.4
        /// s gives 0:01. So 0:00 appears only when the expiry path passes 0.
        /// </summary>
        private string GetTimeText(int? secsLeft = null)
        {
            double totalSecs;
            if (secsLeft.HasValue)
                totalSecs = secsLeft.Value;
            else
            {
                if (_start == default(DateTime))
                    totalSecs = _minsToCountdown * 60;
                else
                {
                    var tSecs = _minsToCountdown * 60;
                    var secs = (DateTime.UtcNow - _start).TotalSeconds;
                    totalSecs = (tSecs - secs) + 1;
                }
            }
            var mins = (int)totalSecs / 60;
            var secs2 = (int)(totalSecs % 60);
            return string.Format("{0}:{1:D2}", mins, secs2);
        }

        /// <summary>
        /// Measures the current time text at the text block's current font. Extent is the ink
        /// height and Height the full line height, while the width is the same either way.
        /// </summary>
        private Size GetTextSize(bool useExtent)
        {
            var f = new FormattedText(GetTimeText(), CultureInfo.CurrentUICulture, FlowDirection.LeftToRight,
                new Typeface(_time.FontFamily, _time.FontStyle, _time.FontWeight, FontStretches.Normal),
                _time.FontSize, Brushes.Black);

            return new Size(f.Width, useExtent ? f.Extent: f.Height);
        }

        /// <summary>
        /// Backdates the start by secsElapsed so a countdown can resume part-way. On a 5-minute
        /// countdown, Start(30) shows 4:30; an elapsed value past the full duration makes the first
        /// tick take the expiry path.
        /// </summary>
        public void Start(int secsElapsed)
        {
            _log.DebugFormat("Starting countdown, elapsed secs = {0}", secsElapsed);
            _start = DateTime.UtcNow.AddSeconds(-secsElapsed);
            _log.DebugFormat("Start UTC = {0}", _start);
            _timer.Start();
        }
    }
}
