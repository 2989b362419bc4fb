/*
 * Holds the download URL of a single MP4 song.
 */
using System;

namespace SoundBox2014.SongAndLyricInstallation.Models
{
    class Mp4Song
    {
        public Uri Url { get; set; }
    }
}
