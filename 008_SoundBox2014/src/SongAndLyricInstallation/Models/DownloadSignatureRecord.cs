/*
 * A record of a downloaded file: its source URI, local path, length, ETag and hash string.
 */
using System;

namespace SoundBox2014.SongAndLyricInstallation.Models {
    class DownloadSignatureRecord {
        public Uri Uri { get; set; }
        public string Path { get; set; }
        public long Length { get; set; }
        public string ETag { get; set; }
        public string Hash { get; set; }
    }
}
