/*
 * Mirrors one talk timer in the home page header: its title, a colour-coded countdown, and Start
 * or Stop buttons. It subscribes to TalkTimers events and switches the displayed timer when a
 * timer starts or is reset. It moves to the next timer when the current one ends, is disabled or
 * is hidden, and fades the header out when none remains. A one-shot timer picks an initial weekend
 * or mid-week timer a second after construction. Because that and other events can arrive off the
 * UI thread, handlers that touch controls marshal through the parent's Dispatcher.
 */
using System;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SoundBox2014
{
    class HomePageTimer
    {
        private readonly Button _homeTimerStart;
        private readonly Button _homeTimerStop;
        private readonly Border _timerBorder;
        private readonly TextBlock _timerTalkLbl;
        private readonly Label _timerTimeLbl;

        /// <summary>
        /// The timer being shown; it stays null until the first one is chosen, and Start and Stop
        /// do nothing while it is null.
        /// </summary>
        private TalkTimer _homeTalkTimer;

        private readonly TalkTimers _talkTimers;
        private readonly FrameworkElement _parent;

        private readonly Brush _yellowBrush;
        private readonly Brush _redBrush;
        private readonly Brush _greenBrush;
        private readonly Brush _whiteBrush;

        public HomePageTimer(FrameworkElement parent, TalkTimers talkTimers, Border timerBorder, TextBlock timerTalkLbl, Label timerTimeLbl,
            Button homeTimerStart, Button homeTimerStop)
        {
            _parent = parent;
            _talkTimers = talkTimers;
            _timerBorder = timerBorder;
            _timerTalkLbl = timerTalkLbl;
            _timerTimeLbl = timerTimeLbl;
            _homeTimerStart = homeTimerStart;
            _homeTimerStop = homeTimerStop;

            // Hidden rather than Collapsed, so the header keeps its layout space before any timer
            // is shown.
            _timerBorder.Visibility = Visibility.Hidden; // Default

            _yellowBrush = new SolidColorBrush(Colors.Yellow);
            _redBrush = new SolidColorBrush(Colors.Red);
            _greenBrush = new SolidColorBrush(Colors.LimeGreen); 
            _whiteBrush = new SolidColorBrush(Colors.White);

            // Attach event handlers to TalkTimers

            _talkTimers.TimerStartEvent += TalkTimersStart;
            _talkTimers.TimerResetEvent += TalkTimersReset;
            _talkTimers.TimerPlusMinusEvent += TalkTimersPlusMinusEvent;
            _talkTimers.TimerOptionsChangeEvent += TalkTimersOptionsChangeEvent;

            // Fire a timer in one second in order to find something to display
            // There is bound to something in the talk timer's list. So we shouldn't
            // need to protect against nothing being found

            var t = new System.Timers.Timer(1000) { AutoReset = false };
            t.Elapsed += TimerElapsed;
            t.Start();
        }

        private void TimerElapsed(object sender, ElapsedEventArgs e)
        {
            DisplayFirstTimer();
        }

        private void DisplayFirstTimer()
        {
            _parent.Dispatcher.Invoke(() =>
            {
                // If a start or reset event has already chosen a timer within the first second,
                // that choice is kept.
                if (_homeTalkTimer == null)
                {
                    _homeTalkTimer = IsWeekend() ? _talkTimers.GetFirstTimerWeekend() : _talkTimers.GetFirstTimerMidWeek();
                    HomePageTimerInitTalk();
                }
            });
        }

        /// <summary>
        /// Uses local time, so Saturday and Sunday select the weekend list.
        /// </summary>
        private static bool IsWeekend()
        {
            DateTime now = DateTime.Now;
            return now.DayOfWeek == DayOfWeek.Saturday || now.DayOfWeek == DayOfWeek.Sunday;
        }

        /// <summary>
        /// Touches WPF controls without Dispatcher.Invoke, so it relies on being raised on the UI
        /// thread.
        /// </summary>
        private void TalkTimersOptionsChangeEvent(object sender, EventArgs e)
        {
            if (_homeTalkTimer != null)
            {
                if (!_homeTalkTimer.Enabled || _homeTalkTimer.Visibility == Visibility.Hidden)
                {
                    // User is editing this timer's options so we'll move to the next available timer

                    SelectNextTimer(_homeTalkTimer);
                }
                else
                {
                    HomePageTimerInitTalk();
                }
            }
        }

        /// <summary>
        /// Events for timers other than the one shown are ignored.
        /// </summary>
        private void TalkTimersPlusMinusEvent(object sender, TalkTimer tt)
        {
            if (tt == _homeTalkTimer)
            {
                if (!tt.Enabled)
                {
                    SelectNextTimer(tt);
                }
                else
                {
                    HomePageTimerInitTalk();
                }
            }
        }

        private void TalkTimersReset(object sender, TalkTimer tt)
        {
            _parent.Dispatcher.Invoke(() =>
            {
                _homeTalkTimer = tt;
                HomePageTimerInitTalk();
            });
        }

        private void TalkTimersStart(object sender, TalkTimer e)
        {
            _parent.Dispatcher.Invoke(() =>
            {
                _homeTalkTimer = e;
                HomePageTimerInitTalk();
            });
        }

        private bool IsVisible
        {
            get { return _timerBorder.Visibility == Visibility.Visible; }
        }

        public void HomePageTimerUpdate(ItemTimerEventArgs e)
        {
            _parent.Dispatcher.Invoke(() =>
            { 
                var ts = e.ItemDuration - e.ElapsedTime;
                HomePageTimerUpdateTime(ts);
            });
        }

        /// <summary>
        /// Shows the full allowed time rather than the time left, then sets the time to white. This
        /// overrides the colour HomePageTimerUpdateTime just chose, so a newly shown timer stays
        /// white until the first HomePageTimerUpdate.
        /// </summary>
        private void HomePageTimerInitTalk()
        {
            // If timer border is not currently visible then FadeIn()
            if (!IsVisible)
            {
                _timerBorder.Visibility = Visibility.Visible;
                _timerTalkLbl.Visibility = Visibility.Visible;
                _timerTimeLbl.Visibility = Visibility.Visible;

                Animations.FadeIn(_parent, _timerBorder, null);
            }

            // Copy the talk info to the Home page header

            _timerTalkLbl.Text = _homeTalkTimer.LocalisedTitle;

            HomePageTimerUpdateTime(_homeTalkTimer.TimeAllowed);

            _timerTimeLbl.Foreground = _whiteBrush;

            // Set the timer display up
            if (_homeTalkTimer.State == TalkTimerState.Running)
            {
                _homeTimerStop.Visibility = Visibility.Visible;
                _homeTimerStart.Visibility = Visibility.Collapsed;
            }
            else
            {
                _homeTimerStop.Visibility = Visibility.Collapsed;
                _homeTimerStart.Visibility = Visibility.Visible;
            }
        }

        private void HomePageTimerUpdateTime(TimeSpan ts)
        {
            // Minutes are truncated whole minutes and both parts drop the sign, so an overrun of
            // 65 seconds (-1.08 minutes, -5 seconds) shows "01:05" in red. Minutes above 99 print
            // with three digits.
            _timerTimeLbl.Content = String.Format("{0:D2}:{1:D2}", (int) Math.Abs(ts.TotalMinutes), Math.Abs(ts.Seconds));

            // Red = finished, Yellow = 30 seconds or less to go

            if (ts.TotalSeconds <= 0)
            {
                _timerTimeLbl.Foreground = _redBrush;
            }
            else if ((int) ts.TotalSeconds <= 30)
            {
                _timerTimeLbl.Foreground = _yellowBrush;
            }
            else
            {
                _timerTimeLbl.Foreground = _greenBrush;
            }
        }

        /// <summary>
        /// A talk that ended with elapsed time of zero or less keeps the same timer and resets it;
        /// otherwise the display advances to the next timer.
        /// </summary>
        public void OnTalkEnd(TalkTimer tt)
        {
            if (tt.GetTimerInfo().ElapsedMillisecs <= 0)
            {
                // A duration of 0 causes immediate finish slide removal. So reset the timer

                tt.ResetTimer();
                return;
            }

            SelectNextTimer(tt);
        }

        /// <summary>
        /// When TalkTimers returns no further timer, the border is hidden only after the fade-out
        /// completes. IsVisible is then false, so the next timer shown fades in again.
        /// </summary>
        private void SelectNextTimer(TalkTimer tt)
        {
            _homeTalkTimer = _talkTimers.GetNextHomePageTimer(tt);

            if (_homeTalkTimer != null)
            {
                HomePageTimerInitTalk();
            }
            else
            {
                // Fade out the timer display
                Animations.FadeOut(_parent, _timerBorder, (o, args) =>
                {
                    // Remove the Timer from view
                    _timerBorder.Visibility = Visibility.Hidden;
                });
            }
        }

        public void Start()
        {
            if (_homeTalkTimer != null)
            {
                _homeTalkTimer.Start();
            }
        }

        public void Stop()
        {
            if (_homeTalkTimer != null)
            {
                _homeTalkTimer.Stop();
            }
        }
    }
}
