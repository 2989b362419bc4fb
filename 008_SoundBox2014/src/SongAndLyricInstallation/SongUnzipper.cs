/*
 * Extracts the MP3 files from a zip archive into one flat target folder. It raises
 * FileUnzippedEvent after each extracted file and ArchiveUnzippedEvent after the archive. It can
 * also count the entries it would extract. Unzip and GetNumFilesInArchive apply the same
 * ValidEntry filter, so an uncancelled Unzip raises the file event exactly as many times as the
 * count reports. The cancellation token given at construction is checked before an archive is
 * opened and before each entry is processed.
 */
using SoundBox2014.SongAndLyricInstallation.EventArgs;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.IO.Compression;

namespace SoundBox2014.SongAndLyricInstallation
{
    class SongUnzipper {
        public event EventHandler<FileUnzippedEventArgs> FileUnzippedEvent;
        public event EventHandler<ArchiveUnzippedEventArgs> ArchiveUnzippedEvent;

        private readonly CancellationToken _cancellationToken;

        public SongUnzipper(CancellationToken cancellationToken) {
            _cancellationToken = cancellationToken;
        }

        private bool RequiredFileExtension(ZipArchiveEntry entry) {
            var extension = Path.GetExtension(entry.Name);

            return !string.IsNullOrEmpty(extension) && extension.Equals(".mp3", StringComparison.OrdinalIgnoreCase);
        }

        private bool ValidEntry(ZipArchiveEntry entry) {
            // An entry is kept only if its Name is non-empty, does not start with a dot, and ends
            // in .mp3 in any letter case. Name is the last path segment, so folder entries have an
            // empty Name. For example, "Music/01.MP3" passes, while "Music/" and "Music/._01.mp3"
            // are skipped.
            return !string.IsNullOrEmpty(entry?.Name) && entry.Name[0] != '.' && RequiredFileExtension(entry);
        }

        public void Unzip(string zipFile, string targetFolder)
        {
            if (_cancellationToken.IsCancellationRequested || !File.Exists(zipFile)) return;
            var extension = Path.GetExtension(zipFile);
            if (extension == null || !extension.Equals(".zip", StringComparison.OrdinalIgnoreCase)) return;
            using (var zipStream = new FileStream(zipFile, FileMode.Open))
            using (ZipArchive archive = new ZipArchive(zipStream, ZipArchiveMode.Read)) {
                foreach (var entry in archive.Entries) {
                    if (_cancellationToken.IsCancellationRequested) break;
                    if (!ValidEntry(entry)) continue;
                    // Only the entry's name is used, so folders inside the archive are flattened.
                    // Same-named files from different folders overwrite each other because of
                    // overwrite: true.
                    var path = Path.Combine(targetFolder, entry.Name);
                    entry.ExtractToFile(path, overwrite: true);
                    OnFileUnzippedEvent(new FileUnzippedEventArgs {ArchivePath = zipFile, FilePath = path});
                }
            }
            // This is raised even when the loop stopped early on cancellation. It is not raised
            // when one of the early returns above skipped the archive.
            OnArchiveUnzippedEvent(new ArchiveUnzippedEventArgs {ArchivePath = zipFile});
        }

        protected virtual void OnFileUnzippedEvent(FileUnzippedEventArgs e)
        {
            FileUnzippedEvent?.Invoke(this, e);
        }

        protected virtual void OnArchiveUnzippedEvent(ArchiveUnzippedEventArgs e)
        {
            ArchiveUnzippedEvent?.Invoke(this, e);
        }

        public int GetNumFilesInArchive(string zipFile)
        {
            var num = 0;
            if (_cancellationToken.IsCancellationRequested || !File.Exists(zipFile)) return num;
            var extension = Path.GetExtension(zipFile);
            if (extension == null || !extension.Equals(".zip", StringComparison.OrdinalIgnoreCase)) return num;
            using (var zipStream = new FileStream(zipFile, FileMode.Open))
            using (ZipArchive archive = new ZipArchive(zipStream, ZipArchiveMode.Read)) {
                // Aggregate adds one per valid entry, starting from zero, so this is a plain
                // count. Cancellation, a missing file or a non-.zip extension return 0.
                num = archive.Entries.Where(ValidEntry).Aggregate(num, (current, entry) => current + 1);
            }
            return num;
        }

    }
}
