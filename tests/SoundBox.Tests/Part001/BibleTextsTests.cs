using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SoundBox.BibleTexts.Images;
using SoundBox.BibleTexts.Models;
using Xunit;

namespace SoundBox.Tests.Part001
{
    /// <summary>
    /// The Bible EPUB comes through the media-links API, answered by the local content server from a
    /// temp folder; SOUNDBOX_MEDIA_LINKS_API is process-wide, hence the collection.
    /// </summary>
    [Collection("PROCESS_SETTINGS")]
    public class BibleTextsTests : IDisposable
    {
        /// <summary>
        /// Two folders: the first is what the content server offers, the second is where the store
        /// keeps the EPUBs it has fetched. Dispose deletes both.
        /// </summary>
        private readonly string _served = Directory.CreateTempSubdirectory("sb001").FullName;
        private readonly string _kept = Directory.CreateTempSubdirectory("sb001").FullName;
        private readonly LocalContentServer.LocalContentServer _server;

        public BibleTextsTests()
        {
            _server = new LocalContentServer.LocalContentServer(_served).Start();
            Environment.SetEnvironmentVariable("SOUNDBOX_MEDIA_LINKS_API", _server.MediaLinksApiUrl);
        }

        public void Dispose()
        {
            _server.Dispose();
            // The variable is process-wide, so it is cleared for the tests that run after this
            // one.
            Environment.SetEnvironmentVariable("SOUNDBOX_MEDIA_LINKS_API", null);
            Directory.Delete(_served, true);
            Directory.Delete(_kept, true);
        }

        /// <summary>
        /// Builds the verse anchor the reader looks for, e.g. V(1, 2) gives id "chapter1_verse2"
        /// with the text "2".
        /// </summary>
        private static string V(int chapter, int verse) => $"<span id=\"chapter{chapter}_verse{verse}\">{verse}</span>";

        /// <summary>
        /// Genesis 1 spreads verse 2 over a line break plus indentation, and splits verse 3 over
        /// two paragraphs. Exodus 1 has no chapter heading, yet it still counts as one chapter.
        /// </summary>
        private static byte[] SmallBible() => TestEpub.Build(new Dictionary<string, string>
        {
            ["gen1.xhtml"] = TestEpub.Xhtml("Genesis 1", "<h2>Chapter 1</h2>" +
                $"<p>{V(1, 1)} In the beginning.</p><p>{V(1, 2)} The earth was\n   formless. {V(1, 3)} And light</p><p>came.</p>"),
            ["gen2.xhtml"] = TestEpub.Xhtml("Genesis 2", $"<h2>Chapter 2</h2><p>{V(2, 1)} Completed. {V(2, 4)} Rested.</p>"),
            ["exo1.xhtml"] = TestEpub.Xhtml("Exodus 1", $"<p>{V(1, 1)} Names.</p>"),
        });

        [Fact]
        public void GetBible_FetchesTheLanguagesEpub_KeepsIt_AndReadsBooksChaptersAndVerses()
        {
            File.WriteAllBytes(Path.Combine(_served, "nwt_E.epub"), SmallBible());
            // The first store fetches and keeps the file. The served copy is then deleted, so the
            // second store can only read the kept one.
            new BibleEpubStore(_kept).GetBible("E");
            File.Delete(Path.Combine(_served, "nwt_E.epub"));

            // No longer served: the kept file serves a new store.
            var bible = new BibleEpubStore(_kept).GetBible("E");
            Assert.Equal(new[] { "Genesis", "Exodus" }, bible.Books.Select(b => b.Name));
            Assert.Equal(new[] { 2, 1 }, bible.Books.Select(b => b.ChapterCount));
            Assert.Equal(new[] { 1, 2, 3 }, bible.Books[0].GetVerseNumbers(1));
            // Verses 2 and 3 are not in the text: no button is offered for them.
            Assert.Equal(new[] { 1, 4 }, bible.Books[0].GetVerseNumbers(2));

            var verses = bible.GetVerses(1, 1, new VerseRange { FirstVerse = 2, LastVerse = 3 }).ToList();
            Assert.Equal(new[] { 2, 3 }, verses.Select(v => v.Number));
            Assert.Equal("The earth was formless.", verses[0].Text);
            Assert.Equal("And light\ncame.", verses[1].Text);
            Assert.True(verses[0].StartsParagraph);
            Assert.False(verses[1].StartsParagraph);
            // Book numbers are 1-based (2 is Exodus), while Books is indexed from 0.
            Assert.Equal("Names.", bible.GetVerses(2, 1, new VerseRange { FirstVerse = 1, LastVerse = 1 }).Single().Text);
        }

        [Fact]
        public void GetBible_LanguageWithoutEpub_Throws_AndKeepsNoFile()
        {
            File.WriteAllBytes(Path.Combine(_served, "nwt_E.epub"), SmallBible());
            // Only the English EPUB is served, so the API gives 404 for "F". The failed fetch must
            // leave nothing in the keep folder.
            Assert.Throws<InvalidOperationException>(() => new BibleEpubStore(_kept).GetBible("F"));
            Assert.Empty(Directory.GetFiles(_kept));
        }

        [Fact]
        public void ChapterAndVerses_Parse_GivesChapterAndMergedRanges()
        {
            // The leading space is trimmed. "1-3" is one range, and single verses become ranges of
            // one, e.g. 5 gives (5, 5).
            var passage = ChapterAndVerses.Parse(" 1:1-3,5,8");
            Assert.Equal(1, passage.Chapter);
            Assert.Equal(new[] { (1, 3), (5, 5), (8, 8) }, passage.Ranges.Select(r => (r.FirstVerse, r.LastVerse)));

            // MainViewModel writes two following verses as "16,17": one range.
            Assert.Equal(new[] { (16, 17) }, ChapterAndVerses.Parse(" 3:16,17").Ranges.Select(r => (r.FirstVerse, r.LastVerse)));
        }

        [Fact]
        public void ImageSave_FileName_ReplacesInvalidCharacters_AndNumbersSeveral()
        {
            // ':' is not allowed in a file name and becomes '_'. Index 0 of 1 image adds no
            // number, while index 1 of 3 adds "(2)", the index plus one.
            Assert.Equal("1 John 3_16,17.png", ImageSave.GetFileName("1 John 3:16,17", 0, 1));
            Assert.Equal("Psalms 23_1-3 (2).png", ImageSave.GetFileName("Psalms 23:1-3", 1, 3));
        }
    }
}
