using System;
using SoundBox2014.Properties;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
using System.ComponentModel;

namespace SoundBox2014.AppOptions
{
    /// <summary>
    /// Options page for the timer window's monitor and lower-panel display.
    /// </summary>
    class AppOptionsTimerWindow : AppOptionsBase
    {        
        #region Member variables

        private int _timerLowerPanelMode;
             
        #endregion

        #region Persisted properties

        /// <summary>
        /// Gets or sets whether the target Begin time should be locked on the timing window
        /// </summary>
        [Category("Monitor")]
        [PropertyOrderAttribute(1)]
        [LocalizedDisplayName("OPTION_TIMER_LOCK_TARGET")]
        [LocalizedDescription("OPTION_TIMER_LOCK_TARGET_D")]
        public bool LockTimerTarget
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets how the timer lower panel should be displayed
        /// </summary>
        [Category("Monitor")]
        [PropertyOrderAttribute(6)]
        [LocalizedDisplayName("OPTION_TIMER_LOWER_PANEL_MODE")]
        [LocalizedDescription("OPTION_TIMER_LOWER_PANEL_MODE_D")]
        [ItemsSource(typeof(TimerWindowLowerPlanelModes))]
        public string TimerLowerPanelMode
        {
            get
            {
                // Stored 1 means time of day and 2 means empty; any other number is shown as
                // traffic lights (0).
                switch (_timerLowerPanelMode)
                {
                    case SoundBox2014.TimerLowerPanelMode.TimeOfDay:
                        return Properties.Resources.LOWER_PANEL_TIME_OF_DAY;
                    case SoundBox2014.TimerLowerPanelMode.Empty:
                        return Properties.Resources.LOWER_PANEL_EMPTY;
                    default:
                        return Properties.Resources.LOWER_PANEL_TRAFFIC_LIGHTS;
                }
            }
            set
            {
                // Matches against localised resource text; anything unrecognised is stored as
                // traffic lights (0).
                if (value.Equals(Properties.Resources.LOWER_PANEL_TIME_OF_DAY))
                {
                    _timerLowerPanelMode = SoundBox2014.TimerLowerPanelMode.TimeOfDay;
                }
                else if (value.Equals(Properties.Resources.LOWER_PANEL_EMPTY))
                {
                    _timerLowerPanelMode = SoundBox2014.TimerLowerPanelMode.Empty;
                }
                else
                {
                    _timerLowerPanelMode = SoundBox2014.TimerLowerPanelMode.LightsOn;
                }
            }
        }

        /// <summary>
        /// Numeric form of TimerLowerPanelMode that is persisted; hidden from the grid.
        /// </summary>
        [Browsable(false)]
        public int TimerLowerPanelModeValue
        {
            get
            {
                return _timerLowerPanelMode;
            }
            set
            {
                _timerLowerPanelMode = value;
            }
        }

        /// <summary>
        /// gets or sets whether the timer window should display on the same monitor as last time
        /// </summary>
        [Category("Monitor")]
        [PropertyOrderAttribute(2)]
        [LocalizedDisplayName("OPTION_TIMER_REMEMBER_MONITOR")]
        [LocalizedDescription("OPTION_TIMER_REMEMBER_MONITOR_D")]
        public bool RememberTimerMonitor
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether the time of day should be displayed on the timer window
        /// </summary>
        [Category(StringConstants.LOWER_PANEL_CATEGORY_NAME)]
        [PropertyOrderAttribute(4)]
        [LocalizedDisplayName("OPTION_TIMER_TIME_OF_DAY")]
        [LocalizedDescription("OPTION_TIMER_TIME_OF_DAY_D")]
        public bool DisplayTimeOfDay
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether the timer progress bar should be displayed
        /// </summary>
        [Category(StringConstants.LOWER_PANEL_CATEGORY_NAME)]
        [PropertyOrderAttribute(3)]
        [LocalizedDisplayName("OPTION_TIMER_PROGRESS_BAR")]
        [LocalizedDescription("OPTION_TIMER_PROGRESS_BAR_D")]
        public bool DisplayTimerProgressBar
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether the number of the next song should be displayed on the timer window
        /// </summary>
        [Category(StringConstants.LOWER_PANEL_CATEGORY_NAME)]
        [PropertyOrderAttribute(5)]
        [LocalizedDisplayName("OPTION_TIMER_NEXT_SONG")]
        [LocalizedDescription("OPTION_TIMER_NEXT_SONG_D")]
        public bool DisplayNextSong
        {
            get;
            set;
        }

        /// <summary>
        /// Note: we don't persist this as it is done as part of the RememberTimerMonitor
        /// this is just a temporary storage place
        /// </summary>
        [Browsable(false)]
        public int TimerMonitorIndex
        {
            // Reads and writes the setting directly rather than a field, so changes take effect in
            // settings without going through Save.
            get
            {
                int index = Settings.Default.TimerMonitorIndex;
                // Negative stored indexes are reported as 0, the first monitor.
                if (index <= 0)
                {
                    return 0;
                }
                return index;
            }
            set
            {
                // Negative values are stored as 0, so the setting never holds a negative index.
                Settings.Default.TimerMonitorIndex = value > 0 ? value : 0;
            }
        }

        #endregion

        #region Overriden members

        /// <summary>
        /// Persists the current settings
        /// </summary>
        public override void Save()
        {
            Settings.Default.ShowTimeOfDayOnPlatform = DisplayTimeOfDay;
            Settings.Default.ShowTimerProgress = DisplayTimerProgressBar;
            Settings.Default.ShowNextSongNum = DisplayNextSong;
            Settings.Default.RememberTimerDisplay = RememberTimerMonitor;            
            Settings.Default.LockTimerTarget = LockTimerTarget;
            Settings.Default.TimerWindowLowerPanelMode = TimerLowerPanelModeValue;
        }

        /// <summary>
        /// Loads the current settings
        /// </summary>
        public override void Load()
        {
            DisplayTimeOfDay = Settings.Default.ShowTimeOfDayOnPlatform;
            DisplayTimerProgressBar = Settings.Default.ShowTimerProgress;
            DisplayNextSong = Settings.Default.ShowNextSongNum;
            RememberTimerMonitor = Settings.Default.RememberTimerDisplay;
            LockTimerTarget = Settings.Default.LockTimerTarget;
            TimerLowerPanelModeValue = Settings.Default.TimerWindowLowerPanelMode;

            // When the monitor is not remembered, the saved index is reset so the window opens on
            // monitor 0. This runs after RememberTimerMonitor is loaded because it depends on it.
            if (!RememberTimerMonitor)
            {
                TimerMonitorIndex = 0;
            }
        }

        #endregion
    }

    /// <summary>
    /// The list order (empty, traffic lights, time of day) is display order only; the numeric codes
    /// come from the TimerLowerPanelMode setter.
    /// </summary>
    class TimerWindowLowerPlanelModes
    : IItemsSource
    {
        public ItemCollection GetValues()
        {
            ItemCollection col = new ItemCollection();
            col.Add(Resources.LOWER_PANEL_EMPTY);
            col.Add(Resources.LOWER_PANEL_TRAFFIC_LIGHTS);
            col.Add(Resources.LOWER_PANEL_TIME_OF_DAY);
            return col;
        }
    }
}
