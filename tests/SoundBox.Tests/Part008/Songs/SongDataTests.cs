/*
 * Checks that the songs folder counts as holding installed song books only when file names carry a
 * book's prefix, and which books those are. Each test gets its own temp folder through
 * SongsTestHost.Use. SongDataCache is cleared after files are written, because SongData answers
 * from that cache.
 */
using System;
using System.IO;
using System.Linq;
using SoundBox2014;
using SoundBox2014.SongAndLyricInstallation.Models;
using Xunit;

namespace SoundBox.Tests.Part008.Songs
{
    /// <summary>
    /// The installed song books read from tagged MP3s and MP4s in the songs folder.
    /// </summary>
    [Collection("PROCESS_SETTINGS")]
    public class SongDataTests : IDisposable
    {
        private readonly string _songs = Directory.CreateTempSubdirectory("sb008data").FullName;

        public SongDataTests() => SongsTestHost.Use(_songs);

        public void Dispose()
        {
            // Repoints the process-wide settings at a folder that does not exist before this one
            // is deleted, so later tests in the collection find no songs here.
            SongsTestHost.Use(Path.Combine(_songs, "gone"));
            Directory.Delete(_songs, true);
        }

        private void Song(string name, uint track, string title) => File.WriteAllBytes(Path.Combine(_songs, name), SongsTestHost.Mp3(track, title));

        // SongData's constructor reads ApplicationOptions (WPF types): followed through the code.
        [Fact]
        public void InstalledBooks_ByFileNamePrefix()
        {
            // An empty folder holds no books.
            Assert.False(SongData.SongsExist());
            Song("misc.mp3", 1, "1 - Not a song book file");
            SongDataCache.Clear();
            // A tagged MP3 whose file name has no book prefix still counts as no songs, even
            // though its title is shaped like a song title.
            Assert.False(SongData.SongsExist());

            Song("iasnm_E_001.mp3", 1, "1 - Jehovah's Attributes");
            Song("sjjm_E_001.mp3", 1, "1. Jehovah's Attributes");
            SongDataCache.Clear();

            Assert.True(SongData.SongsExist());
            // One file per prefix gives one book each. The expected array is in the enum's order,
            // Old before New2017.
            Assert.Equal(new[] { SongTypeInstalled.Old, SongTypeInstalled.New2017 }, SongData.GetSongBooksInstalled().OrderBy(b => b));
        }
    }
}
