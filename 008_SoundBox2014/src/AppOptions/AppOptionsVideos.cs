using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
using System.ComponentModel;

namespace SoundBox2014.AppOptions
{
    /// <summary>
    /// Holds options related to videos
    /// </summary>
    class AppOptionsVideos : AppOptionsBase
    {
        /// <summary>
        /// Whether videos sit at the top of the presentation window rather than centred
        /// </summary>
        [Category]
        [PropertyOrder(0)]
        [LocalizedDisplayName("OPTION_MEDIA_ALIGN_VIDEO_TOP")]
        [LocalizedDescription("OPTION_MEDIA_ALIGN_VIDEO_TOP_D")]
        public bool AlignVideoTop { get; set; }

        /// <summary>
        /// Whether the video frame follows the position slider while it is dragged
        /// </summary>
        [Category]
        [PropertyOrder(1)]
        [LocalizedDisplayName("OPTION_MEDIA_VIDEO_SCRUBBING")]
        [LocalizedDescription("OPTION_MEDIA_VIDEO_SCRUBBING_D")]
        public bool VideoScrubbing { get; set; }

        public override void Save()
        {
            Properties.Settings.Default.AlignVideoTop = AlignVideoTop;
            Properties.Settings.Default.VideoScrubbing = VideoScrubbing;
        }

        public override void Load()
        {
            AlignVideoTop = Properties.Settings.Default.AlignVideoTop;
            VideoScrubbing = Properties.Settings.Default.VideoScrubbing;
        }
    }
}
