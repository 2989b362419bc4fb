/*
 * The result of a download run: whether it was cancelled or failed, how many files were attempted
 * and completed, and any exception caught.
 */
using System;

namespace SoundBox2014.SongAndLyricInstallation.Models
{
    class DownloadCompleteSummary
    {
        public bool Cancelled { get; set; }
        public bool Error { get; set; }
        public int FilesAttempted { get; set; }
        public int FilesCompleted { get; set; }
        public Exception Exception { get; set; }
    }
}
