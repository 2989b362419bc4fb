/*
 * Tracks the state of one file download: source URL, download type, destination, byte counts,
 * ETag, and whether it finished, failed or was cancelled.
 */
using System;
using System.IO;

namespace SoundBox2014.SongAndLyricInstallation.Models
{
    class DownloadTracker
    {
        public Uri Url { get; set; }
        public SongDownloadType DownloadType { get; set; }
        public string LocalPath { get; set; }
        /// <summary>
        /// This is recomputed on every read by swapping the extension of LocalPath, so songs\a.mp3
        /// gives songs\a.tmp.
        /// </summary>
        public string TempLocalPath => Path.ChangeExtension(LocalPath, ".tmp");
        public long BytesToDownload { get; set; }
        public long BytesDownloaded { get; set; }
        public bool Finished { get; set; }
        public string ETag { get; set; }
        public Exception Error { get; set; }
        public bool Cancelled { get; set; }
    }
}
