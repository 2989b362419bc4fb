using System;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
using System.Windows.Media;
using SoundBox2014.Properties;
using SoundBox2014.Local;

namespace SoundBox2014.AppOptions
{
    /// <summary>
    /// Options page for the scrolling lyrics display. Load copies user settings into these
    /// properties and Save writes them back, so edits in the grid persist only when Save is called.
    /// </summary>
    public class AppOptionsScrollingLyrics : AppOptionsBase
    {
        #region Max and Min values

        /// <summary>
        /// Lower bound checked by Validate; a stored size below this is replaced with 48.
        /// </summary>
        public const int MIN_LYRIC_FONT_SIZE = 18;

        /// <summary>
        /// Upper bound checked by Validate; a stored size above this is replaced with 48.
        /// </summary>
        public const int MAX_LYRIC_FONT_SIZE = 300;

        #endregion

        #region Member variables

        /// <summary>
        /// Records what percent of the lyrics area to use
        /// </summary>
        private int _lyricWidthPercent;

        /// <summary>
        /// store the _lyricsAlign value internally. 0 = left, 1 = centre, 2 = Right
        /// </summary>
        private int _lyricsAlign;

        #endregion

        #region Persisted properties

        /// <summary>
        /// Gets/sets the percentage of the lyrics zone that should be used
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int LyricsWidthPercentValue
        {
            get
            {
                return _lyricWidthPercent;
            }
            set
            {
                _lyricWidthPercent = value;
            }
        }

        /// <summary>
        /// Gets or sets the percentage of the lyrics zone that should be used
        /// </summary>
        [PropertyOrderAttribute(5)]
        [LocalizedDisplayName("OPTION_LYRICS_WIDTH_PC")]
        [LocalizedDescription("OPTION_LYRICS_WIDTH_PC_D")]
        [ItemsSource(typeof(LyricsMeasurementPercentSource))]
        public string LyricsWidthPercent
        {
            get
            {
                // Shown as text such as "70%" so it matches an entry from
                // LyricsMeasurementPercentSource.
                return _lyricWidthPercent + "%";
            }
            set
            {
                int percent;
                // Drops the last character, taken to be the "%" sign, so "70%" parses as 70. A
                // string that does not parse leaves the stored value unchanged, and an empty
                // string makes Substring throw.
                if (int.TryParse(value.Substring(0, value.Length - 1), out percent))
                {
                    _lyricWidthPercent = percent;
                }
            }
        }

        /// <summary>
        /// Gets or sets the horizontal alignment to use when displaying lyric
        /// </summary>
        [PropertyOrderAttribute(6)]
        [LocalizedDisplayName("OPTION_LYRICS_H_ALIGN")]
        [LocalizedDescription("OPTION_LYRICS_H_ALIGN_D")]
        [ItemsSource(typeof(LyricsHorzAlignSource))]
        public string LyricsAlign
        {
            get
            {
                // Any stored number other than 0 or 2, including an out-of-range value from
                // settings, is shown as centre.
                switch (_lyricsAlign)
                {
                    case 0:
                        return Properties.Resources.LYRICS_LEFT;
                    case 2:
                        return Properties.Resources.LYRICS_RIGHT;
                    default:
                        return Properties.Resources.LYRICS_CENTRE;
                }
            }
            set
            {
                // Compares against the localised resource text, so the value must be one of the
                // strings LyricsHorzAlignSource offers. Anything unrecognised is stored as centre
                // (1).
                if (value.Equals(Properties.Resources.LYRICS_LEFT))
                {
                    _lyricsAlign = 0;
                }
                else if (value.Equals(Properties.Resources.LYRICS_RIGHT))
                {
                    _lyricsAlign = 2;
                }
                else
                {
                    _lyricsAlign = 1;
                }
            }
        }

        /// <summary>
        /// Numeric form of LyricsAlign that is persisted; hidden from the grid so only the text
        /// choice is edited.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int LyricsAlignValue
        {
            get
            {
                return _lyricsAlign;
            }
            set
            {
                _lyricsAlign = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the lyric area be split into two equal areas for ease of reading
        /// </summary>
        [PropertyOrderAttribute(7)]
        [LocalizedDisplayName("OPTION_LYRICS_SPLIT")]
        [LocalizedDescription("OPTION_LYRICS_SPLIT_D")]
        public bool LyricsAllowSplit
        {
            get;
            set;
        }


        /// <summary>
        /// Gets or sets the font name for lyric text
        /// </summary>
        [PropertyOrderAttribute(1)]
        [LocalizedDisplayName("OPTION_LYRICS_FONT_FAMILY")]
        [LocalizedDescription("OPTION_LYRICS_FONT_FAMILY_D")]
        public FontFamily LyricsFontFamily
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the font size for lyrics
        /// </summary>
        [PropertyOrderAttribute(2)]
        [LocalizedDisplayName("OPTION_LYRICS_FONT_SIZE")]
        [LocalizedDescription("OPTION_LYRICS_FONT_SIZE_D")]
        public double LyricsFontSize
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the color to use for lyric text
        /// </summary>
        private readonly Color DEF_LYRICS_FONT_COLOR = Colors.White;
        [PropertyOrderAttribute(3)]
        [LocalizedDisplayName("OPTION_LYRICS_FONT_COLOR")]
        [LocalizedDescription("OPTION_LYRICS_FONT_COLOR_D")]
        public Color LyricsFontColor
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the color to use for the lyric background
        /// </summary>
        private readonly Color DEF_LYRICS_BACK_COLOR = Colors.Black;
        [PropertyOrderAttribute(4)]
        [LocalizedDisplayName("OPTION_LYRICS_BACK_COLOR")]
        [LocalizedDescription("OPTION_LYRICS_BACK_COLOR_D")]
        public Color LyricsBackColor
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether the title of th elyric should be displayed
        /// </summary>
        [PropertyOrderAttribute(8)]
        [LocalizedDisplayName("OPTION_LYRICS_SHOW_TITLE")]
        [LocalizedDescription("OPTION_LYRICS_SHOW_TITLE_D")]
        public bool ShowTitle
        {
            get;
            set;
        }

        #endregion

        #region Overriden members

        /// <summary>
        /// Loads the current settings
        /// </summary>
        public override void Load()
        {
            // The numeric backing values are loaded rather than the text properties, so the stored
            // numbers never depend on the current UI language.
            LyricsAlignValue = Settings.Default.LyricsAlign;
            LyricsWidthPercentValue = Settings.Default.LyricsWidthPercentage;
            LyricsAllowSplit = Settings.Default.LyricsAllowSplit;
            // The stored family name is passed straight to FontFamily; Save writes it back with
            // ToString so the same name round-trips.
            LyricsFontFamily = new FontFamily(Settings.Default.LyricsFontFamily);
            LyricsFontSize = Settings.Default.LyricsFontSize;
            // A missing or unparseable colour string falls back to white here and to black for the
            // background.
            LyricsFontColor = ColorFromString(Settings.Default.LyricsFontColor, DEF_LYRICS_FONT_COLOR);
            LyricsBackColor = ColorFromString(Settings.Default.LyricsBackColor, DEF_LYRICS_BACK_COLOR);
            ShowTitle = Settings.Default.DisplayScrollingLyricTitle;
        }

        /// <summary>
        /// Saves the current settings
        /// </summary>
        public override void Save()
        {
            Settings.Default.LyricsAlign = LyricsAlignValue;
            Settings.Default.LyricsWidthPercentage = LyricsWidthPercentValue;
            Settings.Default.LyricsAllowSplit = LyricsAllowSplit;
            Settings.Default.LyricsFontFamily = LyricsFontFamily.ToString();
            Settings.Default.LyricsFontSize = LyricsFontSize;
            Settings.Default.LyricsFontColor = ColorToString(LyricsFontColor);
            Settings.Default.LyricsBackColor = ColorToString(LyricsBackColor);
            Settings.Default.DisplayScrollingLyricTitle = ShowTitle;
        }

        #endregion

        #region Core methods

        /// <summary>
        /// Parses a colour string such as "#FF000000". Any parse failure or null result returns
        /// defColor instead of throwing, so a bad stored value cannot stop Load.
        /// </summary>
        private Color ColorFromString(string cStr, Color defColor)
        {
            Color c = defColor;

            try
            {
                // back to color
                object o = ColorConverter.ConvertFromString(cStr);
                if (o != null)
                {
                    c = (Color)o;
                }
            }
            catch (Exception)
            {
            }

            return c;
        }

        private string ColorToString(Color c)
        {
            // Writes alpha first, then red, green and blue as two hex digits each. For example,
            // opaque white becomes "#FFFFFFFF", a form ColorFromString can read back.
            return String.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", c.A, c.R, c.G, c.B);
        }

        /// <summary>
        /// If no options are specified, replaces them with default values
        /// </summary>
        public void Validate()
        {
            // Ensure the font size is within the allowable limits
            if (LyricsFontSize < AppOptionsScrollingLyrics.MIN_LYRIC_FONT_SIZE || LyricsFontSize > AppOptionsScrollingLyrics.MAX_LYRIC_FONT_SIZE)
            {
                // Out-of-range sizes are reset to a fixed 48 rather than clamped to the nearer
                // limit.
                LyricsFontSize = 48;
            }
        }

        #endregion
    }

    #region LyricsHorzAlignSource


    /// <summary>
    /// Choices for horizontal alignment in left, centre, right order; the strings must match the
    /// ones compared in the LyricsAlign setters.
    /// </summary>
    class LyricsHorzAlignSource
    : IItemsSource
    {
        public ItemCollection GetValues()
        {
            ItemCollection col = new ItemCollection();
            col.Add(Resources.LYRICS_LEFT);
            col.Add(Resources.LYRICS_CENTRE);
            col.Add(Resources.LYRICS_RIGHT);
            return col;
        }
    }

    #endregion

    #region LyricsVertAlignSource


    /// <summary>
    /// Choices for vertical alignment; the strings must match the ones compared in
    /// VideoLyricsVertAlign.
    /// </summary>
    class LyricsVertAlignSource
    : IItemsSource
    {
        public ItemCollection GetValues()
        {
            ItemCollection col = new ItemCollection();
            col.Add(Resources.LYRICS_TOP);
            col.Add(Resources.LYRICS_CENTRE);
            col.Add(Resources.LYRICS_BOTTOM);
            return col;
        }
    }

    #endregion

    #region LyricsMeasurementPercentSource

    /// <summary>
    /// Offers 30% to 100% in steps of 10, eight entries in all, each ending in "%" as the width
    /// setter expects.
    /// </summary>
    class LyricsMeasurementPercentSource
    : IItemsSource
    {
        public ItemCollection GetValues()
        {
            ItemCollection col = new ItemCollection();
            for (int i = 30; i <= 100; i += 10)
            {
                col.Add(i + "%");
            }
            return col;
        }
    }

    #endregion

}
