/*
 * Holds the countdown display options: on/off switches, the number of minutes, and the size, theme
 * and position of the countdown. Each of minutes, size, theme and position has a hidden typed
 * property used by Load and Save and a string property shown in the property grid, both sharing
 * one backing field. The string getters translate the field into a resource string, and the
 * setters translate a chosen string back, falling back to a default for anything unrecognised.
 * Save writes enums as their integer values, and Load converts them back through helpers that
 * reject integers the enum does not define.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Windows;
using SoundBox2014.Countdown;
using SoundBox2014.Properties;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;


namespace SoundBox2014.AppOptions
{
    /// <summary>
    /// Manages reading and writing of application options relating to countdown
    /// </summary>
    class AppOptionsCountdown : AppOptionsBase
    {
        #region private members

        /// <summary>
        /// Default countdown length. The constructor uses it, and so does the minutes string setter
        /// as its fallback.
        /// </summary>
        private const int DEF_COUNTDOWN_MINS = 5;
        /// <summary>
        /// Defaults for size and theme. The constructor uses them, and so do the integer conversion
        /// helpers when a stored value is not a defined member.
        /// </summary>
        private CountdownSize DEF_COUNTDOWN_SZ = CountdownSize.Medium;
        private CountdownTheme DEF_COUNTDOWN_THEME = CountdownTheme.Warm;
        /// <summary>
        /// Never assigned, so it holds default(CountdownPosition), the enum value 0. It is the
        /// position used by the constructor, by IntToCountdownPos for undefined values, and by the
        /// position setter for unknown strings.
        /// </summary>
        private CountdownPosition DEF_COUNTDOWN_POS;
        private int _countdownMins;
        private CountdownSize _countdownSize;
        private CountdownTheme _countdownTheme;
        private CountdownPosition _countdownPos;

        /// <summary>
        /// Sets defaults that stand until Load replaces each of them.
        /// </summary>
        public AppOptionsCountdown()
        {
            _countdownMins = DEF_COUNTDOWN_MINS;
            _countdownSize = DEF_COUNTDOWN_SZ;
            _countdownTheme = DEF_COUNTDOWN_THEME;
            _countdownPos = DEF_COUNTDOWN_POS;
        }

        #endregion

        #region public members
        /// <summary>
        /// PropertyOrder shows the rows as enabled (1), dial (2), minutes (3), size (4), theme (5),
        /// position (6) and this overlay switch (7). The plain switches are copied directly to and
        /// from settings.
        /// </summary>
        [Category]
        [PropertyOrder(7)]
        [LocalizedDisplayName("OPTION_COUNTDOWN_OVERLAY")]
        [LocalizedDescription("OPTION_COUNTDOWN_OVERLAY_D")]
        public bool CountdownOverlay
        {
            get;
            set;
        }

        [Category]
        [PropertyOrder(1)]
        [LocalizedDisplayName("OPTION_COUNTDOWN_ENABLED")]
        [LocalizedDescription("OPTION_COUNTDOWN_ENABLED_D")]
        public bool EnableCountdown
        {
            get;
            set;
        }

        [Category]
        [PropertyOrder(2)]
        [LocalizedDisplayName("OPTION_COUNTDOWN_DIAL")]
        [LocalizedDescription("OPTION_COUNTDOWN_DIAL_D")]
        public bool ShowCountdownDial
        {
            get;
            set;
        }

        /// <summary>
        /// Hidden typed view of the position, used by Load and Save. It shares _countdownPos with
        /// CountdownPosStr.
        /// </summary>
        [Browsable(false)]
        public CountdownPosition CountdownPos
        {
            get
            {
              return _countdownPos;
            }

            set
            {
              _countdownPos = value;
            }
        }

        [Category]
        [PropertyOrder(6)]
        [LocalizedDisplayName("OPTION_COUNTDOWN_POS")]
        [LocalizedDescription("OPTION_COUNTDOWN_POS_D")]
        [ItemsSource(typeof(CountdownPosSource))]
        public string CountdownPosStr
        {
            get
            {
                // Checks the eight non-centre positions in turn. Any other value, Centre included,
                // displays as the centre text.
                if (_countdownPos == CountdownPosition.TopLeft)
                {
                    return Resources.POS_TOP_LEFT;
                }
                else if (_countdownPos == CountdownPosition.Top)
                {
                    return Resources.POS_TOP;
                }
                else if (_countdownPos == CountdownPosition.TopRight)
                {
                    return Resources.POS_TOP_RIGHT;
                }
                else if (_countdownPos == CountdownPosition.Left)
                {
                    return Resources.POS_LEFT;
                }
                else if (_countdownPos == CountdownPosition.Right)
                {
                    return Resources.POS_RIGHT;
                }
                else if (_countdownPos == CountdownPosition.BottomLeft)
                {
                    return Resources.POS_BOTTOM_LEFT;
                }
                else if (_countdownPos == CountdownPosition.Bottom)
                {
                    return Resources.POS_BOTTOM;
                }
                else if (_countdownPos == CountdownPosition.BottomRight)
                {
                    return Resources.POS_BOTTOM_RIGHT;
                }
                else //centre
                {
                    return Resources.POS_CENTRE;
                }
            }

            set
            {
                // Ordinal match against the resource strings. An unknown string sets
                // DEF_COUNTDOWN_POS, the enum's zero value, rather than explicitly choosing
                // Centre.
                if (value.Equals(Resources.POS_CENTRE, StringComparison.Ordinal))
                {
                    _countdownPos = CountdownPosition.Centre;
                }
                else if (value.Equals(Resources.POS_TOP_LEFT, StringComparison.Ordinal))
                {
                    _countdownPos = CountdownPosition.TopLeft;
                }
                else if (value.Equals(Resources.POS_TOP, StringComparison.Ordinal))
                {
                    _countdownPos = CountdownPosition.Top;
                }
                else if (value.Equals(Resources.POS_TOP_RIGHT, StringComparison.Ordinal))
                {
                    _countdownPos = CountdownPosition.TopRight;
                }
                else if (value.Equals(Resources.POS_LEFT, StringComparison.Ordinal))
                {
                    _countdownPos = CountdownPosition.Left;
                }
                else if (value.Equals(Resources.POS_RIGHT, StringComparison.Ordinal))
                {
                    _countdownPos = CountdownPosition.Right;
                }
                else if (value.Equals(Resources.POS_BOTTOM_LEFT, StringComparison.Ordinal))
                {
                    _countdownPos = CountdownPosition.BottomLeft;
                }
                else if (value.Equals(Resources.POS_BOTTOM, StringComparison.Ordinal))
                {
                    _countdownPos = CountdownPosition.Bottom;
                }
                else if (value.Equals(Resources.POS_BOTTOM_RIGHT, StringComparison.Ordinal))
                { 
                    _countdownPos = CountdownPosition.BottomRight;
                }
                else
                {
                    _countdownPos = DEF_COUNTDOWN_POS;
                }
            }
        }

        /// <summary>
        /// Not range-checked: Load copies the stored minutes in as they are.
        /// </summary>
        [Browsable(false)]
        public int CountdownMinutes
        {
            get
            {
                return _countdownMins;
            }

            set
            {
                _countdownMins = value;
            }
        }

        [Category]
        [PropertyOrder(3)]
        [LocalizedDisplayName("OPTION_COUNTDOWN_MINS")]
        [LocalizedDescription("OPTION_COUNTDOWN_MINS_D")]
        [ItemsSource(typeof(CountdownMinsItems))]
        public string CountdownMinutesStr
        {
            get
            {
                // Only 1 to 4 have their own text; any other value, such as 0, 6 or a negative
                // number, displays as five minutes while _countdownMins keeps the real value. For
                // example, a stored 10 shows five minutes, but Save writes 10 back unless a choice
                // is made in the grid.
                if (_countdownMins == 1)
                {
                    return Resources.COUNTDOWN_1_MIN;
                }
                else if (_countdownMins == 2)
                {
                    return Resources.COUNTDOWN_2_MINS;
                }
                else if (_countdownMins == 3)
                {
                    return Resources.COUNTDOWN_3_MINS;
                }
                else if (_countdownMins == 4)
                {
                    return Resources.COUNTDOWN_4_MINS;
                }
                else //default 5 mins
                {
                    return Resources.COUNTDOWN_5_MINS;
                }
            }

            set
            {
                // Decodes the chosen text to 1 to 4 minutes. Anything else, including the
                // five-minute text, sets DEF_COUNTDOWN_MINS.
                if (value.Equals(Resources.COUNTDOWN_1_MIN, StringComparison.Ordinal))
                {
                    _countdownMins = 1;
                }
                else if (value.Equals(Resources.COUNTDOWN_2_MINS, StringComparison.Ordinal))
                {
                    _countdownMins = 2;
                }
                else if (value.Equals(Resources.COUNTDOWN_3_MINS, StringComparison.Ordinal))
                {
                    _countdownMins = 3;
                }
                else if (value.Equals(Resources.COUNTDOWN_4_MINS, StringComparison.Ordinal))
                {
                    _countdownMins = 4;
                }
                else //default 5 mins
                {
                    _countdownMins = DEF_COUNTDOWN_MINS;
                }
            }
        }

        [Browsable(false)]
        public CountdownSize CountdownSize
        {
            get
            {
                return _countdownSize;
            }

            set
            {
                _countdownSize = value;
            }
        }

        [Category]
        [PropertyOrder(4)]
        [LocalizedDisplayName("OPTION_COUNTDOWN_SIZE")]
        [LocalizedDescription("OPTION_COUNTDOWN_SIZE_D")]
        [ItemsSource(typeof(CountdownSizeSource))]
        public string CountdownSizeStr
        {
            get
            {
                // Any value other than Small or Large, including an undefined integer cast to the
                // enum, displays as medium.
                if (_countdownSize == CountdownSize.Small)
                {
                    return Resources.COUNTDOWN_SMALL;
                }
                else if (_countdownSize == CountdownSize.Large)
                {
                    return Resources.COUNTDOWN_LARGE;
                }
                else //medium
                {
                    return Resources.COUNTDOWN_MEDIUM;
                }
            }

            set
            {
                // Unrecognised text falls back to Medium, the same value as DEF_COUNTDOWN_SZ.
                if (value.Equals(Resources.COUNTDOWN_SMALL, StringComparison.Ordinal))
                {
                    _countdownSize = CountdownSize.Small;
                }
                else if (value.Equals(Resources.COUNTDOWN_LARGE, StringComparison.Ordinal))
                {
                    _countdownSize = CountdownSize.Large;
                }
                else
                {
                    _countdownSize = CountdownSize.Medium;
                }
            }
        }

        [Browsable(false)]
        public CountdownTheme CountdownTheme
        {
            get
            {
                return _countdownTheme;
            }

            set
            {
                _countdownTheme = value;
            }
        }

        [Category]
        [PropertyOrder(5)]
        [LocalizedDisplayName("OPTION_COUNTDOWN_THEME")]
        [LocalizedDescription("OPTION_COUNTDOWN_THEME_D")]
        [ItemsSource(typeof(CountdownThemeSource))]
        public string CountdownThemeStr
        {
            get
            {
                // Any value other than Soft or Bright displays as warm, the same as
                // DEF_COUNTDOWN_THEME.
                if (_countdownTheme == CountdownTheme.Soft)
                {
                    return Resources.COUNTDOWN_THEME_SOFT;
                }
                else if (_countdownTheme == CountdownTheme.Bright)
                {
                    return Resources.COUNTDOWN_THEME_BRIGHT;
                }
                else //warm
                {
                    return Resources.COUNTDOWN_THEME_WARM;
                }
            }

            set
            {
                // Unrecognised text falls back to Warm.
                if (value.Equals(Resources.COUNTDOWN_THEME_SOFT, StringComparison.Ordinal))
                {
                    _countdownTheme = CountdownTheme.Soft;
                }
                else if (value.Equals(Resources.COUNTDOWN_THEME_BRIGHT, StringComparison.Ordinal))
                {
                    _countdownTheme = CountdownTheme.Bright;
                }
                else
                {
                    _countdownTheme = CountdownTheme.Warm;
                }
            }
        }
        #endregion

        #region private methods

        /// <summary>
        /// Turns a stored integer into a size only when Enum.IsDefined confirms it names a member.
        /// An integer with no matching member yields DEF_COUNTDOWN_SZ instead of an undefined enum
        /// value.
        /// </summary>
        private CountdownSize IntToCountdownSize(int countdownSize)
        {
            CountdownSize size = DEF_COUNTDOWN_SZ;
            if(Enum.IsDefined(typeof(CountdownSize), countdownSize))
            {
                size = (CountdownSize)countdownSize;
            }
            return size;
        }

        /// <summary>
        /// Same check as for size, falling back to DEF_COUNTDOWN_THEME.
        /// </summary>
        private CountdownTheme IntToCountdownTheme(int theme)
        {
            CountdownTheme countdownTheme = DEF_COUNTDOWN_THEME;
            if(Enum.IsDefined(typeof(CountdownTheme), theme))
            {
                countdownTheme = (CountdownTheme)theme;
            }
            return countdownTheme;
        }

        /// <summary>
        /// Same check, falling back to DEF_COUNTDOWN_POS, the zero value.
        /// </summary>
        private CountdownPosition IntToCountdownPos(int pos)
        {
            CountdownPosition countdownPos = DEF_COUNTDOWN_POS;
            if(Enum.IsDefined(typeof(CountdownPosition), pos))
            {
                countdownPos = (CountdownPosition)pos;
            }
            return countdownPos;
        }

        #endregion

        #region public methods
        /// <summary>
        /// Writes the typed properties, not the display strings, so the settings hold the enum
        /// integers and the raw minute count.
        /// </summary>
        public override void Save()
        {
            Settings.Default.ShowCountdown = EnableCountdown;
            Settings.Default.ShowCountdownDial = ShowCountdownDial;
            Settings.Default.CountdownMins = CountdownMinutes;
            Settings.Default.CountdownSize = (int)CountdownSize;
            Settings.Default.CountdownTheme = (int)CountdownTheme;
            Settings.Default.CountdownOverlay = CountdownOverlay;
            Settings.Default.CountdownPos = (int)CountdownPos;
        }

        /// <summary>
        /// Minutes are copied unchecked, while size, theme and position pass through the conversion
        /// helpers. The display strings are not stored; each read derives them again from the
        /// fields.
        /// </summary>
        public override void Load()
        {
            EnableCountdown = Settings.Default.ShowCountdown;
            ShowCountdownDial = Settings.Default.ShowCountdownDial;
            CountdownMinutes = Settings.Default.CountdownMins;
            CountdownSize = IntToCountdownSize(Settings.Default.CountdownSize);
            CountdownTheme = IntToCountdownTheme(Settings.Default.CountdownTheme);
            CountdownOverlay = Settings.Default.CountdownOverlay;
            CountdownPos = IntToCountdownPos(Settings.Default.CountdownPos);

        }

        #endregion 
    }
}
