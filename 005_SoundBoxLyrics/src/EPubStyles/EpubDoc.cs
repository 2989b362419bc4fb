/*
 * Reads lyrics out of an EPUB songbook, held open as a zip archive, and returns them as a map from
 * song number to formatted lines. Extraction goes from container.xml to the package file, then to
 * the manifest items whose file names look like song documents, then to each such XHTML document.
 * In each document the head title gives the song number and the body paragraphs become lines.
 * Subclasses picked by CreateInstance supply the chorus, bridge and verse tests and may override
 * line selection, number parsing and verse-number stripping. The archive stays open from
 * construction until Dispose, and all reads go through it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;

namespace SoundBox.Lyrics.EPubStyles
{
    public abstract class EpubDoc : IDisposable
    {
        private const string META_INF_FOLDER = "META-INF";
        private const string CONTAINER_FILE = "container.xml";
        /// <summary>
        /// Prefixed to every second line within a block, so the lines of a block alternate between
        /// flush and indented.
        /// </summary>
        private const string INDENT = "   ";
        /// <summary>
        /// Wraps the file stream opened in the constructor; disposing it also closes that stream.
        /// </summary>
        private readonly ZipArchive _zip;
        /// <summary>
        /// Kept as given; IsSongDoc compares only its file-name part.
        /// </summary>
        protected readonly string _epubFileName;
        /// <summary>
        /// Each test gets one candidate paragraph. A true chorus or bridge result makes
        /// InternalExtractSongLyrics output an empty line and drop that paragraph's text. A true
        /// verse result starts a new block that keeps the text, with its number stripped.
        /// </summary>
        protected abstract bool IsStartOfChorus(XElement line, XNamespace ns);
        protected abstract bool IsStartOfBridge(XElement line, XNamespace ns);
        protected abstract bool IsStartOfVerse(XElement line, XNamespace ns);
        /// <summary>
        /// Only these song numbers consult IsStartOfBridge; in every other song, a paragraph with a
        /// bridge class is handled as an ordinary line.
        /// </summary>
        private readonly int[] _songsWithBridges = { 144, 148, 151 };

        protected EpubDoc(string epubFile)
        {
            _epubFileName = epubFile;
            var fileStream = File.Open(epubFile, FileMode.Open, FileAccess.Read);
            try
            {
                _zip = new ZipArchive(fileStream, ZipArchiveMode.Read);
            }
            catch
            {
                // Not a zip archive: no ZipArchive owns the stream, so it is closed here.
                fileStream.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Returns the song-document manifest entries whose media type contains "xml" (such as
        /// application/xhtml+xml), in manifest order, or an empty list when the package file can't
        /// be located.
        /// </summary>
        private IEnumerable<ItemMapEntry> GetAllDocs()
        {
            var results = new List<ItemMapEntry>();
            var docFilePath = GetContentFilePath();
            if (docFilePath != null)
                EnumerateItems(docFilePath, entry =>
                {
                    if (entry.MediaType.Contains("xml"))
                        results.Add(entry);
                });
            return results;
        }

        /// <summary>
        /// Maps a style number to the subclass that knows that book's markup. Any other number,
        /// such as 8, returns null without opening the file, so callers must check for null.
        /// </summary>
        public static EpubDoc CreateInstance(string epubPath, int style)
        {
            EpubDoc retval = null;
            switch (style)
            {
                case 1:
                    retval = new EpubDocStyle01(epubPath);
                    break;
                case 2:
                    retval = new EpubDocStyle02(epubPath);
                    break;
                case 3:
                    retval = new EpubDocStyle03(epubPath);
                    break;
                case 4:
                    retval = new EpubDocStyle04(epubPath);
                    break;
                case 5:
                    retval = new EpubDocStyle05(epubPath);
                    break;
                case 6:
                    retval = new EpubDocStyle06(epubPath);
                    break;
                case 7:
                    retval = new EpubDocStyle07(epubPath);
                    break;
                case 9:
                    retval = new EpubDocStyle09(epubPath);
                    break;
                case 10:
                    retval = new EpubDocStyle10(epubPath);
                    break;
                case 11:
                    retval = new EpubDocStyle11(epubPath);
                    break;
                case 12:
                    retval = new EpubDocStyle12(epubPath);
                    break;
            }
            return retval;
        }

        /// <summary>
        /// Skips a document if it has no root xmlns attribute, no non-empty head title, or a title
        /// whose number doesn't parse above zero. When two documents give the same number, the
        /// first in manifest order is kept.
        /// </summary>
        public Dictionary<int, List<string>> ExtractSongLyrics()
        {
            var retval = new Dictionary<int, List<string>>();
            foreach (var doc in GetAllDocs())
            {
                var xDoc = GetXmlFile(doc.FullPath);
                var xmlns = xDoc?.Root?.Attribute("xmlns");
                if (xmlns != null)
                {
                    // Element names are qualified with the root's default namespace, so the head,
                    // title and body lookups match namespaced markup.
                    XNamespace ns = xmlns.Value;
                    var title = xDoc.Root.Element(ns + "head")?.Element(ns + "title")?.Value.Trim();
                    if (!string.IsNullOrEmpty(title))
                    {
                        var songNum = ParseSongNum(title);
                        if(songNum > 0)
                        {
                            var lines = InternalExtractSongLyrics(doc, title, xDoc, ns, songNum);
                            if (lines != null && !retval.ContainsKey(lines.SongNum))
                                retval.Add(lines.SongNum, lines.Lines);
                        }
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// Builds the title, then blocks, each block preceded by an empty line. It returns null
        /// when the root is missing or GetAllLines finds no line container, and throws when the
        /// root has no body. With the default hooks, paragraphs "1 Alpha", "Beta" and "Gamma" give
        /// the title, then "", "Alpha", "   Beta", "Gamma".
        /// </summary>
        private ASongLyrics InternalExtractSongLyrics(ItemMapEntry entry, string title, XDocument doc, XNamespace ns, int songNum)
        {
            ASongLyrics retval = null;
            var lines = new List<string>();
            if (doc.Root != null)
            {
                var body = doc.Root.Element(ns + "body");
                if (body != null)
                {
                    var allLines = GetAllLines(body, ns);
                    if (allLines != null)
                    {
                        // Created before the loop, so a song with a title but no usable paragraphs
                        // still comes back with its title alone.
                        retval = new ASongLyrics {SongNum = songNum, Lines = lines};

                        lines.Add(title);
                        // Toggles after each added line and is reset at every block start, so each
                        // block begins flush.
                        var currentlyIndented = false;
                        foreach (var line in allLines)
                        {
                            // The first paragraph of a div whose class is closingContent is never
                            // output.
                            if (InClosingSection(ns, line))
                                continue;

                            if (EmptyLine(line))
                                continue;

                            //start of a chorus
                            if (IsStartOfChorus(line, ns))
                            {
                                lines.Add(string.Empty);
                                currentlyIndented = false;
                                continue;
                            }

                            if (_songsWithBridges.Contains(songNum) && IsStartOfBridge(line, ns))
                            {
                                lines.Add(string.Empty);
                                currentlyIndented = false;
                                continue;
                            }

                            //ordinary line
                            var lineTxt = line.Value.Trim();
                            // A count of 1 means only the title is present, so the first text line
                            // always opens a block and loses its leading number, even without a
                            // verse marker. lineTxt is non-empty here because whitespace-only
                            // paragraphs were skipped above, which StripVerseNumber relies on.
                            if (IsStartOfVerse(line, ns) || lines.Count == 1)
                            {
                                lines.Add(string.Empty);
                                currentlyIndented = false;
                                lineTxt = StripVerseNumber(lineTxt);
                            }

                            if (currentlyIndented)
                                lineTxt = INDENT + lineTxt;

                            lines.Add(lineTxt);
                            currentlyIndented = !currentlyIndented;
                        }
                    }
                }
                else
                {
                    // Reached when the root has no body element; nothing in ExtractSongLyrics
                    // catches it, so the whole book fails.
                    throw new ApplicationException("Unexpected content");
                }
            }
            return retval;
        }

        private bool EmptyLine(XElement line)
        {
            return string.IsNullOrWhiteSpace(line.Value);
        }

        /// <summary>
        /// True only for the first p child of a div whose class equals "closingContent" exactly;
        /// the later paragraphs of that div pass through.
        /// </summary>
        private bool InClosingSection(XNamespace ns, XElement line)
        {
            var immediateParent = line.Parent;

            return immediateParent != null &&
                   immediateParent.Name.LocalName.Equals("div") &&
                   immediateParent.Attribute("class") != null &&
                   immediateParent.Attribute("class").Value.Equals("closingContent")
                   && immediateParent.Elements(ns + "p").FirstOrDefault() == line;
        }

        /// <summary>
        /// Reports each manifest item that has href, id and media-type attributes and whose file
        /// name passes IsSongDoc. Nothing is reported if the package file lacks a root xmlns
        /// attribute or a manifest.
        /// </summary>
        private void EnumerateItems(string contentFile, Action<ItemMapEntry> onFoundItem)
        {
            var xDoc = GetXmlFile(contentFile);
            var xmlns = xDoc?.Root?.Attribute("xmlns");
            if (xmlns != null)
            {
                XNamespace ns = xmlns.Value;
                var manifest = xDoc.Descendants(ns + "manifest").FirstOrDefault();
                if (manifest != null)
                {
                    var contentParent = Path.GetDirectoryName(contentFile).Replace('\\', '/');
                    var itemSet = manifest.Descendants(ns + "item").ToArray();
                    foreach (var item in itemSet)
                    {
                        if (onFoundItem != null)
                        {
                            var href = item.Attribute("href");
                            if (href != null)
                            {
                                var hrefValue = href.Value;
                                // The extension is dropped before the name tests, so
                                // "chapter_012.xhtml" is checked as "chapter_012".
                                var entryNameNoExt = Path.GetFileNameWithoutExtension(hrefValue);
                                if (IsSongDoc(entryNameNoExt))
                                {
                                    // Hrefs are relative to the package file's folder (none when
                                    // it lies at the root); zip entry names use forward slashes.
                                    var fullPath = (contentParent.Length == 0 ? "" : contentParent + "/") + hrefValue;
                                    var id = item.Attribute("id");
                                    var mediaType = item.Attribute("media-type");
                                    if (id != null && mediaType != null)
                                    {
                                        onFoundItem(new ItemMapEntry
                                        {
                                            Id = id.Value,
                                            Href = hrefValue,
                                            FullPath = fullPath,
                                            MediaType = mediaType.Value
                                        });
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Names of seven characters or fewer, or names containing "extracted", never count. For
        /// the book file named sn_TG.epub only the listed substrings decide. Other books accept an
        /// all-digit name, a name ending in digit, dot and two digits (as "chapter1.23"), or a name
        /// ending in underscore or dot plus three digits (as "chapter_012").
        /// </summary>
        private bool IsSongDoc(string entryNameNoExt)
        {
            if (entryNameNoExt.Length > 7 && !entryNameNoExt.Contains("extracted"))
            {
                if (Path.GetFileName(_epubFileName).Equals("sn_TG.epub", StringComparison.OrdinalIgnoreCase))
                {
                    return entryNameNoExt.Contains("_SN_0") || entryNameNoExt.Contains("_SN_1") || entryNameNoExt.Contains("_SN_S.37");
                }

                if (AllDigits(entryNameNoExt))
                    return true;
                
                if (Last4CharsIdentifySong(entryNameNoExt))
                    return true;

                if (Last3CharsIdentifySong(entryNameNoExt))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Indexes back from the end; IsSongDoc calls it only for names longer than seven
        /// characters, so all four positions exist.
        /// </summary>
        private bool Last4CharsIdentifySong(string entryNameNoExt)
        {
            var len = entryNameNoExt.Length;
            return char.IsDigit(entryNameNoExt[len-4]) &&
                   char.IsDigit(entryNameNoExt[len-2]) &&
                   char.IsDigit(entryNameNoExt[len-1]) &&
                   (entryNameNoExt[len-3] == '.');
        }

        /// <summary>
        /// Matches a three-digit suffix after '_' or '.', as in "chapter_012"; it relies on the
        /// same length check as the four-character test.
        /// </summary>
        private bool Last3CharsIdentifySong(string entryNameNoExt)
        {
            var len = entryNameNoExt.Length;
            return char.IsDigit(entryNameNoExt[len-3]) &&
                   char.IsDigit(entryNameNoExt[len-2]) &&
                   char.IsDigit(entryNameNoExt[len-1]) &&
                   (entryNameNoExt[len-4] == '_' || entryNameNoExt[len-4] == '.');
        }

        private bool AllDigits(string entryNameNoExt)
        {
            return entryNameNoExt.All(char.IsDigit);
        }

        /// <summary>
        /// Looks up the entry by its exact path in the archive and returns null when it is absent,
        /// which every caller treats as nothing found.
        /// </summary>
        private XDocument GetXmlFile(string entryPath)
        {
            XDocument doc = null;
            var entry = _zip.GetEntry(entryPath);
            if (entry != null)
                using (var inputStream = entry.Open())
                {
                    doc = XDocument.Load(inputStream);
                }
            return doc;
        }

        /// <summary>
        /// Returns the full-path attribute of the single rootfile in META-INF/container.xml. It
        /// returns null if the container is missing or lacks a root xmlns attribute, if there are
        /// zero or several rootfile elements, or if the attribute is absent.
        /// </summary>
        private string GetContentFilePath()
        {
            string retval = null;
            var containerFilePath = META_INF_FOLDER + "/" + CONTAINER_FILE;
            var doc = GetXmlFile(containerFilePath);
            var xmlns = doc?.Root?.Attribute("xmlns");
            if (xmlns != null)
            {
                XNamespace ns = xmlns.Value;
                var matches = doc.Descendants(ns + "rootfile").ToArray();
                if (matches.Length == 1)
                {
                    var fullPathAttr = matches[0].Attribute("full-path");
                    if (fullPathAttr != null)
                        retval = fullPathAttr.Value;
                }
            }
            return retval;
        }

        /// <summary>
        /// The class must equal "chorus" exactly, and only the first p child matches, so each
        /// chorus div signals one block start.
        /// </summary>
        protected bool LineHasChorusParentDiv(XElement line, XNamespace ns)
        {
            var immediateParent = line.Parent;
            //is the first paragraph of a div with class "chorus"
            return
                immediateParent != null
                && immediateParent.Name.LocalName.Equals("div")
                && immediateParent.Attribute("class") != null
                && immediateParent.Attribute("class").Value.Equals("chorus")
                && immediateParent.Elements(ns + "p").FirstOrDefault() == line;
        }

        public void Dispose()
        {
            _zip.Dispose();
        }

        /// <summary>
        /// Tests the untrimmed text, so a paragraph beginning with whitespace doesn't count.
        /// </summary>
        protected bool LineStartsWithDigit(XElement line, XNamespace ns)
        {
            var lineTxt = line.Value;
            return 
                !String.IsNullOrEmpty(lineTxt) &&
                char.IsDigit(lineTxt[0]);
        }

        /// <summary>
        /// Substring test on the raw class attribute: class "sl2 x" matches "sl", and any one of
        /// the listed names is enough.
        /// </summary>
        protected bool LineContainsClass(XElement line, params string [] classNames)
        {
            var classAttr = line.Attribute("class");
            if (classAttr != null)
                foreach (var name in classNames)
                {
                    if (classAttr.Value.Contains(name))
                        return true;
                }
            return false;
        }

        /// <summary>
        /// Takes the token before the first space and drops trailing dots: "12. Title" gives "12.",
        /// then 12. A non-numeric token leaves 0, which ExtractSongLyrics treats as not a song.
        /// </summary>
        protected virtual int ParseSongNum(string title)
        {
            var songNum = 0;
            int.TryParse(title.Split(' ')[0].Trim().TrimEnd('.'), out songNum);
            return songNum;
        }

        protected virtual string StripVerseNumber(string line)
        {
            if (char.IsDigit(line[0]))
            {
                var indexOfSpace = line.IndexOf(' ');
                // int.MaxValue stands for not found, so Math.Min picks whichever separator
                // actually occurs first.
                if(indexOfSpace == -1)
                    indexOfSpace = int.MaxValue;
                var indexOfSpaceNonBreak = line.IndexOf('\u00A0');
                if (indexOfSpaceNonBreak == -1)
                    indexOfSpaceNonBreak = int.MaxValue;
                var minIndex = Math.Min(indexOfSpaceNonBreak, indexOfSpace);
                if (minIndex > 0 && minIndex < int.MaxValue)
                    return line.Substring(minIndex).Trim();
            }
            return line;
        }

        /// <summary>
        /// Uses the paragraphs anywhere under the first div whose class is exactly "pGroup". It
        /// returns null when there is no such div, and InternalExtractSongLyrics then returns null,
        /// so the song is left out.
        /// </summary>
        protected virtual IEnumerable<XElement> GetAllLines(XElement body, XNamespace ns)
        {
            var pGroupDiv = body?.Descendants(ns + "div").FirstOrDefault(element => (string)element.Attribute("class") == "pGroup");
            return pGroupDiv?.Descendants(ns + "p");
        }
    }
}
