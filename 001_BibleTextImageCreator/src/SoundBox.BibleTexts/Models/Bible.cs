using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;

namespace SoundBox.BibleTexts.Models
{
    /// <summary>
    /// One verse's text. Paragraph breaks inside the verse are '\n'.
    /// </summary>
    public class Verse
    {
        public int Number { get; set; }
        public string Text { get; set; }
        public bool StartsParagraph { get; set; }
    }

    public class BibleBook
    {
        public int Number { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Chapter number to its verses, in verse order.
        /// </summary>
        public SortedDictionary<int, List<Verse>> Chapters { get; } = new SortedDictionary<int, List<Verse>>();

        public int ChapterCount => Chapters.Count == 0 ? 0 : Chapters.Keys.Max();

        /// <summary>
        /// The numbers of the verses a chapter holds, in order; a verse the text lacks is not among them.
        /// </summary>
        public IEnumerable<int> GetVerseNumbers(int chapter)
        {
            return Chapters.TryGetValue(chapter, out var verses) ? verses.Select(v => v.Number).Distinct().OrderBy(n => n) : Enumerable.Empty<int>();
        }
    }

    /// <summary>
    /// The Bible text of one language, read from its EPUB. The EPUB's documents are read in order; a verse starts at an element whose id is "chapterC_verseV" (that element's own digits
    /// are its verse label, not text) and runs to the next one. A document's book is its title less
    /// a trailing chapter number; consecutive documents of one title are one book, numbered from 1.
    /// Headings are not verse text; a new paragraph inside a verse is kept as '\n'.
    /// </summary>
    public class Bible
    {
        private static readonly Regex _verseId = new Regex(@"^chapter(\d+)_verse(\d+)$");
        private static readonly Regex _spaces = new Regex(@"\s+");
        private static readonly HashSet<string> _paragraphElements = new HashSet<string> { "p", "div", "li", "br" };

        public List<BibleBook> Books { get; } = new List<BibleBook>();

        public static Bible Load(string epubPath)
        {
            var bible = new Bible();
            using (var zip = ZipFile.OpenRead(epubPath))
            {
                var container = ReadXml(zip, "META-INF/container.xml");
                var opfPath = container.Descendants().First(e => e.Name.LocalName == "rootfile").Attribute("full-path").Value;
                var opf = ReadXml(zip, opfPath);
                var opfFolder = opfPath.Contains("/") ? opfPath.Substring(0, opfPath.LastIndexOf('/') + 1) : "";
                var items = opf.Descendants().Where(e => e.Name.LocalName == "item").ToList();
                var hrefs = items.ToDictionary(e => e.Attribute("id").Value, e => e.Attribute("href").Value);
                // Reading order is the spine's; without one, the manifest's documents in order.
                var documents = opf.Descendants().Where(e => e.Name.LocalName == "itemref").Select(e => hrefs[e.Attribute("idref").Value]).ToList();
                if (documents.Count == 0)
                    documents = items.Where(e => ((string)e.Attribute("media-type") ?? "").Contains("html")).Select(e => e.Attribute("href").Value).ToList();
                foreach (var document in documents)
                    bible.ReadDocument(ReadXml(zip, opfFolder + document));
            }
            return bible;
        }

        private static XDocument ReadXml(ZipArchive zip, string path)
        {
            var entry = zip.GetEntry(Uri.UnescapeDataString(path)) ?? throw new InvalidDataException("EPUB lacks " + path);
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore };
            using (var stream = entry.Open())
            using (var reader = XmlReader.Create(stream, settings))
                return XDocument.Load(reader);
        }

        private void ReadDocument(XDocument doc)
        {
            var body = doc.Descendants().FirstOrDefault(e => e.Name.LocalName == "body");
            if (body == null || !body.Descendants().Any(e => IsVerseStart(e, out _, out _)))
                return;

            var title = doc.Descendants().FirstOrDefault(e => e.Name.LocalName == "title")?.Value ?? "";
            var name = Regex.Replace(_spaces.Replace(title, " ").Trim(), @"\s+\d+$", "");
            var book = Books.LastOrDefault();
            if (book == null || book.Name != name)
            {
                book = new BibleBook { Number = Books.Count + 1, Name = name };
                Books.Add(book);
            }

            var reading = new VerseReading { Book = book };
            reading.Read(body);
            reading.Finish();
        }

        private static bool IsVerseStart(XElement element, out int chapter, out int verse)
        {
            chapter = verse = 0;
            var match = _verseId.Match((string)element.Attribute("id") ?? "");
            if (!match.Success)
                return false;
            chapter = int.Parse(match.Groups[1].Value);
            verse = int.Parse(match.Groups[2].Value);
            return true;
        }

        /// <summary>
        /// Walks one document's body, collecting each verse's text.
        /// </summary>
        private class VerseReading
        {
            public BibleBook Book;
            private Verse _verse;
            private readonly StringBuilder _text = new StringBuilder();
            private bool _paragraphPending;

            public void Read(XElement element)
            {
                var name = element.Name.LocalName;
                if (name.Length == 2 && name[0] == 'h' && char.IsDigit(name[1]))
                    return;
                if (_paragraphElements.Contains(name))
                    _paragraphPending = true;

                bool label = false;
                if (IsVerseStart(element, out var chapter, out var verse))
                {
                    Finish();
                    _verse = new Verse { Number = verse };
                    if (!Book.Chapters.TryGetValue(chapter, out var verses))
                        Book.Chapters[chapter] = verses = new List<Verse>();
                    verses.Add(_verse);
                    label = element.Value.Trim().All(char.IsDigit);
                }

                foreach (var node in element.Nodes())
                {
                    if (node is XElement child)
                        Read(child);
                    else if (node is XText text && !label)
                        Append(text.Value);
                }
            }

            private void Append(string text)
            {
                if (_verse == null || string.IsNullOrWhiteSpace(text))
                {
                    if (_verse != null) _text.Append(' ');
                    return;
                }
                if (_paragraphPending)
                {
                    if (_text.ToString().Trim().Length == 0)
                        _verse.StartsParagraph = true;
                    else
                        _text.Append('\n');
                    _paragraphPending = false;
                }
                // Line ends in the source are spaces; '\n' marks paragraphs only.
                _text.Append(_spaces.Replace(text, " "));
            }

            public void Finish()
            {
                if (_verse != null)
                {
                    var lines = _text.ToString().Split('\n').Select(l => _spaces.Replace(l, " ").Trim()).Where(l => l.Length > 0);
                    _verse.Text = string.Join("\n", lines);
                }
                _text.Clear();
                _verse = null;
            }
        }

        /// <summary>
        /// The verses of a range of one chapter that the EPUB holds.
        /// </summary>
        public IEnumerable<Verse> GetVerses(int bookNumber, int chapter, VerseRange range)
        {
            var book = Books.FirstOrDefault(b => b.Number == bookNumber);
            if (book == null || !book.Chapters.TryGetValue(chapter, out var verses))
                return Enumerable.Empty<Verse>();
            return verses.Where(v => v.Number >= range.FirstVerse && v.Number <= range.LastVerse);
        }
    }
}
