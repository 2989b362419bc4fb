/*
 * Pairs an MP3 song archive's URL with its SongArchiveMusicType.
 */
using System;
using SoundBox2014.SongAndLyricInstallation.Enums;

namespace SoundBox2014.SongAndLyricInstallation.Models
{
    class Mp3SongArchive
    {
        public Uri Url { get; set; }
        public SongArchiveMusicType MusicArchiveType { get; set; }
    }
}
