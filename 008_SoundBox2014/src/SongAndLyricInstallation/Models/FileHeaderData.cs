/*
 * Header values for a remote file: its URI, content length and ETag.
 */
using System;

namespace SoundBox2014.SongAndLyricInstallation.Models {
    class FileHeaderData {
        public Uri Uri { get; set; }
        public long Length { get; set; }
        public string ETag { get; set; }
    }
}
