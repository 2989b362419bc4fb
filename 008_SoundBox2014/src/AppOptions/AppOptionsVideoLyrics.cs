using SoundBox2014.Properties;
using System;
using System.ComponentModel;
using System.Linq;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace SoundBox2014.AppOptions
{
    /// <summary>
    /// Options page for lyrics drawn over video. The numeric values are persisted, and the string
    /// properties present them in the grid.
    /// </summary>
    class AppOptionsVideoLyrics : AppOptionsBase
    {
        #region Persisted options - not exposed

        /// <summary>
        /// Size of the video lyrics display as a percentage
        /// </summary>
        [Browsable(false)]
        public int VideoLyricsSizePercentValue
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Horizontal alignment to use when displaying video lyrics
        /// </summary>
        [Browsable(false)]
        public int VideoLyricsHorzAlignValue
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the vertical alignment to use when displaying video lyrics
        /// </summary>
        [Browsable(false)]
        public int VideoLyricsVertAlignValue
        {
            get;
            set;
        }

        #endregion

        #region Exposed options

        /// <summary>
        /// Gets or sets the percentage of the screen that the video should use for displaying lyrics
        /// </summary>
        [Category("Lyrics")]
        [PropertyOrderAttribute(1)]
        [LocalizedDisplayName("OPTION_VIDEO_LYRICS_SIZE_PC")]
        [LocalizedDescription("OPTION_VIDEO_LYRICS_SIZE_PC_D")]
        [ItemsSource(typeof(VideoLyricsMeasurementPercentSource))]
        public string VideoLyricsSizePercent
        {
            get
            {
                // Shown as text such as "110%" so it matches an entry from
                // VideoLyricsMeasurementPercentSource.
                return VideoLyricsSizePercentValue + "%";
            }
            set
            {
                int percent;
                // Strips the trailing "%" and parses the rest. Unparseable text leaves the value
                // unchanged, and an empty string makes Substring throw.
                if (int.TryParse(value.Substring(0, value.Length - 1), out percent))
                {
                    VideoLyricsSizePercentValue = percent;
                }
            }
        }

        /// <summary>
        /// Gets or sets the Horizontal alignment to use when displaying video lyrics
        /// </summary>
        [Category("Lyrics")]
        [PropertyOrderAttribute(2)]
        [LocalizedDisplayName("OPTION_VIDEO_LYRICS_H_ALIGN")]
        [LocalizedDescription("OPTION_VIDEO_LYRICS_H_ALIGN_D")]
        [ItemsSource(typeof(LyricsHorzAlignSource))]
        public string VideoLyricsHorzAlign
        {
            get
            {
                // Uses the same numbering as the scrolling lyrics alignment: 0 left, 1 centre, 2
                // right, with unknown values shown as centre.
                switch (VideoLyricsHorzAlignValue)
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
                if (value.Equals(Properties.Resources.LYRICS_LEFT))
                {
                    VideoLyricsHorzAlignValue = 0;
                }
                else if (value.Equals(Properties.Resources.LYRICS_RIGHT))
                {
                    VideoLyricsHorzAlignValue = 2;
                }
                else
                {
                    VideoLyricsHorzAlignValue = 1;
                }  
            }
        }

        /// <summary>
        /// Gets or sets the vertical alignment to use when displaying video lyrics
        /// </summary>
        [Category("Lyrics")]
        [PropertyOrderAttribute(3)]
        [LocalizedDisplayName("OPTION_VIDEO_LYRICS_V_ALIGN")]
        [LocalizedDescription("OPTION_VIDEO_LYRICS_V_ALIGN_D")]
        [ItemsSource(typeof(LyricsVertAlignSource))]
        public string VideoLyricsVertAlign
        {
            get
            {
                // 0 is top and 2 is bottom; any other value, including an unexpected stored one,
                // is shown as centre.
                switch (VideoLyricsVertAlignValue)
                {
                    case 0:
                        return Properties.Resources.LYRICS_TOP;
                    case 2:
                        return Properties.Resources.LYRICS_BOTTOM;
                    default:
                        return Properties.Resources.LYRICS_CENTRE;
                }
            }
            set
            {
                // Only the exact top or bottom resource strings are recognised; anything else is
                // stored as centre (1).
                if (value.Equals(Properties.Resources.LYRICS_TOP))
                {
                    VideoLyricsVertAlignValue = 0;
                }
                else if (value.Equals(Properties.Resources.LYRICS_BOTTOM))
                {
                    VideoLyricsVertAlignValue = 2;
                }
                else
                {
                    VideoLyricsVertAlignValue = 1;
                }  
            }
        }

        #endregion

        #region Overriden members

        /// <summary>
        /// Saves the options
        /// </summary>
        public override void Save()
        {
            Settings.Default.VideoLyricsHorzAlign = VideoLyricsHorzAlignValue;
            Settings.Default.VideoLyricsVertAlign = VideoLyricsVertAlignValue;
            Settings.Default.VideoLyricsSizePercentage = VideoLyricsSizePercentValue;
        }

        /// <summary>
        /// Loads the options
        /// </summary>
        public override void Load()
        {
            // Values are loaded as stored, with no range check; the getters map unknown alignment
            // numbers to centre.
            VideoLyricsHorzAlignValue = Settings.Default.VideoLyricsHorzAlign;
            VideoLyricsVertAlignValue = Settings.Default.VideoLyricsVertAlign;
            VideoLyricsSizePercentValue = Settings.Default.VideoLyricsSizePercentage;
        }

        #endregion

        #region VideoLyricsMeasurementPercentSource

        /// <summary>
        /// This differs from the lyrics measurement percent source because it allows sizes greater than 100% for videos
        /// </summary>
        class VideoLyricsMeasurementPercentSource
        : IItemsSource
        {
            public ItemCollection GetValues()
            {
                ItemCollection col = new ItemCollection();
                // Eight entries from 30% to 100% in steps of 10, the same as the scrolling-lyrics
                // list, before the larger sizes are added.
                for (int i = 30; i <= 100; i += 10)
                {
                    col.Add((i + "%"));
                }

                // Allow video to be displayed larger than the lyric area
                col.Add((105 + "%"));
                // The list ends at 110%, so the grid never offers a size beyond that.
                col.Add((110 + "%"));

                return col;
            }
        }

        #endregion
    }
}
