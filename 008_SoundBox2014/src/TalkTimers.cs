/*
 * Coordinates the meeting's part timers held in one ordered list, so that only one part runs at a
 * time and the options checkboxes follow what is running. Each timer added through Add reports
 * start, stop, reset, overtime and plus/minus changes back here, and this class re-raises them as
 * its own events and to the TCP notifier. Adaptive timing shares one planned end time, set by
 * MtgStartTimeUtc or estimated when the first part starts, and rescales each adaptive part as it
 * starts. The list order drives remaining-time sums, the next home-page timer and the indexes used
 * by FillEnumerationRequest and Toggle. Timers should all be added before FirstMeetingOfMonth is
 * first set or SetCircuitVisit is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SoundBox2014.AppOptions;
using System.Windows.Controls;
using System.Threading;
using SoundBox2014;
using SoundBox2014.ClockServer;
using System.Windows;
using SoundBox2014.EventNotifications;
using SoundBox2014.LocalDataStore;

namespace SoundBox2014
{
    class TalkTimers
    {
        /// <summary>
        /// Every registered timer in running order; SetCircuitVisit swaps two entries so the order
        /// keeps matching the grid.
        /// </summary>
        private readonly List<TalkTimer> _talkTimers;
        readonly CheckBox _ministryTabCheckbox;
        readonly CheckBox _circuitCheckbox1;
        readonly CheckBox _circuitCheckbox2;
        /// <summary>
        /// Only changed through SetCircuitVisit, which acts only when the value differs.
        /// </summary>
        bool _circuitVisit;
        private TcpNotifier _eventNotifier;
        private bool _firstMtgOfMonth;
        /// <summary>
        /// True when _mtgEndTime came from a start time (the setter or the saved option) rather
        /// than an estimate made when a first part started.
        /// </summary>
        bool _mtgEndTimeSpecifiedByMtgStartTime;
        /// <summary>
        /// Planned end of the meeting in UTC; stays null until a start time is set, a saved end
        /// time is loaded, or a first part starts.
        /// </summary>
        DateTime? _mtgEndTime;
        /// <summary>
        /// Cached on the first FirstMeetingOfMonth set made while no timer runs; while it is null,
        /// EnableAll and FillEnumerationRequest skip the first-of-month rules.
        /// </summary>
        TalkTimer _monthlyPresentationTimer;
        /// <summary>
        /// Cached together with _monthlyPresentationTimer and used as its opposite: enabled only
        /// when it is not the first meeting of the month.
        /// </summary>
        List<TalkTimer> _optionalStudentTimers;
        public event EventHandler PlayBellEvent;
        public event EventHandler<ItemTimerEventArgs> TimerEvent;
        public event EventHandler<TalkTimer> TimerEndEvent;
        public event EventHandler<TalkTimer> TimerStartEvent;
        public event EventHandler<TalkTimer> TimerResetEvent;
        public event EventHandler<TalkTimer> TimerPlusMinusEvent;
        public event EventHandler TimerOptionsChangeEvent;
        public const string INTRO_TIMER_NAME = "OpeningComments";
        public const string TREASURES_TIMER1_NAME = "TreasuresPart1";
        public const string DIGGING_TIMER_NAME = "Digging";
        public const string READING_TIMER_NAME = "Reading";
        public const string PRESENTATIONS_TIMER_NAME = "Presentations";
        public const string INITIAL_CALL_TIMER_NAME = "InitialCall";
        public const string RV_TIMER_NAME = "RV";
        public const string STUDY_TIMER_NAME = "BibleStudy";
        public const string LIVING_TIMER1_NAME = "LivingPart1";
        public const string LIVING_TIMER2_NAME = "LivingPart2";
        public const string CONG_STUDY_TIMER_NAME = "CongStudy";
        public const string CONCLUDING_TIMER_NAME = "ConcludingComments";
        public const string PUBLIC_TALK_TIMER_NAME = "PublicTalk";
        public const string WATCHTOWER_TIMER_NAME = "WT";
        public const string CO_LAST_TALK = "CoLastServiceTalk";
        public const string MISC1_TIMER_NAME = "Misc1";
        public const string MISC2_TIMER_NAME = "Misc2";
        /// <summary>
        /// Start plus 105 minus 5 gives a planned end 100 minutes after the start time.
        /// </summary>
        const int TOTAL_MTG_LENGTH_MINS = 105;
        const int SONG_AND_PRAYER_MINS = 5;
        const int LIVING_MTG_DURATION_MINS = 53;
        const int REDUCED_WT_TIME_MINS = 30;
        const int FULL_WT_TIME_MINS = 60;
        /// <summary>
        /// The expected sum of the mid-week adaptive parts; GetTotalLivingMins is compared with it
        /// to show minutes short or long.
        /// </summary>
        const int LIVING_MTG_LESS_SONG_DURATION_MINS = 48;
        const int SUNDAY_MTG_LESS_SONG_DURATION_MINS = 95;
        readonly TextBlock _tbMinsShortLong;
        public const string MISC3_TIMER_NAME = "Misc3";
        public const string MISC4_TIMER_NAME = "Misc4";
        readonly Toaster _toaster;
        readonly ButtonBookmarks _btnBookmarks;
        /// <summary>
        /// Start time given on the command line, held as a local time of day; only hours and
        /// minutes are used.
        /// </summary>
        readonly TimeSpan? _mtgStartFromCommandline;

        public TalkTimers(TextBlock tbMinsShortLong, CheckBox ministryTabCheckbox, CheckBox circuitCheckBox1, CheckBox circuitCheckBox2,
            Toaster toaster, ButtonBookmarks btnBookmarks, TimeSpan? mtgStartFromCommandline,
            TcpNotifier eventNotifier)
        {
            _talkTimers = new List<TalkTimer>();
            _tbMinsShortLong = tbMinsShortLong;
            // Hidden until a plus/minus change makes the living parts differ from the expected
            // total.
            _tbMinsShortLong.Visibility = Visibility.Hidden;
            _ministryTabCheckbox = ministryTabCheckbox;
            _circuitCheckbox1 = circuitCheckBox1;
            _circuitCheckbox2 = circuitCheckBox2;
            _toaster = toaster;
            _btnBookmarks = btnBookmarks;
            _mtgStartFromCommandline = mtgStartFromCommandline;
            _eventNotifier = eventNotifier;

            // Both Checked and Unchecked go to one handler, so listeners hear every change of
            // state.
            _ministryTabCheckbox.Checked += new RoutedEventHandler(MinistryTabCheckboxChanged);
            _ministryTabCheckbox.Unchecked += new RoutedEventHandler(MinistryTabCheckboxChanged);

            _circuitCheckbox1.Checked += new RoutedEventHandler(CircuitCheckboxChanged);
            _circuitCheckbox1.Unchecked += new RoutedEventHandler(CircuitCheckboxChanged);

            _circuitCheckbox2.Checked += new RoutedEventHandler(CircuitCheckboxChanged);
            _circuitCheckbox2.Unchecked += new RoutedEventHandler(CircuitCheckboxChanged);
        }

        void CircuitCheckboxChanged(object sender, RoutedEventArgs e)
        {
            OnTimerOptionsChangeEvent();
        }

        void MinistryTabCheckboxChanged(object sender, RoutedEventArgs e)
        {
            OnTimerOptionsChangeEvent();
        }

        bool IsTiming()
        {
            // Any single running timer counts, so the result stays true until that timer stops.
            return _talkTimers.Any(t => t.State == TalkTimerState.Running);
        }

        public bool FirstMeetingOfMonth
        {
            get
            {
                return _firstMtgOfMonth;
            }
            // The flag is always stored, but the timers are re-enabled only while nothing runs;
            // otherwise the new flag takes effect when the running timer stops and TimerStopped
            // calls EnableAll.
            set
            {
                _firstMtgOfMonth = value;
                if (!IsTiming())
                {
                    // The presentations timer and optional student timers are looked up only once,
                    // so timers added after this point are not part of the first-of-month rules.
                    if (_monthlyPresentationTimer == null)
                    {
                        _monthlyPresentationTimer = GetPresentationsTimer();
                        _optionalStudentTimers = GetOptionalStudentTimers();
                    }
                    EnableAll();
                }
            }
        }

        /// <summary>
        /// The mtg start time is specified in UTC.
        /// </summary>
        public DateTime MtgStartTimeUtc
        {
            set
            {
                _mtgEndTimeSpecifiedByMtgStartTime = true;
                bool wasStartTimeSpecifiedByCommandLine = false;
                if (_mtgStartFromCommandline != null)
                {
                    DateTime tod = DateTime.Now;
                    // Builds today's date with the command-line hours and minutes, seconds zeroed,
                    // as local time before converting to UTC for the comparison.
                    var commandlineStartTimeDate = new DateTime(tod.Year, tod.Month, tod.Day, _mtgStartFromCommandline.Value.Hours,
                        _mtgStartFromCommandline.Value.Minutes, 0, DateTimeKind.Local);
                    DateTime commandlineStartTimeUtc = commandlineStartTimeDate.ToUniversalTime();
                    double diff = Math.Abs((value.TimeOfDay - commandlineStartTimeUtc.TimeOfDay).TotalMinutes);

                    if (diff < 10.0) // allow, say, 10 minutes either side of expected start time.
                    {
                        value = commandlineStartTimeUtc;
                        wasStartTimeSpecifiedByCommandLine = true;
                    }
                }
                // Rounding to the nearest quarter hour applies only when the command line did not
                // supply the start.
                if (!wasStartTimeSpecifiedByCommandLine)
                {
                    if (ApplicationOptions.Instance.AdaptiveTiming.AdaptiveStartQuarter)
                    {
                        value = Utils.GetNearestQuarterOfAnHour(value);
                    }
                }
              // For example, a start of 18:00 UTC gives a planned end of 19:40 UTC.
              _mtgEndTime = value.AddMinutes(TOTAL_MTG_LENGTH_MINS - SONG_AND_PRAYER_MINS);
                
                // Update the database to add the start and planned end to this meeting.
                ApplicationOptions.Instance.MtgEndTime = _mtgEndTime.Value;
                // Saving the end time lets DisregardMtgEndTimeMidWeek and
                // DisregardMtgEndTimeSunday reuse it later the same day when _mtgEndTime is empty.
                ApplicationOptions.Instance.Save();
                // The local data store receives local times, while _mtgEndTime stays in UTC.
                LocalDataStore.LocalDataStore.InsertMeetingStart(value.ToLocalTime());
                LocalDataStore.LocalDataStore.InsertPlannedMeetingEnd(_mtgEndTime.Value.ToLocalTime());
            }
        }                                     
  

        public void SetCircuitVisit(bool value)
        {
            // Calling again with the current value does nothing, so the row and list swap below
            // happens once for each real change.
            if (_circuitVisit != value)
            {
                _circuitVisit = value;
                TalkTimer congStudyTimer = GetTimerWithName(CONG_STUDY_TIMER_NAME);
                TalkTimer concludingTimer = GetTimerWithName(CONCLUDING_TIMER_NAME);
                // The congregation study and concluding comments swap grid rows, so during a visit
                // the service talk title sits in the concluding slot's position.
                int rowCongStudy = congStudyTimer.GetGridRow();
                int rowConcluding = concludingTimer.GetGridRow();
                congStudyTimer.SetGridRow(rowConcluding);
                concludingTimer.SetGridRow(rowCongStudy);
                if (value)
                {
                    congStudyTimer.SetTitle(Properties.Resources.SERVICE_TALK);
                }
                else
                {
                    congStudyTimer.ResetTitle();
                }

                // The list positions are swapped too, so adaptive sums, the next home-page timer
                // and enumeration indexes follow the new display order.
                int indexCongStudyTimer = GetTimerIndex(congStudyTimer);
                int indexConcludingTimer = GetTimerIndex(concludingTimer);
                _talkTimers[indexCongStudyTimer] = concludingTimer;
                _talkTimers[indexConcludingTimer] = congStudyTimer;

                GetTimerWithName(CO_LAST_TALK).Visibility = (value ? Visibility.Visible : Visibility.Hidden);

                TalkTimer wtTimer = GetTimerWithName(WATCHTOWER_TIMER_NAME);
                if (value)
                {
                    // The Watchtower part gets 30 minutes (1800 seconds) during a visit and 60
                    // minutes (3600 seconds) otherwise.
                    wtTimer.SetOriginalTimeAllowed(REDUCED_WT_TIME_MINS*60);
                }
                else
                {
                    wtTimer.SetOriginalTimeAllowed(FULL_WT_TIME_MINS*60);
                }
            }
        }

        int GetTimerIndex(TalkTimer timer)
        {
            // Compares by reference and returns -1 when the timer is not in the list.
            int index = 0;
            foreach (TalkTimer tt in _talkTimers)
            {
                if (tt == timer)
                {
                    return index;
                }
                index++;
            }
            return -1;
        }


        List<TalkTimer> GetOptionalStudentTimers()
        {
            // Keeps list order; the result is empty when no timer is flagged as optional.
            return _talkTimers.Where((t) => t.OptionalStudentTalk).ToList();
        }

        TalkTimer GetPresentationsTimer()
        {
            return GetTimerWithName(PRESENTATIONS_TIMER_NAME);
        }

        /// <summary>
        /// Adding the same timer twice lists it twice and subscribes its events twice; the three
        /// callback properties are replaced rather than added to.
        /// </summary>
        public void Add(TalkTimer tt)
        {
            _talkTimers.Add(tt);
            tt.OnOvertime = new TalkTimer.OnOvertimeEvent(GoneOvertime);
            tt.OnTimerStarted = new TalkTimer.OnTimerStartedEvent(TimerStarted);
            tt.OnTimerStopped = new TalkTimer.OnTimerStoppedEvent(TimerStopped);
            tt.TimerReset += new EventHandler<ItemTimerResetEventArgs>(tt_TimerReset);
            tt.TimerEvent += new EventHandler<ItemTimerEventArgs>(tt_TimerEvent);
            tt.PlusMinusEvent += new EventHandler<ItemTimerPlusMinusEventArgs>(tt_PlusMinusEvent);
        }

        void tt_TimerReset(object sender, ItemTimerResetEventArgs e)
        {
            // Resetting a part can make every ministry timer Ready again, which re-enables the
            // ministry tab checkbox.
            HandleMinistryTabTickBoxState();
            OnTimerResetEvent(e.Timer);
        }

        void tt_PlusMinusEvent(object sender, ItemTimerPlusMinusEventArgs e)
        {
            // An adjustment made while another part runs leaves the adjusted timer disabled, as
            // DisableAllButThis would.
            if (IsTiming())
            {
                e.Timer.Enabled = false;
            }
            // A total of zero means some adaptive part has already been used, and the short/long
            // text is then hidden.
            int totalLivingMins = GetTotalLivingMins();
            if (totalLivingMins == 0)
            {
                _tbMinsShortLong.Visibility = Visibility.Hidden;
            }
            else
            {
                if (totalLivingMins != LIVING_MTG_LESS_SONG_DURATION_MINS)
                {
                    // For example, totals of 50 minutes show MINS_LONG with 2, and totals of 45
                    // show MINS_SHORT with 3.
                    int plusMinusMins = totalLivingMins - LIVING_MTG_LESS_SONG_DURATION_MINS;
                    _tbMinsShortLong.Text = (plusMinusMins > 0) ? string.Format(Properties.Resources.MINS_LONG, plusMinusMins) :
                        string.Format(Properties.Resources.MINS_SHORT, -plusMinusMins);

                    _tbMinsShortLong.Visibility = Visibility.Visible;
                }
                else
                {
                    _tbMinsShortLong.Visibility = Visibility.Hidden;
                }
            }

            OnTimerPlusMinusEvent(e.Timer);
        }

        int GetTotalLivingMins()
        {
            int totalLivingMins = 0;
            foreach (TalkTimer tt in _talkTimers)
            {
                if (tt.IsMidWeekAdaptive)
                {
                    // Any mid-week adaptive timer that is not Ready makes the whole total zero
                    // rather than a partial sum.
                    if (tt.State != TalkTimerState.Ready)
                    {
                        totalLivingMins = 0;
                        break;
                    }
                    // Minutes are truncated, so a part of 4 minutes 30 seconds adds 4.
                    totalLivingMins += (int)tt.TimeAllowed.TotalMinutes;
                }
            }
            return totalLivingMins;
        }

        void tt_TimerEvent(object sender, ItemTimerEventArgs e)
        {
            OnTimerEvent(e);
        }

        void TimerStopped(TalkTimer tt)
        {
            // Stopping a part re-enables the others before listeners hear of the end, so handlers
            // see the restored state.
            EnableAll();
            OnTimerEndEvent(tt);
            if (_eventNotifier != null)
            {
                _eventNotifier.NotifyTimerEnd();
            }
            HandleCircuitVisitState();
            // The bookmarks button is told that timing has ended; TimerStarted passes true.
            _btnBookmarks.Timer(false);
        }

        void EnableAll()
        {
            foreach (TalkTimer tt in _talkTimers)
            {
                bool enabled = true;
                if (_monthlyPresentationTimer != null)
                {
                    // Without a cached presentations timer, neither first-of-month rule applies
                    // and every timer with time allowed is enabled.
                    if (tt == _monthlyPresentationTimer && !_firstMtgOfMonth)
                    {
                        enabled = false;
                    }
                    if (_optionalStudentTimers.Contains(tt) && _firstMtgOfMonth)
                    {
                        enabled = false;
                    }
                }
                // A timer with no time allowed, for example one adaptively cut to zero, stays
                // disabled.
                if (tt.TimeAllowed == TimeSpan.FromMinutes(0))
                {
                    enabled = false;
                }
                tt.Enable(enabled);
            }
        }

        void DisableAllButThis(TalkTimer tt)
        {
            foreach (TalkTimer ttTemp in _talkTimers)
            {
                if (ttTemp != tt)
                {
                    ttTemp.Enable(false);
                }
            }
        }

        void TimerStarted(TalkTimer tt)
        {
            // The running timer is left untouched; the rest are disabled until TimerStopped calls
            // EnableAll.
            DisableAllButThis(tt);
            HandleMinistryTabTickBoxState();
            HandleCircuitVisitState();
            _btnBookmarks.Timer(true);

            // Only the first living part and the public talk can fix a new planned end time.
            if (tt == GetTimerWithName(LIVING_TIMER1_NAME)) // Living part 1
            {
                // The Disregard call runs first and may load the saved end time and set the flag,
                // so the order of the two tests matters; if the end time is rejected or was only
                // an estimate, it is reset to now plus 48 minutes.
                if (DisregardMtgEndTimeMidWeek() || !_mtgEndTimeSpecifiedByMtgStartTime)
                {
                    _mtgEndTime = DateTime.UtcNow.AddMinutes(LIVING_MTG_LESS_SONG_DURATION_MINS); // So we can see how much the mtg ran over.
                    _mtgEndTimeSpecifiedByMtgStartTime = false;
                }
            }
            else if (tt == GetTimerWithName(PUBLIC_TALK_TIMER_NAME))
            {
                // The same rule for the weekend, with the end estimated as now plus 95 minutes.
                if (DisregardMtgEndTimeSunday() || !_mtgEndTimeSpecifiedByMtgStartTime)
                {
                    _mtgEndTime = DateTime.UtcNow.AddMinutes(SUNDAY_MTG_LESS_SONG_DURATION_MINS);
                    _mtgEndTimeSpecifiedByMtgStartTime = false;
                }
            }

            // Mid-week adaptation takes priority; a timer is handled by the Sunday path only when
            // the mid-week branch does not apply.
            if (ApplicationOptions.Instance.AdaptiveTiming.AdaptiveTimingMidWeekFlag && tt.IsMidWeekAdaptive)
            {
                HandleStartOfMidWeekAdaptiveTimer(tt);
            }
            else if (ApplicationOptions.Instance.AdaptiveTiming.AdaptiveTimingSundayFlag && tt.IsSundayAdaptive)
            {
                HandleStartOfSundayAdaptiveTimer(tt);
            }
            OnTimerStartEvent(tt);
            if (_eventNotifier != null)
            {
                _eventNotifier.NotifyTimerStart();
            }

        }

        /// <summary>
        /// A positive difference means time was taken from the part, and a negative one means time
        /// was added.
        /// </summary>
        private void NotifyOfAdaption(int diffSecs)
        {
            if (ApplicationOptions.Instance.AdaptiveTiming.ShowAdaptiveTimerToast)
            {
                // For example, -90 shows a green toast with 00:01:30 added, while a difference of
                // 20 shows nothing.
                if (Math.Abs(diffSecs) > 30) // don't bother if it's just a few seconds.
                {
                    string message;
                    if (diffSecs < 0)
                    {
                        TimeSpan addedTime = TimeSpan.FromSeconds(Math.Abs(diffSecs));
                        message = string.Format(Properties.Resources.ADAPTIVE_TIMER_ADDED, addedTime);
                        _toaster.ShowGreenClock(message, null);
                    }
                    else
                    {
                        TimeSpan deductedTime = TimeSpan.FromSeconds(diffSecs);
                        message = string.Format(Properties.Resources.ADAPTIVE_TIMER_DEDUCTED, deductedTime);
                        _toaster.ShowRedClock(message, null);
                    }
                }
            }
        }

        void HandleCircuitVisitState()
        {
            // The circuit checkboxes stay disabled while the public talk, Watchtower or circuit
            // overseer's last talk is running, since a visit changes those parts.
            bool on = !(GetTimerWithName(PUBLIC_TALK_TIMER_NAME).State == TalkTimerState.Running);
            if (on)
            {
                on = !(GetTimerWithName(WATCHTOWER_TIMER_NAME).State == TalkTimerState.Running);
                if (on)
                {
                    on = !(GetTimerWithName(CO_LAST_TALK).State == TalkTimerState.Running);
                }
            }
            _circuitCheckbox1.IsEnabled = on;
            _circuitCheckbox2.IsEnabled = on;
        }

        void HandleStartOfSundayAdaptiveTimer(TalkTimer tt)
        {
            if (_mtgEndTime.HasValue)
            {
                // Time left until the planned end of the meeting.
                TimeSpan givenTimeAvailableForPart = (_mtgEndTime.Value - DateTime.UtcNow);

                // If the planned end has already passed, allow no time for this part.
                if (givenTimeAvailableForPart.TotalSeconds < 0)
                {
                    tt.SetTimerAllowed(0);
                    return;
                }

                double ratio = 0.0;
                // Sums only the visible Sunday adaptive parts from this one onward, so a hidden
                // last talk does not take a share.
                TimeSpan plannedTimeAvailable = CalculateSundayTimeRemaining(tt);

                // When this part is all the planned time left, it gets all the real time left;
                // this also avoids dividing zero by zero.
                if (plannedTimeAvailable == tt.TimeAllowed)
                {
                    ratio = 1;
                }
                else
                {
                    // The part gets the same share of the real time left as it had of the planned
                    // time left.
                    ratio = (tt.TimeAllowed.TotalSeconds / plannedTimeAvailable.TotalSeconds);
                }
                int newDuration = (int)(ratio * givenTimeAvailableForPart.TotalSeconds);
                // Unless two-way adaptation is on, a part can be shortened but never lengthened
                // beyond its allowed time.
                if (!ApplicationOptions.Instance.AdaptiveTiming.AdaptiveTimingSunday2Way)
                {
                    if (newDuration > tt.TimeAllowed.TotalSeconds)
                    {
                        newDuration = (int)tt.TimeAllowed.TotalSeconds;
                    }
                }
                // For example, 600 seconds allowed of 1800 planned and 1620 really left gives 540
                // seconds and a 60-second deduction.
                double diffSecs = tt.TimeAllowed.TotalSeconds - newDuration;

                NotifyOfAdaption((int)diffSecs);
                // Listeners are told before the new duration is set, with the difference computed
                // from the old allowed time.
                tt.SetTimerAllowed(newDuration);
            }
        }

        TimeSpan CalculateSundayTimeRemaining(TalkTimer currentTimer)
        {
            TimeSpan ret = new TimeSpan();
            bool fFromHere = false;
            foreach (TalkTimer tt in _talkTimers)
            {
                if (tt == currentTimer)
                {
                    fFromHere = true;
                }
                if (fFromHere && tt.IsSundayAdaptive)
                {
                    if (tt.Visibility == Visibility.Visible)
                    {
                        ret += tt.TimeAllowed;
                    }
                }
            }
            return ret;
        }

        void HandleStartOfMidWeekAdaptiveTimer(TalkTimer tt)
        {
            if (_mtgEndTime.HasValue)
            {
                // Time left until the planned end of the meeting.
                TimeSpan givenTimeAvailableForPart = (_mtgEndTime.Value - DateTime.UtcNow);

                // If the planned end has already passed, allow no time for this part.
                if (givenTimeAvailableForPart.TotalSeconds < 0)
                {
                    tt.SetTimerAllowed(0);
                    return;
                }

                double ratio = 0.0;
                // Unlike the Sunday sum, this sums every mid-week adaptive part from this one
                // onward, visible or not.
                TimeSpan plannedTimeAvailable = CalculatePlannedMidWeekTimeRemaining(tt);

                if (plannedTimeAvailable == tt.TimeAllowed)
                {
                    ratio = 1;
                }
                else
                {
                    ratio = (tt.TimeAllowed.TotalSeconds / plannedTimeAvailable.TotalSeconds);
                }
                // For example, 600 seconds allowed of 1800 planned and 1980 really left gives 660
                // seconds; one-way mode cuts it back to 600.
                int newDuration = (int)(ratio * givenTimeAvailableForPart.TotalSeconds);
                if (!ApplicationOptions.Instance.AdaptiveTiming.AdaptiveTimingMidWeek2Way)
                {
                    if (newDuration > tt.TimeAllowed.TotalSeconds)
                    {
                        newDuration = (int)tt.TimeAllowed.TotalSeconds;
                    }
                }
                double diffSecs = tt.TimeAllowed.TotalSeconds - newDuration;
                NotifyOfAdaption((int)diffSecs);

                tt.SetTimerAllowed(newDuration);
            }
        }

        void HandleMinistryTabTickBoxState()
        {
            // The checkbox can be changed only while the presentations timer and every optional
            // student timer are still Ready.
            bool enabled = (_monthlyPresentationTimer.State == TalkTimerState.Ready);
            if (enabled)
            {
                foreach (TalkTimer tt in _optionalStudentTimers)
                {
                    if (tt.State != TalkTimerState.Ready)
                    {
                        enabled = false;
                    }
                }
            }
            _ministryTabCheckbox.IsEnabled = enabled;
        }

        TimeSpan CalculatePlannedMidWeekTimeRemaining(TalkTimer currentTimer)
        {
            // Parts before the current one in list order are not counted, as they have already
            // been used.
            TimeSpan ret = new TimeSpan();
            bool fFromHere = false;
            foreach (TalkTimer tt in _talkTimers)
            {
                if (tt == currentTimer)
                {
                    fFromHere = true;
                }
                if (fFromHere && tt.IsMidWeekAdaptive)
                {
                    ret += tt.TimeAllowed;
                }
            }
            return ret;
        }

        bool DisregardMtgEndTimeMidWeek()
        {
            // We want a valid _mtgEndTime, for use later.

            if (!_mtgEndTime.HasValue)
            {
                // Try to get it from app options, but only if it makes sense (ie same day as now, and not yet passed).
                DateTime now = DateTime.UtcNow;
                DateTime prevMtgEndTime = ApplicationOptions.Instance.MtgEndTime;
                // A saved end time is reused only when it falls on today's UTC date and is still
                // in the future.
                if (prevMtgEndTime.Date == now.Date && now < prevMtgEndTime)
                {
                    _mtgEndTime = prevMtgEndTime;
                    _mtgEndTimeSpecifiedByMtgStartTime = true;
                }
                else
                {
                    return true; // just disregard it
                }
            }
            // Minutes are truncated, and the end time is kept only when 33 to 63 whole minutes
            // remain.
            int checkMins = (int)(_mtgEndTime.Value - DateTime.UtcNow).TotalMinutes;
            // It should be positive (hopefully), and between about 33 and 63 minutes
            if (checkMins < (LIVING_MTG_DURATION_MINS - 20) || checkMins > (LIVING_MTG_DURATION_MINS + 10))
            {
                return true;
            }
            return false;
        }


        bool DisregardMtgEndTimeSunday()
        {
            // We want a valid _mtgEndTime, for use later.

            if (!_mtgEndTime.HasValue)
            {
                // Try to get it from app options, but only if it makes sense (ie same day as now, and not yet passed).
                DateTime now = DateTime.UtcNow;
                DateTime prevMtgEndTime = ApplicationOptions.Instance.MtgEndTime;
                if (prevMtgEndTime.Date == now.Date && now < prevMtgEndTime)
                {
                    _mtgEndTime = prevMtgEndTime;
                    _mtgEndTimeSpecifiedByMtgStartTime = true;
                }
                else
                {
                    return true; // just disregard it
                }
            }
            // The end time is kept only when 80 to 110 whole minutes remain.
            int checkMins = (int)(_mtgEndTime.Value - DateTime.UtcNow).TotalMinutes;
            // It should be positive, and between about 80 and 110 minutes
            if (checkMins < (SUNDAY_MTG_LESS_SONG_DURATION_MINS - 15) || checkMins > (SUNDAY_MTG_LESS_SONG_DURATION_MINS + 15))
            {
                return true;
            }
            return false;
        }


        void GoneOvertime(TalkTimer tt, bool ringbell)
        {
            // Overtime without the bell flag raises nothing here.
            if (ringbell)
            {
                OnPlayBellEvent();
            }
        }

        public void Stop()
        {
            foreach (TalkTimer tt in _talkTimers)
            {
                tt.Stop();
            }
        }

        /// <summary>
        /// Unlike EnableAll, this follows the ministry tab checkbox: the presentations timer is
        /// enabled only when it is checked, and optional student timers only when it is not; an
        /// indeterminate state counts as unchecked.
        /// </summary>
        public void Enable(bool shouldEnable)
        {
            TalkTimer presentations = GetPresentationsTimer();
            List<TalkTimer> optionalStudentTalks = GetOptionalStudentTimers();
            bool optionalStudentTalksOn = _ministryTabCheckbox.IsChecked.HasValue && _ministryTabCheckbox.IsChecked.Value;
            foreach (TalkTimer tt in _talkTimers)
            {
                if (tt == presentations)
                {
                    tt.Enable(shouldEnable && optionalStudentTalksOn);
                }
                else if (optionalStudentTalks.Contains(tt))
                {
                    tt.Enable(shouldEnable && !optionalStudentTalksOn);
                }
                else
                {
                    tt.Enable(shouldEnable);
                }
            }
        }

        public TimerClockServerEventArgs GetClockServerData()
        {
            // Returns null when no timer has clock data.
            TimerClockServerEventArgs ret = null;
            List<TimerClockServerEventArgs> timerEvents = new List<TimerClockServerEventArgs>();
            foreach (TalkTimer tt in _talkTimers)
            {
                TimerClockServerEventArgs temp = tt.GetClockServerData();
                if (temp != null)
                {
                    timerEvents.Add(temp);
                }
            }
            // Prefer the running timer. Otherwise, the last one.
            foreach (TimerClockServerEventArgs ev in timerEvents)
            {
                ret = ev;
                if (ev.Mode == TimerClockServerMode.Timer)
                {
                    break;
                }
            }
            return ret;
        }

        private void OnTimerEvent(ItemTimerEventArgs e)
        {
            if (TimerEvent != null)
            {
                TimerEvent(this, e);
            }
        }

        private void OnPlayBellEvent()
        {
            if (PlayBellEvent != null)
            {
                PlayBellEvent(this, EventArgs.Empty);
            }
        }

        private void OnTimerEndEvent(TalkTimer tt)
        {
            if (TimerEndEvent != null)
            {
                TimerEndEvent(this, tt);
            }
        }

        private void OnTimerStartEvent(TalkTimer tt)
        {
            if (TimerStartEvent != null)
            {
                TimerStartEvent(this, tt);
            }
        }

        private void OnTimerResetEvent(TalkTimer tt)
        {
            if (TimerResetEvent != null)
            {
                TimerResetEvent(this, tt);
            }
        }

        /// <summary>
        /// Keys that are absent leave the matching timers as they are.
        /// </summary>
        public void SetAutoTimers(IReadOnlyDictionary<string, TimerValueAndBellFlag> timerValues)
        {
            // Living timers.
            if (timerValues.ContainsKey("timerL1") && timerValues.ContainsKey("timerL2"))
            {
                TimerValueAndBellFlag l1 = timerValues["timerL1"];
                TimerValueAndBellFlag l2 = timerValues["timerL2"];
                // The living parts change only when both are present and add up to 15 minutes,
                // such as 10 and 5.
                if (l1.TimerMinutes + l2.TimerMinutes == 15) // Sanity check - do not change unless both values are there.
                {
                    TalkTimer l1Timer = GetTimerWithName(LIVING_TIMER1_NAME);
                    TalkTimer l2Timer = GetTimerWithName(LIVING_TIMER2_NAME);
                    if (l1Timer != null && l2Timer != null)
                    {
                        l1Timer.SetOriginalTimeAllowed(l1.TimerMinutes * 60);
                        l2Timer.SetOriginalTimeAllowed(l2.TimerMinutes * 60);
                    }
                }
            }

            // Ministry timers.
            if (timerValues.ContainsKey("timerM1") && timerValues.ContainsKey("timerM2") && timerValues.ContainsKey("timerM3"))
            {
                TimerValueAndBellFlag m1 = timerValues["timerM1"];
                TimerValueAndBellFlag m2 = timerValues["timerM2"];
                TimerValueAndBellFlag m3 = timerValues["timerM3"];
                TalkTimer m1Timer = GetTimerWithName(INITIAL_CALL_TIMER_NAME);
                TalkTimer m2Timer = GetTimerWithName(RV_TIMER_NAME);
                TalkTimer m3Timer = GetTimerWithName(STUDY_TIMER_NAME);
                if (m1Timer != null && m2Timer != null && m3Timer != null)
                {
                    m1Timer.SetOriginalTimeAllowed(m1.TimerMinutes * 60);
                    m2Timer.SetOriginalTimeAllowed(m2.TimerMinutes * 60);
                    m3Timer.SetOriginalTimeAllowed(m3.TimerMinutes * 60);
                    m1Timer.SetUseBell(m1.UseBell);
                    m2Timer.SetUseBell(m2.UseBell);
                    m3Timer.SetUseBell(m3.UseBell);
                }
            }
        }

        TalkTimer GetTimerWithName(string name)
        {
            return (from t in _talkTimers where t.Name != null && t.Name.Equals(name) select t).FirstOrDefault();
        }

        public void FillEnumerationRequest(EnumerateTimersEventArgs timerData)
        {
            // Each entry's Index is its position in the list, which is the same index Toggle
            // expects.
            timerData.Clear();
            int index = 0;
            int runningTimerIndex = -1;
            TalkTimer coLastTalkTimer = GetTimerWithName(CO_LAST_TALK);
            foreach (TalkTimer tt in _talkTimers)
            {
                TimerInfo timerInfo = tt.GetTimerInfo();
                if (timerInfo.Status == TimerStatus.Running)
                {
                    runningTimerIndex = index;
                }
                bool enabled = true;
                // Applicability follows the same rules as EnableAll.
                if (_monthlyPresentationTimer != null)
                {
                    if (tt == _monthlyPresentationTimer && !_firstMtgOfMonth)
                    {
                        enabled = false;
                    }
                    if (_optionalStudentTimers.Contains(tt) && _firstMtgOfMonth)
                    {
                        enabled = false;
                    }
                }
                if (tt.TimeAllowed == TimeSpan.FromMinutes(0))
                {
                    enabled = false;
                }
                // The circuit overseer's last talk depends only on the circuit visit flag,
                // overriding the rules above.
                if (tt == coLastTalkTimer)
                {
                    enabled = _circuitVisit;
                }
                timerInfo.IsApplicable = enabled;
                timerInfo.Index = index++;
                timerData.Add(timerInfo);
            }
            // Stays -1 when no timer reports Running.
            timerData.SetRunningTimerIndex(runningTimerIndex);
        }

        public bool Toggle(int timerIndex)
        {
            bool toggled = false;
            // An index outside the list returns false without touching any timer.
            if (timerIndex >= 0 && timerIndex < _talkTimers.Count)
            {
                toggled = _talkTimers[timerIndex].Toggle();
            }
            return toggled;
        }

        public TalkTimer GetFirstTimerMidWeek()
        {
            return GetTimerWithName(INTRO_TIMER_NAME);
        }

        public TalkTimer GetFirstTimerWeekend()
        {
            return GetTimerWithName(PUBLIC_TALK_TIMER_NAME);
        }

        /// <summary>
        /// Returns the first timer after the given one that is enabled, has time allowed and is
        /// visible, or null when none exists before the public talk or first misc timer.
        /// </summary>
        public TalkTimer GetNextHomePageTimer(TalkTimer tt)
        {
            TalkTimer next = null;
            bool from = false;
            foreach (TalkTimer t in _talkTimers)
            {
                if (from)
                {
                    // Reaching the public talk or Misc1 stops the search, so mid-week parts never
                    // lead into weekend or misc timers.
                    if (t.Name.Equals(PUBLIC_TALK_TIMER_NAME))
                    {
                        break; // never show the homepage for the sunday public talk.
                    }
                    if (t.Name.Equals(MISC1_TIMER_NAME))
                    {
                        break; // never show the next home page talk for the Misc timers.
                    }
                }
                if (from && t.Enabled && t.TimeAllowed > TimeSpan.Zero && (t.Visibility == Visibility.Visible))
                {
                    next = t;
                    break;
                }
                // The start flag is set after the checks, so the given timer itself is never
                // returned.
                if (t == tt)
                {
                    from = true;
                }
            }
            return next;
        }

        protected virtual void OnTimerPlusMinusEvent(TalkTimer e)
        {
            if (TimerPlusMinusEvent != null)
            {
                TimerPlusMinusEvent(this, e);
            }
        }
        protected virtual void OnTimerOptionsChangeEvent()
        {
            if (TimerOptionsChangeEvent != null)
            {
                TimerOptionsChangeEvent(this, EventArgs.Empty);
            }
        }

        public bool IsTimerRunning()
        {
            return IsTiming();
        }
    }
}
