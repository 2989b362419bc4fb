/*
 * Downloads queued song archives, lyric EPUBs and videos into the songs and lyrics folders.
 * Callers queue items with the Add methods, then call ExecuteDownload, or GetDownloadSummary for
 * sizes only. GenerateUrlList sends a header request for each URL, skips files whose local copy
 * matches the remote one, and makes a DownloadTracker for each of the others. Every file starts
 * with WebClient.DownloadFileAsync. Progress callbacks update the trackers and raise
 * ProgressEvent; completion callbacks move the file into place and raise FinishedFileEvent. When
 * all files are finished or cancelled, the summary is stored and the event ExecuteDownload waits
 * on is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using log4net;
using SoundBox.Core;
using SoundBox2014.SongAndLyricInstallation.EventArgs;
using SoundBox2014.SongAndLyricInstallation.Models;

namespace SoundBox2014.SongAndLyricInstallation
{
    internal class SongAndLyricDownloader
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// These three queues are filled by the Add methods and read only by GenerateUrlList.
        /// </summary>
        private readonly List<Mp3SongArchive> _songFilesToDownload;
        private readonly List<EpubSongBook> _epubFilesToDownload;
        private readonly List<Mp4Song> _videosToDownload;

        /// <summary>
        /// The expected total across all files. It starts from the header lengths and is corrected
        /// during progress through Interlocked.Add.
        /// </summary>
        private long _bytesToDownload;
        /// <summary>
        /// Rebuilt on every call to GenerateUrlList and keyed by URL, so a URL must appear only
        /// once across all three queues, because Dictionary.Add throws on a repeated key.
        /// </summary>
        Dictionary<Uri, DownloadTracker> _trackers;

        private CancellationToken _cancellationToken;

        public event EventHandler<SongDownloadProgressEventArgs> ProgressEvent;
        public event EventHandler<DownloadTracker> FinishedFileEvent;

        /// <summary>
        /// Set right away when there is nothing to fetch, or by the completion callback that finds
        /// every tracker finished.
        /// </summary>
        private readonly ManualResetEventSlim _completed;
        /// <summary>
        /// Written before _completed is set, so ExecuteDownload reads it only after its wait
        /// returns.
        /// </summary>
        private DownloadCompleteSummary _summary;
        private readonly LocalPathResolver _localPathResolver;

        public SongAndLyricDownloader(string songsFolder, string lyricsFolder, CancellationToken cancellationToken)
        {
            _songFilesToDownload = new List<Mp3SongArchive>();
            _epubFilesToDownload = new List<EpubSongBook>();
            _videosToDownload = new List<Mp4Song>();

            _cancellationToken = cancellationToken;

            _completed = new ManualResetEventSlim();

            _localPathResolver = new LocalPathResolver(songsFolder, lyricsFolder);
        }

        /// <summary>
        /// GenerateUrlList must run first: it replaces _trackers, and the starting byte total is
        /// summed from those trackers.
        /// </summary>
        public DownloadCompleteSummary ExecuteDownload()
        {
            _bytesToDownload = 0;

            Uri[] fileUrlsToGet = GenerateUrlList().ToArray();
            foreach (var tracker in _trackers)
            {
                _bytesToDownload += tracker.Value.BytesToDownload;
            }

            // With nothing to fetch, an empty summary is stored and the event is set so the wait
            // below returns at once.
            if (!fileUrlsToGet.Any())
            {
                _summary = new DownloadCompleteSummary();
                _completed.Set();
            }
            else
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();

                // DownloadFile only starts an asynchronous transfer, so this loop starts all files
                // together without waiting for any of them.
                foreach (Uri fileToDownload in fileUrlsToGet)
                {
                    DownloadFile(fileToDownload);
                }

                _log.Info($"Songs download in {sw.Elapsed.Seconds} seconds");
            }

            // Blocks until the last completion callback sets the event; if the token is cancelled
            // first, Wait throws OperationCanceledException.
            _completed.Wait(_cancellationToken);

            return _summary;
        }

        private string GetLocalPath(Uri fileToDownload, SongDownloadType downloadType)
        {
            return _localPathResolver.GetLocalPath(fileToDownload, downloadType);
        }

        /// <summary>
        /// Nothing is started once cancellation has been requested.
        /// </summary>
        private void DownloadFile(Uri fileToDownload)
        {
            if (!_cancellationToken.IsCancellationRequested)
            {
                // The tracker holds both the temp path written here and the final path used when
                // the file completes.
                DownloadTracker dt = _trackers[fileToDownload];

                string localPath = dt.TempLocalPath;

                _log.Debug($"Downloading {fileToDownload}");

                // clean up any existing garbage first
                SafeDelete(localPath);

                using (WebClient wc = new WebClient())
                {
                    wc.Headers.Add("user-agent", SoundBox.Core.WebLoad.GetUserAgentString());
                    // Both handlers are shared by all files; they tell files apart by the tracker
                    // passed as user state.
                    wc.DownloadFileCompleted += FileDownloadCompleted;
                    wc.DownloadProgressChanged += FileDownloadProgress;

                    // The tracker is passed as userState so both callbacks get it back through
                    // e.UserState.
                    wc.DownloadFileAsync(fileToDownload, localPath, dt);
                }
            }
        }

        void FileDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
        {
            if (_cancellationToken.IsCancellationRequested)
            {
                // cancel it
                WebClient wc = (WebClient)sender;
                // Cancelling makes the completion callback run with e.Cancelled set, and that
                // callback deletes the temp file.
                wc.CancelAsync();
            }
            else
            {
                DownloadTracker track = (DownloadTracker)e.UserState;

                // fix the total size since the server may not report the content length ahead of time
                // (an unknown length, -1, leaves it)
                if (e.TotalBytesToReceive >= 0 && e.TotalBytesToReceive != track.BytesToDownload)
                {
                    long increaseBy = e.TotalBytesToReceive - track.BytesToDownload;
                    track.BytesToDownload = e.TotalBytesToReceive;

                    Interlocked.Add(ref _bytesToDownload, increaseBy);
                }

                track.BytesDownloaded = e.BytesReceived;

                // get total progress
                long currentProgress = _trackers.Sum(tr => tr.Value.BytesDownloaded);

                OnProgressEvent(new SongDownloadProgressEventArgs { BytesDownloaded = currentProgress, TotalBytesToDownload = _bytesToDownload });
            }
        }

        private void FileDownloadCompleted(object sender, AsyncCompletedEventArgs e)
        {
            DownloadTracker track = (DownloadTracker)e.UserState;

            // A file counts as cancelled either when WebClient reports it or when the shared token
            // has been cancelled.
            track.Cancelled = e.Cancelled || _cancellationToken.IsCancellationRequested;
            track.Error = e.Error;

            if (e.Cancelled || e.Error != null)
            {
                _log.Debug($"Aborted {track.TempLocalPath}");

                // remove file
                SafeDelete(track.TempLocalPath);
            }
            else
            {
                _log.Debug($"Downloaded {track.TempLocalPath}");

                // move the file in place
                SafeDelete(track.LocalPath);

                try
                {
                    // The completed download is moved from the temp path to the final path, after
                    // the existing file there was deleted.
                    File.Move(track.TempLocalPath, track.LocalPath);

                    // Recorded so that an unchanged remote file is not fetched again.
                    DownloadSignaturesFile.Add(track.Url, track.LocalPath, track.BytesToDownload, track.ETag);
                }
                catch (Exception ex)
                {
                    // The old local file could not be replaced (e.g. locked): the file failed.
                    track.Error = ex;
                }
            }

            // Finished is set on every path, including errors and cancellation, so the
            // all-finished check below can become true.
            track.Finished = true;

            OnFinishedFileEvent(track);

            // On cancellation the summary is built at once, even if other trackers have not
            // finished yet.
            if (_trackers.All(x => x.Value.Finished) || _cancellationToken.IsCancellationRequested)
            {
                _summary = GetDownloadFinishedSummary();

                _completed.Set();
            }
        }

        /// <summary>
        /// Example: three trackers with one error and one cancelled give FilesAttempted 3,
        /// FilesCompleted 1, Error true and Cancelled true. Exception keeps the first error met in
        /// dictionary order.
        /// </summary>
        private DownloadCompleteSummary GetDownloadFinishedSummary()
        {
            DownloadCompleteSummary summary = new DownloadCompleteSummary();

            foreach (var tracker in _trackers)
            {
                if (tracker.Value.Cancelled)
                    summary.Cancelled = true;

                if (tracker.Value.Error != null && !summary.Error)
                {
                    summary.Error = true;
                    summary.Exception = tracker.Value.Error;
                }

                summary.FilesAttempted++;

                // A file counts as completed when it finished with no error and no cancellation.
                if (tracker.Value.Error == null && !tracker.Value.Cancelled)
                {
                    summary.FilesCompleted++;
                }
            }

            return summary;
        }

        /// <summary>
        /// A failed delete is only logged as a warning, so a locked file never stops the download
        /// flow.
        /// </summary>
        private void SafeDelete(string file)
        {
            try
            {
                File.Delete(file);
            }
            catch (Exception ex)
            {
                _log.Warn(ex);
            }
        }

        /// <summary>
        /// Each queued item costs one header request. Items whose local file already matches are
        /// left out of both the returned set and _trackers, and cancellation stops any further
        /// requests.
        /// </summary>
        IEnumerable<Uri> GenerateUrlList()
        {
            _trackers = new Dictionary<Uri, DownloadTracker>();

            HashSet<Uri> urlList = new HashSet<Uri>();

            if (!_cancellationToken.IsCancellationRequested)
            {
                // do for the videos
                foreach (Mp4Song mp4 in _videosToDownload)
                {
                    if (!_cancellationToken.IsCancellationRequested)
                    {
                        FileHeaderData fhd = FileHeaderRequest.Get(mp4.Url);

                        // A null header counts as not already present, as AlreadyGot returns false
                        // for it.
                        if (!AlreadyGot(fhd, SongDownloadType.Mp4))
                        {
                            urlList.Add(mp4.Url);

                            DownloadTracker tracker = new DownloadTracker
                            {
                                Url = mp4.Url,
                                DownloadType = SongDownloadType.Mp4,
                                BytesToDownload = fhd.Length,
                                ETag = fhd.ETag,
                                LocalPath = GetLocalPath(mp4.Url, SongDownloadType.Mp4)
                            };

                            _trackers.Add(mp4.Url, tracker);
                        }
                    }
                }

                // Song archives follow the same pattern as the videos, using the Mp3 download type
                // for the local path.
                foreach (Mp3SongArchive sbMp3 in _songFilesToDownload)
                {
                    if (!_cancellationToken.IsCancellationRequested)
                    {
                        FileHeaderData fhd = FileHeaderRequest.Get(sbMp3.Url);

                        if (!AlreadyGot(fhd, SongDownloadType.Mp3))
                        {
                            urlList.Add(sbMp3.Url);

                            DownloadTracker tracker = new DownloadTracker
                            {
                                Url = sbMp3.Url,
                                DownloadType = SongDownloadType.Mp3,
                                BytesToDownload = fhd.Length,
                                ETag = fhd.ETag,
                                LocalPath = GetLocalPath(sbMp3.Url, SongDownloadType.Mp3)
                            };

                            _trackers.Add(sbMp3.Url, tracker);
                        }
                    }
                }

                // do for the epubs
                foreach (EpubSongBook eb in _epubFilesToDownload)
                {
                    if (!_cancellationToken.IsCancellationRequested)
                    {
                        FileHeaderData fhd = FileHeaderRequest.Get(eb.Url);

                        if (!AlreadyGot(fhd, SongDownloadType.Epub))
                        {
                            urlList.Add(eb.Url);

                            _trackers.Add(eb.Url, new DownloadTracker
                            {
                                Url = eb.Url,
                                DownloadType = SongDownloadType.Epub,
                                BytesToDownload = fhd.Length,
                                ETag = fhd.ETag,
                                LocalPath = GetLocalPath(eb.Url, SongDownloadType.Epub)
                            });
                        }
                    }
                }
            }

            // The HashSet is returned as a sequence; ExecuteDownload copies it into an array.
            return urlList;
        }

        /// <summary>
        /// The local path is worked out from the header's Uri and compared with the remote header
        /// data by ExistingSongInstallation.LocalFileMatchesRemote.
        /// </summary>
        private bool AlreadyGot(FileHeaderData hd, SongDownloadType downloadType)
        {
            return hd != null && ExistingSongInstallation.LocalFileMatchesRemote(GetLocalPath(hd.Uri, downloadType), hd);
        }

        /// <summary>
        /// Items are appended without any duplicate check; a repeated URL surfaces later in
        /// GenerateUrlList.
        /// </summary>
        public void AddSongFiles(IEnumerable<Mp3SongArchive> songFilesToDownload)
        {
            _songFilesToDownload.AddRange(songFilesToDownload);
        }

        public void AddEpubFiles(IEnumerable<EpubSongBook> epubFilesToDownload)
        {
            _epubFilesToDownload.AddRange(epubFilesToDownload);
        }

        public void AddVideoFiles(IEnumerable<Mp4Song> videosToDownload)
        {
            _videosToDownload.AddRange(videosToDownload);
        }

        /// <summary>
        /// The handler is copied first so that an unsubscribe between the null check and the call
        /// cannot leave a null delegate.
        /// </summary>
        private void OnProgressEvent(SongDownloadProgressEventArgs e)
        {
            var handler = ProgressEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void OnFinishedFileEvent(DownloadTracker e)
        {
            var handler = FinishedFileEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// This sends every header request again and replaces _trackers. TotalBytes is the sum of
        /// the header lengths, each cast to ulong.
        /// </summary>
        public SongDownloadSummary GetDownloadSummary()
        {
            SongDownloadSummary summary = new SongDownloadSummary();

            GenerateUrlList();

            foreach (var tracker in _trackers)
            {
                summary.TotalBytes += (ulong)tracker.Value.BytesToDownload;
                summary.TotalFiles++;
            }

            return summary;
        }
    }
}
