/*
 * Builds small EPUB archives with TestEpub and checks how EpubDoc turns song documents into lines
 * for each numbered style, and how Lyrics reads and writes per-song lyric files. Every song comes
 * out in the same shape: the title, then a blank line before each verse or chorus. The verse
 * number is stripped from the first line, continuation lines are indented by three spaces, and
 * chorus labels are dropped. Each test instance gets its own temp folder, and Dispose deletes it
 * along with everything written into it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SoundBox.Lyrics;
using SoundBox.Lyrics.EPubStyles;
using SoundBox2014.SongLyrics;
using Xunit;

namespace SoundBox.Tests.Part005
{
    public class LyricsTests : IDisposable
    {
        /// <summary>
        /// xUnit constructs the class once per test, so every test writes into a fresh folder.
        /// </summary>
        private readonly string _folder = Directory.CreateTempSubdirectory("sb005").FullName;

        public void Dispose() => Directory.Delete(_folder, true);

        private string WriteEpub(string name, IDictionary<string, string> docs)
        {
            var path = Path.Combine(_folder, name);
            File.WriteAllBytes(path, TestEpub.Build(docs));
            return path;
        }

        /// <summary>
        /// The two wrappers are the containers the styles look for: pGroup for most styles, and
        /// tag21_L for styles 3, 4 and 7.
        /// </summary>
        private static string PGroup(string lines) => $"<div class=\"pGroup\">{lines}</div>";
        private static string Tag21(string lines) => $"<div class=\"tag21_L\">{lines}</div>";

        [Fact]
        public void ExtractSongLyrics_GivesEachSongsLines_UnderItsNumber()
        {
            // Only the 1102014NNN documents yield songs; cover.xhtml yields nothing, although its
            // title starts with a number.
            var path = WriteEpub("songs.epub", new Dictionary<string, string>
            {
                ["1102014001.xhtml"] = TestEpub.Xhtml("1. Jehovah's Attributes", PGroup("<p class=\"sl\">1 Sing out</p><p>with joy</p><p class=\"sl\">2 Again</p><p>and again</p>")),
                ["1102014002.xhtml"] = TestEpub.Xhtml("2 Another", PGroup("<p class=\"sl\">1 Only line</p>")),
                ["cover.xhtml"] = TestEpub.Xhtml("3 Not a song document", PGroup("<p>x</p>")),
            });

            using var doc = EpubDoc.CreateInstance(path, 1);
            var songs = doc.ExtractSongLyrics();

            Assert.Equal(new[] { 1, 2 }, songs.Keys.OrderBy(k => k));
            // The verse number "1 " is removed, "with joy" is indented as a continuation line, and
            // a blank line comes before verse 2.
            Assert.Equal(new[] { "1. Jehovah's Attributes", "", "Sing out", "   with joy", "", "Again", "   and again" }, songs[1]);
            Assert.Equal(new[] { "2 Another", "", "Only line" }, songs[2]);
        }

        [Fact]
        public void ExtractSongLyrics_ReadsAPackageFileAtTheArchiveRoot()
        {
            var path = Path.Combine(_folder, "root.epub");
            // The extra empty argument to Build places the package file at the archive root, as
            // the test name says.
            File.WriteAllBytes(path, TestEpub.Build(new Dictionary<string, string> { ["1102014001.xhtml"] = TestEpub.Xhtml("1 Song", PGroup("<p class=\"sl\">1 Sing</p>")) }, ""));

            using var doc = EpubDoc.CreateInstance(path, 1);

            Assert.Equal(new[] { "1 Song", "", "Sing" }, doc.ExtractSongLyrics()[1]);
        }

        /// <summary>
        /// Each row gives a style number, a song title, the body markup, and the expected lines
        /// joined with "|". The chorus is marked differently per style (a chorus div, an "sv" or
        /// "se" class, or a bare label), and in every case the "(Chorus)" label is dropped. Style 3
        /// uses full-width digits. In style 10 the leading "«2. " is cut but the closing » stays.
        /// In style 11 leading spaces start a new verse. Style 8 is missing because it is not a
        /// known style.
        /// </summary>
        public static IEnumerable<object[]> Styles => new[]
        {
            new object[] { 1, "1 Song", PGroup("<p class=\"sl\">1 Sing</p><p>loud</p><div class=\"chorus\"><p>(Chorus)</p><p>Praise</p></div>"), "1 Song||Sing|   loud||Praise" },
            new object[] { 2, "1 Song", PGroup("<p class=\"sa\">1 Sing</p><p>loud</p><p class=\"sv\">(Chorus)</p><p>Praise</p>"), "1 Song||Sing|   loud||Praise" },
            new object[] { 3, "１ 歌", Tag21("<p>１ Sing</p><p>loud</p><p class=\"se\">(Chorus)</p><p>Praise</p>"), "１ 歌||Sing|   loud||Praise" },
            new object[] { 4, "1 Song", Tag21("<p>1 Sing</p><p>loud</p><p class=\"se\">(Chorus)</p><p>Praise</p>"), "1 Song||Sing|   loud||Praise" },
            new object[] { 5, "1 Song", PGroup("<p>1 Sing</p><p>loud</p><div class=\"chorus\"><p>(Chorus)</p><p>Praise</p></div>"), "1 Song||Sing|   loud||Praise" },
            new object[] { 6, "1 Song", PGroup("<p class=\"sf\">1 Sing</p><p>loud</p><div class=\"chorus\"><p>(Chorus)</p><p>Praise</p></div>"), "1 Song||Sing|   loud||Praise" },
            new object[] { 7, "1 Song", Tag21("<p>1 Sing</p><p>loud</p><p class=\"sl\">Again</p><p class=\"se\">(Chorus)</p><p>Praise</p>"), "1 Song||Sing|   loud||Again||Praise" },
            new object[] { 9, "1 Song", PGroup("<p class=\"si\">1 Sing</p><p>loud</p><p class=\"sl\">2 Again</p>"), "1 Song||Sing|   loud||Again" },
            new object[] { 10, "36 Song", PGroup("<p>1 Sing</p><p>loud</p><p>«2. La Paraula de Déu»</p>"), "36 Song||Sing|   loud||La Paraula de Déu»" },
            new object[] { 11, "1 Song", PGroup("<p>  Sing</p><p>loud</p><p>  Again</p>"), "1 Song||Sing|   loud||Again" },
            new object[] { 12, "1 Song", PGroup("<p>1 Sing</p><p>loud</p><p>(PIEDZIEDĀJUMS)</p><p>Praise</p>"), "1 Song||Sing|   loud||Praise" },
        };

        [Theory]
        [MemberData(nameof(Styles))]
        public void EachStyle_FindsItsVersesAndChoruses(int style, string title, string body, string expected)
        {
            var path = WriteEpub($"style{style}.epub", new Dictionary<string, string> { ["1102014001.xhtml"] = TestEpub.Xhtml(title, body) });

            using var doc = EpubDoc.CreateInstance(path, style);

            // Single also proves that exactly one song was found.
            Assert.Equal(expected, string.Join("|", doc.ExtractSongLyrics().Values.Single()));
        }

        [Fact]
        public void Bridges_AreHonouredOnlyInTheSongsThatHaveThem()
        {
            // The same body is used for two songs, so only the song number can change the result.
            var body = PGroup("<p class=\"sl\">1 Sing</p><p class=\"se\">(Bridge)</p><p>Soft</p>");
            var path = WriteEpub("bridges.epub", new Dictionary<string, string>
            {
                ["1102014144.xhtml"] = TestEpub.Xhtml("144 Song", body),
                ["1102014145.xhtml"] = TestEpub.Xhtml("145 Song", body),
            });

            using var doc = EpubDoc.CreateInstance(path, 1);
            var songs = doc.ExtractSongLyrics();

            // In song 144 the "(Bridge)" label is dropped and starts a new stanza; in song 145 the
            // same label stays as an indented continuation line.
            Assert.Equal("144 Song||Sing||Soft", string.Join("|", songs[144]));
            Assert.Equal("145 Song||Sing|   (Bridge)|Soft", string.Join("|", songs[145]));
        }

        [Fact]
        public void CreateInstance_GivesNullForAnUnknownStyle()
        {
            var path = WriteEpub("any.epub", new Dictionary<string, string>());
            // Style 8, the gap in the Styles data, gives no document object.
            Assert.Null(EpubDoc.CreateInstance(path, 8));
        }

        [Fact]
        public void GetLyrics_ReadsTheSongsFile_OrNullWhenThereIsNone()
        {
            // Lyric files are named by the song number padded to three digits, with the .sblyric
            // extension.
            File.WriteAllLines(Path.Combine(_folder, "007.sblyric"), new[] { "7 Title", "", "Line" });
            var lyrics = new SoundBox.Lyrics.Lyrics(_folder);

            Assert.Equal(new[] { "7 Title", "", "Line" }, lyrics.GetLyrics(7));
            // A song with no file gives null rather than an empty array.
            Assert.Null(lyrics.GetLyrics(8));
        }

        [Fact]
        public void UpdateLyricFiles_FetchesTheEpubs_AndWritesOneFilePerSong()
        {
            using var server = new TestHttpServer();
            server.MapBytes("/books/sn_E.epub", TestEpub.Build(new Dictionary<string, string>
            {
                ["1102014003.xhtml"] = TestEpub.Xhtml("3 Song", PGroup("<p class=\"sl\">1 Sing</p>")),
            }));
            var lyrics = new SoundBox.Lyrics.Lyrics(_folder);

            // The remote book is described by its Uri, Culture and Style; the second argument is
            // the folder it is downloaded into.
            lyrics.UpdateLyricFiles(new[] { new RemoteEpubInfo { Uri = new Uri(server.BaseUrl + "books/sn_E.epub"), Culture = "en", Style = 1 } }, _folder);

            // The EPUB is kept under the file name from its URL.
            Assert.True(File.Exists(Path.Combine(_folder, "sn_E.epub")));
            // The same Lyrics instance then serves the song extracted from the downloaded book.
            Assert.Equal(new[] { "3 Song", "", "Sing" }, lyrics.GetLyrics(3));
        }
    }
}
