/*
 * Event data naming the archive whose extraction pass has ended.
 */
namespace SoundBox2014.SongAndLyricInstallation.EventArgs {
    internal class ArchiveUnzippedEventArgs
    {
        public string ArchivePath { get; set; }
    }
}
