/*
 * Backs the lyrics-display page of the options grid, where each layout choice is stored as an
 * integer but edited as a localized string. The hidden Value properties hold the numbers that Load
 * reads from the application settings and Save writes back to them. The visible string properties
 * turn those numbers into drop-down labels and parse a chosen label back into a number. The font
 * family is kept in settings as text and rebuilt as a FontFamily on Load.
 */
using System;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
using System.ComponentModel;
using SoundBox2014.Properties;

namespace SoundBox2014.AppOptions
{
    /// <summary>
    /// Holds app options for the song screen appearance
    /// </summary>
    class AppOptionsFolioLyrics : AppOptionsBase
    {
        /// <summary>
        /// Hidden from the grid, these integers are the stored form; the string properties below
        /// are views onto them, so setting either side changes the same value.
        /// </summary>
        [Browsable(false)]
        public int LyricsWidthPercentValue { get; set; }
        [Browsable(false)]
        public int LyricsHeightPercentValue { get; set; }
        [Browsable(false)]
        public int LyricsHorzAlignValue { get; set; }
        [Browsable(false)]
        public int LyricsVertAlignValue { get; set; }
        [Browsable(false)]
        public int LyricsThemeValue { get; set; }

        [Category]
        [PropertyOrder(1)]
        [LocalizedDisplayName("OPTION_LYRICS_FONT_FAMILY")]
        [LocalizedDescription("OPTION_LYRICS_FONT_FAMILY_D")]
        public System.Windows.Media.FontFamily LyricsFontFamily { get; set; }

        [Category]
        [PropertyOrder(2)]
        [LocalizedDisplayName("OPTION_LYRICS_WIDTH_PC")]
        [LocalizedDescription("OPTION_LYRICS_WIDTH_PC_D")]
        [ItemsSource(typeof(LyricsMeasurementPercentSource))]
        public string LyricsWidthPercent
        {
            // Renders the number with a percent sign, so 80 becomes "80%".
            get { return string.Format("{0}%", LyricsWidthPercentValue); }
            set
            {
                int i;
                // Drops the last character, taken to be the percent sign, and parses the rest, so
                // "80%" gives 80. If parsing fails the old value is kept. An empty string makes
                // Substring throw because the length becomes -1.
                if (int.TryParse(value.Substring(0, value.Length - 1), out i))
                    LyricsWidthPercentValue = i;
            }
        }

        [Category]
        [PropertyOrder(3)]
        [LocalizedDisplayName("OPTION_LYRICS_HEIGHT_PC")]
        [LocalizedDescription("OPTION_LYRICS_HEIGHT_PC_D")]
        [ItemsSource(typeof(LyricsMeasurementPercentSource))]
        public string LyricsHeightPercent
        {
            get { return string.Format("{0}%", LyricsHeightPercentValue); }
            set
            {
                int i;
                // Same parsing as the width: the trailing character is removed, and text that does
                // not parse leaves the height unchanged.
                if (int.TryParse(value.Substring(0, value.Length - 1), out i))
                    LyricsHeightPercentValue = i;
            }
        }

        [Category]
        [PropertyOrder(4)]
        [LocalizedDisplayName("OPTION_LYRICS_H_ALIGN")]
        [LocalizedDescription("OPTION_LYRICS_H_ALIGN_D")]
        [ItemsSource(typeof(LyricsHorzAlignSource))]
        public string LyricsHorzAlign
        {
            get
            {
                // Stored codes are 0 for left, 1 for centre and 2 for right; any other number is
                // shown as centre.
                switch (LyricsHorzAlignValue)
                {
                    case 0:
                        return Resources.LYRICS_LEFT;
                    case 2:
                        return Resources.LYRICS_RIGHT;
                    default:
                        return Resources.LYRICS_CENTRE;
                }
            }
            set
            {
                // Unrecognised labels fall back to 1, so a set through this property always leaves
                // 0, 1 or 2.
                if (value.Equals(Resources.LYRICS_LEFT))
                    LyricsHorzAlignValue = 0;
                else if (value.Equals(Resources.LYRICS_RIGHT))
                    LyricsHorzAlignValue = 2;
                else
                    LyricsHorzAlignValue = 1;
            }
        }

        [Category]
        [PropertyOrder(5)]
        [LocalizedDisplayName("OPTION_LYRICS_V_ALIGN")]
        [LocalizedDescription("OPTION_LYRICS_V_ALIGN_D")]
        [ItemsSource(typeof(LyricsVertAlignSource))]
        public string LyricsVertAlign
        {
            get
            {
                // Uses 0 for top and 2 for bottom, matching the horizontal codes, with every other
                // number shown as centre.
                switch (LyricsVertAlignValue)
                {
                    case 0:
                        return Resources.LYRICS_TOP;
                    case 2:
                        return Resources.LYRICS_BOTTOM;
                    default:
                        return Resources.LYRICS_CENTRE;
                }
            }
            set
            {
                // Shares the centre resource string with horizontal alignment; anything that is
                // not the top or bottom label stores 1.
                if (value.Equals(Resources.LYRICS_TOP))
                    LyricsVertAlignValue = 0;
                else if (value.Equals(Resources.LYRICS_BOTTOM))
                    LyricsVertAlignValue = 2;
                else
                    LyricsVertAlignValue = 1;
            }
        }
        [Category]
        [PropertyOrder(6)]
        [LocalizedDisplayName("OPTION_LYRICS_THEME")]
        [LocalizedDescription("OPTION_LYRICS_THEME_D")]
        [ItemsSource(typeof(LyricsThemeSource))]
        public string LyricsTheme
        {
            get
            {
                // Only 1 selects black; 0 and every other stored number display as aubergine.
                switch (LyricsThemeValue)
                {
                    case 1:
                        return Resources.LYRICS_THEME_BLACK;
                    default:
                        return Resources.LYRICS_THEME_AUBERGINE;
                }
            }
            set
            {
                // Any label other than black stores 0, the aubergine code.
                if (value.Equals(Resources.LYRICS_THEME_BLACK))
                    LyricsThemeValue = 1;
                else
                    LyricsThemeValue = 0;
            }
        }

        public override void Save()
        {
            Properties.Settings.Default.FolioLyricsHorzAlign = LyricsHorzAlignValue;
            Properties.Settings.Default.FolioLyricsWidthPercentage = LyricsWidthPercentValue;
            Properties.Settings.Default.FolioLyricsHeightPercentage = LyricsHeightPercentValue;
            // The font is kept as its string form, which Load passes back to the FontFamily
            // constructor; LyricsFontFamily must be non-null here or ToString throws.
            Properties.Settings.Default.FolioLyricsFontFamily = LyricsFontFamily.ToString();
            Properties.Settings.Default.FolioLyricsVertAlign = LyricsVertAlignValue;
            Properties.Settings.Default.FolioLyricsTheme = LyricsThemeValue;
        }

        public override void Load()
        {
            LyricsHorzAlignValue = Properties.Settings.Default.FolioLyricsHorzAlign;
            LyricsWidthPercentValue = Properties.Settings.Default.FolioLyricsWidthPercentage;
            LyricsHeightPercentValue = Properties.Settings.Default.FolioLyricsHeightPercentage;
            // Rebuilds the font from the saved text; the other values are copied as raw numbers
            // without being checked against the codes the string properties expect.
            LyricsFontFamily =
                new System.Windows.Media.FontFamily(Properties.Settings.Default.FolioLyricsFontFamily);
            LyricsVertAlignValue = Properties.Settings.Default.FolioLyricsVertAlign;
            LyricsThemeValue = Properties.Settings.Default.FolioLyricsTheme;
        }

        /// <summary>
        /// Nested and private, so only this class can name it, here through the LyricsTheme
        /// attribute; the order of the two labels is the drop-down order.
        /// </summary>
        private class LyricsThemeSource : IItemsSource
        {
            /// <summary>
            /// Return values for the drop down list
            /// </summary>
            /// <returns>A list of strings</returns>
            public Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection GetValues()
            {
                Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection itemCollection =
                            new Xceed.Wpf.Toolkit.PropertyGrid.Attributes.ItemCollection();

                // Add Items to the ComboBox
                itemCollection.Add(Resources.LYRICS_THEME_AUBERGINE);
                itemCollection.Add(Resources.LYRICS_THEME_BLACK);


                return itemCollection;
            }
        }

    }
}
