/*
 * Runs the song download for the ticked song books. Install builds a finder for the current media
 * culture and a downloader for the songs and lyrics folders. It queues the chosen MP3 archives,
 * lyric EPUBs and videos, downloads them, unzips each finished .zip into the songs folder and, for
 * the old book, rebuilds the lyric files. Progress and status reach the window through
 * property-change events, and the three checkboxes feed CanStart. One CancellationTokenSource per
 * run is shared with the downloader and unzipper, so Cancel reaches whatever step is running.
 */
namespace SoundBox2014.SongAndLyricInstallation.DownloadSongsPage
{
    using System;
    using System.Collections.Concurrent;
    using System.ComponentModel;
    using System.IO;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using JetBrains.Annotations;
    using log4net;
    using FolderManagement;
    using Models;
    using SongLyrics;

    /// <summary>
    /// Downloads the chosen song books for the media language: finds the archives, videos and
    /// lyric EPUBs (SongAndLyricArchiveFinder), fetches what is new or changed
    /// (SongAndLyricDownloader), unzips the MP3 archives into the songs folder and rebuilds the
    /// old book's lyric files (LyricsManager.UpdateLyricFiles).
    /// </summary>
    class SongInstallationViewModel : INotifyPropertyChanged
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Replaced at the start of each Install, so Cancel only reaches the run that created the
        /// latest source.
        /// </summary>
        private CancellationTokenSource _cancellation;
        private bool _isFreshInstall;
        private bool _oldSongs;
        private bool _newSongs2017;
        private bool _videos;
        private bool _isBusy;
        private int _progressPercent;
        private string _status;

        public SongInstallationViewModel()
        {
            // What is installed already is ticked, so an update refreshes it.
            _oldSongs = ExistingSongInstallation.ContainsOldMp3s();
            _newSongs2017 = ExistingSongInstallation.ContainsNew2017Mp3s();
            _videos = ExistingSongInstallation.ContainsVideos();
        }

        /// <summary>
        /// Set when no songs are installed yet; the 2017 song book is then offered by default.
        /// </summary>
        public bool IsFreshInstall
        {
            get => _isFreshInstall;
            set
            {
                _isFreshInstall = value;
                OnPropertyChanged();
                // Ticks the 2017 book only when neither old songs nor videos are ticked; setting
                // it through NewSongs2017 also refreshes CanStart.
                if (value && !OldSongs && !Videos)
                {
                    NewSongs2017 = true;
                }
            }
        }

        /// <summary>
        /// Each of these setters also raises CanStart, because CanStart is computed from these
        /// flags and has no field of its own.
        /// </summary>
        public bool OldSongs
        {
            get => _oldSongs;
            set { _oldSongs = value; OnPropertyChanged(); OnPropertyChanged(nameof(CanStart)); }
        }

        public bool NewSongs2017
        {
            get => _newSongs2017;
            set { _newSongs2017 = value; OnPropertyChanged(); OnPropertyChanged(nameof(CanStart)); }
        }

        public bool Videos
        {
            get => _videos;
            set { _videos = value; OnPropertyChanged(); OnPropertyChanged(nameof(CanStart)); }
        }

        public bool IsBusy
        {
            get => _isBusy;
            // Notifying CanStart here turns the start button off for the whole run and back on
            // when the run ends.
            private set { _isBusy = value; OnPropertyChanged(); OnPropertyChanged(nameof(CanStart)); }
        }

        public bool CanStart => !IsBusy && (OldSongs || NewSongs2017 || Videos);

        public int ProgressPercent
        {
            get => _progressPercent;
            private set { _progressPercent = value; OnPropertyChanged(); }
        }

        public string Status
        {
            get => _status;
            private set { _status = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// True once any file was downloaded, unzipped or any lyric file rebuilt.
        /// </summary>
        public bool SomeChangesMade { get; private set; }

        public Task InstallAsync()
        {
            // Runs Install on a thread-pool thread; Install catches its own errors into Status
            // rather than faulting the task.
            return Task.Run(() => Install());
        }

        public void Cancel()
        {
            // The null-conditional call is needed because no source exists before the first
            // Install.
            _cancellation?.Cancel();
        }

        public void Install()
        {
            IsBusy = true;
            ProgressPercent = 0;
            _cancellation = new CancellationTokenSource();
            var token = _cancellation.Token;
            try
            {
                Status = "Looking for songs...";
                var songsFolder = FolderManager.GetSongsFolder();
                var finder = new SongAndLyricArchiveFinder(MediaCulture.CurrentMediaCulture);
                // The token is handed to the downloader here, so a Cancel during ExecuteDownload
                // reaches it.
                var downloader = new SongAndLyricDownloader(songsFolder, FolderManager.GetLyricsFolder(), token);
                if (OldSongs)
                {
                    downloader.AddSongFiles(finder.GetOldSongBookMp3Archives());
                    downloader.AddEpubFiles(finder.GetOldSongBookLyricEpubs());
                }
                if (NewSongs2017)
                {
                    var archive = finder.Get2017SongBookMp3Archive();
                    // The 2017 finders return a single item that may be null, while the old-book
                    // finders return collections that are added as they are.
                    if (archive != null) downloader.AddSongFiles(new[] { archive });
                    var epub = finder.Get2017SongBookLyricEpub();
                    if (epub != null) downloader.AddEpubFiles(new[] { epub });
                }
                if (Videos)
                {
                    downloader.AddVideoFiles(finder.GetMp4Songs());
                }

                // Only finished, error-free and uncancelled downloads are collected; a concurrent
                // queue lets the finish event add to it without a lock.
                var downloaded = new ConcurrentQueue<DownloadTracker>();
                downloader.ProgressEvent += (s, e) =>
                {
                    // Skips the update while the total is zero, which avoids a division by zero;
                    // for example, 30 MB of 120 MB gives 30 × 100 / 120 = 25.
                    if (e.TotalBytesToDownload > 0)
                        ProgressPercent = (int)(e.BytesDownloaded * 100 / e.TotalBytesToDownload);
                };
                downloader.FinishedFileEvent += (s, t) =>
                {
                    if (t.Error == null && !t.Cancelled) downloaded.Enqueue(t);
                };

                Status = "Downloading...";
                var summary = downloader.ExecuteDownload();
                // Any successful download counts as a change, even if a later step fails.
                SomeChangesMade |= !downloaded.IsEmpty;

                var unzipper = new SongUnzipper(token);
                foreach (var tracker in downloaded)
                {
                    // Only .zip files are unpacked, matched case-insensitively; videos and EPUBs
                    // stay as they were downloaded.
                    if (tracker.LocalPath.EndsWith(".zip", StringComparison.OrdinalIgnoreCase))
                    {
                        Status = "Unpacking " + Path.GetFileName(tracker.LocalPath);
                        unzipper.Unzip(tracker.LocalPath, songsFolder);
                    }
                }

                // Lyrics are rebuilt only for the old song book, and not after a cancel.
                if (OldSongs && !token.IsCancellationRequested)
                {
                    Status = "Building lyrics...";
                    new LyricsManager().UpdateLyricFiles();
                    // This counts as a change whenever old lyric files are present afterwards.
                    SomeChangesMade |= ExistingSongInstallation.ContainsOldLyrics();
                }

                ProgressPercent = 100;
                // An error shows the summary's exception message; otherwise a cancelled summary
                // shows "Cancelled" and a complete one shows "Done".
                Status = summary.Error ? summary.Exception?.Message : summary.Cancelled ? "Cancelled" : "Done";
            }
            catch (OperationCanceledException)
            {
                // Reached when cancellation surfaces as an exception rather than through the
                // download summary.
                Status = "Cancelled";
            }
            catch (Exception ex)
            {
                _log.Error(ex);
                Status = ex.Message;
            }
            finally
            {
                if (SomeChangesMade)
                {
                    // Songs installed now must be seen by this run's song data.
                    SongDataCache.Clear();
                }
                // Cleared last, so CanStart turns true only after the cache has been cleared.
                IsBusy = false;
            }
        }

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
