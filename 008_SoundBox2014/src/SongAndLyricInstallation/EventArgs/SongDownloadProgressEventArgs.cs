/*
 * Progress event data giving the total bytes expected and the bytes downloaded so far.
 */
namespace SoundBox2014.SongAndLyricInstallation.EventArgs {
    class SongDownloadProgressEventArgs : System.EventArgs
    {
        public long TotalBytesToDownload { get; set; }
        public long BytesDownloaded { get; set; }
    }
}
