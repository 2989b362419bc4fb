using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using log4net;
using SoundBox.Lyrics2017.Timings;

namespace SoundBox.Lyrics2017
{
    /// <summary>
    /// Gives one song's timed lyrics from the 2017 songbook EPUB that the song installation puts in
    /// the lyrics folder ("sjj_&lt;language code&gt;.epub") and the paragraph timings of that
    /// language's songs.
    /// In the EPUB, a song is the XHTML document named after the timings' document id, else the
    /// one whose &lt;title&gt; starts with the song number ("12 Title"). Its lyric paragraphs are
    /// the &lt;p&gt; elements whose data-pid attribute has a timing, their lines split at
    /// &lt;br/&gt;; the theme is the element whose class contains "themeScrp".
    /// </summary>
    public class Lyrics2017
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private const string EPUB_PREFIX = "sjj_";
        private const string EPUB_EXTENSION = ".epub";

        private readonly string _lyricsFolder;

        public Lyrics2017(string lyricsFolder)
        {
            _lyricsFolder = lyricsFolder;
        }

        /// <summary>
        /// Null when there is no songbook, no timings for the song, or no such song in the book.
        /// </summary>
        public SongLyricFile Get(int songNum)
        {
            var epubFile = Directory.Exists(_lyricsFolder)
                ? Directory.EnumerateFiles(_lyricsFolder, "*" + EPUB_EXTENSION)
                    .FirstOrDefault(f => Path.GetFileName(f).StartsWith(EPUB_PREFIX, StringComparison.OrdinalIgnoreCase))
                : null;
            if (epubFile == null)
            {
                _log.DebugFormat("No 2017 songbook in {0}", _lyricsFolder);
                return null;
            }

            var fileName = Path.GetFileNameWithoutExtension(epubFile);
            var jwLangCode = fileName.Substring(EPUB_PREFIX.Length);

            SongTimingRecord timing;
            try
            {
                timing = new Lyric2017Timings(jwLangCode).GetTiming(songNum);
            }
            catch (WebException ex)
            {
                _log.Error(ex);
                return null;
            }

            if (timing == null)
            {
                _log.DebugFormat("No timings for song {0}", songNum);
                return null;
            }

            using (var zip = ZipFile.OpenRead(epubFile))
            {
                var doc = FindSongDocument(zip, songNum, timing.DocId);
                return doc == null ? null : CreateSongLyricFile(doc, songNum, timing);
            }
        }

        private static XDocument FindSongDocument(ZipArchive zip, int songNum, string docId)
        {
            var documents = zip.Entries.Where(e => e.Name.EndsWith(".xhtml", StringComparison.OrdinalIgnoreCase) ||
                                                   e.Name.EndsWith(".html", StringComparison.OrdinalIgnoreCase)).ToList();

            var byDocId = documents.FirstOrDefault(e => Path.GetFileNameWithoutExtension(e.Name) == docId);
            if (byDocId != null)
            {
                return Load(byDocId);
            }

            return documents.Select(Load).FirstOrDefault(d => GetTitleNumber(d) == songNum);
        }

        private static XDocument Load(ZipArchiveEntry entry)
        {
            using (var stream = entry.Open())
            {
                return XDocument.Load(stream);
            }
        }

        private static string GetTitle(XDocument doc)
        {
            var title = doc.Descendants().FirstOrDefault(e => e.Name.LocalName == "title");
            return title == null ? string.Empty : Normalise(title.Value);
        }

        /// <summary>
        /// The first word of the title, less a trailing '.', as a number; 0 when it is none.
        /// </summary>
        private static int GetTitleNumber(XDocument doc)
        {
            var firstWord = GetTitle(doc).Split(' ')[0].TrimEnd('.');
            return int.TryParse(firstWord, out var num) ? num : 0;
        }

        private static SongLyricFile CreateSongLyricFile(XDocument doc, int songNum, SongTimingRecord timing)
        {
            var title = GetTitle(doc);
            if (GetTitleNumber(doc) == songNum)
            {
                var space = title.IndexOf(' ');
                title = space < 0 ? string.Empty : title.Substring(space + 1);
            }

            var themeElement = doc.Descendants().FirstOrDefault(e =>
                ((string)e.Attribute("class") ?? string.Empty).Contains("themeScrp"));

            var timings = new Dictionary<int, SongLineTiming>();
            foreach (var lineTiming in timing.LineTimings)
            {
                timings[lineTiming.ParaId] = lineTiming;
            }

            var paragraphs = new List<LyricBlock>();
            foreach (var p in doc.Descendants().Where(e => e.Name.LocalName == "p" && e != themeElement))
            {
                if (int.TryParse((string)p.Attribute("data-pid"), out var pid) &&
                    timings.TryGetValue(pid, out var paraTiming))
                {
                    var lines = GetLines(p);
                    if (lines.Any())
                    {
                        paragraphs.Add(new LyricBlock(lines, paraTiming.StartTimeMs,
                            paraTiming.StartTimeMs + paraTiming.DurationMs));
                    }
                }
            }

            var theme = themeElement == null ? string.Empty : Normalise(themeElement.Value);
            return new SongLyricFile(songNum, title, theme, paragraphs);
        }

        private static List<string> GetLines(XElement paragraph)
        {
            var lines = new List<string>();
            var sb = new StringBuilder();
            foreach (var node in paragraph.DescendantNodes())
            {
                if (node is XText text)
                {
                    sb.Append(text.Value);
                }
                else if (node is XElement element && element.Name.LocalName == "br")
                {
                    lines.Add(Normalise(sb.ToString()));
                    sb.Clear();
                }
            }

            lines.Add(Normalise(sb.ToString()));
            return lines.Where(l => l.Length > 0).ToList();
        }

        private static string Normalise(string s)
        {
            return Regex.Replace(s, @"\s+", " ").Trim();
        }
    }
}
