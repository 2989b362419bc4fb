/*
 * Totals for a song download: the overall byte count and the file count.
 */
namespace SoundBox2014.SongAndLyricInstallation.Models {

    class SongDownloadSummary {
        public ulong TotalBytes { get; set; }
        public int TotalFiles { get; set; }
    }
}
