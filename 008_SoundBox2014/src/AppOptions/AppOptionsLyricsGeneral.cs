/*
 * Holds the general song-screen switches shown in the options grid, and Load and Save copy its
 * three flags between the grid and the application settings.
 */
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
using System.ComponentModel;
using SoundBox2014.Properties;

namespace SoundBox2014.AppOptions
{
    /// <summary>
    /// Holds app options for the song screen general
    /// </summary>
    class AppOptionsLyricsGeneral : AppOptionsBase
    {
        [Category]
        [PropertyOrder(1)]
        [LocalizedDisplayName("OPTION_LYRICS_SHOW")]
        [LocalizedDescription("OPTION_LYRICS_SHOW_D")]
        public bool ShowLyrics { get; set; }

        [Category]
        [PropertyOrder(3)]
        [LocalizedDisplayName("OPTION_LYRICS_OVERRIDE_IMAGE")]
        [LocalizedDescription("OPTION_LYRICS_OVERRIDE_IMAGE_D")]
        public bool LyricsOverrideImage { get; set; }

        [Category]
        [PropertyOrder(2)]
        [LocalizedDisplayName("OPTION_LYRICS_SHOW_CB")]
        [LocalizedDescription("OPTION_LYRICS_SHOW_CB_D")]
        public bool LyricsShowCheckboxes { get; set; }

        /// <summary>
        /// Hidden from the grid and not part of Save or Load: it reads and writes the setting
        /// directly, so changes are stored in the settings object at once.
        /// </summary>
        [Browsable(false)]
        public int CurrentSongBookIndex
        {
            get { return Properties.Settings.Default.CurrentSongBookIndex; }
            set { Properties.Settings.Default.CurrentSongBookIndex = value; }
        }

        /// <summary>
        /// Copies only the three visible flags, each to a setting with a different name, such as
        /// ShowLyrics to DisplaySongLyrics.
        /// </summary>
        public override void Save()
        {
            Settings.Default.DisplaySongLyrics = ShowLyrics;
            Settings.Default.LyricsOverrideImage = LyricsOverrideImage;
            Settings.Default.LyricsShowCheckboxes = LyricsShowCheckboxes;
        }

        public override void Load()
        {
            ShowLyrics = Settings.Default.DisplaySongLyrics;
            LyricsOverrideImage = Settings.Default.LyricsOverrideImage;
            LyricsShowCheckboxes = Settings.Default.LyricsShowCheckboxes;
        }

    }
}
