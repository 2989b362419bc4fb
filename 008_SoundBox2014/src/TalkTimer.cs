/*
 * Runs one countdown timer tied to a WPF button, a time label, a title text block and optional
 * minus and plus repeat buttons. Toggle moves the timer from Ready to Running to Stopped and back
 * to Ready. While running, a 100 ms DispatcherTimer recomputes elapsed time from a UTC start stamp
 * and repaints the label. It also raises TimerEvent with a Safe, DangerZone or Overtime state, and
 * stops the timer once it is far enough overtime. Two allowances are kept: _originalTimeAllowed is
 * what Reset restores, while _timeAllowed is what a run is measured against. Start and stop are
 * logged to LocalDataStore, and GetClockServerData and GetTimerInfo return snapshots of the
 * current state.
 */
using SoundBox2014.ClockServer;
using SoundBox2014.Properties;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace SoundBox2014
{
    public class TalkTimer
    {
        public delegate void OnTimerStartedEvent(TalkTimer tt);
        public delegate void OnTimerStoppedEvent(TalkTimer tt);
        public delegate void OnOvertimeEvent(TalkTimer tt, bool ringBell);
        /// <summary>
        /// Once elapsed time passes the allowance by this many seconds, the tick handler stops the
        /// timer itself.
        /// </summary>
        private const int MAX_SECS_OVERTIME = 600;
        /// <summary>
        /// After a stop, GetClockServerData keeps reporting the paused value for this many seconds.
        /// </summary>
        private const int SECS_TO_LEAVE_ON_CLOCK_CLIENT = 40;
        /// <summary>
        /// Start puts _start this far in the future, so the first ticks compute a negative elapsed
        /// time that is clamped to zero and the full allowance stays on display for about 1.5 s.
        /// </summary>
        private const int MS_DELAY_BEFORE_START = 1500;
        /// <summary>
        /// Added to elapsed time only in the Running branch of GetClockServerData.
        /// </summary>
        private const int NETWORK_LATENCY_FUDGE_MS = 500;

        private bool _optionalStudentTalk;

        public string Name { get; set; }
        public string LocalisedTabName { get; set; }
        public string InternalTabName { get; set; }
        public string LocalisedTitle { get; set; }
        public bool IsMidWeekAdaptive { get; set; }
        public bool IsSundayAdaptive { get; set; }
        public bool IsStudentTalk { get; set; }
        /// <summary>
        /// The three callbacks are write-only from outside, and each is checked for null before it
        /// is called.
        /// </summary>
        public OnTimerStartedEvent OnTimerStarted { private get; set; }
        public OnTimerStoppedEvent OnTimerStopped { private get; set; }
        public OnOvertimeEvent OnOvertime { private get; set; }

        /// <summary>
        /// Every public action checks this state before acting; volatile makes each read see the
        /// latest write.
        /// </summary>
        private volatile TalkTimerState _state;

        private Button _button;
        private Label _timerDisplayLbl;
        private TextBlock _timerTitleLbl;
        private readonly RepeatButton _minusButton;
        private readonly RepeatButton _plusButton;
        private string _originalTitle;

        // http://stackoverflow.com/questions/1053169/i-am-getting-a-memory-leak-when-using-the-system-timers-timer-class
        private System.Windows.Threading.DispatcherTimer _timer;
        // The moment timing begins
        private DateTime _start;
        /// <summary>
        /// Reset copies this into _timeAllowed, so it is the allowance a timer returns to after any
        /// run.
        /// </summary>
        private TimeSpan _originalTimeAllowed;
        /// <summary>
        /// The allowance the running count is compared against; SetTimerAllowed can change it
        /// mid-run without touching _originalTimeAllowed.
        /// </summary>
        private TimeSpan _timeAllowed;
        /// <summary>
        /// Updated only on ticks, so it can lag the clock by one interval; it keeps its value after
        /// Stop until Reset, which the pause branch of GetClockServerData depends on.
        /// </summary>
        private TimeSpan _elapsedSoFar;

        /// <summary>
        /// Each of these two latches makes its colour change, and the OnOvertime call, happen once
        /// per run; Reset clears both.
        /// </summary>
        private bool _goneOvertime;
        private bool _intoDangerZone;
        private bool _useBell;
        /// <summary>
        /// Set by Stop and not cleared by Reset; GetClockServerData also requires a non-zero
        /// elapsed time, so the pause report ends after a reset.
        /// </summary>
        private DateTime? _whenStopped; // null if not stopped

        public TimeSpan TimeAllowed { get { return _timeAllowed; } }
        public bool OptionalStudentTalk { get { return _optionalStudentTalk; } }

        public event EventHandler<ItemTimerEventArgs> TimerEvent;
        public event EventHandler<ItemTimerPlusMinusEventArgs> PlusMinusEvent;
        public event EventHandler<ItemTimerResetEventArgs> TimerReset;


        /// <summary>
        /// Init runs Reset before the repeat buttons are stored; EnablePlusMinusBtns copes with
        /// them still being null at that point.
        /// </summary>
        public TalkTimer(System.Windows.Controls.Button btn, System.Windows.Controls.Label timerDisplayLbl, System.Windows.Controls.TextBlock timerTitleLbl, TimeSpan timeAllowed, System.Windows.Controls.Primitives.RepeatButton minusBtn, System.Windows.Controls.Primitives.RepeatButton plusBtn, bool useBell = false, bool optionalStudentTalk = false)
        {
            Init(btn, timerDisplayLbl, timerTitleLbl, timeAllowed, useBell, optionalStudentTalk);

            _minusButton = minusBtn;
            _plusButton = plusBtn;

            _minusButton.Click += MinusButtonClick;
            _plusButton.Click += PlusButtonClick;
        }


        /// <summary>
        /// Leaves both repeat-button fields null, which the Visibility setter and
        /// EnablePlusMinusBtns check for.
        /// </summary>
        public TalkTimer(System.Windows.Controls.Button btn, System.Windows.Controls.Label timerDisplayLbl, System.Windows.Controls.TextBlock timerTitleLbl, TimeSpan timeAllowed, bool useBell = false, bool optionalStudentTalk = false)
        {
            Init(btn, timerDisplayLbl, timerTitleLbl, timeAllowed, useBell, optionalStudentTalk);
        }

        /* although it sets the time allowed, it doesn't change the original time
         * allowed, so the that can default back to the correct values based on the current language (weekend/midweek).
         */
        public void SetTimerAllowed(int secs)
        {
            // When Stopped, no case matches and the allowance is left unchanged.
            switch (_state)
            {
                case TalkTimerState.Ready:
                    // Reset copies _originalTimeAllowed into _timeAllowed and shows it, so the
                    // requested allowance stands in for the original during the call only.
                    var originalTimeAllowed = _originalTimeAllowed;
                    _originalTimeAllowed = TimeSpan.FromSeconds(secs);
                    Reset();
                    _originalTimeAllowed = originalTimeAllowed;
                    break;

                // The next tick recomputes elapsed time from _start, so the new allowance is
                // measured from the start of the run. For example, 5 minutes in, setting 600 s
                // leaves 5:00 on the next tick.
                case TalkTimerState.Running:
                    _timeAllowed = TimeSpan.FromSeconds(secs);
                    _elapsedSoFar = new TimeSpan(0, 0, 0);
                    break;

                    // don't update time if timer is stopped
            }
        }

        /// <summary>
        /// Turning the bell off also clears IsStudentTalk, which Start logs and GetTimerInfo
        /// reports.
        /// </summary>
        public void SetUseBell(bool useBell)
        {
            _useBell = useBell;
            if (!useBell) IsStudentTalk = false;
        }

        /// <summary>
        /// Works like Reset but only when Ready, leaves the state and button text alone, and makes
        /// the new value the one Reset returns to.
        /// </summary>
        public void SetOriginalTimeAllowed(int secs)
        {
            if (_state == TalkTimerState.Ready)
            {
                _timeAllowed = TimeSpan.FromSeconds(secs);
                _originalTimeAllowed = _timeAllowed;
                _elapsedSoFar = new TimeSpan(0, 0, 0);
                _goneOvertime = false;
                _intoDangerZone = false;
                // Any positive allowance, even one second, enables the start button; zero disables
                // it and desaturates the label.
                var enabled = _timeAllowed.TotalMinutes > 0;
                if (enabled)
                    NormalLabelColor();
                else
                    DisabledLabelColor();
                DisplayTime();
                _button.IsEnabled = enabled;
                EnablePlusMinusBtns(true);
            }
        }

        void PlusButtonClick(object sender, RoutedEventArgs e)
        {
            // Both allowances change so a later Reset keeps the new value. At 179 minutes one
            // click reaches 180; after that 180 is not below the limit, so further clicks are
            // ignored.
            const int LIMIT = 180; // 180 mins = 3 hrs
            if (_timeAllowed.TotalMinutes < LIMIT)
            {
                _originalTimeAllowed = _timeAllowed = _timeAllowed.Add(new TimeSpan(0, 0, 1, 0)); 
                Reset();
                OnPlusMinusEvent(new ItemTimerPlusMinusEventArgs() { Timer = this });
            }
        }

        void MinusButtonClick(object sender, RoutedEventArgs e)
        {
            // An allowance of 1:00 becomes 0:00, and Reset then disables the start button. An
            // allowance such as 0:30 passes the check and becomes -0:30, which Reset also treats
            // as not positive.
            if (_timeAllowed.TotalMinutes > 0)
            {
                _originalTimeAllowed = _timeAllowed = _timeAllowed.Add(new TimeSpan(0, 0, -1, 0));
                Reset();
                OnPlusMinusEvent(new ItemTimerPlusMinusEventArgs() { Timer = this});
            }
        }

        /// <summary>
        /// Controls are stored before Reset runs, because Reset writes to them. The tick timer is
        /// created but not started, and the title text captured here is what ResetTitle restores.
        /// </summary>
        void Init(System.Windows.Controls.Button btn, System.Windows.Controls.Label timerDisplayLbl, TextBlock timerTitleLbl, TimeSpan timeAllowed, bool useBell, bool optionalStudentTalk)
        {
            _timeAllowed = timeAllowed;
            _originalTimeAllowed = timeAllowed;
            _originalTitle = timerTitleLbl.Text;

            _button = btn;
            _timerDisplayLbl = timerDisplayLbl;
            _timerTitleLbl = timerTitleLbl;
			_timer = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Render);
            _timer.Interval = TimeSpan.FromMilliseconds(100);
            _timer.Tick += FTimer_Elapsed;
            _button.Click += ButtonClick;

            _useBell = useBell;
            _optionalStudentTalk = optionalStudentTalk;

            Reset();
        }

        void DisabledLabelColor()
        {
            // Uses the same base colour as NormalLabelColor, passed through Utils.Desaturate.
            LabelColor(Utils.Desaturate((Color)ColorConverter.ConvertFromString("#E5C5D5E4")));
        }

        void NormalLabelColor()
        {
            LabelColor((Color)ColorConverter.ConvertFromString("#E5C5D5E4"));
        }

        void StoppedLabelColor()
        {
            // _goneOvertime still holds its value from the run, since Reset has not run yet.
            if (_goneOvertime) 
                LabelColor((Color)ColorConverter.ConvertFromString("#B20000"));
            else
                LabelColor((Color)ColorConverter.ConvertFromString("#009900"));
        }

        void DisplayTime()
        {
            var remaining = GetRemainingTime();
            // Uses absolute values, so overtime counts upward with no sign. For example, with 5:00
            // allowed and 5:42 elapsed, remaining is -0:42 and the label shows 00:42. Minutes are
            // truncated: 2:30.7 remaining gives 02:30.
            _timerDisplayLbl.Content = string.Format("{0:D2}:{1:D2}", (int)Math.Abs(remaining.TotalMinutes), Math.Abs(remaining.Seconds));
        }

        TimeSpan GetRemainingTime()
        {
            // Negative once the run is overtime.
            return _timeAllowed - _elapsedSoFar;
        }

        public TalkTimerState State { get { return _state; } }

        void FTimer_Elapsed(object sender, EventArgs e)
        {
            // The timer is stopped during the handler and restarted at the end only if still
            // Running, so ticks cannot pile up and an automatic Stop leaves it stopped.
            _timer.Stop();
            if (_state == TalkTimerState.Running)
            {
                // Reading the wall clock each tick, instead of adding up intervals, keeps late
                // ticks from causing drift.
                _elapsedSoFar = DateTime.UtcNow - _start;
                //Ensure elapsed so far is never negative
                if (_elapsedSoFar.TotalSeconds < 0)
                {
                    _elapsedSoFar = TimeSpan.Zero;
                }
                DisplayTime();
                // Starts as Safe; the checks below may raise it to DangerZone and then Overtime.
                var itemTimer = new ItemTimerEventArgs() { TimerName = Name, Active = true, ElapsedTime = _elapsedSoFar, ItemDuration = _timeAllowed, State = TimingState.Safe };

                // nearly out of time
                if (GetRemainingTime().TotalSeconds < 31)
                {
                    // Under 31 s remaining also holds once overtime, so the Overtime check below
                    // overwrites the state. For example, 4:30 elapsed of 5:00 leaves 30 s, which
                    // gives DangerZone.
                    if (!_intoDangerZone)
                    {
                        _intoDangerZone = true;
                        LabelColor(Colors.Yellow);
                    }
                    itemTimer.State = TimingState.DangerZone;
                }

                // time is up
                if (_elapsedSoFar >= _timeAllowed)
                {
                    // The first tick at or past the allowance sets the red colour and calls
                    // OnOvertime with the bell flag, once per run.
                    if (!_goneOvertime)
                    {
                        _goneOvertime = true;
                        LabelColor(Colors.Red);

                        // trigger the bell
                        if (OnOvertime != null) OnOvertime(this, _useBell);
                    }
                    itemTimer.State = TimingState.Overtime;
                }


                // if we've gone MAX_SECS_OVERTIME
                if (_goneOvertime)
                {
                    // With 5:00 allowed, this stops the timer at 15:00 elapsed.
                    if ((_elapsedSoFar - _timeAllowed).TotalSeconds >= MAX_SECS_OVERTIME) // 10 minutes over; max
                    {
                        itemTimer.Active = false;
                        Stop();
                    }
                }
                // Stop has changed the state, so the tick that triggers the automatic stop raises
                // no TimerEvent.
                if (_state == TalkTimerState.Running)
                    OnTimerEvent(itemTimer);
            }
            if (_state == TalkTimerState.Running)
                _timer.Start();

        }

        void LabelColor(Color c)
        {
            // Invoke runs the brush change synchronously on the button's dispatcher.
            _button.Dispatcher.Invoke(new Action(() =>
                {
                    _timerDisplayLbl.Foreground = new SolidColorBrush(c);
                }));
        }

        void ButtonClick(object sender, RoutedEventArgs e)
        {
            Toggle();
        }

        public void Enable(bool b)
        {
            _button.IsEnabled = b;
        }

        public bool Enabled
        {
            get { return _button.IsEnabled; }
            set { Enable(value); }
        }

        /// <summary>
        /// Shows or hides every control of the timer together, and only when the value actually
        /// changes.
        /// </summary>
        public Visibility Visibility
        {
            get { return _button.Visibility; }
            set
            {
                if (_button.Visibility != value)
                {
                    _button.Visibility = value;
                    _timerDisplayLbl.Visibility = value;
                    _timerTitleLbl.Visibility = value;

                    if (_minusButton != null)
                        _minusButton.Visibility = value;
                    if (_plusButton != null)
                        _plusButton.Visibility = value;
                }
            }
        }

        /// <returns>true if successful</returns>
        public bool Start()
        {
            // Works only from Ready. It disables the repeat buttons, so while running the
            // allowance changes only through SetTimerAllowed. OnTimerStarted runs before the tick
            // timer starts and before the start is logged.
            var success = false;

            if (_state == TalkTimerState.Ready)
            {
                _state = TalkTimerState.Running;
                LabelColor(ItemTimerWindow.TimerGreenColor);
                EnablePlusMinusBtns(false);
                _start = DateTime.UtcNow + TimeSpan.FromMilliseconds((MS_DELAY_BEFORE_START));

                _button.Content = Resources.STOP_TIMER;
                if (OnTimerStarted != null) OnTimerStarted(this);
                _timer.Start();
                LocalDataStore.LocalDataStore.InsertTimerStart(LocalisedTitle, IsStudentTalk, _originalTimeAllowed, _timeAllowed);

                success = true;
            }

            return success;
        }

        void EnablePlusMinusBtns(bool enable)
        {
            if (_plusButton != null)
                _plusButton.IsEnabled = enable;
            if (_minusButton != null)
                _minusButton.IsEnabled = enable;
        }

        /// <summary>
        /// Works only from Running. The tick timer is not stopped here; the tick handler sees the
        /// new state and does not restart it. The button text, colour and OnTimerStopped run
        /// synchronously on the button's dispatcher.
        /// </summary>
        public bool Stop()
        {
            var success = false;

            if (_state == TalkTimerState.Running)
            {
                _state = TalkTimerState.Stopped;
                _whenStopped = DateTime.Now;
                success = true;

                _button.Dispatcher.Invoke(new Action(() =>
                {
                    _button.Content = Resources.RESET_TIMER;
                    StoppedLabelColor();
                    if (OnTimerStopped != null) OnTimerStopped(this);
                }));
                LocalDataStore.LocalDataStore.InsertTimerStop();
            }

            return success;
        }

        /// <summary>
        /// Raises TimerReset after the internal Reset; Init, the repeat buttons and SetTimerAllowed
        /// call Reset directly and raise no such event.
        /// </summary>
        public bool ResetTimer()
        {
            var success = Reset();
            OnTimerReset(new ItemTimerResetEventArgs() { Timer = this });
            return success;
        }

        /// <summary>
        /// Works from any state and always returns true; it also re-enables the repeat buttons that
        /// Start disabled.
        /// </summary>
        bool Reset()
        {
            _state = TalkTimerState.Ready;
            _timeAllowed = _originalTimeAllowed;
            _elapsedSoFar = new TimeSpan(0, 0, 0);
            _goneOvertime = false;
            _intoDangerZone = false;

            _button.Content = Resources.START_TIMER;
            var enabled = _timeAllowed.TotalMinutes > 0;
            if (enabled)
                NormalLabelColor();
            else
                DisabledLabelColor();
            DisplayTime();
            _button.IsEnabled = enabled;
            EnablePlusMinusBtns(true);

            return true;
        }

        /// <summary>
        /// When Running, sends elapsed time plus the latency allowance, so 2:59.6 becomes 3:00.1,
        /// giving Mins 3 and Secs 0. When stopped less than 40 s ago with non-zero elapsed time,
        /// sends a pause. Otherwise it returns null.
        /// </summary>
        public TimerClockServerEventArgs GetClockServerData()
        {
            TimerClockServerEventArgs cs = null;
            if (_state == TalkTimerState.Running)
            {
                var timerAddFudge = _elapsedSoFar.Add(TimeSpan.FromMilliseconds(NETWORK_LATENCY_FUDGE_MS));						
                cs = new TimerClockServerEventArgs()
                    {
                        Mode = TimerClockServerMode.Timer,
                        Mins = (int)timerAddFudge.TotalMinutes,
                        Secs = timerAddFudge.Seconds,
                        TargetSecs = (int)_timeAllowed.TotalSeconds
                    };
            }
            else if (_elapsedSoFar != TimeSpan.Zero && _whenStopped != null)
            {
                if ((DateTime.Now - (DateTime)_whenStopped).TotalSeconds < SECS_TO_LEAVE_ON_CLOCK_CLIENT)
                {
                    cs = new TimerClockServerEventArgs()
                    {
                        Mode = TimerClockServerMode.TimerPause,
                        Mins = (int)_elapsedSoFar.TotalMinutes,
                        Secs = _elapsedSoFar.Seconds,
                        TargetSecs = (int)_timeAllowed.TotalSeconds
                    };
                }    
            }
            return cs;
        }

        void OnTimerEvent(ItemTimerEventArgs e)
        {
            if (TimerEvent != null)
                TimerEvent(this, e);
        }

        void OnPlusMinusEvent(ItemTimerPlusMinusEventArgs e)
        {
            if (PlusMinusEvent != null)
                PlusMinusEvent(this, e);
        }

        void OnTimerReset(ItemTimerResetEventArgs e)
        {
            if (TimerReset != null)
                TimerReset(this, e);
        }
        /// <summary>
        /// IsEnabled is false only for a Hidden or disabled button; a Collapsed button still
        /// counts. Displayed minutes and seconds follow the same absolute-value rule as
        /// DisplayTime.
        /// </summary>
        internal TimerInfo GetTimerInfo()
        {
            var ti = new TimerInfo
                {
                    InternalName = Name,
                    LocalisedTitle = LocalisedTitle,
                    LocalisedTabName = LocalisedTabName,
                    InternalTabName = InternalTabName,
                    IsEnabled = _button.Visibility != Visibility.Hidden && _button.IsEnabled,
                    IsStudentTalk = IsStudentTalk
                };
            switch (State)
            {
                case TalkTimerState.Ready:
                    ti.Status = TimerStatus.Ready;
                    break;
                case TalkTimerState.Running:
                    ti.Status = TimerStatus.Running;
                    break;
                case TalkTimerState.Stopped:
                    ti.Status = TimerStatus.Stopped;
                    break;
            }
            ti.ElapsedMillisecs = (int)_elapsedSoFar.TotalMilliseconds;
            ti.PlannedAllocationSecs = (int)_originalTimeAllowed.TotalSeconds;
            ti.ActualAllocationSecs = (int)_timeAllowed.TotalSeconds;
            var timeRemaining = GetRemainingTime();
            ti.DisplayedMins = (int)Math.Abs(timeRemaining.TotalMinutes);
            ti.DisplayedSecs = Math.Abs(timeRemaining.Seconds);
            return ti;
        }

        /// <summary>
        /// Returns false and does nothing while the button is disabled. A Stopped timer goes back
        /// to Ready through ResetTimer, so TimerReset fires.
        /// </summary>
        public bool Toggle()
        {
            var success = false;
            if (_button.IsEnabled)
            {
                switch (_state)
                {
                    case TalkTimerState.Ready:
                        success = Start();
                        break;
                    case TalkTimerState.Running:
                        success = Stop();
                        break;
                    case TalkTimerState.Stopped:
                        success = ResetTimer();
                        break;
                }
            }
            return success;
        }

        public int GetGridRow()
        {
            return Grid.GetRow(_button);
        }

        /// <summary>
        /// The title goes one row above the button and label, and the minus button's parent element
        /// is moved to the same row as the button.
        /// </summary>
        public void SetGridRow(int row)
        {
            Grid.SetRow(_button, row);
            Grid.SetRow(_timerDisplayLbl, row);
            Grid.SetRow(_timerTitleLbl, row - 1);
            Grid.SetRow((UIElement)_minusButton.Parent, row);
        }

        /// <summary>
        /// Start logs LocalisedTitle, so a new title applies to later runs.
        /// </summary>
        public void SetTitle(string title)
        {
            LocalisedTitle = title;
            _timerTitleLbl.Text = title;
        }

        /// <summary>
        /// Restores the title text captured in Init.
        /// </summary>
        public void ResetTitle()
        {
            LocalisedTitle = _originalTitle;
            _timerTitleLbl.Text = _originalTitle;
        }
    }
}
