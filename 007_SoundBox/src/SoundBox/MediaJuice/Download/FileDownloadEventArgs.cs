/*
 * Event data for one file download: its URL, local path, byte total, and whether the user
 * cancelled it or it failed.
 */
using System;

namespace SoundBox.MediaJuice.Download
{
    public class FileDownloadEventArgs : EventArgs
    {
        public string Url { get; set; }
        public string LocalPath { get; set; }
        public long TotalBytes { get; set; }
        public bool CancelledByUser { get; set; }
        public bool ErrorCondition { get; set; }
    }
}
