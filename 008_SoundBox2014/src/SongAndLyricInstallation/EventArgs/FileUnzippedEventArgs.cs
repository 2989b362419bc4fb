/*
 * Event data naming the source archive and the path of one extracted file.
 */
namespace SoundBox2014.SongAndLyricInstallation.EventArgs
{
    internal class FileUnzippedEventArgs
    {
        public string ArchivePath { get; set; }
        public string FilePath { get; set; }
    }
}
