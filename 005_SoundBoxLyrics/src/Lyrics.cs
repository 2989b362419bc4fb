/*
 * Keeps one lyric text file per song in one folder, each named by its zero-padded song number.
 * UpdateLyricFiles first downloads every book into that folder, then parses the books in parallel
 * and writes each song's lines to its file. GetLyrics reads a song's file back. When two books
 * yield the same song number, the file holds whichever book's write came last.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using SoundBox.Lyrics.EPubStyles;
using SoundBox2014.SongLyrics;

namespace SoundBox.Lyrics
{
    public class Lyrics
    {
        private readonly string _lyricsFolder;
        private const string FILE_EXT = ".sblyric";
        private readonly object _writeLock = new object();

        public Lyrics(string lyricsFolder)
        {
            _lyricsFolder = lyricsFolder;
        }

        /// <summary>
        /// Pads to three digits: 7 gives "007.sblyric", while 1234 stays "1234.sblyric".
        /// </summary>
        private string GetFileName(int songNum)
        {
            return string.Format("{0:D3}{1}", songNum, FILE_EXT);
        }

        private string GetFullFilePath(int songNum)
        {
            return Path.Combine(_lyricsFolder, GetFileName(songNum));
        }

        /// <summary>
        /// Returns null, not an empty list, when the song has no file.
        /// </summary>
        public IEnumerable<string> GetLyrics(int songNum)
        {
            IEnumerable<string> retval = null;
            var filePath = GetFullFilePath(songNum);
            if (File.Exists(filePath))
            {
                var lines = File.ReadAllLines(filePath, System.Text.Encoding.UTF8);
                retval = lines.ToList();
            }
            return retval;
        }

        /// <summary>
        /// The downloads run one after another through one client, and an empty result throws, so
        /// parsing never starts with no books.
        /// </summary>
        private IEnumerable<LocalEpubInfo> DownloadEpubs(IEnumerable<RemoteEpubInfo> epubUrls)
        {
            List<LocalEpubInfo> epubFiles = null;
            using (var downloader = new Downloader())
            {
                epubFiles = downloader.DownloadEpubs(epubUrls, _lyricsFolder).ToList();
                if (!epubFiles.Any())
                    throw new ApplicationException("No songbook epubs found");
            }
            return epubFiles;
        }

        public void UpdateLyricFiles(IEnumerable<RemoteEpubInfo> epubUrls, string songsFolder)
        {
            // The list is filled completely before parsing starts, so every download finishes
            // before any book is opened.
            var allLocalEpubs = DownloadEpubs(epubUrls);

            Parallel.ForEach(allLocalEpubs, (epub) =>
            {
                // A null instance from an unknown style is allowed by the using statement; that
                // book is simply skipped.
                using (var epubDoc = EpubDoc.CreateInstance(epub.Path, epub.Style))
                {
                    if (epubDoc != null)
                    {
                        var songLyrics = epubDoc.ExtractSongLyrics();
                        foreach (KeyValuePair<int, List<string>> keyValuePair in songLyrics)
                        {
                            var songNum = keyValuePair.Key;
                            IEnumerable<string> lyrics = keyValuePair.Value;

                            // One write at a time, so two books never write the same file at once.
                            lock (_writeLock)
                                File.WriteAllLines(GetFullFilePath(songNum), lyrics);
                        }
                    }
                }
            });
        }
    }
}
