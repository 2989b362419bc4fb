/*
 * Checks how meeting songs and timers are read from an XML file served by a local content server,
 * how old lyric files are reshaped by their control file, and two song timing values. The
 * constructor starts a LocalContentServer over a 'served' folder. It then passes a Songs folder
 * and the server's base address to SongsTestHost.Use. Dispose stops the server, hands
 * SongsTestHost a folder that is never created and removes the temporary root.
 */
using System;
using System.IO;
using System.Linq;
using SoundBox2014.AutofillSongs;
using SoundBox2014.SongAndLyricInstallation.Models;
using SoundBox2014.SongLyrics;
using Xunit;

namespace SoundBox.Tests.Part008.Songs
{
    /// <summary>
    /// Today's songs and timers from mtg_songs_1.xml on the data host; the old lyric files and
    /// their control file in the songs folder's Lyrics folder.
    /// </summary>
    [Collection("PROCESS_SETTINGS")]
    public class MeetingSongsAndLyricsTests : IDisposable
    {
        private readonly string _root = Directory.CreateTempSubdirectory("sb008mtg").FullName;
        private readonly LocalContentServer.LocalContentServer _server;

        public MeetingSongsAndLyricsTests()
        {
            _server = new LocalContentServer.LocalContentServer(Directory.CreateDirectory(Path.Combine(_root, "served")).FullName).Start();
            SongsTestHost.Use(Path.Combine(_root, "Songs"), _server.BaseUrl);
        }

        public void Dispose()
        {
            _server.Dispose();
            SongsTestHost.Use(Path.Combine(_root, "gone"));
            Directory.Delete(_root, true);
        }

        [Fact]
        public void MeetingSongs_ForTheDateAndSongBook_WithTimers()
        {
            // One meeting with a song list for each book. The New2017 list has uneven spacing that
            // must still split into numbers. There are two timers, and only the second has a bell.
            File.WriteAllText(Path.Combine(_root, "served", "mtg_songs_1.xml"),
                "<mtgSongs><meeting date=\"2017-11-08\"><songs book=\"New2017\">24,89, 127</songs><songs book=\"Old\">12</songs>" +
                "<timer name=\"timerL1\" minutes=\"10\"/><timer name=\"timerM1\" minutes=\"2\" bell=\"true\"/></meeting></mtgSongs>");

            // An evening time on the meeting's date still finds the meeting, as does midnight
            // below.
            var result = new MeetingSongsAndTimersFinder(SongTypeInstalled.New2017).GetSongNumbersAndTimersForToday(new DateTime(2017, 11, 8, 19, 0, 0));

            Assert.Equal(new[] { 24, 89, 127 }, result.SongNos);
            // Timers are keyed by their name attribute, and a timer without a bell attribute reads
            // as false.
            Assert.Equal(2, result.TimersCount);
            Assert.Equal(10, result.TimerValues["timerL1"].TimerMinutes);
            Assert.False(result.TimerValues["timerL1"].UseBell);
            Assert.True(result.TimerValues["timerM1"].UseBell);
            Assert.Equal(new[] { 12 }, new MeetingSongsAndTimersFinder(SongTypeInstalled.Old).GetSongNumbersAndTimersForToday(new DateTime(2017, 11, 8)).SongNos);
            // The next day has no meeting, so the result is null rather than an empty list.
            Assert.Null(new MeetingSongsAndTimersFinder(SongTypeInstalled.Old).GetSongNumbersAndTimersForToday(new DateTime(2017, 11, 9)));
        }

        [Fact]
        public void OldLyrics_AreReadAndReshapedByTheControlFile()
        {
            var lyrics = Directory.CreateDirectory(Path.Combine(_root, "Songs", "Lyrics")).FullName;
            var manager = new LyricsManager();
            // Before the Lyrics folder holds any files, both lookups give null.
            Assert.Null(manager.GetLyricsForSong(7));
            Assert.Null(manager.GetControlData().Get(7));

            // Old lyric files are named by the song number padded to three digits.
            File.WriteAllLines(Path.Combine(lyrics, "007.sblyric"),
                new[] { "7 Title", "", "First line of the verse, then more words here", "   second", "third" });
            File.WriteAllText(Path.Combine(lyrics, "control_1.xml"),
                "<root><songs scrollingDelay=\"3\"><song number=\"7\" fontSize=\"40\" autoSplitting=\"disabled\"><lines>" +
                "<line number=\"3\" forceSplit=\"true\"/><line number=\"5\" forcePara=\"true\"/></lines></song></songs></root>");

            var control = manager.GetControlData();
            var song = control.Get(7);
            Assert.Equal(3, control.ScrollingDelay);
            Assert.Equal(40, song.FontSize);
            Assert.Equal(Splitting.Disabled, song.AutoSplitting);
            // Line 3 split at its comma (both halves flush), line 4 indented, line 5 a new paragraph.
            Assert.Equal(new[] { "7 Title", "", "First line of the verse,", "then more words here", "   second", "", "third" },
                song.ConvertLines(manager.GetLyricsForSong(7)).ToArray());
        }

        [Fact]
        public void SongTimings_IntroAndFudge()
        {
            // The intro stays at 10 seconds for both 0 and 1000, while the fudge for 0 is zero.
            Assert.Equal(10, SongTimings.GetIntroSecs(0));
            Assert.Equal(10, SongTimings.GetIntroSecs(1000));
            Assert.Equal(0, SongTimings.GetFudgeSecs(0));
        }
    }
}
