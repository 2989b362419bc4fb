/*
 * Models the lyrics control XML (root, songs, song, lines, line) and uses it to reshape the raw
 * lyric lines of a song. LyricsManager deserializes control_1.xml from the lyrics folder into
 * LyricControlData. A song entry's ConvertLines then alternates unindented and indented lines and
 * applies forced paragraph breaks, resets and splits taken from its line entries. LyricsManager
 * also fetches a remote list of lyric sources for the current media culture, falling back through
 * parent cultures. It hands that list to Lyrics to update the local files and writes a sample
 * control file if none exists yet.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using SoundBox.Core;
using SoundBox.Lyrics;
using SoundBox2014.FolderManagement;
using SoundBox2014.Properties;
using Resources = SoundBox2014.Properties.Resources;

namespace SoundBox2014.SongLyrics
{
    [XmlRoot("root", IsNullable = false)]
    public class LyricControlData
    {
        [XmlElement("songs")] public LyricControlDataSongs Songs { get; set; }

        /// <summary>
        /// Returns null when there is no songs element or no song with this number.
        /// </summary>
        public LyricControlDataSong Get(int songNum)
        {
            return Songs?.Get(songNum);
        }

        /// <summary>
        /// Falls back to 0 when the file had no songs element, for example for the empty instance
        /// GetControlData returns on failure.
        /// </summary>
        public int ScrollingDelay => Songs?.ScrollingDelay ?? 0;
    }

    [XmlType("songs")]
    public class LyricControlDataSongs
    {
        [XmlAttribute("scrollingDelay")]
        public int ScrollingDelay { get; set; }
        [XmlElement("song")]
        public List<LyricControlDataSong> Songs { get; set; }

        public LyricControlDataSong Get(int songNum)
        {
            // Takes the first song whose number attribute matches, so a duplicate number is
            // ignored.
            return Songs?.FirstOrDefault(x => x.Number == songNum);
        }
    }

    [XmlType("song")]
    public class LyricControlDataSong
    {
        [XmlAttribute("number")]
        public int Number { get; set; }
        [XmlAttribute("scrollingDelay")]
        public int ScrollingDelay { get; set; }
        [XmlAttribute("fontSize")]
        public double FontSize { get; set; }
        [XmlAttribute("autoSplitting")]
        public Splitting AutoSplitting { get; set; }
        [XmlArray("lines"), XmlArrayItem("line")]
        public List<LyricControlDataLine> Lines { get; set; }

        private LyricControlDataLine GetLineData(int lineNum)
        {
            // Control line numbers are 1-based while lineNum is 0-based. lineNum counts every
            // original line, blank ones included, so the third original line (lineNum 2) matches
            // number 3.
            return Lines?.FirstOrDefault(x => x.Number == lineNum + 1);
        }

        /// <summary>
        /// Get the number of spaces used as indenting, ignoring the
        /// first line and any blank lines.
        /// </summary>
        private int GetIndentationSpaces(IEnumerable<string> originalLines)
        {
            var numIndentationSpaces = 0;
            // The flag is true only for the first element, which is how the first line is skipped.
            // The result is the first positive count found, or 0 if no later non-blank line is
            // indented.
            var checkForBlank = true;
            foreach (var line in originalLines)
            {
                if (!checkForBlank && !string.IsNullOrWhiteSpace(line))
                {
                    numIndentationSpaces = GetNumSpacesAtStart(line);
                    if (numIndentationSpaces > 0) break;
                }

                checkForBlank = false;
            }
            
            return numIndentationSpaces;
        }

        /// <summary>
        /// With no line entries, the original sequence is returned as is. Otherwise it is
        /// enumerated twice, once for the indentation width and once for conversion.
        /// </summary>
        public IEnumerable<string> ConvertLines(IEnumerable<string> originalLines)
        {
            List<string> lines = null;
            if (Lines != null && Lines.Any())
            {
                var indentationSpaces = GetIndentationSpaces(originalLines);
                lines = new List<string>();
                var lineCount = 0;
                // Non-blank lines alternate between trimmed and indented. For "A", "  B", "", "C"
                // the width is 2 and the output is "A", "  B", "", "C": the blank line resets the
                // alternation, so "C" starts unindented again.
                var indented = false;
                foreach (var origLine in originalLines)
                {
                    var handled = false;
                    if (!string.IsNullOrWhiteSpace(origLine))
                    {
                        var lineData = GetLineData(lineCount);
                        if (lineData != null)
                        {
                            if (lineData.ResetIndentation)
                            {
                                indented = false;
                            }
                            // A forced paragraph inserts an empty line before this one and
                            // restarts the alternation at unindented.
                            if (lineData.ForcePara)
                            {
                                lines.Add(string.Empty);
                                indented = false;
                            }
                            if (lineData.ForceSplit)
                            {
                                // Both halves share the current indentation state, and the state
                                // toggles only once for the pair. When no split point is found,
                                // the line is added whole and still counts as handled.
                                var halves = SplitLine(origLine, indentationSpaces, indented);
                                if (halves != null)
                                {
                                    lines.Add(halves.Item1);
                                    lines.Add(halves.Item2);
                                }
                                else
                                {
                                    lines.Add(indented ? IndentLine(origLine, indentationSpaces) : origLine.Trim());
                                }

                                handled = true;
                                indented = !indented;
                            }
                        }
                    }
                    else
                    {
                        // Blank or whitespace lines become empty strings and reset the
                        // alternation.
                        lines.Add(string.Empty);
                        indented = false;
                        handled = true;
                    }

                    if (!handled)
                    {
                        lines.Add(indented ? IndentLine(origLine, indentationSpaces) : origLine.Trim());
                        indented = !indented;
                    }

                    lineCount++;
                }
            }

            return lines ?? originalLines;
        }

        private static int GetNumSpacesAtStart(string line)
        {
            for (var i = 0; i < line.Length; i++)
            {
                if (!line[i].Equals(' '))
                    return i;
            }

            return line.Length;
        }

        private static string IndentLine(string line, int indentationSpaces)
        {
            return new string(' ', indentationSpaces) + line.Trim();
        }

        /// <summary>
        /// Same search order as LyricVerse.Normalise, but punctuation must fall in the middle
        /// third. For a 30-character line the allowed offsets run from 10 to 20. The space fallback
        /// starts at the halfway point and has no upper bound. Returns null when no offset above 0
        /// is found.
        /// </summary>
        public static Tuple<string, string> SplitLine(string line, int indentationSpaces, bool indented)
        {
            Tuple<string, string> result = null;
            var middleOffset = line.IndexOf(". ", line.Length / 3, StringComparison.Ordinal);
            if (middleOffset == -1 || middleOffset > (line.Length - line.Length/3))
            {
                middleOffset = line.IndexOf("; ", line.Length / 3, StringComparison.Ordinal);
            }

            if (middleOffset == -1 || middleOffset > (line.Length - line.Length / 3))
            {
                middleOffset = line.IndexOf(", ", line.Length / 3, StringComparison.Ordinal);
            }

            if (middleOffset == -1 || middleOffset > (line.Length - line.Length / 3))
            {
                middleOffset = line.IndexOf(" ", line.Length / 2, StringComparison.Ordinal);
            }

            if (middleOffset > 0)
            {
                // The first half keeps the character at the split offset. Both halves are either
                // indented with the given width or trimmed.
                var line1 = indented
                    ? IndentLine(line.Substring(0, middleOffset + 1), indentationSpaces)
                    : line.Substring(0, middleOffset + 1).Trim();
                var line2 = indented
                    ? IndentLine(line.Substring(middleOffset + 1), indentationSpaces)
                    : line.Substring(middleOffset + 1).Trim();
                result = new Tuple<string, string>(line1, line2);
            }

            return result;
        }
    }

    [XmlType("line")]
    public class LyricControlDataLine
    {
        [XmlAttribute("number")]
        public int Number { get; set; }
        [XmlAttribute("forceSplit")]
        public bool ForceSplit { get; set; }
        [XmlAttribute("resetIndentation")]
        public bool ResetIndentation { get; set; }
        [XmlAttribute("forcePara")]
        public bool ForcePara { get; set; }
    }

    internal class LyricsManager
    {
        /// <summary>
        /// The control file name is used both for loading and for the sample copy.
        /// </summary>
        private const string CONTROL_FILE = "control_1.xml";

        public void UpdateLyricFiles()
        {
            var localPath = FolderManager.GetLyricsFolder();
            var lyrics = new Lyrics(localPath);
            // GetRemoteEpubUrls is evaluated twice here, and each evaluation fetches the remote
            // list again.
            if (GetRemoteEpubUrls().Any())
            {
                lyrics.UpdateLyricFiles(GetRemoteEpubUrls(), FolderManager.GetSongsFolder());
                // The sample is written only after a successful remote lookup and never overwrites
                // an existing control file.
                AddSampleControlFile(localPath);
            }
        }

        private void AddSampleControlFile(string lyricsFolder)
        {
            var newPath = Path.Combine(lyricsFolder, CONTROL_FILE);
            if (!File.Exists(newPath))
            {
                File.WriteAllText(newPath, Resources.sample);
            }
        }

        public IEnumerable<string> GetLyricsForSong(int songNum)
        {
            var lyrics = new Lyrics(FolderManager.GetLyricsFolder());
            return lyrics.GetLyrics(songNum);
        }

        /// <summary>
        /// Never returns null. A missing folder or file, or any exception, which is logged, yields
        /// an empty LyricControlData whose Get returns null and whose ScrollingDelay is 0.
        /// </summary>
        public LyricControlData GetControlData()
        {
            LyricControlData result = null;
            try
            {
                var localPath = FolderManager.GetLyricsFolder();
                if (Directory.Exists(localPath))
                {
                    var serializer = new XmlSerializer(typeof(LyricControlData));
                    // Unknown attributes, elements and nodes are only logged with their line
                    // number. Deserialization carries on past them.
                    serializer.UnknownAttribute += XmlUnknownAttribute;
                    serializer.UnknownElement += XmlUnknownElement;
                    serializer.UnknownNode += XmlUnknownNode;

                    var newPath = Path.Combine(localPath, CONTROL_FILE);
                    if (File.Exists(newPath))
                    {
                        using (var reader = new StreamReader(newPath))
                        {
                            result = (LyricControlData)serializer.Deserialize(reader);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SoundBoxEventLog.WriteEventLogError(ex.ToString());
            }

            return result ?? new LyricControlData();
        }

        private void XmlUnknownNode(object sender, XmlNodeEventArgs e)
        {
            SoundBoxEventLog.WriteEventLogError($"Unknown XML node in lyrics control file at line number: {e.LineNumber}");
        }

        private void XmlUnknownElement(object sender, XmlElementEventArgs e)
        {
            SoundBoxEventLog.WriteEventLogError($"Unknown XML element in lyrics control file at line number: {e.LineNumber}");
        }

        private void XmlUnknownAttribute(object sender, XmlAttributeEventArgs e)
        {
            SoundBoxEventLog.WriteEventLogError($"Unknown XML attribute in lyrics control file at line number: {e.LineNumber}");
        }

        private IEnumerable<RemoteEpubInfo> GetRemoteEpubUrls()
        {
            var result = new List<RemoteEpubInfo>();

            var culture = MediaCulture.CurrentMediaCulture;
            var done = false;
            // Walks up the culture chain until some culture has entries, for example "pt-BR", then
            // "pt". A culture with an empty name ends the loop before it is queried.
            while (!done)
            {
                var items = GetRemoteEpubUrls(culture.Name).ToArray();
                if (items.Any())
                {
                    result.AddRange(items);
                    done = true;
                }
                else
                {
                    culture = culture.Parent;
                    if (string.IsNullOrWhiteSpace(culture.Name))
                        done = true;
                }
            }

            return result.ToArray();
        }

        private IEnumerable<RemoteEpubInfo> GetRemoteEpubUrls(string langCode)
        {
            var result = new List<RemoteEpubInfo>();

            try
            {
                // The whole source list is loaded again for every culture tried, and entries are
                // then filtered by culture.
                var doc = WebLoad.XDocLoadWithUserAgent(
                    new[]
                    {
                        StaticWebDataFiles.OldSongSourcesUrl1,
                        StaticWebDataFiles.OldSongSourcesUrl2
                    }
                );
                if (doc.Root != null)
                {
                    foreach (var element in doc.Root.Elements("lyric"))
                    {
                        var url = element.Attribute("name").Value;
                        var culture = element.Attribute("culture").Value;
                        // A missing name, culture or style attribute, or a non-numeric style,
                        // throws. The catch below then discards every entry gathered so far.
                        var style = Convert.ToInt32(element.Attribute("style").Value);

                        // only get files uploaded from jw.org, not other source variants
                        if (culture.Equals(langCode, StringComparison.OrdinalIgnoreCase) && url.Contains("jw.org"))
                        {
                            result.Add(new RemoteEpubInfo { Uri = new Uri(url), Culture = culture, Style = style });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SoundBoxEventLog.WriteEventLogError(ex.ToString());
                result.Clear();
            }

            return result;
        }
    }
}
