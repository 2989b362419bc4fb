/*
 * Serves song-book data files, archives and EPUBs from a temp folder through the local content
 * server. It then checks that the archive finder resolves each book's URL, and that installing
 * downloads the archives, flattens them and turns an EPUB into song text. It also covers download
 * signatures, a blocked download target and non-MP3 zip entries. The constructor starts the
 * server, points the media-links API variable and the data hosts at it, and writes every served
 * file before any test runs. Dispose stops the server before the folder is deleted and resets the
 * process-wide settings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using SoundBox2014;
using SoundBox2014.SongAndLyricInstallation;
using SoundBox2014.SongAndLyricInstallation.DownloadSongsPage;
using SoundBox2014.SongAndLyricInstallation.Enums;
using SoundBox2014.SongAndLyricInstallation.Models;
using SoundBox2014.SongLyrics;
using Xunit;

namespace SoundBox.Tests.Part008.Songs
{
    /// <summary>
    /// Finding, downloading and unpacking song books from the local content server: the data
    /// files (language codes, song sources) and the old book under served/jw.org, the 2017 book
    /// through the media-links API.
    /// </summary>
    [Collection("PROCESS_SETTINGS")]
    public class SongInstallationTests : IDisposable
    {
        /// <summary>
        /// Root of everything a test touches: the served folder and the songs folder both sit below
        /// it, so deleting it cleans up both.
        /// </summary>
        private readonly string _root = Directory.CreateTempSubdirectory("sb008songs").FullName;
        private readonly string _served;
        private readonly string _songs;
        private readonly LocalContentServer.LocalContentServer _server;

        public SongInstallationTests()
        {
            // Creates the served folder with its book subfolder and keeps the served folder
            // itself, the parent, as the server's root.
            _served = Directory.CreateDirectory(Path.Combine(_root, "served", "jw.org")).Parent.FullName;
            _songs = Path.Combine(_root, "Songs");
            // Start returns the server, so it is already listening when its base URL is read.
            _server = new LocalContentServer.LocalContentServer(_served).Start();
            var url = _server.BaseUrl;
            Environment.SetEnvironmentVariable("SOUNDBOX_MEDIA_LINKS_API", _server.MediaLinksApiUrl);
            // Also sets both data-host variables to the server's base URL, so the data files
            // written below are reached through it.
            SongsTestHost.Use(_songs, url);

            // Only en-GB and de-DE have codes; fr-FR has none, which the finder test relies on.
            Write("language_codes_1.xml", "<languages><lang id=\"en-GB\" code=\"E\"/><lang id=\"de-DE\" code=\"X\"/></languages>");
            // The song sources list the old book's MP3 archive and lyric EPUB for en-GB only, so
            // de-DE has a code but nothing published.
            Write("song_sources_5.xml", $"<sources><song name=\"{url}jw.org/iasnm_E.mp3.zip\" culture=\"en-GB\"/>" +
                                        $"<lyric name=\"{url}jw.org/sn_E.epub\" culture=\"en-GB\" style=\"1\"/></sources>");
            // The old book's archive starts with two songs; the install test rewrites it with
            // three to change its content.
            WriteOldArchive(2);
            // A valid EPUB whose one document has a numbered song line and a continuation line,
            // from which the lyrics are built.
            File.WriteAllBytes(Path.Combine(_served, "jw.org", "sn_E.epub"), TestEpub.Build(new Dictionary<string, string>
            {
                ["1102014001.xhtml"] = TestEpub.Xhtml("1 First Song", "<div class=\"pGroup\"><p class=\"sl\">1 Sing out</p><p>with joy</p></div>"),
            }));
            // The 2017 book's archive lies at the served root, not in the subfolder, and holds one
            // tagged MP3.
            File.WriteAllBytes(Path.Combine(_served, "sjjm_E.mp3.zip"), SongsTestHost.Zip(new Dictionary<string, byte[]>
            {
                ["sjjm_E_001.mp3"] = SongsTestHost.Mp3(1, "1. Jehovah's Attributes"),
            }));
            // Loose 2017 files at the served root; the finder test expects the MP4's and the
            // EPUB's URLs to point here.
            Write("sjjm_E_001.mp3", "audio");
            Write("sjjm_E_001.mp3.json", "{\"docid\":1102017801,\"markers\":{\"markers\":[{\"mepsParagraphId\":4,\"startTime\":\"0:00:12.250\",\"duration\":\"0:00:20.000\"}]}}");
            Write("sjjm_E_001_r720P.mp4", "video");
            Write("sjj_E.epub", "epub");
        }

        public void Dispose()
        {
            // The server is stopped first, so nothing is still serving from the folder that is
            // about to be deleted.
            _server.Dispose();
            SongsTestHost.Use(Path.Combine(_root, "gone"));
            Environment.SetEnvironmentVariable("SOUNDBOX_MEDIA_LINKS_API", null);
            Directory.Delete(_root, true);
        }

        private void Write(string name, string text) => File.WriteAllText(Path.Combine(_served, name), text);

        /// <summary>
        /// Puts the songs inside a disc/ subfolder and adds a readme.txt entry. For example, 2
        /// gives disc/iasnm_E_001.mp3, disc/iasnm_E_002.mp3 and readme.txt. The unzip test relies
        /// on both the subfolder and the extra entry.
        /// </summary>
        private void WriteOldArchive(int songs) =>
            File.WriteAllBytes(Path.Combine(_served, "jw.org", "iasnm_E.mp3.zip"), SongsTestHost.Zip(
                Enumerable.Range(1, songs).ToDictionary(n => $"disc/iasnm_E_{n:D3}.mp3", n => SongsTestHost.Mp3((uint)n, $"{n} - Song {n}"))
                    .Append(new KeyValuePair<string, byte[]>("readme.txt", new byte[1])).ToDictionary(x => x.Key, x => x.Value)));

        [Fact]
        public void Finder_FindsEachBookInTheSongSourcesOrTheMediaLinksApi()
        {
            var url = _server.BaseUrl;
            var finder = new SongAndLyricArchiveFinder(new CultureInfo("en-GB"));

            // Single asserts that the song sources yield exactly one old archive for en-GB.
            var old = finder.GetOldSongBookMp3Archives().Single();
            Assert.Equal(url + "jw.org/iasnm_E.mp3.zip", old.Url.ToString());
            Assert.Equal(SongArchiveMusicType.Orchestral, old.MusicArchiveType);
            Assert.Equal(EpubSongBookType.Old, finder.GetOldSongBookLyricEpubs().Single().SongBookType);
            Assert.Equal(url + "sjjm_E.mp3.zip", finder.Get2017SongBookMp3Archive().Url.ToString());
            Assert.Equal(url + "sjjm_E_001_r720P.mp4", finder.GetMp4Songs().Single().Url.ToString());
            Assert.Equal(url + "sjj_E.epub", finder.Get2017SongBookLyricEpub().Url.ToString());

            // A language with a code but nothing published, and one with no code at all.
            Assert.Null(new SongAndLyricArchiveFinder(new CultureInfo("de-DE")).Get2017SongBookMp3Archive());
            // For the language with no code, the MP4 list comes back empty rather than null.
            Assert.Empty(new SongAndLyricArchiveFinder(new CultureInfo("fr-FR")).GetMp4Songs());
        }

        [Fact]
        public void Install_DownloadsUnzipsAndBuildsLyrics_ThenFetchesOnlyChangedFiles()
        {
            // The folder must exist before it is listed; it starts empty.
            Directory.CreateDirectory(_songs);
            Assert.Empty(SongDataCache.GetMp3FilesInSongFolder());

            var vm = new SongInstallationViewModel { OldSongs = true, NewSongs2017 = true };
            vm.Install();

            Assert.Equal("Done", vm.Status);
            Assert.True(vm.SomeChangesMade);
            // Three MP3s: the old archive's two, taken out of its disc/ subfolder, and the 2017
            // archive's one.
            Assert.Equal(new[] { "iasnm_E_001.mp3", "iasnm_E_002.mp3", "sjjm_E_001.mp3" },
                SongDataCache.GetMp3FilesInSongFolder().Select(f => f.Name).OrderBy(n => n));
            Assert.True(File.Exists(Path.Combine(_songs, "Lyrics", "sjj_E.epub")));
            // Built from the old book's EPUB: the title, a blank line, then the first line with
            // its leading song number dropped, then the continuation line indented by three
            // spaces.
            Assert.Equal(new[] { "1 First Song", "", "Sing out", "   with joy" }, new LyricsManager().GetLyricsForSong(1));
            Assert.Equal(Splitting.Default, new LyricsManager().GetControlData().Get(1).AutoSplitting);
            var signatures = XDocument.Load(Path.Combine(_songs, "download_signatures_1.xml")).Descendants("signature");
            // The install stores four signature entries, and the checks below compare the served
            // files against them.
            Assert.Equal(4, signatures.Count());

            // Nothing changed remotely: nothing to fetch. A changed archive is fetched again.
            var downloader = new SongAndLyricDownloader(_songs, Path.Combine(_songs, "Lyrics"), CancellationToken.None);
            downloader.AddSongFiles(new SongAndLyricArchiveFinder(new CultureInfo("en-GB")).GetOldSongBookMp3Archives());
            downloader.AddEpubFiles(new SongAndLyricArchiveFinder(new CultureInfo("en-GB")).GetOldSongBookLyricEpubs());
            // GetDownloadSummary counts only files that differ from the stored signatures, so
            // right after the install nothing is due.
            Assert.Equal(0, downloader.GetDownloadSummary().TotalFiles);
            WriteOldArchive(3);
            // The summary is worked out again on each call. After the archive is rewritten with a
            // third song, that one file is due, without any download having run.
            Assert.Equal(1, downloader.GetDownloadSummary().TotalFiles);
        }

        [Fact]
        public void Download_ThatCannotReplaceTheLocalFile_EndsWithAnError()
        {
            // A folder where the book goes can't be deleted, so the downloaded file can't move in.
            var lyrics = Directory.CreateDirectory(Path.Combine(_songs, "Lyrics", "sn_E.epub", "x")).Parent.Parent.FullName;
            // The lyrics target is Lyrics, two levels above x, and sn_E.epub there is a non-empty
            // directory. The 20-second token bounds how long the download can run.
            var downloader = new SongAndLyricDownloader(_songs, lyrics, new CancellationTokenSource(20000).Token);
            downloader.AddEpubFiles(new SongAndLyricArchiveFinder(new CultureInfo("en-GB")).GetOldSongBookLyricEpubs());

            var summary = downloader.ExecuteDownload();
            // The failure is reported in the summary, not thrown, and no file counts as completed.
            Assert.True(summary.Error);
            Assert.Equal(0, summary.FilesCompleted);
        }

        [Fact]
        public void Unzip_TakesOnlyTheMp3s_Flat()
        {
            var zip = Path.Combine(_served, "jw.org", "iasnm_E.mp3.zip");
            var unzipper = new SongUnzipper(CancellationToken.None);
            var target = Directory.CreateDirectory(Path.Combine(_root, "flat")).FullName;

            // The count leaves out readme.txt: only the two MP3 entries are counted.
            Assert.Equal(2, unzipper.GetNumFilesInArchive(zip));
            unzipper.Unzip(zip, target);

            // The MP3s land directly in the target, without the disc/ subfolder, and readme.txt is
            // not extracted.
            Assert.Equal(new[] { "iasnm_E_001.mp3", "iasnm_E_002.mp3" }, Directory.GetFiles(target).Select(Path.GetFileName).OrderBy(n => n));
        }
    }
}
