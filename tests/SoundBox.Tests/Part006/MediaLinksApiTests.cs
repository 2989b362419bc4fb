/*
 * Points the media-links API at a LocalContentServer by setting the SOUNDBOX_MEDIA_LINKS_API
 * environment variable. It then checks two things. Lyric2017Timings reads per-song JSON markers
 * for language "E". Lyrics2017.Get joins EPUB paragraphs, matched by their data-pid, to those
 * markers. The constructor runs before every test: it starts a server over a fresh served folder,
 * sets the variable, and writes the media files. Dispose stops the server, clears the variable,
 * and removes the folder.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using SoundBox.Lyrics2017;
using SoundBox.Lyrics2017.Timings;
using Xunit;

namespace SoundBox.Tests.Part006
{
    /// <summary>
    /// Timings and lyrics read through the media-links API, answered by the local content server
    /// from the files in a temp folder. One collection, as SOUNDBOX_MEDIA_LINKS_API is process-wide.
    /// </summary>
    [Collection("PROCESS_SETTINGS")]
    public class MediaLinksApiTests : IDisposable
    {
        /// <summary>
        /// The root holds both the served folder and the Lyrics folder created by
        /// Get_JoinsTheEpubParagraphsToTheirTimings.
        /// </summary>
        private readonly string _root = Directory.CreateTempSubdirectory("sb006").FullName;
        private readonly LocalContentServer.LocalContentServer _server;

        public MediaLinksApiTests()
        {
            var served = Directory.CreateDirectory(Path.Combine(_root, "served")).FullName;
            // Start returns the server itself, so it can be stored in a single step.
            _server = new LocalContentServer.LocalContentServer(served).Start();
            // The variable has to be set before any Lyric2017Timings or Lyrics2017 object is built
            // in a test.
            Environment.SetEnvironmentVariable("SOUNDBOX_MEDIA_LINKS_API", _server.MediaLinksApiUrl);

            // Song 3 has timings for paragraphs 4 and 5; song 2 has none; the archive is track 0.
            File.WriteAllText(Path.Combine(served, "sjjm_E_003.mp3"), "audio");
            // Times are written as h:mm:ss.fff, and the docid is a JSON number.
            File.WriteAllText(Path.Combine(served, "sjjm_E_003.mp3.json"),
                "{\"title\":\"3. Our Strength\",\"docid\":1102017803,\"markers\":{\"markers\":[" +
                "{\"mepsParagraphId\":4,\"startTime\":\"0:00:12.250\",\"duration\":\"0:00:20.000\"}," +
                "{\"mepsParagraphId\":5,\"startTime\":\"0:01:23.450\",\"duration\":\"0:00:09.500\"}]}}");
            File.WriteAllText(Path.Combine(served, "sjjm_E_002.mp3"), "audio");
            File.WriteAllText(Path.Combine(served, "sjjm_E.mp3.zip"), "zip");
        }

        public void Dispose()
        {
            _server.Dispose();
            Environment.SetEnvironmentVariable("SOUNDBOX_MEDIA_LINKS_API", null);
            Directory.Delete(_root, true);
        }

        [Fact]
        public void Timings_AreReadFromTheApiJson()
        {
            var timings = new Lyric2017Timings("E");

            Assert.True(timings.TimingsExist());
            // Song 2 has an mp3 but no JSON, and the zip is not a song, so only 3 is listed.
            Assert.Equal(new[] { 3 }, timings.GetSongNumbers());
            Assert.Null(timings.GetTiming(2));

            var song = timings.GetTiming(3);
            Assert.Equal("3. Our Strength", song.SongTitle);
            // The numeric docid is exposed as a string.
            Assert.Equal("1102017803", song.DocId);
            var lines = song.LineTimings.ToArray();
            Assert.Equal(new[] { 4, 5 }, lines.Select(x => x.ParaId));
            // 0:00:12.250 gives 12250 ms, and 0:01:23.450 gives 60000 + 23000 + 450 = 83450 ms.
            Assert.Equal(new[] { 12250, 83450 }, lines.Select(x => x.StartTimeMs));
            Assert.Equal(new[] { 20000, 9500 }, lines.Select(x => x.DurationMs));
        }

        [Fact]
        public void Get_JoinsTheEpubParagraphsToTheirTimings()
        {
            var lyricsFolder = Directory.CreateDirectory(Path.Combine(_root, "Lyrics")).FullName;
            // With no EPUB in the lyrics folder yet, Get gives null even though timings exist.
            Assert.Null(new SoundBox.Lyrics2017.Lyrics2017(lyricsFolder).Get(3));

            // The entry is named after the docid 1102017803 in song 3's JSON.
            using (var zip = ZipFile.Open(Path.Combine(lyricsFolder, "sjj_E.epub"), ZipArchiveMode.Create))
            using (var writer = new StreamWriter(zip.CreateEntry("OEBPS/1102017803.xhtml").Open()))
            {
                writer.Write("<html xmlns=\"http://www.w3.org/1999/xhtml\"><head><title>3 Our Strength</title></head><body>" +
                             "<h1 data-pid=\"1\">3</h1><p class=\"themeScrp\" data-pid=\"2\">(Psalm 28:7)</p>" +
                             "<p data-pid=\"3\">Not sung</p>" +
                             "<p data-pid=\"4\">1. First <span>line</span><br/>second   line</p>" +
                             "<div class=\"chorus\"><p data-pid=\"5\">Chorus line</p></div></body></html>");
            }

            var song = new SoundBox.Lyrics2017.Lyrics2017(lyricsFolder).Get(3);

            Assert.Equal(3, song.Number);
            // The leading song number is cut from the document title "3 Our Strength".
            Assert.Equal("Our Strength", song.Title);
            // The themeScrp paragraph becomes the theme rather than a sung paragraph.
            Assert.Equal("(Psalm 28:7)", song.Theme);
            // Only paragraphs 4 and 5, the ones with timings, are kept; the heading (1), the theme
            // (2) and the untimed paragraph (3) are left out.
            Assert.Equal(2, song.Paragraphs.Count);
            // The <br/> splits the paragraph into lines, span text is merged into its line, and a
            // run of spaces becomes one space.
            Assert.Equal(new[] { "1. First line", "second line" }, song.Paragraphs[0].Lines);
            // The end is start plus duration: 12250 + 20000 = 32250.
            Assert.Equal((12250, 32250), (song.Paragraphs[0].StartMs, song.Paragraphs[0].EndMs));
            Assert.Equal("Chorus line", song.Paragraphs[1].GetLine(0));
            // The chorus paragraph inside its div is still matched: 83450 + 9500 = 92950.
            Assert.Equal((83450, 92950), (song.Paragraphs[1].StartMs, song.Paragraphs[1].EndMs));
            // Song 2 has no timings, so it gives null even with the EPUB present.
            Assert.Null(new SoundBox.Lyrics2017.Lyrics2017(lyricsFolder).Get(2));
        }
    }
}
