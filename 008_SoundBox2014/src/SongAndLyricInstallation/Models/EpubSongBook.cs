/*
 * Pairs a song book's download URL with its EpubSongBookType.
 */
using System;
using SoundBox2014.SongAndLyricInstallation.Enums;

namespace SoundBox2014.SongAndLyricInstallation.Models
{
    class EpubSongBook
    {
        public Uri Url { get; set; }
        public EpubSongBookType SongBookType { get; set; }
    }
}
