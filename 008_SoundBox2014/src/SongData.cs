/*
 * Builds an in-memory catalogue of numbered songs from the audio and video files in the songs
 * folder, and a pool of background music files to pick from at random. The constructor fills the
 * background pool first. It then reads each file's tags to get a song number and title, keeps one
 * file per number according to the installed song type, and checks the numbers for duplicates and
 * gaps. Lookup methods answer by song number from the shared dictionary, and the random picker
 * keeps a short queue of recent picks so it avoids repeats. Static helpers classify files by name
 * prefix to report which song books are present.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using log4net;
using SoundBox2014.AppOptions;
using SoundBox2014.FolderManagement;
using SoundBox2014.Properties;
using SoundBox2014.SongAndLyricInstallation.Models;
using SoundBox2014.SongLyrics;
using TagLib;

namespace SoundBox2014
{
    /// <summary>
    /// Loads song data from the song files.
    /// </summary>
    public class SongData
    {
        private static readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Song records keyed by song number. The getters index it directly, so an unknown number
        /// throws KeyNotFoundException and callers test ContainsSongNumber first.
        /// </summary>
        private readonly Dictionary<int, SongRecord> _songs;
        /// <summary>
        /// Numbers accepted so far. Each number appears once, because ShouldAddSong removes a
        /// number before its replacement is added. CheckSongData counts this list to find gaps.
        /// </summary>
        private readonly List<int> _songNumbers;
        private readonly Random _random;
        private List<string> _backgroundMusicFiles;
        private int _maxSongNumber;
        /// <summary>
        /// Background files returned most recently, oldest first. GetRandomBackgroundMusicFile
        /// skips anything held here and trims the queue to _maxQueueCount.
        /// </summary>
        private readonly Queue<string> _lastRandomMiscSongs;
        private readonly int _maxQueueCount;
        private readonly Toaster _toaster;
        private readonly SongTypeInstalled _songTypeToBeUsed;

        public SongData(SongTypeInstalled songTypeToBeUsed, Toaster toaster = null)
        {
            _toaster = toaster;
            _songs = new Dictionary<int, SongRecord>();
            _songNumbers = new List<int>();
            _random = new Random();
            _lastRandomMiscSongs = new Queue<string>();
            _songTypeToBeUsed = songTypeToBeUsed;
            // The background pool is filled before Init because the queue limit set below is
            // derived from the pool size.
            ReadBackgroundFiles();
            // Init throws SoundBoxException when the folder has no usable files, so no instance is
            // built without songs. Integer halving means a pool of 7 files excludes the last 3
            // picks, and a pool of 1 excludes none.
            Init();
            // If all the background music all comes from the same 'folder' (for example, just the songs folder) then we don't want 
            // to get the same song twice in a row so we just keep the count affordably low.
            _maxQueueCount = _backgroundMusicFiles.Count/2;
        }

        /// <summary>
        /// Reads the misc music folder first when the option asks for it, and otherwise falls back
        /// to the mp3 files in the songs folder. The misc folder is tried last only if it was not
        /// already read, so neither source is scanned twice, and finding nothing just leaves the
        /// pool empty.
        /// </summary>
        private void ReadBackgroundFiles()
        {
            _backgroundMusicFiles = new List<string>();
            bool miscMusicAdded = false;
            if (ApplicationOptions.Instance.BackgroundMusic.FromMiscFolder)
            {
                AddMp3FilesFromFolderToBackground(FolderManager.GetMiscMusicFolder());
                miscMusicAdded = true;
            }
            if (!_backgroundMusicFiles.Any())
            {
                AddMp3FilesFromSongsFolderToBackground();
                if (!_backgroundMusicFiles.Any() && !miscMusicAdded)
                {
                    AddMp3FilesFromFolderToBackground(FolderManager.GetMiscMusicFolder());
                }
            }
        }

        private void AddMp3FilesFromSongsFolderToBackground()
        {
            foreach (FileInfo file in SongDataCache.GetMp3FilesInSongFolder())
            {
                _backgroundMusicFiles.Add(file.FullName);
            }
        }

        private void AddMp3FilesFromFolderToBackground(string folder)
        {
            // A folder that does not exist adds nothing. The foreach consumes the parallel query
            // on the calling thread, so the list is written from one thread, but the files may
            // arrive in any order.
            if (Directory.Exists(folder))
            {
                foreach (var file in Directory.EnumerateFiles(folder, "*.mp3").AsParallel())
                {
                    _backgroundMusicFiles.Add(file);
                }
            }
        }

        /// <summary>
        /// Collects mp3 files always, and mp4 files only for the 2017 song type, then parses each
        /// file into a record. The mp4 files are stored before the mp3 files. This matters because,
        /// when two files share a number, ShouldAddSong keeps the later one only if its SongType
        /// ranks higher. Problems found by CheckSongData go to the event log and the toaster
        /// instead of stopping the load.
        /// </summary>
        private void Init()
        {
            IEnumerable<FileInfo> mp3Files = SongDataCache.GetMp3FilesInSongFolder();
            IEnumerable<FileInfo> mp4Files = null;
            if (_songTypeToBeUsed == SongTypeInstalled.New2017)
            {
                mp4Files = SongDataCache.GetMp4FilesInSongFolder();
            }
            // With no files of the wanted kinds, the whole load fails here.
            if (!mp3Files.Any() && (mp4Files == null || !mp4Files.Any()))
            {
                throw new SoundBoxException(string.Format(Resources.NO_SONGS_FOUND, FolderManager.GetSongsFolder()));
            }
            _songs.Clear();
            StoreSongNamesAndNumbers(mp4Files);
            StoreSongNamesAndNumbers(mp3Files);
            try
            {
                CheckSongData();
            }
            catch (SongDataException ex)
            {
                SoundBoxEventLog.WriteEventLogInfo(ex.Message);
                _toaster?.ShowInfo(ex.Message);
            }
        }

        /// <summary>
        /// Check that the song data is okay.
        /// Throws a SongDataException if not okay.
        /// </summary>
        private void CheckSongData()
        {
            // Check for duplicates.
            HashSet<int> distinctValues = new HashSet<int>();
            // Only the first problem found is reported, as a SongDataException that Init catches.
            foreach (int snum in _songNumbers)
            {
                // HashSet.Add returns false for a value already present, which is how a repeat is
                // spotted.
                if (!distinctValues.Add(snum))
                {
                    throw new SongDataException(string.Format(Resources.DUPLICATE_SONG_NUMBER, snum));
                }
            }
            // Check that all song numbers are accounted for.
            int count = _songNumbers.Count;
            // Numbers are expected to run from 1 up to the count without gaps. For numbers {1, 2,
            // 4} the count is 3, so the check fails at 3 even though 4 exists.
            for (int i = 1; i <= count; i++)
            {
                if (!_songs.ContainsKey(i))
                {
                    throw new SongDataException(string.Format(Resources.MISSING_SONG_NUMBER, i));
                }
            }
        }

        /// <summary>
        /// True only for an .mp4 extension in any letter case. A file with no extension gives an
        /// empty string and so returns false.
        /// </summary>
        public static bool IsVideo(string file)
        {
            string fileExtension = Path.GetExtension(file);
            return fileExtension != null && fileExtension.Equals(".mp4", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// For a video song, looks for an audio file beside it with the same name, minus the
        /// case-sensitive "_r720P" marker, and an .mp3 extension; for example "12_r720P.mp4"
        /// becomes "12.mp3". Returns null for non-video songs or when that file does not exist. An
        /// unknown number throws through GetSongFile.
        /// </summary>
        public string GetFallbackMp3(int songnumber)
        {
            var file = GetSongFile(songnumber);
            if (IsVideo(file))
            {
                var fallbackMp3 = Path.ChangeExtension(file.Replace("_r720P", ""), ".mp3");
                if (System.IO.File.Exists(fallbackMp3))
                {
                    return fallbackMp3;
                }
            }
            return null;
        }

        private void StoreSongNamesAndNumbers(IEnumerable<FileInfo> files)
        {
            // A null sequence is accepted, as Init passes for mp4 files when the 2017 type is not
            // in use.
            if (files != null)
            {
                foreach (FileInfo f in files)
                {
                    if (f != null)
                    {
                        // Each file is handled on its own. A file TagLib cannot read, or one whose
                        // title is too short, is logged and skipped instead of stopping the load.
                        try
                        {
                            StoreSongNameAndNumber(f);
                        }
                        catch (Exception ex)
                        {
                            SoundBoxEventLog.WriteEventLogError(ex.Message);
                        }
                    }
                }
            }
        }

        private void StoreSongNameAndNumber(FileInfo f)
        {
            // Opens the file with TagLib to read its tags and duration. Files whose number is
            // zero, or that ShouldAddSong rejects, are ignored. The record keeps both the title
            // with its number prefix removed and the trimmed tag title, which the caption code
            // compares.
            using (TagLib.File track = TagLib.File.Create(f.FullName))
            {
                SongNumberAndTitle songNumberAndTitle = GetSongNumberAndTitle(f, track);
                if (songNumberAndTitle != null)
                {
                    SongType songType = GetSongType(Path.GetFileName(f.FullName));
                    if (songNumberAndTitle.SongNumber != 0 && ShouldAddSong(songType, songNumberAndTitle.SongNumber))
                    {
                        // Note that milliseconds can exceed int.MaxValue but not for the song lengths we have here.
                        SongRecord songRecord = new SongRecord
                        {
                            SongNumber = songNumberAndTitle.SongNumber,
                            SongTitle = RemoveSongTitlePrefix(songNumberAndTitle.SongTitle, songNumberAndTitle.SongNumber),
                            TagTitle = songNumberAndTitle.SongTitle.Trim(),
                            FilePath = f.FullName,
                            LengthMillisecs = (int) track.Properties.Duration.TotalMilliseconds,
                            SongType = songType,
                        };
                        // The indexer overwrites any record already held for this number, so a
                        // higher-ranked file replaces a lower one.
                        _songs[songNumberAndTitle.SongNumber] = songRecord;
                        _songNumbers.Add(songNumberAndTitle.SongNumber);
                        // The maximum only grows, so it stays at the largest number ever accepted.
                        if (songNumberAndTitle.SongNumber > _maxSongNumber)
                        {
                            _maxSongNumber = songNumberAndTitle.SongNumber;
                        }
                    }
                }
            }
        }

        private SongNumberAndTitle GetSongNumberAndTitle(FileInfo fi, TagLib.File track)
        {
            // Stays null when the file is neither mp3 nor mp4, when an mp3 has no ID3v2 tag, or
            // when an mp4 title has no leading digits; the caller then skips the file.
            SongNumberAndTitle result = null;
            if (fi.Extension.Equals(".mp3", StringComparison.OrdinalIgnoreCase))
            {
                track.Mode = TagLib.File.AccessMode.Read;
                Tag tag = track.GetTag(TagTypes.Id3v2);
                if (tag != null)
                {
                    // The tag's unsigned track number is cast to int. A missing track gives 0,
                    // which is handled below by parsing the title and then the file name.
                    result = new SongNumberAndTitle {SongNumber = (int) tag.Track, SongTitle = tag.Title};
                    result.SongNumber = FixSongBug(result.SongNumber, fi, result.SongTitle);
                    if (result.SongNumber == 0)
                    {
                        result.SongNumber = GetSongNumFromOtherData(fi, result.SongTitle);
                    }
                }
            }
            else if (fi.Extension.Equals(".mp4", StringComparison.OrdinalIgnoreCase))
            {
                if (!string.IsNullOrEmpty(track.Tag.Title))
                {
                    // Our 2017 MP4 videos have the song title stored as <song number> - <song title>
                    // where the <song number> is at the beginning of the title.
                    var builder = new System.Text.StringBuilder();
                    var title = track.Tag.Title.Trim();
                    var i = 0;
                    // Collects the leading digits only. For a title "12 - Title" the loop stops at
                    // the space and yields "12".
                    while (i < title.Length)
                    {
                        var ch = title[i];
                        if(!char.IsDigit(ch))
                        {
                            break;
                        }
                        builder.Append(ch);
                        i++;
                    }
                    // TryParse also rejects a digit run too long for an int, in which case no
                    // result is returned.
                    if (builder.Length > 0 && int.TryParse(builder.ToString(), out var songNumberAsInt))
                    {
                        result = new SongNumberAndTitle { SongNumber = songNumberAsInt, SongTitle = track.Tag.Title };
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// With the 2017 song type, only 2017 and video files are accepted; otherwise every other
        /// type, including Unknown, is accepted. When the number is already taken, the new file
        /// wins only if its SongType value is greater than the stored one. The old number is then
        /// removed from _songNumbers so the caller can add it again without creating a duplicate.
        /// </summary>
        private bool ShouldAddSong(SongType songType, int songNum)
        {
            bool result;
            if (_songTypeToBeUsed == SongTypeInstalled.New2017)
            {
                result = songType == SongType.New2017 || songType == SongType.Video;
            }
            else
            {
                result = songType != SongType.New2017 && songType != SongType.Video;
            }
            if (result && _songNumbers.Contains(songNum))
            {
                result = songType > _songs[songNum].SongType;
                if (result)
                {
                    _songNumbers.Remove(songNum);
                }
            }
            return result;
        }

        // Make changes to distributed data to rectify bugs found after distribution.
        private int FixSongBug(int songNumViaTag, FileInfo f, string title)
        {
            // Corrects track numbers for specific media culture language codes by comparing the
            // tag number with the number parsed from the title or file name.
            int songNum = songNumViaTag;
            bool sweden = MediaCulture.CurrentMediaCulture.TwoLetterISOLanguageName.Equals("sv", StringComparison.OrdinalIgnoreCase);
            bool portugal = MediaCulture.CurrentMediaCulture.TwoLetterISOLanguageName.Equals("pt", StringComparison.OrdinalIgnoreCase);
            bool ilocanoPhiliipines = MediaCulture.CurrentMediaCulture.TwoLetterISOLanguageName.Equals("ilo", StringComparison.OrdinalIgnoreCase);
            // Each culture and tag-number pair is corrected only when the parsed number equals the
            // expected value; otherwise the tag number stands.
            if (sweden && songNumViaTag == 128)
            {
                int songNumViaFileName = GetSongNumFromOtherData(f, title);
                if (songNumViaFileName == 127) // I did name it with the wrong track number.
                {
                    songNum = 127;
                }
            }
            else if (portugal && songNumViaTag == 143)
            {
                int songNumViaFileName = GetSongNumFromOtherData(f, title);
                if (songNumViaFileName == 144) // I did name it with the wrong track number.
                {
                    songNum = 144;
                }
            }
            else if (ilocanoPhiliipines && songNumViaTag == 131)
            {
                int songNumViaFileName = GetSongNumFromOtherData(f, title);
                if (songNumViaFileName == 132) // I did name it with the wrong track number.
                {
                    songNum = 132;
                }
            }
            else if (portugal)
            {
                // For "pt" with any other tag number, the parsed number wins whenever it is 136 or
                // more and differs. For example, tag 140 with title number 141 gives 141, while
                // parsed numbers below 136 leave the tag number. A tag of 143 never reaches this
                // branch, so with a parsed number other than 144 it stays 143.
                int songNumViaFileName = GetSongNumFromOtherData(f, title);
                if (songNumViaFileName >= 136)
                {
                    if (songNumViaTag != songNumViaFileName)
                    {
                        songNum = songNumViaFileName;
                    }
                }
            }
            return songNum;
        }

        /// <summary>
        /// Classifies a file purely by its name prefix and, for one prefix, its extension. The
        /// order of checks matters: names starting with "sjjm_" are Video for .mp4 and New2017 for
        /// any other extension, because the video test runs first. Names that match nothing are
        /// Unknown.
        /// </summary>
        private static SongType GetSongType(string fileName)
        {
            string ext = Path.GetExtension(fileName);
            if (fileName.StartsWith("sjjm_", StringComparison.OrdinalIgnoreCase) && ext != null && ext.Equals(".mp4", StringComparison.OrdinalIgnoreCase))
            {
                return SongType.Video;
            }
            if (fileName.StartsWith("iasn_", StringComparison.OrdinalIgnoreCase))
            {
                return SongType.OriginalPiano;
            }
            if (fileName.StartsWith("snnw_", StringComparison.OrdinalIgnoreCase))
            {
                return SongType.NewOrchestralSongs;
            }
            if (fileName.StartsWith("iasnm_", StringComparison.OrdinalIgnoreCase))
            {
                return SongType.ReplacementOrchestralSongs;
            }
            if (fileName.StartsWith("sjjm_", StringComparison.OrdinalIgnoreCase))
            {
                return SongType.New2017;
            }
            if (fileName.Length > 3)
            {
                // The first three characters are ignored, so any name whose text from the fourth
                // character begins "_snm" or "_snp", in any case, counts as ComprehensiveList.
                string fileNameWoFirst3Chars = fileName.Substring(3);
                if (fileNameWoFirst3Chars.StartsWith("_snm", StringComparison.OrdinalIgnoreCase) ||
                    fileNameWoFirst3Chars.StartsWith("_snp", StringComparison.OrdinalIgnoreCase))
                {
                    return SongType.ComprehensiveList;
                }
            }
            return SongType.Unknown;
        }

        private int GetSongNumFromOtherData(FileInfo fileInfo, string title)
        {
            // Tries the tag title split on '-' first, and falls back to the file name split on '_'
            // only when that gives 0. For example, title "Title" with file "abc_045_x.mp3" yields
            // 45.
            int result = ParseSongNumberFromString(title, '-');
            if (result == 0)
            {
                result = ParseSongNumberFromString(Path.GetFileNameWithoutExtension(fileInfo.Name), '_');
            }
            return result;
        }

        private int ParseSongNumberFromString(string s, char separator)
        {
            // Returns the first piece that parses as an int, or 0 when none does, since a failed
            // TryParse sets songNum to 0. TryParse tolerates surrounding spaces, so "12 - Title"
            // split on '-' gives "12 ", which parses to 12. A piece of "0" also parses, returning
            // 0 and ending the search.
            int songNum = 0;
            if (!string.IsNullOrEmpty(s))
            {
                foreach (string sPotential in s.Split(separator))
                {
                    if (int.TryParse(sPotential, out songNum))
                    {
                        break;
                    }
                }
            }
            return songNum;
        }

        /// <summary>
        /// Check whether the trimmed text is a number and that it's a song number.
        /// </summary>
        public bool ValidSong(string txt)
        {
            bool result = false;
            int songNum;
            // Trim throws NullReferenceException on null text. Zero and negative numbers are
            // rejected before the lookup.
            if (int.TryParse(txt.Trim(), out songNum))
            {
                if (songNum > 0)
                {
                    result = ContainsSongNumber(songNum);
                }
            }
            return result;
        }

        private string RemoveSongTitlePrefix(string songTitle, int songNum)
        {
            // Titles of four characters or fewer throw SoundBoxException, which the loader logs
            // before skipping the file.
            if (songTitle.Length <= 4)
            {
                throw new SoundBoxException(string.Format(Resources.COULD_NOT_FIND_TITLE, songNum));
            }
            string result = null;
            const string underscore = "_";
            // Uses the text after the first underscore when it is not the last character. Failing
            // that, it uses the text after a hyphen, en dash or space found within the first five
            // characters, and failing all of those the whole title.
            int i = songTitle.IndexOf(underscore, StringComparison.Ordinal);
            if (i >= 0 && i < songTitle.Length - 1)
            {
                result = songTitle.Substring(i + 1).Trim();
            }
            if (result == null)
            {
                result = TryGetSongTitle(songTitle, "-");
            }
            if (result == null)
            {
                result = TryGetSongTitle(songTitle, "–");
            }
            if (result == null)
            {
                result = TryGetSongTitle(songTitle, " ");
            }
            if (result == null)
            {
                result = songTitle;
            }
            return result.Trim();
        }

        private string TryGetSongTitle(string fullSongTitle, string separator)
        {
            // Returns null when the separator is absent or at index 5 or later. For "12 - Title"
            // the hyphen is at 3 and the character at 5 is 'T', so the text from index 4 is
            // trimmed to "Title". When the character two past a non-space separator is a space,
            // three characters from the separator are dropped instead, so "12-a Title" gives
            // "Title".
            int i = fullSongTitle.IndexOf(separator, StringComparison.Ordinal);
            if (i >= 0 && i < 5)
            {
                if (separator != " " && fullSongTitle.Length > i + 3 && fullSongTitle[i + 2] == ' ')
                {
                    return fullSongTitle.Substring(i + 3).Trim();
                }
                return fullSongTitle.Substring(i + 1).Trim();
            }
            return null;
        }

        public bool ContainsSongNumber(int num)
        {
            return _songs.ContainsKey(num);
        }

        public string GetSongTitle(int songNumber)
        {
            // Throws KeyNotFoundException for an unknown number, as do the other getters that
            // index _songs.
            return _songs[songNumber].SongTitle;
        }

        public string GetTagTitle(int songNumber)
        {
            return _songs[songNumber].TagTitle;
        }

        public string GetSongFile(int songNumber)
        {
            return _songs[songNumber].FilePath;
        }

        /// <summary>
        /// Check if the song files exist.
        /// </summary>
        /// <returns>true iff the song files exist.</returns>
        public static bool SongsExist()
        {
            _log.Debug("Checking existence of local song files");
            // Returns true at the first mp3 or mp4 whose name maps to any type other than Unknown.
            // It reads no tags and ignores the installed song type.
            foreach (FileInfo fi in SongDataCache.GetMp3FilesInSongFolder())
            {
                SongType st = GetSongType(Path.GetFileName(fi.Name));
                switch (st)
                {
                    case SongType.OriginalPiano:
                    case SongType.NewOrchestralSongs:
                    case SongType.ReplacementOrchestralSongs:
                    case SongType.ComprehensiveList:
                        return true;
                    case SongType.Video:
                    case SongType.New2017:
                        return true;
                }
            }
            foreach (var mp4File in SongDataCache.GetMp4FilesInSongFolder())
            {
                SongType st = GetSongType(Path.GetFileName(mp4File.Name));
                switch (st)
                {
                    case SongType.OriginalPiano:
                    case SongType.NewOrchestralSongs:
                    case SongType.ReplacementOrchestralSongs:
                    case SongType.ComprehensiveList:
                    case SongType.Video:
                    case SongType.New2017:
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Callers must check BackgroundMusicAvailable first: Random.Next(0) returns 0, and
        /// indexing an empty list throws. Picks at random until it lands on a file outside the
        /// recent queue. A file that no longer exists yields null and is not recorded.
        /// </summary>
        public string GetRandomBackgroundMusicFile()
        {
            string file;
            do
            {
                file = _backgroundMusicFiles[_random.Next(_backgroundMusicFiles.Count)];
            } while (_lastRandomMiscSongs.Contains(file)); // Loop until we return a file we haven't returned recently.

            if (System.IO.File.Exists(file))
            {
                _lastRandomMiscSongs.Enqueue(file);
                // Keeps only the latest _maxQueueCount picks. With 6 files the limit is 3, so the
                // last three files returned are skipped on the next call.
                while (_lastRandomMiscSongs.Count > _maxQueueCount)
                {
                    _lastRandomMiscSongs.Dequeue();
                }
                return file;
            }
            return null;
        }

        public int MaxSongNumber
        {
            get
            {
                return _maxSongNumber;
            }
        }

        public int GetSongLengthMillisecs(int songNum)
        {
            return _songs[songNum].LengthMillisecs;
        }

        public int GetIntroSecs(int songNum)
        {
            return SongTimings.GetIntroSecs(songNum);
        }

        public int GetFudgeSecs(int songNum)
        {
            return SongTimings.GetFudgeSecs(songNum);
        }

        /// <summary>
        /// Reports Old when any mp3 has one of the older prefixes, and New2017 when any mp3 is a
        /// 2017 or video file or any mp4 is a video. Scanning stops once both are found, and a
        /// missing songs folder gives an empty set.
        /// </summary>
        public static IEnumerable<SongTypeInstalled> GetSongBooksInstalled()      
        {
            _log.Debug("Getting installed song books");
            HashSet<SongTypeInstalled> result = new HashSet<SongTypeInstalled>();
            if (Directory.Exists(FolderManager.GetSongsFolder()))
            {
                foreach (FileInfo fi in SongDataCache.GetMp3FilesInSongFolder())
                {
                    SongType st = GetSongType(Path.GetFileName(fi.Name));
                    switch (st)
                    {
                        case SongType.OriginalPiano:
                        case SongType.NewOrchestralSongs:
                        case SongType.ReplacementOrchestralSongs:
                        case SongType.ComprehensiveList:
                            result.Add(SongTypeInstalled.Old);
                            break;
                        case SongType.Video:
                        case SongType.New2017:
                            result.Add(SongTypeInstalled.New2017);
                            break;
                    }
                    if (result.Count == 2)
                    {
                        break;
                    }
                }
                // The mp4 files are read only when the mp3 scan has not already found both books.
                if (result.Count < 2)
                {
                    foreach (var mp4File in SongDataCache.GetMp4FilesInSongFolder())
                    {
                        SongType st = GetSongType(Path.GetFileName(mp4File.Name));
                        if (st == SongType.Video)
                        {
                            result.Add(SongTypeInstalled.New2017);
                            break;
                        }
                    }
                }
            }
            _log.Debug($"Song books installed = {result.Count}");
            return result;
        }

        /// <summary>
        /// Guards GetRandomBackgroundMusicFile, which cannot pick from an empty pool.
        /// </summary>
        public bool BackgroundMusicAvailable()
        {
            return _backgroundMusicFiles.Any();
        }
    }
}
