/*
 * Holds the adaptive-timing options for mid-week and Sunday, plus three independent switches, and
 * moves them between the property grid and the application settings. Each day is stored as two
 * flags, enabled and two-way, which the grid sees as one string chosen from the three resource
 * strings listed by AdaptiveTimingSource. Load turns each stored flag pair into that string and
 * assigns it through the string setter, which decodes it back into the flags. Save writes the
 * flags directly. The string getters, the setters and GetAdaptiveTimerSetting must keep the same
 * mapping, or a Load followed by a Save would change the stored values.
 */
using System;
using System.ComponentModel;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace SoundBox2014.AppOptions
{
    /// <summary>
    /// Manages reading and writing of application options relating to adaptive timing.
    /// </summary>
    public class AppOptionsAdaptiveTimer : AppOptionsBase
    {
        #region private members

        /// <summary>
        /// Sunday flag pair. The two-way flag only has meaning while this enabled flag is true,
        /// since the getter reports none whenever it is false.
        /// </summary>
        private bool _adaptiveTimingSunday;
        private bool _adaptiveTimingTwoWaySunday;
        /// <summary>
        /// Mid-week pair, kept by the same rule as the Sunday pair. The settings store it under
        /// AdaptiveTiming and AdaptiveTimingTwoWay, without a day prefix.
        /// </summary>
        private bool _adaptiveTimingMidWeek;
        private bool _adaptiveTimingTwoWayMidWeek;
        #endregion

        #region public members

        /// <summary>
        /// PropertyOrder places the grid rows as mid-week (0), Sunday (1), lock (2), start on
        /// quarter (3) and this toast switch (4). These plain switches have no backing field and
        /// are copied straight to and from settings.
        /// </summary>
        [Category]
        [PropertyOrder(4)]
        [LocalizedDisplayName("OPTION_TIMER_ADAPTIVE_TOAST")]
        [LocalizedDescription("OPTION_TIMER_ADAPTIVE_TOAST_D")]
        public bool ShowAdaptiveTimerToast
        {
            get;
            set;
        }

        [Category]
        [PropertyOrder(2)]
        [LocalizedDisplayName("OPTION_TIMER_LOCK_ADAPTIVE")]
        [LocalizedDescription("OPTION_TIMER_LOCK_ADAPTIVE_D")]
        public bool LockAdaptiveTiming
        {
            get;
            set;
        }

        [Category]
        [PropertyOrder(3)]
        [LocalizedDisplayName("OPTION_TIMER_ADAPTIVE_START_QUARTER")]
        [LocalizedDescription("OPTION_TIMER_ADAPTIVE_START_QUARTER_D")]
        public bool AdaptiveStartQuarter
        {
            get;
            set;
        }

        [Category]
        [PropertyOrder(1)]
        [LocalizedDisplayName("OPTION_TIMER_ADAPTIVE_SUNDAY")]
        [LocalizedDescription("OPTION_TIMER_ADAPTIVE_SUNDAY_D")]
        [ItemsSource(typeof(AdaptiveTimingSource))]
        public string AdaptiveTimingSunday
        {
            // Maps the flag pair to one display string. Disabled gives none whatever the two-way
            // flag holds; otherwise the result is two-way or one-way.
            get
            {
                if (_adaptiveTimingSunday)
                {
                    if (_adaptiveTimingTwoWaySunday)
                    {
                        return Properties.Resources.ADAPTIVE_TWO_WAY;
                    }
                    else
                    {
                        return Properties.Resources.ADAPTIVE_ONE_WAY;
                    }
                }
                else
                {
                    return Properties.Resources.ADAPTIVE_NONE;
                }
            }
            set
            {
                // Ordinal comparison against the resource strings, so the value must match the
                // grid item exactly. Any string that is neither none nor one-way, not only the
                // two-way text, falls into the last branch and enables two-way.
                if (value.Equals(Properties.Resources.ADAPTIVE_NONE, StringComparison.Ordinal))
                {
                    _adaptiveTimingSunday = false;
                    _adaptiveTimingTwoWaySunday = false;
                }
                else if (value.Equals(Properties.Resources.ADAPTIVE_ONE_WAY, StringComparison.Ordinal))
                {
                    _adaptiveTimingSunday = true;
                    _adaptiveTimingTwoWaySunday = false;
                }
                else //two way
                {
                    _adaptiveTimingSunday = true;
                    _adaptiveTimingTwoWaySunday = true;
                }
            }
        }

        [Category]
        [PropertyOrder(0)]
        [LocalizedDisplayName("OPTION_TIMER_ADAPTIVE_MID_WEEK")]
        [LocalizedDescription("OPTION_TIMER_ADAPTIVE_MID_WEEK_D")]
        [ItemsSource(typeof(AdaptiveTimingSource))]
        public string AdaptiveTimingMidWeek
        {
            // Same mapping as the Sunday getter, applied to the mid-week pair.
            get
            {
                if (_adaptiveTimingMidWeek)
                {
                    if (_adaptiveTimingTwoWayMidWeek)
                    {
                        return Properties.Resources.ADAPTIVE_TWO_WAY;
                    }
                    else
                    {
                        return Properties.Resources.ADAPTIVE_ONE_WAY;
                    }
                }
                else
                {
                    return Properties.Resources.ADAPTIVE_NONE;
                }
            }
            set
            {
                // Same decoding as the Sunday setter, so an unrecognised string enables two-way
                // mid-week timing.
                if (value.Equals(Properties.Resources.ADAPTIVE_NONE, StringComparison.Ordinal))
                {
                    _adaptiveTimingMidWeek = false;
                    _adaptiveTimingTwoWayMidWeek = false;
                }
                else if (value.Equals(Properties.Resources.ADAPTIVE_ONE_WAY, StringComparison.Ordinal))
                {
                    _adaptiveTimingMidWeek = true;
                    _adaptiveTimingTwoWayMidWeek = false;
                }
                else //two way
                {
                    _adaptiveTimingMidWeek = true;
                    _adaptiveTimingTwoWayMidWeek = true;
                }
            }
        }

        /// <summary>
        /// Sets only the enabled flag and leaves the two-way flag as it was. Turning Sunday timing
        /// back on through this property therefore restores whichever direction was last chosen.
        /// </summary>
        [Browsable(false)]
        public bool AdaptiveTimingSundayFlag
        {
            get
            {
                return _adaptiveTimingSunday;
            }

            set
            {
                _adaptiveTimingSunday = value;
            }
        }

        [Browsable(false)]
        public bool AdaptiveTimingMidWeekFlag
        {
            get
            {
                return _adaptiveTimingMidWeek;
            }
            set
            {
                _adaptiveTimingMidWeek = value;
            }
        }

        /// <summary>
        /// Read-only. The two-way flags change only through the string setters or the constructor.
        /// </summary>
        [Browsable(false)]
        public bool AdaptiveTimingMidWeek2Way
        {
            get
            {
                return _adaptiveTimingTwoWayMidWeek;
            }
        }

        [Browsable(false)]
        public bool AdaptiveTimingSunday2Way
        {
            get
            {
                return _adaptiveTimingTwoWaySunday;
            }
        }
        #endregion

        /// <summary>
        /// Defaults both days to two-way adaptive timing until Load replaces them.
        /// </summary>
        public AppOptionsAdaptiveTimer()
        {
            _adaptiveTimingSunday = true;
            _adaptiveTimingTwoWaySunday = true;
            _adaptiveTimingMidWeek = true;
            _adaptiveTimingTwoWayMidWeek = true;
        }

        public override void Load()
        {
            // Round trip through the string. For example, stored AdaptiveTiming false with
            // AdaptiveTimingTwoWay true yields none; the setter then clears both flags, so the
            // next Save writes two-way as false.
            AdaptiveTimingMidWeek = GetAdaptiveTimerSetting(Properties.Settings.Default.AdaptiveTiming,
                                                             Properties.Settings.Default.AdaptiveTimingTwoWay);
            AdaptiveTimingSunday = GetAdaptiveTimerSetting(Properties.Settings.Default.SundayAdaptiveTiming,
                                                             Properties.Settings.Default.AdaptiveTimingTwoWaySunday);
            AdaptiveStartQuarter = Properties.Settings.Default.AdaptiveStartOnQuarter;
            LockAdaptiveTiming = Properties.Settings.Default.LockAdaptiveMode;
            ShowAdaptiveTimerToast = Properties.Settings.Default.ShowAdaptiveTimerToast;
        }

        public override void Save()
        {
            // Writes the four flags rather than the display strings, so the stored values are
            // booleans and not resource text.
            Properties.Settings.Default.AdaptiveTiming = AdaptiveTimingMidWeekFlag;
            Properties.Settings.Default.SundayAdaptiveTiming = AdaptiveTimingSundayFlag;
            Properties.Settings.Default.AdaptiveTimingTwoWay = AdaptiveTimingMidWeek2Way;
            Properties.Settings.Default.AdaptiveTimingTwoWaySunday = AdaptiveTimingSunday2Way;
            Properties.Settings.Default.AdaptiveStartOnQuarter = AdaptiveStartQuarter;
            Properties.Settings.Default.LockAdaptiveMode = LockAdaptiveTiming;
            Properties.Settings.Default.ShowAdaptiveTimerToast = ShowAdaptiveTimerToast;
        }

        #region private methods

        /// <summary>
        /// Builds the display string from a stored flag pair with the same rule as the property
        /// getters: adaptive off gives none regardless of useTwoWay.
        /// </summary>
        private string GetAdaptiveTimerSetting(bool useAdaptiveTiming, bool useTwoWay)
        {
            if (useAdaptiveTiming)
            {
                if (useTwoWay)
                {
                    return Properties.Resources.ADAPTIVE_TWO_WAY;
                }
                else
                {
                    return Properties.Resources.ADAPTIVE_ONE_WAY;
                }
            }
            else
            {
                return Properties.Resources.ADAPTIVE_NONE;
            }
        }
        #endregion
    }

    /// <summary>
    /// Custom (option selection) source class. 
    /// Primarily used to allow resource strings to be passed into the combo box on the property grid
    /// </summary>
    class AdaptiveTimingSource : IItemsSource
    {
        /// <summary>
        /// Supplies the grid's drop-down choices in the order none, one-way, two-way. These are the
        /// exact strings the setters compare against, so adding a choice here also needs a branch
        /// in both setters.
        /// </summary>
        public ItemCollection GetValues()
        {
            var items = new ItemCollection();
            items.Add(Properties.Resources.ADAPTIVE_NONE);
            items.Add(Properties.Resources.ADAPTIVE_ONE_WAY);
            items.Add(Properties.Resources.ADAPTIVE_TWO_WAY);
            return items;
        }
    }
}
