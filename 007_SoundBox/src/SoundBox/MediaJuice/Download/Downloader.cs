/*
 * Downloads a queued list of URLs to local paths one at a time through a single WebClient, raising
 * events for each file's start, progress and completion and for the end of the batch. Add fills
 * the list, and DownloadAsync walks it on a pool thread. For each item it calls DownloadItem and
 * then blocks on a reset event until DownloadCompleted, a skip or Cancel sets it. Each file is
 * written under a temporary suffix and moved to its final name only when its length matches the
 * size the progress callback reported. Static helpers build local file names from titles.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using log4net;
using SoundBox.Core;
using SoundBox.MediaJuice.Models;
using SoundBox.MediaJuice.Utilities;

namespace SoundBox.MediaJuice.Download
{
    public sealed class Downloader : IDisposable
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// CleanTitle elides titles longer than this, and the elided result including "..." is at
        /// most this many characters.
        /// </summary>
        public const int MAX_MEDIA_ITEM_FILENAME_LEN = 120;
        public event EventHandler<FileDownloadEventArgs> FileDownloadStart;
        public event EventHandler<FileDownloadingEventArgs> FileDownloading;
        public event EventHandler<FileDownloadEventArgs> FileDownloaded;
        public event EventHandler AllDownloaded;
        public event EventHandler<ShouldContinueEventArgs> ShouldContinue;

        /// <summary>
        /// DownloadAsync enumerates this list with foreach, so it must not be changed by Add while
        /// a download runs.
        /// </summary>
        private readonly List<UriAndLocalPath> _itemsToDownload;
        /// <summary>
        /// One client serves every item, and the loop's wait keeps a new DownloadFileAsync from
        /// starting before the previous one completes.
        /// </summary>
        private readonly WebClient _webClient;
        /// <summary>
        /// Set by Cancel or by a ShouldContinue handler that declines, and checked before each
        /// item.
        /// </summary>
        private bool _cancelled;
        /// <summary>
        /// Signals that the current item is finished, whether it was downloaded, skipped, failed or
        /// cancelled.
        /// </summary>
        private readonly ManualResetEventSlim _doneItemEvent;

        public Downloader()
        {
            _log.Debug("Downloader created");
            _itemsToDownload = new List<UriAndLocalPath>();
            _doneItemEvent = new ManualResetEventSlim();
            _webClient = new WebClient();
            // Headers set on the client apply to every request it makes.
            _webClient.Headers.Add("user-agent", WebLoad.GetUserAgentString());
            _webClient.DownloadFileCompleted += DownloadCompleted;
            _webClient.DownloadProgressChanged += DownloadProgress;
        }

        public static string GetLocalMediaItemPath(string url, string title, string localFolder)
        {
            var uri = new Uri(url);
            string ext = Path.GetExtension(uri.LocalPath);
            if (string.IsNullOrEmpty(ext))
            {
                ext = ".jpg";
            }
            var file = string.IsNullOrEmpty(title)
                ? Path.ChangeExtension(Path.GetFileNameWithoutExtension(uri.LocalPath), ext)
                : CleanTitle(title) + ext;
            return Path.Combine(localFolder, file);
        }

        public static string GetLocalSlideshowPath(string title, string localFolder)
        {
            // TrimEnd strips trailing dots from the combined path, so an elided title ending in
            // "..." loses them here.
            return Path.Combine(localFolder, CleanTitle(title)).TrimEnd('.');
        }

        /// <summary>
        /// Removes every invalid file-name character, then elides. A null title throws, because the
        /// Aggregate seed is used as a string.
        /// </summary>
        public static string CleanTitle(string title)
        {
            // remove invalid characters
            string result = Path.GetInvalidFileNameChars()
                .Aggregate(title, (current, c) => current.Replace(c.ToString(CultureInfo.InvariantCulture), string.Empty));

            // Trim length if too big
            if (result.Length > MAX_MEDIA_ITEM_FILENAME_LEN)
            {
                result = ElideTitle(result);
            }
            return result;
        }

        /// <summary>
        /// Cuts at the last space, hyphen, comma, period or semicolon until the text fits 117
        /// characters, or cuts hard at 117 if none remain. It then appends "..."; e.g. 130
        /// characters whose last space is at index 110 become 110 + 3 = 113.
        /// </summary>
        private static string ElideTitle(string result)
        {
            while (result.Length > MAX_MEDIA_ITEM_FILENAME_LEN - "...".Length)
            {
                int index = result.LastIndexOfAny(new[] { ' ', '-', ',', '.', ';' });
                if (index >= 0)
                {
                    result = result.Substring(0, index);
                }
                else
                {
                    result = result.Substring(0, MAX_MEDIA_ITEM_FILENAME_LEN - "...".Length);
                }
            }
            return result + "...";
        }

        /// <summary>
        /// Items are not checked for duplicates and are downloaded in the order added.
        /// </summary>
        public void Add(string uri, string localPath)
        {
            _log.Debug("Item added to download list: " + uri + ", localPath=" + localPath);
            _itemsToDownload.Add(new UriAndLocalPath { Uri = uri, LocalPath = localPath });
        }

        public void Add(UriAndLocalPath file)
        {
            _log.Debug("Item added to download list: " + file.Uri + ", localPath=" + file.LocalPath);
            _itemsToDownload.Add(file);
        }

        /// <summary>
        /// Returns false when the target path has no directory part or creating the folder fails,
        /// and DownloadItem then skips the item.
        /// </summary>
        private bool CreateLocalFolder(UriAndLocalPath downloadItem)
        {
            bool result = false;
            var folder = Path.GetDirectoryName(downloadItem.LocalPath);
            if (folder != null)
            {
                try
                {
                    Directory.CreateDirectory(folder);
                    Utils.GrantAccessToFolder(folder);
                    result = true;
                }
                catch (IOException e)
                {
                    _log.Error(e);
                }
                catch (UnauthorizedAccessException e)
                {
                    _log.Error(e.Message);
                }
            }
            return result;
        }

        /// <summary>
        /// Setting the event releases the loop's Wait even when no download is pending. A running
        /// download completes through DownloadCompleted with Cancelled set.
        /// </summary>
        public void Cancel()
        {
            _log.Debug("Cancelled");
            _cancelled = true;
            _webClient.CancelAsync();
            _doneItemEvent.Set();
        }

        /// <summary>
        /// Either starts an async download, whose completion handler sets the event, or sets the
        /// event itself so the loop never blocks on a skipped item.
        /// </summary>
        private void DownloadItem(UriAndLocalPath itemToDownload)
        {
            // Stays true on every path that starts no download.
            bool wait = true;
            _doneItemEvent.Reset();
            if (!AlreadyExists(itemToDownload.LocalPath))
            {
                _log.Debug("Downloading " + itemToDownload.Uri);
                if (CreateLocalFolder(itemToDownload))
                {
                    var eventArgs = new FileDownloadEventArgs()
                    {
                        Url = itemToDownload.Uri,
                        LocalPath = itemToDownload.LocalPath
                    };
                    OnFileDownloadStart(eventArgs);
                    // Download to temporary filename
                    string localTempPath = CreateTempLocalPath(itemToDownload.LocalPath);
                    // This clears a temp file left by an earlier attempt. File.Delete does not
                    // throw for a missing file, so that case also proceeds.
                    if (DeleteFile(localTempPath))
                    {
                        wait = false;
                        // The same args object travels as user state, so the progress and
                        // completion handlers share its Url, LocalPath and TotalBytes.
                        _webClient.DownloadFileAsync(new Uri(itemToDownload.Uri), localTempPath, eventArgs);
                    }
                }
            }
            else
            {
                _log.Debug("Already exists: " + itemToDownload.LocalPath);
            }

            if (wait)
            {
                _doneItemEvent.Set();
            }
        }

        private bool AlreadyExists(string path)
        {
            return File.Exists(path);
        }

        public async Task DownloadAsync()
        {
            _log.Debug("Download started");
            _doneItemEvent.Reset();
            // Clears a previous Cancel so the same instance can run again.
            _cancelled = false;
            // The loop runs on a pool thread because it blocks on the event between items; the
            // await does not come back to the caller's context, so Download can block a UI thread.
            await Task.Factory.StartNew(() =>
            {
                foreach (UriAndLocalPath itemToDownload in _itemsToDownload)
                {
                    // It is checked before each item, so a decline stops the batch before that
                    // item starts.
                    CheckIfShouldCancel(itemToDownload);

                    if (_cancelled)
                    {
                        break;
                    }

                    DownloadItem(itemToDownload);
                    _doneItemEvent.Wait();
                }
                // Raised after a cancelled batch as well as a complete one.
                OnAllDownloaded();
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Only video items consult the handler, and with no subscriber Continue stays true.
        /// </summary>
        private void CheckIfShouldCancel(UriAndLocalPath item)
        {
            if (item.IsVideo())
            {
                var shouldContinue = new ShouldContinueEventArgs { Continue = true };
                OnShouldContinue(shouldContinue);
                if (!shouldContinue.Continue)
                {
                    _cancelled = true;
                }
            }
        }

        public void Download()
        {
            // Blocks the caller; failures surface wrapped in an AggregateException.
            DownloadAsync().Wait();
        }

        /// <summary>
        /// Returns true when the file is gone afterwards, including when it never existed.
        /// </summary>
        private bool DeleteFile(string localPath)
        {
            bool result = false;
            try
            {
                File.Delete(localPath);
                result = true;
            }
            catch (DirectoryNotFoundException e)
            {
                _log.Error(e.Message);
            }
            catch (IOException e)
            {
                _log.Error(e);
            }
            catch (UnauthorizedAccessException e)
            {
                _log.Error(e.Message);
            }
            return result;
        }

        private void DownloadProgress(object sender, DownloadProgressChangedEventArgs e)
        {
            var fileEventArgs = (FileDownloadEventArgs) e.UserState;
            // Records the expected size on the shared args for the length check in
            // DownloadCompleted.
            fileEventArgs.TotalBytes = e.TotalBytesToReceive;
            OnFileDownloading(new FileDownloadingEventArgs
            {
                Url = fileEventArgs.Url,
                LocalPath = fileEventArgs.LocalPath,
                BytesReceived = e.BytesReceived,
                BytesToReceive = e.TotalBytesToReceive,
                ProgresssPercentage = e.ProgressPercentage
            });
        }

        /// <summary>
        /// Sets the outcome flags on the shared args, verifies and renames a successful download,
        /// then always raises FileDownloaded before releasing the loop.
        /// </summary>
        private void DownloadCompleted(object sender, AsyncCompletedEventArgs e)
        {
            var fileEventArgs = (FileDownloadEventArgs)e.UserState;
            fileEventArgs.CancelledByUser = e.Cancelled;
            fileEventArgs.ErrorCondition = (e.Error != null);

            if (!e.Cancelled && e.Error == null)
            {
                // We downloaded to a tempfile, now verify length and only then rename to final file
                string localTempPath = CreateTempLocalPath(fileEventArgs.LocalPath);
                var info = new FileInfo(localTempPath);
                if (info.Exists)
                {
                    long fileLength = info.Length;
                    // On a mismatch the temp file stays, and DownloadItem deletes it on the next
                    // attempt for this path.
                    if (fileEventArgs.TotalBytes == fileLength)
                    {
                        _log.Debug("Successful download: " + localTempPath);
                        // Rename to final filename; a final file that appeared or is locked
                        // meanwhile leaves the temp file and counts as an error.
                        try
                        {
                            File.Move(localTempPath, fileEventArgs.LocalPath);
                            _log.Debug("Renamed: " + fileEventArgs.LocalPath);

                            info = new FileInfo(fileEventArgs.LocalPath);
                            // A final file whose length differs from the temp file after the move
                            // is deleted.
                            if (info.Length != fileLength)
                            {
                                _log.Error("Problem during rename operation. Deleting file: " + fileEventArgs.LocalPath);
                                File.Delete(fileEventArgs.LocalPath);
                            }
                        }
                        catch (IOException ex)
                        {
                            _log.Error(ex);
                            fileEventArgs.ErrorCondition = true;
                        }
                    }
                    else
                    {
                        _log.Error(string.Format("Downloaded file wrong length: {0}, expecting {1} found {2}", localTempPath, fileEventArgs.TotalBytes, fileLength));
                    }
                }
                else
                {
                    _log.Error("Could not find downloaded file: " + localTempPath);
                }
            }
            else if (e.Cancelled)
            {
                _log.Debug("Download cancelled: " + fileEventArgs.LocalPath);
            }
            else
            {
                _log.Debug("Download finished with error");
                _log.Error(e.Error);
            }
            OnFileDownloaded(fileEventArgs);
            // Set last, so the loop moves on only after FileDownloaded listeners have run.
            _doneItemEvent.Set();
        }

        private string CreateTempLocalPath(string localPath)
        {
            // The suffix is appended to the full name; e.g. "pic.png" becomes "pic.png.sboxtmp".
            return localPath + ".sboxtmp";
        }

        /// <summary>
        /// Each On method raises its event only when it has subscribers.
        /// </summary>
        private void OnFileDownloaded(FileDownloadEventArgs e)
        {
            if (FileDownloaded != null)
            {
                FileDownloaded(this, e);
            }
        }

        private void OnFileDownloading(FileDownloadingEventArgs e)
        {
            if (FileDownloading != null)
            {
                FileDownloading(this, e);
            }
        }

        private void OnFileDownloadStart(FileDownloadEventArgs e)
        {
            if (FileDownloadStart != null)
            {
                FileDownloadStart(this, e);
            }
        }

        private void OnAllDownloaded()
        {
            if (AllDownloaded != null)
            {
                AllDownloaded(this, EventArgs.Empty);
            }
        }

        public void Dispose()
        {
            // The handlers are unhooked before the client is disposed.
            _webClient.DownloadFileCompleted -= DownloadCompleted;
            _webClient.DownloadProgressChanged -= DownloadProgress;
            _webClient.Dispose();
            _doneItemEvent.Dispose();
        }

        private void OnShouldContinue(ShouldContinueEventArgs e)
        {
            if (ShouldContinue != null)
            {
                ShouldContinue(this, e);
            }
        }
    }
    /// <summary>
    /// Built afresh for each progress callback from the WebClient's figures.
    /// </summary>
    public class FileDownloadingEventArgs : EventArgs
    {
        public string Url { get; set; }
        public string LocalPath { get; set; }
        public long BytesReceived { get; set; }
        public long BytesToReceive { get; set; }
        public int ProgresssPercentage { get; set; }
    }

    /// <summary>
    /// A handler sets Continue to false to stop the batch before a video item.
    /// </summary>
    public class ShouldContinueEventArgs : EventArgs
    {
        public bool Continue { get; set; }
    }
}
