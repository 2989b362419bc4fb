/*
 * Name, subtitle and optional duration describing a media item for display.
 */
using SoundBox.Core;

namespace SoundBox2014.MediaPage
{
    class MediaDisplayData
    {
        public string Name { get; set; }
        public string Subtitle { get; set; }
        public int? Duration { get; set; }
    }
}
