using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SoundBox.BibleTexts.Images;
using SoundBox.BibleTexts.Models;
using Xunit;

namespace SoundBox.Tests.Part001
{
    public class BibleTextsTests : IDisposable
    {
        private readonly string _folder = Directory.CreateTempSubdirectory("sb001").FullName;

        public void Dispose() => Directory.Delete(_folder, true);

        private static string V(int chapter, int verse) => $"<span id=\"chapter{chapter}_verse{verse}\">{verse}</span>";

        private static byte[] SmallBible() => TestEpub.Build(new Dictionary<string, string>
        {
            ["gen1.xhtml"] = TestEpub.Xhtml("Genesis 1", "<h2>Chapter 1</h2>" +
                $"<p>{V(1, 1)} In the beginning.</p><p>{V(1, 2)} The earth was\n   formless. {V(1, 3)} And light</p><p>came.</p>"),
            ["gen2.xhtml"] = TestEpub.Xhtml("Genesis 2", $"<h2>Chapter 2</h2><p>{V(2, 1)} Completed.</p>"),
            ["exo1.xhtml"] = TestEpub.Xhtml("Exodus 1", $"<p>{V(1, 1)} Names.</p>"),
        });

        private static TestHttpServer ServeMediaLinks(string reply)
        {
            var server = new TestHttpServer();
            server.MapText("/apps/GETPUBMEDIALINKS", reply.Replace("BASE/", server.BaseUrl.Replace("/", "\\/")), "application/json");
            Environment.SetEnvironmentVariable("SOUNDBOX_MEDIA_LINKS_API", server.BaseUrl + "apps/GETPUBMEDIALINKS");
            return server;
        }

        [Fact]
        public void GetBible_FetchesTheLanguagesEpub_KeepsIt_AndReadsBooksChaptersAndVerses()
        {
            using (var server = ServeMediaLinks("{\"files\":{\"E\":{\"EPUB\":[{\"file\":{\"url\":\"BASE/f/nwt_E.epub\"}}]}}}"))
            {
                server.MapBytes("/f/nwt_E.epub", SmallBible());
                new BibleEpubStore(_folder).GetBible("E");
                Assert.Contains(server.Requests, r => r.QueryString["pub"] == "nwt" && r.QueryString["langwritten"] == "E");
            }

            // The server is gone: the kept file serves a new store.
            var bible = new BibleEpubStore(_folder).GetBible("E");
            Assert.Equal(new[] { "Genesis", "Exodus" }, bible.Books.Select(b => b.Name));
            Assert.Equal(new[] { 2, 1 }, bible.Books.Select(b => b.ChapterCount));
            Assert.Equal(3, bible.Books[0].GetVerseCount(1));

            var verses = bible.GetVerses(1, 1, new VerseRange { FirstVerse = 2, LastVerse = 3 }).ToList();
            Assert.Equal(new[] { 2, 3 }, verses.Select(v => v.Number));
            Assert.Equal("The earth was formless.", verses[0].Text);
            Assert.Equal("And light\ncame.", verses[1].Text);
            Assert.True(verses[0].StartsParagraph);
            Assert.False(verses[1].StartsParagraph);
            Assert.Equal("Names.", bible.GetVerses(2, 1, new VerseRange { FirstVerse = 1, LastVerse = 1 }).Single().Text);
        }

        [Fact]
        public void GetBible_LanguageWithoutEpub_Throws_AndKeepsNoFile()
        {
            using (ServeMediaLinks("{\"files\":{}}"))
                Assert.Throws<InvalidOperationException>(() => new BibleEpubStore(_folder).GetBible("XX"));
            Assert.Empty(Directory.GetFiles(_folder));
        }

        [Fact]
        public void ChapterAndVerses_Parse_GivesChapterAndMergedRanges()
        {
            var passage = ChapterAndVerses.Parse(" 1:1-3,5,8");
            Assert.Equal(1, passage.Chapter);
            Assert.Equal(new[] { (1, 3), (5, 5), (8, 8) }, passage.Ranges.Select(r => (r.FirstVerse, r.LastVerse)));

            // MainViewModel writes two following verses as "16,17": one range.
            Assert.Equal(new[] { (16, 17) }, ChapterAndVerses.Parse(" 3:16,17").Ranges.Select(r => (r.FirstVerse, r.LastVerse)));
        }

        [Fact]
        public void ImageSave_FileName_ReplacesInvalidCharacters_AndNumbersSeveral()
        {
            Assert.Equal("1 John 3_16,17.png", ImageSave.GetFileName("1 John 3:16,17", 0, 1));
            Assert.Equal("Psalms 23_1-3 (2).png", ImageSave.GetFileName("Psalms 23:1-3", 1, 3));
        }
    }
}
