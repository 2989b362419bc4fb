/*
 * Carries a count of recordings and their total size in bytes.
 */
namespace SoundBox2014.POCO
{
    class RecordingStats
    {
        public int NumRecordings { get; set; }
        public long TotalBytes { get; set; }
    }
}
