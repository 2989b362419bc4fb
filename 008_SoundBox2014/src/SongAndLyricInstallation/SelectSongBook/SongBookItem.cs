/*
 * A list item pairing a display name with the SongTypeInstalled value it stands for.
 */
using System.Security.Policy;
using SoundBox2014.SongAndLyricInstallation.Models;

namespace SoundBox2014.SongAndLyricInstallation.SelectSongBook
{
    class SongBookItem
    {
        public string Name { get; set; }
        public SongTypeInstalled SongType { get; set; }
    }
}
